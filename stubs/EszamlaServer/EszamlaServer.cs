// Local stand-in for the e-számla SOAP services (AuthenticationService, CompanyService,
// AdministrationService, InvoiceService; namespace http://www.e-szamla.hu/e-szamla/1.0) on
// 127.0.0.1. startSession checks the user against the server's own accounts and issues a session
// id that every later call must carry; registerCustomer adds a company and its account, which
// searchCompany and getCompanyData then find; uploadInvoice stores the invoice for a known partner.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StandIn
{
    public class EszamlaServer : SoapServer
    {
        static readonly XNamespace E = "http://www.e-szamla.hu/e-szamla/1.0";
        // The company fields in the order getCompanyDataResponse carries them.
        static readonly string[] CompanyFields = { "tax-number", "name", "short_name", "email", "phone", "fax", "account_number", "street",
            "street_type", "number", "building", "staircase", "floor", "door", "postal_code", "city", "country" };

        private readonly Dictionary<string, string> users = new Dictionary<string, string>();
        private readonly HashSet<string> sessions = new HashSet<string>();
        private readonly Dictionary<string, Dictionary<string, string>> companies = new Dictionary<string, Dictionary<string, string>>();
        private readonly List<XElement> invoices = new List<XElement>();

        public void AddUser(string username, string password)
        {
            lock (users) users[username] = password;
        }

        protected override XElement Answer(string action, XElement body)
        {
            lock (users)
            {
                Func<string, string> arg = n => (string)body.Element(E + n) ?? "";
                if (action == "AuthenticationService#startSession")
                {
                    string password;
                    if (!users.TryGetValue(arg("username"), out password) || password != arg("password"))
                        throw new SoapFault("Invalid username or password");
                    string sid = Guid.NewGuid().ToString("N");
                    sessions.Add(sid);
                    return new XElement(E + "startSessionResponse", new XElement(E + "sessionid", sid));
                }
                if (!sessions.Contains(arg("sessionid")))
                    throw new SoapFault("Invalid session");
                switch (action)
                {
                    case "AuthenticationService#endSession":
                        sessions.Remove(arg("sessionid"));
                        return new XElement(E + "endSessionResponse");
                    case "AdministrationService#registerCustomer":
                        // The new account's username is the company id: the program keeps it as the
                        // partner's e-invoice id and uploads invoices to it.
                        string id = (companies.Count + 1).ToString(), username = id, newpassword = Guid.NewGuid().ToString("N").Substring(0, 10);
                        companies[id] = CompanyFields.ToDictionary(f => f, f => arg(f));
                        users[username] = newpassword;
                        return new XElement(E + "registerCustomerResponse", new XElement(E + "username", username), new XElement(E + "password", newpassword));
                    case "CompanyService#searchCompany":
                        var found = companies.Where(c => (arg("email") == "" || c.Value["email"] == arg("email"))
                            && (arg("name") == "" || c.Value["name"].IndexOf(arg("name"), StringComparison.OrdinalIgnoreCase) >= 0)
                            && (arg("tax-number") == "" || c.Value["tax-number"] == arg("tax-number")));
                        return new XElement(E + "searchCompanyResponse", found.Select(c => new XElement(E + "id", c.Key)));
                    case "CompanyService#getCompanyData":
                        Dictionary<string, string> company;
                        if (!companies.TryGetValue(arg("id"), out company))
                            throw new SoapFault("Unknown company: " + arg("id"));
                        return new XElement(E + "getCompanyDataResponse", CompanyFields.Select(f => new XElement(E + f, company[f])));
                    case "InvoiceService#uploadInvoice":
                        if (!companies.ContainsKey(arg("partner")))
                            throw new SoapFault("Unknown partner: " + arg("partner"));
                        invoices.Add(body);
                        return new XElement(E + "uploadInvoiceResponse");
                }
                throw new SoapFault("Unknown operation: " + action);
            }
        }
    }
}
