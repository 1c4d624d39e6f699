using System;
using System.Diagnostics;
using System.IO;

namespace Obraro
{
    /// <summary>
    /// Starts another program from its own folder and waits until it exits. A failed start is
    /// reported, not thrown.
    /// </summary>
    public static class ExeLoader
    {
        public static void StartApplication(string path, string arguments)
        {
            try
            {
                var info = new ProcessStartInfo(path, arguments) { WorkingDirectory = Path.GetDirectoryName(path) };
                using (Process p = Process.Start(info)) p?.WaitForExit();
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(13, path, e);
            }
        }
    }
}
