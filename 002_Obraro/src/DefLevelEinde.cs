/*
 * Holds one level-end condition read from XML: a game counter ID, a limit value, a comparison and
 * a quantity mode. The schema constants and their attributes describe how these XML nodes look and
 * how they are checked. CreateList builds one instance per matching element under a section node,
 * filling each through the constructor. CheckBasisID is the validation hook that the schema names
 * for the counter ID attribute, and it reports an error when the ID has no matching counter in the
 * same section. Equality and hashing look only at the counter ID and the limit.
 */
using Obraro;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    public class DefLevelEinde : DefBase
    {
        #region Schema

        public const string cObsoleteTestWaarde = "TestWaarde";

        /// <summary>
        /// The Nd attributes make LevelEinden an optional child (zero or one) of a section, and
        /// LevelEinde a child of it that may repeat.
        /// </summary>
        [Nd("ndSectie", "Condities die het einde van een level bepalen.", enumKardinaliteit.NulOfEen)]
        public const string ndLevelEinden = "LevelEinden";

        [Nd("ndLevelEinden", "Conditie. Zodra deze bereikt is geldt: level einde ... ", Obraro.enumKardinaliteit.Onbepaald)]
        public const string ndLevelEinde = "LevelEinde";

        /// <summary>
        /// ControleFuncs links this attribute to CheckBasisID by name, so the schema check calls
        /// that method for each LevelEinde element.
        /// </summary>
        [AttStd("ndLevelEinde", "Het (spelteller) BasisID die bepaalt welke teller getoond wordt.", enumAttType.SpelTellerBasisID, ControleFuncs = "CheckBasisID", Verplicht = true)]
        public const string attBasisID = "SpelTellerBasisID";

        [AttStd("ndLevelEinde", "Als de spelteller deze waarde bereikt is het level voltooid.", enumAttType.Int, Verplicht = true)]
        public const string attGrensWaarde = "GrensWaarde";

        /// <summary>
        /// The default named here matches the fallback that the constructor uses when the attribute
        /// is missing.
        /// </summary>
        [AttStd("ndLevelEinde", "Als de vergelijking: ' ... [vergelijker] [grenswaarde] ' de waarde true geeft, wordt een levelovergang getriggerd.", enumAttType.String, DefaultOms = "GroterOfGelijk", Opties = new string[] { "GroterOfGelijk", "Gelijk", "KleinerOfGelijk" })]
        public const string attVergelijker = "Vergelijker";

        [AttStd("ndLevelEinde", "Als het basisID een set speltellers opspant, dan definieert deze waarde hoe de condities op de individuele tellers geevalueerd worden.", enumAttType.String, DefaultValue = "enumEindeHoeveelheid", Opties = new string[] { "EenEnkele", "AlleBijEenVolgnummer" },
            OptiesUitleg = new string[] { @"Er is een level einde bereikt als een van de tellers uit de opgespannen set de stopconditie bereikt. ",
                        @"Er is een level einde bereikt als alle tellers uit de opgespannen set met hetzelfde volgnummer de stopconditie bereikt hebben." }
        )]
        public const string attHoeveelheid = "Hoeveelheid";

        #endregion Schema

        #region Self properties
        /// <summary>
        /// These values are set only in the constructor and are read-only afterwards.
        /// </summary>
        public string SpelTellerBasisID { get; private set; }
        public int GrensWaarde { get; private set; }
        public enumEindeHoeveelheid Hoeveelheid { get; private set; }
        public enumEindeVergelijker Vergelijker { get; private set; }
        #endregion Self properties

        #region Constructor

        /// <summary>
        /// Each attribute that is absent gets a fallback: an empty counter ID, int.MaxValue as the
        /// limit, GroterOfGelijk as the comparison and EenEnkele as the quantity mode.
        /// </summary>
        public DefLevelEinde(XmlNode node)
        {
            SpelTellerBasisID = XmlHelper.GetStringAttribute(node, attBasisID, string.Empty);
            GrensWaarde = XmlHelper.GetIntAttributeValue(node, attGrensWaarde, int.MaxValue);
            Vergelijker = XmlHelper.GetEnumValue<enumEindeVergelijker>(node, attVergelijker, enumEindeVergelijker.GroterOfGelijk);
            Hoeveelheid = XmlHelper.GetEnumValue<enumEindeHoeveelheid>(node, attHoeveelheid, enumEindeHoeveelheid.EenEnkele);
        }

        #endregion Constructor

        #region CheckingTools
        public static List<DefLevelEinde> CreateList(XmlNode sectieNode)
        {
            // The path is relative to the section node, so it yields "LevelEinden/LevelEinde"
            // elements of that section only.
            var xpath = ndLevelEinden + "/" + ndLevelEinde;
            var res = XmlHelper.CreateDefLijst<DefLevelEinde>(sectieNode, xpath);

            return res;
        }

        #endregion CheckingTools

        #region equality

        public override bool Equals(object obj)
        {
            bool res = false;

            var setting = obj as DefLevelEinde;
            res = (setting != null);

            if (res)
            {
                // Vergelijker and Hoeveelheid are not compared, so two conditions that differ only
                // in those values are equal.
                res = SpelTellerBasisID == setting.SpelTellerBasisID
                    && GrensWaarde == setting.GrensWaarde;

            }

            return res;
        }

        public override int GetHashCode()
        {

            // The null check keeps the hash from throwing when the ID is null. Using the same two
            // fields as Equals keeps equal objects at equal hashes.
            return (SpelTellerBasisID ?? string.Empty).GetHashCode() ^ GrensWaarde.GetHashCode();
        }

        #endregion equality

        #region CheckFuncs

        /// <summary>
        /// Always returns an empty string; problems are reported through data.CreateError. A null
        /// element, a missing section or an empty ID is passed over without any report.
        /// </summary>
        public static string CheckBasisID(XmlElement levelEindeNode, MetaAtribNode attrib, CheckData data)
        {
            string res = string.Empty;

            if (levelEindeNode != null)
            {
                var sectieNode = XmlHelper.GetSectieNode(levelEindeNode);

                if (sectieNode != null)
                {
                    var basisID = XmlHelper.GetStringAttribute(levelEindeNode, attBasisID, "");

                    if (!string.IsNullOrEmpty(basisID))
                    {
                        // The counter is looked up only within the section that contains this
                        // LevelEinde element.
                        var node = DefSpelTeller.GetSpelTellerNode(sectieNode, basisID);

                        if (node == null)
                        {
                            // The message embeds the ID as formatted by Lib.Kootjes, and the raw
                            // ID is also passed on to the error.
                            string msg = "BasisID " + Lib.Kootjes(basisID) + " niet gevonden.";
                            data.CreateError(levelEindeNode, attrib, msg, basisID, enumSeverity.Error);
                        }
                    }
                }
            }

            return res;
        }

        #endregion CheckFuncs
    }
}
