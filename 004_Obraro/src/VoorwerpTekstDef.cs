/*
 * Reads the settings of one text that is placed on an item tile from a "Tekst" XML node. These
 * settings cover the content, font, colour, alignment, and line height and text area as
 * percentages of the tile size. The string constants name the XML node and its attributes. The Nd
 * and AttStd attributes on them describe each attribute's type, meaning and default. The
 * constructor reads each attribute with the same default that its AttStd attribute declares, so a
 * default must be changed in both places to stay consistent.
 */
using System.Xml;
using System.Windows;

using Microsoft.Surface.Presentation.Controls;
using System.ComponentModel;

namespace Obraro
{
    public class VoorwerpTekstDef : DefBase, IOnwijsTextControlFeeder
    {
        /// <summary>
        /// Element name of a text node, used as a relative XPath in VoorwerpTekstNodes; a tile may
        /// carry any number of them.
        /// </summary>
        [Nd("ndVoorwerp", "Tekst op een voorwerp.", enumKardinaliteit.Onbepaald)]
        public const string ndVoorwerpTekst = "Tekst";

        [AttStd("ndVoorwerpTekst", "Tekst op de tegel.", enumAttType.TekstControlValue, DefaultValue = "")]
        public const string attTekst = "Tekst";

        [AttStd("ndVoorwerpTekst", "Font van de tekst op de tegel", enumAttType.String, DefaultValue = "Times New Roman")]
        public const string attFontFace = "FontFace";

        [AttStd("ndVoorwerpTekst", "Kleur van de tekst op de tegel.", enumAttType.String, DefaultValue = "#FFFFFF")]
        public const string attFontKleur = "FontKleur";

        /// <summary>
        /// The XML attribute is called "IsSingleLine", not "IsSingleCenteredLine", so documents
        /// must use the constant's value rather than its name.
        /// </summary>
        [AttStd("ndVoorwerpTekst", "Vlag die aangeeft of de tekst eenregelig EN gecentreerd geplaatst moet worden.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsSingleCenteredLine = "IsSingleLine";

        /// <summary>
        /// Both alignment attributes take a single-letter code; the constructor turns it into an
        /// enumAlign.
        /// </summary>
        [AttStd("ndVoorwerpTekst", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de tekst als geheel uitgelijnd moet worden.", enumAttType.String, DefaultValue = "C")]
        public const string attTotalAlignment = "TotalAlignment";

        [AttStd("ndVoorwerpTekst", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de individuele regels uitgelijnd moeten worden.", enumAttType.String, DefaultValue = "L")]
        public const string attRegelAlignment = "RegelAlignment";

        /// <summary>
        /// Percentages are relative to the tile: with a tile 300 high, the default 10 allows lines
        /// of at most 30 high before scaling to fit.
        /// </summary>
        [AttStd("ndVoorwerpTekst", "Percenntage (t.o.v. de tegel hoogte) die aangeeft wat de maximale regelhoogte is. Indien nodig wordt deze geschaald om de tekst te laten passen.", enumAttType.Double, DefaultValue = "10")]
        public const string attRelRegelHoogte = "RelRegelHoogte";

        [AttStd("ndVoorwerpTekst", "Percentage (t.o.v. de tegel breedte) die aangeeft welk gedeelte van de tegel (in horizontale richting) maximaal gevuld wordt door de tekst.", enumAttType.Double, DefaultValue = "80")]
        public const string attRelTekstBreedte = "RelTekstBreedte";

        [AttStd("ndVoorwerpTekst", "Percenntage (t.o.v. de tegel hoogte) die aangeeft welk gedeelte van de tegel (in verticale richting) maximaal gevuld wordt door de tekst.", enumAttType.Double, DefaultValue = "80")]
        public const string attRelTekstHoogte = "RelTekstHoogte";

        /// <summary>
        /// With the defaults 50/50 the text is centred on the tile; with 80/80 it may fill at most
        /// 80% of the tile width and height.
        /// </summary>
        [AttStd("ndVoorwerpTekst", "Percentage (t.o.v. de tegel breedte) die aangeeft waar het midden (in horizontale richting) van de tekst op de tegel geplaatst moet worden.", enumAttType.Double, DefaultValue = "50")]
        public const string attRelTekstCenterX = "RelTekstCenterX";

        [AttStd("ndVoorwerpTekst", "Percentage (t.o.v. de tegel hoogte) die aangeeft waar het midden (in verticale richting) van de tekst op de tegel geplaatst moet worden.", enumAttType.Double, DefaultValue = "50")]
        public const string attRelTekstCenterY = "RelTekstCenterY";

        public string Tekst { get; private set; }
        public string FontFace { get; private set; }
        public string FontKleur { get; private set; }
        public bool IsSingleLine { get; private set; }
        public enumAlign RegelAlignment { get; private set; }
        public enumAlign TotalAlignment { get; private set; }
        public double RelRegelHoogte { get; private set; }
        public double RelTekstBreedte { get; private set; }
        public double RelTekstHoogte { get; private set; }
        public double RelTekstCenterX { get; private set; }
        public double RelTekstCenterY { get; private set; }

        /// <summary>
        /// Every setting falls back to a default when its attribute is absent, so a bare
        /// &lt;Tekst/&gt; node gives an empty text in white Times New Roman.
        /// </summary>
        public VoorwerpTekstDef(XmlNode node)
        {
            // The literal "Tekst" equals attTekst.
            Tekst = XmlHelper.GetStringAttribute(node, "Tekst", "");
            FontFace = XmlHelper.GetStringAttribute(node, attFontFace, "Times New Roman");
            FontKleur = XmlHelper.GetStringAttribute(node, attFontKleur, "#FFFFFF");

            IsSingleLine = XmlHelper.GetBoolAttributeValue(node, attIsSingleCenteredLine, false);

            string regelAlinCode = XmlHelper.GetStringAttribute(node, attRegelAlignment, "L");
            // The code string goes to AlignmentFromCode together with Left, which matches the
            // attribute's documented "L" default.
            RegelAlignment = XmlHelper.AlignmentFromCode(regelAlinCode, enumAlign.Left);

            string totaalAlinCode = XmlHelper.GetStringAttribute(node, attTotalAlignment, "C");
            // Overall alignment differs from line alignment: it is passed Center, in line with its
            // default "C".
            TotalAlignment = XmlHelper.AlignmentFromCode(totaalAlinCode, enumAlign.Center);

            // The percentage values are read with the integer reader and stored as doubles, so a
            // value of 10 becomes 10.0.
            RelRegelHoogte = XmlHelper.GetIntAttributeValue(node, attRelRegelHoogte, 10);

            RelTekstBreedte = XmlHelper.GetIntAttributeValue(node, attRelTekstBreedte, 80);
            RelTekstHoogte = XmlHelper.GetIntAttributeValue(node, attRelTekstHoogte, 80);

            RelTekstCenterX = XmlHelper.GetIntAttributeValue(node, attRelTekstCenterX, 50);

            RelTekstCenterY = XmlHelper.GetIntAttributeValue(node, attRelTekstCenterY, 50);
        }

        /// <summary>
        /// Only an exact empty string counts as no text; whitespace-only text still counts as text.
        /// </summary>
        public bool HasTekst => Tekst != string.Empty;

        /// <summary>
        /// Selects only the direct child elements named "Tekst" of the item node; an item without
        /// texts gives an empty list.
        /// </summary>
        public static XmlNodeList VoorwerpTekstNodes(XmlNode voorwerpNode)
        {
            return voorwerpNode.SelectNodes(ndVoorwerpTekst);
        }
    }
}
