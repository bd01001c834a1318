/*
 * Builds a sales-quantity query per product and turns its rows into a margin report, written
 * either as a PDF table (output 0) or as CSV rows (output 1). ArresListasqlosszeallit produces SQL
 * text with @datumtol and @datumig left open, and Arreslista binds those dates, loads the rows
 * into elabe objects and computes per-row and total values inside a progress dialog. It then sorts
 * the rows by par.sorrend and writes them out. For PDF output it also adds a totals row. Any
 * exception ends the run with false.
 */
using System; 
using System.Data;

using System.Collections.ObjectModel;

using System.Windows;
using System.Linq;
using obratiacommon;
using System.Collections.Generic;



namespace obratia {
    public partial class torzsadatok {
        /// <summary>
        /// The outer select * returns whatever the inner select lists, so the optional columns are
        /// added only when a filter needs them. The eladmenny subquery is correlated to each
        /// product through the alias b on termek.
        /// </summary>
        public string ArresListasqlosszeallit(Listaparams par) {
            string sqlstr = string.Empty;

            sqlstr += "select * from ( ";
            sqlstr += "     select kargyakod, terkod as termekid, megnev as termeknev, bruttoar ";

            if (par.kivcikk) sqlstr += " ,cikkcsopkod ";
            if (par.cikkcsopid != 0) sqlstr += " ,cikkcsopid ";

            // isnull turns the sum into 0 when no tabsarres row matches, so products without sales
            // still appear with eladmenny 0.
            sqlstr += "     , (select isnull(sum(mennyiseg),0) from tabsarres where 1=1 ";

            if (par.kivcikk) {
                sqlstr += "  and exists ";
                // Keeps only sales whose cikkcsopkod is among the cikkcsopkodok rows recorded
                // under the current user's kruserid.
                sqlstr = sqlstr + "(select cikkcsopkod from (select * from cikkcsopkodok where rogzw = " + prgvar.Aktuseradat.kruserid.ToString() + ") ";
                sqlstr += "a where a.cikkcsopkod=b.cikkcsopkod) ";

            }
            if (par.cikkcsopid != 0) {
                sqlstr += "  and cikkcsopid=";
                // If no cikkcsopkodok row has this cikkcsopid, the subquery yields NULL and the
                // comparison matches nothing, so every eladmenny becomes 0.
                sqlstr = sqlstr + "(select top 1 cikkcsopkod from cikkcsopkodok where cikkcsopid=" + par.cikkcsopid.ToString() + ") ";
            }
            // Both date bounds are inclusive. The CASE gives 0 to products that have sales and 1
            // to products that don't, so unsold products sort to the end.
            sqlstr += "       and (termekkod = b.terkod) and datum>=@datumtol and datum<=@datumig ) as eladmenny from termek b ) s ORDER BY CASE WHEN eladmenny=0 THEN 1 ELSE 0 END ASC ";
           
            return sqlstr;
        }
        public bool Arreslista(ref Listaparams parx) {
            try {

                string sqlstr;

                bool bbreak = false;
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                Listaparams par = parx;
                int listakod = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                bool balakul = true;
                string altparxml = GetAltparxml(_wkdc);





                // The PDF uses the whole-number format, where 12345.6 shows as 12,346 with
                // culture-dependent separators. The CSV uses two decimals.
                string strformatint = "{0:#,#0}";
                string strformat = "{0:#,#0.00}";

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0) {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, altparxml);
                    par.pdffilename = PDFReport.fname;

                    int fontszi = 0;
                    if (par.pdfoldaltip == 0) {
                        fontszi = 8;
                    }
                    else fontszi = 9;

                    PDFReport.r[1].fontsize = fontszi;
                    PDFReport.r[1].fontstyle = 0;

                    // The eight column widths add up to 10+30+10+7+12+12+12+7 = 100, which matches
                    // tablaszelesseg. Columns with igazitas 2 are the numeric ones.
                    PDFReport.r[1].oszlopokszama = 8;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Termékkód";
                    PDFReport.r[1].szelesseg[0] = 10;

                    PDFReport.r[1].fejlecadat[1] = "Termék megnevezese";
                    PDFReport.r[1].szelesseg[1] = 30;

                    PDFReport.r[1].fejlecadat[2] = "Eladott";
                    PDFReport.r[1].szelesseg[2] = 10; PDFReport.r[1].igazitas[2] = 2;

                    PDFReport.r[1].fejlecadat[3] = "Szállító";
                    PDFReport.r[1].szelesseg[3] = 7;

                    PDFReport.r[1].fejlecadat[4] = "Eladási ár";
                    PDFReport.r[1].szelesseg[4] = 12; PDFReport.r[1].igazitas[4] = 2;

                    PDFReport.r[1].fejlecadat[5] = "Beszerzése";
                    PDFReport.r[1].szelesseg[5] = 12; PDFReport.r[1].igazitas[5] = 2;

                    PDFReport.r[1].fejlecadat[6] = "Árrés";
                    PDFReport.r[1].szelesseg[6] = 12; PDFReport.r[1].igazitas[6] = 2;

                    PDFReport.r[1].fejlecadat[7] = "Árrés (%)";
                    PDFReport.r[1].szelesseg[7] = 7; PDFReport.r[1].igazitas[7] = 2;

                }




                // The CSV object is created for every run but is only filled and saved when output
                // is 1.
                csvcreate CSV = new csvcreate();
                CSV.Listakod = par.listakod;
                if (par.output == 1) {
                    // pdffilename carries the output file name for CSV output as well.
                    par.pdffilename = CSV.filename;
                    short oszlop = 1;
                    // Columns are numbered from 1. Each complete row is followed by Write(true).
                    CSV.Cellamodi(oszlop++, "Termékkód", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Termék megnevezese", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Eladott", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Gyűjtő típus", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Eladási ár", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Beszerzése", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Árrés", csvCellState.texString);
                    CSV.Cellamodi(oszlop++, "Árrés (%)", csvCellState.texString);

                    CSV.Write(true);
                }







                sqlstr = ArresListasqlosszeallit(par);

                // lb is true only for the first table row drawn. If no row is drawn, the totals
                // row gets true instead.
                bool lb = true;


                // The dates are bound by the names the SQL declares, @datumtol and @datumig.
                IEnumerable<elabe> lwk = _wkdc.Database.SqlQuery<elabe>(sqlstr, new object[] { new System.Data.SqlClient.SqlParameter("@datumtol", par.datumtol), new System.Data.SqlClient.SqlParameter("@datumig", par.datumig) });
                // The query is materialized once, so Count and the loop both read the same rows.
                ObservableCollection<elabe> observable = new ObservableCollection<elabe>(lwk);



                int jx = observable.Count();
                double totale = 0;
                double totalb = 0;
                double totala = 0;
                List<arresseged> lista = new List<arresseged>();
                // The callback fills lista and the three totals through the closure, and the
                // sorting and writing below read them afterwards.
                var dialogResult = ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, "Lista készítése folyamatban...",
                       (bw, wa) => {


                           int ix = 0;
                           foreach (elabe item in observable) {
                               // Example: eladmene 150, bekerulesi 100 and eladmenny 3 add 450 to
                               // totale, 300 to totalb and 150 to totala. Totals include every
                               // row, including rows flagged with hiba and rows later hidden by
                               // csaka0tolelteroek.
                               totale = totale + (item.eladmene * item.eladmenny);
                               totalb = totalb + (item.bekerulesi * item.eladmenny);
                               totala = totala + ((item.eladmene - item.bekerulesi) * item.eladmenny);

                               // ix is reported before it is incremented, so the first message
                               // reads 0/N.
                               bw.ReportProgress(0, ix.ToString() + "/" + jx);

                               // arres_sz is the markup on cost. With 150 and 100 it is
                               // 100*(150/100)-100 = 50. It is set to 0 when bekerulesi is not
                               // positive, which avoids dividing by zero.
                               arresseged item2 = new arresseged {
                                   knev  = item.kargyakod,
                                   hiba  = item.hibauzenet,
                                   hibastr = item.hibauzenetstr,
                                   termeknev = item.termeknev,
                                   termekid = item.termekid,
                                   mennyiseg = item.eladmenny,
                                   ertekesites = (double)item.eladmene,
                                   beszerzes = (double)item.bekerulesi,
                                   arres  = (item.eladmene - item.bekerulesi) * item.eladmenny,
                                   arres_sz = (item.bekerulesi > 0 ? 100 * ((double)item.eladmene / (double)item.bekerulesi) - 100 : 0)

                               };
                               lista.Add(item2);

                               ix++;
                           }

                       },
                           new ProgressDialog.ProgressDialogSettings(true, true, false));


                // Sorting is descending by unit sale price, unit cost or total margin. Any other
                // sorrend keeps the SQL order, with unsold products last.
                if (par.sorrend == 1) lista = lista.OrderByDescending(x => x.ertekesites).ToList();
                if (par.sorrend == 2) lista = lista.OrderByDescending(x => x.beszerzes).ToList();
                if (par.sorrend == 3) lista = lista.OrderByDescending(x => x.arres).ToList();

                foreach (arresseged ar in lista) {
                    if (par.output == 0) {
                        // The condition skips only zero-quantity rows, and only when
                        // csaka0tolelteroek is set.
                        if (!par.csaka0tolelteroek || (par.csaka0tolelteroek && ar.mennyiseg != 0)) {
                            PDFReport.r[1].adat[0] = ar.termekid.ToString();
                            PDFReport.r[1].adat[1] = ar.termeknev;
                            PDFReport.r[1].adat[2] = string.Format(prgvar.stringdbformat, ar.mennyiseg);
                            PDFReport.r[1].adat[3] = ar.knev;
                            // For an error row, the price column shows hibastr and the cost and
                            // margin columns stay empty.
                            PDFReport.r[1].adat[4] = ar.hiba ? ar.hibastr : string.Format(strformatint, ar.ertekesites);
                            PDFReport.r[1].adat[5] = ar.hiba ? string.Empty : string.Format(strformatint, ar.beszerzes);
                            PDFReport.r[1].adat[6] = ar.hiba ? string.Empty : string.Format(strformatint, ar.arres);
                            PDFReport.r[1].adat[7] = ar.hiba ? string.Empty : string.Format(strformatint, ar.arres_sz);

                            PDFReport.TablazatSorRajzol(1, lb); lb = false;
                        }
                    }

                    if (par.output == 1) {
                        if (!par.csaka0tolelteroek || (par.csaka0tolelteroek && ar.mennyiseg != 0)) {
                            short oszlop = 1;

                            CSV.Cellamodi(oszlop++, ar.termekid.ToString(), csvCellState.texString);
                            CSV.Cellamodi(oszlop++, ar.termeknev, csvCellState.texString);
                            CSV.Cellamodi(oszlop++, string.Format(prgvar.stringdbformat, ar.mennyiseg), csvCellState.texFloat);
                            CSV.Cellamodi(oszlop++, ar.knev, csvCellState.texString);





                            // An error row writes only hibastr after the first four cells, so that
                            // CSV row has five cells instead of eight.
                            if (ar.hiba) {
                                CSV.Cellamodi(oszlop++, ar.hibastr, csvCellState.texString);
                            }
                            else {
                                CSV.Cellamodi(oszlop++, string.Format(strformat, ar.ertekesites), csvCellState.texFloat);
                                CSV.Cellamodi(oszlop++, string.Format(strformat, ar.beszerzes), csvCellState.texFloat);
                                CSV.Cellamodi(oszlop++, string.Format(strformat, ar.arres), csvCellState.texFloat);
                                CSV.Cellamodi(oszlop++, string.Format(strformat, ar.arres_sz), csvCellState.texFloat);

                            }

                            CSV.Write(true);
                        }
                    }
                }

                if (par.output == 0) {
                    // Draws a rule across the full table width before the totals row.
                    PDFReport.Vonalrajzol(0, 100);


                   
                    // The row template still holds the last product's values, so every cell is
                    // cleared first. Only columns 4 to 6 then get totals, and the percentage stays
                    // blank.
                    for (int cc = 0; cc < PDFReport.r[1].oszlopokszama; cc++) { PDFReport.r[1].adat[cc] = ""; }

                    PDFReport.r[1].adat[4] = string.Format(strformatint, totale);
                    PDFReport.r[1].adat[5] = string.Format(strformatint, totalb);
                    PDFReport.r[1].adat[6] = string.Format(strformatint, totala);
                    PDFReport.TablazatSorRajzol(1, lb);
                    // The report is finalized before kellsave is set and pdfSave writes it.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] fajlarray = new byte[1];
                    PDFReport.pdfSave(ref fajlarray);
                }
                if (par.output == 1) {

                    CSV.Save();
                }


                return balakul && (!bbreak);
            }





            catch {
                return false;
            }






        }




       

     



    }
}
