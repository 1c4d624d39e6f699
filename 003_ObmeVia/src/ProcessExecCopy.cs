using System;
using System.ComponentModel;
using System.IO;

namespace ObmeVia
{
	using static Lib;

	/// <summary>
	/// Copies its own executable to the installer path and starts that copy with install arguments,
	/// so the running monitor can be replaced.
	/// </summary>
	public class ProcessExecCopy : IWisbaar
	{
		public BackgroundWorker _bw;
		public StatusDispatcher _msgSender;
		private string _statusString;
		private string _location;
		private bool _isTesting;
		private string _logArg;

		public ProcessExecCopy(BackgroundWorker bw, string statusString, string monitorConfigPad, bool isTesting, string logArg)
		{
			_bw = bw;
			_msgSender = new StatusDispatcher(enumMonitorProcess.ExecCopy, _bw, null);
			_statusString = statusString;
			_location = monitorConfigPad;
			_isTesting = isTesting;
			_logArg = logArg;
		}

		public void Vernietig()
		{
			Wisser.RuimOp(_msgSender);
			_bw = null;
		}

		/// <summary>
		/// Any unexpected exception is logged as a bug and returns false, so callers only see the
		/// result.
		/// </summary>
		public bool StartInstaller()
		{
			var result = false;

			_msgSender.SendDebugLine("Start exececuting installer:", true, true);
			try
			{
				result = StartInstallerMain();
			}
			catch (Exception e)
			{
				result = false;
				StatusDispatcher.SendBug(_msgSender, enumBugCode.ExecCopyUnexpected, "", e, 1);
			}
			return result;
		}

		private bool StartInstallerMain()
		{
			bool result = false;
			string temp;
			string proc;

			temp = CopySelf();
			// Nothing is closed or started when the copy failed or the paths were empty.
			if (!string.IsNullOrEmpty(temp))
			{
				proc = Utils.GetIxnoDexPath(_location, _isTesting);
				// The menu process is closed and exit is signalled before the copy starts, so the
				// installer does not run beside them.
				Utils.CloseProcessFromPathOrName(proc, _msgSender);

				if (_msgSender != null) { _msgSender.SendSimpleAction(enumBwSimpleAction.PrepareExit); }

				var args = GetInstallerArgs();

				var debugString = $"Status: {_statusString}";
				StatusDispatcher.SendDebugLine(_msgSender, debugString, true, false);

				debugString = $"Command = {Lib.Kootjes(temp + " " + string.Join(" ", args))}";
				StatusDispatcher.SendDebugLine(_msgSender, debugString, true, false);

				var logMenuActions = MonitorStatusString.IsLoggingMenuMonitorInteraction(_statusString, false);
				StartingLog.WriteStartApp(logMenuActions, Path.GetFileName(temp), args);

				result = Utils.StartProcess(temp, args, _msgSender);
			}
			return result;
		}
		/// <summary>
		/// Returns the target path, or an empty string when a path is missing or the copy failed.
		/// The target may be overwritten.
		/// </summary>
		private string CopySelf()
		{
			var result = string.Empty;
			var source = Utils.GetExePath();
			var target = AppPars.IO.GetMonitorInstallerPath(source);

			if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(target))
			{
				bool isGoed = Lib.IO.CopyFile(source, target, true);
				if (isGoed) { result = target; }
			}
			return result;
		}

		private string[] GetInstallerArgs()
		{
			var exeName = Path.GetFileName(Utils.GetExePath());
			bool hasReturnPath = MonitorStatusString.IsReturnToMenu(_statusString, true);

			string returnPath = exeName;
			if (hasReturnPath)
			{
				returnPath = Path.GetFileName(Utils.GetIxnoDexPath(_location, _isTesting));
				// Outside test mode the menu executable sits one folder above the installer copy,
				// so the path is made relative to that.
				if (!_isTesting) { returnPath = "..\\" + returnPath; }
			}
			// The argument order is fixed: the "tool_install" verb, this executable's name, the
			// return executable, then the status string.
			var result = new string[] { "tool_install", exeName, returnPath, _statusString };

			return result;
		}

	}

}
