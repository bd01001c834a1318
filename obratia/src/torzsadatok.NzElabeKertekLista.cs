/*
 * Builds three stock lists, each either as a PDF report (par.output 0) or as a CSV file
 * (par.output 1): Nzlista reads rows through a plain SqlConnection, while Elabelista and
 * Kerteklista run SQL text from ElabeListasqlosszeallit and KertekListasqlosszeallit through the
 * Entity Framework context. Each list method follows the same order: fill the PDF page header or
 * CSV header, run the query, loop over the rows inside a progress dialog, draw a closing total
 * row, then save. The row template PDFReport.r[1] is created in both modes because its adat cells
 * also serve as the formatting buffer that the CSV writer copies from. The formats used for
 * numbers and dates are the constants at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using obratiacommon;
using System.Windows;
using obratia.ProgressDialog;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;

namespace obratia
{
    public partial class torzsadatok
    {
        #region Nyilvantartott cikkek lista
        /// <summary>
        /// Produces the list from NzListasqlosszeallit, optionally preceded by a detailed section
        /// from NzListasqlosszeallit_reszletes, and returns false if any exception reaches the
        /// catch at the end.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean Nzlista(ref Listaparams parx)
        {
            string sqlcomstr;
            int kruserid;
            Boolean ret;
            TPDFReport PDFReport;
            csvcreate csv;
            short fejlineszam = 1;

            // The catch below takes every exception and turns it into a false return, so the
            // caller gets no message and no exception details.
            try
            {
                // Summary groups keyed by nev; each row either adds to an existing group or opens
                // a new one (see the grouping step in the row loop).
                List<TOsszesen> cs = new List<TOsszesen>();
                bool b12;
                double vp;
                double ert;
                double ossz;
                bool b1;
                double obrutto;
                double odevbrutto;
                double oengi;
                // With a culture that groups with commas and uses a point for decimals, 1234.5 is
                // shown as "1,234.50", -3 as "-3.00", and 0 as an empty string because the third
                // format section is just "#".
                string numberformat = AngolSzamformatum;
                // From here on the method reads and writes the local par; pdffilename is assigned
                // on this local.
                Listaparams par = parx;
                String altparxml;
                Boolean bbreak = false;

                // This Entity Framework context uses ConnString and serves only the
                // alternate-parameter XML and the page-header fill; the row queries below use
                // prgvar.ConnectionString instead.
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                ret = true;
                // The XML returned here is passed unchanged to pdflistafejlecekkitolt.
                altparxml = GetAltparxml(_wkdc);

                // The report object is created even for CSV output, because the rows are first
                // formatted into PDFReport.r[1].adat and then copied to the CSV cells from there.
                PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                obrutto = 0; odevbrutto = 0; oengi = 0;
                // Font size for the detailed section: pdfoldaltip 0 gives 8, any other value gives
                // 9, and the value stays 0 when the output is not PDF.
                var oldaltip = 0;
                if (par.output == 0)
                {
                    // The page header is filled before the file name is read from PDFReport.fname
                    // on the next line.
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, altparxml);


                    par.pdffilename = PDFReport.fname;
                    if (par.pdfoldaltip == 0)
                    {
                        oldaltip = 8;
                    }
                    else
                    {
                        oldaltip = 9;
                    }
                    // Main table layout: seven columns; alignment code 2 is set on the quantity
                    // and value columns (2, 3, 5 and 6), and the text columns keep their default
                    // alignment.
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 7;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Jelenlegi n.k.";
                    PDFReport.r[1].szelesseg[0] = 20;
                    PDFReport.r[1].fejlecadat[1] = "";
                    PDFReport.r[1].szelesseg[1] = 10;
                    PDFReport.r[1].fejlecadat[2] = "Mennyiség";
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].szelesseg[2] = 15;
                    PDFReport.r[1].fejlecadat[3] = "Nyilv. nettó ért.";
                    PDFReport.r[1].szelesseg[3] = 15;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = "ÁFA";
                    PDFReport.r[1].szelesseg[4] = 5;
                    PDFReport.r[1].fejlecadat[5] = "Nyilv. bruttó ért.";
                    PDFReport.r[1].szelesseg[5] = 15;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].fejlecadat[6] = "";
                    PDFReport.r[1].szelesseg[6] = 5;
                    PDFReport.r[1].igazitas[6] = 2;

                }
                // The CSV writer is created in both modes, and its list code comes from
                // par.listakod.
                csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    // In CSV mode the CSV file name goes into the same pdffilename field, so the
                    // caller finds the produced file under one field whichever output was chosen.
                    par.pdffilename = csv.filename;
                    csv.Write(true);
                }

                // b1 is true only while the first row of a table is being drawn; it is passed to
                // TablazatSorRajzol and cleared after that row.
                b1 = true;
                ert = 0;
                // The connection is disposed at the end of the using block, even when an exception
                // leaves it.
                using (var sconn = new SqlConnection(prgvar.ConnectionString))
                {
                    sconn.Open();
                    String sch;
                    // The detailed section uses its own row template r[2] with six columns whose
                    // widths add up to 100. It is drawn into the report and no CSV cells are
                    // written for it.
                    if (par.reszletes)
                    {
                        PDFReport.r[2].fontsize = oldaltip;
                        PDFReport.r[2].fontstyle = 0;
                        PDFReport.r[2].oszlopokszama = 6;
                        PDFReport.r[2].balmargo = 0;
                        PDFReport.r[2].tablaszelesseg = 100;
                        PDFReport.r[2].fejlecadat[0] = "Hely";
                        PDFReport.r[2].szelesseg[0] = 10;
                        PDFReport.r[2].fejlecadat[1] = "Jelenlegi n.k.";
                        PDFReport.r[2].szelesseg[1] = 10;
                        PDFReport.r[2].fejlecadat[2] = "Megnevezés";
                        PDFReport.r[2].szelesseg[2] = 40;
                        PDFReport.r[2].fejlecadat[3] = "Nyilv. nett. ért.";
                        PDFReport.r[2].szelesseg[3] = 15;
                        PDFReport.r[2].igazitas[3] = 2;
                        PDFReport.r[2].fejlecadat[4] = "Beszerzési n.k.";
                        PDFReport.r[2].szelesseg[4] = 10;
                        PDFReport.r[2].fejlecadat[5] = "Mennyiség";
                        PDFReport.r[2].szelesseg[5] = 15;
                        PDFReport.r[2].igazitas[5] = 2;
                        b1 = true;
                        // The detailed query takes the same two parameters as the main query
                        // further down: @datum and @userid.
                        sch = NzListasqlosszeallit_reszletes(par);
                        SqlCommand sqlcomm1 = new SqlCommand(sch, sconn);
                        sqlcomm1.Parameters.Add("@datum", System.Data.SqlDbType.DateTime);
                        // Formatting with FormatDateTime and parsing back drops the time of day,
                        // so a value at 14:30 on some day is sent as midnight of that same day.
                        sqlcomm1.Parameters["@datum"].Value = Convert.ToDateTime(par.datumtol.ToString(FormatDateTime));
                        sqlcomm1.Parameters.Add("@userid", System.Data.SqlDbType.Int);
                        sqlcomm1.Parameters["@userid"].Value = par.kruserid;
                        // Column mapping for the detail rows: polc→0, cikknev→1, cikknev1→2,
                        // ertek→3 (number format), verzio→4, mennyi→5 (number format). NULL text
                        // becomes "", and a NULL number becomes 0, which the number format then
                        // shows as an empty cell.
                        var re1 = sqlcomm1.ExecuteReader();
                        if (re1.HasRows)
                        {
                            while (re1.Read())
                            {
                                PDFReport.r[2].adat[0] = re1.IsDBNull(re1.GetOrdinal("polc")) ? "" : re1["polc"].ToString();
                                PDFReport.r[2].adat[1] = re1.IsDBNull(re1.GetOrdinal("cikknev")) ? "" : re1["cikknev"].ToString();
                                PDFReport.r[2].adat[2] = re1.IsDBNull(re1.GetOrdinal("cikknev1")) ? "" : re1["cikknev1"].ToString();
                                var vn = re1.IsDBNull(re1.GetOrdinal("ertek")) ? 0 : Convert.ToDouble(re1["ertek"]);
                                PDFReport.r[2].adat[3] = String.Format(numberformat, vn);
                                PDFReport.r[2].adat[4] = re1.IsDBNull(re1.GetOrdinal("verzio")) ? "" : re1["verzio"].ToString();
                                ert = re1.IsDBNull(re1.GetOrdinal("mennyi")) ? 0 : Convert.ToDouble(re1["mennyi"]);
                                PDFReport.r[2].adat[5] = String.Format(numberformat, ert);
                                PDFReport.TablazatSorRajzol(2, b1);
                                b1 = false;
                            }
                            // The separator line and the five-line gap are added only when the
                            // detail query returned at least one row.
                            PDFReport.Vonalrajzol(0, 100);
                            PDFReport.Soremeles(5);
                        }
                        // The detail reader is closed before the next command runs on the same
                        // connection, because a connection without multiple active result sets
                        // allows only one open reader at a time.
                        re1.Close();
                    }
                    //=======================
                    sch = NzListasqlosszeallit(par);

                    SqlCommand sqlcomm = new SqlCommand(sch, sconn);
                    sqlcomm.Parameters.Add("@datum", System.Data.SqlDbType.DateTime);
                    sqlcomm.Parameters["@datum"].Value = Convert.ToDateTime(par.datumtol.ToString(FormatDateTime));
                    sqlcomm.Parameters.Add("@userid", System.Data.SqlDbType.Int);
                    sqlcomm.Parameters["@userid"].Value = par.kruserid;
                    // This first execution is used only to count rows: dt.Load reads the reader to
                    // its end. The command is then executed a second time to get a fresh reader
                    // for the report loop.
                    var re = sqlcomm.ExecuteReader();
                    b1 = true;
                    if (re.HasRows)
                    {
                        int jx = 0;
                        using (DataTable dt = new DataTable())
                        {
                            dt.Load(re);

                            jx = dt.Rows.Count;
                        }
                        re = sqlcomm.ExecuteReader();
                        {
                            // The row loop runs inside a progress dialog owned by the main window.
                            // The three settings flags match the named ones used in the other
                            // lists: show time remaining, show a cancel button, not indeterminate.
                            var result = obratia.ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista készül", (bw, we) =>
                            {
                                while (re.Read())
                                {
                                    // ert is reused for several fields in turn: first nyiker
                                    // (column 3), then afakulcs (column 4), then nyibrutto (column
                                    // 5), then nyilras (column 6). Each value is formatted into
                                    // its cell before ert is overwritten.
                                    ert = re.IsDBNull(re.GetOrdinal("nyiker")) ? 0 : Convert.ToDouble(re["nyiker"]);
                                    PDFReport.r[1].adat[0] = re.IsDBNull(re.GetOrdinal("polc")) ? "" : re["polc"].ToString();
                                    PDFReport.r[1].adat[1] = re.IsDBNull(re.GetOrdinal("cikknev")) ? "" : re["cikknev"].ToString();
                                    PDFReport.r[1].adat[2] = re.IsDBNull(re.GetOrdinal("mennyi")) ? "" : re["mennyi"].ToString();
                                    PDFReport.r[1].adat[3] = String.Format(numberformat, ert);
                                    ert = re.IsDBNull(re.GetOrdinal("afakulcs")) ? 0 : Convert.ToDouble(re["afakulcs"]);
                                    // F0 prints the VAT rate without decimals, so 27.0 becomes
                                    // "27". That text is also used to build the group key further
                                    // down.
                                    PDFReport.r[1].adat[4] = String.Format("{0:F0}", ert);
                                    // obrutto adds up mennyi, the quantity column. This sum is the
                                    // only value printed in the closing total row.
                                    obrutto += re.IsDBNull(re.GetOrdinal("mennyi")) ? 0 : Convert.ToDouble(re["mennyi"]);
                                    ert = re.IsDBNull(re.GetOrdinal("nyibrutto")) ? 0 : Convert.ToDouble(re["nyibrutto"]);
                                    PDFReport.r[1].adat[5] = String.Format(numberformat, ert);
                                    // odevbrutto collects the nyibrutto values and oengi the
                                    // nyilras values.
                                    odevbrutto = odevbrutto + ert;
                                    ert = re.IsDBNull(re.GetOrdinal("nyilras")) ? 0 : Convert.ToDouble(re["nyilras"]);
                                    // Column 6 uses the full number format only when
                                    // App.ugyfelgyariszam is 17. Otherwise it is printed without
                                    // decimals, so 12.4 becomes "12".
                                    PDFReport.r[1].adat[6] = String.Format(App.ugyfelgyariszam == 17 ? numberformat : "{0:F0}", ert);
                                    oengi = oengi + ert;
                                    if (par.output == 0)
                                    {
                                        // A false return from TablazatSorRajzol ends the row loop
                                        // early; rows after that point are neither drawn nor added
                                        // to the totals.
                                        if (!PDFReport.TablazatSorRajzol(1, b1)) { break; }
                                    }

                                    b1 = false;
                                    // The CSV cells are copied from the already formatted PDF
                                    // cells. The CSV therefore has the same thousands separators,
                                    // and zero values appear as empty cells there too.
                                    if (par.output == 1)
                                    {
                                        csv.Cellamodi(0, PDFReport.r[1].adat[0], csvCellState.texString);
                                        csv.Cellamodi(1, PDFReport.r[1].adat[1], csvCellState.texString);
                                        csv.Cellamodi(2, PDFReport.r[1].adat[2], csvCellState.texString);
                                        csv.Cellamodi(3, PDFReport.r[1].adat[3], csvCellState.texString);
                                        csv.Cellamodi(4, PDFReport.r[1].adat[4], csvCellState.texString);
                                        csv.Cellamodi(5, PDFReport.r[1].adat[5], csvCellState.texString);
                                        csv.Cellamodi(6, PDFReport.r[1].adat[6], csvCellState.texString);
                                        fejlineszam++;
                                        csv.Write();
                                    }
                                    // Grouping: the key is "A" followed by the VAT text. A group
                                    // whose nev equals par.zsebeloutext takes precedence when it
                                    // is met first in the list. For example, rows with VAT 27, 5,
                                    // 27 (and no group named zsebeloutext) give "A27" with q=2 and
                                    // "A5" with q=1.
                                    if (cs.Count == 0)
                                    {
                                        cs.Add(new TOsszesen());
                                        cs[0].q = 1;
                                        cs[0].nev = "A" + PDFReport.r[1].adat[4];
                                        cs[0].afa = re.IsDBNull(re.GetOrdinal("afakulcs")) ? 0 : Convert.ToDouble(re["afakulcs"]);
                                        cs[0].nyiker = re.IsDBNull(re.GetOrdinal("nyilras")) ? 0 : Convert.ToDouble(re["nyilras"]);
                                        cs[0].verzio = re.IsDBNull(re.GetOrdinal("mennyi")) ? 0 : Convert.ToDouble(re["mennyi"]);
                                        cs[0].polc = re.IsDBNull(re.GetOrdinal("polc")) ? 0 : Convert.ToDouble(re["mennyi"]);
                                        cs[0].ossz = re.IsDBNull(re.GetOrdinal("ertek")) ? 0 : Convert.ToDouble(re["ertek"]);
                                    }
                                    else
                                    {
                                        // b12 stays true only if no existing group matched. In
                                        // that case a new group is appended after the loop.
                                        b12 = true;
                                        for (int x = 0; x <= cs.Count - 1; x++)
                                        {
                                            if (cs[x].nev == par.zsebeloutext)
                                            {
                                                cs[x].q = cs[x].q + 1;
                                                cs[x].ossz = cs[x].ossz + (re.IsDBNull(re.GetOrdinal("ertek")) ? 0 : Convert.ToDouble(re["ertek"]));
                                                cs[x].nyiker = cs[x].nyiker + (re.IsDBNull(re.GetOrdinal("nyilras")) ? 0 : Convert.ToDouble(re["nyilras"]));
                                                cs[x].verzio = cs[x].verzio + (re.IsDBNull(re.GetOrdinal("mennyi")) ? 0 : Convert.ToDouble(re["mennyi"]));
                                                cs[x].polc = cs[x].polc + (re.IsDBNull(re.GetOrdinal("polc")) ? 0 : Convert.ToDouble(re["mennyi"]));
                                                b12 = false;
                                                break;
                                            }
                                            else if (cs[x].nev == "A" + PDFReport.r[1].adat[4])
                                            {
                                                cs[x].q = cs[x].q + 1;
                                                cs[x].afa = re.IsDBNull(re.GetOrdinal("afakulcs")) ? 0 : Convert.ToDouble(re["afakulcs"]);
                                                cs[x].nyiker = cs[x].nyiker + (re.IsDBNull(re.GetOrdinal("nyilras")) ? 0 : Convert.ToDouble(re["nyilras"]));
                                                cs[x].verzio = cs[x].verzio + (re.IsDBNull(re.GetOrdinal("mennyi")) ? 0 : Convert.ToDouble(re["mennyi"]));
                                                cs[x].polc = cs[x].polc + (re.IsDBNull(re.GetOrdinal("polc")) ? 0 : Convert.ToDouble(re["mennyi"]));
                                                cs[x].ossz = cs[x].ossz + (re.IsDBNull(re.GetOrdinal("ertek")) ? 0 : Convert.ToDouble(re["ertek"]));
                                                b12 = false;
                                                break;
                                            }
                                        }
                                        if (b12)
                                        {
                                            cs.Add(new TOsszesen());
                                            cs[cs.Count - 1].q = 1;
                                            cs[cs.Count - 1].nev = "A" + PDFReport.r[1].adat[4];
                                            cs[cs.Count - 1].nyiker = re.IsDBNull(re.GetOrdinal("nyilras")) ? 0 : Convert.ToDouble(re["nyilras"]);
                                            cs[cs.Count - 1].verzio = re.IsDBNull(re.GetOrdinal("mennyi")) ? 0 : Convert.ToDouble(re["mennyi"]);
                                            cs[cs.Count - 1].polc = re.IsDBNull(re.GetOrdinal("polc")) ? 0 : Convert.ToDouble(re["mennyi"]);
                                            cs[cs.Count - 1].ossz = re.IsDBNull(re.GetOrdinal("ertek")) ? 0 : Convert.ToDouble(re["ertek"]);
                                        }
                                    }
                                }
                            },
                                new ProgressDialogSettings(true, true, false));

                        }
                    }
                    sconn.Close();
                }
                // The closing PDF row is printed in font style 2. Only column 2 is filled, with
                // the quantity sum obrutto; for example, quantities 3, 4 and 5 give "12.00".
                if (par.output == 0)
                {
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].adat[0] = "";
                    PDFReport.r[1].adat[1] = "";
                    PDFReport.r[1].adat[2] = String.Format(AngolSzamformatum, obrutto);
                    PDFReport.r[1].adat[3] = "";
                    PDFReport.r[1].adat[4] = "";
                    PDFReport.r[1].adat[5] = "";
                    PDFReport.r[1].adat[6] = "";
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Soremeles(1);
                    PDFReport.Vonalrajzol(0, 100);
                    // Veglegesit is called before pdfSave, and kellsave is set to true just before
                    // saving. The one-byte array is passed by reference to pdfSave.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bajt = new byte[1];
                    PDFReport.pdfSave(ref bajt);
                }
                if (par.output == 1)
                {
                    // The CSV file is written only at the end, after every row has been added.
                    csv.Save();
                }
                // ret is set to true once and bbreak is never changed, so any run that does not
                // reach the catch returns true.
                return ret && !bbreak;
            }
            catch
            {
                return false;
            }
        }
        #endregion Nyilvantartott cikkek lista

        #region Eladható cikkek lista
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ElabeListasqlosszeallit(Listaparams par, bool elabe = false)
        {
            string strg;
            strg = "";
            strg = strg + "select cikk.cikkid, webkalmar_teszt.dbo.polcadat.polc, cikk.vonalkod, cikk.cikknev, ";
            strg = strg + "case when @incollshowbrutto = 1 then cikk.afa else cast(0 as int) end as afa, ";

            // With kivcikk set, nyiker is the latest historyadat nyilras whose create_time is at
            // or before @datumtol, times pcikk.mennyi, or 0 if no such history row exists. For
            // example, history values 100 then 120, both before @datumtol, with mennyi 3 give 120
            // × 3 = 360.
            if (par.kivcikk) strg = strg + "ISNULL((SELECT TOP 1 t.nyilras FROM webkalmar_teszt.dbo.historyadat t WHERE t.cikkid = pcikk.cikkid AND t.create_time <= @datumtol ORDER BY t.create_time DESC), 0) * pcikk.mennyi as nyiker, ";
            // With cikkcsopid set, nyiker uses the item's current nyilras times hely.mennyi. When
            // both flags are set, the select list gets two columns named nyiker; when neither is
            // set, it gets none.
            if (par.cikkcsopid != 0) strg = strg + "cikk.nyilras * hely.mennyi as nyiker, ";
            // Left outer joins keep items that have no location, shelf or warehouse row; their
            // columns come back as NULL.
            strg = strg + "hely.mennyi as mennyi from webkalmar_teszt.dbo.cikk ";
            strg = strg + "left outer join webkalmar_teszt.dbo.hely on webkalmar_teszt.dbo.cikk.cikkid = hely.cikkid ";
            if (par.kivcikk) strg = strg + "left outer join webkalmar_teszt.dbo.pcikk on webkalmar_teszt.dbo.cikk.cikkid = pcikk.cikkid ";
            strg = strg + "left outer join webkalmar_teszt.dbo.polcadat on cikk.polcadatid = webkalmar_teszt.dbo.polcadat.polcadatid ";
            strg = strg + "left outer join webkalmar_teszt.dbo.raktar on webkalmar_teszt.dbo.polcadat.raktarkod = webkalmar_teszt.dbo.raktar.raktarkod ";
            // Items with tiltott 2 or above are left out. An item passes the warehouse test if its
            // warehouse has forgalomba = 0, if it has no warehouse code at all, or if
            // @incollselectchecker0 is 1, which switches the test off.
            strg = strg + "WHERE cikk.tiltott < 2 ";
            strg = strg + "and (webkalmar_teszt.dbo.raktar.forgalomba = 0 or webkalmar_teszt.dbo.polcadat.raktarkod is null or @incollselectchecker0 = 1)";
            // Only items whose tnyilvant code is in the chosen prgvar array and whose afa is not 0
            // are listed. The array is turned into the IN list text by
            // strproc.ConvertIntArrayToString.
            strg = strg + " and cikk.tnyilvant in(" + strproc.ConvertIntArrayToString(elabe ? prgvar.keszletertekbizonylatokbesorolasa_elabe : prgvar.keszletertekbizonylatokbesorolasa) + ") and cikk.afa <> 0 ";

            if (par.kivcikk)
            {
                // The prglist test does not refer to the item, so it keeps either every row or
                // none: rows appear only if the current user has a prglist entry with this list
                // code. The second test keeps only items that have a pcikk row with a nonzero
                // quantity.
                strg = strg + "AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.prglist WHERE webkalmar_teszt.dbo.prglist.listakod = " + par.listakod.ToString() + " AND webkalmar_teszt.dbo.prglist.userid = " + prgvar.Aktuseradat.kruserid.ToString() + ")";
                strg = strg + " AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.pcikk WHERE webkalmar_teszt.dbo.pcikk.cikkid = cikk.cikkid and pcikk.mennyi!=0) ";
            }
            if (par.cikkcsopid != 0)
            {
                // Both tests match prglist on the item's polcadatid. The second one also requires
                // listakod = cikkcsopid, so it is the stricter of the two.
                strg = strg + "AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.prglist as prglist1 WHERE prglist1.polcadatid = cikk.polcadatid) ";
                strg = strg + "AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.prglist WHERE webkalmar_teszt.dbo.prglist.polcadatid = webkalmar_teszt.dbo.cikk.polcadatid and webkalmar_teszt.dbo.prglist.listakod = " + par.cikkcsopid.ToString() + ")";
            }
            // Rows are sorted by shelf, then item name, which is the order the list methods print
            // them in.
            strg = strg + " ORDER BY webkalmar_teszt.dbo.polcadat.polc, cikk.cikknev";

            return strg;
        }
        /// <summary>
        /// Builds the sellable-value list. The query rows are loaded into memory first. For each
        /// item a gross or net selling value is then looked up, depending on hestet, and multiplied
        /// by the quantity. That value is printed, summed into total and grouped in cs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean Elabelista(ref Listaparams parx)
        {
            string sqlcomstr;
            int kruserid;
            Boolean ret;
            TPDFReport PDFReport;
            csvcreate csv;
            String altparxml;

            int fejlineszam = 1;
            try
            {
                List<TOsszesen> cs = new List<TOsszesen>();
                bool b12;
                double vp;
                double ert;
                double total;
                double ossz;
                bool b1;
                double obrutto;
                double odevbrutto;
                double oengi;
                string numberformat = AngolSzamformatum;
                string numberformat_excel = AngolSzamformatum_excel;
                Listaparams par = parx;
                Boolean bbreak = false;
                int jx;
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                ret = true;
                altparxml = GetAltparxml(_wkdc);

                PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // PDF table layout: five columns with widths 15+40+10+8+27 = 100. Column 3 has a
                // blank header and carries the unit text adat31; column 4 carries the value.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, altparxml);

                    par.pdffilename = PDFReport.fname;
                    var oldaltip = 0;
                    if (par.pdfoldaltip == 0)
                    {
                        // The font size is set directly on r[1]: 8 for pdfoldaltip 0, otherwise 9.
                        PDFReport.r[1].fontsize = 8;
                        oldaltip = 8;
                    }
                    else
                    {
                        PDFReport.r[1].fontsize = 9;
                        oldaltip = 9;
                    }
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 5;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Hely";
                    PDFReport.r[1].szelesseg[0] = 15;
                    PDFReport.r[1].fejlecadat[1] = "Cikknév";
                    PDFReport.r[1].szelesseg[1] = 40;
                    PDFReport.r[1].fejlecadat[2] = "Mennyiség";
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].fejlecadat[3] = "";
                    PDFReport.r[1].szelesseg[3] = 8;
                    PDFReport.r[1].fejlecadat[4] = "Eladott bruttó érték";
                    PDFReport.r[1].szelesseg[4] = 27;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].fejlecadat[5] = "";
                    PDFReport.r[1].szelesseg[5] = 0;
                    PDFReport.r[1].igazitas[5] = 2;
                }
                csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    // ols++ is a post-increment, so the five header cells land at indices 0 to 4,
                    // matching the data cells written for each row. Write(true) then emits the
                    // header line.
                    short ols = 0;
                    csv.Cellamodi(ols++, "Hely", csvCellState.texString);
                    csv.Cellamodi(ols++, "Cikknév", csvCellState.texString);
                    csv.Cellamodi(ols++, "Mennyiség", csvCellState.texString);
                    csv.Cellamodi(ols++, "Mennyegység", csvCellState.texString);
                    csv.Cellamodi(ols++, "Eladott bruttó érték", csvCellState.texString);
                    csv.Write(true);
                }

                b1 = true;
                ert = 0;
                // Passing true makes the builder use the keszletertekbizonylatokbesorolasa_elabe
                // set of allowed tnyilvant codes.
                string sqlstr = ElabeListasqlosszeallit(par, true);
                // The query runs against the context created above, with @datumtol and @datumig as
                // named parameters. It executes when the ObservableCollection constructor
                // enumerates it, so every row is in memory before the progress dialog opens.
                var queryResult = _wkdc.Database.SqlQuery<elabe>(sqlstr, new SqlParameter("@datumtol", par.datumtol), new SqlParameter("@datumig", par.datumig));
                var observable = new ObservableCollection<elabe>(queryResult);
                jx = observable.Count();
                double totalduration = 0;
                total = 0;

                var ret1 = obratia.ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista készül", (bw, we) =>
                {
                    // A second context is used for the per-item price lookups inside the dialog.
                    // Its connection string is replaced on every item, before that item's lookup
                    // runs.
                    var _webkalmarEntities = new webkalmarEntities(ConnString);
                    #region Make Report
                    foreach (var de in observable)
                    {
                        DateTime sdsi = DateTime.Now;
                        PDFReport.r[1].adat[0] = de.polc;
                        PDFReport.r[1].adat[1] = de.cikknev;
                        PDFReport.r[1].adat[2] = de.mennyi1.ToString();
                        // The unit goes into adat31 rather than an adat cell. It is printed in the
                        // unlabelled PDF column and written as CSV column 3.
                        PDFReport.r[1].adat31 = de.mennyegys;
                        // globnetto is false for every item, so the @bnetto and @netto values sent
                        // below are always false or 0.
                        var globonyil = -1;
                        var globnetto = false;

                        // prgvar.ConnectionString is used when it has text; otherwise the method
                        // falls back to ConnString.
                        if (prgvar.ConnectionString == null || string.IsNullOrEmpty(prgvar.ConnectionString))
                        {
                            _webkalmarEntities.Database.Connection.ConnectionString = ConnString;
                        }
                        else
                        {
                            _webkalmarEntities.Database.Connection.ConnectionString = prgvar.ConnectionString;
                        }

                        // Value by hestet: 3 calls a stored procedure, 1 reads a tartalek price,
                        // and 2 (only together with tnyilvant -2) reads a price through the
                        // item-list links. Any other combination leaves de.ertek as it came from
                        // the query result.
                        if (de.hestet == 3)
                        {
                            // EXEC with a variable runs the procedure whose name the @procnev
                            // parameter holds. The other five parameters are passed by position,
                            // with fixed values except the item id.
                            var pnev = new SqlParameter("@procnev", SqlDbType.NVarChar, 50);
                            pnev.Value = "dbo.cikkvasarlasinaykalkulacio";
                            var pcikkid = new SqlParameter("@icikkid", SqlDbType.Int);
                            pcikkid.Value = de.cikkid;
                            var pstbizverz = new SqlParameter("@strbizonylatverzio", SqlDbType.NVarChar, 255);
                            pstbizverz.Value = "NAM-NAG1-WWW-0-TRIMON-....---...........-LAV015.....-";
                            var pnetto = new SqlParameter("@bnetto", SqlDbType.Int);
                            pnetto.Value = globnetto;
                            var ptartbid = new SqlParameter("@tartbid", SqlDbType.Int);
                            ptartbid.Value = 8;
                            var pduezesido = new SqlParameter("@iduezesido", SqlDbType.Int);
                            pduezesido.Value = 60;
                            var QuerryResultt = _webkalmarEntities.Database.SqlQuery<double>("EXEC @procnev @icikkid, @strbizonylatverzio, @bnetto, @tartbid, @iduezesido", pnev, pcikkid, pstbizverz, pnetto, ptartbid, pduezesido);
                            var Resultt = QuerryResultt.ToList();
                            var mennn = de.mennyi1;
                            // FirstOrDefault gives 0 when the procedure returns no row, so the
                            // value becomes 0. Otherwise the first returned price is multiplied by
                            // the quantity; for example, 250 × 4 = 1000.
                            var tnnn = Resultt.FirstOrDefault();
                            var tnny = tnnn * mennn;
                            de.ertek = tnny;
                        }
                        else if (de.hestet == 1)
                        {
                            // The price is the tartery of the item's tartalek row with tartbid 8,
                            // tiltott < 2 and szazalekmutato 1. When cnetto = 1 and @netto = 0, it
                            // is grossed up by the VAT rate found through cnafa; for example, 1000
                            // at 27 becomes 1000 × 1.27 = 1270.
                            var queryResult1 = _webkalmarEntities.Database.SqlQuery<double>("                                                                                                                                                         " +
                                                                                            "select(SELECT case when cnetto = 1 and @netto = 0 then(select tartery from tartalek where cikkid = cikk.cikkid and - 1 in (-1) and tartbid = 8 and tiltott < 2 and szazalekmutato = 1) * (1 + (cast((select afa from afakulcs where kod = cnafa) as float) / 100)) else (select tartery from tartalek where cikkid = cikk.cikkid and - 1 in (-1) and tartbid = 8 and tiltott < 2 and szazalekmutato = 1) end) as de from cikk where cikkid = @cikkid", new SqlParameter("@cikkid", de.cikkid), new SqlParameter("@netto", globnetto ? 1 : 0));
                            var result1 = queryResult1.ToList();
                            var vehettertek1 = result1.FirstOrDefault();
                            // The looked-up unit price times the quantity mennyi1 becomes the row
                            // value; a missing result counts as 0.
                            de.ertek = vehettertek1 * de.mennyi1;
                        }
                        else if (de.hestet == 2 && de.tnyilvant == -2)
                        {
                            // The price is taken from tartalek rows of items linked through
                            // cikkekjegyzekei (cj.cok is this item) and hely. Only linked
                            // locations with positive quantity and tiltott 0 count. The same
                            // gross-up rule as above applies.
                            var queryResult12 = _webkalmarEntities.Database.SqlQuery<double>("SELECT case when cnetto = 1 and @netto = 0 then(SELECT c.tartery FROM cikkekjegyzekei as cj left join hely as h on cj.cji = h.cikkjegyzeki inner join tartalek as c on h.cikkid = c.cikkid where cj.cok = cikk.cikkid and h.cikkjegyzeki != 0 and - 1 in(-1) and c.tartbid = 8 and c.tiltott < 2 and c.szazalekmutato = 1 and h.mennyi > 0 and h.tiltott= 0 group by cj.cikkkod, c.tartery)* (1 + (cast((select afa from afakulcs where kod = cnafa) as float) / 100)) else (SELECT c.tartery FROM cikkekjegyzekei as cj left join hely as h on cj.cji = h.cikkjegyzeki inner join tartalek as c on h.cikkid = c.cikkid where cj.cok = cikk.cikkid and h.cikkjegyzeki != 0 and - 1 in(-1) and c.tartbid = 8 and c.tiltott < 2 and c.szazalekmutato = 1 and h.mennyi > 0 and h.tiltott= 0 group by cj.cikkkod, c.tartery) end as de from cikk where cikkid = @cikkid", new SqlParameter("@cikkid", de.cikkid), new SqlParameter("@netto", globnetto ? 1 : 0));
                            var result12 = queryResult12.ToList();
                            if (result12 != null)
                            {
                                // An empty result falls back to the item's own tartalek row with
                                // tartbid 6. If that row is missing as well, FirstOrDefault makes
                                // the value 0.
                                if (result12.Count == 0)
                                {
                                    var queryResult13 = _webkalmarEntities.Database.SqlQuery<double>("SELECT tartery  from tartalek  where cikkid = @cikkid and tartbid = 6", new SqlParameter("@cikkid", de.cikkid));
                                    var result13 = queryResult13.ToList();
                                    var vehettertek12 = result13.FirstOrDefault();
                                    de.ertek = vehettertek12 * de.mennyi1;
                                }
                                else
                                {
                                    var vehettertek12 = result12.FirstOrDefault();
                                    de.ertek = vehettertek12 * de.mennyi1;
                                }
                            }
                            else
                            {

                                var queryResult13 = _webkalmarEntities.Database.SqlQuery<double>("SELECT tartery  from tartalek  where cikkid = @cikkid and tartbid = 6", new SqlParameter("@cikkid", de.cikkid));
                                var result13 = queryResult13.ToList();
                                var vehettertek12 = result13.FirstOrDefault();
                                de.ertek = vehettertek12 * de.mennyi1;
                            }
                        }

                        // The value is formatted into column 4 and added to the running total,
                        // which is printed in the closing row.
                        PDFReport.r[1].adat[4] = String.Format(numberformat, de.ertek);
                        total += de.ertek;
                        // Grouping uses the fixed name "nettó értékben", so every row lands in one
                        // group unless a group named par.zsebeloutext is met first. For example,
                        // values 100, 200 and 300 give q=3 and nyiker = ossz = 600, with polc
                        // holding the quantity sum.
                        if (cs.Count == 0)
                        {
                            cs.Add(new TOsszesen());
                            cs[0].q = 1;
                            cs[0].nev = "nettó értékben";

                            cs[0].nyiker = de.ertek;
                            cs[0].verzio = 0;
                            cs[0].polc = de.mennyi1;
                            cs[0].ossz = de.ertek;

                        }
                        else
                        {
                            b12 = true;
                            for (int x = 0; x <= cs.Count - 1; x++)
                            {
                                if (cs[x].nev == par.zsebeloutext)
                                {
                                    cs[x].q = cs[x].q + 1;
                                    cs[x].nyiker = cs[x].nyiker + de.ertek;
                                    cs[x].verzio = cs[x].verzio + 0;
                                    cs[x].polc = cs[x].polc + de.mennyi1;
                                    cs[x].ossz = cs[x].ossz + de.ertek;
                                    b12 = false; break;
                                }
                                else
                                {
                                    if (cs[x].nev == "nettó értékben")
                                    {
                                        cs[x].q = cs[x].q + 1;
                                        cs[x].nyiker = cs[x].nyiker + de.ertek;
                                        cs[x].verzio = cs[x].verzio + 0;
                                        cs[x].polc = cs[x].polc + de.mennyi1;
                                        cs[x].ossz = cs[x].ossz + de.ertek;
                                        b12 = false; break;
                                    }
                                }
                            }
                            if (b12)
                            {
                                cs.Add(new TOsszesen());
                                cs[cs.Count - 1].q = 1;
                                cs[cs.Count - 1].nev = "nettó értékben";
                                cs[cs.Count - 1].nyiker = de.ertek;
                                cs[cs.Count - 1].verzio = 0;
                                cs[cs.Count - 1].polc = de.mennyi1;
                                cs[cs.Count - 1].ossz = de.ertek;
                            }
                        }
                        if (par.output == 0)
                        {
                            // A false return from TablazatSorRajzol leaves the foreach early. The
                            // closing row then shows only the total of the rows processed so far.
                            if (!PDFReport.TablazatSorRajzol(1, b1)) { break; }
                        }

                        // alma is reset to 0 after every row, and b1 is cleared so that only the
                        // first row is drawn as the first row.
                        PDFReport.r[1].alma = 0;
                        b1 = false;
                        if (par.output == 1)
                        {
                            // The five CSV cells come from the formatted PDF cells, with index 3
                            // taken from adat31 (the unit), in the same order as the header cells.
                            csv.Cellamodi(0, PDFReport.r[1].adat[0], csvCellState.texString);
                            csv.Cellamodi(1, PDFReport.r[1].adat[1], csvCellState.texString);
                            csv.Cellamodi(2, PDFReport.r[1].adat[2], csvCellState.texString);
                            csv.Cellamodi(3, PDFReport.r[1].adat31, csvCellState.texString);
                            csv.Cellamodi(4, PDFReport.r[1].adat[4], csvCellState.texString);
                            fejlineszam++;
                            csv.Write();
                        }
                        var totalduration1 = (DateTime.Now - sdsi).TotalMilliseconds;
                    }
                    #endregion Make Report 
                },
                new ProgressDialogSettings(showTimeRemaining: true, showCancelButton: true, isIndeterminate: false));

                // Closing row: every cell up to oszlopokszama is cleared, then the value total is
                // written under column 4. For example, rows worth 1000 and 1270 give "2,270.00".
                // The report is then finalised and saved in the same order as in Nzlista.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    for (int x = 0; x < PDFReport.r[1].oszlopokszama; x++) { PDFReport.r[1].adat[x] = ""; }
                    PDFReport.r[1].adat[4] = String.Format(numberformat, total);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bajt = new byte[1];
                    PDFReport.pdfSave(ref bajt);

                }
                if (par.output == 1)
                {
                    // In CSV mode no total row is written; the collected rows are saved as they
                    // are.
                    csv.Save();
                }
                // As in Nzlista, ret and bbreak are never changed after initialisation, so this
                // returns true unless the catch is reached.
                return ret && !bbreak;
            }
            catch
            {
                return false;
            }

        }
        #endregion Eladható cikkek lista

        #region Átlagárban nyilvántartott készletérték
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string KertekListasqlosszeallit(Listaparams par)
        {
            string strg;
            strg = "";
            strg = strg + "select cikk.cikkid, webkalmar_teszt.dbo.polcadat.polc, cikk.vonalkod, cikk.cikknev, ";
            strg = strg + "case when @incollshowbrutto = 1 then cikk.afa else cast(0 as int) end as afa, ";

            if (par.kivcikk) strg = strg + "cikk.atlag * pcikk.mennyi as nyiker, ";
            // Item-list mode takes the quantity from pcikk; group mode takes it from hely. If both
            // flags are set, two nyiker columns are selected.
            if (par.cikkcsopid != 0) strg = strg + "cikk.atlag * hely.mennyi as nyiker, ";
            strg = strg + "hely.mennyi as mennyi from webkalmar_teszt.dbo.cikk ";
            strg = strg + "left outer join webkalmar_teszt.dbo.hely on webkalmar_teszt.dbo.cikk.cikkid = hely.cikkid ";
            if (par.kivcikk) strg = strg + "left outer join webkalmar_teszt.dbo.pcikk on webkalmar_teszt.dbo.cikk.cikkid = pcikk.cikkid ";
            strg = strg + "left outer join webkalmar_teszt.dbo.polcadat on cikk.polcadatid = webkalmar_teszt.dbo.polcadat.polcadatid ";
            strg = strg + "left outer join webkalmar_teszt.dbo.raktar on webkalmar_teszt.dbo.polcadat.raktarkod = webkalmar_teszt.dbo.raktar.raktarkod ";
            strg = strg + "WHERE cikk.tiltott < 2 ";
            // The same tiltott and warehouse filters as in the sellable list apply;
            // @incollselectchecker0 = 1 switches off the warehouse test.
            strg = strg + "and (webkalmar_teszt.dbo.raktar.forgalomba = 0 or webkalmar_teszt.dbo.polcadat.raktarkod is null or @incollselectchecker0 = 1)";

            if (par.kivcikk)
            {
                // As in the sellable list, the prglist test is not tied to the item: rows appear
                // only if the current user has an entry with this list code, and only items with a
                // nonzero pcikk quantity are kept.
                strg = strg + "AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.prglist WHERE webkalmar_teszt.dbo.prglist.listakod = " + par.listakod.ToString() + " AND webkalmar_teszt.dbo.prglist.userid = " + prgvar.Aktuseradat.kruserid.ToString() + ")";
                strg = strg + " AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.pcikk WHERE webkalmar_teszt.dbo.pcikk.cikkid = cikk.cikkid and pcikk.mennyi!=0)";
            }
            if (par.cikkcsopid != 0)
            {
                // Both tests match the item's polcadatid in prglist; the second also requires the
                // list code to equal cikkcsopid.
                strg = strg + "AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.prglist as prglist1 WHERE prglist1.polcadatid = cikk.polcadatid)";
                strg = strg + "AND EXISTS(SELECT 1 FROM webkalmar_teszt.dbo.prglist WHERE webkalmar_teszt.dbo.prglist.polcadatid = webkalmar_teszt.dbo.cikk.polcadatid and webkalmar_teszt.dbo.prglist.listakod = " + par.cikkcsopid.ToString() + ")";
            }
            strg = strg + " ORDER BY webkalmar_teszt.dbo.polcadat.polc, cikk.cikknev";

            return strg;
        }
        /// <summary>
        /// Builds the average-price value list. The value per row is the nyiker computed in SQL, so
        /// unlike Elabelista there are no per-item lookups. Layout, totals, CSV output and the
        /// return value follow Elabelista.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean Kerteklista(ref Listaparams parx)
        {
            string sqlcomstr;
            int kruserid;
            Boolean ret;
            TPDFReport PDFReport;
            csvcreate csv;
            String altparxml;

            int fejlineszam = 1;
            try
            {
                List<TOsszesen> cs = new List<TOsszesen>();
                bool b12;
                double vp;
                double ert;
                double total;
                double ossz;
                bool b1;
                double obrutto;
                double odevbrutto;
                double oengi;
                string numberformat = AngolSzamformatum;
                string numberformat_excel = AngolSzamformatum_excel;
                Listaparams par = parx;
                Boolean bbreak = false;
                int jx;
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                ret = true;
                altparxml = GetAltparxml(_wkdc);

                PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, altparxml);

                    par.pdffilename = PDFReport.fname;
                    var oldaltip = 0;
                    if (par.pdfoldaltip == 0)
                    {
                        PDFReport.r[1].fontsize = 8;
                        oldaltip = 8;
                    }
                    else
                    {
                        PDFReport.r[1].fontsize = 9;
                        oldaltip = 9;
                    }
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 5;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Hely";
                    PDFReport.r[1].szelesseg[0] = 15;
                    PDFReport.r[1].fejlecadat[1] = "Cikknév";
                    PDFReport.r[1].szelesseg[1] = 40;
                    PDFReport.r[1].fejlecadat[2] = "Mennyiség";
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].fejlecadat[3] = "";
                    PDFReport.r[1].szelesseg[3] = 8;
                    // Same five-column layout as Elabelista; only the value column header differs.
                    PDFReport.r[1].fejlecadat[4] = "Átlagban nyilv. bruttó érték";
                    PDFReport.r[1].szelesseg[4] = 27;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].fejlecadat[5] = "";
                    PDFReport.r[1].szelesseg[5] = 0;
                    PDFReport.r[1].igazitas[5] = 2;
                }
                csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    short ols = 0;
                    csv.Cellamodi(ols++, "Hely", csvCellState.texString);
                    csv.Cellamodi(ols++, "Cikknév", csvCellState.texString);
                    csv.Cellamodi(ols++, "Mennyiség", csvCellState.texString);
                    csv.Cellamodi(ols++, "Mennyegység", csvCellState.texString);
                    csv.Cellamodi(ols++, "Nyilvántartott átlagban bruttó érték", csvCellState.texString);
                    csv.Write(true);
                }

                b1 = true;
                ert = 0;
                string sqlstr = KertekListasqlosszeallit(par);
                // The two dates are passed as plain objects rather than SqlParameter instances.
                // Entity Framework's SqlQuery binds plain values by position as @p0 and @p1.
                var queryResult = _wkdc.Database.SqlQuery<elabe>(sqlstr, par.datumtol, par.datumig);
                // Building the collection executes the query and holds all rows in memory before
                // the progress dialog starts.
                var observable = new ObservableCollection<elabe>(queryResult);
                jx = observable.Count();
                double totalduration = 0;
                total = 0;

                var ret1 = obratia.ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista készül", (bw, we) =>
                {


                    #region Make Report
                    foreach (var de in observable)
                    {
                        DateTime sdsi = DateTime.Now;
                        PDFReport.r[1].adat[0] = de.polc;
                        PDFReport.r[1].adat[1] = de.cikknev;
                        PDFReport.r[1].adat[2] = de.mennyi1.ToString();
                        PDFReport.r[1].adat31 = de.mennyegys;
                        var globonyil = -1;
                        var globnetto = false;

                        // The SQL-computed nyiker is printed as the value and added to total. A
                        // NULL nyiker is not handled here, because the value is read straight from
                        // the mapped elabe row.
                        PDFReport.r[1].adat[4] = String.Format(numberformat, de.nyiker);
                        total += de.nyiker;

                        // The group bookkeeping mirrors Elabelista, but adds nyiker instead of a
                        // looked-up value; polc collects the quantities.
                        if (cs.Count == 0)
                        {
                            cs.Add(new TOsszesen());
                            cs[0].q = 1;
                            cs[0].nev = "nettó értékben";
                            cs[0].nyiker = de.nyiker;
                            cs[0].verzio = 0;
                            cs[0].polc = de.mennyi1;
                            cs[0].ossz = de.nyiker;

                        }
                        else
                        {
                            b12 = true;
                            for (int x = 0; x <= cs.Count - 1; x++)
                            {
                                if (cs[x].nev == par.zsebeloutext)
                                {
                                    cs[x].q = cs[x].q + 1;
                                    cs[x].nyiker = cs[x].nyiker + de.nyiker;
                                    cs[x].verzio = cs[x].verzio + 0;
                                    cs[x].polc = cs[x].polc + de.mennyi1;
                                    cs[x].ossz = cs[x].ossz + de.nyiker;
                                    b12 = false; break;
                                }
                                else
                                {
                                    if (cs[x].nev == "nettó értékben")

                                    cs[x].q = cs[x].q + 1;
                                    cs[x].nyiker = cs[x].nyiker + de.nyiker;
                                    cs[x].verzio = cs[x].verzio + 0;
                                    cs[x].polc = cs[x].polc + de.mennyi1;
                                    cs[x].ossz = cs[x].ossz + de.nyiker;
                                    b12 = false; break;
                                }
                            }


                            if (b12)
                            {
                                cs.Add(new TOsszesen());
                                cs[cs.Count - 1].q = 1;
                                cs[cs.Count - 1].nev = "nettó értékben";
                                cs[cs.Count - 1].nyiker = de.nyiker;
                                cs[cs.Count - 1].verzio = 0;
                                cs[cs.Count - 1].polc = de.mennyi1;
                                cs[cs.Count - 1].ossz = de.nyiker;
                            }
                        }
                        if (par.output == 0)
                        {
                            // When TablazatSorRajzol returns false the loop stops, and the closing
                            // total covers only the rows drawn up to then.
                            if (!PDFReport.TablazatSorRajzol(1, b1)) { break; }
                        }

                        PDFReport.r[1].alma = 0;
                        b1 = false;
                        if (par.output == 1)
                        {
                            // The CSV row repeats the PDF cells, with the unit from adat31 at
                            // index 3.
                            csv.Cellamodi(0, PDFReport.r[1].adat[0], csvCellState.texString);
                            csv.Cellamodi(1, PDFReport.r[1].adat[1], csvCellState.texString);
                            csv.Cellamodi(2, PDFReport.r[1].adat[2], csvCellState.texString);
                            csv.Cellamodi(3, PDFReport.r[1].adat31, csvCellState.texString);
                            csv.Cellamodi(4, PDFReport.r[1].adat[4], csvCellState.texString);
                            fejlineszam++;
                            csv.Write();
                        }
                        var totalduration1 = (DateTime.Now - sdsi).TotalMilliseconds;
                    }
                    #endregion Make Report
                },
                new ProgressDialogSettings(showTimeRemaining: true, showCancelButton: true, isIndeterminate: false));

                // The closing row clears the data cells and prints total under column 4, followed
                // by finalise and save. In CSV mode only csv.Save runs, and no total row is
                // written.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    for (int x = 0; x < PDFReport.r[1].oszlopokszama; x++) { PDFReport.r[1].adat[x] = ""; }
                    PDFReport.r[1].adat[4] = String.Format(numberformat, total);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bajt = new byte[1];
                    PDFReport.pdfSave(ref bajt);

                }
                if (par.output == 1)
                {
                    csv.Save();
                }
                // Returns true unless the catch below was reached, since ret and bbreak keep their
                // initial values.
                return ret && !bbreak;
            }
            catch { return false; }
        }
        #endregion Átlagárban nyilvántartott készletérték

        /// <summary>Number format of the lists (thousands grouped, two decimals, zero left empty) and its spreadsheet form.</summary>
        public const string AngolSzamformatum = "{0:#,##0.00;-#,##0.00;#}";
        /// <summary>
        /// Without grouping, 1234.5 is shown as "1234.50" and 0 as "0.00".
        /// </summary>
        public const string AngolSzamformatum_excel = "0.00";
        /// <summary>Date-only format used to drop the time part of a date parameter.</summary>
        public const string FormatDateTime = "yyyy-MM-dd";
    }
}
