using System;
using System.Xml;

namespace dllparams.uszovegek
{
    /// <summary>
    /// Label texts of printed documents by id and language, and the print parameters read from the
    /// document type's parameter XML. The texts come from the language XML of the document
    /// (&lt;nyelvi_szovegek&gt;&lt;szovegN szov=".." szovb=".." szovd=".."/&gt;): szov is the
    /// Hungarian text, szovb and szovd the texts of the second language for ny 1 and 2.
    /// </summary>
    public static class uszovegek
    {
        /// <summary>
        /// Separator between the Hungarian text and the second-language text.
        /// </summary>
        public static string SZOV_LSEP = " / ";

        private static readonly string[] nyelvattr = { "szov", "szovb", "szovd" };

        /// <summary>
        /// The Hungarian text of id; when ny is 1 or 2 and a second-language text exists, that
        /// text follows after SZOV_LSEP.
        /// </summary>
        public static string Szoveg(int id, int ny, string lang)
        {
            string s = Keres(id, 0, lang);
            string n = NyelvSzoveg(id, ny, lang);
            if (n != string.Empty) s = s + SZOV_LSEP + n;
            return s;
        }

        /// <summary>
        /// Only the second-language text of id (empty for ny 0 or when it is missing).
        /// </summary>
        public static string NyelvSzoveg(int id, int ny, string lang)
        {
            if (ny < 1 || ny > 2) return string.Empty;
            return Keres(id, ny, lang);
        }

        private static string Keres(int id, int ny, string lang)
        {
            if (string.IsNullOrEmpty(lang)) return string.Empty;
            XmlDocument d = new XmlDocument();
            d.XmlResolver = null;
            try
            {
                d.LoadXml(lang);
                XmlNode n = d.SelectSingleNode("/nyelvi_szovegek/szoveg" + id.ToString());
                if (n != null && n.Attributes[nyelvattr[ny]] != null) return n.Attributes[nyelvattr[ny]].InnerText;
            }
            catch (XmlException)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// An integer print parameter (//Param/name) of the document type's parameter XML.
        /// </summary>
        public static int FindIntParam(string param, string name, int def)
        {
            return kprint.strproc.FindIntegerParam(param, name, def);
        }

        private static readonly string[] egyes = { "", "egy", "kettő", "három", "négy", "öt", "hat", "hét", "nyolc", "kilenc" };
        private static readonly string[] tizes = { "", "tíz", "húsz", "harminc", "negyven", "ötven", "hatvan", "hetven", "nyolcvan", "kilencven" };
        private static readonly string[] tizesel = { "", "tizen", "huszon", "harminc", "negyven", "ötven", "hatvan", "hetven", "nyolcvan", "kilencven" };
        private static readonly string[] csoport = { "", "ezer", "millió", "milliárd" };

        /// <summary>
        /// The whole part of an amount in Hungarian words, e.g. 2019.5 → "kétezer-tizenkilenc",
        /// 1500 → "egyezerötszáz".
        /// Above 2000 the groups of thousands are joined with hyphens, as written on invoices.
        /// </summary>
        public static string betusszam(double osszeg)
        {
            long n = (long)Math.Truncate(Math.Abs(osszeg));
            if (n == 0) return "nulla";
            string s = string.Empty;
            for (int g = 0; n > 0 && g < csoport.Length; g++, n /= 1000)
            {
                int h = (int)(n % 1000);
                if (h == 0) continue;
                string sz = Harmas(h, g > 0) + csoport[g];
                s = (s == string.Empty) ? sz : sz + (Math.Abs(osszeg) > 2000 ? "-" : "") + s;
            }
            return (osszeg < 0 ? "mínusz " : "") + s;
        }

        /// <summary>
        /// One group of three digits; "két" instead of "kettő" before a group name.
        /// </summary>
        private static string Harmas(int h, bool elotag)
        {
            string s = string.Empty;
            if (h >= 100) s = (h / 100 == 1 ? "egy" : h / 100 == 2 ? "két" : egyes[h / 100]) + "száz";
            int t = h % 100 / 10, e = h % 10;
            s += (e == 0) ? tizes[t] : tizesel[t];
            s += (e == 2 && elotag) ? "két" : egyes[e];
            return s;
        }

        /// <summary>
        /// The fraction of an amount in hundredths, e.g. 2019.5 → "50/100".
        /// </summary>
        public static string filler(double osszeg)
        {
            long f = (long)Math.Round(Math.Abs(osszeg) * 100) % 100;
            return f.ToString("00") + "/100";
        }
    }
}
