/*
 * Builds the option lists for a list parameter screen and produces an ÁFA list as a PDF or CSV
 * report. GetAFAlistaseged fills a vszlistadisplayseged with selection lists chosen by the list
 * code, and marks defaults read from the saved parameters of list 151. AFAListasqlosszeallit turns
 * a Listaparams into a grouped SELECT, and AFAlista runs it, sums amounts per afatetel value and
 * overall, and writes rows and totals to the chosen output. PtopListasqlosszeallit builds a
 * similar query over tptpts. Both query builders pass every comma-separated id list through
 * EgeszListaSzures before splicing it into an IN clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.IO;
using System.Xml;
using obratiacommon;
using obratia.ProgressDialog;
 
namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Each block below runs only when listakod is in that block's fixed code set, so one code
        /// can fill several members. For example, 305 fills rogzbiztips in the first block, adds
        /// more entries in the second block when prgvar.Junior is false, and fills rogzfizmods and
        /// pcsoptip in the third. The current user's data is loaded into res.up first, whatever the
        /// code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public vszlistadisplayseged GetAFAlistaseged(bool kimorbej, bool junior, int listakod)
        {
            vszlistadisplayseged res = new vszlistadisplayseged();
            res.up = this.UserAdatKiolvas(Convert.ToInt32(prgvar.Aktuseradat.kruserid), true);

            Int16 mit; List<tbiztipadat> l;tbiztipadat td;
            // mit picks the document type query. Codes 305, 318, 150 and 151 use 2 when kimorbej
            // is true and 3 otherwise. Codes 311 and 312 override this with 0 or 1. For example,
            // 312 with kimorbej false gives 1. This block is the only place rogzbiztips is
            // created, so later blocks that use it (second type block, 151/318 defaults) only work
            // for codes that are also in this set, which all of theirs are.
            if (strproc.Eleme_e(listakod,new int [] { 305,311,312,150,151,318 }))
            {                
                
                mit = 2;
                if (!kimorbej) mit = 3;
                if (strproc.Eleme_e(listakod, new int[] { 311, 312 }))
                {
                    if (kimorbej) mit = 0;
                    else mit = 1;
                }
                l = BizRogzBizonylatSelectSqlAllit(mit, junior);
                res.rogzbiztips = new List<tbiztipadat>();
                // Each returned row is copied into a new tbiztipadat instead of being reused. The
                // display name gets the id in brackets, so nev "X" with biztipid 7 becomes "X
                // [7]". For list 150 every entry starts marked as selected.
                foreach (tbiztipadat r in l)
                {
                    td = new tbiztipadat();
                    td.besorolas = r.besorolas;
                    td.bestip = r.bestip;
                    td.biztipid = r.biztipid;
                    td.idegennev = r.idegennev;
                    td.iranya = r.iranya;
                    td.mozog = r.mozog;
                    td.nev = r.nev + " [" + r.biztipid.ToString() + "]";
                    td.van = r.van;
                    if(listakod==150) td.van = true;
                    res.rogzbiztips.Add(td);
                }                
            }
            // This block is gated on the global prgvar.Junior, which is separate from the junior
            // argument passed on to the query. It always queries with mit 3 and appends those
            // types to the list built above, prefixing their names with "Emporbe: " so they can be
            // told apart.
            if (!prgvar.Junior && strproc.Eleme_e(listakod, new int[] { 151 ,305,318}))
            {
                mit = 3;
                l = BizRogzBizonylatSelectSqlAllit(mit, junior);
                foreach (tbiztipadat r in l)
                {
                    td = new tbiztipadat();
                    td.besorolas = r.besorolas;
                    td.bestip = r.bestip;
                    td.biztipid = r.biztipid;
                    td.idegennev = r.idegennev;
                    td.iranya = r.iranya;
                    td.mozog = r.mozog;
                    td.nev = "Emporbe: " + r.nev + " [" + r.biztipid.ToString() + "]";
                    td.van = r.van;
                    if (listakod==150) td.van = true;
                    res.rogzbiztips.Add(td);
                }
            }
            // The pcsoptip list is sorted by name, and an "Összes" entry with id 0 is put first.
            // PtopListasqlosszeallit treats a pcsopid of 0 as "no group filter", so picking this
            // entry removes that condition.
            if (strproc.Eleme_e(listakod, new int[] { 305, 312, 309, 308, 307 ,318,319}))
            {
                res.rogzfizmods = this.GetAllFizmod();
                res.pcsoptip = (from x in wkdc.pcsoptip orderby x.pcsnev select x).ToList();
                pcsoptip p = new pcsoptip();
                p.pcsnev = "Összes";
                p.pcstipid = 0;
                res.pcsoptip.Insert(0, p);
                
            }
            // tcsoptip and raktar each get a leading "Összes" entry: id 0 for tcsoptip and an
            // empty string for raktid. Codes 309, 308 and 307 are in both this set and the
            // previous one, so for them GetAllFizmod runs twice and this result replaces the
            // earlier one.
            if (strproc.Eleme_e(listakod, new int[] { 311,309, 308,314,307,310,313}))
            {
                res.rogzfizmods = this.GetAllFizmod();
                res.tcsoptip = (from x in wkdc.tcsoptip orderby x.tcsnev select x).ToList();
                tcsoptip t = new tcsoptip();
                t.tcsnev = "Összes";
                t.tcstipid = 0;
                res.tcsoptip.Insert(0, t);

                res.rogzraktars = (from x in wkdc.raktar orderby x.raktid select x).ToList();
                raktar r = new raktar();
                r.raktarnev = "Összes";
                r.raktid = string.Empty;
                res.rogzraktars.Insert(0, r);
            }
            // Only list 150 gets the user list, sorted by name, with an "Összes" entry whose
            // kruserid is 0 placed first.
            if(strproc.Eleme_e(listakod,new int[] { 150 }))
            {
                res.users = (from x in wkdc.kruser orderby x.krusernev select x).ToList();
                kruser r = new kruser();
                r.kruserid = 0;
                r.krusernev = "Összes";
                res.users.Insert(0, r);
            }
            // Codes 151 and 318 both read the saved parameters of list 151. Those parameters must
            // be well-formed XML, since XmlDocument.Load throws otherwise. If the toptbiztips or
            // topsefizmods node is missing, its string stays empty.
            if (strproc.Eleme_e(listakod, new int[] { 151 , 318 }))
            {
                res.rogzfizmods = this.GetAllFizmod();
                res.parts = this.GetAllPartnerDisplay(0,0,0);
                string bts = string.Empty;
                string fms = string.Empty;
                //INIT
                string par = this.Listaparamload(151);
                XmlDocument p = new XmlDocument();
                p.Load(new StringReader(par));
                XmlNode n = p.SelectSingleNode("//toptbiztips");
                if (n != null)
                    bts = n.InnerText;
                n = p.SelectSingleNode("//topsefizmods");
                if (n != null)
                    fms = n.InnerText;
                
                //Diszplay
                string[] tt = bts.Split(',');
                // Each comma item in toptbiztips marks matching document types as selected. For
                // example, "3,7" sets van on biztipid 3 and 7. An empty text splits into a single
                // empty item, which is skipped. A non-numeric item makes Convert.ToInt32 throw.
                foreach(string te in tt)
                {
                    if (!string.IsNullOrEmpty(te))
                    {
                        int tti = Convert.ToInt32(te);
                        foreach(tbiztipadat ts in res.rogzbiztips)
                        {
                            if (ts.biztipid == tti) ts.van = true;
                        }
                    }
                }
                tt = fms.Split(',');
                // Payment methods listed in topsefizmods are marked the same way, but here van is
                // numeric and is set to 1 rather than true.
                foreach (string te in tt)
                {
                    if (!string.IsNullOrEmpty(te))
                    {
                        int tti = Convert.ToInt32(te);
                        foreach (fizmoddispl ts in res.rogzfizmods)
                        {
                            if(ts.fz.fizmodid==tti) ts.van = 1;
                        }
                    }
                    
                }
            }
            // For code 315, products with tipus 0 are loaded sorted by name. The years come from
            // bizsorsz in descending order, and Distinct keeps the first occurrence of each, so
            // the list stays newest first. With no rows, the current year is the only choice.
            if (strproc.Eleme_e(listakod, new int[] { 315 }))
            {
                res.termekek = (from x in wkdc.termek where x.tipus==0 orderby x.nev select x).ToList();
                res.evek = (from x in wkdc.bizsorsz orderby x.ev descending select x.ev).ToList();
                res.evek = res.evek.Distinct().ToList();
                if (res.evek.Count() == 0)
                {
                    res.evek.Add(Convert.ToInt16(DateTime.Today.Year));
                }
            }          
            return res;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AFAListasqlosszeallit(Listaparams par)
        {
            string res = string.Empty;
            res += @"SELECT tbizkontir.besorolas,tbizkontir.iranya,tbizkontir.partid AS partid ";//0
            res += @",tbizkontir.fizodat1 AS fizodat  ";
            res += @",tbizkontir.teljesdat AS teljesdat "; 
            res += @",tbizkontir.bizszam AS bizszam,tbizkontir.idegenbizszam AS idegenbizszam,tbizkontir.tip AS tip,tbizkontir.tipid AS tipid ";//3
            res += @",tbizkontirtet.afatetel AS afatetel,tbizkontirtet.afatetid AS afatetid ,tafatet.elnev AS afatetnev ";
            res += @",SUM(tbizkontirtet.bevetbruttoert) AS bevetbruttoert,SUM(tbizkontirtet.bevetalapert) AS bevetalapert,SUM(tbizkontirtet.bevetafaert) AS bevetafaert";           
            res += @",SUM(tbizkontirtet.bruttosum) AS bruttosum, SUM(tbizkontirtet.afaalapsum) AS afaalapsum ,SUM(tbizkontirtet.afasum) AS afasum ";           
            res += @",mrogzbizbeszoveg.vanszoveg AS szamlaszoveg ";
            res += @"FROM tbizkontirtet INNER JOIN tbizkontir ";
            res += @"ON tbizkontirtet.bizid = tbizkontir.bizid ";
            res += @"INNER JOIN tafatet ON tbizkontirtet.afatetid = tafatet.afatetid ";
            res += @"INNER JOIN mrogzbizbeszoveg ON tbizkontir.bizid = mrogzbizbeszoveg.bizid ";
            res += @"WHERE ((tbizkontir.fizodat1>=@feldatum2 AND tbizkontir.fizodat1<=@feldatum) ";
            res += @"OR (tbizkontir.teljesdat>=@feldatum2 AND tbizkontir.teljesdat<=@feldatum)) ";
            // The type list passes through EgeszListaSzures, so only integer text reaches the SQL.
            // For example, "3, 7,x" becomes "3,7".
            res += @" AND tbizkontir.tipid IN(" + EgeszListaSzures(par.biztips) + ") " ;
            if(!string.IsNullOrEmpty(par.fizmods)) res += @"AND mrogzbizbeszoveg.fizmodid IN(" + EgeszListaSzures(par.fizmods) + ") ";
            res += @"GROUP BY tbizkontir.iranya,tbizkontir.besorolas,tbizkontir.partid";
            res += @",tbizkontir.fizodat1,tbizkontir.teljesdat";
            res += @",tbizkontir.bizszam,tbizkontir.idegenbizszam,tip,tipid ";
            res += @",tbizkontirtet.afatetel,tbizkontirtet.afatetid,tafatet.elnev ";           
            res += @",mrogzbizbeszoveg.vanszoveg ";
            res += @"ORDER BY tbizkontir.iranya DESC, tbizkontirtet.afatetel DESC ";
            return res;
        }

        /// <summary>
        /// Returns true when the report has been built and saved, and false after showing the
        /// message of any exception raised along the way. output 0 produces a PDF and output 1 a
        /// CSV. pdffilename is set to the generated file name in either case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AFAlista(ref Listaparams parx)
        {
            try
            {
                Listaparams par = parx;
                bool bbreak = false;
                List<TOsszesen> osszesitettek = new List<TOsszesen>();
                // A custom .NET numeric pattern with two decimal places. The space inside it is a
                // literal character used as a group separator.
                string numberformat = "{0:# ##0.00}";
                webkalmarEntities ac = new webkalmarEntities(this.ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool b = true;
                string altparxml = this.GetAltparxml(ac);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                string S;
                // The PDF table uses report row 1 with seven columns. Their widths are
                // 20+10+10+15+15+15+15 = 100, which matches tablaszelesseg 100. The font is 8 for
                // pdfoldaltip 0 and 9 otherwise. The three detail headers are blank unless
                // reszletes is set, and the document number and amount columns use alignment 2.
                if (par.output == 0)
                {
                    this.pdflistafejlecekkitolt(ac, ref PDFReport, par, altparxml);
                    par.pdffilename = PDFReport.fname;
                    int fs = 0;
                    if (par.pdfoldaltip == 0)
                    {
                        fs = 8;
                    }
                    else
                    {
                        fs = 9;
                    }
                    PDFReport.r[1].fontsize = fs;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 7;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "ÁFA kulcs";
                    PDFReport.r[1].szelesseg[0] = 20;
                    if (par.reszletes)
                    {
                        PDFReport.r[1].fejlecadat[1] = "Ltsz.";
                    }
                    else
                    {
                        PDFReport.r[1].fejlecadat[1] = "";
                    }
                    PDFReport.r[1].szelesseg[1] = 10;
                    if (par.reszletes)
                    {
                        PDFReport.r[1].fejlecadat[2] = "Dt.";
                    }
                    else
                    {
                        PDFReport.r[1].fejlecadat[2] = "";
                    }
                    PDFReport.r[1].szelesseg[2] = 10;
                    if (par.reszletes)
                    {
                        PDFReport.r[1].fejlecadat[3] = "Bizonylatszám";
                    }
                    else
                    {
                        PDFReport.r[1].fejlecadat[3] = "";
                    }
                    PDFReport.r[1].szelesseg[3] = 15;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = "Nettó";
                    PDFReport.r[1].szelesseg[4] = 15;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].fejlecadat[5] = "ÁFA";
                    PDFReport.r[1].szelesseg[5] = 15;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].fejlecadat[6] = "Bruttó";
                    PDFReport.r[1].szelesseg[6] = 15;
                    PDFReport.r[1].igazitas[6] = 2;
                }
                // The CSV object is created for every output so the row loop can refer to it. Only
                // output 1 writes its nine-column header, with Write(true) marking that line as
                // the header.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    csv.Cellamodi(1, "ÁFA kulcs", csvCellState.texString);
                    csv.Cellamodi(2, "Ltsz.", csvCellState.texString);
                    csv.Cellamodi(3, "Dt.", csvCellState.texString);
                    csv.Cellamodi(4, "Ltsz.", csvCellState.texString);
                    csv.Cellamodi(5, "Dt.", csvCellState.texString);
                    csv.Cellamodi(6, "Bizonylatszám", csvCellState.texString);
                    csv.Cellamodi(7, "Nettó", csvCellState.texString);
                    csv.Cellamodi(8, "ÁFA", csvCellState.texString);
                    csv.Cellamodi(9, "Bruttó", csvCellState.texString);
                    csv.Write(true);
                }
                S = this.AFAListasqlosszeallit(par);


                // Accumulator state shared by the row loop and the closing section. The old*
                // fields hold the rate of the group being summed, and oldafatipid -1 means no row
                // has been seen yet. The o* fields are the current group's subtotals and the
                // mindo* fields the grand totals. b1 alternates on each table row, and z1 guards
                // the subtotal block.
                int oldafatipid = -1;
                int afatipid = 0;
                int iranya = 1;
                string afatetnev = string.Empty;
                string oldafatetnev = string.Empty;
                double oldafakulcs = -1;
                double afakulcs = -1;
                double oalap = 0;
                double oafa = 0;
                double obrutto = 0;
                double mindoalap = 0;
                double mindoafa = 0;
                double mindobrutto = 0;
                bool b1 = true;
                bool z1 = true;
                using (SqlConnection con = new SqlConnection(prgvar.ConnectionString))
                {
                    con.Open();
                    SqlCommand sqlcomm = new SqlCommand(S, con);
                    sqlcomm.Parameters.Add("@feldatum2", SqlDbType.DateTime);
                    // Each bound is formatted to a date-only string and converted back, so only
                    // year, month and day reach the parameter and the query compares against
                    // midnight values.
                    sqlcomm.Parameters["@feldatum2"].Value = Convert.ToDateTime(par.datumtol.ToString("yyyy. MM. dd."));
                    sqlcomm.Parameters.Add("@feldatum", SqlDbType.DateTime);
                    sqlcomm.Parameters["@feldatum"].Value = Convert.ToDateTime(par.datumig.ToString("yyyy. MM. dd."));
                    SqlDataReader re = sqlcomm.ExecuteReader();
                    // The first execution is used only to count rows through a DataTable, so the
                    // progress dialog has a total. The command is then executed again to stream
                    // the rows.
                    if (re.HasRows)
                    {
                        int cnt = 0;
                        using (DataTable w = new DataTable())
                        {
                            w.Load(re);
                            cnt = w.Rows.Count;
                        }
                        re = sqlcomm.ExecuteReader();
                        // The lambda runs the whole row loop inside the progress dialog. It
                        // updates the locals declared above, and the closing section below reads
                        // those same locals for the last group and the grand total.
                        ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista generálása folyamatban", (bw, args) =>
                        {
                            while (re.Read())
                            {
                                // Progress is reported only for rows that have a document number.
                                // When the user's StateMessages setting is on, the message also
                                // shows that number.
                                if (!strproc.TakeNull(re["bizszam"]))
                                {
                                    if (prgvar.Aktuseradat.StateMessages)
                                    {
                                        bw.ReportProgress(0, "Lista sorainak feldolgozása...\n" + Convert.ToString(re["BIZSZAM"]) + "   BIZONYLAT");
                                    }
                                    else
                                    {
                                        bw.ReportProgress(0, "Lista sorainak feldolgozása...");
                                    }
                                    bw.ReportProgress(cnt);
                                }
                                afatetnev = Convert.ToString(re["afatetnev"]);
                                afatipid = Convert.ToInt32(re["afatetid"]);
                                afakulcs = Convert.ToDouble(re["afatetel"]);
                                iranya = Convert.ToInt32(re["iranya"]);
                                if (!strproc.TakeNull(re["afatetid"]))
                                {
                                    afatetnev = Convert.ToString(re["afatetnev"]);
                                    afatipid = Convert.ToInt32(re["afatetid"]);
                                    afakulcs = Convert.ToDouble(re["afatetel"]);
                                    iranya = Convert.ToInt32(re["iranya"]);
                                }

                                // The first row seeds the "previous" rate, so no empty subtotal is
                                // written before any data.
                                if (oldafatipid < 0)
                                {
                                    oldafatipid = afatipid;
                                    oldafatetnev = afatetnev;
                                    oldafakulcs = afakulcs;
                                }

                                // When the rate changes, the previous group's subtotal is written
                                // (PDF only) and the subtotals restart from zero before the
                                // current row is added. For example, with rates 27, 27, 5, the row
                                // at rate 5 first writes the 27 subtotal, then starts a new group.
                                // The reset happens for CSV output too.
                                if ((afakulcs != oldafakulcs) && (z1))
                                {
                                    z1 = false;
                                    if (par.output == 0)
                                    {
                                        PDFReport.TablazatSorRajzol(1, b1);
                                        PDFReport.Vonalrajzol(0, 100);
                                        PDFReport.r[1].adat[0] = string.Format(numberformat, oldafakulcs) + " " + oldafatetnev + " sszesen:";
                                        PDFReport.r[1].adat[1] = "";
                                        PDFReport.r[1].adat[2] = "";
                                        PDFReport.r[1].adat[3] = "";
                                        PDFReport.r[1].adat[4] = string.Format(numberformat, oalap);
                                        PDFReport.r[1].adat[5] = string.Format(numberformat, oafa);
                                        PDFReport.r[1].adat[6] = string.Format(numberformat, obrutto);
                                        PDFReport.TablazatSorRajzol(1, b1);
                                        PDFReport.Soremeles(10);
                                        PDFReport.Vonalrajzol(0, 100);
                                    }
                                    oalap = 0;
                                    oafa = 0;
                                    obrutto = 0;
                                    oldafatipid = afatipid;
                                    oldafatetnev = afatetnev;
                                    oldafakulcs = afakulcs;
                                    z1 = true;
                                    b1 = true;
                                }
                                // iranya 1 adds the row and any other value subtracts it, both in
                                // the group and in the grand totals. The net is derived as
                                // bruttosum minus afasum. For example, bruttosum 127 and afasum 27
                                // give +100 net, +27 ÁFA and +127 gross, while the same row with
                                // iranya 2 gives -100, -27 and -127.
                                if (iranya == 1)
                                {
                                    oalap = oalap + Convert.ToDouble(re["bruttosum"]) - Convert.ToDouble(re["afasum"]);
                                    oafa = oafa + Convert.ToDouble(re["afasum"]);
                                    obrutto = obrutto + Convert.ToDouble(re["bruttosum"]);
                                    mindoalap = mindoalap + Convert.ToDouble(re["bruttosum"]) - Convert.ToDouble(re["afasum"]);
                                    mindoafa = mindoafa + Convert.ToDouble(re["afasum"]);
                                    mindobrutto = mindobrutto + Convert.ToDouble(re["bruttosum"]);
                                }
                                else
                                {
                                    oalap = oalap - Convert.ToDouble(re["bruttosum"]) + Convert.ToDouble(re["afasum"]);
                                    oafa = oafa - Convert.ToDouble(re["afasum"]);
                                    obrutto = obrutto - Convert.ToDouble(re["bruttosum"]);
                                    mindoalap = mindoalap - Convert.ToDouble(re["bruttosum"]) + Convert.ToDouble(re["afasum"]);
                                    mindoafa = mindoafa - Convert.ToDouble(re["afasum"]);
                                    mindobrutto = mindobrutto - Convert.ToDouble(re["bruttosum"]);
                                }
                                // Each data row prints only a label in the PDF, with all amount
                                // columns blank. Amounts appear only on subtotal and total rows.
                                if (par.output == 0)
                                {
                                    if (par.reszletes)
                                    {
                                        PDFReport.r[1].adat[0] = "SETEN";
                                    }
                                    else
                                    {
                                        PDFReport.r[1].adat[0] = string.Format(numberformat, afakulcs) + " " + afatetnev + " sszesen:";
                                    }
                                    PDFReport.r[1].adat[1] = "";
                                    PDFReport.r[1].adat[2] = "";
                                    PDFReport.r[1].adat[3] = "";
                                    PDFReport.r[1].adat[4] = "";
                                    PDFReport.r[1].adat[5] = "";
                                    PDFReport.r[1].adat[6] = "";
                                    PDFReport.TablazatSorRajzol(1, b1);
                                }
                                // The CSV gets one line per reader row, taking the bevet* sums
                                // straight from the row instead of the signed accumulators.
                                if (par.output == 1)
                                {
                                    csv.SetValueT(1, strproc.zarojelnelkul(re["afatetnev"].ToString()));
                                    csv.SetValueT(2, re["partmegjegyzes"].ToString());
                                    csv.SetValueT(3, re["partkulonbozomegjegyzes"].ToString());
                                    csv.SetValueT(4, re["besmegjegyzes"].ToString());
                                    csv.SetValueT(5, re["besvkulonbozomegjegyzes"].ToString());
                                    csv.SetValueT(6, re["bizszam"].ToString());
                                    csv.SetValueT(7, re["bevetalapert"].ToString());
                                    csv.SetValue(8, re["bevetafaert"]);
                                    csv.SetValue(9, re["bevetbruttoert"]);
                                    csv.Write(false);
                                }
                                b1 = !b1;
                            }
                        }, new ProgressDialogSettings(true, true, false));
                    }
                    con.Close();
                }
                //utolsó
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    if (par.reszletes)
                    {
                        PDFReport.r[1].adat[0] = "Összes";
                    }
                    else
                    {
                        PDFReport.r[1].adat[0] = string.Format(numberformat, afakulcs) + " " + afatetnev + " sszesen:";
                    }
                    PDFReport.r[1].adat[1] = "";
                    PDFReport.r[1].adat[2] = "";
                    PDFReport.r[1].adat[3] = "";
                    PDFReport.r[1].adat[4] = string.Format(numberformat, oalap);
                    PDFReport.r[1].adat[5] = string.Format(numberformat, oafa);
                    PDFReport.r[1].adat[6] = string.Format(numberformat, obrutto);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Soremeles(1);
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].adat[0] = "Végösszesen sszesen:";
                    PDFReport.r[1].adat[1] = "";
                    PDFReport.r[1].adat[2] = "";
                    PDFReport.r[1].adat[3] = "";
                    PDFReport.r[1].adat[4] = string.Format(numberformat, mindoalap);
                    PDFReport.r[1].adat[5] = string.Format(numberformat, mindoafa);
                    PDFReport.r[1].adat[6] = string.Format(numberformat, mindobrutto);
                    PDFReport.TablazatSorRajzol(1, false);
                    PDFReport.Soremeles(10);
                    // The document is finalised and flagged for saving before pdfSave is called
                    // with a one-element buffer passed by reference.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfbytes = new byte[1];
                    PDFReport.pdfSave(ref pdfbytes);
                }
                if (par.output == 1)
                {
                    csv.Save();
                }
                // b and bbreak are not changed anywhere in this method, so reaching this line
                // returns true.
                return b && !bbreak;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds the query for tptpts rows. The date window and type filter work as in
        /// AFAListasqlosszeallit. A group filter on tptpttet is added only for a non-zero pcsopid,
        /// and a payment filter on pfizmod only for a non-empty fizmods. Rows are ordered by
        /// fizodat and then munkaszam, with partid first when kivpartner is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PtopListasqlosszeallit(Listaparams par)
        {
            string res = string.Empty;
            res += @"SELECT tptpts.partid,tptpts.fizodat  ";
            res += @",tptpts.teljesdat AS teljesdat ,tptpts.munkaszam AS munkaszam "; 
            // When kivpartner is set, extra sums are added and the results are ordered by partner;
            // the GROUP BY over partner and dates is always added.
            if (par.kivpartner)
                res += @", SUM(tptpts.bruttoosszeg) AS bruttoosszeg,SUM(tptpts.fflevelert) ";
            res += ", SUM(tptpts.setetbruttoert) AS setetbruttoert,SUM(tptpts.setetalapert) AS setetalapert,SUM(tptpts.setetafaert) ";//7
            res += ", SUM(mrogzptsbeszoveg.setetbruttoert) AS szlabruttoert,SUM(mrogzptsbeszoveg.setetalapert) AS szlaalapert,SUM(mrogzptsbeszoveg.setetafaert) ";//7
            res += @",tptpts.azon AS azon,tptpts.idegenbizszam AS idegenbizszam,tptpts.tip AS tip,tptpts.tipid AS tipid ";
            res += @", SUM(mrogzptsbeszoveg.bruttosum) AS bruttosum ,SUM(tptpts.mengemegall) AS mengemegall";
            res += @",tptpts.termid AS termekid "; 
            res += @",mrogzptsbeszoveg.vanszoveg AS szamlaszoveg ";
            res += @"FROM tptpts INNER JOIN tptpttet ON tptpts.ptsid=tptpttet.ptsid ";
            res += @"INNER JOIN mrogzptsbeszoveg ON tptpts.ptsid=mrogzptsbeszoveg.bizid ";
            res += @"WHERE ((tptpts.fizodat>=@feldatum2 AND tptpts.fizodat<=@feldatum) ";
            res += @"OR (tptpts.teljesdat>=@feldatum2 AND tptpts.teljesdat<=@feldatum)) ";
            res += @" AND tptpts.tipid IN(" + EgeszListaSzures(par.biztips) + ") ";
            if (par.pcsopid != 0)
                res += " AND tptpttet.pcsopid=" + par.pcsopid.ToString() + " ";
            if (!string.IsNullOrEmpty(par.fizmods)) res += @"AND mrogzptsbeszoveg.pfizmod IN(" + EgeszListaSzures(par.fizmods) + ") ";
            {
                res += "GROUP BY tptpts.partid,tptpts.fizodat  ";
                res += ",tptpts.teljesdat ,tptpts.munkaszam ";
            }
            res += ",tptpts.azon,tptpts.idegenbizszam,tptpts.tip,tptpts.tipid,tptpts.termid "; 
            res += ",mrogzptsbeszoveg.vanszoveg ";
            if (par.kivpartner) res += ",tptpts.partid ";
            res += "ORDER BY ";
            if (par.kivpartner) res += "tptpts.partid,";
            res += "tptpts.fizodat,tptpts.munkaszam";
            return res;
        }

        /// <summary>
        /// Returns a null or empty list unchanged. Otherwise each comma item is trimmed and parsed
        /// as an invariant-culture integer, items that do not parse are dropped, and the rest are
        /// rejoined with commas. For example, " 3, x ,12" becomes "3,12", and a list with no valid
        /// items becomes an empty string.
        /// </summary>
        private static string EgeszListaSzures(string lista)
        {
            if (string.IsNullOrEmpty(lista)) return lista;
            List<string> elemek = new List<string>();
            foreach (string elem in lista.Split(','))
            {
                int ertek;
                if (int.TryParse(elem.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ertek))
                    elemek.Add(ertek.ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", elemek);
        }

    }
}
