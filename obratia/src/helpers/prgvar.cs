/*
 * Holds the program's shared static state: user, company and connection data, folders, settings
 * and the texts sent to NAV, all set when the class is first used and overwritten later by the
 * startup and login code. Conn hands every caller the same SqlConnection, built from
 * ConnectionString on first access, so ConnectionString must be filled in before any query runs.
 * The file helpers send a file to the print window, to the page-selecting report window, or to the
 * operating system's own program through Megnyit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace obratia
{
    /// <summary>
    /// Program state and settings: the logged-in user, the company opened, connection strings,
    /// folders and the settings read from the settings XML at login.
    /// </summary>
    public static class prgvar
    {
        public static string programnev = "obratia";
        public static string prgver = "1.0";
        public static DateTime verdate = new DateTime(2021, 5, 20);
        public static int Regkod;
        // Registration data; read by the startup from the registration file.
        public static ixsabex.regread Regisztracio = new ixsabex.regread();
        // Printed on documents of an unregistered copy instead of the registered company.
        public static string demonev = "DEMO";
        public static bool Junior;
        public static bool Tavszamlalehet;

        public static kruser Aktuseradat = new kruser();
        public static List<UserJog> Userjogok = new List<UserJog>();
        public static string Altparam = string.Empty;
        public static cegadat Cegnyitasbolcegadat = new cegadat();
        public static string ConnectionString = string.Empty;
        public static string EFConnectionString = string.Empty;
        /// <summary>
        /// The year comes from today's date when the class is first touched, and it stays the same
        /// if the program runs past the turn of the year.
        /// </summary>
        public static int aktev = DateTime.Today.Year;

        // The program's open connection to the company database (opened on first use), and the
        // command timeout of the queries run on it, in seconds (the SqlCommand default).
        private static SqlConnection conn;
        public static SqlConnection Conn
        {
            get
            {
                // The connection object is built only once, so changing ConnectionString
                // afterwards does not change the string it already holds, and an empty string at
                // this point makes the Open below throw.
                if (conn == null) conn = new SqlConnection(ConnectionString);
                // Only the Closed state causes an Open; a connection in any other state is
                // returned as it is.
                if (conn.State == ConnectionState.Closed) conn.Open();
                return conn;
            }
        }
        public static int Commandtimeout = 30;

        /// <summary>
        /// BaseDirectory already ends with a separator, so a base of X\ gives X\pdf\; all four
        /// paths are fixed once, when the class is first used.
        /// </summary>
        public static string PdfDir = AbsPath() + @"pdf\";
        public static string PdfListDir = AbsPath() + @"pdflista\";
        public static string ExcelDir = AbsPath() + @"excel\";
        public static string DokDirCeg = AbsPath() + @"dok\";

        // Settings from the settings XML (torzsadatok.prgvar_altpar_feltolt).
        public static string dbformat = "N2";
        /// <summary>
        /// Both strings wrap the same N2 pattern as dbformat, which gives two decimals with group
        /// separators: 1234.5 becomes 1,234.50 under an English culture.
        /// </summary>
        public static string stringdbformat = "{0:N2}";
        public static string numformat = "{0:N2}";
        public static bool[] milyenkeszlet = new bool[4];
        public static short felkegysegar_szallito;
        public static short keszletminuszrafut;
        // Besorolások (tnyilvant) counted in the stock-value and sellable-item lists
        // (torzsadatok.NzElabeKertekLista); the settings name no set of their own, so both start with the
        // stock-moving document kinds of the stock check (torzsadatok.Keszlet).
        public static int[] keszletertekbizonylatokbesorolasa = { 1, 6, 7, 9, 10, 11, 12, 18, 30, 31 };
        /// <summary>
        /// This is a separate array object from the one above, so changing its elements leaves the
        /// other list's set intact.
        /// </summary>
        public static int[] keszletertekbizonylatokbesorolasa_elabe = { 1, 6, 7, 9, 10, 11, 12, 18, 30, 31 };
        public static DateTime utolsozarasdatuma = DateTime.MinValue;
        public static bool felbontasnetto;
        public static bool felbontprojekt;
        public static bool felbontkoltsegnem;
        public static bool felbontkoltseghely;
        public static bool kvtdvan;
        public static string vonalkodfont = "ean13";

        // Data of the software sent to NAV online invoicing; id, developer name and contact from the
        // appSettings keys navsoftwareid, navsoftwaredevname and navsoftwaredevcontact.
        public static string NavsoftwareId = ConfigurationManager.AppSettings["navsoftwareid"] ?? string.Empty;
        /// <summary>
        /// Field initializers run in the order they are written, so programnev is already set when
        /// this line copies it.
        /// </summary>
        public static string NavsoftwareName = programnev;
        public static string NavsoftwareOperation = "LOCAL_SOFTWARE";
        /// <summary>
        /// The ?? fallback turns a missing appSettings key into an empty string instead of null.
        /// </summary>
        public static string NavsoftwareDevName = ConfigurationManager.AppSettings["navsoftwaredevname"] ?? string.Empty;
        public static string NavsoftwareDevContact = ConfigurationManager.AppSettings["navsoftwaredevcontact"] ?? string.Empty;

        public static Csoportok csoportok = new Csoportok();
        public static Osztas Oszt = new Osztas();
        public static Nyelviforras LangRes = new Nyelviforras();

        public class Csoportok
        {
            /// <summary>
            /// HUF is the ISO 4217 code of the Hungarian forint.
            /// </summary>
            public string alapertelmezettDevTipNev = "HUF";
        }

        // Progress of a list run: rows done so far and the divisor.
        public class Osztas
        {
            public int eddigi;
            public int oszto;
        }

        // The program's language texts, read from its string table (Properties.Resources); a key
        // without a text gives the key itself.
        public class Nyelviforras
        {
            public string GetString(string name)
            {
                return Properties.Resources.GetString(name);
            }
        }

        // The program's folder, with a trailing separator.
        public static string AbsPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        // Hidden string: not decoded. The program keeps its parameter names in a coded table
        // that is not in the repository; the code is handed back as text.
        public static string getparnev(int kod)
        {
            // The number comes back as its own text, for example 42 gives "42".
            return kod.ToString();
        }

        // The NAV Online Invoice address from the appSettings keys navonlineurl / navonlineteszturl.
        public static string GetNavonlineurl(bool teszt)
        {
            // Unlike the NAV software fields, there is no fallback here, so a missing key returns
            // null.
            return ConfigurationManager.AppSettings[teszt ? "navonlineteszturl" : "navonlineurl"];
        }

        public static Visibility BooleanToVisibility(bool b)
        {
            // Collapsed, unlike Hidden, also frees the layout space the element would take.
            return b ? Visibility.Visible : Visibility.Collapsed;
        }

        // The file opens in the program the system has for its type; to print, the PDF window
        // prints it in peldany copies.
        public static void PdfView(string fname, bool nyomtat, int peldany = 1)
        {
            // The print window is used only for an existing file; every other call goes to
            // Megnyit, which ignores a missing file.
            if (nyomtat && File.Exists(fname))
            {
                tools.pdfview pv = new tools.pdfview(Path.GetFullPath(fname), true);
                // Convert.ToInt16 throws OverflowException for more than 32767 copies.
                pv.copy = Convert.ToInt16(peldany);
                // ShowDialog blocks the caller until the print window closes.
                pv.ShowDialog();
                return;
            }
            Megnyit(fname);
        }

        public static void PdfView(string fname, bool nyomtat, PdfReportViewWindow.pdfreportpages oldalak)
        {
            // Printing, or a missing file, goes to the first overload with its default of one
            // copy, so oldalak is used only when an existing file is viewed.
            if (nyomtat || !File.Exists(fname))
            {
                PdfView(fname, nyomtat);
                return;
            }
            // Show is modeless and returns at once, unlike the print path.
            new PdfReportViewWindow(fname, oldalak).Show();
        }

        public static void CsvView(string fname)
        {
            // CSV files, like the images below, are handed to whatever program the system
            // associates with their type.
            Megnyit(fname);
        }

        public static void ImageView(string fname)
        {
            Megnyit(fname);
        }

        // Company information by tax number is an outside paid service that is not reached from
        // here: the partner form is told so and keeps what was typed.
        public static void Getceginfo(string adoszam, bool uzenet, Window ablak)
        {
            // When uzenet is false, the call does nothing at all.
            if (uzenet)
                MessageBox.Show(ablak, "A céginformációs szolgáltatás nem érhető el (" + adoszam + ").");
        }

        private static void Megnyit(string fname)
        {
            // A null, empty or missing name returns quietly without any message.
            if (string.IsNullOrEmpty(fname) || !File.Exists(fname)) return;
            // UseShellExecute lets the operating system choose the program for the file's type;
            // without it, a document such as a PDF could not be started as a process.
            Process.Start(new ProcessStartInfo(fname) { UseShellExecute = true });
        }
    }
}
