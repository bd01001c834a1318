/*
 * Builds display lists of partners and products for pickers and saves a user's ticked items for
 * each list. Partner rows are read through wkdc, filtered on megjelenik and, for the CRM list, on
 * partner group type via pcsop, then flattened into display objects with joined name and address
 * strings. Ticked state lives in the kivcikk and cs$partner tables, keyed by list code and the
 * current user's kruserid from prgvar.Aktuseradat. Reads mark each row with van 1 or 0, and the
 * write methods turn van back into rows inside one transaction, returning false on any exception
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace obratia
{
    public partial class torzsadatok
    {

        #region Torzsadatok keresés


        /// <summary>
        /// Visszaadja a partnerek megjelenítési listáját a CRM-hez, megjelenés, partnercsoport és rendezés szerint
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PartnerDisplay> GetAllPartnerDisplayCrmhez(short szur, short ord = 0, int pcsid = 0, List<PartnerDisplay> res = null)
        {
            webkalmarEntities db = new webkalmarEntities(ConnString);
            List<PartnerDisplay> partnerek;
            // When the caller passes res, that same list is filled and returned, and whatever it
            // held before is cleared further down.
            if (res == null)
            {
                partnerek = new List<PartnerDisplay>();
            }
            else
            {
                partnerek = res;
            }
            List<partner> lp;
            string sort = string.Empty;
            // pcsid 0 means no group filter; any other value keeps only partners that have a pcsop
            // row with that pcstipid.
            if (pcsid == 0)
            {
                // szur 1 keeps partners with megjelenik >= 1; any other value lists every partner.
                if (szur == 1)
                {
                    // ord 0 sorts by partnerid; any other value sorts by nev1, then nev2.
                    if (ord == 0)
                    {
                        lp = wkdc.partner.Where(i => i.megjelenik >= 1).OrderBy(i => i.partnerid).ToList();
                    }
                    else
                    {
                        lp = wkdc.partner.Where(i => i.megjelenik >= 1).OrderBy(i => i.nev1).ThenBy(i => i.nev2).ToList();
                    }


                }
                else
                {

                    if (ord == 0)
                    {
                        lp = wkdc.partner.OrderBy(i => i.partnerid).ToList();
                    }
                    else
                    {

                        lp = wkdc.partner.OrderBy(i => i.nev1).ThenBy(i => i.nev2).ToList();
                    }
                }
            }
            else
            {

                if (szur == 1)
                {
                    if (ord == 0)
                    {
                        // The cross join of partner and pcsop, filtered on equal partnerid, acts
                        // as an inner join, so a partner with several pcsop rows of this pcstipid
                        // appears once per such row.
                        lp = wkdc.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop }).Where(q => q.c.megjelenik >= 1 && q.c.partnerid == q.pcsop.partnerid && q.pcsop.pcstipid == pcsid).OrderBy(q => q.c.partnerid).Select(q => q.c).ToList();
                    }
                    else
                    {

                        lp = wkdc.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop }).Where(q => q.c.megjelenik >= 1 && q.c.partnerid == q.pcsop.partnerid && q.pcsop.pcstipid == pcsid).OrderBy(q => q.c.nev1).ThenBy(q => q.c.nev2).Select(q => q.c).ToList();
                    }
                }
                else
                {
                    if (ord == 0)
                    {
                        lp = wkdc.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop }).Where(q => q.c.partnerid == q.pcsop.partnerid && q.pcsop.pcstipid == pcsid).OrderBy(q => q.c.partnerid).Select(q => q.c).ToList();
                    }
                    else
                    {

                        lp = wkdc.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop }).Where(q => q.c.partnerid == q.pcsop.partnerid && q.pcsop.pcstipid == pcsid).OrderBy(q => q.c.nev1).ThenBy(q => q.c.nev2).Select(q => q.c).ToList();
                    }

                }
            }

            // The clear runs only after the query has succeeded, so a failing query leaves a
            // passed-in list untouched.
            partnerek.Clear();



            foreach (partner p in lp)
            {
                PartnerDisplay pc = new PartnerDisplay();
                // A null part concatenates as empty, so nev1 "Kft" with nev2 null gives "Kft " and
                // the trim below makes it "Kft".
                pc.nev = p.nev1 + " " + p.nev2;
                pc.nev = pc.nev.Trim();
                pc.partnerid = p.partnerid;
                // Address parts are joined with single spaces and empty parts are skipped; orszag
                // empty with irsz "1111" and telepules "Pécs" gives " 1111 Pécs", and the trim
                // removes the leading space.
                pc.cim = string.IsNullOrEmpty(p.orszag) ? "" : p.orszag;
                pc.cim += string.IsNullOrEmpty(p.irsz) ? "" : " " + p.irsz;
                pc.cim += string.IsNullOrEmpty(p.telepules) ? "" : " " + p.telepules;
                pc.cim += string.IsNullOrEmpty(p.utca) ? "" : " " + p.utca;
                pc.cim += string.IsNullOrEmpty(p.hazszam) ? "" : " " + p.hazszam;
                pc.cim += string.IsNullOrEmpty(p.epulet) ? "" : " " + p.epulet;
                pc.cim += string.IsNullOrEmpty(p.lepcsohaz) ? "" : " " + p.lepcsohaz;
                pc.cim += string.IsNullOrEmpty(p.emelet) ? "" : " " + p.emelet;
                pc.cim += string.IsNullOrEmpty(p.ajto) ? "" : " " + p.ajto;
                pc.cim = pc.cim.Trim();

                // Tax number, EU tax number and fax are added with labels, each only when present,
                // so a partner with only a fax gets "fax:..." after trimming.
                pc.egyeb =  string.IsNullOrEmpty(p.adoszam) ? "" : "Adószám:"+ p.adoszam;
                pc.egyeb += string.IsNullOrEmpty(p.euadoszam) ? "" : " EU adószám:"+ p.euadoszam;
                pc.egyeb += string.IsNullOrEmpty(p.fax) ? "" : " fax:"+ p.fax;
                pc.egyeb = string.IsNullOrEmpty(pc.egyeb) ? "" : pc.egyeb.Trim();

                pc.hasznalt = Convert.ToInt16(p.hasznalt);
                partnerek.Add(pc);
            }

            return partnerek;
        }




        #endregion

        /// <summary>
        /// The partner list for pickers; the same list as the CRM one.
        /// </summary>
        public List<PartnerDisplay> GetAllPartnerDisplay(short szur, short ord, int pcsid)
        {
            // No res list is passed, so each call returns a new list.
            return GetAllPartnerDisplayCrmhez(szur, ord, pcsid);
        }

        // A listához kijelölt cikkek (kivcikk: listakod, kruserid, termekid) a bejelentkezett felhasználónak.
        private const string KIVCIKKSQL = "SELECT termekid FROM kivcikk WHERE listakod = @p0 AND kruserid = @p1";

        /// <summary>
        /// A cikkek a lista kijelöléséhez: van = 1, ha a cikk a felhasználó listájára ki van jelölve.
        /// mind 0 esetén csak a megjelenő cikkek; rendez: 0 név, 1 termékkód, 2 kód 1, 3 kód 2.
        /// </summary>
        public List<CikkKijelolDisplay> GetAllCikkKijelolDisplay(short mind, short rendez, int listakod)
        {
            // The logged-in user's id scopes both the ticked set read here and the rows written
            // back, so ticks round-trip only for the same user.
            int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            // The hash set gives a constant-time lookup per product and collapses duplicate
            // kivcikk rows.
            HashSet<int> kijelolt = new HashSet<int>(wkdc.Database.SqlQuery<int>(KIVCIKKSQL, listakod, kruserid));
            IQueryable<termek> q = wkdc.termek;
            // mind 0 keeps displayed products only; any other value lists all of them.
            if (mind == 0) q = q.Where(t => t.megjelenik >= 1);
            // The ordering is applied in the database query, and rendez values other than 1, 2 and
            // 3 fall back to name order.
            switch (rendez)
            {
                case 1: q = q.OrderBy(t => t.termekid); break;
                case 2: q = q.OrderBy(t => t.kid1); break;
                case 3: q = q.OrderBy(t => t.kid2); break;
                default: q = q.OrderBy(t => t.nev); break;
            }
            // The query is materialised first, so the lookup in the in-memory set runs per row in
            // memory rather than in SQL.
            return q.ToList().Select(t => new CikkKijelolDisplay
            {
                termekid = t.termekid,
                nev = t.nev,
                kid1 = t.kid1,
                kid2 = t.kid2,
                van = kijelolt.Contains(t.termekid) ? 1 : 0
            }).ToList();
        }

        /// <summary>
        /// A kijelölés mentése: a li cikkeinek kijelölése a felhasználó listáján egy tranzakcióban
        /// (a li-ben nem szereplő cikkeké marad).
        /// </summary>
        public bool CikkKijelolJogokWrite(List<CikkKijelolDisplay> li, int listakod)
        {
            int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            try
            {
                using (var tr = wkdc.Database.BeginTransaction())
                {
                    // A delete followed by an optional insert sets each listed product to exactly
                    // one row or none, however often it was saved. Products absent from li keep
                    // their rows; with li holding 5 (van 1) and 7 (van 0), 5 ends with one row, 7
                    // with none, and an existing 9 stays.
                    foreach (CikkKijelolDisplay c in li)
                    {
                        wkdc.Database.ExecuteSqlCommand("DELETE FROM kivcikk WHERE listakod = @p0 AND kruserid = @p1 AND termekid = @p2", listakod, kruserid, c.termekid);
                        // Only van exactly 1 counts as ticked; any other value just removes the
                        // row.
                        if (c.van == 1)
                            wkdc.Database.ExecuteSqlCommand("INSERT INTO kivcikk (listakod, kruserid, termekid) VALUES (@p0, @p1, @p2)", listakod, kruserid, c.termekid);
                    }
                    // Without this commit, disposing the transaction rolls back every delete and
                    // insert, which is also what happens when a command throws before this point.
                    tr.Commit();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Partners for the partner selector of the lists (partnerkijelolPopup): van is 1 for the
        /// partners the user has ticked for this list (cs$partner rows of listakod and the user).
        /// mind 1 lists every partner, 0 only the displayed ones; rendez 0 by name, 1 by id, 2 by
        /// address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PartnerKijelolDisplay> GetAllPartnerKijelolDisplay(short mind, short rendez, int listakod)
        {
            int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            // Contains on this list is a linear scan, so marking costs partners times ticked rows.
            List<int> kijelolt = wkdc.Database.SqlQuery<int>("SELECT Id FROM cs$partner WHERE Lista = @p0 AND kruser = @p1", listakod, kruserid).ToList();
            // mind 1 lists every partner; any other value keeps those with megjelenik >= 1. The
            // filter runs in the database, and the projection runs in memory after ToList.
            List<PartnerKijelolDisplay> li = (from p in wkdc.partner
                                              where mind == 1 || p.megjelenik >= 1
                                              select p).ToList().Select(p => new PartnerKijelolDisplay
                                              {
                                                  // The address uses only four fields, and only its
                                                  // ends are trimmed, so irsz "1111", telepules null,
                                                  // utca "Fő utca" and hazszam "2" give "1111  Fő utca
                                                  // 2" with a double space inside.
                                                  partnerid = p.partnerid,
                                                  nev = string.Format("{0} {1}", p.nev1, p.nev2).Trim(),
                                                  cim = string.Format("{0} {1} {2} {3}", p.irsz, p.telepules, p.utca, p.hazszam).Trim(),
                                                  van = kijelolt.Contains(p.partnerid) ? 1 : 0
                                              }).ToList();
            // Sorting happens in memory on the built strings, so rendez 2 orders by the address
            // string, which starts with irsz; other values besides 1 sort by name.
            switch (rendez)
            {
                case 1: return li.OrderBy(x => x.partnerid).ToList();
                case 2: return li.OrderBy(x => x.cim).ToList();
                default: return li.OrderBy(x => x.nev).ToList();
            }
        }

        /// <summary>
        /// Stores the ticked partners of the list for the user: the user's earlier cs$partner rows
        /// of listakod are replaced by the ticked ones of li.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PartnerKijelolJogokWrite(List<PartnerKijelolDisplay> li, int listakod)
        {
            int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            try
            {
                using (System.Data.Entity.DbContextTransaction tr = wkdc.Database.BeginTransaction())
                {
                    // All of the user's rows for this list are removed first, so the ticked
                    // entries of li fully replace the stored set, and an li with nothing ticked
                    // clears it.
                    wkdc.Database.ExecuteSqlCommand("DELETE FROM cs$partner WHERE Lista = @p0 AND kruser = @p1", listakod, kruserid);
                    foreach (PartnerKijelolDisplay p in li.Where(x => x.van == 1))
                        wkdc.Database.ExecuteSqlCommand("INSERT INTO cs$partner (Id, Lista, kruser) VALUES (@p0, @p1, @p2)", p.partnerid, listakod, kruserid);
                    // If any insert throws, disposal rolls back the delete as well, so the earlier
                    // ticks survive and false is returned.
                    tr.Commit();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
