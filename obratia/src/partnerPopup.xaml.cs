/*
 * Edits one partner in a modal window. OnLoaded fetches the partner, or the defaults for a new one
 * when partnerid is 0, with GetPartnerModiAdat and passes the result straight to
 * dbclient_GetPartnerModiAdatCompleted, which fills the combos and boxes from padat and then shows
 * the grid. On OK, btOk_Click validates the input, Controlbol copies the controls back into the
 * same padat, and PartnerMuv stores it; dbclient_PartnerMuvCompleted then sets partnerid to the
 * returned id and closes the window. The caller must set partnerid and aktiv before the window
 * loads. Side buttons look up a tax number at NAV to fill the address, or open the e-invoice id
 * and customer card dialogs.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using obratiacommon;

namespace obratia
{
    public partial class partnerPopup : Window
    {
        /// <summary>
        /// The button whose click is being handled, because btOk_Click serves both OK and Cancel
        /// and tells them apart by comparing sender.
        /// </summary>
        Button btButton;
        /// <summary>
        /// Collects the validation messages, one per line; btOk_Click clears it at the start of
        /// each click.
        /// </summary>
        string error = string.Empty;
        /// <summary>
        /// 0 means a new partner. After a successful save it holds the id that PartnerMuv returned,
        /// so the caller can read it once DialogResult is true.
        /// </summary>
        public int partnerid = 0;
        /// <summary>
        /// Partner data shared by loading and saving: p holds the fields, while a, f and cs feed
        /// the three combos. Controlbol overwrites p in place and the same object goes to
        /// PartnerMuv.
        /// </summary>
        PartnerModiAdat padat;
        public torzsadatok dbclient = new torzsadatok();
        /// <summary>
        /// Written into megjelenik on every save; the caller may change it before OK.
        /// </summary>
        public short aktiv = 1;
        #region Construstor
        /// <summary>
        /// The input grid stays collapsed until the loaded data is in the controls, so nothing can
        /// be edited while the fields are still empty.
        /// </summary>
        public partnerPopup()
        {
            InitializeComponent();
            MasodikGrid.Visibility = Visibility.Collapsed;
            Loaded += new RoutedEventHandler(OnLoaded);
        }
        #endregion Construstor
        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor stays on through loading; dbclient_GetPartnerModiAdatCompleted
            // clears it at its end.
            Mouse.OverrideCursor = Cursors.Wait;
            tb_nev.Focus();
            // The fetch is synchronous: the completed handler is called directly with its result,
            // so the controls are filled before the next line runs.
            dbclient_GetPartnerModiAdatCompleted(dbclient.GetPartnerModiAdat(partnerid));
            // Leaving the postal code box passes the settlement box and the entered code to
            // Irszamexit.
            tb_irsz.LostFocus += tb_irsz_LostFocus;
            // The e-invoice id and the customer cards belong to a stored partner.
            btEid.IsEnabled = btVevokartya.IsEnabled = partnerid != 0;
        }

        private void tb_irsz_LostFocus(object sender, RoutedEventArgs e)
        {
            dbclient.Irszamexit(tb_telepules, tb_irsz.Text);
        }

        /// <summary>
        /// Loads padat into the controls. Defaults from Altparam apply only to a new partner, and
        /// fields already stored apply only to an existing one. Without right 33 the form turns
        /// read-only.
        /// </summary>
        private void dbclient_GetPartnerModiAdatCompleted(PartnerModiAdat Result)
        {
            string AltParams = prgvar.Altparam;
            padat = Result;
            // Saving needs right 33; without it the OK button is also hidden further down.
            btOk.IsEnabled = ujogok.JogaVan(33);
            // A new partner takes its article type, payment mode, country and customer ledger
            // number from the key/value string Altparam. A missing key gives 0 or an empty string.
            if (partnerid == 0)
            {
                padat.p.artipid = System.Convert.ToInt16(obratiacommon.strproc.FindIntegerParam(AltParams, "artipid", 0));
                padat.p.fizmodtip = System.Convert.ToInt16(obratiacommon.strproc.FindIntegerParam(AltParams, "fizmodtip", 0));
                padat.p.orszag = obratiacommon.strproc.FindStringParam(AltParams, "orszag", "");
                padat.p.vevofszam = obratiacommon.strproc.FindStringParam(AltParams, "vevofszam", "");
                tb_orszag.Text = padat.p.orszag == null ? "" : padat.p.orszag;
                tb_vevofszam.Text = padat.p.vevofszam == null ? "" : padat.p.vevofszam;
            }

            cb_artip.ItemsSource = padat.a;
            cb_artip.DisplayMemberPath = "nev";
            // Selects the item whose id matches the partner's; if several match, the last one
            // wins. With no match, the next line falls back to the first item.
            foreach (artip att in padat.a)
            {
                if (padat.p.artipid == att.artipid)
                    cb_artip.SelectedItem = att;
            }
            if (cb_artip.SelectedItem == null) cb_artip.SelectedIndex = 0;
            cb_fizmod.ItemsSource = padat.f;
            cb_fizmod.DisplayMemberPath = "bnev";
            // Same matching as for article types, but on the nested fz.fizmodid of each display
            // item.
            foreach (fizmoddispl fmd in padat.f)
            {
                if (padat.p.fizmodtip == fmd.fz.fizmodid)
                    cb_fizmod.SelectedItem = fmd;
            }
            if (cb_fizmod.SelectedItem == null) cb_fizmod.SelectedIndex = 0;
            cb_csop.ItemsSource = padat.cs;
            cb_csop.DisplayMemberPath = "nev";
            // The first group is the default. A new partner may override it with pcstipid from
            // Altparam, and only a new partner can change the group, as the IsEnabled line shows.
            cb_csop.SelectedIndex = 0;
            if (partnerid == 0)
            {
                int tmp = obratiacommon.strproc.FindIntegerParam(AltParams, "pcstipid", 0);
                foreach (pcsoptip pcsopt in padat.cs)
                {
                    if (tmp == pcsopt.pcstipid)
                        cb_csop.SelectedItem = pcsopt;
                }
            }
            cb_csop.IsEnabled = partnerid == 0;
            ArrayList csodok = new ArrayList();
            csodok.Add("Nem csod.");
            csodok.Add("Elvben csod.");
            csodok.Add("Véglegesen csod.");
            cb_csodjelzo.ItemsSource = csodok;
            // csodjelzo is used directly as an index into the three entries, so it must be 0, 1 or
            // 2; Controlbol writes the selected index back.
            cb_csodjelzo.SelectedIndex = System.Convert.ToInt32(padat.p.csodjelzo);

            ArrayList cegtipok = new ArrayList();
            cegtipok.Add("Belföldi cég");
            cegtipok.Add("Ázsiai /nemEU/ cég");
            cegtipok.Add("EU cég");
            cegtipok.Add("Európai /nemEU/ cég");
            cb_cegtip.ItemsSource = cegtipok;
            // Company type and country live as keys inside the partner's own param string rather
            // than as fields. Index 0 is the domestic company, and the country falls back to "HU".
            cb_cegtip.SelectedIndex = obratiacommon.strproc.FindIntegerParam(padat.p.param, "cegtip", 0);
            tb_country.Text = obratiacommon.strproc.FindStringParam(padat.p.param, "country", "HU");
            // Existing partners only. Each null string field shows as an empty box, and numbers
            // and flags are converted to the control types. A new partner keeps the controls'
            // initial values, except the country and ledger number set above.
            if (partnerid != 0)
            {
                tb_adoszam.Text = padat.p.adoszam == null ? "" : padat.p.adoszam;
                tb_ajto.Text = padat.p.ajto == null ? "" : padat.p.ajto;
                ntb_atutalasnap.Value = System.Convert.ToDouble(padat.p.atutalasnap);
                tb_bankszam.Text = padat.p.bankszam == null ? "" : padat.p.bankszam;
                tb_csjelzoindok.Text = padat.p.csjelzoindok == null ? "" : padat.p.csjelzoindok;
                tb_email.Text = padat.p.email == null ? "" : padat.p.email;
                tb_emelet.Text = padat.p.emelet == null ? "" : padat.p.emelet;
                cb_engforg.IsChecked = System.Convert.ToBoolean(padat.p.engforg);
                cb_engpartcsoport.IsChecked = System.Convert.ToBoolean(padat.p.engpartcsoport);
                cb_engtermek.IsChecked = System.Convert.ToBoolean(padat.p.engtermek);
                ntb_engi.Value = System.Convert.ToDouble(padat.p.engi);
                tb_epulet.Text = padat.p.epulet == null ? "" : padat.p.epulet;
                ntb_pidregi.Value = System.Convert.ToDouble(padat.p.pidregi);
                tb_euadoszam.Text = padat.p.euadoszam == null ? "" : padat.p.euadoszam;
                tb_fax.Text = padat.p.fax == null ? "" : padat.p.fax;
                tb_hazszam.Text = padat.p.hazszam == null ? "" : padat.p.hazszam;
                tb_irsz.Text = padat.p.irsz == null ? "" : padat.p.irsz;
                tb_jovengszam.Text = padat.p.jovengszam == null ? "" : padat.p.jovengszam;
                tb_kozterjell.Text = padat.p.kozterjell == null ? "" : padat.p.kozterjell;
                tb_kulsoid.Text = padat.p.kulsoid == null ? "" : padat.p.kulsoid;
                tb_lepcsohaz.Text = padat.p.lepcsohaz == null ? "" : padat.p.lepcsohaz;
                tb_megjegyzes.Text = padat.p.megjegyzes == null ? "" : padat.p.megjegyzes;
                tb_mukengszam.Text = padat.p.mukengszam == null ? "" : padat.p.mukengszam;
                tb_nev.Text = padat.p.nev1 == null ? "" : padat.p.nev1;
                tb_nev2.Text = padat.p.nev2 == null ? "" : padat.p.nev2;
                tb_orszag.Text = padat.p.orszag == null ? "" : padat.p.orszag;
                tb_telefon.Text = padat.p.telefon == null ? "" : padat.p.telefon;
                tb_telepules.Text = padat.p.telepules == null ? "" : padat.p.telepules;
                tb_ugyintezo.Text = padat.p.ugyintezo == null ? "" : padat.p.ugyintezo;
                tb_utca.Text = padat.p.utca == null ? "" : padat.p.utca;
                tb_vevofszam.Text = padat.p.vevofszam == null ? "" : padat.p.vevofszam;
                tb_csopadoszam.Text = padat.p.csopadoszam == null ? "" : padat.p.csopadoszam;
            }
            // Read-only mode. Only direct children of MasodikGrid are checked, and the type test
            // is an exact match, so subclasses of these controls stay enabled.
            if (!ujogok.JogaVan(33))
            {
                btOk.Visibility = Visibility.Collapsed;
                foreach (UIElement ctrltar in MasodikGrid.Children)
                {
                    if (ctrltar.GetType() == typeof(System.Windows.Controls.TextBox))
                    {
                        (ctrltar as System.Windows.Controls.TextBox).IsEnabled = false;
                    }
                    if (ctrltar.GetType() == typeof(TextBox.NumericTextBox))
                    {
                        (ctrltar as TextBox.NumericTextBox)._textbox.IsEnabled = false;
                    }
                    if (ctrltar.GetType() == typeof(ComboBox))
                    {
                        (ctrltar as ComboBox).IsEnabled = false;
                    }
                }
                btCancel.Content = "Vissza";
            }
            // Shown only now, after every control holds its value; the cursor and focus are
            // restored for input.
            MasodikGrid.Visibility = Visibility.Visible;
            Mouse.OverrideCursor = null;
            tb_nev.Focus();
        }
        /// <summary>
        /// Copies every control back into padat.p. cb_artip and cb_fizmod must hold a selection
        /// here, because the results of their as-casts are dereferenced directly.
        /// </summary>
        private void Controlbol()
        {
            padat.p.adoszam = tb_adoszam.Text;
            padat.p.ajto = tb_ajto.Text;
            // Convert.ToInt16 rounds a double to the nearest whole number, ties to even: 2.5 gives
            // 2 and 3.5 gives 4.
            padat.p.atutalasnap = System.Convert.ToInt16(ntb_atutalasnap.Value);
            padat.p.bankszam = tb_bankszam.Text;
            padat.p.csjelzoindok = tb_csjelzoindok.Text;
            padat.p.email = tb_email.Text;
            padat.p.emelet = tb_emelet.Text;
            // IsChecked is a nullable bool: checked gives 1, while unchecked or indeterminate
            // (null) gives 0.
            padat.p.engforg = System.Convert.ToInt16(cb_engforg.IsChecked);
            padat.p.engpartcsoport = System.Convert.ToInt16(cb_engpartcsoport.IsChecked);
            padat.p.engtermek = System.Convert.ToInt16(cb_engtermek.IsChecked);
            padat.p.engi = System.Convert.ToDecimal(ntb_engi.Value);
            padat.p.epulet = tb_epulet.Text;
            padat.p.pidregi = System.Convert.ToInt32(ntb_pidregi.Value);
            padat.p.euadoszam = tb_euadoszam.Text;
            padat.p.fax = tb_fax.Text;
            padat.p.hazszam = tb_hazszam.Text;
            padat.p.irsz = tb_irsz.Text;
            padat.p.jovengszam = tb_jovengszam.Text;
            padat.p.kozterjell = tb_kozterjell.Text;
            padat.p.kulsoid = tb_kulsoid.Text;
            padat.p.lepcsohaz = tb_lepcsohaz.Text;
            padat.p.megjegyzes = tb_megjegyzes.Text;
            padat.p.mukengszam = tb_mukengszam.Text;
            padat.p.nev1 = tb_nev.Text;
            padat.p.nev2 = tb_nev2.Text;
            padat.p.orszag = tb_orszag.Text;
            padat.p.telefon = tb_telefon.Text;
            padat.p.telepules = tb_telepules.Text;
            padat.p.ugyintezo = tb_ugyintezo.Text;
            padat.p.utca = tb_utca.Text;
            padat.p.vevofszam = tb_vevofszam.Text;
            padat.p.megjelenik = aktiv;
            padat.p.artipid = System.Convert.ToInt16((cb_artip.SelectedItem as artip).artipid);
            padat.p.csodjelzo = System.Convert.ToInt16(cb_csodjelzo.SelectedIndex);
            padat.p.fizmodtip = System.Convert.ToInt16((cb_fizmod.SelectedItem as fizmoddispl).fz.fizmodid);
            padat.p.csopadoszam = tb_csopadoszam.Text;
            // Other keys in param are kept; only country and cegtip are set or replaced. A null
            // param is treated as empty.
            string tmps = padat.p.param ?? "";
            obratiacommon.strproc.SetStringParam(ref tmps, "country", tb_country.Text);
            obratiacommon.strproc.SetIntegerParam(ref tmps, "cegtip", cb_cegtip.SelectedIndex);
            padat.p.param = tmps;

            // Only a new partner gets the creating user, the creation time, hasznalt 0 and the
            // chosen group id.
            if (partnerid == 0)
            {
                padat.p.hasznalt = 0;
                padat.p.kruserid = prgvar.Aktuseradat.kruserid;
                padat.p.modidate = DateTime.Now;
                padat.pcstipid = (cb_csop.SelectedItem as pcsoptip).pcstipid;
            }
        }

        /// <summary>
        /// Validation reports every problem in one message but focuses the first failing control:
        /// makeElementFocused is set only while fine is still true.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            btButton = (Button)sender;
            UIElement makeElementFocused = null;
            bool fine = true;
            error = string.Empty;
            if (btButton == btOk)
            {
                if (tb_nev.Text.Trim() == string.Empty)
                {
                    error += "A partner név megadása nem lehet üres!" + Environment.NewLine;
                    if (fine)
                    {
                        makeElementFocused = tb_nev;
                    }
                    fine = false;
                }
                // The tax number check digit is tested only for company type index 0 and only when
                // a tax number was typed; other types accept any text.
                if (cb_cegtip.SelectedIndex == 0 && !String.IsNullOrWhiteSpace(tb_adoszam.Text))
                {
                    if (!navonline.onlineinvoice.TaxNumberCDVCheck(tb_adoszam.Text))
                    {
                        error += "Az adószám ellenörzőkód nem megfelelő!" + Environment.NewLine;
                        if (fine)
                        {
                            makeElementFocused = tb_adoszam;
                        }
                        fine = false;
                    }
                }

                // The country code is checked for every company type.
                if (!Orszagkod.Valid(tb_country.Text))
                {
                    error += "Az ország kód nem megfelelő!" + Environment.NewLine;
                    if (fine)
                    {
                        makeElementFocused = tb_country;
                    }
                    fine = false;
                }
            }
            // When fine is false, at least one check has set makeElementFocused, so Focus is never
            // called on null here.
            if (!fine)
            {
                MessageBox.Show(this, error, "Hibás adatmegadás", MessageBoxButton.OK, MessageBoxImage.Error);
                makeElementFocused.Focus();
            }
            if (fine && btButton == btOk)
            {
                Controlbol();
                // betorol is 1 for an existing partner and 0 for a new one, and it is passed to
                // PartnerMuv with the data.
                short betorol = 0;
                if (partnerid != 0) betorol = 1;
                Mouse.OverrideCursor = Cursors.Wait;
                // OK is disabled during the save, so a second click cannot send the partner twice;
                // the failure branch enables it again.
                btOk.IsEnabled = false;
                dbclient_PartnerMuvCompleted(dbclient.PartnerMuv(dbclient.wkdc, padat, betorol));
            }
            // Cancel closes with false and skips validation, since the checks above run only for
            // btOk.
            if (btButton == btCancel)
            {
                DialogResult = false;
            }
        }

        /// <summary>
        /// A positive result is the stored partner's id and closes the window with true. Zero or
        /// less keeps the window open so the user can correct the data and try again.
        /// </summary>
        private void dbclient_PartnerMuvCompleted(int Result)
        {
            Mouse.OverrideCursor = null;
            if (Result > 0)
            {
                partnerid = Result;
                DialogResult = true;
            }
            else
            {
                btOk.IsEnabled = true;
                MessageBox.Show("Nem sikerült a partnert rögzíteni (valószínűleg már létezik ilyen néven vagy irányítószámmal)!");
            }
        }

        /// <summary>
        /// Rejects the whole input if any character in it is not a digit; for example, the input
        /// "12a" is dropped entirely, not just its "a".
        /// </summary>
        private void tb_vevofszam_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string text = e.Text;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (!Char.IsDigit(c))
                {
                    e.Handled = true;
                }
            }
        }
        #endregion Events

        /// <summary>
        /// The partner's e-invoice id: eidPopup reads, searches and stores it itself.
        /// </summary>
        private void btEid_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets only the partner id; OnLoaded enables this button only for a partner
            // that is already stored.
            eidPopup dlg = new eidPopup();
            dlg.partnerid = partnerid;
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        /// <summary>
        /// A new customer card of the partner, stored with VevokartyaMuv when the card dialog
        /// closes with OK; an empty answer means a card with that id exists or the save failed.
        /// </summary>
        private void btVevokartya_Click(object sender, RoutedEventArgs e)
        {
            vevokartyaPopup dlg = new vevokartyaPopup();
            dlg.partnerid = partnerid;
            // A fresh record for the dialog to fill. Because of && short-circuiting, VevokartyaMuv
            // is called only when the dialog returns true.
            dlg.p = new partnerkulsoid();
            dlg.Owner = this;
            if (dlg.ShowDialog() == true && dbclient.VevokartyaMuv(dlg.p, 0) == string.Empty)
                MessageBox.Show("A vevőkártya rögzítése nem sikerült (ilyen azonosító már van)!");
        }

        private void btGetCeginfo_Click(object sender, RoutedEventArgs e)
        {
            // Passes the typed tax number and this window as owner to Getceginfo.
            prgvar.Getceginfo(tb_adoszam.Text, true, this);
        }

        /// <summary>
        /// Queries NAV for the typed tax number. Only the first 8 characters are sent, after a
        /// check-digit test. If the user confirms the shown data, the name and address boxes are
        /// overwritten with it.
        /// </summary>
        private void btGetCeginfonav_Click(object sender, RoutedEventArgs e)
        {
            string taxnumber = tb_adoszam.Text;
            // At least 8 characters are needed, because the query uses the first 8 as the base tax
            // number.
            if (!string.IsNullOrWhiteSpace(taxnumber) && taxnumber.Length >= 8)
            {
                if (!navonline.onlineinvoice.TaxNumberCDVCheck(taxnumber))
                {
                    MessageBox.Show("Az adószám ellenörzőkód nem megfelelő!");
                    return;
                }
                navonline.onlineinvoice oi = new navonline.onlineinvoice();
                // The NAV login, signing key and exchange key come from the stored remote-print
                // parameters; the base URL comes from prgvar.
                Tavnyomtatasparameter tp = dbclient.GetTavnyomtatasparameter(null);
                oi.baseurl = prgvar.GetNavonlineurl(false);
                oi.username = tp.navusernev;
                oi.password = tp.navjelszo;
                oi.key = tp.navkulcs;
                oi.keyexch = tp.navcskulcs;
                string tmp = dbclient.GetCegadatxml();
                // The requesting taxpayer is the own company: the first 8 characters of adoszam
                // from the company data string.
                oi.taxnumber = obratiacommon.strproc.FindStringParam(tmp, "adoszam", "").SafeSubstring(0, 8);
                oi.softwareId = prgvar.NavsoftwareId;
                oi.softwareName = prgvar.NavsoftwareName;
                oi.softwareDevContact = prgvar.NavsoftwareDevContact;
                oi.softwareDevName = prgvar.NavsoftwareDevName;
                oi.softwareMainVersion = prgvar.prgver;
                oi.softwareOperation = prgvar.NavsoftwareOperation;

                // For example, "12345678-2-42" is sent as "12345678". A false result and a null
                // TaxResponse both end in the same error message.
                if (oi.GetTaxnumberinfo(taxnumber.SafeSubstring(0, 8)))
                {
                    if (oi.TaxResponse != null)
                    {
                        if (oi.TaxResponse.result.funcCode == "OK")
                        {
                            // taxpayerValidity false means NAV answered but does not recognise the
                            // number as valid.
                            if (oi.TaxResponse.taxpayerValidity)
                            {
                                string ki = oi.TaxResponse.taxpayerData.taxpayerName + Environment.NewLine + oi.TaxResponse.taxpayerData.taxpayerShortName + Environment.NewLine;
                                var ad = oi.TaxResponse.taxpayerData.taxpayerAddressList.taxpayerAddressItem;
                                // The address line is added to the preview, and later copied into
                                // the boxes, only when the address item's type is "01"; any other
                                // type shows the names alone.
                                if (ad.taxpayerAddressType == "01")
                                {
                                    ki += ad.taxpayerAddress.countryCode + " " + ad.taxpayerAddress.postalCode + " " + ad.taxpayerAddress.city + " " + ad.taxpayerAddress.streetName + " " + ad.taxpayerAddress.publicPlaceCategory + " " + ad.taxpayerAddress.number + " " + ad.taxpayerAddress.building + " " + ad.taxpayerAddress.staircase + " " + ad.taxpayerAddress.floor + " " + ad.taxpayerAddress.door;
                                }
                                // The boxes change only if the user presses OK; Cancel leaves the
                                // form as it was.
                                MessageBoxResult boxresult = MessageBox.Show(ki, "Vidjük át ezt?", MessageBoxButton.OKCancel);
                                if (boxresult==MessageBoxResult.OK)
                                {
                                    if (ad.taxpayerAddressType == "01")
                                    {
                                        // The short name is preferred and the full name is the
                                        // fallback. It is split across the two name boxes at
                                        // character 40, so a 50-character name puts 40 characters
                                        // in tb_nev and 10 in tb_nev2.
                                        var sd = !String.IsNullOrWhiteSpace(oi.TaxResponse.taxpayerData.taxpayerShortName) ? oi.TaxResponse.taxpayerData.taxpayerShortName : oi.TaxResponse.taxpayerData.taxpayerName;
                                        tb_nev.Text = sd?.SafeSubstring(0, 40);
                                        tb_nev2.Text = sd?.SafeSubstring(40, 40);
                                        // Each value is cut to that box's length, and a null value
                                        // is passed on as null through ?. without being cut.
                                        tb_telepules.Text = ad.taxpayerAddress.city?.SafeSubstring(0, 30);
                                        tb_country.Text = ad.taxpayerAddress.countryCode?.SafeSubstring(0, 2);
                                        tb_irsz.Text = ad.taxpayerAddress.postalCode?.ToString().SafeSubstring(0, 8);
                                        tb_utca.Text = ad.taxpayerAddress.streetName?.SafeSubstring(0, 30);
                                        tb_kozterjell.Text = ad.taxpayerAddress.publicPlaceCategory?.SafeSubstring(0, 10);
                                        tb_hazszam.Text = ad.taxpayerAddress.number?.SafeSubstring(0, 5);
                                        tb_epulet.Text = ad.taxpayerAddress.building?.ToString().SafeSubstring(0, 5);
                                        tb_lepcsohaz.Text = ad.taxpayerAddress.staircase?.ToString().SafeSubstring(0, 5);
                                        tb_emelet.Text = ad.taxpayerAddress.floor?.ToString().SafeSubstring(0, 5);
                                        tb_ajto.Text = ad.taxpayerAddress.door?.ToString().SafeSubstring(0, 5);
                                    }
                                }
                            }
                            else
                            {
                                // Shown when NAV returns OK but marks the tax number as invalid.
                                MessageBox.Show("Hibás vagy nem létező adószám!");
                            }
                        }
                        else
                        {
                            // NAV answered, but its function code was not "OK".
                            MessageBox.Show("A NAV válaszol, de hiba történt!");
                        }
                    }
                    else
                    {
                        MessageBox.Show("A NAV nem információt nem adhatott hiba történt!");
                    }
                }
                else
                {
                    MessageBox.Show("A NAV nem információt nem adhatott hiba történt!");
                }
            }
            else
            {
                // Shown for an empty tax number or one shorter than 8 characters; NAV is not
                // contacted.
                MessageBox.Show("Nem megfelelő adószám!");
            }
        }
    }
}
