/*
 * Declares the layout keywords that configuration text uses for visual items (voorwerpen), along
 * with the small enums and delegate types shared across the program. Each enumVoorwerpLayout
 * member carries ActionString attributes that give the keyword's help text, its fixed settings,
 * and its numbered parameters with their data types, defaults and allowed options. The corner and
 * side enums mirror the option lists of the HoekLogo and SchuifKnop keywords. The delegates let
 * code pass button, action, position and measurement logic around as values, typed to the objects
 * they act on.
 */
using Microsoft.Win32;
using Obraro.Sound;
using TortaRio;
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Obraro
{
    /// <summary>De wijze waarop een visueel voorwerp definieert wordt aangeduid met de parameter "VoorwerpLayout".</summary>
    [ActionString("VoorwerpLayout", "Deze wordt gebruikt voor de definitie van een voorwerplayout.", true)]
    public enum enumVoorwerpLayout
    {
        /// <summary>Niet gedefinieerd</summary>
        Geen = 0,
      
        /// <summary>Deze keyword geeft aan dat het khstekenveld bestaat uit 2 plaatjes.
        /// Het bovenste dient transparant te zijn. Het bovenste gedeelte wordt geroteerd totdat de onderkant aan de opgegeven positie komt.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een schuifknop.", 1,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) LaagIndex = -1 (on-top).",
               "*) KnopTrigger = 'schuifknop'" })]
        [ActionStringPar(1, "Positie", Obraro.enumActionStringDataType.lijst, "", "String die de positie aangeeft.",
            Opties = new string[] { "links", "boven", "rechts", "onder" },
            OptiesUitleg = new string[] { "centerX = 0, centerY = 384, orientatie = 0",
                "centerX = 512, centerY, orientatie = 90",
                "centerX = 1024, centerY = 384, orientatie = 180",
                "centerX = 512, centerY = 384, orientatie = 270" })]
        [ActionStringPar(2, "PlaatjeBoven", Obraro.enumActionStringDataType.file, "Schuif.png",
            "Filenaam van het boven liggende plaatje.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        [ActionStringPar(3, "PlaatjeOnder", Obraro.enumActionStringDataType.file, "Schuif2.png",
            "Filenaam van het onder liggende plaatje.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        SchuifKnop = 1,

        /// <summary>Deze keyword geeft aan dat het Voorwerp wordt in een hoek wordt geplaatst (in transparantie).</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een logo.", 1,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) LaagIndex = 0 (onderop).",
           })]
        [ActionStringPar(1, "Hoek", Obraro.enumActionStringDataType.lijst, "", "String die de positie aangeeft.",
            Opties = new string[] { "linksboven", "rechtsboven", "rechtsonder", "linksonder" },
            OptiesUitleg = new string[] { "centerX = 0, centerY = 0, orientatie = 135",
                "centerX = 1024, centerY = 0, orientatie = 225",
                "centerX = 1024, centerY = 768, orientatie = 315",
                "centerX = 0, centerY = 768, orientatie = 45" })]
        [ActionStringPar(2, "Plaatje", Obraro.enumActionStringDataType.file, "logo.png", "Filenaam van de afbeelding.",
            DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        [ActionStringPar(3, "Size", Obraro.enumActionStringDataType.decimaal, "60", "Breedte van het plaatje. Hoogte wordt op -1 gezet, "
            + "zodat afbeelding automatisch schaalt.")]
        [ActionStringPar(4, "Marge", Obraro.enumActionStringDataType.decimaal, "48",
            "Afstand tot de rand: DeltaX = +/- marge. DeltaY = +/- marge.  Teken wordt bepaald door hoek.")]
        [ActionStringPar(5, "Opacity", Obraro.enumActionStringDataType.decimaal, "0.5", "Transparantie (waarde tussen 0 en 1).")]
        HoekLogo = 2,

        /// <summary>Deze keyword geeft aan dat het Voorwerp wordt getoond als knop. Ingedrukte knop activeert volgende-level handeling.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een volgende-level-knop.", 0,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) Positie = < midden >",
               "*) KnopTrigger = 'indrukknop'",
               "*) KnopActie = < naar volgende level >",
               "*) ZichtbaarheidsType = 'NaIsUitgespeeld'",
               "*) LaagIndex = -1 (ontop)." })]
        [ActionStringPar(1, "Plaatje", Obraro.enumActionStringDataType.file, "NextLevel.png",
            "Filenaam van de afbeelding.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        [ActionStringPar(2, "Size", Obraro.enumActionStringDataType.decimaal, "150", "Breedte van het plaatje. Hoogte wordt op -1 gezet, "
            + "zodat afbeelding automatisch schaalt.")]
        [ActionStringPar(3, "Omlooptijd", Obraro.enumActionStringDataType.decimaal, "15", "Aantal seconden dat nodig is voor 1 omwenteling.")]
        VolgendeLevelKnop = 3,

        /// <summary>Deze keyword geeft aan dat het Voorwerp wordt getoond als knop. Ingedrukte knop activeert toggle geluid.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een geluidsknop.", 0,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) TellerSoort = 'GeluidVlag'",
               "*) IsTeller = true",
               "*) TellerPrefix = <bestandsnaam plaatje zonder extensie, en zonder de suffix 0 of 1>",
               "*) KnopTrigger = 'indrukknop'",
               "*) KnopActie = 'ToggleGeluid'",
               "*) Breedte = 60",
               "*) Hoogte = < -1 => volgt uit breedte & verhoudingen plaatje >",
               "*) CenterX = < Midden van het scherm >",
               "*) CenterY = 72",
               "*) LaagIndex = < -1 => bovenste laag >",
               "*) KnopActie = < Toggle geluid >" })]
        [ActionStringPar(1, "Plaatje", Obraro.enumActionStringDataType.file, "geluid_1.png",
            "Filenaam van de afbeelding. Let op: Inclusief de suffix 0 of 1. Beide bestanden moeten bestaan.",
            DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        GeluidKnop = 4,

        /// <summary>Deze keyword geeft aan dat het Voorwerp wordt getoond als toggle-knop.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een toggle-knop.", 1,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) Plaatje = <prefix-parameter>0<extensie-parameter>",
               "*) IsTeller = true",
               "*) IsTelKnop = true",
               "*) TellerSoort = < Hidden teller >",
               "*) TellerModulo = 2",
               "*) KnopTrigger = 'indrukknop'",
               "*) LaagIndex = -1 (ontop).",
               "*) Breedte = 60",
               "*) Hoogte = < -1 => volgt uit breedte & verhoudingen plaatje >" })]
        [ActionStringPar(1, "prefix", Obraro.enumActionStringDataType.tekst, "", "Filenaam gedeelte zonder (integer) suffix en zonder extensie.")]
        [ActionStringPar(2, "extensie", Obraro.enumActionStringDataType.tekst, "", "Extensie. Als deze niet begint met een punt, wordt deze automatisch toegevoegd.")]
        [ActionStringPar(3, "spelteller", Obraro.enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
        ToggleButton = 5,

        /// <summary>Deze keyword geeft aan dat het Voorwerp wordt getoond als een klok die aftelt naar een opgegeven limiet.
        /// Bereikt de klok het einde dan wordt actie EindeLevel doorgevoerd.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een aftelklok.", 0,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) TellerSoort = < Hidden teller >",
               "*) KnopTrigger = 'tellerrespons'",
               "*) KnopActie = 'EindeLevel'",
               "*) KlokInterval = 1000",
               "*) Breedte = 60",
               "*) Hoogte = < -1 => volgt uit breedte & verhoudingen plaatje >",
               "*) Positie = < midden >",
               "*) Omlooptijd = 30",
               "*) LaagIndex = < -1 => bovenste laag >" })]
        [ActionStringPar(1, "StartWaarde", Obraro.enumActionStringDataType.integer, "60", "Startwaarde in seconden.")]
        [ActionStringPar(2, "TellerStap", Obraro.enumActionStringDataType.integer, "-1", "Stap van de teller per tick.")]
        [ActionStringPar(3, "EindWaarde", Obraro.enumActionStringDataType.integer, "0", "Waarde van de teller waarbij de knop de status krijgt 'ingedrukt'.")]
        [ActionStringPar(4, "DisplayXaml", Obraro.enumActionStringDataType.file, "",
            "Indien een xaml-control gebruikt wordt om de tijd te tonen moet hier de naam van de xaml-file gegeven worden. Let op: deze xaml-file krijgt het tellerID aangeboden via attribuut XamlStartWaarden.",
            DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        AftelKlok = 6,

        /// <summary>Deze keyword geeft aan dat het Voorwerp een inactivity resetter wordt.
        /// Bij inschakelen van de transparante bovenlaag van dit voorwerp wordt de inactivity counter gereset.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een inactivity resetter.", 0,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) IsInactiefResetter = true",
               "*) TellerSoort = < Verborgen teller! >",
               "*) KnopTrigger = 'tellerrespons'",
               "*) 'Positie' = < midden >",
               "*) 'Afmetingen' + = < schermvullend >",
               "*) Orientatie = 0",
               "*) LaagIndex = < -1 => bovenste laag >" })]
        [ActionStringPar(1, "Duur", Obraro.enumActionStringDataType.integer, "60", "Duur voor drempel 'minimum tijd-inactief' overschreden is.")]
        [ActionStringPar(2, "Plaatje", Obraro.enumActionStringDataType.file, "trans.png",
            "Filenaam van het plaatje voor de transparante bovenlaag.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        InactivityResetter = 7,

        /// <summary>Deze keyword geeft aan dat het Voorwerp als seconden trigger wordt gebruikt.</summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een seconden trigger.", 0,
           UitlegVervolg = new string[] {"Vaste definities: ",
               "*) IsInactiefResetter = true",
               "*) TellerSoort = < Verborgen teller! >",
               "*) KlokInterval = 1000",
               "*) KnopTrigger = 'tellerrespons'",
               "*) 'Positie' = < buiten beeld >",
               "*) 'Afmetingen' + = < 50 X 50 >",
               "*) Orientatie = 0",
               "*) LaagIndex = < -1 => bovenste laag >" })]
        [ActionStringPar(1, "Duur", Obraro.enumActionStringDataType.integer, "60", "Duur voor drempel 'minimum tijd-inactief' overschreden is.")]
        [ActionStringPar(2, "Plaatje", Obraro.enumActionStringDataType.file, "trans.png",
            "Filenaam van het plaatje voor de transparante bovenlaag.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
        SecondenTrigger = 8,
    }

    /// <summary>De XML configuratie data kan van verschillende XML files afkomstig zijn. Het enum hieronder schetst de drie bestandstypen.</summary>
    public enum enumXmlType
    {
        /// <summary>
        /// Config has value 0, which is the default of any enum field, so an enumXmlType that is
        /// never assigned reads as Config rather than as an invalid value.
        /// </summary>
        Config = 0,

        /// <summary>
        /// The three members are numbered 0, 1 and 2 without gaps, so a cast from any other integer
        /// gives a value that names none of them.
        /// </summary>
        Settings = 1,

        /// <summary>
        /// Verrijker is the last of the three file types listed in the enum's summary.
        /// </summary>
        Verrijker = 2,
    }

    /// <summary>
    /// The named corners follow the same order as the Opties list of the HoekLogo "Hoek" parameter,
    /// and each value is the option's list index plus one. For example, "rechtsonder" is at index 2
    /// of that list and has value 3 here; its OptiesUitleg entry gives centerX 1024, centerY 768
    /// and orientation 315.
    /// </summary>
    public enum enumVoorwerpLayoutHoek
    {
        /// <summary>
        /// Zero is reserved for "no corner", so a default-initialised field never silently selects
        /// linksboven.
        /// </summary>
        geen = 0,
        /// <summary>
        /// The OptiesUitleg text places linksboven at centerX 0, centerY 0 with orientation 135;
        /// each following corner adds 90 degrees, wrapping round to 45 for linksonder.
        /// </summary>
        linksboven = 1,
        rechtsboven = 2,
        rechtsonder = 3,
        /// <summary>
        /// Per the HoekLogo option text, linksonder sits at centerX 0 and centerY 768, which is the
        /// bottom of a 1024 by 768 layout.
        /// </summary>
        linksonder = 4
    }
    /// <summary>
    /// The named sides follow the order of the SchuifKnop "Positie" options (links, boven, rechts,
    /// onder), and each value is the option's index plus one.
    /// </summary>
    public enum enumVoorwerpLayoutZijde
    {
        /// <summary>
        /// Zero means no side chosen; it is also the value an unassigned field of this type holds.
        /// </summary>
        geen = 0,
        /// <summary>
        /// Per the SchuifKnop option text, links has orientation 0, and the orientation rises by 90
        /// for each following side: boven 90, rechts 180, onder 270.
        /// </summary>
        links = 1,
        boven = 2,
        /// <summary>
        /// Rechts uses centerX 1024 and centerY 384, which is the middle of the right edge of a
        /// 1024 by 768 area.
        /// </summary>
        rechts = 3,
        onder = 4
    }
    /// <summary>
    /// Has four members numbered 0 to 3; Vast is 0, so it is what a field of this type holds until
    /// something assigns it.
    /// </summary>
    public enum enumWielPositie
    {
        Vast = 0,
        Willekeurig = 1,
        VolgendeSpeler = 2,
        SpelerWinnendeAntwoord = 3
    }

    /// <summary>
    /// The sender is typed as VoorwerpMISANOR rather than object, so handlers get the item without a
    /// cast.
    /// </summary>
    public delegate void fKnopIngedrukt(VoorwerpMISANOR sender, bool triggerIsTeller);
    /// <summary>
    /// The argument is typed as object, so a handler must cast it itself, unlike fKnopIngedrukt,
    /// whose sender is already typed.
    /// </summary>
    public delegate void fSingleAction(object arg);

    /// <summary>
    /// The handler receives the IActionItem that finished, so one callback can serve several items
    /// and still tell them apart.
    /// </summary>
    public delegate void fActieVoltooid(IActionItem item);
    /// <summary>
    /// Because a position is supplied by a method rather than as a stored Point, it is worked out
    /// each time the delegate is invoked and so can follow later changes.
    /// </summary>
    public delegate Point fGetPunt();
    /// <summary>
    /// The delegate takes two doubles, tekenBreedte and hw, and returns a double; how the result is
    /// formed depends entirely on the method that is assigned.
    /// </summary>
    public delegate double fInterneMaat(double tekenBreedte, double hw);
    /// <summary>
    /// The value is passed together with the ScatterViewItem it applies to, so one function can
    /// serve many items without capturing any of them.
    /// </summary>
    public delegate void fProcessFunction(double value, ScatterViewItem misanor);
    /// <summary>
    /// Has the same shape as fProcessFunction, but it accepts any FrameworkElement, so the same
    /// kind of processing can also be applied to elements that are not ScatterViewItems.
    /// </summary>
    public delegate void fProcessFunctionElement(double value, FrameworkElement element);
}
