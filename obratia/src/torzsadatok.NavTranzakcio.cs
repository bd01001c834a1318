/*
 * Stores invoice-reporting records (navtranzakcio) and their request/response log rows
 * (navtranzakcion) through Entity Framework, and talks to the online invoice service through
 * navonline.onlineinvoice. Each method opens its own webkalmarEntities context from ConnString,
 * except the log overload that reuses the caller's context, and each public method turns any
 * exception into a false return. A record's navstatusz moves forward in steps:
 * Navonlineszamlakuldujra builds the XML (0 to 1), then checks and uploads it (to 3, or to 2 on a
 * failed upload), and Navonlineszamlastatuszlekerdez polls a sent record with its stored
 * transaction id until it reaches 5 or 6. The check, resend and status query methods configure the
 * service client the same way, from the stored remote-printing parameters, the company data XML
 * and the program's software fields.
 */
using System;
using System.Linq;
using obratiacommon;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Threading;

namespace obratia
{
    public partial class torzsadatok {

        /// <summary>
        /// Applies one operation, chosen by muv, to a navtranzakcio row and returns true unless an
        /// exception is thrown; a muv outside 0 to 3 changes nothing and still returns true. For 1
        /// to 3 the stored row is looked up by adat.navid and only selected fields are copied from
        /// adat, so adat carries the new values and is not itself the entity that gets saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Navtranzakciomuv(navtranzakcio adat, Int16 muv)
        {
            try
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnString))
                {
                    // muv : 0 = rögzités , 1 = számla sztornó, 2 = számla státusz lekérés, 3 = érvénytelen tranid
                    if (muv == 0)
                    {
                        // Insert stamps navkeresido with the local clock, overwriting whatever the
                        // caller put there.
                        adat.navkeresido = DateTime.Now;
                        ent.navtranzakcio.Add(adat);
                        ent.SaveChanges();
                    }
                    if (muv==1)
                    {   
                        // If no row has this navid, adat2 is null, the next line throws, and the
                        // catch turns that into false without saving anything.
                        navtranzakcio adat2 = ent.navtranzakcio.FirstOrDefault(x => x.navid == adat.navid);
                        // Sztornó update copies only status and exception text; navxml, navtranid
                        // and navkeresido keep their stored values.
                        adat2.navstatusz = adat.navstatusz;                        
                        adat2.navexception = adat.navexception;
                        // Setting the state to Modified marks every property of the tracked entity
                        // as changed, so the UPDATE writes all columns, not only the two copied
                        // ones.
                        ent.Entry(adat2).State = System.Data.Entity.EntityState.Modified;
                        ent.SaveChanges();
                    }
                    if (muv==2)
                    {
                        // Status lookup update takes status and XML from adat and refreshes
                        // navkeresido to now.
                        navtranzakcio adat2 = ent.navtranzakcio.FirstOrDefault(x => x.navid == adat.navid);
                        adat2.navstatusz = adat.navstatusz;
                        adat2.navxml = adat.navxml;
                        adat2.navkeresido = DateTime.Now;
                        ent.Entry(adat2).State = System.Data.Entity.EntityState.Modified;
                        ent.SaveChanges();
                    }
                    if (muv==3)
                    {
                        // Invalid-tranid update replaces the stored transaction id with
                        // adat.navtranid and refreshes navkeresido, leaving navxml and
                        // navexception as stored.
                        navtranzakcio adat2 = ent.navtranzakcio.FirstOrDefault(x => x.navid == adat.navid);
                        adat2.navstatusz = adat.navstatusz;
                        adat2.navtranid = adat.navtranid;
                        adat2.navkeresido = DateTime.Now;
                        ent.Entry(adat2).State = System.Data.Entity.EntityState.Modified;
                        ent.SaveChanges();
                    }
                }
                return true;
            }
            catch (Exception ex) {
                // Any failure, from a missing row to a database error, is reported only as false;
                // the exception itself is discarded.
                return false;
            }
        }


        /// <summary>
        /// Appends one log row through a fresh context of its own, so the row is committed
        /// independently of any context the caller holds open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Navtranzakcionaploadd(navtranzakcion adat)
        {
            try
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnString))
                {                   
                    ent.navtranzakcion.Add(adat);
                    ent.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the log row through the caller's context; SaveChanges here also flushes any other
        /// pending changes tracked by that context, and the caller keeps ownership and disposal of
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Navtranzakcionaploadd(navtranzakcion adat,webkalmarEntities ent)
        {
            try
            {                
                ent.navtranzakcion.Add(adat);
                ent.SaveChanges();
                return true;                
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        /// <summary>
        /// Asks the service whether an invoice is already registered, passing bsz, bound and asz
        /// straight to CheckInv, and returns the service's invoiceCheckResult. The context is
        /// opened only to read credentials and company data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Navonlineszamlacheck(string bsz,string bound,string asz)
        {
            Boolean eredmeny = true;
            try
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnString))
                {               
                    string xml = string.Empty;                  
                    navonline.onlineinvoice szamla = new navonline.onlineinvoice();
                    // Credentials, signing key and exchange key come from the stored parameter
                    // row; if GetTavnyomtatasparameter returns null, the property reads throw and
                    // the method returns false.
                    Tavnyomtatasparameter c = GetTavnyomtatasparameter(ent);
                    szamla.baseurl = prgvar.GetNavonlineurl(false);
                    szamla.username = c.navusernev;
                    szamla.password = c.navjelszo;
                    szamla.key = c.navkulcs;
                    szamla.keyexch = c.navcskulcs;
                    string cegadatxml = GetCegadatxml(ent);
                    // Only the first 8 characters of the company tax number (adoszam) are sent as
                    // the tax number.
                    szamla.taxnumber = strproc.FindStringParam(cegadatxml, "adoszam", "").SafeSubstring(0,8);
                    szamla.softwareId = prgvar.NavsoftwareId;
                    szamla.softwareName = prgvar.NavsoftwareName;
                    szamla.softwareDevContact = prgvar.NavsoftwareDevContact;
                    szamla.softwareDevName = prgvar.NavsoftwareDevName;
                    szamla.softwareMainVersion = prgvar.prgver;
                    szamla.softwareOperation = prgvar.NavsoftwareOperation;

                    // If the check call itself fails, eredmeny is set to false, so the caller
                    // does not treat the invoice as already registered. Any exception also
                    // returns false.
                    if (szamla.CheckInv(bsz, bound, asz))
                    {
                        eredmeny = szamla.checkdata.invoiceCheckResult;
                    }
                    else
                    {
                        eredmeny = false;
                    }
                }
                return eredmeny;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Moves one record, looked up by trid, as far forward as a single call allows: build the
        /// XML if missing, then check registration and either upload or pick up the existing
        /// transaction id. It returns true whenever no exception escapes, even if the upload
        /// failed, so callers must read navstatusz to learn the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Navonlineszamlakuldujra(int trid)
        {           
            Boolean eredmeny = true;
            try
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnString))
                {
                    string xml = string.Empty;
                    // A trid with no record leaves truj null and the status test below throws,
                    // which ends in false.
                    navtranzakcio truj = ent.navtranzakcio.FirstOrDefault(x => x.navid == trid);
                    
                    if (truj.navstatusz==0)
                    {
                        // On a failed XML build nothing is saved, the record stays at 0 and the
                        // block at the next status test is skipped, so the call returns true
                        // having done nothing.
                        if(CreateNavOnlineXml30(truj.ev,truj.biztipid,truj.bszam,ref xml))
                        {
                            truj.navxml = xml;
                            truj.navstatusz = 1;                            
                            ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                            // The record is saved at 1 before the file write, so if writing the
                            // file throws, the next call skips regeneration and sends the stored
                            // XML.
                            ent.SaveChanges();
                            // File name is biztipid_bszam_ev; for example type 3, number 125 and
                            // ev 24 give navxml_3_125_24.xml in the xml subfolder of PdfDir.
                            string nv = truj.biztipid.ToString() + "_" + truj.bszam.ToString() + "_" + truj.ev.ToString();
                            System.IO.File.WriteAllText(prgvar.PdfDir + @"xml\navxml_"+ nv + @".xml" ,xml);
                        }
                    }

                    // This test runs after the block above, so a record just moved from 0 to 1 is
                    // sent in the same call; a record at 2 had a failed upload and is retried.
                    if (truj.navstatusz == 1 || truj.navstatusz == 2)
                    {
                        // The invoice number p.bszamstr comes from the arcpenz row with the same
                        // year, type and number; if none exists, p is null and the method returns
                        // false.
                        arcpenz p = ent.arcpenz.FirstOrDefault(x => x.ev == truj.ev && x.biztipid == truj.biztipid && x.bszam == truj.bszam);
                        xml = truj.navxml;
                        navonline.onlineinvoice szamla = new navonline.onlineinvoice();
                        Tavnyomtatasparameter c = GetTavnyomtatasparameter(ent);
                        szamla.baseurl = prgvar.GetNavonlineurl(false);
                        szamla.username = c.navusernev;
                        szamla.password = c.navjelszo;
                        szamla.key = c.navkulcs;
                        szamla.keyexch = c.navcskulcs;
                        string cegadatxml = GetCegadatxml(ent);
                        szamla.taxnumber = strproc.FindStringParam(cegadatxml, "adoszam", "").SafeSubstring(0, 8);
                        szamla.softwareId = prgvar.NavsoftwareId;
                        szamla.softwareName = prgvar.NavsoftwareName;
                        szamla.softwareDevContact = prgvar.NavsoftwareDevContact;
                        szamla.softwareDevName = prgvar.NavsoftwareDevName;
                        szamla.softwareMainVersion = prgvar.prgver;
                        szamla.softwareOperation = prgvar.NavsoftwareOperation;

                        // Only the invoice number is passed; the other two check arguments are
                        // left empty.
                        if (szamla.CheckInv(p.bszamstr, "", ""))
                        {
                            Boolean existtest = szamla.checkdata.invoiceCheckResult;
                            // ha nincs még számlaszám ellenőrizzük van e és ha nincs akkor küldjük az adatot
                            if (existtest==false)
                            {
                                // Upload happens only when the service reports the number as not
                                // yet registered, a token is obtained and it is not blank; a
                                // failed or blank token leaves the record unchanged with no
                                // message.
                                if (szamla.GetToken())
                                {
                                    if (!string.IsNullOrWhiteSpace(szamla.token))
                                    {
                                        // The stored XML is Base64-encoded before posting, and
                                        // Sztornoe's Int16 result is passed as the type argument
                                        // of PostInvoice.
                                        string raw = navonline.onlineinvoice.Base64Encode(xml);
                                        Int16 tipus = Sztornoe(ent, truj.ev, truj.biztipid, truj.bszam);

                                        // Success needs both a true return and a parsed
                                        // InvResponse; its transactionId is kept so
                                        // Navonlineszamlastatuszlekerdez can poll it.
                                        if (szamla.PostInvoice(raw, tipus) && szamla.InvResponse != null)
                                        {                                           
                                            truj.navstatusz = 3;
                                            truj.navtranid = szamla.InvResponse.transactionId;                                          
                                            ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                            ent.SaveChanges();
                                            // LOGOLJUK A SIKERES TRANZAKCIÓT
                                            navtranzakcion naplo = new navtranzakcion();
                                            naplo.navid = truj.navid;
                                            naplo.navnaploreq = szamla.request;
                                            naplo.navnaploresp = szamla.response;
                                            naplo.navnaploido = DateTime.Now;
                                            naplo.navnaploreqtype = 1;
                                            // Logged with request type 1 through a separate
                                            // context, after the record itself is already saved.
                                            Navtranzakcionaploadd(naplo);                                           
                                        }
                                        else
                                        {
                                            if (szamla.ErrorResponse!= null)
                                            {                                                
                                                truj.navstatusz = 2;
                                                xml = szamla.ErrorResponse.result.funcCode  + " - " + szamla.ErrorResponse.result.message;
                                                // Appending keeps earlier errors: a null
                                                // navexception becomes "timestamp NL text", and
                                                // existing text "A" becomes "A NL timestamp NL
                                                // text", where NL is Environment.NewLine and text is
                                                // funcCode, " - ", message.
                                                truj.navexception = truj.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + xml : truj.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + xml;
                                                ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                                ent.SaveChanges();
                                                // LOGOLJUK A HIBÁS TRANZAKCIÓT
                                                navtranzakcion naplo = new navtranzakcion();
                                                naplo.navid = truj.navid;
                                                naplo.navnaploreq = szamla.request;
                                                naplo.navnaploresp = szamla.response;
                                                naplo.naverrorcode = szamla.ErrorResponse.result.errorCode;
                                                naplo.navfunccode = szamla.ErrorResponse.result.funcCode;
                                                naplo.navmessage = szamla.ErrorResponse.result.message;                                              
                                                naplo.navnaploido = DateTime.Now;
                                                naplo.navnaploreqtype = 1;
                                                Navtranzakcionaploadd(naplo);
                                            }
                                            else
                                            {
                                                // Without a structured error response, the client's
                                                // LastError text is recorded instead and no log row
                                                // is written.
                                                truj.navstatusz = 2;
                                                xml = szamla.LastError;
                                                truj.navexception = truj.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + xml : truj.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + xml;
                                                ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                                ent.SaveChanges();
                                            }
                                        } 
                                    }
                                }
                            }
                            // van számlaszám esetén
                            else
                            {
                                // Already registered: the invoice data is fetched and its audit
                                // transaction id is stored with status 3, so the record joins
                                // status polling without a second upload. If the fetch fails or
                                // returns no invoice, the record is left as it was.
                                if (szamla.GetInvOutbund(p.bszamstr))
                                {
                                    if (szamla.invoice != null)
                                    {                                        
                                        truj.navstatusz = 3;
                                        truj.navtranid = szamla.invoice.invoiceDataResult.auditData.transactionId;
                                        ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                        ent.SaveChanges();
                                    }
                                }
                            }
                        }
                        //  CheckInv invalid
                        else
                        {
                            // A failed check sets the record back to 1, also from 2, and appends
                            // the fixed access-denied text followed by LastError, so a later call
                            // retries check and upload.
                            truj.navstatusz = 1;
                            xml = "Hozzáférés megtagadva! Napi 239 darab lekérdezés lehetséges számla műveletenként." + Environment.NewLine + szamla.LastError;
                            truj.navexception = truj.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + xml : truj.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + xml;
                            ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                            ent.SaveChanges();                           
                        }
                    }                    
                }
                return eredmeny;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the service's processing status onto the record: VALID gives 5, NEW gives 4 and
        /// INVALID gives 6. Errors are appended to navexception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Navonlineszamlastatuszlekerdez(int trid)
        {
            // Returns true whenever no exception escapes, whatever the service answered; a missing
            // record makes the read of truj.navstatusz throw, which returns false and also skips
            // the pause at the end.
            Boolean eredmeny = true;
            try
            {
                using (webkalmarEntities ent = new webkalmarEntities(ConnString))
                {                    
                    string xml = string.Empty;                    
                    navtranzakcio truj = ent.navtranzakcio.FirstOrDefault(x => x.navid == trid);
                    navonline.onlineinvoice szamla = new navonline.onlineinvoice();
                    Tavnyomtatasparameter c = GetTavnyomtatasparameter(ent);
                    szamla.baseurl = prgvar.GetNavonlineurl(false);
                    szamla.username = c.navusernev;
                    szamla.password = c.navjelszo;
                    szamla.key = c.navkulcs;
                    szamla.keyexch = c.navcskulcs;
                    string cegadatxml = GetCegadatxml(ent);
                    szamla.taxnumber = strproc.FindStringParam(cegadatxml, "adoszam", "").SafeSubstring(0, 8);
                    szamla.softwareId = prgvar.NavsoftwareId;
                    szamla.softwareName = prgvar.NavsoftwareName;
                    szamla.softwareDevContact = prgvar.NavsoftwareDevContact;
                    szamla.softwareDevName = prgvar.NavsoftwareDevName;
                    szamla.softwareMainVersion = prgvar.prgver;
                    szamla.softwareOperation = prgvar.NavsoftwareOperation;
                    // The status before the query is kept so that a save and a log row happen only
                    // when the mapping below changes it.
                    Int16 registatusz = truj.navstatusz;


                    // Only records with a transaction id (3 = sent, 4 = NEW) are queried, until the
                    // invoice is final: 5 (VALID) or 6 (INVALID).
                    if (truj.navstatusz == 3 || truj.navstatusz == 4)
                    {
                        if (szamla.GetStatus(truj.navtranid))
                        {
                            if (szamla.StatusResponse != null)
                            {                                
                                // Any invoiceStatus other than the three mapped strings leaves the
                                // status as it was, so nothing is saved or logged.
                                if (szamla.StatusResponse.processingResults.processingResult.invoiceStatus == "VALID")
                                    truj.navstatusz = 5;
                                if (szamla.StatusResponse.processingResults.processingResult.invoiceStatus == "NEW")
                                    truj.navstatusz = 4;
                                if (szamla.StatusResponse.processingResults.processingResult.invoiceStatus == "INVALID")
                                    truj.navstatusz = 6;
                                // csak akkor fut le, ha változott a státusz
                                if (!(registatusz==truj.navstatusz))
                                {
                                    ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                    ent.SaveChanges();
                                    // LOGOLJUK A SIKERES TRANZAKCIÓT
                                    navtranzakcion naplo = new navtranzakcion();
                                    naplo.navid = truj.navid;
                                    naplo.navnaploreq = szamla.request;
                                    naplo.navnaploresp = szamla.response;                                    
                                    naplo.navnaploido = DateTime.Now;
                                    naplo.navnaploreqtype = 2;
                                    // The log row, request type 2, goes through this method's own
                                    // context, which has just been saved, so it is inserted alone.
                                    Navtranzakcionaploadd(naplo,ent);
                                }
                            }

                            else
                            {
                                if (szamla.ErrorResponse != null)
                                {
                                    // An error response drops the record to 3 even if it was 4,
                                    // keeping it eligible for the next poll.
                                    truj.navstatusz = 3;
                                    xml = szamla.ErrorResponse.result.funcCode + " - " + szamla.ErrorResponse.result.message;
                                    truj.navexception = truj.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + xml : truj.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + xml;
                                    ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                    ent.SaveChanges();
                                    // LOGOLJUK A HIBÁS TRANZAKCIÓT
                                    navtranzakcion naplo = new navtranzakcion();
                                    naplo.navid = truj.navid;
                                    naplo.navnaploreq = szamla.request;
                                    naplo.navnaploresp = szamla.response;
                                    naplo.naverrorcode = szamla.ErrorResponse.result.errorCode;
                                    naplo.navfunccode = szamla.ErrorResponse.result.funcCode;
                                    naplo.navmessage = szamla.ErrorResponse.result.message;
                                    naplo.navnaploido = DateTime.Now;
                                    naplo.navnaploreqtype = 2;
                                    Navtranzakcionaploadd(naplo, ent);
                                }
                                else
                                {
                                    // Same fallback as in the upload path: LastError is appended
                                    // and no log row is written.
                                    truj.navstatusz = 3;
                                    xml = szamla.LastError;
                                    truj.navexception = truj.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + xml : truj.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + xml;
                                    ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                                    ent.SaveChanges();                                   
                                }
                            }                                                                                                              
                        }
                        else
                        {
                            // When GetStatus itself fails, the status is left unchanged and only
                            // the access-denied text with LastError is appended.
                            xml = "Hozzáférés megtagadva! Napi 239 darab lekérdezés lehetséges számla műveletenként." + Environment.NewLine + szamla.LastError;
                            truj.navexception = truj.navexception == null ? DateTime.Now.ToString() + Environment.NewLine + xml : truj.navexception + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + xml;
                            ent.Entry(truj).State = System.Data.Entity.EntityState.Modified;
                            ent.SaveChanges();
                        }
                    }
                }
                // A one-second pause follows every call that gets this far, including ones where
                // the record was not in a pollable status; a caller looping over many records
                // spends at least a second per record.
                Thread.Sleep(1000);
                return eredmeny;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
