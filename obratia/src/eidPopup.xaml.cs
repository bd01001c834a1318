/*
 * A WPF dialog for reading, editing and saving the e-invoice identifier of the one partner given
 * by partnerid. On load it fetches the stored identifier and copies the partner's email, name and
 * tax number into public fields. Ok checks that the text box is not blank and writes its text
 * back. Search fills the grid with candidate companies, and the pick button copies the selected
 * row's id into the text box. Register asks for confirmation, then puts the returned id in the
 * text box. Each dbclient call runs inline and passes its result straight to the matching
 * Completed handler, which clears the wait cursor set just before the call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using daldalix;

namespace obratia
{
    /// <summary>
    /// Interaction logic for eidPopup.xaml
    /// </summary>
    public partial class eidPopup : Window
    {
        UIElement uifocused = null;

        UIElement lastTextBox;
        
        string error = string.Empty;

        /// <summary>
        /// The caller must set this before the window loads, because OnLoaded passes it to the
        /// database read; otherwise 0 is sent as is.
        /// </summary>
        public int partnerid = 0;

        /// <summary>
        /// These three are filled from padat after loading and shown in the registration
        /// confirmation text.
        /// </summary>
        public string emailcim = string.Empty;
        public string nev = string.Empty;
        public string adoszam = string.Empty;

        /// <summary>
        /// Filled by ref inside the load call, so it holds the partner's data only after OnLoaded
        /// has run.
        /// </summary>
        partner padat = new partner();

        /// <summary>
        /// Receives the newly registered identifier by ref from E_partner_regisztral.
        /// </summary>
        string pid = string.Empty;

        /// <summary>
        /// Replaced by the search call and then bound directly as the grid's item source.
        /// </summary>
        List<TCompanyData> partners = new List<TCompanyData>();

        public torzsadatok dbclient = new torzsadatok();
        public eidPopup()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.uifocused = tb_nev;
            tb_nev.Focus();
            this.lastTextBox = tb_nev;

            //load data for current partner
            Mouse.OverrideCursor = Cursors.Wait;
            // The read call returns the stored identifier and fills padat by ref, so the handler
            // can read padat only because it runs after the call returns.
            this.dbclient_EgyPartnerESzamlaidkiolvasCompleted(this.dbclient.EgyPartnerESzamlaidkiolvas(this.partnerid, ref this.padat));
        }

        private void dbclient_EgyPartnerESzamlaidirCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            if (!Result)
                MessageBox.Show(Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.ESZAMLA_ID_SIKERTELEN));
            else
                MessageBox.Show(Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.ESZAMLA_ID_SIKERES));
        }

        private void dbclient_EgyPartnerESzamlaidkiolvasCompleted(string Result)
        {
            Mouse.OverrideCursor = null;
                this.tb_nev.Text = Result;
                this.emailcim = padat.email;
                // For example, nev1 "Alfa" and an empty nev2 give "Alfa " before the trim and
                // "Alfa" after it.
                this.nev = (padat.nev1 + " " + padat.nev2).Trim();
                this.adoszam = padat.adoszam;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            UIElement mitClick = null;
            // chek turns false at the first failed required field, and only that first field is
            // kept in mitClick to take focus.
            bool chek = true;
            error = string.Empty;

            if (button == btOk)
            {
                // required field chek
                if (tb_nev.Text.Trim() == string.Empty)
                {
                    error += Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.E_ID_HIANYZIK) + Environment.NewLine;
                    if (chek) mitClick = tb_nev;
                    chek = false;
                }


                if (!chek)
                {
                    MessageBox.Show(this, error, Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.UZENETTITEL), MessageBoxButton.OK, MessageBoxImage.Error);
                    mitClick.Focus();
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // The text is saved as typed, without the trim that the blank check used.
                    // DialogResult is not set, so the window stays open after saving.
                    this.dbclient_EgyPartnerESzamlaidirCompleted(this.dbclient.EgyPartnerESzamlaidir(this.partnerid, this.tb_nev.Text));
                }
            }

            if (button == btCancel)
            {
                // Cancel closes the dialog with a false result, and nothing is saved.
                this.DialogResult = false;
            }
        }

        private void btSrc_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // error is an out argument, so each search overwrites any earlier message.
            this.dbclient_E_partnerek_keresCompleted(this.dbclient.E_partnerek_keres(this.partnerid, ref this.partners, out this.error));
        }

        private void dbclient_E_partnerek_keresCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            if (!Result)
            {
                MessageBox.Show(Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.SEARCH_E_ID_ERROR) + this.error);
            }
            else
            {
                dgItems.ItemsSource = this.partners;
                if ((dgItems.ItemsSource as List<TCompanyData>).Count > 0)
                {
                    // Selects the first row so that the pick button works at once.
                    dgItems.SelectedIndex = 0;

                }
                else MessageBox.Show(Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.SEARCH_RESULT_IS_EMPTY_E_ID));
            }
        }

        private void btKiv_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless the grid is bound and a row is selected.
            if (this.dgItems.ItemsSource != null && this.dgItems.SelectedItem != null) this.tb_nev.Text = (this.dgItems.SelectedItem as TCompanyData).id;
        }

        private void btReg_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.REGISTER_E_PARTNER) + Environment.NewLine + Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.COMPANY_NAME) + this.nev + Environment.NewLine+ Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.COMPANY_ADOSZAM) +this.adoszam + Environment.NewLine + Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.COMPANY_EMAIL) + this.emailcim, Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.QUESTION), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.dbclient_E_partner_regisztralCompleted(this.dbclient.E_partner_regisztral(this.partnerid, ref this.pid, ref this.error));
            }
        }

        private void dbclient_E_partner_regisztralCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            if (!Result)
            {
                MessageBox.Show(Nyelv.Instance.NyelviKifejezesHozzarendelese_Str(NyelviKifejezesek.SEARCH_E_ID_ERROR) + this.error);
            }
            else
            {
                // The new identifier only fills the text box and is stored only when Ok is
                // pressed.
                this.tb_nev.Text = this.pid;
            }
        }
    }
}
