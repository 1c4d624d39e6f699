/*
 * Holds the shared state of one migration run: report lines grouped into sections, summary lines,
 * and lists of include files, bel configs and voorwerp bel directories, each entry kept once.
 * Sections are built by calling RegisterSection, then any number of RegisterInfo or
 * RegisterNodeComment calls, then CloseSection, which writes how many registrations the section
 * got. RegisterNodeComment reads line numbers through an XPath navigator, so InitNavigator must be
 * given the written work config before any node comment is registered.
 */
namespace Obraro
{
    using System.Xml;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.XPath;
    using System.IO;

    public class MigratorData
    {
        /// <summary>
        /// Read-only navigator over the file passed to InitNavigator; RegisterNodeComment uses it
        /// to describe where an element sits in that file.
        /// </summary>
        private XPathNavigator _nav;

        public string WerkDir
        {
            get;
            private set;
        }

        public MetaAppInfo AppInfo
        {
            get;
            private set;
        }


        public XmlElement ConfigRoot
        {
            get;
            set;
        }

        /// <summary>
        /// Prefix for every line that RegisterInfo and RegisterNodeComment add, so entries show
        /// indented under their section title.
        /// </summary>
        private string _cIndent = "  ";

        /// <summary>
        /// Regels te gebruiken in det sum/conclusie sectie
        /// </summary>
        public List<string> SumLines = new List<string>();


        /// <summary>
        /// Regels te gebruiken in het rapport
        /// </summary>
        public List<string> InfoLines = new List<string>();

        /// <summary>
        /// Include-files
        /// </summary>
        public List<string> IncludeFiles = new List<string>();

        /// <summary>
        /// Bel Configs
        /// </summary>
        public List<string> BelConfigs = new List<string>();

        /// <summary>
        /// Voorwerp bel directories as passed to InventVoorwerpBelDir, each kept once.
        /// </summary>
        public List<string> VoorwerpBelDirs = new List<string>();

        /// <summary>
        /// Counts registrations since the last RegisterSection or CloseSection, e.g. two
        /// RegisterInfo calls and one RegisterNodeComment make CloseSection write "Wijzigingen: 3".
        /// </summary>
        private int _aantalRegistratiesPerSectie = 0;

        // CONSTRUCTOR
        public MigratorData(string werkDir)
        {
            // App info is created once here and stays fixed for the run.
            this.AppInfo = MetaAppInfo.Create();
            this.WerkDir = werkDir;
        }

        /// <summary>
        /// Loads the whole file at xmlPad into a read-only XPathDocument; the navigator does not
        /// follow later changes to that file, so call this again after rewriting it.
        /// </summary>
        public void InitNavigator(string xmlPad)
        {
            XPathDocument doc = new XPathDocument(xmlPad);
            this._nav = doc.CreateNavigator();
        }

        public void InventBelConfig(string dirNaam)
        {
            if (!string.IsNullOrEmpty(dirNaam))
            {
                // The candidate is the default bel parameter file for the directory, and it is
                // only recorded when it exists on disk.
                string pad = Bellen.GetDefaultPadParBestand(dirNaam);
                if (File.Exists(pad))
                {
                    // Skips paths already in the list by comparing with Lib.IsGelijk instead of
                    // plain string equality, so one file is recorded once.
                    if (this.BelConfigs.FirstOrDefault(x => Lib.IsGelijk(x, pad)) == null)
                    {
                        this.BelConfigs.Add(pad);
                    }
                }
            }
        }

        public void InventVoorwerpBelDir(string belDirPad)
        {
            if (!string.IsNullOrEmpty(belDirPad))
            {
                // Only new directories are added, so repeated registrations of one directory leave
                // a single entry.
                if (!Lib.BevatString(this.VoorwerpBelDirs, belDirPad))
                {
                    this.VoorwerpBelDirs.Add(belDirPad);
                }
            }
        }

        /// <summary>
        /// Registreer een verandering bij de config voor de summary
        /// </summary>
        /// <param name="regel"></param>
        public void RegisterSumLine(string regel)
        {
            this.SumLines.Add(regel);
        }

        /// <summary>
        /// Schrijf in het logboek informatie over een sectie
        /// </summary>
        /// <param name="titel"></param>
        public void RegisterSection(string titel)
        {
            // The empty line separates this section from the previous one in the report.
            this.InfoLines.Add(string.Empty);
            this.InfoLines.Add(titel);
            // Starting a section resets the counter, so counts from an earlier section that was
            // never closed are dropped.
            this._aantalRegistratiesPerSectie = 0;
        }

        public void CloseSection()
        {
            // The count is written even when it is zero.
            this.InfoLines.Add("Wijzigingen: " + this._aantalRegistratiesPerSectie.ToString());

            this._aantalRegistratiesPerSectie = 0;
        }

        /// <summary>
        /// Registreer informatie aangaande conversieacties
        /// </summary>
        /// <param name="regel"></param>
        public void RegisterInfo(string regel)
        {
            string full = this._cIndent + regel;
            this.InfoLines.Add(full);
            this._aantalRegistratiesPerSectie++;
        }

        /// <summary>
        /// Registreer informatie aangaande conversieacties
        /// </summary>
        /// <param name="node"></param>
        /// <param name="comment"></param>
        public void RegisterNodeComment(XmlNode node, string comment)
        {
            XmlElement el = node as XmlElement;
            if (el != null)
            {
                // Line layout is the two-space indent, then the element's local name and the
                // navigator's line-number text inside angle brackets, then "  :   " and the
                // comment.
                string elDesc = this._cIndent + "<" + el.LocalName + Lib.XPath.GetLineNumberDesc(this._nav, el) + ">  :   ";
                string full = elDesc + comment;

                this.InfoLines.Add(full);
            }

            // The counter goes up even when node is not an element and no line was added, so a
            // section's count can exceed the lines shown under it.
            this._aantalRegistratiesPerSectie++;
        }
    }
}
