/*
 * Declares plain data holders with public fields and no logic beyond construction and one reset
 * method. Each constructor sets numbers to zero and strings to empty, and creates new instances of
 * nested objects and lists, so a fresh object can be read without null checks on those members.
 * tbizadat gathers the others: it holds a list of tteteladat, a list of thivarcpenzadat, two
 * TAfaFelbont values and a telolegszamlaadat, which in turn holds its own thivarcpenzadat list.
 * tteteladat.alapraallit reuses an existing item and depends on the constructor having already
 * created termek, kegysegadat and termekaradat.
 */
using System;
using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// Mixes public fields with auto-properties. Only raktid, termekid, termekkid, kegysegid,
    /// hivbszamstr, nev, knev, newgyariszam and the display strings are properties.
    /// Reflection-based tools that only look at properties, such as standard data binding, see just
    /// these and skip all the plain fields.
    /// </summary>
    public class tteteladat
    {
        public int tetelid;
        public int hivtetelid;
        public string raktid { get; set; }
        public int termekid { get; set; }
        public string termekkid { get; set; }
        public int kegysegid { get; set; }
        public int ev;
        public int biztipid;
        public int bszam;
        public int afatipid;
        public double afa;
        public double nettoeladar; // Egységár
        public double nettodevizaeladar;
        public double nettonyilvar;
        public double mennyiseg; // Eladott mennyiség
        public double kiegymennyiseg;
        public double engedmeny; // Eladási tétel engedménye
        public string megjbiz;
        public double lefoglaltmenny;
        public double viszony;
        public int gyartasfejid;
        public short garanciajegy;
        public short vmegrstatus;

        /// <summary>
        /// The constructor creates these three objects and alapraallit writes into them. If one is
        /// replaced with null, a later alapraallit call throws NullReferenceException.
        /// </summary>
        public ttermekadat termek;
        public tkegysegadat kegysegadat;
        public ttermekaradat termekaradat;
        public raktar raktar;
        /// <summary>
        /// Created as an empty list by the constructor. alapraallit does not touch it, so entries
        /// added before a reset are still there afterwards.
        /// </summary>
        public List<string> gysz;
        public string termprofile;
        public afatipadat afatipadat;
        public topadat opadat;
        /// <summary>
        /// The constructor never assigns this property, so a new item has null here, not an empty
        /// string. Only alapraallit sets it to string.Empty.
        /// </summary>
        public string hivbszamstr { get; set; }
        /// <summary>
        /// Never assigned in this class, so it keeps default(DateTime), which equals
        /// DateTime.MinValue. That is not the same value afateljdat starts with.
        /// </summary>
        public DateTime hivbizkelt;
        public string hivbiznev;
        public string hivbizidegennev;
        public bool helyesor;
        /// <summary>
        /// None of the display and name properties from here to newgyariszam are set by the
        /// constructor or by alapraallit, so they stay null until other code fills them.
        /// </summary>
        public string displaymennyiseg { get; set; }
        public string displsorszam { get; set; }
        public string nev { get; set; }
        public string knev { get; set; }
        public string displaynettodevizaeladar { get; set; }
        public string displaynettoeladar { get; set; }
        public string displayengedmeny { get; set; }
        public string newgyariszam { get; set; }
        public int helyehivtetelid;

        /// <summary>
        /// Starts at SqlDateTime.MinValue.Value, the smallest value a SQL Server datetime column
        /// accepts, which is later than DateTime.MinValue. Writing this default to such a column
        /// stays within range.
        /// </summary>
        public DateTime afateljdat;

        /// <summary>
        /// Resets an item for reuse, keeping the three given keys: alapraallit(5, 3, 17) leaves
        /// ev=5, biztipid=3, bszam=17 and sets every other numeric field it lists to 0 and raktid,
        /// termekkid, megjbiz to "". It creates no new nested objects. termek, kegysegadat and
        /// termekaradat only get their id cleared, so their other data survives. raktar, gysz,
        /// termprofile, afatipadat, opadat, hivbizkelt, hivbiznev, hivbizidegennev, helyesor,
        /// helyehivtetelid and the display properties are left as they were.
        /// </summary>
        public void alapraallit(int evi, int biztip, int bsz)
        {
            tetelid = 0;
            ev = evi;
            biztipid = biztip;
            bszam = bsz;
            hivtetelid = 0;
            raktid = "";
            termekid = 0;
            termekkid = "";
            kegysegid = 0;
            afatipid = 0;
            afa = 0;
            nettoeladar = 0;
            nettodevizaeladar = 0;
            nettonyilvar = 0;
            mennyiseg = 0;
            kiegymennyiseg = 0;
            engedmeny = 0;
            megjbiz = "";
            lefoglaltmenny = 0;
            viszony = 0;
            gyartasfejid = 0;
            garanciajegy = 0;
            vmegrstatus = 0;
            // These lines dereference the nested objects and need them to be non-null, as the
            // constructor leaves them.
            termek.termekid = 0;
            kegysegadat.kegysegid = 0;
            termekaradat.termekid = 0;
            // Uses the same date the constructor uses. Unlike the constructor, it also turns
            // hivbszamstr from null into an empty string.
            afateljdat = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            hivbszamstr = string.Empty;
        }

        /// <summary>
        /// Unlike alapraallit, this starts ev, biztipid and bszam at 0. It creates a new instance
        /// of every nested object and the gysz list, so each item owns its own copies.
        /// </summary>
        public tteteladat()
        {
            tetelid = 0;
            hivtetelid = 0;
            ev = 0;
            biztipid = 0;
            bszam = 0;
            afatipid = 0;
            afa = 0;
            nettoeladar = 0;
            nettodevizaeladar = 0;
            nettonyilvar = 0;
            mennyiseg = 0;
            kiegymennyiseg = 0;
            engedmeny = 0;
            megjbiz = string.Empty;
            lefoglaltmenny = 0;
            viszony = 0;
            gyartasfejid = 0;
            garanciajegy = 0;
            vmegrstatus = 0;
            termek = new ttermekadat();
            kegysegadat = new tkegysegadat();
            termekaradat = new ttermekaradat();
            raktar = new raktar();
            gysz = new List<string>();
            termprofile = string.Empty;
            afatipadat = new afatipadat();
            opadat = new topadat();
            hivbiznev = string.Empty;
            hivbizidegennev = string.Empty;
            helyesor = false;
            helyehivtetelid = 0;
            afateljdat = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
        }
    }
    /// <summary>
    /// A tétel műveleti jelzői: megsemm = 1, ha a tétel megsemmisítésre került.
    /// </summary>
    public class topadat
    {
        /// <summary>
        /// A new topadat starts with megsemm 0, because the class has no constructor and short
        /// defaults to zero.
        /// </summary>
        public short megsemm;
    }

    /// <summary>
    /// Stores a value range with a percentage. Nothing here checks that ertektol is at most
    /// ertekig, or that ranges in a set don't overlap.
    /// </summary>
    public class tforgengadat
    {
        public double ertektol;
        public double ertekig;
        public double szazalek;

        public tforgengadat()
        {
            ertektol = 0;
            ertekig = 0;
            szazalek = 0;
        }
    }

    /// <summary>
    /// ervkezd is not set by the constructor and keeps default(DateTime). The two price fields are
    /// stored side by side and neither is derived from the other.
    /// </summary>
    public class tparttermaradat
    {
        public int partnerid;
        public int termekid;
        public int kegysegid;
        public DateTime ervkezd;
        public double hufarnetto;
        public double eurarnetto;

        public tparttermaradat()
        {
            partnerid = 0;
            termekid = 0;
            kegysegid = 0;
            hufarnetto = 0;
            eurarnetto = 0;
        }
    }


    /// <summary>
    /// ev, hivev and hivbesorolas are Int16, while the matching fields in tteteladat are int.
    /// Assigning from those needs an explicit cast, and a value above 32767 does not fit.
    /// </summary>
    public class thivarcpenzadat
    {
        public Int16 ev;
        public int biztipid;
        public int bszam;
        public Int16 hivev;
        public int hivbiztipid;
        public int hivbszam;
        public Int16 hivbesorolas;
        public string hivbiznev;
        public string idegenhivbiznev;
        public string bszamstr;
        public double brutto;
        public double netto;
        public double devizabrutto;
        public double devizanetto;
        /// <summary>
        /// Starts at DateTime.MinValue, not the SqlDateTime minimum used by tteteladat.afateljdat,
        /// so the two classes' initial dates compare unequal.
        /// </summary>
        public DateTime afateljdat;
        public double arfolyam;
        /// <summary>
        /// Each instance gets its own new TAfaFelbont, so changing one object's breakdown does not
        /// affect another's.
        /// </summary>
        public TAfaFelbont afafelbont;

        public thivarcpenzadat()
        {
            ev = 0;
            biztipid = 0;
            bszam = 0;
            hivev = 0;
            hivbiztipid = 0;
            hivbszam = 0;
            hivbesorolas = 0;
            hivbiznev = string.Empty;
            idegenhivbiznev = string.Empty;
            bszamstr = string.Empty;
            brutto = 0;
            netto = 0;
            devizabrutto = 0;
            devizanetto = 0;
            afateljdat = DateTime.MinValue;
            arfolyam = 0;
            afafelbont = new TAfaFelbont();
        }
    }

    /// <summary>
    /// Holds two parallel sets of net, VAT and gross amounts plus afakulcs. All of them are stored
    /// independently; the constructor computes nothing and nothing here keeps brutto equal to netto
    /// plus afaertek.
    /// </summary>
    public class tafabontasadat
    {
        public Int16 ev;
        public int biztipid;
        public int bszam;
        public int afatipid;
        public double netto;
        public double afaertek;
        public double brutto;
        public double afakulcs;
        public double devnetto;
        public double devafaertek;
        public double devbrutto;

        public tafabontasadat()
        {
            ev = 0;
            biztipid = 0;
            bszam = 0;
            afatipid = 0;
            netto = 0;
            afaertek = 0;
            brutto = 0;
            afakulcs = 0;
            devnetto = 0;
            devafaertek = 0;
            devbrutto = 0;
        }
    }

    /// <summary>
    /// The four totals are plain fields that start at 0. Adding entries to szamlak does not update
    /// them, so the code that fills the list must set them itself.
    /// </summary>
    public class telolegszamlaadat
    {
        public List<thivarcpenzadat> szamlak;
        public TAfaFelbont afafelbont;
        public double brutto;
        public double netto;
        public double devizabrutto;
        public double devizanetto;

        public telolegszamlaadat()
        {
            szamlak = new List<thivarcpenzadat>();
            afafelbont = new TAfaFelbont();
            brutto = 0;
            netto = 0;
            devizabrutto = 0;
            devizanetto = 0;
        }
    }

    /// <summary>
    /// Holds exactly one int and one string, starting at 0 and string.Empty. It has no collection
    /// behaviour of its own.
    /// </summary>
    public class StringNIntCollection
    {
        public int intValue;
        public string stringValue;
        public StringNIntCollection()
        {
            intValue = 0;
            stringValue = string.Empty;
        }
    }

    /// <summary>
    /// The constructor leaves every reference-type member non-null except tartlist. Nested objects
    /// and both lists are new instances, and strings are string.Empty.
    /// </summary>
    public class tbizadat
    {
        public int nyelv;
        public partner partner;
        public telephely telephely;
        public pcsoptip pcsop;
        public tarcpenzadat fejlec;
        public bank bank;
        public devizatip deviza;
        public arfolyam arfolyam;
        public tartipadat artipus;
        public tfizmodadat fizmod;
        public tbiztipalladat biztip;
        public partnerkulsoid partnerkulsoidadat;
        public List<thivarcpenzadat> hivbiz;
        public List<tteteladat> tetelek;
        public string dlllang;
        public string altpar;
        public TAfaFelbont afabont;
        public TAfaFelbont afabontminusz;
        public telolegszamlaadat eloleg;
        public tranzakcio tranzakcio;
        /// <summary>
        /// hn, hb, dhn and dhb are stored values that start at 0. Nothing in this class
        /// recalculates them when tetelek changes.
        /// </summary>
        public double hn;
        public double hb;
        public double dhn;
        public double dhb;
        public string pregyebszov;
        public dllparam dllparam;
        public string cegadat;
        public string regcegnev;
        public bool preview;
        public string bizrakerulo_prgnev;
        public string rkod_src;
        public string rkod_dest;
        public string rkod_src_kod;
        public string rkod_dest_kod;
        public int cegsrsz;
        public double partengi;
        public bool termekengilehet;
        public int FORGENGTIP;
        public int ENGVISZONY;
        /// <summary>
        /// devizalehet is the only flag here that starts true; every other bool in the constructor
        /// starts false.
        /// </summary>
        public bool devizalehet;
        public Int16 MivanBetoltve;
        public int tetelid;
        /// <summary>
        /// warning and error start as string.Empty rather than null, so reading their Length or
        /// comparing them needs no null check on a new object.
        /// </summary>
        public string warning;
        public string error;
        public bool gyariszamszukseges;
        public int veglegesbsz;
        /// <summary>
        /// peldanytol starts at 1 rather than 0, and it is the only numeric field here with a
        /// positive initial value.
        /// </summary>
        public Int16 peldanytol;
        public int bizonylatsum;
        // VSZAMLA SPIN
        public string spin;
        public string trsid;
        public bool eszamlalehet;
        public bool megsemmisito;

        /// <summary>
        /// Starts at -1, the only negative initial value in this class. A check for 0 therefore
        /// does not match a newly created object.
        /// </summary>
        public int partneradoszamtipus;
        public double tartozas;
        /// <summary>
        /// Not created by the constructor, so it is null until assigned. Calling Add or iterating
        /// it before then throws.
        /// </summary>
        public List<FelszolitoTetelSeged> tartlist;

        public vtszchecknaplo vies;

        public tbizadat()
        {
            nyelv = 0;
            partner = new partner();
            telephely = new telephely();
            pcsop = new pcsoptip();
            fejlec = new tarcpenzadat();
            bank = new bank();
            deviza = new devizatip();
            arfolyam = new arfolyam();
            artipus = new tartipadat();
            fizmod = new tfizmodadat();
            biztip = new tbiztipalladat();
            partnerkulsoidadat = new partnerkulsoid();
            hivbiz = new List<thivarcpenzadat>();
            tetelek = new List<tteteladat>();
            dlllang = string.Empty;
            altpar = string.Empty;
            afabont = new TAfaFelbont();
            afabontminusz = new TAfaFelbont();
            eloleg = new telolegszamlaadat();
            tranzakcio = new tranzakcio();
            hn = 0;
            hb = 0;
            dhn = 0;
            dhb = 0;
            pregyebszov = string.Empty;
            dllparam = new dllparam();
            cegadat = string.Empty;
            regcegnev = string.Empty;
            preview = false;
            bizrakerulo_prgnev = string.Empty;
            rkod_src = string.Empty;
            rkod_dest = string.Empty;
            rkod_src_kod = string.Empty;
            rkod_dest_kod = string.Empty;
            cegsrsz = 0;
            partengi = 0;
            termekengilehet = false;
            FORGENGTIP = 0;
            ENGVISZONY = 0;
            devizalehet = true;
            MivanBetoltve = 0;
            tetelid = 0;
            warning = string.Empty;
            error = string.Empty;
            gyariszamszukseges = false;
            veglegesbsz = 0;
            peldanytol = 1;
            bizonylatsum = 0;
            // VSZAMLA SPIN
            spin = string.Empty;
            trsid = string.Empty;
            eszamlalehet = false;
            megsemmisito = false;
            partneradoszamtipus = -1;
            tartozas = 0;
            vies = new vtszchecknaplo();
        }
    }

    /// <summary>
    /// ervkezd and ervveg are not set by the constructor, so both keep default(DateTime) until
    /// filled.
    /// </summary>
    public class ttermengiadat
    {
        public int termekid;
        public int termengiid;
        public DateTime ervkezd;
        public DateTime ervveg;
        public double engi;
        public ttermengiadat()
        {
            termekid = 0;
            termengiid = 0;
            engi = 0;
        }
    }


    /// <summary>
    /// Shares the tetelcsopid field with ttetelcsoportadat, which carries the same id along with
    /// termekid, kegysegid and mennyiseg.
    /// </summary>
    public class ttetelcsopfejadat
    {
        public int tetelcsopid;
        public string tetelcsopnev;
        public ttetelcsopfejadat()
        {
            tetelcsopid = 0;
            tetelcsopnev = string.Empty;
        }
    }


    public class ttetelcsoportadat
    {
        public int tetelcsopid;
        public int termekid;
        public int kegysegid;
        public double mennyiseg;
        public ttetelcsoportadat()
        {
            tetelcsopid = 0;
            termekid = 0;
            kegysegid = 0;
            mennyiseg = 0;
        }
    }


    /// <summary>
    /// minimum, maximum, szmin, szmax, optimum and maxrend all start at 0, and no relation between
    /// them is checked here. ervkezd keeps default(DateTime).
    /// </summary>
    public class tminkeszladat
    {
        public int termekid;
        public DateTime ervkezd;
        public double minimum;
        public double maximum;
        public double szmin;
        public double szmax;
        public double optimum;
        public double maxrend;
        public int partnerid;
        public Int16 beszerzesiido;
        public tminkeszladat()
        {
            termekid = 0;
            minimum = 0;
            maximum = 0;
            szmin = 0;
            szmax = 0;
            optimum = 0;
            maxrend = 0;
            partnerid = 0;
            beszerzesiido = 0;
        }
    }


    /// <summary>
    /// kepnev starts as string.Empty, and both ids start at 0.
    /// </summary>
    public class ttermkepadat
    {
        public int termekid;
        public int termkepid;
        public string kepnev;
        public ttermkepadat()
        {
            termekid = 0;
            termkepid = 0;
            kepnev = string.Empty;
        }
    }


    /// <summary>
    /// bizkelt, teljdat and fizhat are not set by the constructor and keep default(DateTime).
    /// arftip is Int16, while the other ids are int.
    /// </summary>
    public class tsorozatszlaadat
    {
        public int sorozatszlaid;
        public string neve;
        public int biztipid;
        public int fizmodid;
        public int bankid;
        public string devrovnev;
        public int artipid;
        public DateTime bizkelt;
        public DateTime teljdat;
        public DateTime fizhat;
        public Int16 arftip;
        public tsorozatszlaadat()
        {
            sorozatszlaid = 0;
            neve = string.Empty;
            biztipid = 0;
            fizmodid = 0;
            bankid = 0;
            devrovnev = string.Empty;
            artipid = 0;
            arftip = 0;
        }
    }


    /// <summary>
    /// Carries sorozatszlaid, the same field name used by tsorozatszlaadat and tsortermekadat.
    /// </summary>
    public class tsorpartneradat
    {
        public int sorozatszlaid;
        public int partnerid;
        public string megjnobiz;
        public string szerzszam;
        public string megjbiz;
        public int telephelyid;
        /// <summary>
        /// Not assigned in the constructor, so it stays null while every other string here starts
        /// empty.
        /// </summary>
        public string kulsoid;
        public tsorpartneradat()
        {
            sorozatszlaid = 0;
            partnerid = 0;
            megjnobiz = string.Empty;
            szerzszam = string.Empty;
            megjbiz = string.Empty;
            telephelyid = 0;
        }
    }


    /// <summary>
    /// mennyiseg and nettoeladar start at 0. No amount is computed from them in this class.
    /// </summary>
    public class tsortermekadat
    {
        public int sorozatszlaid;
        public int termekid;
        public int kegysegid;
        public double mennyiseg;
        public double nettoeladar;
        public string megjbiz;
        public tsortermekadat()
        {
            sorozatszlaid = 0;
            termekid = 0;
            kegysegid = 0;
            mennyiseg = 0;
            nettoeladar = 0;
            megjbiz = string.Empty;
        }
    }


    /// <summary>
    /// gyartokod starts empty, and both ids start at 0.
    /// </summary>
    public class tparttermadat
    {
        public int termekid;
        public int partnerid;
        public string gyartokod;
        public tparttermadat()
        {
            termekid = 0;
            partnerid = 0;
            gyartokod = string.Empty;
        }
    }


    /// <summary>
    /// Holds one id and one name, starting at 0 and string.Empty.
    /// </summary>
    public class tuzletkotoadat
    {
        public int uzkotoid;
        public string uzkotonev;
        public tuzletkotoadat()
        {
            uzkotoid = 0;
            uzkotonev = string.Empty;
        }
    }


    /// <summary>
    /// jutalek is a double starting at 0, and no range is enforced on it.
    /// </summary>
    public class tpartugynokadat
    {
        public int uzkotoid;
        public int partnerid;
        public double jutalek;
        public tpartugynokadat()
        {
            uzkotoid = 0;
            partnerid = 0;
            jutalek = 0;
        }
    }


    /// <summary>
    /// afateljdat is not set by the constructor and keeps default(DateTime). besorolas, iranya and
    /// hiba are Int16 and start at 0.
    /// </summary>
    public class tkertektetel
    {
        public DateTime afateljdat;
        public int partnerid;
        public string pnev;
        public int biztipid;
        public string biznev;
        public string bszamstr;
        public double mennyiseg;
        public double ertek;
        public double egysegar;
        public Int16 besorolas;
        public Int16 iranya;
        public double kdb;
        public double kertek;
        public double pillar;
        public string partnerkid;
        public Int16 hiba;
        public tkertektetel()
        {
            partnerid = 0;
            pnev = string.Empty;
            biztipid = 0;
            biznev = string.Empty;
            bszamstr = string.Empty;
            mennyiseg = 0;
            ertek = 0;
            egysegar = 0;
            besorolas = 0;
            iranya = 0;
            kdb = 0;
            kertek = 0;
            pillar = 0;
            partnerkid = string.Empty;
            hiba = 0;
        }
    }


    /// <summary>
    /// reszlet starts as an empty list owned by this object. fromd and tod keep default(DateTime)
    /// because the constructor does not assign them.
    /// </summary>
    public class tkeszletertekadat
    {
        public int termekid;
        public int ev;
        public List<tkertektetel> reszlet;
        public bool reszletes;
        public double egysegar;
        public double kertek;
        public bool elabe;
        public DateTime fromd;
        public DateTime tod;
        public Int16 kkezel;
        public double mennyiseg;
        public bool partnerszur;
        public bool kivpart;
        public int pcstipid;
        public string kulsoid;
        public int listakod;
        public tkeszletertekadat()
        {
            termekid = 0;
            ev = 0;
            reszlet = new List<tkertektetel>();
            reszletes = false;
            egysegar = 0;
            kertek = 0;
            elabe = false;
            kkezel = 0;
            mennyiseg = 0;
            partnerszur = false;
            kivpart = false;
            pcstipid = 0;
            kulsoid = string.Empty;
            listakod = 0;
            
            reszletes = false;
            elabe = false;
            partnerszur = false;
            kivpart = false;
            pcstipid = 0;
            kulsoid = "";
        }
    }


    /// <summary>
    /// leltardate keeps default(DateTime), and raktid starts as string.Empty.
    /// </summary>
    public class tleltaradat
    {
        public int leltarid;
        public DateTime leltardate;
        public string leltarnev;
        public string raktid;
        public tleltaradat()
        {
            leltarid = 0;
            leltarnev = string.Empty;
            raktid = string.Empty;
        }
    }


    /// <summary>
    /// Holds one leltarid, termekid and mennyiseg, all starting at 0.
    /// </summary>
    public class tleltartetel
    {
        public int leltarid;
        public int termekid;
        public double mennyiseg;
        public tleltartetel()
        {
            leltarid = 0;
            termekid = 0;
            mennyiseg = 0;
        }
    }

    /// <summary>
    /// bizonylat_datuma, teljesites_datuma, esedekesseg_kelte and rogzdat keep default(DateTime).
    /// biztip is Int16 here, while biztipid is int in the other classes.
    /// </summary>
    public class tfobizonylatadat
    {
        public int bizonylatid;
        public string bizonylat_egyedi_azonosito;
        public string bizonylat_szama;
        public DateTime bizonylat_datuma;
        public DateTime teljesites_datuma;
        public DateTime esedekesseg_kelte;
        public double bizonylat_netto;
        public double bizonylat_brutto;
        public int partnerid;
        public string devrovnev;
        public double deviza_netto;
        public double deviza_brutto;
        public Int16 vege_k;
        public Int16 vege_p;
        public Int16 vege_e;
        public int kruserid;
        public DateTime rogzdat;
        public Int16 biztip;
        public string sorszam;

        public tfobizonylatadat()
        {
            bizonylatid = 0;
            bizonylat_egyedi_azonosito = string.Empty;
            bizonylat_szama = string.Empty;
            bizonylat_netto = 0;
            bizonylat_brutto = 0;
            partnerid = 0;
            devrovnev = string.Empty;
            deviza_netto = 0;
            deviza_brutto = 0;
            vege_k = 0;
            vege_p = 0;
            vege_e = 0;
            kruserid = 0;
            biztip = 0;
            sorszam = string.Empty;
        }
    }

    /// <summary>
    /// kiegydat keeps default(DateTime), and pbbszamst starts as string.Empty.
    /// </summary>
    public class tkiegyadat
    {
        public int ev;
        public int biztipid;
        public int bszam;
        public int krkiegyid;
        public string pbbszamst;
        public DateTime kiegydat;
        public double kiegyossz;

        public tkiegyadat()
        {
            ev = 0;
            biztipid = 0;
            bszam = 0;
            krkiegyid = 0;
            pbbszamst = string.Empty;
            kiegyossz = 0;
        }
    }
}
