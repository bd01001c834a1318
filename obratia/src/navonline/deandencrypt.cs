// Protection of the four stored NAV credentials (krparam.eparam): DPAPI for the local machine
// (ProtectedData, LocalMachine scope), text as base64. Values protected in another way, or on
// another machine, cannot be read: Decrypt gives "" for them, and the credentials are to be
// entered again.
namespace navonline
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class deandencrypt
    {
        public static string Encrypt(string text)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? ""), null, DataProtectionScope.LocalMachine));
        }

        public static string Decrypt(string text)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.LocalMachine));
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
