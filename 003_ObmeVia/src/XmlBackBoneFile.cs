/*
 * Saves and loads a menu tree of DataTableMenu and DataTableApp objects as XML under a BackBone
 * root element, with ServiceTag and SnapShotDate kept as attributes of that root. Create starts an
 * empty document and writes the tree depth first through ItemToXml, MenuToXml and AppToXml, so
 * each menu element holds its own submenus and apps in item order. Read loads an existing file,
 * and GetRootMenu rebuilds the objects by walking the first Menu element through XmlToItem,
 * XmlToMenu and XmlToApp. The writer and the reader share the name constants below, so the two
 * sides only line up while those names stay the same.
 */
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ObmeVia
{
    public class XmlBackBoneFile : XmlFileBase
    {
        /// <summary>
        /// Element and attribute names used by both writing and reading; renaming one makes files
        /// written earlier read back with the fallback values instead.
        /// </summary>
        public const string ndRoot = "BackBone";

        public const string attServiceTag = "ServiceTag";
        public const string attSnapShotDate = "SnapShotDate";

        public const string ndMenu = "Menu";

        public const string attMenuID = "MenuID";
        public const string attMenuName = "MenuName";
        public const string attMenuLanguageCode = "LanguageCode";
        public const string attMenuVersion = "MenuVersion";
        /// <summary>
        /// Written from GetSubMenuSeal in MenuToXml, but XmlToMenu does not read it, so a loaded
        /// menu is rebuilt from id, name, language and version only.
        /// </summary>
        public const string attSubMenuSeal = "SubMenuSeal";

        public const string ndApp = "App";

        public const string attAppRegFileStatus = "AppRegFileStatus";
        public const string attAppCode = "AppCode";
        /// <summary>
        /// Same text as attMenuLanguageCode; they do not clash because Menu and App are separate
        /// elements.
        /// </summary>
        public const string attAppLanguageCode = "LanguageCode";
        public const string attAppVersion = "AppVersion";
        public const string attAppName = "AppName";
        public const string attAppDir = "AppDir";
        public const string attExeFileName = "ExeFileName";
        public const string attExeFileVersion = "ExeFileVersion";
        public const string attAppRegSealCode = "AppRegSealCode";
        public const string attRegInvalidDesc = "AppRegInvalidDesc";
        public const string attCalcSealCode = "CalcSealCode";

        public XmlBackBoneFile(string filePath, XDocument doc) : base(filePath, doc)
        {

        }

        /// <summary>
        /// Only the first Menu child of the root is passed, with no target, so it becomes a new
        /// top-level menu; with no Menu element XmlToItem gets null and returns null.
        /// </summary>
        public DataTableMenu GetRootMenu()
        {
            return XmlToItem(RootNode.Element(ndMenu), null);
        }

        public string ServiceTag
        {
            get { return GetStringAttribute(RootNode, attServiceTag, string.Empty); }
            set { SetStringAttribute(RootNode, attServiceTag, value); }
        }

        public string SnapShotDate
        {
            get { return GetStringAttribute(RootNode, attSnapShotDate, string.Empty); }
            set { SetStringAttribute(RootNode, attSnapShotDate, value); }
        }

        /// <summary>
        /// Yields an empty string when backbone is null or has no root menu.
        /// </summary>
        public static string GetBackBoneDesc(XmlBackBoneFile backbone, string prefix = "")
        {
            var buffer = string.Empty;
            if (backbone != null)
            {
                var root = backbone.GetRootMenu();
                if (root != null) buffer = root.GetDesc(prefix);
            }
            return buffer;
        }

        /// <summary>
        /// A null root leaves the document with only its BackBone element; otherwise the whole tree
        /// is written beneath it.
        /// </summary>
        public static XmlBackBoneFile Create(string filePath, DataTableMenu root)
        {
            var xmlFile = DoCreateEmpty<XmlBackBoneFile>(ndRoot, filePath, null);
            if (root != null) ItemToXml(xmlFile.RootNode, root);
            return xmlFile;
        }

        /// <summary>
        /// Returns null without calling DoRead when path is null, empty or names no existing file.
        /// </summary>
        public static XmlBackBoneFile Read(string path, IBugUnit bugUnit = null)
        {
            XmlBackBoneFile backBone = null;
            if (!string.IsNullOrEmpty(path) && File.Exists(path)) backBone = DoRead<XmlBackBoneFile>(path, bugUnit);
            return backBone;
        }

        /// <summary>
        /// A menu gets its own element and its Items are written into it, so XML nesting mirrors
        /// the object tree; apps go into the current parent, and any other DataTableBase kind is
        /// skipped.
        /// </summary>
        private static void ItemToXml(XElement parent, DataTableBase src)
        {
            if (parent != null && src != null)
            {
                if (src is DataTableMenu)
                {
                    var ndMenu = MenuToXml(parent, src as DataTableMenu);
                    foreach (DataTableBase o in src.Items) ItemToXml(ndMenu, o);
                }
                else if (src is DataTableApp)
                    AppToXml(parent, src as DataTableApp);
            }
        }

        private static XElement MenuToXml(XElement parent, DataTableMenu src)
        {
            var menu = new XElement(ndMenu);
            menu.SetAttributeValue(attMenuID, src.MenuID);
            menu.SetAttributeValue(attMenuName, src.MenuName);
            menu.SetAttributeValue(attMenuLanguageCode, src.MenuLang);
            menu.SetAttributeValue(attMenuVersion, src.MenuVersion);
            menu.SetAttributeValue(attSubMenuSeal, src.GetSubMenuSeal());
            parent.Add(menu);
            return menu;
        }

        private static void AppToXml(XElement parent, DataTableApp src)
        {
            var app = new XElement(ndApp);
            // SetAttributeValue turns each value into text, so the status enum is written by name;
            // a null value leaves that attribute out.
            app.SetAttributeValue(attAppRegFileStatus, src.AppRegFileStatus);
            app.SetAttributeValue(attAppCode, src.AppCode);
            app.SetAttributeValue(attAppLanguageCode, src.LanguageCode);
            app.SetAttributeValue(attAppVersion, src.AppVersion);
            app.SetAttributeValue(attAppName, src.AppName);
            app.SetAttributeValue(attAppDir, src.AppDir);
            app.SetAttributeValue(attExeFileName, src.ExeFileName);
            app.SetAttributeValue(attExeFileVersion, src.ExeVersion);
            app.SetAttributeValue(attAppRegSealCode, src.RegSealCode);
            app.SetAttributeValue(attRegInvalidDesc, src.RegInvalidDesc);
            app.SetAttributeValue(attCalcSealCode, src.CalcSealCode);
            parent.Add(app);
        }

        /// <summary>
        /// Returns the menu built for a Menu node, or trg unchanged for an App or null node; the
        /// recursive calls ignore the result because each child attaches itself to ret through
        /// AddMenu or AddApp.
        /// </summary>
        private static DataTableMenu XmlToItem(XElement srcNode, DataTableMenu trg)
        {
            var ret = trg;
            if (srcNode != null)
            {
                if (srcNode.Name == ndMenu)
                {
                    ret = XmlToMenu(srcNode, trg);
                    foreach (XElement n in srcNode.Nodes()) XmlToItem(n, ret);
                }
                else if (srcNode.Name == ndApp)
                    XmlToApp(srcNode, trg);
            }
            return ret;
        }

        private static DataTableMenu XmlToMenu(XElement node, DataTableMenu trg)
        {
            DataTableMenu ret = null;
            var id = GetStringAttribute(node, attMenuID, string.Empty);
            var name = GetStringAttribute(node, attMenuName, string.Empty);
            var lang = GetStringAttribute(node, attMenuLanguageCode, string.Empty);
            var version = GetStringAttribute(node, attMenuVersion, string.Empty);
            // With no target the menu becomes a standalone root; otherwise it is added under trg,
            // and the new child is the parent for deeper nodes.
            if (trg == null) ret = DataTableMenu.Create(id, name, lang, version);
            else ret = trg.AddMenu(id, name, lang, version);

            return ret;
        }

        private static void XmlToApp(XElement node, DataTableMenu trg)
        {
            // An App with no enclosing menu is dropped, since there is nothing to add it to.
            if (trg != null)
            {
                var regFileStatus = GetEnumAttribute<enumRegFileStatus>(node, attAppRegFileStatus, enumRegFileStatus.None);
                var code = GetStringAttribute(node, attAppCode, string.Empty);
                var lang = GetStringAttribute(node, attAppLanguageCode, string.Empty);
                var name = GetStringAttribute(node, attAppName, string.Empty);
                var dir = GetStringAttribute(node, attAppDir, string.Empty);
                var version = GetStringAttribute(node, attAppVersion, string.Empty);
                var exeName = GetStringAttribute(node, attExeFileName, string.Empty);
                var exeversion = GetStringAttribute(node, attExeFileVersion, string.Empty);
                var regSealCode = GetStringAttribute(node, attAppRegSealCode, string.Empty);
                var regInvDesc = GetStringAttribute(node, attRegInvalidDesc, string.Empty);
                var calcSealCode = GetStringAttribute(node, attCalcSealCode, string.Empty);
                // AddApp takes version before name, unlike the attribute order on the element, so
                // the arguments follow its parameter order rather than the XML order.
                trg.AddApp(regFileStatus, code, lang, version, name, dir, exeName, exeversion, regSealCode, regInvDesc,
                    calcSealCode);
            }
        }
    }
}
