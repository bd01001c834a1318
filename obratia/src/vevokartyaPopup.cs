/*
 * A WPF dialog that edits a partner's external identifier and contact details, held in the object
 * p. The caller sets p, partnerid and uj before showing it. OnLoaded copies p into the text boxes,
 * decides from uj and the "Generálszám" parameter whether the external identifier can be edited,
 * and turns the dialog read-only without right 33. On OK the identifier is checked unless numbers
 * are generated, then Controlbol writes the boxes back into p and DialogResult reports the
 * outcome.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;

using System.Xml.Serialization;

using obratiacommon;


namespace obratia
{
    public partial class vevokartyaPopup : System.Windows.Window
    {
        
        private UIElement uifocused;
        private UIElement lastTextBox;
        private String error;
        public int partnerid;
        public bool uj;
        /// <summary>
        /// Must be non-null before the window loads, because OnLoaded reads its fields directly.
        /// </summary>
        public partnerkulsoid p;
        private String altpar;
        /// <summary>
        /// True when the "Generálszám" parameter is 1; the external identifier is then neither
        /// typed in nor validated.
        /// </summary>
        private Boolean gen;

        public vevokartyaPopup()
        {
            error = String.Empty;
            partnerid = 0;
            uj = true;
            altpar = prgvar.Altparam;
            gen = false;

            InitializeComponent();
            Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A missing parameter falls back to 0, so gen stays false.
            gen = Convert.ToInt16(strproc.FindIntegerParam(prgvar.Altparam, "Generálszám", 0)) == 1;
            lastTextBox = tb_email;
            // Null fields are shown as empty strings, so Controlbol later writes back "" rather
            // than null.
            tb_kulsoid.Text = p.kulsoid == null ? "" : p.kulsoid;
            tb_email.Text = p.email == null ? "" : p.email;
            tb_fax.Text = p.faxszam == null ? "" : p.faxszam;
            tb_telefon.Text = p.telfonszam == null ? "" : p.telfonszam;
            tb_ugyintezo.Text = p.szemely == null ? "" : p.szemely;

            // Only a new record without generated numbering lets the user type the external
            // identifier; otherwise it is locked and focus starts at the contact person.
            if (uj)
            {
                if (gen)
                {
                    tb_kulsoid.IsEnabled = false;
                    uifocused = tb_ugyintezo;
                    tb_ugyintezo.Focus();

                }
                else
                {
                    uifocused = tb_kulsoid;
                    tb_kulsoid.Focus();
                }
            }
            else
            {
                tb_kulsoid.IsEnabled = false;
                uifocused = tb_ugyintezo;
                tb_ugyintezo.Focus();
            }

            if (!ujogok.JogaVan(33))
            {
                btOk.Visibility = Visibility.Hidden;
                foreach (UIElement u in MasodikGrid.Children)
                {
                    // Types are compared exactly, so subclasses are not matched, which is why
                    // NumericTextBox gets its own check.
                    if (u.GetType() == typeof(System.Windows.Controls.TextBox))
                    {
                        (u as System.Windows.Controls.TextBox).IsEnabled = false;
                    }
                    if (u.GetType() == typeof(TextBox.NumericTextBox))
                    {
                        (u as TextBox.NumericTextBox).IsEnabled = false;
                    }
                    if (u.GetType() == typeof(System.Windows.Controls.ComboBox))
                    {
                        (u as System.Windows.Controls.ComboBox).IsEnabled = false;
                    }
                }
                // With OK hidden, this button is the only way to leave, so it is relabelled to
                // close.
                btCancel.Content = "Bezár";
            }
        }

        private void Controlbol()
        {
            p.kulsoid = tb_kulsoid.Text;
            p.partnerid = partnerid;
            p.email = tb_email.Text;
            p.faxszam = tb_fax.Text;
            p.telfonszam = tb_telefon.Text;
            p.szemely = tb_ugyintezo.Text;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            UIElement ue = null;

            Boolean ok = true;
            error = String.Empty;

            // The handler tells the buttons apart by sender, and any button other than btOk
            // cancels.
            if (b == btOk)
            {
                if (!gen)
                {
                    // Whitespace-only input counts as empty, but the untrimmed text is what gets
                    // saved.
                    if (tb_kulsoid.Text.Trim() == String.Empty)
                    {
                        error = error + "Nem írt be külső azonosítót!" + Environment.NewLine;
                        if (ok)
                        {
                            ue = tb_kulsoid;
                        }
                        ok = false;
                    }
                }

                if (!ok)
                {
                    MessageBox.Show(this, error,
                        "Figyelem!", MessageBoxButton.OK, MessageBoxImage.Error);
                    ue.Focus();
                }

                if (ok)
                {
                    // p is updated only after validation passes, so a failed OK leaves it
                    // unchanged.
                    Controlbol();
                    DialogResult = true;
                }
            }
            else DialogResult = false;
        }
    }
}
