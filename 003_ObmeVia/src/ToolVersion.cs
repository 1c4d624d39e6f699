/*
 * Command-line tool that writes a version file from a reference snapshot, a new snapshot and an
 * exclude list. The constructor keeps positions 1 to 4 as paths and position 5 as the target
 * version. DoTaak reads its own values from positions 3 to 7, with empty defaults, and passes them
 * to ProcessSnapshot.CreateVersionFile. No report is built here.
 */
using System;
using System.ComponentModel;

namespace ObmeVia
{
    public class ToolVersion : ToolLogicBase, IWisbaar
    {
        #region properties

        public string RefSnapshotPath { get; private set; }

        public string SnapshotPath { get; private set; }

        public string ExcludeListPath { get; private set; }

        public string ResultPath { get; private set; }

        public string TargetVersion { get; private set; }

        #endregion

        public ToolVersion(ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args)
            : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
        {
            this.RefSnapshotPath = this.GetPathFromCmdLineArg(args, 1);
            this.SnapshotPath = this.GetPathFromCmdLineArg(args, 2);
            this.ExcludeListPath = this.GetPathFromCmdLineArg(args, 3);
            this.ResultPath = this.GetPathFromCmdLineArg(args, 4);
            this.TargetVersion = this.GetItemFromCmdLineArg(args, 5);
        }

        #region dispose

        /// <summary>
        /// Releases the loop worker before the base cleanup.
        /// </summary>
        public override void Vernietig()
        {
            _worker = DisposeLoopWorker(_worker);
            base.Vernietig();
        }

        #endregion
        #region ToolBase implementation

        public override string CmdLineKeyWord
        {
            get { return @"tool_version"; }
        }

        public override string ToolName
        {
            get { return "Version file creator"; }
        }

        public override string WaitingDesc
        {
            get { return "Create version file, please wait."; }
        }

        public override string[] ArgPropNames
        {
            // Same order as the constructor reads positions 1 to 5.
            get { return new string[] { "RefSnapshotPath", "SnapshotPath", "ExcludeListPath", "ResultPath", "TargetVersion" }; }
        }

        /// <summary>
        /// There is no mode switch: the source type is always local files. The processor is
        /// released as soon as the call returns.
        /// </summary>
        protected override void DoTaak(BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags)
        {
            var refsnapshot = Lib.GetItemFromIndex(
                args,
                3,
                string.Empty);

            var snapshot = Lib.GetItemFromIndex(
                args,
                4,
                string.Empty);

            var excludepath = Lib.GetItemFromIndex(
                args,
                5,
                string.Empty);

            var resultpath = Lib.GetItemFromIndex(
                args,
                6,
                string.Empty);

            var targetversion = Lib.GetItemFromIndex(
                args,
                7,
                string.Empty);

            var processor = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
            processor.CreateVersionFile(refsnapshot, snapshot, excludepath, resultpath, targetversion, enumSnapshotSourceType.localfiles);
            processor = Wisser.RuimOp(processor);
        }

        #endregion

    }

}
