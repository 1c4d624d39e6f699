/*
 * Reads one package update reply from the item child of the root and exposes its result, package
 * identity and release date.
 */
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryPackageUpdateInfo : XmlFileBase
    {
        public const string ndItem = "item";
        public const string ndResultCode = "result_code";
        public const string ndResultText = "result_text";
        public const string ndDateRelease = "date_release";
        public const string ndPackageID = "package_id";
        public const string ndPackageCountryCode = "package_country_code";
        public const string ndPackageVersion = "package_version";

        public string ResultCode { get; private set; }
        public string ResultText { get; private set; }
        public string PackageID { get; private set; }
        public string PackageCountryCode { get; private set; }
        public string PackageVersion { get; private set; }
        public string DateRelease { get; private set; }

        public XmlQryPackageUpdateInfo(string filePath, XDocument doc) : base(filePath, doc)
        {
            var item = GetChild(ndItem);
            ResultCode = GetElementValue(item, ndResultCode, string.Empty);
            ResultText = GetElementValue(item, ndResultText, string.Empty);
            PackageID = GetElementValue(item, ndPackageID, string.Empty);
            PackageCountryCode = GetElementValue(item, ndPackageCountryCode, string.Empty);
            PackageVersion = GetElementValue(item, ndPackageVersion, string.Empty);
            DateRelease = GetElementValue(item, ndDateRelease, string.Empty);
        }

        /// <summary>
        /// Built from id, country code and version through PackageInfo.GetPackageKey, so it matches
        /// keys built the same way elsewhere, such as in XmlQryPackageRegs.
        /// </summary>
        public string PackageKey
        {
            get { return PackageInfo.GetPackageKey(PackageID, PackageCountryCode, PackageVersion); }
        }

        /// <summary>
        /// Any non-empty date_release text counts as locked; the value is never parsed as a date.
        /// </summary>
        public bool IsLocked
        {
            get { return !string.IsNullOrEmpty(DateRelease); }
        }


        public static XmlQryPackageUpdateInfo Create(string xml)
        {
            return DoCreateFromXml<XmlQryPackageUpdateInfo>(xml, null);
        }

    }
}
