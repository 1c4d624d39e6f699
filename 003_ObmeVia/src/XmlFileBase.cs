/*
 * Base for XML-backed configuration objects: each instance pairs an XDocument with the file path
 * it came from and offers typed getters and setters for elements and attributes, plus a Save that
 * writes the whole document back. Loading runs in layers: DoReadFile reads the text,
 * GetXDocFromXml parses it, and DoCreateConfigObj instantiates the derived type by reflection.
 * Each layer catches its own exceptions, reports them through StatusDispatcher under its own bug
 * code and passes null or empty upward, so callers get a null object rather than an exception.
 * Getters return the supplied default for missing nodes or unparsable text.
 */
namespace ObmeVia {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.IO;
  using System.Xml.Linq;
  using System.Xml;
  using System.Linq;
  using System.Globalization;

  public class XmlFileBase {
    #region Privates
    protected XDocument _xDoc = null;
    #endregion

    #region FilePath
    public string FilePath { get; protected set; } = null;
    #endregion

    #region Constructors
    protected XmlFileBase(string filePath, XDocument doc) {
      this.FilePath = filePath;
      this._xDoc = doc;
    }
    protected XElement RootNode => this._xDoc == null ? null : this._xDoc.Root;

    /// <summary>
    /// Creates the root only for a document that has none; if a root already exists or there is no
    /// document, nothing changes and null is returned.
    /// </summary>
    protected XElement CreateRootNode(string name) {
      XElement resultaat = null;
      if (this._xDoc != null && this._xDoc.Root == null) {
        resultaat = new XElement(name);
        this._xDoc.Add(resultaat);
      }

      return resultaat;
    }
    #endregion

    #region eigen
    /// <summary>
    /// Writes the current document with File.WriteAllText and returns false on any write error; an
    /// object built by DoCreateFromXml has an empty FilePath, so its Save returns false.
    /// </summary>
    public virtual bool Save() {
      var xml = this._xDoc.ToString();
      var resultaat = DoWriteFile(this.FilePath, xml);
      return resultaat;
    }

    public void AddHeaderComment(string tekst, bool aanvulling) {
      if (this.RootNode != null) {
        // The text is wrapped in line breaks so the comment's content sits on its own lines.
        var comment = new XComment(Environment.NewLine + tekst + Environment.NewLine);
        // With aanvulling, the new comment goes directly after the root's first node when that
        // node is a comment, so it becomes the second comment rather than following all existing
        // ones; otherwise it becomes the root's first child.
        if (aanvulling && this.IsComment(this.RootNode.FirstNode)) {
          this.RootNode.FirstNode.AddAfterSelf(comment);
        }
        else {
          this.RootNode.AddFirst(comment);
        }
      }
    }

    private bool IsComment(XNode node) {
      var resultaat = false;
      if (node != null) {
        resultaat = node is XComment;
      }

      return resultaat;
    }

    public string GetXml() {
      var resultaat = string.Empty;
      if (this._xDoc != null) {
        resultaat = this._xDoc.ToString();
      }

      return resultaat;
    }

    /// <summary>
    /// Reformats an XML string with two-space indentation and each attribute on its own line;
    /// LoadXml errors are not caught here, and a string that yields no document element gives an
    /// empty result.
    /// </summary>
    protected static string BeautifyXml(string xml) {
      var resultaat = string.Empty;
      var xmlDocument = new XmlDocument();
      xmlDocument.LoadXml(xml);
      if (xmlDocument.DocumentElement != null) {
        var stringWriter = new StringBuilder();
        var xmlSettings = new XmlWriterSettings { Indent = true, IndentChars = "  ", NewLineOnAttributes = true };
        using (XmlWriter xmlTextWriter = XmlWriter.Create(stringWriter, xmlSettings)) {
          xmlDocument.Save(xmlTextWriter);
          resultaat = stringWriter.ToString();
        }
      }

      return resultaat;
    }

    protected static bool DoWriteFile(string path, string xml) {
      var resultaat = false;
      try {
        File.WriteAllText(path, xml);
        resultaat = true;
      }
      catch {
        resultaat = false;
      }

      return resultaat;
    }
    #endregion

    #region Read file
    /// <summary>
    /// Returns null when the file cannot be read, is empty or does not parse; only a parsed
    /// document reaches object creation.
    /// </summary>
    protected static T DoRead<T>(string path, IBugUnit bugUnit= null) where T : XmlFileBase {
      T config;
      config = null;
      var yDoc = GetXDoc(path, bugUnit);
      if (yDoc != null) {
        config = DoCreateConfigObj<T>(path, yDoc, bugUnit);
      }

      return config;
    }

    /// <summary>
    /// Builds a document holding just the named root; nothing is written to path until Save is
    /// called.
    /// </summary>
    protected static T DoCreateEmpty<T>(string rootNameName, string path, IBugUnit bugUnit = null) where T : XmlFileBase {
      var xDoc = new XDocument(new XElement(rootNameName));
      return DoCreateConfigObj<T>(path, xDoc, bugUnit);
    }

    public static T DoCreateFromXml<T>(string xml, IBugUnit bugUnit = null) where T : XmlFileBase {
      T config;
      config = null;
      var xDoc = GetXDocFromXml(xml, bugUnit);
      if (xDoc != null) {
        config = DoCreateConfigObj<T>(string.Empty, xDoc, bugUnit);
      }

      return config;
    }

    private static T DoCreateConfigObj<T>(string path, XDocument doc, IBugUnit bugUnit = null) where T : XmlFileBase {
      T resultaat;
      resultaat = null;
      try {
        if (doc != null) {
          // Reflection needs T to have a public constructor taking (string path, XDocument doc);
          // without one the call throws, the exception is reported as XmlCreateConfigObjFromXDoc
          // and null is returned.
          resultaat = (T)Activator.CreateInstance(typeof(T), new object[] { path, doc });
        }
        else {
          const string tekst = "Cannot create config object when XDocument = null.";
          StatusDispatcher.SendBug(bugUnit, enumBugCode.XmlCreateConfigObjFromXDoc, tekst, null);
        }
      }
      catch (Exception e) {
        resultaat = null;
        StatusDispatcher.SendBug(bugUnit, enumBugCode.XmlCreateConfigObjFromXDoc, string.Empty, e);
      }

      return resultaat;
    }

    private static XDocument GetXDocFromXml(string xml, IBugUnit bugUnit) {
      XDocument resultaat = null;
      try {
        // Null or empty text yields null without a bug report; only parse exceptions are reported.
        if (!string.IsNullOrEmpty(xml)) {
          resultaat = XDocument.Parse(xml);
        }
      }
      catch (Exception e) {
        resultaat = null;
        StatusDispatcher.SendBug(bugUnit, enumBugCode.XmlParsingXml, string.Empty, e);
      }

      return resultaat;
    }

    public static XDocument GetXDoc(string path, IBugUnit bugUnit= null) {
      XDocument resultaat = null;
      try {
        var xml = DoReadFile(path, bugUnit);
        // A file that reads as empty is not parsed, so it also yields null without a parse report.
        if (!string.IsNullOrEmpty(xml)) {
          resultaat = GetXDocFromXml(xml, bugUnit);
        }
      }
      catch (Exception e) {
        resultaat = null;
        StatusDispatcher.SendBug(bugUnit, enumBugCode.XmlReadingXDocFromFile, string.Empty, e);
      }

      return resultaat;
    }

    private static string DoReadFile(string path, IBugUnit bugUnit) {
      string resultaat = string.Empty;
      try {
        // Any read failure, such as a missing file, is reported as IOreadFile and turned into an
        // empty string.
        resultaat = File.ReadAllText(path);
      }
      catch (Exception e) {
        resultaat = string.Empty;
        StatusDispatcher.SendBug(bugUnit, enumBugCode.IOreadFile, string.Empty, e);
      }

      return resultaat;
    }
    #endregion

    #region Read/Write helpers
    #region string
    /// <summary>
    /// The default is returned when the parent or the named direct child is absent; an existing but
    /// empty element returns an empty string, not the default.
    /// </summary>
    protected string GetElementValue(XElement parentNode, string nodeName, string defaultValue) {
      var resultaat = defaultValue;
      if (parentNode != null) {
        var node = parentNode.Element(nodeName);
        if (node != null) {
          resultaat = node.Value;
        }
      }

      return resultaat;
    }

    /// <summary>
    /// Same lookup as the overload above, starting from the document root.
    /// </summary>
    protected string GetElementValue(string nodeName, string defaultValue) {
      var resultaat = defaultValue;
      if (this._xDoc != null && this._xDoc.Root != null) {
        var node = this._xDoc.Root.Element(nodeName);
        if (node != null) {
          resultaat = node.Value;
        }
      }

      return resultaat;
    }
    #endregion

    #region long
    protected long GetLongElementValue(XElement parentNode, string nodeName, long defaultValue) {
      long resultaat = defaultValue;
      if (parentNode != null) {
        var node = parentNode.Element(nodeName);
        if (node != null) {
          string tekst = node.Value;
          if (tekst != null) {
            // TryParse sets resultaat to 0 when it fails, so the ternary restores the default;
            // e.g. "12" gives 12, while "abc" or "1.5" give defaultValue.
            resultaat = long.TryParse(tekst, out resultaat) ? resultaat : defaultValue;
          }
        }
      }

      return resultaat;
    }

    protected long GetLongElementValue(string nodeName, long defaultValue) {
      long resultaat = defaultValue;
      // The default is passed as text so that a missing element parses back to defaultValue.
      string tekst = this.GetElementValue(nodeName, defaultValue.ToString());
      if (tekst != null) {
        resultaat = long.TryParse(tekst, out resultaat) ? resultaat : defaultValue;
      }

      return resultaat;
    }
    #endregion

    #region write
    /// <summary>
    /// Updates the first direct root child with this name, creating and appending it when absent;
    /// returns null when the document has no root.
    /// </summary>
    protected XElement SetElementValue(string nodeName, string value) {
      XElement resultaat = null;
      if (this._xDoc != null && this._xDoc.Root != null) {
        resultaat = this._xDoc.Root.Element(nodeName);
        if (resultaat == null) {
          resultaat = new XElement(nodeName);
          this._xDoc.Root.Add(resultaat);
        }

        resultaat.Value = value;
      }

      return resultaat;
    }
    #endregion
    #endregion

    #region Attributes
    #region string
    public static string GetStringAttribute(XElement node, string attributeName, string defaultValue) {
      var resultaat = defaultValue;
      if (node != null) {
        var attribute = node.Attribute(attributeName);
        if (attribute != null) {
          resultaat = attribute.Value;
        }
      }

      return resultaat;
    }

    protected void SetStringAttribute(XElement node, string attributeName, string value) {
      if (node != null) {
        node.SetAttributeValue(attributeName, value);
      }
    }
    #endregion

    #region Bool
    protected void SetBoolAttribute(XElement node, string attributeName, bool value) {
      if (node != null) {
        // bool.ToString writes "True" or "False", which GetBoolAttribute reads back because
        // bool.TryParse ignores case.
        node.SetAttributeValue(attributeName, value.ToString());
      }
    }
    #endregion

    #region int
    protected static int GetIntAttribute(XElement node, string attributeName, int defaultValue) {
      var resultaat = defaultValue;
      if (node != null) {
        var attribute = node.Attribute(attributeName);
        if (attribute != null) {
          string tekst = attribute.Value;
          resultaat = int.TryParse(tekst, out resultaat) ? resultaat : defaultValue;
        }
      }

      return resultaat;
    }

    protected void SetIntAttribute(XElement node, string attributeName, int value) {
      if (node != null) {
        node.SetAttributeValue(attributeName, value.ToString());
      }
    }
    #endregion

    #region long
    protected static long GetLongAttribute(XElement node, string attributeName, long defaultValue) {
      var resultaat = defaultValue;
      if (node != null) {
        var attribute = node.Attribute(attributeName);
        if (attribute != null) {
          string tekst = attribute.Value;
          resultaat = long.TryParse(tekst, out resultaat) ? resultaat : defaultValue;
        }
      }

      return resultaat;
    }
    #endregion

    #region Double
    // ReSharper disable once InconsistentNaming
    protected static double GetDoubleAttribute(XElement node, string attributeName, double defaultValue) {
      var resultaat = defaultValue;
      if (node != null) {
        var attribute = node.Attribute(attributeName);
        if (attribute != null) {
          string tekst = attribute.Value;
          // Parsed with the invariant culture, so "1.5" reads as 1.5 whatever the machine's
          // locale.
          resultaat = double.TryParse(tekst, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out resultaat) ? resultaat : defaultValue;
        }
      }

      return resultaat;
    }
    #endregion

    #region Bool
    protected static bool GetBoolAttribute(XElement node, string attributeName, bool defaultValue) {
      var resultaat = defaultValue;
      if (node != null) {
        var attribute = node.Attribute(attributeName);
        if (attribute != null) {
          string tekst = attribute.Value;
          // Only text that bool.TryParse accepts counts; "1", "yes" or an empty value fall back to
          // defaultValue.
          resultaat = bool.TryParse(tekst, out resultaat) ? resultaat : defaultValue;
        }
      }

      return resultaat;
    }
    #endregion

    #region Enum
    protected void SetEnumAttribute<T>(XElement node, string attributeName, T value) where T : struct, IConvertible {
      if (node != null) {
        // Writes the member name, which GetEnumAttribute later matches by name.
        node.SetAttributeValue(attributeName, value.ToString());
      }
    }

    protected static T GetEnumAttribute<T>(XElement node, string attributeName, T defaultValue) where T : struct, IConvertible {
      // -999 marks "no matching name", so a member whose value is -999 also maps to defaultValue.
      int currentValue = GetEnumTypeValue(typeof(T), node, attributeName, -999);
      if (currentValue == -999) {
        currentValue = Convert.ToInt32(defaultValue);
      }

      return (T)Enum.ToObject(typeof(T), currentValue);
    }

    protected static int GetEnumTypeValue(Type enumType, XElement node, string attributeName,
                                          int defaultValue) {
      var resultaat = defaultValue;
      // Matching is by name and case-insensitive through ToUpper on both sides, e.g. "warning"
      // finds a member named Warning; numeric text such as "2" matches no name and leaves
      // defaultValue.
      var tekst = GetStringAttribute(node, attributeName, string.Empty).ToUpper(); 
      if (tekst != string.Empty) {
        var names = Enum.GetNames(enumType);
        foreach (var name in names) {
          if (name.ToUpper() == tekst) {
            resultaat = (int)Enum.Parse(enumType, name);
          }
        }
      }

      return resultaat;
    }
    #endregion
    #endregion

    #region Nodes
    protected XElement GetChild(string name) {
      XElement resultaat = null;
      if (this._xDoc != null) {
        resultaat = GetChild(this._xDoc.Root, name);
      }

      return resultaat;
    }

    protected XElement GetChild(XElement parentNode, string name) {
      XElement resultaat = null;
      if (parentNode != null) {
        resultaat = parentNode.Element(name);
      }

      return resultaat;
    }

    /// <summary>
    /// Always appends a new element, even when one with this name exists; GetOrCreateChild reuses
    /// an existing one instead.
    /// </summary>
    protected XElement CreateChild(string name) {
      XElement resultaat = null;
      if (this._xDoc != null && this._xDoc.Root != null) {
        resultaat = new XElement(name);
        this._xDoc.Root.Add(resultaat);
      }

      return resultaat;
    }

    protected XElement GetOrCreateChild(string name) {
      var resultaat = this.GetChild(name);
      if (resultaat == null) {
        if (this._xDoc != null && this._xDoc.Root != null) {
          resultaat = new XElement(name);
          this._xDoc.Root.Add(resultaat);
        }
      }

      return resultaat;
    }

    protected XElement GetOrCreateChild(XElement node, string name) {
      var resultaat = this.GetChild(node, name);
      if (resultaat == null) {
        if (node != null) {
          resultaat = new XElement(name);
          node.Add(resultaat);
        }
      }

      return resultaat;
    }

    /// <summary>
    /// Only the child is created on demand; if the parent element is missing, null is returned and
    /// nothing is added.
    /// </summary>
    protected XElement GetOrCreateChild(string nameParent, string nameChild) {
      XElement resultaat = null;
      var nodeParent = this.GetChild(nameParent);
      if (nodeParent != null) {
        resultaat = nodeParent.Element(nameChild);
        if (resultaat == null) {
          resultaat = new XElement(nameChild);
          nodeParent.Add(resultaat);
        }
      }

      return resultaat;
    }

    protected List<string> GetList(string parentNodeName, string nodeName) {
      var resultaat = new List<string>();
      if (this._xDoc != null && this._xDoc.Root != null) {
        // Collects from every root child called parentNodeName in document order; e.g. two Items
        // elements each holding Item nodes give all their values in one list. The list is empty
        // when there is no root.
        var nodes = this._xDoc.Root.Elements(parentNodeName).Elements(nodeName);
        resultaat.AddRange(nodes.Select(x => x.Value));
      }

      return resultaat;
    }

    protected List<XElement> GetChildNodes(string parentNodeName, string nodeName) {
      var resultaat = new List<XElement>();
      if (this._xDoc != null && this._xDoc.Root != null) {
        var nodes = this._xDoc.Root.Elements(parentNodeName).Elements(nodeName);
        resultaat.AddRange(nodes);
      }

      return resultaat;
    }

    protected List<XElement> GetChildNodes(string nodeName) {
      var resultaat = new List<XElement>();
      if (this._xDoc != null && this._xDoc.Root != null) {
        var nodes = this._xDoc.Root.Elements(nodeName);
        resultaat.AddRange(nodes);
      }

      return resultaat;
    }
    #endregion
  }
}
