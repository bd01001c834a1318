using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// A beállítások adatlapjának választólistái és az altparam xml.
    /// </summary>
    public class AltparDisplay
    {
        public string Altpar;
        public List<banktipdispl> bankok;
        public List<afatipusok> afak;
        public List<artip> artip;
        public List<pcsoptip> pcs;
        public List<fizmoddispl> fz;
        public List<Listboxtcsoptip> txsoptip;
        public List<tcsoptip> tcsoptip;
        public List<raktar> raktarak;

        public AltparDisplay()
        {
            txsoptip = new List<Listboxtcsoptip>();
        }
    }

    /// <summary>
    /// Termékcsoport a jelölőlistához: b = kiválasztott.
    /// </summary>
    public class Listboxtcsoptip
    {
        public string tcsnev { get; set; }
        public int tcstipid { get; set; }
        public bool b { get; set; }
    }
}
