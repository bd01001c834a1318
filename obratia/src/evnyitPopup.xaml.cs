/*
 * Edits a single integer Ev in a numeric box as a dialog. The caller presets Ev before showing the
 * window, loading shows it with focus, OK copies the box value back into Ev, and cancel closes
 * without touching it.
 */
using Spire.Xls;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Transactions;

namespace obratia
{
    /// <summary>
    /// Interaction logic for evnyitPopup.xaml
    /// </summary>
    public partial class evnyitPopup : Window
    {

        private UIElement uifocused, lastTextBox;
        private string error;
        public int Ev; 

        public evnyitPopup()
        {
            error = string.Empty;
            Ev = 0;
            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            uifocused = ntb_ev;
            ntb_ev.Value = Ev;
            ntb_ev.Focus();
            this.lastTextBox = ntb_ev;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Ev changes only on OK, so after cancel the caller still sees its preset value.
            Ev = Convert.ToInt32(ntb_ev.Value);
            this.DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
