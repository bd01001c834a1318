using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Windows;

namespace obratia
{
    public partial class torzsadatok
    {
        #region Céginformáció xml metodusok

        /// <summary>
        /// Returns the profile of the first krceg row, or this built-in default when the table is
        /// empty or that profile is null or empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCegadatxml()
        {
            string cegadat = string.Empty;
            List<krceg> krc = new List<krceg>();
            krc = wkdc.krceg.Select(c => c).ToList();
            if (krc.Count() > 0)
            {
                cegadat = krc[0].profile;
            }
            if (string.IsNullOrEmpty(cegadat))
            { cegadat = "SzArány:1.0000000000;SAK:26;KPA:27;KPK:200;Div1Step:1;Div2Step:1"; }
            return cegadat;
        }

        /// <summary>
        /// Same as the overload above, but reads through the given context instead of wkdc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCegadatxml(webkalmarEntities wkdcx)
        {
            string cegadat = string.Empty;
            List<krceg> krc = new List<krceg>();
            krc = wkdcx.krceg.Select(c => c).ToList();
            if (krc.Count() > 0)
            {
                cegadat = krc[0].profile;
            }
            if (string.IsNullOrEmpty(cegadat))
            { cegadat = "SzArány:1.0000000000;SAK:26;KPA:27;KPK:200;Div1Step:1;Div2Step:1"; }
            return cegadat;
        }

        /// <summary>
        /// Merges adat.profile into the profile of the "EGYEDI" company row, or adds adat as that
        /// row when none exists. Returns the stored profile, or an empty string if anything throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CegadatModi(krceg adat)
        {
            string a = string.Empty;
            try
            {
                var result = from p in wkdc.krceg
                             where p.cegnev == "EGYEDI"
                             select p;
                if (result.Count() > 0)
                {
                    foreach (var item in result)
                    {
                        string cad = item.profile;
                        // An empty stored profile is replaced with this base before merging, so
                        // XmlCompare always gets a non-empty first argument.
                        if (string.IsNullOrEmpty(cad))
                            cad = "Áfakulcs:27;KSZTÁF:1-1";
                        a = XmlCompare(cad, adat.profile);
                        item.profile = a;
                    }
                }
                else
                {
                    // The new row is forced to the "EGYEDI" name so the next call finds it and
                    // merges instead of adding again.
                    adat.cegnev = "EGYEDI";
                    this.wkdc.krceg.Add(adat);
                    a = adat.profile;
                }
                wkdc.SaveChanges();
            }
            catch
            {
                return string.Empty;
            }
            return a;
        }

        #endregion Céginformáció xml metodusok

        #region Raktár metodusok

        /// <summary>
        /// Reads one warehouse into adat; raktid is cleared first, so an empty raktid afterwards
        /// means no row matched while the method still returns true. False means only that the
        /// query threw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool Egyraktaradatkiolvas(webkalmarEntities wkdcx, string raktid, ref raktar adat)
        {
            try
            {
                adat.raktid = string.Empty;
                var x = from p in wkdcx.raktar where p.raktid == raktid select p;
                foreach (var item in x)
                {
                    adat.raktid = item.raktid;
                    adat.raktarnev = item.raktarnev;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<raktar> GetAllraktar()
        {
            // Warehouses are returned in raktid order.
            return this.wkdc.raktar.OrderBy(c => c.raktid).ToList();
        }

        /// <summary>
        /// newormodi selects the operation: 0 adds adat, 1 renames the matching warehouse, 2
        /// deletes it. Other values change nothing, but SaveChanges still runs and the id is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string raktarMuv(raktar adat, short newormodi)
        {
            try
            {
                string s = adat.raktid;
                if (newormodi == 0)
                {
                    this.wkdc.raktar.Add(adat);
                }
                if (newormodi == 1)
                {
                    var result = from p in this.wkdc.raktar where p.raktid == adat.raktid select p;
                    foreach (var item in result)
                    {
                        item.raktarnev = adat.raktarnev;
                    }
                }
                // Mode 2 deletes only when no document line (arctet) refers to the warehouse;
                // otherwise nothing is removed and an empty string is returned instead of the id.
                if (newormodi == 2)
                {
                    var result = from p in wkdc.arctet where p.raktid == adat.raktid select p;
                    var result2 = result.Select(c => new { c.raktid }).Distinct();
                    if (result2.Count() == 0)
                    {
                        var result3 = from p in wkdc.raktar where p.raktid == adat.raktid select p;
                        foreach (var item in result3)
                        {
                            this.wkdc.raktar.Remove(item);
                        }
                    }
                    else
                    {
                        s = string.Empty;
                    }
                }
                wkdc.SaveChanges();
                // In delete mode the caller gets s: the id when the row was removed, or empty when
                // it was still in use. Any failure in any mode also returns empty.
                if (newormodi == 2)
                    return s;

                return adat.raktid;
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion Raktár metodusok       

        #region Tétel metodusok

        /// <summary>
        /// Copies one document line into adat. tetelid is reset to 0 first, so 0 afterwards means
        /// the line was not found; the result stays true. Nullable columns go through Convert, so a
        /// null becomes 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool EgykonkretTetelKiolvas(webkalmarEntities wkdcx, int tetelid, ref tteteladat adat)
        {
            try
            {
                adat.tetelid = 0;
                var x = from p in wkdcx.arctet where p.tetelid == tetelid select p;
                // tetelid is expected to be unique; if several rows matched, the last one would
                // win.
                foreach (var item in x)
                {
                    adat.afa = Convert.ToDouble(item.afa);
                    adat.afatipid = Convert.ToInt32(item.afatipid);
                    adat.biztipid = item.biztipid;
                    adat.bszam = item.bszam;
                    adat.engedmeny = Convert.ToDouble(item.engedmeny);
                    adat.ev = item.ev;
                    adat.garanciajegy = Convert.ToInt16(item.garanciajegy);
                    adat.gyartasfejid = Convert.ToInt32(item.gyartasfejid);
                    adat.hivtetelid = Convert.ToInt32(item.hivtetelid);
                    adat.kegysegid = item.kegysegid;
                    adat.kiegymennyiseg = Convert.ToDouble(item.kiegymennyiseg);
                    adat.lefoglaltmenny = Convert.ToDouble(item.lefoglaltmenny);
                    adat.megjbiz = item.megjbiz;
                    adat.mennyiseg = Convert.ToDouble(item.mennyiseg);
                    adat.nettodevizaeladar = Convert.ToDouble(item.nettodevizaeladar);
                    adat.nettoeladar = Convert.ToDouble(item.nettoeladar);
                    adat.nettonyilvar = Convert.ToDouble(item.nettonyilvar);
                    adat.raktid = item.raktid;
                    adat.termekid = item.termekid;
                    adat.termekkid = item.termekkid;
                    adat.tetelid = item.tetelid;
                    adat.viszony = Convert.ToDouble(item.viszony);
                    adat.vmegrstatus = Convert.ToInt16(item.vmegrstatus);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion Tétel metodusok

        #region Hivarcpenz metodusok

        /// <summary>
        /// Looks up one document link by all six key parts. tname "ohivarcpenz" (any case) reads
        /// the temporary table, any other name reads hivarcpenz. ev is reset to 0 so that 0 marks
        /// "not found".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool EgykonkretHivarcpenzKiolvas(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, int hivev, int hivbiztipid, int hivbszam, ref thivarcpenzadat adat, string tname)
        {
            try
            {
                adat.ev = 0;
                // A null tname throws here and is reported as false, like a database error.
                if ("ohivarcpenz" == tname.ToLower())
                {
                    var x = (from p in wkdcx.tmp_hivarcpenz where p.ev == ev && p.biztipid == biztipid && p.bszam == bszam && p.hivev == hivev && p.hivbiztipid == hivbiztipid && p.hivbszam == hivbszam select p).ToList();
                    foreach (var item in x)
                    {
                        adat.ev = item.ev;
                        adat.biztipid = item.biztipid;
                        adat.bszam = item.bszam;
                        adat.hivev = item.hivev;
                        adat.hivbiztipid = item.hivbiztipid;
                        adat.hivbszam = item.hivbszam;
                    }
                }
                else
                {
                    var x = (from p in wkdcx.hivarcpenz where p.ev == ev && p.biztipid == biztipid && p.bszam == bszam && p.hivev == hivev && p.hivbiztipid == hivbiztipid && p.hivbszam == hivbszam select p).ToList();
                    foreach (var item in x)
                    {
                        adat.ev = item.ev;
                        adat.biztipid = item.biztipid;
                        adat.bszam = item.bszam;
                        adat.hivev = item.hivev;
                        adat.hivbiztipid = item.hivbiztipid;
                        adat.hivbszam = item.hivbszam;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stores one link in the table chosen by tname, the same rule as the lookup. False covers
        /// any failure, including a duplicate key refused by the database.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HivarcpenzInsert(webkalmarEntities wkdcx, thivarcpenzadat adat, string tname)
        {
            try
            {
                if ("ohivarcpenz" == tname.ToLower())
                {
                    var ah = new tmp_hivarcpenz
                    {
                        ev = adat.ev,
                        biztipid = adat.biztipid,
                        bszam = adat.bszam,
                        hivev = adat.hivev,
                        hivbiztipid = adat.hivbiztipid,
                        hivbszam = adat.hivbszam,
                    };
                    wkdcx.tmp_hivarcpenz.Add(ah);
                    wkdcx.SaveChanges();
                }
                else
                {
                    var ah = new hivarcpenz
                    {
                        ev = adat.ev,
                        biztipid = adat.biztipid,
                        bszam = adat.bszam,
                        hivev = adat.hivev,
                        hivbiztipid = adat.hivbiztipid,
                        hivbszam = adat.hivbszam,
                    };
                    wkdcx.hivarcpenz.Add(ah);
                    wkdcx.SaveChanges();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion Hivarcpenz metodusok

        /// <summary>
        /// Marks a referenced document as used (valtozas 1) or takes the mark back (-1) by
        /// changing its felhasznalva counter.
        /// </summary>
        private bool Hivarcpenzhasznalttatesz(webkalmarEntities wkdcx, short hivev, int valtozas, int hivbiztipid, int hivbszam)
        {
            try
            {
                arcpenz a = (from p in wkdcx.arcpenz where p.ev == hivev && p.biztipid == hivbiztipid && p.bszam == hivbszam select p).FirstOrDefault();
                if (a == null) return false;
                a.felhasznalva = Convert.ToInt16(Math.Max(0, a.felhasznalva + valtozas));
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
