/*
 * Holds one candidate app that a registration could be merged with. Its fields are set once
 * through the constructor and are read-only from outside. The app key is derived from code,
 * country code and version.
 */
namespace ObmeVia
{
    public class AppMergeOption
    {
        public string AppCode { get; private set; }
        public string AppCountryCode { get; private set; }
        public string AppVersion { get; private set; }
        public string AppName { get; private set; }
        public string AppExeName { get; private set; }
        public string AppFolderName { get; private set; }
        public string UseOfApp { get; private set; }
        public string SealCode { get; private set; }
        public string ReleaseKey { get; private set; }

        public AppMergeOption(string appCode, string appCountryCode, string appVersion, string useOfApp, string sealCode,
            string appName, string appExeName, string appFolderName, string releaseKey)
        {
            AppCode = appCode;
            AppCountryCode = appCountryCode;
            AppVersion = appVersion;
            UseOfApp = useOfApp;
            SealCode = sealCode;
            AppName = appName;
            AppExeName = appExeName;
            AppFolderName = appFolderName;
            ReleaseKey = releaseKey;
        }
        /// <summary>
        /// Recomputed on every read through Utils.GetAppKey from AppCode, AppCountryCode and
        /// AppVersion. Name, exe, folder, use, seal and release key do not affect it.
        /// </summary>
        public string AppKey
        {
            get { return Utils.GetAppKey(AppCode, AppCountryCode, AppVersion); }
        }
    }
}
