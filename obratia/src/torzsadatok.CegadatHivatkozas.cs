/*
 * Reads and writes data through Entity Framework contexts: the class's own wkdc context, or one a
 * caller passes in. The code covers the company profile string, warehouses, single document lines,
 * and the link rows between a document and the documents it refers to. Link rows live in two
 * tables. tmp_hivarcpenz holds the editing slot, keyed by user id in ev and slot in bszam, and
 * hivarcpenz holds the archive; a tname or order string picks between them. Hivbizepit fills the
 * slot's links from its lines; HivbizLista and ElolegLista then read those links back and build
 * totals and VAT breakdowns, and ElolegHozzaad adds advance invoices into bizadat.eloleg with a
 * sign. Nearly every public method catches any exception and reports it as false or an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Runtime.CompilerServices;
using System.Data.Entity.Core.Objects;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Windows;

namespace obratia
{
    public partial class torzsadatok
    {
        #region Céginformáció xml metodusok

        /// <summary>
        /// Returns the profile of the first krceg row as the store returns it; no ordering is
        /// applied, so with several rows the pick depends on the database. A missing row or an
        /// empty profile yields the fixed default string instead, so the result is never empty.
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
        /// Same as the parameterless overload, but queries the context the caller passes in rather
        /// than the class's wkdc field.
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
        /// When rows named "EGYEDI" exist, each one's stored profile is combined with adat.profile
        /// through XmlCompare and overwritten with the result. An empty stored profile is replaced
        /// by a fixed default before combining. Otherwise adat itself is inserted under that name.
        /// Returns the last combined profile or the inserted one, and an empty string if any step
        /// throws.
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
                        if (string.IsNullOrEmpty(cad))
                            cad = "Áfakulcs:27;KSZTÁF:1-1";
                        // With several "EGYEDI" rows, a ends up holding the result for the last
                        // one enumerated.
                        a = XmlCompare(cad, adat.profile);
                        item.profile = a;
                    }
                }
                else
                {
                    // cegnev of the caller's object is overwritten, so whatever name it carried is
                    // lost before insertion.
                    adat.cegnev = "EGYEDI";
                    this.wkdc.krceg.Add(adat);
                    a = adat.profile;
                }
                // One SaveChanges commits either the updated profiles or the new row.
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
        /// Copies raktid and raktarnev of the warehouse with the given id into adat. Returns true
        /// even when nothing matches; false only on an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool Egyraktaradatkiolvas(webkalmarEntities wkdcx, string raktid, ref raktar adat)
        {
            try
            {
                // Cleared first so a caller can tell "not found" by an empty raktid. If several
                // rows matched, the last one enumerated would win.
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

        /// <summary>
        /// Every warehouse, sorted by raktid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<raktar> GetAllraktar()
        {
            return this.wkdc.raktar.OrderBy(c => c.raktid).ToList();
        }

        /// <summary>
        /// newormodi chooses the operation: 0 inserts adat, 1 renames the existing warehouse with
        /// the same raktid, and 2 deletes it. Any other value only calls SaveChanges. Deletion is
        /// refused while any arctet line still uses the warehouse. Returns the raktid on success
        /// and an empty string on refusal or exception.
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
                if (newormodi == 2)
                {
                    // Document lines that point at this warehouse; a non-zero count blocks
                    // deletion, so lines never refer to a removed warehouse.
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
                        // An empty s is the refusal signal for newormodi 2. SaveChanges below then
                        // runs with nothing pending from this call.
                        s = string.Empty;
                    }
                }
                wkdc.SaveChanges();
                // For deletion, s is either the deleted raktid or the empty refusal marker.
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
        /// Fills adat from the arctet line with the given tetelid, converting each column with
        /// Convert. Returns true when nothing matches, leaving tetelid 0, and false only on an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool EgykonkretTetelKiolvas(webkalmarEntities wkdcx, int tetelid, ref tteteladat adat)
        {
            try
            {
                // Zeroed first because callers such as Hivatkozottszallitoadatkiolvas and
                // Hivatkozottkeszletvisszair treat tetelid 0 as "line not found". Other fields
                // keep whatever adat held.
                adat.tetelid = 0;
                var x = from p in wkdcx.arctet where p.tetelid == tetelid select p;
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

        /// <summary>
        /// The document a line refers to (hivtetelid): its number, date and type name into the
        /// line, the foreign type name too when a language is given. A line without reference
        /// stays as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hivatkozottszallitoadatkiolvas(webkalmarEntities wkdcx, ref tteteladat tetel, int nyelvid)
        {
            try
            {
                // A line with no reference is left untouched and counts as success.
                if (tetel.hivtetelid == 0) return true;
                tteteladat hivtetel = new tteteladat();
                // A read error aborts with false. A referenced line that no longer exists (tetelid
                // still 0) is not an error and leaves tetel unchanged.
                if (!EgykonkretTetelKiolvas(wkdcx, tetel.hivtetelid, ref hivtetel)) return false;
                if (hivtetel.tetelid == 0) return true;
                // The referenced line's year, type and number identify its document header.
                // Without a header, number and date stay unset while the type name below is still
                // filled.
                arcpenz a = (from p in wkdcx.arcpenz where p.ev == hivtetel.ev && p.biztipid == hivtetel.biztipid && p.bszam == hivtetel.bszam select p).FirstOrDefault();
                if (a != null)
                {
                    tetel.hivbszamstr = a.bszamstr;
                    tetel.hivbizkelt = a.bizkelt;
                }
                tbiztipadat bt = new tbiztipadat();
                if (!EgyBiztipkiolvas(wkdcx, hivtetel.biztipid, ref bt)) return false;
                tetel.hivbiznev = bt.nev ?? string.Empty;
                // A nyelvid of 0 or less skips the foreign name, leaving hivbizidegennev as it
                // was.
                if (nyelvid > 0) tetel.hivbizidegennev = NyelvielemOlvas(wkdcx, nyelvid, 5, hivtetel.biztipid);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes a stored line's quantity back to the line it refers to (hivtetelid): the settled
        /// quantity (kiegymennyiseg, procedure arctet_kmupdate) grows by it; a negative quantity
        /// takes it back. With foglalasis the reservation of the referred line (lefoglaltmenny,
        /// arctet_lfupdate) is released by as much as is reserved of it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hivatkozottkeszletvisszair(webkalmarEntities wkdcx, tteteladat tetel, int hivtetelid, bool foglalasis)
        {
            try
            {
                // The stored procedure reports through the Errid output parameter; a non-zero
                // value is read as success here.
                ObjectParameter _retval = new ObjectParameter("Errid", 0);
                wkdcx.arctet_kmupdate(hivtetelid, Convert.ToDecimal(tetel.mennyiseg), _retval);
                bool res = Convert.ToInt32(_retval.Value) != 0;
                // Only a positive quantity releases a reservation; a negative one only reverses
                // the settled quantity.
                if (foglalasis && tetel.mennyiseg > 0)
                {
                    tteteladat hivtetel = new tteteladat();
                    // Re-reads the referred line after arctet_kmupdate, so lefoglaltmenny is its
                    // current reservation.
                    res &= EgykonkretTetelKiolvas(wkdcx, hivtetelid, ref hivtetel);
                    // Release is capped by what is reserved: with 5 pieces stored and 3 reserved,
                    // 3 is released; with 8 reserved, 5 is released.
                    double felszabadul = Math.Min(hivtetel.lefoglaltmenny, tetel.mennyiseg);
                    if (felszabadul > 0)
                    {
                        _retval = new ObjectParameter("Errid", 0);
                        wkdcx.arctet_lfupdate(hivtetelid, Convert.ToDecimal(-felszabadul), _retval);
                        // Results are combined with &=, so a failed step turns the result false
                        // but later steps still run.
                        res &= Convert.ToInt32(_retval.Value) != 0;
                    }
                }
                return res;
            }
            catch
            {
                return false;
            }
        }

        #endregion Tétel metodusok

        #region Hivarcpenz metodusok

        /// <summary>
        /// Looks for one link row with all six key values, in tmp_hivarcpenz when tname is
        /// "ohivarcpenz" (any case) and in hivarcpenz otherwise. Found keys are copied into adat;
        /// absence leaves adat.ev at 0. Returns false only on an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool EgykonkretHivarcpenzKiolvas(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, int hivev, int hivbiztipid, int hivbszam, ref thivarcpenzadat adat, string tname)
        {
            try
            {
                // The 0 marks "no such link"; Hivbizepit relies on it to skip existing links.
                adat.ev = 0;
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
        /// Inserts one link row from adat into the table tname selects, using the same
        /// "ohivarcpenz" rule as the lookup. Each call saves immediately, so earlier inserts in a
        /// loop persist even if a later one fails.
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

        /// <summary>
        /// Adds to the editing slot (tmp_hivarcpenz: ev = user id, bszam = slot) a link to every
        /// document that a line of the slot refers to (hivtetelid) and is not linked yet. Links
        /// without lines (advance invoices, contracts) are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hivbizepit(webkalmarEntities wkdcx, short fiok, int uid, int biztipid)
        {
            try
            {
                bool res = true;
                // Distinct referenced line ids of the slot's lines; lines with hivtetelid 0 refer
                // to nothing and are dropped.
                List<int> hivtetelek = (from t in wkdcx.tmp_arctet
                                        where t.ev == uid && t.biztipid == biztipid && t.bszam == fiok && t.hivtetelid != 0
                                        select t.hivtetelid).Distinct().ToList();
                // Maps those line ids to the documents holding them. Several lines of one
                // document, say tetelid 10 and 11 of the same invoice, collapse into a single
                // document.
                var hivbizek = (from a in wkdcx.arctet
                                where hivtetelek.Contains(a.tetelid)
                                select new { a.ev, a.biztipid, a.bszam }).Distinct().ToList();
                foreach (var h in hivbizek)
                {
                    thivarcpenzadat adat = new thivarcpenzadat();
                    // The slot's own key is uid as ev, biztipid and fiok as bszam, matching the
                    // layout the summary describes.
                    res &= EgykonkretHivarcpenzKiolvas(wkdcx, uid, biztipid, fiok, h.ev, h.biztipid, h.bszam, ref adat, "ohivarcpenz");
                    // An existing link is left alone, so repeated calls do not duplicate rows.
                    if (adat.ev != 0) continue;
                    // A uid outside the short range throws in Convert.ToInt16, which the outer
                    // catch turns into false.
                    adat.ev = Convert.ToInt16(uid);
                    adat.biztipid = biztipid;
                    adat.bszam = fiok;
                    adat.hivev = h.ev;
                    adat.hivbiztipid = h.biztipid;
                    adat.hivbszam = h.bszam;
                    res &= HivarcpenzInsert(wkdcx, adat, "ohivarcpenz");
                }
                return res;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The documents a document refers to, in the order of their numbers. order
        /// "hivbizsorszam" reads the editing slot (ev = user id, bszam = slot), any other the
        /// archive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HivbizsOlvas(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, ref List<thivarcpenzadat> hivbiz, string order, int nyelvid)
        {
            try
            {
                // Cleared before filling. HivbizLista builds its whole list before AddRange, so on
                // an exception the caller's list stays empty rather than partly filled.
                hivbiz.Clear();
                hivbiz.AddRange(HivbizLista(wkdcx, ev, biztipid, bszam, order == "hivbizsorszam", nyelvid));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each referenced document with its number, type (name, foreign name in language
        /// nyelvid), totals and stored VAT breakdown.
        /// </summary>
        private List<thivarcpenzadat> HivbizLista(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, bool tmp, int nyelvid)
        {
            // The slot table is read when tmp is true and the archive otherwise; both yield the
            // same six key fields.
            var kapcsolatok = tmp
                ? (from p in wkdcx.tmp_hivarcpenz where p.ev == ev && p.biztipid == biztipid && p.bszam == bszam
                   select new { p.ev, p.biztipid, p.bszam, p.hivev, p.hivbiztipid, p.hivbszam }).ToList()
                : (from p in wkdcx.hivarcpenz where p.ev == ev && p.biztipid == biztipid && p.bszam == bszam
                   select new { p.ev, p.biztipid, p.bszam, p.hivev, p.hivbiztipid, p.hivbszam }).ToList();
            List<thivarcpenzadat> res = new List<thivarcpenzadat>();
            // Sorted by referenced year, then type, then number.
            foreach (var k in kapcsolatok.OrderBy(x => x.hivev).ThenBy(x => x.hivbiztipid).ThenBy(x => x.hivbszam))
            {
                thivarcpenzadat adat = new thivarcpenzadat();
                adat.ev = k.ev;
                adat.biztipid = k.biztipid;
                adat.bszam = k.bszam;
                adat.hivev = k.hivev;
                adat.hivbiztipid = k.hivbiztipid;
                adat.hivbszam = k.hivbszam;
                tbiztipadat bt = new tbiztipadat();
                // The return value is ignored; a failed lookup leaves the type name empty and
                // besorolas at bt's initial value.
                EgyBiztipkiolvas(wkdcx, k.hivbiztipid, ref bt);
                adat.hivbesorolas = bt.besorolas;
                adat.hivbiznev = bt.nev ?? string.Empty;
                if (nyelvid > 0) adat.idegenhivbiznev = NyelvielemOlvas(wkdcx, nyelvid, 5, k.hivbiztipid);
                // Without a header for the referenced document the amounts, number string, date
                // and rate keep their initial values.
                arcpenz a = (from p in wkdcx.arcpenz where p.ev == k.hivev && p.biztipid == k.hivbiztipid && p.bszam == k.hivbszam select p).FirstOrDefault();
                if (a != null)
                {
                    adat.bszamstr = a.bszamstr;
                    // Null gross or net totals become 0.
                    adat.brutto = Convert.ToDouble(a.bruttovegosszeg ?? 0);
                    adat.netto = Convert.ToDouble(a.nettovegosszeg ?? 0);
                    adat.devizabrutto = Convert.ToDouble(a.devizabruttovegosszeg);
                    adat.devizanetto = Convert.ToDouble(a.devizanettovegosszeg);
                    // The VAT fulfilment date falls back to the general fulfilment date when it is
                    // null.
                    adat.afateljdat = a.afateljdat ?? a.teljdat;
                    adat.arfolyam = Convert.ToDouble(a.arfolyam);
                }
                tbizadat seged = new tbizadat();
                // The referenced document's stored VAT breakdown is loaded into a scratch
                // tbizadat; only its afabont is kept.
                AfabontasKiolvas(wkdcx, k.hivev, k.hivbiztipid, k.hivbszam, ref seged);
                afatip at = new afatip();
                for (int i = 0; i < seged.afabont.Count; i++)
                {
                    EgyAfatipadatkiolvas(wkdcx, seged.afabont.Afakey(i), ref at);
                    // Entries whose VAT key finds no VAT type (afatipid 0) keep their stored names
                    // unchanged.
                    if (at.afatipid == 0) continue;
                    seged.afabont.AfanevModi(i, at.afabiznev);
                    if (nyelvid > 0) seged.afabont.AfaidegennevModi(i, NyelvielemOlvas(wkdcx, nyelvid, 10, at.afatipid));
                }
                adat.afafelbont = seged.afabont;
                res.Add(adat);
            }
            return res;
        }

        /// <summary>
        /// The advance invoices a final invoice settles into bizadat.eloleg: the referenced
        /// documents with a stored VAT breakdown that no line of the document refers to (documents
        /// referred to by lines, such as delivery notes, are invoiced by those lines). order
        /// "elolegszamlakorder" reads the editing slot, any other the archive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ElolegSzamlakKiolvas(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, ref tbizadat bizadat, string order)
        {
            try
            {
                // Only this exact order string reads the editing slot.
                bool tmp = order == "elolegszamlakorder";
                // Entries are appended with sign 1; bizadat.eloleg.szamlak is not cleared here,
                // which is why the caller must empty it first.
                foreach (thivarcpenzadat h in ElolegLista(wkdcx, ev, biztipid, bszam, tmp, bizadat.fejlec.nyelvid))
                    ElolegHozzaad(bizadat, h, 1);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// For a document that invalidates others: the advance invoices settled by the documents
        /// it refers to, with their amounts negated, so that the invalidation gives back what the
        /// invalidated invoice deducted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ElolegSzamlakKiolvas_ervenyteleniteshez(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, ref tbizadat bizadat, string order)
        {
            try
            {
                bool tmp = order == "elolegszamlakorder";
                // Passing nyelvid 0 skips foreign names for the invalidated documents themselves;
                // only their keys are used.
                foreach (thivarcpenzadat ervtelen in HivbizLista(wkdcx, ev, biztipid, bszam, tmp, 0))
                    foreach (thivarcpenzadat h in ElolegLista(wkdcx, ervtelen.hivev, ervtelen.hivbiztipid, ervtelen.hivbszam, false, bizadat.fejlec.nyelvid))
                        ElolegHozzaad(bizadat, h, -1);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the linked documents of a document that have a stored VAT breakdown and that no
        /// line of the document refers to. For example, with links to delivery note D, referred to
        /// by lines, and advance invoice E, with no lines and a two-rate breakdown, only E is
        /// returned.
        /// </summary>
        private List<thivarcpenzadat> ElolegLista(webkalmarEntities wkdcx, int ev, int biztipid, int bszam, bool tmp, int nyelvid)
        {
            // Lines are read from the slot or the archive by the same tmp flag used for the links.
            List<int> hivtetelek = tmp
                ? (from t in wkdcx.tmp_arctet where t.ev == ev && t.biztipid == biztipid && t.bszam == bszam select t.hivtetelid).ToList()
                : (from t in wkdcx.arctet where t.ev == ev && t.biztipid == biztipid && t.bszam == bszam select t.hivtetelid).ToList();
            // The documents the lines point at; these are excluded because they are billed through
            // the lines.
            var sorbizek = (from a in wkdcx.arctet where hivtetelek.Contains(a.tetelid) select new { a.ev, a.biztipid, a.bszam }).Distinct().ToList();
            return (from h in HivbizLista(wkdcx, ev, biztipid, bszam, tmp, nyelvid)
                    where h.afafelbont.Count > 0 && !sorbizek.Any(s => s.ev == h.hivev && s.biztipid == h.hivbiztipid && s.bszam == h.hivbszam)
                    select h).ToList();
        }

        /// <summary>
        /// Adds one advance invoice to bizadat.eloleg, its amounts and breakdown taken with the
        /// sign given; the first one after the caller emptied the list starts the totals and the
        /// breakdown afresh.
        /// </summary>
        private static void ElolegHozzaad(tbizadat bizadat, thivarcpenzadat h, int elojel)
        {
            // An empty list starts a fresh accumulation: the breakdown and all four totals reset
            // before the first entry is added.
            if (bizadat.eloleg.szamlak.Count == 0)
            {
                bizadat.eloleg.afafelbont.Init();
                bizadat.eloleg.brutto = 0;
                bizadat.eloleg.netto = 0;
                bizadat.eloleg.devizabrutto = 0;
                bizadat.eloleg.devizanetto = 0;
            }
            // h itself is changed, so the entry stored in szamlak carries the signed amounts used
            // in the totals.
            h.brutto *= elojel;
            h.netto *= elojel;
            h.devizabrutto *= elojel;
            h.devizanetto *= elojel;
            // A new breakdown holds the signed copy of h's entries along with their names. h's
            // original breakdown is replaced by it after the loop.
            TAfaFelbont felbont = new TAfaFelbont();
            for (int i = 0; i < h.afafelbont.Count; i++)
            {
                felbont.Add(elojel * h.afafelbont.NettoErtek(i), h.afafelbont.AfaKulcs(i), elojel * h.afafelbont.DevNettoErtek(i), h.arfolyam, h.afafelbont.Afakey(i));
                felbont.AfanevModi(felbont.Count - 1, h.afafelbont.Afanev(i));
                felbont.AfaidegennevModi(felbont.Count - 1, h.afafelbont.Afaidegennev(i));
                // The same signed net and foreign net values go into the accumulated breakdown;
                // entries with the same key may be combined by TAfaFelbont, whose behaviour is not
                // visible here. Names are not copied into this one.
                bizadat.eloleg.afafelbont.Add(elojel * h.afafelbont.NettoErtek(i), h.afafelbont.AfaKulcs(i), elojel * h.afafelbont.DevNettoErtek(i), h.arfolyam, h.afafelbont.Afakey(i));
            }
            // From here on, h.afafelbont is the signed copy, matching the signed totals.
            h.afafelbont = felbont;
            bizadat.eloleg.szamlak.Add(h);
            bizadat.eloleg.brutto += h.brutto;
            bizadat.eloleg.netto += h.netto;
            bizadat.eloleg.devizabrutto += h.devizabrutto;
            bizadat.eloleg.devizanetto += h.devizanetto;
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
                // Returns false when the referenced document header does not exist.
                arcpenz a = (from p in wkdcx.arcpenz where p.ev == hivev && p.biztipid == hivbiztipid && p.bszam == hivbszam select p).FirstOrDefault();
                if (a == null) return false;
                // The counter is clamped at 0: a value of 0 with valtozas -1 stays 0. A result
                // beyond the short range throws and yields false.
                a.felhasznalva = Convert.ToInt16(Math.Max(0, a.felhasznalva + valtozas));
                // Saved at once, independent of any other pending work on the same context.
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
