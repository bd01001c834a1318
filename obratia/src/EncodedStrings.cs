namespace obratia
{
    /// <summary>
    /// String table of the program: the texts are hidden strings and are not decoded here; each
    /// member returns its argument as text.
    /// </summary>
    public static class EncodedStrings
    {
        // hidden string: not decoded
        public static string Decode(int n)
        {
            return n.ToString();
        }

        // hidden string: not decoded
        public static string Get(int n)
        {
            return n.ToString();
        }
    }

    /// <summary>
    /// The lists' string table: the same numbered hidden strings as EncodedStrings.
    /// </summary>
    public static class Szovegtar
    {
        // hidden string: not decoded
        public static string Szoveg(int n)
        {
            return EncodedStrings.Get(n);
        }
    }
}
