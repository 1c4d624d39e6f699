/*
 * Uploads a package update as a command-line tool. DoTaak takes the version file path from args
 * position 3 and starts a ToolReport that records the active switches and the command-line
 * arguments. ProcessSnapshot.UploadUpdate logs into that report. The snapshot process is then
 * cleaned up and the report is saved to the tool's default report path.
 */
namespace ObmeVia
{
  public class ToolUploadUpdate : ToolLogicBase, IWisbaar
  {
    public string VersionFilePath { get; private set; }

    public ToolUploadUpdate( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.VersionFilePath = this.GetPathFromCmdLineArg(args, 1);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_uploadupdate"; }
    }

    public override string ToolName
    {
      get { return "Package update uploader"; }
    }

    public override string WaitingDesc
    {
      get { return "Uploading package update, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[1]
        {
          "VersionFilePath"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);

      string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
      ToolReport toolReport = new ToolReport("Upload package update", rootOnwijsDirectory);
      // Switch and argument information is written before the upload, so it appears ahead of
      // anything the upload logs.
      toolReport.AddSwitchInfo(switchFlags);
      toolReport.AddCommandlineArgInfo<ToolUploadUpdate>(args);
      // ProcessSnapshot is created without the report; the report reaches it only through the
      // UploadUpdate call.
      ProcessSnapshot processSnapshot = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
      processSnapshot.UploadUpdate(itemFromIndex, toolReport);
      Wisser.RuimOp<ProcessSnapshot>(processSnapshot);
      string defaultReportPath = this.DefaultReportPath;
      toolReport.SaveAs(defaultReportPath);
    }
  }
}
