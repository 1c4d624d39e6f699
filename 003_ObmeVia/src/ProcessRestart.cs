/*
 * Restarts the IxnoDex menu program. It reads the monitor configuration at the given location to
 * find the executable, terminates any running process of that name and checks that none is left.
 * It then starts the program again with the status string, the local root directory, this
 * program's own exe path and an optional log argument. Progress and failures go through a
 * StatusDispatcher bound to the supplied BackgroundWorker, and the public entry point turns any
 * unexpected exception into a reported bug and a false result.
 */
namespace ObmeVia {
  using System.ComponentModel;
  using System.IO;

  public class ProcessRestart : IWisbaar {
    public BackgroundWorker _bw = null;
    public StatusDispatcher _msgSender = null;
    private string _statusString;
    private string _location;
    private bool _isTesting;
    private string _logArg;
    public ProcessRestart(BackgroundWorker bw, string statusString, string monitorConfigPad, bool isTesting, string logArg) {
      this._bw = bw;
      _msgSender = new StatusDispatcher(enumMonitorProcess.Restart, this._bw);
      this._statusString = statusString;
      this._location = monitorConfigPad;
      this._isTesting = isTesting;
      this._logArg = logArg;
    }

    public void Vernietig() {
      Wisser.RuimOp(_msgSender);
      this._bw = null;
    }

    #region Restart menu
    /// <summary>
    /// start restart process: first close the Obraro Menu and then start it (again).
    /// </summary>
    public bool RestartIxnoDexForExtract() {
      var resultaat = false;
      this._msgSender.SendDebugLine("Start restarting:", true, true);
      try {
        // Returns true only when the old process is gone and the new one has started.
        resultaat = RestartIxnoDexMain();
      }
      catch (System.Exception e) {
        resultaat = false;
        StatusDispatcher.SendBug(this._msgSender, enumBugCode.RestartUnexpected, string.Empty, e);
      }

      return resultaat;
    }

    private bool RestartIxnoDexMain() {
      var resultaat = false;
      var ixnoDexPath = this.GetIxnoDexPath();
      if (!string.IsNullOrEmpty(ixnoDexPath)) {
        this.CloseExe(ixnoDexPath);
        var processname = Path.GetFileNameWithoutExtension(ixnoDexPath);
        // The restart is attempted only once the process no longer shows as active by name;
        // otherwise the failure to close is reported and false is returned.
        if (!Utils.CheckProcessIsActive(processname)) {
          resultaat = DoRestartMenu(ixnoDexPath);
        }
        else {
          var tekst = "Failed killing process " + Lib.Kootjes(processname) + ".";
          StatusDispatcher.SendDebugLine(this._msgSender, tekst);
          StatusDispatcher.SendSimpleAction(_msgSender, enumBwSimpleAction.ReportFailClosingMenu);
        }
      }
      else {
        var tekst = "Could not determine valid path for IxnoDex.exe";
        StatusDispatcher.SendDebugLine(this._msgSender, tekst);          
      }

      return resultaat;
    }

    private bool DoRestartMenu(string ixnoDexPath) {
      var localObraroDirectory = AppPars.IO.GetRootOnwijsDirectory(this._location);
      string[] args;
      if (string.IsNullOrEmpty(this._logArg)) {
        // Argument order is fixed: status string, root directory, own exe path, and then the log
        // argument only when one was given.
        args = new string[] { this._statusString, localObraroDirectory, Utils.GetExePath() };
      }
      else {
        args = new string[] { this._statusString, localObraroDirectory, Utils.GetExePath(), this._logArg };
      }

      var cmdLine = "Command = " + Lib.Kootjes(ixnoDexPath + " " + string.Join(" ", args));
      StatusDispatcher.SendDebugLine(this._msgSender, cmdLine);
      if (this._msgSender != null) {
        // PrepareExit is sent before the start, whatever its outcome.
        this._msgSender.SendSimpleAction(enumBwSimpleAction.PrepareExit);
      }

      var bugBox = BugUnit.CreateContainer();
      // Start errors are collected in bugBox and forwarded as a RestartRestartMenu bug; the box is
      // cleaned up on both paths.
      var resultaat = Utils.StartProcess(ixnoDexPath, args, bugBox);
      if (!resultaat) {
        StatusDispatcher.SendBug(this._msgSender, bugBox, enumBugCode.RestartRestartMenu, string.Empty);
      }

      Wisser.RuimOp(bugBox);
      return resultaat;
    }

    private void CloseExe(string path) {
      try {
        if (!string.IsNullOrEmpty(path)) {
          var processname = System.IO.Path.GetFileNameWithoutExtension(path);
          // An exception from terminating is reported but not rethrown, so RestartIxnoDexMain
          // still goes on to the active-process check.
          Utils.TerminateProcess(processname);
        }
      }
      catch (System.Exception e) {
        StatusDispatcher.SendBug(this._msgSender, enumBugCode.RestartKillMenu, string.Empty, e);
      }
    }

    private string GetIxnoDexPath() {
      var resultaat = string.Empty;
      var xmlConfig = XmlMonitorConfig.Read(this._location, true);
      if (xmlConfig != null) {
        var menuExe = xmlConfig.IxnoDexExe;
        if (!string.IsNullOrEmpty(menuExe)) {
          var rootLocation = AppPars.IO.GetRootOnwijsDirectory(this._location);
          // Only the file name without extension is taken from the configured exe; the full path
          // is rebuilt from the root directory and the testing flag.
          var onlyName = System.IO.Path.GetFileNameWithoutExtension(menuExe);
          resultaat = AppPars.IO.GetOnwijsMenExePath(rootLocation, onlyName, this._isTesting);
        }
      }

      return resultaat;
    }

    private string GetIxnoDexExeName(string monitorConfigPad) {
      var resultaat = string.Empty;
      if (!string.IsNullOrEmpty(monitorConfigPad)) {
        var config = XmlMonitorConfig.Read(monitorConfigPad, true);
        if (config != null) {
          resultaat = config.IxnoDexProcessName;
        }
      }

      return resultaat;
    }
    #endregion
  }
}
