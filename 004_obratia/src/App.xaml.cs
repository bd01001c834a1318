using System.Windows;

namespace obratia
{
    /// <summary>The program's start: shows the main window.</summary>
    public partial class App : Application
    {
    }
}
