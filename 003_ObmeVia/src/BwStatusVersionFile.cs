/*
 * Keeps the key values read from a version file (version ID, patch flag, target version and
 * download size) together with the update key, task type and route. It is a plain holder and,
 * unlike the BwStatus classes, does not derive from BwStatusBase.
 */
using static ObmeVia.AppPars;

namespace ObmeVia
{
    /// <summary>
    /// Bevat de belangrijke informatie uit een versionfile
    /// </summary>
    public class BwStatusVersionFile
    {
        public IPackageUpdateKey UpdateInfo { get; private set; }
        public enumUpdateTaskType UpdateTaskType { get; private set; }
        public enumUpdateRoute UpdateRoute { get; private set; }

        public string VersionID { get; private set; }
        public bool IsPatch { get; private set; }
        public string TargetVersion { get; private set; }
        public long DownloadSize { get; private set; }

        public BwStatusVersionFile(XmlVersionFile versionFile, IPackageUpdateKey updateInfo, enumUpdateTaskType taak, enumUpdateRoute route)
        {
            UpdateInfo = updateInfo;
            UpdateTaskType = taak;
            UpdateRoute = route;

            // versionFile must not be null; its four values are read once, here in the
            // constructor.
            VersionID = versionFile.VersionID;
            IsPatch = versionFile.IsPatch;
            TargetVersion = versionFile.TargetVersion;
            DownloadSize = versionFile.UpdateSize;
        }

    }
}
