/*
 * Runs a silent check as a command-line tool. The constructor stores an output directory and a
 * force flag. DoTaak passes args position 3 and a true/false flag from position 4 to
 * ProcessSnapshot.StartSilentCheck, which logs into a ToolReport. That report is saved to the
 * default report path once the snapshot process is cleaned up.
 */
namespace ObmeVia
{
  public class ToolCheck : ToolLogicBase, IWisbaar
  {
    public string OutputDir { get; private set; }

    public bool ForceNormal { get; private set; }

    public ToolCheck( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.OutputDir = this.GetPathFromCmdLineArg(args, 1);
      // ForceNormal is true only when argument 2 equals the literal force_normal under ordinary
      // string equality; any other value, or no argument, gives false.
      this.ForceNormal = this.GetItemFromCmdLineArg(args, 2) == "force_normal";
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_check"; }
    }

    public override string ToolName
    {
      get { return "Check"; }
    }

    public override string WaitingDesc
    {
      get { return "Executing silent check, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[2]
        {
          "OutputDir",
          "ForceNormal"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      // A missing position 4 defaults to "false", so the flag is set only when that argument
      // matches "true".
      bool flag = Lib.IsGelijk(Lib.GetItemFromIndex<string>(args, 4, "false"), "true");
      ToolReport toolReport = new ToolReport("Check", AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath));
      ProcessSnapshot processSnapshot = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting, toolReport);
      processSnapshot.StartSilentCheck(itemFromIndex, flag);
      Wisser.RuimOp<ProcessSnapshot>(processSnapshot);
      toolReport.SaveAs(this.DefaultReportPath);
    }
  }
}
