/*
 * Builds the Dutch help text that explains how the quiz game runs and how its config file is laid
 * out, as an HTML fragment appended under a given XmlElement. WriteUitleg is the only public
 * member. It adds one div and fills it in a fixed order: a phase table, then sections on
 * questions, players, the wheel, layers, counters and closing remarks. HtmlHelper supplies the
 * plain text, headers, tables, frames and example blocks. DocumentCreator supplies the cross-links
 * to config nodes, attributes and documentation sections. Three private helpers build the repeated
 * structures: one row per game phase, the lamp configuration table and the layer table.
 */
using System.Windows;
using System.Xml;

namespace Obraro {
    /// <summary>
    /// Supplies the game-specific explanation by overriding WriteUitleg from SpelUitlegManagerBase;
    /// the class declares no fields, so a call only appends to the element it is given and leaves
    /// nothing behind.
    /// </summary>
    public class SpelUitlegManager : SpelUitlegManagerBase {
        /// <summary>
        /// The order of the calls below is the order in which headings, paragraphs, tables and
        /// examples appear in the output, so moving a block of calls moves that block in the
        /// generated document.
        /// </summary>
        public override void WriteUitleg(XmlElement parent, MetaAppInfo appInfo) {
            // Holds the example block currently being filled; it is reassigned twice, once for the
            // layer example and once for the wheel example, each time to a fresh block returned by
            // VbStart.
            XmlElement vbVolgorde;
            // Every later section is written into this div rather than into parent directly, so
            // the whole explanation ends up grouped under one element.
            XmlElement uit = HtmlHelper.AddDiv(parent);

            #region Het looptijd-gedrag.
            // Phase section: a table with one row per game phase, added in the order the
            // enumSpelFase values are passed to AddSpelFaseRij below.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Fasen.");
            HtmlHelper.AddTekst(uit, $"Tijdens het spelen van het een level/herhaling, worden de volgende fasen doorlopen: ", true);
            HtmlHelper.AddLineBreak(uit);
            // The three headers line up with the three cells AddSpelFaseRij adds per row: the
            // phase name, the link to the config node, and the explanation.
            XmlElement tabelFasen = HtmlHelper.AddTable(uit, new string[3] { "Fase", "Speler configuratie", "Uitleg" });

            // StartLevel has no status or content node, so empty strings are passed; they are not
            // null, so AddSpelFaseRij still adds the middle cell and calls the link helper with
            // them. The returned element is the explanation cell, which the next two lines extend.
            XmlElement fStartLevel = AddSpelFaseRij(tabelFasen, enumSpelFase.StartLevel, string.Empty, string.Empty, "Start van een nieuw level/herhaling.");
            HtmlHelper.AddTekst(fStartLevel, "Er is nog geen vraag gekozen of beantwoord.", true);
            HtmlHelper.AddTekst(fStartLevel, "In de meeste gevallen is dit het moment waarop spelers (d.m.v. de startknop) ervoor kiezen mee te doen of het spel te verlaten.", true);

            // For ToonVraag the middle column links to ndContentFilmOfPlaatje with the visible
            // text StatusFilmOfPlaatje; the display name comes before the node key, matching the
            // parameter order of AddSpelFaseRij.
            XmlElement fToonVraag = AddSpelFaseRij(tabelFasen, enumSpelFase.ToonVraag, "StatusFilmOfPlaatje", "ndContentFilmOfPlaatje", "Er is op het wiel een vraag gekozen.");
            HtmlHelper.AddTekst(fToonVraag, $"Op de spelers wordt ");
            // The link sits mid-sentence: the AddTekst call before it and the one after it supply
            // the surrounding words, and the link points at the Bestand attribute of ndMediaItem.
            DocumentCreator.AddLinkToAttribuut(fToonVraag, "de film of het plaatje", "ndMediaItem", "Bestand");
            HtmlHelper.AddTekst(fToonVraag, $" getoond getoond van de gekozen vraag.", true);
            HtmlHelper.AddLineBreak(fToonVraag);
            HtmlHelper.AddTekst(fToonVraag, $"Op het wiel, op de gekozen stapel, wordt ");
            DocumentCreator.AddLinkToAttribuut(fToonVraag, "de bijbehorende 'still'", "MediaItem", "Still");
            HtmlHelper.AddTekst(fToonVraag, $" getoond.");
            HtmlHelper.AddLineBreak(fToonVraag);

            HtmlHelper.AddTekst(fToonVraag, $"Op de spelers wordt de vraagtekst getoond als de vlag ");
            // ZieAttrib uses the attribute name as the link text, so this renders as VerbergVraag
            // linked to that attribute on ndContentFilmOfPlaatje, completing the sentence started
            // on the previous line.
            ZieAttrib(fToonVraag, "ndContentFilmOfPlaatje", "VerbergVraag");
            HtmlHelper.AddTekst(fToonVraag, $" op false gezet wordt.", true);
            HtmlHelper.AddLineBreak(fToonVraag);
            HtmlHelper.AddTekst(fToonVraag, $"In geval van een plaatje, moet een wacht- of leestijd ingesteld worden.", true);
            HtmlHelper.AddLineBreak(fToonVraag);

            // Three indented bullet lines follow, one per config level. Each is built from a tab,
            // a lead-in text, a node link and a closing text that names the LeesTijd attribute
            // through Lib.Kootjes.
            HtmlHelper.AddTekst(fToonVraag, $"De leestijd kan op drie niveau's ingesteld worden:", true);
            DocumentCreator.AddTab(fToonVraag, 1);
            HtmlHelper.AddTekst(fToonVraag, $"* Op de ");
            DocumentCreator.AddLinkToNode(fToonVraag, "Herhaling", "ndHerhaling");
            HtmlHelper.AddTekst(fToonVraag, $"-node het attribuut {Lib.Kootjes("LeesTijd")}.", true);
            DocumentCreator.AddTab(fToonVraag, 1);
            HtmlHelper.AddTekst(fToonVraag, $"* Op de ");
            DocumentCreator.AddLinkToNode(fToonVraag, "Groep", "ndGroep");
            HtmlHelper.AddTekst(fToonVraag, $"-node het attribuut {Lib.Kootjes("LeesTijd")}.", true);
            DocumentCreator.AddTab(fToonVraag, 1);
            HtmlHelper.AddTekst(fToonVraag, $"* Op de ");
            DocumentCreator.AddLinkToNode(fToonVraag, "Item", "ndItem");
            HtmlHelper.AddTekst(fToonVraag, $"-node het attribuut {Lib.Kootjes("LeesTijd")}.", true);
            HtmlHelper.AddLineBreak(fToonVraag);
            // Closes the list with the precedence rule as the reader sees it; this code only
            // documents the rule, it does not apply it.
            HtmlHelper.AddTekst(fToonVraag, $"Het laagste niveau heeft voorrang.", true);

            // WachtOpAntwoord row: its middle column links ndContentOpties under the name
            // StatusOpties, and its cell then gets the sentences about showing and answering the
            // question.
            XmlElement fWachtOpAntwoord = AddSpelFaseRij(tabelFasen, enumSpelFase.WachtOpAntwoord, "StatusOpties", "ndContentOpties", $"Film is afgespeeld of leestijd is voorbij.");
            HtmlHelper.AddTekst(fWachtOpAntwoord, $"De vraag en opties worden getoond.", true);
            HtmlHelper.AddLineBreak(fWachtOpAntwoord);

            HtmlHelper.AddTekst(fWachtOpAntwoord, $"De vraag wordt beantwoord door het beste antwoord te kiezen.", true);
            HtmlHelper.AddTekst(fWachtOpAntwoord, $"Er kan gewisseld worden van antwoord TOT alle spelers een antwoord gekozen hebben.", true);

            // ToonUitleg row: linked to ndContentUitleg as StatusUitleg; its explanation cell gets
            // the feedback sentence and the note about choosing the next question on the wheel.
            XmlElement fToonUitleg = AddSpelFaseRij(tabelFasen, enumSpelFase.ToonUitleg, "StatusUitleg", "ndContentUitleg", $"Alle actieve spelers hebben de vraag beantwoord.");
            HtmlHelper.AddTekst(fToonUitleg, $"Er wordt feedback gegeven op het gekozen antwoord.", true);
            HtmlHelper.AddLineBreak(fToonUitleg);
            HtmlHelper.AddTekst(fToonUitleg, $"Als dit niet de laatste vraag was, kan op het wiel de volgende vraag gekozen worden.");

            // EindSpel gets only the base row with its Begin text and explanation; nothing further
            // is appended to the cell returned here.
            XmlElement fEindSpel = AddSpelFaseRij(tabelFasen, enumSpelFase.EindSpel, string.Empty, string.Empty, "Alle vragen zijn beantwoord.");

            // Two breaks separate the phase table from the next section heading; most sections
            // below end with the same double break.
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
            #endregion

            #region Vragen.
            // Questions section: describes the media item behind each question and the stills
            // shown on the wheel and on the players.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Vragen.");
            HtmlHelper.AddTekst(uit, $"Vragen worden gesteld n.a.v. een ");
            DocumentCreator.AddLinkToNode(uit, "MediaItem", "ndMediaItem");
            HtmlHelper.AddTekst(uit, $". Dit is een plaatje of film.", true);
            HtmlHelper.AddLineBreak(uit);

            // Phase names are inserted through enumSpelFase.ToString(), so the text shows the
            // current enum member names; renaming a member changes this text along with it.
            HtmlHelper.AddTekst(uit, $"Op de spelers wordt plaatje of de film wordt getoond op de spelers tijdens de {enumSpelFase.ToonVraag.ToString()}-fase.", true);
            HtmlHelper.AddTekst(uit, $"Tegelijkertijd wordt op het wiel de ");
            DocumentCreator.AddLinkToAttribuut(uit, "Still", "ndMediaItem", "Still");
            HtmlHelper.AddTekst(uit, $" getoond op de gekozen stapel.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Tijdens de {enumSpelFase.ToonUitleg.ToString()}-fase wordt de ");
            DocumentCreator.AddLinkToAttribuut(uit, "AchtergrondStill", "ndMediaItem", "AchtergrondStill");
            HtmlHelper.AddTekst(uit, $" op de spelers.", true);
            HtmlHelper.AddTekst(uit, $"Deze functionaliteit kan uitgezet worden door de vlag ");
            // Links to the SkipToonVraagIcon attribute on ndHerhaling, with the attribute name
            // used as the link text.
            DocumentCreator.AddLinkToAttribuut(uit, "SkipToonVraagIcon", "ndHerhaling", "SkipToonVraagIcon");
            HtmlHelper.AddTekst(uit, $" op de herhaling-node op false te zetten.", true);
            HtmlHelper.AddLineBreak(uit);
            #endregion

            #region De spelers en hun eigenschappen.
            // Players section. The sub-topics that follow (start button, positions, elastic,
            // lamps, displays, extra images) each start with a bold-italic line rather than a new
            // H3, so they stay inside this section.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Spelers");
            HtmlHelper.AddTekst(uit, "Elke (mens) speler heeft een eigen bedieningspaneel.", true);
            HtmlHelper.AddTekst(uit, "Dit bedieningspaneel wordt in de config de 'Speler' genoemd.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Voor elke speler moet een ");
            // Node link to ndSpeler, placed between two text pieces so it reads as part of one
            // sentence.
            DocumentCreator.AddLinkToNode(uit, "Speler", "ndSpeler");
            HtmlHelper.AddTekst(uit, $"-node gedefinieerd worden.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Er zijn instellingen die voor alle spelers gelijk zijn.", true);
            HtmlHelper.AddTekst(uit, $"Deze worden vastgelegd m.b.v. de ");
            // Node link to the speler template; the settings that are the same for all players are
            // documented there.
            DocumentCreator.AddLinkToNode(uit, $"speler-template-node", "ndSpelerTemplate");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Het basis control van een speler is een ScatterViewItem.", true);
            // The three attribute names are written as plain text inside the sentence, not as
            // links.
            HtmlHelper.AddTekst(uit, $"De mogelijkheid tot verplaatsen, roteren en schalen kan aan/uit gezet worden met de attributen: 'CanMove', 'CanRotate' en 'CanScale'.", true);
            HtmlHelper.AddTekst(uit, $"Welk gedeelte van de speler op touch reageert, wordt bepaald door het ");
            // The link text "achtergrondplaatje" points to the BasisPlaatje attribute of ndSpeler;
            // the visible word differs from the attribute name.
            DocumentCreator.AddLinkToAttribuut(uit, "achtergrondplaatje", "ndSpeler", "BasisPlaatje");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddBoldItalicTekst(uit, $"Startknop.", true);
            HtmlHelper.AddTekst(uit, $"Een speler kan geactiveerd worden m.b.v. een startknop.", true);
            HtmlHelper.AddTekst(uit, $"Dit is de 'Ik-doe-mee' functie.", true);
            HtmlHelper.AddTekst(uit, $"Een speler kan vervolgens gedeactiveerd worden door opnieuw op de startknop te drukken.", true);
            HtmlHelper.AddTekst(uit, $"Dit is de 'Ik-verlaat-het-spel' functie.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"De startknop (positie, toggleknop plaatjes, etc.) wordt gedefinieerd m.b.v. de ");
            // Node link to ndSpelerKnop, the sub-node that defines the start button.
            DocumentCreator.AddLinkToNode(uit, "Knop", "ndSpelerKnop");
            HtmlHelper.AddTekst(uit, $"-node.", true);
            HtmlHelper.AddTekst(uit, $"Dit is een sub-node van de speler-node.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Nieuw in versie 4.1:", true);
            HtmlHelper.AddTekst(uit, $"M.b.v. het ");
            // The two attribute links, Orientatie and OmloopTijd on ndSpelerKnop, are joined by
            // text into one sentence about buttons turning against each other.
            DocumentCreator.AddLinkToAttribuut(uit, "orientatie", "ndSpelerKnop", "Orientatie");
            HtmlHelper.AddTekst(uit, $"-attribuut en het (teken van het) ");
            DocumentCreator.AddLinkToAttribuut(uit, "omlooptijd", "ndSpelerKnop", "OmloopTijd");
            HtmlHelper.AddTekst(uit, $"-attribuut kun je de startknoppen tegen elkaar in laten draaien.", true);

            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddBoldItalicTekst(uit, $"Speler posities.", true);
            HtmlHelper.AddTekst(uit, $"De start (basis) positie van de geactiveerde speler wordt gedefinieerd m.b.v. de sub-node ");
            // Active and inactive positions each get a node link (ndSpelerActief,
            // ndSpelerInactief) followed by a period written as separate text.
            DocumentCreator.AddLinkToNode(uit, "Actief", "ndSpelerActief");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddTekst(uit, $"De rust positie van de inactieve speler wordt gedefinieerd m.b.v. de sub-node ");
            DocumentCreator.AddLinkToNode(uit, "Inactief", "ndSpelerInactief");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddBoldItalicTekst(uit, $"Elastiek.", true);
            HtmlHelper.AddTekst(uit, $"De speler kan m.b.v. een ");
            // Node link to ndTemplateElastiek; the elastic is documented on the template node.
            DocumentCreator.AddLinkToNode(uit, $"elastiek", "ndTemplateElastiek");
            HtmlHelper.AddTekst(uit, $" verbonden worden met de startknop.", true);
            // Attribute names are passed through Lib.Kootjes before being placed in the
            // interpolated sentence, the same way LeesTijd is handled above.
            HtmlHelper.AddTekst(uit, $"M.b.v. de attributen {Lib.Kootjes("PercX")} en {Lib.Kootjes("PercX")} kan het aanhechtingspunt van het elastiek aan de speler ingesteld worden.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Dit elastiek wordt getekend m.b.v. een ");
            // The image link targets ElastiekPlaatje on ndSpelerKnop, matching the following
            // sentence that says it is set per player and not on the template.
            DocumentCreator.AddLinkToAttribuut(uit, $"plaatje", "ndSpelerKnop", "ElastiekPlaatje");
            HtmlHelper.AddTekst(uit, $" dat uitgerekt wordt.", true);
            HtmlHelper.AddTekst(uit, $"Dit plaatje kan per speler verschillen en wordt daarom op de speler gedefinieerd, i.p.v. op de template.", true);

            HtmlHelper.AddLineBreak(uit);

            // Lamps sub-topic: first two node links for the player and rim lamp nodes, then the
            // configuration table.
            HtmlHelper.AddBoldItalicTekst(uit, $"Lampjes.", true);
            HtmlHelper.AddTekst(uit, $"Bij de eerste versies van de kwis werd feedback gegeven via knipperende 'lampjes'.", true);
            HtmlHelper.AddTekst(uit, $"Er waren lampjes op de spelers en lampjes op de rand naast de startknop.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Aanvankelijk waren deze lampjes niet configureerbaar.", true);
            HtmlHelper.AddTekst(uit, $"Daarna werd plaats en opmaak instelbaar via de nodes: ", true);
            // Each list item is an indented line made of a tab, a label, a node link and a closing
            // "-node." text.
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"*) Lampjes op de speler: ");
            DocumentCreator.AddLinkToNode(uit, "SpelerLampen", "ndSpelerLampen");
            HtmlHelper.AddTekst(uit, $"-node.", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"*) Lampjes op de rand naast de startknop: ");
            DocumentCreator.AddLinkToNode(uit, "RandLampen", "ndRandLampen");
            HtmlHelper.AddTekst(uit, $"-node.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Recentere spellen maken vaak geen gebruik van lampjes.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Deze tabel toont de drie configuratie mogelijkheden voor de spelerlampjes: ", true);
            // AddLampTabel writes its table at exactly this point, so the table appears between
            // the introducing sentence and the note that the rim lamps follow the same table.
            AddLampTabel(uit);
            HtmlHelper.AddTekst(uit, $"Voor de lampjes op de rand gelt eenzelfde tabel.", true);

            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddLineBreak(uit);

            // Displays sub-topic: node link to ndTellerDisplay, then two short indented lists of
            // uses and display forms.
            HtmlHelper.AddBoldItalicTekst(uit, $"Displays", true);
            HtmlHelper.AddTekst(uit, $"De speler kan aangekleed worden met ");
            DocumentCreator.AddLinkToNode(uit, $"displays", "ndTellerDisplay");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddTekst(uit, $"M.b.v. displays kunnen tellers op een speler zichtbaar gemaakt worden.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Denk hierbij aan: ", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"- Speler scores.", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"- Categorie indicator: wel/niet behaald.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Tellerwaarden kunnen zichtbaar gemaakt worden als: ", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $" - ");
            // Two attribute links on ndTellerDisplay, ToonTekst and ImageDir, describe the two
            // ways a counter value can be shown.
            DocumentCreator.AddLinkToAttribuut(uit, $"Tekst", "ndTellerDisplay", "ToonTekst");
            HtmlHelper.AddTekst(uit, $".", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $" - Waarde afhankelijk ");
            DocumentCreator.AddLinkToAttribuut(uit, $"plaatje", "ndTellerDisplay", "ImageDir");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Vanaf versie 4.1 zijn ook belanimaties op displays toegevoegd.", true);
            HtmlHelper.AddTekst(uit, $"Dit om de gescoorde categorie te kunnen benadrukken.", true);

            HtmlHelper.AddLineBreak(uit);
            // This paragraph ends with a bold-italic advice line written through
            // AddBoldItalicTekst instead of AddTekst.
            HtmlHelper.AddTekst(uit, $"Verder bevatten display definities vanaf versie 4.1 OF het basis ID van een spelteller, OF het (volledige) teller-ID. ", true);
            HtmlHelper.AddTekst(uit, $"Op deze manier kunnen niet alleen speltellers, maar alle tellingen in een display zichtbaar gemaakt worden.", true);
            HtmlHelper.AddTekst(uit, $"De reden hiervoor is backward compatability. Het advies is ook hier: ");
            HtmlHelper.AddBoldItalicTekst(uit, $"Waar mogelijk gebruik speltellers.", true);

            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
            // Extra images sub-topic, linking to ndTemplatePlaatje.
            HtmlHelper.AddBoldItalicTekst(uit, $"Extra plaatjes.", true);
            HtmlHelper.AddTekst(uit, $"M.b.v. de ");
            DocumentCreator.AddLinkToNode(uit, $"Plaatje", "ndTemplatePlaatje");
            HtmlHelper.AddTekst(uit, $"-node kan een (of meer) afbeelding aan de speler toegevoegd worden.", true);
            HtmlHelper.AddTekst(uit, $"Denk hierbij bijvoorbeeld aan een rand in een 'afdeklaag'.", true);

            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
            #endregion

            #region Het Wiel.
            // Wheel section: covers how questions are picked, the next-question setting, stack
            // counts, stack sizing and images, and the next-question button.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Wiel.");
            HtmlHelper.AddTekst(uit, $"Op het scherm / speelveld wordt een ");
            DocumentCreator.AddLinkToNode(uit, $"wiel", "ndWiel");
            HtmlHelper.AddTekst(uit, $" geplaatst.", true);
            HtmlHelper.AddTekst(uit, $"Hierop worden de stapels met de te beantwoorden vragen getoond.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Een vraag wordt gekozen, door op een stapel te tikken.", true);
            // Both phase names come from enumSpelFase.ToString(), so this sentence stays in step
            // with the enum.
            HtmlHelper.AddTekst(uit, $"Dit kan tijdens de fases: '{enumSpelFase.StartLevel.ToString()}' en '{enumSpelFase.ToonUitleg.ToString()}'.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddTekst(uit, $"Een alternatief is klikken op de volgende vraag knop. (deze optie is toegevoegd: 2021-02-11)", true);
            HtmlHelper.AddTekst(uit, $"In dit geval wordt op basis van de volgende-vraag-setting in ");
            // Links to the VolgendeVraagKeuze attribute on ndHerhaling; the link text spells out
            // Herhaling.VolgendeVraagKeuze.
            DocumentCreator.AddLinkToAttribuut(uit, $"Herhaling.VolgendeVraagKeuze", "ndHerhaling", "VolgendeVraagKeuze");
            HtmlHelper.AddTekst(uit, $" de volgende vraag berekend en getoond.", true);
            HtmlHelper.AddLineBreak(uit);
            // Each of the three lines names one enumVolgendeVraagKeuze member through ToString and
            // Lib.Kootjes, so the shown setting names follow the enum members Handmatig, Volgende
            // and Willekeurig.
            HtmlHelper.AddTekst(uit, $"*) Is de volgende-vraag-setting {Lib.Kootjes(enumVolgendeVraagKeuze.Handmatig.ToString())} en er wordt op de volgende-vraag-knop gedrukt, dan wordt de eerstvolgende vraag NA de huidige geselecteerd.", true);
            HtmlHelper.AddTekst(uit, $"*) Is de volgende-vraag-setting {Lib.Kootjes(enumVolgendeVraagKeuze.Volgende.ToString())}en er wordt op een stapel geklikt, dan wordt deze actie geinterpreteerd als een klik op de volgende-vraag-knop.", true);
            HtmlHelper.AddTekst(uit, $"*) Is de volgende-vraag-setting {Lib.Kootjes(enumVolgendeVraagKeuze.Willekeurig.ToString())}en er wordt op een stapel geklikt, dan wordt deze actie geinterpreteerd als een klik op de volgende-vraag-knop.", true);

            HtmlHelper.AddLineBreak(uit);
            // AantalStapels and StapelHoogte are written as indented plain text, not as attribute
            // links.
            HtmlHelper.AddTekst(uit, $"Het aantal stapels en het aantal vragen per stapel worden op de herhaling gedefinieerd: ", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"Herhaling.AantalStapels = aantal stapels.", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"Herhaling.StapelHoogte = aantal vragen per stapel.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Voor de stapels wordt een referentie breedte en hoogte gedefinieerd: 'DefinitieBreedte' en 'DefinitieHoogte'.", true);
            HtmlHelper.AddTekst(uit, $"Deze zijn te vergelijken met de ");
            // AddLinkToSectie links to a section of the generated documentation, chosen through
            // enumMetaSectie.TekenBreedte, instead of to a node or attribute.
            DocumentCreator.AddLinkToSectie(uit, "tekenbreedte", enumMetaSectie.TekenBreedte);
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddTekst(uit, $"De werkelijke breedte van de stapel wordt gedefinieerd door het attribuut {Lib.Kootjes("Breedte")}.", true);
            HtmlHelper.AddTekst(uit, $"De hoogte volgt uit deze breedte en de verhouding van de referentie maten.", true);
            HtmlHelper.AddLineBreak(uit);

            // The three stack image attribute names are written through Lib.Kootjes. The next
            // sentence maps them to question counts on a stack: 0, 1, and 2 or more.
            HtmlHelper.AddTekst(uit, $"De ondergrond van elke stapel wordt gevuld door een van de plaatjes: {Lib.Kootjes("Plaatje0")}, {Lib.Kootjes("Plaatje1")} of {Lib.Kootjes("PlaatjeN")}.", true);
            HtmlHelper.AddTekst(uit, $"Welke, wordt bepaald door het actuele aantal vragen op de stapel. Dit zijn respectievelijk: 0 plaatjes, 1 plaatje en 2-of-meer (N) plaatjes.", true);
            HtmlHelper.AddTekst(uit, $"M.b.v. schaduw randjes werd in het verleden op deze manier een veranderende stapelhoogte zichtbaar gemaakt.", true);
            HtmlHelper.AddTekst(uit, $"In de recentere spellen wordt dit niet meer toegepast en wordt 3X hetzelfde plaatje gebruikt.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, $"Binnen de stapel ondergrond, wordt de ");
            // Node link to ndWielStapelContent with the text "plaats en afmeting".
            DocumentCreator.AddLinkToNode(uit, "plaats en afmeting", "ndWielStapelContent");
            HtmlHelper.AddTekst(uit, $" van het vraag of categorie plaatje gedefinieerd.", true);
            HtmlHelper.AddTekst(uit, $"Let op: deze worden gebaseerd op bovengenoemde referentiematen.", true);
            HtmlHelper.AddLineBreak(uit);

            HtmlHelper.AddTekst(uit, "De ");
            // Node link to ndVolgendeVraagKnop, followed by text on where the button sits in the
            // config and where it can be placed on screen.
            DocumentCreator.AddLinkToNode(uit, "volgende-vraag-knop", "ndVolgendeVraagKnop");
            HtmlHelper.AddTekst(uit, " is in de config - file onderdeel van het wiel.", true);
            HtmlHelper.AddTekst(uit, "Dit is om functionele redenen: zijn functie is gelijksoortig als / uitwisselbaar met die van de stapels.", true);
            HtmlHelper.AddTekst(uit, "De volgende-vraag-knop is een zelfstandige - optionele - component die volledig onafhankelijk van het wiel in de ");
            // Section link chosen through enumMetaSectie.LaagInfo, shown with the text
            // "StartersLaag-laag".
            DocumentCreator.AddLinkToSectie(uit, "StartersLaag-laag", enumMetaSectie.LaagInfo);
            HtmlHelper.AddTekst(uit, " gepositioneerd kan worden.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
            #endregion
            
            #region Lagen
            // Layers section: a link to the background attribute, the layer table, the collecting
            // node and an example of a three-piece border.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Lagen.");
            HtmlHelper.AddTekst(uit, $"Naast de (standaard) ");
            DocumentCreator.AddLinkToAttribuut(uit, "achtergrond", "ndHerhaling", "Achtergrond");
            HtmlHelper.AddTekst(uit, $" zijn er drie lagen die gevuld kunnen worden m.b.v. een (of drie) 'laag' plaatje(s):", true);
            // AddLaagTabel writes its table between the introducing sentence and the sentence that
            // names the Lagen node.
            AddLaagTabel(uit);
            HtmlHelper.AddTekst(uit, $"Deze lagen worden gedefinieerd in de verzamel node: ");
            // The link text here is whatever Lib.Kootjes returns for "Lagen", not a literal
            // string.
            DocumentCreator.AddLinkToNode(uit, $"{Lib.Kootjes("Lagen")}", "ndLagen");
            HtmlHelper.AddTekst(uit, $".", true);
            HtmlHelper.AddLineBreak(uit);
            
            HtmlHelper.AddBoldItalicTekst(uit, $"Randen", true);
            HtmlHelper.AddTekst(uit, $"Merk op: i.v.m. verschillende schermdimensies kan gewerkt worden met achtergronden geknipt in 3 stukken: links, midden, rechts.", true);
            HtmlHelper.AddTekst(uit, $"Het plaatje 'links' en het plaatje 'rechts' wordt geschaald naar de HOOGTE van het scherm.", true);
            HtmlHelper.AddTekst(uit, $"Het plaatje 'midden' krijgt de afmetingen van de overblijvende ruimte op het scherm.", true);
            HtmlHelper.AddTekst(uit, $"De stretch property fill, maakt dat dit plaatje ingedrukt of uitgerekt wordt.", true);
            HtmlHelper.AddLineBreak(uit);
            // VbStart opens an example block under uit; VbTitle and VbCode must receive the
            // element it returns so they fill that block.
            vbVolgorde = HtmlHelper.VbStart(uit);
            HtmlHelper.VbTitle(vbVolgorde, "Voorbeeld: eenvoudige rand.");
            // In this verbatim string each doubled quote becomes one quote, so Plaatje="""" is
            // emitted as Plaatje="" in the example. The leading newline and the indentation are
            // part of the string passed to VbCode.
            HtmlHelper.VbCode(vbVolgorde, @"
    <Lagen>
        <LaagRandOnder PlaatjeLinks=""br_links.png"" PlaatjeMidden=""br_midden.png"" PlaatjeRechts=""br_rechts.png"" />
        <LaagSpelKnopOnder Plaatje=""""/>
        <LaagRand PlaatjeLinks="""" PlaatjeMidden="""" PlaatjeRechts=""""/>
    </Lagen>
");
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
            #endregion

            // Follows the layers section in the output and uses AddBoldTekst rather than an H3
            // header; it writes into uit like everything else.
            HtmlHelper.AddBoldTekst(uit, $"Wiel", true);
            HtmlHelper.AddTekst(uit, $"De ronddraaiende teksten op het wiel, kunnen m.b.v. de ");
            // Node link to ndWielKnop, the node that holds the rotating texts on the wheel.
            DocumentCreator.AddLinkToNode(uit, $"knop-node", "ndWielKnop");
            HtmlHelper.AddTekst(uit, $" gewijzigd of verwijderd worden.", true);
            // vbVolgorde is reused: it now refers to a new example block, and the layer example
            // before it is left as it was.
            vbVolgorde = HtmlHelper.VbStart(uit);
            HtmlHelper.VbTitle(vbVolgorde, "Voorbeeld: Geen teksten op wiel.");
            // Verbatim example for the wheel; it ends right after the closing Wiel tag, with no
            // trailing newline, unlike the layer example.
            HtmlHelper.VbCode(vbVolgorde, @"
    <Wiel  ....  >
      <Knop RotatorTekstBinnen="""" RotatorTekstBuiten="""" ... />
       .... 
    </Wiel>");
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
            // Counters: an indented list of four node links to the quiz-specific counters,
            // followed by the sentence that closes it.
            HtmlHelper.AddBoldTekst(uit, $"Tellers", true);
            HtmlHelper.AddTekst(uit, $"Vanaf versie 4.1 kunnen de score- en andere tellingen gerealiseerd worden m.b.v. speltellers.", true);
            HtmlHelper.AddTekst(uit, $"Het gebruik van de kwis-specifieke tellers: ", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"- ");
            DocumentCreator.AddLinkToNode(uit, "GroepTeller", "ndGroepTeller");
            HtmlHelper.AddTekst(uit, $".", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"- ");
            DocumentCreator.AddLinkToNode(uit, "AntwoordTeller", "ndAntwoordTeller");
            HtmlHelper.AddTekst(uit, $".", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"- ");
            DocumentCreator.AddLinkToNode(uit, "VraagTeller", "ndVraagTeller");
            HtmlHelper.AddTekst(uit, $".", true);
            DocumentCreator.AddTab(uit, 1);
            HtmlHelper.AddTekst(uit, $"- ");
            DocumentCreator.AddLinkToNode(uit, "ScoreTeller", "ndScoreTeller");
            HtmlHelper.AddTekst(uit, $".", true);
            // Closes the sentence begun before the list, so the four linked counter nodes are its
            // subject.
            HtmlHelper.AddTekst(uit, $"wordt sterk afgeraden.", true);
            HtmlHelper.AddLineBreak(uit);

            // Remark on explicit definitions: the explanation text goes into a frame element.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Opmerking: expliciete definities");
            // KaderStart returns the frame element; the three sentences below are added to kader,
            // so they appear inside it.
            XmlElement kader = HtmlHelper.KaderStart(uit);
            HtmlHelper.AddTekst(kader, $"De definitie-mogelijkheden in de config zijn in de loop van de tijd sterk uitgebreid.", true);
            HtmlHelper.AddTekst(kader, $"I.v.m. backward compatabiliteit wordt i.g.v. 'geen definitie' gebruik gemaakt van defaults.", true);
            HtmlHelper.AddTekst(kader, $"Omdate een aantal van deze defaults obsolete / verouderd is, is het advies nodes en attributen waar mogelijk in de config opnemen.", true);
            // This sentence is written to uit, not kader, so in the output it follows the frame
            // instead of sitting inside it.
            HtmlHelper.AddTekst(uit, $"Zie o.a. (speler/rand) lampjes en laag-plaatjes.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);

            // Remark on the number of groups: explains how media items are spread over stacks and
            // how the group count limits the stack count.
            HtmlHelper.AddHeaderTekst(uit, "H3", "Opmerking: aantal groepen");
            HtmlHelper.AddTekst(uit, $"De stapels worden verdeeld op basis van de media items.", true);
            HtmlHelper.AddTekst(uit, $"Er wordt een verdeling gemaakt waarbij het streven is: de media-items worden allemaal even veel (weinig) getoond.", true);
            HtmlHelper.AddTekst(uit, $"Dubbelingen zijn wel toegestaan om stapels te kunnen vullen.", true);
            HtmlHelper.AddTekst(uit, $"Verder is het zo dat voor elke groep maximaal 1 stapel wordt aangemaakt.", true);
            HtmlHelper.AddTekst(uit, $"Het aantal groepen beperkt dus het aantal stapels.", true);
            HtmlHelper.AddLineBreak(uit);
            // Bold-italic lead-in for the added note about the case of one group with more than
            // one stack.
            HtmlHelper.AddBoldItalicTekst(uit, $"Toevoeging vanaf 2020-11-08:", true);
            HtmlHelper.AddTekst(uit, $"Alleen als het aantal groepen 1 is, en het aantal stapels groter dan 1, wordt een alternatief algoritme gebruikt voor vullen van de stapels", true);
            HtmlHelper.AddTekst(uit, $"Enkel in dat geval worden de groep-items random over de stapels verdeeld.", true);
            HtmlHelper.AddLineBreak(uit);
            HtmlHelper.AddLineBreak(uit);
        }

        /// <summary>
        /// Writes a three-column layer table: a header row, then rows for Rand,
        /// OnderkantSpelKnopLaag and OnderRand. Each row has two plain value cells and a third cell
        /// holding text with a node link.
        /// </summary>
        private void AddLaagTabel(XmlElement div) {
            #region Laag tabel.
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, new string[] { "Laag-key", "aantal plaatjes", "Toelichting" });
            // rij is threaded through the calls: the first row comes from TabRij, each TabValueRij
            // call receives the previous rij, and the row it returns is the one the following
            // TabCol fills with the explanation cell.
            XmlElement rij = HtmlHelper.TabRij(table);
            rij = HtmlHelper.TabValueRij(rij, new string[] { "Rand", "3" });
            // TabCol with starting text returns the cell, so the node link and the closing period
            // can be appended to it.
            XmlElement cell = HtmlHelper.TabCol(rij, $"Laag voor het samenstellen van de ");
            DocumentCreator.AddLinkToNode(cell, "bovenkant van de rand", "ndLaagRand");
            HtmlHelper.AddTekst(cell, ".");

            rij = HtmlHelper.TabValueRij(rij, new string[] { "OnderkantSpelKnopLaag", "1" });
            // TabCol without text: the cell starts empty and begins with the link itself, which
            // reads "Laag".
            cell = HtmlHelper.TabCol(rij);
            DocumentCreator.AddLinkToNode(cell, "Laag", "ndLaagSpelKnopOnder");
            HtmlHelper.AddTekst(cell, $" voor (licht) effect onder de spelknop. Let op: een image op schermgrootte met default (uniform) stretch.");

            rij = HtmlHelper.TabValueRij(rij, new string[] { "OnderRand", "3" });
            cell = HtmlHelper.TabCol(rij, $"Laag voor het samenstellen van de ");
            // Uses the same node key, ndLaagRand, as the first row; only the link text differs
            // ("onderkant" instead of "bovenkant").
            DocumentCreator.AddLinkToNode(cell, "onderkant van de rand", "ndLaagRand");
            HtmlHelper.AddTekst(cell, ".");
            #endregion
        }

        /// <summary>
        /// Writes a two-column table with one row per lamp configuration case: no SpelerLampen
        /// node, a node holding Lamp sub-nodes, and an empty node.
        /// </summary>
        private void AddLampTabel(XmlElement div) {
            #region Lamp tabel.
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, new string[] { "Configuratie", "Toelichting" });
            XmlElement rij;
            XmlElement cell;

            // Each case gets a fresh row from TabRij on the table, unlike AddLaagTabel, which
            // passes its row through TabValueRij.
            rij = HtmlHelper.TabRij(table);
            cell = HtmlHelper.TabCol(rij, "Geen ");
            DocumentCreator.AddLinkToNode(cell, "SpelerLampen", "ndSpelerLampen");
            HtmlHelper.AddTekst(cell, "-node.", true);
            // The returned explanation cell is not kept because nothing more is added to it.
            HtmlHelper.TabCol(rij, "De twee default lampen worden op de speler getekend.", true);

            rij = HtmlHelper.TabRij(table);
            cell = HtmlHelper.TabCol(rij, "De node ");
            DocumentCreator.AddLinkToNode(cell, "SpelerLampen", "ndSpelerLampen");
            HtmlHelper.AddTekst(cell, " bevat 1 of meer ", true);
            // Second link in the same cell, to the Lamp sub-node ndSpelerLamp, placed between the
            // count text and " sub-nodes.".
            DocumentCreator.AddLinkToNode(cell, "Lamp", "ndSpelerLamp");
            HtmlHelper.AddTekst(cell, " sub-nodes.", true);
            HtmlHelper.TabCol(rij, "In plaats van de default lampen, worden de gedefinieerde lampen getekend.", true);

            rij = HtmlHelper.TabRij(table);
            cell = HtmlHelper.TabCol(rij, "Lege ");
            DocumentCreator.AddLinkToNode(cell, "SpelerLampen", "ndSpelerLampen");
            HtmlHelper.AddTekst(cell, "-node:", true);
            HtmlHelper.AddLineBreak(cell);
            // The literal <SpelerLampen /> is passed to AddTekst as a plain string, shown after a
            // line break as an example of the empty node.
            HtmlHelper.AddTekst(cell, "<SpelerLampen />");
            HtmlHelper.TabCol(rij, "Er worden GEEN lampen op de speler getekend.", true);


            #endregion
        }

        /// <summary>
        /// Adds one row to the phase table and returns its explanation cell, so the caller can keep
        /// appending text and links to it. The row holds the enum name, then the node link, then
        /// "Begin: " plus uitleg and two line breaks. For example, for ToonUitleg the third cell
        /// starts "Begin: Alle actieve spelers hebben de vraag beantwoord.", and the caller's text
        /// starts two lines lower.
        /// </summary>
        static private XmlElement AddSpelFaseRij(XmlElement tabel, enumSpelFase fase, string nodeName, string nodeKey, string uitleg) {
            XmlElement rij = HtmlHelper.AddTableRow(tabel);
            // The first column is the enum member name as given by ToString.
            HtmlHelper.AddTableCell(rij, $"{ fase.ToString()}");
            // Only a null nodeKey skips the middle cell, which would shift the explanation into
            // the second column under the "Speler configuratie" header. The calls above pass
            // string.Empty for phases without a node, and that still enters this branch.
            if (nodeKey != null) {
                XmlElement cell = HtmlHelper.AddTableCell(rij);
                DocumentCreator.AddLinkToNode(cell, nodeName, nodeKey);
            }
            // The explanation text is prefixed with "Begin: ", so the uitleg argument reads as the
            // condition that starts the phase.
            XmlElement cellUitleg = HtmlHelper.AddTableCell(rij, $"Begin: " + uitleg);
            // The two breaks separate the starting condition from whatever the caller appends
            // next.
            HtmlHelper.AddLineBreak(cellUitleg);
            HtmlHelper.AddLineBreak(cellUitleg);
            return cellUitleg;
        }

        /// <summary>
        /// Shorthand for an attribute link whose visible text is the attribute name itself; within
        /// this class it is called once, for VerbergVraag.
        /// </summary>
        static private void ZieAttrib(XmlNode div, string nodeID, string attribName)
        {
            DocumentCreator.AddLinkToAttribuut(div, attribName, nodeID, attribName);
        }

    }
}
