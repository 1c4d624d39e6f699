/*
 * Turns status events from background work into typed status objects and hands each one to a
 * BackgroundWorker through ReportProgress, so the worker's ProgressChanged handler receives it as
 * UserState and can tell the messages apart by their type. Every send first checks that a worker
 * is attached and busy; messages sent at any other time are dropped without notice. The
 * text-reporting members write straight into an optional ToolReport on the caller's thread, again
 * only while the worker is busy. Static overloads accept a null dispatcher or bug unit and then do
 * nothing. Vernietig detaches the worker, which silences both paths.
 */
namespace ObmeVia
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    public class StatusDispatcher :IWisbaar, IBugUnit
    {     
        /// <summary>
        /// Optional; while null, every IWisbaar call is ignored.
        /// </summary>
        private ToolReport _report;
        /// <summary>
        /// Must be started with WorkerReportsProgress enabled, because
        /// BackgroundWorker.ReportProgress throws InvalidOperationException otherwise.
        /// </summary>
        private BackgroundWorker _bw;
        /// <summary>
        /// Stamped onto bug reports and simple actions so the receiver knows which monitor process
        /// sent them.
        /// </summary>
        private enumMonitorProcess _processType;

        #region IWisbaar
        /// <summary>
        /// Each IWisbaar call adds to the report directly rather than going through ReportProgress,
        /// and only while CanReport holds.
        /// </summary>
        public void ReportErrorTekst(string errorRegel)
        {
            if (CanReport()) _report.AddErrorTekst(errorRegel);
        }


        public void ReportLogRegel(string logInfo, bool addEmptyLine = false)
        {
            if (CanReport()) _report.AddLogRegel(logInfo, addEmptyLine);
        }

        public void ReportBlokRegel(string blokKey, string logRegel)
        {
            if (CanReport()) _report.AddBlokLogRegel(blokKey, logRegel);
        }

        public void ReportBlokTitle(string blokKey, string title)
        {
            if (CanReport()) _report.BlokToLog(blokKey, title);
        }

        /// <summary>
        /// Needs both a report and a busy worker, so a finished or detached worker also stops
        /// report writing.
        /// </summary>
        private bool CanReport()
        {
            return _report != null && _bw != null && _bw.IsBusy;
        }
        #endregion IWisbaar
        #region IBugunit


        /// <summary>
        /// Bundles the bug with this dispatcher's process type into one progress message.
        /// </summary>
        public void SendBug(enumBugCode code, string info, Exception error, int weight = 1)
        {
            if (CanSend())
            {
                var statusBugReport = new BwStatusBugReport(code, info, error, weight, _processType);
                // The -1 percentage carries no progress value here or in any other send; the
                // receiver has to branch on the UserState type.
                this._bw.ReportProgress(-1, statusBugReport);
            }
        }

        /// <summary>
        /// Runs the input through MonitorException.MakeOne first and sends that result's code, info
        /// line, inner exception and weight. A null dispatcher is ignored.
        /// </summary>
        public static void SendBug(StatusDispatcher msgSender, enumBugCode code, string info, Exception error, int weight = 1)
        {
            if (msgSender != null)
            {
                var monEx = MonitorException.MakeOne(code, info, error, weight);
                msgSender.SendBug(monEx.BugCode, monEx.GetInfoLine(), monEx.InnerException, monEx.Weight);
            }
        }

        /// <summary>
        /// Same normalisation as the overload above, but usable with any IBugUnit, not just a
        /// dispatcher.
        /// </summary>
        public static void SendBug(IBugUnit bugUnit, enumBugCode code, string info, Exception error, int weight = 1)
        {
            if (bugUnit != null)
            {
                var exception = MonitorException.MakeOne(code, info, error, weight);
                bugUnit.SendBug(exception.BugCode, exception.GetInfoLine(), exception.InnerException, exception.Weight);
            }
        }

        /// <summary>
        /// Resends a bug held in a container. Nothing is sent when the container is null, has no
        /// bug, or holds no exception. A given code replaces the stored one, and the weight always
        /// comes from the parameter, not from the stored exception.
        /// </summary>
        public static void SendBug(IBugUnit bugUnit, BugContainer container, enumBugCode? code = null, string infoLine = "", int weight = 1)
        {
            if (container != null && container.HasBug)
            {
                var monEx = container.Ex;
                if (monEx != null)
                {
                    var code2 = code ?? monEx.BugCode;
                    var info = monEx.GetInfoLine();
                    // The separator is added only when both parts are non-empty. For example,
                    // "Disk full" and "during copy" become the two lines "Disk full" and "during
                    // copy"; with either part empty, the other is used unchanged.
                    if (info != string.Empty && infoLine != string.Empty) { info += Environment.NewLine; }
                    info += infoLine;

                    // Goes through the static IBugUnit overload, so the combined text passes
                    // through MakeOne again, and a null bugUnit drops the bug.
                    SendBug(bugUnit, code2, info, monEx.InnerException, weight);
                }
            }
        }




        #endregion IBugunit
        /// <summary>
        /// The report defaults to null, which leaves only the ReportProgress messages active.
        /// </summary>
        public StatusDispatcher(enumMonitorProcess processType, BackgroundWorker bw, ToolReport report = null)
        {
            this._bw = bw;
            this._processType = processType;
            this._report = report;
        }

        /// <summary>
        /// Only the worker reference is cleared. With _bw null, both CanSend and CanReport fail, so
        /// all later calls are ignored.
        /// </summary>
        public void Vernietig()
        {
            this._bw = null;
        }

        public void SendShowDebugWindow(bool isVisibible)
        {
            if (CanSend())
            {
                var statusMsg = new BwStatusShowDebugWindow(isVisibible);
                this._bw.ReportProgress(-1, statusMsg);
            }
        }

        public void SendShowUpdateWindow(XmlLanguageFile languageFile, bool isVisible, bool isUSBupdate = false)
        {
            if (CanSend())
            {
                var statusMsg = new BwStatusShowUpdateWindow(languageFile, isVisible, isUSBupdate);
                this._bw.ReportProgress(-1, statusMsg);
            }
        }

        public void SendSimpleAction(enumBwSimpleAction actie)
        {
            if (CanSend())
            {
                var statusMsg = new BwStatusSimpleAction(actie, this._processType);
                this._bw.ReportProgress(-1, statusMsg);
            }
        }

        /// <summary>
        /// Null-tolerant wrapper so callers holding an optional dispatcher can skip their own
        /// check.
        /// </summary>
        public static void SendSimpleAction(StatusDispatcher msgSender, enumBwSimpleAction actie)
        {
            if (msgSender != null)
            {
                msgSender.SendSimpleAction(actie);
            }
        }

        public void SendDebugLine(string debugRegel, bool addNewLine = true, bool startNewSection = false)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusDebugRegel(debugRegel, addNewLine, startNewSection);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public static void SendDebugLine(StatusDispatcher msgSender, string debugRegel, bool addNewLine = true, bool startNewSection = false)
        {
            if (msgSender != null)
            {
                msgSender.SendDebugLine(debugRegel, addNewLine, startNewSection);
            }
        }

        /// <summary>
        /// The flag's MsgSender may itself be null; the dispatcher overload handles that case.
        /// </summary>
        public static void SendDebugLine(FlagBase flag, string debugRegel, bool addNewLine = true, bool startNewSection = false)
        {
            if (flag != null)
            {
                SendDebugLine(flag.MsgSender, debugRegel, addNewLine, startNewSection);
            }
        }

        public void SendInstallAction(PackageUpdateInfo update, enumInstallActie actie, string bronFile, bool bronPadIsNew, string doelFile, bool doelPadIsNew, enumUpdateResult resultaat, System.Collections.Generic.IEnumerable<string> infoLines)
        {
            if (CanSend())
            {
                // Both paths are shortened by the update's StripPath before being packaged.
                var bronStripped = update.StripPath(bronFile);
                var doelStripped = update.StripPath(doelFile);

                // ToArray takes a snapshot of the lines at send time; a null infoLines makes it
                // throw ArgumentNullException, so this method needs a sequence.
                var statusObj = new BwStatusMileStoneInstall(update, actie, bronStripped, bronPadIsNew, doelStripped, doelPadIsNew, resultaat, infoLines.ToArray());
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendLogRegel(IPackageUpdateKey update, enumUpdateTaskType taskType, enumUpdateRoute route, string[] infoLines, enumLogRegelPriority priority = enumLogRegelPriority.Normal)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusMileStoneLogRegel(update, taskType, route, infoLines, priority);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendTestLogRegel(string logRegel)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusTestLogRegel(logRegel);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendVersionFileInfo(XmlVersionFile versionFile, IPackageUpdateKey updateInfo, enumUpdateTaskType taak, enumUpdateRoute route)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusVersionFile(versionFile, updateInfo, taak, route);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendDownloadAction(PackageUpdateInfo update, enumDownloadActie actie, string filePad, long fileSize, enumUpdateResult resultaat, System.Collections.Generic.IEnumerable<string> infoLines = null)
        {
            if (CanSend())
            {
                // Unlike the install and USB-copy sends, infoLines is optional here and passes
                // through as null when absent.
                var statusObj = new BwStatusMileStoneDowload(update, actie, filePad, fileSize, resultaat, infoLines?.ToArray());
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendUSBcopyAction(PackageUpdateInfo update, enumUSBcopyActie actie, string bronFile, bool bronPadIsNew, string doelFile, bool doelPadIsNew, long fileSize, enumUpdateResult resultaat, System.Collections.Generic.IEnumerable<string> infoLines)
        {
            if (CanSend())
            {
                // Shortened the same way as in SendInstallAction before packaging.
                var bronStripped = update.StripPath(bronFile);
                var doelStripped = update.StripPath(doelFile);

                // infoLines must be non-null here for the same reason as in SendInstallAction.
                var statusObj = new BwStatusMileStoneUSBcopy(update, actie, bronStripped, bronPadIsNew, doelStripped, doelPadIsNew, fileSize, resultaat, infoLines.ToArray());
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendSnapshotResult(IPackageUpdateKey update, enumUpdateTaskType updateTaskType, enumSnapShotCompareResult resultCode, string path)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusMileStoneSnapshot(update, updateTaskType, resultCode, path);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public static void SendSnapshotResult(StatusDispatcher msgSender, IPackageUpdateKey update, enumUpdateTaskType updateTaskType, enumSnapShotCompareResult resultCode, string packagePath)
        {
            if (msgSender != null)
            {
                msgSender.SendSnapshotResult(update, updateTaskType, resultCode, packagePath);
            }
        }

        public void SendException(string msg, bool insufficientDiskSpace, enumLogRegelPriority priority)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusException(msg, insufficientDiskSpace, priority);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public static void SendException(StatusDispatcher msgSender, string msg, bool insufficientDiskSpace, enumLogRegelPriority priority)
        {
            if (msgSender != null)
            {
                msgSender.SendException(msg, insufficientDiskSpace, priority);
            }
        }

        /// <summary>
        /// Forwards the initialisation outcome as its own message type so the receiver can react
        /// once the start-up work is done.
        /// </summary>
        public void SendBackgroundWork(StuurVlag initResult)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusInitResult(initResult);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendIxnoDexProcess(string processNaam, bool isActief, bool isKilled = false)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusIxnoDexProcess(processNaam, isActief, isKilled);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendCurrentPackages(System.Collections.Generic.IEnumerable<PackageInfo> packages, System.Collections.Generic.IEnumerable<string> installedUpdates, bool containsOnlineInfo)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusCurrentPackages(packages, installedUpdates, containsOnlineInfo);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        public void SendPackageUpdateChange(IPackageUpdateKey update, int nextUpdateCount, enumUpdateTaskType taak, enumUpdateRoute route, enumUpdateTaskStatus newStatus, bool? networkError = null, System.Collections.Generic.IEnumerable<string> infoLines=null)
        {
            if (CanSend())
            {
                var statusObj = new BwStatusPackageUpdateChange(update, nextUpdateCount, taak, route, newStatus, networkError, infoLines);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        /// <summary>
        /// Turns done/total into a percentage for the status object, while ReportProgress itself
        /// still gets -1.
        /// </summary>
        public void SendStatusProgressBar(double done, double total)
        {
            if (CanSend())
            {
                double percentage = 0;
                // A zero or negative total would divide by zero or flip the sign, so it maps to 0.
                if (total <= 0)
                {
                    percentage = 0;
                }
                else if (done > total)
                {
                    percentage = 100;
                }
                else
                {
                    // For example, done 30 of total 120 gives 25. A negative done is not clamped
                    // and yields a negative value.
                    percentage = (100 * done / total);
                }
                var statusObj = new BwStatusProgressBar(percentage);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        /// <summary>
        /// Unlike CanReport, this does not require a report, so messages still flow when no
        /// ToolReport was given.
        /// </summary>
        private bool CanSend()
        {
            return _bw != null && _bw.IsBusy;
        }

        /// <summary>
        /// Sends a separator line, then the optional first line, each as its own debug message with
        /// a newline. Both are dropped if the worker is not busy.
        /// </summary>
        public void NewSection(string firstLine)
        {
            this.SendDebugLine(" - - - - - - - - - - - - - -");
            if (!string.IsNullOrEmpty(firstLine)) this.SendDebugLine(firstLine);
        }

        public void CountersToDebugWindow(int network, int updateEnabled, int onlineUpdate, int usbCopy, int sendLogs)
        {
            // The same check as CanSend, written out inline.
            if (_bw != null && _bw.IsBusy)
            {
                var statusObj = new BwStatusCounter(network, updateEnabled, onlineUpdate, usbCopy, sendLogs);
                this._bw.ReportProgress(-1, statusObj);
            }
        }

        /// <summary>
        /// Builds the same message type as SendCurrentPackages, taking the package list, installed
        /// updates and online flag from the status manager. A null manager or an idle worker sends
        /// nothing.
        /// </summary>
        public void ProcessDownloadInvent(StatusManager statusManager)
        {
            if (statusManager != null)
            {
                if (_bw != null && _bw.IsBusy)
                {
                    var statusObj = new BwStatusCurrentPackages(statusManager.CreatePackageList(),
                        statusManager.InstalledUpdates, statusManager.HasOnlineInvent);
                    this._bw.ReportProgress(-1, statusObj);
                }
            }
        }
    }
}
