/*
 * Exports an exclude list as a command-line tool. The constructor stores a target path and a list
 * kind parsed from args. DoTaak parses the kind again from args position 4 and takes the target
 * from position 3. It passes both to ProcessSnapshot.ExportExcludeList and then cleans up the
 * process; no report is created.
 */
namespace ObmeVia
{
  public class ToolExcludeList : ToolLogicBase, IWisbaar
  {
    public string TargetPath { get; private set; }

    public enumExcludeListType LijstSoort { get; private set; }

    public ToolExcludeList( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.TargetPath = this.GetPathFromCmdLineArg(args, 1);
      string item = this.GetItemFromCmdLineArg(args, 2);
      // version is the default handed to Lib.StringToEnum for a kind that cannot be read from
      // argument 2.
      this.LijstSoort = Lib.StringToEnum(item, enumExcludeListType.version);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_excludelist"; }
    }

    public override string ToolName
    {
      get { return "Create exclude list."; }
    }

    public override string WaitingDesc
    {
      get { return "Creating exclude list, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[2]
        {
          "TargetPath",
          "LijstSoort"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex<string>(args, 4, string.Empty);
      // The kind is parsed here again from position 4 with the same version default, independent
      // of LijstSoort.
      enumExcludeListType enumExcludeListType = Lib.StringToEnum(itemFromIndex2, enumExcludeListType.version);
      ProcessSnapshot processSnapshot = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
      processSnapshot.ExportExcludeList(itemFromIndex, enumExcludeListType);
      Wisser.RuimOp<ProcessSnapshot>(processSnapshot);
    }
  }
}
