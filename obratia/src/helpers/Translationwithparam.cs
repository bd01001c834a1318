using System.Collections.Generic;

namespace obratia
{
    /// <summary>
    /// The lists' word table by key. Keys with no text known here give the key back.
    /// </summary>
    public static class Translationwithparam
    {
        private static readonly Dictionary<string, string> szavak = new Dictionary<string, string>
        {
            { "1", "Figyelem" },
            { "9", "Sztornó" },
            { "10", "{0:" },
            { "11", "}" },
            { "25", "yyyy.MM.dd" },
        };

        public static string GetWord(string key)
        {
            string s;
            return szavak.TryGetValue(key, out s) ? s : key;
        }
    }
}
