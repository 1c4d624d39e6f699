/*
 * Moves a task's log files through three folders. LogToOutbox takes the header and detail file of
 * a finished log out of LogCurrent into LogOutbox, first giving the name a numeric suffix that no
 * file in LogOutbox or LogSend already uses. LogToArchive then folds the detail text into the
 * header and moves the header on from LogOutbox to LogSend. Each step records its outcome on the
 * header through its Set... methods and a final Save. The private Do... helpers return an empty
 * string on success or an error text, and catch the file exceptions they meet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObmeVia
{
    // class LogIO created 2021-02-21

    /// <summary>
    /// Contains methods for logfile movement: 
    /// LogFiles are crafted in process LogCurrent, where they are composed. 
    /// At the end of a task, they are archived in LogOutbox which is then ready for OnwijsCsi, and moved to LogSend
    /// This is handled in LogIO
    /// From time to time, duplicate LogFileID's may occur when they are created: 
    /// LogIO makes sure those are unique with a suffix in the LogFileID's file names.
    /// </summary>
    public static class LogIO
    {
        /// <summary>
        /// Merging runs first so the header that arrives in LogSend already carries the detail
        /// text. The move is tried whatever the merge returned. The header is saved afterwards so
        /// the state recorded by the move is written as well. Returns only whether the header could
        /// be saved into LogSend; a null header gives false.
        /// </summary>
        public static bool LogToArchive(XmlLogHeader header)
        {
            bool resultValue = false;
            if (header != null)
            {
                MergeDetails(header);
                resultValue = MoveHeaderToNextFolder(header, enumLogDirType.LogOutbox, enumLogDirType.LogSend);
                header.Save();
            }
            return resultValue;
        }
        public static bool MergeDetails(XmlLogHeader header)
        {
            bool resultSucces = false;
            if (header != null)
            {
                // The detail file is looked for in LogOutbox, where LogToOutbox put it.
                string detailPad = header.GetDetailPad(enumLogDirType.LogOutbox);
                // When the header's own file path is still its LogCurrent path, nothing is merged
                // and the method returns false, though the header is still saved below.
                if (Lib.IsGelijk(header.FilePath, header.GetHeaderPad(enumLogDirType.LogCurrent)))
                {
                    // don't merge because both files are the same: this situation will happen only very rarely
                }
                else
                {
                    // Nothing is merged unless ForceEndOfTask returns true; the text is handed
                    // over as the reason for closing a task that had not ended.
                    if (header.ForceEndOfTask("Unexpected close, in the merge process."))
                    {
                        // A header that already holds details only has its outbox detail file
                        // deleted, without reporting, and the method then returns false.
                        if (header.HasDetails())
                        {
                            // so no need to read, but delete detail from outbox: this situation will not happen in normal situations
                            DeleteDetailFileFromOutbox(header, detailPad, doReport: false);
                        }
                        else
                        {
                            // A missing detail file is recorded on the header as an error, with
                            // null detail text.
                            if (!File.Exists(detailPad))
                            {
                                string err1 = "Detail file not found: " + detailPad;
                                header.MergeDetails(null, err1);
                            }
                            else
                            {
                                string err2;
                                string detail = ReadDetails(detailPad, out err2);
                                header.MergeDetails(detail, err2);
                                // Success needs both an empty read error and a successful delete,
                                // so after a read failure the detail file stays in LogOutbox.
                                resultSucces = err2 == string.Empty;
                                resultSucces = resultSucces && DeleteDetailFileFromOutbox(header, detailPad, doReport: false);
                            }
                        }
                    }
                }
                header.Save();
            }
            return resultSucces;
        }
        /// <summary>
        /// Returns the whole file text on success. When the path is empty, the file is missing or
        /// reading throws, it returns an empty string with errLine filled; errLine is empty only on
        /// success.
        /// </summary>
        private static string ReadDetails(string detailPad, out string errLine)
        {
            string result = string.Empty;
            errLine = string.Empty;
            if (string.IsNullOrEmpty(detailPad))
            {
                errLine = "No path for reading details.";
            }
            else if (!File.Exists(detailPad))
            {
                errLine = "Detail file does not exist: " + detailPad;
            }
            else
            {
                try
                {
                    result = File.ReadAllText(detailPad);
                }
                catch (Exception ex)
                {
                    result = string.Empty;
                    errLine = ex.Message;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns true when the delete helper gave an empty message. With doReport the message,
        /// empty or not, is also recorded on the header; both callers here pass false.
        /// </summary>
        private static bool DeleteDetailFileFromOutbox(XmlLogHeader header, string detailPad, bool doReport)
        {
            string message = DoDeleteDetailFileFromOutbox(detailPad);
            if (doReport)
            {
                header.SetDetailFileRemoved(message);
            }
            return string.IsNullOrEmpty(message);
        }
        /// <summary>
        /// Returns an empty string after a successful delete; otherwise it returns a message naming
        /// the reason, and a file that is already gone also counts as a failure.
        /// </summary>
        private static string DoDeleteDetailFileFromOutbox(string detailPad)
        {
            string result = string.Empty;
            if (string.IsNullOrEmpty(detailPad))
            {
                result = "No path for detail file.";
            }
            else if (!File.Exists(detailPad))
            {
                result = "Detail file does not exist: " + detailPad;
            }
            else
            {
                try
                {
                    File.Delete(detailPad);
                    result = string.Empty;
                }
                catch (Exception ex)
                {
                    result = "Unexpected error deleting detail file from LogOutbox: " + ex.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// The suffix is set on the header before any outbox path is asked for, and the detail file
        /// moves before the header. A failed step skips the steps after it. The header is saved
        /// whatever happened, and true comes back only when all three steps worked.
        /// </summary>
        public static bool LogToOutbox(XmlLogHeader header)
        {
            bool resultSuccess = false;
            if (header == null)
            {
                return resultSuccess;
            }
            if (!SetSuffix(header))
            {
                // safety net: can't be for normal! Log has not moved to LogOutbox yet
            }
            else if (MoveDetailsToOutbox(header))
            {
                if (MoveHeaderToNextFolder(header, enumLogDirType.LogCurrent, enumLogDirType.LogOutbox))
                {
                    resultSuccess = true;
                }
            }
            header.Save();
            return resultSuccess;
        }

        /// <summary>
        /// Stores the chosen suffix on the header even when it is -1. Then false stops LogToOutbox
        /// before anything moves.
        /// </summary>
        private static bool SetSuffix(XmlLogHeader header)
        {
            // the suffix was not set before
            int suffix = GetSuffix(header);
            header.SetSuffix(suffix);

            return suffix != -1;
        }

        /// <summary>
        /// The header is first written into the target folder and only then deleted from the source
        /// folder, so a failed save leaves the source file in place. The return value reflects only
        /// the save; a failed delete shows up only in the error text passed to
        /// SetHeaderMovedToFolder.
        /// </summary>
        private static bool MoveHeaderToNextFolder(XmlLogHeader header, enumLogDirType fromDir, enumLogDirType toDir)
        {
            // Log moves from current to outbox: saves current as outbox-file and deletes current
            string errLine = string.Empty;
            bool resultSucces = header.SaveTo(toDir);
            if (!resultSucces)
            {
                errLine = "Unknown error while saving header to " + AppPars.IO.GetLogSubDirName(toDir) + ".";
            }
            else
            {
                string pad = header.GetHeaderPad(fromDir);
                errLine = DoDelete(pad);
            }
            header.SetHeaderMovedToFolder(toDir, errLine);
            return resultSucces;
        }
        /// <summary>
        /// Returns an empty string on success, or a message for an empty path, a missing file or an
        /// exception from File.Delete.
        /// </summary>
        private static string DoDelete(string trgFile)
        {
            string errLine = string.Empty;
            if (string.IsNullOrEmpty(trgFile))
            {
                errLine = "File to delete unknown";
            }
            else if (!File.Exists(trgFile))
            {
                errLine = "File does not exist: " + Lib.Kootjes(trgFile);
            }
            else
            {
                try
                {
                    File.Delete(trgFile);
                }
                catch (Exception ex)
                {
                    errLine = ex.Message;
                }
            }
            return errLine;
        }

        /// <summary>
        /// Moves the detail file from LogCurrent to LogOutbox, records the outcome on the header
        /// and returns true only for an empty error.
        /// </summary>
        private static bool MoveDetailsToOutbox(XmlLogHeader header)
        {
            string srcDetailPad = header.GetDetailPad(enumLogDirType.LogCurrent);
            string trgDetailPad = header.GetDetailPad(enumLogDirType.LogOutbox);
            string errLine = DoMoveDetailToOutbox(srcDetailPad, trgDetailPad);
            header.SetDetailsMovedToOutbox(errLine);
            return string.IsNullOrEmpty(errLine);
        }
        /// <summary>
        /// The checks run in this order and the first that fails names the error. An existing
        /// target is never overwritten, so a name clash leaves the source in LogCurrent.
        /// </summary>
        private static string DoMoveDetailToOutbox(string src, string trg)
        {
            string errLine = string.Empty;
            if (string.IsNullOrEmpty(src))
            {
                errLine = "No source path.";
            }
            else if (string.IsNullOrEmpty(trg))
            {
                errLine = "No target path.";
            }
            else if (!File.Exists(src))
            {
                errLine = "Source not found: " + Lib.Kootjes(src);
            }
            else if (File.Exists(trg))
            {
                errLine = "Target already exists: " + Lib.Kootjes(trg);
            }
            else
            {
                // The target's directory is prepared before the move is tried.
                Lib.IO.CreateFileDir(trg);

                //move file
                try
                {
                    File.Move(src, trg);
                }
                catch (Exception ex)
                {
                    errLine = "Error: " + ex.Message;
                }
            }
            return errLine;
        }
        /// <summary>
        /// Searches both LogOutbox and LogSend, so the suffix is unique across the two folders; a
        /// null header gives -1.
        /// </summary>
        private static int GetSuffix(XmlLogHeader header)
        {
            // This suffix mechanism is as failsafe as possible
            int value = -1;
            if (header != null)
            {
                string headerFileName = header.HeaderFileName;
                string[] dirPaths = new string[2];
                dirPaths[0] = AppPars.IO.GetLogDir(header.RootOnwijsDir, enumLogDirType.LogOutbox);
                dirPaths[1] = AppPars.IO.GetLogDir(header.RootOnwijsDir, enumLogDirType.LogSend);
                value = GetSuffixFromIO(dirPaths, headerFileName);
            }
            return value;
        }

        /// <summary>
        /// Tries suffixes from 0 upward and takes the first one where the file name without
        /// extension plus the number is absent from the list. Example: header file ABC.xml with
        /// ABC0 and ABC1 present gives a list of two and a limit of 3; the loop tests ABC0 and
        /// ABC1, then returns 2.
        /// </summary>
        private static int GetSuffixFromIO(string[] dirPaths, string fileName)
        {
            int value = -1;
            if (!string.IsNullOrEmpty(fileName))
            {
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                if (dirPaths != null)
                {
                    List<string> stringList = GetSuffixZoekLijst(dirPaths);
                    // the suffix is originnaly a letter, but numbers are more convenient for tracing
                    int suffix = -1;
                    // The limit of the list size plus one bounds the loop. If no free suffix turns
                    // up within it, value stays -1 until the Math.Max below.
                    int safetyNet = stringList.Count() + 1;
                    while (value == -1 && suffix < safetyNet)
                    {
                        suffix++;
                        string fileID = fileNameWithoutExtension + suffix.ToString();
                        if (!Lib.LijstBevatString(stringList, fileID))
                        {
                            value = suffix;
                        }
                    }
                }
                // Raises -1 to 0, so a non-empty file name never yields a negative suffix. Only an
                // empty file name, which skips this line, gives -1.
                value = Math.Max(0, value);
            }
            return value;
        }
        /// <summary>
        /// Builds the list of file names without extension from every non-empty path that exists as
        /// a directory, skipping names already present; folders that don't exist add nothing.
        /// </summary>
        private static List<string> GetSuffixZoekLijst(IEnumerable<string> paden)
        {
            List<string> resultList = new List<string>();
            foreach (string path in paden)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (Directory.Exists(path))
                    {
                        IEnumerable<string> fileList = Directory.GetFiles(path).Select(x => Path.GetFileNameWithoutExtension(x)).Distinct();
                        foreach (string item in fileList)
                        {
                            if (!Lib.LijstBevatString(resultList, item))
                            {
                                resultList.Add(item);
                            }
                        }
                    }
                }
            }
            return resultList;
        }



    }// class
}// ns
