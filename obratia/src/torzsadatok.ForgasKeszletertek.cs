/*
 * Builds stock-value, cost-of-sales, margin, consignment and stock-movement lists for products and
 * writes each one to a PDF table or a CSV file. The worker classes hold fields the caller fills in
 * before a background run. Each worker loads the stock movements once with elabesegedfeltolt, then
 * loops over its products, calls Mennyiakeszletertek for each product and emits one row per
 * product. After each item it reports progress and checks for cancellation. The detailed
 * consignment list follows each delivery-note item to the invoices that reference it, and then to
 * their corrections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using obratia.ProgressDialog;
using obratiacommon;
using static obratia.prgvar;

namespace obratia
{
    public partial class torzsadatok
    {
        #region műveletek lista (továbbiak a műveletek listaablakban)
        #region elábé érték lekérdezés

        private sealed partial class ElabeErtekLista
        {
            /// <summary>
            /// Set by the caller before the background run, as in KeszletertekLista; owner is the
            /// owning torzsadatok.
            /// </summary>
            public webkalmarEntities _wkdc;
            /// <summary>
            /// Supplies the dates, the fifo switch (keszletertek), the output kind (0 PDF, 1 CSV),
            /// the product-code choice (cikkkodtip) and the skip-zero flag (csaka0tolelteroek).
            /// </summary>
            public Listaparams par;
            /// <summary>
            /// The products to list; each element yields at most one output row.
            /// </summary>
            public ObservableCollection<elabe> observable;
            /// <summary>
            /// Row template 1 must already have five columns, because the loop fills adat[0] to
            /// adat[4] and then draws the row.
            /// </summary>
            public TPDFReport PDFReport;
            public string numberformat;
            /// <summary>
            /// totalduration and total only grow in the PDF branch, so they stay at their starting
            /// values when output is 1.
            /// </summary>
            public double totalduration;
            public double total;
            /// <summary>
            /// Must be true before the run so the first drawn row is marked; the loop clears it
            /// after the first row.
            /// </summary>
            public bool b1;
            public csvcreate csv;
            public string numberformat_excel;
            /// <summary>
            /// Denominator of the progress percentage; ciklus is compared against it.
            /// </summary>
            public int jx;
            /// <summary>
            /// Set only when the progress dialog reports cancellation, so the caller can tell the
            /// loop stopped early.
            /// </summary>
            public bool bbreak;
            public torzsadatok owner;

            /// <summary>
            /// Cost of sales per product: Mennyiakeszletertek supplies elabeertek (period outflow
            /// times average incoming price), which goes into column 5, or hibastr when the
            /// product's stock is negative.
            /// </summary>
            internal void lista_elabeertekcsekkel(BackgroundWorker bw, DoWorkEventArgs we)
            {
                #region elábé érték függvény belső fel
                int ciklus = 0;
                DateTime t1 = DateTime.Now;
                DateTime t2 = DateTime.Now;
                ObservableCollection<elabeseged> listaelabeseged = null;
                //elábésegedek kérése adatbázisból csak egyszer olyan formátumban, amivel majd a legegyszerűbben lehet feldolgozni
                listaelabeseged = owner.elabesegedfeltolt(_wkdc, par.datumtol, par.datumig, true);
                foreach (elabe item in observable)
                {
                    keszletertek lista1 = new keszletertek();
                    lista1.termekid = item.termekid;
                    // Mennyiakeszletertek takes the newest-receipts path only when this value is
                    // 1; any other value gives average pricing.
                    lista1.fifo = par.keszletertek;
                    lista1.datumtol = par.datumtol;
                    lista1.datumig = par.datumig;
                    lista1.csekelabe = true;
                    // Only the Mennyiakeszletertek call is timed; row drawing is outside t1..t2.
                    t1 = DateTime.Now;

                    owner.Mennyiakeszletertek(ref lista1, listaelabeseged, _wkdc);

                    t2 = DateTime.Now;
                    TimeSpan elapsed1 = t2 - t1;

                    // When csaka0tolelteroek is set, rows with zero elabeertek are skipped,
                    // including error rows whose value happens to be zero.
                    if (par.output == 0)//pdf file
                        if (!par.csaka0tolelteroek || par.csaka0tolelteroek && lista1.elabeertek != 0)
                        {
                            // cikkkodtip 0 prints the numeric id, 1 prints kid1, and any other
                            // value prints kid2.
                            PDFReport.r[1].adat[0] = par.cikkkodtip == 0 ? item.termekid.ToString() : par.cikkkodtip == 1 ? item.kid1 : item.kid2;
                            PDFReport.r[1].adat[1] = item.termeknev;
                            PDFReport.r[1].adat[2] = string.Format(stringdbformat, lista1.mennyiseg);
                            PDFReport.r[1].adat[3] = item.knev;
                            // The error text replaces only the shown value. The total on the next
                            // lines still adds elabeertek.
                            PDFReport.r[1].adat[4] = (lista1.hiba) ? lista1.hibastr : string.Format(numberformat, lista1.elabeertek);
                            totalduration += elapsed1.TotalMilliseconds;
                            total += lista1.elabeertek;
                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                        }

                    if (par.output == 1)//excel file
                        if (!par.csaka0tolelteroek || par.csaka0tolelteroek && lista1.elabeertek != 0)
                        {
                            // Column counter: the five cells go to columns 1 to 5 in order.
                            short sorindex = 1;
                            csv.Cellamodi(sorindex++, par.cikkkodtip == 0 ? item.termekid.ToString() : par.cikkkodtip == 1 ? item.kid1 : item.kid2, csvCellState.texString);
                            csv.Cellamodi(sorindex++, item.termeknev, csvCellState.texString);
                            csv.Cellamodi(sorindex++, string.Format(stringdbformat, lista1.mennyiseg), csvCellState.texFloat);
                            csv.Cellamodi(sorindex++, item.knev, csvCellState.texString);
                            if (lista1.hiba)
                            {
                                csv.Cellamodi(sorindex++, lista1.hibastr, csvCellState.texString);
                            }
                            else
                            {
                                // The Excel format string is used instead of numberformat, and the
                                // cell is typed as float.
                                csv.Cellamodi(sorindex++, string.Format(numberformat_excel, lista1.elabeertek), csvCellState.texFloat);
                            }
                            csv.Write(true);
                        }
                    ciklus++;
                    // Integer division before conversion: with ciklus 3 and jx 8, 300 / 8 gives 37
                    // percent. The format arguments show "3 / 8".
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * ciklus / jx), "{0} / {1}", ciklus, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Stock-value list. It matches the cost-of-sales worker row for row, but prints ertek
        /// (closing stock value) instead of elabeertek.
        /// </summary>
        private sealed class KeszletertekLista
        {
            public webkalmarEntities _wkdc;
            public Listaparams par;
            public ObservableCollection<elabe> observable;
            public TPDFReport PDFReport;
            public string numberformat;
            public double totalduration;
            public double total;
            public bool b1;
            public csvcreate csv;
            public string numberformat_excel;
            public int jx;
            public bool bbreak;
            public torzsadatok owner;

            /// <summary>
            /// Passing false to elabesegedfeltolt loads every movement from the beginning up to
            /// datumig, so the closing quantity includes all earlier history.
            /// </summary>
            internal void lista_keszletertekcsakmennyiseg(BackgroundWorker bw, DoWorkEventArgs we)
            {
                #region elábé érték függvény belső fel
                int ciklus = 0;
                DateTime t1 = DateTime.Now;
                DateTime t2 = DateTime.Now;
                ObservableCollection<elabeseged> listaelabeseged = null;
                //elábésegedek kérése adatbázisból csak egyszer olyan formátumban, amivel majd a legegyszerűbben lehet feldolgozni
                listaelabeseged = owner.elabesegedfeltolt(_wkdc, par.datumtol, par.datumig, false);
                foreach (elabe item in observable)
                {
                    keszletertek lista1 = new keszletertek();
                    lista1.termekid = item.termekid;
                    lista1.fifo = par.keszletertek;
                    lista1.datumtol = par.datumtol;
                    lista1.datumig = par.datumig;
                    lista1.csekelabe = false;

                    t1 = DateTime.Now;

                    // listakod is only copied onto the keszletertek here; the cost-of-sales worker
                    // does not set it.
                    lista1.listakod = par.listakod;
                    owner.Mennyiakeszletertek(ref lista1, listaelabeseged, _wkdc);

                    t2 = DateTime.Now;
                    TimeSpan elapsed1 = t2 - t1;

                    if (par.output == 0)//pdf file
                        if (!par.csaka0tolelteroek || par.csaka0tolelteroek && lista1.ertek != 0)
                        {
                            PDFReport.r[1].adat[0] = par.cikkkodtip == 0 ? item.termekid.ToString() : par.cikkkodtip == 1 ? item.kid1 : item.kid2;
                            PDFReport.r[1].adat[1] = item.termeknev;
                            PDFReport.r[1].adat[2] = string.Format(stringdbformat, lista1.mennyiseg);
                            PDFReport.r[1].adat[3] = item.knev;
                            PDFReport.r[1].adat[4] = (lista1.hiba) ? lista1.hibastr : string.Format(numberformat, lista1.ertek);
                            totalduration += elapsed1.TotalMilliseconds;
                            total += lista1.ertek;
                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                        }

                    if (par.output == 1)//excel file
                        if (!par.csaka0tolelteroek || par.csaka0tolelteroek && lista1.ertek != 0)
                        {
                            short sorindex = 1;
                            csv.Cellamodi(sorindex++, par.cikkkodtip == 0 ? item.termekid.ToString() : par.cikkkodtip == 1 ? item.kid1 : item.kid2, csvCellState.texString);
                            csv.Cellamodi(sorindex++, item.termeknev, csvCellState.texString);
                            csv.Cellamodi(sorindex++, string.Format(stringdbformat, lista1.mennyiseg), csvCellState.texFloat);
                            csv.Cellamodi(sorindex++, item.knev, csvCellState.texString);
                            if (lista1.hiba)
                            {
                                csv.Cellamodi(sorindex++, lista1.hibastr, csvCellState.texString);
                            }
                            else
                            {
                                csv.Cellamodi(sorindex++, string.Format(numberformat_excel, lista1.ertek), csvCellState.texFloat);
                            }
                            csv.Write(true);
                        }
                    ciklus++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * ciklus / jx), "{0} / {1}", ciklus, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Margin list. It collects one arresseged per product into lista instead of writing
        /// output, and keeps totals for margin, purchase and sales value.
        /// </summary>
        private sealed class ArresLista
        {
            public webkalmarEntities _wkdc;
            public Listaparams par;
            public ObservableCollection<elabe> observable;
            public List<arresseged> lista;
            public double totala;
            public double totalb;
            public double totale;
            public int jx;
            public bool bbreak;
            public torzsadatok owner;

            internal void lista_arresarok(BackgroundWorker bw, DoWorkEventArgs we)
            {
                #region elábé érték függvény belső fel
                int ciklus = 0;
                ObservableCollection<elabeseged> listaelabeseged = null;
                //elábésegedek kérése adatbázisból csak egyszer olyan formátumban, amivel majd a legegyszerűbben lehet feldolgozni
                listaelabeseged = owner.elabesegedfeltolt(_wkdc, par.datumtol, par.datumig, true);
                foreach (elabe item in observable)
                {
                    keszletertek lista1 = new keszletertek();
                    lista1.termekid = item.termekid;
                    lista1.fifo = par.keszletertek;
                    lista1.datumtol = par.datumtol;
                    lista1.datumig = par.datumig;
                    lista1.csekelabe = true;
                    owner.Mennyiakeszletertek(ref lista1, listaelabeseged, _wkdc);
                    arresseged l = new arresseged();
                    l.termekid = item.termekid;
                    l.termeknev = item.termeknev;
                    l.mennyiseg = lista1.mennyiseg;
                    l.knev = item.knev;
                    // Sales value is the summed eladertek of outgoing movements in the period;
                    // purchase value is that outflow priced at the average incoming price.
                    l.ertekesites = lista1.eladertekintervallumban;
                    l.beszerzes = lista1.elabeertek;
                    l.arres = l.ertekesites - l.beszerzes;
                    // Markup on cost versus margin on sales. With sales 150 and cost 100, the
                    // first branch gives (1.5 - 1) * 100 = 50 and the second gives 100 * 50 / 150
                    // = 33.33. A zero divisor yields 0 instead of dividing.
                    if (par.beszerzeshezviszonyitva)
                        l.arres_sz = l.beszerzes != 0 ? ((l.ertekesites / l.beszerzes) - 1) * 100 : 0;
                    else l.arres_sz = l.ertekesites != 0 ? 100 * l.arres / l.ertekesites : 0;
                    l.hiba = lista1.hiba;
                    l.hibastr = lista1.hibastr;
                    // Every product is added, errors included, but only error-free rows feed the
                    // three totals.
                    lista.Add(l);
                    if (!l.hiba)
                    {
                        totala += l.arres;
                        totalb += l.beszerzes;
                        totale += l.ertekesites;
                    }
                    ciklus++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * ciklus / jx), "{0} / {1}", ciklus, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
                #endregion
            }
        }
        #endregion

        #region bizonylat elábe segéd

        /// <summary>
        /// Consignment balance per partner: delivered quantity, invoiced quantity and the
        /// difference for each product, optionally followed by the delivery notes, the invoices on
        /// them and their corrections.
        /// </summary>
        private sealed class BizonylatElabeSegedLista
        {
            public ObservableCollection<bizelszseged> observable;
            public Listaparams par;
            public TPDFReport PDFReport;
            public bool b1;
            public bool b2;
            public webkalmarEntities _wkdc;
            public csvcreate csv;
            public int jx;
            public bool bbreak;
            public torzsadatok owner;

            /// <summary>
            /// Here ciklus counts partner groups, not rows, so progress is measured against jx as a
            /// number of groups.
            /// </summary>
            internal void lista_bizelsegedseg(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int ciklus = 0;
                // Column index passed by ref to bizelszsegedkiir, which can move it forward while
                // it writes detail cells.
                int c1 = 1;
                // Grouping by id and both name parts yields one section per distinct name
                // combination of a partner.
                var bizszegedvinfo = from m in observable
                                     group m by new { m.partnerid, m.nev1, m.nev2 };
                foreach (var item in bizszegedvinfo)
                {
                    // The rows of the section are selected by partnerid alone and sorted by
                    // product name.
                    ObservableCollection<bizelszseged> observablepartner = new ObservableCollection<bizelszseged>(observable.Where(c => c.partnerid == item.Key.partnerid).OrderBy(c => c.termeknev));
                    if (par.output == 0)//pdf
                    {
                        // Section heading in template 2: name1, then ", name2" if present, then
                        // the id in brackets.
                        PDFReport.r[2].adat[0] = item.Key.nev1 + (!string.IsNullOrEmpty(item.Key.nev2) ? ", " + item.Key.nev2 : string.Empty) + " (ID:" + item.Key.partnerid + ")";
                        PDFReport.TablazatSorRajzol(2, false);
                        PDFReport.Vonalrajzol(0, 100);
                        // Reset per partner so the first product row of each section is drawn with
                        // the first-row flag.
                        b1 = true;
                        foreach (bizelszseged b in observablepartner)
                        {
                            PDFReport.r[1].adat[0] = b.termekid.ToString();
                            PDFReport.r[1].adat[1] = b.termeknev;
                            PDFReport.r[1].adat[2] = string.Format(stringdbformat, b.osszmenny);
                            PDFReport.r[1].adat[3] = string.Format(stringdbformat, b.osszKiegy);
                            // The remaining quantity is delivered minus invoiced (osszmenny -
                            // osszKiegy).
                            PDFReport.r[1].adat[4] = string.Format(stringdbformat, b.osszmenny - b.osszKiegy);
                            PDFReport.r[1].adat[5] = b.knev;
                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                            if (par.reszletes)
                            {
                                b2 = true;
                                // Delivery-note items for this partner and product within the list
                                // period; each one is followed by the invoice items that reference
                                // it.
                                var lista1 = owner.reszletes_szallitolevelek(_wkdc, item.Key.partnerid, b.termekid, par);
                                foreach (var szalitolevseg in lista1)
                                {
                                    // b2 is true only for the first delivery note under a product
                                    // row, then stays false for its invoices and the later notes.
                                    owner.bizelszsegedkiir(szalitolevseg, true, PDFReport, b2, true, ref c1, csv);
                                    b2 = false;
                                    var szamlaseg = owner.reszletes_szamlak(_wkdc, szalitolevseg.tetelid);
                                    foreach (var szamlasor in szamlaseg)
                                    {
                                        owner.bizelszsegedkiir(szamlasor, false, PDFReport, b2, true, ref c1, csv);
                                        // Only plain and advance invoices are looked up for
                                        // correcting invoices; other invoice types stop at this
                                        // level.
                                        if (((int)szamlasor.besorolas).Eleme_e(new int[] { beskhely.alapszamla, beskhely.eloadszamla }))
                                        {//ha áruszámla vagy előleg számla akkor vannak helyesbítések
                                            var helyesbitesek = owner.reszletes_szamlak_helyesbitoje(_wkdc, szamlasor.tetelid);
                                            foreach (var szamlasorhelyesb in helyesbitesek)
                                            {
                                                owner.bizelszsegedkiir(szamlasorhelyesb, false, PDFReport, b2, true, ref c1, csv);
                                            }
                                        }

                                    }

                                }
                            }
                        }
                        // Two line feeds around a full-width rule separate one partner section
                        // from the next.
                        PDFReport.Soremeles(2);
                        PDFReport.Vonalrajzol(0, 100);
                        PDFReport.Soremeles(2);
                    }
                    if (par.output == 1)//excel
                    {
                        // Column 1 holds the partner heading; each product row starts again at
                        // column 2.
                        c1 = 1;
                        csv.Cellamodi(c1++, item.Key.nev1 + (!string.IsNullOrEmpty(item.Key.nev2) ? ", " + item.Key.nev2 : string.Empty) + " (ID:" + item.Key.partnerid + ")", csvCellState.texString);
                        foreach (var b in observablepartner)
                        {
                            // The product is read again from the database to get kid1 and kid2 for
                            // columns 3 and 4.
                            var termek = _wkdc.termek.FirstOrDefault(x => x.termekid == b.termekid);
                            c1 = 2;
                            csv.Cellamodi(c1++, b.termekid.ToString(), csvCellState.texString);
                            csv.Cellamodi(c1++, termek.kid1, csvCellState.texString);
                            csv.Cellamodi(c1++, termek.kid2, csvCellState.texString);
                            csv.Cellamodi(c1++, b.termeknev, csvCellState.texString);
                            csv.Cellamodi(c1++, string.Format(stringdbformat, b.osszmenny), csvCellState.texFloat);
                            csv.Cellamodi(c1++, string.Format(stringdbformat, b.osszKiegy), csvCellState.texFloat);
                            csv.Cellamodi(c1++, string.Format(stringdbformat, b.osszmenny - b.osszKiegy), csvCellState.texFloat);
                            csv.Cellamodi(c1++, b.knev, csvCellState.texString);
                            if (par.reszletes)
                            {
                                var lista1 = owner.reszletes_szallitolevelek(_wkdc, item.Key.partnerid, b.termekid, par);
                                foreach (var szalitolevseg in lista1)
                                {
                                    // Detail cells start at column 10, right after the nine
                                    // partner and product columns, and every detail item resets to
                                    // 10 before it is written.
                                    c1 = 10;
                                    owner.bizelszsegedkiir(szalitolevseg, true, PDFReport, false, false, ref c1, csv);
                                    var szamlaseg = owner.reszletes_szamlak(_wkdc, szalitolevseg.tetelid);
                                    foreach (var szamlasor in szamlaseg)
                                    {
                                        c1 = 10;
                                        owner.bizelszsegedkiir(szamlasor, false, PDFReport, false, false, ref c1, csv);
                                        if (((int)szamlasor.besorolas).Eleme_e(new int[] { beskhely.alapszamla, beskhely.eloadszamla }))
                                        {//ha áruszámla vagy előleg számla akkor vannak helyesbítések
                                            var helyesbitesek = owner.reszletes_szamlak_helyesbitoje(_wkdc, szamlasor.tetelid);
                                            foreach (var szamlasorhelyesb in helyesbitesek)
                                            {
                                                c1 = 10;
                                                owner.bizelszsegedkiir(szamlasorhelyesb, false, PDFReport, false, false, ref c1, csv);
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Only the summary branch writes the product row here; in the
                                // detailed branch no Write call is made in this method.
                                csv.Write(false);
                            }
                        }
                    }
                    // The cancellation check runs once per partner, so a long detailed section
                    // finishes before a cancel takes effect.
                    ciklus++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * ciklus / jx), "{0} / {1}", ciklus, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }
        #endregion

        #region kartonszállító visszaigazolása

        private sealed partial class KartonszallitoLista
        {
            /// <summary>
            /// Fields only; the caller fills them in as for the other workers, and the list method
            /// is not part of this class.
            /// </summary>
            public ObservableCollection<kartonseged> observable;
            public webkalmarEntities _wkdc;
            public Listaparams par;
            public TPDFReport PDFReport;
            public bool b1;
            public csvcreate csv;
            public int jx;
            public bool bbreak;
            public torzsadatok owner;
        }
        #endregion
        #endregion
    

        /// <summary>biztip.bt.besorolas értékei: áruszámla és előlegszámla.</summary>
        public static class beskhely
        {
            /// <summary>
            /// Used both in the besorolas filter of reszletes_szallitolevelek and as the int array
            /// that decides whether corrections are fetched.
            /// </summary>
            public const short alapszamla = 1;
            public const short eloadszamla = 5;
        }

        /// <summary>
        /// A készletmozgások (nem sztornózott bizonylatok raktári tételei) a záró dátumig, egyszer
        /// beolvasva: termék, teljesítés, előjeles mennyiség (biztip.iranya), nyilvántartási és
        /// eladási érték. csakidoszak esetén csak a datumtol–datumig időszak mozgásai.
        /// </summary>
        public ObservableCollection<elabeseged> elabesegedfeltolt(webkalmarEntities wkdc, DateTime datumtol, DateTime datumig, bool csakidoszak)
        {
            // When not period-only, the lower bound is DateTime.MinValue, so every movement before
            // the closing date is included.
            DateTime tol = csakidoszak ? datumtol.Date : DateTime.MinValue;
            // The upper bound is exclusive midnight after datumig, so a datumig of 14:30 still
            // covers the whole of that day.
            DateTime ig = datumig.Date.AddDays(1);
            // Joins items to their document header on year, type and number, keeps non-reversed
            // documents of moving types, and signs the quantity by the type's direction. Value
            // columns use the unsigned item quantity.
            var sorok = from t in wkdc.arctet
                        join a in wkdc.arcpenz on new { t.ev, t.biztipid, t.bszam } equals new { a.ev, a.biztipid, a.bszam }
                        join b in wkdc.biztip on a.biztipid equals b.biztipid
                        where a.storno == 0 && b.mozog != 0 && t.afateljdat >= tol && t.afateljdat < ig
                        orderby t.termekid, t.afateljdat, t.tetelid
                        select new elabeseged
                        {
                            termekid = t.termekid,
                            datum = t.afateljdat,
                            mennyiseg = t.mennyiseg * b.iranya,
                            nyilvertek = t.mennyiseg * t.nettonyilvar,
                            eladertek = t.mennyiseg * t.nettoeladar
                        };
            // Materialised once so that each product's calculation filters in memory instead of
            // querying again.
            return new ObservableCollection<elabeseged>(sorok.ToList());
        }

        /// <summary>
        /// Egy termék készlete és készletértéke a záró napon a mozgásokból (elabesegedfeltolt):
        /// átlagáron, vagy fifo (1) esetén a legutóbbi beérkezések árán; az időszakban eladott
        /// mennyiség beszerzési (elábé) és eladási értéke. Negatív készlet hiba.
        /// </summary>
        public void Mennyiakeszletertek(ref keszletertek adat, ObservableCollection<elabeseged> mozgasok, webkalmarEntities wkdc)
        {
            // Reads termekid, datumtol, datumig and fifo from adat and writes the results back
            // into the same instance.
            int termekid = adat.termekid;
            DateTime ig = adat.datumig.Date.AddDays(1);
            // Movements after the closing day are dropped even if the list passed in contains
            // them.
            List<elabeseged> sajat = mozgasok.Where(m => m.termekid == termekid && m.datum < ig).ToList();
            List<elabeseged> be = sajat.Where(m => m.mennyiseg > 0).ToList();
            decimal bemenny = be.Sum(m => m.mennyiseg);
            // Average incoming price is total incoming value over total incoming quantity. For
            // receipts of 10 units worth 100 and 10 worth 300, that gives 400 / 20 = 20; with no
            // receipts it is 0.
            decimal atlagar = bemenny == 0 ? 0 : be.Sum(m => m.nyilvertek) / bemenny;
            // Net quantity across all signed movements. After those receipts and 15 units out, it
            // is 5, and the average value is 5 * 20 = 100.
            decimal menny = sajat.Sum(m => m.mennyiseg);
            decimal ertek = menny * atlagar;
            // Newest receipts are consumed first until the stock is covered. In the example, the
            // latest receipt at 300 / 10 = 30 a unit covers all 5, giving 150. Zero or negative
            // stock keeps the average-price value.
            if (adat.fifo == 1 && menny > 0)
            {
                // fifo: a készleten a legutóbb beérkezett mennyiségek maradnak
                decimal marad = menny;
                ertek = 0;
                foreach (elabeseged m in be.OrderByDescending(m => m.datum))
                {
                    decimal resz = Math.Min(marad, m.mennyiseg);
                    // Receipts have positive quantity here, so the unit price of each receipt is
                    // its value divided by its quantity.
                    ertek += resz * (m.nyilvertek / m.mennyiseg);
                    marad -= resz;
                    if (marad <= 0) break;
                }
            }
            DateTime tol = adat.datumtol.Date;
            // Every outgoing movement from datumtol onward counts as period outflow, whatever the
            // document type.
            List<elabeseged> eladas = sajat.Where(m => m.mennyiseg < 0 && m.datum >= tol).ToList();
            adat.mennyiseg = (double)menny;
            adat.ertek = (double)ertek;
            adat.egysar = menny == 0 ? 0 : (double)(ertek / menny);
            // Outflow is always priced at the average incoming price, even in fifo mode: 15 units
            // out at 20 gives 300.
            adat.elabeertek = (double)(-eladas.Sum(m => m.mennyiseg) * atlagar);
            adat.eladertekintervallumban = (double)eladas.Sum(m => m.eladertek);
            // A negative closing quantity marks the product as an error; the values are still
            // filled in.
            adat.hiba = menny < 0;
            adat.hibastr = adat.hiba ? "Negatív készlet a záró napon!" : string.Empty;
        }

        /// <summary>
        /// Forgási lista: a termék (par.termekid) mozgásai a par.ev évben teljesítés szerint, nem
        /// sztornózott raktári bizonylatokról, bevét, kiadás és a göngyölt mennyiség, PDF-ben
        /// (output 0) vagy CSV-ben (output 1); a fájl neve a par.pdffilename-be kerül.
        /// </summary>
        public bool Forgaslista(ref Listaparams par)
        {
            // Any exception inside returns false; no partial file name is reported as an error.
            try
            {
                int ev = par.ev, termekid = par.termekid;
                // Opens its own context from ConnString instead of taking one from the caller.
                webkalmarEntities _wkdc = new webkalmarEntities(ConnString);
                // One product's movements in one year, in fulfilment order, with a signed
                // quantity. The partner name is the first matching nev1, or null if there is none.
                var sorok = (from t in _wkdc.arctet
                             join a in _wkdc.arcpenz on new { t.ev, t.biztipid, t.bszam } equals new { a.ev, a.biztipid, a.bszam }
                             join b in _wkdc.biztip on a.biztipid equals b.biztipid
                             where t.termekid == termekid && a.ev == ev && a.storno == 0 && b.mozog != 0
                             orderby t.afateljdat, t.tetelid
                             select new
                             {
                                 t.afateljdat,
                                 b.nev,
                                 a.bszamstr,
                                 partnernev = _wkdc.partner.Where(p => p.partnerid == a.partnerid).Select(p => p.nev1).FirstOrDefault(),
                                 mennyiseg = t.mennyiseg * b.iranya,
                                 t.nettonyilvar
                             }).ToList();
                // Eight columns shared by the PDF and CSV outputs; cellak below must keep the same
                // order.
                string[] fejlec = { "Dátum", "Bizonylat", "Bizonylatszám", "Partner", "Be", "Ki", "Készlet", "Nyilv. ár" };
                TPDFReport PDFReport = new TPDFReport(obratiacommon.strproc.PdfDllPath(), false);
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, GetAltparxml(_wkdc));
                    PDFReport.FoFejlec.listanev = "Forgási lista";
                    PDFReport.FoFejlec.SzuroAdd("Termék: " + par.termeknev + ", év: " + ev);
                    // The widths add up to 100, matching tablaszelesseg.
                    int[] szelesseg = { 10, 14, 14, 26, 9, 9, 9, 9 };
                    PDFReport.r[1].fontsize = par.pdfoldaltip == 0 ? 8 : 9;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = fejlec.Length;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    for (int i = 0; i < fejlec.Length; i++)
                    {
                        PDFReport.r[1].fejlecadat[i] = fejlec[i];
                        PDFReport.r[1].szelesseg[i] = szelesseg[i];
                        // Columns from Be onward (index 4 and up) get alignment 2; the text
                        // columns get 0.
                        PDFReport.r[1].igazitas[i] = i >= 4 ? 2 : 0;
                    }
                    // The file name is returned through the ref parameter before anything is
                    // saved.
                    par.pdffilename = PDFReport.fname;
                }
                if (par.output == 1)
                {
                    for (int i = 0; i < fejlec.Length; i++)
                        csv.Cellamodi(i + 1, fejlec[i], csvCellState.texString);
                    csv.Write(true);
                    par.pdffilename = csv.filename;
                }
                // The running balance starts at zero for the year. For movements +10 and -4, Be
                // shows 10 and then Ki shows 4, and Készlet shows 10 and then 6.
                decimal keszlet = 0;
                bool b1 = true;
                foreach (var sor in sorok)
                {
                    keszlet += sor.mennyiseg;
                    // A movement fills only one of Be or Ki; an outflow is printed as a positive
                    // number.
                    string[] cellak = { sor.afateljdat.ToString("yyyy.MM.dd"), sor.nev, sor.bszamstr, sor.partnernev,
                        sor.mennyiseg > 0 ? sor.mennyiseg.ToString("N2") : "", sor.mennyiseg < 0 ? (-sor.mennyiseg).ToString("N2") : "",
                        keszlet.ToString("N2"), sor.nettonyilvar.ToString("N2") };
                    if (par.output == 0)
                    {
                        for (int i = 0; i < cellak.Length; i++)
                            PDFReport.r[1].adat[i] = cellak[i];
                        PDFReport.TablazatSorRajzol(1, b1);
                        PDFReport.Soremeles(0);
                        b1 = false;
                    }
                    if (par.output == 1)
                    {
                        for (int i = 0; i < cellak.Length; i++)
                            csv.Cellamodi(i + 1, cellak[i], i >= 4 ? csvCellState.texFloat : csvCellState.texString);
                        csv.Write(false);
                    }
                }
                if (par.output == 0)
                {
                    // The report is finalised before kellsave is set and pdfSave writes it;
                    // pdfbajtok is passed by ref.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfbajtok = new byte[1];
                    PDFReport.pdfSave(ref pdfbajtok);
                }
                if (par.output == 1)
                {
                    csv.Save();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // A bizományi részletezés tételsorai, bizonylat kelte szerint.
        private List<bizelszseged_reszletes> reszletes_tetelek(webkalmarEntities wkdc, Expression<Func<arctet, bool>> tetelfeltetel, Expression<Func<biztip, bool>> tipusfeltetel)
        {
            // The conditions are expressions, so they become part of the database query. Rows from
            // reversed documents are dropped and the rest are sorted by document date and number.
            return (from t in wkdc.arctet.Where(tetelfeltetel)
                    join a in wkdc.arcpenz on new { t.ev, t.biztipid, t.bszam } equals new { a.ev, a.biztipid, a.bszam }
                    join b in wkdc.biztip.Where(tipusfeltetel) on a.biztipid equals b.biztipid
                    where a.storno == 0
                    orderby a.bizkelt, a.bszam
                    select new bizelszseged_reszletes
                    {
                        // novekedes takes the raw item quantity, without the direction sign used
                        // by the movement queries.
                        tetelid = t.tetelid,
                        besorolas = b.besorolas,
                        bizkelt = a.bizkelt,
                        nev = b.nev,
                        bszamstr = a.bszamstr,
                        novekedes = t.mennyiseg
                    }).ToList();
        }

        /// <summary>A partnernek az időszakban kiadott szállítólevelek tételei a termékből.</summary>
        public List<bizelszseged_reszletes> reszletes_szallitolevelek(webkalmarEntities wkdc, int partnerid, int termekid, Listaparams par)
        {
            // The period runs from datumtol's midnight to the exclusive midnight after datumig.
            DateTime tol = par.datumtol.Date, ig = par.datumig.Date.AddDays(1);
            // First collects this partner's item ids for the product on documents of any type
            // dated in the period.
            List<int> tetelek = (from t in wkdc.arctet
                                 join a in wkdc.arcpenz on new { t.ev, t.biztipid, t.bszam } equals new { a.ev, a.biztipid, a.bszam }
                                 where a.partnerid == partnerid && t.termekid == termekid && a.bizkelt >= tol && a.bizkelt < ig
                                 select t.tetelid).ToList();
            // Then keeps only outgoing document types that are neither plain, advance nor
            // correcting invoices. The id list is sent to the query as a Contains condition.
            return reszletes_tetelek(wkdc, t => tetelek.Contains(t.tetelid),
                b => b.iranya == -1 && b.besorolas != beskhely.alapszamla && b.besorolas != beskhely.eloadszamla && b.besorolas != bizbesorol.Helyesbito);
        }

        /// <summary>A szállítólevél tételére hivatkozó számlatételek.</summary>
        public List<bizelszseged_reszletes> reszletes_szamlak(webkalmarEntities wkdc, int tetelid)
        {
            // Items whose hivtetelid points at the given item, from any non-correcting document
            // type.
            return reszletes_tetelek(wkdc, t => t.hivtetelid == tetelid, b => b.besorolas != bizbesorol.Helyesbito);
        }

        /// <summary>A számlatételre hivatkozó helyesbítő számlák tételei.</summary>
        public List<bizelszseged_reszletes> reszletes_szamlak_helyesbitoje(webkalmarEntities wkdc, int tetelid)
        {
            // The same reference lookup restricted to correcting documents, used for items of
            // plain and advance invoices.
            return reszletes_tetelek(wkdc, t => t.hivtetelid == tetelid, b => b.besorolas == bizbesorol.Helyesbito);
        }
    }
}
