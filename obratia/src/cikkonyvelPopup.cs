/*
 * A WPF dialog reads one stored parameter string for termekid through a torzsadatok client and
 * spreads its tagged values into text boxes. On OK it rebuilds a profil string from those boxes
 * and sends it back, closing with a true DialogResult only if the save reports success. The client
 * calls run synchronously, and their results go straight to the matching Completed handlers. The
 * shared param field holds the raw string in both directions.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using obratiacommon;

namespace obratia
{
    public partial class cikkonyvelPopup : System.Windows.Window
    {
        /// <summary>
        /// The button that raised the latest click; btOk_Click compares it with btOk to decide
        /// whether to save.
        /// </summary>
        private System.Windows.Controls.Button btButton;
        public torzsadatok dbclient;
        private System.Windows.UIElement uifocused;
        private System.Windows.UIElement lastTextBox;
        private string error;
        /// <summary>
        /// Key passed to both GetCikkParam and SetCikkParam, so the caller must set it before the
        /// window loads.
        /// </summary>
        public int termekid;
        /// <summary>
        /// Holds the fetched string after loading and the rebuilt string before saving.
        /// </summary>
        public string param;

        //kezdő tennivalók
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public cikkonyvelPopup()
        {
            dbclient = new torzsadatok();
            this.error = String.Empty;
            termekid = 0;
            param = string.Empty;
            this.InitializeComponent();
            // Fetching waits for Loaded, so a termekid assigned after construction but before
            // showing is still used.
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.uifocused = this.HUFBKP;
            HUFBKP.Focus();
            this.lastTextBox = this.MUNKASZAM;
            // OK stays disabled until the fetched values fill the boxes, so an empty form cannot
            // be saved over the stored data.
            this.btOk.IsEnabled = false;
            dbclient_GetCikkParamCompleted(dbclient.GetCikkParam(termekid));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dbclient_SetCikkParamCompleted(bool Result) {
            // On false the dialog stays open and OK is enabled again, so the user can retry.
            if (Result) { //true az eredmeny sikeressegereol visszajovo szam
                this.DialogResult = true;
            }
            else {
                btOk.IsEnabled = true;
                System.Windows.MessageBox.Show("A beállítások mentése sikertelen!");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dbclient_GetCikkParamCompleted(string Result) {
            param = Result;
            // Each tag missing from the string yields the empty default, so an empty result leaves
            // every box blank.
            HUFBKP.Text = strproc.FindStringParam(param, "HUFBKP", "");
            HUFEKP.Text = strproc.FindStringParam(param, "HUFEKP", "");
            HUF3KP.Text = strproc.FindStringParam(param, "HUF3KP", "");
            HUFBUT.Text = strproc.FindStringParam(param, "HUFBUT", "");
            HUFEUT.Text = strproc.FindStringParam(param, "HUFEUT", "");
            HUF3UT.Text = strproc.FindStringParam(param, "HUF3UT", "");

            DEVBKP.Text = strproc.FindStringParam(param, "DEVBKP", "");
            DEVEKP.Text = strproc.FindStringParam(param, "DEVEKP", "");
            DEV3KP.Text = strproc.FindStringParam(param, "DEV3KP", "");
            DEVBUT.Text = strproc.FindStringParam(param, "DEVBUT", "");
            DEVEUT.Text = strproc.FindStringParam(param, "DEVEUT", "");
            DEV3UT.Text = strproc.FindStringParam(param, "DEV3UT", "");

            MUNKASZAM.Text = strproc.FindStringParam(param, "MUNKASZAM", "");

            btOk.IsEnabled = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Controlbol()
        {
            // Values are wrapped in tags named like the keys read on load, so a saved string
            // reloads into the same boxes.
            param = "<profil>";
            param = param + "<HUFBKP>" + this.HUFBKP.Text + "</HUFBKP>";
            param = param + "<HUFEKP>" + this.HUFEKP.Text + "</HUFEKP>";
            param = param + "<HUF3KP>" + this.HUF3KP.Text + "</HUF3KP>";

            param = param + "<HUFBUT>" + this.HUFBUT.Text + "</HUFBUT>";
            param = param + "<HUFEUT>" + this.HUFEUT.Text + "</HUFEUT>";
            param = param + "<HUF3UT>" + this.HUF3UT.Text + "</HUF3UT>";

            param = param + "<DEVBKP>" + this.DEVBKP.Text + "</DEVBKP>";
            param = param + "<DEVEKP>" + this.DEVEKP.Text + "</DEVEKP>";
            param = param + "<DEV3KP>" + this.DEV3KP.Text + "</DEV3KP>";

            param = param + "<DEVBUT>" + this.DEVBUT.Text + "</DEVBUT>";
            param = param + "<DEVEUT>" + this.DEVEUT.Text + "</DEVEUT>";
            param = param + "<DEV3UT>" + this.DEV3UT.Text + "</DEV3UT>";

            // MUNKASZAM is the only value passed through XmlKarCsere; the other values are
            // inserted as typed.
            param = param + "<MUNKASZAM>" + this.MUNKASZAM.Text.XmlKarCsere() + "</MUNKASZAM>";

            param += "</profil>";
        }

        // gombok kezelése
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            this.btButton = (System.Windows.Controls.Button)sender;
            System.Windows.UIElement focustocontrol = null;

            bool result = true;
            this.error = string.Empty;

            if (this.btButton == btOk) {
            }

            // ha hibát jelzett a kontroll!
            if (!result) {
                MessageBox.Show(this, this.error, "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                focustocontrol.Focus();
            }

            // a gombnak megfelelően további teendők, postázás
            if (result && this.btButton == btOk) {
                // param must be rebuilt from the boxes before the save call, which sends the field
                // as it is.
                Controlbol();
                // Disabled during the save to block a second submission; the failure branch of the
                // completion handler re-enables it.
                this.btOk.IsEnabled = false;
                this.dbclient_SetCikkParamCompleted(dbclient.SetCikkParam(this.termekid, this.param));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btCancel_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HUFBKP_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.String text = e.Text;
            for (int i = 0; i < text.Length; i++)
            {
                System.Char c = text[i];
                // One non-digit marks the whole composition handled, so pasting "1a" inserts
                // neither character.
                if (!System.Char.IsDigit(c))
                {
                    e.Handled = true; //filter that input
                }
            }   
        }

    }


}
