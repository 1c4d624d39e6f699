/*
 * Reads a reply of item elements, each pairing the fs_-prefixed app fields with the unprefixed app
 * fields, and builds one AppSealMatch per item in document order. The status code in each item is
 * turned into enumRegFileStatus through AppPars.Web before the match is built.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQrySealMatches : XmlFileBase
    {
        private const string ndItem = "item";
        private const string ndProductAppStatusID = "product_app_status_id";
        private const string ndFsAppCode = "fs_app_code";
        private const string ndFsAppCountryCode = "fs_app_country_code";
        private const string ndFsAppVersion = "fs_app_version";
        private const string ndFsAppName = "fs_app_name";
        private const string ndFsSealCode = "fs_seal_code";
        private const string ndFsRegFileStatusCode = "fs_reg_file_status_code";
        private const string ndFsCreateReleaseKey = "fs_create_release_key";
        private const string ndAppCode = "app_code";
        private const string ndAppCountryCode = "app_country_code";
        private const string ndAppVersion = "app_version";
        private const string ndAppName = "app_name";
        private const string ndCreateReleaseKey = "create_release_key";
        private const string ndCurVersion = "cur_version";
        private const string ndIsMerged = "is_merged";
        private const string ndCurSealCode = "cur_seal_code";

        public XmlQrySealMatches(string filePath, XDocument doc) : base(filePath, doc)
        {
        }

        /// <summary>
        /// Returns an empty list when the root is missing or holds no item elements.
        /// </summary>
        public List<AppSealMatch> GetSealMatches()
        {
            var matches = new List<AppSealMatch>();
            if (RootNode != null)
            {
                var nodes = RootNode.Elements(ndItem);

                foreach (var n in nodes)
                {
                    // The status arrives as a code text and is mapped through
                    // GetStamTabelEnumValue with None as the fallback, unlike the backbone file,
                    // which reads the enum straight from an attribute.
                    var fsRegFileStatusCode = GetElementValue(n, ndFsRegFileStatusCode, string.Empty);
                    var status = AppPars.Web.GetStamTabelEnumValue<enumRegFileStatus>(fsRegFileStatusCode, enumRegFileStatus.None);
                    // Positional arguments must follow the AppSealMatch constructor order: id, the
                    // fs_ fields with the status after fs_seal_code, then app fields, cur_version,
                    // the merged flag (true only for the text 1) and cur_seal_code.
                    var match = new AppSealMatch(GetLongElementValue(n, ndProductAppStatusID, -1),
                        GetElementValue(n, ndFsAppCode, string.Empty), GetElementValue(n, ndFsAppCountryCode, string.Empty),
                        GetElementValue(n, ndFsAppVersion, string.Empty), GetElementValue(n, ndFsAppName, string.Empty),
                        GetElementValue(n, ndFsSealCode, string.Empty), status,
                        GetElementValue(n, ndFsCreateReleaseKey, string.Empty),
                        GetElementValue(n, ndAppCode, string.Empty), GetElementValue(n, ndAppCountryCode, string.Empty),
                        GetElementValue(n, ndAppVersion, string.Empty), GetElementValue(n, ndAppName, string.Empty),
                        GetElementValue(n, ndCreateReleaseKey, string.Empty), GetElementValue(n, ndCurVersion, string.Empty),
                        GetElementValue(n, ndIsMerged, "0")=="1", GetElementValue(n, ndCurSealCode, string.Empty));
                    matches.Add(match);
                }
            }
            return matches;
        }
        public static XmlQrySealMatches Create(string xml)
        {
            return DoCreateFromXml<XmlQrySealMatches>(xml, null);
        }

    }
}
