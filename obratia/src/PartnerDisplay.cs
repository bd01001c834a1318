using System;

namespace obratia
{
    /// <summary>
    /// Partner egy sora a választólistákban (név, cím, egyéb adatok egy-egy szövegben).
    /// </summary>
    public class PartnerDisplay
    {
        public int partnerid { get; set; }
        public string nev { get; set; }
        public string cim { get; set; }
        public string egyeb { get; set; }
        public bool aktiv { get; set; }
        public short hasznalt { get; set; }
    }
}
