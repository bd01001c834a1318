/*
 * Computes stock quantities and checks them for the partial torzsadatok class. KeszletMennyi
 * combines up to four sources, chosen by the prgvar.milyenkeszlet flags: own stock from archived
 * lines dated from a cutoff, outgoing and incoming lines in tmp_arctet editing slots, and reserved
 * quantities on stored lines. Keszletvizsgal scales that total by the line's viszony and adds what
 * the same document already holds, to reject a line that would drive stock below zero. It
 * separately checks a line tied to a parent line against its kiegymennyiseg. Every query method
 * takes an optional context and falls back to the instance's wkdc when given null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data.SqlClient;
using obratiacommon;
using System.ServiceModel;

namespace obratia
{
    public partial class torzsadatok
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime KeszletZarasDatumKeres(webkalmarEntities _wkdcx)
        {
            // A null _wkdcx selects the instance context; the other query methods use the same
            // fallback.
            webkalmarEntities wkdc = _wkdcx == null ? this.wkdc : _wkdcx;

            DateTime utolsozarasdatum = DateTime.MinValue;

            // Keeps headers with bszam 0 whose type has besorolas 60, then groups them all under
            // one constant key, so Max over afateljdat comes back as a single row.
            var dataQuery = from c in wkdc.arcpenz
                            from ct in wkdc.biztip
                            where c.biztipid == ct.biztipid
                            && ct.besorolas == 60 && c.bszam == 0
                            select new { c.afateljdat, Dummy = "x" } into sor
                            group sor by new { sor.Dummy } into g
                            select new
                            {
                                dat = g.Max(p1 => p1.afateljdat)
                            };
            // The grouped query yields at most one row; if no header matches, the loop never runs
            // and DateTime.MinValue is returned.
            foreach (var termek in dataQuery)
            {
                utolsozarasdatum = Convert.ToDateTime(termek.dat);
            }

            return utolsozarasdatum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double KeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid, DateTime mikortol)
        {
            webkalmarEntities wkdc = _wkdcx == null ? this.wkdc : _wkdcx;

            double db = 0;

            // Each flag index switches one component: [0] adds own stock, [1] subtracts outgoing
            // slots, [2] adds incoming slots, [3] subtracts reserved. With all four flags on, own
            // 100, outgoing 10, incoming 5 and reserved 20 give 100 - 10 + 5 - 20 = 75.
            if (prgvar.milyenkeszlet[0]) db += SajatKeszletMennyi(_wkdcx, raktid, termekid, mikortol);
            if (prgvar.milyenkeszlet[1]) db -= BizaadKeszletMennyi(_wkdcx, raktid, termekid);
            if (prgvar.milyenkeszlet[2]) db += BizkapKeszletMennyi(_wkdcx, raktid, termekid);
            if (prgvar.milyenkeszlet[3]) db -= LefoglaltKeszletMennyi(_wkdcx, raktid, termekid);

            return (db);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double EddigRogziteeKeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid, int tetelid, short uid, int biztipid, int fiok)
        {
            webkalmarEntities wkdc = _wkdcx == null ? this.wkdc : _wkdcx;

            double eddigmennyederogzitettS = 0;

            // Counts the other lines of the same editing slot (year uid, type, slot fiok,
            // warehouse, product). Excluding tetelid keeps the line being edited from being
            // counted twice.
            IEnumerable<decimal> result = from c in wkdc.tmp_arctet
                                          where c.ev == uid && c.biztipid == biztipid
                                          && c.bszam == fiok && c.raktid == raktid
                                          && c.termekid == termekid && c.tetelid != tetelid
                                          select c.mennyiseg;
            foreach (var mennyiseg in result)
            {
                eddigmennyederogzitettS += Convert.ToDouble(mennyiseg);
            }

            return eddigmennyederogzitettS;
        }

        /// <summary>
        /// true, ha minden rendben van, egyébként false
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Keszletvizsgal(webkalmarEntities wkdcx, tteteladat utr, ref string error, bool kimorbej, short betolttip, int besorolas)
        {
            bool sikerult;

            double keszlet = 0;
            double eddigmennyederogzitettS = 0;
            // The quantity this line still needs, after what is already reserved for it.
            double mostirtmennyiseg = utr.mennyiseg - utr.lefoglaltmenny;

            sikerult = true;
            // The main check runs for lines with no parent (hivtetelid 0) or load types 2, 5 and
            // 6. It applies only to product tipus 0, when keszletminuszrafut is above 1, at least
            // one stock flag is set and the document besorolas is in the listed set.
            if (utr.hivtetelid == 0 || strproc.Eleme_e(betolttip, new int[] { 2, 5, 6 }))
            {
                if (utr.termek.tipus == 0)
                {
                    if (prgvar.keszletminuszrafut > 1 && prgvar.milyenkeszlet.Contains(true) &&
                        strproc.Eleme_e(besorolas, new int[] { 1, 6, 7, 9, 10, 11, 12, 18, 30, 31 }))
                    {
                        // Dividing by viszony puts stock in the line's unit. For example, 75 / 5 =
                        // 15; with 10 already entered and 6 now, 15 - 16 < 0 fails.
                        keszlet = KeszletMennyi(wkdcx, utr.raktid, utr.termekid, prgvar.utolsozarasdatuma) / utr.viszony;
                        eddigmennyederogzitettS = EddigRogziteeKeszletMennyi(wkdcx, utr.raktid, utr.termekid, utr.tetelid, (short)utr.ev, utr.biztipid, utr.bszam);

                        if (keszlet - (eddigmennyederogzitettS + mostirtmennyiseg) < 0)
                        {
                            error = "Nem elegendő a készlet, ezért nem vihető be a tétel.";
                            sikerult = false;
                        }
                    }
                }
            }

            // This check and the one above are mutually exclusive. With hivtetelid 0 only the
            // first can run. Otherwise the first runs only for types 2, 5 and 6, which this
            // condition excludes.
            if (utr.hivtetelid != 0 && !strproc.Eleme_e(betolttip, new int[] { 2, 4, 5, 6, 8 }))
            {
                // Only a positive remaining need is compared with the parent line's
                // kiegymennyiseg.
                if (mostirtmennyiseg > 0)
                {
                    keszlet = utr.kiegymennyiseg;

                    if (keszlet - mostirtmennyiseg < 0)
                    {
                        error = "Nem elegendő a lefoglalt készlet, ezért nem vihető be a tétel.";
                        sikerult = false;
                    }
                }
            }

            return (sikerult);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Mindcheck(short fiok, int biztipid, int bszam, ref string warning, ref string error, short sid, bool kimorbej)
        {
            // Bizonylatkiolvas fills adatir. Because && short-circuits, a failed read returns
            // false and the overload is never called.
            tbizadat adatir = new tbizadat();

            return Bizonylatkiolvas(null, ref adatir, fiok, (short)bszam, biztipid, bszam, false, false) && Mindcheck(adatir, ref warning, ref error, sid, kimorbej);
        }

        /// <summary>
        /// Own stock since the last closing: the stock-moving lines of archived documents dated
        /// from mikortol, incoming ones added and outgoing ones taken off (biztip.iranya).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double SajatKeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid, DateTime mikortol)
        {
            webkalmarEntities wkdc = _wkdcx == null ? this.wkdc : _wkdcx;
            // Joins each line to its archived header on year, type and number, and to its type.
            // Only types with mozog 1 count, signed by iranya: in 50 and out 20 give 30.
            var q = from t in wkdc.arctet
                    join a in wkdc.arcpenz on new { t.ev, t.biztipid, t.bszam } equals new { a.ev, a.biztipid, a.bszam }
                    join b in wkdc.biztip on t.biztipid equals b.biztipid
                    where t.raktid == raktid && t.termekid == termekid && b.mozog == 1 && a.afateljdat >= mikortol
                    select t.mennyiseg * b.iranya;
            // Summing as nullable decimal makes an empty set yield null, which becomes 0 instead
            // of throwing.
            return Convert.ToDouble(q.Sum(m => (decimal?)m) ?? 0);
        }

        /// <summary>
        /// Quantity on outgoing documents still being entered (editing slots), not yet saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double BizaadKeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid)
        {
            return FiokKeszletMennyi(_wkdcx, raktid, termekid, -1);
        }

        /// <summary>
        /// Quantity on incoming documents still being entered (editing slots), not yet saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double BizkapKeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid)
        {
            return FiokKeszletMennyi(_wkdcx, raktid, termekid, 1);
        }

        private double FiokKeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid, short iranya)
        {
            webkalmarEntities wkdc = _wkdcx == null ? this.wkdc : _wkdcx;
            // There is no date filter and no header join: every slot line with a moving type of
            // the given direction counts. The sum is unsigned, and KeszletMennyi applies the sign.
            var q = from t in wkdc.tmp_arctet
                    join b in wkdc.biztip on t.biztipid equals b.biztipid
                    where t.raktid == raktid && t.termekid == termekid && b.mozog == 1 && b.iranya == iranya
                    select t.mennyiseg;
            return Convert.ToDouble(q.Sum(m => (decimal?)m) ?? 0);
        }

        /// <summary>
        /// Quantity reserved on stored lines (lefoglaltmenny).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double LefoglaltKeszletMennyi(webkalmarEntities _wkdcx, string raktid, int termekid)
        {
            webkalmarEntities wkdc = _wkdcx == null ? this.wkdc : _wkdcx;
            // Includes every stored line for the warehouse and product, regardless of date or
            // document type.
            var q = from t in wkdc.arctet
                    where t.raktid == raktid && t.termekid == termekid
                    select t.lefoglaltmenny;
            return Convert.ToDouble(q.Sum(m => (decimal?)m) ?? 0);
        }
    }
}
