/*
 * Reads one key of an input pad from its XML element. That covers its image, optional caption
 * text, the value it sends, an optional command, the shift at which it shows, the displays whose
 * checks gate it, and its centre, width and orientation. Missing attributes fall back to the
 * public constants, and the image path is resolved against the static DefInvoerPad.InvoerPadDir.
 * When the key has caption text, missing text-layout attributes are first written into the element
 * and a text-control feeder is built over it. A key that belongs to a Toetsen group is then scaled
 * and shifted by that group; loose keys keep their raw values.
 */
using System.Linq;
using System.Windows;
using System.Xml;

namespace Obraro
{
    public class DefToets
    {
        #region AsRun string related constanten
        /// <summary>
        /// Name of the action string that Commando values are tied to through ActionStringNaam.
        /// </summary>
        public const string cInvoerPadToetsCommando = "InvoerPadToetsCommando";
        #endregion
        #region algemene constanten
        /// <summary>
        /// A key without position or width sits at (50,50) and is 80 wide; these values are taken
        /// before any group scaling is applied.
        /// </summary>
        public const double cCenterX = 50;
        public const double cCenterY = 50;
        public const double cBreedte = 80;
        public const double cOrientatie = 0;
        #endregion
        #region attributen/elementen/collecties die relevant zijn voor de node(n) zelf.
        /// <summary>
        /// Declared twice because a key may appear directly under a pad or inside a Toetsen group,
        /// and DefInvoerPad reads keys from both places.
        /// </summary>
        [Nd("ndToetsen", "Een toets op het invoerpad.", enumKardinaliteit.Onbepaald)]
        [Nd("ndInvoerPad", "Een toets op het invoerpad.", enumKardinaliteit.Onbepaald)]
        public const string ndToets = "Toets";

        [AttStd("ndToets", "Plaatje van de toets.", enumAttType.Bestand, RootDefinedDirAttributeName = "InvoerPadDir", Verplicht = true)]
        public const string attPlaatje = "Plaatje";

        [AttStd("ndToets", "Optioneel: De tekst die op de toets afgebeeld wordt.", enumAttType.TekstControlValue, DefaultValue = "")]
        public const string attTekst = "Tekst";
        [AttStd("ndToets", "Breedte van de toets. Merk op: de hoogte volgt uit de breedte en de verhoudingen van het plaatje.", enumAttType.Double, DefaultValue = cBreedte)]
        public const string attBreedte = "Breedte";

        [AttStd("ndToets", "x-coordinaat van het midden van de toets.", enumAttType.Double, DefaultValue = cCenterX)]
        public const string attCenterX = "CenterX";
        [AttStd("ndToets", "y-coordinaat van het midden van de toets.", enumAttType.Double, DefaultValue = cCenterY)]
        public const string attCenterY = "CenterY";

        [AttStd("ndToets", "Orientatie van de toets.", enumAttType.Double, DefaultValue = cCenterY)]
        public const string attOrientatie = "Orientatie";

        /// <summary>
        /// These are the Value strings that the Value description lists as control words rather
        /// than literal characters.
        /// </summary>
        public const string cStuurReturn = "return";
        public const string cStuurBackspace = "backspace";
        public const string cStuurTab = "tab";
        public const string cStuurShift = "shift";
        [AttStd("ndToets", "Het karakter of de karakter(s) die na indrukken naar het invoer display geschreven worden. Stuurkarakters zijn: \"backspace\", \"shift\", \"tab\", \"return\"", enumAttType.String, DefaultValue = "")]
        public const string attValue = "Value";

        [AttStd("ndToets", "Deze actionstring beschrijft het commando dat uitgevoerd moet worden na indrukken van de toets.", enumAttType.ActionString, ActionStringNaam = cInvoerPadToetsCommando, DefaultValue = "")]
        public const string attCommando = "Commando";

        [AttStd("ndToets", "Integer waarde die bepaalt bij welke shift-waarde de toets zichtbaar is. Voor de waarde -1 geldt: altijd.", enumAttType.Int, DefaultValue = cShiftNr)]
        public const string attShiftNr = "ShiftNr";

        /// <summary>
        /// Default ShiftNr 0 means a key without the attribute is shown only at shift 0, not at
        /// every shift.
        /// </summary>
        public const int cShiftNr = 0;
        /// <summary>
        /// Per this description, a value such as 0|2 gates the key on displays 0 and 2, an empty
        /// string gates on none, and a list containing -1 gates on all displays.
        /// </summary>
        [AttStd("ndToets", "Pipe delimmited string met display indices (eerste -> 0) waarvan de invoer een positieve check moet hebben voor de knop geenabled wordt. Lege string is geen check. Waarde -1 is alle invoer-display-checks.", enumAttType.String, DefaultValue = "")]
        public const string attCheckDisplayIndices = "CheckDisplayIndices";

        [AttStd("ndToets", "Gebruikte fontsize. Let op: letters worden kleiner gemaakt als tekst niet past.", enumAttType.String, DefaultValue = -1.0)]
        public const string attFontSize = "FontSize";
        [AttStd("ndToets", "tekstfont.", enumAttType.String, DefaultValue = "Times New Roman")]
        public const string attFontFace = "FontFace";
        [AttStd("ndToets", "tekstkleur. ", enumAttType.String, DefaultValue = "#FFFFFF")]
        public const string attFontKleur = "FontKleur";
        [AttStd("ndToets", "tekst op 1 regel ja/nee. ", enumAttType.Bool, DefaultValue = false)]
        public const string attIsSingleCenteredLine = "IsSingleLine";
        [AttStd("ndToets", "Code (L=links, C=midden, R=rechts) tekstvlak uitlijning: ", enumAttType.Bool, DefaultValue = false)]
        public const string attTotalAlignment = "TotalAlignment";
        [AttStd("ndToets", "Code (L=links, C=midden, R=rechts) tekstcentrering per regel. ", enumAttType.Bool, DefaultValue = false)]
        public const string attRegelAlignment = "RegelAlignment";
        [AttStd("ndToets", "Percentage (t.o.v. de gat/tegel hoogte) die de maximale regelhoogte bepaalt. Indien nodig wordt deze (naar beneden) geschaald om de tekst te laten passen.", enumAttType.PipeDouble, DefaultValue = "10")]
        public const string attRelRegelHoogte = "RelRegelHoogte";
        [AttStd("ndToets", "Percentage (t.o.v. de gat/tegel breedte) die de maximale regellengte (=breedte tekstvlak) bepaalt. Indien nodig wordt deze (naar beneden) geschaald om de tekst te laten passen.", enumAttType.PipeDouble, DefaultValue = "80")]
        public const string attRelTekstBreedte = "RelTekstBreedte";
        [AttStd("ndToets", "Percentage (t.o.v. de gat/tegel hoogte) die de hoogte van het tekstvlak bepaalt. Op basis van deze maat wordt de tekst als geheel gepositioneerd.", enumAttType.PipeDouble, DefaultValue = "80")]
        public const string attRelTekstHoogte = "RelTekstHoogte";
        [AttStd("ndToets", "Percentage (t.o.v. de gat/tegel breedte) die de x-coordinaat van het tekstvlak bepaalt. Op basis van deze maat wordt de tekst als geheel gepositioneerd.", enumAttType.PipeDouble, DefaultValue = "50")]
        public const string attRelTekstCenterX = "RelTekstCenterX";
        [AttStd("ndToets", "Percentage (t.o.v. de gat/tegel hoogte) die de y-coordinaat van het tekstvlak bepaalt. Op basis van deze maat wordt de tekst als geheel gepositioneerd.", enumAttType.PipeDouble, DefaultValue = "50")]
        public const string attRelTekstCenterY = "RelTekstCenterY";

        public string Plaatje { get; private set; }
        public string Tekst { get; private set; }
        public int ShiftNr { get; private set; }
        public string Value { get; private set; }
        public string Commando { get; private set; }
        /// <summary>
        /// The raw indices as read from XML; GetCheckDisplayIndices turns them into indices valid
        /// for a given display count.
        /// </summary>
        public int[] _checkDisplayIndices { get; private set; }
        public double CenterX { get; private set; }
        public double CenterY { get; private set; }
        public double Breedte { get; private set; }
        public double Orientatie { get; private set; }
        public ObraroTextControlFeeder TekstCtrlFeeder { get; private set; }
        #endregion

        public DefToets(XmlNode node, DefToetsen parent)
        {            
            Plaatje = XmlHelper.GetPadInDir(node, attPlaatje, DefInvoerPad.InvoerPadDir);
            Value = XmlHelper.GetStringAttribute(node, attValue, string.Empty);
            Tekst = XmlHelper.GetStringAttribute(node, attTekst, string.Empty);
            ShiftNr = XmlHelper.GetIntAttributeValue(node, attShiftNr, cShiftNr);
            Commando = XmlHelper.GetStringAttribute(node, attCommando, string.Empty);
            // The default empty array means no display check, matching the empty-string rule in
            // the attribute description.
            _checkDisplayIndices = XmlHelper.GetIntArrayAttributeValue(node, attCheckDisplayIndices, new int[] {});
            CenterX = XmlHelper.GetDoubleAttributeValue(node, attCenterX, cCenterX);
            CenterY = XmlHelper.GetDoubleAttributeValue(node, attCenterY, cCenterY);
            Breedte = XmlHelper.GetDoubleAttributeValue(node, attBreedte, cBreedte);
            Orientatie = XmlHelper.GetDoubleAttributeValue(node, attOrientatie, cOrientatie);
            TekstCtrlFeeder = null;
            // With caption text present, the layout attributes are completed in the XML before the
            // feeder is created. A key without text gets no feeder, and its element is left
            // unchanged.
            if (Tekst != string.Empty)
            {
                // Let op: voor de controle van de communicatie en de ToState-constructors wordt gebruik  gemaakt van de mechamisme dat default waarden worden opgezocht als de attributen niet bestaan.
                //         Ivm met bovenstaande zou er dus ofwel een mechanisme moeten komen om indien nodig deze attributen aan te maken, ofwel hun verplicht te maken omdat ze erg belangrijk zijn,
                //         ofwel ze weg te laten uit de reiniging.
                XmlElement nodeEl = node as XmlElement;
                // Defaults can only be written when the node is an XmlElement; otherwise the
                // feeder gets the node as it is.
                if (nodeEl != null)
                {
                    // Any of these attributes for which GetStringAttribute yields an empty string
                    // is set to "100". Keys get RelTekstHoogte, RelRegelHoogte and RelTekstBreedte
                    // this way, where labels only get RelRegelHoogte.
                    if (XmlHelper.GetStringAttribute(node, attRelTekstHoogte, "") == "")
                        nodeEl.SetAttribute(attRelTekstHoogte,"100");
                    if (XmlHelper.GetStringAttribute(node, attRelRegelHoogte, "") == "")
                        nodeEl.SetAttribute(attRelRegelHoogte, "100");
                    if (XmlHelper.GetStringAttribute(node, attRelTekstBreedte, "") == "")
                        nodeEl.SetAttribute(attRelTekstBreedte, "100");
                }
                // -------------------------------------
                TekstCtrlFeeder = new ObraroTextControlFeeder(Tekst, node, 0);
            }
            // Nooit mooi maar wel goed:
            if (parent != null)
            {
                // Scale first, then shift: with CenterX 50, SchaalFactor 2 and SchuifX 10 the key
                // ends at 110, whereas the reverse order would give 120. Width is scaled but not
                // shifted, and Orientatie is left as read.
                CenterX *= parent.SchaalFactor;
                CenterY *= parent.SchaalFactor;
                Breedte *= parent.SchaalFactor;
                
                CenterX += parent.SchuifX;
                CenterY += parent.SchuifY;
            }
        }

        /// <summary>
        /// ShiftNr 2 gives "2", 0 gives "0", and any negative value such as -1 gives an empty
        /// string.
        /// </summary>
        public string ShiftSuffix { get { return ShiftNr < 0 ? string.Empty : ShiftNr.ToString(); } }
        public bool IsVisible(int shiftNr)
        {
            // A negative ShiftNr shows the key at every shift; otherwise only an exact match
            // counts, so ShiftNr 1 is visible for shiftNr 1 and hidden for 0 and 2.
            return ShiftNr < 0 || ShiftNr == shiftNr;
        }

        public Point Center { get { return new Point(CenterX, CenterY); } }

        /// <summary>
        /// Turns the raw list into indices for a pad with displayCount displays; duplicates are
        /// kept as written.
        /// </summary>
        public int[] GetCheckDisplayIndices(int displayCount)
        {
            // Examples with displayCount 3: {} gives {}, {1,-1} gives {0,1,2}, and {0,2,5} gives
            // {0,2} because 5 is out of range.
            int[] retval;
            if (_checkDisplayIndices.Count() == 0) // leeg is none
                retval = new int[] { };
            else if (_checkDisplayIndices.Contains(-1)) // -1 is alle
                retval = Enumerable.Range(0, displayCount).ToArray();
            else  // rest: valide indices.
                retval = _checkDisplayIndices.Where((x) => x < displayCount).ToArray();
            return retval;
        }
        public static XmlNodeList GetToetsNodes(XmlNode invoerPadNode)
        {
            // Selects only direct Toets children of the given node; DefInvoerPad calls it on the
            // pad and DefToetsen calls it on each group, so no key is read twice.
            return invoerPadNode.SelectNodes(ndToets);
        }
    }
}
