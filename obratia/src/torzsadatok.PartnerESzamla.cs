/*
 * Reads partner-related records into objects the caller supplies. It keeps the e-invoice e-mail
 * address inside the XML held in a partner's param column, talks to the e-invoice service for one
 * partner, and builds the name list for the partner popup. The readers first reset the target
 * fields and then copy every matching row over them, so a true result with zero ids means nothing
 * matched, and an exception becomes false. The e-invoice calls read the partner through
 * Egypartnerkiolvas on the shared context wkdc, open a session with stored credentials, make one
 * call and end the session.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Fills adat from a raw SQL query keyed by the partner id, with the document date bound as
        /// BizICC, instead of from the partner table. A true result with partnerid still 0 means no
        /// row matched. csopadoszam is not among the fields reset below, so after a miss it keeps
        /// whatever adat held before the call. Any exception, including one from the query, returns
        /// false with adat already partly reset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgypartnerkiolvasNaplobol(webkalmarEntities wkdcx, int partnerid, ref partner adat, DateTime bizkelt)
        {
            try
            {
                adat.partnerid = 0;
                string sql = SQLSelectConstans.SZaloleirKartyazottFejBiz;
                adat.partnerid = 0;
                adat.pidregi = 0;
                adat.nev1 = string.Empty;
                adat.nev2 = string.Empty;
                adat.orszag = string.Empty;
                adat.irsz = string.Empty;
                adat.telepules = string.Empty;
                adat.utca = string.Empty;
                adat.megjegyzes = string.Empty;
                adat.vevofszam = string.Empty;
                adat.szallitofszam = string.Empty;
                adat.engtermek = 0;
                adat.engforg = 0;
                adat.engpartcsoport = 0;
                adat.megjelenik = 0;
                adat.fizmodtip = 0;
                adat.csodjelzo = 0;
                adat.csjelzoindok = string.Empty;
                adat.ugyintezo = string.Empty;
                adat.telefon = string.Empty;
                adat.fax = string.Empty;
                adat.email = string.Empty;
                adat.adoszam = string.Empty;
                adat.euadoszam = string.Empty;
                adat.bankszam = string.Empty;
                adat.artipid = 0;
                adat.atutalasnap = 0;
                adat.kruserid = 0;
                adat.hasznalt = 0;
                adat.kulsoid = string.Empty;
                adat.kozterjell = string.Empty;
                adat.hazszam = string.Empty;
                adat.epulet = string.Empty;
                adat.lepcsohaz = string.Empty;
                adat.emelet = string.Empty;
                adat.ajto = string.Empty;
                adat.engi = 0;
                adat.jovengszam = string.Empty;
                adat.mukengszam = string.Empty;
                adat.idegenid = string.Empty;
                // param starts as the same default XML that the e-invoice readers below fall back
                // to when a partner's param is empty.
                adat.param = EgyediParameterezesSQLSelectParameterek.SZallitoLevelSignalNelkul;

                // SqlQuery runs only when the foreach enumerates it. A database error therefore
                // happens inside the try and yields false, not an exception.
                var searchString = wkdcx.Database.SqlQuery<partner>(sql,
                    new SqlParameter("PartnerId", partnerid),
                    new SqlParameter("BizICC", bizkelt));
                // Every text field is reset above before this loop. If the query returns several
                // rows, the last one overwrites the earlier ones.
                foreach (var d in searchString)
                {
                    // Numeric fields are copied as they are. The text fields, except those noted
                    // below, turn null into an empty string, so later string operations on them
                    // meet no null.
                    adat.partnerid = d.partnerid;
                    adat.pidregi = d.pidregi;
                    adat.nev1 = d.nev1 == null ? string.Empty : d.nev1;
                    adat.nev2 = d.nev2 == null ? string.Empty : d.nev2;
                    adat.orszag = d.orszag == null ? string.Empty : d.orszag;
                    adat.irsz = d.irsz == null ? string.Empty : d.irsz;
                    adat.telepules = d.telepules == null ? string.Empty : d.telepules;
                    adat.utca = d.utca == null ? string.Empty : d.utca;
                    adat.megjegyzes = d.megjegyzes == null ? string.Empty : d.megjegyzes;
                    adat.vevofszam = d.vevofszam == null ? string.Empty : d.vevofszam;
                    adat.szallitofszam = d.szallitofszam == null ? string.Empty : d.szallitofszam;
                    adat.engtermek = d.engtermek;
                    adat.engforg = d.engforg;
                    adat.engpartcsoport = d.engpartcsoport;
                    adat.megjelenik = d.megjelenik;
                    adat.fizmodtip = d.fizmodtip;
                    adat.csodjelzo = d.csodjelzo;
                    adat.csjelzoindok = d.csjelzoindok == null ? string.Empty : d.csjelzoindok;
                    adat.ugyintezo = d.ugyintezo == null ? string.Empty : d.ugyintezo;
                    adat.telefon = d.telefon == null ? string.Empty : d.telefon;
                    adat.fax = d.fax == null ? string.Empty : d.fax;
                    adat.email = d.email == null ? string.Empty : d.email;
                    adat.adoszam = d.adoszam == null ? string.Empty : d.adoszam;
                    adat.euadoszam = d.euadoszam == null ? string.Empty : d.euadoszam;
                    adat.bankszam = d.bankszam == null ? string.Empty : d.bankszam;
                    adat.artipid = d.artipid;
                    adat.atutalasnap = d.atutalasnap;
                    adat.kruserid = d.kruserid;
                    adat.hasznalt = d.hasznalt;
                    // Unlike most text fields, kulsoid and idegenid are copied as read, so they
                    // may be null after a match.
                    adat.kulsoid = d.kulsoid;
                    adat.kozterjell = d.kozterjell == null ? string.Empty : d.kozterjell;
                    adat.hazszam = d.hazszam == null ? string.Empty : d.hazszam;
                    adat.epulet = d.epulet == null ? string.Empty : d.epulet;
                    adat.lepcsohaz = d.lepcsohaz == null ? string.Empty : d.lepcsohaz;
                    adat.emelet = d.emelet == null ? string.Empty : d.emelet;
                    adat.ajto = d.ajto == null ? string.Empty : d.ajto;
                    adat.engi = d.engi;
                    adat.jovengszam = d.jovengszam == null ? string.Empty : d.jovengszam;
                    adat.mukengszam = d.mukengszam == null ? string.Empty : d.mukengszam;
                    adat.idegenid = d.idegenid;
                    // param is also copied as read, replacing the default set above, so it can end
                    // up null or empty. EgyPartnerESzamlaidkiolvas then falls back to the default
                    // again.
                    adat.param = d.param;
                    // A value that is only whitespace is stored as an empty string.
                    adat.csopadoszam = string.IsNullOrWhiteSpace(d.csopadoszam) ? string.Empty : d.csopadoszam;
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Copies the site with the given telephelyid into adat through a LINQ query that runs when
        /// the foreach enumerates it. Only partnerid and telephelyid are reset, so with no matching
        /// row the call still returns true with both at 0 and every other field as the caller left
        /// it. Text fields are copied as read and may be null. A database error returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyTelephelykiolvas(webkalmarEntities wkdcx, int telephelyid, ref telephely adat)
        {
            var localtelephelyid = telephelyid;
            try
            {
                adat.partnerid = 0;
                adat.telephelyid = 0;
                var searchString = from a in wkdcx.telephely
                                   where (a.telephelyid == localtelephelyid)
                                   select (a);
                foreach (var d in searchString)
                {
                    adat.partnerid = d.partnerid;
                    adat.telephelyid = d.telephelyid;
                    adat.orszag = d.orszag;
                    adat.irsz = d.irsz;
                    adat.telepules = d.telepules;
                    adat.utca = d.utca;
                    adat.ugyintezo = d.ugyintezo;
                    adat.telefon = d.telefon;
                    adat.fax = d.fax;
                    adat.email = d.email;
                    adat.kozterjell = d.kozterjell;
                    adat.hazszam = d.hazszam;
                    adat.epulet = d.epulet;
                    adat.lepcsohaz = d.lepcsohaz;
                    adat.emelet = d.emelet;
                    adat.ajto = d.ajto;
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Copies the customer-card row that matches both partnerid and kulsoid into adat. A true
        /// result with partnerid 0 and an empty kulsoid means no match. faxszam, szemely,
        /// telfonszam and email are not reset, so in that case they keep their earlier values. A
        /// database error returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyVevokartyaadatkiolvas(webkalmarEntities wkdcx, int partnerid, string kulsoid,
            ref partnerkulsoid adat)
        {
            var localpartnerid = partnerid;
            var localkulsoid = kulsoid;
            try
            {
                adat.kulsoid = string.Empty;
                adat.partnerid = 0;
                var searchString = from a in wkdcx.partnerkulsoid
                                   where ((a.partnerid == localpartnerid) && (a.kulsoid == localkulsoid))
                                   select (a);
                foreach (var d in searchString)
                {
                    adat.partnerid = d.partnerid;
                    adat.faxszam = d.faxszam;
                    adat.kulsoid = d.kulsoid;
                    adat.szemely = d.szemely;
                    adat.telfonszam = d.telfonszam;
                    adat.email = d.email;
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Does the same copy as the overload above but matches on kulsoid alone. If several
        /// partners carry the same kulsoid, each row overwrites the previous one and the last one
        /// enumerated wins. The query has no ordering, so the database decides which row that is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyVevokartyaadatkiolvas(webkalmarEntities wkdcx, string kulsoid,
            ref partnerkulsoid adat)
        {
            var localkulsoid = kulsoid;
            try
            {
                adat.kulsoid = string.Empty;
                adat.partnerid = 0;
                var searchString = from a in wkdcx.partnerkulsoid
                                   where (a.kulsoid == localkulsoid)
                                   select a;
                foreach (var d in searchString)
                {
                    adat.partnerid = d.partnerid;
                    adat.faxszam = d.faxszam;
                    adat.kulsoid = d.kulsoid;
                    adat.szemely = d.szemely;
                    adat.telfonszam = d.telfonszam;
                    adat.email = d.email;
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Reads the primary group type of a partner (the pcsop row with prim 1) by joining pcsop
        /// to pcsoptip on pcstipid. All six target fields are reset first, so with no primary group
        /// the method returns true with pcstipid 0 and an empty pcsnev. If a partner has several
        /// rows with prim 1, the last one enumerated is kept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyPartnercsoportkiolvas(webkalmarEntities wkdcx, int partnerid, ref pcsoptip adat)
        {
            var localwkdcx = wkdcx;
            var localpartnerid = partnerid;
            try
            {
                adat.pcstipid = 0;

                var searchString = from p in localwkdcx.pcsop
                                   from t in localwkdcx.pcsoptip
                                   where ((p.pcstipid == t.pcstipid) && (p.partnerid == localpartnerid) && (p.prim == 1))
                                   select t;
                adat.engforg = 0;
                adat.engi = 0;
                adat.engpartner = 0;
                adat.engtermek = 0;
                adat.pcsnev = "";
                adat.pcstipid = 0;
                foreach (var d in searchString)
                {
                    adat.engforg = d.engforg;
                    adat.engi = d.engi;
                    adat.engpartner = d.engpartner;
                    adat.engtermek = d.engtermek;
                    adat.pcsnev = d.pcsnev;
                    adat.pcstipid = d.pcstipid;
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns the e-invoice e-mail address stored in the partner's param XML and also fills
        /// padat with the partner. There is no try here. An error from SaveChanges, from reading
        /// the partner or from parsing the XML reaches the caller. The bool from Egypartnerkiolvas
        /// is not checked, so the method goes on with whatever param padat holds after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string EgyPartnerESzamlaidkiolvas(int id, ref partner padat)
        {
            var ret = String.Empty;

            // Pending changes on the shared context are written before the partner is read.
            wkdc.SaveChanges();
            Egypartnerkiolvas(wkdc, id, ref padat);

            ret = padat.param;

            // An empty or missing param is replaced by the default settings XML, so the XPath
            // below always runs on that document instead of an empty string.
            if (String.IsNullOrEmpty(ret))
                ret = EgyediParameterezesSQLSelectParameterek.SZallitoLevelSignalNelkul;
            XmlDocument xd = strproc.StrToXmlDocument(ret);
            // The path is anchored at the root, so the element is found only directly under a root
            // named parameterek.
            XmlNode xn = xd.SelectSingleNode("/parameterek/eszamlaemail");

            // Example: a param of <parameterek><eszamlaemail>x</eszamlaemail></parameterek>
            // returns x. A document with a parameterek root but no eszamlaemail child returns an
            // empty string.
            if (xn != null)
            {
                ret = xn.InnerText;
            }
            else
            {
                ret = String.Empty;
            }
            return ret;
        }

        /// <summary>
        /// Returns the same address as the overload above, but reads param straight from
        /// wkdc.partner. It saves no pending changes first and fills no partner object. An unknown
        /// id leaves ret empty, so the default XML is parsed instead. Errors are not caught here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string EgyPartnerESzamlaidkiolvas(int id)
        {
            var ret = String.Empty;

            var searchString = from a in wkdc.partner
                               where (a.partnerid == id)
                               select a;
            // If more than one row has this id, the last param read wins.
            foreach (var d in searchString)
                ret = d.param;

            if (String.IsNullOrEmpty(ret))
                ret = EgyediParameterezesSQLSelectParameterek.SZallitoLevelSignalNelkul;
            XmlDocument xd = strproc.StrToXmlDocument(ret);
            XmlNode xn = xd.SelectSingleNode("/parameterek/eszamlaemail");

            if (xn != null)
            {
                ret = xn.InnerText;
            }
            else
            {
                ret = String.Empty;
            }
            return ret;
        }

        /// <summary>
        /// Stores eid as the eszamlaemail element in the partner's param XML. The current param, or
        /// the default when it is empty, is parsed, the element is updated or appended under the
        /// root, and the whole document is written back and saved. Any exception, including
        /// unparsable XML, returns false. An id with no partner row still returns true, because the
        /// write-back loop does nothing and SaveChanges runs anyway.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgyPartnerESzamlaidir(int id, string eid)
        {
            var ret = String.Empty;
            bool result = true;

            try
            {
                var searchString1 = from a in wkdc.partner
                                    where (a.partnerid == id)
                                    select a;
                foreach (var d in searchString1)
                    ret = d.param;

                if (String.IsNullOrEmpty(ret))
                    ret = EgyediParameterezesSQLSelectParameterek.SZallitoLevelSignalNelkul;
                XmlDocument xd = strproc.StrToXmlDocument(ret);
                XmlNode xn = xd.SelectSingleNode("/parameterek/eszamlaemail");

                if (xn != null)
                {
                    xn.InnerText = eid;
                }
                else
                {
                    // If the document has no parameterek root, xnp is null and AppendChild throws,
                    // which turns into false.
                    XmlNode xnp = xd.SelectSingleNode("/parameterek");
                    
                    // Example: a param of <parameterek><a>1</a></parameterek> with eid e becomes
                    // <parameterek><a>1</a><eszamlaemail>e</eszamlaemail></parameterek>.
                    XmlNode xnc = xd.CreateElement("eszamlaemail");
                    xnc.InnerText = eid;
                    xnp.AppendChild(xnc);
                }

                // The partner is queried again to get the entity whose param is assigned. That
                // entity is tracked by wkdc, so the SaveChanges below writes the new value.
                var searchString2 = from a in wkdc.partner
                                    where (a.partnerid == id)
                                    select a;
                foreach (var d in searchString2)
                {
                    // The whole document is written back, so other settings elements in param are
                    // kept.
                    d.param = xd.InnerXml;
                }

                // SaveChanges commits every pending change on wkdc, not only this param.
                wkdc.SaveChanges();
            }
            catch (Exception)
            {
                result = false;
            }            
            return result;
        }

        /// <summary>
        /// Az e-számla rendszer munkamenete a távnyomtatás paramétereiben tárolt felhasználóval.
        /// </summary>
        private bool E_szamlaSession(e_szamla esz, ref string error)
        {
            // The user name and password come from the Tavnyomtatasparameter returned by
            // GetTavnyomtatasparameter(null). If the session fails to start, it is not ended here
            // and error gets the service's last message. On success the caller holds an open
            // session and calls EndSession after its work.
            Tavnyomtatasparameter tnyparam = GetTavnyomtatasparameter(null);
            esz.username = tnyparam.e_usernev;
            esz.password = tnyparam.e_jelszo;
            if (esz.SessionStart()) return true;
            error = esz.LastErrorMessage;
            return false;
        }

        /// <summary>
        /// A partner e-számla azonosítóinak keresése a partner e-mail címe, neve és adószáma szerint;
        /// a talált cégek a partners listába kerülnek, hibánál a hibaszöveg az error-ba.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool E_partnerek_keres(int partnerid, ref List<TCompanyData> partners, out string error)
        {
            // error is cleared first. A false caused by a failed partner read therefore comes back
            // with an empty message, while a session or search failure carries the service's text.
            error = string.Empty;
            partner padat = new partner();
            if (!Egypartnerkiolvas(wkdc, partnerid, ref padat)) return false;
            e_szamla esz = new e_szamla();
            if (!E_szamlaSession(esz, ref error)) return false;
            // The name sent is nev1 and nev2 joined by a space and trimmed, so nev1 Alfa with an
            // empty nev2 gives Alfa. EndSession runs whether the search succeeded or not, but an
            // exception from the search leaves the session open.
            bool result = esz.EszamlaPartnerKeres(padat.email, (padat.nev1 + " " + padat.nev2).Trim(), padat.adoszam, ref partners);
            if (!result) error = esz.LastErrorMessage;
            esz.EndSession();
            return result;
        }

        /// <summary>
        /// A partner regisztrálása az e-számla rendszerben (név, e-mail, adószám); pid a kapott
        /// azonosító, hibánál a hibaszöveg az error-ba.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool E_partner_regisztral(int partnerid, ref string pid, ref string error)
        {
            // error is not cleared here, so after a failed partner read it keeps whatever the
            // caller passed in. pid is touched only by EgyPartnerRegisztral.
            partner padat = new partner();
            if (!Egypartnerkiolvas(wkdc, partnerid, ref padat)) return false;
            e_szamla esz = new e_szamla();
            if (!E_szamlaSession(esz, ref error)) return false;
            // The name is built the same way as in the search; the order here is name, e-mail,
            // then tax number.
            bool result = esz.EgyPartnerRegisztral((padat.nev1 + " " + padat.nev2).Trim(), padat.email, padat.adoszam, ref pid);
            if (!result) error = esz.LastErrorMessage;
            esz.EndSession();
            return result;
        }

        /// <summary>
        /// Returns up to take partners whose text fields contain every word of pnevlike, sorted by
        /// display name. Both sides are upper-cased, so the search ignores case. A null pnevlike is
        /// treated as empty. Any exception is swallowed and the list is returned as built so far,
        /// which is empty unless the failure came while it was being filled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<PartnerDisplay> PartnerPopupAdatok(string pnevlike, int take)
        {
            webkalmarEntities lwkdc = new webkalmarEntities(ConnString); List<PartnerDisplay> PartnerDisplays = new List<PartnerDisplay>();
            if (pnevlike == null)
                pnevlike = string.Empty;
            string[] tmp = pnevlike.Split(' ');
            object[] pnevparamters = new object[tmp.Length];

            try
            {
                // All partners are loaded into memory, and the filtering below runs in .NET, not
                // in SQL.
                List<partner> wkpartners = wkdc.partner.Select(wkp => wkp).ToList();

                // Splitting an empty string gives one empty word. Contains("") is always true, so
                // an empty search matches every partner. Double spaces add empty words that match
                // in the same way.
                string[] finds = pnevlike.ToUpper().Split(' ');
                // Every word must occur in at least one of nev1, nev2, vevofszam or szallitofszam.
                // Example: ALFA KFT matches nev1 Alfa Kft, or nev1 Alfa with vevofszam KFT1, but
                // not nev1 Alfa alone. Take runs before the sort, so with more matches than take
                // the first ones in load order are kept and only those are sorted. A take of 0 or
                // below gives an empty list.
                wkpartners = wkpartners.Where(p => {
                    bool iret = true;
                    foreach (var x in finds)
                    {
                        // A null in any of these four fields is treated as an empty string.
                        iret = iret && (((p.nev1 ?? string.Empty).ToUpper().Contains(x) || ((p.nev2 ?? string.Empty).ToUpper().Contains(x)) || (p.vevofszam ?? string.Empty).ToUpper().Contains(x) || (p.szallitofszam ?? string.Empty).ToUpper().Contains(x)) == true);
                    }
                    return iret;
                    }).Take(take).ToList();

                // The parts are trimmed before joining. nev1 "Alfa " with an empty nev2 sorts as
                // "Alfa".
                wkpartners = wkpartners.OrderBy(o => ((o.nev1 ?? string.Empty).Trim() + " " + (o.nev2 ?? string.Empty).Trim()).Trim()).ToList();
                
                
                foreach (var item in wkpartners)
                {
                    PartnerDisplay pdisp = new PartnerDisplay();
                    // The display name joins the untrimmed parts. nev1 Alfa with a trailing space
                    // and nev2 Beta shows two spaces in between, though it sorts as Alfa Beta.
                    pdisp.nev = (item.nev1 + " " + item.nev2).Trim();
                    pdisp.partnerid = item.partnerid;
                    PartnerDisplays.Add(pdisp);
                }

            }
            catch { }
            return PartnerDisplays;
        }
    }
}
