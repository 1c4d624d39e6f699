/*
 * Reads a reply listing merged apps, one item element per merge, and turns each item into a
 * MergedAppInfo built from the phase-out app fields and the kept app fields.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryMergedApps : XmlFileBase
    {
        private const string ndItem = "item";
        private const string ndProductAppStatusID = "product_app_status_id";
        private const string ndAppCodePhaseOut = "app_code_phase_out";
        private const string ndAppCountryCodePhaseOut = "app_country_code_phase_out";
        private const string ndAppVersion = "app_version";
        private const string ndAppName = "app_name";
        private const string ndAppCodeKeep = "app_code_keep";
        private const string ndAppCountryCodeKeep = "app_country_code_keep";
        private const string ndCurVersion = "cur_version";
        private const string ndCurAppName = "cur_app_name";
        /// <summary>
        /// The kept seal code is read from the cur_seal_code element.
        /// </summary>
        private const string ndAppSealCodeKeep = "cur_seal_code";
        private const string ndCurCreateReleaseKey = "cur_create_release_key";

        public XmlQryMergedApps(string filePath, XDocument doc) : base(filePath, doc)
        {
        }

        /// <summary>
        /// Returns an empty list, not null, when the root is missing or holds no item elements;
        /// entries keep document order.
        /// </summary>
        public List<MergedAppInfo> GetMergedApps()
        {
            var merges = new List<MergedAppInfo>();
            if (RootNode != null)
            {
                var nodes = RootNode.Elements(ndItem);

                foreach (var n in nodes)
                {
                    // Arguments are positional and must follow the MergedAppInfo constructor
                    // order; product_app_status_id falls back to -1 and the text fields to
                    // string.Empty.
                    var merge = new MergedAppInfo(
                        GetLongElementValue(n, ndProductAppStatusID, -1),
                        GetElementValue(n, ndAppCodePhaseOut, string.Empty), 
                        GetElementValue(n, ndAppCountryCodePhaseOut, string.Empty),
                        GetElementValue(n, ndAppVersion, string.Empty), 
                        GetElementValue(n, ndAppName, string.Empty),
                        GetElementValue(n, ndAppCodeKeep, string.Empty), 
                        GetElementValue(n, ndAppCountryCodeKeep, string.Empty),
                        GetElementValue(n, ndCurVersion, string.Empty), 
                        GetElementValue(n, ndCurAppName, string.Empty),
                        GetElementValue(n, ndAppSealCodeKeep, string.Empty),
                        GetElementValue(n, ndCurCreateReleaseKey, string.Empty));
                    merges.Add(merge);
                }
            }
            return merges;
        }

        public static XmlQryMergedApps Create(string xml)
        {
            return DoCreateFromXml<XmlQryMergedApps>(xml, null);
        }
    }
}
