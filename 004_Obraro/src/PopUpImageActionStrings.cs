
/*
 * Declares the enums that describe pop-up images: their animations, events, button actions,
 * layers, placement triggers, trigger filters and item parameter kinds. Most members carry
 * action-string metadata. The type-level ActionString attribute gives a name, a description and a
 * boolean. Each ActionStringKeyWord marks a member as a keyword with a description and an integer.
 * Each ActionStringPar adds a numbered parameter with a name, a data type, a default value written
 * as text and a description. Positions and sizes are, per their descriptions, on a 1024x768
 * reference screen, so the recurring defaults 512 and 384 are its centre.
 */
namespace Obraro
{
    /// <summary>
    /// Geen is the first member, so it has value 0 and is the default of this enum. Like the Geen
    /// or geen member of every annotated enum here, it carries no keyword or parameters. Parameter
    /// numbers restart at 1 for each member.
    /// </summary>
    [ActionString("PopUpImageAnimatie", "Beschrijft de animaties op een popup-image.", true)]
    public enum enumPopUpImageAnimatie
    {
        Geen,

        /// <summary>
        /// Relative animation. DeltaX, DeltaY and RotatieHoek default to 0 and Vergrotingsfactor to
        /// 1, so a Verplaats with only default values moves, turns and scales nothing. EindOpacity
        /// -1 leaves opacity unchanged. For example, DeltaX 200 with WegPerc 50 travels half of a
        /// path whose end lies 200 further along X.
        /// </summary>
        [ActionStringKeyWord("Animatie uitgedrukt in translatie, rotatie en vergroting.", 0)]
        [ActionStringPar(1, "DeltaX", enumActionStringDataType.decimaal, "0", "Verandering in de X-coordinaat.")]
        [ActionStringPar(2, "DeltaY", enumActionStringDataType.decimaal, "0", "Verandering in de Y-coordinaat.")]
        [ActionStringPar(3, "RotatieHoek", enumActionStringDataType.decimaal, "0", "Verandering in de orientatie. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
        [ActionStringPar(4, "Vergrotingsfactor", enumActionStringDataType.decimaal, "1", "Vergrotingsfactor.")]
        [ActionStringPar(5, "EindOpacity", enumActionStringDataType.decimaal, "-1", "Eind opacity. Let op: -1 is ongewijzigd.")]
        [ActionStringPar(6, "WegPerc", enumActionStringDataType.decimaal, "100", "Percentage van de weg: 'Startpunt-Eindpunt' die afgelegd moet worden.")]
        Verplaats,

        /// <summary>
        /// Absolute target on the reference screen. Orientatie is declared with data type geen
        /// rather than decimaal, and its description allows the words random, bronrichting or
        /// doelrichting in place of a number.
        /// </summary>
        [ActionStringKeyWord("Animatie uitgedrukt in eind-positie, eind-orientatie, eind-afmeting en eind-opacity OP het scherm.", 0)]
        [ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "0", "X-coordinaat op scherm (let op: wordt omgerekend uitgaande van 1024X768).")]
        [ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "0", "Y-coordinaat op scherm (let op: wordt omgerekend uitgaande van 1024X768).")]
        [ActionStringPar(3, "Orientatie", enumActionStringDataType.geen, "0", "Orientatie t.o.v. scherm. Merk op: kan negatief zijn. En ook groter zijn dan 360. I.p.v eindwaarden kunnen ook de volgende stuurwoorden gebruikt worden: \"random\", \"bronrichting\" of \"doelrichting\".")]
        [ActionStringPar(4, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte. (let op: wordt omgerekend uitgaande van 1024X768)")]
        [ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity.")]
        [ActionStringPar(6, "WegPerc", enumActionStringDataType.decimaal, "100", "Percentage van de weg: 'Startpunt-Eindpunt' die afgelegd moet worden.")]
        GaNaar,

        /// <summary>
        /// Coordinates are measured from the centre of the target control, so the defaults CenterX
        /// 0 and CenterY 0 land on that centre. GebruikSchaalFactor defaults to false, which leaves
        /// the values uncorrected for scaling.
        /// </summary>
        [ActionStringKeyWord("Animatie uitgedrukt eind-positie, eind-orientatie, eind-afmeting en eind-opacity OP een eindcontrol.", 0)]
        [ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "0", "X-coordinaat op doelcontrol gerekend vanaf het midden.")]
        [ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "0", "Y-coordinaat op doelcontrol gerekend vanaf het midden.")]
        [ActionStringPar(3, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie op doelcontrol. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
        [ActionStringPar(4, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte (op doelcontrol).")]
        [ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity (op doelcontrol).")]
        [ActionStringPar(6, "GebruikSchaalFactor", enumActionStringDataType.boolean, "false", "Corrigeer CenterX, CenterY en Breedte voor schaling. Alleen van toepassing op MISANOR. Als deze vlag gebruikt wordt, overweeg dan ook de animatie: GaNaarMISANOR.")]
        GaNaarControl,

        /// <summary>
        /// Takes the same first five parameters as GaNaarControl but has no GebruikSchaalFactor
        /// flag. Per its description, it accounts for scaling by itself.
        /// </summary>
        [ActionStringKeyWord("Let op: verbeterde versie van GaNaar. Deze houdt rekening met schaling. Alleen te gebruiken bij MISANOR's. Echter: ook alleen nodig bij schaalbare (!) MISANOR's.", 0)]
        [ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "0", "X-coordinaat op doelcontrol gerekend vanaf het midden.")]
        [ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "0", "Y-coordinaat op doelcontrol gerekend vanaf het midden.")]
        [ActionStringPar(3, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie op doelcontrol. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
        [ActionStringPar(4, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte (op doelcontrol).")]
        [ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity (op doelcontrol).")]
        GaNaarMISANOR,

        /// <summary>
        /// The single flag picks the fit mode: the default false gives Uniform, and true gives
        /// UniformToFill.
        /// </summary>
        [ActionStringKeyWord("Animeer naar: midden scherm, orientatie = 0 en grootte van het scherm.", 0)]
        [ActionStringPar(1, "UniformToFill", enumActionStringDataType.boolean, "false", "I.g.v. true wordt UniformToFill gebruikt, anders Uniform.")]
        VulScherm,

        /// <summary>
        /// There are no position parameters. Per its description, the exit path is interpolated
        /// from the screen centre, so only the final orientation, width and opacity are given.
        /// </summary>
        [ActionStringKeyWord("Animeer uit scherm langs een baan die via interpolatie zijn oorsprong heeft in midden scherm.", 0)]
        [ActionStringPar(1, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie t.o.v. scherm. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
        [ActionStringPar(2, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte. (let op: wordt omgerekend uitgaande van 1024X768)")]
        [ActionStringPar(3, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity.")]
        RadiaalUitScherm,

        /// <summary>
        /// Only X changes during this animation. For example, with the default RefX 512, an image
        /// at x 300 lies left of the reference and an image at x 700 lies right of it, and that
        /// relative location decides the direction.
        /// </summary>
        [ActionStringKeyWord("Animeer uit het scherm evenwijdig langs de x-as. D.w.z. de y-coordinaat wijzigt niet tijdens de animatie. De animatie richting (links of rechts) wordt bepaald uit de relatieve locatie van de popup image t.o.v. het opgegeven referentie punt (as). Hierbij is 512 het midden van het scherm.", 0)]
        [ActionStringPar(1, "RefX", enumActionStringDataType.decimaal, "512", "Referentie punt op de x-as die de richting bepaalt.")]
        [ActionStringPar(2, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie t.o.v. scherm. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
        [ActionStringPar(3, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte. (let op: wordt omgerekend uitgaande van 1024X768)")]
        [ActionStringPar(4, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity.")]
        HorizontaalUitScherm
    }

    /// <summary>
    /// This enum has no action-string metadata. Its default value is Geen.
    /// </summary>
    public enum enumPopUpImageEvent
    {
        Geen,
        Match,
        LevelVoltooid
    }

    /// <summary>
    /// Button actions are keywords of their own action string, separate from the animation keywords
    /// above.
    /// </summary>
    [ActionString("PopUpImageItemActie", "(Item)Acties die aan een knop op de popupimage gekoppeld kunnen worden.", false)]
    public enum enumPopUpImageKnopActie
    {
        Geen,

        /// <summary>
        /// MaxAantalOpen caps how many items with this ID may be open. For example, with
        /// MaxAantalOpen 2 and two already open, no new one is started. Both parameters default to
        /// an empty string.
        /// </summary>
        [ActionStringKeyWord("Start een popup-image.", 1)]
        [ActionStringPar(1, "popUpImageIDs", enumActionStringDataType.tekst, "", "Het id van de te starten popup-animatie. Let op: 1 enkel id en geen concatenatie van meerdere.")]
        [ActionStringPar(2, "MaxAantalOpen", enumActionStringDataType.integer, "", "Het aantal items dat OPEN mag zijn met dit ID. Als het aantal bereikt is wordt geen nieuwe geopend.")]
        StartPopUpImage,

        /// <summary>
        /// Only moves the other button to its next appearance. That button's own action or
        /// animation is not run.
        /// </summary>
        [ActionStringKeyWord("Toggle een ANDERE knop. (Let op: Enkel naar volgende opmaak. De bijbehorende actie/animatie wordt NIET uitgevoerd.)", 1)]
        [ActionStringPar(1, "KnopID", enumActionStringDataType.tekst, "", "Het id van de te toggelen knop")]
        ToggleKnop,

        /// <summary>
        /// FadeEindWaarde is an integer percentage from 0 to 100, unlike the decimal opacities of
        /// the animations, which default to 1. Whether this fades in or out depends on that end
        /// value compared with the current opacity.
        /// </summary>
        [ActionStringKeyWord("Fade een knop. Let op: afhankelijk van eindopacity is dit fade-in of fade-uit.", 2)]
        [ActionStringPar(1, "KnopID", enumActionStringDataType.tekst, "", "Het id van de te faden knop")]
        [ActionStringPar(2, "FadeEindWaarde", enumActionStringDataType.integer, "", "Opacity uitgedrukt in percentage: Waarde tussen 0% en 100%")]
        Fade
    }

    /// <summary>
    /// Names the two layer kinds a pop-up image can belong to. This enum has no metadata.
    /// </summary>
    public enum enumPopUpImageLaagSoort
    {
        bellaag,
        voorwerplaag
    }

    /// <summary>
    /// These triggers apply only after a manual move of the pop-up image. Every conditional member
    /// ends with a KnopID parameter naming the button whose actions and animations run.
    /// </summary>
    [ActionString("PopUpImagePlaatsTrigger", "Beschrijft welke knop(pen) getriggerd wordt(en) na een HANDMATIGE verplaatsing van de popupimage.", false)]
    public enum enumPopUpImagePlaatsTrigger
    {
        Geen,

        /// <summary>
        /// The comparisons are strict per the descriptions. An image at exactly x 512 with RefX 512
        /// is neither smaller nor larger, so it meets neither LinksVan nor RechtsVan.
        /// </summary>
        [ActionStringKeyWord("X coordinaat is kleiner dan de opgegeven waarde.", 2)]
        [ActionStringPar(1, "RefX", enumActionStringDataType.decimaal, "512", "Referentie X coordinaat.")]
        [ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        LinksVan,

        [ActionStringKeyWord("X coordinaat is groter dan de opgegeven waarde.", 2)]
        [ActionStringPar(1, "RefX", enumActionStringDataType.decimaal, "512", "Referentie X coordinaat.")]
        [ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "0", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        RechtsVan,

        /// <summary>
        /// Boven goes with a smaller Y, so Y grows downwards on the reference screen. The default
        /// 384 is half of 768.
        /// </summary>
        [ActionStringKeyWord("Y coordinaat is kleiner dan de opgegeven waarde.", 2)]
        [ActionStringPar(1, "RefY", enumActionStringDataType.decimaal, "384", "Referentie Y coordinaat.")]
        [ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        Boven,

        [ActionStringKeyWord("Y coordinaat is groter dan de opgegeven waarde.", 2)]
        [ActionStringPar(1, "RefY", enumActionStringDataType.decimaal, "384", "Referentie Y coordinaat.")]
        [ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        Onder,

        /// <summary>
        /// Both bounds default to 512, so the default range is the single point x 512 rather than a
        /// band.
        /// </summary>
        [ActionStringKeyWord("X coordinaat is ligt IN de opgegeven range.", 3)]
        [ActionStringPar(1, "MinX", enumActionStringDataType.decimaal, "512", "Ondergrens van de range.")]
        [ActionStringPar(2, "MaxX", enumActionStringDataType.decimaal, "512", "Bovengrens van de range.")]
        [ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        InHorRange,

        /// <summary>
        /// The defaults 0 to 1024 span the full reference width, so with default bounds only an
        /// image centred beyond the screen's left or right edge lies outside.
        /// </summary>
        [ActionStringKeyWord("X coordinaat is ligt BUITEN de opgegeven range.", 3)]
        [ActionStringPar(1, "MinX", enumActionStringDataType.decimaal, "0", "Ondergrens van de range.")]
        [ActionStringPar(2, "MaxX", enumActionStringDataType.decimaal, "1024", "Bovengrens van de range.")]
        [ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        BuitenHorRange,

        /// <summary>
        /// Both bounds default to 384, which is the vertical centre of the reference screen, so the
        /// default range is that single line.
        /// </summary>
        [ActionStringKeyWord("Y coordinaat is ligt IN de opgegeven range.", 3)]
        [ActionStringPar(1, "MinY", enumActionStringDataType.decimaal, "384", "Ondergrens van de range.")]
        [ActionStringPar(2, "MaxY", enumActionStringDataType.decimaal, "384", "Bovengrens van de range.")]
        [ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        InVerRange,

        [ActionStringKeyWord("Y coordinaat is ligt BUITEN de opgegeven range.", 3)]
        [ActionStringPar(1, "MinY", enumActionStringDataType.decimaal, "0", "Ondergrens van de range.")]
        [ActionStringPar(2, "MaxY", enumActionStringDataType.decimaal, "768", "Bovengrens van de range.")]
        [ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        BuitenVerRange,

        /// <summary>
        /// The image's centre is tested against the circle. For example, a centre at (560, 384) is
        /// 48 from the default centre (512, 384), which is inside the default radius of 100.
        /// </summary>
        [ActionStringKeyWord("Center van de PopUpImage ligt IN de opgegeven cirkel.", 4)]
        [ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "512", "X coordinaat van het middelpunt van de cirkel.")]
        [ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "384", "Y coordinaat van het middelpunt van de cirkel.")]
        [ActionStringPar(3, "Straal", enumActionStringDataType.decimaal, "100", "Straal van de cirkel.")]
        [ActionStringPar(4, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        InCirkel,

        [ActionStringKeyWord("Center van de PopUpImage ligt BUITEN de opgegeven cirkel.", 4)]
        [ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "512", "X coordinaat van het middelpunt van de cirkel.")]
        [ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "384", "Y coordinaat van het middelpunt van de cirkel.")]
        [ActionStringPar(3, "Straal", enumActionStringDataType.decimaal, "100", "Straal van de cirkel.")]
        [ActionStringPar(4, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
        BuitenCirkel
    }

    /// <summary>
    /// The only keyword here, Combinatie, takes no parameters.
    /// </summary>
    [ActionString("PopUpImageTriggerFilter", "Hiermee wordt de popupimage-trigger naar het juiste item / de juiste items gefilterd.", false)]
    public enum enumPopUpImageTriggerFilter
    {
        geen,

        [ActionStringKeyWord("Filter op serie index.", 0)]
        Combinatie
    }

    /// <summary>
    /// This enum has no metadata. Its default value is tekst.
    /// </summary>
    public enum enumPopUpItemParSoort
    {
        tekst,
        tellerID,
        keuzeTeller
    }
}
