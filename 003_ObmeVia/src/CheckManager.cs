using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ObmeVia
{
    /// <summary>
    /// The silent check of tool_check: every app exe of the packages is started in its check mode
    /// (`App.exe silentcheck "&lt;dir&gt;"`, or `App.exe check` with forceNormal) and writes its check
    /// log into its own folder under the output directory. CheckSummary.xml there lists each exe
    /// with its version, the check it ran and its log folder.
    /// </summary>
    public class CheckManager : IWisbaar
    {
        public const string cFileNameCheckSummary = "CheckSummary.xml";
        private const int cCheckTimeoutMs = 10 * 60 * 1000;

        private Updater _parentUpdater;
        private StatusManager _statusManager;
        private StatusDispatcher _msgSender;

        public CheckManager(Updater parent, StatusManager statusManager, StatusDispatcher msgSender)
        {
            _parentUpdater = parent;
            _statusManager = statusManager;
            _msgSender = msgSender;
        }

        public void Vernietig()
        {
            _parentUpdater = null;
            _statusManager = null;
            _msgSender = null;
        }

        public void StartSilentCheck(string outputDir, bool forceNormal, FlagBase flag)
        {
            if (string.IsNullOrEmpty(outputDir))
            {
                _msgSender.ReportErrorTekst("No output directory given.");
                return;
            }
            Directory.CreateDirectory(outputDir);
            var master = XmlCheckMasterFile.Create(Path.Combine(outputDir, cFileNameCheckSummary));
            // The monitor, its installer copy and the menu are no apps with a check mode.
            var skip = new[] { Path.GetFileName(Utils.GetExePath()), AppPars.cFileNameMonitorInstallerExe, _statusManager.NameIxnoDexProcess + ".exe" };
            var exes = StatusManager.GetPackages(_statusManager.RootOnwijsDirectory)
                .Where(p => Directory.Exists(p.PackagePath))
                .SelectMany(p => Directory.GetFiles(p.PackagePath, "*.exe", SearchOption.AllDirectories))
                .Where(x => !x.Split(Path.DirectorySeparatorChar, '\\').Any(d => Lib.IsGelijk(d, AppPars.cDirDownload)))
                .Where(x => !skip.Any(s => Lib.IsGelijk(s, Path.GetFileName(x))))
                .Distinct().ToList();
            int index = 0;
            foreach (var exe in exes)
            {
                if (!flag.CanContinue) break;
                index++;
                string checkDir = index.ToString("000") + "_" + Path.GetFileNameWithoutExtension(exe);
                string checkPath = Path.Combine(outputDir, checkDir);
                var args = forceNormal ? new[] { "check" } : new[] { "silentcheck", Lib.Kootjes(checkPath) };
                Directory.CreateDirectory(checkPath);
                bool ran = RunCheck(exe, args);
                bool hasLog = ran && Directory.EnumerateFileSystemEntries(checkPath).Any();
                // An engine app that packed its resources keeps the packer's log beside its exe.
                bool isPacked = File.Exists(Path.Combine(Path.GetDirectoryName(exe), "inpak_log.txt"));
                master.RegisterExe(exe, ran && !forceNormal, ran && forceNormal, isPacked, VersionHelper.GetFileVersion(exe), hasLog ? checkDir : string.Empty);
                _msgSender.ReportLogRegel(Path.GetFileName(exe) + (ran ? " checked." : " has no check mode."));
            }
            master.Save();
            _msgSender.ReportLogRegel(exes.Count.ToString() + " app(s) found, " + master.GetLogCount().ToString() + " check log(s) in " + outputDir + ".");
        }

        /// <summary>
        /// True when the exe ran its check to the end with exit code 0.
        /// </summary>
        private bool RunCheck(string exe, string[] args)
        {
            try
            {
                using (var process = Process.Start(new ProcessStartInfo(exe, string.Join(" ", args)) { UseShellExecute = false }))
                {
                    if (process == null) return false;
                    if (!process.WaitForExit(cCheckTimeoutMs))
                    {
                        process.Kill();
                        return false;
                    }
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                _msgSender.SendDebugLine(Path.GetFileName(exe) + ": " + ex.Message);
                return false;
            }
        }
    }
}
