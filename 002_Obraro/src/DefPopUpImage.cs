/*
 * Parses a PopUpImage XML definition into typed settings and lists of child definitions, and
 * declares the attribute schema and check functions that describe that element. The constructor
 * keeps the raw XML, reads the Par and Subst children, substitutes their default values into the
 * raw text, reparses it and fills every property. ProcessParValues repeats that pass with values
 * supplied by the caller and values looked up in counters. Static helpers find PopUpImage elements
 * by ID in a section or its parent, count duplicate IDs, and rewrite each PopUpImage in a document
 * with its defaults substituted. Fill must read the trigger filter text before ReadSpelProperties
 * turns it into an ActionString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
  /// <summary>
  /// Derives from DefPopUpImagesBase and hides the base's integer TriggerEvent with an enum-typed
  /// one, so the base property keeps the 0 set by the base constructor.
  /// </summary>
  public class DefPopUpImage : DefPopUpImagesBase
  {
    #region [Constanten]
    /// <summary>
    /// Reference width of 400, used by both Fill and GetTekenBreedte when no TekenBreedte attribute
    /// is present.
    /// </summary>
    public const double cDefaultTekenBreedte = 400.0;
    //
    public const string cActionStringPopUpImagePlaatsTrigger = "PopUpImagePlaatsTrigger";
    /// <summary>
    /// Action-string name for attTriggerFilter; ReadSpelProperties parses the filter text with
    /// enumPopUpImageTriggerFilter.
    /// </summary>
    public const string cTriggerFilterActionStringNaam = "PopUpImageTriggerFilter";
    #endregion //[Constanten]

    #region [Attribute literals]
    [AttStd("",
      "Directory met o.a. achtergrondplaatjes.",
      enumAttType.Dir,
      DefaultValue = DefaultPopUpImagesSubDir,
      DirIsResources = true)]
    public const string attPopUpImagesDir = "PopUpImagesDir";

    /// <summary>
    /// Subdirectory that PopUpImagesDir falls back to when the root does not set attPopUpImagesDir.
    /// </summary>
    public const string DefaultPopUpImagesSubDir = "PopUpImages";

    /// <summary>
    /// Node-kind key that the AttStd attributes below use to bind to PopUpImage elements;
    /// ndPopUpImage holds the actual element name.
    /// </summary>
    public const string nkPopUpImage = "ndPopUpImage";
    [Nd("ndRoot",
        "Definitie van een popup-image.",
        enumKardinaliteit.Onbepaald)]
    [Nd("ndSectie",
        "Definitie van een popup-image.",
        enumKardinaliteit.Onbepaald)]
    public const string ndPopUpImage = "PopUpImage";

    /// <summary>
    /// CheckPopUpID reports an ID that occurs more than once across the root and its Sectie
    /// children; GetPopUpImageNode finds an element by this value.
    /// </summary>
    [AttStd(
      nkPopUpImage,
      "Identifier die gebruikt wordt voor toewijzen van popup aan item (= plaats) .",
      enumAttType.String,
      Verplicht = true,
      ControleFuncs = "CheckPopUpID")]
    public const string attPopUpImageID = "ID";

    [AttStd(
      nkPopUpImage,
      "Filter waarmee de trigger beperkt wordt tot een of een paar items.",
      enumAttType.ActionString,
      ActionStringNaam = cTriggerFilterActionStringNaam)]
    public const string attTriggerFilter = "TriggerFilter";

    /// <summary>
    /// GetLaagSoort reads this attribute; CheckLaagManipuleerbaar also reads it to decide whether a
    /// manipulation flag is meaningless.
    /// </summary>
    [AttStd(
      nkPopUpImage,
      "Definieert of de image in een bellaag of een voorwerplaag wordt geopend.",
      enumAttType.String,
      Opties = new[] {
        nameof(enumPopUpImageLaagSoort.bellaag),
        nameof(enumPopUpImageLaagSoort.voorwerplaag),
      },
      DefaultValue = enumPopUpImageLaagSoort.bellaag)]
    public const string attLaagSoort = "LaagSoort";
    
    /// <summary>
    /// Fill keeps the value as a string in LaagIndex, with "-1" when it is absent, so layer keys
    /// are not converted to numbers.
    /// </summary>
    [AttStd(
      nkPopUpImage,
      "Index van de laag waar de PopUpImage moet verschijnen.",
      enumAttType.LaagIndex,
      LaagKeysToegestaan = true,
      DefaultValue = -1)]
    public const string attLaagIndex = "LaagIndex";

    [AttStd(
      nkPopUpImage,
      "Als deze vlag true is, dan wordt de PopUpImage in Z-index termen: precies boven het SourceControl gecreeerd. Let op: alleen betekenis als PopUpImage en SourceControl in dezelfde laag zitten.",
      enumAttType.Bool,
      DefaultValue = -1)]
    public const string attStartBovenSourceControl = "StartBovenSourceControl";

    /// <summary>
    /// Fill resolves this value through GetPadInDir, relative to PopUpImagesDir, which is the
    /// directory named by attPopUpImagesDir.
    /// </summary>
    [AttStd(
      nkPopUpImage,
      "Bestand of directory die gebruikt wordt voor het vullen van de popup.",
      enumAttType.BestandOfDir,
      Verplicht = true,
      RootDefinedDirAttributeName = attPopUpImagesDir)]
    public const string attPlaatje = "Plaatje";

    [AttStd(
      nkPopUpImage,
      "Vlag die aangeeft of plaatjes in een directory random geselecteerd moeten worden.",
      enumAttType.Bool,
      DefaultValue = true)]
    public const string attPlaatjesRandomVolgorde = "PlaatjesRandomVolgorde";

    [AttStd(
      nkPopUpImage,
      "Optioneel: ID van de default teller (o.a. voor knopActies en SCORE-commando's in Xaml-bstanden).",
      enumAttType.String,
      DefaultValue = "")]
    public const string attTellerID = "TellerID";

    [AttStd(
      nkPopUpImage,
      "Referentiemaat voor afmetingen en coordinaten in de kinderen. (Denk aan positie en grootte van de sluitknop e.d.)",
      enumAttType.Double,
      DefaultValue = cDefaultTekenBreedte)]
    public const string attTekenBreedte = "TekenBreedte";

    /// <summary>
    /// CheckBreedte rejects values below 1.0.
    /// </summary>
    [AttStd(
      nkPopUpImage,
      "Breedte van de popup-image. (Let op: absolute waarde)",
      enumAttType.Size,
      DefaultValue = 100,
      ControleFuncs = "CheckBreedte")]
    public const string attBreedte = "Breedte";

    [AttStd(
      nkPopUpImage,
      "Relatieve correctie op de x-coordinaat. Let op: geschaald met (breedte / tekenbreedte).",
      enumAttType.Double,
      DefaultValue = 0)]
    public const string attCenterX = "CenterX";

    [AttStd(
      nkPopUpImage,
      "Relatieve correctie op de y-coordinaat. Let op: geschaald met (breedte / tekenbreedte).",
      enumAttType.Double,
      DefaultValue = 0)]
    public const string attCenterY = "CenterY";

    [AttStd(
      nkPopUpImage,
      "Relatieve correctie op de orientatie.",
      enumAttType.Orientatie,
      DefaultValue = 0)]
    public const string attOrientatie = "Orientatie";

    [AttStd(
      nkPopUpImage,
      "Opacity bij verschijnen.",
      enumAttType.Opacity,
      DefaultValue = 1)]
    public const string attOpacity = "Opacity";

    /// <summary>
    /// CanMove, CanRotate, CanScale and BindToSource share CheckLaagManipuleerbaar, which warns
    /// when the flag is true in a bellaag.
    /// </summary>
    [AttStd(
      nkPopUpImage,
      "Vlag die aangeeft of popup-image verplaatst kan worden. Let op: Heeft alleen effect als image in voorwerplaag geplaatst wordt.",
      enumAttType.Bool,
      DefaultValue = true,
      ControleFuncs = "CheckLaagManipuleerbaar")]
    public const string attCanMove = "CanMove";

    [AttStd(
      nkPopUpImage,
      "Vlag die aangeeft of popup-image geroteerd kan worden. Let op: Heeft alleen effect als image in voorwerplaag geplaatst wordt.",
      enumAttType.Bool,
      DefaultValue = true,
      ControleFuncs = "CheckLaagManipuleerbaar")]
    public const string attCanRotate = "CanRotate";

    [AttStd(
      nkPopUpImage,
      "Vlag die aangeeft of popup-image geschaald kan worden. Let op: Heeft alleen effect als image in voorwerplaag geplaatst wordt.",
      enumAttType.Bool,
      DefaultValue = true,
      ControleFuncs = "CheckLaagManipuleerbaar")]
    public const string attCanScale = "CanScale";

    [AttStd(
      nkPopUpImage,
      "Vlag die aangeeft of de popup-image aan de source gebonden moet worden. hierbij moet de source een ScatterViewItem zijn. Verder kan deze instelling niet gecombineerd worden met handmatige manipulaties (lees: verplaatsen, schalen, roteren door gebruiker).",
      enumAttType.Bool,
      DefaultValue = true,
      ControleFuncs = "CheckLaagManipuleerbaar")]
    public const string attBindToSource = "BindToSource";

    [AttStd(
      nkPopUpImage,
      "Als deze vlag op true wordt gezet dan wordt het item direct na het voltooien van de open-animatie gesloten. Let op: het afspelen van een video wordt hierbij ook opgevat als een animatie.",
      enumAttType.Bool,
      DefaultValue = false)]
    public const string attSluitNaOpenAnimatie = "SluitNaOpenAnimatie";

    [AttStd(
      nkPopUpImage,
      "Deze action string beschrijft welke knoppen automatisch ingedrukt worden na een HANDMATIGE verplaatsing.",
      enumAttType.ActionString,
      ActionStringNaam = "PopUpImagePlaatsTrigger",
      DefaultValue = "")]
    public const string attPlaatsTrigger = "PlaatsTrigger";

    #region [Rauwe actionstring properties (gelezen bij selectie)]
    /// <summary>
    /// Raw TriggerFilter text set in Fill and parsed by ReadSpelProperties, so Fill has to assign
    /// it before that call.
    /// </summary>
    private string _triggerFilterString;
    #endregion //[Rauwe actionstring properties (gelezen bij selectie)]
    #endregion //[Attribute literals]

    #region [xml text]
    // voor momenten dat parameters opnieuw ingevuld moeten worden
    private string _rawXml;
    #endregion //[xml text]

    #region [Spel properties]
    /// <summary>
    /// Attribute name behind attEvent; ReadSpelProperties reads it into TriggerEvent.
    /// </summary>
    public const string cTriggerEvent = "Event";
    [AttStd(nkPopUpImage,
      "Gebeurtenis waarvoor de popup-image gegenereerd wordt.",
      enumAttType.String,
      Opties = new []{
        nameof(enumPopUpImageEvent.Geen),
        nameof(enumPopUpImageEvent.BesteAntwoord),
        nameof(enumPopUpImageEvent.LevelVoltooid),
      },
      OptiesUitleg = new []{
        "Er is geen event dat deze animatie triggert.",
        "De speler heeft vraag beantwoord met de optie met hoogste score/waarde.",
        "Einde level bereikt. Voorwaarde: er is een volgendelevelknop aanwezig."
      })]
    public const string attEvent = cTriggerEvent;
    #endregion //[Spel properties]

    #region [properties]
    [RootDefinedDir(attPopUpImagesDir, Verplicht = false)]
    public static string PopUpImagesDir
    {
      // Passes the static _popUpImageDir by reference, so XmlHelper can store the resolved
      // directory there; every instance shares that one value.
      get { return XmlHelper.GetRootDefinedDir(ref _popUpImageDir, attPopUpImagesDir, DefaultPopUpImagesSubDir); }
    }

    /// <summary>
    /// These properties are set only by Fill, so after ProcessParValues they reflect the latest
    /// substituted XML.
    /// </summary>
    public string PopUpImageID { get; private set; }
    public string TellerID { get; private set; }
    public string Plaatje { get; private set; }
    public bool PlaatjesRandomVolgorde { get; private set; }
    public enumPopUpImageLaagSoort LaagSoort { get; private set; }
    public string LaagIndex { get; private set; }
    public bool StartBovenSourceControl { get; private set; }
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
    public string PlaatsTrigger { get; private set; }

    /// <summary>
    /// Par definitions in document order; GetXmlWithParValues matches entries of parValues to them
    /// by position.
    /// </summary>
    public List<DefPopUpImagePar> Pars { get; private set; }
    /// <summary>
    /// These definitions are never changed by substitution, because each run works on clones made
    /// by CloneSubstituties.
    /// </summary>
    public List<DefPopUpImageSubst> Substs { get; private set; }

    public List<DefPopUpImageAnimatie> OpenAnimaties { get; private set; }
    public List<DefPopUpImageAnimatie> SluitAnimaties { get; private set; }

    public List<DefPopUpImageKnop> Knoppen { get; private set; }
    public List<DefPopUpImageText> Texts { get; private set; }
    public List<DefPopUpImageVideo> Videos { get; private set; }
    public List<DefPopUpImageXaml> XamlControls { get; private set; }
    #endregion //[properties]

    #region [constructor parsing]
    /// <summary>
    /// Fill runs on a reparsed copy in which the defaults are already substituted, so the
    /// properties hold default-based values until ProcessParValues supplies real ones.
    /// </summary>
    public DefPopUpImage(XmlNode node)
      :base(node)
    {
      // Kept without any substitution, so each later ProcessParValues call starts again from the
      // original tokens.
      _rawXml = node.OuterXml;
      // Pars and Substs are read from the raw node rather than from the substituted one, so their
      // token text stays intact for later runs.
      Pars = XmlHelper.CreateDefLijst<DefPopUpImagePar>(node, "Par");
      Substs = XmlHelper.CreateDefLijst<DefPopUpImageSubst>(node, "Subst");
      
      // Subst de defaults van alle gedefinieerde pars
      string xml = GetXmlWithDefaultParValues(_rawXml, Pars, Substs);

      // XmlNode samenbouwen
      var popUpImageNode = TekstToNode(xml);

      Fill(popUpImageNode);
    }

    /// <summary>
    /// Does nothing when no Par is defined, and then the constructor's values stay. Otherwise it
    /// substitutes parValues and counter values into rawXml, reparses the result and refills every
    /// property and list.
    /// </summary>
    public void ProcessParValues(string[] parValues, SpelTellerManager tellers, string rawXml)
    {
      // Als pars zijn gedefinieerd, dan moet de waarden-verwerking worden uitgevoerd
      if (Pars.Count() > 0)
      {
        // Lijsten legen. Let op: deze worden eerst in constructor gevuld, zodat properties vast staan
        Knoppen.Clear();
        OpenAnimaties.Clear();
        Videos.Clear();
        XamlControls.Clear();

        // Subst de waardes in. Let op: ook van huidige actievewaarden
        string xml = GetXmlWithParValues(rawXml, parValues, Pars, Substs, tellers);

        // XmlNode samenbouwen
        var popUpImageNode = TekstToNode(xml);

        // Fill reads every attribute again, so an attribute whose token resolves differently this
        // time also changes.
        Fill(popUpImageNode);
      }
    }
    public void ProcessParValues(string[] parValues, SpelTellerManager tellers)
    {
      // Uses the raw XML that the constructor saved.
      ProcessParValues(parValues, tellers, _rawXml);
    }

    /// <summary>
    /// Reads each attribute with its own default; for example, a missing Breedte gives 100.0 and a
    /// missing LaagIndex gives the string "-1". Each call builds the child lists afresh.
    /// </summary>
    private void Fill(XmlNode node)
    {
      PopUpImageID = XmlHelper.GetStringAttribute(node, attPopUpImageID, string.Empty);
      _triggerFilterString = XmlHelper.GetStringAttribute(node, attTriggerFilter, string.Empty);
      TellerID = XmlHelper.GetStringAttribute(node, attTellerID, string.Empty);
      Plaatje = XmlHelper.GetPadInDir(node, attPlaatje, PopUpImagesDir);
      PlaatjesRandomVolgorde = XmlHelper.GetBoolAttributeValue(node, attPlaatjesRandomVolgorde, true);
      LaagSoort = GetLaagSoort(node);
      LaagIndex = XmlHelper.GetStringAttribute(node, attLaagIndex, "-1");
      StartBovenSourceControl = XmlHelper.GetBoolAttributeValue(node, attStartBovenSourceControl, false);
      TekenBreedte = XmlHelper.GetDoubleAttributeValue(node, attTekenBreedte, cDefaultTekenBreedte);
      Breedte = XmlHelper.GetSizeAttribute(node, attBreedte, 100.0);
      CenterX = XmlHelper.GetDoubleAttributeValue(node, attCenterX, 0.0);
      CenterY = XmlHelper.GetDoubleAttributeValue(node, attCenterY, 0.0);
      Orientation = XmlHelper.GetOrientatieAttributeValue(node, attOrientatie, 0.0);
      Opacity = XmlHelper.GetOpaictyAttributeValue(node, attOpacity, 1.0);
      BindToSource = XmlHelper.GetBoolAttributeValue(node, attBindToSource, false);
      CanMove = XmlHelper.GetBoolAttributeValue(node, attCanMove, true);
      CanScale = XmlHelper.GetBoolAttributeValue(node, attCanScale, true);
      CanRotate = XmlHelper.GetBoolAttributeValue(node, attCanRotate, true);
      SluitNaOpenAnimatie = XmlHelper.GetBoolAttributeValue(node, attSluitNaOpenAnimatie, false);
      PlaatsTrigger = XmlHelper.GetStringAttribute(node, attPlaatsTrigger, string.Empty);

      // Must follow the read of _triggerFilterString, because the override parses that field.
      ReadSpelProperties(node);

      // Open and close animations use the same DefPopUpImageAnimatie type and differ only in the
      // element name that is selected.
      OpenAnimaties = XmlHelper.CreateDefLijst<DefPopUpImageAnimatie>(node, DefPopUpImageAnimatie.ndPopUpImageAnimatie);
      SluitAnimaties = XmlHelper.CreateDefLijst<DefPopUpImageAnimatie>(node, DefPopUpImageAnimatie.ndPopUpImageSluitImageAnimatie);

      Knoppen = XmlHelper.CreateDefLijst<DefPopUpImageKnop>(node, "Knop");
      Texts = XmlHelper.CreateDefLijst<DefPopUpImageText>(node, "Tekst");
      Videos = XmlHelper.CreateDefLijst<DefPopUpImageVideo>(node, "Video");
      XamlControls = XmlHelper.CreateDefLijst<DefPopUpImageXaml>(node, "XamlControl");
    }

    // Let op: target MOET class DefPopUpImage 'erven'
    public static void ProcessParValues(DefPopUpImage target, string[] parValues, SpelTellerManager tellers)
    {
      // A null target is ignored.
      if (target != null)
      {
        target.ProcessParValues(parValues, tellers);  
      }
    }

    /// <summary>
    /// Collects the definitions under the section and under its parent node, with the section's
    /// entries first; two entries with the same ID are both kept.
    /// </summary>
    public static List<DefPopUpImage> CreateList(XmlNode sectieNode)
    {
      XmlNode rootNode = XmlHelper.GetParentNode(sectieNode);
      List<DefPopUpImage> popsInSectie = XmlHelper.CreateDefLijst<DefPopUpImage>(sectieNode, ndPopUpImage);
      List<DefPopUpImage> popsInRoot = XmlHelper.CreateDefLijst<DefPopUpImage>(rootNode, ndPopUpImage);

      List<DefPopUpImage> empty = new List<DefPopUpImage>();
      empty.AddRange(popsInSectie);
      empty.AddRange(popsInRoot);

      return empty;
    }

    /// <summary>
    /// Returns the first PopUpImage whose ID matches, or null when nothing matches or the input
    /// node is null. A Sectie node is searched first and then its parent; any other node is
    /// searched directly.
    /// </summary>
    public static XmlNode GetPopUpImageNode(XmlNode rootOfSectieNode, string popUpNodeID)
    {
      XmlNode foundNode = null;
      if (rootOfSectieNode != null)
      {
        if (Lib.IsGelijk(rootOfSectieNode.LocalName, "Sectie"))
        {
          // eerst in sectie zoeken
          foundNode = GetChildWithPopUpImageID(rootOfSectieNode, popUpNodeID);

          // Als niet gevonden, dan in items zoeken
          if (foundNode == null)
          {
            // The fallback is the parent of the Sectie, so definitions shared by all sections are
            // found there.
            var items = rootOfSectieNode.ParentNode;
            if (items != null)
            {
              foundNode = GetChildWithPopUpImageID(items, popUpNodeID);
            }
          }
        }
        else
        {
          // parent is al items, dus niet eerst in sectie zoeken
          foundNode = GetChildWithPopUpImageID(rootOfSectieNode, popUpNodeID);
        }
      }
      return foundNode;
    }

    /// <summary>
    /// The relative XPath selects only direct children named PopUpImage. Elements without an ID
    /// attribute are skipped, and the first match ends the search.
    /// </summary>
    private static XmlElement GetChildWithPopUpImageID(XmlNode parent, string popUpImageID)
    {
      XmlElement found = null;
      if (parent != null)
      {
        // Zoek in alle child nodes naar de juiste id
        var bros = parent.SelectNodes(ndPopUpImage);
        foreach (var bro in bros)
        {
          if (bro is XmlElement popUpNode)
          {
            if (popUpNode.HasAttribute(attPopUpImageID))
            {
              string popUpID = popUpNode.GetAttribute(attPopUpImageID);
              // Compares through Lib.IsGelijk, the same comparison that
              // CountChildsWithPopUpImageID uses, so lookup and duplicate counting agree on what a
              // match is.
              if (Lib.IsGelijk(popUpID, popUpImageID))
              {
                found = popUpNode;
                break;
              }
            }
          }
        }
      }
      return found;
    }

    /// <summary>
    /// A missing LaagSoort gives bellaag.
    /// </summary>
    public static enumPopUpImageLaagSoort GetLaagSoort(XmlNode node)
    {
      return XmlHelper.GetEnumValue<enumPopUpImageLaagSoort>(node, attLaagSoort, enumPopUpImageLaagSoort.bellaag);
    }

    /// <summary>
    /// Reads TekenBreedte from the child's parent, so a Knop inside a PopUpImage with
    /// TekenBreedte="800" gets 800. A null child gives 400.
    /// </summary>
    public static double GetTekenBreedte(XmlNode child)
    {
      double tekenBreedte = cDefaultTekenBreedte;
      if (child != null)
      {
        XmlNode parent = child.ParentNode;
        tekenBreedte = XmlHelper.GetDoubleAttributeValue(parent, attTekenBreedte, cDefaultTekenBreedte);
      }
      return tekenBreedte;
    }
    #endregion //[constructor parsing]

    #region [CheckFuncs]
    /// <summary>
    /// Always returns an empty string; a duplicate is reported through data.CreateError instead. An
    /// empty ID is not counted. For example, the same ID on one PopUpImage in the root and one in a
    /// Sectie gives a count of 2 and an error.
    /// </summary>
    public static string CheckPopUpID(XmlElement popUpImageNode, MetaAtribNode attrib, CheckData data)
    {
      string errorMessage = string.Empty;
      if (popUpImageNode != null)
      {
        string popUpID = XmlHelper.GetStringAttribute(popUpImageNode, attPopUpImageID, "");
        if (!string.IsNullOrEmpty(popUpID))
        {
          int count = CountPopUpImageNodes(popUpImageNode, popUpID);
          if (count > 1)
          {
            // Fout: niet uniek
            data.CreateError(popUpImageNode, attrib, "NIET uniek: ID komt meer dan 1X voor.", popUpID, enumSeverity.Error);
          }
        }
      }
      return errorMessage;
    }

    /// <summary>
    /// Counts matches among the direct PopUpImage children of the root element and of each direct
    /// Sectie child of the root; PopUpImage elements nested deeper are not counted.
    /// </summary>
    public static int CountPopUpImageNodes(XmlNode configNode, string popUpImageID)
    {
      int count = 0;

      // Zoek in volledige rootelement of er popup-images met popUpImageID bestaan
      XmlElement root = XmlHelper.GetRootNode(configNode);

      count += CountChildsWithPopUpImageID(root, popUpImageID);

      // Zoek in alle secties naar popup-images met popUpImageID
      var secties = root.SelectNodes("Sectie");
      // Only direct Sectie children of the root are visited.
      foreach (XmlNode sub in secties)
      {
        count += CountChildsWithPopUpImageID(sub, popUpImageID);
      }

      return count;
    }

    private static int CountChildsWithPopUpImageID(XmlNode parent, string popUpImageID)
    {
      int count = 0;
      if (parent != null)
      {
        XmlNodeList popups = parent.SelectNodes(ndPopUpImage);
        foreach (XmlNode bro in popups)
        {
          if (bro is XmlElement popUpNode)
          {
            if (popUpNode.HasAttribute(attPopUpImageID))
            {
              string popUpID = popUpNode.GetAttribute(attPopUpImageID);
              if (Lib.IsGelijk(popUpID, popUpImageID))
              {
                count++;
              }
            }
          }
        }
      }
      return count;
    }
    #endregion //[CheckFuncs]

    #region [Private code]
    private static string _popUpImageDir = string.Empty;

    /// <summary>
    /// The descendant XPath finds PopUpImage elements at any depth. Each one is replaced in the
    /// document by its defaults-substituted version, and the returned list gets one entry per
    /// replaced element that keeps its original raw XML.
    /// </summary>
    public static List<KeyValuePair<XmlNode, string>> SubstDefaultsInPopUpImageNodes(XmlElement configRoot)
    {
      List<KeyValuePair<XmlNode, string>> rawList = new List<KeyValuePair<XmlNode, string>>();

      XmlNodeList popUpImageNodes = configRoot.SelectNodes("//" + ndPopUpImage);
      foreach (var node in popUpImageNodes)
      {
        SubstDefaultsInPopUpImageNode(node as XmlElement, rawList);
      }
      return rawList;
    }

    private static void SubstDefaultsInPopUpImageNode(XmlElement node, List<KeyValuePair<XmlNode, string>> rawList)
    {
      if (node != null)
      {
        var parent = node.ParentNode;
        if (parent != null)
        {
          // Captured before substitution, so the list keeps the original tokens.
          string raw = node.OuterXml;


          // Each element's own Par and Subst children drive its substitution, so different
          // PopUpImages can define the same par names independently.
          List<DefPopUpImagePar> pars = XmlHelper.CreateDefLijst<DefPopUpImagePar>(node, "Par");
          List<DefPopUpImageSubst> substs = XmlHelper.CreateDefLijst<DefPopUpImageSubst>(node, "Subst");

          // Subst de defaults van alle gedefinieerde pars
          string xml = GetXmlWithDefaultParValues(raw, pars, substs);

          XmlDocument doc = node.OwnerDocument;
          XmlDocumentFragment frag = doc.CreateDocumentFragment();
          frag.InnerXml = xml;
          // Inserting the fragment before the old element and then removing the old one keeps the
          // replacement in the same position among its siblings.
          var inserted = parent.InsertBefore(frag, node) as XmlElement;
          rawList.Add(new KeyValuePair<XmlNode, string>(inserted, raw));
          parent.RemoveChild(node);
        }
      }
    }

    private static string GetXmlWithDefaultParValues(string rawXml, List<DefPopUpImagePar> parDefs, List<DefPopUpImageSubst> substDefs)
    {
      // Null parValues makes every Par take its DefaultValue, and null tellers makes counter-based
      // pars fall back to their defaults.
      return GetXmlWithParValues(rawXml, null, parDefs, substDefs, null);
    }

    /// <summary>
    /// Each Par, in order, is resolved first, and its token is replaced both in the XML and in the
    /// name and value of every cloned Subst. After that, each Subst in order is resolved and
    /// replaced in the XML, in itself and in later Substs. A Subst can therefore use pars and
    /// earlier Substs but not later ones. For example, with three Pars and a parValues array of
    /// length 1, the second and third Pars take their defaults.
    /// </summary>
    private static string GetXmlWithParValues(
        string rawXml, 
        string[] parValues, 
        List<DefPopUpImagePar> parDefs, 
        IEnumerable<DefPopUpImageSubst> substDefs,
        SpelTellerManager tellers)
    {
      string resultXml = rawXml;

      // De substs gebruiken we (voor vervanging) op een klone- lijst, omdat we de defs netjes moeten houden.
      // Tevens is het tokenvervangings-algoritme destructief m.b.t. defs.
      List<DefPopUpImageSubst> substDefsClone = CloneSubstituties(substDefs);

      // Start met het substitutieproces m.b.v. de pars.
      // Als er geen waarde wordt opgegeven door de aanroeper, dan wordt de defaultwaarde gebruikt
      int offset_0 /* per defenitie*/ = -1;
      foreach (DefPopUpImagePar parDef in parDefs)
      {
        offset_0 += 1;
        // GetItemFromIndex gets parDef.DefaultValue as the fallback for a position that parValues
        // does not fill.
        string rawValue = Lib.GetItemFromIndex(parValues, offset_0, parDef.DefaultValue);
        string rawParValue = ProcessWaarde(rawValue, parDef.ParSoort, parDef.DefaultValue, tellers);

        // An index of -1 makes VerwerkWaardeInSubstituties update every Subst.
        VerwerkWaardeInSubstituties(parDef.ParName, rawParValue, substDefsClone, -1);

        // The XML is updated after the Substs, but the two replacements are independent, since the
        // Substs work on their own clones.
        resultXml = TokenHelper.ReplaceParByValue(resultXml, parDef.ParName, rawParValue);
      }

      // Daarna de substituties verwerken
      offset_0 = -1;
      // offset_0 runs from 0 to Count-1, once per Subst.
      while (offset_0 < substDefs.Count() - 1)
      {
        offset_0 += 1;
        // Reads from the clone, which already carries the par values and the values of earlier
        // Substs.
        DefPopUpImageSubst subst = substDefsClone[offset_0];

        string substValue = ProcessWaarde(subst.Value, subst.ParSoort, subst.DefaultValue, tellers);
        // Passing offset_0 updates the current Subst and the later ones; earlier Substs have
        // already been written into the XML.
        VerwerkWaardeInSubstituties(subst.ParName, substValue, substDefsClone, offset_0);
        resultXml = TokenHelper.ReplaceParByValue(resultXml, subst.ParName, substValue);
      }
      return resultXml;
    }

    /// <summary>
    /// Replaces the token in ParName and Value of each subst at or after index, changing the list
    /// entries in place, which is why callers pass clones.
    /// </summary>
    private static void VerwerkWaardeInSubstituties(string tokenKey, string tokenValue, List<DefPopUpImageSubst> substs, int index)
    {
      if (substs != null)
      {
        // Sla tot nu toe processed substituties over
        int i = -1;
        foreach (DefPopUpImageSubst subst in substs)
        {
          i += 1;
          // With index -1 this condition holds for every entry.
          if (i >= index)
          {
            subst.ParName = TokenHelper.ReplaceParByValue(subst.ParName, tokenKey, tokenValue);
            subst.Value = TokenHelper.ReplaceParByValue(subst.Value, tokenKey, tokenValue);
          }
        }
      }
    }


    private static List<DefPopUpImageSubst> CloneSubstituties(IEnumerable<DefPopUpImageSubst> source)
    {
      List<DefPopUpImageSubst> target = new List<DefPopUpImageSubst>();
      if (source != null)
      {
        // De substs gebruiken we (voor vervanging) op een klone- lijst, omdat we de defs netjes moeten houden.
        // Tevens is het tokenvervangings-algoritme destructief m.b.t. defs.
        foreach (DefPopUpImageSubst instructieSubst in source)
        {
          // Each definition is cloned separately, so the in-place changes made by
          // VerwerkWaardeInSubstituties never reach the Substs list.
          DefPopUpImageSubst instructieSubstClone = instructieSubst.Clone();
          target.Add(instructieSubstClone);
        }
      }
      return target;
    }

    /// <summary>
    /// Bepaalt de waarde van een parameter aan de hand van de parsoort.
    /// - tekst: de waarde wordt rechtstreeks gebruikt.
    /// - tellerID: de tekst van het tellerveld wordt opgezocht.
    /// - keuzeTeller: de tekst van het gekozen tellerveld wordt opgezocht.
    /// Kan de waarde niet bepaald worden, dan wordt defaultResult teruggegeven.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="soort"></param>
    /// <param name="defaultResult"></param>
    /// <param name="tellers"></param>
    /// <returns></returns>
    private static string ProcessWaarde(string value, enumPopUpItemParSoort soort, string defaultResult, SpelTellerManager tellers)
    {
      // Standaardwaarde, gebruikt als de waarde niet bepaald kan worden.
      string result = defaultResult;


      // Any soort other than these three keeps defaultResult. With tekst the value is returned
      // exactly as given, even when it is empty.
      if (soort == enumPopUpItemParSoort.tekst)
      {
        result = value;
      }
      else if (soort == enumPopUpItemParSoort.tellerID)
      {
        // Let op: defaultResult wordt hierbij alleen gebruikt als de teller waarde niet aanwezig is
        if (string.IsNullOrEmpty(value))
        {
          result = defaultResult;
        }
        else if (tellers == null)
        {
          result = defaultResult;
        }
        else
        {
          // Raw value bevat een geldige parnaam.
          result = tellers.GetTellerVeldTekst(value, defaultResult);
        }
      }
      else if (soort == enumPopUpItemParSoort.keuzeTeller)
      {
        // Striped field index (vanuit Action string)
        value = TellerManager.StripVeldIndex(value);

        // Let op: defaultResult wordt hierbij alleen gebruikt als de teller waarde niet aanwezig is
        if (string.IsNullOrEmpty(value))
        {
          result = defaultResult;
        }
        else if (tellers == null)
        {
          result = defaultResult;
        }
        else
        {
          // A counter's value is used as the field index. For example, value 2 for counter "Keuze"
          // looks up the field text under "Keuze[2]". A negative value, including the -1 fallback,
          // gives defaultResult.
          int i = tellers.GetTellerWaarde(value, -1);
          if (i < 0)
          {
            result = defaultResult;
          }
          else
          {
            // Raw value bevat een geldige parnaam.
            string pickKey = value + "[" + i.ToString() + "]";
            result = tellers.GetTellerVeldTekst(pickKey, defaultResult);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// A parse failure is swallowed; the empty XmlDocument then has no root element, so
    /// DocumentElement is null and that null is returned.
    /// </summary>
    private static XmlElement TekstToNode(string xml)
    {
      // XmlNode samenbouwen
      XmlDocument xmlDoc = new XmlDocument();
      
      try
      {
        xmlDoc.LoadXml(xml);
      }
      catch
      {
        // negeren
      }

      // Returns the root element of a new document, detached from any caller's document.
      return xmlDoc.DocumentElement;
    }
    #endregion //[Private code]

    #region [Properties voor spel]

    #region [Trigger property]
    /// <summary>
    /// Set by ReadSpelProperties from the TriggerFilter attribute text.
    /// </summary>
    public ActionString TriggerFilter { get; private set; }

    /// <summary>
    /// Walks the filter's enum names and skips the first one, which is the key. The name at
    /// position k is compared against entry k-1 of both arrays, and only when the filter contains
    /// that name and the required entry is not empty. With names [Key, Speler, Groep], itemIndices
    /// ["1","A"] and vereiste ["1",""] the result is true. The result is false when the filter has
    /// no enum type.
    /// </summary>
    public bool EvalProcessFilter(string[] itemIndices, string[] vereisteItemIndices)
    {
      bool result = false;

      ActionString actiefFilter = TriggerFilter;

      // EnumType comes from the ActionString created in ReadSpelProperties.
      Type enumType = actiefFilter.EnumType;
      if (enumType != null && enumType.IsEnum)
      {
        string[] itemNames = Enum.GetNames(enumType);

        result = true;
        // Let op: eerste item is het key
        int index_1 = 0; // nr in foreach, dus index + 1
        int index_0 = 0;
        while (index_1 < itemNames.Count() - 1)
        {
          index_1 += 1;
          index_0 = index_1 - 1;

          // Bij ImageAnimatie enum filters betekent ontbrekende items: niet van controle uitsluiten!
          string itemName = itemNames[index_1];
          // Names missing from the filter are not checked, so they cannot make the result false.
          if (actiefFilter.ItemBestaat(itemName))
          {
            string invoerItem = Lib.GetItemFromIndex(itemIndices, index_0, string.Empty);
            string vereiste = Lib.GetItemFromIndex(vereisteItemIndices, index_0, string.Empty);
            // An empty requirement accepts any input value at that position.
            if (!string.IsNullOrEmpty(vereiste))
            {
              result = result && invoerItem == vereiste;
            }
          }
        }
      }
      else
      {
        result = false;
      }

      return result;
    }
    #endregion //[Trigger property]

    /// <summary>
    /// Code that holds a DefPopUpImagesBase reference still reads the base property, which is 0.
    /// </summary>
    public new enumPopUpImageEvent TriggerEvent { get; private set; }

    /// <summary>
    /// Fill calls this after _triggerFilterString has been read. A missing Event gives Geen.
    /// </summary>
    protected override void ReadSpelProperties(XmlNode node)
    {
      TriggerEvent = XmlHelper.GetEnumValue<enumPopUpImageEvent>(node, attEvent, enumPopUpImageEvent.Geen);
      TriggerFilter = ActionString.Create<enumPopUpImageTriggerFilter>(_triggerFilterString);
    }

    /// <summary>
    /// Builds a two-entry key array. A negative spelerIndex becomes an empty first entry, so (-1,
    /// "G") gives ["", "G"] and (2, "G") gives ["2", "G"].
    /// </summary>
    public static string[] ItemKeys(int spelerIndex, string itemGroep)
    {
      string spelerKey = spelerIndex < 0 ? string.Empty : spelerIndex.ToString();
      return new string[] { spelerKey, itemGroep };
    }


    #region [ControleFuncs]
    /// <summary>
    /// Values below 1.0 produce an error (for example 0.5), and a missing attribute reads as 100
    /// and passes. The method returns an empty string and reports through data.
    /// </summary>
    public static string CheckBreedte(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string errorMessage = string.Empty;

      if (configNode != null)
      {
        double breedte = XmlHelper.GetDoubleAttributeValue(configNode, attrib.AttribuutName, 100);
        if (breedte < 1.0)
        {
          string msg = "De minimum waarde voor de breedte is 1.0";
          data.CreateError(configNode, attrib, msg, breedte.ToString(), enumSeverity.Error);
        }
      }
      return errorMessage;
    }

    /// <summary>
    /// Warns only when the checked flag is present and true while LaagSoort is bellaag or absent.
    /// For example, CanMove="true" without a LaagSoort produces a warning, and CanMove="false"
    /// never does.
    /// </summary>
    public static string CheckLaagManipuleerbaar(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string errorMessage = string.Empty;

      if (configNode != null)
      {
        // An absent flag is skipped, even though some of these flags default to true.
        if (XmlHelper.HasAttribute(configNode, attrib.AttribuutName))
        {
          bool attValue = XmlHelper.GetBoolAttributeValue(configNode, attrib.AttribuutName, false);
          if (attValue)
          {
            enumPopUpImageLaagSoort laag = XmlHelper.GetEnumValue<enumPopUpImageLaagSoort>(
                                              configNode, attLaagSoort, enumPopUpImageLaagSoort.bellaag);
            if (laag == enumPopUpImageLaagSoort.bellaag)
            {
              string msg = "De instelling: " + Lib.Kootjes(attrib.AttribuutName + " = true") +
                            " is betekenisloos voor PopUpImages in een bellaag.";

              data.CreateError(configNode, attrib, msg, attValue.ToString(), enumSeverity.Warning);
            }
          }
        }
      }
      return errorMessage;
    }
    #endregion //#[ControleFuncs]
    #endregion Properties voor spel
  }
}
