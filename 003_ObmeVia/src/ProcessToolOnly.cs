using System;
using System.ComponentModel;

namespace ObmeVia
{
	using static Lib;

	/// <summary>
	/// Runs tool-only actions. It owns the dispatcher it creates and destroys it in Vernietig.
	/// </summary>
	public class ProcessToolOnly : IWisbaar
	{
		public BackgroundWorker _bw;
		public StatusDispatcher _msgSender;
		private string _statusString;
		private string _location;
		private bool _isTesting;

		public ProcessToolOnly(BackgroundWorker bw, string statusString, string monitorConfigPad, bool isTesting, ToolReport report)
		{
			_bw = bw;
			_msgSender = new StatusDispatcher(enumMonitorProcess.ToolOnly, _bw, report);
			_statusString = statusString;
			_location = monitorConfigPad;
			_isTesting = isTesting;
		}

		public void Vernietig()
		{
			Wisser.RuimOp(_msgSender);
			_bw = null;
		}

		public bool StartCreateHelp(string toolName, ToolReport report)
		{
			bool result = false;

			try
			{
				// Exceptions are reported as error text and turned into a false result. This
				// method does not send them as bugs.
				result = ToolDocHelper.CreateHelpDoc(toolName, report);
			}
			catch (Exception e)
			{
				_msgSender.ReportErrorTekst($"Error creating help document: {Lib.Kootjes(e.Message)}");
				result = false;
			}
			return result;
		}
	}
}
