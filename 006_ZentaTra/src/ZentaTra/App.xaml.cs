/*
 * Decides at startup which config file and menu argument to use and stores them in
 * Application.Properties. It then initialises the bug reporter and settings and chooses the first
 * window. Any unhandled exception on the UI dispatcher is reported, and the process is then
 * killed.
 */
using System;
using System.Linq;
using System.Windows;

namespace ZentaTra
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : System.Windows.Application
	{
		public App()
		{
			this.Dispatcher.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
		}

		protected override void OnStartup(StartupEventArgs e)
        {
            // With no arguments the default config path under the program folder's data directory
            // is used.
            bool arraylenghtcondition = e.Args != null && e.Args.Count() > 0;
            if (arraylenghtcondition)
            {
                
                // A first argument containing "?" sets only ShowHelp, so ConfigFilePath stays
                // unset on this path.
                if (arraylenghtcondition && e.Args[0].Contains("?"))
                {
                    Current.Properties["ShowHelp"] = "true";
                }
                else
                {


                    var programFolder = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);



                    string configfileFull = e.Args[0];

                    if (!configfileFull.Contains(programFolder)) configfileFull = System.IO.Path.Combine(programFolder, configfileFull);

                    // A missing file falls back to data\ConfigFile.xml beside the executable.
                    if (!System.IO.File.Exists(configfileFull))
                    {
                        configfileFull = System.IO.Path.Combine(programFolder, "data");
                        configfileFull = System.IO.Path.Combine(configfileFull, "ConfigFile.xml");
                    }

                    Current.Properties["ConfigFilePath"] = configfileFull;

                    // The second argument, when present, becomes MenuProgramma, and otherwise it
                    // is set to empty.
                    if (e.Args.Count() > 1)
                    {
                        Current.Properties["MenuProgramma"] = e.Args[1];
                    }
                    else
                    {
                        Current.Properties["MenuProgramma"] = "";
                    }
                }
            
            }
            else
            {
                var programFolder = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

                programFolder = System.IO.Path.Combine(programFolder, "data");
                programFolder = System.IO.Path.Combine(programFolder, "ConfigFile.xml");

                Current.Properties["ConfigFilePath"] = programFolder;

                Current.Properties["MenuProgramma"] = "";
            }

            // The bug reporter is pointed at the config file's directory, so the config path has
            // to be stored before this call.
            Obraro.BugReporter.Init("ZentaTra.exe", "TT", MainControl.ver, System.IO.Path.GetDirectoryName((string)Current.Properties["ConfigFilePath"]));
            ZentaTraToolbox.GetSettings();
            // StartupUri is read after startup handling, so setting it here chooses whether
            // MainWindow or MainWPFWindow opens first.
            if (ZentaTraToolbox.forceSur40) StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute);
            else StartupUri = new Uri("MainWPFWindow.xaml", UriKind.RelativeOrAbsolute);

            base.OnStartup(e);
        }

		protected override void OnExit(ExitEventArgs e)
		{

			base.OnExit(e);
		}

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The exception handler reads ConfigFilePath, so it depends on OnStartup having stored
            // it.
            var configfile = Current.Properties["ConfigFilePath"].ToString();
            var programfolder = System.IO.Path.GetDirectoryName(configfile);
            // Two levels up from the file: C:\App\data\ConfigFile.xml gives C:\App\data, then
            // C:\App.
            var mainfolder = System.IO.Path.GetDirectoryName(programfolder);

            // Under the Surface runtime the report carries no folder or exception.
            if (Obraro.Utils.CheckSurfaceRuntime())
            {
                Obraro.BugReporter.ReportBug(62, "", null);
            }
            else
            {
                Obraro.BugReporter.ReportBug(13, mainfolder, e.Exception);
            }

            try
            {
                if (!System.IO.File.Exists(configfile))
                {
                }
                else
                {
                }


            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(31, ex);
            }

            try
            {
                // The process is ended right after reporting, so the UI never resumes after an
                // unhandled exception; a failure to kill is reported instead.
                System.Diagnostics.Process cp = System.Diagnostics.Process.GetCurrentProcess(); cp.Kill();
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(41, ex);
            }

        }
	}
}
