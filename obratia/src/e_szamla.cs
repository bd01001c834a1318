/*
 * Wraps four SOAP service clients for a remote invoicing system (administration, authentication,
 * company and invoice) and points each at a base URL from the app settings plus a per-service WSDL
 * suffix. Callers set username and password, call SessionStart, and the stored session id then
 * goes to every company lookup, registration and invoice upload, until EndSession closes it. The
 * bool-returning operations catch every exception, keep its message in LastErrorMessage and return
 * false instead of throwing. EszamlaPartnerKeres runs a company search and loads each hit through
 * Egypartneradatkiolvas.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace obratia
{
    public class e_szamla
    {
        /// <summary>
        /// The constructor overwrites this literal with the app setting named after the field, and
        /// the suffixes below are appended with no separator, so the setting must end in a slash.
        /// </summary>
        private string defURL;
        private string defWSDL_AuthenticationService;
        private string defWSDL_InvoiceService;
        private string defWSDL_CompanyService;
        private string defWSDL_AdministrationService;

        /// <summary>
        /// Built with parameterless constructors, so binding settings come from the client config;
        /// only their addresses are replaced in the constructor.
        /// </summary>
        private obratia.e_szamla_AdministrationService.AdministrationServiceClient adminservice;
        private obratia.e_szamla_AuthenticationService.AuthenticationServiceClient authservice;
        private obratia.e_szamla_CompanyService.CompanyServiceClient compservice;
        private obratia.e_szamla_InvoiceService.InvoiceServiceClient invservice;




        /// <summary>
        /// rendszerhez létrehozott sessionazonosító
        /// </summary>
        private string Sessionid { get; set; }

        /// <summary>
        /// Written only in catch blocks and never cleared on success, so it can still hold the
        /// message of an earlier failure.
        /// </summary>
        public string LastErrorMessage { get; set; }
        
        /// <summary>
        /// Set to empty by the constructor; both must be assigned before SessionStart, which sends
        /// them to startSession.
        /// </summary>
        public string username { get; set; }
        public string password { get; set; }

        public e_szamla()
        {
            defURL = "https://www.szamlazz.hu/szamla/";
            defWSDL_AuthenticationService = "AuthenticationService?WSDL";
            defWSDL_InvoiceService = "InvoiceService?WSDL";
            defWSDL_CompanyService = "companyservice?WSDL";
            defWSDL_AdministrationService = "administrationservice?WSDL";

            adminservice = new obratia.e_szamla_AdministrationService.AdministrationServiceClient();
            authservice = new obratia.e_szamla_AuthenticationService.AuthenticationServiceClient();
            compservice = new obratia.e_szamla_CompanyService.CompanyServiceClient();
            invservice = new obratia.e_szamla_InvoiceService.InvoiceServiceClient();

            // A missing "defURL" key makes the indexer return null, and ToString then throws, so
            // the object cannot be constructed.
            defURL = System.Configuration.ConfigurationManager.AppSettings[nameof(defURL)].ToString();

            // For example, with a base ending in "/szamla/", the invoice client targets that base
            // followed by "InvoiceService?WSDL".
            adminservice.Endpoint.Address = new System.ServiceModel.EndpointAddress(defURL + defWSDL_AdministrationService);
            authservice.Endpoint.Address = new System.ServiceModel.EndpointAddress(defURL + defWSDL_AuthenticationService);
            compservice.Endpoint.Address = new System.ServiceModel.EndpointAddress(defURL + defWSDL_CompanyService);
            invservice.Endpoint.Address = new System.ServiceModel.EndpointAddress(defURL + defWSDL_InvoiceService);

            // An empty session id means "no session"; EndSession checks for it before calling the
            // service.
            Sessionid = string.Empty;
            username = string.Empty;
            password = string.Empty;

            // ServicePointManager is process-wide, so this forces TLS 1.2 for every later
            // connection in the process, not just these clients.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Session indítás
        /// </summary>
        /// <returns>True, ha elfogadta</returns>
        public bool SessionStart()
        {
            try
            {
                // If startSession throws, Sessionid keeps its previous value and the method
                // returns false.
                Sessionid = authservice.startSession(username, password, "", torzsadatok.PRGNEV, torzsadatok.PRGVER);
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                return false;
            }
        }

        public void EndSession()
        {
            // Unlike the other operations this does not catch exceptions, and it leaves Sessionid
            // set, so a second call sends the same id again.
            if (!string.IsNullOrEmpty(Sessionid)) authservice.endSession(Sessionid);
        }

        /// <summary>
        /// Results are appended to adatok, which must already exist; the list is never cleared, and
        /// entries added before a failure stay in it.
        /// </summary>
        public bool EszamlaPartnerKeres(string emailcim, string nev, string adoszam, ref List<TCompanyData> adatok)
        {
            
            //eMail   - emailcim
            //Vevő neve vagy neve egy részlete   -  nev
            //Vevő adószáma   -  adoszam

            try
            {
                // A null result counts as no match, so the method returns true and leaves adatok
                // unchanged; each id costs one more getCompanyData call.
                string[] ids = compservice.searchCompany(Sessionid, emailcim, nev, adoszam, "");
                if (ids != null) foreach (var id in ids)
                    {
                        // A new instance for each id is required, because Egypartneradatkiolvas
                        // writes into the object it is given, not into a copy.
                        TCompanyData dat = new TCompanyData();
                        // The first failed lookup ends the loop and returns false; its message is
                        // already in LastErrorMessage.
                        if (Egypartneradatkiolvas(id,ref dat))
                            adatok.Add(dat);
                        else
                            return false;

                    }
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                return false;
            }
            

        }

        /// <summary>
        /// Egy partnert keres
        /// </summary>
        /// <param name="pid">partnerazonosító</param>
        /// <param name="adat">a kapott adatbesoroló</param>
        /// <returns></returns>
        public bool Egypartneradatkiolvas(string pid, ref TCompanyData adat)
        {
            try
            {
                // The return value is the tax number; the other fields are filled through out
                // parameters, so adat must be a non-null instance.
                adat.tax_number = compservice.getCompanyData(Sessionid, pid,
                out adat.name,
                out adat.short_name,
                out adat.email,
                out adat.phone,
                out adat.fax,
                out adat.account_number,
                out adat.street,
                out adat.street_type,
                out adat.number,
                out adat.building,
                out adat.staircase,
                out adat.floor,
                out adat.door,
                out adat.postal_code,
                out adat.city,
                out adat.country);
                // The id and Adatok_osszevon come only after every out field is filled, so that
                // call sees the complete record.
                adat.id = pid;
                adat.Adatok_osszevon();
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                return false;
            }


        }

        /// <summary>
        /// Partner regisztráció
        /// </summary>
        /// <param name="name"></param>
        /// <param name="email"></param>
        /// <param name="tax_number"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool EgyPartnerRegisztral(string name, string email, string tax_number, ref string username)
        {
            try
            {
                // tmp is passed by ref to registerCustomer, and whatever it holds afterwards is
                // dropped.
                string tmp = string.Empty;

                // The username parameter hides the class property, so the result goes back to the
                // caller through ref, and the property keeps its value.
                username = adminservice.registerCustomer(Sessionid, name, email, tax_number, ref tmp, connectdata.global_siteazonosito, 1, "");

                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                return false;
            }


        }


        public bool EgySzamlaPost(string fname, string pid, string email)
        {


            try
            {
                //0 - PDF - a lekérdezés eredménye a számla PDF állomány
                //1 - XML - válasz XML számla állomány, mely XMLValasz és a base64 formában tartalmazza a PDF Számlát
                // lekérdezés eredménye szöveg állomány válasz XMLSzamlaValasz állomány. 

                byte[] invpdf = obratiacommon.strproc.ReadByteArrayFromFile(fname);
                // The XML path is fname with its extension swapped, e.g. "szamla1.pdf" becomes
                // "szamla1.xml"; if fname has no extension, Replace gets an empty string and
                // throws, so the method returns false.
                byte[] invxml = obratiacommon.strproc.ReadByteArrayFromFile(fname.Replace(System.IO.Path.GetExtension(fname), ".xml"));
  

                // ugyanaz az e-szamlazzal 
                invservice.uploadInvoice(Sessionid, pid, invpdf, invxml, 1, 1, 0, 1, "", email, null, "", null, "", null, "", null, 0);





                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                return false;
            }


        }

    }
}
