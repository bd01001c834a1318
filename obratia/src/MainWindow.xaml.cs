/*
 * Builds the main menu at construction: the program's screens come first, then one Kiegészítők
 * entry per loaded plug-in, whose name, tooltip and click are routed through PluginHost.
 */
using System.Windows;
using System.Windows.Controls;

namespace obratia
{
    /// <summary>The main window: its menu opens the program's screens and plug-ins.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // This call must come after InitializeComponent, because FoMenu comes from the XAML.
            KepernyoMenu();
            MenuItem kiegeszitok = new MenuItem { Header = "Kiegészítők" };
            foreach (object plugin in PluginHost.Betoltottek)
            {
                MenuItem mi = new MenuItem { Header = PluginHost.Hiv(plugin, "GetMenuName"), ToolTip = PluginHost.Hiv(plugin, "GetDescription") };
                mi.Click += (s, e) => PluginHost.Megnyit(plugin);
                kiegeszitok.Items.Add(mi);
            }
            FoMenu.Items.Add(kiegeszitok);
        }

        // The screens' menu (MainWindow.kepernyok.cs).
        partial void KepernyoMenu();
    }
}
