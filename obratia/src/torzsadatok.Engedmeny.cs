/*
 * Works out a partner's combined discount percentage for a document. Candidate discounts go into
 * the engis slots: the partner's own discount in slot 0, the partner group's in slot 2 and a
 * turnover band in slot 3. The engitips matrix holds the enable and compatibility flags that
 * decide which slots count, and bizadat.ENGVISZONY picks how the slots are combined. The turnover
 * slot comes from forgalmiengszamolo, which sums the partner's non-cancelled net document totals
 * over a period chosen by a type code and looks up that sum's band percentage. engis and engitips
 * are instance fields, rewritten in part on every call.
 */
using System;
using System.Linq;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Returns 0 when the document has no partner. Slot 1 of engis is cleared but never filled
        /// here, so it stays 0, and mode 1 skips it.
        /// </summary>
        public double partengikiszamol(webkalmarEntities wkdcx, ref tbizadat bizadat)
        {
            if (bizadat.fejlec.partnerid != 0)
            {
                double num = 0.0;
                double num2 = 0.0;
                for (int num3 = 0; num3 < 4; num3++)
                {
                    // Clears values left over from the previous call, so inactive sources add 0 in
                    // the combining step.
                    engis[num3] = 0.0;
                }

                // termekengilehet starts true and is ANDed with the product-discount flag of each
                // active partner or group source, so any one of them can turn it off.
                bizadat.termekengilehet = true;
                // Entry [i,j] says whether source i allows combining with source j. The diagonal
                // entries are read as "source i is enabled" and are not set in this method.
                engitips[0, 1] = (bizadat.partner.engtermek == 1);
                engitips[0, 2] = (bizadat.partner.engpartcsoport == 1);
                engitips[0, 3] = (bizadat.partner.engforg == 1);
                engitips[2, 0] = (bizadat.pcsop.engpartner == 1);
                engitips[2, 1] = (bizadat.pcsop.engtermek == 1);
                engitips[2, 3] = (bizadat.pcsop.engforg == 1);
                for (int num3 = 0; num3 < 4; num3++)
                {
                    if (num3 == 0 && engitips[num3, num3])
                    {
                        engis[0] = Convert.ToDouble(bizadat.partner.engi);
                        engitips[0, 1] = (bizadat.partner.engtermek == 1);
                        engitips[0, 2] = (bizadat.partner.engpartcsoport == 1);
                        engitips[0, 3] = (bizadat.partner.engforg == 1);
                        bizadat.termekengilehet = bizadat.termekengilehet && bizadat.partner.engtermek == 1;
                    }

                    if (num3 == 2 && engitips[num3, num3])
                    {
                        engis[2] = Convert.ToDouble(bizadat.pcsop.engi);
                        bizadat.termekengilehet = bizadat.termekengilehet && bizadat.pcsop.engtermek == 1;
                    }

                    // The turnover discount, and its database queries, run only when slot 3 is
                    // enabled and the partner or the group allows combining with it.
                    if (num3 == 3 && engitips[3, 3])
                    {
                        bool flag = false;
                        if (engitips[0, 3])
                        {
                            flag = true;
                        }

                        if (engitips[2, 3])
                        {
                            flag = true;
                        }

                        if (flag)
                        {
                            engis[3] = forgalmiengszamolo(wkdcx, bizadat.partner.partnerid, bizadat.FORGENGTIP);
                        }
                    }
                }

                // When the partner and group discounts are both active, each is dropped if the
                // other does not allow it. If neither allows the other, both become 0.
                if (engitips[0, 0] && engitips[2, 2])
                {
                    if (!engitips[0, 2])
                    {
                        engis[2] = 0.0;
                    }

                    if (!engitips[2, 0])
                    {
                        engis[0] = 0.0;
                    }
                }

                num2 = 0.0;
                // Mode 1 seeds num2 with the lowest active value, or with 0 if none is negative.
                // With a seed of 0, the smallest-magnitude test below could never pass.
                if (bizadat.ENGVISZONY == 1)
                {
                    for (int num3 = 0; num3 < 4; num3++)
                    {
                        if (engitips[num3, num3] && num3 != 1 && engis[num3] < num2)
                        {
                            num2 = engis[num3];
                        }
                    }
                }

                for (int num3 = 0; num3 < 4; num3++)
                {
                    switch (bizadat.ENGVISZONY)
                    {
                        // Keeps the value with the largest magnitude, sign included, and the
                        // earlier slot wins a tie. For example, {-5, 0, -10, -3} gives -10.
                        case 0:
                            if (Math.Abs(engis[num3]) > Math.Abs(num2))
                            {
                                num2 = engis[num3];
                            }

                            break;
                        // For example, partner -5 and group -10 seed num2 at -10, and then -5
                        // replaces it because 5 < 10. If every active value is positive, the seed
                        // stays 0 and the result is 0.
                        case 1:
                            if (engitips[num3, num3] && num3 != 1 && Math.Abs(engis[num3]) < Math.Abs(num2))
                            {
                                num2 = engis[num3];
                            }

                            break;
                        // Adds all four slots. Inactive or dropped slots hold 0.
                        case 2:
                            num2 += engis[num3];
                            break;
                    }
                }

                // Any ENGVISZONY other than 0, 1 or 2 leaves the result at 0.
                num = num2;
                return num;
            }

            return 0.0;
        }

        /// <summary>
        /// Returns the turnover band percentage for partner pid, or 0 when no band matches or a
        /// query throws.
        /// </summary>
        public double forgalmiengszamolo(webkalmarEntities wkdcx, int pid, int itip)
        {
            double num = 0.0;
            double netto = 0.0;
            DateTime d = DateTime.Now;
            DateTime d2 = DateTime.Now;
            int year = 0;
            int month = 0;
            int day = 0;
            // d is the end and d2 the start of the turnover window. Codes 1–4 count back a fixed
            // number of days from now. An unknown code leaves both at the current time.
            switch (itip)
            {
                case 1:
                    d = DateTime.Now;
                    d2 = DateTime.Now.AddDays(-365.0);
                    break;
                case 2:
                    d = DateTime.Now;
                    d2 = DateTime.Now.AddDays(Convert.ToInt32(-1) * Convert.ToInt32(182));
                    break;
                case 3:
                    d = DateTime.Now;
                    d2 = DateTime.Now.AddDays(Convert.ToInt32(-1) * Convert.ToInt32(91));
                    break;
                case 4:
                    d = DateTime.Now;
                    d2 = DateTime.Now.AddDays(-30.0);
                    break;
                case 5:
                    // Covers the whole previous calendar year.
                    d = new DateTime(DateTime.Today.Year - 1, 12, 31);
                    d2 = new DateTime(DateTime.Today.Year - 1, 1, 1);
                    break;
                case 6:
                    year = DateTime.Now.Year;
                    month = DateTime.Now.Month;
                    day = DateTime.Now.Day;
                    // Covers the last completed half-year. From July through December that is
                    // January 1 to June 30 of this year; otherwise it is July 1 to December 31 of
                    // last year.
                    if (month > 6)
                    {
                        d = new DateTime(DateTime.Today.Year, 6, 30);
                        d2 = new DateTime(DateTime.Today.Year, 1, 1);
                    }
                    else
                    {
                        d = new DateTime(DateTime.Today.Year - 1, 12, 31);
                        d2 = new DateTime(DateTime.Today.Year - 1, 7, 1);
                    }

                    break;
                case 7:
                    year = DateTime.Now.Year;
                    month = DateTime.Now.Month;
                    day = DateTime.Now.Day;
                    // Covers the last completed quarter. For example, in May the window is January
                    // 1 to March 31.
                    if (month <= 3)
                    {
                        d = new DateTime(DateTime.Today.Year - 1, 12, 31);
                        d2 = new DateTime(DateTime.Today.Year - 1, 10, 1);
                    }

                    if (month > 3 && month < 7)
                    {
                        d = new DateTime(DateTime.Today.Year, 3, 31);
                        d2 = new DateTime(DateTime.Today.Year, 1, 1);
                    }

                    if (month > 6 && month < 10)
                    {
                        d = new DateTime(DateTime.Today.Year, 6, 30);
                        d2 = new DateTime(DateTime.Today.Year, 4, 1);
                    }

                    if (month > 9)
                    {
                        d = new DateTime(DateTime.Today.Year, 9, 30);
                        d2 = new DateTime(DateTime.Today.Year, 7, 1);
                    }

                    break;
                case 8:
                    year = DateTime.Now.Year;
                    month = DateTime.Now.Month;
                    day = DateTime.Now.Day;
                    // January wraps to December of the previous year. DaysInMonth gives the true
                    // last day, so a February window ends on the 28th or 29th.
                    if (month == 1)
                    {
                        year--;
                        month = 12;
                    }
                    else
                    {
                        month--;
                    }

                    d = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                    d2 = new DateTime(year, month, 1);
                    break;
            }

            try
            {
                // The cross join filtered on equal biztipid works as an inner join. Only document
                // types whose besorolas is in the fixed set, dated inside the window and not
                // cancelled (storno 0) are counted.
                var query = from mi in (from a in wkdcx.arcpenz
                                        from b in wkdcx.biztip
                                        select new
                                        {
                                            a,
                                            b
                                        })
                            where mi.a.partnerid == pid
                            where mi.a.biztipid == mi.b.biztipid
                            where new int[5]
                            {
                                1,
                                3,
                                5,
                                30,
                                100
                            }.Contains(mi.b.besorolas)
                            where mi.a.bizkelt <= d
                            where mi.a.bizkelt >= d2
                            where mi.a.storno == 0
                            select new
                            {
                                nettovegosszeg = mi.a.nettovegosszeg,
                                Dummy = "a84912bc-3b9c-4f0d-a984-741b74cc0cdf"
                            } into a
                            group a by new
                            {
                                // Grouping by a constant key puts every row into one group, so the
                                // total is computed in a single query. With no matching rows there
                                // is no group, and netto stays 0.
                                Dummy = a.Dummy
                            } into g
                            select new
                            {
                                netto = (double)g.Sum(p => p.nettovegosszeg)
                            };
                var enumerable = query.ToList();
                // The list holds at most one item.
                foreach (var item in enumerable)
                {
                    netto = item.netto;
                }

                // A band matches when its lower bound is at or below netto and its upper bound is
                // above it. If bands overlap, the last row returned wins. If none matches, num
                // stays 0.
                var query2 = from mi in wkdcx.forgeng
                             where mi.ertektol <= (decimal)netto
                             where mi.ertekig > (decimal)netto
                             select new
                             {
                                 szazalek = (double)mi.szazalek
                             };
                var enumerable2 = query2.ToList();
                foreach (var item2 in enumerable2)
                {
                    num = item2.szazalek;
                }
            }
            catch
            {
            }

            return num;
        }
    }
}
