/*
 * Gathers the results of checking one configuration XML: an error bag of Error elements, a
 * registry of the file and directory paths that exist, are used, are converted or are unexpected,
 * the references to sounds, bells, popup images, repetitions and counters, and the version,
 * migration and schema details. The constructor builds the error bag and fills the path lists from
 * the application's root-defined directories, first marking every file found there as not used;
 * later Register and Noteer calls then remove, mark or link those paths. InitNavigator must be
 * called with the XML file's path before any call that needs a line number, because GetLineNumber
 * searches the navigator it stores. InventTellers must run before the counter queries, which only
 * read the lists it fills. The read-only properties give sorted views of the gathered data for
 * reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections;

namespace Obraro
{
    public class CheckData
    {
        //bestanden
        public const string cFileConfigComplete = "config_complete.xml";
        public const string cFileConfigClean = "config_clean.xml";
        public const string cFileConfigPlat = "config_plat.xml";
        public const string cFileScanResult = "scan_result.xml";
        public const string cFileScanLog = "scan_log.txt";
        /// <summary>
        /// Static but not const, so it can change at run time; a new value only has effect if set
        /// before PadLogDir first builds and caches the directory.
        /// </summary>
        public static string cLogDirName = "check";

        // error xml
        public const string ndError = "Error";
        public const string attRegel = "Regel";
        public const string attNode = "Node";
        public const string attAttribute = "Attribute";
        public const string attValue = "Value";
        public const string attOms = "Oms";
        public const string attSeverity = "Severity";

        /// <summary>
        /// Navigator over the XML file loaded by InitNavigator; it is only used to turn an
        /// XmlElement back into a source line number.
        /// </summary>
        private XPathNavigator _nav;

        /// <summary>
        /// Root "Scan" element of a private XmlDocument; each CreateError overload appends one
        /// Error child to it, and TelErrors and GetSortedErrorNodes read those children back.
        /// </summary>
        public XmlElement ErrorBag { get; private set; }
        public MetaAppInfo AppInfo { get; private set;}

        public List<string> Acties = new List<string>();
        public List<string> IncludeFiles = new List<string>();

        /// <summary>
        /// Sound codes set by RegisterGeluidCodes; RegistreerGeluidVerwijzing checks each
        /// referenced code against this list.
        /// </summary>
        private List<string> _geluidCodesGedefinieerd=new List<string>();
        /// <summary>
        /// Each distinct non-empty sound code that was referenced, in the order first seen.
        /// </summary>
        public List<string> _geluidCodesGevonden=new List<string>();

        private List<string> _spelBelCodesGedefinieerd = new List<string>();
        public List<string> _spelBelCodesGevonden=new List<string>();

        /// <summary>
        /// Lower-cased paths of the files in the root-defined directories; a file is removed from
        /// here when RegisterConfigPad or RegisterConversie registers its path, so what is left at
        /// the end was never used.
        /// </summary>
        private List<string> _nietGebruikteBestanden=new List<string>();
        private List<string> _gebruikteBestaandeBestanden = new List<string>();
        private List<string> _gebruikteBestaandeDirs = new List<string>();
        /// <summary>
        /// Count of picture conversions per "&lt;tag.attribute&gt;" key, filled by
        /// RegisterConversie.
        /// </summary>
        private Dictionary<string, int> _plaatjeConversies = new Dictionary<string, int>();
        private List<string> _geconverteerdePlaatjes = new List<string>();
        private List<string> _onverwachteBestanden = new List<string>();
        /// <summary>
        /// Key built by XamlKeyString; the value holds the path, a comma-separated list of line
        /// numbers and the message from the first registration.
        /// </summary>
        private Dictionary<string, Tuple<string, string,string>> _xamlBestanden = new Dictionary<string, Tuple<string, string,string>>();
        private Dictionary<string, string> _belDirs = new Dictionary<string, string>();
        /// <summary>
        /// Main path registry with one CheckDataPadInfo per path, compared through Lib.IsGelijk;
        /// the preference, dir and conversion queries all read it.
        /// </summary>
        private List<CheckDataPadInfo> _fileInfos = new List<CheckDataPadInfo>();
        /// <summary>
        /// Repetition ID mapped to the number of references to it; 0 means it was defined but never
        /// referenced.
        /// </summary>
        private Dictionary<string, int> _herhalingIDs = new Dictionary<string, int>();
        /// <summary>
        /// Key "tag: attribute" mapped to the text shown in the report, which gains one more line
        /// number each time the pair is seen again.
        /// </summary>
        private Dictionary<string, string> _onverwachteAttributen = new Dictionary<string, string>();
        private Dictionary<string, string> _voorwerpSoortID = new Dictionary<string, string>();
        private List<int> _regelsMetVoorwerpZonderPlaatje = new List<int>();
        /// <summary>
        /// Keyed by the node object itself, not by its content, so a lookup only succeeds with the
        /// same XmlNode instance.
        /// </summary>
        private Dictionary<XmlNode, string> _popUpImageRawTexts = new Dictionary<XmlNode, string>();

        private Dictionary<string, string> _regelsMetUnknownFontFace = new Dictionary<string, string>();

        public SysteemTellerManager SysteemTellers = new SysteemTellerManager();

        private List<string> _implicitRootTellers = new List<string>();
        /// <summary>
        /// Implicit counters per section index; counters outside any section go to
        /// _implicitRootTellers.
        /// </summary>
        private Dictionary<int, List<string>> _implicitSectieTellers = new Dictionary<int, List<string>>();
        private List<DefSpelTeller> _rootSpelTellerDefs = new List<DefSpelTeller>();
        /// <summary>
        /// SpelTeller definitions per section index; definitions outside any section go to
        /// _rootSpelTellerDefs.
        /// </summary>
        private Dictionary<int, List<DefSpelTeller>> _sectieSpelTellerDefs = new Dictionary<int, List<DefSpelTeller>>();

        // Migratie info
        public string VullingVersie { get; set; }
        public string VersieExe { get; private set; }
        public string DrempelVersie { get; private set; }
        public bool MigratieNodig { get; private set; }
        public string ConfigVersieExe { get; private set; }
        public string ConfigVersieBasis { get; private set; }
        public enumConversieSoort LaatsteConversie { get; private set; }
        public string LaatsteConversieDatum { get; private set; }
        public bool ConversieHashIsGewijzigd { get; private set; }

        // Schema info
        public bool SchemaGevonden { get; private set; }
        public string SchemaVersieExe { get; private set; }
        public string SchemaVersieBasis { get; private set; }
        public bool CreateSchemaNodig { get; private set; }

        // Help information (filled afterwards)
        private string _logDir=string.Empty;
        /// <summary>
        /// Built on first read from StartupPars.OutPutDir and cLogDirName, created on disk if
        /// missing, and cached; SetLogDir can put a numbered directory in the cache first.
        /// </summary>
        public string PadLogDir
        {
            get
            {
                if (_logDir == string.Empty)
                {
                    _logDir = Path.Combine(StartupPars.OutPutDir, cLogDirName);
                    if (!Directory.Exists(_logDir))
                        Directory.CreateDirectory(_logDir);
                }
                return _logDir;
            }
        }
        /// <summary>
        /// The five file paths below all sit in PadLogDir, so reading any of them creates the log
        /// directory if it does not yet exist.
        /// </summary>
        public string PadWerkConfig { get { return Path.Combine(PadLogDir, CheckData.cFileConfigComplete); } }
        public string PadCleanConfig { get { return Path.Combine(PadLogDir, CheckData.cFileConfigClean); } }
        public string PadPlatteConfig { get { return Path.Combine(PadLogDir, CheckData.cFileConfigPlat); } }
        public string PadScanData { get { return Path.Combine(PadLogDir, CheckData.cFileScanResult); } }
        public string PadLogFile { get { return Path.Combine(PadLogDir, CheckData.cFileScanLog); } }

        /// <summary>
        /// Constructor
        /// </summary>
        public CheckData()
        {
            // The error bag is created first so that the warnings raised by
            // RegisterRootDefDirFiles have somewhere to go.
            ErrorBag = CreateErrorBag();

            AppInfo = MetaAppInfo.Create();
            // Before any configuration is read, every file in the root-defined directories is
            // marked as unused.
            RegisterRootDefDirFiles(AppInfo);
         }

        /// <summary>
        /// Has to be called before any method that resolves line numbers; the XPathDocument is read
        /// from disk separately from the XmlElements passed in later, so both must have the same
        /// element structure for the XPath lookup to match.
        /// </summary>
        public void InitNavigator(string xmlPad)
        {
            XPathDocument doc = new XPathDocument(xmlPad);
            _nav = doc.CreateNavigator();
        }

        /// <summary>
        /// Error nodes sorted by Regel attribute
        /// </summary>
        public IEnumerable<XmlElement> GetSortedErrorNodes()
        {
            // The sort uses the Regel attribute as an integer, with -1 when it does not parse;
            // errors without a source line carry Regel -1 and so come first, and OrderBy keeps the
            // original order among equal line numbers.
            var regels=GetErrorNodes(ErrorBag).OrderBy(x=> XmlHelper.GetIntValue(x.GetAttribute(attRegel), -1));
            return regels;
        }
        /// <summary>
        /// Only the direct element children of root are returned, which skips any text or comment
        /// nodes.
        /// </summary>
        private List<XmlElement> GetErrorNodes(XmlNode root)
        {
            List<XmlElement> errorNodes = new List<XmlElement>();
            foreach (var node in root.ChildNodes)
            {
                XmlElement elm = node as XmlElement;
                if (elm != null)
                {
                    errorNodes.Add(elm);
                }
            }
            return errorNodes;
        }

        /// <summary>
        /// Takes the tag name from the attribute's parent meta node and fills in the attribute
        /// name, then forwards to the full overload.
        /// </summary>
        public void CreateError(XmlElement configNode, MetaAtribNode attrib, string message, string attributeValue, enumSeverity sev)
        {
            CreateError(configNode, attrib.Parent.NodeName, attrib.AttribuutName, message, attributeValue, sev);
        }

        public void CreateError(XmlElement configNode, MetaConfigNode metaNode, string message, enumSeverity sev)
        {
            CreateError(configNode, metaNode.NodeName, "", message, "", sev);
        }

        public void CreateError(XmlElement configNode, string nodeTag, string message, enumSeverity sev)
        {
            CreateError(configNode, nodeTag, "", message, "", sev);
        }

        /// <summary>
        /// Creates an error that is not tied to a configuration node: Regel is set to -1 and the
        /// Node, Attribute and Value attributes are left out.
        /// </summary>
        public void CreateError(string message, enumSeverity sev)
        {
            XmlElement el = ErrorBag.OwnerDocument.CreateElement(ndError);
            el.SetAttribute(attRegel, "-1");
            el.SetAttribute(attOms, message);
            el.SetAttribute(attSeverity, sev.ToString());
            ErrorBag.AppendChild(el);
        }

        /// <summary>
        /// The line number is looked up through _nav, so InitNavigator must already have been
        /// called; if no line can be found, Regel is "-1".
        /// </summary>
        public void CreateError(XmlElement configNode, string nodeTag, string attributeName, string message, string attributeValue, enumSeverity sev)
        {
            XmlElement el = ErrorBag.OwnerDocument.CreateElement(ndError);
            el.SetAttribute(attRegel, GetLineNumber(_nav, configNode).ToString());
            el.SetAttribute(attNode, nodeTag);
            el.SetAttribute(attAttribute, attributeName);
            el.SetAttribute(attValue, attributeValue);
            el.SetAttribute(attOms, message);
            el.SetAttribute(attSeverity, sev.ToString());
            ErrorBag.AppendChild(el);
        }

        public void InventRootDefDirs()
        {
        }

        /// <summary>
        /// Create error bag
        /// </summary>
        private static XmlElement CreateErrorBag()
        {
            var doc = new XmlDocument();
            XmlElement errors = doc.CreateElement("Scan");
            // Scan time shown as the long date, two spaces, then the short time, using the current
            // culture.
            errors.SetAttribute("datum", DateTime.Now.ToLongDateString()+"  "+ DateTime.Now.ToShortTimeString());
            doc.AppendChild(errors);
            return errors;
        }

        /// <summary>
        /// Zoek op regelnummer
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public int GetLineNumber(XmlElement node)
        {
            return GetLineNumber(_nav, node);
        }
        /// <summary>
        /// Rebuilds the element's positional XPath, selects it in the navigator's document and
        /// takes the first match; when the matched navigator does not implement IXmlLineInfo, the
        /// result stays -1.
        /// </summary>
        private static int GetLineNumber(XPathNavigator nav, XmlElement node)
        {
            int lineNumber = -1;
            nav.MoveToRoot();
            string xpath = GetFullXPath(node);
            XPathExpression expression = nav.Compile(xpath);
            XPathNodeIterator nodesIt = nav.Select(expression);
            nodesIt.MoveNext();
            XPathNavigator current = nodesIt.Current;
            IXmlLineInfo li = current as IXmlLineInfo;
            if(li!=null)
            {
                lineNumber = li.LineNumber;
            }
            return lineNumber;
        }
        /// <summary>
        /// Walks from e up to the outermost element and puts the steps in front of each other; each
        /// step's index is 1 plus the number of earlier element siblings with the same name.
        /// Example: the second Oefening under the root element Root gives "/Root[1]/Oefening[2]".
        /// The root's parent is the XmlDocument rather than an XmlElement, so its index stays 1 and
        /// the loop ends there.
        /// </summary>
        private static string GetFullXPath(XmlElement e)
        {
            string xpath = string.Empty;
            for (XmlElement elm = e; elm != null; elm = elm.ParentNode as XmlElement)
            {
                var index = 1;
                var parent = elm.ParentNode as XmlElement;
                if (parent != null)
                {
                    foreach (XmlNode sibling in parent.ChildNodes)
                    {
                        if ((sibling is XmlElement) && (sibling.Name == elm.Name))
                        {
                            if (sibling == elm)
                            {
                                break;
                            }
                            index++;
                        }
                    }
                }
                if (xpath != string.Empty)
                {
                    xpath = "/" + xpath;
                }

                xpath = elm.Name + "[" + index.ToString() + "]" + xpath;
            }
            xpath = "/" + xpath;
            return xpath;
        }

        /// <summary>
        /// Compares the Severity text exactly, so callers pass an enumSeverity value's ToString(),
        /// for example "Error" or "Warning".
        /// </summary>
        public int TelErrors(string severity)
        {
            int tel = 0;
            List<XmlElement> errorNodes = GetErrorNodes(ErrorBag);
            foreach (var ed in errorNodes)
            {
                var severitySettings = XmlHelper.GetStringAttribute(ed, attSeverity, String.Empty);
                if (severitySettings == severity)
                {
                    tel++;
                }
            }
            return tel;
        }

        /// <summary>
        /// The path is lower-cased before the lookup because DoRegisterPadGeconverteerdPlaatje
        /// stores lower-cased paths.
        /// </summary>
        public bool PadIsGeconverteerd(string pad)
        {
            bool isGeconverteerd = _geconverteerdePlaatjes.Contains(pad.ToLower());
            return isGeconverteerd;
        }

        public bool HasIncludes
        {
            get
            {
                return IncludeFiles.Count() != 0;
            }
        }

        public IEnumerable<string> NietGedefinieerdeGeluidCodes
        {
            get
            {
                // The query is deferred, so it reflects the two lists at the moment it is
                // enumerated and not at the moment the property is read; each missing code appears
                // once because found codes are stored without duplicates.
                var nietGedefinieerd = _geluidCodesGevonden.Where(x => !_geluidCodesGedefinieerd.Contains(x)).OrderBy(p=>p);
                return nietGedefinieerd;
            }
        }

        public IEnumerable<string> NietGebruikteFiles
        {
            get
            {
                return _nietGebruikteBestanden.OrderBy(x => x);
            }
        }

        public IEnumerable<string> OnverwachteBestanden
        {
            get
            {
                return _onverwachteBestanden.OrderBy(x => x);
            }
        }

        public IEnumerable<string> GevondenFiles
        {
            get
            {
                return _gebruikteBestaandeBestanden.OrderBy(x => x);
            }
        }

        /// <summary>
        /// Files in a preference directory that were marked as used; the three queries that follow
        /// differ only in the used flag and in whether they pick files or directories.
        /// </summary>
        public IEnumerable<string> GebruikteVoorkeursFiles
        {
            get
            {
                var lijst = (from x in _fileInfos where x.IsInVoorkeursDir && x.Gebruikt && x.Soort == enumCheckPadSoort.file select x.Pad).OrderBy(s => s);
                return lijst;
            }
        }

        public IEnumerable<string> NietGebruikteVoorkeurFiles
        {
            get
            {
                var lijst = (from x in _fileInfos where x.IsInVoorkeursDir && !x.Gebruikt && x.Soort == enumCheckPadSoort.file select x.Pad).OrderBy(s => s);
                return lijst;
            }
        }

        public IEnumerable<string> GevondenVoorkeurDirs
        {
            get
            {
                var lijst = (from x in _fileInfos where x.IsInVoorkeursDir && x.Gebruikt && x.Soort == enumCheckPadSoort.dir select x.Pad).OrderBy(s => s);
                return lijst;
            }
        }


        /// <summary>
        /// Matches ParentDir, which FilesInDirToGebruikt sets; unlike the other lists, this result
        /// is not sorted.
        /// </summary>
        public IEnumerable<string> GevondenFilesInDir(string dir)
        {
            IEnumerable<string> res = _fileInfos.Where(x => Lib.IsGelijk(x.ParentDir, dir)).Select(t => t.Pad);
            return res;
        }



        public IEnumerable<string> GevondenDirs
        {
            get
            {
                return _gebruikteBestaandeDirs.OrderBy(x => x);
            }
        }

        public IEnumerable<KeyValuePair<string, int>> GeconverteerdeAttributen
        {
            get
            {
                return _plaatjeConversies.OrderBy(x => x.Key);
            }
        }

        public IEnumerable<string> OnverwachteAttributen
        {
            get
            {
                // Sorted by the "tag: attribute" key, but only the full report text is returned.
                return _onverwachteAttributen.OrderBy(x => x.Key).Select(p => p.Value);
            }
        }
        public IEnumerable<KeyValuePair<string, string>> VoorwerpSoortIDs
        {
            get
            {
                return _voorwerpSoortID.OrderBy(x => x.Key).Select(p=>p);
            }
        }
        public IEnumerable<KeyValuePair<string, int>> HerhalingVerwijzingen
        {
            get
            {
                return _herhalingIDs.OrderBy(x => x.Key).Select(p=>p);
            }
        }

        public IEnumerable<KeyValuePair<string, Tuple<string, string,string>>> XamlBestanden
        {
            get
            {
                return _xamlBestanden.OrderBy(x => x.Key).Select(p=>p);
            }
        }

        public IEnumerable<KeyValuePair<string, string>> BelDirs
        {
            get
            {
                return _belDirs.OrderBy(x => x.Key).Select(p => p);
            }

        }
        /// <summary>
        /// Each entry reads as the font name, a colon, three spaces and its line numbers, for
        /// example "Arial:   12, 40".
        /// </summary>
        public IEnumerable<string> UnknownFonts
        {
            get
            {
                List<string> fonts = new List<string>();
                foreach (var key in _regelsMetUnknownFontFace.Keys)
                {
                    string pad = key + ":   ";
                    pad += _regelsMetUnknownFontFace[key];
                    fonts.Add(pad);
                }
                return fonts;
            }
        }

        public IEnumerable<int> RegelsMetVoorwerpZonderPlaatje
        {
            get
            {
                return _regelsMetVoorwerpZonderPlaatje;
            }
        }

        /// <summary>
        /// With keepPrevResults false, reading PadLogDir creates or reuses the plain log directory
        /// and the method returns false. With true it picks the first free name, tries "check",
        /// then "check1", "check2" and so on, creates it, caches it for PadLogDir and returns true;
        /// if "check" and "check1" exist, "check2" is created.
        /// </summary>
        public bool SetLogDir(bool keepPrevResults)
        {
            bool ok = false;
            if (!keepPrevResults)
            {
                string x = PadLogDir;
            }
            else
            {
                int i = 0;
                string name = Path.Combine(StartupPars.OutPutDir, CheckData.cLogDirName);
                while (Directory.Exists(name))
                {
                    i++;
                    name = Path.Combine(StartupPars.OutPutDir, CheckData.cLogDirName) + i.ToString();
                }
                Directory.CreateDirectory(name);
                _logDir = name;
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Returns false when the path has never been registered.
        /// </summary>
        public bool VoorkeurHeeftVoorrang(string pad)
        {
            bool heeft = false;
            CheckDataPadInfo item = GetItem(pad);
            if (item != null)
            {
                heeft = item.VoorkeurHeeftVoorrang;
            }
            return heeft;
        }

        /// <summary>
        /// Only makes sure an entry exists; on an existing entry this can only fill in a kind that
        /// is still onbekend.
        /// </summary>
        public void NoteerPadBestaat(string pad, enumCheckPadSoort soort)
        {
            CheckDataPadInfo se = SelectOrCreateItem(pad, soort);
        }

        public void NoteerOnverwachtBestand(string pad)
        {
            CheckDataPadInfo se = SelectOrCreateItem(pad, enumCheckPadSoort.file);
            if (se != null)
            {
                se.Onverwacht = true;
            }
        }

        /// <summary>
        /// Marks the directory as a picture directory and every file in it as used by the
        /// configuration, flagging files that Lib.Images.IsPlaatje does not recognise as
        /// unexpected. If the directory has a preference path, that directory's files are marked
        /// the same way but as used through the preference.
        /// </summary>
        public void NoteerPlaatjesDirGebruiktInConfig(string pad)
        {
            CheckDataPadInfo item = SelectOrCreateItem(pad, enumCheckPadSoort.dir);
            if (item != null)
            {
                item.IsPlaatjesDir = true;
                string[] files = ObraroDirectory.GetFiles(pad);
                foreach (var file in files)
                {
                    CheckDataPadInfo fileItem = SelectOrCreateItem(file, enumCheckPadSoort.file);
                    if (fileItem != null)
                    {
                        fileItem.GebruiktInConfig = true;
                        fileItem.Onverwacht = !Lib.Images.IsPlaatje(file);
                    }
                }
                if (!string.IsNullOrEmpty(item.VoorkeurPad))
                {
                    CheckDataPadInfo dirItem = SelectOrCreateItem(item.VoorkeurPad, enumCheckPadSoort.dir);
                    dirItem.IsPlaatjesDir = true;
                    files = ObraroDirectory.GetFiles(item.VoorkeurPad);
                    foreach (var file in files)
                    {
                        CheckDataPadInfo fileItem = SelectOrCreateItem(file, enumCheckPadSoort.file);
                        if (fileItem != null)
                        {
                            fileItem.GebruiktViaVoorkeur = true;
                            fileItem.Onverwacht = !Lib.Images.IsPlaatje(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the path as used; when it is a directory, every file directly in it is linked to
        /// it and marked as used through its parent. A preference path gets the same treatment,
        /// recorded as use through the preference.
        /// </summary>
        public void NoteerGebruiktInConfig(string pad, enumCheckPadSoort soort)
        {
            CheckDataPadInfo item = SelectOrCreateItem(pad, soort);
            item.GebruiktInConfig = true;
            FilesInDirToGebruikt(item);

            if (!string.IsNullOrEmpty(item.VoorkeurPad))
            {
                CheckDataPadInfo voorkeurItem = SelectOrCreateItem(item.VoorkeurPad, soort);
                if (voorkeurItem != null)
                {
                    voorkeurItem.GebruiktViaVoorkeur = true;
                    FilesInDirToGebruikt(voorkeurItem);
                }
            }
            else
            {
                item.GebruiktInConfig = true;
            }
        }

        /// <summary>
        /// Links the configured path to its converted alternative and marks the alternative as used
        /// through a conversion.
        /// </summary>
        public void NoteerConversie(string configPad, string alternatiefPad)
        {
            CheckDataPadInfo item = SelectOrCreateItem(configPad, enumCheckPadSoort.file);
            if (item != null)
            {
                item.AlternatiefPad = alternatiefPad;
            }
            CheckDataPadInfo conversieItem = SelectOrCreateItem(alternatiefPad, enumCheckPadSoort.file);
            if (conversieItem != null)
            {
                conversieItem.GebruiktViaConversie = true;
            }
        }
        /// <summary>
        /// Does nothing unless the item is a known directory; it looks at the files
        /// ObraroDirectory.GetFiles returns for that one directory.
        /// </summary>
        private void FilesInDirToGebruikt(CheckDataPadInfo dirItem)
        {
            if (dirItem == null || dirItem.Soort != enumCheckPadSoort.dir)
                return;

            string[] files = ObraroDirectory.GetFiles(dirItem.Pad);
            foreach (var file in files)
            {
                CheckDataPadInfo fileItem = SelectOrCreateItem(file, enumCheckPadSoort.file);
                if (fileItem != null)
                {
                    CheckDataPadInfo.SetParentDir(fileItem, dirItem);
                    fileItem.GebruiktViaParentDir = true;
                }
            }
        }

        /// <summary>
        /// Lookup is a linear scan through _fileInfos. An existing entry keeps its kind unless that
        /// kind is onbekend, so a path first registered as a file is never changed into a
        /// directory.
        /// </summary>
        private CheckDataPadInfo SelectOrCreateItem(string pad, enumCheckPadSoort soort)
        {
            CheckDataPadInfo item = GetItem(pad);
            if (item == null)
            {
                item = CheckDataPadInfo.Create(pad, soort);
                _fileInfos.Add(item);
            }
            else
            {
                if (item.Soort == enumCheckPadSoort.onbekend)
                    item.Soort = soort;
            }
            return item;
        }

        /// <summary>
        /// An empty or null path gives null without searching; otherwise the first entry that
        /// Lib.IsGelijk matches is returned.
        /// </summary>
        private CheckDataPadInfo GetItem(string pad)
        {
            CheckDataPadInfo item = null;
            if (!string.IsNullOrEmpty(pad))
            {
                item = _fileInfos.Where(x => Lib.IsGelijk(x.Pad, pad)).FirstOrDefault();
            }
            return item;
        }

        /// <summary>
        /// IncludeFiles takes the caller's list object itself, duplicates included, so HasIncludes
        /// depends on it; each distinct name is resolved against StartupPars.DataDir and registered
        /// as a file, whether or not it exists.
        /// </summary>
        public void RegisterIncludes(List<string> includeLijst)
        {
            IncludeFiles = includeLijst;
            foreach (var fn in includeLijst.Distinct())
            {
                string c = Path.Combine(StartupPars.DataDir, fn);
                bool bestaat = File.Exists(c);
                RegisterConfigPad(c, bestaat, false);
            }
        }

        /// <summary>
        /// Replaces the whole list of defined codes, so it should run before references are
        /// checked; until then RegistreerGeluidVerwijzing returns false for every code.
        /// </summary>
        public void RegisterGeluidCodes(IEnumerable<string> gedefinieerdeGeluidCodes)
        {
            _geluidCodesGedefinieerd.Clear();
            _geluidCodesGedefinieerd.AddRange(gedefinieerdeGeluidCodes);
        }

        /// <summary>
        /// Registreer geluidscode
        /// </summary>
        /// <param name="code"></param>
        /// <returns>Geldig</returns>
        public bool RegistreerGeluidVerwijzing(string code)
        {
            // An empty code is neither checked nor recorded; any other code is added once to the
            // found list, whether or not it is defined.
            bool isGevonden = false;
            if(code!=string.Empty)
            {
                isGevonden = _geluidCodesGedefinieerd.Contains(code);
                if (!_geluidCodesGevonden.Contains(code))
                    _geluidCodesGevonden.Add(code);
            }
            return isGevonden;
        }

        /// <summary>
        /// Searches the bell definitions of the node's own section first and those of the root only
        /// if none is found there, so a section definition hides a root one with the same code;
        /// nothing is recorded.
        /// </summary>
        public bool RegistreerSpelBelVerwijzing(XmlNode curNode, string code)
        {
            bool isGevonden = false;
            if(code!=string.Empty)
            {
                //// zoek in section
                XmlElement section = XmlHelper.GetSectieNode(curNode);
                if (section != null)
                {
                    XmlNode spBelNode = DefSpelBellen.GetSpelBelNode(section, code);
                    isGevonden = (spBelNode != null);
                }

                if (!isGevonden)
                {
                    XmlElement root = XmlHelper.GetRootNode(curNode);
                    if (root != null)
                    {
                        XmlNode spBelNode = DefSpelBellen.GetSpelBelNode(root, code);
                        isGevonden = (spBelNode != null);
                    }
                }
            }
            return isGevonden;
        }

        /// <summary>
        /// Registreer popup image
        /// </summary>
        /// <param name="id"></param>
        /// <returns>gevonden popup image node of null</returns>
        public XmlNode RegistreerPopUpImageVerwijzing(XmlNode curNode, string id)
        {
            XmlNode popUpImageNode = null;
            if (id != string.Empty)
            {
                //// zoek in section
                XmlElement section = XmlHelper.GetSectieNode(curNode);
                if (section != null)
                {
                    popUpImageNode = DefPopUpImage.GetPopUpImageNode(section, id);
                }

                if (popUpImageNode == null)
                {
                    XmlElement root = XmlHelper.GetRootNode(curNode);
                    if (root != null)
                    {
                        popUpImageNode = DefPopUpImage.GetPopUpImageNode(root, id);
                    }
                }
            }
            return popUpImageNode;
        }

        /// <summary>
        /// The first raw text for a node is kept and later calls for the same node are ignored.
        /// </summary>
        public void RegistreerPopUpImageRawText(XmlNode curNode, string rawText)
        {
            if(!_popUpImageRawTexts.ContainsKey(curNode))
            {
                _popUpImageRawTexts.Add(curNode, rawText);
            }
        }
        /// <summary>
        /// Returns an empty string for a node that has no registered text.
        /// </summary>
        public string GetPopUpImageRawText(XmlNode curNode)
        {
            string rawText = string.Empty;
            if (_popUpImageRawTexts.ContainsKey(curNode))
            {
                rawText = _popUpImageRawTexts[curNode];
            }
            return rawText;
        }

        /// <summary>
        /// Registreer spelteller verwijzing
        /// </summary>
        /// <param name="id"></param>
        /// <returns>id komt voor</returns>
        public bool RegistreerSpelTellerVerwijzing(XmlNode curNode, string id)
        {
            bool isGevonden = false;
            if (id != string.Empty)
            {
                //// zoek in section
                XmlElement section = XmlHelper.GetSectieNode(curNode);
                if (section != null)
                {
                    XmlNode teller = DefSpelTeller.GetSpelTellerNode(section, id);
                    isGevonden = (teller != null);
                }

                //// zoek in de SpelTellers op rootniveau
                if (!isGevonden)
                {
                    XmlElement spelTellers = XmlHelper.GetChild(XmlHelper.GetRootNode(curNode), DefSpelTeller.ndSpelTellers);
                    isGevonden = (DefSpelTeller.GetSpelTellerNode(spelTellers, id) != null);
                }
            }
            return isGevonden;
        }

        /// <summary>
        /// The first registration of an ID starts its count at 0; a second one with the same ID
        /// adds an Error on the node's ID attribute.
        /// </summary>
        public void RegisterHerhalingID(XmlElement configNode, string herhalingID)
        {
            if (!_herhalingIDs.ContainsKey(herhalingID))
            {
                _herhalingIDs.Add(herhalingID, 0);
            }
            else
            {
                string ms = "Herhaling ID bestaat reeds.";
                CreateError(configNode, configNode.LocalName, "ID", ms, herhalingID, enumSeverity.Error);
            }
        }

        /// <summary>
        /// IDs have to be registered before references are checked, because an unknown ID here
        /// becomes an error reported on the KnopActie attribute. Example: ID "A" registered and
        /// then referenced twice leaves a count of 2.
        /// </summary>
        public void RegisterHerhalingVerwijzing(XmlElement configNode, string herhalingID)
        {
            if (_herhalingIDs.ContainsKey(herhalingID))
            {
                _herhalingIDs[herhalingID]++;
            }
            else
            {
                string ms = "Herhaling ID '" + herhalingID + "' niet gevonden.";
                string s = XmlHelper.GetStringAttribute(configNode, "KnopActie", string.Empty);
                CreateError(configNode, configNode.LocalName, "KnopActie", ms, s, enumSeverity.Error);
            }
        }


        public void RegisterOnverwachtAttribuut(XmlElement configNode, string tagName, string attribuutName)
        {
            // Skips empty tag or attribute names and the CurDir attribute on an oefening tag,
            // whose tag name is compared without case.
            if (tagName != String.Empty && attribuutName != String.Empty && (tagName.ToLower() != "oefening" || attribuutName != "CurDir"))
            {
                int lineNumber = -1;
                if (configNode != null)
                {
                    lineNumber = GetLineNumber(_nav, configNode);
                }
                string key = tagName + ": " + attribuutName;
                if (_onverwachteAttributen.ContainsKey(key))
                {
                    _onverwachteAttributen[key] = _onverwachteAttributen[key] + ", " + lineNumber.ToString();
                }
                else
                {
                    string xtra = key + "  regelnummer(s): " + lineNumber.ToString();
                    _onverwachteAttributen.Add(key, xtra);
                }
            }
        }

        /// <summary>
        /// Registreer root defined dirs, bijv Data\Plaatjes of Data\Sound.. 
        /// Deze zijn bedoeld voor eigen data, de basisdata alleen daar inzetten waar erg geprefereerd
        /// </summary>
        /// <param name="appInfo"></param>
        private void RegisterRootDefDirFiles(MetaAppInfo appInfo)
        {
            // Every existing root-defined directory adds its files as lower-cased unused paths and
            // as file entries in the registry; a missing directory only leads to a Warning when it
            // is marked as required.
            if (appInfo != null)
            {
                foreach (MetaRootDefinedDir rootDir in appInfo.RootDefinedDirs.Select(p => p.Value))
                {
                    string pad = rootDir.Pad; ;
                    if (ObraroDirectory.Exists(pad))
                    {
                        string[] files = ObraroDirectory.GetFiles(pad);
                        foreach (var f in files)
                        {
                            string namePad = f.ToLower();
                            if(!_nietGebruikteBestanden.Contains(namePad))
                            {
                                _nietGebruikteBestanden.Add(namePad);
                            }
                            NoteerPadBestaat(f,enumCheckPadSoort.file);
                        }
                    }
                    else
                    {
                        // sommige dirs hoef je niet te warnen - bv dirs voor geluiden of bellen
                        if (rootDir.IsVerplicht)
                        {
                            string ms = "Directory niet gevonden: " + pad;
                            CreateError(ms, enumSeverity.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty path is ignored. The path is removed from the unused list; if it exists it is
        /// added to the found file or directory list; then the registry marks it as used by the
        /// configuration.
        /// </summary>
        public void RegisterConfigPad(string pad, bool bestaat, bool isDir)
        {
            if (pad != string.Empty)
            {
                DoRegisterPadGebruikt(pad, isDir);
                if (bestaat)
                {
                    DoRegisterPadGebruiktInConfig(pad, isDir);
                }

                enumCheckPadSoort soort = isDir? enumCheckPadSoort.dir:enumCheckPadSoort.file;
                NoteerGebruiktInConfig(pad, soort);
            }
        }

        /// <summary>
        /// The alternative file counts as used and found and is remembered as a converted picture.
        /// The "&lt;tag.attribute&gt;" key counts conversions, so a second conversion of
        /// Voorwerp.Plaatje raises "&lt;Voorwerp.Plaatje&gt;" from 1 to 2.
        /// </summary>
        public void RegisterConversie(string configPad, string alternatiefPad, string nodeTag, string attribName)
        {
            DoRegisterPadGebruikt(alternatiefPad, false);
            DoRegisterPadGebruiktInConfig(alternatiefPad, false);

            DoRegisterPadGeconverteerdPlaatje(alternatiefPad);
            string key = "<" + nodeTag + "." + attribName + ">";
            if(_plaatjeConversies.ContainsKey(key))
            {
                _plaatjeConversies[key] += 1;
            }
            else
            {
                _plaatjeConversies.Add(key, 1);
            }
            NoteerConversie(configPad, alternatiefPad);
        }

        /// <summary>
        /// The lower-cased path is listed once, and the registry entry is marked as unexpected.
        /// </summary>
        public void RegisterOnverwachteFile(string pad)
        {
            string namePad = pad.ToLower();
            if (namePad != String.Empty && !_onverwachteBestanden.Contains(namePad))
            {
                _onverwachteBestanden.Add(namePad);
            }
            NoteerOnverwachtBestand(pad);
        }

        /// <summary>
        /// The first bell XML for a lower-cased directory is kept; later ones for the same
        /// directory are ignored.
        /// </summary>
        public void RegisterBelDir(string dir, string belXml)
        {
            string namePad = dir.ToLower();
            if (!_belDirs.ContainsKey(namePad))
            {
                _belDirs.Add(namePad, belXml);
            }
        }

        public void RegisterXamlBestand(XmlElement configNode, string attribuutNaam, string attribuutValue, string pad, string msg)
        {
            if (configNode != null)
            {
                string key = XamlKeyString(configNode.LocalName, attribuutNaam, attribuutValue);
                int lineNumber = GetLineNumber(_nav, configNode);
                if (key != String.Empty)
                {
                    if (!_xamlBestanden.ContainsKey(key))
                    {
                        var value = new Tuple<string, string,string>(pad, lineNumber.ToString(),msg);
                        _xamlBestanden.Add(key, value);
                    }
                    else
                    {
                        var value = _xamlBestanden[key];
                        string extraNrs = value.Item2 + ", " + GetLineNumber(_nav, configNode).ToString();
                        _xamlBestanden[key] = new Tuple<string, string,string>(value.Item1, extraNrs, value.Item3);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the same key as RegisterXamlBestand, so fileNaam has to equal the attribute value
        /// used there, compared case-sensitively.
        /// </summary>
        public bool XamlBestandIsGeregistreerd(XmlElement configNode, string attribuutNaam, string fileNaam)
        {
            bool isGevonden = false;
            if (configNode != null)
            {
                string key = XamlKeyString(configNode.LocalName, attribuutNaam, fileNaam);
                isGevonden=_xamlBestanden.ContainsKey(key);
            }
            return isGevonden;
        }

        public void RegistreerVoorwerpZonderPlaatje(XmlElement voorwerpNode)
        {
            int lineNumber = GetLineNumber(voorwerpNode);
            _regelsMetVoorwerpZonderPlaatje.Add(lineNumber);
        }
 
        /// <summary>
        /// Font names are compared through Lib.IsGelijk, so the spelling first registered stays as
        /// the key and later matches only add their line numbers.
        /// </summary>
        public void RegisterUnknowFontFace(XmlElement node, string fontFace)
        {
            int lineNumber = GetLineNumber(node);
            string key = _regelsMetUnknownFontFace.Keys.Where(x => Lib.IsGelijk(x, fontFace)).FirstOrDefault();
            if (!string.IsNullOrEmpty(key))
                _regelsMetUnknownFontFace[key] += ", " + lineNumber.ToString();
            else
                _regelsMetUnknownFontFace.Add(fontFace, lineNumber.ToString());
        }

        #region private methods

        /// <summary>
        /// Uses lower-case matching against the unused list filled by RegisterRootDefDirFiles;
        /// isDir has no effect here.
        /// </summary>
        private void DoRegisterPadGebruikt(string pad, bool isDir)
        {
            string namePad = pad.ToLower();
            if (namePad != String.Empty && _nietGebruikteBestanden.Contains(namePad))
            {
                _nietGebruikteBestanden.Remove(namePad);
            }
        }

        private void DoRegisterPadGeconverteerdPlaatje(string pad)
        {
            string namePad = pad.ToLower();
            if (!_geconverteerdePlaatjes.Contains(namePad))
            {
                _geconverteerdePlaatjes.Add(namePad);
            }
        }

        /// <summary>
        /// Directories that are in AppInfo.StandardDirs are not listed as found; files are listed
        /// without that check.
        /// </summary>
        private void DoRegisterPadGebruiktInConfig(string pad, bool isDir)
        {
            string namePad = pad.ToLower();
            if (isDir)
            {
                if (!AppInfo.StandardDirs.Contains(namePad))
                {
                    if (!_gebruikteBestaandeDirs.Contains(namePad))
                    {
                        _gebruikteBestaandeDirs.Add(namePad);
                    }
                }
            }
            else
            {
                if (!_gebruikteBestaandeBestanden.Contains(namePad))
                {
                    _gebruikteBestaandeBestanden.Add(namePad);
                }
            }
        }

        /// <summary>
        /// Example: tag Knop, attribute Xaml and file a.xaml give the key &lt;Knop
        /// Xaml="a.xaml"&gt;.
        /// </summary>
        private static string XamlKeyString(string nodeTag, string attribuutNaam, string fileNaam)
        {
            string key = "<" + nodeTag + " " + attribuutNaam + "=\"" + fileNaam + "\">";
            return key;
        }
        #endregion

        #region tellers
        /// <summary>
        /// Must run on the configuration root before TellerIsCreated and the other counter queries,
        /// which only read the lists filled here.
        /// </summary>
        public void InventTellers(XmlNode rootNode)
        {
            InventImplicitTellers(rootNode);
            InventSpelTellerDefs(rootNode);
        }
        /// <summary>
        /// Checks the implicit counters, then the SpelTeller definitions, then the system counters,
        /// and stops at the first one that matches.
        /// </summary>
        public bool TellerIsCreated(string tellerID, XmlNode configNode)
        {
            bool res = false;
            if (TellerIsImplicitDefined(tellerID, configNode))
            {
                res = true;
            }
            else if (TellerIsSpelTeller(tellerID, configNode))
            {
                res = true;
            }
            else if (IsSysteemTeller(tellerID))
            {
                res = true;
            }
            return res;
        }

        private void InventImplicitTellers(XmlNode rootNode)
        {
            // Zoek Voorwerpen met TellerSoort
            if (rootNode != null)
            {
                // The "//Voorwerp" query searches the whole document, so an item in any section
                // adds its TellerSoort value under that section's index.
                XmlNodeList voorwerpen = rootNode.SelectNodes("//Voorwerp");
                foreach (XmlNode vw in voorwerpen)
                {
                    string voorwerpID = XmlHelper.GetStringAttribute(vw, "TellerSoort", string.Empty);
                    if (!string.IsNullOrEmpty(voorwerpID))
                    {
                        int sectionIndex = GetSectieIndex(vw);
                        if (sectionIndex == -1)
                        {
                            // Geen sectie gevonden ==> global
                            AddToLijstIfNew(_implicitRootTellers, voorwerpID);
                        }
                        else
                        {
                            // Voeg toe aan sectie lijst
                            List<string> sectieTellers;
                            if (_implicitSectieTellers.ContainsKey(sectionIndex))
                            {
                                sectieTellers = _implicitSectieTellers[sectionIndex];
                            }
                            else
                            {
                                sectieTellers = new List<string>();
                                _implicitSectieTellers.Add(sectionIndex, sectieTellers);
                            }
                            AddToLijstIfNew(sectieTellers, voorwerpID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each BasisID and scope only the first SpelTeller is kept, because AddToLijstIfNew
        /// skips later ones with an equal BasisID.
        /// </summary>
        private void InventSpelTellerDefs(XmlNode rootNode)
        {
            // Zoek SpelTellers met BasisID
            if (rootNode != null)
            {
                XmlNodeList spelTellers = rootNode.SelectNodes("//SpelTeller");
                foreach (XmlNode spTeller in spelTellers)
                {
                    string basisID = XmlHelper.GetStringAttribute(spTeller, "BasisID", string.Empty);
                    if (!string.IsNullOrEmpty(basisID))
                    {
                        int sectionIndex = GetSectieIndex(spTeller);
                        if (sectionIndex == -1)
                        {
                            // Geen sectie gevonden ==> global
                            AddToLijstIfNew(_rootSpelTellerDefs, basisID, spTeller);
                        }
                        else
                        {
                            // Voeg toe aan sectie lijst
                            List<DefSpelTeller> sectieTellers;
                            if (_sectieSpelTellerDefs.ContainsKey(sectionIndex))
                            {
                                sectieTellers = _sectieSpelTellerDefs[sectionIndex];
                            }
                            else
                            {
                                sectieTellers = new List<DefSpelTeller>();
                                _sectieSpelTellerDefs.Add(sectionIndex, sectieTellers);
                            }
                            AddToLijstIfNew(sectieTellers, basisID, spTeller);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Root-level counters are checked first; otherwise only the list for configNode's own
        /// section is searched. A node outside any section gives index -1, which is never used as a
        /// key because such counters go into the root list.
        /// </summary>
        public bool TellerIsImplicitDefined(string tellerID, XmlNode configNode)
        {
            bool res = false;
            if (IDinLijst(_implicitRootTellers, tellerID))
            {
                res = true;
            }
            else
            {
                int sectionIndex = GetSectieIndex(configNode);
                if (_implicitSectieTellers.ContainsKey(sectionIndex))
                {
                    List<string> sectieTellers = _implicitSectieTellers[sectionIndex];
                    res = IDinLijst(sectieTellers, tellerID);
                }
            }
            return res;
        }

        public bool TellerIsSpelTeller(string tellerID, XmlNode configNode)
        {
            return (GetSpelTeller(tellerID, configNode) != null);
        }

        /// <summary>
        /// Root definitions come before section definitions, so a root SpelTeller wins when both
        /// match; matching itself is done by DefSpelTeller.Matches.
        /// </summary>
        public DefSpelTeller GetSpelTeller(string tellerID, XmlNode configNode)
        {
            DefSpelTeller res = GetSpelTellerDefinLijst(_rootSpelTellerDefs, tellerID);
            if (res == null)
            {
                int sectionIndex = GetSectieIndex(configNode);
                if (_sectieSpelTellerDefs.ContainsKey(sectionIndex))
                {
                    List<DefSpelTeller> sectieTellers = _sectieSpelTellerDefs[sectionIndex];
                    res = GetSpelTellerDefinLijst(sectieTellers, tellerID);
                }
            }
            return res;
        }

        #endregion

        /// <summary>
        /// The index of the section that encloses the node; -1 is treated as meaning there is no
        /// section.
        /// </summary>
        private int GetSectieIndex(XmlNode node)
        {
            XmlElement sectieTag = XmlHelper.GetSectieNode(node);
            return XmlHelper.GetNodeIndex(sectieTag);
        }

        private static bool IDinLijst(List<string> lijst, string value)
        {
            bool res = false;
            if (lijst != null && !string.IsNullOrEmpty(value))
            {
                res=Lib.BevatString(lijst, value);
            }
            return res;
        }

        /// <summary>
        /// Returns the first definition in list order that matches, or null when the list is null
        /// or the ID is empty.
        /// </summary>
        private static DefSpelTeller GetSpelTellerDefinLijst(List<DefSpelTeller> lijst, string tellerID)
        {
            DefSpelTeller res = null;
            if (lijst != null && !string.IsNullOrEmpty(tellerID))
            {
                foreach (DefSpelTeller spelTeller in lijst)
                {
                    if (spelTeller.Matches(tellerID))
                    {
                        res = spelTeller;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Skips null lists and values that are already present; an empty value is not found by
        /// IDinLijst, so it can be added.
        /// </summary>
        private static void AddToLijstIfNew(List<string> lijst, string value)
        {
            if (lijst != null && !IDinLijst(lijst, value))
            {
                lijst.Add(value);
            }
        }

        private static void AddToLijstIfNew(List<DefSpelTeller> lijst, string basisID, XmlNode spelTellerNode)
        {
            if (lijst != null && lijst.Where(x=> Lib.IsGelijk(x.BasisID,basisID)).FirstOrDefault()==null)
            {
                var spelTeller = new DefSpelTeller(spelTellerNode);
                lijst.Add(spelTeller);
            }
        }

        /// <summary>
        /// Strips the trailing digits before the lookup, so "Score12" is checked as "Score" against
        /// SysteemTellers.BasisIDs.
        /// </summary>
        private bool IsSysteemTeller(string tellerID)
        {
            string basisID = StripVolgnummer(tellerID);
            bool res=Lib.BevatString(SysteemTellers.BasisIDs, basisID);
            return res;
        }

        /// <summary>
        /// haal de postieve cijfers aan het eind van de tekst weg
        /// ABC123 ==> ABC
        /// </summary>
        /// <param name="tekst"></param>
        /// <returns></returns>
        private static string StripVolgnummer(string tekst)
        {
            string res = tekst;
            while(res.Length>0 && IsInt(res.Substring(res.Length-1)))
            {
                res = res.Substring(0,res.Length-1);
            }
            return res;
        }
        private static bool IsInt(string str)
        {
            int i;
            return int.TryParse(str, out i);
        }

        /// <summary>
        /// Sets ConfigVersieExe, which RegisterConversieInfo sets as well, so the value from
        /// whichever of the two runs last is kept.
        /// </summary>
        public void RegisterMigratieInfo(string versieConfig, string versieExe,string drempelVersie,  bool migratieNodig)
        {
            ConfigVersieExe = versieConfig;
            VersieExe = versieExe;
            DrempelVersie = drempelVersie;
            MigratieNodig = migratieNodig;
        }

        public void RegisterConversieInfo(XmlElement root)
        {
            LaatsteConversie = Conversie.GetLaatsteConversieSoort(root);
            LaatsteConversieDatum = Conversie.GetLaatsteConversieDatum(root);
            // True when the hash stored in the configuration differs from the hash computed from
            // its current content.
            ConversieHashIsGewijzigd = !(Conversie.GetConversieHash(root) == Conversie.GetHash(root));
            ConfigVersieExe = Conversie.GetSpelVersie(root);
            ConfigVersieBasis = Conversie.GetBasisVersie(root);
        }

        public void RegisterSchemaInfo(bool hasSchema, string schemaVersieExe, string schemaVersieBasis, bool creatieSchemaNodig)
        {
            SchemaGevonden = hasSchema;
            SchemaVersieExe = schemaVersieExe;
            SchemaVersieBasis = schemaVersieBasis;
            CreateSchemaNodig = creatieSchemaNodig;
        }

        /// <summary>
        /// Builds the description from the executable and base schema versions, passing empty
        /// strings for the other two parts.
        /// </summary>
        public string SchemaVersieOms { get { return MetaAppInfo.GetFullVersionDesc(SchemaVersieExe, string.Empty, SchemaVersieBasis, string.Empty); } }
    }
}
