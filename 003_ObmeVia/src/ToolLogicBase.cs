/*
 * Provides the shared base for command-line tools. GetToolLogic picks a concrete tool from the
 * tool_ keyword in CommandlineArgs. The constructor loads the monitor config, bug reporter, logger
 * and windows, unless the window, service tag, config path and args are all empty. StartWork packs
 * the service tag, config path, testing flag, the values named by ArgPropNames and each switch's
 * text into a string array, and runs it on a BackgroundWorker. DoWork unpacks that array, applies
 * the switches and calls DoTaak. Progress states are routed by type to UpdateCore, and completion
 * reports any error, disposes the worker and exits the tool window.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
	public abstract class ToolLogicBase : IWisbaar, IUpdateCore
	{
		#region Properties, variabelen
		/// <summary>
		/// Caches the result of GetCommandLineArgs; once it is set, later changes to
		/// CommandlineArgs are not reflected in it.
		/// </summary>
		public static string[] _args = null;
		public static string[] CommandlineArgs = null;
		/// <summary>
		/// Holds the argument list handed to the constructor, kept after initialisation for
		/// subclasses.
		/// </summary>
		protected string[] _cmdArgs = null;

		public abstract string ToolName { get; }
		public abstract string[] ArgPropNames { get; }
		public abstract string WaitingDesc { get; }
		public abstract string CmdLineKeyWord { get; }

		private UpdateLogger _logger;
		private BugReportWrapper _bugReporter;

		protected ToolWindowMain _toolMain;
		protected UpdateWindowMain _mainUpdateWindow;
		protected ExitWindowMain _mainExitWindow;

		protected BackgroundWorker _worker;
		#endregion

		#region Abstracten
		/// <summary>
		/// Runs on the worker thread. args holds the non-switch items of the worker array, so its
		/// first three entries are the service tag, config path and testing text, followed by the
		/// ArgPropNames values. bw is the running worker, which is what progress reports and
		/// cancellation checks go through.
		/// </summary>
		protected abstract void DoTaak(BackgroundWorker bw, string serviceTag, string monitorConfigPath, bool isTesting, string[] args, IEnumerable<ToolSwitch> switches);
		#endregion

		#region BackgroundWorker events
		/// <summary>
		/// Runs on the background thread. e.Argument is the string array from
		/// GetBackgroundWorkerArgs, which the object[] casts accept through array covariance. An
		/// exception thrown here, for example bool.Parse on unparsable text, reaches
		/// RunWorkerCompleted as e.Error.
		/// </summary>
		protected void _worker_snapshot_DoWork(object sender, DoWorkEventArgs e)
		{
			var bw = sender as BackgroundWorker;
			if (bw != null)
			{
				string serviceTag = Lib.GetItemFromIndex<object>(e.Argument as object[], 0, string.Empty) as string;
				string monitorConfigPad = Lib.GetItemFromIndex<object>(e.Argument as object[], 1, string.Empty) as string;
				// Index 2 holds IsTesting.ToString(), "True" or "False", which bool.Parse accepts
				// regardless of case; a missing item falls back to "false".
				bool isTesting = bool.Parse(Lib.GetItemFromIndex<object>(e.Argument as object[], 2, "false") as string);

				// Arguments and switches are split by IsSwitch; the same string array feeds both
				// filters.
				var args = this.DoFilterArgs(e.Argument);
				var switches = this.DoFilterSwitches(e.Argument);
				// Every switch text is offered to every registered switch. DoTaak below therefore
				// receives the registered Switches, updated in place, rather than the raw switch
				// strings.
				this.ProcessSwitches(switches);

				this.DoTaak(bw, serviceTag, monitorConfigPad, isTesting, args, this.Switches);
			}
		}

		/// <summary>
		/// Runs after DoWork ends, whether it finished, threw or was cancelled. Errors are reported
		/// as top-level bug reports before the worker is detached and the tool window is closed.
		/// </summary>
		protected void _worker_snapshot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
				UpdateCore.ReportBug(this, true, enumBugCode.TopLevelException, enumMonitorProcess.ToolOnly, this.ToolName, e.Error);
			// Detaches this class's handlers before disposing, so the disposed worker no longer
			// calls back into this instance.
			this.DisposeLoopWorker(this._worker);
			if (this._toolMain != null)
				this._toolMain.Exit();
		}

		/// <summary>
		/// Always returns null; a null worker is ignored.
		/// </summary>
		protected BackgroundWorker DisposeLoopWorker(BackgroundWorker bw)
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
		#endregion

		#region Properties
		public IDebugWindowMain DebugWindow { get { return this._toolMain; } }
		public UpdateWindowMain UserWindow { get { return this._mainUpdateWindow; } }
		public BugReportWrapper BugReporter { get { return this._bugReporter; } }
		public UpdateLogger Logger { get { return this._logger; } }
		#endregion

		#region UI
		public void ShowDebugWindow(bool isZichtbaar)
		{
		}

		/// <summary>
		/// Both window calls do nothing when the constructor skipped initialisation and left the
		/// window fields null.
		/// </summary>
		public void ShowUpdateWindow(bool isZichtbaar, XmlLanguageFile languageFile)
		{
			if (this._mainUpdateWindow != null)
				this._mainUpdateWindow.Show(isZichtbaar, languageFile);
		}

		public void ShowExitWindow()
		{
			if (this._mainExitWindow != null)
				this._mainExitWindow.Teken();
		}
		#endregion

		#region Methoden
		public void Exit()
		{
			Utils.Shutdown();
		}

		/// <summary>
		/// Builds the argument list with the executable path as item 0, followed by
		/// CommandlineArgs, then caches it in _args for all later calls.
		/// </summary>
		public static String[] GetCommandLineArgs()
		{
			return _args ?? (_args = new[] { Utils.GetExePath() }.Concat(CommandlineArgs).ToArray());
		}

		/// <summary>
		/// Calls the five-parameter constructor with a null window, empty strings and an empty
		/// array. IsEmpty recognises these, so the instance gets no config, logger or windows but
		/// can still answer members such as ArgPropNames. A null type, or any failure during
		/// construction, yields null.
		/// </summary>
		public static ToolLogicBase CreateEmpty(Type t)
		{
			ToolLogicBase result = null;
			if(t != null)
			{
				try
				{
					ToolWindowMain main = null;
					string serviceTag = String.Empty;
					string monitorConfigPath = String.Empty;
					bool isTesting = false;
					string[] args = new string[0];
					object[] pars = new object[] { main, serviceTag, monitorConfigPath, isTesting, args };
					result = (ToolLogicBase)Activator.CreateInstance(t, pars);
				}
				catch
				{
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// The first tool_ keyword, in any position, selects the tool, compared through Lib.IsGelijk. An
		/// unknown keyword or empty argument list returns null, and the caller must handle that.
		/// </summary>
		public static ToolLogicBase GetToolLogic(ToolWindowMain main, string serviceTag, string monitorConfigPath)
		{
			ToolLogicBase logic = null;

			// The local shadows the static field of the same name and holds the same array.
			var CommandlineArgs = ToolLogicBase.CommandlineArgs;
			var isTesting = Utils.IsStubTesting(monitorConfigPath);
			if (CommandlineArgs?.Length > 0)
			{
				// Without any tool_ argument, the first argument is used as the keyword. For
				// example, ["/t=1", "tool_compare", "x"] selects ToolCompare, while ["foo"]
				// matches nothing and returns null.
				var cmdKey = CommandlineArgs.FirstOrDefault(a => Lib.BegintMet(a, "tool_")) ?? CommandlineArgs[0];
				if (Lib.IsGelijk("tool_snapshot", cmdKey))
				{
					// Every branch passes the whole CommandlineArgs array, keyword included, to
					// the tool's constructor.
					logic = new ToolSnapshot(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
				}
				else if (Lib.IsGelijk("tool_compare", cmdKey))
				{
					logic = new ToolCompare(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
				}
                else if (Lib.IsGelijk("tool_smartcompare", cmdKey))
                {
                    logic = new ToolSmartCompare(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_appcompare", cmdKey))
                {
                    logic = new ToolAppCompare(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_version", cmdKey))
                {
                    logic = new ToolVersion(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_packageupdate", cmdKey))
                {
                    logic = new ToolPackageUpdate(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_uploadupdate", cmdKey))
                {
                    logic = new ToolUploadUpdate(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_excludelist", cmdKey))
                {
                    logic = new ToolExcludeList(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_install", cmdKey))
                {
                    logic = new ToolInstaller(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_check", cmdKey))
                {
                    logic = new ToolCheck(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_regfiles", cmdKey))
                {
                    logic = new ToolRegFiles(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_appmerge", cmdKey))
                {
                    logic = new ToolAppMerge(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_corappversion", cmdKey))
                {
                    logic = new ToolCorAppVersion(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_URS", cmdKey))
                {
                    logic = new ToolURS(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
                else if (Lib.IsGelijk("tool_help", cmdKey))
                {
                    logic = new ToolHelp(main, serviceTag, monitorConfigPath, isTesting, CommandlineArgs);
                }
			}

			return logic;
		}

		/// <summary>
		/// Accepts object so it can take e.Argument directly; anything that is not a string array
		/// gives an empty result.
		/// </summary>
		private string[] DoFilterArgs(object cmdLine)
		{
			String[] args = new string[0];
			var cmd = cmdLine as string[];
			if(cmd != null)
			{
				args = cmd.Where(t => !IsSwitch(t)).ToArray();
			}
			return args;
		}

		/// <summary>
		/// A switch has the form /letter=value; other arguments, absolute paths among them, are
		/// arguments.
		/// </summary>
		private static bool IsSwitch(string t)
		{
			// For example, "/t=5" and "/Debug=true" are switches, while "/t", "tool_compare" and
			// "C:\data" are not; null is never a switch.
			return t != null && System.Text.RegularExpressions.Regex.IsMatch(t, @"^/[A-Za-z]+=");
		}

		private string[] DoFilterSwitches(object cmdLine)
		{
			String[] switches = new string[0];
			var cmd = cmdLine as string[];
			if (cmd != null)
			{
				switches = cmd.Where(t => IsSwitch(t)).ToArray();
			}
			return switches;
		}

		/// <summary>
		/// No matching by letter code happens here; every registered switch sees every text, and
		/// ProcessSwitchText handles the rest.
		/// </summary>
		private void ProcessSwitches(string[] switchTeksten)
		{
			foreach (var switchTekst in switchTeksten)
			{
				foreach (var sw in this.Switches)
				{
					sw.ProcessSwitchText(switchTekst);
				}
			}
		}
		#endregion

		#region Autoproperties
		public string ServiceTag { get; private set; }
		public string MonitorConfigPad { get; private set; }

		public bool IsTesting { get; protected set; }
		public bool IsManual { get; protected set; }
		/// <summary>
		/// Created before the empty check in the constructor, so it is never null, even on
		/// instances from CreateEmpty.
		/// </summary>
		public List<ToolSwitch> Switches { get; private set; }

		public bool IsMonitorLogging { get; protected set; }

		public string RootOnwijsDirectory { get; private set; }
		public string IxnoDexExePad { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// When IsEmpty reports all inputs empty, only Switches is set and every other member keeps
		/// its default.
		/// </summary>
		public ToolLogicBase(ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isTesting, string[] args)
		{
			this.Switches = new List<ToolSwitch>();

			if (!this.IsEmpty(main, serviceTag, monitorConfigPad, isTesting, args))
			{
				this.ServiceTag = serviceTag;
				this.MonitorConfigPad = monitorConfigPad;

				this.IsTesting = isTesting;
				this.IsManual = false;

				this.RootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPad);
				this.IxnoDexExePad = Utils.GetIxnoDexPath(monitorConfigPad, this.IsTesting);
				// True when args contains AppPars.cmdLogMonitorStarter, as checked by
				// Lib.LijstBevatString.
				this.IsMonitorLogging = Lib.LijstBevatString(args, AppPars.cmdLogMonitorStarter);

				var monitorConfig = XmlMonitorConfig.Read(monitorConfigPad, true);
				// The bug reporter is built from the monitor config read just above, plus the root
				// directory and the service tag.
				this._bugReporter = new BugReportWrapper(monitorConfig, this.RootOnwijsDirectory, this.ServiceTag);

				// The logger and both windows are given this instance after the paths, flags and
				// bug reporter above are filled in.
				this._logger = new UpdateLogger(this);
				this._toolMain = main;
				this._mainUpdateWindow = UpdateWindowMain.Create(this);
				this._mainExitWindow = new ExitWindowMain(this);

				var isMonitorLogging = Lib.LijstBevatString(args, AppPars.cmdLogMonitorStarter);
				// Writes the argument list to the starting log, passing along the monitor-logging
				// flag.
				StartingLog.WriteCmdLineArgs(isMonitorLogging, args);
				this._cmdArgs = args;
			}
		}
		#endregion

		#region Destructors
		/// <summary>
		/// Drops the window reference and replaces the logger and both window fields with what
		/// Wisser.RuimOp returns for each.
		/// </summary>
		public virtual void Vernietig()
		{
			this._toolMain = null;
			this._logger = Wisser.RuimOp<UpdateLogger>(this._logger);
			this._mainUpdateWindow = Wisser.RuimOp<UpdateWindowMain>(this._mainUpdateWindow);
			this._mainExitWindow = Wisser.RuimOp<ExitWindowMain>(this._mainExitWindow);
        }
		

		/// <summary>
		/// isTesting plays no part. An instance counts as empty only when the window is null, both
		/// strings are null or empty, and args is null or has no items.
		/// </summary>
		private bool IsEmpty(ToolWindowMain main, string serviceTag, string monitorConfigPad, bool isTesting, string[] args)
		{
			var isEmpty = false;

			isEmpty = (main == null &&
					   string.IsNullOrEmpty(serviceTag) &&
					   string.IsNullOrEmpty(monitorConfigPad) &&
					   (args == null || args.Count() == 0));

			return isEmpty;
		}
		#endregion

		#region Tool methoden
		/// <summary>
		/// The report path is derived from the tool's command-line keyword through AppPars.IO.
		/// </summary>
		public string DefaultReportPath
		{
			get { return AppPars.IO.GetDefaultToolReportPath(this.CmdLineKeyWord); }
		}

		/// <summary>
		/// The default value is stored as an Int32: true becomes 1, and an enum member becomes its
		/// numeric value. Each string in args is then offered to the new switch before it is added.
		/// A later registration with the same letter code adds a second entry, which GetSwitch
		/// never returns because it takes the first match.
		/// </summary>
		protected void RegisterSwitch<T>(String letterCode, T defaultValue, string[] args) where T : struct, IConvertible
		{
			var sw = new ToolSwitch(letterCode, Convert.ToInt32(Convert.ChangeType(defaultValue, TypeCode.Int32)), typeof(T));
			foreach (var sCmd in args)
			{
				sw.ProcessSwitchText(sCmd);
			}
			this.Switches.Add(sw);
		}

		/// <summary>
		/// Reads the current value of each property named in ArgPropNames, in that order; these
		/// values become worker items 3 onward.
		/// </summary>
		protected string[] DefineSpecialWorkerArgs()
		{
			return this.ArgPropNames.Select(x => Lib.GetPropValue(this, x)).ToArray();
		}

		/// <summary>
		/// Returns defaultValue when no switch with the letter code is registered; otherwise the
		/// switch's GetCurValue decides, and it is given the default as well.
		/// </summary>
		protected T GetSwitchValue<T>(string letterCode, T defaultValue)
			where T : struct
		{
			var result = defaultValue;

			var sw = GetSwitch(letterCode);
			if (sw != null)
			{
				result = sw.GetCurValue<T>(defaultValue);
			}

			return result;
		}

		/// <summary>
		/// A null or empty code returns null; otherwise this returns the first registered switch
		/// whose LetterCode matches through Lib.IsGelijk.
		/// </summary>
		protected ToolSwitch GetSwitch(string letterCode)
		{
			ToolSwitch sw = null;
			if (!(string.IsNullOrEmpty(letterCode)))
			{
				sw = this.Switches.FirstOrDefault(t => Lib.IsGelijk(t.LetterCode, letterCode));
			}
			return sw;
		}
		#endregion

		#region BackgroundWorker
		/// <summary>
		/// Detaches and disposes any previous worker before creating a new one that supports
		/// progress reports and cancellation.
		/// </summary>
		public void StartWork()
		{
			this.DisposeLoopWorker(this._worker);
			this._worker = new BackgroundWorker();

			this._worker.WorkerReportsProgress = true;
			this._worker.WorkerSupportsCancellation = true;

			this._worker.DoWork += new DoWorkEventHandler(this._worker_snapshot_DoWork);
			this._worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._worker_snapshot_RunWorkerCompleted);
			this._worker.ProgressChanged += new ProgressChangedEventHandler(this._worker_ProgressChanged);

			var specialArgs = this.DefineSpecialWorkerArgs();
			// The array layout is [ServiceTag, MonitorConfigPad, "True"/"False", ArgPropNames
			// values..., switch texts...]; DoWork reads the first three by position.
			var workArgs = this.GetBackgroundWorkerArgs(specialArgs);
			if(workArgs != null)
			{
				this._worker.RunWorkerAsync(workArgs);
			}
		}

		/// <summary>
		/// CancelAsync only raises the worker's CancellationPending flag; the work stops only if
		/// DoTaak checks that flag.
		/// </summary>
		public void CancelWork()
		{
			if(this._worker != null)
			{
				if(this._worker.IsBusy)
				{
					this._worker.CancelAsync();
				}
			}
		}

		public bool IsBusy
		{
			get
			{
				return (this._worker != null && this._worker.IsBusy);
			}
		}

		/// <summary>
		/// The switch texts come last, after any extra args. For example, a tool with ArgPropNames
		/// ["Source"] and one switch gives [tag, path, "False", sourceValue, switchText].
		/// </summary>
		protected string[] GetBackgroundWorkerArgs(string[] extraArgs = null)
		{
			List<string> result = new List<string>();
			result.Add(this.ServiceTag);
			result.Add(this.MonitorConfigPad);
			result.Add(this.IsTesting.ToString());
			if (extraArgs != null)
			{
				result.AddRange(extraArgs);
			}
			foreach(var switchData in this.Switches)
			{
				result.Add(switchData.SwitchText);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Searches only the non-switch items for CmdLineKeyWord, using an exact Array.IndexOf
		/// match, and returns the item index places after it. For example, ["x", "tool_compare",
		/// "a", "b"] with index 2 gives "b"; a missing keyword or item gives an empty string.
		/// </summary>
		protected string GetItemFromCmdLineArg(string[] args, int index)
		{
			var result = string.Empty;

			var cArgs = DoFilterArgs(args);
			if (cArgs != null)
			{
				var cmdIndex = Array.IndexOf(cArgs, this.CmdLineKeyWord);

				if(cmdIndex > -1)
				{ 
					result = Lib.GetItemFromIndex(cArgs, cmdIndex + index, string.Empty);
				}
			}


			return result;
		}

		/// <summary>
		/// Relative items are resolved against the executable's directory. Path.Combine returns a
		/// rooted item unchanged, so absolute paths pass through as given.
		/// </summary>
		protected string GetPathFromCmdLineArg(string[] args, int index)
		{
			var result = string.Empty;

			var argData = GetItemFromCmdLineArg(args, index);

			if(!string.IsNullOrEmpty(argData))
			{
				result = System.IO.Path.Combine(Utils.GetExeDirectory(), argData);
			}

			return result;
		}

		/// <summary>
		/// Routes each known UserState type to the matching UpdateCore call. Counter, init-result
		/// and IxnoDex-process states, as well as any unlisted type, are ignored.
		/// </summary>
		protected void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			var userState = e.UserState;
			if(e.UserState != null)
			{ 
				if (e.UserState is BwStatusBugReport)
				{
					UpdateCore.ReportBug(this, e.UserState as BwStatusBugReport, true);
				}
				else if (e.UserState is BwStatusCounter)
				{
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
		#endregion
	}
}
