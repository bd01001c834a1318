using obratia;
using Xunit;

namespace obratia.Tests.obratia
{
    public class TBizKontirozasTests
    {
        [Fact]
        public void ForeignRoundingDifferenceKeepsGrossNetPlusVatAndZeroRateForints()
        {
            TBizKontirozas k = new TBizKontirozas();
            k.Add("311", "91", "467", "EUR", 0, 0, 0, 100, 27, "", 0, 1, "27%", 400, "");
            k.Add("311", "91", "467", "EUR", 1270, 1000, 270, 10, 27, "", 0, 1, "27%", 0, "");
            // The stated total is 0.01 above 127 + 12.7; the larger line takes it.
            k.Atszamol(0, 139.71);

            Assert.Equal(k.atl[0].devb, k.atl[0].devn + k.atl[0].devafa, 10);
            Assert.Equal(40004, k.atl[0].hufn);
            // The zero-rate line keeps its given forint amounts.
            Assert.Equal(1000, k.atl[1].hufn);
            Assert.Equal(1270, k.atl[1].hufb);
        }
    }
}
