using System;
using System.Windows;
using System.Windows.Controls;

namespace obratia
{
    /// <summary>
    /// Shows a list PDF in the built-in browser; pdfreportpages tells which pages it opens on.
    /// </summary>
    public class PdfReportViewWindow : Window
    {
        /// <summary>Csakutobbioldalra: the view opens at the second page, after the summary page.</summary>
        public enum pdfreportpages
        {
            Csakutobbioldalra
        }

        private readonly WebBrowser browser = new WebBrowser();

        public PdfReportViewWindow(string fname, pdfreportpages oldalak)
        {
            Title = System.IO.Path.GetFileName(fname);
            Width = 900;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = browser;
            // The page goes to the viewer as the standard #page fragment of the PDF address.
            string cim = new Uri(System.IO.Path.GetFullPath(fname)).AbsoluteUri;
            if (oldalak == pdfreportpages.Csakutobbioldalra) cim += "#page=2";
            Loaded += (s, e) => browser.Navigate(new Uri(cim));
            Closed += (s, e) => browser.Dispose();
        }
    }
}
