/*
 * Turns a reply of item elements into PackageReg objects, each given its position, its fields, the
 * PackageInfo looked up by package key and the same set of app registrations.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryPackageRegs : XmlFileBase
    {
        private const string ndItem = "item";
        private const string ndparentPackageKey = "parent_package_key";
        private const string ndPackageKey = "package_key";
        private const string ndPackageName = "package_name";
        private const string ndPackageSeal = "appsum_seal";
        private const string ndSubMenuSeal = "submenu_seal";
        private const string ndIsNewPackage = "is_new_package";

        public XmlQryPackageRegs(string filePath, XDocument doc) : base(filePath, doc)
        {
        }

        /// <summary>
        /// Returns an empty list when the root is missing.
        /// </summary>
        public List<PackageReg> GetPackageRegs(IEnumerable<AppReg> regs, IEnumerable<PackageInfo> packages)
        {
            var packageRegs = new List<PackageReg>();
            if (RootNode != null)
            {
                // Starts at -1 and is raised before use, so the first item gets 0 and each later
                // item the next number in document order.
                var idx = -1;
                var nodes = RootNode.Elements(ndItem);

                foreach (var n in nodes)
                {
                    idx++;
                    var parentPackageKey = GetElementValue(n, ndparentPackageKey, string.Empty);
                    var packageKey = GetElementValue(n, ndPackageKey, string.Empty);
                    var packageName = GetElementValue(n, ndPackageName, string.Empty);
                    var packageSeal = GetElementValue(n, ndPackageSeal, string.Empty);
                    var subMenuSeal = GetElementValue(n, ndSubMenuSeal, string.Empty);
                    // Only the text 1 means new; 0, any other text, or a missing element (fallback
                    // 0) give false.
                    var isNewPackage = GetElementValue(n, ndIsNewPackage, "0")=="1";
                    var package = PackageInfo.GetItemFromKey(packages, packageKey);
                    var packageReg = new PackageReg(idx,parentPackageKey, packageKey, packageName, packageSeal, subMenuSeal,  isNewPackage, regs, package);
                    packageRegs.Add(packageReg);
                }
            }
            return packageRegs;
        }

        public static XmlQryPackageRegs Create(string xml)
        {
            return DoCreateFromXml<XmlQryPackageRegs>(xml, null);
        }
    }
}
