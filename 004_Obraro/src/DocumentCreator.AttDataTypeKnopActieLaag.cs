/*
 * Builds part of an HTML manual for a game's config file by adding elements to an XmlElement tree
 * through HtmlHelper and the AddLinkTo* helpers. Each method creates its own div under the parent
 * it is given and writes Dutch prose into it. Cross-reference links go to other sections,
 * paragraphs, datatypes, attributes and action keywords. The sound and button-action sections
 * first fill a list of attribute nodes from appInfo.ConfigRoot, then hand that list to
 * WriteUseLocaties. The layer section numbers the layers it is given by their position in the
 * list. Within each method, the order of the calls is the order of the output.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        #region DataTypes

        /// <summary>
        /// Wat is een dataType.
        /// </summary>
        public static void WriteSectieAttDataType(XmlElement parentHoofdStuk, MetaAppInfo appInfo) {
            // All text for this section goes into one new div under the chapter element. Each call
            // appends to that div, so moving a call moves its sentence in the generated page.
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "Elk attribuut in de configfile heeft een (custom) datatype.", true);

            // A sentence that contains a link is built in three steps: the text before the link,
            // the link, then the closing text. The link therefore lands inside the sentence.
            HtmlHelper.AddTekst(div, "Een alfabetische lijst van alle datatypen vind je in dit ");
            // The first argument is the visible link text and the enum value picks the target
            // section. The wording can change without changing the target.
            AddLinkToSectie(div, "overzicht", enumMetaSectie.OverzichtDataTypes);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De config-file biedt uitgebreide configuratie mogelijkheden.", true);
            HtmlHelper.AddTekst(div, "De prijs voor deze flexibiliteit is complexiteit.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Deze complexiteit wordt deels ondervangen door het beperken en ondersteunen van de verschillende attribuutwaarden in de config-file door het gebruik van datatypen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De attribuut datatypen maken het o.a. mogelijk om: ", true);

            // Each bullet has the same parts: one tab of indent, a literal "*) " marker, a link to
            // a paragraph in the tools chapter, then the rest of the sentence.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een ");
            AddLinkToParagraaf(div, "xml-schema", enumMetaParTools.Schema);
            HtmlHelper.AddTekst(div, " voor de config-file te genereren.", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een geautomatiseerde ");
            AddLinkToParagraaf(div, "controle", enumMetaParTools.Check);
            HtmlHelper.AddTekst(div, " op de config-file uit te voeren.", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een gedetailleerde ");
            AddLinkToParagraaf(div, "beschrijving", enumMetaParTools.Documentatie);
            HtmlHelper.AddTekst(div, " van de config samen te stellen.", true);

            HtmlHelper.AddLineBreak(div);
        } //end method: WriteSectieAttDataType



        #endregion datatypes


        #region specific attribuutgroepen
        //-----------------------------------------------------------------------
        /// <summary>
        /// Schrijft een attribuutsectie met geluiden.
        /// </summary>
        private static void WriteSectieAttGeluidCall(XmlElement parent, MetaAppInfo appInfo) {
            // The list starts empty and is filled by LeesAttribsFromDataType with the config
            // attributes whose datatype is GeluidCode, searched from the config root. The list is
            // only read by WriteUseLocaties further down, so it must be filled before that call.
            List<MetaAtribNode> atnNodes = new List<MetaAtribNode>();

            LeesAttribsFromDataType(atnNodes, appInfo.ConfigRoot, enumAttType.GeluidCode);


            // The div is created after the attributes are read, but nothing in between depends on
            // it. Only the order of the text appended to the div matters for the output.
            XmlElement div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            // The link text is the enum member's name from ToString(), so renaming GeluidCode
            // changes both the visible text and the datatype target.
            AddLinkToDataType(div, enumAttType.GeluidCode.ToString(), enumAttType.GeluidCode);
            HtmlHelper.AddTekst(div, " definieren een geluid dat afgespeeld moet worden.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De ");
            // There are two links in one sentence, one to the sound definitions and one to the
            // scope section. They follow the same text, link, text pattern, with only the final
            // text ending the sentence.
            AddLinkToSectie(div, "defintie", enumMetaSectie.Geluiden);
            HtmlHelper.AddTekst(div, " van het geluid wordt op ");
            AddLinkToSectie(div, "rootniveau", enumMetaSectie.Scope);
            HtmlHelper.AddTekst(div, " gedefinieerd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De gebeurtenis die maakt dat het geluid wordt afgespeeld, is bepaald in de programma logica.", true);
            HtmlHelper.AddTekst(div, "De naam van het attribuut is vaak afgeleid van deze gebeurtenis. De documentatie licht deze verder toe.", true);
            HtmlHelper.AddLineBreak(div);

            // appInfo.WerkNaam is joined into the sentence, so the paragraph names the game whose
            // config is being documented.
            HtmlHelper.AddTekst(div, "Bij het " + appInfo.WerkNaam + " definieren de volgende attributen (de aanroep van) een geluid bij een gebeurtenis:", true);
            HtmlHelper.AddLineBreak(div);

            //-----------------------------------------------------
            HtmlHelper.AddLineBreak(div);
            // WriteUseLocaties writes where each collected GeluidCode attribute occurs in the
            // config. How an empty list is shown, when the config has no such attributes, is
            // decided by that method.
            WriteUseLocaties(div, atnNodes);
            //-----------------------------------------------------

            //specifieke geluiden.
            HtmlHelper.AddLineBreak(div);
            // The four main sounds are written as fixed links rather than taken from atnNodes.
            // Adding or renaming a main sound needs a change here.
            HtmlHelper.AddBoldTekst(div, "Hoofdgeluiden.", true);
            HtmlHelper.AddTekst(div, "Ieder spel kent vier hoofdgeluiden. Welke dit zijn wordt op herhaling-niveau vastgelegd.", true);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            // The arguments are display text, node name and attribute name. The node and attribute
            // names are plain strings, so the compiler does not check them against the config
            // definitions.
            AddLinkToAttribuut(div, "Begin-animatie-geluid", "ndHerhaling", "BeginAnimatieGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt tijdens de beginanimatie.", true);


            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToAttribuut(div, "Achtergrond-geluid", "ndHerhaling", "AchtergrondGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt tijdens het spel (type = repeat!).", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToAttribuut(div, "Level-completed-geluid", "ndHerhaling", "LevelCompletedGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt, zodra level uitgespeeld is.", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToAttribuut(div, "Eind-animatie-geluid", "ndHerhaling", "EindAnimatieGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt tijdens de eindanimatie.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie hoofdstuk over ");
            // This points to the level-phase chapter instead of repeating when each main sound
            // plays, so this section only lists the four attributes.
            AddLinkToSectie(div, "levelfases", enumMetaSectie.LevelFasen);
            HtmlHelper.AddTekst(div, " voor een beschrijving wanneer welk hoofdgeluid gespeeld wordt.", true);

            HtmlHelper.AddLineBreak(div);



            HtmlHelper.AddLineBreak(div);

        } //end method: WriteSectieAttGeluidCall

        //-----------------------------------------------------------------------
        /// <summary>
        /// Schrijft een attribuutsectie over de knopactie.
        /// </summary>
        private static void WriteSectieAttKnopActie(XmlNode parentHoofdStuk, MetaAppInfo appInfo) {
            // This collects every config attribute holding an action string of type "AppActies".
            // The same literal is used for the link further down, and the two must stay equal for
            // the text to describe the attributes that were found.
            List<MetaAtribNode> atnNodes = new List<MetaAtribNode>();

            LeesAttribsFromActionString(atnNodes, appInfo.ConfigRoot, "AppActies");


            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(div);
            //-----------------------------------------------------
            HtmlHelper.AddBoldTekst(div, "Inleiding.", true);
            HtmlHelper.AddTekst(div, "Een knopactie, is een reeks opdrachten die uitgevoerd moet worden na het indrukken van een knop (of aanverwante trigger).", true);
            HtmlHelper.AddTekst(div, "Knopacties zijn geimplementeerd als ");
            AddLinkToSectie(div, "actionstrings", enumMetaSectie.ActionStrings);
            HtmlHelper.AddTekst(div, " van het type ");
            // Display text and action-string name are both "AppActies", so the link reads exactly
            // like the type name it points to.
            AddLinkToActionStringName(div, "AppActies", "AppActies");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldTekst(div, "Config locaties.", true);
            HtmlHelper.AddTekst(div, "Knopacties kunnen op de volgende plekken in de config gedefinieerd worden.", true);

            HtmlHelper.AddLineBreak(div);
            //-----------------------------------------------------
            WriteUseLocaties(div, atnNodes);
            //-----------------------------------------------------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Voorwerp afhankelijke knopacties.", true);
            HtmlHelper.AddTekst(div, "Knopacties zijn ontwikkeld voor voorwerpen.", true);
            HtmlHelper.AddTekst(div, "In een latere fase zijn ze ook toegepast op andere plekken zoals de PopUpImages.", true);
            HtmlHelper.AddTekst(div, "Er zijn echter knopacties die niet zonder voorwerp kunnen.", true);
            HtmlHelper.AddTekst(div, "Bijvoorbeeld de knopactie die de op het voorwerp gedefinieerde spelbellen start.", true);
            HtmlHelper.AddTekst(div, "Deze kleine set knopacties MAG niet buiten het voorwerp gebruikt worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit zijn de voorwerpafhankelijke knopacties:", true);
            //-----------------------------------------------------
            foreach (enumAppActie actie in VoorwerpDef.cVoorwerpAfhankelijkeKnopActies) {
                string tekst = actie.ToString();

                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "*) ");
                // The enum name serves as both link text and keyword, within the "AppActies"
                // action-string type. For example, a member named X produces the bullet "*) X."
                // linked to keyword X.
                AddLinkToActionStringKeyWord(div, tekst, "AppActies", tekst);
                HtmlHelper.AddTekst(div, ".", true);
            } //end loop



            //-----------------------------------------------------
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Syntax.", true);
            HtmlHelper.AddTekst(div, "De uit te voeren opdrachten worden geschreven als een pipe-delimmited string van commando's.", true);
            HtmlHelper.AddTekst(div, "Zie: ");
            // The link text is built from the title of the same section it links to, so the text
            // cannot drift from the target's real title.
            AddLinkToSectie(div, "hoofdstuk " + GetSectieTitel(enumMetaSectie.ActionStrings), enumMetaSectie.ActionStrings);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            // VbStart returns an example block. The title, explanation, code and notes below are
            // all passed vblok and so appear inside it. The line breaks afterwards are passed div
            // again, which places them after the example.
            XmlElement vblok = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vblok, "Voorbeeld: knopactie.");
            HtmlHelper.AddTekst(vblok, "Deze knopactie wordt gebruikt om naar het level te springen met het ID dat gelijk is aan de inhoud van het 2e veld van de teller 'flowvar'.", true);

            // This is a verbatim string: each doubled quote becomes one literal quote character.
            // The leading newline and indentation are part of the code text given to VbCode. The
            // example holds two commands separated by a pipe, and only the first takes a parameter
            // (flowvar[2]).
            HtmlHelper.VbCode(vblok, @"
            ""TellerVeldNaarVolgendeHerhalingID(flowvar[2])|VolgendeLevel""
");

            HtmlHelper.AddTekst(vblok, "Deze knopactie bestaat uit twee commando's of subacties: 'TellerVeldNaarVolgendeHerhalingID' en 'VolgendeLevel'", true);
            HtmlHelper.AddTekst(vblok, "De aanroep van het commando TellerVeldNaarVolgendeHerhalingID wordt 1 parameter waarde meegegeven: flowvar[2]", true);
            HtmlHelper.AddTekst(vblok, "De aanroep van het commando VolgendeLevel wordt geen parameter waarde meegegeven.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Toepassingen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Knopacties worden gebruikt voor 'GOTO-commando's:", true);
            // Each WriteKnopActieRegel call writes one bullet. Unlike the object-dependent list,
            // these groups are chosen by hand, so an enumAppActie member missing from these calls
            // is not mentioned in this overview.
            WriteKnopActieRegel(div, enumAppActie.EindeLevel, "forceer level-einde.");
            WriteKnopActieRegel(div, enumAppActie.VolgendeLevel, "forceer level-overgang.");
            WriteKnopActieRegel(div, enumAppActie.SluitApp, "forceer applicatie-einde.");
            WriteKnopActieRegel(div, enumAppActie.StartApp, "Start een externe applicatie.");

            //level sturing.
            HtmlHelper.AddLineBreak(div);
            // Each group begins with a line break and a sentence that acts as the group heading,
            // followed by its bullets.
            HtmlHelper.AddTekst(div, "Knopacties worden gebruikt voor level-sturing: ", true);
            WriteKnopActieRegel(div, enumAppActie.WijzigMoeilijkheidsGraad, "Wijzig de moeilijkeidsgraad. Dit is een parameter in de bepaling van het volgende level.");
            WriteKnopActieRegel(div, enumAppActie.VolgendeHerhalingID, "Stel een 'harde' verwijzing in naar de volgende herhaling.");
            WriteKnopActieRegel(div, enumAppActie.TellerVeldNaarVolgendeHerhalingID, "Stel een 'harde' verwijzing in naar de volgende herhaling.");
            WriteKnopActieRegel(div, enumAppActie.ResetVolgendeHerhalingKeuze, "Maak een eventuele harde verwijzing naar een volgende herhaling ongedaan.");

            //Triggers
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen ingezet worden als trigger: ", true);
            WriteKnopActieRegel(div, enumAppActie.StartGeluid, "Start geluid.");
            WriteKnopActieRegel(div, enumAppActie.StopGeluid, "Stop geluid.");

            // The PopUpImage closing actions are listed with the trigger group, between the sound
            // actions and the object actions.
            WriteKnopActieRegel(div, enumAppActie.SluitAllePopUpImages, "Sluit (voor zo ver mogelijk) ALLE PopUpImages.");
            WriteKnopActieRegel(div, enumAppActie.SluitPopUpImages, "Sluit de PopUpImages met een specifiek ID.");

            WriteKnopActieRegel(div, enumAppActie.StartVoorwerpBellen, "Start bel-animatie.");
            WriteKnopActieRegel(div, enumAppActie.StartVoorwerpPopUpImages, "Start PopUpImage.");
            WriteKnopActieRegel(div, enumAppActie.ToggleVoorwerpPopUpImage, "Start of sluit de aan het voorwerp gekoppelde PopUpImage, die door het opgegeven ID gedefinieerd wordt.");
            WriteKnopActieRegel(div, enumAppActie.StartVoorwerpAnimatie, "Start voorwerp-animatie.");

            //tellers
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor tellerWAARDE manipulaties:", true);
            // The counter group covers the integer value of a counter. The next group covers its
            // text fields, and the two groups are separated the same way as the others.
            WriteKnopActieRegel(div, enumAppActie.ResetTeller, "Initialiseer teller.");
            WriteKnopActieRegel(div, enumAppActie.HoogTellerOp, "Hoog teller op.");
            WriteKnopActieRegel(div, enumAppActie.WijzigTeller, "Wijzig de integer waarde van een teller.");
            WriteKnopActieRegel(div, enumAppActie.RandomWaardeToTeller, "Geef de integer waarde van een teller een random waarde.");

            //veld manipulaties
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor tellerVELD manipulaties:", true);
            WriteKnopActieRegel(div, enumAppActie.WijzigTellerVeld, "Wijzg de (tekst) waarde van een teller veld.");
            WriteKnopActieRegel(div, enumAppActie.HerhalingIDnaarTellerVeld, "Vul het opgegeven tellerveld met het ID van de huidige herhalig.");
            WriteKnopActieRegel(div, enumAppActie.SetTellerVeldVoorVolgendeHerhalingID, "Definieer het tellerveld dat bij de eerstvolgende levelovergang gevuld moet worden met het ID van het nieuwe level.");

            //systeemwaarden
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor systeemwaarde manipulaties:", true);
            WriteKnopActieRegel(div, enumAppActie.TellerVeldNaarSysteemWaarde, "Schrijf de (tekst) waarde van een teller veld naar een systeemwaarde.");
            WriteKnopActieRegel(div, enumAppActie.WijzigSysteemWaarde, "Wijzig een systeemwaarde.");
            WriteKnopActieRegel(div, enumAppActie.ToggleGeluid, "Zet geluid aan als het uit staat en omgekeerd.");

            //score logging
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Knopacties kunnen gebruikt worden voor schrijven naar score files:", true);
            // The score-logging group has a single entry and ends the section, with no closing
            // line break.
            WriteKnopActieRegel(div, enumAppActie.LogDataPad, "Hoog waarde in score file op.");
        } //end method: WriteSectieAttKnopActie

        //-----------------------------------------------------------------------
        /// <summary>
        /// Schrijft een regel met een knopactie en de uitleg ervan.
        /// </summary>
        private static void WriteKnopActieRegel(XmlElement parent, enumAppActie actie, String tekst) {
            // Bullet layout: one tab, a marker with a leading space, the link, then "=" with the
            // explanation. The spacing in these literals appears as-is in the output.
            AddTab(parent, 1);
            HtmlHelper.AddTekst(parent, " *) ");
            // Link text and target both come from the enum value, so the visible name always
            // equals the action's identifier.
            AddLinkToKnopActie(parent, actie.ToString(), actie);
            HtmlHelper.AddTekst(parent, " =  " + tekst, true);
        } //end methode: WriteKnopActieRegel
        #endregion

        #region laag
        //-----------------------------------------------------------------------
        /// <summary>
        /// Schrijft een attribuutsectie over de lagen.
        /// </summary>
        private static void WriteSectieAttLaag(XmlNode parent, List<MetaLaagInfo> lagen, MetaAppInfo appInfo) {
            // The lagen list is used only for the last table. Its order sets the row order and the
            // per-kind index numbers shown there.
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, "LaagIndex", enumAttType.LaagIndex);
            HtmlHelper.AddTekst(div, " worden gebruikt om te definieren welke laag gebruikt moet worden.", true);
            HtmlHelper.AddLineBreak(div);

            // ------------------------------
            HtmlHelper.AddTekst(div, "Er zijn 4 soorten lagen:");
            // The fixed table written here has four rows, matching the "4 soorten" in the text
            // before it. Adding a layer kind means changing both.
            WriteTabelLaagSoorten(div);
            HtmlHelper.AddLineBreak(div);
            //-------------------------------

            HtmlHelper.AddTekst(div, "Merk op: elk type laag kan 1 of meer van de volgende componenten kan bevatten:", true);
            // Component table with three columns. Each row is made with TabRij followed by three
            // TabCol calls in header order. xCell is reassigned for every column, so each call
            // fills the cell it has just created.
            XmlElement xTab1 = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(xTab1, "Soort component", "LaagIndex", "Uitleg");

            //--- Items.
            XmlElement xTabRij = HtmlHelper.TabRij(xTab1);
            XmlElement xCell = HtmlHelper.TabCol(xTabRij);
            AddLinkToSectie(xCell, "Items", enumMetaSectie.SpelTree);
            // When TabCol is given a text, the cell is created already filled. The returned
            // reference is replaced right away by the next column.
            xCell = HtmlHelper.TabCol(xTabRij, "n.v.t.");
            xCell = HtmlHelper.TabCol(xTabRij);
            HtmlHelper.AddTekst(xCell, "Dit zijn spelspecifieke componenten.", true);
            HtmlHelper.AddTekst(xCell, "De laag van een item ligt in 99% van de gevallen vast.", true);
            HtmlHelper.AddTekst(xCell, "D.w.z. in de applicatie code is vastgelegd in welke laag hij verschijnt.", true);
            HtmlHelper.AddTekst(xCell, "Deze laag is niet d.m.v. de config beinvloedbaar.", true);
            HtmlHelper.AddTekst(xCell, "Meestal heeft elk soort item (planken, tegels, etc.) zijn eigen laag.", true);
            HtmlHelper.AddTekst(xCell, "Waar mogelijk is de laag genoemd naar dit (hoofd) item.", true);
            HtmlHelper.AddTekst(xCell, "De laag-key is van dit item afgeleid.", true);

            //--- BelAnimatie.
            xTabRij = HtmlHelper.TabRij(xTab1);
            xCell = HtmlHelper.TabCol(xTabRij);
            AddLinkToSectie(xCell, "SpelBellen", enumMetaSectie.SpelBellen);
            // The range "-1, 0, ... (M-1)" is literal text for the reader. M stands for the number
            // of bubble layers, which the final table numbers from 0.
            xCell = HtmlHelper.TabCol(xTabRij, "-1, 0, ... (M-1)");
            xCell = HtmlHelper.TabCol(xTabRij);
            HtmlHelper.AddTekst(xCell, "Belanimaties worden altijd getoond in een bellaag.", true);
            HtmlHelper.AddTekst(xCell, "Elke bellaag heeft zijn eigen index.", true);
            HtmlHelper.AddTekst(xCell, "De nummering van de bellagen is een ononderbroken reeks die begint bij 0.", true);
            HtmlHelper.AddTekst(xCell, "Er geldt: hoe hoger de index, hoe hoger de laag.", true);
            HtmlHelper.AddTekst(xCell, "Let op: de voorwerplagen hebben een eigen, identieke nummering.", true);

            //--- Voorwerpen
            xTabRij = HtmlHelper.TabRij(xTab1);
            xCell = HtmlHelper.TabCol(xTabRij);
            // This row links to the SpelBellen section because, as its comment says, that section
            // also covers objects.
            AddLinkToSectie(xCell, "Voorwerpen", enumMetaSectie.SpelBellen); //spelBellen bevat ook voorwerpen.
            // A cell with more than one line: TabCol writes the first line, then a line break and
            // more text are appended to the same cell reference.
            xCell = HtmlHelper.TabCol(xTabRij, "-1, 0, ... (N-1)", true);
            HtmlHelper.AddLineBreak(xCell);
            HtmlHelper.AddTekst(xCell, "itemlaag-key", true);
            xCell = HtmlHelper.TabCol(xTabRij);
            HtmlHelper.AddTekst(xCell, "Voorwerpen worden in principe getoond in een van de voorwerplagen.", true);
            HtmlHelper.AddTekst(xCell, "In dat geval moet de LaagIndex gevuld worden met de index van de voorwerplaag.", true);

            HtmlHelper.AddTekst(xCell, "In sommige gevallen, wil je een voorwerp niet boven- of onder- de items, maar 'er tussen'.", true);
            HtmlHelper.AddTekst(xCell, "In dat geval moet de LaagIndex gevuld worden met de key van de itemlaag van die items.", true);
            HtmlHelper.AddTekst(xCell, "Als een itemlaag geen key heeft, dan kan het voorwerp niet in die laag geplaatst worden.", true);

            //--- PopUpImage
            xTabRij = HtmlHelper.TabRij(xTab1);
            xCell = HtmlHelper.TabCol(xTabRij);
            AddLinkToParagraaf(xCell, "PopUpImages", enumMetaPopUpImageParagraaf.LaagType);
            // A PopUpImage cell lists three possible value forms on three lines, one for each
            // layer kind a PopUpImage may use.
            xCell = HtmlHelper.TabCol(xTabRij, "-1, 0, ... (M-1), laagsoort = bellaag", true);
            HtmlHelper.AddLineBreak(xCell);
            HtmlHelper.AddTekst(xCell, "-1, 0, .. (N-1), laagtype = voorwerplaag", true);
            HtmlHelper.AddLineBreak(xCell);
            HtmlHelper.AddTekst(xCell, "itemlaag-key", true);
            xCell = HtmlHelper.TabCol(xTabRij);
            HtmlHelper.AddTekst(xCell, "PopUpImages zijn het meest flexibel wat lagen betreft.", true);
            HtmlHelper.AddTekst(xCell, "Zij kunnen in bellagen, voorwerplagen en itemlagen met key geplaatst worden.", true);
            HtmlHelper.AddTekst(xCell, "Daarom moet niet alleen de LaagIndex opgegeven worden, maar ook het ");
            // nameof gives the member name as a string and is checked at compile time. The
            // attribute name comes from DefPopUpImage.attLaagSoort, so both follow the definitions
            // in DefPopUpImage.
            AddLinkToAttribuut(xCell, "laagtype", nameof(DefPopUpImage.ndPopUpImage), DefPopUpImage.attLaagSoort);

            HtmlHelper.AddTekst(xCell, ".", true);

            HtmlHelper.AddTekst(xCell, "Let op: PopUpImages in een bellaag zijn nooit manipuleerbaar.", true);
            HtmlHelper.AddTekst(xCell, "In een voorwerp- of itemlaag is de manipuleerbaarheid afhankelijk van properties als CanMove, etc.", true);

            //-------------------
            HtmlHelper.AddLineBreak(div);
            // The table below is built from the lagen argument, in list order. The note says that
            // order starts with the bottom layer.
            HtmlHelper.AddTekst(div, "Onderstaande tabel bevat alle lagen in het spel " + appInfo.WerkNaam + ".", true);
            HtmlHelper.AddTekst(div, "Let op: de onderste laag staat bovenaan.", true);
            XmlElement xTab2 = HtmlHelper.TabStart(div);
            xTabRij = HtmlHelper.TabRij(xTab2);
            HtmlHelper.TabHd(xTabRij, "Laag:");
            HtmlHelper.TabHd(xTabRij, "Elementen:");
            HtmlHelper.TabHd(xTabRij, "Index:");

            // Both counters start at -1 and are incremented before use, so the first layer of each
            // kind gets 0. Bubble and object layers are numbered separately. Example order
            // [bellaag, voorwerplaag, bellaag, combinatielaag "Planken", voorwerplaag] gives
            // indices 0, 0, 1, "planken", 1.
            int aantalVWp = -1;
            int aantalBel = -1;
            foreach (var item in lagen) {
                // These defaults apply to any layer kind not handled below: index "X" and element
                // text "items".
                string indexTxt = "X";
                string wat = "items";
                if (item.SoortLaag == enumLaagSoort.bellaag) {
                    aantalBel++;
                    indexTxt = aantalBel.ToString();
                    wat = "belanimatie, popup-images";
                } else if (item.SoortLaag == enumLaagSoort.voorwerplaag) {
                    aantalVWp++;
                    indexTxt = aantalVWp.ToString();
                    wat = "voorwerpen, popup-images";
                } else if (item.SoortLaag == enumLaagSoort.combinatielaag) {
                    // A combination layer has no number. Its lowercased name is shown as the
                    // index, which is the item-layer key mentioned in the component table.
                    indexTxt = item.LaagNaam.ToLower();
                    wat = "items, voorwerpen, popup-images";
                } //endif: end combinatie-laag

                // This table uses AddTableRow and AddTableCell instead of TabRij and TabCol. It
                // writes three cells per layer in the same order as the headers: name, elements,
                // index.
                XmlElement rij = HtmlHelper.AddTableRow(xTab2);
                XmlElement cel = HtmlHelper.AddTableCell(rij);
                HtmlHelper.AddTekst(cel, item.LaagNaam);
                cel = HtmlHelper.AddTableCell(rij);
                HtmlHelper.AddTekst(cel, wat);
                cel = HtmlHelper.AddTableCell(rij);
                HtmlHelper.AddTekst(cel, indexTxt);


            } //end loop: end laag

            // The three line breaks separate this section from whatever the caller writes next
            // into the same parent.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        } //end method: WriteSectieAttLaag

        /// <summary>
        /// Writes the fixed overview of the four layer kinds. For each kind it lists the control it
        /// is built on and which elements it can hold. It does not read any config data.
        /// </summary>
        private static void WriteTabelLaagSoorten(XmlElement div) {
            XmlElement xTab = HtmlHelper.TabStart(div);
            XmlElement rij = HtmlHelper.TabHeaderRij(xTab, "Soort", "Control", "Elementen");

            // TabValueRij writes one full row from its three strings, in the same order as the
            // header columns: kind, control, elements.
            HtmlHelper.TabValueRij(xTab, "Bellaag.", "Canvas", "Belanimaties, (niet beweegbare) PopUpImages.");
            HtmlHelper.TabValueRij(xTab, "Voorwerplaag.", "Scatterview", "Voorwerpen en PopUpImages.");
            HtmlHelper.TabValueRij(xTab, "Itemlaag zonder key.", "Canvas of Scatterview", "Enkel items.");
            HtmlHelper.TabValueRij(xTab, "Itemlaag met key", "Scatterview", "Items, voorwerpen, en PopUpImages.");

        } //end method: WriteTabelLaagSoorten


        #endregion
    } //end class: DocumentCreator
} //end namespace: Obraro
