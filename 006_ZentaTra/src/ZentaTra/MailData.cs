/*
 * Records mail addresses and sent messages in maildata.xml beside the running executable. The
 * constructor loads the file or creates it with an empty MailData root; each Add method changes
 * the in-memory document and immediately saves the whole file.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;

namespace ZentaTra
{
    public class MailData
    {
        private XmlDocument _doc;

        private const string ndRoot = "MailData";
        private const string attMail = "Mail";
        private const string attAddress = "Address";
        private const string attContent = "Content";
        private const string attDate = "Date";

        private string mailDataPath;

        public MailData()
        {
            _doc = new XmlDocument();
            // Uses the executable's folder, not the working directory, so the file location does
            // not depend on how the program was started.
            string basePath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            mailDataPath = System.IO.Path.Combine(basePath, "maildata.xml");
            if (File.Exists(mailDataPath))
            {
                _doc.Load(mailDataPath);
            }
            else
            {
                XmlNode root = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(root);
                root = _doc.CreateElement(ndRoot);
                _doc.AppendChild(root);
                _doc.Save(mailDataPath);
            }
        }

        /// <summary>
        /// Address entries are appended, oldest first, with the address as element text.
        /// </summary>
        public void AddAddress(string value)
        {
            XmlNode resultNode = _doc.CreateNode(XmlNodeType.Element, attAddress, "");
            resultNode.InnerText = value;
            _doc.DocumentElement.AppendChild(resultNode);
            _doc.Save(mailDataPath);
        }

        /// <summary>
        /// Prepends, so the newest Mail element comes first; the date is DateTime.Now formatted for
        /// the current culture.
        /// </summary>
        public void AddMail(string address, string content)
        {
            XmlNode addedNode = _doc.CreateNode(XmlNodeType.Element, attMail, "");
            XmlElement addedElement = (XmlElement)addedNode;
            addedElement.SetAttribute(attAddress, address);
            addedElement.SetAttribute(attContent, content);
            addedElement.SetAttribute(attDate, DateTime.Now.ToString());
            _doc.DocumentElement.PrependChild(addedNode);
            _doc.Save(mailDataPath);
        }
    }
}
