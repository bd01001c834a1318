/*
 * Declares the XmlSerializer classes for two documents. The first is bizonylat, a sales document
 * with a header (document info and a buyer with address) and a list of items. The second is
 * cikkek, a product list in which products carry trading units with dated prices. Nested type
 * names follow the element path, and the attributes set the shape: XmlAttribute members become
 * attributes, XmlText members become the element's text, and arrays become repeated elements
 * either inside a wrapper or directly under the parent. A value that does not parse as its
 * member's type, or an enum attribute outside its enum, makes deserialization of the whole
 * document fail.
 */
using System;
using System.Xml.Serialization;

namespace obratia.webstore {
    // The web store's XML documents in the shape the import (torzsadatok.CrmNaptarXmlset/WebBizonylatbetolt) reads and the
    // product export (torzsadatok.WebExportBevlista) writes; the attribute enums are in obszerializer.cs.

    /// <summary>
    /// Egy webáruházból letöltött bizonylat (xmlsetlocal.xmladat).
    /// </summary>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class bizonylat {
        public bizonylatFejlec fejlec { get; set; }

        /// <summary>
        /// XmlArrayItem nests the items as
        /// &lt;tetelek&gt;&lt;tetel&gt;…&lt;/tetel&gt;…&lt;/tetelek&gt;; if there is no tetelek
        /// element, the array stays null.
        /// </summary>
        [XmlArrayItemAttribute("tetel", IsNullable=false)]
        public bizonylatTetel[] tetelek { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatFejlec {
        /// <summary>
        /// bizonylatinfo and vevo are read as child elements in the order written here.
        /// </summary>
        public bizonylatFejlecBizonylatinfo bizonylatinfo { get; set; }
        public bizonylatFejlecVevo vevo { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatFejlecBizonylatinfo {
        /// <summary>
        /// This element carries the code as text and metod and szamlatipusa as attributes, as
        /// declared in bizonylatFejlecBizonylatinfoBizonylatipuskod.
        /// </summary>
        public bizonylatFejlecBizonylatinfoBizonylatipuskod bizonylatipuskod { get; set; }
        /// <summary>
        /// Because the type is uint, text with a minus sign or a fraction fails deserialization
        /// instead of becoming 0.
        /// </summary>
        public uint artipuskod { get; set; }
        public string devizatip { get; set; }
        public uint fizmodkod { get; set; }
        public string megjegyzes { get; set; }

        /// <summary>
        /// DataType date reads and writes xs:date (yyyy-MM-dd) with no time part. A missing element
        /// leaves DateTime.MinValue.
        /// </summary>
        [XmlElementAttribute(DataType="date")]
        public DateTime kialldatum { get; set; }

        [XmlElementAttribute(DataType="date")]
        public DateTime teljdatum { get; set; }

        [XmlElementAttribute(DataType="date")]
        public DateTime fizhatarido { get; set; }
    }

    /// <summary>
    /// A bizonylattípus kódja (biztipid) a módjával és a számla típusával.
    /// </summary>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatFejlecBizonylatinfoBizonylatipuskod {
        /// <summary>
        /// If the attribute is absent, the enum keeps its zero value; a value that is not named in
        /// the enum throws.
        /// </summary>
        [XmlAttributeAttribute()]
        public bizonylatFejlecBizonylatinfoBizonylatipuskodMetod metod { get; set; }

        [XmlAttributeAttribute()]
        public bizonylatFejlecBizonylatinfoBizonylatipuskodSzamlatipusa szamlatipusa { get; set; }

        /// <summary>
        /// Example: &lt;bizonylatipuskod metod="…" szamlatipusa="…"&gt;12&lt;/bizonylatipuskod&gt;
        /// gives Value 12.
        /// </summary>
        [XmlTextAttribute()]
        public long Value { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatFejlecVevo {
        /// <summary>
        /// Unlike nev2, nev is an element that holds the partnerkod attribute and has the name as
        /// its text.
        /// </summary>
        public bizonylatFejlecVevoNev nev { get; set; }
        public string nev2 { get; set; }
        public string adoszam { get; set; }
        public string kozadoszam { get; set; }
        public string email { get; set; }
        public bizonylatFejlecVevoCim cim { get; set; }
    }

    /// <summary>
    /// A vevő neve; partnerkod a vevő azonosítója a webáruházban (partner.idegenid).
    /// </summary>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatFejlecVevoNev {
        [XmlAttributeAttribute()]
        public string partnerkod { get; set; }

        [XmlTextAttribute()]
        public string Value { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatFejlecVevoCim {
        public string orszag { get; set; }
        public string irszam { get; set; }
        public string telepules { get; set; }
        public string kozternev { get; set; }
        public string kozterjell { get; set; }
        public string hazszam { get; set; }
        public string epulet { get; set; }
        public string lepcsohaz { get; set; }
        public string emelet { get; set; }
        public string ajto { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatTetel {
        public bizonylatTetelTermekid termekid { get; set; }
        /// <summary>
        /// decimal keeps quantities and prices exact. XmlSerializer reads them without regard to
        /// culture, so a decimal comma fails.
        /// </summary>
        public decimal menny { get; set; }
        public string mennyegys { get; set; }
        public decimal nettoar { get; set; }
        public decimal afaszazalek { get; set; }
        public decimal engedmeny { get; set; }
        public string megjegyzes { get; set; }
    }

    /// <summary>
    /// A termék kódja; kodtipus mondja meg, hogy termek.kid1 (kulso1) vagy kid2 (kulso2).
    /// </summary>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class bizonylatTetelTermekid {
        /// <summary>
        /// The kodtipus attribute says which kind of product code Value holds; only the names in
        /// its enum are accepted.
        /// </summary>
        [XmlAttributeAttribute()]
        public bizonylatTetelTermekidKodtipus kodtipus { get; set; }

        [XmlTextAttribute()]
        public string Value { get; set; }
    }

    /// <summary>
    /// A webáruháznak küldött terméklista.
    /// </summary>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class cikkek {
        /// <summary>
        /// XmlElement on an array gives repeated &lt;cikk&gt; elements directly under
        /// &lt;cikkek&gt;, with no wrapper element like tetelek.
        /// </summary>
        [XmlElementAttribute("cikk")]
        public cikkekCikk[] cikk { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class cikkekCikk {
        public cikkekCikkCikk_alap cikk_alap { get; set; }

        /// <summary>
        /// The keregyseg elements likewise repeat directly inside &lt;cikk&gt;, one per trading
        /// unit.
        /// </summary>
        [XmlElementAttribute("keregyseg")]
        public cikkekCikkKeregyseg[] keregyseg { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class cikkekCikkCikk_alap {
        public cikkekCikkCikk_alapTermekid termekid { get; set; }
        public string nev { get; set; }
        public string leiras { get; set; }
        public string megjegyzes { get; set; }
        /// <summary>
        /// afa is a double, unlike the decimal amounts of bizonylatTetel, and is written without
        /// regard to culture, so 27.5 is written with a point.
        /// </summary>
        public double afa { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class cikkekCikkCikk_alapTermekid {
        [XmlAttributeAttribute()]
        public cikkekCikkCikk_alapTermekidKodtip kodtip { get; set; }

        [XmlAttributeAttribute()]
        public cikkekCikkCikk_alapTermekidTermek termek { get; set; }

        [XmlTextAttribute()]
        public string Value { get; set; }
    }

    /// <summary>
    /// Egy kereskedelmi egység (kegyseg) az érvényes áraival.
    /// </summary>
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class cikkekCikkKeregyseg {
        public cikkekCikkKeregysegKnev knev { get; set; }

        /// <summary>
        /// Several ar elements can stand under one unit; they are told apart by arnev and ervkezd.
        /// </summary>
        [XmlElementAttribute("ar")]
        public cikkekCikkKeregysegAR[] ar { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class cikkekCikkKeregysegKnev {
        [XmlAttributeAttribute()]
        public cikkekCikkKeregysegKnevAlap alap { get; set; }

        /// <summary>
        /// A missing viszony attribute reads as 0.
        /// </summary>
        [XmlAttributeAttribute()]
        public double viszony { get; set; }

        [XmlTextAttribute()]
        public string Value { get; set; }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public partial class cikkekCikkKeregysegAR {
        [XmlAttributeAttribute()]
        public string arnev { get; set; }

        /// <summary>
        /// Here the start date is an xs:date attribute, not an element as in
        /// bizonylatFejlecBizonylatinfo.
        /// </summary>
        [XmlAttributeAttribute(DataType="date")]
        public DateTime ervkezd { get; set; }

        /// <summary>
        /// The price is the ar element's text, as in &lt;ar arnev="…"
        /// ervkezd="yyyy-MM-dd"&gt;1200.5&lt;/ar&gt;.
        /// </summary>
        [XmlTextAttribute()]
        public double Value { get; set; }
    }
}
