using static ObmeVia.AppPars;
using Obraro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
	/// <summary>
	/// Snapshot of the monitor state at one moment, used by the static Can and Must methods to
	/// decide whether download, install or restart may start.
	/// </summary>
	public class StuurVlag
	{
        public enumBackgroundWork CurrentWork { get; private set; }
        public bool HasAnUpdateCompletelyDownloaded { get; private set; }
        public bool IsActiefIxnoDex { get; private set; }
        public bool IsInstalling { get; private set; }
        public bool IsPriorityWaiting { get; private set; }
        public bool IsPatchBlockingInstalling { get; private set; } 
        public enumInstallControlType InstallControlType { get; private set; }

        public bool? IsUpdateEnabled { get; private set; }

        public bool InitHasError { get; private set; }
        public string InitErrMsg { get; private set; }

		private StuurVlag()
        {
        }

        public static StuurVlag Create( enumBackgroundWork currentWork, IEnumerable<PackageInfo> packages, bool isPatchBlockingInstalling, enumInstallControlType installControlType, bool? isUpdateEnabled, bool isActiefIxnoDex, string rootOnwijsDirectory, bool initHasError, string initErrMsg)
        {
            StuurVlag result = null;

            result = new StuurVlag();

            result.CurrentWork = currentWork;
            result.InitHasError  = initHasError;
            result.InitErrMsg  = initErrMsg;

            result.IsPatchBlockingInstalling = isPatchBlockingInstalling;
            result.InstallControlType = installControlType;

            result.IsInstalling = PackageInfo.IsInstalling(packages);
            result.IsPriorityWaiting = PackageInfo.CalcPriorityWaiting(packages, rootOnwijsDirectory);
            // True when at least one package has a completely downloaded update.
            result.HasAnUpdateCompletelyDownloaded = PackageInfo.SelectDownloadedUpdates(packages).Count() > 0;

            result.IsUpdateEnabled = isUpdateEnabled;
            result.IsActiefIxnoDex = isActiefIxnoDex;

            return result;
        }

        public static bool CanStartDownload(StuurVlag initResult)
        {
            // IsUpdateEnabled null counts as enabled; only an explicit false blocks. initResult
            // must not be null here, unlike in CanStartInstall.
            return !initResult.IsInstalling && initResult.IsUpdateEnabled != false;
        }

        public static bool CanStartInstall(StuurVlag initResult, bool ignorePriorityUpdate)
        {
            bool result = false;

            if (initResult != null)
            {
                // A blocking patch always forbids installing. Otherwise an install already running
                // may go on, and a new one needs a downloaded update, no waiting priority update
                // (unless ignored) and updates not disabled.
                result = !initResult.IsPatchBlockingInstalling && (initResult.IsInstalling || (initResult.HasAnUpdateCompletelyDownloaded && (ignorePriorityUpdate || !initResult.IsPriorityWaiting) && initResult.IsUpdateEnabled != false));
            }

            return result;
        }

        public static bool CanStartRestart(StuurVlag initResult)
        {
            // A restart may start only while a priority update is waiting; curVlag must not be
            // null.
            return initResult.IsPriorityWaiting;
        }

        public static bool MustContinueInstalling(StuurVlag curVlag,  StuurVlag prevVlag, bool isRestartVoltooid, bool isInstallAll)
        {
            // Continues only in install-all mode, with nothing else running, after a restart or a
            // previous installation pass, when installing is allowed with priority not ignored.
            return isInstallAll &&                                                                                     // altijd doorgaan in dit geval, dat is het punt.
                   curVlag != null &&                                                                                  // je bent er nog
                   (isRestartVoltooid || (prevVlag != null && prevVlag.CurrentWork == enumBackgroundWork.installation)) && // als het onze taak is, dan bedoel ik ook de eventuele restart die we ermee hebben veroorzaakt. Dan hoef je de final update (patch) niet 2 keer te doen
                   curVlag.CurrentWork == enumBackgroundWork.idle &&                                                   // er wordt niks anders gedaan op dit moment
                   CanStartInstall(curVlag, false);                                                                    // kan installen dus, niet meer waiten
        }

        public static bool MustContinueRestart(StuurVlag curVlag, StuurVlag prevVlag, bool isInstallAll)
        {
            // Same as above but for a restart, and it needs the previous state to have been
            // installing; a finished restart alone is not enough.
            return isInstallAll &&                                                                                     // altijd doorgaan in dit geval, dat is het punt.
                   curVlag != null &&                                                                                  // je bent er nog
                   prevVlag != null && prevVlag.CurrentWork == enumBackgroundWork.installation &&                      // de vorige package werd geinstalleerd
                   curVlag.CurrentWork == enumBackgroundWork.idle &&                                                   // er wordt niks anders gedaan op dit moment
                   CanStartRestart(curVlag);                                                                    // kan installen dus, niet meer waiten
        }
	}
}
