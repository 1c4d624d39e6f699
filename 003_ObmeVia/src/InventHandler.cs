/*
 * Gathers product status at start-up and announces the kind of background work with its package
 * list. It can then check for internet, ask online whether updating is enabled, and write a
 * readable status report as a debug line. A static helper decides, per update task type, whether
 * the disk has enough free room for that task. Init calls the status manager's own Init before
 * reading any other status manager value.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
    public class InventHandler : IWisbaar
    {
        private Updater _parentUpdater;
        private StatusManager _statusManager;
        private StatusDispatcher _msgSender;

        /// <summary>
        /// Refreshes the free-space figures first, then applies a rule per task type. Download and
        /// usbcopy need the free percentage at or above the minimum and free size above twice the
        /// update size. Patch and install need the percentage left after the update to exceed the
        /// minimum. Snapshot, restart and any other type pass. Example for patch: free 50, update
        /// 10 and total 200 give 100*40/200 = 20, which passes when the minimum is below 20.
        /// </summary>
        public static bool TestFreeSpace(SystemInfo _systemInfo, enumUpdateTaskType taskType, PackageUpdateInfo updateinfo, FlagBase flag)
        {
            var cancontinue = true;

            // O.b.v. systeeminfo
            _systemInfo.InventFreeSpace();

            if (taskType == enumUpdateTaskType.download)  // Freespace
            {
                cancontinue = _systemInfo.PercFree >= AppPars.MinPrecFreeDiskSpace && _systemInfo.SizeFree > (2 * updateinfo.UpdateSize);
            }
            else if (taskType == enumUpdateTaskType.usbcopy)  // Freespace
            {
                cancontinue = _systemInfo.PercFree >= AppPars.MinPrecFreeDiskSpace && _systemInfo.SizeFree > (2 * updateinfo.UpdateSize);
            }
            else if (taskType == enumUpdateTaskType.snapshot)   // geen testen
            {
            }
            else if (taskType == enumUpdateTaskType.patch)
            {
                cancontinue = ((100 * (_systemInfo.SizeFree - updateinfo.UpdateSize) / _systemInfo.SizeTotal) > AppPars.MinPrecFreeDiskSpace ? true : false);
            }
            else if (taskType == enumUpdateTaskType.install)
            {
                cancontinue = ((100 * (_systemInfo.SizeFree - updateinfo.UpdateSize) / _systemInfo.SizeTotal) > AppPars.MinPrecFreeDiskSpace ? true : false);
            }
            else if (taskType == enumUpdateTaskType.restart)   // geen testen
            {
            }
            return cancontinue;
        }
        //------------------- lifecycle-----------
        public InventHandler(Updater parent, StatusDispatcher msgSender, StatusManager statusManager)
        {
            _parentUpdater = parent;
            _statusManager = statusManager;
            _msgSender = msgSender;
        }
        public void Vernietig()
        {
            _parentUpdater = null;
            _statusManager = null;
            _msgSender = null;
        }
        //---------------------------------------------
        public bool Init(enumBackgroundWork workType, bool offLine, bool shortVersion, FlagBase flag)
        {
            var cCheckInstallable = false;
            bool? hasInternet = null;
            bool? isUpdatingEnabled = null;
            // The status manager is asked to query the updating-enabled status only for
            // installation work, or for idle work while offline.
            var cUpdatingEnabledQueried = ((workType == enumBackgroundWork.installation) || (workType == enumBackgroundWork.idle && offLine));
            // ophalen van productinformatie
            var statusMgr = _statusManager;
            var msg = _statusManager.Init(cUpdatingEnabledQueried, flag);
            // An empty message from the status manager counts as success. Any text is the error,
            // and it is passed on as both the failure flag and the message.
            cCheckInstallable = string.IsNullOrEmpty(msg);

            var isPatchBlockingInstalling = statusMgr.IsPatchBlockingInstalling();
            var rootInstallControlType = statusMgr.RootInstallControlType;
            var isIxnoDexActief = statusMgr.IsIxnoDexActief();

            // The background-work message carries the updater's current setting and goes out
            // before the online query below can change isUpdatingEnabled.
            isUpdatingEnabled = _parentUpdater.IsUpdateEnabled;
            var sb = StuurVlag.Create(workType, statusMgr.CreatePackageList(), isPatchBlockingInstalling, rootInstallControlType, isUpdatingEnabled, isIxnoDexActief, statusMgr.RootOnwijsDirectory, !cCheckInstallable, msg);
            _parentUpdater.MsgSender.SendBackgroundWork(sb);

            // The internet and online enabled checks are skipped for the short version or after a
            // failed initialisation. hasInternet then stays null and is reported as unknown.
            if (!shortVersion && cCheckInstallable)
            {
                hasInternet = Utils.CheckForInternetConnection();
                if (hasInternet == true)
                {
                    isUpdatingEnabled = _parentUpdater.DoQueryUpdateEnabled(flag);
                }

            }

            var versionOnw = GetMenuVersion();

            if (!shortVersion)
            {
                //msg en versie tonen
                _msgSender.SendDebugLine(GetInitReportTekst(statusMgr, versionOnw, hasInternet, isUpdatingEnabled, cCheckInstallable, msg));
            }
            // The result reflects only the status manager initialisation, not the internet or
            // enabled checks.
            return cCheckInstallable;
        }

        /// <summary>
        /// Returns an empty string when no status manager is held, as after Vernietig.
        /// </summary>
        private string GetMenuVersion()
        {
            var version = string.Empty;

            if (_statusManager != null)
            {
                version = _statusManager.GetIxnoDexVersion();
            }
            return version;
        }

        private string GetInitReportTekst(StatusManager statusManager, string versionIxnoDex, bool? hasInternet, bool? isUpdatingEnabled, bool success, string errMsg)
        {
            var sb = @" - - - - - - - - - - - - - -" + System.Environment.NewLine;
            var regels = GetReportLines(success, statusManager.ServiceTag, versionIxnoDex,
                                                 statusManager.NameIxnoDexProcess,
                                                 statusManager.RootOnwijsDirectory,
                                                 statusManager.RootPackageID, errMsg,
                                                 statusManager.CreatePackageList(),
                                                 statusManager.HasOnlineInvent,
                                                 hasInternet, isUpdatingEnabled);
            foreach (var r in regels)
            {
                sb += r + System.Environment.NewLine;
            }
            return sb;
        }


        /// <summary>
        /// Builds the report lines in a fixed order; on failure the error message follows on its
        /// own indented line. Empty values show as unknown. Packages are joined with commas, and a
        /// null package adds an empty entry.
        /// </summary>
        private List<string> GetReportLines(bool success, string serviceTag, string versionIxnoDex, string nameIxnoDexProcess, string rootOnwijsDirectory, string rootPackage, string errorMsg, List<PackageInfo> packages, bool containsOnlineInfo, bool? hasInternet, bool? isUpdatingEnabled)
        {
            var lines = new List<string>();

            if (success)
            {
                lines.Add(@"Initialisation succeeded.");
            }
            else
            {
                lines.Add(@"Initialisation failed: ");
                lines.Add(@"  " + errorMsg);
            }
            lines.Add(" * Service tag          = " + WaardeOfOnbekend(serviceTag));
            lines.Add(@" * Root onwijsdirectory = " + WaardeOfOnbekend(rootOnwijsDirectory));
            lines.Add(@" * Process: IxnoDex  = " + WaardeOfOnbekend(nameIxnoDexProcess));
            lines.Add(@" * Root package         = " + WaardeOfOnbekend(rootPackage));
            lines.Add(@" * Packages             = " + string.Join(", ", packages.Select(x => PackageTekst(x))));
            lines.Add(@" * Version Monitor      = 5.5.7.5");
            lines.Add(@" * Version Menu         = " + WaardeOfOnbekend(versionIxnoDex));
            lines.Add(@" * Internet connection  = " + WaardeOfOnbekend(hasInternet));
            lines.Add(@" * Updating enabled     = " + WaardeOfOnbekend(isUpdatingEnabled));

            return lines;
        }

        private string WaardeOfOnbekend(string value)
        {
            return (string.IsNullOrEmpty(value) ? @"< Unknown >" : value);
        }

        private string PackageTekst(PackageInfo info)
        {
            var packageText = string.Empty;
            if (info != null)
            {
                packageText = info.PackageID + @" (" + info.PackageVersion + @")";
            }

            return packageText;
        }
        /// <summary>
        /// Maps the three states of a nullable flag to Yes, No or unknown, so a check that never
        /// ran is not shown as No.
        /// </summary>
        private string WaardeOfOnbekend(bool? value)
        {
            string res = string.Empty;
            if (value == true)
            {
                res = @"Yes";
            }
            else if (value == false)
            {
                res = @"No";
            }
            else
            {
                res = @"< Unknown >";
            }
            return res;
        }
    }
}
