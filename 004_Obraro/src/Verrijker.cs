using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace Obraro
{
  /// <summary>
  /// Adds attributes to the child elements of an XML fragment according to a DefVerrijker
  /// definition. CurIndex counts the Verrijk calls made on this instance.
  /// </summary>
  public class Verrijker : IWisbaar
  {
    #region Public properties

    // Token key van definities
    public string TokenKey { get; private set; }

    // Definities van verrijkingen en aanpassingen
    public DefVerrijker Definition { get; private set; }

    // Teller van het aantal verrijkingen
    public int CurIndex { get; private set; }

    #endregion Public properties

    #region Constructor

    public Verrijker(string tokenKey, DefVerrijker def)
    {
      TokenKey   = tokenKey;
      Definition = def;
      CurIndex   = -1;
    }

    public void Vernietig()
    {
      Definition = null;
    }

    #endregion Constructor

    #region Public interface

    public string Verrijk(string xml, string fileNaam, ScenarioStartData data)
    {
      // Standaard de ongewijzigde xml
      string result = xml;

      // Teller verhogen
      CurIndex += 1;

      // laat XML inlezen
      var document = GetXmlDoc(xml);
      if (document != null)
      {
        // Alle nodes verkrijgen
        var nodes = new List<XmlNode>();
        // Only direct children of the wrapper are the starting nodes; filters and XPath go further
        // down from them.
        nodes.AddRange(document.DocumentElement.ChildNodes.Cast<XmlNode>());

        /*
         * Samenvattend wordt per attribuutverrijking het volgende uitgevoerd
         * - Filteren node
         * - Ev afvallen nodes/niet verwerken bij filter-uitslag
         * - Ev doorsturen met attribuuts-xpad
         * - In te vullen nodes als gevolg afvangen en doorsturen
         * - aan ALLE nodes de tekstwaarde (indien opgegeven/ingevuld) toevoegen
         * - aan ALLE nodes de berekende waarde (indien opgegeven/ingevuld) toevoegen
         */
        DoAttribuutVerrijkingen(nodes, fileNaam, data);

        // Resultaat
        result = document.DocumentElement.InnerXml;
      }

      // Lever resultaat op
      return result;
    }

    private void DoAttribuutVerrijkingen(List<XmlNode> nodeLijst, string curFileNaam, ScenarioStartData data)
    {
      // Door iedere verrijking
      foreach (var verrijking in Definition.AttribuutVerrijkingen)
      {
        // Filtering
        var fNodeLijst = FilterNodeLijst(nodeLijst, curFileNaam, verrijking, data);

        // XPath
        var xNodeLijst = ApplyXPathToNodeLijst(fNodeLijst, verrijking, data);

        // Tekst
        SetAttribTekst(xNodeLijst, verrijking, data);
        
        //Waarde
        BerekenEnSchrijfAttribuutWaarde(xNodeLijst, curFileNaam, verrijking, data);
      }
    }

    private void BerekenEnSchrijfAttribuutWaarde(List<XmlNode> nodeLijst, string curFileNaam, DefAttribuutVerrijking verrijking, ScenarioStartData data)
    {
      // Door iedere node heen
      foreach (var curNode in nodeLijst)
      {
        // Controleren of het een element is
        var curEl = curNode as XmlElement;
        if (curEl != null)
        {
          // Attribuutnaam
          var attribNaam = verrijking.AttribuutNaam;
          // Moet je zijn
          if ((!string.IsNullOrEmpty(attribNaam)) && (!string.IsNullOrEmpty(verrijking.AttribuutWaardeFunctieString)))
          {
            // Bereken waarde
            var attribWaarde = GetAttribuutValue(curEl, curFileNaam, verrijking, data);
            // Waarde binnenzetten, evt overschrijvend
            curEl.SetAttribute(attribNaam, attribWaarde);
          }
        }
      }
    }
    
    #endregion Public interface

    #region Utilitiees

    private string GetFileNamePart(string fileName, int vanaf, int tot, bool inclusiefExtensie)
    {
      // Guards
      var filteredFileName = fileName;
      if (! string.IsNullOrEmpty(filteredFileName))
      {
        // Extensie er eventueel af halen
        if (! inclusiefExtensie)
        {
          filteredFileName = Path.GetFileNameWithoutExtension(fileName);
        }

        // Normal mode
        if (tot > vanaf)
        {
          var start     = Math.Min(Math.Max(0, vanaf), filteredFileName.Length);
          int len       = Math.Max(0, Math.Min(tot - start, filteredFileName.Length - start));
          filteredFileName     = filteredFileName.Substring(start, len);
        }
        // Naar het einde
        else if (tot == -1)
        {
          var start     = Math.Min(Math.Max(0, vanaf), filteredFileName.Length);
          filteredFileName     = filteredFileName.Substring(start);
        }
        // Altijd leeg
        else
        {
          filteredFileName = string.Empty;
        }
        return filteredFileName;
      }
      return filteredFileName;
    }

    private XmlDocument GetXmlDoc(string xml)
    {
      XmlDocument doc = null;
      if (! string.IsNullOrEmpty(xml))
      {
        try
        {
          doc = new XmlDocument();
          // The wrapper allows fragments with several top-level elements or loose text.
          doc.LoadXml("<R>" + xml + "</R>");
        }
        catch
        {
          doc = null;
        }
      }
      return doc;
    }

    #endregion Utilities

    #region Definities

    // Instantieren en retourneren op basis van tokenkey
    public static Verrijker Create(string tokenKey)
    {
      Verrijker result = null;

      var def = VerrijkerHelper.GetDefinition(tokenKey);
      if (def != null)
      {
        result = new Verrijker(tokenKey, def);
      }
      return result;
    }

    #endregion Definities

    #region Private methods / utilities - Filter

    private List<XmlNode> FilterNodeLijst(List<XmlNode> nodeLijst, string curFileName, DefAttribuutVerrijking verrijking, ScenarioStartData data)
    {
      var result = new List<XmlNode>();

      // Door iedere node heen gaan
      foreach (var curNode in nodeLijst)
      {
        // Nodefilter toepassen
        var filteredNode = FilterNode(curNode, curFileName, verrijking, data);

        if (filteredNode != null)
        {
          result.Add(filteredNode);
        }
      }
      // Den lijst retourneren
      return result;
    }

    private XmlNode FilterNode(XmlNode curNode, string curFileName, DefAttribuutVerrijking verrijking, ScenarioStartData data)
    {
      // Basis
      var resultSet = curNode;
      
      // note - -filters kunnen meerdere wezen, lekker handig (FileNaam, XPath bijvoorbeeld)

      // Alle filter-items
      foreach (var item in verrijking.NodeFilter.Items)
      {
        // Guard
        if (resultSet == null)
        {
        }
        // Xml Xpath
        else if (item.ValueIs(enumVerrijkingNodeFilter.Select))
        {
          var naam      = item.GetParValue(0, string.Empty);
          var attribNaam  = item.GetParValue(1, string.Empty);
          var attribWaarde  = item.GetParValue(2, string.Empty);

          // The value is placed between single quotes without escaping, so a value that contains a
          // quote makes an invalid XPath.
          var xPad = "//" + naam + "[@" + attribNaam + "='" + attribWaarde + "']";
          // Applies to curNode, not to the result of an earlier filter. Because of "//", the
          // search covers the whole document, not only this node.
          resultSet = curNode.SelectSingleNode(xPad);
        }
        // Filenaam filteren
        else if (item.ValueIs(enumVerrijkingNodeFilter.FileNaam))
        {
          // 4 Parameters: filenaam, start, eind, inclusief extensie
          var fileNaam = item.GetParValue(0, string.Empty);
          var startExpr = item.GetIntParValue(1, -1);
          var eindExpr = item.GetIntParValue(2, -1);
          var inclVerp = item.GetBoolParValue(3, false);

          // Extensie eventueel van de gevraagde filenaam af halen
          fileNaam = inclVerp ? fileNaam : Path.GetFileNameWithoutExtension(fileNaam);
          var curFileNaam = GetFileNamePart(curFileName, startExpr, eindExpr, inclVerp);

          // Strings gelijk?
          if (! Lib.IsGelijk(fileNaam, curFileNaam))
          {
            // Filtering aanbrengen
            resultSet = null;
          }
        }
        // Index filteren
        else if (item.ValueIs(enumVerrijkingNodeFilter.Index))
        {
          // Eerste parameter: 0..n etc
          var gevraagdeIndex = item.GetIntParValue(0, 0);
          // Tweede parameter: Gelijk, kleiner of groter dan
          var vergelijker    = item.GetEnumParValue(1, enumVerrijkingVergelijker.gelijk);

          // Gelijk geeft null terug als FALSE
          if (vergelijker == enumVerrijkingVergelijker.gelijk)
          {
            // Index filters compare against the number of Verrijk calls, not the position of the
            // node; all nodes of one call pass or fail together.
            if (gevraagdeIndex != CurIndex)
            {
              resultSet = null;
            }
          }
          // Kleiner geeft ook null terug als FALSE
          else if (vergelijker == enumVerrijkingVergelijker.kleiner)
          {
            if (CurIndex >= gevraagdeIndex)
            {
              resultSet = null;
            }
          }
          // Groter geeft ook null terug als FALSE
          else if (vergelijker == enumVerrijkingVergelijker.groter)
          {
            if (CurIndex <= gevraagdeIndex)
            {
              resultSet = null;
            }
          }
        }
      }
      return resultSet;
    }

    #endregion Private methods / utilities

    #region Private methods / utilities - XPath / Insert
    
    private List<XmlNode> ApplyXPathToNodeLijst(List<XmlNode> nodeLijst, DefAttribuutVerrijking verrijking, ScenarioStartData data)
    {
      var result = new List<XmlNode>();

      // Alle nodes
      foreach (var node in nodeLijst)
      {
        // Guard
        if (! string.IsNullOrEmpty(verrijking.XPad))
        {
          // move to new path
          var nodeResults = node.SelectNodes(verrijking.XPad);

          // Voeg alle gevonden resultaten toe
          foreach (var el in nodeResults)
          {
            var xEl = el as XmlElement;
            if (xEl != null)
            {
              result.Add(xEl);
            }
          }
        }
        else
        {
          // Niet veranderen
          result.Add(node);
        }
      }

      return result;
    }

    #endregion Private methods / utilities - XPath / Insert

    #region Private methods / utilities - Attribuuttekst

    private static void SetAttribTekst(List<XmlNode> nodeList, DefAttribuutVerrijking verrijking, ScenarioStartData data)
    {
      // Door iedere node heen
      foreach (var curNode in nodeList)
      {
        // Controleren of het een element is
        var curEl = curNode as XmlElement;
        if (curEl != null)
        {
          if ((!string.IsNullOrEmpty(verrijking.AttribuutNaam)) && verrijking.HasAttribuutTekst)
          {
            // Schrijf attribuut
            curEl.SetAttribute(verrijking.AttribuutNaam, verrijking.AttribuutTekst);
          }
        }
      }
    }

    #endregion Private methods / utilities - Attribuuttekst

    #region Private methods / utilities - Attribuutwaarde

    private string GetAttribuutValue(XmlElement element, string curFileName, DefAttribuutVerrijking verrijking, ScenarioStartData data)
    {
      // resultaat
      var res = string.Empty;

      // Alle functie-items
      foreach (var item in verrijking.AttribuutWaardeFunctie.Items)
      {
        string curStukje = string.Empty;

        // Tekstvastzetter
        if (item.ValueIs(enumVerrijkingWaardeFunctie.Tekst))
        {
          var curStuk = item.GetParValue(0, string.Empty);
          curStukje = curStuk;
        }
        // Index verkrijgen
        else if (item.ValueIs(enumVerrijkingWaardeFunctie.Index))
        {
          var expr = item.GetParValue(0, string.Empty);
          var curWaarde = CurIndex;
          
          // Evt bereken
          if (! string.IsNullOrEmpty(expr))
          {
            // Evalueer
            var res2 = EvalIntExpr(expr, curWaarde);

            // Geldige uitkomst?
            if (res2 != int.MinValue)
            {
              curWaarde = res2;
            }
          }

          // Uitvoer
          curStukje = curWaarde.ToString();
        }
        // Filenaam
        else if (item.ValueIs(enumVerrijkingWaardeFunctie.FileNaam))
        {
          // 3 Parameters: start, eind, inclusief extensie
          var startExpr = item.GetIntParValue(0, -1);
          var eindExpr  = item.GetIntParValue(1, -1);
          var inclVerp  = item.GetBoolParValue(2, false);
          
          curStukje = GetFileNamePart(curFileName, startExpr, eindExpr, inclVerp);
        }
        // Attribuut
        else if (item.ValueIs(enumVerrijkingWaardeFunctie.Attribuut))
        {
          var attribuutNaam = item.GetParValue(0, string.Empty);
          
          // Attribuut-naam gevuld?
          if (!string.IsNullOrEmpty(attribuutNaam))
          {
            // Reads from the element as it is now, so attributes set by earlier enrichments are
            // already visible.
            curStukje = XmlHelper.GetStringAttribute(element, attribuutNaam, string.Empty);
          }
        }

        // Optellen uitvoer
        res += curStukje;
      }
      return res;
    }

    private static int EvalIntExpr(string expr, int valueX)
    {
      // Standaard geen uitkomst
      int result = int.MinValue;

      if (! string.IsNullOrEmpty(expr))
      {
        // x vervangen door de waarde
        var eExpr = expr.Replace("x", valueX.ToString());
        eExpr = eExpr.Replace("X", valueX.ToString());

        if (! string.IsNullOrEmpty(eExpr))
        {
          // Expressie berekenen
          try
          {
            var dataTable = new DataTable();
            // DataTable.Compute evaluates the text as an ADO.NET expression; a division can give a
            // non-integer, which then fails GetIntValue and gives int.MinValue.
            var val = dataTable.Compute(eExpr, "");

            var valStr = val == null ? string.Empty : val.ToString();
            result = XmlHelper.GetIntValue(valStr, int.MinValue);
          }
          catch
          {
            result = int.MinValue;
          }
        }
      }
      return result;
    }

    #endregion Private methods / utilities - Attribuutwaarde
  }
}
