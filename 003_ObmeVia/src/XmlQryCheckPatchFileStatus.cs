/*
 * Parses a patch-status reply: the status_code element's text is mapped to an approval status,
 * waiting being the default, and the details element's text is kept as given.
 */
using System.Xml.Linq;

namespace ObmeVia
{
    public class XmlQryCheckPatchFileStatus : XmlFileBase
    {
        #region Settings

        public const string ndStatusID = "status_code";
        public const string ndDetails = "details";
        #endregion

        #region Properties

        public enumVersionApproveStatus PatchStatus { get; private set; }
        public string PatchDetails { get; private set; }

        #endregion

        #region ctor, Build and Create

        public XmlQryCheckPatchFileStatus(string filePath, XDocument doc)
            : base(filePath, doc)
        {
            string patchStatus = GetElementValue(ndStatusID, "");
            // The code is mapped through AppPars.Web; an unmatched code falls back to waiting.
            PatchStatus = AppPars.Web.GetStamTabelEnumValue<enumVersionApproveStatus>(patchStatus, enumVersionApproveStatus.waiting);
            PatchDetails = GetElementValue(ndDetails, "");
        }

        public static XmlQryCheckPatchFileStatus Create(string xml)
        {
            // Builds from an XML string with no file path.
            return XmlFileBase.DoCreateFromXml<XmlQryCheckPatchFileStatus>(xml, null);
        }

        #endregion
    }
}
