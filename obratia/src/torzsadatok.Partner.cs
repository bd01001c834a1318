/*
 * Handles partner master data for the torzsadatok class through an Entity Framework context,
 * mostly the shared wkdc field. It creates, modifies and deletes partners, partner groups, sites
 * and external customer-card codes, and it reads and writes a partner's mailing contact.
 * PartnerMuv, PartnerCsoportMuv, TelephelyMuv and VevokartyaMuv take a newormodi switch: 0
 * creates, 1 modifies and 2 deletes. On an exception these four return -1 or an empty string
 * instead of throwing. Writes that go through stored procedures read their status from an "err"
 * ObjectParameter, and empty strings are turned into null before they are sent. GetLevCim and
 * Egypartnerkiolvas fill in defaults, so callers get a blank object or empty strings instead of
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Sends a site to the telephely_update stored procedure, with every empty text field
        /// passed as null. The method returns the procedure's err output converted to int, not ret,
        /// and TelephelyMuv stores that value as the site id.
        /// </summary>
        int TelephelyInsertModi(webkalmarEntities _wkdc, telephely adat)
        {
            // err starts at 0, so a value is set before the procedure fills in its output.
            System.Data.Entity.Core.Objects.ObjectParameter err = new System.Data.Entity.Core.Objects.ObjectParameter("err", typeof(int));
            err.Value = 0;
            int ret = wkdc.telephely_update(adat.telephelyid, adat.partnerid,
                string.IsNullOrEmpty(adat.orszag) ? null : adat.orszag,
                string.IsNullOrEmpty(adat.telepules) ? null : adat.telepules,
                string.IsNullOrEmpty(adat.irsz) ? null : adat.irsz,
                string.IsNullOrEmpty(adat.utca) ? null : adat.utca,
                string.IsNullOrEmpty(adat.ugyintezo) ? null : adat.ugyintezo,
                string.IsNullOrEmpty(adat.telefon) ? null : adat.telefon,
                string.IsNullOrEmpty(adat.fax) ? null : adat.fax,
                string.IsNullOrEmpty(adat.email) ? null : adat.email,
                string.IsNullOrEmpty(adat.kozterjell) ? null : adat.kozterjell,
                string.IsNullOrEmpty(adat.hazszam) ? null : adat.hazszam,
                string.IsNullOrEmpty(adat.epulet) ? null : adat.epulet,
                string.IsNullOrEmpty(adat.lepcsohaz) ? null : adat.lepcsohaz,
                string.IsNullOrEmpty(adat.emelet) ? null : adat.emelet,
                string.IsNullOrEmpty(adat.ajto) ? null : adat.ajto,
                err);

            return Convert.ToInt32(err.Value);
        }

        /// <summary>
        /// Creates (0), modifies (1) or deletes (2) a partner. It then adds a primary group link
        /// for a new partner. It returns the partner id for 0 and 1, the stored procedure's err
        /// status for 2, and -1 on any exception.
        /// </summary>
        public int PartnerMuv(webkalmarEntities _wkdc, PartnerModiAdat adat, short newormodi)
        {
            System.Nullable<global::System.Int16> errret = 0;

            try
            {
                // A null context falls back to the shared wkdc field, so callers can pass null to
                // use the default context.
                if (_wkdc == null)
                    _wkdc = wkdc;
                if (newormodi == 0)
                {
                    // The id is zeroed before the call, so PartnerInsertModi gets 0 for a new row
                    // even if the caller left an old id in place. Its result then becomes the
                    // partner id.
                    adat.p.partnerid = 0;
                    adat.p.partnerid = PartnerInsertModi(_wkdc, adat.p);
                }
                if (newormodi == 1)
                {
                    // For a modify, the caller's existing id is passed through, and the result
                    // overwrites it.
                    adat.p.partnerid = PartnerInsertModi(_wkdc, adat.p);
                }
                if (newormodi == 2)
                {
                    System.Data.Entity.Core.Objects.ObjectParameter err = new System.Data.Entity.Core.Objects.ObjectParameter("err", typeof(int));
                    err.Value = 0;
                    _wkdc.partner_torol(adat.p.partnerid, err);
                    // errret keeps the delete status so it can be returned after SaveChanges.
                    errret = Convert.ToInt16(err.Value);
                }

                // Commits the tracked changes before the group link is built; the link reads
                // adat.p.partnerid, which was set above.
                _wkdc.SaveChanges();

                //csoportop (pcsoptip)
                if (adat.pcstipid != 0 && newormodi == 0)
                {
                    // Only a new partner with a nonzero pcstipid gets a link. The link is marked
                    // primary with prim = 1 and saved with its own SaveChanges.
                    pcsop pcsadat = new obratia.pcsop();
                    pcsadat.partnerid = adat.p.partnerid;
                    pcsadat.pcstipid = adat.pcstipid;
                    pcsadat.prim = 1;
                    _wkdc.pcsop.Add(pcsadat);
                    _wkdc.SaveChanges();
                }
                // For example, inserting a partner that gets id 57 returns 57, while a delete
                // returns whatever err the procedure reported.
                if (newormodi == 2)
                    return Convert.ToInt32(errret);
                else
                    return adat.p.partnerid;
            }
            catch (Exception)
            {
                // Any exception gives -1, including one thrown after the partner itself was saved,
                // so -1 does not prove that nothing was written.
                return -1;
            }
        }

        /// <summary>
        /// Passes the partner id, group id, primary flag and add flag to the pcsop_tool procedure.
        /// It returns true only when err comes back as exactly 1. There is no try/catch, so
        /// database exceptions reach the caller.
        /// </summary>
        public bool PartnerCsoportModi(int pid, int pcsid, short prim, short add)
        {
            short err = 0;
            // Unlike the other err parameters, this one is typed Int16, and its value is read back
            // with Convert.ToInt16.
            System.Data.Entity.Core.Objects.ObjectParameter errdb = new global::System.Data.Entity.Core.Objects.ObjectParameter("err", typeof(System.Int16));
            errdb.Value = err;
            wkdc.pcsop_tool(pid, pcsid, prim, add, errdb);
            return Convert.ToInt16(errdb.Value) == 1;
        }

        public List<pcsoptip> GetAllPartnercsoport()
        {
            List<pcsoptip> list = new List<pcsoptip>();
            // Replaces the empty list with every group, sorted by pcsnev.
            list = wkdc.pcsoptip.OrderBy(c => c.pcsnev).ToList();
            return list;
        }

        /// <summary>
        /// Creates, modifies or deletes a partner group type. It returns pcstipid for 0 and 1, the
        /// procedure's err for 2, and -1 on any exception.
        /// </summary>
        public int PartnerCsoportMuv(pcsoptip adat, short newormodi)
        {
            try
            {
                System.Nullable<global::System.Int16> errret = 0;

                if (newormodi == 0)
                {
                    // The entity is only marked for insertion here; the row is written by the
                    // SaveChanges below.
                    wkdc.pcsoptip.Add(adat);
                }

                if (newormodi == 1)
                {
                    // Copies five fields onto every row with the same pcstipid. If no row matches,
                    // nothing changes and the id is still returned.
                    foreach (pcsoptip itm in wkdc.pcsoptip.Where(c => c.pcstipid == adat.pcstipid))
                    {
                        itm.engforg = adat.engforg;
                        itm.engi = adat.engi;
                        itm.engpartner = adat.engpartner;
                        itm.engtermek = adat.engtermek;
                        itm.pcsnev = adat.pcsnev;
                    }
                }
                if (newormodi == 2)
                {
                    System.Data.Entity.Core.Objects.ObjectParameter err = new System.Data.Entity.Core.Objects.ObjectParameter("err", typeof(int));
                    err.Value = 0;
                    // The delete runs in the stored procedure, and its status comes back through
                    // err, not ret.
                    int ret = wkdc.pcsoptip_torol(adat.pcstipid, err);
                    errret = Convert.ToInt16(err.Value);
                }
                // One SaveChanges serves all three modes. For a new group, pcstipid is read after
                // this call, so a store-generated key would already be on the entity.
                wkdc.SaveChanges();
                if (newormodi == 2)
                    return Convert.ToInt32(errret);
                else
                    return adat.pcstipid;
            }
            catch
            {
                return -1;
            }
        }
        #region levelezési cím

        /// <summary>
        /// Looks up the partner's contact row with tipus 0. If there is none, it returns a new
        /// empty pkontakt, so the result is never null.
        /// </summary>
        public pkontakt GetLevCim(int partnerid)
        {
            var lev = wkdc.pkontakt.Where(c => c.partnerid == partnerid && c.tipus == 0).FirstOrDefault();
            if (lev == null)
                lev = new pkontakt();
            return lev;
        }

        /// <summary>
        /// Writes a contact through pkontakt_update, passing tipus, aktiv and param as they are and
        /// empty text fields as null. It returns true only when err equals 1. Exceptions are not
        /// caught here.
        /// </summary>
        public bool SetLevCim(pkontakt levcim)
        {
            System.Data.Entity.Core.Objects.ObjectParameter err = new System.Data.Entity.Core.Objects.ObjectParameter("err", typeof(int));
            err.Value = 0;
            wkdc.pkontakt_update(levcim.partnerid, levcim.tipus,
            string.IsNullOrEmpty(levcim.param) ? null : levcim.param,
            levcim.aktiv,
            string.IsNullOrEmpty(levcim.orszag) ? null : levcim.orszag,
            string.IsNullOrEmpty(levcim.telepules) ? null : levcim.telepules,
            string.IsNullOrEmpty(levcim.irsz) ? null : levcim.irsz,
            string.IsNullOrEmpty(levcim.utca) ? null : levcim.utca,
            string.IsNullOrEmpty(levcim.ugyintezo) ? null : levcim.ugyintezo,
                           string.IsNullOrEmpty(levcim.telefon) ? null : levcim.telefon,
            string.IsNullOrEmpty(levcim.fax) ? null : levcim.fax,
            string.IsNullOrEmpty(levcim.email) ? null : levcim.email,
            string.IsNullOrEmpty(levcim.kozterjell) ? null : levcim.kozterjell,
            string.IsNullOrEmpty(levcim.hazszam) ? null : levcim.hazszam,
            string.IsNullOrEmpty(levcim.epulet) ? null : levcim.epulet,
            string.IsNullOrEmpty(levcim.lepcsohaz) ? null : levcim.lepcsohaz,
            string.IsNullOrEmpty(levcim.emelet) ? null : levcim.emelet,
            string.IsNullOrEmpty(levcim.ajto) ? null : levcim.ajto,
            err);
            return Convert.ToInt16(err.Value) == 1;
        }

        #endregion

        #region telephely

        /// <summary>
        /// Creates, modifies or deletes a site. All three paths go through stored procedures, so
        /// this method never calls SaveChanges. It returns -1 on any exception.
        /// </summary>
        public int TelephelyMuv(telephely adat, short newormodi)
        {
            try
            {
                System.Nullable<global::System.Int16> errret = 0;

                if (newormodi == 0)
                {
                    // A zero id tells TelephelyInsertModi that this is a new site. Its return
                    // value, the err output, becomes telephelyid.
                    adat.telephelyid = 0;
                    adat.telephelyid = TelephelyInsertModi(wkdc, adat);
                }
                if (newormodi == 1)
                {
                    adat.telephelyid = TelephelyInsertModi(wkdc, adat);
                }
                if (newormodi == 2)
                {
                    System.Data.Entity.Core.Objects.ObjectParameter err = new System.Data.Entity.Core.Objects.ObjectParameter("err", typeof(int));
                    // Here err is not preset to 0, so its value depends entirely on what the
                    // procedure writes back.
                    int ret = wkdc.telephely_torol(adat.telephelyid, err);
                    errret = Convert.ToInt16(err.Value);
                }
                // For a delete the caller gets the procedure's status; otherwise it gets the id
                // that was stored above.
                if (newormodi == 2)
                    return Convert.ToInt32(errret);
                else
                    return adat.telephelyid;
            }
            catch
            {
                return -1;
            }
        }
         #endregion

        /// <summary>
        /// Creates, modifies or deletes an external card code for a partner and returns the
        /// resulting code. An empty string means either a duplicate on create or any exception.
        /// </summary>
        public string VevokartyaMuv(partnerkulsoid adat, short newormodi)
        {
            try
            {
                // Empty contact fields are stored as null, matching the other writes in this
                // class.
                adat.email = string.IsNullOrEmpty(adat.email) ? null : adat.email;
                adat.faxszam = string.IsNullOrEmpty(adat.faxszam) ? null : adat.faxszam;
                adat.szemely = string.IsNullOrEmpty(adat.szemely) ? null : adat.szemely;
                adat.telfonszam = string.IsNullOrEmpty(adat.telfonszam) ? null : adat.telfonszam;
                // Strips the fixed literal, which Egypartnerkiolvas also uses as the default
                // param. A null kulsoid throws here, and the catch returns an empty string.
                adat.kulsoid = adat.kulsoid.Replace("Fiatal, pálya nélküli arbitros", string.Empty);
                if (newormodi == 0)
                {
                    // A new code is accepted only if no row for any partner already has the same
                    // kulsoid.
                    if (wkdc.partnerkulsoid.Where(c => c.kulsoid == adat.kulsoid).Count() == 0)
                    {
                        string kulsoidtipus = GetAltparxml();
                        // KULSOID_EAN is read as an integer with a default of 0. Only the value 1
                        // turns on generated EAN codes; otherwise the caller's kulsoid is stored
                        // as given.
                        bool tipus = obratiacommon.strproc.FindIntegerParam(kulsoidtipus, "KULSOID_EAN", 0) == 1;
                        if (tipus)
                        {
                            //EAN-13-as készítés 
                            UPCEAN.TUPCEAN ean = new UPCEAN.TUPCEAN();
                            string maxmukengszam = string.Empty;

                            try
                            {
                                // Takes the highest existing code of this partner by string
                                // comparison. If the partner has no codes or the query fails, the
                                // string stays empty.
                                maxmukengszam = wkdc.partnerkulsoid.Where(c => c.partnerid == adat.partnerid).Select(c => c.kulsoid).Max().ToString();
                            }
                            catch
                            {
                            }
                            int szamlalo = 0;
                            // With no earlier code, the counter starts at 1. Otherwise the four
                            // characters at index 8 are parsed and incremented; for example "0007"
                            // gives 8. A code shorter than 12 characters makes Substring throw,
                            // and the method returns an empty string.
                            if (string.IsNullOrEmpty(maxmukengszam))
                                szamlalo = 1;
                            else
                                szamlalo = (obratiacommon.StringExtensions.StrToIntDef(maxmukengszam.Substring(8, 4), 1)) + 1;

                            // The input is the prefix (the EAN_ELOTAG setting beside KULSOID_EAN), then
                            // the partner id zero-padded to 5 digits, then the counter padded to 4. For
                            // example, partner 42 with counter 8 adds "00042" and "0008".
                            string beadatok = obratiacommon.strproc.FindStringParam(kulsoidtipus, "EAN_ELOTAG", string.Empty) + obratiacommon.StringExtensions.strzero(adat.partnerid.ToString(), 5) + obratiacommon.StringExtensions.strzero(szamlalo.ToString(), 4);
                            // EAN13 rewrites beadatok through ref, and the rewritten string
                            // becomes the stored code.
                            ean.EAN13(ref beadatok);
                            adat.kulsoid = beadatok;
                        }
                        // Reached whether or not a code was generated.
                        wkdc.partnerkulsoid.Add(adat);
                    }
                    else
                    {
                        // Blanking the code makes the method return an empty string, which tells
                        // the caller that nothing was inserted.
                        adat.kulsoid = string.Empty;
                    }

                }
                if (newormodi == 1)
                {
                    // Only the four contact fields change. Rows are matched on both partner and
                    // code, so the code itself cannot be changed this way.
                    foreach (partnerkulsoid itm in wkdc.partnerkulsoid.Where(c => c.partnerid == adat.partnerid && c.kulsoid == adat.kulsoid))
                    {
                        itm.email = adat.email;
                        itm.faxszam = adat.faxszam;
                        itm.szemely = adat.szemely;
                        itm.telfonszam = adat.telfonszam;
                    }
                }
                if (newormodi == 2)
                {
                    // Deletes every row that matches on both partner and code. If none matches,
                    // nothing is removed.
                    foreach (partnerkulsoid itm in wkdc.partnerkulsoid.Where(c => c.partnerid == adat.partnerid && c.kulsoid == adat.kulsoid))
                        wkdc.partnerkulsoid.Remove(itm);
                }
                // A single SaveChanges commits the add, update or remove chosen above.
                wkdc.SaveChanges();
                return adat.kulsoid;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fills the caller's partner object with the row whose id is partnerid. It returns false
        /// only when an exception occurs, for example when adat is null.
        /// </summary>
        public bool Egypartnerkiolvas(webkalmarEntities wkdcx, int partnerid, ref partner adat)
        {
            try
            {
                {
                    {

                        // Every field is reset first, so a missing partner leaves a blank record
                        // with partnerid 0. The method still returns true in that case, and
                        // callers must check partnerid to detect it.
                        adat.partnerid = 0;
                        IQueryable<partner> adat1 = wkdcx.partner.Where(c => c.partnerid == partnerid);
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
                        // param defaults to the fixed literal that VevokartyaMuv removes from
                        // codes, so a partner that is not found carries this value.
                        adat.param = @"Fiatal, pálya nélküli arbitros";
                        adat.csopadoszam = string.Empty;
                        // Null text columns become empty strings, but kulsoid, idegenid and param
                        // are copied as they are and can be null. A csopadoszam that is only
                        // whitespace becomes empty.
                        foreach (partner adat2 in adat1)
                        {
                            adat.partnerid = adat2.partnerid;
                            adat.pidregi = adat2.pidregi;
                            adat.nev1 = adat2.nev1 == null ? string.Empty : adat2.nev1;
                            adat.nev2 = adat2.nev2 == null ? string.Empty : adat2.nev2;
                            adat.orszag = adat2.orszag == null ? string.Empty : adat2.orszag;
                            adat.irsz = adat2.irsz == null ? string.Empty : adat2.irsz;
                            adat.telepules = adat2.telepules == null ? string.Empty : adat2.telepules;
                            adat.utca = adat2.utca == null ? string.Empty : adat2.utca;
                            adat.megjegyzes = adat2.megjegyzes == null ? string.Empty : adat2.megjegyzes;
                            adat.vevofszam = adat2.vevofszam == null ? string.Empty : adat2.vevofszam;
                            adat.szallitofszam = adat2.szallitofszam == null ? string.Empty : adat2.szallitofszam;
                            adat.engtermek = adat2.engtermek;
                            adat.engforg = adat2.engforg;
                            adat.engpartcsoport = adat2.engpartcsoport;
                            adat.megjelenik = adat2.megjelenik;
                            adat.fizmodtip = adat2.fizmodtip;
                            adat.csodjelzo = adat2.csodjelzo;
                            adat.csjelzoindok = adat2.csjelzoindok == null ? string.Empty : adat2.csjelzoindok;
                            adat.ugyintezo = adat2.ugyintezo == null ? string.Empty : adat2.ugyintezo;
                            adat.telefon = adat2.telefon == null ? string.Empty : adat2.telefon;
                            adat.fax = adat2.fax == null ? string.Empty : adat2.fax;
                            adat.email = adat2.email == null ? string.Empty : adat2.email;
                            adat.adoszam = adat2.adoszam == null ? string.Empty : adat2.adoszam;
                            adat.euadoszam = adat2.euadoszam == null ? string.Empty : adat2.euadoszam;
                            adat.bankszam = adat2.bankszam == null ? string.Empty : adat2.bankszam;
                            adat.artipid = adat2.artipid;
                            adat.atutalasnap = adat2.atutalasnap;
                            adat.kruserid = adat2.kruserid;
                            adat.hasznalt = adat2.hasznalt;
                            adat.kulsoid = adat2.kulsoid;

                            adat.kozterjell = adat2.kozterjell == null ? string.Empty : adat2.kozterjell;
                            adat.hazszam = adat2.hazszam == null ? string.Empty : adat2.hazszam;
                            adat.epulet = adat2.epulet == null ? string.Empty : adat2.epulet;
                            adat.lepcsohaz = adat2.lepcsohaz == null ? string.Empty : adat2.lepcsohaz;
                            adat.emelet = adat2.emelet == null ? string.Empty : adat2.emelet;
                            adat.ajto = adat2.ajto == null ? string.Empty : adat2.ajto;
                            adat.engi = adat2.engi;
                            adat.jovengszam = adat2.jovengszam == null ? string.Empty : adat2.jovengszam;
                            adat.mukengszam = adat2.mukengszam == null ? string.Empty : adat2.mukengszam;
                            adat.idegenid = adat2.idegenid;
                            adat.param = adat2.param;
                            adat.csopadoszam = string.IsNullOrWhiteSpace(adat2.csopadoszam) ? string.Empty : adat2.csopadoszam;

                        }
                        return true;
                    }
                }
            }
            catch
            {
                // Failures are swallowed here, so the caller only sees false and may be left with
                // a partly filled adat.
                return false;
            }
        }
    }
}
