/*
 * Sends a stored document to the NAV online invoice service and keeps a transaction record of each
 * attempt. It also holds small data helpers for NAV unit codes, VTSZ check logs, product groups
 * and a year picker. Navonlinepost drives the send: it saves a navtranzakcio row, builds the XML,
 * writes a copy to disk, gets a token, posts the base64 text and records the outcome in status and
 * log rows, with Sztornoe choosing the flag passed to the post. Helpers that open their own
 * webkalmarEntities from ConnString dispose it on return, while Getallknevdistinct,
 * Kegysegnavegysegmodiall, GetAllCikkcsoport and Minmaxevcomboba use the shared wkdc context,
 * whose lifetime belongs to the enclosing class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using System.Windows;
using System.Windows.Forms;
using obratiacommon;
using System.Net.Mail;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using navonline;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace obratia

{
    public partial class torzsadatok
    {

        /// <summary>
        /// Returns true whenever no exception escapes, even when the XML build, the token request
        /// or the post fails. Those outcomes are only recorded on the navtranzakcio row, and false
        /// means an exception was caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Navonlinepost(Int16 _ev, Int32 _biztipid, Int32 _bszam)
        {
            try
            {

                // nhiba is passed by ref to CreateNavOnlineXml30. On success it holds the XML text
                // that is written to file, stored and posted; otherwise it holds the error text.
                string nhiba = string.Empty;
                navtranzakcio nt = new navtranzakcio();

                nt.ev = _ev;
                nt.biztipid = _biztipid;
                nt.bszam = _bszam;
                nt.navstatusz = 0;
                // The record is saved with status 0 before any other work, so an attempt is on
                // record even if the XML build fails.
                Navtranzakciomuv(nt, 0);

                if (CreateNavOnlineXml30(_ev, _biztipid, _bszam, ref nhiba))
                {
                    // For example, biztipid 5, bszam 120 and ev 24 give the file 5_120_24.xml in
                    // prgvar.PdfDir.
                    string sfnev = _biztipid.ToString() + "_" + _bszam.ToString() + "_" + _ev.ToString();

                    File.WriteAllText(prgvar.PdfDir + @"\" + sfnev + ".xml", nhiba);

                    nt.navstatusz = 1;
                    nt.navxml = nhiba;
                    Navtranzakciomuv(nt, 2);

                    // The log row takes navid from nt after the earlier Navtranzakciomuv calls, so
                    // it points at the same transaction record.
                    navtranzakcion ntn = new navtranzakcion();
                    ntn.navid = nt.navid;

                    onlineinvoice c = new onlineinvoice();

                    Tavnyomtatasparameter inicompanydetails = GetTavnyomtatasparameter(null);
                    c.baseurl = prgvar.GetNavonlineurl(false);
                    c.username = inicompanydetails.navusernev;
                    c.password = inicompanydetails.navjelszo;
                    c.key = inicompanydetails.navkulcs;
                    c.keyexch = inicompanydetails.navcskulcs;
                    string xcegadatxml = GetCegadatxml();
                    // Only the first eight characters of the adoszam parameter from the company
                    // XML are sent, so a value of 12345678-1-23 gives 12345678.
                    c.taxnumber = strproc.FindStringParam(xcegadatxml, "adoszam", "").SafeSubstring(0, 8);
                    c.softwareId = prgvar.NavsoftwareId; ;
                    c.softwareName = prgvar.NavsoftwareName;
                    c.softwareDevContact = prgvar.NavsoftwareDevContact;
                    c.softwareDevName = prgvar.NavsoftwareDevName;
                    c.softwareMainVersion = prgvar.prgver;
                    c.softwareOperation = prgvar.NavsoftwareOperation;

                    // Both a true result from GetToken and a non-blank token are required;
                    // otherwise status 1 is stored together with the token error text and
                    // LastError.
                    if (c.GetToken() && !string.IsNullOrWhiteSpace(c.token))
                    {

                        // The XML text is base64-encoded before posting, and the value from
                        // Sztornoe is passed alongside it.
                        string nhibanavon = navonline.onlineinvoice.Base64Encode(nhiba);
                        short ssz = Sztornoe(wkdc, _ev, _biztipid, _bszam);

                        if (c.PostInvoice(nhibanavon, ssz) && c.InvResponse != null)
                        {
                            // Status 3 with the returned transactionId is stored after a
                            // successful post. The request and response are then kept as a log row
                            // with request type 0.
                            nt.navstatusz = 3;
                            nt.navtranid = c.InvResponse.transactionId;
                            Navtranzakciomuv(nt, 3);

                            ntn.navnaploreq = c.request;
                            ntn.navnaploresp = c.response;
                            ntn.navnaploido = DateTime.Now;
                            ntn.navnaploreqtype = 0;
                            Navtranzakcionaploadd(ntn);
                        }
                        else
                        {
                            // When a structured ErrorResponse is present, status 2 is stored and
                            // its funcCode, errorCode and message go into the log. Without one,
                            // status 1 is stored with LastError, and no log row is written.
                            if (c.ErrorResponse != null)
                            {
                                nt.navstatusz = 2;
                                nhiba = c.ErrorResponse.result.funcCode + ": " + c.ErrorResponse.result.message;
                                // navexception grows in blocks of a timestamp, a newline and a
                                // message. When it is null it starts with the first block;
                                // otherwise a newline and the new block are appended.
                                nt.navexception = nt.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + nhiba : nt.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + nhiba; ;
                                Navtranzakciomuv(nt, 1);

                                ntn.navnaploreq = c.request;
                                ntn.navnaploresp = c.response;
                                ntn.naverrorcode = c.ErrorResponse.result.errorCode;
                                ntn.navfunccode = c.ErrorResponse.result.funcCode;
                                ntn.navmessage = c.ErrorResponse.result.message;
                                ntn.navnaploido = DateTime.Now;
                                ntn.navnaploreqtype = 0;
                                Navtranzakcionaploadd(ntn);
                            }
                            else
                            {
                                nt.navstatusz = 1;
                                nhiba = c.LastError;
                                nt.navexception = nt.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + nhiba : nt.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + nhiba; ;
                                Navtranzakciomuv(nt, 1);
                            }

                        }

                    }
                    else
                    {
                        nt.navstatusz = 1;
                        nhiba = "Hiba token kérésnél!!!" + System.Environment.NewLine + c.LastError;
                        nt.navexception = nt.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + nhiba : nt.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + nhiba; ;
                        Navtranzakciomuv(nt, 1);

                    }
                }
                else
                {
                    // A failed XML build keeps status 0 and stores the error text that
                    // CreateNavOnlineXml30 left in nhiba.
                    nt.navstatusz = 0;
                    nt.navexception = nt.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + nhiba : nt.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + nhiba; ;
                    Navtranzakciomuv(nt, 1);

                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 for a document type whose besorolas is not Helyesbito. For Helyesbito types it
        /// returns 2 when StornoBizonylatE gives 1, and 1 otherwise. The biztip lookup expects a
        /// row for biztipid to exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short Sztornoe(webkalmarEntities wkdc, short ev, Int32 biztipid, Int32 bszam)
        {
            short ss = 0;
            biztip bt = wkdc.biztip.FirstOrDefault(r => r.biztipid == biztipid);
            if (bt.besorolas == bizbesorol.Helyesbito)
            {
                //storno

                if (Convert.ToInt16(wkdc.StornoBizonylatE(Convert.ToInt16(ev), Convert.ToInt32(biztipid), Convert.ToInt32(bszam))) == 1)
                    ss = 2;

                else ss = 1;

            }

            return ss;
        }





        /// <summary>
        /// Returns true when any navtranzakcio row has a status other than 5 or 7. A fresh context
        /// is opened and disposed for this single query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool keresnavonline()
        {
            bool nw = false;
            using (var wkdc = new webkalmarEntities(ConnString))
            {
                navtranzakcio nt = wkdc.navtranzakcio.FirstOrDefault(r => r.navstatusz != 5 && r.navstatusz != 7);
                if (nt != null)
                {
                    nw = true;
                }
            }




            return nw;



        }

        /// <summary>
        /// Reads Release from the 32-bit registry view under the NDP v4 Full key and returns
        /// nothing. It shows the same message when the key or the value is missing, or when the
        /// value is below 394254.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Get45PlusFromRegistry()
        {
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                string hiba = "A FW telepítés verziója alacsonyabb a 4.5-ös verziónál vagy nem lehetett a registryből lekérdezni!";
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    if ((int)ndpKey.GetValue("Release") < 394254)
                        System.Windows.MessageBox.Show(hiba);


                }
                else
                {
                    System.Windows.MessageBox.Show(hiba);
                }
            }
        }

        // Checking the version using >= enables forward compatibility.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CheckFor45PlusVersion(int releaseKey)
        {
            // Thresholds are tested from the highest down and the first match wins, so 394802
            // returns "4.6.2 or later" while 394801 falls through to "4.6.1 or later".
            if (releaseKey >= 461808)
                return "4.7.2 or later";
            else if (releaseKey >= 461308)
                return "4.7.1 or later";
            else if (releaseKey >= 460798)
                return "4.7 or later";
            else if (releaseKey >= 394802)
                return "4.6.2 or later";
            else if (releaseKey >= 394254)
                return "4.6.1 or later";
            else if (releaseKey >= 393295)
                return "4.6 or later";
            else if (releaseKey >= 379893)
                return "4.5.2 or later";
            else if (releaseKey >= 378675)
                return "4.5.1 or later";
            else if (releaseKey >= 378389)
                return "4.5 or later";
            // This line should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            return "No 4.5 or later version detected";
        }


        /// <summary>
        /// Every navegyseg row, ordered by navnev, is read into the list before the context is
        /// disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<navegyseg> GetallNavegyseg()
        {
            List<navegyseg> _aktuell = new List<navegyseg>();
            using (var wkdc = new webkalmarEntities(ConnString))
            {
                _aktuell = wkdc.navegyseg.OrderBy(r => r.navnev).ToList();
            }
            return _aktuell;
        }

        /// <summary>
        /// Builds one display item per unit in navnev order, showing the name with the code in
        /// parentheses. For example, navnev X and navkod Y give "X (Y)".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<navegysegdispl> GetallNavegysegDisplay()
        {
            List<navegysegdispl> _aktuell = new List<navegysegdispl>();
            using (var wkdc = new webkalmarEntities(ConnString))
            {
                foreach (navegyseg ns in wkdc.navegyseg.OrderBy(r => r.navnev))
                {
                    _aktuell.Add(new navegysegdispl { displ = ns.navnev + " (" + ns.navkod + ")", navkod = ns.navkod, navnev = ns.navnev });
                }

            }

            return _aktuell;

        }

        /// <summary>
        /// muv selects the action on the row keyed by ev, biztipid and bszam. 0 inserts adat or
        /// copies reqdate and naplo onto an existing row, 1 updates an existing row only, and 2
        /// deletes it. Any other value changes nothing and still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Vtszcheckmuv(vtszchecknaplo adat, short muv)
        {
            try
            {
                using (var wkdc = new webkalmarEntities(ConnString))
                {
                    if (muv == 0)
                    {
                        vtszchecknaplo nv = wkdc.vtszchecknaplo.FirstOrDefault(r => r.ev == adat.ev && r.biztipid == adat.biztipid && r.bszam == adat.bszam);
                        if (nv == null)
                        {
                            wkdc.vtszchecknaplo.Add(adat);
                            wkdc.SaveChanges();
                        }
                        else
                        { 
                            nv.reqdate = adat.reqdate;
                            nv.naplo = adat.naplo;
                            wkdc.Entry(nv).State = EntityState.Modified;
                            wkdc.SaveChanges();
                        }


                    }

                    
                    if (muv == 1)
                    {
                        // If no row matches, nv is null and the access throws; the catch turns
                        // that into a false result.
                        vtszchecknaplo nv = wkdc.vtszchecknaplo.FirstOrDefault(r => r.ev == adat.ev && r.biztipid == adat.biztipid && r.bszam == adat.bszam);
                        nv.reqdate = adat.reqdate;
                        nv.naplo = adat.naplo;
                        wkdc.Entry(nv).State = EntityState.Modified;
                        wkdc.SaveChanges();
                    }

                    if (muv == 2)
                    {
                        vtszchecknaplo nv = wkdc.vtszchecknaplo.FirstOrDefault(r => r.ev == adat.ev && r.biztipid == adat.biztipid && r.bszam == adat.bszam);
                        wkdc.Entry(nv).State = EntityState.Deleted;
                        wkdc.SaveChanges();
                    }

                }





                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }








        /// <summary>The distinct unit names (knev) of the stock units, in order.</summary>
        public List<string> Getallknevdistinct()
        {
            // Nulls are dropped before Distinct and sorting, and the query runs on the shared wkdc
            // context.
            return wkdc.kegyseg.Select(k => k.knev).Where(k => k != null).Distinct().OrderBy(k => k).ToList();
        }

        /// <summary>Sets the NAV unit code of every stock unit of the given name.</summary>
        public bool Kegysegnavegysegmodiall(string knev, string navkod)
        {
            // ToList reads all matching units before any is changed, and a single SaveChanges
            // writes them together. If none match, nothing is written. There is no catch, so
            // errors propagate; otherwise the method returns true.
            foreach (var k in wkdc.kegyseg.Where(x => x.knev == knev).ToList())
                k.navkod = navkod;
            wkdc.SaveChanges();
            return true;
        }

        /// <summary>The product group types, by name.</summary>
        public List<tcsoptip> GetAllCikkcsoport()
        {
            // Reads from the shared wkdc context, ordered by tcsnev.
            return wkdc.tcsoptip.OrderBy(x => x.tcsnev).ToList();
        }

        /// <summary>Fills the combo box with the years, as text, from the first to the last stored document.</summary>
        public void Minmaxevcomboba(System.Windows.Controls.ComboBox cbev)
        {
            // Items are cleared first, so with no arcpenz rows the box is left empty and nothing
            // is selected.
            cbev.Items.Clear();
            // evek is a query, so Any, Min and Max each query the store. Every year from the
            // lowest to the highest is added, including years without rows, so a span of three
            // years adds four items. The last item, the highest year, is then selected.
            var evek = wkdc.arcpenz.Select(a => a.ev);
            if (!evek.Any()) return;
            for (int ev = evek.Min(); ev <= evek.Max(); ev++)
                cbev.Items.Add(ev.ToString());
            cbev.SelectedIndex = cbev.Items.Count - 1;
        }
    }


}
