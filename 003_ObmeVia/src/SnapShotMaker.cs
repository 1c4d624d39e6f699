/*
 * Records directory trees as XML snapshots and drives snapshot compare requests, which are stored
 * as XML files, through a fixed pipeline. Each directory in a snapshot gets a node, and each file
 * gets a node with its hash, compare size, disk size and protection-code status.
 * ProcessSnapshotRequest runs the steps in order: it starts the log, downloads or reuses the
 * reference snapshot, inventories the local tree and then compares, either as a plain two-pass
 * compare or as a per-app smart compare. It then builds a patch file, a backbone file or an app
 * analysis, depending on the request type, and finally closes and archives the request. Each step
 * checks state flags kept on the request (log started, reference downloaded, snapshot created,
 * compared, log closed) and saves the request, so a later call skips the steps already done.
 * Compare results can also be turned into version files, and server approval can replace or reject
 * a patch file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Xml.Linq;

namespace ObmeVia
{
  /// <summary>
  /// Holds no snapshot data itself. Each call gets its paths from the StatusManager root directory
  /// and its state from the request object passed in. The three collaborators are injected once
  /// through the constructor.
  /// </summary>
  public class SnapShotMaker : IWisbaar
  {
    #region prive members

    /// <summary>
    /// Used only at the end of EndProcessing, to trigger CheckForAlertAndLogsToSend once a request
    /// has been closed.
    /// </summary>
    Updater _parentUpdater = null;
    /// <summary>
    /// Supplies the root directory, service tag, installed package IDs and other environment values
    /// read by almost every method.
    /// </summary>
    StatusManager _statusManager = null;
    /// <summary>
    /// Receives debug lines, per-result snapshot messages and package update status changes. Some
    /// methods instead use flag.MsgSender.
    /// </summary>
    protected StatusDispatcher _msgSender = null;

    #endregion

    #region ctor

    public SnapShotMaker(Updater parent, StatusManager statusManager, StatusDispatcher msgSender)
    {
      _parentUpdater = parent;
      _statusManager = statusManager;
      _msgSender = msgSender;
    }

    #endregion

    #region interface IWisbaar

    /// <summary>
    /// Clears the dispatcher and parent references. Call it only when no more requests will be
    /// processed: EndProcessing, the ServerData methods and others dereference these fields.
    /// _statusManager is left in place.
    /// </summary>
    public void Vernietig()
    {
      _msgSender = null;
      _parentUpdater = null;
    }

    #endregion

    #region public request methods

    /// <summary>
    /// Returns null when the flag stops processing or when updateKey is null. An empty requestPath
    /// falls back to the standard location for requestType under the root directory. The new
    /// request carries the current service tag and menu version, and it is saved at once, so later
    /// readers of that path find it.
    /// </summary>
    public XmlSnapshotCompareRequest DoCreateSnapshotRequest(string requestPath, enumSnapshotRequestType requestType, IPackageUpdateKey updateKey,
      string onlineDirectory, enumSnapshotRefSource refSource, string refSnapshotID, int interval, FlagBase flag)
    {
      XmlSnapshotCompareRequest resultRequest = null;
      if (flag.CanContinue)
      {
        if (string.IsNullOrEmpty(requestPath))
        {
          string rootonwijsdir = _statusManager.RootOnwijsDirectory;
          requestPath = AppPars.IO.GetSnapshotRequestPath(rootonwijsdir, requestType);
        }
        if (updateKey != null)
        {
          string servicetag = _statusManager.ServiceTag;
          string menuversion = _statusManager.GetIxnoDexVersion(false);
          resultRequest = XmlSnapshotCompareRequest.Create(requestPath, refSource, refSnapshotID, requestType, interval, onlineDirectory, servicetag, updateKey, menuversion, flag);
          resultRequest.Save();
        }
      }
      return resultRequest;
    }

    /// <summary>
    /// Builds a request that needs no download. It passes an empty online directory, reference
    /// source none, an empty reference ID and interval -1, then points it at an existing reference
    /// file and an existing snapshot file. The snapshot hash is passed as null.
    /// RegisterRefSnapshotToRequest computes the reference hash and version from the file and saves
    /// the request.
    /// </summary>
    public XmlSnapshotCompareRequest CreateOfflineCompareRequest(string refSnapshotPath, enumSnapshotRequestType requestType, string snapshotPath, string requestPath, FlagBase flag)
    {
      XmlSnapshotCompareRequest resultRequest = null;
      if (flag.CanContinue)
      {
        PackageUpdateKey updateKey = PackageUpdateKey.Create(_statusManager.RootOnwijsDirectory, flag);
        if (updateKey != null)
        {
          string onlinedirectory = string.Empty;
          resultRequest = DoCreateSnapshotRequest(requestPath, requestType, updateKey, onlinedirectory, enumSnapshotRefSource.none, string.Empty, -1, flag);
          if (resultRequest != null)
          {
            RegisterRefSnapshotToRequest(resultRequest, refSnapshotPath);
            resultRequest.SetSnapshot(snapshotPath, null);
          }
        }
      }
      return resultRequest;
    }

    /// <summary>
    /// Returns null when targetDir is empty. Otherwise the request file is AppCompareRequest.xml
    /// inside targetDir, and the reference source is release. The release and app keys are only set
    /// after DoCreateSnapshotRequest has saved the request, so a second Save is needed to persist
    /// them. Archive later leaves AppCompare requests unarchived.
    /// </summary>
    public XmlSnapshotCompareRequest CreateAppCompareRequest(string targetDir, string refReleaseKey, string refAppKey, string appRootPath, FlagBase flag)
    {
      XmlSnapshotCompareRequest resultRequest = null;
      if (flag.CanContinue)
      {
        if (!string.IsNullOrEmpty(targetDir))
        {
          PackageUpdateKey updateKey = PackageUpdateKey.Create(_statusManager.RootOnwijsDirectory, flag);
          if (updateKey != null)
          {
            updateKey.SetAppDetails(appRootPath);
            string onlinedirectory = string.Empty;
            string requestPath = Path.Combine(targetDir, "AppCompareRequest.xml");
            resultRequest = DoCreateSnapshotRequest(requestPath, enumSnapshotRequestType.AppCompare, updateKey, onlinedirectory, enumSnapshotRefSource.release, string.Empty, -1, flag);
            if (resultRequest != null)
            {
              resultRequest.RefReleaseKey = refReleaseKey;
              resultRequest.RefAppKey = refAppKey;
              resultRequest.Save();
            }
          }
        }
      }
      return resultRequest;
    }

    /// <summary>
    /// Turns server query data into a PatchFile request at the standard path, using the server's
    /// online directory and reference snapshot ID. The caller only learns the outcome through the
    /// debug line. If PackageUpdateKey.Create yields null, DoCreateSnapshotRequest returns null and
    /// "Could not create request." is sent.
    /// </summary>
    public void ServerDataToPatchRequest(XmlQryMonRequest requestInfo, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        string rootonwijsdir = _statusManager.RootOnwijsDirectory;
        string requestPath = AppPars.IO.GetSnapshotRequestPath(rootonwijsdir, enumSnapshotRequestType.PatchFile);
        PackageUpdateKey updateKey = PackageUpdateKey.Create(rootonwijsdir, flag);
        enumSnapshotRefSource snapshotSrc = enumSnapshotRefSource.database;

        XmlSnapshotCompareRequest snapshotRequest = DoCreateSnapshotRequest(requestPath, enumSnapshotRequestType.PatchFile, updateKey,
          requestInfo.OnlineDirectory, snapshotSrc, requestInfo.RefSnapshotID.ToString(), -1, flag);
        if (snapshotRequest != null)
        {
          snapshotRequest.SetOptionalPackages(requestInfo.OptionalPackages, true);
          string msg = "New patch request created.";
          _msgSender.SendDebugLine(msg, true, false);
        }
        else
        {
          string msg = "Could not create request.";
          _msgSender.SendDebugLine(msg, true, false);
        }
      }
    }

    /// <summary>
    /// Like ServerDataToPatchRequest, but the request type comes from the server, the online
    /// directory is empty and the interval is stored one lower than CompareInterval. For example, a
    /// CompareInterval of 7 is saved as 6.
    /// </summary>
    public void ServerDataToRequest(XmlQryMonRequest requestInfo, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        string rootonwijsdir = _statusManager.RootOnwijsDirectory;
        string requestPath = AppPars.IO.GetSnapshotRequestPath(rootonwijsdir, requestInfo.RequestType);
        PackageUpdateKey updateKey = PackageUpdateKey.Create(rootonwijsdir, flag);
        enumSnapshotRefSource snapshotSrc = enumSnapshotRefSource.database;

        XmlSnapshotCompareRequest snapshotRequest = DoCreateSnapshotRequest(requestPath, requestInfo.RequestType, updateKey,
          "", snapshotSrc, requestInfo.RefSnapshotID.ToString(), (requestInfo.CompareInterval - 1), flag);
        if (snapshotRequest != null)
        {
          snapshotRequest.SetOptionalPackages(requestInfo.OptionalPackages, true);
          string msg = "New request created. (type = " + requestInfo.RequestType.ToString() + ")";
          _msgSender.SendDebugLine(msg, true, false);
        }
        else
        {
          string msg = "Could not create request. (type = " + requestInfo.RequestType.ToString() + ")";
          _msgSender.SendDebugLine(msg, true, false);
        }
      }
    }

    /// <summary>
    /// Creates the snapshot file and fills it by walking the tree recursively. The walk starts at
    /// updateKey.AppPath when that is set, otherwise at PackagePath. Any exception thrown by the
    /// walk or the file I/O discards the snapshot, reports it as a SnapshotInvent bug and returns
    /// null.
    /// </summary>
    public XmlSnapshot CreateSnapshot(string path, IPackageUpdateKey updateKey, List<ExcludeCheck> excludes, FlagBase flag)
    {
      XmlSnapshot snapshot = null;
      if (flag.CanContinue)
      {
        try
        {
          if (updateKey != null)
          {
            string servicetag = _statusManager.ServiceTag;
            string packageid = updateKey.PackageID;
            string packageversion = updateKey.UpdateVersion;
            string packagePath = updateKey.PackagePath;
            string rootAppDir = string.IsNullOrEmpty(updateKey.AppPath) ? updateKey.PackagePath : updateKey.AppPath;

            snapshot = XmlSnapshot.Create(path, servicetag, packageid, packageversion, packagePath, flag);
            if (snapshot != null)
            {
              // The package list read from the package path is what DoInventDir uses to tag each
              // directory node with the ID of the package that owns it.
              List<PackageInfo> lijst = StatusManager.GetPackages(packagePath, null);
              XElement rootNode = snapshot.Root;
              DoInventDir(rootAppDir, rootNode, updateKey, lijst, excludes, null, flag);
              // The first Save writes the content to disk so it can be hashed. OrgHash is
              // therefore the hash of the file as it stood before OrgHash was set, and the second
              // Save stores that hash.
              snapshot.Save();
              snapshot.OrgHash = XmlRootContentToMD5(snapshot.FilePath);
              snapshot.Save();
            }
          }
        }
        catch (Exception e)
        {
          snapshot = null;
          StatusDispatcher.SendBug(flag, enumBugCode.SnapshotInvent, string.Empty, e);
        }
      }
      return snapshot;
    }

    /// <summary>
    /// Reads the request at the standard path for requestType and returns it only when its status
    /// against a freshly built update key is Active. Unlike GetCompareRequest, it calls
    /// XmlSnapshotCompareRequest.Read directly, without the existence check and exception handling
    /// of ReadRequestFile.
    /// </summary>
    public XmlSnapshotCompareRequest GetPatchRequest(enumSnapshotRequestType requestType, FlagToken flag)
    {
      XmlSnapshotCompareRequest result = null;
      if (flag.CanContinue)
      {
        string onwijsdir = _statusManager.RootOnwijsDirectory;
	      string packageid = _statusManager.RootPackageID;
        string requestPath = AppPars.IO.GetSnapshotRequestPath(onwijsdir, requestType);
        XmlSnapshotCompareRequest request = XmlSnapshotCompareRequest.Read(requestPath, flag);
        if (request != null)
        {
          PackageUpdateKey updateKey = PackageUpdateKey.Create(onwijsdir, flag);
          if (request.GetStatus(updateKey) == enumCompareRequestStatus.Active)
          {
            result = request;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the stored request when it is Active. When it is not Active but its interval has
    /// been exceeded, it recreates the request at the same path from its own reference source,
    /// online directory, reference ID and interval, and returns the new one. In every other case it
    /// returns null.
    /// </summary>
    public XmlSnapshotCompareRequest GetCompareRequest(enumSnapshotRequestType requestType, IPackageUpdateKey updateKey, FlagToken flag)
    {
      XmlSnapshotCompareRequest result = null;
      if (flag.CanContinue)
      {
        string onwijsdir = _statusManager.RootOnwijsDirectory;
        string requestPath = AppPars.IO.GetSnapshotRequestPath(onwijsdir, requestType);
        XmlSnapshotCompareRequest request = ReadRequestFile(requestPath, flag);
        if (request != null)
        {
          if (request.GetStatus(updateKey) == enumCompareRequestStatus.Active)
          {
            result = request;
          }
          else
          {
            if (request.IsIntervalIsExceeded(updateKey))
            {
              string msg = "Snapshot interval of " + request.Interval.ToString() + " days passed.";
              _msgSender.SendDebugLine(msg, true, false);

              enumSnapshotRefSource snapshotSrc = request.ReferenceSource;
              string onlinedir = request.OnlineDirectory;
              string refsnapshotid = request.RefSnapshotID;
              int interval = request.Interval;

              result = DoCreateSnapshotRequest(requestPath, requestType, updateKey, onlinedir, snapshotSrc, refsnapshotid, interval, flag);
              if (result != null)
              {
                msg = "Snapshot compare activated for snapshot: " + refsnapshotid;
                _msgSender.SendDebugLine(msg, true, false);
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// The step order matters. The reference must be in place before CreateSnapshot will run, the
    /// snapshot must exist before any compare, and EndProcessing only acts once the request is
    /// compared or aborted. Each type-specific step filters on RequestType: plain compare runs for
    /// every type except BackBone and SmartCompare, then PatchFile, BackBone and AppCompare each
    /// get their own file. Returns true only when EndProcessing closed the request.
    /// </summary>
    public bool ProcessSnapshotRequest(XmlSnapshotCompareRequest snapshotRequest, bool doArchive, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue)
      {
        IPackageUpdateKey lastUpdate = snapshotRequest.UpdateKey;
        if (lastUpdate != null)
        {
          StartProcessing(snapshotRequest, lastUpdate, flag);
          DownloadReferenceFile(snapshotRequest, lastUpdate, doArchive, flag);

          List<ExcludeCheck> excludes = AppPars.GetDefaultExcludeList(enumExcludeListType.snapshot);
          CreateSnapshot(snapshotRequest, lastUpdate, excludes, flag);
          CompareSnapshots(snapshotRequest, lastUpdate, _statusManager.RootOnwijsDirectory, flag);
          SmartCompareSnapshots(snapshotRequest, lastUpdate, _statusManager.RootOnwijsDirectory, flag);
          CreatePatchFile(snapshotRequest, lastUpdate, _statusManager.RootOnwijsDirectory, flag);
          CreateBackBoneFile(snapshotRequest, lastUpdate, _statusManager.RootOnwijsDirectory, flag);
          CreateCompareAnalyseFile(snapshotRequest, lastUpdate, _statusManager.RootOnwijsDirectory, flag);

          result = EndProcessing(snapshotRequest, lastUpdate, doArchive, flag);
        }
      }
      return result;
    }
    /// <summary>
    /// Builds a backbone file straight from a snapshot, without a compare request. The date comes
    /// from the snapshot's creation date. It returns null when no table menu can be built, and
    /// passing doSave false leaves writing to the caller.
    /// </summary>
    public XmlBackBoneFile CreateBackBoneFile(XmlSnapshot snapshot, bool doSave, FlagBase flag)
    {
      XmlBackBoneFile result = null;
      if (flag.CanContinue)
      {
        DataTableMenu menu = XmlSnapshotCompareRequest.CreateTableMenu(snapshot);
        if (menu != null)
        {
          string filePath = AppPars.IO.GetBackBoneFilePath(snapshot, ".xml");
          result = XmlBackBoneFile.Create(filePath, menu);
          result.ServiceTag = snapshot.ServiceTag;
          result.SnapShotDate = snapshot.DateCreate;
          if (doSave)
          {
            result.Save();
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Same as the snapshot overload, but built from a compare request, dated with DateCompared.
    /// Returns null for a null request or a null menu.
    /// </summary>
    public static XmlBackBoneFile CreateBackBoneFile(XmlSnapshotCompareRequest request, bool doSave)
    {
      XmlBackBoneFile result = null;
      if (request != null)
      {
        DataTableMenu menu = request.CreateTableMenu();
        if (menu != null)
        {
          string filePath = AppPars.IO.GetBackBoneFilePath(request, ".xml");
          result = XmlBackBoneFile.Create(filePath, menu);
          result.ServiceTag = request.ServiceTag;
          result.SnapShotDate =  request.DateCompared;
          if (doSave)
          {
            result.Save();
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Pairs local (std) apps with reference apps. Both lists are copied first, so removing entries
    /// does not touch the caller's sequences. Each std app tries the matchers from strongest to
    /// weakest, and the first rule that finds a partner wins. Matching is greedy in std order, so
    /// an earlier app can take a reference app by a weak rule before a later app tries it by key.
    /// The result holds the pairs, then unmatched std apps, then unmatched reference apps.
    /// </summary>
    private List<SnapshotAppDiff> CreateAppDifferences(IEnumerable<XElement> stdLijst, IEnumerable<XElement> refLijst)
    {
      List<SnapshotAppDiff> result = new List<SnapshotAppDiff>();
      List<XElement> stdPaklijst = new List<XElement>();
      List<XElement> refPaklijst = new List<XElement>();
      stdPaklijst.AddRange(stdLijst);
      refPaklijst.AddRange(refLijst);

      int j = -1;
      while (j < stdPaklijst.Count() - 1)
      {
        j++;
        XElement curStdApp = stdPaklijst[j];
        SnapshotAppDiff newDiff = null;
        //1. match by appkey
        if (newDiff == null)
        {
          newDiff = CreateAppDiff(result, curStdApp, refPaklijst, IsMatchByAppKey, enumSmartCompareMatchType.PairedByAppKey);
        }
        //2. match by appcode
        if (newDiff == null)
        {
          newDiff = CreateAppDiff(result, curStdApp, refPaklijst, IsMatchByAppCode, enumSmartCompareMatchType.PairedByAppCode);
        }
        //3. match by seal
        if (newDiff == null)
        {
          newDiff = CreateAppDiff(result, curStdApp, refPaklijst, IsMatchBySeal, enumSmartCompareMatchType.PairedBySeal);
        }
        //4. match by name and exe
        if (newDiff == null)
        {
          newDiff = CreateAppDiff(result, curStdApp, refPaklijst, IsMatchByNameAndExe, enumSmartCompareMatchType.PairedByName);
        }
        //5. match by weak name and exe
        if (newDiff == null)
        {
          newDiff = CreateAppDiff(result, curStdApp, refPaklijst, IsMatchByNameAndExeWeak, enumSmartCompareMatchType.PairedByNameWeak);
        }
        //6. remove std node
        if (newDiff != null)
        {
          // When a match is found, removing the std entry and stepping j back keeps the index on
          // the element that moved into slot j. For example, with std [A,B], if A matches, B
          // becomes index 0 and is examined next.
          stdPaklijst.RemoveAt(j);
          j--;
        }
      }

      // Std apps left over match no reference app under any rule. For example, std [A,B] against
      // reference [B',C]: B pairs with B' by app key, A is left here as UnexpectedAppFound, and C
      // ends up as ExpectedAppNotFound below.
      while (stdPaklijst.Count() > 0)
      {
        XElement stdApp = stdPaklijst[0];
        stdPaklijst.RemoveAt(0);
        SnapshotAppDiff newDiff = SnapshotAppDiff.Create(result, stdApp, null, enumSmartCompareMatchType.UnexpectedAppFound);
      }

      //7. rest of reference nodes
      while (refPaklijst.Count() > 0)
      {
        XElement refApp = refPaklijst[0];
        refPaklijst.RemoveAt(0);
        SnapshotAppDiff newDiff = SnapshotAppDiff.Create(result, null, refApp, enumSmartCompareMatchType.ExpectedAppNotFound);
      }
      return result;
    }
    /// <summary>
    /// Scans the reference list for the first node the compare function accepts, removes it from
    /// the caller's list so no other std app can pair with it, and returns the new diff. Returns
    /// null when stdAppNode is null or nothing matches.
    /// </summary>
    private SnapshotAppDiff CreateAppDiff(List<SnapshotAppDiff> lijst, XElement stdAppNode, List<XElement> refLijst, Func<XElement, XElement, bool> compareFunc, enumSmartCompareMatchType matchType)
    {
      SnapshotAppDiff result = null;
      if (stdAppNode != null)
      {
        int j = -1;
        while (j < refLijst.Count() - 1 && result == null)
        {
          j++;
          XElement refAppNode = refLijst[j];
          if (compareFunc(stdAppNode, refAppNode))
          {
            refLijst.RemoveAt(j);
            result = SnapshotAppDiff.Create(lijst, stdAppNode, refAppNode, matchType);
          }
        }
      }
      return result;
    }
    /// <summary>
    /// An empty or missing std key never matches, even when the reference key is empty too. This
    /// prevents pairing two apps that both lack a key. IsMatchByAppCode applies the same rule to
    /// the app code.
    /// </summary>
    private bool IsMatchByAppKey(XElement stdNode, XElement refNode)
    {
      string stdCode = SnapshotReader.GetAppKey(stdNode);
      string refCode = SnapshotReader.GetAppKey(refNode);
      return !string.IsNullOrEmpty(stdCode) && (stdCode == refCode);
    }
    private bool IsMatchByAppCode(XElement stdNode, XElement refNode)
    {
      string stdCode = SnapshotReader.GetAppCode(stdNode);
      string refCode = SnapshotReader.GetAppCode(refNode);
      return !string.IsNullOrEmpty(stdCode) && (stdCode == refCode);
    }
    /// <summary>
    /// Unlike the key and code matchers, this has no empty-value guard: any two nodes whose
    /// computed seals are equal are paired.
    /// </summary>
    private bool IsMatchBySeal(XElement stdNode, XElement refNode)
    {
      return SealCalculator.CalcSeal(stdNode) == SealCalculator.CalcSeal(refNode);
    }
    private bool IsMatchByNameAndExe(XElement stdNode, XElement refNode)
    {
      return DoIsMatchByNameAndExe(stdNode, refNode, false);
    }
    private bool IsMatchByNameAndExeWeak(XElement stdNode, XElement refNode)
    {
      return DoIsMatchByNameAndExe(stdNode, refNode, true);
    }
    /// <summary>
    /// Names have their prefix stripped first. In weak mode they are also reduced to letters and
    /// digits before Lib.IsGelijk compares them. A name match is not enough: the exe names read
    /// from the two directory nodes must also be equal under ordinal == comparison.
    /// </summary>
    private bool DoIsMatchByNameAndExe(XElement stdNode, XElement refNode, bool isWeak)
    {
      bool result = false;
      string stdName = SnapshotReader.GetAppNameWithoutPrefix(stdNode);
      if (isWeak) stdName = GetWeakName(stdName);
      string refName = SnapshotReader.GetAppNameWithoutPrefix(refNode);
      if (isWeak) refName = GetWeakName(refName);
      if (!string.IsNullOrEmpty(stdName) && Lib.IsGelijk(stdName, refName))
      {
        result = (SnapshotReader.GetAppExeNameFromDirNode(stdNode) == SnapshotReader.GetAppExeNameFromDirNode(refNode));
      }
      return result;
    }
    /// <summary>
    /// Removes every character outside ASCII a-z, A-Z and 0-9. For example, "My-App v1.2" becomes
    /// "MyAppv12", and accented letters are dropped as well.
    /// </summary>
    private string GetWeakName(string value)
    {
      Regex rgx = new Regex("[^a-zA-Z0-9]");
      return rgx.Replace(value, "");
    }


    /// <summary>
    /// Moves the children of ResultsNode one by one under the app's result node, so ResultsNode
    /// ends empty. SmartCompareSnapshots calls this after each app, so the next app's compare
    /// starts from an empty ResultsNode.
    /// </summary>
    private static void MoveCompareResultToApp(XmlSnapshotCompareRequest request, XElement appNode)
    {
      while (request.ResultsNode.Elements().Count() > 0)
      {
        XElement child = request.ResultsNode.Elements().First();
        child.Remove();
        appNode.Add(child);
      }
    }

    /// <summary>
    /// dir(s) that will be excluded from the snapshot.
    /// </summary>
    private string[] cExcludedDirs = new string[] { "Download", "UpdateLog" };
    /// <summary>
    /// Pattern used for Directory.GetFiles during inventory. In .NET, "*.*" also matches files
    /// without an extension, so every file is listed.
    /// </summary>
    private string cFilter = "*.*";

    /// <summary>
    /// Writes the built-in exclude list of the given type to targetPath, so it can be inspected or
    /// edited and later read back through GetExcludes.
    /// </summary>
    public void ExportExcludeList(string targetPath, enumExcludeListType lijstSoort, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        List<ExcludeCheck> lijst = AppPars.GetDefaultExcludeList(lijstSoort);
        XmlExcludeList xl = XmlExcludeList.Create(targetPath);
        xl.AddChecks(lijst);
        xl.Save();
      }
    }
    #endregion

    #region private request methods

    /// <summary>
    /// Returns null for a missing file. Read exceptions are reported as an XmlSnapshot bug and also
    /// yield null, so callers treat a corrupt request like a missing one.
    /// </summary>
    private XmlSnapshotCompareRequest ReadRequestFile(string path, FlagBase flag)
    {
      XmlSnapshotCompareRequest resultRequest = null;
      if (flag.CanContinue)
      {
        if (File.Exists(path))
        {
          try
          {
            resultRequest = XmlSnapshotCompareRequest.Read(path, flag);
          }
          catch (Exception e)
          {
            StatusDispatcher.SendBug(flag, enumBugCode.XmlSnapshot, "", e);
          }
        }
      }
      return resultRequest;
    }

    /// <summary>
    /// Stores a downloaded reference snapshot in a shared location keyed by its hash. The first
    /// copy with a given hash is moved there and the method returns true. If that hash is already
    /// stored, the existing copy is kept and false is returned. The source path is deleted in both
    /// cases. A missing file or an empty hash leaves everything untouched.
    /// </summary>
    private bool ArchiveRef(string path, string hashCode)
    {
      bool isNew = false;
      if (File.Exists(path) && !string.IsNullOrEmpty(hashCode))
      {
        string destPath = AppPars.GetRefSnapshotPath(enumSnapshotRequestType.StandardCompare, "", _statusManager.RootOnwijsDirectory, hashCode);
        if (!File.Exists(destPath))
        {
          Lib.IO.MoveFile(path, destPath);
          isNew = true;
        }
        Lib.IO.DeleteFile(path);
      }

      return isNew;
    }

    /// <summary>
    /// Without archiving, the request is saved back to its own path with an empty backup number.
    /// With archiving, it is saved as a numbered copy in the snapshot history log directory.
    /// AppCompare requests are neither marked archived nor saved here.
    /// </summary>
    private void Archive(XmlSnapshotCompareRequest request, bool doArchive)
    {
      if (request != null)
      {
        string backupNum = string.Empty;
        string destPath = request.FilePath; // path request when there is no archiving
        if (doArchive)
        {
          string snapshotHistDir = AppPars.IO.GetLogDir(_statusManager.RootOnwijsDirectory, enumLogDirType.SnapshotHistory);
          backupNum = GetRequestBackupNumber(snapshotHistDir);
          destPath = GetSnapshotBackupPath(request, snapshotHistDir, backupNum);
        }
        if (request.RequestType != enumSnapshotRequestType.AppCompare)
        {
          request.SetArchived(backupNum);
          request.SaveAs(destPath);
        }
      }
    }

    /// <summary>
    /// For example, number "007" gives request_007_&lt;version code&gt;.xml inside backupDir. The
    /// directory is created if needed.
    /// </summary>
    private string GetSnapshotBackupPath(XmlSnapshotCompareRequest request, string backupDir, string numPart)
    {
      string fileName = "request_" + numPart + "_" + AppPars.GetVersionFileNameCode(request.PackageVersion) + ".xml";
      fileName = Path.Combine(backupDir, fileName);
      Lib.IO.CreateFileDir(fileName);
      return fileName;
    }
    /// <summary>
    /// Returns the smallest non-negative number not yet used by a file in backupDir, padded to
    /// three digits, so gaps are reused. For example, existing numbers 0, 1 and 3 give "002". A
    /// missing directory gives "000", and numbers from 1000 upward stay four digits long.
    /// </summary>
    private string GetRequestBackupNumber(string backupDir)
    {
      string nummer = "000";
      if (Directory.Exists(backupDir))
      {
        IEnumerable<int> files = from file in Directory.GetFiles(backupDir) select GetBackupNumber(file) into backupNumber where backupNumber != -1 select backupNumber;
        int i = 0;
        while (files.Contains(i))
        {
          i++;
        }
        nummer = i.ToString().PadLeft(3, '0');
      }
      return nummer;
    }
    /// <summary>
    /// Takes the part after the first underscore. "request_012_x.xml" gives 12, while "log_5.txt"
    /// gives -1 because "5.txt" is not an integer. A name with no underscore also gives -1.
    /// </summary>
    private int GetBackupNumber(string backupName)
    {
      int n = -1;
      string filename = Path.GetFileName(backupName);
      string [] delen = filename.Split('_');
      if (delen.Length > 1)
      {
        string nr = delen[1];
        n = (int.TryParse(nr, out n)) ? n : -1;
      }
      return n;
    }
    /// <summary>
    /// Recursive walk driven by the first node. Files at this level are compared first, then each
    /// subdirectory. With normalCompare true, the first node is the reference, so missing items are
    /// "expected"; in the reverse pass the roles swap and they are "unexpected". Directories with
    /// empty names, names in cExcludedDirs, or IDs of excluded packages are skipped with everything
    /// beneath them. The walk stops as soon as the flag can no longer continue.
    /// </summary>
    private void DoCompare(bool normalCompare, XElement refParentNode, XElement stdParentNode, string parentPath,
      XmlSnapshotCompareRequest request, List<string> lijstExcludedPackageIDs, List<string> unexpectedDirs, FlagBase flag)
    {
      DoCompareFiles(normalCompare, refParentNode, stdParentNode, parentPath, request, unexpectedDirs, flag);

      int i = -1;
      XElement[] dirNodes = XmlSnapshotCompareRequest.GetDirNodes(refParentNode).ToArray();
      while (flag.CanContinue && i < dirNodes.Length - 1)
      {
        i++;
        XElement refDirNode = dirNodes[i];
        string refDirName = XmlSnapshotCompareRequest.GetDirName(refDirNode);
        string refPackageID = XmlSnapshotCompareRequest.GetPackageID(refDirNode);
        if (!string.IsNullOrEmpty(refDirName)
          && !Lib.LijstBevatString(cExcludedDirs, refDirName)
          && (string.IsNullOrEmpty(refPackageID) || !Lib.LijstBevatString(lijstExcludedPackageIDs, refPackageID)))
        {
          XElement stdDirNode = XmlSnapshotCompareRequest.GetDirNode(stdParentNode, refDirName);
          string stdDirName = XmlSnapshotCompareRequest.GetDirName(stdDirNode);
          // Uses the counterpart's own spelling of the name when it exists, so reported paths
          // follow the local casing.
          string nameToUse = string.IsNullOrEmpty(stdDirName) ? refDirName : stdDirName;
          string curPath = Path.Combine(parentPath, nameToUse);
          if (stdDirNode == null)
          {
            enumSnapShotCompareResult code = (normalCompare) ? enumSnapShotCompareResult.ExpectedDirectoryNotFound : enumSnapShotCompareResult.UnexpectedDirectoryFound;
            ProcessCompareResult(request, code, curPath, -1, -1, -1, string.Empty, string.Empty, unexpectedDirs, flag);
          }
          // Recursion continues even when the counterpart directory is missing, so the files
          // beneath a missing directory are visited as well. DifferencesToPatchFile relies on
          // these per-file results.
          DoCompare(normalCompare, refDirNode, stdDirNode, curPath, request, lijstExcludedPackageIDs, unexpectedDirs, flag);
        }
      }
    }

    /// <summary>
    /// In the reverse pass, refNode holds the local snapshot, so the ternaries swap the values
    /// back. This way refSize, refHash and stdDiskSize always describe the reference and local
    /// files respectively, whichever pass is running.
    /// </summary>
    private void DoCompareFiles(bool normalCompare, XElement refNode, XElement stdNode, string parentPath, XmlSnapshotCompareRequest request, List<string> unexpectedDirs, FlagBase flag)
    {
      XElement[] fileNodes = XmlSnapshotCompareRequest.GetFileNodes(refNode).ToArray();
      int i = -1;
      while (flag.CanContinue && i < fileNodes.Length - 1)
      {
        i++;
        XElement refFileNode = fileNodes[i];
        string refFileName = XmlSnapshotCompareRequest.GetFileName(refFileNode);
        if (!string.IsNullOrEmpty(refFileName))
        {
          XElement stdFileNode = XmlSnapshotCompareRequest.GetFileNode(stdNode, refFileName);
          string stdFileName = XmlSnapshotCompareRequest.GetFileName(stdFileNode);
          string nameToUse = string.IsNullOrEmpty(stdFileName) ? refFileName : stdFileName;
          string curPath = Path.Combine(parentPath, nameToUse);
          enumSnapshotProtectionCode refProtectionCode = XmlSnapshotCompareRequest.GetProtectionCode(refFileNode);
          enumSnapshotProtectionCode stdProtectionCode = XmlSnapshotCompareRequest.GetProtectionCode(stdFileNode);
          long refSize = normalCompare ? XmlSnapshotCompareRequest.GetCompareSize(refFileNode) : XmlSnapshotCompareRequest.GetCompareSize(stdFileNode);
          long stdSize = normalCompare ? XmlSnapshotCompareRequest.GetCompareSize(stdFileNode) : XmlSnapshotCompareRequest.GetCompareSize(refFileNode);
          long stdDiskSize = normalCompare ? XmlSnapshotCompareRequest.GetFileSize(stdFileNode) : XmlSnapshotCompareRequest.GetFileSize(refFileNode);
          string refHash = normalCompare ? XmlSnapshotCompareRequest.GetFileHash(refFileNode) : XmlSnapshotCompareRequest.GetFileHash(stdFileNode);
          string stdHash = normalCompare ? XmlSnapshotCompareRequest.GetFileHash(stdFileNode) : XmlSnapshotCompareRequest.GetFileHash(refFileNode);

          // CheckXml reads the live file at curPath, not snapshot data. In the normal pass, a
          // corrupt XML file and a failed protection code are recorded in addition to whichever of
          // the results below applies.
          if (normalCompare && !CheckXml(curPath))
          {
            enumSnapShotCompareResult code = enumSnapShotCompareResult.ExpectedXmlFileCorrupt;
            ProcessCompareResult(request, code, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
          }
          if (normalCompare && stdProtectionCode == enumSnapshotProtectionCode.fail)
          {
            ProcessCompareResult(request, enumSnapShotCompareResult.ExpectedXmlFileInvalidCode, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
          }
          // Only one of the following is recorded: missing counterpart, size difference, hash
          // difference, or the AppCompare config record. Size and hash differences are only looked
          // at in the normal pass.
          if (stdFileNode == null) //---file not in std
          {
            if (!normalCompare && !CheckXml(curPath))
            {
              ProcessCompareResult(request, enumSnapShotCompareResult.UnexpectedXmlFileCorrupt, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
            }
            if (!normalCompare && refProtectionCode == enumSnapshotProtectionCode.fail)
            {
              ProcessCompareResult(request, enumSnapShotCompareResult.UnexpectedXmlFileInvalidCode, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
            }
            enumSnapShotCompareResult code = (normalCompare) ? enumSnapShotCompareResult.ExpectedFileNotFound : enumSnapShotCompareResult.UnexpectedFileFound;
            ProcessCompareResult(request, code, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
          }
          else if (refSize != stdSize && normalCompare)
          {
            enumSnapShotCompareResult code = enumSnapShotCompareResult.FileSizeDifferent;
            XElement resultNode = ProcessCompareResult(request, code, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
          }
          else if (refHash != stdHash && normalCompare)
          {
            enumSnapShotCompareResult code = enumSnapShotCompareResult.HashDifferent;
            ProcessCompareResult(request, code, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
          }
          else if (request.RequestType == enumSnapshotRequestType.AppCompare && SealCalculator.FileNameTypeIsConfig(nameToUse))
          {
            enumSnapShotCompareResult code = enumSnapShotCompareResult.None;
            ProcessCompareResult(request, code, curPath, refSize, stdSize, stdDiskSize, refHash, stdHash, unexpectedDirs, flag);
          }
        }
      }
    }

    /// <summary>
    /// Every code is added to the request. Non-patch tasks send each result on through the
    /// dispatcher. Patch tasks only log a few codes to the update log. An unexpected directory is
    /// skipped there when Lib.BegintMet matches its path against one already in unkownDirs.
    /// DoCompare reports a directory before recursing into it, so the topmost one gets logged.
    /// </summary>
    private XElement ProcessCompareResult(XmlSnapshotCompareRequest request, 
      enumSnapShotCompareResult code, string path, 
      long refSize, long stdSize, long stdFileSize, string refHash, string stdHash, List<string> unkownDirs, FlagBase flag)
    {
      XElement resultNode = null;
      if (request != null)
      {
        resultNode = request.AddComparisionResult(code, path, refSize, stdSize, stdFileSize, refHash, stdHash);
        enumUpdateTaskType updateType = request.UpdateTaskType();
        if (updateType != enumUpdateTaskType.patch)
        {
          StatusDispatcher.SendSnapshotResult(_msgSender, request.UpdateKey, request.UpdateTaskType(), code, path);
        }
        else
        {
          if (code == enumSnapShotCompareResult.UnexpectedDirectoryFound)
          {
            if (unkownDirs.FirstOrDefault(x => Lib.BegintMet(path, x)) == null)
            {
              unkownDirs.Add(path);
              SendLogLineUnknownDir(request, "Unexpected directory", path, -1, flag);
            }
          }
          else if (code == enumSnapShotCompareResult.ExpectedXmlFileCorrupt)
          {
            SendLogLine(request, "Expected xml corrupt", path, stdSize, flag, enumLogRegelPriority.Warning);
          }
          else if (code == enumSnapShotCompareResult.UnexpectedXmlFileCorrupt)
          {
            SendLogLine(request, "Unexpected xml corrupt", path, refSize, flag, enumLogRegelPriority.Warning);
          }
          else if (code == enumSnapShotCompareResult.ExpectedXmlFileInvalidCode)
          {
            SendLogLine(request, "Invalid protection code in ", path, refSize, flag, enumLogRegelPriority.Error);
          }
          else if (code == enumSnapShotCompareResult.UnexpectedXmlFileInvalidCode)
          {
            SendLogLine(request, "Invalid protection code in unexpected xml file: ", path, refSize, flag, enumLogRegelPriority.Warning);
          }
        }
      }
      return resultNode;
    }
    /// <summary>
    /// Returns false only when the path ends in exactly ".xml" (ordinal comparison, so ".XML" is
    /// not checked), the file exists, it is not empty, and XDocument.Parse throws. A missing file
    /// counts as valid, so it is reported as not found rather than as corrupt.
    /// </summary>
    private bool CheckXml(string path)
    {
      bool result = true;
      if (!string.IsNullOrEmpty(path))
      {
        if (Equals(Path.GetExtension(path), ".xml"))
        {
          if (File.Exists(path))
          {
            string bron = File.ReadAllText(path);
            if (!string.IsNullOrEmpty(bron))
            {
              try
              {
                XDocument doc = XDocument.Parse(bron);
              }
              catch
              {
                result = false;
              }
            }
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Returns the parsed root element, or null when the file is missing or any read or parse error
    /// occurs.
    /// </summary>
    private XElement ReadRefFile(string path)
    {
      XElement root = null;
      if (File.Exists(path))
      {
        try
        {
          string bron = File.ReadAllText(path);
          root = XElement.Parse(bron);
        }
        catch
        {
          root = null;
        }
      }
      return root;
    }
    #endregion

    #region private snapshot methods
    // RECURSIVE method!
    private void DoInventDir(string padDir, XElement parentNode, IPackageUpdateKey updateKey, IEnumerable<PackageInfo> packages,
      List<ExcludeCheck> excludes, XmlAppList appList, FlagBase flag)
    {
      // Each directory node is tagged with the ID of the package owning its path, or an empty ID.
      // The package's own directory becomes a menu root, and its app list is read and handed down.
      // Reassigning the appList parameter affects only this call and its descendants, not sibling
      // directories.
      PackageInfo info = PackageInfo.SelectPackageFromPath(packages, padDir, false);
      string packageID = (info != null) ? info.PackageID : string.Empty;

      string name = Path.GetFileName(padDir);
      XElement dirNode = XmlSnapshotCompareRequest.AddDirectory(parentNode, name, packageID);
      bool isAppDir = false;
      if (IsMenuDir(padDir, info))
      {
        XmlSnapshotCompareRequest.SetMenuRootDirectory(dirNode, info.PackageVersion);
        appList = XmlAppList.Read(padDir);
      }
      else if (IsAppDir(padDir, parentNode, updateKey))
      {
        isAppDir = true;        
        XmlSnapshotCompareRequest.SetAppDirectory(dirNode);

        enumAppListStatus appListStatus = GetAppListStatus(name, appList);
        string appListName = GetAppListName(name, appList);
        string appListExe  = GetAppListExe(name, appList);
        XmlSnapshotCompareRequest.SetAppListInfo(dirNode, appListStatus, appListName, appListExe);

        // -------- read reg files ------------
        string pathAppReg = Path.Combine(padDir, "AppReg.xml");
        XmlAppReg appReg = XmlAppReg.Read(pathAppReg, null);
        if (appReg == null)
        {
          XmlSnapshotCompareRequest.SetNoAppRegFile(dirNode);
        }
        else
        {
          enumRegFileStatus status = appReg.BasisEvaluatie();
          string desc = appReg.GetDetailDesc(status);
          XmlSnapshotCompareRequest.SetAppRegInfo(dirNode, status, appReg.AppCode, appReg.CountryCode, appReg.AppVersion, appReg.DisplayName, appReg.SealCode, desc);
        }
      }
      // I/O errors from these calls are not handled here. They propagate to CreateSnapshot's catch
      // block, which discards the whole snapshot.
      string[] lijstFiles = Directory.GetFiles(padDir, cFilter);
      string[] dirFiles = Directory.GetDirectories(padDir);
      int i = -1;
      while (i < lijstFiles.Length - 1 && flag.CanContinue)
      {
        i++;
        string file = lijstFiles[i];
        string fileName = Path.GetFileName(file);
        // Each file is parsed once and the document is shared. GetHash removes the ProtectionCode
        // attribute from it, which does not affect the compare size (inner XML only) or the
        // protection status, since GetProtectionCodeStatus(file) parses the file again.
        XDocument xdoc = GetXDoc(file);
        string hash = GetHash(xdoc, file);
        long compareSize = GetCompareSize(xdoc, file);
        enumSnapshotProtectionCode code  = GetProtectionCodeStatus(file);
        long diskSize = Utils.GetFileSize(file);
        string exeVersie = string.Empty;
        // Exe versions are recorded for every file directly in an app directory, but not in its
        // subdirectories. Elsewhere, only the file named like StatusManager's IxnoDex exe name
        // gets one.
        if (isAppDir)
        {
          exeVersie = Utils.GetAppExeVersie(file);
        }
        else if (Lib.IsGelijk(fileName, _statusManager.IxnoDexExeName))
        {
          exeVersie = Utils.GetAppExeVersie(file);
        }

        XmlSnapshotCompareRequest.AddFile(dirNode, fileName, hash, compareSize, diskSize, exeVersie, code);
        // An empty Invoke at ContextIdle priority lets the current thread's dispatcher process
        // queued work of higher priority before the next file, so a UI on this thread stays
        // responsive during a long inventory.
        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(() => { }), DispatcherPriority.ContextIdle, null);
      }
      i = -1;
      while (i < dirFiles.Length - 1 && flag.CanContinue)
      {
        i++;
        string subdir = dirFiles[i];
        string lo_subdir = subdir.ToLower();
        string localName = Path.GetFileName(subdir);
        // Exclude checks apply only to subdirectories. Files are always listed, and the start
        // directory itself is never checked.
        if (!ExcludeCheckHelper.IsExcluded(excludes, subdir, false))
        {
          DoInventDir(subdir, dirNode, updateKey, packages, excludes, appList, flag);
          System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(() => { }), DispatcherPriority.ContextIdle, null);
        }
      }
    }
    /// <summary>
    /// True only for the directory whose path equals the owning package's path under Lib.IsGelijk.
    /// A null package gives false.
    /// </summary>
    private bool IsMenuDir(string path, PackageInfo info)
    {
      bool result = false;
      if (info != null)
      {
        result = Lib.IsGelijk(path, info.PackagePath);
      }
      return result;
    }
    /// <summary>
    /// Gives three states: noapplist when no menu app list applies (the directory is not below a
    /// menu root or the list could not be read), and otherwise in or not in the list.
    /// GetAppListName and GetAppListExe each repeat the lookup and give an empty string when no
    /// item is found.
    /// </summary>
    private enumAppListStatus GetAppListStatus(string dirName, XmlAppList appList)
    {
      enumAppListStatus result = enumAppListStatus.noapplist;
      if (appList != null)
      {
        AppListItem item = appList.GetItemFromDir(dirName);
        result = (item == null) ? enumAppListStatus.notinapplist : enumAppListStatus.inapplist;
      }
      return result;
    }
    private string GetAppListName(string dirName, XmlAppList appList)
    {
      string result = string.Empty;
      if (appList != null)
      {
        AppListItem item = appList.GetItemFromDir(dirName);
        if (item != null)
        {
          result = item.AppName;
        }
      }
      return result;
    }
    private string GetAppListExe(string dirName, XmlAppList appList)
    {
      string result = string.Empty;
      if (appList != null)
      {
        AppListItem item = appList.GetItemFromDir(dirName);
        if (item != null)
        {
          result = item.AppExe;
        }
      }
      return result;
    }
    /// <summary>
    /// Dereferences updateKey without a null check; CreateSnapshot only walks when the key is
    /// non-null. parentNode is the node of the parent folder, so its Parent is the grandparent. For
    /// example, Menu\data\MyApp qualifies when the parent is named "data" and Menu's node is a menu
    /// directory.
    /// </summary>
    private bool IsAppDir(string path, XElement parentNode, IPackageUpdateKey updateKey)
    {
      bool result;
      if (!string.IsNullOrEmpty(updateKey.AppPath) && Lib.IsGelijk(path, updateKey.AppPath))
      {
        result = true;
      }
      else
      {
        string name = Path.GetFileName(Path.GetDirectoryName(path));
        result = Lib.IsGelijk(name, "data");
        if (result)
        {
          XElement parentNodeGrandpa = parentNode == null ? null : parentNode.Parent;
          result = XmlSnapshotCompareRequest.GetDirType(parentNodeGrandpa) == enumDirType.menu;
        }
      }
      return result;
    }
    /// <summary>
    /// Calculate the md5 hash of the string representing the xml file
    /// </summary>
    public static string XmlRootContentToMD5(string filePath)
    {
      // Hashes the file bytes as stored, with no XML normalisation, unlike GetHash. OrgHash and
      // reference hashes therefore change with any formatting change in the snapshot file.
      return Utils.CalcHashFromFile(filePath);
    }

    public static string GetHash(string filePath)
    {
      XDocument doc = GetXDoc(filePath);
      return GetHash(doc, filePath);
    }
    /// <summary>
    /// For XML files, the hash ignores the root ProtectionCode attribute and the text inside the
    /// first Activation element. For config files it also covers their includes: the include hashes
    /// are appended before hashing, so editing an included file changes the config's hash. The file
    /// name is lowercased before the pattern test, so "AppConfig.XML" is treated like
    /// "appconfig.xml". Non-XML or unreadable files fall back to a plain file hash.
    /// </summary>
    private static string GetHash(XDocument doc, string filePath)
    {
      string result;
      if (doc != null)
      {
        StripProtectionCode(doc.Root);
        string xml = doc.ToString();
        xml = StripActivation(xml);
        string fileName = Path.GetFileName(filePath);
        if (PatternMatcher.StrictMatchPattern("*config*.xml", fileName.ToLower()))
        {
          string fileDir = Path.GetDirectoryName(filePath);
          xml += GetIncludeHashes(doc.Root, fileDir);
        }
        result = Utils.CalcHashFromString(xml);
      }
      else
      {
        result = Utils.CalcHashFromFile(filePath);
      }
      return result;
    }
    public static enumSnapshotProtectionCode GetProtectionCodeStatus(string filePath)
    {
      XDocument doc = GetXDoc(filePath);
      return GetProtectionCodeStatus(doc, filePath);
    }
    /// <summary>
    /// Returns none for non-XML files and for roots without a ProtectionCode attribute. Otherwise
    /// the code is checked by CodeReader against the file on disk, not against the parsed document,
    /// and gives valid or fail.
    /// </summary>
    public static enumSnapshotProtectionCode GetProtectionCodeStatus(XDocument doc, string filePath)
    {
      enumSnapshotProtectionCode result = enumSnapshotProtectionCode.none;
      if (doc != null)
      {
        string pc = XmlFileBase.GetStringAttribute(doc.Root, "ProtectionCode", string.Empty);
        if (!string.IsNullOrEmpty(pc))
        {
          if (CodeReader.CheckCode(filePath))
          {
            result = enumSnapshotProtectionCode.valid;
          }
          else
          {
            result = enumSnapshotProtectionCode.fail;
          }
        }
      }
      else
      {
        result = enumSnapshotProtectionCode.none;
      }
      return result;
    }
    public static long GetCompareSize(string filePath)
    {
      XDocument doc = GetXDoc(filePath);
      return GetCompareSize(doc, filePath);
    }
    /// <summary>
    /// For XML, the length in characters of the root's inner XML after removing the Activation
    /// text. This excludes the declaration, the root tag and its attributes (such as
    /// ProtectionCode), and it is not a byte count. Non-XML files use their byte length on disk.
    /// </summary>
    public static long GetCompareSize(XDocument doc, string filePath)
    {
      long result;
      if (doc != null && doc.Root != null)
      {
        // the size of inner content
        System.Xml.XmlReader reader = doc.Root.CreateReader();
        reader.MoveToContent();
        string innerText = reader.ReadInnerXml();
        innerText = StripActivation(innerText);
        result = innerText.Length;
      }
      else
      {
        FileInfo info = new FileInfo(filePath);
        result = info.Length;
      }
      return result;
    }
    /// <summary>
    /// Returns null unless Lib.IO.IsXml accepts the path and XmlFileBase.GetXDoc yields a document.
    /// A document without a root gets an empty "dummy" root, so callers can use doc.Root, and its
    /// hash and size are computed from that element.
    /// </summary>
    public static XDocument GetXDoc(string filePath)
    {
      XDocument doc = null;
      if (Lib.IO.IsXml(filePath))
      {
        doc = XmlFileBase.GetXDoc(filePath, null);
        if (doc != null && doc.Root == null)
        {
          doc.Add(new XElement("dummy"));
        }
      }
      return doc;
    }
    /// <summary>
    /// Only the root's attribute is removed; nested elements keep theirs. The passed document is
    /// changed in place.
    /// </summary>
    private static void StripProtectionCode(XElement rootNode)
    {
      if (rootNode != null)
      {
        XAttribute attr = rootNode.Attribute("ProtectionCode");
        if (attr != null)
        {
          attr.Remove();
        }
      }
    }
    /// <summary>
    /// Uses the first "&lt;Activation&gt;" and first "&lt;/Activation&gt;" in the string, then
    /// removes every occurrence of the text between them. For example,
    /// "&lt;a&gt;&lt;Activation&gt;k1&lt;/Activation&gt;&lt;/a&gt;" becomes
    /// "&lt;a&gt;&lt;Activation&gt;&lt;/Activation&gt;&lt;/a&gt;". A self-closing "&lt;Activation
    /// /&gt;" or a start tag with attributes does not match, so nothing is removed.
    /// </summary>
    private static string StripActivation(string xml)
    {
      string result = xml;
      string actSon1 = "<Activation>";
      string actSon2 = "</Activation>";
      int posSon1 = xml.IndexOf(actSon1);
      if (posSon1 > -1)
      {
        int posSon2 = xml.IndexOf(actSon2);
        if (posSon2 > posSon1)
        {
          string replaceString = result.Substring(posSon1 + actSon1.Length, posSon2 - posSon1 - actSon1.Length);
          result = xml.Replace(replaceString, "");
        }
      }
      return result;
    }
    /// <summary>
    /// Reads the File attribute of each direct child whose local name is Include, in any namespace.
    /// Repeated names are reduced to distinct values and resolved against the config's directory;
    /// missing files are skipped. Each include is hashed through GetHash, so config includes bring
    /// in their own includes as well.
    /// </summary>
    private static string GetIncludeHashes(XElement root, string fileDir)
    {
      string result = string.Empty;
      if (root != null)
      {
        IEnumerable<string> lijst = from x in root.Elements() where x.Name.LocalName == "Include" select x.Attribute("File").Value into s select s;
        lijst = lijst.Distinct();
        foreach (string includeFile in lijst)
        {
          string includePath = Path.Combine(fileDir, includeFile);
          if (File.Exists(includePath))
          {
            string includeHash = GetHash(includePath);
            result += includeHash;
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Returns the URL up to, but not including, its last slash. For example, "a/b/c.xml" gives
    /// "a/b". An empty URL, a URL without a slash, or one whose only slash is at position 0 gives
    /// an empty string.
    /// </summary>
    private string GetOnlineRoot(string url)
    {
      string result = string.Empty;
      if (!string.IsNullOrEmpty(url))
      {
        int pos = url.LastIndexOf('/');
        if (pos > 0)
        {
          result = url.Substring(0, pos);
        }
      }
      return result;
    }
    #endregion

    #region private make version file

    /// <summary>
    /// Only gates on the flag. Note that DoCreateVersionFile takes excludeListPath before
    /// versionFilePath, the reverse of this method's order; the call passes them in that order.
    /// </summary>
    public XmlVersionFile CreateVersionFile(XmlSnapshotCompareRequest request, IEnumerable<string> caseCorrections, string versionFilePath,
      string excludeListPath, string targetVersion, string refSnapshotPath, string snapshotPath, enumSnapshotSourceType createUpdateType, FlagBase flag)
    {
      XmlVersionFile resultFile = null;
      if (flag.CanContinue)
      {
        resultFile = DoCreateVersionFile(request, caseCorrections, excludeListPath, versionFilePath, targetVersion, 
          refSnapshotPath, snapshotPath, createUpdateType, flag);
      }
      return resultFile;
    }

    /// <summary>
    /// Create a update versionfile.
    /// </summary>
    public XmlVersionFile DoCreateVersionFile(XmlSnapshotCompareRequest request, IEnumerable<string> caseCorrections, 
      string excludeListPath, string versionFilePath, string targetVersion, 
      string refSnapshotPath, string snapshotPath, enumSnapshotSourceType createUpdateType, FlagBase flag)
    {
      XmlVersionFile resultFile = null;
      if (flag.CanContinue)
      {
        // A valid targetVersion is used as given. Otherwise the request's package version with its
        // minor part increased is used, and if neither is a valid version the file gets an empty
        // version. Diff paths are case-corrected before use, and an unreadable exclude list falls
        // back to the defaults for type none.
        string version = GetVersionForVersionFile(targetVersion, request.PackageVersion);
        List<string> toptionalpackages = AppPars.GetDefaultOptionalPackages();
        resultFile = XmlVersionFile.Create(versionFilePath, request.PackageID, version, toptionalpackages);
        if (resultFile != null)
        {
          resultFile.CreateUpdateType = createUpdateType;
          List<SnapshotDiff> lijst = request.GetSnapshotDiffLijst(flag);
          foreach (SnapshotDiff dif in lijst)
          {
            dif.CorrectCasePath(caseCorrections);
          }
          List<ExcludeCheck> lijstExcludes = GetExcludes(excludeListPath, enumExcludeListType.none);
          DifferencesToVersionFile(resultFile, lijstExcludes, lijst, request.PackagePath);
          string refpackagekey = XmlSnapshot.GetPackageKey(refSnapshotPath);
          resultFile.AddHeader(request, refpackagekey);
          resultFile.Save();
        }
      }
      return resultFile;
    }
    /// <summary>
    /// Turns the reference state into the local state. Items only in the reference are deleted.
    /// Changed files are added with the replace flag false. Files only found locally are added with
    /// the flag true, sized by the local disk size. Unexpected directories, None records and
    /// corrupt or invalid-code XML results produce no entry, and excluded paths are skipped first.
    /// </summary>
    private void DifferencesToVersionFile(XmlVersionFile versionfile, List<ExcludeCheck> checks, List<SnapshotDiff> difs, string rootOnwijsDir)
    {
      Dictionary<string, string> packageDict = GetPackageDict(rootOnwijsDir);
      List<SnapshotDiff> deletes = RemoveDeleteDoubles(difs);
      foreach (SnapshotDiff dif in deletes)
      {
        if (ExcludeCheckHelper.IsExcluded(checks, dif.Path, dif.IsFile)) continue;

        if (dif.CompareResult == enumSnapShotCompareResult.ExpectedDirectoryNotFound)
        {
          versionfile.AddDirectoryToDelete(dif.Path);
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.ExpectedFileNotFound)
        {
          versionfile.AddFileToDelete(dif.Path);
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.FileSizeDifferent)
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          versionfile.AddFile(dif.Path, false, dif.StdFileSize, packageID);
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.HashDifferent)
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          versionfile.AddFile(dif.Path, false, dif.StdFileSize, packageID);
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.None)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedDirectoryFound)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedFileFound)
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          versionfile.AddFile(dif.Path, true, dif.StdFileSize, packageID);
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.ExpectedXmlFileCorrupt)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedXmlFileCorrupt)
        {
          continue;
        }
      }
    }
    #endregion

    /// <summary>
    /// Returns an empty string when neither version passes VersionHelper.IsVersion;
    /// DoCreateVersionFile still creates the file with that value.
    /// </summary>
    private string GetVersionForVersionFile(string targetVersion, string previousVersion)
    {
      string version = string.Empty;
      if (VersionHelper.IsVersion(targetVersion))
      {
        version = targetVersion;
      }
      else if (VersionHelper.IsVersion(previousVersion))
      {
        version = VersionHelper.IncreaseMinor(previousVersion);
      }
      return version;
    }
    /// <summary>
    /// Collapses nested deletions. Missing-directory paths are sorted shortest first, so a parent
    /// is always seen before its children, and only those without an already kept ancestor remain
    /// as roots. Directory or file deletions beneath a root are then dropped, while the root itself
    /// stays. For example, A\B, A\B\C and A\B\f.txt collapse to just A\B. Paths with an empty
    /// parent part, such as a bare "B", are never used as roots.
    /// </summary>
    private List<SnapshotDiff> RemoveDeleteDoubles(List<SnapshotDiff> difs)
    {
      List<SnapshotDiff> result = new List<SnapshotDiff>();

      IOrderedEnumerable<string> deleteDirs = from x in difs
                                              where x.CompareResult == enumSnapShotCompareResult.ExpectedDirectoryNotFound
                                              select x.Path into p
                                              where !string.IsNullOrEmpty(Path.GetDirectoryName(p))
                                              orderby p.Length
                                              select p;
      List<string> uniqueLijst = new List<string>();
      foreach (string curDir in deleteDirs)
      {
        if ( !(uniqueLijst.Exists(x => PadIsParentOf(x, curDir))) )
        {
          uniqueLijst.Add(curDir);
        }
      }
      result.AddRange(difs);
      int i = result.Count();
      // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
      while (i > 0)
      {
        i--;
        SnapshotDiff dif = Lib.GetItemFromIndex<SnapshotDiff>(result, i, null);
        if (dif != null)
        {
          if (dif.CompareResult == enumSnapShotCompareResult.ExpectedDirectoryNotFound)
          {
            if (uniqueLijst.Exists(x => PadIsParentOf(x, dif.Path)))
            {
              result.RemoveAt(i);
            }
          }
          else if (dif.CompareResult == enumSnapShotCompareResult.ExpectedFileNotFound)
          {
            if (uniqueLijst.Exists(x => PadIsParentOf(x, dif.Path)))
            {
              result.RemoveAt(i);
            }
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Climbs subPath one level at a time while it is longer than parentPath. Equal paths give
    /// false. For example, parent A\B and sub A\B\C\d.txt pass through A\B\C and then match at A\B.
    /// </summary>
    private bool PadIsParentOf(string parentPath, string subPath)
    {
      bool result = false;
      if (!string.IsNullOrEmpty(parentPath) && !string.IsNullOrEmpty(subPath))
      {
        string curPath = subPath;
        while (!result && parentPath.Length < curPath.Length)
        {
          curPath = Path.GetDirectoryName(curPath);
          result = Lib.IsGelijk(curPath, parentPath);
        }
      }
      return result;
    }
    /// <summary>
    /// The longest key that is a prefix of the lowercased path wins. For example, with keys "menu"
    /// for P1 and "menu\data" for P2, "Menu\Data\x.xml" gives P2. An empty key matches every path
    /// and acts as a fallback. With no match, the result is an empty string.
    /// </summary>
    private string PathToPackageID(string path, Dictionary<string, string> dict)
    {
      string result = string.Empty;
      int bestLength = -1;
      string lo_path = path.ToLower();
      foreach (string lijstPath in dict.Keys)
      {
        if (lo_path.StartsWith(lijstPath))
        {
          int localLength = lijstPath.Length;
          if (bestLength < localLength)
          {
            bestLength = lijstPath.Length;
            result = dict[lijstPath];
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Keys are the package paths after Lib.StripBegin with the root and then "\\", lowercased to
    /// match PathToPackageID. When two packages give the same key, the first one listed keeps it.
    /// </summary>
    private Dictionary<string, string> GetPackageDict(string onwijsRoot)
    {
      Dictionary<string, string> lijst = new Dictionary<string, string>();
      List<PackageInfo> packages = StatusManager.GetPackages(onwijsRoot, null);
      foreach (PackageInfo info in packages)
      {
        string path = info.PackagePath;
        path = Lib.StripBegin(path, onwijsRoot);
        path = Lib.StripBegin(path, "\\");
        path = path.ToLower();
        if (!lijst.Keys.Contains(path))
        {
          lijst.Add(path, info.PackageID);
        }
      }
      return lijst;
    }
    #region smart compare snapshot

    /// <summary>
    /// Does nothing when no reference package version is known. The patch always gets the fixed
    /// version "99.99.99" and the request's optional packages, and it is marked as a patch from the
    /// online directory towards refPackageVersion. Exclusions default to the patch list. Once
    /// saved, its details are sent on through the flag's dispatcher.
    /// </summary>
    public void DoCreatePatchFile(XmlSnapshotCompareRequest request, string excludeListPath, string patchFilePath, string packageID, string refPackageVersion, FlagBase flag)
    {
      if (flag.CanContinue && !string.IsNullOrEmpty(refPackageVersion))
      {
        XmlVersionFile patchFile = XmlVersionFile.Create(patchFilePath, request.PackageID, "99.99.99", request.GetOptionalPackages());
        if (patchFile != null)
        {
          string localOnlinedir = request.OnlineDirectory;
          patchFile.SetPatch(localOnlinedir, refPackageVersion);

          SendLogLine(request, "Patch file created for packageID='" + packageID + "' and (target) version='" + refPackageVersion + "'", flag, enumLogRegelPriority.Normal);

          List<SnapshotDiff> lijst = request.GetSnapshotDiffLijst(flag);
          List<ExcludeCheck> lijstExcludes = GetExcludes(excludeListPath, enumExcludeListType.patch);
          DifferencesToPatchFile(request, patchFile, lijstExcludes, lijst, request.PackagePath, flag);
          patchFile.Save();
          flag.MsgSender.SendVersionFileInfo(patchFile, request.UpdateKey, enumUpdateTaskType.patch, enumUpdateRoute.none);
        }
      }
    }
    /// <summary>
    /// Works in the opposite direction to DifferencesToVersionFile: it brings the local tree back
    /// to the reference. Missing, changed and corrupt expected files are added using reference
    /// sizes, and the sizes returned by AddFile are summed into the download size. Local-only items
    /// are never touched. Files with an invalid protection code are queued for XML repair with a
    /// Skipped result instead of being downloaded.
    /// </summary>
    private void DifferencesToPatchFile(XmlSnapshotCompareRequest request, XmlVersionFile versionfile, List<ExcludeCheck> checks, IEnumerable<SnapshotDiff> difs, string rootOnwijsDir, FlagBase flag)
    {
      long size = 0;
      int numAdded = 0;
      int numReplaced = 0;
      int numRepaired = 0;
      Dictionary<string, string> packageDict = GetPackageDict(rootOnwijsDir);
      foreach (SnapshotDiff dif in difs)
      {
        if (ExcludeCheckHelper.IsExcluded(checks, dif.Path, dif.IsFile)) continue;
        // Nothing is queued for a missing directory itself. DoCompare still recurses into it, so
        // each file inside arrives separately as ExpectedFileNotFound.
        if (dif.CompareResult == enumSnapShotCompareResult.ExpectedDirectoryNotFound)
        {
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.ExpectedFileNotFound)
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          size += versionfile.AddFile(dif.Path, true, dif.RefSize, packageID);
          SendLogLine(request, "Add new file", dif.Path, dif.RefSize, flag, enumLogRegelPriority.Normal);
          numAdded++;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.FileSizeDifferent)
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          size += versionfile.AddFile(dif.Path, false, dif.RefSize, packageID);
          SendLogLine(request, "Replace file", dif.Path, dif.RefSize, flag, enumLogRegelPriority.Normal);
          numReplaced++;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.HashDifferent)
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          size += versionfile.AddFile(dif.Path, false, dif.RefSize, packageID);
          SendLogLine(request, "Replace file", dif.Path, dif.RefSize, flag, enumLogRegelPriority.Normal);
          numReplaced++;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.None)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedDirectoryFound)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedFileFound)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.ExpectedXmlFileCorrupt) // should be replaced; file missing or replace
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          size += versionfile.AddFile(dif.Path, false, dif.RefSize, packageID);
          SendLogLine(request, "Repair", dif.Path, dif.RefSize, flag, enumLogRegelPriority.Normal);
          numRepaired++;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedXmlFileCorrupt)
        {
          continue;
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.ExpectedXmlFileInvalidCode) // invalid protection code: repair
        {
          string packageID = PathToPackageID(dif.Path, packageDict);
          versionfile.AddFileToXmlRepair(dif.Path, packageID);
          versionfile.SetXmlRepaired(dif.Path, enumUpdateResult.Skipped, false);
          SendLogLine(request, "Repair xml", dif.Path, -1, flag, enumLogRegelPriority.Normal);
        }
        else if (dif.CompareResult == enumSnapShotCompareResult.UnexpectedXmlFileInvalidCode)
        {
        }
      }

      // The summary counts only the added, replaced and repaired files. XML repairs for invalid
      // protection codes are logged one by one but not counted.
      string txt = "No differences found.";
      if (numAdded > 0 || numReplaced > 0 || numRepaired > 0)
      {
        txt = "In total:  #add = " + numAdded.ToString() + ", #replaced = " + numReplaced.ToString() + " and #repaired = " + numRepaired.ToString() + ".";
      }
      SendLogLine(request, txt, flag, enumLogRegelPriority.Normal);

      versionfile.UpdateSize = size;
      txt = "The download size of the created patch is " + Utils.BytesToOms(size);
      SendLogLine(request, txt, flag, enumLogRegelPriority.Normal);
      txt = "VersionID = '" + versionfile.VersionID + "'";
      SendLogLine(request, txt, flag, enumLogRegelPriority.Normal);
    }
    /// <summary>
    /// A readable list file takes precedence. If XmlExcludeList.Read gives null, for example for a
    /// missing file or an empty path, the built-in list of defaultLijstType is used instead.
    /// </summary>
    public List<ExcludeCheck> GetExcludes(string pathExcludeList, enumExcludeListType defaultLijstType)
    {
      List<ExcludeCheck> result = new List<ExcludeCheck>();
      XmlExcludeList excludeList = XmlExcludeList.Read(pathExcludeList, null);
      if (excludeList != null)
      {
        List<ExcludeCheck> checks = excludeList.GetChecks();
        result.AddRange(checks);
      }
      else
      {
        result = AppPars.GetDefaultExcludeList(defaultLijstType);
      }
      return result;
    }
    #endregion
    #region write stuff to log

    private void SendLogLine(XmlSnapshotCompareRequest request, string actie, string path, long size, FlagBase flag, enumLogRegelPriority priority = enumLogRegelPriority.Normal)
    {
      // Indents with cTab and pads the action to 18 characters so paths line up. For example,
      // "Repair" is followed by 12 spaces and a space before the path. A size of -1 leaves out the
      // size in brackets.
      string msg = cTab + actie.PadRight(18) + " " + path + ((size > -1)?" (" + Utils.BytesToOms(size) + ")":"");
      SendLogLine(request, msg, flag, priority);
    }
    private void SendLogLineUnknownDir(XmlSnapshotCompareRequest request, string actie, string path, long size, FlagBase flag)
    {
      // Logged as a warning, with the directory's current size, its direct file count and its
      // direct subdirectory count read from disk.
      string msg = cTab + actie.PadRight(18) + " " + path + "  (" + GetDirSpecs(path) + ")";
      SendLogLine(request, msg, flag, enumLogRegelPriority.Warning);
    }
    private string GetDirSpecs(string path)
    {
      // Returns an empty description when the directory no longer exists. The counts cover only
      // direct children, not the whole subtree.
      string desc = string.Empty;
      if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
      {
        string size = Utils.BytesToOms(Utils.BytesInDir(path));
        int numFiles = Directory.GetFiles(path).Count();
        int numDirs = Directory.GetDirectories(path).Count();
        desc = "size = " + size + ", " + numFiles.ToString() + " files, " + numDirs.ToString() + " sub directories";
      }
      return desc;
    }
    private void SendLogLine(XmlSnapshotCompareRequest request, string msg, FlagBase flag, enumLogRegelPriority priority = enumLogRegelPriority.Normal)
    {
      IPackageUpdateKey key = request.UpdateKey;
      enumUpdateTaskType updateTaskType = request.UpdateTaskType();
      // Lines for patch tasks go to the patch route; every other task type uses route none.
      enumUpdateRoute route =  (updateTaskType == enumUpdateTaskType.patch) ? enumUpdateRoute.patch : enumUpdateRoute.none;
      flag.MsgSender.SendLogRegel(key, updateTaskType, route, new string[] { msg }, priority);
    }

    #endregion

    #region private: patch approval

    /// <summary>
    /// Asks the server about this patch by service tag and version ID. If approved, the server's
    /// edited version, when it differs, replaces the local file first, and only then is the patch
    /// marked approved, because the active patch file feeds the menu totals. Cancelled marks it
    /// rejected. Any other status, or no answer, leaves it unchanged.
    /// </summary>
    public void AskAndProcessPatchApproval(XmlVersionFile patchFile, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        if (patchFile != null)
        {
          string servicetag = _statusManager.ServiceTag;
          string versionid = patchFile.VersionID;
          XmlQryCheckPatchFileStatus status = WebQueries.CheckPatchFileStatus(servicetag, versionid, flag);
          if (status != null)
          {
            if (status.PatchStatus == enumVersionApproveStatus.approved)
            {
              //----replace patchFile if there is an adjusted file from the server (and write it to patch dir)
              XmlVersionFile replacedPatch = ReplacePatch(patchFile, status, flag);
              if (replacedPatch != null)
              {
                patchFile = replacedPatch;
              }
              //----then update status, because active patchfile = totals, etc. in menu. 
              patchFile.SetPatchApproved(true);
              flag.MsgSender.SendDebugLine("Patch is approved in LanvaTor. Local status set to approved.", true, false);
            }
            else if (status.PatchStatus == enumVersionApproveStatus.cancelled)
            {
              patchFile.SetPatchRejected(true);
              flag.MsgSender.SendDebugLine("Patch is rejected in LanvaTor. Local status set to rejected.", true, false);
            }
            else
            {
              flag.MsgSender.SendDebugLine("Patch is not approved or rejected yet.", true, false);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null when there are no server details, so the caller keeps its patch. Identical XML
    /// returns the original object. Different XML has ampersands escaped, is written over the local
    /// file and is read back. If that read fails, null is returned and the caller keeps the old
    /// object, even though the file on disk now holds the server text.
    /// </summary>
    private XmlVersionFile ReplacePatch(XmlVersionFile patchFile, XmlQryCheckPatchFileStatus serverdata, FlagBase flag)
    {
      XmlVersionFile newPatch = null;
      if (patchFile != null && serverdata != null && !string.IsNullOrEmpty(serverdata.PatchDetails))
      {
        string localXml = patchFile.GetXml();
        string serverXml = serverdata.PatchDetails;
        if (!Lib.IsGelijk(localXml, serverXml))
        {
          string filePath = patchFile.FilePath;
          serverXml = Utils.XmlEscapeAmpersand(serverXml);
          Utils.WriteTekst(filePath, serverXml, false, flag.MsgSender);

          newPatch = XmlVersionFile.Read(filePath, false);
          if (newPatch != null)
          {
            flag.MsgSender.SendDebugLine("Patch is changed via LanvaTor. Patch file updated.", true, false);
            patchFile = newPatch;
          }
          else
          {
            flag.MsgSender.SendDebugLine("Could not read new patch-file.", true, false);
          }
        }
        else
        {
          //patch is not replaced, continue with current.
          newPatch = patchFile;
        }
      }
      return newPatch;
    }

    /// <summary>
    /// Removes the patch directory only when the stored approval status is cancelled. The outcome
    /// is reported as a debug line.
    /// </summary>
    public void RemoveRejectedPatch(XmlVersionFile patchFile, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        if (patchFile != null)
        {
          if (patchFile.GetApprovalStatus() == enumVersionApproveStatus.cancelled)
          {
            if (Utils.RemovePatchDir(patchFile, flag.MsgSender))
            {
              flag.MsgSender.SendDebugLine("Patch directory is removed successfully from the filesystem.", true, false);
            }
            else
            {
              flag.MsgSender.SendDebugLine("Not succeeded removing patch directory from the filesystem.", true, false);
            }
          }
        }
      }
    }

    
    #endregion

    /// <summary>
    /// With forceNew and no reference ID, the request file is deleted when it can be read, and
    /// Removed is reported only if it was Active or Sleeping. With forceNew and an ID, a
    /// StandardCompare request is written to requestPath. Without forceNew, only a Sleeping request
    /// is updated, and Updated means its reference or interval actually changed. A missing or
    /// unreadable file gives None.
    /// </summary>
    public enumCompareRequestChange UpdateCompareRequest(IPackageUpdateKey updateKey, string requestPath, bool forceNew, enumSnapshotRefSource refSource, string refSnapshotID, int interval, string onlineDirectory, FlagBase flag)
    {
      enumCompareRequestChange changed = enumCompareRequestChange.None;
      if (flag.CanContinue)
      {
        if (forceNew)
        {
          if (string.IsNullOrEmpty(refSnapshotID))
          {
            //delete; if necessary, after check whether there is in fact a snapshot running. 
            XmlSnapshotCompareRequest request = ReadRequestFile(requestPath, flag);
            if (request != null)
            {
              enumCompareRequestStatus status = request.GetStatus(updateKey);
              if (status == enumCompareRequestStatus.Active || status == enumCompareRequestStatus.Sleeping)
              {
                changed = enumCompareRequestChange.Removed;
              }
              Lib.IO.DeleteFile(requestPath);
            }
          }
          else
          {
            // create a request, whatever the servers tell us to create.
            XmlSnapshotCompareRequest request = DoCreateSnapshotRequest(requestPath, enumSnapshotRequestType.StandardCompare, updateKey, onlineDirectory, refSource, refSnapshotID, interval, flag);
            if (request != null)
            {
              changed = enumCompareRequestChange.Created;
            }
            else
            {
              changed = enumCompareRequestChange.None;
            }
          }
        }
        else
        {
          //update refsource and refsnapshotid
          XmlSnapshotCompareRequest request = ReadRequestFile(requestPath, flag);
          if (request != null)
          {
            enumCompareRequestStatus status = request.GetStatus(updateKey);
            if (status == enumCompareRequestStatus.Sleeping)
            {
              if (request.SetReferenceSource(refSource, refSnapshotID, true))
              {
                changed = enumCompareRequestChange.Updated;
              }
              if (request.SetInterval(interval, true))
              {
                changed = enumCompareRequestChange.Updated;
              }
            }
          }
        }
      }
      return changed;
    }

    /// <summary>
    /// Indentation placed in front of formatted log lines by SendLogLine and SendLogLineUnknownDir.
    /// </summary>
    private const string cTab = "  ";

    /// <summary>
    /// Runs once per request. It announces the task start, logs the installed and optional
    /// packages, and then sets IsLogStarted, so repeated processing calls do not log the header
    /// again.
    /// </summary>
    private void StartProcessing(XmlSnapshotCompareRequest request, IPackageUpdateKey lastUpdate, FlagBase flag)
    {
      if (!request.IsLogStarted)
      {
        _msgSender.SendPackageUpdateChange(lastUpdate, -1, request.UpdateTaskType(), enumUpdateRoute.none, enumUpdateTaskStatus.start, flag.IsNetwerkError, null);

        SendLogLine(request, "Installed packages: " + _statusManager.GetInstalledPackagesLine(), flag);
        SendLogLine(request, "Optional packages: " + request.GetOptionalPackagesDesc(), flag);
        request.SetLogStarted(true);
      }
    }

    /// <summary>
    /// Runs only after the log is started, while the reference is still needed and not yet
    /// downloaded. An existing file at the reference path is reused when its OrgHash equals
    /// RefSnapshotID. A request with reference source none is marked failed and saved. Otherwise
    /// the download is attempted.
    /// </summary>
    private void DownloadReferenceFile(XmlSnapshotCompareRequest request, IPackageUpdateKey updateKey, bool doArchive, FlagBase flag)
    {
      if (flag.CanContinue)
      {
        string rootOnwijsDir = _statusManager.RootOnwijsDirectory;
        if (request.IsLogStarted && !request.IsRefFileDownloaded && request.RefFileNeeded)
        {
          string refFilePath = AppPars.GetRefSnapshotPath(request.RequestType, request.FilePath, rootOnwijsDir, string.Empty);
          Lib.IO.CreateFileDir(refFilePath);

          if (!RefFileNeedsDownloading(request, rootOnwijsDir))
          {
            RegisterRefSnapshotToRequest(request, refFilePath);
            string msg = "Reference file (hashcode = " + request.RefHashCode + ") already downloaded.";
            flag.MsgSender.SendLogRegel(updateKey, request.UpdateTaskType(), enumUpdateRoute.none, new string[] { msg });
          }
          else if (request.ReferenceSource == enumSnapshotRefSource.none)
          {
            request.SetDownloadFailed();
            string msg = "No reference file source.";
            request.Save();
            flag.MsgSender.SendLogRegel(updateKey, request.UpdateTaskType(), enumUpdateRoute.none, new string[] { msg });
          }
          else
          {
            DoDownloadRefSnapshot(request, updateKey, refFilePath, doArchive, flag);
          }
        }
      }
    }
    private void DoDownloadRefSnapshot(XmlSnapshotCompareRequest request, IPackageUpdateKey updateKey, string targetPath, bool doArchive, FlagBase flag)
    {
      string msg = string.Empty;
      if (flag.CanContinue)
      {
        // Database references are fetched by snapshot ID and release references by release key.
        // Any other source fails the condition and falls through to the failure branch.
        if ( ( request.ReferenceSource == enumSnapshotRefSource.database
             && WebQueries.DownloadRefSnapshot(request.RefSnapshotID, targetPath, flag)
             )
           ||
             ( request.ReferenceSource == enumSnapshotRefSource.release
             && DownloadReleaseSnapshot(request, targetPath, flag)
             )
           )
        {
          RegisterRefSnapshotToRequest(request, targetPath);
          msg = "Download reference file succeeded. Hashcode: " + request.RefHashCode;

          // Archiving moves or deletes the downloaded file at targetPath, after the request has
          // already registered that path and hash.
          if (doArchive)
          {
            bool mustReuse = ArchiveRef(targetPath, request.RefHashCode);
            msg += Environment.NewLine + "Snapshot reference with hashcode " + request.RefHashCode + " is archived. (" + ((mustReuse) ? "new" : "existing") + ")";
          }
        }
        else
        {
          request.SetDownloadFailed();
          msg = "Could not download reference file for RefSnapshotID = " + request.RefSnapshotID;
        }
        request.Save();
        flag.MsgSender.SendLogRegel(updateKey, request.UpdateTaskType(), enumUpdateRoute.none, new string[] { msg });
      }
    }
    /// <summary>
    /// The release key must yield a package ID, language code and version; otherwise nothing is
    /// downloaded. The downloaded document is written to targetPath only if it is recognised as a
    /// snapshot, and the result reflects SaveAs.
    /// </summary>
    private bool DownloadReleaseSnapshot(XmlSnapshotCompareRequest request, string targetPath, FlagBase flag)
    {
      bool result = false;
      if (request != null)
      {
        string releaseKey = request.RefReleaseKey;
        string packageID = PackageInfo.GetPackageIDfromRleaseKey(releaseKey);
        string languageCode = PackageInfo.GetLanguageCodeFromReleaseKey(releaseKey);
        string version = PackageInfo.GetVersionFromReleaseKey(releaseKey);
        string servicetag = request.ServiceTag;

        if (!string.IsNullOrEmpty(packageID) && !string.IsNullOrEmpty(languageCode) && !string.IsNullOrEmpty(version))
        {
          XmlSnapshot snapshot = WebQueries.DownloadXml<XmlSnapshot>(packageID, languageCode, version, servicetag, enumXmlStorage.ReleaseSnapshot, flag);
          if (XmlSnapshot.IsSnapshot(snapshot))
          {
            result = snapshot.SaveAs(targetPath);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Runs once the reference is in place or not needed, and only while no snapshot has been
    /// recorded. A null snapshot leaves the request unchanged, so the next processing call tries
    /// again. On success the path and OrgHash are stored and saved.
    /// </summary>
    public bool CreateSnapshot(XmlSnapshotCompareRequest request, IPackageUpdateKey updateKey, List<ExcludeCheck> excludes, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue)
      {
        string path = AppPars.GetSnapshotPath(_statusManager.RootOnwijsDirectory, request.FilePath, request.RequestType);
        if ((request.IsRefFileDownloaded || !request.RefFileNeeded) && !request.IsSnapshotCreated)
        {
          XmlSnapshot snapshot = CreateSnapshot(path, updateKey, excludes, flag);
          if (snapshot != null)
          {
            string hash = snapshot.OrgHash;
            request.SetSnapshot(path, hash);
            request.Save();
            string msg = "Snapshot created with hashcode: " + hash;
            flag.MsgSender.SendLogRegel(updateKey, request.UpdateTaskType(), enumUpdateRoute.none, new string[] { msg });
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Handles every request type except BackBone and SmartCompare, once the snapshot exists and
    /// before the request is marked compared. Both trees are first moved to the node for the root
    /// directory.
    /// </summary>
    private bool CompareSnapshots(XmlSnapshotCompareRequest request, IPackageUpdateKey lastUpdate, string onwijsRootDirectory, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue && request.RequestType != enumSnapshotRequestType.BackBone && request.RequestType != enumSnapshotRequestType.SmartCompare)
      {
        if (request.IsSnapshotCreated && !request.IsCompared)
        {
          SendLogLine(request, "Start comparing snapshots.", flag);
          XElement stdNode = GetStartNode(request.SnapshotNode, onwijsRootDirectory);
          XElement refNode = GetStartNode(request.ReferenceNode, onwijsRootDirectory);
          result = CompareSnapshotNodes(stdNode, refNode, request, onwijsRootDirectory, flag);
        }
      }
      return result;
    }
    /// <summary>
    /// The normal pass walks the reference to find missing or changed local items. The reverse pass
    /// walks the local tree to find unexpected ones. Both passes share one unexpected-directory
    /// list. Optional packages that are not installed are excluded from both passes. The request is
    /// marked compared only when the flag still allows continuing, so an interrupted compare is not
    /// marked done.
    /// </summary>
    private bool CompareSnapshotNodes(XElement stdNode, XElement refNode, XmlSnapshotCompareRequest request, string onwijsRootDirectory, FlagBase flag)
    {
      bool result = false;
      if (stdNode != null && refNode != null && flag.CanContinue)
      {
        List<string> unexpectedDirs = new List<string>();
        List<string> excludedPackageIDs = GetExcludedPackages(request);
        if (excludedPackageIDs.Count() > 0)
        {
          string msg = "  Excluded packages (= optional and not installed): " + string.Join(", ", excludedPackageIDs);
          SendLogLine(request, msg, flag);
        }
        DoCompare(true, refNode, stdNode, onwijsRootDirectory, request, excludedPackageIDs, unexpectedDirs, flag);
        DoCompare(false, stdNode, refNode, onwijsRootDirectory, request, excludedPackageIDs, unexpectedDirs, flag);
        if (flag.CanContinue)
        {
          request.SetCompared();
          request.Save();
          result = true;
        }
      }
      return result;
    }
    /// <summary>
    /// Compares app by app. Each pair from CreateAppDifferences is recorded, compared, analysed
    /// into "&lt;AppDiffNum&gt;.txt" next to the request, and given its breach count, and then its
    /// results are moved under its own node. Unpaired apps have one node null, so
    /// CompareSnapshotNodes skips them. Each paired app's CompareSnapshotNodes call also sets and
    /// saves the compared state. If either side has no apps, nothing happens and the request stays
    /// uncompared.
    /// </summary>
    private bool SmartCompareSnapshots(XmlSnapshotCompareRequest request, IPackageUpdateKey lastUpdate, string onwijsRootDirectory, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue && request.RequestType == enumSnapshotRequestType.SmartCompare)
      {
        if (request.IsSnapshotCreated && !request.IsCompared)
        {
          SendLogLine(request, "Start smart compare snapshots.", flag);
          IEnumerable<XElement> stdLijst = XmlSnapshotCompareRequest.GetAllAppElements(request.SnapshotNode).ToList();
          IEnumerable<XElement> refLijst = XmlSnapshotCompareRequest.GetAllAppElements(request.ReferenceNode).ToList();
          if (stdLijst != null && refLijst != null && stdLijst.Count() > 0 && refLijst.Count() > 0)
          {
            List<SnapshotAppDiff> appDifLijst = CreateAppDifferences(stdLijst, refLijst);
            foreach (SnapshotAppDiff diff in appDifLijst)
            {
              XElement resultsNode = request.AddSmartCompareResult(diff);
              CompareSnapshotNodes(diff.StdAppNode, diff.RefAppNode, request, onwijsRootDirectory, flag);
              List<SnapshotDiff> lijstBreached = request.GetSnapshotDiffLijst(flag);
              string logFilePath = Path.Combine(Path.GetDirectoryName(request.FilePath), diff.AppDiffNum + ".txt");
              int breachCount = AppCompare.CreateAnalyseFile(diff.StdAppNode, diff.RefAppNode, lijstBreached, onwijsRootDirectory, logFilePath, flag);
              diff.BreachCount = breachCount;
              MoveCompareResultToApp(request, resultsNode);
            }
            if (flag.CanContinue)
            {
              request.SetCompared();
              request.Save();
              result = true;
            }
            // smartcompare.txt is written after the loop, whether or not the flag still allows
            // continuing.
            string localAppDiffFilePath = Path.Combine(Path.GetDirectoryName(request.FilePath), "smartcompare.txt");
            AppCompare.CreateSmartCompareFile(request, appDifLijst, onwijsRootDirectory, localAppDiffFilePath, flag);
          }
        }
      }
      return result;
    }
    
    /// <summary>
    /// Runs only for PatchFile requests. The empty exclude-list path leads GetExcludes to the
    /// default patch list when XmlExcludeList.Read gives null for it.
    /// </summary>
    private void CreatePatchFile(XmlSnapshotCompareRequest request, IPackageUpdateKey lastUpdate, string onwijsRootDirectory, FlagBase flag)
    {
      if (flag.CanContinue && request.RequestType == enumSnapshotRequestType.PatchFile)
      {
        string patchFilePath = AppPars.GetPatchFilePath(onwijsRootDirectory);
        string refPackageVersion = request.RefPackageVersion;
        DoCreatePatchFile(request, string.Empty, patchFilePath, request.PackageID, refPackageVersion, flag);
      }
    }
    /// <summary>
    /// BackBone requests skip the snapshot compare entirely. This step builds and saves the
    /// backbone file, logs its description between rule lines, and marks the request compared so
    /// EndProcessing can close it.
    /// </summary>
    private void CreateBackBoneFile(XmlSnapshotCompareRequest request, IPackageUpdateKey lastUpdate, string onwijsRootDirectory, FlagBase flag)
    {
      if (flag.CanContinue && request.RequestType == enumSnapshotRequestType.BackBone)
      {
        XmlBackBoneFile backbone = CreateBackBoneFile(request, true);
        SendLogLine(request, "---------------------------------------------------------------------", flag);
        string desc = XmlBackBoneFile.GetBackBoneDesc(backbone, "|  ");
        SendLogLine(request, desc, flag);
        SendLogLine(request, "---------------------------------------------------------------------", flag);
        request.SetCompared();
      }
    }
    /// <summary>
    /// For AppCompare requests, writes the analysis file using the local app path, the reference
    /// release key, both app root nodes and the compare results collected by CompareSnapshots.
    /// </summary>
    public void CreateCompareAnalyseFile(XmlSnapshotCompareRequest request, IPackageUpdateKey updateKey, string onwijsRootDirectory, FlagBase flag)
    {
      if (flag.CanContinue && request.RequestType == enumSnapshotRequestType.AppCompare)
      {
        string logFilePath = AppPars.IO.GetAppCompareAnalysisFilePath(request.FilePath);
        XElement stdApp = request.GetAppRootDirNode(true);
        XElement refApp = request.GetAppRootDirNode(false);
        string stdAppDir = updateKey.AppPath;
        string refReleaseKey = request.RefReleaseKey;
        List<SnapshotDiff> breachedLijst = request.GetSnapshotDiffLijst(flag);
        AppCompare.CreateAnalyseFile(stdAppDir, refReleaseKey, stdApp, refApp, breachedLijst, onwijsRootDirectory, logFilePath, flag);
      }
    }

    /// <summary>
    /// Closes a compared request once, or any aborted one, even after its log was closed. An
    /// aborted request reports error, otherwise it reports completed. The request is then archived,
    /// the method waits through Utils.Wacht, and the parent updater checks for alerts and logs to
    /// send.
    /// </summary>
    private bool EndProcessing(XmlSnapshotCompareRequest request, IPackageUpdateKey lastUpdate, bool doArchive, FlagBase flag)
    {
      bool result = false;
      if (flag.CanContinue)
      {
        if ((request.IsCompared && !request.IsLogClosed) || request.IsAborted)
        {
          enumUpdateTaskStatus status;
          if (request.IsAborted)
          {
            status = enumUpdateTaskStatus.error;
          }
          else
          {
            status = enumUpdateTaskStatus.completed;
          }
          _msgSender.SendPackageUpdateChange(lastUpdate, -1, request.UpdateTaskType(), enumUpdateRoute.none, status, flag.IsNetwerkError, null);
          request.SetLogClosed(true);
          Archive(request, doArchive);
          Utils.Wacht(10, flag);
          _parentUpdater.CheckForAlertAndLogsToSend(flag);
          result = true;
        }
      }
      return result;
    }


    /// <summary>
    /// When the snapshot's root node is named like the last segment of packageDir (ordinal
    /// comparison), comparing starts there. Otherwise it starts at the root's first subdirectory
    /// node, or null when there is none, and CompareSnapshotNodes then does nothing.
    /// </summary>
    private XElement GetStartNode(XElement curNode, string packageDir)
    {
      XElement result = curNode;
      if (curNode != null)
      {
        string rootDirName = Path.GetFileName(packageDir);
        string snapshotDirName = XmlSnapshotCompareRequest.GetDirName(curNode);
        if (!Equals(rootDirName, snapshotDirName))
        {
          result = XmlSnapshotCompareRequest.GetDirNodes(curNode).FirstOrDefault();
        }
      }
      return result;
    }

    /// <summary>
    /// A download is skipped only when a readable snapshot already at the reference path has an
    /// OrgHash equal to the requested RefSnapshotID. A null request, a missing file or an
    /// unreadable file all mean a download is needed.
    /// </summary>
    private bool RefFileNeedsDownloading(XmlSnapshotCompareRequest request, string rootOnwijsDir)
    {
      bool result = true;
      if (request != null)
      {
        string path = AppPars.GetRefSnapshotPath(request.RequestType, request.FilePath, rootOnwijsDir, string.Empty);
        if (File.Exists(path))
        {
          XmlSnapshot snapshot = XmlSnapshot.Read(path, null);
          if (snapshot != null)
          {
            if (snapshot.OrgHash == request.RefSnapshotID)
            {
              result = false;
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Records the file's content hash and snapshot version as the request's reference and saves
    /// the request immediately.
    /// </summary>
    private void RegisterRefSnapshotToRequest(XmlSnapshotCompareRequest request, string targetPath)
    {
      string hashCode = XmlRootContentToMD5(targetPath);
      string refVersion = XmlSnapshot.GetVersion(targetPath);
      request.SetReference(targetPath, hashCode, refVersion);
      request.Save();
    }

    /// <summary>
    /// Lists the request's optional packages that are not among the installed package IDs. A
    /// request without an optional-package list excludes nothing.
    /// </summary>
    private List<string> GetExcludedPackages(XmlSnapshotCompareRequest request)
    {
      List<string> lijst = new List<string>();
      if (request != null)
      {
        if (request.HasListOptionalPackages)
        {
          List<string> optionals = request.GetOptionalPackages();
          string[] listFound = _statusManager.PackageIDs;
          lijst.AddRange(optionals.Where(x => !Lib.LijstBevatString(listFound, x)));
        }
      }
      return lijst;
    }
  }
}
