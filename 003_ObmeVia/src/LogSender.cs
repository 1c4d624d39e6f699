/*
 * Moves update logs through three folders and uploads them to a web service. Finished logs go from
 * the current log folder to the outbox, outbox logs that may be sent are posted one at a time, and
 * logs that may be archived move on to the sent folder. SendLogs runs these steps in that order
 * and reports an exception in one step as a bug without skipping the next. A shared flag is
 * checked between files, and each log header stores its own send result. Patch logs also upload
 * the patch file after marking it as awaiting approval.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObmeVia
{
    public class LogSender:IWisbaar
    {
        /// <summary>
        /// Set by the constructor and cleared by Vernietig; every folder path is built from
        /// _statusManager.RootOnwijsDirectory, so the instance cannot be used after Vernietig.
        /// </summary>
        private Updater _parentUpdater = null;
        private StatusManager _statusManager = null;
        protected StatusDispatcher _msgSender = null;

        /// <summary>
        /// Does nothing when the patch file cannot be read. The patch is marked as waiting for
        /// approval under the given log id and saved before its text is uploaded, so the stored
        /// file already refers to that log.
        /// </summary>
        private void SendPatchFile(long logID, FlagBase flag)
        {
            string patchFile = AppPars.GetPatchFilePath(_statusManager.RootOnwijsDirectory);
            XmlVersionFile patch = XmlVersionFile.Read(patchFile, true);
            if (patch != null)
            {
                patch.SetWaitForApproval(logID);
                patch.Save();

                string tag = _statusManager.ServiceTag;
                string patchVersionID = patch.VersionID;
                string patchDetails = ReadPatchDetails(patchFile);
                WebQueries.SendPatchFile(tag, patchVersionID, logID, patchDetails, flag);
            }
        }

        private string ReadPatchDetails(string patchFilePad)
        {
            // Any read error yields a fixed text instead of an exception, so the patch upload
            // still goes ahead.
            string details = string.Empty;
            try
            {
                details = File.ReadAllText(patchFilePad);
            }
            catch
            {
                details = "Could not read patch details.";
            }

            return details;
        }

        public LogSender(Updater parent, StatusManager statusManager, StatusDispatcher msgSender)
        {
            _parentUpdater = parent;
            _statusManager = statusManager;
            _msgSender = msgSender;
        }

        public void Vernietig()
        {
            _parentUpdater = null;
            _statusManager = null;
            _msgSender = null;
        }

        public void SendLogs(FlagBase flag)
        {
            // Each phase has its own try, so a failing phase does not block the later ones.
            // Archiving runs last, so it reads headers whose send results the send step has
            // already saved.
            try
            {
                LogsToOutbox(flag);
            }
            catch (Exception error)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.UpdateLogToOutbox, string.Empty, error, 1);
            }

            try
            {
                DoSendLogs(flag);
            }
            catch (Exception error)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.UpdateLogSend, string.Empty, error, 1);
            }

            try
            {
                LogsToArchive(flag);
            }
            catch (Exception error)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.UpdateLogToArchive, string.Empty, error, 1);
            }
        }

        private void LogsToOutbox(FlagBase flag)
        {
            string logCurrentDir = AppPars.IO.GetLogDir(_statusManager.RootOnwijsDirectory, enumLogDirType.LogCurrent);
            if (Directory.Exists(logCurrentDir))
            {
                string[] files = Directory.GetFiles(logCurrentDir);
                string[] filesToArchive = files.Where(x => Lib.IsGelijk(Path.GetExtension(x), ".xml")).ToArray();
                // Index-driven loop, so flag.CanContinue is checked before every file and a cancel
                // stops between files. Headers that cannot be read, or whose task has not ended,
                // stay in place.
                int i = -1;
                while ((flag.CanContinue && i < filesToArchive.Count() - 1))
                {
                    i++;
                    string filePath = Lib.GetItemFromIndex(filesToArchive, i, "");
                    XmlLogHeader header = XmlLogHeader.Read(filePath, _statusManager.RootOnwijsDirectory);
                    if ((header != null))
                    {
                        if ((header.IsEndOfTask))
                        {
                            bool moved = LogIO.LogToOutbox(header);
                            string msg = "Success moving " + Lib.Kootjes(header.HeaderFileName) + " to folder: LogOutbox";
                            if ((moved == false))
                            {
                                msg = "Error moving " + Lib.Kootjes(header.HeaderFileName) + " to folder: LogOutbox   See contents of this file.";
                            }
                            _msgSender.SendDebugLine(msg, true, false);
                        }
                    }
                }
            }
        }
        private void LogsToArchive(FlagBase flag)
        {
            string logOutboxDir = AppPars.IO.GetLogDir(_statusManager.RootOnwijsDirectory, enumLogDirType.LogOutbox);
            // The flag is checked only once here; once the loop starts, every xml file in the
            // outbox is examined.
            if (Directory.Exists(logOutboxDir) && flag.CanContinue)
            {
                string[] files = Directory.GetFiles(logOutboxDir);
                string[] filesToArchive = files.Where(x => Lib.IsGelijk(Path.GetExtension(x), ".xml")).ToArray();
                foreach (string filePath in filesToArchive)
                {
                    XmlLogHeader header = XmlLogHeader.Read(filePath, _statusManager.RootOnwijsDirectory);
                    if ((header != null))
                    {
                        if ((header.CanArchive()))
                        {
                            bool moved = LogIO.LogToArchive(header);
                            string msg = "Success moving " + Lib.Kootjes(header.HeaderFileName) + " to folder: LogSend";
                            if ((moved == false))
                            {
                                msg = "Error moving " + Lib.Kootjes(header.HeaderFileName) + " to folder: LogSend   See contents of this file.";
                            }
                            _msgSender.SendDebugLine(msg, true, false);
                        }
                    }
                }
            }
        }

        private void DoSendLogs(FlagBase flag)
        {
            List<XmlLogHeader> sendList = ReadSendList();
            // OrderBy is stable, so the second sort decides the order: logs go out by
            // DateTaskEnded, and logs with equal end times keep their UpdateTaskKey order.
            XmlLogHeader[] logs = sendList.OrderBy(x => x.UpdateTaskKey).OrderBy(x => x.DateTaskEnded).ToArray();

            _msgSender.SendDebugLine(logs.Count().ToString() + " logs found.", true, false);
            int i = -1;
            while (flag.CanContinue && i < logs.Length - 1)
            {
                i++;
                XmlLogHeader header = Lib.GetItemFromIndex(logs, i, null);

                // Blocks on Utils.WachtTaak, using PauseBetweenSendingLogs and the flag's token,
                // before each send. Only a true result sends this log; otherwise it stays unmarked
                // in the outbox.
                Task<bool> task= Utils.WachtTaak(AppPars.PauseBetweenSendingLogs, flag.Token);
                task.Wait();

                if (task.Result)
                {
                    List<string> infoLines = new List<string>();
                    long sendlogID = WebQueries.SendUpdateLog(header, flag, infoLines, _msgSender);
                    // A returned id above zero counts as success; zero or a negative id marks the
                    // log as failed, and infoLines holds the details for the result text.
                    bool success = (sendlogID > 0);
                    string resultDesc = GetSendResultDesc(success, infoLines, header.LogKey);

                    // Patch upload errors are reported separately so the header below is still
                    // marked and saved.
                    if ((header.UpdateTaskType == enumUpdateTaskType.patch))
                    {
                        try
                        {
                            SendPatchFile(sendlogID, flag);
                        }
                        catch (Exception error)
                        {
                            StatusDispatcher.SendBug(_msgSender, enumBugCode.UpdateLogSend, string.Empty, error, 1);
                        }
                    }

                    header.SetLogSend(success, sendlogID, resultDesc);
                    header.Save();
                    _msgSender.SendDebugLine(resultDesc, true, false);
                }
            }
        }
        private string GetSendResultDesc(bool success, List<string> infoLines, string fileName)
        {
            // Example: success with fileName k and infoLines a and b gives "Success sending log
            // k:a", then a line break and "   b"; with no infoLines the text ends in a period.
            string txt = (success) ? "Success sending log " : "Error sending log ";
            txt += fileName;
            txt += (infoLines.Count == 0) ? "." : ":";

            bool eerste = true;
            foreach (string s in infoLines)
            {
                txt += (eerste) ? string.Empty : System.Environment.NewLine + "   ";
                txt += s;
                eerste = false;
            }
            return txt;
        }

        /// <summary>
        /// Collects outbox headers that read successfully and pass CanSendLog; a missing folder or
        /// no such file gives an empty list.
        /// </summary>
        private List<XmlLogHeader> ReadSendList()
        {
            List<XmlLogHeader> sendList = new List<XmlLogHeader>();
            string logOutboxDir = AppPars.IO.GetLogDir(_statusManager.RootOnwijsDirectory, enumLogDirType.LogOutbox);
            if (Directory.Exists(logOutboxDir))
            {
                string[] files = Directory.GetFiles(logOutboxDir, "*.xml");
                foreach (string file in files)
                {
                    XmlLogHeader header = XmlLogHeader.Read(file, _statusManager.RootOnwijsDirectory);
                    if ((header != null))
                    {
                        if (header.CanSendLog())
                        {
                            sendList.Add(header);
                        }
                    }
                }
            }
            return sendList;
        }
    }
}
