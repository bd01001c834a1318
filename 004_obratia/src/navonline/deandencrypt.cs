// The program's own protection of the four stored NAV credentials (krparam.eparam). Its
// algorithm and key are not in the checkout, so this is a new pair: DPAPI for the local machine
// (ProtectedData, LocalMachine scope), text as base64. Values stored by the old algorithm, or on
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
