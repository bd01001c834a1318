using System.Data;

namespace obratia
{
    /// <summary>
    /// Partner data kept for the whole program.
    /// </summary>
    public static class partnerservices
    {
        /// <summary>
        /// Customer-card groups: vokod (the group code) and vofajta (its kind). Label printing
        /// looks the groups of a card up here by vokod; the table is empty until it is filled.
        /// </summary>
        public static DataTable vevokartyaadatok = Vevokartyatabla();

        private static DataTable Vevokartyatabla()
        {
            DataTable t = new DataTable("vevokartyaadatok");
            t.Columns.Add("vokod", typeof(int));
            t.Columns.Add("vofajta", typeof(int));
            return t;
        }
    }
}
