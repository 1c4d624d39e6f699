/*
 * Static helpers that compare, choose and bump version strings in the System.Version format of two
 * to four numeric parts. Each method parses its input itself and, instead of throwing, turns
 * unparsable input into false, null or an empty string. A file version is the product version text
 * of the file, so it compares only when that text parses as a version.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ObmeVia
{
    public static class VersionHelper
    {
        #region new vs org

        /// <summary>
        /// Geeft true als newVersion hoger is dan orgVersion. <br/>
        /// Ongeldige versies leveren false op.
        /// </summary>
        /// <param name="newVersion"></param>
        /// <param name="orgVersion"></param>
        public static bool VersionIsHigher(string newVersion, string orgVersion)
        {
            var compare = CompareVersion(newVersion, orgVersion);
            // A null result from invalid input falls through to false, so '1.2' against 'abc' is
            // not higher.
            return compare != null && compare.Value == 1;
        }

        public static bool VersionsAreEqual(string newVersion, string orgVersion)
        {
            bool equal = false;

            Version newVer, orgVer;
            if (Version.TryParse(newVersion, out newVer) && Version.TryParse(orgVersion, out orgVer))
            {
                // Parts compare numerically, so '1.10' is above '1.9'. A missing part counts below
                // zero, so '1.2' and '1.2.0' are not equal.
                equal = newVer.CompareTo(orgVer) == 0;
            }

            return equal;
        }

        /// <summary>
        /// Unparsable input on either side gives false.
        /// </summary>
        public static bool VersionIsEqualOrHigher(string newVersion, string orgVersion)
        {
            bool isEqualOrHigher = false;

            Version newVer, orgVer;
            if (Version.TryParse(newVersion, out newVer) && Version.TryParse(orgVersion, out orgVer))
            {
                int compare = newVer.CompareTo(orgVer);
                isEqualOrHigher = compare >= 0;
            }

            return isEqualOrHigher;
        }

        public static bool FileVersionIsHigher(string newFilePath, string orgFilePath)
        {
            string newVersion = GetFileVersion(newFilePath);
            string orgVersion = GetFileVersion(orgFilePath);
            return VersionIsHigher(newVersion, orgVersion);
        }

        /// <summary>
        /// Returns an empty string for an empty path, a missing file or any read error.
        /// </summary>
        public static string GetFileVersion(string path)
        {
            string version = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (File.Exists(path))
                    {
                        FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                        version = info.ProductVersion;
                    }
                }
            }
            catch
            {
            }
            return version;
        }

        /// <summary>
        /// Returns null for empty or unparsable text instead of throwing.
        /// </summary>
        public static Version GetVersion(string value)
        {
            Version version = null;

            if (!string.IsNullOrEmpty(value))
            {
                if (!Version.TryParse(value, out version))
                {
                    version = null;
                }
            }

            return version;
        }
        #endregion

        #region CompareVersion

        /// <summary>
        /// The Version constructor throws on null or bad text, and the catch turns that into null.
        /// Otherwise the comparison is reduced to 1, 0 or -1.
        /// </summary>
        private static int? CompareVersion(string newVersion, string orgVersion)
        {
            int? result = null;

            try
            {
                var cur = new Version(newVersion);
                var last = new Version(orgVersion);
                var compare = cur.CompareTo(last);
                if (compare > 0)
                {
                    result = 1;
                }
                else if (compare < 0)
                {
                    result = -1;
                }
                else
                {
                    result = 0;
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Ties go to v2. If only one value parses, that one is returned, e.g. ('2.0', 'x') gives
        /// '2.0'; if neither parses, the result is empty.
        /// </summary>
        public static string GetMaxVersion(string v1, string v2)
        {
            string result = string.Empty;

            var nv1 = IsVersion(v1);
            var nv2 = IsVersion(v2);

            if (nv1 && nv2)
            {
                result = VersionIsHigher(v1, v2) ? v1 : v2;
            }
            else if (nv1)
            {
                result = v1;
            }
            else if (nv2)
            {
                result = v2;
            }

            return result;
        }

        public static bool IsVersion(string value)
        {
            Version version;
            return Version.TryParse(value, out version);
        }

        public static string IncreaseMinor(string version)
        {
            string result = string.Empty;

            Version theVersion;
            if (Version.TryParse(version, out theVersion))
            {
                var newVersion = new Version(theVersion.Major, theVersion.Minor + 1);
                result = newVersion.ToString();
            }

            return result;
        }

        public static string IncreaseBuild(string version)
        {
            string result = string.Empty;

            Version theVersion;
            if (Version.TryParse(version, out theVersion))
            {
                int major = theVersion.Major;
                int minor = theVersion.Minor;
                int build = theVersion.Build == -1 ? 0 : theVersion.Build;
                int revision = theVersion.Revision == -1 ? 0 : theVersion.Revision;

                revision += 1;
                theVersion = new Version(major, minor, build, revision);

                result = theVersion.ToString();
            }

            return result;
        }
        #endregion
    }

}
