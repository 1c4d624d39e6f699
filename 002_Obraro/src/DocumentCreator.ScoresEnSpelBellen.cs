/*
 * Builds parts of the generated HTML documentation as XML nodes. These parts are the score-command
 * tables, the score-file and bubble-animation ("spelbel") sections, and the headings and index for
 * the game-counter paragraphs. Each method appends rows, cells, text, links and code blocks to the
 * parent node it is given, through HtmlHelper, so content appears in call order. The spelbel
 * section reads definitions, attribute nodes and action strings from MetaAppInfo and passes them
 * to the private table writers. The counter headings and the counter index share
 * _spelTellerTitles, GetAnchorParagraaf and chapter number 32, so their numbers and links match.
 */
namespace Obraro
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a three-column table with command syntax, usage links and explanation. Each row
        /// follows the same pattern: a command cell, a usage cell filled with "*) " entries, each a
        /// link followed by ".", and an explanation cell. Rows are added in the order they should
        /// be read.
        /// </summary>
        private static void WriteScoreCommandTabel(XmlNode parent)
        {
            var tabel = HtmlHelper.TabStart( parent);
            var tr = HtmlHelper.AddTableRow(tabel);
            HtmlHelper.TabHd(tr, "Score commando");
            HtmlHelper.TabHd(tr, "Toepassing / gebruik");
            HtmlHelper.TabHd(tr, "Uitleg");

            tr = HtmlHelper.TabRij(tabel);
            // The command cell is written here, but td is immediately reassigned to the usage
            // cell, because only the usage cell gets further links appended.
            var td = HtmlHelper.AddTableCell(tr, "_{SCORE:par1/par2/par3/par4}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToParagraaf(td, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(td, ".", true);
            HtmlHelper.AddTekst(td, "*) ");
            AddLinkToParagraaf(td, "Teller initialisatie", enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(td, ".", true);

            // The explanation cell is kept in tdTekst so that the fallback sentence for a missing
            // data path can be appended to the same cell.
            var tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer de score in de scorefile (par1) bij de opgegeven groep (par2) en code (par3) en veldnummer par4.", true);
            HtmlHelper.AddTekst(tdTekst, "Indien datapad par1/par2/par3 niet bestaat, substitueer par4.");

            tr = HtmlHelper.TabRij(tabel);
            // TEKST differs from SCORE in two ways: its usage links to the TellerVelden section
            // instead of the Startwaarde paragraph, and its fallback is the fifth parameter.
            td = HtmlHelper.AddTableCell(tr, "_{TEKST:par1/par2/par3/par4/par5}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToParagraaf(td, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(td, ".", true);
            HtmlHelper.AddTekst(td, "*) ");
            AddLinkToSectie(td, "Tellerveld initialisatie", enumMetaSectie.TellerVelden);
            HtmlHelper.AddTekst(td, ".", true);

            tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer de score in de scorefile (par1) bij de opgegeven groep (par2) en code (par3) en veldnummer par4.", true);
            HtmlHelper.AddTekst(tdTekst, "Indien datapad par1/par2/par3 niet bestaat, substitueer par5.", true);

            tr = HtmlHelper.TabRij(tabel);
            // SCORE% takes three parameters and no fallback; the explanation describes the score
            // as a percentage of the group total named by par2.
            td = HtmlHelper.AddTableCell(tr, "_{SCORE%:par1/par2/par3}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToParagraaf(td, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(td, ".", true);
            HtmlHelper.AddTekst(td, "*) ");
            AddLinkToParagraaf(td, "Teller initialisatie", enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(td, ".", true);

            tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer de score uit de scorefile (par1) bij de opgegeven groep (par2) en code (par3) uitgedrukt als percentage van de groepscore (par2).", true);

            tr = HtmlHelper.TabRij(tabel);
            td = HtmlHelper.AddTableCell(tr, "_{TOTAAL:par1/par2}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToParagraaf(td, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(td, ".", true);
            HtmlHelper.AddTekst(td, "*) ");
            AddLinkToParagraaf(td, "Teller initialisatie", enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(td, ".", true);

            tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer het totaal van alle scores in de scorefile (par1) in de opgegeven groep (par2).", true);

            tr = HtmlHelper.TabRij(tabel);
            // The ranking commands carry a single usage entry that links to the Ranglijst section,
            // with no comment-command link.
            td = HtmlHelper.AddTableCell(tr, "_{RANKITEMSTOP:par1/par2}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToSectie(td, "Ranglijsten", enumMetaSectie.Ranglijst);
            HtmlHelper.AddTekst(td, ".", true);

            tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer de xaml-code die op basis van de c# file par1 gegenereerd wordt voor de beste scores.", true);

            tr = HtmlHelper.TabRij(tabel);
            td = HtmlHelper.AddTableCell(tr, "_{RANKITEMSNEW:par1/par2}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToSectie(td, "Ranglijsten", enumMetaSectie.Ranglijst);
            HtmlHelper.AddTekst(td, ".", true);

            tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer de xaml-code die op basis van de c# file par1 gegenereerd wordt voor de nieuwe scores.", true);

            tr = HtmlHelper.TabRij(tabel);
            // RANKITEMCOUNT is shown with an empty parameter list; the count comes from the list
            // file named by the ScoreListFile attribute, as the explanation text says.
            td = HtmlHelper.AddTableCell(tr, "_{RANKITEMCOUNT:}_");
            td = HtmlHelper.AddTableCell(tr, "*) ");
            AddLinkToSectie(td, "Ranglijsten", enumMetaSectie.Ranglijst);
            HtmlHelper.AddTekst(td, ".", true);

            tdTekst = HtmlHelper.AddTableCell(tr, "Substitueer het aantal regels (scores) in de ranglijstfile. Deze file wordt op de herhalingnode gedefinieerd. Zie attribuut: ScoreListFile", true);

        }
        /// <summary>
        /// Writes the two-column table for the older commands. Each row goes through
        /// WriteScoreCommandRij, which adds the _{...}_ wrapper, so only the bare command text is
        /// passed here.
        /// </summary>
        private static void WriteObsoleteScoreCommandTabel(XmlNode parent)
        {
            var tabel = HtmlHelper.TabStart(parent);
            var tr = HtmlHelper.AddTableRow(tabel);
            HtmlHelper.AddTableHeader(tr, "Score commando:");
            HtmlHelper.AddTableHeader(tr, "Uitleg:");

            // The returned explanation cell lets extra sentences be appended to the TELLER row:
            // the default value and the empty-par1 case.
            var td = WriteScoreCommandRij(tabel, "TELLER:par1/par2", "Substitueer de actuele waarde van de teller waarvoor geldt: ID=par1.");
            HtmlHelper.AddTekst(td, "Als de teller niet gevonden wordt of niet bestaat, dan wordt defaultwaarde par2 gesubstitueerd.", true);
            HtmlHelper.AddTekst(td, "Let op: als par1 leeg is, dan wordt de teller van het voorwerp gesubstitueerd.");

            WriteScoreCommandRij(tabel, "DIR:CONFIG", "Substitueer pad naar directorie waar de config.xml in staat.");
            WriteScoreCommandRij(tabel, "DIR:XAML", "Substitueer pad naar de directorie waar het xaml-bestand in staat.");
            WriteScoreCommandRij(tabel, "DIR:PLAATJE", "Substitueer pad naar de voorwerpplaatjesdir.");
        }
        /// <summary>
        /// Adds a row with a command cell and an explanation cell. For example, commando "DIR:XAML"
        /// is shown as "_{DIR:XAML}_". It returns the explanation cell so callers can append more
        /// text to it.
        /// </summary>
        private static XmlElement WriteScoreCommandRij(XmlNode tabel, string commando, string uitleg)
        {
            var commandoTekst = "_{" + commando + "}_";
            var trDyn = HtmlHelper.AddTableRow(tabel);
            var td = HtmlHelper.AddTableCell(trDyn);
            HtmlHelper.AddTekst(td, commandoTekst);
            var tdUitleg = HtmlHelper.AddTableCell(trDyn);
            HtmlHelper.AddTekst(tdUitleg, uitleg, true);
            return tdUitleg;
        }

        /// <summary>
        /// Three-column variant of the row helper. It places an initialisation cell between the
        /// command cell and the explanation cell, and it also returns the explanation cell for
        /// further text.
        /// </summary>
        private static XmlElement WriteScoreCommandRij(XmlNode tabel, string commando, string initialisatie, string uitleg)
        {
            var commandoTekst = "_{" + commando + "}_";
            var trDyn = HtmlHelper.AddTableRow(tabel);
            var td = HtmlHelper.AddTableCell(trDyn);
            HtmlHelper.AddTekst(td, commandoTekst);
            var tdInit = HtmlHelper.AddTableCell(trDyn);
            HtmlHelper.AddTekst(tdInit, initialisatie);
            var tdUitleg = HtmlHelper.AddTableCell(trDyn);
            HtmlHelper.AddTekst(tdUitleg, uitleg, true);
            return tdUitleg;
        }
        /// <summary>
        /// Writes the prose for the score-file section into a new div. It links to the data-path
        /// section, the score-command section and the resource-folder paragraph. Line breaks
        /// separate the topics: what score files are, their structure and addressing, their
        /// location, and the read/write policy of one read per file per level and one write per
        /// update.
        /// </summary>
        private static void WriteSectieScoreFile(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddTekst(div, "Incidenteel wordt door de applicatie data naar file geschreven. Output files worden score files genoemd.", true);
            HtmlHelper.AddTekst(div, "Meestal worden tellerwaarden geschreven die een soort van score-functie hebben. Vandaar de naam score file.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Score files zijn xml-files met een vaste structuur.", true);
            HtmlHelper.AddTekst(div, "Deze structuur hoeft niet gekend om score-files te gebruiken.", true);
            HtmlHelper.AddTekst(div, "De locatie in de score file waar een waarde naartoe geschreven (gelezen) wordt, is een ");
            AddLinkToSectie(div, "datapad", enumMetaSectie.DataPad);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "De commando's waarmee de score file(s) bevraagd kunnen worden zijn: ");
            AddLinkToSectie(div, "score commando's", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            // The trailing " ." is a separate text node after the link, so the full stop follows
            // the link text.
            HtmlHelper.AddTekst(div, "Score files staan altijd in de ");
            AddLinkToParagraaf(div, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, " .", true);
            HtmlHelper.AddTekst(div, "De reden hiervoor is dat score-files niet ingepakt kunnen/mogen worden.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Het lezen van en schrijven naar score-files is geoptimaliseerd naar zo min mogelijk IO-bewerkingen.", true);
            HtmlHelper.AddTekst(div, "Per level wordt voor iedere score-file een object geopend EN opengehouden tot het einde van het level.", true);
            HtmlHelper.AddTekst(div, "Dit betekent maximaal 1 file-lees-actie per score-file per level.", true);
            HtmlHelper.AddTekst(div, "Na iedere score-update (increase/set) wordt de score-file geschreven.", true);
            HtmlHelper.AddTekst(div, "Ieder level zijn er dus zoveel file-schrijf-acties als er score-wijzigingen zijn.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
        /// <summary>
        /// Writes the spelbel chapter in fixed order: general, definition, location, trigger, and
        /// trigger filters. Three inputs come from appInfo: the "SpelBellen" definitions, used for
        /// the definition locations and the event table; the attributes of type SpelBelCode from
        /// the config root, used for the component list; and the "SpelBellenTriggerFilter" action
        /// string, used for the filter table.
        /// </summary>
        public static void WriteSectieSpelBellen(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parentHoofdStuk);
            var definities = appInfo.GetNodesFromName("SpelBellen");
            // Only the first SpelBellen definition is used to list the events. If there are none,
            // this is null, and WriteSpelBelEvents then writes no table.
            var metaSpelBel = definities.FirstOrDefault();
            var metaSpelBellencode = new List<MetaAtribNode>();
            // The list starts empty and is passed to LeesAttribsFromDataType together with the
            // config root. WriteUseLocaties then uses it to show which components can carry a
            // bubble animation.
            LeesAttribsFromDataType(metaSpelBellencode, appInfo.ConfigRoot, enumAttType.SpelBelCode);

            HtmlHelper.AddBoldTekst(div, "Algemeen.", true);
            HtmlHelper.AddTekst(div, "Een bel animatie is een kort durende animatie van enkele (soms ook 1) plaatjes uit een directory.", true);
            HtmlHelper.AddTekst(div, "Deze animatie wordt gedefinieerd uitgaande van een middelpunt, straal en duur.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Definitie", true);
            HtmlHelper.AddTekst(div, "Spelbellen worden gedefinieerd d.m.v. ");
            AddLinkToNode(div, "SpelBellen", "ndSpelBellen");
            HtmlHelper.AddTekst(div, "-nodes.", true);
            HtmlHelper.AddTekst(div, "Deze kunnen op root-niveau en sectie-niveau gedefinieerd worden: ", true);
            HtmlHelper.AddLineBreak(div);
            WriteDefinitieLocaties(div, definities);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Elke spelbeldefinitie heeft een uniek ID.", true);
            HtmlHelper.AddTekst(div, "M.b.v. dit ID kan naar de definitie verwezen worden.", true);
            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddBoldTekst(div, "Voorbeeld: schermvullende belanimatie (RotatorSpel).", true);

            // The examples are literal XML strings that start and end with CRLF and escape their
            // quotes. AddCode adds them to the div, so attribute names here are shown as text only
            // and are not checked against the config.
            var xmlVoorbeeld =
                "\r\n    <SpelBellen ID=\"symbolen\" BelDir=\"symbolen\" Event=\"Geen\" TriggerFilter=\"\" LaagIndex=\"-1\" SchaalSize=\"100\" SchaalIsComponentBased=\"True\" \r\n" +
                "                    AantalBellen=\"40\" MaxAantalBellen=\"-1\" RandomPlaatjes=\"True\" Richting=\"0\" Spreiding=\"360\" VariatieSpreiding=\"10\" \r\n" +
                "                    RichtingIsRelatief=\"False\" StartStraal=\"0\" Straal=\"600\" VariatieStraal=\"100\" \r\n" +
                "                    Duur=\"2\" VariatieDuur=\"2\" StartTijd=\"0\" VariatieStartTijd=\"1\" StartTijdIsRandom=\"True\" StartTijdDelta=\"0.5\" \r\n" +
                "                    BreedteHoogteRatio=\"1\" BelBreedte=\"70\" StartBelBreedte=\"40\" VariatieGrootte=\"0\" BelBreedteDelta=\"70\" \r\n" +
                "                    RotatieHoek=\"360\" VariatieRotatieHoek=\"0\" OrientatieIsRelatief=\"False\" RotatieToWiggleHoek=\"360\" />\r\n";
            HtmlHelper.AddCode(div, xmlVoorbeeld);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Plaats. (middelpunt bel-animatie)", true);
            HtmlHelper.AddTekst(div, "Bel-animaties worden gekoppeld componenten. Denk aan: voorwerpen, scoredisplays, tegels, etc.", true);
            HtmlHelper.AddTekst(div, "Het midden van het component op het moment dat de animatie gestart wordt, wordt gebruikt als middelpunt van de bel-animatie.", true);
            HtmlHelper.AddLineBreak(div);
            // The game's working name is passed through Lib.Kootjes before it is placed in the
            // sentence.
            HtmlHelper.AddTekst(div, $"Bij het spel {Lib.Kootjes(appInfo.WerkNaam)} kunnen aan de volgende componenten bel-animaties gehangen worden.", true);
            HtmlHelper.AddLineBreak(div);
            WriteUseLocaties(div, metaSpelBellencode);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Trigger", true);
            HtmlHelper.AddTekst(div, "Belanimaties kunnen op twee manieren gestart worden:", true);
            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Het op de definitie geselecteerde ");
            AddLinkToAttribuut(div, "event", "ndSpelBellen", "Event".ToString());
            HtmlHelper.AddTekst(div, " vindt plaats.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Via de knopactie: ");
            // The link text is the enum member's name, so renaming StartVoorwerpBellen changes the
            // visible text as well as the link target.
            AddLinkToKnopActie(div, enumAppActie.StartVoorwerpBellen.ToString(), enumAppActie.StartVoorwerpBellen);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            HtmlHelper.AddBoldItalicTekst(div, "Voorbeeld 1 - Start animatie via spelbel-event. (uit: RondoSpel)", true);

            // In this example the Evaluator's SpelBelCodes value "sterbellen" matches the
            // SpelBellen ID. This shows how a component refers to a definition by its ID.
            xmlVoorbeeld =
                "\r\n    <SpelBellen ID=\"sterbellen\" BelDir=\"ster\" Event=\"reeks\" TriggerFilter=\"speler|evaluatieas\" \r\n" +
                "        LaagIndex=\"1\" Straal=\"160\" AantalBellen=\"21\" BelBreedte=\"40\" Richting=\"0\" Spreiding=\"360\" VariatieSpreiding=\"360\" RichtingIsRelatief=\"true\" \r\n" +
                "        SchaalIsComponentBased=\"false\" RotatieHoek=\"720\" VariatieRotatieHoek=\"0\" RotatieToWiggleHoek=\"60\" OrientatieIsRelatief=\"true\" Duur=\"2\" />\r\n" +
                "    <Evaluator Plaatje=\"rand.png\" AsIndex=\"0\" Midden=\"120\" Breedte=\"160\" PlaatjeOk=\"randOK.png\" SpelBelCodes=\"sterbellen\" />\r\n";
            HtmlHelper.AddCode(div, xmlVoorbeeld);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            HtmlHelper.AddBoldItalicTekst(div, "Voorbeeld 2 - Start animatie via knopactie.", true);

            // Here Event="Geen" together with KnopActie "StartVoorwerpBellen(knopbellen)"
            // illustrates the second trigger route: the button action names the definition ID.
            xmlVoorbeeld =
                "\r\n    <SpelBellen ID=\"knopbellen\" BelDir=\"scorebellen\" Event=\"Geen\" TriggerFilter=\"\" LaagIndex=\"0\" SchaalSize=\"100\" SchaalIsComponentBased=\"True\" \r\n" +
                "          AantalBellen=\"17\" MaxAantalBellen=\"-1\" RandomPlaatjes=\"True\" Richting=\"0\" Spreiding=\"360\" VariatieSpreiding=\"0\" RichtingIsRelatief=\"False\" \r\n" +
                "          StartStraal=\"0\" Straal=\"60\" VariatieStraal=\"20\" \r\n" +
                "          Duur=\"1.2\" VariatieDuur=\"0\" StartTijd=\"0.03\" VariatieStartTijd=\"0.3\" StartTijdIsRandom=\"True\" StartTijdDelta=\"0.015\" \r\n" +
                "          BreedteHoogteRatio=\"1\" BelBreedte=\"30\" StartBelBreedte=\"0\" VariatieGrootte=\"0\" GrootteIsRandom=\"False\" BelBreedteDelta=\"0.5\" \r\n" +
                "          RotatieHoek=\"720\" VariatieRotatieHoek=\"2880\" OrientatieIsRelatief=\"False\" RotatieToWiggleHoek=\"360\" />\r\n" +
                "    <Voorwerp Plaatje=\"knop.png\" CenterX=\"50W\" CenterY=\"30H\" Breedte=\"80\" Hoogte=\"-1\" KnopTrigger=\"indrukknop\" KnopActie=\"StartVoorwerpBellen(knopbellen)\"/>\r\n";
            HtmlHelper.AddCode(div, xmlVoorbeeld);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, $"Bij het spel {Lib.Kootjes(appInfo.WerkNaam)} kan het event gevuld worden met de volgende waarden: ", true);
            HtmlHelper.AddLineBreak(div);
            // The event table is built from the Event attribute of the first definition read
            // above. The note that follows refers to the <geen> option in that list.
            WriteSpelBelEvents(div, metaSpelBel);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Merk op: als voor <geen> wordt gekozen, kan de belanimatie alleen via een knopactie gestart worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Filters op het trigger-event", true);
            HtmlHelper.AddTekst(div, "Als aan een component een belanimatie gekoppeld is, wil je niet altijd bij elk event een animatie.", true);
            HtmlHelper.AddTekst(div, "Bijvoorbeeld: bij een score-display moet alleen een bel-animatie gestart worden als de speler een punt behaald heeft, en niet de spelers van de andere displays.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Deze verfijning wordt gerealiseerd door het attribuut ");
            AddLinkToAttribuut(div, "TriggerFilter", "ndSpelBellen", "TriggerFilter");
            HtmlHelper.AddTekst(div, " met de juiste filterstring te vullen.", true);
            HtmlHelper.AddLineBreak(div);
            // The filter table is looked up by the action-string name "SpelBellenTriggerFilter".
            // If no action string has that name, only the surrounding text and line breaks are
            // written.
            WriteSpelBelTriggerFilter(div, appInfo, "SpelBellenTriggerFilter");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
        /// <summary>
        /// Lists the options of the definition's Event attribute with their explanations. Nothing
        /// is written if the definition is null or has no attribute named exactly "Event", not even
        /// the table header.
        /// </summary>
        private static void WriteSpelBelEvents(XmlElement parent, MetaConfigNode metaSpelBel)
        {
            if (metaSpelBel != null)
            {
                var metaEvent = metaSpelBel.Attribs.FirstOrDefault(x => x.AttribuutName == "Event");

                if (metaEvent != null)
                {
                    var tabel = HtmlHelper.TabStart(parent);
                    var tr = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabHd(tr, "Event:");
                    HtmlHelper.TabHd(tr, "Omschrijving:");
                    // index starts at -1 and is incremented before use, so it covers 0 to Count-1.
                    // With 3 options, indices 0, 1 and 2 are visited, and the loop stops once
                    // index is 2, since 2 < 2 is false.
                    var index = -1;
                    while (index < metaEvent.Opties.Count() - 1)
                    {
                        index++;
                        // Options and explanations are matched by the same index. string.Empty is
                        // passed as the default, which is what the next check compares against.
                        var eventString = Lib.GetItemFromIndex(metaEvent.Opties, index, string.Empty);
                        // An empty option gets no row. Its explanation at the same index is
                        // skipped as well, so later options still line up with their own
                        // explanations.
                        if (eventString != string.Empty)
                        {
                            var omschrijving = Lib.GetItemFromIndex(metaEvent.OptiesUitleg, index, string.Empty);
                            var trDyn = HtmlHelper.TabRij(tabel);
                            var td = HtmlHelper.AddTableCell(trDyn);
                            HtmlHelper.AddTekst(td, eventString);
                            var tdUitleg = HtmlHelper.AddTableCell(trDyn);
                            HtmlHelper.AddTekst(tdUitleg, omschrijving);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a two-column table with each keyword of the named action string and its
        /// explanation. The name is matched with Lib.IsGelijk. If appInfo is null or no action
        /// string matches, nothing is written. A match with no keywords gets a single "no filters"
        /// row.
        /// </summary>
        private static void WriteSpelBelTriggerFilter(XmlElement parent, MetaAppInfo appInfo, string triggerFilterActionString)
        {
            if (appInfo != null)
            {
                var metaTriggerFilterActionString = appInfo.ActionStrings.FirstOrDefault(x => Lib.IsGelijk(x.Naam, triggerFilterActionString));

                if (metaTriggerFilterActionString != null)
                {
                    var tabel = HtmlHelper.TabStart(parent);
                    var tr = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabHd(tr, "Filter:");
                    HtmlHelper.TabHd(tr, "Omschrijving:");

                    if (metaTriggerFilterActionString.KeyWords.Count() > 0)
                    {
                        foreach (var keyWord in metaTriggerFilterActionString.KeyWords)
                        {
                            var trDyn = HtmlHelper.TabRij(tabel);
                            var td = HtmlHelper.AddTableCell(trDyn);
                            // The first column shows the keyword's NameOfEnumField, which is the
                            // text to use in the TriggerFilter attribute.
                            HtmlHelper.AddTekst(td, keyWord.NameOfEnumField);
                            var tdUitleg = HtmlHelper.AddTableCell(trDyn);
                            HtmlHelper.AddTekst(tdUitleg, keyWord.Uitleg);
                        }
                    }
                    else
                    {
                        var tr2 = HtmlHelper.AddTableRow(tabel);
                        // The 2 passed here matches the two header columns, so the message fills
                        // the row under both headings.
                        var tdDec2 = HtmlHelper.AddTableCell(tr2, "Geen filters gevonden.", 2);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the anchor and the H3 heading for one counter paragraph. The number is the
        /// chapter plus the enum ordinal plus one; for example, a paragraph with value 0 becomes
        /// "32.1 Speltellers: " followed by its title from _spelTellerTitles. The anchor comes from
        /// GetAnchorParagraaf, the same source the index uses, so index links land on this heading.
        /// </summary>
        private static void StartParagraaf(XmlNode parent, enumMetaSpelTellerParagraaf paragraaf)
        {
            var anchor = GetAnchorParagraaf(paragraaf);
            var titel = _spelTellerTitles[paragraaf];
            // The chapter number is fixed at 32 here and again in WriteSpelTellerInhoud. Both
            // places must change together, or the heading numbers and the index entries will
            // disagree.
            var hoofdStuk = 32;
            var titelInMacro = $"{hoofdStuk}.{(int)paragraaf + 1} Speltellers: {titel}";

            HtmlHelper.AddAncherPoint(parent, anchor);
            HtmlHelper.AddHeaderTekst(parent, "H3", titelInMacro);
        }
        /// <summary>
        /// Writes the index of counter paragraphs: one indented anchor link per enum value, in the
        /// order Enum.GetValues returns them, which is sorted by underlying value. The link targets
        /// come from GetAnchorParagraaf, which StartParagraaf also uses.
        /// </summary>
        private static void WriteSpelTellerInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            foreach (enumMetaSpelTellerParagraaf par in System.Enum.GetValues(typeof(enumMetaSpelTellerParagraaf)))
            {
                var parDiv = AddTab(div, 3);
                var anchor = GetAnchorParagraaf(par);
                // Uses the same numbering as StartParagraaf but without the "Speltellers:" prefix;
                // for example, value 2 becomes "32.3 " plus its title.
                var paragraafInTab = $"{32}.{(int)par + 1} {_spelTellerTitles[par]}";
                HtmlHelper.AddAncherLink(parDiv, anchor, paragraafInTab);
                HtmlHelper.AddLineBreak(parDiv);
            }
        }
    }
}
