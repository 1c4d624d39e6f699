/*
 * Builds one pop-up image definition from a PopUpImage XML element, and offers static helpers that
 * work on the whole configuration document for the checker. The constructor keeps the raw XML and
 * reads the Par definitions. It then substitutes their default values into a text copy, reparses
 * that copy and hands it to Fill, which reads every attribute and child list. Fill calls
 * ReadSpelProperties, which depends on the trigger-filter string Fill has just read.
 * ProcessParValues repeats the substitute, reparse and Fill path with caller-supplied values and
 * counter texts, so every property is rebuilt. The static helpers find PopUpImage elements by ID
 * in a Sectie or its parent, count duplicate IDs for validation, and swap every PopUpImage in a
 * document for a copy with defaults filled in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;

namespace Obraro
{
    public class DefPopUpImage : DefPopUpImagesBase
    {

        #region Const voor XML

        [AttStd("", "Directory met o.a. achtergrondplaatjes.", enumAttType.Dir, DefaultValue = DefaultPopUpImagesSubDir, DirIsResources = true)]
        public const string attPopUpImagesDir = "PopUpImagesDir";

        [RootDefinedDir("PopUpImagesDir", Verplicht = false)]
        public static string PopUpImagesDir
        {
            get
            {
                // The backing field is passed by ref, so the helper can store the resolved
                // directory in the static field shared by all instances; DefaultPopUpImagesSubDir
                // is passed as the fallback.
                return XmlHelper.GetRootDefinedDir(ref _popUpImageDir, attPopUpImagesDir, DefaultPopUpImagesSubDir);
            }
        }
        /// <summary>
        /// Shared by every instance through PopUpImagesDir; starts empty.
        /// </summary>
        private static string _popUpImageDir = string.Empty;

        public string PopUpImageID { get; private set; }
        public string TellerID { get; private set; } // Default teller

        public string Plaatje { get; private set; }

        public bool PlaatjesRandomVolgorde { get; private set; }
        public enumPopUpImageLaagSoort LaagSoort { get; private set; }
        /// <summary>
        /// Kept as text with "-1" as the default, because the attribute type also accepts layer
        /// keys besides numbers.
        /// </summary>
        public string LaagIndex { get; private set; }
        public bool StartBovenSourceControl { get; private set; }

        /// <summary>
        /// Reference width in which child coordinates are expressed; GetTekenBreedte reads the same
        /// attribute from a child's parent element.
        /// </summary>
        public double TekenBreedte { get; private set; }
        public double Breedte { get; private set; }
        public double CenterX { get; private set; }
        public double CenterY { get; private set; }
        public double Orientation { get; private set; }
        public double Opacity { get; private set; }

        public bool BindToSource { get; private set; }
        public bool CanMove { get; private set; }
        public bool CanRotate { get; private set; }
        public bool CanScale { get; private set; }
        public bool SluitNaOpenAnimatie { get; private set; }

        public string PlaatsTrigger {get;private set;}

        /// <summary>
        /// Read once in the constructor from the raw element and never rebuilt by Fill, so every
        /// later ProcessParValues call substitutes against this same list.
        /// </summary>
        public List<DefPopUpImagePar> Pars { get; private set; }
        public List<DefPopUpImageAnimatie> OpenAnimaties { get; private set; }
        public List<DefPopUpImageAnimatie> SluitAnimaties { get; private set; }
        public List<DefPopUpImageKnop> Knoppen { get; private set; }
        public List<DefPopUpImageText> Texts { get; private set; }
        public List<DefPopUpImageVideo> Videos { get; private set; }
        public List<DefPopUpImageXaml> XamlControls { get; private set; }

        public const string DefaultPopUpImagesSubDir = "PopUpImages";
        public const double cDefaultTekenBreedte = 400;
        public const string cActionStringPopUpImagePlaatsTrigger = "PopUpImagePlaatsTrigger";

        public const string nkPopUpImage = "ndPopUpImage";

        [Nd("ndRoot", "Definitie van een popup-image.", enumKardinaliteit.Onbepaald)]
        [Nd("ndSectie", "Definitie van een popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImage = "PopUpImage";

        [AttStd("ndPopUpImage", "Identifier die gebruikt wordt voor toewijzen van popup aan item (= plaats) .", enumAttType.String, Verplicht = true, ControleFuncs = "CheckPopUpID")]
        public const string attPopUpImageID = "ID";     // = unieke naam

        [AttStd("ndPopUpImage", "Filter waarmee de trigger beperkt wordt tot een of een paar items.", enumAttType.ActionString, ActionStringNaam = DefPopUpImage.cTriggerFilterActionStringNaam)]
        public const string attTriggerFilter = "TriggerFilter";

        [AttStd("ndPopUpImage", "Definieert of de image in een bellaag of een voorwerplaag wordt geopend.", enumAttType.String, Opties = new string[] { "bellaag", "voorwerplaag" }, DefaultValue = enumPopUpImageLaagSoort.bellaag)]
        public const string attLaagSoort = "LaagSoort";

        [AttStd("ndPopUpImage", "Index van de laag waar de PopUpImage moet verschijnen.", enumAttType.LaagIndex, LaagKeysToegestaan = true, DefaultValue = -1)]
        public const string attLaagIndex = "LaagIndex";

        [AttStd("ndPopUpImage", "Als deze vlag true is, dan wordt de PopUpImage in Z-index termen: precies boven het SourceControl gecreeerd. Let op: alleen betekenis als PopUpImage en SourceControl in dezelfde laag zitten.", enumAttType.LaagIndex, LaagKeysToegestaan = true, DefaultValue = -1)]
        public const string attStartBovenSourceControl = "StartBovenSourceControl";

        [AttStd("ndPopUpImage", "Bestand of directory die gebruikt wordt voor het vullen van de popup.", enumAttType.BestandOfDir, Verplicht = true, RootDefinedDirAttributeName = attPopUpImagesDir)]
        public const string attPlaatje = "Plaatje"; // filenaam of directory

        [AttStd("ndPopUpImage", "Vlag die aangeeft of plaatjes in een directory random geselecteerd moeten worden.", enumAttType.Bool, DefaultValue = true)]
        public const string attPlaatjesRandomVolgorde = "PlaatjesRandomVolgorde";

        [AttStd("ndPopUpImage", "Optioneel: ID van de default teller (o.a. voor knopActies en SCORE-commando's in Xaml-bstanden).", enumAttType.String, DefaultValue = "")]
        public const string attTellerID = "TellerID";

        [AttStd("ndPopUpImage", "Referentiemaat voor afmetingen en coordinaten in de kinderen. (Denk aan positie en grootte van de sluitknop e.d.)", enumAttType.Double, DefaultValue = cDefaultTekenBreedte)]
        public const string attTekenBreedte = "TekenBreedte";

        [AttStd("ndPopUpImage", "Breedte van de popup-image. (Let op: absolute waarde)", enumAttType.Size, DefaultValue = 100, ControleFuncs = "CheckBreedte")]
        public const string attBreedte = "Breedte";

        [AttStd("ndPopUpImage", "Relatieve correctie op de x-coordinaat. Let op: geschaald met (breedte / tekenbreedte).", enumAttType.Double, DefaultValue = 0)]
        public const string attCenterX = "CenterX";

        [AttStd("ndPopUpImage", "Relatieve correctie op de y-coordinaat. Let op: geschaald met (breedte / tekenbreedte).", enumAttType.Double, DefaultValue = 0)]
        public const string attCenterY = "CenterY";

        [AttStd("ndPopUpImage", "Relatieve correctie op de orientatie.", enumAttType.Orientatie, DefaultValue = 0)]
        public const string attOrientatie = "Orientatie";

        [AttStd("ndPopUpImage", "Opacity bij verschijnen.", enumAttType.Opacity, DefaultValue = 1)]
        public const string attOpacity = "Opacity";

        [AttStd("ndPopUpImage", "Vlag die aangeeft of popup-image verplaatst kan worden. Let op: Heeft alleen effect als image in voorwerplaag geplaatst wordt.", enumAttType.Bool, DefaultValue = true, ControleFuncs = "CheckLaagManipuleerbaar")]
        public const string attCanMove = "CanMove";

        [AttStd("ndPopUpImage", "Vlag die aangeeft of popup-image geroteerd kan worden. Let op: Heeft alleen effect als image in voorwerplaag geplaatst wordt.", enumAttType.Bool, DefaultValue = true, ControleFuncs = "CheckLaagManipuleerbaar")]
        public const string attCanRotate = "CanRotate";

        [AttStd("ndPopUpImage", "Vlag die aangeeft of popup-image geschaald kan worden. Let op: Heeft alleen effect als image in voorwerplaag geplaatst wordt.", enumAttType.Bool, DefaultValue = true, ControleFuncs = "CheckLaagManipuleerbaar")]
        public const string attCanScale = "CanScale";

        [AttStd("ndPopUpImage", "Vlag die aangeeft of de popup-image aan de source gebonden moet worden. hierbij moet de source een ScatterViewItem zijn. Verder kan deze instelling niet gecombineerd worden met handmatige manipulaties (lees: verplaatsen, schalen, roteren door gebruiker).", enumAttType.Bool, DefaultValue = true, ControleFuncs = "CheckLaagManipuleerbaar")]
        public const string attBindToSource = "BindToSource";

        [AttStd("ndPopUpImage", "Als deze vlag op true wordt gezet dan wordt het item direct na het voltooien van de open-animatie gesloten. Let op: het afspelen van een video wordt hierbij ook opgevat als een animatie.", enumAttType.Bool, DefaultValue = false)]
        public const string attSluitNaOpenAnimatie = "SluitNaOpenAnimatie";

        [AttStd("ndPopUpImage", "Deze action string beschrijft welke knoppen automatisch ingedrukt worden na een HANDMATIGE verplaatsing.", enumAttType.ActionString, ActionStringNaam = DefPopUpImage.cActionStringPopUpImagePlaatsTrigger, DefaultValue = "")]
        public const string attPlaatsTrigger = "PlaatsTrigger";

        public const string cTriggerEvent = "Event";

        [AttStd("ndPopUpImage", "Gebeurtenis waarvoor de popup-image gegenereerd wordt.", enumAttType.String, DefaultValue="Match",
            Opties=new string[]{"Geen","Match","LevelVoltooid"}, 
            OptiesUitleg=new string[]
                {"Er is geen event dat deze animatie triggert.",
                 "Twee tegels worden aan elkaar geklikt.",
                 "Einde level bereikt. Voorwaarde: er is een volgendelevelknop aanwezig." })]
        public const string attEvent = "Event";

        public ActionString TriggerFilter { get; private set; }
        /// <summary>
        /// Raw TriggerFilter text; Fill sets it, and ReadSpelProperties later turns it into the
        /// TriggerFilter object.
        /// </summary>
        private string _triggerFilterString;
        /// <summary>
        /// Unsubstituted OuterXml of the constructor's element. ProcessParValues reparses from this
        /// text, so each call starts from the original par tokens rather than from text where the
        /// defaults are already filled in.
        /// </summary>
        private string _rawXml;
        #endregion

        public DefPopUpImage(XmlNode node) : base(node)
        {
            _rawXml = node.OuterXml;
            // Pars come from the raw node, because the par definitions are what tell the
            // substitution which tokens to replace.
            this.Pars = XmlHelper.CreateDefLijst<DefPopUpImagePar>(node, "Par");
            // Passes no values and no counters, so counter-based pars take their DefaultValue and
            // text pars are resolved with DefaultValue as the fallback.
            string xmlWithParValues = GetXmlWithDefaultParValues(_rawXml, this.Pars);

            // TekstToNode swallows parse errors; if the substituted XML is not well formed,
            // nodeWithParValues is null and Fill receives null.
            XmlElement nodeWithParValues = TekstToNode(xmlWithParValues);
            // Fill reads the substituted copy, so any par tokens in attributes or children are
            // already replaced when the values are parsed.
            Fill(nodeWithParValues);
        }
        public const string cTriggerFilterActionStringNaam = "PopUpImageTriggerFilter";

        /// <summary>
        /// Re-reads the definition with concrete values: parValues[i] belongs to the i-th Par
        /// definition in declaration order, and tellers resolves the counter-based pars. rawXml
        /// lets a caller substitute into other source text than the stored one. With no Par
        /// definitions nothing happens, and the result built in the constructor stays.
        /// </summary>
        public void ProcessParValues(string[] parValues, SpelTellerManager tellers,string rawXml)
        {
            if (this.Pars.Count() > 0)
            {
                // These four lists are emptied in place, so code still holding the previous list
                // objects sees them empty; Fill then assigns new lists to all six child
                // properties.
                this.Knoppen.Clear();
                this.OpenAnimaties.Clear();
                this.Videos.Clear();
                this.XamlControls.Clear();
                string xmlWithParValueSubstituted = DefPopUpImage.GetXmlWithParValues(rawXml, parValues, this.Pars, tellers);
                // If the substituted text is not well-formed, TekstToNode yields null and Fill
                // receives null.
                XmlElement node = TekstToNode(xmlWithParValueSubstituted);
                Fill(node);
            }
        }
        /// <summary>
        /// Substitutes into the XML captured by the constructor.
        /// </summary>
        public void ProcessParValues(string[] parValues, SpelTellerManager tellers)
        {
            ProcessParValues(parValues, tellers, _rawXml);
        }
        /// <summary>
        /// Reads all properties from an already substituted element; a missing attribute takes the
        /// default given in each call. The child lists are created anew on every call.
        /// </summary>
        private void Fill(XmlNode node)
        {
            this.PopUpImageID = XmlHelper.GetStringAttribute(node, attPopUpImageID, string.Empty);
            // Only stored as text here; ReadSpelProperties turns it into TriggerFilter, so this
            // assignment has to come before that call.
            _triggerFilterString = XmlHelper.GetStringAttribute(node, attTriggerFilter, string.Empty);

            this.TellerID = XmlHelper.GetStringAttribute(node, attTellerID, string.Empty);

            // Resolved against the shared PopUpImagesDir; the attribute may name a file or a
            // directory.
            this.Plaatje = XmlHelper.GetPadInDir(node, attPlaatje, DefPopUpImage.PopUpImagesDir);
            this.PlaatjesRandomVolgorde = XmlHelper.GetBoolAttributeValue(node, attPlaatjesRandomVolgorde, true);

            // Yields bellaag when the LaagSoort attribute is absent.
            this.LaagSoort = GetLaagSoort(node);
            this.LaagIndex = XmlHelper.GetStringAttribute(node, attLaagIndex, "-1");
            this.StartBovenSourceControl = XmlHelper.GetBoolAttributeValue(node, attStartBovenSourceControl, false);

            this.TekenBreedte = XmlHelper.GetDoubleAttributeValue(node, attTekenBreedte, DefPopUpImage.cDefaultTekenBreedte);
            // Read as a size attribute, unlike TekenBreedte, which is read as a plain double; 100
            // when absent.
            this.Breedte = XmlHelper.GetSizeAttribute(node, attBreedte, 100);
            this.CenterX = XmlHelper.GetDoubleAttributeValue(node, attCenterX, 0);
            this.CenterY = XmlHelper.GetDoubleAttributeValue(node, attCenterY, 0);
            this.Orientation = XmlHelper.GetOrientatieAttributeValue(node, attOrientatie, 0);
            this.Opacity = XmlHelper.GetOpaictyAttributeValue(node, attOpacity, 1);

            // When absent, BindToSource is false here and the three manipulation flags below are
            // true.
            this.BindToSource = XmlHelper.GetBoolAttributeValue(node, attBindToSource, false);
            this.CanMove = XmlHelper.GetBoolAttributeValue(node, attCanMove, true);
            this.CanScale = XmlHelper.GetBoolAttributeValue(node, attCanScale, true);
            this.CanRotate = XmlHelper.GetBoolAttributeValue(node, attCanRotate, true);
            this.SluitNaOpenAnimatie = XmlHelper.GetBoolAttributeValue(node, attSluitNaOpenAnimatie, false);

            this.PlaatsTrigger = XmlHelper.GetStringAttribute(node, attPlaatsTrigger, string.Empty);

            // Placed after _triggerFilterString is read, because this class's override builds
            // TriggerFilter from it.
            this.ReadSpelProperties(node);

            // Each call builds a new list with one entry per matching child element of the
            // substituted node, for example one DefPopUpImageAnimatie per OpenAnimatie element.
            this.OpenAnimaties = XmlHelper.CreateDefLijst<DefPopUpImageAnimatie>(node, DefPopUpImageAnimatie.ndPopUpImageAnimatie);
            this.SluitAnimaties = XmlHelper.CreateDefLijst<DefPopUpImageAnimatie>(node, DefPopUpImageAnimatie.ndPopUpImageSluitImageAnimatie);
            this.Knoppen = XmlHelper.CreateDefLijst<DefPopUpImageKnop>(node, "Knop");
            this.Texts = XmlHelper.CreateDefLijst<DefPopUpImageText>(node, "Tekst");
            this.Videos = XmlHelper.CreateDefLijst<DefPopUpImageVideo>(node, "Video");
            this.XamlControls = XmlHelper.CreateDefLijst<DefPopUpImageXaml>(node, "XamlControl");
        }
        /// <summary>
        /// A null target is ignored; otherwise the instance overload runs against the target's
        /// stored raw XML.
        /// </summary>
        public static void ProcessParValues(DefPopUpImage target, string[] parValues, SpelTellerManager tellers)
        {
            if (target != null)
            {
                target.ProcessParValues(parValues, tellers);
            }
        }
        /// <summary>
        /// Collects definitions from the given Sectie and from its parent: the section's own
        /// PopUpImages come first, then the parent's. An ID present in both places yields two
        /// entries, because the lists are only concatenated.
        /// </summary>
        public static List<DefPopUpImage> CreateList(XmlNode sectieNode)
        {
            XmlNode rootNode = XmlHelper.GetParentNode(sectieNode);
            List<DefPopUpImage> lijstUitSectieNode = XmlHelper.CreateDefLijst<DefPopUpImage>(sectieNode, ndPopUpImage);
            List<DefPopUpImage> lijstUitRootNode = XmlHelper.CreateDefLijst<DefPopUpImage>(rootNode, ndPopUpImage);
            List<DefPopUpImage> allesTesamen = new List<DefPopUpImage>();
            allesTesamen.AddRange(lijstUitSectieNode);
            allesTesamen.AddRange(lijstUitRootNode);
            return allesTesamen;
        }
        /// <summary>
        /// Finds the element for a pop-up ID. For a Sectie it searches the section's direct
        /// PopUpImage children first and falls back to its parent's, so a section-level definition
        /// wins over an outer one with the same ID. Any other node is searched only in its own
        /// children. Returns null for a null node or when nothing matches.
        /// </summary>
        public static XmlNode GetPopUpImageNode(XmlNode rootOfSectieNode, string popUpNodeID)
        {
            XmlNode node = null;
            if (rootOfSectieNode != null)
            {
                if (rootOfSectieNode.LocalName.IsGelijk("Sectie"))
                {
                    node = GetChildWithPopUpImageID(rootOfSectieNode, popUpNodeID);
                    if (node == null)
                    {
                        XmlNode parent = rootOfSectieNode.ParentNode;
                        if (parent != null)
                        {
                            node = GetChildWithPopUpImageID(parent, popUpNodeID);
                        }
                    }
                }
                else
                {
                    node = GetChildWithPopUpImageID(rootOfSectieNode, popUpNodeID);
                }
            }
            return node;
        }
        /// <summary>
        /// Returns the first direct PopUpImage child whose ID attribute matches; elements without
        /// an ID attribute are skipped. The relative XPath selects children only, not deeper
        /// descendants.
        /// </summary>
        private static XmlElement GetChildWithPopUpImageID(XmlNode parent, string popUpImageID)
        {
            XmlElement result = null;
            if (parent != null)
            {
                XmlNodeList nodeList = parent.SelectNodes(DefPopUpImage.ndPopUpImage);
                foreach (XmlElement element in nodeList)
                {
                    if (element.HasAttribute(DefPopUpImage.attPopUpImageID))
                    {
                        string elementID = element.GetAttribute(DefPopUpImage.attPopUpImageID);
                        if (elementID.IsGelijk(popUpImageID))
                        {
                            result = element;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        public static enumPopUpImageLaagSoort GetLaagSoort(XmlNode node)
        {
             return  XmlHelper.GetEnumValue<enumPopUpImageLaagSoort>(node, DefPopUpImage.attLaagSoort, enumPopUpImageLaagSoort.bellaag);
        }

        /// <summary>
        /// Meant for a child element: it reads TekenBreedte from child.ParentNode, not from child
        /// itself. For example, a Knop under a PopUpImage with TekenBreedte="800" gives 800;
        /// without that attribute, or for a null child, it gives 400.
        /// </summary>
        public static double GetTekenBreedte(XmlNode child)
        {
            double tekenBreedte = cDefaultTekenBreedte;
            if (child != null)
            {
                XmlNode node = child.ParentNode;
                tekenBreedte = XmlHelper.GetDoubleAttributeValue(node, attTekenBreedte, cDefaultTekenBreedte);
            }
            return tekenBreedte;
        }
        /// <summary>
        /// Checker callback named in the ID attribute's ControleFuncs. A duplicate is reported as
        /// an error through data; the returned string is always empty, so the outcome exists only
        /// in data. An empty or missing ID is not checked here.
        /// </summary>
        public static string CheckPopUpID(XmlElement popUpImageNode, MetaAtribNode attrib, CheckData data)
        {
            const string result = "";
            if (popUpImageNode != null)
            {
                string popUpID = XmlHelper.GetStringAttribute(popUpImageNode, attPopUpImageID, "");
                if (!string.IsNullOrEmpty(popUpID))
                {
                    // The count includes the node being checked, hence the threshold of more than
                    // one: an ID defined once in the root and once in a Sectie counts 2 and gives
                    // an error.
                    int count = CountPopUpImageNodes(popUpImageNode, popUpID);
                    if (count > 1)
                    {
                        data.CreateError(popUpImageNode, attrib, "NIET uniek: ID komt meer dan 1X voor.", popUpID, enumSeverity.Error);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Adds the matches among the direct PopUpImage children of the document root to those
        /// under each Sectie directly below the root; PopUpImages nested at other levels are not
        /// counted.
        /// </summary>
        public static int CountPopUpImageNodes(XmlNode configNode, string popUpImageID)
        {
            int aantal = 0;
            XmlElement root = XmlHelper.GetRootNode(configNode);
            aantal += CountChildsWithPopUpImageID(root, popUpImageID);
            XmlNodeList sectieNodes = root.SelectNodes("Sectie");
            foreach (XmlNode sectieNode in sectieNodes)
            {
                aantal += CountChildsWithPopUpImageID(sectieNode, popUpImageID);
            }
            return aantal;
        }
        private static int CountChildsWithPopUpImageID(XmlNode parent, string popUpImageID)
        {
            int aantal = 0;
            if (parent != null)
            {
                XmlNodeList nodeList = parent.SelectNodes(DefPopUpImage.ndPopUpImage);
                foreach (XmlElement element in nodeList)
                {
                    if (element.HasAttribute(DefPopUpImage.attPopUpImageID))
                    {
                        string elementID = element.GetAttribute(DefPopUpImage.attPopUpImageID);
                        if (elementID.IsGelijk(popUpImageID))
                        {
                            aantal++;
                        }
                    }
                }
            }
            return aantal;
        }
        /// <summary>
        /// Replaces every PopUpImage in the document with a copy that has the default par values
        /// filled in. The XPath starts with //, so the search covers the whole document whatever
        /// element configRoot is. Returns each inserted element paired with the original OuterXml.
        /// </summary>
        public static List<KeyValuePair<XmlNode, string>> SubstDefaultsInPopUpImageNodes(XmlElement configRoot)
        {
            List<KeyValuePair<XmlNode, string>> rawList = new List<KeyValuePair<XmlNode, string>>();
            XmlNodeList nodeList = configRoot.SelectNodes("//PopUpImage");
            foreach (XmlElement node in nodeList)
            {
                DefPopUpImage.SubstDefaultsInPopUpImageNode(node,rawList);
            }
            return rawList;
        }
        /// <summary>
        /// Swaps one element for its default-substituted copy at the same position: the copy is
        /// inserted before the original, which is then removed. An element without a parent is left
        /// as it is and is not recorded.
        /// </summary>
        private static void SubstDefaultsInPopUpImageNode(XmlElement node, List<KeyValuePair<XmlNode, string>> rawList)
        {
            if (node != null)
            {
                XmlNode parent = node.ParentNode;
                if (parent != null)
                {
                    // Vervang de parDefaultValues en maak een kopie van de XML met defaults ervoor
                    // dit is niet ideaal, want als er een onduidelijke fout in zit wordt er iets raars geevalueerd.
                    // Alternatief: doe hetzelfde voor alle TeltContainers (zoals bgi en Score). Maar daar is het veel mooier
                    // (want per definitie maar 1 per XML en op 1 plaats) maar hier zou het opmerkelijk inefficient worden. Maar
                    // dit wordt alleen gebruikt voor de CHECKER.
                    string rawXml = node.OuterXml;
                    List<DefPopUpImagePar> pars = XmlHelper.CreateDefLijst<DefPopUpImagePar>(node, "Par");
                    string newxml = DefPopUpImage.GetXmlWithDefaultParValues(rawXml, pars);

                    XmlDocument doc = node.OwnerDocument;
                    XmlDocumentFragment frag = doc.CreateDocumentFragment();
                    // Setting InnerXml parses the text, so malformed substituted XML throws here,
                    // whereas TekstToNode discards the error.
                    frag.InnerXml = newxml;
                    XmlElement elementWithDefaults = parent.InsertBefore(frag, node) as XmlElement;
                    rawList.Add(new KeyValuePair<XmlNode, string>(elementWithDefaults, rawXml));
                    parent.RemoveChild(node);
                }
            }
        }
        /// <summary>
        /// Fills in defaults only: neither values nor counters are passed.
        /// </summary>
        private static string GetXmlWithDefaultParValues( string rawXml, IEnumerable<DefPopUpImagePar> parDefs)
        {
            return GetXmlWithParValues(rawXml, null, parDefs, null);
        }
        /// <summary>
        /// Walks the Par definitions in order: each definition's position picks its entry in
        /// parValues, and the resolved text replaces that par's token in the running XML string.
        /// Each ReplaceParByValue call works on the output of the previous one. A tekst par uses
        /// the supplied value, a tellerID par uses the field text of the named counter, and a
        /// keuzeTeller par uses a field chosen by the counter's value. Any other kind always gets
        /// DefaultValue.
        /// </summary>
        private static string GetXmlWithParValues(string rawXml, string[] parValues ,IEnumerable<DefPopUpImagePar> parDefs, SpelTellerManager tellers)
        {
            string xmlWithParValueSubstituted = rawXml;
            int index = -1;
            foreach (DefPopUpImagePar parDef in parDefs)
            {
                // Incremented before use, so the first Par definition reads parValues[0].
                index++;
                string parValueToBeSubst;
                string defaultValue = parDef.DefaultValue;
                if (parDef.ParSoort == enumPopUpItemParSoort.tekst)
                {
                    parValueToBeSubst = Lib.GetItemFromIndex<string>(parValues, index, defaultValue);
                }
                else if (parDef.ParSoort == enumPopUpItemParSoort.tellerID)
                {
                    string tellerID = Lib.GetItemFromIndex<string>(parValues, index, string.Empty);
                    // An empty or missing value falls back to DefaultValue, and so does the case
                    // without a counter manager.
                    if (string.IsNullOrEmpty(tellerID))
                    {
                        // gebruik de default waarde 
                        parValueToBeSubst = defaultValue;
                    }
                    else
                    {
                        // gebruik de waarde van de teller
                        if (tellers == null)
                        {
                            parValueToBeSubst = defaultValue;
                        }
                        else
                        {
                            // For example, a supplied value "Score" substitutes the field text of
                            // counter "Score", with defaultValue passed as the fallback.
                            parValueToBeSubst = tellers.GetTellerVeldTekst(tellerID, defaultValue);
                        }
                    }
                }
                else if (parDef.ParSoort == enumPopUpItemParSoort.keuzeTeller)
                {
                    string tellerWaarde = Lib.GetItemFromIndex<string>(parValues, index, string.Empty);
                    // The supplied text passes through TellerManager.StripVeldIndex; the field
                    // index used below comes from the counter's own value.
                    tellerWaarde = TellerManager.StripVeldIndex(tellerWaarde);
                    if (string.IsNullOrEmpty(tellerWaarde))
                    {
                        // gebruik de default waarde 
                        parValueToBeSubst = defaultValue;
                    }
                    else
                    {
                        // gebruik de waarde van de teller
                        if (tellers == null)
                        {
                            parValueToBeSubst = defaultValue;
                        }
                        else
                        {
                            // For example, counter "Kleur" with value 2 looks up the text of
                            // "Kleur[2]"; a negative result, including the -1 fallback, keeps
                            // DefaultValue.
                            int veldIndex = tellers.GetTellerWaarde(tellerWaarde, -1);
                            if (veldIndex < 0)
                            {
                                parValueToBeSubst = defaultValue;
                            }
                            else
                            {
                                string veldTellerID = tellerWaarde + "[" + veldIndex.ToString() + "]";
                                parValueToBeSubst = tellers.GetTellerVeldTekst(veldTellerID, defaultValue);
                            }
                        }
                    }
                }
                else
                {
                    parValueToBeSubst = parDef.DefaultValue;
                }
                xmlWithParValueSubstituted = TokenHelper.ReplaceParByValue(xmlWithParValueSubstituted, parDef.ParName, parValueToBeSubst);
            }
            return xmlWithParValueSubstituted;
        }
        /// <summary>
        /// Parses the text into a new XmlDocument and returns its root element, which is not part
        /// of the configuration document. On any parse failure the exception is discarded and the
        /// result is null.
        /// </summary>
        private static  XmlElement TekstToNode(string xml)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch
            {
            }
            XmlElement node = doc.DocumentElement;
            return node;
        }
        /// <summary>
        /// Decides whether a trigger applies to an item. From the second name of the filter's enum
        /// type onward, each name the filter contains compares the two index arrays at that name's
        /// position minus one. Returns false when the filter has no enum type. Example: names {X,
        /// A, B}, filter contains A only, itemIndices {"3","7"}, required {"3",""}: A compares "3"
        /// with "3" and the result stays true, and B is skipped.
        /// </summary>
        public bool EvalProcessFilter(string[] itemIndices, string[] vereisteItemIndices)
        {
            bool shouldProcess = false;
            ActionString filter = this.TriggerFilter;
            Type type = filter.EnumType;
            if ((type != null) && type.IsEnum)
            {
                string[] names = Enum.GetNames(type);
                shouldProcess = true;
                // count - 1 want we gaan alleen naar de EERSTE N-1 items. Deze bevinden zich op zelfde niveau
                // als de NlID's van de itemstring (waar je naar kijkt). Alleen indien nodig willen we naar items
                // lager in de hierarchie kijken.
                int count = 0;
                int itemIndex = 0;
                int nrItems = names.Count() - 1;
                while (count < nrItems)
                {
                    count++;
                    itemIndex = count - 1;
                    // count starts at 1 here, so names[0] is never checked and names[k] maps to
                    // position k-1 in both index arrays.
                    string itemName = names[count];
                    if (filter.ItemBestaat(itemName))
                    {
                        string itemIndexString = Lib.GetItemFromIndex<string>(itemIndices, itemIndex, string.Empty);
                        string itemIndexThatIsRequired = Lib.GetItemFromIndex<string>(vereisteItemIndices, itemIndex, string.Empty);
                        // An empty or missing required index puts no constraint on that position.
                        if (!string.IsNullOrEmpty(itemIndexThatIsRequired))
                        {
                            shouldProcess = shouldProcess && (itemIndexString == itemIndexThatIsRequired);
                        }
                    }
                }
            }
            else
            {
                shouldProcess = false;
            }
            return shouldProcess;
        }
        /// <summary>
        /// Checker callback: reads the attribute as a double (100 when absent) and reports an error
        /// below 1, for example 0.5; the returned string is always empty.
        /// </summary>
        public static string CheckBreedte(XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            const string result = "";
            if (configNode != null)
            {
                double breedte = XmlHelper.GetDoubleAttributeValue(configNode, attrib.AttribuutName, 100);
                if (breedte < 1)
                {
                    string message = "De minimum waarde voor de breedte is 1.0";
                    data.CreateError(configNode, attrib, message, breedte.ToString(), enumSeverity.Error);
                }
            }
            return result;
        }
        /// <summary>
        /// Checker callback for CanMove, CanRotate, CanScale and BindToSource. It warns only when
        /// the flag is written explicitly as true and the layer kind is bellaag, which is also the
        /// kind assumed when LaagSoort is absent. An omitted flag is not reported, although Fill
        /// treats the omitted manipulation flags as true.
        /// </summary>
        public static string CheckLaagManipuleerbaar(XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            const string result = "";
            if (configNode != null)
            {
                if (XmlHelper.HasAttribute(configNode, attrib.AttribuutName))
                {
                    bool value = XmlHelper.GetBoolAttributeValue(configNode, attrib.AttribuutName, false);
                    if (value)
                    {
                        enumPopUpImageLaagSoort laagSoort = XmlHelper.GetEnumValue<enumPopUpImageLaagSoort>(configNode, DefPopUpImage.attLaagSoort, enumPopUpImageLaagSoort.bellaag);
                        if (laagSoort == enumPopUpImageLaagSoort.bellaag)
                        {
                            string message = "De instelling: " + (attrib.AttribuutName + " = true".Kootjes()) + " is betekenisloos voor PopUpImages in een bellaag.";
                            data.CreateError(configNode, attrib, message, value.ToString(), enumSeverity.Warning);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Has the same name as the base class's integer TriggerEvent, so code typed as
        /// DefPopUpImagesBase sees the base value, which stays 0 for this class.
        /// </summary>
        public enumPopUpImageEvent TriggerEvent { get; private set; }
        /// <summary>
        /// Called from Fill after _triggerFilterString is set; a missing Event attribute gives
        /// Match.
        /// </summary>
        protected override void ReadSpelProperties(XmlNode node)
        {
            this.TriggerEvent = XmlHelper.GetEnumValue<enumPopUpImageEvent>(node, cTriggerEvent, enumPopUpImageEvent.Match);
            this.TriggerFilter = ActionString.Create<enumPopUpImageTriggerFilter>(_triggerFilterString); // wellicht null
        }
        /// <summary>
        /// Wraps a pair ID as a one-element key array, with a negative ID becoming an empty string:
        /// -1 gives {""} and 12 gives {"12"}.
        /// </summary>
        public static string[] ItemKeys(int paarID)
        {
            string[] result;
            string strPaarID =paarID < 0 ? string.Empty : paarID.ToString() ;
            result = new string[1] { strPaarID };
            return result; 
        }
    }
}
