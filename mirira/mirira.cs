/*
 * Maps an XML document to and from objects through XmlSerializer, and adds a reverse lookup on a
 * partial class. The root konyveles holds header strings and a flat sequence of konyvelesBizonylat
 * records. Each record nests a konyvelesBizonylatPartneradat with its
 * konyvelesBizonylatPartneradatCim, and a konyvelesBizonylatKontirozasok wrapper around one
 * konyvelesBizonylatKontirozasokKontirozas. Element names come from property names unless an
 * XmlElement attribute renames them, and the root element takes the konyveles class name. Dates
 * and identifiers stay raw strings; only the decimal amounts and the byte konyveles_tipusa are
 * converted by the serializer. PostalCodeDirectory.keres searches its Entries by Value and returns
 * the matching Key.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace mirira
{
    public partial class PostalCodeDirectory
    {
        /// <summary>
        /// Reverse lookup that scans Entries in order and returns the Key of the first entry whose
        /// Value equals irsz, or an empty string when none does. With duplicate values only the
        /// earliest entry's key is returned. A caller cannot tell a miss from a match whose Key is
        /// itself empty.
        /// </summary>
        public string keres(string irsz)
        {
            // Starting from string.Empty means a miss returns an empty string rather than null.
            string potencia = string.Empty;
            // FirstOrDefault stops at the first match and yields null when nothing matches. For
            // example, with entries (A,1) and (B,1), keres("1") returns A.
            KeyValueEntry m = Entries.FirstOrDefault(x => x.Value == irsz);
            // Guards the miss case, where m is null and reading Key would throw.
            if (m != null) potencia = m.Key;
            return potencia;
        }
    }
    class MiscXmlHelper
    {


    }
    /// <summary>
    /// The root element is named after this class, since XmlRoot sets no ElementName. The empty
    /// Namespace keeps the root unqualified, and IsNullable = false means xsi:nil is not used for
    /// it.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class konyveles
    {

        private string programField;

        private string verzioField;

        private string feladdatumField;

        private string feladidoField;

        private string cegnevField;

        private string userNameField;

        private konyvelesBizonylat[] bizonylatField;

        /// <summary>
        /// Header properties without an XmlElement attribute (program, verzio, feladdatum,
        /// feladido, cegnev) are written as elements named exactly like the property, so renaming
        /// one changes the XML contract.
        /// </summary>
        public string program
        {
            get
            {
                return this.programField;
            }
            set
            {
                this.programField = value;
            }
        }

        public string verzio
        {
            get
            {
                return this.verzioField;
            }
            set
            {
                this.verzioField = value;
            }
        }

        /// <summary>
        /// feladdatum and feladido are kept as text and are neither parsed nor validated, so
        /// whatever format the source uses round-trips unchanged.
        /// </summary>
        public string feladdatum
        {
            get
            {
                return this.feladdatumField;
            }
            set
            {
                this.feladdatumField = value;
            }
        }

        public string feladido
        {
            get
            {
                return this.feladidoField;
            }
            set
            {
                this.feladidoField = value;
            }
        }

        public string cegnev
        {
            get
            {
                return this.cegnevField;
            }
            set
            {
                this.cegnevField = value;
            }
        }

        /// <summary>
        /// The property is UserName in code, but the element is felhasznalo; the attribute keeps
        /// the element name stable if the property is renamed.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("felhasznalo")]
        public string UserName
        {
            get
            {
                return this.userNameField;
            }
            set
            {
                this.userNameField = value;
            }
        }

        /// <summary>
        /// XmlElement on an array flattens it. Each konyvelesBizonylat becomes its own bizonylat
        /// element directly under the root, with no wrapping element. A null array writes no
        /// bizonylat elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("bizonylat")]
        public konyvelesBizonylat[] bizonylat
        {
            get
            {
                return this.bizonylatField;
            }
            set
            {
                this.bizonylatField = value;
            }
        }
    }

    /// <summary>
    /// One voucher record. Being an anonymous type, its class name never appears in the XML; it
    /// shows up only as the bizonylat element of konyveles.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class konyvelesBizonylat
    {

        private string bizonylatszamField;

        private string biz_egyedi_idField;

        private string bookingDateField;

        private string teljesites_datField;

        private string esedekesseg_datField;

        private konyvelesBizonylatPartneradat partneradatField;

        /// <summary>
        /// Decimal amounts are value types with no Specified companion, so they are always written,
        /// 0 included, and a missing element reads back as 0. XmlSerializer formats them
        /// culture-invariantly, so 1234.5 is written with a dot whatever the thread culture.
        /// </summary>
        private decimal bizonylat_nettoField;

        private decimal bizonylat_bruttoField;

        private konyvelesBizonylatKontirozasok kontirozasokField;

        public string bizonylatszam
        {
            get
            {
                return this.bizonylatszamField;
            }
            set
            {
                this.bizonylatszamField = value;
            }
        }

        /// <summary>
        /// A null value is omitted.
        /// </summary>
        public string biz_egyedi_id
        {
            get
            {
                return this.biz_egyedi_idField;
            }
            set
            {
                this.biz_egyedi_idField = value;
            }
        }

        /// <summary>
        /// Stored under konyv_dat as an unparsed string, like teljesites_dat and esedekesseg_dat
        /// below. Sorting or comparing these as dates needs explicit parsing.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("konyv_dat")]
        public string BookingDate
        {
            get
            {
                return this.bookingDateField;
            }
            set
            {
                this.bookingDateField = value;
            }
        }

        public string teljesites_dat
        {
            get
            {
                return this.teljesites_datField;
            }
            set
            {
                this.teljesites_datField = value;
            }
        }

        public string esedekesseg_dat
        {
            get
            {
                return this.esedekesseg_datField;
            }
            set
            {
                this.esedekesseg_datField = value;
            }
        }

        /// <summary>
        /// Null leaves out the whole partneradat element; when set, it carries the nested partner
        /// and address data.
        /// </summary>
        public konyvelesBizonylatPartneradat partneradat
        {
            get
            {
                return this.partneradatField;
            }
            set
            {
                this.partneradatField = value;
            }
        }

        public decimal bizonylat_netto
        {
            get
            {
                return this.bizonylat_nettoField;
            }
            set
            {
                this.bizonylat_nettoField = value;
            }
        }

        public decimal bizonylat_brutto
        {
            get
            {
                return this.bizonylat_bruttoField;
            }
            set
            {
                this.bizonylat_bruttoField = value;
            }
        }

        /// <summary>
        /// Holds the kontirozasok wrapper element, which in turn contains the single kontirozas; a
        /// null wrapper omits both levels.
        /// </summary>
        public konyvelesBizonylatKontirozasok kontirozasok
        {
            get
            {
                return this.kontirozasokField;
            }
            set
            {
                this.kontirozasokField = value;
            }
        }
    }

    /// <summary>
    /// Partner data of a voucher.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class konyvelesBizonylatPartneradat
    {

        private string nameField;

        private string secondaryNameField;

        private string adoszamField;

        private string euTaxNumberField;

        private string bankAccountNumberField;

        private konyvelesBizonylatPartneradatCim addressField;

        /// <summary>
        /// nev1 and nev2 map to Name and SecondaryName. The XmlElement names, not the property
        /// names, must match the incoming document.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("nev1")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("nev2")]
        public string SecondaryName
        {
            get
            {
                return this.secondaryNameField;
            }
            set
            {
                this.secondaryNameField = value;
            }
        }

        /// <summary>
        /// adoszam has no attribute, so its property name is also its element name, unlike the
        /// renamed properties around it.
        /// </summary>
        public string adoszam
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

        [System.Xml.Serialization.XmlElementAttribute("euadoszam")]
        public string EuTaxNumber
        {
            get
            {
                return this.euTaxNumberField;
            }
            set
            {
                this.euTaxNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("bankszamlaszam")]
        public string BankAccountNumber
        {
            get
            {
                return this.bankAccountNumberField;
            }
            set
            {
                this.bankAccountNumberField = value;
            }
        }

        /// <summary>
        /// Address nests the konyvelesBizonylatPartneradatCim fields inside a cim element; null
        /// omits it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("cim")]
        public konyvelesBizonylatPartneradatCim Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }
    }

    /// <summary>
    /// All address fields are strings, so values with letters or leading zeros survive a round
    /// trip. For example, irszam 0123 stays 0123 rather than becoming 123.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class konyvelesBizonylatPartneradatCim
    {

        private string orszagField;

        private string telepulesField;

        private string postalCodeField;

        private string streetNameField;

        private string streetTypeField;

        private string houseNumberField;

        private string epuletField;

        private string staircaseField;

        private string emeletField;

        private string doorField;

        /// <summary>
        /// orszag, telepules, epulet and emelet keep their property names as element names; the
        /// other address parts are renamed through XmlElement.
        /// </summary>
        public string orszag
        {
            get
            {
                return this.orszagField;
            }
            set
            {
                this.orszagField = value;
            }
        }

        public string telepules
        {
            get
            {
                return this.telepulesField;
            }
            set
            {
                this.telepulesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("irszam")]
        public string PostalCode
        {
            get
            {
                return this.postalCodeField;
            }
            set
            {
                this.postalCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("kozternev")]
        public string StreetName
        {
            get
            {
                return this.streetNameField;
            }
            set
            {
                this.streetNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("kozterjell")]
        public string StreetType
        {
            get
            {
                return this.streetTypeField;
            }
            set
            {
                this.streetTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("hazszam")]
        public string HouseNumber
        {
            get
            {
                return this.houseNumberField;
            }
            set
            {
                this.houseNumberField = value;
            }
        }

        public string epulet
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

        [System.Xml.Serialization.XmlElementAttribute("lepcsohaz")]
        public string Staircase
        {
            get
            {
                return this.staircaseField;
            }
            set
            {
                this.staircaseField = value;
            }
        }

        public string emelet
        {
            get
            {
                return this.emeletField;
            }
            set
            {
                this.emeletField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ajto")]
        public string Door
        {
            get
            {
                return this.doorField;
            }
            set
            {
                this.doorField = value;
            }
        }
    }

    /// <summary>
    /// The posting lines of a voucher: a single kontirozas element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class konyvelesBizonylatKontirozasok
    {

        private konyvelesBizonylatKontirozasokKontirozas kontirozasField;

        /// <summary>
        /// Being a single reference rather than an array, this holds one kontirozas per voucher.
        /// </summary>
        public konyvelesBizonylatKontirozasokKontirozas kontirozas
        {
            get
            {
                return this.kontirozasField;
            }
            set
            {
                this.kontirozasField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class konyvelesBizonylatKontirozasokKontirozas
    {

        /// <summary>
        /// byte accepts 0 to 255. A konyveles_tipusa outside that range, or not an integer, makes
        /// deserialization fail with an InvalidOperationException. Like the decimals, it is always
        /// written, so an unset value goes out as 0.
        /// </summary>
        private byte konyveles_tipusaField;

        private string tartozikField;

        private string kovetelField;

        private string afaanalitikabaField;

        private string hiv_jellegeField;

        private string referenceNumberField;

        private decimal bruttoField;

        public byte konyveles_tipusa
        {
            get
            {
                return this.konyveles_tipusaField;
            }
            set
            {
                this.konyveles_tipusaField = value;
            }
        }

        /// <summary>
        /// tartozik, kovetel, afaanalitikaba and hiv_jellege are plain strings, copied through
        /// without any validation.
        /// </summary>
        public string tartozik
        {
            get
            {
                return this.tartozikField;
            }
            set
            {
                this.tartozikField = value;
            }
        }

        public string kovetel
        {
            get
            {
                return this.kovetelField;
            }
            set
            {
                this.kovetelField = value;
            }
        }

        public string afaanalitikaba
        {
            get
            {
                return this.afaanalitikabaField;
            }
            set
            {
                this.afaanalitikabaField = value;
            }
        }

        public string hiv_jellege
        {
            get
            {
                return this.hiv_jellegeField;
            }
            set
            {
                this.hiv_jellegeField = value;
            }
        }

        /// <summary>
        /// Renamed to hiv_bizszam in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("hiv_bizszam")]
        public string ReferenceNumber
        {
            get
            {
                return this.referenceNumberField;
            }
            set
            {
                this.referenceNumberField = value;
            }
        }

        /// <summary>
        /// This brutto is independent of bizonylat_netto and bizonylat_brutto on
        /// konyvelesBizonylat; no code here keeps them consistent.
        /// </summary>
        public decimal brutto
        {
            get
            {
                return this.bruttoField;
            }
            set
            {
                this.bruttoField = value;
            }
        }
    }
}
