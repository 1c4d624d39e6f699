/*
 * Runs a smart snapshot compare as a command-line tool. The constructor records two snapshot paths
 * and a target directory. DoTaak takes the reference and current snapshot paths from args
 * positions 3 and 4 and the target directory from position 5. ProcessSnapshot.CompareSnapshots
 * then writes CompareRequest.xml in that directory, using the SmartCompare request type. A
 * Stopwatch times creation, comparison and cleanup.
 */
namespace ObmeVia
{
  public class ToolSmartCompare : ToolLogicBase, IWisbaar
  {
    public string RefSnapshotPath { get; private set; }

    public string SnapshotPath { get; private set; }

    public string TargetDir { get; private set; }

    public ToolSmartCompare( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.RefSnapshotPath = this.GetPathFromCmdLineArg(args, 1);
      this.SnapshotPath = this.GetPathFromCmdLineArg(args, 2);
      this.TargetDir = this.GetPathFromCmdLineArg(args, 3);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_smartcompare"; }
    }

    public override string ToolName
    {
      get { return "Snapshot smart compare"; }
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
          "TargetDir"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      string itemFromIndex = Lib.GetItemFromIndex<string>(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex<string>(args, 4, string.Empty);
      string itemFromIndex3 = Lib.GetItemFromIndex<string>(args, 5, string.Empty);
      System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
      stopwatch.Start();
      ProcessSnapshot processSnapshot = new ProcessSnapshot(bw, serviceTag, monitorConfigPath, isTesting);
      // The result file name is fixed: a target of C:\out sends the request to
      // C:\out\CompareRequest.xml, and an empty target gives the bare file name, which resolves
      // against the working directory.
      string text = System.IO.Path.Combine(itemFromIndex3, "CompareRequest.xml");
      processSnapshot.CompareSnapshots(itemFromIndex, itemFromIndex2, text, enumSnapshotRequestType.SmartCompare);
      Wisser.RuimOp<ProcessSnapshot>(processSnapshot);
      stopwatch.Stop();
      long elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
    }
  }
}
