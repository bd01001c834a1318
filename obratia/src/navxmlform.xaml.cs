/*
 * A window that collects a date range or a year with a serial-number range, plus an optional
 * product group. It asks dbclient.NavXmlCreate to write an XML file to a path the user picks. On
 * load it fills in defaults and the lists, and reads the company parameter string that later
 * supplies the !JOVENGSZAM! value. Each run copies the control values into the shared Listaparams
 * instance par and hands it over by ref. par.err is then shown when the run fails. The radio
 * button toggles which grid rows are visible.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using navonline;
using navxml;
using obratiacommon;

namespace obratia
{
    public partial class navxmlform : Window
    {
        string cegpar;
        int listakod;
        string altpar;
        public torzsadatok dbclient;
        int kruserid;
        vszlistadisplayseged alapadatok;
        Listaparams par;
        public navxmlform()
        {

            cegpar = string.Empty;
            // Fixed list code that Controlbol copies into par.listakod on every run.
            listakod = 320;
            altpar = prgvar.Altparam;
            kruserid = prgvar.Aktuseradat.kruserid;
            dbclient = new torzsadatok();
            par = new Listaparams();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(afareport_Loaded);
        }

        private void afareport_Loaded(object sender, RoutedEventArgs e)
        {
            DateTime mindate;          
            DateTime maxdate;
            List<tcsoptip> RSM47FTretList;
            tcsoptip nullarTCSOPTIP;
            mindate = new DateTime(DateTime.Now.Year, 01, 01);
            maxdate = DateTime.Now;
            // This gives the last day of the current month, for example in May it is June 1 minus
            // one day, May 31. December needs its own branch because month 13 would throw, so
            // January 1 of the next year minus one day gives December 31.
            if (DateTime.Now.Month < 12)
                maxdate = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 01).AddDays(-1);
            else
                maxdate = new DateTime(DateTime.Now.Year + 1, 1, 01).AddDays(-1);
            Datumtol.DisplayDate = mindate;
            Datumtol.SelectedDate = mindate;
            Datumtol.Text = mindate.ToString("d");
            Datumig.DisplayDate = maxdate;
            Datumig.SelectedDate = maxdate;
            Datumig.Text = maxdate.ToString("d");
            LayoutRoot.UpdateLayout();
            dbclient.Minmaxevcomboba(cbev);
            // The handler ignores its arguments, so calling it with nulls applies the row layout
            // for the radio button's initial state.
            this.rbszmod0_Click(null, null);
            RSM47FTretList = dbclient.GetAllCikkcsoport();
            nullarTCSOPTIP = new tcsoptip();
            nullarTCSOPTIP.tcsnev = " ";
            nullarTCSOPTIP.tcstipid = 0;
            // A blank entry with id 0 is put first and selected, so a run without a chosen group
            // sends tcsoptipid 0.
            RSM47FTretList.Insert(0, nullarTCSOPTIP);
            CikkCsopid.ItemsSource = RSM47FTretList;
            CikkCsopid.DisplayMemberPath = "tcsnev";
            CikkCsopid.SelectedIndex = 0;
            cegpar = dbclient.GetCegadatxml();
            // Group selection is enabled only when the company parameters hold a non-empty
            // !JOVENGSZAM! value.
            CikkCsopid.IsEnabled = !string.IsNullOrEmpty(strproc.FindStringParam(cegpar, "!JOVENGSZAM!", string.Empty));
        }

        private void Controlbol(ref Listaparams par )
        {
            par.datumig = Convert.ToDateTime(Datumig.SelectedDate);
            par.datumtol = Convert.ToDateTime(Datumtol.SelectedDate);
            // IsChecked is a nullable bool, so an unset state counts as mode 1 here.
            par.datumtip = (rbszmod0.IsChecked == true ? 0 : 1);
            par.listakod = listakod;
            par.Junior = prgvar.Junior;
            // The combo's selected value is taken as a numeric string, and 0 is used when nothing
            // is selected.
            par.ev = cbev.SelectedValue != null ? Convert.ToInt32((string)cbev.SelectedValue) : 0;
            // The numeric box values are cast to int, which drops any fractional part.
            par.sorszamtol = (int) this.sfrom.Value ;
            par.sorszamig = (int)this.sto.Value;
            par.jovengszam = strproc.FindStringParam(cegpar, "!JOVENGSZAM!", string.Empty);
            par.tcsoptipid = (CikkCsopid.SelectedItem as tcsoptip).tcstipid;

        }

        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor is cleared either in the completion handler or in the cancel branch
            // below, so both paths reset it.
            Mouse.OverrideCursor = Cursors.Wait;
            Controlbol(ref par);
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.FileName = "XML_adott_sorszamtartomany_"
                    + DateTime.Today.ToString("yyyyMMdd") + ".xml"; // Default file name
            dlg.Filter = "XML files (*.xml)|*.xml"; // Filter files by extension
            // Process save file dialog box results
            if (dlg.ShowDialog() == true)
            {
                par.pdffilename = dlg.FileName; // Save document
                // par goes in by ref with the chosen file name and comes back carrying err for the
                // failure popup.
                bool eredm = dbclient.NavXmlCreate(ref par);
                dbclient_projektlistaCompleted(eredm);
            }
            else
                Mouse.OverrideCursor = null;
        }


        private void dbclient_projektlistaCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            if (Result)
                MessageBox.Show("Sikeres Projektlista");
            else
            {
                // On failure the message text collected in par.err is shown in an owned modal
                // popup.
                errorPopup ep = new errorPopup(par.err, "Projektlista kihagyott sorok!");
                ep.Owner = this;
                ep.ShowDialog();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Focus is handed back to the main window once this one closes.
            Application.Current.MainWindow.Focus();
        }

        private void rbszmod0_Click(object sender, RoutedEventArgs e)
        {
            // Mode 0 shows only row 1 at 30 units and collapses rows 2 to 4 to zero height. The
            // other mode does the reverse. Row 0 is never changed.
            if (rbszmod0.IsChecked == true)
            {
                MasodikGrid.RowDefinitions[1].Height = new GridLength(30);
                MasodikGrid.RowDefinitions[2].Height = new GridLength(0);
                MasodikGrid.RowDefinitions[3].Height = new GridLength(0);
                MasodikGrid.RowDefinitions[4].Height = new GridLength(0);
            }
            else
            {
                MasodikGrid.RowDefinitions[1].Height = new GridLength(0);
                MasodikGrid.RowDefinitions[2].Height = new GridLength(30);
                MasodikGrid.RowDefinitions[3].Height = new GridLength(30);
                MasodikGrid.RowDefinitions[4].Height = new GridLength(30);
            }
        }
    }
}
