/*
 * Menu node of the description tree whose single ordered child list can hold both submenus and
 * applications. AddMenu and AddApp create a child and attach it in one step, returning it so
 * callers can keep building beneath it. AppItems and MenuItems filter that list by type on every
 * enumeration. A root menu can be built from a package snapshot.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace ObmeVia
{
    public class DataTableMenu:DataTableBase
    {
        public string MenuID { get; private set; }
        public string MenuName { get; private set; }
        public string MenuLang { get; private set; }
        public string MenuVersion { get; private set; }
        
        /// <summary>
        /// Lazy LINQ query over _items: it keeps insertion order and also sees children added after
        /// the property was read.
        /// </summary>
        public IEnumerable<DataTableApp> AppItems
        {
            get
            {
                return from x in _items
                       let a = x as DataTableApp
                       where a != null
                       select a;
            }
        }
        public IEnumerable<DataTableMenu> MenuItems
        {
            get
            {
                return from x in _items
                       let m = x as DataTableMenu
                       where m != null
                       select m;
            }
        }

        private DataTableMenu(string menuID, string menuName, string menuLang, string menuVersion):base(enumDirType.menu)
        {
            this.MenuID = menuID;
            this.MenuName = menuName;
            this.MenuLang = menuLang;
            this.MenuVersion = menuVersion;
        }
        /// <summary>
        /// Only submenus take part in the seal calculation; app children are left out.
        /// </summary>
        public string GetSubMenuSeal()
        {
            return SealCalculator.CalcSubMenuSeal(MenuItems);
        }
        protected override string GetDescLine(int index)
        {
            // Ignores index, so menu lines carry no number prefix, unlike app lines; MenuLang is
            // not part of the line.
            return (this.MenuName + "  Package=" + this.MenuID + " (" + this.MenuVersion + ")");
        }

        public DataTableMenu AddMenu(string menuID, string menuName, string menuLang, string menuVersion)
        {
            DataTableMenu m = new DataTableMenu(menuID, menuName, menuLang, menuVersion);
            this._items.Add(m);
            return m;
        }

        public DataTableApp AddApp(enumRegFileStatus appRegFileStatus,
                                   string appCode, string languageCode, string appVersion,
                                   string appName, string appDir, string exeFileName, string exeVersion, 
                                   string regSealCode, string regInvalidDesc, string calcSealCode)
        {
            DataTableApp a = DataTableApp.Create(appRegFileStatus,
                                           appCode, languageCode, appVersion
                                        , appName, appDir, exeFileName, exeVersion
                                        , regSealCode, regInvalidDesc, calcSealCode);
            this._items.Add(a);
            return a;
        }

        /// <summary>
        /// Creates a menu with no parent, typically the root of a tree.
        /// </summary>
        public static DataTableMenu Create(string menuID, string menuName, string menuLang, string menuVersion)
        {
            return new DataTableMenu(menuID, menuName, menuLang, menuVersion);
        }
        /// <summary>
        /// Returns null for a null snapshot. The menu name is the last segment of PackagePath, so a
        /// package path whose last folder is Sales gives the name Sales.
        /// </summary>
        public static DataTableMenu Create(XmlSnapshot snapshot)
        {
            DataTableMenu menu = null;
            if (snapshot != null)
            {
                string id = snapshot.FullPackageID;
                string pad = Path.GetFileName(snapshot.PackagePath);
                string lang = snapshot.LanguageID;
                string ver = snapshot.PackageVersion;
                menu = new DataTableMenu(id, pad, lang, ver);
            }
            return menu;
        }
    }
}
