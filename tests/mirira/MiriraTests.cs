using System.IO;
using System.Xml.Serialization;
using mirira;
using Xunit;

namespace obratia.Tests.mirira
{
    public class MiriraTests
    {
        [Fact]
        public void PostalCodeGivesSettlement()
        {
            var d = new PostalCodeDirectory();
            Assert.Equal("Aba", d.keres("8128"));
            Assert.Equal(string.Empty, d.keres("0000"));
        }

        static T RoundTrip<T>(T o)
        {
            var s = new XmlSerializer(typeof(T));
            var w = new StringWriter();
            s.Serialize(w, o);
            return (T)s.Deserialize(new StringReader(w.ToString()));
        }

        [Fact]
        public void XmlClassesRoundTrip()
        {
            var k = new konyveles { bizonylat = new[] { new konyvelesBizonylat { bizonylatszam = "A1",
                kontirozasok = new konyvelesBizonylatKontirozasok { kontirozas = new konyvelesBizonylatKontirozasokKontirozas { tartozik = "38901", brutto = 12.5m } } } } };
            Assert.Equal(12.5m, RoundTrip(k).bizonylat[0].kontirozasok.kontirozas.brutto);

            var r = new root { Tranzakcio = new rootTranzakcio { TranzakcioID = 7, BFejlec = new[] { new rootTranzakcioBFejlec { BSorszam2 = "S2" } } } };
            Assert.Equal("S2", RoundTrip(r).Tranzakcio.BFejlec[0].BSorszam2);

            var kr = new kalmarroot { BFejlec = new[] { new kalmarrootBFejlec { BSorszam2 = "S2", Bszam = "B1" }, new kalmarrootBFejlec { Bszam = "B2" } } };
            Assert.Equal("B2", RoundTrip(kr).BFejlec[1].Bszam);
        }
    }
}
