namespace obratia
{
    // The company opened at start (prgvar.Cegnyitasbolcegadat) and handed to the plug-ins.
    public class cegadat
    {
        public int Id { get; set; }
        public string Nev { get; set; } = string.Empty;
        public string Reg { get; set; } = string.Empty;
        public int Licenszkod { get; set; }
    }

    // One company of App_Data/dbcegek.xml with its connection parts.
    public class CegadatokXmlbol
    {
        public int id;
        public string name = string.Empty;
        public string Regcegnev = string.Empty;
        public string sqlserver = string.Empty;
        public string catalog = string.Empty;
        public string Cegdir = string.Empty;
        public string connectionString = string.Empty;
        public bool IntegratedSecurity;
        public string userid = string.Empty;
        public string paswword = string.Empty;
    }
}
