using System.Globalization;

namespace obratia
{
    /// <summary>Country codes of the partner addresses.</summary>
    public static class Orszagkod
    {
        /// <summary>True for a two-letter ISO 3166 country code the system knows (e.g. "HU").</summary>
        public static bool Valid(string kod)
        {
            if (string.IsNullOrEmpty(kod) || kod.Length != 2) return false;
            try
            {
                return new RegionInfo(kod.ToUpperInvariant()).TwoLetterISORegionName == kod.ToUpperInvariant();
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }
    }
}
