/*
 * Finds package updates on other drives and copies them into each package's download folder.
 * GetUSBupdates scans every drive except the one holding the application root for ObraroUpdate or
 * ObraroUpdates folders. From those it collects, for each known package, version subfolders that
 * are newer than the installed version and not yet finished. ImportPackageUpdates takes such a
 * list in order. For each update it prepares Download\<version> under the package, copies
 * version.xml first, then copies every file the version file lists, making up to four passes.
 * Progress and per-file results go out through the status dispatcher, and the version file records
 * which files are done and the running byte total.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ObmeVia
{
    /// <summary>
    /// USB Handler manages copying updats from USB volumes
    /// </summary>
    public class USBhandler : IWisbaar
    {
        // // // // // // // // //  private  // // // // // // // // // //
        private Updater _parent;
        /// <summary>
        /// Used for progress, debug and package status messages; DoCopyFile reports through
        /// flag.MsgSender instead.
        /// </summary>
        private StatusDispatcher _msgSender;
        /// <summary>
        /// Supplies the package IDs, package lookup by ID and the application root directory whose
        /// drive the scan leaves out.
        /// </summary>
        private StatusManager _statusManager;

        #region File-IO

        //===================================================================================
        private long ImportFile(PackageUpdateInfo updateInfo, string srcPath, string trgPath, FlagBase flag)
        //===================================================================================
        {
            // Returns the copied size only when the source existed, the copy succeeded and the
            // target's length equals the source's; any other outcome returns -1, which
            // DoImportFiles counts as a failed file. Example: a 500-byte source that arrives as
            // 500 bytes returns 500, but if the target reads 0 bytes the result stays -1.
            long totalFileSize = -1;
            List<string> srcInfo = new List<string>();
            // Captured before the copy so the report can tell whether source and target existed
            // beforehand, i.e. an overwrite versus a new file.
            bool srcIsNew = !File.Exists(srcPath);
            bool trgIsNew = !File.Exists(trgPath);
            // A missing or unreadable source gives -1 and adds its reason to srcInfo, which the
            // skipped report below forwards.
            long fileSize = GetFileSize(srcPath, srcInfo);
            if (fileSize > -1)
            {
                // file exists
                if (DoCopyFile(updateInfo, srcPath, srcIsNew, trgPath, trgIsNew, fileSize, flag))
                {
                    // import finished succesfully;
                    long trgLength = GetFileSize(trgPath, srcInfo);
                    // The target size is read from disk after copying; a mismatch leaves the
                    // result at -1.
                    if (trgLength == fileSize)
                    { // downloaded file size ok
                        // succes
                        totalFileSize = trgLength;

                    }
                }
            } 
            else
            {                   // no valid import file exists: perform the action that will be done by the normal download.
                // Reported as Skipped with fileSize -1 so the log still names the file the import
                // would have copied.
                _msgSender.SendUSBcopyAction(updateInfo, enumUSBcopyActie.CopyFileFromUSB, srcPath, srcIsNew, trgPath, trgIsNew, fileSize, enumUpdateResult.Skipped, srcInfo);
            }
            return totalFileSize;
        }

        //===================================================================================
        private bool DoCopyFile(PackageUpdateInfo update, string srcPath, bool srcIsNew, string trgPath, bool trgIsNew, long fileSize, FlagBase flag)
        //===================================================================================
        {
            // Copies one file, overwriting the target, and reports the outcome through
            // flag.MsgSender in the finally block, which also runs when the exception is rethrown.
            // Returns false only when the copy failed and flag.TestUSB() returned true; otherwise
            // the exception travels up to ImportFiles, which decides between an unexpected bug and
            // a lost USB connection.
            bool copyDone = true;
            List<string> copyInfoLines = new List<string>();
            enumUpdateResult result = enumUpdateResult.Success;
            try
            {
                // Directory creation problems are only written into the report lines; the copy
                // that follows then raises the error.
                CreateDirForFile(trgPath, copyInfoLines);
                File.Copy(srcPath, trgPath, true);

            }
            catch (Exception Ex)
            {
                copyDone = false;
                result = enumUpdateResult.Error;
                if (!flag.TestUSB())
                {
                    throw; // we name deze fout hier niet, de aanroepende functie heeft wel het volledige overzicht.
                }

                // Reached only when the USB check passes, so the failure is logged as a copy bug
                // and its message joins the report lines.
                StatusDispatcher.SendBug(flag.MsgSender, enumBugCode.USBfileCopy, "", Ex, 1);
                copyInfoLines.Add(Ex.Message);
            }
            finally
            {
                flag.MsgSender.SendUSBcopyAction(update, enumUSBcopyActie.CopyFileFromUSB, srcPath, srcIsNew, trgPath, trgIsNew, fileSize, result, copyInfoLines);
            }

            return copyDone;
        }

        //===================================================================================
        private void CreateDirForFile(string filePad, List<string> infoLines)
        //===================================================================================
        {
            // Makes sure the parent folder of filePad exists and notes in infoLines whether it was
            // created or could not be. Creation errors are caught, so a caller learns of a failure
            // only when it writes the file.
            string dirPath = Path.GetDirectoryName(filePad);

            if (Directory.Exists(dirPath)) return;

            try
            {
                Directory.CreateDirectory(dirPath);
                infoLines.Add("Directory created: " + Lib.Kootjes(dirPath));
            }
            catch (Exception ex)
            {
                infoLines.Add("Error creating directory: " + Lib.Kootjes(dirPath));
                infoLines.Add(ex.Message);
            }
        }

        //===================================================================================
        private long GetFileSize(string path, List<string> infoLines)
        //===================================================================================
        {
            // Returns the file length in bytes, or -1 when the file is missing or its size cannot
            // be read; the reason is appended to infoLines instead of being thrown.
            long length = -1;
            try
            {
                if (File.Exists(path))
                {
                    length = new FileInfo(path).Length;

                }
                else
                {
                    string txt = "File not found: " + path;
                    infoLines.Add(txt);
                }
            }
            catch (Exception ex)
            {
                string txt = "Error while reading file size: " + ex.Message;
                infoLines.Add(txt);

            }
            return length;
        }


        #endregion Filw-IO

        #region public management

        //===================================================================================
        public List<USBupdateInfo> InventUSBupdates(FlagBase flag)
        //===================================================================================
        {
            // An exception from the scan is logged as a USB search bug and replaced by an empty
            // list, so a failing scan yields no updates instead of an exception.
            List<USBupdateInfo> results;
            try
            {
                results = GetUSBupdates(flag);
            }
            catch (Exception ex)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.USBsearch, "", ex, 1);
                results = new List<USBupdateInfo>();
            }

            return results;
        }

        //===================================================================================
        public List<USBupdateInfo> GetUSBupdates(FlagBase flag)
        //===================================================================================
        {
            List<USBupdateInfo> lijst = new List<USBupdateInfo>();

            // When no other drive has an update folder, the package inventory is not touched and
            // an empty list is returned.
            List<string> obraroUpdatePaths = GetObraroUpdatePaths();
            if (obraroUpdatePaths.Count > 0)
            {
                _statusManager.Invent(false, flag);
                string[] packageIDs = _statusManager.PackageIDs;

                int index = -1;
                // Walks by index so flag.CanContinue is checked before each package; a stop ends
                // the scan with the updates found so far.
                while ((index < packageIDs.Count() - 1) && flag.CanContinue)
                {
                    index += 1;
                    string packageID = Lib.GetItemFromIndex<string>(packageIDs, index, string.Empty);
                    PackageInfo package = _statusManager.GetPackageFromID(packageID);
                    if (package != null)
                    {
                        SearchObraroUpdatePaths(obraroUpdatePaths, package, lijst, flag);
                    }
                }
            }

            return lijst;
        }

        //===================================================================================
        private List<string> GetObraroUpdatePaths()
        //===================================================================================
        {
            // Lists update folders on every drive other than the application's own. Example: with
            // the root at C:\Obraro the root string is C:\, which equals that drive's Name, so
            // only drives such as E:\ are checked for E:\ObraroUpdate and E:\ObraroUpdates, and
            // both are added when both exist.
            List<string> lijst = new List<string>();
            string myObraroPad = _statusManager.RootOnwijsDirectory;
            FileInfo myObraroFileInfo = new FileInfo(myObraroPad);
            string myObraroVolumeStamp = Path.GetPathRoot(myObraroFileInfo.FullName);

            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives)
            {
                if (drive.Name != myObraroVolumeStamp)
                {
                    string vhPad = System.IO.Path.Combine(drive.Name, "ObraroUpdate");
                    string vhPadm = System.IO.Path.Combine(drive.Name, "ObraroUpdates");
                    if (Directory.Exists(vhPad))
                    {
                        lijst.Add(vhPad);
                    }
                    if (Directory.Exists(vhPadm))
                    {
                        lijst.Add(vhPadm);
                    }
                }
            }
            return lijst;
        }

        //===================================================================================
        public void SearchObraroUpdatePaths(List<string> obraroUpdatePaths, PackageInfo packageInfo, List<USBupdateInfo> targetLijst, FlagBase flag)
        //===================================================================================
        {
            // Searches each update folder for this package in the order found, stopping early when
            // flag.CanContinue turns false; results accumulate in targetLijst.
            int index = -1;
            while ((index < obraroUpdatePaths.Count() - 1) && flag.CanContinue)
            {
                index += 1;
                string obraroUpdatePath = Lib.GetItemFromIndex<string>(obraroUpdatePaths, index, string.Empty);
                SearchObraroUpdatePath(obraroUpdatePath, packageInfo, targetLijst, flag);
            }
        }

        //===================================================================================
        public void SearchObraroUpdatePath(string obraroUpdatePath, PackageInfo packageInfo, List<USBupdateInfo> targetLijst, FlagBase flag)
        //===================================================================================
        {
            // Expects the layout <update folder>\<package ID>\<version>\version.xml. Subfolders
            // are ignored if they lack version.xml, if their name is not a version, or if IsValid
            // rejects them. AddIfNew drops a package/version pair already collected from another
            // folder.
            string pakketID = packageInfo.PackageID;
            string padPakket = Path.Combine(obraroUpdatePath, packageInfo.PackageID);
            if (Directory.Exists(padPakket))
            {
                string[] dirs = Directory.GetDirectories(padPakket);

                int index = -1;
                while ((index < dirs.Count() - 1) && flag.CanContinue)
                {
                    index += 1;
                    string vhDir = Lib.GetItemFromIndex<string>(dirs, index, string.Empty);
                    string vhVersionPath = Path.Combine(vhDir, "version.xml");
                    if (File.Exists(vhVersionPath))
                    {
                        USBupdateInfo update = USBupdateInfo.Create(pakketID, vhDir);
                        if (update != null  && IsValid(packageInfo, update))
                        {
                            USBupdateInfo.AddIfNew(targetLijst, update);
                        }
                    }
                }
            }
        }

        //===================================================================================
        private bool IsValid(PackageInfo package, USBupdateInfo usbInfo)
        //===================================================================================
        {
            // Accepts a USB version only if it is higher than the installed package version and
            // either no update record exists for it or that record's status is below finished. An
            // unfinished earlier download of that version is therefore offered again, while a
            // finished one is not.
            bool result = false;
            if (VersionHelper.VersionIsHigher(usbInfo.Version, package.PackageVersion))
            {
                // does the update version already exist ?
                PackageUpdateInfo update = package.GetUpdateFromVersion(usbInfo.Version);
                if (update == null)
                {
                    result = true;
                }
                else
                {
                    result = (update.Status < enumVersionStatus.finished);
                }
                
            }

            return result;
        }

        //===================================================================================
        private enumUpdateTaskStatus DoImportattempts(PackageUpdateInfo updateInfo, USBupdateInfo usbInfo, FlagBase flag)
        //===================================================================================
        {
            // Returns completed after the first pass that succeeds. Returns error when the version
            // file cannot be read, when all four passes fail, or when the flag stops the loop
            // first.
            enumUpdateTaskStatus taskResult = enumUpdateTaskStatus.error;

            string dirBron = updateInfo.DownloadDir;

            XmlVersionFile versionFile = XmlVersionFile.Read(updateInfo, false);
            if (versionFile == null) return taskResult;

            const int aantalMaalProberen = 4;
            int poging = 0;
            while (flag.CanContinue && (poging < aantalMaalProberen))
            {
                // Both lists are re-read from the version file on every pass.
                List<string> updatedFilesEnExes = versionFile.LijstUpdatedFilesEnExes();
                List<string> exeNames = versionFile.LijstUpdatedExes();
                long sizeDone = GetSizeDone(updateInfo);

                bool ok = ImportFiles(updateInfo, usbInfo, updatedFilesEnExes, exeNames, ref sizeDone, versionFile, flag);

                if (ok)
                {
                    taskResult = enumUpdateTaskStatus.completed;
                    // Setting the counter past the limit ends the loop after a success.
                    poging = 5;
                    // Forces the progress bar to full whatever the summed file sizes were.
                    _msgSender.SendStatusProgressBar(updateInfo.UpdateSize, updateInfo.UpdateSize);
                }
                else
                {
                    poging += 1;

                    // A manual cancel writes no failure line. Any other failure logs the count of
                    // every file the version file lists, not only the failed ones, e.g. "The
                    // download process of 3 files failed."
                    if (!flag.IsCancelled)
                    { // De operatie is niet handmatig geannuleerd in de user-interface, maar fout afgebroken.

                        int aantalBestanden = versionFile.LijstUpdatedFilesEnExes().Count();

                        string fout = "The download process of " + aantalBestanden.ToString() + " file" + ((aantalBestanden > 1) ? "s" : "") + " failed.";
                        _msgSender.SendDebugLine(fout, true, false);

                    }
                    

                    // Example: after the first failure poging is 1, so the line announces try
                    // number 2; after the fourth failure poging is 4 and the loop ends.
                    if (flag.CanContinue && poging < aantalMaalProberen)
                    { // we gaan het nog een keer proberen
                        string fout = "Starting try number " + (poging + 1).ToString() + ".";

                        _msgSender.SendDebugLine(fout, true, false);

                    }
                }
            }

            return taskResult;
        }

        //===================================================================================
        private bool ImportFiles(PackageUpdateInfo updateInfo, USBupdateInfo usbInfo, List<string> fileNames, List<string> exeNames, ref long bytesDone, XmlVersionFile versionFile, FlagBase flag)
        //===================================================================================
        {
            // Wraps DoImportFiles so an exception counts as a failed pass instead of ending the
            // retry loop. If FlagBase.TestUSBstatus passes, the exception is logged as an
            // unexpected bug. Otherwise it is treated as a lost USB connection: it is logged and
            // flag.WachtUSB is called before the next pass.
            bool ok = false;

            try
            {
                ok = DoImportFiles(updateInfo, usbInfo, fileNames, exeNames, versionFile, flag);
                
            }
            catch (Exception ex)
            {
                if (FlagBase.TestUSBstatus(flag))
                {
                    StatusDispatcher.SendBug(_msgSender, enumBugCode.USBunexpected, "", ex, 1);
                }
                else
                {
                    string boodschap = "Connection with source directory USB lost while copying from USB: " + ex.Message;
                    _msgSender.SendException(ex.Message, false, enumLogRegelPriority.Error);

                    boodschap = "Trying to re-find USB directory.";
                    _msgSender.SendDebugLine(boodschap, true, false);

                    flag.WachtUSB();
                }
            }
            finally
            {
                // Any USB error state is cleared after every pass, whether it succeeded or failed.
                if (flag.IsUSBerror) flag.ResetUSBerror();
            }

            return ok;
        }

        //===================================================================================
        private bool DoImportFiles(PackageUpdateInfo updateInfo, USBupdateInfo usbInfo, List<string> fileNames, 
                                            List<string> exeNames, XmlVersionFile versionFile,FlagBase flag)
        //===================================================================================
        {
            // Copies each listed file from the USB update folder to the same relative route under
            // the download folder and marks it in the version file. Returns false if any file
            // failed or the flag stopped the loop; entries skipped for being version.xml or lying
            // outside the folders do not fail the pass.
            bool ok = true; // let's be optimistic


            // A negative UpdateSize means no total is stored yet, so the sum of the source files
            // present on USB is computed and saved once; later passes reuse it for the progress
            // bar.
            if (versionFile.UpdateSize < 0)
            {
                long updateSize = GetSizeToDo(usbInfo, fileNames);
                versionFile.UpdateSize = updateSize;
                versionFile.Save();
            }

            int index = -1;
            while (flag.CanContinue && index < fileNames.Count() - 1)
            {
                index += 1;
                string obraroFileRoute = Lib.GetItemFromIndex<string>(fileNames, index, string.Empty);
                // A leading backslash makes the route rooted, and Path.Combine would then ignore
                // the base folder; stripping it keeps the route relative.
                obraroFileRoute = Lib.StripBegin(obraroFileRoute, "\\");
                if (string.IsNullOrEmpty(obraroFileRoute)) continue;

                // version.xml was already placed by InitVersionFile, so an entry naming it is
                // marked and reported as skipped rather than copied again.
                if (Lib.IsGelijk(obraroFileRoute, "version.xml"))
                {
                    // too early to download right now.

                    string boodschap = "Version file cannot instruct to download itself.";
                    _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, obraroFileRoute, -1, enumUpdateResult.Skipped, new[] { boodschap });

                    versionFile?.SetFileToDownloaded(obraroFileRoute, false, -1, true);
                }
                else // import this file
                {
                    // List.Contains compares exactly, so a route differing in case from the exe
                    // list is recorded as a plain file.
                    bool isExeFile = exeNames.Contains(obraroFileRoute);

                    string srcPath = System.IO.Path.Combine(usbInfo.PackageUpdatePath, obraroFileRoute);
                    string trgPath = System.IO.Path.Combine(updateInfo.DownloadDir, obraroFileRoute);

                    // Routes whose .. segments or absolute parts resolve outside either folder are
                    // marked and skipped without failing the pass, so only routes inside both
                    // package folders are copied.
                    if (!IsInsideDir(usbInfo.PackageUpdatePath, srcPath) || !IsInsideDir(updateInfo.DownloadDir, trgPath))
                    {
                        string boodschap = "File route lies outside the package folder.";
                        _msgSender.SendDownloadAction(updateInfo, enumDownloadActie.DownloadFile, obraroFileRoute, -1, enumUpdateResult.Skipped, new[] { boodschap });

                        versionFile?.SetFileToDownloaded(obraroFileRoute, false, -1, true);
                        continue;
                    }

                    Lib.IO.CreateFileDir(trgPath);
                    long fileSize = ImportFile(updateInfo, srcPath, trgPath, flag);
                    Thread.Sleep(10);

                    if (fileSize > -1)
                    {
                        // import succeeded
                        if (versionFile != null)
                        {
                            // Marks the file done with its size, then reports the version file's
                            // running byte total against the stored update size.
                            versionFile.SetFileToDownloaded(obraroFileRoute, isExeFile, fileSize, true);
                            _msgSender.SendStatusProgressBar(versionFile.SizeDownloaded, versionFile.UpdateSize);
                        }
                    }
                    else
                    {
                        ok = false;
                    }
                }
            }
            // A stop request during the list makes the pass fail even if every copied file
            // succeeded, so the retry loop does not report completed.
            ok = ok && flag.CanContinue;
            return ok;
        }

        //===================================================================================
        private static bool IsInsideDir(string baseDir, string path)
        //===================================================================================
        {
            // The base gets exactly one trailing separator, so a sibling such as C:\pkg2\a is not
            // taken as inside C:\pkg, and a path equal to the base itself does not match.
            // GetFullPath resolves .. first, so C:\pkg\..\x becomes C:\x and fails. The comparison
            // ignores case, and any path error returns false.
            try
            {
                string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        //===================================================================================
        private long GetSizeToDo(USBupdateInfo usbInfo, IEnumerable<string> fileNames)
        //===================================================================================
        {
            // Sums the sizes of the listed files that exist on USB; missing or unreadable ones add
            // nothing, and a null argument gives 0.
            long totalSize = 0;

            if ((usbInfo == null) || (fileNames == null)) return totalSize;

            foreach (string fileName in fileNames)
            {
                string srcPath = System.IO.Path.Combine(usbInfo.PackageUpdatePath, fileName);
                List<string> fileInfo = new List<string>();
                long fileSize = GetFileSize(srcPath, fileInfo);

                if (fileSize > -1)
                {
                    totalSize += fileSize;
                }
            }
            return totalSize;
        }

        //===================================================================================
        private long GetSizeDone(PackageUpdateInfo updateInfo)
        //===================================================================================
        {
            // Returns the stored SizeDownloaded when it is positive. Otherwise it sums the target
            // files the version file lists as downloaded, and stores and saves that sum when it is
            // non-zero. Returns 0 when the version file cannot be read.
            long totalSize = 0;

            XmlVersionFile versionFile = XmlVersionFile.Read(updateInfo, false);
            if (versionFile == null) return totalSize;

            if (versionFile.SizeDownloaded > 0)
            {
                totalSize = versionFile.SizeDownloaded;
            }
            else
            {
                List<string> lijst = versionFile.LijstDownloadedFilesEnExes();

                foreach (string fileName in lijst)
                {
                    string srcPath = System.IO.Path.Combine(updateInfo.DownloadDir, fileName);
                    List<string> fileInfo = new List<string>();
                    long fileSize = GetFileSize(srcPath, fileInfo);

                    if (fileSize > -1)
                    {
                        totalSize += fileSize;
                    }
                }
                if (totalSize > 0)
                {
                    versionFile.SizeDownloaded = totalSize;

                    versionFile.Save(); // try, maar uit loadbalancing wordt de versionfile niet heel vaak weggeschreven
                }
            }
            
            return totalSize;
        }

        #endregion public management
        #region private copy products

        #endregion private copy products
        #region dispose



        /// <summary>
        /// Creates the handler with its owner, message sender and status manager
        /// </summary>
        public USBhandler(Updater parent, StatusDispatcher msgSender, StatusManager statusManager)
        {
            _parent = parent;
            _msgSender = msgSender;
            _statusManager = statusManager;
        }

        /// <summary>
        /// Nullify pointers allowing garbage-collection
        /// </summary>
        public void Vernietig()
        {
            // After this the message sender and status manager are null, so the handler must not
            // be used again.
            _parent = null;
            _msgSender = null;
            _statusManager = null;
        }

        //===================================================================================
        public void ImportPackageUpdates(List<USBupdateInfo> lijst, FlagBase flag)
        //===================================================================================
        {
            // Imports updates in list order and stops at the first one that does not succeed,
            // including a null entry, or when the flag stops. With three updates where the second
            // fails, the third is not attempted.
            int index = -1;
            bool ok = true;
            while ((index < lijst.Count() - 1) && ok && flag.CanContinue)
            {
                index += 1;
                USBupdateInfo usbInfo = Lib.GetItemFromIndex<USBupdateInfo>(lijst, index, null);
                ok = ImportPackageUpdate(usbInfo, flag);
            }
        }

        //===================================================================================
        private bool ImportPackageUpdate(USBupdateInfo usbInfo, FlagBase flag)
        //===================================================================================
        {
            // Points the flag at this update's USB folder, prepares the download folder and
            // version file, then runs the copy attempts. Success marks the version finished. A
            // failure is reported as cancelled when the flag shows a cancel or USB error, and as
            // error otherwise. In both cases the package change is sent and ProcessDownloadInvent
            // runs.
            bool taakSucces = false;
            if (usbInfo != null)
            {
                PackageInfo package = _statusManager.GetPackageFromID(usbInfo.PackageID);

                flag.SetUSBroot(usbInfo.PackageUpdatePath, true);

                PackageUpdateInfo updateInfo = StartImportPackageUpdate(package, usbInfo, flag);

                if (updateInfo != null)
                {
                    enumUpdateTaskStatus result = DoImportattempts(updateInfo, usbInfo, flag);

                    if (result == enumUpdateTaskStatus.completed)
                    {
                        taakSucces = true;
                        XmlVersionFile.ChangeStatus(updateInfo, enumVersionStatus.finished);
                    }
                    else
                    {
                        if (flag.IsCancelled || flag.IsUSBerror)
                        {
                            result = enumUpdateTaskStatus.cancelled;
                        }
                    }

                    _msgSender.SendPackageUpdateChange(updateInfo, -1, enumUpdateTaskType.usbcopy, 
                                                         updateInfo.Route, result);
                    _msgSender.ProcessDownloadInvent(_statusManager);

                }
            }

            return taakSucces;
        }

        //===================================================================================
        private PackageUpdateInfo StartImportPackageUpdate(PackageInfo packageInfo, USBupdateInfo usbInfo, FlagBase flag)
        //===================================================================================
        {
            // Builds the target folder as <package path>\Download\<version>, registers it on the
            // package, checks free disk space, announces the start and prepares version.xml.
            // Returns null when the folder cannot be created, when space is short (logged), or
            // when version.xml could not be prepared (reported as error).
            PackageUpdateInfo result = null;
            string downloadDir = Path.Combine(packageInfo.PackagePath, "Download", usbInfo.Version);

            if (InitDownloadDir(downloadDir))
            {
                result = packageInfo.AddOrRefresh(downloadDir);

                if (!_parent.TestFreeSpace(enumUpdateTaskType.usbcopy, result, flag))
                {
                    HTTPShandler.LogInsufficientDiskSpace(_statusManager, result, enumUpdateTaskType.usbcopy, flag);
                    result = null;
                }
                else
                {
                    _msgSender.SendPackageUpdateChange(result, -1, enumUpdateTaskType.usbcopy, result.Route, enumUpdateTaskStatus.start);

                    if (!InitVersionFile(usbInfo, result, flag))
                    {
                        _msgSender.SendPackageUpdateChange(result, -1, enumUpdateTaskType.usbcopy, result.Route, enumUpdateTaskStatus.error);
                        result = null;

                    } // versionfile initteren
                }
            } // downloaddir kon gecreert worden
            return result;
        }

        //===================================================================================
        private bool InitDownloadDir(string downloadDir)
        //===================================================================================
        {
            // CreateDirectory also succeeds for an existing folder; success is confirmed by
            // checking existence afterwards, and any exception gives false.
            bool succes = false;
            try
            {
                Directory.CreateDirectory(downloadDir);
                succes = Directory.Exists(downloadDir);
            }
            catch
            {
                succes = false;
            }
            return succes;
        }



        //===================================================================================
        private bool InitVersionFile(USBupdateInfo usbInfo, PackageUpdateInfo updateInfo, FlagBase flag)
        //===================================================================================
        {
            // Reuses a version.xml that already reads in the download folder, so a later run keeps
            // its record of downloaded files; only when none reads is it copied from the USB
            // folder. Either way the version status is then set to downloading.
            bool ok = false;
            XmlVersionFile file = XmlVersionFile.Read(updateInfo, true);
            if (file != null)
            {
                ok = true;
            }
            else
            {
                string srcPath = Path.Combine(usbInfo.PackageUpdatePath, "version.xml");
                string trgPath = Path.Combine(updateInfo.DownloadDir, "version.xml");
                bool srcIsNew = !File.Exists(srcPath);
                bool trgIsNew = !File.Exists(trgPath);
                long fileSize = GetFileSize(srcPath, new List<string>());
                ok = DoCopyFile(updateInfo, srcPath, srcIsNew, trgPath, trgIsNew, fileSize, flag);

            }
            XmlVersionFile.ChangeStatus(updateInfo, enumVersionStatus.downloading);
            return ok;
        }

        #endregion dispose
    }
}
