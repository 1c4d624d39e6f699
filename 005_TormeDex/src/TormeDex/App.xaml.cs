/*
 * Initializes the shared bug reporter with the executable name, the prefix 'OA', the app version
 * and the program folder before startup continues, so ErrorLog.dat sits beside the executable.
 */
using System.Windows;
using Obraro;

namespace TormeDex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        string currentPath = System.AppDomain.CurrentDomain.BaseDirectory;


        protected override void OnStartup(StartupEventArgs e)
        {
            BugReporter.Init("TormeDex.exe","OA",AppVersion.ver,currentPath);
            base.OnStartup(e);
        }
    }
}
