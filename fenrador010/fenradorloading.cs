/*
 * Provides a WPF user control, loaded by a host through PluginInterface, that turns an imported
 * XML file into invoices, prints stored invoices on a receipt printer through the printer API, and
 * writes several XML exports. The host passes its session values in through the Set methods. The
 * Loaded handler then fills the document-type lists, the current-month date ranges and the partner
 * picker from dbclient. An import runs in a fixed order: partners are inserted or updated by their
 * foreign id first, then invoices are built for entries whose partner and product exist, then
 * totals and checks run, and only a batch with no errors is handed to dbclient.Fotarol, one
 * invoice at a time. Both print paths read invoices by year, type and number and pass each one to
 * bxlprint, which lays every row out in 56 columns, while the filter grids supply the print ranges
 * and the number export.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using obratia;
using obratiacommon;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using mirira;
using Microsoft.Win32;
using Spire.Xls;
using StringWriterUtf8 = navxml.StringWriterUtf8;


namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {
        /// <summary>
        /// Path chosen in buttondir_Click and read by buttonmake_Click. The import does nothing
        /// when no file exists at this path, which includes the case where it is still null,
        /// because File.Exists returns false for null.
        /// </summary>
        private string filename;
        /// <summary>
        /// Lookup data loaded once in Fenrador_Loaded. Its document-type list is trimmed in place
        /// there and then used as the ItemsSource of all three type combo boxes, so all three show
        /// the same items.
        /// </summary>
        private bizrogzitseged alapadatok;
        /// <summary>
        /// All partners, loaded at startup as the picker's list. btszurII_Click later reads the id
        /// of the picked partner back from that picker.
        /// </summary>
        private List<PartnerDisplay> partnerek;

        /// <summary>
        /// These properties and the Set methods further down write the same backing fields, so a
        /// value set either way is the value the rest of the control reads.
        /// </summary>
        public int Userid
        {
            get { return userid; }
            set { userid = value; }
        }
        public bool IsDemo
        {
            get { return isDemo; }
            set { isDemo = value; }
        }
        public bool Regisztralt
        {
            get { return regisztralt; }
            set { regisztralt = value; }
        }
        public short Aktidoszak_id
        {
            get { return aktidoszak_id; }
            set { aktidoszak_id = value; }
        }
        public string Cegnev
        {
            get { return cegnev; }
            set { cegnev = value; }
        }
        public string Listarakerulocegnev
        {
            get { return listarakerulocegnev; }
            set { listarakerulocegnev = value; }
        }
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }
        public cegadat Cegadatok
        {
            get { return cegadatok; }
            set { cegadatok = value; }
        }
        public string GetDescription()
        {
            return Description;
        }
        public void SetConnectionString(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }
        public double GetWidth()
        {
            return this.Width;
        }
        public double GetHeight()
        {
            return this.Height;
        }
        public string GetMenuName()
        {
            return MenuName;
        }
        public string GetTitleText()
        {
            return TitleText;
        }
        public string GetGUID()
        {
            return GUID;
        }
        public void SetUserid(int Userid)
        {
            userid = Userid;
        }
        public void SetIsDemo(bool IsDemo)
        {
            this.IsDemo = IsDemo;
        }
        public void SetCegnev(string Cegnev)
        {
            this.Cegnev = Cegnev;
        }
        public void SetListarakerulocegnev(string Listarakerulocegnev)
        {
            this.Listarakerulocegnev = Listarakerulocegnev;
        }
        public void SetCegadat(cegadat cg)
        {
            cegadatok = cg;
        }
        /// <summary>
        /// Host hook that takes an invoice by ref. It leaves the invoice unchanged and always
        /// returns true.
        /// </summary>
        public bool BizonylatTarolasUtanFuttatottProc(ref tbizadat badat)
        {
            return true;
        }

        /// <summary>
        /// Fixed identity and captions, which the host reads through GetGUID, GetTitleText,
        /// GetDescription and GetMenuName.
        /// </summary>
        public string GUID = "{a69d5e33-291b-4a75-ac4b-9c929af1cbc5}";
        public string TitleText = "Nordvale Csoportos számla generálás";   // ezen fog megjelenni az ablak teteje.
        public string Description = "Nordvale Csoportos számla generálás"; // pluginok igénybevételénél a leírás
        public string MenuName = "Nordvale Csoportos számla generálás";          // ez lesz a menü neve a menüpontban.
        private int userid = 0;
        private bool isDemo = true;        // demók vizsgálata. 
        private bool regisztralt = false;  // pluginoknál legyen mindig false!!!
        private short aktidoszak_id = 0;   // Legyen mindig 0
        private string cegnev = "Demó cég"; // Kiírásokhoz, lekérdezésekhez szükséges cégnév
        /// <summary>
        /// Company name that the import copies into the regcegnev of every built invoice. bxlprint
        /// prints that field as the first line of the seller block.
        /// </summary>
        private string listarakerulocegnev = String.Empty; // Db excelhez
        private string connectionString = String.Empty;
        private cegadat cegadatok = new cegadat();  // Kiírásokhoz, lekérdezésekhez szükséges céges adatok
        /// <summary>
        /// Shared data-access object used by every handler. Each webkalmarEntities session in this
        /// control is opened with its ConnString.
        /// </summary>
        torzsadatok dbclient = new torzsadatok();
        List<string> vev = new List<string>();
        /// <summary>
        /// Seller lines built by vevoszalladatok. The list is cleared at the start of each call, so
        /// it holds only the lines of the last invoice passed in.
        /// </summary>
        List<string> szall = new List<string>();
        /// <summary>
        /// Language id that vevoszalladatok copies from an invoice header. bxlprint passes it to
        /// the label lookups, so it stays 0 until vevoszalladatok has run.
        /// </summary>
        int ny = 0;

        /// <summary>
        /// The data loads wait for the Loaded event, which fires after InitializeComponent has
        /// created the named controls that the handler fills.
        /// </summary>
        public fenrador()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Fenrador_Loaded);
        }

        /// <summary>
        /// Fills the three type lists, the four range pickers, the two posting-export pickers and
        /// the partner picker. The type and payment-mode lists are trimmed in place before binding,
        /// and SelectedIndex 0 gives each type combo box a starting choice.
        /// </summary>
        private void Fenrador_Loaded(object sender, RoutedEventArgs e)
        {

            alapadatok = dbclient.Getbizrogzitseged(true, prgvar.Junior);
            // Keeps only the document types classed as alapszamla. All three combo boxes share
            // this one trimmed list.
            alapadatok.rogzbiztips.RemoveAll(x => x.besorolas != torzsadatok.beskhely.alapszamla);
            // Only payment modes whose fiztipus is 2 are kept in rogzfizmods.
            alapadatok.rogzfizmods.RemoveAll(x => x.fz.fiztipus != 2);
            cbBiztip.ItemsSource = alapadatok.rogzbiztips;
            cbBiztip.DisplayMemberPath = "nev";
            cbBiztip.SelectedIndex = 0;
            cbBiztipII.ItemsSource = alapadatok.rogzbiztips;
            cbBiztipII.DisplayMemberPath = "nev";
            cbBiztipII.SelectedIndex = 0;
            DateTime ELSOnap;
            DateTime UTOLSOnap;
            // The default range is the whole current month: the first day is set here and the last
            // day is worked out below.
            ELSOnap = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            UTOLSOnap = DateTime.Now;
            // The last day is the first of the next month minus one day. December needs the year
            // rolled over, because month 13 would make the DateTime constructor throw. In December
            // this gives the first of January of the next year minus one day, which is the 31st.
            // In a 30-day month it gives the 30th.
            if (DateTime.Now.Month < 12)
            {
                UTOLSOnap = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1);
                UTOLSOnap = UTOLSOnap.AddDays(-1);
            }
            else
            {
                UTOLSOnap = new DateTime(DateTime.Now.Year + 1, 1, 1);
                UTOLSOnap = UTOLSOnap.AddDays(-1);
            }
            bizkeltf.DisplayDate = ELSOnap;
            bizkeltf.SelectedDate = ELSOnap;
            bizkeltf.Text = ELSOnap.ToString("yyyy.MM.dd.");
            bizkeltt.DisplayDate = UTOLSOnap;
            bizkeltt.SelectedDate = UTOLSOnap;
            bizkeltt.Text = UTOLSOnap.ToString("yyyy.MM.dd.");


            partnerek = dbclient.GetAllPartnerDisplayCrmhez(1, 0, 0);
            // The picker works over the partner list loaded above, and creating a new partner from
            // it is switched off.
            partneridx.tukor = partnerek;
            partneridx.NewPartnerEnable = false;
            partneridx.aktiv = 1;

            bizkeltf2.DisplayDate = ELSOnap;
            bizkeltf2.SelectedDate = ELSOnap;
            bizkeltf2.Text = ELSOnap.ToString("yyyy.MM.dd.");
            bizkeltt2.DisplayDate = UTOLSOnap;
            bizkeltt2.SelectedDate = UTOLSOnap;
            bizkeltt2.Text = UTOLSOnap.ToString("yyyy.MM.dd.");

            cbBiztipIII.ItemsSource = alapadatok.rogzbiztips;
            cbBiztipIII.DisplayMemberPath = "nev";
            cbBiztipIII.SelectedIndex = 0;
            // The posting-export pickers get only SelectedDate. btfelad_Click reads them as an
            // inclusive issue-date range.
            bizkeltfv.SelectedDate = ELSOnap;
            bizkelttv.SelectedDate = UTOLSOnap;
        }

        /// <summary>
        /// Only the path is stored here, and nothing is read until buttonmake_Click runs.
        /// Cancelling the dialog keeps the earlier path and text.
        /// </summary>
        private void buttondir_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".xml";
            dlg.Filter = "xml fájl (.xml)|*.xml";

            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                filename = dlg.FileName;
                fnev.Text = filename;
            }
        }

        /// <summary>
        /// Has the same shape as DependencyObject.SetValue, so the progress bar's SetValue can be
        /// run through Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, Object value);

        /// <summary>
        /// Turns a spreadsheet column letter into its 1-based number by reading the letters as base
        /// 26 with A as 1. For example, 'G' is 71 minus 64, which is 7, and 'AB' is 26 × 1 + 2,
        /// which is 28. The input is upper-cased first, and an empty string gives 0.
        /// </summary>
        public static int ToOneBasedIndex(string name)
        {
            return name.ToUpper().Aggregate(0, (column, letter) => 26 * column + letter - 64);
        }
        /// <summary>
        /// Builds the partner record to save for one import entry in p.p. When pa is an existing
        /// partner, all its stored fields are copied first, so fields the import does not carry
        /// survive the update, and the copied partnerid is what identifies the row. The import's
        /// tax number, names, address, contact and bank fields then overwrite the copies, cut to
        /// length by SafeSubstring.
        /// </summary>
        private static void Partneradatkitolt(rootTranzakcioBFejlec item, ref PartnerModiAdat p, partner pa)
        {
            if (pa != null)
            {
                p.p.partnerid = pa.partnerid;
                p.p.pidregi = pa.pidregi;
                p.p.nev1 = pa.nev1;
                p.p.nev2 = pa.nev2;
                p.p.orszag = pa.orszag;
                p.p.irsz = pa.irsz;
                p.p.telepules = pa.telepules;
                p.p.utca = pa.utca;
                p.p.megjegyzes = pa.megjegyzes;
                p.p.vevofszam = pa.vevofszam;
                p.p.szallitofszam = pa.szallitofszam;
                p.p.engtermek = pa.engtermek;
                p.p.engforg = pa.engforg;
                p.p.engpartcsoport = pa.engpartcsoport;
                p.p.megjelenik = pa.megjelenik;
                p.p.fizmodtip = pa.fizmodtip;
                p.p.csodjelzo = pa.csodjelzo;
                p.p.csjelzoindok = pa.csjelzoindok;
                p.p.ugyintezo = pa.ugyintezo;
                p.p.telefon = pa.telefon;
                p.p.fax = pa.fax;
                p.p.email = pa.email;
                p.p.adoszam = pa.adoszam;
                p.p.euadoszam = pa.euadoszam;
                p.p.bankszam = pa.bankszam;
                p.p.artipid = pa.artipid;
                p.p.atutalasnap = pa.atutalasnap;
                p.p.kruserid = pa.kruserid;
                p.p.hasznalt = pa.hasznalt;
                p.p.kulsoid = pa.kulsoid;
                p.p.kozterjell = pa.kozterjell;
                p.p.hazszam = pa.hazszam;
                p.p.epulet = pa.epulet;
                p.p.lepcsohaz = pa.lepcsohaz;
                p.p.emelet = pa.emelet;
                p.p.ajto = pa.ajto;
                p.p.engi = pa.engi;
                p.p.jovengszam = pa.jovengszam;
                p.p.mukengszam = pa.mukengszam;
                p.p.idegenid = pa.idegenid;
                p.p.param = pa.param;
                p.p.csopadoszam = pa.csopadoszam;
                p.p.idegenid = pa.idegenid;
            }

            // The defaults for a new partner come from the key-value text in prgvar.Altparam. A
            // missing key gives 0 or an empty string.
            string a = prgvar.Altparam;
            // The imported tax number overwrites the copied one for both new and existing
            // partners.
            p.p.adoszam = item.Partner.Adoszam.SafeSubstring(0, 20);
            // Only a new partner gets these defaults. An existing partner keeps its stored price
            // type, payment mode, country, customer number and other settings.
            if (pa == null)
            {
                p.p.artipid = Convert.ToInt16( strproc.FindIntegerParam(a, "felkinaltartipid", 0));
                p.p.fizmodtip = Convert.ToInt16( strproc.FindIntegerParam(a, "felkinaltfizmodid", 0));
                p.p.orszag = strproc.FindStringParam (a, "felkinaltorszag", "");
                p.p.vevofszam = strproc.FindStringParam(a, "felkinaltvfsz", "");
                p.p.atutalasnap = 8;
                p.p.megjelenik = 1;
                p.p.kruserid = prgvar.Aktuseradat.kruserid;
                p.pcstipid = strproc.FindIntegerParam(a, "defaultpcsop",0);
                p.p.hasznalt = 1;
                string paramok = "<params><country>HU</country><partnertip>3</partnertip></params>";
                p.p.param = paramok;
            }
            // A long name is split over two fields: characters 0 to 39 go to nev1 and characters
            // 40 to 79 go to nev2. Anything beyond 80 characters is not stored.
            p.p.nev1 = item.Partner.PNev.SafeSubstring(0, 40);
            p.p.nev2 = item.Partner.PNev.SafeSubstring(40, 40);
            p.p.irsz = item.Partner.PIrszam.SafeSubstring(0, 8).strzero(4);
            p.p.telepules = item.Partner.PHelyseg.SafeSubstring(0, 30);
            p.p.utca = item.Partner.KozteruletNev.SafeSubstring(0, 30);
            p.p.kozterjell = item.Partner.KozteruletJelleg.SafeSubstring(0, 10);
            p.p.hazszam = item.Partner.Hazszam.SafeSubstring(0, 5);
            p.p.epulet = item.Partner.Epulet.SafeSubstring(0, 5);
            // An empty imported email keeps the value already in p.p. For an update that is the
            // stored partner's email; for a new partner it is whatever a fresh partner object
            // holds.
            p.p.email = string.IsNullOrEmpty(item.Partner.PEmail) ? p.p.email : item.Partner.PEmail.SafeSubstring(0, 50);
            p.p.telefon = item.Partner.PUTel1.SafeSubstring(0, 20);
            p.p.fax = item.Partner.PUFax.SafeSubstring(0, 20);
            p.p.bankszam = item.Partner.Bankszamla.SafeSubstring(0, 40);
            p.p.megjegyzes = item.Partner.PMegjegyzes;
            p.p.euadoszam = item.Partner.KozAdoszam.SafeSubstring(0, 20);
            // The foreign id is stored as idegenid. Both import passes find the partner again by
            // this value, so it must be cut to 20 characters in the same way at every lookup.
            p.p.idegenid = item.BOToID.SafeSubstring(0, 20);
        }
        /// <summary>
        /// Reports whether the stored partner already matches the record built from the import, so
        /// that unchanged partners are not written again. Null and empty compare as equal. Only the
        /// fields listed here are compared, so a change in any other field does not trigger an
        /// update on its own.
        /// </summary>
        private bool Partnereq(partner p, PartnerModiAdat px)
        {
            return (p.nev1 ?? "") == (px.p.nev1 ?? "")
                && (p.nev2 ?? "") == (px.p.nev2 ?? "")
                && (p.irsz ?? "") == (px.p.irsz ?? "")
                && (p.telepules ?? "") == (px.p.telepules ?? "")
                && (p.utca ?? "") == (px.p.utca ?? "")
                && (p.kozterjell ?? "") == (px.p.kozterjell ?? "")
                && (p.hazszam ?? "") == (px.p.hazszam ?? "")
                && (p.epulet ?? "") == (px.p.epulet ?? "")
                && (p.email ?? "") == (px.p.email ?? "")
                && (p.telefon ?? "") == (px.p.telefon ?? "")
                && (p.fax ?? "") == (px.p.fax ?? "")
                && (p.bankszam ?? "") == (px.p.bankszam ?? "")
                && (p.euadoszam ?? "") == (px.p.euadoszam ?? "")
                && (p.megjegyzes ?? "") == (px.p.megjegyzes ?? "")
                && (p.adoszam ?? "") == (px.p.adoszam ?? "");
        }
        /// <summary>
        /// Imports the chosen XML file in three passes over its BFejlec entries and then stores the
        /// result. Pass one saves partners, pass two builds one single-line invoice per entry, and
        /// pass three computes totals and runs checks. Every problem is gathered in partnererror,
        /// and storing runs only if that text is still blank after pass three. Partners saved in
        /// pass one stay saved even when later passes report errors.
        /// </summary>
        private void buttonmake_Click(object sender, RoutedEventArgs e)
        {
            // Bound to pbStatus.SetValue, so the Dispatcher.Invoke calls below can update the bar.
            UpdateProgressBarDelegate updPbDelegate = new UpdateProgressBarDelegate(pbStatus.SetValue);
            if (File.Exists(filename))
            {
                try
                {
                    string esbizszam = String.Empty;
                    // Starting value only. The reader below replaces it with the encoding it finds
                    // in the file.
                    Encoding enc = Encoding.GetEncoding("ISO-8859-2");
                    using (FileStream stream = new FileStream(filename, FileMode.Open))
                    {
                        // A first, separate read only detects the encoding. With XmlResolver set
                        // to null, no external resources are resolved. MoveToContent reads past
                        // the XML declaration, so Encoding holds the declared or detected value.
                        using (XmlTextReader xtr = new XmlTextReader(stream))
                        {
                            xtr.XmlResolver = null;
                            xtr.MoveToContent();
                            enc = xtr.Encoding;
                        }
                    }
                    string sxml = string.Empty;
                    // The text is read again with that encoding and deserialized from a string, so
                    // the file's own encoding decides how its characters are decoded.
                    sxml = File.ReadAllText(filename, enc);
                    XmlReader reader = XmlReader.Create(new System.IO.StringReader(sxml));

                    XmlSerializer serializer = new XmlSerializer(typeof(root));
                    root rt = (root)serializer.Deserialize(reader);
                    // From here on the tab control is disabled and the wait cursor is shown until
                    // the end of the method, whether the import succeeds or throws.
                    Mouse.OverrideCursor = Cursors.Wait;
                    tc.IsEnabled = false;
                    fnev.Text = filename;
                    // The progress bar counts entries for passes one and two. It is reset to 0
                    // between passes, and its maximum becomes the number of built invoices for
                    // pass three and for storing.
                    int icntbiz = rt.Tranzakcio.BFejlec.Count();
                    List<tbizadat> ltb = new List<tbizadat>();
                    pbStatus.Visibility = Visibility.Visible;
                    pbStatus.Minimum = 0;
                    pbStatus.Maximum = icntbiz;
                    pbStatus.Value = 0;
                    pbStatus.UpdateLayout();
                    string partnererror = string.Empty;
                    // Counts the partners inserted in pass one.
                    int utolsopartner = 0;
                    using (webkalmarEntities session2 = new webkalmarEntities(dbclient.ConnString))
                    {

                        #region Partnerek
                        // Pass one: each entry's foreign id, cut to 20 characters, is looked up. A
                        // partner that is found is read again in full into pb, so that
                        // Partneradatkitolt can keep the fields the import does not carry.
                        foreach (var item in rt.Tranzakcio.BFejlec)
                        {
                            string idegen = item.BOToID.SafeSubstring(0, 20);
                            partner pp = session2.partner.Where(x => x.idegenid == idegen).FirstOrDefault();
                            PartnerModiAdat p = new PartnerModiAdat();
                            p.p = new partner();
                            partner pb = null;
                            if (pp!=null)
                            {
                                pb = new partner();
                                dbclient.Egypartnerkiolvas(session2, pp.partnerid, ref pb);
                            }
                            Partneradatkitolt(item, ref p, pb);
                            // PartnerMuv gets mode 0 for a partner that was not found and mode 1
                            // for a found partner whose compared fields differ. An unchanged
                            // partner is not written at all.
                            if (pb == null)
                            {
                                utolsopartner++;
                                dbclient.PartnerMuv(session2, p, 0);
                            }
                            else
                            {
                                if (!Partnereq(pb, p))
                                {
                                    dbclient.PartnerMuv(session2, p, 1);
                                }
                            }
                            pbStatus.Value++;
                            // Invoking at Background priority waits until the dispatcher has
                            // handled higher-priority work such as rendering. This lets the bar
                            // repaint while the loop holds the UI thread.
                            this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });
                            
                        }
                        #endregion
                        pbStatus.Value = 0;
                        this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });

                        using (webkalmarEntities session = new webkalmarEntities(dbclient.ConnString))
                        {
                            #region Bizonylatok
                            // Pass two: an entry whose partner is still not found is skipped with
                            // no error message. A missing product adds an error that names the
                            // entry's BSorszam2.
                            foreach (var item in rt.Tranzakcio.BFejlec)
                            {
                                bool emailvan = !string.IsNullOrWhiteSpace(item.Partner.PEmail);
                                string idegen = item.BOToID.SafeSubstring(0, 20);
                                partner par = session.partner.Where(x => x.idegenid == idegen).FirstOrDefault();
                                if (par != null)
                                {
                                    termek term = session.termek.Where(x => x.termekid == item.BSor.CikkID).FirstOrDefault();
                                    if (term == null)
                                    {
                                        partnererror += "Hiba a " + item.BSorszam2 + "sorszámú adatnál. A cikk nem létezik!" + Environment.NewLine;
                                    }
                                    else
                                    {
                                        // Each entry becomes a one-line invoice with price type 7,
                                        // no currency and no site. The year comes from the issue
                                        // date, and rounding comes from the vegkerekit key of
                                        // Altparam.
                                        tbizadat ujbizonylat = new tbizadat();

                                        // The issue, fulfilment and due dates come from the entry
                                        // through Convert.ToDateTime. A value that cannot be
                                        // converted throws and ends the import in the catch block,
                                        // after pass one has already saved its partners.
                                        ujbizonylat.fejlec.bizkelt = Convert.ToDateTime(item.Kiallitas);
                                        ujbizonylat.fejlec.afateljdat = Convert.ToDateTime(item.Teljesites);
                                        ujbizonylat.fejlec.fizhat = Convert.ToDateTime(item.Esedekes);
                                        ujbizonylat.fejlec.arfolyam = 0;
                                        ujbizonylat.fejlec.artipid = 7;
                                        ujbizonylat.fejlec.bankid = 0;
                                        // The document type is the current selection in cbBiztip
                                        // on the first tab. With nothing selected the cast gives
                                        // null and the import ends in the catch block.
                                        ujbizonylat.fejlec.biztipid = (cbBiztip.SelectedItem as tbiztipadat).biztipid;
                                        ujbizonylat.fejlec.devizae = 0;
                                        ujbizonylat.fejlec.eutip = 0;
                                        ujbizonylat.fejlec.ev = (short)ujbizonylat.fejlec.bizkelt.Year;
                                        ujbizonylat.fejlec.fizmodid = item.FizModID;
                                        ujbizonylat.fejlec.kerekit = Convert.ToInt16(strproc.FindIntegerParam(prgvar.Altparam, "vegkerekit", 0));
                                        ujbizonylat.fejlec.kruserid = prgvar.Aktuseradat.kruserid;
                                        ujbizonylat.fejlec.megjbiz = item.BMegjegyzes;
                                        ujbizonylat.fejlec.mnbarfolyam = 0;
                                        ujbizonylat.fejlec.nyelvid = 0;
                                        ujbizonylat.fejlec.partnerid = par.partnerid;
                                        ujbizonylat.fejlec.storno = 0;
                                        ujbizonylat.fejlec.telephelyid = 0;
                                        ujbizonylat.fejlec.teljdat = ujbizonylat.fejlec.afateljdat;
                                        // tipus is 1 when the entry has an email and 0 otherwise.
                                        // Pass three rejects type 1 when prgvar.Tavszamlalehet is
                                        // false, and btprintcs_Click prints only type 0.
                                        ujbizonylat.fejlec.tipus = emailvan ? (short)1 : (short)0;
                                        ujbizonylat.altpar = prgvar.Altparam;
                                        ujbizonylat.dllparam = dbclient.GetDllParam(session, "", ujbizonylat.fejlec.biztipid);
                                        ujbizonylat.fejlec.szerzszam = item.BSorszam2;

                                        // The invoice is added to the list before its partner,
                                        // type, number sequence and payment mode are loaded. The
                                        // list holds this same object, so the data loaded below is
                                        // still there in pass three.
                                        ltb.Add(ujbizonylat);
                                        dbclient.Egypartnerkiolvas(session, par.partnerid, ref ujbizonylat.partner);
                                        if (emailvan)
                                        {
                                            // A non-empty imported email is put on this invoice's
                                            // partner copy, replacing what was just read from the
                                            // database.
                                            ujbizonylat.partner.email = item.Partner.PEmail;
                                        }
                                        dbclient.EgyBiztipkiolvas(session, ujbizonylat.fejlec.biztipid,ref ujbizonylat.biztip.bt);
                                        dbclient.EgyBizsorszkiolvas(session, ujbizonylat.fejlec.biztipid, ujbizonylat.fejlec.ev, ref ujbizonylat.biztip.bs);
                                        dbclient.EgyFizmodkiolvas(session, ujbizonylat.fejlec.fizmodid, ref ujbizonylat.fizmod);
                                        // The header takes the id of the payment-mode record that
                                        // was actually loaded, in place of the imported FizModID.
                                        ujbizonylat.fejlec.fizmodid = ujbizonylat.fizmod.fz.fizmodid;
                                        tteteladat ujtetel = new tteteladat();
                                        // The VAT type is the one valid for the product's VAT key
                                        // on the VAT fulfilment date. Its rate is copied into afa.
                                        ujtetel.afatipid = dbclient.ervenyes_afakulcs_afatipidje(session, term.afakeyert, ujbizonylat.fejlec.afateljdat);
                                        dbclient.EgyTAfatipadatkiolvas(session, ujtetel.afatipid, ref ujtetel.afatipadat);
                                        ujtetel.afa = Convert.ToDouble(ujtetel.afatipadat.afatipdat.afa);
                                        ujtetel.biztipid = ujbizonylat.fejlec.biztipid;
                                        ujtetel.engedmeny = 0;
                                        ujtetel.ev = ujbizonylat.fejlec.ev;
                                        ujtetel.helyehivtetelid = 0;
                                        // The line uses the product's base unit, which is the
                                        // kegyseg row with alap equal to 1.
                                        kegyseg kg = session.kegyseg.Where(x => x.termekid == term.termekid && x.alap == 1).FirstOrDefault();
                                        dbclient.EgyKegysegAdatkiolvas(session, kg.kegysegid, ref ujtetel.kegysegadat);
                                        ujtetel.kegysegid = ujtetel.kegysegadat.kegysegid;
                                        ujtetel.kiegymennyiseg = 0;
                                        ujtetel.knev = kg.knev;
                                        ujtetel.mennyiseg = Convert.ToDouble(item.BSor.Mennyiseg);
                                        ujtetel.nettodevizaeladar = 0;
                                        // A negative unit price is stored as a positive price with
                                        // the quantity negated, so the line value keeps its sign.
                                        // For example, price -500 with quantity 2 becomes price
                                        // 500 with quantity -2, which is still -1000 net.
                                        decimal egysegar = item.BSor.EgysegAr;
                                        if (egysegar < 0)
                                        {
                                            egysegar = Math.Abs(egysegar);
                                            ujtetel.mennyiseg = -1*ujtetel.mennyiseg;
                                        }
                                        ujtetel.nettoeladar = (double)(egysegar);
                                        // The record price is looked up separately, with price
                                        // kind 4, for the VAT fulfilment date. The sales price
                                        // stays the imported one.
                                        ujtetel.nettonyilvar = dbclient.ervenyes_ar(session, ujtetel.kegysegid, 4, ujbizonylat.fejlec.afateljdat, 0);
                                        // Every line is booked to the first warehouse that the
                                        // query returns.
                                        ujtetel.raktid = session.raktar.First().raktid;
                                        ujtetel.termekid = term.termekid;
                                        ujtetel.termekkid = term.kid1;
                                        ujtetel.viszony = 1;
                                        ujtetel.megjbiz = item.BSor.SorMegjegyzes;
                                        ujbizonylat.tetelek.Add(ujtetel);
                                    }
                                    
                                }
                                // Progress advances for every entry, whether it was built or
                                // skipped.
                                pbStatus.Value++;
                                this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] {ProgressBar.ValueProperty, pbStatus.Value });

                            }
                            #endregion

                            // Pass three: each built invoice gets its totals and VAT breakdown
                            // names, then the company data and regcegnev, then Mindcheck. Any
                            // check text is added to partnererror.
                            pbStatus.Maximum = ltb.Count();
                            pbStatus.Value = 0;
                            pbStatus.UpdateLayout();
                            this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });
                            foreach (var item in ltb)
                            {
                                tbizadat padat = item;
                                dbclient.Vegosszegszamolo(session, ref padat, 0);
                                afatip aft = new afatip();

                                // Each breakdown row is renamed to the invoice name of its VAT
                                // type. A row whose type reads back with id 0 keeps its old name.
                                for (int jj = 0; jj < padat.afabont.Count; jj++)
                                {
                                    int akulcs = padat.afabont.Afakey(jj);
                                    dbclient.EgyAfatipadatkiolvas(session,akulcs, ref aft);
                                    if (aft.afatipid != 0)
                                    {
                                        padat.afabont.AfanevModi(jj, aft.afabiznev);
                                    }
                                }
                                padat.cegadat = dbclient.GetCegadatxml(session);
                                padat.regcegnev = listarakerulocegnev;

                                string cpartner = string.Empty;
                                string parterr = string.Empty;
                                dbclient.Mindcheck(padat, ref cpartner, ref parterr, 0,true);
                                if (!string.IsNullOrWhiteSpace(parterr)) partnererror += (parterr + Environment.NewLine);
                                // An invoice to be emailed is an error when prgvar.Tavszamlalehet
                                // is false, and the message shows the partner's email.
                                if (padat.fejlec.tipus == 1 && !prgvar.Tavszamlalehet)
                                {
                                    partnererror += "Távnyomtatás nem lehetséges! " + padat.partner.email + Environment.NewLine;
                                }
                                pbStatus.Value++;
                                this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });
                            }
                        }
                        int iret = 0;
                        string sz = string.Empty;
                        bool ok = true;
                        // Storing runs only when passes one to three produced no error text.
                        // Otherwise nothing is stored and the gathered errors are shown.
                        if (string.IsNullOrWhiteSpace(partnererror))
                        {
                            pbStatus.Value = 0;
                            pbStatus.UpdateLayout();
                            this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });

                            foreach (var item in ltb)
                            {

                                // Each invoice is stored on its own in a one-item list, so one
                                // failure does not stop the rest. ok stays false once any call
                                // returns false, and any returned text is recorded with both
                                // invoice numbers.
                                List<tbizadat> lrt = new List<tbizadat>();
                                lrt.Add(item);
                                sz = string.Empty;
                                ok &= dbclient.Fotarol(ref lrt, ref esbizszam, ref sz,0,true, ref iret, 0);
                                if (!string.IsNullOrWhiteSpace(sz))
                                {
                                    partnererror += "Bszám: " + item.fejlec.bszamstr +" Bszám2: " + item.fejlec.szerzszam + " " + sz + Environment.NewLine;
                                }
                                pbStatus.Value++;
                                this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });

                            }
                        }
                        // Errors from storing are also added to partnererror, so the popup is
                        // shown instead of the result box. The result box appears only when there
                        // is no error text, and it reports failure if any store call returned
                        // false.
                        if (!String.IsNullOrWhiteSpace(partnererror))
                        {
                            Mouse.OverrideCursor = null;
                            // The cursor is reset before the dialog opens. The popup is owned by
                            // the main window and blocks until it is closed.
                            errorPopup viewmodel = new errorPopup(partnererror, "Az adatokkal kapcsolatos hibák");
                            viewmodel.Owner = Application.Current.MainWindow;
                            viewmodel.ShowDialog();
                        }
                        else
                        {
                            if (ok) MessageBox.Show("Sikeres csoportos számla generálás");
                            else MessageBox.Show("Sikertelen csoportos számla generálás");

                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Végzetes hiba!" + Environment.NewLine + ex.Message);

                }

            }
            // Reached after success, after a caught exception and when the file is missing, so the
            // tab control and cursor are given back in every case.
            tc.IsEnabled = true;
            pbStatus.Visibility = Visibility.Hidden;
            System.Windows.Input.Mouse.OverrideCursor = null;

        }

        /// <summary>
        /// Returns the text after a round trip through code page 1250. The text is encoded as
        /// UTF-8, converted to Windows-1250 bytes and decoded again, so characters that code page
        /// lacks come back as the encoding's fallback. bxlprint passes most of its printed strings
        /// through here.
        /// </summary>
        private string towin1251(string from)
        {
            Encoding utf8 = Encoding.GetEncoding("Windows-1250");
            Encoding win1251 = Encoding.UTF8;

            byte[] utf8Bytes = win1251.GetBytes(from);
            byte[] win1251Bytes = Encoding.Convert(win1251, utf8, utf8Bytes);
            return utf8.GetString(win1251Bytes);
        }
        /// <summary>
        /// Builds the seller block into szall and sets ny from the invoice's language id. The lines
        /// come in this order: the seller name, the sor2 to sor4 company lines, the bank account,
        /// the tax number, the EU tax number, the egyeb1 and egyeb2 lines and a flags line. Each
        /// line is added only when its value is not empty. The huf or deviza key prefix is chosen
        /// by devizae, where 0 means huf.
        /// </summary>
        private void vevoszalladatok(tbizadat ba)
        {
            ny = ba.fejlec.nyelvid;
            szall.Clear();
            szall.Add(ba.regcegnev);
            for (int i = 2; i <= 4; i++)
            {
                string a;
                string bizv;
                if (ba.fejlec.devizae == 0)
                {
                    bizv = "huf";
                }
                else
                {
                    bizv = "deviza";
                }
                a = strproc.FindStringParam(ba.cegadat, bizv + "sor" + i.ToString(), "");
                if (a != "")
                {
                    szall.Add(a);
                }
            }
            string ertek;
            // A factoring bank set on a payment mode whose fiztipus is above 1 replaces the
            // company's own bank account.
            if (ba.fizmod.fz.fiztipus > 1 && ba.fizmod.fz.faktorbank != null && ba.fizmod.fz.faktorbank.Trim() != "")
            {
                ertek = ba.fizmod.fz.faktorbank;
            }
            else
            {

            ertek = strproc.FindStringParam(ba.cegadat, "bankszam", "");
            }
            if (ertek != "")
            {
                // Labels 36, 37 and 38 come from uszovegek for language ny. They are put in front
                // of the bank account, the tax number and the EU tax number.
                szall.Add(dllparams.uszovegek.uszovegek.Szoveg(36, ny, ba.dlllang) + ertek);
            }
            ertek = strproc.FindStringParam(ba.cegadat, "adoszam", "");
            if (ertek != "")
            {
                szall.Add(dllparams.uszovegek.uszovegek.Szoveg(37, ny, ba.dlllang) + ertek);
            }
            ertek = strproc.FindStringParam(ba.cegadat, "unioadoszam", "");
            if (ertek != "")
            {
                szall.Add(dllparams.uszovegek.uszovegek.Szoveg(38, ny, ba.dlllang) + ertek);
            }
            for (int i = 1; i <= 2; i++)
            {
                string a;
                string bizv;
                if (ba.fejlec.devizae == 0)
                {
                    bizv = "huf";
                }
                else
                {
                    bizv = "deviza";
                }
                a = strproc.FindStringParam(ba.cegadat, bizv + "egyeb" + i.ToString(), "");
                if (a != "")
                {
                    szall.Add(a);
                }
            }
            string xy = string.Empty;
            if (strproc.FindBooleanParam(ba.altpar, "kata", false)) // kata
            {
                xy += "Kisadózó, ";
            }
            if (strproc.FindBooleanParam(ba.altpar, "penzforgalmielszamolas", false))  // pénzforgalmi
            {
                xy += "Pénzforgalmi elszámolás, ";
            }
            // The last two characters, the trailing ', ', are cut off and '##' is put in front.
            // With both flags set the line reads '##Kisadózó, Pénzforgalmi elszámolás'.
            if (xy != string.Empty)
            {
                xy = "##" + xy.Substring(0, xy.Length - 2);
                szall.Add(xy);
            }
        }
        /// <summary>
        /// Prints a range of the first grid's invoices on the receipt printer. The from and to
        /// boxes are upper-cased, trimmed and matched against the listed numbers, and a box that
        /// matches nothing leaves 0. The year and type of the selected row are used for every
        /// number in the range. Only invoices with tipus 0 are printed, so invoices marked for
        /// email are skipped.
        /// </summary>
        private void btprintcs_Click(object sender, RoutedEventArgs e)
        {
            tc.IsEnabled = false;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            if (dgItemsb.ItemsSource != null && dgItemsb.SelectedItem != null)
            {
                int bfrom = 0;
                int bto = 0;
                short ceg = (dgItemsb.SelectedItem as BizonylatokDisplay).ev;
                int bt = (dgItemsb.SelectedItem as BizonylatokDisplay).biztipid;
                if (!string.IsNullOrEmpty(tb_bfrom.Text))
                {
                    foreach (var item in dgItemsb.ItemsSource as List<BizonylatokDisplay>)
                    {
                        if (item.bszamstr == tb_bfrom.Text.ToUpper().Trim())
                            bfrom = item.bszam;
                    }
                }
                if (!string.IsNullOrEmpty(tb_bto.Text))
                {
                    foreach (var item in dgItemsb.ItemsSource as List<BizonylatokDisplay>)
                    {
                        if (item.bszamstr == tb_bto.Text.ToUpper().Trim())
                            bto = item.bszam;
                    }
                }
                // The swap also moves an unmatched 0 into bfrom. For example, from 5 with an
                // unmatched to gives 0 and 5, which then fails the check below and shows the
                // no-selection message.
                if (bfrom > bto) 
                {
                    int seged = bto;
                    bto = bfrom;
                    bfrom = seged;
                }
                // Every number between the bounds is read in turn, including numbers the grid does
                // not show.
                if (bfrom != 0 && bto != 0)
                {
                    // A selected row whose year is 0 ends without printing and without a message.
                    if (ceg != 0)
                    {
                        // A non-zero return means the printer did not open. The code is shown, and
                        // the cursor and tab control are restored before returning.
                        int iret = BIXOLON.BXLAPI.PrinterOpen(2, "", 0, 0, 0, 0);
                        if (iret != 0)
                        {
                            MessageBox.Show("Sikertelen kapcsolódás a nyomtatóhoz [USB]" + iret.ToString());
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            tc.IsEnabled = true;
                            return;
                        }
                        // The character-set settings are applied once per open, before any text is
                        // sent.
                        BIXOLON.BXLAPI.SetCharacterSet(47);
                        BIXOLON.BXLAPI.SetInterChrSet(0);

                        using (webkalmarEntities session = new webkalmarEntities(dbclient.ConnString))
                        {
                            for (int i = bfrom; i <= bto; i++)
                            {
                                tbizadat bizadat = new tbizadat();
                                dbclient.Bizonylatkiolvas(session,ref bizadat, 0, ceg, bt, i, true, false);
                                if (bizadat.fejlec.tipus == 0)
                                {
                                    bxlprint(bizadat, session);
                                }
                            }
                        }
                        BIXOLON.BXLAPI.PrinterClose();
                    }
                }
                else
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    tc.IsEnabled = true;
                    MessageBox.Show("Nincs kiválasztva bizonylat!");
                }
            }
            tc.IsEnabled = true;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Prints one invoice as a receipt and then cuts the paper. The order is: type name, seller
        /// block, buyer block, numbers and dates, item rows, VAT summary, totals, note and footer.
        /// The partner is read again by id just before the buyer block. Every formatted row is
        /// sized by balra and jobbra to rowlen, which is 56 characters.
        /// </summary>
        private void bxlprint(tbizadat bizadat, webkalmarEntities ent)
        {
            string sor = string.Empty;
            // Sizes passed as PrintText's third argument: litsize for names and totals, normalsize
            // for most rows, and 2 for the title.
            int litsize = 18;
            int normalsize = 16;
            int alignment = 0;
            int rowlen = 56;
            string valuef = "{0:#,0.00}";
            BIXOLON.BXLAPI.PrintText(towin1251(bizadat.biztip.bt.nev) + "\n\n", 0, 2, alignment);
            BIXOLON.BXLAPI.PrintText(towin1251("Eladó") + "\n", 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText(towin1251(bizadat.regcegnev) + "\n", 0, litsize, alignment);
            // Unlike vevoszalladatok, this method always reads the huf keys for the company lines,
            // whatever devizae is.
            for (int i = 2; i <= 4; i++)
            {
                sor = strproc.FindStringParam(bizadat.cegadat, "hufsor" + i.ToString(), "");
                if (!string.IsNullOrEmpty(sor))
                {
                    BIXOLON.BXLAPI.PrintText(towin1251(sor) + "\n", 0, litsize, alignment);
                }
            }
            string bankszamla;
            if (bizadat.fizmod.fz.fiztipus > 1 && bizadat.fizmod.fz.faktorbank != null && bizadat.fizmod.fz.faktorbank.Trim() != "")
            {
                bankszamla = bizadat.fizmod.fz.faktorbank;
            }
            else
            {

                bankszamla = strproc.FindStringParam(bizadat.cegadat, "bankszam", "");
            }
            if (bankszamla != "")
            {
                // The label texts use the ny field, not this invoice's own nyelvid.
                BIXOLON.BXLAPI.PrintText(towin1251(dllparams.uszovegek.uszovegek.Szoveg(36, ny, bizadat.dlllang)+bankszamla) + "\n", 0, normalsize, alignment);
            }
            sor = strproc.FindStringParam(bizadat.cegadat, "adoszam", "");
            if (sor != "")
            {
                BIXOLON.BXLAPI.PrintText(towin1251(dllparams.uszovegek.uszovegek.Szoveg(37, ny, bizadat.dlllang) + sor) + "\n", 0, normalsize, alignment);
            }
            sor = strproc.FindStringParam(bizadat.cegadat, "unioadoszam", "");
            if (sor != "")
            {
                BIXOLON.BXLAPI.PrintText(towin1251(dllparams.uszovegek.uszovegek.Szoveg(38, ny, bizadat.dlllang) + sor) + "\n", 0, normalsize, alignment);
            }
            for (int i = 1; i <= 2; i++)
            {
                sor = strproc.FindStringParam(bizadat.cegadat, "hufegyeb" + i.ToString(), "");
                if (sor != "")
                {
                    BIXOLON.BXLAPI.PrintText(towin1251(sor) + "\n", 0, normalsize, alignment);
                }
            }
            sor = string.Empty;
            if (strproc.FindBooleanParam(bizadat.altpar, "kata", false)) // kata
            {
                sor += "Kisadózó, ";
            }
            if (strproc.FindBooleanParam(bizadat.altpar, "penzforgalmielszamolas", false))  // pénzforgalmi
            {
                sor += "Pénzforgalmi elszámolás, ";
            }
            if (sor != string.Empty)
            {
                sor = "##" + sor.Substring(0, sor.Length - 2);
                BIXOLON.BXLAPI.PrintText(towin1251(sor) + "\n", 0, normalsize, alignment);
            }
            BIXOLON.BXLAPI.PrintText("\n", 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText(towin1251("Vevő") + "\n", 0, normalsize, alignment);

            // The partner is read into bizadat.partner again, replacing what that field held.
            dbclient.Egypartnerkiolvas(ent, bizadat.fejlec.partnerid, ref bizadat.partner);
            BIXOLON.BXLAPI.PrintText(towin1251((bizadat.partner.nev1 + " " + bizadat.partner.nev2).Trim()) + "\n", 0, litsize, alignment);
            // Missing address parts become single spaces, and all parts are joined with spaces.
            // The Trim below removes spaces only at the ends, so gaps inside the address stay.
            sor = (bizadat.partner.telepules ?? " ") + " " + (bizadat.partner.utca ?? " ") + " " + (bizadat.partner.kozterjell ?? " ")
                + " " + (bizadat.partner.hazszam ?? " ") + " " + (bizadat.partner.epulet ?? " ") + " " + (bizadat.partner.lepcsohaz ?? " ")
                + " " + (bizadat.partner.emelet ?? " ") + " " + (bizadat.partner.ajto ?? " ");
            BIXOLON.BXLAPI.PrintText(towin1251(sor.Trim()) + "\n", 0, litsize, alignment);
            if (!string.IsNullOrEmpty(bizadat.partner.adoszam)) BIXOLON.BXLAPI.PrintText(towin1251("Adószám: " + bizadat.partner.adoszam.Trim()) + "\n", 0, litsize, alignment);
            if (!string.IsNullOrEmpty(bizadat.partner.euadoszam)) BIXOLON.BXLAPI.PrintText(towin1251("EU adószám: " + bizadat.partner.euadoszam.Trim()) + "\n", 0, litsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, normalsize, alignment);
            // Each two-part row puts the right-hand text at the end of the 56 columns. 'Kelt: '
            // plus a 10-character date is 16 long, so the left text is given 40 columns through
            // balra.
            sor = "S.szám: " + bizadat.fejlec.bszamstr;
            string right = "Kelt: " + bizadat.fejlec.bizkelt.ToString("yyyy.MM.dd");
            sor = sor.balra(rowlen - right.Length) + right;
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
            sor = "S.szám2: " + bizadat.fejlec.szerzszam;
            right = "Teljesítés: " + bizadat.fejlec.teljdat.ToString("yyyy.MM.dd");
            sor = sor.balra(rowlen - right.Length) + right;
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
            sor = "Fiz.mód: " + bizadat.fizmod.fz.fiznev;
            right = "Fiz.hat.: " + bizadat.fejlec.fizhat.ToString("yyyy.MM.dd");
            sor = sor.balra(rowlen - right.Length) + right;
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, normalsize, alignment);

            // 56 dashes, the same width as rowlen.
            string line = "--------------------------------------------------------";

            string header1;
            string header2;
            //          cikkszám megnevezés mmssmme egységár
            header1 = "Cikkszám Megnevezés               M. M.e.       Egységár";
            //                  áfa% nettó áfaérték bruttoérték
            header2 = "  ÁFA%           Nettó       ÁFA érték      Bruttó érték";
            // These two header rows match the two rows printed for each item below.
            BIXOLON.BXLAPI.PrintText(towin1251(header1) + "\n", 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText(towin1251(header2) + "\n", 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText(towin1251(line) + "\n", 0, normalsize, alignment);

            foreach (var rekord in bizadat.tetelek)
            {
                // First item row: code 9, name 25, quantity 2, a space, unit 5 and unit price 14,
                // which adds up to 56 columns.
                sor = rekord.termek.kid1.balra(9) + rekord.termek.nev.Trim().balra(25) + String.Format(prgvar.stringdbformat, rekord.mennyiseg).jobbra(2) + " " + rekord.kegysegadat.knev.balra(5) + String.Format(valuef, rekord.nettoeladar).jobbra(14);

                BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
                // Line values are worked out here rather than read from the invoice. For example,
                // quantity 2 at 1000 with engedmeny 0 and a 27% rate gives 2000 net and 540 VAT
                // before mker(0), so 2540 gross.
                double elotte = (rekord.mennyiseg * rekord.nettoeladar) * (1 + (rekord.engedmeny / 100));
                double afaert = (elotte * (rekord.afa / 100)).mker(0);
                double brutto = elotte + afaert;
                //              áfanév nettó áfaérték bruttoérték
                sor = "  " + String.Format(valuef, rekord.afatipadat.afatipdat.afatetnev).balra(5) + String.Format(valuef, elotte).jobbra(15) + String.Format(valuef, afaert).jobbra(16) + String.Format(valuef, brutto).jobbra(18);
                BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
            }
            BIXOLON.BXLAPI.PrintText(towin1251(line) + "\n", 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, normalsize, alignment);
            string header3;
            header3 = "Adó mértéke   ÁFA alap      ÁFA összege         Összesen";
            BIXOLON.BXLAPI.PrintText(towin1251(header3) + "\n", 0, normalsize, alignment);
            double neto = 0;
            double brutt = 0;
            double afa = 0;
            // One row per VAT breakdown entry, 14 + 14 + 11 + 17 = 56 columns. The three amounts
            // are also added up for the total row below.
            for (int x = 0; x < bizadat.afabont.Count; x++)
            {
                sor = bizadat.afabont.Afanev(x).balra(14) + String.Format(valuef, bizadat.afabont.NettoErtek(x)).balra(14) + String.Format(valuef, bizadat.afabont.AfaErtek(x)).jobbra(11) + String.Format(valuef, bizadat.afabont.BruttoErtek(x)).jobbra(17);
                BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
                neto += bizadat.afabont.NettoErtek(x);
                afa += bizadat.afabont.AfaErtek(x);
                brutt += bizadat.afabont.BruttoErtek(x);
            }
            
            BIXOLON.BXLAPI.PrintText(towin1251(line) + "\n", 0, normalsize, alignment);
            sor = "".balra(14) + String.Format(valuef, neto).balra(14) + String.Format(valuef, afa).jobbra(11) + String.Format(valuef, brutt).jobbra(17);
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, normalsize, alignment);
            // The grand total printed here is the header's bruttovegosszeg, not the sum just
            // computed, and it is sent without going through towin1251.
            BIXOLON.BXLAPI.PrintText("Összesen " + String.Format(valuef, bizadat.fejlec.bruttovegosszeg) + "\n", 0, litsize, alignment);
            // The gross total is also printed through the betusszam and filler texts from
            // uszovegek.
            sor = dllparams.uszovegek.uszovegek.betusszam(bizadat.fejlec.bruttovegosszeg) + " " + dllparams.uszovegek.uszovegek.filler(bizadat.fejlec.bruttovegosszeg);
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, litsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, litsize, alignment);
            sor = (bizadat.fejlec.megjbiz ?? string.Empty).Trim();
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 0, litsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, litsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, litsize, alignment);
            sor = "Kalmár.NET 2018 www.softhouse.example";
            BIXOLON.BXLAPI.PrintText(towin1251(sor), 1, normalsize, alignment);
            BIXOLON.BXLAPI.PrintText("\n", 0, litsize, alignment);
            BIXOLON.BXLAPI.CutPaper();
        }

        /// <summary>
        /// Lists invoices for the first tab using the type from cbBiztipII and the issue-date
        /// range, with partner id 0. The call is synchronous, and its result goes straight to the
        /// Completed handler. The guard checks the selection in cbBiztip.
        /// </summary>
        private void btszur_Click(object sender, RoutedEventArgs e)
        {
            if (cbBiztip.SelectedItem != null)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                int bti = (cbBiztipII.SelectedItem as tbiztipadat).biztipid;
                DateTime bizkezdet = Convert.ToDateTime(bizkeltf.SelectedDate);
                DateTime bizvegdat = Convert.ToDateTime(bizkeltt.SelectedDate);


                dbclient_GetAllBizonylatDatumintervallumbanCompleted(dbclient.GetAllBizonylatDatumintervallumban(bti, bizkezdet, bizvegdat, 0));
            }
        }
        /// <summary>
        /// Binds the list to dgItemsb, restores the cursor and selects the first row, so the print
        /// and export handlers have a row to read the year and type from.
        /// </summary>
        private void dbclient_GetAllBizonylatDatumintervallumbanCompleted(List<BizonylatokDisplay> Result)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
            dgItemsb.ItemsSource = Result;
            if (Result.Count() > 0)
            {
                dgItemsb.SelectedItem = Result.First();
            }
        }

        /// <summary>
        /// A double-click fills any empty range box with the clicked number, and later
        /// double-clicks on a different number set only the to box. The first double-click
        /// therefore sets both bounds to one invoice, and the next one extends the range.
        /// </summary>
        private void dgItemsb_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (string.IsNullOrEmpty(tb_bfrom.Text))
            {
                tb_bfrom.Text = (dgItemsb.SelectedItem as BizonylatokDisplay).bszamstr;
            }
            if (string.IsNullOrEmpty(tb_bto.Text))
            {
                tb_bto.Text = (dgItemsb.SelectedItem as BizonylatokDisplay).bszamstr;
            }
            if (tb_bfrom.Text != (dgItemsb.SelectedItem as BizonylatokDisplay).bszamstr)
            {
                tb_bto.Text = (dgItemsb.SelectedItem as BizonylatokDisplay).bszamstr;
            }
        }

        /// <summary>
        /// Writes the numbers of the listed invoices to XML. Each listed row is looked up by year,
        /// type and number, and rows not found are left out. An empty or unbound grid gives a file
        /// with no entries. A write failure shows the failure message instead of throwing.
        /// </summary>
        private void btexport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".xml";
            dlg.FileName = "nordvale" + (DateTime.Today.ToString("yyyyMMdd")) + ".xml";
            dlg.Filter = "Nordvale xml export (*.xml)|*.xml";

            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;

               

                List<kalmarrootBFejlec> lbf = new List<kalmarrootBFejlec>();
                using (obratia.webkalmarEntities ent = new obratia.webkalmarEntities(dbclient.ConnString))
                {
                    foreach (var item in (dgItemsb.ItemsSource as List<BizonylatokDisplay>) ?? new List<BizonylatokDisplay>())
                    {
                        arcpenz ac = ent.arcpenz.FirstOrDefault(x => x.ev == item.ev && x.biztipid == item.biztipid && x.bszam == item.bszam);
                        if (ac != null)
                            lbf.Add(new kalmarrootBFejlec() { BSorszam2 = ac.szerzszam, Bszam = ac.bszamstr });
                    }
                }
                kalmarroot kr = new kalmarroot();
                kr.BFejlec = lbf.ToArray();
                var settings = new XmlWriterSettings();
                settings.Indent = true;
                XmlSerializer serializer = new XmlSerializer(typeof(kalmarroot));
                // The XML is built in memory through StringWriterIso88592 and written to the
                // chosen file only after serialization has finished.
                using (StringWriterIso88592 utf8 = new StringWriterIso88592())
                {
                    using (XmlWriter writer = XmlWriter.Create(utf8, settings))
                    {
                        serializer.Serialize(writer, kr);
                  
                        try
                        {
                            File.WriteAllText(filename, utf8.ToString());

                            MessageBox.Show("Sikeres export!");
                        }
                        catch
                        {

                            MessageBox.Show("Sikertelen export!");
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Converts the first sheet of a chosen workbook into a posting XML file with the same path
        /// and an .xml extension. Row 1 is skipped as a header. Each later row with a value in
        /// column G becomes one invoice with one posting line, and rows without it are skipped. sor
        /// keeps the row being read so a failure message can name it.
        /// </summary>
        private void buttonmakexml_Click(object sender, RoutedEventArgs e)
        {
            int sor = 0;
            string filename = string.Empty;
            string newfile =  string.Empty;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".xlsx";
            dlg.Filter = "Excel fájl (.xlsx)|*.xlsx;*.xls";

            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                filename = dlg.FileName;
                PostalCodeDirectory i = new PostalCodeDirectory();
                Workbook wb = new Workbook();
                UpdateProgressBarDelegate updPbDelegate = new UpdateProgressBarDelegate(pbStatus.SetValue);

                if (File.Exists(filename))
                {
                    obratia.TWin32Felad win32fel;
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // Here the whole control is disabled, not only the tab control.
                        this.IsEnabled = false;
                        wb.LoadFromFile(filename);
                        Worksheet ss = wb.Worksheets[0];
                        // LastRow sets both the end of the loop and the progress maximum, so the
                        // header row still counts toward the maximum.
                        int icntbiz = ss.LastRow;
                        pbStatus.Visibility = Visibility.Visible;
                        pbStatus.Minimum = 0;
                        pbStatus.Maximum = icntbiz;
                        pbStatus.Value = 0;
                        pbStatus.UpdateLayout();
                        newfile = Path.ChangeExtension(filename, ".xml");
                        win32fel = new obratia.TWin32Felad(newfile, Cegnev, true);
                        using (obratia.webkalmarEntities session2 = new obratia.webkalmarEntities(dbclient.ConnString))
                        {
                            // Every row uses the first VAT type found whose rate is 27.
                            afatip aft = session2.afatip.FirstOrDefault(x => x.afa == 27); 
                            for (int i2 = 2; i2 <= icntbiz; i2++)
                            {
                                sor = i2;
                                // Value2 of an empty cell can be null, in which case the row is
                                // skipped.
                                string sztring = Convert.ToString(ss.Range[i2, ToOneBasedIndex("G")].Value2);
                                if (!string.IsNullOrEmpty(sztring))
                                {
                                    string ox = ss.Range[i2, ToOneBasedIndex("G")].Value2.ToString().Replace('.', ',').Replace(" ", string.Empty);
                                    double nj = Convert.ToDouble(ox);
                                    // With a net of 1000 at rate 27, the VAT is 270 after mker(0)
                                    // and the gross is 1270.
                                    double afak = (nj * ((double)aft.afa / 100)).mker(0);
                                    double bruttoegy = nj + afak;


                                    obratia.TBizKontirozas kizaras = new obratia.TBizKontirozas();
                                    kizaras.Init();
                                    // A single posting line on the fixed accounts 311, 91 and 467
                                    // carries the gross, net and VAT. Each line in kizaras.atl is
                                    // written below as one record.
                                    kizaras.Add("311", "91", "467", "", bruttoegy, nj, afak, 0, (double)aft.afa, "", 0, aft.afatipid, aft.afabiznev, 0, "");

                                    obratia.tbizadat uj = new obratia.tbizadat();
                                    uj.fejlec.bszamstr = ss.Range[i2, ToOneBasedIndex("E")].Value2.ToString();
                                    // Column A holds the issue date and column B the fulfilment
                                    // date. The payment deadline is set to the issue date, and the
                                    // VAT date to the fulfilment date.
                                    uj.fejlec.bizkelt = Convert.ToDateTime(ss.Range[i2, ToOneBasedIndex("A")].Value2.ToString());
                                    uj.fejlec.teljdat = Convert.ToDateTime(ss.Range[i2, ToOneBasedIndex("B")].Value2.ToString());
                                    uj.fejlec.afateljdat = uj.fejlec.teljdat;
                                    uj.fejlec.fizhat = uj.fejlec.bizkelt;
                                    uj.fejlec.nettovegosszeg = nj;
                                    uj.fejlec.bruttovegosszeg = bruttoegy;
                                    uj.fejlec.devizae = 0;
                                    // The name, postal code and street come from columns I, J and
                                    // K. The settlement is whatever i.keres returns for the postal
                                    // code, and the country is fixed.
                                    uj.partner.nev1 = ss.Range[i2, ToOneBasedIndex("I")].Value2.ToString().SafeSubstring(0, 40) ?? string.Empty;
                                    uj.partner.nev2 = string.Empty;
                                    uj.partner.irsz = ss.Range[i2, ToOneBasedIndex("J")].Value2.ToString().SafeSubstring(0, 8) ?? string.Empty;
                                    uj.partner.orszag = "Magyarország";
                                    uj.partner.telepules = i.keres(uj.partner.irsz);
                                    uj.partner.utca = ss.Range[i2, ToOneBasedIndex("K")].Value2.ToString().SafeSubstring(0, 30) ?? string.Empty;
                                    uj.partner.adoszam = String.Empty;
                                    uj.partner.euadoszam = String.Empty;
                                    uj.partner.bankszam = String.Empty;
                                    uj.fejlec.telephelyid = 0;
                                    // Every row is booked against partner id 1 with telephelyid 0,
                                    // so the address below always comes from the partner branch.
                                    uj.fejlec.partnerid = 1;

                                    // The invoice header is written once, and then one record per
                                    // posting line is added through xmladd.
                                    win32fel.xmlbizonylat(uj, 1);
                                    foreach (var item in kizaras.atl)
                                    {
                                        win32fel.a.tip = 3;
                                        win32fel.a.S85 = uj.fejlec.fizhat;
                                        win32fel.a.S25 = item.T ;
                                        win32fel.a.S27 = item.K;
                                        win32fel.a.S20 = "K";
                                        win32fel.a.S30 = item.A;
                                        win32fel.a.S45 = item.megj;
                                        win32fel.a.S05 = Convert.ToInt16(uj.fejlec.bizkelt.Month);
                                        win32fel.a.S10 = Convert.ToInt16(uj.fejlec.bizkelt.Day);
                                        win32fel.a.Afadat = uj.fejlec.afateljdat;
                                        win32fel.a.S35 = uj.fejlec.bszamstr;
                                        string parts;
                                        string cimadat;
                                        // The partner field is a fixed-width join: name 30, tax
                                        // number 20, bank account 24, postal code 8, settlement
                                        // 30, address 30 and country 20, with single spaces
                                        // between them. The EU tax number, 20 wide, is appended
                                        // below.
                                        parts = (uj.partner.nev1.Trim() + " " + uj.partner.nev2.Trim()).balra(30) + " " + uj.partner.adoszam.balra(20) + " " + uj.partner.bankszam.balra(24) + " ";
                                        cimadat = string.Empty;
                                        if (uj.fejlec.telephelyid == 0)
                                        {
                                            parts += (uj.partner.irsz).balra(8) + " " + (uj.partner.telepules).balra(30) + " ";
                                            if (!string.IsNullOrEmpty(uj.partner.utca)) cimadat += uj.partner.utca;
                                            if (!string.IsNullOrEmpty(uj.partner.kozterjell)) cimadat += " " + uj.partner.kozterjell; ;
                                            if (!string.IsNullOrEmpty(uj.partner.hazszam)) cimadat += " " + uj.partner.hazszam; ;
                                            if (!string.IsNullOrEmpty(uj.partner.epulet)) cimadat += " " + uj.partner.epulet; ;
                                            if (!string.IsNullOrEmpty(uj.partner.lepcsohaz)) cimadat += " " + uj.partner.lepcsohaz; ;
                                            if (!string.IsNullOrEmpty(uj.partner.emelet)) cimadat += " " + uj.partner.emelet; ;
                                            if (!string.IsNullOrEmpty(uj.partner.ajto)) cimadat += " " + uj.partner.ajto;
                                            parts += (cimadat).balra(30) + " " + uj.partner.orszag.balra(20);
                                        }
                                        else
                                        {
                                            parts += (uj.telephely.irsz).balra(8) + " " + (uj.telephely.telepules).balra(30) + " ";
                                            cimadat = "";
                                            if (!string.IsNullOrEmpty(uj.telephely.utca)) cimadat += uj.telephely.utca;
                                            if (!string.IsNullOrEmpty(uj.telephely.kozterjell)) cimadat += " " + uj.telephely.kozterjell; ;
                                            if (!string.IsNullOrEmpty(uj.telephely.hazszam)) cimadat += " " + uj.telephely.hazszam; ;
                                            if (!string.IsNullOrEmpty(uj.telephely.epulet)) cimadat += " " + uj.telephely.epulet; ;
                                            if (!string.IsNullOrEmpty(uj.telephely.lepcsohaz)) cimadat += " " + uj.telephely.lepcsohaz; ;
                                            if (!string.IsNullOrEmpty(uj.telephely.emelet)) cimadat += " " + uj.telephely.emelet; ;
                                            if (!string.IsNullOrEmpty(uj.telephely.ajto)) cimadat += " " + uj.telephely.ajto;
                                            parts += (cimadat).balra(30) + " " + uj.telephely.orszag.balra(20);
                                        }
                                        win32fel.a.S75 = parts + " " + uj.partner.euadoszam.balra(20);
                                        win32fel.a.S60 = item.hufb;
                                        win32fel.a.S55 = item.afakulcs;
                                        win32fel.a.afatipid = item.afatipid;
                                        win32fel.a.afanev = item.afanev;
                                        win32fel.a.S65 = item.hufn;
                                        win32fel.a.S70 = item.hufa;
                                        win32fel.a.Devtip = item.dev;
                                        win32fel.a.Devbank = "";
                                        // The rate-kind letter is set only when the posting line
                                        // has a currency. arftip 0, 1 and 2 give K, E and V.
                                        if (!string.IsNullOrEmpty(item.dev))
                                        {
                                            switch (uj.fejlec.arftip)
                                            {
                                                case 0:
                                                    win32fel.a.Devarf = "K";
                                                    break;
                                                case 1:
                                                    win32fel.a.Devarf = "E";
                                                    break;
                                                case 2:
                                                    win32fel.a.Devarf = "V";
                                                    break;
                                            }
                                        }
                                        win32fel.a.Arfolyam = item.arfolyam;
                                        win32fel.a.Devertek = item.devb;
                                        win32fel.a.Devnetto = item.devn;
                                        win32fel.a.Devafa = item.devafa;
                                        win32fel.a.afakod = "25";
                                        win32fel.xmladd(uj);
                                    }
                                }
                                // Progress advances for every row, including skipped ones.
                                pbStatus.Value++;
                                this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new Object[] { ProgressBar.ValueProperty, pbStatus.Value });

                            }
                        }
                        // Save is reached only when every row was read without an exception. An
                        // exception jumps to the message, which shows the row number, and Save is
                        // skipped.
                        win32fel.Save();
                    } 
                        catch (Exception ex)
                        {
                            MessageBox.Show("Végzetes hiba! Sor: " + sor.ToString() + Environment.NewLine + ex.Message);
                        }
                }
                // These lines run after success or failure, and the workbook is disposed last.
                this.IsEnabled = true;
                pbStatus.Visibility = Visibility.Hidden;
                Mouse.OverrideCursor = null;

                wb.Dispose();
            }
        }

        /// <summary>
        /// Lists invoices for the second tab using the type from cbBiztipIII, the second pair of
        /// date pickers and the partner last picked in partneridx. The number box and the
        /// customer-number box then narrow the list by case-sensitive substring match. The second
        /// box is matched against the invoice note, megjbiz, and a null note never matches.
        /// </summary>
        private void btszurII_Click(object sender, RoutedEventArgs e)
        {
            if (cbBiztip.SelectedItem != null)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                int bti = (cbBiztipIII.SelectedItem as tbiztipadat).biztipid;
                DateTime bizkezdet = Convert.ToDateTime(bizkeltf2.SelectedDate);
                DateTime bizvegdat = Convert.ToDateTime(bizkeltt2.SelectedDate);
                int pid = partneridx.LastPartner;

                List<BizonylatokDisplay> ltb = dbclient.GetAllBizonylatDatumintervallumban(bti, bizkezdet, bizvegdat, pid);
                if (!string.IsNullOrWhiteSpace(szamlaszam.Text))
                {
                    ltb = ltb.Where(x => x.bszamstr.Contains(szamlaszam.Text)).ToList();  
                }
                if (!string.IsNullOrWhiteSpace(ugyfelszam.Text))
                {
                    ltb = ltb.Where(x => x.megjbiz != null && x.megjbiz.Contains(ugyfelszam.Text)).ToList();
                }
                System.Windows.Input.Mouse.OverrideCursor = null;
                dgItemsbII.ItemsSource = ltb;
                if (ltb.Count() > 0)
                {
                    dgItemsbII.SelectedItem = ltb.First();
                }
            }

        }

        /// <summary>
        /// Prints the selected invoice as many times as the copies box says. A value that is not a
        /// number shows a message, and a value of 0 or less prints nothing. Unlike the range print, type 1
        /// invoices are printed here as well.
        /// </summary>
        private void btprintcsII_Click(object sender, RoutedEventArgs e)
        {
            if (dgItemsbII.SelectedItem != null)
            {
                int meret;
                if (!int.TryParse(peldany.Text.Trim(), out meret))
                {
                    MessageBox.Show("Hibás példányszám!");
                    return;
                }
                int iret = BIXOLON.BXLAPI.PrinterOpen(2, "", 0, 0, 0, 0);
                if (iret != 0)
                {
                    MessageBox.Show("Sikertelen kapcsolódás a nyomtatóhoz [USB]" + iret.ToString());
                    
                    return;
                }
                BIXOLON.BXLAPI.SetCharacterSet(47);
                BIXOLON.BXLAPI.SetInterChrSet(0);

                using (webkalmarEntities session = new webkalmarEntities(dbclient.ConnString))
                {
                    tbizadat bizadat = new tbizadat();
                    short ceg = (dgItemsbII.SelectedItem as BizonylatokDisplay).ev;
                    int bt = (dgItemsbII.SelectedItem as BizonylatokDisplay).biztipid;
                    int bsz = (dgItemsbII.SelectedItem as BizonylatokDisplay).bszam;
                    // The invoice is read once, and the same object is printed meret times.
                    dbclient.Bizonylatkiolvas(session, ref bizadat, 0, ceg, bt, bsz, true, false);
                    for (int i = 1; i <= meret; i++)
                    {
                        bxlprint(bizadat, session);
                    }
                }
                BIXOLON.BXLAPI.PrinterClose();
            }


        }

        /// <summary>
        /// Works like btprintcs_Click, but over the second grid and its own range boxes, and every
        /// invoice in the range is printed whatever its tipus.
        /// </summary>
        private void btprintcs2_Click(object sender, RoutedEventArgs e)
        {
            tc.IsEnabled = false;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            if (dgItemsbII.ItemsSource != null && dgItemsbII.SelectedItem != null)
            {
                int bfrom = 0;
                int bto = 0;
                short ceg = (dgItemsbII.SelectedItem as BizonylatokDisplay).ev;
                int bt = (dgItemsbII.SelectedItem as BizonylatokDisplay).biztipid;
                if (!string.IsNullOrEmpty(tb_bfrom2.Text))
                {
                    foreach (var item in dgItemsbII.ItemsSource as List<BizonylatokDisplay>)
                    {
                        if (item.bszamstr == tb_bfrom2.Text.ToUpper().Trim())
                            bfrom = item.bszam;
                    }
                }
                if (!string.IsNullOrEmpty(tb_bto2.Text))
                {
                    foreach (var item in dgItemsbII.ItemsSource as List<BizonylatokDisplay>)
                    {
                        if (item.bszamstr == tb_bto2.Text.ToUpper().Trim())
                            bto = item.bszam;
                    }
                }
                if (bfrom > bto)
                {
                    int seged = bto;
                    bto = bfrom;
                    bfrom = seged;
                }
                if (bfrom != 0 && bto != 0)
                {
                    if (ceg != 0)
                    {
                        int iret = BIXOLON.BXLAPI.PrinterOpen(2, "", 0, 0, 0, 0);
                        if (iret != 0)
                        {
                            MessageBox.Show("Sikertelen kapcsolódás a nyomtatóhoz [USB]" + iret.ToString());
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            tc.IsEnabled = true;
                            return;
                        }
                        BIXOLON.BXLAPI.SetCharacterSet(47);
                        BIXOLON.BXLAPI.SetInterChrSet(0);

                        using (webkalmarEntities session = new webkalmarEntities(dbclient.ConnString))
                        {
                            for (int i = bfrom; i <= bto; i++)
                            {
                                tbizadat bizadat = new tbizadat();
                                dbclient.Bizonylatkiolvas(session, ref bizadat, 0, ceg, bt, i, true, false);
                                bxlprint(bizadat, session);
                            }
                        }
                        BIXOLON.BXLAPI.PrinterClose();
                    }
                }
                else
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    tc.IsEnabled = true;
                    MessageBox.Show("Nincs kiválasztva bizonylat!");
                }
            }
            tc.IsEnabled = true;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Follows the same range-picking rule as dgItemsb_MouseDoubleClick, for the second grid's
        /// range boxes.
        /// </summary>
        private void dgItemsbII_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (string.IsNullOrEmpty(tb_bfrom2.Text))
            {
                tb_bfrom2.Text = (dgItemsbII.SelectedItem as BizonylatokDisplay).bszamstr;
            }
            if (string.IsNullOrEmpty(tb_bto2.Text))
            {
                tb_bto2.Text = (dgItemsbII.SelectedItem as BizonylatokDisplay).bszamstr;
            }
            if (tb_bfrom2.Text != (dgItemsbII.SelectedItem as BizonylatokDisplay).bszamstr)
            {
                tb_bto2.Text = (dgItemsbII.SelectedItem as BizonylatokDisplay).bszamstr;
            }
        }

        /// <summary>
        /// Exports posting records as XML for stored invoices of type 1 with payment mode 4 or 5
        /// whose issue date lies between the two pickers, both ends included. Each invoice gives
        /// one record with its partner's name, tax numbers, bank account and address. The header
        /// fields are fixed values. Any exception shows the failure message, and no success is
        /// reported.
        /// </summary>
        private void btfelad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = ".xml";
                dlg.FileName = "felad" + (DateTime.Today.ToString("_yyyy_MM_dd")) + ".xml";
                dlg.Filter = "xml fájlok (*.xml)|*.xml";
                Nullable<bool> result = dlg.ShowDialog();
                if (result == true)
                {
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    konyveles felado = new konyveles();
                    felado.cegnev = "Nordvale Kft";
                    felado.feladdatum = DateTime.Today.ToString("yyyy.MM.dd");
                    felado.feladido = DateTime.Now.ToString("HH:mm:ss");
                    felado.program = "Egészségkonyha Rendelés program";
                    felado.verzio = "13.6";
                    felado.UserName = "Minta Felhasználó";
                    List<konyvelesBizonylat> bizonylatrekordok = new List<konyvelesBizonylat>();
                    DateTime d0 = Convert.ToDateTime(bizkeltfv.SelectedDate);
                    DateTime d1 = Convert.ToDateTime(bizkelttv.SelectedDate);
                    using (webkalmarEntities ent = new webkalmarEntities(dbclient.ConnString))
                    {
                        // The filter is an IQueryable, so it runs in the database when the foreach
                        // enumerates it. The partner is then looked up once per invoice inside
                        // that loop.
                        IQueryable<arcpenz> aipenz = ent.arcpenz.Where(x=> x.bizkelt>=d0 && x.bizkelt<=d1 && x.biztipid==1 && (x.fizmodid==4 || x.fizmodid ==5));
                        foreach (var item in aipenz)
                        {
                            konyvelesBizonylat bizonylat = new konyvelesBizonylat();
                            bizonylat.bizonylatszam = item.bszamstr;
                            // Missing totals become 0 through GetValueOrDefault.
                            bizonylat.bizonylat_brutto = item.bruttovegosszeg.GetValueOrDefault(); 
                            bizonylat.bizonylat_netto = item.nettovegosszeg.GetValueOrDefault();
                            // A null date reaches Convert.ToDateTime as a null object, gives
                            // DateTime.MinValue and is written in that form.
                            bizonylat.esedekesseg_dat = Convert.ToDateTime(item.fizhat).ToString("yyyy.MM.dd");
                            bizonylat.BookingDate = Convert.ToDateTime(item.teljdat).ToString("yyyy.MM.dd");
                            bizonylat.teljesites_dat = Convert.ToDateTime(item.teljdat).ToString("yyyy.MM.dd");
                            bizonylat.partneradat = new konyvelesBizonylatPartneradat();
                            partner par = ent.partner.FirstOrDefault(x => x.partnerid == item.partnerid);
                            // An invoice without a matching partner is still exported, but with
                            // empty partner data and no posting block.
                            if (par != null)
                            {
                                bizonylat.partneradat.Name = par.nev1;
                                bizonylat.partneradat.SecondaryName = par.nev2;
                                bizonylat.partneradat.adoszam = par.adoszam;
                                bizonylat.partneradat.EuTaxNumber = par.euadoszam;
                                bizonylat.partneradat.BankAccountNumber = par.bankszam;
                                bizonylat.partneradat.Address = new konyvelesBizonylatPartneradatCim();
                                bizonylat.partneradat.Address.Door = par.ajto;
                                bizonylat.partneradat.Address.emelet = par.emelet;
                                bizonylat.partneradat.Address.epulet = par.epulet;
                                bizonylat.partneradat.Address.HouseNumber = par.hazszam;
                                bizonylat.partneradat.Address.PostalCode = par.irsz;
                                bizonylat.partneradat.Address.StreetType = par.kozterjell;
                                bizonylat.partneradat.Address.StreetName = par.utca;
                                bizonylat.partneradat.Address.Staircase = par.lepcsohaz;
                                bizonylat.partneradat.Address.orszag = par.orszag;
                                bizonylat.partneradat.Address.telepules = par.telepules;
                                bizonylat.kontirozasok = new konyvelesBizonylatKontirozasok();
                                bizonylat.kontirozasok.kontirozas = new konyvelesBizonylatKontirozasokKontirozas();
                                bizonylat.kontirozasok.kontirozas.afaanalitikaba = "N";
                                bizonylat.kontirozasok.kontirozas.konyveles_tipusa = 5;
                                // The debit account is 38901 for payment mode 4 and 38911 for mode
                                // 5. The credit account is 311, and the amount is the gross total.
                                bizonylat.kontirozasok.kontirozas.tartozik = item.fizmodid == 4 ? "38901" : "38911";
                                bizonylat.kontirozasok.kontirozas.kovetel = "311";
                                bizonylat.kontirozasok.kontirozas.hiv_jellege = "PB";
                                bizonylat.kontirozasok.kontirozas.ReferenceNumber = item.bszamstr;
                                bizonylat.kontirozasok.kontirozas.brutto = item.bruttovegosszeg.GetValueOrDefault();

                            }
                            bizonylatrekordok.Add(bizonylat);
                        }
                    }
                    felado.bizonylat = bizonylatrekordok.ToArray();
                    var settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlSerializer serializer = new XmlSerializer(typeof(konyveles));
                    string returnString = string.Empty;
                    using (StringWriterUtf8 utf8 = new StringWriterUtf8())
                    {
                        using (XmlWriter writer = XmlWriter.Create(utf8, settings))
                        {
                            serializer.Serialize(writer, felado);
                            returnString =  utf8.ToString();
                        }
                    }
                    // The serializer's xsi and xsd namespace declarations are removed by an exact
                    // text match, so they must appear in exactly this form to be removed.
                    returnString = returnString.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
                    // WriteAllText overwrites any existing file with the chosen name.
                    File.WriteAllText(dlg.FileName, returnString);
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    MessageBox.Show("A feladás sikeres!");
                }
            }
            catch 
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                MessageBox.Show("A feladás sikertelen!");
            }

        }

    }
}

namespace fenrador
{
    /// <summary>
    /// Contract between the host and the plugin: the Get methods return the identity, captions and
    /// size, and the Set methods pass session values in. BizonylatTarolasUtanFuttatottProc takes an
    /// invoice by ref and returns a bool.
    /// </summary>
    interface PluginInterface
    {
        String GetDescription();
        void SetConnectionString(String ConnectionString);
        double GetWidth();
        double GetHeight();
        String GetMenuName();
        String GetTitleText();
        String GetGUID();
        void SetUserid(int Userid);
        void SetIsDemo(Boolean IsDemo);
        void SetCegnev(String Cegnev);
        void SetListarakerulocegnev(String Listarakerulocegnev);
        void SetCegadat(cegadat cg);
        Boolean BizonylatTarolasUtanFuttatottProc(ref tbizadat badat);
    }
}
