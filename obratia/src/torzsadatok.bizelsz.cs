/*
 * Builds a supplier-grouped document-movement query and writes its detail rows to PDF or CSV.
 * BizelszListasqlosszeallit limits tabbizon to the @datumtol and @datumig window and joins it with
 * tabbizm, termek, szallito, beszerzesek and tabsegmt. It ranks each item's documents and applies
 * the optional user, partner-group and category filters. bizelszsegedkiir outputs one resulting
 * row, either into PDF row template 3 or as five CSV cells.
 */
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using obratiacommon;



namespace obratia {
    public partial class torzsadatok {
        public string BizelszListasqlosszeallit(Listaparams par) {
            string sqlstr = string.Empty;
            sqlstr += "select * from (select * from ";
            sqlstr += " (select tabsegmt2.bszam, bizkelt, dat, tabbizonc3.nev, pnev, xxreccikk, tabbizonc3.novekedes, beszmeg ";
            if (par.kivcikk) sqlstr += " ,cikkcsopkod ";
            if (par.cikkcsopid != 0) sqlstr += " ,cikkcsopid ";


            sqlstr += " ,szallkod ";
            // szalltip, kezdido and zaro are selected only when the WHERE clause below refers to
            // them.
            if (par.pcsopid != 0) sqlstr += " ,szalltip ";
            if (par.bizad) sqlstr += " ,kezdido ,zaro ";

            // sorsz is a dense rank over szallkod, xxreccikk and bszam. It runs in descending
            // bszam order when novekedes is negative.
            sqlstr += "       , case when novekedes<0 then dense_RANK() over (order by szallkod,xxreccikk,bszam desc) else dense_RANK() over (order by szallkod,xxreccikk,bszam asc) END as sorsz from ";
            // beszmeg counts the non-null bszam values per item across the whole result.
            sqlstr += " (select *, count(bszam) over (partition by xxreccikk) as beszmeg, (torlo) as windowfieldsy FROM ";
            sqlstr += " (select bszam, bizkelt, beszerzesek.datum as dat, nev, terkod as pnev, xxreccikk,  mennydarab as novekedes,  szallito.szallkod ";
            // novekedes comes from this rank of each document within its xxrec, ordered by
            // bizkelt. bszam joins bizon and bizsorsz with a comma.
            sqlstr += "       FROM (select tabbizon.xxrec AS xxreccikk,tabbizon.datum AS bizkelt,tabbizon.bizon + ',' + bizsorsz AS bszam, * ,rank() OVER (partition by tabbizon.xxrec ORDER BY bizkelt asc) AS mennydarab ";
            // Both date bounds are inclusive. The caller must bind both parameters.
            sqlstr += "       from (select * from tabbizon where (datum >= @datumtol) and (datum <= @datumig)) tabbizon inner join (select * from tabbizm where beszperc<>-1) tabbizm on tabbizon.xxrec = tabbizm.xxrec ) tabbizonc3 ";
            sqlstr += "     join termek terkodfrom on terkodfrom.xxrec = tabbizonc3.xxreccikk ";
            sqlstr += "     join szallito on szallito.szallkod= terkodfrom.szallkod ";
            sqlstr += "     join beszerzesek on beszerzesek.xxtbl = tabbizonc3.xxtab and beszerzesek.xxbiz=tabbizonc3.xxbiz and beszerzesek.xxszerz=tabbizonc3.xxszerz ) tab_1 ) tabbizonc3 ";
            sqlstr += "     join tabsegmt tabsegmt2 on tabsegmt2.xxtab = tabbizonc3.xxtab and tabsegmt2.xxbiz = tabbizonc3.xxbiz ) tab_2 ";

            if (!par.bizad) sqlstr += " where (sorsz>=1 or novekedes=1 or novekedes=-1) ";
            else sqlstr += " where (sorsz>=1 or novekedes=1 or novekedes=-1) and dat>=kezdido and dat<=zaro ";

            if (par.csaka0tolelteroek) sqlstr += " and novekedes<>0 ";

            if (par.kivpartner) {
                sqlstr += " and (szallkod in ";
                // Keeps suppliers whose szallito row was recorded under the current user's
                // kruserid.
                sqlstr = sqlstr + "(select szallkod from (select * from szallito where rogzw = " + prgvar.Aktuseradat.kruserid.ToString() + ") ";
                sqlstr += "a where a.szallkod=szallkod )) ";

            }
            if (par.pcsopid != 0) {
                // A row passes only if SzallCcsopTipus has a non-null Szallnev for its szallkod
                // and szalltip.
                sqlstr += " and (select Szallnev from SzallCcsopTipus where szallkod=tab_2.szallkod ";
                sqlstr += " and szalltip=tab_2.szalltip) is not null ";
            }
            if (par.kivcikk) {
                sqlstr += " and  (cikkcsopkod in ";
                sqlstr = sqlstr + "(select cikkcsopkod from (select * from cikkcsopkodok where rogzw = " + prgvar.Aktuseradat.kruserid.ToString() + ") ";
                // Besides the user's own categories, this keeps products found in tabbizm with
                // elado=0 and szerkod<=0 that never occur with eladas=1.
                sqlstr += "a where a.cikkcsopkod=cikkcsopkod ) or pnev in (select termekkod from tabbizm where elado=0 and szerkod<=0 and termekkod not in (select termekkod from tabbizm where eladas=1) )) ";
            }
            if (par.cikkcsopid != 0) {
                sqlstr += " and  cikkcsopid ";
                sqlstr += " is not null ";
            }
            sqlstr += "     ) s ";
            // bszam is text, so it sorts as a string: "10,1" comes before "9,1".
            sqlstr += " ORDER BY szallkod asc, bszam asc ";


            return sqlstr;
        }
        /// <summary>
        /// nov chooses whether novekedes goes in the fourth or the fifth column. oszi is passed by
        /// reference and advances by five cells, so the caller continues at the next column.
        /// </summary>
        public void bizelszsegedkiir(bizelszseged_reszletes item, bool nov,TPDFReport PDFReport, bool b2, bool pdf, ref int oszi, csvcreate csv) {

            if (pdf) {
                PDFReport.r[3].adat[0] = item.bizkelt.ToString("yyyy.MM.dd");
                PDFReport.r[3].adat[1] = item.nev;
                PDFReport.r[3].adat[2] = item.bszamstr;


                // The unused column is set to an empty string, because row 3 of the report is
                // reused and would otherwise keep the previous row's value.
                if (nov) {
                    PDFReport.r[3].adat[3] = string.Format(prgvar.stringdbformat, item.novekedes);
                    PDFReport.r[3].adat[4] = "";}
                else {
                    PDFReport.r[3].adat[3] = "";
                    PDFReport.r[3].adat[4] = string.Format(prgvar.stringdbformat, item.novekedes); }
                

                PDFReport.TablazatSorRajzol(3, b2);
            }
            else {
                csv.Cellamodi(oszi++, item.bizkelt.ToString("yyyy.MM.dd"), csvCellState.texString);
                csv.Cellamodi(oszi++, item.nev, csvCellState.texString);
                csv.Cellamodi(oszi++, item.bszamstr, csvCellState.texString);

                if (nov) {
                    csv.Cellamodi(oszi++, string.Format(prgvar.stringdbformat, item.novekedes), csvCellState.texFloat);
                    csv.Cellamodi(oszi++, "", csvCellState.texFloat);
                }
                else {

                    csv.Cellamodi(oszi++, "", csvCellState.texFloat);
                    csv.Cellamodi(oszi++, string.Format(prgvar.stringdbformat, item.novekedes), csvCellState.texFloat);
                                
                }
                // Unlike the row writes elsewhere, which use true, this call passes false.
                csv.Write(false);
            }
           
        }










    }
}
