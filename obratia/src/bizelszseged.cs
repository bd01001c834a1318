using System;

namespace obratia
{
    /// <summary>
    /// A bizományi elszámolás listájának egy sora (partner és termék szerint): szállított és
    /// kiegyenlített mennyiség.
    /// </summary>
    public class bizelszseged
    {
        public int partnerid { get; set; }
        public string nev1 { get; set; }
        public string nev2 { get; set; }
        public int termekid { get; set; }
        public string termeknev { get; set; }
        public string knev { get; set; }
        public decimal osszmenny { get; set; }
        public decimal osszKiegy { get; set; }
    }

    /// <summary>
    /// A bizományi elszámolás részletező sora: egy bizonylat (szállítólevél, számla, helyesbítő)
    /// és a mennyiség változása.
    /// </summary>
    public class bizelszseged_reszletes
    {
        public int tetelid { get; set; }
        public short besorolas { get; set; }
        public DateTime bizkelt { get; set; }
        public string nev { get; set; }
        public string bszamstr { get; set; }
        public decimal novekedes { get; set; }
    }

    /// <summary>
    /// A karton részletező sora: saját, bizományba kapott és adott mennyiség egy bizonylatra.
    /// </summary>
    public class kartonseged_reszlet
    {
        public string raktid { get; set; }
        public DateTime? afateljdat { get; set; }
        public string bszamstr { get; set; }
        public string nev { get; set; }
        public int partnerid { get; set; }
        public int termekid { get; set; }
        public int iranya { get; set; }
        public short besorolas { get; set; }
        public int? hiv1 { get; set; }
        public int? hiv2 { get; set; }
        public decimal db { get; set; }
        public decimal sajat { get; set; }
        public decimal bizkap { get; set; }
        public decimal bizad { get; set; }
    }
}
