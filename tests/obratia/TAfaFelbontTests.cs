/*
 * Checks TAfaFelbont's VAT breakdown: rows added under the same key merge (the key is the fifth
 * argument, which Afakey returns), Atszamol works out VAT on each row's sum, and Init empties the
 * breakdown.
 */
using obratia;
using Xunit;

namespace obratia.Tests.obratia
{
    public class TAfaFelbontTests
    {
        [Fact]
        public void LinesOfOneVatKeyMergeAndVatIsComputedOnTheSum()
        {
            TAfaFelbont f = new TAfaFelbont();
            f.Add(100.10, 27, 0, 1, 5);
            f.Add(200.20, 27, 0, 1, 5);
            f.Add(50, 5, 0, 1, 7);
            f.Atszamol(0);

            Assert.Equal(2, f.Count);
            Assert.Equal(5, f.Afakey(0));
            // 100.10 + 200.20 = 300.30, and 27% of that is 81.081, held as 81.08, which makes the
            // gross 381.38. The 5% row gives 2.5 on 50.
            Assert.Equal(300.30, f.NettoErtek(0), 10);
            Assert.Equal(81.08, f.AfaErtek(0), 10);
            Assert.Equal(381.38, f.BruttoErtek(0), 10);
            Assert.Equal(2.5, f.AfaErtek(1), 10);

            // an advance deducted with the same key lowers that row
            f.Add(-100, 27, 0, 1, 5);
            f.Atszamol(0);
            Assert.Equal(200.30, f.NettoErtek(0), 10);

            f.Init();
            Assert.Equal(0, f.Count);
        }

        [Fact]
        public void ForeignCurrencyDocumentConvertsFromTheCurrencyValues()
        {
            TAfaFelbont f = new TAfaFelbont();
            f.Add(3900, 27, 10, 390, 1);
            f.Atszamol(2);

            // 10 at 27% gives 2.7 VAT and 12.7 gross in the currency; at the rate 390 these become
            // 1053 and 4953.
            Assert.Equal(2.7, f.DevAfaErtek(0), 10);
            Assert.Equal(12.7, f.DevBruttoErtek(0), 10);
            Assert.Equal(1053, f.AfaErtek(0), 10);
            Assert.Equal(4953, f.BruttoErtek(0), 10);
        }
    }
}
