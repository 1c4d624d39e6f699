/*
 * Runs the application merge as a command-line tool. The constructor stores two path arguments as
 * properties. DoTaak runs on a BackgroundWorker and reads its own inputs from args. It builds a
 * ToolReport rooted at the directory derived from the monitor config path, has ProcessRelease
 * create the merge files, cleans up the process object and saves the report.
 */
namespace ObmeVia
{
  public class ToolAppMerge : ToolLogicBase, IWisbaar
  {
    public string SrcFilePath { get; private set; }

    public string ReportPath { get; private set; }

    public ToolAppMerge( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.SrcFilePath = this.GetPathFromCmdLineArg(args, 1);
      this.ReportPath = this.GetPathFromCmdLineArg(args, 2);
    }

    /// <summary>
    /// Releases this tool's loop worker and stores DisposeLoopWorker's result back in _worker
    /// before the base teardown runs.
    /// </summary>
    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_appmerge"; }
    }

    public override string ToolName
    {
      get { return "Merge applications"; }
    }

    public override string WaitingDesc
    {
      get { return "Creating temporary regfiles, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[2]
        {
          "SrcFilePath",
          "ReportPath"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      // The merge source comes from args position 3 and the report destination from position 4; a
      // missing position gives an empty string.
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex<string>(args, 4, string.Empty);
      string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
      ToolReport toolReport = new ToolReport("Versie updater.", rootOnwijsDirectory);
      ProcessRelease processRelease = new ProcessRelease(bw, serviceTag, monitorConfigPath, isTesting, toolReport);
      processRelease.CreateAppMergeFiles(itemFromIndex);
      Wisser.RuimOp<ProcessRelease>(processRelease);
      // The report is saved last, after ProcessRelease has finished writing to it and been cleaned
      // up.
      toolReport.SaveAs(itemFromIndex2);
    }
  }
}
