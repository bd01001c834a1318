namespace obratia
{
    /// <summary>
    /// Texts used when a document is saved for good (torzsadatok.Fotarol.cs): error messages,
    /// settings names, table names and SQL condition pieces.
    /// </summary>
    public static class kifejezesek
    {
        // Error messages appended to the save's error text.
        public const string Afablokk = "Az ÁFA-bontás mentése nem sikerült. ";
        public const string Arctarolas = "A bizonylattétel mentése nem sikerült. ";
        public const string Gyszam = "A gyári szám mentése nem sikerült. ";
        public const string Hivarcpenzhasznalttatesz = "A hivatkozott bizonylat jelölése nem sikerült. ";
        public const string Sorteb = "A bizonylatszám olvasása nem sikerült. ";
        public const string Nincsreteb = "Nincs szabad bizonylatszám. ";
        public const string Nincsbszsorsz = "Nincs bizonylatszám-sorozat a bizonylat évére. ";
        public const string Tavnyomtatashiba = "A távnyomtatás feltöltése nem sikerült. ";

        // Settings names (altpar / partner param).
        public const string kerekit = "KEREKIT";
        public const string bodastermkvissz = "BODASTERMKVISSZ";
        public const string navkell = "NAVKELL";

        // Tables the final save writes: the archive ones, not the editing slot's Tmp_* tables.
        public const string Kimenoegyesarcpen = "arcpenz";
        public const string Kimenohivcpen = "hivarcpenz";
        public const string arctd = "arctet";
        public const string be = "gyariszam";
        // The lines are read back from the editing slot.
        public const string atfrissit = "tmp_arctet";

        // Tables and conditions for the hasznalta_tesz procedure.
        public const string afatipus = "afatip";
        public const string kpartner = "partner";
        public const string bankszlaszam = "bank";
        public const string letoltarfolyam = "devizatip";
        public const string Kod_n1 = "afatipid = ";
        public const string partnerid = "partnerid = '";
        public const string bankid = "bankid = ";
        public const string devnev = "devrovnev = '";
        public const string ModHasznaltatesz0 = "' and hasznalt = 0";

        // Placeholder in line notes, replaced by the document number.
        public const string fakt = "#FAKT#";
        public const string Euro = "EUR";
        public const string nevkozi = " ";

        // A hét napjainak neve (DayOfWeek sorrendben, vasárnappal kezdve).
        private static readonly string[] NapNevek = { "Vasárnap", "Hétfő", "Kedd", "Szerda", "Csütörtök", "Péntek", "Szombat" };

        /// <summary>A naptárban kiválasztott nap neve (Ctoplista napi oszlopa).</summary>
        public static string NaptarbolNapNeve(System.DateTime datum)
        {
            return NapNevek[(int)datum.DayOfWeek];
        }
    }
}
