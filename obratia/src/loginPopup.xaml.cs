using System;
using System.Windows;

namespace obratia
{
    /// <summary>
    /// Asks for the user name and password; the window closes only when the check handed to it
    /// lets the user in.
    /// </summary>
    public partial class loginPopup : Window
    {
        private Func<string, string, bool> belepes;

        public loginPopup(Func<string, string, bool> belepes)
        {
            this.belepes = belepes;
            InitializeComponent();
            tb_unev.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (belepes(tb_unev.Text, pb_jelszo.Password))
            {
                this.DialogResult = true;
                return;
            }
            txtHiba.Text = "Hibás felhasználónév vagy jelszó.";
            pb_jelszo.Clear();
            pb_jelszo.Focus();
        }
    }
}
