using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace obratia
{
    /// <summary>
    /// Loads the plug-in libraries switched on and hands them the program's state. Each plug-in
    /// implements its own internal copy of PluginInterface, so its class is found by the
    /// interface's name and its members are called by reflection.
    /// </summary>
    public static class PluginHost
    {
        public static List<object> Betoltottek = new List<object>();

        /// <summary>
        /// The plug-ins switched on: the appSettings key "pluginek", dll names separated by ';'.
        /// </summary>
        public static List<PluginDlls> Bekapcsoltak()
        {
            string lista = ConfigurationManager.AppSettings["pluginek"] ?? string.Empty;
            return lista.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(d => new PluginDlls { b = true, dllnev = d.Trim() }).ToList();
        }

        /// <summary>
        /// The class of the assembly that implements PluginInterface; null when it has none.
        /// </summary>
        public static Type PluginTipus(Assembly asm)
        {
            return asm.GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && t.GetInterface("PluginInterface") != null);
        }

        /// <summary>
        /// Loads the switched-on plug-ins found beside obratia.exe and hands each the connection, the user, the demo state and the company.
        /// </summary>
        public static void Betolt(List<PluginDlls> dllek)
        {
            foreach (PluginDlls dll in dllek.Where(d => d.b))
            {
                string path = Path.Combine(prgvar.AbsPath(), dll.dllnev);
                if (!File.Exists(path)) continue;
                Type tipus = PluginTipus(Assembly.LoadFrom(path));
                if (tipus == null) continue;
                object plugin = Activator.CreateInstance(tipus);
                Beallit(plugin);
                Betoltottek.Add(plugin);
            }
        }

        public static void Beallit(object plugin)
        {
            bool demo = string.IsNullOrWhiteSpace(prgvar.Regisztracio.Reg_ceg);
            Hiv(plugin, "SetConnectionString", prgvar.ConnectionString);
            // A plug-in with its own tables creates them through DatabaseUpdate.
            if (plugin.GetType().GetMethod("DatabaseUpdate") != null) Hiv(plugin, "DatabaseUpdate", prgvar.ConnectionString);
            Hiv(plugin, "SetUserid", prgvar.Aktuseradat.kruserid);
            Hiv(plugin, "SetIsDemo", demo);
            Hiv(plugin, "SetCegnev", prgvar.Cegnyitasbolcegadat.Nev);
            Hiv(plugin, "SetListarakerulocegnev", demo ? prgvar.demonev : prgvar.Regisztracio.Reg_ceg);
            Hiv(plugin, "SetCegadat", prgvar.Cegnyitasbolcegadat);
        }

        public static object Hiv(object plugin, string nev, params object[] args)
        {
            return plugin.GetType().GetMethod(nev).Invoke(plugin, args);
        }

        /// <summary>
        /// Shows the plug-in in a window sized and titled by it; a plug-in whose window is still open
        /// has that window brought forward.
        /// </summary>
        public static void Megnyit(object plugin)
        {
            Window nyitott = plugin is DependencyObject ? Window.GetWindow((DependencyObject)plugin) : null;
            if (nyitott != null)
            {
                if (nyitott.WindowState == WindowState.Minimized) nyitott.WindowState = WindowState.Normal;
                nyitott.Activate();
                return;
            }
            Window ablak = new Window
            {
                Title = (string)Hiv(plugin, "GetTitleText"),
                Width = (double)Hiv(plugin, "GetWidth"),
                Height = (double)Hiv(plugin, "GetHeight"),
                Content = plugin
            };
            // The control can be shown again only once the closed window lets it go.
            ablak.Closed += (s, e) => ablak.Content = null;
            ablak.Show();
        }

        /// <summary>
        /// After documents are stored each loaded plug-in's BizonylatTarolasUtanFuttatottProc gets
        /// each document by ref; a document it replaces is put back in the list.
        /// </summary>
        public static void BizonylatTarolasUtan<T>(List<T> bizadatok)
        {
            foreach (object plugin in Betoltottek)
            {
                for (int i = 0; i < bizadatok.Count; i++)
                {
                    object[] args = { bizadatok[i] };
                    Hiv(plugin, "BizonylatTarolasUtanFuttatottProc", args);
                    bizadatok[i] = (T)args[0];
                }
            }
        }
    }
}
