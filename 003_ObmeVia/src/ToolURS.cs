/*
 * Uploads a release snapshot as a command-line tool. The constructor records the snapshot file and
 * log file paths. DoTaak takes the snapshot from args position 3 and the log destination from
 * position 4. ProcessRelease.UploadReleaseSnapshot writes into a ToolReport rooted at the
 * directory derived from the monitor config path, and that report is saved before the process
 * object is cleaned up.
 */
namespace ObmeVia
{
  public class ToolURS : ToolLogicBase, IWisbaar
  {
    public string SnapshotFile { get; private set; }

    public string LogFile { get; private set; }

    public ToolURS( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.SnapshotFile = this.GetPathFromCmdLineArg(args, 1);
      this.LogFile = this.GetPathFromCmdLineArg(args, 2);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_URS"; }
    }

    public override string ToolName
    {
      get { return "Upload release snapshot"; }
    }

    public override string WaitingDesc
    {
      get { return "Uploading snapshot, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[2]
        {
          "SnapshotFile",
          "LogFile"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex<string>(args, 4, string.Empty);
      string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
      ToolReport toolReport = new ToolReport("Snapshot Upload", rootOnwijsDirectory);
      ProcessRelease processRelease = new ProcessRelease(bw, serviceTag, monitorConfigPath, isTesting, toolReport);
      // The same ToolReport is given both to the ProcessRelease constructor and to the upload
      // call.
      processRelease.UploadReleaseSnapshot(itemFromIndex, toolReport);
      // An empty position 4 passes an empty path to SaveAs.
      toolReport.SaveAs(itemFromIndex2);
      Wisser.RuimOp<ProcessRelease>(processRelease);
    }
  }
}
