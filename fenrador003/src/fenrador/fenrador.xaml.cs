/*
 * Provides a WPF plugin panel that builds either a margin report or a stock report, writes it as a
 * PDF or spreadsheet file and then opens that file. On load it fills the document-type and
 * payment-method pick lists from the database, and the selection handlers only flip the flags on
 * those entries. The list button gathers the screen state into the shared par field through
 * Controlbol, pdffejlecset prepares the report header and file name, Arreslista or Keszletlista
 * writes the rows, and bizonylatnyomtatas opens the file named in par.pdffilename. The
 * keszletsegedlist field is refilled at the start of each list run and is handed to every Egysegar
 * price lookup in that run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using obratiacommon;
using System.IO;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Xml.Schema;
using System.Data.SqlClient;
using obratia;
using stockmargin;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {

        /// <summary>
        /// Plugin metadata that the host reads through GetGUID, GetTitleText, GetDescription and
        /// GetMenuName; the constructor fills all four with fixed text.
        /// </summary>
        public string GUID;
        public string TitleText;
        public string Description;
        public string MenuName;

        //paraméterek
        private int userid;
        private bool isDemo;
        private bool regisztralt;
        private Int16 aktidoszak_id;
        private string cegnev;
        private string listarakerulocegnev;
        private string connectionString;
        cegadat cegadatok;
        /// <summary>
        /// Shared helper object used for the company-name read, the stock-value and stock-quantity
        /// lookups and the lookup-list refill at the start of each report run.
        /// </summary>
        public torzsadatok dbclient;
        /// <summary>
        /// Stays null from the constructor until a report run calls elabesegedfeltolt; Egysegar
        /// passes it to Mennyiakeszletertek, so price lookups rely on that refill having already
        /// happened earlier in the same run.
        /// </summary>
        ObservableCollection<elabeseged> keszletsegedlist;
        /// <summary>
        /// Holds the two pick lists (rogzbiztips and rogzfizmods) whose van flags decide which
        /// document types and payment methods Controlbol puts into the query parameters.
        /// </summary>
        vszlistadisplayseged alapadatok;

        /// <summary>
        /// Composite format used for quantity columns; it is "{0:N0}" until the load step replaces
        /// it with the host's quantity format, while money columns keep a fixed "{0:N0}".
        /// </summary>
        public string dbformat;
        private string altpar;

        /// <summary>
        /// A single Listaparams instance reused across runs: Controlbol overwrites its selection
        /// fields each time, and pdffejlecset and the report methods write the output file name
        /// back into it for bizonylatnyomtatas.
        /// </summary>
        Listaparams par;

        public int Userid { get => userid; set => userid = value; }
        public bool IsDemo { get => isDemo; set => isDemo = value; }
        public bool Regisztralt { get => regisztralt; set => regisztralt = value; }
        public short Aktidoszak_id { get => aktidoszak_id; set => aktidoszak_id = value; }
        public string Cegnev { get => cegnev; set => cegnev = value; }
        public string Listarakerulocegnev { get => listarakerulocegnev; set => listarakerulocegnev = value; }
        public string ConnectionString { get => connectionString; set => connectionString = value; }
        public cegadat Cegadatok { get => cegadatok; set => cegadatok = value; }

        //függvények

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
        /**
         * \brief Beallitja a userid-t
         * \param Userid aktuális felhasználó
        */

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
        /// Returns true and leaves badat unchanged, so this plugin does nothing after a document is
        /// stored.
        /// </summary>
        public bool BizonylatTarolasUtanFuttatottProc(ref tbizadat badat)
        {
            return true;
        }

        /// <summary>
        /// Sets defaults (demo mode on, not registered, empty texts) and defers all database work
        /// to the Loaded handler, so the host must call SetConnectionString after construction and
        /// before the control is shown.
        /// </summary>
        public fenrador()
        {
            GUID = "4ea05d69-c820-4788-8dcf-47b302c6f1b9";
            TitleText = "Árrés lista - készlet lista";
            Description = "StockMargin";
            MenuName = "StockMargin";
            userid = 0;
            isDemo = true;
            regisztralt = false;
            aktidoszak_id = 0;
            cegnev = "";
            listarakerulocegnev = string.Empty;
            connectionString = string.Empty;

            cegadatok = new cegadat();
            dbclient = new torzsadatok();
            keszletsegedlist = null;
            alapadatok = new vszlistadisplayseged();
            dbformat = "{0:N0}";
            altpar = prgvar.Altparam;
            par = new Listaparams();

            InitializeComponent();
            Loaded += Fenrador_Loaded;
        }

        private void Fenrador_Loaded(object sender, RoutedEventArgs e)
        {
            // Despite the names, both values describe the current month: the first day of this
            // month and the last day of this month.
            DateTime minus1honap;
            DateTime minus1honapUtolso;
            minus1honap = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            minus1honapUtolso = DateTime.Now;
            // The last day is found as the first of the next month minus one day; in a 30-day
            // month this gives the 30th. December needs its own branch because Month + 1 would be
            // 13, which the DateTime constructor rejects, so it rolls to January 1 of the next
            // year instead.
            if (DateTime.Now.Month < 12)
            {
                minus1honapUtolso = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1);
                minus1honapUtolso = minus1honapUtolso.AddDays(-1);
            }
            else
            {
                minus1honapUtolso = new DateTime(DateTime.Now.Year + 1, 1, 1);
                minus1honapUtolso = minus1honapUtolso.AddDays(-1);
            }
            // DisplayDate, SelectedDate and Text are all set; Controlbol and pdffejlecset read
            // SelectedDate, so that is the value that reaches the queries.
            Datumtol.DisplayDate = minus1honap;
            Datumtol.SelectedDate = minus1honap;
            Datumtol.Text = minus1honap.ToString("yyyy.MM.dd");
            Datumig.DisplayDate = minus1honapUtolso;
            Datumig.SelectedDate = minus1honapUtolso;
            Datumig.Text = minus1honapUtolso.ToString("yyyy.MM.dd");
            LayoutRoot.UpdateLayout();
            // Shows a wait cursor and disables the inputs while the pick lists load; the loading
            // method turns the controls back on at its start.
            Mouse.OverrideCursor = Cursors.Wait;
            Controlsenable(false);

            dbclient_GetAFAlistasegedCompleted();

            Mouse.OverrideCursor = null;
        }

        //grid elemek el¥tilt¡sa/enged‚lyez‚se
        private void Controlsenable(bool en)
        {
            // Walks only the direct children of MasodikGrid; the exact GetType() comparison means
            // subclasses of the listed control types are not matched, and elements nested in inner
            // panels are left unchanged.
            foreach (UIElement ue in MasodikGrid.Children)
            {
                if (ue.GetType() == typeof(System.Windows.Controls.TextBox)) (ue as System.Windows.Controls.TextBox).IsEnabled = en;
                if (ue.GetType() == typeof(DatePicker)) (ue as DatePicker).IsEnabled = en;
                if (ue.GetType() == typeof(global::TextBox.NumericTextBox)) (ue as global::TextBox.NumericTextBox).IsEnabled = en;
                if (ue.GetType() == typeof(ComboBox)) (ue as ComboBox).IsEnabled = en;
                if (ue.GetType() == typeof(CheckBox)) (ue as CheckBox).IsEnabled = en;
                if (ue.GetType() == typeof(RadioButton)) (ue as RadioButton).IsEnabled = en;
                if (ue.GetType() == typeof(ListBox)) (ue as ListBox).IsEnabled = en;
                if (ue.GetType() == typeof(Button)) (ue as Button).IsEnabled = en;
            }
        }

        /// <summary>
        /// Runs synchronously from the Loaded handler: it enables the controls, reads the two
        /// lookup tables in one context, binds them, and only then enables the list button.
        /// </summary>
        private void dbclient_GetAFAlistasegedCompleted()
        {
            Controlsenable(true);

            using (var wkdc = new webkalmarEntities(ConnectionString))
            {
                // Keeps document types with iranya 1, mozog 1 and a besorolas in the fixed set,
                // ordered by besorolas. Each display name gets its id appended, e.g. nev "X" with
                // biztipid 12 becomes "X (12)". Every entry starts selected. Entries are appended
                // to the existing rogzbiztips collection, not to a new one.
                foreach (biztip biztip in wkdc.biztip.Where(x => x.iranya == 1 && x.mozog == 1 && (new int[] { 1, 3, 5, 6, 10, 11, 30, 100 }).Contains(x.besorolas)).OrderBy(y => y.besorolas))
                {
                    tbiztipadat M1 = new tbiztipadat();
                    M1.besorolas = biztip.besorolas;
                    M1.biztipid = biztip.biztipid;
                    M1.iranya = biztip.iranya;
                    // A null mozog becomes 0, although the filter above already requires mozog to
                    // be 1.
                    M1.mozog = (biztip.mozog != null) ? (Int16)biztip.mozog : (Int16)0;
                    M1.nev = biztip.nev + " (" + biztip.biztipid + ")";
                    M1.van = true;
                    alapadatok.rogzbiztips.Add(M1);
                }
                // --- Fizetési módok ---------
                alapadatok.rogzfizmods = new List<fizmoddispl>();
                // The payment-method list is rebuilt from scratch, ordered by id; every method
                // starts selected, with van set to 1.
                foreach (fizmod fz in wkdc.fizmod.OrderBy(x => x.fizmodid))
                {
                    fizmoddispl fd = new fizmoddispl();
                    fd.fz = fz;
                    fd.nev = fz.fiznev;
                    fd.bnev = fz.fizbelsonev;
                    fd.kkod = fz.fizmodid;
                    // cbnev combines display name, internal name and id, e.g. "Name (int-3)";
                    // Controlbol joins these texts into fiznevek for the PDF header.
                    fd.cbnev = fz.fiznev + " (" + fz.fizbelsonev + "-" + fz.fizmodid + ")";
                    // Only fiztipus 1, 2 and 3 get a type label; any other value leaves tipnev
                    // unset.
                    switch (fz.fiztipus)
                    {
                        case 1: fd.tipnev = "készp."; break;
                        case 2: fd.tipnev = "bankkart."; break;
                        case 3: fd.tipnev = "bank."; break;
                    }
                    // Here van is an int flag (1 selected, 0 not), unlike the bool van on document
                    // types.
                    fd.van = 1;
                    alapadatok.rogzfizmods.Add(fd);
                }
            }
            scbBiztip.ItemsSource = alapadatok.rogzbiztips;
            scbFizmod.ItemsSource = alapadatok.rogzfizmods;
            // Quantities use the host's quantity format (prgvar.stringdbformat). Until this line runs,
            // dbformat stays "{0:N0}" from the constructor.
            dbformat = prgvar.stringdbformat;
            // The list button becomes usable only after both pick lists are bound, so Controlbol
            // never runs on unloaded lists from this path.
            btnLista.IsEnabled = true;
        }

        /// <summary>
        /// One handler serves six buttons (select all, clear all, invert, for each of the two
        /// lists); the sender decides the branch. Detaching ItemsSource and reattaching the same
        /// collection makes the list rebuild its items, so the changed van flags show up on screen.
        /// </summary>
        private void spbMind_Click(object sender, RoutedEventArgs e)
        {
            if (sender == spbMind)
            {
                scbBiztip.ItemsSource = null;
                foreach (tbiztipadat tbt in alapadatok.rogzbiztips)
                {
                    tbt.van = true;
                }
                scbBiztip.ItemsSource = alapadatok.rogzbiztips;
                scbBiztip.UpdateLayout();
            }
            if (sender == spbVissza)
            {
                scbBiztip.ItemsSource = null;
                foreach (tbiztipadat tbt in alapadatok.rogzbiztips)
                {
                    tbt.van = false;
                }
                scbBiztip.ItemsSource = alapadatok.rogzbiztips;
                scbBiztip.UpdateLayout();
            }
            if (sender == spbFordit)
            {
                scbBiztip.ItemsSource = null;
                foreach (tbiztipadat tbt in alapadatok.rogzbiztips)
                {
                    // Inverts every flag, e.g. three types with two selected end with only the
                    // third one selected.
                    if (tbt.van) tbt.van = false; else tbt.van = true;
                }
                scbBiztip.ItemsSource = alapadatok.rogzbiztips;
                scbBiztip.UpdateLayout();
            }
            if (sender == spfMind)
            {
                scbFizmod.ItemsSource = null;
                foreach (fizmoddispl fd in alapadatok.rogzfizmods)
                {
                    fd.van = 1;
                }
                scbFizmod.ItemsSource = alapadatok.rogzfizmods;
                scbFizmod.UpdateLayout();
            }
            if (sender == spfVissza)
            {
                scbFizmod.ItemsSource = null;
                foreach (fizmoddispl fd in alapadatok.rogzfizmods)
                {
                    fd.van = 0;
                }
                scbFizmod.ItemsSource = alapadatok.rogzfizmods;
                scbFizmod.UpdateLayout();
            }
            if (sender == spfFordit)
            {
                scbFizmod.ItemsSource = null;
                foreach (fizmoddispl fd in alapadatok.rogzfizmods)
                {
                    if (fd.van == 1) fd.van = 0; else fd.van = 1;
                }
                scbFizmod.ItemsSource = alapadatok.rogzfizmods;
                scbFizmod.UpdateLayout();
            }
        }

        /// <summary>
        /// The checkbox Content carries the document-type id as text, which is parsed back to an
        /// int; non-numeric content makes Convert.ToInt32 throw. A null IsChecked converts to
        /// false. Every entry with that id is updated, and the list is rebound so it reflects the
        /// new flags.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            int biztipid_ = Convert.ToInt32((sender as CheckBox).Content.ToString().Trim());
            foreach (tbiztipadat tbt in alapadatok.rogzbiztips)
            {
                if (tbt.biztipid == biztipid_) tbt.van = Convert.ToBoolean((sender as CheckBox).IsChecked);
            }
            scbBiztip.ItemsSource = null;
            scbBiztip.ItemsSource = alapadatok.rogzbiztips;
            scbBiztip.UpdateLayout();
        }

        /// <summary>
        /// Payment-method counterpart: the Content text is matched against kkod (the fizmodid), and
        /// IsChecked true becomes 1 while false or null becomes 0.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            int fizmodid_ = Convert.ToInt32((sender as CheckBox).Content.ToString().Trim());
            foreach (fizmoddispl fd in alapadatok.rogzfizmods)
            {
                if (fd.kkod == fizmodid_) fd.van = Convert.ToInt32((sender as CheckBox).IsChecked);
            }
            scbFizmod.ItemsSource = null;
            scbFizmod.ItemsSource = alapadatok.rogzfizmods;
            scbFizmod.UpdateLayout();
        }

        /// <summary>
        /// Shared by both mode radio buttons. Mode 0 (margin list) shows the document-type grid,
        /// uses a 300-high row 2 and a date range. Mode 1 (stock list) hides that grid, shows the
        /// sort-order combo, shrinks row 2 to 35 and shows only one date.
        /// </summary>
        private void rbszmod0_Click(object sender, RoutedEventArgs e)
        {
            if (rbszmod0.IsChecked == true)
            {
                gridbiztip.Visibility = Visibility.Visible;
                tb_order.Visibility = Visibility.Collapsed;
                cb_order.Visibility = Visibility.Collapsed;
                MasodikGrid.RowDefinitions[2].Height = new GridLength(300);
                tbdatumtol.Text = "Dátumtól:";
                tbdatumig.Visibility = Visibility.Visible;
                Datumig.Visibility = Visibility.Visible;
            }
            if (rbszmod1.IsChecked == true)
            {
                gridbiztip.Visibility = Visibility.Collapsed;
                tb_order.Visibility = Visibility.Visible;
                cb_order.Visibility = Visibility.Visible;
                MasodikGrid.RowDefinitions[2].Height = new GridLength(35);
                tbdatumtol.Text = "Dátum:";
                tbdatumig.Visibility = Visibility.Collapsed;
                Datumig.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Copies the screen state into par. Selected ids and names are joined with commas, and the
        /// trailing comma is removed.
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            string biztips = string.Empty;
            string biznevek = string.Empty;
            foreach (tbiztipadat tbt in alapadatok.rogzbiztips)
            {
                if (tbt.van) { biztips = biztips + tbt.biztipid.ToString() + ","; biznevek = biznevek + tbt.nev + ","; }
            }
            // E.g. types 5 and 12 selected give "5,12," trimmed to "5,12". With nothing selected
            // the string stays empty, which btnLista_Click rejects before any query runs.
            if (biztips.Length > 1) biztips = biztips.Substring(0, biztips.Length - 1);
            par.biztips = biztips;
            if (biznevek.Length > 1) biznevek = biznevek.Substring(0, biznevek.Length - 1);
            par.biznevek = biznevek;

            // Convert.ToDateTime turns a null SelectedDate into DateTime.MinValue instead of
            // throwing. In stock mode Datumig is hidden, but its value still reaches par.datumig.
            par.datumig = Convert.ToDateTime(Datumig.SelectedDate);
            par.datumtol = Convert.ToDateTime(Datumtol.SelectedDate);

            biztips = string.Empty;
            biznevek = string.Empty;
            foreach (fizmoddispl tbt in alapadatok.rogzfizmods)
            {
                // Uses fz.fizmodid, the same value as kkod, for the id list and cbnev for the
                // names shown in the header.
                if (tbt.van == 1) { biztips = biztips + tbt.fz.fizmodid.ToString() + ","; biznevek = biznevek + tbt.cbnev + ","; }
            }
            if (biztips.Length > 1) biztips = biztips.Substring(0, biztips.Length - 1);
            par.fizmods = biztips;
            if (biznevek.Length > 1) biznevek = biznevek.Substring(0, biznevek.Length - 1);
            par.fiznevek = (biznevek);
            // listakod is passed on unchanged in every Egysegar request.
            par.listakod = 305;
            // output 0 means PDF and 1 means spreadsheet; if neither radio button is checked, the
            // value from the previous run stays in par.
            if (pdf.IsChecked == true)
                par.output = 0;
            if (excel.IsChecked == true)
                par.output = 1;
            if (rbFekvo.IsChecked == true)
                par.pdfoldaltip = 1;
            if (excel.IsChecked == true)
                par.output = 1;
            // Font index, the two item-code bounds (they become the @orszag and @torszag query
            // parameters) and the sort-order index are taken directly from the controls.
            par.pdffont = betutipcombo.SelectedIndex;
            par.orszag = cikszamfrom.Text;
            par.torszag = cikszamto.Text;
            par.sorrend = cb_order.SelectedIndex;
        }
        /// <summary>
        /// Both a document type and a payment method must be selected in either mode; otherwise a
        /// message is shown and nothing is generated or opened.
        /// </summary>
        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            Controlbol(ref par);
            if (string.IsNullOrEmpty(par.biztips) || string.IsNullOrEmpty(par.fizmods))
            {
                MessageBox.Show("Meg kell jelölni nem üres Bizonylattípust és Fizetési módot is!");
            }
            else
            {
                Controlsenable(false);
                Mouse.OverrideCursor = Cursors.Wait;
                Controlsenable(true);
                // Runs the report for whichever mode radio button is checked, and then opens the
                // file named in par.pdffilename.
                if (rbszmod0.IsChecked == true)
                    Arreslista();
                if (rbszmod1.IsChecked == true)
                    Keszletlista();
                Mouse.OverrideCursor = null;
                bizonylatnyomtatas();
            }
        }

        /// <summary>
        /// Opens the generated file with the viewer that matches the output radio button, reading
        /// the checkboxes again rather than par.output.
        /// </summary>
        private void bizonylatnyomtatas()
        {

            if (pdf.IsChecked == true)
            {
                prgvar.PdfView(par.pdffilename, false);
            }
            if (excel.IsChecked == true)
            {
                prgvar.CsvView(par.pdffilename);
            }
        }

        /// <summary>
        /// Prepares the output before any rows are written. With pdf true it fills the PDF header,
        /// filter lines and row layouts; otherwise it writes the spreadsheet header row. listatip 0
        /// selects the margin list and 1 the stock list. In both cases the chosen file name is
        /// stored in par.pdffilename.
        /// </summary>
        private void pdffejlecset(TPDFReport PDFReport, csvcreate csv, bool pdf, short listatip)
        {
            if (pdf)
            {
                if (listatip == 0)
                {
                    DateTime datumig = Convert.ToDateTime(Datumig.SelectedDate);
                    DateTime datumtol = Convert.ToDateTime(Datumtol.SelectedDate);
                    CegadatokXmlbol cg = dbclient.CegnevRead(prgvar.Cegnyitasbolcegadat.Id);
                    int pPUID = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                    // The file name is built from the output directory and the user id; both list
                    // types use the same name, so each run replaces the previous file for that
                    // user.
                    PDFReport.fname = prgvar.PdfListDir + "" + prgvar.Aktuseradat.kruserid.ToString() + "arreslista.pdf";

                    PDFReport.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                    PDFReport.regfelh = Listarakerulocegnev;
                    PDFReport.PRGNEV = prgvar.programnev;
                    PDFReport.PRGVER = prgvar.prgver;

                    PDFReport.FoFejlec.tablak = "";
                    // Page type 1 is landscape; the font comes from the same combo index that
                    // Controlbol stores in par.pdffont.
                    PDFReport.Oldaltipus = 0; if (rbFekvo.IsChecked == true) PDFReport.Oldaltipus = 1;
                    PDFReport.Fonttipus = betutipcombo.SelectedIndex;
                    PDFReport.FoFejlec.listanev = "Árrés lista";
                    // Filter lines printed under the title: period, selected document types and
                    // payment methods, plus the item-code range only when at least one bound is
                    // not blank.
                    PDFReport.FoFejlec.SzuroAdd("Időszak: " + datumtol.ToString("yyyy.MM.dd") + "-" + datumig.ToString("yyyy.MM.dd"));
                    PDFReport.FoFejlec.SzuroAdd("Bizonylat típus: " + par.biznevek);
                    PDFReport.FoFejlec.SzuroAdd("Fizetési módok: " + par.fiznevek);
                    if (!String.IsNullOrWhiteSpace(par.orszag) || !String.IsNullOrWhiteSpace(par.torszag))
                        PDFReport.FoFejlec.SzuroAdd("Keresett c. azonosító: " + par.orszag + "-" + par.torszag);
                    PDFReport.FoFejlecPrint();

                    // Row font size is 8 in portrait and 9 in landscape.
                    int fsz = 0;
                    if (PDFReport.Oldaltipus == 0)
                    {
                        fsz = 8;
                    }
                    else
                    {
                        fsz = 9;
                    }
                    // Row layout 2 is the product heading row: two columns of 20 and 80 that fill
                    // the full table width of 100.
                    PDFReport.r[2].fontsize = fsz;
                    PDFReport.r[2].fontstyle = 2;
                    PDFReport.r[2].fejfontstyle = 2;
                    PDFReport.r[2].oszlopokszama = 2;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].szelesseg[0] = 20;
                    PDFReport.r[2].szelesseg[1] = 80;

                    PDFReport.r[2].fejlecadat[0] = "Cikkszám:";
                    PDFReport.r[2].fejlecadat[1] = "Cikk:";

                    // Row layout 1 is the detail and total row: nine columns whose widths 8 x 10 +
                    // 20 add up to 100. Arreslista writes adat[0..8] in this same column order.
                    PDFReport.r[1].fontsize = fsz;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 9;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].szelesseg[1] = 10;
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].szelesseg[3] = 20;
                    PDFReport.r[1].szelesseg[4] = 10;
                    PDFReport.r[1].szelesseg[5] = 10;
                    PDFReport.r[1].szelesseg[6] = 10;
                    PDFReport.r[1].szelesseg[7] = 10;
                    PDFReport.r[1].szelesseg[8] = 10;

                    PDFReport.r[1].fejlecadat[0] = "Teljesítés dátum";       //                    // 10
                    PDFReport.r[1].fejlecadat[1] = "Bizonylatszám";  //           // 10
                    PDFReport.r[1].fejlecadat[2] = "Partner";        //    // 10
                    PDFReport.r[1].fejlecadat[3] = "Név";           //      // 20
                    PDFReport.r[1].fejlecadat[4] = "Készlet";      //     // 10
                    PDFReport.r[1].fejlecadat[5] = "Nettó besz.";         //  // 10
                    PDFReport.r[1].fejlecadat[6] = "Áfa besz.";        //   // 10
                    PDFReport.r[1].fejlecadat[7] = "Bizonylat árrés";  //    // 10
                    PDFReport.r[1].fejlecadat[8] = "Árrés %";           //   // 10

                    // Alignment 2 is applied to the five numeric columns (quantity, sales, cost,
                    // margin, margin %).
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].igazitas[8] = 2;
                }
                if (listatip == 1)
                {
                    DateTime datumig = Convert.ToDateTime(Datumig.SelectedDate);
                    DateTime datumtol = Convert.ToDateTime(Datumtol.SelectedDate);
                    CegadatokXmlbol cg = dbclient.CegnevRead(prgvar.Cegnyitasbolcegadat.Id);
                    int pPUID = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                    PDFReport.fname = prgvar.PdfListDir + "" + prgvar.Aktuseradat.kruserid.ToString() + "arreslista.pdf";

                    PDFReport.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                    PDFReport.regfelh = Listarakerulocegnev;
                    PDFReport.PRGNEV = prgvar.programnev;
                    PDFReport.PRGVER = prgvar.prgver;

                    PDFReport.FoFejlec.tablak = "";
                    PDFReport.Oldaltipus = 0; if (rbFekvo.IsChecked == true) PDFReport.Oldaltipus = 1;
                    PDFReport.Fonttipus = betutipcombo.SelectedIndex;

                    PDFReport.FoFejlec.listanev = "Készlet lista";
                    PDFReport.FoFejlec.SzuroAdd("Dátum: " + datumtol.ToString("yyyy.MM.dd"));
                    if (!String.IsNullOrWhiteSpace(par.orszag) || !String.IsNullOrWhiteSpace(par.torszag))
                        PDFReport.FoFejlec.SzuroAdd("Keresett c. azonosító: " + par.orszag + "-" + par.torszag);
                    PDFReport.FoFejlecPrint();

                    int fsz = 0;
                    if (PDFReport.Oldaltipus == 0)
                    {
                        fsz = 8;
                    }
                    else
                    {
                        fsz = 9;
                    }
                    // Stock layout: seven columns of 10 + 40 + 5 x 10 = 100. Code and name sit
                    // here rather than in a separate heading row, because Keszletlista prints them
                    // on a product's first row only.
                    PDFReport.r[1].fontsize = fsz;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 7;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].szelesseg[1] = 40;
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].szelesseg[3] = 10;
                    PDFReport.r[1].szelesseg[4] = 10;
                    PDFReport.r[1].szelesseg[5] = 10;
                    PDFReport.r[1].szelesseg[6] = 10;

                    PDFReport.r[1].fejlecadat[0] = "Cikkszám:";
                    PDFReport.r[1].fejlecadat[1] = "Cikk:";
                    PDFReport.r[1].fejlecadat[2] = "Raktár";
                    PDFReport.r[1].fejlecadat[3] = "Készlet";
                    PDFReport.r[1].fejlecadat[4] = "Mért.e.";
                    PDFReport.r[1].fejlecadat[5] = "Egységár";
                    PDFReport.r[1].fejlecadat[6] = "Érték";


                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                }
                // Only the PDF path sets the name here; the spreadsheet path sets it below.
                par.pdffilename = PDFReport.fname;
            }
            else
            {

                // The spreadsheet has no product heading rows, so product code and name lead every
                // data row: 11 columns for the margin list, against 9 in the PDF detail row.
                // Write(true) emits the header row.
                if (listatip == 0)
                {
                    Int16 col = 1;
                    csv.Cellamodi(col++, "Cikkszám:", csvCellState.String);
                    csv.Cellamodi(col++, "Cikk:", csvCellState.String);
                    csv.Cellamodi(col++, "Teljesítés dátum", csvCellState.String);
                    csv.Cellamodi(col++, "Bizonylatszám", csvCellState.String);
                    csv.Cellamodi(col++, "Partner", csvCellState.String);
                    csv.Cellamodi(col++, "Név", csvCellState.String);
                    csv.Cellamodi(col++, "Készlet", csvCellState.String);
                    csv.Cellamodi(col++, "Nettó besz.", csvCellState.String);
                    csv.Cellamodi(col++, "Áfa besz.", csvCellState.String);
                    csv.Cellamodi(col++, "Bizonylat árrés", csvCellState.String);
                    csv.Cellamodi(col++, "Árrés %", csvCellState.String);
                    csv.Write(true);
                }
                if (listatip == 1)
                {
                    Int16 col = 1;
                    csv.Cellamodi(col++, "Cikkszám:", csvCellState.String);
                    csv.Cellamodi(col++, "Cikk:", csvCellState.String);
                    csv.Cellamodi(col++, "Raktár", csvCellState.String);
                    csv.Cellamodi(col++, "Készlet", csvCellState.String);
                    csv.Cellamodi(col++, "Mért.e.", csvCellState.String);
                    csv.Cellamodi(col++, "Egységár", csvCellState.String);
                    csv.Cellamodi(col++, "Érték", csvCellState.String);
                    csv.Write(true);
                }
                // Starts as .xlsx; the report methods switch the extension to .csv when csv.csv is
                // set and update par.pdffilename so the viewer opens the saved file.
                csv.filename = prgvar.ExcelDir + "" + prgvar.Aktuseradat.kruserid.ToString() + "arreslista.xlsx";
                par.pdffilename = csv.filename;
            }
        }
        /// <summary>
        /// Builds a FIFO (fifo = 1) stock-value request for one product over par.datumtol up to the
        /// given date and passes it, with keszletsegedlist and the open context, to the helper. If
        /// the helper sets hiba, the price becomes 0, which makes the cost columns 0 for that row.
        /// </summary>
        private decimal Egysegar(webkalmarEntities ent, int termekid, DateTime datumig)
        {
            keszletertek keszsegedadat = new keszletertek();
            keszsegedadat.termekid = termekid;
            keszsegedadat.fifo = 1;
            keszsegedadat.datumtol = par.datumtol;
            keszsegedadat.datumig = datumig;
            keszsegedadat.csekelabe = false;
            keszsegedadat.listakod = par.listakod;
            dbclient.Mennyiakeszletertek(ref keszsegedadat, keszletsegedlist, ent);
            return keszsegedadat.hiba ? decimal.Zero : Convert.ToDecimal(keszsegedadat.egysar);
        }
        /// <summary>
        /// Stock quantity of one product in one warehouse at the given date, as torzsadatok counts
        /// it (the stock parts switched on in prgvar.milyenkeszlet).
        /// </summary>
        private decimal keszletmennyi(webkalmarEntities ent, int termekid, string raktid, DateTime datum)
        {
            // The helper takes the warehouse before the product, the reverse of this wrapper's
            // parameter order.
            return Convert.ToDecimal(dbclient.KeszletMennyi(ent, raktid, termekid, datum));
        }
        /// <summary>
        /// Margin report: for each product returned by the master query, it reads the product's
        /// sale lines in the period, prices each line's quantity at the FIFO unit price on its
        /// fulfilment date, and prints the lines, a product subtotal and a grand total.
        /// </summary>
        private void Arreslista()
        {
            // cm1000 is 1 and c1000 is 100: they build the discount factor (1 + engedmeny / 100)
            // and scale margins to percent.
            int cm1000 = 1;
            int c1000 = 100;

            // The PDF report object is created even for spreadsheet output, because pdffejlecset
            // takes both objects; csv exists only when output is 1.
            TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
            csvcreate csv = null;
            if (par.output == 1)
            {
                csv = new csvcreate();
            }

            pdffejlecset(PDFReport, csv, par.output == 0, 0);

            // Sqls builds the query texts from the current par values.
            Sqls sqls = new Sqls(par);
            Nullable<decimal> osdb = 0;
            Nullable<decimal> esdb = 0;

            using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString))
            {
                // Refills the lookup list for the selected period; the Egysegar calls below depend
                // on it.
                keszletsegedlist = dbclient.elabesegedfeltolt(wkdc, par.datumtol, par.datumig, false);
                // Products are taken from the master query filtered by dates and item-code bounds.
                // ToList reads the whole result first, so the nested per-product queries on the
                // same context do not run while this result set is still open.
                foreach (var master in wkdc.Database.SqlQuery<arresmasteritem>(sqls.arresmaster, new SqlParameter("@datumtol", par.datumtol), new SqlParameter("@datumig", par.datumig), new SqlParameter("@orszag", par.orszag), new SqlParameter("@torszag", par.torszag)).ToList())
                {
                    if (par.output == 0)
                    {
                        PDFReport.r[2].adat[0] = master.kid1;
                        PDFReport.r[2].adat[1] = master.nev;
                        PDFReport.TablazatSorRajzol(2, true);
                    }
                    // Detail lines of one product within the period.
                    var s = wkdc.Database.SqlQuery<arresdetailitem>(sqls.arresdetail, new SqlParameter("@datumtol", par.datumtol), new SqlParameter("@datumig", par.datumig), new SqlParameter("@termekid", master.termekid)).ToList();
                    Nullable<decimal> osbr = 0;
                    Nullable<decimal> esbr = 0;
                    Nullable<decimal> mb = 0;
                    // Goes false after the first detail row is drawn, so only a product's first
                    // row passes true to TablazatSorRajzol.
                    bool first = true;
                    foreach (var item in s)
                    {
                        Nullable<decimal> ertek1 = 0;
                        Nullable<decimal> ertek2 = 0;
                        // Lines with a currency name are valued in foreign currency and converted
                        // with arfolyam. E.g. mennyiseg 2, nettodevizaeladar 10, engedmeny 0 and
                        // arfolyam 400 give 2 * 10 * 1 * 400 = 8000.
                        if (!String.IsNullOrEmpty(item.devrovnev))
                        {
                            ertek2 = item.mennyiseg * item.nettodevizaeladar * (cm1000 + item.engedmeny / c1000) * item.arfolyam;
                        }
                        else
                        {
                            ertek2 = item.mennyiseg * item.nettoeladar * (cm1000 + item.engedmeny / c1000);
                        }
                        // The quantity is mennyiseg times viszony. The cost is that quantity times
                        // the unit price on the line's fulfilment date; a null quantity gives a
                        // cost of 0.
                        ertek1 = item.mennyiseg * item.viszony;
                        decimal beszarak = (ertek1 ?? decimal.Zero) * Egysegar(wkdc, master.termekid, Convert.ToDateTime(item.teljdat));
                        // Per-product running sums: osbr holds sales value, esbr quantity and mb
                        // cost.
                        osbr = osbr + ertek2;
                        esbr = esbr + ertek1;
                        mb = mb + beszarak;
                        if (par.output == 0)
                        {
                            PDFReport.r[1].adat[0] = (Convert.ToDateTime(item.teljdat)).ToString("yyyy.MM.dd"); // 10
                            PDFReport.r[1].adat[1] = item.bszamstr;    //  10
                            PDFReport.r[1].adat[2] = item.partnerid.ToString();  //    10
                            PDFReport.r[1].adat[3] = (item.nev1 + " " + item.nev2).Trim();  //      20
                            // The quantity uses dbformat; the money columns use no decimals.
                            PDFReport.r[1].adat[4] = string.Format(dbformat, ertek1);  //     10
                            PDFReport.r[1].adat[5] = string.Format("{0:N0}", ertek2);  //   10
                            PDFReport.r[1].adat[6] = string.Format("{0:N0}", beszarak);  //     10
                            PDFReport.r[1].adat[7] = string.Format("{0:N0}", ertek2 - beszarak);  //   10
                            // Margin % is 100 * (sales - cost) / sales; e.g. sales 1000 and cost
                            // 750 give 25. A zero sales value prints "-" instead of dividing by
                            // zero.
                            if (ertek2 != decimal.Zero)
                                PDFReport.r[1].adat[8] = string.Format("{0:N0}", strproc.mker(Convert.ToDouble((c1000 * (ertek2 - beszarak)) / ertek2), 2));   //   10
                            else
                                PDFReport.r[1].adat[8] = "-";
                            PDFReport.TablazatSorRajzol(1, first);
                            first = false;
                        }
                        if (par.output == 1)
                        {
                            // Spreadsheet rows receive raw numeric values instead of formatted
                            // text, with the same column order as the header written by
                            // pdffejlecset.
                            Int16 col = 1;
                            csv.Cellamodi(col++, master.kid1, csvCellState.String);
                            csv.Cellamodi(col++, master.nev, csvCellState.String);
                            csv.Cellamodi(col++, (Convert.ToDateTime(item.teljdat)).ToString("yyyy.MM.dd"), csvCellState.String);
                            csv.Cellamodi(col++, item.bszamstr, csvCellState.String);
                            csv.Cellamodi(col++, item.partnerid);
                            csv.Cellamodi(col++, (item.nev1 + " " + item.nev2).Trim(), csvCellState.String);
                            csv.Cellamodi(col++, ertek1);
                            csv.Cellamodi(col++, ertek2);
                            csv.Cellamodi(col++, beszarak);
                            csv.Cellamodi(col++, ertek2 - beszarak);
                            if (ertek2 != decimal.Zero)
                                csv.Cellamodi(col++, Convert.ToDecimal(strproc.mker(Convert.ToDouble((c1000 * (ertek2 - beszarak)) / ertek2), 2)));
                            else
                                csv.Cellamodi(col++, "-", csvCellState.String);
                            csv.Write(true);
                        }
                    }
                    // Product subtotal, preceded by a line feed and a rule across the full width.
                    // The grand sums osdb (sales) and esdb (cost) are added only here, in the PDF
                    // branch, which is also the only place they are printed.
                    if (par.output == 0)
                    {
                        PDFReport.r[1].adat[0] = ""; // 10
                        PDFReport.r[1].adat[1] = "";    //  10
                        PDFReport.r[1].adat[2] = "";  //    10
                        PDFReport.r[1].adat[3] = "Termék összesen:";  //      20
                        PDFReport.r[1].adat[4] = string.Format(dbformat, esbr);  //     10
                        PDFReport.r[1].adat[5] = string.Format("{0:N0}", osbr);  //   10
                        PDFReport.r[1].adat[6] = string.Format("{0:N0}", mb);  //     10
                        PDFReport.r[1].adat[7] = string.Format("{0:N0}", osbr - mb);  //   10

                        if (osbr != decimal.Zero)
                            PDFReport.r[1].adat[8] = string.Format("{0:N0}", strproc.mker(Convert.ToDouble((c1000 * (osbr - mb)) / osbr), 2));   //   10
                        else
                            PDFReport.r[1].adat[8] = "-";
                        PDFReport.Soremeles(1);
                        PDFReport.Vonalrajzol(0, 100);
                        PDFReport.TablazatSorRajzol(1, false);
                        osdb = osdb + osbr;
                        esdb = esdb + mb;
                    }

                }
            }
            // Grand total row: the quantity column is left blank, then sales, cost, margin and
            // margin % use the same formula as the lines, with "-" when total sales are zero.
            if (par.output == 0)
            {
                PDFReport.r[1].adat[0] = ""; // 10
                PDFReport.r[1].adat[1] = "";    //  10
                PDFReport.r[1].adat[2] = "";  //    10
                PDFReport.r[1].adat[3] = "Összesen:";  //      20
                PDFReport.r[1].adat[4] = "";  //     10
                PDFReport.r[1].adat[5] = string.Format("{0:N0}", osdb);  //   10
                PDFReport.r[1].adat[6] = string.Format("{0:N0}", esdb);  //     10
                PDFReport.r[1].adat[7] = string.Format("{0:N0}", osdb - esdb);  //   10
                if (osdb != decimal.Zero)
                    PDFReport.r[1].adat[8] = string.Format("{0:N0}", strproc.mker(Convert.ToDouble((c1000 * (osdb - esdb)) / osdb), 2));   //   10
                else
                    PDFReport.r[1].adat[8] = "-";   //   10
                PDFReport.Soremeles(1);
                PDFReport.Vonalrajzol(0, 100);
                PDFReport.TablazatSorRajzol(1, false);
                // Finalises the document and saves it; a one-element buffer is passed by ref to
                // pdfSave.
                PDFReport.Veglegesit();
                PDFReport.kellsave = true;
                byte[] b = new byte[1];
                PDFReport.pdfSave(ref b);
            }
            // When csv.csv is set, the file is saved with a .csv extension, and par.pdffilename
            // follows so bizonylatnyomtatas opens the file that was actually written.
            if (par.output == 1)
            {
                if (csv.csv)
                {
                    csv.filename = Path.ChangeExtension(csv.filename, "csv");
                    par.pdffilename = csv.filename;
                }
                csv.Save();
            }
        }
        /// <summary>
        /// Stock report: for each product in the item-code range it visits every warehouse and
        /// prints the quantity at par.datumtol, the FIFO unit price and the value, skipping
        /// warehouses with zero stock, with a product subtotal and a grand total.
        /// </summary>
        private void Keszletlista()
        {
            TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
            csvcreate csv = null;
            if (par.output == 1)
            {
                csv = new csvcreate();
            }

            pdffejlecset(PDFReport, csv, par.output == 0, 1);

            Sqls sqls = new Sqls(par);
            Nullable<decimal> osdb = 0;
            Nullable<decimal> esdb = 0;

            using (webkalmarEntities wkdc = new webkalmarEntities(ConnectionString))
            {
                // The lookup list is refilled for datumtol..datumig even in stock mode, using the
                // hidden Datumig value that was set on load or by the user.
                keszletsegedlist = dbclient.elabesegedfeltolt(wkdc, par.datumtol, par.datumig, false);
                // The master query here is filtered only by the item-code bounds, not by dates.
                foreach (var master in wkdc.Database.SqlQuery<keszletmasteritem>(sqls.keszletmaster, new SqlParameter("@orszag", par.orszag), new SqlParameter("@torszag", par.torszag)).ToList())
                {
                    // All warehouses, ordered by raktid, are read again for each product.
                    var s = wkdc.raktar.OrderBy(x => x.raktid).ToList();
                    Nullable<decimal> osbr = 0;
                    Nullable<decimal> esbr = 0;
                    bool first = true;

                    foreach (var item in s)
                    {
                        // The unit price does not depend on the warehouse, so every warehouse row
                        // of a product shows the same price; the quantity is taken at
                        // par.datumtol.
                        decimal beszarak = Egysegar(wkdc, master.termekid, Convert.ToDateTime(par.datumtol));
                        var ocnt = keszletmennyi(wkdc, master.termekid, item.raktid, par.datumtol);
                        // Warehouses with zero quantity produce no row. E.g. 3 units at a unit
                        // price of 1200 print a value of 3600 and add 3 to osbr and 3600 to esbr.
                        if (ocnt != decimal.Zero)
                        {
                            osbr = osbr + ocnt;
                            esbr = esbr + beszarak * ocnt;

                            if (par.output == 0)
                            {
                                // Code and name appear only on the product's first printed row;
                                // later warehouse rows leave them empty.
                                PDFReport.r[1].adat[0] = (first ? master.kid1 : string.Empty); // 10
                                PDFReport.r[1].adat[1] = (first ? master.nev : string.Empty);    //  10
                                PDFReport.r[1].adat[2] = item.raktid;  //    10
                                PDFReport.r[1].adat[3] = string.Format(dbformat, ocnt);  //      20
                                PDFReport.r[1].adat[4] = master.knev;  //     10
                                PDFReport.r[1].adat[5] = string.Format("{0:N0}", beszarak);  //   10
                                PDFReport.r[1].adat[6] = string.Format("{0:N0}", beszarak * ocnt);  //     10
                                PDFReport.TablazatSorRajzol(1, first);
                                first = false;
                            }
                            if (par.output == 1)
                            {
                                Int16 col = 1;
                                csv.Cellamodi(col++, master.kid1, csvCellState.String);
                                csv.Cellamodi(col++, master.nev, csvCellState.String);
                                csv.Cellamodi(col++, item.raktid, csvCellState.String);
                                csv.Cellamodi(col++, ocnt);
                                csv.Cellamodi(col++, master.knev, csvCellState.String);
                                csv.Cellamodi(col++, beszarak);
                                csv.Cellamodi(col++, beszarak * ocnt);
                                csv.Write(true);
                            }
                        }
                    }
                    // A product whose total quantity is zero gets no subtotal and adds nothing to
                    // the grand totals (osdb quantity, esdb value).
                    if (par.output == 0 && osbr != decimal.Zero)
                    {
                        PDFReport.r[1].adat[0] = ""; // 10
                        PDFReport.r[1].adat[1] = "";    //  10
                        PDFReport.r[1].adat[2] = "Termék összesen:";  //    10
                        PDFReport.r[1].adat[3] = string.Format(dbformat, osbr);  //      20
                        PDFReport.r[1].adat[4] = "";  //     10
                        PDFReport.r[1].adat[5] = "";  //   10
                        PDFReport.r[1].adat[6] = string.Format("{0:N0}", esbr);  //     10
                        PDFReport.Soremeles(1);
                        PDFReport.Vonalrajzol(0, 100);
                        PDFReport.TablazatSorRajzol(1, false);
                        osdb += osbr;
                        esdb += esbr;
                    }
                }
            }
            // The grand total row puts the summed quantity in column 3 and the summed value in
            // column 6, and then the PDF is finalised and saved the same way as in Arreslista.
            if (par.output == 0)
            {
                PDFReport.r[1].adat[0] = ""; // 10
                PDFReport.r[1].adat[1] = "";    //  10
                PDFReport.r[1].adat[2] = "Összesen:";  //    10
                PDFReport.r[1].adat[3] = string.Format(dbformat, osdb);  //      20
                PDFReport.r[1].adat[4] = "";  //     10
                PDFReport.r[1].adat[5] = "";  //   10
                PDFReport.r[1].adat[6] = string.Format("{0:N0}", esdb);  //     10
                PDFReport.Soremeles(1);
                PDFReport.Vonalrajzol(0, 100);
                PDFReport.TablazatSorRajzol(1, false);
                PDFReport.Veglegesit();
                PDFReport.kellsave = true;
                byte[] b = new byte[1];
                PDFReport.pdfSave(ref b);
            }
            if (par.output == 1)
            {
                if (csv.csv)
                {
                    csv.filename = Path.ChangeExtension(csv.filename, "csv");
                    par.pdffilename = csv.filename;
                }
                csv.Save();
            }

        }
    }
}
