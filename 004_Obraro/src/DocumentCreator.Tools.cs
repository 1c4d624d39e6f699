/*
 * Builds the part of the HTML help document that describes the application's tool modes, as XML
 * nodes created through HtmlHelper. WriteSectieTools appends one div to the given chapter element
 * and fills it tool by tool. Each tool gets a numbered H3 heading from StartToolParagraaf, a text
 * with cross-links to concept paragraphs, a sample settings file and a description of its output.
 * Most content is fixed text; only appInfo.WerkNaam, enum member names, a schema file-name
 * constant and the scenarios written by SchrijfScenarios and SchrijfVerrijkerTabel vary it. The
 * order of the calls is the order in which the text appears in the document.
 */
using Obraro;
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using Treeview = System.Windows.Controls.TreeView;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the heading of one tool paragraph: first an anchor whose name comes from
        /// GetAnchorParagraaf, then an H3 title.
        /// </summary>
        private static void StartToolParagraaf(XmlNode parent, enumMetaParTools paragraaf)
        {
            var lAncherNaam = GetAnchorParagraaf(paragraaf);
            // The label uses the enum member name, so renaming a member of enumMetaParTools
            // changes the visible heading text.
            var lParagraafnaam = "Tool: " + paragraaf;

            // The int on the left is concatenated with a string, giving the text "4." rather than
            // a sum. The sub-number is the enum's integer value plus one, so a member with value 2
            // yields "4.3 Tool: <name>". The chapter number 4 is fixed here, and the numbering
            // follows the enum values, not the order of the calls in WriteSectieTools.
            var lTitel = 4 + "." + ((int)paragraaf + 1) + " " + lParagraafnaam;
            // The anchor is added before the header so that it sits directly above the heading it
            // marks.
            HtmlHelper.AddAncherPoint(parent, lAncherNaam);
            HtmlHelper.AddHeaderTekst(parent, "H3", lTitel);
        }

        
        /// <summary>
        /// Fills the tools chapter of the help document. parentHoofdStuk receives one new div that
        /// holds every tool paragraph. appInfo supplies the working name used in the documentation
        /// file name and in the scenario sentences, and is handed on to SchrijfScenarios.
        /// </summary>
        public static void WriteSectieTools(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Every paragraph below goes into this single div, appended in the order of the calls.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            // Each tool block follows the same pattern: heading, bold-italic "Functionaliteit"
            // label, a sentence with links, an example block with a settings file, then an
            // "Output" part.
            StartToolParagraaf(div, enumMetaParTools.Testing);
            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            // Sentences are built from alternating text pieces and links; only the last piece of
            // each sentence passes true.
            HtmlHelper.AddTekst(div, "In deze ");
            AddLinkToParagraaf(div, "mode", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " start de applicatie in spelmode met extra ");
            AddLinkToParagraaf(div, "log-functionaliteit", enumMetaParToolConcepts.Logging);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            // VbStart returns the container that VbTitle and VbCode then fill; the variable is
            // reused for every later example block.
            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor starten test-mode.");
            // The code string begins with a line break so the XML sample starts on its own line.
            // Its AppMode value matches the enum member name used below for the tool directory.
            HtmlHelper.VbCode(vb, "\r\n    <Settings>\r\n      <StartUpPars AppMode=\"testing\" />\r\n    </Settings>");
         
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            // The directory name is the enum member name, here "testing", passed through Kootjes,
            // so the text stays in step with enumAppMode.
            HtmlHelper.AddTekst(div, "In de output directory wordt de tooldirectory " + enumAppMode.testing.ToString().Kootjes() + " aangemaakt.", true);
            HtmlHelper.AddTekst(div, "Naar deze directory wordt o.a. een tellerdump geschreven.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De belangrijkste functies van de test-mode zijn:", true);
            // AddTab indents the bullet line that follows by one level.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Maken van een tellerdump voor analyse van de aangemaakte tellers.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Testen van xaml code.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            // Check-mode section: describes the consistency check of the config and the files it
            // writes.
            StartToolParagraaf(div, enumMetaParTools.Check);

            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt de config ");
            AddLinkToParagraaf(div, "gecontroleerd", enumMetaParToolConcepts.Controles);
            HtmlHelper.AddTekst(div, " op inconsistenties.", true);


            HtmlHelper.AddLineBreak(div);

            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor starten in check-mode.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"check\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de output directory wordt de tooldirectory " + enumAppMode.check.ToString().Kootjes() + " aangemaakt.", true);
            // Unlike the directory name, the log file name is a literal here and is not derived
            // from other code.
            HtmlHelper.AddTekst(div, "De resultaten van de controle worden geschreven naar de logfile: " + "scan_log.txt".Kootjes() + " in deze directory.", true);
            HtmlHelper.AddLineBreak(div);
            // The count 3 in this sentence has to match the three file names listed after it.
            HtmlHelper.AddTekst(div, "Behalve deze logfiles worden 3 versies van de configfile aangemaakt die kunnen helpen bij vullen en/of analyse.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "config_complete.xml", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "config_clean.xml", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "config_plat.xml", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Als de output directory al bestaat dan worden geen bestanden verwijderd. Wel kunnen bestanden overschreven worden.", true);
            HtmlHelper.AddTekst(div, "De logfile wordt automatisch geopend in notepad en aansluitend wordt de applicatie gesloten.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The silent-check section has no Output part; it shows a settings file and a
            // command-line form instead.
            StartToolParagraaf(div, enumMetaParTools.SilentCheck);

            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt een (bulk) ");
            AddLinkToParagraaf(div, "controle", enumMetaParToolConcepts.Controles);
            HtmlHelper.AddTekst(div, " gedaan op een set vullingen/configs.", true);

            HtmlHelper.AddLineBreak(div);


            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor starten silent-check.");
            // This sample also carries an OutPutDir attribute next to AppMode. Backslashes are
            // doubled for the C# literal and appear as single ones in the output.
            HtmlHelper.VbCode(vb, "\r\n    <Settings>\r\n      <StartUpPars AppMode=\"silentcheck\" OutPutDir=\"c:\\_tmp\" />\r\n    </Settings>\r\n");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: Silent-check via commandline.");
            // The command line passes the mode and the output directory as two arguments,
            // mirroring the two attributes of the settings sample above.
            HtmlHelper.VbCode(vb, "\r\n    GraaiSpel.exe silentcheck \"c:\\_tmp\"\r\n");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Scan section: describes the inventory of the items in the configfile and the HTML
            // file it produces.
            StartToolParagraaf(div, enumMetaParTools.Scan);


            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt een ");
            AddLinkToParagraaf(div, "inventarisatie", enumMetaParToolConcepts.Controles);
            HtmlHelper.AddTekst(div, " gemaakt van de voorwerpen in de ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor starten scan.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"scan\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de output directory wordt de tool directory " + enumAppMode.scan.ToString().Kootjes() + " aangemaakt.", true);
            HtmlHelper.AddTekst(div, "In deze directory wordt het html-bestand " + "scan_log.html".Kootjes() + " gecreeerd.", true);
            HtmlHelper.AddTekst(div, "Dit document bevat een inventarisatie van alle ");
            // AddLinkToSectie targets a whole section keyed by enumMetaSectie, whereas
            // AddLinkToParagraaf targets a single paragraph.
            AddLinkToSectie(div, "voorwerpen", enumMetaSectie.Voorwerpen);
            HtmlHelper.AddTekst(div, " in de config.", true);
            HtmlHelper.AddTekst(div, "Hiermee kan o.a. een visuele controle van het effect van ");
            AddLinkToSectie(div, "variant-instellingen", enumMetaSectie.Varianten);
            HtmlHelper.AddTekst(div, " uitgevoerd worden.");
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);


            // Schema section: describes creating the XML schema for the configfile.
            StartToolParagraaf(div, enumMetaParTools.Schema);


            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt een nieuw ");
            AddLinkToParagraaf(div, "xml-schema", enumMetaParToolConcepts.Schemas);
            HtmlHelper.AddTekst(div, " gecreeerd voor de ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor creeren schema config.xsd.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"schema\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de ");
            AddLinkToParagraaf(div, "resource directory", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, " wordt het ");
            AddLinkToParagraaf(div, "xml-schema", enumMetaParToolConcepts.Schemas);
            // The schema file name is taken from SchemaCreator.cConfigSchemaFileName, so this text
            // follows that constant.
            HtmlHelper.AddTekst(div, " " + SchemaCreator.cConfigSchemaFileName.Kootjes() + " aangemaakt.", true);

            HtmlHelper.AddTekst(div, "De ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, ", die door dit schema gevalideerd wordt, wordt vervolgens aan dit schema gekoppeld.", true);
            HtmlHelper.AddTekst(div, "Er wordt geen log-file gecreeerd.", true);

            HtmlHelper.AddLineBreak(div);

            // These three sentences explain why this tool writes straight into the resource folder
            // instead of into an output directory.
            HtmlHelper.AddTekst(div, "Merk op: de resourcefolder wordt rechtstreeks geupdate.", true);
            HtmlHelper.AddTekst(div, "De (veiligheids)stap: \"mutaties niet in de 'bron', maar in een output directory\", is hier achterwege gelaten.", true);
            HtmlHelper.AddTekst(div, "Uitgangspunt: schema wil je altijd actueel hebben ... Je kan niets verkeerd doen, dat je ongedaan wil maken.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Settings-schema section: same layout as the config schema section, but for the
            // settingsfile and with the file written next to the executable.
            StartToolParagraaf(div, enumMetaParTools.SettingSchema);
          
            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true); 
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt een nieuw ");
            AddLinkToParagraaf(div, "xml-schema", enumMetaParToolConcepts.Schemas);
            HtmlHelper.AddTekst(div,  " gecreeerd voor de ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParFileSystem.SettingsFile);
            HtmlHelper.AddTekst(div,  ".", true);
            HtmlHelper.AddLineBreak(div);
            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor creeren schema settings.xsd.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"settingschema\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            // Here the schema name is a literal, not a constant as in the config schema section.
            HtmlHelper.AddTekst(div, " wordt het xml-schema " + "settings.xsd".Kootjes() + " aangemaakt.", true);
            HtmlHelper.AddTekst(div, "De ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParFileSystem.SettingsFile);
            HtmlHelper.AddTekst(div, ", die door dit schema gevalideerd wordt, wordt vervolgens aan dit schema gekoppeld.", true);
            HtmlHelper.AddTekst(div, "Er wordt geen log-file gecreeerd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "Tip", true);
            HtmlHelper.AddTekst(div, "Wordt deze tool m.b.v. de commandline arguments gestart en de settingsfile bestaat nog niet, dan wordt tevens een default settingsfile gecreeerd.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Documentation section: describes the tool that generates this help file.
            StartToolParagraaf(div, enumMetaParTools.Documentatie);
            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true); 
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt de ");
            AddLinkToParagraaf(div, "documentatie", enumMetaParToolConcepts.Documentatie);
            HtmlHelper.AddTekst(div, " gegenereerd.", true);
            HtmlHelper.AddLineBreak(div);
            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor creeren documentatie.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"documentatie\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            // The file name is the working name plus "_Help.html"; a WerkNaam of "Spel" gives
            // "Spel_Help.html".
            HtmlHelper.AddTekst(div, "In de output directory wordt de file " + (appInfo.WerkNaam + "_Help.html").Kootjes() + " aangemaakt.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Migration section: describes migrating the config for executables with a higher
            // version.
            StartToolParagraaf(div, enumMetaParTools.Migreer);


            HtmlHelper.AddBoldTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt de config (geautomatiseerd) ");
            AddLinkToParagraaf(div, "gemigreerd", enumMetaParToolConcepts.Migraties);
            HtmlHelper.AddTekst(div, " zodat deze geschikt wordt voor executables met een hogere versie.", true);

            HtmlHelper.AddLineBreak(div);
            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor migreren.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"migreer\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);

            // As in the other tool sections, the directory name comes from the enum member, here
            // "migreer".
            HtmlHelper.AddTekst(div, "In de output directory wordt de tool directory " + enumAppMode.migreer.ToString().Kootjes() + " aangemaakt.", true);
            HtmlHelper.AddTekst(div, "Hierin komt de gemigreerde vulling plus de logfile " + "migratie_log.txt".Kootjes(), true);
            HtmlHelper.AddTekst(div, "Deze logfile wordt automatisch geopend zodra de migratie voltooid is.", true);
            HtmlHelper.AddLineBreak(div);


            // Pack-in section: describes merging the files in the subdirectories of the resource
            // directory into one data file.
            StartToolParagraaf(div, enumMetaParTools.PakIn);


            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met deze ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " worden alle bestanden in de SUB(!)-directories van resource directory ");
            AddLinkToParagraaf(div, "samengevoegd", enumMetaParToolConcepts.Inpakken);
            HtmlHelper.AddTekst(div, " tot het bestand: " + "resources.dat".Kootjes() + ".", true);
            HtmlHelper.AddLineBreak(div);
            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor inpakken.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"pakin\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de output directory wordt de tool folder " + enumAppMode.pakin.ToString().Kootjes() + " aangemaakt.", true);
            // Names the data file and the index file that the unpack section below says are
            // skipped when copying.
            HtmlHelper.AddTekst(div, "In deze directory wordt het databestand " + "resources.dat".Kootjes() + " en  indexbestand " + "index.xml".Kootjes() + " geschreven.", true);
            HtmlHelper.AddTekst(div, "Ook de logfile " + "inpak_log.txt".Kootjes() + " wordt naar deze directory geschreven.", true);
            HtmlHelper.AddTekst(div, "Zodra het inpakken voltooid is, wordt deze log in notepad geopend.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Unpack section: describes restoring packed resources and how this differs from
            // packing.
            StartToolParagraaf(div, enumMetaParTools.PakUit);

            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Dit ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt gebruikt om ");
            AddLinkToParagraaf(div, "ingepakte resources", enumMetaParToolConcepts.Inpakken);
            HtmlHelper.AddTekst(div, " weer uit te pakken.", true);

            HtmlHelper.AddLineBreak(div);
            vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Settingsfile voor uitpakken.");
            HtmlHelper.VbCode(vb, "\r\n<Settings>\r\n  <StartUpPars AppMode=\"pakuit\" />\r\n</Settings>");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de output directory wordt de tool folder " + enumAppMode.pakuit.ToString().Kootjes() + " aangemaakt.", true);
            HtmlHelper.AddTekst(div, "De hele resource directory wordt naar deze directory gekopieerd.", true);
            // These two names match the files written by the pack-in tool above.
            HtmlHelper.AddTekst(div, "Daarbij worden het databasetand " + "resources.dat".Kootjes() + " en de indexfile " + "index.xml".Kootjes() + " overgeslagen.", true);
            HtmlHelper.AddTekst(div, "De subdirectories in het databestand worden uitgepakt m.b.v. de index file en naar de output-folder geschreven.", true);
            HtmlHelper.AddTekst(div, "Ook de logfile " + "uitpak_log.txt".Kootjes() + " wordt naar deze directory geschreven.", true);
            HtmlHelper.AddTekst(div, "Zodra het uitpakken voltooid is, wordt deze log in notepad geopend.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldItalicTekst(div, "Uitpakken versus inpakken.", true);
            HtmlHelper.AddTekst(div, "Let op: de resources die uitgepakt worden, worden bepaald door de ");
            AddLinkToSectie(div, "beslisboom", enumMetaSectie.ApplicatieParameters);
            HtmlHelper.AddTekst(div, " naar de juiste config.", true);
            HtmlHelper.AddTekst(div, "De uitpak-functionaliteit gaat dus uit van de 'actuele' vulling.", true);
            HtmlHelper.AddTekst(div, "Uitpakken is dus niet een omkering - of het ongedaan maken - van  ");
            // Cross-reference to the PakIn tool paragraph, addressed by its enum value.
            AddLinkToParagraaf(div, "inpakken", enumMetaParTools.PakIn);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            // ScenarioStart section: describes generating a start filling from a scenario, with a
            // table of the node's attributes.
            StartToolParagraaf(div, enumMetaParTools.ScenarioStart);


            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met dit ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt op basis van een scenario een startvulling gegenereerd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit tool wordt gestart m.b.v. de node " + "ScenarioStart".Kootjes() + " in de ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, ".");

            // A table with a header row and one row per attribute of the ScenarioStart node; each
            // row is a two-element array matching the two header columns.
            var tabel = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tabel, new[] { "attribuut", "uitleg" });
            HtmlHelper.TabValueRij(tabel, new[] { "Scenario", "Naam van het scenario dat gestart moet worden." });
            HtmlHelper.TabValueRij(tabel, new[] { "ParameterWaarden", "Pipe delimited string van scenario specifieke variabelen. Welke dit zijn is scenario afhankelijk." });
            HtmlHelper.TabValueRij(tabel, new[] { "InPutDir", "Directory met input bestanden. Deze is niet voor alle scenario's nodig." });
            // Adding the enum to a string calls its ToString, so this shows
            // "scenariostart\<scenarionaam>". The same expression is used again in the Output text
            // so both stay identical.
            HtmlHelper.TabValueRij(tabel, new[] { "OutPutDir", "Directory waar de scenario directory " + (enumAppMode.scenariostart + "\\<scenarionaam>").Kootjes() + " in aangemaakt wordt. Default: directory van executable." });
            HtmlHelper.TabValueRij(tabel, new[] { "OverschrijfOutputDir", "Vlag die aangeeft of de scenario directory overschreven mag worden." });



            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "In de output directory wordt de scenario folder " + (enumAppMode.scenariostart + "\\<scenarionaam>").Kootjes() + " aangemaakt.", true);
            HtmlHelper.AddTekst(div, "De startvulling wordt naar deze scenario folder geschreven.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // Scenario specifieke info van huidige applicatie
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "Scenario's", true);

            // SchrijfScenarios writes the scenario-specific part for the current application,
            // based on appInfo.
            SchrijfScenarios(div, appInfo);

            HtmlHelper.AddLineBreak(div);

            // VerrijkerFiles section: describes preparing the enrichment files and schemas for a
            // scenario.
            StartToolParagraaf(div, enumMetaParTools.VerrijkerFiles);



            HtmlHelper.AddBoldItalicTekst(div, "Functionaliteit", true);
            HtmlHelper.AddTekst(div, "Met dit ");
            AddLinkToParagraaf(div, "tool", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " wordt voor het opgegeven scenario de set verrijker-files + schema(s) klaargezet.", true);


            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dit tool wordt gestart m.b.v. de node " + "VerrijkerFiles".Kootjes() + " in de settingsfile:", true);
            // The tabel variable is reused; this table has a single attribute row.
            tabel = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tabel, new[] { "attribuut", "uitleg" });
            HtmlHelper.TabValueRij(tabel, new[] { "Scenario", "Naam van het scenario waarvoor de files gecreeerd moeten worden." });


            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "Output", true);
            HtmlHelper.AddTekst(div, "De file's worden gecreeerd in de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Hierbij worden schema's altijd overschreven.", true);
            HtmlHelper.AddTekst(div, "Eventuele bestaande verrijkingsfiles worden niet overschreven, maar wel altijd 'opnieuw' aan hun schema gekoppeld.", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddLineBreak(div);

            // A new ScenarioManager is created here only to read its scenario names for the list
            // below.
            var scenarioManager = new ScenarioManager();

            // Count() enumerates ScenarioNamen. With no names, a single sentence replaces the
            // table; otherwise an introduction is followed by the table from
            // SchrijfVerrijkerTabel.
            if (scenarioManager.ScenarioNamen.Count() == 0) 
                HtmlHelper.AddTekst(div, "De applicatie " + appInfo.WerkNaam + " heeft geen scenario's geimplementeerd.", true);
            else
            {
                HtmlHelper.AddTekst(div, "De applicatie " + appInfo.WerkNaam + " heeft de volgende scenario's geimplementeerd.", true);
                HtmlHelper.AddLineBreak(div);
                SchrijfVerrijkerTabel(div, scenarioManager);
            }
           
            // Closing line breaks separate this chapter from whatever the caller appends next.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);



        }
    }
}
