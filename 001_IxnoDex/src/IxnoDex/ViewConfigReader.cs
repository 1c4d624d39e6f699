/*
 * Reads a viewer setup from an XML source and turns it into a flat Config result document for one
 * app type. The constructor picks the base node from AppType, loads the source, and builds the
 * result only when loading worked and an AppType was given. CreateNewAppConfig pulls typed values
 * from source nodes through the ReadNodeContent overloads, then writes them as attributes through
 * the property setters, so each missing node becomes its default. The result is saved as
 * configfile.xml in SavePath. FileCount fills FileNodeList and must come before
 * GetContentFileName.
 */
using System;
using System.IO;
using System.Xml;
using Obraro;

namespace IxnoDex
{
    public class ViewConfigReader
    {
        #region Constanten

        private readonly string ndRoot = "data"; //root van het XML document

        /// <summary>
        /// Not readonly because the constructor replaces it with the lowercased AppType; for
        /// example, SlideView gives slideview, so node lookups go under data/slideview.
        /// </summary>
        private string ndBase = "pdfview"; //basis waarin de configuratie staat opgeslagen

        private readonly string ndFiles = "files";
        private readonly string ndFile = "file";
        private readonly string ndIcon = "icon";
        private readonly string ndCopy = "copyrightmelding";

        private readonly string ndRandom = "WillekeurigeVolgorde";

        /// <summary>
        /// Both loop keys name the Loopvideo node, so slide and video read the same setting.
        /// </summary>
        private readonly string ndLoopSlide = "Loopvideo";
        private readonly string ndLoopVideo = "Loopvideo";
        private readonly string ndAutoClose = "AutoClose";
        private readonly string ndShowTracker = "Voorgangsbalk";
        /// <summary>
        /// This key is empty, so the lookup returns the default without a query, and RandomVideo is
        /// always copied as true.
        /// </summary>
        private readonly string ndRandomVideo = "";

        private readonly string ndNumX = "X"; //Node
        private readonly string ndNumY = "Y"; //Node
        private readonly string ndUrl = "URL"; //Node

        private readonly string ndConfig = "Config";

        #endregion

        private readonly XmlDocument _viewDoc;

        private XmlDocument _resultDoc;
        public XmlNodeList FileNodeList;

        public ViewConfigReader(string LoadPath, string SavePath, string AppType = null)
        {
            // A null AppType keeps pdfview; the AppType comparisons below still use the unchanged
            // casing.
            ndBase = AppType?.ToLower() ?? ndBase;
            _viewDoc = new XmlDocument();
            //geef configfile en root
            if (File.Exists(LoadPath))
            {
                //bestaand bestand laden
                _viewDoc.Load(LoadPath);
                // Parse errors on an existing file are not caught and leave the constructor.
                ConfigValid = _viewDoc.DocumentElement != null;
            }
            else
            {
                //nieuw bestand aanmaken en root invoegen
                using (var xmlTextReader = new XmlTextReader(LoadPath))
                {
                    // XmlTextReader accepts a URL or a path; on success the source gets a
                    // SourcePath attribute with its directory and is written to ConfigFile.xml.
                    try
                    {
                        ConfigValid = false;
                        if (xmlTextReader != null)
                        {
                            xmlTextReader.DtdProcessing = DtdProcessing.Ignore;
                            _viewDoc.Load(xmlTextReader);
                            var rootElement = _viewDoc.DocumentElement;
                            if (rootElement != null)
                            {
                                var dirpath = Path.GetDirectoryName(LoadPath);
                                rootElement.SetAttribute(attSourcePath, dirpath);
                                SaveXml(SavePath);
                                if (Utils.IsInVisualStudio())
                                    Utils.SaveXML(_viewDoc, Path.Combine(SavePath, "tmp.xml"));
                                ConfigValid = true;
                            }
                            else
                            {
                                // A source without a root element is replaced by an empty
                                // document, and ConfigValid stays false.
                                _viewDoc = new XmlDocument();
                                ConfigValid = false;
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

            // If loading failed or AppType is blank, _resultDoc stays null, and each property
            // backed by it then throws.
            if (ConfigValid && !string.IsNullOrWhiteSpace(AppType))
            {
                CreateNewAppConfig(SavePath, AppType);
            }
        }

        //aanmaken configuratiebestand
        private void CreateNewAppConfig(string SavePath, string AppType)
        {
            _resultDoc = new XmlDocument();

            var xmldecl = _resultDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            _resultDoc.AppendChild(xmldecl);

            var rootElement = _resultDoc.CreateElement(ndConfig);
            _resultDoc.AppendChild(rootElement);
            try
            {
                if (AppType == AppTypes.pdfview)
                {
                    // Reading through the getter on the empty document returns the default
                    // \data\content, and the setter then stores it in PageUrl.
                    PdfContentDirectory = PdfContentDirectory;
                }
                if (AppType == AppTypes.slideview)
                {
                    // This writes the ContentDirectory attribute, the same name that
                    // VideoContentDirectory uses, and IsRandom comes from the WillekeurigeVolgorde
                    // node with a default of false.
                    SlideContentDirectory = SlideContentDirectory;
                    IsRandom = GetRandom;
                    Loop = GetLoopSlide;
                }
                if (AppType == AppTypes.videoview)
                {
                    // Video stores \content as its default directory; NumX and NumY come from the
                    // X and Y nodes and fall back to 3 when these are missing or not numeric, so
                    // X=abc gives 3.
                    VideoContentDirectory = VideoContentDirectory;
                    Loop = GetLoopVideo;
                    AutoClose = GetAutoClose;
                    ShowTracker = GetShowTracker;
                    RandomVideo = GetRandomVideo;
                    NumX = GetNumX;
                    NumY = GetNumY;
                }
                if (AppType == AppTypes.webview)
                {
                    // Url and PdfContentDirectory share the PageUrl attribute, so each reads what
                    // the other wrote.
                    Url = GetUrl;
                }
                //algemeen
                Copyright = GetCopyright;
            }
            catch (Exception ex)
            {
                // A failure skips the remaining copies, but the partly filled document is still
                // saved below.
                BugReporter.ReportBug(441, ex);
            }
            Utils.SaveXML(_resultDoc, Path.Combine(SavePath, "configfile.xml"));
        }

        public bool ConfigValid { get; set; }

        //basis read method
        public string ReadNodeContent(string ndPath, string defValue)
        {
            var retVal = defValue;
            // A blank path returns the default without querying the document.
            if (string.IsNullOrWhiteSpace(ndPath))
                return defValue;
            // The root must be named data; for videoview and X, the query is data//videoview//X,
            // and the first match at any depth supplies the text.
            var ndString = ndRoot + "//" + ndBase + "//" + ndPath;
            var nd = _viewDoc.SelectSingleNode(ndString);
            if (nd != null)
                retVal = nd.InnerText;

            return retVal;
        }

        #region get met node

        public bool ReadNodeContent(string ndPath, bool defValue)
        {
            // An empty default makes a missing node fail the parse; bool.TryParse ignores case and
            // surrounding whitespace, so True and false parse, while yes falls back to defValue.
            var retVal = ReadNodeContent(ndPath, "");
            if (!bool.TryParse(retVal, out var value))
                value = defValue;

            return value;
        }

        #endregion

        public int ReadNodeContent(string ndPath, int defValue)
        {
            // int.TryParse uses the current culture; a missing or non-numeric node gives defValue.
            var retVal = ReadNodeContent(ndPath, "");
            if (!int.TryParse(retVal, out var value))
                value = defValue;

            return value;
        }

        #region get met node

        private string GetCopyright => ReadNodeContent(ndCopy, "");

        #endregion

        #region get met node

        private bool GetRandom => ReadNodeContent(ndRandom, false);

        #endregion

        #region get met node

        private bool GetLoopSlide => ReadNodeContent(ndLoopSlide, true);

        #endregion

        #region get met node

        private bool GetLoopVideo => ReadNodeContent(ndLoopVideo, true);

        #endregion

        #region get met node

        private bool GetAutoClose => ReadNodeContent(ndAutoClose, false);

        #endregion

        #region get met node

        private bool GetShowTracker => ReadNodeContent(ndShowTracker, true);

        #endregion

        private bool GetRandomVideo => ReadNodeContent(ndRandomVideo, true);

        #region get met node

        private int GetNumX => ReadNodeContent(ndNumX, 3);

        #endregion

        #region get met node

        private int GetNumY => ReadNodeContent(ndNumY, 3);

        #endregion

        #region get met node

        /// <summary>
        /// Returns the text of the URL node, or an empty string when it is missing.
        /// </summary>
        public string GetUrl => ReadNodeContent(ndUrl, "");

        #endregion

        #region XML Files Common Properties

        public string IconImage => ReadNodeContent(ndIcon, "");

        public int FileCount
        {
            get
            {
                //xml filenamen bepalen
                var lcBase = ndRoot + "//" + ndFiles + "//" + ndFile;
                // Cached for GetContentFileName, which throws if this was never read; files are
                // found under data/files whatever the AppType.
                FileNodeList = _viewDoc.SelectNodes(lcBase);
                return FileNodeList.Count;
            }
        }

        public string GetContentFileName(int nr)
        {
            var retVal = "";
            // An index at or past the count gives null and so an empty string.
            var nd = FileNodeList[nr];
            if (nd != null)
            {
                retVal = nd.InnerText;
            }

            return retVal;
        }

        #endregion

        #region general XML Attribute read/write

        private readonly string attSourcePath = "SourcePath"; //Attribute

        //voor slide en pdfview
        private readonly string attPdfContentDirectory = "PageUrl"; //Attribute
        private readonly string defPdfContentDirectory = @"\data\content"; //Default attribuutwaarde

        private readonly string attSlideContentDirectory = "ContentDirectory"; //Attribute
        private readonly string defSlideContentDirectory = @"\data\content"; //Default attribuutwaarde

        private readonly string attVideoContentDirectory = "ContentDirectory"; //Attribute
        private readonly string defVideoContentDirectory = @"\content"; //Default attribuutwaarde

        //algemeen
        private readonly string attCopyright = "Copyright";
        private readonly string defCopyright = "";

        //voor Slideview
        private readonly string attIsRandom = "IsRandom";
        private readonly bool defIsRandom = false;
        private readonly string attLoop = "Loop";
        private readonly bool defLoop = true;

        //voor Videoview
        private readonly string attAutoClose = "AutoClose";
        private readonly bool defAutoClose = false;

        private readonly string attShowTracker = "ShowTracker";
        private readonly bool defShowTracker = true;

        private readonly string attRandomVideo = "RandomVideo";
        private readonly bool defRandomVideo = true;

        private readonly string attNumX = "NumX";
        private readonly int defNumX = 3;

        private readonly string attNumY = "NumY";
        private readonly int defNumY = 3;

        //Webview
        private readonly string attUrl = "PageUrl";
        private readonly string defUrl = "";


        #region basis method

        private string ReadAttribute(string attName, string defValue)
        {
            var retVal = defValue;
            // GetAttribute returns an empty string for a missing attribute, which falls back to
            // the default just as whitespace does.
            var result = _resultDoc.DocumentElement.GetAttribute(attName);
            if (!string.IsNullOrWhiteSpace(result)) retVal = result;

            return retVal;
        }

        private bool ReadAttribute(string attName, bool defValue)
        {
            var result = _resultDoc.DocumentElement.GetAttribute(attName);
            // Any value that bool.TryParse rejects, including an empty string, gives the default.
            if (!bool.TryParse(result, out var value))
                value = defValue;

            return value;
        }

        private int ReadAttribute(string attName, int defValue)
        {
            var result = _resultDoc.DocumentElement.GetAttribute(attName);
            if (!int.TryParse(result, out var value))
                value = defValue;

            return value;
        }

        private void WriteAttribute(string attName, string value)
        {
            _resultDoc.DocumentElement.SetAttribute(attName, value);
        }

        private void WriteAttribute(string attName, bool value)
        {
            // bool.ToString writes True or False, which every bool read here parses back.
            _resultDoc.DocumentElement.SetAttribute(attName, value.ToString());
        }

        private void WriteAttribute(string attName, int value)
        {
            // int.ToString writes plain digits, which the int overload of ReadAttribute parses
            // back.
            _resultDoc.DocumentElement.SetAttribute(attName, value.ToString());
        }

        #endregion

        #region pdfView and slideView

        public string PdfContentDirectory
        {
            get => ReadAttribute(attPdfContentDirectory, defPdfContentDirectory);
            set => WriteAttribute(attPdfContentDirectory, value);
        }

        #endregion

        #region Slide specific read/write reders

        public string SlideContentDirectory
        {
            get => ReadAttribute(attSlideContentDirectory, defSlideContentDirectory);
            set => WriteAttribute(attSlideContentDirectory, value);
        }

        #endregion

        #region Video specific read/write reader

        public string VideoContentDirectory
        {
            get => ReadAttribute(attVideoContentDirectory, defVideoContentDirectory);
            set => WriteAttribute(attVideoContentDirectory, value);
        }

        #endregion

        #region common read/write readers

        public string Copyright
        {
            get => ReadAttribute(attCopyright, defCopyright);
            set => WriteAttribute(attCopyright, value);
        }

        #endregion

        #region Slide specifiec read/write reders

        public bool IsRandom
        {
            // This reads through the string overload and bool.Parse, so a non-boolean attribute
            // throws here, whereas AutoClose and the other TryParse-based getters fall back to
            // their defaults.
            get => bool.Parse(ReadAttribute(attIsRandom, defIsRandom.ToString()));
            set => WriteAttribute(attIsRandom, value);
        }

        public bool Loop
        {
            // Like IsRandom, this goes through bool.Parse, so only true or false text in any case
            // is accepted.
            get => bool.Parse(ReadAttribute(attLoop, defLoop.ToString()));
            set => WriteAttribute(attLoop, value);
        }

        #endregion

        #region Video specific read/write reders

        public bool AutoClose
        {
            get => ReadAttribute(attAutoClose, defAutoClose);
            set => WriteAttribute(attAutoClose, value);
        }

        public bool ShowTracker
        {
            get => ReadAttribute(attShowTracker, defShowTracker);
            set => WriteAttribute(attShowTracker, value);
        }

        public bool RandomVideo
        {
            get => ReadAttribute(attRandomVideo, defRandomVideo);
            set => WriteAttribute(attRandomVideo, value);
        }

        public int NumX
        {
            get => ReadAttribute(attNumX, defNumX);
            set => WriteAttribute(attNumX, value);
        }

        public int NumY
        {
            get => ReadAttribute(attNumY, defNumY);
            set => WriteAttribute(attNumY, value);
        }

        #endregion

        #region Web specifiec read/write reders

        public string Url
        {
            get => ReadAttribute(attUrl, defUrl);
            set => WriteAttribute(attUrl, value);
        }

        #endregion        

        #endregion

        public void SaveXml(string SavePath)
        {
            var configPath = Path.Combine(SavePath, "ConfigFile.xml");
            // Writes the source document, not the result document, to ConfigFile.xml.
            Utils.SaveXML(_viewDoc, configPath);
        }
    }
}
