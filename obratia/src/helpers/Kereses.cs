using obratiacommon;

namespace obratia
{
    /// <summary>Search helpers of the lookup grids.</summary>
    public static class Kereses
    {
        /// <summary>
        /// True when the text holds every one of the words (the words come upper-cased, the text is
        /// compared upper-cased); empty words are skipped.
        /// </summary>
        public static bool MindenSzoKell(string szoveg, string[] szavak)
        {
            return (szoveg ?? string.Empty).ToUpper().ContainsAnyAnd(szavak);
        }
    }
}
