using System.IO;
using System.Windows;
using Obraro;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The config path comes first: the bug reporter, the activation check and the Main window
        /// all read it. The monitor is started with the menu's own command line, which carries
        /// "monitorstatus:X root monitorpath" when the monitor restarts the menu.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            Utils.ConfigFilePath = Utils.GetConfigFilePath();
            Current.Properties["ConfigFilePath"] = Utils.ConfigFilePath;
            // The report prefix is not named anywhere in the code; "IX" is chosen here.
            BugReporter.Init("IxnoDex.exe", "IX", AppVersion.ver, Path.GetDirectoryName(Utils.ConfigFilePath));
            Utils.Init();
            ObmeVia.MonitorStarter.Start(e.Args, ObmeVia.MonitorStarter.DoExtractMonitor);
            base.OnStartup(e);
        }
    }
}
