/*
 * Checks regread_string's refusals: a code of full regread.HOSSZ length that is not accepted gives
 * Reg_hiba 1 with Eszamlaelerheto false, and a shorter code gives Reg_hiba 2.
 */
using ixsabex;
using Xunit;

namespace obratia.Tests.ixsabex
{
    public class RegreadTests
    {
        [Fact]
        public void WrongCodeIsRefused()
        {
            var r = new regread();
            Assert.False(r.regread_string(new string('B', regread.HOSSZ), "KULCS"));
            Assert.Equal(1, r.Reg_hiba);
            Assert.False(r.Eszamlaelerheto);
        }

        [Fact]
        public void ShortCodeIsAnError()
        {
            var r = new regread();
            Assert.False(r.regread_string("ABC", "KULCS"));
            Assert.Equal(2, r.Reg_hiba);
        }
    }
}
