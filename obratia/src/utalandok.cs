/*
 * Property-only record whose date and amount members are nullable, so a missing value is null
 * instead of a default.
 */
namespace obratia
{
    public class utalandok
    {
        public short ev { get; set; }
        public int biztipid { get; set; }
        public int bszam { get; set; }
        public string bszamstr { get; set; }
        public System.Nullable<System.DateTime> fizhat { get; set; }
        public System.Nullable<System.DateTime> bizkelt { get; set; }
        public System.Nullable<decimal> br { get; set; }
        public string devrovnev { get; set; }
        public string biznev { get; set; }
        public string fiznev { get; set; }
        public string nev { get; set; }
        public string bankszam { get; set; }
        public short besorolas { get; set; }

        /// <summary>
        /// Empty constructor: reference and nullable members start null, while ev, biztipid, bszam
        /// and besorolas start at zero.
        /// </summary>
        public utalandok()
        {
        }
    }
}
