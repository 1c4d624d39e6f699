/*
 * Builds a plain-text release note that compares a current snapshot with a reference snapshot,
 * using the file and directory lists of a version file. CreateNotes is the entry point: it writes
 * a title, then InventVersionFile sorts apps and menus into new, deleted and kept groups by their
 * path keys and counts changes under each kept app. Table builders turn each group into
 * fixed-width rows under a header and a line of '+'. ConcatTabel leaves out any table that has no
 * rows. The result is returned as one string and can also be written to a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public static class ReleaseNoteHelper
    {
        /// <summary>
        /// Width of the count columns (NEW, UPD, DEL). Counts are padded on the left, so they line
        /// up to the right, while header titles are padded on the right.
        /// </summary>
        private const int cKolTelling = 5;

        /// <summary>
        /// Column widths are only minimums. PadRight never truncates, so a package ID longer than
        /// 15 characters shifts every later column of that row.
        /// </summary>
        private const int cKolPackageID = 15;

        private const int cKolPackageVersion = 9;

        private const int cKolAppCode = 20;

        private const int cKolAppLang = 5;

        private const int cKolAppVersion = 9;

        /// <summary>
        /// Indent placed before every table line. cHeaderSpace indents each section title by five
        /// spaces instead.
        /// </summary>
        private const string cTabMargin = "          ";
        private const string cHeaderSpace = "     ";

        /// <summary>
        /// Returns the full note, or an empty string when either snapshot or the version file is
        /// null; in that case nothing is written. The release notes path is optional: with a null
        /// or empty path, the text is only returned.
        /// </summary>
        public static string CreateNotes(XmlSnapshot refSnapshot, XmlSnapshot snapshot, XmlVersionFile versionFile,
            string releaseNotesPath)
        {
            string result = string.Empty;

            if (refSnapshot != null && snapshot != null && versionFile != null)
            {
                string strReleaseNote = Title(versionFile);

                strReleaseNote = AddSection(strReleaseNote,
                    InventVersionFile(versionFile, snapshot.Root, refSnapshot.Root));

                if (!string.IsNullOrEmpty(releaseNotesPath))
                {
                    // Called only after the whole text is built, so the file receives exactly the
                    // string the method returns.
                    Utils.WriteTekst(releaseNotesPath, strReleaseNote, false, null);
                }

                result = strReleaseNote;
            }

            return result;
        }

        private static string AddSection(string curTekst, string newTekst)
        {
            // Two newlines leave one blank line between the existing text and the new section.
            return curTekst + Environment.NewLine + Environment.NewLine + newTekst;
        }

        private static string Title(XmlVersionFile versionFile)
        {
            // After the fixed prefix, the whole title is the release key of the version file.
            return "Release notes voor update: " + versionFile.GetReleaseKey();
        }

        /// <summary>
        /// Builds the body from six tables in a fixed order, menus first and then apps. Apps and
        /// menus of each snapshot are looked up by path key. Whether an item counts as new, deleted
        /// or kept depends on comparing those keys between the snapshots and on the version file's
        /// deleted-directory list, not on comparing node contents.
        /// </summary>
        private static string InventVersionFile(XmlVersionFile versionFile, XElement rootNode, XElement refRootNode)
        {
            string result = string.Empty;

            // Only the version-file paths are lowercased here. The snapshot keys are used exactly
            // as SnapshotReader returns them.
            List<string> pathListOfNewFiles = versionFile.NewFilePaths().Select(x => x.ToLower()).ToList();
            List<string> pathListOfChangedFiles = versionFile.UpdatedFilePaths().Select(x => x.ToLower()).ToList();
            List<string> pathListOfDeletedFiles = versionFile.DeletedFilePaths().Select(x => x.ToLower()).ToList();
            List<string> pathListOfDeletedDirs = versionFile.DeletedDirPaths().Select(x => x.ToLower()).ToList();

            Dictionary<string, XElement> dictAllAppNodes = SnapshotReader.GetPathIndexAppNodes(rootNode);
            Dictionary<string, XElement> dictAllRefAppNodes = SnapshotReader.GetPathIndexAppNodes(refRootNode);

            Dictionary<string, XElement> dictAllMenuNodes = SnapshotReader.GetPathIndexedMenuNodes(rootNode);
            Dictionary<string, XElement> dictAllRefMenuNodes = SnapshotReader.GetPathIndexedMenuNodes(refRootNode);

            //nieuw apps

            List<string> pathListOfNewApps = dictAllAppNodes.Keys
                .Where(x => !dictAllRefAppNodes.Keys.Contains(x))
                .Where(y => CountAppMutaties(y, pathListOfNewFiles) > 0)
                .ToList();
            // A new app must be absent from the reference and must also hold at least one new
            // file. An app that exists only in the current snapshot but has no new files under it
            // appears in no table.
            Dictionary<string, XElement> dictNewAppNodes = dictAllAppNodes.Where(x => pathListOfNewApps.Contains(x.Key))
                .ToDictionary(d => d.Key, d => d.Value);
            string strNewAppTabel = CreateAppTabel(dictNewAppNodes);
            //verwijderde apps
            List<string> pathListOfDeletedApps = dictAllRefAppNodes.Keys.ToList()
                .Where(x => IsDirDeleted(x, pathListOfDeletedDirs)).ToList();
            // Deleted apps come from the reference snapshot, since they may no longer exist in the
            // current one. They are chosen only by IsDirDeleted against the deleted directories,
            // so deleted files alone never mark an app as deleted.
            Dictionary<string, XElement> dictDeletedAppNodes = dictAllRefAppNodes
                .Where(x => pathListOfDeletedApps.Contains(x.Key))
                .ToDictionary(d => d.Key, d => d.Value);
            string strDeletedAppTable = CreateAppTabel(dictDeletedAppNodes);

            //blijvende apps
            List<string> pathListOfKeptApps = dictAllAppNodes.Keys
                .Where(x => dictAllRefAppNodes.ContainsKey(x))
                .Where(y => !pathListOfDeletedApps.Contains(y))
                .ToList();
            // Kept apps are present in both snapshots and not marked deleted. Only these apps get
            // per-app file counts below.
            Dictionary<string, XElement> dictKeptAppNodes = dictAllAppNodes.Where(x => pathListOfKeptApps.Contains(x.Key))
                .ToDictionary(d => d.Key, d => d.Value);

            //nieuwe menus
            List<string> pathListOfNewMenus =
                dictAllMenuNodes.Keys.Where(x => !dictAllRefMenuNodes.ContainsKey(x)).ToList();
            // Unlike new apps, new menus need no file check: being absent from the reference is
            // enough.
            Dictionary<string, XElement> dictNewMenuNodes = dictAllMenuNodes
                .Where(x => pathListOfNewMenus.Contains(x.Key))
                .ToDictionary(d => d.Key, d => d.Value);
            string strNewMenuTabel = CreateMenuTabel(dictNewMenuNodes);

            //verwijderde menunodes
            List<string> pathListOfDeletedMenus = dictAllRefMenuNodes.Keys.ToList()
                .Where(x => IsDirDeleted(x, pathListOfDeletedDirs)).ToList();
            // Deleted menus follow the same rule as deleted apps: reference keys that IsDirDeleted
            // matches.
            Dictionary<string, XElement> dictDeletedMenuNodes = dictAllRefMenuNodes
                .Where(x => pathListOfDeletedMenus.Contains(x.Key))
                .ToDictionary(d => d.Key, d => d.Value);
            string strDeletedMenuTable = CreateMenuTabel(dictDeletedMenuNodes);

            //blijvende menus
            List<string> pathListOfKeptMenus =
                dictAllMenuNodes.Keys.Where(x => dictAllRefMenuNodes.ContainsKey(x)).ToList();
            // Kept menus are every key found in both snapshots, with no deleted-directory filter
            // applied.
            Dictionary<string, XElement> dictKeptMenuNodes = dictAllMenuNodes
                .Where(x => pathListOfKeptMenus.Contains(x.Key))
                .ToDictionary(d => d.Key, d => d.Value);


            //Alle apps tabel
            Dictionary<string, XElement> dictKept2AppNodes = new Dictionary<string, XElement>();
            // CreateAppChangeTabel fills dictKept2AppNodes with the kept apps that have at least
            // one change. It must therefore run before the menu table, which reads those keys.
            string strAppTabel = CreateAppChangeTabel(dictKeptAppNodes, pathListOfNewFiles,
                pathListOfChangedFiles,
                pathListOfDeletedFiles, pathListOfDeletedDirs, dictKept2AppNodes);

            //Menu tabel
            List<string> pathListOfKeptApps2 = dictKept2AppNodes.Keys.ToList();
            Dictionary<string, XElement> dictKept2MenuNodes = new Dictionary<string, XElement>();
            // The kept-app keys are passed as the "changed apps" argument, so UPD counts kept apps
            // with file changes, not files. NEW counts paths of new apps that lie inside each
            // kept menu, and DEL counts apps removed under it.
            string strMenuTabel = CreateMenuChangeTabel(dictKeptMenuNodes, pathListOfNewApps,
                pathListOfKeptApps2, pathListOfDeletedApps,
                dictKept2MenuNodes);

            // Each ConcatTabel call appends to result, so these six lines set the section order. A
            // table with no rows adds nothing, not even its title.
            result = ConcatTabel(strNewMenuTabel, "NEW MENUS:", result);
            result = ConcatTabel(strMenuTabel, "APP CHANGES PER MENU", result);
            result = ConcatTabel(strDeletedMenuTable, "MENUS TO BE DELETED:", result);

            result = ConcatTabel(strNewAppTabel, "NEW APPS:", result);
            result = ConcatTabel(strAppTabel, "FILE CHANGES PER APP:", result);
            result = ConcatTabel(strDeletedAppTable, "APPS TO BE DELETED", result);


            return result;
        }


        /// <summary>
        /// Counts the entries for which Lib.IO.FileIsInDir(appPath, entry) holds. For example, with
        /// three new files of which two satisfy it, the result is 2.
        /// </summary>
        private static int CountAppMutaties(string appPath, IEnumerable<string> pathListOfFiles)
        {
            return pathListOfFiles.Where(x => Lib.IO.FileIsInDir(appPath, x)).Count();
        }

        /// <summary>
        /// Appends a section in this order: a newline, the title indented by cHeaderSpace, the
        /// table text, then three newlines as the gap before the next section. With null or empty
        /// table text, the current text comes back unchanged.
        /// </summary>
        private static string ConcatTabel(string tabelTekst, string tabelOms, string curTotaalTekst)
        {
            var result = curTotaalTekst;

            if (!string.IsNullOrEmpty(tabelTekst))
            {
                result = result + Environment.NewLine
                         + cHeaderSpace + tabelOms + Environment.NewLine
                         + tabelTekst
                         + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            }

            return result;
        }

        /// <summary>
        /// Builds one row for each kept menu that has any new, changed or deleted app under its
        /// root path, and records each such menu in targetDict. Because targetDict.Add throws on a
        /// key that is already present, the caller passes a fresh dictionary.
        /// </summary>
        private static string CreateMenuChangeTabel(Dictionary<string, XElement> dictKeptMenuNodes,
            IEnumerable<string> pathListOfNewApps, IEnumerable<string> pathListOfChangedApps,
            IEnumerable<string> pathListOfDeletedApps, Dictionary<string, XElement> targetDict)
        {
            string result = string.Empty;

            string strRows = string.Empty;

            foreach (string curMenuRootPath in dictKeptMenuNodes.Keys)
            {
                int nNewApps = pathListOfNewApps.Where(x => Lib.IO.FileIsInDir(curMenuRootPath, x)).Count();
                int nChanges = pathListOfChangedApps.Where(x => Lib.IO.FileIsInDir(curMenuRootPath, x)).Count();
                int nDeletedApps = pathListOfDeletedApps.Where(x => Lib.IO.FileIsInDir(curMenuRootPath, x)).Count();

                if (nNewApps + nChanges + nDeletedApps > 0)
                {
                    // The menu node is stored under the same key it had in dictKeptMenuNodes, so
                    // targetDict ends up holding exactly the menus that produced rows.
                    XElement menuNode = dictKeptMenuNodes[curMenuRootPath];
                    targetDict.Add(curMenuRootPath, menuNode);

                    // Zero counts print as blanks, which PadLeft turns into five spaces, while 3
                    // becomes "    3". The DEL column shows a marker instead of a number.
                    string sNewApp = nNewApps == 0 ? "" : nNewApps.ToString();
                    string sChanged = nChanges == 0 ? "" : nChanges.ToString();
                    string sDeletedApp = nDeletedApps == 0 ? "" : " Y ";

                    string packageID = SnapshotReader.GetPackageID(menuNode);
                    string packageVersion = SnapshotReader.GetPackageVersion(menuNode);
                    string packageName = SnapshotReader.GetPackageName(menuNode, true);

                    strRows = strRows + Environment.NewLine + cTabMargin + "| "
                              + packageID.PadRight(cKolPackageID) + " | "
                              + packageVersion.PadRight(cKolPackageVersion) + " | "
                              + sNewApp.PadLeft(cKolTelling) + " | "
                              + sChanged.PadLeft(cKolTelling) + " | "
                              + sDeletedApp.PadLeft(cKolTelling) + " | "
                              + packageName;
                }
            }

            // The header and separator are added only when at least one row exists. A menu set
            // with no changes therefore yields an empty string, and ConcatTabel leaves the section
            // out.
            if (!string.IsNullOrEmpty(strRows))
            {
                result = result + Environment.NewLine + cTabMargin + "| "
                         + "PACKAGE".PadRight(cKolPackageID) + " | "
                         + "VERSION".PadRight(cKolPackageVersion) + " | "
                         + "NEW".PadRight(cKolTelling) + " | "
                         + "UPD".PadRight(cKolTelling) + " | "
                         + "DEL".PadRight(cKolTelling) + " | "
                         + "NAME";
                // The separator is a fixed 100 characters wide, however wide the rows turn out to
                // be.
                result = result + Environment.NewLine + cTabMargin + new string('+', 100);
                result = result + strRows;
            }


            return result;
        }

        /// <summary>
        /// Follows the same pattern as the menu table, but works per kept app. It counts the
        /// version-file paths directly: new, updated and deleted files, plus deleted directories,
        /// that lie under the app path. Apps with any change are added to targetDict for use by the
        /// menu table.
        /// </summary>
        private static string CreateAppChangeTabel(Dictionary<string, XElement> dictKeptAppNodes,
            IEnumerable<string> pathListOfNewFiles, IEnumerable<string> pathListOfChangedFiles,
            IEnumerable<string> pathListOfDeletedFiles, IEnumerable<string> pathListOfDeletedDirs,
            Dictionary<string, XElement> targetDict)
        {
            string result = string.Empty;

            string strRows = string.Empty;

            foreach (string curAppPath in dictKeptAppNodes.Keys)
            {
                int nNewFiles = pathListOfNewFiles.Where(x => Lib.IO.FileIsInDir(curAppPath, x)).Count();
                int nChanges = pathListOfChangedFiles.Where(x => Lib.IO.FileIsInDir(curAppPath, x)).Count();
                int nDeletedFiles = pathListOfDeletedFiles.Where(x => Lib.IO.FileIsInDir(curAppPath, x)).Count();
                int nDeletedDirs = pathListOfDeletedDirs.Where(x => Lib.IO.FileIsInDir(curAppPath, x)).Count();

                if (nNewFiles + nChanges + nDeletedFiles + nDeletedDirs > 0)
                {
                    XElement appNode = dictKeptAppNodes[curAppPath];
                    targetDict.Add(curAppPath, appNode);

                    string sNewFiles = nNewFiles == 0 ? "" : nNewFiles.ToString();
                    string sChanged = nChanges == 0 ? "" : nChanges.ToString();
                    // Deleted files and deleted directories share one column, which shows Y when
                    // their sum is above zero. For example, 0 deleted files and 1 deleted
                    // directory gives Y.
                    string sDeletedApp = (nDeletedFiles + nDeletedDirs) == 0 ? "" : "Y";

                    string strRij = GetTabRijApp(appNode);

                    string appName = SnapshotReader.GetAppNameWithoutPrefix(appNode);
                    // strRij ends with " | ", so the count columns continue on the same line.
                    strRows = strRows + strRij
                              + sNewFiles.PadLeft(cKolTelling) + " | "
                              + sChanged.PadLeft(cKolTelling) + " | "
                              + sDeletedApp.PadLeft(cKolTelling) + " | "
                              + appName;
                }
            }
            if (!string.IsNullOrEmpty(strRows))
            {
                result = result + GetTabHeaderApp()
                         + "NEW".PadRight(cKolTelling) + " | "
                         + "UPD".PadRight(cKolTelling) + " | "
                         + "DEL".PadRight(cKolTelling) + " | "
                         + "APP NAME";
                // The app tables use a 120-character separator because their rows carry more
                // leading columns than the menu tables.
                result = result + Environment.NewLine + cTabMargin + new string('+', 120);
                result = result + strRows;
            }

            return result;
        }

        /// <summary>
        /// Returns the shared leading header columns. The text starts with a newline and ends with
        /// a trailing separator, so callers append their own remaining column titles.
        /// </summary>
        private static string GetTabHeaderApp()
        {
            return Environment.NewLine + cTabMargin + "| "
                   + "PACKAGE".PadRight(cKolPackageID) + " | "
                   + "APP CODE".PadRight(cKolAppCode) + " | "
                   + "LANG".PadRight(cKolAppLang) + " | "
                   + "VERSION".PadRight(cKolAppVersion) + " | ";
        }

        /// <summary>
        /// Builds the first columns of an app row from the package ID and the parts that Utils
        /// extracts from the app key. Like the header, it starts with a newline and ends with " |
        /// ".
        /// </summary>
        private static string GetTabRijApp(XElement appNode)
        {
            string packageID = SnapshotReader.GetPackageID(appNode);
            string appKey = SnapshotReader.GetAppKey(appNode);
            string appCode = Utils.GetAppCodefromKey(appKey);
            string appLang = Utils.GetAppCountryCodeFromKey(appKey);
            string appVersion = Utils.GetAppVersionFromAppKey(appKey);
            // An empty app code is replaced with a placeholder so the column is not blank. An
            // empty language or version stays blank and is padded to its width.
            if (string.IsNullOrEmpty(appCode))
            {
                appCode = "   < NONE >  ";
            }


            string strRij = Environment.NewLine + cTabMargin + "| "
                            + packageID.PadRight(cKolPackageID) + " | "
                            + appCode.PadRight(cKolAppCode) + " | "
                            + appLang.PadRight(cKolAppLang) + " | "
                            + appVersion.PadRight(cKolAppVersion) + " | ";
            return strRij;
        }

        /// <summary>
        /// Lists apps without counts, one row per dictionary entry in enumeration order, under the
        /// shared app header plus a NAME column. An empty dictionary gives an empty string.
        /// </summary>
        private static string CreateAppTabel(Dictionary<string, XElement> dictAppNodes)
        {
            string result = string.Empty;

            string strRows = string.Empty;

            foreach (string curAppPath in dictAppNodes.Keys)
            {
                XElement appNode = dictAppNodes[curAppPath];
                string strRij = GetTabRijApp(appNode);

                string appName = SnapshotReader.GetAppNameWithoutPrefix(appNode);

                strRows = strRows + strRij + appName;
            }
            if (!string.IsNullOrEmpty(strRows))
            {
                result = result + GetTabHeaderApp() + "NAME";
                result = result + Environment.NewLine + cTabMargin + new string('+', 120);
                result = result + strRows;
            }

            return result;
        }

        /// <summary>
        /// Produces the same layout as CreateAppTabel: the shared app header, NAME, a 120-character
        /// separator and one row per app.
        /// </summary>
        private static string CreateNewAppTabel(Dictionary<string, XElement> dictAppNodes,
            List<string> pathListOfNewFiles)
        {
            string result = string.Empty;

            string strRows = string.Empty;

            foreach (string curAppPath in dictAppNodes.Keys)
            {
                XElement appNode = dictAppNodes[curAppPath];
                string strRij = GetTabRijApp(appNode);

                string appName = SnapshotReader.GetAppNameWithoutPrefix(appNode);

                strRows = strRows + strRij + appName;
            }
            if (!string.IsNullOrEmpty(strRows))
            {
                result = result +
                         GetTabHeaderApp() + "NAME";
                result = result + Environment.NewLine + cTabMargin + new string('+', 120);
                result = result + strRows;
            }

            return result;
        }


        /// <summary>
        /// Lists menus with package ID, version and name. The separator is 100 characters wide, the
        /// same as in the menu change table.
        /// </summary>
        private static string CreateMenuTabel(Dictionary<string, XElement> dictMenuNodes)
        {
            string result = string.Empty;

            string strRows = string.Empty;

            foreach (string curMenuPath in dictMenuNodes.Keys)
            {
                XElement menuNode = dictMenuNodes[curMenuPath];

                string packageId = SnapshotReader.GetPackageID(menuNode);
                string packageVersion = SnapshotReader.GetPackageVersion(menuNode);
                string packageName = SnapshotReader.GetPackageName(menuNode, true);

                strRows = strRows + Environment.NewLine + cTabMargin + "| "
                          + packageId.PadRight(cKolPackageID) + " | "
                          + packageVersion.PadRight(cKolPackageVersion) + " | "
                          + packageName;
            }
            if (!string.IsNullOrEmpty(strRows))
            {
                result = result + Environment.NewLine + cTabMargin + "| "
                         + "PACKAGE".PadRight(cKolPackageID) + " | "
                         + "VERSION".PadRight(cKolPackageVersion) + " | "
                         + "NAME";
                result = result + Environment.NewLine + cTabMargin + new string('+', 100);
                result = result + strRows;
            }

            return result;
        }

        /// <summary>
        /// Returns true when any deleted directory passes Lib.IO.DirIsInDir with the given path as
        /// the second argument. A null or empty path, or a null list, gives false without calling
        /// DirIsInDir.
        /// </summary>
        private static bool IsDirDeleted(string dirPath, IEnumerable<string> deletedDirs)
        {
            bool bResult = false;

            if (!string.IsNullOrEmpty(dirPath) && deletedDirs != null)
            {
                // FirstOrDefault returns null when nothing matches, so comparing its result with
                // null turns the search into a yes-or-no answer.
                bResult = deletedDirs.FirstOrDefault(x => Lib.IO.DirIsInDir(x, dirPath)) != null;
            }

            return bResult;
        }
    }
}
