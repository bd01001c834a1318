/*
 * Checks the EAN-13 check digit that TUPCEAN.EAN13 writes back through ref.
 */
using System;
using UPCEAN;
using Xunit;

namespace obratia.Tests.obratia
{
    public class TUPCEANTests
    {
        [Fact]
        public void Ean13AppendsTheCheckDigitAndRefusesNonDigits()
        {
            TUPCEAN ean = new TUPCEAN();
            string kod = "400638133393";
            ean.EAN13(ref kod);
            // With weights 1 and 3 from the left, 4+0+3+1+3+9 = 20 and 3 × (0+6+8+3+3+3) = 69 add
            // up to 89, so the check digit is 10 − 9 = 1.
            Assert.Equal("4006381333931", kod);

            // a 13-digit code gets its check digit computed anew
            kod = "5901234123450";
            ean.EAN13(ref kod);
            Assert.Equal("5901234123457", kod);

            string rossz = "EAN_ELOTAG00042";
            Assert.Throws<ArgumentException>(() => ean.EAN13(ref rossz));
        }
    }
}
