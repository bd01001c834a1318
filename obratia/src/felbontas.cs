/*
 * Mutable property bag where projektkod, knemkod, helykod, szazalek and devertek may be null,
 * while ertek always holds a decimal next to the int keys and short ev.
 */
using System;

namespace obratia
{
    public class felbontas
    {

        public int felbontasid { get; set; }

        public short ev { get; set; }

        public int biztipid { get; set; }

        public int bszam { get; set; }

        public System.Nullable<int> projektkod { get; set; }

        public System.Nullable<int> knemkod { get; set; }

        public System.Nullable<int> helykod { get; set; }

        public System.Nullable<decimal> szazalek { get; set; }

        public decimal ertek { get; set; }

        public System.Nullable<decimal> devertek { get; set; }

        public string devrovnev { get; set; }
    }
}
