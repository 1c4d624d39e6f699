/*
 * Holds the monitor's fixed settings in one static class: folder and file names, intervals and
 * limits, command-line keywords, server script paths and default exclude lists. The nested IO
 * class builds file paths from a package root directory, an executable directory or a sibling
 * file, and many of its methods return an empty string instead of throwing when a required input
 * is null or empty. The nested Web class builds form fields for server requests and translates
 * enum values to and from short server codes through a registry keyed by enum type. Enums, Txt and
 * Release turn enum values into descriptions, log markers and release-step file names.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace ObmeVia {
  public static class AppPars {

    #region Algemeen
    /// <summary>
    /// Placeholder text that is searched for in URL templates such as cElratraPageUpdates.
    /// </summary>
    public const string cTokenPackageID = @"{!packageid!}";
    public const string cElratraPageUpdates = @"https://www.stats-server.example/index.php?p=new&np=release&package={!packageid!}";
    /// <summary>
    /// Sent to the server as the monitorversion field by Web.FormDataGetPackagesVersions, so
    /// changing it changes what every package version query reports.
    /// </summary>
    public const string Versie = @"5.5.7.5";
    public const string VersionComment = @"";
    public const string MenuPriorityMinVersie = @"4.4";
    public const string cBugCodeGeneratedError = "Code generated test exception.";
    public const string cVer00 = @"0.0";
    public const string cVer1 = @"1.0.0.0";

    public const string cVerPatchServer = @"999";
    /// <summary>
    /// Used as a folder name, not as a version to compare. GetPatchFilePath, GetSnapshotPath,
    /// GetRefSnapshotPath and GetSnapshotRequestPath all place patch-file work under
    /// Download\99.99.99 of the package root. As a result, version.xml, Snapshot.xml, the reference
    /// snapshot and CompareRequest.xml for a patch share one fixed folder, whatever version is
    /// being patched.
    /// </summary>
    public const string cVerPatch = @"99.99.99";

    /// <summary>
    /// Single-letter task suffixes that GetUpdateTaskCode picks for GetUpdateTaskKey. Each of the
    /// seven task types has its own letter, so keys for a download and an install of the same
    /// package and version differ only in this last character. These letters are separate from the
    /// digit codes that Web.GetStamUpdateTaskTypeCode sends to the server for the same task types.
    /// </summary>
    private const string cFileCodeDownload = "d";
    private const string cFileCodeUsbCopy = "u";
    private const string cFileCodeInstall = "i";
    private const string cFileCodeRestart = "r";
    private const string cFileCodeSnapshot = "s";
    private const string cFileCodePatch = "p";
    private const string cFileCodeBackBone = "b";

    /// <summary>
    /// Custom .NET format with a four-digit year and a 24-hour clock. Timestamps formatted with it
    /// sort in time order when compared as plain text.
    /// </summary>
    public const string DateTimeFormat = @"yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// Name of the data sub-folder. IO places the menu config, the app list, per-app AppReg files,
    /// language files, the default monitor executable and the install signal under it, either below
    /// a package path or below the package root.
    /// </summary>
    public const string cDirData = @"data";
    public const string attProtectionCode = "ProtectionCode";
    public const string cDirDownload = @"Download";
    /// <summary>
    /// Parent folder of all log folders. GetLogDir builds root\UpdateLog\&lt;sub-folder&gt;, where
    /// the sub-folder is one of the eight names that follow. GetDefaultSnapshotExcludeList lists
    /// this name so snapshots leave the log tree out.
    /// </summary>
    public const string cDirLogRoot = @"UpdateLog";
    public const string cDirZentaTra = @"Zentatra";
    public const string cDirUSBupdate = @"USBupdate";
    public const string cDirOnwijsUpdate1 = @"OnwijsUpdate";
    public const string cDirOnwijsUpdate2 = @"OnwijsUpdates";
    public const string cDirLogCurrent = @"LogCurrent";
    public const string cDirLogOutbox = @"LogOutbox";
    public const string cDirLogSend = @"LogSend";
    public const string cDirLogVersionHistory = @"VersionHistory";
    public const string cDirLogBugReports = @"BugReports";
    public const string cDirLogSnapshotCurrent = @"SnapshotCurrent";
    public const string cDirLogSnapshotReference = @"SnapshotReference";
    public const string cDirLogSnapshotHistory = @"SnapshotHistory";

    public const string cDirToolCheckLogs = @"CheckLogs";

    public const string cFileNameConfigShortCut = @"Config.ShortCut.xml";

    public const string cFileNameMonitorConfig = @"monitorconfig.xml";
    public const string cFileNameMenuConfig = @"MenuConfig.xml";
    public const string cFileNameAppReg = @"AppReg.xml";
    public const string cFileNameAppList = @"applist.xml";
    public const string cFileNameVersion = @"version.xml";
    public const string cFileNameReleaseNotes = @"ReleaseNotes.txt";
    public const string cFileNameCompareRequest = @"CompareRequest.xml";
    public const string cFileNameAppCompareRequest = @"AppCompareRequest.xml";
    public const string cFileNameBackBoneRequest = @"BackBoneRequest.xml";
    public const string cFileNameAppCompareAnalysis = @"AppCompareAnalysis.txt";
    public const string cFileNameSnapshot = @"Snapshot.xml";
    public const string cFileNameRefSnapshot = @"Reference.xml";
    public const string cFileNameBackBone = @"BackBone.xml";
    public const string cFileNameCheckMaster = @"checkmaster.xml";
    public const string cFileNameServiceTag = @"ServiceTag.txt";
    public const string cFileNameStartingLog = @"MonitorStarting.txt";
    public const string cFileNameProductAlerts = @"ProductAlerts.xml";
    /// <summary>
    /// Language file template, used together with cPlaceHolderCode. GetLanguageFilePad replaces the
    /// placeholder with the country code, so nl gives language-nl.xml. The placeholder must appear
    /// in this template exactly as written in cPlaceHolderCode. Otherwise the replacement finds
    /// nothing and every country code maps to the same file name.
    /// </summary>
    private const string cFileNameLanguage = @"language-_{code}_.xml";
    private const string cPlaceHolderCode = @"_{code}_";
    public const string cFileNameTempXml = @"temp.xml";
    public const string cFileNameTopLevelException = @"err.txt";
    public const string cFileNameMonitorInstallerExe = @"MonitorInstaller.exe";
    public const string cFileNameMonitorExe = @"ObmeVia.exe";
    public const string cFileNameInvisibleSuffix = @"-invisible.txt";
    public const string cFileNameInstallSignal = @"waiting-for-install.txt";
    public const string cFileNameTormeDex = @"TormeDex.exe";
    public const string cFileNameToolHelp = @"ToolHelp.txt";

    public const string cPackageIdTabletSuffix = @"-tab";

    public const string cPrefixSnapshotRequest = @"request";
    public const string cPrefixCheckLog = @"checklog";
    public const string cPrefixVersionArchive = @"ver";
    /// <summary>
    /// Header logs and detail logs differ only by extension: GetLogFileExtensie returns .xml for
    /// HeaderFile and .txt for every other type. GetRefSnapshotPath also reuses .xml to turn a hash
    /// code into a file name, and GetDefaultToolReportPath uses .txt for tool reports.
    /// </summary>
    public const string cLogExtHeader = @".xml";
    public const string cLogExtDetail = @".txt";
    public const string cEncryptExt = @".encrypt";
    public static string[] cEncryptSrcExt = new[] { ".exe", ".dll" };

    /// <summary>
    /// Six accepted config file names. The first two are repeated as baseConfigFileNames, and the
    /// other four are _flat and _up variants of those same two names.
    /// </summary>
    public static string[] configFileNames = { "config.xml", "configfile.xml", "config_flat.xml", "configfile_flat.xml", "config_up.xml", "configfile_up.xml" };
    public static string[] baseConfigFileNames = { "config.xml", "configfile.xml" };

    public const string cUnknown = "<UNKNOWN>";
    /// <summary>
    /// Seal masks held in one string and separated by '|'. It mixes wildcard masks such as *.png,
    /// exact names such as data.xml and list.txt, and one entry starting with '!'. No method in
    /// this class splits the string, so the '!' entry and the overlap between !icon*.png and *.png
    /// are handled wherever the string is read.
    /// </summary>
    public const string cSealCodeFileMasks = "*.exe|resources.dat|!icon*.png|*.png|*.pnx|*.jfif|*.jpg|*.jpeg|*.jpx|*.mp3|*.mp4|*.wav|*.wmv|*.ttf|*config*.xml|data.xml|list.txt";
    /// <summary>
    /// The four audio and video extensions here also appear in cSealCodeFileMasks as *.mp3, *.mp4,
    /// *.wav and *.wmv. A media type added to one list and not the other makes the two sets differ.
    /// </summary>
    public static readonly string[] cSealAudioExts = new[] { ".mp3", ".mp4", ".wav", ".wmv" };
    /// <summary>
    /// resources.dat also appears as an exact name in cSealCodeFileMasks, so renaming the pack
    /// resource here without changing the mask string separates the two.
    /// </summary>
    public static string cFileNamePackResource = "resources.dat";
    public static string cFileNamePackIndex = "index.xml";
    public static readonly string[] cSollaviaApps = new[] { "MapView.exe", "WebView.exe", "VideoView.exe", "VeegFoto.exe", "ViezeVingers.exe", "Vormen.exe" };

    public const string cClassMonitorStarter = "MonitorStarter";
    public const string cMonitorStarterVersieNaam = "Versie";
    public const string ndActivation = "Activation";
    public const string ndInclude = "Include";
    public const string attIncludeFile = "File";
    public const string BugReporterPrefix = "Mon";
    /// <summary>
    /// Host name only, without a scheme or path, unlike the two complete addresses in Web.
    /// </summary>
    public const string DefaultHost = "www.stats-server.example";
    public const string cSectionLine = " - - - - - - - - - - - - - -";
    public const string cLogInspringer = "      ";

    #region Intervallen
    public const int IntervalInternetConnection = 300; // seconds, interval controle internetconnectie
    public const int IntervalInternetConnectionShort = 15;
    public const int IntervalCheckUpdateEnabled = 300; //seconds interval bijvragen update enabled
    public const int IntervalOnlineUpdate = 3600; // seconds, interval controle online updates
    public const int IntervalUSBupdate = 10; // seconds
    /// <summary>
    /// IntervalSendLogShort and IntervalSendLogLong are in minutes, while the other intervals with
    /// a unit note are in seconds. A timer built from these two must scale by 60 000 rather than 1
    /// 000 to reach milliseconds: 5 minutes is 300 000 ms and 300 minutes is 18 000 000 ms.
    /// </summary>
    public const int IntervalSendLogShort = 5;// minutes, interval controle te verzenden logs
    public const int IntervalSendLogLong = 300;// minutes, interval controle te verzenden logs
    public const int IntervalUSBrepair = 15; // seconds, interval toevoegen configfile aan USB-drive
    #endregion Intervallen

    #region First-chances-timers
    public const int PauseBetweenSendingLogs = 2; // second
    public const int PauseBetweenDownloadAttempts = 15; // seconds
    public const int MaxDownloadRestarts = 4;
    public const int MaxDownloadCount = 3; // times
    public const int RetryDownloadPeriod = 3; // days
    public const int MaxTrySendUpdateLogCount = 3; // times
    public const int RetrySendUpdateLogPeriod = 3; // days
    /// <summary>
    /// A whole percentage, not a fraction: on a 200 GB volume, 10 percent is 20 GB of free space.
    /// </summary>
    public const int MinPrecFreeDiskSpace = 10; // percent
    public const int InsufficientDiskSpaceLogPeriod = 3; // days,
    //  wachttijd zenden log insufficient disk space
    public const int SendSystemUpdateLogPeriod = 1; // days
    // wachttijd zenden system status log, in combination with selfupdate
    public const int MaxTrySendSystemInfoLogCount = 3;
    public const int MaxDownloadRefSnapshotCount = 3;
    public const int MaxPatchApprovalWaitPeriod = 7; //days
    #endregion First-chances-timers

    public const int RestartInterruptLogPeriod = 3; // days

    public const int MaxLogRegels = 500;

    #endregion Algemeen

    #region Programma argumentions

    /// <summary>
    /// Command-line keywords. cmdLogMonitorStarter is a static field rather than a const, so its
    /// value is read at runtime instead of being fixed into code that uses it. The tool_ keywords
    /// can also be passed to IO.GetDefaultToolReportPath, which turns tool_check into
    /// tool_check.txt in the executable's folder.
    /// </summary>
    public static string cmdLogMonitorStarter = "logmonitorstarter";
    public const string cmdIsTesting = "istesting";
    public const string cmdCheckUpdates = "checkupdates";
    public const string cmdNoBlocker = "noblocker";
    public const string cmdMonitorStatus = "monitorstatus:";

    public const string cmdToolSnapshot = "tool_snapshot";
    public const string cmdToolCompare = "tool_compare";
    public const string cmdToolSmartCompare = "tool_smartcompare";
    public const string cmdToolAppCompare = "tool_appcompare";
    public const string cmdToolversion = "tool_version";
    public const string cmdToolPackageUpdate = "tool_packageupdate";
    public const string cmdToolUploadUpdate = "tool_uploadupdate";
    public const string cmdToolExludeList = "tool_excludelist";
    public const string cmdToolCheck = "tool_check";
    public const string cmdToolInstall = "tool_install";

    public const string cmdToolAppMerge = "tool_appmerge";
    public const string cmdToolRegFiles = "tool_regfiles";
    public const string cmdToolCorAppVersion = "tool_corappversion";
    public const string cmdToolURS = "tool_URS";

    public const string cmdToolHelp = "tool_help";
    #endregion Programma argumentions

    #region Event- en commando-string

    public const string cWaitHandleShutDown = "ShutdownWaitHandle";
    public const string cWaitHandleInstall = "StartInstallWaitHandle";
    #endregion Event- en commando-string

    #region Proof of work
    public const string cProofOfWork = @"proof-of-work";
    #endregion Proof of work

    #region SnapshotConfiguraties
    /// <summary>
    /// Each call builds a new list, so callers may add or remove checks without affecting later
    /// calls. The check type shares the snapshot list, version and patch each get their own list,
    /// and none or any value not named here gives an empty list.
    /// </summary>
    public static List<ExcludeCheck> GetDefaultExcludeList(enumExcludeListType lijstSoort) {
      switch (lijstSoort) {
        case enumExcludeListType.none:
          return new List<ExcludeCheck>();
        case enumExcludeListType.snapshot:
          return GetDefaultSnapshotExcludeList();
        case enumExcludeListType.version:
          return GetDefaultVersionExcludeList();
        case enumExcludeListType.check:
          return GetDefaultSnapshotExcludeList();
        case enumExcludeListType.patch:
          return GetDefaultPatchExcludeList();
        default:
          return new List<ExcludeCheck>();
      }
    }

    /// <summary>
    /// Every entry is added with AddCheck's defaults, so each one is a file check allowed to match
    /// in any folder; no entry excludes a directory. The entries mix constants from this class,
    /// such as the monitor executable, monitorconfig.xml, temp.xml and applist.xml, with literal
    /// names and the wildcard masks *.xsd and stats*.
    /// </summary>
    public static List<ExcludeCheck> GetDefaultVersionExcludeList() {
      List<ExcludeCheck> result = new List<ExcludeCheck>();
      AddCheck(result, cFileNameMonitorExe);
      AddCheck(result, cFileNameTormeDex);
      AddCheck(result, "stats.xml");
      AddCheck(result, "updateLog.txt");
      AddCheck(result, "activation.xml");
      AddCheck(result, "applist_backup.xml");
      AddCheck(result, "ErrorLog.dat");
      AddCheck(result, "MenuSettings_backup.xml");
      AddCheck(result, "MenuConfig_backup.xml");
      AddCheck(result, cFileNameMonitorConfig);
      AddCheck(result, "Renci.SshNet.dll");
      AddCheck(result, "Renci.SshNet.xml");
      AddCheck(result, "shellConfig.xml");
      AddCheck(result, "SimpleWifi.dll");
      AddCheck(result, "update.xml");
      AddCheck(result, "updateLog.txt");
      AddCheck(result, "devices.xml");
      AddCheck(result, "*.xsd");
      AddCheck(result, "applog.dat");
      AddCheck(result, "activationlog.dat");
      AddCheck(result, "stats*");
      AddCheck(result, cFileNameTempXml);
      AddCheck(result, "MetroKiller.exe");
      AddCheck(result, "MenuSettings.xml");
      AddCheck(result, "ShellSettings.xml");
      AddCheck(result, "obmevia-invisible.txt");
      AddCheck(result, "OnwijsActivator.exe");
      AddCheck(result, cFileNameAppList);
      return result;
    }

    /// <summary>
    /// Holds the same entries in the same order as GetDefaultVersionExcludeList, plus version.xml
    /// added first. An entry added to one of these two lists is not in the other unless it is added
    /// to both.
    /// </summary>
    public static List<ExcludeCheck> GetDefaultPatchExcludeList() {
      List<ExcludeCheck> result = new List<ExcludeCheck>();
      AddCheck(result, cFileNameVersion);
      AddCheck(result, cFileNameMonitorExe);
      AddCheck(result, cFileNameTormeDex);
      AddCheck(result, "stats.xml");
      AddCheck(result, "updateLog.txt");
      AddCheck(result, "activation.xml");
      AddCheck(result, "applist_backup.xml");
      AddCheck(result, "ErrorLog.dat");
      AddCheck(result, "MenuSettings_backup.xml");
      AddCheck(result, "MenuConfig_backup.xml");
      AddCheck(result, cFileNameMonitorConfig);
      AddCheck(result, "Renci.SshNet.dll");
      AddCheck(result, "Renci.SshNet.xml");
      AddCheck(result, "shellConfig.xml");
      AddCheck(result, "SimpleWifi.dll");
      AddCheck(result, "update.xml");
      AddCheck(result, "updateLog.txt");
      AddCheck(result, "devices.xml");
      AddCheck(result, "*.xsd");
      AddCheck(result, "applog.dat");
      AddCheck(result, "activationlog.dat");
      AddCheck(result, "stats*");
      AddCheck(result, cFileNameTempXml);
      AddCheck(result, "MetroKiller.exe");
      AddCheck(result, "MenuSettings.xml");
      AddCheck(result, "ShellSettings.xml");
      AddCheck(result, "obmevia-invisible.txt");
      AddCheck(result, "OnwijsActivator.exe");
      AddCheck(result, cFileNameAppList);
      return result;
    }

    /// <summary>
    /// Mixes file and directory checks, unlike the version and patch lists. A second AddCheck
    /// argument of false marks a directory check. A third argument of false stops the check from
    /// matching anywhere other than a fixed position. Both the snapshot and the check list types
    /// use this list.
    /// </summary>
    public static List<ExcludeCheck> GetDefaultSnapshotExcludeList() {
      List<ExcludeCheck> result = new List<ExcludeCheck>();
      // The first dollar mask is a directory check; the next two are file checks. One covers a
      // dollar sign before a dot and the other a dollar sign after a dot, so a$b.txt matches the
      // first and a.tx$ the second.
      AddCheck(result, "*$*", false);
      AddCheck(result, "*$*.*", true);
      AddCheck(result, "*.*$*", true);
      // Both of these are directory checks passed with canBeAnywhere false, unlike the later
      // directory checks, which keep the default true.
      AddCheck(result, @"c:\windows", false, false);
      AddCheck(result, @"microsoft", false, false);
      // The recycle-bin mask is added twice: once as a file check with canBeAnywhere false, and
      // once as a directory check with canBeAnywhere left true.
      AddCheck(result, @"*recycle.bin", true, false);
      AddCheck(result, @"*recycle.bin", false);
      // Download, UpdateLog and zentatramenu are excluded as directories. Snapshots therefore
      // leave out downloaded updates and the log tree that GetLogDir builds under UpdateLog.
      AddCheck(result, cDirDownload, false);
      AddCheck(result, cDirLogRoot, false);
      AddCheck(result, @"zentatramenu", false);
      return result;
    }

    /// <summary>
    /// Silently ignores a null list rather than throwing. isFile and canBeAnywhere both default to
    /// true, so a call with only a name adds a file check that may match anywhere.
    /// </summary>
    private static void AddCheck(List<ExcludeCheck> lijst, string matchString, bool isFile = true, bool canBeAnywhere = true) {
      if (lijst != null) {
        lijst.Add(new ExcludeCheck(matchString, isFile, canBeAnywhere));
      }
    }

    #endregion SnapshotConfiguraties
    #region DefaultOptionalPackages
    /// <summary>
    /// Returns a new list on each call, with three package IDs in a fixed order, so callers can
    /// change it freely.
    /// </summary>
    public static List<string> GetDefaultOptionalPackages() {
      List<string> result = new List<string>();
      result.Add("BTKM_NL");
      result.Add("BTSM_NL");
      result.Add("BTJM_NL");
      return result;
    }
    #endregion DefaultOptionalPackages

    #region Files en Dirs MonitorInfra

    /// <summary>
    /// HeaderFile gives .xml; every other log file type gives .txt.
    /// </summary>
    public static string GetLogFileExtensie(enumLogFileType fileType) {
      return fileType == enumLogFileType.HeaderFile ? cLogExtHeader : cLogExtDetail;
    }

    /// <summary>
    /// For root C:\Pkg the result is C:\Pkg\Download\99.99.99\version.xml. A null or empty root
    /// gives an empty string instead of a relative path.
    /// </summary>
    public static string GetPatchFilePath(string rootOnwijsDirectory) {
      string result = string.Empty;
      if (!string.IsNullOrEmpty(rootOnwijsDirectory)) {
        result = Path.Combine(rootOnwijsDirectory, AppPars.cDirDownload, AppPars.cVerPatch, AppPars.cFileNameVersion);
      }
      return result;
    }

    /// <summary>
    /// An explicit request file wins: the snapshot goes next to it as Snapshot.xml, whatever the
    /// request type. Without one, the root and the type decide. StandardCompare, SmartCompare,
    /// BackBone and AppCompare all share root\UpdateLog\SnapshotCurrent\Snapshot.xml, PatchFile
    /// uses root\Download\99.99.99\Snapshot.xml, and None gives an empty string. Empty is also
    /// returned when both inputs are null or empty.
    /// </summary>
    public static string GetSnapshotPath(string rootOnwijsDirectory, string requestFilePath, enumSnapshotRequestType requestType) {
      string result = string.Empty;
      if (!string.IsNullOrEmpty(requestFilePath) || !string.IsNullOrEmpty(rootOnwijsDirectory)) {
        string snapshotFilename = cFileNameSnapshot;
        if (!string.IsNullOrEmpty(requestFilePath)) {
          result = Path.Combine(Path.GetDirectoryName(requestFilePath), snapshotFilename);
        }
        else {
          if (requestType == enumSnapshotRequestType.StandardCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.SmartCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.PatchFile) {
            result = Path.Combine(rootOnwijsDirectory, cDirDownload, cVerPatch, snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.BackBone) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.AppCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), snapshotFilename);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Works like GetSnapshotPath, but looks in SnapshotReference instead of SnapshotCurrent and
    /// uses Reference.xml as the default name. From the root alone, BackBone returns empty. With a
    /// request file path, BackBone still gets a path next to that file, because the request-file
    /// branch does not look at the type.
    /// </summary>
    public static string GetRefSnapshotPath(enumSnapshotRequestType requestType, string requestFilePath, string rootOnwijsDirectory, string hashCode = "") {
      string result = string.Empty;
      if (!string.IsNullOrEmpty(requestFilePath) || !string.IsNullOrEmpty(rootOnwijsDirectory)) {
        // A hash code becomes the file name with .xml as its extension: abc123 gives abc123.xml. A
        // hash that already holds a dot has its last extension replaced, so abc.def gives abc.xml.
        string snapshotFilename = string.IsNullOrEmpty(hashCode)
          ? cFileNameRefSnapshot
          : Path.ChangeExtension(hashCode, cLogExtHeader);

        if (!string.IsNullOrEmpty(requestFilePath)) {
          result = Path.Combine(Path.GetDirectoryName(requestFilePath), snapshotFilename);
        }
        else {
          if (requestType == enumSnapshotRequestType.PatchFile) {
            result = Path.Combine(rootOnwijsDirectory, cDirDownload, cVerPatch, snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.StandardCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotReference), snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.SmartCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotReference), snapshotFilename);
          }
          else if (requestType == enumSnapshotRequestType.BackBone) {
            // geen refsnapshot vereist, dus niets doen
          }
          else if (requestType == enumSnapshotRequestType.AppCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotReference), snapshotFilename);
          }
        }
      }
      return result;
    }

    public static string GetVersionFileNameCode(string version) {
      return "V" + version.Replace(".", "x");
    }

    /// <summary>
    /// Builds &lt;packageID&gt;_v&lt;version with x for dots&gt;_&lt;task letter&gt;. Package ABC,
    /// version 1.2 and a download give ABC_v1x2_d. A null package or version becomes an empty part,
    /// so both null with a download give _v_d. A task type without a letter, such as none, leaves
    /// the key ending in an underscore.
    /// </summary>
    public static string GetUpdateTaskKey(enumUpdateTaskType taak, string packageID, string version) {
      string taskCode = GetUpdateTaskCode(taak);
      string id = packageID ?? string.Empty;
      string versionCode = version ?? string.Empty;
      versionCode = versionCode.Replace(".", "x");
      return id + "_v" + versionCode + "_" + taskCode;
    }

    /// <summary>
    /// Maps each of the seven task types to its one-letter constant. none and any other value give
    /// an empty string.
    /// </summary>
    private static string GetUpdateTaskCode(enumUpdateTaskType value) {
      string result = "";
      if (value == enumUpdateTaskType.download) {
        result = cFileCodeDownload;
      }
      else if (value == enumUpdateTaskType.usbcopy) {
        result = cFileCodeUsbCopy;
      }
      else if (value == enumUpdateTaskType.install) {
        result = cFileCodeInstall;
      }
      else if (value == enumUpdateTaskType.restart) {
        result = cFileCodeRestart;
      }
      else if (value == enumUpdateTaskType.snapshot) {
        result = cFileCodeSnapshot;
      }
      else if (value == enumUpdateTaskType.patch) {
        result = cFileCodePatch;
      }
      else if (value == enumUpdateTaskType.backbone) {
        result = cFileCodeBackBone;
      }
      return result;
    }

    /// <summary>
    /// The code in this class only combines strings and tests them for emptiness, except for one
    /// File.Exists check in GetOnwijsMenExePath. The paths it returns are not created here, so
    /// callers must make any missing folders themselves.
    /// </summary>
    public static class IO {
      /// <summary>
      /// Overload for an XML file object. A null object gives an empty string; otherwise its
      /// FilePath is passed to the string overload.
      /// </summary>
      public static string GetBackBoneFilePath(XmlFileBase sibbling, string extensie) {
        string result = string.Empty;
        if (sibbling != null) {
          result = GetBackBoneFilePath(sibbling.FilePath, extensie);
        }
        return result;
      }

      /// <summary>
      /// Puts BackBone with the given extension into the sibling's folder:
      /// C:\Snap\BackBoneRequest.xml with .sql gives C:\Snap\BackBone.sql. Path.ChangeExtension
      /// replaces the .xml of the constant, and an extension passed without a dot gets one added.
      /// </summary>
      public static string GetBackBoneFilePath(string sibblingFile, string extensie) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(sibblingFile)) {
          string sibblingDir = Path.GetDirectoryName(sibblingFile);
          result = Path.Combine(sibblingDir, cFileNameBackBone);
          result = Path.ChangeExtension(result, extensie);
        }
        return result;
      }

      /// <summary>
      /// Shortcut for the .sql form of the backbone file next to the given sibling file.
      /// </summary>
      public static string GetSqlBackBone(string sibblingFile) {
        return GetBackBoneFilePath(sibblingFile, ".sql");
      }

      /// <summary>
      /// Builds packagePath\data\MenuConfig.xml, or an empty string for a null or empty package
      /// path.
      /// </summary>
      public static string GetMenuConfigPath(string packagePath) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(packagePath)) {
          result = Path.Combine(packagePath, cDirData, cFileNameMenuConfig);
        }
        return result;
      }

      /// <summary>
      /// Needs both inputs; if either is null or empty, the result is an empty string. Package
      /// C:\Pkg and app folder Maps give C:\Pkg\data\Maps\AppReg.xml, so each app keeps its own
      /// AppReg.xml in its folder under data.
      /// </summary>
      public static string GetAppRegPath(string packagePath, string appDirName) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(packagePath)) {
          if (!string.IsNullOrEmpty(appDirName)) {
            return Path.Combine(packagePath, cDirData, appDirName, cFileNameAppReg);
          }
        }
        return result;
      }

      /// <summary>
      /// Looks for monitorconfig.xml in the folder that Utils.GetExeDirectory returns, so no
      /// package root is needed.
      /// </summary>
      public static string GetDefaultMonitorConfigPath() {
        return Path.Combine(Utils.GetExeDirectory(), cFileNameMonitorConfig);
      }

      /// <summary>
      /// Places Config.ShortCut.xml in the given folder; empty input gives empty output.
      /// </summary>
      public static string GetShortCutConfigPath(string exeDirectory) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(exeDirectory)) {
          result = Path.Combine(exeDirectory, cFileNameConfigShortCut);
        }
        return result;
      }

      /// <summary>
      /// Both the country code and the root are required. Country code nl and root C:\Pkg give
      /// C:\Pkg\data\language-nl.xml.
      /// </summary>
      public static string GetLanguageFilePad(string landcode, string rootOnwijsDirectory) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(landcode) && !string.IsNullOrEmpty(rootOnwijsDirectory)) {
          string filename = cFileNameLanguage.Replace(cPlaceHolderCode, landcode);
          result = Path.Combine(rootOnwijsDirectory, cDirData, filename);
        }
        return result;
      }

      /// <summary>
      /// Builds packagePath\data\applist.xml, or an empty string when the package path is null or
      /// empty.
      /// </summary>
      public static string GetAppListPath(string packagePath) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(packagePath)) {
          result = Path.Combine(packagePath, cDirData, cFileNameAppList);
        }
        return result;
      }

      /// <summary>
      /// Goes two folders up from the config file: C:\Pkg\data\monitorconfig.xml gives C:\Pkg\data,
      /// then C:\Pkg. This yields the package root only when the config sits one level below it. A
      /// config placed directly in a drive root gives null from the second step.
      /// </summary>
      public static string GetRootOnwijsDirectory(string monitorConfigPath) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(monitorConfigPath)) {
          string dataDir = Path.GetDirectoryName(monitorConfigPath);
          result = Path.GetDirectoryName(dataDir); // PackageDirectory
        }
        return result;
      }

      /// <summary>
      /// Builds root\UpdateLog\&lt;sub-folder&gt;, so root C:\Pkg with SnapshotReference gives
      /// C:\Pkg\UpdateLog\SnapshotReference. A log type without a sub-folder name yields an empty
      /// name, which Path.Combine skips, giving root\UpdateLog itself.
      /// </summary>
      public static string GetLogDir(string rootOnwijsDirectory, enumLogDirType logDirType) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(rootOnwijsDirectory)) {
          string dirName = AppPars.IO.GetLogSubDirName(logDirType);
          result = Path.Combine(rootOnwijsDirectory, AppPars.cDirLogRoot, dirName);
        }
        return result;
      }

      /// <summary>
      /// Maps each of the eight log folder types to its folder name constant. Any other value gives
      /// an empty string, which GetLogDir treats as no sub-folder.
      /// </summary>
      public static string GetLogSubDirName(enumLogDirType dirType) {
        string result = string.Empty;
        if (dirType == enumLogDirType.LogCurrent) {
          result = AppPars.cDirLogCurrent;
        }
        else if (dirType == enumLogDirType.LogOutbox) {
          result = AppPars.cDirLogOutbox;
        }
        else if (dirType == enumLogDirType.LogSend) {
          result = AppPars.cDirLogSend;
        }
        else if (dirType == enumLogDirType.Versions) {
          result = AppPars.cDirLogVersionHistory;
        }
        else if (dirType == enumLogDirType.BugReports) {
          result = AppPars.cDirLogBugReports;
        }
        else if (dirType == enumLogDirType.SnapshotCurrent) {
          result = AppPars.cDirLogSnapshotCurrent;
        }
        else if (dirType == enumLogDirType.SnapshotHistory) {
          result = AppPars.cDirLogSnapshotHistory;
        }
        else if (dirType == enumLogDirType.SnapshotReference) {
          result = AppPars.cDirLogSnapshotReference;
        }
        return result;
      }

      /// <summary>
      /// This method and GetTopLevelExceptionPath take no arguments and point into the executable's
      /// folder, so they can be used before any package root is known.
      /// </summary>
      public static string GetStartingLogPath() {
        return Path.Combine(Utils.GetExeDirectory(), cFileNameStartingLog);
      }

      public static string GetTopLevelExceptionPath() {
        return Path.Combine(Utils.GetExeDirectory(), cFileNameTopLevelException);
      }

      /// <summary>
      /// Builds root\UpdateLog\BugReports\ProductAlerts.xml, so product alerts are stored beside
      /// the bug reports.
      /// </summary>
      public static string ProductAlertsFilePath(string rootOnwijsDirectory) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(rootOnwijsDirectory)) {
          result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.BugReports), AppPars.cFileNameProductAlerts);
        }
        return result;
      }

      /// <summary>
      /// ".exe" is added, or replaces an existing extension, so "IxnoDex" gives "IxnoDex.exe"
      /// in the root directory.
      /// </summary>
      public static string GetOnwijsMenExePath(string rootOnwijsDirectory, string processName, bool isTesting) {
        // The root-based path needs both the process name and the root. If either is missing,
        // exePath stays empty unless the testing branch below finds a file.
        string exePath = string.Empty;
        if (!string.IsNullOrEmpty(processName)) {
          string filename = Path.ChangeExtension(processName, ".exe");
          if (!string.IsNullOrEmpty(rootOnwijsDirectory)) {
            exePath = Path.Combine(rootOnwijsDirectory, filename);
          }
        }

        // In testing mode, a copy of the executable in the Utils.GetExeDirectory folder overrides
        // the root-based path, but only when that file exists. Otherwise the root-based result
        // stands, even if it is empty.
        if (isTesting) {
          string testFilename = Path.ChangeExtension(processName, ".exe");
          string testPath = Path.Combine(Utils.GetExeDirectory(), testFilename);
          if (File.Exists(testPath)) {
            exePath = testPath;
          }
        }
        return exePath;
      }

      // standaard omdat je niet weet welke monitor op een veld staat

      public static string GetDefaultMonitorExePath(string rootOnwijsDirectory) {
        // Builds root\data\ObmeVia.exe from the fixed monitor executable name, not from the
        // running program's own name.
        string result = string.Empty;
        if (!string.IsNullOrEmpty(rootOnwijsDirectory)) {
          result = Path.Combine(rootOnwijsDirectory, cDirData, cFileNameMonitorExe);
        }
        return result;
      }

      /// <summary>
      /// ToolHelp.txt in the executable's folder, independent of any package root.
      /// </summary>
      public static string GetToolHelpPath() {
        return Path.Combine(Utils.GetExeDirectory(), cFileNameToolHelp);
      }

      /// <summary>
      /// Places MonitorInstaller.exe beside the given monitor executable. A bare file name such as
      /// ObmeVia.exe has an empty folder part, so the result is empty rather than a relative name.
      /// </summary>
      public static string GetMonitorInstallerPath(string monitorExePath) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(monitorExePath)) {
          string dir = Path.GetDirectoryName(monitorExePath);
          if (!string.IsNullOrEmpty(dir)) {
            result = Path.Combine(dir, cFileNameMonitorInstallerExe);
          }
        }
        return result;
      }

      /// <summary>
      /// Takes the per-user local application data folder from Environment.GetFolderPath, so each
      /// Windows user account has its own ServiceTag.txt, independent of the package root.
      /// </summary>
      public static string GetServiceTagPath() {
        string lokaleAppDir = (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        return Path.Combine(lokaleAppDir, cFileNameServiceTag);
      }

      /// <summary>
      /// The file name follows the running executable's name. For example, "ObmeVia.exe"
      /// gives "ObmeVia-invisible.txt" in the executable's directory. The version and patch
      /// exclude lists skip this file.
      /// </summary>
      public static string GetWatchFilePath() {
        string exeDir = Utils.GetExeDirectory();
        // The friendly name of the current application domain is taken as the executable name.
        // GetFileNameWithoutExtension strips its extension before the suffix is appended.
        string ExeName = AppDomain.CurrentDomain.FriendlyName;
        string basisBestand = Path.GetFileNameWithoutExtension(ExeName);
        basisBestand += cFileNameInvisibleSuffix;
        string result = Path.Combine(exeDir, basisBestand);
        return result;
      }

      /// <summary>
      /// Takes the folder of the path from GetOnwijsMenExePath, including its testing override, and
      /// puts waiting-for-install.txt in that folder's data sub-folder. Root C:\Pkg and process
      /// IxnoDex give C:\Pkg\data\waiting-for-install.txt.
      /// </summary>
      public static string GetInstallSignalPath(string rootOnwijsDirectory, string ixnoDexProcessName, bool isTesting) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(rootOnwijsDirectory) && !string.IsNullOrEmpty(ixnoDexProcessName)) {
          string exePath = AppPars.IO.GetOnwijsMenExePath(rootOnwijsDirectory, ixnoDexProcessName, isTesting);
          string exeDir = Path.GetDirectoryName(exePath);
          result = Path.Combine(exeDir, cDirData, cFileNameInstallSignal);
        }
        return result;
      }

      /// <summary>
      /// Returns empty for a null version file. Otherwise it asks Lib.IO.GetSibblingPath for
      /// ReleaseNotes.txt relative to the version file's own path.
      /// </summary>
      public static string GetReleaseNotesPath(XmlVersionFile versionFile) {
        string result = string.Empty;
        if (versionFile != null) {
          result = Lib.IO.GetSibblingPath(versionFile.FilePath, cFileNameReleaseNotes);
        }
        return result;
      }

      /// <summary>
      /// Unlike GetSnapshotPath, this method has no request-file argument, so the type alone picks
      /// the file. StandardCompare and SmartCompare give SnapshotCurrent\CompareRequest.xml,
      /// BackBone gives SnapshotCurrent\BackBoneRequest.xml, AppCompare gives
      /// SnapshotCurrent\AppCompareRequest.xml, PatchFile gives
      /// Download\99.99.99\CompareRequest.xml, and None gives empty.
      /// </summary>
      public static string GetSnapshotRequestPath(string rootOnwijsDirectory, enumSnapshotRequestType requestType) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(rootOnwijsDirectory)) {
          if (requestType == enumSnapshotRequestType.StandardCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), cFileNameCompareRequest);
          }
          // The chain starts again here with a plain if. StandardCompare matches none of the later
          // tests, so the value set just above is kept.
          if (requestType == enumSnapshotRequestType.SmartCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), cFileNameCompareRequest);
          }
          else if (requestType == enumSnapshotRequestType.PatchFile) {
            result = Path.Combine(rootOnwijsDirectory, cDirDownload, cVerPatch, cFileNameCompareRequest);
          }
          else if (requestType == enumSnapshotRequestType.BackBone) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), cFileNameBackBoneRequest);
          }
          else if (requestType == enumSnapshotRequestType.AppCompare) {
            result = Path.Combine(AppPars.IO.GetLogDir(rootOnwijsDirectory, enumLogDirType.SnapshotCurrent), cFileNameAppCompareRequest);
          }
        }
        return result;
      }

      /// <summary>
      /// AppCompareAnalysis.txt is placed in the sibling file's folder; the sibling's own name
      /// plays no part.
      /// </summary>
      public static string GetAppCompareAnalysisFilePath(string sibblingFile) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(sibblingFile)) {
          string sibblingDir = Path.GetDirectoryName(sibblingFile);
          result = Path.Combine(sibblingDir, cFileNameAppCompareAnalysis);
        }
        return result;
      }

      /// <summary>
      /// The keyword becomes the report's file name with .txt as its extension, in the executable's
      /// folder, so tool_check gives tool_check.txt. A keyword that holds a dot has the text after
      /// its last dot replaced.
      /// </summary>
      public static string GetDefaultToolReportPath(string cmdLineKeyWord) {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(cmdLineKeyWord)) {
          result = Path.Combine(Utils.GetExeDirectory(), Path.ChangeExtension(cmdLineKeyWord, cLogExtDetail));
        }
        return result;
      }
    } // class IO
    #endregion Files en Dirs MonitorInfra

    #region Web

    /// <summary>
    /// Server side of the monitor: script paths, form-field builders and code conversions. Web is a
    /// plain class, but all its members are static, so it is used without an instance.
    /// </summary>
    public class Web {

      #region UrlPath
      /// <summary>
      /// This entry and UrlCreateSnapshotRequest are complete addresses; the other entries begin
      /// with a slash and need a host in front. Fields declared static rather than const can be
      /// reassigned while the program runs. The const ones are fixed in the program.
      /// </summary>
      public static string UrlPathUploadUpdateFile = @"http://www.package-server.example/script/mon_upload_update_file.php";
      public const string UrlPathDbSnapshot = @"/script/php/db_snapshot.php";
      public const string UrlPathMonSnapshot = @"/script/php/mon_snapshot.php";
      public static string UrlPathUploadSnapshotUpdate = @"/script/php/mon_upload_snapshot_update.php";
      public static string UrlPathPackageUpdateInfo = @"/script/php/mon_download_snapshot_update.php";
      public const string UrlPathUpdateEnabled = @"/script/php/db_updateenabled.php";
      public const string UrlPathSendUpdateLog = @"/script/php/mon_setupdatelog.php";
      public const string UrlPathMonRequest = @"/script/php/mon_request.php";
      public static string UrlPathDownloadRefSnapshot = @"/script/php/mon_downloadrefsnapshot.php";
      public static string UrlPathDownloadSnapshot = @"/script/php/mon_downloadsnapshot.php";
      public static string UrlCreateSnapshotRequest = @"https://www.stats-server.example/script/php/mon_snapshotrequest.php";
      public static string UrlPathUploadPatchFile = @"/script/php/mon_patchfile.php";
      public static string UrlPathCheckPatchFileStatus = @"/script/php/mon_patchfile_check.php";
      public static string UrlPathSystemInfo = @"/script/php/mon_systeminfo.php";
      public static string UrlPathProductAlert = @"/script/php/mon_product_alert.php";

      public static string UrlPathMergedApps = @"/script/php/mon_mergedata.php";
      public static string UrlPathSealMatches = @"/script/php/mon_sealdata.php";
      public static string UrlPathAppRegFiles = @"/script/php/mon_appregfiles.php";
      public static string UrlPathReleaseStep = @"/script/php/mon_releasestep.php";
      public static string UrlPathAppMergeCandidates = @"/script/php/mon_appmerge.php";
      public static string UrlPathPackageRegs = @"/script/php/mon_packageregs.php";
      public static string UrlPathUploadSnapshotRelease = @"/script/php/mon_upload_snapshot_release.php";
      public static string UrlPathReleaseInfo = @"/script/php/mon_download_snapshot_release.php";
      public static string UrlPathDownloadXml = @"/script/php/mon_download_xml.php";

      public static string UrlPathBugReport = @"/script/php/db_autobugreport.php";
      public static string UrlPathPackageVersions = @"/script/php/mon_packages_versions.php";

      #endregion UrlPath

      #region  FormDataCreators

      /// <summary>
      /// Each FormData method returns a new NameValueCollection whose keys are sent as field names.
      /// Values are stored as given, including null.
      /// </summary>
      public static NameValueCollection FormDataUploadUpdateFile(string packageID, string packageVersion, string pathFromRoot) {
        NameValueCollection result = new NameValueCollection {
          {"packageid", packageID },
          {"packageversion", packageVersion },
          {"pathfromroot", pathFromRoot }
        };
        return result;
      }

      /// <summary>
      /// updateSize is sent as its decimal text. The snapshot XML and the release notes go in the
      /// same collection as whole strings.
      /// </summary>
      public static NameValueCollection FormDataUploadSnapshotUpdate(string rootPackageID, string countryCode, string packageVersion, string servicetag, string snapshotXml, string releaseNotes, long updateSize) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion },
          {"servicetag", servicetag },
          {"snapshot", snapshotXml },
          {"release_notes", releaseNotes },
          {"size", updateSize.ToString()}
        };
        return result;
      }

      public static NameValueCollection FormDataPackageUpdateInfo(string rootPackageID, string countryCode, string packageVersion, string servicetag) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion },
          {"servicetag", servicetag }
        };
        return result;
      }

      /// <summary>
      /// First of the code converter pairs registered in _stamLijst. Each Code method turns an enum
      /// value into the short code used on the server, and its matching Enum method turns it back,
      /// so UpToDate becomes UTD and UTD becomes UpToDate. An unlisted value gives an empty code.
      /// </summary>
      private static string GetStamRegFileStatusCode(enumRegFileStatus value) {
        string result = string.Empty;
        if (value == enumRegFileStatus.None) {
          result = "NONE";
        }
        else if (value == enumRegFileStatus.UpToDate) {
          result = "UTD";
        }
        else if (value == enumRegFileStatus.NotFound) {
          result = "NF";
        }
        else if (value == enumRegFileStatus.Corrupt) {
          result = "COR";
        }
        else if (value == enumRegFileStatus.Changed) {
          result = "CGD";
        }
        else if (value == enumRegFileStatus.Merge) {
          result = "MRG";
        }
        else if (value == enumRegFileStatus.MissingSealInfo) {
          result = "MSI";
        }
        else if (value == enumRegFileStatus.SealBroken) {
          result = "SB";
        }
        return result;
      }

      /// <summary>
      /// Compares each fixed code with the incoming text through Lib.IsGelijk. The first match
      /// wins, and no match leaves None.
      /// </summary>
      private static enumRegFileStatus GetStamRegFileStatusEnum(string value) {
        enumRegFileStatus result = enumRegFileStatus.None;
        if (Lib.IsGelijk("NONE", value)) {
          result = enumRegFileStatus.None;
        }
        else if (Lib.IsGelijk("UTD", value)) {
          result = enumRegFileStatus.UpToDate;
        }
        else if (Lib.IsGelijk("NF", value)) {
          result = enumRegFileStatus.NotFound;
        }
        else if (Lib.IsGelijk("COR", value)) {
          result = enumRegFileStatus.Corrupt;
        }
        else if (Lib.IsGelijk("CGD", value)) {
          result = enumRegFileStatus.Changed;
        }
        else if (Lib.IsGelijk("MRG", value)) {
          result = enumRegFileStatus.Merge;
        }
        else if (Lib.IsGelijk("MSI", value)) {
          result = enumRegFileStatus.MissingSealInfo;
        }
        else if (Lib.IsGelijk("SB", value)) {
          result = enumRegFileStatus.SealBroken;
        }
        return result;
      }

      /// <summary>
      /// Unlike the other Code methods, this one starts from NONE, so an unlisted enum value is
      /// sent as NONE rather than an empty string. Several codes share a stem, such as AF with AFv,
      /// AFm and AFx, and NA with NAx. Each must therefore stay distinct under the comparison
      /// Lib.IsGelijk makes.
      /// </summary>
      private static string GetStamAppReleaseActionCode(enumAppReleaseAction value) {
        string result = "NONE";
        if (value == enumAppReleaseAction.None) {
          result = "NONE";
        }
        else if (value == enumAppReleaseAction.AppFound) {
          result = "AF";
        }
        else if (value == enumAppReleaseAction.AppFoundOld) {
          result = "AFv";
        }
        else if (value == enumAppReleaseAction.AppFoundMerged) {
          result = "AFm";
        }
        else if (value == enumAppReleaseAction.AppNotFound) {
          result = "AFx";
        }
        else if (value == enumAppReleaseAction.NewApp) {
          result = "NA";
        }
        else if (value == enumAppReleaseAction.ErrorNewApp) {
          result = "NAx";
        }
        else if (value == enumAppReleaseAction.NewVersion) {
          result = "NV";
        }
        else if (value == enumAppReleaseAction.ErrorNewVersion) {
          result = "NVx";
        }
        else if (value == enumAppReleaseAction.AppCodeUnknown) {
          result = "CU";
        }
        return result;
      }

      private static enumAppReleaseAction GetStamAppReleaseActionEnum(string value) {
        enumAppReleaseAction result = enumAppReleaseAction.None;
        if (Lib.IsGelijk("NONE", value)) {
          result = enumAppReleaseAction.None;
        }
        else if (Lib.IsGelijk("AF", value)) {
          result = enumAppReleaseAction.AppFound;
        }
        else if (Lib.IsGelijk("AFv", value)) {
          result = enumAppReleaseAction.AppFoundOld;
        }
        else if (Lib.IsGelijk("AFm", value)) {
          result = enumAppReleaseAction.AppFoundMerged;
        }
        else if (Lib.IsGelijk("AFx", value)) {
          result = enumAppReleaseAction.AppNotFound;
        }
        else if (Lib.IsGelijk("NA", value)) {
          result = enumAppReleaseAction.NewApp;
        }
        else if (Lib.IsGelijk("NAx", value)) {
          result = enumAppReleaseAction.ErrorNewApp;
        }
        else if (Lib.IsGelijk("NV", value)) {
          result = enumAppReleaseAction.NewVersion;
        }
        else if (Lib.IsGelijk("NVx", value)) {
          result = enumAppReleaseAction.ErrorNewVersion;
        }
        else if (Lib.IsGelijk("CU", value)) {
          result = enumAppReleaseAction.AppCodeUnknown;
        }
        return result;
      }

      /// <summary>
      /// Task types go to the server as the digits 0 to 7, in enum order from none to backbone,
      /// unlike the one-letter codes in local task keys. GetStamUpdateTaskTypeEnumValue reads them
      /// back and returns none for any other text.
      /// </summary>
      private static string GetStamUpdateTaskTypeCode(enumUpdateTaskType value) {
        string result = string.Empty;
        if (value == enumUpdateTaskType.none) {
          result = "0";
        }
        else if (value == enumUpdateTaskType.download) {
          result = "1";
        }
        else if (value == enumUpdateTaskType.usbcopy) {
          result = "2";
        }
        else if (value == enumUpdateTaskType.install) {
          result = "3";
        }
        else if (value == enumUpdateTaskType.restart) {
          result = "4";
        }
        else if (value == enumUpdateTaskType.snapshot) {
          result = "5";
        }
        else if (value == enumUpdateTaskType.patch) {
          result = "6";
        }
        else if (value == enumUpdateTaskType.backbone) {
          result = "7";
        }
        return result;
      }

      private static enumUpdateTaskType GetStamUpdateTaskTypeEnumValue(string value) {
        enumUpdateTaskType result = enumUpdateTaskType.none;
        if (Lib.IsGelijk("0", value)) {
          result = enumUpdateTaskType.none;
        }
        else if (Lib.IsGelijk("1", value)) {
          result = enumUpdateTaskType.download;
        }
        else if (Lib.IsGelijk("2", value)) {
          result = enumUpdateTaskType.usbcopy;
        }
        else if (Lib.IsGelijk("3", value)) {
          result = enumUpdateTaskType.install;
        }
        else if (Lib.IsGelijk("4", value)) {
          result = enumUpdateTaskType.restart;
        }
        else if (Lib.IsGelijk("5", value)) {
          result = enumUpdateTaskType.snapshot;
        }
        else if (Lib.IsGelijk("6", value)) {
          result = enumUpdateTaskType.patch;
        }
        else if (Lib.IsGelijk("7", value)) {
          result = enumUpdateTaskType.backbone;
        }
        return result;
      }

      /// <summary>
      /// Routes become 0 to 3 for none, update, patch and develop. GetStamUpdateRouteEnumValue
      /// reverses this and returns none for any other text.
      /// </summary>
      private static string GetStamUpdateRouteCode(enumUpdateRoute value) {
        string result = string.Empty;
        if (value == enumUpdateRoute.none) {
          result = "0";
        }
        else if (value == enumUpdateRoute.update) {
          result = "1";
        }
        else if (value == enumUpdateRoute.patch) {
          result = "2";
        }
        else if (value == enumUpdateRoute.develop) {
          result = "3";
        }
        return result;
      }

      private static enumUpdateRoute GetStamUpdateRouteEnumValue(string value) {
        enumUpdateRoute result = enumUpdateRoute.none;
        if (Lib.IsGelijk("0", value)) {
          result = enumUpdateRoute.none;
        }
        else if (Lib.IsGelijk("1", value)) {
          result = enumUpdateRoute.update;
        }
        else if (Lib.IsGelijk("2", value)) {
          result = enumUpdateRoute.patch;
        }
        else if (Lib.IsGelijk("3", value)) {
          result = enumUpdateRoute.develop;
        }
        return result;
      }

      /// <summary>
      /// App modes become 0 for none, 1 for manual and 2 for automatic. FormDataSendUpdateLog calls
      /// this method directly for appmode_id.
      /// </summary>
      private static string GetStamUpdateAppModeCode(enumUpdateAppMode value) {
        string result = string.Empty;
        if (value == enumUpdateAppMode.none) {
          result = "0";
        }
        else if (value == enumUpdateAppMode.manual) {
          result = "1";
        }
        else if (value == enumUpdateAppMode.automatic) {
          result = "2";
        }
        return result;
      }

      private static enumUpdateAppMode GetStamUpdateAppModeEnumValue(string value) {
        enumUpdateAppMode result = enumUpdateAppMode.none;
        if (Lib.IsGelijk("0", value)) {
          result = enumUpdateAppMode.none;
        }
        else if (Lib.IsGelijk("1", value)) {
          result = enumUpdateAppMode.manual;
        }
        else if (Lib.IsGelijk("2", value)) {
          result = enumUpdateAppMode.automatic;
        }
        return result;
      }

      /// <summary>
      /// Task results become 0 to 3 for geen, onbekend, completed and error. The reverse method
      /// falls back to geen for any other text.
      /// </summary>
      private static string GetStamUpdateTaskResultCode(enumUpdateTaskResult value) {
        string result = string.Empty;
        if (value == enumUpdateTaskResult.geen) {
          result = "0";
        }
        else if (value == enumUpdateTaskResult.onbekend) {
          result = "1";
        }
        else if (value == enumUpdateTaskResult.completed) {
          result = "2";
        }
        else if (value == enumUpdateTaskResult.error) {
          result = "3";
        }
        return result;
      }

      private static enumUpdateTaskResult GetStamUpdateTaskResultEnumValue(string value) {
        enumUpdateTaskResult result = enumUpdateTaskResult.geen;
        if (Lib.IsGelijk("0", value)) {
          result = enumUpdateTaskResult.geen;
        }
        else if (Lib.IsGelijk("1", value)) {
          result = enumUpdateTaskResult.onbekend;
        }
        else if (Lib.IsGelijk("2", value)) {
          result = enumUpdateTaskResult.completed;
        }
        else if (Lib.IsGelijk("3", value)) {
          result = enumUpdateTaskResult.error;
        }
        return result;
      }

      /// <summary>
      /// Splits the full package ID with Utils into a package ID and a country ID before sending;
      /// the other fields go as given.
      /// </summary>
      public static NameValueCollection FormDataDbSnapshot(string servicetag, string fullPackageID, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          { "servicetag", servicetag },
          { "packageid", Utils.GetPackageID(fullPackageID) },
          { "packagecountry", Utils.GetPackageCountryID(fullPackageID) },
          { "packageversion", packageVersion }
        };
        return result;
      }

      public static NameValueCollection FormDataMonSnapshot(string servicetag, string packageID, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          { "servicetag", servicetag },
          { "packageid", packageID },
          { "packageversion", packageVersion }
        };
        return result;
      }

      /// <summary>
      /// Plain concatenation with no separator added, so the address must already end in a slash
      /// for the script name to land in the right place.
      /// </summary>
      public static string UrlGetPackageVersions(string address) {
        return address + @"getPackageVersions.php";
      }

      /// <summary>
      /// Sends the package ID under the short key p, next to the service tag.
      /// </summary>
      public static NameValueCollection FormDataGetPackageVersions(string packageID, string serviceTag) {
        NameValueCollection result = new NameValueCollection {
          {"p", packageID},
          {"servicetag", serviceTag}
        };
        return result;
      }

      /// <summary>
      /// Registry of the eleven code converter pairs, one per enum type, each tagged with its
      /// server table. GetStamTabelCode and GetStamTabelEnumValue find an entry by enum type alone
      /// using FirstOrDefault, so a second entry for the same type would never be reached. Enum
      /// types not listed here, such as enumSpVarReleaseStep or enumXmlStorage, have no converter.
      /// </summary>
      private static List<StamTabelInfo> _stamLijst = new List<StamTabelInfo>() {
        (new StamTabelInfoGeneric<enumLanvaTorDb>(enumStamTabel.environment, GetStamEnvironmentCode, GetStamEnvironmentEnum)),
        (new StamTabelInfoGeneric<enumVersionApproveStatus>(enumStamTabel.patchfile_status, GetStamPatchFileStatusCode, GetStamPatchFileStatusEnumValue)),
        (new StamTabelInfoGeneric<enumAlertLogType>(enumStamTabel.product_alert_log_type, GetStamProductAlertLogTypeCode, GetStamProductAlertLogTypeEnum)),
        (new StamTabelInfoGeneric<enumAlertType>(enumStamTabel.product_alert_type, GetStamProductAlertTypeCode, GetStamProductAlertTypeEnum)),
        (new StamTabelInfoGeneric<enumSnapshotRequestType>(enumStamTabel.sna_request_type, GetStamSnaRequestTypeCode, GetStamSnaRequestTypeEnum)),
        (new StamTabelInfoGeneric<enumAppReleaseAction>(enumStamTabel.sw_release_action, GetStamAppReleaseActionCode, GetStamAppReleaseActionEnum)),
        (new StamTabelInfoGeneric<enumRegFileStatus>(enumStamTabel.sw_reg_file_status, GetStamRegFileStatusCode, GetStamRegFileStatusEnum)),
        (new StamTabelInfoGeneric<enumUpdateAppMode>(enumStamTabel.updates_appmode, GetStamUpdateAppModeCode, GetStamUpdateAppModeEnumValue)),
        (new StamTabelInfoGeneric<enumUpdateRoute>(enumStamTabel.updates_route, GetStamUpdateRouteCode, GetStamUpdateRouteEnumValue)),
        (new StamTabelInfoGeneric<enumUpdateTaskResult>(enumStamTabel.updates_result, GetStamUpdateTaskResultCode, GetStamUpdateTaskResultEnumValue)),
        (new StamTabelInfoGeneric<enumUpdateTaskType>(enumStamTabel.updates_tasktype, GetStamUpdateTaskTypeCode, GetStamUpdateTaskTypeEnumValue))
      };

      /// <summary>
      /// Non-generic base class, so that entries for different enum types can sit in one list.
      /// StamDataEnumType is the key the lookups compare with typeof(T).
      /// </summary>
      private abstract class StamTabelInfo {
        public abstract Type StamDataEnumType { get; }
        public enumStamTabel StamTabel { get; private set; }

        public StamTabelInfo(enumStamTabel tabel) {
          this.StamTabel = tabel;
        }
      }

      /// <summary>
      /// Holds the two converter delegates for one type T. The constraint struct, IConvertible
      /// admits enums but also other value types such as int, so the constraint alone does not
      /// limit T to enums.
      /// </summary>
      private class StamTabelInfoGeneric<T> : StamTabelInfo where T : struct, IConvertible {
        private Func<T, string> _funcGetCodeFromEnumValue;
        private Func<string, T> _funcGetEnumValueFromCode;

        public StamTabelInfoGeneric(enumStamTabel stamTabel, Func<T, string> funcGetCodeFromEnumValue, Func<string, T> funcGetEnumValueFromCode) : base(stamTabel) {
          this._funcGetCodeFromEnumValue = funcGetCodeFromEnumValue;
          this._funcGetEnumValueFromCode = funcGetEnumValueFromCode;
        }

        public override Type StamDataEnumType {
          get { return typeof(T); }
        }

        public string GetCode(T value) {
          return this._funcGetCodeFromEnumValue.Invoke(value);
        }

        public T GetEnumValue(string code) {
          return this._funcGetEnumValueFromCode.Invoke(code);
        }
      }

      /// <summary>
      /// Finds the entry whose enum type is T and casts it to StamTabelInfoGeneric&lt;T&gt;. The
      /// cast succeeds for a matching entry because each entry reports its own type argument. With
      /// no entry, the code is an empty string. For example, enumUpdateRoute.patch finds the
      /// updates_route entry and returns 2.
      /// </summary>
      public static string GetStamTabelCode<T>(T enumValue) where T : struct, IConvertible {
        string result = string.Empty;
        var x = _stamLijst.FirstOrDefault(x1 => x1.StamDataEnumType == typeof(T)) as StamTabelInfoGeneric<T>;
        if (x != null) {
          result = x.GetCode(enumValue);
        }
        return result;
      }

      /// <summary>
      /// defaultValue is returned only when no entry exists for T. When an entry exists, its
      /// converter's own fallback wins. For example, code X with default enumUpdateRoute.update
      /// returns none, because the route converter maps unknown text to none.
      /// </summary>
      public static T GetStamTabelEnumValue<T>(string code, T defaultValue) where T: struct, IConvertible {
        T result = defaultValue;
        var x = _stamLijst.FirstOrDefault(x1 => x1.StamDataEnumType == typeof(T)) as StamTabelInfoGeneric<T>;
        if (x != null) {
          result = x.GetEnumValue(code);
        }
        return result;
      }

      /// <summary>
      /// Both waiting and created go out as W, and W reads back as waiting. A created status
      /// therefore comes back from the server as waiting, and an unknown code reads as created.
      /// </summary>
      private static string GetStamPatchFileStatusCode(enumVersionApproveStatus value) {
        string result = string.Empty;
        if (value == enumVersionApproveStatus.approved) {
          result = "A";
        }
        else if (value == enumVersionApproveStatus.cancelled) {
          result = "C";
        }
        else if (value == enumVersionApproveStatus.overruled) {
          result = "O";
        }
        else if (value == enumVersionApproveStatus.waiting) {
          result = "W";
        }
        else if (value == enumVersionApproveStatus.created) {
          result = "W";
        }
        return result;
      }

      private static enumVersionApproveStatus GetStamPatchFileStatusEnumValue(string value) {
        enumVersionApproveStatus result = enumVersionApproveStatus.created;
        if (Lib.IsGelijk("A", value)) {
          result = enumVersionApproveStatus.approved;
        }
        else if (Lib.IsGelijk("C", value)) {
          result = enumVersionApproveStatus.cancelled;
        }
        else if (Lib.IsGelijk("O", value)) {
          result = enumVersionApproveStatus.overruled;
        }
        else if (Lib.IsGelijk("W", value)) {
          result = enumVersionApproveStatus.waiting;
        }
        return result;
      }

      /// <summary>
      /// None is sent as an empty string. The reverse method gives None for empty or unknown codes,
      /// so None round-trips.
      /// </summary>
      private static string GetStamSnaRequestTypeCode(enumSnapshotRequestType value) {
        string result = string.Empty;
        if (value == enumSnapshotRequestType.None) {
          result = string.Empty;
        }
        else if (value == enumSnapshotRequestType.PatchFile) {
          result = "PA";
        }
        else if (value == enumSnapshotRequestType.StandardCompare) {
          result = "CO";
        }
        else if (value == enumSnapshotRequestType.BackBone) {
          result = "BB";
        }
        else if (value == enumSnapshotRequestType.AppCompare) {
          result = "AC";
        }
        else if (value == enumSnapshotRequestType.SmartCompare) {
          result = "SC";
        }
        return result;
      }

      private static enumSnapshotRequestType GetStamSnaRequestTypeEnum(string value) {
        enumSnapshotRequestType result = enumSnapshotRequestType.None;
        if (Lib.IsGelijk("PA", value)) {
          result = enumSnapshotRequestType.PatchFile;
        }
        else if (Lib.IsGelijk("CO", value)) {
          result = enumSnapshotRequestType.StandardCompare;
        }
        else if (Lib.IsGelijk("BB", value)) {
          result = enumSnapshotRequestType.BackBone;
        }
        else if (Lib.IsGelijk("AC", value)) {
          result = enumSnapshotRequestType.AppCompare;
        }
        else if (Lib.IsGelijk("SC", value)) {
          result = enumSnapshotRequestType.SmartCompare;
        }
        return result;
      }

      /// <summary>
      /// Only Production has a code; any other environment value is sent as an empty string. The
      /// reverse method returns Production whatever text arrives.
      /// </summary>
      private static string GetStamEnvironmentCode(enumLanvaTorDb value) {
        string result = string.Empty;
        if (value == enumLanvaTorDb.Production) {
          result = "PROD";
        }
        return result;
      }

      private static enumLanvaTorDb GetStamEnvironmentEnum(string value) {
        enumLanvaTorDb result = enumLanvaTorDb.Production;
        if (Lib.IsGelijk("PROD", value)) {
          result = enumLanvaTorDb.Production;
        }
        return result;
      }

      private static string GetStamProductAlertLogTypeCode(enumAlertLogType value) {
        string result = string.Empty;
        if (value == enumAlertLogType.None) {
          result = "NONE";
        }
        else if (value == enumAlertLogType.Standard) {
          result = "STD";
        }
        return result;
      }

      /// <summary>
      /// Null or empty text is handled first and gives None before Lib.IsGelijk is called. Unknown
      /// text also gives None.
      /// </summary>
      private static enumAlertLogType GetStamProductAlertLogTypeEnum(string value) {
        enumAlertLogType result = enumAlertLogType.None;
        if (string.IsNullOrEmpty(value)) {
          result = enumAlertLogType.None;
        }
        else if (Lib.IsGelijk("NONE", value)) {
          result = enumAlertLogType.None;
        }
        else if (Lib.IsGelijk("STD", value)) {
          result = enumAlertLogType.Standard;
        }
        return result;
      }

      /// <summary>
      /// None maps to an empty code. Every other listed alert type has a two- or three-letter code.
      /// </summary>
      private static string GetStamProductAlertTypeCode(enumAlertType value) {
        string result = string.Empty;
        if (value == enumAlertType.None) {
          result = string.Empty;
        }
        else if (value == enumAlertType.Misc) {
          result = "MISC";
        }
        else if (value == enumAlertType.DiskSpace) {
          result = "DS";
        }
        else if (value == enumAlertType.MonitorConfigCreated) {
          result = "MC";
        }
        else if (value == enumAlertType.MonitorConfigVersionSync) {
          result = "MVS";
        }
        else if (value == enumAlertType.PatchOverruled) {
          result = "PO";
        }
        else if (value == enumAlertType.MenuConfigVersionCorrected) {
          result = "MVC";
        }
        return result;
      }

      /// <summary>
      /// Reads codes back into alert types; unknown or empty text leaves None.
      /// </summary>
      private static enumAlertType GetStamProductAlertTypeEnum(string value) {
        enumAlertType result = enumAlertType.None;
        if (Lib.IsGelijk(value, "MISC")) {
          result = enumAlertType.Misc;
        }
        else if (Lib.IsGelijk(value, "DS")) {
          result = enumAlertType.DiskSpace;
        }
        else if (Lib.IsGelijk(value, "MC")) {
          result = enumAlertType.MonitorConfigCreated;
        }
        else if (Lib.IsGelijk(value, "MVS")) {
          result = enumAlertType.MonitorConfigVersionSync;
        }
        else if (Lib.IsGelijk(value, "PO")) {
          result = enumAlertType.PatchOverruled;
        }
        else if (value == "MVC") {
          result = enumAlertType.MenuConfigVersionCorrected;
        }
        return result;
      }

      /// <summary>
      /// Sends the service tag under the short key st.
      /// </summary>
      public static NameValueCollection FormDataUpdateEnabled(string serviceTag) {
        NameValueCollection result = new NameValueCollection {
          { "st", serviceTag }
        };
        return result;
      }

      /// <summary>
      /// Fields are set with the indexer, which replaces any earlier value for a key, so each key
      /// holds exactly one value. Task type, route and result pass through the converter registry.
      /// The error and warning counts are sent as decimal text.
      /// </summary>
      public static NameValueCollection FormDataSendUpdateLog(string tag, string packageID, string updateVersion, enumUpdateTaskType tasktype, enumUpdateRoute route,
        string log, string logKey, enumUpdateTaskResult taskResult, string logDetails, string patchDetails, enumUpdateAppMode appMode, int errorCount, int warningCount, string versionMonitor, string versionMenu, string dateUpdate) {
        NameValueCollection result = new NameValueCollection();
        result["servicetag"] = tag;
        result["package"] = packageID;
        result["version"] = updateVersion;
        result["tasktype_id"] = GetStamTabelCode<enumUpdateTaskType>(tasktype);
        result["route"] = GetStamTabelCode<enumUpdateRoute>(route);
        result["log"] = log;
        result["method"] = logKey;
        result["result_id"] = GetStamTabelCode<enumUpdateTaskResult>(taskResult);
        // Calls the app mode converter directly. This gives the same code as GetStamTabelCode,
        // because the same converter is registered for enumUpdateAppMode.
        result["appmode_id"] = GetStamUpdateAppModeCode(appMode);
        result["details"] = logDetails;
        result["patchdetails"] = patchDetails;
        // Only manual gives MANUAL; automatic and none both give AUTOMATIC.
        result["usermode"] = appMode == enumUpdateAppMode.manual ? "MANUAL" : "AUTOMATIC";

        result["errorcount"] = errorCount.ToString();
        result["warningcount"] = warningCount.ToString();
        result["versionmonitor"] = versionMonitor;
        result["versionmenu"] = versionMenu;
        result["date_update"] = dateUpdate;

        return result;
      }

      public static NameValueCollection FormDataMonRequest(string servicetag) {
        NameValueCollection result = new NameValueCollection {
          { "servicetag", servicetag }
        };
        return result;
      }

      public static NameValueCollection FormDataDownloadRefSnapshot(string refSnapshotId) {
        NameValueCollection result = new NameValueCollection {
          { "refsnapshot_id", refSnapshotId }
        };
        return result;
      }

      public static NameValueCollection FormDataDownloadSnapshot(string packageID, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          { "packageid", packageID },
          { "packageversion", packageVersion }
        };
        return result;
      }

      /// <summary>
      /// updateLogID is a long, sent as its decimal text under updates_id.
      /// </summary>
      public static NameValueCollection FormDataUploadPatchFile(string serviceTag, string versionID, long updateLogID, string patchDetails) {
        NameValueCollection result = new NameValueCollection {
          {"servicetag", serviceTag },
          {"version_id", versionID },
          {"updates_id", updateLogID.ToString() },
          { "patchdetails",patchDetails }
        };
        return result;
      }

      public static NameValueCollection FormDataCheckPatchFileStatus(string serviceTag, string versionID) {
        NameValueCollection result = new NameValueCollection {
          {"servicetag", serviceTag },
          {"version_id", versionID }
        };
        return result;
      }

      /// <summary>
      /// Field names are lower case and follow the parameter names, except softwareRootPackageID,
      /// which goes out as software_root_package_id. Sizes and percentages arrive already formatted
      /// as strings.
      /// </summary>
      public static NameValueCollection FormDataSystemInfo(string servicetag, string winversion, string monitorversion, string menuversion, string monitorStarterversion, string softwareversion,
                                                           string softwareRootPackageID, string sizefree, string percfree, string sizedownload, string sizezentatra, string sizewinold) {
        NameValueCollection result = new NameValueCollection {
          {"servicetag", servicetag },
          {"winversion", winversion },
          {"monitorversion", monitorversion },
          {"menuversion", menuversion },
          {"softwareversion", softwareversion },
          {"software_root_package_id", softwareRootPackageID },
          {"sizefree", sizefree },
          {"percfree", percfree },
          {"sizedownload", sizedownload },
          {"sizezentatra", sizezentatra },
          {"sizewinold", sizewinold }
        };
        return result;
      }

      /// <summary>
      /// Alert type, log type and environment pass through the converter registry before sending,
      /// so the server receives codes such as DS or STD rather than enum names. detectionCount is
      /// sent as decimal text.
      /// </summary>
      public static NameValueCollection FormDataProductAlert(enumAlertType productAlertType, enumAlertLogType productAlertLogType, string logDate,
        enumLanvaTorDb lanvaTorDb, int detectionCount, string desc, string servicetag, string monitorVersion, string menuVersion) {
        NameValueCollection result = new NameValueCollection {
          {"product_alert_type_code", GetStamTabelCode<enumAlertType>(productAlertType) },
          {"product_alert_log_type_code", GetStamTabelCode<enumAlertLogType>(productAlertLogType) },
          {"log_date", logDate },
          {"environment_code", GetStamTabelCode<enumLanvaTorDb>(lanvaTorDb) },
          {"detectioncount", detectionCount.ToString() },
          {"description", desc },
          {"servicetag", servicetag },
          {"monitorversion", monitorVersion },
          {"menuversion", menuVersion }
        };
        return result;
      }

      /// <summary>
      /// FormDataMergedApps, FormDataSealMatches, FormDataAppRegFiles, FormDataAppMergeCandidates
      /// and FormDataPackageRegs build identical collections for the same arguments, each with only
      /// package, language and version.
      /// </summary>
      public static NameValueCollection FormDataMergedApps(string rootPackageID, string countryCode, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion }
        };
        return result;
      }

      public static NameValueCollection FormDataSealMatches(string rootPackageID, string countryCode, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion }
        };
        return result;
      }

      public static NameValueCollection FormDataAppRegFiles(string rootPackageID, string countryCode, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion }
        };
        return result;
      }

      /// <summary>
      /// The action is sent as the enum member's name from ToString, not as a code. Renaming a
      /// member of enumSpVarReleaseStep therefore changes the text the server receives.
      /// </summary>
      public static NameValueCollection FormDataReleaseStep(string rootPackageID, string countryCode, string packageVersion, enumSpVarReleaseStep action) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion },
          {"action", action.ToString() }
        };
        return result;
      }

      public static NameValueCollection FormDataAppMergeCandidates(string rootPackageID, string countryCode, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion }
        };
        return result;
      }

      public static NameValueCollection FormDataPackageRegs(string rootPackageID, string countryCode, string packageVersion) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion }
        };
        return result;
      }

      public static NameValueCollection FormDataUploadSnapshotRelease(string rootPackageID, string countryCode, string packageVersion, string servicetag, string snapshotText) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion },
          {"servicetag", servicetag },
          {"snapshot", snapshotText }
        };
        return result;
      }

      public static NameValueCollection FormDataDownloadReleaseInfo(string rootPackageID, string countryCode, string packageVersion, string servicetag) {
        NameValueCollection result = new NameValueCollection {
          {"package", rootPackageID },
          {"language", countryCode },
          {"version", packageVersion },
          {"servicetag", servicetag }
        };
        return result;
      }

      /// <summary>
      /// As in FormDataReleaseStep, the action field carries the member name of xmlStorage.
      /// </summary>
      public static NameValueCollection FormDataDownloadXml(string rootPackageID, string countryCode, string packageVersion, string servicetag,
        enumXmlStorage xmlStorage) {
        NameValueCollection result = new NameValueCollection {
          { "package", rootPackageID },
          { "language", countryCode },
          { "version", packageVersion },
          { "servicetag", servicetag },
          { "action", xmlStorage.ToString() }
        };
        return result;
      }

      /// <summary>
      /// Several parameters map to differently named fields: appName goes as executable, dataPath
      /// as path and errCode as type.
      /// </summary>
      public static NameValueCollection FormDataBugReport(string serviceTag, string appName,
        string dataPath, string desc, string errCode, string version, string stacktrace, string weight) {
        NameValueCollection result = new NameValueCollection {
          {"servicetag", serviceTag },
          {"executable", appName },
          {"path", dataPath },
          {"description", desc },
          {"type", errCode },
          {"version", version },
          {"stacktrace", stacktrace },
          {"weight", weight }
        };
        return result;
      }
      #endregion FormDataCreators

      #region Monitor 4.9.9 refac

      /// <summary>
      /// Plain concatenation, as in UrlGetPackageVersions, so the address must already end with a
      /// separator.
      /// </summary>
      public static string UrlGetPackagesVersions(string address) {
        return address + @"getPackagesVersions.php";
      }

      /// <summary>
      /// Joins the IDs with commas into one p field, so A and B give A,B. A null array makes
      /// string.Join throw ArgumentNullException. The monitor's own Versie constant is added as
      /// monitorversion.
      /// </summary>
      public static NameValueCollection FormDataGetPackagesVersions(string[] packageIDs, string serviceTag) {
        NameValueCollection result = new NameValueCollection {
          {"p", string.Join(@",", packageIDs)},
          {"servicetag", serviceTag},
          {"monitorversion", Versie}
        };
        return result;
      }
      #endregion
    } // class Web
    #endregion Web
    #region Bug

    /// <summary>
    /// Helpers that turn enum values into bug report texts, bug codes and log priorities.
    /// </summary>
    public class Enums {
      /// <summary>
      /// Returns a fixed English description for each listed bug code. The switch has no default
      /// branch, so any unlisted code returns the empty starting value.
      /// </summary>
      public static string GetBugDesc(enumBugCode code) {
        string result = string.Empty;
        switch (code) {
          case enumBugCode.ServiceTagFileNotFound:
            result = "Service tag file not found.";
            break;
          case enumBugCode.ServiceTagReadError:
            result = "Error while reading service tag file.";
            break;
          case enumBugCode.ServiceTagInitialisatie:
            result = "Error while initializing service tag.";
            break;

          case enumBugCode.WebQuerySystemUpdateEnabled:
            result = "Error retrieving SystemUpdateEnabled flag.";
            break;
          case enumBugCode.WebQuerySnapshot:
            result = "Error while checking snapshot request.";
            break;
          case enumBugCode.WebQueryRequest:
            result = "Error while checking snapshot request.";
            break;
          case enumBugCode.WebqueryDownloadSnapshot:
            result = "Error while downloading reference snapshot from packageID and version.";
            break;
          case enumBugCode.WebqueryDownloadRefSnapshot:
            result = "Error while downloading reference snapshot from snapshotID.";
            break;
          case enumBugCode.WebQuerySendUpdateLog:
            result = "Error sending update log.";
            break;
          case enumBugCode.WebQueryProductAlert:
            result = "Error sending product alert.";
            break;
          case enumBugCode.WebQueryUploadPatchFile:
            result = "Error uploading patch file.";
            break;
          case enumBugCode.WebQueryCheckPatchFileStatus:
            result = "Error webquery: check status patch file.";
            break;

          case enumBugCode.XmlParsingXml:
            result = "Error while parsing xml-string to XDocument.";
            break;
          case enumBugCode.XmlReadingXDocFromFile:
            result = "Error while reading XDocument from file.";
            break;
          case enumBugCode.XmlCreateConfigObjFromXDoc:
            result = "Error while creating configfile object from XDocument.";
            break;
          case enumBugCode.XmlMonitorConfig:
            result = "Error while reading monitor config.";
            break;
          case enumBugCode.XmlIxnoDexConfig:
            result = "Error while reading config of IxnoDex.";
            break;
          case enumBugCode.XmlSnapshot:
            result = "Error while reading snapshot-file.";
            break;
          case enumBugCode.XmlLanguage:
            result = "Error while reading language file.";
            break;

          case enumBugCode.IOreadFile:
            result = "Error while reading from file.";
            break;

          case enumBugCode.UtilKillProcess:
            result = "Error while killing process.";
            break;
          case enumBugCode.UtilStartProcess:
            result = "Error while killing process.";
            break;
          case enumBugCode.UtilTotalFreeSize:
            result = "Error while retrieving the amount of free disk space.";
            break;
          case enumBugCode.UtilWriteTekstFile:
            result = "Error while retrieving tekst file.";
            break;
          case enumBugCode.UtilDecryptFile:
            result = "Error while decrypting encrypted file.";
            break;
          case enumBugCode.InstallUnexpected:
            result = "Unexpected error while installing update.";
            break;
          case enumBugCode.InstallDeleteFile:
            result = "Error while deleting file.";
            break;
          case enumBugCode.InstallDeleteDirectory:
            result = "Error while deleting directory.";
            break;
          case enumBugCode.InstallRenameFile:
            result = "Error while renaming file.";
            break;
          case enumBugCode.InstallRenameDirectory:
            result = "Error while renaming directory.";
            break;
          case enumBugCode.InstallFileCopy:
            result = "Error while copying file.";
            break;
          case enumBugCode.InstallFileCopyExe:
            result = "Error while copying executable.";
            break;
          case enumBugCode.InstallFileCopyMenu:
            result = "Error while copying executable IxnoDex.";
            break;
          case enumBugCode.InstallXmlRepair:
            result = "Error while repairing xml.";
            break;
          case enumBugCode.InstallDeleteZoneIdentifier:
            result = "Error call DeleteFile from Kernell32. (:Zone.Identifier).";
            break;

          case enumBugCode.USBunexpected:
            result = "Unexpected error detected while copying files from USB.";
            break;
          case enumBugCode.USBsearch:
            result = "Unexpected errors detected while collecting usb information.";
            break;
          case enumBugCode.USBfileCopy:
            result = "Unexpected error while file copy from USB.";
            break;

          case enumBugCode.DownloadUnexpected:
            result = "Unexpected error detected while downloading update.";
            break;
          case enumBugCode.InventUnexpected:
            result = "Unexpected error detected while collecting package information.";
            break;
          case enumBugCode.WinBlockUnexpected:
            result = "Unexpected error detected in the windows-blocking-process.";
            break;
          case enumBugCode.WinBlockInit:
            result = "Unexpected error detected while initialising the windows-blocking-process.";
            break;
          case enumBugCode.WinBlockMainLoop:
            result = "Unexpected error detected in the main loop of the windows-blocking-process.";
            break;
          case enumBugCode.WinBlockKillProcess:
            result = "Unexpected error detected while killing process.";
            break;
          case enumBugCode.WinBlockRestartProcess:
            result = "Unexpected error detected while restarting process.";
            break;
          case enumBugCode.RestartUnexpected:
            result = "Unexpected error while restarting IxnoDex.";
            break;
          case enumBugCode.RestartKillMenu:
            result = "Unexpected error while terminating IxnoDex for Monitor extraction.";
            break;
          case enumBugCode.RestartFailKillMenu:
            result = "Failed to kill IxnoDex while restarting for Monitor extraction.";
            break;
          case enumBugCode.RestartRestartMenu:
            result = "Unexpected error while restarting IxnoDex for Monitor extraction.";
            break;

          case enumBugCode.ExecCopyUnexpected:
            result = "Unexpected error while starting copy of the monitor.";
            break;

          case enumBugCode.UpdateLogUnexpected:
            result = "Unexpected error while sending logs.";
            break;
          case enumBugCode.UpdateLogToOutbox:
            result = "Unexpected error while moving logs to outbox.";
            break;
          case enumBugCode.UpdateLogSend:
            result = "Unexpected error while sending logs.";
            break;
          case enumBugCode.UpdateLogToArchive:
            result = "Unexpected error while sending log to archive.";
            break;
          case enumBugCode.TableAlertUexpected:
            result = "Unexpected error while sending table alert.";
            break;
          case enumBugCode.SystemInfoLogUnexpected:
            result = "Unexpected error while sending system info log.";
            break;
          case enumBugCode.SnapshotUnexpected:
            result = "Unexpected error while creating snapshot.";
            break;
          case enumBugCode.SnapshotCompareRequest:
            result = "Unexpected error while creating snapshot compare request.";
            break;
          case enumBugCode.SnapshotInvent:
            result = "Unexpected error while inventing snapshot.";
            break;
          case enumBugCode.SnapshotCompare:
            result = "Unexpected error while comparing snapshots.";
            break;
          case enumBugCode.SnapshotVersionFile:
            result = "Unexpected error while creating versionfile from snapshots.";
            break;
          case enumBugCode.SnapshotExcludeList:
            result = "Unexpected error while exporting exclude list.";
            break;
          case enumBugCode.SnapshotPatchUnexpected:
            result = "Unexpected error while creating patch-file.";
            break;
          case enumBugCode.SnapshotPatchRequest:
            result = "Unexpected error while creating patch request.";
            break;
          case enumBugCode.SnapshotPackageUpdate:
            result = "Unexpected error while creating package update.";
            break;
          case enumBugCode.SnapshotBackBone:
            result = "Unexpected error while creating backbone-file.";
            break;
          case enumBugCode.SnapshotBackBoneRequest:
            result = "Unexpected error while creating inventariseer backbone request.";
            break;
          case enumBugCode.SnapShotAppCompare:
            result = "Unexpected error while comparing apps.";
            break;
          case enumBugCode.PatchCheckApproval:
            result = "Unexpected error while evaluating patch approval.";
            break;
          case enumBugCode.VersionCheck:
            result = "Unexpected error while version checking.";
            break;
          case enumBugCode.SilentCheckUnexpected:
            result = "Unexpected error while executing silent check.";
            break;
          case enumBugCode.RegistrationFiles:
            result = "Unexpected error while creating registration files";
            break;
          case enumBugCode.MergeAppRegFiles:
            result = "Unexpected error while adding registration files for app merge";
            break;
          case enumBugCode.CorrectAppVersion:
            result = "Unexpected error while correcting application version in registration file";
            break;
          case enumBugCode.UploadReleaseSnapshot:
            result = "Unexpected error while uploading release snapshot";
            break;
          case enumBugCode.CreatePackageUpdate:
            result = "Unexpected error while creating package update";
            break;
          case enumBugCode.UploadPackageUpdate:
            result = "Unexpected error while uploading package update";
            break;


          case enumBugCode.ShutDownPC:
            result = "Unexpected error while shutting down PC.";
            break;

          case enumBugCode.TopLevelException:
            result = "Unhandled, top level exception.";
            break;
          case enumBugCode.ToDo:
            result = "Not categorized exception.";
            break;
        } //switch
        return result;
      }

      /// <summary>
      /// Skipped becomes Warning and Error becomes Error; every other result is Normal.
      /// Txt.GetLogRegelMark turns these priorities into the marks !, X and a blank.
      /// </summary>
      public static enumLogRegelPriority GetLogRegelPriority(enumUpdateResult updateResult) {
        enumLogRegelPriority result = enumLogRegelPriority.Normal;
        if (updateResult == enumUpdateResult.Skipped) {
          result = enumLogRegelPriority.Warning;
        }
        else if (updateResult == enumUpdateResult.Error) {
          result = enumLogRegelPriority.Error;
        }
        return result;
      }

      /// <summary>
      /// Prefixes the numeric value of the code with Mon and pads it to four digits, so a code with
      /// value 42 gives Mon0042.
      /// </summary>
      public static string GetFullBugCode(enumBugCode code) {
        return BugReporterPrefix + AddZeroes((int) code, 4);
      }

      /// <summary>
      /// Adds zeros on the left until the text reaches minLength. Longer values are left unchanged,
      /// so 12345 stays 12345.
      /// </summary>
      private static string AddZeroes(int value, int minLength) {
        string result = value.ToString();
        while (result.Length < minLength) {
          result = @"0" + result;
        }
        return result;
      }
    }

    #endregion Bug

    #region Release

    /// <summary>
    /// File and folder names for a release run. Most names start with a step prefix such as 00A,
    /// 01C or 03B, so a listing sorted by name shows them in prefix order, while log files sort
    /// together under log_.
    /// </summary>
    public class Release
    {
      public const string cDirNameRegFiles = "RegFiles";
      public const string cDirNameCompare = "Compare";
      public const string cDirNameResult = "Result";
      public const string cDirSnapshot = "Snapshot";
      public const string cFileNameSnapshot = "Snapshot.xml";
      public const string cFileNameExclude = "exclude.xml";
      /// <summary>
      /// The three action lists are numbered 01, 02 and 03 with a double underscore, so sorted by
      /// name they appear as app, package, release.
      /// </summary>
      public const string cFileNameAppActionList = "01__app_actionlist.txt";
      public const string cFileNamePackageActionList = "02__package_actionlist.txt";
      public const string cFileNameReleaseActionList = "03__release_actionlist.txt";

      public const string cFileNameUploadBackboneBat = "00A_upload_backbone.bat";
      public const string cFileNameCreateRegFilesBat = "00B_maak_regfiles.bat";
      public const string cFileNameInitRelease = "00C_init_release.txt";

      public const string cFileNameCreateSnapshotBat = "99__maak_snapshot.bat";

      /// <summary>
      /// Steps 01A, 01C and 01D each pair a data file with a .bat starter and a log_ file carrying
      /// the same prefix. The data file and starter sort together, and the log sorts under log_.
      /// </summary>
      public const string cFileNameXmlRegisteredMerges = "01A_geregistreerde_merge_correcties.xml";
      public const string cFileNameStartRegisteredMerges = "01A_start_geregistreerde_merge_correcties.bat";
      public const string cFileNameLogMergedAppsCor = "log_01A_geregistreerde_merge_correcties.txt";
      public const string cFileNameAppVersionInfo = "01B_app_versie_info.txt";
      public const string cFileNameSealInfo = "01B_app_seal_info.txt";
      public const string cFileNameAppVersionCorrections = "01C_app_versie_correcties.xml";
      public const string cFileNameStartAppVersionCorrections = "01C_start_versie_correcties.bat";
      public const string cFileNameLogVersionCor = "log_01C_app_versie_correcties.txt";
      public const string cFileNameAppMergeInstructions = "01D_app_merge_instructions.xml";
      public const string cFileNameStartMerge = "01D_start_merge_instructions.bat";
      public const string cFileNameLogAppMergeInstructions = "log_01D_app_merge_instructions.txt";
      /// <summary>
      /// The xx in this name and in the next delete starter is literal text in the constant;
      /// nothing in this class replaces it.
      /// </summary>
      public const string cFileNameStartDistrib = "01E_start_distrib_xx.bat";
      public const string cFileNameLogDistrib = "log_01E_distrib.txt";
      public const string cFileNameStartDelete = "01F_start_delete_xx.bat";

      public const string cFileNameStartUploadSnapshot = "03A_upload_snapshot.bat";
      public const string cFileNameLogUploadSnapshot = "log_03A_upload_snapshot.txt";
      public const string cFileNameSqlCompleteRelease = "03B_complete_release.sql";

      public const string cFileNameLogCreateRegFiles = "log_maak_reg_files.txt";
    }

    #endregion Release

    #region Texts
    /// <summary>
    /// Helpers that turn enum values into English texts for logs.
    /// </summary>
    public class Txt {

      /// <summary>
      /// Maps the ten listed compare outcomes to short messages; any other value gives an empty
      /// string.
      /// </summary>
      public static string GetSnapshotCompareDesc(enumSnapShotCompareResult value) {
        string result = string.Empty;
        if (value == enumSnapShotCompareResult.ExpectedDirectoryNotFound) {
          result = "Directory not found.";
        }
        else if (value == enumSnapShotCompareResult.ExpectedFileNotFound) {
          result = "File not found.";
        }
        else if (value == enumSnapShotCompareResult.FileSizeDifferent) {
          result = "Unexpected file size.";
        }
        else if (value == enumSnapShotCompareResult.HashDifferent) {
          result = "Unexpected hash.";
        }
        else if (value == enumSnapShotCompareResult.UnexpectedDirectoryFound) {
          result = "Unexpected directory found.";
        }
        else if (value == enumSnapShotCompareResult.UnexpectedFileFound) {
          result = "Unexpected file found.";
        }
        else if (value == enumSnapShotCompareResult.ExpectedXmlFileInvalidCode) {
          result = "Expected xml-file has invalid protection code.";
        }
        else if (value == enumSnapShotCompareResult.UnexpectedXmlFileInvalidCode) {
          result = "Unexpected xml-file has invalid protection code.";
        }
        else if (value == enumSnapShotCompareResult.ExpectedXmlFileCorrupt) {
          result = "Expected xml-file corrupt.";
        }
        else if (value == enumSnapShotCompareResult.UnexpectedXmlFileCorrupt) {
          result = "Unexpected xml-file corrupt.";
        }
        return result;
      }

      /// <summary>
      /// Display names for routes, separate from the digit codes GetStamUpdateRouteCode sends to
      /// the server.
      /// </summary>
      public static string GetRouteString(enumUpdateRoute value) {
        string result = string.Empty;
        if (value == enumUpdateRoute.none) {
          result = "None";
        }
        else if (value == enumUpdateRoute.update) {
          result = "Update";
        }
        else if (value == enumUpdateRoute.patch) {
          result = "Patch";
        }
        else if (value == enumUpdateRoute.develop) {
          result = "Develop";
        }
        return result;
      }

      /// <summary>
      /// Upper-case labels for every task type except none, which gives an empty string.
      /// </summary>
      public static string GetTaakString(enumUpdateTaskType value) {
        string result = string.Empty;
        if (value == enumUpdateTaskType.download) {
          result = "DOWNLOADING";
        }
        else if (value == enumUpdateTaskType.install) {
          result = "INSTALLING";
        }
        else if (value == enumUpdateTaskType.restart) {
          result = "RESTARTING";
        }
        else if (value == enumUpdateTaskType.snapshot) {
          result = "SNAPSHOT COMPARE";
        }
        else if (value == enumUpdateTaskType.patch) {
          result = "CREATING";
        }
        else if (value == enumUpdateTaskType.backbone) {
          result = "INVENTING";
        }
        else if (value == enumUpdateTaskType.usbcopy) {
          result = "COPYING FROM USB";
        }
        return result;
      }

      /// <summary>
      /// geen and onbekend both print as UNKNOWN, so the text does not tell them apart. error
      /// prints as ABORTED WITH ERRORS.
      /// </summary>
      public static string GetUpdateTaskResultString(enumUpdateTaskResult value) {
        string result = string.Empty;
        if (value == enumUpdateTaskResult.geen) {
          result = "UNKNOWN";
        }
        else if (value == enumUpdateTaskResult.onbekend) {
          result = "UNKNOWN";
        }
        else if (value == enumUpdateTaskResult.completed) {
          result = "COMPLETED";
        }
        else if (value == enumUpdateTaskResult.error) {
          result = "ABORTED WITH ERRORS";
        }
        return result;
      }

      /// <summary>
      /// Gives one character per priority for the start of a log line: a blank for Normal, ! for
      /// Warning and X for Error. Any other value keeps the blank.
      /// </summary>
      public static char GetLogRegelMark(enumLogRegelPriority priority) {
        char result = ' ';
        switch (priority) {
          case enumLogRegelPriority.Normal:
            result = ' ';
            break;
          case enumLogRegelPriority.Warning:
            result = '!';
            break;
          case enumLogRegelPriority.Error:
            result = 'X';
            break;
        }
        return result;
      }
    } // class Txt
    #endregion Texts
  } // class AppPars
}
