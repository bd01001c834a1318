// Local stand-in for the remote-printing / web store SOAP service (Itavnyomtatasservice,
// namespace http://tempuri.org/) on 127.0.0.1. It keeps accounts and the print packages (xmlset)
// queued for each company; InvoicesGetSevice hands out a company's packages, InvoicesDeleteSevice
// removes the ones whose ids the request lists, DocPostSevice stores the posted document,
// PrxmlPostSevice a remote-print job. Get, delete and print jobs check the request hash:
// MD5(MD5(cd + un + up) + the timestamp in the request's data).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace StandIn
{
    public class TavnyomtatasServer : SoapServer
    {
        static readonly XNamespace Tns = "http://tempuri.org/";
        static readonly XNamespace Dc = "http://schemas.datacontract.org/2004/07/";

        private readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        private readonly List<XElement> xmlsets = new List<XElement>();
        private readonly Dictionary<string, string> docs = new Dictionary<string, string>();

        public void AddAccount(string cd, string un, string up)
        {
            lock (accounts) accounts[cd] = un + "\n" + up;
        }

        // Queues a print package for the company, as a remote client would.
        public Guid AddXmlset(string cd, string ip, string url, byte posttype, string xmladat)
        {
            Guid id = Guid.NewGuid();
            lock (accounts)
                xmlsets.Add(new XElement(Dc + "xmlset", new XAttribute("cd", cd),
                    new XElement(Dc + "ip", ip), new XElement(Dc + "posted", DateTime.Now.ToString("s")), new XElement(Dc + "posttype", posttype),
                    new XElement(Dc + "status", 0), new XElement(Dc + "url", url), new XElement(Dc + "xmladat", xmladat), new XElement(Dc + "xmlsetid", id)));
            return id;
        }

        static string Md5(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        protected override XElement Answer(string action, XElement body)
        {
            lock (accounts)
            {
                Func<string, string> arg = n => (string)body.Element(Tns + n) ?? "";
                string op = action.Substring(action.LastIndexOf('/') + 1), account;
                bool known = accounts.TryGetValue(arg("cd"), out account) && account == arg("un") + "\n" + arg("up");
                if (op == "DocPostSevice")
                {
                    if (known) docs[arg("cd") + "/" + arg("t")] = arg("data");
                    return new XElement(Tns + "DocPostSeviceResponse", new XElement(Tns + "DocPostSeviceResult", known), new XElement(Tns + "respxml", known ? "OK" : "ERROR"));
                }
                XElement data = XElement.Parse(arg("data"));
                string stamp = (string)data.Attribute("Zaro1") ?? (string)data.Attribute("timestamp");
                if (!known || arg("mid") != Md5(Md5(arg("cd") + arg("un") + arg("up")) + stamp))
                    throw new SoapFault("Authentication failed");
                if (op == "PrxmlPostSevice")
                {
                    // A remote-print job: kept beside the posted documents under the company.
                    docs[arg("cd") + "/prxml/" + docs.Count] = arg("prxml");
                    return new XElement(Tns + "PrxmlPostSeviceResponse", new XElement(Tns + "PrxmlPostSeviceResult", true), new XElement(Tns + "respxml", "OK"));
                }
                var own = xmlsets.Where(x => (string)x.Attribute("cd") == arg("cd")).ToList();
                if (op == "InvoicesGetSevice")
                    return new XElement(Tns + "InvoicesGetSeviceResponse", new XElement(Tns + "InvoicesGetSeviceResult",
                        own.Select(x => new XElement(x.Name, x.Elements()))));
                if (op == "InvoicesDeleteSevice")
                {
                    var ids = data.Descendants("xmlset_id").Select(i => i.Value).ToList();
                    xmlsets.RemoveAll(x => own.Contains(x) && ids.Contains((string)x.Element(Dc + "xmlsetid")));
                    return new XElement(Tns + "InvoicesDeleteSeviceResponse", new XElement(Tns + "InvoicesDeleteSeviceResult", true));
                }
                throw new SoapFault("Unknown operation: " + action);
            }
        }
    }
}
