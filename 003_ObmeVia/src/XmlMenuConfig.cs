/*
 * Reads and writes the menu configuration XML, whose root element carries package ID, country,
 * version and an optional install control type as attributes. The constructor reads ID, country
 * and control type once, while PackageVersion reads and writes its attribute on every access. The
 * static helpers do the same work directly on a file path without keeping an instance. ID, country
 * and version together feed the release key.
 */
using System.Xml.Linq;

namespace ObmeVia
{ // start van namespace

    /// <summary>
    /// Menu configuratiebestand: het bevat pakket-ID, land, versie en install control type.
    /// </summary>
    public class XmlMenuConfig : XmlFileBase
    {   // Format van het configuratiebestand                    example of attribute value:
        public const string ndMenu  = "Menu";
        public const string atPackageID = "PackageID";          // "wk"/"wk-tab"/"os"/"os-tab"/"tz"/"tz-tab" // required
        public const string atPackageCountry = "PackageCountry";// "NL"/"DE" // required
        public const string atPackageVersion = "PackageVersion";// "1.1.0" // required
        public const string atInstallControlType = "InstallControlType";  // InstallControlType="Tablet" // optional value="Phone" or value="Pc" or value="Tablet"
        /// <summary>
        /// Set only in the constructor, so later attribute changes in the document are not
        /// reflected here, unlike PackageVersion.
        /// </summary>
        public string PackageID { get; private set; }
        public string PackageCountry { get; private set; }
        public enumInstallControlType InstallControlType { get; private set; }


        //===================================================================================
        public XmlMenuConfig(string filePath, XDocument doc) : base(filePath, doc)
        //===================================================================================
        {
            PackageID = GetStringAttribute(RootNode, atPackageID, string.Empty);
            PackageCountry = GetStringAttribute(RootNode, atPackageCountry, string.Empty);
            InstallControlType = DoGetInstallControlType(RootNode);
        }

        //===================================================================================
        public string PackageVersion
        //===================================================================================
        {
            get
            {
                // A missing attribute gives 0.0 and a bare 0 is widened to 0.0; any other value is
                // returned as stored.
                string res = GetStringAttribute(RootNode, atPackageVersion, "0.0");
                res = (res == "0") ? "0.0" : res;
                return res;
            }
            set
            {
                SetStringAttribute(RootNode, atPackageVersion, value);
            }
        }


        //===================================================================================
        public string CombinedID
        //===================================================================================
        {
            get
            {
                // Empty unless both ID and country are set; e.g. wk and NL give wk_NL.
                string policyID = string.Empty;
                if ((!string.IsNullOrEmpty(PackageID)) && (!string.IsNullOrEmpty(PackageCountry)))
                {
                    policyID = PackageID + "_" + PackageCountry;
                }
                return policyID;
            }
        }

        //===================================================================================
        public string GetReleaseKey()
        //===================================================================================
        {
            // Uses the live PackageVersion, so a version set since loading is included.
            return Utils.GetAppKey(PackageID, PackageCountry, PackageVersion);
        }

        //===================================================================================
        public void SaveBeautified()
        //===================================================================================
        {
            // Writes the current document, with any attribute changes made since loading, as
            // formatted text to its own path.
            string xml = _xDoc.ToString();
            xml = BeautifyXml(xml);
            DoWriteFile(FilePath, xml);
        }

        #region static

        //===================================================================================
        public static XmlMenuConfig Read(string path, IBugUnit bugUnit = null)
        //===================================================================================
        {
            return DoRead<XmlMenuConfig>(path, bugUnit);
        }

        //===================================================================================
        public static enumInstallControlType GetInstallControlType(string path, enumInstallControlType defaultValue)
        //===================================================================================
        {
            // Falls back to defaultValue only when no document can be read; a readable file
            // without the attribute uses the package-ID rule instead.
            enumInstallControlType result = defaultValue;
            XDocument xDoc = GetXDoc(path,null);
            if (xDoc != null)
            {
                result = DoGetInstallControlType(xDoc.Root);
            }
            return result;
        }

        //===================================================================================
        public static string GetPackageVersion(string path)
        //===================================================================================
        {
            // Same 0 to 0.0 rule as PackageVersion, also giving 0.0 when the file cannot be read.
            string res = "0.0";
            XDocument xDoc = GetXDoc(path,null);
            if (xDoc != null)
            {
                res = GetStringAttribute(xDoc.Root, atPackageVersion, "0.0");
                res = (res == "0") ? "0.0" : res;
            }
            return res;
        }

        //===================================================================================
        public static void SetPackageVersion(string path, string newVersion)
        //===================================================================================
        {
            XDocument xDoc = GetXDoc(path,null);
            // Writes the document back unformatted, unlike SaveBeautified; an unreadable file is
            // left untouched.
            if (xDoc?.Root != null)
            {
                xDoc.Root.Attribute(atPackageVersion).Value = newVersion;
                DoWriteFile(path, xDoc.ToString());
            }
        }

        //===================================================================================
        private static enumInstallControlType DoGetInstallControlType(XElement rootNode)
        //===================================================================================
        {
            // Example: PackageID os-tab defaults to Tablet and os to Phone; an explicit
            // InstallControlType attribute overrides either.
            string packageID = GetStringAttribute(rootNode, atPackageID, string.Empty);
            enumInstallControlType defaultValue = IsTablet(packageID) ? enumInstallControlType.Tablet : enumInstallControlType.Phone;
            return GetEnumAttribute<enumInstallControlType>(rootNode, atInstallControlType, defaultValue);
        }

        //===================================================================================
        private static bool IsTablet(string packageID)
        //===================================================================================
        {
            bool result = false;
            if (!string.IsNullOrEmpty(packageID))
            {
                // The suffix test ignores case, so WK-TAB also counts as a tablet package.
                result = packageID.EndsWith("-tab", System.StringComparison.InvariantCultureIgnoreCase);
            }
            return result;
        }

        //===================================================================================
        public static string GetReleaseKeyFromObraroRoot( string obraroRootDirectory)
        //===================================================================================
        {
            // Returns an empty string for an empty root or when the menu config at that root
            // cannot be read.
            string result = string.Empty;
            if (!string.IsNullOrEmpty(obraroRootDirectory))
            {
                string path = AppPars.IO.GetMenuConfigPath(obraroRootDirectory);
                XmlMenuConfig xMenu = Read(path);
                if (xMenu != null)
                {
                    result = xMenu.GetReleaseKey();
                }
            }
            return result;
        }


        #endregion static

    }
} // end of namespace
