using System.Windows;

namespace obratia
{
    /// <summary>
    /// Message box of the program.
    /// </summary>
    public static class vvmessagebox
    {
        /// <summary>
        /// Shows szoveg with the caption cim. gombok is "ok", "okcancel", "yesno" or "yesnocancel";
        /// the name of the picture file kep picks the icon (warning, error, question, otherwise
        /// information).
        /// </summary>
        public static MessageBoxResult message(string cim, string szoveg, string gombok, string kep)
        {
            MessageBoxButton b = gombok == "okcancel" ? MessageBoxButton.OKCancel : gombok == "yesno" ? MessageBoxButton.YesNo : gombok == "yesnocancel" ? MessageBoxButton.YesNoCancel : MessageBoxButton.OK;
            string k = (kep ?? string.Empty).ToLowerInvariant();
            MessageBoxImage i = k.StartsWith("warning") ? MessageBoxImage.Warning : k.StartsWith("error") ? MessageBoxImage.Error : k.StartsWith("question") ? MessageBoxImage.Question : MessageBoxImage.Information;
            return MessageBox.Show(szoveg, cim, b, i);
        }
    }
}
