// Stand-in for the SimpleWifi library (see Wifi.cs): an access point seen by the Wi-Fi device.
using System;

namespace SimpleWifi
{
    public class AccessPoint
    {
        internal AccessPoint(string name, uint signalStrength, bool isSecure, bool hasProfile)
        {
            Name = name;
            SignalStrength = signalStrength;
            IsSecure = isSecure;
            HasProfile = hasProfile;
        }

        public string Name { get; }

        /// <summary>
        /// Signal quality in percent.
        /// </summary>
        public uint SignalStrength { get; }

        public bool IsSecure { get; }

        public bool HasProfile { get; }

        public bool IsConnected { get; }

        /// <summary>
        /// Without a Wi-Fi device no connection is made, so the result is false.
        /// </summary>
        public bool Connect(AuthRequest request, bool overwriteProfile = false)
        {
            return IsConnected;
        }

        public void ConnectAsync(AuthRequest request, bool overwriteProfile = false, Action<bool> onConnectComplete = null)
        {
            onConnectComplete?.Invoke(Connect(request, overwriteProfile));
        }
    }
}
