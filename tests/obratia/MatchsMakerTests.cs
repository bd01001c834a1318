using WordsMatching;
using Xunit;

namespace obratia.Tests.obratia
{
    public class MatchsMakerTests
    {
        [Fact]
        public void ScoreIgnoresWordOrderAndCaseAndFallsWithDifferentWords()
        {
            Assert.Equal(1f, new MatchsMaker("Kovács Kft", "kft KOVÁCS").Score, 5);
            // one letter off in one of two words still passes the 80% bar of the partner search
            Assert.InRange(new MatchsMaker("Kovacs Kft", "Kovács Kft").Score, 0.8f, 0.99f);
            Assert.True(new MatchsMaker("Kovács Kft", "Szabó és Társa Bt").Score < 0.8f);
            // a word left unpaired lowers the score
            Assert.Equal(2f * 2 / 5, new MatchsMaker("Kovács Kft", "Kovács Kft Budapest").Score, 5);
        }
    }
}
