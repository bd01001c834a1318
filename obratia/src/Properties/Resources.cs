namespace obratia.Properties
{
    /// <summary>
    /// The program's string table.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Default settings document (krparam.param) when no ev = 0 row exists.</summary>
        internal const string paramxml = "<profil></profil>";

        /// <summary>Default posting settings document (krparam.feladparam).</summary>
        internal const string feladparam = "<ktaltform><fokonyviszamok></fokonyviszamok></ktaltform>";

        internal const string wbizmailneccesary = "Az e-számlához meg kell adni a vevő e-mail címét.";
        internal const string wbizmailneccesary2 = "Az e-számlához meg kell adni a vevő e-számla azonosítóját.";
        internal const string wbizackognav = "A partner NAV szerinti besorolása miatt erre a partnerre EU-s áfa kód nem adható.";
        internal const string wbiznavrejected = "A partner adószámát a NAV elutasította.";
        internal const string wbiznogood = "A partner NAV szerinti besorolása nem felel meg a bizonylat EU-s áfa kódjának.";
        internal const string wafave18 = "0%-os áfa kulcs csak adómentességi áfa típussal adható.";

        // Column captions of the stock-card list (torzsadatok.KartonLeltarReszlet).
        internal const string msgrs_rsKalmar00055 = "Raktár";
        internal const string msgrs_rsKalmar00067 = "Kód";
        internal const string msgrs_rsKalmar00068 = "Megnevezés";
        internal const string msgrs_rsKalmar00069 = "Komment";
        internal const string msgrs_rsKalmar00076 = "Készlet";
        internal const string msgrs_rsKalmar00082 = "Cikkszám";
        internal const string msgrs_rsKalmar00084 = "Mennyiség";
        internal const string msgrs_rsKalmarrs00058 = "Beszerzési nettó egységár";
        internal const string msgrs_rsKalmarrs00059 = "Beszerzési nettó érték";
        internal const string msgrs_rsKalmarrs00060 = "Eladási érték (nettó)";

        internal static class trstrings
        {
            // Total line of the stock-card list: the summed purchase value.
            internal const string pdfKimutKarton13 = "Összesen: {0:N2}";
        }

        // Saved CRM search (crmlista_newormodi): status filter choices, enable box, messages.
        internal const string MindegyiKkkell = "Mindegyik kell";
        internal const string Midgegylezrt = "Mindegy, lezárt";
        internal const string Midgegylezratlan = "Mindegy, lezáratlan";
        internal const string Kizrolag_lezrt = "Kizárólag lezárt";
        internal const string Be_ = "Be:";
        internal const string Nincsmegadvazonostthat = "Nincs megadva azonosító!";
        internal const string Hibanltazmentsorn = "Hiba történt a mentés során!";

        // CRM meta type form (crmmetatipuspopup): member names the combos show and the names of
        // the meta kinds.
        internal const string TROVIDNEV = "nev";
        internal const string TKEY = "Key";
        internal const string TVALUE = "Value";
        internal const string TTYPETXT = "Szöveg";
        internal const string TTYPENUM = "Szám";
        internal const string TTYPEDATE = "Dátum";
        internal const string TTYPELIST = "Lista";
        internal const string TTYPECHECK = "Jelölőnégyzet";
        internal const string TTYPELISTMULTI = "Többszörös választás";

        /// <summary>The text of the table under the name; a name not in the table gives itself.</summary>
        internal static string GetString(string name)
        {
            System.Reflection.FieldInfo f = typeof(Resources).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            return f == null ? name : (string)f.GetValue(null);
        }
    }
}
