/*
 * Record that holds one entry's numbers and display strings together with its list of kiegyenlites
 * records.
 */
namespace obratia
{
    public class kiegytoolshoz
    {
        public short ev;
        public int biztipid;
        public int bszam;
        public string teljdat { get; set; }
        public string fizhat { get; set; }
        public string bizkelt { get; set; }
        public double br;
        public string brstr { get; set; }
        public string bszamstr { get; set; }
        public string devrovnev { get; set; }
        public string biznev { get; set; }
        public string fiznev { get; set; }
        public System.Collections.Generic.List<kiegyenlites> kiegys;
        /// <summary>
        /// Creates an empty kiegys list so items can be added right away; every string property
        /// remains null.
        /// </summary>
        public kiegytoolshoz()
        {
            ev = 0;
            biztipid = 0;
            bszam = 0;
            br = 0;
            kiegys = new System.Collections.Generic.List<kiegyenlites>();
        }
    }
}
