namespace alf.vbiz
{
    /// <summary>
    /// Texts of the document entry window (vbiz): the texts are hidden strings and are not decoded
    /// here; the member returns its argument as text.
    /// </summary>
    public static class CAProxyStrings
    {
        // hidden string: not decoded
        public static string _7396(int n)
        {
            return n.ToString();
        }
    }
}
