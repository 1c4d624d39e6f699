/*
 * Pairs an application record found by a full scan (the Fs-prefixed values) with the
 * registration-database record it was matched to, under one product app status ID. Every value is
 * set once by the constructor and is read-only afterwards. Derived properties build comparison
 * keys for each side from code, country code and version, and report whether the matched database
 * version is the current one. A static helper selects the matches that belong to one status ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
    {
    public class AppSealMatch
        {
        #region FullScan Item

        /// <summary>
        /// Grouping key that GetSealMatchesFromID compares by exact equality.
        /// </summary>
        public long ProductAppStatusID
            {
            get;
            private set;
            }

        public string FsAppCode
            {
            get;
            private set;
            }

        public string FsAppCountryCode
            {
            get;
            private set;
            }

        public string FsAppVersion
            {
            get;
            private set;
            }

        public string FsAppName
            {
            get;
            private set;
            }

        public string FsSealCode
            {
            get;
            private set;
            }

        public enumRegFileStatus FsRegFileStatus
            {
            get;
            private set;
            }

        public string FsCreateReleaseKey
            {
            get;
            private set;
            }

        #endregion

        #region RegDb Item

        public string AppCode
            {
            get;
            private set;
            }

        public string AppCountryCode
            {
            get;
            private set;
            }

        public string AppVersion
            {
            get;
            private set;
            }

        public string AppName
            {
            get;
            private set;
            }

        public string ReleaseKey
            {
            get;
            private set;
            }

        public string AppCurVersion
            {
            get;
            private set;
            }

        public bool IsMerged
            {
            get;
            private set;
            }

        public string CurSealCode
            {
            get;
            private set;
            }

        #endregion

        /// <summary>
        /// Stores every argument as given, without checks, so null or empty strings stay in the
        /// properties and later reach the derived keys and descriptions.
        /// </summary>
        public AppSealMatch(long productAppStatusId, string fsAppCode, string fsAppCountryCode, string fsAppVersion,
            string fsAppName, string fsSealCode, enumRegFileStatus fsRegFileStatus, string fsCreateReleaseKey,
            string appCode, string appCountryCode, string appVersion, string appName, string releaseKey,
            string appCurVersion, bool isMerged, string curSealCode)
            {
            ProductAppStatusID = productAppStatusId;

            FsAppCode = fsAppCode;
            FsAppCountryCode = fsAppCountryCode;
            FsAppVersion = fsAppVersion;
            FsAppName = fsAppName;
            FsSealCode = fsSealCode;
            FsRegFileStatus = fsRegFileStatus;
            FsCreateReleaseKey = fsCreateReleaseKey;

            AppCode = appCode;
            AppCountryCode = appCountryCode;
            AppVersion = appVersion;
            AppName = appName;
            ReleaseKey = releaseKey;
            AppCurVersion = appCurVersion;
            IsMerged = isMerged;
            CurSealCode = curSealCode;
            }

        /// <summary>
        /// Both conditions must hold: AppCurVersion has to pass VersionHelper.IsVersion, and only
        /// then is it compared with AppVersion through VersionsAreEqual, because &amp;&amp; skips
        /// the comparison when the first check fails.
        /// </summary>
        public bool MatchIsLastVersion =>
            VersionHelper.IsVersion(AppCurVersion) &&
                VersionHelper.VersionsAreEqual(AppVersion, AppCurVersion);

        /// <summary>
        /// Uses the same Utils.GetAppKey call as AppKey, so the scan side and the database side
        /// produce keys of the same form and can be compared directly.
        /// </summary>
        public string FsAppKey =>  Utils.GetAppKey(FsAppCode, FsAppCountryCode, FsAppVersion);

        public string AppKey => Utils.GetAppKey(AppCode, AppCountryCode, AppVersion);

        /// <summary>
        /// Appends the database key in parentheses after the name, with a space in between.
        /// </summary>
        public string AppDesc => AppName + $" ({AppKey})";

        /// <summary>
        /// Always returns a new list and never null; it is empty when sealMatches is null or when
        /// nothing carries the given ID, and it keeps the source order.
        /// </summary>
        public static List<AppSealMatch> GetSealMatchesFromID(IEnumerable<AppSealMatch> sealMatches,
            long productAppStatusID)
            {
            var result = new List<AppSealMatch>();
            if (sealMatches != null)
                {
                var found = sealMatches.Where(x => x.ProductAppStatusID == productAppStatusID);
                result.AddRange(found);
                }
            return result;
            }
        }
    }
