using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    /// <summary>
    /// Deze class is bedoelt voor het lezen van de inhoud van het input-file applist.xml
    /// Het bestand is te vinden in de Ace-directory en heeft de aanduiden van de inpackage.
    /// </summary>
    public class AppListItem
    {
        public string AppName { get; private set; }

        public string AppDir { get; private set; }

        public string AppExe{ get; private set; }

        public AppListItem(string appName, string appDir, string appExe)
        {
            AppName = appName;
            AppDir = appDir;
            AppExe = appExe;
        }

    }

    /// <summary>
    /// De class <c>XmlAppList</c> Dit is een 'inputfile'. Daarom dienen de later mogelijke afwijkingen in het formaat van de files exact
    /// gelogd te worden. Zodat er geen informatie verloren gaat.
    /// </summary>
    public class XmlAppList : XmlFileBase
    {
        public const string ndRoot = "Applications";
        public const string ndAppData = "AppData";
        public const string attAppName = "AppName";
        public const string attAppDir = "AppPath";
        public const string attAppExe = "AppExe";
        
        public bool AppListExists { get; private set; }

        private List<AppListItem> _items = new List<AppListItem>();

        /// <summary>
        /// constructor van de class.
        /// </summary>
        /// <param name="filePath">Het pad van het file dat gelezen wordt.</param>
        /// <param name="doc">Een XDocument object met de inhoud van het file</param>
        public XmlAppList(string filePath, XDocument doc)
            : base(filePath, doc)
        {
            // Records whether the file is on disk separately from the parsed document, so an
            // absent file can still yield an object with no items.
            AppListExists = System.IO.File.Exists(filePath);
            List<XElement> children = GetChildNodes(ndAppData);
            foreach (XElement item in children)
            {
                // Missing attributes become empty strings rather than null, so items are always
                // constructed.
                var appName = GetStringAttribute(item, attAppName, string.Empty);
                var appDir = GetStringAttribute(item, attAppDir, string.Empty);
                var appExe = GetStringAttribute(item, attAppExe, string.Empty);
                var appItem = new AppListItem(appName, appDir, appExe);
                _items.Add(appItem);
            }
        }

        /// <summary>
        /// Deze methode haalt de fileinformatie uit het object.
        /// </summary>
        public AppListItem GetItemFromDir(string appDir)
        {
            // Returns the first item whose directory matches using Lib.IsGelijk, or null when none
            // matches; for duplicate directories later entries are never returned.
            var rval = _items.FirstOrDefault(x => Lib.IsGelijk(x.AppDir, appDir));
            return rval;
        }

        /// <summary>
        /// deze methode leest het bestand applist in en maakt er een object van.
        /// </summary>
        /// <param name="packagePath">Het pad van het package.</param>
        /// <returns>Een XmlAppList samengesteld uit de variablen</returns>
        public static XmlAppList Read(string packagePath)
        {
            // Returns null, not an empty list, when the path is empty or the file does not exist;
            // callers must check.
            XmlAppList rval = null;
            string path = AppPars.IO.GetAppListPath(packagePath);
            if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
            {
                rval = (XmlAppList)DoRead<XmlAppList>(path);
            }
            return rval;
        }

    }
}
