/*
 * Produces the help document as a command-line tool. The optional tool keyword from args position
 * 3 goes, with a ToolReport, to ProcessToolOnly.StartCreateHelp. The report is then saved to the
 * help path from AppPars and opened.
 */
namespace ObmeVia
{
  public class ToolHelp : ToolLogicBase, IWisbaar
  {
    /// <summary>
    /// The DocToolArg attribute supplies the description shown for this argument when help is
    /// generated.
    /// </summary>
    [DocToolArg("Optioneel: Filtering op welke tool getoond wordt.")]
    public string ArgToolName { get; private set; }

    public ToolHelp( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.ArgToolName = this.GetItemFromCmdLineArg(args, 1);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_help"; }
    }

    public override string ToolName
    {
      get { return "Create help"; }
    }

    public override string WaitingDesc
    {
      get { return "Creating help, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[1]
        {
          "ArgToolName"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
      ToolReport toolReport = new ToolReport("Create help file.", rootOnwijsDirectory);
      ProcessToolOnly processToolOnly = new ProcessToolOnly(bw, serviceTag, monitorConfigPath, isTesting, toolReport);
      processToolOnly.StartCreateHelp(itemFromIndex, toolReport);
      Wisser.RuimOp<ProcessToolOnly>(processToolOnly);
      // The summary is switched off after processing and before saving, so the summary section is
      // left out of the saved help file.
      toolReport.IncludeSummary = false;
      toolReport.SaveAs(AppPars.IO.GetToolHelpPath());
      toolReport.OpenReport();
    }
  }
}
