/*
 * Compares two snapshots as a command-line tool. The constructor reads the reference snapshot,
 * snapshot and result paths from args positions 1 to 3. DoTaak passes the snapshot paths from
 * positions 3 and 4, together with the ResultPath property, to ProcessSnapshot.CompareSnapshots as
 * a standard compare, then cleans up the process. No ToolReport is built here, so ProcessSnapshot
 * is created without one.
 */
namespace ObmeVia
{
  public class ToolCompare : ToolLogicBase, IWisbaar
  {
    public string RefSnapshotPath { get; private set; }

    public string SnapshotPath { get; private set; }

    public string ResultPath { get; private set; }

    public ToolCompare( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.RefSnapshotPath = this.GetPathFromCmdLineArg(args, 1);
      this.SnapshotPath = this.GetPathFromCmdLineArg(args, 2);
      this.ResultPath = this.GetPathFromCmdLineArg(args, 3);
    }

    /// <summary>
    /// Releases the loop worker first and stores DisposeLoopWorker's result back in _worker, then
    /// lets the base class finish teardown.
    /// </summary>
    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_compare"; }
    }

    public override string ToolName
    {
      get { return "Snapshot compare"; }
    }

    public override string WaitingDesc
    {
      get { return "Comparing snapshots, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[3]
        {
          "RefSnapshotPath",
          "SnapshotPath",
          "ResultPath"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex<string>(args, 4, string.Empty);
      string itemFromIndex3 = Lib.GetItemFromIndex<string>(args, 5, string.Empty);
      ProcessSnapshot processSnapshot = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
      // The result destination is the ResultPath property filled in by the constructor, while the
      // two snapshot paths come straight from args.
      processSnapshot.CompareSnapshots(itemFromIndex, itemFromIndex2, this.ResultPath, enumSnapshotRequestType.StandardCompare);
      Wisser.RuimOp<ProcessSnapshot>(processSnapshot);
    }
  }
}
