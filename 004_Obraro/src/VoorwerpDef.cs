/*
 * Turns one Voorwerp XML element into a description of an on-screen object: its image, size,
 * position, layer, button trigger and actions, counter settings, sounds, animation start state and
 * input-path settings. The constructor runs a fixed pipeline. First come the hard defaults from
 * SetStartDefaults, then the presets from the Layout action string, then the element's own
 * attributes. Each attribute is read with the value so far as its fallback, so later stages win.
 * Sizes and positions are gathered in reference-screen units in private fields and converted to
 * screen units through ScaleHelper only at the end. Static Check methods build a fresh instance
 * from a node and report problems through CheckData or a returned message, and two LeesEnSchrijf
 * methods write resolved trigger and action values back onto the element.
 */
namespace Obraro
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using System.Collections.Generic;
    using static Lib;

    public class VoorwerpDef
    {
        /// <summary>
        /// Position and size in reference-screen units, before any ScaleHelper correction.
        /// SetStartDefaults, the layout presets, CalcDimensies and CalcPosities all write these
        /// fields in turn. The constructor turns them into Center, Breedte and Hoogte only after
        /// all of those steps have run. The Schuif layer offsets and the animation start defaults
        /// are derived from them as well.
        /// </summary>
        private double _deltaX;
        private double _deltaY;
        private double _centerX;
        private double _centerY;
        private double _breedte;
        private double _hoogte;

        //  Xml Node
        public const string cActionStringInvoerPadTarget = "InvoerPadTarget";
        public const string cActionStringInvoerPadSource = "InvoerPadSource";
        public const string cActionStringAppActies = "AppActies";
        public const string cActionStringVoorwerpLayout = "VoorwerpLayout";
        public const string vwTypeStandaard = "Standaard";
        public const string vwTypeStandaardKnop = "StandaardKnop";
        public const string vwTypeSluitKnop = "SluitKnop";
        public const string vwTypeSluitKnopLinks = "SluitKnopLinks";
        public const string vwTypeSluitKnopBoven = "SluitKnopBoven";
        public const string vwTypeSluitKnopRechts = "SluitKnopRechts";
        public const string vwTypeSluitKnopOnder = "SluitKnopOnder";
        public const string vwTypeSchuifKnopLinks = "SchuifKnopLinks";
        public const string vwTypeSchuifKnopBoven = "SchuifKnopBoven";
        public const string vwTypeSchuifKnopRechts = "SchuifKnopRechts";
        public const string vwTypeSchuifKnopOnder = "SchuifKnopOnder";
        public const string vwTypeLogoLinks = "LogoLinks";
        public const string vwTypeLogoLinksBoven = "LogoLinksBoven";
        public const string vwTypeLogoBoven = "LogoBoven";
        public const string vwTypeLogoRechtsBoven = "LogoRechtsBoven";
        public const string vwTypeLogoRechts = "LogoRechts";
        public const string vwTypeLogoRechtsOnder = "LogoRechtsOnder";
        public const string vwTypeLogoOnder = "LogoOnder";
        public const string vwTypeLogoLinksOnder = "LogoLinksOnder";
        public const string vwTypeVolgendeLevelKnop = "VolgendeLevelKnop";
        public const string vwTypeTelKnop = "Telknop";
        public const string vwTypeEindKnop = "EindKnop";
        public const string vwTypeCurMoeilijkheidsgraad = "CurMoeilijkheidsgraad";
        public const string vwTypeMinMoeilijkheidsgraad = "MinMoeilijkheidsgraad";
        public const string vwTypeLevelNr = "LevelNr";
        public const string vwTypeKlok = "Klok";
        public const string vwTypeDeactiveringslaag = "Deactiveringslaag";
        public const string vwTellerMinMoeilijkheidsgraad = "MinMoeilijkheidsgraad";
        public const string vwTellerCurMoeilijkheidsgraad = "CurMoeilijkheidsgraad";
        public const string vwTellerLevelNr = "LevelNr";
        public const string vwTellerTeDoen = "TeDoen";
        public const string vwTellerGedaan = "Gedaan";
        /// <summary>
        /// Fixed teller ID that the GeluidKnop preset assigns directly, so every sound button built
        /// from that preset uses this one teller rather than a hidden one of its own.
        /// </summary>
        public const string vwTellerGeluidVlag = "GeluidVlag";
        public const string vwTellerKlok = "Klok";
        public const string vwTellerStandaardTelknop = "StandaardTelknop";
        public const string vwTellerDeactivering = "Deactivering";
        public const string vwTellerSpeelTijdInMs = "SpeelTijdInMs";
        /// <summary>
        /// Base name passed to TellerManager.GetNewHiddenTellerID by the InactivityResetter and
        /// SecondenTrigger presets; each preset call asks for a hidden ID derived from it.
        /// </summary>
        public const string vwTellerTijdVerstrekenInSec = "TijdVerstrekenInSec";

        //  DefaultWaarden
        public const string cDefaultPlaatjesDir = "Voorwerpen";
        /// <summary>
        /// File names used as fallbacks by the presets and defaults. The two Schuif images are
        /// resolved against PlaatjesDir through Path.Combine in the constructor; the others are
        /// resolved through XmlHelper.GetPadInAbsoluteDir inside the presets.
        /// </summary>
        public const string cSchuifKnopPlaatjeBoven = "Schuif.png";
        public const string cSchuifKnopPlaatjeOnder = "Schuif2.png";
        public const string cPlaatjeLogo = "logo.png";
        public const string cPlaatjeVolgendeLevel = "NextLevel.png";
        public const string cPlaatjeGeluidKnop = "geluid_1.png";
        public const string cPlaatjeTrans = "trans.png";

        /// <summary>
        /// Counter shared by all instances; SetStartDefaults bumps it once per construction, and
        /// because the Check methods also construct instances, validation advances it too. A value
        /// above 30000 is reset to 0 before the increment, so IDs run 1 to 30001 and then restart
        /// at 1, and UniqueID differs between instances only within one such cycle.
        /// </summary>
        public static int LastUniqueID = 0;

        /// <summary>
        /// Actions tied to one particular Voorwerp; CheckVoorwerpAfhankelijkeKnopActies reports an
        /// error when the action attribute it validates contains any of them.
        /// </summary>
        public static enumAppActie[] cVoorwerpAfhankelijkeKnopActies =
            new[]
                {
                    enumAppActie.Release,
                    enumAppActie.ResetVolgendeHerhalingKeuze,
                    enumAppActie.StartVoorwerpBellen,
                    enumAppActie.StartVoorwerpPopUpImages,
                    enumAppActie.ToggleVoorwerpPopUpImage
                };

        /// <summary>
        /// Legacy action attribute names; these are the twelve attributes that LeesKnopActies
        /// translates into entries of KnopActies.
        /// </summary>
        public static string[] ObsoleteKnopActieAttributes =
            new[]
                {
                    "IsVolgendeLevelKnop", "IsEindeLevelKnop", "HerhalingID", "IsSluitknop", "ResetTeller", "ResetAllTellers",
                    "ReleaseBijIndrukken", "Moeilijkheidsgraad", "IsGeluidVlagKnop", "PadToExe", "IsStopKlokKnop", "LogDataPad"
                };

        /// <summary>
        /// Legacy trigger flags; LeesKnopTrigger maps each of these four onto a KnopTrigger value
        /// before the KnopTrigger attribute itself is read.
        /// </summary>
        public static string[] ObsoleteKnopTriggerAttributes =
            new[] { "IsSchuifknop", "IsIndrukknop", "IsAanraakKnop", "IsTellerKnop" };

        //  XmlElement
        public const string nkVoorwerp = "ndVoorwerp";
        /// <summary>
        /// Metadata for the Voorwerp element; ControleFuncs names CheckNode below, whose parameters
        /// (XmlElement, MetaConfigNode, CheckData) match this entry. The constants that follow
        /// carry AttStd metadata for type, defaults and options. The constructor does not read
        /// those DefaultValue entries; its fallbacks come from SetStartDefaults, the layout presets
        /// and the literal defaults at each read.
        /// </summary>
        [Nd("ndHerhaling",
            "Let op: voorwerpen kunnen ook op verschillende niveaus gedefinieerd worden.",
            enumKardinaliteit.Onbepaald,
            KanOpHogerNiveau = true,
            ControleFuncs = "CheckNode")]
        public const string ndVoorwerp = "Voorwerp";

        //  XmlAttributes
        public const string attSoortID = "SoortID";

        /// <summary>
        /// Read by LeesLayout before every attribute except PlaatjesDir. Each preset it selects
        /// therefore only changes starting values, and the other attributes can still override
        /// them.
        /// </summary>
        [AttStd("ndVoorwerp",
            "M.b.v. deze attribuut kunnen layouts gedefinieerd worden. Let op: prioriteit van deze layout is laag!",
            enumAttType.ActionString,
            ActionStringNaam = cActionStringVoorwerpLayout)]
        public const string attLayout = "Layout";

        /// <summary>
        /// When present it replaces any preset image, because the constructor assigns PlaatjePad
        /// only when the resolved path is non-empty. CheckNode also accepts a directory here and
        /// then requires that directory to contain at least one image.
        /// </summary>
        [AttStd("ndVoorwerp", "Afbeelding van het voorwerp (knop/hindernis/etc).", enumAttType.BestandOfDir,
            Verplicht = false, DirNodeName = nkVoorwerp, DirAttributeName = attVoorwerpPlaatjesDir)]
        public const string attVoorwerpPlaatje = "Plaatje";

        /// <summary>
        /// Read before the layout presets run, because the presets resolve their image names
        /// against it.
        /// </summary>
        [AttStd("ndVoorwerp", "Directory met de plaatje voor de voorwerpafbeelding.", enumAttType.Dir,
            Verplicht = false, DefaultValue = cDefaultPlaatjesDir, DirIsResources = true)]
        public const string attVoorwerpPlaatjesDir = "PlaatjesDir";

        /// <summary>
        /// The constructor uses the RandX text as the fallback for CenterX, and RandY for CenterY.
        /// When both are absent, the empty text reaches DescToValue with the current center, random
        /// or preset, as its fallback.
        /// </summary>
        [AttStd("ndVoorwerp",
            "x-coordinaat:  100 -> 100 op schaal van 1024;  50W -> 50% van de schermbreedte;  25H -> 25% van de schermhoogte   ",
            enumAttType.Coordinaat, DefaultValue = "{midden}")]
        public const string attVoorwerpCenterX = "CenterX";

        [AttStd("ndVoorwerp",
            "y-coordinaat: 100 -> 100 op schaal van 768;  50W -> 50% van de schermbreedte;  25H -> 25% van de schermhoogte",
            enumAttType.Coordinaat, DefaultValue = "{midden}")]
        public const string attVoorwerpCenterY = "CenterY";

        [AttStd("ndVoorwerp", "Gebruik obsolete! Oude naam voor DeltaX.", enumAttType.String,
            DefaultValue = "", IsObsolete = true, ObsoleteSeverity = enumSeverity.Error)]
        public const string attVoorwerpRandX = "RandX";

        [AttStd("ndVoorwerp", "Gebruik obsolete! Oude naam voor DeltaY.", enumAttType.String,
            DefaultValue = "", IsObsolete = true, ObsoleteSeverity = enumSeverity.Error)]
        public const string attVoorwerpRandY = "RandY";

        /// <summary>
        /// Kept apart from the center because ScaleHelper.CorrectX and CorrectY receive center and
        /// delta as separate arguments when Center and AniStartCenter are built.
        /// </summary>
        [AttStd("ndVoorwerp",
            "correctie op x-coordinaat i.v.m. schaling (randen). Zelfde vertaling van W en H als bij coordinaten. ",
            enumAttType.String, DefaultValue = "{midden}")]
        public const string attVoorwerpDeltaX = "DeltaX";

        [AttStd("ndVoorwerp",
            "correctie op y-coordinaat i.v.m. schaling (randen). Zelfde vertaling van W en H als bij coordinaten.",
            enumAttType.String, DefaultValue = "{midden}")]
        public const string attVoorwerpDeltaY = "DeltaY";

        /// <summary>
        /// A non-positive value lets CalcDimensies derive this side from the other side and the
        /// image's pixel ratio. If both sides are negative, the values held before the attributes
        /// were read are kept.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Breedte v/h voorwerp. Negatieve waarde -> hoogte + plaatjeverhouding bepaalt de breedte; 50w -> 50% van de schermbreedte; 25h -> 25% van de schermhoogte.",
            enumAttType.Size, DefaultValue = "100")]
        public const string attVoorwerpBreedte = "Breedte";

        [AttStd("ndVoorwerp",
            "Hoogte v/h voorwerp. Negatieve waarde -> breedte + plaatjeverhouding bepaalt de hoogte; 50w -> 50% van de schermbreedte; 25h -> 25% van de schermhoogte.",
            enumAttType.Size, DefaultValue = "100")]
        public const string attVoorwerpHoogte = "Hoogte";

        /// <summary>
        /// Parsed with -1 as fallback; only a positive result goes through ScaleHelper.CorrectSize,
        /// so an absent or non-positive value is stored unscaled.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Maximum grootte voor zowel de breedte als de hoogte. 50w -> 50% van de schermbreedte; 25h -> 25% van de schermhoogte.",
            enumAttType.String, DefaultValue = "")]
        public const string attMaxSize = "MaxSize";

        [AttStd("ndVoorwerp",
            "Minimum grootte voor zowel de breedte als de hoogte. 50w -> 50% van de schermbreedte; 25h -> 25% van de schermhoogte.",
            enumAttType.String, DefaultValue = "")]
        public const string attMinSize = "MinSize";

        /// <summary>
        /// CorrectOpacity treats values above 1 as percentages, so 50 and 0.5 both end up as 0.5.
        /// </summary>
        [AttStd("ndVoorwerp", "Opacity", enumAttType.Double, DefaultValue = "1")]
        public const string attVoorwerpOpacity = "Opacity";

        [AttStd("ndVoorwerp", "Orientatie. Opmerking: R=>random.", enumAttType.Orientatie, DefaultValue = "0")]
        public const string attOrientatie = "Orientatie";

        [AttStd("ndVoorwerp",
            "Omlooptijd. Stilstand: 0; Met klok mee: >0;  Tegen de klok in: <0.",
            enumAttType.Double, DefaultValue = "0")]
        public const string attOmlooptijd = "Omlooptijd";

        /// <summary>
        /// Stored as a string rather than an int because layer keys are allowed as well as indices;
        /// the presets set it to "-1" or "0".
        /// </summary>
        [AttStd("ndVoorwerp",
            "Index van de laag waar voorwerp in geplaatst wordt (0-based). De waarde -1 betekent 'on-top'.",
            enumAttType.LaagIndex, LaagKeysToegestaan = true, DefaultValue = 0)]
        public const string attLaagIndex = "LaagIndex";

        /// <summary>
        /// Parsed into enumPeriode with the preset value as fallback, so the NaIsUitgespeeld set by
        /// the VolgendeLevelKnop preset holds unless this attribute is given.
        /// </summary>
        [AttStd("ndVoorwerp", "Definieert wanneer voorwerp zichtbaar is.", enumAttType.String, DefaultValue = "Altijd",
            Opties = new[] { "Altijd", "TotIsUitgespeeld", "NaIsUitgespeeld" },
            OptiesUitleg =
                new[]
            {
                "Toon voorwerp van begin tot einde level",
                "Toon voorwerp zolang level nog niet is uitgespeeld.",
                "Toon voorwerp pas als het level is uitgespeeld."
            })]
        public const string attZichtbaarheidsType = "ZichtbaarheidsType";

        [AttStd("ndVoorwerp", "Definieert wanneer voorwerp gemanipuleerd (verplaatst, ingedrukt, etc.) kan worden.",
            enumAttType.String, DefaultValue = "Altijd",
            Opties = new[] { "Altijd", "TotIsUitgespeeld", "NaIsUitgespeeld" },
            OptiesUitleg =
                new[]
            {
                "Manipuleerbaar van begin tot einde level",
                "Manipuleerbaar zolang level nog niet is uitgespeeld.",
                "Manipuleerbaar zodra het level is uitgespeeld."
            })]
        public const string attManipuleerbaarheidsType = "ManipuleerbaarheidsType";

        [AttStd("ndVoorwerp", "Voorwerp kan verplaatst worden door gebruiker.", enumAttType.Bool,
            DefaultValue = false)]
        public const string attCanMove = "CanMove";

        [AttStd("ndVoorwerp", "Voorwerp kan geschaald worden door gebruiker.", enumAttType.Bool,
            DefaultValue = false)]
        public const string attCanScale = "CanScale";

        [AttStd("ndVoorwerp", "Voorwerp kan gedraaid worden door gebruiker.", enumAttType.Bool,
            DefaultValue = false)]
        public const string attCanRotate = "CanRotate";

        [AttStd("ndVoorwerp", "Voorwerp kan ingedrukt worden door gebruiker.", enumAttType.Bool,
            DefaultValue = false, IsObsolete = true)]
        public const string attCanPress = "CanPress";

        [AttStd("ndVoorwerp", "Voorwerp vangt touch af (blokeert).", enumAttType.Bool, DefaultValue = false)]
        public const string attBlokTouch = "BlokTouch";

        /// <summary>
        /// Resolved last in LeesKnopTrigger, after the layout preset and the legacy Is...knop
        /// flags, so this attribute wins over both; without any of them the constructor starts from
        /// geen.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Deze property definieert het uiterlijk en wanneer (trigger) de knop ingedrukt wordt..", enumAttType.String,
            DefaultValue = enumKnopTrigger.indrukknop,
            Opties = new[] { "geen", "schuifknop", "indrukknop", "aanraakknop", "toets", "tellerrespons", "tellerwijziging" },
            OptiesUitleg =
                new[]
                {
                    "Voorwerp is geen knop.",
                    "Ingedrukt NA aanraken uitschuifgedeelte.",
                    "Ingedrukt NA loslaten (knop wordt tijdelijk kleiner).",
                    "Ingedrukt NA aanraken.",
                    "Vegen bepaalt aanraken.",
                    "Ingedrukt NADAT gekoppelde teller een grens(waarde) bereikt.",
                    "Ingedrukt bij IEDERE wijziging van de gekoppelde teller."
                })]
        public const string attKnopTrigger = "KnopTrigger";

        /// <summary>
        /// Appended to the actions the layout presets already put into KnopActies rather than
        /// replacing them.
        /// </summary>
        [AttStd("ndVoorwerp", "Acties die uitgevoerd moeten worden na het indrukken van de knop.", enumAttType.ActionString,
            ActionStringNaam = cActionStringAppActies, DefaultValue = "")]
        public const string attKnopActie = "KnopActie";

        [AttStd("ndVoorwerp", "Knop waarbij na iedere keer indrukken een teller opgehoogd wordt.", enumAttType.Bool,
            DefaultValue = false)]
        public const string attIsTelknop = "IsTelKnop";

        [AttStd("ndVoorwerp", "Knop die verdwijnt na indrukken.", enumAttType.Bool,
            DefaultValue = false)]
        public const string attIsVerdwijnknop = "IsVerdwijnknop";

        [AttStd("ndVoorwerp",
            "Dit voorwerp reset de gekoppelde (inactiviteits) klok zodra een touch afgevangen wordt.",
            enumAttType.Bool, DefaultValue = false, IsObsolete = true)]
        public const string attIsInactiefResetter = "IsInactiefResetter";

        [AttStd("ndVoorwerp",
            "Deze vlag geeft aan of de scope van de teller level- (false) of spel (true) is.",
            enumAttType.Bool, DefaultValue = false)]
        public const string attTellerIsGlobal = "TellerIsGlobal";

        [AttStd("ndVoorwerp", "Startwaarde van de teller.", enumAttType.Int, DefaultValue = 0)]
        public const string attTellerStartWaarde = "TellerStartWaarde";

        [AttStd("ndVoorwerp", "Waarde waarmee de teller opgehoogd wordt (mag negatief zijn).", enumAttType.Int,
            DefaultValue = 1)]
        public const string attTellerStap = "TellerStap";

        [AttStd("ndVoorwerp",
            "Maximum van de random Waarde (inclusief) waarmee de teller (extra) opgehoogd wordt.",
            enumAttType.Int, DefaultValue = 1)]
        public const string attTellerStapRandom = "TellerStapRandom";

        [AttStd("ndVoorwerp", "Het getoonde plaatje hangt af van het volgnummer.", enumAttType.Bool,
            DefaultValue = false)]
        public const string attIsTeller = "IsTeller";

        /// <summary>
        /// SetStartDefaults starts TellerMin, TellerMax and TellerEind at int.MinValue,
        /// int.MaxValue and int.MinValue. The AftelKlok, InactivityResetter and SecondenTrigger
        /// presets set one bound before these attributes are read.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Maximumwaarde van de teller voor 'knop-actie'. Zodra dit maximum bereikt is (of meer) worden de knop-acties uitgevoerd.",
            enumAttType.Int, DefaultValue = int.MaxValue)]
        public const string attTellerMax = "TellerMax";

        [AttStd("ndVoorwerp",
            "Minimumwaarde van de teller voor 'knop-actie'. Zodra dit minimum bereikt is (of minder) worden de knop-acties uitgevoerd.",
            enumAttType.Int, DefaultValue = int.MinValue)]
        public const string attTellerMin = "TellerMin";

        [AttStd("ndVoorwerp",
            "Eindwaarde van de teller voor 'knop-actie'. Zodra deze precies (!) bereikt is worden de knop-acties uitgevoerd.",
            enumAttType.Int, DefaultValue = -1)]
        public const string attTellerEind = "TellerEind";

        [AttStd("ndVoorwerp",
            "Als deze een geldige waarde wordt gegeven, dan wordt bij elke vertaling naar de naam van het plaatje de tellerwaarde op <tellerwaarde> MOD <TellerModulo> gezet. Hierdoor ontstaat een cyclische afbeeldingenreeks terwijl de teller in werkelijkheid steeds groter/kleiner wordt. Mod=-1 heeft een speciale betekenis. In dit geval wordt de waarde -1,0, of 1 geretourneerd. Welke hangt ervan af of de waarde negatief, nul of positief is. Default = Min(integer)",
            enumAttType.Int, DefaultValue = -1)]
        public const string attTellerModulo = "TellerModulo";

        [AttStd("ndVoorwerp",
            "Als deze een geldige waarde wordt gegeven, dan wordt bij elke vertaling naar de naam van het plaatje de tellerwaarde op <tellerwaarde> DIV <TellerDiv> gezet. Hiermee kunnen digitale getallen gemaakt worden.",
            enumAttType.Int, DefaultValue = -1)]
        public const string attTellerDiv = "TellerDiv";

        [AttStd("ndVoorwerp",
            "Als deze vlag op true staat, dan wordt bij elke vertaling naar de naam van het plaatje de absolute waarde van de tellerwaarde gebruikt.",
            enumAttType.Bool, DefaultValue = -1)]
        public const string attTellerAbs = "TellerAbs";

        [AttStd("ndVoorwerp", "Gedeelte van de filenaam van de tellerplaatjes voor het nummer.", enumAttType.String,
            DefaultValue = "")]
        public const string attTellerPrefix = "TellerPrefix";

        [AttStd("ndVoorwerp",
            "Teller ID. Op basis van deze teller wordt het pad bepaalt naar het plaatje dat getoond wordt.",
            enumAttType.String, DefaultValue = "", WaardeBeperktTotOptieLijst = false)]
        public const string attTellerSoort = "TellerSoort";

        [AttStd("ndVoorwerp",
            "Als deze gevuld is, dan wordt de teller bewaard/gelezen in/uit een extern bestand: <filenamewithoutext>/<sectie>/<code>.  Let op StartWaarde heeft dan enkel betekenis bij aanmaken file/node.",
            enumAttType.TellerDataPad)]
        public const string attTellerDataPad = "TellerDataPad";

        /// <summary>
        /// SetStartDefaults leaves this at 0 and only the AftelKlok preset sets 1000; the
        /// attribute, when present, overrides both.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Tijdsinterval (ms) waarin de teller door de klok opgehoogd wordt. Door deze te zetten wordt tevens van de teller een klok gemaakt.",
            enumAttType.Int, DefaultValue = 1000)]
        public const string attKlokInterval = "KlokInterval";

        [AttStd("ndVoorwerp", "Geluid bij aanraken v/h voorwerp.", enumAttType.GeluidCode, Verplicht = false)]
        public const string attAanraakGeluidCode = "AanraakGeluidCode";

        [AttStd("ndVoorwerp", "Geluid bij loslaten v/h voorwerp.", enumAttType.GeluidCode, Verplicht = false)]
        public const string attLaatLosGeluidCode = "LaatLosGeluidCode";

        [AttStd("ndVoorwerp", "Geluid bij knop-actie.", enumAttType.GeluidCode, Verplicht = false)]
        public const string attKnopActieGeluidCode = "KnopActieGeluidCode";

        /// <summary>
        /// Resolved against PlaatjesDir like the image and kept only when the resolved path is
        /// non-empty, so a file set by the AftelKlok preset survives when the attribute is absent.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Xaml-file. Als deze bestaat wordt een control gecreerd en over het touch-plaatje heen gelegd. Let op: touch-plaatje bepaalt gevoeligheid voor touch (transparantie).",
            enumAttType.XamlBestand, Verplicht = false,
            DirNodeName = nkVoorwerp, DirAttributeName = attVoorwerpPlaatjesDir,
            Substituties = new[] { "{_ParentNodeIndex_}" },
            SubstitutiesUitleg = new[] { "Volgnummer (0-based) van de parent in de lijst gelijknamige sibblings." })]
        public const string attXamlControlFile = "XamlControlFile";

        /// <summary>
        /// The constructor uses the preset values joined with '|' as fallback and splits the result
        /// on '|' again.
        /// </summary>
        [AttStd("ndVoorwerp", "Pipe-delimited string van startwaarden waarmee de Xaml gevuld wordt.", enumAttType.String,
            DefaultValue = "")]
        public const string attXamlStartWaarden = "XamlStartWaarden";

        /// <summary>
        /// Has no metadata; the constructor reads it only as the fallback text for InvoerPadID.
        /// </summary>
        public const string attInvoerPadDir = "InvoerPadDir";

        [AttStd("ndVoorwerp", "Unieke ID van het te gebruiken InvoerPad.", enumAttType.String, Verplicht = false,
            ControleFuncs = "CheckInvoerPadID")]
        public const string attInvoerPadID = "InvoerPadID";

        /// <summary>
        /// When the attribute is absent, the constructor's fallback is "Ranglijst" only if an
        /// InvoerPadID is set; otherwise the fallback is empty.
        /// </summary>
        [AttStd("ndVoorwerp",
            "Deze actionstring beschrijft waar de invoer naartoe geschreven moet worden.",
            enumAttType.ActionString, ActionStringNaam = cActionStringInvoerPadTarget,
            DefaultValue = enumInvoerPadTarget.Ranglijst)]
        public const string attInvoerPadTarget = "InvoerpadTarget";

        [AttStd("ndVoorwerp",
            "Deze actionstring beschrijft waar de data waarmee het invoerpad (initeel) gevuld moet worden.",
            enumAttType.ActionString, ActionStringNaam = cActionStringInvoerPadSource, DefaultValue = "")]
        public const string attInvoerPadSource = "InvoerpadSource";

        [AttStd("ndVoorwerp",
            "Xaml-file. Als deze gevuld is, dan wordt het voorwerp geinterpreteerd als een ranglijst. De functionaliteit lijkt sterk op een Xaml-control-file. Maar het (her)vullen gebeurt op een beperkt aantal momenten.",
            enumAttType.Bestand,
            DirNodeName = nkVoorwerp, DirAttributeName = attVoorwerpPlaatjesDir)]
        public const string attXamlRangLijstFile = "XamlRangLijstFile";

        [AttStd("ndVoorwerp", "Pipe delimited string met spelbelcodes.", enumAttType.SpelBelCode, DefaultValue = "")]
        public const string attSpelBelCodes = "SpelBelCodes";

        [AttStd("ndVoorwerp", "Pipe delimited string met popup-image-ids.", enumAttType.PopUpImageID, DefaultValue = "")]
        public const string attPopUpImageIDs = "PopUpImageIDs";

        /// <summary>
        /// The constructor reads this attribute with -1.0 as its own fallback.
        /// </summary>
        [AttStd("ndVoorwerp", "Animatie: tijdsduur in start -> eind.", enumAttType.Double, DefaultValue = 0.4)]
        public const string attAniDuur = "AniDuur";

        /// <summary>
        /// Every AniStart value falls back in the constructor to the final end-state value, so an
        /// element without AniStart attributes starts its animation from its own end state.
        /// </summary>
        [AttStd("ndVoorwerp", "Animatie: deltaX v/h startpunt. (default = waarde in eindpunt)", enumAttType.Size)]
        public const string attAniStartDeltaX = "AniStartDeltaX";

        [AttStd("ndVoorwerp", "Animatie: deltaY v/h startpunt. (default = waarde in eindpunt)", enumAttType.Size)]
        public const string attAniStartDeltaY = "AniStartDeltaY";

        [AttStd("ndVoorwerp", "Animatie: x-coordinaat v/h startpunt. (default = waarde in eindpunt)",
            enumAttType.Coordinaat)]
        public const string attAniStartCenterX = "AniStartCenterX";

        [AttStd("ndVoorwerp", "Animatie: y-coordinaat v/h startpunt. (default = waarde in eindpunt)",
            enumAttType.Coordinaat)]
        public const string attAniStartCenterY = "AniStartCenterY";

        [AttStd("ndVoorwerp", "Animatie: orientatie in het startpunt. (default = waarde in eindpunt)",
            enumAttType.Orientatie)]
        public const string attAniStartOrientation = "AniStartOrientatie";

        [AttStd("ndVoorwerp", "Animatie: opacity in het startpunt. (default = waarde in eindpunt)", enumAttType.Double)]
        public const string attAniStartOpacity = "AniStartOpacity";

        [AttStd("ndVoorwerp", "Animatie: breedte in het startpunt. (default = waarde in eindpunt)", enumAttType.Size)]
        public const string attAniStartBreedte = "AniStartBreedte";

        [AttStd("ndVoorwerp", "Animatie: hoogte in het startpunt. (default = waarde in eindpunt)", enumAttType.Size)]
        public const string attAniStartHoogte = "AniStartHoogte";

        /// <summary>
        /// Validated by CheckAniTrigger: knop and eindeAnimatie may carry a bracketed argument that
        /// must name an existing AniCode, for example knop[deur].
        /// </summary>
        [AttStd("ndVoorwerp",
            "Animatie: pipe delimited string die de startmomenten van de animatie definieerd: \"startlever\", \"levelCompleted\", \"knop\" of \"eindeAnimatie\".",
            enumAttType.String, ControleFuncs = "CheckAniTrigger")]
        public const string attAniTrigger = "AniTrigger";

        [AttStd("ndVoorwerp",
            "Animatie: pipe delimited string die de startmomenten van de reverse animatie definieert: \"startlever\", \"levelCompleted\", \"knop\" of \"eindeAnimatie\".",
            enumAttType.String, ControleFuncs = "CheckAniTrigger")]
        public const string attAniReverseTrigger = "AniReverseTrigger";

        [AttStd("ndVoorwerp",
            "Animatie: Code die gebruikt kan worden om een trigger te definieren (denk aan opeenvolging van animaties).",
            enumAttType.String)]
        public const string attAniCode = "AniCode";

        [AttStd("ndVoorwerp",
            "Animatie: Flag die aangeeft of het voorwerp voor de start van de animatie zichtbaar is.",
            enumAttType.Bool, DefaultValue = true)]
        public const string attAniZichtbaarVoorStart = "AniZichtbaarVoorStart";

        [AttStd("ndVoorwerp",
            "Animatie: Flag die aangeeft of het voorwerp na het einde van de animatie zichtbaar is.",
            enumAttType.Bool, DefaultValue = true)]
        public const string attAniZichtbaarNaEinde = "AniZichtbaarNaEinde";

        /// <summary>
        /// IsVariantAfhankelijkheidIngesteld separates an explicit value from the fallback
        /// Onbekend, which is not one of the listed options.
        /// </summary>
        [AttStd("ndVoorwerp", "Deze vlag geeft aan of de attribuutwaarden wel- (afhankelijk) of niet- (onafhankelijk)  overschreven kunnen worden door varianten. mee Animatie: Flag die aangeeft of het voorwerp voor de start van de animatie zichtbaar is.",
            enumAttType.String, DefaultValue = "Onbekend",
            Opties = new[] { "Onafhankelijk", "Afhankelijk" },
            OptiesUitleg =
                new[]
                    {
                        "Bij de instelling van een variant wijzigen de instellingen van het voorwerp nooit",
                        "Bij de instelling van een variant kunnen de instellingen van het voorwerp veranderen."
                    })]
        public const string attVariantAfhankelijkheid = "VariantAfhankelijkheid";

        //  OBSOLETE
        public const string attSchuifPlaatjeBoven = "SchuifPlaatjeBoven";
        /// <summary>
        /// Legacy names: the Schuif image pair is still read by the constructor, the Is...knop
        /// trigger flags by LeesKnopTrigger, and the action-related names by LeesKnopActies.
        /// </summary>
        public const string attSchuifPlaatjeOnder = "SchuifPlaatjeOnder";
        public const string attIsSchuifknop = "IsSchuifknop";
        public const string attIsIndrukknop = "IsIndrukknop";
        public const string attIsAanraakKnop = "IsAanraakKnop";
        public const string attIsTellerKnop = "IsTellerKnop";
        public const string attIsEindeLevelKnop = "IsEindeLevelKnop";
        public const string attIsVolgendeLevelknop = "IsVolgendeLevelKnop";
        public const string attIsSluitknop = "IsSluitknop";
        public const string attIsStopKlokKnop = "IsStopKlokKnop";
        public const string attPadToExe = "PadToExe";
        public const string attLogDataPad = "LogDataPad";
        public const string attIsGeluidVlagKnop = "IsGeluidVlagKnop";
        public const string attResetAllTellers = "ResetAllTellers";
        public const string attResetTeller = "ResetTeller";
        public const string attReleaseBijIndrukken = "ReleaseBijIndrukken";
        public const string attHerhalingID = "HerhalingID";
        public const string attMoeilijkheidsgraad = "Moeilijkheidsgraad";
        public const string attBellenConfigFile = "BellenConfigFile";
        public const string attBellenImageDir = "BellenImageDir";

        public VoorwerpDef(XmlElement element)
        {
            // These three are set before SetStartDefaults, which does not touch them, because the
            // presets overwrite KnopTrigger and extend KnopActies through ActionString.AddActie.
            KnopTrigger = enumKnopTrigger.geen;
            KnopActies = string.Empty;
            Layout = string.Empty;
            // Assigns UniqueID and the baseline values, including a random center and orientation,
            // that every later stage uses as fallback.
            SetStartDefaults();
            XmlNode parent = element == null ? null : element.ParentNode;
            // Index of the parent among its same-named siblings; attXamlControlFile offers it as
            // the {_ParentNodeIndex_} substitution.
            ParentNodeIndex = XmlHelper.GetNodeIndex(parent, true);
            PlaatjesDir = XmlHelper.GetDir(element, attVoorwerpPlaatjesDir, cDefaultPlaatjesDir);
            // Presets run here, after PlaatjesDir but before any other attribute, so an explicitly
            // given attribute always overrides a preset value.
            LeesLayout(element);
            ZichtbaarheidsType = (enumPeriode)XmlHelper.GetEnumTypeValue(typeof(enumPeriode), element, attZichtbaarheidsType, (int)ZichtbaarheidsType);
            ManipuleerbaarheidsType = (enumPeriode)XmlHelper.GetEnumTypeValue(typeof(enumPeriode), element, attManipuleerbaarheidsType, (int)ManipuleerbaarheidsType);
            // The image is resolved after the presets, so an explicit Plaatje replaces a preset
            // image while an absent one leaves the preset image in place.
            string plaatjePadAttDesc = XmlHelper.GetPadInDir(element, attVoorwerpPlaatje, PlaatjesDir); 
            if (plaatjePadAttDesc != string.Empty)
            {
                PlaatjePad = plaatjePadAttDesc;
            }
            string breedteAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpBreedte, string.Empty);
            string hoogteAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpHoogte, string.Empty);
            // Must follow the PlaatjePad resolution above, because when one side is non-positive
            // CalcDimensies reads this image to derive that side.
            CalcDimensies(breedteAttDesc, hoogteAttDesc, PlaatjePad);
            string minSizeAttDesc = XmlHelper.GetStringAttribute(element, attMinSize, string.Empty);
            MinSize = XmlHelper.DescToValue(minSizeAttDesc, -1, true, -1, -1);
            if (MinSize > 0)
            {
                MinSize = ScaleHelper.CorrectSize(MinSize);
            }
            string maxSizeAttDesc = XmlHelper.GetStringAttribute(element, attMaxSize, string.Empty);
            MaxSize = XmlHelper.DescToValue(maxSizeAttDesc, -1, true, -1, -1);
            if (MaxSize > 0)
            {
                MaxSize = ScaleHelper.CorrectSize(MaxSize);
            }
            Opacity = CorrectOpacity(XmlHelper.GetDoubleAttributeValue(element, attVoorwerpOpacity, Opacity));
            Orientation = XmlHelper.GetOrientatieAttributeValue(element, attOrientatie, Orientation);
            OmloopTijd = XmlHelper.GetDoubleAttributeValue(element, attOmlooptijd, OmloopTijd);
            LaagIndex = XmlHelper.GetStringAttribute(element, attLaagIndex, LaagIndex);
            string randXAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpRandX, "");
            // With the RandX text as fallback, a legacy RandX is used only when CenterX itself is
            // absent.
            string centerXAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpCenterX, randXAttDesc);
            string randYAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpRandY, "");
            string centerYAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpCenterY, randYAttDesc);
            string deltaXAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpDeltaX, string.Empty);
            string deltaYAttDesc = XmlHelper.GetStringAttribute(element, attVoorwerpDeltaY, string.Empty);
            // Positions are resolved after the sizes and presets; the raw values produced here
            // feed Center below and the animation start defaults.
            CalcPosities(centerXAttDesc, centerYAttDesc, deltaXAttDesc, deltaYAttDesc);
            // Trigger and actions come after the presets: LeesKnopTrigger uses the preset's
            // KnopTrigger as fallback, and LeesKnopActies appends to the preset's KnopActies.
            LeesKnopTrigger(element);
            LeesKnopActies(element);
            IsVerdwijnKnop = XmlHelper.GetBoolAttributeValue(element, attIsVerdwijnknop, IsVerdwijnKnop);
            IsTelKnop = XmlHelper.GetBoolAttributeValue(element, attIsTelknop, IsTelKnop);
            IsInactiefResetter = XmlHelper.GetBoolAttributeValue(element, attIsInactiefResetter, IsInactiefResetter);
            CanMove = XmlHelper.GetBoolAttributeValue(element, attCanMove, CanMove);
            CanScale = XmlHelper.GetBoolAttributeValue(element, attCanScale, CanScale);
            CanRotate = XmlHelper.GetBoolAttributeValue(element, attCanRotate, CanRotate);
            CanPress = XmlHelper.GetBoolAttributeValue(element, attCanPress, CanPress);
            BlokTouch = XmlHelper.GetBoolAttributeValue(element, attBlokTouch, BlokTouch);
            // Unlike the neighbouring reads, this one ignores the current value and always falls
            // back to false.
            TellerIsGlobal = XmlHelper.GetBoolAttributeValue(element, attTellerIsGlobal, false);
            TellerStartWaarde = XmlHelper.GetIntAttributeValue(element, attTellerStartWaarde, TellerStartWaarde);
            TellerStap = XmlHelper.GetIntAttributeValue(element, attTellerStap, TellerStap);
            TellerStapRandom = XmlHelper.GetIntAttributeValue(element, attTellerStapRandom, TellerStapRandom);
            IsTeller = XmlHelper.GetBoolAttributeValue(element, attIsTeller, IsTeller);
            TellerMin = XmlHelper.GetIntAttributeValue(element, attTellerMin, TellerMin);
            TellerMax = XmlHelper.GetIntAttributeValue(element, attTellerMax, TellerMax);
            TellerEind = XmlHelper.GetIntAttributeValue(element, attTellerEind, TellerEind);
            TellerModulo = XmlHelper.GetIntAttributeValue(element, attTellerModulo, TellerModulo);
            TellerDiv = XmlHelper.GetIntAttributeValue(element, attTellerDiv, TellerDiv);
            TellerAbs = XmlHelper.GetBoolAttributeValue(element, attTellerAbs, TellerAbs);
            TellerPrefix = XmlHelper.GetStringAttribute(element, attTellerPrefix, TellerPrefix);
            TellerID = XmlHelper.GetStringAttribute(element, attTellerSoort, TellerID);
            TellerDataPad = XmlHelper.GetStringAttribute(element, attTellerDataPad, TellerDataPad);
            KlokInterval = XmlHelper.GetIntAttributeValue(element, attKlokInterval, KlokInterval);
            SchuifPlaatjeBovenPad = XmlHelper.GetStringAttribute(element, attSchuifPlaatjeBoven, SchuifPlaatjeBovenPad);
            SchuifPlaatjeOnderPad = XmlHelper.GetStringAttribute(element, attSchuifPlaatjeOnder, SchuifPlaatjeOnderPad);
            // Joins the preset or attribute file names with PlaatjesDir; Path.Combine returns a
            // rooted name unchanged. Before this step the two values are plain names.
            SchuifPlaatjeBovenPad = Path.Combine(PlaatjesDir, SchuifPlaatjeBovenPad);
            SchuifPlaatjeOnderPad = Path.Combine(PlaatjesDir, SchuifPlaatjeOnderPad);
            // Offsets of the two Schuif layer images, at rest and when active, as multiples of the
            // raw height. Example: _hoogte 100 gives the top layer 25 at rest and -100 active, and
            // the bottom layer -50 at rest and 50 active, before scaling. They are computed before
            // the width change below.
            SchuifBovenlaagCenterRust = 0.25 * _hoogte;
            SchuifBovenlaagCenterActief = -1.0 * _hoogte;
            SchuifOnderlaagCenterRust = -0.50 * _hoogte;
            SchuifOnderlaagCenterActief = 0.50 * _hoogte;
            // A Schuif button's width is forced to twice its height. This overrides both the 1.0
            // written by SetSchuifKnopDefaults and any Breedte attribute.
            if (IsSchuifKnop)
            {
                _breedte = 2.0 * _hoogte;
            }
            // The offsets are scaled along one axis only, chosen by ScaleHelper.IsSchalingNaarX,
            // through the single-argument CorrectX or CorrectY.
            if (ScaleHelper.IsSchalingNaarX)
            {
                SchuifBovenlaagCenterRust = ScaleHelper.CorrectX(SchuifBovenlaagCenterRust);
                SchuifOnderlaagCenterRust = ScaleHelper.CorrectX(SchuifOnderlaagCenterRust);
                SchuifBovenlaagCenterActief = ScaleHelper.CorrectX(SchuifBovenlaagCenterActief);
                SchuifOnderlaagCenterActief = ScaleHelper.CorrectX(SchuifOnderlaagCenterActief);
            }
            else
            {
                SchuifBovenlaagCenterRust = ScaleHelper.CorrectY(SchuifBovenlaagCenterRust);
                SchuifOnderlaagCenterRust = ScaleHelper.CorrectY(SchuifOnderlaagCenterRust);
                SchuifBovenlaagCenterActief = ScaleHelper.CorrectY(SchuifBovenlaagCenterActief);
                SchuifOnderlaagCenterActief = ScaleHelper.CorrectY(SchuifOnderlaagCenterActief);
            }
            string xamlControlFileAttDesc = XmlHelper.GetPadInDir(element, attXamlControlFile, PlaatjesDir);
            if (xamlControlFileAttDesc != string.Empty)
            {
                XamlControlFile = xamlControlFileAttDesc;
            }
            string xamlStartWaardenDefValStr = XamlStartWaarden == null ? string.Empty : string.Join("|", XamlStartWaarden);
            XamlStartWaarden = XmlHelper.GetStringAttribute(element, attXamlStartWaarden, xamlStartWaardenDefValStr).Split('|');
            AanraakGeluidCode = XmlHelper.GetStringAttribute(element, attAanraakGeluidCode, AanraakGeluidCode);
            LaatLosGeluidCode = XmlHelper.GetStringAttribute(element, attLaatLosGeluidCode, LaatLosGeluidCode);
            KnopActieGeluidCode = XmlHelper.GetStringAttribute(element, attKnopActieGeluidCode, KnopActieGeluidCode);
            // The conversion from reference units to screen units happens here, after every stage
            // that writes the raw fields. Center, Breedte and Hoogte are the scaled copies of
            // those fields.
            Center = new Point(ScaleHelper.CorrectX(_centerX, _deltaX), ScaleHelper.CorrectY(_centerY, _deltaY));
            Breedte = ScaleHelper.CorrectSize(_breedte);
            Hoogte = ScaleHelper.CorrectSize(_hoogte);
            string aniBreedteDef = XmlHelper.GetStringAttribute(element, attAniStartBreedte, string.Empty);
            // The raw end width and height are passed as fallbacks and the result is then scaled,
            // just as Breedte and Hoogte were.
            AniStartBreedte = XmlHelper.DescToValue(aniBreedteDef, _breedte, true, 0, 0);
            AniStartBreedte = ScaleHelper.CorrectSize(AniStartBreedte);
            string aniHoogteDef = XmlHelper.GetStringAttribute(element, attAniStartHoogte, string.Empty);
            AniStartHoogte = XmlHelper.DescToValue(aniHoogteDef, _hoogte, true, 0, 0);
            AniStartHoogte = ScaleHelper.CorrectSize(AniStartHoogte);
            string aniCenterXDesc = XmlHelper.GetStringAttribute(element, attAniStartCenterX, string.Empty);
            string aniCenterYDesc = XmlHelper.GetStringAttribute(element, attAniStartCenterY, string.Empty);
            string aniDeltaXDesc = XmlHelper.GetStringAttribute(element, attAniStartDeltaX, string.Empty);
            string aniDeltaYDesc = XmlHelper.GetStringAttribute(element, attAniStartDeltaY, string.Empty);
            // The start position uses the same two-argument ScaleHelper correction as Center, with
            // the raw end center and deltas as fallbacks.
            double aniStartDeltaX = XmlHelper.DescToValue(aniDeltaXDesc, _deltaX, false, 0.0, 0.0);
            double aniStartDeltaY = XmlHelper.DescToValue(aniDeltaYDesc, _deltaY, false, 0.0, 0.0);
            double aniCenterX = XmlHelper.DescToValue(aniCenterXDesc, _centerX, false, 0.0, ScaleHelper.RefSchermBreedte);
            double aniCenterY = XmlHelper.DescToValue(aniCenterYDesc, _centerY, false, 0.0, ScaleHelper.RefSchermHoogte);
            AniStartCenter = new Point(ScaleHelper.CorrectX(aniCenterX, aniStartDeltaX), ScaleHelper.CorrectY(aniCenterY, aniStartDeltaY));
            // Orientation and opacity start values fall back to the end values already read; the
            // opacity passes through CorrectOpacity again, so a percentage works here too.
            AniStartOrientation = XmlHelper.GetDoubleAttributeValue(element, attAniStartOrientation, Orientation);
            AniStartOpacity = CorrectOpacity(XmlHelper.GetDoubleAttributeValue(element, attAniStartOpacity, Opacity));
            AniDuur = XmlHelper.GetDoubleAttributeValue(element, attAniDuur, -1.0);
            AniZichtbaarVoorStart = XmlHelper.GetBoolAttributeValue(element, attAniZichtbaarVoorStart, true);
            AniZichtbaarNaEinde = XmlHelper.GetBoolAttributeValue(element, attAniZichtbaarNaEinde, true);
            AniTrigger = XmlHelper.GetStringAttribute(element, attAniTrigger, string.Empty);
            AniReverseTrigger = XmlHelper.GetStringAttribute(element, attAniReverseTrigger, string.Empty);
            AniCode = XmlHelper.GetStringAttribute(element, attAniCode, string.Empty);
            // These flags record only whether the attribute text is present, whatever a preset
            // did. A missing CenterX or CenterY alone makes HasDefaultCenter true, and likewise
            // either missing side sets HasDefaultSize.
            HasDefaultCenter = !XmlHelper.HasAttribute(element, attVoorwerpCenterX) || !XmlHelper.HasAttribute(element, attVoorwerpCenterY);
            HasDefaultOrientatie = !XmlHelper.HasAttribute(element, attOrientatie);
            HasDefaultSize = !XmlHelper.HasAttribute(element, attVoorwerpBreedte) || !XmlHelper.HasAttribute(element, attVoorwerpHoogte);
            HasDefaultMinSize = !XmlHelper.HasAttribute(element, attMinSize);
            HasDefaultMaxSize = !XmlHelper.HasAttribute(element, attMaxSize);

            // The InvoerPadDir text serves as fallback ID. The target then defaults to Ranglijst
            // only when an ID exists, and both target and source are parsed into ActionString
            // objects.
            string inputPadDirDefVal = XmlHelper.GetStringAttribute(element, attInvoerPadDir, string.Empty);
            InvoerPadID = XmlHelper.GetStringAttribute(element, attInvoerPadID, inputPadDirDefVal);
            string invPadTargetDefVal = string.IsNullOrEmpty(InvoerPadID) ? string.Empty : "Ranglijst";
            invPadTargetDefVal = XmlHelper.GetStringAttribute(element, attInvoerPadTarget, invPadTargetDefVal);
            InvoerPadTarget = ActionString.Create<enumInvoerPadTarget>(invPadTargetDefVal);
            string invoerPadSourceDefVal = XmlHelper.GetStringAttribute(element, attInvoerPadSource, string.Empty);
            InvoerPadSource = ActionString.Create<enumInvoerPadSource>(invoerPadSourceDefVal);

            string xamlRangLijstFileAttDesc = XmlHelper.GetPadInDir(element, attXamlRangLijstFile, PlaatjesDir);
            if (xamlRangLijstFileAttDesc != string.Empty)
            {
                XamlRangLijstFile = xamlRangLijstFileAttDesc;
            }
            SpelBelCodes = XmlHelper.GetSpelBelCodeAttributeValue(element, attSpelBelCodes);
            PopUpImageIDs = XmlHelper.GetPopUpImageIDsAttributeValue(element, attPopUpImageIDs);
            // Each text child node that VoorwerpTekstDef selects becomes its own VoorwerpTekstDef
            // in Teksten, in node order.
            foreach (XmlNode tekstNode in VoorwerpTekstDef.VoorwerpTekstNodes(element))
            {
                Teksten.Add(new VoorwerpTekstDef(tekstNode));
            }

            VariantAfhankelijkheid = XmlHelper.GetEnumValue<enumVariantAfhankelijkheid>(element, attVariantAfhankelijkheid, enumVariantAfhankelijkheid.Onbekend);
            // Counts as set whenever the attribute exists, whatever value it holds, and false for
            // a null element.
            IsVariantAfhankelijkheidIngesteld = element != null && element.HasAttribute(attVariantAfhankelijkheid);
        }

        //  Properties
        public int UniqueID { get; private set; }

        public int ParentNodeIndex { get; private set; }

        public enumPeriode ZichtbaarheidsType { get; private set; }

        public enumPeriode ManipuleerbaarheidsType { get; private set; }

        /// <summary>
        /// Screen-unit center built by the constructor from the raw center and delta; unlike most
        /// properties it has a public setter.
        /// </summary>
        public Point Center { get; set; }

        public double  Orientation { get; set; }

        /// <summary>
        /// Computed on every read by VariantManager from this definition, so it can differ from
        /// Orientation, which holds the configured value.
        /// </summary>
        public double VoorwerpOrientation
        {
            get
            {   //  Omdat dit alleen realtime berekend kan worden is er geen set.

                return VariantManager.GetVoorwerpOrientatie(this);
            }
        }

        public double VoorwerpOmlooptijd
        {
            get
            {   //  Omdat dit alleen realtime berekend kan worden is er geen set.

                return VariantManager.GetVoorwerpOmlooptijd(this);
            }
        }

        /// <summary>
        /// The uncorrected deltas in reference units, i.e. the values passed to ScaleHelper
        /// alongside the raw center when Center was built.
        /// </summary>
        public double RawDeltaX
        {
            get { return _deltaX; }
        }

        public double RawDeltaY
        {
            get { return _deltaY; }
        }

        public double Breedte { get; set; }

        public double Hoogte { get; set; }

        public double Opacity { get; private set; }

        public string LaagIndex { get; private set; }

        public double OmloopTijd { get; private set; }

        /// <summary>
        /// True when either trigger string or an AniCode is set; an AniCode alone is enough.
        /// </summary>
        public bool HasAnimatie
        {
            get { return (AniReverseTrigger != string.Empty || AniTrigger != string.Empty || !string.IsNullOrEmpty(AniCode)); }
        }

        /// <summary>
        /// Scaled size when the attribute gave a positive value, otherwise the unscaled parse
        /// result, -1 when absent.
        /// </summary>
        public double MinSize { get; set; }

        public double MaxSize { get; set; }

        public bool CanMove { get; private set; }

        public bool CanScale { get; private set; }

        public bool CanRotate { get; private set; }

        public bool CanPress { get; private set; }

        public bool BlokTouch { get; private set; }

        public string PlaatjesDir { get; private set; }

        public string PlaatjePad { get; private set; }

        public bool IsTelKnop { get; private set; }

        public bool IsVerdwijnKnop { get; private set; }

        public bool IsInactiefResetter { get; private set; }

        public bool IsLogo { get; private set; }

        public bool TellerIsGlobal { get; private set; }

        public int TellerStartWaarde { get; private set; }

        public int TellerStap { get; private set; }
        
        public int TellerStapRandom { get; private set; }

        public bool IsTeller { get; private set; }

        public int TellerMin { get; private set; }

        public int TellerMax { get; private set; }

        public int TellerEind { get; private set; }

        public int TellerModulo { get; private set; }

        public int TellerDiv { get; private set; }

        public bool TellerAbs { get; private set; }

        public string TellerID { get; private set; }

        public string TellerDataPad { get; private set; }

        public string TellerPrefix { get; private set; }

        public int KlokInterval { get; private set; }

        public string SchuifPlaatjeBovenPad { get; private set; }

        public string SchuifPlaatjeOnderPad { get; private set; }

        public double SchuifBovenlaagCenterRust { get; private set; }

        public double SchuifOnderlaagCenterRust { get; private set; }

        public double SchuifBovenlaagCenterActief { get; private set; }

        public double SchuifOnderlaagCenterActief { get; private set; }

        public string AanraakGeluidCode { get; private set; }

        public string LaatLosGeluidCode { get; private set; }

        public string KnopActieGeluidCode { get; private set; }

        public bool HasDefaultCenter { get; private set; }

        public bool HasDefaultOrientatie { get; private set; }

        public bool HasDefaultSize { get; private set; }

        public bool HasDefaultMinSize { get; private set; }

        public bool HasDefaultMaxSize { get; private set; }

        public string XamlControlFile { get; private set; }

        /// <summary>
        /// Never null after the constructor, since it always comes from a Split; empty text gives
        /// one empty element.
        /// </summary>
        public string[] XamlStartWaarden { get; private set; }

        public string InvoerPadID { get; private set; }

        public ActionString InvoerPadTarget { get; private set; }
        
        public ActionString InvoerPadSource { get; private set; }

        public string XamlRangLijstFile { get; private set; }

        public string[] SpelBelCodes { get; private set; }

        public string[] PopUpImageIDs { get; private set; }

        public double AniDuur { get; private set; }

        public Point AniStartCenter { get; private set; }

        public double AniStartOrientation { get; private set; }

        public double AniStartOpacity { get; private set; }

        public double AniStartBreedte { get; private set; }

        public double AniStartHoogte { get; private set; }

        public string AniTrigger { get; private set; }

        public string AniReverseTrigger { get; private set; }

        public string AniCode { get; private set; }

        public bool AniZichtbaarVoorStart { get; private set; }

        public bool AniZichtbaarNaEinde { get; private set; }

        public enumVariantAfhankelijkheid VariantAfhankelijkheid { get; private set; }

        public bool IsVariantAfhankelijkheidIngesteld { get; private set; }
        
        /// <summary>
        /// Public field filled by the constructor; callers receive this same list instance and may
        /// change it.
        /// </summary>
        public List<VoorwerpTekstDef> Teksten = new List<VoorwerpTekstDef>();

        /// <summary>
        /// Space needed to draw the object over its whole animation: the larger of end and start
        /// width. Example: Breedte 100 with AniStartBreedte 150 gives 150; without an animation the
        /// start width is ignored.
        /// </summary>
        public double TekenBreedte
        {
            get
            {
                double breedte = Breedte;
                if (HasAnimatie)
                {
                    breedte = Math.Max(Breedte, this.AniStartBreedte);
                }
                return breedte;
            }
        }

        public double TekenHoogte
        {
            get
            {
                double hoogte = Hoogte;
                if (HasAnimatie)
                {
                    hoogte = Math.Max(Hoogte, this.AniStartHoogte);
                }
                return hoogte;
            }
        }

        /// <summary>
        /// Image path relative to PlaatjesDir, or the whole PlaatjePad when it does not begin with
        /// that directory.
        /// </summary>
        public string PlaatjeFileName
        {
            get
            {
                string filename = PlaatjePad;
                if (!string.IsNullOrEmpty(PlaatjePad) && !string.IsNullOrEmpty(PlaatjesDir))
                {
                    // Only a match at position 0 is stripped. Example: PlaatjesDir Voorwerpen and
                    // PlaatjePad Voorwerpen\a.png give \a.png, then a.png once the leading
                    // backslash is dropped.
                    int i = PlaatjePad.IndexOf(PlaatjesDir);
                    if (i == 0)
                    {
                        int l = PlaatjePad.Length;
                        if (PlaatjePad.Length > PlaatjesDir.Length)
                        {
                            filename = PlaatjePad.Substring(PlaatjesDir.Length);
                        }
                        // A single remaining character is kept even if it is a backslash, because
                        // the length must exceed 1.
                        if (filename.Length > 1 && filename.Substring(0, 1) == @"\")
                        {
                            filename = filename.Substring(1);
                        }
                    }
                }
                return filename;
            }
        }

        /// <summary>
        /// Any value above 1 counts as a percentage: 50 becomes 0.5 and 1.5 becomes 0.015, while 1
        /// and below, negatives included, pass unchanged.
        /// </summary>
        private double CorrectOpacity(double value)
        {
            double result = value;
            if (value > 1)
            {
                result = value * 0.01;
            }
            return result;
        }

        /// <summary>
        /// Validation entry for a Voorwerp node. It builds a full VoorwerpDef, so LastUniqueID
        /// advances and presets may request hidden teller IDs during checking. After the layer and
        /// layout checks, one branch runs. Schuif buttons check their two layer images. Counters
        /// need at least one numbered image. Other objects that have an image, or lack an Xaml
        /// control, get the image and size checks.
        /// </summary>
        public static void CheckNode(XmlElement configNode, MetaConfigNode curNode, CheckData data)
        {
            if (configNode != null)
            {
                var def = new VoorwerpDef(configNode);
                CheckLaagIndex(def, configNode, curNode, data);
                CheckLayout(def, configNode, curNode, data);
                if (def.IsSchuifKnop)
                {
                    ConfigChecker.CheckPlaatjePad(def.SchuifPlaatjeBovenPad, configNode, ndVoorwerp, attSchuifPlaatjeBoven, data);
                    ConfigChecker.CheckPlaatjePad(def.SchuifPlaatjeOnderPad, configNode, ndVoorwerp, attSchuifPlaatjeOnder, data);
                }
                else if (def.IsTeller)
                {
                    int nrPlaatjesFound = RegistreerPlaatjes(def, data);
                    if (nrPlaatjesFound == 0)
                    {
                        data.CreateError(configNode, curNode, "De combinatie prefix en teller (integer) levert nooit de naam van een bestaand plaatje.", enumSeverity.Warning);
                    }
                }
                else if (string.IsNullOrEmpty(def.XamlControlFile) || def.PlaatjePad != string.Empty)
                {
                    // A plain object without an image is registered with CheckData rather than
                    // reported as an error here.
                    if (def.PlaatjePad == string.Empty)
                    {
                        data.RegistreerVoorwerpZonderPlaatje(configNode);
                    }
                    else
                    {
                        // The path is recomputed from the attribute alone. If it equals
                        // PlaatjePad, the image came from the attribute, which may name a
                        // directory, so the directory is checked for images. Otherwise the preset
                        // image goes through ConfigChecker.CheckPlaatjePad.
                        string dir = XmlHelper.GetDir(configNode, attVoorwerpPlaatjesDir, VoorwerpDef.cDefaultPlaatjesDir);
                        string voorwerpPad = XmlHelper.GetPadInDir(configNode, VoorwerpDef.attVoorwerpPlaatje, dir);
                        if (def.PlaatjePad != voorwerpPad)
                        {
                            ConfigChecker.CheckPlaatjePad(def.PlaatjePad, configNode, VoorwerpDef.ndVoorwerp, VoorwerpDef.attVoorwerpPlaatje, data);
                        }
                        else
                        {
                            CheckDirHasPlaatjes(def.PlaatjePad, configNode, data);
                        }
                        // These are the scaled sizes; a zero width is reported first and hides a
                        // zero height.
                        if (def.Breedte == 0)
                        {
                            string error = "Breedte mag niet 0 zijn.";
                            data.CreateError(configNode, curNode, error, enumSeverity.Error);
                        }
                        else if (def.Hoogte == 0)
                        {
                            string error = "Hoogte mag niet 0 zijn.";
                            data.CreateError(configNode, curNode, error, enumSeverity.Error);
                        }
                        else if (XmlHelper.GetIntAttributeValue(configNode, VoorwerpDef.attVoorwerpBreedte, 0) < 0
                                 && XmlHelper.GetIntAttributeValue(configNode, VoorwerpDef.attVoorwerpHoogte, 0) < 0)
                        {
                            // The raw attributes are reread as integers with 0 as fallback, so an
                            // absent side never counts as negative.
                            string error = "Hoogte en Breedte mogen niet beiden kleiner dan nul gekozen worden.";
                            data.CreateError(configNode, curNode, error, enumSeverity.Error);
                        }
                    }    
                }
            }
        }

        /// <summary>
        /// Warns about objects that react to touch. The test runs only when def.Layout equals "0".
        /// It counts as touch-responsive a press, touch, Schuif or key trigger, an input path, or
        /// any of the listed flags; tellerrespons and tellerwijziging triggers do not count.
        /// </summary>
        private static void CheckLaagIndex(VoorwerpDef def, XmlElement configNode, MetaConfigNode curNode, CheckData data)
        {
            if (configNode != null)
            {
                if (def.Layout == "0")
                {
                    bool responsOpTouchMogelijk =
                        def.KnopTrigger == enumKnopTrigger.aanraakknop || def.KnopTrigger == enumKnopTrigger.indrukknop
                        || def.KnopTrigger == enumKnopTrigger.schuifknop || def.KnopTrigger == enumKnopTrigger.toets
                        || def.InvoerPadID != string.Empty
                        || def.BlokTouch || def.IsTelKnop || def.IsInactiefResetter || def.CanMove || def.CanScale || def.CanRotate;
                    if (responsOpTouchMogelijk)
                    {
                        data.CreateError(configNode, curNode, "LaagIndex = 0 onverwacht: Voorwerp reageert op touch. Bij de meeste applicaties geldt (alleen) voor deze laag: touch komt hier niet.", enumSeverity.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Reparses the stored Layout text. The error arises when it contains a SchuifKnop item but
        /// KnopTrigger ended up different, which happens when the KnopTrigger attribute or a legacy
        /// flag overrode the preset.
        /// </summary>
        private static void CheckLayout(VoorwerpDef def, XmlElement configNode, MetaConfigNode curNode, CheckData data)
        {
            if (configNode != null)
            {
                ActionString layout = ActionString.Create<enumVoorwerpLayout>(def.Layout); 
                if (layout != null)
                {
                    if (layout.ItemBestaat(enumVoorwerpLayout.SchuifKnop.ToString()))
                    {
                        if (def.KnopTrigger != enumKnopTrigger.schuifknop)
                        {
                            data.CreateError(configNode, curNode, "De setting Layout=Schuifknop en KnopTrigger komen niet overeen!", enumSeverity.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the path is not an existing directory. Otherwise it stops at the first
        /// file Images.IsPlaatje accepts and reports an error only if none is found.
        /// </summary>
        private static void CheckDirHasPlaatjes(string pad, XmlElement configNode, CheckData data)
        {
            if (ObraroDirectory.Exists(pad))
            {
                bool dirContainsPlaatjes = false;
                foreach (string file in ObraroDirectory.GetFiles(pad))
                {
                    if (Lib.Images.IsPlaatje(file))
                    {
                        dirContainsPlaatjes = true;
                        break;
                    }   
                }
                if (!dirContainsPlaatjes)
                {
                    data.CreateError(configNode, VoorwerpDef.ndVoorwerp, attVoorwerpPlaatje, "Plaatjes directory zonder plaatjes: " + pad, System.IO.Path.GetFileName(pad), enumSeverity.Error);
                }
            }
        }

        /// <summary>
        /// Counts and registers the images in PlaatjesDir whose base name is TellerPrefix followed
        /// by an integer. Example with prefix geluid_: geluid_0.png and geluid_12.png qualify,
        /// geluid_.png does not because the name must be longer than the prefix, and geluid_a.png
        /// fails the integer test. With an empty prefix, any numerically named image counts.
        /// </summary>
        private static int RegistreerPlaatjes(VoorwerpDef def, CheckData data)
        {
            int result = 0;
            if (def.IsTeller)
            {
                string ext = System.IO.Path.GetExtension(def.PlaatjePad);
                ext = string.IsNullOrEmpty(ext) ? ".png" : ext;
                string tellerPrefix = def.TellerPrefix;
                string[] files = ObraroDirectory.GetFiles(def.PlaatjesDir);
                foreach (string file in files)
                {
                    if (Images.IsPlaatje(file))
                    {
                        string filebasename = Path.GetFileNameWithoutExtension(file);
                        if (filebasename.Length > tellerPrefix.Length)
                        {
                            string part1 = filebasename.Substring(0, tellerPrefix.Length);
                            if (Lib.IsGelijk(tellerPrefix, part1))
                            {
                                string part2 = filebasename.Substring(tellerPrefix.Length);
                                if (XmlHelper.IsInt(part2))
                                {
                                    data.RegisterConfigPad(file, true, false);
                                    result += 1;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs once, at the start of the constructor, before the layout presets.
        /// </summary>
        private void SetStartDefaults()
        {
            if (LastUniqueID > 30000)
            {
                LastUniqueID = 0;
            }
            LastUniqueID += 1;
            UniqueID = LastUniqueID;
            ZichtbaarheidsType = enumPeriode.Altijd;
            ManipuleerbaarheidsType = enumPeriode.Altijd;
            IsLogo = false;
            IsEindeLevelKnop = false;
            IsVolgendeLevelknop = false;
            IsVerdwijnKnop = false;
            IsTelKnop = false;
            IsInactiefResetter = false;
            _breedte = 150;
            _hoogte = 150;
            // Center and orientation are drawn at random. An object whose position comes neither
            // from a preset nor from attributes lands somewhere on the reference screen,
            // differently on each construction.
            _centerX = Lib.RandomFuncs.RandomDouble(0, ScaleHelper.RefSchermBreedte);
            _centerY = Lib.RandomFuncs.RandomDouble(0, ScaleHelper.RefSchermHoogte);
            _deltaX = 0;
            _deltaY = 0;
            Orientation = Lib.RandomFuncs.RandomOrientatie;
            Opacity = 1;
            LaagIndex = "0";
            OmloopTijd = 0;
            CanMove = false;
            CanScale = false;
            CanRotate = false;
            CanPress = false;
            BlokTouch = false;
            TellerStartWaarde = 0;
            TellerStap = 1;
            TellerStapRandom = 0;
            IsTeller = false;
            // Extreme start values for the teller bounds; TellerEind shares int.MinValue with
            // TellerMin, and TellerModulo and TellerDiv also start at int.MinValue.
            TellerMin = int.MinValue;
            TellerEind = int.MinValue;
            TellerMax = int.MaxValue;
            TellerModulo = int.MinValue;
            TellerDiv = int.MinValue;
            TellerID = string.Empty;
            TellerDataPad = string.Empty;
            TellerPrefix = string.Empty;
            KlokInterval = 0;
            PlaatjePad = string.Empty;
            SchuifPlaatjeBovenPad = cSchuifKnopPlaatjeBoven;
            SchuifPlaatjeOnderPad = cSchuifKnopPlaatjeOnder;
            XamlControlFile = string.Empty;
            XamlRangLijstFile = string.Empty;
            AanraakGeluidCode = string.Empty;
            LaatLosGeluidCode = string.Empty;
            KnopActieGeluidCode = string.Empty;
        }

        private void CalcPosities(string centerXDesc, string centerYDesc, string deltaXDesc, string deltaYDesc)
        {   //  Eerste Delta's updaten, anders zijn Center's corrects incorrect.

            // Each value keeps its current one as fallback; the center calls pass the
            // reference-screen width or height where the delta calls pass 0.0.
            _deltaX = XmlHelper.DescToValue(deltaXDesc, _deltaX, false, 0.0, 0.0);
            _deltaY = XmlHelper.DescToValue(deltaYDesc, _deltaY, false, 0.0, 0.0);
            _centerX = XmlHelper.DescToValue(centerXDesc, _centerX, false, 0.0, ScaleHelper.RefSchermBreedte);
            _centerY = XmlHelper.DescToValue(centerYDesc, _centerY, false, 0.0, ScaleHelper.RefSchermHoogte);
        }

        /// <summary>
        /// Fills in a non-positive side from the other side and the image's pixel ratio.
        /// Combinations not handled, such as both zero or zero and negative, keep the parsed
        /// values, and CheckNode then reports a zero size.
        /// </summary>
        private void CalcDimensies(string breedteDesc, string hoogteDesc, string plaatjePad)
        {
            double oldBreedte = _breedte;
            double oldHoogte = _hoogte;
            _breedte = XmlHelper.DescToValue(breedteDesc, _breedte, true, 0.0, 0.0);
            _hoogte = XmlHelper.DescToValue(hoogteDesc, _hoogte, true, 0.0, 0.0);

            if (_breedte <= 0.0 && _hoogte > 0.0)
            {   //  Bepaal Breedte m.b.v. de Hoogte en het plaatje.

                // The width comes from Images.GetBreedte, with the height passed twice.
                BitmapImage tmpStandaardPlaatje = Images.LeesBitmapImage(plaatjePad, -1);
                _breedte = Images.GetBreedte(tmpStandaardPlaatje, _hoogte, _hoogte);
            }
            else if (_breedte > 0.0 && _hoogte <= 0.0)
            {   //  Bepaal Hoogte m.b.v. de Breedte en het plaatje.

                BitmapImage tmpStandaardPlaatje = Images.LeesBitmapImage(plaatjePad, -1);
                if (tmpStandaardPlaatje != null)
                {
                    // Height is the width times pixel height over pixel width. Example: a 200 by
                    // 100 pixel image with width 60 gives 100 / 200 * 60 = 30. Without a readable
                    // image the object becomes square.
                    _hoogte = (((double)tmpStandaardPlaatje.PixelHeight) / ((double)tmpStandaardPlaatje.PixelWidth)) * _breedte; // Verhouding van het plaatje
                }
                else
                {
                    _hoogte = _breedte;
                }
            }
            else if (_breedte < 0.0 && _hoogte < 0.0)
            {   //  Bepalen via het plaatje is geen optie.
                //  De combinatie als die als default gebruikt wordt:

                _breedte = oldBreedte;
                // The restored values are those from before this call, i.e. after the presets. A
                // HoekLogo preset's width and -1 height therefore stay as they are and are not
                // derived further.
                _hoogte = oldHoogte;
            }
        }

        //  Layout
        public string Layout { get; private set; }

        /// <summary>
        /// Public, but the constructor calls it once, before reading the other attributes; another
        /// call reapplies the presets on top of the current state.
        /// </summary>
        public void LeesLayout(XmlElement node)
        {
            Layout = XmlHelper.GetStringAttribute(node, attLayout, string.Empty);
            var tmp = ActionString.Create<enumVoorwerpLayout>(Layout);
            ProcessLayout(tmp);
        }

        /// <summary>
        /// Items apply in order, so a later item overwrites fields set by an earlier one; Geen and
        /// unrecognised items change nothing.
        /// </summary>
        private void ProcessLayout(ActionString layout)
        {
            if (layout != null)
            {
                foreach (var item in layout.Items)
                {
                    if (item.ValueIs(enumVoorwerpLayout.Geen))
                    {
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.SchuifKnop))
                    {
                        SetSchuifKnopDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.HoekLogo))
                    {
                        SetHoekLogoDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.VolgendeLevelKnop))
                    {
                        SetVolgendeLevelKnopDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.GeluidKnop))
                    {
                        SetGeluidKnopDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.ToggleButton))
                    {
                        SetToggleDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.AftelKlok))
                    {
                        SetAftelKlokDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.InactivityResetter))
                    {
                        SetInactivityResetterDefaults(item);
                    }
                    else if (item.ValueIs(enumVoorwerpLayout.SecondenTrigger))
                    {
                        SetSecondenTriggerDefaults(item);
                    }
                }
            }
        }

        /// <summary>
        /// Positional parameters: side, top image, bottom image, layer (default "-1").
        /// </summary>
        private void SetSchuifKnopDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                enumVoorwerpLayoutZijde zijde = item.GetEnumParValue<enumVoorwerpLayoutZijde>(0, enumVoorwerpLayoutZijde.links);
                SetLayoutZijde(zijde);
                // Placeholder width; the constructor later replaces it with twice the height as
                // long as the trigger is still schuifknop.
                _breedte = 1.0;
                SchuifPlaatjeBovenPad = item.GetParValue(1, SchuifPlaatjeBovenPad);
                SchuifPlaatjeOnderPad = item.GetParValue(2, SchuifPlaatjeOnderPad);
                LaagIndex = item.GetParValue(3, "-1");
                KnopTrigger = enumKnopTrigger.schuifknop;
            }
        }

        /// <summary>
        /// Positional parameters: corner, image, width (60), margin (48), opacity (0.5), layer
        /// ("0"). The -1 height lets CalcDimensies derive it from the width and the image ratio.
        /// The corner center plus the inward margin places the logo inside that corner.
        /// </summary>
        private void SetHoekLogoDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                enumVoorwerpLayoutHoek hoek = item.GetEnumParValue<enumVoorwerpLayoutHoek>(0, enumVoorwerpLayoutHoek.linksboven);
                SetLayoutHoek(hoek);
                string plaatjeRelAbsPad = item.GetParValue(1, cPlaatjeLogo);
                PlaatjePad = XmlHelper.GetPadInAbsoluteDir(plaatjeRelAbsPad, PlaatjesDir);
                _breedte = item.GetDoubleParValue(2, 60d);
                _hoogte = -1;
                double marge = item.GetDoubleParValue(3, 48d);
                // Example: rechtsonder with margin 48 puts the center on the bottom-right corner
                // with deltas -48 and -48.
                SetLayoutMarge(marge, hoek);
                Opacity = item.GetDoubleParValue(4, 0.5d);
                LaagIndex = item.GetParValue(5, "0");
            }
        }

        /// <summary>
        /// Positional parameters: image, width (150), Omlooptijd (15). Centers the button, adds the
        /// VolgendeLevel action and makes it visible only under NaIsUitgespeeld.
        /// </summary>
        private void SetVolgendeLevelKnopDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                string plaatjeRelAbsPad = item.GetParValue(0, cPlaatjeVolgendeLevel);
                PlaatjePad = XmlHelper.GetPadInAbsoluteDir(plaatjeRelAbsPad, PlaatjesDir);
                _breedte = item.GetDoubleParValue(1, 150d);
                _hoogte = -1;
                OmloopTijd = item.GetDoubleParValue(2, 15d);
                _centerX = 0.5 * ScaleHelper.RefSchermBreedte;
                _centerY = 0.5 * ScaleHelper.RefSchermHoogte;
                _deltaX = 0;
                _deltaY = 0;
                KnopTrigger = enumKnopTrigger.indrukknop;
                KnopActies = ActionString.AddActie<enumAppActie>(KnopActies, enumAppActie.VolgendeLevel);
                ZichtbaarheidsType = enumPeriode.NaIsUitgespeeld;
                LaagIndex = "-1";
                Orientation = 0;
            }
        }

        /// <summary>
        /// Positional parameters: image prefix and extension (default .png). The object becomes a
        /// pressable counting object with a hidden teller and TellerModulo 2, and its first image
        /// is the prefix followed by 0.
        /// </summary>
        private void SetToggleDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                string plaatjePrefix = item.GetParValue(0, string.Empty);
                string plaatjeEnd = item.GetParValue(1, ".png");
                // Adds a missing dot, so png becomes .png and prefix btn yields btn0.png.
                if (!string.IsNullOrEmpty(plaatjeEnd) && plaatjeEnd.Substring(0, 1) != ".")
                {
                    plaatjeEnd = "." + plaatjeEnd;
                }
                string plaatjeFileName = plaatjePrefix + "0" + plaatjeEnd;
                PlaatjePad = XmlHelper.GetPadInAbsoluteDir(plaatjeFileName, PlaatjesDir);
                TellerPrefix = plaatjePrefix;
                IsTeller = true;
                IsTelKnop = true;
                TellerID = TellerManager.GetNewHiddenTellerID("_toggle_");
                TellerModulo = 2;
                KnopTrigger = enumKnopTrigger.indrukknop;
                _breedte = 48;
                _hoogte = -1;
                LaagIndex = "-1";
            }
        }

        /// <summary>
        /// Single parameter: the image. Uses the shared GeluidVlag teller and derives the teller
        /// prefix from the image name.
        /// </summary>
        private void SetGeluidKnopDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                //  GeluidVlag
                string plaatjeRelAbsPad = item.GetParValue(0, cPlaatjeGeluidKnop);
                PlaatjePad = XmlHelper.GetPadInAbsoluteDir(plaatjeRelAbsPad, PlaatjesDir);
                IsTeller = true;
                TellerID = vwTellerGeluidVlag;
                // Example: geluid_1.png gives the base name geluid_1 and the prefix geluid_; a
                // one-character base name leaves an empty prefix.
                string prefix = Path.GetFileNameWithoutExtension(plaatjeRelAbsPad);
                if (!string.IsNullOrEmpty(prefix))
                {   //  Eindig met "1" (als default). Daar wordt het cijfer van de teller aan geplaakt.
                    //  Als het stilte plaatje evenlang/-breed is dan 'beeld' invisible plaatjes.

                    prefix = prefix.Substring(0, prefix.Length - 1); 
                }
                TellerPrefix = prefix;
                _breedte = 60d;
                _hoogte = -1;
                OmloopTijd = 50;
                _centerX = 0.5 * ScaleHelper.RefSchermBreedte;
                // 72 reference units from the top, centered horizontally.
                _centerY = 72.0;
                _deltaX = 0;
                _deltaY = 0;
                KnopTrigger = enumKnopTrigger.indrukknop;
                KnopActies = ActionString.AddActie<enumAppActie>(KnopActies, enumAppActie.ToggleGeluid);
                LaagIndex = "-1";
            }
        }

        /// <summary>
        /// Positional parameters: start value (60), step (-1), limit (0), optional Xaml file.
        /// Builds a counter with a 1000 interval and a tellerrespons trigger that carries the
        /// EindeLevel action.
        /// </summary>
        private void SetAftelKlokDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                TellerStartWaarde = item.GetIntParValue(0, 60);
                TellerStap = item.GetIntParValue(1, -1);
                int limitWaarde = item.GetIntParValue(2, 0);
                // The direction is inferred from start versus limit, not from the step's sign.
                // Example: 60 and 0 set TellerMin to 0, 0 and 30 set TellerMax to 30, and equal
                // values take the TellerMax branch.
                if (TellerStartWaarde > limitWaarde)
                {   //  Aftellen: Grens is Minimum
                    TellerMin = limitWaarde;
                }
                else
                {   //  Oplopend: Grens is Maximum
                    TellerMax = limitWaarde;
                }
                string tekstFileRelAbsPad = item.GetParValue(3, string.Empty);
                if (!string.IsNullOrEmpty(tekstFileRelAbsPad))
                {
                    XamlControlFile = XmlHelper.GetPadInAbsoluteDir(tekstFileRelAbsPad, PlaatjesDir);
                }
                KlokInterval = 1000;
                TellerID = TellerManager.GetNewHiddenTellerID("_aftelklok_");
                // The Xaml gets the hidden teller ID as its start value; the constructor keeps
                // this unless XamlStartWaarden is given.
                XamlStartWaarden = new string[] { TellerID };
                KnopTrigger = enumKnopTrigger.tellerrespons;
                // Plain assignment, so actions added by earlier layout items are dropped here; the
                // KnopActie attribute is still appended later.
                KnopActies = "EindeLevel";
                LaagIndex = "-1";
                OmloopTijd = 30;
                _breedte = 64;
                _hoogte = -1;
                _centerX = 0.5 * ScaleHelper.RefSchermBreedte;
                _centerY = 0.5 * ScaleHelper.RefSchermHoogte;
                _deltaX = 0;
                _deltaY = 0;
            }
        }

        /// <summary>
        /// Positional parameters: TellerMax (60), then the image (transparent by default). Builds a
        /// screen-sized object flagged IsInactiefResetter with a tellerrespons trigger on a hidden
        /// teller derived from TijdVerstrekenInSec.
        /// </summary>
        private void SetInactivityResetterDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                IsInactiefResetter = true;
                string plaatjeRelAbsPad = item.GetParValue(1, cPlaatjeTrans);
                PlaatjePad = XmlHelper.GetPadInAbsoluteDir(plaatjeRelAbsPad, PlaatjesDir);
                TellerMax = item.GetIntParValue(0, 60);
                TellerID = TellerManager.GetNewHiddenTellerID(vwTellerTijdVerstrekenInSec);
                KnopTrigger = enumKnopTrigger.tellerrespons;
                LaagIndex = "-1";
                _breedte = ScaleHelper.RefSchermBreedte;
                _hoogte = ScaleHelper.RefSchermHoogte;
                _centerX = 0.5 * ScaleHelper.RefSchermBreedte;
                _centerY = 0.5 * ScaleHelper.RefSchermHoogte;
                _deltaX = 0;
                _deltaY = 0;
                Orientation = 0;
            }
        }

        /// <summary>
        /// Same parameters and teller setup as the inactivity preset, but a 50 by 50 object without
        /// the resetter flag, whose raw center x of -100 lies left of the reference screen's 0
        /// edge.
        /// </summary>
        private void SetSecondenTriggerDefaults(ActionStringItem item)
        {
            if (item != null)
            {
                string plaatjeRelAbsPad = item.GetParValue(1, cPlaatjeTrans);
                PlaatjePad = XmlHelper.GetPadInAbsoluteDir(plaatjeRelAbsPad, PlaatjesDir);
                TellerMax = item.GetIntParValue(0, 60);
                TellerID = TellerManager.GetNewHiddenTellerID(vwTellerTijdVerstrekenInSec);
                KnopTrigger = enumKnopTrigger.tellerrespons;
                LaagIndex = "-1";
                _breedte = 50;
                _hoogte = 50;
                _centerX = -100;
                _centerY = 100;
                _deltaX = 0;
                _deltaY = 0;
                Orientation = 0;
            }
        }

        /// <summary>
        /// Places the object at the middle of a screen edge in reference units, with the
        /// orientation advancing by 90 per edge; GetLayoutZijde recognises exactly these
        /// combinations.
        /// </summary>
        private void SetLayoutZijde(enumVoorwerpLayoutZijde zijde)
        {
            if (zijde == enumVoorwerpLayoutZijde.links)
            {
                _centerX = 0;
                _centerY = 0.5 * ScaleHelper.RefSchermHoogte;
                Orientation = 0;
            }
            else if (zijde == enumVoorwerpLayoutZijde.boven)
            {
                _centerX = 0.5 * ScaleHelper.RefSchermBreedte;
                _centerY = 0;
                Orientation = 90;
            }
            else if (zijde == enumVoorwerpLayoutZijde.rechts)
            {
                _centerX = ScaleHelper.RefSchermBreedte;
                _centerY = 0.5 * ScaleHelper.RefSchermHoogte;
                Orientation = 180;
            }
            else if (zijde == enumVoorwerpLayoutZijde.onder)
            {
                _centerX = 0.5 * ScaleHelper.RefSchermBreedte;
                _centerY = ScaleHelper.RefSchermHoogte;
                Orientation = 270;
            }
        }

        /// <summary>
        /// Places the center on a corner with a diagonal orientation; SetLayoutMarge then supplies
        /// the inward deltas for the same corner.
        /// </summary>
        private void SetLayoutHoek(enumVoorwerpLayoutHoek hoek)
        {
            if (hoek == enumVoorwerpLayoutHoek.linksboven)
            {
                _centerX = 0;
                _centerY = 0;
                Orientation = 135;
            }
            else if (hoek == enumVoorwerpLayoutHoek.rechtsboven)
            {
                _centerX = ScaleHelper.RefSchermBreedte;
                _centerY = 0;
                Orientation = 225;
            }
            else if (hoek == enumVoorwerpLayoutHoek.rechtsonder)
            {
                _centerX = ScaleHelper.RefSchermBreedte;
                _centerY = ScaleHelper.RefSchermHoogte;
                Orientation = 315;
            }
            else if (hoek == enumVoorwerpLayoutHoek.linksonder)
            {
                _centerX = 0;
                _centerY = ScaleHelper.RefSchermHoogte;
                Orientation = 45;
            }
        }

        /// <summary>
        /// The signs make the deltas point into the screen from the chosen corner; the margin lives
        /// in the deltas, not the center.
        /// </summary>
        private void SetLayoutMarge(double marge, enumVoorwerpLayoutHoek hoek)
        {
            if (hoek == enumVoorwerpLayoutHoek.linksboven)
            {
                _deltaX = marge;
                _deltaY = marge;
            }
            else if (hoek == enumVoorwerpLayoutHoek.rechtsboven)
            {
                _deltaX = (-1) * marge;
                _deltaY = marge;
            }
            else if (hoek == enumVoorwerpLayoutHoek.rechtsonder)
            {
                _deltaX = (-1) * marge;
                _deltaY = (-1) * marge;
            }
            else if (hoek == enumVoorwerpLayoutHoek.linksonder)
            {
                _deltaX = marge;
                _deltaY = (-1) * marge;
            }
        }

        /// <summary>
        /// Inverse of SetLayoutZijde using exact double comparison; any other combination,
        /// including an offset center, yields geen.
        /// </summary>
        public static enumVoorwerpLayoutZijde GetLayoutZijde(double centerX, double centerY, double orientation)
        {
            var result = enumVoorwerpLayoutZijde.geen;
            if (centerX == 0 && centerY == 0.5 * ScaleHelper.RefSchermHoogte && orientation == 0)
            {
                result = enumVoorwerpLayoutZijde.links;
            }
            else if (centerX == 0.5 * ScaleHelper.RefSchermBreedte && centerY == 0 && orientation == 90)
            {
                result = enumVoorwerpLayoutZijde.boven;
            }
            else if (centerX == ScaleHelper.RefSchermBreedte && centerY == 0.5 * ScaleHelper.RefSchermHoogte && orientation == 180)
            {
                result = enumVoorwerpLayoutZijde.rechts;
            }
            else if (centerX == 0.5 * ScaleHelper.RefSchermBreedte && centerY == ScaleHelper.RefSchermHoogte && orientation == 270)
            {
                result = enumVoorwerpLayoutZijde.onder;
            }
            return result;
        }

        //  KnopTrigger
        public enumKnopTrigger KnopTrigger { get; private set; }

        /// <summary>
        /// Tests on KnopTrigger; LeesKnopTrigger passes them as fallbacks when reading the legacy
        /// flags.
        /// </summary>
        public bool IsSchuifKnop
        {
            get { return (KnopTrigger == enumKnopTrigger.schuifknop); }
        }

        public bool IsIndrukKnop
        {
            get { return (KnopTrigger == enumKnopTrigger.indrukknop); }
        }

        public bool IsAanraakKnop
        {
            get { return (KnopTrigger == enumKnopTrigger.aanraakknop); }
        }

        public bool IsTellerKnop
        {
            get { return (KnopTrigger == enumKnopTrigger.tellerrespons); }
        }
        
        #region Checks

        /// <summary>
        /// Returns an empty string in every case and reports problems only through data. It
        /// searches the whole document, from the node, for an InvoerPad element whose InvoerPadID
        /// equals the value placed between single quotes in the XPath.
        /// </summary>
        public static string CheckInvoerPadID(XmlElement voorwerpNode, MetaAtribNode attrib, CheckData data)
        {
            string result = string.Empty;
            if (voorwerpNode != null)
            {
                string invPadID = XmlHelper.GetStringAttribute(voorwerpNode, attInvoerPadID, "");
                if (!string.IsNullOrEmpty(invPadID))
                {
                    string xPath = "//InvoerPad[@InvoerPadID='" + invPadID + "']";
                    int count = voorwerpNode.SelectNodes(xPath).Count;
                    if (count == 0)
                    {
                        data.CreateError(voorwerpNode, attrib, "Geen invoerpad gevonden voor dit ID.", invPadID, enumSeverity.Error);
                    }
                }   
            }
            return result;
        }

        /// <summary>
        /// Each '|' segment must be a known trigger keyword, optionally followed by a bracketed
        /// argument. Example: knop[deur] passes when some Voorwerp has AniCode deur. knop[] fails
        /// as empty, knop[deur fails for lacking the closing bracket, and an argument on any
        /// keyword other than knop or eindeAnimatie fails. Empty segments are skipped.
        /// </summary>
        public static string CheckAniTrigger(XmlElement voorwerpNode, MetaAtribNode attrib, CheckData data)
        {
            string result = string.Empty;
            if (voorwerpNode != null)
            {
                string xmlAttVal = XmlHelper.GetStringAttribute(voorwerpNode, attrib.AttribuutName, "");
                if (!string.IsNullOrEmpty(xmlAttVal))
                {
                    char[] seps = new[] { '|' };
                    string[] trigSplit = xmlAttVal.Split(seps);
                    for (int i = 0; i < trigSplit.Length; ++i)
                    {
                        string trigger = trigSplit[i];
                        if (!string.IsNullOrEmpty(trigger))
                        {
                            enumAniTrigger? trigEnum = GetAniTriggerEnum(trigger);
                            if (!trigEnum.HasValue)
                            {
                                data.CreateError(voorwerpNode, attrib, "Trigger " + Lib.Kootjes(trigger) + " is niet geldig", xmlAttVal, enumSeverity.Error);
                            }
                            else
                            {
                                string trigEnumStr = trigEnum.Value.ToString().Trim();
                                // A segment longer than its keyword means an argument follows;
                                // since the keyword is the text before '[', the remainder always
                                // starts with '['.
                                if (trigEnumStr.Length < trigger.Length)
                                {
                                    string trigRest = trigger.Substring(trigEnumStr.Length);
                                    if (trigRest[0] != '[' || trigRest[trigRest.Length - 1] != ']')
                                    {
                                        data.CreateError(voorwerpNode, attrib, "Argument van de trigger " + Lib.Kootjes(trigger) + " staat niet tussen blokhaken [].", xmlAttVal, enumSeverity.Error);
                                    }
                                    else if (trigRest.Length == 2)
                                    {
                                        data.CreateError(voorwerpNode, attrib, "Leeg trigger argument niet toegestaan. ", xmlAttVal, enumSeverity.Error);
                                    }
                                    else
                                    {
                                        trigRest = trigRest.Substring(1, trigRest.Length - 2);
                                        // Brackets are removed first, so the AniCode lookup
                                        // receives only the inner text.
                                        if (!new[] { enumAniTrigger.knop, enumAniTrigger.eindeAnimatie }.Contains(trigEnum.Value))
                                        {
                                            data.CreateError(voorwerpNode, attrib, "Het keyword " + Lib.Kootjes(trigEnumStr) + " kan geen argument hebben.", xmlAttVal, enumSeverity.Error);
                                        }
                                        else if (!AniCodeBestaat(voorwerpNode, trigRest))
                                        {
                                            data.CreateError(voorwerpNode, attrib, "Er bestaat geen voorwerp met AniCode " + Lib.Kootjes(trigRest) + ".", xmlAttVal, enumSeverity.Error);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }   
            }
            return result;
        }

        /// <summary>
        /// Searches the whole document, from the node, for any Voorwerp element with this AniCode;
        /// the code is passed through Lib.Kootjes to form the XPath value.
        /// </summary>
        private static bool AniCodeBestaat(XmlElement voorwerpNode, string aniCode)
        {
            string xPath = "//" + VoorwerpDef.ndVoorwerp + "[@" + VoorwerpDef.attAniCode + "=" + Lib.Kootjes(aniCode) + "]";
            return voorwerpNode.SelectNodes(xPath).Count > 0;
        }

        /// <summary>
        /// Cuts the argument off at the first '[' and compares the rest with every enumAniTrigger
        /// name through Lib.IsGelijk; null means no match, and when several match the last one
        /// wins.
        /// </summary>
        private static enumAniTrigger? GetAniTriggerEnum(string trigger)
        {
            enumAniTrigger? result = null;
            if (!string.IsNullOrEmpty(trigger))
            {
                string trigGeenArg = trigger;
                int trigArgPos = trigger.IndexOf('[');
                if (trigArgPos > -1)
                {
                    trigGeenArg = trigGeenArg.Substring(0, trigArgPos);
                }
                foreach (var val in Enum.GetValues(typeof(enumAniTrigger)))
                {
                    string valStr = val.ToString();
                    if (Lib.IsGelijk(valStr, trigGeenArg))
                    {
                        result = (enumAniTrigger)val;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a message, empty when fine. A Schuif button may lack its main image, and an
        /// object with an Xaml control is not checked further; any other object needs an existing
        /// image file.
        /// </summary>
        public static string CheckVoorwerpPlaatjeBestaat(XmlNode node, string dir)
        {
            string result = string.Empty;
            XmlElement voorwerpEl = node as XmlElement;
            if (voorwerpEl == null)
            {
                result = "Kon voorwerp niet creeren.";
            }
            else
            {
                var voorwerpDef = new VoorwerpDef(voorwerpEl);
                bool heeftensluitendeschuifknop = voorwerpDef.PlaatjePad == null || voorwerpDef.PlaatjePad == string.Empty;
                if (heeftensluitendeschuifknop && voorwerpDef.IsSchuifKnop)
                {   //  SchuifKnop bestaat uit hoofdplaatje plus 2 laag-plaatjes.
                    //  Voorwerpplaatje mag dus ook leeg zijn.
                }
                else if (string.IsNullOrEmpty(voorwerpDef.XamlControlFile))
                {
                    if (voorwerpDef.PlaatjePad == null || voorwerpDef.PlaatjePad == string.Empty)
                    {
                        result = "Geen plaatje ....";
                    }
                    else if (!ObraroFile.Exists(voorwerpDef.PlaatjePad))
                    {
                        result = "Bestand niet gevonden: " + voorwerpDef.PlaatjePad;
                    }
                    else
                    {
                        if ((voorwerpDef.Hoogte < 0) && (voorwerpDef.Breedte < 0))
                        {
                            result = "Hoogte en breedte mogen niet BEIDEN 0 zijn.";
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a message when the image follows a counter (IsTeller) but no TellerSoort ID is
        /// set.
        /// </summary>
        public static string CheckIsTeller(XmlNode node, string dir)
        {
            string result = string.Empty;
            XmlElement voorwerpEl = node as XmlElement;
            if (voorwerpEl == null)
            {
                result = "Kon voorwerp niet creeren.";
            }
            else
            {
                var voorwerpDef = new VoorwerpDef(voorwerpEl);
                if (voorwerpDef.IsTeller && (voorwerpDef.TellerID == string.Empty || voorwerpDef.TellerID == null))
                {
                    result = "Als het voorwerpplaatje gevuld wordt op basis van een teller is, dan mag de TellerSoort (= teller ID) niet leeg zijn.";
                }
            }
            return result;
        }

        /// <summary>
        /// A counting object must have an indrukknop, aanraakknop or schuifknop trigger, and may
        /// not also have the tellerrespons trigger.
        /// </summary>
        public static string CheckIsTelKnop(XmlNode node, string dir)
        {
            string result = string.Empty;
            XmlElement voorwerpEl = node as XmlElement;
            if (voorwerpEl == null)
            {
                result = "Kon voorwerp niet creeren.";
            }
            else
            {
                var voorwerpDef = new VoorwerpDef(voorwerpEl);
                if (voorwerpDef.IsTelKnop && !voorwerpDef.IsIndrukKnop && !voorwerpDef.IsAanraakKnop && !voorwerpDef.IsSchuifKnop)
                {
                    result = "Als d.m.v. het voorwerp de teller gewijzigd moet worden, dan moet het voorwerp een knop zijn (d.w.z. indrukknop, aanraakknop of schuifknop moeten true zijn)";
                }
                else if (voorwerpDef.IsTelKnop && voorwerpDef.IsTellerKnop)
                {
                    result = "Een voorwerp kan niet tegelijkertijd een teller wijzigen EN op een wijziging van die teller actie ondernemen: Dus IsTellerKnop en IsTelKnop kunnen niet beiden true zijn.";
                }
            }
            return result;
        }

        /// <summary>
        /// Parses the attribute as app actions and lists, comma-separated, each one found in
        /// cVoorwerpAfhankelijkeKnopActies. The return value is always empty; errors go to data.
        /// </summary>
        public static string CheckVoorwerpAfhankelijkeKnopActies(XmlElement configNode, MetaAtribNode attrib, CheckData data)
        {
            string result = string.Empty;
            if (configNode != null)
            {
                var tmpExcludeLijst = cVoorwerpAfhankelijkeKnopActies;
                var xmlAttVal = XmlHelper.GetStringAttribute(configNode, attrib.AttribuutName, "");
                var tmpActStr = ActionString.Create<enumAppActie>(xmlAttVal);
                // Deferred query: Count and string.Join each enumerate it again.
                var misbruikAct = from x in tmpActStr.Items
                                  let actValue = (enumAppActie)x.ActionValue
                                  where tmpExcludeLijst.Contains(actValue)
                                  select actValue;
                if (misbruikAct.Count() > 0)
                {
                    string error = "De volgende knopacties kunnen alleen gebruikt op voorwerpen: " + string.Join(", ", misbruikAct); 
                    data.CreateError(configNode, attrib, error, xmlAttVal, enumSeverity.Error);
                }
            }
            return result;
        }
        #endregion Checks

        //  KnopActies
        public string KnopActies { get; private set; }
        /// <summary>
        /// Both flags start false in SetStartDefaults and are derived at the end of LeesKnopActies
        /// from the combined actions.
        /// </summary>
        public bool IsEindeLevelKnop { get; private set; }
        public bool IsVolgendeLevelknop { get; private set; }

        /// <summary>
        /// Builds KnopActies in three steps: the preset actions, then the KnopActie attribute
        /// appended, then each legacy attribute translated. A present legacy boolean adds its
        /// action when true and removes it when false, so an explicit false can strip an action
        /// that a preset or KnopActie added. Finally the VolgendeLevel and EindeLevel flags are
        /// derived from the result.
        /// </summary>
        private void LeesKnopActies(XmlNode element)
        {   //  Lijkt op dit moment op LeesLayout(..).

            string knopActDefVal = XmlHelper.GetStringAttribute(element, attKnopActie, string.Empty); // voorwerp specifiek
            KnopActies = ActionString.Concat(KnopActies, knopActDefVal); // boven op wat al in de layout stond.

            if (XmlHelper.HasAttribute(element, attIsVolgendeLevelknop))
            {
                bool isVolgendeLevelKnop = XmlHelper.GetBoolAttributeValue(element, attIsVolgendeLevelknop, IsVolgendeLevelknop);
                SetKnopBoolActie(isVolgendeLevelKnop, enumAppActie.VolgendeLevel);
            }
            if (XmlHelper.HasAttribute(element, attIsEindeLevelKnop))
            {
                bool isEindeLevelKnop = XmlHelper.GetBoolAttributeValue(element, attIsEindeLevelKnop, IsEindeLevelKnop);
                SetKnopBoolActie(isEindeLevelKnop, enumAppActie.EindeLevel);
            }
            if (XmlHelper.HasAttribute(element, attHerhalingID))
            {
                string herhalingID = XmlHelper.GetStringAttribute(element, attHerhalingID, string.Empty);
                AddKnopActie(enumAppActie.VolgendeHerhalingID, new[] { herhalingID });
            }
            if (XmlHelper.HasAttribute(element, attIsSluitknop))
            {
                bool isSluitknop = XmlHelper.GetBoolAttributeValue(element, attIsSluitknop, false);
                SetKnopBoolActie(isSluitknop, enumAppActie.SluitApp);
            }
            if (XmlHelper.HasAttribute(element, attResetTeller))
            {
                bool resetTeller = XmlHelper.GetBoolAttributeValue(element, attResetTeller, false);
                SetKnopBoolActie(resetTeller, enumAppActie.ResetTeller);
            }
            // Only adds: true adds ResetTeller with the argument *, and false does nothing.
            if (XmlHelper.HasAttribute(element, attResetAllTellers))
            {
                bool resetAllTellers = XmlHelper.GetBoolAttributeValue(element, attResetAllTellers, false);
                if (resetAllTellers)
                {
                    AddKnopActie(enumAppActie.ResetTeller, new[] { "*" });
                }
            }
            if (XmlHelper.HasAttribute(element, attReleaseBijIndrukken))
            {
                bool releaseBijIndrukken = XmlHelper.GetBoolAttributeValue(element, attReleaseBijIndrukken, false);
                SetKnopBoolActie(releaseBijIndrukken, enumAppActie.Release);
            }
            if (XmlHelper.HasAttribute(element, attMoeilijkheidsgraad))
            {
                // Turned into a WijzigMoeilijkheidsGraad action with the number as text, with -1
                // as the reader's fallback.
                int moeilijkheidsgraad = XmlHelper.GetIntAttributeValue(element, attMoeilijkheidsgraad, -1);
                AddKnopActie(enumAppActie.WijzigMoeilijkheidsGraad, new[] { moeilijkheidsgraad.ToString() });
            }
            if (XmlHelper.HasAttribute(element, attIsStopKlokKnop))
            {
                bool isStopKlokKnop = XmlHelper.GetBoolAttributeValue(element, attIsStopKlokKnop, false);
                SetKnopBoolActie(isStopKlokKnop, enumAppActie.StopKlok);
            }
            if (XmlHelper.HasAttribute(element, attIsGeluidVlagKnop))
            {
                bool isGeluidVlagKnop = XmlHelper.GetBoolAttributeValue(element, attIsGeluidVlagKnop, false);
                SetKnopBoolActie(isGeluidVlagKnop, enumAppActie.ToggleGeluid);
            }
            if (XmlHelper.HasAttribute(element, attPadToExe))
            {
                string padToExe = XmlHelper.GetStringAttribute(element, attPadToExe, string.Empty);
                AddKnopActie(enumAppActie.StartApp, new[] { padToExe });
            }
            // An empty LogDataPad adds nothing.
            if (XmlHelper.HasAttribute(element, attLogDataPad))
            {
                string logDataPad = XmlHelper.GetStringAttribute(element, attLogDataPad, string.Empty);
                if (logDataPad != string.Empty)
                {
                    AddKnopActie(enumAppActie.LogDataPad, new[] { logDataPad });
                }
            }
            // The flags are read back from the finished action string, so preset, attribute and
            // legacy sources all count.
            IsVolgendeLevelknop = GetFlowActieVlag(KnopActies, enumAppActie.VolgendeLevel);
            IsEindeLevelKnop = GetFlowActieVlag(KnopActies, enumAppActie.EindeLevel);
        }

        /// <summary>
        /// Returns the first argument of the last VolgendeHerhalingID action, or an empty string
        /// when there is none.
        /// </summary>
        public string GetNewHerhalingID()
        {
            string result = string.Empty;
            if (KnopActies != null)
            {
                ActionString knopActies = ActionString.Create<enumAppActie>(KnopActies);
                ActionStringItem item = knopActies.GetLastItem(enumAppActie.VolgendeHerhalingID);
                if (item != null)
                {
                    result = item.GetParValue(0, string.Empty);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the second argument of the first VolgendeLevel action that has a non-empty one;
        /// later items are ignored once a value is found.
        /// </summary>
        public string GetTellerVeldForID()
        {
            string result = string.Empty;
            if(KnopActies != null)
            {
                var knopActies = ActionString.Create<enumAppActie>(KnopActies);
                var items = knopActies.Items.Where(x => x.ValueIs(enumAppActie.VolgendeLevel));
                foreach (var item in items)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = item.GetParValue(1, string.Empty);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the combined KnopActies, preset and translated legacy actions included, back to
        /// the KnopActie attribute; the legacy attributes stay on the element. Building the
        /// definition has the usual construction side effects.
        /// </summary>
        public static void LeesEnSchrijfKnopActies(XmlElement element)
        {
            if (element != null)
            {
                var def = new VoorwerpDef(element);
                string knopActies = def.KnopActies;
                element.SetAttribute(attKnopActie, knopActies);
            }
        }

        /// <summary>
        /// True adds the action and false removes it, both through ActionString on the string form
        /// of KnopActies.
        /// </summary>
        private void SetKnopBoolActie(bool value, enumAppActie actie)
        {
            if (value)
            {
                KnopActies = ActionString.AddActie<enumAppActie>(KnopActies, actie);    
            }
            else
            {
                KnopActies = ActionString.RemoveActie<enumAppActie>(KnopActies, actie);
            }
        }

        private void AddKnopActie(enumAppActie actie, string[] pars)
        {
            KnopActies = ActionString.AddActie<enumAppActie>(KnopActies, actie, pars);   
        }

        /// <summary>
        /// True when any item of the parsed string carries the given action; a null parse result
        /// gives false.
        /// </summary>
        private bool GetFlowActieVlag(string actieString, enumAppActie actie)
        {
            bool result = false;
            ActionString tmp = ActionString.Create<enumAppActie>(actieString);
            if (tmp != null)
            {
                foreach (var item in tmp.Items)
                {
                    if (item.ActionValue == (int)actie)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        //  Obsolete        
        private void LeesKnopTrigger(XmlNode element)
        {
            // Each legacy flag is read with the current trigger state as fallback, and only a true
            // result changes the trigger, so a false flag never clears a preset trigger. Later
            // flags win over earlier ones, and the KnopTrigger attribute on the last line wins
            // over all. Example: IsSchuifknop and IsIndrukknop both true end as indrukknop.
            KnopTrigger = (XmlHelper.GetBoolAttributeValue(element, attIsSchuifknop, IsSchuifKnop)) ? enumKnopTrigger.schuifknop : KnopTrigger;
            KnopTrigger = (XmlHelper.GetBoolAttributeValue(element, attIsIndrukknop, IsIndrukKnop)) ? enumKnopTrigger.indrukknop : KnopTrigger;
            KnopTrigger = (XmlHelper.GetBoolAttributeValue(element, attIsAanraakKnop, IsAanraakKnop)) ? enumKnopTrigger.aanraakknop : KnopTrigger;
            KnopTrigger = (XmlHelper.GetBoolAttributeValue(element, attIsTellerKnop, IsTellerKnop)) ? enumKnopTrigger.tellerrespons : KnopTrigger;
            KnopTrigger = XmlHelper.GetEnumValue<enumKnopTrigger>(element, attKnopTrigger, KnopTrigger);
        }

        //  BackwardsCompatible:
        public static void LeesEnSchrijfKnopTrigger(XmlElement element)
        {
            // Writes the resolved trigger name, such as indrukknop, to the KnopTrigger attribute,
            // so a trigger from legacy flags or presets becomes explicit; the legacy flags are not
            // removed.
            if (element != null)
            {
                var def = new VoorwerpDef(element);
                var trigger = def.KnopTrigger;
                element.SetAttribute(attKnopTrigger, trigger.ToString());     
            }
        }
    }
}
