/*
 * Data record with its own id, the same ev, biztipid and bszam fields as felbontas, and a
 * non-nullable fizfelsz_dat DateTime.
 */
using System;

namespace obratia
{
    public class fizfelsz
    {

        public int fizfelszid { get; set; }

        public short ev { get; set; }

        public int biztipid { get; set; }

        public int bszam { get; set; }

        public System.DateTime fizfelsz_dat { get; set; }
    }
}
