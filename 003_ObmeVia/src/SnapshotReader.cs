/*
 * Reads an XML snapshot tree made of Directory and file elements, mostly by forwarding to
 * XmlSnapshotCompareRequest accessors. It also adds helpers that walk the tree. These find the
 * nearest app or snapshot ancestor, build relative paths by climbing parent Directory elements,
 * and index app and menu nodes by that path. Whether an app is packed is computed once by a
 * recursive search for the pack resource and pack index files, then stored on the app root node so
 * that later lookups reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public class SnapshotReader
    {
        /// <summary>
        /// A null node gives an empty string. Otherwise the app name is read and its prefix is
        /// removed with Utils.RemovePrefix.
        /// </summary>
        public static string GetAppNameWithoutPrefix(XElement dirNode)
        {
            string retval = string.Empty;
            if (dirNode != null)
            {
                retval = XmlSnapshotCompareRequest.GetAppName(dirNode);
                retval = Utils.RemovePrefix(retval);
            }
            return retval;
        }
        public static string GetAppKey(XElement appNode)
        {
            return XmlSnapshotCompareRequest.GetAppKey(appNode);
        }

        public static string GetAppCode(XElement appNode)
        {
            return XmlSnapshotCompareRequest.GetAppCode(appNode);
        }

        public static bool IsAppNode(XElement dirNode)
        {
            return XmlSnapshotCompareRequest.IsAppDirectoryNode(dirNode);
        }

        /// <summary>
        /// Starts at subDirNode itself and climbs parents to the nearest node that IsAppNode
        /// accepts. It returns null when no ancestor qualifies.
        /// </summary>
        public static XElement GetAppRootNodeFromSubDir(XElement subDirNode)
        {
            XElement retval = null;
            XElement parentNd = subDirNode;
            while (parentNd != null && retval == null)
            {
                if (IsAppNode(parentNd))
                {
                    retval = parentNd;
                }
                parentNd = parentNd.Parent;
            }
            return retval;
        }

        /// <summary>
        /// Returns false when no app root lies above subDirNode. On the first query for an app,
        /// DoIsIngepakt computes the answer and SetIsIngepakt stores it on the app root. Later
        /// queries for any directory of that app read the stored flag instead of searching again.
        /// </summary>
        public static bool IsIngepakt(XElement subDirNode)
        {
            // determine if app is packed.
            bool retval = false;
            XElement appRootNd = GetAppRootNodeFromSubDir(subDirNode);
            if (appRootNd != null)
            {
                bool? firstCheck = XmlSnapshotCompareRequest.GetIsIngepaktFlag(appRootNd);
                if (firstCheck.HasValue)
                {
                    retval = firstCheck.Value;
                }
                else
                {
                    retval = DoIsIngepakt(appRootNd);
                    XmlSnapshotCompareRequest.SetIsIngepakt(appRootNd, retval);
                }
            }
            return retval;
        }

        /// <summary>
        /// Keys are built by GetPathToDir. When two app nodes give the same path, only the first in
        /// the order of GetAllDirNodes is kept.
        /// </summary>
        public static Dictionary<string, XElement> GetPathIndexAppNodes(XElement ndRoot)
        {
            Dictionary<string, XElement> dict = new Dictionary<string, XElement>();
            var qAppNodes = XmlSnapshotCompareRequest.GetAllDirNodes(ndRoot);
            foreach (var curNode in qAppNodes)
            {
                if (IsAppNode(curNode))
                {
                    string relPath = GetPathToDir(curNode);
                    if (!dict.ContainsKey(relPath))
                    {
                        dict.Add(relPath, curNode);
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// The lookup tries relPath as given first and then its lowercase form, so index keys with
        /// their case kept can be found.
        /// </summary>
        public static XElement GetAppNode(Dictionary<string, XElement> dict, string relPath)
        {
            XElement retval = null;
            // A null dictionary or an empty path gives null without a lookup.
            if (dict != null && !String.IsNullOrEmpty(relPath))
            {
                string tmpPad = dict.ContainsKey(relPath) ? relPath : relPath.ToLower();
                if (dict.ContainsKey(tmpPad))
                {
                    retval = dict[tmpPad];
                }
            }
            return retval;
        }

        /// <summary>
        /// True if this directory holds both the pack resource file and the pack index file, or if
        /// any subdirectory at any depth does. The search stops at the first hit.
        /// </summary>
        private static bool DoIsIngepakt(XElement curDirNode)
        {
            bool retval = false;
            if (curDirNode != null)
            {
                // bovenliggende directory bevat rcs en rci en de onderliggende directories zijn andere applicaties.
                retval = GetFileNodeFromName(curDirNode, AppPars.cFileNamePackResource) != null && GetFileNodeFromName(curDirNode, AppPars.cFileNamePackIndex) != null;
                List<XElement> dirs = GetDirNodes(curDirNode);
                int curIndex = -1;
                while (!retval && curIndex < dirs.Count() - 1)
                {
                    curIndex++;
                    XElement curDir = dirs[curIndex];
                    retval = DoIsIngepakt(curDir);
                }
            }
            return retval;
        }

        public static IEnumerable<XElement> GetAllFileNodes(XElement rootNode)
        {
            return XmlSnapshotCompareRequest.GetAllFileNodes(rootNode);
        }

        public static IEnumerable<XElement> GetAllDirNodes(XElement rootNode)
        {
            return XmlSnapshotCompareRequest.GetAllDirNodes(rootNode);
        }

        /// <summary>
        /// An empty fileName gives an empty list. The results from XmlSnapshotCompareRequest are
        /// filtered again by comparing names through Lib.IsGelijk.
        /// </summary>
        public static List<XElement> GetAllFileNodes(XElement parentNode, string fileName)
        {
            List<XElement> retval = new List<XElement>();
            if (!String.IsNullOrEmpty(fileName))
            {
                var qry = XmlSnapshotCompareRequest.GetAllFileNodes(parentNode, fileName).Where(x => Lib.IsGelijk(fileName, GetFileName(x)));
                retval.AddRange(qry);
            }
            return retval;
        }

        /// <summary>
        /// Combines the directory path from GetPathToDir with the file name. If a root directory is
        /// given, the result is placed under that root's parent. For example, root "D:\x\i86" with
        /// relative "B\f.exe" gives "D:\x\B\f.exe".
        /// </summary>
        public static string GetPathFromFileNode(XElement fileNode, string rootOnwijsDirectory)
        {
            string retval = String.Empty;
            if (fileNode != null)
            {
                retval = System.IO.Path.Combine(GetPathToDir(fileNode.Parent), GetFileName(fileNode));
                if (!string.IsNullOrEmpty(rootOnwijsDirectory))
                {
                    retval = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(rootOnwijsDirectory), retval);
                }
            }
            return retval;
        }

        public static bool IsMenuNode(XElement dirNode)
        {
            return XmlSnapshotCompareRequest.IsMenuDirectoryNode(dirNode);
        }

        public static string GetPackageID(XElement dirNode)
        {
            return XmlSnapshotCompareRequest.GetPackageID(dirNode);
        }

        public static string GetPackageVersion(XElement menuNode)
        {
            return XmlSnapshotCompareRequest.GetPackageVersion(menuNode);
        }

        /// <summary>
        /// The package name is the directory name. Its prefix is stripped only when doRemovePrefix
        /// is set.
        /// </summary>
        public static string GetPackageName(XElement menuNode, bool doRemovePrefix)
        {
            string retval = XmlSnapshotCompareRequest.GetDirName(menuNode);
            if (doRemovePrefix)
            {
                retval = Utils.RemovePrefix(retval);
            }
            return retval;
        }

        /// <summary>
        /// Built like GetPathIndexAppNodes, but for menu nodes. When paths repeat, the first node
        /// is kept.
        /// </summary>
        public static Dictionary<string, XElement> GetPathIndexedMenuNodes(XElement ndRoot)
        {
            Dictionary<string, XElement> dict = new Dictionary<string, XElement>();
            var qryMenuNodes = XmlSnapshotCompareRequest.GetAllDirNodes(ndRoot);
            foreach (var curNode in qryMenuNodes)
            {
                if (IsMenuNode(curNode))
                {
                    string relPath = GetPathToDir(curNode);
                    if (!dict.ContainsKey(relPath))
                    {
                        dict.Add(relPath, curNode);
                    }
                }
            }
            return dict;
        }

        public static bool IsSnapshotNode(XElement node)
        {
            return XmlSnapshotCompareRequest.IsSnapshotNode(node);
        }

        /// <summary>
        /// Starts at childNode itself and climbs to the nearest snapshot node. It returns null if
        /// there is none.
        /// </summary>
        public static XElement GetSnapshotNode(XElement childNode)
        {
            XElement retval = null;
            XElement parentNd = childNode;
            while (parentNd != null && retval == null)
            {
                if (IsSnapshotNode(parentNd))
                {
                    retval = parentNd;
                }
                parentNd = parentNd.Parent;
            }
            return retval;
        }

        /// <summary>
        /// Produces "release, date, ObmeVia [version] ". When the monitor version is empty, that
        /// part is dropped but the text still ends in ", ". A null node gives an empty string.
        /// </summary>
        public static string GetSourceDesc(XElement snapshotNode)
        {
            string retval = String.Empty;
            if (snapshotNode != null)
            {
                string monVersion = XmlSnapshot.GetMonitorVersion(snapshotNode);
                if (!string.IsNullOrEmpty(monVersion))
                {
                    monVersion = "ObmeVia [" + monVersion + "] ";
                }
                retval = XmlSnapshot.GetReleaseKey(snapshotNode) + ", "
                         + XmlSnapshot.GetDateCreate(snapshotNode) + ", "
                         + monVersion;
            }
            return retval;
        }

        /// <summary>
        /// Writes the directory into a throwaway menu with empty fields and returns the first app
        /// item written there. It returns null when nothing was written or the node is null.
        /// </summary>
        public static DataTableApp CreateTableApp(XElement appDirNode)
        {
            DataTableApp retval = null;
            if (appDirNode != null)
            {
                var dummyMenu = DataTableMenu.Create(String.Empty, String.Empty, String.Empty, String.Empty);
                XmlSnapshotCompareRequest.WriteItemToMenu(appDirNode, dummyMenu);
                retval = dummyMenu.AppItems.FirstOrDefault();
            }
            return retval;
        }

        /// <summary>
        /// Always returns a new list. The list is empty for a null node.
        /// </summary>
        public static List<XElement> GetFileNodes(XElement dirNode)
        {
            List<XElement> retval = new List<XElement>();
            if (dirNode != null)
            {
                var results = XmlSnapshotCompareRequest.GetFileNodes(dirNode);
                retval.AddRange(results);
            }
            return retval;
        }

        public static List<XElement> GetDirNodes(XElement dirNode)
        {
            List<XElement> retval = new List<XElement>();
            if (dirNode != null)
            {
                var results = XmlSnapshotCompareRequest.GetDirNodes(dirNode);
                retval.AddRange(results);
            }
            return retval;
        }

        /// <summary>
        /// Returns the first file directly in dirNode whose name matches through Lib.IsGelijk. It
        /// returns null for a null node or when no name matches.
        /// </summary>
        public static XElement GetFileNodeFromName(XElement dirNode, string name)
        {
            XElement retval = null;
            if (dirNode != null)
            {
                List<XElement> fNodes = GetFileNodes(dirNode);
                retval = fNodes.FirstOrDefault(x => Lib.IsGelijk(GetFileName(x), name));
            }
            return retval;
        }

        public static string GetFileName(XElement fileNode)
        {
            return XmlSnapshotCompareRequest.GetFileName(fileNode);
        }

        public static string GetDirName(XElement dirNode)
        {
            return XmlSnapshotCompareRequest.GetDirName(dirNode);
        }

        public static bool IsDirNode(XElement dirNode)
        {
            bool retval = false;
            if (dirNode != null)
            {
                // The element name must be exactly "Directory" with no XML namespace. Any other
                // element, including the snapshot root, ends upward walks.
                retval = dirNode.Name == "Directory";
            }
            return retval;
        }

        /// <summary>
        /// Climbs parent Directory elements and prepends each name, but skips the topmost
        /// Directory, whose parent is not a Directory. For example, Snapshot &gt; A &gt; B &gt; C
        /// gives "B\C" for C, and a top-level directory gives just its own name.
        /// </summary>
        public static string GetPathToDir(XElement dirNode)
        {
            // pad tot publisher directory vanaf [i86]
            string retval = string.Empty;
            if (dirNode != null)
            {
                // first the top dir node => baseNode
                string baseDirNode = GetDirName(dirNode);
                retval = baseDirNode;

                // bridge between [i86] and baseNode
                XElement parentNd = dirNode;
                while (IsDirNode(parentNd.Parent))
                {
                    parentNd = parentNd.Parent;

                    if (IsDirNode(parentNd.Parent))
                    {
                        string parDirNode = GetDirName(parentNd);
                        retval = parDirNode + "\\" + retval;
                    }
                }
            }
            return retval;
        }

        public static string GetAppExeNameFromDirNode(XElement dirNode)
        {
            string retval = string.Empty;
            if (dirNode != null)
            {
                // The exe named in the app list is preferred. Otherwise the first file whose name
                // Lib.IO.IsExe accepts is used, and the result is null when none does.
                retval = XmlSnapshotCompareRequest.GetAppListExe(dirNode);
                if (String.IsNullOrEmpty(retval))
                {
                    List<XElement> lFileNodes = GetFileNodes(dirNode);
                    retval = lFileNodes.Select(x => GetFileName(x)).FirstOrDefault(t => Lib.IO.IsExe(t));
                }
            }
            return retval;
        }

        public static string GetFileHash(XElement fileNode)
        {
            return XmlSnapshotCompareRequest.GetFileHash(fileNode);
        }

        public static string GetExeVersion(XElement fileNode)
        {
            return XmlSnapshotCompareRequest.GetExeVersion(fileNode);
        }
    }
}
