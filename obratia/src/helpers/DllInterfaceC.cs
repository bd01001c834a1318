/// <summary>
/// Constants shared with the document printing modules.
/// </summary>
public static class DllInterfaceC
{
    /// <summary>
    /// Prefix of the partner ids shown on the document (a site mark for installations that share
    /// partner numbers); a single-site installation has none.
    /// </summary>
    public const string Siteconst = "";
}
