/*
 * Collects system details for logging and reporting. It captures the service tag, Windows release,
 * root package ID and version, and the IxnoDex file versions once at construction. Disk sizes
 * start at -1, meaning not measured. The total disk size is measured once in the constructor,
 * while free space and the Download and Zentatra folder sizes are measured again on each
 * InventSizes call. GetLogLine turns these figures into a multi-line text.
 */
using System;
using System.IO;
using System.Linq;

namespace ObmeVia {
    public class SystemInfo {
        private string _onwijsRootDirectory;

        private long _sizeTotal;
        private long _sizeFree;

        private long _sizeDownload;
        private long _sizeZentaTra;
        private long _sizeWinOld;

        public string ServiceTag { get; private set; }

        public string WindowsVersion { get; private set; }

        public string MenuVersion { get; private set; }

        public string MonitorStarterVersion { get; private set; }

        public string MonitorVersion { get; private set; }

        public string SoftwareVersion { get; private set; }

        public string SoftwareRootPackageID { get; private set; }

        //
        public SystemInfo(string onwijsRootDirectory, string serviceTag, string pathIxnoDex) {
            _onwijsRootDirectory = onwijsRootDirectory;
            this.ServiceTag = serviceTag;
            this.WindowsVersion = Lib.GetReleaseId();

            PackageInfo rootPackageInfo = PackageInfo.Create(onwijsRootDirectory);
            // When no root package can be read, version and ID both read "<UNKNOWN>".
            string softwareVersion = (rootPackageInfo != null ? rootPackageInfo.PackageVersion : "<UNKNOWN>");
            string rootPackageId = (rootPackageInfo != null ? rootPackageInfo.PackageID : "<UNKNOWN>");

            string monitorExeVersion = VersionHelper.GetFileVersion(pathIxnoDex);
            string monitorStarterExeVersion = Utils.GetMonitorStarterVersion(pathIxnoDex);

            this.MonitorVersion = "5.5.7.5";
            this.MenuVersion = monitorExeVersion;
            this.MonitorStarterVersion = monitorStarterExeVersion;
            this.SoftwareVersion = softwareVersion;
            this.SoftwareRootPackageID = rootPackageId;

            _sizeTotal = -1;
            _sizeFree = -1;
            _sizeDownload = -1;
            _sizeZentaTra = -1;
            _sizeWinOld = -1;

            _sizeTotal = Utils.GetTotalDiskSpace(_onwijsRootDirectory);
        }
        public long SizeFree { get { return _sizeFree; } }

        public string SizeFreeDesc { get { return Utils.BytesToOms(_sizeFree); } }

        public long SizeTotal { get { return _sizeTotal; } }

        public string SizeTotalDesc { get { return Utils.BytesToOms(_sizeTotal); } }

        public double PercFree {
            // Free space as a percentage of the total. For example, 50 free of 200 gives 25.0.
            // PercFreeDesc truncates, so 25.9 shows as "25".
            get { return 100.0 * ((double)_sizeFree / _sizeTotal); }
        }

        public string PercFreeDesc {
            get { return ((int)this.PercFree).ToString(); }
        }

        public long SizeDownload { get { return _sizeDownload; } }

        public string SizeDownloadDesc { get { return Utils.BytesToOms(_sizeDownload); } }

        public long SizeZentaTra { get { return _sizeZentaTra; } }

        public string SizeZentaTraDesc { get { return Utils.BytesToOms(_sizeZentaTra); } }

        public long SizeWinOld { get { return _sizeWinOld; } }

        public string SizeWinOldDesc { get { return Utils.BytesToOms(_sizeWinOld); } }

        public void InventFreeSpace() {
            _sizeFree = Utils.GetTotalFreeSpace(_onwijsRootDirectory);
        }

        public string GetLogLine(bool inventFirst) {
            if (inventFirst) {
                this.InventSizes();
            }
            // Each folder line is added only when its size is zero or more, so unmeasured folders
            // still at -1 are left out.
            return "Free disk size = " + this.SizeFreeDesc + " (" + this.PercFreeDesc + " %) of " + this.SizeTotalDesc +
                (_sizeDownload >= 0 ? Environment.NewLine + "Size of download directory = " + this.SizeDownloadDesc : string.Empty) +
                (_sizeZentaTra >= 0 ? Environment.NewLine + "Size of zentatra directory = " + this.SizeZentaTraDesc : string.Empty) +
                (_sizeWinOld >= 0 ? Environment.NewLine + "Size of windows.old directory = " + this.SizeWinOldDesc : string.Empty);
        }

        //
        public void InventSizes() {
            InventFreeSpace();
            string curOnwijsRootDir = _onwijsRootDirectory;
            string dataDir = Path.Combine(curOnwijsRootDir, "data");

            // Windows.old is reset to -1 on every measurement, so its line never appears. Download
            // becomes 0 when no Download folder exists.
            _sizeWinOld = -1;
            _sizeDownload = 0;

            string downloadMap = FindFirstSubDir(curOnwijsRootDir, "Download");
            if (!string.IsNullOrEmpty(downloadMap)) {
                _sizeDownload = Utils.BytesInDir(downloadMap);
            }
            // Zentatra is only measured when the data folder exists; otherwise it keeps its
            // previous value, which is -1 from the constructor.
            if (Directory.Exists(dataDir)) {
                //
                _sizeZentaTra = 0;
                string zentatraMap = FindFirstSubDir(dataDir, "Zentatra");
                if (!string.IsNullOrEmpty(zentatraMap)) {
                    _sizeZentaTra = Utils.BytesInDir(zentatraMap);
                }
            }
        }

        private string FindFirstSubDir(string onwijsRootDir, string folderName) {
            // Searches the whole tree and picks the match with the fewest path segments. For
            // example, root\Download wins over root\PkgA\Download. The result is null when there
            // is no match, and the search throws if the start directory does not exist.
            string[] subDirs = Directory.GetDirectories(onwijsRootDir, folderName, SearchOption.AllDirectories);
            string result = subDirs.OrderBy(x => Path.GetFullPath(x).Split(Path.DirectorySeparatorChar).Length).FirstOrDefault();
            return result;
        }
    }
}
