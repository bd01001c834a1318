/*
 * Checks three prerequisites in the database and returns one flag for each, always in the same
 * order, so callers read the results by position.
 */
namespace obratia
{
    using System.Collections.Generic;
    using System.Linq;
    using obratiacommon;
    using System.ServiceModel;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Data;
    using System.Security.Cryptography.X509Certificates;
    using vcc = obratiacommon;

    public partial class torzsadatok
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<bool> Megvannakazalapadatok()
        {

            using (webkalmarEntities webkalmarDB = new webkalmarEntities(prgvar.ConnectionString))
            {
                List<bool> ret = new List<bool>();
                string xml = GetCegadatxml(webkalmarDB);
                // A missing "nev" param falls back to empty, so index 0 becomes false.
                string cegnev = strproc.FindStringParam(xml, "nev", string.Empty);
                ret.Add(!string.IsNullOrEmpty(cegnev));

                Tavnyomtatasparameter tp = GetTavnyomtatasparameter(webkalmarDB);
                // Index 1 is false if any of the four fields is null or empty.
                bool empty = string.IsNullOrEmpty(tp.irsz) || string.IsNullOrEmpty(tp.orszag) || string.IsNullOrEmpty(tp.telepules) || string.IsNullOrEmpty(tp.utca);
                ret.Add(!empty);

                // Ordering by ev cannot change nullness; index 2 only records whether any row
                // exists.
                bizsorsz bs = webkalmarDB.bizsorsz.OrderBy(a => a.ev).FirstOrDefault();
                ret.Add(bs != null);


                return ret;
            }
        }

    }
}
