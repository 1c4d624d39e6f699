/*
 * Starts the WPF application by choosing its first window from the command-line arguments, then
 * either hands control to that window or shuts down when another copy of the executable is already
 * running. GetUriString stores the arguments on ToolLogicBase and returns a XAML path. OnStartup
 * sets StartupUri from that path, installs the domain-wide exception handler, and runs the
 * single-instance check last.
 */
using System;
using System.Windows;
using ObmeVia;

namespace BriteMex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static System.Threading.Mutex _appMutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string uriString = GetUriString(e.Args);
                
            // Under Visual Studio a fixed tool_packageupdate argument list replaces the real one,
            // and GetUriString runs a second time, so ToolLogicBase.CommandlineArgs ends up
            // holding this list and the tool window is chosen.
            if (ObmeVia.Utils.IsInVisualStudio()){
                uriString = GetUriString(new[]{"tool_packageupdate","/m=db_update", "DEBUG_NL[1.25.0.1]",  "x", "exclude.xml", "packageupdate", "x"});
            }
            
            StartupUri = new System.Uri(uriString, UriKind.RelativeOrAbsolute);
            // With explicit shutdown, closing the last window does not end the process; it exits
            // only when Shutdown is called, as SingleInstanceStartup does.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ObmeVia.TopLevelExceptionHandler.CurrentDomain_UnhandledException);
            SingleInstanceStartup();
        }

        private string GetUriString(string[] args)
        {
            // Side effect: the arguments are kept on ToolLogicBase, and each call overwrites the
            // previous ones.
            ToolLogicBase.CommandlineArgs = args;
            string uriString = @"src/UpdateWindowWPF.xaml";
            // The update window is the default; if any of these Lib.LijstBevatString checks of
            // args against a tool_ name returns true, the tool window is used instead.
            if (
                    Lib.LijstBevatString(args, @"tool_snapshot") ||
                    Lib.LijstBevatString(args, @"tool_help") ||
                    Lib.LijstBevatString(args, @"tool_compare") ||
                    Lib.LijstBevatString(args, @"tool_smartcompare") ||
                    Lib.LijstBevatString(args, @"tool_appcompare") ||
                    Lib.LijstBevatString(args, @"tool_version") ||
                    Lib.LijstBevatString(args, @"tool_packageupdate") ||
                    Lib.LijstBevatString(args, @"tool_uploadupdate") ||
                    Lib.LijstBevatString(args, @"tool_excludelist") ||
                    Lib.LijstBevatString(args, @"tool_check") ||
                    Lib.LijstBevatString(args, @"tool_install") ||
                    Lib.LijstBevatString(args, @"tool_appmerge") ||
                    Lib.LijstBevatString(args, @"tool_regfiles") ||
                    Lib.LijstBevatString(args, @"tool_corappversion") ||
                    Lib.LijstBevatString(args, @"tool_URS")
                )
            {
                uriString = @"src/ToolWindowWPF.xaml";
            }
            return uriString;
        }

        void SingleInstanceStartup()
        {
            //Single instance applicatie:
            string exeShortName = System.IO.Path.GetFileName(Utils.GetExePath());
            // The count includes this process, so a value above 1 means at least one other process
            // with the same executable file name is running.
            int aantalVanDezeApp = Utils.ProcessCount(exeShortName);
            if (aantalVanDezeApp > 1)
            {
                //Ruim watchpath op, zodat bij het starten geen verwarring ontstaat over laatst gebruikte watchpath:
                string watchpath = AppPars.IO.GetWatchFilePath();
                Lib.IO.DeleteFile(watchpath);
                Application.Current.Shutdown();
            }
        }

    }
}
