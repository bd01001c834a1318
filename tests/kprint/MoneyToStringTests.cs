/*
 * Converter.MoneyToString writes an integer in Turkish words run together, puts "eksi" before a
 * negative amount and returns a fixed message beyond its range. A single hundred or thousand takes
 * no leading "bir": 1200 gives "binikiyüz", while 11000 keeps "onbir".
 */
using NTSConverter;
using Xunit;

namespace obratia.Tests.kprint
{
    public class MoneyToStringTests
    {
        [Fact]
        public void AmountInWordsAndOutOfRange()
        {
            Assert.Equal("yirmibeş", Converter.MoneyToString(25));
            Assert.Equal("eksi kırkiki", Converter.MoneyToString(-42));
            Assert.Equal("Desteklenen Aralık Dışında Değer Girildi.", Converter.MoneyToString(1234567890));
        }

        [Fact]
        public void AThousandOrHundredOfOneIsBinOrYuz()
        {
            Assert.Equal("yüz", Converter.MoneyToString(100));
            Assert.Equal("binikiyüz", Converter.MoneyToString(1200));
            Assert.Equal("bin", Converter.MoneyToString(1000));
            Assert.Equal("onbirbin", Converter.MoneyToString(11000));
        }
    }
}
