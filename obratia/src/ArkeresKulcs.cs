using System;

namespace obratia
{
    /// <summary>
    /// Az árkereséshez (Egysegarszamol) összegyűjtött kulcsok.
    /// </summary>
    public class ArkeresKulcs
    {
        public int termekid;
        public int kegysegid;
        public int partnerid;
        public DateTime ervkezd;
    }
}
