/*
 * Reads one release reply from the item child of the root and exposes its result, snapshot flag,
 * release date and id.
 */
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryReleaseInfo : XmlFileBase
    {
        public const string ndItem = "item";
        public const string ndResultCode = "result_code";
        public const string ndResultText = "result_text";
        public const string ndHasSnapshot = "has_snapshot";
        public const string ndDateRelease = "date_release";
        public const string ndReleaseID = "release_id";

        public string ResultCode { get; private set; }
        public string ResultText { get; private set; }
        public bool HasSnapshot { get; private set; }
        public string DateRelease { get; private set; }
        public long ReleaseID { get; private set; }

        public XmlQryReleaseInfo(string filePath, XDocument doc) : base(filePath, doc)
        {
            var item = GetChild(ndItem);
            ResultCode = GetElementValue(item, ndResultCode, string.Empty);
            ResultText = GetElementValue(item, ndResultText, string.Empty);
            // Only the exact text 1 sets HasSnapshot; anything else or a missing element gives
            // false.
            HasSnapshot = GetElementValue(item, ndHasSnapshot, string.Empty) == "1";
            DateRelease = GetElementValue(item, ndDateRelease, string.Empty);
            ReleaseID = GetLongElementValue(item, ndReleaseID, -1);
        }
        /// <summary>
        /// A missing release_id (fallback -1) or an id of 0 reports no release.
        /// </summary>
        public bool ReleaseFound
        {
            get { return ReleaseID > 0; }
        }
        public bool IsLocked
        {
            get { return !string.IsNullOrEmpty(DateRelease); }
        }
        /// <summary>
        /// Passes result code, text, snapshot flag and date; ReleaseID is not carried over.
        /// </summary>
        public ReleaseReg GetReleaseReg()
        {
            return new ReleaseReg(ResultCode, ResultText, HasSnapshot, DateRelease);
        }

        public static XmlQryReleaseInfo Create(string xml)
        {
            return DoCreateFromXml<XmlQryReleaseInfo>(xml, null);
        }
    }
}
