/*
 * Builds five report lists from SQL queries: a rounding check of invoice totals, address labels, a
 * partner list with sites and customer cards, an item list with its units and prices, and a
 * packaging box sheet. Each list goes either to a PDF through TPDFReport or to a CSV through
 * csvcreate, as par.output picks (0 PDF, 1 CSV); labels and packaging boxes are drawn on the PDF
 * report. Every public list method follows the same path: a font check, a parameter check through
 * one of the AlapEllenorzesek methods, building the query text, and then a BackgroundWorker
 * started through ProgressDialog.Start. DoWork reads the rows and fills the document, reporting
 * progress and stopping on cancel; RunWorkerCompleted then ends the document and opens the file
 * when ErvenyesFajl finds it written. The two handlers share the method's locals (bbreak,
 * PDFReport, csv, the title) through their closures, and TablazatLista holds the column layouts
 * that Tablazatdefinicio receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

using System.ComponentModel;
using System.Security.Cryptography;
using System.Xml.Xsl;
using obratiacommon;
using obratia.ProgressDialog;
using System.IO.Compression;
using System.Xml.Serialization;
using static System.Collections.Specialized.BitVector32;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace obratia
{
    public partial class torzsadatok
    {

        /// <summary>
        /// Lists invoice gross totals together with the correction that brings each one to the
        /// nearest multiple of five whole units, followed by the sum of those corrections.
        /// Validation and query building run on the calling thread; the query, the header and the
        /// rows run in the worker, and the completed handler ends the document and opens it. An
        /// output value other than 0 or 1 produces no rows and opens no file.
        /// </summary>
        public void kerekitesi_lista(Listaparams par)
        {
            IEnumerable<Kerekiteslistamaster> master;
            TPDFReport PDFReport;
            csvcreate csv;

            string appname;
            bool bbreak;
            string query;

            query = "";

            // This report serves only the font check below; in PDF mode the worker replaces it
            // with a fresh one. The csv made here is likewise replaced in the CSV branch.
            PDFReport = new TPDFReport();
            csv = new csvcreate("");

            // A failed font selection ends the list without any message, before the parameters are
            // even checked.
            if (PDFReport.PDF.SelectFont(PDFReport.FONT_NAME_SANSERIF) == false)
            {
                return;
            }

            if (!AlapEllenorzesekKerekites(par))
            {
                return;
            }
            else
            {
                // The query text is fixed before the worker starts, because ProgressDialog.Start
                // receives it too and the worker's closure reads the same variable.
                query = Kerekites_proc(par);
            }

            bbreak = false;
            string ss;
            // Composite format built from the user's number format: a format of N2 gives {0:N2},
            // which formats the gross amount in both the PDF and the CSV.
            string numberformat = "{0:" + par.numberformat + "}";

            // The title doubles as the PDF header text, the CSV name and header, and the progress
            // dialog caption; the two optional suffixes follow telephelyis and euraris.
            appname = "Kegyeleti számlák kerekítésének ellenőrzése ";
            if (par.telephelyis)
                appname = appname + "(KP)";
            if (par.euraris)
                appname = appname + Szovegtar.Szoveg(79466);

            // DoWork and RunWorkerCompleted share bbreak, PDFReport, csv and master through their
            // closures; the completed handler only runs after DoWork has returned, so it reads
            // their final values.
            var backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += (senderT, eT) =>
            {
                int a = 0;

                BackgroundWorker bw = senderT as BackgroundWorker;
                // Lekerdez gets the parameters from Kerekites_parameterek, whose @p0, @p1 and
                // filter values line up with the placeholders in Kerekites_proc. A cancel during
                // the query sets eT.Cancel, and the worker returns without setting a result.
                master = Adatlekero.Lekerdez<Kerekiteslistamaster>(query, prgvar.Conn, SqlConn.fGetDBconnection(), Kerekites_parameterek(par), null, bw, eT);
                if (eT.Cancel) { return; }

                // A null master leaves eT.Result unset, which the completed handler treats as
                // nothing to show or open.
                if (master == null)
                {
                    return;
                }

                if (par.output == 0)
                {
                    // The captured PDFReport is assigned rather than a new local, so the completed
                    // handler ends this same document.
                    PDFReport = new TPDFReport();
                    PDFReport.Cegadatolvas();
                    ss = PDFReport.Cegadatok.CegNev + " " + PDFReport.Cegadatok.CegVaros + " " +
                         PDFReport.Cegadatok.CegUtca + " " + PDFReport.Cegadatok.CegHazSzam;

                    Listafej PDFFej = new Listafej(ss, prgvar.Cegnyitasbolcegadat.Nev + " - " + appname);
                    PDFReport.Papirorientation(par.fekvo);
                    PDFReport.newpage = false;
                    PDFReport.DokBejar(PDFFej);

                    // A single table row of seven columns (sorok_1 with mezok_1); the loop fills
                    // r[1].adat[0] to [6] for each invoice.
                    PDFReport.Tablazatdefinicio(TablazatLista.sorok_1, TablazatLista.mezok_1, par.numberformat, string.Empty, null);
                }
                if (par.output == 1)
                {
                    //csv létrehozás
                    csv = new csvcreate(appname);
                    csv.Fejlec(appname);
                }

                // In detailed mode every invoice gets a line of its own under the detail subtitle;
                // otherwise only the closing total line is written. In the summary mode the PDF
                // gets a data subtitle while the CSV gets none.
                if (par.reszletes)
                {
                    if (par.output == 0)
                    {
                        //elsödleges szín
                        PDFReport.PDF.SetForeground(PDFReport.bl);
                        PDFReport.PDF.SetFillColor(PDFReport.bllb);

                        PDFReport.FontSelect(0, PDFReport.FONT_NAME_SANSERIF, 8);
                        PDFReport.alcimsor(" Részletek");
                    }

                    if (par.output == 1)
                    {
                        csv.Cellamodi(1, "Részletek", csvCellState.startgroup);
                    }
                }
                else
                {

                    if (par.output == 0)
                    {
                        //elsödleges szín
                        PDFReport.PDF.SetForeground(PDFReport.bl);
                        PDFReport.PDF.SetFillColor(PDFReport.bllb);

                        PDFReport.FontSelect(0, PDFReport.FONT_NAME_SANSERIF, 8);

                        PDFReport.alcimsor(" Adatok:");
                    }

                }

                // Loop state: szor is the sign of the current amount, o its absolute value, ik its
                // last whole digit, kerek its correction, tossz the running sum of corrections,
                // and b1 stays true until the first invoice has been handled.
                short szor = 1;
                double o = 0;
                short ik = 0;
                short kerek = 0;
                bool b1 = true;
                int tossz = 0;

                // The enumerable is turned into a list once, so the count used for the progress
                // percentage and the loop work on the same rows.
                List<Kerekiteslistamaster> lista = master.ToList();
                int c = lista.Count();

                foreach (var row in lista)
                {

                    if (par.output == 0)
                    {
                        //számla kelte
                        if (row.bizkelt != null)
                            PDFReport.r[1].adat[0] = row.bizkelt.Value.ToString("yyyy.MM.dd.");
                        else
                            PDFReport.r[1].adat[0] = string.Empty;
                        PDFReport.r[1].adat[1] = row.biztipnev;
                        //fizetési mód
                        PDFReport.r[1].adat[2] = row.fiznev;
                        //számlaszám
                        PDFReport.r[1].adat[3] = row.bszamstr;
                        //számlát kiállító
                        PDFReport.r[1].adat[4] = row.nev1.Trim();
                        //bruttó végösszeg
                        PDFReport.r[1].adat[5] = string.Format(numberformat, row.bruttovegosszeg);
                        // The sign is taken off first so the digit arithmetic runs on a
                        // non-negative value, and the correction gets the amount's sign back: for
                        // -1233 the digit is 3 and the correction is -2, giving -1235.
                        szor = 1;
                        o = Convert.ToDouble(row.bruttovegosszeg);
                        if (o < 0)
                        {
                            szor = -1;
                        }
                        o = Math.Abs(o);
                        // Keeps only the last digit of the absolute amount rounded to whole units,
                        // so 1234.0 gives 4 and 12.7 gives 3.
                        ik = (short)(Math.Round(o, MidpointRounding.AwayFromZero) % 10);
                        // Correction to the nearest multiple of five from the last digit: 1 and 2
                        // go down to 0, 3 and 4 up to 5, 6 and 7 down to 5, 8 and 9 up to 10. So
                        // 1232 gives -2, 1234 gives +1, 1236 gives -1 and 1238 gives +2; a digit
                        // of 0 or 5 falls to the default and gives 0.
                        switch (ik)
                        {
                            case 1:
                                kerek = Convert.ToInt16(-1 * szor * ik);
                                break;
                            case 2:
                                kerek = Convert.ToInt16(-1 * szor * ik);
                                break;

                            case 3:
                                kerek = Convert.ToInt16(szor * (5 - ik));
                                break;
                            case 4:
                                kerek = Convert.ToInt16(szor * (5 - ik));
                                break;

                            case 6:
                                kerek = Convert.ToInt16(-1 * szor * (ik - 5));
                                break;
                            case 7:
                                kerek = Convert.ToInt16(-1 * szor * (ik - 5));
                                break;

                            case 8:
                                kerek = Convert.ToInt16(szor * (10 - ik));
                                break;
                            case 9:
                                kerek = Convert.ToInt16(szor * (10 - ik));
                                break;
                            default:
                                kerek = 0;
                                break;

                        }
                        // The correction cell is always filled, but in summary mode no invoice row
                        // is drawn, so the value only reaches the list through tossz.
                        PDFReport.r[1].adat[6] = string.Format("{0:0}", kerek);

                        // Only the first invoice passes true as the second argument; b1 is cleared
                        // after every invoice, drawn or not.
                        if (par.reszletes)
                        {
                            PDFReport.TablazatSorRajzol(1, b1);
                        }
                        tossz += kerek;

                        b1 = false;
                    }

                    // The CSV branch writes the same seven values to columns 1 to 7; a missing
                    // invoice date is replaced by a Szovegtar text, where the PDF leaves the cell
                    // empty.
                    if (par.output == 1)
                    {
                        //számla kelte
                        if (row.bizkelt != null)
                            csv.Cellamodi(1, row.bizkelt.Value.ToString("yyyy.MM.dd."), csvCellState.texString);
                        else
                            csv.Cellamodi(1, Szovegtar.Szoveg(10680), csvCellState.texString);
                        csv.Cellamodi(2, row.biztipnev, csvCellState.texString);
                        //fizetési mód
                        csv.Cellamodi(3, row.fiznev, csvCellState.texString);
                        //számlaszám
                        csv.Cellamodi(4, row.bszamstr, csvCellState.texString);
                        //számlát kiállító
                        csv.Cellamodi(5, row.nev1.Trim(), csvCellState.texString);
                        //bruttó végösszeg
                        csv.Cellamodi(6, string.Format(numberformat, row.bruttovegosszeg), csvCellState.texFloat);
                        // Same sign and digit logic as the PDF branch; a change to one switch has
                        // to be repeated in the other, or the two outputs would show different
                        // corrections for the same invoice.
                        szor = 1;
                        o = Convert.ToDouble(row.bruttovegosszeg);
                        if (o < 0)
                        {
                            szor = -1;
                        }
                        o = Math.Abs(o);
                        // The same digit as in the PDF branch: 12.7 gives 3.
                        ik = (short)(Math.Round(o, MidpointRounding.AwayFromZero) % 10);
                        switch (ik)
                        {
                            case 1:
                                kerek = Convert.ToInt16(-1 * szor * ik);
                                break;
                            case 2:
                                kerek = Convert.ToInt16(-1 * szor * ik);
                                break;

                            case 3:
                                kerek = Convert.ToInt16(szor * (5 - ik));
                                break;
                            case 4:
                                kerek = Convert.ToInt16(szor * (5 - ik));
                                break;

                            case 6:
                                kerek = Convert.ToInt16(-1 * szor * (ik - 5));
                                break;
                            case 7:
                                kerek = Convert.ToInt16(-1 * szor * (ik - 5));
                                break;

                            case 8:
                                kerek = Convert.ToInt16(szor * (10 - ik));
                                break;
                            case 9:
                                kerek = Convert.ToInt16(szor * (10 - ik));
                                break;
                            default:
                                kerek = 0;
                                break;

                        }
                        csv.Cellamodi(7, string.Format("{0:0}", kerek), csvCellState.texFloat);

                        // In summary mode no line is written per invoice; only the total line
                        // after the loop is written.
                        if (par.reszletes)
                        {
                            csv.Write(true);
                        }
                        tossz += kerek;

                        b1 = false;
                    }

                    a++;
                    // Percentage by integer division: the 3rd of 8 rows reports 300 / 8 = 37. A
                    // true return means the user cancelled; bbreak stops the loop and tells the
                    // completed handler to skip the output.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, eT, Convert.ToInt32((100 * a) / c), Szovegtar.Szoveg(276104), a, c))
                    {
                        bbreak = true;
                        break;
                    }
                }

                // The total correction closes the list, in both modes.
                if (c > 0 && par.output == 0)
                {
                    // Cells 0 to 5 are blanked so the last invoice's values do not reappear on the
                    // total line; cell 4 then holds the label and cell 6 the sum of corrections.
                    // The row is drawn as the first one when no detail rows came before it.
                    for (int i = 0; i < 6; i++) PDFReport.r[1].adat[i] = string.Empty;
                    PDFReport.r[1].adat[4] = "Összesen:";
                    PDFReport.r[1].adat[6] = string.Format("{0:0}", tossz);
                    PDFReport.TablazatSorRajzol(1, !par.reszletes);
                }
                if (c > 0 && par.output == 1)
                {
                    // clearrow is called before the total, and only columns 5 and 7 are then set:
                    // the label under the issuer column and the sum under the correction column.
                    csv.clearrow();
                    csv.Cellamodi(5, "Összesen:", csvCellState.texString);
                    csv.Cellamodi(7, string.Format("{0:0}", tossz), csvCellState.texFloat);
                    csv.Write(true);
                }

                // The rows are passed on as the result, so the completed handler can tell an empty
                // list from a cancelled or failed run.
                eT.Result = master;
            }; //Worker   
            backgroundWorker1.RunWorkerCompleted += (senderT, eT) =>
            {

                // A user cancel sets bbreak or Cancelled, and a failed query leaves no Result; then
                // no document is finalised or opened.
                if (bbreak == true || eT.Cancelled || eT.Result == null)
                {

                    return;
                }

                // Count() enumerates the rows again; with no rows the message is shown together
                // with the query text, and no PDF is ended or opened.
                master = (IEnumerable<Kerekiteslistamaster>)eT.Result;
                if (master.Count() > 0)
                {
                    if (par.output == 0)
                    {
                        PDFReport.EndDokument();
                        if (ErvenyesFajl(PDFReport.filename))
                        {
                            // The written file is started as a process with its own name, only
                            // when ErvenyesFajl finds it on disk and not empty.
                            System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                            p10.StartInfo.FileName = PDFReport.filename;
                            p10.Start();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Szovegtar.Szoveg(262216) + query);
                }

                // The CSV is saved and opened whether or not rows came back, as long as the run
                // was neither cancelled nor left without a result.
                if (par.output == 1)
                {
                    csv.Save();
                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(csv.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = csv.filename;
                        p10.Start();
                    }
                }

            };

            // Start runs the worker behind the progress dialog; both handlers have to be attached
            // before this call.
            ProgressDialog.ProgressDialog.Start(backgroundWorker1, query, appname);
        }

        /// <summary>
        /// Prints address labels in a grid of etikettsor rows by etikettoszlop columns per page,
        /// filling each column top to bottom before moving right and starting a new page when the
        /// last column is full. Page size, margins, label size and font all come from the first
        /// Elliptikettparameter entry; each row of the query gives one label, built from the
        /// selected EtikettListaAdat fields. The output is always a PDF.
        /// </summary>
        public void etikett_lista(Listaparams par, PartnerListaParams ppar)
        {

            bool bbreak;
            int jx = 0;

            TPDFReport PDFReport;

            string query;

            string cim = "";

            double lapwidth = 0;
            double lapheight = 0;
            double lapbalmargo = 0;
            double lapjobbmargo = 0;
            double lapfelsomargo = 0;
            double lapalsomargo = 0;

            double etikettwidth = 0;
            double etikettheight = 0;
            double ebalm = 0;
            double ejobbm = 0;
            double efelso = 0;
            double ealso = 0;
            int etikettoszlop = 0;
            int etikettsor = 0;

            int fontmeret = 0;
            string fontnev = "";
            int fontstilus = 0;

            double pos;

            double EtikettbalsarokX;
            double EtikettbalsarokY;

            PDFReport = new TPDFReport();

            if (PDFReport.PDF.SelectFont(PDFReport.FONT_NAME_SANSERIF) == false)
            {
                return;
            }

            // For labels only the chosen label is checked; no date range test runs here.
            if (!AlapEllenorzesekKereset(par))
            {
                return;
            }
            else
            {
                query = Etikettsqlosszeallit(par, ppar);
            }

            bbreak = false;
            string ss;

            // The command and reader are declared outside the worker but assigned and used only
            // inside DoWork.
            SqlCommand sqlcomm;
            SqlDataReader re;

            var backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += (senderT, eT) =>
            {
                cim = "";
                // The title is set only when seltipus is 0, and a list type outside 0 to 5 leaves
                // it empty. Types 2 and 4 share one title.
                if (par.seltipus == 0)
                {
                    switch (ppar.PartnerListaTipus)
                    {
                        case 0:// partner 
                            cim = "Etikett lista - partner";
                            break;
                        case 1:// kegyelet 
                            cim = "Etikett lista - megrendelő";
                            break;
                        case 2:// vevő
                            cim = "Etikett lista - vevő";
                            break;
                        case 3:// szállítás - kegyelet 
                            cim = "Etikett lista - szállítás";
                            break;
                        case 4:// szállítás - vevő
                            cim = "Etikett lista - vevő";
                            break;
                        case 5:// kegyelet 
                            cim = "Etikett lista - kegyelet";
                            break;
                    }
                }

                // jx, the row count supplied by the caller, is the denominator of the progress
                // percentage; the number of rows actually read may differ from it.
                jx = par.sorokszama;

                // Only the first Elliptikettparameter entry is read, and its geometry is copied
                // into locals once, before any label is drawn.
                lapwidth = PDFReport.AlmintaParameter.Elliptikettparameter[0].lapwidth;
                lapheight = PDFReport.AlmintaParameter.Elliptikettparameter[0].lapheight;
                lapbalmargo = PDFReport.AlmintaParameter.Elliptikettparameter[0].lapbalramargo;
                lapjobbmargo = PDFReport.AlmintaParameter.Elliptikettparameter[0].lapjobbramargo;
                lapfelsomargo = PDFReport.AlmintaParameter.Elliptikettparameter[0].lapfelsoramargo;
                lapalsomargo = PDFReport.AlmintaParameter.Elliptikettparameter[0].lapalsoramargo;

                etikettwidth = PDFReport.AlmintaParameter.Elliptikettparameter[0].etikettwidth;
                etikettheight = PDFReport.AlmintaParameter.Elliptikettparameter[0].etikettheight;
                ebalm = PDFReport.AlmintaParameter.Elliptikettparameter[0].blokketseregbalmargo;
                ejobbm = PDFReport.AlmintaParameter.Elliptikettparameter[0].blokketseregjobbmargo;
                efelso = PDFReport.AlmintaParameter.Elliptikettparameter[0].blokketseregfelsomargo;
                ealso = PDFReport.AlmintaParameter.Elliptikettparameter[0].blokketseregalsomargo;
                etikettoszlop = PDFReport.AlmintaParameter.Elliptikettparameter[0].etikettoszlop;
                etikettsor = PDFReport.AlmintaParameter.Elliptikettparameter[0].etikettsor;

                fontmeret = PDFReport.AlmintaParameter.Elliptikettparameter[0].fontmeret;
                fontnev = PDFReport.AlmintaParameter.Elliptikettparameter[0].fontnev;
                fontstilus = PDFReport.AlmintaParameter.Elliptikettparameter[0].fontstilus;

                double etikettbalmargo = PDFReport.AlmintaParameter.Elliptikettparameter[0].etikettbalmargo;

                BackgroundWorker bw = senderT as BackgroundWorker;

                // Page size and text size are set before the first label and again after every
                // NewPage below, so each page has the same layout.
                PDFReport.PDF.SetPageDimensions(lapwidth, lapheight);
                PDFReport.PDF.SetTextSize(fontmeret);
                //első oszlop
                int oszlopi = 1;
                int sori = 1;

                // The font is selected again inside the worker; if that fails, the worker returns
                // before the query runs, and the completed handler still ends and opens the
                // document.
                if (PDFReport.PDF.SelectFont(PDFReport.FONT_NAME_SANSERIF) == false)
                {
                    return;
                }

                sqlcomm = new SqlCommand(query, prgvar.Conn);
                sqlcomm.CommandTimeout = prgvar.Commandtimeout;

                // The reader runs on the shared connection prgvar.Conn, and it is the only reader
                // this list opens.
                re = sqlcomm.ExecuteReader();

                int a = 0;

                // The reader is closed at the end, on a cancel break or an error alike.
                using (re)
                while (re.Read())
                {

                    // Top-left corner of the label: X moves right one label width per column,
                    // while Y counts down from the page height, so row 1 is at the top. With left
                    // margin 5, width 70, block margin 2 and column 2, X is 5 + 70 + 2 = 77; with
                    // page height 297, top margin 10, height 37, block margin 1 and row 3, Y is
                    // 297 - (10 + 74 + 1) = 212.
                    EtikettbalsarokX = lapbalmargo + (oszlopi - 1) * etikettwidth + ebalm;
                    EtikettbalsarokY = lapheight - (lapfelsomargo + (sori - 1) * etikettheight + efelso);
                    // pos is where the next line goes; every drawn text line or barcode moves it
                    // down.
                    pos = EtikettbalsarokY;

                    double vmagas = PDFReport.AlmintaParameter.Elliptikettparameter[0].barcodemagas;
                    double vszeles = PDFReport.AlmintaParameter.Elliptikettparameter[0].barcodeszele;

                    ss = string.Empty;

                    // Fields are printed in the order of EtikettListaAdat, and only those with b
                    // set; field id 6 is drawn as a barcode, every other id as a text line from
                    // Mezostrir.
                    foreach (var element in ppar.EtikettListaAdat)
                    {
                        if (element.b)
                        {
                            ss = string.Empty;

                            if (element.id != 6)
                            {
                                ss = Mezostrir(element.id, re);
                                // An fsize of 0 means the label's default font size; any other
                                // value is the field's own size, converted to int.
                                if (element.fsize == 0)
                                    PDFReport.FontSelect(fontstilus, fontnev, fontmeret);
                                else
                                    PDFReport.FontSelect(fontstilus, fontnev, Convert.ToInt32(element.fsize));

                                // A line is drawn only if its full height still fits above the
                                // label's bottom edge (EtikettbalsarokY - etikettheight). A line
                                // that does not fit is skipped, and a later field with a smaller
                                // font may still fit.
                                if (pos - PDFReport.PDF.GetTextHeight() > EtikettbalsarokY - etikettheight)
                                {
                                    PDFReport.PDF.DrawTextBox(EtikettbalsarokX + etikettbalmargo, pos, etikettwidth - etikettbalmargo, PDFReport.PDF.GetTextHeight(), ss, 2);
                                    pos = pos - PDFReport.PDF.GetTextHeight();
                                }
                            }
                            else
                            {
                                ss = Mezostrir(element.id, re);
                                // An empty barcode value draws nothing and leaves pos where it
                                // was.
                                if (!String.IsNullOrEmpty(ss))
                                {
                                    // The barcode needs its height plus 8 units of room below pos;
                                    // once drawn, pos drops by the height plus 3.
                                    if (pos - vmagas - 8 > EtikettbalsarokY - etikettheight)
                                    {
                                        PDFReport.PDF.DrawBarcode(EtikettbalsarokX + etikettbalmargo, pos, vszeles, vmagas, ss, 2, 2);
                                        pos = pos - (vmagas + 3);
                                    }
                                }
                            }
                        }
                    }

                    // Advance to the next row of the same column; past the last row, go back to
                    // row 1 of the next column; past the last column, start a new page at column
                    // 1. With 3 rows and 2 columns, labels 1 to 3 fill column 1, labels 4 to 6
                    // fill column 2, and label 7 starts page 2.
                    sori++;

                    if (sori > etikettsor)
                    {
                        sori = 1;
                        oszlopi++;

                        if (oszlopi > etikettoszlop)
                        {
                            PDFReport.PDF.NewPage();
                            PDFReport.PDF.SetPageDimensions(lapwidth, lapheight);
                            PDFReport.PDF.SetTextSize(fontmeret);
                            oszlopi = 1;
                        }
                    }
                    a++;
                    // Same integer percentage and cancel check as the other lists; the break
                    // leaves the using block, which disposes of the reader.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, eT, Convert.ToInt32((100 * a) / jx), Szovegtar.Szoveg(276104), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }; //Worker   
            backgroundWorker1.RunWorkerCompleted += (senderT, eT) =>
            {

                // Only a user cancel stops the output here; otherwise the document is ended and
                // opened even if the query returned no rows.
                if (bbreak == true)
                {

                    return;
                }

                PDFReport.EndDokument();

                //fájl létrejöttének ellenörzése
                if (ErvenyesFajl(PDFReport.filename))
                {
                    System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                    p10.StartInfo.FileName = PDFReport.filename;
                    p10.Start();
                }

            };

            ProgressDialog.ProgressDialog.Start(backgroundWorker1, query, cim);
        }

        /// <summary>
        /// Lists partners to PDF or CSV, with optional note, site and customer card rows under each
        /// partner. For every partner a site query and a card query run with the partner's id,
        /// taken from the main query's first column, as their single integer parameter. Selected
        /// fields fill the cells in order, and the note field (id 5) is kept out of the main
        /// columns.
        /// </summary>
        public void partner_lista(Listaparams par, PartnerListaParams ppar)
        {
            bool bbreak;
            int jx = 0;

            TPDFReport PDFReport;

            csvcreate csv;

            string query;
            string cim = "";

            bool vanmegjegyzes = false;
            bool vantelephely = false;
            bool vanvevokartya = false;

            PDFReport = new TPDFReport();
            csv = new csvcreate("");

            if (PDFReport.PDF.SelectFont(PDFReport.FONT_NAME_SANSERIF) == false)
            {
                return;
            }

            // For partners only the date range is checked.
            if (!AlapEllenorzesekPartner(par))
            {
                return;
            }
            else
            {
                query = Partnerlistasqlosszeallit(par, ppar);
            }

            bbreak = false;
            string ss;


            var backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += (senderT, eT) =>
            {
                cim = "";
                // The title is set only when seltipus is 0; types 2 and 4 share one title, and any
                // other type leaves it empty.
                if (par.seltipus == 0)
                {
                    switch (ppar.PartnerListaTipus)
                    {
                        case 0:
                            cim = "Partner lista - partner";
                            break;
                        case 1:
                            cim = "Partner lista - megrendelő";
                            break;
                        case 2:
                            cim = "Partner lista - vevő";
                            break;
                        case 3:
                            cim = "Partner lista - szállítás";
                            break;
                        case 4:
                            cim = "Partner lista - vevő";
                            break;
                    }
                }

                jx = par.sorokszama;

                if (par.output == 0)
                {
                    // The captured PDFReport is replaced, so the completed handler ends this
                    // document and not the one used for the font check.
                    PDFReport = new TPDFReport();
                    PDFReport.Cegadatolvas();
                    ss = PDFReport.Cegadatok.CegNev + " " + PDFReport.Cegadatok.CegVaros + " " +
                         PDFReport.Cegadatok.CegUtca + " " + PDFReport.Cegadatok.CegHazSzam;

                    Listafej PDFFej = new Listafej(ss, prgvar.Cegnyitasbolcegadat.Nev + " - " + cim);
                    PDFReport.Papirorientation(par.fekvo);
                    PDFReport.newpage = false;
                    PDFReport.DokBejar(PDFFej);
                }
                // CSV header: the cells for the selected main, site and card fields are first set
                // with startgroup, numbered by field id. A second pass over the main fields sets
                // the row that Write(false) puts out; site and card label rows follow when those
                // are on, and then an empty line.
                if (par.output == 1)
                {
                    //csv létrehozás

                    csv = new csvcreate(cim);
                    csv.Fejlec(cim);

                    foreach (var element in ppar.PartnerListaAdat)
                    {
                        if (element.b)
                        {
                            // Field id 5, the note, gets no column of its own in this pass; it
                            // only sets vanmegjegyzes.
                            if (element.id != 5) { csv.Cellamodi(element.id, ppar.PartnerListaAdat[element.id].nev, csvCellState.startgroup); }
                            else { vanmegjegyzes = true; }
                        }
                    }
                    // The note column is placed after every possible main field: with 14 fields it
                    // is column 15.
                    if (vanmegjegyzes)
                        csv.Cellamodi(ppar.PartnerListaAdat.Count() + 1, Szovegtar.Szoveg(76692), csvCellState.startgroup, false);

                    if (par.telephelyis)
                    {
                        foreach (var element in ppar.PartnerListaAdattelephely)
                        {
                            if (element.b)
                            {
                                csv.Cellamodi(element.id, ppar.PartnerListaAdattelephely[element.id].nev, csvCellState.startgroup);
                            }
                        }
                        vantelephely = true;
                    }

                    if (par.vevokartyais)
                    {
                        vanvevokartya = true;
                        foreach (var element in ppar.PartnerListaAdatvevokartya)
                        {
                            if (element.b)
                            {
                                csv.Cellamodi(element.id, ppar.PartnerListaAdatvevokartya[element.id].nev, csvCellState.startgroup);
                            }
                        }
                    }
                    //effektiv sorok
                    foreach (var element in ppar.PartnerListaAdat)
                    {
                        if (element.b)
                        {
                            if (element.id != 5) { csv.Cellamodi(element.id, ppar.PartnerListaAdat[element.id].nev, csvCellState.startgroup); }
                            else { vanmegjegyzes = true; }
                        }
                    }
                    if (vanmegjegyzes)
                        csv.Cellamodi(ppar.PartnerListaAdat.Count() + 1, Szovegtar.Szoveg(76692), csvCellState.texString, false);

                    csv.Write(false);

                    if (par.telephelyis)
                    {
                        foreach (var element in ppar.PartnerListaAdattelephely)
                        {
                            if (element.b)
                            {
                                csv.Cellamodi(element.id, ppar.PartnerListaAdattelephely[element.id].nev, csvCellState.texString);
                            }
                        }
                        csv.Write(false);
                    }

                    if (par.vevokartyais)
                    {
                        foreach (var element in ppar.PartnerListaAdatvevokartya)
                        {
                            if (element.b)
                            {
                                csv.Cellamodi(element.id, ppar.PartnerListaAdatvevokartya[element.id].nev, csvCellState.texString);
                            }
                        }
                        csv.Write(false);
                    }

                    csv.Writeempty();
                }



                // In PDF mode the loop writes the partner to r[1], the note to r[2], sites to r[3]
                // and customer cards to r[4].
                if (par.output == 0)
                {
                    //elsödleges szín
                    PDFReport.PDF.SetForeground(PDFReport.bl);
                    PDFReport.PDF.SetFillColor(PDFReport.bllb);

                    PDFReport.FontSelect(0, PDFReport.FONT_NAME_SANSERIF, 8);

                    PDFReport.alcimsor(" Adatok:");

                    PDFReport.Tablazatdefinicio(TablazatLista.sorok_wn, TablazatLista.mezok_wn, par.numberformat, string.Empty, null);
                }

                if (par.output == 0)
                {
                    //nézzük a megjegyzést
                    if (ppar.PartnerListaAdat.Where(z => z.id == 5).Select(z => z.b).First())
                    {
                        vanmegjegyzes = true;
                        PDFReport.Tablazatdefinicio(TablazatLista.sorok_szcikk, TablazatLista.mezok_szcikk, par.numberformat, string.Empty, null);
                    }
                    else
                    { vanmegjegyzes = false; }

                    if (par.telephelyis)
                    {
                        vantelephely = true;
                        PDFReport.Tablazatdefinicio(TablazatLista.sorok_telephelyek, TablazatLista.mezok_telephelyek, par.numberformat, string.Empty, null);

                    }
                    else
                        vantelephely = false;

                    //vevőkartya
                    if (par.vevokartyais)
                    {
                        vanvevokartya = true;
                        PDFReport.Tablazatdefinicio(TablazatLista.sorok_vevokartya, TablazatLista.mezok_vevokartya, par.numberformat, string.Empty, null);
                    }
                    else
                        vanvevokartya = false;
                }
                BackgroundWorker bw = senderT as BackgroundWorker;
                SqlCommand sqlcomm;
                SqlDataReader re;

                SqlCommand sqlcommt;
                SqlDataReader re_t;

                SqlCommand sqlcommv;
                SqlDataReader re_v;

                // The site and card commands are built once, each with one integer parameter named
                // by a Szovegtar text; only the parameter's value changes from partner to partner.
                sqlcomm = new SqlCommand(query, prgvar.Conn);
                sqlcomm.CommandTimeout = prgvar.Commandtimeout;

                sqlcommt = new SqlCommand(Szovegtar.Szoveg(76939), prgvar.Conn);
                sqlcommt.CommandTimeout = prgvar.Commandtimeout;
                sqlcommt.Parameters.Add(Szovegtar.Szoveg(147752), System.Data.SqlDbType.Int);

                sqlcommv = new SqlCommand(Szovegtar.Szoveg(77062), prgvar.Conn);
                sqlcommv.CommandTimeout = prgvar.Commandtimeout;
                sqlcommv.Parameters.Add(Szovegtar.Szoveg(147752), System.Data.SqlDbType.Int);


                // The site and card readers are opened while re is still open on the same
                // connection, which SqlClient allows only when multiple active result sets are
                // enabled for it.
                re = sqlcomm.ExecuteReader();
                int a = 0;
                int pid = 0;
                int i = 1;
                bool b1 = true;

                // The reader is closed at the end, on a cancel break or an error alike.
                using (re)
                while (re.Read())
                {
                    // i restarts at 0 for every partner, so the selected fields fill r[1].adat
                    // from the first cell whatever their ids: with fields 0, 2 and 7 selected they
                    // go to cells 0, 1 and 2.
                    i = 0;
                    // The first column is the partner id for the sub-queries; Convert.ToInt32
                    // throws on DBNull, so the main query has to return a value there.
                    pid = Convert.ToInt32(re[0]);
                    if (par.output == 0)
                    {
                        foreach (var element in ppar.PartnerListaAdat)
                        {
                            if (element.b)
                            {
                                if (element.id != 5)
                                {
                                    PDFReport.r[1].adat[i] = Mezostrir(element.id, re);
                                    i++;
                                }
                            }
                        }

                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        //megjegyzés
                        if (vanmegjegyzes)
                        {
                            // The note row is drawn only when the note column is not null: a label
                            // text in cell 1 and the note in cell 2.
                            if (!re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76696))))
                            {

                                ss = re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76696))) ? "" : re[Szovegtar.Szoveg(76696)].ToString();
                                PDFReport.r[2].adat[1] = Szovegtar.Szoveg(276152);
                                PDFReport.r[2].adat[2] = ss;
                                PDFReport.TablazatSorRajzol(2, false);
                            }
                        }
                        //telephelyek
                        if (vantelephely && par.telephelyis)
                        {
                            // b3 is true only for the first site row of each partner and starts
                            // again as true for the next partner; the card block below uses its
                            // own b3 the same way.
                            bool b3 = true;
                            sqlcommt.Parameters[Szovegtar.Szoveg(147752)].Value = pid;
                            re_t = sqlcommt.ExecuteReader();

                            if (re_t.HasRows)
                            {
                                while (re_t.Read())
                                {
                                    i = 0;

                                    foreach (var element in ppar.PartnerListaAdattelephely)
                                    {
                                        if (element.b)
                                        {
                                            PDFReport.r[3].adat[i] = Mezostrir_telephely(element.id, re_t);
                                            i++;
                                        }
                                    }

                                    PDFReport.TablazatSorRajzol(3, b3);
                                    b3 = false;
                                }
                            }
                            // Each sub-reader is closed before the next partner is read, so the
                            // command can run again on the same connection.
                            re_t.Close();
                        }
                        //vevőkartya
                        if (vanvevokartya && par.vevokartyais)
                        {
                            bool b3 = true;
                            sqlcommv.Parameters[Szovegtar.Szoveg(147752)].Value = pid;
                            re_v = sqlcommv.ExecuteReader();

                            if (re_v.HasRows)
                            {
                                while (re_v.Read())
                                {
                                    i = 0;

                                    foreach (var element in ppar.PartnerListaAdatvevokartya)
                                    {
                                        if (element.b)
                                        {
                                            PDFReport.r[4].adat[i] = Mezostrir_vevokartya(element.id, re_v);
                                            i++;
                                        }
                                    }

                                    PDFReport.TablazatSorRajzol(4, b3);
                                    b3 = false;
                                }
                            }
                            re_v.Close();
                        }
                    }
                    //csv
                    if (par.output == 1)
                    {
                        // A partner's CSV columns are numbered from 1 in the order of its selected
                        // fields, and the note, when selected, takes the next column. With 3
                        // fields and a note, the note is column 4 and ic ends at 5.
                        int ic = 1;
                        foreach (var element in ppar.PartnerListaAdat)
                        {
                            if (element.b)
                            {
                                if (element.id != 5)
                                {
                                    csv.Cellamodi(ic, Mezostrir(element.id, re), csvCellState.texString);
                                    ic++;
                                }
                                else
                                {
                                    vanmegjegyzes = true;
                                }
                            }
                        }
                        if (vanmegjegyzes)
                        {
                            ss = re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76696))) ? "" : re[Szovegtar.Szoveg(76696)].ToString();
                            csv.Cellamodi(ic, ss, csvCellState.texString);
                            ic++;
                        }
                        csv.Write(false);


                        //CSVTELEPHELYEK
                        if (par.telephelyis)
                        {
                            sqlcommt.Parameters[Szovegtar.Szoveg(147752)].Value = pid;
                            re_t = sqlcommt.ExecuteReader();

                            if (re_t.HasRows)
                            {
                                // Site rows start at the column after the partner's own columns,
                                // so they sit to the right of the partner data; ic1 keeps that
                                // start so every site row begins at the same column. With ic at 5
                                // and two site fields, each site row uses columns 5 and 6.
                                int ic1 = ic;
                                while (re_t.Read())
                                {
                                    ic = ic1;

                                    foreach (var element in ppar.PartnerListaAdattelephely)
                                    {
                                        if (element.b)
                                        {
                                            csv.Cellamodi(ic, Mezostrir_telephely(element.id, re_t), csvCellState.texString);
                                            ic++;
                                        }
                                    }

                                    csv.Write(false);
                                }
                            }
                            re_t.Close();
                        }

                        //CSVVEVOKARTYA
                        if (par.vevokartyais)
                        {
                            sqlcommv.Parameters[Szovegtar.Szoveg(147752)].Value = pid;
                            re_v = sqlcommv.ExecuteReader();

                            if (re_v.HasRows)
                            {
                                // Card rows start where the site rows ended: with two site fields
                                // starting at column 5 the cards begin at column 7, and with no
                                // site rows they begin right after the partner columns.
                                int ic1 = ic;
                                while (re_v.Read())
                                {
                                    ic = ic1;

                                    foreach (var element in ppar.PartnerListaAdatvevokartya)
                                    {
                                        if (element.b)
                                        {
                                            csv.Cellamodi(ic, Mezostrir_vevokartya(element.id, re_v), csvCellState.texString);
                                            ic++;
                                        }
                                    }

                                    csv.Write(false);
                                }
                            }
                            re_v.Close();
                        }

                        // An empty line follows each partner's block in the CSV.
                        csv.Writeempty();
                    }
                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, eT, Convert.ToInt32((100 * a) / jx), Szovegtar.Szoveg(276104), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }; //Worker   
            backgroundWorker1.RunWorkerCompleted += (senderT, eT) =>
            {

                // Only a user cancel stops the output; with no rows the document or CSV is still
                // finished and opened.
                if (bbreak == true)
                {

                    return;
                }

                if (par.output == 0)
                {
                    PDFReport.EndDokument();

                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(PDFReport.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = PDFReport.filename;
                        p10.Start();
                    }
                }
                if (par.output == 1)
                {
                    csv.Save();
                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(csv.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = csv.filename;
                        p10.Start();

                    }
                }

            };

            ProgressDialog.ProgressDialog.Start(backgroundWorker1, query, cim);
        }

        /// <summary>
        /// Item list with optional per-site prices. Fields 7 and 9 stay out of the item's columns:
        /// they ask for the note and the description (rows of their own in the PDF, the last two
        /// columns of the CSV). The VAT rate of each item is passed to the site price formatter.
        /// </summary>
        public void cikk_lista(Listaparams par, PartnerListaParams ppar)
        {
            bool bbreak;
            int jx = 0;

            TPDFReport PDFReport;

            csvcreate csv;

            string query;

            string cim = "";

            bool vanmegjegyzes = false;
            bool vanleiras = false;

            // VAT rate of the current item, read again for every main row; that item's unit rows
            // use it to compute the gross price.
            double afa = 0;

            PDFReport = new TPDFReport();
            csv = new csvcreate("");

            if (PDFReport.PDF.SelectFont(PDFReport.FONT_NAME_SANSERIF) == false)
            {
                return;
            }

            if (!AlapEllenorzesekPartner(par))
            {
                return;
            }
            else
            {
                query = Cikklistasqlosszeallit(par, ppar);
            }

            bbreak = false;
            string ss;

            var backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += (senderT, eT) =>
            {
                cim = "";
                if (par.seltipus == 0)
                {
                    switch (ppar.PartnerListaTipus)
                    {
                        case 0:
                            cim = "Csomagolóanyag lista - partner";
                            break;
                        case 1:
                            cim = "Csomagolóanyag lista - megrendelő";
                            break;
                        case 2:
                            cim = "Csomagolóanyag lista - vevő";
                            break;
                        case 3:
                            cim = "Csomagolóanyag lista - szállítás";
                            break;
                        case 4:
                            cim = "Csomagolóanyag lista - vevő";
                            break;
                    }
                }

                jx = par.sorokszama;

                if (par.output == 0)
                {
                    PDFReport = new TPDFReport();
                    PDFReport.Cegadatolvas();
                    ss = PDFReport.Cegadatok.CegNev + " " + PDFReport.Cegadatok.CegVaros + " " +
                         PDFReport.Cegadatok.CegUtca + " " + PDFReport.Cegadatok.CegHazSzam;

                    Listafej PDFFej = new Listafej(ss, prgvar.Cegnyitasbolcegadat.Nev + " - " + cim);
                    PDFReport.Papirorientation(par.fekvo);
                    PDFReport.newpage = false;
                    PDFReport.DokBejar(PDFFej);
                    // Three table rows from sor_szcikk: 8 item columns, 3 columns for the note or
                    // description line, and 9 unit columns.
                    PDFReport.Tablazatdefinicio(TablazatLista.sor_szcikk, TablazatLista.mezo_szcikk, par.numberformat, string.Empty, null);
                    // In PDF mode the note and description flags come straight from the selection:
                    // field 7 for the note, field 9 for the description.
                    vanmegjegyzes = ppar.PartnerListaAdat.Any(z => z.id == 7 && z.b);
                    vanleiras = ppar.PartnerListaAdat.Any(z => z.id == 9 && z.b);
                }
                if (par.output == 1)
                {
                    //csv létrehozás
                    csv = new csvcreate(cim);
                    csv.Fejlec(cim);


                    // ih numbers the CSV columns from 1 for the selected fields other than 7 and
                    // 9, so the columns stay contiguous: with fields 0, 2, 7 and 9 selected,
                    // fields 0 and 2 go to columns 1 and 2.
                    int ih = 1;
                    foreach (var element in ppar.PartnerListaAdat)
                    {
                        if (element.b)
                        {
                            if (!obratiacommon.strproc.Eleme_e(element.id, new int[] { 7, 9 }))
                            {
                                csv.Cellamodi(ih++, ppar.PartnerListaAdat[element.id].nev, csvCellState.startgroup);
                            }
                        }
                    }
                    //effektiv sorok
                    ih = 1;
                    foreach (var element in ppar.PartnerListaAdat)
                    {
                        if (element.b)
                        {
                            if (!obratiacommon.strproc.Eleme_e(element.id, new int[] { 7, 9 }))
                            {
                                csv.Cellamodi(ih++, ppar.PartnerListaAdat[element.id].nev, csvCellState.startgroup);
                            }
                            else if (element.id == 7) { vanmegjegyzes = true; }
                            else { vanleiras = true; }
                        }
                    }
                    // Note and description go after all possible item columns, at Count()+1 and
                    // Count()+2: with 10 fields that is columns 11 and 12.
                    if (vanmegjegyzes)
                        csv.Cellamodi(ppar.PartnerListaAdat.Count() + 1, Szovegtar.Szoveg(76692), csvCellState.texString, false);
                    if (vanleiras)
                        csv.Cellamodi(ppar.PartnerListaAdat.Count() + 2, Szovegtar.Szoveg(76762), csvCellState.texString, false);

                    csv.Write(false);

                }

                if (par.output == 0)
                {
                    //elsödleges szín
                    PDFReport.PDF.SetForeground(PDFReport.bl);
                    PDFReport.PDF.SetFillColor(PDFReport.bllb);

                    PDFReport.FontSelect(0, PDFReport.FONT_NAME_SANSERIF, 8);

                    PDFReport.alcimsor(" Adatok:");
                }
                BackgroundWorker bw = senderT as BackgroundWorker;
                SqlCommand sqlcomm;
                SqlDataReader re;

                SqlCommand sqlcommt;
                SqlDataReader re_t;

                sqlcomm = new SqlCommand(query, prgvar.Conn);
                sqlcomm.CommandTimeout = prgvar.Commandtimeout;

                // The unit query takes the item id as its single integer parameter; it is built
                // once and run again for each item.
                sqlcommt = new SqlCommand(CikkTelephely_proc(par), prgvar.Conn);
                sqlcommt.CommandTimeout = prgvar.Commandtimeout;
                sqlcommt.Parameters.Add(Szovegtar.Szoveg(149374), System.Data.SqlDbType.Int);

                // As in the partner list, the unit reader is opened later on the same connection
                // while this one is still open.
                re = sqlcomm.ExecuteReader();

                int a = 0;
                int pid = 0;
                int i = 1;
                bool b1 = true;

                // The reader is closed at the end, on a cancel break or an error alike.
                using (re)
                while (re.Read())
                {
                    // i restarts at 0 for every item, and the first column gives the item id for
                    // the unit query.
                    i = 0;
                    pid = Convert.ToInt32(re[0]);

                    // A null VAT column gives 0, so for that item the gross price equals the net
                    // price.
                    afa = re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(149304))) ? 0 : Convert.ToDouble(re[Szovegtar.Szoveg(149304)]);

                    if (par.output == 0)
                    {
                        foreach (var element in ppar.PartnerListaAdat)
                        {
                            if (element.b)
                            {
                                if (!obratiacommon.strproc.Eleme_e(element.id, new int[] { 7, 9 }))
                                {
                                    // Item cells fill r[1] from the left in selection order, with
                                    // fields 7 and 9 left out.
                                    PDFReport.r[1].adat[i] = CikkMezostrir(element.id, re);
                                    i++;
                                }
                            }
                        }

                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;

                        //megjegyzés
                        if (vanmegjegyzes && !re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76696))))
                        {
                            ss = re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76696))) ? "" : re[Szovegtar.Szoveg(76696)].ToString();
                            PDFReport.r[2].adat[1] = Szovegtar.Szoveg(276152);
                            PDFReport.r[2].adat[2] = ss;
                            PDFReport.TablazatSorRajzol(2, false);
                        }
                        //leírás
                        if (vanleiras && !re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76766))))
                        {
                            ss = re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76766))) ? "" : re[Szovegtar.Szoveg(76766)].ToString();
                            PDFReport.r[2].adat[1] = Szovegtar.Szoveg(276180);
                            PDFReport.r[2].adat[2] = ss;
                            PDFReport.TablazatSorRajzol(2, false);
                        }

                        //CIKKTELEPHELYEK        
                        if (par.telephelyis)
                        {
                            // b3 marks the first unit row of each item; CikkMezostrir_kegyseg gets
                            // euro false here, so the PDF shows only forint prices.
                            bool b3 = true;
                            sqlcommt.Parameters[Szovegtar.Szoveg(149374)].Value = pid;
                            re_t = sqlcommt.ExecuteReader();

                            if (re_t.HasRows)
                            {
                                while (re_t.Read())
                                {
                                    i = 0;

                                    foreach (var element in ppar.PartnerListaAdattelephely)
                                    {
                                        if (element.b)
                                        {
                                            PDFReport.r[3].adat[i] = CikkMezostrir_kegyseg(element.id, re_t, afa, par.reszletes, false);
                                            i++;
                                        }
                                    }

                                    PDFReport.TablazatSorRajzol(3, b3);
                                    b3 = false;
                                }
                            }
                            re_t.Close();
                        }
                    }

                    if (par.output == 1)
                    {
                        // The item's CSV columns are numbered from 1 with fields 7 and 9 left out;
                        // the note and description use the fixed columns set in the header.
                        int ic = 1;
                        foreach (var element in ppar.PartnerListaAdat)
                        {
                            if (element.b && !obratiacommon.strproc.Eleme_e(element.id, new int[] { 7, 9 }))
                            {
                                csv.Cellamodi(ic, CikkMezostrir(element.id, re), csvCellState.texString);
                                ic++;
                            }
                        }
                        if (vanmegjegyzes)
                            csv.Cellamodi(ppar.PartnerListaAdat.Count() + 1, re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76696))) ? "" : re[Szovegtar.Szoveg(76696)].ToString(), csvCellState.texString);
                        if (vanleiras)
                            csv.Cellamodi(ppar.PartnerListaAdat.Count() + 2, re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(76766))) ? "" : re[Szovegtar.Szoveg(76766)].ToString(), csvCellState.texString);

                        // With units on, the item's cells get no Write call of their own; Write is
                        // called once per unit row, so an item without unit rows gets only the
                        // Writeempty call.
                        if (!par.telephelyis)
                            csv.Write(false);

                        if (par.telephelyis)
                        {
                            sqlcommt.Parameters[Szovegtar.Szoveg(149374)].Value = pid;
                            re_t = sqlcommt.ExecuteReader();

                            if (re_t.HasRows)
                            {
                                // Every unit row starts at the column after the item columns, kept
                                // in ic1.
                                int ic1 = ic;
                                while (re_t.Read())
                                {
                                    ic = ic1;

                                    foreach (var element in ppar.PartnerListaAdattelephely)
                                    {
                                        if (element.b)
                                        {
                                            csv.Cellamodi(ic, CikkMezostrir_kegyseg(element.id, re_t, afa, par.reszletes, false), csvCellState.texString);
                                            ic++;
                                            // For each selected unit field above 4 an extra column
                                            // follows when euraris is set; for the prices, fields
                                            // 5 and 6, it holds the euro price. With net and gross
                                            // selected from column 6, the order is net forint, net
                                            // euro, gross forint, gross euro in columns 6 to 9.
                                            if (element.id > 4)
                                                if (par.euraris == true)
                                                {
                                                    csv.Cellamodi(ic, CikkMezostrir_kegyseg(element.id, re_t, afa, par.reszletes, true), csvCellState.texString);
                                                    ic++;
                                                }
                                        }
                                    }

                                    csv.Write(false);
                                }
                            }
                            re_t.Close();
                        }
                        csv.Writeempty();
                    }

                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, eT, Convert.ToInt32((100 * a) / jx), Szovegtar.Szoveg(276104), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }; //Worker   
            backgroundWorker1.RunWorkerCompleted += (senderT, eT) =>
            {

                // Only a user cancel stops the output here.
                if (bbreak == true)
                {

                    return;
                }

                if (par.output == 0)
                {
                    PDFReport.EndDokument();

                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(PDFReport.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = PDFReport.filename;
                        p10.Start();
                    }
                }
                if (par.output == 1)
                {
                    csv.Save();
                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(csv.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = csv.filename;
                        p10.Start();
                    }
                }

            };

            ProgressDialog.ProgressDialog.Start(backgroundWorker1, query, cim);
        }

        /// <summary>
        /// Builds a packaging box sheet from the item query. In PDF mode, only items whose
        /// upper-cased name starts with regexPattern get a table row and, when the name holds a
        /// number, an entry in lst. The completed handler draws one framed box per entry, sized by
        /// how many entries there are; in CSV mode every item's fields 9 and 7 are listed.
        /// </summary>
        public void csomagolo_lista(Listaparams par, PartnerListaParams ppar)
        {
            List<Tszekrenyek> lst;
            lst = new List<Tszekrenyek>();

            bool bbreak;
            int jx = 0;

            TPDFReport PDFReport;

            csvcreate csv;

            string query;

            string cim = "";

            PDFReport = new TPDFReport();
            csv = new csvcreate("");

            if (PDFReport.PDF.SelectFont(PDFReport.FONT_NAME_SANSERIF) == false)
            {
                return;
            }

            if (!AlapEllenorzesekPartner(par))
            {
                return;
            }
            else
            {
                // Uses the same query builder as cikk_lista.
                query = Cikklistasqlosszeallit(par, ppar);
            }

            bbreak = false;
            string ss;

            var backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += (senderT, eT) =>
            {
                // The title is a fixed Szovegtar text, whatever the list type.
                cim = Szovegtar.Szoveg(79563);

                jx = par.sorokszama;

                if (par.output == 0)
                {
                    PDFReport = new TPDFReport();
                    PDFReport.Cegadatolvas();
                    ss = PDFReport.Cegadatok.CegNev + " " + PDFReport.Cegadatok.CegVaros + " " +
                         PDFReport.Cegadatok.CegUtca + " " + PDFReport.Cegadatok.CegHazSzam;

                    Listafej PDFFej = new Listafej(ss, prgvar.Cegnyitasbolcegadat.Nev + " - " + cim);
                    PDFReport.Papirorientation(par.fekvo);
                    PDFReport.newpage = false;
                    PDFReport.DokBejar(PDFFej);
                    PDFReport.Tablazatdefinicio(TablazatLista.sor_sdoboz, TablazatLista.mezo_sdoboz, par.numberformat, string.Empty, null);
                }
                if (par.output == 1)
                {
                    //csv létrehozás
                    csv = new csvcreate(cim);
                    csv.Fejlec(cim);

                    // The header labels come from fixed positions 9 and 7 of PartnerListaAdat, so
                    // that list needs at least ten entries.
                    csv.Cellamodi(1, ppar.PartnerListaAdat[9].nev, csvCellState.startgroup);
                    csv.Cellamodi(2, ppar.PartnerListaAdat[7].nev, csvCellState.startgroup);

                    csv.Write(false);

                }

                if (par.output == 0)
                {
                    //elsödleges szín
                    PDFReport.PDF.SetForeground(PDFReport.bl);
                    PDFReport.PDF.SetFillColor(PDFReport.bllb);

                    PDFReport.FontSelect(0, PDFReport.FONT_NAME_SANSERIF, 8);

                    PDFReport.alcimsor(" Adatok:");

                }
                BackgroundWorker bw = senderT as BackgroundWorker;
                SqlCommand sqlcomm;
                SqlDataReader re;

                sqlcomm = new SqlCommand(query, prgvar.Conn);
                sqlcomm.CommandTimeout = prgvar.Commandtimeout;

                re = sqlcomm.ExecuteReader();

                int a = 0;
                bool b1 = true;

                string cikknev = "";

                // The reader is closed at the end, on a cancel break or an error alike.
                using (re)
                while (re.Read())
                {
                    if (par.output == 0)
                    {
                        cikknev = CikkMezostrir(7, re).ToUpper();
                        string regexPattern = "^edén.*";
                        // The name is upper-cased before matching while the pattern is lower-case,
                        // so IgnoreCase is what makes the match possible.
                        bool isMatch = Regex.IsMatch(cikknev, regexPattern, RegexOptions.IgnoreCase);
                        if (isMatch)
                        {
                            cikknev = CikkMezostrir(7, re).ToUpper();
                            PDFReport.r[1].adat[0] = CikkMezostrir(9, re);
                            PDFReport.r[1].adat[1] = cikknev;

                            if (!string.IsNullOrEmpty(cikknev)==true)
                            {
                                PDFReport.TablazatSorRajzol(1, b1);
                                b1 = false;
                            }

                            // The first run of digits not directly followed by a lower-case x
                            // becomes the box's ft; the break keeps only that first match, and a
                            // name without digits adds no box. For a name containing 40 DB the
                            // value is 40.
                            Regex pattern = new Regex(@"\d+(?!x)");

                            MatchCollection matches = pattern.Matches(cikknev);
                            foreach (Match match in matches)
                            {
                                int f= !string.IsNullOrEmpty(match.Value)? Convert.ToInt32(match.Value): 0;
                                lst.Add(new Tszekrenyek()
                                {
                                    kod = re.IsDBNull(re.GetOrdinal(Szovegtar.Szoveg(79019))) ? 0 : re.GetInt32(re.GetOrdinal(Szovegtar.Szoveg(79019))),
                                    nev = CikkMezostrir(7, re).ToUpper(),
                                    ft= f
                                    
                                });
                                break;
                            }
                        }
                    }
                    //csv
                    if (par.output == 1)
                    {
                        // The CSV lists every item, with no name filter and no boxes.
                        csv.Cellamodi(1, CikkMezostrir(9, re), csvCellState.texString);
                        csv.Cellamodi(2, CikkMezostrir(7, re).ToUpper(), csvCellState.texString);
                        csv.Write(false);
                    }
                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, eT, Convert.ToInt32((100 * a) / jx), Szovegtar.Szoveg(276104), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }; //Worker   
            backgroundWorker1.RunWorkerCompleted += (senderT, eT) =>
            {

                if (bbreak == true)
                {

                    return;
                }

                // After the rows are read, the boxes are drawn on the PDF report and the file is
                // finished.
                int sor, oszlop;

                sor = 0;
                oszlop = 0;


                // Text size 7 and foreground 10 apply to the box drawing below.
                PDFReport.PDF.SetTextSize(7);
                PDFReport.PDF.SetForeground(10);
                // Box size in grid units of 13, shrinking as the box count grows: 42 for one box
                // down to 8 for five or more. With three boxes each side is 13 × 13 + 1 = 170.
                switch (lst.Count)
                {
                    case 1:
                        sor = 42;
                        oszlop = 42;
                        break;
                    case 2:
                        sor = 20;
                        oszlop = 20;
                        break;
                    case 3:
                        sor = 13;
                        oszlop = 13;
                        break;
                    case 4:
                        sor = 10;
                        oszlop = 10;
                        break;
                    default:
                        sor = 8;
                        oszlop = 8;
                        break;
                }
                  
                    // db is both the character position where the name starts to wrap and the ft
                    // limit for aa: 8 for one or two boxes, 10 for three or four, 12 for more.
                    int db = 0;
                switch (lst.Count)
                {
                    case 1:
                        db = 8;
                        break;
                    case 2:
                        db = 8;
                        break;
                    case 3:
                        db = 10;
                        break;
                    case 4:
                        db = 10;
                        break;
                    default:
                        db = 12;
                        break;
                }
                // aa is 1 plus the number of leading boxes whose ft is at most db, stopping at the
                // first larger one. With ft values 6, 8 and 14 and db 10, aa ends at 3; it sets
                // how many boxes go side by side.
                short aa = 1;

                double ratio = 0;
                foreach (Tszekrenyek item in lst)
                {
                    if (item.ft > db)
                    {
                        break;
                    }
                    else
                    {
                        aa++;
                    }
                }
              

                    double toll = 0;
                double oo = 0;

                for (int i = 0; i < lst.Count; i++)
                {
                    PDFReport.PDF.TranslateTransformation(60, 70, i, 0, sor * 13 + 1, ratio);
                    // Frame of the box at (toll, oo), one unit larger each way than the text area
                    // drawn into it below.
                    PDFReport.PDF.DrawRectangle(toll, oo, oszlop * 13 + 1, sor * 13 + 1);
                    string s = lst[i].nev;
                    ReportRows r = new ReportRows();
                    int  cottomb = 0;

                    // Every table field except the second gets the box's kod and the second gets
                    // its name, all centred; r.adat collects the same values in field order.
                    foreach (TextMezok mezo in PDFReport.m_tfMez0)
                    {
                        if (cottomb == 1)
                        {
                            mezo.oldaladat = s;
                            mezo.verticalAlign = ALIGN_VERTICAL.MIDDLE;
                            mezo.horizontalAlign = ALIGN_TEXT.CENTER;
                            r.adat.Add(s);
                        }
                        else
                        {

                            mezo.oldaladat = lst[i].kod.ToString();
                            mezo.verticalAlign = ALIGN_VERTICAL.MIDDLE;
                            mezo.horizontalAlign = ALIGN_TEXT.CENTER;
                            r.adat.Add(lst[i].kod.ToString());
                        }

                        cottomb++;
                    }
                    // Five fixed characters are appended after the field values before the row is
                    // drawn with CellaRajzol.
                    r.adat.Add("╩");
                    r.adat.Add("╔");
                    r.adat.Add("╝");
                    r.adat.Add("│");
                    r.adat.Add("╠");

                    r.sorszin = new int[1] { 17 };
                    PDFReport.CellaRajzol(r, new double[] { PDFReport.fSzamokVX - 10, PDFReport.SorMagassag, sor });

                    // A line break goes in at the first space at or after position db, then at or
                    // after 2 × db in the lengthened string, and so on. With db 8 and spaces at 4,
                    // 9 and 14, the break goes at 9, and the next threshold is 16.
                    int sortorese = 0;
                    for (int j = db; j < s.Length; j++)
                    {
                        if (s[j] == ' ' && j >= (db + sortorese))
                        {
                            s = s.Insert(j, " \n");
                            sortorese += db;
                        }
                    }
                   

                    // The wrapped name fills the inner area of the box, oszlop × 13 wide and sor ×
                    // 13 high; its alignment comes from a Szovegtar text converted to int.
                    PDFReport.PDF.DrawTextBox(toll, oo, oszlop * 13, sor * 13, s,
                        Convert.ToInt32(Szovegtar.Szoveg(76390)));
                    // Next box position: toll steps right one box width per box and returns to 0
                    // every aa boxes, when oo moves down one box height. With aa 3 and width 169,
                    // box 1 is at 169, box 2 at 338, and box 3 at 0 one row lower.
                    toll = oszlop * 13 * ((i + 1) % aa);
                    if (toll == 0) oo = oo + sor * 13;
                    // A page is added whenever i is a multiple of aa, starting with the first box;
                    // with aa 1 that happens after every box.
                    if (i % aa == 0)
                    {
                        PDFReport.PDF.AddPage(Convert.ToInt32(Szovegtar.Szoveg(79984)));
                        PDFReport.PDF.SetCurrentPage(PDFReport.PDF.GetPageCount());
                        PDFReport.PDF.SetPageDimensions(210, 297);

                    }
                }



                if (par.output == 0)
                {
                    PDFReport.EndDokument();

                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(PDFReport.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = PDFReport.filename;
                        p10.Start();
                    }
                }
                if (par.output == 1)
                {
                    csv.Save();
                    //fájl létrejöttének ellenörzése
                    if (ErvenyesFajl(csv.filename))
                    {
                        System.Diagnostics.Process p10 = new System.Diagnostics.Process();
                        p10.StartInfo.FileName = csv.filename;
                        p10.Start();
                    }
                }

            };

            ProgressDialog.ProgressDialog.Start(backgroundWorker1, query, cim);
        }

        /// <summary>A listák közös ellenőrzése: a dátumtartomány kezdete nem lehet a vége után.</summary>
        private bool AlapEllenorzesek(Listaparams par)
        {
            // Equal dates pass; only a start strictly later than the end is refused.
            if (par.datumtol > par.datumig)
            {
                MessageBox.Show("A kezdő dátum nem lehet későbbi a záró dátumnál!");
                return false;
            }
            return true;
        }

        /// <summary>Kerekítési lista: dátumtartomány és legalább egy bizonylattípus.</summary>
        public bool AlapEllenorzesekKerekites(Listaparams par)
        {
            // The date range is checked first, so a bad range is reported before a missing type; a
            // null or empty biztips counts as no type.
            if (!AlapEllenorzesek(par)) return false;
            if (string.IsNullOrEmpty(par.biztips))
            {
                MessageBox.Show("Nincs kiválasztott bizonylattípus!");
                return false;
            }
            return true;
        }

        /// <summary>Etikett lista: kell egy kiválasztott etikett.</summary>
        public bool AlapEllenorzesekKereset(Listaparams par)
        {
            // An etikettid of 0 means no label was chosen.
            if (par.etikettid == 0)
            {
                MessageBox.Show("Nincs kiválasztott etikett!");
                return false;
            }
            return true;
        }

        /// <summary>Partner-, cikk- és csomagolóanyag lista: a dátumtartomány ellenőrzése.</summary>
        public bool AlapEllenorzesekPartner(Listaparams par)
        {
            return AlapEllenorzesek(par);
        }

        /// <summary>
        /// Kegyeleti számlák kerekítési ellenőrzése: a kiválasztott típusú, nem sztornózott
        /// bizonylatok bruttó végösszege a dátumtartományban (Kerekiteslistamaster sorok); a
        /// paraméterek a Kerekites_parameterek-ből.
        /// </summary>
        public string Kerekites_proc(Listaparams par)
        {
            // Reversed invoices are dropped by storno = 0, and a null gross total reads as 0, so
            // such invoices still appear with a zero correction. listaszuroinlistak adds the
            // filter clauses with placeholders numbered from 2, after @p0 and @p1.
            string sql = "SELECT a.ev, a.biztipid, a.bszam, b.nev AS biztipnev, a.fizmodid, f.fiznev, a.bszamstr, a.bizkelt, p.nev1,"
                + " ISNULL(a.bruttovegosszeg,0) AS bruttovegosszeg"
                + " FROM arcpenz a INNER JOIN biztip b ON b.biztipid = a.biztipid"
                + " INNER JOIN partner p ON p.partnerid = a.partnerid"
                + " LEFT JOIN fizmod f ON f.fizmodid = a.fizmodid"
                + " WHERE a.storno = 0"
                + " AND a.bizkelt >= @p0 AND a.bizkelt < @p1"
                + listaszuroinlistak(par, 2);
            // euraris: az euróban kiállított számlák is.
            if (!par.euraris) sql += " AND a.devizae = 0";
            // Ordered by date, then type, then number, so the detail lines follow the invoices in
            // date order.
            sql += " ORDER BY a.bizkelt, a.biztipid, a.bszam";
            return sql;
        }

        /// <summary>
        /// A Kerekites_proc paraméterei: @p0 a kezdő nap, @p1 az utolsó utáni nap, @p2-től a
        /// típusok és fizetési módok (listaszuroertekek).
        /// </summary>
        public SqlParameter[] Kerekites_parameterek(Listaparams par)
        {
            // The end bound is midnight of the day after datumig, and the query compares with <,
            // so the whole last day is included whatever time datumig carries: an end at 15:30
            // becomes the next day's 00:00. Names @p0, @p1 and so on are given by position, so
            // listaszuroertekek has to return its values in the order listaszuroinlistak placed
            // their placeholders.
            return new object[] { par.datumtol.Date, par.datumig.AddDays(1).Date }.Concat(listaszuroertekek(par))
                .Select((v, i) => new SqlParameter("@p" + i, v)).ToArray();
        }

        /// <summary>
        /// Egy cikk mennyiségi egységei a ma érvényes legutóbbi árral (forint és euró). A cikk
        /// azonosítója a hívó által hozzáadott paraméter (annak neve rejtett szöveg, ezért itt is
        /// azon a néven hivatkozunk rá).
        /// </summary>
        public string CikkTelephely_proc(Listaparams par)
        {
            // OUTER APPLY keeps units that have no valid price, with their price columns null. Of
            // the prices starting at the server's current time or earlier it takes the latest, and
            // on equal starts the lowest artipid; units come in descending alap order, then by id.
            return "SELECT k.kegysegid, k.kid1, k.knev, k.viszony, k.navkod, k.polc, k.nettotomeg, k.bruttotomeg,"
                + " ar.hufarnetto, ar.eurarnetto, ar.ervkezd"
                + " FROM kegyseg k OUTER APPLY (SELECT TOP(1) t.hufarnetto, t.eurarnetto, t.ervkezd FROM termekar t"
                + " WHERE t.kegysegid = k.kegysegid AND t.ervkezd <= GETDATE() ORDER BY t.ervkezd DESC, t.artipid) ar"
                + " WHERE k.termekid = " + Szovegtar.Szoveg(149374)
                + " ORDER BY k.alap DESC, k.kegysegid";
        }

        /// <summary>
        /// A cikk egy mennyiségi egységének mezője szövegként (CikkTelephely_proc sora). Az 5-ös és
        /// 6-os mező az ár (nettó, illetve az afa kulccsal bruttó), euro esetén az euróár;
        /// részletes listán az ár érvényességének kezdetével.
        /// </summary>
        public string CikkMezostrir_kegyseg(int id, SqlDataReader re, double afa, bool reszletes, bool euro)
        {
            string adat = String.Empty;
            switch (id)
            {
                // Every field gives an empty string for NULL, and ids outside 0 to 8 give an empty
                // string too.
                case 0: adat = re.IsDBNull(re.GetOrdinal("kid1")) ? "" : re["kid1"].ToString(); break;
                case 1: adat = re.IsDBNull(re.GetOrdinal("knev")) ? "" : re["knev"].ToString(); break;
                // N2 and N3 follow the current culture's digit grouping and decimal separator.
                case 2: adat = re.IsDBNull(re.GetOrdinal("viszony")) ? "" : string.Format("{0:N2}", Convert.ToDouble(re["viszony"])); break;
                case 3: adat = re.IsDBNull(re.GetOrdinal("navkod")) ? "" : re["navkod"].ToString(); break;
                case 4: adat = re.IsDBNull(re.GetOrdinal("polc")) ? "" : re["polc"].ToString(); break;
                case 5:
                case 6:
                    string mezo = euro ? "eurarnetto" : "hufarnetto";
                    // A missing price leaves the cell empty, and no date is appended.
                    if (re.IsDBNull(re.GetOrdinal(mezo))) break;
                    double ar = Convert.ToDouble(re[mezo]);
                    // Gross price is net × (1 + rate / 100): a net 1000 at rate 27 gives 1270,
                    // formatted with N2.
                    if (id == 6) ar = ar * (1 + afa / 100);
                    adat = string.Format("{0:N2}", ar);
                    // In detailed mode the start date of the chosen price is appended in brackets.
                    if (reszletes && !re.IsDBNull(re.GetOrdinal("ervkezd")))
                        adat = adat + " (" + Convert.ToDateTime(re["ervkezd"]).ToString("yyyy.MM.dd") + ")";
                    break;
                case 7: adat = re.IsDBNull(re.GetOrdinal("nettotomeg")) ? "" : string.Format("{0:N3}", Convert.ToDouble(re["nettotomeg"])); break;
                case 8: adat = re.IsDBNull(re.GetOrdinal("bruttotomeg")) ? "" : string.Format("{0:N3}", Convert.ToDouble(re["bruttotomeg"])); break;
            }
            return adat;
        }

        /// <summary>True when the list file was written: an existing, non-empty file.</summary>
        public bool ErvenyesFajl(string fajlnev)
        {
            // The checks run left to right and stop at the first false, so File.Exists never sees
            // a blank name and FileInfo is built only for an existing file.
            return !string.IsNullOrWhiteSpace(fajlnev) && System.IO.File.Exists(fajlnev) && new System.IO.FileInfo(fajlnev).Length > 0;
        }
    }

    /// <summary>
    /// A listák táblázatai a Tablazatdefinicio-hoz: sorok = soronként az oszlopok száma, mezok = az
    /// oszlopok sorban (felirat, szélesség %, igazítás). A mezők a lekérdezések oszlopai, abban a
    /// sorrendben, ahogy a listák az r[n].adat-ba írják őket.
    /// </summary>
    public static class TablazatLista
    {
        // kerekitesi_lista (Kerekites_proc): kelte, típus, fizetési mód, szám, kiállító, bruttó, kerekítés.
        public static int[] sorok_1 = { 7 };
        /// <summary>
        /// Widths are percentages of the table width and add up to 100: 10 + 16 + 12 + 14 + 28 + 12
        /// + 8.
        /// </summary>
        public static TextMezok[] mezok_1 =
        {
            new TextMezok("Kelte", 10, ALIGN_TEXT.LEFT),
            new TextMezok("Bizonylattípus", 16, ALIGN_TEXT.LEFT),
            new TextMezok("Fiz. mód", 12, ALIGN_TEXT.LEFT),
            new TextMezok("Számlaszám", 14, ALIGN_TEXT.LEFT),
            new TextMezok("Kiállító", 28, ALIGN_TEXT.LEFT),
            new TextMezok("Bruttó", 12, ALIGN_TEXT.RIGHT),
            new TextMezok("Kerekítés", 8, ALIGN_TEXT.RIGHT)
        };

        // partner_lista 1. sor (Partnerlistasqlosszeallit, Mezostrir 0-4, 6-13; az 5-ös a megjegyzés sora).
        public static int[] sorok_wn = { 13 };
        /// <summary>
        /// Thirteen columns, matching sorok_wn, with widths adding up to 100; cells are filled from
        /// the left in selection order, so the headers fit only when the fields are selected in
        /// this order.
        /// </summary>
        public static TextMezok[] mezok_wn =
        {
            new TextMezok("Kód", 6, ALIGN_TEXT.LEFT),
            new TextMezok("Név", 14, ALIGN_TEXT.LEFT),
            new TextMezok("Adószám", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Cím", 10, ALIGN_TEXT.LEFT),
            new TextMezok("Teljes cím", 12, ALIGN_TEXT.LEFT),
            new TextMezok("Lekérés", 6, ALIGN_TEXT.LEFT),
            new TextMezok("Utca", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Irsz.", 4, ALIGN_TEXT.LEFT),
            new TextMezok("Város", 7, ALIGN_TEXT.LEFT),
            new TextMezok("Adatok", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Ország", 5, ALIGN_TEXT.LEFT),
            new TextMezok("Ország, rendelet", 6, ALIGN_TEXT.LEFT),
            new TextMezok("Egyéb", 6, ALIGN_TEXT.LEFT)
        };

        // partner_lista megjegyzés sora: üres, felirat, szöveg.
        public static int[] sorok_szcikk = { 3 };
        /// <summary>
        /// The first two widths, 6 and 14, equal the first two partner columns, so the note text
        /// starts under the third partner column.
        /// </summary>
        public static TextMezok[] mezok_szcikk =
        {
            new TextMezok("", 6, ALIGN_TEXT.LEFT),
            new TextMezok("", 14, ALIGN_TEXT.LEFT),
            new TextMezok("Megjegyzés", 80, ALIGN_TEXT.LEFT)
        };

        // partner_lista telephelyei (Mezostrir_telephely 0-2).
        public static int[] sorok_telephelyek = { 3 };
        /// <summary>
        /// Three site columns whose widths add up to 100.
        /// </summary>
        public static TextMezok[] mezok_telephelyek =
        {
            new TextMezok("Irsz.", 10, ALIGN_TEXT.LEFT),
            new TextMezok("Irsz., város", 30, ALIGN_TEXT.LEFT),
            new TextMezok("Telephely címe", 60, ALIGN_TEXT.LEFT)
        };

        // partner_lista vevőkártyái (Mezostrir_vevokartya 0-1).
        public static int[] sorok_vevokartya = { 2 };
        /// <summary>
        /// Two customer card columns of half the width each.
        /// </summary>
        public static TextMezok[] mezok_vevokartya =
        {
            new TextMezok("Bankszámla 1", 50, ALIGN_TEXT.LEFT),
            new TextMezok("Bankszámla 2", 50, ALIGN_TEXT.LEFT)
        };

        // cikk_lista: 1. sor a cikk (Cikklistasqlosszeallit, CikkMezostrir 0-6, 8), 2. sor a
        // megjegyzés/leírás, 3. sor a mennyiségi egységek (CikkTelephely_proc, CikkMezostrir_kegyseg 0-8).
        public static int[] sor_szcikk = { 8, 3, 9 };
        /// <summary>
        /// Twenty fields taken in order by sor_szcikk {8, 3, 9}: the first 8 for the item row, the
        /// next 3 for the note or description row, and the last 9 for the unit rows. Each group
        /// adds up to 100, and the second group's first two widths, 8 and 12, match the first two
        /// item columns.
        /// </summary>
        public static TextMezok[] mezo_szcikk =
        {
            new TextMezok("Azonosító", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Törzsszám", 12, ALIGN_TEXT.LEFT),
            new TextMezok("Megnevezés", 30, ALIGN_TEXT.LEFT),
            new TextMezok("Gyártói szám", 12, ALIGN_TEXT.LEFT),
            new TextMezok("ÁFA", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Me.", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Cikkcsoport", 14, ALIGN_TEXT.LEFT),
            new TextMezok("Elavulás", 8, ALIGN_TEXT.RIGHT),
            new TextMezok("", 8, ALIGN_TEXT.LEFT),
            new TextMezok("", 12, ALIGN_TEXT.LEFT),
            new TextMezok("Szöveg", 80, ALIGN_TEXT.LEFT),
            new TextMezok("Kód", 10, ALIGN_TEXT.LEFT),
            new TextMezok("Egység", 16, ALIGN_TEXT.LEFT),
            new TextMezok("Váltószám", 10, ALIGN_TEXT.RIGHT),
            new TextMezok("NAV kód", 10, ALIGN_TEXT.LEFT),
            new TextMezok("Polc", 8, ALIGN_TEXT.LEFT),
            new TextMezok("Nettó ár", 13, ALIGN_TEXT.RIGHT),
            new TextMezok("Bruttó ár", 13, ALIGN_TEXT.RIGHT),
            new TextMezok("Nettó tömeg", 10, ALIGN_TEXT.RIGHT),
            new TextMezok("Bruttó tömeg", 10, ALIGN_TEXT.RIGHT)
        };

        // csomagolo_lista dobozai: csomag (CikkMezostrir 9) és a doboz neve (CikkMezostrir 7).
        public static int[] sor_sdoboz = { 2 };
        /// <summary>
        /// Two columns, 30 + 70 = 100, filled with CikkMezostrir 9 and 7.
        /// </summary>
        public static TextMezok[] mezo_sdoboz =
        {
            new TextMezok("Csomag", 30, ALIGN_TEXT.LEFT),
            new TextMezok("Megnevezés", 70, ALIGN_TEXT.LEFT)
        };
    }

    /// <summary>A csomagolólista egy doboza: a cikk kódja, neve és a névben álló első szám.</summary>
    public class Tszekrenyek
    {
        /// <summary>
        /// Read from the item row's column named by a Szovegtar text; 0 when that column is null.
        /// It is printed in every table field except the second.
        /// </summary>
        public int kod;
        /// <summary>
        /// The upper-cased item name; it is printed in the second table field and wrapped into the
        /// box.
        /// </summary>
        public string nev;
        /// <summary>
        /// The first number found in the name; comparing it with db sets how many boxes go side by
        /// side.
        /// </summary>
        public int ft;
    }
}
