/*
 * Reads one label of an input pad, an optional background image and optional text placed on the
 * pad, from its XML element into read-only properties. Position, size and shift index fall back to
 * the private constants or -1 when absent. The background path is resolved against the static
 * DefInvoerPad.InvoerPadDir. Only when the label has text does the constructor build a
 * text-control feeder, first writing a default line-height attribute into the XML element.
 * GetLabelNodes is the lookup DefInvoerPad uses to find the label elements under a pad.
 */
using System.Windows;
using System.Xml;

namespace Obraro
{
    public class DefInvoerPadLabel
    {
        #region attributen/elementen/collecties die relevant zijn voor de node(n) zelf.
        [Nd("ndInvoerPad", "Plaatje en/of tekst op het invoerpad.", enumKardinaliteit.Onbepaald)]
        public const string ndDisplayLabel = "Label";

        [AttStd("ndDisplayLabel", "Plaatje dat wordt gebruikt als achtergrond.", enumAttType.Bestand, RootDefinedDirAttributeName = "InvoerPadDir")]
        public const string atAchtergrond = "Achtergrond";

        [AttStd("ndDisplayLabel", "Tekst die getoond moet worden.", enumAttType.TekstControlValue, DefaultValue = cBreedte)]
        public const string atTekst = "Tekst";
        [AttStd("ndDisplayLabel", "Breedte van het label.", enumAttType.Double, DefaultValue = cBreedte)]
        public const string atBreedte = "Breedte";

        [AttStd("ndDisplayLabel", "Hoogte van het label.", enumAttType.Double, DefaultValue = cHoogte)]
        public const string atHoogte = "Hoogte";

        [AttStd("ndDisplayLabel", "x-coordinaat van het midden van het label.", enumAttType.Double, DefaultValue = cCenterX)]
        public const string atCenterX = "CenterX";

        [AttStd("ndDisplayLabel", "y-coordinaat van het midden van het label.", enumAttType.Double, DefaultValue = cCenterY)]
        public const string atCenterY = "CenterY";

        /// <summary>
        /// Unlike keys, whose ShiftNr defaults to 0, a label defaults to -1, which this description
        /// defines as visible at every shift.
        /// </summary>
        [AttStd("ndDisplayLabel", "Integer waarde die bepaalt bij welke shift-waarde de toets zichtbaar is. Voor de waarde -1 geldt: altijd.", enumAttType.Int, DefaultValue = -1)]
        public const string attShiftNr = "ShiftNr";

        /// <summary>
        /// The font, alignment and Rel attributes are not read by this class; they stay on the XML
        /// element that is handed to the text-control feeder.
        /// </summary>
        [AttStd("ndDisplayLabel", "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.String, DefaultValue = -1.0)]
        public const string attFontSize = "FontSize";
        [AttStd("ndDisplayLabel", "tekstfont.", enumAttType.String, DefaultValue = "Times New Roman")]
        public const string attFontFace = "FontFace";
        [AttStd("ndDisplayLabel", "tekstkleur. ", enumAttType.String, DefaultValue = "#FFFFFF")]
        public const string attFontKleur = "FontKleur";
        [AttStd("ndDisplayLabel", "tekst op 1 regel ja/nee. ", enumAttType.Bool, DefaultValue = false)]
        public const string attIsSingleCenteredLine = "IsSingleLine";
        [AttStd("ndDisplayLabel", "TEKSTVLAK uitlijning (L=links, C=midden, R=rechts).", enumAttType.String, Opties = new string[] { "L", "C", "R" }, DefaultValue = enumAlign.Center)]
        public const string attTotalAlignment = "TotalAlignment";
        [AttStd("ndDisplayLabel", "REGEL uitlijning (L=links, C=midden, R=rechts). ", enumAttType.String, Opties = new string[] { "L", "C", "R" }, DefaultValue = enumAlign.Left)]
        public const string attRegelAlignment = "RegelAlignment";
        [AttStd("ndDisplayLabel", "Percentage (t.o.v. de gat/tegel hoogte) die de maximale regelhoogte bepaalt. Indien nodig wordt deze (naar beneden) geschaald om de tekst te laten passen.", enumAttType.PipeDouble, DefaultValue = "10")]
        public const string attRelRegelHoogte = "RelRegelHoogte";
        [AttStd("ndDisplayLabel", "Percentage (t.o.v. de gat/tegel breedte) die de maximale regellengte (=breedte tekstvlak) bepaalt. Indien nodig wordt deze (naar beneden) geschaald om de tekst te laten passen.", enumAttType.PipeDouble, DefaultValue = "80")]
        public const string attRelTekstBreedte = "RelTekstBreedte";
        [AttStd("ndDisplayLabel", "Percentage (t.o.v. de gat/tegel hoogte) die de hoogte van het tekstvlak bepaalt. Op basis van deze maat wordt de tekst als geheel gepositioneerd.", enumAttType.PipeDouble, DefaultValue = "80")]
        public const string attRelTekstHoogte = "RelTekstHoogte";
        [AttStd("ndDisplayLabel", "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt. Op basis van deze maat wordt de tekst als geheel gepositioneerd.", enumAttType.PipeDouble, DefaultValue = "50")]
        public const string attRelTekstCenterX = "RelTekstCenterX";
        [AttStd("ndDisplayLabel", "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt. Op basis van deze maat wordt de tekst als geheel gepositioneerd.", enumAttType.PipeDouble, DefaultValue = "50")]
        public const string attRelTekstCenterY = "RelTekstCenterY";

        public string Tekst { get; private set; }
        /// <summary>
        /// These are centre coordinates, not a top-left corner; Center combines them into a Point.
        /// </summary>
        public double CenterX { get; private set; }
        public double CenterY { get; private set; }
        public double Breedte { get; private set; }
        public double Hoogte { get; private set; }
        public string Achtergrond { get; private set; }
        public int ShiftIndex { get; private set; }
        /// <summary>
        /// Null for labels without text.
        /// </summary>
        public ObraroTextControlFeeder TekstCtrlFeeder { get; private set; }
        #endregion

        #region algemene constanten en members
        /// <summary>
        /// With no size or position given, a label is 100 by 100 and centred on (0,0).
        /// </summary>
        private const double cBreedte = 100;
        private const double cHoogte = 100;
        private const double cCenterX = 0;
        private const double cCenterY = 0;
        #endregion

        public DefInvoerPadLabel(XmlNode node)
        {
            // The path is resolved through the static DefInvoerPad.InvoerPadDir, so the label's
            // image folder follows the pad-wide root setting rather than anything on the label
            // element.
            Achtergrond = XmlHelper.GetPadInDir(node, atAchtergrond, DefInvoerPad.InvoerPadDir);
            // A missing Tekst gives an empty string, and that value alone decides below whether a
            // feeder is built.
            Tekst = XmlHelper.GetStringAttribute(node, atTekst, "");
            CenterX = XmlHelper.GetDoubleAttributeValue(node, atCenterX, cCenterX);
            CenterY = XmlHelper.GetDoubleAttributeValue(node, atCenterY, cCenterY);
            Breedte = XmlHelper.GetDoubleAttributeValue(node, atBreedte, cBreedte);
            Hoogte = XmlHelper.GetDoubleAttributeValue(node, atHoogte, cHoogte);
            ShiftIndex = XmlHelper.GetIntAttributeValue(node, attShiftNr, -1);
            TekstCtrlFeeder = null;
            // An empty text skips this block entirely, leaving TekstCtrlFeeder null and the XML
            // element unchanged.
            if (Tekst != string.Empty)
            {
                // Let op: voor de controle van de communicatie en de ToState-constructors wordt gebruik  gemaakt van de mechamisme dat default waarden worden opgezocht als de attributen niet bestaan.
                //         Ivm met bovenstaande zou er dus ofwel een mechanisme moeten komen om indien nodig deze attributen aan te maken, ofwel hun verplicht te maken omdat ze erg belangrijk zijn,
                //         ofwel ze weg te laten uit de reiniging.
                if (!XmlHelper.HasAttribute(node, attRelRegelHoogte))
                    XmlHelper.SetAttribute(node, attRelRegelHoogte, 100.0);
                // -------------------------------------
                TekstCtrlFeeder = new ObraroTextControlFeeder(Tekst, node, 0);
            }
        }

        /// <summary>
        /// Builds a new WPF Point from CenterX and CenterY on each access.
        /// </summary>
        public Point Center { get { return new Point(CenterX, CenterY); } }
        public static XmlNodeList GetLabelNodes(XmlNode invoerPadNode)
        {
            // A relative name in SelectNodes matches only direct Label children of the pad
            // element, not labels nested deeper.
            return invoerPadNode.SelectNodes(ndDisplayLabel);
        }
    }
}
