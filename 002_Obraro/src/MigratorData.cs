/*
 * Collects the log of an XML migration run and the sets of paths found along the way. Summary
 * lines and per-section info lines build up in two lists. RegisterSection opens a section and
 * resets a change counter, RegisterInfo and RegisterNodeComment add indented lines and raise that
 * counter, and CloseSection writes the count. InitNavigator must run before RegisterNodeComment,
 * which reads line positions through the navigator built from the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Obraro
{
    public class MigratorData
    {
        /// <summary>
        /// Built by InitNavigator from the file on disk; null until then.
        /// </summary>
        XPathNavigator _nav;
        public string WerkDir { get; private set; }
        public MetaAppInfo AppInfo { get; private set; }
        public XmlElement ConfigRoot { set; get; }
        /// <summary>
        /// Prefix put before every info line written by RegisterInfo and RegisterNodeComment.
        /// </summary>
        private string _cIndent = "  ";

        public List<string> SumLines = new List<string>();
        public List<string> InfoLines = new List<string>();
        public List<string> IncludeFiles = new List<string>();

        public List<string> BelConfigs = new List<string>();
        public List<string> VoorwerpBelDirs = new List<string>();

        /// <summary>
        /// Changes counted since the last RegisterSection or CloseSection; both reset it to zero.
        /// </summary>
        private int _aantalRegistratiesPerSectie = 0;


        public MigratorData(string werkDir)
        {
            this.AppInfo = MetaAppInfo.Create();
            this.WerkDir = werkDir;
        }
        public void InitNavigator(string xmlPad)
        {
            XPathDocument doc = new XPathDocument(xmlPad);
            _nav = doc.CreateNavigator();
        }
        /// <summary>
        /// Adds the default parameter file for a directory only when that file exists and no equal
        /// path, as compared by Lib.IsGelijk, is listed yet; null or empty names are ignored.
        /// </summary>
        public void InventBelConfig(string dirNaam)
        {
            if (!string.IsNullOrEmpty(dirNaam))
            {
                string pad = Bellen.GetDefaultPadParBestand(dirNaam);
                if (File.Exists(pad))
                {
                    if (BelConfigs.FirstOrDefault(x => Lib.IsGelijk(x, pad)) == null)
                    {
                        BelConfigs.Add(pad);
                    }
                }
            }
        }
        public void InventVoorwerpBelDir(string belDirPad)
        {
            if (!string.IsNullOrEmpty(belDirPad))
            {
                if (!Lib.BevatString(VoorwerpBelDirs, belDirPad))
                {
                    VoorwerpBelDirs.Add(belDirPad);
                }
            }
        }
        public void RegisterSumLine(string regel)
        {
            SumLines.Add(regel);
        }
        public void RegisterSection(string titel)
        {
            InfoLines.Add("");
            InfoLines.Add(titel);
            _aantalRegistratiesPerSectie = 0;
        }
        public void CloseSection()
        {
            // For example, three RegisterInfo calls after RegisterSection produce "Wijzigingen:
            // 3".
            InfoLines.Add("Wijzigingen: " + _aantalRegistratiesPerSectie.ToString());
            _aantalRegistratiesPerSectie = 0;
        }
        public void RegisterInfo(string regel)
        {
            InfoLines.Add(_cIndent + regel);
            _aantalRegistratiesPerSectie++;
        }
        /// <summary>
        /// Non-element nodes write no line but still raise the section counter.
        /// </summary>
        public void RegisterNodeComment(XmlNode node, string comment)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                string tekst = _cIndent + "<" + element.LocalName + Lib.XPath.GetLineNumberDesc(_nav, element) + ">  :   " + comment;
                InfoLines.Add(tekst);
            }
            _aantalRegistratiesPerSectie++;
        }
    }
}
