/*
 * Reads one picture of a player template from XML: its width, center and foreground flag, scaled
 * by factor f, plus its file resolved in the system directory. The constant names and attributes
 * describe the XML node and attributes together with their defaults. CreateDefaultRand builds the
 * standard border picture without a node, and WriteDefaults adds a picture node with defaults to a
 * player node that has none.
 */
using System;
using System.Windows;
using System.Xml;

namespace Obraro {

    public class DefTemplatePlaatje {
        public const string mcRandPlaatje = "SpelerRand.png";

        [Nd("ndSpelerTemplate", "Plaatje op de speler.", enumKardinaliteit.Onbepaald)]
        public const string ndTemplatePlaatje = "Plaatje";

        [AttStd("ndTemplatePlaatje", "Breedte van het plaatje. Let op: hoogte volgt uit de afbeelding.", enumAttType.Double, DefaultValue = 50)]
        public const string attBreedte = "Breedte";

        [AttStd("ndTemplatePlaatje", "x-coordinaat (center) van het display.", enumAttType.Double, DefaultValue = 224)]
        public const string attCenterX = "CenterX";

        [AttStd("ndTemplatePlaatje", "y-coordinaat (center) van het display.", enumAttType.Double, DefaultValue = 206)]
        public const string attCenterY = "CenterY";

        [AttStd("ndTemplatePlaatje", "Bestand (in de systeem directory) die het plaatje bevat dat getoond moet worden.", enumAttType.Bestand, DirName = "System", DefaultValue = "")]
        public const string attFileNaam = "FileNaam";

        [AttStd("ndTemplatePlaatje", "Deze vlag geeft aan of het plaatje op de voorgrond of de achtergrond getoond wordt", enumAttType.Bool, DefaultValue = false)]
        public const string attOpVoorgrond = "OpVoorgrond";

        public double Breedte { get; private set; }

        public double CenterX { get; private set; }

        public double CenterY { get; private set; }

        public string FilePad { get; private set; }

        public bool OpVoorgrond { get; private set; }

        /// <summary>
        /// Width and center are scaled by f: with f 0.5 and no attributes the width becomes 25 and
        /// the center (112, 103). Only a file name that is not empty is turned into a system path.
        /// </summary>
        public DefTemplatePlaatje(XmlNode node, double f, int spelerIndex) {
            Breedte = f * XmlHelper.GetDoubleAttributeValue(node, attBreedte, 50);
            CenterX = f * XmlHelper.GetDoubleAttributeValue(node, attCenterX, 224);
            CenterY = f * XmlHelper.GetDoubleAttributeValue(node, attCenterY, 206);
            OpVoorgrond = XmlHelper.GetBoolAttributeValue(node, attOpVoorgrond, false);
            FilePad = XmlHelper.GetStringAttribute(node, attFileNaam, "");
            if (FilePad != string.Empty) {
                FilePad = KwizzLib.SystemFilePath(FilePad);
            }
        }

        public Point Center { get { return new Point(CenterX, CenterY); } }

        public static XmlNodeList PlaatjeNodes(XmlNode spelerNode) {
            return spelerNode.SelectNodes(ndTemplatePlaatje);
        }

        /// <summary>
        /// The initializer overrides what the constructor read, so with f 2 the border is 896 wide
        /// and centered at (448, 448).
        /// </summary>
        public static DefTemplatePlaatje CreateDefaultRand(double f, int spelerIndex) {
            DefTemplatePlaatje result = new DefTemplatePlaatje(null, f, spelerIndex) {
                FilePad = KwizzLib.SystemFilePath(mcRandPlaatje),
                Breedte = f * 448,
                CenterX = f * 224,
                CenterY = f * 224
            };
            return result;
        }

        /// <summary>
        /// Does nothing when the parent already has a picture node; otherwise it adds one with the
        /// border image and registers a comment with the migrator data.
        /// </summary>
        public static void WriteDefaults(XmlNode parent, MigratorData data) {
            if (parent == null) { return; }
            if (parent.SelectSingleNode(ndTemplatePlaatje) == null) {
                XmlElement ctrlNode = XmlHelper.CreateChildNode(parent, ndTemplatePlaatje);
                data.RegisterNodeComment(parent, "Plaatje-node toegevoegd.");
                XmlHelper.SetDefaultAttributeValue(ctrlNode, attFileNaam, mcRandPlaatje); //SpelerRand.png
                XmlHelper.SetDefaultAttributeValue(ctrlNode, attBreedte, 448d);
                XmlHelper.SetDefaultAttributeValue(ctrlNode, attCenterX, 224d);
                XmlHelper.SetDefaultAttributeValue(ctrlNode, attCenterY, 206d);
                XmlHelper.SetDefaultAttributeValue(ctrlNode, attOpVoorgrond, "true");
            }
        }
    }
}
