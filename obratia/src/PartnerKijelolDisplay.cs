/*
 * A settable record for one partner row, with no logic.
 */
namespace obratia {
    /// <summary>
    /// Partner kijelöléshez
    /// </summary>
    public class PartnerKijelolDisplay {
        public int partnerid { get; set; }

        public string nev { get; set; }

        public string cim { get; set; }

        /// <summary>
        /// A non-nullable int that reads 0 until assigned.
        /// </summary>
        public int van { get; set; }
    }
}
