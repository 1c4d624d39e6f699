/*
 * Wraps SimpleWifi calls for the Wi-Fi screens: it scans access points sorted strongest first,
 * finds one by its exact name, and connects with a password only when one is required. A scan
 * failure is shown in a message box and returned to the caller as null.
 */
namespace TormeDex
{
    using SimpleWifi;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xaml;
    using System.Windows;
    static class ConnectionHandler
    {
        public static IEnumerable<AccessPoint> getListOfNetworks(Wifi wifi)
        {
            Console.WriteLine("\r\n-- Access point list --");
            IEnumerable<AccessPoint> accessPoints = null;
            try
            {
                // OrderByDescending is deferred, so each later enumeration of the returned
                // sequence sorts the scanned list again.
                accessPoints = wifi.GetAccessPoints().OrderByDescending(ap => ap.SignalStrength);
                int index = 0;
                foreach (var ap in accessPoints)
                {
                    Console.WriteLine($"{index++}. {ap.Name} {ap.SignalStrength}% Connected: {ap.IsConnected}");
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


            return accessPoints;
        }

        public static bool connectToNetwork(bool overwriteSettings, AccessPoint selectedAccesspoint, string password)
        {
            AuthRequest authRequest = new AuthRequest(selectedAccesspoint);

            if(authRequest.IsPasswordRequired)
            {
                authRequest.Password = password;
            }

            selectedAccesspoint.Connect(authRequest, overwriteSettings);

            // Success is read from IsConnected after Connect returns, not from Connect's own
            // return value.
            if(selectedAccesspoint.IsConnected)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static AccessPoint SearchForAccessPoint(string networkname, Wifi wifi)
        {
            IEnumerable<AccessPoint> accessPoints = wifi.GetAccessPoints().OrderByDescending(ap => ap.SignalStrength);

            foreach(AccessPoint ap in accessPoints)
            {
                // Because the list is sorted by signal, the strongest of several access points
                // sharing a name is returned; no exact, case-sensitive match gives null.
                if(ap.Name == networkname)
                {
                    return ap;
                }
            }
            return null;
        }
    }
}
