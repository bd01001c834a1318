using System.Configuration;

namespace obratia
{
    /// <summary>
    /// Connection settings of the e-invoice service.
    /// </summary>
    public static class connectdata
    {
        /// <summary>
        /// The site id sent with a customer registration, from the appSettings key of the same
        /// name (empty when it is not set).
        /// </summary>
        public static string global_siteazonosito
        {
            get { return ConfigurationManager.AppSettings[nameof(global_siteazonosito)] ?? string.Empty; }
        }
    }
}
