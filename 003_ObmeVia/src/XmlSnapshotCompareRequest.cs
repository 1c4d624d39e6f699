/*
 * Stores one snapshot comparison request as an XML document whose root carries package, scheduling
 * and lifecycle attributes and holds four sections: Reference, Snapshot, CompareResults and
 * SmartCompareResults. Create builds the empty sections and saves the file. SetReference and
 * SetSnapshot then move parsed snapshot trees into their sections, and the Add…Result methods
 * append comparison entries. GetStatus works out the request's state from the dates, counters and
 * reference source kept in those attributes, and SetArchived later empties both trees. Static
 * helpers read and write the Directory and File nodes of snapshot trees and turn menu and app
 * directories into DataTableMenu and DataTableApp objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Globalization;

namespace ObmeVia
{
    public class XmlSnapshotCompareRequest : XmlFileBase
    {
        /// <summary>
        /// The root element and its snapshot section both use the name "Snapshot", so
        /// IsSnapshotNode returns true for either of them.
        /// </summary>
        private const string ndRoot = "Snapshot";  
        private const string attServiceTag = "ServiceTag";
        private const string attTaskID = "TaskID";
        private const string attPackageID = "PackageID";
        private const string attPackageVersion = "PackageVersion";
        private const string attPackagePath = "PackagePath";
        private const string attAppPath = "AppPath";
        private const string attRequestType = "RequestType";
        private const string attOnlineDirectory = "OnlineDirectory";
        private const string attMonVersion = "MonitorVersion";
        private const string attMenuVersion = "MenuVersion";
        private const string attBackupNum = "BackupNum";
        private const string attDateCreated = "DateCreated";
        private const string attDateProcessingStarted = "DateProcessingStarted";
        private const string attDateProcessingEnded = "DateProcessingEnded";
        private const string attInterval = "Interval";
        private const string attUnexpectedError = "UnexpectedError";
        private const string ndReference = "Reference";
        private const string attReferenceSource = "ReferenceSource";
        private const string attRefReleaseKey = "RefReleaseKey";
        private const string attRefAppKey = "RefAppKey";
        private const string attRefSnapshotID = "RefSnapshotID";
        private const string attRefPackageVersion = "RefPackageVersion";
        private const string attFailedDownloadCount = "FailedDownloadCount";
        private const string attDateReferenceAdded = "DateReferenceAdded";
        private const string attRefHashCode = "RefHashCode";
        /// <summary>
        /// The public names describe the Directory and File nodes inside a snapshot tree, so code
        /// that builds or reads such trees outside this class uses the same spelling.
        /// </summary>
        public const string ndSnapshot = "Snapshot"; 
        public const string attSnapshotHashCode = "SnapshotHashCode";
        public const string attDateSnapshotAdded = "DateSnapshotAdded";
        public const string ndFile = "File";
        public const string ndDir = "Directory";
        public const string attName = "Name";
        public const string attHash = "Hash";
        public const string attSize = "Size";
        public const string attFileSize = "FileSize";
        public const string attProtectionCode = "ProtectionCode";
        public const string attDirType = "DirType";
        public const string attAppListStatus = "AppListStatus";
        public const string attAppListName = "AppListName";
        public const string attAppListExe = "AppListExe";
        public const string attExeVersie = "ExeVersie";
        public const string attRegAppStatus = "RegAppStatus";
        public const string attRegAppCode = "RegAppCode";
        public const string attRegAppLanguage = "RegAppLanguage";
        public const string attRegAppVersion = "RegAppVersion";
        public const string attRegAppName = "RegAppName";
        public const string attRegAppSealCode = "RegAppSealCode";
        public const string attRegAppInvalidDesc = "RegInvalidDesc";
        public const string attIsIngepakt = "IsIngepakt";
        /// <summary>
        /// Names for the CompareResults section. Each CompareResult entry keeps both sizes and both
        /// hashes so that GetSnapshotDiffLijst can rebuild a SnapshotDiff from it.
        /// </summary>
        private const string ndCompareResults = "CompareResults";
        private const string attDateCompared = "DateCompared";
        private const string ndCompareResult = "CompareResult";
        private const string attPath = "Path";
        private const string attResultCode = "ResultCode";
        private const string attResult = "Result";
        private const string attDesc = "Description";
        private const string attRefSize = "RefSize";
        private const string attStdSize = "StdSize";
        private const string attStdFileSize = "StdFileSize";
        private const string attRefHash = "RefHash";
        private const string attStdHash = "StdHash";
        /// <summary>
        /// Names for the SmartCompareResults section, where each AppItem pairs a standard app with
        /// a reference app.
        /// </summary>
        private const string ndSmartCompareResults = "SmartCompareResults";
        private const string ndAppItem = "AppItem";
        private const string attAppItemMatchType = "MatchType";
        private const string attAppItemStdName = "StdName";
        private const string attAppItemRefName = "RefName";
        private const string attAppItemStdSeal = "StdSeal";
        private const string attAppItemRefSeal = "RefSeal";
        private const string attAppItemStdPath = "StdPath";
        private const string attAppItemRefPath = "RefPath";
        private const string attAppDiffIndex = "AppDiffIndex";
        private const string attAppDiffBreachCount = "BreachCount";
        /// <summary>
        /// The optional element holds one package child per optional package ID, and each ID is
        /// stored as the child's text rather than as an attribute.
        /// </summary>
        private const string ndOptional = "optional";
        private const string ndPackage = "package";

        /// <summary>
        /// Lists the relative paths in the reference tree. Like GetSnapshotPaths, it returns an
        /// empty list when the section is missing.
        /// </summary>
        public List<string> GetRefSnapshotPaths()
        {
            List<string> fileList = new List<string>();

            XElement refSnapshotNode = this.ReferenceNode;

            if (refSnapshotNode != null)
            {
                string curPath = string.Empty;
                // Only the first Directory under the section is walked. Its own name is left out,
                // so the paths start at its contents.
                DoGetSnapshotPaths(refSnapshotNode.Element(ndDir), curPath, fileList);
            }

            return fileList;
        }

        /// <summary>
        /// Lists the relative paths in the snapshot section. An empty list is returned when the
        /// section or its top directory is missing.
        /// </summary>
        public List<string> GetSnapshotPaths()
        {
            List<string> fileList = new List<string>();

            XElement snapshotNode = this.SnapshotNode;
            if (snapshotNode != null)
            {
                string curPath = string.Empty;
                DoGetSnapshotPaths(snapshotNode.Element(ndDir), curPath, fileList);
            }

            return fileList;
        }

        /// <summary>
        /// Appends paths depth-first, with a directory's files coming before its subdirectories.
        /// Each subdirectory path is added before its own contents. For example, a top directory
        /// holding File "a.exe" and Directory "bin" with File "b.dll" gives "a.exe", "bin",
        /// "bin\b.dll".
        /// </summary>
        private void DoGetSnapshotPaths(XElement curNode, string curPath, List<string> targetList)
        {
            if (curNode != null)
            {
                IEnumerable<XElement> fileNodes = curNode.Elements(ndFile);
                foreach (XElement fileNode in fileNodes)
                {
                    string fileName = GetStringAttribute(fileNode, attName, string.Empty);
                    // Nodes without a Name are skipped, which keeps empty entries out of the path
                    // list.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Path.Combine with an empty curPath returns fileName unchanged, so
                        // top-level entries carry no leading separator.
                        string path = System.IO.Path.Combine(curPath, fileName);
                        targetList.Add(path);
                    }
                }

                IEnumerable<XElement> dirNodes = curNode.Elements(ndDir);
                foreach (XElement dirNode in dirNodes)
                {
                    if (dirNode != null)
                    {
                        string dirName = GetStringAttribute(dirNode, attName, string.Empty);
                        // A directory with no Name is skipped together with its whole subtree,
                        // because the recursion only runs inside this branch.
                        if (!string.IsNullOrEmpty(dirName))
                        {
                            string path = System.IO.Path.Combine(curPath, dirName);
                            targetList.Add(path);
                            DoGetSnapshotPaths(dirNode, path, targetList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds item only when no existing entry matches it by IsGelijk. This keeps the list free
        /// of entries that IsGelijk treats as equal.
        /// </summary>
        private void AddIfNotExists(List<string> lijst, string item)
        {
            string fol = lijst.FirstOrDefault(x => x.IsGelijk(item));
            if (fol == null)
            {
                lijst.Add(item);
            }
        }

        /// <summary>
        /// Returns null and writes nothing when the SmartCompareResults section is missing.
        /// Otherwise it appends one AppItem and returns it.
        /// </summary>
        public XElement AddSmartCompareResult(SnapshotAppDiff appDiff)
        {
            XElement resultNode = null;
            XElement target = RootNode.Element(ndSmartCompareResults);
            if (target != null)
            {   
                resultNode = new XElement(ndAppItem); 
                // The enum and the numeric fields are written as their ToString text, so MatchType
                // holds the enum member name.
                resultNode.SetAttributeValue(attAppItemMatchType, appDiff.MatchType.ToString());
                resultNode.SetAttributeValue(attAppItemStdName, appDiff.StdName);
                resultNode.SetAttributeValue(attAppItemRefName, appDiff.RefName);
                resultNode.SetAttributeValue(attAppItemStdSeal, appDiff.StdSeal);
                resultNode.SetAttributeValue(attAppItemRefSeal, appDiff.RefSeal);
                resultNode.SetAttributeValue(attAppItemStdPath, appDiff.StdPath);
                resultNode.SetAttributeValue(attAppItemRefPath, appDiff.RefPath);
                resultNode.SetAttributeValue(attAppDiffIndex, appDiff.AppDiffIndex.ToString());
                resultNode.SetAttributeValue(attAppDiffBreachCount, appDiff.BreachCount.ToString());

                target.Add(resultNode);
            }

            return resultNode;
        }

        /// <summary>
        /// Returns a new detached "Snapshot" element that carries all of root's attributes and
        /// holds the first descendant Directory whose code, language and version match the parts of
        /// appKey. It returns null when root is null, appKey is empty or no directory matches.
        /// </summary>
        public static XElement GetAppNodeFromKey(XElement root, string appKey)
        {
            XElement appDir = null;
            if ((root != null) && (!string.IsNullOrEmpty(appKey)))
            {
                // The key is split back into its three parts by the Utils helpers. These are the
                // same parts that GetAppKey joins from a directory's attributes.
                string appCode = Utils.GetAppCodefromKey(appKey);
                string appCountryCode = Utils.GetAppCountryCodeFromKey(appKey);
                string appVersion = Utils.GetAppVersionFromAppKey(appKey);

                // The search covers all descendants, not only direct children, and takes the first
                // match in document order.
                XElement foundDir = root.Descendants(ndDir)
                    .FirstOrDefault(s =>
                           HasAttribValue(s, attRegAppCode, appCode)
                        && HasAttribValue(s, attRegAppLanguage, appCountryCode)
                        && HasAttribValue(s, attRegAppVersion, appVersion));

                if (foundDir != null)
                {
                    appDir = new XElement(ndSnapshot);
                    foreach (XAttribute attrib in root.Attributes())
                    {
                        appDir.SetAttributeValue(attrib.Name.LocalName, attrib.Value);
                    }
                    // foundDir still has a parent in root, and LINQ to XML adds a clone of an
                    // element that already has a parent. The source tree therefore keeps its own
                    // copy.
                    appDir.Add(foundDir);
                }
            }
            return appDir;
        }

        /// <summary>
        /// Reads the MonitorVersion attribute of the given node. It is the same attribute that
        /// Create writes on the request root.
        /// </summary>
        public static string GetMonitorVersie(XElement snapshotNode)
        {
            return XmlFileBase.GetStringAttribute(snapshotNode, attMonVersion, string.Empty);
        }

        /// <summary>
        /// Builds the app key from the node's code, language and version attributes. Each missing
        /// attribute becomes an empty string before Utils.GetAppKey joins the parts.
        /// </summary>
        public static string GetAppKey(XElement appNode)
        {
            string appCode = GetStringAttribute(appNode, attRegAppCode, string.Empty);
            string appLanguage = GetStringAttribute(appNode, attRegAppLanguage, string.Empty);
            string appVersion = GetStringAttribute(appNode, attRegAppVersion, string.Empty);
            return Utils.GetAppKey(appCode, appLanguage, appVersion);
        }

        public static string GetAppCode(XElement appNode)
        {
            string appCode = GetStringAttribute(appNode, attRegAppCode, string.Empty);
            return appCode;
        }

        /// <summary>
        /// Returns every Directory node at or below root whose DirType is app. The result is null
        /// rather than empty when root is null, so callers must check it before enumerating.
        /// </summary>
        public static IEnumerable<XElement> GetAllAppElements(XElement root)
        {
            IEnumerable<XElement> allDirElements = null;
            if (root != null)
            {
                // DescendantsAndSelf includes root itself when root is a Directory, so a tree
                // whose top node is an app is also found.
                allDirElements = root.DescendantsAndSelf(ndDir)
                                  .Where(x => IsAppDirectoryNode(x));
            }
            return allDirElements;
        }

        /// <summary>
        /// Returns only the direct Directory children, or null when parent is null. GetAllDirNodes
        /// returns the whole subtree instead.
        /// </summary>
        public static IEnumerable<XElement> GetDirNodes(XElement parent)
        {
            IEnumerable<XElement> dirNodes = null;
            if (parent != null)
            {
                dirNodes = parent.Elements(ndDir);
            }
            return dirNodes;
        }

        public static IEnumerable<XElement> GetAllDirNodes(XElement root)
        {
            IEnumerable<XElement> dirNodes = null;
            if (root != null)
            {
                dirNodes = root.DescendantsAndSelf(ndDir);
            }
            return dirNodes;
        }

        /// <summary>
        /// Finds the first direct subdirectory whose Name matches subDirName by IsGelijk, or
        /// returns null when parent is null or nothing matches.
        /// </summary>
        public static XElement GetDirNode(XElement parent, string subDirName)
        {
            XElement dirNode = null;
            if (parent != null)
            {
                dirNode = parent.Elements(ndDir)
                               .FirstOrDefault(x => subDirName.IsGelijk(GetStringAttribute(x, attName, string.Empty)));

            }
            return dirNode;
        }

        /// <summary>
        /// Finds the first direct File child whose Name matches fileName by IsGelijk.
        /// GetAppExeVersion uses this to locate the main exe inside an app directory.
        /// </summary>
        public static XElement GetFileNode(XElement dirNode, string fileName)
        {
            XElement fileNode = null;
            if (dirNode != null)
            {
                fileNode = dirNode.Elements(ndFile)
                                  .FirstOrDefault(x => HasAttribValue(x, attName, fileName));
            }
            return fileNode;
        }

        /// <summary>
        /// Descendants leaves root itself out, so every File node at any depth below root is
        /// returned. The result is null when root is null.
        /// </summary>
        public static IEnumerable<XElement> GetAllFileNodes(XElement root)
        {
            IEnumerable<XElement> fileNodes = null;
            if (root != null)
            {
                fileNodes = root.Descendants(ndFile);
            }
            return fileNodes;
        }

        /// <summary>
        /// Same walk as the other overload, limited to files whose Name matches fileName. This
        /// allows several hits in different directories.
        /// </summary>
        public static IEnumerable<XElement> GetAllFileNodes(XElement root, string fileName)
        {
            IEnumerable<XElement> fileNodes = null;
            if (root != null)
            {
                fileNodes = root.Descendants(ndFile)
                                .Where(x => HasAttribValue(x, attName, fileName));
            }
            return fileNodes;
        }

        public static IEnumerable<XElement> GetFileNodes(XElement parent)
        {
            IEnumerable<XElement> fileNodes = null;
            if (parent != null)
            {
                fileNodes = parent.Elements(ndFile);
            }
            return fileNodes;
        }

        public static string GetFileName(XElement fileNode)
        {
            return GetName(fileNode);
        }

        public static string GetDirName(XElement dirNode)
        {
            return GetName(dirNode);
        }

        public static bool IsSnapshotNode(XElement node)
        {
            bool isSnapshot = false;
            if (node != null)
            {
                isSnapshot = node.Name.LocalName == ndSnapshot;
            }
            return isSnapshot;
        }

        private static string GetName(XElement node)
        {
            return GetStringAttribute(node, attName, string.Empty);
        }

        public static string GetFileHash(XElement fileNode)
        {
            return GetStringAttribute(fileNode, attHash, string.Empty);
        }

        public static string GetExeVersion(XElement fileNode)
        {
            return GetStringAttribute(fileNode, attExeVersie, string.Empty);
        }

        /// <summary>
        /// Returns the Size attribute, or -1 when it is missing. -1 is also the value that
        /// AddComparisionResult treats as unknown and leaves out.
        /// </summary>
        public static long GetCompareSize(XElement fileNode)
        {
            return GetLongAttribute(fileNode, attSize, -1L);
        }

        /// <summary>
        /// FileSize is only written when it differs from Size, so its absence means the two are
        /// equal. For example, Size "100" with no FileSize gives 100, and a node with neither
        /// attribute gives -1.
        /// </summary>
        public static long GetFileSize(XElement fileNode)
        {
            long compareSize = GetCompareSize(fileNode);
            return GetLongAttribute(fileNode, attFileSize, compareSize);
        }

        public static string GetExeVersie(XElement fileNode)
        {
            return XmlSnapshotCompareRequest.GetStringAttribute(fileNode, XmlSnapshotCompareRequest.attExeVersie, string.Empty);
        }
        /// <summary>
        /// Returns null when the node or its IsIngepakt attribute is missing. This keeps "not
        /// recorded" apart from an explicit false.
        /// </summary>
        public static bool? GetIsIngepaktFlag(XElement appNode)
        {
            bool? result = null;
            if ((appNode != null) && HasAttribute(appNode, attIsIngepakt))
            {
                result = GetBoolAttribute(appNode, attIsIngepakt, false);
            }
            return result;
        }

        public static void SetIsIngepakt(XElement appNode, bool value)
        {
            if (appNode != null)
            {
                // bool.ToString writes "True" or "False".
                appNode.SetAttributeValue(attIsIngepakt, value.ToString());
            }
        }

        public static string GetPackageID(XElement menuNode)
        {
            string rootPackageID = GetStringAttribute(menuNode, attPackageID, string.Empty);
            return rootPackageID;
        }
        public static string GetPackageVersion(XElement menuNode)
        {
            string packageVersion = GetStringAttribute(menuNode, attPackageVersion, string.Empty);
            return packageVersion;
        }

        /// <summary>
        /// Parses ProtectionCode with none as the fallback passed to Lib.StringToEnum. AddFile
        /// omits the attribute when the code is none, so the two sides match.
        /// </summary>
        public static enumSnapshotProtectionCode GetProtectionCode(XElement fileNode)
        {
            string resultCodeText = GetStringAttribute(fileNode, attProtectionCode, string.Empty);
            return Lib.StringToEnum<enumSnapshotProtectionCode>(resultCodeText, enumSnapshotProtectionCode.none);
        }

        /// <summary>
        /// Directories without a DirType count as standard, which is the same default that
        /// WriteItemToMenu, IsAppDirectoryNode and IsMenuDirectoryNode use.
        /// </summary>
        public static enumDirType GetDirType(XElement dirNode)
        {
            string resultCodeText = GetStringAttribute(dirNode, attDirType, string.Empty);
            return Lib.StringToEnum<enumDirType>(resultCodeText, enumDirType.standard);
        }

        public static string GetAppListExe(XElement dirNode)
        {
            return GetStringAttribute(dirNode, attAppListExe, string.Empty);
        }

        public static string GetAppListName(XElement dirNode)
        {
            return GetStringAttribute(dirNode, attAppListName, string.Empty);
        }
        /// <summary>
        /// Returns false when the node is null or lacks the attribute. Otherwise the attribute
        /// value is compared with attribValue by IsGelijk.
        /// </summary>
        private static bool HasAttribValue(XElement node, string attribName, string attribValue)
        {
            bool retVal = false;
            if (node != null)
            {
                retVal = (node.Attribute(attribName) != null)
                      && (node.Attribute(attribName).Value.IsGelijk(attribValue));
            }
            return retVal;
        }

        private static bool HasAttribute(XElement node, string attribName)
        {
            bool retVal = false;
            if (node != null)
            {
                retVal = (node.Attribute(attribName) != null);
            }
            return retVal;
        }


        /// <summary>
        /// Returns null when the file does not exist, or when reading or parsing throws. The
        /// exception is caught and dropped, so the caller only sees the null.
        /// </summary>
        private XElement ReadRootNode(string path)
        {
            XElement rootNode = null;
            if (File.Exists(path))
            {
                try
                {
                    string txt = File.ReadAllText(path);
                    rootNode = XElement.Parse(txt);
                }
                catch
                {
                    rootNode = null;
                }
            }
            return rootNode;
        }

        /// <summary>
        /// Builds the menu tree from the first Directory of the snapshot section. It returns null
        /// when the section or that directory is missing.
        /// </summary>
        public DataTableMenu CreateTableMenu()
        {
            DataTableMenu menu = null;
            XElement snapshotNode = SnapshotNode;
            if (snapshotNode != null)
            {
                XElement rootNodePackage = snapshotNode.Element(ndDir);
                menu = CreateTableMenu(rootNodePackage);
            }
            return menu;
        }

        /// <summary>
        /// Picks the snapshot section when isStd is true and the reference section otherwise, then
        /// converts only that section's first Directory. The result is an app only when that
        /// directory itself has DirType app. In every other case the placeholder menu gets no app
        /// and FirstOrDefault returns null.
        /// </summary>
        public DataTableApp CreateTableApp(bool isStd)
        {
            DataTableApp tableApp = null;
            XElement snapshotNode = (isStd) ? SnapshotNode : ReferenceNode;
            if (snapshotNode != null)
            {
                XElement rootNodePackage = snapshotNode.Element(ndDir);
                if (rootNodePackage != null)
                {
                    DataTableMenu menu = DataTableMenu.Create("", "", "", "");
                    WriteItemToMenu(rootNodePackage, menu);
                    tableApp = menu.AppItems.FirstOrDefault();
                }
            }
            return tableApp;
        }

        /// <summary>
        /// Returns the first Directory of the chosen section only when it is marked as an app
        /// directory, and null in every other case.
        /// </summary>
        public XElement GetAppRootDirNode(bool isStd)
        {
            XElement rootDirNodeApp = null;
            XElement snapshotNode = (isStd) ? SnapshotNode : ReferenceNode;
            if (snapshotNode != null)
            {
                XElement rootNodePackage = snapshotNode.Element(ndDir);
                if (rootNodePackage != null)
                {
                    if (IsAppDirectoryNode(rootNodePackage))
                    {
                        rootDirNodeApp = rootNodePackage;
                    }
                }
            }
            return rootDirNodeApp;
        }

        /// <summary>
        /// Same as CreateTableMenu(XElement) for a separate XmlSnapshot document, using the first
        /// Directory under its root.
        /// </summary>
        public static DataTableMenu CreateTableMenu(XmlSnapshot snapshot)
        {
            DataTableMenu tablePackageMenu = null;
            if ((snapshot != null) && (snapshot.Root != null))
            {
                XElement rootNodePackage = snapshot.Root.Element(ndDir);
                tablePackageMenu = CreateTableMenu(rootNodePackage);
            }
            return tablePackageMenu;
        }

        /// <summary>
        /// The root directory goes through WriteItemToMenu with no parent menu, so the returned
        /// object is the root menu only when rootNode has DirType menu. The subdirectories are then
        /// walked by XmlToTableMenu.
        /// </summary>
        public static DataTableMenu CreateTableMenu(XElement rootNode)
        {
            DataTableMenu tablePackageMenu = null;
            if (rootNode != null)
            {
                tablePackageMenu = WriteItemToMenu(rootNode, null);
                XmlToTableMenu(rootNode, tablePackageMenu);
            }
            return tablePackageMenu;
        }

        /// <summary>
        /// Walks the directories recursively. A menu directory becomes the current menu for its
        /// subtree. App and standard directories return null, so their subtrees keep the enclosing
        /// menu, and an app found below another app joins the same menu.
        /// </summary>
        private static void XmlToTableMenu(XElement parentNode, DataTableMenu curMenu)
        {
            if (parentNode != null)
            {
                IEnumerable<XElement> dirNodes = parentNode.Elements(ndDir);
                foreach (XElement dirNode in dirNodes)
                {
                    DataTableMenu thisMenu = WriteItemToMenu(dirNode, curMenu);
                    DataTableMenu nextMenu = (thisMenu != null) ? thisMenu : curMenu;

                    XmlToTableMenu(dirNode, nextMenu);
                }
            }
        }

        /// <summary>
        /// Handles one directory only, without its children. A menu directory creates a new menu,
        /// which is the root menu when targetMenu is null and a submenu otherwise, and that menu is
        /// returned. An app directory is added to targetMenu and null is returned. Standard
        /// directories and directories without a Name return null and change nothing.
        /// </summary>
        public static DataTableMenu WriteItemToMenu(XElement dirNode, DataTableMenu targetMenu)
        {
            DataTableMenu retVal = null;

            enumDirType dirType = XmlSnapshotCompareRequest.GetEnumAttribute<enumDirType>(dirNode, attDirType, enumDirType.standard);
            if (dirType != enumDirType.standard)
            {
                string dirNameFromXml = GetStringAttribute(dirNode, attName, string.Empty);
                if (!string.IsNullOrEmpty(dirNameFromXml))
                {
                    if (dirType == enumDirType.menu)
                    {
                        // PackageID holds the package name and country code together, and the
                        // Utils helpers split it into those two parts.
                        string packageIDFromXml = GetStringAttribute(dirNode, attPackageID, string.Empty);
                        string packageName = Utils.GetPackageID(packageIDFromXml);
                        string packageCountrycode = Utils.GetPackageCountryID(packageIDFromXml);
                        string packageVersionFromXml = GetStringAttribute(dirNode, attPackageVersion, string.Empty);

                        if (targetMenu == null)
                        {
                            retVal = DataTableMenu.Create(packageName, dirNameFromXml, packageCountrycode, packageVersionFromXml);
                        }
                        else
                        {
                            retVal = targetMenu.AddMenu(packageName, dirNameFromXml, packageCountrycode, packageVersionFromXml);
                        }
                    }
                    else if (dirType == enumDirType.app)
                    {
                        // The status may already be turned into SealBroken here, so the
                        // GetInvalidDesc call below sees the derived status rather than the stored
                        // one.
                        enumRegFileStatus regStatus = GetRegFileStatus(dirNode);
                        string appcodeFromXml = GetStringAttribute(dirNode, attRegAppCode, string.Empty);
                        string countryCodeFromXml = GetStringAttribute(dirNode, attRegAppLanguage, string.Empty);
                        string appVersionFromXml = GetStringAttribute(dirNode, attRegAppVersion, string.Empty);
                        string appName = GetAppName(dirNode);
                        string appDir = dirNameFromXml;
                        string exeFileName = GetAppExeName(dirNode);
                        string exeVersion = GetAppExeVersion(dirNode, exeFileName);
                        string regSealCodeOriginal = GetStringAttribute(dirNode, attRegAppSealCode, string.Empty);
                        string regInvalidReason = GetInvalidDesc(dirNode, regStatus, regSealCodeOriginal); 

                        // The seal is computed again from the directory as it is now. It travels
                        // alongside the stored seal, so both values reach the menu entry.
                        string regSealCodeInUpdatePackage = SealCalculator.CalcSeal(dirNode);

                        // targetMenu is null when no menu directory lies above this app directory
                        // in CreateTableMenu; the app is then skipped. CreateTableApp passes a
                        // placeholder menu for this reason.
                        if (targetMenu != null)
                        {
                            targetMenu.AddApp(regStatus, appcodeFromXml, countryCodeFromXml, appVersionFromXml, appName, appDir, exeFileName, exeVersion, regSealCodeOriginal, regInvalidReason, regSealCodeInUpdatePackage);
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the stored RegAppStatus, or None when it is missing. Only UpToDate is checked
        /// further: it becomes SealBroken when the stored seal differs from the one computed from
        /// the node. For example, a stored seal that is empty while the computed one is not also
        /// gives SealBroken.
        /// </summary>
        private static enumRegFileStatus GetRegFileStatus(XElement dirNode)
        {
            enumRegFileStatus retVal = GetEnumAttribute<enumRegFileStatus>(dirNode, attRegAppStatus, enumRegFileStatus.None);

            if (retVal == enumRegFileStatus.UpToDate)
            {
                // maak Xml naar string en doe vergelijking van eventuele zeal.
                string regSealCodeOriginal = GetStringAttribute(dirNode, attRegAppSealCode, string.Empty);
                string regSealCodeInSnapshot = SealCalculator.CalcSeal(dirNode);
                if (regSealCodeOriginal != regSealCodeInSnapshot)
                {
                    retVal = enumRegFileStatus.SealBroken;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Corrupt and Changed return the stored RegInvalidDesc. SealBroken returns a fixed text,
        /// but only when a stored seal exists. Every other status, including SealBroken without a
        /// stored seal, returns an empty string.
        /// </summary>
        private static string GetInvalidDesc(XElement dirNode, enumRegFileStatus regFileStatus, string regFileSeal)
        {
            string retVal = string.Empty;
            if (regFileStatus == enumRegFileStatus.Corrupt)
            {
                retVal = GetStringAttribute(dirNode, attRegAppInvalidDesc, string.Empty);
            }
            else if (regFileStatus == enumRegFileStatus.Changed)
            {
                retVal = GetStringAttribute(dirNode, attRegAppInvalidDesc, string.Empty);
            }
            else if ((regFileStatus == enumRegFileStatus.SealBroken) && !string.IsNullOrEmpty(regFileSeal))
            {
                retVal = "Seal broken.";
            }
            return retVal;
        }

        /// <summary>
        /// False for null and for directories without a DirType, because a missing DirType counts
        /// as standard.
        /// </summary>
        public static bool IsAppDirectoryNode(XElement dirNode)
        {
            bool retVal = false;
            if (dirNode != null)
            {
                retVal = (GetEnumAttribute<enumDirType>(dirNode, attDirType, enumDirType.standard) == enumDirType.app);
            }
            return retVal;
        }

        public static bool IsMenuDirectoryNode(XElement dirNode)
        {
            bool retVal = false;
            if (dirNode != null)
            {
                retVal = GetEnumAttribute<enumDirType>(dirNode, attDirType, enumDirType.standard) == enumDirType.menu;
            }
            return retVal;
        }

        /// <summary>
        /// Chooses the display name in priority order: RegAppName, then AppListName, then the
        /// directory Name. For example, Name "dir1" with AppListName "Editor" and no RegAppName
        /// gives "Editor".
        /// </summary>
        public static string GetAppName(XElement dirNode)
        {
            string dirNameFromXml = GetStringAttribute(dirNode, attName, string.Empty);
            string appListAppName = GetStringAttribute(dirNode, attAppListName, dirNameFromXml);
            string regAppName = GetStringAttribute(dirNode, attRegAppName, string.Empty);

            appListAppName = string.IsNullOrEmpty(regAppName) ? appListAppName : regAppName;
            return appListAppName;
        }

        /// <summary>
        /// Uses AppListExe when it is present. Otherwise it looks at the exe files among the
        /// directory's direct File children: none gives an empty string, one gives that name, and
        /// several give the names joined by "|", such as "a.exe|b.exe".
        /// </summary>
        private static string GetAppExeName(XElement dirNode)
        {
            string mainExeFileName = GetStringAttribute(dirNode, attAppListExe, string.Empty);
            if (string.IsNullOrEmpty(mainExeFileName))
            {
                List<string> exeFileNames = GetExeFileNames(dirNode);
                if (exeFileNames.Count == 0)
                {
                }
                else if (exeFileNames.Count == 1)
                {
                    mainExeFileName = exeFileNames[0];
                }
                else
                {
                    mainExeFileName = string.Join("|", exeFileNames);
                }
            }
            return mainExeFileName;
        }

        /// <summary>
        /// A name joined with "|" names several exes, so the version stays empty. For a single
        /// name, the ExeVersie of the matching File node in the same directory is read, and an
        /// empty result means the file or its version is missing.
        /// </summary>
        private static string GetAppExeVersion(XElement dirNode, string fileName)
        {
            string exeVErsion = "";
            if (fileName.Contains('|'))
            {
                
            }
            else
            {
                XElement exeNode = GetFileNode(dirNode, fileName);
                exeVErsion = GetStringAttribute(exeNode, attExeVersie, string.Empty);
            }
            return exeVErsion;
        }

        /// <summary>
        /// Only direct File children are checked. Names that Lib.IO.IsExe accepts are kept in
        /// document order, and a null directory gives an empty list.
        /// </summary>
        private static List<string> GetExeFileNames(XElement dirNode)
        {
            List<string> exeFileNames = new List<string>();
            if (dirNode != null)
            {
                IEnumerable<string> fileNames = dirNode.Elements(ndFile)
                                              .Select(f => GetStringAttribute(f, attName, string.Empty))
                                              .Where(x => Lib.IO.IsExe(x));
                exeFileNames.AddRange(fileNames);
            }
            return exeFileNames;
        }

        /// <summary>
        /// True when the optional element exists, even if it holds no packages. An empty list
        /// therefore still counts as present.
        /// </summary>
        public bool HasListOptionalPackages
        {
            get { return GetChild(ndOptional) != null; }
        }

        /// <summary>
        /// Collects the text of each package child of the optional element and skips empty values.
        /// Duplicates are kept, and a missing element gives an empty list.
        /// </summary>
        public List<string> GetOptionalPackages()
        {
            List<string> packageIDs = new List<string>();
            XElement optionalNode = GetChild(ndOptional);
            if (optionalNode != null)
            {
                IEnumerable<XElement> packageNodes = optionalNode.Elements(ndPackage);
                foreach (XElement packNode in packageNodes)
                {
                    string pakID = packNode.Value;
                    if (!string.IsNullOrEmpty(pakID))
                    {
                        packageIDs.Add(pakID);
                    }
                }
            }
            return packageIDs;
        }

        public string GetOptionalPackagesDesc()
        {
            string optionalPackagesDesc = "<none>";
            List<string> optionalPackageIDs = GetOptionalPackages();
            if (optionalPackageIDs.Count() > 0)
            {
                optionalPackagesDesc = string.Join(", ", optionalPackageIDs);
            }

            return optionalPackagesDesc;
        }

        /// <summary>
        /// Replaces the whole optional list. Existing children are removed first, so the call
        /// overwrites the list rather than adding to it. Nothing happens without a root node, and
        /// Save runs only when save is true.
        /// </summary>
        public void SetOptionalPackages(IEnumerable<string> packageIDs, bool save)
        {
            if (RootNode != null)
            {
                XElement optionalNode = GetOrCreateChild(ndOptional);
                if (optionalNode != null)
                {
                    // Elements().Remove() removes every child element, including any that are not
                    // package nodes.
                    optionalNode.Elements().Remove();
                    foreach (string packageID in packageIDs)
                    {
                        XElement pakNode = new XElement(ndPackage);
                        pakNode.Value = packageID;
                        optionalNode.Add(pakNode);
                    }
                }

                if (save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Paths are stored relative to PackagePath with the leading separator removed. For
        /// example, PackagePath "C:\pkg" and path "C:\pkg\bin\a.dll" give "bin\a.dll". Sizes of -1
        /// mean unknown and are left out. Nothing is added, and null is returned, when the
        /// CompareResults node is missing.
        /// </summary>
        public XElement AddComparisionResult(enumSnapShotCompareResult resultCode, string path, long refSize, long stdSize,  long stdFileSize, string refHash, string stdHash)
        {
            XElement resultNode = null;
            XElement target = RootNode.Element(ndCompareResults);
            if (target != null)
            {
                // The description comes from the resource text for the result code at the time of
                // writing and is stored in the entry next to the code.
                string resultDesc = AppPars.Txt.GetSnapshotCompareDesc(resultCode); 

                string path2 = Lib.StripBegin(path, PackagePath);
                path2 = Lib.StripBegin(path2, System.IO.Path.DirectorySeparatorChar.ToString());
                resultNode = new XElement(ndCompareResult);
                // The code is stored both as its number and as its name. GetSnapshotDiffLijst
                // reads the name back from Result.
                resultNode.SetAttributeValue(attResultCode, ((int)resultCode).ToString());
                resultNode.SetAttributeValue(attResult, resultCode.ToString());
                resultNode.SetAttributeValue(attDesc, resultDesc);
                resultNode.SetAttributeValue(attPath, path2);
                if (refSize > -1)
                {
                    resultNode.SetAttributeValue(attRefSize, refSize.ToString());
                }
                if (stdSize > -1)
                {
                    resultNode.SetAttributeValue(attStdSize, stdSize.ToString());
                }
                if (stdFileSize > -1)
                {
                    resultNode.SetAttributeValue(attStdFileSize, stdFileSize.ToString());
                }
                // Both hashes are written unchanged. An empty hash still produces the attribute.
                resultNode.SetAttributeValue(attRefHash, refHash);
                resultNode.SetAttributeValue(attStdHash, stdHash);

                target.Add(resultNode);
            }

            return resultNode;
        }

        /// <summary>
        /// Rebuilds SnapshotDiff objects from the CompareResult entries. flag.CanContinue is
        /// checked once before the loop, and a false flag gives an empty list. Entries whose Result
        /// cannot be read as a value other than None, or whose Path is empty, are skipped.
        /// </summary>
        public List<SnapshotDiff> GetSnapshotDiffLijst(FlagBase flag)
        {
            List<SnapshotDiff> resultLijst = new List<SnapshotDiff>();
            if (flag.CanContinue)
            {

                List<XElement> resultNodes = GetChildNodes(ndCompareResults, ndCompareResult);
                foreach (XElement resultNode in resultNodes)
                {
                    string path = GetStringAttribute(resultNode, attPath, string.Empty);
                    enumSnapShotCompareResult resultCode = GetEnumAttribute<enumSnapShotCompareResult>(resultNode, attResult, enumSnapShotCompareResult.None);
                    // Missing sizes read back as -1. This matches AddComparisionResult, which
                    // omits sizes of -1.
                    long refSize = GetLongAttribute(resultNode, attRefSize, -1);
                    long stdSize = GetLongAttribute(resultNode, attStdSize, -1);
                    long stdFileSize = GetLongAttribute(resultNode, attStdFileSize, -1);
                    string refHash = GetStringAttribute(resultNode, attRefHash, string.Empty);
                    string stdHash = GetStringAttribute(resultNode, attStdHash, string.Empty);
                    if ((resultCode != enumSnapShotCompareResult.None) && (!string.IsNullOrEmpty(path)))
                    {
                        SnapshotDiff diff = new SnapshotDiff(resultCode, path, refSize, stdSize, stdFileSize, refHash, stdHash);
                        resultLijst.Add(diff);
                    }
                }
            }
            return resultLijst;
        }

        #region creator

        /// <summary>
        /// Only wraps an existing document. New request files get their sections from Create, and
        /// existing files come through Read.
        /// </summary>
        public XmlSnapshotCompareRequest(string filePath, XDocument doc) : base(filePath, doc)
        {
        }

        /// <summary>
        /// The section getters read direct children of the root and return null when the section is
        /// missing. Properties stored on a missing section then have no node to work on.
        /// </summary>
        public XElement SnapshotNode
        {
            get { return RootNode.Element(ndSnapshot); }
        }

        public XElement ReferenceNode
        {
            get { return RootNode.Element(ndReference); }
        }

        public XElement ResultsNode
        {
            get { return RootNode.Element(ndCompareResults); }
        }

        public XElement SmartCompareResultsNode
        {
            get { return RootNode.Element(ndSmartCompareResults); }
        }
        /// <summary>
        /// Returns false for a null key. Otherwise the stored PackageID must match key.PackageID
        /// and the stored PackageVersion must match key.UpdateVersion, both by IsGelijk.
        /// </summary>
        public bool MatchesKey(IPackageUpdateKey key)
        {
            bool matches = false;
            if (key != null)
            {
                matches = this.PackageID.IsGelijk(key.PackageID)
                        && this.PackageVersion.IsGelijk(key.UpdateVersion);
            }
            return matches;
        }

        /// <summary>
        /// Loads the reference snapshot file and, when RefAppKey is set, narrows it to the matching
        /// app directory with GetAppNodeFromKey. The reference section's children are then replaced
        /// and its attributes merged. When the file cannot be read, refNode is null: the section
        /// ends up without children, but the version and date are still written.
        /// </summary>
        public void SetReference(string refFilePath, string hashCode, string refPackageVersion)
        {
            XElement refNode = ReadRootNode(refFilePath);
            if (!string.IsNullOrEmpty(this.RefAppKey))
            {
                refNode = GetAppNodeFromKey(refNode, this.RefAppKey);
            }
            // The old children are removed before the move, so the section never holds two trees
            // at once. The section's own attributes, such as RefAppKey, are kept unless the source
            // has an attribute of the same name.
            ReferenceNode.Elements().Remove();
            MoveChildNodesToTarget(refNode, ReferenceNode);
            if (!string.IsNullOrEmpty(hashCode))
            {
                RefHashCode = hashCode;
            }
            RefPackageVersion = refPackageVersion;
            DateReferenceAdded = Lib.GetDateTimeString();
        }

        public void SetDownloadFailed()
        {
            // Each failed download adds one to the counter, and IsAborted compares that counter
            // with AppPars.MaxDownloadRefSnapshotCount.
            FailedDownloadCount += 1;
        }

        public bool IsSnapshotCreated
        {
            get { return !string.IsNullOrEmpty(DateSnapshotAdded); }
        }

        /// <summary>
        /// Works like SetReference for the snapshot section, but without narrowing to an app.
        /// DateSnapshotAdded is written even when the file could not be read.
        /// </summary>
        public void SetSnapshot(string filePad , string hashCode)
        {
            XElement snapshotNode = ReadRootNode(filePad);
            SnapshotNode.Elements().Remove();
            MoveChildNodesToTarget(snapshotNode, SnapshotNode);
            if (!string.IsNullOrEmpty(hashCode))
            {
                SnapshotHashCode = hashCode;
            }
            DateSnapshotAdded = Lib.GetDateTimeString();
        }

        /// <summary>
        /// Moves parent's child elements into target and copies parent's attributes onto target.
        /// Same-named attributes are overwritten and others are kept. Nothing happens when either
        /// element is null.
        /// </summary>
        private void MoveChildNodesToTarget(XElement parent, XElement target)
        {
            if ((parent != null) && (target != null))
            {
                // The children are copied into an array first, so the loop does not walk a
                // collection that node.Remove changes underneath it.
                XElement[] nodes = parent.Elements().ToArray();
                foreach (XElement node in nodes)
                {
                    node.Remove();
                    target.Add(node);
                }
                foreach (XAttribute attribute in parent.Attributes())
                {
                    target.SetAttributeValue(attribute.Name.LocalName, attribute.Value);
                }
            }
        }

        public bool IsRefFileDownloaded
        {
            get { return !string.IsNullOrEmpty(DateReferenceAdded); }
        }

        /// <summary>
        /// Every request type except BackBone needs a reference file.
        /// </summary>
        public bool RefFileNeeded
        {
            get { return RequestType != enumSnapshotRequestType.BackBone; }
        }

        public void SetCompared()
        {
            DateCompared =  Lib.GetDateTimeString();
        }

        /// <summary>
        /// Stores the backup number when one is given, then empties both trees. The sections and
        /// their attributes stay, so IsSnapshotCreated and IsRefFileDownloaded keep returning true
        /// after archiving.
        /// </summary>
        public void SetArchived(string backupNum)
        {
            if (!string.IsNullOrEmpty(backupNum))
            {
                BackupNum = backupNum;
            }

            // deze nodes zijn niet meer nodig
            ReferenceNode.Elements().Remove();
            SnapshotNode.Elements().Remove();
        }

        public bool IsCompared
        {
            get { return !string.IsNullOrEmpty(DateCompared); }
        }

        /// <summary>
        /// True after an unexpected error, or once FailedDownloadCount reaches the maximum set in
        /// AppPars.
        /// </summary>
        public bool IsAborted
        {
            get { 
                return HasUnexpectedError || (this.FailedDownloadCount >= AppPars.MaxDownloadRefSnapshotCount);
            }
        }

        /// <summary>
        /// Writes the source and the snapshot ID, saves only when doSave is true, and returns true
        /// when the ID differs from the previous one by IsGelijk.
        /// </summary>
        public bool SetReferenceSource(enumSnapshotRefSource referenceSource, string refSnapshotID, bool doSave)
        {
            string oldRefSnapshotID = this.RefSnapshotID;
            this.ReferenceSource = referenceSource;
            this.RefSnapshotID = refSnapshotID;
            if (doSave)
            {
                Save();
            }
            return !oldRefSnapshotID.IsGelijk(refSnapshotID);
        }

        /// <summary>
        /// The reference attributes below live on the Reference element found through GetChild.
        /// Create adds that element before the first of them is set.
        /// </summary>
        public enumSnapshotRefSource ReferenceSource
        {
            get { return XmlSnapshotCompareRequest.GetEnumAttribute<enumSnapshotRefSource>(RefNode, attReferenceSource, enumSnapshotRefSource.none); }
            set { SetEnumAttribute<enumSnapshotRefSource>(RefNode, attReferenceSource, value); }
        }

        public string RefReleaseKey
        {
            get { return GetStringAttribute(RefNode, attRefReleaseKey, string.Empty); }
            set { SetStringAttribute(RefNode, attRefReleaseKey, value); }
        }

        public string RefAppKey
        {
            get { return GetStringAttribute(RefNode, attRefAppKey, string.Empty); }
            set { SetStringAttribute(RefNode, attRefAppKey, value); }
        }

        public string RefSnapshotID
        {
            get { return GetStringAttribute(RefNode, attRefSnapshotID, string.Empty); }
            set { SetStringAttribute(RefNode, attRefSnapshotID, value); }
        }
        public string RefPackageVersion
        {
            get { return GetStringAttribute(RefNode, attRefPackageVersion, string.Empty); }
            set { SetStringAttribute(RefNode, attRefPackageVersion, value); }
        }

        /// <summary>
        /// Returns true when the interval changed. Save runs whenever doSave is true, even if the
        /// value stayed the same.
        /// </summary>
        public bool SetInterval(int value, bool doSave)
        {
            int oldValue = this.Interval;
            this.Interval = value;

            if (doSave)
            {
                Save();
            }
            return (value != oldValue);
        }

        /// <summary>
        /// The interval is in days, as IsIntervalIsExceeded compares it with elapsed TotalDays. A
        /// missing attribute reads as -1, and GetStatus only puts the request to sleep for values
        /// above 0.
        /// </summary>
        public int Interval
        {
            get { return GetIntAttribute(RootNode, attInterval, -1); }
            private set { SetIntAttribute(RootNode, attInterval, value); }
        }

        public bool HasUnexpectedError
        {
            get { return GetBoolAttribute(RootNode, attUnexpectedError, false); }
            private set { SetBoolAttribute(RootNode, attUnexpectedError, value); }
        }

        public string RefHashCode
        {
            get { return GetStringAttribute(RefNode, attRefHashCode, string.Empty); }
            set { SetStringAttribute(RefNode, attRefHashCode, value); }
        }

        /// <summary>
        /// Stored on the Snapshot section, so SetArchived keeps it when it empties the section.
        /// </summary>
        public string SnapshotHashCode
        {
            get { return GetStringAttribute(SnapshotNode, attSnapshotHashCode, string.Empty); }
            set { SetStringAttribute(SnapshotNode, attSnapshotHashCode, value); }
        }

        /// <summary>
        /// Stored on the Reference element, so it survives SetReference. Like any other attribute,
        /// it would be overwritten if the reference file's root carried a FailedDownloadCount
        /// attribute.
        /// </summary>
        public int FailedDownloadCount
        {
            get { return GetIntAttribute(RefNode, attFailedDownloadCount, 0); }
            set { SetIntAttribute(RefNode, attFailedDownloadCount, value); }
        }

        public string TaskID
        {
            get { return GetStringAttribute(RootNode, attTaskID, string.Empty); }
            set { SetStringAttribute(RootNode, attTaskID, value); }
        }

        public string ServiceTag
        {
            get { return GetStringAttribute(RootNode, attServiceTag, string.Empty); }
            set { SetStringAttribute(RootNode, attServiceTag, value); }
        }

        public string PackageID
        {
            get { return GetStringAttribute(RootNode, attPackageID, string.Empty); }
            set { SetStringAttribute(RootNode, attPackageID, value); }
        }

        public string PackageVersion
        {
            get { return GetStringAttribute(RootNode, attPackageVersion, string.Empty); }
            set { SetStringAttribute(RootNode, attPackageVersion, value); }
        }

        public string PackagePath
        {
            get { return GetStringAttribute(RootNode, attPackagePath, string.Empty); }
            set { SetStringAttribute(RootNode, attPackagePath, value); }
        }

        public string AppPath
        {
            get { return GetStringAttribute(RootNode, attAppPath, string.Empty); }
            set { SetStringAttribute(RootNode, attAppPath, value); }
        }

        /// <summary>
        /// A missing RequestType reads as StandardCompare.
        /// </summary>
        public enumSnapshotRequestType RequestType
        {
            get { return GetEnumAttribute<enumSnapshotRequestType>(RootNode, attRequestType, enumSnapshotRequestType.StandardCompare); }
            set { SetEnumAttribute<enumSnapshotRequestType>(RootNode, attRequestType, value); }
        }

        public string OnlineDirectory
        {
            get { return GetStringAttribute(RootNode, attOnlineDirectory, string.Empty); }
            set { SetStringAttribute(RootNode, attOnlineDirectory, value); }
        }

        public enumUpdateTaskType UpdateTaskType()
        {
            return GetUpdateTaskType(RequestType); 
        }

        public string MonitorVersion
        {
            get { return GetStringAttribute(RootNode, attMonVersion, string.Empty); }
            set { SetStringAttribute(RootNode, attMonVersion, value); }
        }

        public string MenuVersion
        {
            get { return GetStringAttribute(RootNode, attMenuVersion, string.Empty); }
            set { SetStringAttribute(RootNode, attMenuVersion, value); }
        }

        public string BackupNum
        {
            get { return GetStringAttribute(RootNode, attBackupNum, string.Empty); }
            set { SetStringAttribute(RootNode, attBackupNum, value);
            }
        }

        public string DateCreate
        {
            get { return GetStringAttribute(RootNode, attDateCreated, string.Empty); }
            private set { SetStringAttribute(RootNode, attDateCreated, value); }
        }

        public string DateProcessingStarted
        {
            get { return GetStringAttribute(RootNode, attDateProcessingStarted, string.Empty); }
            private set { SetStringAttribute(RootNode, attDateProcessingStarted, value); }
        }

        /// <summary>
        /// Stored on the Reference section. IsRefFileDownloaded only checks whether this text is
        /// empty.
        /// </summary>
        public string DateReferenceAdded
        {
            get { return GetStringAttribute(ReferenceNode, attDateReferenceAdded, string.Empty); }
            private set { SetStringAttribute(ReferenceNode, attDateReferenceAdded, value); }
        }

        public string DateSnapshotAdded
        {
            get { return GetStringAttribute(SnapshotNode, attDateSnapshotAdded, string.Empty); }
            private set { SetStringAttribute(SnapshotNode, attDateSnapshotAdded, value); }
        }

        /// <summary>
        /// Stored on the CompareResults section, so the value is lost if that section is missing.
        /// </summary>
        public string DateCompared
        {
            get { return GetStringAttribute(ResultsNode, attDateCompared, string.Empty); }
            private set { SetStringAttribute(ResultsNode, attDateCompared, value); }
        }

        /// <summary>
        /// Backed by the DateProcessingEnded attribute. IsLogClosed, GetStatus and
        /// IsIntervalIsExceeded all read this value.
        /// </summary>
        public string DateCloseLog
        {
            get { return GetStringAttribute(RootNode, attDateProcessingEnded, string.Empty); }
            private set { SetStringAttribute(RootNode, attDateProcessingEnded, value); }
        }

        /// <summary>
        /// Builds a new key from the four root attributes on each read, so later attribute changes
        /// show up in the next key.
        /// </summary>
        public IPackageUpdateKey UpdateKey
        {
            get { return PackageUpdateKey.Create(PackageID, PackageVersion, PackagePath, AppPath); }
        }

        /// <summary>
        /// Returns null when the file does not exist. Otherwise the result of DoRead is returned.
        /// </summary>
        public static XmlSnapshotCompareRequest Read(string filePath, IBugUnit bugUnit)
        {
            XmlSnapshotCompareRequest curDoc = null;
            if (File.Exists(filePath))
            {
                curDoc = DoRead <XmlSnapshotCompareRequest>(filePath, bugUnit);
            }
            return curDoc;
        }

        private XElement RefNode
        {
            get { return GetChild(ndReference); }
        }

        /// <summary>
        /// FilePath changes before Save, so this save and all later ones write to the new path.
        /// </summary>
        public void SaveAs(string path)
        {
            this.FilePath = path;
            this.Save();
        }

        /// <summary>
        /// Maps the request type to a task type. PatchFile gives patch, BackBone gives backbone,
        /// the three compare types give snapshot, and any other value gives none.
        /// </summary>
        public static enumUpdateTaskType GetUpdateTaskType(enumSnapshotRequestType requestType)
        {
            enumUpdateTaskType updateTaskType;
            if (requestType == enumSnapshotRequestType.PatchFile)
            {
                updateTaskType = enumUpdateTaskType.patch;
            }
            else if (requestType == enumSnapshotRequestType.BackBone)
            {
                updateTaskType = enumUpdateTaskType.backbone;
            }
            else if (requestType == enumSnapshotRequestType.StandardCompare)
            {
                updateTaskType = enumUpdateTaskType.snapshot;
            }
            else if (requestType == enumSnapshotRequestType.SmartCompare)
            {
                updateTaskType = enumUpdateTaskType.snapshot;
            }
            else if (requestType == enumSnapshotRequestType.AppCompare)
            {
                updateTaskType = enumUpdateTaskType.snapshot;
            }
            else
            {
                updateTaskType = enumUpdateTaskType.none;
            }
            return updateTaskType;
        }

        /// <summary>
        /// updateKey is read before anything is checked, so it must not be null. The task ID is
        /// built from the derived task type, the package ID and the update version.
        /// </summary>
        public static XmlSnapshotCompareRequest Create(string filePath, enumSnapshotRefSource referenceSource, string refSnapshotID, enumSnapshotRequestType requestType, int snapshotInterval, string onlineDirectory, string serviceTag, IPackageUpdateKey updateKey, string menuVersion, IBugUnit bugUnit)
        {
            XmlSnapshotCompareRequest curDoc = DoCreateEmpty<XmlSnapshotCompareRequest>(ndRoot, filePath, bugUnit);
            enumUpdateTaskType updateTaskType = GetUpdateTaskType(requestType);
            string taskID = AppPars.GetUpdateTaskKey(updateTaskType, updateKey.PackageID, updateKey.UpdateVersion);

            // The four sections have to exist before SetReferenceSource runs, because its setters
            // write onto the Reference element. That call also saves once with doSave true.
            curDoc.RootNode.Add(new XElement(ndReference));
            curDoc.RootNode.Add(new XElement(ndSnapshot));
            curDoc.RootNode.Add(new XElement(ndCompareResults));
            curDoc.RootNode.Add(new XElement(ndSmartCompareResults));
            curDoc.SetReferenceSource(referenceSource, refSnapshotID, true);
            curDoc.Interval = snapshotInterval;
            curDoc.ServiceTag = serviceTag;
            curDoc.PackageID = updateKey.PackageID;
            curDoc.PackageVersion = updateKey.UpdateVersion;
            curDoc.PackagePath = updateKey.PackagePath;
            curDoc.AppPath = updateKey.AppPath;
            curDoc.RequestType = requestType;
            curDoc.OnlineDirectory = onlineDirectory;
            curDoc.TaskID = taskID;
            // A fixed version text is written here, and GetMonitorVersie reads the same attribute
            // back.
            curDoc.MonitorVersion = "5.5.7.5";
            curDoc.MenuVersion = menuVersion;
            curDoc.DateCreate = Lib.GetDateTimeString();
            curDoc.DateProcessingStarted = string.Empty;
            // Setting empty dates still writes the attributes. IsLogStarted and
            // IsRefFileDownloaded read empty text as not done.
            curDoc.DateReferenceAdded = string.Empty; 

            // The folder is created first so that the final Save can write the new file.
            Lib.IO.CreateFileDir(filePath);
            curDoc.Save();
            return curDoc;
        }

        /// <summary>
        /// Appends a named Directory and returns it, or returns null when parent is null or dirName
        /// is empty. PackageID is only written when one is given.
        /// </summary>
        public static XElement AddDirectory(XElement parent, string dirName , string packageID)
        {
            XElement dirNode = null;
            if ((parent != null) && (!string.IsNullOrEmpty(dirName)))
            {
                dirNode = new XElement(ndDir);
                dirNode.SetAttributeValue(attName, dirName);
                if (!string.IsNullOrEmpty(packageID))
                {
                    dirNode.SetAttributeValue(attPackageID, packageID);
                }
                parent.Add(dirNode);
            }
            return dirNode;
        }

        /// <summary>
        /// Marks the directory as a menu. WriteItemToMenu turns such a directory into a
        /// DataTableMenu, using this version as the package version.
        /// </summary>
        public static void SetMenuRootDirectory(XElement target, string version)
        {
            if (target != null)
            {
                target.SetAttributeValue(attPackageVersion, version);
                target.SetAttributeValue(attDirType, enumDirType.menu);
            }
        }
        public static void SetAppDirectory(XElement target)
        {
            if (target != null)
            {
                target.SetAttributeValue(attDirType, enumDirType.app);
            }
        }

        /// <summary>
        /// The status is always written, but name and exe only for inapplist. Values written
        /// earlier for other statuses are left as they were.
        /// </summary>
        public static void SetAppListInfo(XElement target, enumAppListStatus appListStatus, string appListName, string appListExe)
        {
            if (target != null)
            {
                target.SetAttributeValue(attAppListStatus, appListStatus.ToString());
                if (appListStatus == enumAppListStatus.inapplist)
                {
                    target.SetAttributeValue(attAppListName, appListName);
                    target.SetAttributeValue(attAppListExe, appListExe);
                }
            }
        }

        /// <summary>
        /// Writes all registration fields together. GetRegFileStatus later compares RegAppSealCode
        /// with a seal computed from the same directory.
        /// </summary>
        public static void SetAppRegInfo(XElement target, enumRegFileStatus regStatus, string appCode, string appLanguage, string appVersion, string appName, string appSeal, string invalidDesc)
        {
            if (target != null)
            {
                target.SetAttributeValue(attRegAppStatus, regStatus.ToString());
                target.SetAttributeValue(attRegAppCode, appCode);
                target.SetAttributeValue(attRegAppLanguage, appLanguage);
                target.SetAttributeValue(attRegAppVersion, appVersion);
                target.SetAttributeValue(attRegAppName, appName);
                target.SetAttributeValue(attRegAppSealCode, appSeal);
                target.SetAttributeValue(attRegAppInvalidDesc, invalidDesc);
            }
        }

        /// <summary>
        /// Only the status is written, and other registration attributes already on the node stay.
        /// </summary>
        public static void SetNoAppRegFile(XElement target)
        {
            if (target != null)
            {
                target.SetAttributeValue(attRegAppStatus, enumRegFileStatus.NotFound.ToString());
            }
        }

        /// <summary>
        /// Size is always written. FileSize, ExeVersie and ProtectionCode are only written when
        /// they add information, and the getters fall back to Size, empty text and none
        /// respectively.
        /// </summary>
        public static XElement AddFile(XElement parentDir, string fileName, string hash, long size, long fileSize, string exeVersie, enumSnapshotProtectionCode protectionCode)
        {
            XElement fileNode = null;
            if ((parentDir != null) && (!string.IsNullOrEmpty(fileName)))
            {
                fileNode = new XElement(ndFile);
                fileNode.SetAttributeValue(attName, fileName);
                fileNode.SetAttributeValue(attHash, hash);
                fileNode.SetAttributeValue(attSize, size.ToString());
                if (size != fileSize)
                {
                    // store the original filesize of this file
                    fileNode.SetAttributeValue(attFileSize, fileSize.ToString());
                }
                if (!string.IsNullOrEmpty(exeVersie))
                {
                    fileNode.SetAttributeValue(attExeVersie, exeVersie);
                }
                if (protectionCode != enumSnapshotProtectionCode.none)
                {
                    fileNode.SetAttributeValue(attProtectionCode, protectionCode.ToString());
                }

                parentDir.Add(fileNode);
            }
            return fileNode;
        }

        /// <summary>
        /// The checks run in a fixed order and the first hit wins: Invalid, Active, Aborted,
        /// Sleeping, then Done. For example, a closed log with Interval 0 gives Done, and the same
        /// log with Interval 7 gives Sleeping.
        /// </summary>
        public enumCompareRequestStatus GetStatus(IPackageUpdateKey updateKey)
        {
            enumCompareRequestStatus retVal;
            if (IsInvalid(updateKey))
            {
                retVal = enumCompareRequestStatus.Invalid;
            }
            else if (IsReadyForProcessing())
            {
                retVal = enumCompareRequestStatus.Active;
            }
            else if (IsAborted)
            {
                retVal = enumCompareRequestStatus.Aborted;
            }
            else if (IsLogClosed && Interval > 0)
            {
                retVal = enumCompareRequestStatus.Sleeping;
            }
            else
            {
                retVal = enumCompareRequestStatus.Done;
            }

            return retVal;
        }

        /// <summary>
        /// PatchFile requests are never invalid. Every other type must match the package ID and
        /// version of the key.
        /// </summary>
        private bool IsInvalid(IPackageUpdateKey updateKey)
        {
            return (RequestType != enumSnapshotRequestType.PatchFile)
                && !MatchesKey(updateKey);
        }

        /// <summary>
        /// Only requests whose reference comes from the database count as active, and then only
        /// while they are neither aborted nor closed.
        /// </summary>
        private bool IsReadyForProcessing()
        {
            return (ReferenceSource == enumSnapshotRefSource.database)
                && !IsAborted
                && !IsLogClosed;
        }

        public bool IsLogStarted
        {
            get { return !string.IsNullOrEmpty(DateProcessingStarted); }
        }

        public void SetLogStarted(bool doSave)
        {
            DateProcessingStarted = Lib.GetDateTimeString();
            if (doSave)
            {
                Save();
            }
        }

        public bool IsLogClosed
        {
            get { return !string.IsNullOrEmpty(DateCloseLog); }
        }

        /// <summary>
        /// Writes the closing time to DateProcessingEnded and saves the file.
        /// </summary>
        public void SetLogClosed(bool doSave)
        {
            DateCloseLog = Lib.GetDateTimeString();
            Save();
        }

        /// <summary>
        /// Only a sleeping request is checked. It returns true once more whole and partial days
        /// than Interval have passed since the log was closed. For example, a log closed 10.5 days
        /// ago with Interval 7 gives true.
        /// </summary>
        public bool IsIntervalIsExceeded(IPackageUpdateKey updateKey)
        {
            bool retVal = false;

            if (GetStatus(updateKey) == enumCompareRequestStatus.Sleeping)
            {
                string dateClosed = DateCloseLog;
                if (!string.IsNullOrEmpty(dateClosed))
                {
                    try
                    {
                        DateTime now = DateTime.Now;
                        // The closing date must match this exact format. A value that does not
                        // parse ends in the catch below and gives false.
                        DateTime dt = DateTime.ParseExact(dateClosed, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                        double aantalDagen = (now - dt).TotalDays;

                        retVal = aantalDagen > Interval;
                    }
                    catch
                    {
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        #endregion
    }
}
