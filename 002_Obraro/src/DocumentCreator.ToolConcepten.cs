/*
 * Builds the "tool concepts" chapter of the generated HTML documentation, plus the helper tables
 * and headings that chapter and the tool chapter use, by passing XmlNode and XmlElement targets to
 * HtmlHelper. WriteToolConcepts writes one concept paragraph after another into a single div, and
 * in most of them calls SchrijfToolTabel to list the app modes involved, with descriptions from
 * GetToolOms and links made by AddLinkToParagraaf. Tool paragraphs in chapter 4 are numbered from
 * the enum's integer value, both in the table of contents (WriteToolsInhoud) and in the headings
 * (StartToolParagraaf). Both also take their anchor ids from GetAnchorParagraaf, so each contents
 * entry links to its matching heading.
 */
namespace Obraro
{
    using System;
    using System.Xml;
    using System.Windows;


    /// <summary>
    /// Klassewrapper voor het genereren van de documentatie.<br />
    /// Op HtmlHelper creeert het de documentatie.
    /// </summary>
    public static partial class DocumentCreator
    {
        /// <summary>Schrijf de documentatie voor het gebruik van de tool.</summary>
        private static void WriteToolConcepts(XmlNode parentHoofdStuk, MetaAppInfo appInfo)
        {

            // Every concept paragraph goes into this one div. The deeper indentation of the lines
            // below only marks which paragraph they belong to; apart from the example and the
            // AdvStart block, all text is added to div0 itself.
            XmlElement div0 = HtmlHelper.AddDiv(parentHoofdStuk);
            // Each StartToolConceptParagraaf call opens a section keyed by an
            // enumMetaParToolConcepts value. The text that follows belongs to that section until
            // the next call, so moving a block of lines moves it to another concept.
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Documentatie);
                HtmlHelper.AddTekst(div0 ,"Alle documentatie wordt vanuit de executable gegenereerd." , true);
                HtmlHelper.AddTekst(div0 ,"Op deze manier is versie en documentatie gekoppeld." , true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0 ,"De documentatie wordt gegenereerd via de AppMode(s): " , true);
                // Uses the params overload with one tool, so the table has a single row and no
                // remark text.
                SchrijfToolTabel(div0 , enumMetaParTools.Documentatie);
            HtmlHelper.AddLineBreak(div0);
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Logging);
                HtmlHelper.AddTekst(div0 ,"Logging is het wegschrijven van data tijdens het spelen van het spel." , true);
                HtmlHelper.AddTekst(div0 ,"Denk hierbij aan: foutmeldingen, tellerwaarden, etc." , true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0 ,"Logging wordt gestart via de appmode(s): " , true);
                SchrijfToolTabel(div0 , enumMetaParTools.Testing);
                HtmlHelper.AddTekst(div0 ,"Logging kan gebruikt worden voor testen van xaml-code:" , true);
                HtmlHelper.AddLineBreak(div0);

                // The example gets its own element from StartVoorbeeld. The title, texts and code
                // samples up to the next div0 line go into div1, not div0.
                XmlElement div1 = StartVoorbeeld(div0, enumMetaVoorbeeld.TestXaml);
                HtmlHelper.VbTitle(div1, "Voorbeeld testen xaml-code.");
                HtmlHelper.AddLineBreak(div1);
                HtmlHelper.AddTekst(div1, "Start de test-mode m.b.v. deze settingsfile:", true);
                // A verbatim string, so each doubled quote becomes one quote in the XML sample.
                // The leading newline and the indentation are passed to VbCode as part of the
                // text.
                HtmlHelper.VbCode(div1, @"
    <?xml version=""1.0""?>
    <Settings>
        <StartUpPars AppMode=""testing"" StartHerhalingID=""testxaml"" />
    </Settings>
");
                // The herhaling id named here must match StartHerhalingID in the sample above and
                // the Herhaling ID in the config sample below.
                HtmlHelper.AddTekst(div1, "Merk op dat bij starten van de applicatie naar de herhaling 'testxaml' wordt gesprongen.", true);
                HtmlHelper.AddLineBreak(div1);
                HtmlHelper.AddLineBreak(div1);
                HtmlHelper.AddTekst(div1, "Voeg in de config (tijdelijk!) de volgende sectie definitie toe.", true);
                HtmlHelper.AddTekst(div1, "Omdat in de settingsfile een verwijzing naar de herhaling 'testxaml' staat,", true);
                HtmlHelper.AddTekst(div1, "maakt niet uit of deze sectie vooraan, achteraan of ergens daartussen wordt toegevoegd.", true);
                HtmlHelper.VbCode(div1,  @"  
    <Sectie>    
        <Voorwerp XamlControlFile=""plaatje.xaml"" Orientatie=""0"" CenterX=""512"" CenterY=""384"" Breedte=""400""  />
        <Herhalingen>
          <Herhaling ID=""testxaml"" Achtergrond=""water.jpg"" IsLeeg=""true"" />
        </Herhalingen>
    </Sectie>");
                HtmlHelper.AddTekst(div1, "Het voorwerp in deze sectie toont de te testen xaml-file.", true);
                HtmlHelper.AddTekst(div1, "In geval van een fout, wordt (in de testmode) een log met de foutmelding gecreeerd.", true);
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Controles);
                HtmlHelper.AddTekst(div0 ,"Geautomatiseerde controles worden gestart via de appmode(s): " , true);
                // Three tools give three rows, in the order the arguments are passed.
                SchrijfToolTabel(div0,  enumMetaParTools.Check,enumMetaParTools.SilentCheck, enumMetaParTools.Scan);

                // The lettered list below describes the parts of the check log in the order they
                // appear in it.
                HtmlHelper.AddBoldTekst(div0,"Check-Logfile:", true);
                HtmlHelper.AddTekst(div0, "In deze logfile vind je achtereenvolgens:", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "A) Een header die aangeeft wat, wanneer gescand is.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "B) Alle Versie informatie die gebruikt kan worden voor het opsporen van versie conflicten.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "C) De sectie bewerkingen somt alle (relevante) acties op die uitgevoerd zijn tijdens de check.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "D) Een inventarisatie om inzicht te geven op kwetsbare plekken: include-files, herhaling verwijzingen, etc.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "E) Een lijst met op te lossen fouten.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "F) Een lijst met waarschuwingen. Let op: deze kan false-positives bevatten.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "G) Een bestands inventarisatie.", true);

                HtmlHelper.AddLineBreak(div0);
                // The label "D)" repeats item D of the list above and introduces the detail table
                // that follows for that item.
                HtmlHelper.AddTekst(div0, "D) Kwetsbare plekken inventarisatie.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "Deze inventarisatie levert de volgende informatie: ", true);
                SchrijfCheckInventarisatieTabel(div0);
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
            
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Migraties);
                HtmlHelper.AddTekst(div0, "Migraties worden gestart via de appmode: ", true);
                SchrijfToolTabel(div0, enumMetaParTools.Migreer);
                HtmlHelper.AddBoldTekst(div0, "Versies en compatabiliteit", true);
                HtmlHelper.AddTekst(div0, "Bij wijzigingen in de applicatie logica (c# code) wordt gestreefd naar backward compatability.", true);
                HtmlHelper.AddTekst(div0, "Dit is niet altijd mogelijk. Daarom kunnen oude vullingen niet altijd gebruikt worden door nieuwere versies van een executables.", true);
                HtmlHelper.AddLineBreak(div0);
                // Unlike most AddTekst calls here, this one passes no trailing true argument. The
                // same is true at the "Bovendien geldt" and "Verder is het streven" lines.
                HtmlHelper.AddTekst(div0, "Breuken in de backward compatabiliteit vallen altijd samen met een stap in de versie nummering. Bijvoorbeeld 3.4 naar 4.0." );
                HtmlHelper.AddTekst(div0, "Er gelden de volgende vuistregels:", true);
                HtmlHelper.AddLineBreak(div0);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "*) Vullingen gemaakt met een executable 'versie < 2.0' zijn niet compatible met excecutables 'versie >= 2.0' ", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "*) Vullingen gemaakt met een executable 'versie < 4.0' zijn niet compatible met executables 'versie >= 4.0' ", true);

                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Bovendien geldt: ");
                // div1 is reused for the element AdvStart creates under div0. Only the 95%
                // sentence goes into it; the text after it is added to div0 again.
                div1 = HtmlHelper.AdvStart(div0);
                    HtmlHelper.AddTekst(div1, "Vullingen gemaakt met een executable '2.0 < versie < 4.0' kunnen voor 95% geautomatiseerd gemigreerd worden m.b.v. de tool: migreer." , true);
                HtmlHelper.AddTekst(div0, "Verder is het streven dat de resterende 5% zichtbaar is in de ");
                // The link text "check-log" points to the paragraph of the Check tool, not to a
                // concept paragraph.
                AddLinkToParagraaf(div0, "check-log", enumMetaParTools.Check);
                HtmlHelper.AddTekst(div0, ".", true);
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
             
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Schemas);
                HtmlHelper.AddTekst(div0, "Met behulp van de volgende tools worden schema's gecreeerd: ", true);
                // The tool and remark arrays are matched by position. Here the two empty strings
                // give Schema and SettingSchema no remark, while ScenarioStart gets "Zie actie:
                // VerrijkingSchema".
                SchrijfToolTabel(div0,
                                 new[] {enumMetaParTools.Schema, enumMetaParTools.SettingSchema, enumMetaParTools.ScenarioStart},
                                 new string[] {string.Empty, string.Empty, "Zie actie: " + enumScenarioAction.VerrijkingSchema.ToString()});
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Let op: schema's worden altijd geschreven naar de input-directory.", true);
                
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Uitgangspunt hierbij is:", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "Een schema up-to-date maken is risicoloos.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "Een schema MOET up-to-date zijn.", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "Daarom ondersteund update logica: 'minimum aantal handelingen voor updaten schema'.", true);
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
             
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Inpakken);
                HtmlHelper.AddTekst(div0, "Zowel in de spelmodus als bij het uitvoeren van een scenario KAN de applicatie gebruik maken van ingepakte bestanden.", true);
                HtmlHelper.AddTekst(div0, "In de spelmodus kunnen ingepakte resources (content) gelezen worden. In de resources folder staat dan een 'resources data bestand'.", true);
                HtmlHelper.AddTekst(div0, "Bij het uitvoeren van een scenario kunnen resources gelezen worden uit een themafile. Deze moet dan in de root van de input directory geplaatst worden.", true);
      
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddLineBreak(div0);

                HtmlHelper.AddBoldTekst(div0, "In- en uitpakken: resources databestand.", true);
                HtmlHelper.AddTekst(div0, "In de SpelMode kunnen twee soorten content gebruikt worden:", true);
                AddTab(div0, 1);
                HtmlHelper.AddTekst(div0, "1) Resource-folder met subdirectories", true);
                AddTab(div0, 1);
                // Both file names go through Lib.Kootjes before being joined into the sentence.
                HtmlHelper.AddTekst(div0, "2) Resource-folder met het databestand " + Lib.Kootjes("resources.dat") + " en index bestand " + Lib.Kootjes("index.xml") + ".", true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "De applicatie bepaalt op basis van de file system welke contentsoort van toepassing is.", true);
                HtmlHelper.AddTekst(div0, "Daarom geldt: Het databestand en de indexfile mogen niet hernoemd worden.", true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Video bestanden:", true);
                HtmlHelper.AddTekst(div0, "Voor video bestanden geldt: de applicatie kan deze niet lezen uit het databestand.", true);
                HtmlHelper.AddTekst(div0, "Om het aantal bestanden bij distributie te beperken, worden zij door de tool WEL ingepakt.", true);
                HtmlHelper.AddTekst(div0, "De eerste keer dat een video bestand vervolgens geopend wordt, wordt zij eerst uitgepakt en daarna afgespeeld.", true);
                HtmlHelper.AddTekst(div0, "Alle volgende keren dat zij geopend wordt, wordt direct het uitgepakte bestand gebruikt.", true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddLineBreak(div0);

                HtmlHelper.AddBoldTekst(div0, "In- en uitpakken: themafile.", true);
                HtmlHelper.AddTekst(div0, "Bij het uitvoeren van een scenario kan een thema-file in de input directory worden geplaatst.", true);
                HtmlHelper.AddTekst(div0, "Een thema-file wordt met dezelfde logica gemaakt en gelezen als een resources databestand.", true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddLineBreak(div0);

                HtmlHelper.AddTekst(div0, "In- en uitpakken wordt gestart via de appmodes: ", true);
                // Passes three tools, so the table has three rows in the order PakIn, PakUit,
                // ThemaFile.
                SchrijfToolTabel(div0, enumMetaParTools.PakIn, enumMetaParTools.PakUit, enumMetaParTools.ThemaFile);

             
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Scenarios);
                HtmlHelper.AddTekst(div0, "Een scenario beschrijft hoe de inhoud van een input-directory (geautomatiseerd) verwerkt wordt tot een startvulling in een output-directory.", true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Het resultaat - de startvulling - kan een compleet, werkende, applicatie zijn.", true);
                HtmlHelper.AddTekst(div0, "Maar het resultaat kan bijvoorbeeld ook beperkt zijn tot een voorzetje voor de config.xml.", true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Of, en zo ja hoe veel, scenario's bij een applicatie gedefinieerd zijn verschilt per applicatie.", true);
                HtmlHelper.AddTekst(div0, "Welke scenario's bij een applicatie gedefinieerd zijn, staat in deze documentatie.", true);
                HtmlHelper.AddLineBreak(div0);

                HtmlHelper.AddTekst(div0, "De startvulling wordt gecreeerd m.b.v de tool: ", true);
                SchrijfToolTabel(div0 , enumMetaParTools.ScenarioStart);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Het creeren van een startvulling kan opgedeeld worden in de volgende acties:");
                // The action table has the same five entries that SchrijfTabelScenarioActies
                // writes.
                SchrijfTabelScenarioActies(div0);
            HtmlHelper.AddLineBreak(div0);

            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Templates);
                HtmlHelper.AddTekst(div0, "Templates dienen voor het geautomatiseerd creeren van een config.xml." , true);
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Template-verwerking is onderdeel van het creeren van een startvulling:", true);
                // One tool with one remark. The remark names three scenario actions, built from
                // their enum names.
                SchrijfToolTabel(div0 , new[] { enumMetaParTools.ScenarioStart}
                               , new[] { "Zie actie: " + enumScenarioAction.Onverkort.ToString() + ",  " + enumScenarioAction.EnkelConfig.ToString() + " en " + enumScenarioAction.TemplateDataNaarConfig.ToString() });
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
            
            StartToolConceptParagraaf(div0, enumMetaParToolConcepts.Verrijken);
                HtmlHelper.AddTekst(div0, "Bij het geautomatiseerd creeren van een config.xml kan TIJDENS het mergen van een (sub)template een verrijking uitgevoerd worden.", true);
                HtmlHelper.AddTekst(div0, "Verrijken is het 'onder condities' wijzigen of toevoegen van Attributen.", true);
             
                HtmlHelper.AddLineBreak(div0);
                HtmlHelper.AddTekst(div0, "Verrijking is onderdeel van het creeren van een startvulling:", true);
                // Joining the enum values into the strings uses their ToString result, so this
                // remark has the same names as the explicit ToString calls in the Templates
                // paragraph.
                SchrijfToolTabel(div0, new[] {enumMetaParTools.ScenarioStart},
                                 new[] {"Zie acties: " + enumScenarioAction.Onverkort + ", " + enumScenarioAction.EnkelConfig + " en " + enumScenarioAction.TemplateDataNaarConfig});
                // A ScenarioManager is created here only to check HasScenarios and to fill the
                // verrijker table. If HasScenarios is false, the Verrijken paragraph ends after
                // the tool table.
                ScenarioManager scenarioManager = new ScenarioManager();
                if (scenarioManager.HasScenarios)
                {
                    // The application's WerkNaam comes from the appInfo argument; this is the only
                    // place in the method that uses appInfo.
                    HtmlHelper.AddTekst(div0, "Voor de applicatie " + Lib.Kootjes(appInfo.WerkNaam) + " kunnen de volgende verrijkerfiles gedefinieerd worden:", true);
                    SchrijfVerrijkerTabel(div0, scenarioManager);
                }
            HtmlHelper.AddLineBreak(div0);
            HtmlHelper.AddLineBreak(div0);
        }
        /// <summary>
        /// Passes an empty remarks array. Every remark lookup in the three-argument overload then
        /// uses an index beyond the array, with string.Empty as the default. For example, (div0,
        /// Check, SilentCheck, Scan) writes three rows that have only link and description.
        /// </summary>
        private static void SchrijfToolTabel(System.Xml.XmlElement parent, params enumMetaParTools[] tools)
        {
            SchrijfToolTabel(parent, tools, new string[] { });
        }
        /// <summary>
        /// Writes a fixed two-column table with one row per scenario action, in this order:
        /// Onverkort, EnkelConfig, VerrijkingSchema, CreeerTemplateData, TemplateDataNaarConfig.
        /// Action names come from the enum's ToString, and descriptions are the hard-coded Dutch
        /// texts.
        /// </summary>
        private static void SchrijfTabelScenarioActies(XmlElement parent)
        {
            XmlElement tab = HtmlHelper.TabStart(parent);
            HtmlHelper.TabHeaderRij(tab, new[] { "Actie", "Omschrijving" });
            XmlElement tr = HtmlHelper.TabRij(tab);
            XmlElement td = HtmlHelper.TabCol(tr, enumScenarioAction.Onverkort.ToString() );
            td = HtmlHelper.TabCol(tr, "Creeer de startvulling.", true);
            tr = HtmlHelper.TabRij(tab);
            td = HtmlHelper.TabCol(tr, enumScenarioAction.EnkelConfig.ToString() );
            td = HtmlHelper.TabCol(tr, "Creeer de enkel de config.xml.", true);
            tr = HtmlHelper.TabRij(tab);
            td = HtmlHelper.TabCol(tr, enumScenarioAction.VerrijkingSchema.ToString() );
            td = HtmlHelper.TabCol(tr, "Creeer of update de schema's voor de verrijkerfiles in de input-directory.", true);
            tr = HtmlHelper.TabRij(tab);
            td = HtmlHelper.TabCol(tr, enumScenarioAction.CreeerTemplateData.ToString() );
            td = HtmlHelper.TabCol(tr, "Genereer op basis van de inhoud van de inputdirectory de template-data in format-X.", true);
            tr = HtmlHelper.TabRij(tab);
            td = HtmlHelper.TabCol(tr, enumScenarioAction.TemplateDataNaarConfig.ToString() );
            td = HtmlHelper.TabCol(tr, "Genereer op basis van de templates en de template-data in format-X de config.xml." , true);
        }

        /// <summary>Populate een tabel voor tool tabellen.</summary>
        private static void SchrijfToolTabel(XmlElement parent, enumMetaParTools[] tools, string[] opmerkingen)
        {
            // Every tool table has the same header, "Tool" and "Omschrijving", and gets one row
            // per tool below it.
            XmlElement tab = HtmlHelper.TabStart(parent);
            HtmlHelper.TabHeaderRij(tab, new[] { "Tool", "Omschrijving" });

            // Starts at -1 because it is incremented at the top of each pass. It then equals the
            // index of the current tool: 0 for the first tool, 1 for the second, and so on.
            int counter = -1;

            foreach (enumMetaParTools tool in tools)
            {
                counter++;
                XmlElement tr = HtmlHelper.TabRij(tab);
                XmlElement td = HtmlHelper.TabCol(tr);
                // The first cell holds a link to the tool's own paragraph, with the enum name as
                // the link text.
                AddLinkToParagraaf(td, tool.ToString(), tool);
                // td now refers to the description cell, so any remark is appended after the
                // description in that same cell.
                td = HtmlHelper.TabCol(tr, GetToolOms(tool), true);

                // The remark is taken from the same position in opmerkingen as the tool in tools,
                // with string.Empty as the default. For tools {Schema, SettingSchema,
                // ScenarioStart} and remarks {"", "", "Zie actie: VerrijkingSchema"}, only the
                // third row gets the extra text.
                string opmerking = Lib.GetItemFromIndex(opmerkingen, counter, string.Empty);

                // Empty strings are skipped, so an empty entry in opmerkingen means that row gets
                // no remark.
                if (!string.IsNullOrEmpty(opmerking))
                {
                    HtmlHelper.AddTekst(td, Lib.GetItemFromIndex(opmerkingen, counter, string.Empty));
                }
            }
        }

        /// <summary>
        /// Returns a fixed Dutch description for each tool it checks, one comparison at a time. Any
        /// enum value not listed falls through to string.Empty, which leaves its description cell
        /// in the tool tables empty. This is public, unlike the other helpers here.
        /// </summary>
        public static string GetToolOms(enumMetaParTools tool)
        {
            if (tool == enumMetaParTools.Check)
                return "Geautomatiseerde controle van de config.";
            if (tool == enumMetaParTools.Documentatie)
                return "Deze documentatie wordt gegenereerd.";
            if (tool == enumMetaParTools.Migreer)
                return "Geautomatiseerde migratie van de config.xml (en vulling).";
            if (tool == enumMetaParTools.PakIn)
                return "Maakt van de resource-directory een resource-bestand.";
            if (tool == enumMetaParTools.PakUit)
                return "In deze mode wordt de (ingepakte) vulling uitgepakt.";
            if (tool == enumMetaParTools.Scan)
                return "Start voorwerp-inventarisatie.";
            if (tool == enumMetaParTools.ScenarioStart)
                return "Creeer een start scenario.";
            if (tool == enumMetaParTools.ThemaFile)
                return "In en uitpakken van thema-file.";
            if (tool == enumMetaParTools.Schema) 
                return "Creatie van xml-schema voor configfile.";
            if (tool == enumMetaParTools.ScenaWiz) 
                return "Start scenario wizard.";
            if (tool == enumMetaParTools.SettingSchema) 
                return "Creatie van xml-schema voor settingsfile.";
            if (tool == enumMetaParTools.SilentCheck) 
                return "Tool voor het automatiseren van stille controles.";
            if (tool == enumMetaParTools.Testing) 
                return "Start spel met extra log functionaliteit voor test/log doeleinden.";
            return string.Empty;
        }

        /// <summary>
        /// Writes the tool chapter's table of contents, with one entry for each value returned by
        /// Enum.GetValues. Each entry is indented with AddTab(div, 3) and links to the anchor from
        /// GetAnchorParagraaf.
        /// </summary>
        private static void WriteToolsInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            
            foreach (enumMetaParTools enumtool in Enum.GetValues(typeof (enumMetaParTools)))
            {
                // AddTab returns the element that then receives the link and the line break, so
                // each entry sits inside its own tab element.
                XmlElement tab = AddTab(div, 3);
                string anchorid = GetAnchorParagraaf(enumtool);
                // The number is "4." plus the enum's integer value plus one: value 0 gives "4.1",
                // value 5 gives "4.6". It uses the same scheme as StartToolParagraaf, so the
                // contents and the headings show the same numbers.
                string paragraaftitle = "4." + ((int)enumtool + 1).ToString() + " Tool: " + enumtool.ToString();
                HtmlHelper.AddAncherLink(tab, anchorid, paragraaftitle);
                HtmlHelper.AddLineBreak(tab);
            }
        }

        /// <summary>Schrijf paragraaf.</summary>
        private static void StartToolParagraaf(XmlNode parent, enumMetaParTools paragraaf)
        {
            // Uses the same GetAnchorParagraaf as WriteToolsInhoud and SchrijfToolTabel, so links
            // created there land on this heading.
            string anchorid = GetAnchorParagraaf(paragraaf);
            string paragraaftitle = "Tool: " + paragraaf.ToString();

            // For a tool whose integer value is 2, this gives "4.3", and the heading becomes "4.3
            // Tool: " followed by the enum name.
            string hoofdstuknummer = "4." + ((int)paragraaf + 1).ToString();
            string hoofdstukTitle = hoofdstuknummer + " " + paragraaftitle;

            // The anchor point is added before the H3 heading, so a link jumps to the spot just
            // above the heading text.
            HtmlHelper.AddAncherPoint(parent, anchorid);
            HtmlHelper.AddHeaderTekst(parent, "H3", hoofdstukTitle);
        }
    }
}
