/*
 * Locates monitorconfig.xml and the root directory, reads the service tag and both configs, and
 * inventories the packages on disk. Online update info from a web query and downloaded update
 * folders are merged into each PackageInfo, and the object then answers status and path queries.
 * Init runs its steps in a fixed chain where each step reads state set by the one before: config
 * path, root directory, service tag, monitor config, menu config, then package inventory. The
 * constructor can preset the service tag, config path and root, which makes the matching Init
 * steps keep those values. Invent can be called again later to rebuild _packages, _onlineUpdates
 * and _installedUpdates, which most queries here read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObmeVia
{
    public class StatusManager : IWisbaar
    {
        /// <summary>
        /// Decides whether an install may start now. It returns false when updates are disabled,
        /// when a patch blocks installing, or when StuurVlag.Create gives null. Otherwise
        /// StuurVlag.CanStartInstall decides. It reads _packages, so it only sees packages after
        /// Invent has run.
        /// </summary>
        public bool EvalUpdateWaitingForInstall(bool? isUpdateEnabled)
        {
            bool result = false;

            // A null isUpdateEnabled counts as enabled; only an explicit false skips the check.
            if (isUpdateEnabled != false)
            {
                bool isPatchBlockingInstalling = IsPatchBlockingInstalling();
                if (!(isPatchBlockingInstalling))
                {
                    string rootOnwijsDirectory = RootOnwijsDirectory;
                    bool isIxnoDexActief = IsIxnoDexActief();
                    enumBackgroundWork backgroundWork = enumBackgroundWork.installation;
                    enumInstallControlType infoInstallControlType = RootInstallControlType;
                    // The blocking flag passed here is always false, because this branch is only
                    // reached when no patch blocks installing.
                    StuurVlag flag = StuurVlag.Create(backgroundWork, _packages, isPatchBlockingInstalling, infoInstallControlType, isUpdateEnabled, isIxnoDexActief, rootOnwijsDirectory, false, string.Empty);
                    if (flag != null)
                    {
                        result = StuurVlag.CanStartInstall(flag, true);
                    }
                }
            }
            return result;
        }

        //
        // methods
        //
        public bool IsPatchBlockingInstalling()
        {
            return XmlVersionFile.IsPatchBlockingInstall(this.RootOnwijsDirectory);
        }

        public bool IsIxnoDexActief()
        {
            return Utils.CheckProcessIsActive(NameIxnoDexProcess);
        }

        public bool SendSystemInfoLog(FlagBase flag)
        {
            bool result = false;
            SystemInfo sysInfo = GetSystemInfo();
            if (sysInfo != null)
            {
                result = WebQueries.SendSystemInfoLog(flag, sysInfo);
            }
            return result;
        }

        public string GetDiskSizesLogRegel()
        {
            string result = string.Empty;
            if (_systemInfo != null)
            {
                result = _systemInfo.GetLogLine(true);
            }
            return result;
        }

        /// <summary>
        /// Runs the init chain and stops at the first step that fails, returning that step's
        /// message. An empty string means every step succeeded, including finding at least one
        /// package.
        /// </summary>
        public string Init(bool offLineInventarisatie, FlagBase flag)
        {
            //
            // Ophalen paden
            //
            string errMsg = string.Empty;
            if (DoInitMonitorConfigPad(out errMsg, flag))
            {
                if (DoInitOnwijsRootDirectory(out errMsg))
                {
                    if (DoInitLeesServiceTag(out errMsg, flag))
                    {
                        if (DoInitReadMonitorConfig(out errMsg, flag))
                        {
                            if (DoInitReadMenuConfig(out errMsg, flag))
                            {
                                DoInitLeesPackages(offLineInventarisatie, flag, out errMsg);
                            }
                        }
                    }
                }
            }
            return errMsg;
        }

        //
        // submethods
        //
        private bool DoInitMonitorConfigPad(out string errMsg, FlagBase flag)
        {
            bool result = false;
            errMsg = string.Empty;

            // A path already set by the constructor is kept. Only when none is set is
            // monitorconfig.xml looked for beside the running executable.
            result = (!(string.IsNullOrEmpty(PathMonitorConfig)));
            if (!(result))
            {
                string pathMonitorConfigXml = Path.Combine(Utils.GetExeDirectory(), "monitorconfig.xml");
                if (File.Exists(pathMonitorConfigXml))
                {
                    PathMonitorConfig = pathMonitorConfigXml;
                    result = true;
                }
                else
                {
                    errMsg = "Could not find file: monitorconfig.xml";
                    // A missing file is reported as a monitor config bug as well as returned as
                    // the message.
                    StatusDispatcher.SendBug(flag, enumBugCode.XmlMonitorConfig, errMsg, null);
                }
            }

            return result;
        }

        private bool DoInitOnwijsRootDirectory(out string errMsg)
        {
            errMsg = string.Empty;
            // The root is derived from PathMonitorConfig, so this step depends on the previous
            // one. A root preset by the constructor is kept as is.
            bool result = (!(string.IsNullOrEmpty(RootOnwijsDirectory)));
            if (!(result))
            {
                string onwijsRootDirectory = AppPars.IO.GetRootOnwijsDirectory(PathMonitorConfig);
                if (Directory.Exists(onwijsRootDirectory))
                {
                    RootOnwijsDirectory = onwijsRootDirectory;
                    result = true;
                }
                else
                {
                    // Unlike the other steps, this failure sends no bug report; only the message
                    // is returned.
                    errMsg = "Could not determine path to OnwijsRoot.";
                }
            }
            return result;
        }

        private bool DoInitReadMonitorConfig(out string errMsg, FlagBase flag)
        {
            errMsg = string.Empty;
            BugContainer bugContainer = new BugContainer();

            // Success is judged by whether _monitorConfig was set. A bug is only sent when the
            // container actually holds one.
            _monitorConfig = XmlMonitorConfig.Read(PathMonitorConfig, true, bugContainer);
            bool isMonitorConfigSuccess = this.IsReadMonitorConfig;
            if (!(isMonitorConfigSuccess))
            {
                errMsg = "Error reading: monitorconfig.xml.";
                if (bugContainer.HasBug)
                {
                    StatusDispatcher.SendBug(flag, bugContainer, enumBugCode.XmlMonitorConfig);
                }
            }

            return isMonitorConfigSuccess;
        }

        private bool DoInitReadMenuConfig(out string errMsg, FlagBase flag)
        {
            errMsg = string.Empty;
            bool result = true;
            // PathIxnoDexConfig is derived from RootOnwijsDirectory, so this step needs the root
            // step to have succeeded.
            if (File.Exists(this.PathIxnoDexConfig))
            {
                BugContainer bugContainer = new BugContainer();
                _rootMenuConfig = XmlMenuConfig.Read(this.PathIxnoDexConfig, bugContainer);
                // Success here is decided by the bug container. A read that returns null without a
                // bug still counts as success and leaves the Root* properties at their defaults.
                if (bugContainer.HasBug)
                {
                    string bugAfterword = "path=" + this.PathIxnoDexConfig;
                    StatusDispatcher.SendBug(flag, bugContainer, enumBugCode.XmlIxnoDexConfig, bugAfterword);
                    errMsg = "Error while reading " + Path.GetFileName(this.PathIxnoDexConfig) + ".";
                    result = false;
                }
            }
            else
            {
                errMsg = "Cannot find IxnoDex configuration: " + PathIxnoDex;
                result = false;
            }
            return result;
        }

        private bool DoInitLeesServiceTag(out string errMsg, FlagBase flag)
        {
            errMsg = string.Empty;
            // A tag passed to the constructor skips reading; Utils.ReadServiceTag is only called
            // when none is set yet.
            bool result = this.HasServiceTag;
            if (!(result))
            {
                BugContainer bugContainer = new BugContainer();
                ServiceTag = Utils.ReadServiceTag(bugContainer);
                StatusDispatcher.SendBug(flag, bugContainer);
                result = HasServiceTag;
                if (!(result))
                {
                    errMsg = "No service tag found.";
                }
            }
            return result;
        }

        private bool DoInitLeesPackages(bool offlineInventarisatie, FlagBase flag, out string errMsg)
        {
            errMsg = string.Empty;

            Invent(offlineInventarisatie, flag);
            // Fails when the inventory found no package at all, for example when no "data" folder
            // with MenuConfig.xml exists under the root.
            bool result = (this.PackageIDs.Count() > 0);

            if (!(result))
            {
                errMsg = "No packages found.";
            }

            return result;
        }

        //
        // Invent
        //
        public void Invent(bool offLineInventarisatie, FlagBase flag)
        {
            // Does nothing when the flag says not to continue. Otherwise it rebuilds the package
            // list, optionally refreshes online updates, merges online and downloaded updates into
            // each package, and then reloads the installed update list.
            if (flag.CanContinue)
            {
                // The whole list is replaced on every call, so PackageInfo objects from an earlier
                // inventory are no longer held here.
                _packages = StatusManager.GetPackages(this.RootOnwijsDirectory);

                // In offline mode no query is made and any online list from an earlier call is
                // reused for the merge below.
                if (!(offLineInventarisatie))
                {
                    List<OnlineUpdateInfo> packagesVersions = CallGetPackagesVersions(_packages, ServiceTag, _monitorConfig, flag);

                    // A failed query returns null and leaves the previous list untouched. Once any
                    // query has succeeded, HasOnlineInvent stays true, even after later offline or
                    // failed runs.
                    if (packagesVersions != null)
                    {
                        if (_onlineUpdates == null)
                        {
                            _onlineUpdates = new List<OnlineUpdateInfo>();
                        }
                        _onlineUpdates.Clear();
                        _onlineUpdates.AddRange(packagesVersions);
                    }
                }

                foreach (PackageInfo packageInfo in _packages)
                {
                    // Only the online updates whose package ID matches this package are merged,
                    // with the update route.
                    List<OnlineUpdateInfo> onlineUpdatesPerPackage = OnlineUpdateInfo.GetOnlineUpdates(_onlineUpdates, packageInfo.PackageID);
                    foreach (OnlineUpdateInfo update in onlineUpdatesPerPackage)
                    {
                        packageInfo.AddOrRefresh(update, enumUpdateRoute.update);
                    }

                    //
                    // Bepalen alvast bestaande subdirectories
                    //
                    string pathDownloadRootPackage = Path.Combine(packageInfo.PackagePath, "Download");
                    // Each subdirectory of the package's Download folder is passed on as one
                    // downloaded update. A package without a Download folder just gets no
                    // downloaded entries.
                    if (Directory.Exists(pathDownloadRootPackage))
                    {
                        string[] downloadPaden = Directory.GetDirectories(pathDownloadRootPackage);
                        foreach (string updateVersiePad in downloadPaden)
                        {
                            packageInfo.AddOrRefresh(updateVersiePad);
                        }
                    }

                    // The refresh runs after both online and downloaded updates have been added,
                    // so it sees the combined state.
                    packageInfo.Refresh();
                }

                ReadInstalledUpdates(this.RootOnwijsDirectory, _installedUpdates);

                if (MsgSender != null)
                {
                    // Listeners are only told about the new inventory while a dispatcher is
                    // attached; after Vernietig this is skipped.
                    MsgSender.SendCurrentPackages(_packages, _installedUpdates, HasOnlineInvent);
                }
            }
        }

        public bool HasOnlineInvent
        {
            // True once any online query has succeeded, even if that query returned no updates.
            get { return (_onlineUpdates != null); }
        }

        public List<PackageInfo> CreatePackageList()
        {
            // The new list holds the same PackageInfo objects, so callers can reorder or shrink it
            // without touching _packages.
            List<PackageInfo> result = new List<PackageInfo>();
            result.AddRange(_packages);
            return result;
        }

        //
        // static submethods 
        //
        private static List<OnlineUpdateInfo> CallGetPackagesVersions(List<PackageInfo> packages, string serviceTag, IScriptInfo scriptInfo, FlagBase flag)
        {
            List<OnlineUpdateInfo> result = null;
            // Returns null when there is no monitor config, no package list, or no query answer. A
            // successful answer always yields a list, possibly empty.
            if ((scriptInfo != null) && (packages != null))
            {
                string[] packageIds = (from x in packages select x.PackageID).ToArray();
                XmlQryPackagesVersions packageVersions = WebQueries.GetPackagesVersions(packageIds, serviceTag, scriptInfo, flag);

                if (packageVersions != null)
                {
                    result = new List<OnlineUpdateInfo>();
                    foreach (string packageId in packageIds)
                    {
                        // The result is grouped per package in _packages order, with each group in
                        // the order GetSortedUpdateList returns it.
                        List<OnlineUpdateInfo> updateListPerPackage = packageVersions.GetSortedUpdateList(packageId);

                        result.AddRange(updateListPerPackage);
                    }
                }
            }
            return result;
        }

        /// <summary>
        ///    Zoekt alle 'Onwijse' packages in de subdirectories van curPath. 
        /// </summary>
        public static List<PackageInfo> GetPackages(string curPath, List<PackageInfo> packages = null)
        {
            // One list is shared through the recursion, so every level adds to the same result.
            if (packages == null)
            {
                packages = new List<PackageInfo>();
            }
            string onwMenuXmlPad = Path.Combine(curPath, "MenuConfig.xml");

            // A folder counts as a package data folder when it holds MenuConfig.xml, is named
            // "data", and its path contains neither "Download" nor "USBupdate". That keeps copies
            // inside download and USB update folders out.
            if ((File.Exists(onwMenuXmlPad))
                && TestDirName(curPath, "data")
                && !Lib.TekstBevatSubString(curPath, "Download")
                && !Lib.TekstBevatSubString(curPath, "USBupdate"))
            {
                // The first GetDirectoryName gives the data folder and the second gives its
                // parent. For example, root\PkgA\data\MenuConfig.xml yields root\PkgA.
                string packageDir = Path.GetDirectoryName(Path.GetDirectoryName(onwMenuXmlPad));
                // A package path already in the list is not added twice, and a PackageInfo.Create
                // that returns null is skipped.
                if (PackageInfo.SelectPackageFromPackagePath(packages, packageDir) == null)
                {
                    PackageInfo packageControlInfo = PackageInfo.Create(packageDir);
                    if (packageControlInfo != null)
                    {
                        packages.Add(packageControlInfo);
                    }
                }
            }

            // Onderliggende paden verkennen
            string[] subdirs = Directory.GetDirectories(curPath);
            // The search continues into every subdirectory, including those below a matched
            // package.
            foreach (string subdir in subdirs)
            {
                StatusManager.GetPackages(subdir, packages);
            }
            return packages;
        }

        private static bool TestDirName(string pad, string naam)
        {
            // Compares only the last path segment, so "x\data" matches "data" but "x\database"
            // does not. Either empty argument gives false.
            bool result = false;
            if (!string.IsNullOrEmpty(pad))
            {
                if (!string.IsNullOrEmpty(naam))
                {
                    string folderName = Path.GetFileName(pad);
                    result = Lib.IsGelijk(folderName, naam);
                }
            }
            return result;
        }

        private void ReadInstalledUpdates(string rootOnwijsDirectory, List<string> targetList)
        {
            if (targetList != null)
            {
                // The list is cleared even when the log directory is missing, so it then ends up
                // empty.
                targetList.Clear();

                string versionLogDir = AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.Versions);
                if (Directory.Exists(versionLogDir))
                {
                    string version = "ver_*.xml";
                    // Names are sorted as text without extension, so "ver_10" comes before
                    // "ver_9".
                    string[] versionsArr = (from f in Directory.GetFiles(versionLogDir, version)
                                            let f1 = Path.GetFileNameWithoutExtension(f)
                                            orderby f1
                                            select f1).ToArray();
                    targetList.AddRange(versionsArr);
                }
            }
        }

        //
        // Properties
        //
        public bool HasRootOnwijsDirectory
        {
            get { return !string.IsNullOrEmpty(RootOnwijsDirectory); }
        }

        public string RootOnwijsDirectory { get; private set; }

        public string PathIxnoDex
        {
            // Uses IxnoDexExeName, which works before the monitor config is read, so this path is
            // usable early in Init.
            get { return AppPars.IO.GetOnwijsMenExePath(this.RootOnwijsDirectory, this.IxnoDexExeName, this.IsTesting); }
        }

        public bool IsReadMonitorConfig
        {
            get { return _monitorConfig != null; }
        }

        public bool IsReadMenuConfig
        {
            get { return _rootMenuConfig != null; }
        }

        public bool IsPriorityWaiting(bool ignorePriority)
        {
            bool result = false;
            if (!(ignorePriority))
            {
                result = PackageInfo.CalcPriorityWaiting(this._packages, this.RootOnwijsDirectory);
            }

            return result;
        }

        public bool MustUpdateInstaller()
        {
            return Utils.MustUpdateInstaller(RootOnwijsDirectory);
        }

        public string NameIxnoDexProcess
        {
            get
            {
                return (IsReadMenuConfig ? _monitorConfig.IxnoDexProcessName : string.Empty);
            }
        }

        public string NameTormeDexProcess
        {
            get
            {
                return Path.GetFileNameWithoutExtension("TormeDex.exe");
            }
        }

        public string IxnoDexExeName
        {
            get
            {
                string result = string.Empty;
                // Before the monitor config has been read, the exe name is read straight from the
                // file at PathMonitorConfig.
                if (!(this.IsReadMonitorConfig))
                {
                    result = XmlMonitorConfig.ReadIxnoDexExe(this.PathMonitorConfig);
                }
                else
                {
                    result = _monitorConfig.IxnoDexExe;
                }
                return result;
            }
        }

        //
        // Properties: Root -> _rootMenuConfig
        //
        public string RootPackageID
        {
            // Each Root* value falls back to an empty string until the menu config has been read.
            get { return (IsReadMenuConfig ? _rootMenuConfig.CombinedID : string.Empty); }
        }

        public string RootCountryCode
        {
            get { return (IsReadMenuConfig ? _rootMenuConfig.PackageCountry : string.Empty); }
        }

        public string RootPackageVersion
        {
            get { return (IsReadMenuConfig ? _rootMenuConfig.PackageVersion : string.Empty); }
        }

        public PackageInfo GetRootPackage()
        {
            return GetPackageFromID(RootPackageID);
        }

        public enumInstallControlType RootInstallControlType
        {
            // Without a menu config the install control type defaults to Automatically.
            get { return (IsReadMenuConfig ? _rootMenuConfig.InstallControlType : enumInstallControlType.Automatically); }
        }

        //
        // Root & PathMonitorConfig
        //
        public string LanguageFilePad
        {
            get { return AppPars.IO.GetLanguageFilePad(this.RootCountryCode, this.RootOnwijsDirectory); }
        }

        public XmlLanguageFile GetLanguageFile(IBugUnit bugUnit)
        {
            XmlLanguageFile result = null;

            string pathLanguageFile = LanguageFilePad;
            // Returns null when no path can be built or the file is missing; in that case no bug
            // is sent.
            if (!(string.IsNullOrEmpty(pathLanguageFile) || !File.Exists(pathLanguageFile)))
            {
                BugContainer bugContainer = new BugContainer();
                result = XmlLanguageFile.Read(pathLanguageFile, bugContainer);
                string bugAfterword = "Path=" + pathLanguageFile;
                StatusDispatcher.SendBug(bugUnit, bugContainer, enumBugCode.XmlLanguage, bugAfterword);
            }
            return result;
        }

        public string PathIxnoDexConfig
        {
            get { return AppPars.IO.GetMenuConfigPath(this.RootOnwijsDirectory); }
        }

        private string _menuExeVersion = string.Empty;
        private string _monitorExeVersion = string.Empty;

        public string GetIxnoDexVersion(bool forceRefresh = false)
        {
            string result = _menuExeVersion;
            // The cached version is reused until forceRefresh is passed or the cached value is
            // empty. An empty result is therefore re-read on every call.
            if (forceRefresh || string.IsNullOrEmpty(result))
            {
                string pad = this.PathIxnoDex;
                result = VersionHelper.GetFileVersion(pad);
                _menuExeVersion = result;
            }
            return result;
        }

        /// <summary>
        /// Looks for ObmeVia.exe in the same folder as the installer exe; cached like the
        /// menu version.
        /// </summary>
        public string GetObmeViaVersion(string installerExePath, bool forceRefresh = false)
        {
            string result = _monitorExeVersion;
            if (forceRefresh || string.IsNullOrEmpty(result))
            {
                string installMap = Path.GetDirectoryName(installerExePath);
                string pathInstallerExeMonitor = Path.Combine(installMap, "ObmeVia.exe");

                result = Utils.GetMonitorVersion(pathInstallerExeMonitor);
                _monitorExeVersion = result;
            }

            return result;
        }

        //
        // ServiceTag
        //
        public string ServiceTag { get; private set; }

        /// <summary>
        /// Stays null until an online query succeeds; HasOnlineInvent reads exactly this.
        /// </summary>
        private List<OnlineUpdateInfo> _onlineUpdates = null;

        private List<PackageInfo> _packages = new List<PackageInfo>();

        /// <summary>
        /// Filled by ReadInstalledUpdates with the names of the version log files; InstalledUpdates
        /// hands out copies of it.
        /// </summary>
        private List<string> _installedUpdates = new List<string>();


        public string PathMonitorConfig { get; private set; }

        private XmlMonitorConfig _monitorConfig = null;

        private XmlMenuConfig _rootMenuConfig = null;

        public bool IsTesting { get; private set; }

        public StatusDispatcher MsgSender { get; private set; }

        public StatusManager(string voorrangServiceTag, string voorrangMonitorConfigPad, StatusDispatcher msgSender, bool isTesting)
        {
            this.MsgSender = msgSender;
            IsTesting = isTesting;
            ServiceTag = voorrangServiceTag;
            // A preset config path only takes effect when the file exists. It then also fixes the
            // root directory, so the first two Init steps keep both values.
            this.ProcessMonitorConfigVoorrangPad(voorrangMonitorConfigPad);
        }

        public void Vernietig()
        {
            if (_packages != null)
            {
                _packages.Clear();
            }
            // Dropping the dispatcher stops Invent from sending package updates.
            this.MsgSender = null;
        }

        public bool HasServiceTag
        {
            get { return !string.IsNullOrEmpty(ServiceTag); }
        }

        public string OnlineDirectory(string packageID, string updateVersion)
        {
            string result = string.Empty;
            if (_monitorConfig != null)
            {
                result = _monitorConfig.HTTPAddress + packageID + "/" + updateVersion + "/";
            }
            return result;
        }

        //
        // WEB QUERIES
        //

        public WebQueryInfo WebQueryInfo()
        {
            // Reads the monitor config on demand if Init has not done so; a failed read leads
            // Create to fall back to default query info.
            if (_monitorConfig == null)
            {
                _monitorConfig = XmlMonitorConfig.Read(this.PathMonitorConfig, true, null);
            }

            return ObmeVia.WebQueryInfo.Create(_monitorConfig);
        }

        private SystemInfo _systemInfo;

        public SystemInfo GetSystemInfo()
        {
            // Built once with the root, tag and IxnoDex path at first use, so versions stay as
            // first read. Later calls re-measure only the disk sizes.
            if (_systemInfo == null)
            {
                _systemInfo = new SystemInfo(RootOnwijsDirectory, ServiceTag, PathIxnoDex);
            }
            if (_systemInfo != null)
            {
                _systemInfo.InventSizes();
            }
            return _systemInfo;
        }

        //
        // Privates
        //
        private bool ProcessMonitorConfigVoorrangPad(string monitorConfigPad)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(monitorConfigPad))
            {
                if (File.Exists(monitorConfigPad))
                {
                    this.PathMonitorConfig = monitorConfigPad;
                    this.RootOnwijsDirectory = AppPars.IO.GetRootOnwijsDirectory(monitorConfigPad);
                    return true;
                }
            }

            return result;
        }

        //
        // Package info
        //
        public string[] PackageIDs
        {
            // IDs come in _packages order, which is the order the directory search found them.
            get { return (from x in _packages select x.PackageID).ToArray(); }
        }

        public PackageInfo GetPackageFromID(string id)
        {
            return PackageInfo.SelectPackageFromID(_packages, id);
        }

        public PackageInfo GetPackageFromPath(string packagePath)
        {
            return PackageInfo.SelectPackageFromPackagePath(_packages, packagePath);
        }

        public string GetInstalledPackagesLine()
        {
            string result = string.Empty;

            foreach (string packageId in this.PackageIDs)
            {
                PackageInfo package = GetPackageFromID(packageId);
                if (package != null)
                {
                    // Entries are joined with ", ", for example "A (1.2), B (3.0)". Packages that
                    // cannot be looked up by ID are left out.
                    if (result.Length > 0)
                    {
                        result += ", ";
                    }
                    result += packageId + " (" + package.PackageVersion + ")";
                }
            }
            return result;
        }

        public IEnumerable<PackageUpdateInfo> GetDownloadedUpdates()
        {
            return PackageInfo.SelectDownloadedUpdates(this._packages);
        }

        public PackageUpdateInfo GetPatchReadyForDownload()
        {
            return PackageInfo.SelectPatchReadyForDownload(this._packages);
        }

        public PackageUpdateInfo GetPatchReadyForInstall()
        {
            return PackageInfo.SelectPatchReadyForInstall(this._packages);
        }

        public List<string> InstalledUpdates
        {
            get
            {
                // A fresh copy on each get, so callers cannot change the stored list.
                List<string> result = new List<string>();
                result.AddRange(this._installedUpdates);
                return result;
            }
        }

    }
}
