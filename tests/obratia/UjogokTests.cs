/*
 * Checks that ujogok.JogaVan reports a right only when the user's list holds that code with van
 * set to true.
 */
using System.Collections.Generic;
using Xunit;

namespace obratia.Tests.obratia
{
    public class UjogokTests
    {
        [Fact]
        public void RightCountsOnlyWhenListedAndGranted()
        {
            UserParams up = new UserParams();
            up.userjogok = new List<UserJog>
            {
                new UserJog { jogkod = 120, van = true },
                new UserJog { jogkod = 121, van = false },
            };
            Assert.True(ujogok.JogaVan(up, 120));
            Assert.False(ujogok.JogaVan(up, 121));
            Assert.False(ujogok.JogaVan(up, 122));
            // A null UserParams must give false rather than throw.
            Assert.False(ujogok.JogaVan(null, 120));
        }
    }
}
