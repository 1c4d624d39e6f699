
/*
 * Declares the game's general value sets and four annotated action-string enums. The annotated
 * enums cover spelbel trigger filtering, variant activation, node selection for enrichment and how
 * an enriched attribute value is built. They use the same ActionString, ActionStringKeyWord and
 * ActionStringPar metadata as the pop-up image enums. enumScenarioArgType and enumTekstSplitter
 * number their members from 1, so their value 0, which is also their default, has no name. In
 * every other enum the first member is the default.
 */
namespace Obraro
{
    public enum enumScanSectie
    {
        Schuifknoppen,
        VoorwerpPlaatjes,
        VoorwerpCode
    }

    /// <summary>
    /// The values start at 1, so default(enumScenarioArgType) is 0, a value with no matching
    /// member.
    /// </summary>
    public enum enumScenarioArgType
    {
        integer = 1,
        tekst = 2
    }

    /// <summary>
    /// Default is 0, so it is what an unset field of this type holds.
    /// </summary>
    public enum enumScreenType
    {
        Default,
        Surface,
        WPF
    }

    public enum enumSeverity
    {
        Error,
        Warning
    }

    public enum enumSpelBellenEvent
    {
        Geen,
        Match
    }

    /// <summary>
    /// The single keyword, combinatie, takes no parameters.
    /// </summary>
    [ActionString("SpelBellenTriggerFilter", "Hiermee wordt de spelbel trigger naar het juiste item / de juiste items gefilterd.", false)]
    public enum enumSpelBellenTriggerFilter
    {
        geen,

        [ActionStringKeyWord("Filter op combinatie.", 0)]
        combinatie
    }

    /// <summary>
    /// SysteemTeller is listed first, so it is the default value 0, not Geen.
    /// </summary>
    public enum enumSpelTellerEvent
    {
        SysteemTeller,
        Geen,
        Klik
    }

    public enum enumSpelTellerVeldType
    {
        integer,
        tekst
    }

    /// <summary>
    /// The numbering starts at 1, so 0 is not a named splitter and casting 0 gives an unnamed
    /// value.
    /// </summary>
    public enum enumTekstSplitter
    {
        spatie = 1,
        lettergreep = 2,
        newline = 3
    }

    /// <summary>
    /// SysteemTeller is the default value 0 here as well.
    /// </summary>
    public enum enumTellerType
    {
        SysteemTeller,
        VoorwerpTeller,
        SpelTeller
    }

    public enum enumTopMostType
    {
        Default,
        Never,
        Always
    }

    /// <summary>
    /// Onbekend is 0, so an unset dependency reads as unknown.
    /// </summary>
    public enum enumVariantAfhankelijkheid
    {
        Onbekend,
        Onafhankelijk,
        Afhankelijk
    }

    /// <summary>
    /// Geen is 0 and means no variant is activated.
    /// </summary>
    [ActionString("VariantDefinitie", "Deze actionstring beschrijft of er een (en zo ja welke) variant geactiveerd moet worden.", false)]
    public enum enumVariantDefinitie
    {
        Geen,

        /// <summary>
        /// Per its description, this one keyword bundles five other members of this enum. DirNaam
        /// plays the role of PlaatjesVoorkeurDir's Directory, and HeeftExtensieTolerantie matches
        /// its parameter of the same name.
        /// </summary>
        [ActionStringKeyWord("Hiermee wordt de prikkelarme-variant ingesteld (AchtergrondEffen + PlaatjesVoorkeurDir + BlokVoorwerpRotaties + BlokBellen + SkipEindAnimatie).", 1)]
        [ActionStringPar(1, "DirNaam", enumActionStringDataType.tekst, "", "Naam van de directory (advies: beginnend met underscore) met alternatieve plaatjes.")]
        [ActionStringPar(2, "VerticaalMode", enumActionStringDataType.boolean, "true", "Vlag die o.a. aangeeft hoe bij uitschakelen van omlooptijd, omgegaan moet worden met (niet opgegeven) orientaties, e.d.")]
        [ActionStringPar(3, "HeeftExtensieTolerantie", enumActionStringDataType.boolean, "false", "Deze parameter definieert of ook naar plaatjes gezocht moet worden met een andere plaatjes extensie.")]
        PrikkelArm,

        [ActionStringKeyWord("Hiermee wordt een alternatieve (voorkeurs) directory voor de plaatjes ingesteld.", 0)]
        [ActionStringPar(1, "Directory", enumActionStringDataType.tekst, "", "Deze parameter definieert de directory die gebruikt moet worden.")]
        [ActionStringPar(2, "HeeftExtensieTolerantie", enumActionStringDataType.boolean, "false", "Deze parameter definieert of ook naar plaatjes gezocht moet worden met een andere plaatjes extensie.")]
        PlaatjesVoorkeurDir,

        /// <summary>
        /// Value true switches rotations off. Stand true sets orientations that were not given to
        /// 0, and false gives them a random value.
        /// </summary>
        [ActionStringKeyWord("Blokkeer de voorwerprotaties.", 0)]
        [ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of de rotaties uit- (true) of aan- (false) worden gezet.")]
        [ActionStringPar(2, "Stand", enumActionStringDataType.boolean, "true", "Als deze parameter true is (verticaal), dan worden de niet opgegeven orientaties 0, anders (plat) een random waarde.")]
        BlokVoorwerpRotaties,

        /// <summary>
        /// As with the other Blok members, Value true switches the animations off.
        /// </summary>
        [ActionStringKeyWord("Blokkeer de belanimaties.", 0)]
        [ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of belanimaties uit- (true) of aan- (false) worden gezet.")]
        BlokBellen,

        [ActionStringKeyWord("Skip de eindanimaties.", 0)]
        [ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of eindanimaties uit- (true) of aan- (false) worden gezet.")]
        SkipEindAnimatie,

        /// <summary>
        /// Here the polarity is reversed: Value true switches the plain background on, while for
        /// the members above true switches a feature off.
        /// </summary>
        [ActionStringKeyWord("Geef de achtergrond een effen kleur.", 0)]
        [ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of het effen maken van de achtergrond aan- (true) of uit- (false) wordt gezet.")]
        AchtergrondEffen,

        /// <summary>
        /// The default -1 keeps the orientation defined on the repetition. A value of 0 or more,
        /// such as 90, overrides it.
        /// </summary>
        [ActionStringKeyWord("Variant voor scherm in verticale stand. D.w.z. aanpassing orientaties, rotaties, e.d.", 0)]
        [ActionStringPar(1, "StartVariatieOrientatie", enumActionStringDataType.decimaal, "-1", "Een waarde groter of gelijk 0 betekent: overschrijf de waarde gedefinieerd op de herhaling.")]
        SchermIsVerticaal
    }

    /// <summary>
    /// Geen is 0, so by default no node filter is set.
    /// </summary>
    [ActionString("VerrijkingNodeFilter", "Deze actionstring beschrijft welke nodes verrijkt moeten worden. Let op: d.m.v. pipes worden beperkingen gekoppeld d.m.v. een 'AND'-constructie.", false)]
    public enum enumVerrijkingNodeFilter
    {
        Geen,

        [ActionStringKeyWord("Selecteer de node op basis van nodenaam en de combinatie attribuutnaam-attribuutwaarde.", 3)]
        [ActionStringPar(1, "NodeNaam", enumActionStringDataType.tekst, "", "Naam van de te selecteren node.")]
        [ActionStringPar(2, "AttribuutNaam", enumActionStringDataType.tekst, "true", "Vlag die o.a. aangeeft hoe bij uitschakelen van omlooptijd, omgegaan moet worden met (niet opgegeven) orientaties, e.d.")]
        [ActionStringPar(3, "Value", enumActionStringDataType.tekst, "false", "Deze parameter definieert of ook naar plaatjes gezocht moet worden met een andere plaatjes extensie.")]
        Select,

        /// <summary>
        /// Vergelijker is a lijst whose Opties, gelijk, kleiner and groter, match the members of
        /// enumVerrijkingVergelijker by name. It defaults to gelijk.
        /// </summary>
        [ActionStringKeyWord("Selecteer op basis van de index van de iteratie-slag.", 1)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "", "Grenswaarde.")]
        [ActionStringPar(2, "Vergelijker", enumActionStringDataType.lijst, "gelijk", "Vergelijkingsoperator", Opties = new string[] { "gelijk", "kleiner", "groter" })]
        Index,

        /// <summary>
        /// An IndexVanaf or IndexTot of -1 means the compared substring runs from the start or to
        /// the end of the file name. With MetExtensie false, the name is compared without its
        /// extension.
        /// </summary>
        [ActionStringKeyWord("Selecteer op basis van de filenaam van de iteratie-slag.", 1)]
        [ActionStringPar(1, "Naam", enumActionStringDataType.tekst, "", "De gezochte filenaam.")]
        [ActionStringPar(2, "IndexVanaf", enumActionStringDataType.integer, "-1", "Vergelijk alleen substring NA de opgegeven waarde wordt vergeleken. Let op: -1 = start vergelijking altijd bij begin.")]
        [ActionStringPar(3, "IndexTot", enumActionStringDataType.integer, "-1", "Vergelijk alleen substring TOT de opgegeven waarde wordt vergeleken. Let op: -1 = vergelijking (sub)string altijd tot het einde.")]
        [ActionStringPar(4, "MetExtensie", enumActionStringDataType.boolean, "false", "True als filenaam inclusief extensie is.")]
        FileNaam
    }

    /// <summary>
    /// These names are the option texts accepted by the Vergelijker parameter of the Index filter.
    /// </summary>
    public enum enumVerrijkingVergelijker
    {
        gelijk,
        kleiner,
        groter
    }

    /// <summary>
    /// Each keyword produces a value for the enriched attribute from text, the iteration index, the
    /// file name or another attribute.
    /// </summary>
    [ActionString("VerrijkingWaardeFunctie", "Deze actionstring beschrijft de opbouw van de attribuutwaarde", false)]
    public enum enumVerrijkingWaardeFunctie
    {
        Geen,

        [ActionStringKeyWord("Selecteer de node op basis van nodenaam en de combinatie attribuutnaam-attribuutwaarde.", 1)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.tekst, "", "De tekst die ingevoegd moet worden.")]
        Tekst,

        /// <summary>
        /// Expr uses the variable x for the index. For example, 'x % 2' turns indices 0, 1, 2 and 3
        /// into 0, 1, 0 and 1.
        /// </summary>
        [ActionStringKeyWord("Index van de huidige iteratie slag.", 0)]
        [ActionStringPar(1, "Expr", enumActionStringDataType.tekst, "", "Een expressie met variabele 'x' die op de index uitgevoerd moet worden. Bijv 'x % 2'.")]
        Index,

        /// <summary>
        /// As in the FileNaam filter, -1 for IndexVanaf or IndexTot takes the name from its start
        /// or to its end.
        /// </summary>
        [ActionStringKeyWord("Filenaam van de huidge iteratie-slag.", 0)]
        [ActionStringPar(1, "IndexVanaf", enumActionStringDataType.integer, "-1", "Voeg alleen de substring NA de opgegeven waarde toe. Let op: -1 = voeg altijd toe VANAF het begin.")]
        [ActionStringPar(2, "IndexTot", enumActionStringDataType.integer, "-1", "Voeg alleen de substring TOT de opgegeven waarde toe.Let op: -1 = voeg altijd toe TOT het einde.")]
        [ActionStringPar(3, "MetExtensie", enumActionStringDataType.boolean, "false", "True als filenaam inclusief extensie is.")]
        FileNaam,

        /// <summary>
        /// The value is copied from the attribute named by AttribuutNaam.
        /// </summary>
        [ActionStringKeyWord("Selecteer de waarde van een ander attribuut.", 1)]
        [ActionStringPar(1, "AttribuutNaam", enumActionStringDataType.tekst, "", "De naam van het attribuut waarvan de waarde overgenomen moet worden.")]
        Attribuut
    }
}
