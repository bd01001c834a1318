/*
 * Declares plain row classes that hold only public auto-properties: saved searches and meta
 * definitions keyed by crmtipusid, crmobject rows, the kr-prefixed rows, and the nav_ rows.
 * Related classes line up on members of matching type, such as crmtipusid as a short, metaid and
 * metatipusid as ints, kruserid and krusergroupid as ints, and nyomtip_azon as a string. All
 * classes are partial and contain no logic, so any check on lengths, ranges or required values has
 * to happen in the code that uses them.
 */
namespace obratia
{
    using System;

    public partial class crmmentettkeresesek
    {
        public short crmtipusid { get; set; }
        /// <summary>
        /// keresesid is an int, and crmtipusid is a short as on every class here that carries it.
        /// </summary>
        public int keresesid { get; set; }
        public string keresesnev { get; set; }
        public string wherset { get; set; }
    }

    public partial class crmmetatipus
    {
        /// <summary>
        /// maximalishossz, maximumertek and minimumertek are nullable, so null leaves a bound
        /// unset. The class does not check that minimumertek is at most maximumertek or that
        /// defaultertek fits within them.
        /// </summary>
        public string defaultertek { get; set; }
        public string errormessage { get; set; }
        public string formatum { get; set; }
        /// <summary>
        /// kotelezo, naptarbanis, metatipus and tizedesekszama are bytes rather than bools or ints,
        /// so each holds only 0 to 255, and maximalishossz has the same range when it is set.
        /// </summary>
        public byte kotelezo { get; set; }
        public string label { get; set; }
        public string listaxml { get; set; }
        public Nullable<byte> maximalishossz { get; set; }
        public Nullable<double> maximumertek { get; set; }
        public int metaid { get; set; }
        public string metanev { get; set; }
        public byte metatipus { get; set; }
        public int metatipusid { get; set; }
        public Nullable<double> minimumertek { get; set; }
        public byte naptarbanis { get; set; }
        public short oszlopokszama { get; set; }
        public short sorokszama { get; set; }
        public short sorrend { get; set; }
        public byte tizedesekszama { get; set; }
    }

    public partial class crmobject
    {
        public int bitipid { get; set; }
        public int bszam { get; set; }
        public System.DateTime createdate { get; set; }
        public System.Guid crmid { get; set; }
        public short crmtipusid { get; set; }
        public short ev { get; set; }
        public int felelos { get; set; }
        public int kruserid { get; set; }
        public string megnevezes { get; set; }
        public string meta { get; set; }
        public System.DateTime modidate { get; set; }
        public int modosito { get; set; }
        /// <summary>
        /// The @ prefix lets the reserved word params be used as the property name.
        /// </summary>
        public string @params { get; set; }
        /// <summary>
        /// parent is a nullable Guid, while projectparent is not, so projectparent always holds
        /// some Guid value and cannot be null.
        /// </summary>
        public Nullable<System.Guid> parent { get; set; }
        public int partnerid { get; set; }
        public System.Guid projectparent { get; set; }
        public byte statusz { get; set; }
    }

    public partial class crmobjectmeta
    {
        /// <summary>
        /// Repeats metaid, metatipusid, metatipus, label, errormessage and sorrend from
        /// crmmetatipus with the same types and adds crmtipusid.
        /// </summary>
        public short crmtipusid { get; set; }
        public string errormessage { get; set; }
        public string label { get; set; }
        public int metaid { get; set; }
        public byte metatipus { get; set; }
        public int metatipusid { get; set; }
        public short sorrend { get; set; }
    }

    public partial class crmtipusok
    {
        public short crmtipusid { get; set; }
        public string crmtipusnev { get; set; }
        public short tipus { get; set; }
    }

    public partial class krceg
    {
        /// <summary>
        /// Has no id member, only the two strings cegnev and profile.
        /// </summary>
        public string cegnev { get; set; }
        public string profile { get; set; }
    }

    public partial class krgrjog
    {
        /// <summary>
        /// jog is a short here and on kruserjog, so a value can be compared between a group row and
        /// a user row directly.
        /// </summary>
        public short jog { get; set; }
        public int krusergroupid { get; set; }
    }

    public partial class krparam
    {
        public string eparam { get; set; }
        public short ev { get; set; }
        public string feladparam { get; set; }
        public string param { get; set; }
    }

    public partial class kruser
    {
        public string accnev { get; set; }
        public string biztkod { get; set; }
        public Nullable<short> biztszint { get; set; }
        public string email { get; set; }
        /// <summary>
        /// ervveg and generalva are nullable, and biztszint is a nullable short.
        /// </summary>
        public Nullable<System.DateTime> ervveg { get; set; }
        public Nullable<System.DateTime> generalva { get; set; }
        public string jelszo { get; set; }
        public int krusergroupid { get; set; }
        public int kruserid { get; set; }
        public string krusernev { get; set; }
        public string mobilszam { get; set; }
        public string userprofile { get; set; }
    }

    public partial class krusergroup
    {
        public Nullable<System.DateTime> ervveg { get; set; }
        public int krusergroupid { get; set; }
        public string ugnev { get; set; }
        public string ugprofile { get; set; }
    }

    public partial class kruserjog
    {
        /// <summary>
        /// ervkezd is required, while ervveg is nullable. Nothing here ensures that ervveg comes
        /// after ervkezd.
        /// </summary>
        public System.DateTime ervkezd { get; set; }
        public Nullable<System.DateTime> ervveg { get; set; }
        public short jog { get; set; }
        public int kruserid { get; set; }
    }

    public partial class nav_apv
    {
        public string valt_formatum { get; set; }
        public string valt_hint { get; set; }
        /// <summary>
        /// valt_hossz is the only nullable member here, and valt_mezobol, valt_sorrend and
        /// valt_tipus are plain ints.
        /// </summary>
        public Nullable<int> valt_hossz { get; set; }
        public string valt_label { get; set; }
        public string valt_mezo { get; set; }
        public int valt_mezobol { get; set; }
        public string valt_nev { get; set; }
        public int valt_sorrend { get; set; }
        public string valt_tabla { get; set; }
        public int valt_tipus { get; set; }
    }

    public partial class nav_nyo
    {
        public string adattip { get; set; }
        public string adoazon { get; set; }
        public short dinamikus { get; set; }
        public string eazon { get; set; }
        public string feltetel { get; set; }
        /// <summary>
        /// tol and ig are ints, while sor, oszlop and max_hossz are shorts. No member here keeps
        /// tol at or below ig.
        /// </summary>
        public int ig { get; set; }
        public int kellnullas { get; set; }
        public string keplet { get; set; }
        public string kod { get; set; }
        public string lap { get; set; }
        public short max_hossz { get; set; }
        public int nemhaszn1 { get; set; }
        public int nemhaszn2 { get; set; }
        public int nemhaszn3 { get; set; }
        public int nemhaszn4 { get; set; }
        public int nemhaszn5 { get; set; }
        public int nemhaszn6 { get; set; }
        public string nyomtip_azon { get; set; }
        public short oszlop { get; set; }
        public short sor { get; set; }
        public int tol { get; set; }
    }

    public partial class nav_nyt
    {
        /// <summary>
        /// nyomtip_azon is the string that nav_nyo also carries, so nav_nyo rows can be matched to
        /// a nav_nyt row through it.
        /// </summary>
        public short hasznalt { get; set; }
        public string megnev { get; set; }
        public string nyomtip_azon { get; set; }
        public Nullable<System.DateTime> nyomtip_friss { get; set; }
        public int tablazat { get; set; }
    }
}
