/*
 * Loads the exercise XML configuration and offers static helpers to read, resolve and edit it.
 * ConfigRoot loads the configuration on first use through ReadConfig. That step stores the file's
 * directory in a CurDir attribute, strips schema declarations, reads Const nodes, activates a
 * variant, expands Include nodes, can inject templates, reads constants again and numbers every
 * Herhaling. Attribute readers go through ReadStringFromXmlElement. It falls back to ancestors
 * that carry "<element>_<attribute>" and then to DoValueOperatie, which replaces "C|key" constants
 * and evaluates "B|..." random calculations. Path helpers put relative names under
 * StartupPars.DataDir, and a "#CUR" prefix points at the config file's directory. The config root,
 * constants, templates and cached directories are static state shared by every caller.
 */
namespace Obraro
{
    using static Lib;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Xml;
    using Microsoft.Surface;
    using Microsoft.Surface.Presentation;
    using Microsoft.Surface.Presentation.Controls;
    using Microsoft.Surface.Presentation.Input;
    using System.Data;
    using System.Linq.Expressions;

    /// <summary>
    /// Every member is static, so the config root, constant table, template table and cached
    /// directories are shared by the whole process; ReadConfigConstanten and AddVolgNummers only
    /// add to them, so repeated loads keep earlier constants.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// GetRootNode writes this attribute on a loaded document's root and GetCurDir reads it
        /// back; MaakConfigSchema and RemoveCurDirInfo strip it so it is not saved into a config
        /// file.
        /// </summary>
        private static string _AttribuutNameCurDir = "CurDir";
        /// <summary>
        /// ReplaceCurInDir compares this prefix against the upper-cased start of a path, so
        /// "#cur\x.png" matches as well as "#CUR\x.png".
        /// </summary>
        private static string _PlaceHolderCurDir = "#CUR";

        /// <summary>
        /// Null means nothing is loaded yet; ConfigRoot then calls ReadConfig, and ReadConfig and
        /// MaakScoreLijst replace it with a new document root.
        /// </summary>
        private static XmlElement _configRoot = null;
        /// <summary>
        /// Empty means not yet computed; DefaultNameSpace fills it once and reuses it afterwards.
        /// </summary>
        private static string _defaultNameSpace = string.Empty;

        public static string[] AttribsLegeHerhalingVerplicht = new string[] { "Achtergrond" };

        /// <summary>
        /// AddVolgNummers writes this attribute on every Herhaling and GetHerhalingVolgNr reads it;
        /// it is not declared with AttStd like the other attribute names.
        /// </summary>
        private static string attVolgnummer = "_volgnummer";
        /// <summary>
        /// The first AttStd argument is the identifier of the owning node constant (via nameof or a
        /// literal such as "ndRoot"), not its XML tag; it is followed by a description, a value
        /// type and options such as DefaultValue and Verplicht.
        /// </summary>
        [AttStd("", "Directory met o.a. achtergrondplaatjes.", enumAttType.Dir, DefaultValue = XmlHelper.DefaultAchtergrondSubDir, DirIsResources = true)]
        public const string attAchtergrondDir = "AchtergrondDir";
        /// <summary>
        /// AchtergrondDir falls back to this subdirectory name when the root has no AchtergrondDir
        /// attribute; it is const so that the attribute on attAchtergrondDir can use it as its
        /// DefaultValue.
        /// </summary>
        public const string DefaultAchtergrondSubDir = "Achtergronden";
        [AttStd("ndRoot", "Flag waarmee de cursor onzichtbaar gemaakt kan worden.", enumAttType.Bool, DefaultValue = false)]
        public const string attMuisOnzichtbaar = "MuisOnzichtbaar";
        [AttStd("ndRoot", "Flag waarmee de titelbalk onzichtbaar gemaakt kan worden.", enumAttType.Bool, DefaultValue = true)]
        public const string attTitelBalkOnzichtbaar = "TitelBalkOnzichtbaar";
        [AttStd("ndRoot", "Titel voor in de titelbalk van het MainWindow.", enumAttType.String, DefaultOms = "Berekend m.b.v. reflectie: Productname propertie v/d executable (AssemblyTitleAttribute).")]
        public const string attTitel = "Titel";
        [AttStd("ndRoot", "Als deze gevuld is, wordt een variant geactiveerd.", enumAttType.ActionString, ActionStringNaam = "VariantDefinitie", DefaultValue = "")]
        public const string attVariant = "Variant";
        [AttStd("", "", enumAttType.String, DefaultValue = "")]
        public const string attProtectionCode = "ProtectionCode";

        // de definitie van de include
        [Nd("", "Definitie van een xml die geinclude moet worden.", enumKardinaliteit.Onbepaald)]
        public const string ndInclude = "Include";
        /// <summary>
        /// DoInclude resolves File through GetPadInDir with no subdirectory, so a relative name
        /// lands directly under the data directory and a "#CUR" name under the main config file's
        /// directory.
        /// </summary>
        [AttStd(nameof(ndInclude), "Naam van de te includen XML-file.", enumAttType.String, DefaultValue = "", Verplicht = true)]
        public const string attIncludeFile = "File";

        // de definitie van de constanten
        [Nd("", "Definitie van een constante", enumKardinaliteit.Onbepaald)]
        public const string ndConst = "Const";
        /// <summary>
        /// ReadConfigConstanten skips a Const with an empty Key, and when a key repeats, the first
        /// value read stays.
        /// </summary>
        [AttStd(nameof(ndConst), "Naam van de constante.", enumAttType.String, DefaultValue = "")]
        public const string attConstKey = "Key";
        [AttStd(nameof(ndConst), "Waarde van de constante.", enumAttType.String, DefaultValue = "")]
        public const string attConstValue = "Value";

        /// <summary>
        /// nameof yields the identifier text ("ndRoot", "ndSectie"), which matches the owner
        /// argument in the Nd and AttStd attributes rather than the XML tags.
        /// </summary>
        public const string nkRoot = nameof(ndRoot);
        public const string nkSectie = nameof(ndSectie);



        /// <summary>
        /// The XPath helpers below assume the nesting Oefening/Sectie/Herhalingen/Herhaling, with
        /// Sectie as a direct child of the root and Herhalingen as a direct child of each Sectie.
        /// </summary>
        [Nd("", "", enumKardinaliteit.PreciesEen, IsRoot = true)] public const string ndRoot = "Oefening"; // welke nodes  zijn er
        [AttStd(nameof(ndRoot), "Attribuut om aan te geven om welke applicatie het gaat.", enumAttType.String)] //appname
        public const string attNaam = "Naam";


        /// <summary>
        /// GetSectieNode and GetSectieNodeCount select only direct Sectie children of the root.
        /// </summary>
        [Nd(nameof(ndRoot), "", enumKardinaliteit.EenOfMeer)] public const string ndSectie = "Sectie"; // lijst van sectie nodes
        /// <summary>
        /// A Sectie holds one Herhalingen wrapper; the herhaling XPaths always step through it, so
        /// a Herhaling placed directly under Sectie is not found.
        /// </summary>
        [Nd(nameof(ndSectie), "", enumKardinaliteit.PreciesEen)] public const string ndHerhalingen = "Herhalingen"; // wapper van de herhaling lijst
        /// <summary>
        /// AddVolgNummers numbers these herhalingen across all secties in document order.
        /// </summary>
        [Nd(nameof(ndHerhalingen), "Definitie van een level.", enumKardinaliteit.EenOfMeer)] public const string ndHerhaling = "Herhaling"; // levels binnen een sectie
        [AttStd(nameof(ndHerhaling), "Moeilijkheidsgraad van het level.", enumAttType.Int, DefaultValue = 1)] public const string attMoeilijkheidsgraad = "Moeilijkheidsgraad";
        /// <summary>
        /// RootDefinedDirAttributeName ties this attribute to AchtergrondDir, the directory that
        /// the root may override.
        /// </summary>
        [AttStd(nameof(ndHerhaling), "Definieert het achtergrondplaatje van het level. Als een directory wordt opgegeven, wordt een willekeurig plaatje uit die directory geselecteerd.", enumAttType.BestandOfDir, RootDefinedDirAttributeName = attAchtergrondDir, Verplicht = true)] public const string attAchtergrond = "Achtergrond";
        [AttStd(nameof(ndHerhaling), "ScoreListFile.", enumAttType.DynamischBestand, Verplicht = false, DirIsResources = true)] public const string attScoreListFile = "ScoreListFile";
        [AttStd(nameof(ndHerhaling), "Vlag die aangeeft of de kleinste scores bovenaan de ranglijst komen. (default = false).", enumAttType.Bool, DefaultValue = false)] public const string attKleinsteScoresBoven = "KleinsteScoresBoven";
        /// <summary>
        /// AddVolgNummers gives a Herhaling without an ID the ID "$" plus its sequence number, and
        /// CheckHerhalingID reports an error for user IDs that start with "$", so the two kinds of
        /// ID cannot clash.
        /// </summary>
        [AttStd(nameof(ndHerhaling), "ID van het level. Deze kan gebruikt worden door de einde levelknop(pen). Let op: mag niet met $-teken beginnen.", enumAttType.String, ControleFuncs = "CheckHerhalingID", Verplicht = false)] public const string attID = "ID";
        [AttStd(nameof(ndHerhaling), "Vlag die aangeeft of het een lege herhaling is. Kan gebruikt worden als startscherm, of menu(laag). Let op: direct na starten Level wordt gelijk level-einde bereikt als deze vlag true is.", enumAttType.Bool, DefaultValue = false)] public const string attIsLeeg = "IsLeeg";
        /// <summary>
        /// Opties and OptiesUitleg are parallel arrays: each explanation belongs to the option at
        /// the same index.
        /// </summary>
        [AttStd(nameof(ndHerhaling), "Definieert de pauze na het einde van het level.", enumAttType.String, DefaultValue = "WachtOpKnop", Opties = new string[] { "Geen", "WachtOpKnop", "WachtOpKnopAlsLevelLeeg" }, OptiesUitleg = new string[] { "Na het bereiken van het level-einde wordt (na het eventuele eind-animatie-geluid) gelijk doorgegaan naar het volgende level.", "Na het bereiken van het level-einde wordt gewacht op het indrukken van een volgende-level-knop. Als die er niet is, wordt (na het eventuele eind-animatie-geluid) gelijk doorgegaan naar het volgende level.", "Er wordt alleen gewacht op indrukken volgende-level-knop als aan de volgende twee voorwaarden is voldaan: 1) er is een volgende level knop. 2) level is leeg (menu)." })] public const string attEindeLevelPauze = "EindeLevelPauze";
        [AttStd(nameof(ndHerhaling), "Attribuut die de applicatie-actie(s) definieert direct nadat het level gestart is uitgevoerd worden. Dit is dezelfde set acties als die achter een voorwerpknop of een PopUpImage(knop) gehangen kunnen worden.", enumAttType.ActionString, ActionStringNaam = "AppActies", ControleFuncs = "CheckVoorwerpAfhankelijkeKnopActies")] public const string attStartLevelActies = "StartLevelActies";
        [AttStd(nameof(ndHerhaling), "Geluid tijdens animatie begin level.", enumAttType.GeluidCode, DefaultValue = "")] public const string attBeginAnimatieGeluidCode = "BeginAnimatieGeluidCode";
        [AttStd(nameof(ndHerhaling), "Achtergrondgeluid bij het level.", enumAttType.GeluidCode, DefaultValue = "")] public const string attAchtergrondGeluidCode = "AchtergrondGeluidCode";
        [AttStd(nameof(ndHerhaling), "Geluid bij level voltooid.", enumAttType.GeluidCode, DefaultValue = "")] public const string attLevelCompletedGeluidCode = "LevelCompletedGeluidCode";
        [AttStd(nameof(ndHerhaling), "Geluid tijdens animatie einde level.", enumAttType.GeluidCode, DefaultValue = "")] public const string attEindAnimatieGeluidCode = "EindAnimatieGeluidCode";
        /// <summary>
        /// GeluidDir below reads this attribute from the root, with DefaultGeluidSubDir as its
        /// default.
        /// </summary>
        [AttStd("", "Directory voor geluiden.", enumAttType.Dir, DefaultValue = XmlHelper.DefaultGeluidSubDir, DirIsResources = true)] public const string atGeluidDir = "GeluidDir";

        #region achtergrond dir

        /// <summary>
        /// Empty means not resolved yet; GetRootDefinedDir fills it on first read, and an attribute
        /// that resolves to empty is read again on every access.
        /// </summary>
        private static string _achtergrondDir = string.Empty;

        [RootDefinedDir(XmlHelper.attAchtergrondDir)]
        public static string AchtergrondDir
        {
            get
            {
                // The first read may trigger the lazy load of ConfigRoot; the result is the raw
                // directory text (after constant substitution), not a path combined with the data
                // directory.
                return GetRootDefinedDir(ref _achtergrondDir, attAchtergrondDir, DefaultAchtergrondSubDir);
            }
            set
            {
                // The assigned value replaces the cached one; assigning an empty string makes the
                // next get read the root attribute again.
                SetRootDefinedDir(ref _achtergrondDir, value);
            }
        }
        #endregion
        #region titel
        /// <summary>
        /// Returns an empty string when ConfigRoot is null; otherwise it returns the root's Titel
        /// attribute, falling back to the assembly title.
        /// </summary>
        public static string GetTitel()
        {
            string titel = string.Empty;

            XmlElement root = XmlHelper.ConfigRoot;
            if (root != null)
            {
                // GetDefaultTitel is evaluated even when the attribute exists, because it is
                // passed as the default argument.
                titel = XmlHelper.GetStringAttribute(root, attTitel, GetDefaultTitel());
            }
            return titel;
        }


        public static bool GetTitelBalkIsOnzichtbaar()
        {
            // The default is true, so the title bar is hidden unless the attribute holds one of
            // the false words (NO, ONWAAR, NEE, FALSE in any case); an unknown text or a missing
            // config keeps it hidden.
            return GetBoolAttributeValue(XmlHelper.ConfigRoot, attTitelBalkOnzichtbaar, true);
        }
        private static string GetDefaultTitel()
        {
            string titel = string.Empty;
            // Takes the Title of the first AssemblyTitleAttribute found and stops; the result
            // stays empty when the assembly has none.
            Assembly asm = Assembly.GetExecutingAssembly();
            object[] attributes = asm.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            for (int i = 0; i < attributes.Length; i++)
            {
                AssemblyTitleAttribute attributeTitle = (AssemblyTitleAttribute)attributes[i];
                titel = attributeTitle.Title;
                break;
            }

            return titel;
        }

        #endregion

        #region ScoreList file

        public static string GetScoreListFile(XmlNode node)
        {
            // A null node gives "scorelist.txt" in the data directory; otherwise the attribute or
            // that same default goes through GetPadInDir with no subdirectory, so "#CUR..." values
            // resolve against the config file's directory.
            string filePad = Path.Combine(StartupPars.DataDir, "scorelist.txt");
            if (node != null)
            {
                filePad = GetPadInDir(node, attScoreListFile, string.Empty, "scorelist.txt");
            }
            return filePad;
        }


        /// <summary>
        /// Collects every distinct ScoreListFile value from all Herhaling elements in the document
        /// ("//" searches from the document root), lower-cased. The value is read raw with
        /// GetAttribute, so it gets no inheritance and no constant substitution. The
        /// KleinsteScoresBoven flag of the first Herhaling that names a list wins. Example:
        /// "Top.txt" with flag true followed by "top.TXT" with flag false gives one entry
        /// ("top.txt", true).
        /// </summary>
        public static List<Tuple<string, bool>> GetScoreLijstNamen(XmlElement root)
        {
            List<Tuple<string, bool>> result = new List<Tuple<string, bool>>();
            List<string> controle = new List<string>();
            string xpad = "//" + ndHerhaling;
            XmlNodeList nodes = root.SelectNodes(xpad);
            foreach (XmlElement herhaling in nodes)
            {
                if (herhaling.HasAttribute(attScoreListFile))
                {
                    string lijstNaam = herhaling.GetAttribute(attScoreListFile).ToLower();
                    if (!controle.Contains(lijstNaam))
                    {
                        bool kleinsteScoreBoven = GetBoolAttributeValue(herhaling, attKleinsteScoresBoven, false);
                        result.Add(new Tuple<string, bool>(lijstNaam, kleinsteScoreBoven));
                        controle.Add(lijstNaam);
                    }
                }
            }
            return result;
        }

        #endregion
        #region Main getters


        public static bool GetVlagKleinsteScoresBoven(XmlNode herhalingNode)
        {
            return GetBoolAttributeValue(herhalingNode, attKleinsteScoresBoven, false);
        }


        public static string StartLevelActies(XmlNode herhalingNode)
        {
            // Returns the action string unparsed; interpreting it is left to the caller.
            return GetStringAttribute(herhalingNode, attStartLevelActies, string.Empty);
        }
        #endregion
        #region Zoeken naar lege herhalingen
        /// <summary>
        /// True only for an element whose local name is Herhaling and whose IsLeeg reads as true;
        /// IsLeeg may be inherited from an ancestor attribute named Herhaling_IsLeeg.
        /// </summary>
        public static bool IsLegeHerhaling(XmlNode kandidaatHerhalingNode)
        {
            bool result = false;
            if (kandidaatHerhalingNode != null)
            {
                result = kandidaatHerhalingNode.LocalName == ndHerhaling && GetBoolAttributeValue(kandidaatHerhalingNode, attIsLeeg, false);
            }
            return result;
        }

        /// <summary>
        /// Starts at true and ANDs in each herhaling, so a Sectie with no herhalingen at all also
        /// counts as containing only empty ones; any non-Sectie node or null gives false.
        /// </summary>
        public static bool IsSectieMetEnkelLegeHerhaling(XmlNode kandidaatSectieNode)
        {
            bool result = false;
            if (kandidaatSectieNode != null)
            {
                if (kandidaatSectieNode.Name == ndSectie)
                {
                    result = true;
                    XmlNodeList herhalingNodes = GetHerhalingNodesFromSectie(kandidaatSectieNode);
                    foreach (XmlNode herhalingNode in herhalingNodes)
                    {
                        result = result && IsLegeHerhaling(herhalingNode);
                    }
                }
            }
            return result;
        }
        #endregion



        /// <summary>
        /// Haalt de ouder-sectie node op van een node (gebruikt deze functie niet bij de preprocessing van de configfile).
        /// </summary>
        public static XmlElement GetSectieNode(this XmlNode curNode)
        {
            // The ancestor-or-self axis returns the node itself when it already is a Sectie;
            // returns null for null input or when no Sectie encloses the node.
            XmlElement result = null;
            if (curNode != null)
            {
                string xpad = "ancestor-or-self::" + ndSectie;
                result = curNode.SelectSingleNode(xpad) as XmlElement;
            }
            return result;
        }

        public static XmlNode GetParentNode(XmlNode curNode, string tag)
        {
            // Works like GetSectieNode but for any tag; the result is cast to XmlElement, so a
            // match that is not an element comes back as null.
            XmlElement result = null;
            if (curNode != null)
            {
                string xpad = "ancestor-or-self::" + tag;
                result = curNode.SelectSingleNode(xpad) as XmlElement;
            }
            return result;
        }

        /// <summary>
        /// Geeft de sectie node.
        /// </summary>
        public static XmlElement GetSectieNode(XmlNode rootNode, int sectieNr)
        {
            // XPath positions are 1-based: sectieNr 1 is the first Sectie child of rootNode, and 0
            // or a number past the end gives null.
            return rootNode.SelectSingleNode(ndSectie + "[" + sectieNr.ToString() + "]") as XmlElement;
        }
        /// <summary>
        /// Geeft de herhaling-node v/e bepaalde sectie.
        /// </summary>
        public static XmlElement GetHerhalingNode(XmlNode rootNode, int sectieNr, int herhalingNr)
        {
            // For sectieNr 2 and herhalingNr 3 this builds "Sectie[2]/Herhalingen/Herhaling[3]";
            // both indexes are 1-based and count only within their own parent.
            string xpadHerhaling =
ndSectie + "[" + sectieNr.ToString() + "]/" +
    XmlHelper.ndHerhalingen + "/" +
    XmlHelper.ndHerhaling + "[" + herhalingNr.ToString() + "]";
            return rootNode.SelectSingleNode(xpadHerhaling
                ) as XmlElement;
        }
        /// <summary>
        /// Geeft alle herhalingsnodes v/d opgegeven sectie-node.
        /// </summary>
        public static XmlNodeList GetHerhalingNodesFromSectie(XmlNode sectieNode)
        {
            // Relative to sectieNode, so only herhalingen inside that section's Herhalingen
            // wrapper are returned; the list is empty when there are none.
            return sectieNode.SelectNodes(
                 XmlHelper.ndHerhalingen + "/" + XmlHelper.ndHerhaling
                );
        }
        /// <summary>
        /// Geeft het aantal sectie nodes
        /// </summary>
        public static int GetSectieNodeCount()
        {
            // Reading ConfigRoot loads the configuration on first use; the count covers direct
            // Sectie children of the root only.
            return ConfigRoot.SelectNodes(XmlHelper.ndSectie)
                    .Count;
        }
        /// <summary>
        /// Geeft de sectie node.
        /// </summary>
        public static XmlElement GetSectieNode(int sectieNr)
        {
            return ConfigRoot.SelectSingleNode(XmlHelper.ndSectie + "[" + sectieNr.ToString() + "]") as XmlElement;
        }
        /// <summary>
        /// Geeft het aantal herhalingsnodes voor een sectie.
        /// </summary>
        public static int GetSectieHerhalingNodeCount(int sectieNr)
        {
            string xpadHerhaling =
                XmlHelper.ndSectie + "[" + sectieNr.ToString() + "]/" +
                XmlHelper.ndHerhalingen + "/" + XmlHelper.ndHerhaling;
            // Gives 0 when the section number does not exist, because the XPath then matches
            // nothing.
            return ConfigRoot.SelectNodes(xpadHerhaling
                )
                    .Count;
        }
        /// <summary>
        /// Geeft de herhaling-node v/e bepaalde sectie.
        /// </summary>
        public static XmlElement GetHerhalingNode(int sectieNr, int herhalingNr)
        {
            string xpadHerhaling =
            XmlHelper.ndSectie + "[" + sectieNr.ToString() + "]/" +
                XmlHelper.ndHerhalingen + "/" +
                XmlHelper.ndHerhaling + "[" + herhalingNr.ToString() + "]";
            // Same 1-based lookup as the rootNode overload, but against the loaded ConfigRoot.
            return ConfigRoot.SelectSingleNode(xpadHerhaling
                ) as XmlElement;
        }
        /// <summary>
        /// Geeft het eerste herhalingsnode met het opgegeven ID.
        /// </summary>
        public static XmlElement GetHerhalingNode(string herhalingID)
        {
            // Searches the whole document for the first Herhaling whose own ID attribute equals
            // herhalingID. Generated IDs such as "$3" match too, because AddVolgNummers writes
            // them as real attributes. Returns null when no config is loaded or the ID is empty.
            XmlElement result = null;
            if (ConfigRoot != null)
            {
                if (!string.IsNullOrEmpty(herhalingID))
                {
                    string xpadHerhaling = "//" + ndHerhaling + @"[@" + attID + "='" + herhalingID + "']";
                    result = ConfigRoot.SelectSingleNode(xpadHerhaling
                        ) as XmlElement;
                }
            }
            return result;
        }


        public static int GetMoeilijkheisgraad(int sectieNr, int herhalingNr)
        {
            XmlElement node = GetHerhalingNode(sectieNr, herhalingNr);
            // A missing herhaling yields -1 (GetIntAttributeValue returns the default for a null
            // node), and an existing one without the attribute yields 1, the declared default.
            // Example: GetMoeilijkheisgraad(9, 1) in a config with two sections returns -1.
            int defaultValue = node == null ? -1 : 1;
            return XmlHelper.GetIntAttributeValue(node, XmlHelper.attMoeilijkheidsgraad, defaultValue);
        }

        public static string GetHerhalingID(int sectieNr, int herhalingNr)
        {
            XmlElement node = GetHerhalingNode(sectieNr, herhalingNr);
            // Uses the inheriting reader, so a Herhaling without its own ID can take one from an
            // ancestor attribute named Herhaling_ID.
            return XmlHelper.GetStringAttribute( node, XmlHelper.attID, string.Empty);
        }

        public static string GetHerhalingID(XmlNode herhaling)
        {
            return XmlHelper.GetStringAttribute(herhaling, XmlHelper.attID, string.Empty);
        }

        public static int GetHerhalingVolgNr(XmlNode herhaling)
        {
            // Gives -1 for nodes that AddVolgNummers did not number, such as herhalingen outside
            // the Sectie/Herhalingen path or a document not loaded through ReadConfig.
            return  XmlHelper.GetIntAttributeValue(herhaling, XmlHelper.attVolgnummer, -1);
        }

        public static string CheckVoorwerpAfhankelijkeKnopActies(XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            // This method's name is the one listed in ControleFuncs on attStartLevelActies; keep
            // the two in step when renaming.
            return VoorwerpDef.CheckVoorwerpAfhankelijkeKnopActies(configNode, attrib, data);
        }

        #region string conversies
        /// <summary>
        /// Tries int.TryParse first; on failure it parses as an invariant-culture double and
        /// truncates toward zero. Example: "2.7" gives 2, and "abc" gives defaultValue.
        /// </summary>
        private static int StringToInt(string value, int defaultValue)
        {
            int result = defaultValue;
            if (!int.TryParse(value, out result))
            {
                result = (int)StringToDouble(value, defaultValue);
            }
            return result;
        }

        /// <summary>
        /// Uses NumberStyles.Any with the invariant culture, so the comma is a thousands separator,
        /// not a decimal separator: "1,200.5" gives 1200.5 and "1,5" gives 15.
        /// </summary>
        private static double StringToDouble(string value, double defaultValue)
        {
            double result = defaultValue;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                result = defaultValue;
            }
            return result;
        }

        private static double? StringToNullableDouble(string value)
        {
            double? result = null;
            // NaN serves as the "not parsed" marker, so the text "NaN" also comes back as null.
            double dbl = StringToDouble(value, double.NaN);
            if (!double.IsNaN(dbl))
            {
                result = dbl;
            }
            return result;
        }

        private static int? StringToNullableInt(string value)
        {
            int? result = null;
            // int.MinValue serves as the "not parsed" marker, so text that parses to exactly
            // int.MinValue also comes back as null.
            int nr = StringToInt(value, int.MinValue);
            if (nr != int.MinValue)
            {
                result = nr;
            }
            return result;
        }

        /// <summary>
        /// Matches English and Dutch yes/no words after upper-casing; any other text gives
        /// unKnownValue. The value must not be null, because ToUpper is called on it.
        /// </summary>
        private static bool? StringToNullableBool(string value, bool? unKnownValue)
        {
            bool? result = unKnownValue;
            string v = value.ToUpper();
            if (v == "NO")
            {
                result = false;
            }
            else if (v == "ONWAAR")
            {
                result = false;
            }
            else if (v == "NEE")
            {
                result = false;
            }
            else if (v == "FALSE")
            {
                result = false;
            }
            else if (v == "YES")
            {
                result = true;
            }
            else if (v == "WAAR")
            {
                result = true;
            }
            else if (v == "JA")
            {
                result = true;
            }
            else if (v == "TRUE")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Splits on '|' and drops empty parts: "a||b|" gives ["a", "b"], and an empty input gives
        /// an empty array.
        /// </summary>
        public static string[] SplitToNonEmptyStrings(string pipeDelimmitedString)
        {
            List<string> result = new List<string>();
            if (pipeDelimmitedString != string.Empty)
            {
                string[] parts = pipeDelimmitedString.Split('|');
                foreach (string part in parts)
                {
                    if (part != string.Empty)
                    {
                        result.Add(part);
                    }
                }
            }
            return result.ToArray();
        }
        #endregion


        #region Read attr
        /// <summary>
        /// Kwis reads string attributes without a default: a missing attribute gives an empty string.
        /// </summary>
        public static string GetStringAttribute(XmlNode node, string attributeName)
        {
            // Delegates to the three-argument overload, so constant substitution and calculations
            // still apply.
            return GetStringAttribute(node, attributeName, string.Empty);
        }

        /// <summary>
        /// Leest een string-attribuut, waarbij (tenzij geannuleerd) de waarde-operaties (constanten en berekeningen) uitgevoerd worden.
        /// </summary>
        public static string GetStringAttribute(this XmlNode node, string attributeName, string defaultValue, bool cancelValueOperations)
        {
            // A node that is not an XmlElement (null, an attribute, a document) yields
            // defaultValue. Pass cancelValueOperations as true to get the text as written when a
            // leading "C|" or "B|" must stay literal.
            string result = ReadStringFromXmlElement( node as XmlElement, attributeName, defaultValue);
            if (!cancelValueOperations)
            {
                result = DoValueOperatie(result);
            }
            return result;
        }

        public static string GetStringAttribute(this XmlNode node, string attributeName, string defaultValue)
        {
            return GetStringAttribute(node, attributeName, defaultValue, false);
        }

        /// <summary>
        /// The default array is joined with '|' and passed as the default text, so a missing
        /// attribute goes through the same split. Example: default {"a", "b"} gives "a|b" and then
        /// ["a", "b"]. Empty entries are dropped.
        /// </summary>
        public static string[] GetStringArrayAttributeValue(XmlNode node, string attributeName, string[] defaultValue)
        {
            string defValue = string.Empty;
            int i = -1;
            foreach (string val in defaultValue)
            {
                i++;
                if (i > 0)
                {
                    defValue += "|";
                }
                defValue += val;
            }
            string value = GetStringAttribute(node, attributeName, defValue);
            return value.Split(new char[] { '|' }).Where(x => x != string.Empty).ToArray();
        }

        /// <summary>
        /// Entries that neither int nor double parsing accepts map to int.MinValue and are filtered
        /// out. Example: "3|x|2.9" gives [3, 2], because "2.9" is truncated by StringToInt.
        /// </summary>
        public static int[] GetIntArrayAttributeValue(XmlNode node, string attributeName, int[] defaultValue)
        {
            string defValue = string.Empty;
            int i = -1;
            foreach (int val in defaultValue)
            {
                i++;
                if (i > 0)
                {
                    defValue += "|";
                }
                defValue += val.ToString();
            }
            string value = GetStringAttribute(node, attributeName, defValue);
            return value.Split(new char[] { '|' })
                .Select(s => GetIntValue(s, int.MinValue))
                .Where(x => x != int.MinValue).ToArray();
        }
        /// <summary>
        /// Haalt een bestandspad op van een pad in een directory uit een attribuut (die een pipe gescheiden lijst kan zijn).
        /// </summary>
        public static string[] GetPadArrayInDir(XmlNode node, string attributeName, string[] defaultValue, string fileDir)
        {
            // Each non-empty entry is combined with the data directory and fileDir by
            // GetPadInDir(string, string); the "#CUR" prefix and slash conversion are not applied
            // on this route.
            string defValue = string.Empty;
            int i = -1;
            foreach (string val in defaultValue)
            {
                i++;
                if (i > 0)
                {
                    defValue += "|";
                }
                defValue += val.ToString();
            }
            string value = GetStringAttribute(node, attributeName, defValue);
            return value.Split(new char[] { '|' })
                .Where(x=>!string.IsNullOrEmpty(x))
                .Select(s => GetPadInDir(s, fileDir))
                .ToArray();
        }
       
        /// <summary>
        /// Recursieve attribuut search (in de lokale directory).
        /// </summary>
        public static string GetDefaultAttributeValueFromParents(XmlElement curElement, string attributeName, string defaultValue)
        {
            // Looks only at ancestors, not at curElement itself, for an attribute named
            // "<localName>_<attributeName>", and the nearest one wins. Example: a Herhaling under
            // a Sectie that has Herhaling_Achtergrond="x.png" gets "x.png". The value is returned
            // raw, with no constant substitution.
            string result = defaultValue;
            if (curElement != null)
            {
                if (attributeName != string.Empty)
                {
                    string oenName = curElement.LocalName + "_" + attributeName;
                    XmlElement parent = curElement.ParentNode as XmlElement;
                    while (parent != null)
                    {
                        if (parent.HasAttribute(oenName))
                        {
                            result = parent.GetAttribute(oenName);
                            parent = null;
                        }
                        else
                        {
                            parent = parent.ParentNode as XmlElement;
                        }
                    }
                }
            }

            return result;
        }

        public static T GetEnumValue<T>(XmlNode node, string attributeName, T defaultValue)
            where T : struct, IConvertible // definieert een generic constraint, is nodig bij een generic enum definitie
        {
            // -999 marks "no match"; an enum member whose value is -999 cannot be told apart and
            // falls back to defaultValue.
            int result = GetEnumTypeValue(typeof(T), node, attributeName, -999);
            if (result == -999)
            {
                result = Convert.ToInt32(defaultValue);
            }

            return (T)Enum.ToObject(typeof(T), result);
        }


        public static int GetEnumTypeValue(Type enumType, XmlNode node, string attributeName, int defaultValue)
        {
            int result = defaultValue;
            // Compares member names case-insensitively; numeric text is not accepted. The loop
            // does not stop at a match, so if names differ only in case, the last one wins.
            string value = GetStringAttribute(node, attributeName, string.Empty).ToUpper();
            if (value != string.Empty)
            {
                string[] names = Enum.GetNames(enumType);
                foreach (string name in names)
                {
                    if (name.ToUpper() == value)
                    {
                        result = (int)Enum.Parse(enumType, name);
                    }
                }
            }
            return result;
        }

        public static int GetIntAttributeValue(this XmlNode node, string attributeName, int defaultValue)
        {
            // The default travels as text: a missing attribute gives "1" for default 1, and
            // GetIntValue returns 1 without parsing.
            string value = GetStringAttribute(node as XmlElement, attributeName, defaultValue.ToString());
            return GetIntValue(value, defaultValue);
        }
        public static int GetIntValue(this string value, int unknownValue)
        {
            int result = unknownValue;
            // Text equal to the unknown value's string form returns unknownValue directly;
            // anything else goes through StringToInt, so "abc" also ends at unknownValue.
            if (value != unknownValue.ToString())
            {
                result = StringToInt(value, unknownValue);
            }

            return result;
        }
        public static int? GetNullableIntAttributeValue(XmlNode node, string attributeName)
        {
            // Upper-casing does not affect digits; an empty or unparsable value gives null.
            string value = GetStringAttribute(node as XmlElement, attributeName, string.Empty).ToUpper();
            return StringToNullableInt(value);
          }
        public static double GetDoubleAttributeValue(XmlNode node, string attributeName, double defaultValue)
        {
            // defaultValue.ToString() uses the current culture while parsing uses the invariant
            // one. The equality check in GetDoubleValue is what returns the default unchanged for
            // a missing attribute; parsing a text such as "0,5" invariantly would give 5 instead
            // of 0.5.
            string value = GetStringAttribute(node as XmlElement, attributeName, defaultValue.ToString());
            return GetDoubleValue(value, defaultValue);
        }
        public static double? GetNullableDoubleAttributeValue(XmlNode node, string attributeName)
        {
            string value = GetStringAttribute(node as XmlElement, attributeName, string.Empty).ToUpper();
            return StringToNullableDouble(value);
        }
        public static double GetDoubleValue(string value, double unknownValue)
        {
            double result = unknownValue;
            if (value != unknownValue.ToString())
            {
                result = StringToDouble(value, unknownValue);
            }

            return result;
        }
        public static double GetOrientatieAttributeValue(XmlNode node, string attributeName, double defaultValue)
        {
            double result = defaultValue;
            string value = GetStringAttribute(node as XmlElement, attributeName, defaultValue.ToString());
            // "r" or "R" asks for a random orientation from RandomFuncs; any other text is parsed
            // as a number.
            if (value.ToLower() == "r")
            {
                result = RandomFuncs.RandomOrientatie;
            }
            else
            {
                result = GetDoubleValue(value, defaultValue);
            }

            return result;
        }
        public static double GetOpaictyAttributeValue(XmlNode node, string attributeName, double defaultValue)
        {
            double result = defaultValue;
            string value = GetStringAttribute(node as XmlElement, attributeName, defaultValue.ToString());
            result = GetDoubleValue(value, defaultValue);
            // Values outside 0..1 become 1, not the nearest bound: 1.5 gives 1, and -0.2 gives 1
            // as well.
            if (result < 0 || result > 1)
            {
                result = 1;
            }
            return result;
        }
        /// <summary>
        /// Pads the result to at least minArrayLength entries, and unparsable or missing entries
        /// become defaultValue. Example: "10;x" with ';' as delimiter, minArrayLength 3 and default
        /// 0 gives [10, 0, 0].
        /// </summary>
        public static double[] GetDoubleArray(string value, char delimiter, int minArrayLength, double defaultValue)
        {
            string[] parts = new string[0];
            if (value != string.Empty)
            {
                parts = value.Split(delimiter);
            }

            int lengthOfArray = Math.Max(minArrayLength, parts.Length);

            double[] resultArray = new double[lengthOfArray];
            int index = -1;
            while (index < lengthOfArray - 1)
            {
                index++;
                double val = double.NaN;
                if (index < parts.Length)
                {
                    string part = parts[index];
                    val = GetDoubleValue(part, double.NaN);
                }
                resultArray[index] = double.IsNaN(val) ? defaultValue : val;
            }
            return resultArray;
        }
        /// <summary>
        /// Leest Size waarde gecorrigeerd voor schermgroote.
        /// </summary>
        public static double GetSizeAttribute(XmlNode node, string attributeName, double defaultSizeUnscaled)
        {
            // The text may be an absolute number or a screen fraction such as "50W";
            // SizeDescToValue turns it into reference units, and ScaleHelper.CorrectSize scales it
            // to the actual screen.
            string boundsDescription = GetStringAttribute(node, attributeName, string.Empty);
            double size = SizeDescToValue(boundsDescription, defaultSizeUnscaled);
            return ScaleHelper.CorrectSize(size);
        }

        public static bool GetBoolAttributeValue(XmlNode node, string attributeName, bool defaultValue)
        {
            // A missing attribute gives an empty string, which GetBoolValue turns into
            // defaultValue.
            string value = GetStringAttribute(node as XmlElement, attributeName, string.Empty).ToUpper();
            return GetBoolValue(value, defaultValue);
        }

        public static bool? GetNullableBoolAttributeValue(XmlNode node, string attributeName)
        {
            string value = GetStringAttribute(node as XmlElement, attributeName, string.Empty).ToUpper();
            return StringToNullableBool(value, null);
        }
        /// <summary>
        /// The test depends on the default. With unKnownValue true, every text except the four
        /// false words gives true; with false, only the four true words give true. Example: "maybe"
        /// or "" returns whichever default was passed.
        /// </summary>
        public static bool GetBoolValue(string value, bool unKnownValue)
        {
            bool result = unKnownValue;
            string v = value.ToUpper();
            if (unKnownValue)
            {
                result =
                    v != "NO" && v != "ONWAAR" && v != "NEE" && v != "FALSE";
            }
            else
            {
                result =
                    v == "YES" || v == "WAAR" || v == "JA" || v == "TRUE";
            }
            return result;
        }

        public static string[] GetSpelBelCodeAttributeValue(XmlNode node, string attributeName)
        {
            // Both code readers below return a pipe-split list with empty entries removed, or an
            // empty array when the attribute is missing.
            return GetStringArrayAttributeValue(node as XmlElement, attributeName, new string[0]);
        }
        public static string[] GetPopUpImageIDsAttributeValue(XmlNode node, string attributeName)
        {
            return GetStringArrayAttributeValue(node as XmlElement, attributeName, new string[0]);
        }
        #endregion

        #region private methodes

        /// <summary>
        /// The element's own attribute wins, even when it is empty. Otherwise the nearest ancestor
        /// with an attribute named "&lt;LocalName&gt;_&lt;attributeName&gt;" supplies the value.
        /// Example: a Herhaling reading Achtergrond can take Herhaling_Achtergrond from its Sectie
        /// or from the root.
        /// </summary>
        private static string ReadStringFromXmlElement(XmlElement curElement, string attributeName, string defaultValue)
        {
            string result = defaultValue;
            if (curElement != null)
            {
                if (attributeName != string.Empty)
                {
                    if (curElement.HasAttribute(attributeName))
                    {
                        result = curElement.GetAttribute(attributeName);
                    }
                    else
                    {
                        string oenName = curElement.LocalName + "_" + attributeName;
                        result = ReadStringFromParent(curElement, oenName, defaultValue);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Recurses upward one element per call and stops at the first ancestor that has the
        /// attribute or at the document root.
        /// </summary>
        private static string ReadStringFromParent(XmlElement curElement, string attributeName, string defaultValue)
        {
            string result = defaultValue;
            XmlElement parent = curElement.ParentNode as XmlElement;
            if (parent != null)
            {
                if (parent.HasAttribute(attributeName))
                {
                    result = parent.GetAttribute(attributeName);
                }
                else
                {
                    result = ReadStringFromParent(parent, attributeName, defaultValue);
                }
            }
            return result;
        }

        /// <summary>
        /// The same upward walk as ReadStringFromParent, reporting only whether the attribute was
        /// found; HasAttribute uses it so that the two agree on inheritance.
        /// </summary>
        private static bool SearchAttributeInParent(XmlElement curElement, string attributeName)
        {
            bool result = false;
            XmlElement parent = curElement.ParentNode as XmlElement;
            if (parent != null)
            {
                if (parent.HasAttribute(attributeName))
                {
                    result = true;
                }
                else
                {
                    result = SearchAttributeInParent(parent, attributeName);
                }
            }
            return result;
        }

        /// <summary>
        /// A negative aantal means "as many as there are parts", and an empty string gives aantal
        /// entries (0 if negative). Entries past the end repeat the last value read. Example:
        /// GetPipeValues&lt;int&gt;(4, "1|2", 0) gives [1, 2, 2, 2]. Types other than string, bool,
        /// int and double leave default(T) in every slot.
        /// </summary>
        public static T[] GetPipeValues<T>(int aantal, string pipeDelimitedString, T defaultValue)
        {
            string[] parts = pipeDelimitedString.Split(new char[] { '|' });
            int resultCount = 0;
            // Split on an empty string yields one empty part, so the first entry is parsed from ""
            // and falls back to defaultValue for bool, int and double, while a string array gets
            // "".
            if (pipeDelimitedString == string.Empty)
            {
                resultCount = aantal >= 0 ? aantal : 0;
            }
            else
            {
                if (aantal < 0) // onbepaald
                {
                    resultCount = parts.Length;
                }
                else
                {
                    resultCount = aantal;
                }
            }
            T[] resultArray = resultCount > 0 ? new T[resultCount] : new T[0];
            int index = -1;
            string lastValue = defaultValue.ToString();
            while (index < resultCount - 1)
            {
                index++;
                string partValue = lastValue;
                if (index < parts.Length)
                {
                    partValue = parts[index];
                }
                lastValue = partValue;
                if (typeof(T) == typeof(string))
                {
                    resultArray[index] = (T)(object)partValue.ToString();
                }
                else if (typeof(T) == typeof(bool))
                {
                    bool partValueBool = GetBoolValue(partValue, (bool)Convert.ChangeType(defaultValue, typeof(bool)));
                    resultArray[index] = (T)Convert.ChangeType(partValueBool, typeof(T));
                }
                else if (typeof(T) == typeof(int))
                {
                    int partValueInt = GetIntValue(partValue, (int)Convert.ChangeType(defaultValue, typeof(int)));
                    resultArray[index] = (T)Convert.ChangeType(partValueInt, typeof(T));
                }
                else if (typeof(T) == typeof(double))
                {
                    double partValueDbl = GetDoubleValue(partValue, (double)Convert.ChangeType(defaultValue, typeof(double)));
                    resultArray[index] = (T)Convert.ChangeType(partValueDbl, typeof(T));
                }
            }
            return resultArray;
        }

        public static enumAlign AlignmentFromCode(string value, enumAlign defaultValue)
        {
            enumAlign result = defaultValue;
            // Trimmed and upper-cased, so " l " gives Left; any text other than L, R or C keeps
            // defaultValue.
            string val = value.ToUpper().Trim();
            if (val == "L")
            {
                result = enumAlign.Left;
            }
            if (val == "R")
            {
                result = enumAlign.Right;
            }
            if (val == "C")
            {
                result = enumAlign.Center;
            }
            return result;
        }
        #endregion

        #region Write attr
        /// <summary>
        /// Writes only when HasAttribute is false, and HasAttribute also counts inherited
        /// "&lt;element&gt;_&lt;name&gt;" attributes, so a default inherited from an ancestor stops
        /// the local write.
        /// </summary>
        public static void SetDefaultAttributeValue(XmlNode node, string attribuutNaam, string attributeValue)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                if (!HasAttribute(node, attribuutNaam))
                {
                    element.SetAttribute(attribuutNaam, attributeValue);
                }
            }
        }

        public static void SetDefaultAttributeValue(XmlNode node, string attribuutNaam, double attributeValue)
        {
            // The invariant culture writes "0.5" rather than "0,5", which matches the invariant
            // parsing in StringToDouble.
            string value = attributeValue.ToString(CultureInfo.InvariantCulture);
            SetDefaultAttributeValue(node, attribuutNaam, value);
        }

        /// <summary>
        /// True when the element has the attribute itself or any ancestor has
        /// "&lt;LocalName&gt;_&lt;attributeName&gt;"; false for non-elements and for an empty name.
        /// </summary>
        public static bool HasAttribute(XmlNode curNode, string attributeName)
        {
            bool result = false;
            XmlElement curElement = curNode as XmlElement;
            if (curElement != null)
            {
                if (attributeName != string.Empty)
                {
                    if (curElement.HasAttribute(attributeName))
                    {
                        result = true;
                    }
                    else
                    {
                        string oenName = curElement.LocalName + "_" + attributeName;
                        result = SearchAttributeInParent(curElement, oenName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Stops at the first name HasAttribute finds, inherited names included; false for a null
        /// node or an empty list.
        /// </summary>
        public static bool HasAttributeFromList(XmlNode curNode, IEnumerable<string> attributeLijst)
        {
            bool result = false;
            if (curNode != null)
            {
                foreach (string attributeName in attributeLijst)
                {
                    if (HasAttribute(curNode, attributeName))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        public static List<XmlElement> SelectNodesFromAttribute(XmlElement root, string attributeName)
        {
            List<XmlElement> result = new List<XmlElement>();
            if (root != null)
            {
                // "//" in XPath starts at the document root, so every element in root's owner
                // document that carries the attribute is selected, not just root's descendants.
                string xpad = "//*[@" + attributeName + "]";
                IEnumerable<XmlElement> nodes = root.SelectNodes(xpad).Cast<XmlElement>();
                result.AddRange(nodes);
            }
            return result;
        }

        /// <summary>
        /// Returns the elements that were changed, so the caller can restore or inspect them.
        /// </summary>
        public static List<XmlElement> RemoveAttributeFromAllNodes(XmlElement root, string attributeName)
        {
            List<XmlElement> result = new List<XmlElement>();
            List<XmlElement> nodes = SelectNodesFromAttribute(root, attributeName);
            foreach (XmlElement node in nodes)
            {
                node.RemoveAttribute(attributeName);
                result.Add(node);
            }
            return result;
        }

        /// <summary>
        /// Looks only at the element's own attributes and returns the names it actually removed, in
        /// list order.
        /// </summary>
        public static List<string> RemoveAttributes(XmlNode node, IEnumerable<string> attribuutLijst)
        {
            List<string> result = new List<string>();
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    foreach (string attribuut in attribuutLijst)
                    {
                        if (element.HasAttribute(attribuut))
                        {
                            result.Add(attribuut);
                            element.RemoveAttribute(attribuut);
                        }
                    }
                }
            }
            return result;
        }

        public static bool RemoveAttribute(XmlNode node, string attribuut)
        {
            bool result = false;
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    if (element.HasAttribute(attribuut))
                    {
                        element.RemoveAttribute(attribuut);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// False when the node is null or has no parent (for example a document root already
        /// detached).
        /// </summary>
        public static bool RemoveNodeFromParent(XmlNode node)
        {
            bool result = false;
            if (node != null)
            {
                XmlNode parent = node.ParentNode;
                if (parent != null)
                {
                    parent.RemoveChild(node);
                    result = true;
                }
            }
            return result;
        }

        public static void SetAttribute(XmlNode node, string attribName, string value)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                element.SetAttribute(attribName, value);
            }
        }

        public static void SetAttribute(XmlNode node, string attribName, double value)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                string strValue = value.ToString(CultureInfo.InvariantCulture);
                element.SetAttribute(attribName, strValue);
            }
        }

        /// <summary>
        /// XmlElement offers no way to move an attribute, so the attribute is removed and
        /// recreated, then inserted after the reference attribute; nothing happens unless both
        /// attributes exist.
        /// </summary>
        public static void MoveAttributeAfter(XmlNode node, string attributeName, string refAttributeName)
        {
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    if (element.HasAttribute(attributeName) && element.HasAttribute(refAttributeName))
                    {
                        string value = element.GetAttribute(attributeName);
                        element.RemoveAttribute(attributeName);
                        XmlAttribute newAtt = element.OwnerDocument.CreateAttribute(attributeName);
                        newAtt.Value = value;
                        XmlAttribute refAtt = element.Attributes.GetNamedItem(refAttributeName) as XmlAttribute;
                        element.Attributes.InsertAfter(newAtt, refAtt);
                    }
                }
            }
        }

        /// <summary>
        /// With a single attribute nothing needs moving, so the remove-and-reinsert step runs only
        /// when there are two or more.
        /// </summary>
        public static void MoveAttributeFirst(XmlNode node, string attributeName)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                if (element.HasAttribute(attributeName))
                {
                    if (element.Attributes.Count > 1)
                    {
                        string value = element.GetAttribute(attributeName);
                        element.RemoveAttribute(attributeName);
                        XmlAttribute newAtt = element.OwnerDocument.CreateAttribute(attributeName);
                        newAtt.Value = value;
                        element.Attributes.InsertBefore(newAtt, element.Attributes[0]);
                    }
                }
            }
        }

        /// <summary>
        /// The namespace-aware variant of MoveAttributeFirst: the namespace URI is used both to
        /// find the attribute and to recreate it.
        /// </summary>
        public static void MoveAttributeFirst(XmlNode node, string attributeName, string ns)
        {
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                if (element.HasAttribute(attributeName, ns))
                {
                    if (element.Attributes.Count > 1)
                    {
                        string value = element.GetAttribute(attributeName, ns);
                        element.RemoveAttribute(attributeName, ns);
                        XmlAttribute newAtt = element.OwnerDocument.CreateAttribute(attributeName, ns);
                        newAtt.Value = value;
                        element.Attributes.InsertBefore(newAtt, element.Attributes[0]);
                    }
                }
            }
        }
        #endregion

        #region paden
        /// <summary>
        /// The cache lives in the caller's field, passed by ref; an empty cache means unresolved,
        /// so the root attribute (or defaultDirValue) is read and stored there.
        /// </summary>
        public static string GetRootDefinedDir(ref string curDirValue, string dirAttribuutName, string defaultDirValue)
        {
            if (curDirValue == string.Empty)
            {
                curDirValue = GetStringAttribute(ConfigRoot, dirAttribuutName, defaultDirValue);
            }
            return curDirValue;
        }

        public static void SetRootDefinedDir(ref string curDirValue, string value)
        {
            curDirValue = value;
        }

        /// <summary>
        /// Like GetRootDefinedDir, but it caches a full file path resolved by GetPadInDir against
        /// the loaded root.
        /// </summary>
        public static string GetRootDefinedPad(ref string curPad, string fileAttribuutName, string fileDir, string defaultFileName)
        {
            if (curPad == string.Empty)
            {
                curPad = GetPadInDir(ConfigRoot, fileAttribuutName, fileDir, defaultFileName);
            }
            return curPad;
        }

        public static string GetPadInDir(XmlNode node, string fileAttribuutName, string fileDir, string defaultFileName)
        {
            // The attribute (or defaultFileName) may be relative, "#CUR"-prefixed or absolute;
            // forward slashes become backslashes first, so ReplaceCurInDir and Path.Combine see
            // one separator style.
            string pad = GetStringAttribute(node, fileAttribuutName, defaultFileName);
            pad = pad.Replace("/", "\\");
            if (pad != string.Empty)
            {
                if (!ReplaceCurInDir(ref pad, node))
                {
                    // Example: "img/a.png" with fileDir "Achtergronden" gives
                    // DataDir\Achtergronden\img\a.png. Path.Combine returns an already rooted pad
                    // unchanged. An empty pad stays empty.
                    pad = Path.Combine(StartupPars.DataDir, Path.Combine(fileDir, pad));
                }
            }
            return pad;
        }

        public static string GetPadInDir(XmlNode node, string fileAttribuutName, string fileDir)
        {
            return GetPadInDir(node, fileAttribuutName, fileDir, string.Empty);
        }

        /// <summary>
        /// Reads CurDir from the root of the node's own document, so nodes that DoInclude imported
        /// resolve "#CUR" against the main config file's directory, not the included file's.
        /// </summary>
        public static string GetCurDir(XmlNode node)
        {
            string result = string.Empty;
            if (node != null && node.OwnerDocument != null && node.OwnerDocument.DocumentElement != null)
            {
                result = GetStringAttribute(node.OwnerDocument.DocumentElement, _AttribuutNameCurDir, string.Empty);
            }
            return result;
        }

        public static string GetDir2(XmlNode node, string dirAttribuutName, string defaultDir)
        {
            string result = string.Empty;
            // "*" marks a missing attribute; with an empty defaultDir the result is empty instead
            // of the bare data directory. An attribute whose text is "*" is handled the same way
            // as a missing one.
            string dir = GetStringAttribute(node, dirAttribuutName, "*");
            if (dir == "*" && defaultDir == string.Empty)
            {
                result = string.Empty;
            }
            else
            {
                if (dir == "*")
                {
                    dir = defaultDir;
                }
                if (ReplaceCurInDir(ref dir, node))
                {
                    result = dir;
                }
                else
                {
                    result = Path.Combine(StartupPars.DataDir, dir);
                }
            }
            return result;
        }

        public static string GetDir(XmlNode node, string dirAttribuutName, string defaultDir)
        {
            string result = defaultDir;
            // An empty attribute and an empty default give the data directory itself, because
            // Path.Combine with an empty second part returns the first.
            string dir = GetStringAttribute(node, dirAttribuutName, defaultDir);
            if (ReplaceCurInDir(ref dir, node))
            {
                result = dir;
            }
            else
            {
                result = Path.Combine(StartupPars.DataDir, dir);
            }
            return result;
        }

        public static string GetBestandFilePad(XmlNode node, string dirAttribuutName, string fileAttribuutName)
        {
            string result = string.Empty;
            string dir = GetStringAttribute(node, dirAttribuutName, string.Empty);
            string file = GetStringAttribute(node, fileAttribuutName, string.Empty);
            // The order matters: a "#CUR" file ignores dir completely, a "#CUR" dir is used as
            // given, and otherwise both go under the data directory. An empty file name always
            // gives an empty result.
            if (file == string.Empty)
            {
                result = string.Empty;
            }
            else if (ReplaceCurInDir(ref file, node))
            {
                result = file;
            }
            else if (ReplaceCurInDir(ref dir, node))
            {
                result = Path.Combine(dir, file);
            }
            else
            {
                result = Path.Combine(Path.Combine(StartupPars.DataDir, dir), file);
            }
            return result;
        }

        public static string GetBestandFilePad(XmlNode node, string defaultDirAttribuutName, string dirAttribuutName, string fileAttribuutName)
        {
            string result = string.Empty;
            string defaultDir = string.Empty;
            if (node != null && node.OwnerDocument != null && node.OwnerDocument.DocumentElement != null)
            {
                // The default directory comes from the document root's attribute, so each element
                // can override it with its own dirAttribuutName.
                defaultDir = GetStringAttribute(node.OwnerDocument.DocumentElement, defaultDirAttribuutName, string.Empty);
            }
            string dir = GetStringAttribute(node, dirAttribuutName, defaultDir);
            string file = GetStringAttribute(node, fileAttribuutName, string.Empty);
            if (file == string.Empty)
            {
                result = string.Empty;
            }
            else if (ReplaceCurInDir(ref file, node))
            {
                result = file;
            }
            else if (ReplaceCurInDir(ref dir, node))
            {
                result = Path.Combine(dir, file);
            }
            else
            {
                result = Path.Combine(Path.Combine(StartupPars.DataDir, dir), file);
            }
            return result;
        }

        /// <summary>
        /// Combines names directly with the data directory: "a.png" with dirNaam "Geluiden" gives
        /// DataDir\Geluiden\a.png; no "#CUR" handling and no slash conversion.
        /// </summary>
        public static string GetPadInDir(string fileOfDirNaam, string dirNaam)
        {
            string result = string.Empty;
            if (fileOfDirNaam == string.Empty)
            {
                result = string.Empty;
            }
            else if (string.IsNullOrEmpty(dirNaam))
            {
                result = Path.Combine(StartupPars.DataDir, fileOfDirNaam);
            }
            else
            {
                result = Path.Combine(Path.Combine(StartupPars.DataDir, dirNaam), fileOfDirNaam);
            }
            return result;
        }

        /// <summary>
        /// An empty or null name gives an empty string instead of dirPath itself.
        /// </summary>
        public static string GetPadInAbsoluteDir(string fileNameOfDirNaam, string dirPath)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(fileNameOfDirNaam))
            {
                result = Path.Combine(dirPath, fileNameOfDirNaam);
            }
            return result;
        }

        private static bool ReplaceCurInDir(ref string pad, XmlNode node)
        {
            bool result = false;
            // Only a prefix match is checked. Example: "#CUR" alone gives CurDir, "#cur\x\y.png"
            // gives CurDir\x\y.png, and "#CURsor" gives CurDir\sor. Returns true whenever the
            // prefix was found, so callers skip combining with the data directory.
            if (pad.Length >= _PlaceHolderCurDir.Length && pad.Substring(0, _PlaceHolderCurDir.Length).ToUpper() == _PlaceHolderCurDir)
            {
                result = true;
                if (pad.Length == _PlaceHolderCurDir.Length)
                {
                    pad = GetCurDir(node);
                }
                else
                {
                    pad = pad.Substring(_PlaceHolderCurDir.Length).TrimStart('\\');
                    pad = Path.Combine(GetCurDir(node), pad);
                }
            }
            return result;
        }

        /// <summary>
        /// The simplest variant: it always combines with the data directory and applies no "#CUR"
        /// or slash handling.
        /// </summary>
        public static string GetBestandFilePad(XmlNode node, string fileAttribuutName)
        {
            string result = string.Empty;
            string file = GetStringAttribute(node, fileAttribuutName, string.Empty);
            if (file != string.Empty)
            {
                result = Path.Combine(StartupPars.DataDir, file);
            }
            return result;
        }
        #endregion

        #region controles en posities
        public static bool IsDouble(string value)
        {
            // double.MinValue is the "not a number" marker, so the exact text of double.MinValue
            // also counts as not a double.
            return GetDoubleValue(value, double.MinValue) != double.MinValue;
        }

        public static bool IsInt(string value)
        {
            // int.MinValue is the marker here; parsing is the lenient StringToInt, so "2.5" counts
            // as an int.
            return GetIntValue(value, int.MinValue) != int.MinValue;
        }

        public static bool IsBool(string value)
        {
            // The first call is true only for the four true words and the second only for the four
            // false words, so the result is true exactly for those eight words, in any case.
            return GetBoolValue(value, false) || !GetBoolValue(value, true);
        }

        public static Point GetCenterFromDesc(XmlNode node, string attribCenterX, string attribDeltaX, string attribCenterY, string attribDeltaY, double defaultCenterX, double defaultDeltaX, double defaultCenterY, double defaultDeltaY)
        {
            string centerXDesc = GetStringAttribute(node, attribCenterX, "");
            string deltaXDesc = GetStringAttribute(node, attribDeltaX, "");
            string centerYDesc = GetStringAttribute(node, attribCenterY, "");
            string deltaYDesc = GetStringAttribute(node, attribDeltaY, "");
            // A centre given as "R" becomes a random value between 0 and the reference screen
            // width or height; a delta of "R" has 0 for both random bounds. CorrectX and CorrectY
            // then scale the reference units to the actual screen.
            double centerX = DescToValue(centerXDesc, defaultCenterX, false, 0, ScaleHelper.RefSchermBreedte);
            double deltaX = DescToValue(deltaXDesc, defaultDeltaX, false, 0, 0);
            double centerY = DescToValue(centerYDesc, defaultCenterY, false, 0, ScaleHelper.RefSchermHoogte);
            double deltaY = DescToValue(deltaYDesc, defaultDeltaY, false, 0, 0);
            return new Point(ScaleHelper.CorrectX(centerX, deltaX), ScaleHelper.CorrectY(centerY, deltaY));
        }

        public static Point GetCenterFromDesc(XmlNode element, string attCenterXDesc, string attDeltaXDesc, string attCenterYDesc, string attDeltaYDesc, Point defaultCenter)
        {
            // Uses zero deltas, so only the centre descriptions and the Point's coordinates act as
            // defaults.
            return GetCenterFromDesc(element, attCenterXDesc, attDeltaXDesc, attCenterYDesc, attDeltaYDesc, defaultCenter.X, 0, defaultCenter.Y, 0);
        }
        #endregion

        #region nodes
        /// <summary>
        /// T needs a public constructor that takes one XmlNode, because Activator.CreateInstance
        /// passes the node as its only argument; one instance is made per matching child, in
        /// document order.
        /// </summary>
        public static List<T> CreateDefLijst<T>(this XmlNode parentNode, string nodeTag) where T : class
        {
            List<T> result = new List<T>();
            if (parentNode != null)
            {
                XmlNodeList nodes = parentNode.SelectNodes(nodeTag);
                foreach (XmlNode nd in nodes)
                {
                    T def = (T)Activator.CreateInstance(typeof(T), new object[] { nd });
                    result.Add(def);
                }
            }
            return result;
        }

        public static T CreateDef<T>(XmlNode parentNode, string nodeTag) where T : class
        {
            return CreateDef<T>(parentNode, nodeTag, false);
        }

        public static T CreateDef<T>(XmlNode parentNode, string nodeTag, bool forceResultNotNull) where T : class
        {
            T result = default(T);
            XmlNode node = null;
            if (parentNode != null)
            {
                node = parentNode.SelectSingleNode(nodeTag);
            }
            // With forceResultNotNull, T is constructed even when the child is missing, with a
            // null node, so T's constructor must accept null.
            if (node != null || forceResultNotNull)
            {
                result = (T)Activator.CreateInstance(typeof(T), new object[] { node });
            }
            return result;
        }

        /// <summary>
        /// Each pass searches the whole document again, so Include nodes that an included file
        /// brings in are expanded too. Each pass removes the Include it handled, which ends the
        /// loop once none remain. With comments on, the order becomes Start comment, included
        /// content, End comment.
        /// </summary>
        public static void InsertIncludes(XmlElement root, bool commentStartAndEnd)
        {
            bool klaar = false;
            if (root != null)
            {
                while (!klaar)
                {
                    XmlNode includeNode = root.SelectSingleNode("//" + ndInclude);
                    if (includeNode != null)
                    {
                        if (commentStartAndEnd)
                        {
                            string file = GetStringAttribute(includeNode, attIncludeFile, string.Empty);
                            XmlComment comment = root.OwnerDocument.CreateComment("Start include: " + file);
                            includeNode.ParentNode.InsertBefore(comment, includeNode);
                        }
                        // DoInclude inserts the content before includeNode, so it lands after the
                        // Start comment; the End comment goes after includeNode, and includeNode
                        // is then removed.
                        DoInclude(root, includeNode);
                        if (commentStartAndEnd)
                        {
                            string file = GetStringAttribute(includeNode, attIncludeFile, string.Empty);
                            XmlComment comment = root.OwnerDocument.CreateComment("Einde include: " + file);
                            includeNode.ParentNode.InsertAfter(comment, includeNode);
                        }
                        includeNode.ParentNode.RemoveChild(includeNode);
                    }
                    else
                    {
                        klaar = true;
                    }
                }
            }
        }

        private static void DoInclude(XmlElement target, XmlNode includeNode)
        {
            // The path is resolved with no subdirectory and then passed to
            // VariantManager.CorrectPlaatjePad, so an active variant can change which file is
            // included.
            string filePad = GetPadInDir(includeNode, attIncludeFile, string.Empty);
            filePad = VariantManager.CorrectPlaatjePad(filePad);
            if (filePad != string.Empty)
            {
                // Errors are ignored, so an unreadable file inserts nothing. Only child elements
                // of the included root are imported: its attributes (including its own CurDir),
                // text and comments are dropped.
                XmlElement includeRoot = GetRootNode(filePad, true, true);
                if (includeRoot != null)
                {
                    foreach (XmlNode child in includeRoot.ChildNodes)
                    {
                        XmlElement childElement = child as XmlElement;
                        if (childElement != null)
                        {
                            XmlNode imported = target.OwnerDocument.ImportNode(childElement, true);
                            includeNode.ParentNode.InsertBefore(imported, includeNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for empty or malformed XML instead of throwing; XmlResolver is null, so
        /// external entities and DTDs are not fetched.
        /// </summary>
        public static XmlElement StringToXml(string xml)
        {
            XmlElement result = null;
            if (!string.IsNullOrEmpty(xml))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(xml);
                    if (doc != null)
                    {
                        result = doc.DocumentElement;
                    }
                }
                catch
                {
                    result = null;
                }
            }
            return result;
        }

        public static XmlElement GetChild(XmlNode node, string nodeName)
        {
            XmlElement result = null;
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                result = element.SelectSingleNode(nodeName) as XmlElement;
            }
            return result;
        }

        /// <summary>
        /// Searches the children of node's parent, so the result can be node itself when it has the
        /// name asked for.
        /// </summary>
        public static XmlElement GetSibling(XmlNode node, string siblingName)
        {
            XmlElement result = null;
            XmlNode parent = GetParentNode(node);
            if (parent != null)
            {
                result = parent.SelectSingleNode(siblingName) as XmlElement;
            }
            return result;
        }

        public static XmlNode GetParentNode(XmlNode node)
        {
            XmlNode result = null;
            if (node != null)
            {
                result = node.ParentNode;
            }
            return result;
        }

        /// <summary>
        /// An invalid XPath expression gives null instead of an exception, as does a null node or
        /// an empty path.
        /// </summary>
        public static XmlNode GetNodeFromXPath(XmlNode node, string xPad)
        {
            XmlNode result = null;
            if (node != null && !string.IsNullOrEmpty(xPad))
            {
                try
                {
                    result = node.SelectSingleNode(xPad);
                }
                catch
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as GetNodeFromXPath but for lists; callers must check for null, because an invalid
        /// expression does not give an empty list.
        /// </summary>
        public static XmlNodeList GetNodesFromXPath(XmlNode node, string xPad)
        {
            XmlNodeList result = null;
            if (node != null && !string.IsNullOrEmpty(xPad))
            {
                try
                {
                    result = node.SelectNodes(xPad);
                }
                catch
                {
                    result = null;
                }
            }
            return result;
        }

        public static XmlNode GetChildNode(XmlNode parentNode, string nodeName, string attributeName, string attributeValue)
        {
            XmlNode result = null;
            if (parentNode != null)
            {
                // The attribute value is placed between single quotes in the XPath, so a value
                // that contains a single quote makes an invalid expression.
                string xpad = nodeName + "[@" + attributeName + "='" + attributeValue + "']";
                result = parentNode.SelectSingleNode(xpad);
            }
            return result;
        }

        public static List<XmlElement> GetChilds(XmlNode node, string nodeName)
        {
            List<XmlElement> result = new List<XmlElement>();
            XmlElement element = node as XmlElement;
            if (element != null)
            {
                foreach (XmlNode child in element.SelectNodes(nodeName))
                {
                    XmlElement childElement = child as XmlElement;
                    if (childElement != null)
                    {
                        result.Add(childElement);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Zero-based position among preceding siblings with the same local name: the third
        /// Herhaling in its wrapper gives 2; null gives -1.
        /// </summary>
        public static int GetNodeIndex(XmlNode node)
        {
            int result = -1;
            if (node != null)
            {
                string naam = node.LocalName;
                string xpad = "preceding-sibling::" + naam;
                result = node.SelectNodes(xpad).Count;
            }
            return result;
        }

        public static int GetNodeIndex(XmlNode node, bool sameName)
        {
            int result = -1;
            if (node != null)
            {
                string naam = node.LocalName;
                // "*" matches only elements, so with sameName false text and comment siblings are
                // not counted.
                string xpad = "preceding-sibling::*";
                if (sameName)
                {
                    xpad = "preceding-sibling::" + naam;
                }
                result = node.SelectNodes(xpad).Count;
            }
            return result;
        }

        public static XmlElement CreateChildNodeIfNotExists(XmlNode parent, string tagName)
        {
            return CreateChildNodeIfNotExists(parent, tagName, int.MaxValue);
        }

        public static XmlElement CreateChildNodeIfNotExists(XmlNode parent, string tagName, out bool created)
        {
            return CreateChildNodeIfNotExists(parent, tagName, int.MaxValue, out created);
        }

        public static XmlElement CreateChildNodeIfNotExists(XmlNode parent, string tagName, int posIndex)
        {
            bool created;
            return CreateChildNodeIfNotExists(parent, tagName, posIndex, out created);
        }

        /// <summary>
        /// An existing child is returned unchanged with created false. posIndex counts every child
        /// node, text and comments included; when it is past the end (int.MaxValue by default), the
        /// new element is appended.
        /// </summary>
        public static XmlElement CreateChildNodeIfNotExists(XmlNode parent, string tagName, int posIndex, out bool created)
        {
            XmlElement result = null;
            created = false;
            if (parent != null && parent.OwnerDocument != null)
            {
                result = parent.SelectSingleNode(tagName) as XmlElement;
                if (result == null)
                {
                    result = parent.OwnerDocument.CreateElement(tagName);
                    XmlNode refNode = posIndex < parent.ChildNodes.Count ? parent.ChildNodes[posIndex] : null;
                    if (refNode == null)
                    {
                        parent.AppendChild(result);
                    }
                    else
                    {
                        parent.InsertBefore(result, refNode);
                    }
                    created = true;
                }
            }
            return result;
        }

        public static XmlElement CreateChildNode(XmlNode parent, string tagName)
        {
            XmlElement result = null;
            if (parent != null && parent.OwnerDocument != null)
            {
                result = parent.OwnerDocument.CreateElement(tagName);
                parent.AppendChild(result);
            }
            return result;
        }

        /// <summary>
        /// pos is a zero-based index over all child nodes; pos at or beyond the count appends.
        /// </summary>
        public static XmlElement CreateChildNodeAtPos(XmlNode parent, string tagName, int pos)
        {
            XmlElement result = null;
            if (parent != null && parent.OwnerDocument != null)
            {
                result = parent.OwnerDocument.CreateElement(tagName);
                int aantal = parent.ChildNodes.Count;
                if (pos >= aantal)
                {
                    parent.AppendChild(result);
                }
                else
                {
                    XmlNode refNode = parent.ChildNodes[pos];
                    parent.InsertBefore(result, refNode);
                }
            }
            return result;
        }

        public static List<XmlNode> GetChildNodes(XmlNode parentNode, string nodeName, string attributeName, string attributeValue)
        {
            List<XmlNode> result = new List<XmlNode>();
            if (parentNode != null)
            {
                string xpad = nodeName + "[@" + attributeName + "='" + attributeValue + "']";
                XmlNodeList nodes = parentNode.SelectNodes(xpad);
                result.AddRange(nodes.Cast<XmlNode>());
            }
            return result;
        }

        public static List<XmlNode> GetChildNodes(XmlNode parentNode, string nodeName)
        {
            List<XmlNode> result = new List<XmlNode>();
            if (parentNode != null)
            {
                XmlNodeList nodes = parentNode.SelectNodes(nodeName);
                result.AddRange(nodes.Cast<XmlNode>());
            }
            return result;
        }

        /// <summary>
        /// Nearest parent first, then up to the document element; the document node itself is not
        /// included because it is not an XmlElement.
        /// </summary>
        public static List<XmlElement> GetParentElements(XmlElement curNode)
        {
            List<XmlElement> result = new List<XmlElement>();
            if (curNode != null)
            {
                XmlElement parent = curNode.ParentNode as XmlElement;
                if (parent != null)
                {
                    result.Add(parent);
                    List<XmlElement> parents = GetParentElements(parent);
                    result.AddRange(parents);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first matching child's InnerText, which joins all of its descendant text.
        /// </summary>
        public static string GetNodeText(XmlNode parent, string nodeName, string defaultTekst)
        {
            string result = defaultTekst;
            if (parent != null)
            {
                XmlNode node = parent.SelectSingleNode(nodeName);
                if (node != null)
                {
                    result = node.InnerText;
                }
            }
            return result;
        }
        #endregion

        #region config
        /// <summary>
        /// A failed load (errors ignored) leaves _configRoot null, so every later access calls
        /// ReadConfig again. skipStartupOptions is true here, so templates are not injected through
        /// this route.
        /// </summary>
        public static XmlElement ConfigRoot
        {
            get
            {
                if (_configRoot == null)
                {
                    ReadConfig(StartupPars.ConfigFilePad, true, true);
                }
                return _configRoot;
            }
        }

        public static string DefaultNameSpace
        {
            get
            {
                if (_defaultNameSpace == string.Empty)
                {
                    string asmNaam = Assembly.GetExecutingAssembly().GetName().Name;
                    // The assembly name is cut before the first occurrence of the suffix searched
                    // for here, compared case-insensitively; pos > 0 means a suffix at position 0
                    // is left in place.
                    int pos = asmNaam.ToUpper().IndexOf("_SUR40");
                    if (pos > 0)
                    {
                        asmNaam = asmNaam.Substring(0, pos);
                    }
                    _defaultNameSpace = "http://www.oefenmaker.example/" + asmNaam;
                }
                return _defaultNameSpace;
            }
        }

        /// <summary>
        /// Order matters. Constants are read before variant activation and includes so those steps
        /// can use "C|" values. They are read again afterwards to pick up Const nodes that the
        /// inserted content brings in; keys already known keep their first value. Sequence numbers
        /// come last, so included and injected herhalingen are numbered too.
        /// </summary>
        public static void ReadConfig(string filePad, bool ignoreErrors, bool skipStartupOptions)
        {
            XmlElement root = GetRootNode(filePad, ignoreErrors, true);
            _configRoot = RemoveSchemaFromXml(root);
            ReadConfigConstanten(_configRoot);
            VariantManager.ActiveerVariant(_configRoot);
            InsertIncludes(_configRoot, false);
            if (!skipStartupOptions)
            {
                // The injector returns the root to use from then on, so the remaining steps work
                // on its result.
                _configRoot = Injector.InjectTemplates(_configRoot);
            }
            ReadConfigConstanten(_configRoot);
            AddVolgNummers(_configRoot);
            if (StartupPars.Settings.IsTesting)
            {
                Testing.SaveConfigOptimized(_configRoot);
            }
        }

        public static string MaakConfigSchema(string configFilePad)
        {
            // Errors are thrown here instead of ignored, so a broken config stops schema creation
            // with a message that names the file.
            XmlElement root = GetRootNode(configFilePad, false, true);
            MetaAppInfo appInfo = MetaAppInfo.Create();
            string versie = appInfo.EvaluatieVersieString;
            string configDir = Path.GetDirectoryName(configFilePad);
            string schemaPad = Path.Combine(configDir, SchemaCreator.cConfigSchemaFileName);
            SchemaCreator.CreateSchema(enumXmlType.Config, schemaPad, DefaultNameSpace, versie);
            // GetRootNode added CurDir while loading, so it is removed before the file is written
            // back; otherwise the machine-specific directory would be saved into the config.
            if (root.HasAttribute(_AttribuutNameCurDir))
            {
                root.RemoveAttribute(_AttribuutNameCurDir);
            }
            root = AddSchemaToXml(root, SchemaCreator.cConfigSchemaFileName);
            // Overwrites the config file in place, now with the namespace and schemaLocation
            // attributes; the path of the schema file is returned.
            SaveDocument(configFilePad, root);
            return schemaPad;
        }

        public static void MaakSettingSchema()
        {
            string schemaPad = StartupPars.SettingsSchemaPad;
            SchemaCreator.CreateSchema(enumXmlType.Settings, schemaPad, DefaultNameSpace, string.Empty);
            XmlElement settingsRoot = StartupPars.ReadOrCreateSettingsRoot();
            if (settingsRoot != null)
            {
                string settingsPad = StartupPars.SettingsPad;
                // The schema is referenced by file name only, so it must sit next to the settings
                // file.
                settingsRoot = AddSchemaToXml(settingsRoot, Path.GetFileName(schemaPad));
                SaveDocument(settingsPad, settingsRoot);
            }
        }

        /// <summary>
        /// A lighter load than ReadConfig: no constants, variant, templates or sequence numbers; it
        /// still replaces _configRoot. Each distinct list name is combined with the data directory
        /// and handed to Ranglijst with its sort direction.
        /// </summary>
        public static void MaakScoreLijst(string configFilePad)
        {
            XmlElement root = GetRootNode(configFilePad, false, true);
            _configRoot = RemoveSchemaFromXml(root);
            InsertIncludes(_configRoot, false);
            List<Tuple<string, bool>> lijstNamen = GetScoreLijstNamen(_configRoot);
            foreach (Tuple<string, bool> lijst in lijstNamen)
            {
                string lijstPad = Path.Combine(StartupPars.DataDir, lijst.Item1);
                bool kleinsteScoreBoven = lijst.Item2;
                Ranglijst.CreateSortedTempFile(lijstPad, kleinsteScoreBoven);
            }
        }

        public static void RemoveCurDirInfo(XmlElement configRoot)
        {
            if (configRoot != null)
            {
                if (configRoot.HasAttribute(_AttribuutNameCurDir))
                {
                    configRoot.RemoveAttribute(_AttribuutNameCurDir);
                }
            }
        }

        public static void WriteCurDirInfo(XmlElement configRoot, string pad)
        {
            if (configRoot != null)
            {
                configRoot.SetAttribute(_AttribuutNameCurDir, pad);
            }
        }

        /// <summary>
        /// Climbs while the parent is an element and returns the topmost element; a node that is
        /// not an element and has no element parent (for example an attribute) gives null.
        /// </summary>
        public static XmlElement GetRootNode(XmlNode curNode)
        {
            XmlNode node = curNode;
            if (curNode != null)
            {
                while (node.ParentNode is XmlElement)
                {
                    node = node.ParentNode;
                }
            }
            return node as XmlElement;
        }

        public static XmlElement GetRootNode(string filePad, bool ignoreErrors, bool addCurPad)
        {
            XmlElement result = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(filePad);
                // CurDir gets the directory part of filePad as given, so a relative filePad yields
                // a relative CurDir.
                string curDir = Path.GetDirectoryName(filePad);
                if (addCurPad)
                {
                    WriteCurDirInfo(doc.DocumentElement, curDir);
                }
                doc.PreserveWhitespace = true;
                result = doc.DocumentElement;
            }
            catch (Exception ex)
            {
                // With ignoreErrors the result is null. Otherwise a new Exception is thrown whose
                // message holds the original message and the file path; the original exception is
                // not attached.
                if (!ignoreErrors)
                {
                    string msg = "Fout bij lezen configfile : \r\n" + ex.Message + "\r\n(" + filePad + ")";
                    throw new Exception(msg);
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the whole owner document, not just root, with indentation; returns an empty string
        /// on success or the exception message on failure.
        /// </summary>
        public static string SaveDocument(string pad, XmlNode root)
        {
            string msg = string.Empty;
            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(pad, null))
                {
                    writer.Formatting = Formatting.Indented;
                    root.OwnerDocument.Save(writer);
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return msg;
        }

        public static XmlElement AddSchemaToXml(XmlElement configRoot, string schemaFileName)
        {
            XmlElement result = configRoot;
            if (result != null)
            {
                // The xmlns, xsi prefix declaration and schemaLocation are set as attributes;
                // schemaLocation pairs the namespace with the schema file name, separated by a
                // space.
                result.SetAttribute("xmlns", DefaultNameSpace);
                result.SetAttribute("xmlns:xsi", SchemaCreator.cSchemaInstanceNameSpace);
                XmlAttribute schemaLocation = result.OwnerDocument.CreateAttribute("xsi", "schemaLocation", SchemaCreator.cSchemaInstanceNameSpace);
                schemaLocation.Value = DefaultNameSpace + " " + schemaFileName;
                result.Attributes.Append(schemaLocation);
            }
            return result;
        }

        public static bool HasSchema(XmlElement configRoot)
        {
            return configRoot != null && configRoot.HasAttribute("schemaLocation", SchemaCreator.cSchemaInstanceNameSpace);
        }

        /// <summary>
        /// Schema removal is done on the text. GetSchemaString removes the attributes and returns
        /// the default-namespace declaration; the elements are still in that namespace, so OuterXml
        /// writes the declaration again and the Replace cuts it out. Reparsing then puts every
        /// element in no namespace, so the unprefixed XPaths in this class match. The result
        /// belongs to a new document, so nodes taken from the old one are no longer part of it.
        /// </summary>
        public static XmlElement RemoveSchemaFromXml(XmlElement configRoot)
        {
            XmlElement result = configRoot;
            if (configRoot != null && configRoot.HasAttribute("schemaLocation", SchemaCreator.cSchemaInstanceNameSpace))
            {
                string schemaString = GetSchemaString(result);
                string xml = configRoot.OuterXml;
                xml = xml.Replace(schemaString, "");
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                result = doc.DocumentElement;
            }
            return result;
        }

        private static string GetSchemaString(XmlElement configRoot)
        {
            // The "xmlns" prefix maps to the reserved namespace for namespace declarations, so
            // this lookup reads the value of the default namespace declaration.
            string xmlnsNameSpace = configRoot.GetNamespaceOfPrefix("xmlns");
            string nameSpace = configRoot.GetAttribute("xmlns", xmlnsNameSpace);
            if (configRoot.HasAttribute("xsi", xmlnsNameSpace))
            {
                configRoot.RemoveAttribute("xsi", xmlnsNameSpace);
            }
            configRoot.RemoveAttribute("schemaLocation", SchemaCreator.cSchemaInstanceNameSpace);
            configRoot.RemoveAttribute("xmlns");
            return "xmlns=\"" + nameSpace + "\"";
        }

        /// <summary>
        /// Numbers start at 1 and continue across sections in document order: with three
        /// herhalingen in the first Sectie, the second one in the next Sectie gets _volgnummer 5
        /// and, when it has no ID, the ID "$5".
        /// </summary>
        private static void AddVolgNummers(XmlElement configRoot)
        {
            if (configRoot != null)
            {
                int volgNr = 0;
                string xpad = ndSectie + "/" + ndHerhalingen + "/" + ndHerhaling;
                foreach (XmlNode node in configRoot.SelectNodes(xpad))
                {
                    volgNr++;
                    XmlElement herhaling = node as XmlElement;
                    if (herhaling != null)
                    {
                        herhaling.SetAttribute(attVolgnummer, volgNr.ToString());
                        if (!herhaling.HasAttribute(attID))
                        {
                            herhaling.SetAttribute(attID, "$" + volgNr.ToString());
                        }
                    }
                }
            }
        }
        #endregion

        #region templates

        /// <summary>
        /// Keyed by template TID; ReadTemplates clears it and fills it again.
        /// </summary>
        private static Dictionary<string, DefTemplate> _templates = new Dictionary<string, DefTemplate>();

        /// <summary>
        /// Only Template children of root are read. A template is skipped when its TID is empty,
        /// already present (the first one wins) or without values.
        /// </summary>
        public static void ReadTemplates(XmlElement root)
        {
            MetaConfigNode node = Inventor.GetConfigRoot();
            if (root != null)
            {
                _templates.Clear();
                XmlNodeList nodes = root.SelectNodes("Template");
                foreach (XmlNode nd in nodes)
                {
                    DefTemplate template = new DefTemplate(nd);
                    if (template.TID != string.Empty)
                    {
                        if (!_templates.ContainsKey(template.TID))
                        {
                            if (template.HasValues)
                            {
                                _templates.Add(template.TID, template);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Olingws123

        /// <summary>
        /// Kijkt of er occurences zijn vanaf het eerste occurence van een node met het opgegeven attribuut met de zelfde waarde van het attribuut.
        /// </summary>
        public static bool HasOccurrenceBefore(XmlNode node, string attribuutNaam)
        {
            // True when an earlier sibling with the same tag has the same attribute value; an
            // empty value gives false. The value is read with inheritance and constant
            // substitution but compared with the siblings' literal attribute.
            bool result = false;
            if (node != null)
            {
                string attValue = GetStringAttribute(node, attribuutNaam, "");
                if (attValue != string.Empty)
                {
                    string xpad = "./preceding-sibling::" + node.LocalName + "[@" + attribuutNaam + "='" + attValue + "']";
                    XmlNodeList nodes = node.SelectNodes(xpad);
                    result = nodes.Count > 0;
                }
            }
            return result;
        }


        /// <summary>
        /// Returns an empty message in every case; a violation is reported only through
        /// data.CreateError. Its name is the one listed in ControleFuncs on attID.
        /// </summary>
        public static string CheckHerhalingID(XmlElement herhalingNode, MetaAtribNode attrib, CheckData data)
        {
            string msg = string.Empty;
            if (herhalingNode != null)
            {
                string herhalingID = GetStringAttribute(herhalingNode, attID, string.Empty);
                if (!string.IsNullOrEmpty(herhalingID))
                {
                    string teTestenId = herhalingID.Substring(0, 1);
                    if (teTestenId == "$")
                    {
                        string cmt = "Het ID mag niet beginnen met een '$'. Dit is gereserveerd voor de ID's die gegenereerd worden.";
                        data.CreateError(herhalingNode, attrib, cmt, herhalingID, enumSeverity.Error);
                    }
                }
            }
            return msg;
        }
        #endregion


        #region constanten

        /// <summary>
        /// Filled by ReadConfigConstanten and read by SubstConfigConstant; keys are case-sensitive.
        /// </summary>
        private static Dictionary<string, string> _constanten = new Dictionary<string, string>();

        /// <summary>
        /// Only direct Const children of root count. Values go through GetStringAttribute, so a
        /// Value "C|A" is resolved against constants already known at that moment. Example: Const A
        /// = "5" followed by Const B = "C|A" gives B = "5"; in the reverse order B becomes "".
        /// </summary>
        public static void ReadConfigConstanten(XmlElement root)
        {

            if (root != null)
            {
                XmlNodeList nodes = root.SelectNodes(ndConst);
                foreach (XmlNode nd in nodes)
                {
                    string key = GetStringAttribute(nd, attConstKey, "");
                    if (key != string.Empty)
                    {
                        if (!_constanten.ContainsKey(key))
                        {
                            string value = GetStringAttribute(nd, attConstValue, "");
                            _constanten.Add(key, value);
                        }
                    }
                }
            }
        }
        #endregion

        #region Value-Operatie
        private static string DoValueOperatie(string value)
        {
            string result = value;

            // Text without '|' gives a single part and is returned unchanged, as is any pipe list
            // whose first part is neither C nor B.
            string[] lijst = value.Split('|');

            if (lijst.Length > 1)
            {
                if (lijst[0].ToUpper() == "C")
                {
                    // Only the second part is used as the key; an unknown key gives an empty
                    // string, not the original text.
                    result = SubstConfigConstant(lijst[1]);
                }
                else if (lijst[0].ToUpper() == "B")
                {
                    result = DoBerekening(lijst, value);
                }
            }
            return result;
        }

        private static string SubstConfigConstant(string key)
        {
            string result = string.Empty;

            if (_constanten.ContainsKey(key))
            {
                result = _constanten[key];
            }
            return result;
        }


        private static string DoBerekening(string[] lijst, string defaultValue)
        {
            // The full original text is the fallback, so a malformed calculation comes back
            // exactly as written.
            string result = defaultValue;
            // "B|R|x1|x2" gives a random value between x1 and x2, and equal bounds give x1. When
            // x1 > x2, or a bound fails to parse (NaN compares false), the original text stays.
            // Each bound may be a screen description such as "50W".
            if (lijst[1].ToUpper() == "R") //dan xx of R|x1|x2
            {
                if (lijst.Length == 4)
                {
                    try
                    {
                        // StringToDouble of the whole "B|..." text gives NaN, so NaN is the
                        // fallback for an unparsable bound.
                        double x1 = DescToValue(lijst[2], StringToDouble(defaultValue, double.NaN), false, 0, 0);
                        double x2 = DescToValue(lijst[3], StringToDouble(defaultValue, double.NaN), false, 0, 0);

                        if (x1 < x2)
                        {
                            result = RandomFuncs.RandomDouble(x1, x2).ToString(CultureInfo.InvariantCulture); ;
                        }
                        else if (x1 == x2)
                        {
                            result = x1.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    catch { }
                }
            }
            else if (lijst[1].ToUpper() == "HW") //dan xx of H/W|random(x1,x2)
            {
                if (lijst.Length == 3)
                {
                    try
                    {
                        result = DescToValue(lijst[2], StringToDouble(defaultValue, double.NaN), false, 0, 0).ToString(CultureInfo.InvariantCulture);
                    }
                    catch { }
                }
                else if (lijst.Length == 4)
                {
                    double x1 = DescToValue(lijst[2], StringToDouble(defaultValue, double.NaN), false, 0, 0);
                    double x2 = DescToValue(lijst[3], StringToDouble(defaultValue, double.NaN), false, 0, 0);
                    if (!double.IsNaN(x1) && !double.IsNaN(x2))
                    {
                        result = RandomFuncs.RandomDouble(x1, x2).ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            return result;
        }

        #region maat-convesies
        /// <summary>
        /// Min and max random are both defaultValue, so "R" as a size simply gives defaultValue.
        /// </summary>
        public static double SizeDescToValue(string desc, double defaultValue)
        {
            return DescToValue(desc, defaultValue, true, defaultValue, defaultValue);
        }

        /// <summary>
        /// Desc kan x% zijn of een absoluut zoals 1200 of een random x%(a/b) of random(a/b).
        /// </summary>
        public static double DescToValue(string desc, double defaultValue, bool isSize, double minRandomValue, double maxRandomValue)
        {
            // Null, empty and unparsable text give defaultValue; "R" draws from minRandomValue to
            // maxRandomValue.
            double result = defaultValue;
            if (desc == null) { }
            else if (desc == string.Empty) { }
            else if (desc.ToUpper() == "R")
            {
                result = RandomFuncs.RandomDouble(minRandomValue, maxRandomValue);
            }
            else if (desc.Substring(desc.Length - 1).ToUpper() == "W")
            {
                // The screen width is converted back to reference units; isSize chooses between
                // the size scale and the X-position scale. Example: "25W" on a width worth 1920
                // reference units gives 480, and "W" alone gives 1920.
                double schermwaarde = ScaleHelper.InvertCorrectSize(ScaleHelper.SchermBreedte);
                if (!isSize)
                {
                    schermwaarde = ScaleHelper.InvertCorrectX(ScaleHelper.SchermBreedte);
                }
                if (desc.Length == 1)
                {
                    result = schermwaarde;
                }
                else
                {
                    string value = desc.Substring(0, desc.Length - 1);
                    double ConvertOk = StringToDouble(value, double.NaN);
                    if (!double.IsNaN(ConvertOk))
                    {
                        result = (ConvertOk / 100) * schermwaarde;
                    }
                    else { }
                }
            }
            else if (desc.Substring(desc.Length - 1).ToUpper() == "H")
            {
                // Same as the W branch but with the screen height and the Y scale: "50H" on a
                // height worth 1080 reference units gives 540.
                double schermwaarde = ScaleHelper.InvertCorrectSize(ScaleHelper.SchermHoogte);
                if (!isSize)
                {
                     schermwaarde = ScaleHelper.InvertCorrectY(ScaleHelper.SchermHoogte);
               }
                if (desc.Length == 1)
                {
                    result = schermwaarde;
                }
                else
                {
                    string value = desc.Substring(0, desc.Length - 1);
                    double ConvertOk = StringToDouble(value, double.NaN);
                    if (!double.IsNaN(ConvertOk))
                    {
                        result = (ConvertOk / 100) * schermwaarde;
                    }
                    else { }
                }
            }
            else
            {
                // Anything else must parse as an invariant double, such as "120" or "12.5", or
                // defaultValue is kept.
                double ConvertOk =
                    StringToDouble(desc, double.NaN);
                if (!double.IsNaN(ConvertOk))
                {
                    result = ConvertOk;
                }
                else { }
            }
            return result;
        }

        public static bool IsInterneMaat(string desc)
        {
            // Every ';'-separated part must be a number, a number followed by W or H, or W or H
            // alone. An empty part fails, so "" and "10;" give false, while "10;W" gives true.
            string[] parts = desc.Split(';');

            bool result = parts.Count() > 0;
            foreach (string part in parts)
            {
                bool isOk = false;
                if (part == null) { }
                else if (part == string.Empty) { }
                else if (part.Substring(part.Length - 1).ToUpper() == "W")
                {
                    if (part.Length == 1)
                    {
                        isOk = true;
                    }
                    else
                    {
                        string value = part.Substring(0, part.Length - 1);
                        double ConvertOk = StringToDouble(value, double.NaN);
                        isOk = !double.IsNaN(ConvertOk);
                    }
                }
                else if (part.Substring(part.Length - 1).ToUpper() == "H")
                {
                    if (part.Length == 1)
                    {
                        isOk = true;
                    }
                    else
                    {
                        string value = part.Substring(0, part.Length - 1);
                        double ConvertOk = StringToDouble(value, double.NaN);
                        isOk = !double.IsNaN(ConvertOk);
                    }
                }
                else
                {
                    double ConvertOk =
                        StringToDouble(part, double.NaN);
                    isOk = !double.IsNaN(ConvertOk);
                }
                result &= isOk;
            }
            return result;
        }

        /// <summary>
        /// Adds up the parts. "W" counts as tekenBreedte, "nW" as n% of it, "nH" as n% times hw
        /// times tekenBreedte, and a plain number as itself. Example: "10;50W" with tekenBreedte
        /// 200 gives 110. An unparsable number becomes defaultValue inside the sum; an empty part
        /// makes the whole result defaultValue.
        /// </summary>
        public static double GetInterneMaat(string maatDesc, double tekenBreedte, double hw, double defaultValue)
        {
            string[] parts = maatDesc.Split(';');
            bool isOk = true;
            double result = 0;
            foreach (string part in parts)
            {
                double? ConvertOk = null;
                if (part == null) { }
                else if (part == string.Empty) { }
                else if (part.Substring(part.Length - 1).ToUpper() == "W")
                {
                    if (part.Length == 1)
                    {
                        ConvertOk = tekenBreedte;
                    }
                    else
                    {
                        string value = part.Substring(0, part.Length - 1);
                        double convertedValue = StringToDouble(value, defaultValue);
                        ConvertOk = 0.01 * convertedValue * tekenBreedte;
                    }
                }
                else if (part.Substring(part.Length - 1).ToUpper() == "H")
                {
                    if (part.Length == 1)
                    {
                        // "H" alone multiplies tekenBreedte by defaultValue, not by hw as the "nH"
                        // form does.
                        ConvertOk = tekenBreedte * defaultValue;
                    }
                    else
                    {
                        string value = part.Substring(0, part.Length - 1);
                        double convertedValue = StringToDouble(value, defaultValue);
                        ConvertOk = 0.01 * convertedValue * hw * tekenBreedte;
                    }
                }
                else
                {
                    ConvertOk = StringToDouble(part, defaultValue);
                }
                isOk = isOk && ConvertOk.HasValue;
                result += ConvertOk.HasValue ? ConvertOk.Value : 0;
            }
            return isOk ? result : defaultValue;
        }
        #endregion
        #endregion

        #region Get geluiden
        public static XmlNode GetGeluidNode(string code)
        {
            // Uses ConfigRoot, so the first call may trigger loading the configuration.
            return DefGeluid.GetGeluidNode(ConfigRoot, code);
        }


        public static List<string> GetGeluidCodeLijst()
        {
            return DefGeluid.GetGeluidCodeLijst(ConfigRoot);
        }

        public static string GetGeluidCodeAttributeValue(XmlNode node, string attributeName)
        {
            return GetGeluidCodeAttributeValue(node, attributeName, String.Empty);
        }
        public static string GetGeluidCodeAttributeValue(XmlNode node, string attributeName, string defaultValue)
        {
            // Reads through ReadStringFromXmlElement directly, so the code can be inherited from
            // an ancestor, but "C|" and "B|" values are returned unchanged.
            return ReadStringFromXmlElement( node as XmlElement, attributeName, defaultValue);
        }

        #endregion


        private static string _geluidDir = string.Empty;
        [RootDefinedDir(XmlHelper.atGeluidDir, Verplicht = false)]
        public static string GeluidDir
        {
            get
            {
                // Read-only: unlike AchtergrondDir there is no setter, so this cache can only be
                // filled from the root attribute or the default.
                return GetRootDefinedDir(ref _geluidDir, atGeluidDir, DefaultGeluidSubDir);
            }
        }
        /// <summary>
        /// Used as the fallback in GeluidDir and as the DefaultValue on the atGeluidDir attribute.
        /// </summary>
        public const string DefaultGeluidSubDir = "Geluiden";
    }


}
