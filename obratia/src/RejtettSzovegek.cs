namespace obratia
{
    /// <summary>
    /// String table of the program: the texts are hidden strings and are not decoded here; the
    /// member returns its argument as text.
    /// </summary>
    public static class RejtettSzovegek
    {
        // hidden string: not decoded
        public static string Szoveg(int n)
        {
            return n.ToString();
        }
    }
}
