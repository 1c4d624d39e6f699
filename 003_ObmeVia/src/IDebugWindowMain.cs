/*
 * Sink for the debug window: log lines, status texts, counter list, download progress and package
 * info.
 */
namespace ObmeVia {
    public interface IDebugWindowMain {
        void AddLogRegel(string regel);
        void VulLogTekst(string oms);
        void VulUpdateTekst(string oms);
        void VulCounterLijst(string values);
        void VulDownloadProgress(double value);
        void VulPackageInfo(System.Collections.Generic.IEnumerable<PackageInfo> packages, string installedUpdates, bool containsOnlineInfo);
    }
}
