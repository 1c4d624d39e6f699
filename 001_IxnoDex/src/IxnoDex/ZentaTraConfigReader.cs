/*
 * Reads and edits a tile layout stored as attributes in an XML document with a Configuratie root.
 * Global settings sit on the root element, and each tile is a ScatterViewItem element, or an Item
 * element when no ScatterViewItem exists. Changes go straight into the loaded document and reach
 * disk only through SaveXml. Many settings accept alternative attribute names split by a bar or
 * comma: reads take the last non-blank one, and writes keep only the first name. Tile lookups use
 * a 1-based index, and the type and content lookups fall back to root attributes when no tile
 * matches.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Obraro;

namespace IxnoDex
{
    public class ZentaTraConfigReader
    {
        #region Constanten

        private readonly string ndConfig = "Configuratie"; //root van het XML document
        private readonly string ndMISANOR = "ScatterViewItem"; //basis waarin de configuratie staat opgeslagen
        private readonly string ndMISANOR2 = "Item"; //basis waarin de configuratie staat opgeslagen

        private readonly string attKey = "Key";

        private readonly string attContentDir = "PlaatjesDir|ContentDir";
        private readonly string defContentDir = "Content";

        private readonly string attMiscDir = "AlgemeenDir|MiscDir";
        private readonly string defMiscDir = "Content";

        private readonly string attBackgroundImage = "AchtergrondPlaatje|BackgroundImage";
        private readonly string defBackgroundImage = "";

        private readonly string attAmbient = "AchtergrondMuziek|BackgroundMusic";
        private readonly string defAmbient = "";

        private readonly string attIconImage = "IconImage";
        private readonly string defIconImage = "";

        private readonly string attXSize = "xSize";
        private readonly int defXSize = 0;

        private readonly string attYSize = "ySize";
        private readonly int defYSize = 0;

        private readonly string attType = "soort|type";
        private readonly string defType = "image";

        private readonly string attContent = "content";
        private readonly string defContent = "";

        private readonly string attStill = "still";

        #endregion

        private readonly XmlDocument _ttDoc;

        public ZentaTraConfigReader(string LoadPath, string SavePath)
        {
            _ttDoc = new XmlDocument();
            //geef configfile en root
            if (File.Exists(LoadPath))
            {
                //bestaand bestand laden
                _ttDoc.Load(LoadPath);
                // Parse errors on an existing file are not caught, and the Key attribute and save
                // below happen only in the other branch.
                ConfigValid = _ttDoc.DocumentElement != null;
            }
            else
            {
                //nieuw bestand aanmaken en root invoegen
                using (var xmlTextReader = new XmlTextReader(LoadPath))
                {
                    try
                    {
                        ConfigValid = false;
                        if (xmlTextReader != null)
                        {
                            xmlTextReader.DtdProcessing = DtdProcessing.Ignore;
                            _ttDoc.Load(xmlTextReader);
                            var rootElement = _ttDoc.DocumentElement;
                            if (rootElement != null)
                            {
                                var dirpath = Path.GetDirectoryName(LoadPath);
                                //Als bronpad voor Azure is, hier conversie naar storagekey
                                dirpath = dirpath.Replace("https:\\storage.example\\", "");
                                // Reverses the remaining directory text character by character, so
                                // ab\cd becomes dc\ba, which is then stored as the root's Key.
                                dirpath = new string(dirpath.ToCharArray().Reverse().ToArray());
                                rootElement.SetAttribute(attKey, dirpath);
                                // Writes the source with its new Key to ConfigFile.xml in
                                // SavePath.
                                SaveXml(SavePath);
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
        }

        public bool ConfigValid { get; set; }

        public string ContentDir
        {
            // Reads both PlaatjesDir and ContentDir; when both are set, ContentDir wins because it
            // is checked last.
            get => GetString(attContentDir, defContentDir);
            set => SetString(attContentDir, value);
        }

        public string MiscDir
        {
            get => GetString(attMiscDir, defMiscDir);
            set => SetString(attMiscDir, value);
        }

        public string BackgroundFileName
        {
            get => GetString(attBackgroundImage, defBackgroundImage);
            set => SetString(attBackgroundImage, value);
        }

        public string AmbientFileName
        {
            get => GetString(attAmbient, defAmbient);
            set => SetString(attAmbient, value);
        }

        public string IconImage
        {
            get => GetString(attIconImage, defIconImage);
            set => SetString(attIconImage, value);
        }

        public int SizeX
        {
            // A missing xSize gives 0, and a non-numeric one makes GetInt throw.
            get => GetInt(attXSize, defXSize);
            set => SetInt(attXSize, value);
        }

        public int SizeY
        {
            get => GetInt(attYSize, defYSize);
            set => SetInt(attYSize, value);
        }

        public string GetItemType(int nr)
        {
            // nr starts at 1; when no tile matches, the root's soort or type attribute is used,
            // else image.
            return GetString(nr, attType, defType);
        }

        public string GetContentFileName(int nr)
        {
            return GetString(nr, attContent, defContent);
        }

        public string GetStillFileName(int nr)
        {
            // Calls XmlElement.GetAttribute directly, so only the single still name is read, and
            // nr must match a tile, because GetTile returns null otherwise and this call would
            // throw.
            return GetTile(nr).GetAttribute(attStill);
        }

        #region general XML Attribute read/write

        private XmlElement GetTile(int nr)
        {
            // XPath positions start at 1, so nr 1 is the first ScatterViewItem (or Item, in a config
            // without ScatterViewItems, as ItemCount counts) and nr 0 matches nothing.
            var tile = _ttDoc.SelectSingleNode(ndConfig + "//" + ndMISANOR) != null ? ndMISANOR : ndMISANOR2;
            // Because [nr] binds to the step after //, it counts among children of one parent;
            // with tiles under several parents, the first in document order that has an nr-th such
            // child is returned.
            var query = ndConfig + "//" + tile + "[" + nr + "]";
            var el = (XmlElement) _ttDoc.SelectSingleNode(query);
            return el;
        }

        private string GetAttribute(XmlElement el, string attName)
        {
            if (el == null) return "";


            var retVal = "";
            //bevat attName een scheidingsteken voor alternatieve namen?
            var attArray = attName.Split('|', ',');
            //bepaal default bronnaam
            foreach (var att in attArray)
            {
                // Every name is checked, and a later non-blank value overwrites an earlier one.
                var result = el.GetAttribute(att);
                if (!string.IsNullOrWhiteSpace(result)) retVal = result;
            }

            return retVal;
        }

        private string GetAttribute(int nr, string attName)
        {
            var el = GetTile(nr);
            if (el == null)
            {
                el = _ttDoc.DocumentElement; //als geen tiles, dan attribuut van Copyright hebben
            }
            return GetAttribute(el, attName);
        }

        private void SetAttribute(XmlElement el, string attName, string Value)
        {
            if (el == null)
            {
                return;
            }

            //bevat attName een scheidingsteken voor alternatieve namen?
            var attArray = attName.Split('|', ',');
            if (attArray.Length <= 0) return;
            // Writes the first name and drops the alternatives, so the next read takes this value.
            var att = attArray[0];
            el.SetAttribute(att, Value);
            foreach (var alt in attArray.Skip(1)) el.RemoveAttribute(alt);
        }

        private string GetString(string attName, string defValue)
        {
            var result = GetAttribute(_ttDoc.DocumentElement, attName);
            // Whitespace-only values count as missing and give the default.
            return !string.IsNullOrWhiteSpace(result) ? result : defValue;
        }

        private string GetString(int nr, string attName, string defValue)
        {
            var result = GetAttribute(nr, attName);
            return !string.IsNullOrWhiteSpace(result) ? result : defValue;
        }

        private void SetString(string attName, string Value)
        {
            // Writes only to the root element; per-tile values have no setter here.
            SetAttribute(_ttDoc.DocumentElement, attName, Value);
        }

        private int GetInt(string attName, int defValue)
        {
            var result = GetAttribute(_ttDoc.DocumentElement, attName);
            // A non-blank value that is not an integer makes int.Parse throw; for example,
            // xSize=12 gives 12 and a missing xSize gives 0.
            return !string.IsNullOrWhiteSpace(result) ? int.Parse(result) : defValue;
        }

        private void SetInt(string attName, int Value)
        {
            SetAttribute(_ttDoc.DocumentElement, attName, Value.ToString());
        }

        #endregion

        public void SaveXml(string SavePath)
        {
            var configPath = Path.Combine(SavePath, "ConfigFile.xml");
            // Saves the whole document, including every change made through the setters.
            Utils.SaveXML(_ttDoc, configPath);
        }

        public int ItemCount
        {
            get
            {
                // Counts ScatterViewItem elements at any depth under Configuratie, or Item
                // elements when there are none.
                var nodelist = _ttDoc.SelectNodes(ndConfig + "//" + ndMISANOR);
                // Item elements are counted only when no ScatterViewItem exists, matching
                // GetTile's choice, so when all tiles share one parent, nr runs from 1 to this
                // count.
                if (nodelist.Count == 0)
                {
                    nodelist = _ttDoc.SelectNodes(ndConfig + "//" + ndMISANOR2);
                }
                return nodelist.Count;
            }
        }
    }
}
