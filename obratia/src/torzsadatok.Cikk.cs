/*
 * Reads and writes product (termek), unit (kegyseg) and price (termekar) rows through
 * webkalmarEntities. The single-record reads fill a caller-owned ttermekadat or tkegysegadat by
 * reference. They take either the current row or the latest log row at or before a given time, and
 * all share the TermekAtmasol and KegysegAtmasol copiers. An id field left at 0 means nothing was
 * found. Product and unit writes call the termek_update and kegyseg_update store procedures and
 * return the int they place in their result_id output parameter, while price rows are saved by
 * TermekarUjModi. Most errors are caught and turned into false, 0 or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;

namespace obratia
{
    public partial class torzsadatok
    {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         public List<termekar> GetEladarAdatok(int kegysegid, int artipid)
        {
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
            List<termekar> gkik = new List<termekar>();
            // The query is deferred and runs when the foreach enumerates it. Rows come newest
            // validity start (ervkezd) first, so index 0 of the result holds the latest price of
            // that unit and price type.
            var adatok = _wkdc.termekar.Where(ar => ar.kegysegid == kegysegid && ar.artipid == artipid).OrderByDescending(ar => ar.ervkezd);

            {
                foreach (termekar r in adatok)
                {
                    // Each row is copied into a new termekar that _wkdc does not track. An edited
                    // copy passed to TermekarUjModi therefore takes the branch that writes its
                    // values onto the stored row.
                    termekar gk = new termekar 
                    {
                        artipid = r.artipid,
                        ervkezd = r.ervkezd,
                        eurarnetto = r.eurarnetto,
                        hufarnetto = r.hufarnetto,
                        kegysegid = r.kegysegid,
                        kruserid = r.kruserid,
                        modidate = r.modidate,
                        raktid = r.raktid,
                        termekarid = r.termekarid,
                        termekid = r.termekid,
                    };
                    gkik.Add(gk);

                }
            }

            // An empty list comes back when no price matches the unit and price type.
            return gkik;

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int TermekInsertUpdate(webkalmarEntities _wkdc, termek tmodiadat)
        {
            // The procedure writes the id into this output parameter, and the method returns that
            // value rather than the procedure's row count.
            ObjectParameter iresult = new ObjectParameter("result_id", 0);

            // Empty strings are sent as null so the procedure gets NULL instead of ''. Non-string
            // fields are passed through unchanged.
            int affected = _wkdc.termek_update(tmodiadat.termekid, ((string.IsNullOrEmpty(tmodiadat.kid1)) ? null : tmodiadat.kid1), ((string.IsNullOrEmpty(tmodiadat.kid2)) ? null : tmodiadat.kid2), ((string.IsNullOrEmpty(tmodiadat.nev)) ? null : tmodiadat.nev), tmodiadat.tipus, tmodiadat.megjelenik, tmodiadat.kifutas, ((string.IsNullOrEmpty(tmodiadat.besorolas1)) ? null : tmodiadat.besorolas1), ((string.IsNullOrEmpty(tmodiadat.besorolas2)) ? null : tmodiadat.besorolas2), tmodiadat.engpartner, tmodiadat.engpartcsoport, tmodiadat.engforg, ((string.IsNullOrEmpty(tmodiadat.megjegyzes)) ? null : tmodiadat.megjegyzes), tmodiadat.afakeybesz, tmodiadat.afakeyert, tmodiadat.kruserid, ((string.IsNullOrEmpty(tmodiadat.leiras)) ? null : tmodiadat.leiras), iresult);


            return Convert.ToInt32(iresult.Value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int KegysegInsertUpdate(webkalmarEntities _wkdc, kegyseg kmodiadat)
        {
            ObjectParameter iresult = new ObjectParameter("result_id", 0);

            // Only kid1 and knev get the empty-to-null mapping; the numeric and flag fields go
            // through as they are.
            _wkdc.kegyseg_update(kmodiadat.kegysegid, kmodiadat.termekid, ((string.IsNullOrEmpty(kmodiadat.kid1)) ? null : kmodiadat.kid1), ((string.IsNullOrEmpty(kmodiadat.knev)) ? null : kmodiadat.knev), kmodiadat.alap, kmodiadat.viszony, kmodiadat.nettotomeg, kmodiadat.bruttotomeg, kmodiadat.terfogat, kmodiadat.pack, kmodiadat.polc, kmodiadat.szortie, kmodiadat.megjelenik, kmodiadat.szortibiz, kmodiadat.kruserid, iresult);


            return Convert.ToInt32(iresult.Value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgyCikkAdatkiolvas(webkalmarEntities wkdcx, int termekid, ref ttermekadat adat)
        {
            // The method returns false only when the query throws, so a true result says nothing
            // about whether the product exists.
            try
            {
                // termekid 0 after the call means no product with that id was found.
                adat.termekid = 0;
                // With no match, only termekid is reset, and the other fields of adat keep
                // whatever values they had before the call.
                termek QDV = (from p in wkdcx.termek where p.termekid == termekid select p).FirstOrDefault();
                if (QDV != null) TermekAtmasol(QDV, ref adat);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The product as the log (termekn) held it at the given time; termekid stays 0 when the
        /// log has no row for it, and the caller then reads the master record.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgyCikkAdatkiolvasNaplobol(webkalmarEntities wkdcx, int termekid, ref ttermekadat adat, DateTime mikor)
        {
            // This is set before the try so adat.termekid is 0 even when the query throws.
            adat.termekid = 0;
            try
            {
                // The query is parameterised, and SqlQuery maps the log's columns onto termek
                // properties by name. Taking the top row under "modidate <= @mikor", newest first,
                // picks the last change made up to that moment. For example, with log rows at t1
                // and t3 and mikor at t2 between them, the t1 row is used.
                termek QDV = wkdcx.Database.SqlQuery<termek>(
                    "select top 1 * from termekn where termekid = @termekid and modidate <= @mikor order by modidate desc",
                    new System.Data.SqlClient.SqlParameter("@termekid", termekid), new System.Data.SqlClient.SqlParameter("@mikor", mikor)).FirstOrDefault();
                if (QDV != null) TermekAtmasol(QDV, ref adat);
            }
            catch
            {
            }
            // True is returned even after an exception, so callers must go by adat.termekid.
            return true;
        }

        /// <summary>
        /// Both the current read and the log read fill adat through this method. A field added to
        /// ttermekadat must also be copied here, or neither read will set it.
        /// </summary>
        private static void TermekAtmasol(termek QDV, ref ttermekadat adat)
        {
            adat.termekid = QDV.termekid;
            adat.kid1 = QDV.kid1;
            adat.kid2 = QDV.kid2;
            adat.nev = QDV.nev;
            adat.tipus = QDV.tipus;
            adat.megjelenik = QDV.megjelenik;
            adat.kifutas = QDV.kifutas;
            adat.besorolas1 = QDV.besorolas1;
            adat.besorolas2 = QDV.besorolas2;
            adat.engpartner = QDV.engpartner;
            adat.engpartcsoport = QDV.engpartcsoport;
            adat.engforg = QDV.engforg;
            adat.megjegyzes = QDV.megjegyzes;
            adat.leiras = QDV.leiras;
            adat.afakeybesz = QDV.afakeybesz;
            adat.afakeyert = QDV.afakeyert;
            adat.kruserid = QDV.kruserid;
            adat.param = QDV.param;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgyKegysegAdatkiolvas(webkalmarEntities wkdcx, int kegysegid, ref tkegysegadat adat)
        {
            try
            {
                // kegysegid 0 after the call means no unit with that id was found.
                adat.kegysegid = 0;
                kegyseg QDV = (from p in wkdcx.kegyseg where p.kegysegid == kegysegid select p).FirstOrDefault();
                if (QDV != null) KegysegAtmasol(QDV, ref adat);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The unit as the log (kegysegn) held it at the given time; kegysegid stays 0 when the
        /// log has no row for it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgyKegysegAdatkiolvasNaplobol(webkalmarEntities wkdcx, int kegysegid, ref tkegysegadat adat, DateTime mikor)
        {
            adat.kegysegid = 0;
            try
            {
                kegyseg QDV = wkdcx.Database.SqlQuery<kegyseg>(
                    "select top 1 * from kegysegn where kegysegid = @kegysegid and modidate <= @mikor order by modidate desc",
                    new System.Data.SqlClient.SqlParameter("@kegysegid", kegysegid), new System.Data.SqlClient.SqlParameter("@mikor", mikor)).FirstOrDefault();
                if (QDV != null) KegysegAtmasol(QDV, ref adat);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// This is shared by the two unit reads in the same way as TermekAtmasol. The measures are
        /// turned into double for tkegysegadat.
        /// </summary>
        private static void KegysegAtmasol(kegyseg QDV, ref tkegysegadat adat)
        {
            adat.termekid = QDV.termekid;
            adat.kegysegid = QDV.kegysegid;
            adat.kid1 = QDV.kid1;
            adat.knev = QDV.knev;
            adat.alap = QDV.alap;
            adat.viszony = Convert.ToDouble(QDV.viszony);
            // A null net weight becomes 0.
            adat.nettotomeg = Convert.ToDouble(QDV.nettotomeg ?? 0);
            adat.bruttotomeg = Convert.ToDouble(QDV.bruttotomeg);
            adat.terfogat = Convert.ToDouble(QDV.terfogat);
            adat.pack = Convert.ToDouble(QDV.pack);
            adat.polc = QDV.polc;
            adat.szortie = QDV.szortie;
            adat.megjelenik = QDV.megjelenik;
            adat.szortibiz = QDV.szortibiz;
            adat.kruserid = QDV.kruserid;
        }

        /// <summary>
        /// Net price of the unit in the price type valid on the date, through the store function
        /// ervenyes_ar; oszlop 0 gives the HUF price, 1 the EUR price. 0 when there is none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double ervenyes_ar(webkalmarEntities wkdcx, int kegysegid, int artipid, DateTime datum, int oszlop)
        {
            try
            {
                // oszlop is narrowed to short for the store function, and the netto of its first
                // row is taken.
                decimal? ar = (from p in wkdcx.ervenyes_ar(kegysegid, artipid, datum, (short)oszlop) select p.netto).FirstOrDefault();
                // Both "no row" and a null netto give 0, so a real zero price cannot be told apart
                // from a missing one.
                return Convert.ToDouble(ar ?? 0);
            }
            catch
            {
                // ervenyes_ar is called by a hidden name (EncodedStrings), so here it fails and
                // the answer is 0.
                return 0;
            }
        }

        /// <summary>
        /// Saves a changed product price; an unknown row (termekarid 0) is added. With no context
        /// given a context of its own is used. Returns the termekarid, or -1 on error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int TermekarUjModi(termekar adat, webkalmarEntities wkdcx)
        {
            // With no context passed in, a private one is created and disposed in the finally
            // block. A caller's context stays open, and its other pending changes are saved too.
            webkalmarEntities b = wkdcx ?? new webkalmarEntities(ConnString);
            try
            {
                // The modification time and user are always overwritten from the clock and the
                // current user, whatever the caller set.
                adat.modidate = DateTime.Now;
                adat.kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                // The stored row is looked up by termekarid; when none is found, adat is inserted
                // as a new row.
                termekar regi = (from p in b.termekar where p.termekarid == adat.termekarid select p).FirstOrDefault();
                if (regi == null)
                {
                    b.termekar.Add(adat);
                    // regi points at the added entity so the termekarid read after SaveChanges
                    // comes from it.
                    regi = adat;
                }
                else if (!ReferenceEquals(regi, adat))
                {
                    // The price form sends only keys and net prices; the validity and warehouse
                    // of the stored row stay.
                    regi.artipid = adat.artipid;
                    // When adat is itself the entity tracked by b, it is already changed in place
                    // and nothing is copied. Otherwise the listed fields are written onto the
                    // stored row.
                    regi.kegysegid = adat.kegysegid;
                    regi.termekid = adat.termekid;
                    regi.hufarnetto = adat.hufarnetto;
                    regi.eurarnetto = adat.eurarnetto;
                    regi.modidate = adat.modidate;
                    regi.kruserid = adat.kruserid;
                }
                // Any failure while saving is returned as -1.
                b.SaveChanges();
                return regi.termekarid;
            }
            catch
            {
                return -1;
            }
            finally
            {
                if (wkdcx == null) b.Dispose();
            }
        }
    }
}
