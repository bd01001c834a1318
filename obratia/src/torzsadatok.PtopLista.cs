/*
 * Builds SQL text for partner and article value lists and turns the partner list into a PDF or CSV
 * report. PtopListasqlosszeallit_reszletes returns per-row partner and article values ordered by
 * partner code, and Ptoplista runs it twice. The first run reads every partner, and the second
 * reruns it for one partner code at a time to list that partner's articles. Ptoplista counts rows
 * first, then streams them inside a progress dialog. Partner subtotals are kept in local state
 * across loop iterations, and the PDF or CSV is saved only after the dialog finishes. The Ctop
 * builders make a summed and a per-row article query over the same tables.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Windows;

using obratia.ProgressDialog;
using System.Windows.Controls;

using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string PtopListasqlosszeallit_reszletes(Listaparams par) //reszletes
        {
            string sql = string.Empty;
            sql += @"
                   SELECT * FROM (SELECT 
                angol.PARTNEROK.partner_konyvelesikod as kodd,
                angol.PARTNEROK.partnernev as megnev,
	    (os.ertekki - os.ertekbe) as ertek,
                 angol.CIKKEK.Cikknev as cmegnev,
                 angol.CIKKEK.cikkkod as cikkkod";

            // Only os rows with a fejbe header survive the inner join. Articles and partners are
            // outer-joined, so a row with no matching article or partner still appears with null
            // name and code columns.
            sql += @" FROM
                         fejbe INNER JOIN os on(fejbe.id = os.Fejbeid)
                         left outer join angol.CIKKEK on (os.cikkid = angol.CIKKEK.Cikkid)
                         left outer join angol.PARTNEROK on(os.partnerid = angol.PARTNEROK.Partnerid) ";
			

            // The PARTNER_CSOPORT join is added only when kivpartner is set, and its deleted
            // filter is added further down under the same flag.
            if (par.kivpartner)
                sql += " left outer join  angol.PARTNER_CSOPORT on (angol.PARTNEROK.partnerid = angol.PARTNER_CSOPORT.partnerid)  ";
            // The SAJATCSOPORT join refers to partner_csoport, which is joined only under
            // kivpartner, so a nonzero pcsopid expects kivpartner to be true as well.
            if (par.pcsopid != 0)  //600 gyujto-id
                sql += " inner join SAJATCSOPORT on angol.partner_csoport.Csoportid=sajatcsoport.csoportid and sajatcsoport.gyujtoid=600";

            // Both date bounds are inclusive, and rows whose out and in values cancel to zero are
            // left out.
            sql += @" WHERE  fejbe.teljesitkelt>=@datumtol
                         and fejbe.teljesitkelt<=@datumig and (os.ertekki - os.ertekbe)<>0 ";
            // @bizid 0 reads every partner; a partner's code reads that partner's rows alone.
            sql += " and (@bizid = 0 or angol.PARTNEROK.partner_konyvelesikod = @bizid) ";

            // biztips and fizmods are appended as they stand, so each must be empty or a complete
            // condition that begins with its own connective, such as " and ...".
            sql += par.biztips;

            sql += par.fizmods;


            if (par.kivpartner)
                sql += " and PARTNER_CSOPORT.deleted is null ";
            // The group id is written into the text as a number, not bound as a parameter.
            if (par.pcsopid != 0)
                sql += " and sajatcsoport.csoportid=" + par.pcsopid.ToString() + "";

            // The derived table t1 closes the inner select, so the order clause and the readers
            // work with the aliases kodd, megnev, ertek, cmegnev and cikkkod.
            sql += @" ) as t1 ";
            // Ptoplista sums and heads each partner's rows as one run, so they come together.
            sql += " order by kodd ";
            

            return sql;
        }

        /// <summary>
        /// Fills a PDF when output is 0 and a CSV when output is 1. It returns false when the user
        /// cancels the progress dialog or any exception is thrown, and true otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Ptoplista(ref Listaparams parx)
        {
            try
            {
                bool b1;
                Listaparams par; 
                par = parx;

                webkalmarEntities db = new webkalmarEntities(ConnString);
                
                // The current user's id is bound as @anyagkiad on every command built below.
                Int32 kid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool res = true;
                bool bbreak = false;

                // altxml goes into the PDF header filling together with the db context.
                string altxml = GetAltparxml(db);

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

                if (par.output == 0)
                {
                    #region pdf letrehozas parameterezese
                    // The header filling runs before the file name is read back, so pdffilename
                    // gets the name the report holds after that call.
                    pdflistafejlecekkitolt(db, ref PDFReport, par, altxml);
                    par.pdffilename = PDFReport.fname;


                    //font méret beaálítása
                    int fsize = 0;
                    #region fsize  beállítása
                    // Page type 0 gets 8-point rows and any other type gets 9-point rows.
                    if (par.pdfoldaltip == 0) 
                    {
                        fsize = 8;
                    }
                    else
                    {
                        fsize = 9;
                    }
                    #endregion
                    PDFReport.r[1].fontsize = fsize;

                    PDFReport.r[1].fontstyle = 0;
                    // r[1] is given four columns whose widths 10, 20, 50 and 20 add up to its
                    // table width of 100.
                    PDFReport.r[1].oszlopokszama = 4;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = ListaTooltips.TipsDict["kod"];
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].fejlecadat[1] = ListaTooltips.TipsDict["partnerkod"];
                    PDFReport.r[1].szelesseg[1] = 20;
                    PDFReport.r[1].fejlecadat[2] = ListaTooltips.TipsDict["partnernev"];
                    PDFReport.r[1].szelesseg[2] = 50;
                    PDFReport.r[1].fejlecadat[3] = ListaTooltips.TipsDict["ertekisum"];
                    PDFReport.r[1].szelesseg[3] = 20;
                    PDFReport.r[1].igazitas[3] = 2; // jobbra igazitott


                    // r[2] is given three empty header cells whose widths 70, 10 and 20 also add
                    // up to 100. Below it prints an all-blank line after each partner's article
                    // rows.
                    PDFReport.r[2].fontsize = 8;
                    PDFReport.r[2].fontstyle = 1;
                    PDFReport.r[2].oszlopokszama = 3;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].fejlecadat[0] = "";
                    PDFReport.r[2].szelesseg[0] = 70;
                    PDFReport.r[2].fejlecadat[1] = "";
                    PDFReport.r[2].szelesseg[1] = 10;
                    PDFReport.r[2].fejlecadat[2] = "";
                    PDFReport.r[2].szelesseg[2] = 20;
                    PDFReport.r[2].igazitas[2] = 2;

                    #endregion
                }
                //csv letrehozasa
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    csv.Cellamodi(1, ListaTooltips.TipsDict["kod"], csvCellState.texString);
                    csv.Cellamodi(2, ListaTooltips.TipsDict["partnerkod"], csvCellState.texString);
                    csv.Cellamodi(3, ListaTooltips.TipsDict["partnernev"], csvCellState.texString);
                    csv.Cellamodi(4, ListaTooltips.TipsDict["ertekisum"], csvCellState.texString);
                    // Detailed output adds article name and code as columns 5 and 6. Header
                    // writing is the only Write call given true.
                    if (par.reszletes)
                    {
                        csv.Cellamodi(5, ListaTooltips.TipsDict["cikknev"], csvCellState.texString);
                        csv.Cellamodi(6, ListaTooltips.TipsDict["cikkkod"], csvCellState.texString);

                    }
                    csv.Write(true);
                }

                // The summary query is run only to count rows for the progress bar. Every printed
                // row comes from the detailed query sqlt.
                string sql = PtopListasqlosszeallit(par);
                string sqlt = PtopListasqlosszeallit_reszletes(par);

                b1 = true;
                double ert = 0;
                    // pid stays 0, so every run of sqlt with this value reads all partners.
                    Int32 pid = 0;
                    using (SqlConnection cn3 = new SqlConnection(prgvar.ConnectionString))
                    {
                        cn3.Open();
                        SqlCommand sqlComm = new SqlCommand(sql, cn3);
                        SqlCommand sqlCommt = new SqlCommand(sqlt, cn3);
                        sqlComm.Parameters.Add("@feldatum2", SqlDbType.DateTime);
                        // Formatting to a date-only string and parsing it back keeps only the
                        // calendar day of each bound.
                        sqlComm.Parameters["@feldatum2"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy.MM.dd"));

                        sqlComm.Parameters.Add("@feldatum", SqlDbType.DateTime);
                        sqlComm.Parameters["@feldatum"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy.MM.dd"));


						sqlComm.Parameters.Add("@anyagkiad", SqlDbType.Int);
						sqlComm.Parameters["@anyagkiad"].Value = kid;

						// sqlCommt is parameterised here but runs only inside the loop, where
						// @bizid is swapped for each partner.
						sqlCommt.Parameters.Add("@datumtol", SqlDbType.DateTime);
						sqlCommt.Parameters["@datumtol"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy.MM.dd"));

						sqlCommt.Parameters.Add("@datumig", SqlDbType.DateTime);
						sqlCommt.Parameters["@datumig"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy.MM.dd"));


						sqlCommt.Parameters.Add("@anyagkiad", SqlDbType.Int);
						sqlCommt.Parameters["@anyagkiad"].Value = kid;

						sqlCommt.Parameters.Add("@bizid", SqlDbType.Int);
						sqlCommt.Parameters["@bizid"].Value = pid;


						int sorszam = 1;

                        SqlDataReader re = sqlComm.ExecuteReader();
                        if (re.HasRows)
                        {


                            // sum is the row count of the summary query. Loading the reader into a
                            // DataTable is only for counting.
                            int sum = 0;
                            using (var ttm = new DataTable())
                            {
                                ttm.Load(re);
                                sum = ttm.Rows.Count;
                            }
                            // The callback does the work. bw reports progress and cancellation,
                            // wea carries the result and cancel flag, and bbreak is captured so
                            // the method can see a cancel after the dialog closes.
                            ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista készítése folyamatban...", (bw, wea) =>
                            {
                                var worker = bw;
                                #region belso valtozok
                                double szamol = 0.0;
                                double szaml = 0;
                                double categoriaSum = 0.0;
                                // prevpartner 0 means no partner has been read yet, so the first
                                // row starts the first subtotal without printing one.
                                int prevpartner = 0;
                                #endregion
                                string fosszpartner = "";

                                // The outer rows are read from sqlt on a connection of their own,
                                // bound with the same dates and with @bizid 0.
                                using (SqlConnection cnt = new SqlConnection(prgvar.ConnectionString))
                                {
                                    cnt.Open();
                                    SqlCommand sqlCommt1 = new SqlCommand(sqlt, cnt);
                                    sqlCommt1.Parameters.Add(new SqlParameter("@datumtol", System.Data.SqlDbType.DateTime));
                                    sqlCommt1.Parameters["@datumtol"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy.MM.dd"));
                                    sqlCommt1.Parameters.Add(new SqlParameter("@datumig", System.Data.SqlDbType.DateTime));
                                    sqlCommt1.Parameters["@datumig"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy.MM.dd"));
                                    sqlCommt1.Parameters.Add(new SqlParameter("@anyagkiad", System.Data.SqlDbType.Int));
                                    sqlCommt1.Parameters["@anyagkiad"].Value = kid;
                                    sqlCommt1.Parameters.Add(new SqlParameter("@bizid", System.Data.SqlDbType.Int));
                                    sqlCommt1.Parameters["@bizid"].Value = pid;

                                    SqlDataReader re1 = sqlCommt1.ExecuteReader();
                                    if (re1.HasRows)
                                    {
                                        // The loop ends when the reader is exhausted or bbreak has
                                        // been set.
                                        while (re1.Read() && !bbreak)
                                        {

                                            // On cancel the flags are set and the callback returns
                                            // at once, so no final subtotal is printed and the
                                            // method returns false.
                                            if ((bw.CancellationPending == true))
                                            {
                                                bbreak = true;
                                                wea.Cancel = true;
                                                return;
                                            }
                                            else
                                            {
                                                //Perform a time consuming operation and report progress./actualitems
                                                szamol = szamol + 1;
                                                // Progress is rows read over the summary count. For
                                                // example, with sum 200, the 50th row gives
                                                // round(5000 / 200) = 25 percent. A zero count
                                                // leaves szaml unchanged.
                                                if (sum != 0) szaml = Math.Round((szamol * 100) / sum, 0);
                                                worker.ReportProgress((int)szaml, "Statisztika feldolgozása folyamatban...");

                                                if (par.reszletes)
                                                {
                                                    // The subtotal line is printed when the partner code
                                                    // changes, before the new partner's first row. For
                                                    // example, codes 5, 5, 7 with values 10, 20, 4 print
                                                    // "Összesen: 30.00 €" on reaching the third row,
                                                    // then reset. The last partner's 4.00 € is printed
                                                    // after the loop.
                                                    if (prevpartner == 0)
                                                        prevpartner = Convert.ToInt32(re1["kodd"]);
                                                    else if (prevpartner != Convert.ToInt32(re1["kodd"]))
                                                    {
                                                        fosszpartner = "Összesen:               ";
                                                        
                                                        if (par.output == 0)
                                                        {
                                                            PDFReport.r[1].kiirsor(true);
                                                            PDFReport.r[1].fejlecadat[0] = fosszpartner;
                                                            PDFReport.r[1].fejlecadat[1] = "";
                                                            PDFReport.r[1].fejlecadat[2] = "";
                                                            PDFReport.r[1].fejlecadat[3] = categoriaSum.ToString("n2")+" €";
                                                            PDFReport.r[1].sorkiir();
                                                            PDFReport.r[1].kiirsor(false);
                                                        }
                                                        prevpartner = Convert.ToInt32(re1["kodd"]);
                                                        categoriaSum = 0;
                                                    }
                                                }
                                                // The value is added after any reset, so a new
                                                // partner's first row counts toward its own
                                                // subtotal.
                                                categoriaSum += Convert.ToDouble(re1["ertek"]);
								                    }

                                            // Any output other than 0 takes the CSV branch further
                                            // down, not only output 1.
                                            if (par.output == 0)
                                            {
                                                PDFReport.r[1].kiirsor(true);
                                                PDFReport.r[1].fejlecadat[0] = re1["kodd"].ToString();
                                                PDFReport.r[1].fejlecadat[1] = re1["kodd"].ToString();
                                                PDFReport.r[1].fejlecadat[2] = re1["megnev"].ToString();
                                                PDFReport.r[1].fejlecadat[3] = Convert.ToDouble(re1["ertek"]).ToString("n2");
                                                PDFReport.r[1].sorkiir();
                                                PDFReport.r[1].kiirsor(false);

                                                if (par.reszletes)
                                                {
                                                    // @bizid is replaced with this row's partner code,
                                                    // so the detail query returns that partner's rows
                                                    // alone. It runs again for every outer row read.
                                                    sqlCommt.Parameters.Remove(sqlCommt.Parameters["@bizid"]);
                                                    sqlCommt.Parameters.Add(new SqlParameter("@bizid", System.Data.SqlDbType.Int));
                                                    sqlCommt.Parameters["@bizid"].Value = Convert.ToInt32(re1["kodd"]);
                                                    SqlDataReader re2 = sqlCommt.ExecuteReader();

                                                    if (re2.HasRows)
                                                    {
                                                        while (re2.Read() )
                                                        {
                                                            PDFReport.r[1].kiirsor(true);
                                                            PDFReport.r[1].fejlecadat[0] = "";
                                                            PDFReport.r[1].fejlecadat[1] = "";
                                                            PDFReport.r[1].fejlecadat[2] = re2["cmegnev"].ToString();
                                                            PDFReport.r[1].fejlecadat[3] = re2["cikkkod"].ToString();

                                                            PDFReport.r[1].sorkiir();
                                                            PDFReport.r[1].kiirsor(false);
                                                        }
                                                    }
                                                    // re2 is closed before the next outer row so
                                                    // sqlCommt can be executed again on its connection.
                                                    re2.Close();
                                               

                                                    // An empty r[2] line follows each partner's article
                                                    // rows in the detailed PDF.
                                                    PDFReport.r[2].kiirsor(true);
                                                    PDFReport.r[2].fejlecadat[0] = "";
                                                    PDFReport.r[2].fejlecadat[1] = "";
                                                    PDFReport.r[2].fejlecadat[2] = "";
                                                    PDFReport.r[2].sorkiir();
                                                    PDFReport.r[2].kiirsor(false);

                                                }
                                            }
						                else
						                {
							                // Column 1 is marked numeric and the rest are written
							                // as text, including the value formatted with n2.
							                csv.Cellamodi(1, re1["kodd"].ToString(), csvCellState.numeric);
							                csv.Cellamodi(2, re1["kodd"].ToString(), csvCellState.texString);
							                csv.Cellamodi(3, re1["megnev"].ToString(), csvCellState.texString);
							                csv.Cellamodi(4, Convert.ToDouble(re1["ertek"]).ToString("n2"), csvCellState.texString);
                                                // In detailed CSV the partner line leaves the
                                                // article columns empty. It is followed by article
                                                // lines that leave the partner columns empty.
                                                if (par.reszletes)
                                                    {
									                csv.Cellamodi(5,"", csvCellState.texString);
									                csv.Cellamodi(6, "", csvCellState.texString);
                                                    csv.Write(false);
                                                

                                                sqlCommt.Parameters.Remove(sqlCommt.Parameters["@bizid"]);
                                                sqlCommt.Parameters.Add(new SqlParameter("@bizid", System.Data.SqlDbType.Int));
                                                sqlCommt.Parameters["@bizid"].Value = Convert.ToInt32(re1["kodd"]);
                                                SqlDataReader re2 = sqlCommt.ExecuteReader();
                                                if (re2.HasRows)
                                                {
                                                    while (re2.Read())
                                                    {
                                                        csv.Cellamodi(1, "", csvCellState.numeric);
                                                        csv.Cellamodi(2, "", csvCellState.texString);
                                                        csv.Cellamodi(3, "", csvCellState.texString);
                                                        csv.Cellamodi(4, "", csvCellState.texString);
                                                        csv.Cellamodi(5, re2["cmegnev"].ToString(), csvCellState.texString);
                                                        csv.Cellamodi(6, re2["cikkkod"].ToString(), csvCellState.texString);
                                                        csv.Write(false);
                                                        
                                                    }
                                                }
                                                re2.Close();

                                            }
							                else
							                    csv.Write(false);
						                }
                                    }//while
                    
                                    }//if re1
                                    re1.Close();
                                    cnt.Close();
                                }
                                
                                // After the loop the last partner's subtotal is printed, but only
                                // in detailed PDF output. The reset has no effect once the loop is
                                // over.
                                if ((par.output != 0) || (par.reszletes))
                                {
                                    if (par.reszletes)
                                    {
                                        fosszpartner = "Összesen:               ";
                                        if (par.output == 0)
                                        {
                                            PDFReport.r[1].kiirsor(true);
                                            PDFReport.r[1].fejlecadat[0] = fosszpartner;
                                            PDFReport.r[1].fejlecadat[1] = "";
                                            PDFReport.r[1].fejlecadat[2] = "";
                                            PDFReport.r[1].fejlecadat[3] = categoriaSum.ToString("n2")+" €";
                                            PDFReport.r[1].sorkiir();
                                            PDFReport.r[1].kiirsor(false);
                                        }
                                    }                                    
                                    categoriaSum = 0;
                                }
                                wea.Result = "ok";
                            }, new ProgressDialogSettings(true, true, false));
                        }//if re

                        cn3.Close();
                }//cn3

                
                // The PDF is finished, marked for saving and saved only after the dialog has
                // returned, so every row has already been written.
                if (par.output == 0)
                       {
                           PDFReport.Vonalrajzol(0, 100);
                           PDFReport.Veglegesit();
                           PDFReport.kellsave = true;
                           byte[] b = new byte[1];
                           PDFReport.pdfSave(ref b);
                       }

                       if (par.output == 1)
                       {
                           // CSV is saved only when output is 1, even though the loop writes CSV
                           // rows for any output other than 0.
                           csv.Save();
                       }


                       // res is never set to false, so the result depends only on whether the user
                       // cancelled.
                       return res && !bbreak;
            }
            catch
            {
                // Any exception from the queries, the report or the file output turns into a plain
                // false with no message.
                return false;
            }
        }

        /// <summary>
        /// Sums out minus in value per article name and code over the date range, ordered by name.
        /// No row is dropped for a zero total.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string CtopListasqlosszeallit(Listaparams par) //osszesites
        {
            string sql = string.Empty;
            sql += @"
                   SELECT 
                angol.cikkek.cikknev as megnev,
                 angol.cikkek.cikkkod as cikkkod,
			  SUM(os.ertekki - os.ertekbe) as ertek from fejbe INNER JOIN os on(fejbe.id = os.Fejbeid)
                left outer join angol.cikkek ";
            if (par.gyariszamis)
                sql += " on (angol.cikkek.Cikkid=os.cikkid) ";
            else
                sql += " on (angol.cikkek.cikkid=os.cikkid) ";

            // The P_A_T deleted check sits in the join condition, so rows with no live P_A_T match
            // are kept rather than filtered out.
            sql += @" left outer join angol.partnerok on (os.partnerid=angol.partnerok.partnerid) 
				    left outer join angol.P_A_T on (angol.cikkek.cikktipid = angol.P_A_T.Cikktipid and angol.partnerok.Partnertipid = angol.P_A_T.Partnertipid and angol.P_A_T.deleted is null) ";

            if (par.kivcikk)
                sql += " left outer join angol.cikk_csoport on (angol.cikkek.cikkid = angol.cikk_csoport.cikkid)  ";
            // The SAJATCSOPORT join refers to cikk_csoport, which is joined only under kivcikk, so
            // a nonzero cikkcsopid expects kivcikk as well.
            if (par.cikkcsopid != 0)
                sql += " inner join sajatcsoport on (angol.cikk_csoport.csoportid = sajatcsoport.csoportid and sajatcsoport.gyujtoid = 401) ";

            sql += " where  fejbe.teljesitkelt>=@datumtol and fejbe.teljesitkelt<=@datumig";

            sql += par.biztips;

            sql += par.fizmods;

            // raktar is placed inside an IN list as it stands, so it must be a comma-separated
            // list of warehouse ids. An empty or null value means no warehouse filter.
            if ( !string.IsNullOrEmpty(par.raktar)  )
                sql += @" and os.raktid in( " + par.raktar +" )";
            
            if (par.kivcikk)
                sql += " and cikk_csoport.deleted is null ";
            if (par.cikkcsopid != 0)
                sql += " and sajatcsoport.csoportid=" + par.cikkcsopid.ToString() + "";
            
            // Grouping is by name and code, so two articles sharing both are summed into one row.
            sql += " group by angol.cikkek.cikknev, angol.cikkek.cikkkod ";
            sql += " order by megnev ";

            return sql;
        }
        /// <summary>
        /// Same joins and filters as the summed article query, but one row per movement line, with
        /// no grouping and no filter on zero values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string CtopListasqlosszeallit_reszletes(Listaparams par)  //reszletes listas
        {
            string sql = string.Empty;
            sql += @"
                   SELECT * FROM (SELECT 
                angol.cikkek.cikknev as megnev,
                 angol.cikkek.cikkkod as cikkkod,
			  (os.ertekki - os.ertekbe) as ertek from fejbe INNER JOIN os on(fejbe.id = os.Fejbeid)
                left outer join angol.cikkek ";
            if (par.gyariszamis)
                sql += " on (angol.cikkek.Cikkid=os.cikkid) ";
            else
                sql += " on (angol.cikkek.cikkid=os.cikkid) ";

            sql += @"left outer join angol.partnerok on (os.partnerid=angol.partnerok.partnerid) 
				    left outer join angol.P_A_T on (angol.cikkek.cikktipid = angol.P_A_T.Cikktipid and angol.partnerok.Partnertipid = angol.P_A_T.Partnertipid and angol.P_A_T.deleted is null) ";

            if (par.kivcikk)
                sql += " left outer join angol.cikk_csoport on (angol.cikkek.cikkid = angol.cikk_csoport.cikkid)  ";
            if (par.cikkcsopid != 0)
                sql += " inner join sajatcsoport on (angol.cikk_csoport.csoportid = sajatcsoport.csoportid and sajatcsoport.gyujtoid = 401) ";

            sql += @" where  fejbe.teljesitkelt >= @datumtol  and fejbe.teljesitkelt <= @datumig";

            sql += par.biztips;

            sql += par.fizmods;

            if (!string.IsNullOrEmpty(par.raktar))
                sql += @" and os.raktid in( " + par.raktar + " )";

            if (par.kivcikk)
                sql += " and cikk_csoport.deleted is null ";
            if (par.cikkcsopid != 0)
                sql += " and sajatcsoport.csoportid=" + par.cikkcsopid.ToString() + "";

            // Rows are wrapped in the derived table t1 and sorted by article name, so lines of the
            // same name come out next to each other.
            sql += " ) as t1 ";
            sql += " order by megnev ";

            return sql;
        }
    }
}
