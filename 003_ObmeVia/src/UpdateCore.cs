/*
 * Turns status objects reported by the background work into visible and logged effects. Progress
 * and update text go to both the debug window, through MonitorWindow, and the user window, through
 * UpdateWindowMain. Log lines go to the UpdateLogger held by the core, and bug reports go first to
 * the bug reporter. Each public method does nothing when its core or status argument is null. Most
 * take a withDebugLine flag that also echoes the logged text into the debug window.
 */
using System;
using System.Linq;

namespace ObmeVia
{
    //part of class  UpdateManager created 2020-04-19

    public static class UpdateCore
    {
        // This class is used by code of BackgroundWorker
        // BackgroundWorker is in ceded to another thread: no GUI holder can be accessed directly
        // Call Dispatcher for actions on GUI from the background thread (ProcessStatusChange)

        public static void ProgressBarChange(IUpdateCore core, BwStatusProgressBar status)
        {
            if (core != null && status != null)
            {
                // The same download value drives both progress bars.
                double downloadValue = status.Value;
                MonitorWindow.VullProgressBar(core.DebugWindow, downloadValue);
                UpdateWindowMain.VulDownloadProgress(core.UserWindow, downloadValue);
                // no logfile entry needed: Logformer returns NULL
            }
        }
        public static void PackageUpdateChange(IUpdateCore core, BwStatusPackageUpdateChange status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                // Both windows get the update description, and the user window also gets the count
                // of the next update; the log line is written afterwards through
                // SchrijfLogRegelToLog.
                MonitorWindow.VulUpdateTekst(core.DebugWindow, status.UpdateDesc());
                UpdateWindowMain.VulUpdateTekst(core.UserWindow, status.NextUpdateCount, status.UpdateDesc());

                SchrijfLogRegelToLog(core, status, withDebugLine);
            }
        }
        public static void ShowDebugWindow(IUpdateCore core, BwStatusShowDebugWindow pars)
        {
            if (core != null && pars != null)
            {
                bool doShow = pars.IsVisible;
                core.ShowDebugWindow(doShow);
            }
        }
        public static void ShowUpdateWindow(IUpdateCore core, BwStatusShowUpdateWindow pars)
        {
            if (core != null && pars != null)
            {
                bool doShow = pars.IsVisible;
                XmlLanguageFile langFile = pars.LanguageFile;
                core.ShowUpdateWindow(doShow, langFile);
                // no logfile entry needed: Logformer returns NULL
            }
        }
        /// <summary>
        /// Only the status is checked here; a null core is caught by the overload it calls.
        /// </summary>
        public static void ReportBug(IUpdateCore coreObject, BwStatusBugReport status, bool withDebugLine)
        {
            if (status != null)
            {
                ReportBug(coreObject, withDebugLine, status.Code, status.ProcessType, status.Info, status.Error, status.Weight);
                //logger writing is done in ReportBug
                // no log line generated for user
            }
        }
        /// <summary>
        /// Produces three outputs in a fixed order: the bug reporter, the open log through
        /// UpdateLogger, and optionally a debug line. The debug text matches the detail line
        /// UpdateLogger builds for a bug report.
        /// </summary>
        public static void ReportBug(IUpdateCore core, bool withDebugLine, enumBugCode code, enumMonitorProcess processType, string extraInfo = "", Exception ex = null, int weight = 1)
        {
            if (core != null)
            {
                // FirstChanceException logging is throttled: 
                // if exception are numerous: 
                // sometimes great loads of bugreports are followed by an application crash:
                // therefore logging calls the class BugManager that hold this object
                // the BugManager counts the bug in BugType classes. Each bugtype object (different bugcode) may write a bugcount line.
                BugReportWrapper.ReportBug(core.BugReporter, code, processType, extraInfo, ex, weight);

                UpdateLogger.SchrijfBugReportToLog(core.Logger, code, processType);

                if (withDebugLine)
                {
                    string txt = "Bugreport generated for exception in process [" + processType.ToString() + "], " + AppPars.Enums.GetFullBugCode(code) + " = " + AppPars.Enums.GetBugDesc(code);
                    SchrijfDebugRegel(core, txt);
                }
            }
        }
        public static void SchrijfExceptionToLog(IUpdateCore core, BwStatusException status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                // UpdateLogger writes this only while a log is open, but the debug line is written
                // either way.
                UpdateLogger.SchrijfExceptionToLog(core.Logger, status.LogLine, status.InsufficicientDiskSpace, status.Priority);
                if (withDebugLine)
                {
                    SchrijfDebugRegel(core, status.LogLine);
                }
            }
        }
        /// <summary>
        /// Only ReportFailClosingMenu and PrepareExit lead to a call; other actions fall through
        /// with no effect. core may be null here, and SimplePrepareExit checks it.
        /// </summary>
        public static void ProcessSimpleAction(IUpdateCore core, BwStatusSimpleAction pars)
        {
            if (pars == null)
            {
                return;
            }

            if (pars.SimpleAction == enumBwSimpleAction.ReportFailClosingMenu)
            {
                SimpleReportFailClosingMenu(pars.ProcessType);
            }
            else if (pars.SimpleAction == enumBwSimpleAction.PrepareExit)
            {
                SimplePrepareExit(core);
            }

            // no action for: UfficientDiskSpace
        }
        private static void SimpleReportFailClosingMenu(enumMonitorProcess processType)
        {
        }
        public static void SimplePrepareExit(IUpdateCore core)
        {
            if (core != null)
            {
                core.ShowExitWindow();
            }
        }
        /// <summary>
        /// An empty log line from the status suppresses both the log entry and the debug line. For
        /// a start status the route and mode are appended after a newline. Example: text T in
        /// manual mode becomes T, a newline, then "Route = " plus the route string and ",   Mode =
        /// manual". Because the status is not a milestone, UpdateLogger keeps this as one entry and
        /// indents the second line.
        /// </summary>
        public static void SchrijfLogRegelToLog(IUpdateCore core, BwStatusPackageUpdateChange status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                string logRegel = status.LogRegel(); // = Logformer.PackageUpdateChange
                if (!string.IsNullOrEmpty(logRegel))
                {
                    //if log start: set route as well
                    if (status.Status == enumUpdateTaskStatus.start)
                    {
                        logRegel = logRegel + Environment.NewLine + "Route = " + AppPars.Txt.GetRouteString(status.Route);
                        logRegel = logRegel + ",   Mode = " + (core.IsManual ? "manual" : "automatic");
                    }
                    UpdateLogger.SchrijfLogRegelToLog(core.Logger, status.Update, status.Taak, status.Route, status.Status, logRegel, enumLogRegelPriority.Normal, core.IsManual);
                    if (withDebugLine)
                    {
                        SchrijfDebugRegel(core, logRegel);
                    }
                }
            }
        }
        /// <summary>
        /// Milestone lines keep the priority carried by the status. UpdateLogger splits them into
        /// one detail line per text line.
        /// </summary>
        public static void SchrijfLogRegelToLog(IUpdateCore core, BwStatusMileStoneLogRegel status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                UpdateLogger.SchrijfLogRegelToLog(core.Logger, status.Update, status.TaskType, status.Route, enumUpdateTaskStatus.milestone, status.LogRegel, status.Priority, core.IsManual);
                if (withDebugLine)
                {
                    SchrijfDebugRegel(core, status.LogRegel);
                }
            }
        }
        public static void SchrijfLogRegelToLog(IUpdateCore core, BwStatusMileStoneInstall status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                // Priority comes from the action result and the route from the update itself. The
                // download and USB-copy overloads below work the same way, differing only in task
                // type.
                enumLogRegelPriority priority = AppPars.Enums.GetLogRegelPriority(status.ActieResultaat);
                UpdateLogger.SchrijfLogRegelToLog(core.Logger, status.Update, enumUpdateTaskType.install, status.Update.Route, enumUpdateTaskStatus.milestone, status.LogRegel, priority, core.IsManual);
                if (withDebugLine)
                {
                    SchrijfDebugRegel(core, status.LogRegel);
                }
            }
        }
        public static void SchrijfLogRegelToLog(IUpdateCore core, BwStatusMileStoneDowload status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                enumLogRegelPriority priority = AppPars.Enums.GetLogRegelPriority(status.ActieResultaat);
                UpdateLogger.SchrijfLogRegelToLog(core.Logger, status.Update, enumUpdateTaskType.download, status.Update.Route, enumUpdateTaskStatus.milestone, status.LogRegel, priority, core.IsManual);
                if (withDebugLine)
                {
                    SchrijfDebugRegel(core, status.LogRegel);
                }
            }
        }
        public static void SchrijfLogRegelToLog(IUpdateCore core, BwStatusMileStoneSnapshot status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                // Four compare results count as failure and are logged as Error; any other result
                // is Normal. Snapshots are logged with route none and keyed by UpdateKey.
                enumSnapShotCompareResult[] failArray = { enumSnapShotCompareResult.ExpectedDirectoryNotFound,
                                                      enumSnapShotCompareResult.ExpectedFileNotFound,
                                                      enumSnapShotCompareResult.ExpectedXmlFileCorrupt,enumSnapShotCompareResult.UnexpectedXmlFileCorrupt };
                bool isFail = failArray.Contains(status.CompareResult);
                enumLogRegelPriority priority = isFail ? enumLogRegelPriority.Error : enumLogRegelPriority.Normal;
                UpdateLogger.SchrijfLogRegelToLog(core.Logger, status.UpdateKey, enumUpdateTaskType.snapshot, enumUpdateRoute.none, enumUpdateTaskStatus.milestone, status.LogRegel, priority, core.IsManual);
                if (withDebugLine)
                {
                    SchrijfDebugRegel(core, status.LogRegel);
                }
            }
        }
        public static void SchrijfLogRegelToLog(IUpdateCore core, BwStatusMileStoneUSBcopy status, bool withDebugLine)
        {
            if (core != null && status != null)
            {
                enumLogRegelPriority priority = AppPars.Enums.GetLogRegelPriority(status.ActieResultaat);
                UpdateLogger.SchrijfLogRegelToLog(core.Logger, status.Update, enumUpdateTaskType.usbcopy, status.Update.Route, enumUpdateTaskStatus.milestone, status.LogRegel, priority, core.IsManual);
                if (withDebugLine)
                {
                    SchrijfDebugRegel(core, status.LogRegel);
                }
            }
        }
        /// <summary>
        /// Uses the isManual argument instead of core.IsManual, and writes no debug line.
        /// </summary>
        public static void SchrijfVersionFileInfoToLog(IUpdateCore core, BwStatusVersionFile status, bool isManual)
        {
            if (core != null && status != null)
            {
                UpdateLogger.SchrijfVersionFileInfoToLog(core.Logger, status, isManual);
                //no logregel needed
            }
        }
        public static void SchrijfDebugRegel(IUpdateCore core, BwStatusDebugRegel status)
        {
            if (status != null)
            {
                SchrijfDebugRegel(core, status.LogRegel);
            }
        }
        /// <summary>
        /// Every debug echo in this class goes through here to MonitorWindow, which forces the
        /// newline ending.
        /// </summary>
        private static void SchrijfDebugRegel(IUpdateCore core, string logRegel)
        {
            if (core != null)
            {
                MonitorWindow.SchrijfDebugRegel(core.DebugWindow, logRegel);
            }
        }
        public static void VulCounterLijst(IUpdateCore core, BwStatusCounter status)
        {
            if (core != null && status != null)
            {
                MonitorWindow.VulCounterLijst(core.DebugWindow, status.GetText());
            }
        }
        /// <summary>
        /// The installed-updates text is built from the status before it is handed to the debug
        /// window.
        /// </summary>
        public static void VulPackagesInfo(IUpdateCore core, BwStatusCurrentPackages pars)
        {
            if (core != null && pars != null)
            {
                MonitorWindow.VulPackagesInfo(core.DebugWindow, pars.Packages, pars.InstalledUpdatesString(), pars.ContainsOnlineInfo);
            }
        }
        /// <summary>
        /// Updates only the debug window, unlike PackageUpdateChange, which also updates the user
        /// window and writes the log.
        /// </summary>
        public static void VulUpdateTekst(IUpdateCore core, BwStatusPackageUpdateChange status) 
        {
            //voor debug-window
            if (core != null && status != null)
            {
                MonitorWindow.VulUpdateTekst(core.DebugWindow, status.UpdateDesc());
            }
        }

    }// class
}// ns
