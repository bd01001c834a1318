/*
 * Provides a plugin panel for maintaining kvtdtorzs master records, the kvtdcikk links that tie
 * those records to termek products with a quantity, and a tax identifier kept inside each
 * partner's param string, plus a PDF list built from these tables. The host must hand over the
 * connection string, user and company data through the Set methods before the control loads,
 * because the Loaded handler and every edit handler open their own webkalmarEntities context from
 * ConnectionString. Each edit handler saves through a short-lived context, stores the key of the
 * touched row in a field and calls the matching load method. That load method rebuilds the grid's
 * list and reselects that row, or falls back to the first row. The add and modify handlers catch
 * any failure and show one generic error box; the delete handlers have no catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using obratia;
using fenrador.Properties;
using obratiacommon;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ProductPlugin;

namespace fenrador
{
    public partial class fenrador : PluginInterface
    {        
        /// <summary>
        /// Identity and caption strings for the host, set in the constructor and returned unchanged
        /// by GetGUID, GetTitleText, GetDescription and GetMenuName.
        /// </summary>
        public string GUID;
        public string TitleText;
        public string Description;
        public string MenuName;

        /// <summary>
        /// Used only to build the per-user PDF file name in Lista; it stays 0 until the host calls
        /// SetUserid or sets Userid.
        /// </summary>
        private int userid;
        private bool isDemo;
        private bool regisztralt;
        private Int16 aktidoszak_id;
        string cegnev;
        string listarakerulocegnev;
        private string connectionString;
        cegadat cegadatok;
        /// <summary>
        /// Id that torzsadatolt tries to reselect after a reload: set to the saved row's id after
        /// an add or modify, and to 0 after a delete.
        /// </summary>
        private int aktkvtdtorzsid;
        /// <summary>
        /// Product id that torzsadatoltcikk tries to reselect; it is 0 from the constructor.
        /// </summary>
        private int akcikkid;
        /// <summary>
        /// Master code that torzsadatoltcikkkvtd tries to reselect in the link grid; it is set
        /// after a link add or modify and emptied after a link delete.
        /// </summary>
        private string aktkvtdtorzskod;

        /// <summary>
        /// These properties and the Set methods below write the same backing fields, so the host
        /// may use either path.
        /// </summary>
        public int Userid { get { return userid; } set { userid = value; } }
        public bool IsDemo { get { return isDemo; } set { isDemo = value; } }
        public bool Regisztralt { get { return regisztralt; } set { regisztralt = value; } }
        public Int16 Aktidoszak_id { get { return aktidoszak_id; } set { aktidoszak_id = value; } }
        public string Cegnev { get { return cegnev; } set { cegnev = value; } }
        public string Listarakerulocegnev { get { return listarakerulocegnev; } set { listarakerulocegnev = value; } }
        public string ConnectionString { get { return connectionString; } set { connectionString = value; } }
        public cegadat Cegadatok { get { return cegadatok; } set { cegadatok = value; } }

        public string GetDescription()
        {
            return Description;
        }
               
        /// <summary>
        /// Must run before the control's Loaded event, since fenrador_Loaded opens its context with
        /// this string.
        /// </summary>
        public void SetConnectionString(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Width and Height come from the control itself, so the host gets the size the layout
        /// currently reports.
        /// </summary>
        public double GetWidth()
        {
            return Width;
        }

        public double GetHeight()
        {
            return Height;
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
        /// <summary>
        /// Writes the field directly rather than going through the Userid property; the effect is
        /// the same.
        /// </summary>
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
        /// Returns true without reading or changing badat.
        /// </summary>
        public bool BizonylatTarolasUtanFuttatottProc(ref tbizadat badat)
        {
            return true;
        }

        /// <summary>
        /// Runs SQL scripts stored in the plugin's resources against the server named by
        /// ConnectionString, through an SMO Server wrapped around the connection.
        /// </summary>
        public void DatabaseUpdate(string ConnectionString)
        {
            // The wait cursor is reset after the try block on both the success and the failure
            // path, because the empty catch lets control fall through to the reset line.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                string sqlcommand = string.Empty;
                Microsoft.Data.SqlClient.SqlConnection conn = new Microsoft.Data.SqlClient.SqlConnection(ConnectionString);
                Server svr = new Server(new ServerConnection(conn));
                // The bound of 1 runs only the resource named Connectionextra1; raising the bound
                // runs Connectionextra2 and later names in ascending order.
                for (int i = 1; i <= 1; i++)
                {
                    sqlcommand = Properties.Resources.ResourceManager.GetString("Connectionextra" + i.ToString());
                    svr.ConnectionContext.ExecuteNonQuery(sqlcommand);
                }
                // Reached only when every script succeeded; any exception jumps to the empty
                // catch, so a failed script gives the user no message.
                svr.ConnectionContext.Disconnect();
            }
            catch
            { }
            Mouse.OverrideCursor = null;
        }

        public fenrador()
        {
            // All fields get their starting values before InitializeComponent, so no XAML event
            // fired during initialization sees them unset.
            GUID = "c8987632-5ca2-4ee3-831c-db2beda73433";
            TitleText = "Készlethez köt. törzsek";
            Description = "Készlethez köt. törzsek";
            MenuName = "Készlethez köt. törzsek";
            userid = 0;
            isDemo = true;
            regisztralt = false;
            aktidoszak_id = 0;
            cegnev = "Norrolio Kft.";
            listarakerulocegnev = string.Empty;
            connectionString = string.Empty;
            cegadatok = new cegadat();
            aktkvtdtorzsid = 0;
            akcikkid = 0;
            aktkvtdtorzskod = string.Empty;

            InitializeComponent();

            // When prgvar.verdate is earlier than the cutoff, the status line turns red and the
            // tab control is hidden. The Loaded handler is then never attached, so no grid is
            // filled and no database call is made.
            if (prgvar.verdate < new DateTime(2015, 8, 1))
            {
                StatusText.Foreground = Brushes.Red;
                StatusText.Text = "Már nem a legfrissebb verzió!";
                MainTabControl.Visibility = Visibility.Collapsed;
            }
            else
                this.Loaded += fenrador_Loaded;
        }

        /// <summary>
        /// Fills the master, product and partner grids from one shared context, then presets the
        /// list period to the current calendar month.
        /// </summary>
        void fenrador_Loaded(object sender, RoutedEventArgs e)
        {
            using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
            {
                torzsadatolt(ent);
                torzsadatoltcikk(ent);
                torzsadatoltpartner(ent);
            }

            // d1 is the first day of the current month, moved one month forward and then one day
            // back. In a 30-day month this gives day 30, and in a 31-day month day 31.
            DateTime d0, d1;
            d0 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            d1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            d1 = d1.AddMonths(1);
            d1 = d1.AddDays(-1);

            // DisplayDate, SelectedDate and Text are all set. btnLista_Click reads only
            // SelectedDate and uses today if a picker has been cleared.
            Datumtol.DisplayDate = d0;
            Datumtol.SelectedDate = d0;
            Datumtol.Text = d0.ToString("yyyy.MM.dd");
            Datumig.DisplayDate = d1;
            Datumig.SelectedDate = d1;
            Datumig.Text = d1.ToString("yyyy.MM.dd");

        }

        //kvtdtorzs feltöltés
        private void torzsadatolt(webkalmarEntities ent)
        {
            // Rebuilds the master grid from every kvtdtorzs row, ordered by code, copying each
            // entity into a ProductDisplay.
            dgItems.ItemsSource = null;


            List<ProductDisplay> ki = new List<ProductDisplay>();

            var Items = ent.kvtdtorzs.OrderBy(r => r.kvtdtorzskod).ToList();
            foreach (var item in Items)
            {
                ProductDisplay e = new ProductDisplay();
                e.kvtdtorzsegysegar = item.kvtdtorzsegysegar;
                e.kvtdtorzsid = item.kvtdtorzsid;
                e.kvtdtorzskervkezd = item.kvtdtorzskervkezd;
                e.kvtdtorzskod = item.kvtdtorzskod;
                e.kvtdtorzsmegyseg = item.kvtdtorzsmegyseg;
                e.kvtdtorzsnev = item.kvtdtorzsnev;
                e.kvtdtorzstipus = item.kvtdtorzstipus;
                ki.Add(e);
            }
            dgItems.ItemsSource = ki;

            // When the list is not empty, the row whose id equals aktkvtdtorzsid is selected; if
            // none matches, the first row is selected. In both cases the grid is scrolled so the
            // selection is visible.
            if ((dgItems.ItemsSource as List<ProductDisplay>).Count > 0)
            {
                ProductDisplay akti = (dgItems.ItemsSource as List<ProductDisplay>).FirstOrDefault(x => x.kvtdtorzsid == aktkvtdtorzsid);

                if (akti != null)
                {
                    dgItems.SelectedItem = akti;
                    dgItems.UpdateLayout();
                    // ScrollIntoView uses Columns[0], so the grid needs at least one column or the
                    // index throws.
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }

                else
                {
                    dgItems.SelectedIndex = 0;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }

            // Focus goes to the master grid every time, including the initial load.
            dgItems.Focus();
        }

        //kvtdtorzs Új
        private void btn_ftipuj_Click(object sender, RoutedEventArgs e)
        {
            // Opens the entry dialog prefilled with the unit "db" and today's date. A record is
            // written only when the dialog closes with a true result.
            ProductEntryPopup ablak = new ProductEntryPopup();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = ("Törzsadatok Felvitele");
            ablak.tb_menny.Text = ("db");
            ablak.dp_devdat.SelectedDate = DateTime.Today;
            ablak.ShowDialog();

            if (ablak.DialogResult == true)
            {
                try
                {
                    using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                    {
                        ProductMaster tp = new ProductMaster();
                        // The price control's value is converted to decimal. A conversion failure
                        // or a failed save falls into the catch below and shows the generic
                        // message.
                        tp.kvtdtorzsegysegar = Convert.ToDecimal(ablak.PriceTextBox.Value);
                        tp.kvtdtorzskervkezd = ablak.dp_devdat.SelectedDate ?? DateTime.Today;
                        tp.kvtdtorzskod = ablak.CodeTextBox.Text;
                        tp.kvtdtorzsmegyseg = ablak.tb_menny.Text;
                        tp.kvtdtorzsnev = ablak.NameTextBox.Text;
                        // A checked FirstOption is stored as type 0; anything else, including an
                        // unset check box, is stored as 1.
                        tp.kvtdtorzstipus = (ablak.FirstOption.IsChecked == true) ? (Int16)0 : (Int16)1; 
                        ent.kvtdtorzs.Add(tp);
                        ent.SaveChanges();
                        // The new row's id is read after SaveChanges so that the reload through
                        // the same context selects that row.
                        aktkvtdtorzsid = tp.kvtdtorzsid;
                        torzsadatolt(ent);
                    }
                }
                catch
                {
                    MessageBox.Show(Application.Current.MainWindow, "Hibás adatok!", "Üzenet", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        //kvtdtorzs módosít
        private void btn_ftipmodi_Click(object sender, RoutedEventArgs e)
        {
            var akt = dgItems.SelectedItem as ProductMaster;
            // Nothing happens unless the selected master-grid item is a ProductMaster.
            if (akt == null) return;

            ProductEntryPopup ablak = new ProductEntryPopup();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = ("Törzsadatok Módosítása");
            ablak.tb_menny.Text = akt.kvtdtorzsmegyseg;
            ablak.dp_devdat.SelectedDate = akt.kvtdtorzskervkezd;
            ablak.PriceTextBox.Value = Convert.ToDouble(akt.kvtdtorzsegysegar);
            ablak.CodeTextBox.Text = akt.kvtdtorzskod;
            ablak.NameTextBox.Text = akt.kvtdtorzsnev;
            // Type 0 checks FirstOption, which is the reverse of the mapping used when saving, so
            // an unchanged dialog writes the same type back.
            ablak.FirstOption.IsChecked = (akt.kvtdtorzstipus == 0) ? true : false;
            ablak.ShowDialog();

            if (ablak.DialogResult == true)
            {
                try
                {
                    using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                    {
                        // The record is fetched again by id in a fresh context, and all six
                        // editable fields are overwritten from the dialog values.
                        ProductMaster tp = ent.kvtdtorzs.FirstOrDefault(x => x.kvtdtorzsid == akt.kvtdtorzsid);
                        ent.kvtdtorzs.Attach(tp);
                        tp.kvtdtorzsegysegar = Convert.ToDecimal(ablak.PriceTextBox.Value);
                        tp.kvtdtorzskervkezd = ablak.dp_devdat.SelectedDate ?? DateTime.Today;
                        tp.kvtdtorzskod = ablak.CodeTextBox.Text;
                        tp.kvtdtorzsmegyseg = ablak.tb_menny.Text;
                        tp.kvtdtorzsnev = ablak.NameTextBox.Text;
                        tp.kvtdtorzstipus = (ablak.FirstOption.IsChecked == true) ? (Int16)0 : (Int16)1; 
                        ent.SaveChanges();
                        aktkvtdtorzsid = akt.kvtdtorzsid;
                        torzsadatolt(ent);
                    }
                }
                catch
                {
                    MessageBox.Show(Application.Current.MainWindow, "Hibás adatok!", "Üzenet", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        //kvtdtorzs töröl
        private void btn_ftipdel_Click(object sender, RoutedEventArgs e)
        {
            var akt = dgItems.SelectedItem as ProductMaster;
            if (akt == null) return;

            // Only the OK button deletes. Because this path has no catch, a failed delete or save
            // is not turned into a message here.
            if (MessageBox.Show("Biztos ön benne?", "Figyelmeztés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                {
                    ProductMaster tp = ent.kvtdtorzs.FirstOrDefault(x => x.kvtdtorzsid == akt.kvtdtorzsid);
                    ent.kvtdtorzs.Remove(tp);
                    ent.SaveChanges();
                    // Clearing the remembered id makes the reload fall back to the first row,
                    // since the deleted id is no longer in the list.
                    aktkvtdtorzsid = 0;
                    torzsadatolt(ent);
                }
            }
        }      

        //termék törzs feltöltés
        private void torzsadatoltcikk(webkalmarEntities ent)
        {
            // Rebuilds the product grid from every termek row, ordered by termekid, into
            // CikkDisplay items.
            dgItemscikk.ItemsSource = null;

            List<CikkDisplay> ki = new List<CikkDisplay>();

            var Items = ent.termek.OrderBy(x=>x.termekid).ToList();
            foreach (var item in Items)
            {
                CikkDisplay e = new CikkDisplay();
                e.nev = item.nev;               
                e.kid1 = item.kid1;
                e.kid2 = item.kid2;
                // Builds egyeb from besorolas1 with two leading spaces, besorolas2 with one
                // leading space, and kifutas as a yyyy.MM.dd date with two leading spaces. A
                // missing part adds nothing for besorolas1 and a single space for the other two.
                // Example: besorolas1 "A" with the other two missing gives "  A" + " " + " ".
                e.egyeb = (string.IsNullOrEmpty(item.besorolas1)) ? "" : "  " + item.besorolas1;
                e.egyeb += (string.IsNullOrEmpty(item.besorolas2)) ? " " : " " + item.besorolas2;
                // kifutas.ToString() is empty only when kifutas has no value, so
                // Convert.ToDateTime is reached only for a value that is present.
                e.egyeb += (string.IsNullOrEmpty(item.kifutas.ToString())) ? " " : "  " + Convert.ToDateTime(item.kifutas).ToString(("yyyy.MM.dd"));
                // A tipus of 1 (service) is shown ticked in the service column.
                e.Szolgaltatas = Convert.ToInt16(item.tipus) == 1;
                e.termekid = item.termekid;
                ki.Add(e);
            }
            dgItemscikk.ItemsSource = ki;

            if ((dgItemscikk.ItemsSource as List<CikkDisplay>).Count > 0)
            {
                // The product remembered in akcikkid is reselected if present; otherwise the first
                // row is selected.
                CikkDisplay akti = (dgItemscikk.ItemsSource as List<CikkDisplay>).FirstOrDefault(x => x.termekid == akcikkid);

                if (akti != null)
                {
                    dgItemscikk.SelectedItem = akti;
                    dgItemscikk.UpdateLayout();
                    dgItemscikk.ScrollIntoView(dgItemscikk.SelectedItem, dgItemscikk.Columns[0]);
                }

                else
                {
                    dgItemscikk.SelectedIndex = 0;
                    dgItemscikk.UpdateLayout();
                    dgItemscikk.ScrollIntoView(dgItemscikk.SelectedItem, dgItemscikk.Columns[0]);
                }
            }

            // The product grid takes focus only while its tab, index 1, is the selected one.
            if (MainTabControl.SelectedIndex == 1) dgItemscikk.Focus();
        }

        //termék toltol törzs feltöltés
        private void torzsadatoltcikkkvtd(webkalmarEntities ent, int termekid)
        {
            // Lists the master records linked to one product, together with the quantity stored on
            // each link.
            dgItemscikkkvtd.ItemsSource = null;

            List<ProductDisplay> ki = new List<ProductDisplay>();

            // The SelectMany pairs every master row with every link row, and the Where keeps only
            // pairs with equal codes and the requested termekid. This acts as an inner join, and
            // the whole query runs when ToList is called.
            var Items = ent.kvtdtorzs
                .SelectMany(d => ent.kvtdcikk, (d, c) => new 
                { 
                    k = d, 
                    c = c 
                })
                .Where(cd => cd.c.kvtdtorzskod == cd.k.kvtdtorzskod && cd.c.termekid == termekid)
                    .OrderBy(r => r.k.kvtdtorzskod)
                        .Select(x => new
                        {
                            kvtdtorzsegysegar = x.k.kvtdtorzsegysegar,
                            kvtdtorzsid = x.k.kvtdtorzsid,
                            kvtdtorzskervkezd = x.k.kvtdtorzskervkezd,
                            kvtdtorzskod = x.k.kvtdtorzskod,
                            kvtdtorzsmegyseg = x.k.kvtdtorzsmegyseg,
                            kvtdtorzsnev = x.k.kvtdtorzsnev,
                            kvtdtorzstipus = x.k.kvtdtorzstipus,
                            mennyiseg = x.c.mennyiseg,
                            termekid = x.c.termekid 
                        }).ToList();

            foreach (var item in Items)
            {
                ProductDisplay e = new ProductDisplay();
                e.kvtdtorzsegysegar = item.kvtdtorzsegysegar;
                e.kvtdtorzsid = item.kvtdtorzsid;
                e.kvtdtorzskervkezd = item.kvtdtorzskervkezd;
                e.kvtdtorzskod = item.kvtdtorzskod;
                e.kvtdtorzsmegyseg = item.kvtdtorzsmegyseg;
                e.kvtdtorzsnev = item.kvtdtorzsnev;
                e.kvtdtorzstipus = item.kvtdtorzstipus;
                // A link without a quantity is shown as 0.
                e.mennyiseg = Convert.ToDouble(item.mennyiseg ?? 0);
                ki.Add(e);
            }
            dgItemscikkkvtd.ItemsSource = ki;

            if ((dgItemscikkkvtd.ItemsSource as List<ProductDisplay>).Count > 0)
            {
                // Reselection matches by master code rather than id, because the link rows are
                // identified by product id and code.
                ProductDisplay akti = (dgItemscikkkvtd.ItemsSource as List<ProductDisplay>).FirstOrDefault(x => x.kvtdtorzskod == aktkvtdtorzskod);

                if (akti != null)
                {
                    dgItemscikkkvtd.SelectedItem = akti;
                    dgItemscikkkvtd.UpdateLayout();
                    dgItemscikkkvtd.ScrollIntoView(dgItemscikkkvtd.SelectedItem, dgItemscikkkvtd.Columns[0]);
                }

                else
                {
                    dgItemscikkkvtd.SelectedIndex = 0;
                    dgItemscikkkvtd.UpdateLayout();
                    dgItemscikkkvtd.ScrollIntoView(dgItemscikkkvtd.SelectedItem, dgItemscikkkvtd.Columns[0]);
                }
            }
        }

        //termékek választása
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the product grid's selection whatever the sender is, and reloads the link grid
            // for that product. With no product selected, the link grid keeps what it showed
            // before.
            var akt = dgItemscikk.SelectedItem as CikkDisplay;
            if (akt == null) return;

            using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
            {
                torzsadatoltcikkkvtd(ent, akt.termekid);
            }
        }

        //torzs cikkhez Új
        private void btn_cftipuj_Click(object sender, RoutedEventArgs e)
        {
            // A link can be added only while a product is selected in the product grid.
            var akti = dgItemscikk.SelectedItem as CikkDisplay;
            if (akti == null) return;

            ItemSelectionPopup ablak = new ItemSelectionPopup();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = ("Bekerülési árak Felvitele");
            ablak.ConnectionString = ConnectionString;
            // id 0 opens the selection popup in its new-entry setting; the modify handler passes 1
            // instead.
            ablak.id = 0;
            ablak.ShowDialog();

            if (ablak.DialogResult.HasValue && ablak.DialogResult.Value)
            {
                try
                {
                    using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                    {
                        // The master row chosen in the popup's grid supplies the code. If no
                        // ProductMaster is selected there, nothing is saved and no message
                        // appears.
                        var akt = ablak.dgItems.SelectedItem as ProductMaster;
                        if (akt != null)
                        {
                            kvtdcikk tp = new kvtdcikk();
                            // kegysegid is always stored as 0 by this handler.
                            tp.kegysegid = 0;
                            tp.kvtdtorzskod = akt.kvtdtorzskod;
                            // The popup's PriceTextBox value is stored as the link quantity, not
                            // as a price.
                            tp.mennyiseg = Convert.ToDecimal(ablak.PriceTextBox.Value);
                            tp.termekid = akti.termekid;
                            ent.kvtdcikk.Add(tp);
                            ent.SaveChanges();
                            // Remembering the code makes the reload select the new link.
                            aktkvtdtorzskod = akt.kvtdtorzskod;
                            torzsadatoltcikkkvtd(ent, akti.termekid);
                        }
                    }
                }
                catch
                {
                    MessageBox.Show(Application.Current.MainWindow, "Hibás adatok!", "Üzenet", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        //torzs cikkhez módosít
        private void btn_cftipmodi_Click(object sender, RoutedEventArgs e)
        {
            var akti = dgItemscikk.SelectedItem as CikkDisplay;
            if (akti == null) return;

            var akt = dgItemscikkkvtd.SelectedItem as ProductDisplay;
            if (akt == null) return;

            ItemSelectionPopup ablak = new ItemSelectionPopup();
            ablak.Owner = Application.Current.MainWindow;
            ablak.txtTitle.Text = ("Bekerülési árak Felvitele");
            ablak.ConnectionString = ConnectionString;
            // id 1 and the current code put the popup in modify mode for the selected link, with
            // its quantity preset.
            ablak.id = 1;
            ablak.PriceTextBox.Value = Convert.ToDouble(akt.mennyiseg);
            ablak.currentProductCode = akt.kvtdtorzskod;
            ablak.ShowDialog();

            if (ablak.DialogResult.HasValue && ablak.DialogResult.Value)
            {
                try
                {
                    using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                    {
                        // The link row is located by the pair of product id and master code. Only
                        // its quantity is changed, so the code of an existing link stays the same
                        // here.
                        var akti2 = ent.kvtdcikk.FirstOrDefault(x => x.termekid == akti.termekid && x.kvtdtorzskod == akt.kvtdtorzskod);
                        ent.kvtdcikk.Attach(akti2);
                        akti2.mennyiseg = Convert.ToDecimal(ablak.PriceTextBox.Value);
                        ent.SaveChanges();
                        aktkvtdtorzskod = akt.kvtdtorzskod;
                        torzsadatoltcikkkvtd(ent, akti.termekid);
                    }
                }
                catch
                {
                    MessageBox.Show(Application.Current.MainWindow, "Hibás adatok!", "Üzenet", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        //torzs cikkhez  töröl
        private void btn_cftipdel_Click(object sender, RoutedEventArgs e)
        {
            var akti = dgItemscikk.SelectedItem as CikkDisplay;
            if (akti == null) return;

            var akt = dgItemscikkkvtd.SelectedItem as ProductDisplay;
            if (akt == null) return;

            if (MessageBox.Show("Biztos ön benne?", "Figyelmeztés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                {
                    // The same product id and code pair identifies the link to delete. Emptying
                    // aktkvtdtorzskod then makes the reload fall back to the first link row.
                    var akti2 = ent.kvtdcikk.FirstOrDefault(x => x.termekid == akti.termekid && x.kvtdtorzskod == akt.kvtdtorzskod);
                    ent.kvtdcikk.Remove(akti2);
                    ent.SaveChanges();                    
                    aktkvtdtorzskod = string.Empty;
                    torzsadatoltcikkkvtd(ent, akti.termekid);
                }
            }
        }

        /// <summary>
        /// Writes a PDF with two tables for the d0 to d1 period and opens it. It returns true after
        /// the file is saved and shown, and false if any step throws.
        /// </summary>
        private bool Lista(DateTime d0, DateTime d1)
        {
            try
            {
                int id = Convert.ToInt32(Userid);
                bool oke = true;

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // One file per user in prgvar.PdfListDir: a userid of 7 gives ListData7.pdf, so
                // repeated runs overwrite the same file.
                PDFReport.fname = prgvar.PdfListDir + @"\ListData" + userid.ToString() + ".pdf";
                PDFReport.cegnev = Cegadatok.Nev;
                PDFReport.regfelh = Listarakerulocegnev;
                PDFReport.PRGNEV = prgvar.programnev;
                PDFReport.PRGVER = prgvar.prgver;
                PDFReport.FoFejlec.tablak = "Kvtd-Termék kapcsolat ";
                // A checked rbFekvo selects page type 1; otherwise type 0 is used.
                PDFReport.Oldaltipus = (rbFekvo.IsChecked == true) ? 1 : 0;
                PDFReport.Fonttipus = betutipcombo.SelectedIndex;
                PDFReport.FoFejlec.listanev = "Kvtd-Termék kapcsolat-listája mennyiséggel";
                PDFReport.FoFejlec.SzuroAdd("Közölt időszakban tól: " + d0.ToString("yyyy.MM.dd") + " ,ig: " + d1.ToString("yyyy.MM.dd"));
                PDFReport.FoFejlecPrint();

                int flap = 0;
                // The portrait choice (rbAllo) prints table rows at size 8; any other choice uses
                // size 9.
                if (rbAllo.IsChecked == true)
                {
                    flap = 8;
                }
                else
                {
                    flap = 9;
                }

                PDFReport.r[1].fontsize = flap;
                PDFReport.r[1].fontstyle = 0;
                // Table 1 has five columns whose widths, 15+40+15+15+15, add up to the table width
                // of 100. The three numeric columns use alignment 2.
                PDFReport.r[1].oszlopokszama = 5;
                PDFReport.r[1].balmargo = 0;
                PDFReport.r[1].tablaszelesseg = 100;

                PDFReport.r[1].fejlecadat[0] = "Kód";
                PDFReport.r[1].szelesseg[0] = 15;

                PDFReport.r[1].fejlecadat[1] = "Megnevezés";
                PDFReport.r[1].szelesseg[1] = 40;

                PDFReport.r[1].fejlecadat[2] = "Mennyiség";
                PDFReport.r[1].szelesseg[2] = 15;
                PDFReport.r[1].igazitas[2] = 2;

                PDFReport.r[1].fejlecadat[3] = "Eg.ár";
                PDFReport.r[1].szelesseg[3] = 15;
                PDFReport.r[1].igazitas[3] = 2;

                PDFReport.r[1].fejlecadat[4] = "Ért.";
                PDFReport.r[1].szelesseg[4] = 15;
                PDFReport.r[1].igazitas[4] = 2;

                PDFReport.r[2].fontsize = flap;
                PDFReport.r[2].fontstyle = 0;
                // Table 2 has eight columns whose widths, 20+11+12+22+7+15+3+10, also add up to
                // 100.
                PDFReport.r[2].oszlopokszama = 8;
                PDFReport.r[2].balmargo = 0;
                PDFReport.r[2].tablaszelesseg = 100;

                PDFReport.r[2].fejlecadat[0] = "Szállító";
                PDFReport.r[2].szelesseg[0] = 20;

                PDFReport.r[2].fejlecadat[1] = "Adóazonosító";
                PDFReport.r[2].szelesseg[1] = 11;

                PDFReport.r[2].fejlecadat[2] = "Áfa Azonosító";
                PDFReport.r[2].szelesseg[2] = 12;

                PDFReport.r[2].fejlecadat[3] = "Címe";
                PDFReport.r[2].szelesseg[3] = 22;

                PDFReport.r[2].fejlecadat[4] = "Kód";
                PDFReport.r[2].szelesseg[4] = 7;

                PDFReport.r[2].fejlecadat[5] = "Megnevezés";
                PDFReport.r[2].szelesseg[5] = 15;

                PDFReport.r[2].fejlecadat[6] = "R.sz.";
                PDFReport.r[2].szelesseg[6] = 3;

                PDFReport.r[2].fejlecadat[7] = "Mennyiség";
                PDFReport.r[2].szelesseg[7] = 10;
                PDFReport.r[2].igazitas[7] = 2;

                // elso is true only for the first row drawn in each table, and it is reset before
                // the second table.
                bool elso = true;

                string sqlcommand = string.Empty;
                // Sums the link quantities per master code, name and unit price for links with
                // kapcstip 1. Rows with no delivery document, or with a null telj, pass the date
                // filter as well as those inside the period.
                sqlcommand += "select k.kvtdtorzskod ,k.kvtdtorzsnev as nev,sum(c.mennyiseg) as mennyi,k.kvtdtorzsegysegar as egysegar " + Environment.NewLine;
                sqlcommand += "FROM termek t" + Environment.NewLine;
                sqlcommand += "left outer join kvtdcikk c on c.termekid = t.termekid" + Environment.NewLine;
                sqlcommand += "inner join kvtdtorzs k on k.kvtdtorzskod = c.kvtdtorzskod" + Environment.NewLine;
                sqlcommand += "left outer join szallitott s on s.termekid = t.termekid" + Environment.NewLine;
                sqlcommand += "left outer join szallito s2 on s2.szallitoid = s.szallitoid" + Environment.NewLine;
                sqlcommand += "left outer join partner p2 on p2.partnerid = s2.szallitoid" + Environment.NewLine;
                sqlcommand += "left outer join bizonylatveg v2 on v2.bizonylatvegid = s.bizonylatvegid and v2.fok=0" + Environment.NewLine;
                sqlcommand += "where t.termekid<>0 and (v2.telj>= @p0 or v2.telj is null) and (v2.telj <= @p1 or v2.telj is null) and kapcstip=1" + Environment.NewLine;
                sqlcommand += "group by k.kvtdtorzskod, k.kvtdtorzsnev, k.kvtdtorzsegysegar" + Environment.NewLine;

                string sqlcommand2 = string.Empty;
                sqlcommand2 += "select sz.nev1 as nev, c.nev as cikknev, c.szolgaltatas as tip, kcs.kid1 as kifont, sm.mennyi,t.kvtdtorzskod" + Environment.NewLine;
                sqlcommand2 += "from termek c inner join szallitott2 sz on sz.termekid = c.termekid" + Environment.NewLine;
                sqlcommand2 += "inner join szallito ski on ski.szallitoid = sz.szallitoid" + Environment.NewLine;
                sqlcommand2 += "inner join partner sz on sz.partnerid = ski.szallitoid" + Environment.NewLine;
                sqlcommand2 += "inner join kvtdcikk sm on sm.termekid = c.termekid" + Environment.NewLine;
                sqlcommand2 += "inner join kvtdtorzs t on t.kvtdtorzskod = sm.kvtdtorzskod" + Environment.NewLine;
                sqlcommand2 += "where c.termekid<>0 and sz.vevkod <> '' " + Environment.NewLine;
                sqlcommand2 += "group by  sz.nev1,c.nev,c.szolgaltatas,kcs.kid1,sm.mennyi,t.kvtdtorzskod" + Environment.NewLine;

                using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                {
                    // EF binds d0 and d1 by position to the @p0 and @p1 placeholders in the SQL
                    // text.
                    IEnumerable<Lista1> orm_params1 = ent.Database.SqlQuery<Lista1>(sqlcommand, d0, d1);
                    ObservableCollection<Lista1> Items = new ObservableCollection<Lista1>(orm_params1);

                    foreach (Lista1 item in Items)
                    {
                        PDFReport.r[1].adat[0] = item.kvtdtorzskod;
                        PDFReport.r[1].adat[1] = item.nev;
                        PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, item.mennyi);
                        PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.egysegar);
                        // The value column is quantity times unit price passed through
                        // strproc.mker with 0. For example, a quantity of 3 and a price of 250
                        // give 750 before that call.
                        PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, strproc.mker(Convert.ToDouble(item.mennyi * item.egysegar), 0));
                        PDFReport.TablazatSorRajzol(1, elso);
                        elso = false;
                    }

                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Soremeles(10);

                    IEnumerable<Lista2> orm_params2 = ent.Database.SqlQuery<Lista2>(sqlcommand2, d0, d1);
                    ObservableCollection<Lista2> Items2 = new ObservableCollection<Lista2>(orm_params2);
                    elso = true;
                    foreach (var item in Items2)
                    {
                        // Every column of the row buffer is emptied first, so a row without a
                        // matching partner does not repeat the previous row's partner data.
                        for (int j = 0; j < PDFReport.r[2].oszlopokszama; j++)
                        {
                            PDFReport.r[2].adat[j] = string.Empty;
                        }
                        // Partner details are looked up one row at a time through the same
                        // context.
                        partner partner = ent.partner.FirstOrDefault(r => r.partnerid == item.partnerid);
                        if (partner != null)
                        {
                            PDFReport.r[2].adat[0] = partner.nev1 + " " + partner.nev2;
                            // The tax identifier is read from the partner's param string under the
                            // ADOSZ key; a null param is treated as empty.
                            PDFReport.r[2].adat[1] = strproc.FindStringParam(partner.param ?? "", "ADOSZ", string.Empty);
                            PDFReport.r[2].adat[2] = partner.adoszam;
                            // Each address part that is present is added with a leading space, in
                            // the order settlement, postcode, street, house number, building,
                            // staircase, floor, door. The leading space is then trimmed.
                            string cim = (string.IsNullOrEmpty(partner.telepules)) ? "" : " " + partner.telepules;
                            cim += (string.IsNullOrEmpty(partner.irsz)) ? "" : " " + partner.irsz;
                            cim += (string.IsNullOrEmpty(partner.utca)) ? "" : " " + partner.utca;
                            cim += (string.IsNullOrEmpty(partner.hazszam)) ? "" : " " + partner.hazszam;
                            cim += (string.IsNullOrEmpty(partner.epulet)) ? "" : " " + partner.epulet;
                            cim += (string.IsNullOrEmpty(partner.lepcsohaz)) ? "" : " " + partner.lepcsohaz;
                            cim += (string.IsNullOrEmpty(partner.emelet)) ? "" : " " + partner.emelet;
                            cim += (string.IsNullOrEmpty(partner.ajto)) ? "" : " " + partner.ajto;
                            PDFReport.r[2].adat[3] = cim.Trim();
                        }
                        PDFReport.r[2].adat[4] = item.Code;
                        PDFReport.r[2].adat[5] = item.Name;
                        PDFReport.r[2].adat[6] = item.kipont.ToString();
                        PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, item.mennyi);
                        PDFReport.TablazatSorRajzol(2, elso);
                        elso = false;
                    }
                }
                // The report is finalized before kellsave is set and pdfSave runs; only after
                // saving is the file opened by path.
                PDFReport.Veglegesit();
                PDFReport.kellsave = true;
                byte[] arr = new byte[1];
                PDFReport.pdfSave(ref arr);
                prgvar.PdfView(PDFReport.fname, false);

                return oke;
            }
            catch
            { return false; }            
        }

        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            // The result of Lista is ignored, so a failed list shows no message to the user.
            Lista(Datumtol.SelectedDate ?? DateTime.Today, Datumig.SelectedDate ?? DateTime.Today);
        }

        //szállító törzs feltöltés
        private void torzsadatoltpartner(webkalmarEntities ent)
        {
            // Rebuilds the partner grid from every partner row, ordered by partnerid.
            dgItemsvpid.ItemsSource = null;

            List<PartnerDisplay> ki = new List<PartnerDisplay>();

            var Items = ent.partner.OrderBy(x => x.partnerid).ToList();
            foreach (var item in Items)
            {
                PartnerDisplay e = new PartnerDisplay();
                // When nev2 is null or empty, the trailing space left after nev1 is removed by the
                // Trim on the next line.
                e.nev = item.nev1 + " " + item.nev2;                
                e.nev = e.nev.Trim();
                e.partnerid = item.partnerid;
                // This address starts with the country and then the postcode and settlement, which
                // is a different order from the one used in the PDF table. The leading space of
                // the first present part is trimmed.
                e.cim = (string.IsNullOrEmpty(item.orszag)) ? "" : "" + item.orszag;
                e.cim += (string.IsNullOrEmpty(item.irsz)) ? "" : " " + item.irsz;
                e.cim += (string.IsNullOrEmpty(item.telepules)) ? "" : " " + item.telepules;
                e.cim += (string.IsNullOrEmpty(item.utca)) ? "" : " " + item.utca;
                e.cim += (string.IsNullOrEmpty(item.hazszam)) ? "" : " " + item.hazszam;
                e.cim += (string.IsNullOrEmpty(item.epulet)) ? "" : " " + item.epulet;
                e.cim += (string.IsNullOrEmpty(item.lepcsohaz)) ? "" : " " + item.lepcsohaz;
                e.cim += (string.IsNullOrEmpty(item.emelet)) ? "" : " " + item.emelet;
                e.cim += (string.IsNullOrEmpty(item.ajto)) ? "" : " " + item.ajto;
                e.cim = e.cim.Trim();
                // The editable column shows the ADOSZ value from param; the rest of param is not
                // shown.
                e.egyeb = strproc.FindStringParam(item.param ?? "", "ADOSZ", string.Empty); 
                e.hasznalt = Convert.ToInt16(item.hasznalt);
                // A null megjelenik counts as active, 0 counts as inactive, and any other value
                // counts as active. For example, 0 gives HasValue true, so !true is false.
                e.aktiv = (item.megjelenik ?? 0) == 0 ? (!item.megjelenik.HasValue) : true;
                ki.Add(e);
            }
            dgItemsvpid.ItemsSource = ki;

            if ((dgItemsvpid.ItemsSource as List<PartnerDisplay>).Count > 0)
            {
                // The partner grid always selects its first row after a reload; no partner key is
                // remembered.
                dgItemsvpid.SelectedIndex = 0;
                dgItemsvpid.UpdateLayout();
                dgItemsvpid.ScrollIntoView(dgItemsvpid.SelectedItem, dgItemsvpid.Columns[0]);
            }

            // Focus moves only while the partner tab, index 3, is selected.
            if (MainTabControl.SelectedIndex == 3) dgItemsvpid.Focus();
        }

        //partner törzs módosít
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Saves the text box contents as the ADOSZ entry of the selected partner's param. The
            // save happens on every focus loss, even when the text did not change.
            var akt = dgItemsvpid.SelectedItem as PartnerDisplay;
            string param = (sender as System.Windows.Controls.TextBox).Text;
            if (akt != null)
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnectionString))
                {
                    var rec = ent.partner.FirstOrDefault(x => x.partnerid == akt.partnerid);
                    ent.partner.Attach(rec);
                    // A null param starts from an empty string, so the first tax identifier
                    // creates the string.
                    string str0 = (rec.param ?? "");
                    // Only the ADOSZ entry inside param is replaced; the other entries in the
                    // string are kept.
                    strproc.SetStringParam(ref str0 , "ADOSZ", param);
                    rec.param = str0;
                    ent.SaveChanges();
                }
            }
        }

    }

 
}
