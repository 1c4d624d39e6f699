/*
 * Reads counter declarations from a configuration section's `Tellers` node and turns them into
 * typed definition objects. `DefBaseTeller` holds the parts every counter shares: an ID, a start
 * value and a global flag, each read from an attribute whose name the subclass passes in. The
 * three subclasses add their own filters and each offers a static getter that collects every
 * matching child node under `Tellers` through `XmlHelper.CreateDefLijst`. All three node types are
 * tagged `IsObsolete` in their `Nd` attribute, which points to the Spelteller alternative.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// Base for the counter definitions; subclasses pass their own attribute names so the same
    /// three reads serve every counter node type.
    /// </summary>
    public class DefBaseTeller : DefBase
    {
        [Nd("ndSectie", "", enumKardinaliteit.NulOfEen)]
        public const string ndTellers = "Tellers";

        /// <summary>
        /// Settable by subclasses so `DefScoreTeller.Create` can assign an ID without an XML node.
        /// </summary>
        public string TellerID { get; protected set; }
        public int StartWaarde { get; private set; }
        public bool IsGlobaal { get; private set; }


        /// <summary>
        /// Missing attributes fall back to an empty ID, start value 0 and a local (false) flag.
        /// </summary>
        public DefBaseTeller(XmlNode node, string idAttribuut, string startWaardeAttribuut, string isGlobaalAttribuut)
        {
            this.TellerID = XmlHelper.GetStringAttribute(node, idAttribuut, "");
            this.StartWaarde = XmlHelper.GetIntAttributeValue(node, startWaardeAttribuut, 0);
            this.IsGlobaal = XmlHelper.GetBoolAttributeValue(node, isGlobaalAttribuut, false);
        }

        /// <summary>
        /// Linear scan comparing IDs with ordinal string equality; an empty list returns false. The
        /// loop visits every element, but once a match is found `||` skips the remaining
        /// comparisons.
        /// </summary>
        public static bool TellerBestaat<T>(List<T> lijst, string id) where T : DefBaseTeller
        {
            bool result = false;
            foreach (T def in lijst)
            {
                result = result || def.TellerID == id;
            }
            return result;
        }
    }

    public class DefVraagTeller : DefBaseTeller
    {
        [Nd("ndTellers", "Teller van aantal keren dat een vraag gesteld is. Niet meer gebruiken. Alternatief is Spelteller, met Event=VraagGesteld", enumKardinaliteit.Onbepaald, IsObsolete=true)]
        public const string ndVraagTeller = "VraagTeller";

        [AttStd("ndVraagTeller", "ID van de teller die door de node gedefinieerd/gedeclareerd wordt.", enumAttType.String, DefaultValue = "")]
        public const string attTellerID = "TellerID";

        [AttStd("ndVraagTeller", "Startwaarde van de teller. Default 0. Let op: alleen betekenis als teller nog niet bestaat.", enumAttType.String, DefaultValue = 0)]
        public const string attStartWaarde = "StartWaarde";

        [AttStd("ndVraagTeller", "Vlag die aangeeft of de teller globaal is. Default lokaal (d.w.z. false). Let op: eenmaal globaal is altijd globaal.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsGlobaal = "IsGlobaal";

        [AttStd("ndVraagTeller", "Filter op de groep. Lege string is alle groepen.", enumAttType.String, DefaultValue = "")]
        public const string attGroepNaam = "GroepNaam";


        /// <summary>
        /// Empty string means the counter is not limited to one group, per the attribute
        /// description above.
        /// </summary>
        public string GroepNaam {get;private set;}

        /// <summary>
        /// The literal names passed to the base match `attTellerID`, `attStartWaarde` and
        /// `attIsGlobaal` of this class.
        /// </summary>
        public DefVraagTeller(XmlNode node):base(node, "TellerID", "StartWaarde", "IsGlobaal") 
        {
            this.GroepNaam = XmlHelper.GetStringAttribute(node, attGroepNaam, "");
        }

        /// <summary>
        /// Selects the `Tellers/VraagTeller` children of the section node, one definition per
        /// match.
        /// </summary>
        public static List<DefVraagTeller> GetVraagTellers(XmlNode sectieNode)
        {
            return XmlHelper.CreateDefLijst<DefVraagTeller>(sectieNode, ndTellers + "/" + ndVraagTeller);
        }
    }

    public class DefAntwoordTeller : DefBaseTeller
    {
        [Nd("ndTellers", "Teller van aantal keren dat een vraag (goed) beantwoord is. Niet meer gebruiken. Alternatief is Spelteller, met Event=VraagBeantwoord  of   Event=VraagGoedBeantwoord", enumKardinaliteit.Onbepaald, IsObsolete=true)]
        public const string ndAntwoordTeller = "AntwoordTeller";

        [AttStd("ndAntwoordTeller", "ID van de teller die door de node gedefinieerd/declareert wordt.", enumAttType.String, DefaultValue = "")]
        public const string attTellerID = "TellerID";

        [AttStd("ndAntwoordTeller", "Startwaarde van de teller. Default 0. Let op: alleen betekenis als teller nog niet bestaat.", enumAttType.String, DefaultValue = 0)]
        public const string attStartWaarde = "StartWaarde";

        [AttStd("ndAntwoordTeller", "Vlag die aangeeft of de teller globaal is. Default lokaal (d.w.z. false). Let op: eenmaal globaal is altijd globaal.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsGlobaal = "IsGlobaal";
        
        [AttStd("ndAntwoordTeller", "Filter op de groep. Lege string is alle groepen.", enumAttType.String, DefaultValue = "")]
        public const string attGroepNaam = "GroepNaam";

        [AttStd("ndAntwoordTeller", "Filter op de speler. -1 is alle spelers.", enumAttType.String, DefaultValue = "")]
        public const string attSpelerIndex = "SpelerIndex";

        [AttStd("ndAntwoordTeller", "Filter op evaluatie van het antwoord. true is enkel goede antwoorden tellen. false is alle antwoorden tellen.", enumAttType.Bool, DefaultValue = false)]
        public const string attEnkelIsGoed = "EnkelIsGoed";


        public string GroepNaam {get;private set;}
        /// <summary>
        /// Defaults to -1 when the attribute is absent, which the attribute description defines as
        /// all players.
        /// </summary>
        public int SpelerIndex { get; private set; }
        /// <summary>
        /// False means every answer is counted; true limits the count to correct answers.
        /// </summary>
        public bool EnkelIsGoed { get; private set; }

        public DefAntwoordTeller(XmlNode node):base(node, "TellerID", "StartWaarde", "IsGlobaal") 
        {
            this.GroepNaam = XmlHelper.GetStringAttribute(node, attGroepNaam, "");
            this.SpelerIndex = XmlHelper.GetIntAttributeValue(node, attSpelerIndex, -1);
            this.EnkelIsGoed = XmlHelper.GetBoolAttributeValue(node, attEnkelIsGoed, false);
        }

        /// <summary>
        /// Same pattern as the other getters, using the path `Tellers/AntwoordTeller`.
        /// </summary>
        public static List<DefAntwoordTeller> GetAntwoordTellers(XmlNode sectieNode)
        {
            return XmlHelper.CreateDefLijst<DefAntwoordTeller>(sectieNode, ndTellers + "/" + ndAntwoordTeller);
        }
    }

    public class DefScoreTeller : DefBaseTeller
    {
        [Nd("ndTellers", "Teller over behaalde scores. . Niet meer gebruiken. Alternatief is Spelteller, met event = ScoreBehaald", enumKardinaliteit.Onbepaald, IsObsolete=true)]
        public const string ndScoreTeller = "ScoreTeller";

        [AttStd("ndScoreTeller", "ID van de teller die door de node gedefinieerd/declareert wordt.", enumAttType.String, DefaultValue = "")]
        public const string attTellerID = "TellerID";

        [AttStd("ndScoreTeller", "Startwaarde van de teller. Default 0. Let op: alleen betekenis als teller nog niet bestaat.", enumAttType.String, DefaultValue = 0)]
        public const string attStartWaarde = "StartWaarde";

        [AttStd("ndScoreTeller", "Vlag die aangeeft of de teller globaal is. Default lokaal (d.w.z. false). Let op: eenmaal globaal is altijd globaal.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsGlobaal = "IsGlobaal";

        [AttStd("ndScoreTeller", "Filter op de groep. Lege string is alle groepen.", enumAttType.String, DefaultValue = "")]
        public const string attGroepNaam = "GroepNaam";

        [AttStd("ndScoreTeller", "Filter op de speler. -1 is alle spelers.", enumAttType.String, DefaultValue = "")]
        public const string attSpelerIndex = "SpelerIndex";

        public string GroepNaam { get; private set; }
        public int SpelerIndex { get; private set; }

        /// <summary>
        /// Like the answer counter but without the correctness filter; `SpelerIndex` again defaults
        /// to -1.
        /// </summary>
        public DefScoreTeller(XmlNode node)
            : base(node, "TellerID", "StartWaarde", "IsGlobaal")
        {
            this.GroepNaam = XmlHelper.GetStringAttribute(node, attGroepNaam, "");
            this.SpelerIndex = XmlHelper.GetIntAttributeValue(node, attSpelerIndex, -1);
        }

        /// <summary>
        /// Builds a score counter in code by running the XML constructor with a null node and then
        /// overwriting ID, player and group. `StartWaarde` and `IsGlobaal` keep whatever the
        /// constructor produced for that null node.
        /// </summary>
        public static DefScoreTeller Create(string id, int spelerIndex, string groepNaam)
        {
            DefScoreTeller result = new DefScoreTeller(null);

            result.TellerID = id;
            result.SpelerIndex = spelerIndex;
            result.GroepNaam = groepNaam;

            return result;
        }

        /// <summary>
        /// Selects the `Tellers/ScoreTeller` children of the section node.
        /// </summary>
        public static List<DefScoreTeller> GetScoreTellers(XmlNode sectieNode)
        {
            return XmlHelper.CreateDefLijst<DefScoreTeller>(sectieNode, ndTellers + "/" + ndScoreTeller);
        }
    }
}
