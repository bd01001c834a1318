/*
 * Loads the item lines of one document, identified by year, document type id and serial number,
 * into bizadat.tetelek as tteteladat objects. Both methods first clear the list. Then, for each
 * stored row, they copy its fields, attach VAT type, product and unit data through the
 * Egy...kiolvas helpers, add optional foreign-language names and serial numbers, and number the
 * lines. TeteladatokKiolvas works on the context passed in and can insert a negated copy of a
 * referenced item ahead of a line. TeteladatokKiolvasSztornohoz uses the class's wkdc context and
 * emits a negated line plus a zero-quantity line for every stored row. A checked lookup that
 * fails, or any exception, makes them return false, and the lines already added stay in the list.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using obratiacommon;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace obratia
{
    /// <summary>
    /// Nem iratja ki a hibaüzenetet, hanem visszaadja hamis értékkel!
    /// </summary>
    public partial class torzsadatok
    {
        /// <summary>
        /// Tételek kiolvasása az ArcTet vagy a Tmp_ArcTet tábla alapján a bizadat.tetelek listába.
        /// </summary>
        /// <param name="wkdcx">Csatlakozó adatbázis</param>
        /// <param name="ev">Bizonylat éve</param>
        /// <param name="biztipid">Bizonylat típusa</param>
        /// <param name="bszam">Bizonylat sorszáma</param>
        /// <param name="bizadat">Bizonylat adatok adatszerkezete</param>
        /// <param name="tname">Kiolvasott tételtábla neve (ArcTet vagy Tmp_ArcTet)</param>
        /// <param name="kvtd">Tagállamok közötti csoportosítás használata igen vagy nem</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TeteladatokKiolvas(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, ref tbizadat bizadat, string tname, bool kvtd = false)
        {
            int evx = ev;
            int biztipidx = biztipid;
            int bszamx = bszam;

            // The list is cleared up front, so after a false return it holds only the lines added
            // before the failure.
            bizadat.tetelek.Clear();
            string termekkid = string.Empty;
            bool res = true;
            int idx = 1;

            int szamoid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            string userparam = UserParamKiolvas(wkdcx, szamoid);
            // mennyiség jelenjen meg tizedessel -e
            Int16 menny_dec = Convert.ToInt16(strproc.FindIntegerParam(bizadat.altpar, prgvar.getparnev(100684), 0));
            // Built from a fixed prefix, a format taken from bizadat.altpar (falling back to the
            // getparnev(79662) text) and a fixed suffix; string.Format applies it to mennyiseg to
            // fill displaymennyiseg.
            String formatstr = prgvar.getparnev(19536) + strproc.FindStringParam(bizadat.altpar, prgvar.getparnev(79642), prgvar.getparnev(79662)) + prgvar.getparnev(19546);

            double szumma = 0;
            try
            {
                // Only for the temporary table and for classifications other than 3, 52 and 100:
                // this document's zero-quantity tmp_arctet rows are deleted before reading, so
                // they never reach the list. For 3, 52 and 100 such rows are kept.
                if (tname == prgvar.getparnev(100722) && !strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[]{ 3, 52, 100 }))
                {
                    var massarzalok = from a in wkdcx.tmp_arctet
                                      where (a.mennyiseg == 0 && a.ev == evx && a.biztipid == biztipidx && a.bszam == bszamx)
                                      select a;
                    foreach (var item in massarzalok)
                    {
                        wkdcx.tmp_arctet.Remove(item);
                    }
                    // The deletion is committed here, before TmpTetelek reads the rows back, and
                    // SaveChanges runs even when nothing matched.
                    wkdcx.SaveChanges();
                }

                List<arctet> arctetelek;
                // The name from getparnev(100722) selects the temporary rows via TmpTetelek; any
                // other name reads arctet ordered by tetelid.
                if (tname == prgvar.getparnev(100722))
                {
                    arctetelek = TmpTetelek(wkdcx, evx, biztipidx, bszamx);
                }
                else
                {
                    arctetelek = (from a in wkdcx.arctet
                                  where (a.ev == evx && a.biztipid == biztipidx && a.bszam == bszamx)
                                  orderby a.tetelid
                                  select a).ToList();
                }
                // idx numbers only the lines built from stored rows; inserted copy lines get a
                // fixed label instead and leave the count unchanged.
                foreach (var arctetel in arctetelek)
                {
                    // szumma is reset for each row, so a row whose referenced item is not copied
                    // ends up with kiegymennyiseg 0 in the correction case further down.
                    szumma = 0;
                    // For classifications 3, 52 and 100 read from the temporary table, the item
                    // referenced by the row's hivtetelid is loaded. Unless that item's own
                    // document type is classified Helyesbito, it is inserted as a negated copy
                    // just before the current row's line.
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[]{ 3, 52, 100 }) && tname == prgvar.getparnev(100722))
                    {
                        tteteladat tetel_rs = new tteteladat();
                        res = EgykonkretTetelKiolvas(wkdcx, Convert.ToInt32(arctetel.hivtetelid), ref tetel_rs); //forgalommenny átvétele:

                        tbiztipadat biztip99 = new tbiztipadat();
                        // biztip99 describes the document type of the referenced item, not of the
                        // current document.
                        res = EgyBiztipkiolvas(wkdcx, tetel_rs.biztipid, ref biztip99);
                        if (biztip99.besorolas != bizbesorol.Helyesbito)
                        {
                            // szumma keeps the referenced quantity before the sign flip, e.g. 5
                            // stays 5 while the copy becomes -5. It is later written into
                            // kiegymennyiseg of the current line.
                            szumma = tetel_rs.mennyiseg;
                            tetel_rs.mennyiseg = -1 * tetel_rs.mennyiseg;
                            // Both reference ids are set to the current row's hivtetelid, the id
                            // of the item this copy was loaded from.
                            tetel_rs.helyehivtetelid = Convert.ToInt32(arctetel.hivtetelid);
                            tetel_rs.hivtetelid = Convert.ToInt32(arctetel.hivtetelid);
                            if (!res)
                            {
                                return false;
                            }
                            // helyesor is set only on these inserted copies and on the negated
                            // lines of the reversal method.
                            tetel_rs.helyesor = true;
                            res = EgyTAfatipadatkiolvas(wkdcx, tetel_rs.afatipid, ref tetel_rs.afatipadat);
                            if (!res)
                            {
                                return false;
                            }
                            // termekid is zeroed first so the following check can tell whether the
                            // log-based read filled the product. If it did not, or the table name
                            // is not the getparnev(100772) one, the current product master data is
                            // read.
                            tetel_rs.termek.termekid = 0;
                            if (tname == prgvar.getparnev(100772))
                            {
                                // The log read also gets the header's generalva value.
                                res = EgyCikkAdatkiolvasNaplobol(wkdcx, tetel_rs.termekid, ref tetel_rs.termek, bizadat.fejlec.generalva);
                            }
                            if (tetel_rs.termek.termekid == 0)
                                res = EgyCikkAdatkiolvas(wkdcx, tetel_rs.termekid, ref tetel_rs.termek);
                            if (!res)
                            {
                                return false;
                            }
                            // Unit data follow the same zero-then-fallback pattern as the product.
                            tetel_rs.kegysegadat.kegysegid = 0;
                            if (tname == prgvar.getparnev(100772))
                            {
                                res = EgyKegysegAdatkiolvasNaplobol(wkdcx, tetel_rs.kegysegid, ref tetel_rs.kegysegadat, bizadat.fejlec.generalva);
                            }
                            if (tetel_rs.kegysegadat.kegysegid == 0)
                                res = EgyKegysegAdatkiolvas(wkdcx, tetel_rs.kegysegid, ref tetel_rs.kegysegadat);
                            if (!res)
                            {
                                return false;
                            }
                            if (tname == prgvar.getparnev(100722))
                            {

                                // Display strings use the quantity format built above for
                                // mennyiseg and getparnev-based patterns for discount and prices;
                                // the discount text gets a fixed suffix appended.
                                tetel_rs.displaymennyiseg = string.Format(formatstr, tetel_rs.mennyiseg);
                                tetel_rs.nev = tetel_rs.termek.nev;
                                tetel_rs.knev = tetel_rs.kegysegadat.knev;
                                tetel_rs.displayengedmeny = string.Format(prgvar.getparnev(69080), tetel_rs.engedmeny) + prgvar.getparnev(68268);
                                tetel_rs.displaynettoeladar = string.Format(prgvar.getparnev(66838), tetel_rs.nettoeladar);
                                tetel_rs.displaynettodevizaeladar = string.Format(prgvar.getparnev(66838), tetel_rs.nettodevizaeladar);
                                // Serial numbers of the copy are read by the tetelid it was loaded
                                // with, passing the getparnev(74120) text as the last argument.
                                res = TetelGyariszamokAdatkiolvas(wkdcx, tetel_rs.tetelid, ref tetel_rs.gysz, prgvar.getparnev(74120));
                                if (!res)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                res = TetelGyariszamokAdatkiolvas(wkdcx, tetel_rs.tetelid, ref tetel_rs.gysz, prgvar.getparnev(74120));
                                if (!res)
                                {
                                    return false;
                                }
                            }
                            // When the header has a language id, foreign names are read with
                            // second argument 2 for the product, 3 for the unit, and 10 and 9 for
                            // the two VAT type names, each keyed by the matching id.
                            if (bizadat.fejlec.nyelvid > 0)
                            {
                                tetel_rs.termek.idegennev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 2, tetel_rs.termekid);
                                tetel_rs.kegysegadat.idegenknev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 3, tetel_rs.kegysegid);
                                tetel_rs.afatipadat.idegennev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 10, tetel_rs.afatipid);
                                tetel_rs.afatipadat.idegentetnev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 9, tetel_rs.afatipid);
                            }
                            // The copy gets the fixed getparnev(100788) label and does not advance
                            // idx, so stored lines stay numbered 1, 2, 3 and so on.
                            tetel_rs.displsorszam = prgvar.getparnev(100788);
                            
                            // kvtdtetelstring runs only when the caller passes kvtd, the temporary
                            // table is read, the program flag kvtdvan is set, the header's eutip
                            // is Belföldi and the classification is 1, 100 or 30.
                            if ( (kvtd & tname == prgvar.getparnev(100722) && (prgvar.kvtdvan && bizadat.fejlec.eutip == eu_tipus.Belföldi && strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[]{ 1, 100, 30 }))) )
                            {
                                kvtdtetelstring(wkdcx, bizadat, tetel_rs);
                            }
                            // The copy is added before the current row's own line, which is built
                            // next.
                            bizadat.tetelek.Add(tetel_rs);
                        }
                    }
                    // The line for the stored row itself; the Convert calls turn a null column
                    // value into 0.
                    tteteladat tetel = new tteteladat();
                    // helyehivtetelid is filled only in the correction case; otherwise it is left
                    // as constructed.
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[]{ 3, 52, 100 }) && tname == prgvar.getparnev(100722))
                        tetel.helyehivtetelid = Convert.ToInt32(arctetel.hivtetelid);
                    tetel.afa = Convert.ToDouble(arctetel.afa);
                    tetel.afatipid = Convert.ToInt32(arctetel.afatipid);
                    tetel.biztipid = arctetel.biztipid;
                    tetel.bszam = arctetel.bszam;
                    tetel.engedmeny = Convert.ToDouble(arctetel.engedmeny);
                    tetel.ev = arctetel.ev;
                    tetel.garanciajegy = Convert.ToInt16(arctetel.garanciajegy);
                    tetel.gyartasfejid = Convert.ToInt32(arctetel.gyartasfejid);
                    tetel.hivtetelid = Convert.ToInt32(arctetel.hivtetelid);
                    tetel.kegysegid = arctetel.kegysegid;
                    tetel.kiegymennyiseg = Convert.ToDouble(arctetel.kiegymennyiseg);
                    // In the correction case the stored kiegymennyiseg is replaced by szumma. For
                    // example, a referenced item with quantity 5 gives 5 here, while a referenced
                    // item from a Helyesbito document gives 0.
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[]{ 3, 52, 100 }) && tname == prgvar.getparnev(100722))
                    {
                        tetel.kiegymennyiseg = Convert.ToDouble(szumma);
                    }
                    tetel.lefoglaltmenny = Convert.ToDouble(arctetel.lefoglaltmenny);
                    tetel.megjbiz = arctetel.megjbiz;
                    tetel.mennyiseg = Convert.ToDouble(arctetel.mennyiseg);
                    tetel.nettodevizaeladar = Convert.ToDouble(arctetel.nettodevizaeladar);
                    tetel.nettoeladar = Convert.ToDouble(arctetel.nettoeladar);
                    tetel.nettonyilvar = Convert.ToDouble(arctetel.nettonyilvar);
                    tetel.raktid = arctetel.raktid;
                    tetel.termekid = arctetel.termekid;
                    tetel.termekkid = arctetel.termekkid;
                    tetel.tetelid = arctetel.tetelid;
                    tetel.viszony = Convert.ToDouble(arctetel.viszony);
                    tetel.vmegrstatus = Convert.ToInt16(arctetel.vmegrstatus);

                    res = EgyTAfatipadatkiolvas(wkdcx, tetel.afatipid, ref tetel.afatipadat);
                    if (!res)
                    {
                        return false;
                    }
                    // Same fallback as for the inserted copy: log-based product and unit data for
                    // the getparnev(100772) table, and current master data whenever the id is
                    // still 0 afterwards.
                    tetel.termek.termekid = 0;
                    if (tname == prgvar.getparnev(100772))
                    {
                        res = EgyCikkAdatkiolvasNaplobol(wkdcx, tetel.termekid, ref tetel.termek, bizadat.fejlec.generalva);
                    }
                    if (tetel.termek.termekid == 0)
                        res = EgyCikkAdatkiolvas(wkdcx, tetel.termekid, ref tetel.termek);
                    if (!res)
                    {
                        return false;
                    }
                    tetel.kegysegadat.kegysegid = 0;
                    if (tname == prgvar.getparnev(100772))
                    {
                        res = EgyKegysegAdatkiolvasNaplobol(wkdcx, tetel.kegysegid, ref tetel.kegysegadat, bizadat.fejlec.generalva);
                    }
                    if (tetel.kegysegadat.kegysegid == 0)
                        res = EgyKegysegAdatkiolvas(wkdcx, tetel.kegysegid, ref tetel.kegysegadat);
                    if (!res)
                    {
                        return false;
                    }
                    // Temporary-table lines get termekkid from TetelAdatokKiolvas_Termekkid, which
                    // also receives the partner id and menny_dec. Display fields are filled before
                    // its result is checked, and a failure returns false. Other lines copy
                    // termek.param into termprofile instead.
                    if (tname == prgvar.getparnev(100722))
                    {
                        res = TetelAdatokKiolvas_Termekkid(wkdcx, ref termekkid, tetel.termekid, tetel.kegysegid, bizadat.fejlec.partnerid, menny_dec, tetel.termek, tetel.kegysegadat);
                        tetel.displaymennyiseg = string.Format(formatstr, tetel.mennyiseg);
                        tetel.nev = tetel.termek.nev;
                        tetel.knev = tetel.kegysegadat.knev;
                        tetel.displayengedmeny = string.Format(prgvar.getparnev(69080), tetel.engedmeny) + prgvar.getparnev(68268);
                        tetel.displaynettoeladar = string.Format(prgvar.getparnev(66838), tetel.nettoeladar);
                        tetel.displaynettodevizaeladar = string.Format(prgvar.getparnev(66838), tetel.nettodevizaeladar);
                        if (res)
                        {
                            tetel.termekkid = termekkid;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        tetel.termprofile = tetel.termek.param;
                    }
                    // Zero-quantity lines skip the serial-number read. The temporary table passes
                    // the getparnev(98960) text and arctet passes the getparnev(74120) text.
                    if (tetel.mennyiseg != 0)
                    {
                        if (tname == prgvar.getparnev(100722))
                        {
                            res = TetelGyariszamokAdatkiolvas(wkdcx, tetel.tetelid, ref tetel.gysz, prgvar.getparnev(98960));
                            if (!res)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            res = TetelGyariszamokAdatkiolvas(wkdcx, tetel.tetelid, ref tetel.gysz, prgvar.getparnev(74120));
                            if (!res)
                            {
                                return false;
                            }
                        }
                    }
                    // Same foreign-name lookups as for the inserted copy.
                    if (bizadat.fejlec.nyelvid > 0)
                    {
                        tetel.termek.idegennev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 2, tetel.termekid);
                        tetel.kegysegadat.idegenknev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 3, tetel.kegysegid);
                        tetel.afatipadat.idegennev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 10, tetel.afatipid);
                        tetel.afatipadat.idegentetnev = NyelvielemOlvas(wkdcx, bizadat.fejlec.nyelvid, 9, tetel.afatipid);
                    }
                    // With osszevon equal to 1, Hivatkozottszallitoadatkiolvas runs with the
                    // header language, and a failure aborts the whole read.
                    if (bizadat.fejlec.osszevon == 1)
                    {
                        res = Hivatkozottszallitoadatkiolvas(wkdcx, ref tetel, bizadat.fejlec.nyelvid);
                        if (!res)
                        {
                            return false;
                        }
                    }
                    // Stored lines are numbered from 1 in read order; for example, the third gets
                    // "3" followed by the getparnev(79334) suffix.
                    tetel.displsorszam = (idx).ToString() + prgvar.getparnev(79334);
                    ++idx;
                    
                    // Same kvtd condition as for the inserted copy.
                    if ( (kvtd & tname == prgvar.getparnev(100722) && (prgvar.kvtdvan && bizadat.fejlec.eutip == eu_tipus.Belföldi && strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[]{ 1, 100, 30 }))) )
                    {
                        kvtdtetelstring(wkdcx, bizadat, tetel);
                    }
                    // Temporary-table lines also get Hivatkozottszallitoadatkiolvas with language
                    // 0 regardless of osszevon, and its result is not checked.
                    if (tname == prgvar.getparnev(100722))
                    {
                        Hivatkozottszallitoadatkiolvas(wkdcx, ref tetel, 0);
                    }
                    bizadat.tetelek.Add(tetel);
                }

                // Reached only after every row has been turned into a line.
                return true;
            }
            catch
            {
                // Any exception, from the queries, SaveChanges or the helpers, ends in false
                // without a message, and the lines added so far stay in the list.
                return false;
            }
        }
        
        /// <summary>
        /// Builds a reversal set for a stored document. Each arctet row yields a negated copy of
        /// the item followed by a zero-quantity line carrying the original prices, so n rows give
        /// 2n lines, of which only the second of each pair is numbered. Product and unit data are
        /// read only in their current form, and there is no kvtd step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TeteladatokKiolvasSztornohoz(int ev, int biztipid, int bszam, ref tbizadat bizadat)
        {
            int evx = ev;
            int biztipidx = biztipid;
            int bszamx = bszam;

            // Unlike TeteladatokKiolvas, the database context is the class field wkdc, not a
            // parameter.
            webkalmarEntities wkdc_loc = wkdc;
            bizadat.tetelek.Clear();
            string termekkid = string.Empty;
            bool res = true;
            int idx = 1;

            int szamoid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            string userparam = UserParamKiolvas(wkdc_loc, szamoid);
            // mennyiség jelenjen meg tizedessel -e
            Int16 menny_dec = Convert.ToInt16(strproc.FindIntegerParam(bizadat.altpar, prgvar.getparnev(100684), 0));
            String formatstr = prgvar.getparnev(19536) + strproc.FindStringParam(bizadat.altpar, prgvar.getparnev(79642), prgvar.getparnev(79662)) + prgvar.getparnev(19546);

            try
            {
                // The query is not materialized; rows are read in tetelid order while the loop
                // runs.
                var arctetelek = from a in wkdc_loc.arctet
                                 where (a.ev == evx && a.biztipid == biztipidx && a.bszam == bszamx)
                                 orderby a.tetelid
                                 select a;
                foreach (var tetel in arctetelek)
                {
                    tteteladat tetelnul = new tteteladat();
                    // The item is reloaded by its own tetelid, so the negated line takes whatever
                    // that helper loads, rather than the hand-copied fields used for the second
                    // line.
                    res = EgykonkretTetelKiolvas(wkdc_loc, Convert.ToInt32(tetel.tetelid), ref tetelnul);

                    // Example: a stored item with id 42 and quantity 5 becomes a line with
                    // quantity -5, hivtetelid 42 and tetelid 0, while helyehivtetelid takes the
                    // row's hivtetelid.
                    tetelnul.mennyiseg = -1 * tetelnul.mennyiseg;
                    tetelnul.helyehivtetelid = Convert.ToInt32(tetel.hivtetelid);
                    // The negated copy references the original item id and gets tetelid 0, so it
                    // is treated as a new line.
                    tetelnul.hivtetelid = tetelnul.tetelid;
                    tetelnul.tetelid = 0;

                    // res is checked only after the fields above were adjusted; a failed load
                    // still returns false before the line is added.
                    if (!res)
                    {
                        return false;
                    }
                    tetelnul.helyesor = true;
                    res = EgyTAfatipadatkiolvas(wkdc_loc, tetelnul.afatipid, ref tetelnul.afatipadat);
                    if (!res)
                    {
                        return false;
                    }

                    // Product and unit always come from the current master data here, never from
                    // the log.
                    res = EgyCikkAdatkiolvas(wkdc_loc, tetelnul.termekid, ref tetelnul.termek);
                    if (!res)
                    {
                        return false;
                    }
                    res = EgyKegysegAdatkiolvas(wkdc_loc, tetelnul.kegysegid, ref tetelnul.kegysegadat);
                    if (!res)
                    {
                        return false;
                    }
                    // Serial numbers are read by hivtetelid, which now holds the original item id,
                    // because tetelid has just been zeroed.
                    res = TetelGyariszamokAdatkiolvas(wkdc_loc, tetelnul.hivtetelid, ref tetelnul.gysz, prgvar.getparnev(74120));
                    if (!res)
                    {
                        return false;
                    }
                    if (bizadat.fejlec.nyelvid > 0)
                    {
                        tetelnul.termek.idegennev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 2, tetelnul.termekid);
                        tetelnul.kegysegadat.idegenknev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 3, tetelnul.kegysegid);
                        tetelnul.afatipadat.idegennev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 10, tetelnul.afatipid);
                        tetelnul.afatipadat.idegentetnev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 9, tetelnul.afatipid);
                    }
                    // The negated line gets the fixed getparnev(100788) label and does not consume
                    // a number.
                    tetelnul.displsorszam = prgvar.getparnev(100788);
                    bizadat.tetelek.Add(tetelnul);

                    // The second line copies the stored row's ids, VAT data and prices but forces
                    // mennyiseg, kiegymennyiseg and lefoglaltmenny to 0. Both helyehivtetelid and
                    // hivtetelid take the row's hivtetelid.
                    tteteladat tetel_rs = new tteteladat();
                    tetel_rs.helyehivtetelid = Convert.ToInt32(tetel.hivtetelid);
                    tetel_rs.afa = Convert.ToDouble(tetel.afa);
                    tetel_rs.afatipid = Convert.ToInt32(tetel.afatipid);
                    tetel_rs.biztipid = tetel.biztipid;
                    tetel_rs.bszam = tetel.bszam;
                    tetel_rs.engedmeny = Convert.ToDouble(tetel.engedmeny);
                    tetel_rs.ev = tetel.ev;
                    tetel_rs.garanciajegy = Convert.ToInt16(tetel.garanciajegy);
                    tetel_rs.gyartasfejid = Convert.ToInt32(tetel.gyartasfejid);
                    tetel_rs.hivtetelid = Convert.ToInt32(tetel.hivtetelid);
                    tetel_rs.kegysegid = tetel.kegysegid;
                    tetel_rs.kiegymennyiseg = 0;
                    tetel_rs.lefoglaltmenny = 0;
                    tetel_rs.megjbiz = tetel.megjbiz;
                    tetel_rs.mennyiseg = 0;
                    tetel_rs.nettodevizaeladar = Convert.ToDouble(tetel.nettodevizaeladar);
                    tetel_rs.nettoeladar = Convert.ToDouble(tetel.nettoeladar);
                    tetel_rs.nettonyilvar = Convert.ToDouble(tetel.nettonyilvar);
                    tetel_rs.raktid = tetel.raktid;
                    tetel_rs.termekid = tetel.termekid;
                    tetel_rs.termekkid = tetel.termekkid;
                    tetel_rs.tetelid = tetel.tetelid;
                    tetel_rs.viszony = Convert.ToDouble(tetel.viszony);
                    tetel_rs.vmegrstatus = Convert.ToInt16(tetel.vmegrstatus);

                    res = EgyTAfatipadatkiolvas(wkdc_loc, tetel_rs.afatipid, ref tetel_rs.afatipadat);
                    if (!res)
                    {
                        return false;
                    }
                    res = EgyCikkAdatkiolvas(wkdc_loc, tetel_rs.termekid, ref tetel_rs.termek);
                    if (!res)
                    {
                        return false;
                    }
                    res = EgyKegysegAdatkiolvas(wkdc_loc, tetel_rs.kegysegid, ref tetel_rs.kegysegadat);
                    if (!res)
                    {
                        return false;
                    }
                    // termprofile comes from the product's param; no serial numbers are read for
                    // this zero-quantity line.
                    tetel_rs.termprofile = tetel_rs.termek.param;
                    if (bizadat.fejlec.nyelvid > 0)
                    {
                        tetel_rs.termek.idegennev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 2, tetel_rs.termekid);
                        tetel_rs.kegysegadat.idegenknev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 3, tetel_rs.kegysegid);
                        tetel_rs.afatipadat.idegennev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 10, tetel_rs.afatipid);
                        tetel_rs.afatipadat.idegentetnev = NyelvielemOlvas(wkdc_loc, bizadat.fejlec.nyelvid, 9, tetel_rs.afatipid);
                    }
                    // Hivatkozottszallitoadatkiolvas runs only when osszevon is 1; unlike
                    // TeteladatokKiolvas, there is no second call with language 0.
                    if (bizadat.fejlec.osszevon == 1)
                    {
                        res = Hivatkozottszallitoadatkiolvas(wkdc_loc, ref tetel_rs, bizadat.fejlec.nyelvid);
                        if (!res)
                        {
                            return false;
                        }
                    }
                    // Example with three stored rows: the list holds six lines, labelled L, 1, L,
                    // 2, L, 3, where L is the getparnev(100788) text and each number carries the
                    // getparnev(79334) suffix.
                    tetel_rs.displsorszam = (idx).ToString() + prgvar.getparnev(79334);
                    ++idx;
                    // tetelid is zeroed only now, so the lookups above still receive the line with
                    // its original tetelid; the added line carries 0.
                    tetel_rs.tetelid = 0;
                    bizadat.tetelek.Add(tetel_rs);
                }
                return true;
            }

            catch
            {
                // An exception ends in false, and the lines added before it stay in
                // bizadat.tetelek.
                return false;
            }
        }
    }
}
