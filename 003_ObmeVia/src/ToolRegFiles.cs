/*
 * Creates registration files in a target directory as a command-line tool. DoTaak does nothing
 * when args position 3 is empty. Otherwise it builds a ToolReport and runs
 * ProcessRelease.CreateRegFiles only if the report's root check on the monitor config passes. The
 * report is always written as log_maak_reg_files.txt in the target directory and is opened only
 * when errors were logged.
 */
namespace ObmeVia
{
  public class ToolRegFiles : ToolLogicBase, IWisbaar
  {
    public string TargetDir { get; private set; }

    public ToolRegFiles( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.TargetDir = this.GetPathFromCmdLineArg(args, 1);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_regfiles"; }
    }

    public override string ToolName
    {
      get { return "Create regfiles"; }
    }

    public override string WaitingDesc
    {
      get { return "Creating regfiles, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[1]
        {
          "TargetDir"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      if ( !string.IsNullOrEmpty(itemFromIndex) )
      {
        string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
        ToolReport report = new ToolReport("Create registration files", rootOnwijsDirectory);
        // When CheckRoot fails no registration files are created, but the report is still saved
        // below.
        if ( report.CheckRoot(monitorConfigPath) )
        {
          ProcessRelease processRelease = new ProcessRelease(bw, serviceTag, monitorConfigPath, isTesting, report);
          processRelease.CreateRegFiles(itemFromIndex);
          Wisser.RuimOp<ProcessRelease>(processRelease);
        }
        string text = System.IO.Path.Combine(itemFromIndex, "log_maak_reg_files.txt");
        // The file's directory is created first so SaveAs can write into a target directory that
        // does not exist yet.
        Lib.IO.CreateFileDir(text);
        report.SaveAs(text);
        if ( report.HasErrors )
        {
          report.OpenReport();
        }
      }
    }
  }
}
