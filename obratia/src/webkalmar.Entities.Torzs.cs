/*
 * Declares plain row classes for reference data, each holding only public auto-properties with no
 * logic. Related rows line up on shared members of matching type, such as termekid and partnerid
 * as ints, raktid and devrovnev as strings, and kegysegid as an int. Several members repeat across
 * classes with different types or nullability: artipid, for example, is an int on artip but a
 * nullable short on partner, so values moved between them need an explicit conversion or a null
 * check.
 */
namespace obratia
{
    using System;

    public partial class afatip
    {
        /// <summary>
        /// afa is a decimal, and afatipusid is the int that afatipusok also carries.
        /// </summary>
        public decimal afa { get; set; }
        public string afabiznev { get; set; }
        public string afatetnev { get; set; }
        public int afatipid { get; set; }
        public int afatipusid { get; set; }
    }

    public partial class afatipusok
    {
        public string afatipus_nev { get; set; }
        public int afatipusid { get; set; }
    }

    public partial class artip
    {
        /// <summary>
        /// artipid is an int here but a Nullable&lt;short&gt; on partner, so reading a partner
        /// value into this type needs a null check, and going the other way can lose values above
        /// 32767.
        /// </summary>
        public int artipid { get; set; }
        public string artipnev { get; set; }
    }

    public partial class bank
    {
        public int bankid { get; set; }
        public string banknev { get; set; }
        public short hasznalt { get; set; }
        public string rnev { get; set; }
    }

    public partial class biztip
    {
        /// <summary>
        /// mozog is a nullable int, while besorolas and iranya are plain shorts.
        /// </summary>
        public short besorolas { get; set; }
        public int biztipid { get; set; }
        public short iranya { get; set; }
        public Nullable<int> mozog { get; set; }
        public string nev { get; set; }
    }

    public partial class devizatip
    {
        /// <summary>
        /// Has no numeric id. devrovnev is the string that arfolyam, arcpenz and tmp_arcpenz also
        /// carry.
        /// </summary>
        public string devnev { get; set; }
        public string devrovnev { get; set; }
        public short hasznalt { get; set; }
    }

    public partial class arfolyam
    {
        /// <summary>
        /// Holds six decimals for each combination of bankid, devdat and devrovnev. None of them is
        /// computed from another here, so a reader must pick the one it needs.
        /// </summary>
        public int bankid { get; set; }
        public System.DateTime devdat { get; set; }
        public decimal deverte { get; set; }
        public decimal deverteure { get; set; }
        public decimal deverteurk { get; set; }
        public decimal deverteurv { get; set; }
        public decimal devertk { get; set; }
        public decimal devertv { get; set; }
        public string devrovnev { get; set; }
    }

    public partial class forgeng
    {
        /// <summary>
        /// ertektol and ertekig bound a range that has szazalek attached. Nothing here checks that
        /// ertektol is not above ertekig or that the ranges of different rows do not overlap.
        /// </summary>
        public decimal ertekig { get; set; }
        public decimal ertektol { get; set; }
        public int forgengid { get; set; }
        public decimal szazalek { get; set; }
    }

    public partial class kategoria
    {
        /// <summary>
        /// kategoria_szulo is an int of the same type as kategoriaid, so a row can point at another
        /// row of this class. Because it is non-nullable, it always holds a number.
        /// </summary>
        public int kategoria_szulo { get; set; }
        public int kategoriaid { get; set; }
        public string kategorianev { get; set; }
    }

    public partial class kegyseg
    {
        public short alap { get; set; }
        /// <summary>
        /// bruttotomeg is a plain decimal, while nettotomeg is nullable. viszony is a decimal, as
        /// it is on arctet and tmp_arctet.
        /// </summary>
        public decimal bruttotomeg { get; set; }
        public int kegysegid { get; set; }
        public string kid1 { get; set; }
        public string knev { get; set; }
        /// <summary>
        /// navkod is the string that navegyseg also carries.
        /// </summary>
        public string navkod { get; set; }
        public int kruserid { get; set; }
        public short megjelenik { get; set; }
        public Nullable<decimal> nettotomeg { get; set; }
        public decimal pack { get; set; }
        public string polc { get; set; }
        public short szortibiz { get; set; }
        public short szortie { get; set; }
        public decimal terfogat { get; set; }
        public int termekid { get; set; }
        public decimal viszony { get; set; }
    }

    public partial class partner
    {
        /// <summary>
        /// Nearly every short and decimal here is nullable, among them artipid, engforg,
        /// engpartcsoport, engtermek, engi and hasznalt, while the members of the same names on
        /// pcsoptip and termek are plain values.
        /// </summary>
        public string adoszam { get; set; }
        public string ajto { get; set; }
        public Nullable<short> artipid { get; set; }
        public Nullable<short> atutalasnap { get; set; }
        public string bankszam { get; set; }
        public string csjelzoindok { get; set; }
        public Nullable<short> csodjelzo { get; set; }
        public string csopadoszam { get; set; }
        public string email { get; set; }
        public string emelet { get; set; }
        public Nullable<short> engforg { get; set; }
        public Nullable<decimal> engi { get; set; }
        public Nullable<short> engpartcsoport { get; set; }
        public Nullable<short> engtermek { get; set; }
        public string epulet { get; set; }
        public string euadoszam { get; set; }
        public string fax { get; set; }
        public Nullable<short> fizmodtip { get; set; }
        public Nullable<short> hasznalt { get; set; }
        public string hazszam { get; set; }
        public string idegenid { get; set; }
        public string irsz { get; set; }
        public string jovengszam { get; set; }
        public string kozterjell { get; set; }
        public int kruserid { get; set; }
        public string kulsoid { get; set; }
        public string lepcsohaz { get; set; }
        public string megjegyzes { get; set; }
        /// <summary>
        /// modidate is non-nullable, unlike most other members of this class.
        /// </summary>
        public System.DateTime modidate { get; set; }
        public Nullable<short> megjelenik { get; set; }
        public string mukengszam { get; set; }
        public string nev1 { get; set; }
        public string nev2 { get; set; }
        public string orszag { get; set; }
        public string param { get; set; }
        public int partnerid { get; set; }
        /// <summary>
        /// pidregi is a nullable int, separate from partnerid.
        /// </summary>
        public Nullable<int> pidregi { get; set; }
        public string szallitofszam { get; set; }
        public string telefon { get; set; }
        public string telepules { get; set; }
        public string ugyintezo { get; set; }
        public string utca { get; set; }
        public string vevofszam { get; set; }
    }

    public partial class partterm
    {
        /// <summary>
        /// Pairs partnerid and termekid with gyartokod. Nothing here prevents duplicate pairs.
        /// </summary>
        public string gyartokod { get; set; }
        public int partnerid { get; set; }
        public int termekid { get; set; }
    }

    public partial class parttermar
    {
        /// <summary>
        /// ervkezd, eurarnetto and hufarnetto are all non-nullable here, while on termekar ervkezd
        /// and hufarnetto are nullable.
        /// </summary>
        public System.DateTime ervkezd { get; set; }
        public decimal eurarnetto { get; set; }
        public decimal hufarnetto { get; set; }
        public int kegysegid { get; set; }
        public int partnerid { get; set; }
        public int termekid { get; set; }
    }

    public partial class pcsop
    {
        public int partnerid { get; set; }
        public int pcstipid { get; set; }
        /// <summary>
        /// prim is a short stored with each partnerid and pcstipid pair. Nothing here limits how
        /// many rows for one partner carry a given prim value.
        /// </summary>
        public short prim { get; set; }
    }

    public partial class pcsoptip
    {
        /// <summary>
        /// engforg, engpartner, engtermek and engi are plain values here but nullable on partner.
        /// </summary>
        public short engforg { get; set; }
        public decimal engi { get; set; }
        public short engpartner { get; set; }
        public short engtermek { get; set; }
        public string pcsnev { get; set; }
        public int pcstipid { get; set; }
    }

    public partial class pkontakt
    {
        /// <summary>
        /// Uses the same address member names and types as partner and telephely. tipus and aktiv
        /// are shorts.
        /// </summary>
        public string ajto { get; set; }
        public short aktiv { get; set; }
        public string email { get; set; }
        public string emelet { get; set; }
        public string epulet { get; set; }
        public string fax { get; set; }
        public string hazszam { get; set; }
        public string irsz { get; set; }
        public string kozterjell { get; set; }
        public string lepcsohaz { get; set; }
        public string orszag { get; set; }
        public string param { get; set; }
        public int partnerid { get; set; }
        public string telefon { get; set; }
        public string telepules { get; set; }
        public short tipus { get; set; }
        public string ugyintezo { get; set; }
        public string utca { get; set; }
    }

    public partial class raktar
    {
        public string raktarnev { get; set; }
        /// <summary>
        /// raktid is a string here, as on arctet and termekar.
        /// </summary>
        public string raktid { get; set; }
    }

    public partial class tcsop
    {
        /// <summary>
        /// Pairs tcstipid with termekid, the same int types as tcsoptip.tcstipid and
        /// termek.termekid.
        /// </summary>
        public int tcstipid { get; set; }
        public int termekid { get; set; }
    }

    public partial class tcsoptip
    {
        public string tcsnev { get; set; }
        public int tcstipid { get; set; }
    }

    public partial class telephely
    {
        public string ajto { get; set; }
        public string email { get; set; }
        public string emelet { get; set; }
        public string epulet { get; set; }
        public string fax { get; set; }
        public string hazszam { get; set; }
        public string irsz { get; set; }
        public string kozterjell { get; set; }
        public string lepcsohaz { get; set; }
        public string orszag { get; set; }
        /// <summary>
        /// Both partnerid and telephelyid are ints, and telephelyid has the same type as
        /// arcpenz.telephelyid.
        /// </summary>
        public int partnerid { get; set; }
        public string telefon { get; set; }
        public int telephelyid { get; set; }
        public string telepules { get; set; }
        public string ugyintezo { get; set; }
        public string utca { get; set; }
    }

    public partial class termek
    {
        /// <summary>
        /// afakeybesz and afakeyert are ints, the same type as afatip.afatipid.
        /// </summary>
        public int afakeybesz { get; set; }
        public int afakeyert { get; set; }
        public string besorolas1 { get; set; }
        public string besorolas2 { get; set; }
        public short engforg { get; set; }
        public short engpartcsoport { get; set; }
        public short engpartner { get; set; }
        public string kid1 { get; set; }
        public string kid2 { get; set; }
        /// <summary>
        /// kifutas is a non-nullable DateTime, so an unset value is DateTime.MinValue rather than
        /// null.
        /// </summary>
        public System.DateTime kifutas { get; set; }
        public int kruserid { get; set; }
        public string leiras { get; set; }
        public string megjegyzes { get; set; }
        public short megjelenik { get; set; }
        public string nev { get; set; }
        public string param { get; set; }
        public int termekid { get; set; }
        public short tipus { get; set; }
    }

    public partial class termekar
    {
        /// <summary>
        /// ervkezd and hufarnetto are nullable, while eurarnetto is not. termekarid is a separate
        /// int alongside termekid, kegysegid and raktid.
        /// </summary>
        public int artipid { get; set; }
        public Nullable<System.DateTime> ervkezd { get; set; }
        public decimal eurarnetto { get; set; }
        public Nullable<decimal> hufarnetto { get; set; }
        public int kegysegid { get; set; }
        public int kruserid { get; set; }
        public System.DateTime modidate { get; set; }
        public string raktid { get; set; }
        public int termekarid { get; set; }
        public int termekid { get; set; }
    }

    public partial class termengi
    {
        /// <summary>
        /// ervkezd and ervveg are both nullable, so a row may leave either end open. engi is a
        /// plain decimal.
        /// </summary>
        public int termengiid { get; set; }
        public decimal engi { get; set; }
        public Nullable<System.DateTime> ervkezd { get; set; }
        public Nullable<System.DateTime> ervveg { get; set; }
        public int termekid { get; set; }
    }

    public partial class kvtdcikk
    {
        public int kegysegid { get; set; }
        public string kvtdtorzskod { get; set; }
        /// <summary>
        /// decimal? is the same type as the Nullable&lt;decimal&gt; used elsewhere, so mennyiseg
        /// may be null.
        /// </summary>
        public decimal? mennyiseg { get; set; }
        public int termekid { get; set; }
    }

    // fenrador009 names the element type of the kvtdtorzs set ProductMaster; the table is kvtdtorzs.
    public partial class ProductMaster
    {
        /// <summary>
        /// kvtdtorzskod is the string that kvtdcikk and kvtdarctet also carry. kvtdtorzskervkezd is
        /// non-nullable.
        /// </summary>
        public decimal kvtdtorzsegysegar { get; set; }
        public int kvtdtorzsid { get; set; }
        public System.DateTime kvtdtorzskervkezd { get; set; }
        public string kvtdtorzskod { get; set; }
        public string kvtdtorzsmegyseg { get; set; }
        public string kvtdtorzsnev { get; set; }
        public short kvtdtorzstipus { get; set; }
    }

    public partial class dllparam
    {
        /// <summary>
        /// Holds a single string and no key member.
        /// </summary>
        public string param { get; set; }
    }

    public partial class nyelv
    {
        /// <summary>
        /// nyelvid is an int of the same type as arcpenz.nyelvid.
        /// </summary>
        public int nyelvid { get; set; }
        public string dlllang { get; set; }
    }

    public partial class navegyseg
    {
        /// <summary>
        /// Pairs the string navkod with navnev. kegyseg.navkod has the same type.
        /// </summary>
        public string navkod { get; set; }
        public string navnev { get; set; }
    }
}
