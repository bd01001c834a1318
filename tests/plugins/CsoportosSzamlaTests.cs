using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace obratia.Tests.plugins
{
    // The plug-in's class is a WPF control that Mono cannot load, so its Excel job is followed
    // through the obratia classes it joins: one 27% row posted and written as the transfer file.
    public class CsoportosSzamlaTests
    {
        [Fact]
        public void ExcelRowIsWrittenAsOneVoucherWithItsLedgerRecord()
        {
            string fajl = Path.Combine(Path.GetTempPath(), "felad" + Guid.NewGuid().ToString("N") + ".xml");
            var kizaras = new TBizKontirozas();
            kizaras.Init();
            kizaras.Add("311", "91", "467", "", 1270, 1000, 270, 0, 27, "", 0, 4, "27%", 0, "");

            var uj = new tbizadat();
            uj.fejlec.bszamstr = "SZ-1";
            uj.fejlec.bizkelt = new DateTime(2024, 5, 6);
            uj.partner.nev1 = "Vevő Bt.";
            var win32fel = new TWin32Felad(fajl, "Minta Kft.", true);
            win32fel.xmlbizonylat(uj, 1);
            foreach (var item in kizaras.atl)
            {
                win32fel.a.tip = 3;
                win32fel.a.S05 = Convert.ToInt16(uj.fejlec.bizkelt.Month);
                win32fel.a.S27 = item.K;
                win32fel.a.S35 = uj.fejlec.bszamstr;
                win32fel.a.S60 = item.hufb;
                win32fel.xmladd(uj);
            }
            win32fel.Save();

            XElement biz = XDocument.Load(fajl).Root.Elements("bizonylat").Single();
            File.Delete(fajl);
            Assert.Equal("SZ-1", (string)biz.Element("bszamstr"));
            Assert.Equal("Vevő Bt.", (string)biz.Element("partner"));
            XElement tetel = biz.Elements("tetel").Single();
            Assert.Equal("5", (string)tetel.Element("S05"));
            Assert.Equal("91", (string)tetel.Element("S27"));
            Assert.Equal("1270", (string)tetel.Element("S60"));
        }
    }
}
