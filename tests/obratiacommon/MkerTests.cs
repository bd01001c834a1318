using obratiacommon;
using Xunit;

namespace obratia.Tests.obratiacommon
{
    public class MkerTests
    {
        [Fact]
        public void MkerRoundsAsTheDocumentTotalsUseIt()
        {
            // VAT in HUF to whole forints, foreign currency to cents (bizKont), and the gross
            // total to 10/100/1000 (KERPENDEZ), midpoints away from zero.
            Assert.Equal(338, strproc.mker(1250 * 0.27, 0));
            Assert.Equal(-338, strproc.mker(-337.5, 0));
            Assert.Equal(12.35, strproc.mker(12.345, 2), 10);
            Assert.Equal(1240, (1235.0).mker(10));
            Assert.Equal(1200, strproc.mker(1249.99, 100));
            Assert.Equal(2000, strproc.mker(1500, 1000));
        }

        [Fact]
        public void Ean13TextCarriesTheCheckDigit()
        {
            Assert.Equal("4006381333931", strproc.Ean13M("400638133393"));
            // A tax number keeps its digits, zero-padded on the left to 12.
            Assert.Equal("0123456781429", strproc.Ean13M("12345678-1-42"));
        }
    }
}
