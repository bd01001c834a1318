/*
 * Returns lists of tbiztipadat rows selected from wkdc.biztip. fajta picks one of six filters, and
 * junior changes the filter for three of them. Every filter fixes iranya to 1 or -1, then keeps or
 * drops rows by testing besorolas against a fixed integer set. Each branch runs its query at once
 * through ToList and copies nev, besorolas, biztipid, iranya and mozog into new objects, so no
 * state carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// NoInlining stops the JIT from folding this method into its callers, so it keeps its own
        /// call frame. For any fajta other than 0 to 5 no case matches and null is returned, so
        /// callers must test for null and not only for an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<tbiztipadat> BizRogzBizonylatSelectSqlAllit(short fajta, bool junior)
        {
            // Stays null unless a case below assigns it. A table with no matching rows gives an
            // empty list, not null.
            List<tbiztipadat> result = null;
            switch (fajta)
            {
                case 0:
                    // Junior adds 7, 8, 9, 10, 11 and 31 to the excluded set, so a junior caller
                    // sees a subset of the non-junior rows. For example, a row with iranya 1 and
                    // besorolas 10 is listed only when junior is false.
                    if (junior)
                    {
                        // The where clause fixes iranya, so the second sort key never changes the
                        // order and rows come out by biztipid. mozog is converted to short in the
                        // projection.
                        result = (from b in this.wkdc.biztip
                                  where b.iranya == 1 && !new int[] { 2, 3, 6, 12, 13, 16, 19, 32, 7, 8, 9, 12, 11, 10, 31 }.Contains(b.besorolas)
                                  orderby b.biztipid, b.iranya
                                  select new tbiztipadat
                                  {
                                      nev = b.nev,
                                      besorolas = b.besorolas,
                                      biztipid = b.biztipid,
                                      iranya = b.iranya,
                                      mozog = (short)b.mozog
                                  }).ToList<tbiztipadat>();
                    }
                    else
                    {
                        // Non-junior, fajta 0: direction 1 rows except those with besorolas 2, 3,
                        // 6, 12, 13, 16, 19 and 32.
                        result = (from b in this.wkdc.biztip
                                  where b.iranya == 1 && !new int[] { 2, 3, 6, 12, 13, 16, 19, 32 }.Contains(b.besorolas)
                                  orderby b.biztipid, b.iranya
                                  select new tbiztipadat
                                  {
                                      nev = b.nev,
                                      besorolas = b.besorolas,
                                      biztipid = b.biztipid,
                                      iranya = b.iranya,
                                      mozog = (short)b.mozog
                                  }).ToList<tbiztipadat>();
                    }
                    break;
                // fajta 1 takes the opposite direction, iranya -1, and drops besorolas 59 through
                // 64. There is no junior variant, so the flag has no effect here.
                case 1:
                    result = (from b in this.wkdc.biztip
                              where b.iranya == -1 && !new int[] { 59, 60, 61, 62, 63, 64 }.Contains(b.besorolas)
                              orderby b.biztipid, b.iranya
                              select new tbiztipadat
                              {
                                  nev = b.nev,
                                  besorolas = b.besorolas,
                                  biztipid = b.biztipid,
                                  iranya = b.iranya,
                                  mozog = (short)b.mozog
                              }).ToList<tbiztipadat>();
                    break;
                // fajta 2 switches from an exclusion list to an inclusion list: only direction 1
                // rows with a listed besorolas are returned.
                case 2:
                    // Junior removes 10 and 11 from the allowed set, so a row with besorolas 11
                    // appears only for non-junior callers.
                    if (junior)
                    {
                        result = (from b in this.wkdc.biztip
                                  where b.iranya == 1 && new int[] { 1, 3, 5, 30, 100 }.Contains(b.besorolas)
                                  orderby b.biztipid, b.iranya
                                  select new tbiztipadat
                                  {
                                      nev = b.nev,
                                      besorolas = b.besorolas,
                                      biztipid = b.biztipid,
                                      iranya = b.iranya,
                                      mozog = (short)b.mozog
                                  }).ToList<tbiztipadat>();
                    }
                    else
                    {
                        result = (from b in this.wkdc.biztip
                                  where b.iranya == 1 && new int[] { 1, 3, 5, 10, 11, 30, 100 }.Contains(b.besorolas)
                                  orderby b.biztipid, b.iranya
                                  select new tbiztipadat
                                  {
                                      nev = b.nev,
                                      besorolas = b.besorolas,
                                      biztipid = b.biztipid,
                                      iranya = b.iranya,
                                      mozog = (short)b.mozog
                                  }).ToList<tbiztipadat>();
                    }
                    break;
                // fajta 3: direction -1 rows with besorolas 50 or 52 only; junior has no effect.
                case 3:
                    result = (from b in this.wkdc.biztip
                              where b.iranya == -1 && new int[] { 50, 52 }.Contains(b.besorolas)
                              orderby b.biztipid, b.iranya
                              select new tbiztipadat
                              {
                                  nev = b.nev,
                                  besorolas = b.besorolas,
                                  biztipid = b.biztipid,
                                  iranya = b.iranya,
                                  mozog = (short)b.mozog
                              }).ToList<tbiztipadat>();
                    break;
                // fajta 4: direction 1 rows with besorolas 1, 5 or 100. This is fajta 2's junior
                // set without 3 and 30, and junior has no effect.
                case 4:
                    result = (from b in this.wkdc.biztip
                              where b.iranya == 1 && new int[] { 1, 5, 100 }.Contains(b.besorolas)
                              orderby b.biztipid, b.iranya
                              select new tbiztipadat
                              {
                                  nev = b.nev,
                                  besorolas = b.besorolas,
                                  biztipid = b.biztipid,
                                  iranya = b.iranya,
                                  mozog = (short)b.mozog
                              }).ToList<tbiztipadat>();
                    break;
                // fajta 5 is the only case where junior changes the direction and not just the
                // set.
                case 5:
                    if (junior)
                    {
                        // Junior: direction 1 rows whose besorolas is exactly 0.
                        result = (from b in this.wkdc.biztip
                                  where b.iranya == 1 && new int[] { 0 }.Contains(b.besorolas)
                                  orderby b.biztipid, b.iranya
                                  select new tbiztipadat
                                  {
                                      nev = b.nev,
                                      besorolas = b.besorolas,
                                      biztipid = b.biztipid,
                                      iranya = b.iranya,
                                      mozog = (short)b.mozog
                                  }).ToList<tbiztipadat>();
                    }
                    else
                    {
                        // Non-junior: direction -1 rows except besorolas 57 and 59 to 64, which is
                        // fajta 1's result minus rows with besorolas 57.
                        result = (from b in this.wkdc.biztip
                                  where b.iranya == -1 && !new int[] { 57, 59, 60, 61, 62, 63, 64 }.Contains(b.besorolas)
                                  orderby b.biztipid, b.iranya
                                  select new tbiztipadat
                                  {
                                      nev = b.nev,
                                      besorolas = b.besorolas,
                                      biztipid = b.biztipid,
                                      iranya = b.iranya,
                                      mozog = (short)b.mozog
                                  }).ToList<tbiztipadat>();
                    }
                    break;
            }
            // Null for fajta outside 0 to 5; otherwise a new list that the caller owns.
            return result;
        }
    }
}
