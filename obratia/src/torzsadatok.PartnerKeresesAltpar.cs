/*
 * Partner lookups and company default settings for the master-data screens. PartnerekKeresAdoszam
 * and PartnerekKeresHasonlo find partners by tax-number prefix or by fuzzy name similarity. They
 * use the caller's entity context, or the shared wkdc context when none is passed. Irszamexit
 * fills a town box from an existing partner with the same postcode. The default settings live in
 * the krparam row with ev 0. The GetAltparxml methods read that XML, and AltparModi merges new
 * values into it through XmlCompare before saving. GetAltparDisplay gathers every lookup list the
 * settings form needs, each with a "-----" entry in front.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Serialization;
using WordsMatching;
using navxml;
using System.Security;
using System.Xml.Schema;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Drawing.Imaging;
using ixsabex;
using obratia.Properties;

#endregion

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Partnereket kiaad adószám alapján
        /// </summary>
        /// <param name="adoszam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<partner> PartnerekKeresAdoszam(webkalmarEntities _wkdcx, string adoszam)
        {
            // A null context falls back to the shared wkdc context.
            webkalmarEntities b = _wkdcx == null ? wkdc : _wkdcx;
            List<partner> s = new List<partner>();
            // A null tax number returns an empty list without touching the database.
            if (adoszam == null) return s;
            try
            {
                // Only the first eight characters, or fewer if the string is shorter, are used as
                // a prefix. So "12345678-2-41" matches every partner whose tax number starts with
                // "12345678", whatever its suffix.
                string has = adoszam.Substring(0, Math.Min(adoszam.Length, 8));
                // ToList runs the query once, so the copy loop below works on rows already in
                // memory.
                var t = b.partner.Where(p => p.adoszam.StartsWith(has)).ToList();
                foreach (var q in t)
                {
                    // Each match is copied into a newly constructed partner instead of returning
                    // the loaded row. Every string field that is null becomes string.Empty, while
                    // ids, flags and other non-string fields are copied unchanged.
                    partner r = new partner();
                    r.partnerid = q.partnerid;
                    r.pidregi = q.pidregi;
                    r.nev1 = q.nev1 == null ? string.Empty : q.nev1;
                    r.nev2 = q.nev2 == null ? string.Empty : q.nev2;
                    r.orszag = q.orszag == null ? string.Empty : q.orszag;
                    r.irsz = q.irsz == null ? string.Empty : q.irsz;
                    r.telepules = q.telepules == null ? string.Empty : q.telepules;
                    r.utca = q.utca == null ? string.Empty : q.utca;
                    r.megjegyzes = q.megjegyzes == null ? string.Empty : q.megjegyzes;
                    r.vevofszam = q.vevofszam == null ? string.Empty : q.vevofszam;
                    r.szallitofszam = q.szallitofszam == null ? string.Empty : q.szallitofszam;
                    r.engtermek = q.engtermek;
                    r.engforg = q.engforg;
                    r.engpartcsoport = q.engpartcsoport;
                    r.megjelenik = q.megjelenik;
                    r.fizmodtip = q.fizmodtip;
                    r.csodjelzo = q.csodjelzo;
                    r.csjelzoindok = q.csjelzoindok == null ? string.Empty : q.csjelzoindok;
                    r.ugyintezo = q.ugyintezo == null ? string.Empty : q.ugyintezo;
                    r.telefon = q.telefon == null ? string.Empty : q.telefon;
                    r.fax = q.fax == null ? string.Empty : q.fax;
                    r.email = q.email == null ? string.Empty : q.email;
                    r.adoszam = q.adoszam == null ? string.Empty : q.adoszam;
                    r.euadoszam = q.euadoszam == null ? string.Empty : q.euadoszam;
                    r.bankszam = q.bankszam == null ? string.Empty : q.bankszam;
                    r.artipid = q.artipid;
                    r.atutalasnap = q.atutalasnap;
                    r.kruserid = q.kruserid;
                    r.hasznalt = q.hasznalt;
                    r.kulsoid = q.kulsoid;
                    r.kozterjell = q.kozterjell == null ? string.Empty : q.kozterjell;
                    r.hazszam = q.hazszam == null ? string.Empty : q.hazszam;
                    r.epulet = q.epulet == null ? string.Empty : q.epulet;
                    r.lepcsohaz = q.lepcsohaz == null ? string.Empty : q.lepcsohaz;
                    r.emelet = q.emelet == null ? string.Empty : q.emelet;
                    r.ajto = q.ajto == null ? string.Empty : q.ajto;
                    r.engi = q.engi;
                    r.jovengszam = q.jovengszam == null ? string.Empty : q.jovengszam;
                    r.mukengszam = q.mukengszam == null ? string.Empty : q.mukengszam;
                    r.idegenid = q.idegenid;
                    r.param = q.param;
                    s.Add(r);
                }
            }
            catch
            {
            }
            // Any exception during the query or the copy is swallowed, and the partners collected
            // so far are returned.
            return s;
        }

        /// <summary>
        /// Partnereket keresi adatok hasonlóság alapján
        /// </summary>
        /// <param name="_wkdcx"></param>
        /// <param name="nev1"></param>
        /// <param name="nev2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PartnerDisplay> PartnerekKeresHasonlo(webkalmarEntities _wkdcx, string nev1, string nev2)
        {
            // A null context falls back to the shared wkdc context.
            webkalmarEntities b = _wkdcx == null ? wkdc : _wkdcx;
            List<PartnerDisplay> s = new List<PartnerDisplay>();
            try
            {
                // The whole partner table is loaded, because the similarity score is computed in
                // memory for every row.
                var x = b.partner.ToList();
                // Comparing text processing
                foreach (var o in x)
                {
                    // Compares the stored nev1 and nev2, joined with no separator, with the two
                    // arguments joined the same way.
                    MatchsMaker su = new MatchsMaker(o.nev1 + o.nev2, nev1 + nev2);
                    var sa = su.Score;
                    // The score is multiplied by 100 so that the threshold and the displayed text
                    // read as percentages.
                    float f = sa * 100f;
                    // An exact 100 becomes 99.9999 before the threshold test and the formatting.
                    // With the "0.##" format that still prints as "100".
                    if (f == 100) f = 99.9999f;
                    // Only partners scoring 80 or more are added; a score of exactly 80 counts.
                    if (f >= 80)
                    {
                        PartnerDisplay p = new PartnerDisplay();
                        // The name parts are joined with a space and trimmed, so an empty nev2
                        // leaves no trailing space.
                        p.nev = o.nev1 + " " + o.nev2;
                        p.nev = p.nev.Trim();
                        p.partnerid = o.partnerid;
                        // The address is built from the non-empty parts in this order: country,
                        // postcode, town, street, house number, building, stairwell, floor, door.
                        // Each part is prefixed with a space and the result is trimmed. With an
                        // empty country, "1111" and "Budapest", the result goes from " 1111
                        // Budapest" to "1111 Budapest".
                        p.cim = string.IsNullOrEmpty(o.orszag) ? "" : o.orszag;
                        p.cim += string.IsNullOrEmpty(o.irsz) ? "" : " " + o.irsz;
                        p.cim += string.IsNullOrEmpty(o.telepules) ? "" : " " + o.telepules;
                        p.cim += string.IsNullOrEmpty(o.utca) ? "" : " " + o.utca;

                        p.cim += string.IsNullOrEmpty(o.hazszam) ? "" : " " + o.hazszam;
                        p.cim += string.IsNullOrEmpty(o.epulet) ? "" : " " + o.epulet;
                        p.cim += string.IsNullOrEmpty(o.lepcsohaz) ? "" : " " + o.lepcsohaz;
                        p.cim += string.IsNullOrEmpty(o.emelet) ? "" : " " + o.emelet;
                        p.cim += string.IsNullOrEmpty(o.ajto) ? "" : " " + o.ajto;
                        p.cim = p.cim.Trim();

                        // Tax number, EU tax number, bank account, contact person, phone and fax
                        // are appended with labels, but only when present.
                        p.egyeb = string.IsNullOrEmpty(o.adoszam) ? "" : "Ad.Sz.: " + o.adoszam;
                        p.egyeb += string.IsNullOrEmpty(o.euadoszam) ? "" : " EU-ad.Sz.: " + o.euadoszam;
                        p.egyeb += string.IsNullOrEmpty(o.bankszam) ? "" : " Bank: " + o.bankszam;
                        p.egyeb += string.IsNullOrEmpty(o.ugyintezo) ? "" : " Ügyintéző: " + o.ugyintezo;
                        p.egyeb += string.IsNullOrEmpty(o.telefon) ? "" : " Tel: " + o.telefon;
                        p.egyeb += string.IsNullOrEmpty(o.fax) ? "" : " Fax: " + o.fax;
                        p.egyeb = p.egyeb.Trim();

                        p.hasznalt = Convert.ToInt16(o.hasznalt);
                        // A null megjelenik counts as active, because the lifted comparison null
                        // != 0 is true.
                        p.aktiv = (o.megjelenik == null ? null : o.megjelenik) != 0;
                        // The similarity goes at the end with at most two decimals; 85.5 gives
                        // "Hasonlóság: 85.5%". Trim removes the leading space when egyeb was
                        // empty.
                        p.egyeb = (p.egyeb + " " + string.Format("Hasonlóság: {0:0.##}%", f)).Trim();
                        s.Add(p);
                    }
                }
            }
            catch
            {
            }
            // Errors are swallowed and the matches found up to that point are returned.
            return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Getadoszam(int pid)
        {
            // Opens its own short-lived context from ConnString rather than using the shared one;
            // the local name hides the field.
            using (webkalmarEntities wkdc = new webkalmarEntities(ConnString))
            {
                // A missing partner and a null tax number both yield string.Empty.
                return (wkdc.partner.FirstOrDefault(p => p.partnerid == pid) ?? new partner()).adoszam ?? string.Empty;
            }
        }

        /// <summary>
        /// Partner irányítószám exitje, település kitöltése ha nem tele azzal
        /// </summary>
        /// <param name="telepules"></param>
        /// <param name="irsz"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Irszamexit(System.Windows.Controls.TextBox telepules, string irsz)
        {
            // Acts only when the town box is empty and the postcode is not blank, so text the user
            // typed is never overwritten.
            if (string.IsNullOrEmpty(telepules.Text) && !string.IsNullOrWhiteSpace(irsz))
            {
                // A postcode beginning with "R" sets the town to "Külföld" with no database
                // lookup.
                if (obratiacommon.StringExtensions.SafeSubstring(irsz, 0, 1) == "R")
                {
                    telepules.Text = "Külföld";
                    return;
                }
                // The town is taken from the first partner with exactly the same postcode; with no
                // match the box stays as it is.
                partner s = wkdc.partner.FirstOrDefault(p => p.irsz == irsz);
                if (s != null) telepules.Text = s.telepules ?? string.Empty;
            }
        }

        /// <summary>
        /// Alapértelmezett xml beállítások lekérése a példányhoz
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetAltparxml()
        {
            // The krparam row with ev 0 holds the default settings.
            string s = string.Empty;
            List<krparam> t = new List<krparam>();
            t = wkdc.krparam.Where(p => p.ev == 0).ToList();
            if (t.Count() > 0)
            {
                // Unlike GetAltparxml_felad, an existing row is returned as stored, even when its
                // param is empty.
                s = t[0].param;
            }
            else
            {
                // Without such a row the built-in paramxml resource is used.
                s = Resources.paramxml;
            }
            return s;
        }

        /// <summary>
        /// Alapértelmezett xml beállítások lekérése
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetAltparxml(webkalmarEntities wkdcx)
        {
            // Same lookup against the caller's context, with no fallback to wkdc, so wkdcx must
            // not be null.
            string s = string.Empty;
            List<krparam> t = new List<krparam>();
            t = wkdcx.krparam.Where(p => p.ev == 0).ToList();
            if (t.Count() > 0)
            {
                s = t[0].param;
            }
            else
            {
                s = Resources.paramxml;
            }
            return s;
        }

        /// <summary>
        /// Adatlap display adatok
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AltparDisplay GetAltparDisplay()
        {
            // Each lookup list gets a "-----" placeholder with id 0 at index 0, so the form can
            // offer a "none" choice.
            AltparDisplay d = new AltparDisplay();
            d.bankok = GetAllBanktip();
            banktipdispl d_ = new banktipdispl();
            d_.displ = "-----";
            d_.dt.bankid = 0;
            d.bankok.Insert(0, d_);

            d.afak = GetAllAfatipus();
            afatipusok afatip_ = new afatipusok();
            afatip_.afatipus_nev = "-----";
            afatip_.afatipusid = 0;
            d.afak.Insert(0, afatip_);

            d.artip = GetAllArtipusCsakelad();
            artip artip_ = new artip();
            artip_.artipnev = "-----";
            artip_.artipid = 0;
            d.artip.Insert(0, artip_);

            d.pcs = GetAllPartnercsoport();

            pcsoptip pcs = new pcsoptip();
            pcs.pcsnev = "-----";
            pcs.pcstipid = 0;
            d.pcs.Insert(0, pcs);

            d.fz = GetAllFizmod();
            fizmoddispl fd = new fizmoddispl();
            fd.bnev = "-----";
            // Makes sure the placeholder has a fizmod object before its id is set.
            if (fd.fz == null) fd.fz = new fizmod();
            fd.fz.fizmodid = 0;
            d.fz.Insert(0, fd);

            d.Altpar = GetAltparxml();
            // The vallalat_torzsoptips setting is read as comma-separated type ids. "3, 7" marks
            // types 3 and 7 as selected.
            string[] tcsoptips = obratiacommon.strproc.FindStringParam(d.Altpar, "vallalat_torzsoptips", "").Split(',');
            foreach (var t1 in wkdc.tcsoptip.OrderBy(p => p.tcsnev).ToList())
            {
                Listboxtcsoptip tcsd = new Listboxtcsoptip();
                tcsd.tcsnev = t1.tcsnev;
                tcsd.tcstipid = t1.tcstipid;
                // Each trimmed entry is converted to an int and compared with this type's id. Any
                // single match sets the check flag.
                foreach (var t2 in tcsoptips)
                {
                    int tcsid = obratiacommon.StringExtensions.StrToIntDef(t2.Trim(), 0);
                    if (t1.tcstipid == tcsid) tcsd.b = true;
                }
                d.txsoptip.Add(tcsd);
            }
            // A separate query gives the plain type list for the selector, which is independent of
            // the checklist built above.
            d.tcsoptip = wkdc.tcsoptip.OrderBy(p => p.tcsnev).ToList();
            tcsoptip _tcs = new tcsoptip();
            _tcs.tcsnev = "-----";
            _tcs.tcstipid = 0;
            d.tcsoptip.Insert(0, _tcs);

            d.raktarak = wkdc.raktar.OrderBy(p => p.raktarnev).ToList();
            raktar _rak = new raktar();
            _rak.raktarnev = "-----";
            // The warehouse placeholder uses an empty string id, because raktid is a string.
            _rak.raktid = string.Empty;
            d.raktarak.Insert(0, _rak);

            return d;
        }

        /// <summary>
        /// Param xml compare
        /// </summary>
        /// <param name="orig"></param>
        /// <param name="uj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string XmlCompare(string orig, string uj)
        {
            // Starting from orig means a parse failure returns the original XML unchanged.
            string s = orig;
            XmlDocument a = new XmlDocument();
            XmlDocument b = new XmlDocument();
            try
            {
                a.Load(new StringReader(orig));
                b.Load(new StringReader(uj));
                // Every direct child of /kalmar in the new XML is copied onto the original. An
                // element with the same name gets the new text, a missing one is appended, and
                // elements only in the original are kept. Merging <b>5</b><c>6</c> into
                // <a>1</a><b>2</b> gives <a>1</a><b>5</b><c>6</c>.
                XmlNodeList xl = b.SelectNodes("/kalmar/*");
                XmlNode masml = a.SelectSingleNode("/kalmar");
                string elname = string.Empty;
                string elvalue = string.Empty;
                foreach (XmlNode xt in xl)
                {
                    elname = xt.Name;
                    elvalue = xt.InnerText;
                    // SelectSingleNode takes the first element with the name. Only InnerText is
                    // copied, so nested markup from the new element arrives as text.
                    XmlNode masclone = a.SelectSingleNode("/kalmar/" + elname);
                    if (masclone == null)
                    {
                        XmlNode xm = a.CreateElement(elname);
                        xm.InnerText = elvalue;
                        masml.AppendChild(xm);
                    }
                    else
                    {
                        masclone.InnerText = elvalue;
                    }
                }
                // The merged document is returned as a string; saving it is left to the caller.
                s = a.InnerXml;
            }
            catch
            {
            }
            return s;
        }

        /// <summary>
        /// Alapértelmezett beállítások módosítása
        /// </summary>
        /// <param name="adat"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AltparModi(krparam adat)
        {
            string s = string.Empty;
            try
            {
                // The query is not materialised, so Count and the loop each run it against the
                // database.
                var krp = wkdc.krparam.Where(p => p.ev == adat.ev);
                if (krp.Count() > 0)
                {
                    foreach (var k in krp)
                    {
                        // A stored row with an empty param is replaced outright; otherwise the new
                        // values are merged into it.
                        if (!string.IsNullOrEmpty(k.param))
                            s = XmlCompare(k.param, adat.param);
                        else
                            s = adat.param;
                        k.param = s;
                    }
                }
                else
                {
                    // When no row matches the given ev, the new row is inserted with ev forced to
                    // 0, making it the default row.
                    adat.ev = 0;
                    wkdc.krparam.Add(adat);
                    s = adat.param;
                }
                wkdc.SaveChanges();
            }
            catch
            {
                // On any error the result is an empty string. If the failure comes before
                // SaveChanges, nothing is saved.
                return string.Empty;
            }
            return s;
        }

        /// <summary>
        /// Alapértelmezett beállítások módosítása
        /// </summary>
        /// <param name="adat"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AltparModi(webkalmarEntities _wkdc, krparam adat)
        {
            string s = string.Empty;
            try
            {
                // Same as the other AltparModi, but every query and the save go through the
                // context passed in.
                var krp = _wkdc.krparam.Where(p => p.ev == adat.ev);
                if (krp.Count() > 0)
                {
                    foreach (var k in krp)
                    {
                        if (!string.IsNullOrEmpty(k.param))
                            s = XmlCompare(k.param, adat.param);
                        else
                            s = adat.param;
                        k.param = s;
                    }
                }
                else
                {
                    adat.ev = 0;
                    _wkdc.krparam.Add(adat);
                    s = adat.param;
                }
                _wkdc.SaveChanges();
            }
            catch
            {
                return string.Empty;
            }
            return s;
        }

        /// <summary>
        /// Alapértelmezett beállítások módosítása
        /// </summary>
        /// <param name="adat"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AltparModi_felad(krparam adat)
        {
            string s = string.Empty;
            try
            {
                var krp = wkdc.krparam.Where(p => p.ev == adat.ev);
                if (krp.Count() > 0)
                {
                    foreach (var k in krp)
                    {
                        // feladparam is overwritten as a whole, with no XML merge.
                        s = adat.feladparam;
                        k.feladparam = s;
                    }
                }
                else
                {
                    // As in AltparModi, a new row is always stored with ev 0.
                    adat.ev = 0;
                    wkdc.krparam.Add(adat);
                    s = adat.feladparam;
                }
                wkdc.SaveChanges();
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return s;
        }

        /// <summary>
        /// Alapértelmezett beállítások lekérése
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetAltparxml_felad()
        {
            string s = string.Empty;
            List<krparam> t = new List<krparam>();
            t = wkdc.krparam.Where(p => p.ev == 0).ToList();
            if (t.Count() > 0)
            {
                s = t[0].feladparam;
            }
            // The feladparam resource is used both when no ev 0 row exists and when that row's
            // feladparam is empty.
            if (string.IsNullOrEmpty(s))
            {
                s = Resources.feladparam;
            }
            return s;
        }
    }
}
