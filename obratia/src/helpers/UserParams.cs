using System;
using System.Collections.Generic;

namespace obratia
{
    // The logged-in user with rights, company and settings.
    public class UserParams
    {
        public kruser User = new kruser();
        public List<UserJog> userjogok = new List<UserJog>();
        public CegadatokXmlbol Cegadatokxmlbol = new CegadatokXmlbol();
        public string altparam = string.Empty;
        public KerParams KerParams = new KerParams();

        // A copy whose saved-query filters can be overwritten without touching this one.
        public UserParams Clone()
        {
            UserParams r = (UserParams)MemberwiseClone();
            r.KerParams = (KerParams)KerParams.Clone();
            return r;
        }
    }

    // One right of the catalogue and whether the user holds it.
    public class UserJog
    {
        public string jognev = string.Empty;
        public short jogkod;
        public short pager;
        public bool van;
        public DateTime ervkezd;
        public DateTime ervveg;
    }

    // Filters of a saved list query.
    public class KerParams : ICloneable
    {
        public DateTime Datumtol = DateTime.MinValue;
        public DateTime Datumig = DateTime.MinValue;
        public int Listakod;
        public int Penzcsopid;
        public string Vevokartya = string.Empty;
        public int Eutip;
        public string Gyariszam = string.Empty;
        public string Raktar = string.Empty;
        public int Cikkcsopid;
        public string Devizatip = string.Empty;
        public string Alaplistanev = string.Empty;
        public int Uzletkoto;
        public string Selejtkod = string.Empty;
        public string Selejtnev = string.Empty;
        public int Erfizmod;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
