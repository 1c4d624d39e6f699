/*
 * Keeps the header of one update task's log as an XML document and moves it through the task's
 * life cycle. Create builds the file path from the task key in the LogCurrent folder and either
 * reopens an existing header or fills in a new one; Read loads any file whose root element is
 * LogHeader. Every persisted property is an attribute on one of the UpdateTask, System, LogData or
 * LogResult child nodes, read with a default and written through GetOrCreateChild, so changes stay
 * in memory until Save or SaveTo runs. Once DateTaskEnded is set, IsEndOfTask stops further
 * counting and most status updates and makes the log eligible for sending, which SetLogSend and
 * CanSendLog track with a try counter and dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace ObmeVia
{
    /// <summary>
    /// Derives from XmlFileBase, whose FilePath, Save and attribute helpers are used throughout.
    /// </summary>
    public class XmlLogHeader : XmlFileBase
    {
        #region Settings

        /// <summary>
        /// Returned instead of file text when the detail file is absent or can't be read, so
        /// TekstInDetailFile returns a string in both cases.
        /// </summary>
        private const string cDetailsNotFound = "[Details not found.]";
        private const string cPatchFileNotFound = "[Patch file not found.]";

        /// <summary>
        /// Root element name: Read accepts only documents with this root, and Create uses it for
        /// new headers.
        /// </summary>
        public const string ndRoot = "LogHeader";

        /// <summary>
        /// The UpdateTask node's attributes identify the task: type, route, package, version, key
        /// and file suffix.
        /// </summary>
        public const string ndUpdate = "UpdateTask";
        public const string attUpdateTaskType = "UpdateTaskType";
        public const string attUpdateRoute = "UpdateRoute";
        public const string attPackageID = "PackageID";
        public const string attPackageVersion = "PackageVersion";
        public const string attUpdateTaskKey = "UpdateTaskKey";
        public const string attFileSuffix = "FileSuffix";

        /// <summary>
        /// The System node holds the monitor and menu versions, the service tag and the update
        /// size.
        /// </summary>
        public const string ndSystem = "System";
        public const string attMonitorVersion = "MonitorVersion";
        public const string attStartMenuVersion = "StartMenuVersion";
        public const string attEndMenuVersion = "EndMenuVersion";
        public const string attServiceTag = "ServiceTag";
        public const string attUpdateSize = "UpdateSize";

        /// <summary>
        /// The LogData node holds the lifecycle dates, the open and send counters, the manual flag,
        /// the log ID and the StatusChange node.
        /// </summary>
        public const string ndLogData = "LogData";

        public const string attIsManual = "IsManual";
        public const string attCounterOpened = "CounterOpened";
        public const string attCounterTrySend = "CounterTrySend";
        public const string attDateLastFailedSend = "DateLastFailedSend";
        public const string attDateCreated = "DateLogCreated";
        public const string attDateEndOfTask = "DateEndOfUpdateTask";
        public const string attDateDetailsMerged = "DateDetailsMerged";
        public const string attDateLogSend = "DateSendSuccess";
        public const string attLogID = "LogID";

        /// <summary>
        /// The LogResult node holds the task result, the warning and error counts and the Exception
        /// child.
        /// </summary>
        public const string ndLogResult = "LogResult";
        public const string attResultValue = "Value";  //constante voor gebruik met enumUpdateTaskResult
        public const string attWarningCount = "WarningCount";
        public const string attErrorCount = "ErrorCount";

        public const string ndStatusChange = "StatusChange";
        public const string attStatusChangeDate = "ChangeDate";
        public const string attStatusChangeDesc = "ChangeDesc";

        public const string ndException = "Exception";
        public const string attDateException = "DateException";
        public const string attExceptionPriority = "Priority";  //constante voor gebruik met enumLogRegelPriority
        public const string attExceptionDesc = "ExceptionDesc";
        public const string attInsufficientDiskSpace = "InsufficientDiskSpace";

        /// <summary>
        /// The VersionFileInfo node records which version file the task works with and whether it
        /// is a patch.
        /// </summary>
        public const string ndVersionFileInfo = "VersionFileInfo";
        public const string attVersionID = "VersionID";
        public const string attIsPatch = "IsPatch";
        public const string attTargetVersion = "TargetVersion";

        /// <summary>
        /// The Details node carries the merged detail text; its presence is what HasDetails checks.
        /// </summary>
        public const string ndDetails = "Details";

        #endregion

        #region New

        /// <summary>
        /// A downloadSize of -1 leaves the stored UpdateSize unchanged, while any other value,
        /// including 0, replaces it. Pass metSave as false when more changes follow, so the file is
        /// written only once.
        /// </summary>
        public void SetVersionFileInfo(string versionID, bool isPatch, string targetVersion, long downloadSize, bool metSave)
        {
            XElement nd = GetOrCreateChild(ndVersionFileInfo);
            if (nd != null)
            {
                string dt = Lib.GetDateTimeString();
                nd.SetAttributeValue(attVersionID, versionID);
                nd.SetAttributeValue(attIsPatch, isPatch.ToString());
                nd.SetAttributeValue(attTargetVersion, targetVersion);
                if (downloadSize > -1)
                {
                    UpdateSize = downloadSize;
                }
            }
            if (metSave)
            {
                Save();
            }
        }

        public string VersionID
        {
            get { return GetStringAttribute(GetChild(ndVersionFileInfo), attVersionID, string.Empty); }
        }

        public bool IsPatch
        {
            // True when the task type itself is patch, even if the VersionFileInfo node is missing
            // or its IsPatch attribute is false.
            get { return UpdateTaskType == enumUpdateTaskType.patch || GetBoolAttribute(GetChild(ndVersionFileInfo), attIsPatch, false); }
        }

        public string TargetVersionID
        {
            get { return GetStringAttribute(GetChild(ndVersionFileInfo), attTargetVersion, string.Empty); }
        }

        #region Details methods

        /// <summary>
        /// The DetailText setter relies on this check to attach details only once.
        /// </summary>
        public bool HasDetails()
        {
            return GetChild(ndDetails) != null;
        }

        public string TekstInDetailFile(enumLogDirType dirType)
        {
            string retVal = string.Empty;
            // For folders other than LogCurrent the path is empty when no suffix is set;
            // File.Exists then returns false, so the placeholder is returned.
            string path = GetDetailPad(dirType);
            if (!File.Exists(path))
            {
                retVal = cDetailsNotFound;
            }
            else
            {
                try
                {
                    retVal = File.ReadAllText(path);
                }
                catch (Exception)
                {
                    retVal = cDetailsNotFound;
                }
            }
            return retVal;
        }

        public string TekstInPatchFile()
        {
            string retVal = string.Empty;
            // Only patch tasks have a patch file; for every other task type the result is an empty
            // string rather than the placeholder.
            if (UpdateTaskType == enumUpdateTaskType.patch)
            {
                // The location comes from AppPars and RootOnwijsDir, so RootOnwijsDir must already
                // be set by Read or Create.
                string fullFileName = AppPars.GetPatchFilePath(RootOnwijsDir);
                try
                {
                    retVal = File.ReadAllText(fullFileName);
                }
                catch (Exception)
                {
                    retVal = cPatchFileNotFound;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Details inhoud (getter) en setter die <u> het eerste keer </u> details toevoegt aan deze header-log
        /// </summary>
        public string DetailText
        {
            get
            {
                string details = string.Empty;
                XElement ndDetails = GetChild(XmlLogHeader.ndDetails);
                // Reads the text content of the Details node.
                details = ndDetails.Value;
                return details;
            }
            set
            {
                if (value != null)
                {
                    // Write-once: when a Details node already exists, later assignments are
                    // ignored. A null value is ignored as well.
                    if (!HasDetails())
                    {
                        XElement nd = GetOrCreateChild(ndDetails);
                        nd.Value = value;
                        // Stamps the merge date only when the text was actually attached.
                        DateDetailsMerged = Lib.GetDateTimeString();
                    }
                }
            }
        }

        /// <summary>
        /// Methode die details hangt aan deze header-log
        /// </summary>
        public void MergeDetails(string detailsFromFile, string errLine)
        {
            // A null input becomes a fixed placeholder. Because the setter is write-once, a second
            // merge keeps the first text but still logs a status change and stamps the merge date
            // again.
            DetailText = (detailsFromFile == null ? "[No details available]" : detailsFromFile);
            string msg;
            if (string.IsNullOrEmpty(errLine))
            {
                msg = "Details merged into header file.";
            }
            else
            {
                msg = "Error merging details into header: " + errLine;
            }
            SetLogStatusChange(msg);
            // Overwrites the date that the setter may have just written, so the stored date is
            // that of the latest merge call.
            DateDetailsMerged = Lib.GetDateTimeString();
        }

        /// <summary>
        /// Methode die in de header-log vastlegt dat de details file uit LogOutbox verwijderd is.
        /// </summary>
        public void SetDetailFileRemoved(string errLine)
        {
            // Only logs a status change; removing the file itself happens elsewhere.
            string msg;
            if (string.IsNullOrEmpty(errLine))
            {
                msg = "Detail file removed from LogOutbox";
            }
            else
            {
                msg = "Error removing detail file from LogOutbox: " + errLine;
            }
            SetLogStatusChange(msg);
        }

        #endregion

        #region Priority and Exception handling

        public void CountPriority(enumLogRegelPriority priority, bool metSave)
        {
            // After the task has ended the counts are frozen, and with metSave true nothing is
            // saved either.
            if (!IsEndOfTask)
            {
                // Information priority changes neither count.
                if (priority == enumLogRegelPriority.Warning) { WarningCount++; }
                if (priority == enumLogRegelPriority.Error) { ErrorCount++; }
                if (metSave)
                {
                    Save();
                }
            }
        }

        public void SetException(string tekst, enumLogRegelPriority priority, bool insufficientDiskSpace, bool metSave)
        {
            // Information messages are not recorded as exceptions and do not touch the counts.
            if (priority != enumLogRegelPriority.Information)
            {
                // Passes false so the count and the exception are saved together at the end of
                // this method.
                CountPriority(priority, false);
                XElement ndLogResult = GetOrCreateChild(XmlLogHeader.ndLogResult);
                // The Exception node sits under LogResult; its attributes are overwritten with the
                // latest date, priority, text and disk flag.
                XElement nd = GetOrCreateChild(ndLogResult, XmlLogHeader.ndException);
                if (nd != null)
                {
                    string dt = Lib.GetDateTimeString();
                    nd.SetAttributeValue(attDateException, dt);
                    nd.SetAttributeValue(attExceptionPriority, priority.ToString());
                    nd.SetAttributeValue(attExceptionDesc, tekst);
                    nd.SetAttributeValue(attInsufficientDiskSpace, insufficientDiskSpace.ToString());
                }
                if (metSave)
                {
                    Save();
                }
            }
        }

        public bool HasInsufficientDiskSpace()
        {
            bool result = false;
            // Returns true as soon as any exception node returned by GetChildNodes has the flag
            // set. With no nodes the result is false.
            List<XElement> exceptionNodes = GetChildNodes(ndLogResult, ndException);
            foreach (XElement nd in exceptionNodes)
            {
                result = result || GetBoolAttribute(nd, attInsufficientDiskSpace, false);
            }
            return result;
        }

        public List<string> GetExceptionLines()
        {
            // Yields one entry per exception node, with an empty string where the description
            // attribute is missing.
            List<string> res = new List<string>();
            List<XElement> exceptionNodes = GetChildNodes(ndLogResult, ndException);
            foreach (XElement nd in exceptionNodes)
            {
                string desc = GetStringAttribute(nd, attExceptionDesc, string.Empty);
                res.Add(desc);
            }
            return res;
        }

        #endregion

        #endregion

        #region Reading existing file

        public static XmlLogHeader Read(string path, string rootOnwijsDir)
        {
            // Returns null when the file can't be loaded into a document or its root is not
            // LogHeader.
            XmlLogHeader result = null;
            XDocument doc = XmlFileBase.GetXDoc(path, null);
            if (IsHeaderDoc(doc))
            {
                result = new XmlLogHeader(path, doc);
                // RootOnwijsDir is not stored in the XML, so it must be supplied each time a
                // header is loaded.
                result.RootOnwijsDir = rootOnwijsDir;
            }
            return result;
        }

        private static bool IsHeaderDoc(XDocument doc)
        {
            return doc != null && doc.Root != null && Lib.IsGelijk(doc.Root.Name.LocalName, ndRoot);
        }

        #endregion

        #region Creating and initializing new file.

        public static XmlLogHeader Create(IPackageUpdateKey updateInfo, enumUpdateTaskType taakType, enumUpdateRoute route, string rootOnwijsDir, string serviceTag)
        {
            // The task key fixes the file name, so the same package, version and task type always
            // lead to the same header file in LogCurrent.
            string taakKey = GetUpdateTaskKey(updateInfo, taakType);
            string fileName = LogFileName(taakKey, enumLogFileType.HeaderFile, "");

            string logCurrentDir = AppPars.IO.GetLogDir(rootOnwijsDir, enumLogDirType.LogCurrent);
            string fullFileName = Path.Combine(logCurrentDir, fileName);

            // If a header for this task already exists, it is reused unchanged, keeping its
            // counters and dates, and the fields below are not reinitialised.
            XmlLogHeader result = XmlFileBase.DoRead<XmlLogHeader>(fullFileName, null);
            if (result == null)
            {
                // A new header is only built in memory here; it reaches disk at the first Save.
                result = XmlFileBase.DoCreateEmpty<XmlLogHeader>(ndRoot, fullFileName, null);
                result.UpdateTaskType = taakType;
                result.PackageID = updateInfo.PackageID;
                result.ServiceTag = serviceTag;
                result.MonitorVersion = "5.5.7.5";
                result.UpdateVersion = updateInfo.UpdateVersion;
                result.UpdateSize = updateInfo.UpdateSize;
                result.UpdateTaskKey = taakKey;
                result.UpdateRoute = route;
                result.DateLogCreated = Lib.GetDateTimeString();
                // Empty dates make IsEndOfTask and IsSendSuccess start out false.
                result.DateTaskEnded = string.Empty;
                result.DateDetailsMerged = string.Empty;
                result.DateSendSuccess = string.Empty;
                result.UpdateTaskResult = enumUpdateTaskResult.geen;
            }
            // Set on both paths, because the stored XML does not hold this folder.
            result.RootOnwijsDir = rootOnwijsDir;
            return result;
        }

        private static string LogFileName(string taakKey, enumLogFileType fileType, string suffix)
        {
            string result = string.Empty;
            // An empty key gives an empty file name. Otherwise the suffix is appended and
            // Path.ChangeExtension replaces any text after the last dot, or appends the extension.
            // Example: key "K" with suffix "3" gives "K3" plus the extension AppPars returns for
            // the file type.
            if (!string.IsNullOrEmpty(taakKey))
            {
                result = taakKey;
                result += (string.IsNullOrEmpty(suffix) ? "" : suffix);
                string extensie = AppPars.GetLogFileExtensie(fileType);
                result = Path.ChangeExtension(result, extensie);
            }
            return result;
        }

        private static string GetUpdateTaskKey(IPackageUpdateKey updateInfo, enumUpdateTaskType updateTaak)
        {
            string taakKey = string.Empty;
            // A null updateInfo gives an empty key and therefore an empty file name.
            if (updateInfo != null)
            {
                taakKey = AppPars.GetUpdateTaskKey(updateTaak, updateInfo.PackageID, updateInfo.UpdateVersion);
            }
            return taakKey;
        }

        #endregion

        #region Methodes

        public bool Matches(IPackageUpdateKey updateInfo, enumUpdateTaskType taakType)
        {
            // A header matches only when package ID, version and task type all agree; updateInfo
            // must not be null.
            return Lib.IsGelijk(updateInfo.PackageID, PackageID) && Lib.IsGelijk(updateInfo.UpdateVersion, UpdateVersion)
                && UpdateTaskType == taakType;
        }

        public bool IsEndOfTask
        {
            // The task counts as ended from the moment SetEndOfTask stamps DateTaskEnded. Guarded
            // methods then stop changing the log.
            get { return !String.IsNullOrEmpty(DateTaskEnded); }
        }

        public void SetLogStarted(bool isManual)
        {
            if (!IsEndOfTask)
            {
                // The counter separates the first start from a reopen: a new header goes from 0 to
                // 1 and logs "started"; a reopened one goes to 2 or more and logs "restarted".
                this.CounterOpened = this.CounterOpened + 1;
                enumLogStatusChange status = (CounterOpened == 1 ? enumLogStatusChange.started : enumLogStatusChange.restarted);
                ProcessMode(isManual);
                this.SetLogStatusChange(status);
            }
        }

        public void SetLogLeft(string msg)
        {
            if (!IsEndOfTask)
            {
                this.SetLogStatusChange(msg);
            }
        }

        public void SetTaskCancel()
        {
            if (!IsEndOfTask)
            {
                this.SetLogStatusChange(enumLogStatusChange.cancelled);
            }
        }

        public void SetTaskError()
        {
            // Unlike cancel and the other guarded calls, this has no IsEndOfTask check, so it also
            // overwrites the end date and result of a task that has already ended.
            this.SetLogStatusChange(enumLogStatusChange.error);
            this.SetEndOfTask(enumUpdateTaskResult.error, "");
        }

        public void SetTaskCompleted(string menuVersion)
        {
            this.SetLogStatusChange(enumLogStatusChange.completed);
            // The menu version passed in becomes EndMenuVersion, which LogSummary compares with
            // StartMenuVersion.
            SetEndOfTask(enumUpdateTaskResult.completed, menuVersion);
        }

        public bool ForceEndOfTask(string toelichting)
        {
            // Ends an open task with result geen. An already ended task is left alone, and the
            // method returns true in both cases.
            if (!IsEndOfTask)
            {
                SetLogStatusChange(toelichting);
                SetEndOfTask(enumUpdateTaskResult.geen, "");
            }
            return true;
        }

        private void SetEndOfTask(enumUpdateTaskResult resultaat, string menuVersion)
        {
            // Setting this date is what flips IsEndOfTask to true.
            DateTaskEnded = Lib.GetDateTimeString();
            UpdateTaskResult = resultaat;
            EndMenuVersion = menuVersion;
        }

        public void SetLogStatusChange(enumLogStatusChange value)
        {
            // Values without a text below produce an empty description.
            var tekst = GetChangeTekst(value);
            SetLogStatusChange(tekst);
        }

        public void SetLogStatusChange(string tekst)
        {
            // The status change lives under LogData; its date and description attributes are
            // overwritten with the current time and the given text.
            XElement nd = GetOrCreateChild(ndLogData);
            XElement ndstatus = GetOrCreateChild(nd, ndStatusChange);
            if (ndstatus != null)
            {
                string dt = Lib.GetDateTimeString();
                ndstatus.SetAttributeValue(attStatusChangeDate, dt);
                ndstatus.SetAttributeValue(attStatusChangeDesc, tekst);
            }
        }

        private string GetChangeTekst(enumLogStatusChange change)
        {
            string res = string.Empty;
            if (change == enumLogStatusChange.started)
            {
                res = "Task started, log created.";
            }
            else if (change == enumLogStatusChange.restarted)
            {
                res = "Log opened, Task continued.";
            }
            else if (change == enumLogStatusChange.cancelled)
            {
                res = "Task cancelled.";
            }
            else if (change == enumLogStatusChange.completed)
            {
                res = "Task completed succesfully, log is closed for details.";
            }
            else if (change == enumLogStatusChange.error)
            {
                res = "End of task because of error, log is closed for details.";
            }
            return res;
        }

        public string GetDetailPad(enumLogDirType dirType)
        {
            return GetLogFilePad(enumLogFileType.DetailFile, dirType);
        }

        public string GetHeaderPad(enumLogDirType dirType)
        {
            return GetLogFilePad(enumLogFileType.HeaderFile, dirType);
        }

        private string GetLogFilePad(enumLogFileType fileType, enumLogDirType dirType)
        {
            string result = string.Empty;
            string dir = AppPars.IO.GetLogDir(RootOnwijsDir, dirType);

            string suffix = string.Empty;
            // Only the LogCurrent folder uses the bare task key; every other folder needs the
            // numeric suffix in the name.
            if (dirType != enumLogDirType.LogCurrent)
            {
                suffix = FileSuffix;
            }

            // Without a suffix no path outside LogCurrent can be formed, and callers receive an
            // empty string; SaveTo treats that as failure.
            if (dirType != enumLogDirType.LogCurrent && string.IsNullOrEmpty(suffix))
            {
                result = string.Empty;
            }
            else
            {
                string name = LogFileName(UpdateTaskKey, fileType, suffix);
                result = Path.Combine(dir, name);
            }
            return result;
        }

        public string HeaderFileName
        {
            get
            { return Path.GetFileName(FilePath); }
        }

        public string DetailFileName
        {
            // The detail file shares the header's base name, with a .txt extension.
            get
            { return Path.ChangeExtension(HeaderFileName, ".txt"); }
        }

        public bool CanSendLog()
        {
            // Once the maximum number of tries is reached, the counter resets only after
            // Lib.DateExceedsPeriod reports that the retry period since the last failed send has
            // passed. The reset is in memory only until the next Save.
            if (CounterTrySend >= AppPars.MaxTrySendUpdateLogCount && Lib.DateExceedsPeriod(DateLastFailedSend, AppPars.RetrySendUpdateLogPeriod))
            {
                CounterTrySend = 0;
            }
            // Sending needs a real suffix, fewer tries than the maximum and no earlier success.
            // Example with a maximum of 3: after three failed tries the log waits for the retry
            // period, then the counter returns to 0 and sending is allowed again.
            return (HasSuffix && CounterTrySend < AppPars.MaxTrySendUpdateLogCount && !IsSendSuccess);
        }

        public bool CanArchive()
        {
            // Archiving is allowed only after a send has succeeded.
            return IsSendSuccess;
        }

        public bool IsSendSuccess
        {
            get { return !string.IsNullOrEmpty(DateSendSuccess); }
        }

        /// <summary>
        /// Geef string voor gebruik in de log-summary
        /// </summary>
        /// <returns></returns>
        public string LogVersion()
        {
            string text;
            // Patch logs show "P " followed by the target version; other logs show the package
            // version.
            if (IsPatch)
            {
                text = "P " + TargetVersionID;
            }
            else
            {
                text = UpdateVersion;
            }
            return text;
        }

        /// <summary>
        /// Geef kort overzichtje van log
        /// </summary>
        public string LogSummary(bool isTestMode)
        {
            string samenvatting = GetSummaryStartLine();
            // An unchanged or missing end menu version lists the start version, or "<unknown>"
            // when that is also empty. Otherwise the line states the upgrade from the start to the
            // end version.
            if ((StartMenuVersion == EndMenuVersion) || string.IsNullOrEmpty(EndMenuVersion))
            {
                samenvatting = samenvatting + ", monitor version = " + MonitorVersion;
                samenvatting = samenvatting + ", menu version = " + (string.IsNullOrEmpty(StartMenuVersion)?"<unknown>":StartMenuVersion);
                samenvatting = AppendNumberOfRestarts(samenvatting);
            }
            else
            {
                samenvatting = samenvatting + ", monitor version = " + MonitorVersion;
                samenvatting = AppendNumberOfRestarts(samenvatting);
                samenvatting = samenvatting + ", IxnoDex is upgraded from version " + StartMenuVersion + " to " + EndMenuVersion;
            }
            // Counts are shown only when at least one warning or error was recorded.
            if (WarningCount == 0 && ErrorCount == 0)
            {
                samenvatting = samenvatting + ", no warnings or errors.";
            }
            else
            {
                samenvatting = samenvatting + ", errors: " + ErrorCount.ToString() + ",  warnings: " + WarningCount.ToString() + " (See details)";
            }
            samenvatting = AppendUpdateSize(samenvatting);
            // A flagged disk-space shortage is always reported. Otherwise free space is added only
            // when Utils.GetTotalFreeSpace returns a value above -1.
            if (HasInsufficientDiskSpace())
            {
                samenvatting = samenvatting + ", insufficient disk space: " + Utils.GetFreeSpaceDesc(FilePath);
            }
            else
            {
                long free = Utils.GetTotalFreeSpace(FilePath, null);
                if (free > -1)
                {
                    samenvatting = samenvatting + ", free disk space = " + Utils.GetFreeSpaceDesc(FilePath);
                }
            }
            return samenvatting;
        }

        private string GetSummaryStartLine()
        {
            string retVal;
            // Patch summaries name the version file and the target version; others name the
            // package version. Both end with the result text from AppPars.
            if (IsPatch)
            {
                retVal = AppPars.Txt.GetTaakString(UpdateTaskType) + " PATCH (" + VersionID + ")"
                        + " " + PackageID + " VERSION " + TargetVersionID + " IS "
                        + AppPars.Txt.GetUpdateTaskResultString(UpdateTaskResult);
            }
            else
            {
                retVal = AppPars.Txt.GetTaakString(UpdateTaskType)
                        + " " + PackageID + " VERSION " + UpdateVersion + " IS "
                        + AppPars.Txt.GetUpdateTaskResultString(UpdateTaskResult);
            }
            return retVal;
        }

        private string AppendUpdateSize(string curString)
        {
            string retVal = curString;
            // UpdateSize defaults to 0, so a size is shown even when none was stored.
            if (UpdateSize > -1)
            {
                retVal = retVal + ", Update size = " + Utils.BytesToOms(UpdateSize);
            }
            return retVal;
        }

        private string AppendNumberOfRestarts(string curString)
        {
            string retVal = curString;
            // Restarts are reported only for download, install and usbcopy tasks.
            enumUpdateTaskType[] updateDownloadTasks = { enumUpdateTaskType.download, enumUpdateTaskType.install, enumUpdateTaskType.usbcopy };
            if (updateDownloadTasks.Contains(UpdateTaskType))
            {
                // The first open is not a restart. Example: CounterOpened 3 gives "number of
                // restarts: 2".
                retVal = retVal + ", number of restarts: " + (CounterOpened - 1).ToString();
            }
            return retVal;
        }

        public void SetLogSend(bool isSuccess, long logID, string desc)
        {
            // Send results are recorded only for ended tasks that have not been sent yet. Once the
            // send succeeds, later calls change nothing.
            if (IsEndOfTask)
            {
                if (!IsSendSuccess)
                {
                    // Every recorded attempt counts as a try, including the successful one.
                    CounterTrySend = CounterTrySend + 1;
                    SetLogStatusChange(desc);
                    if (isSuccess)
                    {
                        DateSendSuccess = Lib.GetDateTimeString();
                        // The ID returned by the server is stored only on success; it defaults to
                        // -1 until then.
                        LogID = logID;
                    }
                    else
                    {
                        // The failure date starts the retry period that CanSendLog checks.
                        DateLastFailedSend = Lib.GetDateTimeString();
                    }
                }
            }
        }

        public bool HasSuffix
        {
            get
            {
                string suffix = FileSuffix;
                // A suffix of "-1" counts as absent, just like an empty one.
                return (!string.IsNullOrEmpty(suffix)) && (suffix != "-1");
            }
        }

        /// <summary>
        /// Sets the file suffix once, if not yet set.
        /// </summary>
        public void SetSuffix(int value)
        {
            // Only the first valid value is stored. A value of -1 only logs a failure and leaves
            // the suffix empty, so a later call can still set it.
            if (string.IsNullOrEmpty(FileSuffix))
            {
                if (value == -1)
                {
                    string msg = "Failed to determine suffix.";
                    SetLogStatusChange(msg);
                }
                else
                {
                    FileSuffix = value.ToString();
                    string msg = "Suffix set to: " + value.ToString();
                    SetLogStatusChange(msg);
                }
            }
        }

        /// <summary>
        /// Methode die na het uitvoeren van verplaatsen details naar logOutbox gesignaleerd wordt.
        /// </summary>
        public void SetDetailsMovedToOutbox(string errLine)
        {
            string msg;
            if (string.IsNullOrEmpty(errLine))
            {
                msg = "Details moved to outbox.";
            }
            else
            {
                // The error text is appended directly after the fixed message.
                msg = "Error moving details to outbox." + errLine;
            }
            SetLogStatusChange(msg);
        }

        /// <summary>
        /// Na verplaatsen van header file naar aparte taak folder.
        /// </summary>
        public void SetHeaderMovedToFolder(enumLogDirType trg, string errLine)
        {
            string msg;
            if (string.IsNullOrEmpty(errLine))
            {
                // The status text names the target subfolder as AppPars.IO reports it.
                msg = "Header moved to folder " + AppPars.IO.GetLogSubDirName(trg) + ".";
            }
            else
            {
                msg = "Error moving header to folder " + AppPars.IO.GetLogSubDirName(trg) + ": " + errLine;
            }
            SetLogStatusChange(msg);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Not part of the XML: set by Read and Create and used to resolve every log, detail and
        /// patch path.
        /// </summary>
        public string RootOnwijsDir { get; private set; }

        public XmlLogHeader(string filePath, XDocument doc) : base(filePath, doc)
        {
        }

        /// <summary>
        /// The task key plus the suffix, the same base the file names use before the extension is
        /// applied.
        /// </summary>
        public string LogKey { get { return UpdateTaskKey + FileSuffix; } }

        public bool IsManual
        {
            get { return GetBoolAttribute(GetChild(ndLogData), attIsManual, false); }
            private set { SetBoolAttribute(GetOrCreateChild(ndLogData), attIsManual, value); }
        }

        public enumUpdateAppMode AppMode { get { return (IsManual ? enumUpdateAppMode.manual : enumUpdateAppMode.automatic); } }

        /// <summary>
        /// Sets task status to manual or automatic.
        /// </summary>
        public void ProcessMode(bool isManual)
        {
            // The flag is combined with OR, so once a task has run manually it stays marked
            // manual.
            IsManual = IsManual | isManual;
        }

        public int CounterOpened
        {
            // Missing attributes read as 0, which is what makes the first SetLogStarted log
            // "started".
            get { return GetIntAttribute(GetChild(ndLogData), attCounterOpened, 0); }
            private set { SetIntAttribute(GetOrCreateChild(ndLogData), attCounterOpened, value); }
        }

        public int CounterTrySend
        {
            get { return GetIntAttribute(GetChild(ndLogData), attCounterTrySend, 0); }
            private set { SetIntAttribute(GetOrCreateChild(ndLogData), attCounterTrySend, value); }
        }

        public string DateLastFailedSend
        {
            get { return GetStringAttribute(GetChild(ndLogData), attDateLastFailedSend, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndLogData), attDateLastFailedSend, value); }
        }

        #endregion

        #region Header Properties

        //kenmerkt header file -------------
        public enumUpdateTaskType UpdateTaskType
        {
            // A missing attribute reads as download.
            get { return GetEnumAttribute<enumUpdateTaskType>(GetChild(ndUpdate), attUpdateTaskType, enumUpdateTaskType.download); }
            set { SetEnumAttribute(GetOrCreateChild(ndUpdate), attUpdateTaskType, value); }
        }

        public enumUpdateRoute UpdateRoute
        {
            get { return GetEnumAttribute<enumUpdateRoute>(GetChild(ndUpdate), attUpdateRoute, enumUpdateRoute.none); }
            set { SetEnumAttribute(GetOrCreateChild(ndUpdate), attUpdateRoute, value); }
        }

        /// <summary>
        /// Unieke naam per task.
        /// </summary>
        public string UpdateTaskKey
        {
            get { return GetStringAttribute(GetChild(ndUpdate), attUpdateTaskKey, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndUpdate), attUpdateTaskKey, value); }
        }

        public string PackageID
        {
            get { return GetStringAttribute(GetChild(ndUpdate), attPackageID, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndUpdate), attPackageID, value); }
        }

        public string UpdateVersion
        {
            get { return GetStringAttribute(GetChild(ndUpdate), attPackageVersion, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndUpdate), attPackageVersion, value); }
        }

        public string FileSuffix
        {
            get { return GetStringAttribute(GetChild(ndUpdate), attFileSuffix, string.Empty); }
            set { SetStringAttribute(GetOrCreateChild(ndUpdate), attFileSuffix, value); }
        }

        //Monitorinfo voor header file ------
        public string ServiceTag
        {
            get { return GetStringAttribute(GetChild(ndSystem), attServiceTag, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndSystem), attServiceTag, value); }
        }

        public string MonitorVersion
        {
            get { return GetStringAttribute(GetChild(ndSystem), attMonitorVersion, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndSystem), attMonitorVersion, value); }
        }

        public string StartMenuVersion
        {
            get { return GetStringAttribute(GetChild(ndSystem), attStartMenuVersion, string.Empty); }
            set { SetStringAttribute(GetOrCreateChild(ndSystem), attStartMenuVersion, value); }
        }

        public string EndMenuVersion
        {
            get { return GetStringAttribute(GetChild(ndSystem), attEndMenuVersion, string.Empty); }
            set { SetStringAttribute(GetOrCreateChild(ndSystem), attEndMenuVersion, value); }
        }

        /// <summary>
        /// Stored as a string and read back as a long, with 0 when the attribute is missing.
        /// </summary>
        public long UpdateSize
        {
            get { return GetLongAttribute(GetChild(ndSystem), attUpdateSize, 0); }
            set { SetStringAttribute(GetOrCreateChild(ndSystem), attUpdateSize, value.ToString()); }
        }

        //Logstatus informatie voor header file -------------
        public string DateLogCreated
        {
            get { return GetStringAttribute(GetChild(ndLogData), attDateCreated, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndLogData), attDateCreated, value); }
        }

        public string DateTaskEnded
        {
            get { return GetStringAttribute(GetChild(ndLogData), attDateEndOfTask, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndLogData), attDateEndOfTask, value); }
        }

        public string DateDetailsMerged
        {
            get { return GetStringAttribute(GetChild(ndLogData), attDateDetailsMerged, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndLogData), attDateDetailsMerged, value); }
        }

        public enumUpdateTaskResult UpdateTaskResult
        {
            get { return GetEnumAttribute<enumUpdateTaskResult>(GetChild(ndLogResult), attResultValue, enumUpdateTaskResult.geen); }
            set { SetEnumAttribute(GetOrCreateChild(ndLogResult), attResultValue, value); }
        }

        public int WarningCount
        {
            get { return GetIntAttribute(GetChild(ndLogResult), attWarningCount, 0); }
            set { SetIntAttribute(GetOrCreateChild(ndLogResult), attWarningCount, value); }
        }

        public int ErrorCount
        {
            get { return GetIntAttribute(GetChild(ndLogResult), attErrorCount, 0); }
            set { SetIntAttribute(GetOrCreateChild(ndLogResult), attErrorCount, value); }
        }

        public string DateSendSuccess
        {
            get { return GetStringAttribute(GetChild(ndLogData), attDateLogSend, string.Empty); }
            private set { SetStringAttribute(GetOrCreateChild(ndLogData), attDateLogSend, value); }
        }

        public long LogID
        {
            // Reads -1 until a successful send stores the server's ID.
            get { return GetLongAttribute(GetChild(ndLogData), attLogID, -1); }
            private set { SetStringAttribute(GetOrCreateChild(ndLogData), attLogID, value.ToString()); }
        }

        #endregion

        #region Override for overridable methods

        public override bool Save()
        {
            // Creates the target folder first, so a header whose path points to a new folder can
            // still be written.
            Lib.IO.CreateFileDir(FilePath);
            return base.Save();
        }

        /// <summary>
        /// Verwisselt aktuele file voor file in opgegeven folder.
        /// </summary>
        public bool SaveTo(enumLogDirType targetDir)
        {
            bool retVal = false;
            // An empty path, for example outside LogCurrent with no suffix set, returns false and
            // leaves FilePath unchanged.
            string fullFileName = GetLogFilePad(enumLogFileType.HeaderFile, targetDir);
            if (!string.IsNullOrEmpty(fullFileName))
            {
                // FilePath now points to the target folder, so later Save calls write there too.
                FilePath = fullFileName;
                retVal = Save();
            }
            return retVal;
        }

        #endregion
    }
}
