/*
 * Produces partner printouts from SQL Server query results. Etikettlista lays out address labels
 * in a grid on PDF pages. Partnerlista writes a partner table either as a PDF or as a CSV file,
 * and can add each partner's site and card rows, read on connections opened for that partner. Both
 * methods read their settings with PartnerListaParamsKiolvas, bind the same three filter
 * parameters, count the rows through a DataTable, and then re-run the query and walk the reader
 * inside a ProgressDialog callback that reports a percentage and checks for cancellation. The two
 * Mezostrir_ helpers turn the current reader row into label text, and Getcikklistaseged assembles
 * data for an item-list selector.
 */
namespace obratia
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
	using System.Linq;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using obratiacommon;

    public partial class torzsadatok
    {
		/// <summary>
		/// Builds label text from the current reader row at a detail level. Id 0 gives irszam, id 1
		/// gives irszam and varos, and id 2 gives irszam, varos, utca, upotth, kozterulet, khelyseg
		/// and bankszamla. Any other id gives an empty string. NULL columns are skipped, and each
		/// value after the first gets a leading space. For example, with irszam NULL and varos
		/// "Szeged", id 1 yields " Szeged" with a leading space. GetOrdinal throws if the reader
		/// lacks a named column, so the query must return every column that the requested level
		/// uses.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Mezostrir_telephely(int id, SqlDataReader re)
		{
		    string s = string.Empty;

            if (id==0)
            {
                s+=(re.IsDBNull(re.GetOrdinal("irszam")) ? "" : re["irszam"].ToString());
            }
            if (id == 1)
            {
                s += (re.IsDBNull(re.GetOrdinal("irszam")) ? "" : re["irszam"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("varos")) ? "" : " " + re["varos"].ToString());
            }
            if (id == 2)
            {
                // Level 2 starts again from irszam and varos instead of continuing after level 1,
                // so Etikettlista's three consecutive lines each repeat irszam.
                s += (re.IsDBNull(re.GetOrdinal("irszam")) ? "" : re["irszam"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("varos")) ? "" : " " + re["varos"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("utca")) ? "" : " " + re["utca"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("upotth")) ? "" : " " + re["upotth"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("kozterulet")) ? "" : " " + re["kozterulet"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("khelyseg")) ? "" : " " + re["khelyseg"].ToString());
                s += (re.IsDBNull(re.GetOrdinal("bankszamla")) ? "" : " " + re["bankszamla"].ToString());
            }
		    return s ;
		}

		/// <summary>
		/// Returns vabankszamla1 for id 0 and vabankszamla2 for id 1, or an empty string when that
		/// column is NULL or the id is anything else. Only the column for the requested id is
		/// looked up.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Mezostrir_vevokartya(int id, SqlDataReader re)
		{
            string s = string.Empty;
            if (id == 0)
            {
                s += (re.IsDBNull(re.GetOrdinal("vabankszamla1")) ? "" : re["vabankszamla1"].ToString());
            }
            if (id == 1)
            {
                s += (re.IsDBNull(re.GetOrdinal("vabankszamla2")) ? "" : re["vabankszamla2"].ToString());
            }

            return s;


        }

        /// <summary>
        /// Draws one label per query row into a PDF and stores the file name in par.pdffilename
        /// before drawing starts. The file is saved unless the progress dialog was cancelled. The
        /// method returns true on completion and false on cancellation or on any exception, which
        /// the outer catch swallows. That includes the case where no label definition matches
        /// par.etikettid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Etikettlista(ref Listaparams par)
        {
            try
            {
                PartnerListaParams ppar;
                string varos;
				bool Resd=true;
                webkalmarEntities wkdc = new webkalmarEntities(ConnString);
				string telj=GetAltparxml(wkdc);


				TPDFReport PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(),false);
				// The name joins PdfListDir, "vevoetikett", listakod, an underscore and the user's
				// kruserid. For example, listakod 3 and kruserid 17 give "vevoetikett3_17.pdf".
				PDFReport.fname=prgvar.PdfListDir + "vevoetikett" + par.listakod.ToString() + "_" + prgvar.Aktuseradat.kruserid.ToString() + ".pdf"; 
                par.pdffilename = PDFReport.fname;

				ppar=PartnerListaParamsKiolvas(par.listakod);
				// Sorting only orders the field list. The checks below use Exists, so the order
				// does not change which lines are printed.
				ppar.EtikettListaAdat = ppar.EtikettListaAdat.OrderBy(zz => zz.oid).ToList();

				EtikettAdat egyetikett=null;

				// The scan continues after a match, so with duplicate ids the last matching
				// definition wins. With no match egyetikett stays null, the first dereference
				// below throws, and the outer catch returns false.
				foreach(EtikettAdat ea in ppar.Etikettek)
				{
					if (ea.id==par.etikettid)
						egyetikett=ea;
				}


				// Page size, label size, margins, font and barcode dimensions all come from the
				// chosen label definition.
				double lapwidth = egyetikett.elapszelesseg ;
				double lapheight = egyetikett.elapmagassag;
				double EtikettWidth = egyetikett.eetikettszelesseg ;
				double EtikettHeight = egyetikett.eetikettmagassag;

				double lapbalmargo=egyetikett.ebalmargo;
				double lapfelsomargo=egyetikett.efelsomargo;
				double etikettbalmargo=egyetikett.eetikettbalmargo;
				
				double fontmeret=egyetikett.efontmeret;
				string fontnev=egyetikett.efontnev;
				int fontstilus=egyetikett.efontstilus;
				
				int vmagas=egyetikett.evonalkodmagassag;
				int vszeles=egyetikett.evonalkodszelesseg;
				
				// Labels per row and rows per page are the whole counts that fit after the left
				// and top margins. A 210 x 297 page with margins 5 and 10 and 70 x 37 labels gives
				// floor(205/70) = 2 columns and floor(287/37) = 7 rows, so 14 labels per page. If
				// a label is larger than the printable area, a count is 0, and the page-break
				// modulus below then throws inside the callback.
				int etettoszlop = (int)Math.Floor((lapwidth - lapbalmargo) / EtikettWidth);
				int etikettsor = (int)Math.Floor((lapheight - lapfelsomargo) / EtikettHeight);

				double EtikettbalsarokX = 0;
				double EtikettbalsarokY = 0;
				double pos = 0;
				string ss = string.Empty;
				// ebalm is a fixed 5 mm inset used for both the X and the Y offsets of text inside
				// a label. efelso adds another 5 mm to the barcode's vertical position.
				double ebalm = 5;
				double efelso=5;
				PDFReport.Oldaltipus = 0;  //álló
				PDFReport.FontSelect(fontstilus ,fontnev, fontmeret );
				PDFReport.PDF.SetTextAlign(TextAlign.Left);
				// Units are switched to millimetres before the page size is set, so lapwidth,
				// lapheight and every coordinate below are read as millimetres.
				PDFReport.PDF.SetMeasurementUnits(Measurement.Millimeters);
				PDFReport.PDF.SetPageDimensions(lapwidth, lapheight);
				
				int sori=1;					//kezdősor
				int oszlopi=1;				//kezdő oszlop


				// All three parameters are always added. Each one gets DBNull when its filter in
				// par is null or empty, otherwise the filter string.
				string sql=Etikettsqlosszeallit(par,ppar);
				bool bbreak=false;
								
				
				using (SqlConnection con= new SqlConnection(prgvar.ConnectionString))
				{
					con.Open();
					
					SqlCommand sqlcomm = new SqlCommand(sql,con);
					sqlcomm.Parameters.Add("@orszagkod", SqlDbType.VarChar,30);
					if (!string.IsNullOrEmpty(par.orszag))
						sqlcomm.Parameters["@orszagkod"].Value=par.orszag;
					else
						sqlcomm.Parameters["@orszagkod"].Value=DBNull.Value;
                    
                    sqlcomm.Parameters.Add("@torzsorszagkod", SqlDbType.VarChar, 30);
					if (!string.IsNullOrEmpty(par.torszag))
						sqlcomm.Parameters["@torzsorszagkod"].Value = par.torszag;
					else
						sqlcomm.Parameters["@torzsorszagkod"].Value = DBNull.Value;

                    sqlcomm.Parameters.Add("@vevokartyaazon", SqlDbType.VarChar, 30);
					if (!string.IsNullOrEmpty(par.vevokartya))
						sqlcomm.Parameters["@vevokartyaazon"].Value = par.vevokartya;
					else
						sqlcomm.Parameters["@vevokartyaazon"].Value = DBNull.Value;



					// j is taken from a DataTable load so the progress dialog has a total row
					// count for its percentage; the load closes the reader, so it is reopened.
					SqlDataReader re = sqlcomm.ExecuteReader();

					if (re.HasRows)
					{
                        int j = 0;
                        using (DataTable dt = new DataTable())
                        {
                            dt.Load(re);
                            j = dt.Rows.Count;
                        }
                        // The second ExecuteReader restarts the result set, and the immediate Read
                        // puts it on the first row. This is needed because each pass draws the
                        // current row and advances only at its end.
                        re = sqlcomm.ExecuteReader(); re.Read();
                        // The drawing runs inside the dialog callback. It updates the captured
                        // PDFReport, pos and bbreak, and bbreak is read again after Execute
                        // returns.
                        ProgressDialog.ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Nyomtatványkészítés ... ", (reportExportStatus, sender) =>
                        {
                            try
                            {
                                for (int i = 1; i <= j; i++)
                                {

                                    // pos counts labels already placed in the current row. It is 0
                                    // only for the first label and after a page break, and those
                                    // labels anchor at the margins. When pos reaches etettoszlop,
                                    // the label drops one EtikettHeight and restarts at the left
                                    // margin; otherwise it moves right by pos widths. With 2
                                    // columns, label 1 sits at the margin, label 2 at margin +
                                    // width, and label 3 back at the margin one row lower.
                                    if (pos == 0)
                                    {
                                        EtikettbalsarokX = lapbalmargo;
                                        EtikettbalsarokY = lapfelsomargo;
                                    }
                                    else
                                    {
                                        if (pos >= etettoszlop)
                                        {
                                            pos = 0;
                                            EtikettbalsarokX = lapbalmargo;
                                            EtikettbalsarokY = EtikettbalsarokY + EtikettHeight;
                                            sori = 1; oszlopi = 1;
                                        }
                                        else
                                        {
                                            EtikettbalsarokX = lapbalmargo + (pos * EtikettWidth);
                                            oszlopi = oszlopi + 1;
                                        }
                                    }
                                    varos = string.Empty;
                                    if (!re.IsDBNull(re.GetOrdinal("varos")))
                                    {
                                        varos += re["varos"].ToString();
                                    }

                                    // varos is centred across the label, ebalm below its top. If
                                    // its measured width is 40 or more, it is drawn with fontmeret
                                    // - 2 and the configured font is restored, so later lines keep
                                    // the normal size.
                                    String oldszov = varos;
                                    int oldszel = PDFReport.PDF.GetTextWidth(oldszov);
                                    pos++;
                                    PDFReport.PDF.SetTextAlign(TextAlign.Center);
                                    PDFReport.PDF.SetXY((EtikettbalsarokX + (EtikettWidth / 2)), (EtikettbalsarokY + ebalm));
                                    if (oldszel < 40)
                                        PDFReport.Esz(oldszov, TextAlign.Center);
                                    else
                                    {
                                        PDFReport.FontSelect(fontstilus, fontnev, fontmeret - 2);
                                        PDFReport.Esz(oldszov, TextAlign.Center);
                                        PDFReport.FontSelect(fontstilus, fontnev, fontmeret);
                                    }
                                    PDFReport.PDF.SetTextAlign(TextAlign.Left);
                                    PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 12);
                                    // Each optional line prints only when EtikettListaAdat holds
                                    // an entry with m1 "kod" and the matching m2 key. The lines
                                    // sit at fixed offsets of 12, 17, 21, 25, 33, 37 and 49 mm
                                    // from the label top, so a line that is not selected leaves
                                    // its slot blank instead of moving the lines below it up.
                                    if (ppar.EtikettListaAdat.Exists(zz => zz.m1 == "kod" && zz.m2 == "vevonev"))
                                    {
                                        oldszov = re["vnev"].ToString();
                                        PDFReport.Esz(oldszov, TextAlign.Left);
                                    }
                                    // The "telj" entry prints Mezostrir_telephely levels 0, 1 and
                                    // 2 on three lines, 4 mm apart.
                                    if (ppar.EtikettListaAdat.Exists(zz => zz.m1 == "kod" && zz.m2 == "telj"))
                                    {
                                        PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 17);
                                        oldszov = Mezostrir_telephely(0, re);
                                        PDFReport.Esz(oldszov, TextAlign.Left);

                                        PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 21);
                                        oldszov = Mezostrir_telephely(1, re);
                                        PDFReport.Esz(oldszov, TextAlign.Left);

                                        PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 25);
                                        oldszov = Mezostrir_telephely(2, re);
                                        PDFReport.Esz(oldszov, TextAlign.Left);
                                    }

                                    if (ppar.EtikettListaAdat.Exists(zz => zz.m1 == "kod" && zz.m2 == "vacimzerv"))
                                    {
                                        PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 33);
                                        oldszov = Mezostrir_vevokartya(0, re);
                                        PDFReport.Esz(oldszov, TextAlign.Left);
                                    }
                                    if (ppar.EtikettListaAdat.Exists(zz => zz.m1 == "kod" && zz.m2 == "vacimkest"))
                                    {
                                        PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 37);
                                        oldszov = Mezostrir_vevokartya(1, re);
                                        PDFReport.Esz(oldszov, TextAlign.Left);
                                    }
                                    if (ppar.EtikettListaAdat.Exists(zz => zz.m1 == "kod" && zz.m2 == "vaadoszam"))
                                    {
                                        PDFReport.PDF.SetXY(EtikettbalsarokX + ebalm, EtikettbalsarokY + 49);
                                        oldszov = re["vaadoszam"].ToString();
                                        PDFReport.Esz(oldszov, TextAlign.Left);
                                    }
                                    // Centring and position are set for the barcode even when it
                                    // is not drawn. When it is selected and vaadoszam is not NULL,
                                    // the value passes through Ean13M and is drawn in the barcode
                                    // font, fitted to vszeles by vmagas, 5 + 5 + 27 = 37 mm below
                                    // the label top. The label font and left alignment are then
                                    // restored so the next label starts normally.
                                    PDFReport.PDF.SetTextAlign(TextAlign.Center);
                                    PDFReport.PDF.SetXY(EtikettbalsarokX - 3 + (EtikettWidth / 2), EtikettbalsarokY + 41);
                                    if (ppar.EtikettListaAdat.Exists(zz => zz.m1 == "vonalkod" && zz.m2 == "vaadoszamot"))
                                    {
                                        if (!re.IsDBNull(re.GetOrdinal("vaadoszam")))
                                        {
                                            ss = re["vaadoszam"].ToString();
                                            ss = obratiacommon.strproc.Ean13M(ss);
                                            PDFReport.PDF.SetFont(obratiacommon.strproc.FreePath + prgvar.vonalkodfont + ".ttf", EncodingType.Unicode);
                                            PDFReport.PDF.SetFontMode(Mode.Normal, 1);
                                            PDFReport.PDF.SetFitTextWidthData(vszeles, ss);
                                            PDFReport.PDF.SetFitTextHeightData(vmagas, ss);
                                            PDFReport.PDF.InsertTextOutput(EtikettbalsarokX + 2 + (EtikettWidth / 2), EtikettbalsarokY + ebalm + efelso + 27, ss, 1);
                                            PDFReport.FontSelect(fontstilus, fontnev, fontmeret);
                                            PDFReport.PDF.SetTextAlign(TextAlign.Left);
                                        }
                                    }


                                    // When Read returns false, i jumps past j and ends the loop,
                                    // even if fewer rows came back than were counted.
                                    if (re.Read() == false)
                                    { i = j + 1; }

                                    if (sori < etikettsor)
                                    { }
                                    else { sori = 1; }


                                    // When the page is full and rows remain, a new page is started
                                    // and the grid origin and counters are reset.
                                    if (i < j && i % (etettoszlop * etikettsor) == 0)
                                    {
                                        // With 14 labels per page and 30 rows, new pages follow
                                        // labels 14 and 28. No page follows the last label,
                                        // because i < j fails.
                                        PDFReport.PDF.InsertPage();
                                        pos = 0;

                                        sori = 1;
                                        oszlopi = 1;
                                        EtikettbalsarokX = lapbalmargo;
                                        EtikettbalsarokY = lapfelsomargo;
                                    }
                                    
                                        // Progress is the share of counted rows drawn.
                                        // Cancellation sets bbreak and leaves the callback, so the
                                        // PDF is not saved and the method returns false.
                                        reportExportStatus.ReportProgress((int)(((double)i / j) * 100));
                                        if (reportExportStatus.CancellationPending)
                                        {
                                            bbreak = true;
                                            return;
                                        }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception while drawing is shown in a message box and ends
                                // the loop. bbreak stays false, so the labels drawn so far are
                                // still saved and the method returns true.
                                vvmessagebox.message("nyomtatasfoly", ex.Message, "ok", "warning.png");
                            }
                        }, new ProgressDialog.ProgressDialogSettings(true, true, false));
                    }
					
					con.Close();
					
				}

                // With no rows the dialog never runs, and the PDF is saved without any labels.
                if (!bbreak)
                {
                    PDFReport.kellsave = true;
                    byte[] b = new byte[1]; ;
                    PDFReport.pdfSave(ref b);
                }


				return Resd && !bbreak;
			}
			catch {return false;}
		}

		/// <summary>
		/// Writes one line per partner from the Partnerlistasqlosszeallit query. par.output 0 gives
		/// a PDF table, 1 gives a CSV file, and any other value saves neither. Under each partner
		/// line it can add site rows (par.telephelyis) and card rows (par.vevokartyais), each read
		/// through a connection opened for that partner. The output name goes to par.pdffilename in
		/// both modes. After cancellation the file is still saved, and only the false return
		/// reports it. Any exception also returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Partnerlista(ref Listaparams parx)
		{
			try
			{
			TPDFReport PDFReport;
			PartnerListaParams ppar;
		    var par=parx;
		    bool bbreak=false;
		    bool vanmegjegyzes = false;
		    bool vantelephely=false;
		    bool vanvevokartya=false;
		    List<TOsszesen> oo=new List<TOsszesen>();

			webkalmarEntities wkdc = new webkalmarEntities(ConnString);
			Int32 vizspec=Convert.ToInt32(prgvar.Aktuseradat.kruserid);
			bool Resd=true;
			string telj=GetAltparxml(wkdc);
			

			ppar=PartnerListaParamsKiolvas(par.listakod);
			
			// All three field lists are sorted by oid. The header loops and the per-row loops walk
			// the same sorted lists, which keeps captions and values in the same order.
			ppar.PartnerListaAdat = ppar.PartnerListaAdat.OrderBy(zz => zz.oid).ToList();
			ppar.PartnerListaAdattelephely = ppar.PartnerListaAdattelephely.OrderBy(zz => zz.oid).ToList();
			ppar.PartnerListaAdatvevokartya = ppar.PartnerListaAdatvevokartya.OrderBy(zz => zz.oid).ToList();

					
			PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(),false);
			
			// Only PDF mode calls pdflistafejlecekkitolt, which sets PDFReport.fname, and that
			// name is then copied to par.pdffilename.
			if (par.output==0)
			{
			pdflistafejlecekkitolt(wkdc, ref PDFReport, par,telj);
			par.pdffilename=PDFReport.fname;
			}
			//Lista fejléce


			int jj=0;

			// The main header r[1] gets one column per selected field other than id 5. Each
			// column's width is its fsize as a percentage of the summed fsize: 10 and 30 give 25
			// and 75, and three equal fields give 33 each. oszlopokszama is the field count plus
			// one. Id 5 never becomes a PDF column.
			if (par.output==0)
			{
				int i=0;
				foreach(EtikettListaAdat ea in ppar.PartnerListaAdat)
					if (ea.b && ea.id!=5) {i=i+1;jj=jj+Convert.ToInt32(ea.fsize);} 
					
				PDFReport.r[1].fontsize=8;
				PDFReport.r[1].fontstyle=2;
				PDFReport.r[1].oszlopokszama=i+1;
				PDFReport.r[1].balmargo=0;
				PDFReport.r[1].tablaszelesseg=100;

				vanmegjegyzes=false;
			
				i=0;
				foreach(EtikettListaAdat ea in ppar.PartnerListaAdat)
				{
					if (ea.b)
					{
						if (ea.id!=5)
						{
							PDFReport.r[1].fejlecadat[i]=ea.nev;
							PDFReport.r[1].szelesseg[i]=Convert.ToInt32(ea.fsize*100d/jj);
							i=i+1;
						}
						else
						{
							vanmegjegyzes=true;
						}
					}
				}
			//Lista fejléce vége




			//  sor fejlécek
				PDFReport.r[2].fontsize=8;
				// r[2] is a two-column 10/90 row format with a left margin of 3. The site and card
				// blocks pass it to SorKiir together with their element lists.
				PDFReport.r[2].fontstyle=1;
				PDFReport.r[2].oszlopokszama=2;
				PDFReport.r[2].tablaszelesseg=100;
				PDFReport.r[2].balmargo=3;
				PDFReport.r[2].szelesseg[1]=10;
				PDFReport.r[2].szelesseg[2]=90;


    		// r[3] for sites and r[4] for cards are sized the same way from their own lists. When
    		// no field of a kind is selected, jj stays 0, but the width loop then visits nothing,
    		// so there is no division. vantelephely and vanvevokartya record whether any such
    		// field is selected.
    		jj=0;
			i=0;
			foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
				if (ea.b) {i=i+1;jj=jj+Convert.ToInt32(ea.fsize); vantelephely=true;}

			PDFReport.r[3].fontsize=8;
			PDFReport.r[3].oszlopokszama=i+1;
			PDFReport.r[3].tablaszelesseg=100;
			PDFReport.r[3].balmargo=3;
		
			i=0;
			foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
			{
				if (ea.b)
				{
					PDFReport.r[3].fejlecadat[i]=ea.nev;
					PDFReport.r[3].szelesseg[i]=Convert.ToInt32(ea.fsize*100d/jj);
					i=i+1;
				}
			}


			jj=0;
			i=0;
			foreach(EtikettListaAdat ea in ppar.PartnerListaAdatvevokartya)
				if (ea.b) {i=i+1;jj=jj+Convert.ToInt32(ea.fsize);vanvevokartya=true;} 


			PDFReport.r[4].fontsize=8;
			PDFReport.r[4].oszlopokszama=i+1;
			PDFReport.r[4].tablaszelesseg=100;
			PDFReport.r[4].balmargo=3;
		
			i=0;
			foreach(EtikettListaAdat ea in ppar.PartnerListaAdatvevokartya)
			{
				if (ea.b)
				{
					PDFReport.r[4].fejlecadat[i]=ea.nev;
					PDFReport.r[4].szelesseg[i]=Convert.ToInt32(ea.fsize*100d/jj);
					i=i+1;
				}
			}

			}

			// In CSV mode the header cells are numbered from 1. They hold the selected main fields
			// other than id 5, then Megjegyzés if id 5 is selected, then site and card captions
			// only when requested. The header is emitted with Write(true), and each partner's data
			// line with Write(false).
			csvcreate csv=new csvcreate();
			csv.Listakod=par.listakod;
			// par.pdffilename receives the CSV name in this mode, so callers find the output path
			// in the same field for either format.
			if (par.output==1) par.pdffilename=csv.filename;
			if (par.output==1)
			{
				int i=1;	
				vanmegjegyzes=false;
				
				
				foreach(EtikettListaAdat ea in ppar.PartnerListaAdat)
				{

					if (ea.b)
					{
						if (ea.id!=5)
						{
							csv.Cellamodi(i,ea.nev,csvCellState.texString);
							i=i+1;
						}
						else
						{
							vanmegjegyzes=true;
						}
					}
				}

				if (vanmegjegyzes) 			
				{			
					csv.Cellamodi(i,"Megjegyzés",csvCellState.texString);
					i+=1;
				}

				if (par.telephelyis)  //Ha kell a telephely
				{
					foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
					{
						if (ea.b)
						{
							csv.Cellamodi(i,ea.nev,csvCellState.texString);
							i=i+1;
							vantelephely=true;
						}
					}
				}
			
				if (par.vevokartyais)   //ha kellenek a vevőkártya adatok
				{
					foreach(EtikettListaAdat ea in ppar.PartnerListaAdatvevokartya)
					{
						if (ea.b)
						{
							csv.Cellamodi(i,ea.nev,csvCellState.texString);
							i=i+1;
							vanvevokartya=true;
						}
					}
				}
				csv.Write(true);
			}




			string sql=Partnerlistasqlosszeallit(par,ppar);
			using (SqlConnection con= new SqlConnection(prgvar.ConnectionString))
			{
				con.Open();
					
				SqlCommand sqlcomm = new SqlCommand(sql,con);
							
				// sqlcommt and sqlcommv carry an int @partnerid that is set from each partner row.
				// Although created on con, they are moved to a connection opened for that partner
				// before they run, while con stays busy with the main reader.
				SqlCommand sqlcommt = new SqlCommand("SELECT number  FROM partner WITH (NOLOCK, INDEX (temppartner_PK)) where  partnerid = @partnerid ",con);
				SqlCommand sqlcommv = new SqlCommand("SELECT vevokartyacsop.vokod  FROM vevokartyacsop WITH (NOLOCK, INDEX (vevokartyacsop_PK)) where  vevokartyaazon = @partnerid ",con);
				

				sqlcomm.Parameters.Add("@orszagkod", SqlDbType.VarChar,30);
				if (!string.IsNullOrEmpty(par.orszag))
					sqlcomm.Parameters["@orszagkod"].Value=par.orszag;
				else
					sqlcomm.Parameters["@orszagkod"].Value=DBNull.Value;

			    sqlcomm.Parameters.Add("@torzsorszagkod", SqlDbType.VarChar, 30);
			    if (!string.IsNullOrEmpty(par.torszag))
			        sqlcomm.Parameters["@torzsorszagkod"].Value = par.torszag;
			    else
			        sqlcomm.Parameters["@torzsorszagkod"].Value = DBNull.Value;

                sqlcomm.Parameters.Add("@vevokartyaazon", SqlDbType.VarChar, 30);
                if (!string.IsNullOrEmpty(par.vevokartya))
					sqlcomm.Parameters["@vevokartyaazon"].Value=par.vevokartya;
				else
					sqlcomm.Parameters["@vevokartyaazon"].Value=DBNull.Value;

				sqlcommt.Parameters.Add("@partnerid", SqlDbType.Int);
				sqlcommv.Parameters.Add("@partnerid", SqlDbType.Int);


				SqlDataReader re = sqlcomm.ExecuteReader();
				int pid=0;

				if (re.HasRows)
				{	
					int j = 0;
					using (DataTable dt = new DataTable())
					{
						dt.Load(re);
						j = dt.Rows.Count;
					}
					// As in Etikettlista, the count comes from a first execution, and the
					// re-executed reader is advanced onto its first row before the loop.
					re = sqlcomm.ExecuteReader(); re.Read();
					ProgressDialog.ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Nyomtatványkészítés ... ", (reportExportStatus,sender) =>
					{
						for (int i = 1; i <= j; i++)
						{
							string c;
							bool pv;
							// The first three cells of r[0] are blanked for each partner, so those
							// cells never keep the previous partner's values.
							PDFReport.r[0].fejlecadat[0]="";
							PDFReport.r[0].fejlecadat[1]="";
							PDFReport.r[0].fejlecadat[2]="";


							pv=false;
							int oi = 0;
							// Values come from Mezostrir with the field id. Line breaks become
							// spaces, and ids 1, 2, 7 and 21 pass through TooCut(20). oi++ stores
							// the PDF cell at the 0-based index and then gives the CSV the 1-based
							// column. So the first selected field lands in r[0] cell 0 and in CSV
							// column 1, matching the headers.
							foreach(EtikettListaAdat ea in ppar.PartnerListaAdat)
							{
								if (ea.b && ea.id!=5)
								{
									c=Mezostrir(ea.id,re).Replace("\r\n"," ");
									if (ea.id==2) 
									{
										c=c.TooCut(20);
									}
									if (ea.id==1) 
									{
										c=c.TooCut(20);
										pv=true;
									}
									if (ea.id==21) 
									{
										c=c.TooCut(20);
										pv=true;
									}
									if (ea.id==7) 
									{
										c=c.TooCut(20);
									}
									PDFReport.r[0].fejlecadat[oi++]=c.ToHtml();
									if (par.output==1) csv.Cellamodi(oi,c,csvCellState.texString);

								}
							}

					
						
							if (par.output==0) PDFReport.SorKiir(PDFReport.r[0]);
				
							// The site and card blocks depend on the r[0] flag, which this method
							// only reads. The r[3] and r[4] flags are the ones it sets and clears.
							if (PDFReport.r[0].szamlalonyomtatas ==1)
							{
								// The site block also needs at least one selected site field
								// through vantelephely. Its reader runs on a connection opened
								// here and closed at the end of the block.
								if (par.telephelyis  && vantelephely)  //Ha kell a telephely
								{
									SqlConnection cont = new SqlConnection(prgvar.ConnectionString);
									cont.Open();
									sqlcommt.Parameters["@partnerid"].Value=Convert.ToInt32(re["partnerid"]);
									sqlcommt.Connection = cont;
									SqlDataReader ret = sqlcommt.ExecuteReader();
									var FE=new ppPDFElemInfo();
									FE.Clear();


									if (ret.HasRows)
									{
										//Folyamatos kiirás
										//-----------------
										if (par.output==0) PDFReport.r[2].fsize1=7;
										if (par.output==0) PDFReport.r[2].fsize2=7;
										if (par.output==0) PDFReport.r[2].fontstyle1=1; //bold
										if (par.output==0) PDFReport.r[2].fontstyle2=2; //dőlt


										string csvsor="";

										if (par.output==0) PDFReport.r[3].szamlalonyomtatas=1;

										int k;
										int kk;
										int oszlopnum=1;
										if (par.output==1)
										{
											k=4;
										}
										else
											k=1;
										kk=0;
										string aktcsvcella="";

										// Captions go to r[3] in PDF mode, limited to
										// oszlopokszama - 1 cells, with id 24 shortened by
										// TooCut(20). In CSV mode they fill cells from column 4
										// onward. Each selected field also adds a
										// telephely.tadat<id> element to FE.
										foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
										{
											if (ea.b)
											{
												if (par.output==0) 
													if ( kk < PDFReport.r[3].oszlopokszama -1)
													{
														PDFReport.r[3].fejlecadat[kk]=ea.nev;
 
														if (ea.id==24) 
														{
															PDFReport.r[3].fejlecadat[kk]=ea.nev.TooCut(20).ToHtml(); 
														}
													}





												if (par.output==0)
													FE.AddElem("telephely.tadat" + ea.id.ToString() );

												if (par.output==1)
												{
													aktcsvcella=ea.nev;
													csv.Cellamodi(k,aktcsvcella,csvCellState.texString);
													csvsor +=  "\"" + aktcsvcella + "\";";
													k+=1;
												}
											
												kk+=1;
												// kk counts captions. When it reaches
												// r[3].oszlopokszama, FE is printed with the r[2]
												// format and then cleared.
												if (par.output==0)
													if ( kk==PDFReport.r[3].oszlopokszama)
													{
														PDFReport.SorKiir(FE,PDFReport.r[2]);
														PDFReport.r[3].szamlalonyomtatas=0;
														FE.Clear();
													}

											}
										}

							
										string teleplml="";

										// Each site row resets the column counters and the r[3]
										// flag, then builds teleplml from the partner's card
										// groups or, when the partner has none, from the selected
										// site fields.
										while(ret.Read())
										{
 											//Ha nem folyamatos a kiírás
											//--------------------------
											if (par.output==0) PDFReport.r[2].fsize1=7;
											if (par.output==0) PDFReport.r[2].fsize2=7;
											if (par.output==0) PDFReport.r[2].fontstyle1=1; //bold
											if (par.output==0) PDFReport.r[2].fontstyle2=0;




											if (par.output==1)
											{
												k=4;
											}
											else
												k=1;
											kk=0;
											oszlopnum=1;
											
											
											teleplml="";
											if (par.output==0) PDFReport.r[3].szamlalonyomtatas=1;
					
											// The card groups are read per site row on the site's connection, which the
											// configured MultipleActiveResultSets lets run beside ret.
											sqlcommv.Parameters["@partnerid"].Value=Convert.ToInt32(re["partnerid"]);
											sqlcommv.Connection = cont;
											SqlDataReader retav = sqlcommv.ExecuteReader();
											if (retav.HasRows)
											{
											    while (retav.Read())
											    {
											        var vm = String.Empty;

											        // Each vokod is looked up in
											        // partnerservices.vevokartyaadatok through a
											        // DataTable.Select filter, and a group with no
											        // matching row gives an empty vm. Only groups whose
											        // vofajta is "5" append irszam, ut2nev, ut2jelleg
											        // and ut2var, with line breaks and tabs turned into
											        // spaces. irszam and ut2nev are joined with no space
											        // between them.
											        DataRow[] rowstav =
											            partnerservices.vevokartyaadatok.Select("vokod=" + retav["vokod"].ToString());
											        if (rowstav.Length > 0)
											        {
											            vm = rowstav[0]["vofajta"].ToString();
											        }

											        if (vm == "5")
											        {
											            teleplml +=
											                Convert.ToString(ret["irszam"])
											                    .Replace("\r\n", " ")
											                    .Replace("\t", " ") +
											                Convert.ToString(ret["ut2nev"])
											                    .Replace("\r\n", " ")
											                    .Replace("\t", " ") + " " +
											                Convert.ToString(ret["ut2jelleg"])
											                    .Replace("\r\n", " ")
											                    .Replace("\t", " ") + " " +
											                Convert.ToString(ret["ut2var"])
											                    .Replace("\r\n", " ")
											                    .Replace("\t", " ");
											        }
											    }
											}
											else
											{

											foreach(EtikettListaAdat eaml in ppar.PartnerListaAdattelephely)
											{
												string cml;
												if (eaml.b)
												{
													cml="tadat" +  eaml.id.ToString();
													// Site fields with ids 24, 25, 26, 28, 29 and 40 are
													// printed with a bold caption before the value. The
													// others print only the value. Every value ends with
													// &nbsp; as a separator.
													if (eaml.id ==26 ||  eaml.id ==24 || eaml.id ==25 || eaml.id ==28 ||  eaml.id ==29  ||  eaml.id ==40)
														teleplml += "<b>"+ eaml.nev + "</b>:" + Convert.ToString(ret[cml]).Replace("\r\n"," ").Replace("\t"," ") + "&nbsp;";
													else
														teleplml += ""  + Convert.ToString(ret[cml]).Replace("\r\n"," ").Replace("\t"," ") + "&nbsp;";

												}
											}
											}
											// The card reader is closed before the next site row
											// runs sqlcommv again on the same connection.
											retav.Close();


											//azok a mezők, amik nem telephelyi adatok, üresen kerülnek kiírásra
											if (par.output==0)
												foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
												{
													// This applies to each selected field whose id bit
													// is not set in r[3].telepadt, and only when
													// par.telephelyis is set. kk advances, and reaching
													// the column count adds the field to FE, prints FE
													// with r[2], clears it and resets the r[3] flag. The
													// cell then gets "-" and, while kk is in range,
													// adatid 5.
													if (ea.b)
													{
	
														if (!PDFReport.r[3].telepadt.HasBit(ea.id))
														{
															if (par.output==1)
															{
																aktcsvcella="-";
																csv.Cellamodi(k,aktcsvcella,csvCellState.texString);
																csvsor +=  "\"" + aktcsvcella + "\";";
																oszlopnum++;
																k+=1;
															}

															if (par.telephelyis)  //Ha kell a telephely
															{
																kk+=1;
																if (par.output==0) 
																{
																	if ( kk==PDFReport.r[3].oszlopokszama) 
																	{
																		FE.AddElem("telephely.tadat" + ea.id.ToString() );
																		//lista kiírása
										
																		PDFReport.SorKiir(FE,PDFReport.r[2]);
									
																		//lista törlése
																		FE.Clear();
																		PDFReport.r[3].szamlalonyomtatas=0;
																	}	//if ( kk  ...
								
																	PDFReport.r[3].fejlecadat[kk]=  "-"   ;

																	oszlopnum=oszlopnum+1;
																	if ( kk < PDFReport.r[3].oszlopokszama)
																		PDFReport.r[3].adatid[kk] = 5;
																}	//if (par.output... 
	

															}	// if (par.telephelyis) 	


															csvsor +=  "\"" + aktcsvcella + "\";";
															k+=1;

														}	//if ((bool) PDFReport
													}	//if (ea.b)
												} // foreach

										}	//Sor

									}	//if (ret.HasRows)
									else
									{

										// With no site rows, PDF mode sets r[3].tiszta to one ";"
										// for every entry of the site list, selected or not,
										// because only AddElem sits under the two ifs. CSV mode
										// writes "  ;" into one cell per selected site field,
										// starting at column 4.
										switch (par.output)
										{
											case 0:
												//lista "adatok nélkül"
												
												PDFReport.r[3].szamlalonyomtatas=1;
												string tiszt="";
												foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
												{
													if (ea.b)
														if (par.telephelyis)  //Ha kell a telephely
														FE.AddElem("telephely.tadat" + ea.id.ToString() );
														tiszt+= ";";
												}

												PDFReport.r[3].tiszta = tiszt;
				
											break;
											case 1:
												int kk=4;
												foreach(EtikettListaAdat ea in ppar.PartnerListaAdattelephely)
												{
													if(ea.b)
													{
													if (par.telephelyis)  //Ha kell a telephely
													{													
														csv.Cellamodi(kk,"  ;",csvCellState.texString);
														kk++;
													}
													}
												}
												break;


										}



									}	//if - else

									// The site reader and its connection are closed before the
									// card block opens its own.
									ret.Close();
									cont.Close();
					
								}	//if (par.telephelyis)  //Ha kell a telephely

                
								// The card block needs only par.vevokartyais, not vanvevokartya.
								// It runs sqlcommv on a new connection. Captions go to r[4], with
								// id 23 shortened, and vevokartya.tadat<id> elements go to FE. In
								// CSV mode, captions start at column 5.
								if (par.vevokartyais)   //ha kellenek a vevőkártya adatok
								{
									SqlConnection conv = new SqlConnection(prgvar.ConnectionString);
									conv.Open();
									sqlcommv.Parameters["@partnerid"].Value=Convert.ToInt32(re["partnerid"]);
									sqlcommv.Connection = conv;
									SqlDataReader retv = sqlcommv.ExecuteReader();
									var FE=new ppPDFElemInfo();
									FE.Clear();

									if (retv.HasRows)
									{
										//Folyamatos kiirás
										//-----------------
										if (par.output==0) PDFReport.r[4].fsize1=7;
										if (par.output==0) PDFReport.r[4].fsize2=7;
										if (par.output==0) PDFReport.r[4].fontstyle1=1; //bold
										if (par.output==0) PDFReport.r[4].fontstyle2=2; //dőlt

	
										string csvsor="";

										if (par.output==0) PDFReport.r[4].szamlalonyomtatas=1;
										
										int k;
										int kk;
										int oszlopnum=1;
										if (par.output==1)
										{
											k=5;
										}
										else k=0;
										kk=0;
										
										foreach(EtikettListaAdat ea in ppar.PartnerListaAdatvevokartya)
										{
											if (ea.b)
											{
												if (par.output==0) 
													if ( kk < PDFReport.r[4].oszlopokszama -1) 
													{
														PDFReport.r[4].fejlecadat[kk]=ea.nev;
														if (ea.id==23) 
														{
															PDFReport.r[4].fejlecadat[kk]=ea.nev.TooCut(20).ToHtml(); 
														}
													}

												
												if (par.output==0)
												FE.AddElem("vevokartya.tadat" + ea.id.ToString() );
												
												if (par.output==1)
												{
															string aktcsvcella=ea.nev;
												
													csv.Cellamodi(k,aktcsvcella,csvCellState.texString);

													csvsor +=  "\"" + aktcsvcella + "\";";
													k+=1;
												}

												kk+=1;
												if (par.output==0) 
													if ( kk==PDFReport.r[4].oszlopokszama)
													{
														PDFReport.SorKiir(FE,PDFReport.r[2]);
														PDFReport.r[4].szamlalonyomtatas=0;
														FE.Clear();
													}
											}


										}
										while(retv.Read())
										{
										    // Rows whose vacimplus is "2" are skipped. For the
										    // others teleplml is rebuilt from the selected card
										    // fields, with a bold caption for ids 12, 13, 17, 18,
										    // 20 and 23 and &nbsp; after every value.
										    var vczegy = retv["vacimplus"].ToString() == "2";

										    if (!vczegy)
										    {
										        //Ha nem folyamatos a kiírás
										        //--------------------------
										        if (par.output == 0) PDFReport.r[3].fsize1 = 7;
										        if (par.output == 0) PDFReport.r[3].fsize2 = 7;
										        if (par.output == 0) PDFReport.r[3].fontstyle1 = 1; //bold
										        if (par.output == 0) PDFReport.r[3].fontstyle2 = 0;


										        if (par.output == 1)
										        {
										            k = 5;
										        }
										        else k = 0;
										        kk = 0;
										        oszlopnum = 1;


										        string teleplml = "";
										        if (par.output == 0) PDFReport.r[4].szamlalonyomtatas = 1;


										        foreach (EtikettListaAdat eaml in ppar.PartnerListaAdatvevokartya)
										        {
										            string cml;
										            if (eaml.b)
										            {
										                cml = "tadat" + eaml.id.ToString();

										                if (eaml.id == 12 || eaml.id == 20 || eaml.id == 13 || eaml.id == 17 ||
										                    eaml.id == 18 || eaml.id == 23)
										                    teleplml += "<b>" + eaml.nev + "</b>:" +
										                                Convert.ToString(retv[cml])
										                                    .Replace("\r\n", " ")
										                                    .Replace("\t", " ") + "&nbsp;";
										                else
										                    teleplml += "" +
										                                Convert.ToString(retv[cml])
										                                    .Replace("\r\n", " ")
										                                    .Replace("\t", " ") + "&nbsp;";

										            } //if (ea.b)
										        } // foreach



										    } //Sor
										} //while

									}	//if (retv.HasRows)

									retv.Close();
									conv.Close();	

								}	//if (par.vevokartyais)

								// In PDF mode every partner except the last ends with a new page.
								// The r[2] format then drops back to size 6 regular, and the r[3]
								// and r[4] flags are cleared for the next partner.
								if (i<j)
									if (par.output==0) PDFReport.PDF.InsertPage();

								if (par.output==0) PDFReport.r[2].fsize1=6;
								if (par.output==0) PDFReport.r[2].fsize2=6;

								if (par.output==0) PDFReport.r[2].fontstyle1=0;
								if (par.output==0) PDFReport.r[2].fontstyle2=0;
		
								if (par.output==0) PDFReport.r[3].szamlalonyomtatas=0;
								if (par.output==0) PDFReport.r[4].szamlalonyomtatas=0;


							}//if (PDFReport.r[0].szamlalonyomtatas ==1)

					
							// A CSV data line is flushed per partner.
							if (par.output==1) 
							{
								csv.Write(false);			
							}


							// The loop is bounded by the count j from the first execution, not by
							// the result of this Read.
							re.Read();

                            reportExportStatus.ReportProgress((int)(((double)i / j) * 100));
                            // Cancellation is checked only when the callback runs on a background
                            // thread. A cancelled run sets bbreak and leaves the loop, but the
                            // file below is still finalised and saved, and the method returns
                            // false.
                            if (Thread.CurrentThread.IsBackground)
                            {
                                if (reportExportStatus.CancellationPending)
                                {
                                    bbreak = true;
                                    return;
                                }
                            }

						}
					}, new ProgressDialog.ProgressDialogSettings(true, true, false));
				}

				
				con.Close();
				
			}
			
			

			// PDF mode calls Veglegesit before saving. CSV mode saves through csv.Save after the
			// header and every data line have been written.
			if (par.output==0)
			{
				PDFReport.Veglegesit();
				PDFReport.kellsave=true;
				byte[] b = new byte[1]; ;
				PDFReport.pdfSave(ref b);
			}


			if (par.output==1)
			{
				csv.Save();
			}

			return Resd && !bbreak;

			}
			catch {return false;}

		}
		
		 
        /// <summary>
        /// Fills a partnerlistadisplayseged with the class's wkdc tcsoptip rows sorted by tcsnev. A
        /// "Minden cikk" entry with tcstipid 0 is inserted after sorting, at index 0, so it always
        /// comes first. ppar receives what CikkListaParamsKiolvas returns for 302 and ervkezd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public partnerlistadisplayseged Getcikklistaseged(bool junior, DateTime ervkezd)
        {
            partnerlistadisplayseged partnerlistadisplayseged= new partnerlistadisplayseged();

            partnerlistadisplayseged.tcsoptip = wkdc.tcsoptip.OrderBy(v => v.tcsnev).ToList();
            tcsoptip tcso=new tcsoptip();
            tcso.tcsnev = "Minden cikk";
            tcso.tcstipid = 0;
            partnerlistadisplayseged.tcsoptip.Insert(0, tcso);

            partnerlistadisplayseged.ppar=CikkListaParamsKiolvas(302 , ervkezd);	
			


			return partnerlistadisplayseged;
        }

        
    }


}
