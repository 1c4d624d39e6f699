using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObmeVia
{
  /// <summary>
  /// Each helper created in the constructor receives this instance as its first argument, together
  /// with the shared StatusDispatcher, and all but the Installer also receive the shared
  /// StatusManager.
  /// </summary>
  public class Updater: IWisbaar
  {
    /// <summary>
    /// Makes sure a version file exists in the root directory and, when that file reports that a
    /// system-info log is due, sends the log and records the outcome in the file. The dummy file is
    /// created and saved before the flag is checked, so it is written even when the run cannot
    /// continue. Any exception, including one raised while reading or saving the version file, is
    /// reported as SystemInfoLogUnexpected and goes no further.
    /// </summary>
    public void CheckSystemInfoLog(FlagToken flag)
    {
      try
      {
        // read version-file to see if the versionfile can be found. If so, send system-info log.

        // read version-file
        XmlVersionFile xmlVersion = XmlVersionFile.ReadFromPackagePath(_statusManager.RootOnwijsDirectory, true);
        // Affects only the debug output below. It tells the log reader that the version file
        // consulted was just made up from the status manager's root package data.
        bool createdDummyVersionFile = false;
        // A null result from ReadFromPackagePath means no usable version file was read. A dummy is
        // then built from the root package id and version with status done, so the check below
        // always has a file to ask and to record the result in.
        if (xmlVersion == null)
        {
          // No version-file found: create a dummy version file
          string versionFilePath = System.IO.Path.Combine(_statusManager.RootOnwijsDirectory, "version.xml");
          string packageID = _statusManager.RootPackageID;
          string packageVersion = _statusManager.RootPackageVersion;
          xmlVersion = XmlVersionFile.CreateDummy(versionFilePath, packageID, packageVersion, enumVersionStatus.done);
          // The dummy is saved at once, so from here on a version.xml exists at the combined root
          // path and the next run does not have to build one again.
          xmlVersion.Save();
          createdDummyVersionFile = true;
        }
        // Sending happens only when the flag still allows work and the version file's own check
        // reports that a system-info log is due; otherwise the method ends without any debug line.
        if (flag.CanContinue && xmlVersion != null && xmlVersion.CheckSystemInfoLog(true))
        {
          MsgSender.SendDebugLine("Start sending system-info log:", true, true);
          if (createdDummyVersionFile)
          {
            MsgSender.SendDebugLine("No version file found: Dummy created.", true);
          }
          
          // send system info log
          bool success=_statusManager.SendSystemInfoLog(flag);
          if (success)
          {
            MsgSender.SendDebugLine("Sending system-info log succeeded.", true);
          }
          else
          {
            MsgSender.SendDebugLine("Sending system-info log failed.", true);
          }
          // Register result of the check
          xmlVersion.RegisterSendSystemInfoLog(success,true);
          
          MsgSender.SendDebugLine("End of sending system info log.", true);
        }
      }
      catch (Exception ex)
      {
        // Reading, saving, sending and registering share this one handler, so a failure in any of
        // them ends the method with a single bug report.
        StatusDispatcher.SendBug(MsgSender, enumBugCode.SystemInfoLogUnexpected, string.Empty, ex);
      }
    }

    /// <summary>
    /// Alerts are sent before logs inside one try block, so an exception from SendAlerts skips
    /// SendLogs for this run. The end line is still written either way, because it sits outside the
    /// try.
    /// </summary>
    public void CheckForAlertAndLogsToSend(FlagBase flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start sending alerts and logs:", true, true);
        try
        {
          _alertSender.SendAlerts(flag);
          _logSender.SendLogs(flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.UpdateLogUnexpected, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of sending alerts and logs.", true);
      }
    }

    /// <summary>
    /// Writes the alert into the root directory through XmlProductAlert, and does nothing when the
    /// flag has stopped. RemoveCurrentPatchForNewRequest and TestFreeSpace both report through this
    /// method.
    /// </summary>
    public void RegisterAlert(FlagBase flag, enumAlertType alertType,
                              string description, enumAlertLogType logType)
    {
      if (flag.CanContinue)
      {
        XmlProductAlert.RegisterAlert(alertType, description, logType,
                                      _statusManager.RootOnwijsDirectory);
      }
    }

    /// <summary>
    /// Passes every argument unchanged to UpdateMaker. An exception from it becomes a
    /// CreatePackageUpdate bug report, and the end line is still written afterwards.
    /// </summary>
    public void CreatePackageUpdate(enumSnapshotSourceType createUpdateType,
                                    string argRefSnapshot, string argSnapshot,
                                    string excludeListPath, string targetDir,
                                    string argumentVersion, ToolReport report, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start creating package update.", true, true);
        try
        {
          _updateMaker.CreatePackageUpdate(createUpdateType, argRefSnapshot, argSnapshot, excludeListPath, targetDir,
                                           argumentVersion, report, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.CreatePackageUpdate, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of creating package update.", true);
      }
    }

    /// <summary>
    /// Thin wrapper around UpdateMaker.UploadPackageUpdate with start and end debug lines. An
    /// exception from the upload becomes an UploadPackageUpdate bug report.
    /// </summary>
    public void UploadPackageUpdate(string versionFilePath, ToolReport report, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start uploading package update.", true, true);
        try
        {
          _updateMaker.UploadPackageUpdate(versionFilePath, report, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.UploadPackageUpdate, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of uploading package update.", true);
      }
    }

    /// <summary>
    /// Asks the server, by service tag, whether a snapshot request is waiting, and hands a patch,
    /// standard compare or backbone request to its own handler. Those handlers catch their own
    /// exceptions, so the SnapshotUnexpected handler here catches only failures of the query and of
    /// the dispatch itself.
    /// </summary>
    public void AskServerForSnapshotRequests(FlagToken flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Checking server for snapshot requests.", true, true);
        try
        {
          string serviceTag = _statusManager.ServiceTag;
          XmlQryMonRequest serverData = WebQueries.QryMonRequest(serviceTag, flag);
          // A null answer means no usable response came back. The message is skipped when the flag
          // no longer allows work, for example after the query itself has stopped the flag.
          if (serverData == null)
          {
            if (flag.CanContinue)
              MsgSender.SendDebugLine("No valid response from server obtained.", true);
          }
          else
          {
            // None only logs a line. SmartCompare and AppCompare are accepted but do nothing, and
            // any other type falls through silently. Each handler called here checks the flag
            // again, and its Create method checks the request type again.
            if (serverData.RequestType == enumSnapshotRequestType.None)
              MsgSender.SendDebugLine("No snapshot request found.", true);
            else if (serverData.RequestType == enumSnapshotRequestType.PatchFile)
              CheckPatchRequest(serverData,flag);
            else if (serverData.RequestType == enumSnapshotRequestType.StandardCompare)
              CheckCompareRequest(serverData, flag);
            else if (serverData.RequestType == enumSnapshotRequestType.SmartCompare)
            {
              // future features
            }
            else if (serverData.RequestType == enumSnapshotRequestType.BackBone)
              CheckBackBoneRequest(serverData, flag);
            else if (serverData.RequestType == enumSnapshotRequestType.AppCompare)
            {
              // future features
            }
          }
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotUnexpected, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of checking server for snapshot requests.", true);
      }
    }

    // Checks if any patch review action is required or patch files.
    public bool CheckPatchApproval(FlagToken flag)
    {
      // The method returns true only when a patch file is found on disk and its status, read after
      // any approval step, is approved. It returns false when there is no patch, when the status
      // is anything else, or when an exception occurs before the status is read.
      bool retVal = false;
      try
      {
        // get patch file from file system
        string rootDir = _statusManager.RootOnwijsDirectory;
        XmlVersionFile xmlPatch = XmlVersionFile.GetPatchFileFromObraroRoot(rootDir);
        if (xmlPatch != null)
        {
          MsgSender.SendDebugLine("Patch found. Start evaluating status.", true, true);
          MsgSender.SendDebugLine("Current status is: "+xmlPatch.GetApprovalStatus(), true);
          // The approval dialog and its processing run only for a patch still waiting. Patches
          // that are already approved or rejected go straight to the status check.
          if (xmlPatch.IsWaitingForApproval())
            _snapshotMaker.AskAndProcessPatchApproval(xmlPatch, flag);
          // The status is read again here, after AskAndProcessPatchApproval, so an approval given
          // during that step counts toward the return value.
          retVal = (xmlPatch.GetApprovalStatus() == enumVersionApproveStatus.approved);
          // Called for every patch that is found, whatever its status; whether anything is removed
          // is decided inside the snapshot maker. Because retVal is set before this call, an
          // exception thrown here still leaves a true result for an approved patch.
          _snapshotMaker.RemoveRejectedPatch(xmlPatch, flag);
          MsgSender.SendDebugLine("End of evaluating patch status.", true);
        }
        else
        {
          MsgSender.SendDebugLine("No patch waiting to be processed on the file system.", true, true);
        }
      }
      catch (Exception ex)
      {
        StatusDispatcher.SendBug(MsgSender, enumBugCode.PatchCheckApproval, string.Empty, ex);
      }
      return retVal;
    }

    // Handles new patch from server, if any
    private void CheckPatchRequest(XmlQryMonRequest serverData,FlagToken flag)
    {
      // Sits between AskServerForSnapshotRequests and CreatePatchRequest so that a failure is
      // reported as SnapshotPatchRequest instead of the caller's general code. The exception is
      // caught here and never reaches the caller.
      if (flag.CanContinue)
        try
        {
          // Create a next level update file using another snapshot
          CreatePatchRequest(serverData, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotPatchRequest, string.Empty, ex);
        }
    }

    // Handles new snapshot request from server, if any
    private void CheckCompareRequest(XmlQryMonRequest serverData, FlagToken flag)
    {
      // Same wrapper pattern for standard compare requests: failures are reported as
      // SnapshotCompareRequest and stop here.
      if (flag.CanContinue)
        try
        {
          // Create a next level update file using another snapshot
          CreateCompareRequest(serverData, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotCompareRequest, string.Empty, ex);
        }
    }

    // Handles new snapshot request from server, if any
    private void CheckBackBoneRequest(XmlQryMonRequest serverData, FlagToken flag)
    {
      // Same wrapper pattern for backbone requests: failures are reported as
      // SnapshotBackBoneRequest and stop here.
      if (flag.CanContinue)
        try
        {
          // Create a next level update file using another snapshot
          CreateBackBoneRequest(serverData, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotBackBoneRequest, string.Empty, ex);
        }
    }

    // Server might ask for a comparison of the actual state with a previuous paches base
    // with other words: server might ask the client to create a Software Update of the system
    public void CheckForSnapshotCompareRequest(FlagToken flag)
    {
      // Unlike most methods here there is no flag check at the start, so the start and end lines
      // are always written. When no package update key can be built from the root directory,
      // nothing is processed and no extra message explains why.
      MsgSender.SendDebugLine("Start processing standard snapshot compare request:", true, true);
      try
      {
        IPackageUpdateKey curReleaseKey = PackageUpdateKey.Create(_statusManager.RootOnwijsDirectory, flag);
        if (curReleaseKey != null)
        {
          // Find compareRequest
          XmlSnapshotCompareRequest request = _snapshotMaker.GetCompareRequest(
                                            enumSnapshotRequestType.StandardCompare, curReleaseKey, flag);
          if (request != null)
          {
            // Of all the ProcessSnapshotRequest calls in this class, only this one passes true as
            // the second argument; the others pass false.
            _snapshotMaker.ProcessSnapshotRequest(request, true, flag);
          }
          else
          {
            MsgSender.SendDebugLine("No active request found on the file system.", true);
          }

        }
      }
      catch (Exception ex)
      {
        StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotUnexpected, string.Empty, ex);
      }
      MsgSender.SendDebugLine("End of processing standard snapshot compare request.", true);
    }

    // Server might ask for a comparison of the actual state with a previuous paches base
    // with other words: server might ask the client to create a Software Update of the system
    public bool CheckForPatchRequest(FlagToken flag)
    {
      // Looks for a stored PatchFile request and returns the processing result. The result is
      // false when no request is found or when anything throws, and the bug is then reported as
      // SnapshotPatchUnexpected.
      bool retVal = false;
      MsgSender.SendDebugLine("Start processing patch request:", true, true);
      try
      {
        // Find snapshotRequest
        XmlSnapshotCompareRequest request = _snapshotMaker.GetPatchRequest(
                                            enumSnapshotRequestType.PatchFile, flag);
        if (request != null)
        {
          // Create snapshotFiles and process compareResult
          retVal=_snapshotMaker.ProcessSnapshotRequest(request, false, flag);
        }
        else
        {
          MsgSender.SendDebugLine("No active request found on the file system.", true);
        }
      }
      catch (Exception ex)
      {
        retVal = false;
        StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotPatchUnexpected, string.Empty, ex);
      }
      MsgSender.SendDebugLine("End of processing patch request.", true);
      return retVal;
    }

    // Server might ask for a comparison of the actual state with a previuous paches base
    // with other words: server might ask the client to create a Software Update of the system
    public bool CheckForBackBoneRequest(FlagToken flag)
    {
      // Mirrors CheckForPatchRequest but asks GetPatchRequest for a BackBone request and reports
      // failures as SnapshotBackBone; it returns false when no request exists or when processing
      // fails.
      bool retVal = false;
      MsgSender.SendDebugLine("Start processing backbone request:", true, true);
      try
      {
        // Find snapshotRequest
        XmlSnapshotCompareRequest request = _snapshotMaker.GetPatchRequest(
                                            enumSnapshotRequestType.BackBone, flag);
        if (request != null)
        {
          // Create snapshotFiles and process compareResult
          retVal = _snapshotMaker.ProcessSnapshotRequest(request,false, flag);
        }
        else
        {
          MsgSender.SendDebugLine("No active request found on the file system.", true);
        }
      }
      catch (Exception ex)
      {
        retVal = false;
        StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotBackBone, string.Empty, ex);
      }
      MsgSender.SendDebugLine("End of processing backbone request.", true);
      return retVal;
    }

    // Process request based on files on the FS
    public void CompareSnapshots(string refSnapshotPath, string snapshotPath, 
                                 string resultPath, enumSnapshotRequestType requestType, FlagBase flag)
    {
      // Builds a compare request from paths the caller supplies instead of from server data, and
      // processes it only when CreateOfflineCompareRequest returns a request. A null request ends
      // quietly, with just the end line.
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start comparing snapshots.", true, true);
        try
        {
          // Check paths
          XmlSnapshotCompareRequest request = _snapshotMaker.CreateOfflineCompareRequest(
                  refSnapshotPath, requestType, snapshotPath, resultPath, flag);
          if (request!=null)
          {
            _snapshotMaker.ProcessSnapshotRequest(request, false, flag);
          }
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotCompare, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of comparing snapshots.", true);
      }
    }

    /// <summary>
    /// Returns the file path of the processed app-compare request. The result is an empty string
    /// when the flag has stopped, when no request could be created, or when an exception occurs, so
    /// callers can test for emptiness to detect failure.
    /// </summary>
    public string CompareApps(string targetDir, string refReleaseKey,string refAppKey,
                               string appRootPath, FlagBase flag)
    {
      string retVal = string.Empty;
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start comparing applications.", true, true);
        try
        {
          // Check paths
          XmlSnapshotCompareRequest request = _snapshotMaker.CreateAppCompareRequest(
                  targetDir, refReleaseKey, refAppKey, appRootPath, flag);
          if (request != null)
          {
            _snapshotMaker.ProcessSnapshotRequest(request, false, flag);
            // The path is read after ProcessSnapshotRequest, so it is the request's path as it
            // stands once processing has finished.
            retVal = request.FilePath;
          }
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapShotAppCompare, string.Empty, ex);
          retVal = string.Empty;
        }
        MsgSender.SendDebugLine("End of comparing applications.", true);
      }
      return retVal;
    }

    // Method to create a versionfile
    public XmlVersionFile CreateVersionFile(string refSnapshotPath, string snapshotPath,
      string excludeListPath, string resultPath, string targetVersion, enumSnapshotSourceType createUpdateType,
      FlagBase flag)
    {
      // Runs a standard offline compare into a temporary result file, then has the snapshot maker
      // turn the request into a version file at resultPath. The method returns null when the flag
      // has stopped, when no request could be created, or when anything throws.
      XmlVersionFile xmlVersion = null;
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start creating version file.", true, true);
        try
        {
          // temp-compareresult-path
          string compareResultPath = System.IO.Path.GetTempFileName().Replace(".tmp",".xml");
          // Check paths
          XmlSnapshotCompareRequest request = _snapshotMaker.CreateOfflineCompareRequest(
                  refSnapshotPath, enumSnapshotRequestType.StandardCompare, 
                  snapshotPath, compareResultPath, flag);
          if (request!=null)
          {
            List<string> basePaths = request.GetRefSnapshotPaths();
            // The snapshot paths are taken from the request before it is processed, and only the
            // target list is passed on to CreateVersionFile.
            List<string> targetPaths= request.GetSnapshotPaths();
            _snapshotMaker.ProcessSnapshotRequest(request, false, flag);
            xmlVersion=_snapshotMaker.CreateVersionFile(request,
                                      targetPaths, resultPath, excludeListPath, targetVersion,
                                      refSnapshotPath, snapshotPath, createUpdateType, flag);
          }
          // The temporary compare result is deleted whether or not a request was created. It is
          // skipped only when an exception jumps to the catch block.
          Lib.IO.DeleteFile(compareResultPath);
        }
        catch (Exception ex)
        {
          // On failure the method returns null, even if CreateVersionFile had already returned a
          // file before the exception.
          xmlVersion = null;
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotVersionFile, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of creating version file.", true);
      }
      return xmlVersion;
    }

    // Process request based on input from 
    // data on the server
    private void CreateCompareRequest(XmlQryMonRequest serverData,  FlagBase flag)
    {
      // Turns server data into a stored request, but only when it is a StandardCompare. Null data
      // or any other type returns without doing anything, so a wrong dispatch cannot store the
      // wrong kind of request.
      if (serverData == null)
        return;

      if (serverData.RequestType != enumSnapshotRequestType.StandardCompare)
        return;

      _snapshotMaker.ServerDataToRequest(serverData, flag);
    }

    // Process backbone request based on input from data on the server
    private void CreateBackBoneRequest(XmlQryMonRequest serverData, FlagBase flag)
    {
      // Same guard as CreateCompareRequest, but it accepts only BackBone data before handing it to
      // ServerDataToRequest.
      if (serverData == null)
        return;

      if (serverData.RequestType != enumSnapshotRequestType.BackBone)
        return;

      _snapshotMaker.ServerDataToRequest(serverData, flag);
    }

    // Process patch request based on input from data on the server
    private void CreatePatchRequest(XmlQryMonRequest serverData, FlagBase flag)
    {
      // Accepts only PatchFile data. Unlike the compare and backbone paths, it first clears any
      // patch already on disk and then stores the new patch request.
      if (serverData == null)
        return;

      if (serverData.RequestType != enumSnapshotRequestType.PatchFile)
        return;

      // indien aanwezig bestaande patch bericht + zetten
      RemoveCurrentPatchForNewRequest(_statusManager.RootOnwijsDirectory, flag);
      // Removal runs first, so the patch file read there is still the old one, not the patch this
      // request is about to produce.
      _snapshotMaker.ServerDataToPatchRequest(serverData, flag);
    }

    /// <summary>
    /// Does nothing when no patch file can be read. Otherwise it tries to remove the patch
    /// directory and always registers a PatchOverruled alert, whose text says whether removal
    /// worked; for example, a failed removal gives "...forced the unsuccessfull removal of old
    /// patch data." Messages go through flag.MsgSender, not this class's MsgSender.
    /// </summary>
    private void RemoveCurrentPatchForNewRequest(string rootOnwijsDir,FlagBase flag)
    {
      string patchPath = AppPars.GetPatchFilePath(rootOnwijsDir);
      XmlVersionFile xmlVersionFile = XmlVersionFile.Read(patchPath, true);
      if (xmlVersionFile != null)
      {
        bool patchDirremoved = false;
        //Patch-file bestaat dus er is een patchdir aanwezig
        if (Utils.RemovePatchDir(xmlVersionFile, flag.MsgSender))
        {
          flag.MsgSender.SendDebugLine("Server asks for new patch. Existing patch data removed.", true);
          patchDirremoved = true;
        }
        else
        {
          flag.MsgSender.SendDebugLine("Server asks for new patch request. Tried to remove existing patch data. Not succeeded.", true);
        }
        string result = patchDirremoved ? "successfull" : "unsuccessfull";
        string description = "Patch request overruled: New patch request forced the "+result+
                              " removal of old patch data.";
        // RegisterAlert checks the flag again, so the alert is not written once the flag has
        // stopped, even though the removal has already been tried.
        RegisterAlert(flag, enumAlertType.PatchOverruled, description, enumAlertLogType.Standard);
      }
    }

    // create registration file(s)
    public void CreateAppMergeFiles(string srcFilePath, FlagBase flag)
    {
      // Initialises the status manager, builds the package list and, when a root package exists,
      // has RegFileCreator write merge registration files from srcFilePath. A missing root package
      // ends quietly, unlike CreateRegFiles, which reports an error.
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start adding registration files for application merge.", true, true);
        try
        {
          // init status-manager
          _statusManager.Init(true, flag);
          // Both the package list and the root package come from the Init call just above, so they
          // describe the same scan of the installation.
          List<PackageInfo> packages = _statusManager.CreatePackageList();
          PackageInfo rootpackage = _statusManager.GetRootPackage();
          if (rootpackage != null)
          {
            string releaseKey=rootpackage.GetPackageKey();
            string rootOnwijsDirectory = _statusManager.RootOnwijsDirectory;
            string serviceTag = _statusManager.ServiceTag;
            RegFileCreator.CreateRegFilesForAppMerge(releaseKey, srcFilePath,
                                           rootOnwijsDirectory, serviceTag, packages, flag);
          }
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.MergeAppRegFiles, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of adding registration files for application merge.", true);
      }
    }

    // create registration file(s)
    public void CreateRegFiles(string targetDir, FlagBase flag)
    {
      // Same preparation as CreateAppMergeFiles, but the files are written to targetDir through
      // RegFileCreator.CreateRegFiles.
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start creating registration files.", true, true);
        try
        {
          // init status-manager
          _statusManager.Init(true, flag);
          List<PackageInfo> packages = _statusManager.CreatePackageList();
          PackageInfo rootpackage=_statusManager.GetRootPackage();
          if (rootpackage != null)
          {
            string releaseKey = rootpackage.GetPackageKey();
            string rootOnwijsDirectory = _statusManager.RootOnwijsDirectory;
            string serviceTag = _statusManager.ServiceTag;
            RegFileCreator.CreateRegFiles(releaseKey, targetDir, rootOnwijsDirectory,
                                          serviceTag, packages, flag);
          }
          else
          {
            // A missing root package is reported as an error text on the flag's sender, not as a
            // bug report, and no files are written.
            string msg = "Could not find root-package.";
            flag.MsgSender.ReportErrorTekst(msg);
          }

        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.RegistrationFiles, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of creating registration files.", true);
      }
    }

    // Correct AppVersion of registration files
    public void CorrectAppVersions(string sourceDir, string releaseKey, FlagBase flag)
    {
      // Does not call Init on the status manager, so it uses the service tag of whatever state the
      // status manager already holds.
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start correcting application version of registration files.", true, true);
        try
        {
          string serviceTag = _statusManager.ServiceTag;
          RegFileCreator.CorrectappVersions(serviceTag, sourceDir, releaseKey, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.CorrectAppVersion, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of correcting application version of registration files.", true);
      }
    }

    /// <summary>
    /// Wraps DoUploadReleaseSnapshot in the usual flag check, debug lines and bug reporting. All
    /// user-facing results are written to the ToolReport by the inner method.
    /// </summary>
    public void UploadReleaseSnapshot(string snapshotPath, ToolReport report, FlagBase flag)
    {
      // Upload release 
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start uploading release snapshot.", true, true);
        try
        {
          DoUploadReleaseSnapshot(snapshotPath, report, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.UploadReleaseSnapshot, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of uploading release snapshot.", true);
      }
    }

    /// <summary>
    /// Steps, in order: initialise the status manager, require a root package, require the snapshot
    /// file to exist, parse it, show its date and root in the report, read its raw text and upload
    /// that text with the parts of the current release key. Each failed step adds an error text to
    /// the report, and an empty file text ends the method silently. The returned string is always
    /// empty.
    /// </summary>
    private string DoUploadReleaseSnapshot(string snapshotPath, ToolReport report , FlagBase flag)
    {
      string retVal = string.Empty;
      // Labels are padded to 24 characters so the values line up. For example, "Snapshot datum:"
      // has 15 characters and gets 9 spaces, and "Snapshot root:" has 14 and gets 10.
      int columnSize = 24;
      //init statusmanager
      _statusManager.Init(true,flag);
      PackageInfo rootpackage=_statusManager.GetRootPackage();
      // The "Initialisatie mislukt." error below covers both a stopped flag and a missing root
      // package.
      if (flag.CanContinue && rootpackage != null)
      {
        string curReleaseKey = rootpackage.GetPackageKey();
        string rootOnwijsDirectory = _statusManager.RootOnwijsDirectory;
        //Controleer snapshot-file
        if (System.IO.File.Exists(snapshotPath))
        {
          // lees snapshot
          XmlSnapshot snapshot = XmlSnapshot.Read(snapshotPath, null);
          if (snapshot != null)
          {
            // Initiele out-put naar window
            string snapshotDate = snapshot.DateCreate;
            report.AddLogRegel("Snapshot datum:".PadRight(columnSize) + snapshotDate, false);
            // The root is shown as PackageID[PackageVersion] and, unlike the date line, passes
            // true to AddLogRegel.
            report.AddLogRegel("Snapshot root:".PadRight(columnSize) + snapshot.PackageID + "[" + snapshot.PackageVersion + "]",true);

            //controle of er geen fouten in het releasekey zitten
            string snapshotText = System.IO.File.ReadAllText(snapshotPath);
            // The upload sends the whole file text, not the parsed object; the parse above only
            // checks that the file can be read and supplies the report lines.
            if (!string.IsNullOrEmpty(snapshotText))
            {
              // Product id, language code and version come from the installed root package's
              // release key, not from the snapshot, so the upload is filed under the current
              // installation.
              string productId = PackageInfo.GetPackageIDfromRleaseKey(curReleaseKey);
              string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(curReleaseKey);
              string releaseVersion = PackageInfo.GetVersionFromReleaseKey(curReleaseKey);
              string serviceTag = _statusManager.ServiceTag;
              XmlQryUploadReleaseSnapshot resultData = WebQueries.UploadReleaseSnapshot(productId, languageCode,
                             releaseVersion, serviceTag, snapshotText, flag);
              // A null result means the request itself failed and gives a generic error. A
              // non-success result adds the server's ResultText on a new line.
              if (resultData != null)
              {
                if (resultData.IsSuccess)
                {
                  // Gelukt.
                  string bericht = "Uploaden snapshot geslaagd (" + resultData.UpdateCode + ").";
                  report.AddLogRegel(bericht, true);
                }
                else
                {
                  //Ging niet goed
                  string bericht = "Uploaden snapshot mislukt:";
                  bericht += Environment.NewLine + resultData.ResultText;
                  report.AddErrorTekst(bericht);
                }
              }
              else
              {
                //Ging niet goed
                string bericht = "Error tijdens versturen snapshot.";
                report.AddErrorTekst(bericht);
              }
            }
          }
          else
          {
            //om 1 of andere reden geen snapshot geinstantieerd
            string bericht =
              "Snapshot kon niet gelezen worden.";
            report.AddErrorTekst(bericht);
          }
        }
        else
        {
          //Geen snapshotfile gevonden
          string msg = "Snapshot niet gevonden, of kon niet gelezen worden.";
          report.AddErrorTekst(msg);
        }
      }
      else
      {
        //om 1 of andere reden geen snapshot geinstantieerd
        string bericht =
          "Initialisatie mislukt.";
        report.AddErrorTekst(bericht);
      }
      return retVal;
    }

    /// <summary>
    /// Runs a chain in which each step needs the previous one's result: the snapshot, then, when
    /// asked, the backbone file, then its description and its SQL. A null result at any step skips
    /// the steps after it. An exception makes the method return null even when the snapshot was
    /// already created.
    /// </summary>
    public XmlSnapshot CreateSnapshot(string trgPath, string excludePath,
                            bool doCreateBackboneFiles, FlagBase flag, bool doOpenFolder)
    {
      XmlSnapshot snapshot = null;
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start creating snapshot.", true, true);
        try
        {
          snapshot = DoCreateSnapshot(trgPath, excludePath, flag);
          if (snapshot != null)
          {
            if (doCreateBackboneFiles)
            {
              XmlBackBoneFile backbone = DoCreateBackbone(snapshot, flag);
              if (backbone != null)
              {
                DoCreateBackboneDesc(backbone, flag);
                DoCreateBackboneSQL(backbone, flag, doOpenFolder);
              }
            }
          }
        }
        catch (Exception ex)
        {
          snapshot = null;
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotUnexpected, string.Empty, ex);
        }

        
        // The end message shows whether the flag was cancelled, whether that happened inside the
        // chain or before the end line.
        string msg = flag.IsCancelled ? "Creating snapshot cancelled." : "End of creating snapshot.";
        MsgSender.SendDebugLine(msg, true);
      }
      return snapshot;
    }

    /// <summary>
    /// Resolves the target path (a default path when it is empty), loads the snapshot exclude
    /// checks and builds the current release key before asking the snapshot maker for the snapshot.
    /// The creation line, with the snapshot's OrgHash, is logged only when a snapshot exists and
    /// the flag can still continue.
    /// </summary>
    private XmlSnapshot DoCreateSnapshot(string trgPath, string excludePath, FlagBase flag)
    {
      // Compose snapshot file path
      string resultPath = GetDefaultSnapshotPath(trgPath);

      // Get excludes
      List<ExcludeCheck> checks = _snapshotMaker.GetExcludes(excludePath, enumExcludeListType.snapshot);

      IPackageUpdateKey curRelKey = PackageUpdateKey.Create(_statusManager.RootOnwijsDirectory, flag);
      XmlSnapshot snapshot =
        _snapshotMaker.CreateSnapshot(resultPath, curRelKey, checks, flag);
      if (snapshot != null && flag.CanContinue)
      {
        string oMsg = "Snapshot " + snapshot.OrgHash + " created: " + snapshot.FilePath;
        flag.MsgSender.SendDebugLine(oMsg, true);
      }
      return snapshot;
    }

    /// <summary>
    /// Builds the backbone file from the snapshot and logs its path only when both a file exists
    /// and the flag can still continue.
    /// </summary>
    private XmlBackBoneFile DoCreateBackbone(XmlSnapshot snapshot, FlagBase flag)
    {
      XmlBackBoneFile backbone = _snapshotMaker.CreateBackBoneFile(snapshot, true, flag);
      if (backbone != null && flag.CanContinue)
      {
        string oMsg = "Backbone file created: " + backbone.FilePath;
        flag.MsgSender.SendDebugLine(oMsg, true);
      }
      return backbone;
    }

    /// <summary>
    /// Writes the backbone description to a .txt file next to the backbone file and echoes it
    /// between dashed lines. The echo happens even when writing fails; only the "created" line
    /// depends on WriteTekst returning true.
    /// </summary>
    private void DoCreateBackboneDesc(XmlBackBoneFile backbone, FlagBase flag)
    {
      string desc = XmlBackBoneFile.GetBackBoneDesc(backbone, "");
      if (!string.IsNullOrEmpty(desc) && flag.CanContinue)
      {
        string descPath = AppPars.IO.GetBackBoneFilePath(backbone.FilePath, ".txt");
        if (Utils.WriteTekst(descPath, desc, false))
        {
          string oMsg = "Backbone description created: " + descPath;
          flag.MsgSender.SendDebugLine(oMsg, true);
        }
        flag.MsgSender.SendDebugLine("------------------------------------------------------",true);
        flag.MsgSender.SendDebugLine(desc, true);
        flag.MsgSender.SendDebugLine("------------------------------------------------------",true);
      }
    }

    /// <summary>
    /// Converts the backbone to SQL, writes it beside the backbone file, puts it on the clipboard
    /// and, when asked, opens the containing folder. Empty SQL or a stopped flag skips all three.
    /// </summary>
    private void DoCreateBackboneSQL(XmlBackBoneFile backbone, FlagBase flag, bool openFolder)
    {
      string sqlPath = AppPars.IO.GetSqlBackBone(backbone.FilePath);
      string sqlText= SqlScriptCreator.BackBoneToSQL(backbone);
      if (!string.IsNullOrEmpty(sqlText) && flag.CanContinue)
      {
        // The write result is not checked, so the clipboard copy and folder opening go ahead even
        // if the file could not be written.
        Utils.WriteTekst(sqlPath, sqlText, false);
        // Copy to clipboard on the UI thread because the WPF clipboard requires an STA thread
        System.Windows.Application.Current.Dispatcher.Invoke(delegate
        {
          // Dispatcher.Invoke blocks until the UI thread has run the delegate, and
          // Application.Current must be set, so this path needs a running WPF application.
          System.Windows.Clipboard.SetText(sqlText);
        });
        if (openFolder)
        {
          string dir = System.IO.Path.GetDirectoryName(sqlPath);
          // Starting a directory path hands it to the shell, which opens the folder.
          System.Diagnostics.Process.Start(dir);
        }
      }
    }

    /// <summary>
    /// Returns curPath unchanged unless it is null or empty. In that case it returns the default
    /// StandardCompare snapshot path under the root directory, with an empty second argument.
    /// </summary>
    private string GetDefaultSnapshotPath(string curPath)
    {
      string resultPath = curPath;
      if (String.IsNullOrEmpty(resultPath))
        resultPath = AppPars.GetSnapshotPath(_statusManager.RootOnwijsDirectory,
                          String.Empty, enumSnapshotRequestType.StandardCompare);
      return resultPath;
    }

    /// <summary>
    /// Re-initialises the status manager and prints the version report only when a root package
    /// exists. A missing root package prints nothing but the start and end lines.
    /// </summary>
    public void VersionCheck(FlagBase flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start version check.", true,true);
        try
        {
          //Init statusmanager
          _statusManager.Init(true, flag);
          PackageInfo rootpackage=_statusManager.GetRootPackage();
          if (rootpackage != null)
          {
            ComposeVersionReport(_statusManager.CreatePackageList(),rootpackage,flag);
          }
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.VersionCheck, string.Empty, ex);
        }

        string msg = flag.IsCancelled?"Checking version cancelled.":"End of version checking.";
        MsgSender.SendDebugLine(msg, true);
      }
    }

    /// <summary>
    /// Every line checks the flag first, so a cancellation stops the report partway through.
    /// IxnoDex is looked for directly under the root directory with its configured executable name,
    /// while ObmeVia and TormeDex are looked for in the root's data folder.
    /// </summary>
    private void ComposeVersionReport(IEnumerable<PackageInfo> packages, PackageInfo rootPackage,FlagBase flag)
    {
      string ixnoDexPad = System.IO.Path.Combine(_statusManager.RootOnwijsDirectory,
                                                    _statusManager.IxnoDexExeName);
      string obmeViaPad = System.IO.Path.Combine(_statusManager.RootOnwijsDirectory, 
                                                    "data", 
                                                    "ObmeVia.exe");
      string tormeDexPath = System.IO.Path.Combine(_statusManager.RootOnwijsDirectory,
                                                   "data",
                                                   "TormeDex.exe");
      // Algemene status
      if (flag.CanContinue)
        MsgSender.SendDebugLine("",true);
      if (flag.CanContinue)
        VersionReportLine("Release: ", rootPackage.GetPackageKey());
      if (flag.CanContinue)
        VersionReportLine("OnwijsRootDirectory: ", _statusManager.RootOnwijsDirectory);
      if (flag.CanContinue)
        VersionReportLine("IxnoDex: ", ixnoDexPad + NotFoundText(ixnoDexPad));
      if (flag.CanContinue)
        VersionReportLine("ObmeVia: ", obmeViaPad + NotFoundText(obmeViaPad));
      if (flag.CanContinue)
        VersionReportLine("TormeDex: ", tormeDexPath + NotFoundText(tormeDexPath));
      if (flag.CanContinue)
        VersionReportLine("Version IxnoDex: ", Utils.GetMenuVersion(ixnoDexPad));
      if (flag.CanContinue)
        VersionReportLine("File version IxnoDex: ", VersionHelper.GetFileVersion(ixnoDexPad));
      if (flag.CanContinue)
        VersionReportLine("File version TormeDex: ", VersionHelper.GetFileVersion(tormeDexPath));
      if (flag.CanContinue)
        VersionReportLine("Version ObmeVia: ", Utils.GetMonitorVersion(obmeViaPad));
      if (flag.CanContinue)
        VersionReportLine("Version MonitorStarter: ", Utils.GetMonitorStarterVersion(ixnoDexPad));
      if (flag.CanContinue)
        VersionReportLine("Threshold used by MonitorStarter: ", Utils.GetMonitorStarterThreshold(ixnoDexPad));
      // Packages
      if (flag.CanContinue)
        MsgSender.SendDebugLine("", true);
      if (flag.CanContinue)
        VersionReportLine("Packages:","");
      // Once the flag stops, the loop still runs over the remaining packages but prints nothing.
      foreach (PackageInfo package in packages)
        if (flag.CanContinue)
          VersionReportPackageLine(package);
      if (flag.CanContinue)
        MsgSender.SendDebugLine("", true);
    }

    /// <summary>
    /// Indents by 5 spaces and pads the label to 36 characters with dots, or with spaces when the
    /// value is empty, so that header lines such as "Packages:" stand bare. For example, "Release:
    /// " has 9 characters and gets 27 dots, then a space and the value.
    /// </summary>
    private void VersionReportLine(string label, string value)
    {
      char spacer=string.IsNullOrEmpty(value)?' ': '.';
      string line = "".PadRight(5) + label.PadRight(36,spacer) + " " + value;
      MsgSender.SendDebugLine(line,true);
    }

    /// <summary>
    /// Returns " (not found!)" only when a non-empty path does not exist on disk. A null or empty
    /// path and an existing file both give an empty string.
    /// </summary>
    private string NotFoundText(string filePad)
    {
      string retVal = string.Empty;
      if (!string.IsNullOrEmpty(filePad))
      {
        bool present=System.IO.File.Exists(filePad);
        retVal = present ? "" : " (not found!)";
      }
      return retVal;
    }

    /// <summary>
    /// Prints one line per package with its key and whether a version.xml exists in its folder.
    /// When it exists, the version stored there is compared with the menu config's version, and any
    /// difference is shown as a CONFLICT with both values.
    /// </summary>
    private void VersionReportPackageLine(PackageInfo package)
    {
      string packageKey = package.GetPackageKey();

      string versionFilePad=System.IO.Path.Combine(package.PackagePath, "version.xml");
      bool versionFilePresent = System.IO.File.Exists(versionFilePad);
      string versionFilePresentMsg = versionFilePresent ? "version file found." : "no version file.";

      if (versionFilePresent)
      {
        string menuConfigPath = AppPars.IO.GetMenuConfigPath(package.PackagePath);
        string versionFileVersion = XmlVersionFile.GetPackageVersion(package.PackagePath);
        string menuConfigVersion = XmlMenuConfig.GetPackageVersion(menuConfigPath);
        // String equality here is exact and case-sensitive, so for example "1.0" and "1.0.0" count
        // as a conflict.
        if (versionFileVersion != menuConfigVersion)
        {
          versionFilePresentMsg = versionFilePresentMsg + "     CONFLICT:  version-file -> [" + versionFileVersion +
                                 "],  menu-config -> [" + menuConfigVersion + "]";
        }
      }

      string spaces = "".PadRight(8);
      // The key plus a space is padded to 25 characters with dots; for example, "ABC " gets 21
      // dots. A key of 24 or more characters gets no dots at all.
      string dots = (packageKey + " ").PadRight(25, '.');
      string line = spaces + dots + " " + versionFilePresentMsg;

      MsgSender.SendDebugLine(line,true);
    }

    /// <summary>
    /// Has no flag check. It returns InventHandler.Init's result, or false after reporting an
    /// InventUnexpected bug.
    /// </summary>
    public bool Invent(enumBackgroundWork workType,
      bool offLine, bool shortVersion, FlagBase flag)
    {
      bool retVal;
      try
      {
        retVal = _invent.Init(workType, offLine, shortVersion, flag);
      }
      catch (Exception ex)
      {
        StatusDispatcher.SendBug(MsgSender, enumBugCode.InventUnexpected, string.Empty, ex);
        retVal = false;
      }
      return retVal;
    }

    /// <summary>
    /// Downloads only when the update-enabled query answers true within _enableCounter tries; a
    /// false or failed (null) answer skips the download. The inventory call is outside the try, so
    /// its exceptions reach the caller, while download exceptions become a DownloadUnexpected bug.
    /// </summary>
    public void CheckForOnlineUpdate(FlagToken flag)
    {
      MsgSender.SendDebugLine("Start downloading updates:", true, true);
      bool? enabled = CheckUpdateEnabled(_enableCounter,flag);
      if (enabled == true)
      {
        _statusManager.Invent(false, flag);
        try
        {
          _downLoader.DownloadMain(_statusManager, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.DownloadUnexpected, string.Empty, ex);
        }
      }
      MsgSender.SendDebugLine("End of downloading updates.", true);
    }

    /// <summary>
    /// Asks the USB handler for update directories and imports them only when at least one was
    /// found. The count appears in the debug line, and import exceptions are reported as
    /// USBunexpected.
    /// </summary>
    public bool CheckForUSBUpdate(FlagToken flag)
    {
      bool retVal = false;
      MsgSender.SendDebugLine("Looking for USB-updates ...", false, true);

      List<USBupdateInfo> updateDirs = _usbhandler.GetUSBupdates(flag);
      if (updateDirs.Count > 0)
      {
        MsgSender.SendDebugLine("... " + updateDirs.Count().ToString() + " found.", true);
        MsgSender.SendDebugLine("Start of USB-copy:", true);
        try
        {
          _usbhandler.ImportPackageUpdates(updateDirs, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.USBunexpected, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of USB-copy.", true);
      }
      else
      {
        MsgSender.SendDebugLine("... not found.", true);
      }
      return retVal;
    }

    /// <summary>
    /// Shows the update window, stops the IxnoDex process, reports its state, installs, and finally
    /// hides the window again.
    /// </summary>
    public void Install(bool showUpdateWindow, FlagBW flag, int maxCount, bool ignorePriority)
    {
      string ignPriority = ignorePriority ? "(ignore priority)" : "";
      MsgSender.SendDebugLine("Start installing updates:", true, true);

      MsgSender.SendShowUpdateWindow(_statusManager.GetLanguageFile(MsgSender),true);
      string ixnoDexProcessName = _statusManager.NameIxnoDexProcess;
      // IxnoDex is stopped before installing, so the installer can work on files the running
      // menu would otherwise hold.
      bool procesDeactivated = Utils.KillProcess(ixnoDexProcessName, MsgSender);
      // The active check runs after the kill attempt, so it reports the process state that remains
      // afterwards.
      bool procesIsActive = Utils.CheckProcessIsActive(_statusManager.NameIxnoDexProcess);
      if (MsgSender != null)
      {
        MsgSender.SendIxnoDexProcess(ixnoDexProcessName, procesIsActive, procesDeactivated);
      }
      // The single & evaluates both sides. Installation is skipped only when the kill call
      // returned true and the process is still seen as active; every other combination goes on to
      // InstallUpdates.
      if (procesDeactivated & procesIsActive)
      {
        // Kon IxnoDex niet afsluiten, dus de update kan niet worden uitgevoerd.
        SendDebugMessage("Closing IxnoDex failed.", false);
      }
      else
      {
        _installer.InstallUpdates(_statusManager,showUpdateWindow, flag, maxCount, ignorePriority);
      }
      MsgSender.SendShowUpdateWindow(null, false);
      MsgSender.SendDebugLine("End of installing updates.", true);
    }


    /// <summary>
    /// Checks the connection up to 6 times and sleeps 1000 ms after each failed check, so a full
    /// timeout takes about 6 seconds. For example, success on the third check costs two sleeps and
    /// prints three dots before "found".
    /// </summary>
    public bool WachtOpInternetConnectie()
    {
      bool retVal = false;

      MsgSender.SendDebugLine("Looking for internet connection .", false);
      int tries = 0;
      while (tries < 6 && !retVal)
      {
        tries++;
        retVal = Utils.CheckForInternetConnection();
        MsgSender.SendDebugLine(".", false);
        if (!retVal)
        {
          Thread.Sleep(1000);
        }
      }
      if (retVal)
      {
        MsgSender.SendDebugLine(".... found!", true);
      }
      else
      {
        MsgSender.SendDebugLine("time out.", true);
      }
      return retVal;
    }

    /// <summary>
    /// Queries the server up to pogingen times, stopping early on a true or false answer or when
    /// the flag stops. A negative or zero count makes no query and returns null. For example, with
    /// pogingen 3 and no answer it logs the failure text three times, adds "(last try)." on the
    /// third, and sleeps 5000 ms only between tries, so twice.
    /// </summary>
    public bool? CheckUpdateEnabled(int pogingen, FlagBase flag)
    {
      bool? enabled = null;
      int countDown = Math.Max(pogingen, 0);
      string enableMsg = "Could not check if updates are enabled/disabled.";
      while (countDown > 0 && enabled == null  && flag.CanContinue)
      {
        countDown--; 
        enabled = DoQueryUpdateEnabled(flag);
        if (enabled == null)
        {
          // The suffix is added only when more than one try was allowed and this was the last one.
          // A single-try call never shows it.
          if (pogingen > 1 && countDown == 0)
            enableMsg += " (last try).";
        }
        else if (enabled == true)
          enableMsg = "System updates enabled.";
        else if (enabled == false)
          enableMsg = "System updates disabled";
        // One line is logged after every try, including failed ones, so the log shows each
        // attempt.
        MsgSender.SendDebugLine(enableMsg, true);
        if (enabled==null && countDown > 0)
        {
          Thread.Sleep(5000);
        }
      }

      // Set boolean that is consumed when installing new update
      if (enabled != null)
        IsUpdateEnabled = enabled;

      return enabled; // Can be null indicating failed query
    }

    /// <summary>
    /// Returns null without a web query when there is no service tag, so a missing tag looks to
    /// callers exactly like a failed query.
    /// </summary>
    public bool? DoQueryUpdateEnabled(FlagBase flag)
    {
      bool? enabled = null;
      string serviceTag = _statusManager.ServiceTag;
      if (!string.IsNullOrEmpty(serviceTag))
      {
        enabled = WebQueries.IsAllowedToUpdate(serviceTag,flag);
      }
      return enabled;
    }

    /// <summary>
    /// Delegates the export to the snapshot maker; exceptions are reported as SnapshotExcludeList.
    /// </summary>
    public void ExportExcludeList(string targetPath, enumExcludeListType lijstSoort, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start exporting exclude list.", true, true);
        try
        {
          _snapshotMaker.ExportExcludeList(targetPath, lijstSoort, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SnapshotExcludeList, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of exporting exclude list.", true);

      }
    }

    /// <summary>
    /// Returns true when the status manager has no system info, so the check passes when disk data
    /// is missing. Otherwise InventHandler decides, and a failure also registers a DiskSpace alert
    /// naming the task type, for example "Insufficient diskspace detected for task: " followed by
    /// the type name.
    /// </summary>
    public bool TestFreeSpace(enumUpdateTaskType taskType, PackageUpdateInfo updateinfo, FlagBase flag)
    {
      // Get diskspace
      bool succeeded = true;
      SystemInfo systemInfo = _statusManager.GetSystemInfo();
      if (systemInfo != null)
      {
        succeeded = InventHandler.TestFreeSpace(systemInfo, taskType, updateinfo, flag);
        if (!succeeded)
        {
          string description = "Insufficient diskspace detected for task: " + taskType.ToString();
          RegisterAlert(flag, enumAlertType.DiskSpace, description, enumAlertLogType.Standard);
        }
      }
      return succeeded;
    }

    /// <summary>
    /// Always rewrites the install signal file. Its value is false when forceFalse is set or when
    /// the root install control type is StartUpOnly; otherwise the status manager decides, using
    /// IsUpdateEnabled, which is still null if CheckUpdateEnabled never got an answer.
    /// </summary>
    public void CheckForSignalUpdate(bool forceFalse, FlagBase flag)
    {
      bool signalWaiting = _statusManager.RootInstallControlType == enumInstallControlType.StartUpOnly;
      
      
      // For example, forceFalse false and a control type other than StartUpOnly give true here,
      // and only then is the status manager asked.
      bool updateWaitingForInstall = !(forceFalse | signalWaiting);
      if (updateWaitingForInstall)
      {
        updateWaitingForInstall = _statusManager.EvalUpdateWaitingForInstall(IsUpdateEnabled);
      }
      string rootonwijsdir = _statusManager.RootOnwijsDirectory;
      string procName = _statusManager.NameIxnoDexProcess;
      bool isTesting=_statusManager.IsTesting;
      Utils.UpdateInstallSignalFile(updateWaitingForInstall, rootonwijsdir,procName,isTesting, flag);
    }

    /// <summary>
    /// Delegates the silent check to CheckManager with the output directory and the forceNormal
    /// switch; exceptions become a SilentCheckUnexpected bug.
    /// </summary>
    public void StartSilentCheck(string outputDir, bool forceNormal, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        MsgSender.SendDebugLine("Start executing silent check.", true, true);
        try
        {
          _checkManager.StartSilentCheck(outputDir,forceNormal, flag);
        }
        catch (Exception ex)
        {
          StatusDispatcher.SendBug(MsgSender, enumBugCode.SilentCheckUnexpected, string.Empty, ex);
        }
        MsgSender.SendDebugLine("End of executing silent check.", true);
      }
    }

    /// <summary>
    /// Does nothing when MsgSender is null. With isNewSection true, the text starts a new section
    /// instead of being written as a debug line.
    /// </summary>
    public void SendDebugMessage(string line, bool isNewSection)
    {
      if (MsgSender != null)
      {
        if (isNewSection)
        {
          MsgSender.NewSection(line);
        }
        else
        {
          MsgSender.SendDebugLine(line,true);
        }
      }
    }

    /// <summary>
    /// Forwards the five counters to the debug window, and does nothing when MsgSender is null.
    /// </summary>
    public void SendCounters(int network, int updateEnabled, int onlineUpdate, int usbUpdate, int sendLogs)
    {
      if (MsgSender != null)
      {
        MsgSender.CountersToDebugWindow(network, updateEnabled, onlineUpdate, usbUpdate, sendLogs);
      }
    }

    /// <summary>
    /// Set by the constructor and cleared by Vernietig.
    /// </summary>
    public StatusDispatcher MsgSender { get; private set; }
    /// <summary>
    /// Null until CheckUpdateEnabled gets an answer. Later failed queries leave the previous answer
    /// in place instead of resetting it.
    /// </summary>
    public bool? IsUpdateEnabled { get; private set; }
    public StatusManager Status { get { return _statusManager; } }
    public SnapShotMaker Snapper { get {return _snapshotMaker; } }

    /// <summary>
    /// Number of tries CheckForOnlineUpdate passes to CheckUpdateEnabled.
    /// </summary>
    private int _enableCounter = 3;
    /// <summary>
    /// Shared by all helpers built in the constructor, so state changes such as Init are seen by
    /// every one of them.
    /// </summary>
    private StatusManager _statusManager;
    private InventHandler _invent;
    private HTTPShandler _downLoader;
    private USBhandler _usbhandler;
    private Installer _installer;
    private AlertSender _alertSender;
    private LogSender _logSender;
    private SnapShotMaker _snapshotMaker;
    private CheckManager _checkManager;
    private UpdateMaker _updateMaker;

    // Commando-regel opties: Snapshot en CreateMonRequest,
    // maar ook openen vanuit IxnoDex
    public Updater(StatusDispatcher msgSender,
      string voorrangServiceTag, string voorrangMonitorConfigPad, bool isTesting)
    {
      // The status manager is built first, from the service tag, the monitor config path and the
      // testing switch, because every helper after it except the Installer receives it.
      IsUpdateEnabled = null;
      MsgSender = msgSender;
      _statusManager = new StatusManager(voorrangServiceTag, voorrangMonitorConfigPad, MsgSender, isTesting);
      _invent = new InventHandler(this, MsgSender, _statusManager);
      _downLoader = new HTTPShandler(this, MsgSender, _statusManager);
      _usbhandler = new USBhandler(this, MsgSender, _statusManager);
      _installer = new Installer(this, MsgSender);
      _alertSender = new AlertSender(this, _statusManager, MsgSender);
      _logSender = new LogSender(this, _statusManager, MsgSender);
      _snapshotMaker = new SnapShotMaker(this, _statusManager, MsgSender);
      _checkManager = new CheckManager(this, _statusManager, MsgSender);
      _updateMaker = new UpdateMaker(this,_statusManager, MsgSender);
    }

    /// <summary>
    /// Each helper field takes the value returned by Wisser.RuimOp. _statusManager is passed to
    /// RuimOp but keeps its field value, so GetWebQueryInfo still calls into that object afterwards
    /// instead of using the default.
    /// </summary>
    public void Vernietig()
    {
      _installer = Wisser.RuimOp<Installer>(_installer);
      _downLoader = Wisser.RuimOp<HTTPShandler>(_downLoader);
      _alertSender = Wisser.RuimOp<AlertSender>(_alertSender);
      _logSender = Wisser.RuimOp<LogSender>(_logSender);
      _usbhandler = Wisser.RuimOp<USBhandler>(_usbhandler);
      _snapshotMaker = Wisser.RuimOp<SnapShotMaker>(_snapshotMaker);
      _checkManager = Wisser.RuimOp<CheckManager>(_checkManager);
      _updateMaker = Wisser.RuimOp<UpdateMaker>(_updateMaker);
      Wisser.RuimOp<StatusManager>(_statusManager);
      MsgSender = null;
    }

    /// <summary>
    /// Falls back to WebQueryInfo.CreateDefault only when there is no status manager at all.
    /// </summary>
    public WebQueryInfo GetWebQueryInfo()
    {
      WebQueryInfo retVal = null;
      if (_statusManager!=null)
      {
        retVal = _statusManager.WebQueryInfo();
      }
      else
      {
        retVal = WebQueryInfo.CreateDefault();
      }
      return retVal;
    }

  }
}
