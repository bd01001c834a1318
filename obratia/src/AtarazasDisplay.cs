/*
 * Data holder for filling a window, with two lists, three int ids and two doubles, two UInt16
 * values and two dates, all given starting values by the constructor except pcs.
 */
using System;
using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// Atárzás ablakának feltöltését segítõ adatstruktúra
    /// </summary>
    public class AtarazasDisplay
    {
        /// <summary>
        /// The constructor does not set pcs, so it stays null until a caller assigns a list; only a
        /// starts as an empty list.
        /// </summary>
        public List<tcsoptip> pcs;
        public List<artip> a;
        public int fromartip;
        public int toartip;
        public int tcsopid;
        public double hufsz;
        public double eurosz;
        public UInt16 hufkerek;
        public UInt16 eurokerek;
        public DateTime valtdat;
        public DateTime viszonydat;

        /// <summary>
        /// Inicializálás
        /// </summary>
        public AtarazasDisplay()
        {
            a = new List<artip>();
            fromartip = 0;
            toartip = 0;
            tcsopid = 0;
            hufsz = 0;
            eurosz = 0;
            hufkerek = 0;
            eurokerek = 0;
            // Both dates start at the local time when the object is built, not at a fixed default.
            valtdat = DateTime.Now;
            viszonydat = DateTime.Now;

        }
    }
}
