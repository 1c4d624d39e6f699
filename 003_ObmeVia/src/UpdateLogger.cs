/*
 * Keeps at most one open task log: an XmlLogHeader for its summary and a detail text file in
 * LogCurrent. Both are replaced when a line arrives for another update or task, or after the
 * current task has ended. WriteLogLine and SchrijfVersionFileInfoToLog use IsLogWissel to decide
 * whether to close the current log with VerlaatLog and open another with OpenLog. They then append
 * detail lines and update the header's counts and end state. Bug-report and exception writes only
 * add to a log that is already open and never open one.
 */
using System;
using System.IO;

namespace ObmeVia
{
    // class UpdateLogger created 2021-02-21
    public class UpdateLogger : IWisbaar
    {
        // logger used for PackageUpdate logging

        private IUpdateCore _manager;
        /// <summary>
        /// Header of the open log. It is null before the first log and after a log is left, which
        /// makes the next write open a new one.
        /// </summary>
        private XmlLogHeader _headerLog;
        /// <summary>
        /// Full path of the current detail file, kept so the directory is prepared only when the
        /// path changes; emptied when a log is left.
        /// </summary>
        private string _detailLog;

        #region private LoggerArchiver
        /// <summary>
        /// Counts the priority first, then acts on the status. Start, and any status not listed,
        /// only saves. Cancelled, error and completed mark the task's end on the header and leave
        /// the log; completed also records the IxnoDex version description, which is empty when no
        /// manager is set.
        /// </summary>
        private void UpdateHeader(bool isWissel, enumUpdateTaskStatus status, enumLogRegelPriority priority, bool isManual)
        {
            //only for most recent log
            if (_headerLog != null)
            {
                _headerLog.CountPriority(priority, false);
                if (status == enumUpdateTaskStatus.start)
                {
                    // save, cause it may be emergency exit with nog more chance for a save
                    _headerLog.Save();
                }
                else if (status == enumUpdateTaskStatus.cancelled)
                {
                    _headerLog.SetTaskCancel();
                    LeaveCurrentLog(isManual);
                }
                else if (status == enumUpdateTaskStatus.error)
                {
                    _headerLog.SetTaskError();
                    LeaveCurrentLog(isManual);
                }
                else if (status == enumUpdateTaskStatus.completed)
                {
                    string versionDesc = string.Empty;
                    if (_manager != null)
                    {
                        string exePath = _manager.IxnoDexExePad;
                        versionDesc = Utils.GetIxnoDexVersionDesc(exePath);
                    }
                    _headerLog.SetTaskCompleted(versionDesc);
                    LeaveCurrentLog(isManual);
                }
                else
                {
                    _headerLog.Save();
                }
            }
        }
        /// <summary>
        /// After saving and showing the log as closed in the debug window, clears both fields. The
        /// next WriteLogLine then sees a null header and opens a new log.
        /// </summary>
        private void LeaveCurrentLog(bool isManual)
        {
            if (_headerLog != null)
            {
                _headerLog.ProcessMode(isManual);
                _headerLog.Save();
                //Graphics
                if (_manager != null)
                {
                    MonitorWindow.VulLogStatus(_manager.DebugWindow, _headerLog.LogKey, false);
                }
            }
            _headerLog = null;
            _detailLog = String.Empty;
        }
        /// <summary>
        /// Decides whether a new log must be opened. It returns false for a null update key. It
        /// returns true when no log is open, when the open log has ended, or when that log does not
        /// match the update key and task type. Otherwise it returns false.
        /// </summary>
        private bool IsLogWissel(XmlLogHeader curHeader, IPackageUpdateKey updateInfo, enumUpdateTaskType taak, enumUpdateTaskStatus status)
        {
            bool result = false;
            if (updateInfo == null)
            {
                // never for logging: only for preparation of logging
                return result;
            }
            if (curHeader == null)
            {
                // New in class openLog
                result = true;
            }
            else if (curHeader.IsEndOfTask)
            {
                //all is closed: so open new logfile
                result = true;
            }
            else if (!curHeader.Matches(updateInfo, taak))
            {
                // no wisser in test for another version, if tested causes eternal log switching
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// XmlLogHeader.Create can return a header whose task has already ended. That log is first
        /// moved to LogOutbox with LogIO.LogToOutbox, and Create is called once more. A null result
        /// is returned as is; later writes then get an empty detail path and write nothing.
        /// </summary>
        private XmlLogHeader OpenLog(IPackageUpdateKey updateInfo, enumUpdateTaskType taakType, enumUpdateRoute route, bool isManual)
        {
            XmlLogHeader log = XmlLogHeader.Create(updateInfo, taakType, route, RootOnwijsDir, ServiceTag);
            //create Logger: automatically set in FilePath
            if (log != null && log.IsEndOfTask)
            {
                // this is the place to test and move the log to outbox: we're arrived in an old log
                LogIO.LogToOutbox(log);
                // try again
                log = XmlLogHeader.Create(updateInfo, taakType, route, RootOnwijsDir, ServiceTag);
            }

            if (log != null)
            {
                log.SetLogStarted(isManual);
                // The start version is filled only when the header has none yet and a manager is
                // set.
                if (string.IsNullOrEmpty(log.StartMenuVersion) && _manager != null)
                {
                    string exePath = _manager.IxnoDexExePad;
                    log.StartMenuVersion = Utils.GetIxnoDexVersionDesc(exePath);
                }
                Lib.IO.CreateFileDir(log.FilePath);
                //Graphics
                if (_manager != null)
                {
                    MonitorWindow.VulLogStatus(_manager.DebugWindow, log.LogKey, true);
                }
            }
            return log;
        }
        /// <summary>
        /// A log that has ended is simply left. A running one first records that it was left
        /// because another task started.
        /// </summary>
        private void VerlaatLog(XmlLogHeader curLog, bool isManual)
        {
            if (curLog == null)
            {
                // when starting: no header log yet
            }
            else if (curLog.IsEndOfTask)
            {
                // last close is already in header file
                LeaveCurrentLog(isManual);
            }
            else
            {
                //process meeds to exited for external reasons
                curLog.SetLogLeft("Leave log because of starting another task.");
                LeaveCurrentLog(isManual);
            }
        }
        #endregion private LoggerArchiver
        #region public properties Logger
        /// <summary>
        /// Keeps the manager that supplies the root directory, service tag, IxnoDex path and debug
        /// window.
        /// </summary>
        public UpdateLogger(IUpdateCore manager)
        {
            // irder multiple instances are possible
            _manager = manager;
        }
        /// <summary>
        /// After this, RootOnwijsDir and ServiceTag return empty strings and no debug window
        /// updates are made.
        /// </summary>
        public void Vernietig()
        {
            // GUI Holder: don't let it dangle
            _manager = null;
        }
        public string RootOnwijsDir
        {
            get
            {
                return _manager != null ? _manager.RootOnwijsDirectory : string.Empty;
            }
        }
        public string DirLogCurrent
        {
            get
            {
                return AppPars.IO.GetLogDir(RootOnwijsDir, enumLogDirType.LogCurrent);
            }
        }
        public string ServiceTag
        {
            get
            {
                return _manager != null ? _manager.ServiceTag : string.Empty;
            }
        }
        /// <summary>
        /// True only while a header exists and its task has not ended; bug reports and exceptions
        /// are written only then.
        /// </summary>
        public bool IsOpenToDetails
        {
            get
            {
                return (_headerLog != null) && (!_headerLog.IsEndOfTask);
            }
        }
        #endregion public properties Logger
        #region Logger requests
        /// <summary>
        /// Works in this order: switch logs if needed, work out the detail path, append the line,
        /// then update the header. A null update key makes the whole call do nothing.
        /// </summary>
        public void WriteLogLine(IPackageUpdateKey updateInfo, enumUpdateTaskType taak, enumUpdateRoute updateRoute,
                                            enumUpdateTaskStatus status, string logRegel, enumLogRegelPriority priority, bool isManual)
        {
            if (updateInfo != null)
            {
                bool isLogWissel = IsLogWissel(_headerLog, updateInfo, taak, status);
                if (isLogWissel)
                {
                    VerlaatLog(_headerLog, isManual);
                    _headerLog = OpenLog(updateInfo, taak, updateRoute, isManual);
                }

                //DetaiLog
                _detailLog = CreateDetailLogPad(_headerLog, _detailLog);
                WriteDetail(_detailLog, logRegel, priority);

                // A normal-priority milestone in an already open log goes only to the detail file,
                // and the header is neither counted nor saved. A Warning milestone, a freshly
                // opened log or any other status goes through UpdateHeader.
                if ((status == enumUpdateTaskStatus.milestone) && (!isLogWissel) && (priority == enumLogRegelPriority.Normal))
                {
                    //don't save 
                }
                else
                {
                    UpdateHeader(isLogWissel, status, priority, isManual);
                }
            }
        }
        /// <summary>
        /// Counts a warning on the header and adds the bug-report line to the detail file.
        /// </summary>
        public void WriteBugReportSend(enumBugCode bugCode, enumMonitorProcess processType)
        {
            if (IsOpenToDetails)
            {
                // there is an open log
                _headerLog.CountPriority(enumLogRegelPriority.Warning, true);

                _detailLog = CreateDetailLogPad(_headerLog, _detailLog);
                string logRegel = "Bugreport generated for exception in process [" + processType.ToString() + "], " + AppPars.Enums.GetFullBugCode(bugCode) + " = " + AppPars.Enums.GetBugDesc(bugCode);
                WriteDetail(_detailLog, logRegel, enumLogRegelPriority.Warning);
            }
        }
        public void WriteException(string msg, bool insufficientDiskSpace, enumLogRegelPriority priority)
        {
            if (IsOpenToDetails)
            {
                _headerLog.SetException(msg, priority, insufficientDiskSpace, true);
                _detailLog = CreateDetailLogPad(_headerLog, _detailLog);
                WriteDetail(_detailLog, msg, priority);
            }
        }
        /// <summary>
        /// The detail file always lives in LogCurrent under the header's DetailFileName. Its
        /// directory is prepared only when the path differs from the previous one; no header gives
        /// an empty path.
        /// </summary>
        private string CreateDetailLogPad(XmlLogHeader curHeader, string curPad)
        {
            string pad = string.Empty;
            if (curHeader != null)
            {
                pad = Path.Combine(DirLogCurrent, curHeader.DetailFileName);
                if (!Lib.IsGelijk(curPad, pad))
                {
                    //check maken map
                    Lib.IO.CreateFileDir(pad);
                }
            }
            return pad;
        }
        /// <summary>
        /// Appends one formatted line, and File.AppendText creates the file when it is missing. Any
        /// exception is swallowed so logging never stops the caller. An empty path or empty text
        /// writes nothing.
        /// </summary>
        private static void WriteDetail(string pad, string regel, enumLogRegelPriority priority)
        {
            if (!String.IsNullOrEmpty(pad))
            {
                char mark = AppPars.Txt.GetLogRegelMark(priority);
                string nieuweTekst = DoCreateLogRegel(regel, mark);
                if (!String.IsNullOrEmpty(pad) && !String.IsNullOrEmpty(nieuweTekst))
                {
                    try
                    {
                        using (StreamWriter writer = File.AppendText(pad))
                        {
                            writer.WriteLine(nieuweTekst);
                        }
                    }
                    catch
                    {
                        // no dispatcher or errorHandling here 
                        //disk vol (zou moeten blijven)
                        //toegang geweigerd (zou moeten blijven)
                    }
                }
            }
        }
        /// <summary>
        /// Prefixes the date and the mark, with two spaces on each side of the mark, and indents
        /// every further line by five spaces after the date. Example: text a, newline, b, newline
        /// with mark m first loses the trailing newline. It then becomes D, two spaces, m, two
        /// spaces, a, then a newline and D, five spaces, b, where D is the date text.
        /// </summary>
        private static string DoCreateLogRegel(string regel, char mark)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(regel))
            {
                result = Lib.StripEnd(regel, Environment.NewLine);
                //double tab's for easy filtering
                string tabs = "  X  ";
                string spsps = "     "; // 5 spaties
                tabs = tabs.Replace('X', mark);
                string datum = Lib.GetDateTimeString();
                result = datum + tabs + result;
                result = result.Replace(Environment.NewLine, Environment.NewLine + datum + spsps);
            }
            return result;
        }
        /// <summary>
        /// Records version-file details on the header. A new log is opened the same way a milestone
        /// line would open one, but no detail line is written.
        /// </summary>
        public void SchrijfVersionFileInfoToLog(BwStatusVersionFile statusInfo, bool isManual)
        {
            if (statusInfo != null && statusInfo.UpdateInfo != null)
            {
                enumUpdateTaskStatus updateStatus = enumUpdateTaskStatus.milestone;
                IPackageUpdateKey updateInfo = statusInfo.UpdateInfo;
                enumUpdateTaskType updateTaskType = statusInfo.UpdateTaskType;
                enumUpdateRoute updateRoute = statusInfo.UpdateRoute;
                bool isLogWissel = IsLogWissel(_headerLog, updateInfo, updateTaskType, updateStatus);

                if (isLogWissel)
                {
                    VerlaatLog(_headerLog, isManual);
                    _headerLog = OpenLog(updateInfo, updateTaskType, updateRoute, isManual);
                }
                if (_headerLog != null)
                {
                    _headerLog.SetVersionFileInfo(statusInfo.VersionID, statusInfo.IsPatch, statusInfo.TargetVersion, statusInfo.DownloadSize, true);
                }
            }
        }

        // statics for easy use
        public static void SchrijfLogRegelToLog(UpdateLogger logger, IPackageUpdateKey updateInfo, enumUpdateTaskType taak, enumUpdateRoute updateRoute,
                                                enumUpdateTaskStatus status, string logRegel, enumLogRegelPriority priority, bool isManual)
        {
            // Milestone text is split on newlines and each piece goes through WriteLogLine as its
            // own detail line. Other statuses are written in one call, where DoCreateLogRegel
            // indents any further lines.
            if (logger != null)
            {
                // prevents multiple lines per logregel
                if (status == enumUpdateTaskStatus.milestone)
                {
                    //single logregels
                    string[] regels = logRegel.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (string regel in regels)
                    {
                        logger.WriteLogLine(updateInfo, taak, updateRoute, status, regel, priority, isManual);
                    }
                }
                else
                {
                    logger.WriteLogLine(updateInfo, taak, updateRoute, status, logRegel, priority, isManual);
                }
            }
        }
        /// <summary>
        /// These wrappers accept a null logger and then do nothing.
        /// </summary>
        public static void SchrijfExceptionToLog(UpdateLogger logger, string msg, bool insufficientDiskSpace, enumLogRegelPriority priority)
        {
            if (logger != null)
            {
                logger.WriteException(msg, insufficientDiskSpace, priority);
            }
        }
        public static void SchrijfVersionFileInfoToLog(UpdateLogger logger, BwStatusVersionFile status, bool isManual)
        {
            if (logger != null)
            {
                logger.SchrijfVersionFileInfoToLog(status, isManual);
            }
        }
        public static void SchrijfBugReportToLog(UpdateLogger logger, enumBugCode bugCode, enumMonitorProcess processType)
        {
            if (logger != null)
            {
                logger.WriteBugReportSend(bugCode, processType);
            }
        }
        #endregion Logger requests
    }// class
}// ns
