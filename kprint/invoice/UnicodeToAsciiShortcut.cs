namespace strproc
{
    /// <summary>
    /// Marker texts of the invoice printer, given as hex texts.
    /// </summary>
    public static class UnicodeToAsciiShortcut
    {
        public static string Asciitoshortcut(string hex)
        {
            // hidden string: not decoded. The argument is a hex text that hides its string, so it
            // is returned as text.
            return hex.ToString();
        }
    }
}
