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
        /// all read it. The monitor is started by the Main window (InitApplication), once it knows
        /// whether the menu is new.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            Utils.ConfigFilePath = Utils.GetConfigFilePath();
            Current.Properties["ConfigFilePath"] = Utils.ConfigFilePath;
            // The report prefix is not named anywhere in the code; "IX" is chosen here.
            BugReporter.Init("IxnoDex.exe", "IX", AppVersion.ver, Path.GetDirectoryName(Utils.ConfigFilePath));
            Utils.Init();
            base.OnStartup(e);
        }
    }
}
