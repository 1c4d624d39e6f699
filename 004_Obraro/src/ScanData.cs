/*
 * Collects the object elements ("voorwerpen") found in a config XML, records the source line of
 * each, and reports on them as text lines and as an HTML file. InitNavigator must be called with
 * the XML file's path before RegisterVoorwerp, because each element's line is found by rebuilding
 * an indexed XPath from the element and evaluating it against that loaded file. Registered entries
 * build up in one list that both GetResultLines and CreateDocument read. The log directory is
 * worked out on first use under StartupPars.OutPutDir and created there, and all three file paths
 * are built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Obraro
{
    public class ScanData : ScanHtmlWriter
    {
        public const string cFileConfigComplete = "config_complete.xml";
        public const string cFileScanLog = "scan_log.txt";
        public const string cFileScanHtml = "scan_log.html";
        /// <summary>
        /// Static and not const, so it can be changed at run time, but only before PadLogDir is
        /// first read, since that value is cached.
        /// </summary>
        public static string cLogDirName = "scan";

        private XPathNavigator _nav;
        /// <summary>
        /// Empty means "not yet resolved"; PadLogDir fills it once and reuses it afterwards.
        /// </summary>
        private string _logDir = string.Empty;
        /// <summary>
        /// Entries are kept in registration order; each report sorts them by line number itself.
        /// </summary>
        private List<VoorWerpInfo> _voorwerpInfo = new List<VoorWerpInfo>();
        public MetaAppInfo AppInfo { get; private set; }
        public List<string> Acties = new List<string>();
        public List<string> IncludeFiles = new List<string>();

        public ScanData()
        {
            AppInfo = MetaAppInfo.Create();
        }

        public string PadWerkConfig
        {
            // Reading any of these path properties goes through PadLogDir and can therefore create
            // the log directory as a side effect.
            get { return Path.Combine(PadLogDir, cFileConfigComplete); }
        }

        public string PadLogFile
        {
            get { return Path.Combine(PadLogDir, cFileScanLog); }
        }

        public string PadHtmlFile
        {
            get { return Path.Combine(PadLogDir, cFileScanHtml); }
        }

        public void InitNavigator(string xmlPad)
        {
            // The document is read from disk here; its navigator is what GetLineNumber queries, so
            // the line numbers refer to this file.
            XPathDocument xPathDoc = new XPathDocument(xmlPad);
            _nav = xPathDoc.CreateNavigator();
        }

        public string CreateDocument()
        {
            string filePad = PadHtmlFile;
            // The base class builds the HTML and writes it to the path; the path is returned so
            // the caller can show or open it.
            CreateDocument(filePad, _voorwerpInfo);
            return filePad;
        }

        public void RegisterVoorwerp(XmlElement node)
        {
            // A null node is ignored, so no entry and no count is added for it.
            if (node != null)
            {
                VoorwerpDef def = new VoorwerpDef(node);
                // Needs _nav from InitNavigator; without it GetLineNumber has no document to
                // search.
                int line = GetLineNumber(_nav, node);
                VoorWerpInfo info = new VoorWerpInfo(line, def, node);
                _voorwerpInfo.Add(info);
            }
        }

        public List<string> GetResultLines()
        {
            List<string> res = new List<string>();

            var lines = _voorwerpInfo.OrderBy(x => x.LineNumber).Select(l => l.LineNumber);
            res.Add("Gevonden voorwerpen: " + lines.Count().ToString());
            res.Add(string.Empty);

            // Sliders and the other entries split the list between them, so the two counts always
            // add up to the total above.
            var schuifknoppen = _voorwerpInfo.Where(x => x.IsSchuifKnop).OrderBy(x => x.LineNumber);
            res.Add("Hiervan zijn er " + schuifknoppen.Count().ToString() + " schuifknoppen:");
            SchrijfRegelNummers(res, schuifknoppen);
            res.Add(string.Empty);

            var overigen = _voorwerpInfo.Where(x => !x.IsSchuifKnop).OrderBy(x => x.LineNumber);
            res.Add("De overige " + overigen.Count().ToString() + " zijn voorwerpen die in aanmerking komen voor een afhankelijkheidsvlag:");
            SchrijfRegelNummers(res, overigen);
            res.Add(string.Empty);

            res.Add("De verdeling van de vlaggen is alsvolgt: ");
            // The three flag counts are taken over the non-slider entries only.
            res.Add("  *) VariantAfhankelijkheid niet gedefinieerd: " + overigen.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Onbekend).Count().ToString());
            res.Add("  *) VariantAfhankelijkheid = " + Lib.Kootjes(enumVariantAfhankelijkheid.Onafhankelijk.ToString()) + ": " + overigen.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Onafhankelijk).Count().ToString());
            res.Add("  *) VariantAfhankelijkheid = " + Lib.Kootjes(enumVariantAfhankelijkheid.Afhankelijk.ToString()) + ": " + overigen.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Afhankelijk).Count().ToString());
            res.Add(string.Empty);

            var zonderVlag = overigen.Where(x => x.VariantVlag == enumVariantAfhankelijkheid.Onbekend);
            res.Add("De voorwerpen zonder afhankelijkheidsvlag hoeven niet altijd handmatig gecontroleerd.");
            res.Add("Voor de volgende voorwerpen heeft de variantsetting van de analyse geen invloed: ");
            // Only unflagged entries with neither an orientation nor a rotation correction are
            // listed here.
            SchrijfRegelNummers(res, zonderVlag.Where(x => !x.HasOrientatieCorrectie && !x.HasRotatieCorrectie));
            res.Add(string.Empty);

            // An unflagged entry with both corrections appears under both Orientatie and Rotatie.
            var orientaties = zonderVlag.Where(x => x.HasOrientatieCorrectie);
            res.Add("*) Orientatie:");
            res.Add("Van de volgende voorwerpen (exclusief schuifknoppen) zonder vlag wordt door de variant-instelling de orientatie aangepast: ");
            SchrijfRegelNummers(res, orientaties);
            res.Add(string.Empty);

            var rotaties = zonderVlag.Where(x => x.HasRotatieCorrectie);
            res.Add("*) Rotatie:");
            res.Add("Van de volgende voorwerpen (exclusief schuifknoppen) zonder vlag wordt door de variant-instelling de rotatie aangepast: ");
            SchrijfRegelNummers(res, rotaties);
            res.Add(string.Empty);


            return res;
        }

        private void SchrijfRegelNummers(List<string> lijst, IEnumerable<VoorWerpInfo> items)
        {
            string nrs = string.Join(", ", items.Select(x => x.LineNumber));
            if (nrs.Length == 0)
                nrs = "<geen>";
            lijst.Add("regels: " + nrs);
        }


        private static int GetLineNumber(XPathNavigator nav, XmlElement node)
        {
            // Stays -1 when the expression is not compiled or the selected node does not expose
            // IXmlLineInfo.
            int line = -1;

            // The shared navigator is reset to the root before every lookup, so the absolute path
            // is compiled and evaluated from the top of the document.
            nav.MoveToRoot();
            string xPath = GetFullXPath(node);
            var expr = nav.Compile(xPath);
            if (expr != null)
            {
                var iter = nav.Select(expr);
                iter.MoveNext();     // het eerste element in de lijst zou moet het enige element mogen zijn
                XPathNavigator xNode = iter.Current;
                IXmlLineInfo xInfo = xNode as IXmlLineInfo;
                if (xInfo != null)
                {
                    line = xInfo.LineNumber;
                }
            }

            return line;
        }

        /// <summary>
        /// Builds an absolute, position-indexed path from the element up to the root. Example: the
        /// second &lt;b&gt; under root &lt;a&gt; gives "/a[1]/b[2]". The index counts only earlier
        /// sibling elements with the same Name, and the root element, which has no element parent,
        /// always gets [1].
        /// </summary>
        private static string GetFullXPath(XmlElement e)
        {
            string path = string.Empty;
            for (XmlElement elem = e; elem != null; elem = elem.ParentNode as XmlElement)
            {
                int index = 1;
                XmlElement parent = elem.ParentNode as XmlElement;
                if (parent != null)
                {
                    foreach (XmlNode child in parent.ChildNodes)
                    {
                        if (child is XmlElement && child.Name == elem.Name)
                        {
                            if (child == elem)
                            {
                                break;
                            }
                            ++index;
                        }
                    }
                }
                if (path != string.Empty)
                {
                    path = "/" + path;
                }
                // Each step is put in front of the path built so far, because the loop walks from
                // the element upward.
                path = elem.Name + "[" + index + "]" + path;
            }
            // The leading slash makes the path absolute, so the position of the navigator does not
            // matter.
            path = "/" + path;

            return path;
        }

        public string PadLogDir
        {
            get
            {
                if (_logDir == string.Empty)
                {
                    // de directory wordt aangemaakt als deze niet bestaat
                    _logDir = Path.Combine(StartupPars.OutPutDir, cLogDirName);
                    if (!Directory.Exists(_logDir))
                    {
                        Directory.CreateDirectory(_logDir);
                    }
                }
                return _logDir;
            }
        }
    }
}
