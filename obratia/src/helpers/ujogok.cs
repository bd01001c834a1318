using System;
using System.Collections.Generic;
using System.Linq;

namespace obratia
{
    /// <summary>
    /// The rights catalogue. Columns of Jogok: name, code, page of the rights screen, editions
    /// ('a'/'b' every edition, 'c' not in the Junior edition).
    /// </summary>
    public static class ujogok
    {
        public static string[,] Jogok = new string[,]
        {
            { "Új partner felvétele", "20", "1", "ab" },
            { "Partneradatok módosítása", "33", "1", "ab" },
            { "Eladási bizonylat", "120", "2", "ab" },
            { "Teljesítési bizonylat", "121", "2", "ab" },
            { "Szerződés", "122", "2", "ab" },
            { "Ajánlat", "123", "2", "ab" },
            { "Rendelés", "124", "2", "ab" },
            { "Foglalás", "125", "2", "ab" },
            { "Számla bizonylat", "126", "2", "ab" },
            { "Elszámoló bizonylat", "127", "2", "ab" },
            { "Pénztárbizonylat", "128", "2", "ab" },
            { "Beszerzési bizonylat", "129", "2", "ab" },
            { "Rendelésfelvétel", "130", "2", "ab" },
            { "Készletvisszavételi bizonylat", "131", "2", "ab" },
            { "Készletátvételi bizonylat", "132", "2", "ab" },
            { "Bizonylat (30)", "133", "2", "c" },
            { "Bizonylat (31)", "134", "2", "c" },
            { "Bizonylat (50)", "135", "2", "c" },
            { "Bizonylat (52)", "136", "2", "c" },
            { "Bizonylat (55)", "137", "2", "c" },
            { "Bizonylat (56)", "138", "2", "c" },
            { "Bizonylat (57)", "139", "2", "c" },
            { "Bizonylat (58)", "140", "2", "c" },
            { "Bizonylat (62)", "141", "2", "c" },
            { "Bizonylat (63)", "142", "2", "c" },
        };

        // Whether the user's right list holds the right with this code, granted.
        public static bool JogaVan(UserParams up, int jogkod)
        {
            return up != null && JogaVan(up.userjogok, jogkod);
        }

        // The same for the logged-in user.
        public static bool JogaVan(int jogkod)
        {
            return JogaVan(prgvar.Userjogok, jogkod);
        }

        private static bool JogaVan(List<UserJog> jogok, int jogkod)
        {
            return jogok != null && jogok.Any(j => j.jogkod == jogkod && j.van);
        }
    }
}
