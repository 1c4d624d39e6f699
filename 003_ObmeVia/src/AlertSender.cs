/*
 * Sends pending product alerts from the alert table in the root onwijs directory, one web request
 * per alert, and marks each alert that was sent successfully. SendAlerts is the entry point and
 * turns any exception from the work into a bug report through the dispatcher. The flag is checked
 * before starting and again before each alert, so a cancel stops the loop between sends.
 */
using System;

namespace ObmeVia
{
    public class AlertSender : IWisbaar
    {
        private Updater _parentUpdater;
        private StatusManager _statusManager;
        protected StatusDispatcher _msgSender;
        public AlertSender(Updater parent, StatusManager statusManager, StatusDispatcher msgSender)
        {
            _parentUpdater = parent;
            _statusManager = statusManager;
            _msgSender = msgSender;
        }
        /// <summary>
        /// Drops all three references, so the object should not send alerts afterwards, because
        /// DoSendAlerts reads the status manager.
        /// </summary>
        public void Vernietig()
        {
            _parentUpdater = null;
            _statusManager = null;
            _msgSender = null;
        }
        public void SendAlerts(FlagBase flag)
        {
            try
            {
                DoSendAlerts(flag);
            }
            catch (Exception ex)
            {
                StatusDispatcher.SendBug(_msgSender, enumBugCode.TableAlertUexpected, string.Empty, ex, 1);
            }
        }

        private void DoSendAlerts(FlagBase flag)
        {
            if (flag.CanContinue)
            {
                // Initialisatie
                var tbl = XmlProductAlert.Read(_statusManager.RootOnwijsDirectory);
                // A missing table ends the work without writing any debug line.
                if (tbl != null)
                {
                    var serviceTag = _statusManager.ServiceTag;
                    var versionIxnoDex = _statusManager.GetIxnoDexVersion();
                    // te versturen alerts ophalen
                    var rows = tbl.GetAlertsToSend();
                    if (rows == null || rows.Count == 0)
                    {
                        var report = "0 alerts found.";
                        flag.MsgSender.SendDebugLine(report);
                    }
                    else
                    {
                        var ix = -1;
                        // ix starts at -1 and is raised before use, so indexes 0 to Count-1 are
                        // visited. With 3 rows the loop handles 0, 1 and 2, unless CanContinue
                        // turns false first.
                        while (ix < rows.Count - 1 && flag.CanContinue)
                        {
                            ix++;
                            var row = Lib.GetItemFromIndex<AlertData>(rows, ix, null);
                            if (row != null)
                            {
                                var ok = WebQueries.SendProductAlert(flag, row, serviceTag, versionIxnoDex);
                                if (ok)
                                {
                                    // Only a successful send is registered in the table; a failed
                                    // one is only reported.
                                    tbl.RegisterAlertSend(row);
                                }
                                var report = "Found: ";
                                report += " alert " + Lib.Kootjes(row.AlertType.ToString()) + " (" + row.EventCount.ToString() + " occurences). ";
                                report += ok ? "Alert send to LanvaTor." : "Error while sending alert.";
                                flag.MsgSender.SendDebugLine(report);
                            }
                        }
                    }
                }
            }
        }
    }
}
