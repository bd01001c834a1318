/*
 * A WPF dialog for entering a user's details: name, user name, SMS and email contacts, a password
 * typed twice, a security level and an optional warehouse restriction. The caller sets secmax, sec
 * and CsakCsakRaktar before showing the dialog. OnLoaded builds both combo boxes from those fields
 * and from the warehouse list fetched through dbclient. The OK handler validates the inputs,
 * writes the chosen values back into sec and CsakCsakRaktar, and closes the dialog with a true
 * result. Cancel closes it with a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace obratia.parameterek
{
    /// <summary>
    /// Interaction logic for UserPopup.xaml
    /// </summary>
    public partial class UserPopup : Window
    {
        /// <summary>
        /// Used only in OnLoaded, to fetch the warehouse list.
        /// </summary>
        private torzsadatok dbclient;
        UIElement uifocused;
        UIElement lastTextBox;

        /// <summary>
        /// Collects every validation message, one per line, and is reset on each click.
        /// </summary>
        string error;

        /// <summary>
        /// Sets how many security options are offered: 0 shows one entry, 1 adds a second and 2 or
        /// more adds a third.
        /// </summary>
        public Int16 secmax;
        /// <summary>
        /// On input this is the index to preselect; after a click it holds the selected index.
        /// </summary>
        public Int16 sec;
        /// <summary>
        /// Holds the raktid of the chosen warehouse; an empty string means all warehouses.
        /// </summary>
        public string CsakCsakRaktar;

        public UserPopup()
        {
            this.dbclient = new torzsadatok();

            this.error = string.Empty;
            this.secmax = 0;
            this.sec = 0;
            this.CsakCsakRaktar = string.Empty;

            this.InitializeComponent();
            // The public fields are only read when the window loads, so values assigned after
            // construction but before showing still take effect.
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.uifocused = this.tb_nev;
            this.tb_nev.Focus();
            this.lastTextBox = this.tb_pass2;

            ComboBox cb_secur = this.cb_secur;

            List<string> securitems = new List<string>();
            securitems.Add("SMS és email nélkül!");
            Int16 lsecmax = this.secmax;
            if (lsecmax >= 1)
                securitems.Add("SMS!");
            if (lsecmax >= 2)
                securitems.Add("SMS+email!");
            cb_secur.ItemsSource = securitems;
            cb_secur.SelectedIndex = 0;
            // An out-of-range sec keeps index 0. For example, secmax 1 and sec 2 give Count 2,
            // which is not greater than 2.
            if (cb_secur.Items.Count > this.sec)
                cb_secur.SelectedItem = securitems[this.sec];
            // The warehouse controls are hidden when prgvar.Junior is true.
            this.txtdefraktar.Visibility = prgvar.BooleanToVisibility(!prgvar.Junior);
            this.csakezaraktar.Visibility = prgvar.BooleanToVisibility(!prgvar.Junior);

            List<raktar> ralist = dbclient.GetAllraktar();

            // This entry, with an empty raktid, sits at index 0 and stands for all warehouses;
            // btOk_Click maps index 0 back to an empty string.
            raktar r = new raktar();
            r.raktarnev = "Összes raktár";
            r.raktid = string.Empty;
            ralist.Insert(0, r);
            this.csakezaraktar.ItemsSource = ralist;
            this.csakezaraktar.DisplayMemberPath = "raktarnev";
            this.csakezaraktar.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(this.CsakCsakRaktar))
            {
                // If the stored id is not in the list, the selection falls back to the
                // all-warehouses entry.
                this.csakezaraktar.SelectedItem = ralist.Where(x => x.raktid == this.CsakCsakRaktar).FirstOrDefault() ?? r;
            }
        }

        void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;

            UIElement focusto = null;
            bool valid = true;
            this.error = string.Empty;

            // This is stored before validation, so a failed click still changes sec.
            this.sec = Convert.ToInt16(this.cb_secur.SelectedIndex);

            // The checks run only for btOk; any other sender skips them and is accepted.
            if (btn == this.btOk)
            {
                if (this.tb_nev.Text.Trim() == string.Empty)
                {
                    this.error += "Nem adtál meg nevet!" + Environment.NewLine;
                    // Because valid turns false only after this test, focusto keeps the first
                    // failing field.
                    if (valid)
                    {
                        focusto = this.tb_nev;
                    }
                    valid = false;
                }


                // Index 2 requires both email and SMS, because the next check also applies; index
                // 1 requires only SMS.
                if (this.cb_secur.SelectedIndex == 2 && this.tb_email.Text.Trim() == string.Empty)
                {
                    this.error += "A jelszóvisszaállításhoz email címet is meg kell adni!" + Environment.NewLine;
                    if (valid)
                    {
                        focusto = this.tb_email;
                    }
                    valid = false;
                }
                if (this.cb_secur.SelectedIndex >= 1 && this.tb_sms.Text.Trim() == string.Empty)
                {
                    this.error += "A jelszóvisszaállításhoz smsként elküldendő telefonszámot is meg kell adni!" + Environment.NewLine;
                    if (valid)
                    {
                        focusto = this.tb_sms;
                    }
                    valid = false;
                }


                if (this.tb_usernev.Text.Trim() == string.Empty)
                {
                    this.error += "Nem adtál meg felhasználói nevet!" + Environment.NewLine;
                    if (valid)
                    {
                        focusto = this.tb_usernev;
                    }
                    valid = false;
                }

                // The passwords are compared after trimming, so two empty passwords pass.
                if (this.tb_pass1.Password.Trim() != this.tb_pass2.Password.Trim())
                {
                    this.error += "Nem egyenlő két jelszó!" + Environment.NewLine;
                    if (valid)
                    {
                        focusto = this.tb_pass1;
                    }
                    valid = false;
                }
            }
           
            if (!valid)
            {
                MessageBox.Show(this, this.error, "HIBA",MessageBoxButton.OK, MessageBoxImage.Error);
                focusto.Focus();
            }


            if (valid)
            {
                // Index 0 is the all-warehouses entry; any other index is cast to raktar to read
                // its id.
                this.CsakCsakRaktar = this.csakezaraktar.SelectedIndex == 0 ? string.Empty : ((raktar)this.csakezaraktar.SelectedItem).raktid;
                this.DialogResult = true;
            }
        }

        void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

    }
}
