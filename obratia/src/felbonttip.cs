/*
 * Settable data record whose only Nullable<T> member is felbaktiv; fbontnev and fbontleiras are
 * free strings beside int and short keys.
 */
using System;

namespace obratia
{
    public class felbonttip
    {

        public int felbonttipid { get; set; }

        public short fbonttip { get; set; }

        public string fbontnev { get; set; }

        public string fbontleiras { get; set; }

        public System.Nullable<short> felbaktiv { get; set; }

        public int felbtipid { get; set; }

        public int felbiroid { get; set; }
    }
}
