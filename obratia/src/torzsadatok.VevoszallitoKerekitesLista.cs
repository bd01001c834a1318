/*
 * Builds two listings, each written either to a PDF report (output 0) or to a CSV file (output 1).
 * Vevoszalllista runs the main query, writes one table row per record and, in the PDF, optional
 * remark rows under it. When reszletes is set it also runs Reszletessqlosszeallit per record and
 * prints the item rows through reszletessorek. Amounts are summed per currency through osszesenadd
 * and Osszesenadd, and the totals are printed at the end. Kerekiteslista runs
 * Kerekitessqlosszeallit, writes each record and, under it, the items read by
 * reszletessorek_kerekites_sorok, then a count line. Each loop runs inside a cancellable progress
 * dialog; the rows are filled by column index into layouts set beforehand, so a layout and its
 * writer must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using obratia.ProgressDialog;
using obratiacommon;

// VevoSzallitolistameghivas itt
namespace obratia
{
    public partial class torzsadatok
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Reszletessqlosszeallit(Listaparams par, short ev, int biztipid, int bszam)
        {
            #region Fejresz
            string sql = String.Empty;

            sql += "select t2.bizkod as bizkod3,";
            // With tetelmegj the item remark is read under the name vevotetmegj, which
            // reszletessorek uses; otherwise the column keeps the name vevomegj, and
            // reszletessorek then leaves the remark empty.
            if (par.tetelmegj)
                sql += " t3.vevotetmegj,";
            else
                sql += " t3.vevomegj,";
            sql += " t4.torzskod as tkcikkszam,";
            sql += " t3.cikkszam as tetelcikkszam,";
            sql += " left(t3.cikkmegj,40) as tetelcikkmegj,";
            sql += " t3.menny as tetelmennyi,";
            // tetelcikkkod is selected only when vevokartya is non-empty, which is the same
            // condition under which reszletessorek reads it into the Méret cell.
            if (!string.IsNullOrEmpty(par.vevokartya))
                sql += " t4.cikkkod as tetelcikkkod,";

            sql += " t4.bszintartip,";
            // Paired with reszletessorek, which reads tetelgyariszam only when the gyariszam
            // filter is non-empty.
            if (!string.IsNullOrEmpty(par.gyariszam))
                sql += " t4.gyariszam as tetelgyariszam,";
            if (par.kivcikk)
                sql += " t5.alcsoport,";
            // catnev is selected only for a group filter, but catMegj just below is selected in
            // every case, because reszletessorek puts it in the first cell.
            if (par.cikkcsopid != 0)
                sql += " t6.nev as catnev,";
            sql += " t6.megjegyzes as catMegj,";

            // The per-year table name is built from ev; for example, ev 5 gives "t5_biztip". The
            // same name is used in the join and in the WHERE clause below.
            sql += " t" + ev.ToString() + "_biztip.ebiztip as ebiztip,";
            sql += " t" + ev.ToString() + "_biztip.kozosszam as kozosszam,";
            sql += " t" + ev.ToString() + "_biztip.sorszam as sorszam";

            // The line breaks only make the text easier to read; SQL treats them as whitespace.
            sql += Environment.NewLine;

            sql += " FROM Bizonylatfej t2 INNER JOIN Bizonylatteteltorzs t3 ON (t2.bizid = t3.bizid)";
            sql += Environment.NewLine;
            sql += " INNER JOIN (Torzsadatok g5 INNER JOIN Bizonylatvevotetelkiegeszites t4 ON (g5.torzsadatid=t4.cikkid AND g5.torzstip=@t4.cikktip)) ";
            sql += Environment.NewLine;
            sql += " LEFT JOIN Cikkcsoport t5 ON (g5.defnc0 = t5.cikkcsoportid) ";
            // t6 is left-joined only to active groups with torzstip 4, so catMegj is null when no
            // such group matches.
            sql += " left JOIN Cikkcsoport t6 ON (t6.torzstip = 4 and t6.aktiv = 1 and g5.defnc0 = t6.cikkcsoportid)";
            sql += " INNER JOIN ConstBizonylatTipus ON (t2.biztip = ConstBizonylatTipus.ID)";
            // The join to the per-year table ties each document to its ebiztip, kozosszam and
            // sorszam values, which are used for the filter and the ordering.
            sql += " INNER JOIN t" + ev + "_biztip ON (t2.bizid = t" + ev + "_biztip.bizid)";
            sql += Environment.NewLine;
            sql += " WHERE  t3.aktiv>=0";

            #endregion
            // Narrows the earlier aktiv>=0 condition to aktiv = 1, keeps items whose cikktip is 1
            // or 3, and drops documents with status 'T'.
            sql += " and t2.kelt >=@alpha17 and t2.kelt <= @alpha18 and t2.status <> 'T' and (t3.cikktip = 1 or t3.cikktip = 3) and t3.aktiv = 1";
            #region KiemelendoSzures_1
            // Because this condition is on the left-joined t5, rows with no matching t5 group have
            // a null torzstip and drop out.
            sql += " and t5.torzstip =5 AND t5.aktiv =1";

            sql += Environment.NewLine;

            // These two literal conditions pick the single document whose row is being expanded.
            sql += " and t" + ev.ToString() + "_biztip.ebiztip = " + biztipid.ToString();
            sql += " and t" + ev.ToString() + "_biztip.kozosszam = " + bszam.ToString();
            #endregion
            sql += Environment.NewLine;

            #region sqlbuilder
            // The shared filter is appended after the fixed conditions and before ORDER BY, so its
            // text must fit into the WHERE clause.
            sql += vevoszallitolistasqlosszeallit_szures(par, false, true);

            sql += " order by ebiztip,kozosszam,sorszam,t3.cikkszam,cikkszam";

            #endregion
            return sql;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Kerekitessqlosszeallit(Listaparams par)
        {
            #region Fejresz
            string sql = string.Empty;

            sql += "select ";
            // Marks rows with '*' when the document type is 40 and leaves the column empty
            // otherwise.
            sql += "if(t2.biztip=40,'*','') as visszaruzas, ";
            sql += "t2.bizkod as bizkod3,";
            sql += "t3.vevomegj as tetelVevomegj,";

            sql += "t2.kelt as bkelt,";
            sql += "t2.p_veveszam as partnervevoszam,";
            sql += "t6.megnevezes as bizkodklienstipus,";
            sql += "t7.bizkod as hivatbizkod,";
            sql += "t7.kelt as bkelt7,";
            sql += "t3.vevomegj as tetelvevomegj, ";
            sql += "t5.chiptol as chiptol,";
            sql += "t5.igazimeret as igazimeret,";
            sql += "t5.meretkod as meretkod,";
            sql += "t5.kerekkeszlet as kerekkeszlet,";
            // tarolahely carries the same column value as kerekkeszlet under a second name.
            sql += "t5.kerekkeszlet as tarolahely,";
            sql += "t5.chipsorsz as chipsorsz,";
            sql += "t5.azonafelv4kod as azonafelv4kod,";
            sql += "t5.chiphelye as chiphelye,";

            sql += "t10.paramertek1 as szalltip";

            sql += Environment.NewLine;

            sql += " FROM Bizonylatfej t2 INNER JOIN Bizonylatteteltorzs t3 ON (t2.bizid = t3.bizid)";
            sql += Environment.NewLine;
            // t5 is matched on item id, document id and bittetid together, so each item extension
            // row pairs with its own t5 record.
            sql += " INNER JOIN (Torzsadatok g5 INNER JOIN Bizonylatvevotetelkiegeszites t4 ON (g5.torzsadatid=t4.cikkid AND g5.torzstip=@t4.cikktip) INNER JOIN Bizonylatkerekite t5 ON (t4.cikkid=t5.cikid and t4.bizid=t5.bizid and t4.bittetid=t5.bittetid))";
            sql += Environment.NewLine;

            // t7 is the document linked through bizonylatkapcsolatbizid. ConstBizonylatTipus is
            // joined on t7's type here, while the item query joins it on t2's type.
            sql += " INNER JOIN Bizonylatfej t7 ON (t5.bizid = t7.bizonylatkapcsolatbizid) INNER JOIN ConstBizonylatTipus ON (t7.biztip = ConstBizonylatTipus.ID)";

            // The stock and partner joins are left joins, so an item without a stock row or a
            // partner is not removed by the join.
            sql += " LEFT JOIN Raktartetel t9 ON (t3.rtetid=t9.rtetid)";
            sql += " LEFT JOIN Raktartorzs t8 on (t9.raktarid=t8.raktarid)";
            sql += " left join partner t6 on t2.P_ID=t6.P_ID";
            sql += " INNER JOIN ";
            // The inner join to this subquery keeps only documents that have a parameter row with
            // paramtor 20 and paramkod 20; paramertek1 from that row becomes szalltip.
            sql += " (select * from ";
            sql += " (select * from Bizonylatparameterek where paramtor=20 and paramkod=20) t10 INNER JOIN t2_biztip ";
            sql += " ON (t10.bizid = t2_biztip.bizid)";
            sql += " ) t10 ON (t2.bizid = t10.bizid)";

            sql += Environment.NewLine;
            sql += " WHERE ";
            // Drops partners whose code starts with '#'. When no partner is joined, p_kod is null,
            // the comparison is not true, and the row drops out as well.
            sql += " LEFT(t6.p_kod,1)<>'#' and ";
            sql += " t2.biztip=23 and t2.aktiv=1 and ConstBizonylatTipus.eloirformid = 51";
            sql += " and t5.fizmod in (" + par.fizmods + ")";
            // Keeps items whose cikkto equals cikki and lies between @alpha19 and @alpha20.
            sql += " and t3.cikkto = t3.cikki and t3.cikkto >= @alpha19 and t3.cikkto <= @alpha20 and t3.cikkto IS NOT NULL";
            sql += " and t5.chiplejear = @alpha17 and t2.status <> 'T'";

            #endregion

            // Rows come out ordered by chiptol and then by the item remark.
            sql += " order by t5.chiptol, t3.vevomegj ";
            return sql;
        }

        /// <summary>
        /// Sets the layouts of report rows r[1] to r[7] for Vevoszalllista. r[1] is the 13-column
        /// main row, r[2], r[3] and r[6] are full-width one-cell remark rows, r[4] has three
        /// columns, r[5] holds the seven item cells, and r[7] is the total row. Every row uses font
        /// size 8 when pdfoldaltip is 0 and 9 otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PdfOszlopokbeallit(ref TPDFReport PDFReport, Listaparams par)
        {
            int fontsiez = 0;
            if (par.pdfoldaltip == 0)
            {
                fontsiez = 8;
            }
            else
            {
                fontsiez = 9;
            }
            PDFReport.r[1].fontsize = fontsiez;
            PDFReport.r[1].fontstyle = 0;
            // The r[1] widths add up to 100, the table width: 10+3+11+8+8+8+6+22+3+0+13+4+4 = 100.
            PDFReport.r[1].oszlopokszama = 13;
            PDFReport.r[1].balmargo = 0;
            PDFReport.r[1].tablaszelesseg = 100;
            PDFReport.r[1].fejlecadat[0] = "Megnevezés";
            PDFReport.r[1].szelesseg[0] = 10;
            PDFReport.r[1].fejlecadat[1] = "EA.";
            PDFReport.r[1].szelesseg[1] = 3;
            PDFReport.r[1].fejlecadat[2] = "Cikkszám";
            PDFReport.r[1].szelesseg[2] = 11;
            PDFReport.r[1].igazitas[2] = 2;
            PDFReport.r[1].fejlecadat[3] = "Cik.csop.";
            PDFReport.r[1].szelesseg[3] = 8;
            PDFReport.r[1].fejlecadat[4] = "Bizonylatszám";
            PDFReport.r[1].szelesseg[4] = 8;
            PDFReport.r[1].fejlecadat[5] = "B.kelte";
            PDFReport.r[1].szelesseg[5] = 8;
            PDFReport.r[1].fejlecadat[6] = "Mennyiség";
            PDFReport.r[1].szelesseg[6] = 6;
            PDFReport.r[1].fejlecadat[7] = "Partner";
            // With sztorno the Partner column loses 2 and the # column gains 2, so the sum stays
            // 100 (…+20+3+2+…). Without sztorno, column 9 has width 0 and Vevoszalllista leaves
            // its cell unset.
            if (par.sztorno)
            {
                PDFReport.r[1].szelesseg[7] = 20;
            }
            else
            {
                PDFReport.r[1].szelesseg[7] = 22;
            }
            PDFReport.r[1].fejlecadat[8] = "CF.";
            PDFReport.r[1].szelesseg[8] = 3;
            PDFReport.r[1].fejlecadat[9] = "#";
            if (par.sztorno)
            {
                PDFReport.r[1].szelesseg[9] = 2;
            }
            else
            {
                PDFReport.r[1].szelesseg[9] = 0;
            }
            // The header follows par.netto, the same flag that makes Vevoszalllista print net or
            // gross values in this column.
            if (par.netto == false)
            { PDFReport.r[1].fejlecadat[10] = "Összeg"; }
            else
            { PDFReport.r[1].fejlecadat[10] = "Nettó érték"; }
            PDFReport.r[1].szelesseg[10] = 13;
            PDFReport.r[1].igazitas[10] = 2;
            PDFReport.r[1].fejlecadat[11] = "Pnem";
            PDFReport.r[1].szelesseg[11] = 4;
            PDFReport.r[1].fejlecadat[12] = "Rt.k.";
            PDFReport.r[1].szelesseg[12] = 4;
            PDFReport.r[1].igazitas[12] = 2;




            // r[2] holds the bizmegj remark in Vevoszalllista. reszletessorek_kerekites rewrites
            // this row's layout for the other listing.
            PDFReport.r[2].fontsize = fontsiez;
            PDFReport.r[2].fontstyle = 1;
            PDFReport.r[2].oszlopokszama = 1;
            PDFReport.r[2].tablaszelesseg = 100;
            PDFReport.r[2].balmargo = 3;
            PDFReport.r[2].szelesseg[0] = 100;


            PDFReport.r[3].fontsize = fontsiez;
            PDFReport.r[3].fontstyle = 1;
            PDFReport.r[3].oszlopokszama = 1;
            PDFReport.r[3].tablaszelesseg = 100;
            PDFReport.r[3].balmargo = 3;
            PDFReport.r[3].szelesseg[0] = 100;


            // r[4] carries the single "Számlázva" text in cell 0, although three columns are
            // declared here.
            PDFReport.r[4].fontsize = fontsiez;
            PDFReport.r[4].fontstyle = 1;
            PDFReport.r[4].oszlopokszama = 3;
            PDFReport.r[4].tablaszelesseg = 40;
            PDFReport.r[4].balmargo = 3;
            PDFReport.r[4].szelesseg[0] = 50;
            PDFReport.r[4].szelesseg[1] = 25;
            PDFReport.r[4].szelesseg[2] = 25;
            PDFReport.r[4].fejlecadat[0] = "Hivatkozott bizonylat";
            PDFReport.r[4].fejlecadat[1] = "Megnevezés";
            PDFReport.r[4].fejlecadat[2] = "Cikkszám";
            PDFReport.r[4].igazitas[2] = 2;



            // The r[5] widths sum to 100 (10+10+25+10+20+10+15). reszletessorek fills all seven
            // cells, and the kivcikk remark uses only cell 0.
            PDFReport.r[5].fontsize = fontsiez;
            PDFReport.r[5].fontstyle = 0;
            PDFReport.r[5].oszlopokszama = 7;
            PDFReport.r[5].tablaszelesseg = 100;
            PDFReport.r[5].balmargo = 3;
            PDFReport.r[5].fejlecadat[0] = "Helye";
            PDFReport.r[5].szelesseg[0] = 10;
            PDFReport.r[5].fejlecadat[1] = "Chipsorszám";
            PDFReport.r[5].szelesseg[1] = 10;
            PDFReport.r[5].fejlecadat[2] = "Cikkszám";
            PDFReport.r[5].szelesseg[2] = 25;
            PDFReport.r[5].fejlecadat[3] = "Méret";
            PDFReport.r[5].szelesseg[3] = 10;
            PDFReport.r[5].igazitas[3] = 2;
            PDFReport.r[5].fejlecadat[4] = "Megnevezés";
            PDFReport.r[5].szelesseg[4] = 20;
            PDFReport.r[5].fejlecadat[5] = "EA.";
            PDFReport.r[5].szelesseg[5] = 10;
            PDFReport.r[5].igazitas[5] = 2;
            PDFReport.r[5].fejlecadat[6] = "Nettó ár";
            // The header is first set to the net title and then replaced with "Ár" when netto is
            // false.
            if (par.netto == false)
            { PDFReport.r[5].fejlecadat[6] = "Ár"; }
            PDFReport.r[5].szelesseg[6] = 15;
            PDFReport.r[5].igazitas[6] = 2;




            // r[6] is the one-cell row that reszletessorek uses for item remarks, the document
            // code and serial numbers, and that Vevoszalllista uses for cikkmegjmegj.
            PDFReport.r[6].fontsize = fontsiez;
            PDFReport.r[6].fontstyle = 1;
            PDFReport.r[6].oszlopokszama = 1;
            PDFReport.r[6].tablaszelesseg = 100;
            PDFReport.r[6].balmargo = 3;
            PDFReport.r[6].szelesseg[0] = 100;

            // The first width, 79, equals the sum of r[1] columns 0 to 9 (10+3+11+8+8+8+6+22+3+0).
            // The 13 and 4 that follow match r[1]'s amount and currency columns, so each total
            // sits under its column when sztorno is off.
            PDFReport.r[7].fontsize = fontsiez;
            PDFReport.r[7].fontstyle = 0;
            PDFReport.r[7].oszlopokszama = 4;
            PDFReport.r[7].tablaszelesseg = 100;
            PDFReport.r[7].balmargo = 0;
            PDFReport.r[7].szelesseg[0] = 79;
            PDFReport.r[7].szelesseg[1] = 13;
            PDFReport.r[7].szelesseg[2] = 4;
            PDFReport.r[7].szelesseg[3] = 4;
            PDFReport.r[7].fejlecadat[0] = "Összesen:";
            PDFReport.r[7].fejlecadat[1] = " ";
            PDFReport.r[7].fejlecadat[2] = "Pnem";
            PDFReport.r[7].fejlecadat[3] = "";
            PDFReport.r[7].igazitas[1] = 2;


        }

        /// <summary>
        /// Writes the CSV header row. Columns 1 to 13 match the cells Vevoszalllista writes for
        /// each record. Optional columns are appended after them, with j holding the last used
        /// index. For example, with bizmegj and hivatkozottbizonylatis set, j becomes 15; reszletes
        /// then adds columns 16 to 24, tetelmegj adds 25, and gyariszamis adds 26.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CsvOszlopokbeallit(ref csvcreate csv, Listaparams par, string gyariszamnev)
        {
            csv.Listakod = par.listakod;
            csv.Cellamodi(1, "Megnevezés", csvCellState.texString);
            csv.Cellamodi(1, "Megnevezés", csvCellState.texString);
            csv.Cellamodi(2, "EA.", csvCellState.texString);
            csv.Cellamodi(3, "Cikkszám", csvCellState.texString);
            csv.Cellamodi(4, "Cik.csop.", csvCellState.texString);
            csv.Cellamodi(5, "Bizonylatszám", csvCellState.texString);
            csv.Cellamodi(6, "B.kelte", csvCellState.texString);
            csv.Cellamodi(7, "Mennyiség", csvCellState.texString);
            csv.Cellamodi(8, "Partner", csvCellState.texString);
            csv.Cellamodi(9, "CF.", csvCellState.texString);
            csv.Cellamodi(10, "#", csvCellState.texString);
            if (par.netto == false)
            { csv.Cellamodi(11, "Összeg", csvCellState.texString); }
            else
            { csv.Cellamodi(11, "Nettó érték", csvCellState.texString); }
            csv.Cellamodi(12, "Pnem", csvCellState.texString);
            csv.Cellamodi(13, "Rt.k.", csvCellState.texString);
            int j = 13;
            if (par.bizmegj)
            {
                csv.Cellamodi(j + 1, "Bizmegj", csvCellState.texString);
                j = j + 1;
            }
            if (par.biznomegj)
            {
                csv.Cellamodi(j + 1, "Biznoval", csvCellState.texString);
                j = j + 1;
            }

            if (par.hivatkozottbizonylatis)
            {
                csv.Cellamodi(j + 1, "Hivatkozott bizonylat", csvCellState.texString);
                j = j + 1;
            }

            // Without reszletes the serial-number column goes here. With reszletes it is placed
            // after the item columns instead, so it appears at most once.
            if (par.gyariszamis && !par.reszletes)
            {
                csv.Cellamodi(j + 1, gyariszamnev, csvCellState.texString);
                j = j + 1;
            }

            if (par.reszletes)
            {
                csv.Cellamodi(1 + j, "Helye", csvCellState.texString);
                csv.Cellamodi(2 + j, "Chipsorszám", csvCellState.texString);
                csv.Cellamodi(3 + j, "Cikkszám", csvCellState.texString);
                csv.Cellamodi(4 + j, "Méret", csvCellState.texString);
                csv.Cellamodi(5 + j, "Megnevezés", csvCellState.texString);
                csv.Cellamodi(6 + j, "EA.", csvCellState.texString);
                csv.Cellamodi(7 + j, "Bejáratkor", csvCellState.texString);
                csv.Cellamodi(8 + j, "Foghíjkor", csvCellState.texString);
                csv.Cellamodi(9 + j, "Nettó ár", csvCellState.texString);
                // The ninth item header is written first as "Nettó ár" and then overwritten with
                // "Ár" when netto is false.
                if (par.netto == false)
                    csv.Cellamodi(9 + j, "Ár", csvCellState.texString);
                // j moves past the nine item columns, so the item remark and serial-number headers
                // follow them.
                j = j + 9;
                if (par.tetelmegj)
                {
                    csv.Cellamodi(j + 1, "Techmegj", csvCellState.texString);
                    j = j + 1;
                }
                if (par.gyariszamis)
                {
                    csv.Cellamodi(j + 1, gyariszamnev, csvCellState.texString);
                }

            }
            // The header row is written once, before any data row.
            csv.Write(true);

        }
        /// <summary>
        /// A lista összeg cellája szövegként: ha szám, a devizanem összesenjéhez adódik; más szöveg
        /// (megjegyzés) nem ad hozzá.
        /// </summary>
        public void osszesenadd(string devizanem, string osszeg, ref List<TOsszesen> osszesen)
        {
            // double.TryParse reads the text using the current culture. Null, empty or non-numeric
            // text returns false, so nothing is added.
            double d;
            if (double.TryParse(osszeg, out d)) Osszesenadd(devizanem, d, ref osszesen);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Osszesenadd(string devizanem, double osszeg, ref List<TOsszesen> osszesen)
        {
            bool talalt = false;
            foreach (TOsszesen o in osszesen)
            {
                if (o.devizanem == devizanem)
                {
                    o.osszeg += osszeg;
                    talalt = true;
                }
            }
            if (!talalt)
            {
                TOsszesen o2 = new TOsszesen();
                o2.devizanem = devizanem;
                o2.osszeg = osszeg;
                osszesen.Add(o2);
            }
        }
        /// <summary>
        /// A bizonylat tételsorai (Reszletessqlosszeallit) a bizonylat sora alatt: PDF-ben az r[5]
        /// sorban (Helye, Chipsorszám, Cikkszám, Méret, Megnevezés, EA., Nettó ár), tetelmegj esetén a
        /// tétel technikai megjegyzése, szamlastat esetén a bizonylat, gyári szám szűrésnél a gyári
        /// szám az r[6] sorban; CSV-ben (output 1) egy sor tételenként a részletes oszlopokkal.
        /// szams a kiírt tételek száma.
        /// </summary>
        public static void reszletessorek(ref TPDFReport PDFReport, List<reszletesmaster> master2, short output, ref csvcreate csv, bool tetelmegj, bool szamlastat, string vevokartya, string gyariszam, ref int szams)
        {
            // b1 is passed as true to TablazatSorRajzol only for the first item row of this call,
            // and as false for the rest.
            bool b1 = true;
            foreach (reszletesmaster sor in master2)
            {
                // A flag that is off blanks the matching value, so the sub-line for it is skipped
                // in the PDF and its cell is empty in the CSV.
                string megj = tetelmegj ? sor.vevotetmegj : string.Empty;
                string meret = string.IsNullOrEmpty(vevokartya) ? string.Empty : sor.tetelcikkkod;
                string gysz = string.IsNullOrEmpty(gyariszam) ? string.Empty : sor.tetelgyariszam;
                // The seven cells follow the r[5] column order set in PdfOszlopokbeallit;
                // tetelmennyi is converted to text with the current culture.
                string[] cellak = { sor.catMegj, sor.tkcikkszam, sor.tetelcikkszam, meret, sor.tetelcikkmegj, sor.tetelmennyi.ToString(), sor.bszintartip };
                if (output == 0)
                {
                    for (int i = 0; i < cellak.Length; i++)
                        PDFReport.r[5].adat[i] = cellak[i];
                    PDFReport.TablazatSorRajzol(5, b1);
                    PDFReport.Soremeles(0);
                    // Each extra line reuses r[6] cell 0 and is drawn with false, so the first-row
                    // treatment stays with the item row.
                    if (!string.IsNullOrEmpty(megj))
                    {
                        PDFReport.r[6].adat[0] = " " + megj;
                        PDFReport.TablazatSorRajzol(6, false);
                        PDFReport.Soremeles(0);
                    }
                    if (szamlastat && !string.IsNullOrEmpty(sor.bizkod3))
                    {
                        PDFReport.r[6].adat[0] = " Bizonylat: " + sor.bizkod3;
                        PDFReport.TablazatSorRajzol(6, false);
                        PDFReport.Soremeles(0);
                    }
                    if (!string.IsNullOrEmpty(gysz))
                    {
                        PDFReport.r[6].adat[0] = " Gyári szám: " + gysz;
                        PDFReport.TablazatSorRajzol(6, false);
                        PDFReport.Soremeles(0);
                    }
                }
                if (output == 1)
                {
                    // Helye … EA., a bejárat/foghíj oszlop üres, majd az ár, a megjegyzés és a gyári szám.
                    csv.clearrow();
                    // clearrow runs before these writes, so columns 7 and 8 stay empty for every
                    // row; bszintartip goes to column 9.
                    for (int i = 0; i < 6; i++)
                        csv.Cellamodi(i + 1, cellak[i], csvCellState.texString);
                    csv.Cellamodi(9, cellak[6], csvCellState.texString);
                    int j = 9;
                    if (tetelmegj) csv.Cellamodi(++j, megj, csvCellState.texString);
                    // The serial-number cell depends on the gyariszam filter being non-empty, in
                    // line with how gysz is filled above.
                    if (!string.IsNullOrEmpty(gyariszam)) csv.Cellamodi(++j, gysz, csvCellState.texString);
                    csv.Write(false);
                }
                b1 = false;
                // szams grows by one per item for either output, and Vevoszalllista uses it to
                // decide whether to draw a separator.
                szams++;
            }
        }

        /// <summary>
        /// A kerekítési lista egy sorának tételei: a biztipid típusú, nem sztornózott bizonylatok
        /// tételei a termékkódra a dátumtartományban (cikkcsopid nem 0 esetén csak a termékcsoport
        /// termékei), cellánként: termékkód, pénznem, egység, mennyiség.
        /// </summary>
        private static List<string[]> reszletessorek_kerekites_sorok(webkalmarEntities wkdc, DateTime datumtol, DateTime datumig, int biztipid, int cikkcsopid, string tetelcikkszam)
        {
            // The range is widened to whole days. tol is datumtol at midnight, and ig is midnight
            // after datumig, tested with <, so every time on datumig's day is included whatever
            // the time parts were.
            DateTime tol = datumtol.Date, ig = datumig.Date.AddDays(1);
            // With cikkcsopid 0 the group condition is skipped. Otherwise a product must have a
            // tcsop entry of that group type. Only documents with storno 0 and the given biztipid
            // count.
            var sorok = (from t in wkdc.arctet
                         join a in wkdc.arcpenz on new { t.ev, t.biztipid, t.bszam } equals new { a.ev, a.biztipid, a.bszam }
                         join k in wkdc.kegyseg on t.kegysegid equals k.kegysegid
                         where a.storno == 0 && a.biztipid == biztipid && a.bizkelt >= tol && a.bizkelt < ig && t.termekkid == tetelcikkszam
                               && (cikkcsopid == 0 || wkdc.tcsop.Any(c => c.termekid == t.termekid && c.tcstipid == cikkcsopid))
                         orderby a.bizkelt, a.bszam, t.tetelid
                         select new { t.termekkid, a.devrovnev, k.knev, t.mennyiseg }).ToList();
            // The query is materialized with ToList first, so mennyiseg.ToString runs in memory;
            // LINQ to Entities cannot translate ToString into SQL.
            return sorok.Select(x => new string[] { x.termekkid, x.devrovnev, x.knev, x.mennyiseg.ToString() }).ToList();
        }

        /// <summary>A kerekítési lista sora alatt a tételek (Gumikód, Pnem, Méret, FOK) az r[2] sorban.</summary>
        public static void reszletessorek_kerekites(ref TPDFReport PDFReport, webkalmarEntities wkdc, DateTime datumtol, DateTime datumig, int biztipid, int cikkcsopid, string tetelcikkszam)
        {
            // Rewrites r[2] on every call, replacing the layout PdfOszlopokbeallit may have set.
            // It copies r[1]'s font size, so r[1] must be set up before this runs. The widths sum
            // to 100 (40+15+25+20) inside a table width of 60.
            PDFReport.r[2].fontsize = PDFReport.r[1].fontsize;
            PDFReport.r[2].fontstyle = 0;
            PDFReport.r[2].oszlopokszama = 4;
            PDFReport.r[2].tablaszelesseg = 60;
            PDFReport.r[2].balmargo = 8;
            PDFReport.r[2].fejlecadat[0] = "Gumikód";
            PDFReport.r[2].szelesseg[0] = 40;
            PDFReport.r[2].fejlecadat[1] = "Pnem";
            PDFReport.r[2].szelesseg[1] = 15;
            PDFReport.r[2].fejlecadat[2] = "Méret";
            PDFReport.r[2].szelesseg[2] = 25;
            PDFReport.r[2].fejlecadat[3] = "FOK";
            PDFReport.r[2].szelesseg[3] = 20;
            PDFReport.r[2].igazitas[3] = 2;
            bool b1 = true;
            // Each call runs its own database query, so the listing makes one extra round trip per
            // record it prints.
            foreach (string[] cellak in reszletessorek_kerekites_sorok(wkdc, datumtol, datumig, biztipid, cikkcsopid, tetelcikkszam))
            {
                for (int i = 0; i < cellak.Length; i++)
                    PDFReport.r[2].adat[i] = cellak[i];
                PDFReport.TablazatSorRajzol(2, b1);
                PDFReport.Soremeles(0);
                b1 = false;
            }
        }

        /// <summary>
        /// A kerekítési lista CSV-jében a sor tételei a 2-5. oszlopban (a fejlécet a hívó írja);
        /// utána a cellák üresek, így a hívó következő Write-ja üres elválasztó sor. A tételek száma.
        /// </summary>
        public static int reszletessorek_kerekites_csv(csvcreate csv, webkalmarEntities wkdc, DateTime datumtol, DateTime datumig, int biztipid, int cikkcsopid, string tetelcikkszam)
        {
            int db = 0;
            foreach (string[] cellak in reszletessorek_kerekites_sorok(wkdc, datumtol, datumig, biztipid, cikkcsopid, tetelcikkszam))
            {
                // Clearing first keeps columns 1, 6 and 7 empty, because this call writes only
                // columns 2 to 5.
                csv.clearrow();
                for (int i = 0; i < cellak.Length; i++)
                    csv.Cellamodi(i + 2, cellak[i], csvCellState.texString);
                csv.Write(true);
                db++;
            }
            csv.clearrow();
            return db;
        }

        /// <summary>
        /// Builds the main listing in the format chosen by par.output and returns false on any
        /// exception or when the user cancels. Even after a cancel, the rows written so far are
        /// still finalized and saved.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Vevoszalllista(ref Listaparams parx)
        {
            try
            {


                // The wait cursor stays on while the report and query are prepared and is cleared
                // just before the progress dialog opens.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                List<TOsszesen> osszesen = new List<TOsszesen>();
                // A custom format with three sections: positive values get grouping and two
                // decimals, negative values get a leading minus, and the lone # makes zero print
                // as empty text.
                string numberformat = "{0:#,##0.00;-#,##0.00;#}";

                webkalmarEntities wkdc = new webkalmarEntities(ConnString);
                string altparam = GetAltparxml(wkdc);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                bool eredmeny = true;
                int inci = 0;

                TPDFReport PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
                var par = parx;
                bool bbreak = false;
                // The PDF header and column layouts must be set before any row is drawn; the
                // chosen file name is stored in par.pdffilename.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(wkdc, ref PDFReport, par, altparam);
                    PdfOszlopokbeallit(ref PDFReport, par);
                    par.pdffilename = PDFReport.fname;
                }
                // The CSV object is created for both outputs, because reszletessorek takes it by
                // ref even when writing a PDF.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                if (par.output == 1)
                {
                    // The serial-number column title is read from the alternate parameter text, in
                    // which values are separated by ";".
                    CsvOszlopokbeallit(ref csv, par, strproc.FindStringParam(altparam, "gyariszamnev", ";"));
                    par.pdffilename = csv.filename;
                }




                string sql = vevoszallitolistasqlosszeallit(par);
                // SqlQuery does not run yet; the query runs when master is enumerated by ToList
                // inside the dialog's work lambda.
                var master = wkdc.Database.SqlQuery<Vevoszallitolistamaster>(sql, Listaszuroparameterek(par));
                bool b1 = true;
                System.Windows.Input.Mouse.OverrideCursor = null;
                // The work lambda fills PDFReport, csv and osszesen. The code after this call
                // reads them, so it relies on Execute returning only after the lambda has
                // finished. bw.CancellationPending reports the user's cancel.
                ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista készül ...", (bw, ez) =>
                {
                    // The timer starts with a count of 1 and is restarted with the real row count
                    // when the first row arrives.
                    Average avv = new Average();
                    ez.Result = 0;
                    avv.Start(1);
                    #region Procedure
                    bool blyukvolte = false;

                    var b = master.ToList();
                    int db = 1;


                    if (par.reszletes)
                        db = b.Count;
                    else
                        db = b.Count;
                    bbreak = false;
                    // b holds the rows read once: the named parameters above can be added to one
                    // command only.
                    foreach (var master1 in b)
                    {
                        // b1 is captured from the enclosing method, so this set-up runs once, on
                        // the first row.
                        if (b1)
                        {
                            ez.Result = 0;
                            avv.Start(db);
                            b1 = false;
                            blyukvolte = false;
                        }
                        if (bw.CancellationPending)
                        {

                            // bbreak makes the method return false. The loop stops, but the rows
                            // already written are still saved after the dialog closes.
                            bbreak = true;
                            break;

                        }
                        avv.Inc();
                        // The elapsed time in Result is refreshed only after more than 10000 ms as
                        // reported by LastMilisec.
                        if (avv.LastMilisec > 10000)
                            ez.Result = avv.Elapsed();
                        ez.StatusText = "Sor: " + inci.ToString() + " Feldolgozási idő: " + ez.Result + " Hátra: " + avv.EstimateRemain();
                        ez.Progress = (int)avv.ProsseccingArany();

                        #region Listaosszeallit

                        // vevomegj is the value shown in the row, net or gross according to netto.
                        // vevomegj2 is the value added to the totals. With bizosszes the totals
                        // take the net value even when the rows show gross, for example when netto
                        // is false and bizosszes is true.
                        string vevomegj, vevomegj2;
                        if (par.netto == false)
                        { vevomegj = master1.vevomegj; }
                        else
                        { vevomegj = master1.netto; }
                        if (par.bizosszes)
                            vevomegj2 = master1.netto;
                        else
                        { vevomegj2 = vevomegj; }

                        if (par.output == 0)
                        {
                            // Setting ez.Cancel does not stop this row; the break happens at the
                            // check at the top of the next iteration.
                            if (bw.CancellationPending)
                            {
                                ez.Cancel = true;
                            }

                            // Cells 0 to 12 follow the r[1] columns set in PdfOszlopokbeallit.
                            // Cell 9 is filled only with sztorno; otherwise that column has width
                            // 0.
                            PDFReport.r[1].adat[0] = master1.vevotetmegj;
                            PDFReport.r[1].adat[1] = master1.szalllistanyomtatasimennyiseg.ToString();
                            PDFReport.r[1].adat[2] = master1.tkcikkszam;
                            PDFReport.r[1].adat[3] = master1.catnev;
                            PDFReport.r[1].adat[4] = master1.bizkod3;
                            // The custom date pattern gives year-month-day with hyphens.
                            PDFReport.r[1].adat[5] = master1.bkelt.ToString("yyyy-MM-dd");
                            // szalllista sor
                            PDFReport.r[1].adat[6] = master1.mennyi.ToString();
                            PDFReport.r[1].adat[7] = master1.partnernev;
                            if (par.sztorno)
                                PDFReport.r[1].adat[9] = master1.biztip2.ToString();

                            PDFReport.r[1].adat[8] = master1.cfelszamlaz.ToString();
                            PDFReport.r[1].adat[10] = String.Format(numberformat, vevomegj);
                            PDFReport.r[1].adat[11] = master1.devizanem;
                            PDFReport.r[1].adat[12] = master1.alcsoportkod;
                            PDFReport.TablazatSorRajzol(1, true);
                            PDFReport.Soremeles(0);

                            #region Megjegyzesek
                            // Each remark is preceded by an extra line feed and sets blyukvolte,
                            // so a separator is drawn after the record.
                            if (master1.bizmegj != "" && par.bizmegj)
                            {

                                PDFReport.Soremeles(1);
                                blyukvolte = true;
                                PDFReport.r[2].adat[0] = " " + master1.bizmegj;
                                PDFReport.TablazatSorRajzol(2, true);
                                PDFReport.Soremeles(0);
                            }
                            if (par.tetelmegj)
                            {
                                if (master1.vevomegj != "")
                                {
                                    PDFReport.Soremeles(1);
                                    blyukvolte = true;
                                    PDFReport.r[3].adat[0] = " " + master1.vevomegj;
                                    PDFReport.TablazatSorRajzol(3, true);
                                    PDFReport.Soremeles(0);
                                }
                            }

                            // The letter number is appended to the invoice text only when it is
                            // present.
                            if (par.szamlastat && master1.bizkodszamla != "")
                            {
                                PDFReport.Soremeles(1);
                                blyukvolte = true;
                                PDFReport.r[4].adat[0] = " Számlázva: " + master1.bizkodszamla;
                                if (!string.IsNullOrEmpty(master1.szamlalevelnem))
                                {
                                    PDFReport.r[4].adat[0] += ", Levél: " + master1.szamlalevelnem;
                                }
                                PDFReport.TablazatSorRajzol(4, true);
                                PDFReport.Soremeles(0);
                            }
                            if (par.kivcikk)
                            {
                                if (master1.canemreszcikk)
                                {
                                    PDFReport.Soremeles(1);
                                    blyukvolte = true;
                                    PDFReport.r[5].adat[0] = " Canemreszletes cikk ";
                                    PDFReport.TablazatSorRajzol(5, true);
                                    PDFReport.Soremeles(0);
                                }
                            }
                            if (par.cikkmegjmegj)
                            {
                                if (master1.cikkmegjmegj != "")
                                {
                                    PDFReport.Soremeles(1);
                                    blyukvolte = true;
                                    PDFReport.r[6].adat[0] = " " + master1.cikkmegjmegj;
                                    PDFReport.TablazatSorRajzol(6, true);
                                    PDFReport.Soremeles(0);
                                }
                            }
                            #endregion

                            #region Reszletes sql
                            if (par.reszletes)
                            {
                                int szams = 0;
                                List<reszletesmaster> master2;
                                // ev, biztipid and bszam from the record choose the per-year table
                                // and the single document whose items are listed.
                                string sql2 = Reszletessqlosszeallit(par, master1.ev, master1.biztipid, master1.bszam);
                                if (par.vevokartya == "")
                                    master2 = wkdc.Database.SqlQuery<reszletesmaster>(sql2,
                                         par.datumtol,
                                         par.datumig,
                                         master1.biztip2,//@t2.biztip
                                         master1.tetelcikkszam//alpha17 t3.cikkszam
                                   ).ToList();
                                else
                                    master2 = wkdc.Database.SqlQuery<reszletesmaster>(sql2,
                                        par.datumtol,
                                         par.datumig,
                                        master1.biztip2,//@t2.biztip
                                        master1.tetelcikkszam//alpha17 t3.cikkszam
                                  ).ToList();

                                // This call is inside the PDF branch, so par.output is 0 here.
                                torzsadatok.reszletessorek(
                                    ref PDFReport,
                                    master2,
                                    par.output,
                                    ref csv,
                                    par.tetelmegj,
                                    par.szamlastat,
                                    par.vevokartya,
                                    par.gyariszam,
                                    ref szams);
                                // Item rows also count as extra lines that call for the separator.
                                if (szams != 0)
                                    blyukvolte = true;
                            }
                            #endregion
                            // ez a szabad sor vagy csik
                            if (blyukvolte)
                            {
                                // Line feed, a rule, and another line feed separate a record that
                                // had any extra lines from the next one.
                                PDFReport.Soremeles(0);
                                PDFReport.AlapSorRajzol(false);
                                PDFReport.Soremeles(0);
                            }


                            // The totals take the text value; if it does not parse as a number,
                            // osszesenadd adds nothing.
                            osszesenadd(master1.devizanem, vevomegj2, ref osszesen);

                        }
                        if (par.output == 1)
                        {
                            // A PDF sor cellái a CsvOszlopokbeallit 1-13. oszlopában.
                            string[] cellak = { master1.vevotetmegj, master1.szalllistanyomtatasimennyiseg.ToString(), master1.tkcikkszam, master1.catnev, master1.bizkod3, master1.bkelt.ToString("yyyy-MM-dd"), master1.mennyi.ToString(), master1.partnernev, master1.cfelszamlaz.ToString(), par.sztorno ? master1.biztip2.ToString() : "", String.Format(numberformat, vevomegj), master1.devizanem, master1.alcsoportkod };
                            // Clearing the row keeps values from earlier rows out of the optional
                            // columns that follow column 13.
                            csv.clearrow();
                            for (int i = 0; i < cellak.Length; i++)
                                csv.Cellamodi(i + 1, cellak[i], csvCellState.texString);
                            csv.Write(false);
                        }
                        #endregion

                    }
                    // Ido mertes
                    ez.Result = avv.Elapsed();
                    // The elapsed time goes only to the debug output.
                    System.Diagnostics.Debug.WriteLine("LIsta eltartott ideje = " + ez.Result);
                    #endregion



                }, new ProgressDialogSettings(true, true, false));
                // After the loop the PDF gets one r[7] row per currency, in the order each
                // currency first appeared. kellfolso is true only for the first of these rows.
                if (par.output == 0)
                {

                    PDFReport.Soremeles(1);
                    bool kellfolso = true;

                    foreach (TOsszesen o in osszesen)
                    {
                        PDFReport.r[7].adat[0] = "";
                        // Here the value is a double, so the custom format applies; for example,
                        // 1234.5 gives 1,234.50 with the culture's separators, and 0 gives empty
                        // text.
                        PDFReport.r[7].adat[1] = String.Format(numberformat, o.osszeg);
                        PDFReport.r[7].adat[2] = o.devizanem;
                        PDFReport.r[7].adat[3] = "";
                        PDFReport.TablazatSorRajzol(7, kellfolso);
                        PDFReport.Soremeles(0);
                        kellfolso = false;
                    }

                    // Veglegesit runs before kellsave is set and pdfSave is called; the one-byte
                    // array is passed by ref.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfbajtok = new byte[1];
                    PDFReport.pdfSave(ref pdfbajtok);
                }

                if (par.output == 1)
                {
                    // The CSV is saved only for output 1, after all of its rows have been written.
                    csv.Save();
                }

                // Returns false when the user cancelled, even though the file has been saved.
                return eredmeny && !bbreak;


            }
            catch (Exception)
            {
                // Any exception gives false, and the exception itself is discarded.
                return false;
            }


        }

        /// <summary>
        /// Builds the second listing. Its PDF and CSV layouts are set inline here rather than by
        /// PdfOszlopokbeallit. Under each record it prints the items read through Entity Framework.
        /// In the PDF, tossz counts the records and is printed in the closing r[7] row. It returns
        /// false on an exception or a cancel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Kerekiteslista(ref Listaparams parx)
        {


            try
            {

                var par = parx;
                bool bbreak = false;
                List<TOsszesen> osszesen = new List<TOsszesen>();
                string numberformat = "{0:#,##0.00;-#,##0.00;#}";

                webkalmarEntities wkdc = new webkalmarEntities(ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                bool eredmeny = true;

                string altparam = GetAltparxml(wkdc);
                var PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(wkdc, ref PDFReport, par, altparam);

                    // The font size follows the same rule as in PdfOszlopokbeallit: 8 when
                    // pdfoldaltip is 0, otherwise 9.
                    int fontsiez = 0;
                    if (par.pdfoldaltip == 0)
                    {
                        fontsiez = 8;
                    }
                    else
                    {
                        fontsiez = 9;
                    }



                    PDFReport.r[1].fontsize = fontsiez;
                    PDFReport.r[1].fontstyle = 0;
                    // The seven widths sum to 100: 8+18+10+12+30+14+8.
                    PDFReport.r[1].oszlopokszama = 7;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Cik.csop.";
                    PDFReport.r[1].szelesseg[0] = 8;
                    PDFReport.r[1].fejlecadat[1] = "Megnevezés";
                    PDFReport.r[1].szelesseg[1] = 18;
                    PDFReport.r[1].fejlecadat[2] = "EA.";
                    PDFReport.r[1].szelesseg[2] = 10;

                    PDFReport.r[1].fejlecadat[3] = "Cikkszám";
                    PDFReport.r[1].szelesseg[3] = 12;
                    PDFReport.r[1].fejlecadat[4] = "Partner";
                    PDFReport.r[1].szelesseg[4] = 30;
                    PDFReport.r[1].fejlecadat[5] = "Összeg";
                    PDFReport.r[1].szelesseg[5] = 14;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].fejlecadat[6] = "Ea.";
                    PDFReport.r[1].szelesseg[6] = 8;
                    PDFReport.r[1].igazitas[6] = 2;

                    PDFReport.r[7].fontsize = fontsiez;
                    PDFReport.r[7].fontstyle = 0;
                    // 92 is the sum of the first six r[1] widths (8+18+10+12+30+14), so the count
                    // in the 8-wide column lines up under the last r[1] column.
                    PDFReport.r[7].oszlopokszama = 2;
                    PDFReport.r[7].tablaszelesseg = 100;
                    PDFReport.r[7].balmargo = 0;
                    PDFReport.r[7].szelesseg[0] = 92;
                    PDFReport.r[7].szelesseg[1] = 8;
                    // The label is set once here; only cell 1 is filled, with the count, after the
                    // loop.
                    PDFReport.r[7].adat[0] = "Darabszám:";
                    PDFReport.r[7].adat[1] = "";
                    PDFReport.r[7].igazitas[0] = 2;
                    PDFReport.r[7].igazitas[1] = 2;

                    par.pdffilename = PDFReport.fname;

                }
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    // The CSV header has seven columns, matching the seven values written for each
                    // record below.
                    csv.Cellamodi(1, "Cik.csop.", csvCellState.texString);
                    csv.Cellamodi(2, "Megnevezés", csvCellState.texString);
                    csv.Cellamodi(3, "EA.", csvCellState.texString);
                    csv.Cellamodi(4, "Cikkszám", csvCellState.texString);
                    csv.Cellamodi(5, "Partner", csvCellState.texString);
                    csv.Cellamodi(6, "Összeg", csvCellState.texString);
                    csv.Cellamodi(7, "Ea.", csvCellState.texString);
                    csv.Write(true);
                    par.pdffilename = csv.filename;
                }


                string sql = Kerekitessqlosszeallit(par);

                // The query runs when master is enumerated in the dialog's work lambda.
                var master = wkdc.Database.SqlQuery<Kerekiteslistamaster>(sql, par.datumtol, par.datumig);


                // b1 makes the timer restart happen on the first record only; tossz collects the
                // value shown in the closing PDF row.
                bool b1 = true;
                int szor = 1;
                double o = 0;
                int ik = 0;
                Int64 kerek = 0;
                Int64 tossz = 0;
                ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista készül ...", (bw, e) =>
                {
                    Average avv = new Average();
                    e.Result = 0;
                    avv.Start(1);
                    #region Procedure
                    foreach (var master1 in master)
                    {
                        if (b1)
                        {
                            e.Result = 0;
                            // The timer is restarted with the record count on the first record, so
                            // the progress and remaining-time estimate use the full total.
                            avv.Start(master.Count());
                            b1 = false;

                        }
                        if (bw.CancellationPending)
                        {

                            // Cancelling makes the method return false, but the part of the
                            // listing already written is still finalized and saved after the
                            // dialog.
                            bbreak = true;
                            break;

                        }
                        avv.Inc();
                        if (avv.LastMilisec > 10000)
                            e.Result = avv.Elapsed();
                        e.StatusText = "Sor: " + ik.ToString() + " Feldolgozási idő: " + e.Result + " Hátra: " + avv.EstimateRemain();
                        e.Progress = (int)avv.ProsseccingArany();

                        #region Listaosszeallit
                        if (par.output == 0)
                        {
                            PDFReport.r[1].adat[0] = master1.alcsoportkod;
                            PDFReport.r[1].adat[1] = master1.vevomegj;
                            PDFReport.r[1].adat[2] = master1.devizanem;
                            PDFReport.r[1].adat[3] = master1.caneminnernev;
                            // The Partner cell is left empty in this listing.
                            PDFReport.r[1].adat[4] = "";
                            PDFReport.r[1].adat[5] = master1.m.ToString();
                            PDFReport.r[1].adat[6] = master1.tulmennyi.ToString();
                            // In the PDF, tossz grows by one per record, so three records print 3.
                            tossz = tossz + 1;
                            PDFReport.TablazatSorRajzol(1, true);
                            PDFReport.Soremeles(0);

                            // The item rows come from a separate query per record; cikkcsopid 0
                            // lists items from every product group.
                            torzsadatok.reszletessorek_kerekites(ref PDFReport,
                                                        wkdc,
                                                        par.datumtol,
                                                        par.datumig,
                                                        master1.biztip2,//@t2.biztip
                                                        par.cikkcsopid,//@t5.cikkcsoportid
                                                        master1.tetelcikkszam
                                                        );
                            // The separator follows the item rows whether or not any were found.
                            PDFReport.Soremeles(0);
                            PDFReport.AlapSorRajzol(false);
                            PDFReport.Soremeles(0);
                            //fontos mert a vesszo is szamta!!
                            o = Convert.ToDouble(master1.m);



                        }
                        // For each record the CSV gets the record row, then a header row for the
                        // items in columns 2 to 5, then the items. One more Write follows only
                        // when items were written.
                        if (par.output == 1)
                        {
                            csv.Cellamodi(1, master1.alcsoportkod, csvCellState.texString);
                            csv.Cellamodi(2, master1.vevomegj, csvCellState.texString);
                            csv.Cellamodi(3, master1.devizanem, csvCellState.texString);
                            csv.Cellamodi(4, master1.caneminnernev, csvCellState.texString);
                            csv.Cellamodi(5, "", csvCellState.texString);
                            csv.Cellamodi(6, Convert.ToString(master1.m), csvCellState.texString);
                            // tulmennyi is converted to an integer so it can be written as an
                            // integer cell.
                            int ein = Convert.ToInt32(master1.tulmennyi);
                            csv.Cellamodi(7, Convert.ToString(ein), csvCellState.integer);
                            tossz = tossz + ein;
                            csv.Write(true);
                            // All seven cells are overwritten, so no value from the record row
                            // carries into the item header row.
                            csv.Cellamodi(1, "", csvCellState.texString);
                            csv.Cellamodi(2, "Gumikód", csvCellState.texString);
                            csv.Cellamodi(3, "Pnem", csvCellState.texString);
                            csv.Cellamodi(4, "Méret", csvCellState.texString);
                            csv.Cellamodi(5, "FOK", csvCellState.texString);
                            csv.Cellamodi(6, "", csvCellState.texString);
                            csv.Cellamodi(7, "", csvCellState.texString);
                            csv.Write(true);
                            if (torzsadatok.reszletessorek_kerekites_csv(
                                csv,
                                wkdc,
                                par.datumtol,
                                par.datumig,
                                master1.biztip2,//@t2.biztip
                                par.cikkcsopid,//@t5.cikkcsoportid
                                master1.tetelcikkszam
                                ) >0)
                                {  
                                    // reszletessorek_kerekites_csv leaves the cells cleared, so
                                    // this Write emits an empty row as a separator.
                                    csv.Write(true);
                                }    

                            //fontos mert a vesszo is szamta!!
                            o = Convert.ToDouble(master1.m);
                        }


                        #endregion


                    }
                    // Ido mertes
                    e.Result = avv.Elapsed();
                    // The elapsed time goes only to the debug output.
                    System.Diagnostics.Debug.WriteLine("LIsta eltartott ideje = " + e.Result);
                    #endregion



                }, new ProgressDialogSettings(true, true, false));



                // After a line feed the count row is drawn; the report is finalized before it is
                // saved.
                if (par.output == 0)
                {

                    PDFReport.Soremeles(1);
                    PDFReport.r[7].adat[1] = tossz.ToString();
                    PDFReport.TablazatSorRajzol(7, true);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfbajtok = new byte[1];
                    PDFReport.pdfSave(ref pdfbajtok);
                }

                if (par.output == 1)
                {
                    // The CSV is saved only for output 1.
                    csv.Save();
                }

                // Returns false when the loop was cancelled.
                return eredmeny && !bbreak;


            }
            catch
            {
                // Any exception gives false, without its details.
                return false;
            }


        }

    }
}
