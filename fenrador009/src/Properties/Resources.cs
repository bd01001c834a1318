namespace fenrador.Properties
{
    /// <summary>
    /// The plug-in's string table (Resources.resx): validation texts and the numbered database
    /// update scripts Connectionextra1..N that DatabaseUpdate runs.
    /// </summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("fenrador.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }
    }
}
