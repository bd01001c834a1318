/*
 * Sends product data and invoice-set deletions to a remote web service, and builds a PDF list for
 * a single document. XmlsetsDelete and CikkExportWeb each point a service client at the
 * webstoretavaddress app setting. The first posts an XML list of set ids and removes matching
 * local rows only after the service reports success. The second serializes all products with their
 * units and current prices into one XML document and posts it. GetBevjegyzokonyvbizonylattipusok
 * turns document types into check-box items, and Bevlista draws one document's header into a PDF
 * while a progress dialog walks its items.
 */
using System;
using System.Data.Entity;
using obratiacommon;
using System.Configuration;
using System.ServiceModel;
using System.Xml;
using System.Windows.Input;
using obratia.webstore;
using navxml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Policy;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.IO;
using obratia.ProgressDialog;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Data.Entity.Infrastructure;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Asks the remote service to delete the given invoice sets. Only when it answers true are
        /// the local xmlsetlocal rows with the same ids removed. Returns false on a refusal or on
        /// any exception. An empty list still sends an empty xmlsets element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool XmlsetsDelete(Tavnyomtatasparameter tparam, List<webxmlimportdisplay> torlendok)
        {
            bool result = true;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The same timestamp text goes into the hash and into the timestamp attribute, so
                // both carry identical characters. H gives the hour without a leading zero, for
                // example 9:05:07.
                string datum = System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                // The hash is built in two passes: strproc.Md5AddSecret over the joined code, name
                // and password, then again over that result followed by the timestamp.
                string cryptstr = strproc.Md5AddSecret(strproc.Md5AddSecret(tparam.tavkod + tparam.tavnev + tparam.tavjelszo) + datum);
                // A missing setting makes ToString throw, and the catch below turns that into
                // false.
                string kliensurl = ConfigurationManager.AppSettings["webstoretavaddress"].ToString();
                TavnyomtatasServiceReference.ItavnyomtatasserviceClient c = new TavnyomtatasServiceReference.ItavnyomtatasserviceClient();
                c.Endpoint.Address = new EndpointAddress(kliensurl);

                XmlDocument xdoc = new XmlDocument();
                XmlNode node = xdoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xdoc.AppendChild(node);
                // The request has the shape invoices(timestamp) > xmlsets > one xmlset_id per row.
                // For ids 3 and 7 it holds two xmlset_id elements with those texts.
                XmlNode kozpont = xdoc.CreateElement("invoices");
                XmlAttribute timestamp = xdoc.CreateAttribute("timestamp");
                timestamp.Value = datum;
                kozpont.Attributes.Append(timestamp);
                xdoc.AppendChild(kozpont);
                //<xmlsets>
                XmlNode xmlsets = xdoc.CreateElement("xmlsets");
                foreach (webxmlimportdisplay item in torlendok)
                {
                    XmlNode xmlset = xdoc.CreateElement("xmlset_id");
                    xmlset.InnerText = item.xmlsetid.ToString();
                    xmlsets.AppendChild(xmlset);
                }
                kozpont.AppendChild(xmlsets); //</xmlsets>
                // The local cleanup below runs only after this call returns true, so a refused
                // request leaves the local rows untouched.
                result = c.InvoicesDeleteSevice(tparam.tavkod, tparam.tavnev, tparam.tavjelszo, cryptstr, xdoc.InnerXml);
                if (result == true)
                {
                    using (webkalmarEntities webkalmar = new webkalmarEntities(ConnString))
                    {
                        foreach (webxmlimportdisplay item in torlendok)
                        {
                            // Ids without a local row are skipped, and all removals are written by
                            // the single SaveChanges below.
                            xmlsetlocal xlc = webkalmar.xmlsetlocal.Where(r => r.xmlsetid == item.xmlsetid).FirstOrDefault();
                            if (xlc != null) webkalmar.xmlsetlocal.Remove(xlc);
                        }
                        webkalmar.SaveChanges();
                    }
                }
                Mouse.OverrideCursor = null;
            }
            catch
            {
                result = false;
            }
            // The cursor is cleared again after the catch, so an exception cannot leave the wait
            // cursor set.
            Mouse.OverrideCursor = null;
            return result;
        }
        /// <summary>
        /// Exports all products to the web store as one XML document. Returns true only when the
        /// post call succeeds and its answer text is exactly OK; any exception yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CikkExportWeb()
        {
            bool result = true;
            try
            {
                // termektipus selects the product code that is sent. A value of 2 sends kid2; any
                // other value, including the default 0, sends kid1.
                short tipus = Convert.ToInt16(strproc.FindIntegerParam(prgvar.Altparam, "termektipus", 0));
                webstore.cikkek cc = new webstore.cikkek();
                List<cikkekCikk> clist = new List<webstore.cikkekCikk>();
                using (webkalmarEntities webkalmar = new webkalmarEntities(ConnString))
                {
                    // Only price types with id 4 or above are exported. The query is not
                    // materialized, so it runs again for every unit of measure.
                    var artipok = webkalmar.artip.Where(r => r.artipid >= 4);
                    foreach (termek item in webkalmar.termek)
                    {
                        cikkekCikk citem = new webstore.cikkekCikk();
                        citem.cikk_alap = new webstore.cikkekCikkCikk_alap();
                        citem.cikk_alap.termekid = new cikkekCikkCikk_alapTermekid();
                        citem.cikk_alap.termekid.kodtip = cikkekCikkCikk_alapTermekidKodtip.kulso1;
                        // Product tipus 0 is marked szj, and any other value szf.
                        citem.cikk_alap.termekid.termek = (item.tipus == 0) ? cikkekCikkCikk_alapTermekidTermek.szj : cikkekCikkCikk_alapTermekidTermek.szf;
                        citem.cikk_alap.termekid.Value = (tipus == 2) ? item.kid2 : item.kid1;
                        // The VAT rate is the one valid today for the product's VAT key.
                        citem.cikk_alap.afa = ervenyes_afakulcs(webkalmar, item.afakeyert, System.DateTime.Today);
                        citem.cikk_alap.leiras = item.leiras;
                        citem.cikk_alap.megjegyzes = item.megjegyzes;
                        citem.cikk_alap.nev = item.nev;
                        List<cikkekCikkKeregyseg> ck = new List<cikkekCikkKeregyseg>();
                        foreach (kegyseg kitem in webkalmar.kegyseg.Where(r => r.termekid == item.termekid))
                        {
                            cikkekCikkKeregyseg cjf = new cikkekCikkKeregyseg();
                            cjf.knev = new webstore.cikkekCikkKeregysegKnev();
                            cjf.knev.alap = (kitem.alap == 1) ? cikkekCikkKeregysegKnevAlap.igen : cikkekCikkKeregysegKnevAlap.nem;
                            cjf.knev.viszony = (double)kitem.viszony;
                            cjf.knev.Value = kitem.knev;
                            List<cikkekCikkKeregysegAR> car = new List<webstore.cikkekCikkKeregysegAR>();
                            foreach (artip aitem in artipok)
                            {
                                cikkekCikkKeregysegAR cik = new webstore.cikkekCikkKeregysegAR();
                                // Takes the newest price for this unit and price type that has
                                // already started. Of two prices started before today the later
                                // one wins, and one starting tomorrow is ignored.
                                var termekar = webkalmar.termekar.Where(r => r.kegysegid == kitem.kegysegid && r.artipid == aitem.artipid
                                   && r.ervkezd <= System.DateTime.Today).OrderByDescending(r => r.ervkezd).FirstOrDefault();
                                // Missing prices and those with a null or zero net amount are left
                                // out, so a unit can end up with an empty price array. A product
                                // with 2 units and 3 exported price types issues 6 such lookups.
                                if (termekar != null && (termekar.hufarnetto ?? 0) != 0)
                                {
                                    cik.arnev = aitem.artipnev;
                                    cik.ervkezd = termekar.ervkezd ?? System.DateTime.Today;
                                    cik.Value = (double)(termekar.hufarnetto ?? 0);
                                    car.Add(cik);
                                }
                            }
                            cjf.ar = car.ToArray();
                            ck.Add(cjf);
                        }
                        citem.keregyseg = ck.ToArray();
                        clist.Add(citem);
                    }
                }
                // The whole product array is serialized at once through Utf8StringWriter into a
                // string that is posted as is.
                cc.cikk = clist.ToArray();
                XmlSerializer ser = new XmlSerializer(cc.GetType());
                string s = string.Empty;
                using (StringWriter writer = new Utf8StringWriter())
                {
                    ser.Serialize(writer, cc);
                    s = writer.ToString();
                };
                string kliensurl = ConfigurationManager.AppSettings["webstoretavaddress"].ToString();
                // Credentials come from GetTavnyomtatasparameter called with null.
                Tavnyomtatasparameter tparam = this.GetTavnyomtatasparameter(null);
                TavnyomtatasServiceReference.ItavnyomtatasserviceClient c = new TavnyomtatasServiceReference.ItavnyomtatasserviceClient();
                c.Endpoint.Address = new EndpointAddress(kliensurl);
                string answerstr = string.Empty;
                // The XML is posted with the document kind termek. The answer text is checked on
                // the next line, because a true return alone is not accepted.
                result = result && c.DocPostSevice(out answerstr, tparam.tavkod, tparam.tavnev, tparam.tavjelszo, s, "termek");
                if (answerstr != "OK") result = false;
                return result;
            }
            catch (Exception xx)
            {
                return false;
            }
        }
        /// <summary>
        /// Lists the document types returned by BizRogzBizonylatSelectSqlAllit for kind 5 and
        /// prgvar.Junior as check-box items. Each key is biz plus the type id, and an item is
        /// ticked only when altpar holds that key with value 1. For id 12 the key is biz12, and a
        /// missing key counts as 0, so the item stays unticked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<CheckBoxListItem> GetBevjegyzokonyvbizonylattipusok(string altpar)
        {
            List<CheckBoxListItem> clist = new List<CheckBoxListItem>();
            List<tbiztipadat> alltipus = this.BizRogzBizonylatSelectSqlAllit(5, prgvar.Junior);
            foreach (tbiztipadat item in alltipus)
            {
                clist.Add(new CheckBoxListItem
                {
                    Key = "biz" + item.biztipid.ToString(),
                    Value = item.nev,
                    IsChecked = (strproc.FindIntegerParam(altpar, "biz" + item.biztipid.ToString(), 0) == 1)
                }); ;
            }
            return clist;
        }
        /// <summary>
        /// Draws one document's header into a PDF list when parx.output is 0 and writes the PDF
        /// file name back into parx. Returns true unless the copy count is not positive, the
        /// progress loop was cancelled or failed, or an exception occurred.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Bevlista(ref Listaparams parx)
        {
            try
            {
                // A ref parameter cannot be captured by the lambda passed to the progress dialog,
                // so the lambda reads this local copy instead.
                Listaparams par = parx;
                bool bbreak = false;
                List<TOsszesen> osszesenek = new List<TOsszesen>();
                webkalmarEntities webkalmar = new webkalmarEntities(ConnString);
                int userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool result = true;
                string Altparxml = GetAltparxml(webkalmar);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (parx.output == 0)
                {
                    pdflistafejlecekkitolt(webkalmar, ref PDFReport, parx, Altparxml);
                    parx.pdffilename = PDFReport.fname;
                    int tablazatfontsize = 0;
                    // Page type 0 uses 8-point table text, and other types use 9.
                    if (parx.pdfoldaltip == 0) { tablazatfontsize = 8; } else { tablazatfontsize = 9; }
                    //Borítólap infók
                    PDFReport.r[1].fontsize = tablazatfontsize;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].oszlopokszama = 7;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "Nyomt.idő:"; PDFReport.r[1].szelesseg[0] = 8;
                    PDFReport.r[1].fejlecadat[1] = "Felhasználó:"; PDFReport.r[1].szelesseg[1] = 15;
                    PDFReport.r[1].fejlecadat[2] = "Felhasználó neve:"; PDFReport.r[1].szelesseg[2] = 37;
                    PDFReport.r[1].fejlecadat[3] = "Sorok"; PDFReport.r[1].szelesseg[3] = 12; PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].fejlecadat[4] = ""; PDFReport.r[1].szelesseg[4] = 8;
                    PDFReport.r[1].fejlecadat[5] = "Összegek"; PDFReport.r[1].szelesseg[5] = 12; PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].fejlecadat[6] = "Oldalszám"; PDFReport.r[1].szelesseg[6] = 8; PDFReport.r[1].igazitas[6] = 2;
                    // Row layout 2 is the document header row filled below. It also spans 100,
                    // with columns of 35, 15 and five times 10.
                    PDFReport.r[2].fontsize = tablazatfontsize;
                    PDFReport.r[2].fontstyle = 2;
                    PDFReport.r[2].oszlopokszama = 7;
                    PDFReport.r[2].balmargo = 0;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].fejlecadat[0] = "Partner neve:"; PDFReport.r[2].szelesseg[0] = 35;
                    PDFReport.r[2].fejlecadat[1] = "Bizonylatszám:"; PDFReport.r[2].szelesseg[1] = 15;
                    PDFReport.r[2].fejlecadat[2] = "Bizottság:"; PDFReport.r[2].szelesseg[2] = 10;
                    PDFReport.r[2].fejlecadat[3] = "Típusa:"; PDFReport.r[2].szelesseg[3] = 10;
                    PDFReport.r[2].fejlecadat[4] = "Fizetési mód:"; PDFReport.r[2].szelesseg[4] = 10;
                    PDFReport.r[2].fejlecadat[5] = "Bizonylatdátum:"; PDFReport.r[2].szelesseg[5] = 10;
                    PDFReport.r[2].fejlecadat[6] = "Bevétel dátuma:"; PDFReport.r[2].szelesseg[6] = 10;
                    //Fejlec táblázat adatainak feltöltése
                    PDFReport.r[3].fontsize = tablazatfontsize;
                    // Row layout 3 is a single full-width column.
                    PDFReport.r[3].fontstyle = 0;
                    PDFReport.r[3].oszlopokszama = 1;
                    PDFReport.r[3].balmargo = 0;
                    PDFReport.r[3].tablaszelesseg = 100;
                    PDFReport.r[3].fejlecadat[0] = ""; PDFReport.r[3].szelesseg[0] = 100;
                }
                tbizadat bizadat = new tbizadat();
                bool b1 = true;
                // Loads the document selected by branch, year, type and number into bizadat.
                Bizonylatkiolvas(null, ref bizadat, parx.fiok, (short)parx.ev, parx.biztipid, parx.bszam, true, false);
                // Returns false before anything is drawn when the document type's copy count is
                // not positive.
                if (!(bizadat.biztip.bs.peldany > 0)) return false;
                // The partner name is nev1, followed by a space and nev2 only when nev2 is not
                // blank.
                PDFReport.r[2].adat[0] = bizadat.partner.nev1 + ((!string.IsNullOrWhiteSpace(bizadat.partner.nev2)) ? " " + bizadat.partner.nev2 : string.Empty);
                PDFReport.r[2].adat[1] = bizadat.fejlec.bszamstr;
                PDFReport.r[2].adat[2] = bizadat.biztip.bt.nev;
                PDFReport.r[2].adat[3] = bizadat.fizmod.fz.fiznev;
                PDFReport.r[2].adat[4] = bizadat.fejlec.bizkelt.ToString("yyyy-MM-dd");
                PDFReport.r[2].adat[5] = bizadat.fejlec.teljdat.ToString("yyyy-MM-dd");
                PDFReport.r[2].adat[6] = bizadat.fejlec.fizhat.ToString("yyyy-MM-dd");
                // Draws the filled header row, then a full-width rule and a 15-unit line feed
                // before the items.
                PDFReport.TablazatSorRajzol(2, true);
                PDFReport.Vonalrajzol(0, 100);
                PDFReport.Soremeles(15);
                ObservableCollection<tteteladat> observable = new ObservableCollection<tteteladat>(bizadat.tetelek);
                // jx is the item count and jxx the running index used for the progress percentage.
                int jx = observable.Count(), jxx = 0;
                ProgressDialogResult progressResult = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow,
                "kurzusok betöltése", (bw, e) =>//végrehajtandó függvény kezdete
                {
                    try
                    {
                        if (par.output == 0)
                        {
                            foreach (tteteladat t in observable)
                            {
                                // A cancel request sets bbreak, which makes the method return
                                // false.
                                if (bw.CancellationPending == true) { bbreak = true; return; }
                                // The percentage is computed before the increment, so 4 items
                                // report 0, 25, 50 and 75. An empty item list never enters the
                                // loop, so a jx of 0 is never divided by.
                                bw.ReportProgress((jxx++ * 100) / jx, t.nev);
                            }
                        }
                    }
                    catch
                    {
                        // Any error inside the worker also marks the run as broken.
                        bbreak = true;
                    }
                }//végrehajtandó függvény vége
                , new ProgressDialogSettings(true, true, false));
                if (parx.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    // A non-zero branch adds the centered text Fiók.
                    if (parx.fiok != 0) PDFReport.LapkozepereszovegRajzol("Fiók");
                    PDFReport.Veglegesit();
                    // The report is finalized and flagged for saving before pdfSave is called with
                    // a one-byte buffer passed by reference.
                    PDFReport.kellsave = true;
                    byte[] fd = new byte[1];
                    PDFReport.pdfSave(ref fd);
                }
                // result stays true on this path, so the outcome depends on the cancel or error
                // flag set by the worker.
                return result && !bbreak;
            }
            catch
            {
                // Any exception, including one from reading the document or building the report,
                // yields false.
                return false;
            }
        }

    }
}
