using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using obratia.checkvatservice;
using obratia.MNBServiceReference;
using Xunit;

namespace obratia.Tests.obratia
{
    public class ServiceClientTests
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        // Answers one SOAP request on 127.0.0.1: the answer body is built from the request's
        // SOAPAction and body element.
        static string ServeOnce(Func<string, XElement, XElement> answer, out Task served)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            served = Task.Run(() =>
            {
                try
                {
                    HttpListenerContext ctx = listener.GetContext();
                    XDocument request = XDocument.Load(ctx.Request.InputStream);
                    XElement body = request.Root.Element(Soap + "Body").Elements().First();
                    var reply = new XElement(Soap + "Envelope", new XElement(Soap + "Body", answer(ctx.Request.Headers["SOAPAction"], body)));
                    byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                finally
                {
                    listener.Close();
                }
            });
            return url;
        }

        [Fact]
        public async Task MnbExchangeRatesRoundTrip()
        {
            XNamespace mnb = "http://www.mnb.hu/webservices/";
            Task served;
            string url = ServeOnce((action, body) =>
            {
                Assert.Equal("\"http://www.mnb.hu/webservices/MNBArfolyamServiceSoap/GetExchangeRates\"", action);
                Assert.Equal(mnb + "GetExchangeRates", body.Name);
                var rates = new XElement("MNBExchangeRates");
                string curr = (string)body.Element(mnb + "currencyNames");
                foreach (string date in new[] { (string)body.Element(mnb + "startDate"), (string)body.Element(mnb + "endDate") })
                    rates.Add(new XElement("Day", new XAttribute("date", DateTime.ParseExact(date, "yyyy-M-d", null).ToString("yyyy-MM-dd")),
                        new XElement("Rate", new XAttribute("unit", "100"), new XAttribute("curr", curr), "250")));
                return new XElement(mnb + "GetExchangeRatesResponse", new XElement(mnb + "GetExchangeRatesResult", rates.ToString()));
            }, out served);

            var client = new MNBArfolyamServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(url));
            var req = new GetExchangeRatesRequestBody { startDate = "2024-1-2", endDate = "2024-1-3", currencyNames = "JPY" };
            GetExchangeRatesResponseBody response = client.GetExchangeRates(req);
            await served;

            XElement days = XElement.Load(new StringReader(response.GetExchangeRatesResult));
            Assert.Equal(new[] { "2024-01-02", "2024-01-03" }, days.Elements("Day").Select(d => (string)d.Attribute("date")).ToArray());
            XElement rate = days.Elements("Day").First().Element("Rate");
            Assert.Equal("JPY", (string)rate.Attribute("curr"));
            Assert.Equal(2.5m, Convert.ToDecimal(rate.Value) / Convert.ToInt32(rate.Attribute("unit").Value));
        }

        [Fact]
        public async Task ViesApproximateCheckFillsTraderFields()
        {
            XNamespace t = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";
            Task served;
            string url = ServeOnce((action, body) =>
            {
                Assert.Equal(t + "checkVatApprox", body.Name);
                string name = (string)body.Element(t + "traderName");
                return new XElement(t + "checkVatApproxResponse",
                    new XElement(t + "countryCode", (string)body.Element(t + "countryCode")),
                    new XElement(t + "vatNumber", (string)body.Element(t + "vatNumber")),
                    new XElement(t + "requestDate", "2024-01-02+01:00"),
                    new XElement(t + "valid", "true"),
                    new XElement(t + "traderName", name.ToUpperInvariant()),
                    new XElement(t + "traderAddress", (string)body.Element(t + "traderCity")),
                    new XElement(t + "traderNameMatch", name.Length > 0 ? "1" : "2"),
                    new XElement(t + "traderCityMatch", "2"),
                    new XElement(t + "requestIdentifier", "ID" + (string)body.Element(t + "requesterVatNumber")));
            }, out served);

            var client = new checkVatPortTypeClient(new BasicHttpBinding(), new EndpointAddress(url));
            string country = "DE", vat = "123456789", name = "Muster GmbH", type = "", street = "", postcode = "", city = "Berlin";
            bool valid;
            string address, id;
            matchCode nameMatch, typeMatch, streetMatch, postcodeMatch, cityMatch;
            string date = client.checkVatApprox(ref country, ref vat, ref name, ref type, ref street, ref postcode, ref city, "HU", "11111111",
                out valid, out address, out nameMatch, out typeMatch, out streetMatch, out postcodeMatch, out cityMatch, out id);
            await served;

            Assert.True(valid);
            Assert.Equal("2024-01-02+01:00", date);
            Assert.Equal("MUSTER GMBH", name);
            Assert.Equal("Berlin", address);
            Assert.Equal("ID11111111", id);
            Assert.Equal(1, Convert.ToInt32(nameMatch));
            Assert.Equal(2, Convert.ToInt32(cityMatch));
        }
    }
}
