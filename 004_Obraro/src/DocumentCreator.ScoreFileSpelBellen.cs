/*
 * Generates parts of the help document as XML nodes: a table of score commands, the introductory
 * score file section, the spelbellen section, and the headings and contents links for the game
 * counter paragraphs. Every method appends to the node it receives through HtmlHelper calls, so
 * the order of the calls in a method is the order in which the text appears. The spelbellen
 * section reads data from MetaAppInfo: the first SpelBellen config node feeds the event table,
 * SpelBelCode attributes feed the component list, and a named action string feeds the filter
 * table. StartParagraaf and WriteSpelTellerInhoud share _spelTellerTitles and GetAnchorParagraaf,
 * so headings and contents links use the same anchors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using Microsoft.Win32;


namespace Obraro
{
    /// <summary>
    /// Class met alleen static methodes en static datamembers.
    /// </summary>
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Schrijf score command tabel in docuement
        /// </summary>
        /// <param name="parent">Parent node waarin de tabel geplaatst moet worden.</param>
        private static void WriteScoreCommandTabel(XmlNode parent)
        {

            // The returned table node is the parent of every row below; the header row defines
            // three columns, and each data row in this method adds exactly three cells in the same
            // order.
            var tabel = HtmlHelper.TabStart(parent);

            // The header row is made with AddTableRow, while the data rows below are made with
            // TabRij.
            var rij = HtmlHelper.AddTableRow(tabel);
            HtmlHelper.TabHd(rij, "Score commando");
            HtmlHelper.TabHd(rij, "Toepassing / gebruik");
            HtmlHelper.TabHd(rij, "Uitleg");

            rij = HtmlHelper.TabRij(tabel);
            // The first cell holds the command syntax as literal text, written with the same _{ }_
            // delimiters that WriteScoreCommandRij adds around the commands of the two-column
            // table.
            var rijCel1 = HtmlHelper.AddTableCell(rij, "_{SCORE:par1/par2/par3/par4}_");  
            // The usage cell is built in pieces: a marker, a link to the comment command
            // paragraph, a period, then a second marker and a link to counter initialisation; each
            // call appends to rijCel2, so their order is the order shown.
            var rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToParagraaf(rijCel2, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            HtmlHelper.AddTekst(rijCel2, "*) ");
            AddLinkToParagraaf(rijCel2, "Teller initialisatie", enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            // The explanation is written as the cell's initial text, and the fallback sentence is
            // then appended to the same cell.
            var rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer de score in de scorefile (par1) bij de opgegeven groep (par2) en code (par3) en veldnummer par4.", true); 
            HtmlHelper.AddTekst(rijCel3, "Indien datapad par1/par2/par3 niet bestaat, substitueer par4.");

            rij = HtmlHelper.TabRij(tabel);
            // TEKST takes five parameters, and its usage cell links to the counter field section
            // instead of the Startwaarde paragraph used by the SCORE rows.
            rijCel1 = HtmlHelper.AddTableCell(rij, "_{TEKST:par1/par2/par3/par4/par5}_");  
            rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToParagraaf(rijCel2, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            HtmlHelper.AddTekst(rijCel2, "*) ");
            AddLinkToSectie(rijCel2, "Tellerveld initialisatie", enumMetaSectie.TellerVelden);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer de score in de scorefile (par1) bij de opgegeven groep (par2) en code (par3) en veldnummer par4.", true);
            HtmlHelper.AddTekst(rijCel3, "Indien datapad par1/par2/par3 niet bestaat, substitueer par5.", true);

            
            rij = HtmlHelper.TabRij(tabel);
            // The percentage variant takes three parameters and has no fallback sentence, so its
            // explanation cell gets only its initial text.
            rijCel1 = HtmlHelper.AddTableCell(rij, "_{SCORE%:par1/par2/par3}_");          
            rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToParagraaf(rijCel2, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            HtmlHelper.AddTekst(rijCel2, "*) ");
            AddLinkToParagraaf(rijCel2, "Teller initialisatie", enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer de score uit de scorefile (par1) bij de opgegeven groep (par2) en code (par3) uitgedrukt als percentage van de groepscore (par2).", true); 

            rij = HtmlHelper.TabRij(tabel);
            // TOTAAL takes two parameters, the score file and the group whose scores are summed.
            rijCel1 = HtmlHelper.AddTableCell(rij, "_{TOTAAL:par1/par2}_");
            rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToParagraaf(rijCel2, "Commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            HtmlHelper.AddTekst(rijCel2, "*) ");
            AddLinkToParagraaf(rijCel2, "Teller initialisatie", enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer het totaal van alle scores in de scorefile (par1) in de opgegeven groep (par2).", true); 

            rij = HtmlHelper.TabRij(tabel);
            // The two ranking commands and the count command link only to the ranking section, so
            // their usage cell has one entry where the rows above have two.
            rijCel1 = HtmlHelper.AddTableCell(rij, "_{RANKITEMSTOP:par1/par2}_");         
            rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToSectie(rijCel2, "Ranglijsten", enumMetaSectie.Ranglijst);
            HtmlHelper.AddTekst(rijCel2,".", true);
            rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer de xaml-code die op basis van de c# file par1 gegenereerd wordt voor de beste scores.", true); 

            rij = HtmlHelper.TabRij(tabel);
            rijCel1 = HtmlHelper.AddTableCell(rij, "_{RANKITEMSNEW:par1/par2}_");        
            rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToSectie(rijCel2, "Ranglijsten", enumMetaSectie.Ranglijst);
            HtmlHelper.AddTekst(rijCel2,".", true);
            rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer de xaml-code die op basis van de c# file par1 gegenereerd wordt voor de nieuwe scores.", true); 

            rij = HtmlHelper.TabRij(tabel);
            // RANKITEMCOUNT is written with an empty parameter list; its explanation refers to the
            // ScoreListFile attribute on the repeat node, where the ranking file is defined.
            rijCel1 = HtmlHelper.AddTableCell(rij, "_{RANKITEMCOUNT:}_");  
            rijCel2 = HtmlHelper.AddTableCell(rij, "*) ");
            AddLinkToSectie(rijCel2, "Ranglijsten", enumMetaSectie.Ranglijst);
            HtmlHelper.AddTekst(rijCel2, ".", true);
            rijCel3 = HtmlHelper.AddTableCell(rij, "Substitueer het aantal regels (scores) in de ranglijstfile. Deze file wordt op de herhalingnode gedefinieerd. Zie attribuut: ScoreListFile", true);
        }


        /// <summary>
        /// Schrijf score command tabel in docuement.
        /// Niet meer gebruikt.
        /// </summary>
        /// <remarks>
        /// Vanaf versie 5.3.0.0 vervangen door een <see cref="DocumentCreator"/>.<see cref="WriteScoreCommandTabel"/>.
        /// </remarks>
        /// <param name="parent">Parent node waarin de tabel geplaatst moet worden.</param>
        private static void WriteObsoleteScoreCommandTabel(XmlNode parent)
        {

            // Two-column layout of command and explanation, matching the three-argument overload
            // of WriteScoreCommandRij.
            var tabel = HtmlHelper.TabStart(parent);

            var hdr = HtmlHelper.AddTableRow(tabel);
            HtmlHelper.AddTableHeader(hdr, "Score commando:");
            HtmlHelper.AddTableHeader(hdr, "Uitleg:");

            // The returned explanation cell lets the two extra sentences, about the default value
            // and the empty par1 case, be appended to the TELLER row.
            var rij = WriteScoreCommandRij(tabel, "TELLER:par1/par2", "Substitueer de actuele waarde van de teller waarvoor geldt: ID=par1.");
            HtmlHelper.AddTekst(rij, "Als de teller niet gevonden wordt of niet bestaat, dan wordt defaultwaarde par2 gesubstitueerd.", true);
            HtmlHelper.AddTekst(rij, "Let op: als par1 leeg is, dan wordt de teller van het voorwerp gesubstitueerd.");

            // The DIR rows need no extra text, so the returned cell is not kept.
            WriteScoreCommandRij(tabel, "DIR:CONFIG", "Substitueer pad naar directorie waar de config.xml in staat.");
            WriteScoreCommandRij(tabel, "DIR:XAML", "Substitueer pad naar de directorie waar het xaml-bestand in staat.");
            WriteScoreCommandRij(tabel, "DIR:PLAATJE", "Substitueer pad naar de voorwerpplaatjesdir.");


        }


        /// <summary>
        /// Schrijf score command rij.
        /// </summary>
        /// <param name="tabel">Tabel waarin de rij geplaatst moet worden.</param>
        /// <param name="commando">Commando dat uitgelegd wordt.</param>
        /// <param name="uitleg">Uitleg van het commando.</param>
        /// <returns>Uitleg cell.</returns>
        private static XmlElement WriteScoreCommandRij(XmlNode tabel, String commando, String uitleg)
        {
            // The command is wrapped as _{...}_, so for commando "DIR:XAML" the first cell shows
            // _{DIR:XAML}_.
            var cmd = "_{" + commando + "}_";
            var rij = HtmlHelper.AddTableRow(tabel);
            // The explanation cell is returned rather than the row, so callers can append further
            // sentences to it.
            var cel = HtmlHelper.AddTableCell(rij); HtmlHelper.AddTekst(cel, cmd);
            var uit = HtmlHelper.AddTableCell(rij); HtmlHelper.AddTekst(uit, uitleg, true);
            return uit;
        }


        /// <summary>
        /// Schrijf score command rij.
        /// </summary>
        /// <param name="tabel">Tabel waarin de rij geplaatst moet worden.</param>
        /// <param name="commando">Commando dat uitgelegd wordt.</param>
        /// <param name="initialisatie">Initialisatie van het commando.</param>
        /// <param name="uitleg">Uitleg van het commando.</param>
        /// <returns>Uitleg cell.</returns>
        private static XmlElement WriteScoreCommandRij(XmlNode tabel, String commando, String initialisatie, String uitleg)
        {
            // Same wrapping as the other overload; for three-column tables the initialisation text
            // goes in the middle cell, between the command and the explanation.
            var cmd = "_{" + commando + "}_";
            var rij = HtmlHelper.AddTableRow(tabel);
            var cel = HtmlHelper.AddTableCell(rij); HtmlHelper.AddTekst(cel, cmd);
            var init = HtmlHelper.AddTableCell(rij); HtmlHelper.AddTekst(init, initialisatie);
            var uit = HtmlHelper.AddTableCell(rij); HtmlHelper.AddTekst(uit, uitleg, true);
            return uit;
        }


        /// <summary>
        /// Schrijf sectie scorefile (verkort aan nieuwe refactoring).
        /// </summary>
        /// <remarks>
        /// Deze sectie is md_hoofdstuk als header en verder onderverdeeld in:
        /// 
        /// md_div
        ///    |-> md_para 
        ///    |        |
        ///    |        |->Introductie scorefile
        ///    |-> md_para 
        ///            |
        ///            |->Introductie gebruik scorefile commando's in xaml
        /// 
        /// Extrapolatie van ScorefileShow
        /// </remarks>
        /// <param name="parentHoofdStuk">Markdown hoofdstuk parent node.</param>
        /// <param name="appInfo">Applicatie info.</param>
        private static void WriteSectieScoreFile(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // All text of the section goes into one div under the chapter node; the line breaks
            // split it into the introduction, the links to data path and score commands, the
            // resource directory rule and the IO behaviour.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddTekst(div, "Incidenteel wordt door de applicatie data naar file geschreven. Output files worden score files genoemd.", true);
            HtmlHelper.AddTekst(div, "Meestal worden tellerwaarden geschreven die een soort van score-functie hebben. Vandaar de naam score file.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Score files zijn xml-files met een vaste structuur.", true);
            HtmlHelper.AddTekst(div, "Deze structuur hoeft niet gekend om score-files te gebruiken.", true);

            HtmlHelper.AddTekst(div, "De locatie in de score file waar een waarde naartoe geschreven (gelezen) wordt, is een ");
            // The data path and score command references are links to other sections, and each is
            // followed by a separate period text, so the link text carries no punctuation.
            AddLinkToSectie(div, "datapad", enumMetaSectie.DataPad);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddTekst(div, "De commando's waarmee de score file(s) bevraagd kunnen worden zijn: ");
            AddLinkToSectie(div, "score commando's", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Score files staan altijd in de ");
            // This is a paragraph link keyed by the file system paragraph enum, not a section link
            // like the two above.
            AddLinkToParagraaf(div, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, " .", true);

            HtmlHelper.AddTekst(div, "De reden hiervoor is dat score-files niet ingepakt kunnen/mogen worden.", true);

            HtmlHelper.AddLineBreak(div);
            // The described IO pattern is one read per score file per level and one write per
            // score change; for example, five score changes in a level give five writes but at
            // most one read per file.
            HtmlHelper.AddTekst(div, "Het lezen van en schrijven naar score-files is geoptimaliseerd naar zo min mogelijk IO-bewerkingen.", true);
            HtmlHelper.AddTekst(div, "Per level wordt voor iedere score-file een object geopend EN opengehouden tot het einde van het level.", true);
            HtmlHelper.AddTekst(div, "Dit betekent maximaal 1 file-lees-actie per score-file per level.", true);
            HtmlHelper.AddTekst(div, "Na iedere score-update (increase/set) wordt de score-file geschreven.", true);
            HtmlHelper.AddTekst(div, "Ieder level zijn er dus zoveel file-schrijf-acties als er score-wijzigingen zijn.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }


        /// <summary>
        /// Schrijf sectie spelbellen.
        /// </summary>
        /// <remarks>
        /// Deze sectie is md_hoofdstuk als header en verder onderverdeeld in:
        /// 
        /// md_div
        ///    |-> md_para 
        ///            |
        ///            |->Introductie spelbellen
        /// </remarks>
        /// <param name="parentHoofdStuk">Markdown hoofdstuk parent node.</param>
        /// <param name="appInfo">De applicatie info.</param>
        public static void WriteSectieSpelBellen(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Every part of the section is appended to this single div.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            // Lees spelbellen en attributen.
            var metaSpelBellen = appInfo.GetNodesFromName("SpelBellen");
            // FirstOrDefault yields null when no SpelBellen node exists; WriteSpelBelEvents then
            // writes nothing, so the event table is left out without an error.
            var metaSpelBel = metaSpelBellen.FirstOrDefault();
            // Collected up front so that WriteUseLocaties further down can list the components
            // that carry a SpelBelCode attribute.
            var lijstAtribsWaarSpelBelGebruitWordt = new List<MetaAtribNode>();
            LeesAttribsFromDataType(lijstAtribsWaarSpelBelGebruitWordt, appInfo.ConfigRoot, enumAttType.SpelBelCode);

            HtmlHelper.AddBoldTekst(div, "Algemeen.",true);
            HtmlHelper.AddTekst(div, "Een bel animatie is een kort durende animatie van enkele (soms ook 1) plaatjes uit een directory.", true);
            HtmlHelper.AddTekst(div, "Deze animatie wordt gedefinieerd uitgaande van een middelpunt, straal en duur.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Definitie",true);
            HtmlHelper.AddTekst(div, "Spelbellen worden gedefinieerd d.m.v. ");
            // The link targets the node ndSpelBellen, which the two AddLinkToAttribuut calls below
            // also use as the node name.
            AddLinkToNode(div, "SpelBellen", "ndSpelBellen");
            HtmlHelper.AddTekst(div, "-nodes.", true);
            HtmlHelper.AddTekst(div, "Deze kunnen op root-niveau en sectie-niveau gedefinieerd worden: ", true);

            HtmlHelper.AddLineBreak(div);
            // The definition locations are written from the full list of SpelBellen nodes, not
            // only from the first one.
            WriteDefinitieLocaties(div, metaSpelBellen);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Elke spelbeldefinitie heeft een uniek ID.", true);
            HtmlHelper.AddTekst(div, "M.b.v. dit ID kan naar de definitie verwezen worden.", true);

            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddBoldTekst(div, "Voorbeeld: schermvullende belanimatie (RotatorSpel).",true);
            // The example is a verbatim string, so each doubled quote appears as a single quote in
            // the document, and the leading newline and indentation are kept as written.
            HtmlHelper.AddCode(div,
              @"
    <SpelBellen ID=""symbolen"" BelDir=""symbolen"" Event=""Geen"" TriggerFilter="""" LaagIndex=""-1"" SchaalSize=""100"" SchaalIsComponentBased=""True"" 
                    AantalBellen=""40"" MaxAantalBellen=""-1"" RandomPlaatjes=""True"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""10"" 
                    RichtingIsRelatief=""False"" StartStraal=""0"" Straal=""600"" VariatieStraal=""100"" 
                    Duur=""2"" VariatieDuur=""2"" StartTijd=""0"" VariatieStartTijd=""1"" StartTijdIsRandom=""True"" StartTijdDelta=""0.5"" 
                    BreedteHoogteRatio=""1"" BelBreedte=""70"" StartBelBreedte=""40"" VariatieGrootte=""0"" BelBreedteDelta=""70"" 
                    RotatieHoek=""360"" VariatieRotatieHoek=""0"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
");
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Plaats. (middelpunt bel-animatie)", true);
            HtmlHelper.AddTekst(div, "Bel-animaties worden gekoppeld componenten. Denk aan: voorwerpen, scoredisplays, tegels, etc.", true);
            HtmlHelper.AddTekst(div, "Het midden van het component op het moment dat de animatie gestart wordt, wordt gebruikt als middelpunt van de bel-animatie.", true);
            HtmlHelper.AddLineBreak(div);

            // The game name comes from appInfo.WerkNaam, so this sentence and the list that
            // follows are specific to the documented application.
            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " kunnen aan de volgende componenten bel-animaties gehangen worden.", true);
            HtmlHelper.AddLineBreak(div);

            // Uses the SpelBelCode attribute list gathered at the start of the method.
            WriteUseLocaties(div, lijstAtribsWaarSpelBelGebruitWordt);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Trigger",true);
            HtmlHelper.AddTekst(div, "Belanimaties kunnen op twee manieren gestart worden:", true);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Het op de definitie geselecteerde ");
            // The first trigger links to the Event attribute on the SpelBellen node; the second
            // links to a button action.
            AddLinkToAttribuut(div, "event", "ndSpelBellen", "Event");
            HtmlHelper.AddTekst(div, " vindt plaats.", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Via de knopactie: ");
            // The link text is the enum member name itself, so renaming StartVoorwerpBellen also
            // changes the visible text; the second example below calls it as
            // StartVoorwerpBellen(knopbellen).
            AddLinkToKnopActie(div, enumAppActie.StartVoorwerpBellen.ToString(),enumAppActie.StartVoorwerpBellen);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddBoldItalicTekst(div, "Voorbeeld 1 - Start animatie via spelbel-event. (uit: RondoSpel)",true);
            // Example 1 ties definition and use together: the Evaluator's SpelBelCodes refers to
            // the SpelBellen ID sterbellen.
            HtmlHelper.AddCode(div,
              @"
    <SpelBellen ID=""sterbellen"" BelDir=""ster"" Event=""reeks"" TriggerFilter=""speler|evaluatieas"" 
        LaagIndex=""1"" Straal=""160"" AantalBellen=""21"" BelBreedte=""40"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""360"" RichtingIsRelatief=""true"" 
        SchaalIsComponentBased=""false"" RotatieHoek=""720"" VariatieRotatieHoek=""0"" RotatieToWiggleHoek=""60"" OrientatieIsRelatief=""true"" Duur=""2"" />
    <Evaluator Plaatje=""rand.png"" AsIndex=""0"" Midden=""120"" Breedte=""160"" PlaatjeOk=""randOK.png"" SpelBelCodes=""sterbellen"" />
");
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            HtmlHelper.AddBoldItalicTekst(div, "Voorbeeld 2 - Start animatie via knopactie.",true);
            // Example 2 sets Event to Geen and starts the animation through the KnopActie on the
            // Voorwerp, passing the definition ID knopbellen.
            HtmlHelper.AddCode(div,
              @"
    <SpelBellen ID=""knopbellen"" BelDir=""scorebellen"" Event=""Geen"" TriggerFilter="""" LaagIndex=""0"" SchaalSize=""100"" SchaalIsComponentBased=""True"" 
          AantalBellen=""17"" MaxAantalBellen=""-1"" RandomPlaatjes=""True"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""0"" RichtingIsRelatief=""False"" 
          StartStraal=""0"" Straal=""60"" VariatieStraal=""20"" 
          Duur=""1.2"" VariatieDuur=""0"" StartTijd=""0.03"" VariatieStartTijd=""0.3"" StartTijdIsRandom=""True"" StartTijdDelta=""0.015"" 
          BreedteHoogteRatio=""1"" BelBreedte=""30"" StartBelBreedte=""0"" VariatieGrootte=""0"" GrootteIsRandom=""False"" BelBreedteDelta=""0.5"" 
          RotatieHoek=""720"" VariatieRotatieHoek=""2880"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpBellen(knopbellen)""/>
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " kan het event gevuld worden met de volgende waarden: ", true);
            HtmlHelper.AddLineBreak(div);
            // The event options are read from the Event attribute of the first SpelBellen
            // definition only.
            WriteSpelBelEvents(div, metaSpelBel);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Merk op: als voor <geen> wordt gekozen, kan de belanimatie alleen via een knopactie gestart worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Filters op het trigger-event",true);
            HtmlHelper.AddTekst(div, "Als aan een component een belanimatie gekoppeld is, wil je niet altijd bij elk event een animatie.", true);
            HtmlHelper.AddTekst(div, "Bijvoorbeeld: bij een score-display moet alleen een bel-animatie gestart worden als de speler een punt behaald heeft, en niet de spelers van de andere displays.", true);
            
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Deze verfijning wordt gerealiseerd door het attribuut ");
            AddLinkToAttribuut(div, "TriggerFilter", "ndSpelBellen", "TriggerFilter");
            HtmlHelper.AddTekst(div, " met de juiste filterstring te vullen.", true);

            HtmlHelper.AddLineBreak(div);
            // The action string is looked up by the name SpelBellenTriggerFilter; if the
            // application has none, no filter table is written.
            WriteSpelBelTriggerFilter(div,appInfo,"SpelBellenTriggerFilter");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }


        /// <summary>
        /// Schrijf spel events.
        /// </summary>
        /// <param name="parent">Parent node waarin geschreven wordt.</param>
        /// <param name="metaSpelBel">Meta waarde van SpelBall.</param>
        private static void WriteSpelBelEvents(XmlElement parent, MetaConfigNode metaSpelBel)
        {
            // Null means the config has no SpelBellen node; then nothing is written, not even an
            // empty table.
            if (metaSpelBel != null)
            {
                // Only the first attribute named Event is used; without one, the method also
                // writes nothing.
                var eventAttrib = metaSpelBel.Attribs.FirstOrDefault(x => x.AttribuutName == "Event");
                if (eventAttrib != null)
                {
                    var ev = HtmlHelper.TabStart(parent);

                    var rij = HtmlHelper.TabRij(ev);
                    HtmlHelper.TabHd(rij, "Event:");
                    HtmlHelper.TabHd(rij, "Omschrijving:");

                    // The index starts at -1 and is incremented before use, so it runs from 0 to
                    // Count-1; with three options the body sees 0, 1 and 2, and the loop stops
                    // once index equals 2.
                    int index = -1;
                    while (index < eventAttrib.Opties.Count() - 1)
                    {
                        index++;

                        // Options that come back as String.Empty are skipped and get no row.
                        var opt = Lib.GetItemFromIndex(eventAttrib.Opties, index, String.Empty);
                        if (opt != String.Empty)
                        {
                            // The description is looked up at the same index with String.Empty
                            // passed as the default value, so options and descriptions are paired
                            // purely by position.
                            var uitleg = Lib.GetItemFromIndex(eventAttrib.OptiesUitleg, index, String.Empty);
                            rij = HtmlHelper.TabRij(ev);
                            var cel1 = HtmlHelper.AddTableCell(rij);
                            HtmlHelper.AddTekst(cel1, opt);
                            var cel2 = HtmlHelper.AddTableCell(rij);
                            HtmlHelper.AddTekst(cel2, uitleg);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Schrijf spelbel trigger filter actiestring.
        /// </summary>
        /// <param name="parent">Parent node waarin geschreven wordt.</param>
        /// <param name="appInfo">Applicatie meta info.</param>
        /// <param name="triggerFilterActionString">Actie filter string.</param>
        private static void WriteSpelBelTriggerFilter(XmlElement parent, MetaAppInfo appInfo, String triggerFilterActionString)
        {
            // A null appInfo writes nothing.
            if(appInfo != null)
            {
                // Takes the first action string whose Naam matches through IsGelijk; when none
                // matches, the method writes nothing.
                var spelBellenActieString = appInfo.ActionStrings.FirstOrDefault(x => x.Naam.IsGelijk(triggerFilterActionString));
                if (spelBellenActieString != null)
                {
                    // The headers are written as soon as the action string exists, so an action
                    // string without keywords still produces a table.
                    var tabel = HtmlHelper.TabStart(parent);

                    var rij = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabHd(rij, "Filter:");
                    HtmlHelper.TabHd(rij, "Omschrijving:");

                    // With keywords, each one becomes a row of its enum field name and its
                    // explanation, in the order KeyWords yields them; with none, one row with a
                    // single message cell is added, so the table does not end with only headers.
                    if (spelBellenActieString.KeyWords.Count() > 0)
                    {
                        foreach (var key in spelBellenActieString.KeyWords)
                        {
                            rij = HtmlHelper.TabRij(tabel);
                            var cel1 = HtmlHelper.AddTableCell(rij);
                            HtmlHelper.AddTekst(cel1, key.NameOfEnumField);
                            var cel2 = HtmlHelper.AddTableCell(rij);
                            HtmlHelper.AddTekst(cel2, key.Uitleg);
                        }
                    }
                    else
                    {
                        var rij1 = HtmlHelper.AddTableRow(tabel);
                        HtmlHelper.AddTableCell(rij1, "Geen filters gevonden." , 2);
                    }

                }
            }
        }

        /// <summary>
        /// Schrijf spel teller paragraaf. (verkort aan nieuwe refactoring).
        /// </summary>
        /// <param name="parent">Parent node.</param>
        /// <param name="paragraaf">Paragraaf enumeratie.</param>
        private static void StartParagraaf(XmlNode parent, enumMetaSpelTellerParagraaf paragraaf)
        {
            // Anchor and title come from the same sources that WriteSpelTellerInhoud uses, so the
            // contents links land on these headings.
            var anchor = GetAnchorParagraaf(paragraaf);
            var title = _spelTellerTitles[paragraaf];
            // Chapter number 30 is fixed, and the sub-number is the enum's integer value plus one;
            // an enum value with integer 2 and title T gives "30.3 Speltellers: T".
            var nummerString = 30.ToString() + "." + ((int)paragraaf + 1).ToString() + " Speltellers: " + title;

            // The anchor point is added before the H3 heading, so a link lands at the top of the
            // heading.
            HtmlHelper.AddAncherPoint(parent,anchor);
            HtmlHelper.AddHeaderTekst(parent, "H3", nummerString);
        }

        
        /// <summary>
        /// Schrijf spel teller inhoud.
        /// </summary>
        /// <param name="div">Parent noded waarin geschreven moet worden.</param>
        private static void WriteSpelTellerInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            // Enum.GetValues returns the values ordered by their underlying value, so the contents
            // follow the numeric order of enumMetaSpelTellerParagraaf.
            foreach (enumMetaSpelTellerParagraaf paragraaf in Enum.GetValues(typeof(enumMetaSpelTellerParagraaf)))
            {
                // Each entry gets its own tab node at indentation level 3; the link and the line
                // break go into that node, not into div.
                var tab = AddTab(div, 3);

                var anchor = GetAnchorParagraaf(paragraaf);
                var title = _spelTellerTitles[paragraaf];
                // Same numbering as StartParagraaf but without the Speltellers prefix, so both
                // formulas must change together or contents and headings show different numbers;
                // integer 0 with title T gives "30.1 T".
                var nummerString = 30.ToString() + "." + ((int)paragraaf+1).ToString() + " " + title;

                HtmlHelper.AddAncherLink(tab,anchor, nummerString);
                HtmlHelper.AddLineBreak(tab);
            }
        }
    }
}
