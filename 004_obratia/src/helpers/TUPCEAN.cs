using System;

namespace UPCEAN
{
    /// <summary>
    /// EAN barcode numbers: completes a code with its check digit.
    /// </summary>
    public class TUPCEAN
    {
        /// <summary>
        /// Completes a 12-digit EAN-13 body in place with its check digit. Of a 13-digit code the
        /// last digit is computed anew. Anything else throws ArgumentException.
        /// </summary>
        public void EAN13(ref string kod)
        {
            string s = kod == null ? string.Empty : kod.Trim();
            if (s.Length != 12 && s.Length != 13) throw new ArgumentException("EAN-13: 12 számjegy kell.", "kod");
            s = s.Substring(0, 12);
            kod = s + Ellenorzoszam(s);
        }

        // The weights 3 and 1 alternate from the rightmost digit of the body leftwards; the check
        // digit fills the sum up to the next multiple of ten.
        private static char Ellenorzoszam(string s)
        {
            int sum = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[s.Length - 1 - i];
                if (c < '0' || c > '9') throw new ArgumentException("EAN-13: csak számjegy lehet.", "kod");
                sum += (c - '0') * (i % 2 == 0 ? 3 : 1);
            }
            return (char)('0' + (10 - sum % 10) % 10);
        }
    }
}
