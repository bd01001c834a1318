using System;
using System.Xml.Serialization;

namespace vtszto65a
{
    /// <summary>
    /// The VTSZ data file: sender data and one Bizonylat per document and VTSZ code
    /// (vtsztnyomt.xsl shows it as a table).
    /// </summary>
    [XmlRoot("vtszkonyveles")]
    public class VtszAccountingDocument
    {
        public string cegnev { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime feladdatum { get; set; }
        [XmlElement(DataType = "time")]
        public DateTime feladido { get; set; }
        public string felhasznalo { get; set; }
        public string program { get; set; }
        public string verzio { get; set; }
        [XmlArrayItem("Bizonylat")]
        public vtszkonyvelesBizonylat[] bizonylatok { get; set; }
    }

    /// <summary>
    /// One document's total for one VTSZ code.
    /// </summary>
    public class vtszkonyvelesBizonylat
    {
        public string bizonylatszam { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime tejldatum { get; set; }
        public string adoszam { get; set; }
        public string partnernev { get; set; }
        public string vtsz { get; set; }
        public decimal mennyiseg { get; set; }
        public decimal ertek { get; set; }
    }
}
