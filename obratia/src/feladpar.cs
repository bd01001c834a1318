/*
 * Plain settable data holder: two int ids, biztipid and fizmodid, plus a short felad.
 */
namespace obratia
{
    public class feladpar
    {

        public int biztipid { get; set; }

        public int fizmodid { get; set; }

        public short felad { get; set; }
    }
}
