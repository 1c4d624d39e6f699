/*
 * Wraps several XML replies, each built from a string through DoCreateFromXml, and copies their
 * fields into read-only properties inside the constructor. Some classes read their fields from the
 * item child of the root and others straight from the root, so each class has to match the shape
 * of its own reply. Absent fields are read with string.Empty or -1 as the fallback, and IsSuccess
 * compares ResultCode with success through Lib.IsGelijk.
 */
using System.Xml.Linq;


namespace ObmeVia
{
    public class XmlQryReleaseStepAction : XmlFileBase
    {
        public const string ndItem = "item";
        public const string ndNewStepNum = "new_step_num";
        public long NewStepNum { get; private set; }

        public XmlQryReleaseStepAction(string filePath, XDocument doc)
            : base(filePath, doc)
        {
            var item = GetChild(ndItem);
            // -1 is the fallback passed for a missing new_step_num.
            NewStepNum = GetLongElementValue(item, ndNewStepNum, -1L);
        }
        public static XmlQryReleaseStepAction Create(string xml)
        {
            return DoCreateFromXml<XmlQryReleaseStepAction>(xml, null);
        }
    }

    public class XmlQryUploadReleaseSnapshot : XmlFileBase
    {
        public const string ndItem = "item";
        public const string ndResultCode = "result_code";
        public const string ndResultText = "result_text";
        public const string ndUpdateCode = "update_code";
        public string ResultCode { get; private set; }
        public string ResultText { get; private set; }
        public string UpdateCode { get; private set; }

        public XmlQryUploadReleaseSnapshot(string filePath, XDocument doc)
            : base(filePath, doc)
        {
            var item = GetChild(ndItem);
            ResultCode = GetElementValue(item, ndResultCode, string.Empty);
            ResultText = GetElementValue(item, ndResultText, string.Empty);
            UpdateCode = GetElementValue(item, ndUpdateCode, string.Empty);
        }
        public bool IsSuccess => Lib.IsGelijk(ResultCode, "success");
        
        public static XmlQryUploadReleaseSnapshot Create(string xml)
        {
            return DoCreateFromXml<XmlQryUploadReleaseSnapshot>(xml, null);
        }
    }

    public class XmlQryUploadUpdateFile : XmlFileBase
    {
        public const string ndResult = "result";
        public const string ndMessage = "message";

        public string ResultCode { get; private set; }
        public string ResultText { get; private set; }
        /// <summary>
        /// Set only by CreateErr, which marks an object built locally for an error rather than
        /// parsed from a reply.
        /// </summary>
        public bool IsErrorTrapping
        {
            get; private set;
        }

        public XmlQryUploadUpdateFile(string filePath, XDocument doc) : base(filePath, doc)
        {
            // result and message are read directly under the root here, with no item wrapper.
            ResultCode = GetElementValue(RootNode, ndResult, string.Empty);
            ResultText = GetElementValue(RootNode, ndMessage, string.Empty);
        }

        public bool IsSuccess
        {
            get { return Lib.IsGelijk(ResultCode, "success"); }
        }

        public static XmlQryUploadUpdateFile Create(string xml)
        {
            return DoCreateFromXml<XmlQryUploadUpdateFile>(xml, null);
        }
        /// <summary>
        /// The constructor runs against the bare root element first; ResultText is overwritten with
        /// errMsg only afterwards, and ResultCode is left as the constructor read it.
        /// </summary>
        public static XmlQryUploadUpdateFile CreateErr(string errMsg)
        {
            var ret = DoCreateEmpty<XmlQryUploadUpdateFile>("root", string.Empty, null);
            ret.ResultText = errMsg;
            ret.IsErrorTrapping = true;
            return ret;
        }
    }

    public class XmlQryUploadUpdateFilePath : XmlFileBase
    {
        public const string ndData = "data";
        public const string ndResult = "result";
        public const string ndMessage = "message";
        public const string ndPath = "path";

        public string ResultCode { get; private set; }
        public string ResultText { get; private set; }
        public string Path { get; private set; }

        public XmlQryUploadUpdateFilePath(string filePath, XDocument doc) : base(filePath, doc)
        {
            // Like XmlQryUploadUpdateFile, all three fields sit directly under the root element.
            var item = RootNode;
            ResultCode = GetElementValue(item, ndResult, string.Empty);
            ResultText = GetElementValue(item, ndMessage, string.Empty);
            Path = GetElementValue(item, ndPath, string.Empty);
        }
        public bool IsSuccess
        {
            get { return Lib.IsGelijk(ResultCode, "success"); }
        }
        public static XmlQryUploadUpdateFilePath Create(string xml)
        {
            return DoCreateFromXml<XmlQryUploadUpdateFilePath>(xml, null);
        }
    }

    public class XmlQryUploadUpdateSnapshot : XmlFileBase
    {
        public const string ndItem = "item";
        public const string ndResultCode = "result_code";
        public const string ndActionCode = "action_code";
        public const string ndResultText = "result_text";
        public string ResultCode { get; private set; }
        public bool IsNew { get; private set; }
        public string ResultText { get; private set; }

        public XmlQryUploadUpdateSnapshot(string filePath, XDocument doc) : base(filePath, doc)
        {
            var item = GetChild(ndItem);
            ResultCode = GetElementValue(item, ndResultCode, string.Empty);
            ResultText = GetElementValue(item, ndResultText, string.Empty);
            // Exact, case-sensitive comparison with new; unlike IsSuccess it does not go through
            // Lib.IsGelijk, and a missing action_code gives false.
            IsNew = GetElementValue(item, ndActionCode, string.Empty) == "new";
        }
        public bool IsSuccess => Lib.IsGelijk(ResultCode, "success");

        public static XmlQryUploadUpdateSnapshot Create(string xml)
        {
            return DoCreateFromXml<XmlQryUploadUpdateSnapshot>(xml, null);
        }
    }
}
