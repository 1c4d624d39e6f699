/*
 * Coordinates a set of BackgroundWorker jobs (download loop, installation, invent work, restart,
 * exec copy, menu monitor, Windows blocker, and snapshot or version check) together with the
 * debug, exit and update windows around them. The constructor reads command-line switches and the
 * monitor config, then starts two tasks that block on named system events for shutdown and install
 * requests. Every worker routes its progress reports through _worker_ProgressChanged, which
 * forwards status objects to UpdateCore, or to ProcessChange for init results and IxnoDexChange
 * for menu-process reports. ProcessChange stores the latest StuurVlag in CtrlFlag, whose
 * CurrentWork drives IsInLoop, IsInInstallation and IsInRestart, and chooses the next job, while
 * the completion handlers chain further jobs, often by starting invent work again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace ObmeVia
{
    public class UpdateManager : IWisbaar, IUpdateCore, IBugUnit
    {
        /// <summary>
        /// Priority remembered by ReStartLoop when it cancels a running loop.
        /// _worker_loop_RunWorkerCompleted restarts the loop with it unless it is Geen, and
        /// StartLoop resets it to Geen.
        /// </summary>
        private enumLoopCounter _restartPriority;
        /// <summary>
        /// Set by the constructor and cleared by Vernietig. While it is null, ShowUpdateWindow and
        /// ExitTask skip it, and GetBackgroundWorkerArgs leaves out the service tag, config path
        /// and testing flag.
        /// </summary>
        private UpdateWindowMain _mainUpdateWindow;
        private DebugWindowMain _mainDebugWindow;
        private ExitWindowMain _mainExitWindow;
        private UpdateLogger _logger;
        private BugReportWrapper _bugreporter;
        /// <summary>
        /// One field per job. Each start method first hands the previous instance to its Dispose
        /// method and then stores a new worker. The Dispose methods return null so that Vernietig
        /// and some completion handlers can clear the field in the same statement.
        /// </summary>
        private BackgroundWorker _loopWorker;
        private BackgroundWorker _installWorker;
        private BackgroundWorker _inventWorker;
        private BackgroundWorker _restartWorker;
        private BackgroundWorker _execCopyWorker;
        private BackgroundWorker _menumonitorWorker;
        private BackgroundWorker _windowsblockerWorker;
        private BackgroundWorker _snapshotWorker;

        private LoopInterrupt _loopInterrupt;
        /// <summary>
        /// Time of the last accepted install signal. TestInstallSign refuses signals that arrive
        /// less than 15 seconds after it.
        /// </summary>
        private DateTime _lastInstallSign;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor. It is captured so the install wait
        /// task, which runs on a thread-pool thread, can run DoStartInstall on that thread.
        /// </summary>
        private System.Windows.Threading.Dispatcher _uiDispatcher;

        #region properties
        //getter/setter
        public string ServiceTag { get; private set; }
        /// <summary>
        /// Derived from MonitorConfigPad. SkipRestart looks for version.xml in this directory, and
        /// the IxnoDex executable path and LoopInterrupt are built from it.
        /// </summary>
        public string RootOnwijsDirectory { get; private set; }
        public string MonitorConfigPad { get; private set; }
        public string IxnoDexExePad { get; private set; }
        public string IxnoDexExeName { get; private set; }
        /// <summary>
        /// True from construction until DoCompleteStartInstallation, manual-mode ProcessChange or
        /// ContinueAfterRestartAbort clears it. While it is true, install signals are refused and
        /// automatic mode goes through DoStartInstallation.
        /// </summary>
        public bool IsInOpstartFase { get; private set; }
        public bool IsPause { get; private set; }
        /// <summary>
        /// Set when the "istesting" argument is present, when Utils.IsStubTesting reports so for
        /// the config path, or when running inside Visual Studio. Workers receive it as the text of
        /// the bool.
        /// </summary>
        public bool IsTesting { get; private set; } // tests!
        /// <summary>
        /// Null while unknown. The constructor sets it to true only for "checkupdates" runs; after
        /// that init results, IxnoDexChange, StartIxnoDex and CloseIxnoDex overwrite it. Code
        /// compares it with == true or == false, so null takes neither branch.
        /// </summary>
        public bool? IsIxnoDexIsActive { get; private set; }
        public enumSnapshotWorkerProcess CurSnapshotWorkerProcess { get; private set; }
        public bool IsStartIxnoDexPending { get; private set; }
        /// <summary>
        /// Set by Restart and consumed once by DoPendingCloseIxnoDex, which clears it before
        /// closing the process.
        /// </summary>
        public bool IsCloseIxnoDexPending { get; private set; }
        /// <summary>
        /// True from an accepted install signal until the exec copy worker completes. Meanwhile
        /// TestInstallSign refuses new signals, and AutomaticResponseToIdle starts the exec copy
        /// instead of the loop.
        /// </summary>
        public bool IsMenuStartingInstall { get; private set; }
        public bool IsResponsiveToIxnoDex { get; private set; }
        /// <summary>
        /// Whether the Windows blocker may run. It is on unless the "noblocker" argument is given,
        /// and only when the monitor config is non-null and enabled.
        /// </summary>
        public bool WindowsBlockingVlag { get; private set; }
        public bool IsLoggingMenuMonitorInteraction { get; private set; }
        public bool IsInstallationDone { get; private set; }
        /// <summary>
        /// True when any command-line token, run through MonitorStatusString.ProcessToken, reports
        /// it. It is passed to LoopInterrupt.Create and read by ProcessChange after a pending
        /// close.
        /// </summary>
        public bool DidRestartItself { get; private set; }

        /// <summary>
        /// Automatic only when the manager is responsive to IxnoDex and not paused. Example:
        /// WijzigMode switching responsiveness on also sets IsPause, so this stays false until
        /// WijzigPauze clears the pause.
        /// </summary>
        public bool IsAutomaticMode { get { return this.IsResponsiveToIxnoDex && (!this.IsPause); } }
        public bool IsManual { get { return !this.IsAutomaticMode;  } }
        public bool IsMonitorLogging { get { return this.IsLoggingMenuMonitorInteraction;  } }

        /// <summary>
        /// Stored in the debug window through MonitorWindow rather than in this class.
        /// ProcessChange passes it to the StuurVlag continue checks.
        /// </summary>
        public bool IsInstallAllSelected
        {
            get { return MonitorWindow.GetIsInstallAllSelected(_mainDebugWindow); }
            set { MonitorWindow.SetIsInstallAllSelected(_mainDebugWindow, value); }
        }
        public StuurVlag CtrlFlag { get; private set; }
        public UpdateWindowMain MainUpdateWndw { get { return _mainUpdateWindow; } }

        public IDebugWindowMain DebugWindow { get { return this._mainDebugWindow; } }
        public UpdateWindowMain UserWindow { get { return this._mainUpdateWindow; } }
        public BugReportWrapper BugReporter { get { return this._bugreporter; } }
        public UpdateLogger Logger { get { return this._logger; } }

        /// <summary>
        /// These four read CurrentWork from the last init result rather than whether a worker is
        /// busy. They are all false while CtrlFlag is null and change only when ProcessChange
        /// stores a new StuurVlag.
        /// </summary>
        public bool IsInLoop { get { return (this.CtrlFlag != null) && (this.CtrlFlag.CurrentWork == enumBackgroundWork.downloadloop); } }
        public bool IsInInstallation { get { return (this.CtrlFlag != null) && (this.CtrlFlag.CurrentWork == enumBackgroundWork.installation); } }
        public bool IsInRestart { get { return (this.CtrlFlag != null) && (this.CtrlFlag.CurrentWork == enumBackgroundWork.restart); } }
        public bool IsIdle { get { return (this.CtrlFlag != null) && (this.CtrlFlag.CurrentWork == enumBackgroundWork.idle); } }
        /// <summary>
        /// These read live worker state. The snapshot pair also requires CurSnapshotWorkerProcess
        /// to match, because one worker serves both snapshot creation and version checking and this
        /// value tells them apart.
        /// </summary>
        public bool IsWindowsBlocking { get { return (this._windowsblockerWorker != null) && (this._windowsblockerWorker.IsBusy); } }
        public bool IsSnapshotCreating { get { return (this.CurSnapshotWorkerProcess == enumSnapshotWorkerProcess.CreateSnapshot) && (this._snapshotWorker != null) && (this._snapshotWorker.IsBusy); } }
        public bool IsVersionChecking { get { return (this.CurSnapshotWorkerProcess == enumSnapshotWorkerProcess.CheckVersion) && (this._snapshotWorker != null) && (this._snapshotWorker.IsBusy); } }
        public bool IsExeCopyStarting { get { return (this._execCopyWorker != null) && (this._execCopyWorker.IsBusy); } }

        #endregion

        /// <summary>
        /// The order of steps matters. Switches are read before the config so WindowsBlockingVlag
        /// can combine both, and all tokens are processed before LoopInterrupt.Create needs
        /// DidRestartItself. The debug window is shown only for non-automatic starts, while the
        /// update window is hidden in every case.
        /// </summary>
        public UpdateManager(UpdateWindowMain main, MonitorStartInfo startInfo)
        {
            this._mainUpdateWindow = main;
            this._mainDebugWindow = new DebugWindowMain(this);
            this._mainExitWindow = new ExitWindowMain(this);
            // Starts one day in the past, so the first install signal passes the 15-second check
            // in TestInstallSign (about 86,400 seconds have passed).
            this._lastInstallSign = DateTime.Now.Subtract(TimeSpan.FromDays(1));

            this.ServiceTag = startInfo.ServiceTag;
            this.MonitorConfigPad = startInfo.MonitorConfigPath;
            this.CtrlFlag = null;
            this.IsInOpstartFase = true;
            this.IsPause = false;
            this.IsInstallationDone = false;
            this.CurSnapshotWorkerProcess = enumSnapshotWorkerProcess.None;

            string[] args = ToolLogicBase.GetCommandLineArgs();
            this.IsTesting = Lib.LijstBevatString(args, "istesting") || Utils.IsStubTesting(this.MonitorConfigPad) || Utils.IsInVisualStudio();
            this.WindowsBlockingVlag = !Lib.LijstBevatString(args, "noblocker");
            // Only the "checkupdates" argument makes the manager responsive to IxnoDex at start;
            // WijzigMode can flip it later.
            this.IsResponsiveToIxnoDex = Lib.LijstBevatString(args, "checkupdates");
            this.IsLoggingMenuMonitorInteraction = Lib.LijstBevatString(args, AppPars.cmdLogMonitorStarter);
            StartingLog.WriteCmdLineArgs(this.IsLoggingMenuMonitorInteraction, args);

            // A "checkupdates" run takes IxnoDex as already running. Otherwise the state stays
            // null until a worker or an action reports it.
            if (this.IsResponsiveToIxnoDex)
            {
                this.IsIxnoDexIsActive = true;
            }

            XmlMonitorConfig monitorConfig = InitMonitorConfig(this.MonitorConfigPad);
            this.WindowsBlockingVlag = this.WindowsBlockingVlag && (monitorConfig != null) && monitorConfig.Enabled;

            this.DidRestartItself = false;
            // ProcessToken is the left operand of the OR, so it runs for every token even after an
            // earlier one returned true. The OR keeps any earlier true: for tokens {a, b} where
            // only a returns true, DidRestartItself ends up true.
            foreach (string token in args)
            {
                this.DidRestartItself = MonitorStatusString.ProcessToken(token, this) || this.DidRestartItself;
            }

            this.RootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(this.MonitorConfigPad);
            // A null config leaves the executable name empty, and the executable path is then
            // built from that empty name.
            this.IxnoDexExeName = monitorConfig != null ? monitorConfig.IxnoDexExe : string.Empty;
            this.IxnoDexExePad = AppPars.IO.GetOnwijsMenExePath(this.RootOnwijsDirectory, this.IxnoDexExeName, this.IsTesting);

            this._loopInterrupt = LoopInterrupt.Create(this.RootOnwijsDirectory, this.IxnoDexExePad, this.IsResponsiveToIxnoDex, this.DidRestartItself);
            this._logger = new UpdateLogger(this);
            this._bugreporter = new BugReportWrapper(monitorConfig, this.RootOnwijsDirectory, this.ServiceTag);

            if (!this.IsAutomaticMode)
            {
                MonitorWindow.ShowWindow(this._mainDebugWindow, true, this);
            }
            this._mainUpdateWindow.HideWindow();

            // Captured before the wait tasks start, so StartInstallFromWaitHandle has a dispatcher
            // to invoke on.
            this._uiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // Each task blocks a thread-pool thread on a named event until some process sets it.
            Task.Factory.StartNew(this.WaitForShutDown);
            Task.Factory.StartNew(this.WaitForInstall);

            this.ShowStartRegels(args, startInfo, monitorConfig);
        }

        /// <summary>
        /// Only the loop receives a cancel request. Every worker is then unhooked, disposed and its
        /// field cleared, and the windows, logger and bug reporter are cleaned up through
        /// Wisser.RuimOp. Afterwards the update window field is null, which changes what
        /// GetBackgroundWorkerArgs returns.
        /// </summary>
        public void Vernietig()
        {
            this.StopLoop();
            this._loopWorker = this.DisposeLoopWorker(this._loopWorker);
            this._installWorker = this.DisposeInstallWorker(this._installWorker);
            this._restartWorker = this.DisposeRestartWorker(this._restartWorker);
            this._execCopyWorker = this.DisposeExecCopyWorker(this._execCopyWorker);
            this._inventWorker = this.DisposeInventWorker(this._inventWorker);
            this._menumonitorWorker = this.DisposeMenuMonitorWorker(this._menumonitorWorker);
            this._windowsblockerWorker = this.DisposeWindowsBlockerWorker(this._windowsblockerWorker);
            this._snapshotWorker = this.DisposeSnapshotWorker(this._snapshotWorker);

            Wisser.RuimOp(this._mainDebugWindow);
            Wisser.RuimOp(this._mainExitWindow);
            Wisser.RuimOp(this._logger);
            Wisser.RuimOp(this._bugreporter);
            this._mainUpdateWindow = null;
        }

        // window control
        public void StartExecCopy()
        {
            // Cancels the loop and runs ProcessExecCopy on a new worker. Its argument array is
            // built here rather than by GetBackgroundWorkerArgs: the status string from
            // MonitorStatusString, the config path, the testing flag as text, and the logging
            // switch or an empty string.
            this.StopLoop();
            this.DisposeRestartWorker(this._execCopyWorker);

            this._execCopyWorker = new BackgroundWorker();
            this._execCopyWorker.WorkerReportsProgress = true;
            this._execCopyWorker.WorkerSupportsCancellation = true;
            this._execCopyWorker.DoWork += new DoWorkEventHandler(_worker_ExecCopy_DoWork);
            this._execCopyWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_ExecCopy_RunWorkerCompleted);
            this._execCopyWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            string statusString4Updater = MonitorStatusString.CreateStatusString(this);
            string configPath = this.MonitorConfigPad;
            string isTesting = this.IsTesting.ToString();
            // The logging switch is passed on only when this run has monitor interaction logging
            // turned on.
            string cmdLogMonitorStarter = this.IsLoggingMenuMonitorInteraction ? AppPars.cmdLogMonitorStarter : String.Empty;
            object[] mpnBgwArgs1 = new object[] { statusString4Updater, configPath, isTesting, cmdLogMonitorStarter };
            this._execCopyWorker.RunWorkerAsync(mpnBgwArgs1);
        }
        /// <summary>
        /// BackgroundWorker cancellation is cooperative. CancelAsync only sets CancellationPending,
        /// so the job ends when its DoWork notices, and RunWorkerCompleted still fires afterwards.
        /// The other Stop methods work the same way.
        /// </summary>
        public void StopExecCopy()
        {
            if (this._execCopyWorker != null)
            {
                if (this._execCopyWorker.IsBusy)
                {
                    this._execCopyWorker.CancelAsync();
                }
            }
        }
        /// <summary>
        /// Reads the four entries by position, with defaults for missing ones. Index 2 is compared
        /// with "true" through Lib.IsGelijk rather than parsed, and the bool from StartInstaller
        /// becomes the worker result.
        /// </summary>
        private void _worker_ExecCopy_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string monitorConfig = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string rootOnwijsDirectory = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
                string testing = Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string;
                string loggerArgument = Lib.GetItemFromIndex<object>(e.Argument as object[], 3, string.Empty) as string;

                ProcessExecCopy process = new ProcessExecCopy(bw, monitorConfig, rootOnwijsDirectory, Lib.IsGelijk("true", testing), loggerArgument);
                e.Result = process.StartInstaller();
                process.RuimOp();
            }
        }
        /// <summary>
        /// Falls back to ContinueAfterRestartAbort when the job threw or returned false. The Error
        /// test comes first because reading Result of a failed worker throws, and the || skips the
        /// cast in that case. IsMenuStartingInstall is cleared either way, so new install signals
        /// can pass TestInstallSign again.
        /// </summary>
        private void _worker_ExecCopy_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if ((e.Error != null) || !((bool)e.Result))
            {
                this.ContinueAfterRestartAbort();
            }
            this.IsMenuStartingInstall = false;
        }
        /// <summary>
        /// Unhooks handlers using new delegate instances, which works because delegates compare
        /// equal by target and method. It returns null so callers can assign the result back to the
        /// field.
        /// </summary>
        private BackgroundWorker DisposeExecCopyWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_ExecCopy_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_ExecCopy_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }
        public void ShowDebugWindow(bool isZichtbaar)
        {
            MonitorWindow.ShowWindow(this._mainDebugWindow, isZichtbaar, this);
        }
        public void ShowExitWindow()
        {
            if (this._mainExitWindow != null)
            {
                this._mainExitWindow.Teken();
            }
        }
        /// <summary>
        /// Passes the language file and the debug window's WPF window, or null when there is no
        /// debug window.
        /// </summary>
        public void ShowUpdateWindow(bool isZichtbaar, XmlLanguageFile languageFile)
        {
            if (this._mainUpdateWindow != null)
            {
                DebugWindowWPF wndw = this._mainDebugWindow != null ? this._mainDebugWindow.Wndw : null;
                this._mainUpdateWindow.Show(isZichtbaar, languageFile, wndw);
            }
        }
        /// <summary>
        /// Runs ExitTask on a separate task so the caller does not wait for the blocker to stop.
        /// </summary>
        public void Exit()
        {
            Task tsk = new Task(ExitTask);
            tsk.Start();
        }
        /// <summary>
        /// Stops the Windows blocker first and waits up to 1500 ms for it before the update window
        /// exits.
        /// </summary>
        private void ExitTask()
        {
            if (this.IsWindowsBlocking)
            {
                this.StopWindowsBlocker();
                this.WaitBlockerStopped(1500);
            }
            if (this._mainUpdateWindow != null)
            {
                this._mainUpdateWindow.DoExit();
            }
        }
        /// <summary>
        /// Creating the handle by name opens the system-wide event if another process already
        /// created it. Because the event is ManualReset, it stays signalled once set. The computer
        /// is shut down only after it is set.
        /// </summary>
        private void WaitForShutDown()
        {
            EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, "ShutdownWaitHandle");
            // We wait here!
            eventWaitHandle.WaitOne();
            this.SystemShutdown();
        }
        /// <summary>
        /// A refused signal resets the event; without the reset, WaitOne on a ManualReset event
        /// would return at once again. A new task then waits for the next signal. An accepted
        /// signal starts the install, and no further waiting task is started here.
        /// </summary>
        private void WaitForInstall()
        {
            EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, "StartInstallWaitHandle");
            // We wait here!
            eventWaitHandle.WaitOne();

            if (this.TestInstallSign())
            {
                this.StartInstallFromWaitHandle();
            }
            else
            {
                eventWaitHandle.Reset();
                Task.Factory.StartNew(this.WaitForInstall);
            }
        }
        /// <summary>
        /// Called from the wait task's thread, which stays blocked inside Invoke until
        /// DoStartInstall returns.
        /// </summary>
        public void StartInstallFromWaitHandle()
        {
            // Invoke runs DoStartInstall synchronously on the dispatcher of the thread that
            // created this manager.
            this._uiDispatcher.Invoke(() =>
            {
                this.DoStartInstall();
            });
        }
        /// <summary>
        /// Acts only when the last StuurVlag allows an install at any moment; otherwise the
        /// accepted signal has no further effect. IsMenuStartingInstall is set before the exec copy
        /// starts and stays true until the exec copy completes.
        /// </summary>
        private void DoStartInstall()
        {
            // start exe copy
            if (this.CtrlFlag.InstallControlType == enumInstallControlType.AnyMoment)
            {
                this.IsMenuStartingInstall = true;
                if (this.IsInLoop)
                {
                    this.StopLoop();
                }
                this.StartExecCopy();
            }
        }
        /// <summary>
        /// Accepts a signal only if 15 seconds have passed since the last accepted one, no
        /// menu-started install is pending, the mode is automatic, startup is over, and no
        /// installation or restart runs. Only an accepted signal moves _lastInstallSign. Example:
        /// after one is accepted at t = 0 s, a signal at t = 10 s is refused (10 &lt; 15), and one
        /// at t = 16 s passes if the other checks hold.
        /// </summary>
        private bool TestInstallSign()
        {
            bool result = true;
            double timeSinceLast = DateTime.Now.Subtract(_lastInstallSign).TotalSeconds;
            if (timeSinceLast < 15) // 15 sec. is a bit arbitrary
            {
                result = false;
            }
            else if (this.IsMenuStartingInstall)
            {
                result = false;
            }
            else if (!this.IsAutomaticMode)
            {
                result = false;
            }
            else if (this.IsInOpstartFase) // still in init phase
            {
                result = false;
            }
            else if (this.IsInInstallation)
            {
                result = false;
            }
            else if (this.IsInRestart)
            {
                result = false;
            }
            else
            {
                this._lastInstallSign = DateTime.Now;
            }

            return result;
        }
        /// <summary>
        /// Starts the exec copy when the StuurVlag allows an install and none has been done in this
        /// run. Otherwise it finishes startup and enters the download loop.
        /// </summary>
        private void DoStartInstallation(StuurVlag initResult)
        {
            if (
                StuurVlag.CanStartInstall(initResult, false) && // .. start install
                (!this.IsInstallationDone) // .. but not already!
                )
            {
                // StartInstallation
                this.StartExecCopy();
            }
            else
            {
                this.DoCompleteStartInstallation(initResult);
            }
        }
        /// <summary>
        /// Ends the startup phase and applies the known IxnoDex state, which can start the blocker.
        /// It then starts the loop with priority Geen.
        /// </summary>
        private void DoCompleteStartInstallation(StuurVlag initResult)
        {
            this.IsInOpstartFase = false;

            this.IxnoDexChange(this.IsIxnoDexIsActive == true, false, "");
            this.StartLoop(false, enumLoopCounter.Geen);
        }

        /// <summary>
        /// Kills IxnoDex without debug lines, then cancels the workers (waiting at most until the
        /// timeout in StopMonitorActivities), then shuts the computer down.
        /// </summary>
        private void SystemShutdown()
        {
            this.CloseIxnoDex(false);
            this.StopMonitorActivities();
            this.ShutDownPC();
        }

        /// <summary>
        /// Races worker cancellation against a timeout and returns as soon as either task finishes,
        /// so a worker that ignores cancellation delays shutdown by at most the timeout. The token
        /// is cancelled afterwards to end whichever task is still waiting.
        /// </summary>
        private void StopMonitorActivities()
        {
            using (var cts = new CancellationTokenSource())
            {
                Task<bool> mainTask = this.StopBackgroundProcessesAsync(cts.Token);
                // WaitBlockerStopped counts a WachtTaak(0.1) call as 100 ms, which means 15 here
                // is read as 15 seconds.
                Task<bool> timeoutTask = Utils.WachtTaak(15, cts.Token);

                Task[] taken = new Task[] { mainTask, timeoutTask };
                int firstIndex = Task.WaitAny(taken);

                cts.Cancel(); // We don't need the other task anymore, release resources
            }
        }

        /// <summary>
        /// Requests cancellation on every worker field, then polls every 200 ms until each worker
        /// is null or no longer busy. Cancelling the token makes Task.Delay throw, which ends the
        /// polling.
        /// </summary>
        private async Task<bool> StopBackgroundProcessesAsync(CancellationToken token)
        {
            BackgroundWorker[] workers = new BackgroundWorker[] 
            {
                this._loopWorker,
                this._installWorker,
                this._inventWorker,
                this._restartWorker,
                this._execCopyWorker,
                this._menumonitorWorker,
                this._windowsblockerWorker,
                this._snapshotWorker,
                this._snapshotWorker
            };

            foreach (BackgroundWorker worker in workers)
            {
                this.CancelWorker(worker);
            }

            while (!workers.All(x => this.WorkerIsIdle(x)))
            {
                await Task.Delay(200, token);
            }
            return true;
        }

        private void CancelWorker(BackgroundWorker worker)
        {
            if (worker != null)
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                }
            }
        }
        /// <summary>
        /// A null worker counts as idle, so workers that were never started do not hold up the
        /// poll.
        /// </summary>
        private bool WorkerIsIdle(BackgroundWorker worker)
        {
            return (worker == null) || (!worker.IsBusy);
        }
        /// <summary>
        /// Runs "shutdown /s /t 0", an immediate Windows shutdown, without a window. It is skipped
        /// under Visual Studio, and an exception is reported as a bug with weight 1 instead of
        /// being thrown.
        /// </summary>
        public void ShutDownPC()
        {
            try
            {
                if (!Utils.IsInVisualStudio())
                {
                    ProcessStartInfo psI = new ProcessStartInfo("shutdown", "/s /t 0");
                    psI.CreateNoWindow = true;
                    psI.UseShellExecute = false;
                    Process.Start(psI);
                }
            }
            catch (Exception error)
            {
                StatusDispatcher.SendBug(this, enumBugCode.ShutDownPC, string.Empty, error, 1);
            }
        }
        // BackgroundWorker -> Invent
        public void StartInventWork(bool isStart)
        {
            // Runs ProcessInvent. isStart travels as text after the three base entries, at index 3
            // when the base entries are present. Loop completion, install completion, SkipRestart
            // and the pause toggle all lead back here.
            this.DisposeInventWorker(this._inventWorker);

            this._inventWorker = new BackgroundWorker();
            this._inventWorker.WorkerReportsProgress = true;
            this._inventWorker.WorkerSupportsCancellation = true;
            this._inventWorker.DoWork += new DoWorkEventHandler(_worker_invent_DoWork);
            this._inventWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_invent_RunWorkerCompleted);
            this._inventWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            string[] argums = new string[] { isStart.ToString() };
            object[] args = this.GetBackgroundWorkerArgs(argums);
            if (args != null)
            {
                this._inventWorker.RunWorkerAsync(args);
            }
        }
        /// <summary>
        /// The flags are parsed with bool.Parse, so the entries must hold the text of a bool
        /// ("True" or "False").
        /// </summary>
        private void _worker_invent_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string configPath = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
                bool testing = bool.Parse(Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string);
                bool resetAlot = bool.Parse(Lib.GetItemFromIndex<object>(e.Argument as object[], 3, "false") as string);

                ProcessInvent process = new ProcessInvent(bw, serviceTag, configPath, testing);
                process.StartInventarisatie(isOffLine: true, isShortVersion: true); // nu altijd true!
                process.RuimOp();
            }
        }
        /// <summary>
        /// Left empty, so nothing is chained after invent work from this handler.
        /// </summary>
        private void _worker_invent_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        private BackgroundWorker DisposeInventWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_invent_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_loop_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }
        /// <summary>
        /// Runs MenuMonitorLoop with only the base arguments. StartUpdating starts it together with
        /// the first invent work.
        /// </summary>
        public void StartMenuMonitor()
        {
            this.DisposeMenuMonitorWorker(this._menumonitorWorker);

            this._menumonitorWorker = new BackgroundWorker();
            this._menumonitorWorker.WorkerReportsProgress = true;
            this._menumonitorWorker.WorkerSupportsCancellation = true;
            this._menumonitorWorker.DoWork += new DoWorkEventHandler(_worker_monitor_DoWork);
            this._menumonitorWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_monitor_RunWorkerCompleted);
            this._menumonitorWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            object[] args = this.GetBackgroundWorkerArgs();
            if (args != null)
            {
                this._menumonitorWorker.RunWorkerAsync(args);
            }
        }
        /// <summary>
        /// Skips the monitor when the config at the given path cannot be read. Otherwise
        /// MenuMonitorLoop runs on the worker thread until its StartLoop returns.
        /// </summary>
        private void _worker_monitor_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string configPath = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;

                XmlMonitorConfig bestand = XmlMonitorConfig.Read(configPath, true, null);
                if (bestand != null)
                {
                    string onMenuFileName = bestand.IxnoDexProcessName;
                    MenuMonitorLoop monitor = new MenuMonitorLoop(bw, serviceTag, configPath);
                    monitor.StartLoop();
                    monitor.RuimOp();
                }
            }
        }
        private void _worker_monitor_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        private BackgroundWorker DisposeMenuMonitorWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_monitor_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_monitor_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }
        /// <summary>
        /// Records which job the worker runs before starting it, so IsSnapshotCreating and
        /// IsVersionChecking can tell the two apart. The job name travels as the enum's text at
        /// index 3.
        /// </summary>
        public void StartCreateSnapshot(enumSnapshotWorkerProcess processType)
        {
            this.DisposeSnapshotWorker(this._snapshotWorker);
            this.CurSnapshotWorkerProcess = processType;

            this._snapshotWorker = new BackgroundWorker();
            this._snapshotWorker.WorkerReportsProgress = true;
            this._snapshotWorker.WorkerSupportsCancellation = true;
            this._snapshotWorker.DoWork += new DoWorkEventHandler(_worker_snapshot_DoWork);
            this._snapshotWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_snapshot_RunWorkerCompleted);
            this._snapshotWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            object[] args = this.GetBackgroundWorkerArgs(new string[] { processType.ToString() });
            if (args != null)
            {
                this._snapshotWorker.RunWorkerAsync(args);
            }
        }
        /// <summary>
        /// Resets CurSnapshotWorkerProcess at once, so both snapshot flags read false even while
        /// the cancelled worker is still finishing.
        /// </summary>
        public void StopCreatingSnapshot()
        {
            if (this._snapshotWorker != null)
            {
                if (this._snapshotWorker.IsBusy)
                {
                    this._snapshotWorker.CancelAsync();
                }
            }
            this.CurSnapshotWorkerProcess = enumSnapshotWorkerProcess.None;
        }
        /// <summary>
        /// Any index-3 text other than the name CreateSnapshot runs the version check.
        /// </summary>
        private void _worker_snapshot_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string configPath = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
                bool testing = bool.Parse(Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string);
                string createOrCheck = Lib.GetItemFromIndex<object>(e.Argument as object[], 3, string.Empty) as string;

                ProcessSnapshot process = new ProcessSnapshot(bw, serviceTag, configPath, testing);

                if (createOrCheck == enumSnapshotWorkerProcess.CreateSnapshot.ToString())
                {
                    process.CreateSnapshot(String.Empty, String.Empty, true, true);
                }
                else 
                {
                    process.CheckVersions();
                }
                process.RuimOp();
            }
        }
        /// <summary>
        /// Clears the worker field and the job type, then refreshes the debug window with the new
        /// state.
        /// </summary>
        private void _worker_snapshot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this._snapshotWorker = this.DisposeSnapshotWorker(this._snapshotWorker);
            this.CurSnapshotWorkerProcess = enumSnapshotWorkerProcess.None;
            this.DebuggerRefresh();
        }
        private BackgroundWorker DisposeSnapshotWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_snapshot_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_snapshot_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }
        // Windows blocker
        public void StartWindowsBlocker()
        {
            // Runs WindowsBlockerLoop with the base arguments. IsWindowsBlocking follows this
            // worker's IsBusy.
            this.DisposeWindowsBlockerWorker(this._windowsblockerWorker);

            this._windowsblockerWorker = new BackgroundWorker();
            this._windowsblockerWorker.WorkerReportsProgress = true;
            this._windowsblockerWorker.WorkerSupportsCancellation = true;
            this._windowsblockerWorker.DoWork += new DoWorkEventHandler(_worker_windowsblocker_DoWork);
            this._windowsblockerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_windowsblocker_RunWorkerCompleted);
            this._windowsblockerWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            object[] args = this.GetBackgroundWorkerArgs();
            if (args != null)
            {
                this._windowsblockerWorker.RunWorkerAsync(args);
            }
        }
        public void StopWindowsBlocker()
        {
            if (this._windowsblockerWorker != null)
            {
                if (this._windowsblockerWorker.IsBusy)
                {
                    this._windowsblockerWorker.CancelAsync();
                }
            }
        }
        /// <summary>
        /// As with the menu monitor, the blocker loop runs only when the config at the given path
        /// can be read.
        /// </summary>
        private void _worker_windowsblocker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string configPath = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;

                XmlMonitorConfig bestand = XmlMonitorConfig.Read(configPath, true, null);
                if (bestand != null)
                {
                    WindowsBlockerLoop monitor = new WindowsBlockerLoop(bw, serviceTag, configPath);
                    monitor.StartLoop();
                    monitor.RuimOp();
                }
            }
        }
        /// <summary>
        /// Clears the field and refreshes the debug window. IsWindowsBlocking is false from here
        /// on, which ends the wait in WaitBlockerStopped if it had not ended already.
        /// </summary>
        private void _worker_windowsblocker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this._windowsblockerWorker = this.DisposeWindowsBlockerWorker(this._windowsblockerWorker);
            this.DebuggerRefresh();
        }
        private BackgroundWorker DisposeWindowsBlockerWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_windowsblocker_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_windowsblocker_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }

        /// <summary>
        /// When version.xml under the root directory can be read, priority flag 2 is set in it. The
        /// debug lines are written whether or not the file could be read, and invent work is
        /// started again.
        /// </summary>
        public void SkipRestart()
        {
            string filePath = System.IO.Path.Combine(RootOnwijsDirectory, "version.xml");
            var versionFile = XmlVersionFile.Read(filePath, true);
            if (versionFile != null)
            {
                versionFile.SetPriorityFlag(2, true);
            }
            this.SchrijfDebugRegel(" - - - - - - - - - - - - - -", true);
            this.SchrijfDebugRegel("Skip restart: ", true);
            this.SchrijfDebugRegel("Priority flag in version file updated to '2'.", true);

            this.StartInventWork(false);
        }
        /// <summary>
        /// Toggles responsiveness to IxnoDex. Turning it on also pauses, so the manager stays in
        /// manual mode; turning it off leaves IsPause unchanged.
        /// </summary>
        public void WijzigMode()
        {
            if (!this.IsResponsiveToIxnoDex)
            {
                this.IsPause = true;
                this.IsResponsiveToIxnoDex = true;
            }
            else
            {
                this.IsResponsiveToIxnoDex = false;
            }
            this.DebuggerRefresh();
        }
        /// <summary>
        /// Works only in non-responsive mode with no install or restart running. It locks the debug
        /// window's buttons and restarts the loop with the chosen priority. If a loop runs and the
        /// priority is Geen, its completion starts invent work rather than a new loop.
        /// </summary>
        public void ChangePriorityLoop(enumLoopCounter priority)
        {
            if (!IsResponsiveToIxnoDex && !IsInInstallation && !IsInRestart)
            {
                MonitorWindow.VergrendelAlleKnoppen(this._mainDebugWindow);
                this.ReStartLoop(true, priority);
            }
        }
        public void ToggleWindowsBlocker()
        {
            if (this.IsWindowsBlocking)
            {
                StopWindowsBlocker();
            }
            else
            {
                this.StartWindowsBlocker();
            }
            this.DebuggerRefresh();
        }
        public void ToggleSnapshot()
        {
            if (this.IsSnapshotCreating)
            {
                this.StopCreatingSnapshot();
            }
            else
            {
                this.StartCreateSnapshot(enumSnapshotWorkerProcess.CreateSnapshot);
            }
            this.DebuggerRefresh();
        }

        public void ToggleCheckVersion()
        {
            if (this.IsVersionChecking)
            {
                this.StopCreatingSnapshot();
            }
            else
            {
                this.StartCreateSnapshot(enumSnapshotWorkerProcess.CheckVersion);
            }
            this.DebuggerRefresh();
        }

        /// <summary>
        /// A three-way switch. From automatic mode it pauses and cancels whichever job CtrlFlag
        /// says is running. When not responsive, it only starts IxnoDex. When responsive and
        /// paused, it clears the pause and starts invent work.
        /// </summary>
        public void WijzigPauze()
        {
            if (this.IsAutomaticMode)
            {
                // goto manual:
                this.IsPause = true;
                if (this.IsInLoop)
                {
                    this.StopLoop();
                }
                if (this.IsInInstallation)
                {
                    this.StopInstall();
                }
                if (this.IsInRestart)
                {
                    this.StopRestart();
                }
                this.DebuggerRefresh();
            }
            else if (this.IsResponsiveToIxnoDex == false)
            {
                // goto Manual
                this.StartIxnoDex();
                this.DebuggerRefresh();
            }
            else
            {
                // goto automatic mode
                this.IsPause = false;
                this.StartInventWork(false);
                this.DebuggerRefresh();
            }
        }
        /// <summary>
        /// Looks the process up by the executable name without its extension and starts it only if
        /// none is running. The state is re-read after starting and logged.
        /// </summary>
        public void StartIxnoDex()
        {
            string name = Path.GetFileNameWithoutExtension(IxnoDexExeName);
            bool isActive = Utils.CheckProcessIsActive(name);

            if (!isActive)
            {
                Utils.StartProcess(this.IxnoDexExePad, new string[] { }, this);
                this.IsIxnoDexIsActive = Utils.CheckProcessIsActive(name);
                string message = (this.IsIxnoDexIsActive == true) ? "IxnoDex started." : "Unable to start IxnoDex.";
                this.SchrijfDebugRegel(message, true);                
            }
        }
        public void CloseIxnoDex(bool showDebugLines = true)
        {
            string name = Path.GetFileNameWithoutExtension(IxnoDexExeName);
            bool isActive = Utils.CheckProcessIsActive(name);
            // The state is re-read after the kill, so a failed kill leaves IsIxnoDexIsActive
            // true and is reported as such.
            if (isActive)
            {
                Utils.KillProcess(name, this);
                this.IsIxnoDexIsActive = Utils.CheckProcessIsActive(name);

                string message = (this.IsIxnoDexIsActive == true) ? "Unable to kill process: " : "Process killed: ";
                message += name;
                if (showDebugLines)
                {
                    this.SchrijfDebugRegel(message, true);
                }
            }
            if (showDebugLines)
            {
                this.DebuggerRefresh();
            }
        }

        /// <summary>
        /// Clears the flag before closing, so a second call does nothing.
        /// </summary>
        private void DoPendingCloseIxnoDex()
        {
            if (this.IsCloseIxnoDexPending)
            {
                this.IsCloseIxnoDexPending = false;
                this.CloseIxnoDex(true);
                this.DebuggerRefresh();
            }
        }

        // Restart
        public void Restart(bool isCloseIxnoDexPending)
        {
            // Remembers whether IxnoDex must be closed later, then runs ProcessRestart with the
            // same argument layout as StartExecCopy.
            this.IsCloseIxnoDexPending = isCloseIxnoDexPending;

            this.DisposeRestartWorker(this._restartWorker);

            this._restartWorker = new BackgroundWorker();
            this._restartWorker.WorkerReportsProgress = true;
            this._restartWorker.WorkerSupportsCancellation = true;
            this._restartWorker.DoWork += new DoWorkEventHandler(_worker_restart_DoWork);
            this._restartWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_restart_RunWorkerCompleted);
            this._restartWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            string statusString4Updater = MonitorStatusString.CreateStatusString(this);
            string configPath = this.MonitorConfigPad;
            string isTesting = this.IsTesting.ToString();
            string cmdLogMonitorStarter = this.IsLoggingMenuMonitorInteraction ? AppPars.cmdLogMonitorStarter : String.Empty;

            object[] mpnBgwArgs = new object[] { statusString4Updater, configPath, isTesting, cmdLogMonitorStarter };
            this._restartWorker.RunWorkerAsync(mpnBgwArgs);
        }
        public void StopRestart()
        {
            if (this._restartWorker != null)
            {
                if (this._restartWorker.IsBusy)
                {
                    this._restartWorker.CancelAsync();
                }
            }
        }
        /// <summary>
        /// The bool from RestartIxnoDexForExtract becomes the worker result.
        /// </summary>
        private void _worker_restart_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string monitorConfig = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string rootOnwijsDirectory = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
                string testing = Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string;
                string loggerArgument = Lib.GetItemFromIndex<object>(e.Argument as object[], 3, string.Empty) as string;

                ProcessRestart process = new ProcessRestart(bw, monitorConfig, rootOnwijsDirectory, Lib.IsGelijk("true", testing), loggerArgument);
                e.Result = process.RestartIxnoDexForExtract();
                process.RuimOp();
            }
        }
        /// <summary>
        /// A false result leads to ContinueAfterRestartAbort; on true nothing further is started
        /// from here.
        /// </summary>
        private void _worker_restart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!((bool)e.Result))
            {
                this.ContinueAfterRestartAbort();
            }
        }
        private BackgroundWorker DisposeRestartWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_restart_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_restart_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }


        private void ShowStartRegels(string[] args, MonitorStartInfo startInfo, XmlMonitorConfig monitorConfig)
        {
            this.SchrijfDebugRegel("Monitor started.", true);

            if (args.Length > 1)
            {
                int argum = -1;
                foreach (string param in args)
                {
                    argum++;
                    if (argum < 1)
                    {
                        continue;
                    }

                    this.SchrijfDebugRegel(" Commandline argument " + argum.ToString() + " = " + param, true);
                }
            }
            else
            {
                this.SchrijfDebugRegel(" Commandline arguments =  <none>", true);
            }

            string adt1 = " Status vlaggen: " + MonitorStatusString.CreateStatusFlagString(this);
            this.SchrijfDebugRegel(adt1, true);
            this.SchrijfDebugRegel(" Responsive to IxnoDex = " + this.IsResponsiveToIxnoDex.ToString() + System.Environment.NewLine, true);
            this.SchrijfDebugRegel(" Blocking allowed = " + this.WindowsBlockingVlag.ToString() + System.Environment.NewLine, true);
            this.SchrijfDebugRegel(" Testing = " + this.IsTesting.ToString() + System.Environment.NewLine, true);

            // The default text is used unless IsNonDefaultLanvaTorHost reports another host in the
            // config, in which case that host is shown.
            string serviceEnv = "Default LanvaTor-environment.";
            if (XmlMonitorConfig.IsNonDefaultLanvaTorHost(monitorConfig))
            {
                serviceEnv = "SovatStats envirionment: " + monitorConfig.HostLanvaTor;
            }
            this.SchrijfDebugRegel(" " + serviceEnv, true);

            if (XmlShortCut.Exists())
            {
                this.SchrijfDebugRegel(" File Config.ShortCut.xml found.", true);
            }

            // Reads the install control type from the menu config under the root directory, with
            // Unknown as the default.
            var dirRoot = AppPars.IO.GetRootOnwijsDirectory(startInfo.MonitorConfigPath);
            var path = AppPars.IO.GetMenuConfigPath(dirRoot);
            var ctrlType = XmlMenuConfig.GetInstallControlType(path, enumInstallControlType.Unknown);
            string installControlType = " InstallControlType: " + ctrlType.ToString();
            this.SchrijfDebugRegel(installControlType, true);

            // Compares the tag from the start info with the one Utils.ReadServiceTag returns and
            // marks any difference as modified.
            string serviceTag = " ServiceTag: " + startInfo.ServiceTag;
            string serviceTagHDD = Utils.ReadServiceTag();
            if (startInfo.ServiceTag != serviceTagHDD)
            {
                serviceTag += " (modified!)";
            }
            this.SchrijfDebugRegel(serviceTag, true);
        }
        /// <summary>
        /// Does nothing without a debug window; otherwise it passes this manager to VulInitResult.
        /// </summary>
        private void DebuggerRefresh()
        {
            if (_mainDebugWindow != null)
            {
                this._mainDebugWindow.VulInitResult(this);
            }
        }
        private void SchrijfDebugRegel(string regel, bool forceEindeIsNewLine = true)
        {
            MonitorWindow.SchrijfDebugRegel(this._mainDebugWindow, regel, forceEindeIsNewLine);
        }
        /// <summary>
        /// Handles an init result reported by a worker. It stores the result as CtrlFlag and stops
        /// there if the result is null or says a loop, install or restart is running. Otherwise
        /// automatic mode hands over to AutomaticResponseToIdle. Manual mode ends startup, runs a
        /// pending IxnoDex close, and lets StuurVlag decide from the new and previous flags whether
        /// to continue installing or restarting.
        /// </summary>
        private void ProcessChange(StuurVlag initResult)
        {
            // remember the previous state
            StuurVlag prev = this.CtrlFlag;

            // Init errors are written to the debug window, but the result is still stored and
            // acted on.
            if ((initResult != null) && initResult.InitHasError)
            {
                this.SchrijfDebugRegel(initResult.InitErrMsg);
            }
            this.CtrlFlag = initResult;
            if (initResult != null)
            {
                // The worker's view of IxnoDex replaces the stored state directly, without going
                // through IxnoDexChange, so no blocker or loop change follows from it.
                this.IsIxnoDexIsActive = initResult.IsActiefIxnoDex;
            }

            if (initResult == null)
            {
                this.DebuggerRefresh();
                return;
            }

            // A worker reported while a job is still running, so only the debug window is
            // refreshed.
            if (this.IsInInstallation || this.IsInLoop || this.IsInRestart)
            {
                this.DebuggerRefresh();
                return;
            }

            if (this.IsAutomaticMode)
            {
                this.AutomaticResponseToIdle(initResult);
            }
            else
            {
                // some cleaning first!
                if (this.IsInOpstartFase)
                {
                    this.IsInOpstartFase = false;
                }

                bool pendingIxnoDexStopped = false;
                if (this.IsCloseIxnoDexPending)
                {
                    this.DoPendingCloseIxnoDex();
                    // A pending close counts as stopped only when this run was started by a
                    // restart of itself.
                    pendingIxnoDexStopped = this.DidRestartItself;
                }


                if (StuurVlag.MustContinueInstalling(CtrlFlag, prev, pendingIxnoDexStopped, this.IsInstallAllSelected))
                {
                    StartInstall(false);
                }

                else if (StuurVlag.MustContinueRestart(CtrlFlag, prev, this.IsInstallAllSelected))
                {
                    // Asks for IxnoDex to be closed after the restart when it is not known to be
                    // running (false or null).
                    Restart(this.IsIxnoDexIsActive != true);
                }
            }
            this.DebuggerRefresh();
        }

        /// <summary>
        /// Chooses the next job in automatic mode when nothing runs. A null result starts invent
        /// work, and during startup the install decision is made. A stopped or unknown IxnoDex
        /// starts nothing. A running IxnoDex starts either the exec copy for a menu-started install
        /// or the download loop.
        /// </summary>
        private void AutomaticResponseToIdle(StuurVlag initResult)
        {
            // einde initialisatie !!
            if (initResult == null)
            {
                this.StartInventWork(false);
            }
            else if (this.IsInOpstartFase)
            {
                DoStartInstallation(initResult);
            }
            else if (IsIxnoDexIsActive == false)
            {
                // loop stops when IxnoDex stop is detected
                if (this.IsResponsiveToIxnoDex)
                {
                    // intentionally left empty. Front-End process shuts down monitor and IxnoDex.
                }
                else
                {
                    // done in AutomaticMonitorState ;
                }
            }
            else if (IsIxnoDexIsActive == true)
            {
                if (this.IsMenuStartingInstall)
                {
                    this.StartExecCopy();
                }
                else
                {
                    this.StartLoop(false, enumLoopCounter.Geen);
                }
            }
        }
        /// <summary>
        /// Recovery after a failed exec copy or restart. It ends startup; in responsive mode it
        /// marks IxnoDex active, starts the loop and hides the debug window, and otherwise it
        /// starts invent work.
        /// </summary>
        private void ContinueAfterRestartAbort()
        {
            IsInOpstartFase = false;
            if (this.IsResponsiveToIxnoDex)
            {
                this.IxnoDexChange(true, false, "");
                this.StartLoop(false, enumLoopCounter.Geen);
                // Hides the debug window that the constructor showed for non-automatic starts.
                MonitorWindow.ShowWindow(this._mainDebugWindow, false, this);
            }
            else
            {
                this.StartInventWork(false);
            }
        }

        /// <summary>
        /// Unpacks a menu-process report into the state, the kill flag and the process name.
        /// </summary>
        private void IxnoDexChange(BwStatusIxnoDexProcess pars)
        {
            this.IxnoDexChange(pars.IsActive, pars.IsKilled, pars.ProcessName);
        }
        /// <summary>
        /// Applies a new IxnoDex state. It starts the blocker when IxnoDex runs in automatic mode
        /// with blocking allowed, or stops it when IxnoDex stopped in responsive mode. Going from
        /// running to stopped in automatic mode cancels the loop; going to running from stopped or
        /// unknown restarts the loop if none is in progress. Example: previous null, isActive true,
        /// automatic: memo != true and no loop, so ReStartLoop starts one with Geen.
        /// </summary>
        private void IxnoDexChange(bool isActive, bool isKilled, string processName)
        {
            bool? memo_isIxnoDexIsActive = IsIxnoDexIsActive;
            IsIxnoDexIsActive = isActive;

            bool mustStartBlocker = isActive && this.IsAutomaticMode && this.WindowsBlockingVlag && (!this.IsWindowsBlocking);
            bool mustStopBlocker = (!isActive) && this.IsResponsiveToIxnoDex && this.IsWindowsBlocking;
            if (mustStartBlocker)
            {
                this.StartWindowsBlocker();
            }
            if (mustStopBlocker)
            {
                this.StopWindowsBlocker();
            }

            // goto Manual mode!
            if ((IsAutomaticMode) && (!isActive) && (memo_isIxnoDexIsActive == true))
            {
                // Only a running loop is cancelled here; during an installation or in responsive
                // mode nothing is stopped.
                if (this.IsInLoop)
                {
                    this.StopLoop();
                    // intentionally left empty
                }
                else if (this.IsInInstallation)
                {
                    // intentionally left empty
                }
                else if (IsResponsiveToIxnoDex)
                {
                    // intentionally left empty
                }
            }


            // goto automatic mode?
            if ((IsAutomaticMode) && (isActive) && (memo_isIxnoDexIsActive != true))
            {
                if (!this.IsInLoop)
                {
                    this.ReStartLoop(false, enumLoopCounter.Geen);
                }
            }

            this.DebuggerRefresh();

            // Only a stop that the report marks as a kill is logged.
            if ((!isActive) && (isKilled))
            {
                string message = "Process " + Lib.Kootjes(processName) + " killed.";
                this.SchrijfDebugRegel(message, true);
            }
        }
        /// <summary>
        /// Records an interrupted restart in version.xml. When that succeeds, it writes a restart
        /// start, an error line and a restart error entry through UpdateCore, for the package key
        /// of this root and with index -1.
        /// </summary>
        private void LogInterruptedRestart(string rootOnwijsDirectory)
        {
            string filePath = System.IO.Path.Combine(rootOnwijsDirectory, "version.xml");
            var versionFile = XmlVersionFile.Read(filePath, true);
            if (versionFile != null)
            {
                bool succesReset = versionFile.RegisterInterruptedRestart(true); // true = verhoogd
                if (succesReset)
                {
                    PackageUpdateKey key = PackageUpdateKey.Create(rootOnwijsDirectory, this);
                    UpdateCore.PackageUpdateChange(this, new BwStatusPackageUpdateChange(key, -1, enumUpdateTaskType.restart, enumUpdateRoute.none, enumUpdateTaskStatus.start), true);
                    UpdateCore.SchrijfExceptionToLog(this, new BwStatusException("Endless restart loop detected and interrupted.", false, enumLogRegelPriority.Error), true);
                    UpdateCore.PackageUpdateChange(this, new BwStatusPackageUpdateChange(key, -1, enumUpdateTaskType.restart, enumUpdateRoute.none, enumUpdateTaskStatus.error), true);
                }
            }
        }
        /// <summary>
        /// Runs ProcessInstall with the base arguments; the completion handler reports the outcome
        /// and starts invent work.
        /// </summary>
        public void StartInstall(bool isStartMenuPending)
        {
            this.DisposeInstallWorker(this._installWorker);

            this._installWorker = new BackgroundWorker();
            this._installWorker.WorkerReportsProgress = true;
            this._installWorker.WorkerSupportsCancellation = true;
            this._installWorker.DoWork += new DoWorkEventHandler(_worker_install_DoWork);
            this._installWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_install_RunWorkerCompleted);
            this._installWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            object[] args = this.GetBackgroundWorkerArgs();
            if (args != null)
            {
                this._installWorker.RunWorkerAsync(args);
            }
        }
        public void StopInstall()
        {
            if (this._installWorker != null)
            {
                if (this._installWorker.IsBusy)
                {
                    this._installWorker.CancelAsync();
                }
            }
        }
        /// <summary>
        /// Runs StartInstallatie with a maximum count of one, without ignoring priority. The bool
        /// it returns becomes the worker result.
        /// </summary>
        private void _worker_install_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string configPath = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
                bool testing = bool.Parse(Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string);

                ProcessInstall process = new ProcessInstall(bw, serviceTag, configPath, IsTesting);
                e.Result = process.StartInstallatie(maxCount: 1, ignorePriority: false);
                process.RuimOp();
            }
        }
        /// <summary>
        /// Only an explicit false result is reported as aborted. A null result, as when DoWork
        /// found no BackgroundWorker sender, is reported as completed. Invent work follows either
        /// way.
        /// </summary>
        private void _worker_install_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string txt = (((bool?)e.Result == false) ? "Installation aborted." : "Installation completed.");
            this.SchrijfDebugRegel(txt, true);
            this.StartInventWork(false);
        }
        private BackgroundWorker DisposeInstallWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_loop_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_install_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }
        /// <summary>
        /// Clears the pause and any remembered restart priority, then runs DownloadLoop with the
        /// priority as enum text after the base entries.
        /// </summary>
        public void StartLoop(bool isHandmatigeActie, enumLoopCounter priorityCounter)
        {
            this.IsPause = false;
            _restartPriority = enumLoopCounter.Geen;
            this.DisposeLoopWorker(this._loopWorker);

            this._loopWorker = new BackgroundWorker();
            this._loopWorker.WorkerReportsProgress = true;
            this._loopWorker.WorkerSupportsCancellation = true;
            this._loopWorker.DoWork += new DoWorkEventHandler(_worker_loop_DoWork);
            this._loopWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_loop_RunWorkerCompleted);
            this._loopWorker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);

            string[] argums = new string[] { priorityCounter.ToString() };
            object[] args = this.GetBackgroundWorkerArgs(argums);
            if (args != null)
            {
                this._loopWorker.RunWorkerAsync(args);
            }
        }
        /// <summary>
        /// A running loop is cancelled and started again from its completion handler with the
        /// stored priority; with no loop, a new one starts now. IsInLoop comes from CtrlFlag, not
        /// from the loop worker's IsBusy.
        /// </summary>
        public void ReStartLoop(bool isHandmatigeActie, enumLoopCounter priorityCounter)
        {
            if (this.IsInLoop)
            {
                // Stored before the cancel, so the completion handler can see it.
                _restartPriority = priorityCounter;
                this.StopLoop();
            }
            else
            {
                this.StartLoop(isHandmatigeActie, priorityCounter);
            }
        }
        public void StopLoop()
        {
            if (this._loopWorker != null)
            {
                if (this._loopWorker.IsBusy)
                {
                    this._loopWorker.CancelAsync();
                }
            }
        }
        /// <summary>
        /// Unknown or missing priority text falls back to Geen through Lib.StringToEnum.
        /// </summary>
        private void _worker_loop_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
                string configPath = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
                bool istesting = bool.Parse(Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string);
                string priority = Lib.GetItemFromIndex<object>(e.Argument as object[], 3, string.Empty) as string;
                enumLoopCounter priorityCounter = Lib.StringToEnum<enumLoopCounter>(priority, enumLoopCounter.Geen);

                DownloadLoop loop = new DownloadLoop(bw, serviceTag, configPath, istesting);
                loop.StartLoop(priorityCounter);
                loop.RuimOp();
            }
        }
        /// <summary>
        /// Geen means the loop ended without a pending restart, so invent work follows. Any other
        /// value came from ReStartLoop, and the loop starts again with it as a manual action.
        /// </summary>
        private void _worker_loop_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this._restartPriority == enumLoopCounter.Geen)
            {
                this.StartInventWork(false);
            }
            else
            {
                this.StartLoop(true, this._restartPriority);
            }
        }
        private BackgroundWorker DisposeLoopWorker(BackgroundWorker bw)
        {
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(_worker_loop_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_worker_loop_RunWorkerCompleted);
                bw.ProgressChanged -= new ProgressChangedEventHandler(_worker_ProgressChanged);
                bw.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Starts the menu monitor and the first invent work, with isStart true.
        /// </summary>
        public void StartUpdating()
        {
            this.StartMenuMonitor();
            this.StartInventWork(true);
        }

        /// <summary>
        /// Polls in 100 ms steps while the blocker runs. timeSoFar counts milliseconds, so a 1500
        /// ms timeout allows at most 15 waits.
        /// </summary>
        private void WaitBlockerStopped(int timeoutMS)
        {
            double timeSoFar = 0;
            double dt = 0.1;
            while (this.IsWindowsBlocking && timeSoFar < timeoutMS)
            {
                Task<bool> tsk = Utils.WachtTaak(dt, System.Threading.CancellationToken.None);
                tsk.Wait();
                timeSoFar += (dt * 1000);
            }
        }

        private object[] GetBackgroundWorkerArgs()
        {
            return this.GetBackgroundWorkerArgs(new string[] { });
        }
        /// <summary>
        /// The base entries are the service tag, the config path and the testing flag as text,
        /// followed by the extras. Once the update window field is null, the base entries are left
        /// out and the extras move to index 0, where the DoWork methods read the service tag.
        /// </summary>
        private object[] GetBackgroundWorkerArgs(string[] extraArgs)
        {
            List<object> ret = new List<object>();
            if (this._mainUpdateWindow != null)
            {
                ret.Add(this.ServiceTag);
                ret.Add(this.MonitorConfigPad);
                ret.Add(this.IsTesting.ToString());
            }
            ret.AddRange(extraArgs);

            return ret.ToArray();
        }

        /// <summary>
        /// Explicit interface member that reports through UpdateCore as coming from the main
        /// monitor process.
        /// </summary>
        void IBugUnit.SendBug(enumBugCode code, string info, Exception error, int weight)
        {
            UpdateCore.ReportBug(this, true, code, enumMonitorProcess.Main, info, error, weight);
        }

        /// <summary>
        /// Reads the config. An unreadable config is replaced by a default for the same path, and
        /// an alert is registered under the root directory. A further alert is registered when
        /// SyncVersion returns true.
        /// </summary>
        private static XmlMonitorConfig InitMonitorConfig(string path)
        {
            var result = XmlMonitorConfig.Read(path, true);
            if (result == null)
            {
                result = XmlMonitorConfig.CreateDefault(path);
                string rootDir = AppPars.IO.GetRootOnwijsDirectory(path);
                XmlProductAlert.RegisterAlert(enumAlertType.MonitorConfigCreated, "Could not read monitor config. Default created.", enumAlertLogType.Standard, rootDir);
            }

            if (XmlMonitorConfig.SyncVersion(result))
            {
                string rootDir = AppPars.IO.GetRootOnwijsDirectory(path);
                XmlProductAlert.RegisterAlert(enumAlertType.MonitorConfigVersionSync, "Unexpected synchronisation of monitor config.", enumAlertLogType.Standard, rootDir);
            }
            return result;
        }
        /// <summary>
        /// BackgroundWorker raises this on the synchronization context that was current at
        /// RunWorkerAsync, which is the UI thread when started from there. The type tests run in
        /// order and the first match wins, so a status type derived from an earlier one must sit
        /// above it. Null and unknown states are ignored.
        /// </summary>
        private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            object stats = e.UserState;

            if (e.UserState != null)
            {
                if (e.UserState is BwStatusBugReport)
                {
                    UpdateCore.ReportBug(this, e.UserState as BwStatusBugReport, true);
                }
                else if (e.UserState is BwStatusCounter)
                {
                    UpdateCore.VulCounterLijst(this, e.UserState as BwStatusCounter);
                }
                else if (e.UserState is BwStatusDebugRegel)
                {
                    UpdateCore.SchrijfDebugRegel(this, e.UserState as BwStatusDebugRegel);
                }
                else if (e.UserState is BwStatusCurrentPackages)
                {
                    UpdateCore.VulPackagesInfo(this, e.UserState as BwStatusCurrentPackages);
                }
                else if (e.UserState is BwStatusException)
                {
                    UpdateCore.SchrijfExceptionToLog(this, e.UserState as BwStatusException, true);
                }
                else if (e.UserState is BwStatusInitResult)
                {
                    // Init results go to ProcessChange, which may start the next job from within
                    // this handler.
                    BwStatusInitResult stat = e.UserState as BwStatusInitResult;
                    this.ProcessChange(stat.InitResult);
                }
                else if (e.UserState is BwStatusMileStoneInstall)
                {
                    UpdateCore.SchrijfLogRegelToLog(this, e.UserState as BwStatusMileStoneInstall, true);
                }
                else if (e.UserState is BwStatusMileStoneLogRegel)
                {
                    UpdateCore.SchrijfLogRegelToLog(this, e.UserState as BwStatusMileStoneLogRegel, true);
                }
                else if (e.UserState is BwStatusMileStoneDowload)
                {
                    UpdateCore.SchrijfLogRegelToLog(this, e.UserState as BwStatusMileStoneDowload, true);
                }
                else if (e.UserState is BwStatusMileStoneSnapshot)
                {
                    UpdateCore.SchrijfLogRegelToLog(this, e.UserState as BwStatusMileStoneSnapshot, true);
                }
                else if (e.UserState is BwStatusMileStoneUSBcopy)
                {
                    UpdateCore.SchrijfLogRegelToLog(this, e.UserState as BwStatusMileStoneUSBcopy, true);
                }
                else if (e.UserState is BwStatusIxnoDexProcess)
                {
                    // Menu process reports can start or stop the blocker and the loop through
                    // IxnoDexChange.
                    this.IxnoDexChange(e.UserState as BwStatusIxnoDexProcess);
                }
                else if (e.UserState is BwStatusPackageUpdateChange)
                {
                    UpdateCore.PackageUpdateChange(this, e.UserState as BwStatusPackageUpdateChange, true);
                }
                else if (e.UserState is BwStatusProgressBar)
                {
                    UpdateCore.ProgressBarChange(this, e.UserState as BwStatusProgressBar);
                }
                else if (e.UserState is BwStatusShowDebugWindow)
                {
                    UpdateCore.ShowDebugWindow(this, e.UserState as BwStatusShowDebugWindow);
                }
                else if (e.UserState is BwStatusShowUpdateWindow)
                {
                    UpdateCore.ShowUpdateWindow(this, e.UserState as BwStatusShowUpdateWindow);
                }
                else if (e.UserState is BwStatusSimpleAction)
                {
                    UpdateCore.ProcessSimpleAction(this, e.UserState as BwStatusSimpleAction);
                }
                else if (e.UserState is BwStatusVersionFile)
                {
                    UpdateCore.SchrijfVersionFileInfoToLog(this, e.UserState as BwStatusVersionFile, true);
                }
            }
        }
    }
}
