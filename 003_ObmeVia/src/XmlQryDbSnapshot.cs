/*
 * Parses the server reply that tells whether a database snapshot should be made, where it goes,
 * under which ID and at what interval. All values are read once in the constructor. Create builds
 * an instance from an XML string received as an HTTP result.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryDbSnapshot : XmlFileBase
    {
        public const string UrlDbSnapshot = "/script/php/db_snapshot.php";
        public const string ndSnapshot = "snapshot";
        public const string ndUrl = "url";
        public const string ndSnapshotID = "snapshot_id";
        public const string ndInterval = "interval";

        public bool FlagCreateSnapshot { get; private set; }
        public string SnapshotRefUrl { get; private set; }
        public string SnapshotID { get; private set; }
        public int SnapshotInterval { get; private set; }

        // file constructor
        public XmlQryDbSnapshot(string filePath, XDocument doc) : base(filePath, doc)
        {
            // The flag is true only when the snapshot element matches true, and a missing element
            // counts as false.
            FlagCreateSnapshot = Lib.IsGelijk(GetElementValue(ndSnapshot, "false"), "true");   //redirect.snapshot element
            SnapshotRefUrl = GetElementValue(ndUrl, string.Empty);  // redirect.url element
            SnapshotID = GetElementValue(ndSnapshotID, string.Empty);    // redirect.snapshot_id element

            // Strip cache buster param to get the root url for this service:
            var i = SnapshotRefUrl.IndexOf("?t=");
            // Everything from ?t= onward is cut, so a url ending in db.php?t=123 becomes one
            // ending in db.php.
            if (i > -1)
            {
                SnapshotRefUrl = SnapshotRefUrl.Substring(0, i);
            }
            if (Lib.IsGelijk(SnapshotRefUrl, false.ToString()))
            {
                SnapshotRefUrl = string.Empty;
            }
            // Without a target url no snapshot is requested, whatever the element said; a url
            // equal to False counts as no url.
            if (string.IsNullOrEmpty(SnapshotRefUrl))
            {
                FlagCreateSnapshot = false;
            }
            int iResult = -1;
            var sReadValue = GetElementValue(ndInterval, ((int)-1).ToString());
            // A missing or non-numeric interval becomes -1.
            SnapshotInterval = int.TryParse(sReadValue, out iResult) ? iResult : -1;
        }
        // construct from http result
        public static XmlQryDbSnapshot Create(string xml)
        {
            return DoCreateFromXml<XmlQryDbSnapshot>(xml);
        }
    }
}
