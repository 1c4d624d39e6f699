/*
 * Loads the shortcut configuration beside the running executable and exposes its ServiceTag and
 * MonitorConfig element values, each empty when missing. MonitorConfig is adjusted so that a value
 * naming a data folder points at the monitorconfig.xml file inside it.
 */
using System.IO;
using System.Xml.Linq;


namespace ObmeVia
{
    /// <summary>
    /// Config data used for automatic monitor configuration at USB insertion
    /// </summary>
    public class XmlShortCut : XmlFileBase
    {   // Format of the configuration file
        public const string ndServiceTag = "ServiceTag";
        public const string ndMonitorConfig = "MonitorConfig";

        public string ServiceTag { get; private set; }
        public string MonitorConfig { get; private set; }

        //===================================================================================
        public XmlShortCut(string filePath, XDocument doc) : base(filePath, doc)
        //===================================================================================
        {
            ServiceTag = GetElementValue(ndServiceTag, string.Empty);
            MonitorConfig = GetElementValue(ndMonitorConfig, string.Empty);

            // Compat: als een gebruiker hierin incorrect is, wordt het toch geaccepteerd:
            if (Path.GetFileName(Lib.StripEnd(MonitorConfig, @"\")) == "data")
            {
                // Example: C:\cfg\data\ matches once its trailing backslash is stripped and
                // becomes C:\cfg\data\monitorconfig.xml; a value naming any other file or folder
                // is kept as given.
                MonitorConfig = Path.Combine(MonitorConfig, "monitorconfig.xml");
            }
        }

        #region static

        //===================================================================================
        public static XmlShortCut Read()
        //===================================================================================
        {
            // Returns null when no path is configured or the file does not exist, so a missing
            // configuration reads as absent rather than as an error.
            XmlShortCut result = null;
            string path = ShortCutConfigPath();
            if (!string.IsNullOrEmpty(path))
            {
                if (File.Exists(path))
                {
                    result = DoRead<XmlShortCut>(path);
                }
            }
            return result;
        }

        //===================================================================================
        public static bool Exists()
        //===================================================================================
        {
            // Checks the same path Read uses, without loading the file.
            return File.Exists(ShortCutConfigPath());
        }

        //===================================================================================
        public static string ShortCutConfigPath()
        //===================================================================================
        {
            // The location is worked out from the executable's directory on every call.
            return AppPars.IO.GetShortCutConfigPath(Utils.GetExeDirectory());
        }

        #endregion static
    }
}
