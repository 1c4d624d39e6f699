/*
 * Writes the tools chapter of the generated help document as a series of XML/HTML nodes, all
 * appended under one div created beneath the given chapter element. Each tool follows the same
 * layout. StartToolParagraaf opens the section with an enumMetaParTools key. Then comes a
 * "Functionaliteit" heading with a sentence whose cross-references are built by AddLinkToParagraaf
 * or AddLinkToSectie, an example block made with VbStart, VbTitle and VbCode, and usually an
 * "Output" part. Nodes are appended in call order, so the order of statements is the order in
 * which readers see the tools. Besides literal text, the output draws on enum member names, a
 * schema file name constant and appInfo.
 */
using System.Windows;


namespace Obraro
{   public static partial class DocumentCreator
    {
        /// <summary>
        /// appInfo is read directly only for WerkNaam, in the documentation tool's output file
        /// name. Otherwise it is handed to the two settings-table writers for the ScenarioStart and
        /// ThemaFile sections. parentHoofdStuk is used once, to create the container div, and gets
        /// no other content from this method.
        /// </summary>
        public static void WriteSectieTools(System.Xml.XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {   

            // All following content goes into this single div, with no separate container per
            // tool. Moving a tool section therefore means moving its whole run of calls, from its
            // StartToolParagraaf call up to the next one.
            System.Xml.XmlElement paragraaf = HtmlHelper.AddDiv(parentHoofdStuk);

            // Opens the Testing section. Tool sections can also be link targets through the same
            // enumMetaParTools value, as the PakUit section does later with
            // enumMetaParTools.PakIn.
            StartToolParagraaf(paragraaf, enumMetaParTools.Testing);
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            // The sentence is built from fragments. Plain-text pieces placed before a link pass no
            // extra flag, and the closing fragment passes true. This same pattern recurs in every
            // Functionaliteit sentence below. Keep the fragment order, because each call appends
            // after the previous one.
            HtmlHelper.AddTekst(paragraaf, "In deze "); AddLinkToParagraaf(paragraaf , "mode", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " start de applicatie in spelmode met extra "); AddLinkToParagraaf(paragraaf, "log-functionaliteit", enumMetaParToolConcepts.Logging); HtmlHelper.AddTekst(paragraaf, ".", true);
            HtmlHelper.AddLineBreak(paragraaf);

            // VbStart returns the example element. The title and code are added to that element,
            // not to paragraaf, so they stay grouped inside the example block.
            System.Xml.XmlElement vb = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb, "Settingsfile voor starten test-mode.");
            // This is a verbatim string, so the doubled quotes come out as single quotes in the
            // shown XML. The leading newline and the indentation inside the literal are part of
            // the text handed to VbCode.
            HtmlHelper.VbCode(vb, @"
    <Settings>
      <StartUpPars AppMode=""testing"" />
    </Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            // The directory name shown is enumAppMode.testing.ToString(), which is the member name
            // "testing", passed through Lib.Kootjes. Renaming that enum member changes the
            // documented directory name with it.
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de tooldirectory " + Lib.Kootjes(enumAppMode.testing.ToString()) + " aangemaakt.", true);

            HtmlHelper.AddTekst(paragraaf, "Naar deze directory wordt o.a. een tellerdump geschreven.", true);

            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddTekst(paragraaf, "De belangrijkste functies van de test-mode zijn:", true);
            // Each bulleted line is preceded by its own AddTab call with level 1. An item added
            // without that call is not indented like its neighbours.
            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "*) Maken van een tellerdump voor analyse van de aangemaakte tellers.", true);

            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "*) Testen van xaml code.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);


            // Check section. Its link on "gecontroleerd" targets
            // enumMetaParToolConcepts.Controles, the same concept paragraph that the SilentCheck
            // and Scan sections link to.
            StartToolParagraaf(paragraaf, enumMetaParTools.Check);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt de config "); AddLinkToParagraaf(paragraaf, "gecontroleerd", enumMetaParToolConcepts.Controles); HtmlHelper.AddTekst(paragraaf, " op inconsistenties.", true);
            HtmlHelper.AddLineBreak(paragraaf);
            

            System.Xml.XmlElement vb2 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb2, "Settingsfile voor starten in check-mode.");
            HtmlHelper.VbCode(vb2, @"
<Settings>
  <StartUpPars AppMode=""check"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            // Same construction as the Testing output line, but with enumAppMode.check, so the
            // text reads the member name "check".
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de tooldirectory " + Lib.Kootjes(enumAppMode.check.ToString()) + " aangemaakt.", true);
            // The log file name is a literal, not derived from an enum or constant. If the tool's
            // log name changes, this text must be edited by hand.
            HtmlHelper.AddTekst(paragraaf, "De resultaten van de controle worden geschreven naar de logfile: " + Lib.Kootjes("scan_log.txt") + " in deze directory.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            // The three config file names below are literal strings, each on its own indented
            // line. The count "3" in this sentence must be kept in step with them by hand.
            HtmlHelper.AddTekst(paragraaf, "Behalve deze logfiles worden 3 versies van de configfile aangemaakt die kunnen helpen bij vullen en/of analyse.", true);
            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "config_complete.xml", true);

            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "config_clean.xml", true);

            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "config_plat.xml", true);

            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddTekst(paragraaf, "Als de output directory al bestaat dan worden geen bestanden verwijderd. Wel kunnen bestanden overschreven worden.", true);
            HtmlHelper.AddTekst(paragraaf, "De logfile wordt automatisch geopend in notepad en aansluitend wordt de applicatie gesloten.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);


            // SilentCheck has no Output part. Instead it shows two examples: a settings file and a
            // command-line form.
            StartToolParagraaf(paragraaf, enumMetaParTools.SilentCheck);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt een (bulk) "); AddLinkToParagraaf(paragraaf, "controle", enumMetaParToolConcepts.Controles); HtmlHelper.AddTekst(paragraaf, " gedaan op een set vullingen/configs.", true);
            HtmlHelper.AddLineBreak(paragraaf);
            
            System.Xml.XmlElement vb21 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb21, "Settingsfile voor starten silent-check.");
            // Unlike the other StartUpPars examples in this method, this one also carries an
            // OutPutDir attribute. The verbatim string keeps its single backslashes as typed.
            HtmlHelper.VbCode(vb21, @"
    <Settings>
      <StartUpPars AppMode=""silentcheck"" OutPutDir=""c:\_tmp"" />
    </Settings>
");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb211 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb211, "Voorbeeld: Silent-check via commandline.");
            // The command-line example passes the mode name and an output path as two arguments.
            // The doubled quotes in the verbatim literal produce a quoted path in the shown text.
            HtmlHelper.VbCode(vb211, @"
    GraaiSpel.exe silentcheck ""c:\_tmp""
");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);



            // Scan section. Its "configfile" link uses enumMetaParFileSystem.Configfile, a
            // different enum family from the tool and concept links. Cross-references can
            // therefore point at file-system paragraphs as well.
            StartToolParagraaf(paragraaf, enumMetaParTools.Scan);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt een "); AddLinkToParagraaf(paragraaf, "inventarisatie", enumMetaParToolConcepts.Controles); HtmlHelper.AddTekst(paragraaf, " gemaakt van de voorwerpen in de "); AddLinkToParagraaf(paragraaf, "configfile", enumMetaParFileSystem.Configfile); HtmlHelper.AddTekst(paragraaf, ".", true);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb22 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb22, "Settingsfile voor starten scan.");
            HtmlHelper.VbCode(vb22, @"
<Settings>
  <StartUpPars AppMode=""scan"" />
</Settings>");
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de tool directory " + Lib.Kootjes(enumAppMode.scan.ToString()) + " aangemaakt.", true);

            HtmlHelper.AddTekst(paragraaf, "In deze directory wordt het html-bestand " + Lib.Kootjes("scan_log.html") + " gecreeerd.", true);
            // AddLinkToSectie targets whole sections by enumMetaSectie, whereas AddLinkToParagraaf
            // targets paragraphs. Here the scan text links to the Voorwerpen section and, in the
            // next sentence, to the Varianten section.
            HtmlHelper.AddTekst(paragraaf, "Dit document bevat een inventarisatie van alle "); AddLinkToSectie(paragraaf, "voorwerpen", enumMetaSectie.Voorwerpen); HtmlHelper.AddTekst(paragraaf, " in de config.", true);

            HtmlHelper.AddTekst(paragraaf, "Hiermee kan o.a. een visuele controle van het effect van "); AddLinkToSectie(paragraaf, "variant-instellingen", enumMetaSectie.Varianten); HtmlHelper.AddTekst(paragraaf, " uitgevoerd worden.");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);



            // Schema section. Its output is described as going to the resource directory rather
            // than to a tool directory under the output directory.
            StartToolParagraaf(paragraaf, enumMetaParTools.Schema);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt een nieuw "); AddLinkToParagraaf(paragraaf, "xml-schema", enumMetaParToolConcepts.Schemas); HtmlHelper.AddTekst(paragraaf, " gecreeerd voor de "); AddLinkToParagraaf(paragraaf, "configfile", enumMetaParFileSystem.Configfile); HtmlHelper.AddTekst(paragraaf, ".", true);
            HtmlHelper.AddLineBreak(paragraaf);


            System.Xml.XmlElement vb24 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb24, "Settingsfile voor creeren schema config.xsd.");
            HtmlHelper.VbCode(vb24, @"
<Settings>
  <StartUpPars AppMode=""schema"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            // The schema file name comes from SchemaCreator.cConfigSchemaFileName, so this text
            // follows that constant. The settings schema name in the next section, by contrast, is
            // the literal "settings.xsd".
            HtmlHelper.AddTekst(paragraaf, "In de "); AddLinkToParagraaf(paragraaf, "resource directory", enumMetaParFileSystem.ResourceFolder); HtmlHelper.AddTekst(paragraaf, " wordt het "); AddLinkToParagraaf(paragraaf, "xml-schema", enumMetaParToolConcepts.Schemas); HtmlHelper.AddTekst(paragraaf, " " + Lib.Kootjes(SchemaCreator.cConfigSchemaFileName) + " aangemaakt.", true);
            HtmlHelper.AddTekst(paragraaf, "De "); AddLinkToParagraaf(paragraaf, "configfile", enumMetaParFileSystem.Configfile); HtmlHelper.AddTekst(paragraaf, ", die door dit schema gevalideerd wordt, wordt vervolgens aan dit schema gekoppeld.", true);
            HtmlHelper.AddTekst(paragraaf, "Er wordt geen log-file gecreeerd.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            // These lines tell the reader that this tool writes into the resource folder itself
            // rather than an output directory, and give the stated reasoning for that.
            HtmlHelper.AddTekst(paragraaf, "Merk op: de resourcefolder wordt rechtstreeks geupdate.", true);
            HtmlHelper.AddTekst(paragraaf, "De (veiligheids)stap: \"mutaties niet in de 'bron', maar in een output directory\", is hier achterwege gelaten.", true);
            HtmlHelper.AddTekst(paragraaf, "Uitgangspunt: schema wil je altijd actueel hebben ... Je kan niets verkeerd doen, dat je ongedaan wil maken.", true);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);



            // SettingSchema section. It mirrors the Schema section but links to
            // enumMetaParFileSystem.SettingsFile instead of Configfile.
            StartToolParagraaf(paragraaf, enumMetaParTools.SettingSchema);


            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt een nieuw "); AddLinkToParagraaf(paragraaf, "xml-schema", enumMetaParToolConcepts.Schemas); HtmlHelper.AddTekst(paragraaf, " gecreeerd voor de "); AddLinkToParagraaf(paragraaf, "settingsfile", enumMetaParFileSystem.SettingsFile); HtmlHelper.AddTekst(paragraaf, ".", true);
            HtmlHelper.AddLineBreak(paragraaf);


            System.Xml.XmlElement vb25 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb25, "Settingsfile voor creeren schema settings.xsd.");
            HtmlHelper.VbCode(vb25, @"
<Settings>
  <StartUpPars AppMode=""settingschema"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            // The output location is linked through enumMetaParFileSystem.Executable, so readers
            // jump to the paragraph on the executable's directory.
            HtmlHelper.AddTekst(paragraaf, "In de directory van de "); AddLinkToParagraaf(paragraaf, "executable", enumMetaParFileSystem.Executable); HtmlHelper.AddTekst(paragraaf, " wordt het xml-schema " + Lib.Kootjes("settings.xsd") + " aangemaakt.", true);
            HtmlHelper.AddTekst(paragraaf, "De "); AddLinkToParagraaf(paragraaf, "settingsfile", enumMetaParFileSystem.SettingsFile); HtmlHelper.AddTekst(paragraaf, ", die door dit schema gevalideerd wordt, wordt vervolgens aan dit schema gekoppeld.", true);
            HtmlHelper.AddTekst(paragraaf, "Er wordt geen log-file gecreeerd.", true);

            HtmlHelper.AddLineBreak(paragraaf);

            // An extra "Tip" heading that only this section has, describing the command-line start
            // when no settings file exists yet.
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Tip", true);

            HtmlHelper.AddTekst(paragraaf, "Wordt deze tool m.b.v. de commandline arguments gestart en de settingsfile bestaat nog niet, dan wordt tevens een default settingsfile gecreeerd.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);


            // Documentatie section. It has no tool directory; its output is a single file named
            // from appInfo.
            StartToolParagraaf(paragraaf, enumMetaParTools.Documentatie);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt de "); AddLinkToParagraaf(paragraaf, "documentatie", enumMetaParToolConcepts.Documentatie); HtmlHelper.AddTekst(paragraaf, " gegenereerd.", true);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb26 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb26, "Settingsfile voor creeren documentatie.");
            HtmlHelper.VbCode(vb26, @"
<Settings>
  <StartUpPars AppMode=""documentatie"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            // The file name is appInfo.WerkNaam followed by "_Help.html". For a WerkNaam of
            // "Demo", the text names "Demo_Help.html". The whole name passes through Lib.Kootjes
            // like the other file names.
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de file " + Lib.Kootjes(appInfo.WerkNaam + "_Help.html") + " aangemaakt.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);



            // Migreer section. Its heading is written with AddBoldTekst, as in the ScenarioStart,
            // ThemaFile and ScenaWiz sections, while the other sections use AddBoldItalicTekst.
            StartToolParagraaf(paragraaf, enumMetaParTools.Migreer);

            HtmlHelper.AddBoldTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt de config (geautomatiseerd) "); AddLinkToParagraaf(paragraaf, "gemigreerd", enumMetaParToolConcepts.Migraties); HtmlHelper.AddTekst(paragraaf, " zodat deze geschikt wordt voor executables met een hogere versie.", true);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb27 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb27, "Settingsfile voor migreren.");
            HtmlHelper.VbCode(vb27, @"
<Settings>
  <StartUpPars AppMode=""migreer"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            // The tool directory name comes from enumAppMode.migreer.ToString(), while the log
            // file name is a literal.
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de tool directory " + Lib.Kootjes(enumAppMode.migreer.ToString()) + " aangemaakt.", true);
            HtmlHelper.AddTekst(paragraaf, "Hierin komt de gemigreerde vulling plus de logfile " + Lib.Kootjes("migratie_log.txt"), true);
            HtmlHelper.AddTekst(paragraaf, "Deze logfile wordt automatisch geopend zodra de migratie voltooid is.", true);

            HtmlHelper.AddLineBreak(paragraaf);

            // PakIn section. Its enumMetaParTools.PakIn key is also the target of the link in the
            // PakUit section further down.
            StartToolParagraaf(paragraaf, enumMetaParTools.PakIn);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            // "resources.dat" appears as a literal here and again in the PakIn and PakUit output
            // lines. A rename has to touch every occurrence.
            HtmlHelper.AddTekst(paragraaf, "Met deze "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " worden alle bestanden in de SUB(!)-directories van resource directory "); AddLinkToParagraaf(paragraaf, "samengevoegd", enumMetaParToolConcepts.Inpakken); HtmlHelper.AddTekst(paragraaf, " tot het bestand: " + Lib.Kootjes("resources.dat") + ".", true);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb3 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb3, "Settingsfile voor inpakken.");
            HtmlHelper.VbCode(vb3, @"
<Settings>
  <StartUpPars AppMode=""pakin"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de tool folder " + Lib.Kootjes(enumAppMode.pakin.ToString()) + " aangemaakt.", true);
            // Both file names are literals. The same two names are repeated in the PakUit output
            // text, which describes them as being skipped while copying.
            HtmlHelper.AddTekst(paragraaf, "In deze directory wordt het databestand " + Lib.Kootjes("resources.dat") + " en  indexbestand " + Lib.Kootjes("index.xml") + " geschreven.", true);
            HtmlHelper.AddTekst(paragraaf, "Ook de logfile " + Lib.Kootjes("inpak_log.txt") + " wordt naar deze directory geschreven.", true);
            HtmlHelper.AddTekst(paragraaf, "Zodra het inpakken voltooid is, wordt deze log in notepad geopend.", true);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);


            // PakUit section. Its output text describes copying the resource directory and
            // unpacking the data file through the index file.
            StartToolParagraaf(paragraaf, enumMetaParTools.PakUit);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Dit "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt gebruikt om "); AddLinkToParagraaf(paragraaf, "ingepakte resources", enumMetaParToolConcepts.Inpakken); HtmlHelper.AddTekst(paragraaf, " weer uit te pakken.", true);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb4 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb4, "Settingsfile voor uitpakken.");
            HtmlHelper.VbCode(vb4, @"
<Settings>
  <StartUpPars AppMode=""pakuit"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            HtmlHelper.AddTekst(paragraaf, "In de output directory wordt de tool folder " + Lib.Kootjes(enumAppMode.pakuit.ToString()) + " aangemaakt.", true);
            HtmlHelper.AddTekst(paragraaf, "De hele resource directory wordt naar deze directory gekopieerd.", true);
            HtmlHelper.AddTekst(paragraaf, "Daarbij worden het databasetand " + Lib.Kootjes("resources.dat") + " en de indexfile " + Lib.Kootjes("index.xml") + " overgeslagen.", true);
            HtmlHelper.AddTekst(paragraaf, "De subdirectories in het databestand worden uitgepakt m.b.v. de index file en naar de output-folder geschreven.", true);
            HtmlHelper.AddTekst(paragraaf, "Ook de logfile " + Lib.Kootjes("uitpak_log.txt") + " wordt naar deze directory geschreven.", true);
            HtmlHelper.AddTekst(paragraaf, "Zodra het uitpakken voltooid is, wordt deze log in notepad geopend.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Uitpakken versus inpakken.", true);
            // The "beslisboom" link points at the ApplicatieParameters section rather than at a
            // tool or concept paragraph.
            HtmlHelper.AddTekst(paragraaf, "Let op: de resources die uitgepakt worden, worden bepaald door de "); AddLinkToSectie(paragraaf, "beslisboom", enumMetaSectie.ApplicatieParameters); HtmlHelper.AddTekst(paragraaf, " naar de juiste config.", true);
            HtmlHelper.AddTekst(paragraaf, "De uitpak-functionaliteit gaat dus uit van de 'actuele' vulling.", true);
            // Links back to the PakIn tool paragraph through enumMetaParTools.PakIn, the same key
            // given to StartToolParagraaf for that section. This shows that tool paragraphs also
            // serve as link targets.
            HtmlHelper.AddTekst(paragraaf, "Uitpakken is dus niet een omkering - of het ongedaan maken - van  "); AddLinkToParagraaf(paragraaf, "inpakken", enumMetaParTools.PakIn); HtmlHelper.AddTekst(paragraaf, ".", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);



            // ScenarioStart section. Per its text, it is started by its own ScenarioStart node
            // rather than by an AppMode value in StartUpPars, so its examples use that node.
            StartToolParagraaf(paragraaf, enumMetaParTools.ScenarioStart);

            HtmlHelper.AddBoldTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met dit "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt op basis van een "); AddLinkToParagraaf(paragraaf, "scenario", enumMetaParToolConcepts.Scenarios); HtmlHelper.AddTekst(paragraaf, " een startvulling gegenereerd.", true);
            HtmlHelper.AddLineBreak(paragraaf);

            // The settingsfile link here uses enumMetaParAppStart.SettingsFile, while the
            // SettingSchema section uses enumMetaParFileSystem.SettingsFile for the same word.
            // These are two distinct enum values.
            HtmlHelper.AddTekst(paragraaf, "Dit tool wordt gestart m.b.v. de node " + Lib.Kootjes("ScenarioStart") + " in de "); AddLinkToParagraaf(paragraaf, "settingsfile", enumMetaParAppStart.SettingsFile); HtmlHelper.AddTekst(paragraaf, ".", true);
            HtmlHelper.AddTekst(paragraaf, "Deze node heeft de volgende attributen: ", true);


            // The attribute table built by SchrijfScenarioSettingTabel from appInfo lands between
            // the "volgende attributen" sentence and the link to the scenario descriptions. Its
            // position depends on this call order.
            SchrijfScenarioSettingTabel(paragraaf, appInfo);


            HtmlHelper.AddTekst(paragraaf, "De parameter beschrijvingen en eisen aan de input directory verschillen per scenario en staan "); AddLinkToSectie(paragraaf, "hier", enumMetaSectie.ScenarioBeschrijvingen); HtmlHelper.AddTekst(paragraaf, " beschreven.", true);

            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddTekst(paragraaf, "De volgende voorbeelden tonen hoe met de settingsfile het hele scenario, of een een deel van het scenario, kan worden uitgevoerd:", true);

            HtmlHelper.AddLineBreak(paragraaf);


            // Examples vb5 through vb9 each show one Actie value for the same scenario. Each is
            // separated from the next by two line breaks added to paragraaf.
            System.Xml.XmlElement vb5 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb5, "Voorbeeld Settingsfile: applicatie 'SchervenPuzzel', scenario 'MaakLegPuzzel, actie 'onverkort'.");
            // ParameterWaarden is written as a single attribute with its values separated by '|'.
            // The example shows it exactly as a settings file would contain it.
            HtmlHelper.VbCode(vb5, @"
<Settings>
    <ScenarioStart  Scenario=""maaklegpuzzel"" Actie=""Onverkort"" ParameterWaarden=""3|2|800"" InPutDir=""C:\tmp\Legpuzzelinput"" OutPutDir=""c:\tmp\test""  />    
</Settings>");
            // The explanation is appended to vb5 rather than paragraaf, so it appears inside the
            // example block after the code. The same holds for the closing sentences of vb6 to
            // vb9.
            HtmlHelper.AddTekst(vb5, "Het volledige scenario MaakLegPuzzel wordt uitgevoerd.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb6 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb6, "Voorbeeld Settingsfile: applicatie 'SchervenPuzzel', scenario 'MaakLegPuzzel, actie 'EnkelConfig'.");
            HtmlHelper.VbCode(vb6, @"
<Settings>
    <ScenarioStart  Scenario=""maaklegpuzzel"" Actie=""EnkelConfig"" ParameterWaarden=""3|2|800"" InPutDir=""C:\tmp\Legpuzzelinput"" OutPutDir=""c:\tmp\test""  />
</Settings>");
            HtmlHelper.AddTekst(vb6, "In de output directory wordt alleen de config.xml gegenereerd.", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb7 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb7, "Voorbeeld Settingsfile: applicatie 'SchervenPuzzel', scenario 'MaakLegPuzzel, actie 'CreeerTemplateData'.");
            HtmlHelper.VbCode(vb7, @"
<Settings>
    <ScenarioStart  Scenario=""maaklegpuzzel"" Actie=""CreeerTemplateData"" ParameterWaarden=""3|2|800"" InPutDir=""C:\tmp\Legpuzzelinput"" OutPutDir=""c:\tmp\templatedata""  />
</Settings>");
            // Mixes a plain fragment, a bold-italic fragment passing false, and a closing fragment
            // passing true, following the same fragment pattern as the Functionaliteit sentences.
            HtmlHelper.AddTekst(vb7, "De (eerste!) helft van de actie 'EnkelConfig' wordt uitgevoerd: ");
            HtmlHelper.AddBoldItalicTekst(vb7, "t/m", false);
            HtmlHelper.AddTekst(vb7, " genereren van de data voor de templates.", true);
                          
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            
            System.Xml.XmlElement vb8 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb8, "Voorbeeld Settingsfile: applicatie 'SchervenPuzzel', scenario 'MaakLegPuzzel, actie 'TemplateDataNaarConfig'.");
            // This example omits ParameterWaarden and uses as its InPutDir the OutPutDir of the
            // previous example. That shows how CreeerTemplateData and TemplateDataNaarConfig chain
            // into the two halves of EnkelConfig.
            HtmlHelper.VbCode(vb8, @"
<Settings>
    <ScenarioStart  Scenario=""maaklegpuzzel"" Actie=""TemplateDataNaarConfig"" InPutDir=""c:\tmp\templatedata"" OutPutDir=""c:\tmp\test""  />
</Settings>");
            HtmlHelper.AddTekst(vb8, "De (tweede!) helft van de actie 'EnkelConfig' wordt uitgevoerd: ");
            HtmlHelper.AddBoldItalicTekst(vb8, "vanaf", false);
            HtmlHelper.AddTekst(vb8, " genereren van de data voor de templates.", true);



            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb9 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb9, "Voorbeeld Settingsfile: applicatie 'SchervenPuzzel', scenario 'MaakLegPuzzel, actie 'VerrijkingSchema'.");
            // Only InPutDir is given, with no OutPutDir, which matches the explanation that this
            // action writes its schemas into the input directory.
            HtmlHelper.VbCode(vb9, @"
<Settings>
    <ScenarioStart  Scenario=""maaklegpuzzel"" Actie=""VerrijkingSchema"" InPutDir=""C:\tmp\Legpuzzelinput""  />
</Settings>");
            HtmlHelper.AddTekst(vb9, "In de INPUT directory worden de schema's voor de verrijkingfiles gegenereerd.", true);
            HtmlHelper.AddLineBreak(paragraaf); 

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            HtmlHelper.AddTekst(paragraaf,"De startvulling wordt naar de scenario-folder geschreven.", true);
            HtmlHelper.AddTekst(paragraaf, "Het pad naar deze folder wordt bepaald door de waarde van het attribuut " + Lib.Kootjes("OutPutDir"), true);
            HtmlHelper.AddLineBreak(paragraaf);
            // The default case describes three nested levels. With the default output directory,
            // the tool directory is the subdirectory named enumAppMode.scenariostart.ToString(),
            // i.e. "scenariostart", and the scenario directory sits below that.
            HtmlHelper.AddTekst(paragraaf, "Als de output directory de default is, of niet gedefinieerd wordt dan geld:", true);
            HtmlHelper.AddLineBreak(paragraaf);
            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "Output-directory = directory van de executable.", true);
            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "Tool-directory = subdirectory " + Lib.Kootjes(enumAppMode.scenariostart.ToString()) + " van de output-directory", true);
            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "Scenario-directory = subdirectory + <scenarionaam> van de tool-directory.", true);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            // With an explicit OutPutDir, the text states that the three levels collapse into one
            // directory, so no tool or scenario subdirectories are described.
            HtmlHelper.AddTekst(paragraaf, "Als een alternatieve output directoy gedefinieerd wordt dan geldt:", true);
            HtmlHelper.AddLineBreak(paragraaf);
            AddTab(paragraaf, 1);
            HtmlHelper.AddTekst(paragraaf, "Scenario-directory = Tool-directory = Output-directory", true);

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);


            // ThemaFile section. Like ScenarioStart, it is started by its own node and gets an
            // attribute table, here from SchrijfThemaFileSettingTabel.
            StartToolParagraaf(paragraaf, enumMetaParTools.ThemaFile);

            HtmlHelper.AddBoldTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met dit "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt een themafile in- of uitgepakt.");
            HtmlHelper.AddTekst(paragraaf, "Een themafile is een resource bestand voor scenario's.", true);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddTekst(paragraaf, "Dit tool wordt gestart m.b.v. de node " + Lib.Kootjes("ThemaFile") + " in de "); AddLinkToParagraaf(paragraaf, "settingsfile", enumMetaParAppStart.SettingsFile); HtmlHelper.AddTekst(paragraaf, ".", true);
            HtmlHelper.AddTekst(paragraaf, "Deze node heeft de volgende attributen: ", true);

            // The table is followed directly by the example block, without the line breaks used
            // between the other example blocks.
            SchrijfThemaFileSettingTabel(paragraaf, appInfo);

            System.Xml.XmlElement vbx = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vbx, "Voorbeeld Settingsfile: applicatie 'SchervenPuzzel', scenario 'MaakLegPuzzel, actie 'onverkort'.");
            HtmlHelper.VbCode(vbx, @"
<Settings>
    <ThemaFile Actie=""PakIn"" InPutDir=""C:\_Data\Win7\Versie_40\Kwis\__Scenarios\Thema"" />  
</Settings>");
            // In this regular string literal, "\\" yields a single backslash, so the reader sees a
            // backslash-separated path. The verbatim code literals above, by contrast, keep
            // backslashes exactly as typed.
            HtmlHelper.AddTekst(vbx, "In de default output directory: <EXE>\\themafile\\pakin\\  wordt de themafile gecreeerd.", true);
            HtmlHelper.AddTekst(vbx, "Deze bevat alle subdirectories (met inhoud) van de input directorie.", true);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            // ScenaWiz is the last tool section. Its Output part says only that the user interface
            // handles input and output.
            StartToolParagraaf(paragraaf, enumMetaParTools.ScenaWiz);

            HtmlHelper.AddBoldTekst(paragraaf, "Functionaliteit", true);
            HtmlHelper.AddTekst(paragraaf, "Met dit "); AddLinkToParagraaf(paragraaf, "tool", enumMetaParAppStart.AppMode); HtmlHelper.AddTekst(paragraaf, " wordt een wizard voor het genereren van een vulling m.b.v. een scenario.");
            HtmlHelper.AddLineBreak(paragraaf);

            System.Xml.XmlElement vb10 = HtmlHelper.VbStart(paragraaf);
            HtmlHelper.VbTitle(vb10, "Settingsfile voor starten scenario wizard.");
            // Started through StartUpPars AppMode "scenawiz", like the other AppMode-driven tools,
            // rather than through a dedicated node.
            HtmlHelper.VbCode(vb10, @"
<Settings>
  <StartUpPars AppMode=""scenawiz"" />
</Settings>");

            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);

            HtmlHelper.AddBoldItalicTekst(paragraaf, "Output", true);
            HtmlHelper.AddTekst(paragraaf, "De user interface coordineert de input en output.", true);
            
            // Three closing line breaks end the chapter, as after the SettingSchema section,
            // leaving space before whatever the caller appends next under parentHoofdStuk.
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
            HtmlHelper.AddLineBreak(paragraaf);
        }

    }}
