/*
 * Corrects application versions as a command-line tool. The constructor records a source
 * directory, a release key and a report file from args positions 1 to 3, and ArgPropNames exposes
 * these for help output. DoTaak uses args positions 3 and 4 as the inputs to
 * ProcessRelease.CorrectAppVersions and position 5 as the file the ToolReport is written to;
 * missing positions become empty strings.
 */
namespace ObmeVia
{
  public class ToolCorAppVersion : ToolLogicBase, IWisbaar
  {
    public string SourceDir { get; private set; }

    public string ReleaseKey { get; private set; }

    public string ReportFile { get; private set; }

    public ToolCorAppVersion( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.SourceDir = this.GetPathFromCmdLineArg(args, 1);
      // ReleaseKey is read as a plain item, not through the path helper used for the arguments on
      // either side of it.
      this.ReleaseKey = this.GetItemFromCmdLineArg(args, 2);
      this.ReportFile = this.GetPathFromCmdLineArg(args, 3);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_corappversion"; }
    }

    public override string ToolName
    {
      get { return "Version corrector."; }
    }

    public override string WaitingDesc
    {
      get { return "Updating versions, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[3]
        {
          "SourceDir",
          "ReleaseKey",
          "ReportFile"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex<string>(args, 4, string.Empty);
      string itemFromIndex3 = Lib.GetItemFromIndex<string>(args, 5, string.Empty);
      string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
      ToolReport toolReport = new ToolReport("Correct merged apps.", rootOnwijsDirectory);
      ProcessRelease processRelease = new ProcessRelease(bw, serviceTag, monitorConfigPath, isTesting, toolReport);
      processRelease.CorrectAppVersions(itemFromIndex, itemFromIndex2);
      // Here the report is saved before ProcessRelease is cleaned up, the reverse of the order
      // used by the merge tool.
      toolReport.SaveAs(itemFromIndex3);
      Wisser.RuimOp<ProcessRelease>(processRelease);
    }
  }
}
