/*
 * Declares the obsolete GroepTeller XML node, with its attribute names, for a counter of how many
 * distinct groups were answered correctly at least once, and reads such nodes into definitions.
 * DefBaseTeller receives the ID, start-value and global-flag attribute names, and this class adds
 * only the player filter.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
  public class DefGroepTeller : DefBaseTeller
  {
    [Nd("ndTellers", "Deze teller houdt bij hoeveel (verschillende!) groepen 1X of meer goed beantwoord zijn. Niet meer gebruiken. Alternatief is Spelteller, met event=VraagGoedBeantwoord en gebruik uitsplitsing naar code: ItemGroepen", enumKardinaliteit.Onbepaald, IsObsolete = true)]
    public const string ndGroepTeller = "GroepTeller";

    [AttStd("ndGroepTeller", "ID van de teller die door de node gedefinieerd/declareert wordt.", enumAttType.String, DefaultValue = "")]
    public const string attTellerID = "TellerID";

    [AttStd("ndGroepTeller", "Startwaarde van de teller. Default 0. Let op: alleen betekenis als teller nog niet bestaat.", enumAttType.String, DefaultValue = 0)]
    public const string attStartWaarde = "StartWaarde";

    [AttStd("ndGroepTeller", "Vlag die aangeeft of de teller globaal is. Default lokaal (d.w.z. false). Let op: eenmaal globaal is altijd globaal.", enumAttType.Bool, DefaultValue = false)]
    public const string attIsGlobaal = "IsGlobaal";

    [AttStd("ndGroepTeller", "Filter op de speler. -1 is alle spelers.", enumAttType.String, DefaultValue = "")]
    public const string attSpelerIndex = "SpelerIndex";

    public int SpelerIndex { get; private set; }

    public DefGroepTeller(XmlNode node) : base(node, attTellerID, attStartWaarde, attIsGlobaal)
    {
      // A missing SpelerIndex attribute yields -1, which the attribute description defines as all
      // players.
      this.SpelerIndex = XmlHelper.GetIntAttributeValue(node, attSpelerIndex, -1);
    }

    public static List<DefGroepTeller> GetGroepTellers(XmlNode sectieNode)
    {
      // The path is relative to the section node, so only GroepTeller children of its Tellers
      // child are read.
      return XmlHelper.CreateDefLijst<DefGroepTeller>(sectieNode, "Tellers/GroepTeller");
    }
  }
}
