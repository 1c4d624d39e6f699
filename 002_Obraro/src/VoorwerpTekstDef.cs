/*
 * Reads the attributes of one "Tekst" child node of an item into read-only properties that
 * describe text drawn on a tile: its content, font, colour, alignment, and its size and position
 * as percentages of the tile. Each const names an XML attribute, and its attribute declares the
 * description and default used in the node definition. The constructor passes the same defaults
 * when it reads the node. VoorwerpTekstNodes selects the matching child nodes of an item node, and
 * each one can then be passed to the constructor.
 */
using System.Windows;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// The properties have private setters and are set only in the constructor, so an instance does
    /// not change after it has read its node.
    /// </summary>
    public class VoorwerpTekstDef : DefBase, IOnwijsTextControlFeeder
    {
        #region node "Tekst"
        /// <summary>
        /// The new keyword hides a member of the same name inherited from DefBase, and the Nd
        /// attribute places this node under ndVoorwerp.
        /// </summary>
        [Nd("ndVoorwerp", "Tekst op een voorwerp.", enumKardinaliteit.Onbepaald)]
        public new const string ndVoorwerpTekst = "Tekst";

        [AttStd("ndVoorwerpTekst", "Tekst op de tegel.", enumAttType.TekstControlValue, DefaultValue = "")]
        public new const string attTekst = "Tekst";
        [AttStd("ndVoorwerpTekst", "Font van de tekst op de tegel", enumAttType.String, DefaultValue = "Times New Roman")]
        public const string attFontFace = "FontFace";
        [AttStd("ndVoorwerpTekst", "Kleur van de tekst op de tegel.", enumAttType.String, DefaultValue = "#FFFFFF")]
        public const string attFontKleur = "FontKleur";
        /// <summary>
        /// The attribute in the XML is named "IsSingleLine", not the name of this const.
        /// </summary>
        [AttStd("ndVoorwerpTekst", "Vlag die aangeeft of de tekst eenregelig EN gecentreerd geplaatst moet worden.", enumAttType.Bool, DefaultValue = false)]
        public const string attIsSingleCenteredLine = "IsSingleLine";
        [AttStd("ndVoorwerpTekst", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de tekst als geheel uitgelijnd moet worden.", enumAttType.String, DefaultValue = "C")]
        public const string attTotalAlignment = "TotalAlignment";
        [AttStd("ndVoorwerpTekst", "Code (L=links, C=midden, R=rechts) die aangeeft hoe de individuele regels uitgelijnd moeten worden.", enumAttType.String, DefaultValue = "L")]
        public const string attRegelAlignment = "RegelAlignment";
        /// <summary>
        /// This default is declared as the string "10", while the constructor passes the number 10
        /// when it reads the value.
        /// </summary>
        [AttStd("ndVoorwerpTekst", "Percenntage (t.o.v. de tegel hoogte) die aangeeft wat de maximale regelhoogte is. Indien nodig wordt deze geschaald om de tekst te laten passen.", enumAttType.Double, DefaultValue = "10")]
        public const string attRelRegelHoogte = "RelRegelHoogte";
        [AttStd("ndVoorwerpTekst", "Percentage (t.o.v. de tegel breedte) die aangeeft welk gedeelte van de tegel (in horizontale richting) maximaal gevuld wordt door de tekst.", enumAttType.Double, DefaultValue = "80")]
        public const string attRelTekstBreedte = "RelTekstBreedte";
        [AttStd("ndVoorwerpTekst", "Percenntage (t.o.v. de tegel hoogte) die aangeeft welk gedeelte van de tegel (in verticale richting) maximaal gevuld wordt door de tekst.", enumAttType.Double, DefaultValue = "80")]
        public const string attRelTekstHoogte = "RelTekstHoogte";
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

        #endregion

        #region ctor
        
        public VoorwerpTekstDef(XmlNode node)
        {
            // node "Tekst"
            this.Tekst = XmlHelper.GetStringAttribute(node, "Tekst", "");
            this.FontFace = XmlHelper.GetStringAttribute(node, VoorwerpTekstDef.attFontFace, "Times New Roman");
            this.FontKleur = XmlHelper.GetStringAttribute(node, VoorwerpTekstDef.attFontKleur, "#FFFFFF");
            this.IsSingleLine = XmlHelper.GetBoolAttributeValue(node, VoorwerpTekstDef.attIsSingleCenteredLine, false);

            // The raw L/C/R code is read first and then converted. enumAlign.Left is passed along
            // with it, which matches the declared default "L".
            string regAlignCode = XmlHelper.GetStringAttribute(node, attRegelAlignment, "L");
            RegelAlignment = XmlHelper.AlignmentFromCode(regAlignCode, enumAlign.Left);

            string totalAlignCode = XmlHelper.GetStringAttribute(node, attTotalAlignment, "C");
            TotalAlignment = XmlHelper.AlignmentFromCode(totalAlignCode, enumAlign.Center);

            // Percentages are read as whole numbers and stored as doubles. For example,
            // RelTekstBreedte="80" gives 80.0, meaning 80% of the tile width.
            RelRegelHoogte = XmlHelper.GetIntAttributeValue(node, VoorwerpTekstDef.attRelRegelHoogte, 10);
            RelTekstBreedte = XmlHelper.GetIntAttributeValue(node, VoorwerpTekstDef.attRelTekstBreedte, 80);
            RelTekstHoogte = XmlHelper.GetIntAttributeValue(node, VoorwerpTekstDef.attRelTekstHoogte, 80);
            RelTekstCenterX = XmlHelper.GetIntAttributeValue(node, VoorwerpTekstDef.attRelTekstCenterX, 50);
            RelTekstCenterY = XmlHelper.GetIntAttributeValue(node, VoorwerpTekstDef.attRelTekstCenterY, 50);
        }

        #endregion

        #region public
        /// <summary>
        /// True for any text except the empty string, which is also the default the constructor
        /// passes for a missing Tekst attribute.
        /// </summary>
        public bool HasTekst
        {
            get
            {
                return (this.Tekst != string.Empty);
            }
        }

        public static XmlNodeList VoorwerpTekstNodes(XmlNode voorwerpNode)
        {
            // With "Tekst" as a relative XPath, this selects only the direct child elements with
            // that name. The list is empty when there are none.
            XmlNodeList nds = voorwerpNode.SelectNodes(VoorwerpTekstDef.ndVoorwerpTekst);
            return nds;
        }
        #endregion

    }

}
