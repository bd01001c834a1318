/*
 * A WPF window that gathers the parameters for one report, asks the torzsadatok client to produce
 * the list and then opens the resulting file. On load it presets the end date to the last day of
 * the current month and fills the group and warehouse combo boxes from GetAFAlistaseged. A click
 * on btnLista copies the control values into the shared Listaparams field, calls Leltarlista with
 * it by reference and opens par.pdffilename as PDF or CSV on success. Controls are disabled around
 * each client call and re-enabled when its result is handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace obratia
{
    public partial class leltarreport : Window
    {
        /// <summary>
        /// Report code, fixed in the constructor and sent to GetAFAlistaseged, the item-selection
        /// popup and every Listaparams.
        /// </summary>
        private int listakod;
        private string altpar;
        private int kruserid;
        public torzsadatok dbclient;
        private vszlistadisplayseged alapadatok;
        /// <summary>
        /// Kept across clicks: Leltarlista gets it by reference and bizonylatnyomtatas reads
        /// pdffilename from it afterwards, and fields that no checked control sets keep their
        /// earlier values.
        /// </summary>
        private Listaparams par;

        public leltarreport()
        {
            listakod = 313;
            altpar = prgvar.Altparam;
            kruserid = prgvar.Aktuseradat.kruserid;
            this.dbclient = new torzsadatok();
            par = new Listaparams();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.afareport_Loaded);
        }

        private void afareport_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DateTime ig, tol;
            // Computes the last day of the current month as the day before the first of the next
            // one. In month 3, tol becomes day 1 of month 4 and ig the last day of month 3. In
            // month 12 the year rolls over.
            tol = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            ig = DateTime.Now;
            if (DateTime.Now.Month < 12)
            {
                tol = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1);
                ig = tol.AddDays(-1);
            }
            else
            {
                tol = new DateTime(DateTime.Now.Year + 1, 1, 1);
                ig = tol.AddDays(-1);
            }
            Datumig.DisplayDate = ig;
            Datumig.SelectedDate = ig;
            Datumig.Text = ig.ToString("yyyy.MM.dd");
            this.LayoutRoot.UpdateLayout();
            Mouse.OverrideCursor = Cursors.Wait;
            Controlsenable(false);
            // The client call returns its result directly, so the completion handler runs at once
            // and re-enables the controls.
            this.dbclient_GetAFAlistasegedCompleted(this.dbclient.GetAFAlistaseged(true, prgvar.Junior, listakod));
        }

        private void rbOsszesPartner_Click(object sender, RoutedEventArgs e)
        {
            // The item-selection button is enabled only when the click came from rbKivPartner.
            btnPartKijel.IsEnabled = (sender == rbKivPartner);
        }

        private void Controlsenable(bool en)
        {
            // Only direct children of MasodikGrid are toggled, and only on an exact type match, so
            // subclasses of the listed controls are skipped, except NumericTextBox.
            foreach (UIElement child in MasodikGrid.Children)
            {
                if (child.GetType() == typeof(System.Windows.Controls.TextBox))
                    (child as System.Windows.Controls.TextBox).IsEnabled = en;
                else
                    if (child.GetType() == typeof(System.Windows.Controls.DatePicker))
                        (child as DatePicker).IsEnabled = en;
                    else
                        if (child.GetType() == typeof(TextBox.NumericTextBox))
                            (child as TextBox.NumericTextBox).IsEnabled = en;
                        else
                            if (child.GetType() == typeof(System.Windows.Controls.ComboBox))
                                (child as ComboBox).IsEnabled = en;
                            else
                                if (child.GetType() == typeof(System.Windows.Controls.CheckBox))
                                    (child as CheckBox).IsEnabled = en;
                                else
                                    if (child.GetType() == typeof(System.Windows.Controls.RadioButton))
                                        (child as RadioButton).IsEnabled = en;
                                    else
                                        if (child.GetType() == typeof(System.Windows.Controls.ListBox))
                                            (child as ListBox).IsEnabled = en;
                                        else
                                            if (child.GetType() == typeof(System.Windows.Controls.Button))
                                                (child as Button).IsEnabled = en;

            }
            // Re-derived from the radio button so that enabling everything does not turn on item
            // selection while rbKivPartner is unchecked.
            this.btnPartKijel.IsEnabled = (rbKivPartner.IsChecked == true);
        }

        private void dbclient_GetAFAlistasegedCompleted(vszlistadisplayseged Result)
        {
            Controlsenable(true);
            Mouse.OverrideCursor = null;
            this.alapadatok = Result;
            this.btnLista.IsEnabled = true;
            CsopID.ItemsSource = alapadatok.tcsoptip;
            CsopID.DisplayMemberPath = "tcsnev";
            // Selecting the first item gives Controlbol the selection it casts to tcsoptip and
            // raktar.
            CsopID.SelectedIndex = 0;
            raktar.ItemsSource = alapadatok.rogzraktars;
            raktar.DisplayMemberPath = "raktnev";
            raktar.UpdateLayout();
            raktar.SelectedIndex = 0;
        }

        private void btnPartKijel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == btnPartKijel)
            {
                // Opens a modal selection window owned by this one and sends it the same report
                // code.
                cikkkijelolPopup popup = new cikkkijelolPopup();
                popup.txtTitle.Text = "Cikkek kiválasztása";
                popup.listakod = this.listakod;
                popup.Owner = this;
                popup.ShowDialog();
            }
        }

        private void Controlbol(ref Listaparams par)
        {
            // An empty SelectedDate converts to DateTime.MinValue.
            par.datumig = Convert.ToDateTime(Datumig.SelectedDate);
            // The start date is set to the day after the selected end date.
            par.datumtol = par.datumig.AddDays(1);

            par.listakod = listakod;
            // Output 0 means PDF and 1 means Excel. If neither box is checked, the previous value
            // stays.
            if (this.pdf.IsChecked == true)
                par.output = 0;

            if (this.excel.IsChecked == true)
                par.output = 1;

            par.csaka0tolelteroek = (this.checkBoxnemnulla.IsChecked == true);
            // Page type is 1 when rbFekvo is checked and 0 otherwise.
            par.pdfoldaltip = this.rbFekvo.IsChecked == true ? 1 : 0;
            if (this.excel.IsChecked == true)
                par.output = 1;

            par.pdffont = this.betutipcombo.SelectedIndex;
            par.kivcikk = (this.rbKivPartner.IsChecked == true);

            par.cikkcsopid = (CsopID.SelectedItem as tcsoptip).tcstipid;
            par.tcsopnev = (CsopID.SelectedItem as tcsoptip).tcsnev;
            par.Junior = prgvar.Junior;

            // The item code type comes from the Tag of the checked radio button and must parse as
            // an integer.
            if (this.rbszmod0.IsChecked == true)
                par.cikkkodtip = Convert.ToInt32(this.rbszmod0.Tag);
            if (this.rbszmod1.IsChecked == true)
                par.cikkkodtip = Convert.ToInt32(this.rbszmod1.Tag);
            if (this.rbszmod2.IsChecked == true)
                par.cikkkodtip = Convert.ToInt32(this.rbszmod2.Tag);

            par.raktar = (this.raktar.SelectedItem as raktar).raktid;
            // Stores the warehouse position in the combo box alongside its id.
            par.raktartip = this.raktar.SelectedIndex;
            par.sorrend = this.rgSorrend.SelectedIndex;
        }

        private void btnLista_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Controlbol(ref par);
            Controlsenable(false);
            // par is passed by reference so that values set by Leltarlista, such as pdffilename,
            // are available when the file is opened.
            this.dbclient_leltarlistaCompleted(this.dbclient.Leltarlista(ref par));
        }

        private void dbclient_leltarlistaCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            Controlsenable(true);
            // Opens the file on success, otherwise shows a message box.
            if (Result)
            {
                bizonylatnyomtatas();
            }
            else
            {
                System.Windows.MessageBox.Show("Nem sikerült listát előállítani!");
            }
        }

        private void bizonylatnyomtatas()
        {
            // Both viewers open the same pdffilename field. When Excel is chosen, the file is
            // opened as CSV.
            if (this.pdf.IsChecked == true)
            {
                prgvar.PdfView(par.pdffilename, false, 1);
            }
            if (this.excel.IsChecked == true)
            {
                prgvar.CsvView(par.pdffilename);
            }
        }


        private bool OnForgengDialogClosed(object sender)
        {
            // Returns true whatever the sender.
            return true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Gives focus back to the application's main window after this window closes.
            Application.Current.MainWindow.Focus();
        }
    }
}
