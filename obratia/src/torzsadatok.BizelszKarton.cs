/*
 * Produces a report listing as either a PDF or a CSV file, chosen by par.output: 0 means PDF and 1
 * means CSV. Bizelszlista sets up the PDF row layouts or the CSV header row, runs a date-bounded
 * query, groups the rows by partner and walks the groups inside a cancellable progress dialog,
 * then closes and saves whichever output it started. KartonListasqlosszeallit builds a grouped
 * karton query as text from the list parameters, and Kartonlista_reszlet runs a per-product detail
 * query bound to a date limit and a raktar. kartonseged_reszlet_kiir writes one detail row into
 * PDF row style 2 or into CSV cells, passing the b2 flag and the oszi column cursor back by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Bizonylatszám listázása.
        /// </summary>
        public bool Bizelszlista(ref Listaparams parx)
        {
            // Any exception thrown in this method makes it return false. Exceptions inside the
            // progress lambda are caught by the lambda's own catch and never reach this handler.
            try
            {
                var par = parx;
                // The method returns eredmeny && !bbreak, so cancelling the progress dialog makes
                // it return false.
                bool b1 = true, b2 = false, eredmeny = true;
                // bbreak is captured by the background lambda, which sets it on cancellation. Its
                // value is still visible after Execute returns.
                bool bbreak = false;

                System.Collections.Generic.List<TOsszesen> t = new List<TOsszesen>();
                string str;

                webkalmarEntities _wkdc;
                // str is the format text used for the fifth cell of the closing PDF row.
                str = "Step/%1_/%2";

                // One context serves the header lookup, the sub-folder lookup and the list query.
                _wkdc = new webkalmarEntities(ConnString);
                var kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                eredmeny = true;
                // The sub-folder value read here is passed only to the PDF header filler.
                var xmlaltmappanev = GetAltparxml(_wkdc);
                // The PDF report object is created whatever the output type. Its engine DLL path
                // comes from PdfDllPath.
                TPDFReport PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);

                if (par.output == 0)
                {
                    // pdflistafejlecekkitolt must run before PDFReport.fname is read on the next
                    // line, because the file name copied into par.pdffilename is taken from the
                    // report after the headers are filled.
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, xmlaltmappanev);
                    par.pdffilename = PDFReport.fname;
                    var betumeret = 0;
                    // Base font size: pdfoldaltip 0 gives 8 and any other value gives 9. With 0,
                    // row style 2 uses 10, row style 1 uses 9 and row style 3 uses 8.
                    if (par.pdfoldaltip == 0) betumeret = 8; else betumeret = 9;
                    // Row style 2 is a single column spanning the full table width of 100, one
                    // point larger than row style 1, with fontstyle 2.
                    PDFReport.r[2].fontsize = betumeret + 2;
                    PDFReport.r[2].fontstyle = 2;
                    PDFReport.r[2].oszlopokszama = 1;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].szelesseg[0] = 100;

                    // Row style 1 has six columns whose widths 10+52+10+10+10+8 add up to 100, the
                    // table width. It has a left margin of 20, and columns 2–4 get igazitas 2.
                    PDFReport.r[1].fontsize = betumeret + 1;
                    PDFReport.r[1].fejfontsize = betumeret + 1;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 6;
                    PDFReport.r[1].balmargo = 20;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "NativeFunctionError/ErrorTableStart";
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].fejlecadat[1] = "Vállalás/Van";
                    PDFReport.r[1].szelesseg[1] = 52;
                    PDFReport.r[1].fejlecadat[2] = "_terkod/Van";
                    PDFReport.r[1].szelesseg[2] = 10;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].fejlecadat[3] = "prmmaxterheles/Van";
                    PDFReport.r[1].szelesseg[3] = 10;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = "_terber/Van";
                    PDFReport.r[1].szelesseg[4] = 10;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].szelesseg[5] = 8;
                    PDFReport.r[1].fejlecadat[5] = "";
                    // Row style 3 has five columns of 20 each, totalling 100, with a left margin
                    // of 50. As in row style 1, columns 2–4 get igazitas 2.
                    PDFReport.r[3].fontsize = betumeret;
                    PDFReport.r[3].fontstyle = 0;
                    PDFReport.r[3].oszlopokszama = 5;
                    PDFReport.r[3].balmargo = 50;
                    PDFReport.r[3].tablaszelesseg = 100;
                    PDFReport.r[3].fejlecadat[0] = "Kalkulated/%1";
                    PDFReport.r[3].szelesseg[0] = 20;
                    PDFReport.r[3].fejlecadat[1] = "Kalkulated/%2";
                    PDFReport.r[3].szelesseg[1] = 20;
                    PDFReport.r[3].fejlecadat[2] = "Szezon/Kod";
                    PDFReport.r[3].szelesseg[2] = 20;
                    PDFReport.r[3].igazitas[2] = 2;
                    PDFReport.r[3].fejlecadat[3] = "prmmaxterheles/A";
                    PDFReport.r[3].szelesseg[3] = 20;
                    PDFReport.r[3].igazitas[3] = 2;
                    PDFReport.r[3].fejlecadat[4] = "Szezon/C";
                    PDFReport.r[3].szelesseg[4] = 20;
                    PDFReport.r[3].igazitas[4] = 2;
                }
                // The CSV object is also created for both outputs. Listakod ties the file to the
                // list code in par.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    // For CSV output the file name goes into the same pdffilename field, so the
                    // caller finds the output path in one place for either format.
                    par.pdffilename = csv.filename;
                    // The CSV column counter is 1-based. Each Cellamodi call fills the current
                    // column and moves it one to the right.
                    Int16 actrow = 1;
                    csv.Cellamodi(actrow++, "NativeFunctionError/ErrorTableStart", csvCellState.texString);
                    csv.Cellamodi(actrow++, "Vállalás/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "_terkod/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "prmmaxterheles/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "Vállalás/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "_terkod/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "prmmaxterheles/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "_terber/Van", csvCellState.texString);
                    csv.Cellamodi(actrow++, "FelsoLabelStart", csvCellState.texString);
                    // Detailed mode adds five heading cells, so the header row has 9 columns
                    // normally and 14 when reszletes is set.
                    if (par.reszletes)
                    {
                        csv.Cellamodi(actrow++, "Kalkulated/%1", csvCellState.texString);
                        csv.Cellamodi(actrow++, "Kalkulated/%2", csvCellState.texString);
                        csv.Cellamodi(actrow++, "Szezon/Kod", csvCellState.texString);
                        csv.Cellamodi(actrow++, "prmmaxterheles/A", csvCellState.texString);
                        csv.Cellamodi(actrow++, "Szezon/C", csvCellState.texString);
                    }
                    // The header row is emitted with Write(true), while detail rows use
                    // Write(false).
                    csv.Write(true);
                }
                
                var sql = BizelszListasqlosszeallit(par);
                b1 = true; b2 = true;

                // The built SQL declares @datumtol and @datumig; the date range is bound by them.
                var dogen = _wkdc.Database.SqlQuery<bizelszseged>(sql, new System.Data.SqlClient.SqlParameter("@datumtol", par.datumtol), new System.Data.SqlClient.SqlParameter("@datumig", par.datumig));
                // Wrapping the query in an ObservableCollection runs it at once. Both Count() and
                // the foreach then group the rows already in memory.
                var result1 = new ObservableCollection<bizelszseged>(dogen);
                // Rows are grouped by the partner id together with both name fields. Rows with the
                // same partnerid but different nev1 or nev2 therefore form separate groups.
                var prtnrs = result1.GroupBy(c => new { c.partnerid, c.nev1, c.nev2 });
                // jx is the divisor for the progress percentage. When it is 0 the foreach has
                // nothing to visit, so no division by zero happens.
                int jx = prtnrs.Count();
                // i is the value formatted into the closing PDF row at the end.
                double i = 0;
                // The lambda runs as a background worker under a progress dialog owned by the main
                // window. bw reports progress and exposes cancellation.
                var dialogResult22 = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow,
                    "Kalkulated/Load", (bw, e) =>
                    {
                        try
                        {
                            double ii = 0;
                            foreach (var prtnr in prtnrs)
                            {
                                ii++;
                                // Percentage = ii / jx * 100, truncated to int. For example, the
                                // 3rd of 8 groups gives 37.5, reported as 37. The state array
                                // carries position, total, the two partner names and four "!"
                                // fillers.
                                bw.ReportProgress((int)(((double)(ii)) / jx * 100.0), new[]
                                    {
                            ii.ToString(),
                            jx.ToString(),
                            prtnr.Key.nev1,
                            prtnr.Key.nev2,
                            "!",
                            "!",
                            "!",
                            "!"
                        });
                                // Cancellation is checked after each group is reported. Setting
                                // bbreak stops the loop and later turns the method's result to
                                // false.
                                if (bw.CancellationPending)
                                {
                                    bbreak = true;
                                    break;
                                }

                            }
                        }
                        catch (Exception x)
                        {
                        }
                    },
                    new ProgressDialog.ProgressDialogSettings(true, true, false));
                // Closing the PDF: a line is drawn from 0 to 100, a blank row-style-1 row is
                // filled with the formatted text in column 4, then the report is finalised and
                // saved.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    // All six cells are cleared first so values left from earlier rows do not show
                    // in the closing row.
                    for (int i2 = 0; i2 < PDFReport.r[1].oszlopokszama; i2++)
                    {
                        PDFReport.r[1].adat[i2] = "";
                    }
                    PDFReport.r[1].adat[4] = String.Format(str, i);
                    // Veglegesit comes before pdfSave, and kellsave is set to true before the save
                    // call.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    // pdfSave takes a byte array by reference, so a one-element array is passed
                    // in.
                    byte[] nulla = new byte[1];
                    PDFReport.pdfSave(ref nulla);
                }
                if (par.output == 1)
                {
                    // Only the CSV branch calls Save. The CSV file is therefore written only when
                    // output is 1.
                    csv.Save();
                }

                return (eredmeny && !bbreak);
            }
            catch (Exception x)
            {
                // The caller gets only false, with no exception detail. Any PDF or CSV already
                // started is left as it is.
                return false;
            }
        }
        /// <summary>
        /// Kartonszámok listázásához a SQL parancs összeállítása
        /// </summary>
        public string KartonListasqlosszeallit(Listaparams par)
        {
            // Builds the query as one string in an SQL dialect that has IFNULL, Integer() and
            // if(). Parameter values are written into the text directly.
            string outs = string.Empty;
            outs += "select distinct k.raktid ";
            // afateljdat takes the first non-null of kkr.afa_teljdat, kki.fel4, kkr.teljdat and
            // k.rdat. The same chain is repeated in the group by and the date ordering.
            outs += " , ifnull(kkr.afa_teljdat, ifnull(kki.fel4, ifnull(kkr.teljdat, k.rdat))) afateljdat ";
            outs += " , '' bszamstr ";
            outs += " , IFNULL(c3.nev,ca3.nev) nev ";
            outs += " , ifnull(k.partnerid,0) partnerid ";
            outs += " , IFNULL(ck.termekid,cc.cikkid) termekid ";
            // iranya is 0 only when kkr.afa equals 0. A null afa fails the WHEN test and yields 1.
            outs += " , CASE WHEN kkr.afa=0 THEN 0 ELSE 1 end AS iranya ";
            // This optional column must stay paired with the optional group-by term added further
            // down, or the grouped query would have an ungrouped column.
            if (par.raktartip != 0) outs += " , k.raktartip ";
            // sajat sums quantity times unit factor for both unit slots. Quantity is k.db, or the
            // order's vlritsuly1/2 as an integer when db is null. The factor comes from
            // partnerproft, falling back to cikkegyseg. noncarton is the vkarton sajat total minus
            // this karton total.
            outs += " , SUM(IFNULL(k.db,Integer(IFNULL(kz.vlritsuly1,0)))*IFNULL(c1.egysult1met,ca1.egysult1met)+ "
                + "       IFNULL(k.db,Integer(IFNULL(kz.vlritsuly2,0)))*IFNULL(c2.egysult2met,ca2.egysult2met)) sajat "
                + " , SUM(IFNULL(ck.sajat,0)*IFNULL(c1.egysult1met,ca1.egysult1met)+ ifnull(ck.sajat,0)*IFNULL(c2.egysult2met,ca2.egysult2met)) "
                + "         -sum(ifnull(k.db,Integer(ifnull(kz.vlritsuly1,0)))*IFNULL(c1.egysult1met,ca1.egysult1met)+ "
                + "             ifnull(k.db,Integer(ifnull(kz.vlritsuly2,0)))*IFNULL(c2.egysult2met,ca2.egysult2met)) noncarton ";
            // db repeats the sajat expression. besorolas, hiv1, hiv2, terh5 and terh7 are
            // constants, the same for every row.
            outs += " , SUM(IFNULL(k.db,Integer(IFNULL(kz.vlritsuly1,0)))*IFNULL(c1.egysult1met,ca1.egysult1met)+ "
                + "       IFNULL(k.db,Integer(IFNULL(kz.vlritsuly2,0)))*IFNULL(c2.egysult2met,ca2.egysult2met)) db"
                + " , IFNULL(ck.nev,ca.nev) nev "
                + " , 0 besorolas "
                + " , '24:22' hiv1 "
                + " , '24:22' hiv2 "
                + " , 0 terh5 "
                + " , 0 terh7 ";
            // kkr matches knyito on raktid and raktartip, and kki on the karton's kintid. kz is
            // the parent order of kzf, reached through vrendelidfo.
            outs += " FROM karton k"
                + " left outer join knyito kkr on kkr.raktid=k.raktid and kkr.raktartip=k.raktartip "
                + " left outer join knyito kki on kki.raktid=k.kintid "
                + " LEFT OUTER JOIN vkivetel kvki ON kvki.vkiveid=k.vkiveid "
                + " LEFT OUTER JOIN vrendeles kzf  ON kzf.vrendelesid = k.vrendelesid "
                + " LEFT OUTER JOIN vrendeles kz  ON kz.vrendelesid = kzf.vrendelidfo ";
            // caccs is the product's group and cccs is that group's parent through cikkcsopkod_fo.
            // The variant joins and the vkarton joins below repeat this two-level pattern.
            outs += " LEFT OUTER JOIN cikk ca ON k.termekid = ca.cikkid "
                + " LEFT join ccikkcsoport caccs on caccs.cikkcsopkod=ca.cikkcsopkod "
                + " LEFT join ccikkcsoport cccs on cccs.cikkcsopkod=caccs.cikkcsopkod_fo ";
            outs += " LEFT OUTER JOIN cikkvaltozat ca3 on k.valtozatkod=ca3.valtozatkod and k.termekid=ca3.cikkid"
                + " LEFT OUTER JOIN cikk cav2 ON ca3.cikkid = cav2.cikkid "
                + " LEFT OUTER JOIN cikkme ca4 ON ca4.me = k.me "
                + " LEFT OUTER JOIN cikkme ca5 ON ca5.me = ca3.me "
                + " left join ccikkcsoport cavccs on cavccs.cikkcsopkod=cav2.cikkcsopkod "
                + " left join ccikkcsoport cvcccs on cvcccs.cikkcsopkod=cavccs.cikkcsopkod_fo ";
            outs += " left outer join vkarton ck on ck.valtozatkod=k.valtozatkod "
                + " left outer join cikkvaltozat cc3 on ck.valtozatkod=cc3.valtozatkod"
                + " left outer join cikk cc on ck.termekid = cc.cikkid "
                + " left outer join cikkme cc4 on cc4.me=ck.mekod "
                + " left join ccikkcsoport cck on cck.cikkcsopkod=cc.cikkcsopkod "
                + " left join ccikkcsoport ccck on ccck.cikkcsopkod=cck.cikkcsopkod_fo ";
            // c1 and c2 are partner-specific unit factors, keyed by the karton's egysultkod or
            // else by the variant's egysultkod1/egysultkod2. ca1 and ca2 are the general
            // cikkegyseg rows used when no partner row exists.
            outs += " LEFT OUTER JOIN partner c3 ON c3.partnerid = k.partnerid "
                + " LEFT OUTER JOIN partnerproft c1 ON c3.partnerid = c1.partnerid and c1.egysultkod=ifnull(k.egysultkod,cc3.egysultkod1) "
                + " LEFT OUTER JOIN partnerproft c2 ON c3.partnerid = c2.partnerid and c2.egysultkod=ifnull(k.egysultkod,cc3.egysultkod2) "
                + " LEFT OUTER JOIN cikkegyseg ca1 ON ca1.egysultkod = ifnull(k.egysultkod,cc3.egysultkod1) "
                + " LEFT OUTER JOIN cikkegyseg ca2 ON ca2.egysultkod = ifnull(k.egysultkod,cc3.egysultkod2) ";
            // The work table is joined only when kivcikk is set. The filter below then keeps only
            // products stored there for this list code and the current user.
            if (par.kivcikk) outs += " left outer join temp_rlistawork tl on tl.cikkid=k.termekid ";
            // vpcs is joined for both the product and the variant, so the category filter can
            // match through either.
            if (par.cikkcsopid != 0) outs += " LEFT join vpcs kparc on kparc.pcsopkod = ca.pcsopkod and kparc.cikkcsopkod=ca.cikkcsopkod "
                + " LEFT join vpcs kparv on kparv.pcsopkod = cav2.pcsopkod and kparv.cikkcsopkod=cav2.cikkcsopkod ";
            // Base filters: rfajta 0, stornostatus 0, non-null termekid, afa other than 2 (null
            // counts as 0), and tulkod other than 2288.
            outs += " WHERE k.rfajta=0 and k.stornostatus=0";
            outs += " and not k.termekid is null ";
            outs += " and ifnull(kkr.afa,0)<>2 "
                + " and ifnull(k.tulkod,0)<>2288 ";
            // When set, rows whose db is null or zero are dropped.
            if (par.csaka0tolelteroek) outs += " and ifnull(k.db,0)<>0 ";
            if (par.kivcikk)
            {
                outs = outs + " and tl.listakod=" + par.listakod.ToString() + " ";
                outs = outs + " and tl.userid=" + prgvar.Aktuseradat.kruserid.ToString() + " ";
                outs += " and not tl.cikkid is null ";
            }
            if (par.cikkcsopid != 0)
            {
                // The product's category is preferred, and the variant's is used only when the
                // product has none.
                outs += " and not ifnull(kparc.cikkcsopid,kparv.cikkcsopid) is null ";
                outs = outs + " and ifnull(kparc.cikkcsopid,kparv.cikkcsopid)=" + par.cikkcsopid.ToString() + " ";
            }
            // Lists every non-aggregated select expression except the constant ones.
            outs += " group by k.raktid, ifnull(kkr.afa_teljdat, ifnull(kki.fel4, ifnull(kkr.teljdat, k.rdat))), IFNULL(c3.nev,ca3.nev) "
                + " , ifnull(k.partnerid,0), IFNULL(ck.termekid,cc.cikkid), CASE WHEN kkr.afa=0 THEN 0 ELSE 1 end, IFNULL(ck.nev,ca.nev) ";
            if (par.raktartip != 0) outs += " , k.raktartip ";
            // Ordering 0 sorts by column ordinal cikkkodtip+1. For example, cikkkodtip 0 sorts by
            // raktid and 3 sorts by the fourth column, nev. Otherwise rows come newest date first,
            // using the same fallback chain written with if(), then by termekid, raktipus
            // descending and raktid descending.
            if (par.sorrend == 0)
                outs = outs + " order by " + (par.cikkkodtip + 1).ToString();
            else
                outs += " order by if(kkr.afa_teljdat is null,if(kki.fel4 is null,if(kkr.teljdat is null,k.rdat,kkr.teljdat),kki.fel4),kkr.afa_teljdat) desc,k.termekid,k.raktipus desc,k.raktid desc";
            return outs;
        }
        /// <summary>
        /// Kartonszámok listájának egy részlet darabjának lekérdezése
        /// </summary>
        public List<kartonseged_reszlet> Kartonlista_reszlet(webkalmarEntities _wkdc,int termekid, Listaparams par)
        {
            // Builds and runs at once a detail query for one product. Its two '?' placeholders are
            // filled by position from par.datumig and then par.raktar.
            string sql = string.Empty;
            sql += " select ck.raktid, ifnull(kkr.afa_teljdat, ifnull(kki.fel4, ifnull(kkr.teljdat, ck.rdat))) afateljdat ";
            sql += " , '' bszamstr  ";
            sql += " , IFNULL(c3.nev,ca3.nev) nev ";
            sql += " , ifnull(ck.partnerid,0) partnerid ";
            // sajat also adds vkarton quantities. It uses ckk, the row for the matching variant,
            // and falls back to ckov, the product's other vkarton rows. Each side uses its own
            // partner or unit factors.
            sql += " , SUM(IFNULL(ck.db,Integer(IFNULL(kz.vlritsuly1,0)))*IFNULL(c1.egysult1met,ca1.egysult1met) + "
                + " IFNULL(ck.db,Integer(IFNULL(kz.vlritsuly2,0)))*IFNULL(c2.egysult2met,ca2.egysult2met) "
                + " + IFNULL(ckk.sajat,IFNULL(ckov.sajat,0))*IFNULL(c4.egysult1met,IFNULL(c5.egysult1met,ca4.egysult1met)) "
                + " + IFNULL(ckk.sajat,IFNULL(ckov.sajat,0))*IFNULL(c6.egysult2met,IFNULL(c7.egysult2met,ca5.egysult2met)) "
                + " ) "
                + " as sajat ";
            // bizkap and bizad are negated sums, so positive bizkg and bizad values in vkarton
            // come out negative here.
            sql += " , SUM(-IFNULL(ckk.bizkg,0)*IFNULL(c4.egysult1met,IFNULL(c5.egysult1met,ca4.egysult1met)) "
                + " -IFNULL(ckk.bizkg,0)*IFNULL(c6.egysult2met,IFNULL(c7.egysult2met,ca5.egysult2met)))  "
                + " bizkap  ";
            sql += " , SUM(-IFNULL(ckk.bizad,0)*IFNULL(c4.egysult1met,IFNULL(c5.egysult1met,ca4.egysult1met)) "
                + " -IFNULL(ckk.bizad,0)*IFNULL(c6.egysult2met,IFNULL(c7.egysult2met,ca5.egysult2met))) "
                + " bizad ";
            sql += " , SUM(IFNULL(ck.db,Integer(IFNULL(kz.vlritsuly1,0)))*IFNULL(c1.egysult1met,ca1.egysult1met)+ "
                + " IFNULL(ck.db,Integer(IFNULL(kz.vlritsuly2,0)))*IFNULL(c2.egysult2met,ca2.egysult2met))db ";
            sql += " , IFNULL(ckk.termekid,ckov.cikkid) termekid ";
            sql += " , IFNULL(ckk.nev,ckov.nev) nev ";
            sql += " , CASE WHEN kkr.afa=0 THEN 0 ELSE 1 end AS iranya ";
            // knyito is pre-grouped on raktid, vkiveid, afa and afa_teljdat so that duplicate rows
            // with those values do not multiply the sums. It is matched on raktid and vkiveid.
            sql += " from karton ck left outer join  "
                + " (select raktid,vkiveid,afa,afa_teljdat from knyito "
                + " group by raktid,vkiveid,afa,afa_teljdat) kkr on kkr.raktid=ck.raktid and kkr.vkiveid=ck.vkiveid ";
            sql += " left outer join knyito kki on kki.raktid=ck.kintid ";
            sql += " LEFT OUTER JOIN vkivetel kvki ON kvki.vkiveid=ck.vkiveid ";
            sql += " LEFT OUTER JOIN vrendeles kzf  ON kzf.vrendelesid = ck.vrendelesid "
                + " LEFT OUTER JOIN vrendeles kz  ON kz.vrendelesid = kzf.vrendelidfo ";
            sql += " LEFT OUTER JOIN cikkvaltozat ca3 on ck.valtozatkod=ca3.valtozatkod and ck.termekid=ca3.cikkid"
                + " LEFT OUTER JOIN partner c3 ON c3.partnerid = ck.partnerid ";
            sql += " LEFT OUTER JOIN partnerproft c1 ON c3.partnerid = c1.partnerid and c1.egysultkod=ifnull(ck.egysultkod,ca3.egysultkod1) "
                + " LEFT OUTER JOIN partnerproft c2 ON c3.partnerid = c2.partnerid and c2.egysultkod=ifnull(ck.egysultkod,ca3.egysultkod2) "
                + " LEFT OUTER JOIN cikkegyseg ca1 ON ca1.egysultkod = ifnull(ck.egysultkod,ca3.egysultkod1) "
                + " LEFT OUTER JOIN cikkegyseg ca2 ON ca2.egysultkod = ifnull(ck.egysultkod,ca3.egysultkod2) ";
            // ckk must share the raktid of kvki, the variant (a null variant counts as 0), the
            // vkiveid and the afa.
            sql += " left outer join vkarton ckk on ckk.raktid = kvki.raktid and ckk.valtozatkod=ifnull(ck.valtozatkod,0) and kkr.vkiveid=ckk.vkiveid "
                + " and kkr.afa=ckk.afa ";
            sql += " LEFT OUTER JOIN partner c5 ON c5.partnerid = ckk.partnerid "
                + " LEFT OUTER JOIN partnerproft c4 ON c5.partnerid = c4.partnerid and c4.egysultkod=ckk.egysult1kod "
                + " LEFT OUTER JOIN partnerproft c6 ON c5.partnerid = c6.partnerid and c6.egysultkod=ckk.egysult2kod "
                + " LEFT OUTER JOIN cikkegyseg ca4 ON ca4.egysultkod = ckk.egysult1kod "
                + " LEFT OUTER JOIN cikkegyseg ca5 ON ca5.egysultkod = ckk.egysult2kod ";
            // ckov is the same product's vkarton row that differs in variant, vkiveid or afa.
            sql += " left outer join vkarton ckov on ckov.raktid = kvki.raktid and ckov.termekid = ck.termekid and (not ckov.valtozatkod=ifnull(ck.valtozatkod,0) or kkr.vkiveid<>ckov.vkiveid "
                + " or kkr.afa<>ckov.afa) ";
            sql += " LEFT OUTER JOIN partner c7 ON c7.partnerid = ckov.partnerid "
                + " LEFT OUTER JOIN partnerproft c8 ON c7.partnerid = c8.partnerid and c8.partnerid=ckov.partnerid "
                + " LEFT OUTER JOIN partnerproft c9 ON c7.partnerid = c9.partnerid and c9.partnerid=ckov.egysultkod "
                + " LEFT OUTER JOIN cikkegyseg ca7 ON ca7.egysultkod = ckov.egysult1kod "
                + " LEFT OUTER JOIN cikkegyseg ca8 ON ca8.egysultkod = ckov.egysult2kod ";
            sql += " WHERE ck.rfajta=0 ";
            // The product id is written into the text as a literal.
            sql = sql + " and ck.termekid=" + termekid.ToString() + " ";
            // A nonzero par.raktartip restricts rows to raktartip 1, whatever the actual value of
            // par.raktartip.
            if (par.raktartip != 0) sql += " and ck.raktartip=1 ";
            sql += " and ifnull(kkr.afa_teljdat, ifnull(kki.fel4, ifnull(kkr.teljdat, ck.rdat)))<=? ";
            // Keeps only non-storno rows whose quantity (or integer vlritsuly1) is negative and
            // that have a matching grouped knyito row.
            sql += " and ck.rfajta=0 AND ifnull(ck.db,Integer(IFNULL(kz.vlritsuly1,0)))< 0 and (ck.stornostatus=0) AND NOT(kkr.raktid IS NULL) ";
            sql += " and not ck.termekid is null ";
            sql += " and ifnull(kkr.afa,0)<>2";
            sql += " and ifnull(ck.tulkod,0)<>2288 ";
            sql += " and ck.raktar=? ";
            // Excludes every raktid returned by the union below. Each branch selects rows whose
            // afa is 2, or whose vbesser ujkpcspartnerid equals the cegcsoportazon of a partner
            // flagged cegcsakpartner 1 on a matching vkarton row.
            sql += " and ck.raktid not in ( "
                + " select k.raktid from karton k  left outer join vbesser k5 on k5.besserid=k.besserid  ";
            sql += " left outer join knyito kkr on kkr.raktid=k.raktid and kkr.raktartip=k.raktartip  "
                + " left outer join knyito kki on kki.raktid=k.kintid  ";
            // kvki2 is keyed by k.vkiveid when that is nonzero and not null. Otherwise it uses
            // kkr.vkiveid, and failing that the outer query's kvki.vkiveid.
            sql += " left outer join vkivetel kvki2 on kvki2.vkiveid=case when k.vkiveid=0 or k.vkiveid is null then ifnull(kkr.vkiveid,kvki.vkiveid) else k.vkiveid end  ";
            sql += " LEFT OUTER JOIN partner k6 ON k6.partnerid = k.partnerid left outer join vkarton kck on kck.raktid=kkr.raktid and (kck.raktartip=2 or (kck.raktartip=1 and (not kck.bizdat is null))) and kkr.vkiveid=kck.vkiveid and kkr.afa=kck.afa  "
                + " left outer join partner kk1 on kk1.partnerid=kck.partnerid and kk1.cegcsakpartner=1 WHERE ( "
                + " (ifnull(kkr.afa,0)=2 or (ifnull(kkr.afa,0)<>2 and k5.ujkpcspartnerid=kk1.cegcsoportazon))) ";
            sql += " union ";
            sql += " select k.raktid from karton k  left outer join vbesser k5 on k5.besserid=k.besserid  "
                + " left outer join knyito kkr on kkr.raktid=k.raktid and kkr.raktartip=k.raktartip  ";
            sql += " left outer join knyito kki on kki.raktid=k.kintid  "
                + " left outer join vkivetel kvki2 on kvki2.vkiveid=case when k.vkiveid=0 or k.vkiveid is null then ifnull(kkr.vkiveid,kvki.vkiveid) else k.vkiveid end  ";
            sql += " LEFT OUTER JOIN partner k6 ON k6.partnerid = k.partnerid left outer join vkarton kck on kck.raktid=kkr.raktid and (kck.raktartip=2 or (kck.raktartip=1 and (not kck.bizdat is null))) and kkr.vkiveid=kck.vkiveid and kkr.afa=kck.afa  ";
            sql += " left outer join partner kk1 on kk1.partnerid=kck.partnerid and kk1.cegcsakpartner=1 WHERE ( "
                + " (ifnull(kkr.afa,0)=2 or (ifnull(kkr.afa,0)<>2 and k5.ujkpcspartnerid=kk1.cegcsoportazon)))) ";
            // One result row per raktid and effective date.
            sql += " group by ck.raktid, ifnull(kkr.afa_teljdat, ifnull(kki.fel4, ifnull(kkr.teljdat, ck.rdat))) ";
            // Columns are mapped by name onto kartonseged_reszlet, and ToList executes the query.
            System.Collections.Generic.IEnumerable<kartonseged_reszlet> dks2 =  _wkdc.Database.SqlQuery<kartonseged_reszlet>(sql, par.datumig, par.raktar);
            return dks2.ToList();
        }
        /// <summary>
        /// Karton egy részletének kiírása
        /// </summary>
        public void kartonseged_reszlet_kiir(webkalmarEntities _wkdc,TPDFReport PDFReport,csvcreate csv, kartonseged_reszlet itemr, bool pdf, ref bool b2, bool nyito,ref Int16 oszi)
        {
            // When the partner is missing, an empty partner object is used. The name then comes
            // out as "" after trimming.
            var p = _wkdc.partner.Where(c => c.partnerid == itemr.partnerid).FirstOrDefault()??
                new partner();
            // nev2 is appended only when it is non-empty, and Trim drops the leftover space. For
            // example, nev1 "A" with nev2 null gives "A".
            string nev = (p.nev1 + " " + (!string.IsNullOrEmpty(p.nev2) ? p.nev2 : string.Empty)).Trim();
            if (pdf)
            {
            
                // Only cells below oszlopokszama are cleared, and cells 0–8 are written below.
                for (int i2 = 0; i2 < PDFReport.r[2].oszlopokszama; i2++)
                {
                    PDFReport.r[2].adat[i2] = "";
                }
                if (!nyito)
                {
                    // The font style is set on the shared row descriptor, so an opening (nyito)
                    // row keeps whichever style the previous row left.
                    if (itemr.iranya == 1) PDFReport.r[2].fontstyle = 2; else PDFReport.r[2].fontstyle = 0;
                    PDFReport.r[2].adat[0] = itemr.raktid;
                    // afateljdat is converted to a date and printed in yyyy.MM.dd form.
                    PDFReport.r[2].adat[1] = Convert.ToDateTime(itemr.afateljdat).ToString("yyyy.MM.dd");
                    PDFReport.r[2].adat[2] = itemr.bszamstr;
                    PDFReport.r[2].adat[3] = itemr.nev;
                    PDFReport.r[2].adat[4] = nev;
                    PDFReport.r[2].adat[5] = String.Format(prgvar.stringdbformat, itemr.db);
                    PDFReport.r[2].adat[6] = String.Format(prgvar.stringdbformat, itemr.sajat);
                    // bizkap is filled only when Eleme_e holds for hiv1 or hiv2 with 55, or when
                    // besorolas is 55. Otherwise the cell stays blank from the clearing loop.
                    if (obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv1), 55) || obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv2), 55) || itemr.besorolas == 55) PDFReport.r[2].adat[7] = String.Format(prgvar.stringdbformat, itemr.bizkap);
                    // bizad follows the same rule using 7 and 31.
                    if (obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv1), 7, 31) || obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv2), 7, 31) || itemr.besorolas == 7 || itemr.besorolas == 31) PDFReport.r[2].adat[8] = String.Format(prgvar.stringdbformat, itemr.bizad);
                }
                else
                {
                    // An opening row shows only the name, sajat, bizkap and bizad, with no
                    // conditions.
                    PDFReport.r[2].adat[3] = itemr.nev;
                    PDFReport.r[2].adat[6] = String.Format(prgvar.stringdbformat, itemr.sajat);
                    PDFReport.r[2].adat[7] = String.Format(prgvar.stringdbformat, itemr.bizkap);
                    PDFReport.r[2].adat[8] = String.Format(prgvar.stringdbformat, itemr.bizad);
                }
                // Only the first call after the caller sets b2 true draws with true. Because b2 is
                // passed by reference, the reset also reaches the caller.
                PDFReport.TablazatSorRajzol(2, b2);
                b2 = false;
            }
            else
            {
                // CSV detail cells start at column 4, leaving columns 1–3 to the caller. Both
                // branches write nine cells, covering columns 4–12.
                oszi = 4;
                if (!nyito)
                {
                    csv.Cellamodi(oszi++, itemr.raktid, csvCellState.texString);
                    csv.Cellamodi(oszi++, Convert.ToDateTime(itemr.afateljdat).ToString("yyyy.MM.dd"), csvCellState.texString);
                    csv.Cellamodi(oszi++, itemr.bszamstr, csvCellState.texString);
                    csv.Cellamodi(oszi++, itemr.nev, csvCellState.texString);
                    csv.Cellamodi(oszi++, nev, csvCellState.texString);
                    csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.db), csvCellState.texFloat);
                    csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.sajat), csvCellState.texFloat);
                    // When the condition fails, an empty text cell is written so the following
                    // columns keep their positions.
                    if (obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv1), 55) || obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv2), 55) || itemr.besorolas == 55) csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.bizkap), csvCellState.texFloat); else csv.Cellamodi(oszi++, "", csvCellState.texString);
                    if (obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv1), 7, 31) || obratiacommon.strproc.Eleme_e(Convert.ToInt32(itemr.hiv2), 7, 31) || itemr.besorolas == 7 || itemr.besorolas == 31) csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.bizad), csvCellState.texFloat); else csv.Cellamodi(oszi++, "", csvCellState.texString);
                }
                else
                {
                    // In an opening row, columns 4, 5, 6, 8 and 9 are written empty so that name,
                    // sajat, bizkap and bizad stay in the same columns as in detail rows.
                    csv.Cellamodi(oszi++, "", csvCellState.texString);
                    csv.Cellamodi(oszi++, "", csvCellState.texString);
                    csv.Cellamodi(oszi++, "", csvCellState.texString);
                    csv.Cellamodi(oszi++, itemr.nev, csvCellState.texString);
                    csv.Cellamodi(oszi++, "", csvCellState.texString);
                    csv.Cellamodi(oszi++, "", csvCellState.texString);
                    csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.sajat), csvCellState.texFloat);
                    csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.bizkap), csvCellState.texFloat);
                    csv.Cellamodi(oszi++, String.Format(prgvar.stringdbformat, itemr.bizad), csvCellState.texFloat);
                }
                // After the row is emitted, oszi is reset to 1 so the caller's next writes start
                // at the first column.
                csv.Write(false);
                oszi = 1;
            }

        }
    }
}
