/*
 * Imports one document that arrived as web XML into the local document structure `badat` and
 * stages its line items in `tmp_arctet`. It first finds the buyer. It tries the external code,
 * then the name, then the tax number, and then asks the user to pick from similar partners. If
 * none is chosen and the user does not refuse, it inserts a new partner. It then fills the header
 * from the XML and derives the currency, EU type, VAT keys and prices for each item. All item rows
 * are saved in one `SaveChanges`. Only when every check along the way succeeded is the matching
 * `xmlsetlocal` row marked with status 1. The method returns false when the user refuses, when any
 * step throws, or when a check fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using obratiacommon;
using System.Data.Entity;
using obratia.webstore;
using System.Data;
using System.Windows;
using System.Data.Common;
using System.Windows.Input;
using static obratiacommon.strproc;
using System.Runtime.CompilerServices;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Bizonylat importálása webes adatból
        /// </summary>
        /// <param name="badat">A bizonylat adatai</param>
        /// <param name="adat">A partner adatai</param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BizonylatbetoltWeb(ref tbizadat badat, webxmlimportdisplay adat)
        {
            // The lambdas below read the imported data through this wrapper object, which holds
            // the same reference as `adat`.
            var adatok = new
            {
                adat = adat
            };
            // Each call opens its own context on `ConnString`. The `finally` block closes its
            // connection if it is still open.
            webkalmarEntities webbol = new webkalmarEntities(ConnString);
            bool mehet=true;
            int pid=0;

            // First lookup matches the stored `idegenid` against the incoming partner code. With
            // duplicates, `FirstOrDefault` takes the first row.
            partner p = webbol.partner.Where(x => x.idegenid == adatok.adat.biz.fejlec.vevo.nev.partnerkod).FirstOrDefault();
            if (p != null)
                pid = p.partnerid;
            if (pid == 0)
            {
                // Second lookup is by name. When the incoming `nev2` is null or empty the `nev2`
                // condition is true for every row, so only `nev1` must match.
                p=webbol.partner.Where(x=> x.nev1 == adatok.adat.biz.fejlec.vevo.nev.Value && (string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.nev2) ? true : x.nev2==adatok.adat.biz.fejlec.vevo.nev2)).FirstOrDefault();
                if (p != null)
                    pid = p.partnerid;
            }
            if (pid == 0)
            {
                // Third lookup is by tax number, tried only if both earlier lookups found nothing.
                p = webbol.partner.Where(x => x.adoszam == adatok.adat.biz.fejlec.vevo.adoszam).FirstOrDefault();
                if (p != null)
                    pid = p.partnerid;
            }
            mehet=true;
            if (pid == 0)
            {
                // The similar-partner search and its dialog run only when all three exact lookups
                // left `pid` at 0.
                var hpartnerek = PartnerekKeresHasonlo(webbol, adatok.adat.biz.fejlec.vevo.nev.Value, adatok.adat.biz.fejlec.vevo.nev2);
                if (hpartnerek.Count() > 0)
                {
                    var hasonlopartnerek = new obratia.webstore.hasonlopartnerek();
                    // The label starts with `pnev`. The country is appended with no separator, and
                    // every later address part gets ", ". For example "Kis", "HU", "1111" gives
                    // "KisHU, 1111".
                    hasonlopartnerek.eredetinev.Text = adatok.adat.pnev;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.orszag) ? "" : adatok.adat.biz.fejlec.vevo.cim.orszag;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.irszam) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.irszam;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.telepules) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.telepules;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.kozternev) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.kozternev;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.hazszam) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.hazszam;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.epulet) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.epulet;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.lepcsohaz) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.lepcsohaz;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.emelet) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.emelet;
                    hasonlopartnerek.eredetinev.Text += string.IsNullOrEmpty(adatok.adat.biz.fejlec.vevo.cim.ajto) ? "" : ", " + adatok.adat.biz.fejlec.vevo.cim.ajto;
                    hasonlopartnerek.eredetinev.Text = hasonlopartnerek.eredetinev.Text.Trim();

                    hasonlopartnerek.dgItems.ItemsSource = hpartnerek;
                    hasonlopartnerek.Owner = Application.Current.MainWindow;
                    // The wait cursor is cleared while the modal dialog is open and set again
                    // after it closes.
                    Mouse.OverrideCursor = null;

                    hasonlopartnerek.ShowDialog();
                    // If `DialogResult` is true, the chosen partner id is used. If it is false,
                    // `ujpartner` decides: true leaves `pid` at 0 so a new partner is created, and
                    // false aborts. If it is null, `pid` stays 0 and `mehet` stays true, so a new
                    // partner is created.
                    if (hasonlopartnerek.DialogResult != null)
                    {
                        if (hasonlopartnerek.DialogResult == true)
                        {
                            pid = hasonlopartnerek.partnerid;
                        }
                        else
                            mehet = hasonlopartnerek.ujpartner;
                    }
                    Mouse.OverrideCursor = Cursors.Wait;
                }
            }
            // This exit happens before anything has been written to the database.
            if (!mehet)
                return false;

            try
            {
                int biztipidseged = 0;

                // Success flag, ANDed through the later checks. Only if it is still true at the
                // end is the `xmlsetlocal` row marked.
                bool hunyom = true;
                tbizadat badat2 = new tbizadat();
                tarcpenzadat pdat = new tarcpenzadat();

                string s = string.Empty;

                // A new partner is built from the incoming buyer data. Its `idegenid` is the
                // partner code, so later imports with the same code resolve in the first lookup.
                if (pid == 0 && mehet)
                {
                    // Partner group type taken from `Altparam`. The default 0 means no group row
                    // is added.
                    int pcstipid = strproc.FindIntegerParam(prgvar.Altparam, "PCSOPBETOLTXML", 0);
                    partner partnerk = new partner
                    {
                        partnerid = 0,
                        kulsoid = adatok.adat.biz.fejlec.vevo.nev.partnerkod,
                        idegenid = adatok.adat.biz.fejlec.vevo.nev.partnerkod,
                        nev1 = adatok.adat.biz.fejlec.vevo.nev.Value,
                        nev2 = adatok.adat.biz.fejlec.vevo.nev2,
                        orszag = adatok.adat.biz.fejlec.vevo.cim.orszag,
                        telepules = adatok.adat.biz.fejlec.vevo.cim.telepules,
                        irsz = adatok.adat.biz.fejlec.vevo.cim.irszam,
                        utca = adatok.adat.biz.fejlec.vevo.cim.kozternev,
                        kozterjell = adatok.adat.biz.fejlec.vevo.cim.kozterjell,
                        hazszam = adatok.adat.biz.fejlec.vevo.cim.hazszam,
                        epulet = adatok.adat.biz.fejlec.vevo.cim.epulet,
                        lepcsohaz = adatok.adat.biz.fejlec.vevo.cim.lepcsohaz,
                        emelet = adatok.adat.biz.fejlec.vevo.cim.emelet,
                        ajto = adatok.adat.biz.fejlec.vevo.cim.ajto,
                        adoszam = adatok.adat.biz.fejlec.vevo.adoszam,
                        euadoszam = adatok.adat.biz.fejlec.vevo.kozadoszam,
                        email = adatok.adat.biz.fejlec.vevo.email,
                        artipid = 0,
                        atutalasnap = 0,
                        csodjelzo = 0,
                        engforg = 1,
                        engi = 0,
                        engpartcsoport = 1,
                        engtermek = 1,
                        fizmodtip = 0,
                        hasznalt = 0,
                        kruserid = prgvar.Aktuseradat.kruserid,
                        megjelenik = 1,
                        pidregi = 0
                    };
                    string param = string.Empty;
                    strproc.SetStringParam(ref param, "WEBXMLPCSOP", "1");
                    // `PARTNERTIPUS` is 3 when the tax number is blank or whitespace, and 0
                    // otherwise.
                    var ptip = string.IsNullOrWhiteSpace(partnerk.adoszam) ? 3 : 0;
                    strproc.SetIntegerParam(ref param, "PARTNERTIPUS", ptip);
                    partnerk.param = param;
                    // `PartnerInsertModi` returns the new id. A result of 0 clears the success
                    // flag, but processing continues with `pid` 0.
                    partnerk.partnerid = PartnerInsertModi(webbol, partnerk);
                    hunyom = hunyom && partnerk.partnerid != 0;

                    if (pcstipid != 0 && partnerk.partnerid > 0)
                    {
                        pcsop pcs = new pcsop
                        {
                            partnerid = partnerk.partnerid,
                            pcstipid = pcstipid,
                            prim = 1
                        };
                        // The group row is only added to the context here. It is written by the
                        // `SaveChanges` after the item loop.
                        webbol.pcsop.Add(pcs);
                    }
                    pid = partnerk.partnerid;
                }
                System.Threading.Thread.Sleep(100);

                // The current user id is narrowed to `short`. It is used both as the header year
                // field and as the header `kruserid`. A value above 32767 throws, and the catch
                // turns that into false.
                short ev = Convert.ToInt16(prgvar.Aktuseradat.kruserid);

                int bankid = strproc.FindIntegerParam(prgvar.Altparam, _BIZONYLATKEZEL_ALAPFIOK, 1);
                // Currency flag: "huf" in any letter case gives 0 and any other code gives 1. A
                // null currency code throws and the method returns false.
                short deve = (short)(adatok.adat.biz.fejlec.bizonylatinfo.devizatip.ToUpper() == "HUF" ? 0 : 1);

                // Invoice type mapping: `nincsen` gives 0, `eu` gives 1, and any other value gives
                // 2. This drives the VAT key choice for each item.
                short eutip = (short)(adatok.adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.szamlatipusa == webstore.bizonylatFejlecBizonylatinfoBizonylatipuskodSzamlatipusa.nincsen ? 0 : adatok.adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.szamlatipusa == webstore.bizonylatFejlecBizonylatinfoBizonylatipuskodSzamlatipusa.eu ? 1 : 2);

                // This runs before `biztipid` is overwritten below, so `Fiokalapraallit` receives
                // the header's previous number and type.
                hunyom &= Fiokalapraallit(webbol, Convert.ToInt16(badat.fejlec.bszam), badat.fejlec.biztipid, badat);

                badat.fejlec.arftip = 1;

                badat.fejlec.artipid = (short)adatok.adat.biz.fejlec.bizonylatinfo.artipuskod;

                // The type id is copied into a local so the query below filters on a plain
                // variable.
                badat.fejlec.biztipid = (int)adatok.adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.Value;
                biztipidseged = badat.fejlec.biztipid;
                biztip biztipid = webbol.biztip.Where(x => x.biztipid == biztipidseged).FirstOrDefault();
                if (biztipid != null)
                {
                    // A type with direction -1, a corrective classification, or a type missing
                    // from `biztip` clears the success flag. The import still goes on, but the XML
                    // row is not marked.
                    if (biztipid.iranya == -1 || biztipid.besorolas == bizbesorol.Helyesbito)
                        hunyom = false;
                }
                else{
                    hunyom = false;
                }                
                
                badat.fejlec.bszamstr = string.Empty;

                badat.fejlec.devizae = deve;
                badat.fejlec.bizkelt = adatok.adat.biz.fejlec.bizonylatinfo.kialldatum;
                badat.fejlec.fizhat = adatok.adat.biz.fejlec.bizonylatinfo.fizhatarido;
                badat.fejlec.teljdat = adatok.adat.biz.fejlec.bizonylatinfo.teljdatum;
                // The VAT fulfilment date equals the fulfilment date. Both the exchange rate
                // lookup and the VAT key lookups use it.
                badat.fejlec.afateljdat = badat.fejlec.teljdat;
                // For HUF documents the currency name is empty and the bank id is 0. Otherwise the
                // configured bank (default 1) supplies the rate.
                if (badat.fejlec.devizae == 0)
                {
                    badat.fejlec.devrovnev = string.Empty;
                    badat.fejlec.bankid = 0;
                }
                else
                {
                    badat.fejlec.bankid = bankid;
                    badat.fejlec.devrovnev = adatok.adat.biz.fejlec.bizonylatinfo.devizatip.ToUpper();
                    arfolyam x = new arfolyam();
                    // Fills `badat.arfolyam` by reference for the bank, currency and date. Its
                    // `devertk` becomes the header rate used for the item prices.
                    GetAktualisArfolyam(webbol, badat.fejlec.bankid, badat.fejlec.devrovnev, badat.fejlec.afateljdat, ref badat.arfolyam);
                    badat.fejlec.arfolyam = Convert.ToDouble(badat.arfolyam.devertk);
                }
                
                badat.fejlec.eutip = eutip;

                badat.fejlec.ev = ev;
                badat.fejlec.feladva = DateTime.MinValue;
                badat.fejlec.felelosid = 0;
                badat.fejlec.felhasznalva = 0;
                badat.fejlec.fizmodid = (int)adatok.adat.biz.fejlec.bizonylatinfo.fizmodkod;

                badat.fejlec.iktatoszam = string.Empty;
                badat.fejlec.kapcsolat1 = 0;
                // The rounding setting comes from the document's own `altpar`, not from the
                // program `Altparam`.
                badat.fejlec.kerekit = Convert.ToInt16(strproc.FindIntegerParam(badat.altpar, "KEREKIT", 0));
                badat.fejlec.kipont = 0;
                badat.fejlec.kruserid = ev;
                badat.fejlec.megjbiz = adatok.adat.biz.fejlec.bizonylatinfo.megjegyzes;
                badat.fejlec.megjnobiz = string.Empty;
                badat.fejlec.mnbarfolyam = 0;
                badat.fejlec.modidate = DateTime.Now;
                badat.fejlec.nyelvid = 0;
                badat.fejlec.nyomtatva = 0;
                badat.fejlec.osszevon = 0;
                badat.fejlec.storno = 0;
                badat.fejlec.szerzszam = string.Empty;

                // `tipus` is set only for these three methods. Any other method leaves the
                // existing header value unchanged.
                if (adatok.adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.metod == webstore.bizonylatFejlecBizonylatinfoBizonylatipuskodMetod.normal)
                    badat.fejlec.tipus =  0;
                if (adatok.adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.metod == webstore.bizonylatFejlecBizonylatinfoBizonylatipuskodMetod.tavszamla)
                    badat.fejlec.tipus =  1;
                if (adatok.adat.biz.fejlec.bizonylatinfo.bizonylatipuskod.metod == webstore.bizonylatFejlecBizonylatinfoBizonylatipuskodMetod.eszamla)
                    badat.fejlec.tipus = 2;
                badat.fejlec.partnerid = pid;
                badat.fejlec.telephelyid = 0;
                badat.fejlec.partnerkid = string.Empty;

                ArcpenzTarol(badat.fejlec, "WEBXMLIMPORTRAKTARID", webbol, string.Empty, string.Empty);
                // One warehouse id from `Altparam` (default empty) is given to every item.
                string arcs = FindStringParam(prgvar.Altparam, "WEBXMLIMPORTRAKTARID2", string.Empty);
                // A null item list throws here, and the method then returns false after the
                // partner may already have been inserted.
                foreach (var item in adatok.adat.biz.tetelek.ToList())
                {
                    // Wrapper read by the lambdas in this iteration, in the same way as `adatok`.
                    var cjd = new
                    {
                        item = item
                    };

                    tmp_arctet na = new tmp_arctet();

                    na.biztipid = badat.fejlec.biztipid;
                    na.bszam = badat.fejlec.bszam;
                    na.engedmeny = Convert.ToDecimal(cjd.item.engedmeny);
                    na.ev = badat.fejlec.ev;
                    na.garanciajegy = 0;
                    na.gyartasfejid = 0;
                    na.hivtetelid = 0;
                    na.kiegymennyiseg = 0;
                    na.lefoglaltmenny = 0;
                    na.megjbiz = cjd.item.megjegyzes;
                    na.mennyiseg = Convert.ToDecimal(cjd.item.menny);

                    na.raktid = arcs;

                    // `kodtipus` 0 matches the product's `kid1`, and any other value matches
                    // `kid2`. If no product is found, `termekid` is 0 and the EU VAT and unit
                    // steps below are skipped.
                    termek z = webbol.termek.Where(x => cjd.item.termekid.kodtipus == 0 ? x.kid1 == cjd.item.termekid.Value :
                        x.kid2 == cjd.item.termekid.Value).FirstOrDefault();
                    if (z != null)
                        na.termekid = z.termekid;
                    else
                        na.termekid = 0;
                    // The incoming product code is kept even when no product matched.
                    na.termekkid = cjd.item.termekid.Value;
                    na.afa = Convert.ToDecimal(cjd.item.afaszazalek);
                    // The VAT type is found by the incoming percentage. The first match wins, and
                    // with no match the id is 0.
                    afatip ats = webbol.afatip.Where(x => x.afa == na.afa).FirstOrDefault();
                    if (ats != null)
                        na.afatipid = ats.afatipid;
                    else
                        na.afatipid = 0;

                    int hid = 0;
                    // For `eutip` 1, product type 0 and type 1 use different `Altparam` keys. Type
                    // 1 also checks the product's `WEBXMLTIP5EMBERI` parameter to choose between
                    // the EMBERI and FORGN key. Other product types leave `hid` at 0. The result
                    // is replaced by the key valid on the VAT date, and the rate is re-read from
                    // it, overriding the incoming percentage.
                    if (eutip == 1 && z != null)
                    {
                        if (z.tipus == 0) hid = strproc.FindIntegerParam(prgvar.Altparam, "WEBXMLIMPORTAFATIPIDVALLALA", 0);
                        if (z.tipus == 1)
                        {
                            if (strproc.FindIntegerParam(z.param, "WEBXMLTIP5EMBERI", 0) == 0)
                                hid = strproc.FindIntegerParam(prgvar.Altparam, "WEBXMLIMPORTAFATIPIDVALLALAEMBERI", 0);
                            else
                                hid = strproc.FindIntegerParam(prgvar.Altparam, "WEBXMLIMPORTAFATIPIDVALLALAFORGN", 0);
                        }
                        na.afatipid = ervenyes_afakulcs_afatipidje(webbol, hid, badat.fejlec.afateljdat);
                        afatip a = new afatip();
                        EgyAfatipadatkiolvas(webbol, Convert.ToInt32(na.afatipid), ref a);
                        na.afa = Convert.ToDecimal(a.afa);
                    }
                    // Same override for `eutip` 2 with the EULA keys. Here product type 1 has only
                    // one key.
                    if (eutip == 2 && z != null)
                    {
                        if (z.tipus == 0) hid = strproc.FindIntegerParam(prgvar.Altparam, "WEBXMLIMPORTAFATIPIDEULA", 0);
                        if (z.tipus == 1)
                            hid = strproc.FindIntegerParam(prgvar.Altparam, "WEBXMLIMPORTAFATIPIDEULAATIPUSEMBERI", 0);
                        na.afatipid = ervenyes_afakulcs_afatipidje(webbol, hid, badat.fejlec.afateljdat);
                        afatip a = new afatip();
                        EgyAfatipadatkiolvas(webbol, Convert.ToInt32(na.afatipid), ref a);
                        na.afa = Convert.ToDecimal(a.afa);

                    }


                    // A HUF price goes straight into `nettoeladar`. A foreign price goes into the
                    // currency field and is converted with the header rate. For example, 12.50 ×
                    // 390.25 = 4878.125 is passed to `strproc.mker` with 2.
                    if (badat.fejlec.devizae == 0)
                    {
                        na.nettoeladar = Convert.ToDecimal(cjd.item.nettoar);
                        na.nettodevizaeladar = 0;
                    }
                    else
                    {
                        na.nettodevizaeladar = Convert.ToDecimal(cjd.item.nettoar);
                        na.nettoeladar = (decimal)strproc.mker((double)(na.nettodevizaeladar.GetValueOrDefault() * Convert.ToDecimal(badat.fejlec.arfolyam)), 2);
                    }
                    na.nettonyilvar = 0;
                    if (z != null)
                    {
                        // The unit is matched by name without regard to letter case within this
                        // product. With no match, `kegysegid` is 0 and `viszony` is 1.
                        kegyseg k = webbol.kegyseg.Where(x => x.termekid == na.termekid && x.knev.ToUpper() == cjd.item.mennyegys.ToUpper()).FirstOrDefault();
                        na.kegysegid = k != null ? k.kegysegid : 0;
                        na.viszony = k != null ? k.viszony : 1;
                        // The record price comes from `ervenyes_ar` for the matched unit on the
                        // issue date.
                        na.nettonyilvar = (decimal)ervenyes_ar(webbol, na.kegysegid, 4, badat.fejlec.bizkelt, 0);
                    }

                    // Rows are only staged in the context. Nothing is written until the
                    // `SaveChanges` that follows the loop.
                    webbol.tmp_arctet.Add(na);
                }

                // One call writes the partner group row and every item row together.
                webbol.SaveChanges();

                if (hunyom)
                {
                    // `First` throws when no row has this `xmlsetid`. The catch then returns false
                    // even though the items were already saved above.
                    xmlsetlocal xmlset = webbol.xmlsetlocal.Where(x => x.xmlsetid == adatok.adat.xmlsetid).First();
                    webbol.xmlsetlocal.Attach(xmlset);
                    xmlset.status = 1;
                    webbol.SaveChanges();
                }
                // The cursor is reset on the success path too, because the wait cursor was set
                // earlier in this method or by the caller.
                Mouse.OverrideCursor = null;
                return hunyom;
            }
            catch
            {
                // Any exception from the import steps ends the method with false and shows no
                // message.
                Mouse.OverrideCursor = null;
                return false;
            }
            finally
            {
                // The connection is closed only if it is still open, so an already closed
                // connection is left alone.
                if (webbol.Database.Connection.State == ConnectionState.Open) webbol.Database.Connection.Close();
            }
        }

        /// <summary>Altparam key of the default bank account of imported documents.</summary>
        private const string _BIZONYLATKEZEL_ALAPFIOK = "BIZONYLATKEZEL_ALAPFIOK";
    }
}
