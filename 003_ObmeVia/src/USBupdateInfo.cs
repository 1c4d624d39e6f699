/*
 * Describes one update folder found on another drive: the package ID, the version taken from the
 * folder's own name, and the folder path. Create and AddIfNew keep the scan's list limited to
 * folders named as versions, with one entry per package and version.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObmeVia
{
    public class USBupdateInfo
    {
        public string PackageID { get; private set; }
        public string Version { get; private set; }
        public string PackageUpdatePath { get; private set; }

        /// <summary>
        /// Every USB update is treated as the update route.
        /// </summary>
        public enumUpdateRoute Route => enumUpdateRoute.update;

        //===================================================================================
        private USBupdateInfo(string packageID, string version, string path)
        //===================================================================================
        {
            PackageID = packageID;
            Version = version;
            PackageUpdatePath = path;
        }

        //===================================================================================
        public static USBupdateInfo Create(string packageID, string udpatePath) 
        //===================================================================================
        {
            // Returns null for an empty path or when the last folder name is not a version; e.g.
            // ...\ObraroUpdate\wk\1.2.0 gives version 1.2.0 if VersionHelper accepts it.
            USBupdateInfo info = null;
            if (!string.IsNullOrEmpty(udpatePath))
            {
                string version = Path.GetFileName(udpatePath);
                if (VersionHelper.IsVersion(version))
                {
                    info = new USBupdateInfo(packageID, version, udpatePath);
                }
            }
            return info;
        }

        //===================================================================================
        public static void AddIfNew(List<USBupdateInfo> infoLijst, USBupdateInfo info)
        //===================================================================================
        {
            // Pairs compare by exact, case-sensitive string equality, so the first entry for a
            // package and version is kept. For example, 1.2.0 found under both ObraroUpdate and
            // ObraroUpdates appears once. A null list or item is ignored.
            if (infoLijst != null && info != null)
            {
                USBupdateInfo vhInfo = infoLijst.FirstOrDefault(x => ((info.PackageID == x.PackageID) && (info.Version == x.Version)));
                if (vhInfo == null)
                {
                    infoLijst.Add(info);
                }
            }
        }


    }
}
