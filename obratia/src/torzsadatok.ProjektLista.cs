/*
 * Builds a PDF report of project income and expense from cash-desk entries and their postings.
 * projektlista is the entry point. It sets up the report's two table layouts, gets the breakdown
 * levels from projeklistasegedfeltolt and runs the first-level aggregate query from
 * projektListasqlosszeallit. Inside a progress dialog it then writes one summary row per group
 * through fosorokkiir, followed by that group's booking lines through projektlista_reszlet. Every
 * query has the same shape: entries joined to postings, currency names and cash desks, limited to
 * the period passed as @p0 and @p1, with income and expense split by bevkiad 1 and 2. The level
 * columns from projeklistasegedfeltolt are spliced into the SQL text, so that method has to run
 * before any query builder.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using obratiacommon;
using obratia.ProgressDialog;

namespace obratia
{
    public partial class torzsadatok
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string projektListasqlosszeallit2(Listaparams par, projeklistaseged itemx, int id)
        {
            string csqlstr = string.Empty;

            // The grouped column comes back as azon. MAX(p.megnev) picks a single name per group
            // because megnev is not in the GROUP BY.
            csqlstr = csqlstr + "SELECT p." + itemx.oszlop2 + " AS azon,";
            csqlstr = csqlstr + " MAX(p.megnev) AS fbontnev,";
            csqlstr = csqlstr + " d.devrovnev,";
            // bevkiad 1 counts as income and 2 as expense. Any other value adds 0 to both sums.
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 1 THEN p.osszeg ELSE 0 END) AS bevetel,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 2 THEN p.osszeg ELSE 0 END) AS kiadas";
            // The parenthesised join makes the cash-desk entries the driving rows. The later IS
            // NOT NULL tests on p and pk make those outer joins act as inner joins.
            csqlstr = csqlstr + " FROM (vscsoport4.sajat_penzkassza me";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.cegter_kontir p ON (me.szln_azon = p.szln_azon))";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.devrov d";
            csqlstr = csqlstr + " ON (p.deviza_azon = d.devrov_az)";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.penztar_kassza pk";
            csqlstr = csqlstr + " ON (p.pok_azon = pk.pok_azon)";
            // The cross join with lista_kijeloles is narrowed in WHERE to one level, list code and
            // user, so it acts as a filter on the user's marks. Without those WHERE conditions
            // every posting would repeat once per mark row.
            if (itemx.masodikszintkijelolt) csqlstr = csqlstr + " CROSS JOIN vscsoport4.lista_kijeloles lk2";
            if (itemx.harmadikszintkijelolt) csqlstr = csqlstr + " CROSS JOIN vscsoport4.lista_kijeloles lk3";
            csqlstr = csqlstr + " WHERE (p." + itemx.oszlop1 + " = " + id.ToString() + ")";
            csqlstr = csqlstr + " AND (p." + itemx.oszlop2 + " IS NOT NULL)";
            if (itemx.masodikszintkijelolt)
            {
                // Keeps only the level-2 values that the current user marked under par.listakod,
                // by matching lk2.azon against the grouped column.
                csqlstr = csqlstr + " AND (p." + itemx.oszlop2 + " = lk2.azon AND lk2.szint = 2)";
                csqlstr = csqlstr + " AND (lk2.listakod = " + par.listakod.ToString() + ")";
                csqlstr = csqlstr + " AND (lk2.user_id = " + prgvar.Aktuseradat.kruserid.ToString() + ")";
            }
            if (itemx.harmadikszintkijelolt)
            {
                // The level-3 mark filter applies here too, so a second-level total only sums
                // postings whose level-3 value is marked, for example a cost type summed over
                // marked cost centres only.
                csqlstr = csqlstr + " AND (p." + itemx.oszlop3 + " = lk3.azon AND lk3.szint = 3)";
                csqlstr = csqlstr + " AND (lk3.listakod = " + par.listakod.ToString() + ")";
                csqlstr = csqlstr + " AND (lk3.user_id = " + prgvar.Aktuseradat.kruserid.ToString() + ")";
            }
            // The szla_sorsz 1 exclusion and the NOT NULL checks below recur in every builder in
            // this file. Changing them in one place only would make the summary totals disagree
            // with the detail lines.
            csqlstr = csqlstr + " AND (me.szla_sorsz <> 1)";
            csqlstr = csqlstr + " AND (p.projektcsop_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.proj_azon IS NOT NULL)";
            // datumtip 0 filters on the entry date me.bizkelt, and any other value filters on the
            // posting's ut_datum. Both bounds are inclusive.
            if (par.datumtip == 0)
            {//pénzügyi
                csqlstr = csqlstr + " AND (me.bizkelt >= @p0)";
                csqlstr = csqlstr + " AND (me.bizkelt <= @p1)";
            }
            else
            {//ügyviteli
                csqlstr = csqlstr + " AND (p.ut_datum >= @p0)";
                csqlstr = csqlstr + " AND (p.ut_datum <= @p1)";
            }
            csqlstr = csqlstr + " AND (pk.pok_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.osszeg <> 0)";
            // Grouping by currency as well means one id can yield several rows, one per devrovnev.
            // Amounts in different currencies are therefore never added together.
            csqlstr = csqlstr + " GROUP BY p." + itemx.oszlop2 + ", d.devrovnev";
            csqlstr = csqlstr + " ORDER BY fbontnev";

            return csqlstr;
        }

        /// <summary>
        /// Builds the third-level aggregate for one branch: rows are grouped by oszlop3 and
        /// restricted to level-1 value id1 and level-2 value id2. Only the level-3 mark filter is
        /// added, because the parent ids already fix the branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string projektListasqlosszeallit3(Listaparams par, projeklistaseged itemx,
                int id1, int id2)
        {
            string csqlstr = string.Empty;

            csqlstr = csqlstr + "SELECT p." + itemx.oszlop3 + " AS azon,";
            csqlstr = csqlstr + " MAX(p.megnev) AS fbontnev,";
            csqlstr = csqlstr + " d.devrovnev,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 1 THEN p.osszeg ELSE 0 END) AS bevetel,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 2 THEN p.osszeg ELSE 0 END) AS kiadas";
            csqlstr = csqlstr + " FROM (vscsoport4.sajat_penzkassza me";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.cegter_kontir p ON (me.szln_azon = p.szln_azon))";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.devrov d";
            csqlstr = csqlstr + " ON (p.deviza_azon = d.devrov_az)";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.penztar_kassza pk";
            csqlstr = csqlstr + " ON (p.pok_azon = pk.pok_azon)";
            if (itemx.harmadikszintkijelolt) csqlstr = csqlstr + " CROSS JOIN vscsoport4.lista_kijeloles lk3";
            // Example: id1 42 and id2 7 give p.proj_azon = 42 AND p.koltsegnem_azon = 7 when those
            // are the level columns.
            csqlstr = csqlstr + " WHERE (p." + itemx.oszlop1 + " = " + id1.ToString() + ")";
            csqlstr = csqlstr + " AND (p." + itemx.oszlop2 + " = " + id2.ToString() + ")";
            csqlstr = csqlstr + " AND (p." + itemx.oszlop3 + " IS NOT NULL)";
            if (itemx.harmadikszintkijelolt)
            {
                csqlstr = csqlstr + " AND (p." + itemx.oszlop3 + " = lk3.azon AND lk3.szint = 3)";
                csqlstr = csqlstr + " AND (lk3.listakod = " + par.listakod.ToString() + ")";
                csqlstr = csqlstr + " AND (lk3.user_id = " + prgvar.Aktuseradat.kruserid.ToString() + ")";
            }
            csqlstr = csqlstr + " AND (me.szla_sorsz <> 1)";
            csqlstr = csqlstr + " AND (p.projektcsop_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.proj_azon IS NOT NULL)";
            if (par.datumtip == 0)
            {//pénzügyi
                csqlstr = csqlstr + " AND (me.bizkelt >= @p0)";
                csqlstr = csqlstr + " AND (me.bizkelt <= @p1)";
            }
            else
            {//ügyviteli
                csqlstr = csqlstr + " AND (p.ut_datum >= @p0)";
                csqlstr = csqlstr + " AND (p.ut_datum <= @p1)";
            }
            csqlstr = csqlstr + " AND (pk.pok_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.osszeg <> 0)";
            csqlstr = csqlstr + " GROUP BY p." + itemx.oszlop3 + ", d.devrovnev";
            csqlstr = csqlstr + " ORDER BY fbontnev";

            return csqlstr;
        }

        /// <summary>
        /// Builds the same level-3 aggregate as the method above: it groups by oszlop3 within the
        /// branch fixed by id1 and id2, with the level-3 mark filter when that level is selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string projektListasqlosszeallit4(Listaparams par, projeklistaseged itemx,
                int id1, int id2, int id3)
        {
            string csqlstr = string.Empty;

            csqlstr = csqlstr + "SELECT p." + itemx.oszlop3 + " AS azon,";
            csqlstr = csqlstr + " MAX(p.megnev) AS fbontnev,";
            csqlstr = csqlstr + " d.devrovnev,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 1 THEN p.osszeg ELSE 0 END) AS bevetel,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 2 THEN p.osszeg ELSE 0 END) AS kiadas";
            csqlstr = csqlstr + " FROM (vscsoport4.sajat_penzkassza me";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.cegter_kontir p ON (me.szln_azon = p.szln_azon))";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.devrov d";
            csqlstr = csqlstr + " ON (p.deviza_azon = d.devrov_az)";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.penztar_kassza pk";
            csqlstr = csqlstr + " ON (p.pok_azon = pk.pok_azon)";
            if (itemx.harmadikszintkijelolt) csqlstr = csqlstr + " CROSS JOIN vscsoport4.lista_kijeloles lk3";
            csqlstr = csqlstr + " WHERE (p." + itemx.oszlop1 + " = " + id1.ToString() + ")";
            csqlstr = csqlstr + " AND (p." + itemx.oszlop2 + " = " + id2.ToString() + ")";
            csqlstr = csqlstr + " AND (p." + itemx.oszlop3 + " IS NOT NULL)";
            if (itemx.harmadikszintkijelolt)
            {
                csqlstr = csqlstr + " AND (p." + itemx.oszlop3 + " = lk3.azon AND lk3.szint = 3)";
                csqlstr = csqlstr + " AND (lk3.listakod = " + par.listakod.ToString() + ")";
                csqlstr = csqlstr + " AND (lk3.user_id = " + prgvar.Aktuseradat.kruserid.ToString() + ")";
            }
            csqlstr = csqlstr + " AND (me.szla_sorsz <> 1)";
            csqlstr = csqlstr + " AND (p.projektcsop_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.proj_azon IS NOT NULL)";
            if (par.datumtip == 0)
            {//pénzügyi
                csqlstr = csqlstr + " AND (me.bizkelt >= @p0)";
                csqlstr = csqlstr + " AND (me.bizkelt <= @p1)";
            }
            else
            {//ügyviteli
                csqlstr = csqlstr + " AND (p.ut_datum >= @p0)";
                csqlstr = csqlstr + " AND (p.ut_datum <= @p1)";
            }
            csqlstr = csqlstr + " AND (pk.pok_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.osszeg <> 0)";
            csqlstr = csqlstr + " GROUP BY p." + itemx.oszlop3 + ", d.devrovnev";
            csqlstr = csqlstr + " ORDER BY fbontnev";

            return csqlstr;
        }

        /// <summary>
        /// Writes one summary row in layout 1: the group name, income, expense, balance and
        /// currency. Column 0 gets balmargo as an indent, and column 1 shrinks by the same amount.
        /// For example, balmargo 5 gives widths 5 and 45, so the row still totals 5+45+15+15+15+5 =
        /// 100 and the amount columns stay aligned. b1 is passed on unchanged to TablazatSorRajzol.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void fosorokkiir(
            TPDFReport PDFReport, projektseged item,
            int balmargo, bool b1)
        {

            PDFReport.r[1].szelesseg[0] = balmargo;
            PDFReport.r[1].szelesseg[1] = 50 - balmargo;
            // This format gives group separators and two decimals, using the current culture. For
            // example, 1234.5 becomes "1,234.50" where the comma is the group separator.
            string mask = "{0:#,##0.00}";

            PDFReport.r[1].adat[1] = item.fbontnev;
            PDFReport.r[1].adat[5] = item.devrovnev;

            PDFReport.r[1].adat[2] = string.Format(mask, Convert.ToDouble(item.bevetel));
            PDFReport.r[1].adat[3] = string.Format(mask, Convert.ToDouble(item.kiadas));
            // The balance is income minus expense, computed in double. For example, 1500 and 400
            // give "1,100.00".
            PDFReport.r[1].adat[4] = string.Format(mask, Convert.ToDouble(item.bevetel) - Convert.ToDouble(item.kiadas));

            PDFReport.TablazatSorRajzol(1, b1);
        }

        /// <summary>
        /// Lists the individual postings behind one summary row, using the same joins and filters
        /// as the aggregates but without grouping. The branch is fixed by item.id1, plus item.id2
        /// and item.id3 when those levels exist. Any exception, including from the query, returns
        /// false, and projektlista then stops its loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool projektlista_reszlet(webkalmarEntities _wkdc, Listaparams par,
            TPDFReport PDFReport, projektseged item, projeklistaseged itemx, int balmargo)
        {
            try
            {

                string csqlstr = string.Empty;

                // Both date choices are aliased bizkelt. This lets projektseged_reszlet map one
                // property and lets ORDER BY bizkelt work in either mode.
                if (par.datumtip == 0)
                {//pénzügyi
                    csqlstr = csqlstr + "SELECT me.bizkelt,";
                }
                else
                {//ügyviteli
                    csqlstr = csqlstr + "SELECT p.ut_datum AS bizkelt,";
                }
                csqlstr = csqlstr + " me.bszamstr,";
                csqlstr = csqlstr + " p.megnev AS nev,";
                csqlstr = csqlstr + " d.devrovnev,";
                // There is no SUM here, so each posting shows its amount in either the income or
                // the expense column, with 0 in the other.
                csqlstr = csqlstr + " CASE WHEN me.bevkiad = 1 THEN p.osszeg ELSE 0 END AS bevetel,";
                csqlstr = csqlstr + " CASE WHEN me.bevkiad = 2 THEN p.osszeg ELSE 0 END AS kiadas";
                csqlstr = csqlstr + " FROM (vscsoport4.sajat_penzkassza me";
                csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.cegter_kontir p ON (me.szln_azon = p.szln_azon))";
                csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.devrov d";
                csqlstr = csqlstr + " ON (p.deviza_azon = d.devrov_az)";
                csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.penztar_kassza pk";
                csqlstr = csqlstr + " ON (p.pok_azon = pk.pok_azon)";
                // The detail query does not join lista_kijeloles. The ids taken from the summary
                // row decide which postings appear.
                csqlstr = csqlstr + " WHERE (p." + itemx.oszlop1 + " = " + item.id1.ToString() + ")";

                if (itemx.masodikszintvan) csqlstr = csqlstr + " AND (p." + itemx.oszlop2 + " = " + item.id2.ToString() + ")";
                if (itemx.harmadikszintvan) csqlstr = csqlstr + " AND (p." + itemx.oszlop3 + " = " + item.id3.ToString() + ")";

                csqlstr = csqlstr + " AND (me.szla_sorsz <> 1)";
                csqlstr = csqlstr + " AND (p.projektcsop_azon IS NOT NULL)";
                csqlstr = csqlstr + " AND (p.proj_azon IS NOT NULL)";
                csqlstr = csqlstr + " AND (p.osszeg IS NOT NULL)";

                if (par.datumtip == 0)
                {//pénzügyi
                    csqlstr = csqlstr + " AND (me.bizkelt >= @p0)";
                    csqlstr = csqlstr + " AND (me.bizkelt <= @p1)";
                }
                else
                {//ügyviteli
                    csqlstr = csqlstr + " AND (p.ut_datum >= @p0)";
                    csqlstr = csqlstr + " AND (p.ut_datum <= @p1)";
                }
                csqlstr = csqlstr + " AND (pk.pok_azon IS NOT NULL)";
                csqlstr = csqlstr + " AND (p.osszeg <> 0)";

                // The currency condition has to match how the summary row was grouped. When the
                // row's devrovnev is null or empty, @p2 is an empty string, and postings with no
                // currency row, where d.devrovnev is NULL, still match.
                if (string.IsNullOrEmpty(item.devrovnev))
                    csqlstr = csqlstr + " AND (d.devrovnev IS NULL OR d.devrovnev = @p2)";
                else
                    csqlstr = csqlstr + " AND (d.devrovnev = @p2)";

                csqlstr = csqlstr + " ORDER BY bizkelt";

                // The parameters are positional, so their order must match @p0, @p1 and @p2. The
                // query runs when the foreach enumerates it, so errors from the database surface
                // inside the try.
                IEnumerable<projektseged_reszlet> js =
						_wkdc.Database.SqlQuery<projektseged_reszlet>(csqlstr, 
						new object[] {par.datumtol, par.datumig,
						item.devrovnev==null? string.Empty: item.devrovnev}
						);

                // b1 is true only for the first line drawn in this call, and is cleared after it.
                bool b1 = true;

                foreach (projektseged_reszlet j in js)
                {
                    // The indent is taken out of the Megnevezés column, so the eight widths still
                    // total 100. For example, balmargo 5 gives 5+10+13+22+15+15+15+5.
                    PDFReport.r[2].szelesseg[0] = balmargo;
                    PDFReport.r[2].szelesseg[3] = 27 - balmargo;
                    string mask = "{0:#,##0.00}";
                    PDFReport.r[2].adat[1] =
                            Convert.ToDateTime(j.bizkelt).ToString("yyyy.MM.dd");
                    PDFReport.r[2].adat[2] = j.bszamstr;
                    PDFReport.r[2].adat[3] = j.nev;
                    PDFReport.r[2].adat[4] = string.Format(mask, Convert.ToDouble(j.bevetel));
                    PDFReport.r[2].adat[5] = string.Format(mask, Convert.ToDouble(j.kiadas));
                    // Column 6 sits under the Egyenleg position of the summary layout and is left
                    // blank, so balances appear only on summary rows.
                    PDFReport.r[2].adat[6] = "";
                    PDFReport.r[2].adat[7] = j.devrovnev;
                    PDFReport.TablazatSorRajzol(2, b1);
                    b1 = false;
                }

                return true;
            }
            catch
            {

                // Any failure while querying or drawing discards the exception and reports false.
                return false;
            }
        }

        /// <summary>
        /// Produces the whole report. It returns true only when every detail listing succeeded and
        /// the user did not cancel. Any exception returns false. The PDF file name is passed back
        /// through parx.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool projektlista(ref Listaparams parx)
        {
            try
            {
                Listaparams par = parx;
                bool bbreak = false;
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                int user_id = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                // b and bbreak are captured by the worker lambda. b is cleared on a detail failure
                // or on cancel, and bbreak only on cancel.
                bool b = true;

                string c = GetAltparxml(_wkdc);

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

                // output 0 selects PDF output. Only then are the headers, the file name and both
                // table layouts set up.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, c);
                    // The file name is copied back through the ref parameter once the headers have
                    // been filled.
                    parx.pdffilename = PDFReport.fname;

                    //deviza:
                    PDFReport.r[1].fejfontsize = 10;
                    PDFReport.r[1].fejfontstyle = 2;
                    // Layout 1 widths total 100 (0+50+15+15+15+5), matching tablaszelesseg 100.
                    // fosorokkiir later moves width between columns 0 and 1 to indent rows.
                    PDFReport.r[1].oszlopokszama = 6;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].szelesseg[0] = 0;
                    PDFReport.r[1].fejlecadat[1] = "Tétel megnevezése";
                    PDFReport.r[1].szelesseg[1] = 50;

                    PDFReport.r[1].fejlecadat[2] = "Bevétel";
                    PDFReport.r[1].szelesseg[2] = 15;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].fejlecadat[3] = "Kiadás";
                    PDFReport.r[1].szelesseg[3] = 15;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = "Egyenleg";
                    PDFReport.r[1].szelesseg[4] = 15;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].fejlecadat[5] = "";
                    PDFReport.r[1].szelesseg[5] = 5;

                    //tételek:
                    PDFReport.r[2].fejfontsize = 8;
                    PDFReport.r[2].fejfontstyle = 0;
                    PDFReport.r[2].fontsize = 8;
                    PDFReport.r[2].fontstyle = 0;

                    // Layout 2 widths also total 100 (0+10+13+27+15+15+15+5). projektlista_reszlet
                    // moves width between columns 0 and 3.
                    PDFReport.r[2].oszlopokszama = 8;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].fejlecadat[0] = "";
                    PDFReport.r[2].szelesseg[0] = 0;
                    PDFReport.r[2].fejlecadat[1] = "Dátum";
                    PDFReport.r[2].szelesseg[1] = 10;
                    PDFReport.r[2].fejlecadat[2] = "Bizonylatszám";
                    PDFReport.r[2].szelesseg[2] = 13;
                    PDFReport.r[2].fejlecadat[3] = "Megnevezés";
                    PDFReport.r[2].szelesseg[3] = 27;

                    PDFReport.r[2].fejlecadat[4] = "Bevétel";
                    PDFReport.r[2].szelesseg[4] = 15;
                    PDFReport.r[2].igazitas[4] = 2;
                    PDFReport.r[2].fejlecadat[5] = "Kiadás";
                    PDFReport.r[2].szelesseg[5] = 15;
                    PDFReport.r[2].igazitas[5] = 2;
                    PDFReport.r[2].fejlecadat[6] = "";
                    PDFReport.r[2].szelesseg[6] = 15;
                    PDFReport.r[2].igazitas[6] = 2;
                    PDFReport.r[2].fejlecadat[7] = "";
                    PDFReport.r[2].szelesseg[7] = 5;
                }

                // If no breakdown is enabled at level 1, no query runs, and the PDF is still
                // finished with only its headers and closing line.
                projeklistaseged itemx = projeklistasegedfeltolt(par);

                if (itemx.elsoszintvan)
                {
                    string csqlstr22 = projektListasqlosszeallit(par, itemx);
                    bool b1 = true;

                    // The parameter order fixes @p0 and @p1 as the period bounds and @p2 and @p3
                    // as the list code and user. projektListasqlosszeallit refers to @p2 and @p3
                    // only when level 1 is selected.
                    IEnumerable<projektseged> js2 =
                            _wkdc.Database.SqlQuery<projektseged>(csqlstr22,
                            new object[] { par.datumtol, par.datumig, par.listakod, prgvar.Aktuseradat.kruserid }
                            );

                    // The results are materialised first so that the count is known before the
                    // dialog starts and the loop reads a fixed list.
                    ObservableCollection<projektseged> observable =
                             new ObservableCollection<projektseged>(js2);

                    int jx = observable.Count();

                    // The lambda runs as the dialog's background work. It reports progress through
                    // bw and stops when cancellation is pending.
                    ProgressDialogResult r = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow,
                        "Riport nyomtatása folyamatban",
                        (bw, wea) =>
                        {
                            ProgressDialog.ProgressDialog.WorkerReportsProgressSafely(bw);
                            int kj = 0;
                            foreach (projektseged item in observable)
                            {
                                // The first query returns the level-1 key as felbtipid. It is
                                // copied to id1 because projektlista_reszlet filters on item.id1.
                                item.id1 = item.felbtipid;
                                if (par.output == 0)
                                { //pdf
                                    // b1 is never cleared in this method, so every summary row is
                                    // drawn with the flag set.
                                    fosorokkiir(PDFReport, item, par.balmargo, b1);
                                }

                                // Detail lines are listed when there is more than one group or a
                                // deeper level is configured. With exactly one group and no level
                                // 2 or 3, only the summary row is printed.
                                if ((jx > 1) || itemx.masodikszintvan || itemx.harmadikszintvan)
                                    if (!projektlista_reszlet(_wkdc, par, PDFReport, item, itemx, par.balmargo))
                                    { b = false; break; }

                                // Progress is reported as kj out of jx + 1, so with 3 groups the
                                // last report inside the loop is 3 of 4.
                                ProgressDialog.ProgressDialog.WorkerReportsProgressSafely(bw, ++kj, jx + 1, "Adatok feldolgozása folyamatban");
                                // Cancellation is checked after each group, so the group in
                                // progress is finished before the loop stops.
                                if (bw.CancellationPending == true) { b = false; bbreak = true; break; }

                            }
                        },
                        new ProgressDialogSettings(true, true, false));

                }

                if (par.output == 0)
                {//pdf
                    // A closing line is drawn across the full width from 0 to 100 before the
                    // report is finalised and saved.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();

                    PDFReport.kellsave = true;
                    byte[] bb = new byte[1];
                    PDFReport.pdfSave(ref bb);
                }

                // Returns false if any detail listing failed or the user cancelled.
                return (b && (!bbreak));
            }

            catch
            {
                // Any exception from setup, the queries or saving is discarded and reported as
                // false.
                return false;
            }
        }

        /// <summary>
        /// Decides the levels of the project list: each of project, cost type and cost centre that is
        /// broken down goes to the level given by its szint* setting, in that level's column;
        /// kiv* marks a level filtered by the user's selection (lista_kijeloles).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public projeklistaseged projeklistasegedfeltolt(Listaparams par)
        {
            // Levels that no breakdown reaches keep their defaults: the flags stay false and the
            // column name stays unset.
            projeklistaseged itemx = new projeklistaseged();
            // Example: project at level 1 and cost centre at level 2, with cost type off, gives
            // oszlop1 "proj_azon", oszlop2 "koltseghely_azon" and harmadikszintvan false.
            var felbontasok = new[] {
                new { van = par.felbontprojekt, szint = par.szintprojekt, kiv = par.kivprojekt, oszlop = "proj_azon" },
                new { van = par.felbontkoltsegnem, szint = par.szintkoltsegnem, kiv = par.kivkoltsegnem, oszlop = "koltsegnem_azon" },
                new { van = par.felbontkoltseghely, szint = par.szintkoltseghely, kiv = par.kivkoltseghely, oszlop = "koltseghely_azon" } };
            // Entries are handled in the order project, cost type, cost centre, so if two share a
            // szint the later one overwrites the earlier.
            foreach (var f in felbontasok.Where(f => f.van))
            {
                // A szint outside 1 to 3 matches no case, so that breakdown is ignored.
                switch (f.szint)
                {
                    case 1: itemx.oszlop1 = f.oszlop; itemx.elsoszintvan = true; itemx.elsoszintkijelolt = f.kiv; break;
                    case 2: itemx.oszlop2 = f.oszlop; itemx.masodikszintvan = true; itemx.masodikszintkijelolt = f.kiv; break;
                    case 3: itemx.oszlop3 = f.oszlop; itemx.harmadikszintvan = true; itemx.harmadikszintkijelolt = f.kiv; break;
                }
            }
            return itemx;
        }

        /// <summary>
        /// First-level grouping of the project list (sibling of projektListasqlosszeallit2/3/4):
        /// income and expense per first-level id and currency, in the period @p0..@p1; a selected
        /// level takes the user's marks of list @p2 and user @p3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string projektListasqlosszeallit(Listaparams par, projeklistaseged itemx)
        {
            string csqlstr = string.Empty;

            // The level-1 key is aliased felbtipid, not azon as in the deeper builders, and
            // projektlista copies it into id1.
            csqlstr = csqlstr + "SELECT p." + itemx.oszlop1 + " AS felbtipid,";
            csqlstr = csqlstr + " MAX(p.megnev) AS fbontnev,";
            csqlstr = csqlstr + " d.devrovnev,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 1 THEN p.osszeg ELSE 0 END) AS bevetel,";
            csqlstr = csqlstr + " SUM(CASE WHEN me.bevkiad = 2 THEN p.osszeg ELSE 0 END) AS kiadas";
            csqlstr = csqlstr + " FROM (vscsoport4.sajat_penzkassza me";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.cegter_kontir p ON (me.szln_azon = p.szln_azon))";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.devrov d";
            csqlstr = csqlstr + " ON (p.deviza_azon = d.devrov_az)";
            csqlstr = csqlstr + " LEFT OUTER JOIN vscsoport4.penztar_kassza pk";
            csqlstr = csqlstr + " ON (p.pok_azon = pk.pok_azon)";
            // At this level the list code and user are passed as parameters @p2 and @p3, whereas
            // the deeper builders write them in as literals.
            if (itemx.elsoszintkijelolt) csqlstr = csqlstr + " CROSS JOIN vscsoport4.lista_kijeloles lk1";
            csqlstr = csqlstr + " WHERE (p." + itemx.oszlop1 + " IS NOT NULL)";
            if (itemx.elsoszintkijelolt)
            {
                csqlstr = csqlstr + " AND (p." + itemx.oszlop1 + " = lk1.azon AND lk1.szint = 1)";
                csqlstr = csqlstr + " AND (lk1.listakod = @p2)";
                csqlstr = csqlstr + " AND (lk1.user_id = @p3)";
            }
            csqlstr = csqlstr + " AND (me.szla_sorsz <> 1)";
            csqlstr = csqlstr + " AND (p.projektcsop_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.proj_azon IS NOT NULL)";
            if (par.datumtip == 0)
            {//pénzügyi
                csqlstr = csqlstr + " AND (me.bizkelt >= @p0)";
                csqlstr = csqlstr + " AND (me.bizkelt <= @p1)";
            }
            else
            {//ügyviteli
                csqlstr = csqlstr + " AND (p.ut_datum >= @p0)";
                csqlstr = csqlstr + " AND (p.ut_datum <= @p1)";
            }
            csqlstr = csqlstr + " AND (pk.pok_azon IS NOT NULL)";
            csqlstr = csqlstr + " AND (p.osszeg <> 0)";
            // Grouping by currency can give one level-1 id several summary rows. Each row's detail
            // listing then matches on its own devrovnev.
            csqlstr = csqlstr + " GROUP BY p." + itemx.oszlop1 + ", d.devrovnev";
            csqlstr = csqlstr + " ORDER BY fbontnev";

            return csqlstr;
        }
    }
}
