/*
 * Holds two wheel sub-definitions read from XML: the game button with its image, size, turning
 * time and ring texts, and the spokes with their image, length, thickness and slide-in time. Each
 * class reads its attributes with fallbacks in its constructor. Schaal resizes the lengths by a
 * factor, WriteDefaults creates the child node and its default attributes for migration, and
 * GetItem builds the instance from the wheel node.
 */
using System;
using System.Xml;

namespace Obraro
{
    public class DefWielKnop : DefBase
    {
        const string mcSpelKnopPlaatje = "SpelStop.png";
        const double mcKnopBreedte = 96;
        const string mcRotatorTekstBinnen = "Start een nieuwe quiz.";
        const string mcRotatorTekstBuiten = "";
        const double mcOmloopTijd = -10;

        [Nd("ndWiel", "Definitie van de spelknop en rotator control.", enumKardinaliteit.PreciesEen)]
        public const string ndWielKnop = "Knop";

        [AttStd("ndWielKnop", "Plaatje voor de spelknop. (Default: 'SpelStop.png').", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir", DefaultValue = mcSpelKnopPlaatje)]
        public const string attPlaatje = "Plaatje";

        [AttStd("ndWielKnop", "Size/breedte/diameter van het knopplaatje.", enumAttType.Double, IsObsolete = false, DefaultValue = mcKnopBreedte)]
        public const string attKnopBreedte = "KnopBreedte";

        [AttStd("ndWielKnop", "Tijd in seconden nodig voor 1 omwenteling.", enumAttType.Double, IsObsolete = false, DefaultValue = mcOmloopTijd)]
        public const string attOmloopTijd = "OmloopTijd";

        [AttStd("ndWielKnop", "Rotatortekst binnenring.", enumAttType.String, DefaultValue = mcRotatorTekstBinnen)]
        public const string attRotatorTekstBinnen = "RotatorTekstBinnen";

        [AttStd("ndWielKnop", "Rotatortekst buitenring. Let op: als deze opgegeven wordt, dan wordt de (obsolete) tekst van de herhaling genegeerd.", enumAttType.String, DefaultValue = "Start een nieuwe quiz.")]
        public const string attRotatorTekstBuiten = "RotatorTekstBuiten";

        public string Plaatje { get; private set; }
        public double KnopBreedte { get; private set; }
        public double OmloopTijd { get; private set; }
        public string RotatorTekstBinnen { get; private set; }
        public string RotatorTekstBuiten { get; private set; }
        public bool HasRotatorTekstBuiten { get; private set; }

        public DefWielKnop(XmlNode node)
        {
            // Reads the image as a path in the system directory, with SpelStop.png as the fallback
            // name.
            Plaatje = XmlHelper.GetPadInDir(node, attPlaatje, DefSpeler.SystemDir, mcSpelKnopPlaatje);
            KnopBreedte = XmlHelper.GetDoubleAttributeValue(node, attKnopBreedte, mcKnopBreedte);
            OmloopTijd = XmlHelper.GetDoubleAttributeValue(node, attOmloopTijd, mcOmloopTijd);
            RotatorTekstBinnen = XmlHelper.GetStringAttribute(node, attRotatorTekstBinnen, mcRotatorTekstBinnen);
            RotatorTekstBuiten = XmlHelper.GetStringAttribute(node, attRotatorTekstBuiten, mcRotatorTekstBuiten);
            // True whenever the attribute exists, even with an empty value, so callers can tell an
            // explicitly empty outer text from an absent one; RotatorTekstBuiten alone reads as
            // empty in both cases.
            HasRotatorTekstBuiten = XmlHelper.HasAttribute(node, attRotatorTekstBuiten);
        }

        /// <summary>
        /// Only the width scales; the turning time is a duration and stays as read. Each call
        /// multiplies again, so 96 scaled by 0.5 twice ends at 24.
        /// </summary>
        public void Schaal(double f) { KnopBreedte *= f; }

        public static void WriteDefaults(XmlNode parent, MigratorData data)
        {
            if (parent == null) return;
            XmlNode node = Migrator.GetOrCreateChildNode(parent, ndWielKnop, data);
            XmlHelper.SetDefaultAttributeValue(node, attPlaatje, mcSpelKnopPlaatje);
            XmlHelper.SetDefaultAttributeValue(node, attKnopBreedte, mcKnopBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attOmloopTijd, mcOmloopTijd);
            XmlHelper.SetDefaultAttributeValue(node, attRotatorTekstBinnen, mcRotatorTekstBinnen);
            // The outer ring text is written as an empty string, the same fallback the constructor
            // uses.
            XmlHelper.SetDefaultAttributeValue(node, attRotatorTekstBuiten, "");
        }

        /// <summary>
        /// Builds the button definition from the Knop child of the wheel node through the generic
        /// CreateDef helper.
        /// </summary>
        public static DefWielKnop GetItem(XmlNode wielNode)
        {
            return XmlHelper.CreateDef<DefWielKnop>(wielNode, ndWielKnop, true);
        }

    }

    public class DefWielSpaken : DefBase
    {
        const string mcSpaakPlaatje = "Spaak.png";
        public const double mcSpaakStraal = 170;
        public const double mcSpaakBreedte = 20;
        public const double mcSpaakInschuifTijd = 1.5d;

        [Nd("ndWiel", "Definitie van de spaken.", enumKardinaliteit.PreciesEen)]
        public const string ndWielSpaken = "Spaken";

        [AttStd("ndWielSpaken", "Plaatje voor de spaken. (Default: 'Spaak.png').", enumAttType.Bestand, RootDefinedDirAttributeName = "SystemDir", DefaultValue = mcSpaakPlaatje)]
        public const string attSpaakPlaatje = "SpaakPlaatje";

        [AttStd("ndWielSpaken", "Lengte van de spaken.", enumAttType.Double, IsObsolete = false, DefaultValue = mcSpaakStraal)]
        public const string attSpaakStraal = "SpaakStraal";

        [AttStd("ndWielSpaken", "Dikte van de spaken.", enumAttType.Double, IsObsolete = false, DefaultValue = mcSpaakBreedte)]
        public const string attSpaakBreedte = "SpaakBreedte";

        [AttStd("ndWielSpaken", "Tijd nodig om de spaken in te schuiven. (uit- of terugschuifsnelheid is dezelfde...)", enumAttType.Double, DefaultValue = mcSpaakInschuifTijd)]
        public const string attInschuifTijd = "InschuifTijd";

        public string Plaatje { get; private set; }
        public double Straal { get; private set; }
        public double Breedte { get; private set; }
        public double InschuifTijd { get; private set; }
        public DefWielSpaken(XmlNode node)
        {
            Plaatje = XmlHelper.GetPadInDir(node, attSpaakPlaatje, DefSpeler.SystemDir, mcSpaakPlaatje);
            Straal = XmlHelper.GetDoubleAttributeValue(node, attSpaakStraal, mcSpaakStraal);
            Breedte = XmlHelper.GetDoubleAttributeValue(node, attSpaakBreedte, mcSpaakBreedte);
            // All four values fall back to the mc constants when their attributes are missing.
            InschuifTijd = XmlHelper.GetDoubleAttributeValue(node, attInschuifTijd, mcSpaakInschuifTijd);
        }

        /// <summary>
        /// Length and thickness scale together while InschuifTijd stays the same, so scaled spokes
        /// take the same time to slide in and move faster.
        /// </summary>
        public void Schaal(double f)
        { Straal *= f; Breedte *= f; }

        /// <summary>
        /// Length per unit of time: the defaults give 170 / 1.5 ≈ 113.3, and after Schaal(2) the
        /// length 340 gives ≈ 226.7.
        /// </summary>
        public double InschuifSnelheid { get { return Straal / InschuifTijd; } }

        public static void WriteDefaults(XmlNode parent, MigratorData data)
        {
            // A null parent is ignored; otherwise the Spaken node is fetched or created and given
            // its four default attributes.
            if (parent == null) return;
            XmlNode node = Migrator.GetOrCreateChildNode(parent, ndWielSpaken, data);
            XmlHelper.SetDefaultAttributeValue(node, attSpaakPlaatje, mcSpaakPlaatje);
            XmlHelper.SetDefaultAttributeValue(node, attSpaakStraal, mcSpaakStraal);
            XmlHelper.SetDefaultAttributeValue(node, attSpaakBreedte, mcSpaakBreedte);
            XmlHelper.SetDefaultAttributeValue(node, attInschuifTijd, mcSpaakInschuifTijd);
        }

        public static DefWielSpaken GetItem(XmlNode wielNode)
        {
            return XmlHelper.CreateDef<DefWielSpaken>(wielNode, ndWielSpaken, true);
        }
    }
}
