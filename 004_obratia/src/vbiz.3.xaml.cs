using KifejezesKiertekeloLib;
using navonline;
using navxml;
using Spire.Pdf;
using Spire.Pdf.Annotations;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using obratiacommon;
using checkcountrycode;
using daldalix;
using WelnotraInit;

namespace obratia
{
   public partial class vbiz : Window
   {
         #region Alapfunkciók

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FejlecControlFrissit()
        {
            // Stays true for the whole refill so other code can tell that the header is being
            // loaded rather than edited. It is cleared only after the item grid refresh and before
            // the visibility update at the end.
            fejlecertekadas = true;
            EutipEnabled(true);
            DevizatipEnabled(true);
            Page_valt(tc_tools, 0);
            if (bizadat.fejlec.tipus == 0) rgtip1.IsChecked = true;
            if (bizadat.fejlec.tipus == 1) rgtip2.IsChecked = true;
            if (bizadat.fejlec.tipus == 2) rgtip3.IsChecked = true;
            // The partner id is shown with the site prefix, and the external id and person are
            // appended when an external id exists.
            string partid = DllInterfaceC.Siteconst + bizadat.fejlec.partnerid.ToString();
            if (!String.IsNullOrEmpty(bizadat.fejlec.partnerkid))
            {
                partid += " (" + bizadat.fejlec.partnerkid + ":" + bizadat.partnerkulsoidadat.szemely;
            }
            txtp1.Text = partid.Trim();
            // The name parts and address fields are joined with single spaces. Trim removes only
            // the spaces at the ends; empty parts in the middle still leave double spaces.
            string partadatcim = string.Format("{0}{1}{2}", bizadat.partner.nev1, " ", bizadat.partner.nev2).Trim();
            partadatcim = string.Format("{0}{1}{2}", partadatcim, " ", string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}",
                                                    bizadat.partner.orszag, " ", bizadat.partner.telepules, " ", bizadat.partner.irsz, " ",
                                                    bizadat.partner.utca, " ", bizadat.partner.kozterjell, " ", bizadat.partner.hazszam, " ",
                                                    bizadat.partner.epulet, " ", bizadat.partner.lepcsohaz, " ", bizadat.partner.emelet, " ", bizadat.partner.ajto).Trim());
            txtp2.Text = partadatcim.Trim();
            string telephely = "";
            // The site address is shown only for a real site. A site id of 0 means none, and the
            // field is cleared.
            if (bizadat.telephely.telephelyid != 0)
            {
                telephely = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}",
                                          "Telephely", " ",
                                          bizadat.telephely.orszag, " ", bizadat.telephely.telepules, " ", bizadat.telephely.irsz, " ",
                                          bizadat.telephely.utca, " ", bizadat.telephely.kozterjell, " ", bizadat.telephely.hazszam, " ",
                                          bizadat.telephely.epulet, " ", bizadat.telephely.lepcsohaz, " ", bizadat.telephely.emelet, " ", bizadat.telephely.ajto);
            }
            txtp4.Text = telephely.Trim();
            string partofazon2 = "";
            // Tax, EU tax, group id and bank account are added only when present. Each one after
            // the first is preceded by a space, and the Trim below removes a leading space when
            // the tax number is missing.
            if (!String.IsNullOrEmpty(bizadat.partner.adoszam))
            {
                partofazon2 = "Adoszám" + ":" + bizadat.partner.adoszam;
            } else
            {
                partofazon2 = "";
            }
            if (!String.IsNullOrEmpty(bizadat.partner.euadoszam))
            {
                partofazon2 = partofazon2 + " " + "EU-adószám:" + bizadat.partner.euadoszam;
            }
            if (!String.IsNullOrEmpty(bizadat.partner.csopadoszam))
            {
                partofazon2 = partofazon2 + " " + "Csoportazonosító szám:" + bizadat.partner.csopadoszam;
            }
            if (!String.IsNullOrEmpty(bizadat.partner.bankszam))
            {
                partofazon2 = partofazon2 + " " + "Bankszámla:" + bizadat.partner.bankszam;
            }
            txtp3.Text = partofazon2.Trim();

            // The reused variable is reset here. txtp5 holds either the foreign id line for
            // kimorbej accounts or nothing, followed by the email address when one is present.
            if (kimorbej)
                partofazon2 = enginev + " " + string.Format("Jelenlegi azonosítójuk: {0}", bizadat.partengi);
            else
                partofazon2 = string.Empty;

            if (!string.IsNullOrEmpty(bizadat.partner.email))
                partofazon2 = partofazon2 + " " + "Email:" + bizadat.partner.email;
            txtp5.Text = partofazon2;
            #region csödjelző
            // The bankruptcy flag is shown only for kimorbej accounts. Codes other than 1 and 2
            // clear the text.
            if (kimorbej)
            {
                switch (bizadat.partner.csodjelzo)
                {
                    case 0:
                        csodjelzo.Text = "";
                        break;
                    case 1:
                        csodjelzo.Text = "Csődeljárás alatt";
                        break;
                    case 2:
                        csodjelzo.Text = "Ismert tartozás, nincs csődeljárás";
                        break;
                    default:
                        csodjelzo.Text = "";
                        break;
                }
            }
            #endregion csödjelző
            // The handler is removed twice, so it is gone even if it was attached twice. Setting
            // SelectedItem then does not run cbBiztip_SelectionChanged, and the handler is
            // attached once at the end.
            cbBiztip.SelectionChanged -= cbBiztip_SelectionChanged;
            cbBiztip.SelectionChanged -= cbBiztip_SelectionChanged;
            foreach (tbiztipadat item in alapadatok.rogzbiztips)
            {
                if (item.biztipid == bizadat.fejlec.biztipid)
                {
                    cbBiztip.SelectedItem = item;
                }
            }
            cbBiztip.SelectionChanged += cbBiztip_SelectionChanged;
            Label6.Text = "Teljesítés idõpontja:";
            // Category 14 relabels the performance date as the payment deadline. Category 15
            // relabels the payment field as the document date, and category 63 relabels it as
            // payments received. The check for 63 runs last.
            if (bizadat.biztip.bt.besorolas == 14)
                Label6.Text = "Fizetés határidõ:";
            else
                Label6.Text = "Teljesítés idõpontja:";
            if ((bizadat.biztip.bt.besorolas == 15))
                Label5.Text = "Bizonylat kelte:";
            else
                Label5.Text = "Fizetési mód:";
            if ((bizadat.biztip.bt.besorolas == 63))
                Label5.Text = "Fizetések beérkezése:";

            // The payment-method combo shares cbBiztip_SelectionChanged. It is detached here so
            // that selecting the stored value does not count as a user change.
            cbFizmod.SelectionChanged -= cbBiztip_SelectionChanged;
            cbFizmod.SelectionChanged -= cbBiztip_SelectionChanged;
            // Index 0 is the fallback when no stored payment method matches. If several items
            // match, the last match wins because the loop does not break.
            cbFizmod.SelectedIndex = 0;
            foreach (fizmoddispl item in alapadatok.rogzfizmods)
            {
                if (item.fz.fizmodid == bizadat.fejlec.fizmodid)
                {
                    cbFizmod.SelectedItem = item;
                }
            }

            cbFizmod.SelectionChanged += cbBiztip_SelectionChanged;
            // Same detach and reattach pattern as for the payment method, using the same shared
            // handler.
            cbartip.SelectionChanged -= cbBiztip_SelectionChanged;
            cbartip.SelectionChanged -= cbBiztip_SelectionChanged;
            // Index 0 is the fallback when the stored price type is not in the list.
            cbartip.SelectedIndex = 0;
            foreach (artip item in alapadatok.rogzartips)
            {
                if (item.artipid == bizadat.fejlec.artipid)
                {
                    cbartip.SelectedItem = item;
                }
            }
            cbartip.SelectionChanged += cbBiztip_SelectionChanged;

            // DateTime.MinValue means the date is unset. The field is then left empty, but the
            // calendar still opens on today's date. The same rule applies to the other three dates
            // below.
            if (bizadat.fejlec.bizkelt != System.DateTime.MinValue)
            {
                bizkelt.DisplayDate = bizadat.fejlec.bizkelt;
                // Dates are shown as yyyy.MM.dd, for example 2024.03.05.
                bizkelt.Text = bizadat.fejlec.bizkelt.ToString("yyyy.MM.dd");
            }
            else
            {
                bizkelt.DisplayDate = DateTime.Today;
                bizkelt.Text = "";
            }
            if (bizadat.fejlec.teljdat != System.DateTime.MinValue)
            {
                teljdat.DisplayDate = bizadat.fejlec.teljdat;
                teljdat.Text = bizadat.fejlec.teljdat.ToString("yyyy.MM.dd");
            }
            else
            {
                teljdat.DisplayDate = DateTime.Today;
                teljdat.Text = "";
            }
            if (bizadat.fejlec.fizhat != System.DateTime.MinValue)
            {
                fizhat.DisplayDate = bizadat.fejlec.fizhat;
                fizhat.Text = bizadat.fejlec.fizhat.ToString("yyyy.MM.dd");
            }
            else
            {
                fizhat.DisplayDate = DateTime.Today;
                fizhat.Text = "";
            }
            if (bizadat.fejlec.afateljdat != System.DateTime.MinValue)
            {
                afateljdat.DisplayDate = bizadat.fejlec.afateljdat;
                afateljdat.Text = bizadat.fejlec.afateljdat.ToString("yyyy.MM.dd");
            }
            else
            {
                afateljdat.DisplayDate = DateTime.Today;
                afateljdat.Text = "";
            }

            bszamstr.Text = bizadat.fejlec.bszamstr != null ? bizadat.fejlec.bszamstr : "";
            // Index 0 is the fallback language when nyelvid does not match any list entry.
            cbnyelv.SelectedIndex = 0;
            foreach (nyelv item in alapadatok.rogznyelvs)
            {
                if (item.nyelvid == bizadat.fejlec.nyelvid)
                {
                    cbnyelv.SelectedItem = item;
                }
            }
            osszevon.IsChecked = (bizadat.fejlec.osszevon == 1);
            // Any devizae above zero ticks the currency box. Only the value 2 also ticks the euro
            // box, after the item grid bindings have been reset.
            cbDevizae.IsChecked = (bizadat.fejlec.devizae > 0);
            // Called between setting the currency flag and setting the euro flag. The grid
            // bindings are rebuilt from the currency state that has just been loaded.
            dgItem_bindingallit();
            cbEuro.IsChecked = (bizadat.fejlec.devizae == 2);

            // Same detach and reattach pattern for the bank combo.
            cbBank.SelectionChanged -= cbBiztip_SelectionChanged;
            cbBank.SelectionChanged -= cbBiztip_SelectionChanged;
            cbBank.SelectedIndex = 0;
            foreach (banktipdispl item in alapadatok.rogzbanks)
            {
                if (item.dt.bankid == bizadat.fejlec.bankid)
                {
                    cbBank.SelectedItem = item;
                }
            }
            cbBank.SelectionChanged += cbBiztip_SelectionChanged;
            // Same detach and reattach pattern for the currency combo. Matching uses devrovnev,
            // not a numeric id.
            cbDeviza.SelectionChanged -= cbBiztip_SelectionChanged;
            cbDeviza.SelectionChanged -= cbBiztip_SelectionChanged;
            cbDeviza.SelectedIndex = 0;
            foreach (devizatipdispl item in alapadatok.rogzdevizatips)
            {
                if (item.dt.devrovnev == bizadat.fejlec.devrovnev)
                {
                    cbDeviza.SelectedItem = item;
                }
            }
            cbDeviza.SelectionChanged += cbBiztip_SelectionChanged;
            // The exchange rate is shown with four decimals, so 312.5 appears as 312.5000.
            txtarfolyam.Text = string.Format("{0:F4}", bizadat.fejlec.arfolyam);
            #region EUcucc
            // Any eutip outside 0 to 3 falls back to the first EU option, the same as 0.
            switch (bizadat.fejlec.eutip)
            {
                case 0:
                    rgEutip1.IsChecked = true;
                    break;
                case 1:
                    rgEutip2.IsChecked = true;
                    break;
                case 2:
                    rgEutip3.IsChecked = true;
                    break;
                case 3:
                    rgEutip4.IsChecked = true;
                    break;
                default:
                    rgEutip1.IsChecked = true;
                    break;
            }
            #endregion
            szerzszam.Text = bizadat.fejlec.szerzszam != null ? bizadat.fejlec.szerzszam : "";
            iktatoszam.Text = bizadat.fejlec.iktatoszam != null ? bizadat.fejlec.iktatoszam : "";
            megjbiz.Text = bizadat.fejlec.megjbiz != null ? bizadat.fejlec.megjbiz : "";
            megjnobiz.Text = bizadat.fejlec.megjnobiz != null ? bizadat.fejlec.megjnobiz : "";
            // The EU field captions depend on the account type and, for the other accounts, on
            // category 63.
            if (kimorbej)
            {
                pop10.Content = "EU-adószám:";
                pop22.Content = "EU számla-felhasználó szám";
            }
            else
            {
                if (bizadat.biztip.bt.besorolas == 63)
                    pop10.Content = "EU-adószám:";
                else
                    pop10.Content = "EU adószám és/vagy azonosító szám";
                pop22.Content = "EU szállító azonosítója";
            }
            tetelgridfrissit();
            // Cleared before kvtdvisibleandenable, so that call runs as normal rather than as part
            // of the header load.
            fejlecertekadas = false;
            kvtdvisibleandenable();
        }
        #region betöltöttjogok
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BiztipSzerintFrissit()
        {
            bool csakterm2;
            // True only while the document has no items and no advance invoices. Account type,
            // partner, document type, EU type and currency can be changed only in this state.
            bool tetelvanebenez = (bizadat.tetelek.Count() == 0 && bizadat.eloleg.szamlak.Count() == 0);     // Akkor lehet módosítható, ha nincs még tétel

            #region típusoklekezlése alapján beállítások, inicializálása
            // Saves csakterm before it is reset to false and possibly set again by the switch
            // below, so the change can be detected at the end of the method.
            csakterm2 = csakterm;

            // A partner can be picked by clicking only while the document is empty. The hand
            // cursor on the partner fields reflects this.
            cbartip.IsEnabled = tetelvanebenez;
            btn_partner.IsEnabled = tetelvanebenez;
            if (btn_partner.IsEnabled)
            {
                txtp1.Cursor = Cursors.Hand;
                txtp2.Cursor = Cursors.Hand;
            }
            else
            {
                txtp1.Cursor = null;
                txtp2.Cursor = null;
            }
            // Every load menu item starts disabled. The switch enables only the ones the category
            // allows, so any category not listed keeps them all off.
            pop2.IsEnabled = false;
            pop22.IsEnabled = false;  // EU számla-felhasználó szám
            pop3.IsEnabled = false;
            pop4.IsEnabled = false;
            pop5.IsEnabled = false;
            pop6.IsEnabled = false;
            pop7.IsEnabled = false;
            pop8.IsEnabled = false;
            pop9.IsEnabled = false;
            pop10.IsEnabled = false;
            pop11.IsEnabled = false;
            pop12.IsEnabled = false;
            txtbetoltraktar.Visibility = Visibility.Collapsed;
            betoltraktar.Visibility = Visibility.Collapsed;

            csakterm = false;
            cbBiztip.IsEnabled = tetelvanebenez;

            // The remote invoice type needs the program option and is barred for categories 30, 31
            // and 32. The e-invoice type needs the document's own flag.
            rgtip2.IsEnabled = prgvar.Tavszamlalehet && !obratiacommon.strproc.Eleme_e(bizadat.biztip.bt.besorolas,30,31,32);
            rgtip3.IsEnabled = bizadat.eszamlalehet;
            btn_webstore.IsEnabled = prgvar.Tavszamlalehet;

            // If the type already selected has just become disabled, the selection falls back to
            // the first type so no disabled option stays selected.
            if (!rgtip2.IsEnabled && rgtip2.IsChecked == true)
                rgtip1.IsChecked = true;

            if (!rgtip3.IsEnabled && rgtip3.IsChecked == true)
                rgtip1.IsChecked = true;

            // betolttip starts as the kind of content already loaded. The pop*.IsEnabled tests
            // compare against it, so an item is allowed when nothing is loaded yet (0) or the same
            // kind is loaded. Several cases overwrite betolttip before or after these tests.
            betolttip = bizadat.MivanBetoltve;
            #endregion típusoklekezlése alapján beállítások

            Label21.Visibility = Visibility.Collapsed;
            skfogl.Visibility = Visibility.Collapsed;
            skfogl.IsEnabled = false;
            // The document number can be typed only for the listed categories. For all others it
            // is cleared so no stale value is kept.
            bszamstr.IsEnabled = strproc.Eleme_e(bizadat.biztip.bt.besorolas, 30, 31, 50, 52, 55, 56, 58, 63);
            if (!bszamstr.IsEnabled) bszamstr.Text = String.Empty;
            #region típusoklekezlése alapján beállítások
            // Each category sets payment, deadline and VAT-date availability, the EU type lock,
            // the load menus, and whether only products may be entered (csakterm).
            switch (bizadat.biztip.bt.besorolas)
            {
                case 1:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    EutipEnabled(tetelvanebenez);
                    pop10.IsEnabled = (betolttip == 0) || (betolttip == 2);
                    pop4.IsEnabled = false;
                    pop6.IsEnabled = (betolttip == 0) || (betolttip == 1);
                    // Menu 3 is offered only when parameter 001F0 in altpar equals 1. The default
                    // is 0, so a missing parameter disables it.
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    pop7.IsEnabled = true;
                    pop8.IsEnabled = (betolttip == 0) || (betolttip == 4);
                    pop9.IsEnabled = (betolttip == 0) || (betolttip == 5);
                    pop11.IsEnabled = (betolttip == 0) || (betolttip == 6);
                    pop5.IsEnabled = true;
                    break;
                case 3:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    EutipEnabled(tetelvanebenez);
                    pop2.IsEnabled = true;
                    pop22.IsEnabled = true;
                    // Categories 3, 52 and 100 force betolttip to 3 after enabling menus 2 and 22,
                    // so a later check sees 3 as the loaded kind.
                    betolttip = 3;
                    break;
                case 100:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    EutipEnabled(tetelvanebenez);
                    pop2.IsEnabled = true;
                    pop22.IsEnabled = true;
                    betolttip = 3;
                    break;
                case 5:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    EutipEnabled(tetelvanebenez);
                    betolttip = 0;
                    pop5.IsEnabled = true;
                    break;
                case 7:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop10.IsEnabled = (betolttip == 0) || (betolttip == 2);
                    pop4.IsEnabled = false;
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    pop9.IsEnabled = (betolttip == 0) || (betolttip == 5);
                    pop10.IsEnabled = (betolttip == 0);
                    pop11.IsEnabled = (betolttip == 0) || (betolttip == 6);
                    pop5.IsEnabled = true;
                    csakterm = true;
                    break;
                case 8:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    csakterm = true;
                    // Set before the pop6 test, so menu 6 is always enabled in category 8.
                    betolttip = 1;
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    pop6.IsEnabled = (betolttip == 0) || (betolttip == 1);
                    break;
                case 9:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    csakterm = true;
                    betolttip = 0;
                    pop5.IsEnabled = true;
                    break;
                case 10:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    betolttip = 0;
                    break;
                case 11:
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    csakterm = true;
                    betolttip = 0;
                    break;
                // The reservation field is shown only outside Junior mode, but it is enabled in
                // every mode.
                case 15:
                    if (!prgvar.Junior)
                    {
                        Label21.Visibility = Visibility.Visible;
                        skfogl.Visibility = Visibility.Visible;
                    }
                    skfogl.IsEnabled = true;
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    csakterm = false;
                    pop9.IsEnabled = (betolttip == 0) || (betolttip == 5);
                    pop5.IsEnabled = true;
                    break;
                case 14:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    betolttip = 0;
                    pop5.IsEnabled = true;
                    break;
                case 17:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(tetelvanebenez);
                    betolttip = 0;
                    pop9.IsEnabled = true;
                    pop5.IsEnabled = true;
                    break;
                case 18:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    betolttip = 0;
                    csakterm = true;
                    pop5.IsEnabled = true;
                    break;
                case 30:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    EutipEnabled(tetelvanebenez);
                    pop10.IsEnabled = (betolttip == 0) || (betolttip == 2);
                    pop4.IsEnabled = false;
                    pop6.IsEnabled = (betolttip == 0) || (betolttip == 1);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    pop7.IsEnabled = true;
                    pop8.IsEnabled = (betolttip == 0) || (betolttip == 4);
                    pop9.IsEnabled = (betolttip == 0) || (betolttip == 5);
                    pop11.IsEnabled = (betolttip == 0) || (betolttip == 6);
                    break;
                case 31:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop10.IsEnabled = (betolttip == 0) || (betolttip == 2);
                    pop4.IsEnabled = false;
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    pop9.IsEnabled = (betolttip == 0) || (betolttip == 5);
                    pop11.IsEnabled = (betolttip == 0) || (betolttip == 6);
                    break;
                case 50:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    afateljdat.Visibility = Visibility.Visible;
                    EutipEnabled(tetelvanebenez);
                    pop6.IsEnabled = (betolttip == 0) || (betolttip == 1);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    break;
                case 52:
                    cbFizmod.IsEnabled = true;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = true;
                    afateljdat.Visibility = Visibility.Visible;
                    EutipEnabled(tetelvanebenez);
                    pop2.IsEnabled = true;
                    pop22.IsEnabled = true;
                    betolttip = 3;
                    break;
                case 55:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    csakterm = true;
                    break;
                case 56:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    betolttip = 1;
                    pop6.IsEnabled = true;
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    csakterm = true;
                    break;
                case 57:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    betolttip = 1;
                    pop6.IsEnabled = true;
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    csakterm = true;
                    break;
                case 58:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = strproc.FindIntegerParam(bizadat.altpar, "001F0", 0) == 1;
                    // This check runs before betolttip is reset to 0 below, so it still uses the
                    // loaded kind.
                    pop12.IsEnabled = (betolttip == 0) || (betolttip == 9);
                    txtbetoltraktar.Visibility = Visibility.Visible;
                    betoltraktar.Visibility = Visibility.Visible;
                    csakterm = true;
                    betolttip = 0;
                    break;
                case 62:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = false;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = false;
                    csakterm = true;
                    betolttip = 0;
                    break;
                case 63:
                    cbFizmod.IsEnabled = false;
                    fizhat.IsEnabled = true;
                    afateljdat.IsEnabled = false;
                    EutipEnabled(false);
                    pop3.IsEnabled = false;
                    csakterm = true;
                    betolttip = 7;
                    break;
            }
            // Menu 6 is never available in Junior mode, whatever the category allowed.
            pop6.IsEnabled = pop6.IsEnabled && !prgvar.Junior;
            poprendez();
            #endregion típusoklekezlése alapján beállítások
            BizonylatofejleckGrid.UpdateLayout();
            bszamstr.UpdateLayout();
            // Runs again after the switch with the document-empty flag. For any case that called
            // EutipEnabled(false), this call decides the final state.
            EutipEnabled(tetelvanebenez);
            // The tariff-number check button is active only while the second EU type is selected.
            btn_vtszcheck.IsEnabled = (rgEutip2.IsChecked == true);
            // The currency can be changed only while the document is empty and for the listed
            // categories.
            DevizatipEnabled(tetelvanebenez && strproc.Eleme_e(bizadat.biztip.bt.besorolas,1,3,5,7,8,14,15,17,30,31,50,52,55,56,57,100));
            // Compares the restriction flag saved on entry with the value the switch left behind,
            // and rebuilds the item-entry list only when it changed; when the flag is unchanged
            // the existing list is kept as it is.
            if (csakterm2 != csakterm)
            {
                #region kilistaz.frissit
                DisplayCikkRogziteshez();
                #endregion kilistaz.frissit                
            }
            LayoutRoot.UpdateLayout();
        }
        #endregion betöltöttjogok

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbfiok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbfiok != null)
            {
                int ind;
                ind = cbfiok.SelectedIndex;
                if (kimorbej)
                {
                    // kimorbej accounts are numbered from 1 and the others from 11, so index 0
                    // gives account 1 or account 11.
                    fiok = Convert.ToInt16(ind + 1);
                }
                else
                {
                    fiok = Convert.ToInt16(ind + 11);
                }
                if (startoltam)
                {
                    startoltam = false;
                }
                // Marks the reload as caused by an account switch before the document is read
                // again.
                cbFiokChanging = true;
                Bizonylatkiolvasstart(true);
            }
        }
        #endregion Alapfunkciók

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void dbclient_ArcpenzTarolCompleted(bool Result)
        {
            if (Result)
            {
            }
            else
            {
                MessageBox.Show("Hibás beléptetési adatok!\nA beléptetés nem sikerült!");
                // A failed login hides the whole window content, but the document read below still
                // starts.
                LayoutRoot.Visibility = System.Windows.Visibility.Collapsed;
            }
            Bizonylatkiolvasstart(false);
        }
   }
}
