/*
 * Builds a PDF report of remaining HUF invoice balances, either as a summary per partner or as one
 * flat invoice list in issue-date order, and ends it with per-currency totals. Kiegyenliteslista
 * is the entry point: it sets up the report's row templates, runs the partner query from
 * KiegyenlitespartnerListasqlosszeallit and calls Kiegyenlitetlenertek for each partner, or calls
 * Kiegyenlitesfizhatlista once for the flat list. Both of those read invoices through the
 * _kiegyenlitesoss base query and, for each invoice, subtract the settled amount that
 * Kiegyenlitettertek sums from KIEGYENLITES. Totals come back through ref lists of TOsszesen that
 * Osszesenadd fills, and all of these list queries share the one SqlConnection that
 * Kiegyenliteslista opens. UtalandoSzamlak separately returns invoice rows with address and bank
 * data through Entity Framework.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace obratia
{
    public partial class torzsadatok
    {
        #region KIEGYENLITESLISTA
        /// <summary>
        /// Returns the sum of one partner's HUF invoice balances in the period, each balance being
        /// ALMARADVEVOERTFT minus Kiegyenlitettertek's settled amount. With print false it only
        /// adds each balance, per currency, to osszesen (this partner) and mosszesen (whole
        /// report). With print true it only draws detail rows with template 2 and leaves both lists
        /// untouched, so the caller can run it twice for one partner without counting any amount
        /// twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-Kiegyenlitetlenertek-//
        private double Kiegyenlitetlenertek(int partnerid, Listaparams par, ref List<TOsszesen> osszesen, ref List<TOsszesen> mosszesen, SqlConnection sconn, bool print, TPDFReport PDFReport)
        {
            double r = 0;
            double afaertek = 0;
            double bsum = 0;
            string devizanem = string.Empty;
            string ssql;
            ssql = _kiegyenlitesoss;
            ssql += " and cp.FOPARTNERID=" + partnerid.ToString();
            // Only HUF invoices pass this filter, so the currency read on each row below is HUF.
            ssql += " and sfej.DEVIZANEMKOD='HUF'";

            // par.vevok true keeps partnervevo=1 rows and false keeps partnervevo=0; the partner
            // query applies the same flag, so both queries see the same side.
            if (par.vevok)
                ssql += " and sfej.partnervevo=1";
            else
                ssql += " and sfej.partnervevo=0";


            // The period is tested on the performance date, while rows come back ordered by issue
            // date.
            ssql += " and sfej.TELJESITESIDATUM>=@datumtol";
            ssql += " and sfej.TELJESITESIDATUM<=@datumig";

            ssql += " order by sfej.kibocsatasidatum";

            SqlCommand scmd = new SqlCommand(ssql, sconn);
            scmd.Parameters.Add("@datumtol", SqlDbType.DateTime);
            // Formatting to yyyy-MM-dd and parsing back drops the time of day, so each bound is
            // midnight of its day.
            scmd.Parameters["@datumtol"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy-MM-dd"));
            scmd.Parameters.Add("@datumig", SqlDbType.DateTime);
            scmd.Parameters["@datumig"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy-MM-dd"));

            // This reader opens while the caller's partner reader is still open on the same
            // connection, and Kiegyenlitettertek runs a further command inside the loop; SqlClient
            // allows this only when the connection string enables multiple active result sets.
            SqlDataReader sdr = scmd.ExecuteReader();
            if (sdr.HasRows)
            {
                // nd1 is passed to TablazatSorRajzol as true for the first row this call draws and
                // false for every later one.
                Boolean nd1 = true;
                while (sdr.Read())
                {
                    // NULL keys fall back to 0, so such an invoice still gets a settled-amount
                    // lookup, with 0 as the key.
                    Int16 tt = (sdr.IsDBNull(sdr.GetOrdinal("TIPUS"))) ? Convert.ToInt16(0) : Convert.ToInt16(sdr["TIPUS"]);
                    int fk = (sdr.IsDBNull(sdr.GetOrdinal("SZAMLAFEJEKID"))) ? 0 : Convert.ToInt32(sdr["SZAMLAFEJEKID"]);

                    int fmo = (sdr.IsDBNull(sdr.GetOrdinal("FIZMOD"))) ? 0 : Convert.ToInt32(sdr["FIZMOD"]);

                    bsum = (sdr.IsDBNull(sdr.GetOrdinal("ALMARADVEVOERTFT"))) ? 0d : Convert.ToDouble(sdr["ALMARADVEVOERTFT"]);

                    afaertek = Kiegyenlitettertek(tt, fk, fmo, sconn);
                    // Example: ALMARADVEVOERTFT 10000 with 4000 settled adds 6000 to r and draws a
                    // row; 5000 with 5000 settled adds 0 and draws nothing.
                    r = r + bsum - afaertek;
                    devizanem = (sdr.IsDBNull(sdr.GetOrdinal("DEVIZANEMKOD"))) ? "HUF" : sdr["DEVIZANEMKOD"].ToString();
                    if (print)
                    {
                        // Ha van egyenleged
                        if ((bsum - afaertek != 0))
                        {
                            // Cells are filled in this order: invoice number, SZAMLAERTEK,
                            // currency, performance date, issue date, formatted balance, currency
                            // again, giving the seven cells of template 2.
                            PDFReport.r[2].adat[0] = ((sdr.IsDBNull(sdr.GetOrdinal("SZAMLASZAM")))) ? "" : sdr["SZAMLASZAM"].ToString();
                            PDFReport.r[2].adat[1] = ((sdr.IsDBNull(sdr.GetOrdinal("SZAMLAERTEK")))) ? "" : sdr["SZAMLAERTEK"].ToString();
                            PDFReport.r[2].adat[2] = ((sdr.IsDBNull(sdr.GetOrdinal("DEVIZANEMKOD")))) ? "" : sdr["DEVIZANEMKOD"].ToString();
                            PDFReport.r[2].adat[3] = ((sdr.IsDBNull(sdr.GetOrdinal("TELJESITESIDATUM")))) ? "" : Convert.ToDateTime(sdr["TELJESITESIDATUM"]).ToString("yyyy.MM.dd");
                            PDFReport.r[2].adat[4] = ((sdr.IsDBNull(sdr.GetOrdinal("KIBOCSATASIDATUM")))) ? "" : Convert.ToDateTime(sdr["KIBOCSATASIDATUM"]).ToString("yyyy.MM.dd");
                            // The format gives two decimals with the current culture's group
                            // separator; for example, 1234567.5 becomes 1,234,567.50 where that
                            // separator is a comma.
                            PDFReport.r[2].adat[5] = string.Format("{0,0:###,##0.00}", (bsum - afaertek));
                            PDFReport.r[2].adat[6] = ((sdr.IsDBNull(sdr.GetOrdinal("DEVIZANEMKOD")))) ? "HUF" : sdr["DEVIZANEMKOD"].ToString();
                            PDFReport.TablazatSorRajzol(2, nd1);
                            nd1 = false;
                        }
                    }
                    else
                    {
                        // Both lists receive the same amount, so after all partners mosszesen
                        // holds the report-wide sum per currency.
                        Osszesenadd(devizanem, (bsum - afaertek), ref osszesen);
                        Osszesenadd(devizanem, (bsum - afaertek), ref mosszesen);
                    }
                }
            }
            // The reader must be closed before the caller's loop runs its next command on this
            // connection.
            sdr.Close();

            return r;
        }

        /// <summary>
        /// Lists, in issue-date order across partners, every invoice whose remaining balance is not
        /// zero; it is used when par.sorrend is 1. Each such invoice is drawn with template 1 and
        /// its balance is added to mosszesen per currency. The return value is the sum of all
        /// balances. par.kivpartner with par.listakod narrows the list to one partner and a nonzero
        /// par.pcsopid narrows it to one group; each of these filters also keeps only partners
        /// whose KRUSERID is the current user's.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-Kiegyenlitesfizhatlista-//
        private double Kiegyenlitesfizhatlista(Listaparams par, ref List<TOsszesen> mosszesen, SqlConnection sconn, TPDFReport PDFReport)
        {
            double r = 0;
            double afaertek = 0;
            double bsum = 0;
            string devizanem = string.Empty;
            string ssql;

            ssql = _kiegyenlitesoss;

            if (par.kivpartner)
                ssql += " and cp.FOPARTNERID=@partnerid";
            if (par.pcsopid != 0)
                ssql += " and p.CSOPORTID=@csoportid";
            ssql += " and sfej.DEVIZANEMKOD='HUF'";

            if (par.vevok)
                ssql += " and sfej.partnervevo=1";
            else
                ssql += " and sfej.partnervevo=0";

            // Choosing one partner also limits rows to partners recorded under the current user's
            // kruserid.
            if (par.kivpartner)
            {
                ssql += " and cp.FOPARTNERID=" + par.listakod.ToString() + "";
                ssql += " and p.KRUSERID=" + prgvar.Aktuseradat.kruserid.ToString() + "";

            }

            // A nonzero group id likewise adds the current user's KRUSERID restriction.
            if (par.pcsopid != 0)
            {
                ssql += " and p.CSOPORTID=@csoportid";
                ssql += " and p.KRUSERID=" + prgvar.Aktuseradat.kruserid.ToString() + "";
            }

            ssql += " and sfej.TELJESITESIDATUM>=@datumtol";
            ssql += " and sfej.TELJESITESIDATUM<=@datumig";

            ssql += " order by sfej.kibocsatasidatum";


            SqlCommand scmd = new SqlCommand(ssql, sconn);
            scmd.Parameters.Add("@datumtol", SqlDbType.DateTime);
            scmd.Parameters["@datumtol"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy-MM-dd"));
            scmd.Parameters.Add("@datumig", SqlDbType.DateTime);
            scmd.Parameters["@datumig"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy-MM-dd"));

            // @csoportid is declared even when pcsopid is 0 and the text does not reference it;
            // SQL Server accepts a parameter that the statement does not use.
            scmd.Parameters.Add("@csoportid", SqlDbType.Int);
            scmd.Parameters["@csoportid"].Value = par.pcsopid;
            if (par.kivpartner)
                scmd.Parameters.AddWithValue("@partnerid", par.listakod);

            SqlDataReader sdr = scmd.ExecuteReader();
            if (sdr.HasRows)
            {
                Boolean nd1 = true;
                while (sdr.Read())
                {
                    Int16 tsz = (sdr.IsDBNull(sdr.GetOrdinal("TIPUS"))) ? Convert.ToInt16(0) : Convert.ToInt16(sdr["TIPUS"]);
                    int fk = (sdr.IsDBNull(sdr.GetOrdinal("SZAMLAFEJEKID"))) ? 0 : Convert.ToInt32(sdr["SZAMLAFEJEKID"]);

                    int fmo = (sdr.IsDBNull(sdr.GetOrdinal("FIZMOD"))) ? 0 : Convert.ToInt32(sdr["FIZMOD"]);

                    bsum = (sdr.IsDBNull(sdr.GetOrdinal("ALMARADVEVOERTFT"))) ? 0d : Convert.ToDouble(sdr["ALMARADVEVOERTFT"]);
                    afaertek = Kiegyenlitettertek(tsz, fk, fmo, sconn);
                    r = r + bsum - afaertek;
                    devizanem = (sdr.IsDBNull(sdr.GetOrdinal("DEVIZANEMKOD"))) ? "HUF" : sdr["DEVIZANEMKOD"].ToString();

                    // Ha van egyenleged
                    if ((bsum - afaertek != 0))
                    {
                        // Cells follow the six-column sorrend 1 template: issue date, PNEV from
                        // the invoice head, invoice number, performance date, balance, currency.
                        PDFReport.r[1].adat[0] = ((sdr.IsDBNull(sdr.GetOrdinal("KIBOCSATASIDATUM")))) ? "" : Convert.ToDateTime(sdr["KIBOCSATASIDATUM"]).ToString("yyyy.MM.dd");
                        PDFReport.r[1].adat[1] = ((sdr.IsDBNull(sdr.GetOrdinal("PNEV")))) ? "" : sdr["PNEV"].ToString();
                        PDFReport.r[1].adat[2] = ((sdr.IsDBNull(sdr.GetOrdinal("SZAMLASZAM")))) ? "" : sdr["SZAMLASZAM"].ToString();
                        PDFReport.r[1].adat[3] = ((sdr.IsDBNull(sdr.GetOrdinal("TELJESITESIDATUM")))) ? "" : Convert.ToDateTime(sdr["TELJESITESIDATUM"]).ToString("yyyy.MM.dd");
                        PDFReport.r[1].adat[4] = string.Format("{0,0:###,##0.00}", (bsum - afaertek));
                        PDFReport.r[1].adat[5] = ((sdr.IsDBNull(sdr.GetOrdinal("DEVIZANEMKOD")))) ? "HUF" : sdr["DEVIZANEMKOD"].ToString();
                        PDFReport.TablazatSorRajzol(1, nd1);
                        nd1 = false;
                        // Totals here are gathered only for drawn rows; a zero balance would add
                        // nothing anyway.
                        Osszesenadd(devizanem, (bsum - afaertek), ref mosszesen);
                    }
                }
            }
            sdr.Close();

            return r;
        }

        /// <summary>
        /// Builds the whole report and returns true, or false if any exception occurs inside the
        /// try block; fn receives the PDF file name only when par.output is 0. par.sorrend 0 gives
        /// one summary block per partner, followed by that partner's invoice rows when
        /// par.reszletes is set, and par.sorrend 1 gives the flat list from
        /// Kiegyenlitesfizhatlista. Both end with totals rows read from mosszesen.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-Kiegyenliteslista-//
        public Boolean Kiegyenliteslista(Listaparams par, ref string fn)
        {
            try
            {
                // osszesen holds one partner's per-currency totals and is cleared for every
                // partner; mosszesen accumulates over the whole report for the closing rows.
                List<TOsszesen> osszesen = new List<TOsszesen>();
                List<TOsszesen> mosszesen = new List<TOsszesen>();

                // Shared amount format for the summary rows and the totals rows.
                string vtp = "{0,0:###,##0.00}";

                webkalmarEntities wkdc = new webkalmarEntities(ConnString);
                int az = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool r = true;

                // The XML from GetAltparxml is handed to pdflistafejlecekkitolt together with the
                // report.
                string fxml = GetAltparxml(wkdc);

                TPDFReport PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(wkdc, ref PDFReport, par, fxml);
                    fn = PDFReport.fname;
                    int fontmeret = 0;
                    // Page type 0 uses font size 8 and any other value uses 9; in sorrend 0 the
                    // detail template uses one size less.
                    if (par.pdfoldaltip == 0)
                    {
                        fontmeret = 8;
                    }
                    else
                    {
                        fontmeret = 9;
                    }
                    if (par.sorrend == 0)
                    {
                        // In sorrend 0, template 1 is the partner summary row (name, amount,
                        // currency) with widths 70+20+10 = 100, matching tablaszelesseg 100;
                        // alignment code 2 is set on the amount column.
                        PDFReport.r[1].fontsize = fontmeret;
                        PDFReport.r[1].fontstyle = 0;
                        PDFReport.r[1].oszlopokszama = 3;
                        PDFReport.r[1].balmargo = 0;
                        PDFReport.r[1].tablaszelesseg = 100;
                        PDFReport.r[1].fejlecadat[0] = "Dátum";
                        PDFReport.r[1].szelesseg[0] = 70;
                        PDFReport.r[1].fejlecadat[1] = "Tartozás";
                        PDFReport.r[1].szelesseg[1] = 20;
                        PDFReport.r[1].igazitas[1] = 2;
                        PDFReport.r[1].fejlecadat[2] = "Deviza";
                        PDFReport.r[1].szelesseg[2] = 10;
                        // Template 2 is the invoice detail row drawn by Kiegyenlitetlenertek in
                        // print mode; its seven widths, 15+15+20+10+10+20+10, also add up to 100.
                        PDFReport.r[2].fontsize = fontmeret - 1;
                        PDFReport.r[2].fontstyle = 0;
                        PDFReport.r[2].oszlopokszama = 7;
                        PDFReport.r[2].balmargo = 0;
                        PDFReport.r[2].tablaszelesseg = 100;

                        PDFReport.r[2].fejlecadat[0] = "Számlaszám";
                        PDFReport.r[2].szelesseg[0] = 15;
                        PDFReport.r[2].fejlecadat[1] = "Állapot";
                        PDFReport.r[2].szelesseg[1] = 15;
                        PDFReport.r[2].fejlecadat[2] = "Eredetiérték";
                        PDFReport.r[2].szelesseg[2] = 20;
                        PDFReport.r[2].fejlecadat[3] = "Deviza";
                        PDFReport.r[2].szelesseg[3] = 10;
                        PDFReport.r[2].fejlecadat[4] = "Kelt";
                        PDFReport.r[2].szelesseg[4] = 10;
                        PDFReport.r[2].fejlecadat[5] = "Esedékesség";
                        PDFReport.r[2].szelesseg[5] = 20;
                        PDFReport.r[2].igazitas[5] = 2;
                        PDFReport.r[2].fejlecadat[6] = "Tétel";
                        PDFReport.r[2].szelesseg[6] = 10;
                    }
                    if (par.sorrend == 1)
                    {
                        // In sorrend 1, template 1 becomes the six-column invoice row filled by
                        // Kiegyenlitesfizhatlista, with widths 15+30+15+15+15+10 = 100 and
                        // alignment code 2 on the amount column at index 4.
                        PDFReport.r[1].fontsize = fontmeret;
                        PDFReport.r[1].fontstyle = 0;
                        PDFReport.r[1].oszlopokszama = 6;
                        PDFReport.r[1].balmargo = 0;
                        PDFReport.r[1].tablaszelesseg = 100;
                        PDFReport.r[1].fejlecadat[0] = "Határidő";
                        PDFReport.r[1].szelesseg[0] = 15;
                        PDFReport.r[1].fejlecadat[1] = "Dátum";
                        PDFReport.r[1].szelesseg[1] = 30;
                        PDFReport.r[1].fejlecadat[2] = "Eredetiérték";
                        PDFReport.r[1].szelesseg[2] = 15;
                        PDFReport.r[1].fejlecadat[3] = "Teljesítés";
                        PDFReport.r[1].szelesseg[3] = 15;
                        PDFReport.r[1].fejlecadat[4] = "Összeg";
                        PDFReport.r[1].szelesseg[4] = 15;
                        PDFReport.r[1].igazitas[4] = 2;
                        PDFReport.r[1].fejlecadat[5] = "Devizanem";
                        PDFReport.r[1].szelesseg[5] = 10;
                    }
                }
                // The partner query needs @datumtol and @datumig, and @csoportid when pcsopid is
                // not 0; all three are supplied below.
                string ssql = KiegyenlitespartnerListasqlosszeallit(par);

                Boolean nd1 = true;
                double partnerszla = 0;
                string ppnev = string.Empty;
                int ppid = 0;
                using (SqlConnection sconn = new SqlConnection(prgvar.ConnectionString))
                {
                    sconn.Open();
                    // Partner mode: one row per partner from the grouped query, each expanded into
                    // its invoices while this reader stays open.
                    if (par.sorrend == 0)
                    {
                        SqlCommand scmd = new SqlCommand(ssql, sconn);
                        scmd.Parameters.Add("@datumtol", SqlDbType.DateTime);
                        scmd.Parameters["@datumtol"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy-MM-dd"));
                        scmd.Parameters.Add("@datumig", SqlDbType.DateTime);
                        scmd.Parameters["@datumig"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy-MM-dd"));
                        scmd.Parameters.Add("@csoportid", SqlDbType.Int);
                        scmd.Parameters["@csoportid"].Value = par.pcsopid;

                        SqlDataReader sdr = scmd.ExecuteReader();
                        if (sdr.HasRows)
                        {
                            while (sdr.Read())
                            {
                                ppid = (sdr.IsDBNull(sdr.GetOrdinal("PARTNERID"))) ? 0 : Convert.ToInt32(sdr["PARTNERID"]);
                                // Cleared so that the summary rows show only this partner's
                                // totals, while mosszesen keeps growing.
                                osszesen.Clear();
                                // This first pass, with print false, only fills the totals, and it
                                // must come before the summary rows, which are drawn from
                                // osszesen.
                                partnerszla = Kiegyenlitetlenertek(ppid, par, ref osszesen, ref mosszesen, sconn, false, PDFReport);
                                ppnev = (sdr.IsDBNull(sdr.GetOrdinal("PNEV"))) ? "" : sdr["PNEV"].ToString();
                                // Ha van egyenlege
                                if (partnerszla != 0)
                                {
                                    // One row is drawn per currency entry, and only the first
                                    // carries the partner name. Example: invoices of +500 and -500
                                    // give partnerszla 0, so no row is drawn, yet both amounts
                                    // were already added to mosszesen, where they cancel out.
                                    int ix = 0;
                                    foreach (TOsszesen atemp in osszesen)
                                    {
                                        if (ix == 0)
                                        {
                                            PDFReport.r[1].adat[0] = ppnev;
                                            ix++;
                                        }
                                        else
                                        {
                                            PDFReport.r[1].adat[0] = "";
                                        }
                                        PDFReport.r[1].adat[1] = string.Format(vtp, atemp.osszeg);
                                        PDFReport.r[1].adat[2] = atemp.devizanem;
                                        PDFReport.TablazatSorRajzol(1, nd1);
                                        nd1 = false;
                                    }
                                    if (par.reszletes)
                                    {
                                        // The second pass, with print true, draws the partner's
                                        // invoice rows under its summary and leaves the totals
                                        // alone, so nothing is counted twice; partnerszla is not
                                        // read again for this partner.
                                        partnerszla = Kiegyenlitetlenertek(ppid, par, ref osszesen, ref mosszesen, sconn, true, PDFReport);
                                    }
                                }
                            }
                        }
                    }
                    if (par.sorrend == 1)
                    {
                        // Flat mode: one call draws every invoice row and fills mosszesen; the
                        // returned sum is not used further.
                        partnerszla = Kiegyenlitesfizhatlista(par, ref mosszesen, sconn, PDFReport);
                    }
                    sconn.Close();
                }
                if (par.output == 0)
                {
                    if (par.sorrend == 0)
                    {
                        // A line from 0 to 100 comes first, then one totals row per currency,
                        // labelled only on the first row; nd1 is false for all of them.
                        PDFReport.Vonalrajzol(0, 100);
                        nd1 = false;
                        int ix = 0;
                        foreach (TOsszesen atemp in mosszesen)
                        {
                            if (ix == 0)
                            {
                                PDFReport.r[1].adat[0] = "Összesen:";
                                ix++;
                            }
                            else
                            {
                                PDFReport.r[1].adat[0] = "";
                            }
                            PDFReport.r[1].adat[1] = string.Format(vtp, atemp.osszeg);
                            PDFReport.r[1].adat[2] = atemp.devizanem;
                            PDFReport.TablazatSorRajzol(1, nd1);
                        }
                    }

                    if (par.sorrend == 1)
                    {
                        PDFReport.Vonalrajzol(0, 100);
                        // Cells 1 to 3 are blanked so that values from the last invoice row do not
                        // reappear in the totals rows, which use cells 4 and 5.
                        PDFReport.r[1].adat[1] = "";
                        PDFReport.r[1].adat[2] = "";
                        PDFReport.r[1].adat[3] = "";
                        nd1 = false;
                        int ix = 0;
                        foreach (TOsszesen atemp in mosszesen)
                        {
                            if (ix == 0)
                            {
                                PDFReport.r[1].adat[0] = "Összesen:";
                                ix++;
                            }
                            else
                            {
                                PDFReport.r[1].adat[0] = "";
                            }
                            PDFReport.r[1].adat[4] = string.Format(vtp, atemp.osszeg);
                            PDFReport.r[1].adat[5] = atemp.devizanem;
                            PDFReport.TablazatSorRajzol(1, nd1);
                        }
                    }

                    // The report is finalised, flagged for saving and saved; pdfbajtok is passed
                    // by ref and its content is not used afterwards.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfbajtok = new byte[1];
                    PDFReport.pdfSave(ref pdfbajtok);
                }


                // r is never changed from true, so reaching this line reports success.
                return r;
            }
            catch
            {
                // Any exception yields false with no detail for the caller; by this point the
                // using block has already disposed the connection.
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Returns distinct invoice rows joined with the partner's address and the supplier's euro
        /// bank account and bank data, queried through the class-level wkdc context. SqlQuery maps
        /// result columns to utalandok properties by name, so the column aliases must match those
        /// property names.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-UtalandoSzamlak-//
        public List<utalandok> UtalandoSzamlak()
        {
            string sssql = string.Empty;
            sssql += "SELECT distinct ";
            sssql += " SFEJ.SZAMLASZAM as Szamlazonosito,";
            sssql += " p.PNEV as Szamlanev,";
            sssql += " p.IRSZ as Irszam,";
            sssql += " p.VAROS as Besorolas,";
            sssql += " p.KOZT as KozteruletNev,";
            sssql += " p.HAZSZ as KozteruletSzam,";
            sssql += " p.HSZEM as KozteruletJelleg,";
            sssql += " se.EUROBANKSZAMLASZAM as Bankszla,";
            sssql += " se.EUROIBAN as IBAN,";
            sssql += " se.EUROSWIFT as SWIFT,";
            sssql += " v.BANK,";
            sssql += " v.BANKAZON,";
            sssql += " v.HUFBANKSZAMLASZAM as HUFBANKSZAMLASZAM";

            sssql += " FROM PARTNER AS p";

            // Invoices reach partners through CLASSPARTNER: the partner is matched on FOPARTNERID,
            // and the invoice's VEVOID is matched against CSOPORTFOK, the same join the base query
            // uses.
            sssql += " INNER JOIN CLASSPARTNER AS cp";
            sssql += " ON cp.FOPARTNERID=p.PARTNERID";

            sssql += " INNER JOIN SZAMLAFEJ AS SFEJ";
            sssql += " ON cp.CSOPORTFOK=sfej.VEVOID";

            sssql += " INNER JOIN SZALLITO AS se";
            sssql += " ON SFEJ.SZALLITOAZON=se.SZALLITOID";

            sssql += " INNER JOIN BANKSZ AS v";
            sssql += " ON v.BANKSZAMLAID = se.EUROBANKSZAMLAID";
            sssql += " WHERE sfej.TIPUS>-1";
            sssql += " and cp.KRUSERID=1";
            sssql += " and spa.AKTIV=1";
            sssql += " and spa.MKIKULD=0";
            sssql += " and spa.KIJELHSZ>0";
            return wkdc.Database.SqlQuery<utalandok>(sssql).ToList();
        }

        /// <summary>
        /// Returns an empty string on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-MiazIp-//
        public string MiazIp()
        {
            return "";
        }


        /// <summary>
        /// Base query of the open invoices (aliases sfej, cp, p); callers append " and ..." conditions.
        /// </summary>
        private const string _kiegyenlitesoss =
            "SELECT sfej.SZAMLAFEJEKID, sfej.TIPUS, sfej.FIZMOD, sfej.SZAMLASZAM, sfej.SZAMLAERTEK, sfej.ALMARADVEVOERTFT,"
            + " sfej.DEVIZANEMKOD, sfej.TELJESITESIDATUM, sfej.KIBOCSATASIDATUM, sfej.PNEV"
            + " FROM SZAMLAFEJ AS sfej"
            + " INNER JOIN CLASSPARTNER AS cp ON cp.CSOPORTFOK=sfej.VEVOID"
            + " INNER JOIN PARTNER AS p ON cp.FOPARTNERID=p.PARTNERID"
            + " WHERE sfej.TIPUS>-1";

        /// <summary>
        /// Amount already settled on one invoice (payments booked against the invoice head).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-Kiegyenlitettertek-//
        private double Kiegyenlitettertek(short tipus, int szamlafejid, int fizmod, SqlConnection sconn)
        {
            // ISNULL(SUM(...),0) gives 0 when no settlement row matches. Rows must match invoice
            // id, type and payment method together; for example, payments of 3000 and 1000 under
            // the same three keys give 4000.
            SqlCommand scmd = new SqlCommand("SELECT ISNULL(SUM(k.KIEGYOSSZEGFT),0) FROM KIEGYENLITES AS k"
                + " WHERE k.SZAMLAFEJEKID=@szamlafejid AND k.TIPUS=@tipus AND k.FIZMOD=@fizmod", sconn);
            scmd.Parameters.Add("@szamlafejid", SqlDbType.Int).Value = szamlafejid;
            scmd.Parameters.Add("@tipus", SqlDbType.SmallInt).Value = tipus;
            scmd.Parameters.Add("@fizmod", SqlDbType.Int).Value = fizmod;
            object o = scmd.ExecuteScalar();
            // The null checks keep the result at 0 if the scalar comes back empty.
            return (o == null || o == DBNull.Value) ? 0d : Convert.ToDouble(o);
        }

        /// <summary>
        /// Partners having invoices in the period (@datumtol, @datumig), optionally of one group (@csoportid).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] //-KiegyenlitespartnerListasqlosszeallit-//
        public string KiegyenlitespartnerListasqlosszeallit(Listaparams par)
        {
            // MAX(PNEV) lets the name be selected while grouping by PARTNERID, giving one row per
            // partner sorted by name. No currency filter is applied here, so a partner with only
            // non-HUF invoices in the period is listed but gets 0 from Kiegyenlitetlenertek and no
            // summary row.
            string ssql = "SELECT p.PARTNERID, MAX(p.PNEV) AS PNEV";
            ssql += " FROM PARTNER AS p";
            ssql += " INNER JOIN CLASSPARTNER AS cp ON cp.FOPARTNERID=p.PARTNERID";
            ssql += " INNER JOIN SZAMLAFEJ AS sfej ON cp.CSOPORTFOK=sfej.VEVOID";
            ssql += " WHERE sfej.TIPUS>-1";
            // Uses the same side flag and date bounds as the invoice queries, so each partner
            // listed has at least one invoice in the period on that side.
            ssql += (par.vevok) ? " and sfej.partnervevo=1" : " and sfej.partnervevo=0";
            // A group id of 0 means no group filter; the caller supplies @csoportid in either
            // case.
            if (par.pcsopid != 0)
                ssql += " and p.CSOPORTID=@csoportid";
            ssql += " and sfej.TELJESITESIDATUM>=@datumtol";
            ssql += " and sfej.TELJESITESIDATUM<=@datumig";
            ssql += " GROUP BY p.PARTNERID";
            ssql += " ORDER BY PNEV";
            return ssql;
        }
    }
}
