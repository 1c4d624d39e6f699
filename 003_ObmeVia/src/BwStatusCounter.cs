/*
 * Carries five counters as an unchangeable status message; its default log line lists the counter
 * values one per line in a fixed order.
 */
using System;

namespace ObmeVia
{
    public class BwStatusCounter : BwStatusBase
    {
        public int NetworkCounter { get; private set; }
        public int UpdateEnabledCounter { get; private set; }
        public int OnlineUpdateCounter { get; private set; }
        public int UsbUpdateCounter { get; private set; }
        public int SendLogsCounter { get; private set; }

        public BwStatusCounter(
            int network,
            int updateEnabled,
            int onlineUpdate,
            int usbUpdate,
            int sendLogs)
        {
            NetworkCounter = network;
            UpdateEnabledCounter = updateEnabled;
            OnlineUpdateCounter = onlineUpdate;
            UsbUpdateCounter = usbUpdate;
            SendLogsCounter = sendLogs;
        }

        /// <summary>
        /// Joins the counters with Environment.NewLine in the order network, update enabled, online
        /// update, USB update, send logs. For example, the values 1, 0, 2, 0, 3 give five lines
        /// reading 1, 0, 2, 0 and 3, with no line break after the last one.
        /// </summary>
        public string GetText()
        {
            string ret =
                NetworkCounter.ToString() + Environment.NewLine +
                UpdateEnabledCounter.ToString() + Environment.NewLine +
                OnlineUpdateCounter.ToString() + Environment.NewLine +
                UsbUpdateCounter.ToString() + Environment.NewLine +
                SendLogsCounter.ToString();
            return ret;
        }

        /// <summary>
        /// Logging this status writes the block that GetText builds.
        /// </summary>
        public override string DefaultLogRegel { get { return GetText(); } }
    }
}
