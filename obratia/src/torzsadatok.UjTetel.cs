/*
 * Builds the helper data for a new document line and checks an existing line, both against a fresh
 * webkalmarEntities context opened with ConnString. Getujtetelsegedadat reads the product, prices
 * every unit of measure through Araktualizal_a_tetelben or Araktualizal_a_tetelben_szallito, and
 * then restores the base unit. It then picks the VAT type from the header's eu_tipus and, when the
 * price lookup succeeded, works out the discount and whether a serial number is needed.
 * Egytettelcheck re-reads each referenced record and collects mismatch messages in error.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using obratiacommon;
using System.Collections;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Returns an ujtetelsegedadat filled from the database for termekid under the header in
        /// bizadat; kimorbej selects which pricing routine is called for each unit. The discount
        /// and serial number steps run only when the price lookup reports success, which for the
        /// second routine never happens because jo_az_ar is reset to false before it and is not
        /// passed to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ujtetelsegedadat Getujtetelsegedadat(tbizadat bizadat, int termekid, Boolean kimorbej) //2015-09-11: valóban csak ezeket az adatokat szedi össze a paraméterként megadottakból, miközben NEM végzi el! a felhasználó által esetleg kért módosításokat! Ezek helye a kódban: obratia/Backobita/KerectablaChanged metódus netto változás esetén és obratia/Backobita/GombVisszaSzamol metódus sor elején
        {
            // Wraps termekid in an anonymous object, which the LINQ queries below filter on.
            var par = new { termekid = termekid };
            webkalmarEntities webkalmarcontext = new webkalmarEntities(ConnString);
            string altparstring = GetAltparxml(webkalmarcontext);
            ujtetelsegedadat tetelsegedadat = new ujtetelsegedadat();
            EgyCikkAdatkiolvas(webkalmarcontext, par.termekid, ref tetelsegedadat.t);
            double arv = 0.0; Boolean jo_az_ar = false;

            //1. Az összes kegységet összegyűjtjük.
            tetelsegedadat.tte.termekid = par.termekid;
            IQueryable<kegyseg> sajatquery = from k in webkalmarcontext.kegyseg
                                             where k.termekid == par.termekid
                                             select k;
            foreach (kegyseg k in sajatquery)
            {
                kegysegrogziteshez akegy = new kegysegrogziteshez();
                akegy.nev = k.knev; akegy.kegysegid = k.kegysegid; akegy.alap = k.alap;
                // Records the base unit; the assignment on the next step overwrites it, so the
                // base unit actually comes from the FirstOrDefault search after the loop.
                if (k.alap == 1) tetelsegedadat.tte.kegysegid = akegy.kegysegid;
                // Each unit in turn, so its price is read below; the base unit and its prices are
                // put back after the loop.
                tetelsegedadat.tte.kegysegid = k.kegysegid;
                if (kimorbej)
                {
                    bool b = Araktualizal_a_tetelben(webkalmarcontext, ref tetelsegedadat.tte, bizadat.fejlec.artipid, bizadat.fejlec.partnerid,
                        ref jo_az_ar, bizadat.fejlec.arfolyam, bizadat.fejlec.devizae, bizadat.fejlec.afateljdat, ref arv);
                }
                else
                {
                    jo_az_ar = false;
                    bool b = Araktualizal_a_tetelben_szallito(webkalmarcontext, ref tetelsegedadat.tte, bizadat.fejlec.arfolyam,
                        bizadat.fejlec.devizae, bizadat.fejlec.afateljdat, ref arv, bizadat.fejlec.devrovnev);
                }
                // The pricing call wrote its results into tte, so they are copied into this unit's
                // entry before the next unit overwrites them.
                akegy.netto = tetelsegedadat.tte.nettoeladar;
                akegy.dnetto = tetelsegedadat.tte.nettodevizaeladar;
                akegy.nnetto = tetelsegedadat.tte.nettonyilvar;
                akegy.viszony = System.Convert.ToDouble(k.viszony);
                tetelsegedadat.allkegyseg.Add(akegy);
            }
            // If no unit has alap == 1, tte keeps the id and prices of the last unit in the loop.
            var ak = tetelsegedadat.allkegyseg.FirstOrDefault(a => a.alap == 1);
            if (ak != null) { tetelsegedadat.tte.kegysegid = ak.kegysegid; tetelsegedadat.tte.nettoeladar = ak.netto; tetelsegedadat.tte.nettodevizaeladar = ak.dnetto; tetelsegedadat.tte.nettonyilvar = ak.nnetto; }

            // Stays 0, and tetelsegedadat.afa is left as constructed, when eutip matches none of
            // the four cases below.
            int aktualis_afatipid = 0;
            if (bizadat.fejlec.eutip == eu_tipus.Belföldi)
            {
                aktualis_afatipid = ervenyes_afakulcs_afatipidje(webkalmarcontext, tetelsegedadat.t.afakeyert, bizadat.fejlec.afateljdat);
                EgyAfatipadatkiolvas(webkalmarcontext, aktualis_afatipid, ref tetelsegedadat.afa);
            }
            int aktualis_eutipid = 0;
            if (bizadat.fejlec.eutip == eu_tipus.EUs_adószámos_adóalany)//EU-s belföldi áfa
            {
                // Product tipus 0 and 1 choose different parameters; any other tipus leaves
                // aktualis_eutipid at 0.
                if (tetelsegedadat.t.tipus == 0) aktualis_eutipid = strproc.FindIntegerParam(altparstring, "EUADCAIN00", 0);
                if (tetelsegedadat.t.tipus == 1)
                {
                    // A tipus 1 product's own param string decides, through EUARDAIN00, which of
                    // two parameters from the altpar XML is used.
                    if (strproc.FindIntegerParam(tetelsegedadat.t.param, "EUARDAIN00", 0) == 0) aktualis_eutipid = strproc.FindIntegerParam(altparstring, "EUADCDIN00", 0);
                    else aktualis_eutipid = strproc.FindIntegerParam(altparstring, "EUADCKIN00", 0);
                }
                aktualis_afatipid = ervenyes_afakulcs_afatipidje(webkalmarcontext, aktualis_eutipid, bizadat.fejlec.afateljdat);
                EgyAfatipadatkiolvas(webkalmarcontext, aktualis_afatipid, ref tetelsegedadat.afa);
            }
            if (bizadat.fejlec.eutip == eu_tipus.Kozossegen_belul)//Harmadik EU-s Tag áfa
            {
                if (tetelsegedadat.t.tipus == 0) aktualis_eutipid = strproc.FindIntegerParam(altparstring, "EUADCAINH0", 0);
                if (tetelsegedadat.t.tipus == 1) aktualis_eutipid = strproc.FindIntegerParam(altparstring, "EUADCKINH0", 0);
                aktualis_afatipid = ervenyes_afakulcs_afatipidje(webkalmarcontext, aktualis_eutipid, bizadat.fejlec.afateljdat);
                EgyAfatipadatkiolvas(webkalmarcontext, aktualis_afatipid, ref tetelsegedadat.afa);
            }
            if (bizadat.fejlec.eutip == eu_tipus.Kozossegen_kivuliAFA_33)//EU-n kívüli számlák
            {
                aktualis_eutipid = strproc.FindIntegerParam(altparstring, "EUADCKIE00", 0);
                aktualis_afatipid = ervenyes_afakulcs_afatipidje(webkalmarcontext, aktualis_eutipid, bizadat.fejlec.afateljdat);
                EgyAfatipadatkiolvas(webkalmarcontext, aktualis_afatipid, ref tetelsegedadat.afa);
            }

            // jo_az_ar holds the result of the pricing call for the last unit in the loop, not for
            // the base unit.
            if (jo_az_ar)
            {
                {
                    double viszszam, eng;
                    int ei; int ci = 0;

                    // Clears only the diagonal of the shared engitips field, so flags from an
                    // earlier call do not carry over.
                    while (ci < 4)
                    {
                        engitips[ci, ci] = false;
                        ci++;
                    }
                    viszszam = bizadat.partengi;//kiindulópont: ez a partnerhez beállított engedmény
                    // ENGIRANG holds two digits: integer division by 10 yields the tens digit here
                    // and % 10 yields the units digit below, each going through strproc.mker. For
                    // 24 this gives 2 and then 4, setting engitips[0,0] and engitips[2,2]; a digit
                    // of 0 or 1 sets no flag.
                    eng = 0.0; ei = System.Convert.ToInt32(strproc.mker(System.Convert.ToDouble(strproc.FindIntegerParam(altparstring, "ENGIRANG", 0) / 10), 0));
                    if (ei > 1)
                    {
                        engitips[ei - 2, ei - 2] = true;
                    }
                    ei = System.Convert.ToInt32(strproc.mker(System.Convert.ToDouble(strproc.FindIntegerParam(altparstring, "ENGIRANG", 0) % 10), 0));
                    if (ei > 1)
                    {
                        engitips[ei - 2, ei - 2] = true;
                    }
                    // Each set flag cancels the partner discount when the matching product switch
                    // is 0.
                    if (engitips[0, 0]) if (tetelsegedadat.t.engpartner == 0) viszszam = 0.0;
                    if (engitips[2, 2]) if (tetelsegedadat.t.engpartcsoport == 0) viszszam = 0.0;
                    if (engitips[3, 3]) if (tetelsegedadat.t.engforg == 0) viszszam = 0.0;
                    // Product-level discounts are read only when that flag is set and the partner
                    // has engtermek == 1.
                    if (engitips[1, 1] && bizadat.partner.engtermek == 1)
                    {
                        // Keeps rows whose validity window contains today, with a null start or
                        // end counting as open.
                        IQueryable<termengi> tqsor = from t in webkalmarcontext.termengi
                                                     where t.termekid == par.termekid && (t.ervkezd <= DateTime.Today || t.ervkezd == null) &&
                                                           (t.ervveg >= DateTime.Today || t.ervveg == null)
                                                     select t;
                        var tqsor2 = from t in tqsor
                                     select new { engi = (double)t.engi };
                        // With several valid rows, eng ends up holding the last one enumerated;
                        // with none it stays 0.
                        foreach (var vegso in tqsor2)
                        {
                            eng = vegso.engi;
                        }
                    }
                    // Combines the partner value viszszam with the product value eng. With
                    // viszszam 5 and eng 3, case 0 keeps the larger magnitude (5), case 1 the
                    // smaller (3), and case 2 adds them (8). Any other ENGVISZONY leaves eng
                    // unchanged.
                    switch (bizadat.ENGVISZONY)
                    {
                        case 0: if (Math.Abs(viszszam) > Math.Abs(eng)) eng = viszszam; break;
                        case 1: if (Math.Abs(viszszam) < Math.Abs(eng)) eng = viszszam; break;
                        case 2: eng += viszszam; break;
                    }
                    tetelsegedadat.engi = eng;
                }
                tetelsegedadat.gyariszamszukseges = false;
                // The serial number check applies only when BARKODCONT is 1 and the document
                // type's besorolas is 1 or 7.
                if (strproc.FindIntegerParam(altparstring, "BARKODCONT", 0) == 1)
                    if (strproc.Eleme_e(bizadat.biztip.bt.besorolas, new int[] { 1, 7 }))
                    {
                        string szukgcontsop = strproc.FindStringParam(altparstring, "GCONTORZOCSROK", "");
                        if (!string.IsNullOrEmpty(szukgcontsop))
                        {
                            // GCONTORZOCSROK is a comma-separated list of group type ids;
                            // int.Parse throws on any entry that is not an integer.
                            var sointp = new { cfv = par, ints = from i in szukgcontsop.Split(',')
                                                                 select int.Parse(i) };
                            IQueryable<tcsop> gcontquery = from t in webkalmarcontext.tcsop where t.termekid == par.termekid && sointp.ints.Contains(t.tcstipid) select t;
                            IQueryable<int> gcontqosszes = from t in gcontquery select t.termekid;
                            IEnumerable<int> kapottlst = gcontqosszes.Distinct();
                            // The flag becomes true if the product belongs to at least one group
                            // whose tcstipid is in the list.
                            foreach (int k in kapottlst) tetelsegedadat.gyariszamszukseges = true;
                        }
                    }
            }
            return tetelsegedadat;
        }

        /// <summary>
        /// Checks a line's ids and values against the database and appends one Hungarian message
        /// per problem to error, clearing warning and error first. The return value comes only from
        /// the lookup calls, so it can be true while error holds messages, and callers need to
        /// inspect error as well. Any exception returns false, leaving whatever messages were
        /// already added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Egytettelcheck(tteteladat ta, ref string warning, ref string error)
        {
            try
            {
                webkalmarEntities webkalmarcontext = new webkalmarEntities(ConnString);
                Boolean ok = true; warning = string.Empty; error = string.Empty;

                if (ta.termekid == 0)
                {
                    error += "Hiányzó áruazonosító!" + Environment.NewLine;
                }
                else
                {
                    // The product is re-read into ta.termek; when termekid is 0 the read is
                    // skipped and the later tipus tests use whatever ta.termek already holds.
                    ok &= EgyCikkAdatkiolvas(webkalmarcontext, ta.termekid, ref ta.termek);
                    if (!(ta.termek.termekid == ta.termekid)) error += "Rossz áruazonosító!" + Environment.NewLine;
                }
                if (ta.kegysegid == 0)
                {
                    error += "Hiányzó kegyság!" + Environment.NewLine;
                }
                else
                {
                    ok &= EgyKegysegAdatkiolvas(webkalmarcontext, ta.kegysegid, ref ta.kegysegadat);
                    if (!(ta.kegysegadat.kegysegid == ta.kegysegid)) error += "Rossz kegység!" + Environment.NewLine;
                    // The line's conversion ratio must equal the stored ratio of its unit exactly.
                    if (!(ta.viszony == ta.kegysegadat.viszony)) error += "Rossz viszony!" + Environment.NewLine;
                }
                // This runs even when kegysegid is 0, so a missing unit can produce both the
                // missing-unit and the ratio message.
                if (ta.viszony <= 0.0) error += "Rossz viszony!" + Environment.NewLine;
                // A warehouse is required only for products with tipus 0.
                if ((ta.termek.tipus == 0) && (string.IsNullOrEmpty(ta.raktid)))
                {
                    error += "Hiányzó raktár!" + Environment.NewLine;
                }
                if ((ta.termek.tipus == 0) && (!string.IsNullOrEmpty(ta.raktid)))
                {
                    ok &= Egyraktaradatkiolvas(webkalmarcontext, ta.raktid, ref ta.raktar);
                    if (ta.raktar.raktid != ta.raktid) error += "Rossz raktáazonosító!" + Environment.NewLine;
                }
                if (ta.afatipid == 0)
                {
                    error += "Hiányzó áfatípus!" + Environment.NewLine;
                }
                else
                {
                    ok &= EgyTAfatipadatkiolvas(webkalmarcontext, ta.afatipid, ref ta.afatipadat);
                    if (!(ta.afatipadat.afatipdat.afatipid == ta.afatipid)) error += "Rossz áfatípus!" + Environment.NewLine;
                    // The line's VAT rate must exactly equal the rate stored for its VAT type,
                    // after conversion to double.
                    if (!(ta.afa == System.Convert.ToDouble(ta.afatipadat.afatipdat.afa))) error += "Rossz áfakulcs!" + Environment.NewLine;
                }
                // Zero prices are accepted; only negative ones are reported.
                if (ta.nettoeladar < 0.0) error += "Rossz eladási ár!" + Environment.NewLine;
                if (ta.nettodevizaeladar < 0.0) error += "Rossz devizaeladási ár!" + Environment.NewLine;
                return ok;
            }
            catch
            {
                return false;
            }

        }
    }
}
