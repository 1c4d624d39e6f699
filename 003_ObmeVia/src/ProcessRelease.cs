using System.ComponentModel;

namespace ObmeVia
{
	/// <summary>
	/// Runs release steps on a background worker. Each step gets its own FlagBW, which is destroyed
	/// right after the step.
	/// </summary>
	public class ProcessRelease : IWisbaar
	{
		public Updater _updater;
		public BackgroundWorker _bw;
		//bijgehouden opdat de calling activity weet hoe het met de state zit. Dit zal gelden tijdens
		//een loop van queries.
		public bool IsTestMode { get; private set; }
		public bool IsCancelled { get; private set; }

		public StatusDispatcher MsgSender { get; private set; }

		public ProcessRelease(BackgroundWorker bw, string serviceTag, string location, bool isTesting, ToolReport report)
		{
			_bw = bw;
			IsTestMode = isTesting;
			MsgSender = new StatusDispatcher(enumMonitorProcess.Release, bw, report);
			
			_updater = new Updater(MsgSender, serviceTag, location, isTesting);
		}

		/// <summary>
		/// The updater is destroyed before MsgSender because it was built with that sender.
		/// </summary>
		public void Vernietig()
		{
			//ALLE OBJECTEN MOETEN HIER WORDEN GEVERNIETIGD!
			Wisser.RuimOp(_updater);
			_bw = null;
			Wisser.RuimOp(MsgSender);
		}

		//RELEASE STUFF------------------------------------------
		public void CreateAppMergeFiles(string srcFilePath)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.CreateAppMergeFiles(srcFilePath, flag);
			// Cancellation stays sticky across steps, so a caller looping over queries sees any
			// earlier cancel.
			IsCancelled = IsCancelled || flag.IsCancelled;
			Wisser.RuimOp(flag);
		}
		public void CreateRegFiles(string targetDir)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.CreateRegFiles(targetDir, flag);
			IsCancelled = IsCancelled || flag.IsCancelled;
			Wisser.RuimOp(flag);
		}
		public void CorrectAppVersions(string sourceDir, string releaseKey)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.CorrectAppVersions(sourceDir, releaseKey, flag);
			IsCancelled = IsCancelled || flag.IsCancelled;
			Wisser.RuimOp(flag);
		}

		public void UploadReleaseSnapshot(string snapshotPath, ToolReport report)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.UploadReleaseSnapshot(snapshotPath, report, flag);
			IsCancelled = IsCancelled || flag.IsCancelled;
			Wisser.RuimOp(flag);
		}
	}
}
