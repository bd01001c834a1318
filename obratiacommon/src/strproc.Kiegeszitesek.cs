namespace obratiacommon
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    // Members of strproc the program calls that the library did not hold yet.
    public static partial class strproc
    {
        // Folder of the free (barcode) fonts, beside the library.
        public static string FreePath = AbsPath() + @"fonts\";

        // Settings a plug-in adds to the connection string of its own data context. The program's
        // connection string already carries all it needs, so nothing is added unless set.
        public static string wkdcparam = string.Empty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double mker(this double szam, int k)
        {
            // k as RoundToPrecision takes it: 0..4 decimals, 5/10/100/1000 steps.
            return RoundToPrecision(szam, (ushort)k);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Eleme_e<T>(T mi, params T[] minek)
        {
            foreach (T elem in minek)
            {
                if (EqualityComparer<T>.Default.Equals(mi, elem)) return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TakeNull(object o)
        {
            // A reader column holds DBNull for a database null.
            return o == null || o == DBNull.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string zarojelnelkul(string s)
        {
            if (s == null) return s;
            return s.Replace("(", "").Replace(")", "").Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Ean13M(string s)
        {
            // The digits of s, cut or zero-padded on the left to 12, and the EAN-13 check digit.
            string d = KeepDigits(s ?? "");
            d = d.Length > 12 ? d.Substring(0, 12) : d.PadLeft(12, '0');
            int sum = 0;
            for (int i = 0; i < 12; i++)
            {
                sum += (d[i] - '0') * (i % 2 == 0 ? 1 : 3);
            }
            return d + ((10 - sum % 10) % 10).ToString();
        }
    }
}
