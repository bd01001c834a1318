/*
 * A settable record for one selectable article row, with four strings and two ints and no logic.
 */
namespace obratia {
    /// <summary>
    /// Cikk kijelöléshez
    /// </summary>
    public class CikkKijelolDisplay {
        public int termekid { get; set; }

        public string nev { get; set; }

        public string kid1 { get; set; }

        public string kid2 { get; set; }

        public string tipnev { get; set; }

        /// <summary>
        /// A non-nullable int that reads 0 until assigned.
        /// </summary>
        public int van { get; set; }
    }
}
