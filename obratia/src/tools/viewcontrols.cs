/*
 * Helpers for showing documents and file-type icons. PdfUserControl is a Windows Forms control
 * that fills itself with a WebBrowser and points it at a PDF path. imageviewusercontrol is a WPF
 * control whose content becomes an Image decoded from a file. Icons asks the Windows shell,
 * through platform invoke, for the icon registered for an extension, then copies it into a managed
 * Icon and releases the native handle.
 */
namespace obratia.tools
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Media.Imaging;

    // Shows a PDF file inside a WindowsFormsHost, through the browser control as pdfview does.
    public class PdfUserControl : System.Windows.Forms.UserControl
    {
        private readonly System.Windows.Forms.WebBrowser browser = new System.Windows.Forms.WebBrowser();

        public PdfUserControl()
        {
            // Docking to Fill makes the browser resize with the control.
            browser.Dock = System.Windows.Forms.DockStyle.Fill;
            Controls.Add(browser);
        }

        public void LoadPdf(string fn)
        {
            // fn must be an absolute path or URI, because new Uri throws UriFormatException for a
            // relative one such as "a.pdf".
            browser.Navigate(new Uri(fn));
        }
    }

    // Shows an image file, scaled to the control.
    public class imageviewusercontrol : System.Windows.Controls.UserControl
    {
        public void ImageLoad(string fn)
        {
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // OnLoad decodes the whole image during EndInit, so the file is not held open once
            // this method returns.
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            bmp.UriSource = new Uri(fn);
            bmp.EndInit();
            Content = new System.Windows.Controls.Image { Source = bmp };
        }
    }

    // Icons the shell shows for a file type.
    public static class Icons
    {
        /// <summary>
        /// The value is OR-ed into the SHGetFileInfo flags, where 0x1 asks for the small icon and 0
        /// leaves the large one.
        /// </summary>
        public enum SystemIconSize { Large = 0x0, Small = 0x1 }

        /// <summary>
        /// Field order, the Unicode charset and the fixed string sizes must match the native
        /// SHFILEINFO layout, because Marshal.SizeOf of this struct is passed as the buffer size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100, SHGFI_USEFILEATTRIBUTES = 0x10, FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        // The icon of the extension (".pdf" or "pdf"); null when the shell has none.
        public static System.Drawing.Icon IconFromExtensionShell(string ext, SystemIconSize size)
        {
            SHFILEINFO info = new SHFILEINFO();
            // With SHGFI_USEFILEATTRIBUTES the file does not have to exist, so both "pdf" and
            // ".pdf" become the made-up name "x.pdf".
            string name = "x" + (ext.StartsWith(".") ? ext : "." + ext);
            SHGetFileInfo(name, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (uint)size);
            if (info.hIcon == IntPtr.Zero) return null;
            // Icon.FromHandle does not own the handle, so the clone is returned and the shell's
            // handle is freed with DestroyIcon on the next line.
            System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
