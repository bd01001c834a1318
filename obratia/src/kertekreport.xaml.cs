/*
 * Report window that collects filter and output options for a list identified by listakod, has
 * dbclient generate the list, then opens the result as a PDF or CSV. On load it preselects the
 * last day of the current month, disables the inputs, fetches helper data and fills the group
 * combo from it. Clicking the list button copies the controls into the shared par object, runs
 * Kerteklista with it by reference and, on success, opens par.pdffilename in the viewer that
 * matches the chosen output. Controls are disabled around each data call and re-enabled in the
 * matching completion method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Xceed.Wpf.Toolkit;

namespace obratia
{
	public partial class kertekreport : Window
	{
		private int listakod;
        private string altpar;
        private int kruserid;
        public torzsadatok dbclient;

        private vszlistadisplayseged alapadatok;
        
        /// <summary>
        /// Kept for the window's lifetime: Controlbol refills it on each click, Kerteklista
        /// receives it by ref, and bizonylatnyomtatas reads its pdffilename afterwards.
        /// </summary>
        private Listaparams par;
        
        public kertekreport()
        {
            // The same list code is passed to GetAFAlistaseged, copied into par and handed to the
            // filter popup.
            listakod = 308;
            altpar = prgvar.Altparam;
            kruserid = prgvar.Aktuseradat.kruserid;
            dbclient = new torzsadatok();
            par = new Listaparams();
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(this.afareport_Loaded);
        }

        private void afareport_Loaded(Object sender, RoutedEventArgs e)
        {
            DateTime d1, d2;
            // d2 becomes the last day of the current month, taken as the first of the next month
            // minus one day. December is a separate case because month 13 is invalid, so the first
            // of January of the next year is used instead, giving December 31.
            d1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            if (DateTime.Now.Month < 12)
                d2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1).AddDays(-1);
            else
                d2 = new DateTime(DateTime.Now.Year + 1, 1, 1).AddDays(-1);

            Datumig.DisplayDate = d2;
            Datumig.SelectedDate = d2;
            Datumig.Text = d2.ToString("yyyy.MM.dd");
            
            LayoutRoot.UpdateLayout();

            Mouse.OverrideCursor = Cursors.Wait;
            Controlsenable(false);
            // The call returns its result directly, so it goes straight to the completion handler,
            // which re-enables the controls and clears the wait cursor.
            dbclient_GetAFAlistasegedCompleted(dbclient.GetAFAlistaseged(true, prgvar.Junior, listakod));

        }
        private void rbOsszesPartner_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shared handler for the partner radio buttons: the filter button is enabled only when
            // the selected-partner option raised the click.
            if (sender == rbKivPartner)
                btnPartKijel.IsEnabled = true;
            else
            	btnPartKijel.IsEnabled = false;
        }
        
        private void Controlsenable(bool en)
        {
            // Matching uses exact GetType equality, so subclasses of these control types are not
            // toggled.
            foreach (UIElement cnt in MasodikGrid.Children)
            {
                if (cnt.GetType() == typeof(System.Windows.Controls.TextBox)) (cnt as System.Windows.Controls.TextBox).IsEnabled = en;
                if (cnt.GetType() == typeof(System.Windows.Controls.DatePicker)) (cnt as System.Windows.Controls.DatePicker).IsEnabled = en;
                if (cnt.GetType() == typeof(TextBox.NumericTextBox)) (cnt as TextBox.NumericTextBox).IsEnabled = en;
                if (cnt.GetType() == typeof(System.Windows.Controls.ComboBox)) (cnt as System.Windows.Controls.ComboBox).IsEnabled = en;
                if (cnt.GetType() == typeof(System.Windows.Controls.CheckBox)) (cnt as System.Windows.Controls.CheckBox).IsEnabled = en;
                if (cnt.GetType() == typeof(System.Windows.Controls.RadioButton)) (cnt as System.Windows.Controls.RadioButton).IsEnabled = en;
                if (cnt.GetType() == typeof(System.Windows.Controls.ListBox)) (cnt as System.Windows.Controls.ListBox).IsEnabled = en;
                if (cnt.GetType() == typeof(System.Windows.Controls.Button)) (cnt as System.Windows.Controls.Button).IsEnabled = en;
            }
            // Runs after the loop so the filter button always follows the radio state, even when
            // every other control is enabled.
            btnPartKijel.IsEnabled = rbKivPartner.IsChecked == true;
        }

        private void dbclient_GetAFAlistasegedCompleted(vszlistadisplayseged Result)
        {
            Controlsenable(true);
            Mouse.OverrideCursor = null;
            alapadatok = Result;
            btnLista.IsEnabled = true;
            CsopID.ItemsSource = alapadatok.tcsoptip;
            CsopID.DisplayMemberPath = "tcsnev";
            // Preselecting the first group means Controlbol finds a selected item when the list
            // button is clicked.
            CsopID.SelectedIndex = 0;
        }
        
        private void btnPartKijel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == btnPartKijel)
            {
                cikkkijelolPopup ujablak = new cikkkijelolPopup();
                ujablak.txtTitle.Text = "Cikkszűrés";
                ujablak.listakod = listakod;
                ujablak.Owner = this;
                // The dialog is modal and owned by this window, and its outcome is not read here.
                ujablak.ShowDialog();
            }
        }

        private void Controlbol(ref Listaparams par)
        {
            // A null SelectedDate is converted to DateTime.MinValue.
            par.datumig = System.Convert.ToDateTime(Datumig.SelectedDate);
            par.datumtol = par.datumig.AddDays(1);
            par.listakod = listakod;
            // If neither output button is checked, output keeps its value from the previous run
            // because par is reused. keszletertek and cikkkodtip below behave the same way.
            if (pdf.IsChecked == true) par.output = 0;
            if (excel.IsChecked == true) par.output = 1;
            par.csaka0tolelteroek = checkBoxnemnulla.IsChecked == true;
            par.pdfoldaltip = rbFekvo.IsChecked == true ? 1 : 0;
            par.pdffont = betutipcombo.SelectedIndex;
            par.kivcikk = rbKivPartner.IsChecked == true;

            par.cikkcsopid = (CsopID.SelectedItem as tcsoptip).tcstipid;
            par.tcsopnev = (CsopID.SelectedItem as tcsoptip).tcsnev;

            par.Junior = prgvar.Junior;
            // The codes come from each radio button's Tag, so their values are defined in the
            // markup rather than here.
            if (rbszmod0.IsChecked == true) par.keszletertek = Convert.ToInt32(rbszmod0.Tag);
            if (rbszmod1.IsChecked == true) par.keszletertek = Convert.ToInt32(rbszmod1.Tag);
            if (rbszmod2.IsChecked == true) par.keszletertek = Convert.ToInt32(rbszmod2.Tag);
            if (rbszmodk0.IsChecked == true) par.cikkkodtip = Convert.ToInt32(rbszmodk0.Tag);
            if (rbszmodk1.IsChecked == true) par.cikkkodtip = Convert.ToInt32(rbszmodk1.Tag);
            if (rbszmodk2.IsChecked == true) par.cikkkodtip = Convert.ToInt32(rbszmodk2.Tag);
        }

        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            Controlbol(ref par);
            Controlsenable(false);
            // Kerteklista runs synchronously with par by ref, and its boolean result goes straight
            // to the completion handler.
            dbclient_kerteklistaCompleted(dbclient.Kerteklista(ref par));



        }

        private void dbclient_kerteklistaCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            Controlsenable(true);
            if (Result == true)
            {
                bizonylatnyomtatas();
            }
            else
            {
                System.Windows.MessageBox.Show("A Kértéklista generálása sikertelen!");
            }

        }
        
        private void bizonylatnyomtatas()
        {
        	// Controlbol does not set pdffilename, so the value used is whatever par holds after
        	// Kerteklista. Both viewers receive the same file name.
        	if (pdf.IsChecked == true)
            {
            	prgvar.PdfView(par.pdffilename, false, 1);
            }
            if (excel.IsChecked == true)
            {            	
            	prgvar.CsvView(par.pdffilename);
            }
        }

        private bool OnForgengDialogClosed(object sender)
        {
            // Always returns true, whatever the sender.
            return true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Moves focus back to the application's main window after this window closes.
            System.Windows.Application.Current.MainWindow.Focus();
        }
	}
}
