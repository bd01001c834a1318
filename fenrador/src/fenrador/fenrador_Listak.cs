/*
 * Builds the stock list from tcikk and writes it either as a PDF report or as a CSV file.
 * btnLista_Click reads the options through Controlbol, lets pdffejlecset set up the PDF layout or
 * the CSV header, then loads the rows produced by KertekListasqlosszeallit into a DataTable. The
 * rows are grouped by group name, and each group's total stock is computed with Keszletertek. Each
 * item then produces a PDF row or a CSV line. Finally the file is saved and opened in the matching
 * viewer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace fenrador
{
    public partial class fenrador : UserControl, PluginInterface
    {

        /// <summary>
        /// Returns the query text for the list. With kivcikk false it selects every item. With
        /// kivcikk true, list code 324 and user id 7, it adds the v05cikark join plus "and
        /// v.listakod = 324 and v.uid = 7 and v.cikod is not null", so only items stored for that
        /// list and user remain.
        /// </summary>
        public string KertekListasqlosszeallit(obratia.Listaparams par)
        {
            string sqlstr = string.Empty;
            sqlstr += "select tcikk.cikod 'Cikkszám', c.chnev 'Cikknév', tcikk.stipus 'Státus', convert(varchar(12),sum(tcikk.kod)) 'Készlet', knev Beszállító ";
            sqlstr += "from tcikk inner join partner p on tcikk.cspartner = p.cspartner left outer join chbetu c on tcikk.cscsoport = c.glid ";
            if (par.kivcikk) sqlstr += "inner join v05cikark v on tcikk.cikod = v.cikod ";
            // The always-true condition lets every optional filter start with "and".
            sqlstr += "where 1 = 1 ";
            if (par.kivcikk)
            {
                sqlstr += "and v.listakod = " + par.listakod.ToString() + " ";
                sqlstr += "and v.uid = " + obratia.prgvar.Aktuseradat.kruserid.ToString() + " ";
                sqlstr += "and v.cikod is not null ";
            }
            // One result row per item code, group name, status and supplier combination, with the
            // stock summed over those rows.
            sqlstr += "group by tcikk.cikod, c.chnev, tcikk.stipus, knev order by c.chnev, tcikk.cikod ";

            return sqlstr;
        }

        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            obratia.Listaparams par = Controlbol();
            // Both writers are created whatever the output choice; par.output decides which one is
            // filled and saved.
            obratia.TPDFReport PDFReport = new obratia.TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
            obratia.csvcreate csv = new obratia.csvcreate();
            csv.Listakod = listakod;

            // The finally block clears the wait cursor even if the query or the writing throws.
            // Each branch also clears it before opening the viewer.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // For PDF this sets the page, font and the layouts of rows r[1] and r[2]. For CSV
                // it writes the header line instead.
                pdffejlecset(PDFReport, csv, par.output == 0);

                // The list date is the picked day; Controlbol stores the day after it as datumig.
                string ervenyes = par.datumig.AddDays(-1).ToString("yyyy.MM.dd.");
                DataTable dt = new DataTable();
                using (SqlConnection sconn = new SqlConnection(obratia.prgvar.ConnectionString))
                {
                    sconn.Open();
                    SqlCommand sqlcomm = new SqlCommand(KertekListasqlosszeallit(par), sconn);
                    using (SqlDataReader re = sqlcomm.ExecuteReader())
                    {
                        dt.Load(re);
                    }
                }

                // The query is ordered by group name, so each group's rows follow each other: the
                // group line (r[1]) comes first with the group's stock total and item count, then
                // one line (r[2]) per item.
                bool b1 = true;
                // Cikknév comes from a left outer join, so it can be DBNull. Convert.ToString
                // turns that into an empty string, and such items form one group with an empty
                // name.
                foreach (var csop in dt.Rows.Cast<DataRow>().GroupBy(x => Convert.ToString(x["Cikknév"])))
                {
                    decimal csopkeszlet = csop.Sum(x => Keszletertek(x));
                    if (par.output == 0)
                    {
                        // A new page starts before every group except the first, and only when the
                        // page-break checkbox was ticked.
                        if (par.csaka0tolelteroek && !b1) PDFReport.Ujoldal();
                        PDFReport.r[1].adat[0] = csop.Key;
                        PDFReport.r[1].adat[1] = ervenyes;
                        PDFReport.r[1].adat[2] = String.Format("{0:N0}", csopkeszlet);
                        // Number of result rows in the group, not the sum of their stock.
                        PDFReport.r[1].adat[3] = csop.Count().ToString();
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                    }
                    foreach (DataRow row in csop)
                    {
                        decimal keszlet = Keszletertek(row);
                        // Hiány is the missing quantity of an item whose stock is below zero.
                        string hiany = keszlet < 0 ? String.Format("{0:N0}", -keszlet) : "";
                        if (par.output == 0)
                        {
                            PDFReport.r[2].adat[0] = Convert.ToString(row["Státus"]);
                            PDFReport.r[2].adat[1] = Convert.ToString(row["Beszállító"]);
                            PDFReport.r[2].adat[2] = Convert.ToString(row["Cikkszám"]);
                            PDFReport.r[2].adat[3] = Convert.ToString(row["Cikknév"]);
                            PDFReport.r[2].adat[4] = String.Format("{0:N0}", keszlet);
                            PDFReport.r[2].adat[5] = hiany;
                            PDFReport.TablazatSorRajzol(2, false);
                        }
                        else
                        {
                            // One CSV line carries the group columns and the item columns, in the
                            // order of the header line.
                            csv.Cellamodi(1, csop.Key, obratia.csvCellState.texString);
                            csv.Cellamodi(2, ervenyes, obratia.csvCellState.texString);
                            // Numeric values use the Cellamodi overloads without a text state,
                            // unlike the text columns.
                            csv.Cellamodi(3, csopkeszlet);
                            csv.Cellamodi(4, csop.Count());
                            csv.Cellamodi(5, Convert.ToString(row["Státus"]), obratia.csvCellState.texString);
                            csv.Cellamodi(6, Convert.ToString(row["Beszállító"]), obratia.csvCellState.texString);
                            csv.Cellamodi(7, Convert.ToString(row["Cikkszám"]), obratia.csvCellState.texString);
                            csv.Cellamodi(8, Convert.ToString(row["Cikknév"]), obratia.csvCellState.texString);
                            csv.Cellamodi(9, keszlet);
                            csv.Cellamodi(10, hiany, obratia.csvCellState.texString);
                            // Emits the assembled line, one per item.
                            csv.Write(true);
                        }
                    }
                }

                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bajt = new byte[1];
                    PDFReport.pdfSave(ref bajt);
                    Mouse.OverrideCursor = null;
                    // fname was set in pdffejlecset from PdfListDir, the list code and the current
                    // user id.
                    obratia.prgvar.PdfView(PDFReport.fname, false, 1);
                }
                else
                {
                    csv.Save();
                    Mouse.OverrideCursor = null;
                    obratia.prgvar.CsvView(csv.filename);
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// The query gives the stock as text (convert to varchar); an empty value counts as zero.
        /// </summary>
        private static decimal Keszletertek(DataRow row)
        {
            // For example "12" gives 12, and an empty string or DBNull gives 0. The invariant
            // culture expects a dot as the decimal separator.
            string s = Convert.ToString(row["Készlet"]);
            return string.IsNullOrEmpty(s) ? 0 : Convert.ToDecimal(s, CultureInfo.InvariantCulture);
        }
    }
}
