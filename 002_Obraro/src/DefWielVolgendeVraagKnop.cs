/*
 * Reads the optional button on the wheel that activates the next question. It holds the active and
 * inactive images, the center, size and orientation, and the time for one full turn, each with its
 * own fallback. GetItem obtains the definition through XmlHelper.CreateDef from the wheel node.
 */
namespace Obraro {
    using System;
    using System.Xml;
    using System.Windows;

    public class DefWielVolgendeVraagKnop : DefBase {
        private const double mcDeltaX = (80.0);
        private const double mcDeltaY = (80.0);
        private const double mcSize = (50.0);

        /// <summary>
        /// Public, so the OmloopTijd attribute metadata and the constructor share the same
        /// 15-second default.
        /// </summary>
        public const double mcOmlooptijd = (15.0);

        [Nd("ndWiel", "Knop waarmee de volgende vraag geactiveerd wordt. Deze knop is actief op momenten dat ook een vraag geselecteerd kan worden. Deze knop is dus een alternatief voor het selecteren van een vraag door te drukken op een van de 'spaak-knoppen'. ", enumKardinaliteit.NulOfEen)]
        public const string ndVolgendeVraagKnop = "VolgendeVraagKnop";

        [AttStd(nameof(ndVolgendeVraagKnop), "Knopplaatje voor als de knop actief is.", enumAttType.Bestand, RootDefinedDirAttributeName = nameof(DefSpeler.SystemDir))]
        public const string attActiefPlaatje = "ActiefPlaatje";
        [AttStd(nameof(ndVolgendeVraagKnop), "Knopplaatje voor als de knop inactief is.", enumAttType.Bestand, RootDefinedDirAttributeName = nameof(DefSpeler.SystemDir))]
        public const string attInactiefPlaatje = "InactiefPlaatje";

        [AttStd(nameof(ndVolgendeVraagKnop), "x-coordinaat van de knop positie.", enumAttType.Coordinaat, Verplicht = true)]
        public const string attCenterX = "CenterX";
        [AttStd(nameof(ndVolgendeVraagKnop), "y-coordinaat van de knop positie.", enumAttType.Coordinaat, Verplicht = true)]
        public const string attCenterY = "CenterY";
        [AttStd(nameof(ndVolgendeVraagKnop), "Naar de hoogte geschaalde x-component van de knop positie.", enumAttType.Size, Verplicht = true)]
        public const string attDeltaX = "DeltaX";
        [AttStd(nameof(ndVolgendeVraagKnop), "Naar de hoogte geschaalde y-component van de knop positie.", enumAttType.Size, Verplicht = true)]
        public const string attDeltaY = "DeltaY";

        [AttStd(nameof(ndVolgendeVraagKnop), "Breedte/diameter van de knop.", enumAttType.Double, Verplicht = true)]
        public const string attSize = "Size";

        [AttStd(nameof(ndVolgendeVraagKnop), "Orientatie van de knop.", enumAttType.Orientatie, Verplicht = false, DefaultOms = "orientatie v/d speler")]
        public const string attOrientatie = "Orientatie";

        [AttStd(nameof(ndVolgendeVraagKnop), "Tijd in seconden nodig voor 1 omwenteling.", enumAttType.Double, DefaultValue = mcOmlooptijd)]
        public const string attOmloopTijd = "OmloopTijd";


        public string PlaatjeActief { get; private set; }
        public string PlaatjeInactief { get; private set; }

        public Point Center { get; private set; }

        public double Orientatie { get; private set; }

        public double Size { get; private set; }

        public double OmloopTijd { get; private set; }

        public DefWielVolgendeVraagKnop(XmlNode node) {
            // The raw ActiefPlaatje value is the fallback for both image paths. A missing
            // InactiefPlaatje therefore makes the inactive image resolve from the active one, and
            // with neither set both get an empty fallback.
            string plaatje = XmlHelper.GetStringAttribute(node, attActiefPlaatje, string.Empty);
            this.PlaatjeActief = XmlHelper.GetPadInDir(node, attActiefPlaatje, DefSpeler.SystemDir, plaatje);
            this.PlaatjeInactief = XmlHelper.GetPadInDir(node, attInactiefPlaatje, DefSpeler.SystemDir, plaatje);
            // Center is built from CenterX/DeltaX and CenterY/DeltaY by GetCenterFromDesc, with
            // (512, 384) as the fallback.
            this.Center = XmlHelper.GetCenterFromDesc(node, attCenterX, attDeltaX, attCenterY, attDeltaY, new Point(512.0, 384.0));
            // The default size of 50 is given before the height correction, which applies to both
            // a read and a default value.
            this.Size = ScaleHelper.CorrectSizeFromHeight(XmlHelper.GetDoubleAttributeValue(node, attSize, mcSize));
            // Without an Orientatie attribute, the fallback passed here is 0.0.
            this.Orientatie = XmlHelper.GetOrientatieAttributeValue(node, attOrientatie, 0.0);
            this.OmloopTijd = XmlHelper.GetDoubleAttributeValue(node, attOmloopTijd, mcOmlooptijd);
        }


        public static DefWielVolgendeVraagKnop GetItem(XmlNode wielNode) {
            // Delegates to CreateDef with the VolgendeVraagKnop node name and true as the third
            // argument.
            return XmlHelper.CreateDef<DefWielVolgendeVraagKnop>(wielNode, DefWielVolgendeVraagKnop.ndVolgendeVraagKnop, true);
        }
    }
}
