using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using alcoholexcise;
using obratia.ProgressDialog;
using obratia;
using obratiacommon;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {
        /// <summary>
        /// Identity string the host reads through GetGUID; the constructor assigns it once and
        /// nothing in this class changes it afterwards.
        /// </summary>
        public string    GUID;
        /// <summary>
        /// TitleText, Description and MenuName are plain metadata fields set in the constructor and
        /// handed back unchanged by GetTitleText, GetDescription and GetMenuName.
        /// </summary>
        public string    TitleText;
        public string    Description;
        public string    MenuName;
        /// <summary>
        /// Backing field written by SetUserid and the Userid property. The report code in this
        /// class takes the user id from prgvar.Aktuseradat.kruserid instead, so changing this field
        /// does not change which user's partner selection or file name a report uses.
        /// </summary>
        private int      userid;
        public int       Userid { get => userid; set => userid = value; }
        /// <summary>
        /// Starts as true in the constructor and stays true until the host calls SetIsDemo or sets
        /// IsDemo.
        /// </summary>
        private Boolean  isDemo;
        public bool      IsDemo { get => isDemo; set => isDemo = value; }

        /// <summary>
        /// Starts as false in the constructor; only the property writes it afterwards.
        /// </summary>
        private bool regisztralt;
        public bool Regisztralt { get => regisztralt; set => regisztralt = value; }
        /// <summary>
        /// Period id that starts at 0; only its property reads or writes it.
        /// </summary>
        private short aktidoszak_id;
        public short Aktidoszak_id { get => aktidoszak_id; set => aktidoszak_id = value; }
        /// <summary>
        /// Company name that starts as the string "0" and is replaced by SetCegnev.
        /// </summary>
        private string cegnev;
        public string Cegnev { get => cegnev; set => cegnev = value; }
        /// <summary>
        /// Name printed into the PDF header as PDFReport.regfelh by both branches of pdffejlecset.
        /// It starts empty, so a PDF made before SetListarakerulocegnev is called carries an empty
        /// value there.
        /// </summary>
        private string listarakerulocegnev;
        public string Listarakerulocegnev { get => listarakerulocegnev; set => listarakerulocegnev = value; }
        /// <summary>
        /// Every report handler builds a new webkalmarEntities from this value. It starts empty and
        /// is filled only through SetConnectionString or the property.
        /// </summary>
        private string connectionString;
        public string ConnectionString { get => connectionString; set => connectionString = value; }
        /// <summary>
        /// Company data object; the constructor gives it a fresh cegadat so it is non-null before
        /// SetCegadat replaces it.
        /// </summary>
        private cegadat cegadatok;
        public cegadat Cegadatok { get => cegadatok; set => cegadatok = value; }

        /// <summary>
        /// List code, set to 324 in the constructor. It goes into the PDF file name,
        /// csvcreate.Listakod and the partner-picker popup, and it is compared with
        /// cs$partner.Lista in the partner-selection filters. The popup and the queries therefore
        /// refer to the same stored selection.
        /// </summary>
        private int listakod;
        /// <summary>
        /// Filled on Loaded from dbclient.GetCegadatxml; it starts as an empty string.
        /// </summary>
        private string cegpar;

        /// <summary>
        /// Helper used for lookup lists, company data and document reads. It is created in the
        /// constructor and shared by every handler.
        /// </summary>
        torzsadatok dbclient;

        #region Kotelezo elemek
        /// <summary>
        /// The methods in this region are the plugin contract: getters that hand out the metadata
        /// fields and setters that the host calls to pass context into the control.
        /// </summary>
        public string GetDescription()
        {
            return Description;
        }

        /// <summary>
        /// Assigns through the property. Every later report click uses this value to open its
        /// database context.
        /// </summary>
        public void SetConnectionString(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }
        /// <summary>
        /// Returns the control's own Width. In WPF this is NaN unless a width was set on the
        /// control.
        /// </summary>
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

        /// <summary>
        /// Writes the backing field directly; the result is the same as going through the Userid
        /// property.
        /// </summary>
        public void SetUserid(int Userid)
        {
            this.userid = Userid;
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
            this.cegadatok = cg;
        }
        /// <summary>
        /// Returns true on every call and leaves badat as it was passed in.
        /// </summary>
        public Boolean BizonylatTarolasUtanFuttatottProc(ref tbizadat badat)
        {
            return true;
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Sets the plugin metadata and the default field values, creates dbclient, and then builds
        /// the XAML tree. Controls are filled later, in fenrador_Loaded, once the control has been
        /// loaded.
        /// </summary>
        public fenrador()
        {
            this.GUID        = "fd98474a-dfd4-43ee-8036-22cfc9a8560b";
            this.TitleText   = "Jövedéki alapadatok";
            this.Description = "Számlabefogadás plugin";
            this.MenuName    = "Jövedéki alapadatok";
            // The user id starts at 0 and the demo flag starts as true; the host's setters replace
            // both values.
            this.userid      = 0;
            this.isDemo      = true;

            // partneradatok változói
            this.regisztralt            = false;
            this.aktidoszak_id          = 0;
            this.cegnev                 = "0";
            this.listarakerulocegnev    = "";
            this.connectionString       = "";
            this.cegadatok = new cegadat();

            // The same code is used in the PDF file name, the CSV list code and the cs$partner
            // filters, so changing it moves all of them together.
            this.listakod = 324;
            this.cegpar = string.Empty;

            // Created before InitializeComponent and before the Loaded hook, so dbclient already
            // exists when fenrador_Loaded reads lookup data through it.
            dbclient = new torzsadatok();
            this.InitializeComponent();
            // The controls are filled in the Loaded handler rather than here. If the control is
            // loaded more than once, the lists and dates are set again each time.
            this.Loaded += fenrador_Loaded;
        }

        /// <summary>
        /// Loads the lookup lists and gives the date pickers their defaults. The report handlers
        /// rely on these values: the current month for Datumtol and Datumig, the month start for
        /// Datumtolnap, and five days back for Datumtolszallito.
        /// </summary>
        private void fenrador_Loaded(object sender, RoutedEventArgs e)
        {
            // Partner groups are read here; the only later use is the default group id computed at
            // the end of this method.
            List<pcsoptip> partnercsops = dbclient.GetAllPartnercsoport();

            // Builds an "Összes" entry with an empty raktid and inserts it at index 0, so it comes
            // before every storage place read from the database.
            raktar raktar = new raktar();
            raktar.raktarnev = "Összes";
            raktar.raktid = string.Empty;
            List<raktar> raktarak = dbclient.GetAllraktar();
            raktarak.Insert(0, raktar);

            // Product groups feed CikkCsopid, which shows the tcsnev member of each item.
            List<tcsoptip> cikkcsops = dbclient.GetAllCikkcsoport();
            this.CikkCsopid.ItemsSource = cikkcsops;
            this.CikkCsopid.DisplayMemberPath = "tcsnev";
            // Index 0 gives the combo a selected item whenever the list is non-empty. pdffejlecset
            // and btgypLista_Click cast SelectedItem and read a member from it, so an empty list
            // leaves them with a null item.
            this.CikkCsopid.SelectedIndex = 0;

            DateTime dmin;
            DateTime dmax;
            int defcsoptip;

            // First day of the current month, used as the default start date.
            dmin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            dmax = DateTime.Now;
            // Last day of the current month: take the first day of the next month and subtract one
            // day. For month 4 this is day 1 of month 5 minus one, which is day 30 of month 4.
            // December needs the else branch, because month 13 is not a valid DateTime month;
            // there, day 1 of January of the next year minus one gives day 31 of month 12.
            if (DateTime.Now.Month<12)
            {
                dmax = new DateTime(DateTime.Now.Year, DateTime.Now.Month + 1, 1);
                dmax = dmax.AddDays(-1);
            } else
            {
                dmax = new DateTime(DateTime.Now.Year+1, 1, 1);
                dmax = dmax.AddDays(-1);
            }

            // Each picker gets DisplayDate, SelectedDate and Text. The report handlers read only
            // SelectedDate.
            this.Datumtol.DisplayDate = dmin;
            this.Datumtol.SelectedDate = dmin;
            this.Datumtol.Text = dmin.ToString("yyyy.MM.dd");
            this.Datumig.DisplayDate = dmax;
            this.Datumig.SelectedDate = dmax;
            this.Datumig.Text = dmax.ToString("yyyy.MM.dd");
            // Datumtolnap supplies the month for the daily report; only its year and month are
            // used there.
            this.Datumtolnap.DisplayDate = dmin;
            this.Datumtolnap.SelectedDate = dmin;
            this.Datumtolnap.Text = dmin.ToString("yyyy.MM.dd");

            // The document grid's start date defaults to five days before today, at midnight.
            dmin = DateTime.Today.AddDays(-5);
            this.Datumtolszallito.DisplayDate = dmin;
            this.Datumtolszallito.SelectedDate = dmin;
            this.Datumtolszallito.Text = dmin.ToString("yyyy.MM.dd");

            this.cegpar = dbclient.GetCegadatxml();
            // Uses the first partner group's pcstipid, or the pcstipid of a new pcsoptip when the
            // list is empty, so an empty list does not cause a null access.
            defcsoptip = (partnercsops.FirstOrDefault() ?? new pcsoptip()).pcstipid;
        }


        /// <summary>
        /// Configures PDFReport for one of two layouts: listatip 0 is the overdue-age summary and 1
        /// is the quantity list. Nothing is set when pdf is false or listatip is any other value.
        /// The header values must be in place before FoFejlecPrint, and the r[1] column settings
        /// must be in place before the caller draws its first row.
        /// </summary>
        private void pdffejlecset(TPDFReport PDFReport, bool pdf, Int16 listatip)
        {
            if (pdf == true)
            {
                if (listatip == 0)
                {
                    DateTime    dig, dtol;
                    CegadatokXmlbol fdd;
                    int user;

                    // Reads the period from the pickers and the opened company's data through
                    // dbclient before the header fields are filled.
                    dig = Convert.ToDateTime(Datumig.SelectedDate);
                    dtol = Convert.ToDateTime(Datumtol.SelectedDate);
                    fdd = dbclient.CegnevRead(prgvar.Cegnyitasbolcegadat.Id);
                    user = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                    // File name is PdfListDir, a backslash, listakod, "list", the user id and
                    // ".pdf". With listakod 324 and user id 7 it ends in 324list7.pdf. Both PDF
                    // reports build the same name for the same user.
                    PDFReport.fname = prgvar.PdfListDir + @"\" + listakod.ToString() + "list" + prgvar.Aktuseradat.kruserid.ToString() + ".pdf";
                    PDFReport.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                    PDFReport.regfelh = this.Listarakerulocegnev;
                    PDFReport.PRGNEV = prgvar.programnev;
                    PDFReport.PRGVER = prgvar.prgver;

                    PDFReport.FoFejlec.tablak = "";

                    // Page type 0 is the default; 1 is chosen only when LandscapeOption is
                    // checked. The font size below depends on this value.
                    PDFReport.Oldaltipus = 0;
                    if (LandscapeOption.IsChecked == true)
                        PDFReport.Oldaltipus = 1;

                    // The font type is taken as the selected index of betutipcombo, so -1 is
                    // passed on when nothing is selected.
                    PDFReport.Fonttipus = betutipcombo.SelectedIndex;


                    // The list title is assigned before FoFejlecPrint, so it is in place when the
                    // header is printed.
                    PDFReport.FoFejlec.listanev = "Korosított osszesítő lista";
                    PDFReport.FoFejlecPrint();


                    // Rows use font size 8 on page type 0 and size 9 on page type 1.
                    int betusize = 0;
                    if (PDFReport.Oldaltipus == 0)
                    {
                        betusize = 8;
                    } else
                    {
                        betusize = 9;
                    }

                    PDFReport.r[1].fontsize = betusize;
                    PDFReport.r[1].fontstyle = 0;
                    // Ten columns. The widths 5 + 15 + 8 × 10 add up to 100, which matches
                    // tablaszelesseg 100.
                    PDFReport.r[1].oszlopokszama = 10;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Sor";
                    PDFReport.r[1].szelesseg[0] = 5;
                    PDFReport.r[1].fejlecadat[1] = "Partner";
                    PDFReport.r[1].szelesseg[1] = 15;
                    PDFReport.r[1].fejlecadat[2] = "Nem lejárt";
                    PDFReport.r[1].szelesseg[2] = 10;
                    // igazitas 2 is set on every amount column, 2 to 9. Columns 0 and 1 keep
                    // whatever alignment r[1] had before.
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].fejlecadat[3] = "Lejárt 1-7";
                    PDFReport.r[1].szelesseg[3] = 10;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = "Lejárt 8-14";
                    PDFReport.r[1].szelesseg[4] = 10; 
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].fejlecadat[5] = "Lejárt 15-30";
                    PDFReport.r[1].szelesseg[5] = 10; 
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].fejlecadat[6] = "Lejárt 31-40";
                    PDFReport.r[1].szelesseg[6] = 10; 
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].fejlecadat[7] = "Lejárt 41-60";
                    PDFReport.r[1].szelesseg[7] = 10; 
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].fejlecadat[8] = "Lejárt 60+";
                    PDFReport.r[1].szelesseg[8] = 10;
                    PDFReport.r[1].igazitas[8] = 2;
                    PDFReport.r[1].fejlecadat[9] = "Összesen";
                    PDFReport.r[1].szelesseg[9] = 10;
                    PDFReport.r[1].igazitas[9] = 2;

                }
                // Quantity-list layout, used by btgypLista_Click.
                if (listatip == 1)
                {
                    DateTime dmax, dmin;
                    CegadatokXmlbol fdd;
                    int user;

                    dmax = Convert.ToDateTime(Datumig.SelectedDate);
                    dmin = Convert.ToDateTime(Datumtol.SelectedDate);
                    fdd = dbclient.CegnevRead(prgvar.Cegnyitasbolcegadat.Id);
                    user = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                    PDFReport.fname = prgvar.PdfListDir + @"\" + listakod.ToString() + "list" + prgvar.Aktuseradat.kruserid.ToString() + ".pdf";
                    PDFReport.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                    PDFReport.regfelh = this.Listarakerulocegnev;
                    PDFReport.PRGNEV = prgvar.programnev;
                    PDFReport.PRGVER = prgvar.prgver;

                    PDFReport.FoFejlec.tablak = "";

                    PDFReport.Oldaltipus = 0;
                    if (LandscapeOption.IsChecked == true)
                        PDFReport.Oldaltipus = 1;

                    PDFReport.Fonttipus = betutipcombo.SelectedIndex;

                    PDFReport.FoFejlec.listanev = "Napi értékesítés";
                    // Adds a filter line with the chosen period in yyyy.MM.dd form, for example
                    // "Kezdő dátum: 2 dates joined by ' - '". Filters are added before
                    // FoFejlecPrint so the header includes them.
                    PDFReport.FoFejlec.SzuroAdd("Kezdő dátum: " + dmin.ToString("yyyy.MM.dd") + " - " + dmax.ToString("yyyy.MM.dd"));
                    // The name comes from the item selected in CikkCsopid. With no selection the
                    // cast gives null and reading tcsnev throws, which btgypLista_Click's catch
                    // shows as a message.
                    PDFReport.FoFejlec.SzuroAdd("Partnercsoport: " + (CikkCsopid.SelectedItem as tcsoptip).tcsnev);
                    PDFReport.FoFejlecPrint();

                    int betusize = 0;
                    if (PDFReport.Oldaltipus == 0)
                    {
                        betusize = 8;
                    }
                    else
                    {
                        betusize = 9;
                    }

                    PDFReport.r[1].fontsize = betusize;
                    PDFReport.r[1].fontstyle = 0;
                    // Three columns whose widths 5 + 75 + 20 add up to the full 100.
                    PDFReport.r[1].oszlopokszama = 3;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Sor";
                    PDFReport.r[1].szelesseg[0] = 5;
                    PDFReport.r[1].fejlecadat[1] = "Partner";
                    PDFReport.r[1].szelesseg[1] = 75;
                    PDFReport.r[1].fejlecadat[2] = "Mennyiség";
                    PDFReport.r[1].szelesseg[2] = 20;
                    PDFReport.r[1].igazitas[2] = 2;
                }
            }
        }


        /// <summary>
        /// Shared click handler for the partner radio buttons. The picker button is enabled only
        /// when the clicked sender is rbKivPartner; any other sender disables it.
        /// </summary>
        private void rbOsszesPartner_Click(object sender, RoutedEventArgs e)
        {
            this.btnPartKijel.IsEnabled = (sender == this.rbKivPartner);
        }


        /// <summary>
        /// Opens the partner picker as a modal dialog. It passes listakod, the same code that the
        /// report queries compare with cs$partner.Lista.
        /// </summary>
        private void btnPartKijel_Click(object sender, RoutedEventArgs e)
        {
            partnerkijelolPopup pop = new partnerkijelolPopup();
            pop.SetTitle("Partner kijelölő");
            pop.listakod = listakod;
            // The as cast gives a null Owner when the parent is not a Window, so the dialog then
            // has no owner.
            pop.Owner = this.Parent as Window;
            pop.ShowDialog();
            return;
        }

        /// <summary>
        /// Joins the address parts, each preceded by a space and each skipped when null or empty,
        /// then trims the leading space. For utca "A", hazszam "5", ajto "2" and the rest empty,
        /// the result is "A 5 2"; with every part empty it is an empty string.
        /// </summary>
        private string Partnercim(Vevolistaresultclass item)
        {
            string cim = string.Empty;
            cim = cim + (string.IsNullOrEmpty(item.utca) ? "" : " " + item.utca);
            cim = cim + (string.IsNullOrEmpty(item.hazszam) ? "" : " " + item.hazszam);
            cim = cim + (string.IsNullOrEmpty(item.epulet) ? "" : " " + item.epulet);
            cim = cim + (string.IsNullOrEmpty(item.lepcsohaz) ? "" : " " + item.lepcsohaz);
            cim = cim + (string.IsNullOrEmpty(item.emelet) ? "" : " " + item.emelet);
            cim = cim + (string.IsNullOrEmpty(item.ajto) ? "" : " " + item.ajto);

            return cim.Trim();

        }

        public string KorositottListasqlosszeallit(Listaparams par)
        {
            string menet = string.Empty;
            menet = menet + @"SET @betdate = CURDATE();
            select 
             partner.partnerid 
            ,IFNULL(sum(s0.ertad),0) as nemlejart";
            // Aliases go by the code: lejart17 sums s1, lejart814 s2, lejart1530 s3, lejart3160 s4
            // (31 to 40 days), lejart3140 s5 (41 to 60 days) and lejart60 s6. btnkLista_Click
            // prints them in that order under the headers set in pdffejlecset.
            menet = menet + @"
            ,IFNULL(sum(s1.ertad),0) as lejart17";
            menet = menet + @"
            ,IFNULL(sum(s2.ertad),0) as lejart814";
            menet = menet + @"
            ,IFNULL(sum(s3.ertad),0) as lejart1530";
            menet = menet + @"
            ,IFNULL(sum(s4.ertad),0) as lejart3160";
            menet = menet + @"
            ,IFNULL(sum(s5.ertad),0) as lejart3140";
            menet = menet + @"
            ,IFNULL(sum(s6.ertad),0) as lejart60";

            // osszesen comes from the derived table szoveg. eo.name, read from the deviza row with
            // devarf = 1, becomes devrovnev, which btnkLista_Click uses to group the totals rows.
            menet = menet + @"
            ,IFNULL(sum(szoveg.ertad),0) as osszesen";
            menet = menet + @"
            ,eo.name as devrovnev from partner";
            menet = menet + @"
            left outer join (
                select HT.partnerid, T1.*  ,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                    (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap

                FROM  thivar 
                WHERE (fizhat <= @betdate AND ifnull(kiegy, 0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy, 0) >= osszesen) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) szoveg on szoveg.partnerid = partner.partnerid
            left outer join ";
            // s0 keeps thivar rows whose fizhat is after @betdate and whose kiegy, with null taken
            // as 0, is below osszesen. It feeds nemlejart, the not-yet-due column.
            menet = menet + @"
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE (NOT (fizhat <= @betdate) AND ifnull(kiegy,0) < osszesen) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon
            group by HT.partnerid, t1.bizkeletkezes, t1.biztipid, t1.bszam, t1.harr, t1.szgarr, t1.kiegy, t1.deviza, t1.bizfizmod
            ) s0 on partner.partnerid = s0.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>0 and napok<8
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s1 on partner.partnerid=s1.partnerid
            left outer join ";

            // Each band table computes napok = TO_DAYS(@betdate) - TO_DAYS(fizhat), the number of
            // days past fizhat, and keeps one range of it. For a fizhat 10 days before today,
            // napok is 10, which falls in s2 (8 to 14) and lands in lejart814. s6 has no upper
            // bound and takes everything above 60.
            menet = menet + @"
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>7 and napok<15
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s2 on partner.partnerid=s2.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (select 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    from  thivar 
                    where ((fizhat <= @betdate and ifnull(kiegy,0) < osszesen) or (not(fizhat <= @betdate) and ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    group by bizkeletkezes,biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>14 and napok<31
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s3 on partner.partnerid=s3.partnerid
            left outer join ";
            // s4 and s5 follow the same pattern with ranges 31 to 40 and 41 to 60. s6 closes the
            // band list with napok > 60, and the deviza join supplies the currency name.
            menet = menet + @"
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>30 and napok<41
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s4 on partner.partnerid=s4.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>40 and napok<61
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s5 on partner.partnerid=s5.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>60
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s6 on partner.partnerid=s6.partnerid
            left outer join deviza eo on eo.devarf = 1 ";

            // @p2 receives the third value passed to SqlQuery in btnkLista_Click, the partner id,
            // so each run of the first SELECT covers one partner.
            menet = menet + @"
            where partner.deleted = 0 and partner.megjelenik = 1 and partner.partnerid = @p2 ";
            // When kivpartner is set, the partner must appear in cs$partner for list @par1 and
            // user @par2. Those variables are assigned by the SET lines appended further down in
            // the same text.
            if (par.kivpartner) menet = menet + @"
            and partner.partnerid in (SELECT Id FROM cs$partner WHERE Lista = @par1 and kruser = @par2) ";
            // The group filter is added only for a non-zero pcsopid, so 0 means that every group
            // is included.
            if (par.pcsopid != 0) menet = menet + @"
            and partner.pcsopid = @par3";
            menet = menet + @"
            group by partner.partnerid, eo.name
            ";

            menet = menet + @"
            order by partner.nev1 ";

            // Ends the first statement block with a newline and an empty SQL comment before the
            // SET lines begin.
            menet = menet + System.Environment.NewLine;
            menet = menet + @"
             /**/" + System.Environment.NewLine;

            if (par.kivpartner)
            {
                // listakod and the current user id are written into the text as numbers, for
                // example SET @par1 = 324; and SET @par2 = 7;.
                menet = menet + @"SET @par1 = " + par.listakod.ToString() + ";";
                menet = menet + @"
            SET @par2 = " + prgvar.Aktuseradat.kruserid.ToString() + ";";
            }

            if (par.pcsopid != 0)
            {
                // @par3 takes its value from a positional placeholder. @par4 is set to the current
                // schema name through DATABASE().
                menet = menet + @"
            SET @par3 = ?;";
                menet = menet + @"
            SET @par4 = DATABASE();
            ";
            }

            // Start of the second copy. It sets @betdate again and repeats the column list and
            // derived tables of the first SELECT.
            menet = menet + @"
            SET @betdate = CURDATE();";

            menet = menet + @"
            Select 
             partner.partnerid
            ,IFNULL(sum(s0.ertad),0) as nemlejart";
            menet = menet + @"
            ,IFNULL(sum(s1.ertad),0) as lejart17";
            menet = menet + @"
            ,IFNULL(sum(s2.ertad),0) as lejart814";
            menet = menet + @"
            ,IFNULL(sum(s3.ertad),0) as lejart1530";
            menet = menet + @"
            ,IFNULL(sum(s4.ertad),0) as lejart3160";
            menet = menet + @"
            ,IFNULL(sum(s5.ertad),0) as lejart3140";
            menet = menet + @"
            ,IFNULL(sum(s6.ertad),0) as lejart60";

            menet = menet + @"
            ,IFNULL(sum(szoveg.ertad),0) as osszesen";
            menet = menet + @"
            ,eo.name as devrovnev 
            from partner left outer join (
                select HT.partnerid, T1.*  ,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                    (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                FROM  thivar 
                WHERE (fizhat <= @betdate AND ifnull(kiegy, 0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy, 0) >= osszesen) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) szoveg on szoveg.partnerid = partner.partnerid
            left outer join ";
            menet = menet + @"
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE (NOT (fizhat <= @betdate) AND ifnull(kiegy,0) < osszesen) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon
            group by HT.partnerid, t1.bizkeletkezes, t1.biztipid, t1.bszam, t1.harr, t1.szgarr, t1.kiegy, t1.deviza, t1.bizfizmod
            ) s0 on partner.partnerid = s0.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>0 and napok<8
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s1 on partner.partnerid=s1.partnerid
            left outer join ";

            menet = menet + @"
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>7 and napok<15
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s2 on partner.partnerid=s2.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (select 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    from  thivar 
                    where ((fizhat <= @betdate and ifnull(kiegy,0) < osszesen) or (not(fizhat <= @betdate) and ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    group by bizkeletkezes,biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>14 and napok<31
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s3 on partner.partnerid=s3.partnerid
            left outer join ";
            menet = menet + @"
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>30 and napok<41
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s4 on partner.partnerid=s4.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>40 and napok<61
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s5 on partner.partnerid=s5.partnerid
            left outer join
            (Select HT.partnerid, T1.bszam,T1.kiegy,T1.bizfizmod,T1.deviza,T1.bizkeletkezes,T1.biztipid,IF(harr = 2, IF(szgarr = 4, devertek * afaertek, afaalap), netto) AS ertad  from 
                 (
                    SELECT 
                     bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                    ,kiegy
                    ,GePIzon
                    ,(TO_DAYS(@betdate) - TO_DAYS(fizhat)) as napok
                    ,IF(bizstatusz = 3,-1,1) as harr
                    ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                    ,IFNULL(afakod, 0) AS afakod	
                    ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                    ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                    ,IF(fizhat <= @betdate,1,2) AS alap
                    FROM  thivar 
                    WHERE ((fizhat <= @betdate AND ifnull(kiegy,0) < osszesen) OR (NOT(fizhat <= @betdate) AND ifnull(kiegy,0) >= osszesen)) and keletkezett<=@betdate
                    GROUP BY bizkeletkezes,	biztipid,bszam,bizstatusz,eut,ln,IF(szallszam = """" OR ISNULL(szallszam),fizhat,szallsz)
                ) T1, partner HT
            where HT.partnerid = t1.GePIzon and napok>60
            group by HT.partnerid, t1.bizkeletkezes,t1.biztipid,t1.bszam,t1.harr,t1.szgarr,t1.kiegy,t1.deviza,t1.bizfizmod
            ) s6 on partner.partnerid=s6.partnerid
            left outer join deviza eo on eo.devarf = 1 ";
            // The second copy filters only on deleted and megjelenik; it has no partner id,
            // cs$partner or group condition.
            menet = menet + @"
            where partner.deleted = 0 and partner.megjelenik = 1 ";
            menet = menet + @"
            group by partner.partnerid, eo.name";
            menet = menet + @"
            order by partner.nev1 ";


            return menet;
        }


        /// <summary>
        /// Builds the overdue-age summary PDF. It runs the SQL once for every visible partner,
        /// draws one or more rows per partner, adds each row's amounts to a per-currency running
        /// total, and then draws one "Összesen" row per currency before saving and showing the
        /// file. Any exception resets the cursor and is shown in a message box.
        /// </summary>
        private void btnkLista_Click(object sender, RoutedEventArgs e)
        {

            // Only vevok is set here; output keeps the value given by new Listaparams(), and the
            // PDF steps run only when that value is 0.
            Listaparams par = new Listaparams();
            par.vevok = true;

            // Wait cursor for the whole run. It is reset in the catch, before the viewer opens,
            // and once more at the end.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                webkalmarEntities wkdc = new webkalmarEntities(this.ConnectionString);

                // Two decimals with group separators: 1234.5 prints as 1,234.50, with the
                // separators taken from the current culture.
                string numberformat = "{0:#,##0.00}";
                int userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                string fd = dbclient.GetAltparxml(wkdc);

                // A PDF object is created even when output is not 0. In that case pdffejlecset is
                // skipped and r[1] keeps its default layout.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdffejlecset(PDFReport, true, 0);
                    par.pdffilename = PDFReport.fname;
                }

                // b1 is true only for the first TablazatSorRajzol call and is set to false after
                // it. If no partner row is drawn, the totals rows are drawn with b1 still true.
                bool b1 = true;
                korositottseged itemx = null;

                // One accumulator per currency name (devrovnev). The totals section draws one row
                // for each accumulator.
                List<korositottseged> osszesito = new List<korositottseged>();

                // An IQueryable: Count and the foreach inside the callback each run it against the
                // database.
                var partners = wkdc.partner.Where(x => x.megjelenik == 1).OrderBy(c => c.nev1);

                int lapsor = 1;
                // The SQL text is built once and reused for every partner, because only the bound
                // values change between runs.
                string sql = KorositottListasqlosszeallit(par);

                // The callback runs under the progress dialog. When ReportWithCancellationCheck
                // reports a cancel, the loop stops, and the code after Execute still draws the
                // totals and saves the PDF with the rows drawn so far.
                ProgressDialogResult result = ProgressDialog.Execute(Application.Current.MainWindow, "Background processing of items", (bw, we) =>
                {
                    Int32 counter = 0;
                    Int32 max = partners.Count();
                    foreach (partner p1 in partners)
                    {
                        // The values are bound in the order today's date, pcsopid, partner id. The
                        // third one fills @p2 in the first SELECT, so the result holds that
                        // partner's rows.
                        IEnumerable<korositottseged> frissitettek1 = wkdc.Database.SqlQuery<korositottseged>(sql, DateTime.Today, par.pcsopid, p1.partnerid);
                        ObservableCollection<korositottseged> lskx = new ObservableCollection<korositottseged>(frissitettek1);

                        // A partner with no result rows still gets a line, with every amount
                        // column formatted as 0.00, so every visible partner appears in the list.
                        if (lskx.Count() > 0)
                        {
                            foreach (korositottseged item in frissitettek1)
                            {
                                // lapsor counts partners, not rows; it is incremented once per
                                // partner, so several result rows for one partner share the same
                                // number.
                                PDFReport.r[1].adat[0] = lapsor.ToString();
                                PDFReport.r[1].adat[1] = p1.nev1;
                                PDFReport.r[1].adat[2] = string.Format(numberformat, item.nemlejart ?? 0);
                                PDFReport.r[1].adat[3] = string.Format(numberformat, item.lejart17 ?? 0);
                                PDFReport.r[1].adat[4] = string.Format(numberformat, item.lejart814 ?? 0);
                                PDFReport.r[1].adat[5] = string.Format(numberformat, item.lejart1530 ?? 0);
                                PDFReport.r[1].adat[6] = string.Format(numberformat, item.lejart3160 ?? 0);
                                PDFReport.r[1].adat[7] = string.Format(numberformat, item.lejart3140 ?? 0);
                                PDFReport.r[1].adat[8] = string.Format(numberformat, item.lejart60 ?? 0);
                                PDFReport.r[1].adat[9] = string.Format(numberformat, item.osszesen ?? 0);
                                PDFReport.TablazatSorRajzol(1, b1);
                                b1 = false;

                                // Linear search for an accumulator with the same currency name; if
                                // several matched, the last one would win. When none is found, a
                                // new one is created with that name and appended.
                                itemx = null;
                                foreach (korositottseged osszeg in osszesito)
                                {
                                    if (osszeg.devrovnev == item.devrovnev)
                                        itemx = osszeg;
                                }
                                if (itemx == null)
                                {
                                    itemx = new korositottseged();
                                    itemx.devrovnev = item.devrovnev;
                                    osszesito.Add(itemx);
                                }

                                // Each band is added to the accumulator with a null result value
                                // counted as 0.
                                itemx.nemlejart = itemx.nemlejart + (item.nemlejart ?? 0);
                                itemx.lejart17 = itemx.lejart17 + (item.lejart17 ?? 0);
                                itemx.lejart814 = itemx.lejart814 + (item.lejart814 ?? 0);
                                itemx.lejart1530 = itemx.lejart1530 + (item.lejart1530 ?? 0);
                                itemx.lejart3160 = itemx.lejart3160 + (item.lejart3160 ?? 0);
                                itemx.lejart3140 = itemx.lejart3140 + (item.lejart3140 ?? 0);
                                itemx.lejart60 = itemx.lejart60 + (item.lejart60 ?? 0);
                                itemx.osszesen = itemx.osszesen + (item.osszesen ?? 0);
                            }
                        } else
                        {
                            PDFReport.r[1].adat[0] = lapsor.ToString();
                            PDFReport.r[1].adat[1] = p1.nev1;
                            PDFReport.r[1].adat[2] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[3] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[4] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[5] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[6] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[7] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[8] = string.Format(numberformat, 0);
                            PDFReport.r[1].adat[9] = string.Format(numberformat, 0);
                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                        }
                        lapsor++;
                        ++counter;
                        // Integer percentage: counter 3 of max 7 gives 300 / 7 = 42. When max is 0
                        // the loop body never runs, so the division is not reached.
                        var per = Convert.ToInt32(((100 * counter) / max));
                        if (ProgressDialog.ReportWithCancellationCheck(bw, we, per, "{0} of {1} items processed...", counter, max))
                            break;
                    }
                }, new ProgressDialogSettings(true, true, false));

                if (par.output == 0)
                {
                    // A line is drawn across the table, and all ten cells of r[1] are cleared, so
                    // nothing from the last partner row carries into the totals rows.
                    PDFReport.Vonalrajzol(0, 100);
                    for (int i = 0; i < PDFReport.r[1].oszlopokszama; i++)
                    {
                        PDFReport.r[1].adat[i] = "";
                    }
                    // One "Összesen" row per currency collected in osszesito, with the Sor column
                    // left empty.
                    foreach (korositottseged item in osszesito)
                    {
                        PDFReport.r[1].adat[0] = "";
                        PDFReport.r[1].adat[1] = "Összesen";
                        PDFReport.r[1].adat[2] = string.Format(numberformat, item.nemlejart);
                        PDFReport.r[1].adat[3] = string.Format(numberformat, item.lejart17);
                        PDFReport.r[1].adat[4] = string.Format(numberformat, item.lejart814);
                        PDFReport.r[1].adat[5] = string.Format(numberformat, item.lejart1530);
                        PDFReport.r[1].adat[6] = string.Format(numberformat, item.lejart3160);
                        PDFReport.r[1].adat[7] = string.Format(numberformat, item.lejart3140);
                        PDFReport.r[1].adat[8] = string.Format(numberformat, item.lejart60);
                        PDFReport.r[1].adat[9] = string.Format(numberformat, item.osszesen);
                        PDFReport.TablazatSorRajzol(1, b1);
                    }

                    // The PDF is finalised, marked for saving and written, and then opened in the
                    // viewer from the same fname that pdffejlecset built.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;


                    byte[] fdf = new byte[1];
                    PDFReport.pdfSave(ref fdf);

                    Mouse.OverrideCursor = null;
                    prgvar.PdfView(PDFReport.fname, false, 1);
                }
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show(Application.Current.MainWindow, ex.Message, "Üzenet", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Returns the SQL text of the daily report. For the day in ?d0 it takes documents created
        /// that day, keeps partners of the group in the positional ? that are not deleted and are
        /// visible, and matches line items through hnaplo entries dated that day. The outer SELECT
        /// sums ertad into a single ert column. btnnLista_Click passes the group id and then the
        /// day.
        /// </summary>
        public string napiListasqlosszeallit()
        {
            string menet = string.Empty;

            menet = menet + @"
            select sum(ertad) as ert from (";
            menet = menet + @"
            Select HT3.ertad from 
                 (";
            // T1 holds the documents created on the day. T2 lists each biztipid and GePIzon pair
            // from that day once, so the partner join can filter by partner group.
            menet = menet + @"
                    SELECT bfizmname
                    ,bfizmkod
                    ,bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                        ,IF(bizstatusz = 3,-1,1) as harr
                        ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                        ,IFNULL(afakod, 0) AS afakod	
                        ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                        ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                        ,IF(fizhat <= ?d0,1,2) AS alap
                    FROM  thivar 
                    WHERE bizkeletkezes = ?d0
                ) T1
                join (
					SELECT  biztipid,GePIzon from thivar where bizkeletkezes = ?d0 group by biztipid,GePIzon 
				) T2 on T1.biztipid = T2.biztipid
				join partner on  T2.GePIzon = partner.partnerid and partner.pcsopid = ? and partner.deleted = 0 and partner.megjelenik = 1
                join (
                    select tetel.* from tetel join hnaplo on tetel.biztipid = hnaplo.biztipid and tetel.korkod = hnaplo.bszam 
						and hnaplo.datum = ?d0 and ((hnaplo.nyitott = 3 and hnaplo.kapcsbizszam = tetel.bszam and hnaplo.keletkezes = tetel.biztkelet) or (hnaplo.nyitott = 2 and tetel.bszam = hnaplo.bszam))
                    union
                    select tetel.* from tetel	join hnaplo on tetel.biztipid = hnaplo.biztipid and tetel.bszam = hnaplo.kapcsbizszam and tetel.biztkelet = hnaplo.keletkezes  
						and hnaplo.datum = ?d0 and ((hnaplo.nyitott = 3 and hnaplo.kapcsbizszam = tetel.bszam and hnaplo.keletkezes = tetel.biztkelet) or (hnaplo.nyitott = 2 and tetel.bszam = hnaplo.bszam))
                ) htetel on htetel.biztipid = T1.biztipid and htetel.bszam = T1.bszam and htetel.biztkelet = T1.bizkeletkezes
				join
                (SELECT dbrutto, termekid, bszam,biztkelet,biztipid,devarf,mennyi from tetel ) HT3 on HT3.termekid = htetel.termekid and HT3.bszam = htetel.bszam 
                    and HT3.biztipid = htetel.biztipid and HT3.biztkelet = htetel.biztkelet and htetel.devarf=HT3.devarf
        ) T5";

            return menet;
        }

        /// <summary>
        /// Writes the daily turnover spreadsheet for the month of Datumtolnap. Row 1 holds the
        /// title, row 2 the headers, and rows 3 onward one line per day, with one column per
        /// product group and a SUM formula at the end of each line. A final row adds SUM formulas
        /// per column. There is no catch: an exception disposes the context in finally, then leaves
        /// the handler, skipping the cursor reset and CsvView.
        /// </summary>
        private void btnnLista_Click(object sender, RoutedEventArgs e)
        {
            csvcreate csv = new csvcreate();
            Mouse.OverrideCursor = Cursors.Wait;
            webkalmarEntities wkdc = new webkalmarEntities(this.ConnectionString);
            try
            {
                // The first 13 groups by name. This keeps the last column index at 15, so the
                // single-letter conversion 64 + n stays within A to O. The query is not
                // materialised, so every foreach over csops reads the groups again.
                var csops = wkdc.tcsoptip.OrderBy(a => a.tcsnev).Take(13);

                csv.Listakod = this.listakod;
                // oszi is the 1-based column of the next cell. Each row's cells are set with
                // Cellamodi and written with Write(true), and oszi goes back to 1 for the next
                // row.
                short oszi = 1;
                csv.Cellamodi(oszi++, "Napi forgalom", csvCellState.tsubmissionformat);
                csv.Write(true);
                oszi = 1;
                csv.Cellamodi(oszi++, "Lapszám:", csvCellState.tsubmissionformat);

                foreach (var i in csops)
                {
                    csv.Cellamodi(oszi++, i.tcsnev, csvCellState.tsubmissionformat);
                }

                csv.Cellamodi(oszi++, "Összesen", csvCellState.tsubmissionformat);

                csv.Write(true);
                // Row counter for the formulas. The data starts at sheet row 3, after the title
                // row and the header row.
                Int32 sor = 3;
                DateTime d0 = Convert.ToDateTime(Datumtolnap.SelectedDate);
                string sql = napiListasqlosszeallit();
                ProgressDialogResult result = ProgressDialog.Execute(Application.Current.MainWindow, "Background processing of items", (bw, we) =>
                {
                    Int32 counter = 0;
                    // One iteration per day of the chosen month, 28 to 31 of them; max also serves
                    // as the progress denominator.
                    Int32 max = DateTime.DaysInMonth(d0.Year, d0.Month);
                    for (int i = 1; (i <= DateTime.DaysInMonth(d0.Year, d0.Month)); i++)
                    {
                        oszi = 1;
                        DateTime ddk = new DateTime(d0.Year, d0.Month, i);
                        csv.Cellamodi(oszi++, ddk.ToString("yyyy.MM.dd"), csvCellState.tsubmissionformat);
                        foreach (var j in csops)
                        {
                            // One query per day and group. The results are summed into ertekf, so
                            // a day with no rows writes 0.
                            IEnumerable<napiclass> frissitettek1 = wkdc.Database.SqlQuery<napiclass>(sql, j.tcstipid, ddk);
                            decimal ertekf = 0;
                            foreach (napiclass item in frissitettek1)
                            {
                                ertekf = ertekf + item.ert;
                            }
                            csv.Cellamodi(oszi++, ertekf);
                        }
                        // After the group cells, oszi points one past the last group column. With
                        // 13 groups it is 15, giving SUM(B3:N3) on row 3, written in column 15
                        // (O).
                        csv.writesumformula(sor, oszi, "SUM(B" + sor.ToString() + ":" + Convert.ToChar(64 + oszi - 1) + sor.ToString() + ")");
                        csv.Write(true);
                        sor++;
                        ++counter;
                        var per = Convert.ToInt32(((100 * counter) / max));
                        if (ProgressDialog.ReportWithCancellationCheck(bw, we, per, "{0} of {1} items processed...", counter, max))
                            break;
                    }
                }, new ProgressDialogSettings(true, true, false));
                // Totals row: for each group column, starting at B, a SUM from row 3 to the last
                // data row. For a 30-day month the data rows are 3 to 32, so sor is 33 and the
                // first formula is SUM(B3:B32). If the run was cancelled, sor covers only the rows
                // written.
                oszi = 2;
                foreach (tcsoptip j in csops)
                {
                    char c = Convert.ToChar(64 + oszi);
                    csv.writesumformula(sor, oszi++, "SUM(" + c.ToString() + "3:" + c.ToString() + (sor - 1).ToString() + ")");
                }
                // The last formula sums the per-day total column in the same way.
                char er = Convert.ToChar(64 + oszi);

                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");

                // The file is saved before finally disposes the context; CsvView then opens it by
                // csv.filename.
                csv.Save();

            } finally
            {
                if (wkdc != null)
                    wkdc.Dispose();
            }

            Mouse.OverrideCursor = null;
            prgvar.CsvView(csv.filename);
            return;
        }

        public string ptopListasqlosszeallit()
        {
            string menet = string.Empty;

            menet = menet + @"
            select sum(ertad) as ert from (";
            menet = menet + @"
            Select HT3.ertad from 
                 (";
            menet = menet + @"
                    SELECT bfizmname
                    ,bfizmkod
                    ,bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                        ,IF(bizstatusz = 3,-1,1) as harr
                        ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                        ,IFNULL(afakod, 0) AS afakod	
                        ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                        ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                        ,IF(fizhat <= ?as,1,2) AS alap
                    FROM  thivar 
                    WHERE bizkeletkezes >= ?d0 and bizkeletkezes <= ?d1
                ) T1
                join (
					SELECT  biztipid,GePIzon from thivar where bizkeletkezes >= ?d0 and bizkeletkezes <= ?d1 group by biztipid,GePIzon 
				) T2 on T1.biztipid = T2.biztipid
				join partner on  T2.GePIzon = partner.partnerid and partner.pcsopid = ? and partner.partnerid = @p3 and partner.deleted = 0 and partner.megjelenik = 1
                join (
                    select tetel.* from tetel join hnaplo on tetel.biztipid = hnaplo.biztipid and tetel.korkod = hnaplo.bszam 
						and hnaplo.datum >= ?d0 and hnaplo.datum <= ?d1
						and ((hnaplo.nyitott = 3 and hnaplo.kapcsbizszam = tetel.bszam and hnaplo.keletkezes = tetel.biztkelet) or (hnaplo.nyitott = 2 and tetel.bszam = hnaplo.bszam))
                    union
                    select tetel.* from tetel	join hnaplo on tetel.biztipid = hnaplo.biztipid and tetel.bszam = hnaplo.kapcsbizszam and tetel.biztkelet = hnaplo.keletkezes  
                        and hnaplo.datum >= ?d0 and hnaplo.datum <= ?d1
						and ((hnaplo.nyitott = 3 and hnaplo.kapcsbizszam = tetel.bszam and hnaplo.keletkezes = tetel.biztkelet) or (hnaplo.nyitott = 2 and tetel.bszam = hnaplo.bszam))
                ) htetel on htetel.biztipid = T1.biztipid and htetel.bszam = T1.bszam and htetel.biztkelet = T1.bizkeletkezes
				join
                (SELECT dbrutto, termekid, bszam,biztkelet,biztipid,devarf,mennyi from tetel ) HT3 on HT3.termekid = htetel.termekid and HT3.bszam = htetel.bszam 
                    and HT3.biztipid = htetel.biztipid and HT3.biztkelet = htetel.biztkelet and htetel.devarf=HT3.devarf
        ) T5";

            return menet;
        }

        /// <summary>
        /// Writes the per-partner turnover spreadsheet for the period in Datumtol and Datumig. The
        /// first progress pass queries each visible partner for each of up to 13 groups and
        /// collects one Ptoplistseged per partner. The list is then sorted by total, largest first,
        /// and a second pass writes the rows, followed by a row of column SUM formulas. Cancelling
        /// the first pass sorts and writes only the partners collected so far.
        /// </summary>
        private void btnpLista_Click(object sender, RoutedEventArgs e)
        {
            csvcreate csv = new csvcreate();
            Mouse.OverrideCursor = Cursors.Wait;
            DateTime datumig = Convert.ToDateTime(Datumig.SelectedDate);
            DateTime datumtol = Convert.ToDateTime(Datumtol.SelectedDate);
            webkalmarEntities wkdc = new webkalmarEntities(this.ConnectionString);
            try
            {
                var csops = wkdc.tcsoptip.OrderBy(a => a.tcsnev).Take(13);
                csv.Listakod = this.listakod;

                // Row 1 holds the title and the period; row 2 holds Sor, Partner, the group names
                // and Összesen.
                short oszi = 1;
                csv.Cellamodi(oszi++, "Partneronkénti forgalom", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, datumtol.ToString("yyyy.MM.dd") + " - " + datumig.ToString("yyyy.MM.dd"), csvCellState.tsubmissionformat);
                csv.Write(true);
                oszi = 1;
                csv.Cellamodi(oszi++, "Sor", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Partner", csvCellState.tsubmissionformat);

                foreach (var i in csops)
                {
                    csv.Cellamodi(oszi++, i.tcsnev, csvCellState.tsubmissionformat);
                }
                csv.Cellamodi(oszi++, "Összesen", csvCellState.tsubmissionformat);

                csv.Write(true);
                Int32 sor = 3;
                string sql = ptopListasqlosszeallit();

                // Partners are materialised once, so both Count and the loop use the same list.
                List<partner> partners = wkdc.partner.Where(x => x.megjelenik == 1).OrderBy(x => x.nev1).ToList();
                // c numbers the partners in name order while collecting. It is set back to 1
                // before writing, so the Sor column shows the position after sorting.
                int c = 1;
                List<Ptoplistseged> sorok = new List<Ptoplistseged>();
                ProgressDialogResult result = ProgressDialog.Execute(Application.Current.MainWindow, "Background processing of items", (bw, we) =>
                {
                    Int32 counter = 0;
                    Int32 max = partners.Count();
                    foreach (partner p in partners)
                    {
                        Ptoplistseged a = new Ptoplistseged();

                        a.srsz = c++;
                        // nev1 and nev2 are joined with a space and trimmed, so an empty or null
                        // nev2 leaves just nev1.
                        a.nev = (p.nev1 + " " + p.nev2).Trim();
                        a.ossz = 0;
                        foreach (var item in csops)
                        {

                            IEnumerable<napiclass> lekerdez = new List<napiclass>();
                            // The bound values are group id, start, end and partner id, matching
                            // the placeholders of ptopListasqlosszeallit in that order.
                            lekerdez = wkdc.Database.SqlQuery<napiclass>(sql, item.tcstipid, datumtol, datumig, p.partnerid);
                            decimal ertekf2 = 0;

                            foreach (napiclass itemx in lekerdez)
                            {
                                ertekf2 = ertekf2 + itemx.ert;
                            }
                            a.csops.Add(ertekf2);
                            // ossz is the row total that drives the descending sort.
                            a.ossz = a.ossz + ertekf2;
                        }
                        sorok.Add(a);
                        ++counter;
                        var per = Convert.ToInt32(((100 * counter) / max));
                        if (ProgressDialog.ReportWithCancellationCheck(bw, we, per, "{0} of {1} items processed...", counter, max))
                            break;
                    }
                }, new ProgressDialogSettings(true, true, false));

                // OrderByDescending is a stable sort, so partners with equal totals keep their
                // name order from the first pass.
                sorok = sorok.OrderByDescending(x => x.ossz).ToList();
                c = 1;
                result = ProgressDialog.Execute(Application.Current.MainWindow, "Background processing of items", (bw, we) =>
                {
                    Int32 counter = 0;
                    Int32 max = sorok.Count();
                    foreach (var a in sorok)
                    {
                        oszi = 1;
                        csv.Cellamodi(oszi++, (c++).ToString(), csvCellState.tsubmissionformat);
                        csv.Cellamodi(oszi++, a.nev.ToString(), csvCellState.tsubmissionformat);
                        foreach (var item in a.csops)
                        {
                            csv.Cellamodi(oszi++, item);
                        }
                        // Group cells start in column C. With 13 groups oszi ends at 16, giving
                        // SUM(C3:O3) on row 3, written in column 16 (P).
                        csv.writesumformula(sor, oszi, "SUM(C" + sor.ToString() + ":" + Convert.ToChar(64 + oszi - 1) + sor.ToString() + ")");
                        csv.Write(true);
                        sor++;
                        ++counter;
                        var per = Convert.ToInt32(((100 * counter) / max));
                        if (ProgressDialog.ReportWithCancellationCheck(bw, we, per, "{0} of {1} items processed...", counter, max))
                            break;
                    }
                }, new ProgressDialogSettings(true, true, false));

                // Totals row: one SUM per group column starting at C, then the total column, each
                // from row 3 to row sor - 1.
                oszi = 3;
                foreach (tcsoptip j in csops)
                {
                    char ert = Convert.ToChar(64 + oszi);

                    csv.writesumformula(sor, oszi++, "SUM(" + ert.ToString() + "3:" + ert.ToString() + (sor - 1).ToString() + ")");

                }
                char er = Convert.ToChar(64 + oszi);

                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");

                csv.Save();
            }
            finally
            {
                if (wkdc != null)
                    wkdc.Dispose();
            }

            Mouse.OverrideCursor = null;
            prgvar.CsvView(csv.filename);
            return;
        }

        /// <summary>
        /// This sums the positive quantities, mennyi &gt; 0, per partner for one partner group in
        /// the chosen period. The largest quantities come first.
        /// </summary>
        public string gyListasqlosszeallit()
        {
            // The caller binds the selected group id, then the start and end dates. The inner
            // joins to termek and ujcikk drop line items whose product has no matching rows there.
            // Each result row has ert and partnerid, which fill gyariclass.
            string menet = string.Empty;
            menet = menet + @"
            select sum(c.mennyi) as ert  ,partner.partnerid  from 
                 (
                    SELECT 
                     bfizmname
                    ,bfizmkod
                    ,bizkeletkezes
                    ,bizfizmod
                    ,biztipid
                    ,bszam
                    ,deviza
                    ,devarf
                        ,IF(bizstatusz = 3,-1,1) as harr
                        ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                        ,IFNULL(afakod, 0) AS afakod	
                        ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                        ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                        ,IF(fizhat <= ?d0,1,2) AS alap
                    FROM  thivar 
                    WHERE bizkeletkezes >= ?d0 and bizkeletkezes <= ?d1
                ) T1
                join (
					SELECT  biztipid,GePIzon from thivar where bizkeletkezes >= ?d0 and bizkeletkezes <= ?d1 group by biztipid,GePIzon 
				) T2 on T1.biztipid = T2.biztipid
				join partner on  T2.GePIzon = partner.partnerid and partner.pcsopid = ? and partner.deleted = 0 and partner.megjelenik = 1
                join (
                    select tetel.* from tetel join hnaplo on tetel.biztipid = hnaplo.biztipid and tetel.korkod = hnaplo.bszam 
						and hnaplo.datum >= ?d0 and hnaplo.datum <= ?d1
						and ((hnaplo.nyitott = 3 and hnaplo.kapcsbizszam = tetel.bszam and hnaplo.keletkezes = tetel.biztkelet) or (hnaplo.nyitott = 2 and tetel.bszam = hnaplo.bszam))
                    union
                    select tetel.* from tetel	join hnaplo on tetel.biztipid = hnaplo.biztipid and tetel.bszam = hnaplo.kapcsbizszam and tetel.biztkelet = hnaplo.keletkezes  
                        and hnaplo.datum >= ?d0 and hnaplo.datum <= ?d1
						and ((hnaplo.nyitott = 3 and hnaplo.kapcsbizszam = tetel.bszam and hnaplo.keletkezes = tetel.biztkelet) or (hnaplo.nyitott = 2 and tetel.bszam = hnaplo.bszam))
                ) htetel on htetel.biztipid = T1.biztipid and htetel.bszam = T1.bszam and htetel.biztkelet = T1.bizkeletkezes
				join
                (SELECT dbrutto, a.termekid, a.bszam,biztkelet,biztipid,devarf,mennyi,ujcikk.termekkid,ujcikk.tnev from tetel a 
                            INNER JOIN termek ON (a.termekid=termek.termekid)
                            INNER JOIN ujcikk ON (ujcikk.ujkod = termek.ujkod) 
                            WHERE mennyi > 0) c on c.termekid = htetel.termekid and c.bszam = htetel.bszam 
                    and c.biztipid = htetel.biztipid and c.biztkelet = htetel.biztkelet and htetel.devarf=c.devarf
                    group by partner.partnerid order by SUM(c.mennyi) desc";

            return menet;
        }


        /// <summary>
        /// Builds the quantity PDF for the group selected in CikkCsopid over the chosen period. It
        /// runs the query once, draws one row per partner with that partner's summed quantity,
        /// keeps a running total, and then draws an "Összesen" row before saving and opening the
        /// file. Any exception, including a missing group selection, resets the cursor and shows
        /// the message.
        /// </summary>
        private void btgypLista_Click(object sender, RoutedEventArgs e)
        {


            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                webkalmarEntities wkdc = new webkalmarEntities(this.ConnectionString);

                string numberformat = "{0:#,##0.00}";

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // Layout 1 sets the three columns Sor, Partner and Mennyiség that the rows below
                // fill.
                pdffejlecset(PDFReport, true, 1);
                bool b1 = true;

                DateTime dmax = Convert.ToDateTime(Datumig.SelectedDate);
                DateTime dmin = Convert.ToDateTime(Datumtol.SelectedDate);

                string sql = gyListasqlosszeallit();

                IEnumerable<gyariclass> lekerdez = new List<gyariclass>();

                // A null selection in CikkCsopid makes the cast give null, and reading tcstipid
                // then throws into the catch below.
                lekerdez = wkdc.Database.SqlQuery<gyariclass>(sql, (CikkCsopid.SelectedItem as tcsoptip).tcstipid, dmin, dmax);

                // Materialising once means that Count and the loop read the same rows without
                // running the query again.
                ObservableCollection<gyariclass> observable = new ObservableCollection<gyariclass>(lekerdez);

                decimal ossz = 0;

                Int32 lapsor = 1;
                ProgressDialogResult result = ProgressDialog.Execute(Application.Current.MainWindow, "Background processing of items", (bw, we) =>
                {
                    Int32 counter = 0;
                    Int32 max = observable.Count();
                    foreach (var pitem in observable)
                    {
                        PDFReport.r[1].adat[0] = lapsor.ToString();
                        partner p1;
                        // Looks up the partner by id for its name, one query per result row. nev1
                        // and nev2 are then joined and trimmed.
                        p1 = wkdc.partner.FirstOrDefault(x => x.partnerid == pitem.partnerid);
                        PDFReport.r[1].adat[1] = (p1.nev1 + " " + p1.nev2).Trim();
                        PDFReport.r[1].adat[2] = string.Format(numberformat, pitem.ert);
                        // ossz is captured by the callback and collects the total shown in the
                        // closing row.
                        ossz = ossz + pitem.ert;
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        lapsor++;
                        ++counter;
                        var per = Convert.ToInt32(((100 * counter) / max));
                        if (ProgressDialog.ReportWithCancellationCheck(bw, we, per, "{0} of {1} items processed...", counter, max))
                            break;
                    }
                }, new ProgressDialogSettings(true, true, false));


                // After a separating line, every cell is cleared and only the label and the total
                // are filled. If the callback drew no rows, this row goes in with b1 still true.
                PDFReport.Vonalrajzol(0, 100);
                for (int i = 0; i < PDFReport.r[1].oszlopokszama; i++)
                {
                    PDFReport.r[1].adat[i] = "";
                }
                PDFReport.r[1].adat[1] = "Összesen";
                PDFReport.r[1].adat[2] = string.Format(numberformat, ossz);
                PDFReport.TablazatSorRajzol(1, b1);

                PDFReport.Veglegesit();
                PDFReport.kellsave = true;


                byte[] fdf = new byte[1];
                PDFReport.pdfSave(ref fdf);

                Mouse.OverrideCursor = null;
                prgvar.PdfView(PDFReport.fname, false, 1);
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show(Application.Current.MainWindow, ex.Message, "Üzenet", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Mouse.OverrideCursor = null;

        }

        /// <summary>
        /// Returns the SQL text of the invoice list. It keeps documents of the listed biztipid
        /// codes whose fizhat lies between ?d0 and ?d1 and whose partner is in the group bound to
        /// ?, not deleted and visible. These are joined to rows of t through biztipletrehozas
        /// entries with induldat on or after ?d1; for KF the enid must also equal tevek. The outer
        /// SELECT DISTINCT lists fixed placeholder values under the column names that
        /// szamlalistaseged reads.
        /// </summary>
        public string szamlalistasql()
        {
            string menet = string.Empty;
            menet = menet + @"Select DISTINCT
             '' as bszamstr
            ,'' as teljdat
            ,'' as fizhat
            ,'' as nev
            ,'' as termekkid
            ,'' as tnev
            ,0 as mennyi
            ,'' as knev	
            ,0 as netto
            ,0 as brutto
            ,0 as ev
            ,'' as biztipid
            ,'' as bszam
            from 
            (" + System.Environment.NewLine;
            menet = menet + @"
             Select T1.bszam,T1.biztipid,T1.ln from 
                 (
                    SELECT bfizmname,bfizmkod,bizkeletkezes,bizfizmod,biztipid,bszam,deviza,devarf
                        ,IF(bizstatusz = 3,-1,1) as harr
                        ,IF(szallszam = """" OR ISNULL(szallszam), 1, 2) AS szgarr	
                        ,IFNULL(afakod, 0) AS afakod	
                        ,( SELECT ertek FROM edevizatip WHERE edevizatip.name = deviza) AS devertek
                        ,IFNULL(( SELECT devertek FROM thiraf WHERE thiraf.Id = afakod), 0) AS afaertek 
                        ,IF(fizhat <= ?d0,1,2) AS alap
                    FROM  thivar 
                    WHERE biztipid in ('BV','EE','GG','KF','KF2','KF3','KF4','KF5','KF6') and fizhat >= ?d0 and fizhat <= ?d1" + System.Environment.NewLine;

            menet = menet + @" 
                ) T1
                join (
					SELECT  biztipid,GePIzon from thivar where biztipid in ('BV','EE','GG','KF','KF2','KF3','KF4','KF5','KF6') and fizhat >= ?d0 and fizhat <= ?d1 group by biztipid,GePIzon 
				) T2 on T1.biztipid = T2.biztipid
				join partner on  T2.GePIzon = partner.partnerid and partner.pcsopid = ? and partner.deleted = 0 and partner.megjelenik = 1
            ) T3
			join 
			(
                select t.* from t
				join biztipletrehozas on biztipletrehozas.biztipid = t.biztipid and biztipletrehozas.induldat >= ?d1
				UNION
                select t.* from t
				join biztipletrehozas on biztipletrehozas.biztipid = 'KF' and biztipletrehozas.biztipid = t.biztipid and biztipletrehozas.enid = t.tevek and biztipletrehozas.induldat >= ?d1
            ) as T0a on (T0a.biztipid = T3.biztipid AND T0a.bszam = T3.bszam AND T0a.ln = T3.ln) " + System.Environment.NewLine;

            // When rbKivPartner is checked, a cs$partner condition with listakod and the user id
            // written in as numbers is appended after the T0a join condition.
            if (rbKivPartner.IsChecked == true)
            {
                menet = menet + @" 
            and partner.partnerid in (SELECT Id FROM cs$partner WHERE Lista = " + this.listakod.ToString() + System.Environment.NewLine;
                menet = menet + @" and kruser = " + Convert.ToInt32(prgvar.Aktuseradat.kruserid).ToString() + System.Environment.NewLine;
                menet = menet + @") " + System.Environment.NewLine;
            }
            menet = menet + @"
            order by P,I" + System.Environment.NewLine;

            return menet;
        }


        /// <summary>
        /// Writes the invoice and payment spreadsheet for the period in Datumtol and Datumig. Each
        /// invoice fills columns 1 to 11. Its payments from krkiegy each fill columns 12 to 15
        /// (amount, date, remaining balance and days of delay): the first on the invoice's line,
        /// each later one on a new line. The closing row holds the label and SUM formulas over
        /// columns 8, 10, 11, 12 and 14.
        /// </summary>
        private void btszLista_Click(object sender, RoutedEventArgs e)
        {
            DateTime dmax = Convert.ToDateTime(Datumig.SelectedDate);
            DateTime dmin = Convert.ToDateTime(Datumtol.SelectedDate);

            Mouse.OverrideCursor = Cursors.Wait;
            csvcreate csv = new csvcreate();
            webkalmarEntities wkdc = new webkalmarEntities(this.ConnectionString);

            try
            {
                csv.Listakod = this.listakod;
                short oszi = 1;
                csv.Cellamodi(oszi++, "Számla és szállítólevél lista", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, dmin.ToString("yyyy.MM.dd") + " - " + dmax.ToString("yyyy.MM.dd"), csvCellState.tsubmissionformat);
                csv.Write(true);
                oszi = 1;
                csv.Cellamodi(oszi++, "Számla szám", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Számla dátuma", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Esedékesség", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Partner", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Termék kódja", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Termék neve", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "AD828 nélkül", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Mennyiség", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Kiegyenlítés neve", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Nettó érték", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Bruttó érték", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Bizonylat száma", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Kiegyenlítés száma", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Kiegyenlítés értéke", csvCellState.tsubmissionformat);
                csv.Cellamodi(oszi++, "Késedelem (napban)", csvCellState.tsubmissionformat);

                csv.Write(true);

                Int32 sor = 3;
                DateTime d0 = Convert.ToDateTime(Datumtolnap.SelectedDate);
                string sql = szamlalistasql();

                IEnumerable<szamlalistaseged> lekerdez = new List<szamlalistaseged>();
                // Only the two dates are passed to the query.
                lekerdez = wkdc.Database.SqlQuery<szamlalistaseged>(sql, dmin, dmax);

                ObservableCollection<szamlalistaseged> observable = new ObservableCollection<szamlalistaseged>(lekerdez);


                ProgressDialogResult result = ProgressDialog.Execute(Application.Current.MainWindow, "Background processing of items", (bw, we) =>
                {
                    Int32 counter = 0;
                    Int32 max = observable.Count();
                    foreach (szamlalistaseged item in observable)
                    {
                        // The remaining balance starts at the gross total and drops by each
                        // payment in turn. With 1000 gross and payments of 400 and 600, the lines
                        // show 600 and then 0.
                        decimal maradek = item.bruttovegosszeg;
                        oszi = 1;
                        csv.Cellamodi(oszi++, item.bszamstr, csvCellState.tsubmissionformat);
                        csv.Cellamodi(oszi++, item.teljdat);
                        csv.Cellamodi(oszi++, item.fizhat);
                        csv.Cellamodi(oszi++, item.nev, csvCellState.tsubmissionformat);
                        List<thivarcpenzadat> bvn = new List<thivarcpenzadat>();
                        // Fills bvn by reference with document data for the same year, type and
                        // number. The bszamstr values are written into column 5, each followed by
                        // a space.
                        this.dbclient.HivbizsOlvas(wkdc, item.ev, item.biztipid, item.bszam, ref bvn, "", 0);
                        string mkieg = string.Empty;
                        foreach (var vz1 in bvn)
                        {
                            mkieg = mkieg + vz1.bszamstr + " ";
                        }
                        csv.Cellamodi(oszi++, mkieg, csvCellState.tsubmissionformat);

                        csv.Cellamodi(oszi++, item.termekkid, csvCellState.tsubmissionformat);
                        csv.Cellamodi(oszi++, item.tnev, csvCellState.tsubmissionformat);
                        csv.Cellamodi(oszi++, item.mennyi);
                        csv.Cellamodi(oszi++, item.knev, csvCellState.tsubmissionformat);
                        // Net times quantity, raised by engedmeny percent and then by afa percent.
                        // Taking the fields as decimals, 100 × 2 × 1.10 × 1.27 gives 279.4 for
                        // engedmeny 10 and afa 27.
                        csv.Cellamodi(oszi++, item.nettoeladar * item.mennyi * (1 + (item.engedmeny / 100)) * (1 + (item.afa / 100)));
                        csv.Cellamodi(oszi++, item.bruttovegosszeg);

                        IEnumerable<krkiegy> lekerdez1 = new List<krkiegy>();
                        // Payments are matched on year, document type and number and read into a
                        // list before the loop.
                        lekerdez1 = wkdc.krkiegy.Where(x=>x.ev == item.ev && x.biztipid == item.biztipid && x.bszam == item.bszam).ToList();

                        if (lekerdez1.Count() > 0)
                        {
                            bool b1 = true;
                            // kieg keeps the first payment column, so each payment line writes its
                            // four cells starting at that same column.
                            short kieg = oszi;
                            foreach (var item1 in lekerdez1)
                            {
                                oszi = kieg;
                                maradek = maradek - item1.kiegyossz.GetValueOrDefault();
                                // The first payment goes on the invoice's own line. Each later
                                // payment starts a new line, with columns 1 to 11 blanked first.
                                if ((b1 == true))
                                {
                                    b1 = false;
                                }
                                else
                                {
                                    for (int q = 1; q <= 11; q++)
                                    {
                                        csv.Cellamodi(q, string.Empty, csvCellState.tsubmissionformat);
                                    }
                                }
                                csv.Cellamodi(oszi++, item1.kiegyossz);
                                csv.Cellamodi(oszi++, Convert.ToDateTime(item1.kiegydat).ToString("yyyy.MM.dd"), csvCellState.tsubmissionformat);
                                csv.Cellamodi(oszi++, maradek);
                                // Delay is the payment date minus teljdat. Days truncates toward
                                // zero, so 12 days and 5 hours gives 12, and a payment made before
                                // teljdat gives a negative number.
                                TimeSpan ts = Convert.ToDateTime(item1.kiegydat) - item.teljdat;
                                csv.Cellamodi(oszi++, ts.Days);
                                csv.Write(true);
                                sor++;
                            }
                        }
                        else
                        {
                            // An invoice with no payments is written as a single line with columns
                            // 1 to 11 filled.
                            csv.Write(true);
                            sor++;
                        }
                        ++counter;
                        var per = Convert.ToInt32(((100 * counter) / max));
                        if (ProgressDialog.ReportWithCancellationCheck(bw, we, per, "{0} of {1} items processed...", counter, max))
                            break;
                    }
                }, new ProgressDialogSettings(true, true, false));

                // Closing row: columns 1 to 6 are blanked, the label goes in column 7, and each
                // sum covers rows 3 to sor - 1. With data rows 3 to 20, sor is 21 and the first
                // formula is SUM(H3:H20).
                for (int cl = 1; cl <= 6; cl++)
                {
                    csv.Cellamodi(cl, string.Empty, csvCellState.tsubmissionformat);
                }
                oszi = 7;
                csv.Cellamodi(oszi++, "Összesen", csvCellState.tsubmissionformat);

                oszi = 8;
                char er = Convert.ToChar(64 + oszi);
                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");
                oszi = 10;
                er = Convert.ToChar(64 + oszi);
                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");
                oszi = 11;
                er = Convert.ToChar(64 + oszi);
                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");
                oszi = 12;
                er = Convert.ToChar(64 + oszi);
                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");
                oszi = 14;
                er = Convert.ToChar(64 + oszi);
                csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");

                csv.Write(true);
                csv.Save();
            }
            finally
            {
                if (wkdc != null)
                    wkdc.Dispose();
            }
            Mouse.OverrideCursor = null;
            prgvar.CsvView(csv.filename);
            return;
        }

        /// <summary>
        /// Loads the documents whose document type has an induldat on or after the date in
        /// Datumtolszallito into dgbetoltItems. The context is disposed by the using block once the
        /// list is materialised and bound.
        /// </summary>
        private void btnSzallitoklekerdez_Click(object sender, RoutedEventArgs e)
        {
            using (var ent = new webkalmarEntities(this.ConnectionString))
            {

                DateTime dmin = Convert.ToDateTime(Datumtolszallito.SelectedDate);
                string sql = string.Empty;

                // The first part covers the listed document types joined to biztipletrehozas on
                // biztipid alone. The second part covers KF, where biztipletrehozas.enid must also
                // equal thivar.tevek. UNION drops rows that appear in both parts.
                sql = sql + @"
                select * 
					 from (
					SELECT 
                    thivar.bizkeletkezes
                    ,biztipletrehozas.megnevezes biztipmegn
                    ,thivar.biztipid
                    ,thivar.bszam
                    ,biztipletrehozas.induldat
                    ,biztipletrehozas.enid
                    ,thivar.fizhat
                    ,thivar.szallsz
                    ,thivar.keletkezett
                    ,thivar.vnev
                    ,thivar.vutotag
                    ,thivar.eut
                    ,thivar.vhsz
                    ,thivar.vhazszam
                    ,thivar.vepulet
                    ,thivar.vlepcsohaz
                    ,thivar.velevelet
                    ,thivar.vemelet
                    ,thivar.vajto
                    ,thivar.deviza
                    ,thivar.bfizmname
                    ,partner.nev1 from 
					biztipletrehozas
					join thivar on thivar.biztipid = biztipletrehozas.biztipid
                    join partner on thivar.GePIzon = partner.partnerid
                    where thivar.biztipid in ('K1','K2','K3','K2','KF1','KF2','KF3','KF4') and biztipletrehozas.induldat >= @betdate ";
                sql = sql + @"
					union Select
                    thivar.bizkeletkezes
                    ,biztipletrehozas.megnevezes biztipmegn
                    ,thivar.biztipid
                    ,thivar.bszam
                    ,biztipletrehozas.induldat
                    ,biztipletrehozas.enid
                    ,thivar.fizhat
                    ,thivar.szallsz
                    ,thivar.keletkezett
                    ,thivar.vnev
                    ,thivar.vutotag
                    ,thivar.eut
                    ,thivar.vhsz
                    ,thivar.vhazszam
                    ,thivar.vepulet
                    ,thivar.vlepcsohaz
                    ,thivar.velevelet
                    ,thivar.vemelet
                    ,thivar.vajto
                    ,thivar.deviza
                    ,thivar.bfizmname
                    ,partner.nev1 from 
					biztipletrehozas
					join thivar on thivar.biztipid = 'KF' and thivar.biztipid = biztipletrehozas.biztipid and biztipletrehozas.enid = thivar.tevek
                    join partner on thivar.GePIzon = partner.partnerid
                    where thivar.biztipid in ('KF') and biztipletrehozas.induldat >= @betdate ";
                sql = sql + @"
                     )h1 order by induldat,keletkezett,bfizmname,szallsz";

                // dmin is bound as @betdate, the query's date filter. Rows come back ordered by
                // induldat, then keletkezett and the later keys.
                List<BetoltBizAdatRenravio> mukeletes = ent.Database.SqlQuery<BetoltBizAdatRenravio>(sql, new System.Data.SqlClient.SqlParameter("@betdate", dmin)).ToList();

                // The grid is bound to the materialised list, so it stays usable after the context
                // is disposed.
                dgbetoltItems.ItemsSource = mukeletes;

                // With at least one row, the first row is selected and the layout is updated, so
                // its container exists before ScrollIntoView brings it into view at the first
                // column.
                if (mukeletes.Count() > 0)
                {
                    dgbetoltItems.SelectedItem = mukeletes.First();
                    dgbetoltItems.UpdateLayout();
                    dgbetoltItems.ScrollIntoView(dgbetoltItems.SelectedItem, dgbetoltItems.Columns[0]);
                }
            }
        }

        #endregion
    }
}
