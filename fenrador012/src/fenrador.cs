/*
 * Prints, for each raktid and product, the document lines of a chosen period with a running
 * balance and per-category totals, and exports the rows of a second query as a PDF, a CSV file or
 * a semicolon-separated .fed text file. When the control is loaded it fills its combo boxes and
 * date pickers through the torzsadatok client, restores stored selections from the cegpar string
 * and binds the product grid. Each report button first writes the current selections into cegpar
 * and stores it with CegadatModi, then builds SQL text with Listasql and runs it on an Entity
 * Framework context with SqlParameters. The rows are then drawn into a TPDFReport whose table rows
 * pdffejlecset laid out beforehand. Editing a text box beside the grid writes the value into the
 * param string of the selected product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.IO;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using alcoholexcise;
using obratiacommon;
using obratia;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {
        /// <summary>
        /// Identity and menu texts returned by the Get methods below; the constructor sets all
        /// four.
        /// </summary>
        public string GUID;
        public string TitleText;
        public string Description;
        public string MenuName;
        private int userid;
        private bool isDemo;
        private bool regisztralt;
        private Int16 aktidoszak_id;
        private string cegnev;
        private string listarakerulocegnev;
        /// <summary>
        /// Opens every webkalmarEntities context in this control, including the one in GridDatabind
        /// that runs on Loaded. It is empty until SetConnectionString or the property sets it, so
        /// the host must set it before the control is shown.
        /// </summary>
        private string connectionString;
        private obratia.cegadat cegadatok;
        /// <summary>
        /// Set to 323 in the constructor. It becomes part of the PDF file name, is given to
        /// csvcreate as Listakod and is handed to the selection popup.
        /// </summary>
        private int listakod;
        /// <summary>
        /// Parameter string read by GetCegadatxml on load. Both report buttons write their
        /// selections into it with the strproc setters and store it back through CegadatModi.
        /// </summary>
        private string cegpar;
        /// <summary>
        /// Used for lookup lists and for storing cegpar. The grid, report and product-update code
        /// instead open their own context with connectionString.
        /// </summary>
        private obratia.torzsadatok dbclient;

        public int Userid
        {
            get
            {
                return userid;
            }
            set
            {
                userid = value;
            }
        }

        public Boolean IsDemo
        {
            get
            {
                return isDemo;
            }
            set
            {
                isDemo = value;
            }
        }

        public Boolean Regisztralt
        {
            get
            {
                return regisztralt;
            }
            set
            {
                regisztralt = value;
            }
        }

        public Int16 Aktidoszak_id
        {
            get
            {
                return aktidoszak_id;
            }
            set
            {
                aktidoszak_id = value;
            }
        }

        public string Cegnev
        {
            get
            {

                return cegnev;
            }
            set
            {
                cegnev = value;
            }
        }

        public string Listarakerulocegnev
        {
            get
            {
                return listarakerulocegnev;
            }
            set
            {
                listarakerulocegnev = value;
            }
        }



        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }

        public obratia.cegadat Cegadatok
        {
            get
            {
                return cegadatok;
            }
            set
            {
                cegadatok = value;
            }
        }

        /// <summary>
        /// The Get and Set methods return or assign the same fields as the properties. SetUserid
        /// writes the field directly, which has the same effect as the Userid setter.
        /// </summary>
        public string GetDescription()
        {
            return Description;
        }

        public void SetConnectionString(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Width and Height are the FrameworkElement values, which WPF leaves as NaN unless XAML or
        /// code sets them.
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

        public void SetCegadat(obratia.cegadat cg)
        {
            cegadatok = cg;
        }

        /// <summary>
        /// Returns true and leaves badat unchanged.
        /// </summary>
        public bool BizonylatTarolasUtanFuttatottProc(ref obratia.tbizadat badat)
        {
            return true;
        }

         /// <summary>
         /// Gives every field a starting value before InitializeComponent builds the XAML tree.
         /// Loaded is hooked last, so lists, dates and the grid are filled only when WPF shows the
         /// control, which is also when connectionString is first used.
         /// </summary>
         public fenrador()
        {
            GUID = "93716E0B46BB79D59E4A7655C79B08BB";
            TitleText = "Alkoholtermékek árumozgása";
            Description = "Alkoholtermékek árumozgása";
            MenuName = "Alkohóles termékek forgalma, monipulálások";
            userid = 0;
            isDemo = true;
            regisztralt = false;
            aktidoszak_id = 0;
            cegnev = "Teszt Bt.";
            listarakerulocegnev = string.Empty;
            connectionString = string.Empty;
            cegadatok = new obratia.cegadat();
            this.listakod = 323;
            this.cegpar = string.Empty;

            this.dbclient = new obratia.torzsadatok();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(fenrador_Loaded);
           
        }

        /// <summary>
        /// Fills every selector, sets both date ranges to the current calendar month, restores
        /// stored values from cegpar and binds the grid. WPF may raise Loaded again when the
        /// control re-enters a visual tree; all of this then runs again and replaces the user's
        /// current selections.
        /// </summary>
        void fenrador_Loaded(object sender, RoutedEventArgs e)
        {

            // The same list instance feeds all three partner-group boxes, so a given index means
            // the same group in each. btnLista_Click relies on this when it compares their
            // indices.
            List<obratia.pcsoptip> myList = this.dbclient.GetAllPartnercsoport();

            adoraktar.ItemsSource = myList;
            adoraktar.DisplayMemberPath = "pcstipnev";
            adoraktar.SelectedIndex = 0;

            nagyker.ItemsSource = myList;
            nagyker.DisplayMemberPath = "pcstipnev";
            nagyker.SelectedIndex = 0;

            kisker.ItemsSource = myList;
            kisker.DisplayMemberPath = "pcstipnev";
            kisker.SelectedIndex = 0;

            // This entry, with an empty raktid, is placed at index 0. Listasql and pdffejlecset
            // treat index 0 as no raktar filter.
            obratia.raktar newitem = new obratia.raktar();
            newitem.raktarnev = "Összes raktár";
            newitem.raktid = string.Empty;
            List<obratia.raktar> myraktar = this.dbclient.GetAllraktar();
            myraktar.Insert(0, newitem);
            raktar.ItemsSource = myraktar;
            raktar.DisplayMemberPath = "raktarnev";
            raktar.SelectedIndex = 0;

            List<obratia.tcsoptip> myCikkCsoport = this.dbclient.GetAllCikkcsoport();
            // The entry with tcstipid 0 goes to index 0 of both category boxes. Listasql(0) adds
            // its category join only when the index is not 0, and Listasql(1) treats @param2 = 0
            // as no filter, so this 0 must not equal a real tcstipid.
            obratia.tcsoptip csNew = new obratia.tcsoptip();
            csNew.tcsnev = "Összes csoport";
            csNew.tcstipid = 0;
            myCikkCsoport.Insert(0, csNew);
            this.CikkCsopid.ItemsSource = myCikkCsoport;
            this.CikkCsopid.DisplayMemberPath = "tcsnev";
            this.CikkCsopid.SelectedIndex = 0;

            this.CikkCsopidv.ItemsSource = myCikkCsoport;
            this.CikkCsopidv.DisplayMemberPath = "tcsnev";
            this.CikkCsopidv.SelectedIndex = 0;

            DateTime tol, ig;

            // tol is the first day of the current month and ig its last day.
            tol = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            ig = DateTime.Now;
            // In December, Month + 1 would be 13, which the DateTime constructor rejects, so that
            // case rolls over to January 1 of the next year. Taking one day off the first of the
            // next month gives the last day: for April, May 1 minus one day is April 30, and for
            // February the result is 28 or 29 as the year requires.
            if (DateTime.Now.Month < 12)
            {
                ig = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1);
                ig = ig.AddDays(-1);
            }
            else
            {
                ig = new DateTime(DateTime.Now.Year + 1, 1, 1);
                ig = ig.AddDays(-1);
            }
            // DisplayDate, SelectedDate and Text are all set, so the picker opens on this month
            // and shows the yyyy.MM.dd form. The report buttons read SelectedDate.
            Datumtol.DisplayDate = tol;
            Datumtol.SelectedDate = tol;
            Datumtol.Text = tol.ToString("yyyy.MM.dd");

            Datumig.DisplayDate = ig;
            Datumig.SelectedDate = ig;
            Datumig.Text = ig.ToString("yyyy.MM.dd");

            // cegpar must be read before the three selections below and the text boxes, since they
            // all take their stored values from it.
            cegpar = this.dbclient.GetCegadatxml();

            // def is the pcstipid of the first partner group, or the pcstipid of a new pcsoptip
            // when the list is empty, and is handed to FindIntegerParam for each key. If a stored
            // id matches no entry, FirstOrDefault yields null and that box is left without the
            // index 0 selection made above.
            int def = (myList.FirstOrDefault() ?? new obratia.pcsoptip()).pcstipid;
            this.adoraktar.SelectedItem = myList.FirstOrDefault(x => x.pcstipid == obratiacommon.strproc.FindIntegerParam(this.cegpar, "adoraktarid", def));
            this.nagyker.SelectedItem = myList.FirstOrDefault(x => x.pcstipid == obratiacommon.strproc.FindIntegerParam(this.cegpar, "nagykerid", def));
            this.kisker.SelectedItem = myList.FirstOrDefault(x => x.pcstipid == obratiacommon.strproc.FindIntegerParam(this.cegpar, "kiskerid", def));

            this.Datumtolv.DisplayDate = tol;
            this.Datumtolv.SelectedDate = tol;
            this.Datumtolv.Text = tol.ToString("yyyy.MM.dd");

            this.Datumigv.DisplayDate = ig;
            this.Datumigv.SelectedDate = ig;
            this.Datumigv.Text = ig.ToString("yyyy.MM.dd");

            // Stored values fill the export text boxes, each passed through SafeSubstring with the
            // length shown. Only pmrendeletszam and fajlsorszam get non-empty fallbacks for
            // FindStringParam.
            this.adoszam.Text = obratiacommon.strproc.FindStringParam(this.cegpar, "adoszam", string.Empty).SafeSubstring(0, 8);
            this.jovengszam.Text = obratiacommon.strproc.FindStringParam(this.cegpar, "jovengszam", string.Empty).SafeSubstring(0, 13);
            this.telephelyengszam.Text = obratiacommon.strproc.FindStringParam(this.cegpar, "telephelyengszam", string.Empty).SafeSubstring(0, 20);
            this.pmrendeletszam.Text = obratiacommon.strproc.FindStringParam(this.cegpar, "pmrendeletszam", "1032/20") .SafeSubstring(0, 9);
            this.fajlsorszam.Text = obratiacommon.strproc.FindStringParam(this.cegpar, "fajlsorszam", "00").SafeSubstring(0, 2);

            // The grid is bound last, with connectionString, after every selector has been filled.
            this.GridDatabind();
        }

        /// <summary>
        /// Copies every termek row into a cikwidthkiszereles object for dgItems. The list is fully
        /// built inside the using block, so the grid keeps its rows after the context is disposed.
        /// For a product whose param is null or empty, the three param-derived fields keep the
        /// values that cikwidthkiszereles starts with.
        /// </summary>
        private void GridDatabind()
        {
            using (var EM = new obratia.webkalmarEntities(this.connectionString))
            {
                var ctermeklist = new List<cikwidthkiszereles>();
                foreach (var ctm in EM.termek)
                {
                    var newctm = new cikwidthkiszereles();
                    newctm.termekid = ctm.termekid;
                    newctm.kid1 = ctm.kid1;
                    newctm.kid2 = ctm.kid2;
                    newctm.nev = ctm.nev;
                    newctm.tipus = ctm.tipus;
                    if (!string.IsNullOrEmpty(ctm.param))
                    {
                        // TextBox_LostFocus writes into param under the sending text box's Name,
                        // so a text box updates one of these keys only if its Name equals the key.
                        newctm.vpopmennyisegiegyseg = obratiacommon.strproc.FindStringParam(ctm.param, "popmennyisegiegyseg", string.Empty);
                        newctm.kiszerelestipus = obratiacommon.strproc.FindStringParam(ctm.param, "kiszerelestipus", string.Empty);
                        newctm.alkoholfok = obratiacommon.strproc.FindStringParam(ctm.param, "alkoholfok", string.Empty);
                    }
                    // A tipus of 1 (service) is shown ticked in the read-only checkbox column.
                    newctm.Szolgaltatas = Convert.ToInt16(ctm.tipus) == 1;

                    ctermeklist.Add(newctm);

                }

                // The grid is given a plain List, so adding or removing products later will not
                // show until GridDatabind runs again.
                this.dgItems.ItemsSource = ctermeklist;
            }
        }

        /// <summary>
        /// Lays out PDFReport before any data row is drawn: file name, titles, filter lines in the
        /// page header, and the font, widths, captions and alignment of table rows r[1] to r[5].
        /// listatip 0 prepares what btnLista_Click fills and listatip 1 what btnListav_Click fills.
        /// With pdf false nothing is set. The callers write only the adat cells left open here and
        /// then draw rows by number.
        /// </summary>
        private void pdffejlecset(obratia.TPDFReport PDFReport, bool pdf, Int16 listatip)
        {
            if (pdf)
            {

                if (listatip == 0)
                {
                    // listatip 0 takes its period from Datumtol and Datumig, and listatip 1 from
                    // Datumtolv and Datumigv.
                    var igdat = Convert.ToDateTime(Datumig.SelectedDate);
                    var toldat = Convert.ToDateTime(Datumtol.SelectedDate);

                    var cego = dbclient.CegnevRead(obratia.prgvar.Cegnyitasbolcegadat.Id);
                    int ktid = Convert.ToInt32(obratia.prgvar.Aktuseradat.kruserid);

                    // The path is PdfListDir, a backslash, listakod, an underscore and kruserid.
                    // With listakod 323 and kruserid 5 the file is 323_5.pdf, so both reports
                    // write to the same name and each run for the same user replaces it.
                    PDFReport.fname = obratia.prgvar.PdfListDir + "\\" + listakod.ToString() + "_" + obratia.prgvar.Aktuseradat.kruserid.ToString() + ".pdf";
                    PDFReport.cegnev = obratia.prgvar.Cegnyitasbolcegadat.Nev;
                    PDFReport.regfelh = this.Listarakerulocegnev;
                    PDFReport.PRGNEV = obratia.prgvar.programnev;
                    PDFReport.PRGVER = obratia.prgvar.prgver;
                    PDFReport.FoFejlec.tablak = "Selejt napló tételei";
                    PDFReport.Oldaltipus = 0;
                    // Checking rbFekvo sets Oldaltipus to 1, which below also raises the font size
                    // from 8 to 9.
                    if (this.rbFekvo.IsChecked == true) PDFReport.Oldaltipus = 1;
                    PDFReport.Fonttipus = this.betutipcombo.SelectedIndex;
                    PDFReport.FoFejlec.listanev = "Szolgáltatás, készlet mozgások listázása";
                    // The raktar, selected-partner and category lines are added under the same
                    // conditions that Listasql(0) uses to add those filters, so the header lists
                    // exactly the active filters.
                    PDFReport.FoFejlec.SzuroAdd("Idoszak: " + toldat.ToString("yyyy.MM.dd") + " - " + igdat.ToString("yyyy.MM.dd"));
                    if (raktar.SelectedIndex != 0)
                        PDFReport.FoFejlec.SzuroAdd("Raktár: " + this.raktar.Text);
                    if(rbKivPartner.IsChecked==true)
                        PDFReport.FoFejlec.SzuroAdd("Kiválasztott partnerek bevonva");
                    if(this.CikkCsopid.SelectedIndex!=0)
                        PDFReport.FoFejlec.SzuroAdd("Cikkcsoport szerinti szűrés: "+this.CikkCsopid.Text);

                    PDFReport.FoFejlec.SzuroAdd("Adóraktár: " + this.adoraktar.Text);
                    PDFReport.FoFejlec.SzuroAdd("Nagykereskedő: " + this.nagyker.Text);
                    PDFReport.FoFejlec.SzuroAdd("Cikktípus: " + this.cikkodtipus.Text);
                    PDFReport.FoFejlecPrint();

                    int fs = 0;
                    if (PDFReport.Oldaltipus == 0)
                    {
                        fs = 8;
                    }
                    else
                    {
                        fs = 9;
                    }

                    // Row 1 is the first line of each product block. The even cells hold fixed
                    // captions, and cells 1, 3 and 5 are left for btnLista_Click to fill with
                    // raktid, the product code and nev. The widths 10+10+10+10+12+48 add up to the
                    // tablaszelesseg of 100.
                    PDFReport.r[1].fontsize = fs;
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].oszlopokszama = 6;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].adat[0] = "Raktár:";
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].szelesseg[1] = 10;
                    PDFReport.r[1].adat[2] = "Cikkszám:";
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].szelesseg[3] = 10;
                    PDFReport.r[1].adat[4] = "Cikk neve:";
                    PDFReport.r[1].szelesseg[4] = 12;
                    PDFReport.r[1].szelesseg[5] = 48;

                    // Row 2 is the second line of the product block. btnLista_Click fills cells 1,
                    // 3 and 5 with knev, besorolas1 and the formatted hufarnetto, and value cell 5
                    // gets igazitas 2.
                    PDFReport.r[2].fontsize = fs;
                    PDFReport.r[2].fontstyle = 2;
                    PDFReport.r[2].oszlopokszama = 6;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].adat[0] = "CikkCsoport:";
                    PDFReport.r[2].szelesseg[0] = 10;
                    PDFReport.r[2].szelesseg[1] = 30;
                    PDFReport.r[2].adat[2] = "Jövedéki besorolás:";
                    PDFReport.r[2].szelesseg[2] = 15;
                    PDFReport.r[2].szelesseg[3] = 15;
                    PDFReport.r[2].adat[4] = "Árukészlet értéke:";
                    PDFReport.r[2].szelesseg[4] = 15;
                    PDFReport.r[2].szelesseg[5] = 10;
                    PDFReport.r[2].igazitas[5] = 2;


                    // Row 3 is the nine-column detail table whose fejlecadat texts form its
                    // header, with igazitas 2 on the numeric columns 4 to 8. The widths
                    // 10+20+10+10+10×5 add up to 100. balmargo is 3 here and 0 in the block rows.
                    PDFReport.r[3].fontsize = fs;
                    PDFReport.r[3].fontstyle = 0;
                    PDFReport.r[3].oszlopokszama = 9;
                    PDFReport.r[3].tablaszelesseg = 100;
                    PDFReport.r[3].balmargo = 3;
                    PDFReport.r[3].fejlecadat[0] = "Időpont";
                    PDFReport.r[3].szelesseg[0] = 10;
                    PDFReport.r[3].fejlecadat[1] = "Partner neve";
                    PDFReport.r[3].szelesseg[1] = 20;
                    PDFReport.r[3].fejlecadat[2] = "Engedélyszám";
                    PDFReport.r[3].szelesseg[2] = 10;
                    PDFReport.r[3].fejlecadat[3] = "Bizonylat szám";
                    PDFReport.r[3].szelesseg[3] = 10;
                    PDFReport.r[3].fejlecadat[4] = "Beszerzés";
                    PDFReport.r[3].szelesseg[4] = 10;
                    PDFReport.r[3].igazitas[4] = 2;
                    PDFReport.r[3].fejlecadat[5] = "Termelés";
                    PDFReport.r[3].szelesseg[5] = 10;
                    PDFReport.r[3].igazitas[5] = 2;
                    PDFReport.r[3].fejlecadat[6] = "Készletvál";
                    PDFReport.r[3].szelesseg[6] = 10;
                    PDFReport.r[3].igazitas[6] = 2;
                    PDFReport.r[3].fejlecadat[7] = "Értékesítés";
                    PDFReport.r[3].szelesseg[7] = 10;
                    PDFReport.r[3].igazitas[7] = 2;
                    PDFReport.r[3].fejlecadat[8] = "Készlet";
                    PDFReport.r[3].szelesseg[8] = 10;
                    PDFReport.r[3].igazitas[8] = 2;

                    // Rows 4 and 5 form the totals block. Row 4 carries section captions and the
                    // opening and closing figures, and row 5 the labelled amounts, with the text
                    // in cell 1 and the value in cell 2. Row 5 moves 3 width units from column 1
                    // to column 0 (23/37 against 20/40), and both still add up to 100.
                    PDFReport.r[4].fontsize = fs;
                    PDFReport.r[4].fontstyle = 2;
                    PDFReport.r[4].oszlopokszama = 4;
                    PDFReport.r[4].balmargo = 0;
                    PDFReport.r[4].tablaszelesseg = 100;
                    PDFReport.r[4].szelesseg[0] = 20;
                    PDFReport.r[4].szelesseg[1] = 40;
                    PDFReport.r[4].szelesseg[2] = 15;
                    PDFReport.r[4].igazitas[2] = 2;
                    PDFReport.r[4].szelesseg[3] = 25;
                    PDFReport.r[4].adat[3] = "";

                    PDFReport.r[5].fontsize = fs;
                    PDFReport.r[5].fontstyle = 0;
                    PDFReport.r[5].oszlopokszama = 4;
                    PDFReport.r[5].balmargo = 0;
                    PDFReport.r[5].tablaszelesseg = 100;
                    PDFReport.r[5].szelesseg[0] = 23; PDFReport.r[5].adat[0] = "";
                    PDFReport.r[5].szelesseg[1] = 37;
                    PDFReport.r[5].szelesseg[2] = 15; PDFReport.r[5].igazitas[2] = 2;
                    PDFReport.r[5].szelesseg[3] = 25; PDFReport.r[5].adat[3] = "";


                }

                // listatip 1 lays out only rows 1 and 3, the only rows btnListav_Click draws. Row
                // 1 uses fejlecadat, so its captions head the partner data that is later written
                // into adat. The widths add up to 100: 30+15+15+40 and 15+10+10+10+30+10+15.
                if (listatip == 1)
                {
                    var igdat = Convert.ToDateTime(Datumigv.SelectedDate);
                    var toldat = Convert.ToDateTime(Datumtolv.SelectedDate);

                    var cego = dbclient.CegnevRead(obratia.prgvar.Cegnyitasbolcegadat.Id);
                    int ktid = Convert.ToInt32(obratia.prgvar.Aktuseradat.kruserid);

                    PDFReport.fname = obratia.prgvar.PdfListDir + "\\" + listakod.ToString() + "_" + obratia.prgvar.Aktuseradat.kruserid.ToString() + ".pdf";
                    PDFReport.cegnev = obratia.prgvar.Cegnyitasbolcegadat.Nev;
                    PDFReport.regfelh = this.Listarakerulocegnev;
                    PDFReport.PRGNEV = obratia.prgvar.programnev;
                    PDFReport.PRGVER = obratia.prgvar.prgver;
                    PDFReport.FoFejlec.tablak = "Selejt napló tételei";
                    PDFReport.Oldaltipus = 0;
                    if (this.rbFekvo.IsChecked == true) PDFReport.Oldaltipus = 1;
                    PDFReport.Fonttipus = this.betutipcombo.SelectedIndex;
                    PDFReport.FoFejlec.listanev = "Bevételezési sorok";
                    PDFReport.FoFejlec.SzuroAdd("Idoszak: " + toldat.ToString("yyyy.MM.dd") + " - " + igdat.ToString("yyyy.MM.dd"));
                    PDFReport.FoFejlecPrint();

                    int fs = 0;
                    if (PDFReport.Oldaltipus == 0)
                    {
                        fs = 8;
                    }
                    else
                    {
                        fs = 9;
                    }

                    PDFReport.r[1].fontsize = fs;
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].oszlopokszama = 4;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Partner neve:";
                    PDFReport.r[1].szelesseg[0] = 30;
                    PDFReport.r[1].fejlecadat[1] = "Adószám:";
                    PDFReport.r[1].szelesseg[1] = 15;
                    PDFReport.r[1].fejlecadat[2] = "Engedélyszám:";
                    PDFReport.r[1].szelesseg[2] = 15;
                    PDFReport.r[1].fejlecadat[3] = "Cím:";
                    PDFReport.r[1].szelesseg[3] = 40;


                    PDFReport.r[3].fontsize = fs;
                    PDFReport.r[3].fontstyle = 0;
                    PDFReport.r[3].oszlopokszama = 7;
                    PDFReport.r[3].tablaszelesseg = 100;
                    PDFReport.r[3].balmargo = 3;
                    PDFReport.r[3].fejlecadat[0] = "Bizonylat szám";
                    PDFReport.r[3].szelesseg[0] = 15;
                    PDFReport.r[3].fejlecadat[1] = "Bizonylat kelte";
                    PDFReport.r[3].szelesseg[1] = 10;
                    PDFReport.r[3].fejlecadat[2] = "Teljesítési dátum";
                    PDFReport.r[3].szelesseg[2] = 10;
                    PDFReport.r[3].fejlecadat[3] = "Besorolás";
                    PDFReport.r[3].szelesseg[3] = 10;
                    PDFReport.r[3].fejlecadat[4] = "Termék neve";
                    PDFReport.r[3].szelesseg[4] = 30;
                    PDFReport.r[3].fejlecadat[5] = "Mennyiség";
                    PDFReport.r[3].szelesseg[5] = 10;
                    PDFReport.r[3].igazitas[5] = 2;
                    PDFReport.r[3].fejlecadat[6] = "Bruttó érték";
                    PDFReport.r[3].szelesseg[6] = 15;
                    PDFReport.r[3].igazitas[6] = 2;

                }
            }
        }

        /// <summary>
        /// Builds the SQL text for one report: tip 0 for btnLista_Click, tip 1 for btnListav_Click,
        /// and an empty string for any other value. The tip 0 text depends on the current radio
        /// button, raktar, category and cikkodtipus selections, so it is built just before it runs.
        /// Every value reaches the query as an @ parameter that the caller supplies.
        /// </summary>
        private string Listasql(short tip)
        {
            string strres = string.Empty;
            if (tip == 0) //készletmozgás
            {
                // The caller passes @param0 and @param1, which are copied into the local variables
                // used by the between test further down.
                strres += "declare @datumtol datetime=@param0; declare @datumig datetime=@param1;" + Environment.NewLine;
                strres += "select raktar.raktid, TERMEK.TERMEKID, TERMEK.KID1, TERMEK.KID2, TERMEK.NEV, TERMEKCSOP.TCSNEV AS KNEV, BESOROLAS.KID1 AS BESOROLAS1,   " + Environment.NewLine;
                strres += "tbizonylatsor.hufarnetto, tbizonylatsor.mennyiseg, tbizonylatsor.viszony, tbizonylatfej.bizkelt, tbizonylatfej.bizszam as bszamstr, tbizonylatfej.eutip, tbizonylatfej.besorolas,  " + Environment.NewLine;
                strres += "partner.pnev1 as nev1, partner.pnev2 as nev2, partner.jovengszam, partner.mukengszam,  " + Environment.NewLine;
                // Each subquery counts the partner's partnerkapcsolat rows whose partnercsoport
                // begins with the given id followed by a semicolon. With adoraktarid 4 the pattern
                // is '4;%', which matches '4;...' but not '14;...'. btnLista_Click only checks
                // whether these counts are above zero.
                strres += "(select count(*) from partnerkapcsolat where partnerkapcsolat.partnerid=partner.partnerid and partnerkapcsolat.partnercsoport like cast(@adoraktarid as varchar) + ';%') as adorakt,  " + Environment.NewLine;
                strres += "(select count(*) from partnerkapcsolat where partnerkapcsolat.partnerid=partner.partnerid and partnerkapcsolat.partnercsoport like cast(@nagykerid as varchar) + ';%') as nker,  " + Environment.NewLine;
                strres += "(select count(*) from partnerkapcsolat where partnerkapcsolat.partnerid=partner.partnerid and partnerkapcsolat.partnercsoport like cast(@kiskerid as varchar) + ';%') as kker  " + Environment.NewLine;
                strres += "from tbizonylatsor  " + Environment.NewLine;
                strres += "join tbizonylatfej on tbizonylatfej.bizid=tbizonylatsor.bizid  " + Environment.NewLine;
                // The kivalasztottpartner join and its userid test further down are added under
                // the same condition, so @userid appears in the text only when rbKivPartner is
                // checked. The caller passes it in both cases.
                if (this.rbKivPartner.IsChecked == true)
                    strres += "join kivalasztottpartner on kivalasztottpartner.partnerid=tbizonylatfej.partnerid and kivalasztottpartner.rekordtipus=0  " + Environment.NewLine;
                // termek is joined a second time as szurtcikk so that the category test at the end
                // has its own join. Both are added only when a real category is selected.
                if (this.CikkCsopid.SelectedIndex != 0)
                    strres += "join termek as szurtcikk on szurtcikk.termekid=tbizonylatsor.termekid  " + Environment.NewLine;
                strres += "join termek on termek.termekid = tbizonylatsor.termekid  " + Environment.NewLine;
                strres += "join raktar ON raktar.raktid = tbizonylatsor.raktid  " + Environment.NewLine;
                strres += "join partner on partner.partnerid = tbizonylatfej.partnerid  " + Environment.NewLine;
                // Left joins keep products that have no TERMEKCSOP row or no BESOROLAS row of
                // tipus 0, and their KNEV or BESOROLAS1 come back as NULL.
                strres += "LEFT OUTER JOIN TERMEKCSOP ON termek.KID2 = TERMEKCSOP.TCSKOD  " + Environment.NewLine;
                strres += "LEFT OUTER JOIN BESOROLAS ON BESOROLAS.kid1 = TERMEK.KID1 AND BESOROLAS.tipus = 0 " + Environment.NewLine;
                // Where 1=1 lets every later condition begin with and, whichever optional ones are
                // added.
                strres += "Where 1=1   " + Environment.NewLine;
                strres += "and tbizonylatfej.bizkelt between @datumtol and @datumig  " + Environment.NewLine;
                strres += "and tbizonylatsor.mennyiseg!=0 " + Environment.NewLine;
                // Rows whose raktid is listed in kivalasztottrendezveny are always left out. With
                // select * in a NOT IN subquery, that table must have exactly one column for the
                // statement to compile.
                string rendezvenyszuro = "and raktar.raktid NOT IN ( ";
                rendezvenyszuro += "select * from kivalasztottrendezveny" + Environment.NewLine;
                rendezvenyszuro += ")" + Environment.NewLine;
                strres += rendezvenyszuro + Environment.NewLine;
                // Index 0 is the placeholder entry, so only a real selection adds the raktid test.
                // The caller still passes @raktid either way.
                if (raktar.SelectedIndex != 0)
                    strres += "and tbizonylatsor.raktid=@raktid  " + Environment.NewLine;
                if (this.rbKivPartner.IsChecked == true)
                {
                    strres += "and kivalasztottpartner.userid in ( " + Environment.NewLine;
                    strres += " @userid" + Environment.NewLine;
                    strres += ")  " + Environment.NewLine;
                }

                if (this.CikkCsopid.SelectedIndex != 0)
                {
                    strres += "and szurtcikk.KID2 in (select TCSKOD from TERMEKCSOP where tcstipid= " + Environment.NewLine;
                    strres += " @tcstipid)" + Environment.NewLine;
                }

                // Indices 0 to 2 map directly to termek.tipus 0 to 2, and any other index adds no
                // tipus filter. btnLista_Click uses the same index to choose the sort key and the
                // code printed in row 1.
                switch (cikkodtipus.SelectedIndex)
                {
                    case 0: strres += "and termek.tipus=0 " + Environment.NewLine; break;
                    case 1: strres += "and termek.tipus=1 " + Environment.NewLine; break;
                    case 2: strres += "and termek.tipus=2 " + Environment.NewLine; break;
                }
            }

            // The BIZ and BIZSOR common table expressions combine the two header tables and the
            // two line tables with union all, so the query reads documents and lines from both
            // pairs.
            if (tip == 1) //bevételezési sorok
            {
                strres += "with BIZ AS( " + Environment.NewLine;
                strres += "select bizid,bizkelt,teljdat,partnerid,bizszam,eutip,tiptipus from tbizfej2 " + Environment.NewLine;
                strres += "union all " + Environment.NewLine;
                strres += "select bizid,bizkelt,teljdat,partnerid,bizszam,eutip,tiptipus from tbizfejall) " + Environment.NewLine;
                strres += ",BIZSOR AS( " + Environment.NewLine;
                strres += "select bizid,termekid,mennyiseg,br from tbizsor " + Environment.NewLine;
                strres += "union all " + Environment.NewLine;
                strres += "select bizid,termekid,mennyiseg,br from tbizsorall) " + Environment.NewLine;
                // fokozottellenor is left-joined, so a partner without a row there still appears
                // and its address fields are NULL. Partnercim skips those fields.
                strres += "select partner.partnerid,partner.pnev1 as nev1,partner.pnev2 as nev2,partner.adoszam,partner.mukengszam,fokozottellenor.irsz,fokozottellenor.telepules,fokozottellenor.utca,fokozottellenor.hazszam,fokozottellenor.epulet,fokozottellenor.lepcsohaz,fokozottellenor.emelet,fokozottellenor.ajto, " + Environment.NewLine;
                strres += "biz.bizkelt,biz.teljdat,biz.bizszam as bszamstr,biz.eutip,bizsor.mennyiseg,bizsor.br,termek.nev,termek.param,besorolas.kid1 as besorolas1,TERMEKCSOP.TCSNEV as knev " + Environment.NewLine;
                strres += "from bizsor " + Environment.NewLine;
                strres += "join biz on biz.bizid=bizsor.bizid " + Environment.NewLine;
                strres += "join partner on biz.partnerid=partner.partnerid " + Environment.NewLine;
                strres += "left outer join fokozottellenor on fokozottellenor.partnerid=partner.partnerid " + Environment.NewLine;
                strres += "join termek on termek.termekid=bizsor.termekid " + Environment.NewLine;
                // besorolas is inner-joined through besorid here, so a product without a matching
                // besorolas row is dropped, and the where clause keeps only rows with
                // besorolas.tipus 1.
                strres += "join besorolas on termek.besorid=besorolas.besorid " + Environment.NewLine;
                strres += "left outer join TERMEKCSOP on termek.KID2=TERMEKCSOP.TCSKOD " + Environment.NewLine;
                // tiptipus 10 and a non-zero quantity select the rows, and @param2 = 0 from the
                // placeholder category turns off the TERMEKCSOP filter. Rows are ordered by
                // bizkelt only. btnListav_Click compares each row with the one before it, so this
                // order decides how its document and partner breaks fall.
                strres += "where biz.bizkelt>=@param0 and biz.bizkelt<=@param1 and biz.tiptipus = 10 and bizsor.mennyiseg!=0 and besorolas.tipus=1 " + Environment.NewLine;
                strres += "and (@param2=0 or TERMEKCSOP.tcstipid=@param2) " + Environment.NewLine;
                strres += "order by biz.bizkelt " + Environment.NewLine;
            }
            return strres;
        }

        /// <summary>
        /// Prints the per-product report. It checks the period and the three partner-group
        /// selections, stores those selections in cegpar and runs Listasql(0). It then draws one
        /// block per raktid and termekid, with detail rows and totals, and finally saves and opens
        /// the PDF.
        /// </summary>
        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
             var igdat = Convert.ToDateTime(Datumig.SelectedDate);
            var toldat = Convert.ToDateTime(Datumtol.SelectedDate);


            // The query reads from January 1 of the Datumtol year, so a period that spans two
            // years is refused.
            if (toldat.Year != igdat.Year)
            {
                MessageBox.Show("Különböző évből nem lehet lekérdezést indítani");
                return;
            }

            // All three boxes share one list, so equal indices mean the same partner group, and
            // any pair of equal indices stops the run. With indices 0, 1, 0, for example, the
            // adoraktar–kisker pair fails.
            if ((nagyker.SelectedIndex == adoraktar.SelectedIndex) || (nagyker.SelectedIndex == kisker.SelectedIndex) || adoraktar.SelectedIndex == kisker.SelectedIndex)
            {
                MessageBox.Show("Hiba, eltérő cég van kiválasztva a 3 mezőben!");
                return;
            }

            // The selections are written into cegpar and stored before the report runs, so
            // fenrador_Loaded restores them on the next load even if the report fails later.
            obratiacommon.strproc.SetIntegerParam(ref this.cegpar, "adoraktarid", (this.adoraktar.SelectedItem as obratia.pcsoptip).pcstipid);
            obratiacommon.strproc.SetIntegerParam(ref this.cegpar, "nagykerid", (this.nagyker.SelectedItem as obratia.pcsoptip).pcstipid);
            obratiacommon.strproc.SetIntegerParam(ref this.cegpar, "kiskerid", (this.kisker.SelectedItem as obratia.pcsoptip).pcstipid);

            // In this code the krceg passed to CegadatModi has only profile set.
            var cg = new obratia.krceg();
            cg.profile = this.cegpar;
            this.dbclient.CegadatModi(cg);

            // N0 prints hufarnetto with group separators and no decimals in the current culture.
            string floatstrformat = "{0:N0}";

            // pdffejlecset has to run before any TablazatSorRajzol call, because the loop below
            // fills only the adat cells of the rows it laid out.
            obratia.TPDFReport PDFReport = new obratia.TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
            this.pdffejlecset(PDFReport, true, 0);
               
             string _lfilt = this.Listasql(0);

            // sz1 is January 1 of the Datumtol year and is passed as param0 instead of Datumtol,
            // so rows are fetched from the start of the year. Rows dated before Datumtol only feed
            // the opening total and are not printed; with Datumtol on March 1, January and
            // February rows make up the opening balance.
            DateTime sz1 = new DateTime(Convert.ToDateTime(Datumtol.SelectedDate).Year, 1, 1);

            var raktarItem = this.raktar.SelectedItem as obratia.raktar;
            var csopItem = this.CikkCsopid.SelectedItem as obratia.tcsoptip;

            // The wait cursor is cleared after the using block ends.
            Mouse.OverrideCursor = Cursors.Wait;
            using (var EM = new obratia.webkalmarEntities(connectionString))

            {
                // Every parameter that the tip 0 text can contain is always supplied. raktid
                // becomes DBNull.Value when the selection or its raktid is null, and tcstipid
                // becomes DBNull.Value when no category item is selected.
                var JHaresult = EM.Database.SqlQuery<Jovlistaresultclass>(_lfilt,
                    new SqlParameter("param0", sz1),
                    new SqlParameter("param1", igdat),
                    new SqlParameter("adoraktarid", (this.adoraktar.SelectedItem as obratia.pcsoptip).pcstipid),
                    new SqlParameter("nagykerid", (this.nagyker.SelectedItem as obratia.pcsoptip).pcstipid),
                    new SqlParameter("kiskerid", (this.kisker.SelectedItem as obratia.pcsoptip).pcstipid),
                    new SqlParameter("raktid", raktarItem != null && raktarItem.raktid != null ? raktarItem.raktid : DBNull.Value),
                    new SqlParameter("userid", this.userid),
                    new SqlParameter("tcstipid", csopItem != null ? csopItem.tcstipid : DBNull.Value)
                    ).ToList();

                 // Rows are grouped by warehouse and product; each group gets one header block
                 // and totals.
                 var newlist = JHaresult.GroupBy(x => new { x.raktid, x.termekid }).Select(g => g.First()).ToList();
                // datumtolvalt is the period start. Rows whose bizkelt falls before its date go
                // into the opening total instead of the printed columns.
                DateTime datumtolvalt = Convert.ToDateTime(Datumtol.SelectedDate);
                // isselectonepage is true only for the first detail row drawn in the whole report
                // and false from then on.
                bool isselectonepage = true;
                foreach (var newitem in newlist)
                {
                     // jhrestmp holds every row of the current raktid and termekid. The switch
                     // sorts them by raktid, then termekid, kid1 or kid2, then bizkelt, and writes
                     // the matching code into row 1, cell 3. Because raktid and product are fixed
                     // inside a group, the effective order is by bizkelt. For an index outside 0
                     // to 2 the rows keep query order and cell 3 keeps the previous group's text.
                     var jhrestmp = JHaresult.Where(x => x.raktid == newitem.raktid && x.termekid == newitem.termekid).ToList();
                     switch (this.cikkodtipus.SelectedIndex)
                     {
                         case 0: jhrestmp = jhrestmp.OrderBy(x => x.raktid).ThenBy(x => x.termekid).ThenBy(x => x.bizkelt).ToList();
                             PDFReport.r[1].adat[3] = newitem.termekid.ToString();break;
                         case 1: jhrestmp = jhrestmp.OrderBy(x => x.raktid).ThenBy(x => x.kid1).ThenBy(x => x.bizkelt).ToList();
                             PDFReport.r[1].adat[3] = newitem.kid1; break;
                         case 2: jhrestmp = jhrestmp.OrderBy(x => x.raktid).ThenBy(x => x.kid2).ThenBy(x => x.bizkelt).ToList();
                             PDFReport.r[1].adat[3] = newitem.kid2; break;
                     }

                     // The block's values come from the first row of the group, including the
                     // hufarnetto shown in row 2.
                     PDFReport.r[1].adat[1] = newitem.raktid;
                     PDFReport.r[1].adat[5] = newitem.nev;
                     PDFReport.TablazatSorRajzol(1,false);

                     PDFReport.r[2].adat[1] = newitem.knev;
                     PDFReport.r[2].adat[3] = newitem.besorolas1;
                     PDFReport.r[2].adat[5] = String.Format(floatstrformat, newitem.hufarnetto);
                     
                     PDFReport.TablazatSorRajzol(2,false);


                     // A new listavegosszeg for each group starts every total again, so no total
                     // carries over from one product to the next.
                     var he = new listavegosszeg();

                     // Each branch below tests besorolas and adds mennyiseg × viszony to egyenleg.
                     // Rows before datumtolvalt add to nyito, while later rows fill a column and a
                     // total. Each else branch blanks its cell so that text from the previous row
                     // is not printed again.
                     foreach(var item in jhrestmp)
                         {
                             PDFReport.r[3].adat[0] = item.bizkelt.ToString("yyyy.MM.dd");
                             PDFReport.r[3].adat[1] = (item.nev1 + " " + item.nev2).Trim();
                             // jovengszam is shown when it is non-empty, otherwise mukengszam.
                             PDFReport.r[3].adat[2] = !string.IsNullOrEmpty(item.jovengszam) ? item.jovengszam : item.mukengszam;
                             PDFReport.r[3].adat[3] = item.bszamstr;

                             // A besorolas 60 row counts as opening stock whatever its date. For
                             // example, 10 × 1 adds 10 to both egyenleg and nyito. The check
                             // before drawing keeps such rows from ever being printed.
                             if (item.besorolas == 60) 
                             {
                                 he.egyenleg += item.mennyiseg * item.viszony;
                                 he.nyito += item.mennyiseg * item.viszony;
                             }
                            
                             // This branch requires both the Eleme_e test on 50 and 52 and a link
                             // to the adoraktarid group. It fills column 4 and adds the amount to
                             // belfbesz, tagbesz or impbesz for eutip 0, 1 or 2; any other eutip
                             // changes only egyenleg.
                             if (obratiacommon.strproc.Eleme_e(item.besorolas, 50,52) && item.adorakt > 0)
                             {
                                 he.egyenleg += item.mennyiseg * item.viszony;
                                 if (item.bizkelt < datumtolvalt.Date)
                                     he.nyito += item.mennyiseg * item.viszony;
                                 else
                                 {
                                     PDFReport.r[3].adat[4] = String.Format(obratia.prgvar.stringdbformat, item.mennyiseg * item.viszony);
                                     switch (item.eutip)
                                     {
                                         case 0: he.belfbesz += item.mennyiseg * item.viszony;break;
                                         case 1: he.tagbesz += item.mennyiseg * item.viszony; break;
                                         case 2: he.impbesz += item.mennyiseg * item.viszony; break;
                                     }
                                 }
                             }
                             else
                                 PDFReport.r[3].adat[4] = "";

                             // Same tests as above but for the nagykerid group, printed in column
                             // 5. The amounts go into the same three totals, so both groups
                             // together make up belfbesz, tagbesz and impbesz.
                             if (obratiacommon.strproc.Eleme_e(item.besorolas, 50,52) && item.nker > 0)
                             {
                                 he.egyenleg += item.mennyiseg * item.viszony; 
                                 if (item.bizkelt < datumtolvalt.Date)
                                     he.nyito += item.mennyiseg * item.viszony;
                                 else
                                 {
                                     PDFReport.r[3].adat[5] = String.Format(obratia.prgvar.stringdbformat, item.mennyiseg * item.viszony);
                                     switch (item.eutip)
                                     {
                                         case 0: he.belfbesz += item.mennyiseg * item.viszony; break;
                                         case 1: he.tagbesz += item.mennyiseg * item.viszony; break;
                                         case 2: he.impbesz += item.mennyiseg * item.viszony; break;
                                     }
                                 }
                             }
                             else
                                 PDFReport.r[3].adat[5] = "";

                             // Rows that pass Eleme_e with 1, 3, 30 and 100 and have a non-zero
                             // quantity fill column 7. A partner in the kiskerid group adds to
                             // skisker; otherwise eutip 0, 1 or 2 picks belfert, tagert or expert.
                             // An in-period row of 5 × -1 for a kisker partner adds -5 to both
                             // egyenleg and skisker.
                             if (obratiacommon.strproc.Eleme_e(item.besorolas, 1, 3, 30,100) && (item.mennyiseg != 0))
                             {
                                 he.egyenleg += item.mennyiseg * item.viszony; 
                                 if (item.bizkelt < datumtolvalt.Date)
                                     he.nyito += item.mennyiseg * item.viszony;

                                 else
                                 {
                                     PDFReport.r[3].adat[7] = String.Format(obratia.prgvar.stringdbformat, item.mennyiseg * item.viszony);
                                     if (item.kker > 0)
                                     {
                                         he.skisker += item.mennyiseg * item.viszony;
                                     }
                                     else
                                     {
                                         switch (item.eutip)
                                         {
                                             case 0: he.belfert += item.mennyiseg * item.viszony; break;
                                             case 1: he.tagert += item.mennyiseg * item.viszony; break;
                                             case 2: he.expert += item.mennyiseg * item.viszony; break;
                                         }
                                     }
                                 }
                             }
                             else
                                 PDFReport.r[3].adat[7] = "";

                             // Classes 10 and 11 are totalled as scrap.
                             if (obratiacommon.strproc.Eleme_e(item.besorolas, 10, 11))
                             {
                                 he.egyenleg += item.mennyiseg*item.viszony; 
                                 if (item.bizkelt < datumtolvalt.Date)
                                     he.nyito += item.mennyiseg * item.viszony;
                                 else
                                 {
                                     PDFReport.r[3].adat[6] = String.Format(obratia.prgvar.stringdbformat, item.mennyiseg * item.viszony);
                                     he.selejt += item.mennyiseg * item.viszony;
                                 }
                             }
                             else PDFReport.r[3].adat[6] = "";
                             // Column 8 shows egyenleg after this row, a running balance that
                             // includes the opening rows. With an opening of 10 and an in-period
                             // row of -3, the printed balance is 7.
                             PDFReport.r[3].adat[8] = String.Format(obratia.prgvar.stringdbformat, he.egyenleg);
                             
                             // Only rows inside the period that are not besorolas 60 are drawn.
                             // The first one drawn in the report passes true, and every later one
                             // passes false.
                             if (item.bizkelt >= datumtolvalt.Date && !obratiacommon.strproc.Eleme_e(item.besorolas, 60))
                             {
                                 PDFReport.TablazatSorRajzol(3, isselectonepage);
                                 isselectonepage = false;
                             }

                         }
                     
                    // After the detail rows, row 4 prints section captions and the opening and
                    // closing figures, and row 5 prints each total. Soremeles(5) comes before the
                    // block and Soremeles(0) after each line.
                    PDFReport.Soremeles(5);
                    PDFReport.r[4].adat[1] = "ÁRUKÉSZLET NYITÓ";
                    PDFReport.r[4].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.nyito);
                    PDFReport.TablazatSorRajzol(4, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[4].adat[1] = "KÉSZLETVÁLTOZÁS JAVÁRA";
                    PDFReport.r[4].adat[2] = "";
                    PDFReport.TablazatSorRajzol(4, false);
                    PDFReport.Soremeles(0);
                    PDFReport.r[5].adat[1] = "Belföldi beszerzés, iparból";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.belfbesz);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Beszerzés, tagállamból";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.tagbesz);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Import";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.impbesz);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    
                    PDFReport.r[5].adat[1] = "Visszáru";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.visszaru);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Készletváltozás javára mindösszesen";
                    // Adds up the four amounts printed just above it; with 10, 0, 2 and 0 the line
                    // shows 12.
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, (he.belfbesz+he.tagbesz+he.impbesz+he.visszaru));
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);


                    PDFReport.r[4].adat[1] = "KÉSZLETVÁLTOZÁS TERHÉRE";
                    PDFReport.r[4].adat[2] = "";
                    PDFReport.TablazatSorRajzol(4, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Belföldi beszerzés, kapocsból";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.belfert);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Beszerzés, saját kiskerestségből";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.skisker);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Beszerzés, tagállamba";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.tagert);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Export";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.expert);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Selejt";
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.selejt);
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);

                    PDFReport.r[5].adat[1] = "Készletváltozás terhére mindösszesen";
                    // Adds up the five amounts printed just above it.
                    PDFReport.r[5].adat[2] = String.Format(obratia.prgvar.stringdbformat, (he.belfert + he.skisker + he.tagert + he.expert + he.selejt));
                    PDFReport.TablazatSorRajzol(5, false);
                    PDFReport.Soremeles(0);
                    

                    PDFReport.r[4].adat[1] = "TERMÉKKÉSZLET A FORGALOMIDŐSZAK VÉGÉN";
                    // The closing figure is egyenleg, the running balance after the group's last
                    // row, including opening and class 60 rows.
                    PDFReport.r[4].adat[2] = String.Format(obratia.prgvar.stringdbformat, he.egyenleg);
                    PDFReport.TablazatSorRajzol(4, false);
                    PDFReport.Soremeles(0);

                    // newitem is compared by reference with the last group, so the break comes
                    // between products and never after the last one. checkBoxujoldal chooses a new
                    // page instead of Soremeles(10) followed by Vonalrajzol(0, 100).
                    if (newitem != newlist.Last())
                    {
                        if (checkBoxujoldal.IsChecked == true)
                        {
                            PDFReport.Ujoldal();
                        }
                        else
                        {
                            PDFReport.Soremeles(10);
                            PDFReport.Vonalrajzol(0, 100);
                        }
                    }
                }
            }
            Mouse.OverrideCursor = null;

            // Veglegesit, kellsave and pdfSave run in this order to write the file named in
            // pdffejlecset; fileByteArray is passed by ref, and PdfView then opens that file by
            // name.
            PDFReport.Veglegesit();
            PDFReport.kellsave = true;
            byte[] fileByteArray = new byte[1];
            PDFReport.pdfSave(ref fileByteArray);
            obratia.prgvar.PdfView(PDFReport.fname, false);
            
            

        }

     

        /// <summary>
        /// btnPartKijel is enabled only when the sender is rbKivPartner and disabled for any other
        /// sender.
        /// </summary>
        private void rbOsszesPartner_Click(object sender, RoutedEventArgs e)
        {
            this.btnPartKijel.IsEnabled =  (sender == this.rbKivPartner);
        }

        /// <summary>
        /// Opens cikkkijelolPopup modally with this report's listakod. Owner is set only when the
        /// parent is a Window; otherwise the as cast yields null and the dialog gets no owner.
        /// </summary>
        private void btnPartKijel_Click(object sender, RoutedEventArgs e)
        {
            var cg = new obratia.cikkkijelolPopup();
            
            cg.SetTitle("Cikkek megjelenítésének beállítása");
            cg.listakod = this.listakod;
            cg.Owner = this.Parent as Window;
            cg.ShowDialog();
        }

        /// <summary>
        /// Joins the non-empty address parts in a fixed order, each preceded by a space, and trims
        /// the leading space; irsz and telepules are not included. With utca "Main", hazszam "12"
        /// and the rest empty the result is "Main 12", and with every part empty it is an empty
        /// string.
        /// </summary>
        string Partnercim(Vevolistaresultclass item)
        {
            string strres = string.Empty;
            strres += string.IsNullOrEmpty(item.utca) ? "" : " " + item.utca;
            strres += string.IsNullOrEmpty(item.hazszam) ? "" : " " + item.hazszam;
            strres += string.IsNullOrEmpty(item.epulet) ? "" : " " + item.epulet;
            strres += string.IsNullOrEmpty(item.lepcsohaz) ? "" : " " + item.lepcsohaz;
            strres += string.IsNullOrEmpty(item.emelet) ? "" : " " + item.emelet;
            strres += string.IsNullOrEmpty(item.ajto) ? "" : " " + item.ajto;
           
            return strres.Trim();
        }

        /// <summary>
        /// Writes the document-line report in up to three forms at once, chosen by pdfv, excelv and
        /// txtv: a PDF, a CSV through csvcreate and a .fed text file. All three are filled in one
        /// pass over the rows of Listasql(1) and written out after the loop.
        /// </summary>
        private void btnListav_Click(object sender, RoutedEventArgs e)
    {
        var igdat = Convert.ToDateTime(this.Datumigv.SelectedDate);
        var toldat = Convert.ToDateTime(this.Datumtolv.SelectedDate);

            // As in the other report, the period must lie within one year.
            if(toldat.Year!=igdat.Year)
            {
                    MessageBox.Show("Különböző évből nem lehet lekérdezést indítani");
                    return;
            }

        // The four text fields are written into cegpar and stored before any export, so the next
        // load shows them again.
        obratiacommon.strproc.SetStringParam(ref this.cegpar, "jovengszam", this.jovengszam.Text);
        obratiacommon.strproc.SetStringParam(ref this.cegpar, "telephelyengszam", this.telephelyengszam.Text);
        obratiacommon.strproc.SetStringParam(ref this.cegpar, "pmrendeletszam", this.pmrendeletszam.Text);
        obratiacommon.strproc.SetStringParam(ref this.cegpar, "fajlsorszam", this.fajlsorszam.Text);

        var cg = new obratia.krceg();

        cg.profile = this.cegpar;
        this.dbclient.CegadatModi(cg);


        // floatstrformat prints br with no decimals for the PDF, and floatstrformatiras gives two
        // decimals for the text export.
        string floatstrformat="{0:N0}";
        string floatstrformatiras="{0:0.00}";

        obratia.TPDFReport PDFReport = new obratia.TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
        // csvcreate is created whether or not excelv is checked, but the caption row is written
        // only when it is.
        obratia.csvcreate csvre = new obratia.csvcreate();
        csvre.Listakod = this.listakod;

            if(this.pdfv.IsChecked==true)
            {
                this.pdffejlecset(PDFReport, true, 1);
            }

            if (this.excelv.IsChecked == true)
            {
                // Columns 1 to 15 get their captions and Write(true) is called once; each data row
                // below sets the same column numbers and calls Write(true) again.
                csvre.Cellamodi(1, "Adószám", obratia.csvCellState.Text);
                csvre.Cellamodi(2, "Telephely száma", obratia.csvCellState.Text);
                csvre.Cellamodi(3, "Kiszerelési hely megnevezése", obratia.csvCellState.Text);
                csvre.Cellamodi(4, "Adószáma", obratia.csvCellState.Text);
                csvre.Cellamodi(5, "Engedélyszáma", obratia.csvCellState.Text);
                csvre.Cellamodi(6, "Székhelye", obratia.csvCellState.Text);

                csvre.Cellamodi(7, "Bizonylat szám", obratia.csvCellState.Text);
                csvre.Cellamodi(8, "Bizonylat kelte", obratia.csvCellState.Text);
                csvre.Cellamodi(9, "Teljesítési dátum", obratia.csvCellState.Text);
                csvre.Cellamodi(10, "Besorolás", obratia.csvCellState.Text);
                csvre.Cellamodi(11, "Termék neve", obratia.csvCellState.Text);
                csvre.Cellamodi(12, "Mennyiség", obratia.csvCellState.Text);
                csvre.Cellamodi(13, "Csoport neve", obratia.csvCellState.Text);
                csvre.Cellamodi(14, "Alkoholfok", obratia.csvCellState.Text);
                csvre.Cellamodi(15, "Bruttó érték", obratia.csvCellState.Text);
                csvre.Write(true);
                
            }

            string _lfilt = Listasql(1);

            using (var EM = new obratia.webkalmarEntities(this.connectionString))
            {

                // Only param0, param1 and param2 are passed, which are all the parameters the tip
                // 1 text contains. param2 is the tcstipid of the CikkCsopidv selection, and the
                // placeholder gives 0.
                var _result = EM.Database.SqlQuery<Vevolistaresultclass>(
                    _lfilt,
                    new SqlParameter("param0", toldat),
                    new SqlParameter("param1", igdat),
                    new SqlParameter("param2", (this.CikkCsopidv.SelectedItem as obratia.tcsoptip).tcstipid)

                    ).ToList();
                    var PDFobs = new ObservableCollection<Vevolistaresultclass>(_result);

                // slist collects the .fed lines in row order, and they are written to the file
                // after the loop.
                var slist = new List<string>();
                // The default .fed name joins the start of telephelyengszam, two characters of the
                // Datumtolv year taken from index 2, the month passed through strzero(2), and
                // fajlsorszam.
                string _filename= this.telephelyengszam.Text.SafeSubstring(0, 13) + toldat.Year.ToString().SafeSubstring(2, 2) +
                    toldat.Month.ToString().strzero(2) + this.fajlsorszam.Text + ".fed";
                // With txtv checked the user can change the name. If the dialog is cancelled, the
                // default name is kept, and as a relative path it is later created in the
                // process's current directory.
                if (this.txtv.IsChecked == true)
                {
                    Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                    dlg.DefaultExt = ".fed";
                    dlg.FileName = _filename;
                    dlg.Filter = "Adatkommunikációs állomány(*.fed)|*.fed";

                    var result = dlg.ShowDialog();
                    if (result == true)
                    {
                        _filename = dlg.FileName;
                    }
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // oldadoszam holds the bszamstr of the last ANY line, oldpartnerid the last
                // partner given a PDF header, and isono marks the first detail row after such a
                // header.
                string oldadoszam = string.Empty;
                bool isono = true;
                int oldpartnerid = 0;

                    foreach(var item in PDFobs)
                {
                   
                    if (this.txtv.IsChecked == true)
                        {
                            // Only the previous row is compared, so one ANY line is written for
                            // each run of consecutive rows that share a bszamstr.
                            if (oldadoszam != item.bszamstr)
                            {
                                
                                oldadoszam = item.bszamstr;


                            // The ANY line starts with parts of pmrendeletszam, adoszam and
                            // jovengszam. For the three listed eutip values it then adds the
                            // partner name, erkezocego, an empty field, irsz or ISMERET, telepules
                            // and the Partnercim address; for other eutip values these fields are
                            // left out, so the line has fewer fields.
                            var str = "ANY";
                            str += ";" + this.pmrendeletszam.Text.SafeSubstring(0, 2);
                            str += ";" + this.adoszam.Text.SafeSubstring(0, 8);
                            str += ";" + this.jovengszam.Text.SafeSubstring(0, 13);

                            // erkezocego is the partner's adoszam for Belföldi and the literal
                            // ISMERET for every other eutip.
                            var erkezocego = item.eutip == torzsadatok.eu_tipus.Belföldi ? item.adoszam.SafeSubstring(0, 8) : "ISMERET";

                            if (item.eutip == torzsadatok.eu_tipus.Belföldi || item.eutip == torzsadatok.eu_tipus.EUs_adószámos_adóalany || item.eutip == torzsadatok.eu_tipus.Kozossegen_belul)
                            {
                                str += ";" + (item.nev1 + " " + item.nev2).Trim().SafeSubstring(0, 70);
                                str += ";" + erkezocego.SafeSubstring(0, 20);
                                str += ";";

                                str += ";" + (item.eutip == torzsadatok.eu_tipus.Belföldi ? item.irsz.SafeSubstring(0, 7) : "ISMERET");
                                str += ";" + item.telepules.SafeSubstring(0, 20);

                                str += ";" + Partnercim(item).SafeSubstring(0, 20);
                            }

                            // es is 01 for Belföldi, 02 for EUs_adószámos_adóalany and 05 for any
                            // other eutip, Kozossegen_belul included.
                            var es = item.eutip == torzsadatok.eu_tipus.Belföldi ? "01" : (item.eutip == torzsadatok.eu_tipus.EUs_adószámos_adóalany) ? "02" : "05";
                            str += ";" + es;
                            str += ";" + item.bszamstr.SafeSubstring(0, 20);
                            // Both dates are written as yyyyMMdd with no separators.
                            str += ";" + item.bizkelt.ToString("yyyyMMdd");
                            str += ";" + item.teljdat.ToString("yyyyMMdd");

                            slist.Add(str);
                        }


                            // One ELC line is added for every row, after the ANY line of its
                            // document when one is due.
                            string str1 = "ELC";
                            str1 += ";" + item.bszamstr.SafeSubstring(0, 20);
                            // Only the digits of besorolas1 are kept, so "12.34 5" becomes
                            // "12345", which then passes through SafeSubstring(0, 8). A null or
                            // blank value gives an empty field.
                            str1 += ";" + (!string.IsNullOrWhiteSpace(item.besorolas1) ? new string(item.besorolas1.Where(char.IsDigit).ToArray()).SafeSubstring(0, 8) : string.Empty);
                            str1 += ";" + item.nev.SafeSubstring(0, 40);
                            // The invariant culture keeps "." as the decimal sign whatever the
                            // machine's settings are. For example, 1234.5 becomes "1234.50".
                            str1 += ";" + string.Format(CultureInfo.InvariantCulture, floatstrformatiras, item.mennyiseg).SafeSubstring(0, 15);

                            // These three fields come from the product's param string. A percent
                            // sign is replaced by DB in kiszerelestipus and alkoholfok.
                            str1 += ";" + obratiacommon.strproc.FindStringParam(item.param, "kiszerelestipus", "").Replace("%", "DB");
                            str1 += ";" + obratiacommon.strproc.FindStringParam(item.param, "popmennyisegiegyseg", "");
                            str1 += ";" + obratiacommon.strproc.FindStringParam(item.param, "alkoholfok", "").Replace("%", "DB");

                            slist.Add(str1);
                       }

                    if (this.pdfv.IsChecked == true)
                        {

                        // A partner header is drawn whenever partnerid differs from the previous
                        // row's, so with rows ordered by bizkelt a partner can get several
                        // headers. A line separates blocks except before the first, while
                        // oldpartnerid is still 0.
                        if (oldpartnerid != item.partnerid)
                        {
                            PDFReport.r[1].adat[0] = item.nev1 + " " + item.nev2;
                            PDFReport.r[1].adat[1] = item.adoszam;
                            PDFReport.r[1].adat[2] = item.mukengszam;
                            PDFReport.r[1].adat[3] = Partnercim(item);
                            if (oldpartnerid != 0)
                                PDFReport.Vonalrajzol(0, 100);
                            oldpartnerid = item.partnerid;
                            
                            PDFReport.TablazatSorRajzol(1, true);
                            isono = true;
                        }


                        PDFReport.r[3].adat[0] = item.bszamstr;
                            PDFReport.r[3].adat[1] = item.bizkelt.ToString("yyyy.MM.dd");
                            PDFReport.r[3].adat[2] = item.teljdat.ToString("yyyy.MM.dd");
                            PDFReport.r[3].adat[3] = item.besorolas1;
                            PDFReport.r[3].adat[4] = item.nev;
                            // mennyiseg uses stringdbformat, and br uses the no-decimal format.
                            PDFReport.r[3].adat[5] = String.Format(obratia.prgvar.stringdbformat, item.mennyiseg);
                            PDFReport.r[3].adat[6] = String.Format(floatstrformat, item.br);
                            PDFReport.TablazatSorRajzol(3, isono);
                            isono = false;
                    }

                    // Each row sets the same 15 columns as the caption row. Cells 12 and 15 take
                    // mennyiseg and br through the overload without a cell state, and cell 6 gets
                    // Partnercim passed through SafeSubstring(0, 50).
                    if (this.excelv.IsChecked == true)
                    {
                        csvre.Cellamodi(1, this.adoszam.Text, obratia.csvCellState.Text);
                        csvre.Cellamodi(2, this.telephelyengszam.Text, obratia.csvCellState.Text);
                        csvre.Cellamodi(3, (item.nev1 + " " + item.nev2).Trim(), obratia.csvCellState.Text);
                        csvre.Cellamodi(4, item.adoszam, obratia.csvCellState.Text);
                        csvre.Cellamodi(5, item.mukengszam, obratia.csvCellState.Text);
                        csvre.Cellamodi(6, Partnercim(item).SafeSubstring(0,50), obratia.csvCellState.Text);

                        csvre.Cellamodi(7, item.bszamstr, obratia.csvCellState.Text);
                        csvre.Cellamodi(8, item.bizkelt.ToString("yyyy.MM.dd"), obratia.csvCellState.Text);
                        csvre.Cellamodi(9, item.teljdat.ToString("yyyy.MM.dd"), obratia.csvCellState.Text);
                        csvre.Cellamodi(10, item.besorolas1, obratia.csvCellState.Text);
                        csvre.Cellamodi(11, item.nev, obratia.csvCellState.Text);
                        csvre.Cellamodi(12, item.mennyiseg);
                        csvre.Cellamodi(13, item.knev, obratia.csvCellState.Text);
                        csvre.Cellamodi(14, obratiacommon.strproc.FindStringParam(item.param, "kiszerelestipus", ""), obratia.csvCellState.Text);
                        csvre.Cellamodi(15, item.br);
                        csvre.Write(true);
                    }
                    }

                Mouse.OverrideCursor = null;

                    if (this.txtv.IsChecked == true)
                    {
                        // The file is created or overwritten. Each line is converted from UTF-16
                        // to ASCII before it is written, and the ASCII encoding turns every
                        // non-ASCII character into '?', so an á in a name is written as ?.
                        var swr = new StreamWriter(new FileStream(_filename, FileMode.Create), Encoding.ASCII);

                        var _strb = "";
                        int i = 0;
                        var myenc = Encoding.ASCII;
                        var uenc = Encoding.Unicode;

                        for (i = 0; i <= slist.Count - 1; i++)
                        {
                            // Each line ends with Environment.NewLine, which is CR LF on Windows.
                            _strb = slist[i].ToString() + Environment.NewLine;
                            byte[] sourcebytes = uenc.GetBytes(_strb);
                            byte[] convertedbytes = Encoding.Convert(uenc, myenc, sourcebytes);
                            char[] chars = new char[myenc.GetCharCount(convertedbytes, 0, convertedbytes.Length)];
                            myenc.GetChars(convertedbytes, 0, convertedbytes.Length, chars, 0);
                            var result = new string(chars);
                            swr.Write(result);
                        }

                        swr.Close();
                    }

                // The PDF is finished and saved only when pdfv was checked. The steps run in the
                // same order as in btnLista_Click and write to the same file name set by
                // pdffejlecset.
                if (this.pdfv.IsChecked == true)
                {
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] fileByteArray = new byte[1];
                    PDFReport.pdfSave(ref fileByteArray);
                    obratia.prgvar.PdfView(PDFReport.fname, false);
                    
                }

                // csvre.Save writes the CSV, and CsvView opens the file named by csvre.filename.
                if (this.excelv.IsChecked == true)
                {
                    csvre.Save();

                    obratia.prgvar.CsvView(csvre.filename);
                }

            }

    }

        /// <summary>
        /// Stores a text box's value in the param string of the product selected in dgItems, using
        /// the text box's Name as the key; with no selected product nothing is saved. The product
        /// is read again in a new context, and a null param starts as an empty param element. The
        /// grid's own copy of the product is not refreshed here.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // sender is cast with as, so this handler works only when attached to TextBox
            // controls.
            var tb = sender as System.Windows.Controls.TextBox;
            var txtname = tb.Name;
            var txterteke = tb.Text;

            
            var akt = this.dgItems.SelectedItem as cikwidthkiszereles;
            if (akt != null)
            {
                using (var EM = new obratia.webkalmarEntities(this.ConnectionString))
                {

                    // FirstOrDefault loads the row by termekid in this context, so the context
                    // tracks it and SaveChanges writes the changed param.
                    var ctm = EM.termek.FirstOrDefault(x => x.termekid == akt.termekid);
                    EM.termek.Attach(ctm);
                    
                    var param = ctm.param ?? @"<param></param>";
                    obratiacommon.strproc.SetStringParam(ref param, txtname, txterteke);
                    ctm.param = param;
                    EM.SaveChanges();
                }
                
            }
        }

    }

}
