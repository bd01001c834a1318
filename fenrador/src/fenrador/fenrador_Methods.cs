using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using obratia;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.DatePicker Datumtol;
        internal System.Windows.Controls.ComboBox cikkodtipus;
        internal System.Windows.Controls.RadioButton rbOsszesPartner;
        internal System.Windows.Controls.RadioButton rbKivPartner;
        internal System.Windows.Controls.Button btnPartKijel;
        internal System.Windows.Controls.CheckBox checkBoxujoldal;
        internal System.Windows.Controls.RadioButton pdf;
        internal System.Windows.Controls.RadioButton excel;
        internal System.Windows.Controls.ComboBox betutipcombo;
        internal System.Windows.Controls.RadioButton rbAllo;
        internal System.Windows.Controls.RadioButton rbFekvo;
        internal System.Windows.Controls.Button btnLista;
        private bool _contentLoaded;

        private void pdffejlecset(obratia.TPDFReport PDFReport, obratia.csvcreate csv, bool pdf)
        {
            if (pdf)
            {                
               
                DateTime datumig = Convert.ToDateTime(Datumtol.SelectedDate);                
                obratia.CegadatokXmlbol cx = dbclient.CegnevRead(obratia.prgvar.Cegnyitasbolcegadat.Id);                

                int uid = Convert.ToInt32(obratia.prgvar.Aktuseradat.kruserid);
                PDFReport.fname = obratia.prgvar.PdfListDir + @"\" + "karcikklst-" + listakod.ToString() + "-" + obratia.prgvar.Aktuseradat.kruserid.ToString() + ".pdf";
                PDFReport.cegnev = obratia.prgvar.Cegnyitasbolcegadat.Nev; ;
                PDFReport.regfelh = Listarakerulocegnev;
                PDFReport.PRGNEV = obratia.prgvar.programnev;
                PDFReport.PRGVER = obratia.prgvar.prgver;


                PDFReport.FoFejlec.tablak = "V05cikark,V05cikarkSor";

                PDFReport.Oldaltipus = 0;
                if (rbFekvo.IsChecked == true) PDFReport.Oldaltipus = 1;
                PDFReport.Fonttipus = betutipcombo.SelectedIndex;
                PDFReport.FoFejlec.listanev = "Érdeklödő cikkek lista";
                PDFReport.FoFejlec.SzuroAdd("Dátum: " + datumig.ToString("yyyy.MM.dd."));
                PDFReport.FoFejlec.SzuroAdd("Partner típus: " + cikkodtipus.Text);
                PDFReport.FoFejlec.SzuroAdd("Minden partner kimutatása");
                if (checkBoxujoldal.IsChecked == true) PDFReport.FoFejlec.SzuroAdd("Cikk csoport felett oldaltörés");

                PDFReport.FoFejlecPrint();

                int cn = 0;

                if (PDFReport.Oldaltipus == 0)
                {
                    cn = 8;
                }
                else
                {
                    cn = 9;

                }

                //Rendelésazonosítók
                PDFReport.r[1].fontsize = cn + 1;
                PDFReport.r[1].fontstyle = 2;
                PDFReport.r[1].oszlopokszama = 4;
                PDFReport.r[1].balmargo = 0;
                PDFReport.r[1].tablaszelesseg = 100;
                PDFReport.r[1].fejlecadat[0] = "Azonosító";
                PDFReport.r[1].szelesseg[0] = 15;
                PDFReport.r[1].fejlecadat[1] = "Érvényes";
                PDFReport.r[1].szelesseg[1] = 55;
                PDFReport.r[1].szelesseg[2] = 15;
                PDFReport.r[1].fejlecadat[2] = "Karc darab";
                PDFReport.r[1].igazitas[2] = 2;
                PDFReport.r[1].fejlecadat[3] = "Darab";
                PDFReport.r[1].szelesseg[3] = 15;
                PDFReport.r[1].igazitas[3] = 2;

                //Fejrész
                PDFReport.r[2].fontsize = cn;
                PDFReport.r[2].fontstyle = 0;
                PDFReport.r[2].oszlopokszama = 6;
                PDFReport.r[2].balmargo = 5;
                PDFReport.r[2].tablaszelesseg = 100;
                PDFReport.r[2].fejlecadat[0] = "Kar kód";
                PDFReport.r[2].szelesseg[0] = 10;
                PDFReport.r[2].fejlecadat[1] = "Partner";
                PDFReport.r[2].szelesseg[1] = 30;
                PDFReport.r[2].fejlecadat[2] = "Cikkszám";
                PDFReport.r[2].szelesseg[2] = 15;
                PDFReport.r[2].fejlecadat[3] = "Cikk név";
                PDFReport.r[2].szelesseg[3] = 15;
                PDFReport.r[2].fejlecadat[4] = "Karc darab";
                PDFReport.r[2].szelesseg[4] = 15;
                PDFReport.r[2].igazitas[4] = 2;
                PDFReport.r[2].fejlecadat[5] = "Hiány";
                PDFReport.r[2].szelesseg[5] = 15;
                PDFReport.r[2].igazitas[5] = 2;



            }
            else

            {
                csv.Cellamodi(1, "Karc azon", obratia.csvCellState.bold | obratia.csvCellState.centralt);
                csv.Cellamodi(2, "Érvényes", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                csv.Cellamodi(3, "Karc darab", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                
                csv.Cellamodi(4, "Darab", obratia.csvCellState.centralt | obratia.csvCellState.bold);               
                csv.Cellamodi(5, "Kar kód", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                csv.Cellamodi(6, "Partner", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                csv.Cellamodi(7, "Cikkszám", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                csv.Cellamodi(8, "Cikk név", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                csv.Cellamodi(9, "Karc darab", obratia.csvCellState.centralt | obratia.csvCellState.bold);
                csv.Cellamodi(10, "Hiány", obratia.csvCellState.centralt | obratia.csvCellState.bold);


                csv.Write(true);
            }
        }

        private obratia.Listaparams Controlbol()
        {
            obratia.Listaparams par = new obratia.Listaparams();
            par.datumig = (Convert.ToDateTime(Datumtol.SelectedDate)).Date.AddDays(1);
            par.listakod = listakod;
            if (pdf.IsChecked == true) par.output = 0;
            if (excel.IsChecked == true) par.output = 1;
            //HA true új oldalra kerülnek a különböző kódokhoz tartozó cikkek.
            par.csaka0tolelteroek = checkBoxujoldal.IsChecked == true;
            if (rbFekvo.IsChecked == true) par.pdfoldaltip = 1;
            if (excel.IsChecked == true) par.output = 1;
            par.pdffont = betutipcombo.SelectedIndex;
            par.kivcikk = rbKivPartner.IsChecked == true;
            par.cikkkodtip = Convert.ToInt32(cikkodtipus.SelectedIndex);            

            return par;
        }

        #region InitializeComponent
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/fenrador;component/plugin/fenrador.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.Datumtol = ((System.Windows.Controls.DatePicker)(target));
                    return;
                case 2:
                    this.cikkodtipus = ((System.Windows.Controls.ComboBox)(target));
                    return;
                case 3:
                    this.rbOsszesPartner = ((System.Windows.Controls.RadioButton)(target));
                    this.rbOsszesPartner.Click += new System.Windows.RoutedEventHandler(this.rbOsszesPartner_Click);
                    return;
                case 4:
                    this.rbKivPartner = ((System.Windows.Controls.RadioButton)(target));
                    this.rbKivPartner.Click += new System.Windows.RoutedEventHandler(this.rbOsszesPartner_Click);
                    return;
                case 5:
                    this.btnPartKijel = ((System.Windows.Controls.Button)(target));
                    this.btnPartKijel.Click += new System.Windows.RoutedEventHandler(this.btnPartKijel_Click);
                    return;
                case 6:
                    this.checkBoxujoldal = ((System.Windows.Controls.CheckBox)(target));
                    return;
                case 7:
                    this.pdf = ((System.Windows.Controls.RadioButton)(target));
                    return;
                case 8:
                    this.excel = ((System.Windows.Controls.RadioButton)(target));
                    return;
                case 9:
                    this.betutipcombo = ((System.Windows.Controls.ComboBox)(target));
                    return;
                case 10:
                    this.rbAllo = ((System.Windows.Controls.RadioButton)(target));
                    return;
                case 11:
                    this.rbFekvo = ((System.Windows.Controls.RadioButton)(target));
                    return;
                case 12:
                    this.btnLista = ((System.Windows.Controls.Button)(target));
                    this.btnLista.Click += new System.Windows.RoutedEventHandler(this.btnLista_Click);
                    return;
            }
            this._contentLoaded = true;
        }
        #endregion
    }
}
