/*
 * Identifies one package update by package ID, update version, package path and app path. Keys are
 * built either from given values or by reading a package folder. The folder-based Create takes the
 * ID from the menu config and the version from version.xml, falling back to "0.0". It returns null
 * for an empty path or an unreadable menu config. AppPath starts empty there and is set later
 * through SetAppDetails.
 */
namespace ObmeVia {
    public class PackageUpdateKey : IPackageUpdateKey {
        private PackageUpdateKey(string packageID, string updateVersion, string packagePath, string appPath) {
            PackageID = packageID;
            UpdateVersion = updateVersion;
            PackagePath = packagePath;
            AppPath = appPath;
        }

        public string PackageID { get; private set; }

        public string UpdateVersion { get; private set; }

        public string PackagePath { get; private set; }

        public string AppPath { get; private set; }

        public void SetAppDetails(string appRootPath) {
            AppPath = appRootPath;
        }

        public long UpdateSize {
            // No size is computed here; every key reports -1.
            get { return -1; }
        }

        //========================== static ================

        public static IPackageUpdateKey Create(string packageID, string updateVersion, string packagePath, string appPath) {
            return new PackageUpdateKey(packageID, updateVersion, packagePath, appPath);
        }

        public static PackageUpdateKey Create(string packagePath, IBugUnit bugUnit) {

            PackageUpdateKey result = null;

            if (!string.IsNullOrEmpty(packagePath)) {
                string pathIxnoDexConfigXml = AppPars.IO.GetMenuConfigPath(packagePath);

                BugContainer bugContainer = new BugContainer();
                XmlMenuConfig menuConfig = XmlMenuConfig.Read(pathIxnoDexConfigXml, bugContainer);
                // Problems from reading the menu config go to the caller's bug unit under the
                // IxnoDex config code, before the null check decides whether a key is built.
                StatusDispatcher.SendBug(bugUnit, bugContainer, enumBugCode.XmlIxnoDexConfig);
                if (menuConfig != null) {
                    string packageID = menuConfig.CombinedID;

                    string updateVersion;
                    string pathVersionXml = System.IO.Path.Combine(packagePath, "version.xml");
                    // A missing or unreadable version.xml does not reject the package; only a
                    // failed menu config read does.
                    XmlVersionFile versionFile = XmlVersionFile.Read(pathVersionXml, true);
                    if (versionFile != null) {
                        updateVersion = versionFile.PackageVersion;
                    }
                    else {
                        updateVersion = "0.0";
                    }
                    result = new PackageUpdateKey(packageID, updateVersion, packagePath, string.Empty);
                }
            }
            return result;
        }

    }
}
