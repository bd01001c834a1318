/*
 * Builds an inventory list from a raw SQL query, either as a PDF (output 0) or as a CSV (output
 * 1), one row per result, inside a cancellable progress dialog, then writes a total line or saves
 * the file. The fokonyviszamok settings live as XML: GetFeladparams builds default entries per
 * currency type and eutip and overlays the stored XML, and SetFeladparams writes the same element
 * layout back. Fokonyviszamparambol and Afagyujtoparambol pick one number from those settings for
 * a document, and Cikkfokonyviszam picks one from a product's own param XML. FeladvaWrite sets or
 * clears the feladva date on arcpenz rows in one transaction, and GetFeladparams lists the
 * distinct dates set that way. The remaining helpers read or overwrite one field (megjnobiz on
 * arcpenz, param on termek) through an entity context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using obratia.ProgressDialog;
using System.Windows;
using System.Windows.Controls;
using obratiacommon;
using System.Collections.ObjectModel;
using System.CodeDom;
using System.Windows.Input;
using System.Data.Entity;
using System.Data.Entity.Spatial;
using System.Runtime.CompilerServices;
using System.Xml;

namespace obratia
{
    public partial class torzsadatok
    {
        #region Leltarlista [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Leltarlista(ref Listaparams parx)
        {
            // Any exception in the query, the PDF or CSV calls, or the lookups ends in the catch
            // below, and the method returns false with no file guaranteed.
            try
            {
                Listaparams par = parx;
                bool result = true;
                List<TOsszesen> LT = new List<TOsszesen>();

                // Format string for the closing total line; it receives osszkest in the PDF branch
                // after the loop.
                string formatkw = prgvar.LangRes.GetString("TorzsadatokCS_Filename_Leltarlista_KarInd");

                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                string xml = GetAltparxml(_wkdc);
                bool breaking = false;
                // The report object is created for both outputs, because the row loop writes
                // column headers into r[2] whatever output is chosen.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    // Fills the page headers, and the call sets PDFReport.fname, which is then
                    // handed back through par.pdffilename.
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, xml);
                    par.pdffilename = PDFReport.fname;

                    int oszt = 0;
                    // Font size for the table rows: 8 when pdfoldaltip is 0, 9 for any other
                    // value.
                    if (par.pdfoldaltip == 0)
                    {
                        oszt = 8;
                    }
                    else
                    {
                        oszt = 9;
                    }
                    PDFReport.r[2].fontsize = oszt;
                    PDFReport.r[2].fontstyle = 0;
                    PDFReport.r[2].oszlopokszama = 9;
                    PDFReport.r[2].balmargo = 0.0;
                    // The nine initial widths (6+12+20+12+12+12+12+6+8) add up to 100, matching
                    // tablaszelesseg.
                    PDFReport.r[2].tablaszelesseg = 100.0;
                    PDFReport.r[2].fejlecadat[0] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Pagenum");
                    PDFReport.r[2].szelesseg[0] = 6.0;
                    PDFReport.r[2].fejlecadat[1] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Product");
                    PDFReport.r[2].szelesseg[1] = 12.0;
                    PDFReport.r[2].fejlecadat[2] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Designation");
                    PDFReport.r[2].szelesseg[2] = 20.0;
                    PDFReport.r[2].fejlecadat[3] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Bookeddate"); ;
                    PDFReport.r[2].szelesseg[3] = 12.0;
                    PDFReport.r[2].igazitas[3] = 2;
                    PDFReport.r[2].fejlecadat[4] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Initialdate");
                    PDFReport.r[2].szelesseg[4] = 12.0;
                    PDFReport.r[2].igazitas[4] = 2;
                    PDFReport.r[2].fejlecadat[5] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Bookedquantity");
                    PDFReport.r[2].szelesseg[5] = 12.0;
                    PDFReport.r[2].igazitas[5] = 2;
                    PDFReport.r[2].fejlecadat[6] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Realquantity");
                    PDFReport.r[2].szelesseg[6] = 12.0;
                    PDFReport.r[2].igazitas[6] = 2;
                    PDFReport.r[2].fejlecadat[7] = "";
                    PDFReport.r[2].szelesseg[7] = 6.0;
                    PDFReport.r[2].fejlecadat[8] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Sign");
                    PDFReport.r[2].szelesseg[8] = 8.0;
                    PDFReport.r[2].igazitas[8] = 2;
                }

                csvcreate csv = new csvcreate();
                // The list code on the CSV object is set even for PDF output. Only output 1 uses
                // the object further.
                csv.Listakod = par.listakod;

                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    // rownum is the column position, not a row: the nine header cells go to
                    // positions 1 through 9, and the post-increment moves it after each call.
                    short rownum = 1;
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Pagenum"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Product"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Designation"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Bookeddate"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Initialdate"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Bookedquantity"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Realquantity"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Inputdate"), csvCellState.texString);
                    csv.Cellamodi(rownum++, prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Sign"), csvCellState.texString);
                    csv.Write(true);
                }

                var sqlstr = LeltarListasqlosszeallit(par);

                Mouse.OverrideCursor = Cursors.Wait;
                // The values bind positionally, in the order the SQL built by
                // LeltarListasqlosszeallit asks for them: raktar, datumig, datumtol, then
                // cikkcsopid when it is set.
                var sqlpars = new List<object> { par.raktar, par.datumig, par.datumtol };
                // The category parameter is appended only for a nonzero cikkcsopid, so a zero id
                // means no category filter and a three-value list.
                if (par.cikkcsopid != 0) sqlpars.Add(par.cikkcsopid);
                var itemCollection = _wkdc.Database.SqlQuery<kartonseged>(sqlstr, sqlpars.ToArray());
                Mouse.OverrideCursor = null;
                // Entity Framework runs a raw SqlQuery when it is enumerated, so copying it into
                // the collection runs the query here. All rows are then held in memory, and jx is
                // their count.
                var observable = new ObservableCollection<kartonseged>(itemCollection);
                int jx = observable.Count();
                // Running total of the booked quantities (mennyiseg minus fogkelt) across the PDF
                // rows only. It feeds the closing total line.
                double osszkest = 0.0;

                var raktartak = GetAllraktar();

                // The lambda runs under the progress dialog and reports through bw. breaking,
                // osszkest and the report objects are captured variables, so their values are seen
                // after Execute returns.
                ProgressDialogResult result_operation = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, prgvar.LangRes.GetString("TorzsadatokCS_Filename_Leltarlista_1"),
                    (bw, we) =>
                    {
                        // When the query returns no rows, the loop body never runs, so the
                        // progress division below never runs with a zero divisor.
                        for (int i = 0; i < observable.Count(); ++i)
                        {
                            if (bw.CancellationPending == true)
                            {
                                // Setting breaking makes the method return false, but the partly
                                // written PDF or CSV is still finished and saved after the dialog
                                // closes.
                                breaking = true;
                                break;
                            }
                            // Every CSV row starts at column 1. The header also starts at 1, so
                            // data cells line up under their headers.
                            int rowil = 1;
                            if (par.output == 1)
                            {
                                csv.NewRow();
                            }
                            // The column headers and widths for PDF row 2 are reset on every row
                            // according to megj_1. With megj_1 off, the real-quantity column moves
                            // to index 7 and an extra index 9 is set.
                            if (par.megj_1 == false)
                            {
                                rowil = 1;
                                PDFReport.r[2].fejlecadat[5] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Bookedquantity1");
                                PDFReport.r[2].szelesseg[5] = 15;
                                PDFReport.r[2].fejlecadat[6] = "";
                                PDFReport.r[2].szelesseg[6] = 8;
                                PDFReport.r[2].igazitas[6] = 2;
                                PDFReport.r[2].fejlecadat[7] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Realquantity");
                                PDFReport.r[2].szelesseg[7] = 15;
                                PDFReport.r[2].igazitas[7] = 2;
                                PDFReport.r[2].fejlecadat[8] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Sign");
                                PDFReport.r[2].szelesseg[8] = 18;
                                PDFReport.r[2].fejlecadat[9] = "";
                                PDFReport.r[2].szelesseg[9] = 9;
                            }
                            else
                            {
                                rowil = 1;
                                PDFReport.r[2].fejlecadat[5] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Bookedquantity1");
                                PDFReport.r[2].szelesseg[5] = 12.0;
                                PDFReport.r[2].igazitas[5] = 2;
                                PDFReport.r[2].fejlecadat[6] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Realquantity");
                                PDFReport.r[2].szelesseg[6] = 12.0;
                                PDFReport.r[2].igazitas[6] = 2;
                                PDFReport.r[2].fejlecadat[7] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Inputdate"); ;
                                PDFReport.r[2].szelesseg[7] = 12.0;
                                PDFReport.r[2].igazitas[7] = 2;
                                PDFReport.r[2].fejlecadat[8] = prgvar.LangRes.GetString("TorzsadatokCS_Leltarlista_Sign");
                                PDFReport.r[2].szelesseg[8] = 8.0;
                                PDFReport.r[2].igazitas[8] = 2;
                            }
                            // ElementAt on the ObservableCollection indexes directly into it. The
                            // item supplies every column value for this row.
                            var item = observable.ElementAt(i);
                            if (par.output == 0)
                            {
                                PDFReport.r[2].adat[0] = ((i + 1).ToString());
                                PDFReport.r[2].adat[1] = item.termekkod;
                                // The product name is looked up per row with a database query.
                                // With vvnev it comes from the product log at the end of item.ev.
                                PDFReport.r[2].adat[2] = Gettermeknev(item.termekkod, par.vvnev, item.ev, _wkdc);
                                PDFReport.r[2].adat[3] = item.datum.ToShortDateString();
                                // The initial-date column combines ium with the year and ido as
                                // "ium (ev.ido)".
                                PDFReport.r[2].adat[4] = (item.ium + " (" + item.ev.ToString() + "." + item.ido + ")");
                                // Booked quantity is mennyiseg minus fogkelt; for example 10 and 3
                                // print "7" and add 7.0 to osszkest.
                                PDFReport.r[2].adat[5] = (item.mennyiseg - item.fogkelt).ToString();
                                osszkest += Convert.ToDouble(item.mennyiseg - item.fogkelt);
                                PDFReport.r[2].adat[6] = "";
                                // With megj_1 set, column 6 stays blank and column 7 receives the
                                // full mennyiseg. Without it, columns 7 to 9 are blanked.
                                if (par.megj_1 != false)
                                {
                                    PDFReport.r[2].adat[7] = item.mennyiseg.ToString();
                                    PDFReport.r[2].adat[8] = "";
                                }
                                else
                                {
                                    PDFReport.r[2].adat[7] = "";
                                    PDFReport.r[2].adat[8] = "";
                                    PDFReport.r[2].adat[9] = "";
                                }
                                // After the line feed, the first oszlopokszama (9) cells of r[2]
                                // are copied into r[1].adat, which the closing block later clears
                                // and reuses for the total.
                                PDFReport.Soremeles(4);
                                for (int j = 0; j < PDFReport.r[2].oszlopokszama; j++)
                                {
                                    PDFReport.r[1].adat[j] = PDFReport.r[2].adat[j];
                                }
                                // Kitoltott is called only for even indexes (i = 0, 2, 4…), with
                                // the last column index, 1 and the current y position of row 2.
                                if (i % 2 == 0)
                                    PDFReport.Kitoltott(PDFReport.r[2].oszlopokszama - 1, 1, PDFReport.r[2].aktualpagey1);
                            }
                            if (par.output == 1)
                            {
                                // rowil is passed by reference, so each CellAdd moves the column
                                // position for the next cell. It starts at 1, as the header does.
                                csv.CellAdd(ref rowil, ((i + 1).ToString()), csvCellState.numString);
                                // The CSV cells follow the PDF columns in the same order.
                                // Numbering uses numString, and all other cells use texString.
                                csv.CellAdd(ref rowil, item.termekkod, csvCellState.texString);
                                csv.CellAdd(ref rowil, Gettermeknev(item.termekkod, par.vvnev, item.ev, _wkdc), csvCellState.texString);
                                csv.CellAdd(ref rowil, item.datum.ToShortDateString(), csvCellState.texString);
                                csv.CellAdd(ref rowil, (item.ium + " (" + item.ev.ToString() + "." + item.ido + ")"), csvCellState.texString);
                                csv.CellAdd(ref rowil, (item.mennyiseg - item.fogkelt).ToString(), csvCellState.texString);
                                // Without megj_1, seven cells are written per data row, while the
                                // header has nine. With megj_1, nine are written.
                                csv.CellAdd(ref rowil, "", csvCellState.texString);
                                if (par.megj_1 != false)
                                {
                                    csv.CellAdd(ref rowil, item.mennyiseg.ToString(), csvCellState.texString);
                                    csv.CellAdd(ref rowil, "", csvCellState.texString);
                                }
                            }

                            if (bw.CancellationPending == false)
                            {
                                prgvar.Oszt.eddigi = i + 1;
                                prgvar.Oszt.oszto = jx;
                                // Integer arithmetic keeps the value between 0 and 49. For
                                // example, row 50 of 100 gives 4900 / 200 = 24, and the last row
                                // gives 9800 / 200 = 49.
                                bw.ReportProgress((prgvar.Oszt.eddigi * 98) / (prgvar.Oszt.oszto * 2));
                            }
                        }
                    }
                    , new ProgressDialogSettings(true, true, false));
                // The closing block runs after the dialog returns, including after a cancel, so a
                // cancelled run still yields a file holding the rows done so far.
                if (par.output == 0)
                {
                    PDFReport.Soremeles(2);
                    PDFReport.Vonalrajzol(0, 100);
                    for (int i = 0; i < PDFReport.r[1].oszlopokszama; i++)
                    {
                        PDFReport.r[1].adat[i] = "";
                    }
                    // Only column 4 of the total line is filled, with the running total formatted
                    // by formatkw, for example 7.0 when a single row booked 10 minus 3.
                    PDFReport.r[1].adat[4] = string.Format(formatkw, osszkest);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] temp = new byte[1];
                    // kellsave is set before pdfSave. The one-byte array is passed by reference,
                    // as the save call's signature requires.
                    PDFReport.pdfSave(ref temp);
                }
                if (par.output == 1)
                {
                    csv.Save();
                }

                // True only when nothing threw and the user did not cancel. Cancelling still
                // leaves the saved output behind.
                return result && !breaking;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Name of the product with the code (kid1) for the inventory list: with vvnev the name the
        /// product log (termekn) held at the end of year ev, else (or with no log row) the current
        /// name; empty when there is no such product.
        /// </summary>
        private string Gettermeknev(string termekkod, bool vvnev, short ev, webkalmarEntities wkdcx)
        {
            termek t = wkdcx.termek.FirstOrDefault(x => x.kid1 == termekkod);
            if (t == null) return string.Empty;
            if (vvnev)
            {
                ttermekadat adat = new ttermekadat();
                // The cut-off is the last second of 31 December of year ev, so the log state at
                // year end supplies the name.
                EgyCikkAdatkiolvasNaplobol(wkdcx, t.termekid, ref adat, new DateTime(ev, 12, 31, 23, 59, 59));
                if (adat.termekid != 0) return adat.nev;
            }
            return t.nev;
        }
        #endregion Leltarlista [Hu]

        #region Feladparams [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Feladparams GetFeladparams()
        {
            // Feladparams must already create fsz and feladasok, because both lists are filled
            // below without being created here.
            Feladparams fp = new Feladparams();
            fp.devtips = GetAllDevizatipII();
            devizatipdispl d1 = new devizatipdispl();
            d1.displ = prgvar.LangRes.GetString("TorzsadatokCS_Displ_Osszes");
            // The leading "all" entry carries the default currency name, so its four entries share
            // devizatip with the default currency's own entries if that currency is also in the
            // list.
            d1.dt.devrovnev = prgvar.csoportok.alapertelmezettDevTipNev;
            fp.devtips.Insert(0, d1);
            string xml = GetAltparxml_felad();
            // Every currency entry, including the leading one, gets four entries with eutip 0 to
            // 3. For example, two currency types give 3 × 4 = 12 entries before the eutip-10
            // entry.
            foreach (devizatipdispl dv in fp.devtips)
            {
                fokonyviszamok f = new fokonyviszamok();
                f.eutip = 0;
                f.devizatip = dv.dt.devrovnev;
                fp.fsz.Add(f);
                fokonyviszamok f1 = new fokonyviszamok();
                f1.eutip = 1;
                f1.devizatip = dv.dt.devrovnev;
                fp.fsz.Add(f1);
                fokonyviszamok f2 = new fokonyviszamok();
                f2.eutip = 2;
                f2.devizatip = dv.dt.devrovnev;
                fp.fsz.Add(f2);
                fokonyviszamok f3 = new fokonyviszamok();
                f3.eutip = 3;
                f3.devizatip = dv.dt.devrovnev;
                fp.fsz.Add(f3);

            }
            // The single eutip-10 entry with an empty devizatip is the one Fokonyviszamparambol
            // switches to for the two payment-instrument cases. Its tk, tt and ta defaults apply
            // unless the stored XML overrides them.
            fokonyviszamok f4 = new fokonyviszamok();
            f4.eutip = 10;
            f4.devizatip = "";
            f4.tk = "471002";
            f4.tt = "525200";
            f4.ta = "088000";
            fp.fsz.Add(f4);
            XmlDocument doc = strproc.StrToXmlDocument(xml);
            XmlNodeList nodes = doc.SelectNodes("/ktaltform/fokonyviszamok/fokonyviszam");
            if (nodes != null)
            {
                // Declared outside the node loop, so a node without an eutip or devizatip
                // attribute reuses the value from the previous node (or 0 and "" for the first).
                int fszeutip = 0;
                string fszvt = "";
                foreach (XmlNode node in nodes)
                {
                    if (node.Attributes["eutip"] != null) fszeutip = Convert.ToInt32(node.Attributes["eutip"].InnerText);
                    if (node.Attributes["devizatip"] != null) fszvt = node.Attributes["devizatip"].InnerText;
                    // Each node updates every entry with matching eutip and devizatip, so
                    // duplicates are updated alike. Child elements missing from the node leave the
                    // default values in place.
                    foreach (fokonyviszamok f in fp.fsz)
                    {
                        if ((f.eutip == fszeutip) && (f.devizatip == fszvt))
                        {
                            XmlNode xtt = node.SelectSingleNode("tt");
                            if (xtt != null) f.tt = xtt.InnerText;
                            XmlNode xtk = node.SelectSingleNode("tk");
                            if (xtk != null) f.tk = xtk.InnerText;
                            XmlNode xta = node.SelectSingleNode("ta");
                            if (xta != null) f.ta = xta.InnerText;
                            XmlNode xst = node.SelectSingleNode("st");
                            if (xst != null) f.st = xst.InnerText;
                            XmlNode xsk = node.SelectSingleNode("sk");
                            if (xsk != null) f.sk = xsk.InnerText;
                            XmlNode xsa = node.SelectSingleNode("sa");
                            if (xsa != null) f.sa = xsa.InnerText;
                            XmlNode xs45 = node.SelectSingleNode("s45");
                            if (xs45 != null) f.s45 = xs45.InnerText;
                            XmlNode xtta = node.SelectSingleNode("tta");
                            if (xtta != null) f.tta = xtta.InnerText;
                            XmlNode xtka = node.SelectSingleNode("tka");
                            if (xtka != null) f.tka = xtka.InnerText;
                            XmlNode xtaa = node.SelectSingleNode("taa");
                            if (xtaa != null) f.taa = xtaa.InnerText;
                            XmlNode xsta = node.SelectSingleNode("sta");
                            if (xsta != null) f.sta = xsta.InnerText;
                            XmlNode xska = node.SelectSingleNode("ska");
                            if (xska != null) f.ska = xska.InnerText;
                            XmlNode xsaa = node.SelectSingleNode("saa");
                            if (xsaa != null) f.saa = xsaa.InnerText;
                            XmlNode xsa45 = node.SelectSingleNode("sa45");
                            if (xsa45 != null) f.sa45 = xsa45.InnerText;
                            XmlNode xafakod = node.SelectSingleNode("afakod");
                            if (xafakod != null) f.afakod = xafakod.InnerText;
                        }
                    }
                }
            }

            // Lists the distinct calendar days on which type-26 arcpenz documents were marked by
            // FeladvaWrite, newest first.
            string sqlszallid = @"SELECT DISTINCT CONVERT(date, feladva) feladva
                                  FROM  arcpenz
                                  WHERE biztipid=26 AND feladva IS NOT NULL
                                  ORDER BY feladva DESC";
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
            var itemCollectionszallid = _wkdc.Database.SqlQuery<DateTime>(sqlszallid);
            foreach (DateTime item in itemCollectionszallid)
            {
                Feladasok f = new Feladasok();
                f.feladva = item;
                f.feladnev = item.ToShortDateString();
                fp.feladasok.Add(f);
            }
            // The first choice in the list has only a display name. Its feladva stays at the
            // type's default, which separates it from the real dates that follow.
            Feladasok fr = new Feladasok();
            fr.feladnev = prgvar.LangRes.GetString("TorzsadatokCS_Displ_NEM");
            fp.feladasok.Insert(0, fr);
            return fp;
        }
        #endregion Feladparams

        #region SetFeladparams [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetFeladparams(Feladparams fp)
        {
            try
            {
                bool result = true;
                // The element and attribute names match the XPath and child names GetFeladparams
                // reads, so saved settings load back into the same fsz entries.
                string newxml = "<ktaltform>";
                newxml += "<fokonyviszamok>";
                foreach (fokonyviszamok f in fp.fsz)
                {
                    // Only devizatip goes through XmlKarCsere. The child values are written as
                    // they stand.
                    newxml += "<fokonyviszam eutip=\"" + f.eutip.ToString() + "\" devizatip=\"" + f.devizatip.XmlKarCsere() + "\">";
                    newxml += "<tt>" + f.tt + "</tt>";
                    newxml += "<tk>" + f.tk + "</tk>";
                    newxml += "<ta>" + f.ta + "</ta>";
                    newxml += "<st>" + f.st + "</st>";
                    newxml += "<sk>" + f.sk + "</sk>";
                    newxml += "<sa>" + f.sa + "</sa>";
                    newxml += "<s45>" + f.s45 + "</s45>";
                    newxml += "<tta>" + f.tta + "</tta>";
                    newxml += "<tka>" + f.tka + "</tka>";
                    newxml += "<taa>" + f.taa + "</taa>";
                    newxml += "<sta>" + f.sta + "</sta>";
                    newxml += "<ska>" + f.ska + "</ska>";
                    newxml += "<saa>" + f.saa + "</saa>";
                    newxml += "<sa45>" + f.sa45 + "</sa45>";
                    newxml += "<afakod>" + f.afakod + "</afakod>";
                    newxml += "</fokonyviszam>";
                }
                newxml += "</fokonyviszamok>";
                newxml += "</ktaltform>";
                krparam ktp = new krparam();
                // The settings are stored with ev 0 through AltparModi_felad, and GetFeladparams
                // reads them back through GetAltparxml_felad.
                ktp.ev = 0;
                ktp.feladparam = newxml;
                AltparModi_felad(ktp);
                return result;
            }
            catch
            {
                // The bare rethrow passes any failure to the caller unchanged, so callers see an
                // exception rather than a false result.
                throw;
            }
        }
        #endregion SetFeladparams

        #region Cikkfokonyviszam [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Cikkfokonyviszam(string param, tbizadat badat)
        {
            // An empty or null param gives an empty result without parsing.
            string result = "";
            if (!string.IsNullOrEmpty(param))
            {
                XmlDocument doc = strproc.StrToXmlDocument(param);
                string path = "/termek/fokonyv/";
                if (badat.fejlec.devizae == 0) path += "huf";
                else path += "dev";
                // eutip values other than 0, 1 and 2 add no segment, so the path goes straight
                // from huf or dev to the fiztipus element.
                switch (badat.fejlec.eutip)
                {
                    case 0:
                        path += "/kuszob";
                        break;
                    case 1:
                        path += "/raktak";
                        break;
                    case 2:
                        path += "/tvet";
                        break;
                }
                // For example, devizae 0, eutip 1 and fiztipus 1 build
                // "/termek/fokonyv/huf/raktak/vevotart".
                if (badat.fizmod.fz.fiztipus == 1) path += "/vevotart";
                else path += "/szallitotart";
                // The path already starts with "/", so the query becomes "//termek/…", which
                // matches a termek element anywhere in the document. The first match wins.
                XmlNode node = doc.SelectSingleNode("/" + path);
                if (node != null)
                {
                    result = node.InnerText.Trim();
                }
            }

            return result;
        }
        #endregion Cikkfokonyviszam

        #region Fokonyviszamparambol [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Fokonyviszamparambol(Feladparams ktparams, string tka, short tipus, tbizadat badat)
        {
            string result = "";

            // A document without a currency name falls back to the default currency, which matches
            // the leading "all" entries built in GetFeladparams.
            string dev = badat.fejlec.devrovnev;
            if (string.IsNullOrEmpty(dev))
                dev = prgvar.csoportok.alapertelmezettDevTipNev;
            int eu = badat.fejlec.eutip;
            // These two tka values are looked up in the eutip-10 entry with an empty currency,
            // whatever the document's eutip.
            if (new string[] { "fizeteszközátadással", "fizeteszköz-felhasználás" }.Contains(tka))
            {
                eu = 10;
                dev = "";
            }
            // The loop does not stop at the first match, so when several entries share devizatip
            // and eutip, the last one sets the result. An unmatched tka or entry leaves "".
            foreach (fokonyviszamok szam in ktparams.fsz)
            {
                if ((szam.devizatip == dev) && (szam.eutip == eu))
                {
                    switch (tka)
                    {
                        case "tartozás":
                            // fiztipus 1 picks the plain fields, and any other value picks the
                            // fields ending in "a". tipus 0 picks the t-prefixed field, and any
                            // other value the s-prefixed one. For example, "készpénz" with
                            // fiztipus 1 and tipus 0 returns tk.
                            if (badat.fizmod.fz.fiztipus == 1)
                            {
                                if (tipus == 0) result = szam.tt;
                                else result = szam.st;
                            }
                            else
                            {
                                if (tipus == 0) result = szam.tta;
                                else result = szam.sta;
                            }
                            break;
                        case "készpénz":
                            if (badat.fizmod.fz.fiztipus == 1)
                            {
                                if (tipus == 0) result = szam.tk;
                                else result = szam.sk;
                            }
                            else
                            {
                                if (tipus == 0) result = szam.tka;
                                else result = szam.ska;
                            }
                            break;
                        case "átutalás":
                            if (badat.fizmod.fz.fiztipus == 1)
                            {
                                if (tipus == 0) result = szam.ta;
                                else result = szam.sa;
                            }
                            else
                            {
                                if (tipus == 0) result = szam.taa;
                                else result = szam.saa;
                            }
                            break;
                        // This case ignores tipus and returns s45 or sa45 by fiztipus.
                        case "támogatotttartozás":
                            if (badat.fizmod.fz.fiztipus == 1)
                            {
                                    result = szam.s45;
                            }
                            else
                            {
                                result = szam.sa45;
                            }
                            break;
                        case "fizeteszközátadással":
                            result = szam.tk;
                            break;
                        case "fizeteszköz-felhasználás":
                            result = szam.ta;
                            break;
                    }
                }
            }

            return result;
        }
        #endregion Fokonyviszamparambol

        #region FeladvaWrite [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FeladvaWrite(List<feladreporthoz> report, bool del)
        {
            webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
            DbContextTransaction dbcTran = null;
            try
            {
                // The connection is opened explicitly so the transaction and all queries below
                // share one connection, which the finally block closes.
                _wkdc.Database.Connection.Open();
                dbcTran = _wkdc.Database.BeginTransaction();
                // Each report item can match several arcpenz rows by ev, biztipid and bszam. All
                // of them are changed, and an item with no match changes nothing.
                foreach (feladreporthoz item in report)
                {
                    var search = from arcp in _wkdc.arcpenz
                                 where arcp.ev == item.ev && arcp.biztipid == item.biztipid && arcp.bszam == item.bszam
                                 select arcp;
                    foreach (arcpenz a in search)
                    {
                        if (del)
                        {
                            a.feladva = null;
                        }
                        else
                        {
                            // An existing date is kept, so marking an already marked document
                            // again does not move its date to today.
                            if (!a.feladva.HasValue)
                                a.feladva = DateTime.Today;
                        }
                    }
                }

                // All changes are saved in one call and committed together. If any step throws,
                // the rollback undoes them and the method returns false.
                _ = _wkdc.SaveChanges();
                dbcTran.Commit();
                return true;
            }
            catch
            {
                // dbcTran is still null when opening the connection or starting the transaction
                // fails, hence the null-conditional call.
                dbcTran?.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == System.Data.ConnectionState.Open) _wkdc.Database.Connection.Close();
            }
        }
        #endregion FeladvaWrite

        #region Afagyujtoparambol [Hu]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Afagyujtoparambol(Feladparams ktparams, tbizadat badat)
        {
            string result = "";

            // Matches on the default currency name and the document's eutip only. The document's
            // own currency is not used, and the last matching entry wins.
            foreach (fokonyviszamok szam in ktparams.fsz)
            {
                if ((szam.devizatip == prgvar.csoportok.alapertelmezettDevTipNev) && (szam.eutip == badat.fejlec.eutip))
                {
                    result = szam.afakod;
                }
            }
            return result;
        }
        #endregion Afagyujtoparambol

        /// <summary>Reads the internal note (megjnobiz) of one stored document.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ArcpenzMegjnobizkiolvas(webkalmarEntities _wkdcx, ref string megjnobiz, short ev, int biztipid, int bszam)
        {
            try
            {
                // The passed context is used when given, else the class's wkdc, so the read sees
                // that context's tracked entities.
                webkalmarEntities ent = _wkdcx ?? wkdc;
                arcpenz a = ent.arcpenz.FirstOrDefault(x => x.ev == ev && x.biztipid == biztipid && x.bszam == bszam);
                // When no row matches, megjnobiz keeps the caller's value and the method returns
                // false.
                if (a == null) return false;
                megjnobiz = a.megjnobiz;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Overwrites the internal note (megjnobiz) of one stored document.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ArcpenzMegjnobizUpdate(webkalmarEntities _wkdcx, string megjnobiz, short ev, int biztipid, int bszam)
        {
            try
            {
                webkalmarEntities ent = _wkdcx ?? wkdc;
                // Same lookup by ev, biztipid and bszam as the read method. A missing row returns
                // false without saving.
                arcpenz a = ent.arcpenz.FirstOrDefault(x => x.ev == ev && x.biztipid == biztipid && x.bszam == bszam);
                if (a == null) return false;
                a.megjnobiz = megjnobiz;
                // SaveChanges saves everything pending on the chosen context, not only this field.
                ent.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Parameter string (accounting numbers etc.) of one product.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCikkParam(int termekid)
        {
            termek t = wkdc.termek.FirstOrDefault(x => x.termekid == termekid);
            // A missing product and a null param both give an empty string, so callers cannot tell
            // them apart.
            return (t == null || t.param == null) ? string.Empty : t.param;
        }

        /// <summary>Stores the parameter string of one product.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetCikkParam(int termekid, string param)
        {
            try
            {
                // Uses the class's wkdc context. A missing product returns false, and any
                // exception during save also returns false.
                termek t = wkdc.termek.FirstOrDefault(x => x.termekid == termekid);
                if (t == null) return false;
                t.param = param;
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
