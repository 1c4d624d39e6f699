/*
 * Describes one level-end condition read from an XML section: a game counter ID, a threshold and a
 * comparison mode. CreateList builds one instance per LevelEinde child of a LevelEinden node, and
 * each instance reads its three attributes with fallbacks. The Nd and AttStd attributes on the
 * name constants describe the XML schema, and CheckBasisID is the validation routine they name for
 * the counter ID attribute.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    public class DefLevelEinde : DefBase
    {
        public const string cObsoleteTestWaarde = "TestWaarde";

        [Nd("ndSectie", "Condities die het einde van een level bepalen.", enumKardinaliteit.NulOfEen)]
        public const string ndLevelEinden = "LevelEinden";

        [Nd("ndLevelEinden", "Conditie. Zodra deze bereikt is geldt: level einde ... ", enumKardinaliteit.Onbepaald)]
        public const string ndLevelEinde = "LevelEinde";

        [AttStd("ndLevelEinde", "Het (spelteller) BasisID die bepaalt welke teller getoond wordt.", enumAttType.SpelTellerBasisID, Verplicht = true, ControleFuncs = "CheckBasisID")]
        public const string attBasisID = "SpelTellerBasisID";
        [AttStd("ndLevelEinde", "Als de spelteller deze waarde bereikt is het level voltooid.", enumAttType.Int, Verplicht = true)]
        public const string attGrensWaarde = "GrensWaarde";
        [AttStd("ndLevelEinde", "Als de vergelijking: ' ... [vergelijker] [grenswaarde] ' de waarde true geeft, wordt een levelovergang getriggerd.", enumAttType.String, Opties = new string[] { "GroterOfGelijk", "Gelijk", "KleinerOfGelijk" }, DefaultOms = "GroterOfGelijk")]
        public const string attVergelijker = "Vergelijker";

        public string SpelTellerBasisID { get; private set; }
        public int GrensWaarde { get; private set; }
        public enumEindeVergelijker Vergelijker { get; private set; }

        /// <summary>
        /// A missing attribute falls back to an empty ID, int.MaxValue as threshold and
        /// GroterOfGelijk as comparison, so a condition without a threshold needs the counter to
        /// reach int.MaxValue.
        /// </summary>
        public DefLevelEinde(XmlNode node)
        {
            SpelTellerBasisID = XmlHelper.GetStringAttribute(node, attBasisID, string.Empty);
            GrensWaarde = XmlHelper.GetIntAttributeValue(node, attGrensWaarde, int.MaxValue);
            Vergelijker = XmlHelper.GetEnumValue<enumEindeVergelijker>(node, attVergelijker, enumEindeVergelijker.GroterOfGelijk);
        }

        public static List<DefLevelEinde> CreateList(XmlNode sectieNode)
        {
            // Builds the relative path "LevelEinden/LevelEinde", so only LevelEinde nodes inside a
            // LevelEinden node of the section are read.
            string levelEindesPath = ndLevelEinden + "/" + ndLevelEinde;
            return XmlHelper.CreateDefLijst<DefLevelEinde>(sectieNode, levelEindesPath);
        }

        /// <summary>
        /// Two conditions are equal when counter ID and threshold match; Vergelijker is not
        /// compared, so conditions that differ only in comparison mode are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            DefLevelEinde testDef = obj as DefLevelEinde;
            result = testDef != null;
            if (result)
            {
                result = this.SpelTellerBasisID == testDef.SpelTellerBasisID && this.GrensWaarde == testDef.GrensWaarde;
            }

            // Equality follows the field comparison in result.
            return result;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, hashing a null ID as empty, so equal conditions
            // get equal hashes.
            return (SpelTellerBasisID ?? string.Empty).GetHashCode() ^ GrensWaarde.GetHashCode();
        }

        /// <summary>
        /// Finds the section of the given LevelEinde element and reports an error through data when
        /// a non-empty counter ID has no matching counter there. A missing node, section or ID is
        /// passed over without error, and the return value is empty in every case, so findings
        /// reach the caller only through data.
        /// </summary>
        public static string CheckBasisID(XmlElement levelEindeNode, MetaAtribNode attrib, CheckData data)
        {
            string result = string.Empty;
            if (levelEindeNode != null)
            {
                XmlElement sectieNode = XmlHelper.GetSectieNode(levelEindeNode);
                if (sectieNode != null)
                {
                    string basisID = XmlHelper.GetStringAttribute(levelEindeNode, attBasisID, "");
                    if (!string.IsNullOrEmpty(basisID))
                    {
                        XmlNode spelTellerNode = DefSpelTeller.GetSpelTellerNode(sectieNode, basisID);
                        if (spelTellerNode == null)
                        {
                            string message = "BasisID " + Lib.Kootjes(basisID) + " niet gevonden.";
                            data.CreateError(levelEindeNode, attrib, message, basisID, enumSeverity.Error);
                        }
                    }
                }
            }
            return result;
        }
    }
}
