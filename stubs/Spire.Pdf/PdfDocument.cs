// Stand-in for Spire.Pdf.PdfDocument (not served): it does not render; Print hands the file to
// the system's print path (the shell "print" verb on Windows, lp elsewhere), once per copy.
using System;
using System.Diagnostics;
using System.Drawing.Printing;

namespace Spire.Pdf
{
    public class PdfPrintSettings
    {
        public int Copies { get; set; } = 1;
        /// <summary>Kept for the callers: the system print path shows no progress dialog.</summary>
        public PrintController PrintController { get; set; }
    }

    public class PdfDocument : IDisposable
    {
        private string file;

        public PdfPrintSettings PrintSettings { get; } = new PdfPrintSettings();

        public void LoadFromFile(string filename)
        {
            file = filename;
        }

        public void Print()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                for (int i = 0; i < PrintSettings.Copies; i++)
                {
                    ProcessStartInfo psi = new ProcessStartInfo(file);
                    psi.Verb = "print";
                    psi.UseShellExecute = true;
                    psi.CreateNoWindow = true;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    using (Process p = Process.Start(psi)) { }
                }
            }
            else
            {
                ProcessStartInfo psi = new ProcessStartInfo("lp", "-n " + PrintSettings.Copies + " \"" + file + "\"");
                psi.UseShellExecute = false;
                using (Process p = Process.Start(psi)) { p.WaitForExit(); }
            }
        }

        public void Dispose()
        {
            file = null;
        }
    }
}
