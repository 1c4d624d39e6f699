/*
 * Command-line tool that creates a snapshot file, optionally using an exclude list. The
 * constructor keeps the paths from argument positions 1 and 2 in its properties. DoTaak reads the
 * target and exclude file from positions 3 and 4, checks the package root through the report, and
 * runs ProcessSnapshot.CreateSnapshot only if that check passes. A report file is written only
 * when errors were recorded.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace ObmeVia
{
    public class ToolSnapshot : ToolLogicBase, IWisbaar
    {
        #region properties


        public string SnapshotPath { get; private set; }

        public string ExcludeFilePath { get; private set; }

        #endregion

        public ToolSnapshot(ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args)
            : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
        {
            this.SnapshotPath = this.GetPathFromCmdLineArg(args, 1);
            this.ExcludeFilePath = this.GetPathFromCmdLineArg(args, 2);
        }

        #region dispose

        public override void Vernietig()
        {
            _worker = DisposeLoopWorker(_worker);
            base.Vernietig();
        }

        #endregion
        #region ToolBase implementation

        public override string CmdLineKeyWord
        {
            get { return "tool_snapshot"; }
        }

        public override string ToolName
        {
            get { return "Snapshot"; }
        }

        public override string WaitingDesc
        {
            get { return "Creating snapshot, please wait."; }
        }

        public override string[] ArgPropNames { get { return new string[] { "SnapshotPath", "ExcludeFilePath" }; } }

        /// <summary>
        /// Builds the command line that starts this tool. For example, 'mon.exe', 'snap.xml' and
        /// 'excl.xml' give 'mon.exe tool_snapshot snap.xml excl.xml'. The parts are joined with
        /// single spaces and no quotes.
        /// </summary>
        public static string GetCmdCreateSnapshot(string exePath, string targetFileName, string excludeFileName)
        {
            return exePath + " tool_snapshot " + targetFileName + " " + excludeFileName;
        }

        protected override void DoTaak(BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags)
        {
            var arg1 = Lib.GetItemFromIndex(
                args,
                3,
                string.Empty);

            var arg2 = Lib.GetItemFromIndex(
                args,
                4,
                string.Empty);

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // initialisatie rapport
            var rootPackageDir = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
            var rapport = new ToolReport("Create snapshot", rootPackageDir);
            // When the root check fails, the snapshot step is skipped entirely and only the error
            // handling below runs.
            if (rapport.CheckRoot(monitorConfigPath))
            {
                var processor = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
                processor.CreateSnapshot(arg1, arg2, true, false);

                processor = Wisser.RuimOp(processor);

            }

            stopWatch.Stop();
            var timeUsed = stopWatch.ElapsedMilliseconds;

            // Melden indien errors
            if (rapport.HasErrors)
            {
                // The error report goes next to the target file with a .txt extension; for
                // example, out\snap.xml gives out\snap.txt. Its directory is created before
                // saving.
                var errorReportPath = Path.ChangeExtension(arg1, ".txt");
                Lib.IO.CreateFileDir(errorReportPath);

                rapport.SaveAs(errorReportPath);

                if (rapport.HasErrors)
                {
                    // output naar scherm als die niet goed weggeschreven kan worden.
                    rapport.OpenReport();
                }
            }
        }

        #endregion

    }
}
