/*
 * Turns a monitoring-request XML response into read-only properties, all filled once in the
 * constructor. Create builds an instance from an XML string rather than from a file.
 */
using System;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryMonRequest : XmlFileBase
    {
        public const string UrlMonRequest = "/script/php/mon_request.php";

        public long RequestID { get; private set; }
        public string Name { get; private set; }
        public string PackageID { get; private set; }
        public enumSnapshotRequestType RequestType { get; private set; }
        public long RefSnapshotID { get; private set; }
        public string Description { get; private set; }
        public string OnlineDirectory { get; private set; }
        public string[] OptionalPackages { get; private set; }
        public string DateUpdate { get; private set; }
        public string DateCreate { get; private set; }

        /// <summary>
        /// These are instance fields, not constants. Their initializers run before the base
        /// constructor and the constructor body, so the names are already set when the body reads
        /// them.
        /// </summary>
        public string ndRequestId = "request_id";
        public string ndName = "name";
        public string ndPackage = "package";
        public string ndRequestTypeCode = "request_type_code";
        public string ndRefsnapshotId = "refsnapshot_id";
        public string ndDescription = "description";
        public string ndDateUpdate = "date_update";
        public string ndDateCreate = "date_create";
        public string ndOnlineDirectory = "online_directory";
        public string ndOptionalPackages = "optional_packages";


        public XmlQryMonRequest(string filePath, XDocument doc) : base(filePath, doc)
        {
            // A missing request_id or refsnapshot_id element reads as -1. Missing text elements
            // read as empty strings.
            RequestID = GetLongElementValue(ndRequestId, -1L);
            Name = GetElementValue(ndName, string.Empty);
            PackageID = GetElementValue(ndPackage, string.Empty);
            string code = GetElementValue(ndRequestTypeCode, string.Empty);
            // The code string goes through AppPars.Web.GetStamTabelEnumValue, with None as the
            // fallback.
            RequestType = AppPars.Web.GetStamTabelEnumValue<enumSnapshotRequestType>(code, enumSnapshotRequestType.None);
            RefSnapshotID = GetLongElementValue(ndRefsnapshotId, -1L);
            Description = GetElementValue(ndDescription, string.Empty);
            DateUpdate = GetElementValue(ndDateUpdate, string.Empty);
            DateCreate = GetElementValue(ndDateCreate, string.Empty);
            OnlineDirectory = GetElementValue(ndOnlineDirectory, string.Empty);
            // Splitting on '|' turns "a|b" into ["a","b"]. An empty or missing element gives an
            // array holding one empty string, not an empty array.
            OptionalPackages = GetElementValue(ndOptionalPackages, string.Empty).Split('|');
        }

        public int CompareInterval
        {
            // Always returns -1, whatever the document contains.
            get { return -1; }
        }

        public static XmlQryMonRequest Create(string xml)
        {
            return DoCreateFromXml<XmlQryMonRequest>(xml);
        }
    }
}
