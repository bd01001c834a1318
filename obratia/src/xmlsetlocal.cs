/*
 * Plain data holder for a Guid, a text value, a required date-time, an optional date-time, two
 * byte codes and two strings.
 */
using System;
using System.Data.Linq.Mapping;

namespace obratia
{
    public class xmlsetlocal
    {
        public System.Guid xmlsetid { get; set; }

        public string xmladat { get; set; }

        public System.DateTime posted { get; set; }

        public byte posttype { get; set; }

        /// <summary>
        /// Unlike posted, this can be null, so it may stay unset.
        /// </summary>
        public System.Nullable<System.DateTime> lastdown { get; set; }

        public byte status { get; set; }

        public string ip { get; set; }

        public string url { get; set; }
    }
}
