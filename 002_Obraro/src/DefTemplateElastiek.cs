/*
 * Holds the settings of the elastic attached to the spelers, read from an Elastiek node with a
 * default for every attribute, and writes those defaults back during migration. Lengths, width and
 * speed go through ScaleHelper.CorrectSize when read, while the attachment percentages and opacity
 * are used as given. The constants hold the unscaled values, so written defaults and the fallback
 * for a missing attribute start from the same numbers.
 */
namespace Obraro {
    using System.Xml;
    using System.Windows;

    public class DefTemplateElastiek  {
        /// <summary>
        /// Unscaled defaults. The constructor applies CorrectSize only to the width, return length,
        /// rotation distance and retraction speed.
        /// </summary>
        private const double mcBreedte = 12.0;
        private const double mcPercX = 50.0;
        private const double mcPercY = 90.0;
        private const double mcOpacity = 1.0;
        private const double mcTerugkeerLengte = 512.0;
        private const double mcRotatieAfstand = 410.0;
        private const double mcIntrekSnelHeid = 1200.0;

        [Nd("ndSpelerTemplate", "Elastiek aan de spelers. Let op: speler-specifieke onderdelen worden gedefinieerd op de knop.", enumKardinaliteit.Onbepaald)]
        public const string ndTemplateElastiek = "Elastiek";

        [AttStd("ndTemplateElastiek", "Breedte van het plaatje. Let op: hoogte volgt uit de afbeelding.", enumAttType.Double, DefaultValue = mcBreedte)]
        public const string attBreedte = "Breedte";

        [AttStd("ndTemplateElastiek", "X-coordinaat aanhechtingspunt op de speler. 0 = maximaal links, 100 = maximaal rechts.", enumAttType.Double, DefaultValue = mcPercX)]
        public const string attPercX = "PercX";

        [AttStd("ndTemplateElastiek", "Y-coordinaat aanhechtingspunt op de speler. 0 = maximaal boven, 100 = maximaal onder.", enumAttType.Double, DefaultValue = mcPercY)]
        public const string attPercY = "PercY";

        [AttStd("ndTemplateElastiek", "Opacity van het elastiek plaatje.", enumAttType.Double, DefaultValue = mcOpacity)]
        public const string attOpacity = "Opacity";

        [AttStd("ndTemplateElastiek", "Het elastiek keert NA loslaten van de speler altijd tot deze lengte terug.", enumAttType.Double, DefaultValue = mcTerugkeerLengte)]
        public const string attTerugkeerLengte = "TerugkeerLengte";

        [AttStd("ndTemplateElastiek", "De speler gaat roteren als het bij terugkeren MINSTENS deze afstand aflegt.", enumAttType.Double, DefaultValue = mcRotatieAfstand)]
        public const string attRotatieAfstand = "RotatieAfstand";

        [AttStd("ndTemplateElastiek", "Aantal pixels per seconde (wordt size correctie op toegepast) waarmee de speler door het elastiek teruggetrokken wordt.", enumAttType.Double, DefaultValue = mcIntrekSnelHeid)]
        public const string attIntrekSnelHeid = "IntrekSnelHeid";


        public double Breedte { get; private set; }
        public double PercX { get; private set; }
        public double PercY { get; private set; }
        public double Opacity { get; private set; }
        public double TerugkeerLengte { get; private set; }
        public double RotatieAfstand { get; private set; }
        public double IntrekSnelheid { get; private set; }

        /// <summary>
        /// PercX and PercY are used as read and are not range-checked here. By the 0 to 100 meaning
        /// on their attributes, the defaults 50 and 90 attach the elastic at the horizontal middle,
        /// close to the bottom.
        /// </summary>
        public DefTemplateElastiek(XmlNode node, double f, int spelerIndex) {
            this.Breedte = ScaleHelper.CorrectSize(XmlHelper.GetDoubleAttributeValue(node, attBreedte, DefTemplateElastiek.mcBreedte));
            this.PercX = XmlHelper.GetDoubleAttributeValue(node, attPercX, DefTemplateElastiek.mcPercX);
            this.PercY = XmlHelper.GetDoubleAttributeValue(node, attPercY, DefTemplateElastiek.mcPercY);
            this.Opacity = XmlHelper.GetDoubleAttributeValue(node, attOpacity, DefTemplateElastiek.mcOpacity);
            this.TerugkeerLengte = ScaleHelper.CorrectSize(XmlHelper.GetDoubleAttributeValue(node, attTerugkeerLengte, DefTemplateElastiek.mcTerugkeerLengte));
            this.RotatieAfstand = ScaleHelper.CorrectSize(XmlHelper.GetDoubleAttributeValue(node, attRotatieAfstand, DefTemplateElastiek.mcRotatieAfstand));
            // The attribute gives IntrekSnelheid in pixels per second. It gets the same size
            // correction as the lengths, so speed and distances stay in one scale.
            this.IntrekSnelheid = ScaleHelper.CorrectSize(XmlHelper.GetDoubleAttributeValue(node, attIntrekSnelHeid, DefTemplateElastiek.mcIntrekSnelHeid));    
        }

        /// <summary>
        /// The node is created only when it is missing. A comment is registered only for a new node
        /// and only when data is given, so data may be null here. All seven defaults are then
        /// passed to SetDefaultAttributeValue whether or not the node already existed.
        /// </summary>
        public static void WriteDefaults(XmlNode parent, MigratorData data) {
            if (parent!=null) { 
                bool created;
                XmlElement node = XmlHelper.CreateChildNodeIfNotExists(parent, DefTemplateElastiek.ndTemplateElastiek, out created);
                if (created && data != null) {
                    data.RegisterNodeComment(parent, "Elastiek-node toegevoegd.");
                }
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attBreedte, DefTemplateElastiek.mcBreedte.ToString());
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attPercX, DefTemplateElastiek.mcPercX.ToString());
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attPercY, DefTemplateElastiek.mcPercY.ToString());
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attOpacity, DefTemplateElastiek.mcOpacity.ToString());
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attTerugkeerLengte, DefTemplateElastiek.mcTerugkeerLengte.ToString());
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attRotatieAfstand, DefTemplateElastiek.mcRotatieAfstand.ToString());
                XmlHelper.SetDefaultAttributeValue(node, DefTemplateElastiek.attIntrekSnelHeid, DefTemplateElastiek.mcIntrekSnelHeid.ToString());
            }
        }

        /// <summary>
        /// Looks up the Elastiek child of the speler node and forwards f and spelerIndex to the
        /// constructor.
        /// </summary>
        public static DefTemplateElastiek GetItem(XmlNode spelerNode, double f, int spelerIndex) {
            XmlElement node = XmlHelper.GetChild(spelerNode, DefTemplateElastiek.ndTemplateElastiek);
            return new DefTemplateElastiek(node, f, spelerIndex);
        }



    }
}
