/*
 * Downloads package updates and patches over HTTP(S) into each update's download directory,
 * steered by a version file that lists the files and records which are done. DownloadMain takes a
 * pending patch first, then each package's updates. Each update goes through a gate (disk space,
 * version ID, download count), then repeated download rounds over the version file's lists. Each
 * file passes through DownloadFile, which may fetch an encrypted copy and decrypt it, and then
 * WebClientDownload. WebClientDownload races the transfer against watchers of the FlagToken and of
 * internet connectivity, so a stop request or a lost connection ends a transfer early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xaml;

namespace ObmeVia
{
    public class HTTPShandler : IWisbaar
    {
        private StatusDispatcher _msgSender;
        private Updater _parent;

        #region Web client download
        /// <summary>
        /// Blocks the calling thread until the download finishes or a watcher stops it. It returns
        /// true only when the download task finishes first and reports success. A stop request or a
        /// lost connection makes a watcher finish first, so the result stays false. A failed
        /// transfer faults the download task, and reading Result then throws an AggregateException.
        /// That is why callers catch AggregateException and log its inner messages.
        /// </summary>
        public bool WebClientDownload(string url, string targetPath, FlagBase flag)
        {
            bool result = false;
            using (var cts = new CancellationTokenSource())
            {
                // start three tasks
                var taskDownload = DoDownloadTaskAsync(flag.Credentials, url, targetPath, cts.Token);
                var taskWatchFlag = WatchFlagAsync(flag, cts.Token);
                var taskWatchInternet = WatchInternetAsync(flag, cts.Token);

                // await one of the tasks
                var tasks = new Task<bool>[] { taskDownload, taskWatchFlag, taskWatchInternet };
                // WaitAny returns the array index of the first finished task, so index 0 means the
                // download itself ended.
                int indexCompleted = Task.WaitAny(tasks);
                if (indexCompleted == 0)
                {
                    result = taskDownload.Result;
                }

                // terminate the other tasks
                cts.Cancel();
            }

            return result;
        }

        /// <summary>
        /// Checks connectivity every 15 seconds (20000 - 5000 ms). When the check fails it calls
        /// StopOnlineActivity(true) on the flag and finishes, which ends the race in
        /// WebClientDownload. Cancellation makes Task.Delay throw, and the catch turns that into a
        /// normal finish, so the task never faults.
        /// </summary>
        private async Task<bool> WatchInternetAsync(FlagBase flag, CancellationToken token)
        {
            bool result = false;
            const int TIMEOUT = 20000 - 5000;
            while (!result)
            {
                try
                {
                    await Task.Delay(TIMEOUT, token);
                    if (!Utils.CheckForInternetConnection())
                    {
                        flag.StopOnlineActivity(true);
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Polls the flag every 200 ms and finishes once the flag can no longer continue or the
        /// token is cancelled. Cancelling during the delay throws, and the catch likewise ends the
        /// loop.
        /// </summary>
        private async Task<bool> WatchFlagAsync(FlagBase flag, CancellationToken token)
        {
            bool result = false;
            while (!result)
            {
                try
                {
                    result = !flag.CanContinue || token.IsCancellationRequested;
                    await Task.Delay(200, token);
                }
                catch (Exception e)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a cancelled transfer into false, so a cancellation doesn't surface as an exception
        /// from WaitAny's winner. Any other failure is re-thrown and reaches WebClientDownload's
        /// caller wrapped in an AggregateException.
        /// </summary>
        private async Task<bool> DoDownloadTaskAsync(ICredentials credentials, string url, string targetPath, CancellationToken token)
        {
            bool result = false;
            try
            {
                result = await DoDownloadTask(credentials, url, targetPath, token);
            }
            catch (Exception e)
            {
                if (e is TaskCanceledException) result = false;
                else throw; // re-throw de fout
            }
            return result;
        }

        /// <summary>
        /// Bridges WebClient's event-based async download to a Task through a TaskCompletionSource.
        /// The completed event maps to three outcomes: cancelled (awaiting throws
        /// TaskCanceledException), faulted with the transfer error, or true. Cancelling the token
        /// calls CancelAsync on the client. The ServicePointManager settings are process-wide: they
        /// allow TLS 1.0, 1.1 and 1.2 and a 15 s idle time for every later request in the process.
        /// </summary>
        public static Task<bool> DoDownloadTask(ICredentials credentials, string url, string targetPath, CancellationToken token)
        {
            var tcs = new TaskCompletionSource<bool>();
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            ServicePointManager.MaxServicePointIdleTime = 15000;
            using (var wc = new WebClient())
            {
                wc.Credentials = credentials;
                token.Register(() =>
                {
                    if (wc != null)
                    {
                        wc.CancelAsync();
                    }
                });

                wc.DownloadFileCompleted += (obj, args) =>
                {
                    if (args.Cancelled)
                        tcs.TrySetCanceled();
                    else if (args.Error != null)
                        tcs.TrySetException(args.Error);
                    else
                        tcs.SetResult(true);
                };

                Uri uri = null;

                // An invalid URL makes the Uri constructor throw, and the exception is stored in
                // the returned task instead of propagating from this call.
                try
                {
                    uri = new Uri(url);
                    wc.DownloadFileAsync(uri, targetPath, uri);
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }

                return tcs.Task;
            }
        }
        #endregion

        /// <summary>
        /// Gets the remote size from the Content-Length header of a GET response opened with the
        /// flag's credentials. Any failure yields -1. If the header is absent, the indexer gives
        /// null and Convert.ToInt64(null) gives 0, so the size is 0, not -1. DownloadFile passes
        /// sendResultWhenNotFound false when it only probes for a .encrypt variant. A missing
        /// variant then produces no error message and no network test.
        /// </summary>
        private long ReadOnlineFileSize(PackageUpdateInfo updateInfo, string pathOnline, bool sendResultWhenNotFound, FlagToken flag)
        {
            long size = -1;
            try
            {
                using (WebClient wc = new WebClient() { Credentials = flag.Credentials })
                using (var openWebClient = wc.OpenRead(pathOnline))
                {
                    enumUpdateResult result = enumUpdateResult.Success;
                    size = Convert.ToInt64(wc.ResponseHeaders["Content-Length"]);
                    var header = wc.ResponseHeaders;
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.ReadOnlineFileSize, pathOnline, size, result);
                }
            }
            catch (Exception ex)
            {
                if (sendResultWhenNotFound) // ReadOnlineFileSize() wordt ook gebruikt voor testen of bestand .encrypt bestaat, er hoeft niet altijd een bericht te komen.
                {
                    enumUpdateResult result = enumUpdateResult.Error;
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.ReadOnlineFileSize, pathOnline, -1, result, new[] { ex.Message });
                    FlagBase.TestNetwork(flag);
                }
                size = -1;
            }
            return size;
        }

        /// <summary>
        /// Returns true only when a local version file exists and the downloaded online version.xml
        /// carries a different VersionID. For example, local "A" against online "B" gives true, and
        /// "A" against "A" gives false. Patches, a missing local file and a failed or stopped
        /// download all give false. The out parameters stay empty unless they are reached.
        /// </summary>
        private bool IsVersionIDChanged(XmlVersionFile versionFile, PackageUpdateInfo updateInfo, string onlineDirectory, FlagToken flag, out string curVersionID, out string newVersionID)
        {
            bool result = false;
            curVersionID = string.Empty;
            newVersionID = string.Empty;
            if (updateInfo.IsPatch) // bij patch is versionID niet van toepassing
            {
                result = false;
                return result;
            }

            if (versionFile != null)
            {
                curVersionID = versionFile.VersionID;
                string onlineFile = GetOnlineFile(onlineDirectory, "version.xml");
                // The online version.xml goes to a fixed temp.xml in the user's temp folder,
                // outside the download directory, so the local version.xml isn't overwritten just
                // for the comparison.
                string tempxmlPath = Path.Combine(Path.GetTempPath(), "temp.xml");
                bool succes = false;
                try
                {
                    succes = WebClientDownload(onlineFile, tempxmlPath, flag);
                }
                catch (Exception e)
                {
                    if (e is AggregateException)
                    {
                        int count = -1;
                        foreach (Exception inner in ((AggregateException)e).InnerExceptions)
                        {
                            count++;
                            string txt = count == 0 ? "Error(s) while downloading: " : string.Empty;
                            txt += inner.Message;
                            _msgSender.SendException(txt, false, enumLogRegelPriority.Error);
                        }
                    }
                    else
                    {
                        string txt = "Error while downloading version.xml: " + e.Message;
                        _msgSender.SendException(txt, false, enumLogRegelPriority.Error);
                    }
                    FlagBase.TestNetwork(flag);
                    succes = false;
                    result = false;
                }
                if (succes)
                {
                    newVersionID = XmlVersionFile.GetVersionID(tempxmlPath);
                    result = curVersionID != newVersionID;
                }
            }
            return result;
        }

        /// <summary>
        /// A local version file is reused only while its status is downloading. That lets an
        /// interrupted download resume with the file's progress. Any other status, or no local
        /// file, triggers a fresh download of version.xml into the download directory. A file
        /// obtained either way gets a size taken from updateInfo when it has none (below 0). Its
        /// lists are made relative and its status is persisted as downloading. Null is returned
        /// when updateInfo is null or the download fails.
        /// </summary>
        private XmlVersionFile InitVersionFile(PackageUpdateInfo updateInfo, string onlineDirectory, FlagToken flag)
        {
            XmlVersionFile fileXml = null;
            if (updateInfo != null)
            {
                // Let op de verschillende defintie van targetPath in deze routine!
                string targetPath = Path.Combine(updateInfo.DownloadDir, "version.xml");

                // 1: lees lokale versionfile indien aanwezig, en controleer of er niet al updates zijn binnengehaald
                fileXml = XmlVersionFile.Read(updateInfo, true);
                if (fileXml != null)
                {
                    if (fileXml.GetStatus() != enumVersionStatus.downloading)
                        fileXml = null;
                }

                // 2: download bij gebrek aan geldige lokale file
                if (fileXml == null)
                {
                    // download version file
                    string onlineFile = GetOnlineFile(onlineDirectory, "version.xml");
                    long fileNumBytes = DownloadFile(updateInfo, onlineFile, targetPath, flag);
                    if (fileNumBytes > -1)
                    {
                        fileXml = XmlVersionFile.Read(targetPath, false);
                    }
                }

                if (fileXml != null)
                {
                    if (updateInfo.UpdateSize > 0 && fileXml.UpdateSize < 0)
                    {
                        fileXml.UpdateSize = updateInfo.UpdateSize;
                    }
                    fileXml.LijstenNaarRelatievePaden(false);
                    fileXml.SetStatus(enumVersionStatus.downloading, true);
                }
            }
            if (fileXml != null) flag.MsgSender.SendVersionFileInfo(fileXml, updateInfo, enumUpdateTaskType.download, updateInfo.Route);
            return fileXml;
        }

        /// <summary>
        /// Walks the file list in order and stops early only when the flag can no longer continue.
        /// A failed file sets the result to false, but the remaining files are still tried. Entries
        /// are filtered in this order: empty paths are ignored; entries CheckDownloadAction rejects
        /// are reported as excluded and marked done; version.xml and monitorconfig.xml are refused;
        /// paths that resolve outside DownloadDir are refused. Only excluded entries and
        /// version.xml are marked done. The result is true only if every attempted file succeeded
        /// and the flag still allows continuing.
        /// </summary>
        private bool DownloadFiles(StatusManager statusManager, PackageUpdateInfo updateInfo, string onlineDirectory, List<string> fileNames, List<string> exeNames, XmlVersionFile versionFile, FlagToken flag)
        {
            bool result = true;
            int index = -1;
            while (flag.CanContinue && index < fileNames.Count() - 1)
            {
                index++;
                string relFilePath = Lib.GetItemFromIndex(fileNames, index, string.Empty);
                bool isExe = exeNames.Contains(relFilePath);
                bool mustDo = versionFile.CheckDownloadAction(isExe, statusManager.PackageIDs, relFilePath);
                if (string.IsNullOrEmpty(relFilePath))
                {
                }
                else if (!mustDo)
                {
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, relFilePath, -1, enumUpdateResult.OptionExcluded);
                    if (versionFile != null) versionFile.SetFileToDownloaded(relFilePath, isExe, -1, true);
                }
                else if (Lib.IsGelijk(relFilePath, "version.xml"))
                {
                    string details = "Version file cannot instruct to download itself.";
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, relFilePath, -1, enumUpdateResult.Skipped, new[] { details });
                    if (versionFile != null) versionFile.SetFileToDownloaded(relFilePath, false, -1, true);
                }
                else if (Lib.IsGelijk(Path.GetFileName(relFilePath), "monitorconfig.xml"))
                {
                    string details = "Version file cannot instruct to download monitorconfig. This file is installed and updated while extracting a new monitor.";
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, relFilePath, -1, enumUpdateResult.Skipped, new[] { details });
                }
                else if (!IsInsideDirectory(updateInfo.DownloadDir, Path.Combine(updateInfo.DownloadDir, relFilePath)))
                {
                    string details = "Version file cannot instruct to download a file outside the download directory.";
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, relFilePath, -1, enumUpdateResult.Skipped, new[] { details });
                }
                else
                {
                    string onlineFile = GetOnlineFile(onlineDirectory, relFilePath);
                    string targetPath = Path.Combine(updateInfo.DownloadDir, relFilePath);
                    // The target's directory is created first because relFilePath may contain
                    // subfolders that don't exist yet.
                    Lib.IO.CreateFileDir(targetPath);
                    long fileNumBytes = DownloadFile(updateInfo, onlineFile, targetPath, flag);
                    if (fileNumBytes == -1)
                    {
                        result = false;
                    }
                    else
                    {
                        if (versionFile != null)
                        {
                            versionFile.SetFileToDownloaded(relFilePath, isExe, fileNumBytes, true);
                            // After each file the progress bar gets the cumulative downloaded size
                            // that SetFileToDownloaded has just updated, against the total update
                            // size.
                            _msgSender.SendStatusProgressBar(versionFile.SizeDownloaded, versionFile.UpdateSize);
                        }
                    }
                }
            }
            // einde lus
            result = result && flag.CanContinue; // false als je uit de boel stapt
            return result;
        }

        /// <summary>
        /// Both paths are made absolute, so ".." segments are resolved before the prefix
        /// comparison. For example, base "C:\dl" becomes "C:\dl\", and "C:\dl\..\x.dll" resolves to
        /// "C:\x.dll", which gives false. The added trailing separator stops "C:\dl2\a" from
        /// matching "C:\dl". The comparison ignores case, and an empty base means the current
        /// directory.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            fullBase = fullBase.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds the URL of a file by appending the forward-slash form of a relative path to the
        /// online directory after ForceerEinde with "/". A Windows-style "bin\a.dll" thus becomes a
        /// URL path segment.
        /// </summary>
        private string GetOnlineFile(string onlineDirectory, string fileName)
        {
            string result = Lib.ForceerEinde(onlineDirectory, "/");
            result += Lib.IO.OnlyForwardSlashes(fileName);
            return result;
        }

        /// <summary>
        /// Returns the number of bytes obtained, or -1. For extensions that ExtRequiresEncrypting
        /// selects, it first probes for a .encrypt sibling online. If one is found, it is
        /// downloaded and decrypted, and the result is the encrypted file's size. If the sibling is
        /// missing, a warning is logged. If it is missing or fails, the plain file is tried with a
        /// reported size check. For example, "a.dll" probes "a.encrypt" and falls back to "a.dll".
        /// </summary>
        private long DownloadFile(PackageUpdateInfo updateInfo, string onlineFile, string targetPath, FlagToken flag)
        {
            long fileNumBytes = -1;
            List<string> logInfoLines = new List<string>();
            long encryptedFileSize = -1;

            if (Utils.ExtRequiresEncrypting(targetPath))
            {
                string encryptedFilePathOnline = Path.ChangeExtension(onlineFile, ".encrypt");
                string encryptedFilePathLocal = Path.ChangeExtension(targetPath, ".encrypt");
                encryptedFileSize = ReadOnlineFileSize(updateInfo, encryptedFilePathOnline, false, flag);
                if (encryptedFileSize > -1)
                {
                    if (DoDownloadEncryptedBinaryFile(updateInfo, onlineFile, targetPath, encryptedFileSize, logInfoLines, flag) > -1)
                    {
                        _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, encryptedFilePathLocal, encryptedFileSize, enumUpdateResult.Success, logInfoLines);
                        logInfoLines.Clear();
                        fileNumBytes = encryptedFileSize;
                    }
                    else
                    {
                        _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, encryptedFilePathLocal, encryptedFileSize, enumUpdateResult.Skipped, logInfoLines);
                        logInfoLines.Clear();
                        fileNumBytes = -1;
                    }
                }
                else
                {
                    string relFilePath = Path.GetFileName(targetPath);
                    // Takes the URL up to the last "/" so the warning names the online directory
                    // rather than the full file URL.
                    string onlineDir = onlineFile.Substring(0, onlineFile.LastIndexOf(@"/"));
                    string logMessage = "Warning".PadRight(9, ' ');
                    logMessage += "Encrypted binary " + relFilePath + " can't be found in " + onlineDir;
                    _msgSender.SendLogRegel(updateInfo, enumUpdateTaskType.download, updateInfo.Route, new[] { logMessage }, enumLogRegelPriority.Warning);
                }
            }
            if (fileNumBytes == -1)
            {
                encryptedFileSize = ReadOnlineFileSize(updateInfo, onlineFile, true, flag);
                if (encryptedFileSize > -1)
                {
                    if (DoDownloadFile(onlineFile, targetPath, encryptedFileSize, true, logInfoLines, flag) > -1)
                    {
                        _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, targetPath, encryptedFileSize, enumUpdateResult.Success, logInfoLines);
                        fileNumBytes = encryptedFileSize;
                    }
                    else
                    {
                        _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, targetPath, encryptedFileSize, enumUpdateResult.Error, logInfoLines);
                        fileNumBytes = -1;
                    }
                }
            }

            return fileNumBytes;
        }

        /// <summary>
        /// Downloads the .encrypt sibling next to the target and decrypts it into targetPath. The
        /// encrypted copy is deleted afterwards in every case, whether the download or the
        /// decryption failed or succeeded. The result is the encrypted download's size, or -1 when
        /// the download or the decryption fails. Outcome texts go into infoLines for the caller's
        /// report.
        /// </summary>
        private long DoDownloadEncryptedBinaryFile(PackageUpdateInfo updateInfo, string onlineFile, string targetPath, long onlineFileSize, List<string> infoLines, FlagToken flag)
        {
            long result;
            string encryptedOnlinePath = Path.ChangeExtension(onlineFile, ".encrypt");
            string encryptedTargetPath = Path.ChangeExtension(targetPath, ".encrypt");
            result = DoDownloadFile(encryptedOnlinePath, encryptedTargetPath, onlineFileSize, true, infoLines, flag);
            if (result == -1)
            {
                Lib.IO.DeleteFile(encryptedTargetPath);
            }
            else
            {
                if (!Encryptor.DecryptBinaryFile(encryptedTargetPath, targetPath, flag))
                {
                    string txt = "Unexpected error while decrypting: " + Path.GetFileName(encryptedOnlinePath);
                    infoLines.Add(txt);
                    result = -1;
                }
                else
                {
                    string txt = "Downloaded file " + Path.GetFileName(encryptedOnlinePath) + " is succesfully decrypted.";
                    infoLines.Add(txt);
                }
                // opruimen encrypted-file
                Lib.IO.DeleteFile(encryptedTargetPath);
            }

            return result;
        }

        /// <summary>
        /// Returns the file's size only when the downloaded file exists and its length equals
        /// expectedFileSize. Otherwise it returns -1, and a file of the wrong size is deleted. For
        /// example, expected 1024 with 1000 bytes on disk gives -1, the file is deleted and both
        /// sizes are logged. errorsToInfo only controls whether exception messages reach
        /// logInfoLines; missing-file and size-mismatch messages are always added. An exception
        /// also triggers a debug line and a network test.
        /// </summary>
        private long DoDownloadFile(string onlineFile, string targetPath, long expectedFileSize, bool errorsToInfo, List<string> logInfoLines, FlagToken flag)
        {
            long result = -1;
            bool resultOk = true;
            string relFilePath = Path.GetFileName(targetPath);
            try
            {
                resultOk = WebClientDownload(onlineFile, targetPath, flag);
            }
            catch (Exception e)
            {
                if (e is AggregateException)
                {
                    int count = -1;
                    foreach (Exception inner in ((AggregateException)e).InnerExceptions)
                    {
                        count++;
                        string txt = count == 0 ? "Error(s) while downloading: " : string.Empty;
                        txt += inner.Message;
                        if (errorsToInfo) logInfoLines.Add(txt);
                    }
                }
                else
                {
                    string txt = "Error while downloading: " + Lib.Kootjes(relFilePath) + " " + e.Message;
                    if (errorsToInfo) logInfoLines.Add(txt);
                }
                string error = Utils.GetFullErrorDesc(e, " >>> ", "Unexpected download error:");
                flag.MsgSender.SendDebugLine(error);
                FlagBase.TestNetwork(flag);
                resultOk = false;
                result = -1;
            }
            if (resultOk)
            {
                if (!File.Exists(targetPath))
                {
                    string fileName = Path.GetFileName(targetPath);
                    string txt = "Unknown error while downloading: " + Lib.Kootjes(relFilePath) + ".";
                    logInfoLines.Add(txt);
                    resultOk = false;
                    result = -1;
                }
            }
            if (resultOk)
            {
                FileInfo fi = new FileInfo(targetPath);
                long physFileSize = fi.Length;
                result = physFileSize == expectedFileSize ? physFileSize : -1;
                if (result == -1)
                {
                    Lib.IO.DeleteFile(targetPath);
                    string txt = "The size of the file on the server (" + expectedFileSize.ToString() + ") does not match the size of the downloaded file (" + physFileSize.ToString() + ")";
                    logInfoLines.Add(txt);
                    resultOk = false;
                }
            }
            return result;
        }

        private string GetFullErrorMessage()
        {
            return string.Empty;
        }
        #region Disposable
        /// <summary>
        /// Keeps the parent updater and the status dispatcher. Most methods use the dispatcher, and
        /// the download loops call back into the parent.
        /// </summary>
        public HTTPShandler(Updater parent, StatusDispatcher msgSender, StatusManager statusManager)
        {
            _parent = parent;
            _msgSender = msgSender;
        }

        /// <summary>
        /// Drops the parent and dispatcher references. Methods that use _msgSender or _parent would
        /// then hit null, so the instance should not be used afterwards.
        /// </summary>
        public void Vernietig()
        {
            _parent = null;
            _msgSender = null;
        }
        #endregion

        /// <summary>
        /// A patch ready for download is handled before any regular package update. Then each
        /// package in PackageIDs order gets its pending updates. The flag is checked between
        /// packages, so a stop request ends the run after the current package.
        /// </summary>
        public void DownloadMain(StatusManager statusManager, FlagToken flag)
        {
            PackageUpdateInfo updateInfo = statusManager.GetPatchReadyForDownload();
            if (flag.CanContinue && updateInfo != null)
            {
                DownloadPackageUpdate(statusManager, updateInfo, flag);
                Utils.Wacht(1, flag);
                _parent.CheckForAlertAndLogsToSend(flag);
            }

            string[] packageIDs = statusManager.PackageIDs;
            int index = -1;
            while (flag.CanContinue && index < packageIDs.Length - 1)
            {
                index++;
                string packageID = Lib.GetItemFromIndex(packageIDs, index, string.Empty);
                PackageInfo package = statusManager.GetPackageFromID(packageID);
                if (package != null)
                {
                    DownloadPackageUpdates(statusManager, package, flag);
                }
            }
        }

        /// <summary>
        /// Downloads one update after another for a package, asking the package for the next one
        /// after each. The loop stops at the first failed update, at a stop request, or when none
        /// is left. The result is true if at least one update completed. Between updates the parent
        /// may send alerts and logs and check for an update signal.
        /// </summary>
        private bool DownloadPackageUpdates(StatusManager statusManager, PackageInfo package, FlagToken flag)
        {
            bool result = false;
            bool downloadError = false;

            string packageID = package.PackageID;
            PackageUpdateInfo updateInfo = package.GetUpdateForDownloading();
            if (updateInfo == null)
            {
                _msgSender.SendDebugLine("No updates available for package: " + packageID);
            }
            else
                while (flag.CanContinue && !downloadError && updateInfo != null)
                {
                    bool success = DownloadPackageUpdate(statusManager, updateInfo, flag);
                    downloadError = !success;
                    result |= success;
                    updateInfo = package.GetUpdateForDownloading();
                    Utils.Wacht(1, flag);
                    _parent.CheckForAlertAndLogsToSend(flag);
                    _parent.CheckForSignalUpdate(false, flag);
                }
            return result;
        }

        /// <summary>
        /// A stop request or network error during the attempts turns the status into cancelled.
        /// ProcessDownloadError then doesn't count it as a failed try. Only a completed status
        /// marks the version file finished and yields true. Any started download reports its final
        /// status and triggers ProcessDownloadInvent. An empty online directory, or a refused
        /// start, returns false without any report.
        /// </summary>
        public bool DownloadPackageUpdate(StatusManager statusManager, PackageUpdateInfo updateInfo, FlagToken flag)
        {
            bool result = false;

            string onlineDirectory = GetOnlineDirectory(statusManager, updateInfo);
            if (!string.IsNullOrEmpty(onlineDirectory))
            {
                if (StartDownloadPackageUpdate(statusManager, updateInfo, onlineDirectory, flag))
                {
                    enumUpdateTaskStatus status = DoDownloadAttempts(statusManager, updateInfo, onlineDirectory, flag);
                    if (status == enumUpdateTaskStatus.completed)
                    {
                        XmlVersionFile.ChangeStatus(updateInfo, enumVersionStatus.finished);
                    }
                    else
                    {
                        if (flag.IsCancelled || flag.IsNetwerkError) status = enumUpdateTaskStatus.cancelled;
                        if (status == enumUpdateTaskStatus.error) ProcessDownloadError(updateInfo);
                    }
                    _msgSender.SendPackageUpdateChange(updateInfo, -1, enumUpdateTaskType.download, updateInfo.Route, status, flag.IsNetwerkError, null);
                    _msgSender.ProcessDownloadInvent(statusManager);
                    result = (status == enumUpdateTaskStatus.completed);
                }
            }
            return result;
        }

        /// <summary>
        /// Patches take their online directory from their version file. Other updates take it from
        /// the status manager by package ID and version. A null updateInfo gives an empty string,
        /// which makes DownloadPackageUpdate do nothing.
        /// </summary>
        private string GetOnlineDirectory(StatusManager statusManager, PackageUpdateInfo updateInfo)
        {
            string onlineDirectory = string.Empty;
            if (updateInfo == null)
            {
                // can never happen
            }
            else if (updateInfo.IsPatch)
            {
                onlineDirectory = XmlVersionFile.GetOnlineDirectory(updateInfo);
            }
            else
            {
                string packageID = updateInfo.PackageID;
                string version = updateInfo.UpdateVersion;
                onlineDirectory = statusManager.OnlineDirectory(packageID, version);
            }
            return onlineDirectory;
        }

        /// <summary>
        /// Decides whether a download may start. Free disk space is checked first. Then: no local
        /// version file means start. A changed VersionID means start with a version correction. A
        /// version file that still allows downloads means start. Otherwise the update is skipped
        /// once the maximum number of downloads is reached. The version ID is compared before
        /// CanDownload, so a correction starts even when the download limit is reached.
        /// </summary>
        private bool StartDownloadPackageUpdate(StatusManager statusManager, PackageUpdateInfo updateInfo, string onlineDirectory, FlagToken flag)
        {
            bool result = false;
            bool versieCorrectie = false;
            string versionIDold = "";
            string versionIDnew = "";
            XmlVersionFile versionFile = XmlVersionFile.Read(updateInfo, true);

            // tijdens download extra test op beschikbaarheid ruimte
            if (!_parent.TestFreeSpace(enumUpdateTaskType.download, updateInfo, flag))
            {
                bool knownError = LogInsufficientDiskSpace(statusManager, updateInfo, enumUpdateTaskType.download, flag, versionFile);
                result = false;
                return result;
            }

            if (versionFile == null)
            {
                result = true;
            }
            // er bestaat een versionfile
            else if (IsVersionIDChanged(versionFile, updateInfo, onlineDirectory, flag, out versionIDold, out versionIDnew))
            {
                result = true;
                versieCorrectie = true;
            }
            else if (versionFile.CanDownload())
            {
                versionIDold = versionFile.VersionID;
                result = true;
            }
            else
            {
                string txt = "Maximum number of downloads is exceeded for " + updateInfo.PackageID;
                _msgSender.SendDebugLine(txt);
            }

            if (result)
            {
                // start packageupdate
                _msgSender.SendPackageUpdateChange(updateInfo, -1, enumUpdateTaskType.download, updateInfo.Route, enumUpdateTaskStatus.start);

                // The size is measured before any removal, so the correction message can report
                // how much was already downloaded.
                long numBytesDownloaded = Utils.BytesInDir(updateInfo.DownloadDir);
                if (versieCorrectie)
                {
                    string logLine = "Version correction detected: ";
                    logLine = logLine + " from " + (versionIDold == string.Empty ? "no ID defined" : "ID='" + versionIDold + "'");
                    logLine = logLine + " to " + (versionIDnew == string.Empty ? "no ID defined" : "ID='" + versionIDnew + "'");
                    _msgSender.SendException(logLine, false, enumLogRegelPriority.Warning);
                    string size = "(" + Utils.BytesToOms(numBytesDownloaded) + ")";
                    logLine = "Downloaded files " + size + " removed, because of version correction.";
                    _msgSender.SendException(logLine, false, enumLogRegelPriority.Warning);

                    // A version correction empties the download directory, so files from the old
                    // version can't be mixed with the new one. A cancellable wait of one unit then
                    // follows.
                    Utils.RemoveContentsDownloadDir(updateInfo, _msgSender);
                    Task<bool> taakWachten = Utils.WachtTaak(1, flag.Token);
                    taakWachten.Wait();
                }
                // The directory is (re)created because it may not exist yet or may just have been
                // cleared.
                Directory.CreateDirectory(updateInfo.DownloadDir);

                _msgSender.SendStatusProgressBar(numBytesDownloaded, updateInfo.UpdateSize);
            }
            return result;
        }

        /// <summary>
        /// Uses the given version file, else the local one, else a dummy, so the insufficient-space
        /// state can always be registered. When RegisterInsufficientSpace returns true, a full
        /// report goes out: start, error message with disk sizes, error status and system info.
        /// Otherwise only a debug line is sent. The same return value is passed back to the caller.
        /// </summary>
        public static bool LogInsufficientDiskSpace(StatusManager statusManager, PackageUpdateInfo updateInfo, enumUpdateTaskType taskType, FlagBase flag, XmlVersionFile versionFile = null)
        {
            XmlVersionFile file = versionFile;
            if (file == null)
                file = XmlVersionFile.Read(updateInfo, true);
            if (file == null)
                file = XmlVersionFile.CreateDummy(updateInfo); // versie bestand niet gedownload/geupdate dus de bestand is niet bekend

            bool setLog = file.RegisterInsufficientSpace(true);
            if (setLog)
            {
                statusManager.MsgSender.SendPackageUpdateChange(updateInfo, -1, taskType, updateInfo.Route, enumUpdateTaskStatus.start);
                string logMessage = "Insufficient free disk space: " + Environment.NewLine + statusManager.GetDiskSizesLogRegel();
                statusManager.MsgSender.SendException(logMessage, true, enumLogRegelPriority.Error);
                statusManager.MsgSender.SendPackageUpdateChange(updateInfo, -1, taskType, updateInfo.Route, enumUpdateTaskStatus.error, false);
                statusManager.SendSystemInfoLog(flag);
            }
            else
            {
                string taakTxt = AppPars.Txt.GetTaakString(taskType);
                statusManager.MsgSender.SendDebugLine(taakTxt + " skipped because of insufficient free disk space.");
            }

            return setLog;
        }

        /// <summary>
        /// Obtains the version file and runs up to AppPars.MaxDownloadRestarts download rounds.
        /// Each round re-reads the file lists from the version file, which DownloadFiles updates as
        /// files complete. A stop request ends the rounds. Between failed rounds there is a
        /// cancellable pause of AppPars.PauseBetweenDownloadAttempts seconds. The result stays
        /// error unless a round completes, including when no version file can be obtained.
        /// </summary>
        private enumUpdateTaskStatus DoDownloadAttempts(StatusManager statusManager, PackageUpdateInfo updateInfo, string onlineDirectory, FlagToken flag)
        {
            enumUpdateTaskStatus result = enumUpdateTaskStatus.error;
            string root = updateInfo.DownloadDir;

            // download version.xml
            XmlVersionFile versionFile = InitVersionFile(updateInfo, onlineDirectory, flag);
            if (versionFile != null)
            {
                if (!string.IsNullOrEmpty(versionFile.VersionID))
                {
                    string txt = "VersionID of the " + (updateInfo.Route == enumUpdateRoute.patch ? "patch" : "update") + " is '" + versionFile.VersionID + "'";
                    flag.MsgSender.SendLogRegel(updateInfo, enumUpdateTaskType.download, updateInfo.Route, new[] { txt }, enumLogRegelPriority.Normal);
                }
                int i = 0;
                while (flag.CanContinue && i < AppPars.MaxDownloadRestarts)
                {
                    List<string> files = versionFile.LijstUpdatedFilesEnExes();
                    List<string> exes = versionFile.LijstUpdatedExes();
                    bool downloadAllesKlaar = DownloadFiles(statusManager, updateInfo, onlineDirectory, files, exes, versionFile, flag);
                    if (downloadAllesKlaar)
                    {
                        result = enumUpdateTaskStatus.completed;
                        i = 5; // beeindigt de lus
                        _msgSender.SendStatusProgressBar(versionFile.UpdateSize, versionFile.UpdateSize);
                    }
                    else
                    {
                        i++;
                        if (!flag.IsCancelled)
                        {
                            int countNotDone = versionFile.LijstUpdatedFilesEnExes().Count();
                            // The count is the version file's remaining list after the round, with
                            // singular or plural: 1 gives "1 file failed.", 3 gives "3 files
                            // failed.".
                            string countText = countNotDone.ToString() + " file" + (countNotDone > 1 ? "s" : "") + " failed.";
                            _msgSender.SendDebugLine("The download process of " + countText);
                        }
                        if (flag.CanContinue && (i < AppPars.MaxDownloadRestarts)) // nieuwe poging als continu nog steeds OK
                        {
                            string logMessage = "Waiting " + AppPars.PauseBetweenDownloadAttempts.ToString() + " seconds before try number " + (i + 1).ToString() + ".";
                            _msgSender.SendDebugLine(logMessage);
                            Task<bool> taakWachten = Utils.WachtTaak(AppPars.PauseBetweenDownloadAttempts, flag.Token);
                            taakWachten.Wait();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Raises the stored download count and logs it with the number of files still listed. File
        /// names are added only for fewer than five. For example, two remaining files give
        /// "Download try number 3 failed: 2 files not downloaded (a.dll, b.exe).".
        /// </summary>
        private void ProcessDownloadError(PackageUpdateInfo updateInfo)
        {
            XmlVersionFile fileVersion = XmlVersionFile.Read(updateInfo, true);
            if (fileVersion != null)
            {
                int tryCount = fileVersion.IncreaseDownloadCount(false, true);
                string rapport = "Download try number " + tryCount.ToString() + " failed: ";
                List<string> list = fileVersion.LijstUpdatedFilesEnExes();
                rapport += list.Count().ToString() + " files not downloaded";
                if (list.Count() < 5)
                {
                    rapport += " (" + string.Join(", ", list.Select(x => Path.GetFileName(x))) + ")";
                }
                rapport += ".";

                _msgSender.SendException(rapport, false, enumLogRegelPriority.Error);
            }
        }

    }
}
