/*
 * Keeps the settings for a mail form in a small XML file with a MailConfig root and one child
 * element per setting. Each property reads its element on every get, falling back to a built-in
 * default when the element is missing or empty, and writes it on set, creating the element if
 * needed. Setters change only the in-memory document; the file is written only by the constructor,
 * when it does not yet exist.
 */
using System;
using System.Xml;
using System.IO;

namespace ZentaTra
{
    class MailConfig
    {
        private XmlDocument _doc;
        private string _mailConfigPath;

        private string defCaption = "U kunt deze informatie naar u toe laten sturen.\nVul hier uw e-mail adres in.";
        private string defSubjectLine = "Testbericht";
        private string defMessageText = " Verzonden vanuit ZentaTra\n\n http://www.product.example"; 

        private const string ndRoot = "MailConfig";
        private const string attFormSize = "FormSize";
        private const string attFormCaption = "FormCaption";
        private const string attSubjectLine = "SubjectLine";
        private const string attMessageText = "MessageText";

        /// <summary>
        /// When the file is missing, each self-assignment reads the default through the getter, as
        /// no element exists yet, and writes it back, so the new file holds all four settings with
        /// their defaults; an existing file is loaded as is, and its missing elements keep falling
        /// back to defaults.
        /// </summary>
        public MailConfig(string MailConfigPath)
        {
            _mailConfigPath = MailConfigPath;
            _doc = new XmlDocument();
            if (File.Exists(MailConfigPath))
            {
                _doc.Load(_mailConfigPath);
            }
            else
            {
                XmlNode root = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(root);
                root = _doc.CreateElement(ndRoot);
                _doc.AppendChild(root);
                this.FormWidth = FormWidth;
                this.Caption = Caption;
                this.SubjectLine = SubjectLine;
                this.MessageText = MessageText;
                _doc.Save(_mailConfigPath);
            }
        }

        public int FormWidth
        {
            // The path "MailConfig//FormSize" finds a FormSize element anywhere under the root;
            // the default width is 200.
            get { return GetNodeInt(_doc, ndRoot + "//" + attFormSize, 200); }
            set { SetNodeInt(_doc, ndRoot + "//" + attFormSize, value); }
        }

        public string Caption
        {
            get { return GetNodeString(_doc, ndRoot + "//" + attFormCaption, defCaption); }
            set { SetNodeString(_doc, ndRoot + "//" + attFormCaption, value); }
        }

        public string SubjectLine
        {
            get { return GetNodeString(_doc, ndRoot + "//" + attSubjectLine, defSubjectLine); }
            set { SetNodeString(_doc, ndRoot + "//" + attSubjectLine, value); }
        }

        public string MessageText
        {
            get { return GetNodeString(_doc, ndRoot + "//" + attMessageText, defMessageText);  }
            set { SetNodeString(_doc, ndRoot + "//" + attMessageText, value); }
        }

        /// <summary>
        /// Empty text counts as absent, so an element that is present but empty yields defValue.
        /// </summary>
        public static string GetNodeString(XmlDocument _doc, string att, string defValue)
        {
            string res = defValue;
            XmlElement founded = (XmlElement)_doc.SelectSingleNode(att);
            if (founded != null)
                if (founded.InnerText != "")
                    res = _doc.SelectSingleNode(att).InnerText;
            return res;
        }

        /// <summary>
        /// When nothing matches, the element name is whatever follows the last "/" in the path and
        /// the new element goes directly under the document element; e.g. "MailConfig//SubjectLine"
        /// creates SubjectLine under the root.
        /// </summary>
        public static void SetNodeString(XmlDocument _doc, string att, string value)
        {
            XmlElement founded = (XmlElement)_doc.SelectSingleNode(att);
            if (founded == null)
            {
                int idx = att.LastIndexOf("/");
                att = att.Substring(idx + 1);
                XmlNode newNode = _doc.CreateNode("element", att, "");
                _doc.DocumentElement.AppendChild(newNode);
                founded = (XmlElement)newNode;
            }
            founded.InnerText = value;
        }

        /// <summary>
        /// int.Parse throws FormatException on non-numeric text such as "200px"; only an absent or
        /// empty element falls back to defValue.
        /// </summary>
        public static int GetNodeInt(XmlDocument _doc, string att, int defValue)
        {
            int res = defValue;
            XmlElement founded = (XmlElement)_doc.SelectSingleNode(att);
            if (founded != null)
                if (founded.InnerText != "")
                    res = int.Parse(_doc.SelectSingleNode(att).InnerText);
            return res;
        }

        public static void SetNodeInt(XmlDocument _doc, string att, int value)
        {
            SetNodeString(_doc, att, value.ToString());
        }
    }
}
