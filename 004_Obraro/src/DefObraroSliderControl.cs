/*
 * Reads the settings of one SliderControl XML node into properties: image attributes become paths
 * inside the slider directory, and sizes and positions become doubles with fallbacks. The public
 * string constants name the node and its attributes. Their attributes record each one's type, its
 * default and the directory attribute that its file name is resolved against. Positions and sizes
 * are given on a drawing 400 units wide, and SchaalFactor converts them to the actual drawing
 * width. Create passes a parent node and the node name to XmlHelper.CreateDef.
 */
using System;
using System.Xml;
using System.IO;

namespace Obraro
{
    public class DefObraroSliderControl
    {
        //Node
        [Nd("nd....", "Slider voor instellen waarde d.m.v. een schuifknop.", enumKardinaliteit.PreciesEen)]
        public const string ndSliderControl = "SliderControl";

        //required
        [AttStd("ndSliderControl", "Directory met sliderplaatjes.", enumAttType.Dir, Verplicht = true)]
        public const string attSliderDir = "SliderDir";
        [AttStd("ndSliderControl", "Achtergrond (Container) plaatje. De verhoudingen bepalen samen met de breedte de hoogte.", enumAttType.Bestand, DirAttributeName = "SliderDir")]
        public const string attPlaatje = "Plaatje";
        [AttStd("ndSliderControl", "Plaatje van de lijn waarlangs de schuifknop verplaatst wordt.", enumAttType.Bestand, DirNodeName = "ndSliderControl", DirAttributeName = "SliderDir")]
        public const string attLijnPlaatje = "LijnPlaatje";
        [AttStd("ndSliderControl", "Breedte van de lijn. ", enumAttType.Double, DefaultValue =300)]
        public const string attLijnBreedte = "LijnBreedte";
       [AttStd("ndSliderControl", "Hoogte van de lijn. (default is 6) ", enumAttType.Double, DefaultValue = 6)]
       public const string attLijnHoogte = "LijnHoogte";
        [AttStd("ndSliderControl", "x-coordinaat midden van de lijn. Definitiebreedte=400. Geen waarde is midden.", enumAttType.Double )]
        public const string attLijnCenterX = "LijnCenterX";
        [AttStd("ndSliderControl", "y-coordinaat midden van de lijn. Definitiebreedte=400. Geen waarde is midden.", enumAttType.Double, DefaultValue=150)]
        public const string attLijnCenterY = "LijnCenterY";
        [AttStd("ndSliderControl", "Schuifknop voor het wijzigen van de waarde.", enumAttType.Bestand, DirAttributeName = "SliderDir")]
        public const string attSchuifKnopPlaatje = "SchuifKnopPlaatje";
        [AttStd("ndSliderControl", "SliderBreedte (hoogte volgt uit verhoudingen plaatje).", enumAttType.Double, DefaultValue=80)]
        public const string attSchuifKnopBreedte = "SchuifKnopBreedte";
        [AttStd("ndSliderControl", "CenterY van het schuifknop bereik. Definitiebreedte=400. Geen waarde is gelijk aan y-coordinaat v/d lijn.", enumAttType.Double, DefaultValue=0)]
        public const string attSchuifKnopCenterY = "SchuifKnopCenterY";
        [AttStd("ndSliderControl", "Plaatje van de balk die ingestelde bereik weergeeft.", enumAttType.Bestand, DirAttributeName = "SliderDir")]
        public const string attBalkPlaatje = "BalkPlaatje";
        [AttStd("ndSliderControl", "Hoogte (of dikte) van de range-balk op de lijn.", enumAttType.Double, DefaultValue=12)]
        public const string attBalkHoogte = "BalkHoogte";
        [AttStd("ndSliderControl", "CenterY van de balk. Definitiebreedte=400. Geen waarde is gelijk aan y-coordinaat v/d lijn.", enumAttType.Double, DefaultValue=0)]
        public const string attBalkCenterY = "BalkCenterY";

        public string SliderDir { get; private set; }
        public string Plaatje { get; private set; }
        public string LijnPlaatje { get; private set; }
        /// <summary>
        /// Unlike the other properties, these two have public setters, so the line centre can be
        /// changed after reading; null means the drawing code centres the line on that axis.
        /// </summary>
        public double? LijnCenterX { get; set; }
        public double? LijnCenterY { get; set; }
        public double LijnBreedte { get; private set; }
        public double LijnHoogte { get; private set; }
        public string SchuifKnopPlaatje { get; private set; }
        public double SchuifKnopBreedte { get; private set; }
        /// <summary>
        /// Null here and in BalkCenterY makes the knob and the bar follow the line's centre y when
        /// the slider is drawn.
        /// </summary>
        public double? SchuifKnopCenterY { get; private set; }
        public string BalkPlaatje { get; private set; }
        public double BalkHoogte { get; private set; }
        public double? BalkCenterY { get; private set; }
        public DefObraroSliderControl(XmlNode node)
        {
            //required
            SliderDir = XmlHelper.GetDir(node, attSliderDir, string.Empty);

            // Plaatje is built by hand so that an absent attribute stays the empty string;
            // Path.Combine with an empty name would return SliderDir itself.
            var plaat = XmlHelper.GetStringAttribute(node, attPlaatje, string.Empty);
            Plaatje = plaat == string.Empty ? plaat : Path.Combine(SliderDir, plaat);
            LijnPlaatje = XmlHelper.GetPadInDir(node, attLijnPlaatje, SliderDir);
            // The fallbacks 300, 6, 80 and 12 match the DefaultValue declared on the attribute
            // constants.
            LijnBreedte = XmlHelper.GetDoubleAttributeValue(node, attLijnBreedte, 300);
            LijnHoogte = XmlHelper.GetDoubleAttributeValue(node, attLijnHoogte, 6);
            // Read as nullable, so an absent LijnCenterY is null even though its attribute
            // declares DefaultValue 150; Teken then uses half the drawing height instead.
            LijnCenterX = XmlHelper.GetNullableDoubleAttributeValue(node, attLijnCenterX);
            LijnCenterY = XmlHelper.GetNullableDoubleAttributeValue(node, attLijnCenterY);
            SchuifKnopPlaatje = XmlHelper.GetPadInDir(node, attSchuifKnopPlaatje, SliderDir);
            SchuifKnopBreedte = XmlHelper.GetDoubleAttributeValue(node, attSchuifKnopBreedte, 80);
            SchuifKnopCenterY = XmlHelper.GetNullableDoubleAttributeValue(node, attSchuifKnopCenterY);
            BalkPlaatje = XmlHelper.GetPadInDir(node, attBalkPlaatje, SliderDir);
            BalkCenterY = XmlHelper.GetNullableDoubleAttributeValue(node, attBalkCenterY);
            BalkHoogte = XmlHelper.GetDoubleAttributeValue(node, attBalkHoogte, 12);
        }

        /// <summary>
        /// Converts definition units to drawing units, e.g. a drawing 800 wide gives factor 2.0, so
        /// a LijnBreedte of 300 becomes 600.
        /// </summary>
        public double SchaalFactor(double tekenBreedte)
        {
            return tekenBreedte/400.0;
        }

         public static DefObraroSliderControl Create(XmlNode parentNode)
        {
           return XmlHelper.CreateDef<DefObraroSliderControl>(parentNode, ndSliderControl);
        }
    }
}
