using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Linq;
using obratia.checkvatservice;
using obratia.e_szamla_AdministrationService;
using obratia.e_szamla_AuthenticationService;
using obratia.e_szamla_CompanyService;
using obratia.e_szamla_InvoiceService;
using obratia.MNBServiceReference;
using StandIn;
using Xunit;

namespace obratia.Tests.obratia
{
    // The program's service clients against the local stand-ins of stubs/ on 127.0.0.1. The NAV
    // Online 3.0 client's test against NavOnlineServer is in NavOnlineTests.
    public class ServicesTests
    {
        internal static string FreePrefix()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void MnbRatesOfTheRequestedDaysAndCurrency()
        {
            var server = new MnbServer();
            // Rates are stored per day and currency together with a unit. The request below asks
            // only for JPY on the 2nd and 3rd, so neither the EUR rows nor the 1st may come back.
            server.AddRate(new DateTime(2024, 1, 1), "EUR", 1, 380.10m);
            server.AddRate(new DateTime(2024, 1, 2), "EUR", 1, 382.57m);
            server.AddRate(new DateTime(2024, 1, 2), "JPY", 100, 243.5m);
            server.AddRate(new DateTime(2024, 1, 3), "JPY", 100, 244m);
            string url = FreePrefix();
            server.Start(url);
            // The culture is saved so the finally block can restore it; otherwise later tests on
            // this thread would parse numbers and dates in hu-HU.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // As torzsadatok.MnbSoap asks and reads it: dates without leading zeros, the rate
                // text converted in the Hungarian culture and divided by its unit.
                CultureInfo.CurrentCulture = new CultureInfo("hu-HU");
                var client = new MNBArfolyamServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(url));
                // With yyyy-M-d the dates become 2024-1-2 and 2024-1-3.
                var req = new GetExchangeRatesRequestBody { startDate = new DateTime(2024, 1, 2).ToString("yyyy-M-d"), endDate = new DateTime(2024, 1, 3).ToString("yyyy-M-d"), currencyNames = "JPY" };
                XElement responseXml = XElement.Load(new StringReader(client.GetExchangeRates(req).GetExchangeRatesResult));
                var rates = responseXml.Elements("Day").Select(r => new { day = Convert.ToDateTime(r.Attribute("date").Value),
                    rate = Convert.ToDecimal(r.Element("Rate").Value) / Convert.ToInt32(r.Element("Rate").Attribute("unit").Value) }).ToArray();
                Assert.Equal(new[] { new DateTime(2024, 1, 2), new DateTime(2024, 1, 3) }, rates.Select(r => r.day).ToArray());
                Assert.Equal(new[] { 2.435m, 2.44m }, rates.Select(r => r.rate).ToArray());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                server.Stop();
            }
        }

        [Fact]
        public void ViesApproximateCheckOfRegisteredAndUnknownNumber()
        {
            var server = new ViesServer();
            server.Register("DE", "123456789", "Muster GmbH", "", "Hauptstr. 1", "10115", "Berlin");
            string url = FreePrefix();
            server.Start(url);
            try
            {
                var client = new checkVatPortTypeClient(new BasicHttpBinding(), new EndpointAddress(url));
                // The name is sent in capitals and the city differs from the registered one, while
                // type, street and postcode are left empty. The server overwrites the ref
                // parameters with what it holds.
                string country = "DE", vat = "123456789", name = "MUSTER GMBH", type = "", street = "", postcode = "", city = "Hamburg", address, id;
                bool valid;
                matchCode nameMatch, typeMatch, streetMatch, postcodeMatch, cityMatch;
                string date = client.checkVatApprox(ref country, ref vat, ref name, ref type, ref street, ref postcode, ref city, "HU", "11111111",
                    out valid, out address, out nameMatch, out typeMatch, out streetMatch, out postcodeMatch, out cityMatch, out id);
                Assert.True(valid);
                // vtszcheck.check reads the date with Convert.ToDateTime.
                Assert.Equal(DateTime.Today, Convert.ToDateTime(date).Date);
                Assert.Equal("Muster GmbH", name);
                Assert.Equal("Hauptstr. 1, 10115 Berlin", address);
                // These are the VIES match codes: 1 valid for the name despite its case, 3 not
                // processed for the empty street, and 2 invalid for the differing city.
                Assert.Equal(new[] { 1, 3, 2 }, new[] { nameMatch, streetMatch, cityMatch }.Select(m => Convert.ToInt32(m)).ToArray());

                // Only vat changes; country and the other ref fields still hold what the first
                // call returned.
                vat = "987654321";
                client.checkVatApprox(ref country, ref vat, ref name, ref type, ref street, ref postcode, ref city, "HU", "11111111",
                    out valid, out address, out nameMatch, out typeMatch, out streetMatch, out postcodeMatch, out cityMatch, out id);
                Assert.False(valid);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void EszamlaCustomerRegisteredIsFoundWithItsData()
        {
            var server = new EszamlaServer();
            server.AddUser("kalmar", "titok");
            string url = FreePrefix();
            server.Start(url);
            try
            {
                // The addresses e_szamla builds from its defURL setting.
                var auth = new AuthenticationServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "AuthenticationService?WSDL"));
                var admin = new AdministrationServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "administrationservice?WSDL"));
                var comp = new CompanyServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "companyservice?WSDL"));

                // The session id from startSession is passed as the first argument of every later
                // call and is ended with endSession.
                string sid = auth.startSession("kalmar", "titok", "", "obratia", "1.0");
                string tmp = string.Empty;
                // registerCustomer returns the new customer's user name, which must not be empty.
                string username = admin.registerCustomer(sid, "Minta Kft.", "minta@example.hu", "12345678-2-42", ref tmp, "hu", 1, "");
                Assert.False(string.IsNullOrEmpty(username));
                // A search on the name fragment alone must find exactly one company, because
                // Single below throws on none or on several.
                string[] ids = comp.searchCompany(sid, "", "minta", "", "");
                string name, shortName, email, phone, fax, account, street, streetType, number, building, staircase, floor, door, postalCode, city, countryName;
                string taxnumber = comp.getCompanyData(sid, ids.Single(), out name, out shortName, out email, out phone, out fax, out account, out street, out streetType,
                    out number, out building, out staircase, out floor, out door, out postalCode, out city, out countryName);
                Assert.Equal("12345678-2-42", taxnumber);
                Assert.Equal("minta@example.hu", email);

                auth.endSession(sid);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void EszamlaRegistrationSearchAndUpload()
        {
            var server = new EszamlaServer();
            server.AddUser("kalmar", "titok");
            string url = FreePrefix();
            server.Start(url);
            try
            {
                // e_szamla's constructor makes its clients from the config alone, which fails under
                // Mono, so its clients are given a binding and the addresses it builds from defURL.
                var esz = (e_szamla)FormatterServices.GetUninitializedObject(typeof(e_szamla));
                var f = BindingFlags.NonPublic | BindingFlags.Instance;
                // Fields are looked up by name string; if a field were renamed in e_szamla,
                // GetField would return null and SetValue would throw.
                typeof(e_szamla).GetField("authservice", f).SetValue(esz, new AuthenticationServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "AuthenticationService?WSDL")));
                typeof(e_szamla).GetField("adminservice", f).SetValue(esz, new AdministrationServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "administrationservice?WSDL")));
                typeof(e_szamla).GetField("compservice", f).SetValue(esz, new CompanyServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "companyservice?WSDL")));
                typeof(e_szamla).GetField("invservice", f).SetValue(esz, new InvoiceServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "InvoiceService?WSDL")));
                esz.username = "kalmar"; esz.password = "titok";
                // Each wrapper call reports failure by returning false, and LastErrorMessage
                // becomes the assert's message, so the reason shows in the test output.
                Assert.True(esz.SessionStart(), esz.LastErrorMessage);
                string username = string.Empty;
                Assert.True(esz.EgyPartnerRegisztral("Minta Kft.", "minta@example.hu", "12345678-2-42", ref username), esz.LastErrorMessage);
                var found = new List<TCompanyData>();
                // found is filled through ref with the matches for the name fragment, and exactly
                // one match is expected.
                Assert.True(esz.EszamlaPartnerKeres("", "minta", "", ref found), esz.LastErrorMessage);
                Assert.Equal("12345678-2-42", found.Single().tax_number);
                // eidPopup stores the registration's answer as the partner's e-invoice id; the upload goes to it.
                string pdf = Path.GetTempFileName() + ".pdf";
                File.WriteAllBytes(pdf, new byte[] { 1 });
                File.WriteAllBytes(Path.ChangeExtension(pdf, ".xml"), new byte[] { 2 });
                Assert.True(esz.EgySzamlaPost(pdf, username, "minta@example.hu"), esz.LastErrorMessage);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
