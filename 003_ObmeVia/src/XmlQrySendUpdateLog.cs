/*
 * Parses a send-log reply: the updates_id element is read as a long, and it is -1 when the element
 * is absent, ready for SetLogSend to store as the log ID.
 */
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQrySendUpdateLog : XmlFileBase
    {
        #region Settings

        public const string ndUpdateID = "updates_id";
        #endregion

        #region Properties

        public long UpdateLogID { get; private set; }

        #endregion

        #region ctor, Build and Create

        public XmlQrySendUpdateLog(string filePath, XDocument doc)
            : base(filePath, doc)
        {
            // -1 when the element is missing.
            UpdateLogID = GetLongElementValue(ndUpdateID, -1);
        }

        public static XmlQrySendUpdateLog Create(string xml)
        {
            return XmlFileBase.DoCreateFromXml<XmlQrySendUpdateLog>(xml, null);
        }

        #endregion
    }
}
