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
    }
}
