using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace obratiacommon
{
    // Members of StringExtensions the program calls that the library did not hold yet.
    public static partial class StringExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindStringParam(this string profilelist, string pname, string def)
        {
            return strproc.FindStringParam(profilelist, pname, def);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindIntegerParam(this string profilelist, string pname, int def)
        {
            return strproc.FindIntegerParam(profilelist, pname, def);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindBooleanParam(this string profilelist, string pname, bool def)
        {
            return strproc.FindBooleanParam(profilelist, pname, def);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string El(this string s)
        {
            // The text as a parameter default: never null, without surrounding blanks.
            return s == null ? string.Empty : s.Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IsNull(this string s)
        {
            // Blank text is stored as a database null.
            return String.IsNullOrWhiteSpace(s) ? null : s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SetStringForDatabase(bool ures, int db, int hossz)
        {
            // Text of the id-0 ("none") entry of a lookup list: a dash for an empty value,
            // otherwise db times hossz spaces.
            return ures ? "-" : new string(' ', db * hossz);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TooCut(this string s, int hossz)
        {
            if (s == null || s.Length <= hossz) return s;
            return s.Substring(0, hossz);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToHtml(this string s)
        {
            // The text may already hold markup (<br>, <b>, &nbsp;), which stays; line breaks
            // become <br> and characters outside ASCII numeric entities.
            if (s == null) return s;
            StringBuilder sb = new StringBuilder();
            foreach (char c in s.Replace("\r\n", "<br>").Replace("\n", "<br>"))
            {
                if (c > 127) sb.Append("&#").Append((int)c).Append(';');
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
