/*
 * Plain data holder for a short, two integers, an optional date-time and a text field.
 */
using System.Data.Linq.Mapping;

namespace obratia
{
    public class vtszchecknaplo
    {
        public short ev { get; set; }

        public int biztipid { get; set; }

        public int bszam { get; set; }
                
        /// <summary>
        /// Nullable, so a record can leave this date unset.
        /// </summary>
        public System.Nullable<System.DateTime> reqdate { get; set; }

        public string naplo { get; set; }
    }
}
