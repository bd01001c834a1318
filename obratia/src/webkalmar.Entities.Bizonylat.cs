/*
 * Declares plain data classes, one per row shape, whose only members are public auto-properties
 * with no logic, validation or links between objects. Most of them carry the int biztipid, the int
 * bszam and the short ev, so rows of afabontas, arctet, hivarcpenz, bizsorsz, krkiegy,
 * dokumentumok and navtranzakcio can be matched to an arcpenz row on those three values. The tmp_
 * classes mirror arcpenz, arctet, gyariszam and hivarcpenz, but some members differ in
 * nullability, are added or are dropped, so copying within a pair must handle each difference.
 * Every class is partial, so other declarations of the same class may add members.
 */
namespace obratia
{
    using System;

    public partial class afabontas
    {
        /// <summary>
        /// Amounts come in two parallel sets: netto, afaertek and brutto, and the dev-prefixed
        /// devnetto, devafaertek and devbrutto. Nothing here makes brutto equal netto plus
        /// afaertek, so any such sum has to be kept by the code that fills the object.
        /// </summary>
        public decimal afaertek { get; set; }
        public decimal afakulcs { get; set; }
        public int afatipid { get; set; }
        public int biztipid { get; set; }
        public decimal brutto { get; set; }
        /// <summary>
        /// bszam is an int and ev is a short, the same types used for them on every class in this
        /// namespace, which lets rows be compared on biztipid, bszam and ev without conversion.
        /// </summary>
        public int bszam { get; set; }
        public decimal devafaertek { get; set; }
        public decimal devbrutto { get; set; }
        public decimal devnetto { get; set; }
        public short ev { get; set; }
        public decimal netto { get; set; }
    }

    public partial class arcpenz
    {
        /// <summary>
        /// afateljdat, feladva, generalva, bruttovegosszeg and nettovegosszeg are nullable here but
        /// plain values on tmp_arcpenz, so a copy from this class into tmp_arcpenz needs a value
        /// chosen for each null.
        /// </summary>
        public Nullable<System.DateTime> afateljdat { get; set; }
        public decimal arfolyam { get; set; }
        public short arftip { get; set; }
        public int artipid { get; set; }
        public int bankid { get; set; }
        public string belsokod { get; set; }
        /// <summary>
        /// bizkelt, fizhat, modidate and teljdat are non-nullable, so an object created without
        /// setting them holds DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime bizkelt { get; set; }
        public int biztipid { get; set; }
        /// <summary>
        /// bruttovegosszeg and nettovegosszeg are nullable, while devizabruttovegosszeg and
        /// devizanettovegosszeg are plain decimals that default to 0, so an unset total reads as
        /// null on one side and as 0 on the other.
        /// </summary>
        public Nullable<decimal> bruttovegosszeg { get; set; }
        public int bszam { get; set; }
        public string bszamstr { get; set; }
        public decimal devizabruttovegosszeg { get; set; }
        /// <summary>
        /// devizae, storno, nyomtatva, kerekit, osszevon and similar members are shorts rather than
        /// bools, so the class accepts any value from -32768 to 32767 for them.
        /// </summary>
        public short devizae { get; set; }
        public decimal devizanettovegosszeg { get; set; }
        public string devrovnev { get; set; }
        public short eutip { get; set; }
        public short ev { get; set; }
        public Nullable<System.DateTime> feladva { get; set; }
        public int felelosid { get; set; }
        public short felhasznalva { get; set; }
        public System.DateTime fizhat { get; set; }
        public int fizmodid { get; set; }
        /// <summary>
        /// generalva, ipcim and tranid have no counterpart on tmp_arcpenz, and tmp_arcpenz has
        /// rkod_dest and rkod_scr that this class lacks, so a member-by-member copy between the two
        /// must leave these out.
        /// </summary>
        public Nullable<System.DateTime> generalva { get; set; }
        public string iktatoszam { get; set; }
        public string ipcim { get; set; }
        public short kerekit { get; set; }
        public short kipont { get; set; }
        public int kruserid { get; set; }
        public string megjbiz { get; set; }
        public string megjnobiz { get; set; }
        /// <summary>
        /// arfolyam and mnbarfolyam are separate decimals, and nothing here derives one from the
        /// other.
        /// </summary>
        public decimal mnbarfolyam { get; set; }
        public System.DateTime modidate { get; set; }
        public Nullable<decimal> nettovegosszeg { get; set; }
        public int nyelvid { get; set; }
        public short nyomtatva { get; set; }
        public short osszevon { get; set; }
        public int partnerid { get; set; }
        public string partnerkid { get; set; }
        public string printdll { get; set; }
        public short storno { get; set; }
        public string szerzszam { get; set; }
        public int telephelyid { get; set; }
        public System.DateTime teljdat { get; set; }
        public short tipus { get; set; }
        public int tranid { get; set; }
    }

    public partial class arctet
    {
        public decimal afa { get; set; }
        /// <summary>
        /// afateljdat is a non-nullable DateTime here, while on arcpenz it is nullable and
        /// tmp_arctet has no such member, so a value taken from arcpenz needs a fallback for null.
        /// </summary>
        public System.DateTime afateljdat { get; set; }
        public int afatipid { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        /// <summary>
        /// engedmeny is nullable here but a plain decimal on tmp_arctet.
        /// </summary>
        public Nullable<decimal> engedmeny { get; set; }
        public short ev { get; set; }
        public short garanciajegy { get; set; }
        public int gyartasfejid { get; set; }
        public int hivtetelid { get; set; }
        public int kegysegid { get; set; }
        public decimal kiegymennyiseg { get; set; }
        public decimal lefoglaltmenny { get; set; }
        public string megjbiz { get; set; }
        /// <summary>
        /// mennyiseg, kiegymennyiseg and lefoglaltmenny are independent decimals, and this class
        /// does not keep any of them within the bounds of another.
        /// </summary>
        public decimal mennyiseg { get; set; }
        public Nullable<decimal> nettodevizaeladar { get; set; }
        public decimal nettoeladar { get; set; }
        public decimal nettonyilvar { get; set; }
        /// <summary>
        /// raktid is a string, the same type as raktar.raktid and termekar.raktid.
        /// </summary>
        public string raktid { get; set; }
        public int termekid { get; set; }
        public string termekkid { get; set; }
        /// <summary>
        /// tetelid is the int that gyariszam, kvtdarctet and their tmp_ counterparts also carry, so
        /// those rows can be matched to an arctet row through it.
        /// </summary>
        public int tetelid { get; set; }
        public decimal viszony { get; set; }
        public short vmegrstatus { get; set; }
    }

    public partial class hivarcpenz
    {
        /// <summary>
        /// Holds two triples of the same types, biztipid/bszam/ev and hivbiztipid/hivbszam/hivev,
        /// so one row pairs two biztipid/bszam/ev keys. Nothing here stops the two triples from
        /// being equal or the same pair from being stored twice.
        /// </summary>
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public short ev { get; set; }
        public int hivbiztipid { get; set; }
        public int hivbszam { get; set; }
        public short hivev { get; set; }
    }

    public partial class gyariszam
    {
        /// <summary>
        /// The property is named gyariszam1 because C# does not allow a member to have the same
        /// name as its enclosing class. tmp_gyariszam uses gyariszam, so a copy between the two
        /// classes has to map the names explicitly.
        /// </summary>
        public string gyariszam1 { get; set; }
        public int tetelid { get; set; }
    }

    public partial class bizsorsz
    {
        /// <summary>
        /// Shares biztipid, bszam and ev with arcpenz, and printdll is a string on bizsorsz,
        /// arcpenz and tmp_arcpenz alike.
        /// </summary>
        public string betujel { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public short ev { get; set; }
        public short felad { get; set; }
        public string kozlemeny { get; set; }
        public string megj { get; set; }
        public short peldany { get; set; }
        public short prevagypost { get; set; }
        public string printdll { get; set; }
        public short printmetod { get; set; }
    }

    public partial class kvtdarctet
    {
        /// <summary>
        /// Links a tetelid to a kvtdtorzskod string, the same type as ProductMaster.kvtdtorzskod
        /// and kvtdcikk.kvtdtorzskod. egysegar and mennyiseg are stored as given, and no total is
        /// derived from them.
        /// </summary>
        public decimal egysegar { get; set; }
        public string kvtdtorzskod { get; set; }
        public decimal mennyiseg { get; set; }
        public int tetelid { get; set; }
    }

    public partial class tmp_arcpenz
    {
        /// <summary>
        /// Every date and total here is non-nullable, including afateljdat, feladva,
        /// bruttovegosszeg and nettovegosszeg, so a new object holds DateTime.MinValue and 0 for
        /// them and cannot record an absent value as null.
        /// </summary>
        public System.DateTime afateljdat { get; set; }
        public decimal arfolyam { get; set; }
        public short arftip { get; set; }
        public int artipid { get; set; }
        public int bankid { get; set; }
        public string belsokod { get; set; }
        public System.DateTime bizkelt { get; set; }
        public int biztipid { get; set; }
        public decimal bruttovegosszeg { get; set; }
        public int bszam { get; set; }
        public string bszamstr { get; set; }
        public decimal devizabruttovegosszeg { get; set; }
        public short devizae { get; set; }
        public decimal devizanettovegosszeg { get; set; }
        public string devrovnev { get; set; }
        public short eutip { get; set; }
        public short ev { get; set; }
        public System.DateTime feladva { get; set; }
        public int felelosid { get; set; }
        public short felhasznalva { get; set; }
        public System.DateTime fizhat { get; set; }
        public int fizmodid { get; set; }
        public string iktatoszam { get; set; }
        public short kerekit { get; set; }
        public short kipont { get; set; }
        public int kruserid { get; set; }
        public string megjbiz { get; set; }
        public string megjnobiz { get; set; }
        public decimal mnbarfolyam { get; set; }
        public System.DateTime modidate { get; set; }
        public decimal nettovegosszeg { get; set; }
        public int nyelvid { get; set; }
        public short nyomtatva { get; set; }
        public short osszevon { get; set; }
        public int partnerid { get; set; }
        public string partnerkid { get; set; }
        public string printdll { get; set; }
        /// <summary>
        /// rkod_dest and rkod_scr exist only on this class, not on arcpenz.
        /// </summary>
        public string rkod_dest { get; set; }
        public string rkod_scr { get; set; }
        public short storno { get; set; }
        public string szerzszam { get; set; }
        public int telephelyid { get; set; }
        public System.DateTime teljdat { get; set; }
        public short tipus { get; set; }
    }

    public partial class tmp_arctet
    {
        /// <summary>
        /// Matches arctet member for member except for two differences: it has no afateljdat, and
        /// engedmeny is a plain decimal rather than nullable. A null engedmeny on arctet therefore
        /// needs a value before it can be copied here.
        /// </summary>
        public decimal afa { get; set; }
        public int afatipid { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public decimal engedmeny { get; set; }
        public short ev { get; set; }
        public short garanciajegy { get; set; }
        public int gyartasfejid { get; set; }
        public int hivtetelid { get; set; }
        public int kegysegid { get; set; }
        public decimal kiegymennyiseg { get; set; }
        public decimal lefoglaltmenny { get; set; }
        public string megjbiz { get; set; }
        public decimal mennyiseg { get; set; }
        public Nullable<decimal> nettodevizaeladar { get; set; }
        public decimal nettoeladar { get; set; }
        public decimal nettonyilvar { get; set; }
        public string raktid { get; set; }
        public int termekid { get; set; }
        public string termekkid { get; set; }
        public int tetelid { get; set; }
        public decimal viszony { get; set; }
        public short vmegrstatus { get; set; }
    }

    public partial class tmp_gyariszam
    {
        /// <summary>
        /// Here the property can be named gyariszam because the class is named tmp_gyariszam.
        /// </summary>
        public string gyariszam { get; set; }
        public int tetelid { get; set; }
    }

    public partial class tmp_hivarcpenz
    {
        /// <summary>
        /// The member list is identical to hivarcpenz in names and types, so values can be copied
        /// one to one without conversion.
        /// </summary>
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public short ev { get; set; }
        public int hivbiztipid { get; set; }
        public int hivbszam { get; set; }
        public short hivev { get; set; }
    }

    public partial class krkiegy
    {
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public short ev { get; set; }
        /// <summary>
        /// kiegydat and kiegyossz are both nullable, so a row can carry its biztipid/bszam/ev
        /// triple with neither value set.
        /// </summary>
        public Nullable<System.DateTime> kiegydat { get; set; }
        public Nullable<decimal> kiegyossz { get; set; }
    }

    public partial class dokumentumok
    {
        public int biztipid { get; set; }
        public int bszam { get; set; }
        /// <summary>
        /// crmid is a non-nullable Guid of the same type as crmobject.crmid, while dokguid is
        /// nullable. dokid is the int that dockat also carries.
        /// </summary>
        public System.Guid crmid { get; set; }
        public Nullable<System.Guid> dokguid { get; set; }
        public int dokid { get; set; }
        public string dokmegjegyzes { get; set; }
        public string doknev { get; set; }
        public short ev { get; set; }
        public int partnerid { get; set; }
    }

    public partial class dockat
    {
        /// <summary>
        /// Pairs dokid with kategoriaid, the same int types as dokumentumok.dokid and
        /// kategoria.kategoriaid. Nothing here prevents the same pair from being stored twice.
        /// </summary>
        public int dokid { get; set; }
        public int kategoriaid { get; set; }
    }

    public partial class navtranzakcio
    {
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public short ev { get; set; }
        public string navexception { get; set; }
        /// <summary>
        /// navid is the int that navtranzakcion also carries, so rows of that class can be matched
        /// to this one through it.
        /// </summary>
        public int navid { get; set; }
        /// <summary>
        /// navkeresido is non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public System.DateTime navkeresido { get; set; }
        public short navstatusz { get; set; }
        public string navtranid { get; set; }
        public string navxml { get; set; }
    }

    public partial class navtranzakcion
    {
        /// <summary>
        /// Shares only navid with navtranzakcio. navnaploreqtype is an int, and the request and
        /// response are held as plain strings in navnaploreq and navnaploresp.
        /// </summary>
        public string naverrorcode { get; set; }
        public string navfunccode { get; set; }
        public int navid { get; set; }
        public string navmessage { get; set; }
        public System.DateTime navnaploido { get; set; }
        public string navnaploreq { get; set; }
        public int navnaploreqtype { get; set; }
        public string navnaploresp { get; set; }
    }
}
