using System;
using System.IO;
using System.Xml;
using Obraro;

namespace IxnoDex
{
    public class SlideConfigReader
    {
        #region XML Tags

        private readonly string ndRoot = "data"; //root van het XML document

        /// <summary>
        /// Set to pdfview here too, so slide settings are read from the same node name that the PDF
        /// reader uses.
        /// </summary>
        private readonly string ndBase = "pdfview"; //basis waarin de configuratie staat opgeslagen

        //Config.xml configuratietags
        private readonly string ndFiles = "files"; //Node

        private readonly string ndFile = "file"; //Node
        private readonly string ndCopy = "copyrightmelding"; //Node

        private readonly string ndIcon = "icon"; //Node

        //Configfile.xml
        private readonly string ndConfig = "Config"; //Node

        private readonly string attSourcePath = "SourcePath"; //Attribute

        private readonly string attPageUrl = "PageUrl"; //Attribute
        private readonly string defPagrUrl = @"\data\content"; //Default attribuutwaarde

        private readonly string attCopyright = "Copyright";
        private readonly string defCopyright = "";

        #endregion

        private readonly XmlDocument _pdfDoc;
        private readonly XmlDocument _pdfResultDoc;
        public XmlNodeList FileNodeList;

        public SlideConfigReader(string LoadPath, string SavePath)
        {
            _pdfDoc = new XmlDocument();
            //geef configfile en root
            if (File.Exists(LoadPath))
            {
                //bestaand bestand laden
                _pdfDoc.Load(LoadPath);
                // Parse errors on an existing file are not caught here and leave the constructor
                // as exceptions.
                ConfigValid = _pdfDoc.DocumentElement != null;
            }
            else
            {
                //nieuw bestand aanmaken en root invoegen
                using (var xmlTextReader = new XmlTextReader(LoadPath))
                {
                    // This branch reads LoadPath through XmlTextReader, which also takes a URL;
                    // only here is SourcePath added and the source saved to ConfigFile.xml.
                    try
                    {
                        ConfigValid = false;
                        if (xmlTextReader != null)
                        {
                            xmlTextReader.DtdProcessing = DtdProcessing.Ignore;
                            _pdfDoc.Load(xmlTextReader);
                            var rootElement = _pdfDoc.DocumentElement;
                            if (rootElement != null)
                            {
                                var dirpath = Path.GetDirectoryName(LoadPath);
                                rootElement.SetAttribute(attSourcePath, dirpath);
                                SaveXml(SavePath);
                                if (Utils.IsInVisualStudio())
                                    Utils.SaveXML(_pdfDoc, Path.Combine(SavePath, "tmp.xml"));
                                ConfigValid = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ConfigValid = false;
                        BugReporter.ReportBug(871, LoadPath, ex);
                    }
                }
            }
            _pdfResultDoc = new XmlDocument();

            var xmldecl = _pdfResultDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            _pdfResultDoc.AppendChild(xmldecl);

            var rootElement2 = _pdfResultDoc.CreateElement(ndConfig);
            _pdfResultDoc.AppendChild(rootElement2);

            // Reading before writing stores the default \data\content, since the fresh result
            // document has no PageUrl attribute yet.
            ContentDirectory = ContentDirectory; //voorkeurspath ophalen
            Copyright = GetCopyright;

            // This save runs after any SaveXml call, so where names ignore case it replaces
            // ConfigFile.xml with the result document.
            Utils.SaveXML(_pdfResultDoc, Path.Combine(SavePath, "configfile.xml"));
        }

        public bool ConfigValid { get; set; }

        //basis read method
        public string ReadNodeContent(string ndPath)
        {
            var retVal = "";
            // The root element must be data; for example, icon becomes data//pdfview//icon, and
            // the first match at any depth supplies the text.
            var ndString = ndRoot + "//" + ndBase + "//" + ndPath;
            var nd = _pdfDoc.SelectSingleNode(ndString);
            if (nd != null)
                retVal = nd.InnerText;
            return retVal;
        }

        #region get met node

        private string GetCopyright => ReadNodeContent(ndCopy);

        #endregion

        #region basis voor alle XML Files

        public string IconImage => ReadNodeContent(ndIcon);

        public int FileCount
        {
            get
            {
                //xml filenamen bepalen
                var lcBase = ndRoot + "//" + ndFiles + "//" + ndFile;
                // Stored for GetContentFileName; the file list lives under data/files, outside the
                // pdfview node.
                FileNodeList = _pdfDoc.SelectNodes(lcBase);
                return FileNodeList.Count;
            }
        }

        public string GetContentFileName(int nr)
        {
            var retVal = "";
            // This throws when FileCount has not been read yet; an index at or past the count
            // gives an empty string.
            var nd = FileNodeList[nr];
            if (nd != null)
            {
                retVal = nd.InnerText;
            }

            return retVal;
        }

        #endregion

        #region algemene read reader

        private string ReadAttribute(string attName, string defValue)
        {
            var retVal = defValue;
            var result = _pdfResultDoc.DocumentElement.GetAttribute(attName);
            // An absent or whitespace-only attribute yields the given default.
            if (!string.IsNullOrWhiteSpace(result)) retVal = result;

            return retVal;
        }

        private void WriteAttribute(string attName, string value)
        {
            _pdfResultDoc.DocumentElement.SetAttribute(attName, value);
        }

        #endregion

        #region specifieke fields

        public string ContentDirectory
        {
            get => ReadAttribute(attPageUrl, defPagrUrl);
            set => WriteAttribute(attPageUrl, value);
        }

        #endregion

        #region gedeelde velden

        public string Copyright
        {
            get => ReadAttribute(attCopyright, defCopyright);
            set => WriteAttribute(attCopyright, value);
        }

        #endregion

        public void SaveXml(string SavePath)
        {
            // Saves the loaded source document, including SourcePath when the constructor added
            // it.
            var configPath = Path.Combine(SavePath, "ConfigFile.xml");
            Utils.SaveXML(_pdfDoc, configPath);
        }
    }
}
