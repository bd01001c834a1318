/*
 * Builds one tabular listing as either a PDF report or a CSV file, and adds, edits, deletes and
 * lists felbonttip records. Korositottlista sets up column headers for the chosen output, runs an
 * SQL query, copies its rows inside a progress dialog, then writes one line per row and saves the
 * file. GetAllFelbonttip and FelbontastipkMuv work through the shared wkdc context, while
 * Korositottlista opens its own webkalmarEntities from ConnString. FelbontastipkMuv refuses a
 * delete while any felbontas row still references the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
namespace obratia
{
    public partial class torzsadatok
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Korositottlista(ref Listaparams parx)
        {
            // Any exception from setup, the query or output makes the method return false instead
            // of propagating.
            try
            {
                System.Collections.Generic.List<TOsszesen> osszesenlista = new System.Collections.Generic.List<TOsszesen>();
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                // The same format string is applied to every numeric cell in both the PDF and the
                // CSV branch.
                System.String numberformat = RejtettSzovegek.Szoveg(66838);
                System.Int32 honnan = System.Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                System.Boolean res = true;
                Listaparams par = parx;
                System.Boolean bbreak = false;
                System.String altparxml = GetAltparxml(_wkdc);
                TPDFReport PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);

                // par.output picks the format: 0 is PDF and 1 is CSV. Any other value runs the
                // query but writes no file, and the method still returns true.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, altparxml);
                    // parx is passed by ref, so the caller receives the PDF file name through it.
                    parx.pdffilename = PDFReport.fname;

                    System.Int32 pdffontsize = 0;
                    // Page type 0 gets font size 8 and every other type gets 9.
                    if (par.pdfoldaltip == 0)
                    {
                        pdffontsize = 8;
                    }
                    else
                    {
                        pdffontsize = 9;
                    }

                    // Row template 1 holds the data lines: nine columns of widths 25+5+7×10 = 100,
                    // matching tablaszelesseg 100. Columns 2–8 use igazitas 2.
                    PDFReport.r[1].fontsize = pdffontsize;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 9;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = RejtettSzovegek.Szoveg(160982);
                    PDFReport.r[1].szelesseg[0] = 25;
                    PDFReport.r[1].fejlecadat[1] = "";
                    PDFReport.r[1].szelesseg[1] = 5;
                    PDFReport.r[1].fejlecadat[2] = RejtettSzovegek.Szoveg(190758);
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].fejlecadat[3] = RejtettSzovegek.Szoveg(190782);
                    PDFReport.r[1].szelesseg[3] = 10;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = RejtettSzovegek.Szoveg(190800);
                    PDFReport.r[1].szelesseg[4] = 10;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].fejlecadat[5] = RejtettSzovegek.Szoveg(190820);
                    PDFReport.r[1].szelesseg[5] = 10;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].fejlecadat[6] = RejtettSzovegek.Szoveg(190842);
                    PDFReport.r[1].szelesseg[6] = 10;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].fejlecadat[7] = RejtettSzovegek.Szoveg(190864);
                    PDFReport.r[1].szelesseg[7] = 10;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].fejlecadat[8] = RejtettSzovegek.Szoveg(141402);
                    PDFReport.r[1].szelesseg[8] = 10;
                    PDFReport.r[1].igazitas[8] = 2;

                    // Row template 2 has ten columns, again summing to 100: 10+15+5+7×10.
                    PDFReport.r[2].fontsize = pdffontsize;
                    PDFReport.r[2].fontstyle = 0;
                    PDFReport.r[2].oszlopokszama = 10;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].fejlecadat[0] = RejtettSzovegek.Szoveg(190876);
                    PDFReport.r[2].szelesseg[0] = 10;
                    PDFReport.r[2].fejlecadat[1] = RejtettSzovegek.Szoveg(151128);
                    PDFReport.r[2].szelesseg[1] = 15;
                    PDFReport.r[2].fejlecadat[2] = "";
                    PDFReport.r[2].szelesseg[2] = 5;
                    PDFReport.r[2].fejlecadat[3] = RejtettSzovegek.Szoveg(190758);
                    PDFReport.r[2].szelesseg[3] = 10;
                    PDFReport.r[2].igazitas[3] = 2;
                    PDFReport.r[2].fejlecadat[4] = RejtettSzovegek.Szoveg(190782);
                    PDFReport.r[2].szelesseg[4] = 10;
                    PDFReport.r[2].igazitas[4] = 2;
                    PDFReport.r[2].fejlecadat[5] = RejtettSzovegek.Szoveg(190800);
                    PDFReport.r[2].szelesseg[5] = 10;
                    PDFReport.r[2].igazitas[5] = 2;
                    PDFReport.r[2].fejlecadat[6] = RejtettSzovegek.Szoveg(190820);
                    PDFReport.r[2].szelesseg[6] = 10;
                    PDFReport.r[2].igazitas[6] = 2;
                    PDFReport.r[2].fejlecadat[7] = RejtettSzovegek.Szoveg(190842);
                    PDFReport.r[2].szelesseg[7] = 10;
                    PDFReport.r[2].igazitas[7] = 2;
                    PDFReport.r[2].fejlecadat[8] = RejtettSzovegek.Szoveg(190864);
                    PDFReport.r[2].szelesseg[8] = 10;
                    PDFReport.r[2].igazitas[8] = 2;
                    PDFReport.r[2].fejlecadat[9] = "";
                    PDFReport.r[2].szelesseg[9] = 10;
                    PDFReport.r[2].igazitas[9] = 2;

                }

                csvcreate csvc = new csvcreate();
                csvc.Listakod = par.listakod;

                if (par.output == 1)
                {
                    // The CSV file name goes back through the same pdffilename field the PDF
                    // branch uses.
                    parx.pdffilename = csvc.filename;
                    

                    // Columns are numbered from 1. The post-increment gives the nine header cells
                    // indices 1 through 9, the same layout as each data row.
                    System.Int16 oszlopszam = 1;
                    
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(160982), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(156660), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(190758), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(190782), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(190800), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(190820), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(190842), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(190896), csvCellState.texString);
                    csvc.Cellamodi(oszlopszam++, RejtettSzovegek.Szoveg(141402), csvCellState.texString);
                    // The header line is written with Write(true) before any data, the same call
                    // that ends each data row below.
                    csvc.Write(true);
                }


                string sql0 = KorositottListasqlosszeallit(par);
                string sqlr = KorositottListasqlosszeallitReszletes();

                Boolean b1 = true;
                // The query receives two positional parameters: today's date first and par.pcsopid
                // second. The SQL from KorositottListasqlosszeallit must expect them in that
                // order.
                var commandResult = _wkdc.Database.SqlQuery<korositottseged>(sql0, DateTime.Today, par.pcsopid);

                var osszesito = new System.Collections.Generic.List<korositottseged>();
                // Building the ObservableCollection enumerates the query, so the database is read
                // here, before the progress dialog opens.
                var observable = new ObservableCollection<korositottseged>(commandResult);
                int jx = observable.Count();
                // The callback copies every queried row into osszesito, which both output branches
                // read afterwards.
                var result = obratia.ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, RejtettSzovegek.Szoveg(141658), (bw, we) =>
                {
                    foreach (var xxy in observable)
                    {
                        osszesito.Add(xxy);
                        // b1 flips once per row. Starting from true, an even row count leaves it
                        // true and an odd count leaves it false.
                        b1 = !b1;
                    }
                }, new obratia.ProgressDialog.ProgressDialogSettings(true, true, false));


                if (par.output == 0)
                {
                    // A line is drawn across the full 0–100 width before the first data row.
                    PDFReport.Vonalrajzol(0, 100);
                    // Every cell of template 1 is blanked first, so no value is left over from an
                    // earlier report using the template.
                    for (int i = 0; i < PDFReport.r[1].oszlopokszama; i++)
                    {
                        PDFReport.r[1].adat[i] = "";
                    }

                    foreach (var r in osszesito)
                    {
                        // Each line's first cell is the same label used as the header of column 8.
                        // Column 1 carries devrovnev, and columns 2–8 carry the formatted amounts
                        // from nemlejart through osszesen.
                        PDFReport.r[1].adat[0] = RejtettSzovegek.Szoveg(141402);
                        PDFReport.r[1].adat[1] = r.devrovnev;
                        PDFReport.r[1].adat[2] = string.Format(numberformat, r.nemlejart);
                        PDFReport.r[1].adat[3] = string.Format(numberformat, r.lejart17);
                        PDFReport.r[1].adat[4] = string.Format(numberformat, r.lejart814);
                        PDFReport.r[1].adat[5] = string.Format(numberformat, r.lejart1530);
                        PDFReport.r[1].adat[6] = string.Format(numberformat, r.lejart3160);
                        PDFReport.r[1].adat[7] = string.Format(numberformat, r.lejart60);
                        PDFReport.r[1].adat[8] = string.Format(numberformat, r.osszesen);
                        // Each row is drawn with the single b1 value that was left after the copy
                        // loop.
                        PDFReport.TablazatSorRajzol(1, b1);
                    }



                    // The report is finalized before saving, and kellsave is set so pdfSave writes
                    // the file. A one-byte buffer is passed by ref to satisfy the signature.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bb = new byte[1];
                    PDFReport.pdfSave(ref bb);


                }

                if (par.output == 1)
                {
                    foreach (var r in osszesito)
                    {
                        // The column index restarts at 1 for every row, so each row fills cells
                        // 1–9 in header order before Write(true) ends it.
                        System.Int16 oszlop = 1;
                        csvc.Cellamodi(oszlop++, RejtettSzovegek.Szoveg(141402), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, r.devrovnev, csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.nemlejart), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.lejart17), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.lejart814), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.lejart1530), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.lejart3160), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.lejart60), csvCellState.texString);
                        csvc.Cellamodi(oszlop++, string.Format(numberformat, r.osszesen), csvCellState.texString);
                        csvc.Write(true);
                    }
                    // Save runs once, after all rows have been written.
                    csvc.Save();
                }

                // bbreak stays false, so a run that throws nothing returns true.
                res = res && !bbreak;
                return res;
            }
            catch
            {
                return false;
            }
        }






        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<felbonttip> GetAllFelbonttip(Int16 tip)
        {

            // Returns every felbonttip whose fbonttip equals tip. An empty list means no match.
            return wkdc.felbonttip.Where(s => s.fbonttip == tip).ToList<felbonttip>();
        }


        /// <summary>
        /// newormodi selects the action: 0 adds, 1 updates, 2 deletes. The return value is the
        /// record id, or for a delete 1 when removed and 0 otherwise, and -1 after any exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Int32 FelbontastipkMuv(felbonttip adat, Int16 newormodi)
        {
            try
            {
                // An empty description is stored as null, so the column never holds an empty
                // string.
                adat.fbontleiras = string.IsNullOrEmpty(adat.fbontleiras) ? null : adat.fbontleiras;
                Int16 retsegvalue = 0;
                if (newormodi == 0)
                {
                    wkdc.felbonttip.Add(adat);
                }

                if (newormodi == 1)
                {
                    // Matching tracked entities are updated in place. If no row has the id,
                    // nothing changes, yet SaveChanges runs and the id is still returned.
                    var q = wkdc.felbonttip.Where(s => s.felbonttipid == adat.felbonttipid);
                    foreach (felbonttip d in q)
                    {
                        d.fbontleiras = adat.fbontleiras;
                        d.fbontnev = adat.fbontnev;
                        d.felbaktiv = adat.felbaktiv;
                    }
                }



                if (newormodi == 2)
                {

                    // fbonttip picks the referencing column: 0 checks projektkod, 1 checks
                    // knemkod, and any other value checks helykod. Take(1) is enough because one
                    // reference is all that blocks the delete.
                    var q = wkdc.felbontas.Where(s => adat.fbonttip == 0 ? s.projektkod == adat.felbonttipid : (adat.fbonttip == 1 ? s.knemkod == adat.felbonttipid : s.helykod == adat.felbonttipid)).Take(1);

                    // Deletion happens only when no felbontas row references the id. Otherwise
                    // retsegvalue stays 0.
                    if (q.Count() == 0)
                    {
                        var q2 = wkdc.felbonttip.Where(s => s.felbonttipid == adat.felbonttipid);
                        foreach (var i in q2)
                        {
                            wkdc.felbonttip.Remove(i);
                            retsegvalue = 1;
                        }
                    }
                }

                // One SaveChanges commits whichever action ran. The id is read after it so that,
                // on an add, a store-generated key has been filled in.
                wkdc.SaveChanges();
                if (newormodi == 2) return Convert.ToInt32(retsegvalue);
                return adat.felbonttipid;
            }
            catch
            {
                // Any failure, including one raised by SaveChanges, is reported as -1.
                return -1;
            }
        }


    }



}
