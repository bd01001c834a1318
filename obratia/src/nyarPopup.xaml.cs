/*
 * Edits one product price row in a dialog, and the caller must set adat before the window loads.
 * Four boxes hold HUF and EUR net and gross prices. Changing one price makes the shared LostFocus
 * handler recompute its counterpart from the VAT percentage. OK builds a termekar from the net
 * prices and the IDs in adat, then submits it synchronously through dbclient. The dialog closes
 * with true only when the save confirms, and Cancel returns false.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace obratia
{
    public partial class nyarPopup : Window
    {
        Button btButton;
        public torzsadatok dbclient = new torzsadatok();
        private String error = String.Empty;
        public int termekid = 0, artipid = 0, kegysegid = 0;
        public termekar_listaResult adat;

        public nyarPopup()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Fills the boxes from adat. OK stays disabled while they are filled, and the HUF net box
        /// gets focus.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            btOk.IsEnabled = false;
            ntb_hufarnetto.Value = Convert.ToDouble(adat.hufarnetto);
            ntb_hufarbrutto.Value = Convert.ToDouble(adat.hufarbrutto);
            ntb_eurarnetto.Value = Convert.ToDouble(adat.eurarnetto);
            ntb_eurarbrutto.Value = Convert.ToDouble(adat.eurarbrutto);
            btOk.IsEnabled = true;
            LayoutRoot.UpdateLayout();
            ntb_hufarnetto._textbox.Focus();
        }

        /// <summary>
        /// Success means the service returned the same termekarid that was sent. Any other value
        /// re-enables OK so the user can try again.
        /// </summary>
        private void dbclient_TermekarUjModiCompleted(int Result)
        {
            if (Result == adat.termekarid)
            {
                this.DialogResult = true;
            }
            else
            {
                btOk.IsEnabled = true;
                MessageBox.Show("Hiba az áradatok módosítása közben!");
            }

        }

        /// <summary>
        /// Only the net prices are copied, so the gross boxes never reach the service. The IDs come
        /// from adat, not from the controls.
        /// </summary>
        private void Controlbol(termekar ta)
        {
            ta.artipid = Convert.ToInt32(adat.artipid);
            ta.eurarnetto = Convert.ToDecimal(this.ntb_eurarnetto.Value);
            ta.hufarnetto = Convert.ToDecimal(this.ntb_hufarnetto.Value);
            ta.kegysegid = Convert.ToInt32(adat.kegysegid);
            ta.termekarid = Convert.ToInt32(adat.termekarid);
            ta.termekid = Convert.ToInt32(adat.termekid);
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            btButton = (Button)sender;
            Boolean nyom = true;
            error = String.Empty;
            if ((nyom == true) && (btButton == btOk))
            {
                termekar ta = new termekar();
                Controlbol(ta);
                btOk.IsEnabled = false;
                // The call blocks until it finishes, and its return value goes straight to the
                // result check.
                dbclient_TermekarUjModiCompleted(dbclient.TermekarUjModi(ta, null));
            }
        }

        private void ntb_hufarnetto_LostFocus(object sender, RoutedEventArgs e)
        {
            // With afaszazalek 27 the factor is 1.27, so net 100 becomes gross 127 and gross 127
            // becomes net 100. Each result is passed through mker with argument 2.
            double dArfolyam = 1 + Convert.ToDouble(adat.afaszazalek) / 100;
            if (sender == ntb_hufarnetto) this.ntb_hufarbrutto.Value = obratiacommon.strproc.mker(ntb_hufarnetto.Value * dArfolyam, 2);
            if (sender == ntb_eurarnetto) this.ntb_eurarbrutto.Value = obratiacommon.strproc.mker(ntb_eurarnetto.Value * dArfolyam, 2);
            if (sender == ntb_hufarbrutto) this.ntb_hufarnetto.Value = obratiacommon.strproc.mker(ntb_hufarbrutto.Value / dArfolyam, 2);
            if (sender == ntb_eurarbrutto) this.ntb_eurarnetto.Value = obratiacommon.strproc.mker(ntb_eurarbrutto.Value / dArfolyam, 2);
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
