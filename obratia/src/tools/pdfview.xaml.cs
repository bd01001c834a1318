/*
 * A WPF window that shows a PDF file in an embedded browser control and, if asked, also prints it
 * with Spire.Pdf. The constructor stores the path and print flag, loading the window displays and
 * optionally prints, and closing it disposes the browser.
 */
namespace obratia.tools {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using Spire.Pdf;
    using System.Drawing.Printing;

    /// <summary>
    /// Interaction logic for pdfview.xaml
    /// </summary>
    public partial class pdfview : Window {
        private string _filename = string.Empty;
        private bool _print = false;
        private WindowsFormsHost host = new WindowsFormsHost();

        /// <summary>
        /// Read only in Window_Loaded, so it must be set before the window is shown.
        /// </summary>
        public short copy = 1;

        public pdfview(string Filename, bool print = false) {
            InitializeComponent();
            _filename = Filename;
            _print = print;
            Closed += Pdfview_Closed;
        }

        private void Pdfview_Closed(object sender, System.EventArgs e) {
            webBrowser1.Dispose();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {            
            // The Uri constructor needs an absolute path or URI, so a relative file name throws
            // here.
            webBrowser1.Navigate(new Uri(_filename));
            if (_print) {
                PdfDocument doc = new PdfDocument();
                doc.LoadFromFile(_filename);

                doc.PrintSettings.Copies = copy;
                // StandardPrintController prints without showing a progress dialog.
                doc.PrintSettings.PrintController = new StandardPrintController();
                doc.Print();
                doc.Dispose();
            }
        }

        private void buttonClose1_Click(object sender, RoutedEventArgs e) {
            webBrowser1.Dispose();
            // Setting DialogResult closes the window, but it works only when the window was opened
            // with ShowDialog.
            DialogResult = true;
        }
    }
}
