using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// A partner felviteli/módosító ablak adatai: p a partner, a az ártípusok, f a fizetési módok,
    /// cs a partnercsoportok, pcstipid a választott csoport.
    /// </summary>
    public class PartnerModiAdat
    {
        public partner p;
        public List<artip> a;
        public List<fizmoddispl> f;
        public List<pcsoptip> cs;
        public int pcstipid;
    }
}
