/*
 * Lets the user pick one of four fixed payment types and fill in name fields, then closes as a
 * dialog with a true or false result. The caller may preset fizmodtip before showing the window;
 * on load it selects the matching entry, and on closing fizmodtip is written back from the
 * selection. OK is accepted only when both required text boxes are filled.
 */
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Transactions;

namespace obratia
{
    /// <summary>
    /// Interaction logic for FizmodPopup.xaml
    /// </summary>
    public partial class FizmodPopup : Window
    {
        private string error;
        /// <summary>
        /// One-based type code: list index 0 corresponds to 1, so callers read selection plus one.
        /// </summary>
        public short fizmodtip;
        public short sec;
        public int fizmodid;

        public FizmodPopup()
        {
            error = string.Empty;
            fizmodtip = 0;
            sec = 0;
            fizmodid = 0;
            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.tb_bnev.Focus();
            cb_ftip.ItemsSource = new List<string> { "Előleg", "Fizetés", "Társ.ksz", "Gépkocsi" };
            // fizmodtip 3 selects index 2, while 0 or a negative value falls back to the first
            // entry.
            cb_ftip.SelectedIndex = this.fizmodtip > 0 ? this.fizmodtip - 1 : 0;
        }

        private void cb_ftip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            short item = Convert.ToInt16(cb_ftip.SelectedIndex);
            // The first entry disables the day and bank inputs and clears them, so that choice
            // never keeps leftover values.
            ntb_nap.IsEnabled = (item != 0);
            this.tb_bank.IsEnabled = (item != 0);
            if (item == 0)
            {
                ntb_nap.Value = 0;
                tb_bank.Text = "";
            }
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button ButtonClicked = (Button)sender;
            UIElement invalidobj = null;
            bool ok = true;
            error = string.Empty;
            // Stored before validation and for either button, so fizmodtip reflects the selection
            // even when validation fails.
            this.fizmodtip = Convert.ToInt16(cb_ftip.SelectedIndex + 1);

            if (ButtonClicked == btOk)
            {
                if (this.tb_bnev.Text.Trim() == string.Empty)
                {
                    error = error + "Név megadása kötelező!" + Environment.NewLine;
                    // Only the first failing field gets focus, because ok is still true only
                    // before the first failure; all messages still accumulate.
                    if (ok) invalidobj = this.tb_bnev;
                    ok = false;
                }
                if (this.tb_nev.Text.Trim() == string.Empty)
                {
                    error = error + "Beépítés rendszerbe megadása kötelező!" + Environment.NewLine;
                    if (ok) invalidobj = this.tb_nev;
                    ok = false;
                }
            }
            if (!ok)
            {
                MessageBox.Show(this, error, "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                // invalidobj is set here, since ok only turns false together with assigning it.
                invalidobj.Focus();
            }
            if (ok) this.DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
