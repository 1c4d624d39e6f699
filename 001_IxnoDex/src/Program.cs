using Obraro;
using IxnoDex;
using System;
using System.IO;
using System.Reflection;
using System.Threading;

public class Program
{
    ///<summary>
    ///The main entry point for the application.
    ///</summary>
    [STAThread]
    public static void Main()
    {
        // The restart flag is cleared and saved before the single-instance check, so it is reset
        // even when this process then exits because another instance holds the mutex.
        if (IxnoDex.Properties.Settings.Default.IsRestarting == true)
        {
            IxnoDex.Properties.Settings.Default.IsRestarting = false;
            IxnoDex.Properties.Settings.Default.Save();
        }

        //Run as single instance
        string path = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
        // Mutex names may not contain a backslash outside the Global\ or Local\ prefix, so every
        // separator becomes "-"; a UNC "\\" start collapses to a single "-" first.
        path = path.Replace("/", @"\");
        path = path.Replace(@"\\", "-");
        path = path.Replace(@"\", "-");
        // One mutex per install folder: copies in different folders run side by side, a second
        // start in the same folder finds the mutex held and returns without starting the
        // application.
        Mutex m = new Mutex(true, path);
        if (m.WaitOne(TimeSpan.Zero, true))
        {
            StartApplication();
            // Reached only after the WPF application has returned, so the mutex stays held for the
            // whole run.
            m.ReleaseMutex();
        }

    }

    /// <summary>
    /// Start de applicatie. Laad embedded resources en behandel unexpected errors goed.
    /// </summary>
    private static void StartApplication()
    {
        // Must be attached before App.Main runs, because the first type that needs an embedded
        // library is resolved through this handler.
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnResolveAssembly);
        try
        {
            IxnoDex.App.Main();
        }
        catch (Exception ex)
        {
            // Any exception that escapes the application ends up here and is reported under code
            // 10 instead of closing the process unreported.
            Utils.ReportFatalBug(10, ex);
        }
    }

    /// <summary>
    /// Laad embedded resources (assemblies) in vanuit speciale map.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
    {
        //Om precies uit te zoeken welke assembly een probleem geeft, gebruik Fuslogvw.exe.
        //Je moet dan wel eerst de registery aanpassen (zie de MSDN documentatie over fuslogvw.exe)

        string ResourceName = "";
        try
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            //Get the Name of the AssemblyFile
            var assemblyName = new AssemblyName(args.Name);
            var dllName = assemblyName.Name + ".dll";

            //Load from Embedded Resources - This function is not called if the Assembly is in the Application Folder
            ResourceName = dllName;
            // Satellite assemblies are looked up under "<culture>\<name>.dll"; for example, an
            // nl-NL resource of Foo becomes "nl-NL\Foo.dll".
            if (assemblyName.CultureInfo != null && !assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture))
            {
                ResourceName = String.Format("{0}\\{1}", assemblyName.CultureInfo, dllName);
            }

            using (var stream = thisAssembly.GetManifestResourceStream(ResourceName))
            {
                if (stream == null)
                    return null;//OnError
                var block = new byte[stream.Length];
                // A single Read is assumed to fill the whole buffer.
                stream.Read(block, 0, block.Length);
                return Assembly.Load(block);
            }
        }
        catch (Exception ex)
        {
            // Resolution failures are reported under code 14, with the resource name that was
            // tried.
            BugReporter.ReportBug(14, " (" + ResourceName + ") - ", ex, "");
            return null;//OnError
        }
    }
}
