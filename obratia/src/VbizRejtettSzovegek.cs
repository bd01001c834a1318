namespace obratia
{
    /// <summary>
    /// Texts of the document entry window (vbiz): the texts are hidden strings and are not decoded
    /// here; the member returns its argument as text.
    /// </summary>
    public static class VbizRejtettSzovegek
    {
        // hidden string: not decoded
        public static string Szoveg(int n)
        {
            return n.ToString();
        }
    }
}
