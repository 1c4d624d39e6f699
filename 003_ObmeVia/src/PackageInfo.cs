/*
 * Tracks installed packages and the updates known for each one. Each package is read from its menu
 * config and its version.xml, and it keeps a list of updates found online or in download folders.
 * Static helpers build and parse keys of the form id_country[version], and they pick packages or
 * updates out of a collection by ID, path, priority flag or status. Instances come only from
 * Create, which reads the menu config and then refreshes from version.xml at once. The update list
 * is kept sorted by version, so first-match lookups return the lowest matching version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObmeVia
{
    // hier komen alle gegevens van te controleren packages binnen
    public class PackageInfo : IWisbaar
    {
        // --------------------------------------------------------
        // statics
        // --------------------------------------------------------
        public static string GetPackageKey(string packageID, string countryCode, string version)
        {
            // Builds the three-part key, for example ("ABC", "NL", "1.2.0") gives "ABC_NL[1.2.0]",
            // which the parse helpers below split apart again.
            return String.Format("{0}_{1}[{2}]", packageID, countryCode, version);
        }

        public static string GetPackageKey(string fullPackageID, string version)
        {
            // Two-part form used by the instance GetPackageKey and by GetItemFromKey, for example
            // ("ABC_NL", "1.2.0") gives "ABC_NL[1.2.0]".
            return String.Format("{0}[{1}]", fullPackageID, version);
        }
        
        public static string GetPackageIDfromRleaseKey(string releaseKey)
        {
            string result = "";
            if (!String.IsNullOrEmpty(releaseKey))
            {
                // Takes the text before the first underscore: "ABC_NL[1.2.0]" gives index 3 and so
                // "ABC"; a missing underscore or one at position 0 yields an empty string.
                int index = releaseKey.IndexOf('_');
                result = (index <= 0)? "" : result = releaseKey.Substring(0, index);
            }
            return result;
        }

        public static string GetLanguageCodeFromReleaseKey(string releaseKey)
        {
            string result = "";
            if (!String.IsNullOrEmpty(releaseKey))
            {
                int indexA = releaseKey.IndexOf('_');
                int indexB = releaseKey.IndexOf('[');
                // Requires at least one character between the underscore and the bracket: for
                // "ABC_NL[1.2.0]", indexA is 3 and indexB is 6, so Substring(4, 2) gives "NL".
                if (indexA > 0 && (indexB > indexA+1))
                {
                    result = releaseKey.Substring(indexA+1, indexB - indexA - 1);
                }
            }
            return result;
        }

        public static string GetVersionFromReleaseKey(string releaseKey)
        {
            string result = "";
            if (!String.IsNullOrEmpty(releaseKey))
            {
                int indexA = releaseKey.IndexOf('[');
                int indexB = releaseKey.IndexOf(']');
                // For "ABC_NL[1.2.0]", indexA is 6 and indexB is 12, so Substring(7, 5) gives
                // "1.2.0"; a key with no brackets or empty brackets yields an empty string.
                if (indexA > 0 && (indexB > indexA + 1))
                {
                    result = releaseKey.Substring(indexA + 1, indexB - indexA - 1);
                }
            }
            return result;
        }

        public static bool IsPackageKey(string key)
        {
            bool result = false;
            if (String.IsNullOrEmpty(key))
                return false;
            string packageID = PackageInfo.GetPackageIDfromRleaseKey(key);
            string language = PackageInfo.GetLanguageCodeFromReleaseKey(key);
            string version = PackageInfo.GetVersionFromReleaseKey(key);
            // Any part that fails to parse makes the key invalid before the rebuild is tried.
            if (String.IsNullOrEmpty(packageID) || String.IsNullOrEmpty(language) || String.IsNullOrEmpty(version))
                return false;
            // Rebuilds the key from its parsed parts, so the input only passes when Lib.IsGelijk
            // accepts it as matching the canonical id_country[version] form.
            string package = PackageInfo.GetPackageKey(packageID, language, version);
            result = Lib.IsGelijk(key, package);
            return result;
        }

        public static PackageInfo GetItemFromKey(IEnumerable<PackageInfo> packages, string key)
        {
            PackageInfo result = null;
            if (packages != null && !String.IsNullOrEmpty(key))
            {
                // Compares against each package's two-part key with plain string equality and
                // returns the first hit, or null.
                result = packages.FirstOrDefault(t => t.GetPackageKey() == key);
            }
            return result;
        }

        public static List<PackageUpdateInfo> SelectDownloadedUpdates(IEnumerable<PackageInfo> packages)
        {
            return SelectUpdates(packages, enumVersionStatus.finished);
        }

        public static List<PackageUpdateInfo> SelectUpdates(IEnumerable<PackageInfo> packages, enumVersionStatus status)
        {
            List<PackageUpdateInfo> result = new List<PackageUpdateInfo>();
            if (packages != null)
            {
                foreach (PackageInfo package in packages)
                {
                    // Collects the updates with exactly this status from every package, in package
                    // order, and each package's updates come in ascending version order.
                    result.AddRange(package.GetUpdates(status));
                }
            }
            return result;
        }

        public static List<PackageUpdateInfo> SelectUpdates(IEnumerable<PackageInfo> packages, IEnumerable<enumVersionStatus> statussen)
        {
            List<PackageUpdateInfo> result = new List<PackageUpdateInfo>();
            if (packages != null)
            {
                foreach (PackageInfo package in packages)
                {
                    // Loops over packages first and statuses second, so a status listed twice adds
                    // its updates twice.
                    foreach (enumVersionStatus status in statussen)
                    {
                        result.AddRange(package.GetUpdates(status));
                    }
                }
            }
            return result;

        }

        public static PackageUpdateInfo SelectPatchReadyForDownload(IEnumerable<PackageInfo> packages)
        {
            PackageUpdateInfo result = null;
            if (packages != null)
            {
                foreach (PackageInfo package in packages)
                {
                    // Once a package yields a patch, later packages are still enumerated but no
                    // longer asked, so the first package in enumeration order wins.
                    if (result == null)
                    {
                        result = package.GetPatchUpdateReadyForDownload();
                    }
                }
            }
            return result;
        }

        public static PackageUpdateInfo SelectPatchReadyForInstall(IEnumerable<PackageInfo> packages)
        {
            PackageUpdateInfo result = null;
            if (packages != null)
            {
                foreach (PackageInfo package in packages)
                {
                    if (result == null)
                    {
                        result = package.GetPatchUpdateReadyForInstall();
                    }
                }
            }
            return result;
        }

        public static bool IsInstalling(IEnumerable<PackageInfo> packages)
        {
            bool result = false;
            if (packages != null)
            {
                foreach (PackageInfo package in packages)
                {
                    // True as soon as any package has at least one update in the installing
                    // status.
                    result = result || (package.GetUpdates(enumVersionStatus.installing).Count() > 0);
                }
            }
            return result;
        }

        /// <summary>
        /// zoek package met gegeven packageID
        /// </summary>
        /// <param name="packages"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static PackageInfo SelectPackageFromID(IEnumerable<PackageInfo> packages, string id)
        {
            PackageInfo result = null;
            if (packages != null)
            {
                // Returns the first package whose PackageID Lib.IsGelijk matches, or null when
                // there is none or the collection is null.
                result = packages.FirstOrDefault(x => Lib.IsGelijk(x.PackageID, id));
            }
            return result;
        }

        public static PackageInfo SelectPackageFromPackagePath(IEnumerable<PackageInfo> packages, string packagePath)
        {
            PackageInfo result = null;
            if (packages != null)
            {
                result = packages.FirstOrDefault(x => Lib.IsGelijk(x.PackagePath, packagePath));
            }
            return result;
        }

        /// <summary>
        /// Zoek de meest geschikte package voor het gevraagde path
        /// De packages worden gesorteerd op path lengte.
        /// De root heeft de kortste, en die wordt als alternatief genomen
        /// </summary>
        /// <param name="packages"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static PackageInfo SelectPackageFromPath(IEnumerable<PackageInfo> packages, string path, bool isFile)
        {
            PackageInfo result = null;
            if (packages != null && !String.IsNullOrEmpty(path) )
            {
                // For a file, the directory that holds it is matched instead of the file path
                // itself.
                string dirPath = isFile? Path.GetDirectoryName(path): path;
                // Sorting by descending path length means the most specific package is tried
                // first, and the shortest path, the root, is tried last and acts as the fallback.
                result = packages.OrderByDescending(s => s.PackagePath.Length).FirstOrDefault(x => Lib.BegintMet(dirPath, x.PackagePath));
            }
            return result;
        }

        /// <summary>
        /// Welke packages hebben dit prioriteits label...
        /// </summary>
        /// <param name="packages"></param>
        /// <param name="priorityValue"></param>
        /// <returns></returns>
        public static List<PackageInfo> SelectPackageFromPriority(IEnumerable<PackageInfo> packages, string priorityValue)
        {
            List<PackageInfo> result = new List<PackageInfo>();
            if (packages != null)
            {
                // Exact string match on the flag; packages whose flag is empty after a refresh
                // without version.xml only match an empty priorityValue.
                IEnumerable<PackageInfo> list = packages.Where(x => x.PackagePriorityFlag == priorityValue);
                result.AddRange(list);
            }
            return result;
        }

        public static bool CalcPriorityWaiting(IEnumerable<PackageInfo> packages, string rootOnwijsDirectory)
        {
            // we laten prioriteiten afhankelijk zijn van de root application:
            bool hasPriority = false;
            PackageInfo rootPackage = PackageInfo.RootPackage(packages, rootOnwijsDirectory);
            // With no package at the root directory, or a flag other than "1", the result stays
            // false.
            if (rootPackage != null)
                hasPriority = (rootPackage.PackagePriorityFlag == "1");
            return hasPriority;
        }

        private static PackageInfo RootPackage(IEnumerable<PackageInfo> packages, string rootOnwijsDirectory)
        {
            // The root package is the one whose PackagePath matches the given root directory.
            return PackageInfo.SelectPackageFromPackagePath(packages, rootOnwijsDirectory);
        }

        public string PackageID { get; private set; }
        public string CountryID { get; private set; }
        public string PackagePath { get; private set; }
        public string PackageVersion { get; private set; }
        public string PackagePriorityFlag { get; private set; }
        /// <summary>
        /// Set from version.xml by RefreshVersionFileData, or unknown when that file is missing.
        /// </summary>
        public enumVersionStatus PackageStatus { get; private set; }
        /// <summary>
        /// True when version.xml and the menu config report different package versions.
        /// </summary>
        public bool PackageVersionConflict { get; private set; }
        /// <summary>
        /// Null until RefreshVersionFileData runs; afterwards it records whether version.xml could
        /// be read.
        /// </summary>
        public bool? HasVersionFile { get; private set; }

        private PackageInfo(string packageID, string countryID, string packageVersion, string packagePath)
        {
            this.PackageID = packageID;
            this.CountryID = countryID;
            this.PackageVersion = packageVersion;
            this.PackagePath = packagePath;
            this.PackageVersionConflict = false;
            this.HasVersionFile = null;
            _updates = new List<PackageUpdateInfo>();
        }

        public void Vernietig()
        {
            // Hands the update list to Wisser.RuimOp for cleanup.
            if (_updates != null)
                Wisser.RuimOp(_updates);
        }

        /// <summary>
        /// Owned list of this package's updates; DoAddToList keeps it sorted in ascending order by
        /// parsed version.
        /// </summary>
        private List<PackageUpdateInfo> _updates;
        public bool HasPriorityUpdate
        {
            get
            {
                bool result = false;
                foreach (PackageUpdateInfo update in _updates)
                {
                    // True when any update has both finished status and a priority marking equal
                    // to true.
                    result = result ||
                        (update.Status == enumVersionStatus.finished &&
                        (update.IsPriorityUpdate == true));
                }
                return result;
            }
        }

        public string GetPackageKey()
        {
            return GetPackageKey(this.PackageID, this.PackageVersion);
        }

        public PackageUpdateInfo GetUpdateForDownloading()
        {
            // Refreshes the package and every update first, so the status check sees current disk
            // state.
            this.Refresh();
            // Ordering by System.Version puts "1.10.0" after "1.9.0", which a string order would
            // reverse, so the lowest non-patch version ready for download is returned.
            var result = this._updates.OrderBy(x => new Version(x.UpdateVersion)).FirstOrDefault(s => XmlVersionFile.IsReadyForDownload(s.Status) && (!s.IsPatch));
            return result;
        }

        public PackageUpdateInfo GetUpdateForInstalling()
        {
            this.Refresh();
            // An update that is already installing counts as well, so an interrupted install is
            // picked up again before newer finished updates.
            var result = this._updates.OrderBy(x => new Version(x.UpdateVersion)).FirstOrDefault(s => (s.Status == enumVersionStatus.finished) || (s.Status == enumVersionStatus.installing));
            return result;
        }

        public int GetUpdateForInstallingCount()
        {
            // Unlike GetUpdateForInstalling this does not refresh, so it counts the statuses from
            // the last refresh.
            var result = this._updates.Where(s => (s.Status == enumVersionStatus.finished) || (s.Status == enumVersionStatus.installing)).Count();
            return result;
        }

        public PackageUpdateInfo GetUpdateFromVersion(string version)
        {
            // Exact string match, so "1.2" and "1.2.0" are different versions here.
            PackageUpdateInfo result = this._updates.FirstOrDefault(x => x.UpdateVersion == version);
            return result;
        }

        public PackageUpdateInfo GetPatchUpdateReadyForDownload()
        {
            // Because the list is version-sorted, this returns the lowest-version patch whose
            // status XmlVersionFile.IsReadyForDownload accepts; no refresh is done.
            var result = this._updates.FirstOrDefault(x => x.IsPatch && (XmlVersionFile.IsReadyForDownload(x.Status)));
            return result;
        }

        public PackageUpdateInfo GetPatchUpdateReadyForInstall()
        {
            var result = this._updates.FirstOrDefault(x => x.IsPatch && (XmlVersionFile.IsReadyForInstall(x.Status)));
            return result;
        }

        public IEnumerable<PackageUpdateInfo> GetUpdates(enumVersionStatus status)
        {
            // The query is deferred, so it reads the list and statuses when it is enumerated, not
            // when it is returned.
            var result = (from x in this._updates
                          where x.Status == status
                          select x);
            return result;
        }

        public void RefreshVersionFileData()
        {
            // van geinstalleerde package
            string path = Path.Combine(PackagePath, @"version.xml");
            // When version.xml can be read, it is the source for version, status and priority
            // flag, and the menu config only serves as a cross-check.
            XmlVersionFile versionFile = XmlVersionFile.Read(path, true);
            if (versionFile != null)
            {
                PackageVersion = versionFile.PackageVersion;
                PackageStatus = versionFile.GetStatus();
                PackagePriorityFlag = versionFile.PriorityFlag;

                string menuConfigPath = AppPars.IO.GetMenuConfigPath(PackagePath);
                string mcPackageVersion = XmlMenuConfig.GetPackageVersion(menuConfigPath);
                // Records a conflict when the two sources disagree, for example version.xml at
                // "1.3.0" and the menu config still at "1.2.0".
                PackageVersionConflict = (PackageVersion != mcPackageVersion);
                HasVersionFile = true;
            }
            else
            {
                // Without version.xml the menu config version is used, and status, flag and
                // conflict fall back to unknown, empty and false.
                string menuConfigPath = AppPars.IO.GetMenuConfigPath(PackagePath);
                PackageVersion = XmlMenuConfig.GetPackageVersion(menuConfigPath);
                PackageStatus = enumVersionStatus.unknown;
                PackagePriorityFlag = String.Empty;
                PackageVersionConflict = false;
                HasVersionFile = false;
            }
        }

        public void Refresh()
        {
            RefreshVersionFileData();
            // Updates are refreshed after the package data, one by one in list order.
            foreach (PackageUpdateInfo update in _updates)
            {
                update.Refresh();
            }
        }

        public PackageUpdateInfo AddOrRefresh(OnlineUpdateInfo update, enumUpdateRoute route)
        {
            PackageUpdateInfo result = null;
            if (update != null)
            {
                // Matches on version only, so a second online entry for the same version refreshes
                // the existing update instead of adding a duplicate.
                result = _updates.FirstOrDefault(x => x.UpdateVersion == update.Version);
                if (result == null)
                {
                    result = PackageUpdateInfo.Create(this, update, route);
                    DoAddToList(result);
                }
                else
                {
                    // Existing updates take the new online data through Refresh(update) and keep
                    // their place in the list.
                    result.Refresh(update);
                }
            }
            return result;
        }

        public PackageUpdateInfo AddOrRefresh(string downloadDirectory)
        {
            PackageUpdateInfo result = null;
            if (!String.IsNullOrEmpty(downloadDirectory))
            {
                // FILTER 99.99.99 (who invented this anyway?)
                string text990099 = Path.GetFileName(downloadDirectory);
                // The folder name "99.99.99" marks the patch route; every other folder name goes
                // the update route.
                enumUpdateRoute route = (text990099 == "99.99.99") ? enumUpdateRoute.patch : enumUpdateRoute.update;
                // The last folder name is the update version, for example ".../1.4.0" gives
                // "1.4.0"; folders that VersionHelper.IsVersion rejects are ignored and null is
                // returned.
                string versieNummer = Path.GetFileName(downloadDirectory);
                if (VersionHelper.IsVersion(versieNummer))
                {
                    result = _updates.FirstOrDefault(x => x.UpdateVersion == versieNummer);
                    if (result == null)
                    {
                        result = PackageUpdateInfo.Create(this, versieNummer, route);
                        DoAddToList(result);
                    }
                    // Both a newly created update and an existing one are refreshed from disk
                    // before they are returned.
                    if (result != null)
                        result.Refresh();
                }
            }
            return result;
        }

        private void DoAddToList(PackageUpdateInfo updateInfo)
        {
            if (updateInfo != null)
            {
                this._updates.Add(updateInfo);
                // Re-sorting after each add keeps the ascending-version order that the first-match
                // lookups depend on; the System.Version constructor throws on a version string it
                // cannot parse.
                this._updates.Sort((x,y) => new Version(x.UpdateVersion).CompareTo(new Version(y.UpdateVersion)));
            }
        }

        public static PackageInfo Create(string packagePath)
        {
            PackageInfo result = null;
            try
            {
                string menuConfigPath = AppPars.IO.GetMenuConfigPath(packagePath);
                XmlMenuConfig menuConfig = XmlMenuConfig.Read(menuConfigPath, null);
                if (menuConfig != null)
                {
                    // A menu config without a PackageID gives no package, and the result stays
                    // null.
                    if (!String.IsNullOrEmpty(menuConfig.PackageID))
                    {
                        string countryID = menuConfig.PackageCountry;
                        // The stored PackageID is the menu config's CombinedID, not its plain
                        // PackageID, so keys and ID lookups use the combined form.
                        string packageID = menuConfig.CombinedID;
                        string packageVersion = menuConfig.PackageVersion;
                        result = new PackageInfo(packageID, countryID, packageVersion, packagePath);
                        // Filling status, flag and HasVersionFile here means a new instance never
                        // leaves Create with HasVersionFile still null.
                        result.RefreshVersionFileData();
                    }
                }
            }
            catch
            {
                // Any failure while reading the menu config or version.xml gives null instead of
                // an exception, so callers must check for null.
                result = null;
            }
            return result;
        }
    }
}
