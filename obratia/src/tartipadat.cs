using System;

namespace obratia
{
    /// <summary>
    /// Egy ártípus adatai a bizonylathoz (EgyArtipkiolvas tölti).
    /// </summary>
    public class tartipadat
    {
        public int artipid;
        public string artipnev = string.Empty;
        public string idegennev = string.Empty;
    }
}
