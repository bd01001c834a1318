/*
 * Lays out product labels on a PDF grid and builds a VAT summary, either as a PDF table or as CSV
 * rows, from SQL readers, reporting progress once per row through a background worker. In the
 * label run, CikkEtikettFeldolgozo opens the query's reader and repeats each product's label eutip
 * times. Each label is placed by the grid indices held in CikkEtikettAdatok, and its enabled
 * fields are drawn top-down as text or barcode. The position moves down a column, then to the next
 * column, then to a new page. In the VAT run, rows are grouped by consecutive afatipid: a subtotal
 * is emitted when the id changes, and group and grand totals are signed by modosito. Both runs
 * stop and set bbreak when the progress dialog reports cancellation, and the state objects must be
 * filled before Feldolgoz is called.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace obratia
{
    public partial class torzsadatok
    {
        private sealed partial class CikkEtikettFeldolgozo
        {
            /// <summary>
            /// Runs on the background worker's thread and shares all layout state through cgp.cgo,
            /// so the grid position carries over from one product to the next.
            /// </summary>
            internal void Feldolgoz(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs we)
            {
                // Counts products read; it feeds the percentage and the "n/jx" text of the
                // progress report.
                int sorszam = 0;
                // The reader is kept in cgp.re because every field of the current row is formatted
                // from it by CikkEtikettMezostrir.
                cgp.re = cgp.sqlcomm.ExecuteReader();

                while (cgp.re.Read())
                {
                    // The row's VAT value is read once per product and passed to every field's
                    // formatting; a NULL becomes 0.
                    cgp.cgo.afa = cgp.re.IsDBNull(cgp.re.GetOrdinal("afa")) ? 0 : Convert.ToDouble(cgp.re["afa"]);

                    // One product yields eutip identical labels; when eutip is 0 no label is
                    // drawn, but the row is still counted in the progress.
                    for (int i = 0; i < cgp.cgo.par.eutip; i++)
                    {
                        // Left edge from the 1-based column index, e.g. lapbalmargo 10,
                        // etikettwidth 70, oszlopi 3, ebalm 2 gives 10 + 2*70 + 2 = 152.
                        cgp.cgo.EtikettbalsarokX = cgp.cgo.lapbalmargo + (cgp.cgo.oszlopi - 1) * cgp.cgo.etikettwidth + cgp.cgo.ebalm;
                        // The top edge is measured up from the page bottom, e.g. lapheight 842,
                        // lapfelsomargo 20, sori 2, etikettheight 40, efelso 5 gives 842 - (20 +
                        // 40 + 5) = 777.
                        cgp.cgo.EtikettbalsarokY = cgp.cgo.lapheight - (cgp.cgo.lapfelsomargo + (cgp.cgo.sori - 1) * cgp.cgo.etikettheight + cgp.cgo.efelso);
                        // pos is the top of the next field and only moves down within this label.
                        cgp.cgo.pos = cgp.cgo.EtikettbalsarokY;

                        // Fields are drawn in list order and only when b is set.
                        foreach (EtikettListaAdat adat in cgp.cgo.ppar.EtikettListaAdat)
                        {
                            if (adat.b)
                            {
                                cgp.cgo.ss = string.Empty;
                                // Fields 3 and 5 are drawn as barcodes; every other field is drawn
                                // as one line of text.
                                if (!obratiacommon.strproc.Eleme_e(adat.id, new int[] { 3, 5 }))
                                {
                                    cgp.cgo.ss = cgp.cgo.owner.CikkEtikettMezostrir(adat.id, cgp.re, cgp.cgo.afa, cgp.cgo.par.reszletes, cgp.cgo.par.orszag);
                                    // An fsize of 0 means the label's default font size.
                                    if (adat.fsize == 0)
                                        cgp.cgo.PDFReport.FontSelect(cgp.cgo.fontstilus, cgp.cgo.fontnev, cgp.cgo.fontmeret);
                                    else
                                        cgp.cgo.PDFReport.FontSelect(cgp.cgo.fontstilus, cgp.cgo.fontnev, Convert.ToInt32(adat.fsize));

                                    // The line is drawn only if its bottom stays above the label's
                                    // bottom edge (EtikettbalsarokY - etikettheight). A field that
                                    // does not fit is skipped without moving pos, so a later,
                                    // smaller field can still fit.
                                    if (cgp.cgo.pos - cgp.cgo.PDFReport.PDF.GetTextHeight() > cgp.cgo.EtikettbalsarokY - cgp.cgo.etikettheight)
                                    {
                                        // The box starts after the inner left margin and is
                                        // narrowed by the same margin, so the text stays inside
                                        // the label width.
                                        cgp.cgo.PDFReport.PDF.DrawTextBox(cgp.cgo.EtikettbalsarokX + cgp.cgo.etikettbalmargo, cgp.cgo.pos, cgp.cgo.etikettwidth - cgp.cgo.etikettbalmargo, cgp.cgo.PDFReport.PDF.GetTextHeight(), cgp.cgo.ss, 2);
                                        cgp.cgo.pos = cgp.cgo.pos - cgp.cgo.PDFReport.PDF.GetTextHeight();
                                    }
                                }
                                else
                                {
                                    cgp.cgo.ss = cgp.cgo.owner.CikkEtikettMezostrir(adat.id, cgp.re, cgp.cgo.afa, cgp.cgo.par.reszletes, cgp.cgo.par.orszag);
                                    // An empty barcode text is skipped. Otherwise the barcode
                                    // needs vmagas plus 8 units of room above the bottom edge, and
                                    // it then advances pos by vmagas + 3.
                                    if (!string.IsNullOrEmpty(cgp.cgo.ss) && cgp.cgo.pos - cgp.cgo.vmagas - 8 > cgp.cgo.EtikettbalsarokY - cgp.cgo.etikettheight)
                                    {
                                        cgp.cgo.PDFReport.PDF.DrawBarcode(cgp.cgo.EtikettbalsarokX + cgp.cgo.etikettbalmargo, cgp.cgo.pos, cgp.cgo.vszeles, cgp.cgo.vmagas, cgp.cgo.ss, 2, 2);
                                        cgp.cgo.pos = cgp.cgo.pos - (cgp.cgo.vmagas + 3);
                                    }
                                }
                            }
                        }

                        // Moves down the current column; after etikettsor rows it moves to the
                        // next column. For example, with etikettsor 3 and etikettoszlop 2, labels
                        // go (1,1), (2,1), (3,1), (1,2), (2,2), (3,2), and then a new page starts
                        // at (1,1).
                        cgp.cgo.sori = cgp.cgo.sori + 1;
                        if (cgp.cgo.sori > cgp.cgo.etikettsor)
                        {
                            cgp.cgo.sori = 1;
                            cgp.cgo.oszlopi = cgp.cgo.oszlopi + 1;
                            if (cgp.cgo.oszlopi > cgp.cgo.etikettoszlop)
                            {
                                // A new page is started right after the last grid cell is used,
                                // and its size and text size are set again before the next label
                                // is drawn. sori is already 1 here.
                                cgp.cgo.PDFReport.PDF.NewPage();
                                cgp.cgo.PDFReport.PDF.SetPageDimensions(cgp.cgo.lapwidth, cgp.cgo.lapheight);
                                cgp.cgo.PDFReport.PDF.SetTextSize(cgp.cgo.fontmeret);
                                cgp.cgo.oszlopi = 1;
                            }
                        }
                    }

                    sorszam++;
                    // The percentage uses integer division, e.g. sorszam 3 and jx 8 gives 300 / 8
                    // = 37.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32((100 * sorszam / jx)), "{0}/{1} Cikk", new object[] { sorszam, jx }))
                    {
                        // bbreak tells the caller the run was cancelled; labels drawn so far stay
                        // in the PDF.
                        cgp.cgo.bbreak = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// One field of the product label as text (a line of Feldolgoz): a price-type field is read
        /// from its column artip_&lt;id&gt; (Listaparamload; the field's id is its place in the list),
        /// any other field is the product list's field (CikkMezostrir). The caller draws the text of
        /// fields 3 and 5 as a barcode.
        /// </summary>
        public string CikkEtikettMezostrir(int id, SqlDataReader re, double afa, bool reszletes, string orszag)
        {
            // The column is matched by exact, case-sensitive name against every column of the row,
            // and the first match wins; a NULL value gives an empty string.
            string oszlop = "artip_" + id;
            for (int i = 0; i < re.FieldCount; i++)
                if (re.GetName(i) == oszlop) return re.IsDBNull(i) ? "" : re[i].ToString();
            // Reached only when the row has no artip_<id> column.
            return CikkMezostrir(id, re);
        }

        /// <summary>
        /// Shared state for one article label run: the list parameters, the label grid and font
        /// taken from the first label parameter set, the running grid position (sori, oszlopi,
        /// pos) and owner, the owning torzsadatok that formats the fields.
        /// </summary>
        private sealed class CikkEtikettAdatok
        {
            /// <summary>
            /// VAT of the current row, overwritten for each product before its labels are drawn.
            /// </summary>
            public double afa;
            public Listaparams par;
            public PartnerListaParams ppar;
            public TPDFReport PDFReport;
            public torzsadatok owner;
            /// <summary>
            /// Text of the field being drawn, reused for every field.
            /// </summary>
            public string ss;
            public double lapwidth;
            public double lapheight;
            public double lapbalmargo;
            public double lapfelsomargo;
            public double etikettwidth;
            public double etikettheight;
            public double etikettbalmargo;
            /// <summary>
            /// ebalm and efelso are offsets added to a label's left and top corners, while
            /// etikettbalmargo is the inner margin before the text or barcode.
            /// </summary>
            public double ebalm;
            public double efelso;
            public int etikettoszlop;
            public int etikettsor;
            public int fontmeret;
            public string fontnev;
            public int fontstilus;
            /// <summary>
            /// Barcode height (vmagas) and width (vszeles) used for fields 3 and 5.
            /// </summary>
            public double vmagas;
            public double vszeles;
            /// <summary>
            /// Both are 1-based grid indices, and the caller must start them at valid values
            /// because Feldolgoz only advances them.
            /// </summary>
            public int oszlopi;
            public int sori;
            public double pos;
            public double EtikettbalsarokX;
            public double EtikettbalsarokY;
            /// <summary>
            /// Set by Feldolgoz when the run is cancelled.
            /// </summary>
            public bool bbreak;
        }

        /// <summary>
        /// Holds the command and its open reader together with the state the labels are drawn from.
        /// </summary>
        private sealed class CikkEtikettLekerdezes
        {
            public SqlDataReader re;
            public SqlCommand sqlcomm;
            public CikkEtikettAdatok cgo;
        }

        private sealed partial class CikkEtikettFeldolgozo
        {
            /// <summary>
            /// Expected number of rows, used as the denominator of the progress percentage.
            /// </summary>
            public int jx;
            public CikkEtikettLekerdezes cgp;
        }

        /// <summary>
        /// State for the VAT summary: the current row, the previous group, group totals (o*), grand
        /// totals (mindo*), the PDF report or CSV writer, and the flags z1 and b1.
        /// </summary>
        private sealed class AfaOsszesitoAdatok
        {
            public string afatetnev;
            public int afatipid;
            public double afakulcs;
            /// <summary>
            /// Multiplier taken from modosito and applied to every amount. For example, tetelalap
            /// 1000 with modosito -1 adds -1000, and a NULL modosito makes it 0, which zeroes the
            /// row's amounts.
            /// </summary>
            public int iranya;
            public Listaparams par;
            /// <summary>
            /// A value of -1 means no group has started yet. At the first row the group is taken
            /// from that row and the page header r[0] is set, so the caller must start it at -1.
            /// </summary>
            public int oldafatipid;
            public double oldafakulcs;
            public string oldafatetnev;
            public TPDFReport PDFReport;
            public string numberformat;
            /// <summary>
            /// Reset to false after every row in PDF mode, and set true right after a subtotal in
            /// detailed mode; a subtotal is printed on an id change only while it is false.
            /// </summary>
            public bool z1;
            public double oalap;
            public double oafa;
            public double obrutto;
            /// <summary>
            /// Passed to TablazatSorRajzol; it is set true after a detailed-mode subtotal and false
            /// after each detail row.
            /// </summary>
            public bool b1;
            public csvcreate csv;
            /// <summary>
            /// Grand totals are never reset in Feldolgoz, so they cover every row read.
            /// </summary>
            public double mindoalap;
            public double mindoafa;
            public double mindobrutto;
            public bool bbreak;
        }

        private sealed class AfaOsszesitoLekerdezes
        {
            public SqlDataReader re;
            public SqlCommand sqlcomm;
            public AfaOsszesitoAdatok adatok;
        }

        private sealed class AfaOsszesitoFeldolgozo
        {
            public int jx;
            public AfaOsszesitoLekerdezes lekerdezes;

            /// <summary>
            /// Rows must come ordered by afatipid, because a group ends whenever the id differs
            /// from the previous row's. The last group's subtotal is not printed here, and its
            /// totals remain in oalap, oafa and obrutto after the loop.
            /// </summary>
            internal void Feldolgoz(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs we)
            {
                int sorszam = 0;
                lekerdezes.re = lekerdezes.sqlcomm.ExecuteReader();

                while (lekerdezes.re.Read())
                {
                    lekerdezes.adatok.afatetnev = (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("afatetnev"))) ? "" : lekerdezes.re["afatetnev"].ToString();
                    lekerdezes.adatok.afatipid = (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("afatipid"))) ? 0 : Convert.ToInt32(lekerdezes.re["afatipid"]);
                    // The VAT rate is read as an integer and then stored in a double.
                    lekerdezes.adatok.afakulcs = (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("afakulcs"))) ? 0 : Convert.ToInt32(lekerdezes.re["afakulcs"]);
                    lekerdezes.adatok.iranya = (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("modosito"))) ? 0 : Convert.ToInt32(lekerdezes.re["modosito"]);

                    // output 0 draws the PDF table, and output 1 writes a CSV row; the totals
                    // below are kept in either case.
                    if (lekerdezes.adatok.par.output == 0)
                    {
                        if (lekerdezes.adatok.oldafatipid == -1)
                        {
                            lekerdezes.adatok.oldafatipid = lekerdezes.adatok.afatipid;
                            lekerdezes.adatok.oldafakulcs = lekerdezes.adatok.afakulcs;
                            lekerdezes.adatok.oldafatetnev = lekerdezes.adatok.afatetnev;
                            // Only the first group's heading goes to r[0]; later group headings
                            // are written to r[1].
                            if (lekerdezes.adatok.par.reszletes) lekerdezes.adatok.PDFReport.r[0].fejlecadat[0] = "Áfakulcs: " + string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.oldafakulcs) + " % " + lekerdezes.adatok.afatetnev + " Számlák";
                        }
                        if (lekerdezes.adatok.afatipid != lekerdezes.adatok.oldafatipid)
                        {
                            if (!lekerdezes.adatok.z1)
                            {
                                // A line first, then the subtotal row in r[1], with columns 1–3
                                // blank and columns 4–6 holding the group totals.
                                lekerdezes.adatok.PDFReport.Vonalrajzol(0, 100);

                                if (lekerdezes.adatok.par.reszletes)
                                {
                                    lekerdezes.adatok.PDFReport.r[1].adat[0] = "Áfakulcs összesen:";
                                }
                                else
                                {
                                    lekerdezes.adatok.PDFReport.r[1].adat[0] = string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.oldafakulcs) + " % " + lekerdezes.adatok.oldafatetnev + " Számlák összesen:";
                                }

                                lekerdezes.adatok.PDFReport.r[1].adat[1] = "";
                                lekerdezes.adatok.PDFReport.r[1].adat[2] = "";
                                lekerdezes.adatok.PDFReport.r[1].adat[3] = "";
                                lekerdezes.adatok.PDFReport.r[1].adat[4] = string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.oalap);
                                lekerdezes.adatok.PDFReport.r[1].adat[5] = string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.oafa);
                                lekerdezes.adatok.PDFReport.r[1].adat[6] = string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.obrutto);
                                lekerdezes.adatok.PDFReport.TablazatSorRajzol(1, lekerdezes.adatok.b1);

                                if (lekerdezes.adatok.par.reszletes)
                                {
                                    lekerdezes.adatok.b1 = true;
                                    lekerdezes.adatok.z1 = true;
                                }
                                lekerdezes.adatok.PDFReport.Soremeles(0);
                                // Group totals are cleared before the current row is added below,
                                // so the new group starts with this row's amounts.
                                lekerdezes.adatok.oalap = 0;
                                lekerdezes.adatok.oafa = 0;
                                lekerdezes.adatok.obrutto = 0;
                            }

                            // Remembers the new group so the next change can be detected and its
                            // subtotal labelled.
                            lekerdezes.adatok.oldafatipid = lekerdezes.adatok.afatipid;
                            lekerdezes.adatok.oldafakulcs = lekerdezes.adatok.afakulcs;
                            lekerdezes.adatok.oldafatetnev = lekerdezes.adatok.afatetnev;
                            if (lekerdezes.adatok.par.reszletes) lekerdezes.adatok.PDFReport.r[1].fejlecadat[0] = "Áfakulcs: " + string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.afakulcs) + " % " + lekerdezes.adatok.afatetnev + " Számlák";
                        }

                        if (lekerdezes.adatok.par.reszletes)
                        {
                            lekerdezes.adatok.PDFReport.r[1].fejlecadat[0] = "Áfakulcs: " + string.Format(lekerdezes.adatok.numberformat, lekerdezes.adatok.afakulcs) + " % " + lekerdezes.adatok.afatetnev + " Számlák";
                            lekerdezes.adatok.PDFReport.r[1].adat[0] = "";
                            // Detail row with the date in yyyy-MM-dd form. Each amount is
                            // multiplied by iranya, and a NULL column is left blank.
                            lekerdezes.adatok.PDFReport.r[1].adat[1] = lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("bizdat")) ? "" : Convert.ToDateTime(lekerdezes.re["bizdat"]).ToString("yyyy-MM-dd");
                            lekerdezes.adatok.PDFReport.r[1].adat[2] = lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("bizonylatszam")) ? "" : lekerdezes.re["bizonylatszam"].ToString();
                            lekerdezes.adatok.PDFReport.r[1].adat[3] = lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("szallito")) ? "" : lekerdezes.re["szallito"].ToString();
                            lekerdezes.adatok.PDFReport.r[1].adat[4] = lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelalap")) ? "" : string.Format(lekerdezes.adatok.numberformat, Convert.ToDouble(lekerdezes.re["tetelalap"]) * lekerdezes.adatok.iranya);
                            lekerdezes.adatok.PDFReport.r[1].adat[5] = lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelafa")) ? "" : string.Format(lekerdezes.adatok.numberformat, Convert.ToDouble(lekerdezes.re["tetelafa"]) * lekerdezes.adatok.iranya);
                            lekerdezes.adatok.PDFReport.r[1].adat[6] = lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelbrutto")) ? "" : string.Format(lekerdezes.adatok.numberformat, Convert.ToDouble(lekerdezes.re["tetelbrutto"]) * lekerdezes.adatok.iranya);

                            lekerdezes.adatok.PDFReport.TablazatSorRajzol(1, lekerdezes.adatok.b1);
                            lekerdezes.adatok.b1 = false;
                            lekerdezes.adatok.z1 = false;
                            lekerdezes.adatok.PDFReport.Soremeles(0);
                        }
                        else
                        {
                            // In summary mode no detail row is drawn, so only the per-group
                            // subtotals appear.
                            lekerdezes.adatok.z1 = false;
                        }
                    }
                    if (lekerdezes.adatok.par.output == 1)
                    {
                        // Reads afatipid and afakulcs again with the same rule as at the top of
                        // the loop.
                        lekerdezes.adatok.afatipid = (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("afatipid"))) ? 0 : Convert.ToInt32(lekerdezes.re["afatipid"]);
                        lekerdezes.adatok.afakulcs = (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("afakulcs"))) ? 0 : Convert.ToInt32(lekerdezes.re["afakulcs"]);

                        // Nine CSV cells: type id, name, rate, date, document number and supplier
                        // as text, then the three signed amounts as floats. Write(true) then emits
                        // the row.
                        lekerdezes.adatok.csv.Cellamodi(1, lekerdezes.adatok.afatipid.ToString(), csvCellState.texString);
                        lekerdezes.adatok.csv.Cellamodi(2, lekerdezes.adatok.afatetnev, csvCellState.texString);
                        lekerdezes.adatok.csv.Cellamodi(3, lekerdezes.adatok.afakulcs.ToString(), csvCellState.texString);
                        lekerdezes.adatok.csv.Cellamodi(4, lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("bizdat")) ? "" : Convert.ToDateTime(lekerdezes.re["bizdat"]).ToString("yyyy-MM-dd"), csvCellState.texString);
                        lekerdezes.adatok.csv.Cellamodi(5, lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("bizonylatszam")) ? "" : lekerdezes.re["bizonylatszam"].ToString(), csvCellState.texString);
                        lekerdezes.adatok.csv.Cellamodi(6, lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("szallito")) ? "" : lekerdezes.re["szallito"].ToString(), csvCellState.texString);
                        lekerdezes.adatok.csv.Cellamodi(7, lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelalap")) ? "" : (Convert.ToDouble(lekerdezes.re["tetelalap"]) * lekerdezes.adatok.iranya).ToString(), csvCellState.texFloat);
                        lekerdezes.adatok.csv.Cellamodi(8, lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelafa")) ? "" : (Convert.ToDouble(lekerdezes.re["tetelafa"]) * lekerdezes.adatok.iranya).ToString(), csvCellState.texFloat);
                        lekerdezes.adatok.csv.Cellamodi(9, lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelbrutto")) ? "" : (Convert.ToDouble(lekerdezes.re["tetelbrutto"]) * lekerdezes.adatok.iranya).ToString(), csvCellState.texFloat);
                        lekerdezes.adatok.csv.Write(true);
                    }
                    // Group totals add each row's signed amounts, with a NULL amount counted as 0.
                    lekerdezes.adatok.oalap = lekerdezes.adatok.oalap + (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelalap")) ? 0 : Convert.ToDouble(lekerdezes.re["tetelalap"])) * lekerdezes.adatok.iranya;
                    lekerdezes.adatok.oafa = lekerdezes.adatok.oafa + (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelafa")) ? 0 : Convert.ToDouble(lekerdezes.re["tetelafa"])) * lekerdezes.adatok.iranya;
                    lekerdezes.adatok.obrutto = lekerdezes.adatok.obrutto + (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelbrutto")) ? 0 : Convert.ToDouble(lekerdezes.re["tetelbrutto"])) * lekerdezes.adatok.iranya;

                    lekerdezes.adatok.mindoalap = lekerdezes.adatok.mindoalap + (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelalap")) ? 0 : Convert.ToDouble(lekerdezes.re["tetelalap"])) * lekerdezes.adatok.iranya;
                    lekerdezes.adatok.mindoafa = lekerdezes.adatok.mindoafa + (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelafa")) ? 0 : Convert.ToDouble(lekerdezes.re["tetelafa"])) * lekerdezes.adatok.iranya;
                    lekerdezes.adatok.mindobrutto = lekerdezes.adatok.mindobrutto + (lekerdezes.re.IsDBNull(lekerdezes.re.GetOrdinal("tetelbrutto")) ? 0 : Convert.ToDouble(lekerdezes.re["tetelbrutto"])) * lekerdezes.adatok.iranya;

                    sorszam++;
                    // Same cancellation handling as the label run: bbreak is set and the loop
                    // ends, leaving the partial totals as they are.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32((100 * sorszam / jx)), "{0}/{1} Cikk", new object[] { sorszam, jx }))
                    {
                        lekerdezes.adatok.bbreak = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// State for a list run: report or CSV output, number formats for PDF and for Excel, the
        /// cancellation flag, and szulo, the owning torzsadatok.
        /// </summary>
        private sealed class ListaAdatok
        {
            public double ert;
            public int pid;
            public Listaparams par;
            public TPDFReport PDFReport;
            public string numberformat;
            public bool b1;
            public csvcreate csv;
            public string numberformat_excel;
            public bool bbreak;
            public torzsadatok szulo;
        }

        /// <summary>
        /// Holds two commands, each with its own reader (re, re_t), along with a row counter and
        /// the list state.
        /// </summary>
        private sealed class ListaLekerdezes
        {
            public SqlDataReader re;
            public SqlCommand sqlcomm;
            public int sorszam;
            public SqlCommand sqlcommt;
            public SqlDataReader re_t;
            public ListaAdatok adatok;
        }

        private sealed partial class ListaFeldolgozo
        {
            /// <summary>
            /// Expected number of rows for the progress percentage.
            /// </summary>
            public int jx;
            public ListaLekerdezes lekerdezes;
        }
    }
}
