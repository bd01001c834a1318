/*
 * Declares classes that XmlSerializer maps to two XML shapes, plus a StringWriter whose reported
 * encoding is ISO-8859-2. The root tree nests one Tranzakcio holding repeated BFejlec headers,
 * each with one Partner (which holds one Partnercim) and one BSor line; the kalmarroot tree is a
 * flat run of BFejlec elements carrying two strings. No member holds logic: every property reads
 * and writes its own backing field, so what is accepted on reading follows from the member types
 * alone. Absent elements leave zero or null, numbers are parsed with invariant rules, and
 * object-typed members are not converted to scalars.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.XPath;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Net.NetworkInformation;

namespace mirira
{
    /// <summary>
    /// Serializing XML into a TextWriter puts the writer's Encoding name into the XML declaration,
    /// so output produced through this writer declares encoding iso-8859-2 instead of the utf-16 a
    /// plain StringWriter reports. The result is still an in-memory UTF-16 string; its bytes match
    /// the declaration only if whatever stores the string encodes it with ISO-8859-2 as well.
    /// </summary>
    public class StringWriterIso88592 : System.IO.StringWriter
    {
        public override Encoding Encoding
        {
            get
            {
                // Resolved on every read of the property. If the running runtime has no encoding
                // registered under this name, GetEncoding throws here, so the failure appears at
                // the first serialization into the writer, not when the writer is constructed.
                return Encoding.GetEncoding("iso-8859-2");
            }
        }
    }
    /// <summary>
    /// One exported pair. No element names are given, so XmlSerializer writes the two properties as
    /// child elements named BSorszam2 then Bszam, in declaration order, and leaves out the element
    /// for a property whose string is null; on reading, a missing element leaves that property
    /// null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class kalmarrootBFejlec
    {
        /// <summary>
        /// Declared as string, like BSorszam2 in rootTranzakcioBFejlec, so text such as 007 keeps
        /// its leading zeros, which a numeric type would drop.
        /// </summary>
        public string BSorszam2 { get; set; }
        public string Bszam { get; set; }
    }
    /// <summary>
    /// Root of the exported BSorszam2/Bszam list: one BFejlec element per pair.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class kalmarroot
    {

        /// <summary>
        /// XmlRoot sets no element name, so the document element is called kalmarroot, after the
        /// class, in no namespace; renaming the class changes the produced XML.
        /// </summary>
        private kalmarrootBFejlec[] bFejlecField;

        /// <summary>
        /// XmlElement on an array drops the wrapping element: each item is written as a BFejlec
        /// element directly under kalmarroot, so an array of three pairs yields three sibling
        /// BFejlec elements. A null or empty array writes no BFejlec elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BFejlec")]
        public kalmarrootBFejlec[] BFejlec
        {
            get
            {
                return this.bFejlecField;
            }
            set
            {
                this.bFejlecField = value;
            }
        }
    }
    /// <summary>
    /// Root of the imported order XML: one Tranzakcio element.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class root
    {

        /// <summary>
        /// The document element is likewise named root after the class. If the input has no
        /// Tranzakcio child this field stays null, and any code reading through root.Tranzakcio has
        /// to check for that first.
        /// </summary>
        private rootTranzakcio tranzakcioField;

        public rootTranzakcio Tranzakcio
        {
            get
            {
                return this.tranzakcioField;
            }
            set
            {
                this.tranzakcioField = value;
            }
        }
    }
    /// <summary>
    /// Transaction envelope. Its scalars are value types, so a missing element leaves 0, and text
    /// that does not fit the type, such as 256 or -1 for a byte, makes Deserialize throw an
    /// InvalidOperationException that wraps the parse error and names the position in the input.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class rootTranzakcio
    {

        /// <summary>
        /// uint accepts 0 through 4294967295 only; a negative or fractional value fails the whole
        /// deserialization.
        /// </summary>
        private uint tranzakcioIDField;

        private byte tranzakcioTipusField;

        /// <summary>
        /// PartnerModositas, Ideiglenes and NoLog are bytes rather than bool, so the XML must carry
        /// numbers such as 0 or 1; the words true or false fail to parse, and any value from 0 to
        /// 255 is accepted without further checks.
        /// </summary>
        private byte partnerModositasField;

        private byte ideiglenesField;

        private byte noLogField;

        private rootTranzakcioBFejlec[] bFejlecField;

        public uint TranzakcioID
        {
            get
            {
                return this.tranzakcioIDField;
            }
            set
            {
                this.tranzakcioIDField = value;
            }
        }

        public byte TranzakcioTipus
        {
            get
            {
                return this.tranzakcioTipusField;
            }
            set
            {
                this.tranzakcioTipusField = value;
            }
        }

        public byte PartnerModositas
        {
            get
            {
                return this.partnerModositasField;
            }
            set
            {
                this.partnerModositasField = value;
            }
        }

        public byte Ideiglenes
        {
            get
            {
                return this.ideiglenesField;
            }
            set
            {
                this.ideiglenesField = value;
            }
        }

        public byte NoLog
        {
            get
            {
                return this.noLogField;
            }
            set
            {
                this.noLogField = value;
            }
        }

        /// <summary>
        /// Every BFejlec child of Tranzakcio is gathered into this array in document order. When
        /// there is none the serializer leaves the property null rather than an empty array, so
        /// loops over BFejlec need a null check.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BFejlec")]
        public rootTranzakcioBFejlec[] BFejlec
        {
            get
            {
                return this.bFejlecField;
            }
            set
            {
                this.bFejlecField = value;
            }
        }
    }

    /// <summary>
    /// One header with its partner and a single line. Serialization writes the members in
    /// declaration order. Kiallitas, Teljesites and Esedekes are plain strings, so their text
    /// passes through in whatever format the file uses and is never parsed or validated here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class rootTranzakcioBFejlec
    {

        /// <summary>
        /// ushort holds 0 through 65535; larger numbers fail deserialization instead of wrapping
        /// around.
        /// </summary>
        private ushort bFejlecIDField;

        private ushort mozgasAlapIDField;

        private string kiallitasField;

        private string teljesitesField;

        private string esedekesField;

        /// <summary>
        /// Lejarat, BOFromID, BTargy, ModTenyezoSzoveg and ModTenyezoOsszeg are typed object, so no
        /// scalar conversion happens. Reading an element without an xsi:type attribute gives back
        /// its XML content as nodes, not a string or number, and writing a value adds an xsi:type
        /// attribute naming its runtime type, which changes the markup compared with a typed
        /// member.
        /// </summary>
        private object lejaratField;

        private byte fizModIDField;

        /// <summary>
        /// Numeric like BFejlecID: letters or a value above 65535 fail deserialization.
        /// </summary>
        private ushort evField;

        private string bSorszam2Field;

        private object bOFromIDField;

        /// <summary>
        /// BOToID is a string while BOFromID is object, so only this one reads back as plain text.
        /// </summary>
        private string bOToIDField;

        private string bMegjegyzesField;

        private string devizanemField;

        /// <summary>
        /// byte holds whole numbers 0 through 255 only, so 1 parses, while 1.5 or 390 makes
        /// deserialization fail.
        /// </summary>
        private byte bArfolyamField;

        private object bTargyField;

        private object modTenyezoSzovegField;

        private object modTenyezoOsszegField;

        private rootTranzakcioBFejlecPartner partnerField;

        /// <summary>
        /// A single object, not an array: as modeled, each header carries at most one BSor line,
        /// and a missing BSor element leaves this null.
        /// </summary>
        private rootTranzakcioBFejlecBSor bSorField;

        public ushort BFejlecID
        {
            get
            {
                return this.bFejlecIDField;
            }
            set
            {
                this.bFejlecIDField = value;
            }
        }

        public ushort MozgasAlapID
        {
            get
            {
                return this.mozgasAlapIDField;
            }
            set
            {
                this.mozgasAlapIDField = value;
            }
        }

        public string Kiallitas
        {
            get
            {
                return this.kiallitasField;
            }
            set
            {
                this.kiallitasField = value;
            }
        }

        public string Teljesites
        {
            get
            {
                return this.teljesitesField;
            }
            set
            {
                this.teljesitesField = value;
            }
        }

        public string Esedekes
        {
            get
            {
                return this.esedekesField;
            }
            set
            {
                this.esedekesField = value;
            }
        }

        public object Lejarat
        {
            get
            {
                return this.lejaratField;
            }
            set
            {
                this.lejaratField = value;
            }
        }

        public byte FizModID
        {
            get
            {
                return this.fizModIDField;
            }
            set
            {
                this.fizModIDField = value;
            }
        }

        public ushort Ev
        {
            get
            {
                return this.evField;
            }
            set
            {
                this.evField = value;
            }
        }

        public string BSorszam2
        {
            get
            {
                return this.bSorszam2Field;
            }
            set
            {
                this.bSorszam2Field = value;
            }
        }

        public object BOFromID
        {
            get
            {
                return this.bOFromIDField;
            }
            set
            {
                this.bOFromIDField = value;
            }
        }

        public string BOToID
        {
            get
            {
                return this.bOToIDField;
            }
            set
            {
                this.bOToIDField = value;
            }
        }

        public string BMegjegyzes
        {
            get
            {
                return this.bMegjegyzesField;
            }
            set
            {
                this.bMegjegyzesField = value;
            }
        }

        public string Devizanem
        {
            get
            {
                return this.devizanemField;
            }
            set
            {
                this.devizanemField = value;
            }
        }

        public byte BArfolyam
        {
            get
            {
                return this.bArfolyamField;
            }
            set
            {
                this.bArfolyamField = value;
            }
        }

        public object BTargy
        {
            get
            {
                return this.bTargyField;
            }
            set
            {
                this.bTargyField = value;
            }
        }

        public object ModTenyezoSzoveg
        {
            get
            {
                return this.modTenyezoSzovegField;
            }
            set
            {
                this.modTenyezoSzovegField = value;
            }
        }

        public object ModTenyezoOsszeg
        {
            get
            {
                return this.modTenyezoOsszegField;
            }
            set
            {
                this.modTenyezoOsszegField = value;
            }
        }

        public rootTranzakcioBFejlecPartner Partner
        {
            get
            {
                return this.partnerField;
            }
            set
            {
                this.partnerField = value;
            }
        }

        public rootTranzakcioBFejlecBSor BSor
        {
            get
            {
                return this.bSorField;
            }
            set
            {
                this.bSorField = value;
            }
        }
    }

    /// <summary>
    /// Partner block of a header. Its address fields are strings except Kerulet, so they keep their
    /// text as written. PIrszam is a string here while Partnercim.IrSzam is a ushort, so text 0123
    /// stays 0123 in this field but reads back as 123 from the nested address.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class rootTranzakcioBFejlecPartner
    {

        private string partnerIDField;

        /// <summary>
        /// Typed object like the untyped header members, so its content is not read as text.
        /// </summary>
        private object pKodField;

        private string pNevField;

        private string pIrszamField;

        private string pHelysegField;

        private string kozteruletNevField;

        private string kozteruletJellegField;

        private string hazszamField;

        private string epuletField;

        private string lepcsohazField;

        private byte keruletField;

        /// <summary>
        /// XmlSerializer pairs a bool named KeruletSpecified with Kerulet: on reading it is set
        /// true only when a Kerulet element was present, and on writing Kerulet is emitted only
        /// while it is true. This is how a missing Kerulet is told apart from an explicit 0; code
        /// that sets Kerulet must also set this flag or the value is not written.
        /// </summary>
        private bool keruletFieldSpecified;

        /// <summary>
        /// Nested address element; null when the input has no Partnercim, so callers must check
        /// before reading through it.
        /// </summary>
        private rootTranzakcioBFejlecPartnerPartnercim partnercimField;

        private string pfField;

        private string pHonlapField;

        private string pEmailField;

        private string pUgyfelNevField;

        private string pUTel1Field;

        private string pUTel2Field;

        private string pUFaxField;

        private string pUEmailField;

        private string bankNevField;

        private string bankszamlaField;

        private string adoszamField;

        private string pMegjegyzesField;

        private string pTypeField;

        private string kozAdoszamField;

        public string PartnerID
        {
            get
            {
                return this.partnerIDField;
            }
            set
            {
                this.partnerIDField = value;
            }
        }

        public object PKod
        {
            get
            {
                return this.pKodField;
            }
            set
            {
                this.pKodField = value;
            }
        }

        public string PNev
        {
            get
            {
                return this.pNevField;
            }
            set
            {
                this.pNevField = value;
            }
        }

        public string PIrszam
        {
            get
            {
                return this.pIrszamField;
            }
            set
            {
                this.pIrszamField = value;
            }
        }

        public string PHelyseg
        {
            get
            {
                return this.pHelysegField;
            }
            set
            {
                this.pHelysegField = value;
            }
        }

        public string KozteruletNev
        {
            get
            {
                return this.kozteruletNevField;
            }
            set
            {
                this.kozteruletNevField = value;
            }
        }

        public string KozteruletJelleg
        {
            get
            {
                return this.kozteruletJellegField;
            }
            set
            {
                this.kozteruletJellegField = value;
            }
        }

        public string Hazszam
        {
            get
            {
                return this.hazszamField;
            }
            set
            {
                this.hazszamField = value;
            }
        }

        public string Epulet
        {
            get
            {
                return this.epuletField;
            }
            set
            {
                this.epuletField = value;
            }
        }

        public string Lepcsohaz
        {
            get
            {
                return this.lepcsohazField;
            }
            set
            {
                this.lepcsohazField = value;
            }
        }

        public byte Kerulet
        {
            get
            {
                return this.keruletField;
            }
            set
            {
                this.keruletField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag from being read or written as an element of its own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeruletSpecified
        {
            get
            {
                return this.keruletFieldSpecified;
            }
            set
            {
                this.keruletFieldSpecified = value;
            }
        }

        public rootTranzakcioBFejlecPartnerPartnercim Partnercim
        {
            get
            {
                return this.partnercimField;
            }
            set
            {
                this.partnercimField = value;
            }
        }

        public string Pf
        {
            get
            {
                return this.pfField;
            }
            set
            {
                this.pfField = value;
            }
        }

        public string PHonlap
        {
            get
            {
                return this.pHonlapField;
            }
            set
            {
                this.pHonlapField = value;
            }
        }

        public string PEmail
        {
            get
            {
                return this.pEmailField;
            }
            set
            {
                this.pEmailField = value;
            }
        }

        public string PUgyfelNev
        {
            get
            {
                return this.pUgyfelNevField;
            }
            set
            {
                this.pUgyfelNevField = value;
            }
        }

        public string PUTel1
        {
            get
            {
                return this.pUTel1Field;
            }
            set
            {
                this.pUTel1Field = value;
            }
        }

        public string PUTel2
        {
            get
            {
                return this.pUTel2Field;
            }
            set
            {
                this.pUTel2Field = value;
            }
        }

        public string PUFax
        {
            get
            {
                return this.pUFaxField;
            }
            set
            {
                this.pUFaxField = value;
            }
        }

        public string PUEmail
        {
            get
            {
                return this.pUEmailField;
            }
            set
            {
                this.pUEmailField = value;
            }
        }

        public string BankNev
        {
            get
            {
                return this.bankNevField;
            }
            set
            {
                this.bankNevField = value;
            }
        }

        public string Bankszamla
        {
            get
            {
                return this.bankszamlaField;
            }
            set
            {
                this.bankszamlaField = value;
            }
        }

        public string Adoszam
        {
            get
            {
                return this.adoszamField;
            }
            set
            {
                this.adoszamField = value;
            }
        }

        public string PMegjegyzes
        {
            get
            {
                return this.pMegjegyzesField;
            }
            set
            {
                this.pMegjegyzesField = value;
            }
        }

        public string PType
        {
            get
            {
                return this.pTypeField;
            }
            set
            {
                this.pTypeField = value;
            }
        }

        public string KozAdoszam
        {
            get
            {
                return this.kozAdoszamField;
            }
            set
            {
                this.kozAdoszamField = value;
            }
        }
    }

    /// <summary>
    /// Address sub-block. CimTipus and Kerulet are bytes and IrSzam a ushort, so non-numeric text,
    /// or values above 255 and 65535 respectively, fail deserialization, while the remaining parts
    /// stay free text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class rootTranzakcioBFejlecPartnerPartnercim
    {

        private byte cimTipusField;

        private string cimNevField;

        private ushort irSzamField;

        private string helysegField;

        private string kozteruletNevField;

        private string kozteruletJellegField;

        private string hazszamField;

        private string epuletField;

        private string lepcsohazField;

        private byte keruletField;

        /// <summary>
        /// Same Specified pairing as in the partner block: false unless a Kerulet element was read
        /// or the caller sets it, and while false Kerulet is left out on writing.
        /// </summary>
        private bool keruletFieldSpecified;

        public byte CimTipus
        {
            get
            {
                return this.cimTipusField;
            }
            set
            {
                this.cimTipusField = value;
            }
        }

        public string CimNev
        {
            get
            {
                return this.cimNevField;
            }
            set
            {
                this.cimNevField = value;
            }
        }

        public ushort IrSzam
        {
            get
            {
                return this.irSzamField;
            }
            set
            {
                this.irSzamField = value;
            }
        }

        public string Helyseg
        {
            get
            {
                return this.helysegField;
            }
            set
            {
                this.helysegField = value;
            }
        }

        public string KozteruletNev
        {
            get
            {
                return this.kozteruletNevField;
            }
            set
            {
                this.kozteruletNevField = value;
            }
        }

        public string KozteruletJelleg
        {
            get
            {
                return this.kozteruletJellegField;
            }
            set
            {
                this.kozteruletJellegField = value;
            }
        }

        public string Hazszam
        {
            get
            {
                return this.hazszamField;
            }
            set
            {
                this.hazszamField = value;
            }
        }

        public string Epulet
        {
            get
            {
                return this.epuletField;
            }
            set
            {
                this.epuletField = value;
            }
        }

        public string Lepcsohaz
        {
            get
            {
                return this.lepcsohazField;
            }
            set
            {
                this.lepcsohazField = value;
            }
        }

        public byte Kerulet
        {
            get
            {
                return this.keruletField;
            }
            set
            {
                this.keruletField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeruletSpecified
        {
            get
            {
                return this.keruletFieldSpecified;
            }
            set
            {
                this.keruletFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// One item line. Quantities and unit prices are decimal, identifiers int or byte, and several
    /// other members are object and stay unconverted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class rootTranzakcioBFejlecBSor
    {

        private ushort bSorIDField;

        /// <summary>
        /// int accepts negative values and up to 2147483647; a fraction such as 12.0 fails.
        /// </summary>
        private int cikkIDField;

        private object cikkszamField;

        /// <summary>
        /// decimal is parsed with invariant XML rules: 12.5 reads as 12.5, while 12,5 and exponent
        /// forms such as 1E3 fail. Writing it back uses a dot separator whatever the machine
        /// culture is, so files round-trip across locales.
        /// </summary>
        private decimal mennyisegField;

        private int alapMEIDField;

        private string mEgysegField;

        /// <summary>
        /// Same decimal rules as Mennyiseg; a missing element leaves 0, not null, so an absent
        /// value cannot be told from zero.
        /// </summary>
        private decimal egysegArField;

        /// <summary>
        /// ListaAr, Ertek, EngedmenyPercent, EngedmenyFix, AfaKulcs and ExtDatum1 are object, so
        /// their text is not parsed as a number or date.
        /// </summary>
        private object listaArField;

        private object ertekField;

        private object engedmenyPercentField;

        private object engedmenyFixField;

        /// <summary>
        /// byte like the header flags: whole numbers 0 through 255 only.
        /// </summary>
        private byte afaIDField;

        private object afaKulcsField;

        private object extDatum1Field;

        private string sorMegjegyzesField;

        public ushort BSorID
        {
            get
            {
                return this.bSorIDField;
            }
            set
            {
                this.bSorIDField = value;
            }
        }

        public int CikkID
        {
            get
            {
                return this.cikkIDField;
            }
            set
            {
                this.cikkIDField = value;
            }
        }

        public object Cikkszam
        {
            get
            {
                return this.cikkszamField;
            }
            set
            {
                this.cikkszamField = value;
            }
        }

        public decimal Mennyiseg
        {
            get
            {
                return this.mennyisegField;
            }
            set
            {
                this.mennyisegField = value;
            }
        }

        public int AlapMEID
        {
            get
            {
                return this.alapMEIDField;
            }
            set
            {
                this.alapMEIDField = value;
            }
        }

        public string MEgyseg
        {
            get
            {
                return this.mEgysegField;
            }
            set
            {
                this.mEgysegField = value;
            }
        }

        public decimal EgysegAr
        {
            get
            {
                return this.egysegArField;
            }
            set
            {
                this.egysegArField = value;
            }
        }

        public object ListaAr
        {
            get
            {
                return this.listaArField;
            }
            set
            {
                this.listaArField = value;
            }
        }

        public object Ertek
        {
            get
            {
                return this.ertekField;
            }
            set
            {
                this.ertekField = value;
            }
        }

        public object EngedmenyPercent
        {
            get
            {
                return this.engedmenyPercentField;
            }
            set
            {
                this.engedmenyPercentField = value;
            }
        }

        public object EngedmenyFix
        {
            get
            {
                return this.engedmenyFixField;
            }
            set
            {
                this.engedmenyFixField = value;
            }
        }

        public byte AfaID
        {
            get
            {
                return this.afaIDField;
            }
            set
            {
                this.afaIDField = value;
            }
        }

        public object AfaKulcs
        {
            get
            {
                return this.afaKulcsField;
            }
            set
            {
                this.afaKulcsField = value;
            }
        }

        public object ExtDatum1
        {
            get
            {
                return this.extDatum1Field;
            }
            set
            {
                this.extDatum1Field = value;
            }
        }

        public string SorMegjegyzes
        {
            get
            {
                return this.sorMegjegyzesField;
            }
            set
            {
                this.sorMegjegyzesField = value;
            }
        }
    }

}
