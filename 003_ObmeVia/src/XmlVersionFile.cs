/*
 * Reads, builds and updates the XML version document kept in a package's download directory and in
 * the archive. The document records the package identity, download status, retry counters, patch
 * approval state, and lists of files and directories to update, rename, delete or repair. Create
 * or CreateDummy builds a new document, and the Add methods fill its lists. During download,
 * SetFileToDownloaded moves entries from updatedFiles to filesComplete. During install, the
 * Set...Replaced/Copied/Deleted/Renamed methods put a flag attribute on each handled item, and
 * GetList then skips that item by default. The report methods turn the lists and two snapshot
 * trees into text tables that are stored as header comments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    /// <summary>
    /// Works on the XDocument held by XmlFileBase (_xDoc, RootNode, FilePath) and relies on its
    /// Save, GetChild, GetOrCreateChild and element-value helpers. Most setters change only the
    /// in-memory document, so nothing reaches disk until Save runs or a doSave/save argument is
    /// true.
    /// </summary>
    public class XmlVersionFile : XmlFileBase
    {
        /// <summary>
        /// Left margin put before every table row in the generated reports. cHeaderSpace below
        /// indents the header and summary lines.
        /// </summary>
        private string cTabMargin = "          ";
        private string cHeaderSpace = "     ";
        /// <summary>
        /// Column widths for the report tables. PadRight and PadLeft never truncate, so a package
        /// ID longer than 15 characters pushes the later columns of that row to the right.
        /// </summary>
        private const int cKolTelling = 5;
        private const int cKolPackageID = 15;
        private const int cKolPackageVersion = 9;
        private const int cKolAppCode = 20;
        private const int cKolAppLang = 5;
        private const int cKolAppVersion = 9;

        /// <summary>
        /// Element and attribute names used in the document. Several elements carry both text and
        /// attributes. downloadStatus holds the status text plus the size attributes, versionID
        /// holds the ID plus logID and CreateUpdateType, and approval holds the approval state plus
        /// its three dates.
        /// </summary>
        public const string ndRoot = "version";
        public const string ndDownloadStatus = "downloadStatus";
        public const string ndForceUpdate = "forceUpdate";
        public const string ndVersionPackage = "versionPackage";
        public const string ndPackageCountry = "packageCountry";
        public const string ndPackageID = "packageID";
        public const string ndDescription = "description";
        /// <summary>
        /// Root attribute written by Create with the monitor version literal.
        /// </summary>
        private const string attMonVersion = "MonitorVersion";
        public const string attDateCreated = "DateCreated";
        public const string attUpdateSize = "updateSize";
        public const string attSizeDownloaded = "sizeDownloaded";
        public const string ndDownloadCount = "downloadCount";
        public const string attLastFailedDownload = "dateLastFailedDownload";
        public const string ndIsPatch = "isPatch";
        public const string attTargetVersion = "targetVersion";
        public const string ndApproval = "approval";
        public const string attPatchCreateDate = "createDate";
        public const string attPatchSendDate = "sendDate";
        public const string attPatchAprovalDate = "approvalDate";
        public const string ndOnlineDirectory = "onlineDirectory";
        public const string ndVersionID = "versionID";
        public const string attCreateUpdateType = "CreateUpdateType";
        public const string attLogID = "logID";
        public const string ndInsufficientDiskSpaceDate = "insufficientDiskSpaceDate";
        public const string ndRestartInterruptDate = "restartInterruptDate";
        public const string ndSystemInfoLog = "systemInfoLog";
        public const string attDateLastSystemInfoLog = "dateLastLog";
        public const string ndUpdatedFiles = "updatedFiles";
        public const string ndFilesComplete = "filesComplete";
        public const string ndRenamedFiles = "renamedFiles";
        public const string ndDeletedFiles = "deletedFiles";
        public const string ndDeletedDirectories = "deletedDirectories";
        public const string ndRenamedDirectories = "renamedDirectories";
        /// <summary>
        /// Parent element for files queued for XML repair. Its items are read by LijstXmlRepairs
        /// and flagged by SetXmlRepaired.
        /// </summary>
        private const string ndXmlRepairs = "xmlRepairs";
        public const string ndExecutable = "executable";
        public const string ndFile = "file";
        public const string ndDirectory = "directory";
        public const string ndNewname = "newname";
        /// <summary>
        /// Text values stored in the downloadStatus element. GetStatus and SetStatus translate them
        /// to and from enumVersionStatus.
        /// </summary>
        private const string cStatusApproval = "approval";
        private const string cStatusWaiting = "waiting";
        private const string cStatusDownloading = "downloading";
        private const string cStatusFinished = "finished";
        private const string cStatusInstalling = "installing";
        private const string cStatusDone = "done";
        /// <summary>
        /// A list item counts as handled once this attribute holds any non-empty text. The values
        /// below are written by GetFlagString.
        /// </summary>
        private const string atFlag = "flag";
        private const string cFlagValueDone = "done";
        private const string cFlagValueSkip = "skip";
        private const string cFlagValueError = "error";
        private const string cFlagValueExcluded = "option_excluded";
        /// <summary>
        /// Attribute on the forceUpdate element, written by SetPriorityMenuVersion.
        /// </summary>
        private static string atMenuVersion = "menuVersion";
        /// <summary>
        /// Attributes on updatedFiles items: snapStatus separates new files from replaced ones in
        /// the counts and reports, and snapSize holds the byte size that is summed.
        /// </summary>
        private const string atSnapStatus = "snapStatus";
        private const string atSnapSize = "snapSize";
        private const string cSnapStatusNew = "new";
        private const string cSnapStatusReplace = "replace";
        /// <summary>
        /// Attribute on list items naming the package an item belongs to. CheckIsValidPackageID
        /// uses it to filter optional packages.
        /// </summary>
        private const string atPackageID = "packageID";
        /// <summary>
        /// The optional element holds one package child per optional package ID. It is filled by
        /// SetOptionalPackages and read by IsOptional.
        /// </summary>
        private const string ndOptional = "optional";
        private const string ndPackage = "package";
        public const string ndVersionMenu = "versionMenu";


        /// <summary>
        /// Only passes the path and document to XmlFileBase. Use Read, Create or CreateDummy to get
        /// a loaded or initialised instance.
        /// </summary>
        public XmlVersionFile(string filePath, XDocument doc) : base(filePath, doc)
        {
        }

        /// <summary>
        /// Looks for version.xml in update.DownloadDir. A null update returns null without touching
        /// the file system.
        /// </summary>
        public static XmlVersionFile Read(PackageUpdateInfo update, bool withCheckFileExists = false)
        {
            XmlVersionFile rV = null;
            if (update != null)
            {
                string pad = Path.Combine(update.DownloadDir, "version.xml");
                rV = XmlVersionFile.Read(pad, withCheckFileExists);
            }
            return rV;
        }

        public static XmlVersionFile Read(string path, bool withCheckFileExists = false)
        {
            XmlVersionFile rV = null;
            // With withCheckFileExists false, DoRead is called even for an empty or missing path,
            // so its behaviour in that case decides the result. With true, a missing file gives
            // null.
            if (!withCheckFileExists || (!string.IsNullOrEmpty(path) && File.Exists(path)))
            {
                rV = DoRead<XmlVersionFile>(path);
            }
            return rV;
        }

        /// <summary>
        /// Same as Read(update) but takes the package directory directly. A null or empty path
        /// gives null.
        /// </summary>
        public static XmlVersionFile ReadFromPackagePath(string packagePath, bool withCheckFileExists = false)
        {
            XmlVersionFile rV = null;
            if (!string.IsNullOrEmpty(packagePath))
            {
                string pad = Path.Combine(packagePath, "version.xml");
                rV = XmlVersionFile.Read(pad, withCheckFileExists);
            }
            return rV;
        }

        /// <summary>
        /// Changes FilePath for good, so every later Save also writes to the new location. An empty
        /// argument changes nothing and writes nothing.
        /// </summary>
        public void SaveAs(string filePad)
        {
            if (!string.IsNullOrEmpty(filePad))
            {
                FilePath = filePad;
                Save();
            }
        }

        #region properties
        /// <summary>
        /// Stored as an attribute of the downloadStatus element, with -1 when absent.
        /// SetStatus(unknown) removes that element, and this value goes with it.
        /// </summary>
        public long UpdateSize
        {
            get
            {
                return XmlFileBase.GetLongAttribute(GetChild(ndDownloadStatus), attUpdateSize, -1);
            }
            set
            {
                SetStringAttribute(GetOrCreateChild(ndDownloadStatus), attUpdateSize, value.ToString());
            }
        }

        /// <summary>
        /// Running total added to by SetFileToDownloaded. It reads 0 when absent and sits on the
        /// same downloadStatus element as the status text.
        /// </summary>
        public long SizeDownloaded
        {
            get
            {
                return XmlFileBase.GetLongAttribute(GetChild(ndDownloadStatus), attSizeDownloaded, 0);
            }
            set
            {
                SetStringAttribute(GetOrCreateChild(ndDownloadStatus), attSizeDownloaded, value.ToString());
            }
        }
        

        /// <summary>
        /// Zet op het versieformulier aan welke versie de versiecontrole van ixnodex moet voldoen, voordat de update voorrang krijgt.
        /// </summary>
        public void SetPriorityMenuVersion(string version)
        {
            // Writes the menuVersion attribute on the forceUpdate element, whose text holds the
            // priority flag set by SetPriorityFlag.
            XElement prioNode = GetOrCreateChild(ndForceUpdate);
            if (prioNode != null)
            {
                prioNode.SetAttributeValue(atMenuVersion, version);
            }
        }

        /// <summary>
        /// Stores the integer as element text. IsPriorityUpdate compares against the string "1", so
        /// SetPriorityFlag(2, …) does not make the update a priority one.
        /// </summary>
        public void SetPriorityFlag(int value, bool doSave)
        {
            SetElementValue(ndForceUpdate, value.ToString());
            if (doSave)
            {
                Save();
            }
        }

        public bool IsPriorityUpdate
        {
            get
            {
                return (GetElementValue(ndForceUpdate, String.Empty) == "1");
            }
        }

        /// <summary>
        /// Reports whether any unhandled work is left. Flagged items are skipped by GetList, so
        /// finished work does not count. The version file itself and data/MenuConfig.xml are
        /// ignored among the updated files, so a document that only refreshes those two reports no
        /// changes.
        /// </summary>
        public bool HasChanges()
        {
            string uit1 = "version.xml";
            string uit2 = Path.Combine("data", "MenuConfig.xml");
            string[] uitz = { uit1, uit2  };
            // Example: updated files version.xml and bin\a.dll, plus one file to delete, give 1 +
            // 1 + 0 + 0 + 0 = 2 > 0, which is true.
            return LijstUpdatedFilesEnExes().Where(x => !Lib.LijstBevatString(uitz, x)).Count() + LijstFilesToDelete().Count() +
                LijstFilesToRename().Count() + LijstDirectoriesToDelete().Count() + LijstDirectoriesToRename().Count() > 0;
        }

        /// <summary>
        /// Counts updated file and executable nodes, flagged ones included, whose file-name part
        /// matches fileName. Nodes with the same full path were merged first by
        /// LijstNodesUpdatedFilesEnExes.
        /// </summary>
        public int CountFiles(string fileName)
        {
            return this.LijstNodesUpdatedFilesEnExes(false).Where(x => Lib.IsGelijk(Path.GetFileName(x.Value), fileName)).Count();
        }

        /// <summary>
        /// Replaces every updatedFiles node whose file name matches with a single executable node
        /// carrying the given size and snapStatus replace. The new node's value is fileName as
        /// passed, not the path of a removed node.
        /// </summary>
        public void IxnoDexFileToExecutable(string fileName, long size)
        {
            // The query is materialised with ToList before the loop, so removing nodes does not
            // disturb the enumeration.
            List<XElement> lijst = this.LijstNodesUpdatedFilesEnExes(false).Where(x => Lib.IsGelijk(Path.GetFileName(x.Value), fileName)).ToList();
            int i = lijst.Count();
            while (i > 0)
            {
                i--;
                XElement nd = lijst[i];   
                nd.Remove();
            }
            // AddToList sets no packageID attribute here. GetDownloadPackageID therefore returns
            // empty for this item, and CheckIsValidPackageID accepts it.
            XElement exe = this.AddToList(ndUpdatedFiles, ndExecutable, fileName);
            exe.SetAttributeValue(atSnapSize, size);
            exe.SetAttributeValue(atSnapStatus, cSnapStatusReplace);
        }

        /// <summary>
        /// Text of the versionID element. Create sets it from a timestamp, CreateDummy from a GUID,
        /// and SetPatch from UniqueID.
        /// </summary>
        public string VersionID
        {
            get
            {
                return GetElementValue(ndVersionID, string.Empty);
            }
            set
            {
                SetElementValue(ndVersionID, value);
            }
        }

        /// <summary>
        /// Attribute on the versionID element, with -1 when absent. It is set only through
        /// SetWaitForApproval.
        /// </summary>
        public long LogID
        {
            get
            {
                return XmlFileBase.GetLongAttribute(GetChild(ndVersionID), attLogID, -1);
            }
            private set
            {
                SetStringAttribute(GetOrCreateChild(ndVersionID), attLogID, value.ToString());
            }
        }

        /// <summary>
        /// Enum attribute on versionID. It falls back to localfiles when missing, as parsed by
        /// XmlFileBase.GetEnumAttribute.
        /// </summary>
        public enumSnapshotSourceType CreateUpdateType
        {
            get
            {
                return XmlFileBase.GetEnumAttribute<enumSnapshotSourceType>(GetChild(ndVersionID), attCreateUpdateType, enumSnapshotSourceType.localfiles);
            }
            set
            {
                SetStringAttribute(GetOrCreateChild(ndVersionID), attCreateUpdateType, value.ToString());
            }
        }

        /// <summary>
        /// Raw forceUpdate text, empty when missing. IsPriorityUpdate is the boolean view of the
        /// same element.
        /// </summary>
        public string PriorityFlag
        {
            get { return GetElementValue(ndForceUpdate, string.Empty); }
        }
        #endregion

        #region onderhoud
        /// <summary>
        /// Once DownloadCount has reached AppPars.MaxDownloadCount, downloading stays blocked until
        /// RetryDownloadPeriod has passed since DateLastFailedDownload. The counter is then reset
        /// and saved. Example with a maximum of 3: count 3 and an old failure resets to 0 and
        /// returns true; count 3 and a recent failure returns false.
        /// </summary>
        public bool CanDownload()
        {
            if (DownloadCount >= AppPars.MaxDownloadCount && Lib.DateExceedsPeriod(DateLastFailedDownload, AppPars.RetryDownloadPeriod))
            {
                ResetDownloadCount(true);
            }
            return (DownloadCount < AppPars.MaxDownloadCount);
        } 
    
        /// <summary>
        /// Reads a fresh copy from disk, changes its status and saves it. An instance of the same
        /// file loaded earlier still holds the old status and writes that back if it is saved
        /// later.
        /// </summary>
        public static void ChangeStatus(PackageUpdateInfo updateInfo, enumVersionStatus status)
        {
            XmlVersionFile vf = Read(updateInfo);
            if (vf != null)
            {
                vf.SetStatus(status, true);
            }
        }

        /// <summary>
        /// Returns an empty string when Read gives no document.
        /// </summary>
        public static string GetOnlineDirectory(PackageUpdateInfo updateInfo)
        {
            string rV = string.Empty;
            XmlVersionFile vf = Read(updateInfo);
            if (vf != null)
            {
                rV = vf.OnlineDirectory;
            }
            return rV;
        }

        /// <summary>
        /// Uses the existence check, so a missing patch file returns null instead of reaching
        /// DoRead.
        /// </summary>
        public static XmlVersionFile GetPatchFileFromObraroRoot(string obraroRootDirectory)
        {
            XmlVersionFile rV = null;
            if (!string.IsNullOrEmpty(obraroRootDirectory))
            {
                string pad = AppPars.GetPatchFilePath(obraroRootDirectory);
                rV = Read(pad, true);
            }
            return rV;
        }


        /// <summary>
        /// Reads root/version.xml without an existence check. The key is built from FinalVersion,
        /// so a patch document reports its target version.
        /// </summary>
        public static string GetReleaseKeyFromObraroRoot(string obraroRootDirectory)
        {
            string rV = string.Empty;
            if (!string.IsNullOrEmpty(obraroRootDirectory))
            {
                string pad = Path.Combine(obraroRootDirectory, "version.xml");
                XmlVersionFile xmlVersionFile = Read(pad);
                if (xmlVersionFile != null)
                {
                    rV = xmlVersionFile.GetReleaseKey();   
                }
            }
            return rV;
        }
        #endregion

        /// <summary>
        /// Reads without an existence check and returns VersionID, or an empty string when Read
        /// gives null.
        /// </summary>
        public static string GetVersionID(string path)
        {
            string rV = string.Empty;
            XmlVersionFile vf = Read(path, false);
            if (vf != null)
            {
                rV = vf.VersionID;
            }
            return rV;
        }

        /// <summary>
        /// Returns "0.0" when the file is missing. Path.Combine throws ArgumentNullException when
        /// packagePath is null, since that argument is not checked.
        /// </summary>
        public static string GetPackageVersion(string packagePath)
        {
            string rv = "0.0";
            string pad = Path.Combine(packagePath, "version.xml");
            XmlVersionFile vvd = Read(pad, true);
            if (vvd != null)
            {
                rv = vvd.PackageVersion;
            }
            return rv;
        }

        /// <summary>
        /// Bevat het opgegeven versieformulier een niet afgegeven status?
        /// </summary>
        public static bool IsReadyForDownload(enumVersionStatus status)
        {
            return (status == enumVersionStatus.waiting || status == enumVersionStatus.downloading);
        }

        /// <summary>
        /// installing is accepted as well as finished, so a document still marked installing
        /// qualifies for install again.
        /// </summary>
        public static bool IsReadyForInstall(enumVersionStatus status)
        {
            return (status == enumVersionStatus.finished || status == enumVersionStatus.installing);
        }    

        #region header en overzichten
        /// <summary>
        /// Builds a text block with the release key, the current time, the monitor version, the two
        /// snapshot sources and the start release, and passes it to AddHeaderComment. The release
        /// key comes from FinalVersion, so patches show their target version.
        /// </summary>
        public void AddHeader(XmlSnapshotCompareRequest request, string startRelease)
        {
            string header = string.Empty;
            header += Environment.NewLine + cHeaderSpace + "Version file for update:   " + GetReleaseKey();
            header += Environment.NewLine + cHeaderSpace + "Date:                      " + Lib.GetDateTimeString();
            header += Environment.NewLine + cHeaderSpace + "Monitorversion:            5.5.7.5";
            header += Environment.NewLine;
            header += Environment.NewLine + cHeaderSpace + "Sources:";
            header += Environment.NewLine + cHeaderSpace + "  Snapshot (new):  " + SnapshotReader.GetSourceDesc(request.SnapshotNode);
            header += Environment.NewLine + cHeaderSpace + "  Reference (old): " + SnapshotReader.GetSourceDesc(request.ReferenceNode);
            header += Environment.NewLine;
            header += Environment.NewLine + cHeaderSpace + "The instructions are based upon the differences with release: " + startRelease;
            AddHeaderComment(header, false);
        }

        /// <summary>
        /// Counts and sizes only unflagged updated items, so after partial processing the figures
        /// cover the remaining work. The same text is stored as a header comment and returned to
        /// the caller.
        /// </summary>
        public string AddTelling()
        {
            string rV = string.Empty;
            int countNew = CountFilesNew();
            int countReplace = CountFilesReplace();
            long sizeNew = SnapSizeFilesNew();
            long sizeReplace = SnapSizeFilesReplace();
            long countDirsDelete = LijstDirectoriesToDelete().Count;
            long countFilesDelete = LijstFilesToDelete().Count;
            rV += Environment.NewLine;
            // Count is padded to 4 and the formatted size to 14, so the columns line up with the
            // underline row below for counts up to 9999.
            rV += Environment.NewLine + cHeaderSpace + "Files new:                  " + countNew.ToString().PadLeft(4) + Utils.BytesToOms(sizeNew).PadLeft(14);
            rV += Environment.NewLine + cHeaderSpace + "Files to be replaced:       " + countReplace.ToString().PadLeft(4) + Utils.BytesToOms(sizeReplace).PadLeft(14);
            rV += Environment.NewLine + cHeaderSpace + "                            ____" + "_______".PadLeft(14);
            // Total sums both counts and both sizes, then adds the raw byte count in parentheses,
            // for example "  (1048576 bytes)".
            rV += Environment.NewLine + cHeaderSpace + "Total:                      " + (countNew + countReplace).ToString().PadLeft(4) + Utils.BytesToOms(sizeNew + sizeReplace).PadLeft(14) + "  (" + (sizeNew + sizeReplace).ToString() + " bytes)";
            rV += Environment.NewLine;
            rV += Environment.NewLine + cHeaderSpace + "Directories to be deleted:  " + countDirsDelete.ToString().PadLeft(4);
            rV += Environment.NewLine + cHeaderSpace + "Files to be deleted:        " + countFilesDelete.ToString().PadLeft(4);
            rV += Environment.NewLine;
            AddHeaderComment(rV, true);
            return rV;
        }

        /// <summary>
        /// Unflagged updated nodes marked snapStatus new that have a non-empty path. The paths come
        /// back with a leading backslash removed.
        /// </summary>
        public IEnumerable<string> NewFilePaths()
        {
            return this.LijstNodesUpdatedFilesEnExes(true).Where(x => IsSnapStatusNew(x)).Where(n => !string.IsNullOrEmpty(n.Value)).Select(p => p.Value);
        }

        /// <summary>
        /// Same selection as NewFilePaths but for snapStatus replace.
        /// </summary>
        public IEnumerable<string> UpdatedFilePaths()
        {
            return this.LijstNodesUpdatedFilesEnExes(true).Where(x => IsSnapStatusReplace(x)).Where(n => !string.IsNullOrEmpty(n.Value)).Select(p => p.Value);
        }

        /// <summary>
        /// Unflagged delete-file items with a non-empty value. Used by AddAppMutaties to find apps
        /// with removed files.
        /// </summary>
        public IEnumerable<string> DeletedFilePaths()
        {
            return LijstNodesFilesToDelete(true).Where(n => !string.IsNullOrEmpty(n.Value)).Select(p => p.Value);
        }

        public IEnumerable<string> DeletedDirPaths()
        {
            return LijstNodesDirectoriesToDelete(true).Where(n => !string.IsNullOrEmpty(n.Value)).Select(p => p.Value);
        }

        /// <summary>
        /// Compares the app and menu nodes of a new snapshot (rootNode) with a reference snapshot
        /// (refRootNode), both indexed by relative path. It builds up to six tables, adds them to
        /// the document as one header comment, saves, and returns the text.
        /// </summary>
        public string AddAppMutaties(XElement rootNode, XElement refRootNode)
        {
            string rV = string.Empty;
            // All file and directory paths are lowercased once here. The later matching calls
            // Lib.IO.FileIsInDir and DirIsInDir with these lowercased values.
            IEnumerable<string> pathListOfNewFiles = NewFilePaths().Select(x => x.ToLower());
            IEnumerable<string> pathListOfChangedFiles = UpdatedFilePaths().Select(x => x.ToLower());
            IEnumerable<string> pathListOfDeletedFiles = DeletedFilePaths().Select(x => x.ToLower());
            IEnumerable<string> pathListOfDeletedDirs = DeletedDirPaths().Select(x => x.ToLower());

            Dictionary<string, XElement> dictAllAppNodes = SnapshotReader.GetPathIndexAppNodes(rootNode);
            Dictionary<string, XElement> dictAllRefAppNodes = SnapshotReader.GetPathIndexAppNodes(refRootNode);
            Dictionary<string, XElement> dictAllMenuNodes = SnapshotReader.GetPathIndexedMenuNodes(rootNode);
            Dictionary<string, XElement> dictAllRefMenuNodes = SnapshotReader.GetPathIndexedMenuNodes(refRootNode);

            // An app is new when its path is in the snapshot but not in the reference.
            List<string> pathListOfNewApps = dictAllAppNodes.Keys.Where(x => !dictAllRefAppNodes.Keys.Contains(x)).ToList();
            Dictionary<string, XElement> dictNewAppNodes = dictAllAppNodes.Where(x => pathListOfNewApps.Contains(x.Key)).ToDictionary(d => d.Key, d => d.Value);
            string tabNewApps = CreateAppTabel(dictNewAppNodes);

            // An app counts as deleted only when its reference path relates, through IsDirDeleted,
            // to a directory in the delete list. An app merely absent from the new snapshot is not
            // listed here.
            List<string> pathListOfDeletedApps = dictAllRefAppNodes.Keys.ToList().Where(x => IsDirDeleted(x, pathListOfDeletedDirs)).ToList();
            Dictionary<string, XElement> dictDeletedAppNodes = dictAllRefAppNodes.Where(x => pathListOfDeletedApps.Contains(x.Key)).ToDictionary(d => d.Key, d => d.Value);
            string tabDeletedApps = CreateAppTabel(dictDeletedAppNodes);

            // Kept apps are those present in both snapshots. Only these are checked for file
            // changes.
            List<string> pathListOfKeptApps = dictAllAppNodes.Keys.Where(x => dictAllRefAppNodes.ContainsKey(x)).ToList();
            Dictionary<string, XElement> dictKeptAppNodes = dictAllAppNodes.Where(x => pathListOfKeptApps.Contains(x.Key)).ToDictionary(d => d.Key, d => d.Value);

            List<string> pathListOfNewMenus = dictAllMenuNodes.Keys.Where(x => !dictAllRefMenuNodes.ContainsKey(x)).ToList();
            Dictionary<string, XElement> dictNewMenuNodes = dictAllMenuNodes.Where(x => pathListOfNewMenus.Contains(x.Key)).ToDictionary(d => d.Key, d => d.Value);
            string tabNewMenus = CreateMenuTabel(dictNewMenuNodes);

            // Menus are marked deleted by the same directory rule as apps.
            List<string> pathListOfDeletedMenus = dictAllRefMenuNodes.Keys.ToList().Where(x => IsDirDeleted(x, pathListOfDeletedDirs)).ToList();
            Dictionary<string, XElement> dictDeletedMenuNodes = dictAllRefMenuNodes.Where(x => pathListOfDeletedMenus.Contains(x.Key)).ToDictionary(d => d.Key, d => d.Value);
            string tabDeletedMenus = CreateMenuTabel(dictDeletedMenuNodes);

            List<string> pathListOfKeptMenus = dictAllMenuNodes.Keys.Where(x => dictAllRefMenuNodes.ContainsKey(x)).ToList();
            Dictionary<string, XElement> dictKeptMenuNodes = dictAllMenuNodes.Where(x => pathListOfKeptMenus.Contains(x.Key)).ToDictionary(d => d.Key, d => d.Value);

            // CreateAppChangeTabel fills dictChangedAppNodes as an output. This must happen before
            // CreateMenuChangeTabel, which uses the changed-app paths to find affected menus.
            Dictionary<string, XElement> dictChangedAppNodes = new Dictionary<string, XElement>();
            string tabAppChanges = CreateAppChangeTabel(dictKeptAppNodes, pathListOfNewFiles, pathListOfChangedFiles, pathListOfDeletedFiles, pathListOfDeletedDirs, dictChangedAppNodes);
            List<string> pathListOfChangedApps = dictChangedAppNodes.Keys.ToList();

            Dictionary<string, XElement> dictChangedMenuNodes = new Dictionary<string, XElement>();
            string tabMenuChanges = CreateMenuChangeTabel(dictKeptMenuNodes, pathListOfNewApps, pathListOfChangedApps, pathListOfDeletedApps, dictChangedMenuNodes);

            // Sections are added in this fixed order. AddTabel drops any table whose text is
            // empty, so missing sections leave no title behind.
            rV = AddTabel(tabNewMenus, "NEW MENUS:", rV);
            rV = AddTabel(tabMenuChanges, "APP CHANGES PER MENU", rV);
            rV = AddTabel(tabDeletedMenus, "MENUS TO BE DELETED:", rV);
            rV = AddTabel(tabNewApps, "NEW APPS:", rV);
            rV = AddTabel(tabAppChanges, "FILE CHANGES PER APP:", rV);
            rV = AddTabel(tabDeletedApps, "APPS TO BE DELETED", rV);
            if (rV != null)
            {
                // The combined text is stored as a header comment and the document is written to
                // disk.
                AddHeaderComment(rV, true);
                Save();
            }
            return rV;
        }

        /// <summary>
        /// Appends a title line, the table and three line breaks to the running text. An empty
        /// table returns curTotaalTekst unchanged.
        /// </summary>
        private string AddTabel(string tabelTekst, string tabelOms, string curTotaalTekst)
        {
            string rV = curTotaalTekst;
            if (!string.IsNullOrEmpty(tabelTekst))
            {
                rV += Environment.NewLine + cHeaderSpace + tabelOms + Environment.NewLine + tabelTekst + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            }
            return rV;
        }

        /// <summary>
        /// For each kept menu, counts the new, changed and deleted app paths that
        /// Lib.IO.FileIsInDir places under the menu's path. Only menus with at least one hit get a
        /// row and are recorded in targetDict.
        /// </summary>
        private string CreateMenuChangeTabel(Dictionary<string, XElement> dictKeptMenuNodes, IEnumerable<string> pathListOfNewApps, IEnumerable<string> pathListOfChangedApps, IEnumerable<string> pathListOfDeletedApps, Dictionary<string, XElement> targetDict)
        {
            string rV = string.Empty;
            string rijen = string.Empty;
            foreach (string relPad in dictKeptMenuNodes.Keys)
            {
                int countNew = pathListOfNewApps.Count(x => Lib.IO.FileIsInDir(relPad, x));
                int countChanged = pathListOfChangedApps.Count(x => Lib.IO.FileIsInDir(relPad, x));
                int countDeleted = pathListOfDeletedApps.Count(x => Lib.IO.FileIsInDir(relPad, x));
                if (countNew + countChanged + countDeleted > 0)
                {
                    XElement menuNode = dictKeptMenuNodes[relPad];
                    // Keys come from a dictionary, so they are unique within one call.
                    // Dictionary.Add still throws if targetDict already held the key before the
                    // call.
                    targetDict.Add(relPad, menuNode);
                    string newOms = countNew == 0 ? "" : countNew.ToString();
                    string changedOms = countChanged == 0 ? "" : countChanged.ToString();
                    // Deleted apps show a marker rather than a count. Example: 2 new, 0 changed, 1
                    // deleted gives "    2", five spaces and "   Y " in the three count columns.
                    string deletedOms = countDeleted == 0 ? "" : " Y ";
                    string packageID = SnapshotReader.GetPackageID(menuNode);
                    string packageVersion = SnapshotReader.GetPackageVersion(menuNode);
                    string packageName = SnapshotReader.GetPackageName(menuNode, true);
                    rijen += Environment.NewLine + cTabMargin + "| " + packageID.PadRight(cKolPackageID) + " | " + packageVersion.PadRight(cKolPackageVersion) + " | " + newOms.PadLeft(cKolTelling) + " | " + changedOms.PadLeft(cKolTelling) + " | " + deletedOms.PadLeft(cKolTelling) + " | " + packageName;
                }
            }
            if (!string.IsNullOrEmpty(rijen))
            {
                // Headings are left-aligned with PadRight while row counts are right-aligned with
                // PadLeft, both to the same width of 5.
                rV += Environment.NewLine + cTabMargin + "| " + "PACKAGE".PadRight(cKolPackageID) + " | " + "VERSION".PadRight(cKolPackageVersion) + " | " + "NEW".PadRight(cKolTelling) + " | " + "UPD".PadRight(cKolTelling) + " | " + "DEL".PadRight(cKolTelling) + " | NAME";
                rV += Environment.NewLine + cTabMargin + new string('+', 100);
                rV += rijen;
            }
            return rV;
        }

        /// <summary>
        /// Same pattern as CreateMenuChangeTabel but for apps, counting new, replaced and deleted
        /// files and deleted directories inside each kept app's path. Apps with a hit are written
        /// to targetDict for the menu table.
        /// </summary>
        private string CreateAppChangeTabel(Dictionary<string, XElement> dictKeptAppNodes, IEnumerable<string> pathListOfNewFiles, IEnumerable<string> pathListOfChangedFiles, IEnumerable<string> pathListOfDeletedFiles, IEnumerable<string> pathListOfDeletedDirs, Dictionary<string, XElement> targetDict)
        {
            string rV = string.Empty;
            string rijen = string.Empty;
            foreach (string relPad in dictKeptAppNodes.Keys)
            {
                int countNew = pathListOfNewFiles.Count(x => Lib.IO.FileIsInDir(relPad, x));
                int countChanged = pathListOfChangedFiles.Count(x => Lib.IO.FileIsInDir(relPad, x));
                int countDeletedFiles = pathListOfDeletedFiles.Count(x => Lib.IO.FileIsInDir(relPad, x));
                int countDeletedDirs = pathListOfDeletedDirs.Count(x => Lib.IO.FileIsInDir(relPad, x));
                if (countNew + countChanged + countDeletedFiles + countDeletedDirs > 0)
                {
                    XElement appNode = dictKeptAppNodes[relPad];
                    targetDict.Add(relPad, appNode);
                    string newOms = countNew == 0 ? "" : countNew.ToString();
                    string changedOms = countChanged == 0 ? "" : countChanged.ToString();
                    // Deleted files and deleted directories share one "Y" column. A count of 0 + 0
                    // leaves it blank.
                    string deletedOms = countDeletedFiles + countDeletedDirs == 0 ? "" : "Y";
                    string appName = SnapshotReader.GetAppNameWithoutPrefix(appNode);
                    rijen += GetTabRijApp(appNode) + newOms.PadLeft(cKolTelling) + " | " + changedOms.PadLeft(cKolTelling) + " | " + deletedOms.PadLeft(cKolTelling) + " | " + appName;
                }
            }
            if (!string.IsNullOrEmpty(rijen))
            {
                rV += GetTabHeaderApp() + "NEW".PadRight(cKolTelling) + " | " + "UPD".PadRight(cKolTelling) + " | " + "DEL".PadRight(cKolTelling) + " | APP NAME";
                rV += Environment.NewLine + cTabMargin + new string('+', 120);
                rV += rijen;
            }
            return rV;
        }

        /// <summary>
        /// Both this header and the row built by GetTabRijApp start with a line break and end in "|
        /// ". Callers append their own extra columns so the fixed columns stay identical across app
        /// tables.
        /// </summary>
        private string GetTabHeaderApp()
        {
            return Environment.NewLine + cTabMargin + "| " + "PACKAGE".PadRight(cKolPackageID) + " | " + "APP CODE".PadRight(cKolAppCode) + " | " + "LANG".PadRight(cKolAppLang) + " | " + "VERSION".PadRight(cKolAppVersion) + " | ";
        }

        /// <summary>
        /// The app code, language and version all come from the app key through Utils helpers. An
        /// empty code is replaced by a visible placeholder so the row does not look shifted.
        /// </summary>
        private string GetTabRijApp(XElement appNode)
        {
            string packageID = SnapshotReader.GetPackageID(appNode);
            string appKey = SnapshotReader.GetAppKey(appNode);
            string appCode = Utils.GetAppCodefromKey(appKey);
            string appLang = Utils.GetAppCountryCodeFromKey(appKey);
            string appVersion = Utils.GetAppVersionFromAppKey(appKey);
            if (string.IsNullOrEmpty(appCode))
            {
                appCode = "   < NONE >  ";
            }
            return Environment.NewLine + cTabMargin + "| " + packageID.PadRight(cKolPackageID) + " | " + appCode.PadRight(cKolAppCode) + " | " + appLang.PadRight(cKolAppLang) + " | " + appVersion.PadRight(cKolAppVersion) + " | ";
        }

        /// <summary>
        /// Lists new or deleted apps with the fixed app columns plus the name. An empty dictionary
        /// returns an empty string, so AddTabel skips the section.
        /// </summary>
        private string CreateAppTabel(Dictionary<string, XElement> dictAppNodes)
        {
            string rV = string.Empty;
            string rijen = string.Empty;
            foreach (string key in dictAppNodes.Keys)
            {
                XElement appNode = dictAppNodes[key];
                string appName = SnapshotReader.GetAppNameWithoutPrefix(appNode);
                rijen += GetTabRijApp(appNode) + appName;
            }
            if (!string.IsNullOrEmpty(rijen))
            {
                rV += GetTabHeaderApp() + "NAME";
                rV += Environment.NewLine + cTabMargin + new string('+', 120);
                rV += rijen;
            }
            return rV;
        }

        /// <summary>
        /// Lists menus with package ID, version and name, using the same 100-character separator as
        /// the menu change table.
        /// </summary>
        private string CreateMenuTabel(Dictionary<string, XElement> dictMenuNodes)
        {
            string rV = string.Empty;
            string rijen = string.Empty;
            foreach (string key in dictMenuNodes.Keys)
            {
                XElement menuNode = dictMenuNodes[key];
                string packageID = SnapshotReader.GetPackageID(menuNode);
                string packageVersion = SnapshotReader.GetPackageVersion(menuNode);
                string packageName = SnapshotReader.GetPackageName(menuNode, true);
                rijen += Environment.NewLine + cTabMargin + "| " + packageID.PadRight(cKolPackageID) + " | " + packageVersion.PadRight(cKolPackageVersion) + " | " + packageName;
            }
            if (!string.IsNullOrEmpty(rijen))
            {
                rV += Environment.NewLine + cTabMargin + "| " + "PACKAGE".PadRight(cKolPackageID) + " | " + "VERSION".PadRight(cKolPackageVersion) + " | NAME";
                rV += Environment.NewLine + cTabMargin + new string('+', 100);
                rV += rijen;
            }
            return rV;
        }

        /// <summary>
        /// Returns false for an empty path or a null list. Otherwise it returns true when
        /// Lib.IO.DirIsInDir holds for any deleted directory and the given path.
        /// </summary>
        private bool IsDirDeleted(string dirPath, IEnumerable<string> deletedDirs)
        {
            bool rV = false;
            if (!string.IsNullOrEmpty(dirPath) && deletedDirs != null)
            {
                rV = deletedDirs.FirstOrDefault(x => Lib.IO.DirIsInDir(x, dirPath)) != null;
            }
            return rV;
        }
        #endregion

        #region package
        public string PackageID
        {
            get { return GetElementValue(ndPackageID, string.Empty); }
        }

        public string PackageCountryCode
        {
            get { return GetElementValue(ndPackageCountry, string.Empty); }
        }

        /// <summary>
        /// Joins ID and country with an underscore. Example: "ABC" and "NL" give "ABC_NL". A
        /// missing country still leaves the trailing underscore.
        /// </summary>
        public string FullPackageID
        {
            get { return PackageID + "_" + PackageCountryCode; }
        }

        /// <summary>
        /// Example: a patch with versionPackage 5.1 and targetVersion 5.2 returns 5.2. A non-patch
        /// returns 5.1.
        /// </summary>
        public string FinalVersion()
        {
            return IsPatch ? TargetVersion : PackageVersion;
        }

        public string GetReleaseKey()
        {
            string packageID = PackageID;
            string countryCode = PackageCountryCode;
            string version = FinalVersion();
            return PackageInfo.GetPackageKey(packageID, countryCode, version);
        }

        /// <summary>
        /// Falls back to the versionMenu element when versionPackage is missing or empty. The
        /// private setter writes only versionPackage and is used by ProcessTargetVersion.
        /// </summary>
        public string PackageVersion
        {
            get
            {
                string rV = GetElementValue(ndVersionPackage, string.Empty);
                if (string.IsNullOrEmpty(rV))
                {
                    rV = GetElementValue(ndVersionMenu, string.Empty);
                }
                return rV;
            }
            private set
            {
                SetElementValue(ndVersionPackage, value);
            }
        }

        /// <summary>
        /// Attribute on the isPatch element, empty when missing. SetPatch sets it and
        /// ProcessTargetVersion copies it into PackageVersion.
        /// </summary>
        public string TargetVersion
        {
            get
            {
                return XmlFileBase.GetStringAttribute(GetChild(ndIsPatch), attTargetVersion, "");
            }
            private set
            {
                SetStringAttribute(GetOrCreateChild(ndIsPatch), attTargetVersion, value);
            }
        }
        #endregion

        #region archief
        /// <summary>
        /// Writes a copy of the current document into the Versions log directory under a new
        /// numbered name when flag.CanContinue is true. The copy is written with DoWriteFile rather
        /// than Save, so FilePath and the original file stay unchanged.
        /// </summary>
        public void SaveToArchive(string rootObraroDir, enumUpdateRoute route, FlagBase flag)
        {
            if (flag.CanContinue)
            {
                string logDir = AppPars.IO.GetLogDir(rootObraroDir, enumLogDirType.Versions);
                // Old-style archive names are converted first, so GetVersionArchiveNumber counts
                // them when choosing the next number.
                ConvertOldArchiveFiles(logDir);
                int archiveNumber = GetVersionArchiveNumber(logDir);
                string versionCode = AppPars.GetVersionFileNameCode(PackageVersion);
                string archivePad = GetArchivePad(logDir, archiveNumber, route, versionCode);
                Lib.IO.CreateFileDir(archivePad);
                XmlFileBase.DoWriteFile(archivePad, _xDoc.ToString());
            }
        }

        /// <summary>
        /// Takes the number between "ver_" and the next underscore in each archive name and returns
        /// the highest plus one. Example: ver_001_u_5_1.xml and ver_007_p_5_2.xml give 8. With no
        /// directory or no matching file, the result is 1.
        /// </summary>
        private static int GetVersionArchiveNumber(string logDir)
        {
            int rV = 1;
            if (Directory.Exists(logDir))
            {
                int prefixLength = "ver_".Length;
                IEnumerable<int> nummers = Directory.GetFiles(logDir, "ver_*.xml")
                    .Select(x => Path.GetFileNameWithoutExtension(x))
                    .Select(x => Path.GetFileNameWithoutExtension(x))
                    .Where(x => x.Length > prefixLength)
                    .Select(x => x.Substring(prefixLength))
                    .Where(x => x.Contains('_'))
                    .Select(x => x.Substring(0, x.IndexOf('_')))
                    .Select(x => Lib.StringToInt(x, -1));
                if (nummers.Count() > 0)
                {
                    rV = nummers.Max() + 1;
                }
            }
            return rV;
        }

        /// <summary>
        /// Example: number 8, route patch and version code "5_2" give "ver_008_p_5_2.xml". The name
        /// is lowercased, and numbers above 999 simply grow past three digits.
        /// </summary>
        private static string GetArchivePad(string logDir, int archiveNumber, enumUpdateRoute route, string versionCode)
        {
            string fileName = "ver_" + archiveNumber.ToString().PadLeft(3, '0') + "_" + GetRouteCode(route) + "_" + versionCode + ".xml";
            fileName = fileName.ToLower();
            return Path.Combine(logDir, fileName);
        }

        /// <summary>
        /// Renames files of the form version_&lt;code&gt;.xml to the numbered scheme with route
        /// update. The number is recomputed for each file, so several old files receive consecutive
        /// numbers.
        /// </summary>
        private void ConvertOldArchiveFiles(string logDir)
        {
            if (Directory.Exists(logDir))
            {
                string baseName = Path.GetFileNameWithoutExtension("version.xml");
                string[] oldFiles = Directory.GetFiles(logDir, baseName + "_*.xml");
                foreach (string oldFile in oldFiles)
                {
                    string naam = Path.GetFileNameWithoutExtension(oldFile);
                    string versionCode = Lib.StripBegin(naam, baseName + "_");
                    if (!string.IsNullOrEmpty(versionCode))
                    {
                        int archiveNumber = GetVersionArchiveNumber(logDir);
                        string newPad = GetArchivePad(logDir, archiveNumber, enumUpdateRoute.update, versionCode);
                        RenameArchiveFile(oldFile, newPad);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the route to a single letter. A route not listed here gives an empty code, which
        /// leaves two adjacent underscores in the archive name.
        /// </summary>
        private static string GetRouteCode(enumUpdateRoute route)
        {
            string rV = "";
            if (route == enumUpdateRoute.none)
            {
                rV = "n";
            }
            else if (route == enumUpdateRoute.patch)
            {
                rV = "p";
            }
            else if (route == enumUpdateRoute.update)
            {
                rV = "u";
            }
            else if (route == enumUpdateRoute.develop)
            {
                rV = "d";
            }
            return rV;
        }

        /// <summary>
        /// Renames only when the source exists, the target does not, and both sit directly in a
        /// folder named VersionHistory. An existing archive is never overwritten, and any exception
        /// from File.Move is ignored.
        /// </summary>
        private void RenameArchiveFile(string sourcePad, string targetPad)
        {
            if (!string.IsNullOrEmpty(sourcePad) && !string.IsNullOrEmpty(targetPad)
                && File.Exists(sourcePad) && !File.Exists(targetPad)
                && ParentFolderHasName(targetPad, "VersionHistory") && ParentFolderHasName(sourcePad, "VersionHistory"))
            {
                try
                {
                    File.Move(sourcePad, targetPad);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Compares the name of the path's immediate parent folder with naam. Any exception while
        /// splitting the path gives false.
        /// </summary>
        private bool ParentFolderHasName(string pad, string naam)
        {
            bool rV = false;
            try
            {
                rV = Lib.IsGelijk(Path.GetFileName(Path.GetDirectoryName(pad)), naam);
            }
            catch
            {
                rV = false;
            }
            return rV;
        }
        #endregion

        #region aanmaken en vullen
        /// <summary>
        /// Starts a fresh document with root element version and fills the identity fields, status
        /// downloading, priority flag 0 and the optional package list. The package ID is split into
        /// ID and country by Utils helpers. The file's directory is created, but nothing is saved.
        /// </summary>
        public static XmlVersionFile Create(string filePath, string packageID, string packageVersion, IEnumerable<string> optionalPackageIDs)
        {
            XmlVersionFile rV = XmlFileBase.DoCreateEmpty<XmlVersionFile>(ndRoot, filePath, null);
            if (rV != null)
            {
                rV.SetStringAttribute(rV.RootNode, attMonVersion, "5.5.7.5");
                rV.SetStringAttribute(rV.RootNode, attDateCreated, Lib.GetDateTimeString());
                rV.SetElementValue(ndPackageID, Utils.GetPackageID(packageID));
                rV.SetElementValue(ndPackageCountry, Utils.GetPackageCountryID(packageID));
                rV.SetElementValue(ndVersionPackage, packageVersion);
                rV.SetStatus(enumVersionStatus.downloading, false);
                rV.SetElementValue(ndForceUpdate, "0");
                rV.SetOptionalPackages(optionalPackageIDs);
                // VersionID is the creation timestamp with dashes and colons removed and the space
                // turned into a dash. If the timestamp reads yyyy-MM-dd HH:mm:ss, the ID becomes
                // yyyyMMdd-HHmmss.
                rV.VersionID = Lib.GetDateTimeString().Replace("-", "").Replace(":", "").Replace(" ", "-");
                Lib.IO.CreateFileDir(filePath);
            }
            return rV;
        }

        /// <summary>
        /// Updates the size of an existing data/MenuConfig.xml entry. When no such entry exists, it
        /// adds one as a new file owned by this document's PackageID.
        /// </summary>
        public void UpdateOrAddMenuConfig(long size)
        {
            string pad = Path.Combine("data", "MenuConfig.xml");
            if (!UpdateFileSize(pad, size))
            {
                AddFile(pad, true, size, PackageID);
            }
        }

        /// <summary>
        /// Searches only file nodes, not executables, and includes flagged ones. It updates the
        /// first match and returns whether one was found.
        /// </summary>
        public bool UpdateFileSize(string name, long size)
        {
            bool rV = false;
            List<XElement> lijst = GetNodeList(ndUpdatedFiles, ndFile, false);
            XElement node = lijst.FirstOrDefault(x => Lib.IsGelijk(x.Value, name));
            if (node != null)
            {
                SetStringAttribute(node, atSnapSize, size.ToString());
                rV = true;
            }
            return rV;
        }

        /// <summary>
        /// Appends a file node without a duplicate check. A size of -1 or lower means unknown: no
        /// snapSize attribute is written and the method returns 0, so callers can sum the results
        /// as the update size.
        /// </summary>
        public long AddFile(string name, bool isNew, long size, string packageID)
        {
            long rV = 0;
            XElement node = AddToList(ndUpdatedFiles, ndFile, name);
            if (node != null)
            {
                string snapStatus = isNew ? cSnapStatusNew : cSnapStatusReplace;
                SetStringAttribute(node, atSnapStatus, snapStatus);
                if (size > -1)
                {
                    SetStringAttribute(node, atSnapSize, size.ToString());
                    rV = size;
                }
                SetStringAttribute(node, atPackageID, packageID);
            }
            return rV;
        }

        /// <summary>
        /// Queues a file for XML repair with its owning package. The item is later flagged by
        /// SetXmlRepaired.
        /// </summary>
        public void AddFileToXmlRepair(string name, string packageID)
        {
            XElement node = AddToList(ndXmlRepairs, ndFile, name);
            if (node != null)
            {
                SetStringAttribute(node, atPackageID, packageID);
            }
        }

        /// <summary>
        /// Rename pairs are stored as consecutive file and newname children of the same parent.
        /// LijstFilesToRename and LijstNewNamesForFileRename return them in matching order, as long
        /// as both halves of a pair are flagged together.
        /// </summary>
        public void AddFileToRename(string curName, string newName)
        {
            AddToList(ndRenamedFiles, ndFile, curName);
            AddToList(ndRenamedFiles, ndNewname, newName);
        }

        /// <summary>
        /// Same pairing scheme as AddFileToRename, using directory and newname children under
        /// renamedDirectories.
        /// </summary>
        public void AddDirectoryToRename(string curName, string newName)
        {
            AddToList(ndRenamedDirectories, ndDirectory, curName);
            AddToList(ndRenamedDirectories, ndNewname, newName);
        }

        public void AddFileToDelete(string name)
        {
            AddToList(ndDeletedFiles, ndFile, name);
        }

        public void AddDirectoryToDelete(string name)
        {
            AddToList(ndDeletedDirectories, ndDirectory, name);
        }
        #endregion

        #region registraties
        /// <summary>
        /// The element text is a retry counter, and -1 means the log was sent. Once
        /// SendSystemUpdateLogPeriod has passed since the stored date, the counter goes back to 0
        /// and the date is renewed. Example with a maximum of 3: counter 2 returns true, 3 returns
        /// false, and -1 returns false until the period passes.
        /// </summary>
        public bool CheckSystemInfoLog(bool save)
        {
            XElement logNode = GetOrCreateChild(ndSystemInfoLog);
            string dateLastLog = XmlFileBase.GetStringAttribute(logNode, attDateLastSystemInfoLog, string.Empty);
            if (Lib.DateExceedsPeriod(dateLastLog, AppPars.SendSystemUpdateLogPeriod))
            {
                logNode.SetAttributeValue(attDateLastSystemInfoLog, Lib.GetDateTimeString());
                logNode.Value = "0";
                if (save)
                {
                    Save();
                }
            }
            int count = Lib.StringToInt(logNode.Value, -1);
            return count >= 0 && count < AppPars.MaxTrySendSystemInfoLogCount;
        }

        /// <summary>
        /// Success sets the counter to -1 and records the date, which blocks further sends until
        /// the period expires. Failure adds one, treating unreadable text as 0.
        /// </summary>
        public void RegisterSendSystemInfoLog(bool success, bool save)
        {
            XElement logNode = GetOrCreateChild(ndSystemInfoLog);
            if (success)
            {
                logNode.Value = "-1";
                logNode.SetAttributeValue(attDateLastSystemInfoLog, Lib.GetDateTimeString());
            }
            else
            {
                int count = Lib.StringToInt(logNode.Value, 0);
                count++;
                logNode.Value = count.ToString();
            }
            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Returns true at most once per InsufficientDiskSpaceLogPeriod and records the date when
        /// it does. With save true, the document is saved even when nothing changed.
        /// </summary>
        public bool RegisterInsufficientSpace(bool save)
        {
            string lastDate = GetElementValue(ndInsufficientDiskSpaceDate, string.Empty);
            bool rV = Lib.DateExceedsPeriod(lastDate, AppPars.InsufficientDiskSpaceLogPeriod);
            if (rV)
            {
                SetElementValue(ndInsufficientDiskSpaceDate, Lib.GetDateTimeString());
            }
            if (save)
            {
                Save();
            }
            return rV;
        }

        /// <summary>
        /// Builds a placeholder version.xml in the update's download directory, with status
        /// downloading.
        /// </summary>
        public static XmlVersionFile CreateDummy(PackageUpdateInfo updateInfo)
        {
            XmlVersionFile rV = null;
            if (updateInfo != null)
            {
                string pad = Path.Combine(updateInfo.DownloadDir, "version.xml");
                rV = CreateDummy(pad, updateInfo.PackageID, updateInfo.PackageVersion, enumVersionStatus.downloading);
            }
            return rV;
        }

        /// <summary>
        /// Creates the placeholder only when the path names an XML file that does not exist yet, in
        /// a directory that does. Otherwise it returns null. The document is not saved here.
        /// </summary>
        public static XmlVersionFile CreateDummy(string filePath, string rootPackageID, string packageVersion, enumVersionStatus status)
        {
            XmlVersionFile rV = null;
            if (CheckDummyFilePath(filePath))
            {
                rV = Create(filePath, rootPackageID, packageVersion, new string[0]);
                rV.SetStatus(status, false);
                string marge = "        ";
                string commentaar = marge + "Dummy created at " + Lib.GetDateTimeString() + Environment.NewLine;
                commentaar += marge + "Monitor version = 5.5.7.5";
                rV.AddHeaderComment(commentaar, false);
                // Replaces the timestamp ID from Create with a GUID in "N" format, which is 32 hex
                // digits without dashes.
                rV.VersionID = Guid.NewGuid().ToString("N");
            }
            return rV;
        }

        private static bool CheckDummyFilePath(string pad)
        {
            return !string.IsNullOrEmpty(pad) && Lib.IO.IsXml(pad) && !File.Exists(pad) && Directory.Exists(Path.GetDirectoryName(pad));
        }

        /// <summary>
        /// Same once-per-period pattern as RegisterInsufficientSpace, using
        /// RestartInterruptLogPeriod and its own date element.
        /// </summary>
        public bool RegisterInterruptedRestart(bool save)
        {
            string lastDate = GetElementValue(ndRestartInterruptDate, string.Empty);
            bool rV = Lib.DateExceedsPeriod(lastDate, AppPars.RestartInterruptLogPeriod);
            if (rV)
            {
                SetElementValue(ndRestartInterruptDate, Lib.GetDateTimeString());
            }
            if (save)
            {
                Save();
            }
            return rV;
        }

        /// <summary>
        /// Counts every attempt, successful or not. Only a failure records the failure date that
        /// CanDownload checks. Example: count 2 and a failed attempt store 3 plus the current time
        /// and return 3.
        /// </summary>
        public int IncreaseDownloadCount(bool success, bool save)
        {
            int rV = DownloadCount + 1;
            SetElementValue(ndDownloadCount, rV.ToString());
            if (!success)
            {
                DateLastFailedDownload = Lib.GetDateTimeString();
            }
            if (save)
            {
                Save();
            }
            return rV;
        }

        /// <summary>
        /// Sets the counter to 0 but keeps DateLastFailedDownload.
        /// </summary>
        public int ResetDownloadCount(bool save)
        {
            SetElementValue(ndDownloadCount, "0");
            if (save)
            {
                Save();
            }
            return 0;
        }

        /// <summary>
        /// Attribute on the downloadCount element, so it stays when the counter text is rewritten
        /// by IncreaseDownloadCount or ResetDownloadCount.
        /// </summary>
        public string DateLastFailedDownload
        {
            get
            {
                return XmlFileBase.GetStringAttribute(GetChild(ndDownloadCount), attLastFailedDownload, string.Empty);
            }
            set
            {
                SetStringAttribute(GetOrCreateChild(ndDownloadCount), attLastFailedDownload, value);
            }
        }

        /// <summary>
        /// Missing or non-numeric text reads as 0.
        /// </summary>
        public int DownloadCount
        {
            get
            {
                int rV;
                string waarde = GetElementValue(ndDownloadCount, "0");
                if (!int.TryParse(waarde, out rV))
                {
                    rV = 0;
                }
                return rV;
            }
        }
        #endregion

        #region tellingen
        /// <summary>
        /// Sums snapSize over unflagged new items, with missing sizes counted as 0.
        /// </summary>
        public long SnapSizeFilesNew()
        {
            return this.LijstNodesUpdatedFilesEnExes(true).Where(x => IsSnapStatusNew(x)).Sum(t => XmlFileBase.GetLongAttribute(t, atSnapSize, 0));
        }

        public long SnapSizeFilesReplace()
        {
            return this.LijstNodesUpdatedFilesEnExes(true).Where(x => IsSnapStatusReplace(x)).Sum(t => XmlFileBase.GetLongAttribute(t, atSnapSize, 0));
        }

        /// <summary>
        /// Counts unflagged new items in updatedFiles, after merging nodes that share a path.
        /// </summary>
        public int CountFilesNew()
        {
            return this.LijstNodesUpdatedFilesEnExes(true).Count(x => IsSnapStatusNew(x));
        }

        public int CountFilesReplace()
        {
            return this.LijstNodesUpdatedFilesEnExes(true).Count(x => IsSnapStatusReplace(x));
        }
        #endregion

        #region optionele packages
        /// <summary>
        /// Returns false when there is no optional element. Package IDs are matched against each
        /// package child with Lib.IsGelijk.
        /// </summary>
        public bool IsOptional(string packageID)
        {
            bool rV = false;
            XElement optionalNode = RootNode.Element(ndOptional);
            if (optionalNode != null)
            {
                rV = optionalNode.Elements(ndPackage).FirstOrDefault(x => Lib.IsGelijk(x.Value, packageID)) != null;
            }
            return rV;
        }

        /// <summary>
        /// Clears the existing optional children before adding, so repeated calls replace the list
        /// rather than extend it.
        /// </summary>
        public void SetOptionalPackages(IEnumerable<string> packageIDs)
        {
            if (RootNode != null)
            {
                XElement optionalNode = GetOrCreateChild(ndOptional);
                if (optionalNode != null)
                {
                    optionalNode.Elements().Remove();
                    foreach (string packageID in packageIDs)
                    {
                        XElement packageNode = new XElement(ndPackage);
                        packageNode.Value = packageID;
                        optionalNode.Add(packageNode);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the owning package of the item targeted by the install action and applies
        /// CheckIsValidPackageID to it.
        /// </summary>
        public bool CheckInstallAction(enumInstallActie actie, IEnumerable<string> packageIDs, string pad)
        {
            string packageID = GetInstallActionPackageID(actie, pad);
            return CheckIsValidPackageID(packageID, packageIDs);
        }

        /// <summary>
        /// Same check for download items, looking in updatedFiles under executable or file.
        /// </summary>
        public bool CheckDownloadAction(bool isExecutable, IEnumerable<string> packageIDs, string pad)
        {
            string packageID = GetDownloadPackageID(isExecutable, pad);
            return CheckIsValidPackageID(packageID, packageIDs);
        }

        /// <summary>
        /// An item without a package ID is valid, and so is one whose package is not optional. An
        /// optional package's item is valid only when its ID is in packageIDs. Example: optional
        /// "X" with packageIDs {"X"} is valid, and with {} it is not.
        /// </summary>
        public bool CheckIsValidPackageID(string packageID, IEnumerable<string> packageIDs)
        {
            bool rV = string.IsNullOrEmpty(packageID);
            if (!rV)
            {
                rV = !IsOptional(packageID);
                if (!rV)
                {
                    rV = Lib.LijstBevatString(packageIDs, packageID);
                }
            }
            return rV;
        }

        private string GetDownloadPackageID(bool isExecutable, string pad)
        {
            string nodeName = isExecutable ? ndExecutable : ndFile;
            return GetPackageIDforListItem(ndUpdatedFiles, nodeName, pad);
        }

        /// <summary>
        /// Each action maps to the list where its items live. Copy and replace look in
        /// filesComplete, because SetFileToDownloaded moved them there. An action not listed
        /// returns an empty ID, which CheckIsValidPackageID accepts.
        /// </summary>
        private string GetInstallActionPackageID(enumInstallActie actie, string pad)
        {
            string rV = string.Empty;
            if (actie == enumInstallActie.CopyFile)
            {
                rV = GetPackageIDforListItem(ndFilesComplete, ndFile, pad);
            }
            else if (actie == enumInstallActie.ReplaceExe)
            {
                rV = GetPackageIDforListItem(ndFilesComplete, ndExecutable, pad);
            }
            else if (actie == enumInstallActie.DeleteFile)
            {
                rV = GetPackageIDforListItem(ndDeletedFiles, ndFile, pad);
            }
            else if (actie == enumInstallActie.DeleteDirectory)
            {
                rV = GetPackageIDforListItem(ndDeletedDirectories, ndDirectory, pad);
            }
            else if (actie == enumInstallActie.RenameFile)
            {
                rV = GetPackageIDforListItem(ndRenamedFiles, ndFile, pad);
            }
            else if (actie == enumInstallActie.RenameDirectory)
            {
                rV = GetPackageIDforListItem(ndRenamedDirectories, ndDirectory, pad);
            }
            else if (actie == enumInstallActie.XmlRepair)
            {
                rV = GetPackageIDforListItem(ndXmlRepairs, ndFile, pad);
            }
            return rV;
        }
        #endregion

        #region patch
        /// <summary>
        /// True only when the isPatch element text is exactly "1", as written by SetPatch.
        /// </summary>
        public bool IsPatch
        {
            get { return GetElementValue(ndIsPatch, string.Empty) == "1"; }
        }

        public bool IsWaitingForApproval()
        {
            return GetApprovalStatus() == enumVersionApproveStatus.waiting;
        }

        public string OnlineDirectory
        {
            get { return GetElementValue(ndOnlineDirectory, string.Empty); }
        }

        /// <summary>
        /// The patch dates are attributes of the approval element, whose text holds the approval
        /// state from SetApproval.
        /// </summary>
        public string PatchCreateDate
        {
            get
            {
                return XmlFileBase.GetStringAttribute(GetChild(ndApproval), attPatchCreateDate, string.Empty);
            }
            private set
            {
                SetStringAttribute(GetOrCreateChild(ndApproval), attPatchCreateDate, value);
            }
        }

        public string PatchSendDate
        {
            get
            {
                return XmlFileBase.GetStringAttribute(GetChild(ndApproval), attPatchSendDate, string.Empty);
            }
            private set
            {
                SetStringAttribute(GetOrCreateChild(ndApproval), attPatchSendDate, value);
            }
        }

        public string PatchApprovalDate
        {
            get
            {
                return XmlFileBase.GetStringAttribute(GetChild(ndApproval), attPatchAprovalDate, string.Empty);
            }
            private set
            {
                SetStringAttribute(GetOrCreateChild(ndApproval), attPatchAprovalDate, value);
            }
        }

        /// <summary>
        /// Turns the document into a patch awaiting approval. It sets the patch marker, target
        /// version and online directory, download status approval, approval state created, the
        /// creation date and a new VersionID. Nothing is saved here.
        /// </summary>
        public void SetPatch(string onlineDirectory, string targetVersion)
        {
            SetElementValue(ndIsPatch, "1");
            TargetVersion = targetVersion;
            SetElementValue(ndOnlineDirectory, onlineDirectory);
            SetStatus(enumVersionStatus.approval, false);
            SetApproval(enumVersionApproveStatus.created);
            PatchCreateDate = Lib.GetDateTimeString();
            VersionID = UniqueID();
        }

        /// <summary>
        /// Makes a patch's target version the package version. For non-patch documents it does
        /// nothing, not even save.
        /// </summary>
        public void ProcessTargetVersion(bool save)
        {
            if (IsPatch)
            {
                PackageVersion = TargetVersion;
                if (save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Records the log ID and send date and marks the approval as waiting. GetApprovalStatus
        /// may later cancel it after the wait period.
        /// </summary>
        public void SetWaitForApproval(long logID)
        {
            LogID = logID;
            SetApproval(enumVersionApproveStatus.waiting);
            PatchSendDate = Lib.GetDateTimeString();
        }

        /// <summary>
        /// Marks the approval date and moves the download status to downloading. The save flag is
        /// passed to SetStatus, which writes the whole document.
        /// </summary>
        public void SetPatchApproved(bool save)
        {
            SetApproval(enumVersionApproveStatus.approved);
            PatchApprovalDate = Lib.GetDateTimeString();
            SetStatus(enumVersionStatus.downloading, save);
        }

        public void SetPatchRejected(bool save)
        {
            SetApproval(enumVersionApproveStatus.cancelled);
            PatchApprovalDate = Lib.GetDateTimeString();
            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// A missing approval element and any unrecognised value, including created, read as
        /// approved. A waiting patch older than MaxPatchApprovalWaitPeriod, counted from
        /// PatchCreateDate, is switched to cancelled in the document, and that change is not saved
        /// here.
        /// </summary>
        public enumVersionApproveStatus GetApprovalStatus()
        {
            enumVersionApproveStatus rV = enumVersionApproveStatus.approved;
            string waarde = GetElementValue(ndApproval, enumVersionApproveStatus.approved.ToString());
            if (Lib.IsGelijk(waarde, enumVersionApproveStatus.approved.ToString()))
            {
                rV = enumVersionApproveStatus.approved;
            }
            else if (Lib.IsGelijk(waarde, enumVersionApproveStatus.cancelled.ToString()))
            {
                rV = enumVersionApproveStatus.cancelled;
            }
            else if (Lib.IsGelijk(waarde, enumVersionApproveStatus.waiting.ToString()))
            {
                if (Lib.DateExceedsPeriod(PatchCreateDate, AppPars.MaxPatchApprovalWaitPeriod))
                {
                    SetApproval(enumVersionApproveStatus.cancelled);
                    rV = enumVersionApproveStatus.cancelled;
                }
                else
                {
                    rV = enumVersionApproveStatus.waiting;
                }
            }
            else
            {
                rV = enumVersionApproveStatus.approved;
            }
            return rV;
        }

        /// <summary>
        /// Returns true while a patch file is present, its approval is not cancelled, and its
        /// download status is not finished. It returns false when Read yields no document.
        /// </summary>
        public static bool IsPatchBlockingInstall(string obraroRoot)
        {
            bool rV = false;
            string pad = AppPars.GetPatchFilePath(obraroRoot);
            XmlVersionFile vf = Read(pad, false);
            if (vf != null)
            {
                rV = vf.GetApprovalStatus() != enumVersionApproveStatus.cancelled && vf.GetStatus() != enumVersionStatus.finished;
            }
            return rV;
        }

        private void SetApproval(enumVersionApproveStatus value)
        {
            SetElementValue(ndApproval, value.ToString());
        }

        /// <summary>
        /// The 8 bytes of the current tick count encode to 12 Base64 characters ending in one '='.
        /// After trimming, the ID has 11 characters, with '+' and '/' swapped for characters usable
        /// in file names. Two calls within the same tick give the same ID.
        /// </summary>
        private string UniqueID()
        {
            byte[] bytes = BitConverter.GetBytes(DateTime.Now.Ticks);
            return Convert.ToBase64String(bytes).Replace('+', '_').Replace('/', '-').TrimEnd('=');
        }
        #endregion

        #region status
        /// <summary>
        /// Matches the stored text with Lib.IsGelijk. A missing element or any other text gives
        /// unknown.
        /// </summary>
        public enumVersionStatus GetStatus()
        {
            enumVersionStatus rV = enumVersionStatus.unknown;
            string waarde = GetElementValue(ndDownloadStatus, string.Empty);
            if (!string.IsNullOrEmpty(waarde))
            {
                if (Lib.IsGelijk(waarde, cStatusApproval))
                {
                    rV = enumVersionStatus.approval;
                }
                else if (Lib.IsGelijk(waarde, cStatusWaiting))
                {
                    rV = enumVersionStatus.waiting;
                }
                else if (Lib.IsGelijk(waarde, cStatusDownloading))
                {
                    rV = enumVersionStatus.downloading;
                }
                else if (Lib.IsGelijk(waarde, cStatusFinished))
                {
                    rV = enumVersionStatus.finished;
                }
                else if (Lib.IsGelijk(waarde, cStatusInstalling))
                {
                    rV = enumVersionStatus.installing;
                }
                else if (Lib.IsGelijk(waarde, cStatusDone))
                {
                    rV = enumVersionStatus.done;
                }
            }
            return rV;
        }

        /// <summary>
        /// unknown removes the whole downloadStatus element, including its updateSize and
        /// sizeDownloaded attributes. A later UpdateSize read then returns -1.
        /// </summary>
        public void SetStatus(enumVersionStatus status, bool doSave)
        {
            if (status == enumVersionStatus.unknown)
            {
                RemoveElement(ndDownloadStatus);
            }
            else if (status == enumVersionStatus.approval)
            {
                SetElementValue(ndDownloadStatus, cStatusApproval);
            }
            else if (status == enumVersionStatus.waiting)
            {
                SetElementValue(ndDownloadStatus, cStatusWaiting);
            }
            else if (status == enumVersionStatus.downloading)
            {
                SetElementValue(ndDownloadStatus, cStatusDownloading);
            }
            else if (status == enumVersionStatus.finished)
            {
                SetElementValue(ndDownloadStatus, cStatusFinished);
            }
            else if (status == enumVersionStatus.installing)
            {
                SetElementValue(ndDownloadStatus, cStatusInstalling);
            }
            else if (status == enumVersionStatus.done)
            {
                SetElementValue(ndDownloadStatus, cStatusDone);
            }
            if (doSave)
            {
                Save();
            }
        }
        #endregion

        #region lijsten
        /// <summary>
        /// Skips flagged items by default, so the Lijst... methods built on it return only work not
        /// yet handled.
        /// </summary>
        private List<string> GetList(string parentNodeName, string nodeName)
        {
            return GetList(parentNodeName, nodeName, true);
        }

        private List<string> GetList(string parentNodeName, string nodeName, bool skipFlagsNotEmpty)
        {
            List<string> rV = new List<string>();
            if (_xDoc != null && _xDoc.Root != null)
            {
                IEnumerable<XElement> nodes = _xDoc.Root.Elements(parentNodeName).Elements(nodeName);
                if (skipFlagsNotEmpty)
                {
                    nodes = nodes.Where(x => !NodeHasFilledFlagAttribute(x));
                }
                // The leading backslash is removed from the returned strings only. The document
                // values are left as they are.
                rV.AddRange(nodes.Select(x => Lib.StripBegin(x.Value, "\\")));
            }
            return rV;
        }

        /// <summary>
        /// Returns the live elements, so changing them changes the document.
        /// </summary>
        private List<XElement> GetNodeList(string parentNodeName, string nodeName, bool skipFlagsNotEmpty)
        {
            List<XElement> rV = new List<XElement>();
            if (_xDoc != null && _xDoc.Root != null)
            {
                IEnumerable<XElement> nodes = _xDoc.Root.Elements(parentNodeName).Elements(nodeName);
                if (skipFlagsNotEmpty)
                {
                    nodes = nodes.Where(x => !NodeHasFilledFlagAttribute(x));
                }
                rV.AddRange(nodes);
            }
            return rV;
        }

        /// <summary>
        /// Any non-empty flag text counts as handled. An empty flag, as written for
        /// enumUpdateResult.None, leaves the item counted as pending.
        /// </summary>
        private bool NodeHasFilledFlagAttribute(XElement node)
        {
            bool rV = false;
            if (node != null)
            {
                XAttribute flag = node.Attribute(atFlag);
                if (flag != null)
                {
                    rV = !string.IsNullOrEmpty(flag.Value);
                }
            }
            return rV;
        }

        /// <summary>
        /// Converts the result to its flag text first. None becomes an empty flag, which leaves the
        /// item pending.
        /// </summary>
        private bool SetFlagDone(string parentNodeName, string nodeName, string nodeValue, enumUpdateResult installResult)
        {
            string value = GetFlagString(installResult);
            return SetFlagDone(parentNodeName, nodeName, nodeValue, value);
        }

        /// <summary>
        /// Flags the first unflagged item with a matching value. Repeated calls with the same value
        /// therefore mark duplicates one at a time. It returns false once none is left.
        /// </summary>
        private bool SetFlagDone(string parentNodeName, string nodeName, string nodeValue, string value)
        {
            bool rV = false;
            XElement node = GetFirstElementFromList(parentNodeName, nodeName, nodeValue, true);
            if (node != null)
            {
                node.SetAttributeValue(atFlag, value);
                rV = true;
            }
            return rV;
        }

        /// <summary>
        /// Result values not listed here are written as skip. Skip is still non-empty, so the item
        /// counts as handled.
        /// </summary>
        private string GetFlagString(enumUpdateResult value)
        {
            string rV;
            switch (value)
            {
                case enumUpdateResult.None:
                    rV = string.Empty;
                    break;
                case enumUpdateResult.Success:
                    rV = cFlagValueDone;
                    break;
                case enumUpdateResult.Error:
                    rV = cFlagValueError;
                    break;
                case enumUpdateResult.OptionExcluded:
                    rV = cFlagValueExcluded;
                    break;
                default:
                    rV = cFlagValueSkip;
                    break;
            }
            return rV;
        }

        /// <summary>
        /// Returns the first item with a matching value, flagged or not. Used only to read an
        /// item's package ID.
        /// </summary>
        private XElement GetElementFromList(string parentNodeName, string nodeName, string nodeValue)
        {
            XElement rV = null;
            if (_xDoc != null && _xDoc.Root != null)
            {
                rV = _xDoc.Root.Elements(parentNodeName).Elements(nodeName).Where(x => Lib.IsGelijk(x.Value, nodeValue)).FirstOrDefault();
            }
            return rV;
        }

        /// <summary>
        /// Empty when no item matches or the item has no packageID attribute.
        /// </summary>
        private string GetPackageIDforListItem(string parentNodeName, string nodeName, string nodeValue)
        {
            string rV = string.Empty;
            XElement node = GetElementFromList(parentNodeName, nodeName, nodeValue);
            if (node != null)
            {
                rV = XmlFileBase.GetStringAttribute(node, atPackageID, string.Empty);
            }
            return rV;
        }

        private XElement GetFirstElementFromList(string parentNodeName, string nodeName, string nodeValue, bool skipFlagsNotEmpty)
        {
            XElement rV = null;
            if (_xDoc != null && _xDoc.Root != null)
            {
                IEnumerable<XElement> nodes = _xDoc.Root.Elements(parentNodeName).Elements(nodeName).Where(x => Lib.IsGelijk(x.Value, nodeValue));
                if (skipFlagsNotEmpty)
                {
                    nodes = nodes.Where(x => !NodeHasFilledFlagAttribute(x));
                }
                rV = nodes.FirstOrDefault();
            }
            return rV;
        }

        /// <summary>
        /// Creates the parent element on first use and always appends to the first parent of that
        /// name, without checking for duplicates. It returns null only when the document or its
        /// root is missing.
        /// </summary>
        private XElement AddToList(string parentNodeName, string nodeName, string nodeValue)
        {
            XElement rV = null;
            if (_xDoc != null && _xDoc.Root != null)
            {
                XElement parentNode = _xDoc.Root.Elements(parentNodeName).FirstOrDefault();
                if (parentNode == null)
                {
                    parentNode = new XElement(parentNodeName);
                    _xDoc.Root.Add(parentNode);
                }
                rV = new XElement(nodeName);
                rV.Value = nodeValue;
                parentNode.Add(rV);
            }
            return rV;
        }

        /// <summary>
        /// Looks through every parent element of the given name, not only the first. It returns
        /// true when at least one matching item was removed.
        /// </summary>
        private bool RemoveFromList(string parentNodeName, string nodeName, string nodeValue)
        {
            bool rV = false;
            if (_xDoc != null && _xDoc.Root != null)
            {
                foreach (XElement parentNode in _xDoc.Root.Elements(parentNodeName))
                {
                    foreach (XElement node in parentNode.Elements(nodeName))
                    {
                        if (Lib.IsGelijk(node.Value, nodeValue))
                        {
                            node.Remove();
                            rV = true;
                        }
                    }
                }
            }
            return rV;
        }

        /// <summary>
        /// Removes the first direct child of the root with this name, if any.
        /// </summary>
        private bool RemoveElement(string nodeName)
        {
            bool rV = false;
            if (_xDoc != null && _xDoc.Root != null)
            {
                XElement node = _xDoc.Root.Element(nodeName);
                if (node != null)
                {
                    node.Remove();
                    rV = true;
                }
            }
            return rV;
        }

        /// <summary>
        /// Compares the snapStatus attribute, treated as empty when missing, with "new" using
        /// Lib.IsGelijk.
        /// </summary>
        private static bool IsSnapStatusNew(XElement node)
        {
            return Lib.IsGelijk(XmlFileBase.GetStringAttribute(node, atSnapStatus, ""), cSnapStatusNew);
        }

        private static bool IsSnapStatusReplace(XElement node)
        {
            return Lib.IsGelijk(XmlFileBase.GetStringAttribute(node, atSnapStatus, ""), cSnapStatusReplace);
        }

        /// <summary>
        /// Executables first, then files, unflagged only. Duplicate strings are collapsed with
        /// Distinct.
        /// </summary>
        public List<string> LijstUpdatedFilesEnExes()
        {
            List<string> rV = new List<string>();
            rV.AddRange(GetList(ndUpdatedFiles, ndExecutable));
            rV.AddRange(GetList(ndUpdatedFiles, ndFile));
            rV = rV.Distinct().ToList();
            return rV;
        }

        /// <summary>
        /// Null-safe wrapper for callers outside the class. A null document gives an empty list.
        /// </summary>
        public static List<XElement> LijstNodesUpdatedFilesEnExes(XmlVersionFile versionFile, bool skipFlagIsNotEmpty)
        {
            List<XElement> rV = new List<XElement>();
            if (versionFile != null)
            {
                rV.AddRange(versionFile.LijstNodesUpdatedFilesEnExes(skipFlagIsNotEmpty));
            }
            return rV;
        }

        private List<XElement> LijstNodesUpdatedFilesEnExes(bool skipFlagIsNotEmpty)
        {
            List<XElement> rV = new List<XElement>();
            rV.AddRange(GetNodeList(ndUpdatedFiles, ndExecutable, skipFlagIsNotEmpty));
            rV.AddRange(GetNodeList(ndUpdatedFiles, ndFile, skipFlagIsNotEmpty));
            // Strips a leading backslash from the element values in the document itself, so the
            // change is written out by the next Save.
            rV.ForEach(x => x.Value = Lib.StripBegin(x.Value, "\\"));
            // Keeps the first node for each path. Executables were added first, so an executable
            // and a file with the same path yield only the executable node.
            rV = rV.GroupBy(p => p.Value).Select(g => g.First()).ToList();
            return rV;
        }

        /// <summary>
        /// Unflagged items in filesComplete, executables first. No deduplication is done here.
        /// </summary>
        public List<string> LijstDownloadedFilesEnExes()
        {
            List<string> rV = new List<string>();
            rV.AddRange(GetList(ndFilesComplete, ndExecutable));
            rV.AddRange(GetList(ndFilesComplete, ndFile));
            return rV;
        }

        public List<string> LijstUpdatedExes()
        {
            return GetList(ndUpdatedFiles, ndExecutable);
        }

        /// <summary>
        /// Current names of files to rename. Index i matches index i of LijstNewNamesForFileRename.
        /// </summary>
        public List<string> LijstFilesToRename()
        {
            return GetList(ndRenamedFiles, ndFile);
        }

        public List<string> LijstNewNamesForFileRename()
        {
            return GetList(ndRenamedFiles, ndNewname);
        }

        /// <summary>
        /// Flags both the original and the new name so the two rename lists stay aligned by index.
        /// </summary>
        public void SetFileRenamed(string orgName, string newName, enumUpdateResult installResult, bool doSave)
        {
            SetFlagDone(ndRenamedFiles, ndFile, orgName, installResult);
            SetFlagDone(ndRenamedFiles, ndNewname, newName, installResult);
            if (doSave)
            {
                Save();
            }
        }

        public List<string> LijstFilesToDelete()
        {
            return GetList(ndDeletedFiles, ndFile);
        }

        public List<XElement> LijstNodesFilesToDelete(bool skipFlagIsNotEmpty)
        {
            return GetNodeList(ndDeletedFiles, ndFile, skipFlagIsNotEmpty);
        }

        /// <summary>
        /// Flags the first unflagged matching delete item. Afterwards LijstFilesToDelete no longer
        /// returns it.
        /// </summary>
        public void SetFileDeleted(string fileName, enumUpdateResult deleteResult, bool doSave)
        {
            SetFlagDone(ndDeletedFiles, ndFile, fileName, deleteResult);
            if (doSave)
            {
                Save();
            }
        }

        public void SetXmlRepaired(string fileName, enumUpdateResult repairResult, bool doSave)
        {
            SetFlagDone(ndXmlRepairs, ndFile, fileName, repairResult);
            if (doSave)
            {
                Save();
            }
        }

        public List<string> LijstDirectoriesToDelete()
        {
            return GetList(ndDeletedDirectories, ndDirectory);
        }

        public List<XElement> LijstNodesDirectoriesToDelete(bool skipFlagIsNotEmpty)
        {
            return GetNodeList(ndDeletedDirectories, ndDirectory, skipFlagIsNotEmpty);
        }

        /// <summary>
        /// Flags the first unflagged matching directory in deletedDirectories.
        /// LijstDirectoriesToDelete and DeletedDirPaths then leave it out.
        /// </summary>
        public void SetDirectoryDeleted(string dirName, enumUpdateResult deleteResult, bool doSave)
        {
            SetFlagDone(ndDeletedDirectories, ndDirectory, dirName, deleteResult);
            if (doSave)
            {
                Save();
            }
        }

        public List<string> LijstXmlRepairs()
        {
            return GetList(ndXmlRepairs, ndFile);
        }

        public List<string> LijstDirectoriesToRename()
        {
            return GetList(ndRenamedDirectories, ndDirectory);
        }

        public List<string> LijstNewNamesForDirRename()
        {
            return GetList(ndRenamedDirectories, ndNewname);
        }

        /// <summary>
        /// Flags both halves of the directory rename pair, as SetFileRenamed does for files.
        /// </summary>
        public void SetDirRenamed(string orgName, string newName, enumUpdateResult renameResult, bool doSave)
        {
            SetFlagDone(ndRenamedDirectories, ndDirectory, orgName, renameResult);
            SetFlagDone(ndRenamedDirectories, ndNewname, newName, renameResult);
            if (doSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Rewrites the item paths in the listed groups to relative form by removing a leading
        /// separator. Example: "\bin\a.dll" becomes "bin\a.dll".
        /// </summary>
        public void LijstenNaarRelatievePaden(bool metSave)
        {
            LijstNaarRelatievePaden(ndUpdatedFiles, ndExecutable);
            LijstNaarRelatievePaden(ndUpdatedFiles, ndFile);
            LijstNaarRelatievePaden(ndFilesComplete, ndExecutable);
            LijstNaarRelatievePaden(ndFilesComplete, ndFile);
            LijstNaarRelatievePaden(ndRenamedFiles, ndFile);
            LijstNaarRelatievePaden(ndRenamedFiles, ndFile);
            LijstNaarRelatievePaden(ndRenamedFiles, ndNewname);
            LijstNaarRelatievePaden(ndDeletedFiles, ndFile);
            LijstNaarRelatievePaden(ndDeletedDirectories, ndDirectory);
            LijstNaarRelatievePaden(ndRenamedDirectories, ndDirectory);
            LijstNaarRelatievePaden(ndRenamedDirectories, ndNewname);
            LijstNaarRelatievePaden(ndXmlRepairs, ndFile);
            if (metSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Counts items whether flagged or not. CountDone counts only the flagged ones in the same
        /// groups, so the pair gives progress as done out of total.
        /// </summary>
        public int CountToDo()
        {
            int rV = 0;
            rV += CountLijstToDo(ndUpdatedFiles, ndExecutable);
            rV += CountLijstToDo(ndUpdatedFiles, ndFile);
            rV += CountLijstToDo(ndFilesComplete, ndExecutable);
            rV += CountLijstToDo(ndFilesComplete, ndFile);
            rV += CountLijstToDo(ndRenamedFiles, ndFile);
            rV += CountLijstToDo(ndRenamedFiles, ndFile);
            rV += CountLijstToDo(ndRenamedFiles, ndNewname);
            rV += CountLijstToDo(ndDeletedFiles, ndFile);
            rV += CountLijstToDo(ndDeletedDirectories, ndDirectory);
            rV += CountLijstToDo(ndRenamedDirectories, ndDirectory);
            rV += CountLijstToDo(ndRenamedDirectories, ndNewname);
            rV += CountLijstToDo(ndXmlRepairs, ndFile);
            return rV;
        }

        public int CountDone()
        {
            int rV = 0;
            rV += CountLijstDone(ndUpdatedFiles, ndExecutable);
            rV += CountLijstDone(ndUpdatedFiles, ndFile);
            rV += CountLijstDone(ndFilesComplete, ndExecutable);
            rV += CountLijstDone(ndFilesComplete, ndFile);
            rV += CountLijstDone(ndRenamedFiles, ndFile);
            rV += CountLijstDone(ndRenamedFiles, ndFile);
            rV += CountLijstDone(ndRenamedFiles, ndNewname);
            rV += CountLijstDone(ndDeletedFiles, ndFile);
            rV += CountLijstDone(ndDeletedDirectories, ndDirectory);
            rV += CountLijstDone(ndRenamedDirectories, ndDirectory);
            rV += CountLijstDone(ndRenamedDirectories, ndNewname);
            rV += CountLijstDone(ndXmlRepairs, ndFile);
            return rV;
        }

        private int CountLijstToDo(string parentNodeName, string nodeName)
        {
            return GetList(parentNodeName, nodeName, false).Count();
        }

        /// <summary>
        /// Counts items whose flag attribute is non-empty, which is the opposite filter of
        /// GetList's default.
        /// </summary>
        private int CountLijstDone(string parentNodeName, string nodeName)
        {
            int rV = 0;
            if (_xDoc != null && _xDoc.Root != null)
            {
                IEnumerable<XElement> nodes = _xDoc.Root.Elements(parentNodeName).Elements(nodeName);
                rV = nodes.Where(x => NodeHasFilledFlagAttribute(x)).Count();
            }
            return rV;
        }

        private void LijstNaarRelatievePaden(string parentNodeName, string nodeName)
        {
            if (_xDoc != null && _xDoc.Root != null)
            {
                IEnumerable<XElement> nodes = _xDoc.Root.Elements(parentNodeName).Elements(nodeName);
                foreach (XElement node in nodes)
                {
                    string pad = node.Value;
                    // Removes a leading backslash first, then a leading forward slash.
                    pad = Lib.StripBegin(pad, "\\");
                    pad = Lib.StripBegin(pad, "/");
                    node.Value = pad;
                }
            }
        }

        /// <summary>
        /// Moves a downloaded item from updatedFiles to filesComplete, where the install actions
        /// look for it. A positive size is added to SizeDownloaded even if the item is not found.
        /// </summary>
        public void SetFileToDownloaded(string file, bool isExe, long size, bool doSave)
        {
            string nodeName = isExe ? ndExecutable : ndFile;
            // The package ID is read before the node is removed, because the moved node is rebuilt
            // by AddToList and keeps only this attribute.
            string packageID = GetPackageIDforListItem(ndUpdatedFiles, nodeName, file);
            if (size > 0)
            {
                SizeDownloaded += size;
            }
            if (RemoveFromList(ndUpdatedFiles, nodeName, file))
            {
                // The new filesComplete node carries the path and the packageID, but not the
                // snapStatus or snapSize of the removed node.
                XElement node = AddToList(ndFilesComplete, nodeName, file);
                if (!string.IsNullOrEmpty(packageID))
                {
                    node.SetAttributeValue(atPackageID, packageID);
                }
            }
            if (doSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Unflagged executables or files in filesComplete, meaning downloaded items not yet
        /// installed.
        /// </summary>
        public List<string> GetDownloadedFiles(bool exeFiles)
        {
            string nodeName = exeFiles ? ndExecutable : ndFile;
            return GetList(ndFilesComplete, nodeName);
        }

        /// <summary>
        /// Writes any flag text as given. A non-empty result marks the executable as handled.
        /// </summary>
        public void SetExeReplaced(string exeName, string result, bool doSave)
        {
            SetFlagDone(ndFilesComplete, ndExecutable, exeName, result);
            if (doSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Converts the result with GetFlagString and passes it to the string overload.
        /// </summary>
        public void SetExeReplaced(string exeName, enumUpdateResult replaceResult, bool doSave)
        {
            string result = GetFlagString(replaceResult);
            SetExeReplaced(exeName, result, doSave);
        }

        /// <summary>
        /// Flags the first unflagged file with a matching name in filesComplete.
        /// GetDownloadedFiles(false) then leaves it out.
        /// </summary>
        public void SetFileCopied(string fileName, enumUpdateResult copyResult, bool doSave)
        {
            SetFlagDone(ndFilesComplete, ndFile, fileName, copyResult);
            if (doSave)
            {
                Save();
            }
        }
        #endregion
    }
}
