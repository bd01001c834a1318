/*
 * Carries the data for editing a product: the lists a and cs and the termek t start null, while
 * the constructor sets the strings to empty, tcstipid to zero and kkell to false.
 */
using System.Collections.Generic;

namespace obratia
{
    public class CikkModiAdat
    {
        public List<afatipusok> a;
        public List<tcsoptip> cs;
        public termek t;
        public string user;
        public int tcstipid;
        public string darab;
        public string navegyseg;
        public bool kkell;

        /// <summary>
        /// Inicializálás
        /// </summary>
        public CikkModiAdat()
        {
            this.user = string.Empty;
            this.tcstipid = 0;
            this.darab = string.Empty;
            this.navegyseg = string.Empty;
            this.kkell = false;
        }
    }
}
