/*
 * Extension helpers for strings: bounded substrings, a test that every given fragment occurs,
 * whitespace removal, zero and space padding to a fixed width, digit parsing, conversions that
 * fall back to a default, XML character escaping and repeated replacement. Each method stands
 * alone except strzero, which builds its zero prefix with replicate. The methods share no state,
 * and each is marked NoInlining.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace obratiacommon
{
    public static partial class StringExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String SafeSubstring(this string text, int start, int length)
        {
            // A null, empty or all-whitespace input gives null rather than an empty string.
            if (String.IsNullOrWhiteSpace(text)) return null;
            // A start at or past the end gives an empty string; if fewer than length characters
            // remain, the rest is returned, so "abcdef" with start 4 and length 5 gives "ef".
            return text.Length <= start ? String.Empty : (text.Length - start <= length ? text.Substring(start) : text.Substring(start, length));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsAnyAnd(this string str, params string[] values)
        {
            Boolean res = true;
            // With an empty str and no values the loop is skipped and the result is true; an empty
            // str with values still runs the loop.
            if (!String.IsNullOrEmpty(str) || values.Length > 0)
            {
                foreach (string value in values)
                {
                    // Null or empty fragments are skipped, so they never make the result false;
                    // any other fragment missing from str, or a null str, gives false.
                    if (!string.IsNullOrEmpty(value))
                        res &= str != null && str.Contains(value);
                }
            }
            return res;
        }
        
        /// <summary>
        /// Removes all blank spaces from a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AllTrim(this string s)
        {
            string res = string.Empty;
            // char.IsWhiteSpace also removes tabs and line breaks, not only spaces.
            foreach (char c in s)
            {
                if (!char.IsWhiteSpace(c))
                {
                    res += c;
                }
            }

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string strzero(this string szam, int hossz)
        {
            string ret = szam.Trim();

            // Input longer than hossz keeps its leftmost hossz characters, so "123456" with 3
            // gives "123".
            if (ret.Length >= hossz)
            {
                ret = ret.Substring(0, hossz);
            }
            else
            {
                // Shorter input is left-padded with zeros, so " 42" with 5 trims to "42" and
                // becomes "00042".
                ret = ret.replicate("0", hossz - ret.Length) + ret;
            }

            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int strzeroreverse(this string szam)
        {
            int Hiba = 0;
            string s = szam.Trim();

            int Szorzo = 1;
            int Ered = 0;

            // Digits are read from the right, each multiplied by the next power of ten, so "0123"
            // gives 3 + 20 + 100 + 0 = 123.
            for (int i = s.Length - 1; i >= 0; i--)
            {
                if (char.IsDigit(s[i]))
                {
                    Ered = Ered + System.Convert.ToInt16(s[i].ToString()) * Szorzo;
                    Szorzo *= 10;
                }
                else
                {
                    // Any non-digit character, such as the 'a' in "12a", makes the whole result 0,
                    // as does an empty string.
                    Hiba = -1;
                }
            }
            if (Hiba == -1) Ered = 0;
            return Ered;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string replicate(this string main, string ch, int numb)
        {
            string tmp = string.Empty;
            // The receiver string is ignored; ch is repeated numb times, and zero or a negative
            // count gives an empty string.
            for (int i = 0; i < numb; i++) { tmp += ch; }
            return tmp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string jobbra(this string s, int l)
        {	//beégve kitölt space-el

            string strret;
            string strsegéd = "";

            // Spaces are added on the left to reach width l, so "ab" with 5 gives "   ab"; longer
            // input is returned whole.
            if (s.Length < l)
            {
                for (int i = 0; i < l - s.Length; i++)
                {
                    strsegéd += " ";
                }
            }
            strret = strsegéd + s;
            return strret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string balra(this string s, int l)
        {	//beégve kitölt space-el

            string strret;
            string strsegéd = "";

            // Spaces are added on the right instead, so "ab" with 5 gives "ab   ".
            if (s.Length < l)
            {
                for (int i = 0; i < l - s.Length; i++)
                {
                    strsegéd += " ";
                }
            }
            strret = s + strsegéd;
            return strret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int StrToIntDef(this string source, int def)
        {
            // Any conversion failure, whether bad format or overflow, returns def.
            try { return Convert.ToInt32(source); }
            catch { return def; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StrToBooleanDef(this string source, bool def)
        {
            // Text that Convert.ToBoolean rejects returns def.
            try { return Convert.ToBoolean(source); }
            catch { return def; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string XmlKarCsere(this string s)
        {
            string Ret;
            string S1 = "";
            for (int i=0; i<s.Length;i++)
            {                                            
                // Escapes the five XML special characters one at a time and copies all others
                // unchanged.
                switch (s[i])
                {
                    // Escaping is done per character, so text that already holds entities is
                    // escaped again: "&amp;" becomes "&amp;amp;".
                    case '&': S1 += "&amp;"; break;
                    case '<': S1 += "&lt;"; break;
                    case '>': S1 += "&gt;"; break;
                    case '\'':S1 += "&apos;"; break;
                    case '"': S1 += "&quot;"; break;
                    default: S1 += s[i]; break;
                }
            }
            Ret = S1;
            return Ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MindStringCsere(this string S, string mit, string mire)
        {
            // If the replacement contains the search text, only one pass is made, since repeating
            // would never end; otherwise replacement repeats until no match remains, so "aaab"
            // with "ab" to "b" goes "aab", "ab", then "b".
            if (mire != null && mire.Contains(mit)) return S.Replace(mit, mire);
            while (S.IndexOf(mit) >= 0) S = S.Replace(mit, mire);
            return S;
        }
    }
}
