namespace fenrador
{
    using System;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using daldalix;
    using daldalix.OTPtools;
    using System.Data;

    /* ProductEntryPopup
     * -----------------
     * Description: This form is for entering or editing one master-data item
     */
    public partial class ProductEntryPopup : Window
    {
        private UIElement uifocused = null; //for 1x initial focus
        private UIElement lastTextBox = null; //for the OnLoaded event handler
        private string error;
        public int id = 0; //current id, for editing only (0 for new)

        public ProductEntryPopup()
        {
            this.error = string.Empty;
            this.id = 0;
            this.InitializeComponent();
            PriceTextBox.Mask = "0.######";
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        //ProductEntryPopup Loaded
        void OnLoaded(object sender, RoutedEventArgs e)
        {           

            //set first focus
            this.uifocused = this.NameTextBox;
            this.CodeTextBox.Focus();

            //set last focusable element
            this.lastTextBox = this.dp_devdat;
        }//OnLoaded

        // Executes when the user clicks OK button.
        void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs in a fixed order (name, code, date), so a message lists the missing
            // fields in that order, one per line.
            Button btn = (Button)sender;
            // Holds the first field that failed, which gets focus once the message is closed.
            UIElement elementOut = null; //this will be focused after error message
            bool result = true;

            // Clear the previous attempt's text so a repeat click does not pile up old lines.
            error = string.Empty;

            if ((btn == OkButton))
            {
                if (NameTextBox.Text.Trim() == string.Empty)
                {
                    error += Resource.GetString("tb_nev") + Environment.NewLine;
                    // Only the first failing field is kept for focus, since result is still true
                    // only until one check fails.
                    if (result)
                    {
                        elementOut = NameTextBox;
                    }
                    result = false;
                }

                if (CodeTextBox.Text.Trim() == string.Empty)
                {
                    error += Resource.GetString("tb_kod") + Environment.NewLine;
                    if (result)
                    {
                        elementOut = CodeTextBox;
                    }
                    result = false;
                }

                // An empty Text means no date is picked.
                if (dp_devdat.Text.Trim() == string.Empty)
                {
                    error += Resource.GetString("dp_devdat") + Environment.NewLine;
                    if (result)
                    {
                        elementOut = dp_devdat;
                    }
                    result = false;
                }
            }

            // Set the DialogResult and close
            if (result == false)
            {
                // Whenever result is false, at least one check has set elementOut, so the Focus
                // call below has a target.
                MessageBox.Show(this, error, Resource.GetString("EROR"), MessageBoxButton.OK, MessageBoxImage.Hand);
                elementOut.Focus();
            }

            if (result == true)
            {
                // Setting DialogResult closes a window opened with ShowDialog and returns true to
                // the caller.
                this.DialogResult = true;
            }
        }//btOk_Click

        // Executes when the user clicks Cancel button.
        void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog, and the caller gets false.
            this.DialogResult = false;
        }//btCancel_Click
    }//class
}//namespace
