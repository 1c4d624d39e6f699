/*
 * Computes where the wheel is drawn, and at what size, when it sits at a speler, using an optional
 * WielPos node. The position falls back in two steps. Attributes on the WielPos node win;
 * otherwise the Knop node's own CenterX, DeltaX, CenterY and DeltaY apply; otherwise the defaults
 * from DefSpelerKnop.IndexToDefaultArray for the speler index are used.
 */
namespace Obraro {
    using System.Xml;
    using System.Windows;

    public class DefSpelerWielPos : DefBase {
        const double mcSize = (-1.0);

        [Nd("ndSpeler", "Positie van het wiel als deze naar de speler is verplaatst (geanimeerd).", enumKardinaliteit.NulOfEen)]
        public const string ndSpelerWielPos = "WielPos";


        [AttStd(nameof(ndSpelerWielPos), "x-coordinaat van het wiel bij de speler.", enumAttType.Double, Verplicht = false)]
        public const string attCenterX = "CenterX";
        [AttStd(nameof(ndSpelerWielPos), "y-coordinaat van het wiel bij de speler.", enumAttType.Double, Verplicht = false)]
        public const string attCenterY = "CenterY";
        [AttStd(nameof(ndSpelerWielPos), "Naar de hoogte geschaalde x-component van het wiel bij de speler.", enumAttType.Double, Verplicht = false)]
        public const string attDeltaX = "DeltaX";
        [AttStd(nameof(ndSpelerWielPos), "Naar de hoogte geschaalde y-component van het wiel bij de speler.", enumAttType.Double, Verplicht = false)]
        public const string attDeltaY = "DeltaY";

        public const string attSize = "Size";



        public Point Center { get; private set; }
        public double Size { get; private set; }

        /// <summary>
        /// Knop values are read unscaled, and the ScaleHelper corrections run once, after the
        /// WielPos override, so a value is corrected exactly once whichever node supplied it. def
        /// is read in the order x, dx, y, dy. Without WielPos attributes the wheel lands on the
        /// button's center plus delta.
        /// </summary>
        public DefSpelerWielPos(XmlNode node, int index, XmlNode knopNode) {
            double[] def = DefSpelerKnop.IndexToDefaultArray(index);
            double corx = XmlHelper.GetDoubleAttributeValue(knopNode, DefSpelerWielPos.attCenterX, def[0]);
            double dx = XmlHelper.GetDoubleAttributeValue(knopNode, DefSpelerWielPos.attDeltaX, def[1]);
            double cory = XmlHelper.GetDoubleAttributeValue(knopNode, DefSpelerWielPos.attCenterY, def[2]);
            double dy = XmlHelper.GetDoubleAttributeValue(knopNode, DefSpelerWielPos.attDeltaY, def[3]);
            corx = ScaleHelper.CorrectX(XmlHelper.GetDoubleAttributeValue(node, DefSpelerWielPos.attCenterX, corx));
            dx = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, DefSpelerWielPos.attDeltaX, dx));
            cory = ScaleHelper.CorrectY(XmlHelper.GetDoubleAttributeValue(node, DefSpelerWielPos.attCenterY, cory));
            dy = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, DefSpelerWielPos.attDeltaY, dy));
            this.Center = new Point(corx + dx, cory + dy);
            // Size comes only from the WielPos node and defaults to -1.0 before correction; the
            // Knop node plays no part in it.
            this.Size = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, DefSpelerWielPos.attSize, mcSize));
        }

        /// <summary>
        /// Creates WielPos only if it is missing and sets only its Size default. No position
        /// attributes are written, so the position keeps following the Knop node.
        /// </summary>
        public static void WriteDefaults(XmlNode parent, int index) {
            if (parent!=null) { 
                XmlElement node = XmlHelper.CreateChildNodeIfNotExists(parent, DefSpelerWielPos.ndSpelerWielPos);
                XmlHelper.SetDefaultAttributeValue(node, DefSpelerWielPos.attSize, DefSpelerWielPos.mcSize.ToString());
            }
        }

        /// <summary>
        /// With a null parent the constructor receives two null nodes.
        /// </summary>
        public static DefSpelerWielPos GetItem(XmlNode parentnode, int index) {
            XmlNode node = null;
            XmlNode knopNode = null;
            if (parentnode != null) {
                node = parentnode.SelectSingleNode(DefSpelerWielPos.ndSpelerWielPos);
                knopNode = parentnode.SelectSingleNode("Knop");
            }
            return new DefSpelerWielPos(node, index, knopNode);
        }
    }
}
