/*
 * Loads an XML configuration into an XmlDocument and strips its default namespace declaration, so
 * that plain XPath such as Configuratie//Button matches. In normal mode it then merges a style
 * file's root attributes, tiles and buttons, followed by a data file's tiles and buttons, into
 * that same document. Every getter and setter reads or writes an attribute on the root, on a tile
 * addressed by a 1-based number, or on a Button addressed by a 0-based index, and falls back to
 * the root when that element is absent. Attribute names may list alternatives separated by '|' or
 * ','; reads keep the last non-empty one and writes use the last name. When the root sets
 * CreateSchema or CreateDocumentation, the metadata lists built by setupStructure drive writing an
 * XSD schema or an HTML reference instead, after which the main window is closed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;

namespace ZentaTra
{
    /// <summary>
    /// One instance owns one document. Nested instances are created for the style and data files,
    /// and only their Root is read back. The public surface is the typed properties for root
    /// attributes, the nr-based methods for tiles and buttons, and the input-item methods at the
    /// end.
    /// </summary>
    public class ConfigReader
    {
        /// <summary>
        /// Holds the loaded text after the namespace declaration is removed. All XPath queries and
        /// getters run against it. Style and data content is appended into it, so any later save
        /// writes that merged content back into the config file.
        /// </summary>
        private XmlDocument _doc;
        /// <summary>
        /// Assigned at the end of the constructor, after merging, from the document element with
        /// its schema attributes removed. CreateTile, DeleteItems and CreateInputItem append to it
        /// or remove from it.
        /// </summary>
        private XmlElement configRoot;
        /// <summary>
        /// The path that was actually loaded, after a folder path has been turned into a
        /// data\configfile.xml path. saveXML and InsertNameSpaces write back to it.
        /// </summary>
        private string _configFilePath;
        /// <summary>
        /// Folder of the config file. It is set only in normal mode, not when a schema or
        /// documentation is being built. LoadStyle, LoadData and every *Dir property resolve their
        /// paths against it.
        /// </summary>
        private string _baseDir;

        /// <summary>
        /// The steps run in a fixed order: read the text, merge the style, merge the data, strip
        /// the schema attributes from the root, and then optionally generate the schema and the
        /// documentation. Each later step depends on the one before, for example configRoot must be
        /// taken after merging.
        /// </summary>
        public ConfigReader(string ConfigFilePath)
        {
            _doc = new XmlDocument();
            // The test is case-insensitive. A path that contains "style" anywhere, or ends in
            // configfile.xml or data.xml, is used as given. Anything else is taken as a folder:
            // C:\Tiles\Demo becomes C:\Tiles\Demo\data\configfile.xml, and C:\Tiles\Demo\data
            // becomes C:\Tiles\Demo\data\configfile.xml without a second data folder.
            if (!ConfigFilePath.ToLower().Contains("style") && !ConfigFilePath.ToLower().EndsWith("configfile.xml") && !ConfigFilePath.ToLower().EndsWith("data.xml"))
            {
                // a folder was given instead of a config file: point to the config file in its data folder
                string orgPath = ConfigFilePath;
                if (!ConfigFilePath.ToLower().EndsWith("data")) ConfigFilePath = Path.Combine(ConfigFilePath, "data");
                ConfigFilePath = Path.Combine(ConfigFilePath, "configfile.xml");
                // The rewrite is only reported, with the original and the new path. Loading
                // continues with the rewritten path.
                Obraro.BugReporter.ReportBug(813, orgPath + " -> " + ConfigFilePath);
            }

            if (File.Exists(ConfigFilePath))
            {
                _configFilePath = ConfigFilePath;
                // The whole file is read as text first, because the namespace declaration has to
                // be removed before the XML is parsed.
                StreamReader ConfigReaderStream = new StreamReader(_configFilePath);
                string xmlText = ConfigReaderStream.ReadToEnd();
                ConfigReaderStream.Close();
                string xmlns = "xmlns=\"http://www.obraro.com/ZentaTra\"";
                // Removing the default namespace declaration leaves every element in no namespace,
                // so unprefixed XPath like Configuratie//Button and Configuratie//ScatterViewItem
                // matches. Only this exact spelling, with double quotes and a single space before
                // it, is removed; any other spelling stays and the XPath lookups then find
                // nothing.
                xmlText = xmlText.Replace(xmlns, "");
                // LoadXml throws an XmlException on malformed text, and nothing in the constructor
                // catches it.
                _doc.LoadXml(xmlText);
                // Both flags are read from the root attributes that were just parsed. In either
                // generation mode BaseDir stays unset and no style or data is merged, so the
                // document holds only this file's own content when it is saved during generation.
                if (!this.CreateSchema && !this.CreateDocumentation)
                {
                    // BaseDir has to be set before LoadStyle and LoadData run, because both
                    // resolve their file names against it.
                    this.BaseDir = Path.GetDirectoryName(ConfigFilePath);
                    // Style is merged before data. A path containing 'defaultstyle' never loads a
                    // style, and neither a data.xml reader nor a style reader loads data; these
                    // checks stop the nested readers from loading themselves again.
                    if (!ConfigFilePath.ToLower().Contains("defaultstyle")) LoadStyle();
                    if (!ConfigFilePath.ToLower().Contains("data.xml") && !Path.GetFileName(ConfigFilePath).ToLower().Contains("style")) LoadData();
                }
            }
            else
            {
                // A missing config file ends the application: the path is reported and the current
                // process is killed, so no reader without a document is handed back to callers.
                Obraro.BugReporter.ReportBug(812, ConfigFilePath);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                return;
            }

            // configRoot is taken after merging, so it refers to the same root element that the
            // style and data content was merged into.
            configRoot = _doc.DocumentElement;
            // Strips the namespace and schema-location attributes from the root. InsertNameSpaces
            // writes namespace lines back as text when a schema is generated.
            configRoot = RemoveSchemaFromXml(configRoot);

            // Schema generation runs before documentation. DoCreateSchema clears CreateSchema
            // itself and saves through InsertNameSpaces. DoCreateDocumentation clears its own flag
            // and saves, so a restart does not generate either output again.
            if (this.CreateSchema)
            {
                DoCreateSchema(_configFilePath);
                ZentaTraToolbox.mWindow.Close();
            }
            if (this.CreateDocumentation)
            {
                DoCreateDocumentation(_configFilePath);
                ZentaTraToolbox.mWindow.Close();
            }
        }

        #region Buttons

        /// <summary>
        /// Cached list of Button elements. GetButton fills it on first use and GetButtons refreshes
        /// it. A Button appended after the first lookup cannot be seen by GetButton until
        /// GetButtons runs again, which is why CreateButton ends with that call.
        /// </summary>
        private XmlNodeList ndButtons = null;
        /// <summary>
        /// Count of table rows closed while building the HTML reference. Its parity chooses between
        /// grey and white shading for the next row, and it feeds the row tally printed at the end.
        /// </summary>
        int cCount = 0;
        /// <summary>
        /// Correction term for the printed row tally. Each time cCount is bumped to an even value
        /// between sections, rCount drops by one, so cCount + rCount still counts only the rows
        /// that were really closed.
        /// </summary>
        int rCount = 0;

        /// <summary>
        /// Runs the XPath again so the cache holds every Button under the root, and returns how
        /// many there are. Button indexes used by the other Button methods run from 0 to this count
        /// minus one.
        /// </summary>
        public int GetButtons()
        {
            ndButtons = _doc.SelectNodes("Configuratie//Button");
            return ndButtons.Count;
        }

        /// <summary>
        /// Appends an empty Button element with no namespace as the root's last child. It returns
        /// the refreshed count, so the new button's index is the returned value minus one.
        /// </summary>
        public int CreateButton()
        {
            XmlNode ibutton;

            ibutton = _doc.CreateNode("element", ndButton, "");
            _doc.DocumentElement.AppendChild(ibutton);
            XmlElement button = (XmlElement) ibutton;
            return this.GetButtons();
        }

        /// node = ScatterViewItem
        public string ndItem = "ScatterViewItem";

        /// node = Button
        public const string ndButton = "Button";
        public const string rem_ndButton = "Alternative button";
        /// <summary>
        /// Each button attribute comes as a group: att is the XML attribute name, ann its
        /// description for the schema and HTML reference, def its default, and lst, where present,
        /// the allowed values separated by '|'. The -1 defaults for Width and Height appear only in
        /// the generated output; the getters fall back to Size instead.
        /// </summary>
        private String attWidth = "Width";
        String annWidth = "Width of the button";
        int defWidth = -1;
        private String attHeight = "Height";
        String annHeight = "Height of the button";
        int defHeight = -1;
        private String attSize = "Size";
        String annSize = "Size of the button, serves as default value for Height and Width";
        /// <summary>
        /// 80 is the fallback that Width and Height actually use at run time, through ButtonSize.
        /// </summary>
        int defSize = 80;
        private String attX = "X";
        String annX = "Horizontal coordinate of the button";
        int defX = 0;
        private String attY = "Y";
        String annY = "Vertical coordinate of the button";
        int defY = 0;
        private String attOrientation = "Orientation";
        String annOrientation = "Orientation of the button";
        int defOrientation = 0;
        private String attImage = "Image";
        String annImage = "Image file for the button";
        String defImage = "";
        private String attAction = "Action";
        String annAction = "Action the button should trigger. Current options are: " +
            "• Close • App:[app location] • SetLang:[language code]";
        String defAction = "Close";
        /// <summary>
        /// The getters do not use this list. ButtonAction returns whatever string the attribute
        /// holds, including the App: and SetLang: prefixes together with their arguments.
        /// </summary>
        String lstAction = "Close|App:|SetLang:";
        private String attOnItem = "OnItem";
        String annOnItem = "Puts this button on each tile item.";
        bool defOnItem = false;
        private String attAlignment = "Alignment";
        String annAlignment = "Sets the horizontal and vertical alignment when the button is put on the screen or on a tile item." +
            " This also changes the interpretation of X and Y.";
        String defAlignment = "TL";
        String lstAlignment = "TL|TopLeft|TR|TopRight|BL|BottomLeft|BR|BottomRight|CL|CenterLeft|CR|CenterRight";

        /// <summary>
        /// Width falls back to the button's Size, which in turn falls back to 80. A Button with
        /// Size="100" and no Width is 100 wide; one with neither attribute is 80 wide. Values may
        /// end in h or w, so Width="10w" is ten percent of the screen width, truncated to an
        /// integer.
        /// </summary>
        public int ButtonWidth(int nr)
        {
            return GetInt(nr, attWidth, ButtonSize(nr), ndButton);
        }

        /// <summary>
        /// Uses the same chain as ButtonWidth: Height, then Size, then 80. Height="5h" on a screen
        /// 1080 high gives 54.
        /// </summary>
        public int ButtonHeight(int nr)
        {
            return GetInt(nr, attHeight, ButtonSize(nr), ndButton);
        }

        /// <summary>
        /// Buttons are addressed by a 0-based index into the cached list. An index at or past the
        /// end falls back to the root element, so the root's Size attribute is returned, or 80 if
        /// the root has none.
        /// </summary>
        public int ButtonSize(int nr)
        {
            return GetInt(nr, attSize, defSize, ndButton);
        }
        /// <summary>
        /// Setters store the string as given, with no check. A value such as "abc" later reads back
        /// as 0 through StrToDouble. An index past the last button writes onto the root element
        /// instead of a button.
        /// </summary>
        public void SetButtonSize(int nr, string value)
        {
            SetString(nr, attSize, value, ndButton);
        }

        /// <summary>
        /// Coordinates are parsed as numbers and truncated toward zero, so X="12.7" gives 12. They
        /// may also be percentages of the screen size, such as X="50w".
        /// </summary>
        public int ButtonX(int nr)
        {
            return GetInt(nr, attX, defX, ndButton);
        }
        public void SetButtonX(int nr, string value)
        {
            SetString(nr, attX, value, ndButton);
        }

        public int ButtonY(int nr)
        {
            return GetInt(nr, attY, defY, ndButton);
        }
        public void SetButtonY(int nr, string value)
        {
            SetString(nr, attY, value, ndButton);
        }

        /// <summary>
        /// Truncated toward zero like the coordinates: "-45.5" gives -45, and a missing value gives
        /// 0.
        /// </summary>
        public int ButtonOrientation(int nr)
        {
            return GetInt(nr, attOrientation, defOrientation, ndButton);
        }
        public void SetButtonOrientation(int nr, string value)
        {
            SetString(nr, attOrientation, value, ndButton);
        }

        /// <summary>
        /// Returns only the file name stored on the button, or an empty string. No folder is
        /// combined with it here.
        /// </summary>
        public string ButtonImage(int nr)
        {
            return GetString(nr, attImage, defImage, ndButton);
        }
        public void SetButtonImage(int nr, string value)
        {
            SetString(nr, attImage, value, ndButton);
        }

        /// <summary>
        /// Defaults to Close when the button has no Action. For an index past the end, the root's
        /// Action attribute is read first.
        /// </summary>
        public string ButtonAction(int nr)
        {
            return GetString(nr, attAction, defAction, ndButton);
        }
        public void SetButtonAction(int nr, string value)
        {
            SetString(nr, attAction, value, ndButton);
        }

        /// <summary>
        /// Uses the GetBool overload that has no catch, so any value other than true or false, in
        /// any letter case, throws a FormatException at the caller.
        /// </summary>
        public bool ButtonOnItem(int nr)
        {
            return GetBool(nr, attOnItem, defOnItem, ndButton);
        }

        /// <summary>
        /// Defaults to TL. Any string is returned as stored; the allowed spellings are not checked
        /// here.
        /// </summary>
        public string ButtonAlignment(int nr)
        {
            return GetString(nr, attAlignment, defAlignment, ndButton);
        }
        public void SetButtonAlignment(int nr, string value)
        {
            SetString(nr, attAlignment, value, ndButton);
        }
        #endregion

        /// <summary>
        /// Looks for data.xml next to the config file and, if it exists, loads it through a nested
        /// ConfigReader. When data.xml is absent, nothing is merged and no error is reported.
        /// </summary>
        private void LoadData()
        {
            string DataFile = Path.Combine(_baseDir, "data.xml");
            if (File.Exists(DataFile))
            {
                // The nested reader parses data.xml with the same namespace stripping. Its own
                // constructor may merge a style into it, and everything in its root, merged or
                // not, is copied below.
                ConfigReader cfgData = new ConfigReader(DataFile);
                // setupStructure must run before copying, because AddItem copies exactly the
                // attributes listed in attItemList and attMixList.
                this.setupStructure();
                // copy items from Root-data
                foreach (XmlNode nd in cfgData.Root.ChildNodes)
                {
                    // Both tile element names are accepted from the data file, but each copy is
                    // created under this reader's current ndItem name. Copies are appended after
                    // the tiles already in the config, so their numbers follow the config's own
                    // tiles: with 4 config tiles, the first data tile becomes tile 5.
                    if (nd.Name == ndItem || nd.Name == ndItem2) AddItem(nd);
                    if (nd.Name == ndButton) AddButton(nd);
                }

            }
        }

        /// <summary>
        /// Creates a fresh tile on this document's root and copies only attributes known to the
        /// item and mixed lists. Any other attributes and any child elements of the source are
        /// dropped.
        /// </summary>
        private void AddItem(XmlNode node)
        {
            XmlElement iel = (XmlElement)node;
            XmlNode item = this._doc.CreateNode("element", ndItem, "");
            this._doc.DocumentElement.AppendChild(item);
            XmlElement el = (XmlElement)item;
            // Copy attributes
            foreach (attributeInfo attInfoItem in attItemList)
            {
                string att = attInfoItem.Name;
                string[] attAlt = att.Split(new char[] { '|', ',' });
                string value = GetAttribute(iel, att);
                string Name = attAlt[0];
                // The value comes from the last non-empty alternative on the source but is stored
                // under the first alternative, so a source tile with name="3" becomes naam="3".
                // Every listed attribute is written, as an empty string when the source lacks it.
                // Readers treat an empty value as absent, so those attributes fall back to root
                // values and defaults.
                el.SetAttribute(Name, value);
            }

            // Mixed attributes such as title or Transparent are copied as well, so a data tile
            // keeps its own overrides of the root settings.
            foreach (attributeInfo attInfoItem in attMixList)
            {
                string att = attInfoItem.Name;
                string[] attAlt = att.Split(new char[] { '|', ',' });
                string value = GetAttribute(iel, att);
                string Name = attAlt[0];
                el.SetAttribute(Name, value);
            }
        }

        private void LoadStyle()
        {
            // Style is resolved against the folder of the config file. With the default
            // ..\..\ZentaTraStyle.xml and a config in C:\Tiles\Demo\data, the file looked for is
            // C:\Tiles\ZentaTraStyle.xml.
            if (!File.Exists(Path.Combine(_baseDir, this.Style)))
            {
                // If <default-name of style> doesn't exist, look for backup files
                string S1 = "DefaultStyle.xml";
                string S2 = @"..\..\ZentaTra_DefaultStyle.xml";

                // When the configured style file is absent, the fallbacks are tried in order and a
                // later match wins, so the file two folders up replaces DefaultStyle.xml when both
                // exist. The chosen name is written into this document's Style attribute and is
                // saved along with it.
                if (File.Exists(Path.Combine(_baseDir, S1))) this.Style = S1;
                if (File.Exists(Path.Combine(_baseDir, S1))) this.Style = S1;
                if (File.Exists(Path.Combine(_baseDir, S2))) this.Style = S2; 
                if (File.Exists(Path.Combine(_baseDir, S2))) this.Style = S2;
            }

            if (this.Style != "")
            {
                String StyleFile = Path.Combine(_baseDir, this.Style);
                if (File.Exists(StyleFile))
                {
                    // The nested reader loads the style file, but because its file name contains
                    // "style" it merges no data into itself.
                    ConfigReader cfgStyle = new ConfigReader(StyleFile);
                    // The metadata lists decide which root attributes get copied, so they are
                    // rebuilt before the copy.
                    this.setupStructure();
                    // copy attributes
                    // rootdata
                    foreach (attributeInfo attInfoItem in attList)
                    {
                        string att = attInfoItem.Name;
                        string value = cfgStyle.GetAttribute(cfgStyle.Root, att);
                        // A non-empty style value overwrites this config's own root value and is
                        // stored under the last alternative name, so a style's AchtergrondPlaatje
                        // value is written as BackgroundImage. Later reads prefer that last
                        // spelling, so the style value wins even where the config used the older
                        // name. Empty style values leave the config unchanged.
                        if (value != "") this.Root.SetAttribute(AttributeName(att), value);
                    }
                    foreach (attributeInfo attInfoItem in attMixList)
                    {
                        string att = attInfoItem.Name;
                        string value = cfgStyle.GetAttribute(cfgStyle.Root, att);
                        // Mixed attributes are copied onto the root only; they reach tiles through
                        // the per-tile getters, which take the root value as their default.
                        if (value != "") this.Root.SetAttribute(AttributeName(att), value);
                    }

                    // copy items from Root-style
                    foreach (XmlNode nd in cfgStyle.Root.ChildNodes)
                    {
                        // Style tiles are not added. Each one is merged into the config tile whose
                        // number equals its name. Style buttons, by contrast, are appended as
                        // extra buttons.
                        if (nd.Name == ndItem || nd.Name == ndItem2) 
                            OverwriteItem(nd);
                        if (nd.Name == ndButton) AddButton(nd);
                    }
                }
            }
        }

        /// <summary>
        /// Only style tiles whose name parses as an integer are applied, and they go to the tile
        /// with that 1-based number: name="2" changes the second tile, while a name such as "intro"
        /// is ignored. Only attItemList attributes are applied, not the mixed ones. If no tile with
        /// that number exists, the writes land on the root through the fallback in SetAttribute.
        /// </summary>
        private void OverwriteItem(XmlNode node)
        {
            XmlElement iel = (XmlElement)node;
            if (iel != null)
            {
                string inam = GetAttribute(iel, "naam|name");
                int nr = 0;
                if (int.TryParse(inam, out nr))
                {
                    foreach (attributeInfo attInfoItem in attItemList)
                    {
                        OverwriteAttribute(iel, nr, attInfoItem.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the style value under whichever alternative spelling the target tile already
        /// uses, so the tile does not end up holding both. The loop keeps the last alternative that
        /// has a non-empty value on the tile and defaults to the first one. For "tekst|text" with
        /// the tile holding tekst, the style's text value is written to tekst. An empty style value
        /// changes nothing.
        /// </summary>
        private void OverwriteAttribute(XmlElement el, int index, string attName)
        {
            string value = GetAttribute(el, attName);
            string[] attNames = attName.Split(new char[] { '|', ',' });

            // determine the first of the possible names that is in the config file
            string Name = attNames[0];
            foreach (string attAlt in attNames)
                if (GetString(index, attAlt,"","") != "") Name = attAlt;

            if (value != "" && Name!="") this.SetString(index, Name, value);
        }

        /// <summary>
        /// Appends a new Button to this document's root and copies every attBtnList attribute from
        /// the source, as an empty string where the source has none. The button cache is not
        /// touched here; it is built on the first button lookup after construction.
        /// </summary>
        private void AddButton(XmlNode node)
        {
            XmlElement iel = (XmlElement)node;
            XmlNode item = this._doc.CreateNode("element", ndButton, "");
            this._doc.DocumentElement.AppendChild(item);
            XmlElement el = (XmlElement)item;
            // Copy attributes
            foreach (attributeInfo attInfoItem in attBtnList)
            {
                string att = attInfoItem.Name;
                string[] attAlt = att.Split(new char[] { '|', ',' });
                string value = GetAttribute(iel, att);
                string Name = attAlt[0];
                el.SetAttribute(Name, value);
            }
        }

        private List<attributeInfo> ndList;
        /// <summary>
        /// Root-only attribute metadata, kept in display order. Entries with the comment "header"
        /// mark section titles for the HTML reference.
        /// </summary>
        private List<attributeInfo> attList;
        /// <summary>
        /// Attributes allowed both on the root and on a tile. A tile value overrides the root value
        /// through the per-tile getters, whose default argument is the matching root property.
        /// </summary>
        private List<attributeInfo> attMixList;
        /// <summary>
        /// Tile-only attributes. AddItem and OverwriteItem use this list to decide what they copy.
        /// </summary>
        private List<attributeInfo> attItemList;
        /// <summary>
        /// Button attributes. AddButton copies exactly these from style and data buttons.
        /// </summary>
        private List<attributeInfo> attBtnList;
        /// <summary>
        /// Names already emitted in the current schema type or HTML section. It is checked to avoid
        /// emitting the same attribute twice and is replaced with a new list between sections.
        /// </summary>
        private List<String> attNameList;

        /// node = Configuratie
        public const string ndConfig = "Configuratie";
        private const string rem_ndConfig = "Root element";
        public const string rem_ndItem = "Tile item";
        public const string FontWeightNames = "Light|Regular|DemiBold|Bold|ExtraBold";

        /// <summary>
        /// Metadata record for one attribute. Name may hold alternatives as "old|new". A Comment of
        /// exactly "header" turns the entry into a section title. Type starts as string, bool, int
        /// or double and is changed to enum by CreateAttribute when ValueList is non-empty. Default
        /// holds the default already converted to text.
        /// </summary>
        private class attributeInfo
        {
            public string Name;
            public string Comment;
            public string Type;
            public string ValueList;
            public string Use;
            public string Default;
        }

        /// <summary>
        /// HTML text built up by addLine and the cell helpers, then written out in one go by
        /// DoCreateDocumentation.
        /// </summary>
        string htmlDoc;

        /// <summary>
        /// Because this is true, older alternative names are also declared in the schema, each
        /// annotated as deprecated.
        /// </summary>
        private const bool showDeprecated = true;

        /// <summary>
        /// Rebuilds all metadata lists from the att, ann, def and lst constants and starts a new
        /// name list. Calling it again discards the changes the schema builder makes to Comment and
        /// Type. The order of entries is the order of attributes in the schema and of rows in the
        /// HTML reference.
        /// </summary>
        private void setupStructure()
        {
            attNameList = new List<String>();
            #region node information
            this.ndList = new List<attributeInfo>() {
                CreateAttInfo(ndConfig, rem_ndConfig),
                CreateAttInfo(ndItem, rem_ndItem)
            };
            #endregion
            #region Attribute structure and descriptions
            // Entries whose comment is "header" are section titles, and their Name is the title
            // text; for example, defTextDir supplies the title "Text".
            this.attList = new List<attributeInfo>(){
                CreateAttInfo("Directories", "header",""),
                CreateAttInfo(attMiscDir, annMiscDir,defMiscDir),
                CreateAttInfo(attContentDir, annContentDir,defContentDir),
                CreateAttInfo(attMediaDir, annMediaDir,defMediaDir),
                CreateAttInfo(attStillsDir, annStillsDir,defStillsDir),
                CreateAttInfo(attDocDir, annDocDir,defDocDir),
                CreateAttInfo(attTextDir, annTextDir),
                
                CreateAttInfo("Generic","header",""),
                CreateAttInfo(attDescription, annDescription,defDescription),
                CreateAttInfo(attXSize, annXSize, defXSize),
                CreateAttInfo(attYSize, annYSize, defYSize),
                CreateAttInfo(attAutoSize, annAutoSize, defAutoSize),
                CreateAttInfo(attAutoGenerate, annAutoGenerate, defAutoGenerate),
                CreateAttInfo(attAutoFixedNum, annAutoFixedNum, defAutoFixedNum),
                CreateAttInfo(attAutoFixedPrefix, annAutoFixedPrefix, defAutoFixedPrefix),
                CreateAttInfo(attAutoFill, annAutoFill, defAutoFill),
                CreateAttInfo(attMouseVisible, annMouseVisible, defMouseVisible),
                CreateAttInfo(attMouseInvisible, annMouseInvisible, defMouseInvisible),
                CreateAttInfo(attSkipIntroAnimation, annSkipIntroAnimation, defSkipIntroAnimation),
                CreateAttInfo(attToets, annToets, defToets),
                CreateAttInfo(attDemo, annDemo, defDemo),
                CreateAttInfo(attCreateSchema, annCreateSchema, defCreateSchema),
                CreateAttInfo(attCreateDocumentation, annCreateDocumentation, defCreateDocumentation),
                CreateAttInfo(attStyle, annStyle, defStyle),
                CreateAttInfo("naam|name", annZentaTraName, defZentaTraName),
                CreateAttInfo(attIconImage, annIconImage),
                CreateAttInfo(attPreviewImage, annPreviewImage),
                CreateAttInfo(attKey, annKey),

                CreateAttInfo("Appearance", "header",""),
                CreateAttInfo(attBackgroundImage, annBackgroundImage, defBackgroundImage),
                CreateAttInfo(attBackgroundStretch, annBackgroundStretch, defBackgroundStretch),
                CreateAttInfo(attBackgroundColor, annBackgroundColor, defBackgroundColor),
                CreateAttInfo(attAmbient,annAmbient, defAmbient),
                CreateAttInfo(attBorderType, annBorderType, defBorderType,lstBorderType),
                CreateAttInfo(attBorderColor, annBorderColor, defBorderColor),
                CreateAttInfo(attBorderThickness, annBorderThickness, defBorderThickness),
                CreateAttInfo(attStartRandom, annStartRandom, defStartRandom),
                CreateAttInfo(attVertical, annVertical, defVertical),
                CreateAttInfo(attAllVertical, annAllVertical, defAllVertical),
                CreateAttInfo(attCloseButtons, annCloseButtons, defCloseButtons),
                CreateAttInfo(attCloseButtonSize, annCloseButtonSize, defCloseButtonSize),
                CreateAttInfo(attShowName, annShowName, defShowName),
                CreateAttInfo(attFullScreen, annFullScreen, defFullScreen),
                CreateAttInfo(attLargeTiles, annLargeTiles, defLargeTiles),
                
                CreateAttInfo("Spacing","header",""),
                CreateAttInfo(attMargin, annMargin, defMargin),
                CreateAttInfo(attMarginLeft, annMarginLeft),
                CreateAttInfo(attMarginRight, annMarginRight),
                CreateAttInfo(attMarginTop, annMarginTop),
                CreateAttInfo(attMarginBottom, annMarginBottom),
                CreateAttInfo(attHorSpacing, annHorSpacing, defHorSpacing),
                CreateAttInfo(attVertSpacing, annVertSpacing, defVertSpacing),
                
                CreateAttInfo("Behaviour","header",""),
                CreateAttInfo(attFullRotation, annFullRotation, defFullRotation),
                CreateAttInfo(attJumpAnimation, annJumpAnimation, defJumpAnimation),
                CreateAttInfo(attAnimationType, annAnimationType, defAnimationType,lstAnimationType),
                CreateAttInfo(attBlockScreen, annBlockScreen, defBlockScreen),
                CreateAttInfo(attBlockSreenOpacity,annBlockScreenOpacity, defBlockScreenOpacity),
                CreateAttInfo(attMaxOpenItems, annMaxOpenItems, defMaxOpenItems),
                CreateAttInfo(attInstallFonts, annInstallFonts, defInstallFonts),
                CreateAttInfo(attSpeechEnabled, annSpeechEnabled, defSpeechEnabled),
                CreateAttInfo(attAutoUpdate, annAutoUpdate, defAutoUpdate),
                CreateAttInfo(attAutoUpdateLocation, annAutoUpdateLocation, defAutoUpdateLocation),
                CreateAttInfo(attTranquilMode, annTranquilMode, defTranquilMode),
                CreateAttInfo(attQuizReset, annQuizReset, defQuizReset),
                CreateAttInfo(attDeactTime, annDeactTime, defDeactTime),
                CreateAttInfo(attEditEnabled, annEditEnabled, defEditEnabled),
                CreateAttInfo(attSingleTile, annSingleTile, defSingleTile),
                CreateAttInfo(attSingleTileClose, annSingleTileClose, defSingleTileClose, lstSingleTileClose),
                CreateAttInfo(attAutoOpenTime, annAutoOpenTime, defAutoOpenTime),
                CreateAttInfo(attOpacityOnClose, annOpacityOnClose, defOpacityOnClose),
                CreateAttInfo(attResetOpacityOnClose, annResetOpacityOnClose, defResetOpacityOnClose),
                CreateAttInfo(attSingleTouch, annSingleTouch, defSingleTouch),
                CreateAttInfo(attStayOnTop, annStayOnTop, defStayOnTop),
                CreateAttInfo(attSingleInstance, annSingleInstance, defSingleInstance),
                CreateAttInfo(attPinCode, annPinCode, defPinCode),
                CreateAttInfo(attAppBasePath, annAppBasePath, defAppBasePath),
                CreateAttInfo(attAppButtonAlignment, annAppButtonAlignment, defAppButtonAlignment, lstAppButtonAligment),
                CreateAttInfo(attCredits, annCredits, defCredits),
                CreateAttInfo(attCreditsPlacing, annCreditsPlacing, defCreditsPlacing, lstCreditsPlacing),
                CreateAttInfo(attCreditsFont, annCreditsFont, defCreditsFont),
                CreateAttInfo(attCreditsSize, annCreditsSize, defCreditsSize),
                CreateAttInfo(attCreditsColor, annCreditsColor, defCreditsColor),
                
                CreateAttInfo("Media","header",""),
                CreateAttInfo(attVolume, annVolume, defVolume),
                CreateAttInfo(attVolumeVisible, annVolumeVisibile, defVolumeVisible),
                CreateAttInfo(attVideoSliderVisible, annVideoSliderVisible, defVideoSliderVisible),
                CreateAttInfo(attJukeboxEnabled, annJukeboxEnabled, defJukeboxEnabled),
                CreateAttInfo(attSpeedRatio, annSpeedRatio, defSpeedRatio),
                CreateAttInfo(attSpeedButtonVisible, annSpeedButtonVisible, defSpeedButtonVisible),
                
                CreateAttInfo("Scroll list","header",""),
                CreateAttInfo(attOpenFromScroll, annOpenFromScroll, defOpenFromScroll),
                CreateAttInfo(attWrapScroll, annWrapScroll, defWrapScroll),
                CreateAttInfo(attScrollSize, annScrollSize, defScrollSize),
                CreateAttInfo(attScrollPosition, annScrollPosition, defScrollPosition, lstScrollPosition),
                CreateAttInfo(attAutoScroll, annAutoScroll, defAutoScroll),
                CreateAttInfo(attScrollSpeed, annScrollSpeed, defScrollSpeed),

                CreateAttInfo(defTextDir, "header",""),
                CreateAttInfo(attTextType, annTextType, defTextType),
                CreateAttInfo(attFontName, annFontName, defFontName),
                CreateAttInfo(attFontWeight, annFontWeight, defFontWeight, lstFontWeight),
                CreateAttInfo(attTextFront, annTextFront, defTextFront),
                CreateAttInfo(attTextBack, annTextBack, defTextBack),
                CreateAttInfo(attDropText, annDropText, defDropText),
                CreateAttInfo(attScrollableText, annScrollableText, defScrollableText),
                CreateAttInfo(attTextAlignment, annTextAlignment, defTextAlignment, lstTextAlignment),
                CreateAttInfo(attTextBorderColor, annTextBorderColor, defTextBorderColor),
                CreateAttInfo(attTextBorderWidth, annTextborderWidth, defTextBorderWidth),
                CreateAttInfo(attRelTextMargin, annRelTextMargin, defRelTextMargin),
                CreateAttInfo(attTextOpacity, annTextOpacity, defTextOpacity),

                CreateAttInfo("Numbers", "header",""),
                CreateAttInfo(attNumbered, annNumbered, defNumbered),
                CreateAttInfo(attNumberSize, annNumberSize, defNumberSize),
                CreateAttInfo(attNumberColor, annNumberColor, defNumberColor),
                CreateAttInfo(attNumberShadow, annNumberShadow, defNumberShadow),
                
                CreateAttInfo("Titles", "header",""),
                CreateAttInfo(attTitleFont, annTitleFont, defTitleFont),
                CreateAttInfo(attTitleFontSize, annTitleFontSize, defTitleFontSize),
                CreateAttInfo(attTitleFontWeight, annTitleFontWeight, defTitleFontWeight, lstTitleFontWeight),
                CreateAttInfo(attTitleColor, annTitleColor, defTitleColor),
                CreateAttInfo(attTitleBackground, annTitleBackground, defTitleBackground),
                CreateAttInfo(attTitlePadding, annTitlePadding, defTitlePadding),
                CreateAttInfo(attTitleShadow, annTitleShadow, defTitleShadow),
                CreateAttInfo(attTitleAlignment, annTitleAlignment, defTitleAlignment, lstTitleAlignment),
                CreateAttInfo(attTitleWidth, annTitleWidth, defTitleWidth),
                CreateAttInfo(attTitleOpacity, annTitleOpacity, defTitleOpacity),
                CreateAttInfo(attTitleMargin, annTitleMargin, defTitleMargin),
                CreateAttInfo(attTitleVisibility, annTitleVisibility, defTitleVisibility, lstTitleVisibility),
                CreateAttInfo(attTitleContentAlignment, annTitleContentAlignment,defTitleContentAlignment,"Left|Right|Center"),
                CreateAttInfo(attTitlePlaceHolder, annTitlePlaceHolder, defTitlePlaceHolder),
                CreateAttInfo(attTitlePlaceHolderFontSize, annTitlePlaceHolderFontSize, defTitlePlaceHolderFontSize),
                CreateAttInfo(attShowInputTitle, annShowInputTitle, defShowInputTitle),
                CreateAttInfo(attTitleScaling, annTitleScaling, defTitleScaling),

                CreateAttInfo("Flip","header",""),
                CreateAttInfo(attFlip, annFlip, defFlip),
                CreateAttInfo(attFrontViewOnly, annFrontViewOnly, defFrontViewOnly),
                CreateAttInfo(attBackViewOnly, annBackViewOnly, defBackViewOnly),
                CreateAttInfo(attFlipViewMode, annFlipViewMode, defFlipViewMode, lstFlipViewMode),

                CreateAttInfo("Web","header",""),
                CreateAttInfo(attStayOnPage, annStayOnPage, defStayOnPage),
                CreateAttInfo(attStayOnDomain, annStayOnDomain, defStayOnDomain),

                CreateAttInfo("Doc","header",""),
                CreateAttInfo(attFixedDocMargin, annFixedDocMargin, defFixedDocMargin),
                CreateAttInfo(attFixedDocMultiplier, annFixedDocMultiplier, defFixedDocMultiplier),

                CreateAttInfo("Logo","header",""),
                CreateAttInfo(attLogoOpacity, annLogoOpacity, defLogoOpacity),
                CreateAttInfo(attLogoMargin, annLogoMargin, defLogoMargin),
                CreateAttInfo(attLogoStyle, annLogoStyle, defLogoStyle),
                CreateAttInfo(attLogoOnTop, annLogoOnTop, defLogoOnTop),
                
                CreateAttInfo("Global tile settings","header",""),
                CreateAttInfo(attOpenTime, annOpenTime, defOpenTime),
                CreateAttInfo(attThumbs, annThumbs, defThumbs),
                CreateAttInfo(attFullSize, annFullSize, defFullSize),
                CreateAttInfo(attOpenToCenter, annOpenToCenter, defOpenToCenter),
                CreateAttInfo(attRelOpenSize, annRelOpenSize, defRelOpenSize),
                CreateAttInfo(attButtonStyle, annButtonStyle, defButtonStyle, lstButtonStyle),
                CreateAttInfo(attTileButtonSize, annTileButtonSize, defTileButtonSize),
                CreateAttInfo(attButtonOpacity, annButtonOpacity, defButtonOpacity),
                CreateAttInfo(attButtonMargin, annButtonMargin, defButtonMargin),
                
                CreateAttInfo("Language buttons","header",""),
                CreateAttInfo(attGlowButton, annGlowButton, defGlowButton),
                CreateAttInfo(attGlowSize, annGlowSize, defGlowSize),
                CreateAttInfo(attRingMargin, annRingMargin, defRingMargin),
                CreateAttInfo(attRingThickness, annRingThickness, defRingThickness),
                CreateAttInfo(attAvailableLanguages, annAvailableLanguages, defAvailableLanguages),
                CreateAttInfo(attLanguageButtons, annLanguageButtons, defLanguageButtons),
                CreateAttInfo(attLanguageButtonLayout, annLanguageButtonLayout, defLanguageButtonLayout, lstLanguageButtonLayout)
            };

            #endregion
            #region Mixed attributes
            // Mixed entries feed both the root type and the tile type in the schema. LoadStyle
            // copies them to the root and AddItem copies them to tiles.
            this.attMixList = new List<attributeInfo>(){
                CreateAttInfo(attTotalImage, annTotalImage, defTotalImage),
                CreateAttInfo(attTitle, annTitle, defTitle),
                CreateAttInfo(attShowInfo, annShowInfo, defShowInfo),
                CreateAttInfo(attTransparent, annTransparent, defTransparent),
                CreateAttInfo(attTileBackgroundColor, annTileBackgroundColor, "#000000"),
                CreateAttInfo(attTileShadowSize, annTileShadowSize, defTileShadowSize),
                CreateAttInfo(attInputTemplate, annInputTemplate, defInputTemplate),
                CreateAttInfo(attInputFontSize, annInputFontSize, defInputFontSize),
                CreateAttInfo(attInputCaptionFontSize, annInputCaptionFontSize, defInputCaptionFontSize),
                CreateAttInfo(attFontSize, annFontSize, defFontSize),
                CreateAttInfo(attMaxSize, annMaxSize),
                CreateAttInfo(attOpenOptions, annOpenOptions, defOpenOptions, lstOpenOptions),
                CreateAttInfo(attRotateItem, annRotateItem, defRotateItem),
                CreateAttInfo(attFixedRotation, annFixedRotation, defFixedRotation),
                CreateAttInfo(attFixedOpenRotation, annFixedOpenRotation, defFixedOpenRotation),
                CreateAttInfo(attAlignOpenRotation, annAlignOpenRotation, defAlignOpenRotation),
                CreateAttInfo(attLanguage, annLanguage, defLanguage)
            };
            #endregion
            #region Attributes: Items
            // Tile entries. "naam|name" lists the older name first, so the schema builder marks
            // naam as deprecated, while AddItem stores values under naam.
            this.attItemList = new List<attributeInfo>(){
                 CreateAttInfo("naam|name", annName, defName),
                CreateAttInfo(attType, annType, defType, lstType),
                CreateAttInfo(attContent, annContent, defContent),
                CreateAttInfo(attText, annText, defText),
                CreateAttInfo(attStill, annStill, defStill),
                CreateAttInfo(attUrl, annUrl, defUrl),
                CreateAttInfo(attOrgContent, annOrgContent, defOrgContent),
                CreateAttInfo(attIsIcon, annIsIcon, defIsIcon),
                CreateAttInfo(attHorAlign, annHorAlign, defHorAlign,lstHorAlign),
                CreateAttInfo(attVerAlign, annVerAlign, defVerAlign, lstVerAlign),
                CreateAttInfo(attIsVisible, annIsVisible, defIsVisible),
                CreateAttInfo(attFixedPosition, annFixedPosition, defFixedPosition),
                CreateAttInfo(attCanOpen, annCanOpen, defCanOpen),
                CreateAttInfo(attCanRotate, annCanRotate, defCanRotate),
                CreateAttInfo(attNoFlip, annNoFlip, defNoFlip),
                CreateAttInfo(attMailConfig, annMailConfig, defMailConfig),
                CreateAttInfo(attMailContent, annMailContent, defMailContent),
                CreateAttInfo(attDocType, annDocType, defDocType, lstDocType),
                CreateAttInfo(attScrollType, annScrollType, defScrollType, lstScrollType),
                CreateAttInfo(attFormPath, annFormPath, defFormPath),
                CreateAttInfo(attDataPath, annDataPath, defDataPath),
                CreateAttInfo(attButCol, annButCol, defButCol),
                CreateAttInfo("App", annApp, defApp),
                CreateAttInfo(attTagNr, annTagNr, defTagNr),
                CreateAttInfo(attTagListPath, annTagListPath, defTagListPath)
            };
            #endregion
            #region Attributes: Buttons
            // Button entries carry no alternatives, so AddButton copies each one under its own
            // name.
            this.attBtnList = new List<attributeInfo>(){
                CreateAttInfo(attWidth, annWidth, defWidth),
                CreateAttInfo(attHeight, annHeight, defHeight),
                CreateAttInfo(attSize, annSize, defSize),
                CreateAttInfo(attX, annX, defX),
                CreateAttInfo(attY, annY, defY),
                CreateAttInfo(attOrientation, annOrientation, defOrientation),
                CreateAttInfo(attImage, annImage, defImage),
                CreateAttInfo(attAction, annAction, defAction, lstAction),
                CreateAttInfo(attOnItem, annOnItem, defOnItem),
                CreateAttInfo(attAlignment, annAlignment, defAlignment)
            };
            #endregion
        }

        /// <summary>
        /// Makes attribute information based on the attribute name and description of type string.
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment)
        {
            // Used for entries that have no meaningful default: the type is string and the default
            // is empty.
            return CreateAttInfo(_name, _comment, "string", "", "optional","");
        }

        /// <summary>
        /// Makes attribute information based on the attribute name and description of type string.
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment, string _default)
        {
            // The C# type of the default argument picks the overload, so a string default such as
            // defStyle arrives here and keeps the type string.
            return CreateAttInfo(_name, _comment, "string", "", "optional",_default);
        }

        /// <summary>
        /// Makes attribute information based on the attribute name and description of type string.
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment, string _default, string _valuelist)
        {
            // The extra list makes the schema build an enumeration; lstBorderType, for example,
            // gives the four values color, foto, canon and none.
            return CreateAttInfo(_name, _comment, "string", _valuelist, "optional",_default);
        }

        /// <summary>
        /// Makes attribute information based on the attribute name and description of type bool.
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment, bool _default)
        {
            // Convert.ToString(false) gives "False", which the general overload lowercases to
            // "false" so that it is valid for xs:boolean.
            return CreateAttInfo(_name, _comment, "bool", "", "optional", System.Convert.ToString(_default));
        }

        /// <summary>
        /// Makes attribute information based on the attribute name and description of type int.
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment, int _default)
        {
            // An int default such as defBorderThickness = 4 yields Type "int" and Default "4".
            return CreateAttInfo(_name, _comment, "int", "", "optional", _default.ToString());
        }

        /// <summary>
        /// Makes attribute information based on the attribute name and description of type double.
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment, double _default)
        {
            // double.ToString uses the current culture, so 0.5 may become "0,5". CreateAttribute
            // turns the comma back into a dot for the schema default.
            return CreateAttInfo(_name, _comment, "double", "", "optional", _default.ToString());
        }

        /// <summary>
        /// Makes attribute information of type dsecribed as parameter value
        /// </summary>
        /// <param name="_name">The name of the attribute.</param>
        /// <param name="_comment">The comment.</param>
        /// <param name="_type">The type of the attribute: "string", "bool", "int", "double".</param>
        /// <param name="_valuelist">The list of possible values</param>
        /// <param name="_use">Usage status</param>
        /// <param name="_default">The default value.</param>
        /// <returns>Attribute information record.</returns>
        private attributeInfo CreateAttInfo(string _name, string _comment, string _type, string _valuelist, string _use, string _default)
        {
            // Type correction
            if (_type == string.Empty) _type = "string";
            // Only bool defaults are lowercased, since they arrive as True or False from
            // Convert.ToString.
            if (_type == "bool") _default = _default.ToLower();
            // Use correction
            if (_use == string.Empty) _use = "optional";
            // Comment correction
            if (_comment.StartsWith("+")) {
                // A leading '+' in a description marks settings that the viewer's edit function
                // can change. The plus sign is dropped and a sentence saying so is appended;
                // annMargin, for example, loses its '+' and gains that note.
                _comment = _comment.Substring(1) + " Note: Can be changed in the edit function in the ZentaTra viewer.";
            }

            attributeInfo _att = new attributeInfo()
            {
                Name = _name,
                Comment = _comment,
                Type = _type,
                ValueList = _valuelist,
                Use = _use,
                Default = _default
            };
            return _att;
        }

        #region Create documentation
        /// <summary>
        /// Writes ZentaTra_Doc.html next to the config. There is one table row per header and per
        /// attribute, in four sections: root, mixed, tile and button. Finally it clears
        /// CreateDocumentation and saves the config.
        /// </summary>
        public void DoCreateDocumentation(string ConfigFilePath)
        {
            // The lists may be unset here, because in documentation mode the constructor skips
            // style and data loading, which would otherwise build them. Lists built earlier, for
            // example by schema creation in the same start, are reused as they are.
            if (this.attList == null) this.setupStructure();
            #region Create documentation file
            htmlDoc = "";
            addLine("<html>");
            addLine("<body>");
            addLine("<font face='Calibri'>");
            addLine("<center><h1>ZentaTra Configuration OverView</h1>");
            string DocTitle = MainControl.ver.Replace("©", @"&copy;");
            addLine(DocTitle);
            // Each attribute row has five columns: name, type, default, allowed values and
            // description. Header and spacer rows span all five.
            addLine("<table border='0' width='80%' cellpadding='8' cellspacing='0'>");
            // Opens the first row. Every later row is opened when the previous one is closed, by
            // addCellRow or addWideCell.
            openCell();
            addLine("<h2>Configuration</h2>");
            addLine("<h3><i>(Global attributes)</i></h3>");
            foreach (attributeInfo attInfoItem in this.attList)
            {
                if (attInfoItem.Comment == "header")
                {
                    // The parity is tested before addWideCell closes the previous row and
                    // increments cCount. An even count here therefore means the header opens at an
                    // odd count, which matches the grey shading openCell gives odd rows.
                    if (cCount % 2 == 0) addWideCell("#eee"); else addWideCell("");
                    addLine("<center><font size=+1.8 ><i><b> - - - " + attInfoItem.Name + " - - - </b></i></font></center>");
                }
                else
                    addAttributeToDoc(attInfoItem);
            }
            // Closes the last attribute row of the section and opens an empty full-width row as a
            // spacer before the next heading.
            addWideCell();
            // Makes the count even before the next section, so each section begins with the same
            // shading pattern however many rows the previous one had. rCount drops by the same one
            // so the final tally is unchanged.
            if (cCount % 2 != 0) { cCount++; rCount--; }

            addLine(@"</br></br>");
            addLine("<h2>Configuration & TileItem</h2>");
            addLine("<h3><i>(Attributes that can be defined in the root or in TileItems)</i></h3>");
            // Each section gets its own name list, so a name already shown as global is listed
            // again here.
            this.attNameList = new List<String>();
            foreach (attributeInfo attInfoItem in this.attMixList)
            {
                // DoCreateSchema appends this sentence to the same shared mixed entries. When both
                // outputs are generated in one start, it is removed here because this section's
                // heading already says so.
                attInfoItem.Comment = attInfoItem.Comment.Replace(" Can be defined globally or for each TileItem separately.", "");
                addAttributeToDoc(attInfoItem);
            }
            addWideCell();
            if (cCount % 2 != 0) { cCount++; rCount--; }

            addLine(@"</br></br>");
            addLine("<h2>TileItem</h2>");
            addLine("<h3><i>(Attributes that can be defined in TileItems)</i></h3>");
            this.attNameList = new List<String>();
            foreach (attributeInfo attInfoItem in this.attItemList)
            {
                addAttributeToDoc(attInfoItem);
            }
            addWideCell();
            if (cCount % 2 != 0) { cCount++; rCount--; }

            addLine(@"</br></br>");
            addLine("<h2>Button</h2>");
            addLine("<h3><i>(Attributes that can be defined for additional/alternative buttons)</i></h3>");
            this.attNameList = new List<String>();
            foreach (attributeInfo attInfoItem in this.attBtnList)
            {
                addAttributeToDoc(attInfoItem);
            }

            // Closes the last button row. No spacer follows the final section.
            closeCellRow();
            addLine("</table>");
            addLine("</br>");
            // Prints a row tally: cCount counts every closed row, including headers and spacers,
            // and rCount undoes the parity adjustments; four is then subtracted from the sum.
            addLine("(" + (cCount + rCount - 4).ToString() + ")");
            addLine("</body>");
            addLine("</html>");

            StreamWriter FileWriter;
            string DestPath = Path.GetDirectoryName(ConfigFilePath);
            DestPath = Path.Combine(DestPath, @"ZentaTra_Doc.html");
            // The page is written next to the config file, and StreamWriter overwrites any
            // existing file of that name.
            FileWriter = new StreamWriter(DestPath);
            FileWriter.WriteLine(htmlDoc);
            FileWriter.Close();
            #endregion

            // Clearing the flag in the document and saving stops the next start from generating
            // the page again. With AutoGenerate set, SaveXML first removes every tile element, so
            // those tiles are not written.
            this.CreateDocumentation = false;
            SaveXML(ConfigFilePath, false);
        }

        /// <summary>
        /// Adds a text line with a line break to the html doc.
        /// </summary>
        /// <param name="s">The line to be added.</param>
        private void addLine(string s)
        {
            // Lines ending in '>' are treated as markup and get only a newline. Text lines also
            // get a line-break tag, so "string" becomes a visible line of its own, while a heading
            // line is left as it is.
            if (s.EndsWith(">"))
                htmlDoc = htmlDoc + s + "\n";
            else
                htmlDoc = htmlDoc + s + "<br>\n";
        }

        /// <summary>
        /// Adds a text line with or without a line break to the html doc.
        /// </summary>
        /// <param name="s">The line to be added.</param>
        /// <param name="addLineBreak"><c>True</c> if the line should have a line break; otherwise <c>False</c>.</param>
        private void addLine(string s, bool addLineBreak)
        {
            // Follows the same rule, but passing false for addLineBreak suppresses the line-break
            // tag on plain text as well.
            if (s.EndsWith(">") || !addLineBreak)
                htmlDoc = htmlDoc + s + "\n";
            else
                htmlDoc = htmlDoc + s + "<br>\n";
        }

        /// <summary>
        /// Opens a table cell (with grey background).
        /// </summary>
        private void openCell()
        {
            openCell(true);
        }

        /// <summary>
        /// Opens a table cell (with grey background if requested).
        /// </summary>
        /// <param name="addBackground"><c>True</c> to add a grey background; otherwise <c>False</c>.</param>
        private void openCell(bool addBackground)
        {
            // Rows are shaded grey when the closed-row count is odd, so consecutive rows
            // alternate. Passing false for addBackground forces white.
            if (cCount % 2 == 0 || !addBackground)
                htmlDoc += "<tr><td valign='top'>\n";
            else
                htmlDoc += "<tr><td bgcolor='#eee' valign='top'>\n";
        }

        /// <summary>
        /// Closes, a table cell and a table row.
        /// </summary>
        private void closeCellRow()
        {
            // Every closed row increments cCount, and that is the only thing that flips the
            // shading.
            htmlDoc += "</td></tr>\n";
            cCount++;
        }

        /// <summary>
        /// Closes a table cell and table row, and opens a new cell.
        /// </summary>
        private void addCellRow()
        {
            // Gives each attribute its own row, with the name cell opened and ready to be filled.
            closeCellRow();
            openCell(true);
        }

        /// <summary>
        /// Closes the current row, counting it, and opens a cell spanning all five columns for a
        /// header or spacer. That cell stays open until the next row is started.
        /// </summary>
        private void addWideCell(string col = "")
        {
            closeCellRow();
            if (col == "")
                htmlDoc += "<tr><td valign='top' colspan='5'>\n";
            else
                htmlDoc = htmlDoc + "<tr><td valign='top' colspan='5' bgcolor='"+col+"' >\n";
        }

        /// <summary>
        /// Inserts a table cell (with grey background).
        /// </summary>
        private void InsertCell()
        {
            // Extra cells repeat their row's shading, tested on the same cCount that openCell
            // used, because cCount changes only when a row closes.
            if (cCount % 2 == 0)
                htmlDoc += "</td><td valign='top'>\n";
            else
                htmlDoc += "</td><td bgcolor='#eee' valign='top'>\n";
        }

        /// <summary>
        /// Inserts a table cell with a specific width (and grey background).
        /// </summary>
        /// <param name="ww">Width of the cell.</param>
        private void InsertCell(string ww)
        {
            // Same shading rule as the cell without a width. The width is only used for the
            // default-value column.
            if (cCount % 2 == 0)
                htmlDoc = htmlDoc + "</td><td width='" + ww + "' valign='top'>\n";
            else
                htmlDoc = htmlDoc + "</td><td bgcolor='#eee' width='" + ww + "' valign='top'>\n";
        }

        /// <summary>
        /// Inserts the specific table cells for the attribute with Name, Type, Default, Values, Description.
        /// </summary>
        /// <param name="attInfoItem">The attribute information.</param>
        private void addAttributeToDoc(attributeInfo attInfoItem)
        {
            // Names with alternatives show every spelling in one cell, newest first. For
            // "naam|name", name is printed bold with naam in grey beneath it. Each spelling is
            // recorded in the name list.
            if (attInfoItem.Name.Contains("|"))
            {
                string[] AttList = attInfoItem.Name.Split(new char[] { '|' });
                addCellRow();
                bool b = false;
                for (int i = AttList.Length - 1; i >= 0; i--)
                {
                    if (!attNameList.Contains(attInfoItem.Name))
                    {
                        if (i == 0) addLine("<font color='#888'>" + AttList[i] + "</font></br>");
                        else addLine("<b>" + AttList[i] + "</b></br>");
                        attNameList.Add(AttList[i]);
                        b = true;
                    }
                }
                // The type, default, values and description cells follow only when at least one
                // spelling was printed.
                if (b) addAttribute(attInfoItem);
            }
            else
            {
                // A plain name already shown in the current section is skipped entirely, including
                // its row.
                if (!attNameList.Contains(attInfoItem.Name))
                {
                    addCellRow();
                    addLine("<b>" + attInfoItem.Name + "</b>");
                    attNameList.Add(attInfoItem.Name);
                    addAttribute(attInfoItem);
                }
            }
        }

        /// <summary>
        /// Inserts the specific table cells for the attribute Type, Default, Values, Description.
        /// </summary>
        /// <param name="attInfoItem">The attribute INFO item.</param>
        private void addAttribute(attributeInfo attInfoItem)
        {
            // The cells follow the column order: type, default at ten percent width, allowed
            // values, description.
            InsertCell();
            addLine(attInfoItem.Type);
            InsertCell("10%");
            addLine(attInfoItem.Default);

            InsertCell();
            // Each allowed value gets its own line. An empty entry shows as "- [empty]", as
            // happens with the leading empty value in lstButtonStyle.
            if (attInfoItem.ValueList != "")
            {
                string[] List = attInfoItem.ValueList.Split(new char[] { '|' });
                foreach (string s in List)
                {
                    if (s == "") addLine("- [empty]"); else addLine("- " + s);
                }
            }

            InsertCell();
            string comment = attInfoItem.Comment;
            // The description is split into display lines at '$' markers placed after each
            // colon-plus-space, after each period and before each bullet. 'Note:' is masked as
            // 'Note*' while the colons are marked, so a note stays on one line. Example: 'Options
            // are: • A • B' becomes the lines 'Options are:', '&bull; A' and '&bull; B'.
            comment = comment.Replace("Note:", "Note*");
            comment = comment.Replace(": •", "%%%");
            comment = comment.Replace(": ", ": $");
            comment = comment.Replace("Note*", "Note:");
            comment = comment.Replace(".", ".$");
            comment = comment.Replace("•","$•");
            comment = comment.Replace("%%%", ":$•");
            // Removes the space in front of a marker: "x •", which had become "x $•", is now
            // "x$•".
            comment = comment.Replace(" $", "$");
            // Collapses doubled markers so no empty line appears. For example ". •" has become ".$
            // $•", then ".$$•", and ends as ".$•".
            comment = comment.Replace("$$", "$");
            comment = comment.Replace("•", "&bull;");
            // Splitting on the markers yields one display line per sentence, per clause after a
            // colon, and per bullet.
            string[] com = comment.Split(new char[] { '$' });     
            foreach (string s in com)
            {
                if (s.StartsWith("Note:")) addLine("<i>" + s + "</i>");
                // A line that contains Note: gets an italic tag inserted just before the note, and
                // the tag is closed at the end of that line.
                if (s.Contains("Note:")) addLine(s.Replace("Note:", "<i>Note:") + "</i>"); else addLine(s);
            }
        }
        #endregion

        #region Schema creation

        /// <summary>
        /// Builds an XSD from the metadata lists and writes it next to the config with the .xsd
        /// extension. It then rewrites the config so its root declares the namespace and schema
        /// location. CreateSchema is cleared first, so that rewrite stores it as false.
        /// </summary>
        public void DoCreateSchema(String ConfigFilePath)
        {
            #region Create schema
            this.CreateSchema = false;
            // The lists are always rebuilt here, so Comment and Type changes from an earlier run
            // are discarded before this run adds its own.
            this.setupStructure();

            //Create XML Schema object.
            XmlSchema schema = new XmlSchema();
            // This is the namespace the constructor strips from the config text. A file validated
            // against this schema has to declare it, and InsertNameSpaces adds that declaration to
            // the config.
            schema.TargetNamespace = "http://www.obraro.com/ZentaTra";
            // With the qualified form, local elements such as the tile and Button elements must
            // also be in the target namespace.
            schema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement root = new XmlSchemaElement();
            schema.Items.Add(root);
            //element root = "Configuratie"
            root.Name = ndConfig;

            //Configuratie type
            XmlSchemaComplexType rootType = new XmlSchemaComplexType();
            root.SchemaType = rootType;

            //Configuratie/Elements type
            XmlSchemaSequence rootSeq = new XmlSchemaSequence();
            // A sequence fixes the order: all tile elements, at least one, must come before all
            // Button elements, of which there may be any number.
            rootType.Particle = rootSeq;

            // Element 1
            XmlSchemaElement eScView = new XmlSchemaElement();
            rootSeq.Items.Add(eScView);
            //element ScVIew
            eScView.Name = ndItem;
            // "unbounded" allows any number of tiles, and MinOccurs 1 requires at least one.
            eScView.MaxOccursString = "unbounded";
            eScView.MinOccurs = 1;

            //Element 1 type
            XmlSchemaComplexType ScViewType = new XmlSchemaComplexType();
            eScView.SchemaType = ScViewType;

            // Element 2
            XmlSchemaElement elButton = new XmlSchemaElement();
            rootSeq.Items.Add(elButton);
            //element Button
            elButton.Name = ndButton;
            elButton.MaxOccursString = "unbounded";
            elButton.MinOccurs = 0;

            //Element 2 type
            XmlSchemaComplexType ButtonType = new XmlSchemaComplexType();
            elButton.SchemaType = ButtonType;

            //Configuration > Attributes
            foreach (attributeInfo attInfoItem in this.attList)
            {
                // Root attributes come from the root list. The name list, shared with the mixed
                // loop below, keeps a name from being declared twice on the root type.
                addAttributeToRoot(attInfoItem, rootType);
            }

            foreach (attributeInfo attInfoItem in this.attMixList)
            {
                // The sentence is appended to the shared entry objects, so it also appears in the
                // tile type's annotations below. The HTML builder strips it again.
                attInfoItem.Comment = attInfoItem.Comment + " Can be defined globally or for each TileItem separately.";
                addAttributeToRoot(attInfoItem, rootType);
            }

            
            // A new name list lets the mixed attributes be declared on the tile type even though
            // the root type already has them. The tile and button types then share this list.
            this.attNameList = new List<String>();
            //Configuration > Scroll view item > Attributes
            foreach (attributeInfo attInfoItem in this.attMixList)
            {
                addAttributeToRoot(attInfoItem, ScViewType);
            }

            foreach (attributeInfo attInfoItem in this.attItemList)
            {
                addAttributeToRoot(attInfoItem, ScViewType);
            }
            
            //Configuration > Button > Attributes
            foreach (attributeInfo attInfoItem in this.attBtnList)
            {
                addAttributeToRoot(attInfoItem, ButtonType);
            }

            //Compile the schema.
            XmlSchemaSet schemas = new XmlSchemaSet();
            // The handler only prints compile problems to the console; they do not stop the schema
            // from being written.
            schemas.ValidationEventHandler += new ValidationEventHandler(ValidationCallbackOne);
            schemas.Add(schema);
            schemas.Compile();

            XmlSchema compiledSchema = null;

            foreach (XmlSchema schema2 in schemas.Schemas())
            {
                compiledSchema = schema2;
            }

            //Create an XmlNamespaceManager for resolving namespaces.
            XmlNamespaceManager nsmgr =
                new XmlNamespaceManager(new NameTable());
            // Binding the xs prefix makes the written schema use xs: for the XML Schema elements.
            nsmgr.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");

            //Create the XmlWriter object and write it.
            schema.Write(CreateXmlWriter(ConfigFilePath), nsmgr);

            // Runs after the schema is written and rewrites the config file itself.
            InsertNameSpaces();
            #endregion
        }

        /// <summary>
        /// Adds one metadata entry to a schema type, once for each name not yet in the name list.
        /// With alternatives, the first name added in this call is marked deprecated and points to
        /// the second spelling, so "naam|name" yields naam as deprecated, pointing to name, and
        /// name as normal. i counts only names actually added, so if the first spelling was already
        /// recorded, the next new one is the one that gets marked.
        /// </summary>
        private void addAttributeToRoot(attributeInfo attInfoItem, XmlSchemaComplexType rootType)
        {
            XmlSchemaAttribute attribute = null;
            if (attInfoItem.Name.Contains("|"))
            {
                string[] AttList = attInfoItem.Name.Split(new char[] { '|' });
                int i = 0;
                foreach (string s in AttList)
                {
                    if (!attNameList.Contains(s))
                    {
                        bool isDepr = (AttList.Length > 1 && i == 0);
                        string altName = "";
                        if (AttList.Length > 1) altName = AttList[1];
                        if (!isDepr || showDeprecated)
                        {
                            attribute = CreateAttribute(attInfoItem, s, isDepr, altName);
                            rootType.Attributes.Add(attribute);
                            attNameList.Add(s);
                        }
                        i++;
                    }
                }
            }
            else
            {
                // A single name is declared once per shared name list and then recorded so that
                // later lists skip it.
                if (!attNameList.Contains(attInfoItem.Name))
                {
                    attribute = CreateAttribute(attInfoItem);

                    rootType.Attributes.Add(attribute);
                    attNameList.Add(attInfoItem.Name);
                }
            }
        }

        /// <summary>
        /// Creates an attribute schintem based on attribute information and the non-deprecated name.
        /// </summary>
        /// <param name="attInfoItem">The attribute information.</param>
        /// <returns>An schema attribute item.</returns>
        private static XmlSchemaAttribute CreateAttribute(attributeInfo attInfoItem)
        {
            // A name without alternatives is never marked as deprecated.
            return CreateAttribute(attInfoItem, attInfoItem.Name, false, "");
        }

        /// <summary>
        /// Creates an attribute schintem based on attribute information and an alternative deprecated name.
        /// </summary>
        /// <param name="attInfoItem">The attribute information.</param>
        /// <param name="Name">The deprecated name.</param>
        /// <param name="altName">The non-deprecated name.</param>
        /// <param name="isDeprecated">If set to <c>true</c> the deprecated name is used.</param>
        /// <returns>An schema attribute item.</returns>
        private static XmlSchemaAttribute CreateAttribute(attributeInfo attInfoItem, string Name, bool isDeprecated, string altName)
        {
            // A value list makes the attribute an inline restriction of xs:string, with one
            // enumeration facet per '|'-separated value. "Hor|Ver", for example, allows exactly
            // Hor and Ver, and the match is case-sensitive.
            XmlSchemaAttribute attribute = new XmlSchemaAttribute();
            attribute.Name = Name;
            if (attInfoItem.ValueList != "")
            {
                // Type is set to enum on the shared entry, so none of the named types below
                // applies and the attribute keeps only its inline type. If the HTML reference is
                // built afterwards, it shows enum in the type column.
                attInfoItem.Type = "enum";
                XmlSchemaSimpleType typ = new XmlSchemaSimpleType();
                XmlSchemaSimpleTypeRestriction res = new XmlSchemaSimpleTypeRestriction();
                res.BaseTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                string[] vals = attInfoItem.ValueList.Split(new char[] { '|' });
                foreach (string s in vals)
                {
                    XmlSchemaEnumerationFacet ef = new XmlSchemaEnumerationFacet();
                    ef.Value = s;
                    res.Facets.Add(ef);
                }
                typ.Content = res;
                attribute.SchemaType = typ;
            }
            // The remaining types map to xs:string, xs:boolean, xs:integer and xs:double.
            if (attInfoItem.Type == "string")
                attribute.SchemaTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
            if (attInfoItem.Type == "bool")
                attribute.SchemaTypeName = new XmlQualifiedName("boolean", "http://www.w3.org/2001/XMLSchema");
            if (attInfoItem.Type == "int")
                attribute.SchemaTypeName = new XmlQualifiedName("integer", "http://www.w3.org/2001/XMLSchema");
            if (attInfoItem.Type == "double")
                attribute.SchemaTypeName = new XmlQualifiedName("double", "http://www.w3.org/2001/XMLSchema");

            // Non-empty defaults become schema default values. A double default written with a
            // decimal comma, such as "0,5", is turned into "0.5", the form xs:double accepts.
            if (attInfoItem.Default != null && attInfoItem.Default != "")
            {
                if (attInfoItem.Type == "double") {
                    string dval = attInfoItem.Default.ToString();
                    dval = dval.Replace(',', '.');
                    attribute.DefaultValue = dval;
                }
                else 
                    attribute.DefaultValue = attInfoItem.Default;
            }
            // Use maps to the schema's use setting. Every entry built through CreateAttInfo has
            // Use "optional".
            if (attInfoItem.Use != null)
            {
                if (attInfoItem.Use == ConfigReader.defBorderType)
                    attribute.Use = XmlSchemaUse.None;
                if (attInfoItem.Use == "optional")
                    attribute.Use = XmlSchemaUse.Optional;
                if (attInfoItem.Use == "prohibited")
                    attribute.Use = XmlSchemaUse.Prohibited;
                if (attInfoItem.Use == "required")
                    attribute.Use = XmlSchemaUse.Required;
            }

            // The description goes into an xs:documentation annotation. Deprecated spellings get a
            // prefix that points to the current name, for example "[Deprecated - use name]".
            XmlSchemaAnnotation a1 = new XmlSchemaAnnotation();
            attribute.Annotation = a1;
            XmlSchemaDocumentation d1 = new XmlSchemaDocumentation();
            a1.Items.Add(d1);
            if (isDeprecated)
                d1.Markup = TextToNodeArray("[Deprecated - use " + altName + "] " + attInfoItem.Comment);
            else
                d1.Markup = TextToNodeArray(attInfoItem.Comment);
            return attribute;
        }

        //Write validation messages to the console.
        public static void ValidationCallbackOne(object sender, ValidationEventArgs args)
        {
            Console.WriteLine(args.Message);
        }

        //Create a text node.
        public static XmlNode[] TextToNodeArray(string text)
        {
            // A throwaway document is enough, because the text node only serves as the markup
            // content of an annotation.
            XmlDocument doc = new XmlDocument();
            return new XmlNode[] { doc.CreateTextNode(text) };
        }

        public static XmlWriter CreateXmlWriter(string ConfigFilePath)
        {
            // The schema is written beside the config with the extension swapped, so
            // data\configfile.xml gives data\configfile.xsd. The returned writer is still open and
            // belongs to the caller.
            string SchemaFilePath = System.IO.Path.ChangeExtension(ConfigFilePath, "xsd");
            // Set the writer settings.
            XmlWriterSettings wSettings = new XmlWriterSettings();
            wSettings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
            wSettings.OmitXmlDeclaration = true;
            wSettings.Indent = true;
            wSettings.IndentChars = "\t\t";
            wSettings.NewLineHandling = NewLineHandling.Replace;

            // Create the XmlWriter object.
            XmlWriter SchemaWriter = XmlWriter.Create(SchemaFilePath, wSettings);
            return SchemaWriter;
        }

        private void InsertString(string att, string Value)
        {
            XmlAttribute a0 = _doc.CreateAttribute(att);
            a0.Value = Value;
            // Prepend places the attribute before all others on the root element, which plain
            // attribute appending cannot do.
            _doc.DocumentElement.Attributes.Prepend(a0);
        }
        
        private void InsertNameSpaces()
        {
            /// This is a bit of a clumsy way to insert the namespaces at the beginning of the file.
            /// (The add function only appends at the end; the insert function requires an element
            /// that we want to be before an existing element, which doesn't give the option to insert before
            /// the first one)

            // First save and read the config file
            SaveXML(this._configFilePath, true);

            // Every line is rewritten as plain text. Attribute values that are exactly True/False
            // become lower case, and attribute values that are exactly center, left, right, top or
            // bottom are capitalised.
            List<string> Lines = new List<string>();
            // The preceding save puts one attribute per line, so the root start tag sits on a line
            // of its own and the namespace lines can be inserted right after it as plain text.
            StreamReader SchemaReader = new StreamReader(this._configFilePath);
            string Line;
            while ((Line = SchemaReader.ReadLine()) != null)
            {
                // correct boolean writing
                Line = Line.Replace("=\"False\"", "=\"false\"");
                // Bool setters write True or False through bool.ToString, while xs:boolean accepts
                // only the lowercase forms.
                Line = Line.Replace("=\"True\"", "=\"true\"");
                // correct exceptions: alginment values
                Line = Line.Replace("=\"center\"", "=\"Center\"");
                Line = Line.Replace("=\"left\"", "=\"Left\"");
                Line = Line.Replace("=\"right\"", "=\"Right\"");
                Line = Line.Replace("=\"top\"", "=\"Top\"");
                // After capitalising, these alignment words match enumeration values such as Left,
                // Right, Center, Top and Bottom in the generated schema.
                Line = Line.Replace("=\"bottom\"", "=\"Bottom\"");
                Lines.Add(Line);
            }
            SchemaReader.Close();

            // n becomes the index of the first line that contains the root element's name. If no
            // line contains it, indexing past the end throws an ArgumentOutOfRangeException.
            int n = 0;
            while (!Lines[n].Contains(ndConfig)) n++;
            // The two leading tabs match the indent SaveXML gives attributes of the root when it
            // puts them on separate lines. The schema location names ConfigFile.xsd.
            string sl = @"		xsi:schemaLocation=""http://www.obraro.com/ZentaTra ConfigFile.xsd""";
            // Each insertion goes to n + 1, so the last one inserted ends up first: under the root
            // tag the final order is xmlns, xmlns:xsi, then xsi:schemaLocation. A line already
            // present with the same indent is not inserted again.
            if (!Lines.Contains(sl)) Lines.Insert(n + 1, sl);
            string xsi = @"		xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""";
            if (!Lines.Contains(xsi)) Lines.Insert(n + 1, xsi);
            string xmlns = @"		xmlns=""http://www.obraro.com/ZentaTra""";
            if (!Lines.Contains(xmlns)) Lines.Insert(n + 1, xmlns);

            // Now write the lines, and specifically the namespaces at the start of the root
            StreamWriter SchemaWriter = new StreamWriter(this._configFilePath);
            foreach (string L in Lines) SchemaWriter.WriteLine(L);
            SchemaWriter.Close();
        }
        #endregion

        #region Deprecated stuff
        /// <summary>
        /// Removes namespace and schema-location declarations from a root element and returns it. A
        /// null root is returned unchanged, and RemoveAttribute does nothing for names that are
        /// absent.
        /// </summary>
        public static XmlElement RemoveSchemaFromXml(XmlElement configRoot)
        {
            if (configRoot != null)
            {
                configRoot.RemoveAttribute("schemaLocation");
                configRoot.RemoveAttribute("xmlns:xsi");
                configRoot.RemoveAttribute("xmlns:xs");
                configRoot.RemoveAttribute("xsi:schemaLocation");
                configRoot.RemoveAttribute("xmlns");
                configRoot.RemoveAttribute("xmlns");
            }
            return configRoot;
        }
        #endregion

        /// <summary>
        /// Saves straight to the loaded path with XmlDocument's default formatting. With
        /// AutoGenerate on, all tile elements are first deleted from the document, so generated
        /// tiles are never written and are also gone from memory afterwards.
        /// </summary>
        public void saveXML()
        {
            if (this.AutoGenerate) this.DeleteItems();
            _doc.Save(this._configFilePath);
        }

        /// <summary>
        /// Removes tiles the same way as saveXML, then writes with tab indentation, no XML
        /// declaration and newline line ends. Passing true for newLine puts each attribute on its
        /// own line, which InsertNameSpaces relies on. Any exception is reported and turned into a
        /// false result.
        /// </summary>
        public bool SaveXML(string ConfigFilePath, bool newLine = false)
        {
            if (this.AutoGenerate) this.DeleteItems();
            try
            {
                //Create the XmlWriter object and write some content.
                XmlWriterSettings wSettings = new XmlWriterSettings();
                wSettings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
                wSettings.OmitXmlDeclaration = true;
                wSettings.Indent = true;
                wSettings.NewLineChars = "\n";
                wSettings.IndentChars = "\t\t";
                wSettings.NewLineOnAttributes = newLine;
                wSettings.NewLineHandling = NewLineHandling.Replace;

                XmlWriter SchemaWriter = XmlWriter.Create(ConfigFilePath, wSettings);

                _doc.Save(SchemaWriter);
                SchemaWriter.Close();
                return true;
            }
            catch (System.Exception ex)
            {
                Obraro.BugReporter.ReportBug(231, ConfigFilePath, ex);
                return false;
            }
        }

        #region XML-read/write functions

        /// <summary>
        /// Tiles are numbered from 1 through the XPath position predicate, so 1 is the first tile
        /// element. Zero, negative numbers and numbers past the last tile give null, and the
        /// callers then fall back to the root. The lookup uses the current ndItem, which ItemCount
        /// may have switched.
        /// </summary>
        private XmlElement GetTile(int nr)
        {
            string Title = "";
            Title = "Configuratie//" + this.ndItem + "[" + nr.ToString() + "]";
            XmlElement el = null;
            el = (XmlElement)_doc.SelectSingleNode(Title);
            return el;
        }

        private XmlElement GetButton(int nr)
        {
            string Title = "";
            Title = "Configuratie//Button";
            // The cache is filled on first use from the Button elements present at that moment.
            if (ndButtons == null) ndButtons = _doc.SelectNodes(Title);
            XmlElement el = null;
            // An index at or past the count gives null, which callers turn into the root element.
            if (nr < ndButtons.Count) el = (XmlElement)ndButtons[nr];
            return el;
        }

        /// <summary>
        /// Appends a new tile that holds only the file name of fName as its content, so
        /// C:\Media\a.jpg becomes content="a.jpg". GetContentFilePath later combines that name with
        /// ContentDir, MediaDir or DocDir.
        /// </summary>
        public XmlNode CreateTile(string fName)
        {
            XmlNode node = _doc.CreateElement(this.ndItem);
            configRoot.AppendChild(node);
            ((XmlElement)node).SetAttribute(attContent, Path.GetFileName(fName));
            return node;
        }

        /// <summary>
        /// Removes every tile element under the current ndItem name. Both save methods call it when
        /// AutoGenerate is true.
        /// </summary>
        public void DeleteItems()
        {
            XmlNodeList nl = _doc.SelectNodes("Configuratie//" + this.ndItem);
            foreach (XmlNode nd in nl) configRoot.RemoveChild(nd);
        }
        #endregion

        #region XML aux-functions

        /// <summary>
        /// Tries each alternative in order and keeps the last non-empty value, so spellings listed
        /// later win: with AlgemeenDir="A" and MiscDir="B", the result is B. A missing attribute
        /// and an empty one both count as absent, and a null element gives an empty string.
        /// </summary>
        private string GetAttribute(XmlElement e, string attName)
        {
            if (e != null)
            {
                string sLine = "";
                string[] AttVal = attName.Split(new char[] { '|', ',' });
                foreach (string att in AttVal) { if (e.GetAttribute(att) != string.Empty) sLine = e.GetAttribute(att); }
                return sLine;
            }
            return "";
        }

        /// <summary>
        /// defValue is returned only when the element itself is null. An existing element that
        /// lacks every alternative yields an empty string, not defValue.
        /// </summary>
        private string GetAttribute(XmlElement e, string attName, string defValue)
        {
            if (e != null)
            {
                string sLine = "";
                string[] AttVal = attName.Split(new char[] { '|', ',' });
                foreach (string att in AttVal) { if (e.GetAttribute(att) != string.Empty) sLine = e.GetAttribute(att); }
                return sLine;
            }
            return defValue;
        }

        /// <summary>
        /// Resolves the element first: a Button by 0-based index when ndType is Button, otherwise a
        /// tile by 1-based number. If that element is missing, the root is read instead, which is
        /// how a per-tile read for a nonexistent tile still returns the global value.
        /// </summary>
        private string GetAttribute(int nr, string attName, string ndType)
        {
            XmlElement e;
            if (ndType == ndButton) e = GetButton(nr);
            else e = GetTile(nr);
            if (e == null) e = _doc.DocumentElement;
            if (e != null)
            {
                string sLine = "";
                string[] AttVal = attName.Split(new char[] { '|', ',' });
                foreach (string att in AttVal) { if (e.GetAttribute(att) != string.Empty) sLine = e.GetAttribute(att); }
                return sLine;
            }
            return "";
        }

        /// <summary>
        /// Writes to the last alternative only, so SetString("AlgemeenDir|MiscDir", v) sets
        /// MiscDir. Because reads prefer the last non-empty spelling, the new value wins over an
        /// older AlgemeenDir value that is left in place.
        /// </summary>
        private void SetAttribute(XmlElement e, string attName, string Value)
        {
            if (e != null)
            {
                string[] AttVal = attName.Split(new char[] { '|', ',' });
                if (AttVal.Length != 0) e.SetAttribute(AttVal[AttVal.Length-1], Value);
            }
        }

        /// <summary>
        /// Chooses the target the same way reads do: a tile by number, or a Button by index when
        /// NodeType is Button, and the root when neither exists. Setting a property of a missing
        /// tile therefore changes the global value.
        /// </summary>
        private void SetAttribute(int nr, string attName, string Value, string NodeType="")
        {
            XmlElement e = this.GetTile(nr);
            if (NodeType == ndButton) e = this.GetButton(nr);
            if (e == null) e = _doc.DocumentElement;
            if (e != null)
            {
                string[] AttVal = attName.Split(new char[] { '|', ',' });
                if (AttVal.Length != 0) e.SetAttribute(AttVal[AttVal.Length - 1], Value);
            }
        }

        /// <summary>
        /// Goes through StrToDouble, so percentage suffixes work and the result is truncated: on a
        /// screen 1080 high, "50h" gives 540 and "12.9" gives 12. Text that does not parse yields
        /// 0, not the default.
        /// </summary>
        private int GetInt(string attName, int defValue)
        {
            string val = GetAttribute(_doc.DocumentElement, attName);
            if (val != string.Empty)
            {
                return (int)StrToDouble(val, MainControl.ScreenSize, defValue);
            }
            else
            {
                return defValue;
            }
        }

        /// <summary>
        /// A leading '*' marks an absolute value, so "*40" returns 40 without scaling. Any other
        /// value must be a plain integer and is scaled, so "40" with scaleFactor 1.5 gives 60;
        /// int.Parse throws on decimals and suffixes. A missing value scales the default instead.
        /// </summary>
        private int GetInt(string attName, int defValue, double scaleFactor)
        {
            string val = GetAttribute(_doc.DocumentElement, attName);
            if (val != string.Empty)
            {
                if (val.Contains("*"))
                {
                    return (int) double.Parse(val.TrimStart('*'));
                }
                else
                    return (int)(int.Parse(val) * scaleFactor);
            }
            else
            {
                return (int)(defValue * scaleFactor);
            }
        }

        /// <summary>
        /// Reads from the tile or button, or from the root if that element is missing, and returns
        /// the default when no value is found. The value is parsed and truncated as in the
        /// root-level overload.
        /// </summary>
        private int GetInt(int nr, string attName, int defValue, string ndType = "")
        {
            string val = GetAttribute(nr, attName, ndType);
            if (val != string.Empty)
            {
                return (int)StrToDouble(val, MainControl.ScreenSize, defValue);
            }
            else
            {
                return defValue;
            }
        }

        /// <summary>
        /// Applies the same '*' and scaling rules as the root-level overload to the tile or button
        /// value.
        /// </summary>
        private int GetInt(int nr, string attName, int defValue, double scaleFactor, string ndType = "")
        {
            string val = GetAttribute(nr, attName, ndType);
            if (val != string.Empty)
            {
                if (val.Contains("*"))
                {
                    return (int)double.Parse(val.TrimStart('*'));
                }
                else
                    return (int)(int.Parse(val) * scaleFactor);
            }
            else
            {
                return (int)(defValue * scaleFactor);
            }
        }

        /// <summary>
        /// Written with int.ToString, so the value reads back unchanged through GetInt.
        /// </summary>
        private void SetInt(string attName, int Value)
        {
            SetAttribute(_doc.DocumentElement, attName, Value.ToString());
        }

        private void SetInt(int nr, string attName, int Value)
        {
            SetAttribute(nr, attName, Value.ToString(), "");
        }

        /// <summary>
        /// A decimal comma is changed to a dot before parsing with the invariant culture, so "0,5"
        /// and "0.5" both give 0.5; this also reads back values SetDouble wrote under a comma
        /// culture. Suffixes work as in StrToDouble, so "10w" on a screen 1920 wide gives 192.
        /// </summary>
        private double GetDouble(string attName, double defValue)
        {
            double fValue = defValue;
            string val = GetAttribute(_doc.DocumentElement, attName);
            val = val.Replace(',', '.');
            try
            {
                if (val != string.Empty) fValue = StrToDouble(val, MainControl.ScreenSize, defValue);
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(131, val, ex);
            }

            return fValue;
        }

        /// <summary>
        /// Scales both a parsed value and the default: "0,5" with scaleFactor 2 gives 1, and a
        /// missing value gives defValue times 2.
        /// </summary>
        private double GetDouble(string attName, double defValue, double scaleFactor)
        {
            double fValue = defValue;
            string val = GetAttribute(_doc.DocumentElement, attName);
            val = val.Replace(',', '.');
            try
            {
                if (val != string.Empty) fValue = StrToDouble(val, MainControl.ScreenSize, defValue);
            }
            catch (Exception ex)
            {
                Obraro.BugReporter.ReportBug(131, val, ex);
            }

            return fValue * scaleFactor;
        }

        /// <summary>
        /// The per-tile variant has no reporting wrapper around the parse.
        /// </summary>
        private double GetDouble(int nr, string attName, double defValue, string ndType = "")
        {
            double fValue = defValue;
            string val = GetAttribute(nr, attName, ndType);
            val = val.Replace(',', '.');
            if (val != string.Empty) fValue = StrToDouble(val, MainControl.ScreenSize, defValue);
            return fValue;
        }

        private double GetDouble(int nr, string attName, double defValue, double scaleFactor, string ndType = "")
        {
            double fValue = defValue;
            string val = GetAttribute(nr, attName, ndType);
            val = val.Replace(',', '.');
            if (val != string.Empty)
                fValue = StrToDouble(val, MainControl.ScreenSize, defValue);
            return fValue * scaleFactor;
        }

        /// <summary>
        /// Writes with the current culture, which may produce a decimal comma; GetDouble accepts
        /// that when reading.
        /// </summary>
        private void SetDouble(string attName, double Value)
        {
            SetAttribute(_doc.DocumentElement, attName, Value.ToString());
        }

        /// <summary>
        /// An empty attribute counts as absent, so the getters never return an empty string when
        /// the default is not empty. Style="", for example, still yields the default style path.
        /// </summary>
        private string GetString(string attName, string defValue)
        {
            string val = GetAttribute(_doc.DocumentElement, attName);
            if (val != string.Empty)
            {
                return val;
            }
            else
            {
                return defValue;
            }
        }

        /// <summary>
        /// Per-tile read. Callers pass the root property as the default, so a tile value overrides
        /// the global one.
        /// </summary>
        private string GetString(int nr, string attName, string defValue, string ndType="")
        {
            string val = GetAttribute(nr, attName, ndType);
            if (val != string.Empty)
            {
                return val;
            }
            else
            {
                return defValue;
            }
        }

        private void SetString(string attName, string Value)
        {
            SetAttribute(_doc.DocumentElement, attName, Value);
        }

        private void SetString(int nr, string attName, string Value, string ndType = "")
        {
            SetAttribute(nr, attName, Value, ndType);
        }

        /// <summary>
        /// Both a missing value and an unparseable one end up black, because HexToColor is called
        /// with grey level 0. The default string itself is parsed as well.
        /// </summary>
        private Color GetColor(string attName, string defValue)
        {
            string val = GetAttribute(_doc.DocumentElement, attName);
            if (val == "")
            {
                return HexToColor(defValue, 0);
            }
            else
            {
                return HexToColor(val, 0);
            }
        }

        private Color GetColor(int nr, string attName, string defValue, string ndType = "")
        {
            string val = GetAttribute(nr, attName, ndType);
            if (val == "")
            {
                return HexToColor(defValue, 0);
            }
            else
            {
                return HexToColor(val, 0);
            }
        }

        private void SetColor(string attName, Color Value)
        {
            SetAttribute(_doc.DocumentElement, attName, Value.ToString());
        }

        /// <summary>
        /// Parses any form ColorConverter accepts, such as #RRGGBB, #AARRGGBB or a named color. An
        /// empty string gives the grey whose three channels all equal defCol, and a value that
        /// fails to parse is reported and gives that same grey.
        /// </summary>
        public static Color HexToColor(string hexString, byte defCol)
        {
            Color c;
            try
            {
                if (hexString != string.Empty)
                {
                    c = (Color)ColorConverter.ConvertFromString(hexString);
                }
                else
                {
                    c = Color.FromRgb(defCol, defCol, defCol);

                }
            }
            catch
            {
                Obraro.BugReporter.ReportBug(181, hexString);
                c = Color.FromRgb(defCol, defCol, defCol);
            }
            return c;
        }

        /// <summary>
        /// Convert.ToBoolean accepts true and false in any letter case. Anything else, such as
        /// "yes" or "1", is reported and yields false even when the default is true.
        /// </summary>
        private bool GetBool(string attName, bool defValue)
        {
            string val = GetAttribute(_doc.DocumentElement, attName);
            if (val != string.Empty)
            {
                try
                {
                    return System.Convert.ToBoolean(val);
                }
                catch (Exception ex)
                {
                    Obraro.BugReporter.ReportBug(111, val, ex);
                    return false;
                }
            }
            else
            {
                return defValue;
            }
        }

        /// <summary>
        /// This overload has no catch, so an invalid value throws a FormatException at the caller.
        /// </summary>
        private bool GetBool(int nr, string attName, bool defValue, string ndType="")
        {
            string val = GetAttribute(nr, attName, ndType);
            if (val != string.Empty)
            {
                return System.Convert.ToBoolean(val);
            }
            else
            {
                return defValue;
            }
        }

        /// <summary>
        /// bool.ToString writes True or False, and InsertNameSpaces lowercases them when it
        /// rewrites the file.
        /// </summary>
        private void SetBool(string attName, bool Value)
        {
            SetAttribute(_doc.DocumentElement, attName, Value.ToString());
        }

        private string getImage(string attName, string defValue)
        {
            // Same rule as GetString: an empty value counts as absent and gives the default.
            string val = GetAttribute(_doc.DocumentElement, attName);
            if (val == "")
            {
                return defValue;
            }
            else
            {
                return val;
            }
        }

        private string getImage(int nr, string attName, string defValue, string ndType = "")
        {
            string val = GetAttribute(nr, attName, ndType);
            if (val == "")
            {
                return defValue;
            }
            else
            {
                return val;
            }
        }
        #endregion

        #region More XML-aux functions

        /// <summary>
        /// Turns a value that may end in h or w into a number. A trailing h makes it a percentage
        /// of refSize.Y, a trailing w a percentage of refSize.X, and otherwise the factor 100
        /// leaves it unchanged. On a screen 1920 wide, "25w" gives 480, while "25" gives 25.
        /// </summary>
        private double StrToDouble(string val, Point refSize, double defValue = 0)
        {
            double out1 = defValue;
            double refFactor = 100;
            val = val.ToLower();
            if (val.EndsWith("h"))
            {
                refFactor = refSize.Y;
                // TrimEnd strips every trailing h, so "5hh" is read as five percent of the height.
                val = val.TrimEnd('h');
            }
            else
                if (val.EndsWith("w"))
            {
                refFactor = refSize.X;
                val = val.TrimEnd('w');
            }

            // A lone suffix such as "h" leaves nothing to parse, and defValue is returned.
            if (val != string.Empty)
            {
                try
                {
                    // TryParse uses NumberStyles.Any with the invariant culture. On failure it
                    // sets out1 to 0, so unparseable text returns 0 rather than defValue.
                    if (double.TryParse(val, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out out1))
                    {
                        out1 = out1 * refFactor / 100;
                    }
                }
                catch
                {
                    out1 = defValue;
                    Obraro.BugReporter.ReportBug(121,val);
                }
            }
            return out1;
        }
        #endregion

        #region Getters & Setters

        public XmlElement Root
        {
            // LoadStyle and LoadData read the nested reader's document through this root.
            get { return _doc.DocumentElement; }
        }

        /// <summary>
        /// Returns the last '|' alternative, which is the current spelling:
        /// "AchtergrondPlaatje|BackgroundImage" gives BackgroundImage. Unlike GetAttribute, it does
        /// not split on commas.
        /// </summary>
        private String AttributeName(String attName)
        {
            String rAtt = attName;
            if (attName.Contains("|"))
            {
                string[] attNames = attName.Split(new char[] { '|' });
                rAtt = attNames[attNames.Length - 1];
            }
            return rAtt;
        }

        /// <summary>
        /// The directory properties combine BaseDir with the configured folder name. For a config
        /// in C:\Tiles\Demo\data with the default value, MiscDir is C:\Tiles\Demo\data\Content. An
        /// absolute value replaces BaseDir entirely, as Path.Combine does.
        /// </summary>
        public const string attMiscDir = "AlgemeenDir|MiscDir";
        public const string annMiscDir = "Directory with miscellaneous files, like background image and sound files, icons and buttons.";
        public const string defMiscDir = "Content";
        private string altMiscDir = "Algemeen";
        public string BaseDir
        {
            get { return _baseDir; }
            set { _baseDir = value; }
        }
        public string MiscDir
        {
            // Reads MiscDir or the older AlgemeenDir; the setter writes MiscDir.
            get { return Path.Combine(this.BaseDir, GetString(attMiscDir, defMiscDir)); }
            set { SetString(attMiscDir, value); }
        }

        public const string attContentDir = "PlaatjesDir|ContentDir";
        public const string annContentDir = "Directory with all the content files.";
        public const string defContentDir = "Content";
        public string altContentDir = "Plaatjes";
        public string ContentDir
        {
            get { return Path.Combine(this.BaseDir, GetString(attContentDir, defContentDir)); }
            set { SetString(attContentDir, value); }
        }

        public const string attMediaDir = "FilmDir|MediaDir";
        /// <summary>
        /// All content folders default to Content, so media, stills and docs share one folder
        /// unless one of them is set.
        /// </summary>
        public const string annMediaDir = "Directory containing media files. By default the same as the ContentDir.";
        public const string defMediaDir = "Content";
        private string altMediaDir = "Films";
        public string MediaDir
        {
            get { return Path.Combine(this.BaseDir, GetString(attMediaDir, defMediaDir)); }
            set { SetString(attMediaDir, value); }
        }

        public const string attStillsDir = "StillsDir";
        public const string annStillsDir = "Directory with the still images for tiles with media. By default the same as ContentDir.";
        public const string defStillsDir = "Content";
        private string altStillsDir = "Stills";
        public string StillsDir
        {
            get { return Path.Combine(this.BaseDir, GetString(attStillsDir, defStillsDir)); }
            set { SetString(attStillsDir, value); }
        }

        public const string attDocDir = "DocDir";
        public const string annDocDir = "Directory with the images that are part of a doc / slide tile. By default the same as ContentDir.";
        public const string defDocDir = "Content";
        public string altDocDir = "Docs";
        public string DocDir
        {
            get { return Path.Combine(this.BaseDir, GetString(attDocDir, defDocDir)); }
            set { SetString(attDocDir, value); }
        }

        public const string attTextDir = "TekstDir|TextDir";
        public const string annTextDir = "[Obsolete] Used to be the folder where text images were stored. Included for backward compatibility.";
        public const string defTextDir = "Text";
        private string altTextDir = "Tekst";
        public string TextDir
        {
            get { return Path.Combine(this.BaseDir, GetString(attTextDir, defTextDir)); }
            set { SetString(attTextDir, value); }
        }

        const string attConfigVersion = "ConfigVersie|ConfigVersion";
        const string annConfigVersion = "An optional version indicator for the config, for reference purposes.";
        const string defConfigVersion = @"";
        public string ConfigVersion
        {
            get { return GetString(attConfigVersion, defConfigVersion); }
            set { SetString(attConfigVersion, value); }
        }

        const string attDescription = "beschrijving|description";
        const string annDescription = "Optional description of the ZentaTra. Currently only used in the online viewer.";
        const string defDescription = "";
        public string Description
        {
            get { return GetString(attDescription, defDescription); }
            set { SetString(attDescription, value); }
        }

        const string attXSize = "xSize";
        const string annXSize = "Number of columns / horizontal size of the ZentaTra.";
        const int defXSize = 0;
        public int SizeX
        {
            get { return GetInt(attXSize, defXSize); }
            set { SetInt(attXSize, value); }
        }

        const string attYSize = "ySize";
        const string annYSize = "Number of rows / vertical size of the ZentaTra.";
        const int defYSize = 0;
        public int SizeY
        {
            get { return GetInt(attYSize, defYSize); }
            set { SetInt(attYSize, value); }
        }

        const string attAutoSize = "AutoSize";
        const string annAutoSize = "Calculates the optimal size for the ZentaTra - only works if items are automatically generated (not declared)";
        const bool defAutoSize = false;
        public bool AutoSize
        {
            get { return GetBool(attAutoSize, defAutoSize); }
            set { SetBool(attAutoSize, value); }
        }

        /// <summary>
        /// When true, both save methods first delete every tile element, so tiles listed in the
        /// config are not kept when it is saved.
        /// </summary>
        const string attAutoGenerate = "AutoGenerate";
        const string annAutoGenerate = "Forces the application to generate items based on the files in the content folder," +
                                       " by deleting the existing definitions";
        const bool defAutoGenerate = false;
        public bool AutoGenerate
        {
            get { return GetBool(attAutoGenerate, defAutoGenerate); }
            set { SetBool(attAutoGenerate, value); }
        }

        const string attAutoFixedNum = "AutoFixedNum";
        const string annAutoFixedNum = "Number of images in an automatically generated set, that will always be selected, starting with the first items in a folder.";
        const int defAutoFixedNum = 0;
        public int AutoFixedNum
        {
            get { return GetInt(attAutoFixedNum, defAutoFixedNum); }
            set { SetInt(attAutoFixedNum, value); }
        }

        const string attAutoFixedPrefix = "AutoFixedPrefix";
        const string annAutoFixedPrefix = "Makes sure all the images with the defined prefix will be visible on screen. This ignores the value of AutoFixedNum, but has a similar function.";
        const string defAutoFixedPrefix = "";
        public string AutoFixedPrefix
        {
            get { return GetString(attAutoFixedPrefix, defAutoFixedPrefix); }
            set { SetString(attAutoFixedPrefix, value); }
        }

        const string attAutoFill = "AutoFill";
        const string annAutoFill = "Fills a randomly generated ZentaTra with duplicate tiles, if the number of images is too small";
        const bool defAutoFill = false;
        public bool AutoFill
        {
            get { return GetBool(attAutoFill, defAutoFill); }
            set { SetBool(attAutoFill, value); }
        }

        const string attMouseVisible = "MouseVisible";
        const string annMouseVisible = "Toggles the visibility of the mouse cursor. An alternative way is MouseInvisible which overrides this setting.";
        const bool defMouseVisible = true;
        public bool MouseVisible
        {
            get { return GetBool(attMouseVisible, defMouseVisible); }
            set { SetBool(attMouseVisible, value); }
        }

        const string attMouseInvisible = "MuisOnzichtbaar|MouseInvisible";
        const string annMouseInvisible = "Toggles the visibility of the mouse cursor. Overrides the setting of MouseVisible.";
        const bool defMouseInvisible = false;
        public bool MouseInvisible
        {
            get { return GetBool(attMouseInvisible, defMouseInvisible); }
            set { SetBool(attMouseInvisible, value); }
        }

        const string attSkipIntroAnimation = "SkipIntroAnimation";
        const string annSkipIntroAnimation = "Skips the intro animation with tiles spreading from the center. May be necessary in case of poor performance.";
        const bool defSkipIntroAnimation = false;
        public bool SkipIntroAnimation
        {
            get { return GetBool(attSkipIntroAnimation, defSkipIntroAnimation); }
            set { SetBool(attSkipIntroAnimation, value); }
        }

        const string attToets = "Toets";
        const string annToets = "[Obsolete] Switches to a special mode developed for an old project. " +
                                "If true a floating image is shown on top of the tile grid. " +
                                "This image is loaded from the file 'toets.png'.";
        const bool defToets = false;
        public bool IsToets
        {
            get { return GetBool(attToets, defToets); }
            set { SetBool(attToets, value); }
        }

        const string attDemo = "Demo";
        const string annDemo = "Starts the application in Demo mode.";
        const bool defDemo = false;
        public bool IsDemo
        {
            get { return GetBool(attDemo, defDemo); }
            set { SetBool(attDemo, value); }
        }

        const string attCreateSchema = "CreateSchema";
        const string annCreateSchema = "Creates an xml-schema for this application.";
        const bool defCreateSchema = false;
        /// <summary>
        /// Read in the constructor before BaseDir is set. When true, style and data loading are
        /// skipped and DoCreateSchema runs.
        /// </summary>
        public bool CreateSchema
        {
            get { return GetBool(attCreateSchema, defCreateSchema); }
            set { SetBool(attCreateSchema, value); }
        }

        const string attCreateDocumentation = "CreateDocumentation";
        const string annCreateDocumentation = "If this is true the application creates an html-file with documentation.";
        const bool defCreateDocumentation = false;
        /// <summary>
        /// Read in the constructor like CreateSchema. It is cleared and saved by
        /// DoCreateDocumentation.
        /// </summary>
        public bool CreateDocumentation
        {
            get
            {
                return GetBool(attCreateDocumentation, defCreateDocumentation);
            }
            set { SetBool(attCreateDocumentation, value); }
        }

        /// attribute = Style
        const string attStyle = "Style";
        const string annStyle = "Reference to style.xml file with additional (shared) config data.";
        const string defStyle = @"..\..\ZentaTraStyle.xml";
        public string Style
        {
            get { return GetString(attStyle, defStyle); }
            set { SetString(attStyle, value); }
        }

        /// attribute Name = naam
        const string attZentaTraName = "naam|name";
        const string annZentaTraName = "A name can be included for reference or documentation, or can be shown on the background.";
        const string defZentaTraName = "";
        public string ZentaTraName
        {
            get { return GetString(attZentaTraName, defZentaTraName); }
            set { SetString(attZentaTraName, value); }
        }

        const string attIconImage = "IconImage";
        const string annIconImage = "[Redundant] Icon image that can be shown in a menu.";

        const string attPreviewImage = "PreviewImage";
        const string annPreviewImage = "[Redundant] Preview image used in the original Surface v1.0 menu.";

        const string attKey = "Key";
        const string annKey = "[Redundant] Identifier key used in the online ZentaTra editor.";

        /// attribute BackgroundImage = AchtergrondPlaatje
        public const string attBackgroundImage = "AchtergrondPlaatje|BackgroundImage";
        public const string annBackgroundImage = "Image file for the background of the ZentaTra.";
        public const string defBackgroundImage = "";
        public string BackgroundFileName
        {
            get { return GetString(attBackgroundImage, defBackgroundImage); }
            set { SetString(attBackgroundImage, value); }
        }
        /// <summary>
        /// The background image name is resolved against MiscDir; an empty name gives MiscDir
        /// itself.
        /// </summary>
        public string BackgroundFilePath
        {
            get { return Path.Combine(this.MiscDir, BackgroundFileName); }
        }

        /// attribute BackgroundStretch = BackgroundStretch
        public const string attBackgroundStretch = "BackgroundStretch";
        public const string annBackgroundStretch = "Stretches the background image to fill the screen.";
        public const string defBackgroundStretch = "UniformToFill";
        public string BackgroundStretch
        {
            get { return GetString(attBackgroundStretch, defBackgroundStretch); }
            set { SetString(attBackgroundStretch, value); }
        }

        /// attribute BackgroundColor = AchtergrondKleur
        const string attBackgroundColor = "BackgroundColor";
        const string annBackgroundColor = "Color of the background if no BackgroundImage is defined.";
        const string defBackgroundColor = "#000000";
        public string BackgroundColor
        {
            get { return GetString(attBackgroundColor, defBackgroundColor); }
            set { SetString(attBackgroundColor, value); }
        }

        /// attribute Ambient = geluid
        const string attAmbient = "AchtergrondMuziek|BackgroundMusic";
        const string annAmbient = "Sound playing in a loop on the background of the ZentaTra";
        const string defAmbient = "";
        public string AmbientFileName
        {
            get { return GetString(attAmbient, defAmbient); }
            set { SetString(attAmbient, value); }
        }
        /// <summary>
        /// Resolved against MiscDir like the background image. The name is read from
        /// BackgroundMusic or the older AchtergrondMuziek.
        /// </summary>
        public string AmbientFilePath
        {
            get { return Path.Combine(this.MiscDir, AmbientFileName); }
        }

        /// attribute BorderType = RandType
        const string attBorderType = "BorderType";
        const string annBorderType = "Type of border around the tiles. The default value is 'color' which uses BorderColor. " +
                                     "Others possible values are predefined colors for specific projects.";
        const string defBorderType = "none";
        const string lstBorderType = "color|foto|canon|none";
        public string BorderType
        {
            get { return GetString(attBorderType, defBorderType); }
            set { SetString(attBorderType, value); }
        }

        /// attribute BorderColor = RandKleur
        const string attBorderColor = "BorderColor";
        const string annBorderColor = "Color of the border if BorderType is set to 'color'.";
        const string defBorderColor = "#000000";
        public string BorderColor
        {
            get { return GetString(attBorderColor, defBorderColor); }
            set { SetString(attBorderColor, value); }
        }

        /// attribute BorderThickness = randDikte
        const string attBorderThickness = "BorderSize";
        const string annBorderThickness = "Thickness of the border if BorderType is set to 'color'.";
        const int defBorderThickness = 4;
        /// <summary>
        /// The XML attribute is named BorderSize, not BorderThickness.
        /// </summary>
        public int BorderThickness
        {
            get { return GetInt(attBorderThickness, defBorderThickness); }
            set { SetInt(attBorderThickness, value); }
        }

        /// attribute StartRandom = StartWillekeurig
        const string attStartRandom = "StartRandom";
        const string annStartRandom = "Shuffles the tiles at startup, so the tiles will be shown in random places.";
        const bool defStartRandom = false;
        public bool StartRandom
        {
            get { return GetBool(attStartRandom, defStartRandom); }
            set { SetBool(attStartRandom, value); }
        }

        /// attribute Vertical = VerticalOrientation
        const string attVertical = "Vertical";
        const string annVertical = "Special mode for upright screens, where all tiles open with the right side up.";
        const bool defVertical = false;
        public bool IsVertical
        {
            get { return GetBool(attVertical, defVertical); }
            set { SetBool(attVertical, value); }
        }

        /// attribute AllVertical = AllVertical
        const string attAllVertical = "AllVertical";
        const string annAllVertical = "Special mode for upright screens, where all unopened tiles are oriented right side up on startup." +
                                   " Used in combination with Vertical mode.";
        const string defAllVertical = "[If undefined, the setting for Vertical is used.]";
        /// <summary>
        /// The default is the current Vertical value, so an unset AllVertical follows Vertical.
        /// defAllVertical is only the text shown in the generated documentation.
        /// </summary>
        public bool AllVertical
        {
            get { return GetBool(attAllVertical, IsVertical); }
            set { SetBool(attAllVertical, value); }
        }

        /// attribute defCloseButtons = closeknoppen
        const string attCloseButtons = "CloseButtons";
        const string annCloseButtons = "Shows close buttons.";
        const bool defCloseButtons = true;
        public bool CloseButtons
        {
            get { return GetBool(attCloseButtons, defCloseButtons); }
            set { SetBool(attCloseButtons, value); }
        }


        /// attribute CloseButtonSize = knopgrootte
        const string attCloseButtonSize = "CloseButtonSize";
        const string annCloseButtonSize = "+Size of the closebuttons";
        const int defCloseButtonSize = 30;
        public int CloseButtonSize
        {
            get { return GetInt(attCloseButtonSize, defCloseButtonSize); }
            set { SetInt(attCloseButtonSize, value); }
        }

        /// attribute ShowName = polaroid_zijkanten
        const string attShowName = "ShowName";
        const string annShowName = "Shows the name at the left and right side of the background";
        const bool defShowName = false;
        public bool ShowName
        {
            get { return GetBool(attShowName, defShowName); }
            set { SetBool(attShowName, value); }
        }

        /// attribute FullScreen= volledigScherm
        const string attFullScreen = "FullScreen";
        const string annFullScreen = "Starts the application fullscreen, instead of as a window.";
        const bool defFullScreen = true;
        public bool FullScreen
        {
            get { return GetBool(attFullScreen, defFullScreen); }
            set { SetBool(attFullScreen, value); }
        }

        /// attribute LargeTiles= GroteTegels
        const string attLargeTiles = "LargeTiles";
        const string annLargeTiles = "List of tiles that are double in size. " +
                                      "Note: this will hide the tiles to the right, bottom and bottom right of these tiles.";
        const string defLargeTiles = "";
        public string LargeTiles
        {
            get { return GetString(attLargeTiles, defLargeTiles); }
            set { SetString(attLargeTiles, value); }
        }

        /// attribute Margin = Marge
        const string attMargin = "Margin";
        const string annMargin = "+Margin around the tile grid, or: space between the tiles and the screen edge.";
        const int defMargin = 16;
        public int Margin
        {
            get { return GetInt(attMargin, defMargin); }
            set { SetInt(attMargin, value); }
        }

        /// attribute MarginLeft = MarginLeft
        const string attMarginLeft = "MarginLeft";
        const string annMarginLeft = "Left margin around the tile grid, overrides Margin";
        /// <summary>
        /// Each side falls back to Margin, which falls back to 16. Margin="20" with MarginLeft="5"
        /// gives a left margin of 5 and 20 on the other sides.
        /// </summary>
        public int MarginLeft
        {
            get { return GetInt(attMarginLeft, Margin); }
            set { SetInt(attMarginLeft, value); }
        }
        /// attribute MarginRight = MarginRight
        const string attMarginRight = "MarginRight";
        const string annMarginRight = "Right margin around the tile grid, overrides Margin";
        public int MarginRight
        {
            get { return GetInt(attMarginRight, Margin); }
            set { SetInt(attMarginRight, value); }
        }
        /// attribute MarginTop = MarginTop
        const string attMarginTop = "MarginTop";
        const string annMarginTop = "Left margin around the tile grid, overrides Margin";
        public int MarginTop
        {
            get { return GetInt(attMarginTop, Margin); }
            set { SetInt(attMarginTop, value); }
        }
        /// attribute MarginBottom = MarginBottom
        const string attMarginBottom = "MarginBottom";
        const string annMarginBottom = "Left margin around the tile grid, overrides Margin";
        public int MarginBottom
        {
            get { return GetInt(attMarginBottom, Margin); }
            set { SetInt(attMarginBottom, value); }
        }

        /// attribute AllMargins = l;r;t;b
        const string attAllMargins = "AllMargins";
        const string annAllMargins = "List of margin values: Left, right, top, bottom";

        /// attribute HorSpacing = LCol
        const string attHorSpacing = "HorSpacing";
        const string annHorSpacing = "+Additional spacing between columns of tiles. " +
                                     "This gives the possibility to separate columns. The standard spacing value is 8.";
        const int defHorSpacing = 0;
        public int HorSpacing
        {
            get { return GetInt(attHorSpacing, defHorSpacing); }
            set { SetInt(attHorSpacing, value); }
        }
        /// attribute VertSpacing = RegelV
        const string attVertSpacing = "VertSpacing";
        const string annVertSpacing = "+Additional spacing between rows of tiles. " +
                                     "This gives the possibility to separate rows. The standard spacing value is 8.";
        const int defVertSpacing = 0;
        public int VertSpacing
        {
            get { return GetInt(attVertSpacing, defVertSpacing); }
            set { SetInt(attVertSpacing, value); }
        }

        const string attFullRotation = "FullRotation";
        const string annFullRotation = "Sets the idle animation to rotate the tiles full circle. " +
                                        "Used in combination with Vertical mode.";
        const string defFullRotation = "[If undefined, the setting for Vertical is used.]";
        /// <summary>
        /// Follows Vertical when it is not set, like AllVertical.
        /// </summary>
        public bool FullRotation
        {
            get { return GetBool(attFullRotation, IsVertical); }
            set { SetBool(attFullRotation, value); }
        }

        const string attJumpAnimation = "JumpAnimation";
        const string annJumpAnimation = "[Redundant - use AnimationType instead] Changes the idle animation into one here tiles jump up a bit. " +
                                        "Useful in combination with Vertical mode. Cancels AnimationType setting.";
        const bool defJumpAnimation = false;
        public bool isJumpAnimation
        {
            get
            {
                return GetBool(attJumpAnimation, defJumpAnimation);
            }
            set { SetBool(attJumpAnimation, value); }
        }
        
        const string attAnimationType = "AnimationType";
        const string annAnimationType = "Type of idle animation. Options are Rotate (default), Jump or None.";
        const string defAnimationType = "Rotate";
        const string lstAnimationType = "Rotate|Jump|None";
        public string AnimationType
        {
            get
            {
                return GetString(attAnimationType, defAnimationType);
            }
            set { SetString(attAnimationType, value); }
        }

        const string attBlockScreen = "BlockScreen";
        const string annBlockScreen = "Blocks the screen and stops the idle animation when a tile is opened.";
        const bool defBlockScreen = false;
        public bool BlockScreen
        {
            get
            {
                return GetBool(attBlockScreen, defBlockScreen);
            }
            set { SetBool(attBlockScreen, value); }
        }

        const string attBlockSreenOpacity = "BlockScreenOpacity";
        const string annBlockScreenOpacity = "Opacity of the items on the background if the screen is blocked (BlockScreen is true).";
        const double defBlockScreenOpacity = 0.5;
        public double BlockScreenOpacity
        {
            get
            {
                return GetDouble(attBlockSreenOpacity, defBlockScreenOpacity);
            }
            set { SetDouble(attBlockSreenOpacity, value); }
        }

        const string attMaxOpenItems = "MaxOpenItems";
        const string annMaxOpenItems = "Number of TileItems that can be opened at the same time.";
        const int defMaxOpenItems = 0;
        public int MaxOpenItems
        {
            get
            {
                return GetInt(attMaxOpenItems, defMaxOpenItems);
            }
            set { SetInt(attMaxOpenItems, value); }
        }

        const string attInstallFonts = "InstallFonts";
        const string annInstallFonts = "Installs fonts from added font files, if available." + 
            " If this is false the fonts will be loaded dynamically.";
        const bool defInstallFonts = true;
        public bool InstallFonts
        {
            get
            {
                return GetBool(attInstallFonts, defInstallFonts);
            }
            set { SetBool(attInstallFonts, value); }
        }

        const string attSpeechEnabled = "SpeechEnabled";
        const string annSpeechEnabled = "Toggles speech functionality, which turns the info text into speech. Note: only works properly with English text.";
        const bool defSpeechEnabled = false;
        public bool SpeechEnabled
        {
            get
            {
                return GetBool(attSpeechEnabled, defSpeechEnabled);
            }
            set { SetBool(attSpeechEnabled, value); }
        }

        const string attAutoUpdate = "AutoUpdate";
        const string annAutoUpdate = "Starts the update function to check for new versions of the ZentaTra";
        const bool defAutoUpdate = false;
        public bool AutoUpdate
        {
            get
            {
                return GetBool(attAutoUpdate, defAutoUpdate);
            }
            set { SetBool(attAutoUpdate, value); }
        }
        const string attAutoUpdateLocation = "AutoUpdateLocation";
        const string annAutoUpdateLocation = "Location of the ZentaTraUpdater application";
        const string defAutoUpdateLocation= "";
        public string AutoUpdateLocation
        {
            get
            {
                return GetString(attAutoUpdateLocation, defAutoUpdateLocation);
            }
            set { SetString(attAutoUpdateLocation, value); }
        }

        const string attTranquilMode = "TranquilMode";
        const string annTranquilMode = "Swtiches to a mode with little distractions (animations, background)";
        const bool defTranquilMode = false;
        public bool TranquilMode
        {
            get
            {
                return GetBool(attTranquilMode, defTranquilMode);
            }
            set { SetBool(attTranquilMode, value); }
        }

        const string attQuizReset = "QuizReset";
        const string annQuizReset = "Determins when quiz tiles are reset.";
        const string defQuizReset = "OpenItem";
        public string QuizReset
        {
            get
            {
                return GetString(attQuizReset, defQuizReset);
            }
            set { SetString(attQuizReset, value); }
        }

        const string attDeactTime = "DeactTime";
        const string annDeactTime = "Determins after how much time (in seconds) of inactivity the applications closes itself. If the value is 0, the application will keep running.";
        const int defDeactTime = 0;
        public int DeactTime
        {
            get
            {
                return GetInt(attDeactTime, defDeactTime);
            }
            set { SetInt(attDeactTime, value); }
        }

        /// <summary>
        /// Read from RightEditEnabled or EditEnabled, with EditEnabled winning when both are set;
        /// writes go to EditEnabled.
        /// </summary>
        const string attEditEnabled = "RightEditEnabled|EditEnabled";
        const string annEditEnabled = "Toggles the edit functionality. The edit screen can be opened by rightclicking" +
                                      " a logo or touching two logos simultaneously.";
        const bool defEditEnabled = true;
        public bool EditEnabled
        {
            get
            {
                return GetBool(attEditEnabled, defEditEnabled);
            }
            set { SetBool(attEditEnabled, value); }
        }

        const string attSingleTile = "SingleTile";
        const string annSingleTile = "Restricts the application to have only one tile open at the same time.";
        const bool defSingleTile = false;
        public bool SingleTile
        {
            get
            {
                return GetBool(attSingleTile, defSingleTile);
            }
            set { SetBool(attSingleTile, value); }
        }

        const string attSingleTileClose = "SingleTileClose";
        const string annSingleTileClose = "Defines the way influence between opening and closing tiles in SingleTile mode." +
                                          " There are two options: Automatic - "
                                          +"opening a tile automatically closes an already open tile, Manual - the open tile " +
                                          "must be closed before a new tile can be opened.";
        const string defSingleTileClose = "Automatic";
        const string lstSingleTileClose = "Automatic|Manual";
        public string SingleTileClose
        {
            get
            {
                return GetString(attSingleTileClose, defSingleTileClose);
            }
            set { SetString(attSingleTileClose, value); }
        }

        const string attAutoOpenTime = "AutoOpenTime";
        const string annAutoOpenTime = "If larger than 0 this automatically opens a single tile after X seconds. " +
                                        "This value defines the number of seconds a tile stays open.";
        const int defAutoOpenTime = 0;
        public  int AutoOpenTime
        {
            get
            {
                return GetInt(attAutoOpenTime, defAutoOpenTime);
            }
            set { SetInt(attAutoOpenTime, value); }
        }

        const string attOpacityOnClose = "OpacityOnClose";
        const string annOpacityOnClose = "Defines the opacity of a tile that has been opened and closed again, to " +
                                          "keep track of which tile has been opened/viewed.";
        const double defOpacityOnClose = 1;
        public double OpacityOnClose
        {
            get
            {
                return GetDouble(attOpacityOnClose, defOpacityOnClose);
            }
            set { SetDouble(attOpacityOnClose, value); }
        }

        const string attResetOpacityOnClose = "ResetOpacityOnClose";
        const string annResetOpacityOnClose = "Time (in seconds) after which the opacity resets (through fade) on a tile " +
                                               "that has been opened and closed. If this value is 0 the opacity doesn't reset.";
        const int defResetOpacityOnClose = 0;
        public int ResetOpacityOnClose
        {
            get
            {
                return GetInt(attResetOpacityOnClose, defResetOpacityOnClose);
            }
            set { SetInt(attResetOpacityOnClose, value); }
        }

        const string attSingleTouch = "SingleTouch";
        const string annSingleTouch = "Starts the application in single touch mode.";
        const bool defSingleTouch = false;
        public bool SingleTouch
        {
            get { return GetBool(attSingleTouch, defSingleTouch); }
            set { SetBool(attSingleTouch, value); }
        }

        const string attStayOnTop = "StayOnTop";
        const string annStayOnTop = "Puts the window on top.";
        const bool defStayOnTop = true;
        public bool StayOnTop
        {
            get { return GetBool(attStayOnTop, defStayOnTop); }
            set { SetBool(attStayOnTop, value); }
        }

        const string attSingleInstance = "SingleInstance";
        const string annSingleInstance = "Allows only one instance of ZentaTra to be running.";
        const bool defSingleInstance = true;
        public bool SingleInstance
        {
            get { return GetBool(attSingleInstance, defSingleInstance); }
            set { SetBool(attSingleInstance, true); }
        }
        
        const string attPinCode = "PinCode";
        const string annPinCode = "Secures the ZentaTra so it can only be opened with the right pincode";
        const string defPinCode = "";
        public string PinCode
        {
            get { return GetString(attPinCode, defPinCode); }
            set { SetString(attPinCode, value); }
        }

        const string attAppBasePath = "AppBasePath";
        const string annAppBasePath= "Folder where applications that can be started from the ZentaTra can be found. The path is relative to the location of the configfile.";
        const string defAppBasePath = "App";
        public string AppBasePath
        {
            get { return GetString(attAppBasePath, defAppBasePath); }
            set { SetString(attAppBasePath, value); }
        }

        const string attAppButtonAlignment = "AppButtonAlignment";
        const string annAppButtonAlignment = "Defines the place for the app button on a tile." +
                                          " Options are Left, Center or Right (default). Note: Center may cause conflicts with other buttons.";
        const string defAppButtonAlignment = "Right";
        const string lstAppButtonAligment = "Left|Center|Right";
        public string AppButtonAlignment
        {
            get { return GetString(attAppButtonAlignment, defAppButtonAlignment); }
            set { SetString(attAppButtonAlignment, value); }
        }

        const string attCredits = "Credits";
        const string annCredits = "Line of text on the background";
        const string defCredits = "";
        public string Credits
        {
            get { return GetString(attCredits, defCredits); }
            set { SetString(attCredits, value); }
        }

        const string attCreditsPlacing = "CreditsPlacing";
        const string annCreditsPlacing = "Places the credits line appears";
        const string defCreditsPlacing = "TopBottom";
        const string lstCreditsPlacing = "Bottom|TopBottom|LeftRight|All";
        public string CreditsPlacing
        {
            get { return GetString(attCreditsPlacing, defCreditsPlacing); }
            set { SetString(attCreditsPlacing, value); }
        }

        const string attCreditsFont = "CreditsFont";
        const string annCreditsFont = "Font for the credits line";
        const string defCreditsFont = "Segoe UI";
        public string CreditsFont
        {
            get { return GetString(attCreditsFont, defCreditsFont); }
            set { SetString(attCreditsFont, value); }
        }

        const string attCreditsSize = "CreditsSize";
        const string annCreditsSize = "Text size for the credits line";
        const int defCreditsSize = 16;
        public int CreditsSize
        {
            get { return GetInt(attCreditsSize, defCreditsSize); }
            set { SetInt(attCreditsSize, value); }
        }

        const string attCreditsColor = "CreditsColor";
        const string annCreditsColor = "Color of the credits line - can also be used to set opacity";
        const string defCreditsColor = "#A0FFFFFF";
        public string CreditsColor
        {
            get { return GetString(attCreditsColor, defCreditsColor); }
            set { SetString(attCreditsColor, value); }
        }

        const string attVolume = "Volume";
        const string annVolume = "+Changes the volume of the tile media and background sound. Range is 0 - 100.";
        const int defVolume = 70;
        public int Volume
        {
            get { return GetInt(attVolume, defVolume); }
            set { SetInt(attVolume, value); }
        }

        /// <summary>
        /// Squares the volume as a fraction: Volume 70 gives 0.49, 50 gives 0.25 and 100 gives 1.
        /// </summary>
        public double CalcVolume
        {
            get { return (this.Volume / 100.0) * (this.Volume / 100.0); }
        }

        const string attVolumeVisible = "VolumeVisible";
        const string annVolumeVisibile = "Shows volume sliders at the short sides of the screen.";
        const bool defVolumeVisible = false;
        public bool VolumeVisible
        {
            get { return GetBool(attVolumeVisible, defVolumeVisible); }
            set { SetBool(attVolumeVisible, value); }
        }

        const string attVideoSliderVisible = "VideoSliderVisible";
        const string annVideoSliderVisible = "Shows a slider to scrub through a video.";
        const bool defVideoSliderVisible = false;
        public bool VideoSliderVisible
        {
            get { return GetBool(attVideoSliderVisible, defVideoSliderVisible); }
            set { SetBool(attVideoSliderVisible, value); }
        }

        const string attJukeboxEnabled = "JukeboxEnabled";
        const string annJukeboxEnabled = "Toggles the jukebox setting which continuously plays a random media file from the ZentaTra";
        const bool defJukeboxEnabled = false;
        public bool JukeboxEnabled
        {
            get { return GetBool(attJukeboxEnabled, defJukeboxEnabled); }
            set { SetBool(attJukeboxEnabled, value); }
        }

        const string attSpeedRatio = "SpeedRatio";
        const string annSpeedRatio = "Changes the speed of media playback. If this is set to a volume other then 1, a toggle button " +
                                     "will make it possible to switch between normal and alternative speed.";
        const double defSpeedRatio = 1;
        public double SpeedRatio
        {
            get { return GetDouble(attSpeedRatio, defSpeedRatio); }
            set { SetDouble(attSpeedRatio, value); }
        }

        const string attSpeedButtonVisible = "SpeedButtonVisible";
        const string annSpeedButtonVisible = "Only visible if SpeedRation is not 1. Shows a button to toggle the speed between the alternative and normal speedratio";
        const bool defSpeedButtonVisible = true;
        public bool SpeedButtonVisible
        {
            get { return GetBool(attSpeedButtonVisible, defSpeedButtonVisible); }
            set { SetBool(attSpeedButtonVisible, value); }
        }

        const string attOpenFromScroll = "OpenFromScroll";
        const string annOpenFromScroll = "Replaces the tile grid for a scrolling list at the bottom side of the screen.";
        const bool defOpenFromScroll = false;
        public bool OpenFromScroll
        {
            get { return GetBool(attOpenFromScroll, defOpenFromScroll); }
            set { SetBool(attOpenFromScroll, value); }
        }


        const string attWrapScroll = "WrapScroll";
        const string annWrapScroll = "Wraps the scrolling list, so it never ends.";
        const bool defWrapScroll = false;
        public bool WrapScroll
        {
            get { return GetBool(attWrapScroll, defWrapScroll); }
            set { SetBool(attWrapScroll, value); }
        }

        const string attScrollSize = "ScrollSize";
        const string annScrollSize = "Size of items in the scroll list.";
        const int defScrollSize = 192;
        public int ScrollSize
        {
            get { return GetInt(attScrollSize, defScrollSize); }
            set { SetInt(attScrollSize, value); }
        }
        const string attScrollPosition = "ScrollPosition";
        const string annScrollPosition = "Place of the scroll list.";
        const string defScrollPosition = "Bottom";
        const string lstScrollPosition = "Top|Bottom|Center";
        public string ScrollPosition
        {
            get { return GetString(attScrollPosition, defScrollPosition); }
            set { SetString(attScrollPosition, value); }
        }

        const string attAutoScroll = "AutoScroll";
        const string annAutoScroll = "Makes the scroll list scroll automatically.";
        const bool defAutoScroll = true;
        public bool AutoScroll
        {
            get { return GetBool(attAutoScroll, defAutoScroll); }
            set { SetBool(attAutoScroll, value); }
        }

        const string attScrollSpeed = "ScrollSpeed";
        const string annScrollSpeed = "Speed modifier for the scroll list. Only used if AutoScroll is true. ";
        const double defScrollSpeed = 1;
        public double ScrollSpeed
        {
            get { return GetDouble(attScrollSpeed, defScrollSpeed); }
            set { SetDouble(attScrollSpeed, value); }
        }

        const string attTextType = "TekstType|TextType";
        const string annTextType = "[Obsolete] Used to indicate whether text was rendered or loaded from an image. " +
                                   "The second option is only available for backward compatitibility";
        const string defTextType = "render";
        public String GetTextType
        {
            get { return GetString(attTextType, defTextType); }
            set { SetString(attTextType, value); }
        }

        const string attFontName = "FontName";
        const string annFontName = "Fontfamily of the info text.";
        const string defFontName = "Segoe UI";
        public string FontName
        {
            get { return GetString(attFontName, defFontName); }
            set { SetString(attFontName, value); }
        }

        const string attFontWeight = "FontWeight";
        const string annFontWeight = "Fontweight of the info text.";
        const string defFontWeight = "Regular";
        const string lstFontWeight = "Light|Regular|DemiBold|Bold|ExtraBold";
        public string FontWeight
        {
            get {return GetString(attFontWeight, defFontWeight);}
            set { SetString(attFontWeight, value); }
        }

        const string attTextFront = "TextFront";
        const string annTextFront = "Color of the info text.";
        const string defTextFront = "#ffffff";
        public string TextFront
        {
            get { return GetString(attTextFront, defTextFront); }
            set { SetString(attTextFront, value); }
        }

        const string attTextBack = "TextBack";
        const string annTextBack = "Background color of the info text area.";
        const string defTextBack = "#000000";
        public string TextBack
        {
            get { return GetString(attTextBack, defTextBack); }
            set { SetString(attTextBack, value); }
        }

        /// <summary>
        /// Read from SubText or DropText, with DropText winning; writes go to DropText.
        /// </summary>
        const string attDropText = "SubText|DropText";
        const string annDropText = "Puts the info text beneath the tile.";
        const bool defDropText = true;
        public bool DropText
        {
            get { return GetBool(attDropText, defDropText); }
            set { SetBool(attDropText, value); }
        }

        const string attScrollableText = "ScrollableText";
        const string annScrollableText = "Makes large blocks of text scrollable.";
        const bool defScrollableText = false;
        public bool isScrollableText
        {
            get { return GetBool(attScrollableText, defScrollableText); }
            set { SetBool(attScrollableText, value); }
        }

        const string attTextAlignment = "TextAlignment";
        const string annTextAlignment = "Sets the alignment of the info text.";
        const string defTextAlignment = "Left";
        const string lstTextAlignment = "Left|Right|Center|Justify|L|R|C|J";
        public string TextAlignment
        {
          get { return GetString(attTextAlignment, defTextAlignment); }
          set { SetString(attTextAlignment, value); }          
        }


        const string attTextBorderColor = "TextBorderColor";
        const string annTextBorderColor = "Color of the border around a text area - if different from the color of the text";
        const string defTextBorderColor = "[TextFront]";
        public string TextBorderColor
        {
            // An unset border color follows TextFront, whose own default is white.
            get { return GetString(attTextBorderColor, this.TextFront); }
            set { SetString(attTextBorderColor, value); }
        }

        const string attTextBorderWidth = "TextBorderWidth";
        const string annTextborderWidth = "Width of the border around a text area";
        const int defTextBorderWidth = 2;
        public int TextBorderWidth
        {
            get { return GetInt(attTextBorderWidth, defTextBorderWidth); }
            set { SetInt(attTextBorderWidth, value); }
        }


        const string attRelTextMargin = "RelTextMargin";
        const string annRelTextMargin = "Changes the width of the text block. The base margin is 24, which is multiplied by this value.";
        const double defRelTextMargin = 1;
        public double RelTextMargin
        {
            get { return GetDouble(attRelTextMargin, defRelTextMargin); }
            set { SetDouble(attRelTextMargin, value); }
        }

        const string attTextOpacity = "TextOpacity";
        const string annTextOpacity = "Opacity of the info text (or image).";
        const double defTextOpacity = 0.9;
        public double TextOpacity
        {
            get { return GetDouble(attTextOpacity, defTextOpacity); }
            set { SetDouble(attTextOpacity, value); }
        }

        const string attNumbered = "Numbered";
        const string annNumbered = "Special mode where all tiles are numbered. The numbers are visible on both open and closed tiles.";
        const bool defNumbered = false;
        public bool Numbered
        {
            get { return GetBool(attNumbered, defNumbered); }
            set { SetBool(attNumbered, value); }
        }

        const string attNumberSize = "NumberSize";
        const string annNumberSize = "Size of the numbers which are visible if Numbered is true.";
        const int defNumberSize = 20;
        public int GetNumberSize
        {
            get { return GetInt(attNumberSize, defNumberSize); }
            set { SetInt(attNumberSize, value); }
        }

        const string attNumberColor = "NumberColor";
        const string annNumberColor = "Colour of the numbers which are visible if Numbered is true.";
        const string defNumberColor = "#ffffff";
        public string GetNumberColor
        {
            get { return GetString(attNumberColor, defNumberColor); }
            set { SetString(attNumberColor, value); }
        }

        const string attNumberShadow = "NumberShadow";
        const string annNumberShadow = "Adds a shadow to the numbers which are visible if Numbered is true. Value should be between 0 and 1. A value of 0,25 gives a subtle shadow. " +
                                        "This may affect the performance, especially during the intro animation.";
        const double defNumberShadow = 0;
        public double NumberShadow
        {
            get { return GetDouble(attNumberShadow, defNumberShadow); }
            set { SetDouble(attNumberShadow, value); }
        }

        const string attTitleFont = "TitleFont";
        const string annTitleFont = "Font family of the titles on unopened tiles.";
        const string defTitleFont = "Segoe UI";
        public string TitleFont
        {
            get { return GetString(attTitleFont, defTitleFont); }
            set { SetString(attTitleFont, value); }
        }

        const string attTitleFontSize = "TitleFontSize";
        const string annTitleFontSize = "Size of the titles on unopened tiles.";
        const int defTitleFontSize = 20;
        public double TitleFontSize
        {
            // Divided by the toolbox DPI factor, so 20 with a factor of 1.25 gives 16. The setter
            // truncates the value to an integer and stores it as given.
            get { return GetDouble(attTitleFontSize, defTitleFontSize)/ZentaTraToolbox.DPIFactor; }
            set { SetDouble(attTitleFontSize, (int)value); }
        }

        const string attTitleFontWeight = "TitleFontWeight";
        const string annTitleFontWeight = "Fontweight of the titles on unopened tiles.";
        const string defTitleFontWeight = "Regular";
        const string lstTitleFontWeight = "Light|Regular|DemiBold|Bold|ExtraBold";
        public string TitleFontWeight
        {
            get { return GetString(attTitleFontWeight, defTitleFontWeight); }
            set { SetString(attTitleFontWeight, value); }
        }

        const string attTitleColor = "TitleColor";
        const string annTitleColor = "Colour of the titles on unopened tiles.";
        const string defTitleColor = "#ffffff";
        public String TitleColor
        {
            get { return GetString(attTitleColor, defTitleColor); }
            set { SetString(attTitleColor, value); }
        }

        const string attTitleBackground = "TitleBackground";
        const string annTitleBackground = "Background color of a title";
        const string defTitleBackground = "#00000000";
        public string TitleBackground
        {
            get { return GetString(attTitleBackground, defTitleBackground); }
            set { SetString(attTitleBackground, value); }
        }

        const string attTitlePadding = "TitlePadding";
        const string annTitlePadding = "Room around the text that shows the background (only if a TitleBackground is declared)";
        const double defTitlePadding = 8;
        public double TitlePadding
        {
            get { return GetDouble(attTitlePadding, defTitlePadding); }
            set { SetDouble(attTitlePadding, value); }
        }

        const string attTitleShadow = "TitleShadow";
        const string annTitleShadow = "Adds a shadow to the titles on unopened tiles. Value should be between 0 and 1. A value of 0.25 gives a subtle shadow. " +
                                       "This may affect the performance, especially during the intro animation.";
        const double defTitleShadow = 0;
        public double TitleShadow
        {
            get { return GetDouble(attTitleShadow, defTitleShadow); }
            set { SetDouble(attTitleShadow, value); }
        }

        const string attTitleAlignment = "TitleAlignment";
        const string annTitleAlignment = "Defines the place of the title on an unopened tile.";
        const string defTitleAlignment = "Center";
        const string lstTitleAlignment = "Top|Bottom|Left|Right|Center|TopLeft|TopRight|BottomLeft|BottomRight";
        public String TitleAlignment
        {
            get { return GetString(attTitleAlignment, defTitleAlignment); }
            set { SetString(attTitleAlignment, value); }
        }

        const string attTitleWidth = "TitleWidth";
        const string annTitleWidth = "Relative width of the text (in percentage).";
        const int defTitleWidth = 100;
        public int TitleWidth
        {
            get { return GetInt(attTitleWidth, defTitleWidth); }
            set { SetInt(attTitleWidth, value); }
        }

        const string attTitleOpacity = "TitleOpacity";
        const string annTitleOpacity = "Opacity of the title. (0-1)";
        const double defTitleOpacity = 1;
        public double TitleOpacity
        {
            get { return GetDouble(attTitleOpacity, defTitleOpacity); }
            set { SetDouble(attTitleOpacity, value); }
        }

        const string attTitleMargin = "TitleMargin";
        const string annTitleMargin = "Margin between the title and the tile edge.";
        const double defTitleMargin = 4;
        public double TitleMargin
        {
            get { return GetDouble(attTitleMargin, defTitleMargin); }
            set { SetDouble(attTitleMargin, value); }
        }

        const string attTitleVisibility = "TitleVisibility";
        const string annTitleVisibility = "Defines when the text is visible.";
        const string defTitleVisibility = "OnClosed";
        const string lstTitleVisibility = "OnClosed|OnOpened|Always";
        public String TitleVisibility
        {
            get { return GetString(attTitleVisibility, defTitleVisibility); }
            set { SetString(attTitleVisibility, value); }
        }

        const string attTitleContentAlignment = "TitleContentAlignment";
        const string annTitleContentAlignment = "Text alignment within the text block.";
        const string defTitleContentAlignment = "Center";
        const string lstTitleContentAlignment = "Left|Right|Center";
        public String TitleContentAlignment
        {
            get { return GetString(attTitleContentAlignment, defTitleContentAlignment); }
            set { SetString(attTitleContentAlignment, value); }
        }

        const string attTitlePlaceHolder = "TitlePlaceHolder";
        const string annTitlePlaceHolder = "Placeholder text that is is shown when the text is supposedly invisible as defined in the TitleVisibility";
        const string defTitlePlaceHolder = "";
        public string TitlePlaceHolder
        {
            get { return GetString(attTitlePlaceHolder, defTitlePlaceHolder); }
            set { SetString(attTitlePlaceHolder, value); }
        }

        const string attTitlePlaceHolderFontSize = "TitlePlaceHolderFontSize";
        const string annTitlePlaceHolderFontSize = "Font size for the placeholder text, if such a text is defined.";
        const int defTitlePlaceHolderFontSize = 40;
        public int TitlePlaceHolderFontSize
        {
            get { return GetInt(attTitlePlaceHolderFontSize, defTitlePlaceHolderFontSize); }
            set { SetInt(attTitlePlaceHolderFontSize, value); }
        }

        const string attShowInputTitle = "ShowInputTitle";
        const string annShowInputTitle = "Shows the title of an input item (if there is any) as title, overwriting any defined title text.";
        const bool defShowInputTitle = true;
        public bool ShowInputTitle
        {
            get { return GetBool(attShowInputTitle, defShowInputTitle); }
            set { SetBool(attShowInputTitle, value); }
        }

        const string attTitleScaling = "TitleScaling";
        const string annTitleScaling = "Toggles the scaling of the title when the size of the tile changes.";
        const bool defTitleScaling = true;
        public bool TitleScaling
        {
            get { return GetBool(attTitleScaling, defTitleScaling); }
            set { SetBool(attTitleScaling, value); }
        }

        const string attFlip = "DoubleSided";
        const string annFlip = "Makes all tiles double sided. The idle animation will alternate between the two sides.";
        const bool defFlip = false;
        /// <summary>
        /// Stored in the XML as the DoubleSided attribute.
        /// </summary>
        public bool IsFlip
        {
            get { return GetBool(attFlip, defFlip); }
            set { SetBool(attFlip, value); }
        }

        const string attFrontViewOnly = "FrontViewOnly";
        const string annFrontViewOnly = "[Obsolete - use DoubleSidedViewMode] Doubled side items always open to the front side.";
        const bool defFrontViewOnly = false;
        public bool FrontViewOnly
        {
            get { return GetBool(attFrontViewOnly, defFrontViewOnly); }
            set { SetBool(attFrontViewOnly, value); }
        }

        const string attBackViewOnly = "BackViewOnly";
        const string annBackViewOnly = "[Obsolete - use DoubleSidedViewMode] Double sided items always open to the back side.";
        const bool defBackViewOnly = false;
        public bool BackViewOnly
        {
            get { return GetBool(attBackViewOnly, defBackViewOnly); }
            set { SetBool(attBackViewOnly, value); }
        }

        const string attFlipViewMode = "DoubleSidedViewMode";
        const string annFlipViewMode = "Determins which side of the tile is shown when it opens. Options are front view only, back view only and mixed.";
        const string defFlipViewMode = "Mixed";
        const string lstFlipViewMode = "FrontView|BackView|Mixed";
        public string FlipViewMode
        {
            get { return GetString(attFlipViewMode, defFlipViewMode); }
            set { SetString(attFlipViewMode, value); }
        }

        const string attStayOnPage = "StayOnPage";
        const string annStayOnPage = "Limits access of tiles with a webview to the target page. Only relevant in the Pro version.";
        const bool defStayOnPage = false;
        public bool StayOnPage
        {
            // bool.Parse accepts only true or false, in any letter case, and throws on anything
            // else. An absent attribute reads as false.
            get { return bool.Parse(GetString(attStayOnPage, "false")); }
        }

        const string attStayOnDomain = "StayOnDomain";
        const string annStayOnDomain = "Limits access of tiles with a webview to the target domain. Only relevant in the Pro version.";
        const bool defStayOnDomain = true;
        public bool StayOnDomain
        {
            get { return bool.Parse(GetString(attStayOnDomain, "false")); }
        }

        const string attFixedDocMargin = "FixedDocMargin";
        const string annFixedDocMargin = "Defines whether the spacing between images in a collection should be fixed or not. " +
                                          "With variable margins the images will be spaced evenly to fit one image in the tile area.";
        const bool defFixedDocMargin = false;
        public bool FixedDocMargin()
        {
            return GetBool(attFixedDocMargin, defFixedDocMargin);
        }

        const string attFixedDocMultiplier = "FixedDocMultiplier";
        const string annFixedDocMultiplier = "Defines the width of the scroll window in the tile, compared to the first image. " +
                                               "Only works if FixedDocMargin is true. This makes it possible to show two or more images " +
                                               "at the same time (or show a part of the next image).";
        const double defFixedDocMultiplier = 1;
        public double FixedDocMultiplier()
        {
            return GetDouble(attFixedDocMultiplier, defFixedDocMultiplier);
        }

        const string attLogoOpacity = "ShowLogo|LogoOpacity";
        const string annLogoOpacity = "Changes the visibitly (opacity) of the corner logos. Value ranges from 0 to 100.";
        const double defLogoOpacity = 1;
        /// <summary>
        /// Read from LogoOpacity or the older ShowLogo, with LogoOpacity winning when both are set.
        /// </summary>
        public double LogoOpacity
        {
            get { return GetDouble(attLogoOpacity, defLogoOpacity); }
            set { SetDouble(attLogoOpacity, value); }
        }

        const string attLogoMargin = "LogoMargin";
        const string annLogoMargin = "Distance between logos and corners.";
        const int defLogoMargin = 0;
        public int LogoMargin
        {
            get { return GetInt(attLogoMargin, defLogoMargin); }
            set { SetInt(attLogoMargin, value); }
        }

        const string attLogoStyle = "LogoStyle";
        const string annLogoStyle = "Switches the way (place and size) the logos are shown. Default is corner logos. " +
                                     "Only other option is 'Top' which shows one large logo at the top of the screen.";
        const string defLogoStyle = "";
        public string LogoStyle
        {
            get { return GetString(attLogoStyle, defLogoStyle); }
            set { SetString(attLogoStyle, value); }
        }

        const string attLogoOnTop = "LogoOnTop";
        const string annLogoOnTop = "Puts the logos over the tile, so they are always visible.";
        const bool defLogoOnTop = false;
        public bool LogoOnTop
        {
            get { return GetBool(attLogoOnTop, defLogoOnTop); }
            set { SetBool(attLogoOnTop, value); }
        }

        const string attOpenTime = "OpenTime";
        const string annOpenTime = "+Time in seconds a tile stays upon when it not touched. Resets after a touch.";
        const int defOpenTime = 60;
        public int OpenTime
        {
            get { return GetInt(attOpenTime, defOpenTime); }
            set { SetInt(attOpenTime, value); }
        }

        const string attThumbs = "Thumbs";
        const string annThumbs = "[Obsolete]Flag that indicates if images are loaded from a 'Thumbs' folder with smaller image versions. " +
                                  "Speeds up the loading of large ZentaTras with large images. Since v3.3 the existence of thumbnail images is automatically detected from the existence of a 'Thumbs' folder.";
        const bool defThumbs = false;
        public bool hasThumbs
        {
            get { return GetBool(attThumbs, defThumbs); }
            set { SetBool(attThumbs, value); }
        }

        const string attFullSize = "FullSize";
        const string annFullSize = "Flag that indicates if extra large versions of the images are loaded from a FullSize folder when a tile is opened." +
                                     " Necessary with high resolution images in large ZentaTras.";
        const bool defFullSize = false;
        public bool hasFullSize
        {
            get {return GetBool(attFullSize, defFullSize); }
            set { SetBool(attFullSize, value); }
        }

        const string attOpenToCenter = "OpenToCenter";
        const string annOpenToCenter = "[Redundant - use OpenOptions] Opens a tile larger than normal, at the center of the " +
                                       "screen and oriented the right side up. Mainly useful in combination with Vertical mode.";
        const bool defOpenToCenter = false;
        public bool OpenToCenter
        {
            get { return GetBool(attOpenToCenter, defOpenToCenter); }
            set { SetBool(attOpenToCenter, value); }
        }

        const string attRelOpenSize = "RelOpenSize";
        const string annRelOpenSize = "Relative size of an open tile (in percentage). Note: only works if OpenOption is Center or Presentation.";
        const int defRelOpenSize = 0;
        public int RelOpenSize
        {
            get { return GetInt(attRelOpenSize, defRelOpenSize); }
            set { SetInt(attRelOpenSize, value); }
        }

        const string attButtonStyle = "ButtonStyle";
        const string annButtonStyle = "+Icon set used for the tile buttons.";
        const string defButtonStyle = "";
        const string lstButtonStyle = "|_Old|_White|_Red";
        /// <summary>
        /// Builds the resource folder from ButtonStyle: empty gives /Resources/, and "_Red" gives
        /// /Resources/_Red/. Setting this property sets ButtonStyle.
        /// </summary>
        public string ResourceType
        {
            get
            {
                if (this.ButtonStyle == "")
                    return "/Resources/";
                else
                    return "/Resources/"+this.ButtonStyle+"/";
            }
            set { SetString(attButtonStyle, value); }
        }
        public string ButtonStyle
        {
            get { return GetString(attButtonStyle, defButtonStyle); }
            set { SetString(attButtonStyle, value); }
        }

        const string attTileButtonSize = "ButtonSize";
        const string annTileButtonSize = "+Size of the tile buttons.";
        const int defTileButtonSize = 32;
        /// <summary>
        /// Tile button size is stored as ButtonSize on the root; Button elements use their own Size
        /// attribute instead.
        /// </summary>
        public int TileButtonSize
        {
            get { return GetInt(attTileButtonSize, defTileButtonSize); }
            set { SetInt(attTileButtonSize, value); }
        }

        const string attButtonOpacity = "ButtonOpacity";
        const string annButtonOpacity = "Opacity of the tile buttons.";
        const double defButtonOpacity = 0.7;
        public double ButtonOpacity
        {
            get { return GetDouble(attButtonOpacity, defButtonOpacity); }
            set { SetDouble(attButtonOpacity, value); }
        }
        
        const string attButtonMargin = "ButtonMargin";
        const string annButtonMargin = "Margin between the buttons on the tiles and the edge. This can be a negative value, placing the buttons (partly) outside the tile.";
        public const double defButtonMargin = 8;
        public double ButtonMargin
        {
            get {return GetDouble(attButtonMargin, defButtonMargin); }
            set { SetDouble(attButtonMargin, value); }
        }

        const string attGlowButton = "GlowButton";
        const string annGlowButton = "Puts a glow effect around a selected language button," +
                                      " useful for buttons that are not round. The alternative is a white on black ring";
        const bool defGlowButton = false;
        public bool GlowButton
        {
            get { return GetBool(attGlowButton, defGlowButton);}
            set { SetBool(attGlowButton, value);}
        }

        const string attGlowSize = "GlowSize";
        const string annGlowSize = "Sets the size of the glow effect on a selected language button.";
        const double defGlowSize = 8;
        public double GlowSize
        {
            get { return GetDouble(attGlowSize, defGlowSize);}
            set { SetDouble(attGlowSize, value);}
        }

        const string attRingMargin = "RingMargin";
        const string annRingMargin = "Difference between the size of the button and the ring around it.";
        const double defRingMargin = 1.6;
        public double RingMargin
        {
            get { return GetDouble(attRingMargin, defRingMargin); }
            set { SetDouble(attRingMargin, value); }
        }

        const string attRingThickness = "RingThickness";
        const string annRingThickness = "Thickness of the ring.";
        const double defRingThickness = 1;
        public double RingThickness
        {
            get { return GetDouble(attRingThickness, defRingThickness);}
            set { SetDouble(attRingThickness, value);}
        }


        const string attAvailableLanguages = "AvailableLanguages";
        const string annAvailableLanguages = "Pipe delimited list of available languages (codes)";
        const string defAvailableLanguages = "";
        public string AvailableLanguages
        {
            get {return GetString(attAvailableLanguages, defAvailableLanguages); }
            set { SetString(attAvailableLanguages, value); }
        }

        const string attLanguageButtons = "LanguageButtons";
        const string annLanguageButtons= "Show automatically generated language buttons.";
        const bool defLanguageButtons = true;
        public bool LanguageButtons
        {
            get {return GetBool(attLanguageButtons, defLanguageButtons);}
            set { SetBool(attLanguageButtons, value); }
        }

        const string attLanguageButtonLayout = "LanguageButtonLayout";
        const string annLanguageButtonLayout = "Placing of language buttons. Note: SideCenter workst best if there are no standard CloseButtons.";
        const string defLanguageButtonLayout = "CornerLeft";
        const string lstLanguageButtonLayout = "SideCenter,CornerLeft, CornerRight";
        public string LanguageButtonLayout
        {
            get { return GetString(attLanguageButtonLayout, defLanguageButtonLayout); }
            set { SetString(attLanguageButtonLayout, value); }
        }

        const string attTotalImage = "Totaal|TotalImage";
        const string annTotalImage = "Shows the complete image on an unopened tile.";
        const bool defTotalImage = false;
        /// <summary>
        /// Read from TotalImage or the older Totaal, with TotalImage winning when both are set.
        /// </summary>
        public bool TotalImage
        {
            get { return GetBool(attTotalImage, defTotalImage); }
            set { SetBool(attTotalImage, value); }
        }

        const string attTitle = "title";
        const string annTitle = "Optional title that is shown on an unopened tile. Can be defined in the root (for a copyright notice) or on a tile.";
        const string defTitle = "";
        public string GlobalTitle
        {
            get { return GetString(attTitle, defTitle); }
            set { SetString(attTitle, value); }
        }

        const string attShowInfo = "ShowInfo";
        const string annShowInfo = "Flag that defines whether the text area will be shown right after opening a tile.";
        const bool defShowInfo = false;
        public bool ShowInfo
        {
            get { return GetBool(attShowInfo, defShowInfo); }
            set { SetBool(attShowInfo, value); }
        }

        const string attTransparent = "Transparent";
        const string annTransparent = "Makes the background of a tile transparent. This can be defined in the root or for each tile." +
                                      " Note: this will cancel the border setting (a transparent tile has no border).";
        const bool defTransparent = false;
        public bool Transparent
        {
            get { return GetBool(attTransparent, defTransparent); }
            set { SetBool(attTransparent, value); }
        }

        const string attTileBackgroundColor = "TileBackgroundColor";
        const string annTileBackgroundColor = "Background colour of a transparent tile.";
        const string defTileBackgroundColor = "#00000000";
        public string TileBackgroundColor
        {
            get { return GetString(attTileBackgroundColor, defTileBackgroundColor); }
            set { SetString(attTileBackgroundColor, value); }
        }

        const string attTileShadowSize = "TileShadowSize";
        const string annTileShadowSize = "Adds a shadow to the tiles and sets the size. Note: a larger size will dramatically affect performance.";
        const double defTileShadowSize = 0;
        public double TileShadowSize
        {
            get { return GetDouble(attTileShadowSize, defTileShadowSize); }
            set { SetDouble(attTileShadowSize, value); }
        }

        const string attInputTemplate = "InputTemplate";
        const string annInputTemplate = "Template for the layout and data of an input item.";
        const string defInputTemplate = "";
        public string InputTemplate
        {
            get { return GetString(attInputTemplate, defInputTemplate); }
            set { SetString(attInputTemplate, value); }
        }

        const string attInputFontSize = "InputFontSize";
        const string annInputFontSize = "Size of the text on an input item.";
        const int defInputFontSize = 12;
        public int InputFontSize
        {
            get { return GetInt(attInputFontSize, defInputFontSize); }
            set { SetInt(attInputFontSize, value); }
        }

        const string attInputCaptionFontSize = "InputCaptionFontSize";
        const string annInputCaptionFontSize = "Size of the text on the captions. This overrides the InputFontSize.";
        const int defInputCaptionFontSize = 12;
        public int InputCaptionFontSize
        {
            // An unset caption size follows InputFontSize, whose default is 12.
            get { return GetInt(attInputCaptionFontSize, this.InputFontSize); }
            set { SetInt(attInputCaptionFontSize, value); }
        }

        const string attFontSize = "FontSize";
        const string annFontSize = "+Size of the info text.";
        const int defFontSize = 12;
        public double FontSize
        {
            // Multiplied by the DPI factor, so 12 with a factor of 1.25 gives 15.
            get { return GetDouble(attFontSize, defFontSize) * ZentaTraToolbox.DPIFactor; }
            set { SetDouble(attFontSize, value); }
        }

        const string attMaxSize= "MaxSize";
        const string annMaxSize = "Maximum size a tile can be stretched to. By default this is slightly smaller than the screen size";
        public int MaxSize
        {
            // The default comes from the item toolbox's maximum size, truncated to an integer.
            get { return GetInt(attMaxSize, (int)ItemToolbox.maxSize); }
            set { SetInt(attMaxSize, value); }
        }

        const string attOpenOptions= "OpenOptions";
        const string annOpenOptions = "Changes the way tiles open. There are several options: "+
            "• Center - tiles open extra large (200%) at the center of the screen, at more or less level (vertical) orientation. "+
            "• Half - tiles open on their half of the screen. "+
            "• Crossed - tiles open on the other half of the screen. "+
            "• CrossedTop - sames as Crossed, on the top half of the screen. "+
            "• CrossedBottom - sames as Crossed, on the botttom half of the screen. "+
            "• Medium - tiles open at medium size (125%), towards the center. " +
            "• Large - tiles open large (175%), near the center of the screen at a random angle. "+
            "• ExtraLarge - tiles open large (225%), near the center of the screen at a random angle. "+
            "• TwoThird - tiles open large (max. two thirds of the height or width of the screen)" +
            "  , at the center of the screen (or a bit higher if they have text) at more or less level (vertical) orientation. "+
            "• Presentation - tiles open extra large (300%) at the center of the screen, at more or less level (vertical) orientation.";
        const string defOpenOptions = "";
        const string lstOpenOptions = "Center|Half|Crossed|CrossedTop|CrossedBottom|Medium|Large|ExtraLarge|TwoThird|Presentation";
        public string OpenOptions
        {
            get
            {
                return GetString(attOpenOptions, defOpenOptions);
            }
            set { SetString(attOpenOptions, value); }
        }

        const string attRotateItem = "RotateItem";
        const string annRotateItem = "Toggles the idle animation with rotating items.";
        const bool defRotateItem = true;
        public bool RotateItem
        {
            get { return GetBool(attRotateItem, defRotateItem); }
            set { SetBool(attRotateItem, value); }
        }


        const string attFixedRotation = "FixedRotation";
        const string annFixedRotation = "Defines the angle of the rotation in the idle animation. Normally this should be a multiple of 90°.";
        const int defFixedRotation = -1;
        public int FixedRotation
        {
            get { return GetInt(attFixedRotation, defFixedRotation); }
            set { SetInt(attFixedRotation, value); }
        }

        const string attFixedOpenRotation = "FixedOpenRotation";
        const string annFixedOpenRotation = "Defines the angle of the tile when opened. Especially (or only) useful in combination with fixed rotation.";
        const int defFixedOpenRotation = -1;
        public int FixedOpenRotation
        {
            get { return GetInt(attFixedOpenRotation, defFixedOpenRotation); }
            set { SetInt(attFixedOpenRotation, value); }
        }

        const string attAlignOpenRotation = "AlignOpenRotation";
        const string annAlignOpenRotation = "Aligns the rotation on an opened tile with the rotation on the tile when closed. Especially usefull in combination with fixed rotation.";
        const bool defAlignOpenRotation = false;
        public bool AlignOpenRotation
        {
            get { return GetBool(attAlignOpenRotation, defAlignOpenRotation); }
            set { SetBool(attAlignOpenRotation, value); }
        }

        const string attLanguage = "Language";
        const string annLanguage = "Selected language";
        const string defLanguage = "";
        public string Language
        {
            get { return GetString(attLanguage, defLanguage); }
            set { SetString(attLanguage, value); }
        }
        #endregion

        #region Item Getters and Setters
        // attribute Name = naam
        const string attName = "naam|name";
        const string annName = "Item name, only used internally as identifier.";
        const string defName = "";
        public string GetItemName(int nr)
        {
            // Tiles are numbered from 1. For a tile number that does not exist, the root's name is
            // returned.
            return GetString(nr, "naam|name", defName);
        }

        #region Item: Type
        // attribute T-Type = soort
        const string attType = "soort|type";
        const string annType = "Type of tile item.";
        const string defType = "image";
        const string lstType = "image|media|doc|list|form|quiz|scroll|web|input";
        /// <summary>
        /// The checks below test whether the type appears as text inside a '|' list, so video, film
        /// and media all count as media and plaatje counts as image.
        /// </summary>
        public string GetItemType(int nr) { return GetString(nr, attType, defType); }
        public const string vlTypeImage = "plaatje|image";
        public bool GetItemTypeIsImage(int nr) { return ConfigReader.vlTypeImage.Contains(GetItemType(nr)); }
        public const string vlTypeMedia = "video|film|media";
        public bool GetItemTypeIsVideo(int nr) { return ConfigReader.vlTypeMedia.Contains(GetItemType(nr)); }
        public const string vlTypeDoc = "doc";
        public bool GetItemTypeIsDoc(int nr) { return ConfigReader.vlTypeDoc.Contains(GetItemType(nr)); }
        public const string vlTypeForm = "lijst|list|form";
        public bool GetItemTypeIsQuiz(int nr) { return ConfigReader.vlTypeQuiz.Contains(GetItemType(nr)); }
        public const string vlTypeQuiz = "quiz";
        public bool GetItemTypeIsScroll(int nr) { return ConfigReader.vlTypeScroll.Contains(GetItemType(nr)); }
        public const string vlTypeScroll = "scroll";
        public bool GetItemTypeIsWeb(int nr) { return ConfigReader.vlTypeWeb.Contains(GetItemType(nr)); }
        public const string vlTypeWeb = "web";
        public bool GetItemTypeIsForm(int nr) { return ConfigReader.vlTypeForm.Contains(GetItemType(nr)); }
        public const string vlTypeInput = "input";
        public bool GetItemTypeIsInput(int nr) { return ConfigReader.vlTypeInput.Contains(GetItemType(nr)); }
        #endregion

        #region Item: Content
        // attribute Content = fName
        const string attContent = "content";
        const string annContent = "Content file for the tile. The file type depends on the tile type.";
        const string defContent= "";
        public string GetContentFileName(int nr)
        {
            return GetString(nr, attContent, defContent);
        }
        /// <summary>
        /// -1 selects a fixed file in ContentDir. Media tiles resolve against MediaDir, doc tiles
        /// against DocDir and all others against ContentDir; type film with content a.mp4, for
        /// example, gives MediaDir\a.mp4.
        /// </summary>
        public string GetContentFilePath(int nr)
        {
            string fn = "";
            if (nr == -1)
            {
                fn = Path.Combine(this.ContentDir, "toets.png");
            }
            else
            { 
                string vn = GetContentFileName(nr);
                if (this.GetItemTypeIsVideo(nr))
                {
                    fn = Path.Combine(this.MediaDir, vn);
                }
                else if (this.GetItemTypeIsDoc(nr))
                {
                    fn = Path.Combine(this.DocDir, vn);
                }
                else
                {
                    fn = Path.Combine(this.ContentDir, vn);
                }
            }
            return fn;
        }
        #endregion

        #region Item: Still (Image on unopened tile)
        // attribute Still = still
        const string attStill = "still";
        const string annStill = "Image shown on unopened tile if the content type is not an image.";
        const string defStill = "";
        public string GetStillFileName(int nr)
        {
            // Reads the tile element directly, without the root fallback the other getters have,
            // so the tile must exist.
            return GetTile(nr).GetAttribute(attStill);
        }

        public string GetStillFilePath(int nr)
        {
            // An empty still name gives StillsDir itself.
            return Path.Combine(this.StillsDir, this.GetStillFileName(nr));
        }
        #endregion

        #region Item: Text
        // attribute Text = txt
        const string attText = "tekst|text";
        const string annText = "Text shown in the text area on or below the tile.";
        const string defText = "";
        public string GetTextContent(int nr)
        {
            return GetString(nr, ConfigReader.attText, defText);
        }

        /// <summary>
        /// The name passed is "tekst|text-" plus the lowercased language, for example
        /// "tekst|text-nl", which splits into tekst and text-nl. text-nl wins when it is set, then
        /// tekst, and otherwise the plain text from GetTextContent. The language comes from the
        /// tile or, if the tile has none, from the root.
        /// </summary>
        public string GetTranslatedTextContent(int nr)
        {
            return GetString(nr, ConfigReader.attText+"-"+this.GetLanguage(nr).ToLower(), this.GetTextContent(nr));
        }

        public string GetTextFilePath(int nr)
        {
            return Path.Combine(this.TextDir, this.GetTextContent(nr));
        }
        #endregion

        #region Item: WebURL
        // attribute Url = url
        const string attUrl = "url";
        const string annUrl = "[Obsolete] Path to the webpage that is shown in a web tile. The new option is to set the type to web, and define " +
                              "the url in Content, with the image defined as Still. Note: this only works in the Pro version.";
        const string defUrl = "";
        public string GetURL(int nr)
        {
            return GetString(nr, ConfigReader.attUrl, ConfigReader.defText);
        }
        #endregion

        #region Item: Original Content
        // attribute LineContent = org_content
        const string attOrgContent = "org_content";
        const string annOrgContent = "[Redundant] Original name of the content file. Only used for documentation.";
        const string defOrgContent = "";
        public string OriginalContent(int nr)
        {
            return GetString(nr, attOrgContent, defOrgContent);
        }
        #endregion

        #region Item: IsIcon
        // attribute IsIcon = is_icon
        const string attIsIcon = "IsIcon";
        const string annIsIcon = "[Redundant] Indicates if the tile image is used as icon. Only relevant in the online ZentaTra editor.";
        const bool defIsIcon = false;
        public bool IsIcon(int nr)
        {
            return GetBool(nr, attIsIcon, defIsIcon);
        }
        #endregion

        #region Item: Alignment (Image on unopened tile)
        // attributes Horizontal and Vertical Align
        const string attHorAlign = "hor_align";
        const string annHorAlign = "Horizontal alignment of the image on the tile, defining the cutout that is shown on an unopened tile.";
        const string defHorAlign = "Center";
        const string lstHorAlign = "Left|Right|Center";
        const string attVerAlign = "ver_align";
        const string annVerAlign = "Vertical alignment of the image on the tile, defining the cutout that is shown on an unopened tile.";
        const string defVerAlign = "Center";
        const string lstVerAlign = "Top|Bottom|Center";
        private const string vlAlignCenter = "Center";
        private const string vlAlignLeft = "Left";
        private const string vlAlignRight= "Right";
        private const string vlAlignTop = "Top";
        private const string vlAlignBottom= "Bottom";
        /// <summary>
        /// The comparison ignores case: "LEFT" gives Left and "right" gives Right, while anything
        /// else, including Center or a misspelling, gives Center.
        /// </summary>
        public HorizontalAlignment GetHorizontalAlignment(int nr)
        {
            HorizontalAlignment align;
            string HorAlign = GetString(nr, attHorAlign, defHorAlign).ToLower();
            if (HorAlign == ConfigReader.vlAlignLeft.ToLower())
            {
                align = HorizontalAlignment.Left;
            }
            else if (HorAlign == ConfigReader.vlAlignRight.ToLower())
            {
                align = HorizontalAlignment.Right;
            }
            else
            {
                align = HorizontalAlignment.Center;
            }
            return align;
        }

        /// <summary>
        /// Same rule vertically: Top, Bottom, or Center for anything else.
        /// </summary>
        public VerticalAlignment GetVerticalAlignment(int nr)
        {
            VerticalAlignment align;
            string VerAlign = GetString(nr, attVerAlign, defVerAlign).ToLower();
            if (VerAlign == ConfigReader.vlAlignTop.ToLower())
            {
                align = VerticalAlignment.Top;
            }
            else if (VerAlign ==  ConfigReader.vlAlignBottom.ToLower())
            {
                align = VerticalAlignment.Bottom;
            }
            else
            {
                align = VerticalAlignment.Center;
            }
            return align;
        }
        #endregion

        #region Item: Title
        public string GetTitle(int nr)
        {
            // A tile's own title overrides the root title, which serves as the default for every
            // tile.
            return GetString(nr, attTitle, this.GlobalTitle);
        }
        public void SetTitle(int nr, string value)
        {
            // For a tile number that does not exist, the root title is set instead.
            SetString(nr, attTitle, value);
        }
        #endregion

        #region Item: ShowInfo
        // attribute ShowInfo = text-on/off (bool)
        public bool ShowTileInfo(int nr)
        {
            return GetBool(nr, attShowInfo, this.ShowInfo);
        }
        #endregion

        #region Item: Transparent
        // attribute Transparent = transparent (bool)
        public bool IsTransparent(int nr)
        {
            return GetBool(nr, attTransparent, this.Transparent);
        }
        #endregion

        #region Item: TileBackgroundColor
        public string GetTileBackgroundColor(int nr)
        {
            return GetString(nr, attTileBackgroundColor, this.TileBackgroundColor);
        }
        #endregion

        #region Item: TileShadowSize
        public double GetTileShadowSize(int nr)
        {
            return GetDouble(nr, attTileShadowSize, this.TileShadowSize);
        }
        #endregion

        #region Item: Input Template
        public string GetInputTemplate(int nr)
        {
            return GetString(nr, attInputTemplate, this.InputTemplate);
        }
        #endregion

        #region Item: InputFontSize
        // attribute InputFontSize (number)
        public int GetInputFontSize(int nr)
        {
            return GetInt(nr, attInputFontSize, InputFontSize);
        }
        #endregion

        #region Item: InputCaptionFontSize
        // attribute InputCaptionFontSize (number)
        public int GetInputCaptionFontSize(int nr)
        {
            return GetInt(nr, attInputCaptionFontSize, InputCaptionFontSize);
        }
        #endregion

        #region Item: FontSize
        // attribute FontSize (number)
        public double GetFontSize(int nr)
        {
            return GetDouble(nr, attFontSize, FontSize);
        }
        #endregion

        #region Item: MaxSize
        // attribute MaxSize (number)
        public double GetMaxSize(int nr)
        {
            return GetDouble(nr, attMaxSize, MaxSize);
        }
        #endregion

        #region Item: OpenOptions
        // attribute OpenOptions (string)
        public string GetOpenOptions(int nr)
        {
            return GetString(nr, attOpenOptions, OpenOptions);
        }
        #endregion

        #region Item: TotalTileImage
        // attribute TotalTileImage (bool)
        public bool TotalTileImage(int nr)
        {
            return GetBool(nr, attTotalImage, this.TotalImage);
        }
        #endregion

        #region Item: IsVisible
        // attribute Visible (bool)
        const string attIsVisible = "Visible";
        const string annIsVisible = "Gives the option to hide tile.";
        const bool defIsVisible = true;
        public bool IsVisible(int nr)
        {
            return GetBool(nr, attIsVisible, defIsVisible);
        }
        #endregion

        #region Item: RotateItem
        // attribute RotateItem (bool)
        public bool RotateTileItem(int nr)
        {
            return GetBool(nr, attRotateItem, this.RotateItem);
        }
        #endregion

        #region Item: FixedRotation
        // attribute FixedRotation (int)
        public int FixedTileRotation(int nr)
        {
            // A tile value of -1 is returned as it is here; only an absent tile value falls back
            // to the root.
            return GetInt(nr, attFixedRotation, this.FixedRotation);
        }
        #endregion

        #region Item: FixedOpenRotation
        // attribute FixedOpenRotation (int)
        public int FixedTileOpenRotation(int nr)
        {
            // Any negative tile value, including the -1 used when none is set, falls back to the
            // root setting. Tile 90 gives 90; tile -1 with root 180 gives 180.
            int rot = GetInt(nr, attFixedOpenRotation, -1);
            if (rot < 0)
            {
                rot = this.FixedOpenRotation;
            }
            return rot;
        }
        #endregion

        #region Item: AlignOpenRotation
        // attribute AlignOpenRotation (bool)
        public bool AlignTileOpenRotation(int nr)
        {
            return GetBool(nr, attAlignOpenRotation, this.AlignOpenRotation);
        }
        #endregion

        // attribute FixPos     (bool)
        /// attribute FixedPosition  = GeradeGericht
        const string attFixedPosition = @"FixPos|FixedPosition";
        const string annFixedPosition = "Fixes the tile to its startup position. Only relevant in combination with StartRandom.";
        const bool defFixedPosition= false;
        public bool FixPos(int nr)
        {
            return GetBool(nr, attFixedPosition, defFixedPosition);
        }
        // attribute CanOpen     (bool)
        /// attribute CanOpen  = Openen
        const string attCanOpen = "CanOpen";
        const string annCanOpen = "Indicates if a tile can be opened or if it is just added as decoration.";
        const bool defCanOpen = true;
        public bool CanOpen(int nr)
        {
            return GetBool(nr, attCanOpen, defCanOpen);
        }
        // attribute CanRotate     (bool)
        /// attribute CanRotate  = CanRotate
        const string attCanRotate = "CanRotate";
        const string annCanRotate = "Lets a tile rotate if it is tapped. Only works if CanOpen is false.";
        const bool defCanRotate = false;
        public bool CanRotate(int nr)
        {
            return GetBool(nr, attCanRotate, defCanRotate);
        }
        // attribute NoFlip     (bool)
        /// attribute NoFlip  = NoFlip
        const string attNoFlip = "NoFlip";
        const string annNoFlip = "Makes tiles not flippable (=one sided) in a ZentaTra where IsFlip is true.";
        const bool defNoFlip = false;
        public bool NoFlip(int nr)
        {
            return GetBool(nr, attNoFlip, defNoFlip);
        }

        /// <summary>
        /// A tile's language overrides the root Language and chooses the attribute
        /// GetTranslatedTextContent reads.
        /// </summary>
        public string GetLanguage(int nr) { return GetString(nr, attLanguage, this.Language,""); }
        /// <summary>
        /// For a tile number that does not exist, the root's Language is written instead.
        /// </summary>
        public void SetLanguage(int nr, string value) { SetString(nr, attLanguage, value, ""); }

        // attribute MailConfig= Data
        const string attMailConfig = "MailConfig";
        const string annMailConfig = "Data file for mail form. The file should be in the Content directory.";
        const string defMailConfig = "";
        public string MailConfig(int nr)
        {
            return GetString(nr, attMailConfig, "");
        }

        // attribute MailContent
        const string attMailContent = "MailContent";
        const string annMailContent = "Content that should be in the mail message that is sent out. This can be plain text or an attachment. "+
                                       "For the latter case the fomat should be 'Attach:[filename]'";
        const string defMailContent = "";
        public string MailContent(int nr)
        {
            return GetString(nr, attMailContent, "");
        }

        // attribute DocType       (string: XPS, PNG)     - Flag that defines the output type of a document
        // attribute ScrollType   (string: "Hor", "Ver")
        const string attDocType = "DocType";
        const string annDocType = "[Almost redundant] Defines the type of document or collection. This should be XPS for an XPS-document, " +
                                  "otherwise a collection of images will be shown.";
        const string defDocType = "PNG";
        const string lstDocType = "PNG|XPS";
        public string GetDocType(int nr)
        { 
            return GetString(nr, attDocType, defDocType);
        }

        // ScrollType. to extend the doc and scroll items, depening on the contents of the doc.
        const string attScrollType = "ScrollType";
        const string annScrollType = "Defines in which direction an image, document or collection can be scrolled. " +
                                      "This is used for both Doc and Scroll tiles. Options are Hor(izontal) and Ver(tical). ";
        const string defScrollType= "Hor";
        const string lstScrollType = "Hor|Ver";
        public string GetScrollType(int nr)
        {
            // Reads the tile directly and returns an empty string when the attribute is unset;
            // defScrollType only appears in the generated schema and documentation.
            return GetTile(nr).GetAttribute(attScrollType);
        }

        /// lijst is het path naar het txt bestand met form informatie
        const string attFormPath = @"lijst|FormSource";
        const string annFormPath = "[Untested] File with the form field data. This can be a filename (in the Content folder) or a full path.";
        const string defFormPath = "";
        public string GetListPath(int nr)
        {
            string attVal = GetString(nr, attFormPath, "");
            // A bare file name has no folder part and is placed in ContentDir, so form.txt gives
            // ContentDir\form.txt. A value that includes a folder is returned unchanged.
            if (System.IO.Path.GetDirectoryName(attVal) == "") return System.IO.Path.Combine(this.ContentDir, attVal);
            else return attVal;
        }

        const string attDataPath = @"data|FormStorage";
        const string annDataPath= "[Untested] File where form is stored. This can be a filename (in the Content folder) or a full path.";
        const string defDataPath = "form_output.txt";
        public string GetDataPath(int nr)
        {
            // Follows the same rule with the default form_output.txt, so an unset value gives
            // ContentDir\form_output.txt.
            string attVal = GetString(nr, attDataPath, defDataPath);
            if (System.IO.Path.GetDirectoryName(attVal) == "") return System.IO.Path.Combine(this.ContentDir, attVal);
            else return attVal;
        }

        const string attButCol = @"knopkleur|ButtonColor";
        const string annButCol = "Color of the buttons on a form tile.";
        const string defButCol = "";
        public string GetButCol(int nr)

        {
            return GetString(nr, attButCol, defButCol);
        }

        /// Name of the application that can be opened from this tile.
        private const string attApp = "App";
        private const string annApp = "Application that can be opened from this tile.";
        private const string defApp = "";
        public string App(int nr)
        {
            return GetString(nr, attApp, defApp);
        }
        public string AppPath(int nr)
        {
            // Combines AppBasePath, default App, with the tile's App value, so Game\run.exe gives
            // App\Game\run.exe.
            return Path.Combine(this.AppBasePath, this.App(nr));
        }

        /// Refers to the tag that is read by a surface (1.0 application)
        const string attTagNr = "tagnr";
        const string annTagNr = "[Obsolete] Defines which tag opens the tile when a tagged object is put on the screen.";
        const int defTagNr = -1;
        public int GetTagNr(int nr)
        {
            return GetInt(nr, attTagNr, defTagNr);
        }

        /// lijst is eigenlijk het path naar het txt bestand met tag informatie
        const string attTagListPath = "lijst";
        const string annTagListPath = "[Obsolete]Path to data file for form related to a tag.";
        const string defTagListPath = "";
        public string GetTagListPath(int nr)
        {
            return Path.Combine(this.ContentDir, GetString(nr,attTagListPath, defTagListPath));
        }

        public int ItemCount
        {
            get {
                // Counts tile elements under the current name. The // step matches elements at any
                // depth below the root.
                int n = _doc.SelectNodes("Configuratie//" + this.ndItem).Count;
                if (n == 0)
                {
                    // When there are no tiles under the current name, ndItem switches to Item for
                    // good, so GetTile, CreateTile, AddItem and DeleteItems use that name from
                    // then on.
                    this.ndItem = ndItem2;
                    n = _doc.SelectNodes("Configuratie//" + this.ndItem).Count;
                }
                return n;
            }
        }

        public bool GetHasText(int nr)
        {
            return GetTextContent(nr) != string.Empty;
        }
        #endregion

        #region Input
        public XmlNode InputItemTemplate(string n)
        {
            // Finds the template by its name attribute. The name is placed inside single quotes in
            // the XPath, so a name containing an apostrophe makes the expression invalid and
            // SelectSingleNode throws an XPathException.
            string Title = "Configuratie//InputItemTemplate[@name='" + n + "']";
            XmlNode itemTemplate = _doc.SelectSingleNode(Title);
            return itemTemplate;
        }
        public XmlNode InputItem(string n)
        {
            // Returns the first InputItem with that name, or null when there is none.
            string Title = "Configuratie//InputItem[@name='" + n + "']";
            XmlNode item = _doc.SelectSingleNode(Title);
            return item;
        }

        /// <summary>
        /// Builds a new InputItem named ItemName and appends it to the root without saving. With a
        /// template, one Item child is created for each Item in the template, copying type,
        /// content, width and height under their last spellings, so type becomes Type. Without a
        /// template, a single Item of type Block is created.
        /// </summary>
        public XmlNode CreateInputItem(string ItemName, string ItemTemplate)
        {
            XmlNode inptItem = _doc.CreateNode(XmlNodeType.Element, ndInputItem, null);
            XmlElement xInptItem = inptItem as XmlElement;
            // attItemName has no alternatives, so the name is stored under name.
            SetAttribute(xInptItem, attItemName, ItemName);
            XmlNode ndTemplate = InputItemTemplate(ItemTemplate);
            if (ndTemplate != null)
            {
                XmlNodeList subItems = ndTemplate.SelectNodes(ndItem2);

                foreach (XmlNode nd in subItems)
                {
                    XmlNode subItem = _doc.CreateElement(ndItem2, null);
                    inptItem.AppendChild(subItem);
                    XmlElement xSubItem = subItem as XmlElement;

                    XmlElement subTemp = (XmlElement)nd;
                    string subItemType = GetAttribute(subTemp, attItemType, defItemType);
                    string subItemContent = GetAttribute(subTemp, attItemContent, defItemContent);
                    string subItemWidth = GetAttribute(subTemp, attItemWidth, defItemWidth);
                    string subItemHeight = GetAttribute(subTemp, attItemHeight, defItemHeight);

                    SetAttribute(xSubItem, attItemType, subItemType);
                    SetAttribute(xSubItem, attItemContent, subItemContent);
                    SetAttribute(xSubItem, attItemWidth, subItemWidth);
                    SetAttribute(xSubItem, attItemHeight, subItemHeight);
                }
            }
            else
            {
                // no input template is defined - create Default content and layout. This is restricted to a block
                XmlNode subItem = _doc.CreateElement(ndItem2, null);
                inptItem.AppendChild(subItem);
                XmlElement xSubItem = subItem as XmlElement;
                SetAttribute(xSubItem, attItemType, defItemType);
            }
            // The new item is only in memory until a save, for example the one WriteInput
            // triggers.
            configRoot.AppendChild(inptItem);
            return inptItem;
        }

        /// <summary>
        /// Looks up the named InputItem, creating it from the template on first use, and wraps each
        /// Item child in a SubItem that keeps a reference to its XML element for WriteInput. Since
        /// CreateInputItem always returns a node, a list is returned.
        /// </summary>
        public List<SubItem> GetInputItems(string ItemName, string ItemTemplate)
        {
            List<SubItem> SubItems = null;
            XmlNode parentItem = InputItem(ItemName);
            if (parentItem == null)
            {
                parentItem = CreateInputItem(ItemName, ItemTemplate);
            }

            if (parentItem != null)
            {
                XmlNodeList subItems = parentItem.SelectNodes(ndItem2);
                SubItems = new List<SubItem>();
                foreach (XmlNode nd in subItems)
                {
                    XmlElement item = (XmlElement)nd;
                    SubItem subItem = new SubItem();
                    subItem.XElement = item;
                    subItem.Type = GetAttribute(item, attItemType, defItemType);
                    subItem.Content = GetAttribute(item, attItemContent, defItemContent);
                    // Width and Height values that do not parse become 0, because TryParse sets
                    // its output to 0 on failure.
                    int.TryParse(GetAttribute(item, attItemWidth, defItemWidth), out subItem.Width);
                    int.TryParse(GetAttribute(item, attItemHeight, defItemHeight), out subItem.Height);
                    SubItems.Add(subItem);
                }
            }
            return SubItems;
        }

        /// <summary>
        /// Snapshot of one Item's attributes together with its element, so edits can be written
        /// back to the same node. 0 is the stored default for both Width and Height.
        /// </summary>
        public class SubItem
        {
            public string Type;
            public string Content;
            public int Width;
            public int Height;
            public XmlElement XElement;
            public bool TextChanged = false;

        }

        /// <summary>
        /// Stores the value as the Content attribute of the given Item and saves the whole document
        /// through saveXML, including the style and data content merged at load. With AutoGenerate
        /// on, that save first removes every tile. Failures are reported rather than thrown, and a
        /// null element is ignored.
        /// </summary>
        public void WriteInput(XmlElement el, string value)
        {
            if (el != null)
            {
                try
                {
                    SetAttribute(el, attItemContent, value);
                    this.saveXML();
                }
                catch (Exception ex)
                {
                    Obraro.BugReporter.ReportBug(811, ex);
                }
            }
        }

        /// node = Item
        public const string ndItem2 = "Item";
        public const string rem_ndItem2 = "Input item";
        /// node = Input item
        public const string ndInputItem = "InputItem";
        const string annInputItem = "InputItem element";
        /// node = Input template
        public const string ndInputItemTemplate = "InputItemTemplate";
        const string annInputItemTemplate = "Template for InputItem";
        /// attribute name = name
        public const string attItemName = "name";
        public const string annItemName= "Name of the InputItem.";
        /// attribute = type
        public const string attItemType = "type|Type";
        public const string annItemtype = "Type of (sub)item.";
        public const string defItemType = "Block";
        public const string lstItemType = "Title|Caption|Line|Block";
        /// attribute content = content
        public const string attItemContent = "content|Content";
        public const string annItemContent = "Content of (sub)item.";
        public const string defItemContent = "";
        /// attribute = width
        public const string attItemWidth = "width|Width";
        public const string annItemWidth = "Width of (sub)item. Default is the full width.";
        /// <summary>
        /// Width and Height defaults are the text "0", which GetInputItems parses to the integer 0.
        /// </summary>
        public const string defItemWidth = "0";
        /// attribute = height
        public const string attItemHeight = "height|Height";
        public const string annItemHeight = "Height of (sub)item. Default is based on type. If there is more than one subitems of type Block, this needs to be defined for all those items except the last one.";
        public const string defItemHeight = "0";

        #endregion
    }
}
