/*
 * Maintains document types (biztip) and their numbering records (bizsorsz), one per type and year.
 * GetAllBiztip, through SelectSqlAllit, lists every type and flags the ones offered for a given
 * kind of entry. BiztipMuv adds, renames or deletes a type in its own transaction, and when it
 * adds one it also creates a numbering record for each existing year. Evnyitas opens a year,
 * either by copying the previous year's records or by creating defaults when no year exists yet.
 * The single-record readers and Bizsorszvisszair take the caller's context as a parameter, while
 * the other methods use the shared wkdc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;

using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Keeps SelectSqlAllit's order by biztipid and only changes van from a number into a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<tbiztipadat> GetAllBiztip(short fajta, bool junior)
        {
            var x = SelectSqlAllit(fajta, junior);
            List<tbiztipadat> b = new List<tbiztipadat>();
            foreach (var bt in x)
            {
                tbiztipadat t = new tbiztipadat();
                t.besorolas = bt.besorolas;
                t.bestip = bt.bestip;
                t.biztipid = bt.biztipid;
                t.idegennev = bt.idegennev;
                t.iranya = bt.iranya;
                t.mozog = bt.mozog;
                t.nev = bt.nev;
                // van comes as a number, and only 1 counts as true.
                t.van = (bt.van == 1);
                b.Add(t);
            }
            return b;
        }

        /// <summary>
        /// newormodi 0 adds the type, 1 renames it and 2 deletes it through a stored procedure. Any
        /// other value just saves and commits with no change. It uses its own context, so changes
        /// pending in wkdc are not written here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BiztipMuv(biztip adat, short newormodi)
        {
            var b = new webkalmarEntities(ConnString);
            System.Data.Entity.DbContextTransaction f = null;
            System.Nullable<short> fj = 0;

            try
            {
                // The connection is opened explicitly so that it stays open across both
                // SaveChanges calls and they run inside the one transaction; it is closed again in
                // finally.
                b.Database.Connection.Open();
                f = b.Database.BeginTransaction();
                if (newormodi == 0)
                {
                    b.biztip.Add(adat);
                }
                if (newormodi == 1)
                {
                    // Only nev is copied on rename; the other fields of adat are ignored.
                    var fuvarbaj = from cd in b.biztip
                                   where cd.biztipid == adat.biztipid
                                   select cd;
                    foreach (var fuvarb in fuvarbaj)
                    {
                        fuvarb.nev = adat.nev;
                    }
                }
                if (newormodi == 2)
                {
                    // The procedure writes its result into protatusz; the value is read only after
                    // the call returns.
                    var fuval = new ObjectParameter("protatusz", 0);
                    // The row is removed by the procedure, not through a tracked entity, so
                    // SaveChanges below has nothing to write for it.
                    b.biztip_torol(adat.biztipid, fuval);
                    fj = Convert.ToInt16(fuval.Value);
                }
                b.SaveChanges();

                // The new id is read back only after SaveChanges; a zero id means no key was
                // produced, and no numbering records are added.
                if (newormodi == 0 && adat.biztipid != 0)
                {
                    // The new type starts at number 1 in every year that already has numbering,
                    // with felad 0, one copy (peldany 1) and no texts.
                    var bst = from cd in b.bizsorsz
                              select new { ev = cd.ev, biztipid = adat.biztipid, bszam = 1, felad = 0, megj = null as string, kozlemeny = null as string, printdll= null as string, peldany = 1, betujel = null as string, prevagypost = null as string, printmetod = null as string  };
                    // Every column but ev is a constant, so Distinct leaves one row per existing
                    // year: rows for years 2023, 2023 and 2024 give two new numbering records.
                    bst=bst.Distinct();
                    // When no numbering records exist at all, this loop adds nothing; Evnyitas
                    // later creates records for every type.
                    foreach (var bstoo in bst)
                    {
                        // Convert.ToInt16 of a null string gives 0, so prevagypost and printmetod
                        // are stored as 0 here.
                        var bsstt = new bizsorsz()
                        {
                            ev=bstoo.ev
                            ,
                            biztipid=bstoo.biztipid
                            ,
                            bszam=bstoo.bszam
                            ,
                            felad=Convert.ToInt16( bstoo.felad)
                            ,
                            megj=bstoo.megj
                            ,
                            kozlemeny=bstoo.kozlemeny
                            ,
                            printdll=bstoo.printdll
                            ,
                            peldany=Convert.ToInt16( bstoo.peldany)
                            ,
                            betujel=bstoo.betujel
                            ,
                            prevagypost=Convert.ToInt16( bstoo.prevagypost)
                            ,
                            printmetod=Convert.ToInt16(bstoo.printmetod)
                        };
                        b.bizsorsz.Add(bsstt);
                    }
                    b.SaveChanges();
                }

                // The type and its numbering records are committed together, so a failure in
                // either leaves neither behind.
                f.Commit();
            }
            catch
            {
                if (f != null) f.Rollback();
                // Any failure rolls back the whole operation and reports -1, whatever newormodi
                // was.
                return -1;
            }
            finally
            {
                if (b.Database.Connection.State == ConnectionState.Open) b.Database.Connection.Close();
            }
            // On delete the caller gets the procedure's status, not the id.
            if (newormodi == 2) return Convert.ToInt32(fj);
            // On add, this is the key that SaveChanges filled in; on rename, it is the id the
            // caller passed.
            return adat.biztipid;
        }

        /// <summary>
        /// Returns the type's numbering records, newest year first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<bizsorsz> GetAllBizsorsz(int biztipid)
        {
            List<bizsorsz> b = new List<bizsorsz>();


            var x = from cd in wkdc.bizsorsz
                    where cd.biztipid == biztipid
                    select cd;
            b = (from cd in x
                 orderby cd.ev descending
                 select cd).ToList();

            return b;
        }

        /// <summary>
        /// Returns 0 when the year was opened, 1 when it already has records, 2 when the previous
        /// year is missing and -1 on any exception. It works through wkdc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short Evnyitas(int ev)
        {
            try
            {
                List<bizsorsz> bv = new List<bizsorsz>();
                string per = string.Empty;
                bv = (from cd in wkdc.bizsorsz
                      where cd.ev == ev
                      orderby cd.ev
                      select cd).Distinct().ToList();
                // Any record for the year means the year is already open, and nothing is changed.
                if (bv.Count() == 0)
                {
                    int legutolso_ev = 0;
                    // Finds the newest year with records; it stays 0 when the table is empty.
                    var x = from cd in wkdc.bizsorsz
                            select cd.ev;

                    x = x.Distinct();
                    foreach (var y in x)
                    {
                        if (y > legutolso_ev) legutolso_ev = y;
                    }

                    if (legutolso_ev != 0)
                    {

                        // Years can only be opened in order. With 2022 as the newest, opening 2024
                        // is refused until 2023 exists.
                        if (legutolso_ev != (ev - 1))
                        {
                            return 2;
                        }

                        // The previous year's settings are copied as they are, but every document
                        // type starts again from number 1.
                        var y = from cd in wkdc.bizsorsz
                                where cd.ev == (ev - 1)
                                select new
                                {
                                    // Copying from ev - 1 keeps the current types' settings; a
                                    // type added after that year's records were made is still
                                    // copied, because BiztipMuv gives it a record in every year.
                                    evx = ev,
                                    biztipid = cd.biztipid,
                                    bszam = 1,
                                    felad = cd.felad,
                                    megj = cd.megj,
                                    kozlemeny = cd.kozlemeny,
                                    printdll = cd.printdll,
                                    peldany = cd.peldany,
                                    betujel = cd.betujel,
                                    prevagypost = cd.prevagypost,
                                    printmetod = cd.printmetod
                                };
                        foreach (var sor in y)
                        {
                            var bsorsz = new bizsorsz()
                            {
                                ev = Convert.ToInt16(sor.evx)
                                ,
                                biztipid = sor.biztipid
                                ,
                                bszam = sor.bszam
                                ,
                                felad = sor.felad
                                ,
                                megj = sor.megj
                                ,
                                kozlemeny = sor.kozlemeny
                                ,
                                printdll = sor.printdll
                                ,
                                peldany = sor.peldany
                                ,
                                betujel = sor.betujel
                                ,
                                prevagypost = sor.prevagypost
                                ,
                                printmetod = sor.printmetod
                            };
                            wkdc.bizsorsz.Add(bsorsz);
                        }
                    }
                    else
                    {
                        // No year exists yet, so one default record is made for each document
                        // type.
                        var y = from cd in wkdc.biztip
                                select new
                                {
                                    // Defaults depend on besorolas: for 1, 5 or 100, felad is 1
                                    // and peldany is 2, so besorolas 5 gives 1 and 2 while
                                    // besorolas 3 gives 0 and 1. Every type gets prevagypost 0 and
                                    // printmetod 1.
                                    evx = ev,
                                    biztipid = cd.biztipid,
                                    bszam = 1,
                                    felad = (new[] { 1, 5, 100 }.Contains(cd.besorolas)) ? 1 : 0,
                                    Column1 = null as string,
                                    Column2 = null as string,
                                    Column3 = null as string,
                                    peldany = (new[] { 1, 5, 100 }.Contains(cd.besorolas)) ? 2 : 1,
                                    Column4 = null as string,
                                    Column5 = 0,
                                    Column6 = 1
                                };
                        foreach (var sor in y)
                        {
                            var bsorsz = new bizsorsz()
                            {
                                ev = Convert.ToInt16(sor.evx)
                                ,
                                biztipid = sor.biztipid
                                ,
                                bszam = sor.bszam
                                ,
                                felad = Convert.ToInt16(sor.felad)
                                ,
                                megj = sor.Column1
                                ,
                                kozlemeny = sor.Column2
                                ,
                                printdll = sor.Column3
                                ,
                                peldany = Convert.ToInt16(sor.peldany)
                                ,
                                betujel = sor.Column4
                                ,
                                prevagypost = Convert.ToInt16(sor.Column5)
                                ,
                                printmetod = Convert.ToInt16(sor.Column6)
                            };
                            wkdc.bizsorsz.Add(bsorsz);
                        }
                    }
                    // Nothing is written until every record for the year has been added, so a
                    // failure in the loop leaves the year unopened.
                    wkdc.SaveChanges();
                }
                else { return 1; }


                // Reached only after the new records were saved.
                return 0;
            }
            catch { return -1; }
        }





        /// <summary>
        /// Returns true whenever the query ran, found or not, and false only on an exception. When
        /// nothing is found, adat keeps its earlier values apart from biztipid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EgyBiztipkiolvas(webkalmarEntities wkdcx, int biztipid, ref tbiztipadat adat)
        {
            try
            {
                // biztipid 0 after the call means no document type with that id was found.
                adat.biztipid = 0;
                // wkdcx is the caller's context, so the read sees that context's tracked state.
                biztip QDV = (from p in wkdcx.biztip where p.biztipid == biztipid select p).FirstOrDefault();
                if (QDV != null)
                {
                    adat.biztipid = QDV.biztipid;
                    adat.nev = QDV.nev;
                    adat.besorolas = QDV.besorolas;
                    adat.iranya = QDV.iranya;
                    // A null mozog is read as 0.
                    adat.mozog = Convert.ToInt16(QDV.mozog ?? 0);
                    adat.van = true;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same pattern as EgyBiztipkiolvas: true unless an exception occurs, and when nothing is
        /// found only biztipid is reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EgyBizsorszkiolvas(webkalmarEntities wkdcx, int biztipid, short ev, ref tbizsorszadat adat)
        {
            try
            {
                // biztipid 0 after the call means the type has no numbering for that year.
                adat.biztipid = 0;
                bizsorsz QDV = (from p in wkdcx.bizsorsz where p.biztipid == biztipid && p.ev == ev select p).FirstOrDefault();
                if (QDV != null)
                {
                    adat.ev = QDV.ev;
                    adat.biztipid = QDV.biztipid;
                    adat.bszam = QDV.bszam;
                    adat.felad = QDV.felad;
                    adat.megj = QDV.megj;
                    adat.kozlemeny = QDV.kozlemeny;
                    adat.printdll = QDV.printdll;
                    adat.peldany = QDV.peldany;
                    adat.betujel = QDV.betujel;
                    adat.prevagypost = QDV.prevagypost;
                    adat.printmetod = QDV.printmetod;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Every document type with van 1 for those offered for this kind of entry
        /// (BizRogzBizonylatSelectSqlAllit) and 0 for the rest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<tbiztipadat_regi> SelectSqlAllit(short fajta, bool junior)
        {
            // A null result is treated as an empty list, so every type then gets van 0.
            List<tbiztipadat> kinalt = BizRogzBizonylatSelectSqlAllit(fajta, junior) ?? new List<tbiztipadat>();
            List<tbiztipadat_regi> res = new List<tbiztipadat_regi>();
            // Every type is listed, sorted by biztipid, whether or not it is offered.
            foreach (var b in (from p in this.wkdc.biztip orderby p.biztipid select p))
            {
                tbiztipadat_regi t = new tbiztipadat_regi();
                t.biztipid = b.biztipid;
                t.nev = b.nev;
                t.besorolas = b.besorolas;
                t.iranya = b.iranya;
                t.mozog = Convert.ToInt16(b.mozog ?? 0);
                // If the offered list holds ids 2 and 7, only types 2 and 7 get 1.
                t.van = kinalt.Any(k => k.biztipid == b.biztipid) ? 1 : 0;
                res.Add(t);
            }
            return res;
        }

        /// <summary>
        /// After a document got number bszam, the numbering of its type and year moves on to the
        /// next number; a number below the stored one changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Bizsorszvisszair(webkalmarEntities wkdcx, short ev, int biztipid, int bszam)
        {
            try
            {
                bizsorsz b = (from p in wkdcx.bizsorsz where p.biztipid == biztipid && p.ev == ev select p).FirstOrDefault();
                // False both when the type has no record for that year and, below, when saving
                // fails, so callers cannot tell these cases apart.
                if (b == null) return false;
                // With a stored 15, bszam 15 gives 16, bszam 20 gives 21 and skips the numbers
                // between, and bszam 10 leaves 15.
                if (b.bszam <= bszam) b.bszam = bszam + 1;
                // SaveChanges on the caller's context also writes any other changes pending in it.
                wkdcx.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
