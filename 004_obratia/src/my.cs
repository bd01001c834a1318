using System;

namespace obratia
{
    /// <summary>
    /// Az árkereséshez (Egysegarszamol) összegyűjtött kulcsok.
    /// </summary>
    public class my
    {
        public int termekid;
        public int kegysegid;
        public int partnerid;
        public DateTime ervkezd;
    }
}
