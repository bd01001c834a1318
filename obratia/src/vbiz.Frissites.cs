/*
 * Runs the header and line-item side of a document entry window. A slot number (fiok) selects
 * which stored document is read into bizadat, and the header controls are filled from it. The
 * document's classification (bizadat.biztip.bt.besorolas) then decides which controls and loader
 * buttons can be used. Helper lists arrive first, in dbclient_GetbizrogzitsegedCompleted, and
 * selecting the first slot starts cbfiok_SelectionChanged and then Bizonylatkiolvasstart. Most
 * edits (a stored or deleted line, a loaded document, a chosen partner) end by calling
 * Bizonylatkiolvasstart again, so the screen is rebuilt from what dbclient returns. The
 * fejlecertekadas flag mutes the change handlers while controls are filled, and tState tells
 * btOk_Click whether a line is being inserted or modified.
 */
using navonline;
using navxml;
using Spire.Pdf;
using System;
using System.Collections.Generic;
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

namespace obratia
{
   public partial class vbiz : Window
   {
         #region Alapfunkciók

        /// <summary>
        /// Copies bizadat's header into the controls: kind radios, partner and site lines, tax and
        /// contact lines, combos, dates, texts and EU type, then rebinds the item grid. It runs
        /// with fejlecertekadas set. Setting SelectedItem or a date picker's Text raises the change
        /// handlers, and these return early on the flag instead of storing a half-filled header
        /// through fejlectarol.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FejlecControlFrissit()
        {
            // Must be set before any control is touched. It is cleared only after tetelgridfrissit
            // near the end, so an exception in between leaves the change handlers muted.
            fejlecertekadas = true;
            // Both groups are opened here for the fill. BiztipSzerintFrissit, which
            // Bizonylatkiolvasstart calls next, sets their final state from the document type.
            EutipEnabled(true);
            DevizatipEnabled(true);
            Page_valt(tc_tools, 0);
            // tipus 0, 1 and 2 select rgtip1, rgtip2 or rgtip3. Any other value leaves the radios
            // as they were.
            if (bizadat.fejlec.tipus == 0) rgtip1.IsChecked = true;
            if (bizadat.fejlec.tipus == 1) rgtip2.IsChecked = true;
            if (bizadat.fejlec.tipus == 2) rgtip3.IsChecked = true;
            // Example: partnerid 42 with partnerkid "A1" and szemely "B" gives Siteconst followed
            // by "42 (A1:B)". Without partnerkid only Siteconst and the number remain.
            string partid = DllInterfaceC.Siteconst + bizadat.fejlec.partnerid.ToString();
            if (!String.IsNullOrEmpty(bizadat.fejlec.partnerkid))
            {
                partid += " (" + bizadat.fejlec.partnerkid + ":" + bizadat.partnerkulsoidadat.szemely + ")";
            }
            txtp1.Text = partid.Trim();
            // Name parts and address parts are joined with single spaces. Trim removes only the
            // outer blanks, so an empty middle part leaves two spaces inside the text.
            string partadatcim = string.Format("{0}{1}{2}", bizadat.partner.nev1, " ", bizadat.partner.nev2).Trim();
            partadatcim = string.Format("{0}{1}{2}", partadatcim, " ", string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}",
                                                    bizadat.partner.orszag, " ", bizadat.partner.telepules, " ", bizadat.partner.irsz, " ",
                                                    bizadat.partner.utca, " ", bizadat.partner.kozterjell, " ", bizadat.partner.hazszam, " ",
                                                    bizadat.partner.epulet, " ", bizadat.partner.lepcsohaz, " ", bizadat.partner.emelet, " ", bizadat.partner.ajto).Trim());
            txtp2.Text = partadatcim.Trim();
            string telephely = "";
            // A telephelyid of 0 means no separate site is set, and txtp4 ends up empty.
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
            // Tax number, EU tax number, group id and bank account are added in this order, each
            // with its own label. When the tax number is missing, the line starts with a space,
            // which the Trim below removes.
            if (!String.IsNullOrEmpty(bizadat.partner.adoszam))
            {
                partofazon2 = "Adószám" + ":" + bizadat.partner.adoszam;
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

            // partofazon2 is reused for the fifth line. For kimorbej it starts with enginev and
            // the partner's current identifier (bizadat.partengi); otherwise it starts empty and
            // can hold only the e-mail.
            if (kimorbej)
                partofazon2 = enginev + " " + string.Format("Jelenlegi azonosítójuk: {0}", bizadat.partengi);
            else
                partofazon2 = string.Empty;

            if (!string.IsNullOrEmpty(bizadat.partner.email))
                partofazon2 = partofazon2 + " " + "Email:" + bizadat.partner.email;
            txtp5.Text = partofazon2;
            #region csödjelző
            // The insolvency marker is written only for kimorbej; otherwise csodjelzo keeps the
            // text it had. Codes other than 1 and 2 clear it.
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
            // The shared handler is detached while the selection is set. Each -= removes one
            // subscription, so two calls drop up to two, and exactly one is added back after the
            // loop.
            cbBiztip.SelectionChanged -= cbBiztip_SelectionChanged;
            cbBiztip.SelectionChanged -= cbBiztip_SelectionChanged;
            // There is no break, so the last item whose biztipid matches wins. Unlike the combos
            // below, SelectedIndex is not reset first, so with no match the previous document type
            // stays selected.
            foreach (tbiztipadat item in alapadatok.rogzbiztips)
            {
                if (item.biztipid == bizadat.fejlec.biztipid)
                {
                    cbBiztip.SelectedItem = item;
                }
            }
            cbBiztip.SelectionChanged += cbBiztip_SelectionChanged;
            Label6.Text = "Teljesítés időpontja:";
            // besorolas 14 relabels the fulfilment date as the payment deadline. 15 relabels the
            // payment method field as the document date, and 63 relabels it as the arrival of
            // payments. 63 is checked after 15, so its caption is the one that stays.
            if (bizadat.biztip.bt.besorolas == 14)
                Label6.Text = "Fizetés határidő:";
            else
                Label6.Text = "Teljesítés időpontja:";
            if ((bizadat.biztip.bt.besorolas == 15))
                Label5.Text = "Bizonylat kelte:";
            else
                Label5.Text = "Fizetési mód:";
            if ((bizadat.biztip.bt.besorolas == 63))
                Label5.Text = "Fizetések beérkezése:";

            cbFizmod.SelectionChanged -= cbBiztip_SelectionChanged;
            cbFizmod.SelectionChanged -= cbBiztip_SelectionChanged;
            // Index 0 is set first, so the first payment method is shown when fizmodid matches no
            // item. Price type, language, bank and currency below follow the same pattern.
            cbFizmod.SelectedIndex = 0;
            foreach (fizmoddispl item in alapadatok.rogzfizmods)
            {
                if (item.fz.fizmodid == bizadat.fejlec.fizmodid)
                {
                    cbFizmod.SelectedItem = item;
                }
            }

            cbFizmod.SelectionChanged += cbBiztip_SelectionChanged;
            cbartip.SelectionChanged -= cbBiztip_SelectionChanged;
            cbartip.SelectionChanged -= cbBiztip_SelectionChanged;
            cbartip.SelectedIndex = 0;
            foreach (artip item in alapadatok.rogzartips)
            {
                if (item.artipid == bizadat.fejlec.artipid)
                {
                    cbartip.SelectedItem = item;
                }
            }
            cbartip.SelectionChanged += cbBiztip_SelectionChanged;

            // DateTime.MinValue marks an unset date: the text is cleared and the calendar opens on
            // today. A set date is written as yyyy.MM.dd. All four date pickers follow this rule.
            if (bizadat.fejlec.bizkelt != System.DateTime.MinValue)
            {
                bizkelt.DisplayDate = bizadat.fejlec.bizkelt;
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

            // A null document number shows as an empty field. BiztipSzerintFrissit clears it again
            // for types where the field is closed.
            bszamstr.Text = bizadat.fejlec.bszamstr != null ? bizadat.fejlec.bszamstr : "";
            cbnyelv.SelectedIndex = 0;
            foreach (nyelv item in alapadatok.rogznyelvs)
            {
                if (item.nyelvid == bizadat.fejlec.nyelvid)
                {
                    cbnyelv.SelectedItem = item;
                }
            }
            // Only the value 1 ticks the merge checkbox; 0 and any other value leave it unticked.
            osszevon.IsChecked = (bizadat.fejlec.osszevon == 1);
            // devizae 0 means the document is not kept in a currency. Any positive value ticks
            // cbDevizae, and 2 also ticks cbEuro. dgItem_bindingallit runs between the two, after
            // cbDevizae has its new state.
            cbDevizae.IsChecked = (bizadat.fejlec.devizae > 0);
            dgItem_bindingallit();
            cbEuro.IsChecked = (bizadat.fejlec.devizae == 2);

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
            cbDeviza.SelectionChanged -= cbBiztip_SelectionChanged;
            cbDeviza.SelectionChanged -= cbBiztip_SelectionChanged;
            cbDeviza.SelectedIndex = 0;
            foreach (devizatipdispl item in alapadatok.rogzdevizatips)
            {
                // Currencies are matched by the devrovnev string, not by an id, so the comparison
                // is ordinal and case-sensitive.
                if (item.dt.devrovnev == bizadat.fejlec.devrovnev)
                {
                    cbDeviza.SelectedItem = item;
                }
            }
            cbDeviza.SelectionChanged += cbBiztip_SelectionChanged;
            // The rate is shown with four decimals in the current culture. Example: 392.5 becomes
            // 392.5000, written with the culture's decimal separator.
            txtarfolyam.Text = string.Format("{0:F4}", bizadat.fejlec.arfolyam);
            #region EUcucc
            // eutip 0 to 3 map to the four EU-type radios; any other value falls back to rgEutip1.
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
            // Null texts become empty strings, so these boxes never receive null.
            szerzszam.Text = bizadat.fejlec.szerzszam != null ? bizadat.fejlec.szerzszam : "";
            iktatoszam.Text = bizadat.fejlec.iktatoszam != null ? bizadat.fejlec.iktatoszam : "";
            megjbiz.Text = bizadat.fejlec.megjbiz != null ? bizadat.fejlec.megjbiz : "";
            megjnobiz.Text = bizadat.fejlec.megjnobiz != null ? bizadat.fejlec.megjnobiz : "";
            // Captions of two loader buttons depend on direction. kimorbej gets the EU tax number
            // and user number captions. Otherwise besorolas 63 gets the short EU tax number
            // caption and other types the longer one.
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
            // Items are rebound while fejlecertekadas is still set. kvtdvisibleandenable runs
            // after the flag is cleared and uses the fresh item count.
            tetelgridfrissit();
            fejlecertekadas = false;
            kvtdvisibleandenable();
        }
        #region betöltöttjogok
        /// <summary>
        /// Enables and shows controls according to the document's besorolas and to what has already
        /// been loaded into it (betolttip). Every button from pop2 to pop12 is disabled first, and
        /// the switch enables those the type allows. A loader is usually allowed when nothing is
        /// loaded yet (betolttip 0) or when the loaded kind is its own: pop10 loads kind 2 and is
        /// enabled for betolttip 0 or 2. The old csakterm is kept, so the product list is rebuilt
        /// only when the stock-only filter changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BiztipSzerintFrissit()
        {
            bool csakterm2;
            // Document type, partner and price type can change only while the document has neither
            // lines nor advance invoices. One entry in either list locks them.
            bool tetelvanebenez = (bizadat.tetelek.Count() == 0 && bizadat.eloleg.szamlak.Count() == 0);     // Akkor lehet módosítható, ha nincs még tétel

            #region típusoklekezlése alapján beállítások, inicializálása
            // Holds the previous csakterm, which is compared at the end to decide whether
            // DisplayCikkRogziteshez must run again.
            csakterm2 = csakterm;

            cbartip.IsEnabled = tetelvanebenez;
            btn_partner.IsEnabled = tetelvanebenez;
            // The hand cursor on the partner fields appears only while the partner button can be
            // used.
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
            // All loader and line buttons from pop2 to pop12 start disabled. A besorolas without a
            // case below keeps them so.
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

            // Defaults to false. Only the cases that set it to true limit the product list to
            // stock products.
            csakterm = false;
            cbBiztip.IsEnabled = tetelvanebenez;

            // rgtip2 needs prgvar.Tavszamlalehet and a besorolas other than 30, 31 or 32. rgtip3
            // needs bizadat.eszamlalehet.
            rgtip2.IsEnabled = prgvar.Tavszamlalehet && !obratiacommon.strproc.Eleme_e(bizadat.biztip.bt.besorolas,30,31,32);
            rgtip3.IsEnabled = bizadat.eszamlalehet;
            btn_webstore.IsEnabled = prgvar.Tavszamlalehet;

            // A checked radio that has just become disabled falls back to rgtip1. Only the radio
            // changes here; this method does not write bizadat.
            if (!rgtip2.IsEnabled && rgtip2.IsChecked == true)
                rgtip1.IsChecked = true;

            if (!rgtip3.IsEnabled && rgtip3.IsChecked == true)
                rgtip1.IsChecked = true;

            // Starts from what bizadat reports as loaded. Several cases below overwrite it with a
            // fixed kind.
            betolttip = bizadat.MivanBetoltve;
            #endregion típusoklekezlése alapján beállítások

            Label21.Visibility = Visibility.Collapsed;
            skfogl.Visibility = Visibility.Collapsed;
            skfogl.IsEnabled = false;
            // The number field is open only for besorolas 30, 31, 50, 52, 55, 56, 58 and 63. For
            // any other type its text is cleared.
            bszamstr.IsEnabled = strproc.Eleme_e(bizadat.biztip.bt.besorolas, 30, 31, 50, 52, 55, 56, 58, 63);
            if (!bszamstr.IsEnabled) bszamstr.Text = String.Empty;
            #region típusoklekezlése alapján beállítások
            // Types without a case (for example 2 or 32) leave cbFizmod, fizhat and afateljdat as
            // the previous type set them. Case 11 likewise leaves cbFizmod unchanged.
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
                    // Line deletion (pop3) is allowed only when FindIntegerParam returns 1 for
                    // that key of bizadat.altpar.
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
                    // Types 3, 100 and 52 force betolttip to 3, the kind pop2_Click loads by
                    // default.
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
                    // In case 7, pop10 is assigned twice. The second assignment stands, so pop10
                    // is enabled only when betolttip is 0.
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
                    // betolttip is set to 1 before pop6 is checked, so pop6 passes that check for
                    // type 8; only Junior mode still closes it below.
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
                case 15:
                    if (!prgvar.Junior)
                    {
                        // The reservation checkbox skfogl is shown only outside Junior mode, but
                        // it is enabled for type 15 in both modes.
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
                    // Types 14 and 63 keep only the due date open, which FejlecControlFrissit
                    // labels as payment deadline for 14.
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
                    // Only types 50 and 52 set afateljdat visible; no other line in this method
                    // hides it.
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
                    // pop12 is checked against kind 9 before betolttip is reset to 0. The
                    // loading-warehouse combo and its label are shown only for type 58.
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
                    // Type 63 fixes betolttip at 7, a kind that none of the loader checks in this
                    // method compares with.
                    betolttip = 7;
                    break;
            }
            // pop6 is never available in Junior mode, whatever the case set.
            pop6.IsEnabled = pop6.IsEnabled && !prgvar.Junior;
            poprendez();
            #endregion típusoklekezlése alapján beállítások
            BizonylatofejleckGrid.UpdateLayout();
            bszamstr.UpdateLayout();
            // This call comes after the switch, so the state EutipEnabled sets from tetelvanebenez
            // here is applied after the per-case calls.
            EutipEnabled(tetelvanebenez);
            // The VAT number check can be used only while rgEutip2 is checked.
            btn_vtszcheck.IsEnabled = (rgEutip2.IsChecked == true);
            // Currency controls open only while no lines or advance invoices exist and the type is
            // one of the listed besorolas values.
            DevizatipEnabled(tetelvanebenez && strproc.Eleme_e(bizadat.biztip.bt.besorolas,1,3,5,7,8,14,15,17,30,31,50,52,55,56,57,100));
            // DisplayCikkRogziteshez filters on csakterm. For example, going from a type 1
            // document (false) to type 7 (true) rebuilds the list with stock products only.
            if (csakterm2 != csakterm)
            {
                #region kilistaz.frissit
                DisplayCikkRogziteshez();
                #endregion kilistaz.frissit                
            }
            LayoutRoot.UpdateLayout();
        }
        #endregion betöltöttjogok

        /// <summary>
        /// Turns the combo index into a slot number. With kimorbej, indexes 0 to 9 give 1 to 10;
        /// otherwise they give 11 to 20. For example, index 2 gives 3 or 13, and a cleared
        /// selection (index -1) gives 0 or 10. The slot is then read with the header controls
        /// refilled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbfiok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbfiok != null)
            {
                int ind;
                ind = cbfiok.SelectedIndex;
                if (kimorbej)
                {
                    fiok = Convert.ToInt16(ind + 1);
                }
                else
                {
                    fiok = Convert.ToInt16(ind + 11);
                }
                if (startoltam)
                {
                    // startoltam is only ever cleared here, never set.
                    startoltam = false;
                }
                // Stays true until Bizonylatkiolvasstart succeeds. A failed read returns before it
                // is cleared.
                cbFiokChanging = true;
                Bizonylatkiolvasstart(true);
            }
        }
        #endregion Alapfunkciók

        /// <summary>
        /// On a false result a login error is shown and the whole layout is hidden. In both cases
        /// the slot is read again without refilling the header controls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void dbclient_ArcpenzTarolCompleted(bool Result)
        {
            if (Result)
            {
            }
            else
            {
                MessageBox.Show("Hibás beléptetési adatok!\nA beléptetés nem sikerült!");
                LayoutRoot.Visibility = System.Windows.Visibility.Collapsed;
            }
            Bizonylatkiolvasstart(false);
        }
           #region Betöltés, tételek
        /// <summary>
        /// Puts the helper lists into the header combos, builds the product lookup list and opens
        /// the first slot; selecting it reads the slot's document (cbfiok_SelectionChanged).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void dbclient_GetbizrogzitsegedCompleted(bizrogzitseged Result)
        {
            // alapadatok is set first: cbBiztip_SelectionChanged returns while it is null, and
            // FejlecControlFrissit looks up ids in its lists.
            alapadatok = Result;
            cbBiztip.ItemsSource = alapadatok.rogzbiztips;
            cbFizmod.ItemsSource = alapadatok.rogzfizmods;
            cbartip.ItemsSource = alapadatok.rogzartips;
            cbnyelv.ItemsSource = alapadatok.rogznyelvs;
            cbBank.ItemsSource = alapadatok.rogzbanks;
            cbDeviza.ItemsSource = alapadatok.rogzdevizatips;
            raktar.ItemsSource = alapadatok.rogzraktars;
            betoltraktar.ItemsSource = alapadatok.rogzraktars;
            // Ten slots: cbfiok_SelectionChanged numbers them 1-10 outgoing, 11-20 incoming.
            for (int i = 1; i <= 10; i++) cbfiok.Items.Add(i.ToString());
            // The product list is built before the slot is selected, so it already exists when the
            // first document is shown.
            DisplayCikkRogziteshez();
            Mouse.OverrideCursor = null;
            // Moving the index from -1 to 0 raises cbfiok_SelectionChanged, which reads the first
            // slot.
            cbfiok.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads the document of the current slot; with fejlecis the header controls are filled
        /// from it too, otherwise (after the header was stored) only the type-dependent settings,
        /// the items and the totals are refreshed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Bizonylatkiolvasstart(bool fejlecis)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // bizadat is passed by ref and receives the slot's document. Convert.ToInt16 throws
            // OverflowException when kruserid does not fit in a short.
            bool ok = dbclient.Bizonylatkiolvas(null, ref bizadat, fiok, Convert.ToInt16(kruserid), 0, 0, true);
            Mouse.OverrideCursor = null;
            if (!ok)
            {
                MessageBox.Show("A bizonylat beolvasása nem sikerült!");
                return;
            }
            // Order matters: the header (or only the item grid) is filled first.
            // BiztipSzerintFrissit then reads the radios and line counts that step left, and the
            // totals come last.
            if (fejlecis) FejlecControlFrissit(); else tetelgridfrissit();
            BiztipSzerintFrissit();
            Vegosszegkiir();
            cbFiokChanging = false;
            // cbfiok is enabled only after a successful read. The failure path returns before this
            // line.
            cbfiok.IsEnabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tetelgridfrissit()
        {
            // Setting null first makes the DataGrid rebuild its rows even when bizadat.tetelek is
            // the same list instance as before.
            dgItems.ItemsSource = null;
            dgItems.ItemsSource = bizadat.tetelek;
            dgItem_bindingallit();
        }

        /// <summary>
        /// The issue point (cbKipont) is used only with kvtd; it can be changed while the document
        /// has no items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void kvtdvisibleandenable()
        {
            cbKipont.Visibility = prgvar.BooleanToVisibility(prgvar.kvtdvan);
            // A document with any line keeps the issue point locked.
            cbKipont.IsEnabled = prgvar.kvtdvan && bizadat.tetelek.Count == 0;
        }

        /// <summary>
        /// Product list of the lookup grid: the products shown in lists, only stock products (tipus
        /// 0) when the document type takes products only (csakterm).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisplayCikkRogziteshez()
        {
            // The first ToList runs the filtered, ordered query. The projection with ?? then runs
            // in memory, so null codes and names show as empty. With csakterm false, every product
            // with megjelenik 1 is listed.
            cikkssave = (from t in dbclient.wkdc.termek
                         where t.megjelenik == 1 && (!csakterm || t.tipus == 0)
                         orderby t.termekid
                         select t).ToList().Select(t => new CikkDisplayRogziteshez
                         {
                             termekid = t.termekid,
                             termek = new CikkDisplayRogziteshez.Termekadat { termekkod = t.kid1 ?? string.Empty, nev = t.nev ?? string.Empty, tipus = t.tipus }
                         }).ToList();
            dgCikkItems.ItemsSource = cikkssave;
        }

        /// <summary>
        /// Takes the product selected in the lookup grid into the line being edited, with the unit,
        /// VAT, price and discount the program works out for this document, then goes on to the
        /// quantity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TetelKivalasztGridbol(object sender)
        {
            CikkDisplayRogziteshez c = dgCikkItems.SelectedItem as CikkDisplayRogziteshez;
            // Does nothing when no product is selected or when no line is being inserted or
            // modified.
            if (c == null || (tState != tetState.tsInsert && tState != tetState.tsModi)) return;
            akt = c;
            // The unit, price, VAT and discount come from the service for this document, product
            // and direction.
            ujtetelsegedadat u = dbclient.Getujtetelsegedadat(bizadat, c.termekid, kimorbej);
            akttetel.termekid = c.termekid;
            akttetel.termekkid = c.termek.termekkod;
            akttetel.termek = u.t;
            akttetel.kegysegid = u.tte.kegysegid;
            akttetel.nettoeladar = u.tte.nettoeladar;
            akttetel.nettodevizaeladar = u.tte.nettodevizaeladar;
            akttetel.nettonyilvar = u.tte.nettonyilvar;
            akttetel.afatipid = u.afa.afatipid;
            akttetel.afa = Convert.ToDouble(u.afa.afa);
            akttetel.engedmeny = u.engi;
            // viszony is taken from the unit whose kegysegid equals the product's unit. With no
            // match akttetel keeps its previous viszony; with several matches the last one wins.
            foreach (kegysegrogziteshez k in u.allkegyseg)
                if (k.kegysegid == akttetel.kegysegid) akttetel.viszony = k.viszony;
            tkod.Text = c.termek.termekkod;
            tnev.Text = c.termek.nev;
            // devizae 0 shows the home-currency net price; any other value shows the currency
            // price.
            nar.Value = bizadat.fejlec.devizae == 0 ? akttetel.nettoeladar : akttetel.nettodevizaeladar;
            engi.Value = akttetel.engedmeny;
            // Runs the price field's leave handler directly, so whatever it works out from the
            // price follows the new product.
            nar_LostFocus(nar, null);
            uifocusedt = tnev;
            // tnev is recorded in uifocusedt before focus moves to the quantity field.
            menny.Focus();
        }
        #endregion

        #region Gombok
        /// <summary>
        /// btOk stores the line being edited (or, on the document list page, loads the chosen
        /// document), btCancel drops the edit, btnFotarol checks and finally stores the document.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            string warning = string.Empty;
            string error = string.Empty;
            // Sender order matters: cancel first, then the loader page (tc_tools index 3), then
            // saving a line, then the final store.
            if (sender == btCancel)
            {
                tState = tetState.tsNormal;
                TTeteladat_Alapraallit(akttetel);
                TetelMezokAllit();
                Page_valt_tc(tc_tools, 0);
                return;
            }
            if (sender == btOk && tc_tools.SelectedIndex == 3)
            {
                // A web store package (btn_webstore_Click): loaded, then removed from the store.
                if (dgbetoltItems.SelectedItem is webxmlimportdisplay w)
                {
                    // A web package is removed from the store only when loading succeeds, so a
                    // failed load leaves it in the list. After either branch the slot is read
                    // again without refilling the header controls.
                    if (dbclient.BizonylatbetoltWeb(ref bizadat, w)) dbclient.XmlsetsDelete(dbclient.GetTavnyomtatasparameter(null), new List<webxmlimportdisplay> { w });
                    else MessageBox.Show("A webes bizonylat betöltése nem sikerült!");
                    Page_valt_tc(tc_tools, 0);
                    Bizonylatkiolvasstart(false);
                    return;
                }
                // This branch uses mittoltokbe and tetbetolttip, which Betoltlista set when the
                // list was opened.
                BetoltBizAdat b = dgbetoltItems.SelectedItem as BetoltBizAdat;
                if (b == null) return;
                if (!dbclient.Bizonylatbetolt(ref bizadat, b.ev, b.biztipid, b.bszam, mittoltokbe, tetbetolttip))
                    MessageBox.Show("A bizonylat betöltése nem sikerült!");
                Page_valt_tc(tc_tools, 0);
                Bizonylatkiolvasstart(false);
                return;
            }
            if (sender == btOk && (tState == tetState.tsInsert || tState == tetState.tsModi))
            {
                akttetel.mennyiseg = menny.Value;
                // The price goes into the home-currency or currency field according to devizae,
                // matching how TetelMezokAllit showed it.
                if (bizadat.fejlec.devizae == 0) akttetel.nettoeladar = nar.Value; else akttetel.nettodevizaeladar = nar.Value;
                akttetel.engedmeny = engi.Value;
                akttetel.megjbiz = megj.Text.Trim();
                akttetel.newgyariszam = gyariszam.Text.Trim();
                raktar r = this.raktar.SelectedItem as raktar;
                // When no warehouse is chosen, defraktar is used.
                akttetel.raktid = r == null ? defraktar : r.raktid;
                akttetel.afateljdat = bizadat.fejlec.afateljdat;
                // Either a false result or a non-empty error stops the save. Warnings alone are
                // not shown here.
                if (!dbclient.Egytettelcheck(akttetel, ref warning, ref error) || !string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(error);
                    return;
                }
                if (!dbclient.ArctetTarol(ref akttetel, "Tmp_EArctet", null))
                {
                    MessageBox.Show("A tétel tárolása nem sikerült!");
                    return;
                }
                // The serial number is stored after the line, using akttetel.tetelid as it stands
                // after ArctetTarol, which takes akttetel by ref.
                if (!string.IsNullOrEmpty(akttetel.newgyariszam))
                    dbclient.GyszTarol(akttetel.newgyariszam, string.Empty, "Tmp_EArctet", akttetel.tetelid, null, 0);
                tState = tetState.tsNormal;
                TTeteladat_Alapraallit(akttetel);
                TetelMezokAllit();
                Page_valt_tc(tc_tools, 0);
                Bizonylatkiolvasstart(false);
                return;
            }
            if (sender == btnFotarol)
            {
                // The header is stored first, so Mindcheck and Fotarol see the values currently on
                // screen.
                fejlectarol();
                if (!dbclient.Mindcheck(fiok, bizadat.fejlec.biztipid, fiok, ref warning, ref error, Convert.ToInt16(kruserid), kimorbej) || !string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(error + warning);
                    return;
                }
                // Fotarol takes a list, so the single document is wrapped in one.
                List<tbizadat> badats = new List<tbizadat> { bizadat };
                int h = 0;
                if (dbclient.Fotarol(ref badats, ref warning, ref error, Convert.ToInt16(kruserid), kimorbej, ref h, fiok))
                {
                    if (!string.IsNullOrEmpty(warning)) MessageBox.Show(warning);
                    // After a successful store, bizadat is replaced by a new tbizadat before the
                    // slot is read again, and the first tab is shown.
                    bizadat = new tbizadat();
                    Bizonylatkiolvasstart(true);
                    tc.SelectedIndex = 0;
                }
                else MessageBox.Show(error);
            }
        }

        /// <summary>
        /// Opens the partner form on the document's partner (0 gives a new one) and puts the partner
        /// saved there on the document of this slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_partner_Click(object sender, RoutedEventArgs e)
        {
            // The header is stored first, so edits made on screen are not lost when the slot is
            // read again after the dialog.
            fejlectarol();
            partnerPopup dlg = new partnerPopup();
            dlg.partnerid = bizadat.fejlec.partnerid;
            dlg.Owner = this;
            // Cancelling, or a partnerid of 0 on return, leaves the document untouched. A failed
            // selection still reads the slot again.
            if (dlg.ShowDialog() == true && dlg.partnerid != 0)
            {
                if (!dbclient.Partnerkivalaszt(fiok, dlg.partnerid, 0, string.Empty))
                    MessageBox.Show("A partner kiválasztása nem sikerült!");
                Bizonylatkiolvasstart(true);
            }
        }

        /// <summary>
        /// EU VAT number check of the document's partner through VIES (Viescheck); its answer is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_vtszcheck_Click(object sender, RoutedEventArgs e)
        {
            string warning = string.Empty;
            string error = string.Empty;
            // The header is stored first, so the check runs on bizadat as it currently stands.
            fejlectarol();
            MessageBox.Show(dbclient.Viescheck(bizadat, ref warning, ref error) ? "A VIES ellenőrzés rendben." : error);
        }

        /// <summary>
        /// New line (pop1x) or the selected line (pop1): the item fields open for editing and
        /// the product list is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pop1_Click(object sender, RoutedEventArgs e)
        {
            // pop1x opens a new line, pop1 the selected one.
            tteteladat kiv = dgItems.SelectedItem as tteteladat;
            // pop1 with no selected row does nothing; pop1x always opens a new line.
            if (sender == pop1 && kiv == null) return;
            // The current line is reset before it is replaced. For pop1, akttetel then refers to
            // the grid row object itself (tteteladat is a reference type, as the as-cast
            // requires), so the values btOk_Click writes go straight into it.
            TTeteladat_Alapraallit(akttetel);
            if (sender == pop1)
            {
                akttetel = kiv;
                tState = tetState.tsModi;
            }
            else tState = tetState.tsInsert;
            TetelMezokAllit();
            Page_valt_tc(tc_tools, 1);
            tkod.Focus();
        }

        /// <summary>
        /// Loading from another document: lists the partner's documents of the kind the button
        /// stands for (the betolttip BiztipSzerintFrissit compares it with) on the document page of
        /// the tools; btOk loads the chosen one. Kinds as in Bizonylatokbetolteshez: 1 quote, 2
        /// delivery note, 3 invoice, 4 order, 5 outlet, 6 from invoice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pop2_Click(object sender, RoutedEventArgs e)
        {
            // pop2, and any sender not checked below, loads kind 3. pop7 loads kind 2 and pop8
            // kind 4.
            short tip = 3;
            if (sender == pop7) tip = 2;
            if (sender == pop8) tip = 4;
            Betoltlista(tip, sender);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pop9_Click(object sender, RoutedEventArgs e)
        {
            // pop9, and any sender not checked below, loads kind 5. pop6 loads 1, pop10 loads 2
            // and pop11 loads 6; these are the kinds BiztipSzerintFrissit compares with betolttip.
            short tip = 5;
            if (sender == pop6) tip = 1;
            if (sender == pop10) tip = 2;
            if (sender == pop11) tip = 6;
            Betoltlista(tip, sender);
        }

        /// <summary>Deletes the selected line from the document being edited.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pop3_Click(object sender, RoutedEventArgs e)
        {
            tteteladat kiv = dgItems.SelectedItem as tteteladat;
            if (kiv == null) return;
            if (MessageBox.Show("Törli a kijelölt tételt?", "Kérdés", MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;
            // The row is removed from wkdc.arctet by tetelid and saved at once. When no row
            // matches, nothing is deleted but the slot is still read again.
            arctet a = dbclient.wkdc.arctet.FirstOrDefault(x => x.tetelid == kiv.tetelid);
            if (a != null)
            {
                dbclient.wkdc.arctet.Remove(a);
                dbclient.wkdc.SaveChanges();
            }
            Bizonylatkiolvasstart(false);
        }

        /// <summary>
        /// A date change stores the header and sets the derived dates: VAT date from issue or
        /// fulfilment date, due date from the payment method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bizkelt_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while FejlecControlFrissit fills the controls.
            if (fejlecertekadas) return;
            // Whichever date picker raised the event, bizkelt's date is written. A cleared picker
            // counts as today.
            bizadat.fejlec.bizkelt = bizkelt.SelectedDate ?? DateTime.Today;
            // Changing the VAT date itself does not recalculate it, so a date set by hand is kept.
            // Only the issue date picker offers a new due date.
            if (sender != afateljdat) Afateljdatszamol();
            if (sender == bizkelt) Fizhatkinal();
        }

        /// <summary>
        /// Shared by the document type, payment method, price type, bank and currency combos: the
        /// header is stored and the document read again, so the type-dependent settings follow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cbBiztip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Also skipped until the helper lists have arrived.
            if (fejlecertekadas || alapadatok == null) return;
            // A new payment method first offers a due date, so fejlectarol stores it together with
            // the header.
            if (sender == cbFizmod) Fizhatkinal();
            fejlectarol();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Betoltlista(short tip, object sender)
        {
            // Both values are kept for btOk_Click, which passes them to Bizonylatbetolt.
            tetbetolttip = tip;
            // This is the button's position in pops. A sender that is not in the list, or is not a
            // Button, gives -1.
            mittoltokbe = Convert.ToInt16(pops.IndexOf(sender as Button));
            // The candidates are the partner's documents of the chosen kind with the same currency
            // and EU type.
            dgbetoltItems.ItemsSource = dbclient.Bizonylatokbetolteshez(bizadat.fejlec.partnerid, bizadat.fejlec.devrovnev, tip, bizadat.fejlec.eutip);
            btOk.IsEnabled = true;
            btCancel.IsEnabled = true;
            Page_valt_tc(tc_tools, 3);
        }

        /// <summary>
        /// Web store: the waiting packages are downloaded into xmlsetlocal and the stored ones
        /// listed on the document page of the tools, as Betoltlista does; btOk loads the chosen one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btn_webstore_Click(object sender, RoutedEventArgs e)
        {
            // A failed download is reported, but the packages already stored are listed anyway.
            if (!dbclient.XmlsetDownload(dbclient.GetTavnyomtatasparameter(null))) MessageBox.Show("A webáruház csomagjainak letöltése nem sikerült!");
            dgbetoltItems.ItemsSource = dbclient.GetAllwebxmlimportdisplay();
            btOk.IsEnabled = true;
            btCancel.IsEnabled = true;
            Page_valt_tc(tc_tools, 3);
        }

        /// <summary>Item fields follow akttetel; they can be typed into only while a line is edited.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TetelMezokAllit()
        {
            // Example: in tsNormal all fields are read-only or disabled. In tsInsert the product
            // code and name can be typed. In tsModi the product is fixed while quantity, price,
            // discount, note and serial stay open.
            bool szerk = tState == tetState.tsInsert || tState == tetState.tsModi;
            tkod.IsReadOnly = !szerk || tState == tetState.tsModi;
            tnev.IsReadOnly = !szerk || tState == tetState.tsModi;
            tkod.Text = akttetel.termekkid ?? string.Empty;
            // A line with no product shows an empty name.
            tnev.Text = akttetel.termek == null ? string.Empty : akttetel.termek.nev;
            menny.Value = akttetel.mennyiseg;
            nar.Value = bizadat.fejlec.devizae == 0 ? akttetel.nettoeladar : akttetel.nettodevizaeladar;
            engi.Value = akttetel.engedmeny;
            megj.Text = akttetel.megjbiz ?? string.Empty;
            gyariszam.Text = akttetel.newgyariszam ?? string.Empty;
            menny.IsEnabled = szerk; nar.IsEnabled = szerk; engi.IsEnabled = szerk; megj.IsEnabled = szerk; gyariszam.IsEnabled = szerk;
            // OK and Cancel are usable only while a line is being edited. Betoltlista and
            // btn_webstore_Click enable them separately for the loader page.
            btOk.IsEnabled = szerk; btCancel.IsEnabled = szerk;
        }
        #endregion
   }
}
