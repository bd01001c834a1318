using System;
using System.Configuration;
using System.Windows;

namespace obratia
{
    /// <summary>
    /// The program's start: reads the settings and the registration, logs the user in, loads the
    /// plug-ins switched on and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        // The customer's serial number (appSettings ugyfelgyariszam); some lists format a column
        // per customer by it.
        public static int ugyfelgyariszam;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Beallitasok();
            if (new loginPopup(Belepes).ShowDialog() != true)
            {
                Shutdown();
                return;
            }
            PluginHost.Betolt(PluginHost.Bekapcsoltak());
            MainWindow = new MainWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }

        /// <summary>
        /// The connection string, the company opened and the registration from obratia.exe.config.
        /// </summary>
        public static void Beallitasok()
        {
            prgvar.ConnectionString = ConfigurationManager.ConnectionStrings["webkalmarEntities"].ConnectionString;
            prgvar.EFConnectionString = prgvar.ConnectionString;
            prgvar.Cegnyitasbolcegadat.Id = Convert.ToInt32(ConfigurationManager.AppSettings["cegid"]);
            prgvar.Cegnyitasbolcegadat.Reg = ConfigurationManager.AppSettings["regkod"] ?? string.Empty;
            ugyfelgyariszam = Convert.ToInt32(ConfigurationManager.AppSettings["ugyfelgyariszam"]);
            // The registration is in force only when the code reads; otherwise the copy runs as a
            // demo (no registered company name).
            ixsabex.regread reg = new ixsabex.regread();
            if (reg.regread_string(prgvar.Cegnyitasbolcegadat.Reg, prgvar.Regkod.ToString()))
                prgvar.Regisztracio = reg;
        }

        /// <summary>
        /// Checks the user in the database through torzsadatok.Belepes (torzsadatok.Belepes.cs).
        /// </summary>
        private static bool Belepes(string unev, string jelszo)
        {
            return new torzsadatok().Belepes(unev, jelszo);
        }
    }
}
