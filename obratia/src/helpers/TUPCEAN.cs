using System;

namespace UPCEAN
{
    /// <summary>
    /// EAN barcode numbers: completes a code with its check digit.
    /// </summary>
    public class TUPCEAN
    {
        /// <summary>
        /// Completes a 12-digit EAN-13 body in place with its check digit (strproc.Ean13M). Of a
        /// 13-digit code the last digit is computed anew. Anything else throws ArgumentException.
        /// </summary>
        public void EAN13(ref string kod)
        {
            string s = kod == null ? string.Empty : kod.Trim();
            if (s.Length != 12 && s.Length != 13) throw new ArgumentException("EAN-13: 12 számjegy kell.", "kod");
            s = s.Substring(0, 12);
            foreach (char c in s)
                if (c < '0' || c > '9') throw new ArgumentException("EAN-13: csak számjegy lehet.", "kod");
            kod = obratiacommon.strproc.Ean13M(s);
        }
    }
}
