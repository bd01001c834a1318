// Starts the server stand-ins of stubs/ on the addresses the program's settings name for them
// (obratia/src/App.config, which is this program's own config: the endpoints of
// system.serviceModel/client and the appSettings defURL, navonlineurl, xmlserviceurl) with the data
// of standins.xml beside it, and keeps them running until Enter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StandIn
{
    static class Program
    {
        static void Main()
        {
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement data = XElement.Load(AppDomain.CurrentDomain.BaseDirectory + "standins.xml");
            Func<XElement, string, string> a = (e, n) => (string)e.Attribute(n);

            var mnb = new MnbServer();
            foreach (XElement e in data.Elements("mnb").Elements("rate"))
                mnb.AddRate((DateTime)e.Attribute("day"), a(e, "curr"), (int)e.Attribute("unit"), (decimal)e.Attribute("rate"));
            var vies = new ViesServer();
            foreach (XElement e in data.Elements("vies").Elements("trader"))
                vies.Register(a(e, "country"), a(e, "number"), a(e, "name"), a(e, "companyType"), a(e, "street"), a(e, "postcode"), a(e, "city"));
            var eszamla = new EszamlaServer();
            foreach (XElement e in data.Elements("eszamla").Elements("user"))
                eszamla.AddUser(a(e, "username"), a(e, "password"));
            var nav = new NavOnlineServer();
            foreach (XElement e in data.Elements("navonline").Elements("user"))
                nav.AddUser(a(e, "login"), a(e, "password"), a(e, "taxNumber"), a(e, "signKey"), a(e, "exchangeKey"));
            foreach (XElement e in data.Elements("navonline").Elements("taxpayer"))
                nav.AddTaxpayer(a(e, "id"), a(e, "name"), a(e, "shortName"), a(e, "postalCode"), a(e, "city"), a(e, "streetName"), a(e, "publicPlaceCategory"), a(e, "number"));
            var tav = new TavnyomtatasServer();
            foreach (XElement e in data.Elements("tavnyomtatas").Elements("account"))
                tav.AddAccount(a(e, "cd"), a(e, "un"), a(e, "up"));

            // Each server on the address of the endpoint name or appSettings key the program reads it from.
            var servers = new List<LocalServer>();
            Action<LocalServer, string> start = (server, setting) =>
            {
                XElement e = config.Descendants().First(x => a(x, "name") == setting || a(x, "key") == setting);
                string address = a(e, "address") ?? a(e, "value");
                server.Start(address);
                servers.Add(server);
                Console.WriteLine(server.GetType().Name + ": " + address);
            };
            start(mnb, "MNBArfolyamServiceSoap");
            start(vies, "checkVatPort");
            start(eszamla, "defURL");
            start(nav, "navonlineurl");
            start(new FvServer(), "FVService");
            start(tav, "xmlserviceurl");
            Console.WriteLine("Enter stops them.");
            Console.ReadLine();
            servers.ForEach(s => s.Stop());
        }
    }
}
