/*
 * Turns an XML query result, whose root holds item elements with one child element per column,
 * into a list of AppReg objects. Each item is read through per-column getters with defaults: -1
 * for numeric ids, an empty string for text, false for is_new_app, and None for the enum codes.
 * The item's product_app_status_id is used to look up the matching merge candidate, merged-app
 * info and seal matches from collections supplied by the caller. GetSituation then derives a
 * situation from the first rule that matches, in a fixed order. Create builds an instance from an
 * XML string.
 */
using static ObmeVia.AppPars;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    /// <summary>
    /// Deze class leest de 'XmlQryAppRegs'.
    /// </summary>
    public class XmlQryAppRegs : XmlFileBase
    {

        /// <summary>
        /// Each constant names a child element of an item, not an attribute.
        /// </summary>
        public const string ndItem = "item";
        public const string ndProductAppStatusID = "product_app_status_id";
        public const string ndFsPackageID = "fs_package_id";
        public const string ndFsPackageCountryCode = "fs_package_country_code";
        public const string ndFsPackageVersion = "fs_package_version";
        public const string ndFsPackageKey = "fs_package_key";
        public const string ndFsAppCode = "fs_app_code";
        public const string ndFsAppCountryCode = "fs_app_country_code";
        public const string ndFsAppVersion = "fs_app_version";
        public const string ndFsAppName = "fs_app_name";
        public const string ndFsFolderName = "fs_folder_name";
        public const string ndFsSealCode = "fs_seal_code";
        public const string ndReleaseID = "release_id";
        public const string ndPackageFID = "package_fid";
        public const string ndPackageKey = "package_key";
        public const string ndPackageID = "package_id";
        public const string ndPackageCountryCode = "package_country_code";
        public const string ndPackageVersion = "package_version";
        public const string ndPackageName = "package_name";
        public const string ndAppID = "app_id";
        public const string ndAppKey = "app_key";
        public const string ndAppCode = "app_code";
        public const string ndAppCountryCode = "country_code";
        public const string ndAppVersion = "app_version";
        public const string ndCreateReleaseKey = "create_release_key";
        public const string ndAppCurVersion = "app_cur_version";
        public const string ndReleaseOfAppCurVersion = "release_of_app_cur_version";
        public const string ndAppName = "app_name";
        public const string ndIsNewApp = "is_new_app";
        public const string ndSealCode = "app_seal_code";
        public const string ndRegFileStatusCode = "reg_file_status_code";
        public const string ndReleaseActionCode = "release_action_code";


        public XmlQryAppRegs(string filePath, XDocument doc)
            : base(filePath, doc)
        { }

        /// <summary>
        /// True when the root has at least one item element. A null root gives false.
        /// </summary>
        public bool HasData()
        {
            bool rval = false;
            if (RootNode != null)
            {
                rval = RootNode.Elements(ndItem).Count() > 0;
            }

            return rval;
        }

        /// <summary>
        /// Het is belangrijk dat ook de info over de samenvoeging meegegeven wordt.
        /// </summary>
        public List<AppReg> GetAppRegs(IEnumerable<AppMergeCandidate> mergeCandidates, IEnumerable<MergedAppInfo> mergedAppInfos, IEnumerable<AppSealMatch> sealMatches)
        {
            // A null root yields an empty list instead of an error.
            var rval = new List<AppReg>();
            if (RootNode!=null)
            {
                var nodes = RootNode.Elements(ndItem);
                var stuff = DoGetGetAppRegs(nodes, mergeCandidates, mergedAppInfos, sealMatches);
                rval.AddRange(stuff);
            }
            return rval;
        }

        /// <summary>
        /// Hiermee lees je de registraties zonder informatie over samenvoegingen.
        /// </summary>
        public List<AppReg> GetAppRegsWithoutMergeInfo()
        {
            // Passes empty collections, so merge candidate, merged-app info and seal matches are
            // looked up in nothing.
            var candidates = new List<AppMergeCandidate>();
            var mergedInfos = new List<MergedAppInfo>();
            var sealMatches = new List<AppSealMatch>();
            return GetAppRegs(candidates, mergedInfos, sealMatches);
        }

        private List<AppReg> DoGetGetAppRegs(IEnumerable<XElement> nodes, 
            IEnumerable<AppMergeCandidate> mergeCandidates, 
            IEnumerable<MergedAppInfo> mergedAppInfos,
            IEnumerable<AppSealMatch> releaseSealMatches)
        {
            var rval = new List<AppReg>();
            if (nodes!=null)
            {
                // Starts at -1 so the first item gets row index 0. The index counts items in
                // document order.
                int rowIndex = -1;
                foreach(var item in nodes)
                {
                    rowIndex++;

                    // Key used to join this row to the three caller-supplied collections. A
                    // missing element gives -1.
                    long productAppStatusID = GetProductAppStatusID(item);

                    AppMergeCandidate candidate = AppMergeCandidate.GetCandidateFromID(mergeCandidates, productAppStatusID);
                    MergedAppInfo mergedApp = MergedAppInfo.GetMergedAppInfoFromID(mergedAppInfos, productAppStatusID);
                    List<AppSealMatch> sealMatches = AppSealMatch.GetSealMatchesFromID(releaseSealMatches, productAppStatusID);

                    // The arguments are positional, so their order must follow the AppReg
                    // constructor exactly. The situation is computed with the same mergedApp that
                    // is passed along.
                    var reg = new AppReg(rowIndex,
                      GetProductAppStatusID(item),
                      GetReleaseID(item), GetAppID(item), GetAppCode(item), GetAppCountryCode(item), GetAppVersion(item),
                      GetCreateReleaseKey(item), GetIsNewAppKey(item), GetAppCurVersion(item), GetReleaseOfAppCurVersion(item),
                      GetAppKey(item), GetAppName(item),
                      GetPackageFID(item), GetPackageID(item), GetPackageCountryCode(item), GetPackageVersion(item), GetPackageKey(item), GetPackageName(item), GetSealCode(item),
                      GetFsSealCode(item), GetFsAppCode(item), GetFsAppCountryCode(item), GetFsAppVersion(item), GetFsAppName(item), GetFsFolderName(item),
                      GetFsPackageID(item), GetFsPackageCountryCode(item), GetFsPackageVersion(item),
                      GetAppReleaseAction(item), GetRegFileStatus(item),
                      GetSituation(item, mergedApp), candidate, mergedApp, sealMatches);
                    rval.Add(reg);
                }
            }

            return rval;
        }

        /// <summary>
        /// Builds the instance from XML text rather than a file path.
        /// </summary>
        public static XmlQryAppRegs Create(string xml)
        {
            var rval = (XmlQryAppRegs)DoCreateFromXml<XmlQryAppRegs>(xml);
            return rval;
        }

        #region Afleider Evaluatie

        /// <summary>
        /// Bepaal de situatie.
        /// Let op de volgorde mbt tot SealCode!!
        /// </summary>
        private enumRegFileSituation GetSituation(XElement item, MergedAppInfo mergeInfo)
        {
            // Each branch below is tried in order and the first match decides the result. Moving a
            // branch changes the outcome for rows that meet several conditions.
            var rval = enumRegFileSituation.Unexpected;
            long appID = GetAppID(item);
            enumRegFileStatus regFileStatus = GetRegFileStatus(item);
            enumAppReleaseAction releaseAction = GetAppReleaseAction(item);

            //First check the merge status.
            if (mergeInfo != null)
            {
                rval = enumRegFileSituation.AppIsMerged;
            }

            //Then check if there is new app-information, because wing manager is per definition unreliable and newer.
            else if (releaseAction == enumAppReleaseAction.NewApp || releaseAction == enumAppReleaseAction.NewVersion)
            {
                // A NewApp or NewVersion action wins over the seal-code, corruption and status
                // checks that follow.
                rval = enumRegFileSituation.NewRegFile;
            }

            else if (IsSealCodeConflict(item))
            {
                // Checked before the corrupt-file and error branches, so a row with differing seal
                // codes reports SealCodeConflict even when its reg file status is Corrupt.
                rval = enumRegFileSituation.SealCodeConflict;
            }

            //In the earlier stage, it was decided that the application was new. But the information from wing manager
            //re the current version does not support this.
            else if (GetIsNewAppKey(item) && !string.IsNullOrEmpty(GetAppCurVersion(item)) &&
            !VersionHelper.VersionIsHigher(GetAppVersion(item), GetAppCurVersion(item)))
            {
                // Example: is_new_app "1", app_version "2.0", app_cur_version "3.0". If
                // VersionHelper.VersionIsHigher returns false for these two, the row is
                // VersieLagerDanLaatste. An empty current version skips this branch.
                rval = enumRegFileSituation.VersieLagerDanLaatste;
            }

            else if (regFileStatus == enumRegFileStatus.Corrupt)
            {
                // Reached only when no merge, new-app or new-version action, seal conflict or
                // version-downgrade rule applied.
                rval = enumRegFileSituation.RegFileCorrupt;
            }

            else if (releaseAction == enumAppReleaseAction.ErrorNewVersion)
            {
                rval = enumRegFileSituation.ErrorCreatingVersion;
            }

            else if (releaseAction == enumAppReleaseAction.ErrorNewApp)
            {
                rval = enumRegFileSituation.ErrorCreatingApp;
            }

            else if (IsVersionUnknown(regFileStatus, releaseAction))
            {
                // UpToDate status combined with an AppNotFound action.
                rval = enumRegFileSituation.VersionUnknown;
            }

            else if (releaseAction == enumAppReleaseAction.AppCodeUnknown)
            {
                rval = enumRegFileSituation.AppCodeUnknown;
            }

            else if (IsRegFileOK(regFileStatus, releaseAction))
            {
                // UpToDate status combined with one of the three AppFound actions.
                rval = enumRegFileSituation.Done;
            }

            else if (IsNewRegFileRequired(appID, regFileStatus, releaseAction))
            {
                // Any row whose app_id was present and not below zero ends here; only rows with
                // the default -1 fall through to Unexpected.
                rval = enumRegFileSituation.NewRegFile;
            }
            else
            {
                rval = enumRegFileSituation.Unexpected;
            }

            

            return rval;
        }

        /// <summary>
        /// A conflict needs both seal codes present and different. Example: "X" and "Y" conflict,
        /// while "X" and an empty value do not. The comparison is ordinal and case-sensitive.
        /// </summary>
        private bool IsSealCodeConflict(XElement item)
        {
            string fsSealCode = GetFsSealCode(item);
            string sealCode = GetSealCode(item);
            bool rval = !string.IsNullOrEmpty(fsSealCode) && !string.IsNullOrEmpty(sealCode) && fsSealCode != sealCode;
            return rval;
        }

        /// <summary>
        /// Only appID affects the result; the status and action parameters are not read.
        /// </summary>
        private bool IsNewRegFileRequired(long appID, enumRegFileStatus regFileStatus, enumAppReleaseAction releaseAction)
        {
            return appID > -1;
        }

        private bool IsRegFileOK(enumRegFileStatus regFileStatus, enumAppReleaseAction releaseAction)
        {
            var rval = regFileStatus == enumRegFileStatus.UpToDate &&
            (releaseAction == enumAppReleaseAction.AppFound ||
            releaseAction == enumAppReleaseAction.AppFoundOld ||
            releaseAction == enumAppReleaseAction.AppFoundMerged);

            return rval;
        }

        private bool IsVersionUnknown(enumRegFileStatus regFileStatus, enumAppReleaseAction releaseAction)
        {
            return regFileStatus == enumRegFileStatus.UpToDate && releaseAction == enumAppReleaseAction.AppNotFound;
        }

        #endregion

        #region Get Values

        private long GetReleaseID(XElement item)
        {
            // -1 marks an absent or default release id, matching the other numeric getters.
            return GetLongElementValue(item, ndReleaseID, -1);
        }

        private long GetProductAppStatusID(XElement item)
        {
            return GetLongElementValue(item, ndProductAppStatusID, -1);
        }

        private string GetFsAppName(XElement item)
        {
            return GetElementValue(item, ndFsAppName, string.Empty);
        }

        private string GetFsFolderName(XElement item)
        {
            return GetElementValue(item, ndFsFolderName, string.Empty);
        }
        
        private string GetFsSealCode(XElement item)
        {
            return GetElementValue(item, ndFsSealCode, string.Empty);
        }

        private string GetFsPackageID(XElement item)
        {
            return GetElementValue(item, ndFsPackageID, string.Empty);
        }

        private string GetFsPackageCountryCode(XElement item)
        {
            return GetElementValue(item, ndFsPackageCountryCode, string.Empty);
        }

        private string GetFsPackageVersion(XElement item)
        {
            return GetElementValue(item, ndFsPackageVersion, string.Empty);
        }

        private string GetFsPackageKey(XElement item)
        {
            return GetElementValue(item, ndFsPackageKey, string.Empty);
        }

        private string GetFsAppCode(XElement item)
        {
            return GetElementValue(item, ndFsAppCode, string.Empty);
        }

        private string GetFsAppCountryCode(XElement item)
        {
            return GetElementValue(item, ndFsAppCountryCode, string.Empty);
        }

        private string GetFsAppVersion(XElement item)
        {
            return GetElementValue(item, ndFsAppVersion, string.Empty);
        }

        private long GetPackageFID(XElement item)
        {
            return GetLongElementValue(item, ndPackageFID, -1);
        }

        private string GetPackageKey(XElement item)
        {
            return GetElementValue(item, ndPackageKey, string.Empty);
        }

        private string GetPackageID(XElement item)
        {
            return GetElementValue(item, ndPackageID, string.Empty);
        }

        private string GetPackageCountryCode(XElement item)
        {
            return GetElementValue(item, ndPackageCountryCode, string.Empty);
        }

        private string GetPackageVersion(XElement item)
        {
            return GetElementValue(item, ndPackageVersion, string.Empty);
        }

        private string GetPackageName(XElement item)
        {
            return GetElementValue(item, ndPackageName, string.Empty);
        }

        private string GetAppCode(XElement item)
        {
            return GetElementValue(item, ndAppCode, string.Empty);
        }
        
        private string GetAppCountryCode(XElement item)
        {
            return GetElementValue(item, ndAppCountryCode, string.Empty);
        }

        private string GetAppVersion(XElement item)
        {
            return GetElementValue(item, ndAppVersion, string.Empty);
        }

        private string GetCreateReleaseKey(XElement item)
        {
            return GetElementValue(item, ndCreateReleaseKey, string.Empty);
        }

        private string GetAppCurVersion(XElement item)
        {
            return GetElementValue(item, ndAppCurVersion, string.Empty);
        }

        private string GetReleaseOfAppCurVersion(XElement item)
        {
            return GetElementValue(item, ndReleaseOfAppCurVersion, string.Empty);
        }

        private long GetAppID(XElement item)
        {
            return GetLongElementValue(item, ndAppID, -1);
        }

        private string GetAppKey(XElement item)
        {
            return GetElementValue(item, ndAppKey, string.Empty);
        }

        private string GetAppName(XElement item)
        {
            return GetElementValue(item, ndAppName, string.Empty);
        }

        /// <summary>
        /// Only the exact text "1" means true; a missing element, "0" or any other text gives
        /// false.
        /// </summary>
        private bool GetIsNewAppKey(XElement item)
        {
            return GetElementValue(item, ndIsNewApp, "0") == "1";
        }

        private string GetSealCode(XElement item)
        {
            return GetElementValue(item, ndSealCode, string.Empty);
        }

        private enumAppReleaseAction GetAppReleaseAction(XElement item)
        {
            // The code text is mapped by GetStamTabelEnumValue with None as the default value;
            // GetRegFileStatus below works the same way.
            string txt = GetElementValue(item, ndReleaseActionCode, string.Empty);
            return AppPars.Web.GetStamTabelEnumValue<enumAppReleaseAction>(txt, enumAppReleaseAction.None);
        }

        private enumRegFileStatus GetRegFileStatus(XElement item)
        {
            string txt = GetElementValue(item, ndRegFileStatusCode, string.Empty);
            return AppPars.Web.GetStamTabelEnumValue<enumRegFileStatus>(txt, enumRegFileStatus.None);
        }

        #endregion

    }
}
