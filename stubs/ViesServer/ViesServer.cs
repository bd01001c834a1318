// Local stand-in for the EU VIES VAT-number check (checkVatPortType, SOAP checkVatApprox) on
// 127.0.0.1. A number is valid when it is in the server's own list of registered traders; the
// trader data sent is matched field by field against the registered data (1 valid, 2 invalid,
// 3 not processed when nothing was sent).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// Keeps registered traders in a dictionary keyed by country code joined to the number, locked
    /// on each access, and builds each reply from it; the address parts follow the one-line
    /// traderAddress, and requestIdentifier counts calls atomically across threads.
    /// </summary>
    public class ViesServer : SoapServer
    {
        static readonly XNamespace T = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";
        static readonly string[] Fields = { "Name", "CompanyType", "Street", "Postcode", "City" };

        private readonly Dictionary<string, string[]> traders = new Dictionary<string, string[]>();
        private int requests;

        public void Register(string countryCode, string vatNumber, string name, string companyType, string street, string postcode, string city)
        {
            lock (traders) traders[countryCode + vatNumber] = new[] { name, companyType, street, postcode, city };
        }

        protected override XElement Answer(string action, XElement body)
        {
            if (body.Name != T + "checkVatApprox")
                throw new SoapFault("INVALID_INPUT");
            string country = (string)body.Element(T + "countryCode"), number = (string)body.Element(T + "vatNumber");
            string[] trader;
            lock (traders) traders.TryGetValue(country + number, out trader);
            var reply = new XElement(T + "checkVatApproxResponse",
                new XElement(T + "countryCode", country),
                new XElement(T + "vatNumber", number),
                new XElement(T + "requestDate", DateTime.Now.ToString("yyyy-MM-ddzzz")),
                new XElement(T + "valid", trader != null ? "true" : "false"));
            if (trader != null)
            {
                reply.Add(new XElement(T + "traderName", trader[0]), new XElement(T + "traderCompanyType", trader[1]),
                    new XElement(T + "traderAddress", trader[2] + ", " + trader[3] + " " + trader[4]));
                for (int i = 2; i < Fields.Length; i++)
                    reply.Add(new XElement(T + ("trader" + Fields[i]), trader[i]));
                for (int i = 0; i < Fields.Length; i++)
                {
                    string sent = (string)body.Element(T + ("trader" + Fields[i]));
                    reply.Add(new XElement(T + ("trader" + Fields[i] + "Match"),
                        string.IsNullOrEmpty(sent) ? "3" : string.Equals(sent.Trim(), trader[i], StringComparison.OrdinalIgnoreCase) ? "1" : "2"));
                }
            }
            reply.Add(new XElement(T + "requestIdentifier", "WAPI" + System.Threading.Interlocked.Increment(ref requests).ToString("D12")));
            return reply;
        }
    }
}
