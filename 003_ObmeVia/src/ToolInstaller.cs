/*
 * Installs updates when started by another program, then hands control back. The constructor reads
 * the calling and returning executable paths and a status string, and derives manual and testing
 * mode from that string. DoTaak closes the calling program and one other process by name, and
 * records the version of ObmeVia.exe beside the monitor config. It then runs ProcessInstall and
 * reads the version again. The comparison is written into the status string as the
 * IsInstallationDone flag, and the returning program is restarted with arguments built from that
 * status string.
 */
namespace ObmeVia
{
  public class ToolInstaller : ToolLogicBase, IWisbaar
  {
    public string CallingExePath { get; private set; }

    public string ReturningExePath { get; private set; }

    public string StatusString { get; private set; }

    public enumExcludeListType LijstSoort { get; private set; }

    public ToolInstaller( ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isStubTesting, string[] args )
      : base(main, serviceTag, monitorConfigPad, isStubTesting, args)
    {
      this.CallingExePath = this.GetPathFromCmdLineArg(args, 1);
      this.ReturningExePath = this.GetPathFromCmdLineArg(args, 2);
      this.StatusString = this.GetItemFromCmdLineArg(args, 3);
      // Manual mode is the opposite of the automatic mode reported by the status string; testing
      // mode is taken from the status string, with the current IsTesting passed in alongside.
      this.IsManual = !MonitorStatusString.IsAutomaticMode(this.StatusString, true);
      this.IsTesting = MonitorStatusString.IsTesting(this.StatusString, this.IsTesting);
    }

    public override void Vernietig()
    {
      this._worker = this.DisposeLoopWorker(this._worker);
      base.Vernietig();
    }

    public override string CmdLineKeyWord
    {
      get { return "tool_install"; }
    }

    public override string ToolName
    {
      get { return "Install updates."; }
    }

    public override string WaitingDesc
    {
      get { return "Installing updates, please wait."; }
    }

    public override string[] ArgPropNames
    {
      get
      {
        return new string[3]
        {
          "CallingExePath",
          "ReturningExePath",
          "StatusString"
        };
      }
    }

    protected override void DoTaak( System.ComponentModel.BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, System.Collections.Generic.IEnumerable<ToolSwitch> switchFlags )
    {
      // DoTaak uses args positions 3, 4 and 5 as the calling path, returning path and status
      // string.
      string itemFromIndex = Lib.GetItemFromIndex(args, 3, string.Empty);
      string itemFromIndex2 = Lib.GetItemFromIndex(args, 4, string.Empty);
      string itemFromIndex3 = Lib.GetItemFromIndex(args, 5, string.Empty);

      bool isLoggingMenuMonitorInteraction = MonitorStatusString.IsLoggingMenuMonitorInteraction(itemFromIndex3, false);
      ToolInstaller.CloseCallingApp(itemFromIndex);
      Utils.CloseProcessFromPathOrName("TormeDex.exe", null);

      string directoryName = System.IO.Path.GetDirectoryName(monitorConfigPath);
      string text = System.IO.Path.Combine(directoryName, "ObmeVia.exe");
      // The version of ObmeVia.exe is read before and after installation so the two readings can
      // be compared once ProcessInstall is done.
      string monitorVersion = Utils.GetMonitorVersion(text);
      ProcessInstall processInstall = new ProcessInstall(bw, serviceTag, monitorConfigPath, isTesting);
      processInstall.StartInstallatie(int.MaxValue, true);
      Wisser.RuimOp<ProcessInstall>(processInstall);
      string monitorVersion2 = Utils.GetMonitorVersion(text);
      // isInstallationDone is true exactly when the two version readings are equal strings.
      bool isInstallationDone = monitorVersion == monitorVersion2;
      itemFromIndex3 = MonitorStatusString.SetVlagValue(itemFromIndex3, "IsInstallationDone", isInstallationDone);
      // The returning program receives the status string that now carries the IsInstallationDone
      // flag.
      ToolInstaller.StartReturnApp(itemFromIndex2, itemFromIndex3, monitorConfigPath, itemFromIndex, isLoggingMenuMonitorInteraction);
    }

    private static void CloseCallingApp( string callingExePath )
    {
      if ( !string.IsNullOrEmpty(callingExePath) )
      {
        Utils.CloseProcessFromPathOrName(callingExePath, null);
      }
    }

    private static void StartReturnApp( string returningExePath, string statusString, string monitorConfigPath, string callingExePath, bool isLoggingMenuMonitorInteraction )
    {
      // Nothing is started when no returning path was given; otherwise the launch is logged before
      // the process starts.
      if ( !string.IsNullOrEmpty(returningExePath) )
      {
        string[] returnArgs = ToolInstaller.GetReturnArgs(statusString, monitorConfigPath, callingExePath);
        StartingLog.WriteStartApp(isLoggingMenuMonitorInteraction, returningExePath, returnArgs);
        Utils.StartProcess(returningExePath, returnArgs, null);
      }
    }

    /// <summary>
    /// The status string is always the first argument. The rest is added only when the status
    /// string asks for a return to the menu: the root directory, the calling path, noblocker when
    /// WindowsBlockingVlag is present and false, and the monitor-starter log switch when
    /// IsLoggingMenuMonitorInteraction is present and true. An absent flag adds nothing. For
    /// example, a return to the menu with WindowsBlockingVlag false gives [status, root,
    /// callingPath, noblocker].
    /// </summary>
    private static string[] GetReturnArgs( string statusString, string monitorConfigPath, string callingExePath )
    {
      System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
      list.Add(statusString);
      if ( MonitorStatusString.IsReturnToMenu(statusString, true) )
      {
        string rootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPath);
        list.Add(rootOnwijsDirectory);
        list.Add(callingExePath);
        System.Nullable<bool> vlagValue = MonitorStatusString.GetVlagValue(statusString, "WindowsBlockingVlag");
        if ( vlagValue.HasValue && !vlagValue.Value )
        {
          list.Add("noblocker");
        }
        System.Nullable<bool> vlagValue2 = MonitorStatusString.GetVlagValue(statusString, "IsLoggingMenuMonitorInteraction");
        if ( vlagValue2.HasValue && vlagValue2.Value )
        {
          list.Add(AppPars.cmdLogMonitorStarter);
        }
      }
      return list.ToArray();
    }
  }
}
