// Stand-in for the SimpleWifi library (Windows Native Wifi API), which no registry serves. It
// holds only the members TormeDex calls, for a machine without a Wi-Fi device: no access points are
// found and the status is Disconnected.
using System.Collections.Generic;

namespace SimpleWifi
{
    public enum WifiStatus
    {
        Disconnected,
        Connected
    }

    public class Wifi
    {
        public WifiStatus ConnectionStatus
        {
            get { return WifiStatus.Disconnected; }
        }

        /// <summary>
        /// The access points the Wi-Fi device sees; without a device the list is empty.
        /// </summary>
        public List<AccessPoint> GetAccessPoints()
        {
            return new List<AccessPoint>();
        }
    }
}
