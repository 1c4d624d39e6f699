/*
 * Parses a snapshot reply into compare and patch settings taken from the two child elements of the
 * root. Each setting falls back to a default when its element or attribute is missing. The
 * constructor fills every property at once, and Create builds an instance from the reply text.
 */
using System.Xml.Linq;


namespace ObmeVia
{
    public class XmlQryMonSnapshot : XmlFileBase
    {
        #region Settings

        /// <summary>
        /// A relative script path; the host is supplied by the caller.
        /// </summary>
        public const string UrlMonSnapshot = "/script/php/mon_snapshot.php";

        public const string ndCompare = "compare";
        public const string ndPatch = "patch";

        public const string attVersion = "version";
        public const string attEnabled = "enabled";
        public const string attSnapshotID = "snapshot_id";
        public const string attInterval = "interval";

        #endregion

        #region Properties

        public bool CompareEnabled { get; private set; }
        public string CompareVersion { get; private set; }
        public string CompareSnapshotID { get; private set; }
        public int CompareInterval { get; private set; }

        public bool PatchEnabled { get; private set; }
        public string PatchVersion { get; private set; }
        public string PatchSnapshotID { get; private set; }

        public string OnlineDirectory { get; private set; }
        public string[] OptionalPackages { get; private set; }

        #endregion

        #region ctor, Build and Create

        public XmlQryMonSnapshot(string filePath, XDocument doc)
            : base(filePath, doc)
        {
            XElement nd = null;
            XElement ndCompare = null;
            XElement ndPatch = null;
            if (doc != null)
            {
                nd = doc.Root;
            }
            // With no document, nd stays null and both lookups are made on a null parent.
            ndCompare = GetChild(nd, XmlQryMonSnapshot.ndCompare);
            ndPatch = GetChild(nd, XmlQryMonSnapshot.ndPatch);

            // Enabled only when the attribute is exactly "1"; any other value, or a missing one,
            // gives false.
            CompareEnabled = GetStringAttribute(ndCompare, XmlQryMonSnapshot.attEnabled, "") == "1";
            CompareVersion = GetStringAttribute(ndCompare, XmlQryMonSnapshot.attVersion, "");
            CompareSnapshotID = GetStringAttribute(ndCompare, XmlQryMonSnapshot.attSnapshotID, "");
            // -1 when the compare node or its interval attribute is missing.
            CompareInterval = GetIntAttribute(ndCompare, XmlQryMonSnapshot.attInterval, -1);

            PatchEnabled = GetStringAttribute(ndPatch, XmlQryMonSnapshot.attEnabled, "") == "1";
            PatchVersion = GetStringAttribute(ndPatch, XmlQryMonSnapshot.attVersion, "");
            PatchSnapshotID = GetStringAttribute(ndPatch, XmlQryMonSnapshot.attSnapshotID, "");
            // Taken from the patch element's text content, and empty when the element is missing
            // or has no text.
            OnlineDirectory = (ndPatch == null) ? "" : ValueOrEmptyString(ndPatch.Value);  //bestandsnaam van online patchbestand.

            // A fixed list of three package names, set regardless of the reply's content.
            OptionalPackages = new string[] { "DEBUGSUB2_NL", "DEBUGSUB16_NL", "DEBUGSUB17_NL" };
        }

        public static XmlQryMonSnapshot Create(string xml)
        {
            return XmlFileBase.DoCreateFromXml<XmlQryMonSnapshot>(xml, null);
        }

        #endregion

        #region Methods

        private string ValueOrEmptyString(string value)
        { return (string.IsNullOrEmpty(value) ? string.Empty : value); }

        #endregion
    }
}
