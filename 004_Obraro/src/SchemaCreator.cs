/*
 * Generates an XML Schema document from a MetaConfigNode tree, writes it to disk, and can read a
 * version string back from such a file. CreateSchema builds the xs:schema root, stores the version
 * in an annotation/appinfo and defines a shared bool type. It then turns the tree into nested
 * xs:element declarations, each with a complexType holding an unbounded xs:choice of child
 * elements followed by attribute declarations. Descendant attributes are also declared on every
 * ancestor under prefixed names, and a detached Include node is offered inside every choice that
 * has children. Action-string attributes get an XML comment listing their allowed keywords.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Obraro;
using System.Linq;

namespace Obraro
{
  public static class SchemaCreator
  {
    public static string cSchemaInstanceNameSpace = "http://www.w3.org/2001/XMLSchema-instance";
    /// <summary>
    /// Every element created here uses this namespace with the xs prefix; GetChildFromName matches
    /// on it when reading back.
    /// </summary>
    public static string _nameSpaceSchema = "http://www.w3.org/2001/XMLSchema";
    public static string cConfigSchemaFileName = "Config.xsd";
    private const string ndAnnotation = "annotation";
    private const string ndAppinfo = "appinfo";

    /// <summary>
    /// The document is saved to schemaPad, replacing any file there, and also returned. For Config
    /// the tree from MetaAppInfo.Create is used; other types get a tree from
    /// Inventor.GetConfigRoot, but schemaInfo is still used for ActionStrings and
    /// CreateCombinatieLaagKeyDesc texts.
    /// </summary>
    public static XmlDocument CreateSchema(enumXmlType xmlType, string schemaPad, string nameSpace, string versieString)
    {
      XmlDocument xmlDocument = new XmlDocument();
      XmlElement schemaRoot = xmlDocument.CreateElement("xs", "schema", _nameSpaceSchema);
      schemaRoot.SetAttribute("targetNamespace", nameSpace);
      // Making the target namespace the default namespace lets the unprefixed type name bool on
      // attribute declarations resolve to the bool simple type defined in this schema;
      // elementFormDefault qualified requires instance elements to be in that namespace.
      schemaRoot.SetAttribute("xmlns", nameSpace);
      schemaRoot.SetAttribute("elementFormDefault", "qualified");
      xmlDocument.AppendChild(schemaRoot);
      SchemaCreator.DoSetEvaluatieVersie(schemaRoot, versieString);
      SchemaCreator.AddBoolType(schemaRoot);
      MetaAppInfo schemaInfo = MetaAppInfo.Create();
      MetaConfigNode config = null;
      if (xmlType == enumXmlType.Config)
      {
        config = schemaInfo.ConfigRoot;
      }
      else
      {
        config = Inventor.GetConfigRoot(xmlType);
      }

      // Include nodes are removed from the tree before traversal so they are not emitted at their
      // own position; TraverseNodes inserts the detached node instead.
      MetaConfigNode include = SchemaCreator.GetInclude(config);
      // The top-level element goes directly under xs:schema; the returned choice receives its
      // children.
      XmlElement element = SchemaCreator.AddElementWithChilds(xmlType, schemaRoot, config, schemaInfo);
      SchemaCreator.TraverseNodes(xmlType, element, config, include, schemaInfo);
      using (XmlTextWriter xmlTextWriter = new XmlTextWriter(schemaPad, null))
      {
        xmlTextWriter.Formatting = Formatting.Indented;
        xmlDocument.Save(xmlTextWriter);
      }
      return xmlDocument;
    }

    // ======================================================================
    //                              Interface
    public static string GetEvaluatieVersie(string schemaPad)
    {
      // Returns empty text when the path is empty, the file does not exist, or the schema has no
      // annotation/appinfo. Both resolvers are null, so loading does not fetch external DTDs or
      // entities.
      string str = string.Empty;
      if (!string.IsNullOrEmpty(schemaPad) && ObraroFile.Exists(schemaPad))
      {
        using (XmlTextReader xmlReader = new XmlTextReader(schemaPad))
        {
          xmlReader.XmlResolver = null;
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.XmlResolver = null;
          xmlDocument.Load(xmlReader);
          XmlNamespaceManager nsmanager = new XmlNamespaceManager(xmlReader.NameTable);
          nsmanager.AddNamespace("xs", _nameSpaceSchema);
          str = SchemaCreator.DoGetEvaluatieVersie(xmlDocument.DocumentElement, nsmanager);
        }
      }
      return str;
    }

    // ======================================================================
    //                              Interne code
    private static string DoGetEvaluatieVersie(XmlElement root, XmlNamespaceManager nsmanager)
    {
      string str = string.Empty;
      if (root != null)
      {
        // Only the first annotation directly under the root and its first appinfo are read.
        XmlElement annotation = SchemaCreator.GetChildFromName(root, "annotation");
        if (annotation != null)
        {
          XmlElement appinfo = SchemaCreator.GetChildFromName(annotation, "appinfo");
          if (appinfo != null)
            str = appinfo.InnerText;
        }
      }
      return str;
    }

    /// <summary>
    /// With an empty version string no appinfo is written, so GetEvaluatieVersie on the saved file
    /// returns empty text.
    /// </summary>
    private static void DoSetEvaluatieVersie(XmlElement root, string versieString)
    {
      if (root != null)
      {
        if (!string.IsNullOrEmpty(versieString))
        {
          SchemaCreator.AddAppInfoAnnotation(root, versieString);
        }
      }
    }

    /// <summary>
    /// Walks the children from last to first so RemoveAt does not shift indices still to be
    /// visited. Each child is searched recursively first, which removes Include nodes at deeper
    /// levels too, but only an Include found directly under the given node is returned; among
    /// several, the lowest index wins because it is visited last. Example: Include children at
    /// indices 1 and 4 are both removed and the one from index 1 is returned.
    /// </summary>
    private static MetaConfigNode GetInclude(MetaConfigNode root)
    {
      MetaConfigNode metaConfigNode = null;
      int index = root.Children.Count;
      while (index > 0)
      {
        --index;
        MetaConfigNode child = root.Children[index];
        MetaConfigNode include = SchemaCreator.GetInclude(child);
        if (child.NodeName == "Include")
        {
          metaConfigNode = child;
          root.Children.RemoveAt(index);
        }
      }
      return metaConfigNode;
    }

    /// <summary>
    /// Each child of metaNode becomes an element inside schemaNode, which is a choice, and is fully
    /// descended into before its next sibling. After each child the Include element is added to
    /// this choice unless ContainsInclude already finds it, so every choice with at least one child
    /// holds exactly one Include, while leaf nodes get none. The Include's own children are not
    /// traversed.
    /// </summary>
    private static void TraverseNodes(enumXmlType xmlType, XmlElement schemaNode, MetaConfigNode metaNode, MetaConfigNode include, MetaAppInfo appInfo)
    {
      foreach (MetaConfigNode definition in metaNode.Children)
      {
        XmlElement childSchemaNode = SchemaCreator.AddElementWithChilds(xmlType, schemaNode, definition, appInfo);
        SchemaCreator.TraverseNodes(xmlType, childSchemaNode, definition, include, appInfo);
        if (include != null)
        {
          if (!SchemaCreator.ContainsInclude(schemaNode))
            SchemaCreator.AddElementWithChilds(xmlType, schemaNode, include, appInfo);
        }
      }
    }

    /// <summary>
    /// Compares the qualified name xs:element, so it depends on the xs prefix that addXsElement
    /// uses.
    /// </summary>
    private static bool ContainsInclude(XmlNode node)
    {
      bool found = false;
      foreach (XmlNode child in node.ChildNodes)
      {
        if (child.Name == "xs:element")
        {
          XmlElement xmlElement = child as XmlElement;
          if (xmlElement != null && (xmlElement.HasAttribute("name") && xmlElement.GetAttribute("name") == "Include"))
          {
            found = true;
            break;
          }
        }
      }
      return found;
    }

    /// <summary>
    /// Returns the xs:choice rather than the xs:element, so children are nested inside it. With
    /// minOccurs 0 and maxOccurs unbounded, child elements may appear in any order and number, and
    /// mixed content allows text when HasContent is set. The choice comes before any attribute and
    /// anyAttribute comes last, the order XSD requires inside complexType.
    /// </summary>
    private static XmlElement AddElementWithChilds(enumXmlType xmlType, XmlElement parent, MetaConfigNode definition, MetaAppInfo appInfo)
    {
      XmlElement element = SchemaCreator.addXsElement(parent, "element");
      if (definition.Uitleg != string.Empty)
      {
        string tekst = definition.Uitleg;
        SchemaCreator.AddAnnotation(element, tekst);
      }
      element.SetAttribute("name", definition.NodeName);
      XmlElement complexType = SchemaCreator.addXsElement(element, "complexType");
      if (definition.HasContent)
      {
        complexType.SetAttribute("mixed", "true");
      }
      XmlElement choice = SchemaCreator.addXsElement(complexType, "choice");
      choice.SetAttribute("minOccurs", "0");
      choice.SetAttribute("maxOccurs", "unbounded");
      // When xmlType is the enum's zero value, every element except the top-level one and Template
      // itself accepts a Template attribute; the null attrib gives it no type and no
      // documentation.
      if (xmlType == 0 && parent.OwnerDocument.DocumentElement != parent && definition.NodeName != "Template")
      {
        SchemaCreator.AddAttrib(complexType, null, "Template", appInfo);
      }
      foreach (MetaAtribNode attrib in definition.Attribs)
        SchemaCreator.AddAttrib(complexType, attrib, appInfo);
      // Own attributes are declared before the prefixed descendant ones, so on a name clash
      // CanAddAttribute keeps the own declaration.
      SchemaCreator.AddDefaultAttribs(complexType, definition, appInfo);
      // Template elements also accept any other attribute, and processContents skip leaves those
      // unvalidated.
      if (definition.NodeName == "Template")
      {
        XmlElement anyAttribute = complexType.OwnerDocument.CreateElement("xs", "anyAttribute", _nameSpaceSchema);
        anyAttribute.SetAttribute("processContents", "skip");
        complexType.AppendChild(anyAttribute);
      }
      return choice;
    }

    /// <summary>
    /// An empty attributeName means the attrib's own name is used. A name already declared on
    /// targetElement is skipped entirely, action-string comment included. Documentation text
    /// example: DataTypeOms int, no keys, DefaultValueOms 0 and Uitleg Breedte give [int,
    /// default=0] Breedte. Without the Bool type and without options the declaration carries no
    /// type.
    /// </summary>
    private static void AddAttrib(XmlElement targetElement, MetaAtribNode attrib, string attributeName, MetaAppInfo appInfo)
    {
      string name = attributeName == string.Empty ? attrib.AttribuutName : attributeName;
      if (!SchemaCreator.CanAddAttribute(targetElement, name))
      {
        return;
      }
      XmlElement xmlElement = targetElement.OwnerDocument.CreateElement("xs", "attribute", _nameSpaceSchema);
      xmlElement.SetAttribute("name", name);
      if (attrib != null)
      {
        if (attrib.AttribuutType == enumAttType.Bool)
        {
          // Refers to the named bool simple type from AddBoolType, resolved through the default
          // namespace.
          xmlElement.SetAttribute("type", "bool");
        }
        if (attrib.Uitleg != string.Empty)
        {
          string dataTypeOms = attrib.DataTypeOms;
          string keyDesc = String.Empty;
          if (attrib.LaagKeysToegestaan == true)
          {
            keyDesc = "   keys: " + appInfo.CreateCombinatieLaagKeyDesc().ToLower();
          }
          string dfValue = attrib.DefaultValueOms;
          if (dfValue != String.Empty)
          {
            dfValue = ", default=" + dfValue;
          }
          string tekst = "[" + dataTypeOms + keyDesc  + dfValue + "] " + attrib.Uitleg;
          if (attrib.AttribuutType == enumAttType.XamlBestand)
          {
            tekst = tekst + " Subsittuties: " + String.Join(", ", attrib.Substituties);
          }

          if(attrib.AttribuutType == enumAttType.IntStartWaardeCmd)
          {
            tekst = tekst + " Toegstane score commands: " + String.Join(", ", ScoreIO.IntStartWaardeKeyWords);
          }
          else if(attrib.AttribuutType == enumAttType.TekstStartWaardeCmd)
          {
            tekst = tekst + "Toegestane score commands: " + String.Join(", ", ScoreIO.TekstStartWaardeKeyWords);
          }

          // The annotation is added before the inline simpleType from AddWaardenType, because XSD
          // requires annotation to come first in an attribute declaration.
          SchemaCreator.AddAnnotation(xmlElement, tekst);
        }
        SchemaCreator.AddWaardenType(xmlElement, attrib.Opties, attrib.OptiesUitleg);
      }
      targetElement.AppendChild(xmlElement);

      // The comment is inserted only after appending, because InsertBefore needs attribElement to
      // already be a child of targetElement.
      AddActionStringComment(targetElement, xmlElement, attrib, appInfo);
    }

    private static void AddAttrib(XmlElement targetElement, MetaAtribNode attrib, MetaAppInfo appInfo)
    {
      SchemaCreator.AddAttrib(targetElement, attrib, string.Empty, appInfo);
    }

    /// <summary>
    /// Builds an inline enumeration restriction on xs:string. Explanations are paired with options
    /// by index; a shorter or null explanation array, or a null entry, only leaves those options
    /// undocumented. With no options nothing is added and null is returned.
    /// </summary>
    private static XmlElement AddWaardenType(XmlElement targetElement, string[] opties, string[] toelichtingen)
    {
      XmlElement xmlElement = null;
      if (opties != null && opties.Length != 0)
      {
        xmlElement = SchemaCreator.addXsElement(targetElement, "simpleType");
        XmlElement parent = SchemaCreator.addXsElement(xmlElement, "restriction");
        parent.SetAttribute("base", "xs:string");
        int optieIndex = -1;
        foreach (string optie in opties)
        {
          ++optieIndex;
          XmlElement enumeration = SchemaCreator.addXsElement(parent, "enumeration");
          enumeration.SetAttribute("value", optie);
          if (toelichtingen != null && optieIndex < toelichtingen.Length)
          {
            string tekst = toelichtingen[optieIndex];
            if (tekst != null)
              SchemaCreator.AddAnnotation(enumeration, tekst);
          }
        }
      }
      return xmlElement;
    }

    private static XmlElement addXsElement(XmlElement parent, string name)
    {
      XmlElement xmlElement = parent.OwnerDocument.CreateElement("xs", name, _nameSpaceSchema);
      parent.AppendChild(xmlElement);
      return xmlElement;
    }

    /// <summary>
    /// Defines the named type bool as a union of the enumeration true/false and a pattern type. An
    /// XSD pattern must match the whole value, so Ja or FALSE are accepted while yes or tRue are
    /// rejected.
    /// </summary>
    private static XmlElement AddBoolType(XmlElement schemaRoot)
    {
      XmlElement xmlElement = SchemaCreator.addXsElement(schemaRoot, "simpleType");
      xmlElement.SetAttribute("name", "bool");
      XmlElement parent = SchemaCreator.addXsElement(xmlElement, "union");
      SchemaCreator.AddWaardenType(parent, new string[2]
      {
        "true",
        "false"
      }, null);
      XmlElement patternType = SchemaCreator.addXsElement(parent, "simpleType");
      XmlElement restriction = SchemaCreator.addXsElement(patternType, "restriction");
      restriction.SetAttribute("base", "xs:string");
      XmlElement pattern = SchemaCreator.addXsElement(restriction, "pattern");
      pattern.SetAttribute("value", "True|TRUE|False|FALSE|ja|Ja|JA|nee|Nee|NEE");
      return xmlElement;
    }

    /// <summary>
    /// Each call appends a new annotation with one documentation child; existing annotations are
    /// not merged.
    /// </summary>
    private static XmlElement AddAnnotation(XmlElement parent, string tekst)
    {
      XmlElement xmlElement = parent.OwnerDocument.CreateElement("xs", "annotation", _nameSpaceSchema);
      parent.AppendChild(xmlElement);
      XmlElement documentation = xmlElement.OwnerDocument.CreateElement("xs", "documentation", _nameSpaceSchema);
      documentation.InnerText = tekst;
      xmlElement.AppendChild(documentation);
      return xmlElement;
    }

    /// <summary>
    /// When an existing appinfo node is found, its text is replaced rather than extended.
    /// </summary>
    private static void AddAppInfoAnnotation(XmlElement parent, string tekst)
    {
      XmlNode annotation = parent.SelectSingleNode("annotation");
      if (annotation == null)
      {
        annotation = parent.OwnerDocument.CreateElement("xs", "annotation", _nameSpaceSchema);
        parent.AppendChild(annotation);
      }
      XmlNode appinfo = annotation.SelectSingleNode("appinfo");
      if (appinfo == null)
      {
        appinfo = annotation.OwnerDocument.CreateElement("xs", "appinfo", _nameSpaceSchema);
        annotation.AppendChild(appinfo);
      }
      appinfo.InnerText = tekst;
    }

    /// <summary>
    /// Recurses through all descendants of metaNode, not only direct children. On metaNode's
    /// complexType it declares each of their attributes as NodeName_AttribuutName, plus one
    /// NodeName_Template per descendant. Example: Scherm with child Knop holding Tekst gets
    /// Knop_Tekst and Knop_Template. Descendants sharing a NodeName produce equal names, and
    /// CanAddAttribute keeps only the first one found depth-first.
    /// </summary>
    private static void AddDefaultAttribs(XmlElement xmlElement, MetaConfigNode metaNode, MetaAppInfo appInfo)
    {
      foreach (MetaConfigNode child in metaNode.Children)
      {
        foreach (MetaAtribNode attrib in child.Attribs)
        {
          string attributeName = child.NodeName + "_" + attrib.AttribuutName;
          SchemaCreator.AddAttrib(xmlElement, attrib, attributeName, appInfo);
        }
        string templateAttributeName = child.NodeName + "_Template";
        SchemaCreator.AddAttrib(xmlElement, null, templateAttributeName, appInfo);
        SchemaCreator.AddDefaultAttribs(xmlElement, child, appInfo);
      }
    }

    /// <summary>
    /// Compares only the name attribute of direct xs:attribute children; returns true when none
    /// matches.
    /// </summary>
    private static bool CanAddAttribute(XmlElement xmlElement, string name)
    {
      bool canAdd = true;
      foreach (XmlNode node in xmlElement.ChildNodes)
      {
        if (node.LocalName == "attribute")
        {
          XmlElement attribute = node as XmlElement;
          if (attribute.HasAttribute("name") && attribute.GetAttribute("name") == name)
          {
            canAdd = false;
            break;
          }
        }
      }
      return canAdd;
    }

    /// <summary>
    /// Matches on local name and the XSD namespace, so any prefix works; returns the first match or
    /// null.
    /// </summary>
    private static XmlElement GetChildFromName(XmlElement parent, string localName)
    {
      XmlElement child = null;
      if (parent != null && !string.IsNullOrEmpty(localName))
      {
        string xpath = "*[local-name() = '" + localName + "' and namespace-uri() = '" + _nameSpaceSchema + "']";
        child = parent.SelectSingleNode(xpath) as XmlElement;
      }
      return child;
    }

    /// <summary>
    /// Adds an XML comment just before the attribute declaration, but only for ActionString
    /// attributes whose ActionStringNaam matches an entry in appInfo.ActionStrings under
    /// Lib.IsGelijk.
    /// </summary>
    public static void AddActionStringComment(XmlElement targetElement, XmlElement attribElement, MetaAtribNode attrib, MetaAppInfo appInfo)
    {
      if (attrib != null)
      {
        if (attrib.AttribuutType == enumAttType.ActionString)
        {
          MetaActionString ac = appInfo.ActionStrings.FirstOrDefault<MetaActionString>((x => Lib.IsGelijk(x.Naam, attrib.ActionStringNaam)));
          if (ac != null)
          {
            string comment = GetActionStringTekst(attrib, ac, appInfo);
            XmlComment xmlComment = attribElement.OwnerDocument.CreateComment(comment);
            targetElement.InsertBefore(xmlComment, attribElement);
          }
        }
      }
    }


    /// <summary>
    /// Produces multi-line text: the action string name and description, a line saying whether one
    /// keyword or a pipe-delimited list is expected, then every keyword sorted by NameOfEnumField
    /// with its parameters. A parameter at or beyond position MinAantalPars is optional and shows
    /// its default; earlier ones are marked verplicht. Example: MinAantalPars 1 with parameters a
    /// and b marks a verplicht and shows b with its default.
    /// </summary>
    private static string GetActionStringTekst(MetaAtribNode attrib, MetaActionString ac, MetaAppInfo appInfo)
    {
      string tab = "     ";
      string kwTab = "   ";

      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.AppendLine();
      sb.AppendLine(tab + "ActionString = " + attrib.ActionStringNaam);
      sb.AppendLine(tab + "Omschrijving: " + ac.Uitleg);

      if(ac.HasSingleKeyWord)
      {
        sb.AppendLine(tab + "Deze gebruikt een de volgende keywords:");
      }
      else
      {
        sb.AppendLine(tab + "Deze mag gevuld worden met een pipe delimited string van de volgende keywords:");
      }

      foreach (MetaActionStringKeyWord kw in ac.KeyWords.OrderBy(x => x.NameOfEnumField))
      {
        string pars = string.Empty;
        if(kw.Parameters.Count > 0)
        {
          pars = "(" + string.Join(",", kw.Parameters.Select(x => x.Naam)) + ")";
        }
        sb.AppendLine();
        sb.AppendLine(tab + kwTab + kw.NameOfEnumField + pars);
        if (!String.IsNullOrEmpty(kw.Uitleg))
        {
          sb.AppendLine(tab + kwTab + "Omschrijving: " + kw.Uitleg);
        }
        int parNr = -1;
        foreach (MetaActionStringPar par in kw.Parameters)
        {
          parNr++;
          string sdefault = parNr >= kw.MinAantalPars ? "default=" + par.DefaultValue : "verplicht";
          string mo = par.Opties.Count() > 0 ? " -> (" + string.Join(",", par.Opties) + ")" : "";
          string restrictie = " [" + par.DataType.ToString() + mo + ", " + sdefault + "]";
          sb.AppendLine(tab + tab + kwTab + par.Naam + restrictie + " = " + par.Uitleg);
        }
      }
      sb.AppendLine();
      string ret = sb.ToString();
      return ret;
    }
  }
}
