/*
 * Declares plain data carriers for list and print features: a project selection row, settings for
 * sending mail and a remote system, a bundle of lookup lists, one large options object for a list
 * run, and the row shape of a document list. None of the types has behaviour beyond constructors
 * that set starting values. Callers fill the fields and hand the objects on. Each string field
 * these constructors touch starts as an empty string rather than null. Any list or field a
 * constructor skips keeps its language default, null, zero or false, until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.SqlClient;
using System.Data.Linq;

namespace obratia
{
     /// <summary>
     /// Row type with three auto-properties. Because they are properties rather than fields, WPF
     /// data binding can target them directly. van is an int, not a bool, so any value can be
     /// stored in it.
     /// </summary>
     public class projektKijelolDisplay
     {
          public int projektid { get; set; }
          public string nev { get; set; }
          public int van { get; set; }
     }
}
namespace obratia
{
    /// <summary>
    /// Groups mail fields, the remote-system settings marked Tavhoz and the settings marked NAV
    /// online számla into one object of public fields. WPF bindings cannot target these members,
    /// because bindings need properties and these are fields.
    /// </summary>
    public class Tavnyomtatasparameter
    {
        public string feladoemail;
        public string subject;
        public string body;
        //Tavhoz:
        public string tavkod;                        //8        //Vevőkód / Szállítókód
        public string tavnev;                        //100      //(Név)
        public string tavjelszo;                     //15       //(Jelszó)
        public string country;                       //2        //(MNB szerinti ország kód)
        public string orszag;                        //20       //(ország)
        public string irsz;                          //35       //(Irányítószám)
        public string telepules;                     //35       //(Település)
        public string utca;                          //70       //(Utca, házszám)
        public string kozterjell;
        public string hazszam;
        public string epulet;
        public string lepcsohaz;
        public string emelet;
        public string ajto;
        public string e_usernev;                     //35       //(Email login név)
        public string e_jelszo;                      //30       //(Email jelszó)
        public string e_egyebadat;                   //35       //(Email egyéb adatok)
        public string evnyilv;                       //3        //(Évnyilvántartási bizonylattípus)
        /// <summary>
        /// Created as an empty list in the constructor, so callers can Add to it without a null
        /// check.
        /// </summary>
        public List<tbiztipadat> rogzbiztips;
        public List<fizmoddispl> rogzfizmods;
        //NAV online számla:
        public string navusernev;                    //30      //Technikai felhasználónév
        public string navjelszo;                     //30      //Felhasználó jelszava
        public string navkulcs;                      //30      //Digitális aláíráshoz kulcs
        public string navcskulcs;                    //30      //Cserekulcs
        /// <summary>
        /// Explicitly set to false in the constructor, which matches the default a bool field gets
        /// anyway.
        /// </summary>
        public bool navszazezer;


        /// <summary>
        /// Sets every string field to string.Empty, so reads, comparisons and concatenations before
        /// assignment see "" instead of null. For example, tavkod.Length is 0 on a fresh instance
        /// rather than throwing.
        /// </summary>
        public Tavnyomtatasparameter()
        {
            //Tavhoz:
            this.feladoemail = string.Empty;
            this.subject = string.Empty;
            this.body = string.Empty;

            this.tavkod = string.Empty;
            this.tavnev = string.Empty;
            this.tavjelszo = string.Empty;
            this.country = string.Empty;
            this.orszag = string.Empty;
            this.irsz = string.Empty;
            this.telepules = string.Empty;
            this.utca = string.Empty;
            this.kozterjell = string.Empty;
            this.hazszam = string.Empty;
            this.epulet = string.Empty;
            this.lepcsohaz = string.Empty;
            this.emelet = string.Empty;
            this.ajto = string.Empty;
            this.e_usernev = string.Empty;
            this.e_jelszo = string.Empty;
            this.e_egyebadat = string.Empty;
            this.evnyilv = string.Empty;
            this.rogzbiztips = new List<tbiztipadat>();

            //NAV online számla:
            this.navusernev = string.Empty;
            this.navjelszo = string.Empty;
            this.navkulcs = string.Empty;
            this.navcskulcs = string.Empty;
            this.navszazezer = false;
        }
    }
    /// <summary>
    /// Bundles a UserParams value with several lookup lists, so one object can carry them together.
    /// Everything here is a public field.
    /// </summary>
    public class vszlistadisplayseged {
          public UserParams up;
          public List<tbiztipadat> rogzbiztips;
          public List<fizmoddispl> rogzfizmods;
          public List<tcsoptip> tcsoptip;
          public List<raktar> rogzraktars;
          public List<pcsoptip> pcsoptip;
          public List<kruser> users;
          public List<PartnerDisplay> parts;
          public List<devizatipdispl> devizas;
          public List<termek> termekek;
          public List<short> evek;

          /// <summary>
          /// Creates only rogzbiztips and users. The other lists and up stay null until a caller
          /// assigns them, so code that reads those members must have set them first.
          /// </summary>
          public vszlistadisplayseged()
          {
              rogzbiztips = new List<tbiztipadat>();
              users = new List<kruser>();
          }
     }
    /// <summary>
    /// Carries the filter, grouping, ordering and output choices for one list run as public fields,
    /// so a caller sets only what a given list uses and leaves the rest at the constructor values.
    /// </summary>
    public class Listaparams
    {
        public string vevokartya;
        public bool bizmegj;
        public bool biznomegj;
        public bool kivpartner;
        public bool kivcikk;
        public int pcsopid;
        public int cikkcsopid;
        public bool osszesen;
        public bool reszletes;
        public string gyariszam;
        public int sorrend;
        public bool sztorno;
        public bool netto;
        public string biztips;
        public string fizmods;
        public int datumtip;
        /// <summary>
        /// Both bounds start at DateTime.MinValue. A caller that never sets them therefore passes
        /// the earliest representable DateTime as both the start and the end.
        /// </summary>
        public DateTime datumtol;
        public DateTime datumig;
        public int listakod;
        public int eutip;
        public string raktar;
        public bool tetelmegj;
        public short output;
        public int raktartip;
        public int pdfoldaltip;
        public int pdffont;
        public bool hivatkozottbizonylatis;
        public bool gyariszamis;

        public string eutipnev;
        public string biznevek;
        public string fiznevek;
        public string pcsopnev;
        public string tcsopnev;
        public int etikettid;
        public string orszag;
        public string torszag;
        public bool telephelyis;
        public bool vevokartyais;
        public bool logtoroltis;
        public int kruserid;
        public string krusernev;
        public bool Junior;
        public string pdffilename;
        public string devizatip;
        public int keszletertek;
        public bool csaka0tolelteroek;
        public bool beszerzeshezviszonyitva;
        public bool bizad;
        public int cikkkodtip;
        public bool ujoldal;
        public int termekid;
        public string termeknev;
        public int ev;
        public int biztipid;
        public int bszam;
        public bool nowprint;
        //Fizetési felszólítás-hoz
        public bool fizetesifelszolitas;
        public bool vevok;
        /// <summary>
        /// Static, unlike every other member: one value is shared by all Listaparams instances in
        /// the process. Setting it for one list run changes it for every later run, and the
        /// constructor never resets it.
        /// </summary>
        public static bool felbontasnetto { get; set; }
        public bool felbontprojekt;
        public bool felbontkoltsegnem;
        public bool felbontkoltseghely;
        public short szintprojekt;
        public short szintkoltsegnem;
        public short szintkoltseghely;
        public bool kivprojekt;
        public bool kivkoltsegnem;
        public bool kivkoltseghely;
        public short szintszam;
        public short fiok;
        public int sorszamtol;
        public int sorszamig;
        public string err;
        public string jovengszam;
        public int tcsoptipid;
        public bool euraris;
        //Mentett lekérdezéshez és a kerekítési/vevő-szállító listákhoz
        public int? kerloptid;
        public int? kerlopttetid;
        /// <summary>
        /// From here to vvnev, the non-string fields are not touched by the constructor. They start
        /// at zero or false only through the language defaults.
        /// </summary>
        public int kerupdate;
        public string alap;
        public int uzlet;
        public string selkod;
        public string selnev;
        public int erfizmod;
        public string altparam;
        public int latszs;
        public int giripar;
        public int hkim;
        public bool fekvo;
        public int seltipus;
        public int sorokszama;
        public string numberformat;
        public string OrderFieldName;
        public bool passzivis;
        public int balmargo;
        public bool bizosszes;
        public bool cikkmegjmegj;
        public bool szamlastat;
        public bool megj_1;
        public bool vvnev;
        public string zsebeloutext;



        /// <summary>
        /// Sets every string field to string.Empty, both dates to DateTime.MinValue, and the listed
        /// numbers to 0. Most booleans start false. Five start true: Junior,
        /// beszerzeshezviszonyitva, bizad, fizetesifelszolitas and vevok. Code that checks one of
        /// these five flags sees true on a fresh instance unless the caller turns it off.
        /// </summary>
        public Listaparams()
        {
            this.vevokartya = string.Empty;
            this.bizmegj = false;
            this.biznomegj = false;
            this.kivpartner = false;
            this.kivcikk = false;
            this.pcsopid = 0;
            this.cikkcsopid = 0;
            this.osszesen = false;
            this.reszletes = false;
            this.gyariszam = string.Empty;
            this.sorrend = 0;
            this.sztorno = false;
            this.netto = false;
            this.biztips = string.Empty;
            this.fizmods = string.Empty;
            this.datumtip = 0;
            this.datumtol = DateTime.MinValue;
            this.datumig = DateTime.MinValue;
            this.listakod = 0;
            this.eutip = 0;
            this.raktar = string.Empty;
            this.tetelmegj = false;
            this.output = 0;
            this.raktartip = 0;
            this.pdfoldaltip = 0;
            this.pdffont = 0;
            this.hivatkozottbizonylatis = false;
            this.gyariszamis = false;
            this.eutipnev = string.Empty;
            this.biznevek = string.Empty;
            this.fiznevek = string.Empty;
            this.pcsopnev = string.Empty;
            this.tcsopnev = string.Empty;
            this.etikettid = 0;
            this.orszag = string.Empty;
            this.torszag = string.Empty;
            this.telephelyis = false;
            this.vevokartyais = false;
            this.logtoroltis = false;
            this.kruserid = 0;
            this.krusernev = string.Empty;
            // Starts true, so a fresh instance has Junior on unless the caller clears it.
            this.Junior = true;
            this.pdffilename = string.Empty;

            this.devizatip = string.Empty;
            this.keszletertek = 0;
            this.csaka0tolelteroek = false;
            this.beszerzeshezviszonyitva = true;
            this.bizad = true;

            this.cikkkodtip = 0;
            this.ujoldal = false;
            this.termekid = 0;
            this.termeknev = string.Empty;
            this.ev = 0;
            this.biztipid = 0;
            this.bszam = 0;
            this.nowprint = false;
            // fizetesifelszolitas and vevok both start true, unlike the boolean fields set above
            // them.
            this.fizetesifelszolitas = true;
            this.vevok = true;
            this.felbontprojekt = false;
            this.felbontkoltsegnem = false;
            this.felbontkoltseghely = false;
            this.szintprojekt = 0;
            this.szintkoltsegnem = 0;
            this.szintkoltseghely = 0;
            this.kivprojekt = false;
            this.kivkoltsegnem = false;
            this.kivkoltseghely = false;
            this.szintszam = 0;
            this.fiok = 0;
            this.sorszamtol = 0;
            this.sorszamig = 0;

            this.err = string.Empty;
            this.jovengszam = string.Empty;
            this.tcsoptipid = 0;
            this.euraris = false;
            this.alap = string.Empty;
            this.selkod = string.Empty;
            this.selnev = string.Empty;
            this.altparam = string.Empty;
            this.numberformat = string.Empty;
            this.OrderFieldName = string.Empty;
            this.zsebeloutext = string.Empty;
        }
    }
     /// <summary>
     /// Shapes one list row with auto-properties. Three of its date columns are DateTime? and can
     /// hold no value. bkelt is a plain DateTime, so an unset bkelt reads as DateTime.MinValue
     /// rather than null.
     /// </summary>
     public class Vevoszallitolistamaster
     {
          public short ev { get; set; }
          public int biztipid { get; set; }
          public int bszam { get; set; }
          public short besorolas { get; set; }
          public string biztipnev { get; set; }
          public int fizmodid { get; set; }
          public string fiznev { get; set; }
          public string bszamstr { get; set; }
          /// <summary>
          /// bizkelt, teljdat and fizhat are nullable, so a row can carry a missing date without a
          /// placeholder value.
          /// </summary>
          public DateTime? bizkelt { get; set; }
          public DateTime? teljdat { get; set; }
          public DateTime? fizhat { get; set; }
          public int partnerid { get; set; }
          public string nev1 { get; set; }
          public int artipid { get; set; }
          public int storno { get; set; }
          public string devrovnev { get; set; }
          public short devizae { get; set; }
          /// <summary>
          /// The four totals are decimal, which keeps base-ten amounts exact. Adding 0.10m ten
          /// times gives exactly 1.00m, where double arithmetic would drift.
          /// </summary>
          public decimal nettovegosszeg { get; set; }
          public decimal bruttovegosszeg { get; set; }
          public decimal devizanettovegosszeg { get; set; }
          public decimal devizabruttovegosszeg { get; set; }
          public int kruserid { get; set; }
          public string kulsoid { get; set; }
          public string szemely { get; set; }
          public string email { get; set; }
          public string telfonszam { get; set; }
          public string faxszam { get; set; }
          public string megjbiz { get; set; }
          public string megjnobiz { get; set; }
          /// <summary>
          /// Columns of the goods-list (szállítólista) rows and their notes.
          /// </summary>
          public string vevomegj { get; set; }
          public string vevotetmegj { get; set; }
          /// <summary>
          /// Typed as a string here, while the netto field in Listaparams is a bool. Values cannot
          /// be copied between the two without a conversion.
          /// </summary>
          public string netto { get; set; }
          public decimal szalllistanyomtatasimennyiseg { get; set; }
          public string tkcikkszam { get; set; }
          public string tetelcikkszam { get; set; }
          public string czikkszam { get; set; }
          public string catnev { get; set; }
          public string alcsoportkod { get; set; }
          public string bizkod3 { get; set; }
          /// <summary>
          /// Non-nullable, unlike the other dates above. An assignment from a null source needs a
          /// fallback value first.
          /// </summary>
          public DateTime bkelt { get; set; }
          public decimal mennyi { get; set; }
          public string partnernev { get; set; }
          public int biztip2 { get; set; }
          public int cfelszamlaz { get; set; }
          public string devizanem { get; set; }
          public string bizmegj { get; set; }
          public string bizkodszamla { get; set; }
          public string szamlalevelnem { get; set; }
          /// <summary>
          /// The only bool column in the row. It reads false unless it is set.
          /// </summary>
          public bool canemreszcikk { get; set; }
          public string cikkmegjmegj { get; set; }
     }
}
