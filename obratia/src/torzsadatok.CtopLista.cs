/*
 * Builds a site top list from SQL query results and writes it either into a PDF report object
 * (par.output 0) or a CSV export (par.output 1), with optional per-site demand detail. Ctoplista
 * sets up the chosen output's columns and builds the main and detail query text. It runs the main
 * query once to count rows, then runs it again and walks the rows inside a progress dialog. A row
 * is kept when its site code is in listatarolbajoxi or par.passzivis is set, and each kept row
 * becomes a PDF line or a CSV row; with detail on, the detail query runs per site on its own
 * connection. The Nz... methods assemble query text from fixed fragments, and Engi runs a
 * one-value aggregate query on a caller's connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using obratiacommon;
using System.Windows;
using System.Data.SqlClient;
using obratia.ProgressDialog;
using System.Runtime.CompilerServices;
using obratia;
using kif = obratia.kifejezesek;

namespace obratia
{
	public partial class torzsadatok
	{
		// A toplista beállításai: a karbantartási listában tartott telephelykódok és a naptárban
		// kiválasztott nap (a napi oszlop neve ebből készül).
		public List<string> listatarolbajoxi = new List<string>();
		/// <summary>
		/// Read by Ctoplista for every kept row, where kif.NaptarbolNapNeve turns it into the day
		/// name stored in Cg3; it holds today's date until something sets it.
		/// </summary>
		public DateTime dateEdit2 = DateTime.Today;

		// TORZSLISTA
		/// <summary>
		/// Writes the top list either as PDF (output 0) or CSV (output 1). For each kept site, it
		/// can also write the demand rows when reszletes is set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Ctoplista(ref Listaparams parx)
		{
			// Any exception, from parsing, querying, report writing or saving, is caught and
			// turned into a plain false return with no other signal, so output written before the
			// failure stays as it is.
			try
			{
				// Later assignments such as pdffilename go through par; whether they reach the
				// caller's parx depends on whether Listaparams is a reference type or a value
				// type.
				Listaparams par = parx;
				// Passed by reference to every PDFReport.Sorkiiras call, which may set it; a true
				// value makes the method return false even when every other step succeeded.
				bool bbreak = false;
				List<TOsszesen> csoport = new List<TOsszesen>();
				string numberformat = EncodedStrings.Get(66838);
                // Number format handed to csv.Fcella for the two numeric demand cells in detailed
                // CSV rows.
                string numberformat_excel = EncodedStrings.Get(69080);
				webkalmarEntities db = new webkalmarEntities(ConnString);
				// Bound as the user parameter of both commands; Convert.ToInt32 throws on a
				// non-numeric value, which ends in the catch and a false return.
				int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
				// Nothing below changes this, so the result rests only on bbreak and on reaching
				// the end without an exception.
				bool eredmeny = true;
				SqlDataReader rt = null;
				int hibanr = 0;
				string allapot = string.Empty;
				double ert21 = 0;
				bool ertekkapott = false;

				string altparxml = GetAltparxml(db);
                // The report object is created for both outputs, but it is only laid out, filled
                // and saved when par.output is 0.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // r[1] is the six-column site row and r[2] a four-column bold row; the widths of
                // each row add up to 100, and in Junior mode the customer-code column drops to 0
                // while the city column grows from 35 to 45, keeping the sum at 100.
                if (par.output == 0)
				{
					// Fills the page headers and sets PDFReport.fname, which is copied into
					// par.pdffilename so the caller can find the produced file.
					pdflistafejlecekkitolt(db, ref PDFReport, par, altparxml);
					par.pdffilename = PDFReport.fname;
                    int fonsz = 0;
                    // Page type 0 gets font size 8 for the site rows; any other page type gets 9.
                    if (par.pdfoldaltip == 0) fonsz = 8; else fonsz = 9;
					PDFReport.r[1].fontsize = fonsz;
					PDFReport.r[1].fontstyle = 0;
					PDFReport.r[1].oszlopokszama = 6; // toplista
					PDFReport.r[1].balmargo = 0;
					PDFReport.r[1].tablaszelesseg = 100;
					PDFReport.r[1].fejlecadat[0] = EncodedStrings.Get(152562);
					PDFReport.r[1].szelesseg[0] = 10;
					PDFReport.r[1].fejlecadat[1] = EncodedStrings.Get(154330);
					if (!par.Junior) PDFReport.r[1].szelesseg[1] = 10; else PDFReport.r[1].szelesseg[1] = 0;
					PDFReport.r[1].fejlecadat[2] = EncodedStrings.Get(141248);
					PDFReport.r[1].szelesseg[2] = 15;
					PDFReport.r[1].fejlecadat[3] = EncodedStrings.Get(141268);
					if (!par.Junior) PDFReport.r[1].szelesseg[3] = 35; else PDFReport.r[1].szelesseg[3] = 45;
					if (par.gyariszamis) PDFReport.r[1].fejlecadat[4] = EncodedStrings.Get(141288); else PDFReport.r[1].fejlecadat[4] = EncodedStrings.Get(154346);
					PDFReport.r[1].szelesseg[4] = 20;
					PDFReport.r[1].igazitas[4] = 2;
					PDFReport.r[1].fejlecadat[5] = "";
					PDFReport.r[1].szelesseg[5] = 10;

					PDFReport.r[2].fontsize = 8;
					PDFReport.r[2].fontstyle = 1;
					PDFReport.r[2].oszlopokszama = 4; // összesen
					PDFReport.r[2].balmargo = 0;
					PDFReport.r[2].tablaszelesseg = 100;
					PDFReport.r[2].fejlecadat[0] = "";
					PDFReport.r[2].szelesseg[0] = 60;
					PDFReport.r[2].fejlecadat[1] = "";
					PDFReport.r[2].szelesseg[1] = 10;
					PDFReport.r[2].fejlecadat[2] = "";
					PDFReport.r[2].szelesseg[2] = 20;
					PDFReport.r[2].igazitas[2] = 2;
					PDFReport.r[2].fejlecadat[3] = "";
					PDFReport.r[2].szelesseg[3] = 10;
				}
				// ---------------------------------------------
				csvcreate csv = new csvcreate();
				csv.Listakod = par.listakod;		// exportnál minden listánál meg kell adni
				if (par.output == 1)
				{
					// For CSV output, pdffilename carries the CSV file name, so the caller reads
					// one field whatever the format.
					par.pdffilename = csv.filename;
					// cella modosítások egyenként
					short cellsorsz = 1;
					// Cell numbers start at 1 and advance only for columns actually emitted, so
					// the header numbering matches the data rows below, which skip the same
					// columns under the same Junior and gyariszamis flags.
					csv.Cellamodi(cellsorsz++, EncodedStrings.Get(152562), csvCellState.texString); // telephely
					if (!par.Junior) csv.Cellamodi(cellsorsz++, EncodedStrings.Get(154330), csvCellState.texString); // ügyfélkód
					csv.Cellamodi(cellsorsz++, EncodedStrings.Get(141248), csvCellState.texString); // ügyfélnév
					csv.Cellamodi(cellsorsz++, EncodedStrings.Get(141268), csvCellState.texString); // városnév
					if (par.gyariszamis)
                    {
                        csv.Cellamodi(cellsorsz++, EncodedStrings.Get(141288), csvCellState.texString); // gyari szám
                        csv.Cellamodi(cellsorsz++, EncodedStrings.Get(10680), csvCellState.texString); // rovid nev
                    }
					else
					{
						csv.Cellamodi(cellsorsz++, EncodedStrings.Get(154346), csvCellState.texString); // ügyfél rövidnév
					}
					// ha van részletezett akkor
					if (par.reszletes)
					{
						csv.Cellamodi(cellsorsz++, EncodedStrings.Get(152632), csvCellState.texString); // kereslet
						if (par.gyariszamis)
							csv.Cellamodi(cellsorsz++, EncodedStrings.Get(154388), csvCellState.texString); // issueid
						else
							csv.Cellamodi(cellsorsz++, EncodedStrings.Get(154422), csvCellState.texString); // issuenumber
					}
					// sor mindenkepp
					csv.Write(true);
				}
				// T0 is the site-level query and T1 the per-site detail query; both get the date
				// range and user parameters, and T1 also gets a site id.
				string T0 = CtopListasqlosszeallit(par);
				string T1 = CtopListasqlosszeallit_reszletes(par);

				bool b1 = true;
				double ert = 0;
				int pid = 0;
				// The main query uses prgvar.ConnectionString, while each detail query opens its
				// own connection from ConnString.
				using (SqlConnection sconn = new SqlConnection(prgvar.ConnectionString))
				{
					sconn.Open();
					SqlCommand sqlcomm = new SqlCommand(T0, sconn);
					SqlCommand sqlcommt = new SqlCommand(T1, sconn);

					sqlcomm.Parameters.Add(EncodedStrings.Get(151262), SqlDbType.DateTime);
					// Each date is formatted to text and parsed back before binding, and the
					// detail command repeats the same conversion so both queries see the same
					// range.
					sqlcomm.Parameters[EncodedStrings.Get(151262)].Value = Convert.ToDateTime(par.datumtol.ToString(EncodedStrings.Get(61016)));
					sqlcomm.Parameters.Add(EncodedStrings.Get(151284), SqlDbType.DateTime);
					sqlcomm.Parameters[EncodedStrings.Get(151284)].Value = Convert.ToDateTime(par.datumig.ToString(EncodedStrings.Get(61016)));
					sqlcomm.Parameters.Add(EncodedStrings.Get(152686), SqlDbType.Int);
					sqlcomm.Parameters[EncodedStrings.Get(152686)].Value = kruserid;

					sqlcommt.Parameters.Add(EncodedStrings.Get(151262), SqlDbType.DateTime);
					sqlcommt.Parameters[EncodedStrings.Get(151262)].Value = Convert.ToDateTime(par.datumtol.ToString(EncodedStrings.Get(61016)));
					sqlcommt.Parameters.Add(EncodedStrings.Get(151284), SqlDbType.DateTime);
					sqlcommt.Parameters[EncodedStrings.Get(151284)].Value = Convert.ToDateTime(par.datumig.ToString(EncodedStrings.Get(61016)));
					sqlcommt.Parameters.Add(EncodedStrings.Get(152686), SqlDbType.Int);
					sqlcommt.Parameters[EncodedStrings.Get(152686)].Value = kruserid;
                    sqlcommt.Parameters.Add(EncodedStrings.Get(149374), SqlDbType.Int);
					sqlcommt.Parameters[EncodedStrings.Get(149374)].Value = pid;


					// Numbers only kept rows (toa.rid), starting at 1; rows dropped by the site
					// filter don't advance it.
					int sorszam = 1;
					SqlDataReader re = sqlcomm.ExecuteReader();

					// With no rows no progress dialog appears, and the PDF or CSV is saved with
					// only its headers.
					if (re.HasRows)
					{
						// The first reader is read into a DataTable only to count rows for the
						// progress message; the command is then executed again to get a fresh
						// reader for the walk.
						int jx = 0;
						using (DataTable dt = new DataTable())
						{
							dt.Load(re);
							jx = dt.Rows.Count;
						}
						re = sqlcomm.ExecuteReader();
						// The row loop runs as a lambda inside ProgressDialog.Execute and captures
						// re, PDFReport, csv and the counters, so the state it changes is still
						// visible after the dialog returns.
						ProgressDialogResult result2 = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, EncodedStrings.Get(141658), (bw, we) =>
						{
							hibanr = 0;
							bw.ReportProgress(0, EncodedStrings.Get(141678) + jx);

							while (re.Read())
							{
								// hibanr is reset to 0 for every row and not changed afterwards,
								// so each per-row progress report passes 0.
								hibanr = 0;
								string szervkod = re[EncodedStrings.Get(155490)].ToString();
								// Example: with listatarolbajoxi holding only "A1", a row with
								// code "B2" gets the second state string and is dropped unless
								// par.passzivis is set.
								if (listatarolbajoxi.Contains(szervkod))
								{
									allapot = EncodedStrings.Get(155574); // mukodik, Karbantartási listában lehet mutatni
								}
								else
									allapot = EncodedStrings.Get(155586);

								if ((allapot == EncodedStrings.Get(155574)) || (par.passzivis))
								{
									// The same id column fills the constructor argument, kr2
									// (later the detail query's site parameter) and SzurtMezo.
									TOsszesen toa = new TOsszesen(Convert.ToInt32(re[EncodedStrings.Get(150232)]));
									toa.rid = sorszam;
									toa.kor2l = re[EncodedStrings.Get(155490)].ToString(); // Telephelyko
									toa.kor2 = re[EncodedStrings.Get(152562)].ToString(); // telephelynev
									toa.kor4l = re[EncodedStrings.Get(155544)].ToString(); // orszagkod;
									toa.kor4 = re[EncodedStrings.Get(154330)].ToString(); // ugyfelkod
									toa.kor = re[EncodedStrings.Get(155524)].ToString() + EncodedStrings.Get(11084) + re[EncodedStrings.Get(141268)].ToString();
									if (par.gyariszamis) toa.val = re[EncodedStrings.Get(141288)].ToString(); else toa.val = re[EncodedStrings.Get(154346)].ToString();
									toa.Cg1 = re[EncodedStrings.Get(155606)].ToString() + EncodedStrings.Get(69252) + allapot + EncodedStrings.Get(18660);
									toa.Cg2 = EncodedStrings.Get(155622);
									toa.Cg3 = kif.NaptarbolNapNeve(dateEdit2.Date);
									toa.Cg4 = EncodedStrings.Get(155644);
									// kor is appended to whatever value kor7 already holds in the
									// new object.
									toa.kor7 = toa.kor7 + toa.kor;
									toa.kor8 = re[EncodedStrings.Get(155476)].ToString();
									// A NULL column reads as an empty string, so NULL and empty
									// both get the fixed fallback text.
									if (string.IsNullOrEmpty(toa.kor8)) toa.kor8 = EncodedStrings.Get(155648);
									toa.kr1 = 0;
									toa.kr2 = Convert.ToInt32(re[EncodedStrings.Get(150232)]);

									toa.Mennyiseg = 1;
									toa.Osszertek = 0;
									toa.Frissit = DateTime.Now;

									toa.SzurtMezo = re[EncodedStrings.Get(150232)].ToString();
									// Each comparison is independent; when par.OrderFieldName
									// matches none of the four names, OrderFieldValue keeps
									// whatever TOsszesen gave it.
									if (string.Equals(par.OrderFieldName, EncodedStrings.Get(155488)))
										toa.OrderFieldValue = re[EncodedStrings.Get(155490)].ToString();
									if (string.Equals(par.OrderFieldName, EncodedStrings.Get(152562)))
										toa.OrderFieldValue = re[EncodedStrings.Get(152562)].ToString();
									if (string.Equals(par.OrderFieldName, EncodedStrings.Get(10680)))
										toa.OrderFieldValue = re[EncodedStrings.Get(154330)].ToString();
									if (string.Equals(par.OrderFieldName, EncodedStrings.Get(155544)))
										toa.OrderFieldValue = re[EncodedStrings.Get(155544)].ToString();

									sorszam++;

									// output is
									if (par.output == 0)
									{
										// Fills r[1]'s cells in header order; in Junior mode the
										// customer-code cell is blank and the city cell instead
										// joins the customer code and the city with fixed text.
										PDFReport.r[1].adatsor[0] = re[EncodedStrings.Get(155490)].ToString();
										if (!par.Junior) PDFReport.r[1].adatsor[1] = re[EncodedStrings.Get(154330)].ToString(); else PDFReport.r[1].adatsor[1] = "";
										PDFReport.r[1].adatsor[2] = re[EncodedStrings.Get(155524)].ToString();
										if (!par.Junior) PDFReport.r[1].adatsor[3] = re[EncodedStrings.Get(141268)].ToString(); else PDFReport.r[1].adatsor[3] = re[EncodedStrings.Get(154330)].ToString() + EncodedStrings.Get(154720) + re[EncodedStrings.Get(141268)].ToString() + EncodedStrings.Get(10680);

										if (par.gyariszamis)
										{
											PDFReport.r[1].adatsor[4] = re[EncodedStrings.Get(141288)].ToString();
											PDFReport.r[1].adatsor[5] = re[EncodedStrings.Get(10680)].ToString();
										}
										else
										{
											PDFReport.r[1].adatsor[4] = re[EncodedStrings.Get(154346)].ToString();
											PDFReport.r[1].adatsor[5] = "";
										}
										// Writes the filled row; bbreak goes by reference and may
										// be set here.
										PDFReport.Sorkiiras(ref bbreak);
										if (par.reszletes)
										{
											// Holds the report's row counter across the summary
											// line, which is printed with the counter forced to 1
											// and then restored from this value.
											int eddigikeresleteinek_szama = 0;

											ert = 0;
											b1 = true;
											// A separate connection per kept site lets the detail
											// reader run while the outer reader re is still open
											// on sconn.
											using (SqlConnection sconnt = new SqlConnection(ConnString))
											{

												sconnt.Open();
												// The detail command is shared by all sites and
												// runs on this site's own connection. Its site
												// parameter is set to this row's kr2 before each
												// run, and the initial pid value of 0 only gives
												// the parameter a value when it is created.
												sqlcommt.Parameters[EncodedStrings.Get(149374)].Value = toa.kr2;
												sqlcommt.Connection = sconnt;
												rt = sqlcommt.ExecuteReader();
												// The detail layout in r[3] is rebuilt for every
												// site that has detail rows, just before its first
												// detail line is printed.
												if (rt.HasRows)
												{
													PDFReport.r[3].fontsize = 8;
													PDFReport.r[3].fontstyle = 0;
													PDFReport.r[3].oszlopokszama = 8; // részletezett
													PDFReport.r[3].balmargo = 2;
													PDFReport.r[3].tablaszelesseg = 60;
													PDFReport.r[3].fejlecadat[0] = EncodedStrings.Get(150754);
													PDFReport.r[3].szelesseg[0] = 5;
													PDFReport.r[3].fejlecadat[1] = EncodedStrings.Get(141116);
													PDFReport.r[3].szelesseg[1] = 12;
													PDFReport.r[3].fejlecadat[2] = EncodedStrings.Get(141210);
													PDFReport.r[3].szelesseg[2] = 5;
													PDFReport.r[3].fejlecadat[3] = EncodedStrings.Get(53036);
													PDFReport.r[3].szelesseg[3] = 12;
													PDFReport.r[3].fejlecadat[4] = EncodedStrings.Get(10326);
													PDFReport.r[3].szelesseg[4] = 12;
													PDFReport.r[3].fejlecadat[5] = EncodedStrings.Get(150876);
													PDFReport.r[3].szelesseg[5] = 22;
													PDFReport.r[3].fejlecadat[6] = EncodedStrings.Get(120874);
													PDFReport.r[3].szelesseg[6] = 12;
													PDFReport.r[3].fejlecadat[7] = EncodedStrings.Get(141148);
													PDFReport.r[3].szelesseg[7] = 10;
													PDFReport.r[3].igazitas[7] = 1;
													if (!par.Junior) PDFReport.r[3].fejlecadat[8] = EncodedStrings.Get(141268); else PDFReport.r[3].fejlecadat[8] = EncodedStrings.Get(154720);
													if (!par.Junior) PDFReport.r[3].szelesseg[8] = 22; else PDFReport.r[3].szelesseg[8] = 32;


													while (rt.Read())
														{
														b1 = false;
														ert += Convert.ToDouble(rt[EncodedStrings.Get(150604)]);
														PDFReport.r[3].adatsor[0] = rt[EncodedStrings.Get(147837)].ToString();
														PDFReport.r[3].adatsor[1] = rt[EncodedStrings.Get(135104)].ToString();
														PDFReport.r[3].adatsor[2] = rt[EncodedStrings.Get(156592)].ToString();
														PDFReport.r[3].adatsor[3] = rt[EncodedStrings.Get(120914)].ToString();
														PDFReport.r[3].adatsor[4] = Convert.ToDouble(rt[EncodedStrings.Get(151460)]).ToString(EncodedStrings.Get(153828));
														// A NULL in this column is shown as a fixed
														// placeholder string instead of an empty cell.
														if (!Convert.IsDBNull(rt[EncodedStrings.Get(153848)]))
															PDFReport.r[3].adatsor[5] = rt[EncodedStrings.Get(153848)].ToString();
														else
															PDFReport.r[3].adatsor[5] = EncodedStrings.Get(15608);
														PDFReport.r[3].adatsor[6] = rt[EncodedStrings.Get(151250)].ToString();
														PDFReport.r[3].adatsor[7] = rt[EncodedStrings.Get(151550)].ToString();
														if (!par.Junior) PDFReport.r[3].adatsor[8] = rt[EncodedStrings.Get(151586)].ToString(); else PDFReport.r[3].adatsor[8] = rt[EncodedStrings.Get(56074)].ToString();
														PDFReport.Sorkiiras(ref bbreak);
														eddigikeresleteinek_szama = PDFReport.sorszamlalo;
													}

													// kereslet mennyisegek van kiirva
													PDFReport.sorszamlalo = 1;
													PDFReport.r[3].adatsor[0] = EncodedStrings.Get(121156); // Keletkezett
													PDFReport.r[3].adatsor[1] = Convert.ToDouble(ert21 = ert + toa.naperteke(par.datumtol, DateTime.Now)).ToString(EncodedStrings.Get(153828));
													PDFReport.r[3].adatsor[2] = EncodedStrings.Get(136104);
													PDFReport.r[3].adatsor[3] = Convert.ToDouble(ert).ToString(EncodedStrings.Get(153828));
													PDFReport.r[3].adatsor[4] = EncodedStrings.Get(136104);
													PDFReport.r[3].adatsor[5] = "";
													PDFReport.r[3].adatsor[6] = EncodedStrings.Get(136104);
													PDFReport.r[3].adatsor[7] = EncodedStrings.Get(136104);
													PDFReport.Sorkiiras(ref bbreak);

													// Draws a line after each site's detail block,
													// before the next site row.
													PDFReport.Vonalrajzol(0, 100);
													// folytatni kell az eredeties sorszamlaloval

													PDFReport.sorszamlalo = eddigikeresleteinek_szama;
													ertekkapott = true;

												} // van rowssz
											} // end of using connection
										} // end of reszletes
									} //pdfoutput 0

									// csv output
									if (par.output == 1)
									{
										// The data row repeats the header's column choices, so its
										// cell numbers line up with the header written at the
										// start.
										short cellsorsz = 1;
										csv.Cella(cellsorsz++, re[EncodedStrings.Get(155490)].ToString());
										if (!par.Junior) csv.Cella(cellsorsz++, re[EncodedStrings.Get(154330)].ToString());
										csv.Cella(cellsorsz++, re[EncodedStrings.Get(155524)].ToString());
										csv.Cella(cellsorsz++, re[EncodedStrings.Get(141268)].ToString());
										if (par.gyariszamis)
                                        { 
										    csv.Cella(cellsorsz++, re[EncodedStrings.Get(141288)].ToString());
										    csv.Cella(cellsorsz++, re[EncodedStrings.Get(10680)].ToString());
                                        }
										else
											csv.Cella(cellsorsz++, re[EncodedStrings.Get(154346)].ToString());
										if (par.reszletes)
										{
											int eddigikeresleteinek_szama = 0;

											ert = 0;
											b1 = true;
											using (SqlConnection sconnt = new SqlConnection(ConnString))
											{

												sconnt.Open();
												sqlcommt.Parameters[EncodedStrings.Get(149374)].Value = toa.kr2;
												sqlcommt.Connection = sconnt;
												rt = sqlcommt.ExecuteReader();
												if (rt.HasRows)
												{
													// CSV detail folds all of a site's detail rows into
													// one set of cells: the value column is summed,
													// while the two text columns keep only the last
													// row's values.
													string azors4 = "", azors34 = "";
													double azertek = 0;
													while (rt.Read())
														{
														azertek += Convert.ToDouble(rt[EncodedStrings.Get(150604)]);
														azors4 = rt[EncodedStrings.Get(151250)].ToString();
														if (par.gyariszamis) azors34 = rt[EncodedStrings.Get(151550)].ToString(); else azors34 = rt[EncodedStrings.Get(151586)].ToString();
													}
													// Detail cells continue from the cell number the
													// base columns reached.
													short cellsorsz1 = cellsorsz;
													csv.Cella(cellsorsz1++, EncodedStrings.Get(136104)); //Keresleti kód
                                                    csv.Fcella(cellsorsz1++, azertek, numberformat_excel);
                                                    // Unlike the PDF summary, the CSV writes the summed
                                                    // value and naperteke as two separate cells instead
                                                    // of adding them.
                                                    csv.Fcella(cellsorsz1++, toa.naperteke(par.datumtol, DateTime.Now), numberformat_excel); // Keresleti érték
													csv.Cella(cellsorsz1++, azors4); // Keresleti érték
													csv.Cella(cellsorsz1, azors34); // Keresleti érték
												}
											}
										}
										// Ends the row whether or not detail cells were added, so
										// a site without detail rows gets only its base cells.
										csv.Write(false);
									} // csv ouput

								}

								// ---------------------------------------------
								bw.ReportProgress(hibanr);
							} // end of while
						}, new ProgressDialogSettings(true, true, false));
					}
					sconn.Close();
				}

				// Finishes the PDF after the loop: a closing line, Veglegesit, then pdfSave with
				// kellsave set; the one-byte array goes by reference, and whatever pdfSave puts in
				// it is not read here.
				if (par.output == 0)
				{
					PDFReport.Vonalrajzol(0, 100);
					PDFReport.Veglegesit();
					PDFReport.kellsave = true;
					byte[] bytes = new byte[1];
					PDFReport.pdfSave(ref bytes);
				} // toplista output 0


				if (par.output == 1)
				{
					csv.Save();
				}


				// True only when no exception occurred and no Sorkiiras call set bbreak.
				return (eredmeny && (!bbreak));
			}
				catch
				{
					return false;
				}
		}

		/// <summary>
		/// Builds query text by joining fixed fragments; par.biztips is placed as text between two
		/// fragments, and one more fragment is added only when par.kruserid is not 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string NzListasqlosszeallit(Listaparams par)
		{
			string osszeallit = string.Empty;
			osszeallit += EncodedStrings.Get(154476);
			osszeallit += EncodedStrings.Get(154724);
            osszeallit += EncodedStrings.Get(154870);
            osszeallit += EncodedStrings.Get(132618) + par.biztips + EncodedStrings.Get(129772);
			if (par.kruserid != 0)
			{
				osszeallit += EncodedStrings.Get(155008);
			}
            osszeallit += EncodedStrings.Get(155062);
            osszeallit += EncodedStrings.Get(155182);
			return osszeallit;
		}

		/// <summary>
		/// Same pattern with a longer fragment list, sharing several fragments with Engi and the
		/// same biztips insertion and kruserid condition.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string NzListasqlosszeallit_reszletes(Listaparams par)
		{
			string osszeallit = string.Empty;
			osszeallit += EncodedStrings.Get(155212);
			osszeallit += EncodedStrings.Get(155504);
            osszeallit += EncodedStrings.Get(155600);
            osszeallit += EncodedStrings.Get(155656);
            osszeallit += EncodedStrings.Get(128470);
            osszeallit += EncodedStrings.Get(155688);
            osszeallit += EncodedStrings.Get(155732);
            osszeallit += EncodedStrings.Get(132618) + par.biztips + EncodedStrings.Get(129772);
			if (par.kruserid != 0)
			{
				osszeallit += EncodedStrings.Get(155008);
			}
            osszeallit += EncodedStrings.Get(155768);
            osszeallit += EncodedStrings.Get(155824);
            osszeallit += EncodedStrings.Get(155880);
            osszeallit += EncodedStrings.Get(155940);
            osszeallit += EncodedStrings.Get(156030);
			return osszeallit;
		}

		/// <summary>
		/// Runs a one-row aggregate query on the caller's open connection and returns one named
		/// column as a double, or 0 when no row comes back or the value is NULL.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double Engi(int biztipid, int fizmodid, DateTime tol, int kruserid, SqlConnection sconn, string devrovnev)
		{
			double re = 0;

			string T0 = "";
			T0 += EncodedStrings.Get(156060);
			T0 += EncodedStrings.Get(156246);
            T0 += EncodedStrings.Get(155600);
			// An empty or null devrovnev selects a different fragment, but the devrovnev parameter
			// is bound in both cases.
			if (string.IsNullOrEmpty(devrovnev)) T0 += EncodedStrings.Get(134116); else T0 += EncodedStrings.Get(156300);
            T0 += EncodedStrings.Get(155656);
            T0 += EncodedStrings.Get(128470);
            T0 += EncodedStrings.Get(155688);
			// biztipid, fizmodid and kruserid are written into the text as numbers; fizmodid 0
			// takes an alternative fragment, and kruserid 0 adds no user condition.
			T0 += EncodedStrings.Get(156358) + biztipid.ToString() + EncodedStrings.Get(10680);
			if (fizmodid != 0) T0 += EncodedStrings.Get(156392) + fizmodid.ToString() + EncodedStrings.Get(10680); else T0 += EncodedStrings.Get(156426);
			T0 += EncodedStrings.Get(118146);
			if (kruserid != 0)
			{
				T0 += EncodedStrings.Get(156520) + kruserid.ToString();
			}
			SqlCommand ttcomm = new SqlCommand(T0, sconn);
			ttcomm.Parameters.Add(EncodedStrings.Get(151262), SqlDbType.DateTime);
			ttcomm.Parameters[EncodedStrings.Get(151262)].Value = Convert.ToDateTime(tol.ToString(EncodedStrings.Get(61016)));
			// Bound as VarChar with size 3.
			ttcomm.Parameters.Add(EncodedStrings.Get(156554), SqlDbType.VarChar, 3);
			ttcomm.Parameters[EncodedStrings.Get(156554)].Value = devrovnev;
			SqlDataReader ret = ttcomm.ExecuteReader();
			if (ret.HasRows)
			{
				// Only the first row is read, which fits a query that returns a single aggregate
				// row.
				ret.Read();
				re = (ret.IsDBNull(ret.GetOrdinal(EncodedStrings.Get(156578)))) ? 0 : Convert.ToDouble(ret[EncodedStrings.Get(156578)]);
			}
			// Closed before returning so that the caller's connection can run its next command.
			ret.Close();

			return re;
		}
    }
}
