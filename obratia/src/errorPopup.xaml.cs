namespace obratia
{
    using System.Windows;
    using System.Windows.Controls;

    /* errorPopup
     * -----------------
     * Description: Form that shows an error text under a given title
     */
    public partial class errorPopup : Window
    {
        
        private string error;

        public errorPopup(string _error, string _title)
        {
            this.error = string.Empty;
            this.InitializeComponent();
            // The text is only stored here and is put into the box when the window loads.
            this.error = _error;
            this.txtTitle.Text = _title;
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        //errorPopup Loaded
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A null error turns into an empty box.
            err.Text = string.IsNullOrEmpty(this.error) ? "" : this.error;
        }//OnLoaded

        // Executes when the user clicks the close button.
        void btOk_Click(object sender, RoutedEventArgs e)
        {
            // The dialog always closes with false, so the caller cannot tell how it was closed.
            this.DialogResult = false;
        }//btOk_Click
    }//class
}//namespace
