/*
 * Reads a text element of the popup-image XML into a definition: the text, raw texts for position
 * and size, and, only when the text is not empty, a text-control feeder and a DefObraroTextControl
 * read from the same node. Before those two are built, relative height, line-height and width
 * attributes that are absent or empty are written into the node as 100, so the XML itself changes.
 * Position and size are resolved on request by XmlHelper.GetInterneMaat from the drawing width and
 * hw. The fallbacks centre the box on the drawing and give it a size of 100 by 75.
 */
using System.Windows;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// De information zoals opgegeven in de data-xml over het tekstvlak dat over het popup-image geshowd moet worden.
    /// </summary>
    public class DefPopUpImageText
    {
        /// <summary>
        /// The element and its text attribute share the name Tekst.
        /// </summary>
        [Nd("ndPopUpImage", "Definitie van een text op de popup-image.", enumKardinaliteit.Onbepaald)]
        public const string ndPopUpImageText = "Tekst";
        [AttStd("ndPopUpImageText", "Tekst die getoond moet worden.", enumAttType.TekstControlValue, Verplicht = true)]
        public const string attText = "Tekst";
        [AttStd("ndPopUpImageText", "x-coordinaat.", enumAttType.InterneMaat, DefaultValue = "50W")]
        public const string attCenterX = "CenterX";
        [AttStd("ndPopUpImageText", "y-coordinaat.", enumAttType.InterneMaat, DefaultValue = "50H")]
        public const string attCenterY = "CenterY";
        [AttStd("ndPopUpImageText", "Breedte van de text.", enumAttType.InterneMaat, DefaultValue = "100")]
        public const string attBreedte = "Breedte";
        [AttStd("ndPopUpImageText", "Hoogte van de text.", enumAttType.InterneMaat, DefaultValue = "75")]
        public const string attHoogte = "Hoogte";
        /// <summary>
        /// Per the RelRegelHoogte description, the line-height percentage only sets the font size
        /// when FontSize is zero or below, which this default of -1.0 satisfies.
        /// </summary>
        [AttStd("ndPopUpImageText", "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.String, DefaultValue = -1.0)]
        public const string attFontSize = "FontSize";
        [AttStd("ndPopUpImageText", "Font (Times New Roman, Arial, etc.)", enumAttType.FontName, DefaultValue = "Times New Roman")]
        public const string attFontFace = "FontFace";
        [AttStd("ndPopUpImageText", "Tekstkleur. ", enumAttType.String, DefaultValue = "#FFFFFF")]
        public const string attFontKleur = "FontKleur";
        [AttStd("ndPopUpImageText", "Vlag die aangeeft of de tekst uit 1 regel bestaat.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsSingleCenteredLine = "IsSingleLine";
        [AttStd("ndPopUpImageText", "TEKSTVLAK uitlijning (L=links, C=midden, R=rechts).", enumAttType.String, Opties= new string[]{"L", "C", "R"}, DefaultValue = enumAlign.Center)]
        public const string attTotalAlignment = "TotalAlignment";
        [AttStd("ndPopUpImageText", "REGEL uitlijning (L=links, C=midden, R=rechts). ", enumAttType.String, Opties = new string[] { "L", "C", "R" }, DefaultValue = enumAlign.Left)]
        public const string attRegelAlignment = "RegelAlignment";
        [AttStd("ndPopUpImageText", "Op basis van dit percentage wordt de fontsize bepaald (eis: FontSize<= 0)", enumAttType.Double, DefaultValue = 100)]
        public const string attRelRegelHoogte = "RelRegelHoogte";
        [AttStd("ndPopUpImageText", "Percentage die de breedte van het tekstvak bepaalt.", enumAttType.Double, DefaultValue = 100)]
        public const string attRelTekstBreedte = "RelTekstBreedte";
        [AttStd("ndPopUpImageText", "Percentage die de hoogte van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = 100)]
        public const string attRelTekstHoogte = "RelTekstHoogte";
        [AttStd("ndPopUpImageText", "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = 50.0)]
        public const string attRelTekstCenterX = "RelTekstCenterX";
        [AttStd("ndPopUpImageText", "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt.", enumAttType.PipeDouble, DefaultValue = 50.0)]
        public const string attRelTekstCenterY = "RelTekstCenterY";
        
        /// <summary>
        /// Fallback size used by Breedte and Hoogte when the stored text gives no value.
        /// cDefaultBreedte also supplies the 100 percent starting value for the three relative text
        /// settings.
        /// </summary>
        public const double cDefaultHoogte = 75;
        public const double cDefaultBreedte = 100;
        /// <summary>
        /// Raw attribute texts, empty when absent, resolved only when Center, Breedte or Hoogte is
        /// called.
        /// </summary>
        private string _breedte;
        private string _hoogte;
        private string _centerX;
        private string _centerY;
        public string Text { get; private set; }
        /// <summary>
        /// Both stay null when the text is empty, so callers have to check them before use.
        /// </summary>
        public ObraroTextControlFeeder TekstCtrlFeeder { get; private set; }
        public DefObraroTextControl TekstDef { get; private set; }


        public DefPopUpImageText(XmlNode node)
        {
            double tekenBreedte = DefPopUpImage.GetTekenBreedte(node);
            // Read with the literal "Tekst", which is the same name as attText.
            Text = XmlHelper.GetStringAttribute(node, "Tekst", string.Empty);
            _breedte = XmlHelper.GetStringAttribute(node, attBreedte, "");
            _hoogte = XmlHelper.GetStringAttribute(node, attHoogte, "");
            _centerX = XmlHelper.GetStringAttribute(node, attCenterX, string.Empty);
            _centerY = XmlHelper.GetStringAttribute(node, attCenterY, string.Empty);

            this.TekstCtrlFeeder = null;
            this.TekstDef = null;
            
            // An empty text skips the whole text-control setup.
            if (Text != string.Empty)
            {
                //eerst wat defaults...
                XmlElement element = node as XmlElement;
                // Only an XmlElement can take new attributes, so for other node kinds no defaults
                // are written.
                if (element != null)
                {
                    // Absent or empty values become "100" in the XML node itself. The feeder and
                    // DefObraroTextControl.Read below both receive this node, so they see these
                    // attributes set.
                    if (XmlHelper.GetStringAttribute(node, attRelTekstHoogte, "") == "")
                        element.SetAttribute(attRelTekstHoogte, "100");
                    if (XmlHelper.GetStringAttribute(node, attRelRegelHoogte, "") == "")
                        element.SetAttribute(attRelRegelHoogte, "100");
                    if (XmlHelper.GetStringAttribute(node, attRelTekstBreedte, "") == "")
                        element.SetAttribute(attRelTekstBreedte, "100");
                }
                // Built after the defaults are written, so this block must stay after the one
                // above.
                this.TekstCtrlFeeder = new ObraroTextControlFeeder(this.Text, node, 0);
                this.TekstDef = DefObraroTextControl.CreateDefault();
                // The three relative settings start at 100, the value of cDefaultBreedte, before
                // DefObraroTextControl.Read is given the node.
                TekstDef.RelTekstHoogte = cDefaultBreedte;
                TekstDef.RelRegelHoogte = cDefaultBreedte;
                TekstDef.RelTekstBreedte = cDefaultBreedte;

                DefObraroTextControl.Read(this.TekstDef, node);
            }
        }

        public Point Center(double tekenBreedte, double hw)
        {
            // The fallback center is half the drawing width across and half of hw times the
            // drawing width down. With a width of 400 and hw 0.75, the point is (200, 150).
            double dx = XmlHelper.GetInterneMaat(_centerX, tekenBreedte, hw, 0.5 * tekenBreedte);
            double dy = XmlHelper.GetInterneMaat(_centerY, tekenBreedte, hw, 0.5 * hw * tekenBreedte);
            return new Point(dx, dy);
        }

        public double Breedte(double tekenBreedte, double hw)
        {
            // Falls back to 100 when the stored text gives no value.
            return XmlHelper.GetInterneMaat(_breedte, tekenBreedte, hw, cDefaultBreedte);
        }

        public double Hoogte(double tekenBreedte, double hw)
        {
            // Falls back to 75 when the stored text gives no value.
            return XmlHelper.GetInterneMaat(_hoogte, tekenBreedte, hw, cDefaultHoogte);
        }
    }
}
