/*
 * Mixes public fields and string properties; the constructor zeroes the five numeric fields while
 * bizkelt, brstr and bszamstr stay null.
 */
namespace obratia
{
    public class kiegyenlites
    {
        public short ev;
        public int biztipid;
        public int bszam;
        public int krkiegyid;
        public string bizkelt { get; set; }
        public double br;
        public string brstr { get; set; }
        public string bszamstr { get; set; }
        public kiegyenlites()
        {
            ev = 0;
            biztipid = 0;
            bszam = 0;
            krkiegyid = 0;
            br = 0;
        }
    }
}
