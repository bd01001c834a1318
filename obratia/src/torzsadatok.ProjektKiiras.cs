/*
 * Turns project and advance-payment data into report rows. Some methods fill a PDF table template,
 * elolegbelikiircsv fills a CSV row, and beskiir and foossegkiir fill both at once with the same
 * text. The PDF methods write cells into a template row of TPDFReport.r (template 4 for detail
 * rows, 1 or 2 for totals) and then call UjsorTablazatbol with that template's number to append
 * the row, passing b1 through. Amounts share one digit-grouping pattern. elolegkiir reads its
 * values from the database through the nested vsadatbazis helpers and elolegosszegkereses_str, and
 * each of these opens its own connection per query.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using obratia.ProgressDialog;
using System.Windows;
using System.Windows.Controls;
using System.Data.Entity;
using System.IO.Compression;
using System.IO.Packaging;
using System.Xml.Serialization;
using static obratia.torzsadatok;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Fills PDF template row 4 for one advance-payment item already loaded into a
        /// projektseged: identifier, document number, due date, the given currency name, net,
        /// settled, and net minus settled.
        /// </summary>
        public void elolegbelikiir(TPDFReport PDFReport, projektseged itemx, bool b1, string devnev1)
        {
            PDFReport.r[4].fontsize = 10;
            PDFReport.r[4].fontstyle = 0;
            PDFReport.r[4].adat[0] = itemx.crmazonosito;
            PDFReport.r[4].adat[1] = itemx.bszamstr;
            PDFReport.r[4].adat[2] = Convert.ToDateTime(itemx.fizhat).ToString("yyyy-MM-dd");
            PDFReport.r[4].adat[3] = devnev1;
            // The custom pattern groups the integer part in threes with literal spaces and keeps
            // two decimals, so 123456789.5 becomes "123 456 789.50" in a culture that uses a point
            // as the decimal separator.
            PDFReport.r[4].adat[4] = string.Format("{0:### ### ##0.00}", itemx.ossznetto);
            PDFReport.r[4].adat[5] = string.Format("{0:### ### ##0.00}", itemx.osszels);
            // Here the third amount is net minus settled, the reverse order of the difference
            // written by beskiir and foossegkiir.
            PDFReport.r[4].adat[6] = string.Format("{0:### ### ##0.00}", itemx.ossznetto - itemx.osszels);
            // Every cell must be filled before this call, which appends a row built from template
            // "4".
            PDFReport.UjsorTablazatbol("4", b1);
        }
        /// <summary>
        /// CSV counterpart of elolegbelikiir: same values in the same order in columns 1 to 7, each
        /// tagged with a csvCellState type (string, date or float), and the row is written at once
        /// with Write(true).
        /// </summary>
        public void elolegbelikiircsv(csvcreate csv, projektseged itemx, bool b1, string devnev1)
        {
            csv.Cellamodi(1, itemx.crmazonosito, csvCellState.texString);
            csv.Cellamodi(2, itemx.bszamstr, csvCellState.texString);
            csv.Cellamodi(3, Convert.ToDateTime(itemx.fizhat).ToString("yyyy-MM-dd"), csvCellState.texDate);
            csv.Cellamodi(4, devnev1, csvCellState.texString);
            csv.Cellamodi(5, string.Format("{0:### ### ##0.00}", itemx.ossznetto), csvCellState.texFloat);
            csv.Cellamodi(6, string.Format("{0:### ### ##0.00}", itemx.osszels), csvCellState.texFloat);
            csv.Cellamodi(7, string.Format("{0:### ### ##0.00}", itemx.ossznetto - itemx.osszels), csvCellState.texFloat);
            csv.Write(true);
        }
        /// <summary>
        /// Builds the same template-4 row as elolegbelikiir, but looks up each value in the
        /// database by the type id (felbtipid) and the partner or currency id (felbiroid) instead
        /// of taking a loaded projektseged.
        /// </summary>
        public void elolegkiir(TPDFReport PDFReport, felbonttip adat, string colname, int bstip, bool b1)
        {
            PDFReport.r[4].fontsize = 10;
            PDFReport.r[4].fontstyle = 0;
            // The colname column of the row whose id is felbtipid, read from the view that bstip
            // selects, is used as the document number; Convert.ToInt32 throws if it is empty (no
            // matching row) or not numeric.
            string iktevnev = vsadatbazis.vsadatbazis_string_az(iif(bstip == -1, "vwgazdálkodás01érintett", "vwbeszerzéselőleg"), colname, "id = " + adat.felbtipid + "");
            int parbszam = Convert.ToInt32(iktevnev);
            PDFReport.r[4].adat[0] = iktevnev;
            PDFReport.r[4].adat[1] = vsadatbazis.dataBase_scalarstringST("select top (1) iktatkonyvnev from [vwjbizjelek] where id = " + adat.felbtipid + "");
            // The due date and the name always come from vwbeszerzéselőleg, whatever bstip is; an
            // empty result (no row for this bkod, bszam and devkod) makes Convert.ToDateTime
            // throw.
            PDFReport.r[4].adat[2] = Convert.ToDateTime(vsadatbazis.dataBase_scalarstring("select fizhtart from vwbeszerzéselőleg where bkod = " + adat.felbtipid + " and bszam= " + parbszam + " and devkod = " + adat.felbiroid + "")).ToString("yyyy-MM-dd");
            PDFReport.r[4].adat[3] = vsadatbazis.dataBase_scalarstring("select devnev from vwbeszerzéselőleg where bkod = " + adat.felbtipid + " and bszam= " + parbszam + " and devkod = " + adat.felbiroid + "");
            // Modes 1, 2 and 3 give net, settled, and settled minus net, each summed over all
            // matching rows in a separate query.
            PDFReport.r[4].adat[4] = elolegosszegkereses_str(bstip, adat.felbtipid, parbszam, adat.felbiroid, 1);
            PDFReport.r[4].adat[5] = elolegosszegkereses_str(bstip, adat.felbtipid, parbszam, adat.felbiroid, 2);
            PDFReport.r[4].adat[6] = elolegosszegkereses_str(bstip, adat.felbtipid, parbszam, adat.felbiroid, 3);
            PDFReport.UjsorTablazatbol("4", b1);
        }

        /// <summary>
        /// i is the 0-based PDF cell index and the CSV column is always i + 1, so the two outputs
        /// stay aligned however many columns the bstip branch adds. Only the CSV cells are set
        /// here; Write is not called.
        /// </summary>
        public void beskiir(TPDFReport PDFReport, projektseged itemx, bool b1, csvcreate csv, short bstip)
        {
            PDFReport.r[4].fontsize = 10;
            PDFReport.r[4].fontstyle = 0;
            short i;
            string ss1, ss2;
            i = 0;
            // Document number, followed by the register name in parentheses when one is set.
            ss1 = itemx.bszamstr;
            if (!string.IsNullOrWhiteSpace(itemx.iktatkonyvnev))
            {
                ss1 += " (" + itemx.iktatkonyvnev + ")";
            }
            csv.Cellamodi(1, itemx.crmazonosito, csvCellState.texString); PDFReport.r[4].adat[i++] = itemx.crmazonosito;
            // Item name with the project name in parentheses, or the project name alone when the
            // item name is blank.
            ss2 = itemx.megnevezes;
            if (string.IsNullOrWhiteSpace(ss2))
            {
                ss2 = itemx.projeknev;
            }
            else
            {
                ss2 = ss2 + " (" + itemx.projeknev + ")";
            }
            csv.Cellamodi(2, ss1, csvCellState.texString); PDFReport.r[4].adat[i++] = ss1;
            csv.Cellamodi(3, ss2, csvCellState.texString); PDFReport.r[4].adat[i++] = ss2;
            // For bstip 1 only the due date follows, so the amounts land in PDF cells 4 to 6 (CSV
            // columns 5 to 7); otherwise a name column comes first and they move to cells 5 to 7
            // (CSV columns 6 to 8).
            if (bstip == 1)
            {
                csv.Cellamodi(4, Convert.ToDateTime(itemx.fizhat).ToString("yyyy-MM-dd"), csvCellState.texDate);
                PDFReport.r[4].adat[i++] = Convert.ToDateTime(itemx.fizhat).ToString("yyyy-MM-dd");
            }
            else
            {
                // devnev returns its partner argument when bstip is not 1, and both arguments are
                // empty here, so this cell is written as an empty string.
                csv.Cellamodi(4, devnev(bstip, "", ""), csvCellState.texString);
                PDFReport.r[4].adat[i++] = devnev(bstip, "", "");
                csv.Cellamodi(5, Convert.ToDateTime(itemx.fizhat).ToString("yyyy-MM-dd"), csvCellState.texDate);
                PDFReport.r[4].adat[i++] = Convert.ToDateTime(itemx.fizhat).ToString("yyyy-MM-dd");
            }
            csv.Cellamodi(i + 1, string.Format("{0:### ### ##0.00}", itemx.ossznetto), csvCellState.texFloat);
            PDFReport.r[4].adat[i++] = string.Format("{0:### ### ##0.00}", itemx.ossznetto);
            csv.Cellamodi(i + 1, string.Format("{0:### ### ##0.00}", itemx.osszels), csvCellState.texFloat);
            PDFReport.r[4].adat[i++] = string.Format("{0:### ### ##0.00}", itemx.osszels);
            csv.Cellamodi(i + 1, string.Format("{0:### ### ##0.00}", itemx.osszels - itemx.ossznetto), csvCellState.texFloat);
            PDFReport.r[4].adat[i++] = string.Format("{0:### ### ##0.00}", itemx.osszels - itemx.ossznetto);
            PDFReport.UjsorTablazatbol("4", b1);
        }
        /// <summary>
        /// Writes one totals row, labelled with devrovnev, to PDF template 1 when tip is 0 and to
        /// template 2 otherwise, with the same four values in CSV columns 1 to 4.
        /// </summary>
        public void foossegkiir(TPDFReport PDFReport, projektseged itemx, int tip, bool b1, csvcreate csv)
        {
            // Font settings are applied to template 1 only, including when tip selects template 2.
            PDFReport.r[1].fontsize = 10;
            PDFReport.r[1].fontstyle = 0;
            short i;
            string ss;
            i = 0;
            if (tip == 0)
            {
                PDFReport.r[1].adat[i++] = itemx.devrovnev;
                csv.Cellamodi(1, itemx.devrovnev, csvCellState.texString);
                ss = string.Format("{0:### ### ##0.00}", itemx.ossznetto);
                PDFReport.r[1].adat[i++] = ss;
                csv.Cellamodi(2, ss, csvCellState.texFloat);
                ss = string.Format("{0:### ### ##0.00}", itemx.osszels);
                PDFReport.r[1].adat[i++] = ss;
                csv.Cellamodi(3, ss, csvCellState.texFloat);
                ss = string.Format("{0:### ### ##0.00}", itemx.osszels - itemx.ossznetto);
                PDFReport.r[1].adat[i++] = ss;
                csv.Cellamodi(4, ss, csvCellState.texFloat);
                // The CSV row is written and then cleared, so the next row starts from empty
                // cells.
                csv.Write(true);
                PDFReport.UjsorTablazatbol("1", b1);
                csv.clearrow();
            }
            else
            {
                PDFReport.r[2].adat[i++] = itemx.devrovnev;
                csv.Cellamodi(1, itemx.devrovnev, csvCellState.texString);
                ss = string.Format("{0:### ### ##0.00}", itemx.ossznetto);
                PDFReport.r[2].adat[i++] = ss;
                csv.Cellamodi(2, ss, csvCellState.texFloat);
                ss = string.Format("{0:### ### ##0.00}", itemx.osszels);
                PDFReport.r[2].adat[i++] = ss;
                csv.Cellamodi(3, ss, csvCellState.texFloat);
                ss = string.Format("{0:### ### ##0.00}", itemx.osszels - itemx.ossznetto);
                PDFReport.r[2].adat[i++] = ss;
                csv.Cellamodi(4, ss, csvCellState.texFloat);
                csv.Write(true);
                PDFReport.UjsorTablazatbol("2", b1);
                csv.clearrow();
            }
        }

        /// <summary>
        /// Egyértékes lekérdezések a program adatbázisán (prgvar.ConnectionString), az eredmény
        /// szövegként; üres szöveg, ha nincs sor vagy az érték NULL.
        /// </summary>
        public static class vsadatbazis
        {
            /// <summary>A nézet (tábla) egy oszlopának első értéke a feltétel szerint.</summary>
            public static string vsadatbazis_string_az(string nezet, string oszlop, string feltetel)
            {
                // oszlop and nezet are wrapped in brackets, while feltetel is inserted as raw SQL
                // text, so the caller supplies a complete condition.
                return dataBase_scalarstring("select top (1) [" + oszlop + "] from [" + nezet + "] where " + feltetel);
            }

            /// <summary>Mint a dataBase_scalarstring, a szöveg két végéről a szóközöket levágva.</summary>
            public static string dataBase_scalarstringST(string sql)
            {
                // dataBase_scalarstring never returns null, so Trim always has a string to work
                // on.
                return dataBase_scalarstring(sql).Trim();
            }

            public static string dataBase_scalarstring(string sql)
            {
                // Each call opens and disposes its own connection, so consecutive lookups share no
                // connection or transaction.
                using (SqlConnection sconn = new SqlConnection(prgvar.ConnectionString))
                {
                    sconn.Open();
                    // ExecuteScalar reads the first column of the first row and ignores the rest;
                    // it yields null when there is no row.
                    object o = new SqlCommand(sql, sconn).ExecuteScalar();
                    // A NULL value and a missing row both become empty text, so callers cannot
                    // tell them apart.
                    return (o == null || o == DBNull.Value) ? string.Empty : o.ToString();
                }
            }
        }

        /// <summary>VB-style IIf for strings.</summary>
        public static string iif(bool feltetel, string igaz, string hamis)
        {
            // Unlike the ?: operator, both strings are evaluated before the call, whichever one is
            // returned.
            return feltetel ? igaz : hamis;
        }

        /// <summary>
        /// Name shown in the partner/currency column of a row: the currency name for document kind 1,
        /// the partner name otherwise.
        /// </summary>
        public string devnev(short bstip, string partnernev, string devizanev)
        {
            return iif(bstip == 1, devizanev, partnernev);
        }

        /// <summary>
        /// One amount of an advance-payment document as text: mode 1 net, 2 settled, 3 remaining
        /// (settled minus net). bstip -1 reads vwgazdálkodás01érintett, any other value vwbeszerzéselőleg.
        /// </summary>
        public string elolegosszegkereses_str(int bstip, int felbtipid, int bszam, int felbiroid, int mode)
        {
            // Any mode other than 1 or 2 selects the difference expression.
            string oszlop = (mode == 1) ? "netto" : (mode == 2) ? "kiegyenlitett" : "kiegyenlitett - netto";
            // The table name is one of two fixed strings; isnull turns the sum over no matching
            // rows into 0, so an unknown key combination gives zero instead of an error.
            string sql = "select isnull(sum(" + oszlop + "),0) from " + iif(bstip == -1, "vwgazdálkodás01érintett", "vwbeszerzéselőleg")
                + " where bkod = @bkod and bszam = @bszam and devkod = @devkod";
            using (SqlConnection sconn = new SqlConnection(prgvar.ConnectionString))
            {
                sconn.Open();
                SqlCommand scmd = new SqlCommand(sql, sconn);
                // The keys are passed as parameters, unlike the concatenated queries in
                // elolegkiir.
                scmd.Parameters.AddWithValue("@bkod", felbtipid);
                scmd.Parameters.AddWithValue("@bszam", bszam);
                scmd.Parameters.AddWithValue("@devkod", felbiroid);
                // The summed value is formatted with the same grouping pattern as the row methods,
                // so it can go straight into a report cell.
                return string.Format("{0:### ### ##0.00}", Convert.ToDecimal(scmd.ExecuteScalar()));
            }
        }
    }
}
