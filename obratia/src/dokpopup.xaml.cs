using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace obratia
{
    /// <summary>
    /// Scans a document through the scanner (WpfTwain); OK leaves the scanned pages in a temporary
    /// TIFF file (tmpfilenev) for the caller to store with the document data it set (ev, biztipid,
    /// bszam, besorolas, partnerid, tip).
    /// </summary>
    public partial class dokpopup : Window
    {
        public short ev;
        public int biztipid;
        public int bszam;
        public int besorolas;
        public int partnerid;
        public short tip;
        public string tmpfilenev = string.Empty;

        WpfTwain twain = new WpfTwain();
        List<ImageSource> oldalak = new List<ImageSource>();

        public dokpopup()
        {
            InitializeComponent();
            twain.TwainTransferReady += Twain_TwainTransferReady;
        }

        private void btScan_Click(object sender, RoutedEventArgs e)
        {
            if (!twain.Acquire()) MessageBox.Show("Nem érhető el lapolvasó!");
        }

        private void Twain_TwainTransferReady(WpfTwain sender, List<ImageSource> imageSources)
        {
            oldalak.AddRange(imageSources);
            if (oldalak.Count > 0) kep.Source = oldalak[0];
            btOk.IsEnabled = oldalak.Count > 0;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            TiffBitmapEncoder enc = new TiffBitmapEncoder();
            foreach (ImageSource i in oldalak) enc.Frames.Add(BitmapFrame.Create((BitmapSource)i));
            tmpfilenev = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");
            using (FileStream fs = File.Create(tmpfilenev)) enc.Save(fs);
            DialogResult = true;
        }
    }
}
