/*
 * Reads game-counter definitions from XML nodes, checks their attributes, and works out the
 * counter IDs and data paths used at run time. The constructor copies the node's attributes into
 * the base-class properties, normalises the additions list, then reads the event and the child
 * Veld definitions. ExpandList gathers definitions from a section and then from the root's
 * SpelTellers node, keeping the first per BasisID. The static Check functions are named by the
 * ControleFuncs metadata and report problems through CheckData. ID calculation joins BasisID, an
 * optional "_addition_" part and a group index whenever HasVolgnummer holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;
using Microsoft.Surface.Presentation.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
  public class DefSpelTeller : DefSpelTellerBase
  {
    [Nd("ndRoot", "Deze node bevat alle speltellers op rootniveau.", enumKardinaliteit.NulOfEen)]
    public const string ndSpelTellers = "SpelTellers";
    [Nd("ndSpelTellers", "Definitie van 1 of meer (spel-specifieke) tellers.", enumKardinaliteit.Onbepaald)]
    [Nd("ndSectie", "Definitie van 1 of meer (spel-specifieke) tellers.", enumKardinaliteit.Onbepaald)]
    public const string ndSpelTeller = "SpelTeller";


    /// <summary>
    /// ControleFuncs names CheckBasisID below, which rejects system-counter names, IDs that
    /// GetVolgnummer finds an index in, and duplicates at root or section level.
    /// </summary>
    [AttStd("ndSpelTeller", "Unieke identifier van de spelteller. Let op: 1) BasisID mag NIET eindigen op een integer. 2) BasisID mag NIET beginnen met een $", enumAttType.String, Verplicht = true, ControleFuncs = "CheckBasisID")]
    public const string attBasisID = "BasisID";
    /// <summary>
    /// Same attribute name as attSpelTellerGroepNaam; the constructor reads GroepNaam through this
    /// constant.
    /// </summary>
    public const string cAttGroepNaam = "GroepNaam";

    [AttStd("ndSpelTeller", "Aantal leden die de groep minimaal bevat. Als deze waarde groter is dan 0, dan wordt bij een niet lege groepnaam minimaal dit aantal aangemaakt.", enumAttType.Int, Verplicht = false, DefaultValue = 0)]
    public const string attMinGroepAantal = "GroepMinAantal";
    /// <summary>
    /// Same attribute names as attEvent and attSysteemTeller; CheckEvent and CheckSysteemTeller
    /// read through these constants.
    /// </summary>
    public const string cAttEvent = "Event";
    public const string cAttSysteemTeller = "SysteemTeller";
    /// <summary>
    /// Event value that requires the SysteemTeller attribute to be filled, and the only value for
    /// which a SysteemTeller attribute is accepted without a warning.
    /// </summary>
    public const string cEventSysteemTeller = "SysteemTeller";

    [AttStd("ndSpelTeller", "Als deze vlag true is, wordt de teller bij een level-overgang NIET gereset.", enumAttType.Bool, DefaultValue = false)]
    public const string attGlobal = "IsGlobal";

    /// <summary>
    /// The default of -1 is below the threshold of 2 that the description gives, so by default no
    /// repeating series is made.
    /// </summary>
    [AttStd("ndSpelTeller", "Als deze waarde groter is dan 1, dan wordt een herhalende reeks gecreeerd:  0, 1, 2, ... (modulo - 1), 0, 1, 2, ... (modulo - 1), 0, 1, 2, ...", enumAttType.Int, DefaultValue = -1)]
    public const string attModulo = "Modulo";

    [AttStd("ndSpelTeller", "DataPad die aangeeft waar teller naartoe geschreven wordt. <file>/<groep>/<code>. Hierbij is 'file' de naam van de score file zonder extensie. Als dit attribuut een geldig datapad bevat, dan wordt de teller iedere wijziging naar de opgegeven score-file geschreven.", enumAttType.TellerDataPad, DefaultValue = "")]
    public const string attDataPad = "DataPad";

    /// <summary>
    /// Each option chooses which of the three DataPad segments gets the counter index appended in
    /// IndexToDataPad.
    /// </summary>
    [AttStd("ndSpelTeller", "Enumeratie die de relatie beschrijft tussen TellerID en het DataPad.", enumAttType.String, DefaultValue = enumDataPadFormat.Standaard, Opties = new string[] { "", "IndexNaarFile", "IndexNaarGroep", "IndexNaarCode" }, OptiesUitleg = new string[] { "Geen aanpassing.", "Volgnummer wordt toegevoegd aan file-sub-pad.", "Volgnummer wordt toegevoegd aan groep-sub-pad.", "Volgnummer wordt toegevoegd aan code-sub-pad." })]
    public const string attDataPadFormat = "DataPadFormat";

    [AttStd("ndSpelTeller", "Waarde waarmee de teller geinitialiseerd wordt. Let op: dit mag zowel een integer als een score cmd, die een waarde ophaalt uit een score file, zijn. Igv van een commando wordt het commando uitgevoerd op het moment dat de teller geinitialiseerd wordt.", enumAttType.IntStartWaardeCmd, DefaultValue = "")]
    public const string attStartWaarde = "StartWaarde";
    public const string cGroepNaamGroep = "Groep";

    [AttStd("ndSpelTeller", "Gebeurtenis die geteld wordt.", enumAttType.String, DefaultValue = "Klik", ControleFuncs = "CheckEvent", Opties = new string[] { "SysteemTeller", "Geen", "Klik" }, OptiesUitleg = new string[] { "Systeemteller wijziging.", "Geen door de spellogica geraised event.", "Twee tegels klikken aan elkaar tot een paar." })]
    public const string attEvent = "Event";

    [AttStd("ndSpelTeller", "SysteemTeller waaraan de teller gekoppeld is.", enumAttType.String, ControleFuncs = "CheckSysteemTeller", Opties = new string[] { "", "CurMoeilijkheidsgraad", "GeluidVlag", "LevelNr", "MinMoeilijkheidsgraad", "SpeelTijdInMs", "TijdVerstrekenInSec" }, OptiesUitleg = new string[] { "Geen systeemteller.", "CurMoeilijkheidsgraad", "GeluidVlag", "LevelNr", "MinMoeilijkheidsgraad", "Tijd nodig om level-einde te bereiken. Let op: tot level einde is tellerwaarde 0. ", "Klok: Aantal verstreken seconden sinds level-start." })] 
    public const string attSysteemTeller = "SysteemTeller";

    [AttStd("ndSpelTeller", "Groep waarvoor de telling naar de verschillende leden uitgesplitst wordt. Let op: i.g.v. leeg vindt geen uitsplitsing plaats.", enumAttType.String, Opties = new string[] { "", "Groep" }, OptiesUitleg = new string[] { "Teller wordt niet uitgesplitst.", "Teller wordt uitgesplitst naar speler." })]
    public const string attSpelTellerGroepNaam = "GroepNaam";

    public const string nkSpelTeller = "ndSpelTeller";

    /// <summary>
    /// Definitions built from the child nodes named "Veld".
    /// </summary>
    public List<DefSpelTellerVeld> Velden { get; private set; }

    /// <summary>
    /// The base constructor only sets Event to 0 and creates an empty Toevoegingen list, so every
    /// other property is filled here from the node's attributes, using the listed defaults when an
    /// attribute is missing.
    /// </summary>
    public DefSpelTeller(XmlNode node) : base(node)
    {
      this.BasisID = XmlHelper.GetStringAttribute(node, attBasisID, "");
      this.GroepNaam = XmlHelper.GetStringAttribute(node, cAttGroepNaam, string.Empty);
      this.GroepMinAantal = XmlHelper.GetIntAttributeValue(node, attMinGroepAantal, 0);
      this.SysteemTeller = XmlHelper.GetStringAttribute(node, cAttSysteemTeller, string.Empty);
      this.IsGlobal = XmlHelper.GetBoolAttributeValue(node, attGlobal, false);
      this.Modulo = XmlHelper.GetIntAttributeValue(node, attModulo, -1);
      this.DataPad = XmlHelper.GetStringAttribute(node, attDataPad, string.Empty);
      this.DataPadFormat = XmlHelper.GetEnumValue<enumDataPadFormat>(node, attDataPadFormat, enumDataPadFormat.Standaard);
      this.StartWaarde = XmlHelper.GetStringAttribute(node, attStartWaarde, string.Empty);
      this.Toevoegingen = new List<string>();
      // Drops null or empty entries, lower-cases the rest and removes duplicates, so {"A", "a",
      // ""} becomes {"a"}. GetToevoegingPart and CalcTellerID lower-case their key so that it
      // matches these entries.
      IEnumerable<string> cleanToevoegingen = ReadToevoegingen(node).Where(x => !string.IsNullOrEmpty(x)).Select(y => y.ToLower()).Distinct();
      this.Toevoegingen.AddRange(cleanToevoegingen);
      // This virtual call runs the override below, which reads Event.
      this.ReadSpelProperties(node);
      this.Velden = XmlHelper.CreateDefLijst<DefSpelTellerVeld>(node, "Veld");
    }

    /// <summary>
    /// Builds an XPath string literal for any value. It uses single quotes when the value has none,
    /// double quotes when it has no double quote, and otherwise a concat of pieces: a'b"c becomes
    /// concat('a', "'", 'b"c'). A null value gives the empty literal ''.
    /// </summary>
    private static string XPathLiteral(string value)
    {
      if (value == null)
      {
        return "''";
      }
      if (value.Contains("'") == false)
      {
        return "'" + value + "'";
      }
      if (value.Contains("\"") == false)
      {
        return "\"" + value + "\"";
      }
      return "concat('" + value.Replace("'", "', \"'\", '") + "')";
    }

    /// <summary>
    /// Finds the SpelTeller node with the given BasisID among the section's children. If none is
    /// found, it tries the parent's SpelTellers child. It returns null when sectieNode is null or
    /// neither place has a match.
    /// </summary>
    public static XmlNode GetSpelTellerNode(XmlNode sectieNode, string basisID)
    {
      XmlNode node = null;
      if (sectieNode != null)
      {
        string xp = ndSpelTeller + "[@" + attBasisID + "=" + XPathLiteral(basisID) + "]";
        node = sectieNode.SelectSingleNode(xp);
        if (node == null)
        {
          XmlNode rootNode = sectieNode.ParentNode;
          if (rootNode != null)
          {
            // The fallback is evaluated from the parent node, so the path must step through the
            // SpelTellers wrapper.
            xp = ndSpelTellers + "/" + xp;
            node = rootNode.SelectSingleNode(xp);
          }
        }
      }
      return node;
    }

    /// <summary>
    /// The section is read first. DoExpandTellerLijst skips any BasisID already in the list, so a
    /// section-level definition wins over a root-level one with the same ID.
    /// </summary>
    public static void ExpandList(List<DefSpelTeller> targetLijst, XmlNode sectieNode)
    {
      DoExpandTellerLijst(targetLijst, sectieNode);
      XmlNode rootNode = XmlHelper.GetParentNode(sectieNode);
      XmlElement subNode = XmlHelper.GetChild(rootNode, ndSpelTellers);
      DoExpandTellerLijst(targetLijst, subNode);
    }

    /// <summary>
    /// Builds a definition for every SpelTeller child, even one that is then discarded. Entries
    /// with an empty BasisID are dropped. So is any BasisID already present, including entries that
    /// were in targetLijst before the call, so the first occurrence wins.
    /// </summary>
    private static void DoExpandTellerLijst(List<DefSpelTeller> targetLijst, XmlNode parentNode)
    {
      List<XmlNode> qdlNodeList = XmlHelper.GetChildNodes(parentNode, ndSpelTeller);
      foreach (XmlNode tellerNode in qdlNodeList)
      {
        DefSpelTeller teller = new DefSpelTeller(tellerNode);
        if (teller.BasisID != string.Empty && targetLijst.Exists(x => x.BasisID == teller.BasisID) == false)
        {
          targetLijst.Add(teller);
        }
      }
    }

    /// <summary>
    /// Each region is an independent test that adds its own error or warning through
    /// data.CreateError, so one BasisID can collect several messages. The returned string is always
    /// empty; findings travel only through data.
    /// </summary>
    public static string CheckBasisID(XmlElement tellerNode, MetaAtribNode attrib, CheckData data)
    {
      string result = string.Empty;
      XmlElement root = XmlHelper.GetRootNode(tellerNode);
      if (tellerNode != null)
      {
        string basisID = XmlHelper.GetStringAttribute(tellerNode, DefSpelTeller.attBasisID, "");
        if (string.IsNullOrEmpty(basisID) == false)
        {
          #region SysteemTeller
          // A new manager is created only to read its list of system-counter BasisIDs.
          SysteemTellerManager stm = new SysteemTellerManager();
          if (Lib.BevatString(stm.BasisIDs, basisID))
          {
            string refError = "BasisID " + Lib.Kootjes(basisID) + " niet toegestaan, want dit is al een systeem-teller.";
            data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
          }
          #endregion

          #region Hidden teller
          if (TellerManager.IsHiddenTeller(basisID))
          {
            string refError = "BasisID " + Lib.Kootjes(basisID) + " begint met een integer. Dit is niet toegestaan. Deze is gereserveerd voor hidden tellers.";
            data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
          }
          #endregion

          #region Eindigt op index integer
          // GetVolgnummer gives -1 when it finds no index in the ID. Any other value means the ID
          // would clash with the indices appended by CalcTellerID and GetAllTellerIDs, e.g.
          // "Score1" against index 1 of "Score".
          int index = TellerStatusBasis.GetVolgnummer(basisID);
          if (index > -1)
          {
            string refError = "BasisID " + Lib.Kootjes(basisID) + " eindigt op een integer. Dit is niet toegestaan. Reden: bij uitsplitsen naar groep worden indices toegevoegd. Dit geeft conflicten.";
            data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
          }
          #endregion

          #region Globaal
          bool isGlobal = XmlHelper.GetBoolAttributeValue(tellerNode, DefSpelTeller.attGlobal, false);
          #endregion

          #region Location
          // Whether the node lies under a section decides which of the duplicate checks below run.
          XmlElement sectieNode = XmlHelper.GetSectieNode(tellerNode);
          bool isOnSectieLevel = (sectieNode != null);
          #endregion

          #region Check dubo onder sectie teller
          if (isOnSectieLevel == true)
          {
            string xp = ndSpelTellers + "/" + ndSpelTeller + "[@" + attBasisID + "=" + XPathLiteral(basisID) + "]";
            XmlNode qteRootNode = root.SelectSingleNode(xp);
            if (qteRootNode != null && qteRootNode != tellerNode)
            {
              string refError = "BasisID " + Lib.Kootjes(basisID) + " komt ook voor als root-node-level teller. Dit is niet toegestaan!";
              data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
            }
          }
          #endregion


          #region Check dubo onder root teller
          // A root-level duplicate is reported only while checking the first node in document
          // order, so each group of duplicates yields one error rather than one per copy.
          if (isOnSectieLevel == false)
          {
            string xp = ndSpelTellers + "/" + ndSpelTeller + "[@" + attBasisID + "=" + XPathLiteral(basisID) + "]";
            XmlNodeList qteRootNodeList = root.SelectNodes(xp);
            if (qteRootNodeList.Count > 1)
            {
              if (qteRootNodeList[0] == tellerNode)
              {
                string refError = "BasisID " + Lib.Kootjes(basisID) + " niet uniek: wordt meer dan 1X op root-niveau gedefinieerd.";
                data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
              }
            }
          }
          #endregion
          #region Check dubo onder sectie teller node (1)
          // Same first-node-only rule, within the counter's own section.
          if (isOnSectieLevel == true)
          {
            string xp = ndSpelTeller + "[@" + attBasisID + "=" + XPathLiteral(basisID) + "]";
            XmlNodeList qteRootNodeList = sectieNode.SelectNodes(xp);
            if (qteRootNodeList.Count > 1)
            {
              if (qteRootNodeList[0] == tellerNode)
              {
                string refError = "BasisID " + Lib.Kootjes(basisID) + " niet uniek: wordt meer dan 1X binnen de sectie gedefinieerd.";
                data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
              }
            }
          }
          #endregion
          #region Check dubo onder sectie teller node (2)
          // Looks for the ID in all Sectie children of the root. If any copy is global, this is an
          // error because a global counter is not reset between levels; otherwise it is only a
          // warning. It is reported once, on the first copy.
          if (isOnSectieLevel == true)
          {
            string xp = "Sectie/" + ndSpelTeller + "[@" + attBasisID + "=" + XPathLiteral(basisID) + "]";
            XmlNodeList qteRootNodeList = root.SelectNodes(xp);
            if (qteRootNodeList.Count > 1)
            {
              if (qteRootNodeList[0] == tellerNode)
              {
                bool foundGlobalRefetition = false;
                foreach (XmlNode teller in qteRootNodeList)
                {
                  bool scopeIsGlobal = XmlHelper.GetBoolAttributeValue(teller, DefSpelTeller.attGlobal, false);
                  foundGlobalRefetition = foundGlobalRefetition || scopeIsGlobal;
                }
                if (foundGlobalRefetition == true)
                {
                  string refError = "BasisID " + Lib.Kootjes(basisID) + " wordt in meer dan 1 sectie gebruikt en de scope is minimaal 1X globaal. Dit is niet toegestaan.";
                  data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Error);
                }
                else
                {
                  string refError = "BasisID " + Lib.Kootjes(basisID) + " wordt in meer dan 1 sectie gebruikt. Dit kan conflicten opleveren. Advies: Gebruik verschillende ID's.";
                  data.CreateError(tellerNode, attrib, refError, basisID, enumSeverity.Warning);
                }
              }
            }
          }
          #endregion

        }
      }
      return result;
    }

    /// <summary>
    /// Requires a non-empty SysteemTeller attribute when Event is "SysteemTeller". A missing or
    /// empty Event passes, and the result is always empty.
    /// </summary>
    public static string CheckEvent(XmlElement tellerNode, MetaAtribNode attrib, CheckData data)
    {
      string result = string.Empty;
      if (tellerNode != null)
      {
        string actual = XmlHelper.GetStringAttribute(tellerNode, DefSpelTeller.cAttEvent, "");
        if (string.IsNullOrEmpty(actual) == false)
        {
          if (actual == cEventSysteemTeller)
          {
            string sysTellerID = XmlHelper.GetStringAttribute(tellerNode, DefSpelTeller.cAttSysteemTeller, string.Empty);
            if (sysTellerID == string.Empty)
            {
              string msg = "Het attribuut " + Lib.Kootjes(cAttSysteemTeller) + " mag niet leeg zijn, als het attribuut " + Lib.Kootjes(DefSpelTeller.cAttEvent) + " gevuld is met " + Lib.Kootjes(DefSpelTeller.cEventSysteemTeller);
              data.CreateError(tellerNode, attrib, msg, actual, enumSeverity.Error);
            }
          }
        }
      }
      return result;
    }
    
    /// <summary>
    /// The reverse of CheckEvent: a filled SysteemTeller with any Event other than "SysteemTeller",
    /// including a missing Event, gives a warning, not an error.
    /// </summary>
    public static string CheckSysteemTeller(XmlElement tellerNode, MetaAtribNode attrib, CheckData data)
    {
      string result = string.Empty;
      if (tellerNode != null)
      {
        string actual = XmlHelper.GetStringAttribute(tellerNode, DefSpelTeller.cAttSysteemTeller, "");
        if (string.IsNullOrEmpty(actual) == false)
        {
          string eventActual = XmlHelper.GetStringAttribute(tellerNode, DefSpelTeller.cAttEvent, string.Empty);
          if(eventActual != cEventSysteemTeller)
          {
            string msg = "Let op: geen waarde voor attribuut " + Lib.Kootjes(cAttSysteemTeller) + " verwacht omdat het attribuut " + Lib.Kootjes(DefSpelTeller.cAttEvent) + " niet gevuld is met: " + Lib.Kootjes(DefSpelTeller.cEventSysteemTeller) + ".";
            data.CreateError(tellerNode, attrib, msg, actual, enumSeverity.Warning);
          }
        }
      }
      return result;
    }

    public enumSpelTellerEvent Event { get; private set; }

    /// <summary>
    /// Called from the constructor; a missing Event attribute gives Klik.
    /// </summary>
    protected override void ReadSpelProperties(XmlNode node)
    {
      this.Event = XmlHelper.GetEnumValue<enumSpelTellerEvent>(node, attEvent, enumSpelTellerEvent.Klik);
    }

    public string GetDataPad(string tellerID)
    {
      return IndexToDataPad(tellerID, this.DataPad, this.DataPadFormat);
    }

    /// <summary>
    /// Returns an empty string unless basisPad has exactly three '/'-separated parts. With no index
    /// in tellerID, or with the Standaard format, basisPad comes back unchanged. Example: basisPad
    /// "scores/level/punten", format IndexNaarGroep and a tellerID for which GetVolgnummer gives 2
    /// result in "scores/level2/punten".
    /// </summary>
    public static string IndexToDataPad(string tellerID, string basisPad, enumDataPadFormat format)
    {
      string result = string.Empty;
      if (string.IsNullOrEmpty(basisPad) == false)
      {
        string[] parts = basisPad.Split('/');
        if (parts.Length == 3)
        {
          result = basisPad;
          int index = TellerStatusBasis.GetVolgnummer(tellerID);  // returns -1 if index not present
          if (index > -1)
          {
            if (format == enumDataPadFormat.IndexNaarFile)
            {
              parts[0] += index.ToString();
            }
            else if (format == enumDataPadFormat.IndexNaarGroep)
            {
              parts[1] += index.ToString();
            }
            else if (format == enumDataPadFormat.IndexNaarCode)
            {
              parts[2] += index.ToString();
            }
            result = string.Join("/", parts);
          }
        }
      }
      return result;
    }

    #region Retrieve TellerID Methods

    private string GetTellerID(int index)
    {
      return string.Empty;
    }

    private string GetTellerID(string groepNaam, int index)
    {
      return string.Empty;
    }

    private List<string> GetTellerIDs(int itemCount)
    {
      return new List<string>();
    }

    /// <summary>
    /// Without HasVolgnummer the index is ignored and only the basis parts are returned. Otherwise
    /// every basis part gets each index from 0 to groepCount-1: BasisID "Score" with no additions
    /// and groepCount 3 gives Score0, Score1, Score2, and groepCount 0 or less gives an empty list.
    /// </summary>
    public List<string> GetAllTellerIDs(int groepCount)
    {
      List<string> result = new List<string>();
      string[] basisParts = GetBasisParts();
      if (this.HasVolgnummer == false)
      {
        result.AddRange(basisParts);
      }
      else
      {
        int index = -1;
        while (index < groepCount - 1)
        {
          index += 1;
          foreach (string part in basisParts)
          {
            string item = part + index.ToString();
            result.Add(item);
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Generates IDs up to the index found in tellerID and tests membership. An ID without an index
    /// gives groepCount 0, so it can only match when HasVolgnummer is false and it equals a basis
    /// part.
    /// </summary>
    public bool Matches(string tellerID)
    {
      int groepCount = TellerStatusBasis.GetVolgnummer(tellerID) + 1;
      List<string> actualIDs = GetAllTellerIDs(groepCount);
      return Lib.BevatString(actualIDs, tellerID);
    }
    #endregion Retrieve TellerID Methods

    /// <summary>
    /// The index is appended only when it is 0 or more and HasVolgnummer is true. With the
    /// additions {"rood"} and index 1 the parts become "Score_rood_1"; with index -1 they stay
    /// "Score_rood_".
    /// </summary>
    public string[] CalcTellerIDs(int index)
    {
      string[] basisParts = this.GetBasisParts();
      if (index > -1 && HasVolgnummer == true)
      {
        string tekstIndex = index.ToString();
        basisParts = basisParts.Select(x => x + tekstIndex).ToArray();
      }
      return basisParts;
    }

    /// <summary>
    /// Checked in order. An empty BasisID gives nothing, and no HasVolgnummer gives the basis parts
    /// whatever the index. A group name equal to GroepNaam (by Lib.IsGelijk) gives the indexed
    /// parts. Any group name with an index below GroepMinAantal also gives them: with
    /// GroepMinAantal 2, index 1 gives IDs and index 2 gives an empty list.
    /// </summary>
    public List<string> CalcTellerIDs(string groepNaam, int index)
    {
      List<string> result = new List<string>();
      if (this.BasisID == string.Empty)
      { }
      else if (HasVolgnummer == false)
      { 
        string[] tellerIDs = GetBasisParts();
        result.AddRange(tellerIDs);
      }
      else if (Lib.IsGelijk(GroepNaam, groepNaam) == true)
      {
        string[] tellerIDs = CalcTellerIDs(index);
        result.AddRange(tellerIDs);
      }
      else if (index <= GroepMinAantal - 1)
      {
        string[] tellerIDs = CalcTellerIDs(index);
        result.AddRange(tellerIDs);
      }
      else if (Lib.IsGelijk(GroepNaam, groepNaam) == false)
      {

      }
      return result;
    }

    /// <summary>
    /// Builds one ID and returns empty when none applies. If additions exist and the given addition
    /// is not among them, the result is empty. Example: BasisID "Score", additions {"rood"},
    /// toevoeging "Rood", GroepMinAantal 2 and index 1 give "Score_rood_1".
    /// </summary>
    public string CalcTellerID(string toevoeging, string groepNaam, int index)
    {
      string result = string.Empty;
      string basisID = this.BasisID;
      string part = GetToevoegingPart(toevoeging);
      // A negative index adds no digits. Since -1 is at most GroepMinAantal-1 for any
      // GroepMinAantal of 0 or more, index -1 yields the unindexed ID.
      string tekstIndex = index < 0 ? string.Empty : index.ToString();
      if (string.IsNullOrEmpty(this.BasisID))
      { }
      else if(Toevoegingen.Count > 0 && string.IsNullOrEmpty(toevoeging) == false && Toevoegingen.Contains(toevoeging.ToLower()) == false)
      { }
      else if (HasVolgnummer == false)
      {
        result = basisID + part;
      }
      else if (index <= GroepMinAantal - 1)
      {
        result = basisID + part + tekstIndex;
      }
      else if (Lib.IsGelijk(GroepNaam, groepNaam) == true)
      {
        result = basisID + part + tekstIndex;
      }
      else if (Lib.IsGelijk(GroepNaam, groepNaam) == false)
      { }
      return result;
    }

    /// <summary>
    /// Thin static wrapper so callers holding a definition type can reach
    /// TellerManager.GetVeldIndex.
    /// </summary>
    public static int GetVeldIndex(string indexedTellerID)
    {
      return TellerManager.GetVeldIndex(indexedTellerID);
    }
  }

  /// <summary>
  /// Holds the parsed counter properties. Its constructor reads nothing from the node; subclasses
  /// fill the properties and may override the two virtual hooks.
  /// </summary>
  public class DefSpelTellerBase : DefBase
  {
    public string BasisID { get; protected set; }
    /// <summary>
    /// An index is appended when a group name is set or more than one member is required.
    /// GroepMinAantal 1 without a group name gives false, so IDs stay unindexed.
    /// </summary>
    public bool HasVolgnummer { get { return string.IsNullOrEmpty(this.GroepNaam) == false || this.GroepMinAantal > 1; } }
    public List<string> Toevoegingen { get; protected set; }
    public string GroepNaam { get; protected set; }
    public int GroepMinAantal { get; protected set; }
    public int Event { get; protected set; }

    public string SysteemTeller { get; protected set; }
    public bool IsGlobal { get; protected set; }

    public int Modulo { get; protected set; }
    protected string DataPad { get; set; }
    public string StartWaarde { get; protected set; }
    public enumDataPadFormat DataPadFormat { get; protected set; }  

    public DefSpelTellerBase(XmlNode node)
    {
      this.Event = 0;
      this.Toevoegingen = new List<string>();
    }

    protected virtual void ReadSpelProperties(XmlNode node)
    {}

    /// <summary>
    /// Default hook returns no additions, leaving Toevoegingen empty.
    /// </summary>
    protected virtual IEnumerable<string> ReadToevoegingen(XmlNode node)
    {
      return new string[] { };
    }

    /// <summary>
    /// An empty BasisID gives no parts, no additions give just BasisID, and otherwise one part per
    /// addition: "Score" with {"rood", "blauw"} gives "Score_rood_" and "Score_blauw_".
    /// </summary>
    protected string[] GetBasisParts()
    {
      string[] result;
      if (string.IsNullOrEmpty(this.BasisID) == true)
      {
        result = new string[] { };
      }
      else if (this.Toevoegingen.Count() == 0)
      {
        result = new string[] { this.BasisID };
      }
      else
      {
        string basisID = this.BasisID;
        result = Toevoegingen.Select(x => basisID + "_" + x + "_").ToArray();
      }
      return result;
    }

    /// <summary>
    /// Returns "_key_" only for a known addition, compared in lower case, and an empty string
    /// otherwise, so an unknown addition leaves the ID unchanged.
    /// </summary>
    protected string GetToevoegingPart(string toevoeging)
    {
      string result = string.Empty;
      string key = toevoeging.ToLower();
      if (Toevoegingen.Contains(key))
      {
        result = "_" + key + "_";
      }
      return result;
    }
  }

  /// <summary>
  /// Definition of one Veld child of a counter. Value returns the StartWaarde string exactly as
  /// read from the attribute.
  /// </summary>
  public class DefSpelTellerVeld : DefBase, ITellerVeld
  {
    [Nd("ndSpelTeller", "Uitbreidings veld.", enumKardinaliteit.Onbepaald)]
    public const string ndSpelTellerVeld = "Veld";

    [AttStd("ndSpelTellerVeld", "Type die aangeeft om wat voor veld (datatype) het gaat.", enumAttType.String, DefaultValue = "tekst", Opties = new string[] { "tekst", "integer" })]
    public const string attVeldType = "VeldType";

    [AttStd("ndSpelTellerVeld", "Waarde waarmee het veld geinitialiseerd wordt. Let op: dit mag zowel een (lege) string zijn, als een score cmd die een waarde ophaalt uit een score file. Igv van een commando wordt het commando uitgevoerd op het moment dat het veld geinitialiseerd wordt.", enumAttType.TekstStartWaardeCmd, DefaultValue = "")]
    public const string attStartWaarde = "StartWaarde";

    public enumSpelTellerVeldType VeldType { get; private set; }
    public string StartWaarde { get; private set; }

    public string Value { get { return this.StartWaarde; } }

    public DefSpelTellerVeld(XmlNode node)
    {
      // A missing VeldType gives tekst, and a missing StartWaarde gives an empty string.
      this.VeldType = XmlHelper.GetEnumValue<enumSpelTellerVeldType>(node, attVeldType, enumSpelTellerVeldType.tekst);
      this.StartWaarde = XmlHelper.GetStringAttribute(node, attStartWaarde, string.Empty);
    }
  }
}
