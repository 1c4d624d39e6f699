/*
 * Describes one Speler node: its base image, its start and interaction flags, and sub-definitions
 * for its button, active and inactive status, wheel position and edge lamps, all built from the
 * same speler index. WriteDefaults fills in a configuration during migration. It first adds four
 * Speler nodes when the section has none, then walks every Speler child of the parent in document
 * order. For each one it writes the defaults of the button, both statuses and the edge lamps,
 * using that position as the index. Helpers count the Spelers/Speler nodes below a section node.
 */
namespace Obraro {
    using System.Xml;
    using System.Windows;
    using System.Collections.Generic;
    using System.Linq;

    public class DefSpelerInstance : DefBase {
        const string mcPlaatje = "SpelerAchterkant.png";

        [Nd("ndSpelers", "Deze node definieert een individuele speler.", enumKardinaliteit.EenOfMeer)]
        public const string ndSpeler = "Speler";

        [AttStd(nameof(ndSpeler), "Basisplaatje voor de speler. (Default: 'SpelerAchterkant.png').", enumAttType.Bestand, RootDefinedDirAttributeName = nameof(DefSpeler.SystemDir), DefaultValue = mcPlaatje)]
        public const string attBasisPlaatje = "BasisPlaatje";

        [AttStd(nameof(ndSpeler), "Deze vlag geeft aan of de speler default actief is.", enumAttType.Bool, DefaultValue = false)]
        public const string attActiefBijStartLevel = "ActiefBijStartLevel";
        [AttStd(nameof(ndSpeler), "Deze vlag geeft aan of de speler verplaatst kan worden.", enumAttType.Bool, DefaultValue = true)]
        public const string attCanMove = "CanMove";
        [AttStd(nameof(ndSpeler), "Deze vlag geeft aan of de speler gedraaid kan worden.", enumAttType.Bool, DefaultValue = true)]
        public const string attCanRotate = "CanRotate";
        [AttStd(nameof(ndSpeler), "Deze vlag geeft aan of de speler geschaald kan worden.", enumAttType.Bool, DefaultValue = true)]
        public const string attCanScale = "CanScale";

        public string BasisPlaatjePad { get; private set; }
        public bool ActiefBijStartLevel { get; private set; }
        public bool CanMove { get; private set; }
        public bool CanRotate { get; private set; }
        public bool CanScale { get; private set; }

        public DefSpelerKnop Knop { get; private set; }

        public DefSpelerStatus Inactief { get; private set; }
        public DefSpelerStatus Actief { get; private set; }

        public DefSpelerWielPos WielPos { get; private set; }

        public DefRandLampen RandLampen { get; private set; }

        /// <summary>
        /// The index is passed unchanged to every sub-definition, so it decides which per-speler
        /// defaults apply, such as the lamp corner chosen in DefLamp.
        /// </summary>
        public DefSpelerInstance(XmlNode node, int index) {
            this.BasisPlaatjePad = XmlHelper.GetPadInDir(node, attBasisPlaatje, DefSpeler.SystemDir, mcPlaatje);
            this.ActiefBijStartLevel = XmlHelper.GetBoolAttributeValue(node, attActiefBijStartLevel, false);
            this.CanMove = XmlHelper.GetBoolAttributeValue(node, attCanMove, true);
            this.CanRotate = XmlHelper.GetBoolAttributeValue(node, attCanRotate, true);
            this.CanScale = XmlHelper.GetBoolAttributeValue(node, attCanScale, true);
            this.Knop = DefSpelerKnop.GetKnop(node, index);
            this.Actief = DefSpelerStatus.GetPosStatus(node, index, true);
            this.Inactief = DefSpelerStatus.GetPosStatus(node, index, false);
            this.WielPos = DefSpelerWielPos.GetItem(node, index);
            this.RandLampen = DefRandLampen.GetItem(node, index);
        }

        public static void WriteDefaults(XmlNode parent, MigratorData data) {
            int index = -1;
            if (parent!=null) {
                XmlElement spelers = XmlHelper.GetSectieNode(parent);
                int aantalInstanceNodes = DefSpelerInstance.TelInstanceNodes(spelers);
                // Speler nodes are created only when the section holds no Spelers/Speler node at
                // all. The loop then runs for index 0, 1, 2 and 3, adds exactly four nodes to
                // parent, and registers a comment on the section node for each one.
                if (aantalInstanceNodes == 0) {
                    index = -1;
                    while (index < 3) {
                        index++;
                        var node = XmlHelper.CreateChildNode(parent, ndSpeler);
                        data.RegisterNodeComment(spelers, "Spelers/Speler-node toegevoerd.");
                        XmlHelper.SetDefaultAttributeValue(node, attBasisPlaatje, mcPlaatje);
                        XmlHelper.SetDefaultAttributeValue(node, attActiefBijStartLevel, false.ToString());
                        XmlHelper.SetDefaultAttributeValue(node, attCanMove, true.ToString());
                        XmlHelper.SetDefaultAttributeValue(node, attCanScale, true.ToString());
                        XmlHelper.SetDefaultAttributeValue(node, attCanRotate, true.ToString());
                    }
                }
                // Child defaults are written after the creation step so that new Speler nodes get
                // them too. index is the 0-based position among parent's Speler children, and each
                // child's defaults are based on it.
                var knoppen = parent.SelectNodes(ndSpeler);
                index = -1;
                foreach (XmlNode knop in knoppen) {
                    index++;

                    DefSpelerKnop.WriteDefaults(knop, index, data);
                    DefSpelerStatus.WriteDefaults(knop, index, true, data);
                    DefSpelerStatus.WriteDefaults(knop, index, false, data);
                    DefRandLampen.WriteDefaults(knop, index, data);

                }
            }
        }

        /// <summary>
        /// Maps index 0, 1, 2 and 3 to 135, 225, 315 and 405. The value is not wrapped, and any
        /// index is accepted.
        /// </summary>
        public static double GetOrientatieFromDefault(int index) {
            return 45 + 90 * (index + 1);
        }

        /// <summary>
        /// Uses the relative path Spelers/Speler below the section node and copies the matches into
        /// a list; a null section yields an empty list.
        /// </summary>
        public static List<XmlNode> SpelerNodesInSectie(XmlNode sectieNode) {
            var result = new List<XmlNode>();
            if (sectieNode!=null) {
                string path = "Spelers/Speler";
                var spelers = sectieNode.SelectNodes(path);
                foreach (XmlNode speler in spelers) {
                    result.Add(speler);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 0 for a null section node.
        /// </summary>
        public static int TelInstanceNodes(XmlNode sectieNode) {
            int result = 0;
            if (sectieNode != null) {
                var spelers = DefSpelerInstance.SpelerNodesInSectie(sectieNode);
                result = spelers.Count();
            }
            return result;
        }

    }
}
