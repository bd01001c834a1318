using System.Windows;

namespace obratia
{
    /// <summary>The main window: its menu opens the program's screens and plug-ins.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
