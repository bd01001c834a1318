/*
 * A modal dialog that shows a date, a number string and an amount, all set by the caller in the
 * public fields before the dialog is shown, and returns the edited values through those same
 * fields. OnLoaded copies the fields into the controls. The OK handler copies the control values
 * back into the fields before it sets DialogResult, so the caller should read them only after
 * ShowDialog returns. A separate button puts ebszamstr on the clipboard, and nothing in this
 * dialog edits that field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using obratiacommon;



namespace obratia
{
    public partial class kiegyPopup : Window
    {


     

        public torzsadatok dbclient;
        string error;
        public short ev;
        public int biztipid;
        public int bszam;
        public int krkiegyid;
        public DateTime bizkelt; 
        public double br;
        public string  bszamstr;
        public string ebszamstr;
        
        
        

        
        public kiegyPopup()
        {
            dbclient = new torzsadatok();
            error = string.Empty;
            ev = 0;
            biztipid = 0;
            bszam = 0;
            krkiegyid = 0;
            bizkelt = DateTime.Now;
            br = 0;
            bszamstr = string.Empty;
            ebszamstr = string.Empty;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }
       
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            KIEGYDAT.Focus();
            KIEGYDAT.DisplayDate = bizkelt;
            KIEGYDAT.SelectedDate = bizkelt;
            // Text is set after SelectedDate so the box shows the current culture's short date
            // format.
            KIEGYDAT.Text = bizkelt.ToString("d");
            PBBSZAMST.Text = bszamstr;
            KIEGYOSSZ.Value = br;
            this.LayoutRoot.UpdateLayout();
        }
        private void  Controlbol()
        {
            // SelectedDate is a nullable date, so when it is cleared the boxed null reaches
            // Convert.ToDateTime and becomes DateTime.MinValue instead of throwing.
            bizkelt = Convert.ToDateTime(KIEGYDAT.SelectedDate);
            bszamstr = PBBSZAMST.Text;
            br = KIEGYOSSZ.Value;
        }
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            this.Controlbol();           
            // The fields are overwritten before this line whichever button raised the event, and
            // DialogResult is true only for btOk. Setting it closes a dialog opened with
            // ShowDialog.
            DialogResult = (sender == this.btOk);
        }

        private void btcOk_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(this.ebszamstr);

        }

      

    }
}
