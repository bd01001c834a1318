/*
 * A dialog for editing a stored note text, keyed by ev, biztipid and bszam, which the caller must
 * set before the window loads. On load it reads the current text through dbclient and enables OK
 * only if that read succeeds. OK writes the text back in one call and passes the returned bool to
 * a completion handler. That handler closes the dialog with true on success, or re-enables OK and
 * reports the error. Cancel closes it with false.
 */
using System.Windows;
using System.Windows.Controls;


using obratiacommon;

namespace obratia
{
    public partial class megjmodiPopup : Window
    {
        Button btButton;

        public torzsadatok dbclient;
        string error;
        public short ev;
        public int biztipid;
        public int bszam;
        public megjmodiPopup()
        {
            dbclient = new torzsadatok();
            error = string.Empty;
            ev = 0;
            biztipid = 0;
            bszam = 0;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            megjnobiz.Focus();
            // OK stays disabled unless the read below succeeds, so a failed read leaves nothing
            // that can be saved over the stored note.
            btOk.IsEnabled = false;
            string eredm = string.Empty;
            megjnobiz.Text = string.Empty;
            if (dbclient.ArcpenzMegjnobizkiolvas(null,ref eredm, ev, biztipid, bszam))
            {
                // A successful read may still leave eredm null, and the box then stays empty.
                if (eredm != null)
                    megjnobiz.Text = eredm;
                megjnobiz.Focus();
                btOk.IsEnabled = true;
            }
            else
            {
                MessageBox.Show("Hibás megjegyzés");
            }
        }

        private void dbclient_ArcpenzMegjnobizUpdateCompleted(bool Result)
        {
            if (Result)
                DialogResult = true;
            else
            {
                btOk.IsEnabled = true;
                MessageBox.Show("Hiba a megjegyzés tárolásakor!");
            }
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // OK and Cancel share this handler, so the sender is compared with each button to tell
            // them apart.
            btButton = (Button)sender;
            error = string.Empty;
            if (btButton == btOk)
            {
                // OK is disabled during the write and turned back on only by the failure branch of
                // the completion handler.
                btOk.IsEnabled = false;
                // The update runs synchronously, and its result goes straight into the handler
                // named like an async completion callback.
                this.dbclient_ArcpenzMegjnobizUpdateCompleted(this.dbclient.ArcpenzMegjnobizUpdate(null, megjnobiz.Text, ev, biztipid, bszam));
            }
            if (btButton == btCancel)
            {
                DialogResult = false;
            }
        }
    }
}
