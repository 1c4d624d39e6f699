/*
 * Validates an XML configuration against a metadata tree of expected nodes and attributes
 * (MetaConfigNode, MetaAtribNode), collects every finding in one CheckData object, writes several
 * derived copies of the configuration, and ends with a text log. CheckConfig creates the CheckData
 * and DoCheckConfig runs a fixed sequence of steps: prepare the tree (schema removal, includes,
 * empty nodes, templates, pop-up defaults), save a working copy, register version and reference
 * data, walk the tree, save the clean and flat copies, and write the log. The walk descends the
 * configuration and the metadata tree side by side. DoCheck runs every attribute and node rule on
 * one element, and CheckNode repeats that for each matching child. Every helper reads from and
 * writes into the shared CheckData, so the order of steps decides what later steps can see. Some
 * steps also change the XML tree itself, such as image conversions and added empty nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Obraro
{
  /// <summary>
  /// All state of a run lives in the CheckData passed to every method; the three static fields only
  /// control text formatting and the attribute prefix used when cleaning.
  /// </summary>
  public static class ConfigChecker
  {
    /// <summary>
    /// Indent put before the second line of each two-line entry in data.Acties, so a path appears
    /// under its heading in the "Bewerkingen" part of the log.
    /// </summary>
    private static string cActieIndent = "    ";
    /// <summary>
    /// Prefix given to unknown attributes in the clean copy by AddCommentPrefix: an unknown
    /// attribute "Foo" becomes "rem-Foo". IsAttribuutComment compares it case-insensitively, so
    /// attributes that already carry it are left alone on a later run.
    /// </summary>
    private static string _commentPrefix = "rem-";
    /// <summary>
    /// Separator between a path and its size text in the file lists of the log, and indent for each
    /// entry of the "Bewerkingen" list in the header.
    /// </summary>
    private const string cTab = "   ";

    #region check config

    /// <summary>
    /// Shortcut for an interactive run: the finished log is opened afterwards (isSilent false) and
    /// keepPrevResult false is handed on to CheckData.SetLogDir.
    /// </summary>
    public static CheckData CheckConfig(XmlElement configRoot)
    {
      return CheckConfig(configRoot, false, false);
    }

    /// <summary>
    /// A new CheckData is made on each call, so registrations and errors never carry over between
    /// calls; the same object is filled by DoCheckConfig and returned.
    /// </summary>
    public static CheckData CheckConfig(XmlElement configRoot, bool isSilent, bool keepPrevResult)
    {
      CheckData data = new CheckData();
      DoCheckConfig(configRoot, isSilent, keepPrevResult, data);
      return data;
    }

    /// <summary>
    /// The order of steps matters. The tree is expanded (includes, empty nodes, templates, pop-up
    /// defaults) before it is saved and checked. Reference lists (sound codes, counters, Herhaling
    /// IDs) are registered before the checks that look them up. The counts come after every check.
    /// The flat config step changes configRoot in place, so it comes last before the log.
    /// </summary>
    private static void DoCheckConfig(System.Xml.XmlElement configRoot, bool isSilent, bool keepPrevResults, CheckData data)
    {
      // SetLogDir returns true when it had to create the directory; that flag only changes the
      // wording of the first Acties entry.
      bool created = data.SetLogDir(keepPrevResults);
      ReportLogDirectory(data, created);

      // metaRoot is the description that every later tree walk matches the configuration against;
      // it is built once per run by Inventor.GetConfigRoot.
      MetaConfigNode metaRoot = InventAppAtributes(data);
      ReportConfig(data);

      string schemaFilePad = InventSchemaFile(data);
      // The returned element replaces configRoot, so every later step, including the saved copies,
      // works on the tree without schema attributes.
      configRoot = RemoveSchemaFromXml(configRoot, data);
      // Sound codes must be known before the per-attribute checks, because CheckGeluid judges each
      // reference through RegistreerGeluidVerwijzing against this registered list.
      InventGeluidsCodes(configRoot, data);
      InsertIncludes(configRoot, data);
      // Runs after the includes are inserted, so included elements also get their missing child
      // nodes, and before the checks, so CheckCardinaliteit counts the created nodes.
      CreateEmptyNodes(configRoot, metaRoot);
      InjectTemplates(configRoot, data);
      // FontLoader is initialised from the expanded tree before CheckFontName calls
      // FontLoader.GetFont and TestFont during the walk.
      FontLoader.Init(configRoot);
      // Each pair links a pop-up node to a text that is kept in CheckData; CheckPopUpImagePlaatje
      // later fetches it with GetPopUpImageRawText to rebuild the pop-up for a call with
      // arguments.
      List<KeyValuePair<XmlNode, string>> list = DefPopUpImage.SubstDefaultsInPopUpImageNodes(configRoot);
      foreach (KeyValuePair<XmlNode, string> pair in list)
      {
        data.RegistreerPopUpImageRawText(pair.Key, pair.Value);
      }

      // The working copy is saved before any check runs. Checks can rewrite image attributes
      // through TryConvert, which is why SchrijfConversies may save the same file again later.
      SchrijfWerkConfig(configRoot, data);
      // These two steps only register version data in CheckData; the findings appear in the log
      // header through SchrijfConfigVersieEvaluatie and SchrijfSchemaVersieEvaluatie.
      CheckVersie(configRoot, data);
      CheckSchemaVersie(data);
      data.InventTellers(configRoot); // moet na het inserten van includes

      // Adds at most one Warning, not tied to any node, when the file named by DefInvoerPad is
      // found under the data directory.
      CheckInvoerPad(configRoot, data);

      // Herhaling IDs and the references to them are registered before the node checks so the data
      // is complete when checkers or the log use it.
      CheckHerhalingIDs(configRoot, data);
      // The root and section checkers are found by reflection; see ProcessRootNodeCheckers and
      // ProcessSectieCheckers.
      CheckRootNodes(configRoot, data);
      CheckSectieNodes(configRoot, data);
      // The root element is checked here because CheckNode only calls DoCheck on the children it
      // selects, never on the node it starts from.
      DoCheck(configRoot, metaRoot, data);
      CheckNode(configRoot, metaRoot, data);
      // Registers every file under the variant directory so the log can split them into used and
      // possibly unused files.
      CheckVarianten(data);
      // Error counts are taken after all checks have run; anything added later is missing from the
      // totals in Acties.
      TelErrors(data);
      // Works on a parsed copy of configRoot, so renaming unknown attributes there does not touch
      // the tree used by the next two steps.
      SaveCleanConfig(configRoot, metaRoot, data);

      // Saves the working copy again only when an image attribute was converted during the checks,
      // so the file on disk carries the new extensions.
      SchrijfConversies(configRoot, data);
      // Must run after every other use of the tree, because it removes the directory info and
      // DefaultRemover.CleanNode changes configRoot in place.
      MaakEnSchrijfPlatteConfig(configRoot, data, metaRoot);

      // The log is written last because it reads every list, count and registration built up by
      // the earlier steps.
      WriteLog(data, isSilent);
    }

    /// <summary>
    /// Recursive walk: for each child in the metadata, the configuration children with that name
    /// are selected and checked with the matching metadata node. Configuration children whose name
    /// has no metadata entry are never visited here; CheckUnknownChilds reports them on the parent
    /// instead.
    /// </summary>
    private static void CheckNode(XmlNode configNode, MetaConfigNode metaNode, CheckData data)
    {
      foreach (var childMetaNode in metaNode.Children)
      {
        // NodeName is used as a relative XPath, so only direct children with exactly that name are
        // returned.
        XmlNodeList childConfigNodes = configNode.SelectNodes(childMetaNode.NodeName);
        foreach (XmlNode childConfigNode in childConfigNodes)
        {
          XmlElement childConfigElement = childConfigNode as XmlElement;
          if (childConfigElement != null)
          {
            DoCheck(childConfigElement, childMetaNode, data);
          }
          // Descends with the paired metadata child, so nested elements are always checked against
          // their own description.
          CheckNode(childConfigNode, childMetaNode, data);
        }
      }
    }

    /// <summary>
    /// Checks one element in two phases. First each attribute described in the metadata gets the
    /// obsolete check, the pre-control functions, and, if those pass, the general rules and one
    /// type check. Then the node-level rules run: control functions, obsolete node, unknown
    /// attributes, unknown children and cardinality.
    /// </summary>
    private static void DoCheck(XmlElement configNode, MetaConfigNode metaNode, CheckData data)
    {
      foreach (MetaAtribNode attrib in metaNode.Attribs)
      {
        // Runs before the pre-control functions, so an obsolete attribute is reported even when
        // those functions stop the other checks.
        CheckObsolete(configNode, attrib, data);
        // A false result skips the remaining checks for this attribute only; the other attributes
        // and the node-level checks after the loop still run.
        bool doorgaan = CheckPreControleFuncs(configNode, attrib, data);
        if (doorgaan)
        {
          // The mandatory, unique and foreign-key rules run for every attribute type, before the
          // type check.
          CheckVerplicht(configNode, attrib, data);
          CheckUniek(configNode, attrib, data);
          CheckFK(configNode, attrib, data);
          CheckControleFuncs(configNode, attrib, data);
          // Exactly one type check is chosen by AttribuutType. A type with no branch here, like
          // Alle, gets no type check.
          if (attrib.AttribuutType == enumAttType.Int)
          {
            CheckInt(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Double)
          {
            CheckDouble(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.LaagIndex)
          {
            CheckLaagIndex(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Size)
          {
            CheckSize(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Coordinaat)
          {
            CheckCoordinaat(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.InterneMaat)
          {
            CheckInterneMaat(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Bestand)
          {
            CheckBestand(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.DynamischBestand)
          {
            CheckDynamischBestand(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.XamlBestand)
          {
            CheckXamlBestand(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Dir)
          {
            // The directory checks, sound codes, bel codes, pop-up calls, counters and start
            // values get the metadata node as well, even though several of them do not use it.
            CheckDir(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.BelDir)
          {
            CheckBelDir(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.PlaatjesDir)
          {
            CheckPlaatjesDir(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.BestandOfDir)
          {
            CheckBestandOfDir(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.TekstControlValue)
          {
            CheckTekstControlValue(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.GeluidCode)
          {
            CheckGeluid(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.SpelBelCode)
          {
            CheckSpelBelCode(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.PopUpImageID)
          {
            CheckPopUpImageCalls(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.SpelTellerBasisID)
          {
            CheckSpelTellerBasisID(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.TellerDataPad)
          {
            CheckTellerDataPad(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.IntStartWaardeCmd)
          {
            CheckIntStartWaardeCmd(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.TekstStartWaardeCmd)
          {
            CheckTekstStartWaardeCmd(configNode, metaNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Orientatie)
          {
            CheckOrientatie(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Opacity)
          {
            CheckOpacity(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.FontName)
          {
            CheckFontName(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Bool)
          {
            CheckBool(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.PipeDouble)
          {
            CheckPipeDouble(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.PipeBool)
          {
            CheckPipeBool(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.PipeBestand)
          {
            CheckPipeBestand(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.ActionString)
          {
            CheckActionString(configNode, attrib, data);
          }
          else if (attrib.AttribuutType == enumAttType.Alle)
          {
            // geen type-specifieke controle
          }
        }
      }
      // Node-level rules run once per element after all its attributes, whatever the attribute
      // checks found.
      CheckNodeControleFuncs(configNode, metaNode, data);
      CheckObsolete(configNode, metaNode, data);
      CheckUnknownAttribs(configNode, metaNode, data);
      CheckUnknownChilds(configNode, metaNode, data);
      // Cardinality is checked per described child on this element; checking inside those children
      // is left to CheckNode.
      foreach (MetaConfigNode childMetaNode in metaNode.Children)
      {
        CheckCardinaliteit(configNode, metaNode, childMetaNode, data);
      }
    }

    /// <summary>
    /// Two passes per level: the first adds one empty element for each child marked WordtGecreeerd
    /// that is absent, the second recurses into all matching children, including the ones just
    /// created. Example: if child "X" is marked and missing, an empty &lt;X/&gt; is appended, then
    /// visited, and may get its own marked children.
    /// </summary>
    private static void CreateEmptyNodes(XmlElement curConfigNode, MetaConfigNode curMetaNode)
    {
      foreach (MetaConfigNode childMetaNode in curMetaNode.Children)
      {
        string childNodeName = childMetaNode.NodeName;
        if (childMetaNode.WordtGecreeerd)
        {
          // Only a completely missing child is created; an existing one, even an empty one, is
          // left as it is.
          if (curConfigNode.SelectNodes(childNodeName).Count == 0)
          {
            XmlElement newNode = curConfigNode.OwnerDocument.CreateElement(childNodeName);
            curConfigNode.AppendChild(newNode);
          }
        }
      }

      foreach (MetaConfigNode childMetaNode in curMetaNode.Children)
      {
        XmlNodeList childConfigNodes = curConfigNode.SelectNodes(childMetaNode.NodeName);
        // Iterating as XmlElement is possible because selecting by a plain name returns elements
        // only.
        foreach (XmlElement childConfigNode in childConfigNodes)
        {
          CreateEmptyNodes(childConfigNode, childMetaNode);
        }
      }
    }

    /// <summary>
    /// Reported only when the attribute has a non-empty value; the severity comes from the metadata
    /// (ObsoleteSeverity), and the message includes its Uitleg text.
    /// </summary>
    private static void CheckObsolete(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (attrib.Obsolete && value != string.Empty)
      {
        string value2 = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        data.CreateError(configNode, attrib, "Obsolete attribuut gevonden | " + attrib.Uitleg, value2, attrib.ObsoleteSeverity);
      }
    }

    /// <summary>
    /// An attribute name with an underscore is read as "child_attribute". With exactly one
    /// underscore it is accepted when the metadata has a child of that name carrying that
    /// attribute, and otherwise registered as unexpected. A name with two or more underscores is an
    /// Error. Names without an underscore must be attributes of this metadata node.
    /// </summary>
    private static void CheckUnknownAttribs(XmlElement configNode, MetaConfigNode curNode, CheckData data)
    {
      // eerst bekijken of alle attributen kunnen worden (globaal) geidentificeerd.

      if (configNode != null)
      {
        foreach (XmlAttribute xmlAttribute in configNode.Attributes)
        {
          string attributName = xmlAttribute.Name;
          if (attributName.Contains("_"))
          {
            string[] arr = xmlAttribute.Name.Split('_');
            // Example: "A_B" splits into "A" and "B" and is looked up as attribute B of child A;
            // "A_B_C" gives three parts and goes to the error branch.
            if (arr.Count() == 2)
            {
              string childNodeName = arr[0];
              string childAttribName = arr[1];
              if (!curNode.HasChildWithAttribuut(childNodeName, childAttribName))
              {
                // Unexpected attributes are registered, not raised as errors; they end up in the
                // "Onverwachte attributen" list of the log.
                data.RegisterOnverwachtAttribuut(configNode, curNode.NodeName, attributName);
              }
            }
            else
            {
              string msg = "Onbekend attribuut: " + attributName;
              data.CreateError(configNode, curNode, msg, enumSeverity.Error);
            }
          }
          else
          {
            if (!curNode.HasAttrib(attributName))
            {
              data.RegisterOnverwachtAttribuut(configNode, curNode.NodeName, attributName);
            }
          }

        }
      }
    }

    /// <summary>
    /// Public so other code can apply the same rule; TestEisVerplicht decides, and the error stores
    /// the current value, which is empty for a missing attribute.
    /// </summary>
    public static void CheckVerplicht(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      if (!TestEisVerplicht(configNode, attrib))
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        data.CreateError(configNode, attrib, MsgAttribuutVerplicht(attrib), value, enumSeverity.Error);
      }
    }

    /// <summary>
    /// Error when TestEisUniek finds an earlier sibling with the same value; the first occurrence
    /// itself passes.
    /// </summary>
    public static void CheckUniek(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      if (!TestEisUniek(configNode, attrib))
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        data.CreateError(configNode, attrib, MsgAttribuutUniek(attrib), value, enumSeverity.Error);
      }
    }

    /// <summary>
    /// Error when the XPathFK query of the attribute finds no node for this value; see TestEisFK.
    /// </summary>
    public static void CheckFK(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      if (!TestEisFK(configNode, attrib))
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        data.CreateError(configNode, attrib, MsgAttribuutFK(attrib), value, enumSeverity.Error);
      }
    }

    /// <summary>
    /// Name-based variant without metadata: an absent attribute and an empty one both count as
    /// missing, and the error is tied to the element's LocalName.
    /// </summary>
    public static void CheckBestaat(XmlElement configNode, string attribuutNaam, CheckData data)
    {
      if (configNode != null)
      {
        string value = XmlHelper.GetStringAttribute(configNode, attribuutNaam, string.Empty);
        if (value == string.Empty)
        {
          data.CreateError(configNode, configNode.LocalName, attribuutNaam, MsgAttribuutVerplicht(attribuutNaam), value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Two-step test. If GetIntValue returns the int.MinValue fallback, the text is not an integer:
    /// Error. Otherwise the string forms of the int and double readings are compared, and a
    /// difference (a value with a fractional part) gives a Warning. A text that parses to
    /// int.MinValue itself looks like the fallback and is reported as invalid.
    /// </summary>
    private static void CheckInt(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        // Empty values never get here; absence is handled by CheckVerplicht.
        if (XmlHelper.GetIntValue(value, int.MinValue) == int.MinValue)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen geldige integer.", value, enumSeverity.Error);
        }
        else if (XmlHelper.GetIntValue(value, int.MinValue).ToString() != XmlHelper.GetDoubleValue(value, Int32.MinValue).ToString())
        {
          data.CreateError(configNode, attrib, MsgDoubleGeenInteger(attrib), value, enumSeverity.Warning);
        }
      }
    }

    /// <summary>
    /// Parses twice with opposite fallbacks. A true reading returns true under fallback false, and
    /// a false reading returns false under fallback true. Text that parses as neither returns both
    /// fallbacks, so ok = false || !true = false and an Error is raised.
    /// </summary>
    private static void CheckBool(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        bool ok = XmlHelper.GetBoolValue(value, false) || !XmlHelper.GetBoolValue(value, true);
        if (!ok)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, MsgGeenBoolean(attrib), value, enumSeverity.Error);
        }
      }
    }



    /// <summary>
    /// DescToValue returns the NaN fallback when it cannot read the text. The only difference from
    /// CheckSize is the third argument, false here and true there.
    /// </summary>
    private static void CheckCoordinaat(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        double result = XmlHelper.DescToValue(value, double.NaN, false, 0, 0);
        if (double.IsNaN(result))
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, MsgGeenCoordinaat(attrib), value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// The format rule lives in XmlHelper.IsInterneMaat; this method only turns a false result into
    /// an Error with a fixed explanation.
    /// </summary>
    private static void CheckInterneMaat(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        if (!XmlHelper.IsInterneMaat(value))
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          string msg = "Ongeldig format: geen ';'-gescheiden concatenatie van: double, 'W', '<perc>W', 'H' of '<perc>H'.";
          data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Same as CheckCoordinaat except that DescToValue is called with true as third argument; NaN
    /// means the text was not understood.
    /// </summary>
    private static void CheckSize(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        double result = XmlHelper.DescToValue(value, double.NaN, true, 0, 0);
        if (double.IsNaN(result))
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, MsgGeenSize(attrib), value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// The metadata default is used when the attribute is absent, so an unreadable default is
    /// reported as if it were in the configuration. double.MinValue is the fallback that marks a
    /// failed parse.
    /// </summary>
    private static void CheckDouble(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (value != string.Empty)
      {
        if (XmlHelper.GetDoubleValue(value, double.MinValue) == double.MinValue)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen geldige double.", value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Only runs when the attribute is present. Unlike most checks, a present but empty value is an
    /// Error here. The element name decides what is accepted: Voorwerp, and PopUpImage whose layer
    /// kind is voorwerplaag, may also name a combinatielaag; every other element needs an integer.
    /// </summary>
    private static void CheckLaagIndex(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      if (XmlHelper.HasAttribute(configNode, attrib.AttribuutName))
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        if (value == string.Empty)
        {
          data.CreateError(configNode, attrib, "Lege string niet toegestaan als laagindex.", value, enumSeverity.Error);
        }
        else
        {
          if (configNode.Name == "Voorwerp")
          {
            // laagindex voor een voorwerp mag ook een combinatielaag naam zijn
            CheckLaagIndexVoorwerpen(configNode, attrib, data);
          }
          else if (configNode.Name == "PopUpImage")
          {
            if (DefPopUpImage.GetLaagSoort(configNode) == enumPopUpImageLaagSoort.voorwerplaag)
            {
              CheckLaagIndexVoorwerpen(configNode, attrib, data);
            }
            else
            {
              CheckLaagIndexDefault(configNode, attrib, data);
            }
          }
          else
          {
            // laagindex moet droog een integer zijn
            CheckLaagIndexDefault(configNode, attrib, data);
          }
        }
      }
    }

    private static void CheckLaagIndexDefault(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        if (XmlHelper.GetIntValue(value, int.MinValue) == int.MinValue)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen geldige laag-index.", value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Accepts a value equal to the LaagNaam of any layer in AppInfo.Lagen whose SoortLaag is
    /// combinatielaag; anything else must parse as an integer.
    /// </summary>
    private static void CheckLaagIndexVoorwerpen(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        IEnumerable<string> combinaties = data.AppInfo.Lagen.Where(x => x.SoortLaag == enumLaagSoort.combinatielaag).Select(y => y.LaagNaam);
        if (Lib.BevatString(combinaties, value))
        {
          // ok, bestaande naam van een combinatielaag.
        }
        else if (XmlHelper.GetIntValue(value, int.MinValue) == int.MinValue)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen geldige laag-index.", value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// The action string definition is found by attrib.ActionStringNaam; when none matches, the
    /// value is not checked. A non-empty message from ActionStringChecker.Check becomes an Error
    /// and is appended to a fixed prefix.
    /// </summary>
    private static void CheckActionString(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (value != string.Empty)
      {
        MetaActionString metaActionString = data.AppInfo.ActionStrings.FirstOrDefault(x => x.Naam == attrib.ActionStringNaam);
        if (metaActionString != null)
        {
          string msg = ActionStringChecker.Check(value, metaActionString, data, configNode, attrib);
          if (!string.IsNullOrEmpty(msg))
          {
            data.CreateError(configNode, attrib, "Geen geldige action string. " + msg, value, enumSeverity.Error);
          }
        }
      }
    }

    /// <summary>
    /// Splits on '|' and requires every part to pass XmlHelper.IsDouble; String.Split always
    /// returns at least one part. Example: "0.5|1" passes when both parts are doubles, and a single
    /// bad part fails the whole value with one Error.
    /// </summary>
    private static void CheckPipeDouble(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string[] names = configPad.Split('|');
        bool ok = names.Length != 0;
        if (ok)
        {
          foreach (string naam in names)
          {
            ok = ok && XmlHelper.IsDouble(naam);
          }
        }
        if (!ok)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen (pipe-delimited-string van) geldige double(s).", configPad, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Same pattern as CheckPipeDouble, with XmlHelper.IsBool per '|'-separated part and one Error
    /// for the whole value.
    /// </summary>
    private static void CheckPipeBool(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string[] names = configPad.Split('|');
        bool ok = names.Length != 0;
        if (ok)
        {
          foreach (string naam in names)
          {
            ok = ok && XmlHelper.IsBool(naam);
          }
        }
        if (!ok)
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen (pipe-delimited-string van) geldige boolean(s).", configPad, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Voor refereren van lijst plaatjes met een pipe-delimited fileLijst
    /// </summary>
    /// <param name="configNode"></param>
    /// <param name="attrib"></param>
    /// <param name="data"></param>
    private static void CheckPipeBestand(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // The parts are resolved into full paths under the subdirectory that AppInfo gives for this
      // attribute. At the first missing file one Error is raised and the loop stops, so later
      // parts are not tested. A path that only has a wrong image extension gets its own message.
      // No conversion to another format is tried here.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string subDir = data.AppInfo.GetSubDirForPad(configNode, attrib);
        string[] padElems = XmlHelper.GetPadArrayInDir(configNode, attrib.AttribuutName, new string[] { }, subDir);
        foreach (string padElem in padElems)
        {
          if (!TestPad(padElem, enumPadSoort.File, data))
          {
            if (Lib.Images.IsPlaatjePadMetVerkeerdeExtensie(padElem))
            {
              string msg1 = "Ongeldige extensie in pipe-delimited-string van bestandsnamen: " + padElem;
              data.CreateError(configNode, attrib, msg1, configPad, enumSeverity.Error);
            }
            else
            {
              string msg1 = "Geen (pipe-delimited-string van) geldige bestandsnamen(s).";
              msg1 = msg1 + " File niet gevonden: " + padElem;
              data.CreateError(configNode, attrib, msg1, configPad, enumSeverity.Error);
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Each non-empty name in the '|' list is loaded through FontLoader. A name that fails TestFont
    /// is registered, not raised as an error, and listed under "Onverwachte fonts" in the log.
    /// </summary>
    private static void CheckFontName(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (value != string.Empty)
      {
        string[] fontNames = value.Split('|');
        foreach (string fontNaam in fontNames)
          if (fontNaam != string.Empty)
          {
            System.Windows.Media.FontFamily ff = FontLoader.GetFont(fontNaam);
            if (!FontLoader.TestFont(ff, fontNaam))
            {
              // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
              data.RegisterUnknowFontFace(configNode, fontNaam);
            }
          }
      }
    }

    /// <summary>
    /// Accepts any number, or the letter "r" in either case; every other text is an Error.
    /// </summary>
    private static void CheckOrientatie(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (value != string.Empty)
      {
        if (XmlHelper.GetDoubleValue(value, double.MinValue) == double.MinValue)
        {
          if (value.ToLower() == "r")
          {
            // is ok orientatie
          }
          else
          {
            // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
            data.CreateError(configNode, attrib, "Geen geldige orientatie.", value, enumSeverity.Error);
          }
        }
      }
    }

    private static void CheckTekstControlValue(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (value != string.Empty)
      {
        // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
        // geen nadere controle hier mogelijk. komt uit https://msdn.microsoft.com/en-us/library/system.windows.controls.contentcontrol.content%28v=vs.110%29.aspx
      }
    }

    /// <summary>
    /// The value must be a number in the closed range [0,1]: "0" and "1" pass, "1.2" and "-0.1"
    /// give the range Error, and non-numeric text gives the format Error.
    /// </summary>
    private static void CheckOpacity(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (value != string.Empty)
      {
        if (XmlHelper.GetDoubleValue(value, double.MinValue) != double.MinValue)
        {
          double val = XmlHelper.GetDoubleValue(value, 1);
          if ((val < 0) || (val > 1))
          {
            data.CreateError(configNode, attrib, "Opgegeven opacity valt buiten de range [0,1]. ", value, enumSeverity.Error);
          }
        }
        else
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          data.CreateError(configNode, attrib, "Geen geldige opacity.", value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// RegistreerGeluidVerwijzing records the use of the code and returns false for a code not in
    /// the list registered by InventGeluidsCodes, which leads to the Error.
    /// </summary>
    private static void CheckGeluid(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        if (!data.RegistreerGeluidVerwijzing(value))
        {
          data.CreateError(configNode, attrib, MsgOngeldigeGeluidsCode(value), value, enumSeverity.Error);
        }
      }
    }

    /// <summary>
    /// Each non-empty code in the '|' list is registered on its own; the message names the failing
    /// code, while the stored value is the whole attribute text.
    /// </summary>
    private static void CheckSpelBelCode(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        string[] codes = value.Split('|');
        foreach (string belCode in codes)
          if (belCode != string.Empty)
          {
            if (!data.RegistreerSpelBelVerwijzing(configNode, belCode))
            {
              data.CreateError(configNode, attrib, MsgOngeldigeSpelBelCode(belCode), value, enumSeverity.Error);
            }
          }
      }
    }

    /// <summary>
    /// Same pattern for speltellers: each non-empty basis ID in the '|' list is registered, and an
    /// unknown one gives an Error naming that ID.
    /// </summary>
    private static void CheckSpelTellerBasisID(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        string[] codes = value.Split('|');
        foreach (string basisID in codes)
          if (basisID != string.Empty)
          {
            if (!data.RegistreerSpelTellerVerwijzing(configNode, basisID))
            {
              data.CreateError(configNode, attrib, MsgOngeldigeSpelTellerBasisID(basisID), value, enumSeverity.Error);
            }
          }
      }
    }

    /// <summary>
    /// A data path must split on '/' into exactly three non-empty parts without spaces. Only the
    /// first rule that fails is reported. Examples: "a/b/c" passes, "a/b" fails the part count,
    /// "/a/b" fails on the empty first part, and "a b/c/d" fails on the space.
    /// </summary>
    private static void CheckTellerDataPad(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        string[] arr = value.Split('/');
        if (arr.Count() != 3)
        {
          string msg = "Elk datapad moet precies 2 slashes bevatten.";
          data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
        }
        else
        {
          if (arr.Where(x => string.IsNullOrEmpty(x)).Count() > 0)
          {
            string msg = "Lege subpaden zijn niet toegestaan.";
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
          else
          {
            if (value.IndexOf(' ') > -1)
            {
              string msg = "Gebruik van spaties niet toegestaan.";
              data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);

            }
          }
        }
      }
    }

    /// <summary>
    /// A plain integer is accepted at once; any other text must be a start-value command for
    /// ScoreIO, otherwise Error.
    /// </summary>
    private static void CheckIntStartWaardeCmd(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        if (XmlHelper.GetIntValue(value, Int32.MinValue) == Int32.MinValue) // maw: value is geen geldige int
        {
          // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
          if (!ScoreIO.IsIntStartWaardeCmd(value))
          {
            string msg = "Geen integer of geldig score commando voor het ophalen van een integer uit een score file.";
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
        }
      }
    }

    /// <summary>
    /// Only a value that Lib.IsBetween finds between "_{" and "}_" is validated as a score command;
    /// any other text, including empty, is accepted as plain text.
    /// </summary>
    private static void CheckTekstStartWaardeCmd(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (Lib.IsBetween(value, "_{", "}_"))
      {
        // empty, relevant als attribuut wel moet bestaan, daar is controle op elders.
        if (!ScoreIO.IsTekstStartWaardeCmd(value))
        {
          string msg = "Geen geldig score commando voor het ophalen van tekst uit een score file.";
          data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
        }
      }
    }
    #endregion

    #region check met controle-functies

    /// <summary>
    /// Als een controle functie false levert, wordt er geen verdere controle op deze node uitgevoerd
    /// </summary>
    /// <param name="configNode"></param>
    /// <param name="curAttrib"></param>
    private static bool CheckPreControleFuncs(XmlElement configNode, MetaAtribNode curAttrib, CheckData data)
    {
      // Starts as true and is combined with &&, so once a function returns false the later ones
      // are no longer invoked. Each function is static (null target) and takes the element, the
      // attribute description and the CheckData. A null entry is skipped, and a null element
      // returns true.
      bool result = true;
      if (configNode != null)
      {
        List<MethodInfo> methodInfos = curAttrib.PreControleFuncs;
        foreach (var methodInfo in methodInfos)
        {
          try
          {
            if (methodInfo != null)
            {
              result = result && (bool)methodInfo.Invoke(null, new object[] { configNode, curAttrib, data });
            }
          }
          catch (Exception e)
          {
            string msg = "Onverwachte fout bij uitvoeren pre-controle functie: " + e.Message;
            // An exception inside a function becomes a Warning on the element and leaves result as
            // it was, so the remaining checks for the attribute still run.
            data.CreateError(configNode, configNode.LocalName, msg, enumSeverity.Warning);
          }
        }
      }

      return result;
    }

    private static void CheckControleFuncs(XmlElement configNode, MetaAtribNode curAttrib, CheckData data)
    {
      // Each control function returns a message; null or empty means no finding, anything else
      // becomes an Error with that text. Unlike the pre-control functions, every function runs
      // whatever the earlier ones returned.
      if (configNode != null)
      {
        List<MethodInfo> methodInfos = curAttrib.ControleFuncs;
        foreach (var methodInfo in methodInfos)
        {
          try
          {
            if (methodInfo != null)
            {
              string result = methodInfo.Invoke(null, new object[] { configNode, curAttrib, data }) as string;
              if (result != null && result != string.Empty)
              {
                string value = XmlHelper.GetStringAttribute(configNode, curAttrib.AttribuutName, string.Empty);
                data.CreateError(configNode, curAttrib, result, value, enumSeverity.Error);
              }
            }
          }
          catch (Exception e)
          {
            string msg = "Onverwachte fout bij uitvoeren controle functie: " + e.Message;
            // Exceptions are turned into Warnings on the element, so one failing function does not
            // stop the others or the walk.
            data.CreateError(configNode, configNode.LocalName, msg, enumSeverity.Warning);
          }
        }
      }
    }
    #endregion

    #region tests

    private static bool TestEisVerplicht(XmlElement configNode, MetaAtribNode attrib)
    {
      // Passes when the attribute is not Verplicht or has a non-empty value. An empty value fails,
      // except on an element that XmlHelper.IsLegeHerhaling accepts; there it fails only for names
      // in XmlHelper.AttribsLegeHerhalingVerplicht.
      bool result = true;
      if (!attrib.Verplicht)
      {
        // geen controle dus ook geen error
      }
      else
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        if (value != string.Empty)
        {
          // er is een waarde, daarom ook geen error
        }
        else
        {
          if (XmlHelper.IsLegeHerhaling(configNode))
          {
            // bijzondere verplichtingen voor XmlHelper.AttribsLegeHerhalingVerplicht zijn verplicht
            result = !XmlHelper.AttribsLegeHerhalingVerplicht.Contains(attrib.AttribuutName);
          }
          else
          {
            // normale verplichting
            result = false;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Heel eenvoudig voorlopig: test of value (in een xml-bestand) elders al eens is gebruikt 
    /// voor een (zelfde) attribuut
    /// </summary>
    private static bool TestEisUniek(XmlElement configNode, MetaAtribNode attrib)
    {
      // Only earlier siblings with the same element name are searched, so the first occurrence
      // passes and each later duplicate is reported. Elements under different parents are never
      // compared.
      bool result = true;
      if (!attrib.IsUniek)
      {
        // geen controle dus ook geen error
      }
      else
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        // Example: attribute ID with value 7 on element Vraag gives
        // preceding-sibling::Vraag[@ID='7']. A sibling without the attribute never matches.
        string s = "preceding-sibling::" + attrib.Parent.NodeName + "[@" + attrib.AttribuutName + "=" + XPathLiteral(value) + "]";
        result = configNode.SelectNodes(s).Count == 0;
      }
      return result;
    }

    /// <summary>
    /// XPath 1.0 string literals have no escape sequence, so the quote character missing from the
    /// value is chosen. When both are present the value is split into concat(). Example: a'b"c
    /// becomes concat('a', "'", 'b"c').
    /// </summary>
    private static string XPathLiteral(string value)
    {
      if (value.IndexOf('\'') < 0)
      {
        return "'" + value + "'";
      }
      if (value.IndexOf('"') < 0)
      {
        return "\"" + value + "\"";
      }
      return "concat('" + value.Replace("'", "', \"'\", '") + "')";
    }

    private static bool TestEisFK(XmlElement configNode, MetaAtribNode attrib)
    {
      bool result = true;
      // An empty XPathFK means the attribute has no foreign key.
      if (attrib.XPathFK == string.Empty)
      {
        // geen controle dus ook geen error
      }
      else
      {
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        if (value != string.Empty)  // overslaan van lege waarde is relevant voor laatste vraag/antwoord/scorereactie-vraag
        {
          // '_$_' in the query is replaced by the value through XPathLiteral. For example,
          // //Vraag[@ID='_$_'] with value 7 becomes //Vraag[@ID='7'].
          string s = attrib.XPathFK.Replace("'_$_'", XPathLiteral(value));
          // The query runs relative to configNode, and any match is enough. Only the quoted
          // placeholder '_$_' is replaced; a query without it runs unchanged.
          result = configNode.SelectNodes(s).Count > 0;
        }
      }
      return result;
    }

    /// <summary>
    /// Test het bestaan van een locale plaatje referentie
    /// </summary>
    public static void CheckPlaatjePad(string pad, XmlElement configNode, string nodeTag, string attributeName, CheckData data)
    {
      // For callers that already have a path: a missing image gets a conversion try first, and
      // only when none is possible an Error is stored, with the file name alone as value.
      if (pad != string.Empty)
      {
        if (!TestPad(pad, enumPadSoort.File, data))
        {
          if (!TryConvert(pad, configNode, nodeTag, attributeName, data))
          {
            data.CreateError(configNode, nodeTag, attributeName, "Plaatje niet gevonden: " + pad, System.IO.Path.GetFileName(pad), enumSeverity.Error);
          }
        }
      }
    }

    public static void CheckBestand(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // The configured text, or the metadata default, only decides whether to check; the tested
      // path comes from AppInfo.GetPad. A missing image that has a file in another format is
      // converted instead of reported.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string pad = GetPad(configNode, attrib, data);
        if (!TestPad(pad, enumPadSoort.File, data))
        {
          if (!TryConvert(pad, configNode, attrib, data))
          {
            data.CreateError(configNode, attrib, "File niet gevonden: " + pad, configPad, enumSeverity.Error);
          }
        }
      }
    }

    public static void CheckDynamischBestand(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // As CheckBestand, but a missing file is never an error; only a conversion is tried, and
      // TestPad still registers the path as missing.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string pad = GetPad(configNode, attrib, data);
        if (!TestPad(pad, enumPadSoort.File, data))
        {
          TryConvert(pad, configNode, attrib, data);
        }
      }
    }

    public static void CheckXamlBestand(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // A file already registered for this element and attribute is not read again. Every call
      // ends with RegisterXamlBestand, where loadError is empty on success and also when the file
      // was skipped; the log marks entries whose stored error is non-empty with [ERROR].
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string pad = GetPad(configNode, attrib, data);
        bool geregistreerd = data.XamlBestandIsGeregistreerd(configNode, attrib.AttribuutName, configPad);
        string loadError = string.Empty;
        if (geregistreerd)
        {
          // al eerder gecontroleerd
        }
        else
        {
          if (!TestPad(pad, enumPadSoort.File, data))
          {
            if (!TryConvert(pad, configNode, attrib, data))
            {
              loadError = "Xaml-file niet gevonden: " + pad;
              data.CreateError(configNode, attrib, loadError, configPad, enumSeverity.Error);
            }
          }
          else
          {
            // The content checks run only when the file exists and its code is non-empty.
            string xamlCode = XamlHelper.ReadXamlCode(pad);
            if (xamlCode == string.Empty)
            {
              loadError = "Xaml-file leeg of niet leesbaar:" + pad;
              data.CreateError(configNode, attrib, loadError, configPad, enumSeverity.Error);
            }
            else
            {
              CheckXamlCode(pad, xamlCode, configNode, attrib, configPad, data);
            }
          }
        }
        data.RegisterXamlBestand(configNode, attrib.AttribuutName, configPad, pad, loadError);
      }
    }

    public static void CheckBestandOfDir(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // Like CheckBestand, but a directory is accepted as well; only when neither exists and no
      // image conversion applies is an Error stored.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string pad = GetPad(configNode, attrib, data);
        if (!TestPad(pad, enumPadSoort.FileOfDir, data))
        {
          if (!TryConvert(pad, configNode, attrib, data))
          {
            data.CreateError(configNode, attrib, "Geen file of directory: " + pad, configPad, enumSeverity.Error);
          }
        }
      }
    }

    /// <summary>
    /// Variant for a ready-made path: no conversion is tried, and the Error is tied to the element
    /// with an empty attribute name.
    /// </summary>
    public static void CheckBestandOfDir(string pad, XmlElement configNode, CheckData data)
    {
      if (pad != string.Empty)
      {
        if (!TestPad(pad, enumPadSoort.FileOfDir, data))
        {
          string msg = "File of directory bestaat niet: \"" + pad + "\"";
          data.CreateError(configNode, configNode.LocalName, "", msg, "", enumSeverity.Error);
        }
      }
    }

    public static void CheckDir(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      // Unlike CheckPlaatjesDir, only a value written in the configuration is checked, because the
      // fallback passed to GetStringAttribute is empty; the tested path is the one GetPad
      // resolves.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (configPad != string.Empty)
      {
        string pad = configPad == string.Empty ? attrib.DefaultValue : configPad;
        pad = GetPad(configNode, attrib, data);
        if (!TestPad(pad, enumPadSoort.Dir, data))
        {
          data.CreateError(configNode, attrib, "Directory niet gevonden: " + pad, configPad, enumSeverity.Error);
        }
      }
    }

    public static void CheckBelDir(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      // Checked only when the attribute is written in the configuration. After the directory is
      // found, the bel definition and its files are registered.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (configPad != string.Empty)
      {
        string pad = configPad == string.Empty ? attrib.DefaultValue : configPad;
        pad = GetPad(configNode, attrib, data);
        if (!TestPad(pad, enumPadSoort.Dir, data))
        {
          data.CreateError(configNode, attrib, "Beldirectory niet gevonden: " + pad, configPad, enumSeverity.Error);
        }
        else
        {
          // The definition is looked for next to the directory: for ".../Bel1" the file
          // ".../Bel1.xml". When it exists, "Bel1.xml" is registered as its name, otherwise an
          // empty string, which the log shows as "<geen>".
          string belDefPad = System.IO.Path.ChangeExtension(pad, ".xml");
          string subDirNaam = TestPad(belDefPad, enumPadSoort.File, data) ? System.IO.Path.ChangeExtension(System.IO.Path.GetFileNameWithoutExtension(pad), ".xml") : "";
          data.RegisterBelDir(configPad, subDirNaam);

          // Images in the directory are registered as used paths; every other file is registered
          // as unexpected and appears under "Onverwachte bestanden" in the log.
          string[] padden = ObraroDirectory.GetFiles(pad);
          foreach (string p in padden)
          {
            if (Lib.Images.IsPlaatje(p))
            {
              data.RegisterConfigPad(p, true, false);
            }
            else
            {
              data.RegisterOnverwachteFile(p);
            }
          }
        }
      }
    }

    public static void CheckPlaatjesDir(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      // Uses the metadata default when the attribute is absent, so a default directory is also
      // checked and its files inventoried.
      string configPad = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, attrib.DefaultValue);
      if (configPad != string.Empty)
      {
        string pad = configPad == string.Empty ? attrib.DefaultValue : configPad;
        pad = GetPad(configNode, attrib, data);
        if (!TestPad(pad, enumPadSoort.Dir, data))
        {
          data.CreateError(configNode, attrib, "Directory niet gevonden: " + pad, configPad, enumSeverity.Error);
        }
        else
        {
          // Marks the directory as used in the configuration, then registers its files like
          // CheckBelDir: images as used paths, other files as unexpected.
          data.NoteerPlaatjesDirGebruiktInConfig(pad);

          string[] padden = ObraroDirectory.GetFiles(pad);
          foreach (string p in padden)
          {
            if (Lib.Images.IsPlaatje(p))
            {
              data.RegisterConfigPad(p, true, false);
            }
            else
            {
              data.RegisterOnverwachteFile(p);
            }
          }
        }
      }
    }


    /// <summary>
    /// Uses the element name of the metadata parent and the attribute name to address the attribute
    /// to rewrite.
    /// </summary>
    private static bool TryConvert(string pad, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      return TryConvert(pad, configNode, attrib.Parent.NodeName, attrib.AttribuutName, data);
    }

    private static bool TryConvert(string configPad, XmlElement configNode, string nodeName, string attributeName, CheckData data)
    {
      // Only an image path with an alternative-format file can be converted. The attribute keeps
      // its text with only the extension changed, e.g. "img/a.png" becomes "img/a.jpg" when the
      // alternative is a .jpg. The change is made in configRoot itself and registered, which is
      // why the working copy is saved again later.
      bool result = false;
      if ((configPad != string.Empty) && Lib.Images.IsPlaatje(configPad))
      {
        string altPad = Lib.Images.GetPadAlternatiefFormaat(configPad);
        if (altPad != string.Empty)
        {
          string ext = System.IO.Path.GetExtension(altPad);
          string origNamePlaataje = XmlHelper.GetStringAttribute(configNode, attributeName, string.Empty);
          string aangepsteNaamPlaatje = System.IO.Path.ChangeExtension(origNamePlaataje, ext);
          configNode.SetAttribute(attributeName, aangepsteNaamPlaatje);
          data.RegisterConversie(configPad, altPad, nodeName, attributeName);
          result = true;
        }
      }
      return result;
    }

    public static bool TestPad(string pad, enumPadSoort padType, CheckData data)
    {
      // File tests only files, Dir only directories, and FileOfDir tries a file first, then a
      // directory. Each non-empty path is registered with its result, which feeds the used and
      // missing file lists of the log. An empty path returns false and is not registered.
      bool result = false;
      bool isDir = false;
      if (pad != string.Empty)
      {
        if ((padType != enumPadSoort.Dir) && ObraroFile.Exists(pad))
        {
          result = true;
          isDir = false;
        }
        else if ((padType != enumPadSoort.File) && ObraroDirectory.Exists(pad))
        {
          result = true;
          isDir = true;
        }
        else
        {
          result = false;
        }
        data.RegisterConfigPad(pad, result, isDir);
      }

      return result;
    }

    private static string GetPad(XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // Without a CheckData the result stays empty, and TestPad then returns false.
      string result = string.Empty;
      if (data != null)
      {
        result = data.AppInfo.GetPad(configNode, attrib);
      }
      return result;
    }

    #endregion

    #region check config verwerking

    private static void ReportLogDirectory(CheckData data, bool created)
    {
      // Adds two Acties entries: a heading that depends on whether the directory was created, and
      // the indented path.
      string state = created ? "Log directory is gecreeerd:" : "Log directorie gevonden:";
      data.Acties.Add(state);
      state = cActieIndent + data.PadLogDir;
      data.Acties.Add(state);
    }

    public static void ReportConfig(CheckData data)
    {
      // Records which configuration file the run reports on; the path comes from StartupPars, not
      // from the element being checked.
      if (data != null)
      {
        string msg = "Analyse wordt uitgevoerd op (een kopie van) de config:";
        data.Acties.Add(msg);
        msg = cActieIndent + StartupPars.ConfigFilePad;
        data.Acties.Add(msg);
      }
    }

    private static string InventSchemaFile(CheckData data)
    {
      // Only reports whether the schema file exists; the path is returned, while CheckSchemaVersie
      // reads the same StartupPars value again on its own.
      string schemaFilePad = StartupPars.SchemaFilePad;
      string msg = File.Exists(schemaFilePad) ? "Schema-file gevonden: " : "Schema-file ontbreekt:";
      data.Acties.Add(msg);
      msg = cActieIndent + schemaFilePad;
      data.Acties.Add(msg);
      return schemaFilePad;
    }

    private static XmlElement RemoveSchemaFromXml(XmlElement configRoot, CheckData data)
    {
      XmlElement result = configRoot;
      if (configRoot != null)
      {
        // Read before the removal so the Acties message reflects the original tree.
        bool has = XmlHelper.HasSchema(configRoot);
        result = XmlHelper.RemoveSchemaFromXml(configRoot);
        string msg = (has) ? "Schema attributen verwijderd uit kopie van de config-file." : "Geen schema attributen gevonden in de config-file.";
        data.Acties.Add(msg);
      }

      return result;
    }

    private static void InsertIncludes(XmlElement configRoot, CheckData data)
    {
      if (configRoot != null)
      {
        // The include list is gathered before insertion; duplicates stay in the list so the log
        // can show how often each file was used.
        List<string> includes = InventIncludes(configRoot);
        bool doen = includes.Count() != 0;
        if (doen)
        {
          XmlHelper.InsertIncludes(configRoot, true);
        }
        data.RegisterIncludes(includes);
        string msg = (!doen) ? "Geen include nodes gevonden." : "Verwerkte includes: " + includes.Count().ToString();
        data.Acties.Add(msg);
      }
    }

    private static void InjectTemplates(XmlElement configRoot, CheckData data)
    {
      if (configRoot != null)
      {
        // Only Template elements directly under the root are counted; the count appears in the
        // Acties message.
        int nrNodes = configRoot.SelectNodes("Template").Count;
        bool doen = nrNodes != 0;
        if (doen)
        {
          Injector.InjectTemplates(configRoot);
        }
        string msg = (!doen) ? "Geen template nodes gevonden." : "Verwerkte templates: " + nrNodes.ToString();
        data.Acties.Add(msg);
      }
    }

    private static List<string> InventIncludes(XmlElement root)
    {
      List<string> includeList = new List<string>();
      // ".//Include" finds Include elements at any depth; an empty or absent File attribute is
      // skipped.
      XmlNodeList nodeList = root.SelectNodes(".//Include");
      foreach (XmlNode child in nodeList)
      {
        string padenOrig = XmlHelper.GetStringAttribute(child, "File", string.Empty);
        if (padenOrig != string.Empty)
        {
          includeList.Add(padenOrig);
        }
      }
      return includeList;
    }

    private static void SchrijfConversies(XmlElement configRoot, CheckData data)
    {
      if (configRoot != null)
      {
        if (data.GeconverteerdeAttributen.Count() > 0)
        {
          // The directory info is taken off before saving and put back afterwards, so the file on
          // disk lacks it while the in-memory tree keeps it for the remaining steps.
          string curDir = XmlHelper.GetCurDir(configRoot);
          XmlHelper.RemoveCurDirInfo(configRoot);
          XmlHelper.SaveDocument(data.PadWerkConfig, configRoot);
          XmlHelper.WriteCurDirInfo(configRoot, curDir);
          string msg = "Kopie nogmaals gesaved i.v.m. uitgevoerde plaatje conversies:";
          data.Acties.Add(msg);
          msg = cActieIndent + data.PadWerkConfig;
          data.Acties.Add(msg);
        }
      }
    }


    private static void MaakEnSchrijfPlatteConfig(XmlElement configRoot, CheckData data, MetaConfigNode metaNode)
    {
      if (configRoot != null)
      {
        // The existence test comes before saving, so the message can say whether the flat config
        // was created or overwritten.
        string padPlatteConfig = data.PadPlatteConfig;
        bool exists = File.Exists(padPlatteConfig);
        // Neither the directory info nor the changes of DefaultRemover.CleanNode are undone, so
        // configRoot stays in its flat form after this call.
        XmlHelper.RemoveCurDirInfo(configRoot);
        DefaultRemover.CleanNode(configRoot, metaNode); // inlining en expr-vervanging
        XmlHelper.SaveDocument(data.PadPlatteConfig, configRoot);
        string msg = "Platte-config (default-definities, constante-expressies, templates en/of includes verwerkt) ";
        msg += (exists) ? "overschreven." : "gecreeerd.";
        data.Acties.Add(msg);
        msg = cActieIndent + data.PadPlatteConfig;
        data.Acties.Add(msg);
      }
    }

    private static void SchrijfWerkConfig(XmlElement configRoot, CheckData data)
    {
      if (configRoot != null)
      {
        // Same save sequence as SchrijfConversies; afterwards the saved file is loaded into the
        // navigator of CheckData, and the message says whether it was created or overwritten.
        string padWerkConfig = data.PadWerkConfig;
        bool exists = File.Exists(data.PadWerkConfig);
        string curDir = XmlHelper.GetCurDir(configRoot);
        XmlHelper.RemoveCurDirInfo(configRoot);
        XmlHelper.SaveDocument(padWerkConfig, configRoot);
        XmlHelper.WriteCurDirInfo(configRoot, curDir);

        data.InitNavigator(padWerkConfig);
        string msg = "Kopie van de config (met include-files geimporteerd) ";
        msg += (exists) ? "overschreven:" : "gecreeerd:";
        data.Acties.Add(msg);
        msg = cActieIndent + padWerkConfig;
        data.Acties.Add(msg);
      }
    }


    private static MetaConfigNode InventAppAtributes(CheckData data)
    {
      // The metadata tree comes from Inventor; the executable path is logged as its source.
      MetaConfigNode metaRoot = Inventor.GetConfigRoot();
      string msg = "Applicatie attributen geinventariseerd van: ";
      data.Acties.Add(msg);
      msg = cActieIndent + StartupPars.ExeFilePad;
      data.Acties.Add(msg);
      return metaRoot;
    }

    private static void TelErrors(CheckData data)
    {
      string msg = "Config geanalyseerd. Resultaat:";
      data.Acties.Add(msg);
      // One line per enumSeverity name, counted by CheckData.TelErrors; conversions are the sum of
      // the dictionary values, e.g. values 2 and 1 give 3.
      string[] names = Enum.GetNames(typeof(enumSeverity));
      foreach (string name in names)
      {
        int cnt = data.TelErrors(name);
        msg = cActieIndent + "Aantal " + name + "s: " + cnt.ToString();
        data.Acties.Add(msg);
      }
      int conversions = data.GeconverteerdeAttributen.Select(x=> x.Value).Sum();
      msg = cActieIndent + "Aantal plaatje conversies: " + conversions.ToString();
      data.Acties.Add(msg);
    }

    private static void SchrijfRuweData(CheckData data)
    {
      // Saves the error bag of CheckData as XML to PadScanData and reports the path in Acties.
      string padRuweData = data.PadScanData;
      XmlHelper.SaveDocument(padRuweData, data.ErrorBag);

      string msg = "Ruwe data (errors in xml-formaat) opgeslagen: ";
      data.Acties.Add(msg);
      msg = cActieIndent + padRuweData;
      data.Acties.Add(msg);
    }

    private static void SaveCleanConfig(XmlElement root, MetaConfigNode metaRoot, CheckData data)
    {
      try
      {
        // The tree is copied through OuterXml and parsed again, so removing the directory info and
        // renaming attributes only affect the copy written to PadCleanConfig.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(root.OuterXml);
        XmlHelper.RemoveCurDirInfo(xmlDoc.DocumentElement);
        CleanNode(xmlDoc.DocumentElement, metaRoot);

        string padCleanConfig = data.PadCleanConfig;
        bool exists = File.Exists(padCleanConfig);
        Lib.WriteXml(padCleanConfig, xmlDoc);
        string msg = "Schone config (plaatjes juiste extensie, geen onbekende attributen, geen schema definitie) ";
        msg += (exists) ? "overschreven: " : "gecreeerd:";
        data.Acties.Add(msg);
        msg = cActieIndent + padCleanConfig;
        data.Acties.Add(msg);
      }
      catch (Exception e)
      {
        string error = e.Message;
      }
    }

    private static void CleanNode(XmlElement configNode, MetaConfigNode metaNode)
    {
      // Attributes are renamed before the recursion; the walk follows the metadata like CheckNode,
      // so elements without a metadata entry keep all their attributes.
      RenameUnknownAttribs(configNode, metaNode);
      foreach (var childMetaNode in metaNode.Children)
      {
        XmlNodeList childConfigNodes = configNode.SelectNodes(childMetaNode.NodeName);
        foreach (XmlElement childConfigNode in childConfigNodes)
        {
          XmlElement childConfigElement = childConfigNode as XmlElement;
          CleanNode(childConfigNode, childMetaNode);
        }
      }
    }

    private static bool IsAttribuutComment(string attributeName)
    {
      // Case-insensitive prefix test: "rem-Kleur" and "REM-Kleur" give true, and a name shorter
      // than the prefix, such as "re", gives false.
      bool result = false;
      if (!string.IsNullOrEmpty(attributeName))
      {
        if (attributeName.Length >= _commentPrefix.Length)
        {
          result = (attributeName.Substring(0, _commentPrefix.Length).ToLower() == _commentPrefix.ToLower());
        }
      }
      return result;
    }

    private static void AddCommentPrefix(XmlElement configNode, string naam)
    {
      // SetAttribute adds the new name at the end; moving it in front of the original and then
      // removing the original keeps the attribute order. Example: a="1" X="2" b="3" becomes a="1"
      // rem-X="2" b="3".
      XmlAttribute attrib = GetAttribuut(configNode, naam);
      if (attrib != null)
      {
        string value = XmlHelper.GetStringAttribute(configNode, naam, string.Empty);
        string newName = _commentPrefix + naam;
        configNode.SetAttribute(newName, value);
        XmlAttribute newAttrib = GetAttribuut(configNode, newName);
        if (newAttrib != null)
        {
          configNode.Attributes.Remove(newAttrib);
          configNode.Attributes.InsertBefore(newAttrib, attrib);
          configNode.Attributes.Remove(attrib);
        }
      }
    }

    private static XmlAttribute GetAttribuut(XmlElement node, string name)
    {
      // Linear search on the qualified Name; returns the first match, or null when the element has
      // no such attribute.
      XmlAttribute result = null;
      int nr = node.Attributes.Count;
      int index = -1;
      while (index < nr - 1 && result == null)
      {
        index++;
        XmlAttribute attribute = node.Attributes[index];
        if (attribute.Name == name)
        {
          result = attribute;
        }
      }
      return result;
    }


    private static void RenameUnknownAttribs(XmlElement configNode, MetaConfigNode curNode)
    {
      // eerst bekijken of alle attributen kunnen worden (globaal) geidentificeerd.

      if (configNode != null)
      {
        // The names are copied to a list first because AddCommentPrefix changes the attribute
        // collection during the loop.
        List<string> attributes = configNode.Attributes.Cast<XmlAttribute>().Select(n => n.Name).ToList();
        foreach (string attributName in attributes)
        {
          // Already prefixed attributes are skipped, so a second run never adds the prefix twice.
          if (IsAttribuutComment(attributName))
          {
            // niks doen
          }
          else if (attributName.Contains("_"))
          {
            string[] arr = attributName.Split('_');
            if (arr.Count() == 2)
            {
              string childNodeName = arr[0];
              string childAttribName = arr[1];
              if (!curNode.HasChildWithAttribuut(childNodeName, childAttribName))
              {
                AddCommentPrefix(configNode, attributName);
              }
            }
            else
            {
              // A name with two or more underscores is renamed, where CheckUnknownAttribs reports
              // it as an Error.
              AddCommentPrefix(configNode, attributName);
            }
          }
          else
          {
            if (!curNode.HasAttrib(attributName))
            {
              AddCommentPrefix(configNode, attributName);
            }
          }

        }
      }
    }


    private static void InventGeluidsCodes(XmlElement configRoot, CheckData data)
    {
      // The code list comes from XmlHelper alone; configRoot is not read here.
      List<string> lijst = XmlHelper.GetGeluidCodeLijst();
      data.RegisterGeluidCodes(lijst);
    }

    private static string QuickFixNietGebruiktGeluidscodes(CheckData data)
    {
      // Builds a Geluiden skeleton with one Geluid per undefined code and an empty GeluidFile
      // Naam; WriteLogHeader prints it under the quickfix heading.
      IEnumerable<string> codes = data.NietGedefinieerdeGeluidCodes;
      System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
      var fileelt = xmlDoc.CreateElement("Geluiden");
      xmlDoc.AppendChild(fileelt);


      foreach (string code in codes)
      {
        var geluidelt = xmlDoc.CreateElement("Geluid");
        geluidelt.SetAttribute("Code", code);
        fileelt.AppendChild(geluidelt);
        var gluiFileElt = xmlDoc.CreateElement("GeluidFile");
        gluiFileElt.SetAttribute("Naam", string.Empty);
        geluidelt.AppendChild(gluiFileElt);
      }

      string result = Lib.BeautifyXml(xmlDoc);
      return result;
    }

    private static void CheckInvoerPad(XmlElement rootNode, CheckData data)
    {
      // The directory is DataDir combined with DefInvoerPad.InvoerPadDir; nothing is checked when
      // it does not exist.
      string invoerPadDir = System.IO.Path.Combine(StartupPars.DataDir, DefInvoerPad.InvoerPadDir);
      if (ObraroDirectory.Exists(invoerPadDir))
      {
        string fileInvoerPad = XmlHelper.GetPadInDir(DefInvoerPad.cFileInvoerPadXml, invoerPadDir);
        if (ObraroFile.Exists(fileInvoerPad))
        {
          string msg = "Controleer of migratie van invoepad nodig is. Obsolete invoerpad bestand gevonden: " + fileInvoerPad;
          data.CreateError(msg, enumSeverity.Warning);
        }
      }
    }

    private static void CheckHerhalingIDs(System.Xml.XmlElement rootNode, CheckData data)
    {
      InventHerhalingIDs(rootNode, data);
      InventHerhalingVerwijzingen(rootNode, data);
    }

    private static void InventHerhalingIDs(System.Xml.XmlElement rootNode, CheckData data)
    {
      if (rootNode != null)
      {
        // Only the path Sectie/Herhalingen/Herhaling directly under the root is searched; elements
        // without an ID attribute are skipped.
        XmlNodeList nodeList = rootNode.SelectNodes("Sectie/Herhalingen/Herhaling");
        foreach (XmlElement element in nodeList)
        {
          if (element.HasAttribute("ID"))
          {
            string id = element.GetAttribute("ID");
            data.RegisterHerhalingID(element, id);
          }
        }
      }
    }

    private static void InventHerhalingVerwijzingen(System.Xml.XmlElement rootNode, CheckData data)
    {
      if (rootNode != null)
      {
        // "//Voorwerp" searches the whole document. For each KnopActie action string, the last
        // VolgendeHerhalingID item is taken and its first parameter registered as a reference,
        // when non-empty.
        XmlNodeList nodeList = rootNode.SelectNodes("//Voorwerp");
        foreach (XmlElement element in nodeList)
        {
          string value = XmlHelper.GetStringAttribute(element, "KnopActie", string.Empty);
          ActionString actionString = ActionString.Create<enumAppActie>(value);
          if (actionString != null)
          {
            ActionStringItem item = actionString.GetLastItem<enumAppActie>(enumAppActie.VolgendeHerhalingID);
            if (item != null)
            {
              string id = item.GetParValue(0, string.Empty);
              if (id != string.Empty)
              {
                data.RegisterHerhalingVerwijzing(element, id);
              }
            }
          }
        }
      }
    }

    #endregion

    #region Messages
    private static string MsgAttribuutVerplicht(MetaAtribNode attrib)
    {
      // The message builders only format text; the overloads on MetaAtribNode pass on
      // AttribuutName.
      return MsgAttribuutVerplicht(attrib.AttribuutName);
    }

    private static string MsgAttribuutVerplicht(string attribuutNaam)
    {
      return "Attribuut \"" + attribuutNaam + "\" is verplicht, niet gevonden.";
    }

    private static string MsgAttribuutUniek(MetaAtribNode attrib)
    {
      return MsgAttribuutUniek(attrib.AttribuutName);
    }

    private static string MsgAttribuutUniek(string attribuutNaam)
    {
      return "Attribuut \"" + attribuutNaam + "\" moet uniek zijn, is al eerder gebruikt.";
    }

    private static string MsgAttribuutFK(MetaAtribNode attrib)
    {
      return MsgAttribuutFK(attrib.AttribuutName);
    }

    private static string MsgAttribuutFK(string attribuutNaam)
    {
      return "Attribuut \"" + attribuutNaam + "\" verwijst naar een niet bestaande node.";
    }

    private static string MsgDoubleGeenInteger(MetaAtribNode attrib)
    {
      return "Geen integer, maar double. De waarde \"" + attrib.AttribuutName + "\" wordt naar beneden afgerond.";
    }

    private static string MsgGeenBoolean(MetaAtribNode attrib)
    {
      return "De waarde voor attribuut \"" + attrib.AttribuutName + "\" is geen geldige boolean (true/false/etc).";
    }

    private static string MsgGeenCoordinaat(MetaAtribNode attrib)
    {
      return "De waarde voor attribuut \"" + attrib.AttribuutName + "\" is geen geldige coordinaat (double, 50W, 20H, etc.).";
    }

    private static string MsgGeenSize(MetaAtribNode attrib)
    {
      return "De waarde voor attribuut \"" + attrib.AttribuutName + "\" is geen geldige size (double, 50W, 20H, etc.).";
    }

    private static string MsgOngeldigeGeluidsCode(string value)
    {
      return "Geluidscode \"" + value + "\" bestaat niet. Zie node Geluiden.";
    }

    private static string MsgOngeldigeSpelBelCode(string value)
    {
      return "Er bestaat geen belanimatie voor de code \"" + value + "\".";
    }

    private static string MsgOngeldigeSpelTellerBasisID(string value)
    {
      return "Er bestaat geen spelteller met basisID \"" + value + "\".";
    }
    #endregion

    private static void CheckNodeControleFuncs(XmlElement configNode, MetaConfigNode curNode, CheckData data)
    {
      // Node control functions take the element, the metadata node and the CheckData; a non-empty
      // string becomes an Error that is not tied to a node.
      if (configNode != null)
      {
        List<MethodInfo> methodInfos = curNode.ControleFuncs;
        foreach (var methodInfo in methodInfos)
        {
          string result = methodInfo.Invoke(null, new object[] { configNode, curNode, data }) as string;
          if (result != null && result != string.Empty)
          {
            data.CreateError(result, enumSeverity.Error);
          }
        }
      }
    }

    private static void CheckUnknownChilds(XmlElement configNode, MetaConfigNode curNode, CheckData data)
    {
      if (configNode != null)
      {
        // Only element children are tested; text, comment and other nodes are ignored. An element
        // whose LocalName has no metadata child gives an Error on the parent.
        foreach (var configChild in configNode.ChildNodes)
        {
          System.Xml.XmlElement childNode = configChild as System.Xml.XmlElement;
          if (childNode != null)
          {
            string childName = childNode.LocalName;
            if (!curNode.HasChild(childName))
            {
              string msg = "Onverwacht kind: " + childName;
              data.CreateError(configNode, curNode, msg, enumSeverity.Error);
            }
          }
        }
      }
    }

    private static void CheckCardinaliteit(XmlElement configNode, MetaConfigNode curNode, MetaConfigNode childNode, CheckData data)
    {
      // Skipped for sections that XmlHelper.IsSectieMetEnkelLegeHerhaling accepts. Onbepaald has
      // no limit, NulOfEen allows at most 1, PreciesEen exactly 1, and EenOfMeer at least 1.
      // Example: 2 children under NulOfEen give the message "2 subnodes met tag ... Maximum is 1".
      if (configNode != null && !XmlHelper.IsSectieMetEnkelLegeHerhaling(configNode))
      {
        string msg = string.Empty;
        int count = configNode.SelectNodes(childNode.NodeName).Count;
        if (childNode.Cardinaliteit == enumKardinaliteit.Onbepaald)
        {
          // geen testen nodig
        }
        else if (childNode.Cardinaliteit == enumKardinaliteit.NulOfEen)
        {
          if (count > 1)
          {
            msg = count.ToString() + " subnodes met tag \"" + childNode.NodeName + "\". Maximum is 1. (kardinaliteit = " + enumKardinaliteit.NulOfEen.ToString() + ")";
            data.CreateError(configNode, curNode, msg, enumSeverity.Error);
          }
        }
        else if (childNode.Cardinaliteit == enumKardinaliteit.PreciesEen)
        {
          if (count < 1)
          {
            msg = "Geen subnode gevonden met de tag \"" + childNode.NodeName + "\". (kardinaliteit = " + enumKardinaliteit.PreciesEen.ToString() + ")";
            data.CreateError(configNode, curNode, msg, enumSeverity.Error);
          }
          if (count > 1)
          {
            msg = count.ToString() + " subnodes met tag \"" + childNode.NodeName + "\". Maximum is 1. (kardinaliteit = " + enumKardinaliteit.PreciesEen.ToString() + ")";
            data.CreateError(configNode, curNode, msg, enumSeverity.Error);
          }
        }
        else if (childNode.Cardinaliteit == enumKardinaliteit.EenOfMeer)
        {
          if (count < 1)
          {
            msg = "Geen subnode gevonden met de tag \"" + childNode.NodeName + "\". (kardinaliteit = " + enumKardinaliteit.EenOfMeer.ToString() + ")";
            data.CreateError(configNode, curNode, msg, enumSeverity.Error);
          }
        }

      }
    }

    private static void CheckObsolete(XmlElement configNode, MetaConfigNode metaNode, CheckData data)
    {
      // An obsolete node is always an Error, while an obsolete attribute uses the severity set in
      // its metadata.
      if (metaNode.Obsolete)
      {
        data.CreateError(configNode, metaNode, "Obsolete node gevonden: " + metaNode.Uitleg, enumSeverity.Error);
      }
    }

    private static void CheckPopUpImageCalls(XmlElement configNode, MetaConfigNode metaNode, MetaAtribNode attrib, CheckData data)
    {
      string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
      if (value != string.Empty)
      {
        // Each '|'-separated call is checked on its own, so one value can produce errors for
        // several calls.
        string[] arr = value.Split('|');
        foreach (string popupCall in arr)
        {
          CheckPopUpImageCall(popupCall, configNode, attrib, data);
        }
      }
    }

    public static void CheckPopUpImageCall(string popupCall, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // A call with no readable ID is skipped without a message; only a pop-up that exists gets
      // the argument count, counter and image checks.
      string id = PopUpImageItem.GetIDfromCallString(popupCall);
      if (!string.IsNullOrEmpty(id))
      {
        XmlNode popUpImageNode = CheckExistsAndGetPopUpImage(id, configNode, attrib, data);
        if (popUpImageNode != null)
        {
          CheckPopUpImageCallArgTal(popupCall, popUpImageNode, configNode, attrib, data);
          CheckPopUpImageCallTellerArgs(popupCall, popUpImageNode, configNode, attrib, data);
          CheckPopUpImagePlaatje(popupCall, popUpImageNode, configNode, attrib, data);
        }
      }
    }

    private static XmlNode CheckExistsAndGetPopUpImage(string id, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      XmlNode result = null;
      if (!String.IsNullOrEmpty(id))
      {
        // RegistreerPopUpImageVerwijzing records the reference and returns the pop-up node, or
        // null when the ID is unknown, which gives the Error.
        result = data.RegistreerPopUpImageVerwijzing(configNode, id);
        if (result == null)
        {
          string msg = "Er bestaat geen popup-image voor het ID \"" + id + "\".";
          string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
          data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
        }
      }
      return result;
    }

    /// <summary>
    /// Rebuilds the pop-up from its recorded raw text with the call's arguments and checks the
    /// image path that results. Calls without arguments, or pop-ups without raw text, are skipped.
    /// A conversion rewrites the Plaatje attribute of the pop-up node, not the call.
    /// </summary>
    private static void CheckPopUpImagePlaatje(string popUpImageCall, XmlNode popUpImageNode, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string[] arr = PopUpImageItem.GetParListFromCallString(popUpImageCall);
      if (arr.Length > 0)
      {
        string popUpImageRawText = data.GetPopUpImageRawText(popUpImageNode);
        if (!String.IsNullOrEmpty(popUpImageRawText))
        {
          DefPopUpImage def = new DefPopUpImage(popUpImageNode);
          string pad1 = def.Plaatje;
          // After ProcessParValues with the call's arguments and the recorded text, def.Plaatje is
          // read again; that second path is what gets tested and converted.
          def.ProcessParValues(arr, null, popUpImageRawText);
          string pad2 = def.Plaatje;

          if (!TestPad(pad2, enumPadSoort.File, data))
          {
            if (!TryConvert(pad2, (XmlElement)popUpImageNode, DefPopUpImage.ndPopUpImage, DefPopUpImage.attPlaatje, data))
            {
              string msg = "Aanroep " + Lib.Kootjes(popUpImageCall) + " genereert een PopUpImage met het niet bestaande plaatje: " + pad2;
              string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
              data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
            }
          }
        }
      }
    }

    private static void CheckPopUpImageCallArgTal(string popUpImageCall, XmlNode popUpImageNode, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string[] arr = PopUpImageItem.GetParListFromCallString(popUpImageCall);
      DefPopUpImage def = new DefPopUpImage(popUpImageNode);
      // A mismatch is only a Warning. Example: a pop-up with 2 parameters called with 3 arguments
      // gives the message with 3 and 2.
      if (def.Pars.Count() != arr.Count())
      {
        string msg = "Aanroep " + Lib.Kootjes(popUpImageCall) + " heeft " + arr.Count().ToString() + " argumenten, terwijl er " + def.Pars.Count().ToString() + " verwacht worden.";
        string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
        data.CreateError(configNode, attrib, msg, value, enumSeverity.Warning);
      }
    }


    private static void CheckPopUpImageCallTellerArgs(string popUpImageCall, XmlNode popUpImageNode, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      string[] arr = PopUpImageItem.GetParListFromCallString(popUpImageCall);
      DefPopUpImage def = new DefPopUpImage(popUpImageNode);
      int i = -1;
      // Positions run up to the shorter of the two lists, so surplus arguments or parameters are
      // not checked here; the count is handled by CheckPopUpImageCallArgTal.
      while (i < arr.Length - 1 && i < def.Pars.Count() - 1)
      {
        i++;
        DefPopUpImagePar defPar = def.Pars[i];
        if (defPar.ParSoort == enumPopUpItemParSoort.tellerID)
        {
          string tellerID = arr[i];
          CheckPopUpImageCallTellerArg(tellerID, popUpImageCall, def, configNode, attrib, data);
        }
        else if (defPar.ParSoort == enumPopUpItemParSoort.keuzeTeller)
        {
          string tellerID = arr[i];
          CheckPopUpImageCallKeuzeTellerArg(tellerID, popUpImageCall, def, configNode, attrib, data);
        }
      }
    }

    private static void CheckPopUpImageCallTellerArg(string arg, string popUpImageCall, DefPopUpImage def, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // An argument recognised as a counter field must name an existing spelteller that has at
      // least as many fields as the field index: index 3 with 2 fields fails, and index 2 with 2
      // fields passes. Any other argument is read as a counter ID that must be created somewhere.
      if (!string.IsNullOrEmpty(arg))
      {
        // een telLink kan ook ingevuld worden met een plaatje of andere statische string
        // dit controleren we hier niet, je moet het immers wel expliciet inhousen
        if (TellerManager.IsTellerVeld(arg))
        {
          int index = TellerManager.GetVeldIndex(arg);
          string tellerID = TellerManager.StripVeldIndex(arg);
          DefSpelTeller def2 = data.GetSpelTeller(tellerID, configNode);
          if (def2 == null)
          {
            string msg = "Het argument " + Lib.Kootjes(arg) + " in de call " + Lib.Kootjes(popUpImageCall) + " wordt geinterpreteerd als tellerveld, maar " + Lib.Kootjes(tellerID) + " is geen spelteller.";
            string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
          else
          {
            if (def2.Velden.Count() < index)
            {
              string msg = "Het argument " + Lib.Kootjes(arg) + " in de call " + Lib.Kootjes(popUpImageCall) + " wordt geinterpreteerd als tellerveld, maar er is geen veld voor veldnummer = " + index.ToString() + ".";
              string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
              data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
            }
          }
        }
        else
        {
          string tellerID = TellerManager.StripVeldIndex(arg);
          if (!data.TellerIsCreated(tellerID, configNode))
          {
            string msg = "Het argument " + Lib.Kootjes(arg) + " in de call " + Lib.Kootjes(popUpImageCall) + " wordt geinterpreteerd als teller ID, maar deze teller wordt nergens expliciet of impliciet gedefinieerd.";
            string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
        }
      }
    }

    private static void CheckPopUpImageCallKeuzeTellerArg(string arg, string popUpImageCall, DefPopUpImage def, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // The argument, stripped of any field index, must name an existing spelteller with at least
      // one field; otherwise an Error is stored.
      if (!string.IsNullOrEmpty(arg))
      {
        string teller = TellerManager.StripVeldIndex(arg);
        DefSpelTeller telDef = data.GetSpelTeller(teller, configNode);
        if (telDef != null)
        {
          if (telDef.Velden.Count() == 0)
          {
            string msg = "Het argument " + Lib.Kootjes(arg) + " in de call " + Lib.Kootjes(popUpImageCall) + " is een spelteller ZONDER velden. Dit zou er minimaal 1 moeten zijn.";
            string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
        }
        else
        {
          string msg = "Het argument " + Lib.Kootjes(arg) + " in de call " + Lib.Kootjes(popUpImageCall) + " is geen (bestaande) spelteller. Dit is wel vereist.";
          string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
          data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
        }
      }
    }

    private static void CheckRootNodes(System.Xml.XmlElement rootNode, CheckData data)
    {
      ProcessRootNodeCheckers(rootNode, data);
    }

    private static void CheckSectieNodes(System.Xml.XmlElement rootNode, CheckData data)
    {
      ProcessSectieCheckers(rootNode, data);
    }

    private static void ProcessRootNodeCheckers(System.Xml.XmlElement rootNode, CheckData data)
    {
      if (rootNode != null)
      {
        // Every non-interface type in the executing assembly that implements IRootNodeChecker is
        // created with its parameterless constructor. Types that cannot be created, and exceptions
        // from their Check, are passed over by the empty catch.
        Assembly assem = Assembly.GetExecutingAssembly();
        Type[] typeLijst = assem.GetTypes();
        foreach (Type cur in typeLijst)
        {
          if (typeof(IRootNodeChecker).IsAssignableFrom(cur))
          {
            if (!cur.IsInterface)
            {
              try
              {
                IRootNodeChecker instance = Activator.CreateInstance(cur) as IRootNodeChecker;
                if (instance != null)
                {
                  DoCheck(instance, rootNode, data);
                }
              }
              catch
              {
              }
            }
          }
        }
      }
    }

    private static void ProcessSectieCheckers(System.Xml.XmlElement rootNode, CheckData data)
    {
      if (rootNode != null)
      {
        // Same discovery as ProcessRootNodeCheckers, for ISectieChecker; each checker found is run
        // on every section.
        Assembly assem = Assembly.GetExecutingAssembly();
        Type[] typeLijst = assem.GetTypes();
        foreach (Type cur in typeLijst)
        {
          if (typeof(ISectieChecker).IsAssignableFrom(cur))
          {
            if (!cur.IsInterface)
            {
              try
              {
                ISectieChecker instance = Activator.CreateInstance(cur) as ISectieChecker;
                if (instance != null)
                {
                  DoCheck(instance, rootNode, data);
                }
              }
              catch
              {
              }
            }
          }
        }
      }
    }

    private static void DoCheck(ISectieChecker checker, System.Xml.XmlElement rootNode, CheckData data)
    {
      if (rootNode != null)
      {
        // Only Sectie elements directly under the root are checked; a non-empty remark becomes an
        // Error labelled "Sectie".
        XmlNodeList nodeList = rootNode.SelectNodes("Sectie");

        foreach (XmlNode node in nodeList)
        {
          System.Xml.XmlElement sectieElt = node as System.Xml.XmlElement;
          if (sectieElt != null)
          {
            string remarks = checker.Check(node);
            if ((remarks.IsNonEmptyString()))
            {
              data.CreateError(sectieElt, "Sectie", remarks, enumSeverity.Error);
            }
          }
        }
      }
    }

    private static void DoCheck(IRootNodeChecker checker, System.Xml.XmlElement rootNode, CheckData data )
    {
      if (rootNode != null)
      {
        // A root checker runs once on the whole tree and gets the CheckData; a non-empty remark
        // becomes an Error labelled "Oefening".
        string remarks = checker.Check(rootNode, data);
        if ((remarks.IsNonEmptyString()))
        {
          data.CreateError(rootNode, "Oefening", remarks, enumSeverity.Error);
        }
      }
    }

    public static void CheckTellerId(string tellerID, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // "*" always passes. An ID with a field index is rejected; any other ID must be created,
      // explicitly or implicitly, according to TellerIsCreated.
      if (!string.IsNullOrEmpty(tellerID))
      {
        if (tellerID != "*")  // wildcard teller altijd ok.
        {
          if (TellerManager.HasVeldIndex(tellerID))
          {
            string msg = "De teller ID " + Lib.Kootjes(tellerID) + " bevat een veldindex. Dit is niet toegestaan.";
            string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
          else
          {
            string basisTellerID = TellerManager.StripVeldIndex(tellerID);
            if (!data.TellerIsCreated(basisTellerID, configNode))
            {
              string msg = "Het teller ID " + Lib.Kootjes(tellerID) + " wordt nergens expliciet of impliciet gedefinieerd.";
              string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
              data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
            }
          }
        }
      }
    }

    public static void CheckTellerVeld(string tellerVeld, XmlElement configNode, MetaAtribNode attrib, CheckData data)
    {
      // The inverse of CheckTellerId: the value must carry a field index, name an existing
      // spelteller, and that spelteller needs at least as many fields as the index.
      if (!string.IsNullOrEmpty(tellerVeld))
      {
        if (!TellerManager.HasVeldIndex(tellerVeld))
        {
          string msg = "Dit tellerveld heeft geen veldindex. Dit is niet toegestaan.";
          string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
          data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
        }
        else
        {
          string tellerID = TellerManager.StripVeldIndex(tellerVeld);
          DefSpelTeller def2 = data.GetSpelTeller(tellerID, configNode);
          if (def2 == null)
          {
            string msg = "Geen spelteller gevonden die een teller met ID " + Lib.Kootjes(tellerID) + " genereert.";
            string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
            data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
          }
          else
          {
            int veldIndex = TellerManager.GetVeldIndex(tellerVeld);
            if (def2.Velden.Count() < veldIndex)
            {
              string msg = "De teller " + tellerID + " heeft geen veld voor veldnummer = " + veldIndex.ToString() + ".";
              string value = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, string.Empty);
              data.CreateError(configNode, attrib, msg, value, enumSeverity.Error);
            }
          }
        }
      }
    }

    public static void CheckVarianten(CheckData data)
    {
      // Files of the variant directory are only registered when VariantManager has such a
      // directory.
      if (!string.IsNullOrEmpty(VariantManager.VoorkeurDirPad))
      {
        NoteerFiles(data, VariantManager.VoorkeurDirPad);
      }
    }

    private static void NoteerFiles(CheckData data, string dir)
    {
      // Recursive: registers every file in the directory and in all its subdirectories, at any
      // depth.
      if (ObraroDirectory.Exists(dir))
      {
        string[] files = ObraroDirectory.GetFiles(dir);
        foreach (string file in files)
        {
          data.NoteerPadBestaat(file, enumCheckPadSoort.file);
        }

        string[] subdirs = ObraroDirectory.GetDirectories(dir);
        foreach (string subdir in subdirs)
        {
          NoteerFiles(data, subdir);
        }
      }
    }

    private static void CheckSchemaVersie(CheckData data)
    {
      // createSchemaNodig stays true when the schema file is missing or holds no version.
      // Otherwise the version read from the schema file is split into a description and a value,
      // and the value is compared for equality with SpelVersieNummer.
      string schemaFilePad = StartupPars.SchemaFilePad;
      string specifikatie = string.Empty;
      string value = string.Empty;

      bool gevonden = ObraroFile.Exists(schemaFilePad);
      bool createSchemaNodig = true;

      if (gevonden)
      {
        string evaluatieVersie = SchemaCreator.GetEvaluatieVersie(schemaFilePad);
        if (!string.IsNullOrEmpty(evaluatieVersie))
        {
          string[] arr = MetaAppInfo.SplitsEvaluatieVersie(evaluatieVersie);
          specifikatie = arr[0];
          value = arr[1];
          createSchemaNodig = !DoCheckVersiesGelijk(specifikatie, data.AppInfo.SpelVersieNummer);
        }
      }

      data.RegisterSchemaInfo(gevonden, specifikatie, value, createSchemaNodig);
    }

    private static void CheckVersie(XmlElement rootNode, CheckData data)
    {
      // ConfigVersie is stored only for the log; the migration decision uses the version returned
      // by Conversie.GetSpelVersie.
      string vullingVersie = XmlHelper.GetStringAttribute(rootNode, "ConfigVersie", string.Empty);
      data.VullingVersie = vullingVersie;

      string spelVersie = data.AppInfo.SpelVersieNummer;
      string configVersie = Conversie.GetSpelVersie(rootNode);
      string minVersie = data.AppInfo.DrempelVersie;
      // A configuration older than DrempelVersie is registered as needing migration (!ok).
      bool ok = DoCheckVersie(configVersie, minVersie);

      data.RegisterConversieInfo(rootNode);
      data.RegisterMigratieInfo(configVersie, spelVersie, minVersie, !ok);
    }

    private static bool DoCheckVersie(string configVersie, string minVersie)
    {
      bool result = true;  // nuttig default, want deze functie wordt vaak alleen in debuging gebruikt, en dan zijn lege inputs legio.
      // Compares component by component as numbers after removing every character other than
      // digits and dots; missing components count as 0. Example: "4.2" against minimum "4.10.1"
      // gives 2 < 10, so false; "4.0" against "4" gives true.
      if (minVersie != string.Empty)
      {
        string version = GetNummerDeel(configVersie);
        string min = GetNummerDeel(minVersie);
        double[] vElems = version.Split('.').Where(x => x != "").Select(y => XmlHelper.GetDoubleValue(y, 0)).ToArray();
        double[] minElems = min.Split('.').Where(x => x != "").Select(y => XmlHelper.GetDoubleValue(y, 0)).ToArray();
        bool gedaan = false;
        int nr = Math.Max(vElems.Length, minElems.Length);
        int index = -1;
        while (index < nr - 1 && !gedaan)
        {
          index++;
          double v = index < vElems.Length ? vElems[index] : 0;
          double m = index < minElems.Length ? minElems[index] : 0;
          if (v > m)
          {
            result = true;
            gedaan = true;
          }
          else if (v < m)
          {
            result = false;
            gedaan = true;
          }
          else
          {
            // test volgende onderverdeling
          }
        }
      }
      return result;
    }

    private static bool DoCheckVersiesGelijk(string versieA, string versieB)
    {
      // Equality with the same normalisation: "4.1" equals "4.1.0" because missing components
      // count as 0. An empty versieB returns true.
      bool result = true;
      if (versieB != string.Empty)
      {
        string version = GetNummerDeel(versieA);
        string min = GetNummerDeel(versieB);
        double[] vElems = version.Split('.').Where(x => x != "").Select(y => XmlHelper.GetDoubleValue(y, 0)).ToArray();
        double[] minElems = min.Split('.').Where(x => x != "").Select(y => XmlHelper.GetDoubleValue(y, 0)).ToArray();
        bool gedaan = false;
        int nr = Math.Max(vElems.Length, minElems.Length);
        int index = -1;
        while (index < nr - 1 && !gedaan)
        {
          index++;
          double v = index < vElems.Length ? vElems[index] : 0;
          double m = index < minElems.Length ? minElems[index] : 0;
          if (v == m)
          {
            //  onderverdeling gelijk, test volgende onderverdeling
          }
          else
          {
            result = false;
            gedaan = true;
          }
        }
      }
      return result;
    }

    private static string GetNummerDeel(string versie)
    {
      // Keeps only digits and dots, e.g. "V 4.2.1" becomes "4.2.1".
      char[] lijst = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.' };
      return new string(versie.Where(x => lijst.Contains(x)).ToArray());
    }

    private static void WriteLog(CheckData data, bool isSilent)
    {
      MetaAppInfo appInfo = data.AppInfo;
      string padLogFile = data.PadLogFile;
      // The log is overwritten each run (append false). Sections follow: header, errors grouped by
      // severity, unknown fonts and attributes, then the file inventory.
      using (StreamWriter writer = new StreamWriter(padLogFile, false))
      {
        WriteLogHeader(data, writer);

        WriteErrorsToLog(writer, data);

        IEnumerable<string> unknownFonts = data.UnknownFonts;
        if (data.UnknownFonts.Count() > 0)
        {
          writer.WriteLine("");
          writer.WriteLine("Onverwachte fonts: ");
          writer.WriteLine("(Let op: hier kunnen false-positives tussen zitten ... )");
          foreach (string name in unknownFonts)
          {
            writer.WriteLine("  " + name);
          }
        }

        if (data.OnverwachteAttributen.Count() > 0)
        {
          writer.WriteLine("");
          writer.WriteLine("Onverwachte attributen: ");
          foreach (string attributeNaam in data.OnverwachteAttributen)
          {
            writer.WriteLine("  " + attributeNaam);
          }
        }

        writer.WriteLine();
        writer.WriteLine();
        writer.WriteLine("********************************************");
        writer.WriteLine(">>>>>      bestand inventarisatie      <<<<<");
        writer.WriteLine("********************************************");

        if (data.XamlBestanden.Count() > 0)
        {
          writer.WriteLine("");
          writer.WriteLine("Xaml-bestanden: ");

          // Column layout: with a longest key of 10 characters, keys are padded to 12, the
          // optional "  [ERROR]  " (11 characters) follows, and the line count starts at column
          // 25.
          int max = data.XamlBestanden.Max(p => p.Key.Length) + 2;
          string err = "  [ERROR]  ";
          int max2 = max + err.Length + 2;
          foreach (var pair in data.XamlBestanden)
          {
            string str = pair.Key;
            str = AddSpaces(str, max);
            str += (pair.Value.Item3 != string.Empty) ? err : "";
            str = AddSpaces(str, max2);
            str = str + "regels: " + pair.Value.Item2;
            writer.WriteLine("  " + str);
          }


          // Second pass: details are printed only for files with a stored error, using the three
          // stored tuple items as they are.
          foreach (var pair in data.XamlBestanden)
          {
            string loadError = pair.Value.Item3;
            if (loadError != string.Empty)
            {
              writer.WriteLine("");
              string prefix = "  ";
              writer.WriteLine(prefix + pair.Key + "  regel(s): " + pair.Value.Item2);
              writer.WriteLine(prefix  +  pair.Value.Item3);
              writer.WriteLine(prefix + "(" + pair.Value.Item1 + ")");
            }
          }
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");
        }


        if (data.RegelsMetVoorwerpZonderPlaatje.Count() > 0)
        {
          writer.WriteLine("");
          writer.WriteLine(" Voorwerpen zonder plaatje: ");
          writer.WriteLine(" regels:  " + string.Join(", ", data.RegelsMetVoorwerpZonderPlaatje));
          writer.WriteLine("");
          writer.WriteLine("  De applicatie zal niet crashen bij gebruik van voorwerpen zonder plaatje.");
          writer.WriteLine("  Maar omdat bij afwezigheid bijna altijd veel(!) errortrapping en andere effecten zullen treden, ");
          writer.WriteLine("  en dus de performance wel negatief beinvloedt is het advies in bovenstaande gevallen een");
          writer.WriteLine("  transparant plaatje ipv geen plaatje te gebruiken.");
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");
        }

        // The voorkeur sections are written only when VariantManager has a voorkeur directory; the
        // list may be empty.
        if (!string.IsNullOrEmpty(VariantManager.VoorkeurDirPad))
        {
          writer.WriteLine("");
          writer.WriteLine("Bestanden in de voorkeursdirectory, mogelijk niet gebruikt:");
          foreach (string file in data.NietGebruikteVoorkeurFiles)
          {
            writer.WriteLine("  " + file + cTab + GetSizeFromFileName(file));
          }
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");

        }

        if (data.NietGebruikteFiles.Count() > 0)
        {
          writer.WriteLine("");
          writer.WriteLine("Bestanden in de configuratie directories, mogelijk niet gebruikt:");
          foreach (string file in data.NietGebruikteFiles)
          {
            writer.WriteLine("  " + file);
          }
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");

        }

        if (data.OnverwachteBestanden.Count() > 0)
        {
          writer.WriteLine("");
          writer.WriteLine("Onverwachte bestanden: (bijv tekstbestand in directory met plaatjes):");
          foreach (string file in data.OnverwachteBestanden)
          {
            writer.WriteLine("  " + file);
          }
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");

        }


        if (!string.IsNullOrEmpty(VariantManager.VoorkeurDirPad))
        {
          writer.WriteLine("");
          writer.WriteLine("Bestanden in de voorkeursdirectory, gebruikt in config:");
          foreach (string file in data.GebruikteVoorkeursFiles)
          {
            writer.WriteLine("  " + file + cTab + GetSizeFromFileName(file));
          }
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");
        }

        writer.WriteLine("");
        writer.WriteLine("Bestanden in de configuratie directories, gebruikt in config:");
        foreach (string pad in data.GevondenFiles)
        {
          // "(*)" marks a converted path and "[OVERRULED]" a path for which the voorkeur directory
          // takes precedence.
          string geconverteerd = data.PadIsGeconverteerd(pad) ? " (*) " : "";
          string overruled = data.VoorkeurHeeftVoorrang(pad) ? "      [OVERRULED] " : string.Empty;
          writer.WriteLine("  " + pad + geconverteerd + cTab + GetSizeFromFileName(pad) + overruled);
        }
        writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");

        if (!string.IsNullOrEmpty(VariantManager.VoorkeurDirPad))
        {
          writer.WriteLine("");
          writer.WriteLine("Directories in de voorkeurdirectory, gebruikt in de config:");
          foreach (string pad in data.GevondenVoorkeurDirs)
          {
            writer.WriteLine("  " + pad + "   <DIR>");
            IEnumerable<string> dirFileLijst = data.GevondenFilesInDir(pad);
            foreach (string pad2 in dirFileLijst)
            {
              string geconverteerd = data.PadIsGeconverteerd(pad2) ? " (*) " : "";
              writer.WriteLine("     " + pad2 + geconverteerd + cTab + GetSizeFromFileName(pad2));
            }
          }
          if (data.GevondenVoorkeurDirs.Count() == 0)
          {
            writer.WriteLine("  < GEEN > ");
          }
          writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");
        }


        writer.WriteLine("");
        writer.WriteLine("Directories in de configureerbare directories, gebruikt in config:");
        foreach (string pad in data.GevondenDirs)
        {
          string overruled = data.VoorkeurHeeftVoorrang(pad) ? "    [OVERRULED] " : "";
          writer.WriteLine("  " + pad + "   <DIR>" + overruled);
          // The file names are lowercased before PadIsGeconverteerd is asked about them.
          IEnumerable<string> dirFileLijst = ObraroDirectory.GetFiles(pad).Select(x => x.ToLower());
          foreach (string pad2 in dirFileLijst)
          {
            string geconverteerd = data.PadIsGeconverteerd(pad2) ? " (*) " : "";
            writer.WriteLine("     " + pad2 + geconverteerd + cTab + GetSizeFromFileName(pad2));
          }
        }
        if (data.GevondenDirs.Count() == 0)
        {
          writer.WriteLine("  < GEEN > ");
        }
        writer.WriteLine(@"-----------------------------------------------------------------------------------------------------------------------------------");
      }
      // In an interactive run the finished log is opened in Notepad.
      if (!isSilent)
      {
        OpenDocument(padLogFile);
      }
    }

    private static void WriteAbortLog(CheckData data, string[] lines, bool isSilent)
    {
      // Writes only the app info block and the given lines to the same log path, and opens the
      // file unless silent.
      MetaAppInfo appInfo = data.AppInfo;
      string padLogFile = data.PadLogFile;
      using (StreamWriter writer = new StreamWriter(padLogFile, false))
      {
        SchrijfAppInfo(data, writer);
        writer.WriteLine("");
        foreach (string str in lines)
        {
          writer.WriteLine(str);
        }
      }
      if (!isSilent)
      {
        OpenDocument(padLogFile);
      }
    }

    public static void WriteErrorsToLog(StreamWriter writer, CheckData data)
    {
      // The sorted error nodes are traversed once per severity name; WriteAttributeError filters
      // each pass, so the log groups errors by severity in enum order. Only Error and Warning get
      // a titled heading.
      IEnumerable<XmlElement> elements = data.GetSortedErrorNodes();
      string[] names = Enum.GetNames(typeof(enumSeverity));
      foreach (string name in names)
      {
        writer.WriteLine("");
        writer.WriteLine("");
        writer.WriteLine("********************************************");
        if (name == "Error")
        {
          writer.WriteLine(">>>>>           ERROR-LIJST            <<<<<");
        }
        else if (name == "Warning")
        {
          writer.WriteLine(">>>>>          WARNING-LIJST           <<<<<");
        }
        writer.WriteLine("********************************************");
        foreach (XmlElement errorNode in elements)
        {
          WriteAttributeError(writer, errorNode, name);
        }
      }
    }

    private static void WriteLogHeader(CheckData data, StreamWriter writer)
    {
      // Header order: app info, fill version, config version, schema version, then the Acties list
      // in the order the steps added them.
      SchrijfAppInfo(data, writer);
      SchrijfVullingVersie(data, writer);
      SchrijfConfigVersieEvaluatie(data, writer);
      SchrijfSchemaVersieEvaluatie(data, writer);

      writer.WriteLine("Bewerkingen:");
      foreach (string item in data.Acties)
      {
        writer.WriteLine(cTab + item);
      }
      writer.WriteLine("");

      MetaAppInfo appInfo = data.AppInfo;
      writer.WriteLine("Configureerbare directories");
      writer.WriteLine("Deze kunnen op de rootnode van de config gewijzigd worden.");
      // The directories set on the root are listed sorted by path, each with its file count or
      // "(Niet gevonden)".
      foreach (var pair in appInfo.RootDefinedDirs.OrderBy(x => x.Value.Pad))
      {
        string pad = pair.Value.Pad;
        if (ObraroDirectory.Exists(pad))
        {
          int cnt = ObraroDirectory.GetFiles(pad).Count();
          writer.WriteLine(cTab + AddSpaces(pair.Key, 15) + ":  " + pad + " (" + cnt.ToString() + ")");
        }
        else
        {
          writer.WriteLine(cTab + AddSpaces(pair.Key, 15) + ":  " + pad + " (Niet gevonden) ");
        }
      }

      if (data.HasIncludes)
      {
        writer.WriteLine("");
        writer.WriteLine("Gebruikte include-files:");
        // Each distinct include is listed once with the number of times it was included; for the
        // list [a, b, a] this gives "a (2X)" and "b (1X)".
        IOrderedEnumerable<string> list = data.IncludeFiles.Distinct().OrderBy(x => x);
        foreach (string inc in list)
        {
          int cnt = data.IncludeFiles.Where(p => p == inc).Count();
          writer.WriteLine(cTab + inc + " (" + cnt.ToString() + "X)");
        }
      }

      writer.WriteLine("");
      // Empty variant settings are shown as "<geen>"; extension tolerance is always listed, with a
      // warning text when it is on.
      string variantWaarde = string.IsNullOrEmpty(VariantManager.CurrentString) ? "<geen>" : VariantManager.CurrentString;
      string dirNaam = string.IsNullOrEmpty(VariantManager.VariantDirNaam) ? "<geen>" : VariantManager.VariantDirNaam;
      writer.WriteLine("Variant:");
      writer.WriteLine("    instelling = " + variantWaarde);
      writer.WriteLine("    voorkeursdirectory = " + dirNaam);
      if (VariantManager.HeeftExtensieTolerantie)
      {
        writer.WriteLine("    extensie tolerantie = ingeschakeld.     !!! Ga na of dit noodzakelijk is !!!!");
      }
      else
      {
        writer.WriteLine("    extensie tolerantie = uitgeschakeld.");
      }
      int substCount = data.GebruikteVoorkeursFiles.Count();
      writer.WriteLine("    (Met deze instelling worden " + substCount.ToString() + " plaatjes door een alternatief vervangen.)");


      if (data.BelDirs.Count() > 0)
      {
        writer.WriteLine("");
        writer.WriteLine("Bel directories:");
        foreach (var pair in data.BelDirs)
        {
          string defaultDef = pair.Value == string.Empty ? "<geen>" : pair.Value;
          string xmlDefPad = "( xml-definitie: " + defaultDef + ")";
          writer.WriteLine("    " + pair.Key + "  " + xmlDefPad);
        }
      }
      if (data.GeconverteerdeAttributen.Count() > 0)
      {
        writer.WriteLine("");
        writer.WriteLine("Geconverteerde attributen:");
        foreach (var pair in data.GeconverteerdeAttributen)
        {
          writer.WriteLine("    " + pair.Key + "  " + pair.Value.ToString());
        }
      }


      if (data.HerhalingVerwijzingen.Count() > 0)
      {
        writer.WriteLine("");
        writer.WriteLine("Herhaling verwijzingen:");
        // Keys are padded to the longest key plus 5 so the values line up.
        int max = data.HerhalingVerwijzingen.Max(p => p.Key.Length);
        foreach (var pair in data.HerhalingVerwijzingen)
        {
          writer.WriteLine("    " + AddSpaces(pair.Key, max + 5) + pair.Value.ToString());
        }
      }

      if (data.VoorwerpSoortIDs.Count() > 0)
      {
        writer.WriteLine("");
        writer.WriteLine("Gebruikte voorwerp SoortID's:");
        int max = data.VoorwerpSoortIDs.Max(p => p.Key.Length) + 2;

        foreach (var pair in data.VoorwerpSoortIDs)
        {
          writer.WriteLine("    " + AddSpaces(pair.Key, max) + pair.Value.ToString());
        }
      }

      if (data.NietGedefinieerdeGeluidCodes.Count() > 0)
      {
        writer.WriteLine("");
        writer.WriteLine("Quickfix voor niet gebruikte geluidscodes:");
        writer.WriteLine(QuickFixNietGebruiktGeluidscodes(data));
      }
    }

    private static void SchrijfVullingVersie(CheckData data, StreamWriter writer)
    {
      writer.WriteLine("Vulling-versie:");
      if (string.IsNullOrEmpty(data.VullingVersie))
      {
        writer.WriteLine("   Attribuut 'ConfigVersie' is leeg of niet gevonden.");
      }
      else
      {
        writer.WriteLine("   Attribuut 'ConfigVersie' bevat de waarde: '" + data.VullingVersie + "'.");
      }
      writer.WriteLine("   Let op: dit versienummer is voor beheer van de vulling en is niet gekoppeld aan de executable.");
      writer.WriteLine("   Dit attribuut is een vrij in te vullen veld en wordt niet automatisch gevuld.");
      writer.WriteLine("");
    }

    private static void SchrijfAppInfo(CheckData data, StreamWriter writer)
    {
      MetaAppInfo appInfo = data.AppInfo;
      writer.WriteLine("****************************************************************************************");
      // The check date is the local time at which the log is written.
      writer.WriteLine("Controledatum: " + DateTime.Now.ToString());
      writer.WriteLine("Werknaam:      " + appInfo.WerkNaam);
      writer.WriteLine("Versie:        " + appInfo.FullVersionDesc);
      if (!string.IsNullOrEmpty(data.DrempelVersie))
      {
        writer.WriteLine("Backward compatible tot versie: " + data.DrempelVersie);
      }
      writer.WriteLine("****************************************************************************************");
      writer.WriteLine("");
    }

    private static void SchrijfConfigVersieEvaluatie(CheckData data, StreamWriter writer)
    {
      writer.WriteLine("Config-versie:");
      // With a recorded conversion the log shows its kind, date and whether the config changed
      // since. Without one it falls back to the last executable version found, or advises
      // migration when there is none.
      if (data.LaatsteConversie != enumConversieSoort.geen)
      {
        string info = "   Laatste conversie: " + data.LaatsteConversie.ToString();
        if (data.LaatsteConversieDatum != string.Empty)
        {
          info += " op " + data.LaatsteConversieDatum + ".";
        }
        writer.WriteLine(info);
        if (data.ConversieHashIsGewijzigd)
        {
          writer.WriteLine("   Config is na deze conversie nog gewijzigd.");
        }
        else
        {
          writer.WriteLine("   Config is na deze conversie NIET meer gewijzigd.");
        }
        writer.WriteLine("   Executable waarmee die conversie uitgevoerd is had versie: " + MetaAppInfo.GetFullVersionDesc(data.ConfigVersieExe, string.Empty, data.ConfigVersieBasis, string.Empty));
        if (data.MigratieNodig)
        {
          writer.WriteLine("   Migratie vereist i.v.m. drempel: " + data.DrempelVersie);
        }
      }
      else
      {
        if (data.ConfigVersieExe != string.Empty)
        {
          writer.WriteLine("   Meest recente versie informatie over de executable die gebruikt is: " + MetaAppInfo.GetFullVersionDesc(data.ConfigVersieExe, string.Empty, data.ConfigVersieBasis, string.Empty));
          writer.WriteLine("   (Let op: config kan daarna nog aangepast zijn m.b.v. een executable(s) met hogere versies.)");
          if (data.MigratieNodig)
          {
            writer.WriteLine("   Migratie vereist i.v.m. backward compatibility grens: " + data.DrempelVersie);
          }
        }
        else
        {
          writer.WriteLine("   Geen versie informatie aanwezig.");
          writer.WriteLine("   Overweeg migratie. Deze is noodzakelijk vanaf: " + data.DrempelVersie);

        }
      }
      writer.WriteLine("");
    }

    private static void SchrijfSchemaVersieEvaluatie(CheckData data, StreamWriter writer)
    {
      writer.WriteLine("Schema-versie:");
      // Three outcomes: no schema file, a schema without version data, or a version that
      // CheckSchemaVersie found equal or different.
      if (!data.SchemaGevonden)
      {
        writer.WriteLine("   Niet van toepassing: geen schema-file gevonden.");
      }
      else
      {
        if (string.IsNullOrEmpty(data.SchemaVersieExe))
        {
          writer.WriteLine("   Schema bevat geen versie informatie.");
          writer.WriteLine("   Conclusie: de versie van de executable waarmee het schema gemaakt is, is KLEINER dan 4.0.0.");
          writer.WriteLine("   Advies: genereer schema opnieuw.");
        }
        else
        {
          writer.WriteLine("   Versie van de executable waarmee schema gemaakt is: \"" + data.SchemaVersieOms + "\".");
          if (!data.CreateSchemaNodig)
          {
            writer.WriteLine("   Dus versie schema is gelijk aan de versie van de executable.");
            writer.WriteLine("   Creatie van een nieuw schema niet nodig.");
          }
          else
          {
            writer.WriteLine("   Dus versie schema wijkt af van het versie van de executable.");
            writer.WriteLine("   Advies: genereer schema opnieuw.");
          }
        }
      }
      writer.WriteLine("");
    }

    private static void WriteAttributeError(StreamWriter writer, XmlElement element, string severity)
    {
      string tSeverity = XmlHelper.GetStringAttribute(element, "Severity", string.Empty);
      // Only elements whose Severity attribute equals the requested name are written. A missing
      // Regel (-1) prints "Algemeen" instead of the line and the element text.
      if (tSeverity == severity)
      {
        int regelNummer = XmlHelper.GetIntAttributeValue(element, "Regel", -1);
        string node = XmlHelper.GetStringAttribute(element, "Node", string.Empty);
        string attribuutNaam = XmlHelper.GetStringAttribute(element, "Attribute", string.Empty);
        string attribuutWaarde = XmlHelper.GetStringAttribute(element, "Value", string.Empty);
        string oms = XmlHelper.GetStringAttribute(element, "Oms", string.Empty);

        string xml = string.Empty;
        if (attribuutNaam != "")
        {
          xml = " " + attribuutNaam + "=\"" + attribuutWaarde + "\"";
        }
        // The element summary, with its attribute when one is named, is padded to 40 characters.
        string consoleString = AddSpaces(" <" + node + xml + ">  ", 40);

        if (regelNummer > -1)
        {
          writer.WriteLine(tSeverity + " - regel: " + regelNummer.ToString() + "    " + consoleString);
        }
        else
        {
          writer.WriteLine(tSeverity + " - Algemeen");
        }
        writer.WriteLine("  " + oms);
        writer.WriteLine();
      }
    }

    #region util

    private static string AddSpaces(string value, int number)
    {
      // Right-pads with spaces up to number characters; longer strings come back unchanged.
      string result = value;
      while (result.Length < number)
      {
        result += " ";
      }
      return result;
    }

    private static void OpenDocument(string filePad)
    {
      try
      {
        // Opens the file in Notepad; a failure to start it is caught and the run goes on.
        System.Diagnostics.Process.Start("notepad.exe", filePad);
      }
      catch (Exception e)
      {
        string error = e.Message;
      }
    }

    private static string GetSizeFromFileName(string pad)
    {
      string result = string.Empty;
      // Size text is produced only for existing image files. In a packed setup a note replaces it;
      // otherwise the byte count, grouped by the current culture, is followed by the pixel size,
      // or by a note when the image cannot be read.
      if (ObraroFile.Exists(pad))
      {
        if (Lib.Images.IsPlaatje(pad))
        {

          if (PackReader.IsActive)
          {
            result += "( ingepakt => dimensies worden niet bepaald )";
          }
          else
          {
            string longInfo = new System.IO.FileInfo(pad).Length.ToString("#,##0");
            result += longInfo;
            try
            {
              BitmapImage image = new BitmapImage();
              image.BeginInit();
              image.UriSource = new Uri(pad);
              image.EndInit();
              result += "   (" + image.PixelWidth.ToString() + "X" + image.PixelHeight.ToString() + ")";
            }
            catch
            {
              result += "   ( fout bij lezen plaatje!! )";
            }
          }
        }
      }
      return result;
    }
    #endregion

    private static void CheckXamlCode(string pad, string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      // The checks run in a fixed order; each adds its own messages, and the control creation
      // check runs last.
      CheckXamlScoreCommandsGebruik(xamlCode, configNode, attrib, attribuutValue, data);
      CheckXamlScoreCommands(xamlCode, configNode, attrib, attribuutValue, data);
      CheckXamlImageSources(xamlCode, configNode, attrib, attribuutValue, data);
      CheckXamlSubsitutiesInCode(xamlCode, configNode, attrib, attribuutValue, data);
      CheckXamlCommentCommands(xamlCode, configNode, attrib, attribuutValue, data);
      CheckConflictXamlCommentCommantsCs(pad, xamlCode, configNode, attrib, attribuutValue, data);
      bool ok = CheckXamlControlCreatie(xamlCode, configNode, attrib, attribuutValue, data);
    }

    private static void CheckXamlScoreCommandsGebruik(string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      // Comments are stripped first, so score commands inside comment sections are not counted;
      // any left are one Warning with their count.
      string tcode = XamlHelper.RemoveComments(xamlCode);
      List<string> list = ScoreIO.GetCommands(tcode);
      int count = list.Count();
      if (count > 0)
      {
        string msg = count.ToString() + " keer een embedded score-commando's in de xaml-code gevonden. Gebruik buiten de commentaar secties \"Load\" en \"Update\" wordt afgeraden.";
        data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Warning);
      }
    }

    private static void CheckXamlSubsitutiesInCode(string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      string tcode = XamlHelper.RemoveComments(xamlCode);
      // Each substitution string set on the attribute that still appears outside comments gives
      // its own Warning.
      foreach (string str in attrib.Substituties)
      {
        if (tcode.Contains(str))
        {
          string msg = "De Xaml-code bevat een substitutie voor: " + Lib.Kootjes(str) + ". Gebruik van substituties buiten de commentaar secties \"LOAD\" en \"UPDATE\" wordt afgeraden.";
          data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Warning);
        }
      }
    }

    private static void CheckXamlScoreCommands(string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      // Unlike the usage check, the whole code including comments is scanned; each unknown keyword
      // ScoreIO reports gives a Warning.
      List<string> result = ScoreIO.ValideerCommandKeyWords(xamlCode);
      foreach (string str in result)
      {
        string msg = "Onbekend score-commando gevonden: " + str;
        data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Warning);
      }
    }

    private static bool CheckXamlControlCreatie(string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      bool result = false;
      try
      {
        // Score commands are processed first, without context objects, so the text given to
        // XamlReader.Parse is the one with substitutions applied; any exception becomes an Error
        // with its message.
        string overallcode = ScoreIO.ProcessCommands(xamlCode, null, null); //  substituties moeten werken, dus score commandos testen.
        XamlReader.Parse(overallcode);
        result = true;
      }
      catch (Exception e)
      {
        string msg = "Xaml-code niet correct: " + e.Message;
        data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
      }
      return result;
    }



    private static bool CheckXamlCommentCommands(string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      bool ok = true;

      List<string> lines = XamlCommentComands.GetAllCommandLines(xamlCode);
      foreach (string curLijn in lines)
      {
        // Each command line must look like Keyword(a|b). Blank parameters are not counted, so
        // "Foo(a| |b)" has 2. A missing "(" is the only case that sets ok to false.
        string lijn = curLijn.Trim();
        if (!string.IsNullOrEmpty(lijn))
        {
          int parOpenIndex = lijn.IndexOf("(");
          if (parOpenIndex < 0)
          {
            string msg = "Commentaar commando niet herkend: " + curLijn;
            data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
            ok = false;
          }
          else
          {
            string keyWord = lijn.Substring(0, parOpenIndex);
            if (!XamlCommentComands.KeyWords.BevatString(keyWord))
            {
              string msg = "Commentaar commando bevat ongeldig keyword: " + keyWord;
              data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
            }
            else
            {
              int parClosedIndex = lijn.IndexOf(")");
              if (parClosedIndex < 0)
              {
                string msg = "Commentaar commando niet afgesloten: " + lijn;
                data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
              }
              else
              {
                string[] pars = lijn.Substring(parOpenIndex + 1, parClosedIndex - parOpenIndex - 1).Split('|');
                int parCount = pars.Where(x => x.Trim() != string.Empty).Count();
                int expCount = XamlCommentComands.ParCount(keyWord);
                if (parCount != expCount)
                {
                  string msg = "Commentaar commando heeft " + parCount.ToString() + " parameters, terwijl er " + expCount.ToString() + " worden verwacht: " + lijn;
                  data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
                }
              }
            }
          }
        }
      }
      return ok;
    }

    private static bool CheckConflictXamlCommentCommantsCs(string pad, string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      bool ok = true;
      // Command lines in comments and a .cs file next to the XAML file are two ways of adding
      // code; finding both gives an Error.
      IEnumerable<string> lines = XamlCommentComands.GetAllCommandLines(xamlCode).Select(x => x.Trim()).Where(r => !string.IsNullOrEmpty(r));
      if (lines.Count() > 0)
      {
        string path2 = Path.ChangeExtension(pad, ".cs");
        if (File.Exists(path2))
        {
          string msg = "Let op: twee conflicterende technieken tegelijkertijd gebruikt: Zowel commentblock-code gevonden als een *.cs bestand.";
          data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
          ok = false;
        }
      }
      return ok;
    }

    private static bool CheckXamlImageSources(string xamlCode, XmlElement configNode, MetaAtribNode attrib, string attribuutValue, CheckData data)
    {
      bool result = false;
      try
      {
        // The XAML is parsed as plain XML; any Image element at any depth with a non-empty Source
        // gives an Error. Code that does not parse is passed over here and reported by
        // CheckXamlControlCreatie.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xamlCode);
        List<XmlElement> images = new List<XmlElement>();
        GetChildsFromLocalName(doc.DocumentElement, "Image", images);
        foreach (XmlElement elt in images)
        {
          string sourceAttribName = "Source";
          if (elt.HasAttribute(sourceAttribName))
          {
            string relPad = elt.GetAttribute(sourceAttribName);
            if (!string.IsNullOrEmpty(relPad))
            {
              string msg = "Pad verwijzing in xaml-code gevonden: " + relPad;
              data.CreateError(configNode, attrib, msg, attribuutValue, enumSeverity.Error);
            }
          }
        }
      }
      catch (Exception e)
      {
        string error = e.Message;
      }
      return result;
    }


    private static void GetChildsFromLocalName(XmlElement cur, string name, List<XmlElement> targetLijst)
    {
      // Depth-first, parent before children; LocalName is matched, so namespace prefixes do not
      // affect the result.
      if (cur.LocalName == name)
      {
        targetLijst.Add(cur);
      }
      foreach (XmlNode child in cur.ChildNodes)
      {
        XmlElement childEl = child as XmlElement;
        if (childEl != null)
        {
          GetChildsFromLocalName(childEl, name, targetLijst);
        }
      }
    }
  }
}
