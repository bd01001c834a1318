// Local stand-in for the MNB exchange-rate SOAP service (MNBArfolyamServiceSoap) on 127.0.0.1.
// It keeps the rates added to it and answers GetExchangeRates with the stored rates of the
// requested currencies between the requested dates, in the MNB result text (decimal comma).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StandIn
{
    public class MnbServer : SoapServer
    {
        static readonly XNamespace Mnb = "http://www.mnb.hu/webservices/";
        static readonly CultureInfo Hu = new CultureInfo("hu-HU");

        private readonly List<Tuple<DateTime, string, int, decimal>> rates = new List<Tuple<DateTime, string, int, decimal>>();

        public void AddRate(DateTime day, string curr, int unit, decimal rate)
        {
            lock (rates) rates.Add(Tuple.Create(day.Date, curr, unit, rate));
        }

        protected override XElement Answer(string action, XElement body)
        {
            if (action != "http://www.mnb.hu/webservices/MNBArfolyamServiceSoap/GetExchangeRates")
                throw new SoapFault("Unknown operation: " + action);
            DateTime from = DateTime.Parse((string)body.Element(Mnb + "startDate"), CultureInfo.InvariantCulture);
            DateTime to = DateTime.Parse((string)body.Element(Mnb + "endDate"), CultureInfo.InvariantCulture);
            string[] currs = ((string)body.Element(Mnb + "currencyNames") ?? "").Split(',').Select(c => c.Trim()).ToArray();
            var result = new XElement("MNBExchangeRates");
            lock (rates)
                foreach (var day in rates.Where(r => r.Item1 >= from && r.Item1 <= to && currs.Contains(r.Item2)).GroupBy(r => r.Item1).OrderBy(g => g.Key))
                    result.Add(new XElement("Day", new XAttribute("date", day.Key.ToString("yyyy-MM-dd")),
                        day.Select(r => new XElement("Rate", new XAttribute("unit", r.Item3), new XAttribute("curr", r.Item2), r.Item4.ToString(Hu)))));
            return new XElement(Mnb + "GetExchangeRatesResponse", new XElement(Mnb + "GetExchangeRatesResult", result.ToString(SaveOptions.DisableFormatting)));
        }
    }
}
