using System.ComponentModel;

namespace ObmeVia
{
	using static Lib;

	/// <summary>
	/// Runs snapshot and package steps. Each call makes a fresh FlagBW, so a USB or network error
	/// in one call never carries into the next.
	/// </summary>
	public class ProcessSnapshot : IWisbaar
	{
		public Updater _updater;
		public BackgroundWorker _bw;
		//bijgehouden opdat de calling activity weet hoe het met de state zit. Dit zal gelden tijdens
		//een loop van queries.
		public bool IsTestMode { get; private set; }
		public bool IsCancelled { get; private set; }

		public StatusDispatcher MsgSender { get; private set; }

		public ProcessSnapshot(BackgroundWorker bw, string serviceTag, string location, bool isTesting, ToolReport report = null)
		{
			_bw = bw;
			IsTestMode = isTesting;
			MsgSender = new StatusDispatcher(enumMonitorProcess.Snapshot, bw, report);
			_updater = new Updater(MsgSender, serviceTag, location, isTesting);
		}

		public void Vernietig()
		{
			//ALLE OBJECTEN MOETEN HIER WORDEN GEVERNIETIGD!
			Wisser.RuimOp(_updater);
			_bw = null;
			Wisser.RuimOp(MsgSender);
		}

		public void CreateSnapshot(string targetPath, string excludeFilePath, bool doCreateBackboneFiles, bool openFolder)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.CreateSnapshot(targetPath, excludeFilePath, doCreateBackboneFiles, flag, openFolder);
			IsCancelled = IsCancelled || flag.IsCancelled;
			Wisser.RuimOp(flag);
		}
		public void CheckVersions()
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.VersionCheck(flag);
			IsCancelled = IsCancelled || flag.IsCancelled;
			Wisser.RuimOp(flag);
		}

		public string CompareApps(string targetDir, string refReleaseKey, string refAppKey, string appRootPath)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			var result = _updater.CompareApps(targetDir, refReleaseKey, refAppKey, appRootPath, flag);
			// If the flag says the action may not continue, a partial comparison result is dropped
			// in favour of an empty string.
			if (!flag.CanContinue) { result = string.Empty; }
			Wisser.RuimOp(flag);
			return result;
		}

		public void CompareSnapshots(string refSnapshotPath, string snapshotPath, string resultPath, enumSnapshotRequestType requestType)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			// This method and the export, version-file and silent-check methods do not record
			// cancellation in IsCancelled.
			_updater.CompareSnapshots(refSnapshotPath, snapshotPath, resultPath, requestType, flag);
			Wisser.RuimOp(flag);
		}

		public void CreateVersionFile(string refSnapshotPath, string snapshotPath, string excludeListPath, string resultPath, string targetVersion, enumSnapshotSourceType createUpdateType)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.CreateVersionFile(refSnapshotPath, snapshotPath, excludeListPath, resultPath, targetVersion, createUpdateType, flag);
			Wisser.RuimOp(flag);
		}

		public void CreatePackageUpdate(enumSnapshotSourceType createUpdateType, string argRefSnapshot, string argSnapshot, string excludeListPath, string targetDir, string argumentVersion, ToolReport report)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.CreatePackageUpdate(createUpdateType, argRefSnapshot, argSnapshot, excludeListPath, targetDir, argumentVersion, report, flag);
			// The report reads the outcome from the flag before the flag is destroyed, so this
			// order must stay.
			report.SetCancelStatus(flag); // report set eventueel status
			Wisser.RuimOp(flag);
		}

		public void UploadUpdate(string versionFilePath, ToolReport report)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.UploadPackageUpdate(versionFilePath, report, flag);
			report.SetCancelStatus(flag); // report set eventueel status
			Wisser.RuimOp(flag);
		}

		//silent stuff-----------------------------------------------------------
		public void ExportExcludeList(string targetPath, enumExcludeListType lijstSoort)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.ExportExcludeList(targetPath, lijstSoort, flag);
			Wisser.RuimOp(flag);
		}
		public void StartSilentCheck(string outputDir, bool forceNormal)
		{
			var flag = new FlagBW(_bw, _updater.GetWebQueryInfo(), IsTestMode, MsgSender);
			_updater.StartSilentCheck(outputDir, forceNormal, flag);
			Wisser.RuimOp(flag);
		}
	}
}
