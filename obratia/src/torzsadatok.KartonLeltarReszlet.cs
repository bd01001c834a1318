/*
 * Produces stock-card and inventory listings as either a PDF report or a CSV file. Kartonlista
 * sets up the output based on par.output (0 for PDF, 1 for CSV), runs a raw SQL query whose text
 * comes from KartonListasqlosszeallit with the warehouse and date range as values, shows a
 * progress dialog, and writes a totals line before saving. LeltarListasqlosszeallit and
 * Leltarlista_reszlet build inventory query text, and the latter also runs it for one product.
 * kartonseged_reszlet_kiir_leltar writes one detail line to the PDF or the CSV. The PDF row
 * templates r[1] (totals) and r[2] (detail) must be configured before any row is drawn with
 * TablazatSorRajzol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data.Entity.Core.Objects;
using System.Windows;
using System.Windows.Input;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Windows.Controls;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using static obratia.Properties.Resources;


namespace obratia
{
    using obratiacommon;

    public partial class torzsadatok
    {
        /// <summary>
        /// Returns true when the listing completes; any exception is caught and reported only as
        /// false, with no further detail. The output file name is stored in par.pdffilename;
        /// par.output values other than 0 or 1 create neither a header nor a saved file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Kartonlista(ref Listaparams parx)
        {
            try
            {
                Listaparams par = parx;
                bool b1;
                bool bOK = true;

                List<TOsszesen> LidOsszesen;
                LidOsszesen = new List<TOsszesen>();

            bool bbreak = false;

                String mits;
                // Format string for the total cell; it is filled with sumBesz when the PDF totals
                // line is written.
                mits = trstrings.pdfKimutKarton13;

                webkalmarEntities DC = new webkalmarEntities(ConnString);

                int aktuserid;


                // Convert.ToInt32 throws on a non-numeric user id, and the outer catch turns that
                // into a false result.
                aktuserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

            string altparxml;

                altparxml = GetAltparxml(DC);

                TPDFReport PDFReport;
                PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(DC, ref PDFReport, par, altparxml);

                par.pdffilename = PDFReport.fname;

                // The initial value 2 is always overwritten: page type 0 gives font size 8 and any
                // other page type gives 9. The totals row uses one point more than this.
                int targbetu = 2, feltargbetu = 2;

                    if (par.pdfoldaltip == 0)
                    {
                        targbetu = 8; feltargbetu = 8;
                    }
                    else
                    {
                        targbetu = 9;
                        feltargbetu = 9;
                    }

                
                // Row template 1 is the three-column totals line; its widths 20 + 65 + 15 add up
                // to the table width of 100.
                PDFReport.r[1].fontsize = feltargbetu+1; PDFReport.r[1].fontstyle = 2;
                PDFReport.r[1].fejfontsize = feltargbetu+1; PDFReport.r[1].fejfontstyle = 2;
                PDFReport.r[1].oszlopokszama = 3;
                PDFReport.r[1].balmargo = 0;
                PDFReport.r[1].tablaszelesseg = 100;
                PDFReport.r[1].fejlecadat[0] = msgrs_rsKalmar00067; PDFReport.r[1].szelesseg[0] = 20;
                PDFReport.r[1].fejlecadat[1] = msgrs_rsKalmar00068; PDFReport.r[1].szelesseg[1] = 65;
                PDFReport.r[1].fejlecadat[2] = msgrs_rsKalmar00084; PDFReport.r[1].szelesseg[2] = 15;

                PDFReport.r[2].fontsize = targbetu; PDFReport.r[2].fontstyle = 0;
                PDFReport.r[2].oszlopokszama = 9;
                PDFReport.r[2].balmargo = 0;
                PDFReport.r[2].tablaszelesseg = 100;
                PDFReport.r[2].fejlecadat[0] = msgrs_rsKalmar00055; // Rakt.
                // The warehouse column is shown only when raktartip is 0. The name column takes 20
                // - raktw, so the nine widths always sum to 100: 8+12+10+12+14+8+12+12+12 with
                // raktw 8, or 0+12+10+20+14+8+12+12+12 with raktw 0.
                int raktw=0;
                if (par.raktartip==0) raktw=8;
                PDFReport.r[2].szelesseg[0] = raktw;

                PDFReport.r[2].fejlecadat[1] = msgrs_rsKalmar00067; PDFReport.r[2].szelesseg[1] = 12;
                PDFReport.r[2].fejlecadat[2] = msgrs_rsKalmar00082; PDFReport.r[2].szelesseg[2] = 10;
                PDFReport.r[2].fejlecadat[3] = msgrs_rsKalmar00068; // Megnevezés
                PDFReport.r[2].szelesseg[3] = 20-raktw; 
                PDFReport.r[2].fejlecadat[4] = msgrs_rsKalmar00069;  PDFReport.r[2].szelesseg[4] = 14;
                // The four numeric columns, 5 to 8, get alignment code 2, while the text columns
                // keep the default.
                PDFReport.r[2].fejlecadat[5] = msgrs_rsKalmar00084; PDFReport.r[2].szelesseg[5] = 8;  PDFReport.r[2].igazitas[5] = 2;
                PDFReport.r[2].fejlecadat[6] = msgrs_rsKalmarrs00058; PDFReport.r[2].szelesseg[6] = 12;  PDFReport.r[2].igazitas[6] = 2;
                PDFReport.r[2].fejlecadat[7] = msgrs_rsKalmarrs00059; PDFReport.r[2].szelesseg[7] = 12;  PDFReport.r[2].igazitas[7] = 2;
                PDFReport.r[2].fejlecadat[8] = msgrs_rsKalmarrs00060; PDFReport.r[2].szelesseg[8] = 12;  PDFReport.r[2].igazitas[8] = 2;
                }


            // The CSV object is created for every output type, but its file name and content are
            // used only when output is 1.
            csvcreate csv = new csvcreate();
            csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;

                    // CSV columns are numbered from 1; the header row has twelve cells and is
                    // written with true, while detail rows use false.
                    short ic = 1;

                    // Fejléc
                    csv.Cellamodi(ic++, msgrs_rsKalmar00067, csvCellState.texString);
                    csv.Cellamodi(ic++, msgrs_rsKalmar00068, csvCellState.texString);
                    csv.Cellamodi(ic++, msgrs_rsKalmar00076, csvCellState.texString);
                    csv.Cellamodi(ic++, msgrs_rsKalmar00055, csvCellState.texString); //"Raktár
                    csv.Cellamodi(ic++, msgrs_rsKalmar00067, csvCellState.texString);
                    csv.Cellamodi(ic++, msgrs_rsKalmar00082, csvCellState.texString); // "Cikkszám
                    csv.Cellamodi(ic++, msgrs_rsKalmar00068, csvCellState.texString); // "Megnevezés
                    csv.Cellamodi(ic++, msgrs_rsKalmar00069, csvCellState.texString); // "Komment

                    csv.Cellamodi(ic++, msgrs_rsKalmar00084, csvCellState.texString); // "Mennyiség
                    csv.Cellamodi(ic++, msgrs_rsKalmarrs00058, csvCellState.texString); // "Beszerzési nettó egységár"
                    csv.Cellamodi(ic++, msgrs_rsKalmarrs00059, csvCellState.texString); // "Beszerzési nettó érték"
                    csv.Cellamodi(ic++, msgrs_rsKalmarrs00060, csvCellState.texString); // "Eladási érték (nettó)"

                    csv.Write(true);
                }

                String sqlosszeallit;

                // The three values that follow are supplied positionally, in the order raktar,
                // datumtol, datumig, so the generated text must use its placeholders in that
                // order.
                sqlosszeallit = KartonListasqlosszeallit(par);

                b1 = true;

                Mouse.OverrideCursor = Cursors.Wait;
                var karLista = DC.Database.SqlQuery<kartonseged>(sqlosszeallit, new object[] { par.raktar, par.datumtol, par.datumig });
                Mouse.OverrideCursor = null;

                // Enumerating the raw query here runs it against the database and loads all result
                // rows into memory.
                ObservableCollection<kartonseged> observable = new ObservableCollection<kartonseged>(karLista);
                    int jx = observable.Count<kartonseged>();

                double sumBesz = 0;

                // The worker only sleeps 100 ms and sets its Result to "kesz", so the dialog
                // closes almost immediately.
                var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Listázás archiv...",
                (bw, wa) =>
                {
                    Thread.Sleep(100);

                    wa.Result = "kesz";
                }, new ProgressDialog.ProgressDialogSettings(true, true, false));

                // Totals line: a full-width rule is drawn, all row 1 cells are cleared, and only
                // the third cell (under the quantity heading) receives the formatted sum. The
                // document is then finalised, kellsave is set, and the file is saved through
                // pdfSave with a one-byte buffer passed by ref.
                if (par.output == 0)
                {
                    // Összesen
                    PDFReport.Vonalrajzol(0, 100);
                    for (int ic = 0; ic < PDFReport.r[1].oszlopokszama; ic++)
                    {
                        PDFReport.r[1].adat[ic] = "";
                    }
                    PDFReport.r[1].adat[2] = string.Format(mits, sumBesz);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;

                    byte[] bt = new byte[1];
                    PDFReport.pdfSave(ref bt);
                }

                if (par.output == 1)
                { 
                        csv.Save();
                }

                // This is equivalent to bOK && !bbreak.
                return (bOK == true && bbreak == false) ? true : false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the inventory query text without running it. The positional placeholders appear
        /// in this order: site, upper date bound for tdatum, lower date bound for tdatum12, and
        /// then the product group only when cikkcsopid is nonzero. The caller must supply the
        /// values in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LeltarListasqlosszeallit(Listaparams par)
        {
            string qstr;
            qstr = String.Empty;
            qstr += "SELECT ";
            qstr += "  raktar.raktid, ";
            qstr += "  termek.termekid, termek.kid1, termek.kid2, termek.termeknev, ";
            qstr += "  zarartart.egysegar, zarartart.egysegar2, ";
            qstr += "  kullanok.knev ";
            qstr += "    FROM zarartart ";
            qstr += "      inner join raktar on zarartart.raktid=raktar.raktid ";

            qstr += "      inner join termek on zarartart.termekid=termek.termekid ";
            // The raktkitolt join is added only for a nonzero raktartip; no condition on it is
            // added in this query.
            if (par.raktartip != 0) qstr += "      left outer join raktkitolt on raktkitolt.raktid=raktar.raktid ";
            qstr += "      left outer join ufunk on ufunk.ufunkid = zarartart.ftuserid_z";
            qstr += "      left outer join ufunk altab on altab.ufunkid = zarartart.keszlet_km";
            qstr += "      left outer join kullanok on kullanok.kuszam = zarartart.victuszam";
            qstr += " where raktar.ftipus<3 and zarartart.zarvege <= '2049-01-01 00:00:00.000'";
            // nem raktárhelyek!
            qstr += "   and (raktar.kozmuvelet=0 or raktar.kozmuvelet=2 or raktar.kozmuvelet=3) ";

            qstr += "    and (Zarartart.ztipus=0 or termek.zartetel=0) ";
            // telephelyes megkötése telephelylit nélkül is
            qstr += "    and Raktar.telephely = ? ";
            // dátummal korlátozás
            qstr += "    and Zarartart.tdatum<= ? ";
            qstr += "    and Zarartart.tdatum12>= ? ";

            if (par.kivcikk) qstr += "   and Termek.termekid<>Termek.sike ";

            if (par.cikkcsopid != 0) qstr += "    and termek.cikkcsopid = ? ";

            qstr += "    and termek.termekid>0 and termek.cikktorolt=0";

            qstr += "    and raktar.raktarkitolt=1";

            // raktárra felsorolt raktárakra validáljuk a nyomtatást!
            if (par.csaka0tolelteroek)
            {
                // The IN subquery compares kiszam and termekid concatenated as text; for example,
                // kiszam 12 with termekid 345 becomes '12345'.
                qstr += "  and convert(nvarchar(10),kiszam)+convert(nvarchar(10),termek.termekid) in (SELECT convert(nvarchar(10),termekalap.kiszam)+convert(nvarchar(10),termek.termekid) ";
                qstr += "    from termek left outer join termekalap on termek.termekid = termekalap.alapid ";
            }
            if (par.csaka0tolelteroek && par.kivcikk)
            {
                // The listakod and user id filters are added only when both flags are set, and
                // their values are inlined as text rather than passed as placeholders.
                qstr = qstr + "  	 WHERE termekalap.listakod = " + par.listakod.ToString() + " ";
                qstr = qstr + "    and termekalap.kuserid = " + prgvar.Aktuseradat.kruserid.ToString() + " ";
                qstr += "	 AND termekalap.UTOLSO = 1 ";
            }
            // Closes the subquery opened above, so it must stay under the same condition as the
            // opening text.
            if (par.csaka0tolelteroek) qstr += " ) ";

            // For sorrend 0, rows are ordered by warehouse and then by the product code column
            // kid(cikkkodtip+1); for example, cikkkodtip 1 gives termek.kid2. Any other sorrend
            // orders by warehouse only.
            if (par.sorrend == 0)
            {
                qstr = qstr + "  ORDER BY Raktar.raktid," + "termek.kid" + (par.cikkkodtip + 1).ToString();
            }
            else
            {
                qstr += "   ORDER BY Raktar.raktid ";
            }
            return qstr;
        }


        /// <summary>
        /// Loads the detail rows for one product. termekid is inlined into the text as an integer,
        /// and every other value goes through the positional list built at the end. Rows are
        /// ordered by zartetel, warehouse and egysegar2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<leltarseged_reszlet> Leltarlista_reszlet(
            webkalmarEntities _wkdc,
            int termekid,
            Listaparams par)
        {
            string qstr;
            qstr = String.Empty;

            // A name equal to 'None' or null falls back to the azonosito column, both for the
            // closing user and for the stock column.
            qstr += "   SELECT (case when ufunk.nev = 'None' or ufunk.nev is null then ufunk.azonosito else ufunk.nev end) as zartenev,";
            qstr += "    (case when altab.nev = 'None' or altab.nev is null then altab.azonosito else altab.nev end) as keszletnev,";
            qstr += " 	 Raktar.raktnev AS raktnev,raktar.raktid AS raktid ";
            qstr += " 	 ,Zarartart.zartetel AS zartetel ";
            qstr += " 	 ,zarartart.targyidoszak AS targyidoszak";
            qstr += " 	 ,zarartart.hivatkozas as hivatkozas";
            qstr += " 	 ,zarartart.POParam as POParam";
            qstr += " 	 ,Termek.termekid AS kid ";
            qstr += " 	 ,Termek.kid1 AS kid1 ";
            qstr += " 	 ,Termek.kid2 AS kid2 ";
            qstr += " 	 ,Termek.termeknev AS termeknev ";
            qstr += " 	 ,Mertek.megnevezes AS mertekname ";
            qstr += " 	 ,zarartart.egysegar AS egyseg ";
            qstr += "   ,zarartart.egysegar2 as egyseg2 ";
            qstr += " 	 ,kiralap.marka as eladar ";
            qstr += " 	 ,kiralap.markadat as eladar2 ";
            // The four calls each take the upper date bound as their placeholder. They differ only
            // in the last argument of neykapubizufuggv (2, 1 or 3), which selects bizkap, bizad or
            // korrigalas.
            qstr += " 	 ,dbo.neykapufuggv(termek.termekid,?, raktar.kiszam) AS sajat ";
            qstr += " 	 ,dbo.neykapubizufuggv(termek.termekid,?, raktar.kiszam,2) AS bizkap ";
            qstr += " 	 ,dbo.neykapubizufuggv(termek.termekid,?, raktar.kiszam,1) AS bizad ";
            qstr += " 	 ,dbo.neykapubizufuggv(termek.termekid,?, raktar.kiszam,3) AS korrigalas ";
            qstr += " 	 ,Zarartart.egysegid as kalmarid ";
            qstr += " 	 ,Partner.pkod as pkod ";
            qstr += " 	 ,Partner.resz as resz ";
            qstr += " 	 ,Termek.utsovonalkod AS utsovonalkod ";
            qstr += " 	 ,Termek.utsosorozatszam AS utsosorozatszam ";
            qstr += " 	 ,Termek.utsobelso AS utsobelso ";
            qstr += " 	 ,Termek.utsokalmar AS utsokalmar ";
            qstr += " 	 ,Termek.utsoals AS utsoals,zarartart.cikktorolt as zart ";
            qstr += " 	 ,zarartart.anyagid as anyagid ";
            qstr += " 	 ,braktar.besznev as besznev ";
            qstr += "    ,Zarartart.elszam as rrid ";
            qstr += " FROM zarartart ";
            qstr += " 	 INNER JOIN raktar ON zarartart.raktid = raktar.raktid ";
            qstr += " 	 INNER JOIN termek ON zarartart.termekid = termek.termekid ";
            // This is an inner join: a product with no kiralap row where azonosito is 0 and that
            // is valid at the current server time returns no detail rows at all.
            qstr += "    INNER JOIN kiralap on kiralap.cikkid=termek.termekid and kiralap.azonosito = 0 and getdate() >= kiralap.ervtol and getdate() <= kiralap.ervig ";
            qstr += " 	 LEFT OUTER JOIN partner ON zarartart.partid = partner.partid ";
            qstr += " 	 LEFT OUTER JOIN braktar ON zarartart.elszam = braktar.elszam ";
            qstr += " 	 LEFT OUTER JOIN Mertek ON Mertek.mertekid = Termek.etnykod ";
            if (par.raktartip != 0) qstr += "      left outer join raktkitolt on raktkitolt.raktid=raktar.raktid ";
            qstr += " WHERE raktar.ftipus<3 and zarartart.zarvege <= '2049-01-01 00:00:00.000'";

            qstr = qstr + "    and Zarartart.termekid = " + termekid.ToString() + " ";
            qstr += "    and zarartart.raktid = ? ";
            // This placeholder exists only when raktartip is nonzero, which matches the
            // conditional Add that puts raktartip into the value list.
            if (par.raktartip != 0)
            {
                qstr += "    and raktkitolt.hallskod = ? ";
            }

            // dátummal korlátozás
            qstr += "    and Zarartart.tdatum<= ? ";
            qstr += "    and Zarartart.tdatum12>= ? ";

            // telephelyes megkötése telephelylit nélkül is
            qstr += "    and Raktar.telephely = ? ";

            // raktárra felsorolt raktárakra validáljuk a nyomtatást!
            qstr += "    and (raktar.kozmuvelet=0 or raktar.kozmuvelet=2 or raktar.kozmuvelet=3) ";

            qstr += "    and (Zarartart.ztipus=0 or termek.zartetel=0) ";
            qstr += " ORDER BY zarartart.zartetel,raktar.raktid,zarartart.egysegar2";

            // One value per "?" in order: datumig for the four function calls, the warehouse,
            // raktartip when set, the two dates as in LeltarListasqlosszeallit, then the site.
            var sqlpars = new List<object> { par.datumig, par.datumig, par.datumig, par.datumig, par.raktar };
            if (par.raktartip != 0) sqlpars.Add(par.raktartip);
            sqlpars.AddRange(new object[] { par.datumig, par.datumtol, par.raktar });
            // ToList runs the query at once, so the returned list does not depend on the context
            // staying open.
            return _wkdc.Database.SqlQuery<leltarseged_reszlet>(qstr, sqlpars.ToArray()).ToList();
        }

        /// <summary>
        /// Writes one detail line, either into PDF row template 2 (pdf true) or as a CSV line. item
        /// supplies the product code, name and knev, and itemr supplies the warehouse and
        /// quantities. The closing quantity is sajat - bizad + bizkap; for example, 10 - 3 + 2
        /// gives 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void kartonseged_reszlet_kiir_leltar(
            TPDFReport PDFReport,
            csvcreate csv,
          leltarseged_reszlet itemr, bool pdf,
            ref bool b2, kartonseged item, Listaparams par)
        {
            if (pdf)
            {
                // All row 2 cells are cleared first, so any cell not set below (here column 8)
                // prints empty instead of keeping the previous row's value.
                for (int ic = 0; ic < PDFReport.r[2].oszlopokszama; ic++)
                {
                    PDFReport.r[2].adat[ic] = "";
                }
                PDFReport.r[2].adat[0] = itemr.raktid;
                // cikkkodtip 0 shows the numeric termekid, 1 shows kid1, and any other value shows
                // kid2.
                PDFReport.r[2].adat[1] = (par.cikkkodtip == 0) ? item.termekid.ToString():
                    (par.cikkkodtip == 1) ? item.kid1 : item.kid2;
                PDFReport.r[2].adat[2] = item.termeknev;
                PDFReport.r[2].adat[3] = string.Format(prgvar.stringdbformat, Convert.ToDouble(itemr.sajat));
                PDFReport.r[2].adat[4] = string.Format(prgvar.stringdbformat, itemr.bizkap);
                PDFReport.r[2].adat[5] = string.Format(prgvar.stringdbformat, itemr.bizad);
                PDFReport.r[2].adat[6] = string.Format(prgvar.stringdbformat,
                    (Convert.ToDouble(itemr.sajat) - Convert.ToDouble(itemr.bizad) + 
                        Convert.ToDouble(itemr.bizkap)));
                PDFReport.r[2].adat[7] = item.knev;

                // b2 is passed to the row drawer and then cleared through ref, so only the first
                // row drawn with the same flag receives true.
                PDFReport.TablazatSorRajzol(2, b2);
                // A 0.75 gap, a thin full-width rule and another 0.75 gap separate each detail row
                // from the next.
                PDFReport.Soremeles(0.75);
                PDFReport.Vonalrajzol_vekony(0.0, 100.0);
                PDFReport.Soremeles(0.75);
                b2 = false;
            }
            else
            {
                // The CSV line has the same eight values in the same order as the PDF cells,
                // starting at column 1.
                short jc = 1;

                csv.Cellamodi(jc++, itemr.raktid, csvCellState.texString);
                csv.Cellamodi(jc++, (par.cikkkodtip == 0) ? item.termekid.ToString() : (par.cikkkodtip == 1) ? item.kid1 : item.kid2, csvCellState.texString);
                    csv.Cellamodi(jc++, item.termeknev, csvCellState.texString);
                csv.Cellamodi(jc++, string.Format(prgvar.stringdbformat, Convert.ToDouble(itemr.sajat)), csvCellState.texFloat);
                    csv.Cellamodi(jc++, string.Format(prgvar.stringdbformat, Convert.ToDouble(itemr.bizkap)), csvCellState.texFloat);
                    csv.Cellamodi(jc++, string.Format(prgvar.stringdbformat, Convert.ToDouble(itemr.bizad)), csvCellState.texFloat);
                    csv.Cellamodi(jc++, string.Format(prgvar.stringdbformat, 
                        ( Convert.ToDouble(itemr.sajat) - Convert.ToDouble(itemr.bizad) + 
                        Convert.ToDouble(itemr.bizkap))), csvCellState.texFloat);
                    csv.Cellamodi(jc++, item.knev, csvCellState.texString);

                // false marks this as a detail line, as opposed to the true used for the header.
                csv.Write(false);
            }
        }
    }
}
