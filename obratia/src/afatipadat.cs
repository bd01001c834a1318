using System;

namespace obratia
{
    /// <summary>
    /// Egy áfatípus adatai a bizonylattételhez (EgyTAfatipadatkiolvas tölti), idegen nyelvű nevekkel.
    /// </summary>
    public class afatipadat
    {
        public afatip afatipdat;
        public string idegennev;
        public string idegentetnev;
        public afatipadat()
        {
            this.afatipdat = new afatip();
            this.idegennev = String.Empty;
            this.idegentetnev = String.Empty;
        }
    }
}
