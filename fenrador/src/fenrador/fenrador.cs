/*
 * Holds the host-facing part of a WPF plugin control that lists items with their stock. The
 * constructor sets default identity texts and session values, which the host can replace through
 * the public properties and Set methods; the Get methods return them. Once the control is loaded,
 * the date picker is set to today and company data is read through the torzsadatok client. The two
 * radio buttons share one click handler that switches the selection button on or off, and that
 * button opens an item-selection dialog tied to the list code the query later filters on.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {

        public string GUID;
        public string TitleText;
        public string Description;
        public string MenuName;
        public int Userid { get { return userid; } set { userid = value; } }
        public bool IsDemo { get { return isDemo; } set { isDemo = value; } }
        public bool Regisztralt { get { return regisztralt; } set { regisztralt = value; } }
        public Int16 Aktidoszak_id { get { return aktidoszak_id; } set { aktidoszak_id = value; } }
        public string Cegnev { get { return cegnev; } set { cegnev = value; } }
        public string Listarakerulocegnev { get { return listarakerulocegnev; } set { listarakerulocegnev = value; } }
        public string ConnectionString { get { return connectionString; } set { connectionString = value; } }
        public obratia.cegadat Cegadatok { get { return cegadatok; } set { cegadatok = value; } }

        private int userid;
        private bool isDemo;
        private bool regisztralt;
        private Int16 aktidoszak_id;
        private string cegnev;
        private string listarakerulocegnev;
        private string connectionString;
        private obratia.cegadat cegadatok;
        /// <summary>
        /// List code used in four places: it goes to the selection popup and the CSV writer, into
        /// the PDF file name, and, through Controlbol, into the v05cikark filter of the query.
        /// </summary>
        int listakod = 324;
        private string cegpar;
        private obratia.torzsadatok dbclient;

        public string GetDescription()
        {
            return Description;
        }

        public void SetConnectionString(String ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }
        /// <summary>
        /// Szélesség lekérése
        /// </summary>
        /// <returns></returns>
        public double GetWidth()
        {
            return Width;
        }
        /// <summary>
        /// Magasság lekérése
        /// </summary>
        /// <returns></returns>
        public double GetHeight()
        {
            return Height;
        }

        public String GetMenuName()
        {
            return MenuName;
        }
        public String GetTitleText()
        {
            return TitleText;
        }
        /// <summary>
        /// Get UID
        /// </summary>
        /// <returns>UID érték</returns>
        public string GetGUID()
        {
            return GUID;
        }
        /// <summary>
        /// Set UserId
        /// </summary>
        /// <param name="Userid"></param>
        public void SetUserid(int Userid)
        {
            this.userid = Userid;
        }
        /// <summary>
        /// Set IsDemo
        /// </summary>
        /// <param name="IsDemo"></param>
        public void SetIsDemo(bool IsDemo)
        {
            this.IsDemo = IsDemo;
        }

        public void SetCegnev(String Cegnev)
        {
            this.Cegnev = Cegnev;
        }

        public void SetListarakerulocegnev(String Listarakerulocegnev)
        {
            this.Listarakerulocegnev = Listarakerulocegnev;
        }
        public void SetCegadat(obratia.cegadat cg)
        {
            this.cegadatok = cg;
        }

        /// <summary>
        /// Does nothing with the document data and always reports success.
        /// </summary>
        public Boolean BizonylatTarolasUtanFuttatottProc(ref obratia.tbizadat badat)
        {
            return true;
        }



        /// <summary>
        /// These are defaults only. The host overwrites them through the setters after
        /// construction, and InitializeComponent runs after them, so the XAML controls exist only
        /// from that call on.
        /// </summary>
        public fenrador()
        {
            GUID = "UID-0056-0154-3654-0000-410f-0325-cd30-0243";
            TitleText = "KárCikkLista";
            Description = "Vevői kártyáról cikk lista";
            MenuName = "KárCikkLista";
            userid = 0;
            isDemo = true;
            regisztralt = false;
            aktidoszak_id = 0;
            cegnev = "Minta Kereskedő Bt";
            listarakerulocegnev = string.Empty;
            connectionString = string.Empty;
            cegadatok = new obratia.cegadat();
            this.cegpar = string.Empty;

            dbclient = new obratia.torzsadatok();

            InitializeComponent();
            // The date is set in the Loaded handler rather than the constructor. WPF can raise
            // Loaded again when the control is put back into a visual tree, and each time the date
            // returns to today and the company data is read again.
            this.Loaded += Fenrador_Loaded1;
        }

        private void Fenrador_Loaded1(object sender, RoutedEventArgs e)
        {
            DateTime nap = DateTime.Today;

            Datumtol.DisplayDate = nap;
            Datumtol.SelectedDate = nap;
            // Text is set explicitly in the same yyyy.MM.dd. form that the PDF header prints.
            Datumtol.Text = nap.ToString("yyyy.MM.dd.");

            cegpar = dbclient.GetCegadatxml();

        }

        private void rbOsszesPartner_Click(object sender, RoutedEventArgs e)
        {
            // Both radio buttons are wired to this handler. The button is enabled only when the
            // clicked one is rbKivPartner, so clicking rbOsszesPartner disables it again.
            btnPartKijel.IsEnabled = sender == rbKivPartner;
        }

        private void btnPartKijel_Click(object sender, RoutedEventArgs e)
        {
            obratia.cikkkijelolPopup kt = new obratia.cikkkijelolPopup();
            kt.SetTitle("Érdeklődő cikkek lista");
            // The popup gets the same list code that the query matches against v.listakod when
            // only selected items are listed.
            kt.listakod = listakod;
            // The as cast gives null when the control does not sit directly in a Window, and the
            // dialog then has no owner.
            kt.Owner = this.Parent as Window;
            kt.ShowDialog();

        }
    }
}
