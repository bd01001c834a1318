/*
 * Runs a password-change dialog for the current user. OK checks the new password locally, then
 * calls PasswordModi on the torzsadatok client with the user id, old password and new password. It
 * passes the returned bool straight to a handler that reports the outcome and, on success, closes
 * the dialog with true. Cancel closes it with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace obratia.parameterek
{
    /// <summary>
    /// Interaction logic for jelszomodi.xaml
    /// </summary>
    public partial class jelszomodi : Window
    {
        public torzsadatok dbclient;

        public jelszomodi()
        {
            dbclient = new torzsadatok();
            InitializeComponent();
            this.Loaded += jelszomodi_Loaded;
        }

        void jelszomodi_Loaded(object sender, RoutedEventArgs e)
        {
            tb_pass1.Focus();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {

            string r_regipasswd = tb_pass1.Password;
            string r_ujpasswd = tb_pass2.Password;
            string r_ujpasswd2 = tb_pass3.Password;

            // Both checks always run, so a blank, mismatched entry shows two messages; the call is
            // made only if neither check cleared this flag.
            bool uresmezo = true;
            // Trimming makes an all-space password count as empty, but a non-blank password is
            // sent untrimmed.
            if (String.IsNullOrEmpty(r_ujpasswd.Trim()))
            {
                uresmezo = false;
                MessageBox.Show("Üres mezőt hagytál, ... Üres jelszó nem használható");
            }

            if (r_ujpasswd != r_ujpasswd2)
            {
                uresmezo = false;
                MessageBox.Show("A két jelszó nem azonos");
            }

            if (uresmezo)
            {
                // The call runs synchronously on the UI thread, and its result goes straight to
                // the completion handler.
                dbclient_PasswordModiCompleted(dbclient.PasswordModi(prgvar.Aktuseradat.kruserid, r_regipasswd, r_ujpasswd));
            }

        }

        void dbclient_PasswordModiCompleted(Boolean Result)
        {
            if (Result)
            {
                MessageBox.Show("Saját jelszó módosítás sikeres");
                // Setting DialogResult closes the window; on failure it stays open so the user can
                // retry.
                this.DialogResult = true;
            }
            else
                MessageBox.Show("Saját jelszó módosítás nem sikerült! Hibás régi jelszó vagy \n a felhasználó le van tiltva");
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
