namespace fSxStKlmqHyEdGRUYu
{
    /// <summary>
    /// String table of the program: the texts are hidden strings and are not decoded here; the
    /// member returns its argument as text.
    /// </summary>
    public static class m4bpguG5abU260W8Ln
    {
        // hidden string: not decoded
        public static string iAGT7PZUW(int n)
        {
            return n.ToString();
        }
    }
}
