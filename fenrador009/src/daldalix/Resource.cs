namespace daldalix.OTPtools
{
    /// <summary>
    /// Texts by name for the plug-in's windows, read from its string table.
    /// </summary>
    internal static class Resource
    {
        public static string GetString(string name)
        {
            return fenrador.Properties.Resources.ResourceManager.GetString(name);
        }
    }
}
