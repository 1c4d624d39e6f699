/*
 * Resolves the monitor configuration path and the service tag used to start monitoring. A
 * non-empty argument always wins. Otherwise the value comes from the shortcut file when
 * XmlShortCut.Read returns one, and from the default config path or Utils.ReadServiceTag(null)
 * only when it returns none.
 */
namespace ObmeVia
{
    public class MonitorStartInfo
    {
        public string ServiceTag { get; private set; }
        public string MonitorConfigPath { get; private set; }

        private MonitorStartInfo(string monitorConfigPath, string serviceTag)
        {
            this.ServiceTag = serviceTag;
            this.MonitorConfigPath = monitorConfigPath;
        }

        public static MonitorStartInfo Create(string monitorConfigPath="", string serviceTag="")
        {
            string svcTag = string.Empty;
            string path = string.Empty;

            XmlShortCut shortCut = XmlShortCut.Read();
            if(shortCut!=null)
            {
                // Once a shortcut is read, its values are used even if they are empty; the
                // defaults below are not consulted.
                path = string.IsNullOrEmpty(monitorConfigPath) ? shortCut.MonitorConfig : monitorConfigPath;
                svcTag = string.IsNullOrEmpty(serviceTag) ? shortCut.ServiceTag : serviceTag;
            }
            else
            {
                path = string.IsNullOrEmpty(monitorConfigPath) ? AppPars.IO.GetDefaultMonitorConfigPath() : monitorConfigPath;
                svcTag = string.IsNullOrEmpty(serviceTag) ? Utils.ReadServiceTag(null) : serviceTag;
            }

            return new MonitorStartInfo(path, svcTag);
        }

    }
}
