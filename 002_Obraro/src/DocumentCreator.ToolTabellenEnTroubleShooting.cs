/*
 * Builds the HTML parts of the generated documentation for the tooling and troubleshooting
 * chapters, appending XML elements through HtmlHelper to a node passed in by the caller. Each
 * table writer starts a table under the given node, writes a header row, then adds rows in the
 * fixed order of its calls, so the document shows rows in that order. Some cell texts come from
 * live data (scenario names, enum member names, each scenario's templates), so the documentation
 * follows the program's current configuration without hand edits. WriteSectieTroubleShooting is
 * the only public member; it writes a fixed checklist of headings and indented steps into a new
 * div.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a two-column table (attribute, explanation) of the settings a scenario run takes;
        /// every row adds exactly two cells, matching the two header entries, so a new setting
        /// needs one TabRij and two TabCol calls to stay aligned.
        /// </summary>
        static private void SchrijfScenarioSettingTabel(System.Xml.XmlNode div, MetaAppInfo appInfo)
        {
            System.Xml.XmlElement tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "attribuut", "uitleg" });

            System.Xml.XmlElement rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "Scenario");
            System.Xml.XmlElement col = HtmlHelper.TabCol(rij, "Naam van het scenario dat gestart moet worden.", true);
            // The list of scenario names is added to the explanation cell only when the app has
            // scenarios; otherwise the cell keeps just the generic sentence. Each name is passed
            // through Lib.Kootjes before the names are joined with ", ".
            if (appInfo.Scenarios.HasScenarios)
            {
                HtmlHelper.AddTekst(col, "De scenarionamen voor het spel " + appInfo.WerkNaam + " zijn: " + string.Join(", ", appInfo.Scenarios.ScenarioNamen.Select(x => Lib.Kootjes (x))));
            }

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "Actie");
            col = HtmlHelper.TabCol(rij, @"Actie die uitgevoerd moet worden. De actie beschrijft of het volledige scenario of een deel uitgevoerd moet worden.", true);
            // The action list is read from the enumScenarioAction member names with Enum.GetNames,
            // so adding or renaming an enum member changes this text without touching this method.
            HtmlHelper.AddTekst(col, "De mogelijke acties zijn: " + string.Join(@", ", Enum.GetNames(typeof(enumScenarioAction)).Select(x => Lib.Kootjes (x))), true);
            HtmlHelper.AddTekst(col, "Zie ");
            // The cell text is split around a link: "Zie " is added, then the link to the
            // Scenarios concept paragraph, then the rest of the sentence, all appended in that
            // order to the same cell.
            DocumentCreator.AddLinkToParagraaf(col, "hier", enumMetaParToolConcepts.Scenarios);
            HtmlHelper.AddTekst(col, " voor een toelichting.", true);
            
            // The remaining rows are static text; a row added here only needs a new TabRij call
            // and two TabCol calls in the position where it should appear.
            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "Thema");
            HtmlHelper.TabCol(rij, @"Naam van het thema dat gebruikt wordt. Deze is optioneel. De toegestane waarden zijn afhankelijk van de (optionele) thema-file in de input directory.");

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "ParameterWaarden");
            HtmlHelper.TabCol(rij, "Pipe delimited string van scenario specifieke variabelen. Welke dit zijn is scenario afhankelijk.");

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "InPutDir");
            HtmlHelper.TabCol(rij, "Directory met input bestanden. Deze is niet voor alle scenario's nodig.");

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "OutPutDir");
            HtmlHelper.TabCol(rij, "Directory waar de startvulling naartoe geschreven wordt.");

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "OverschrijfOutputDir");
            HtmlHelper.TabCol(rij, @"Vlag die aangeeft of de scenario directory overschreven mag worden.");
        }

        /// <summary>
        /// Writes the two-column settings table for the theme-file action, in the same layout as
        /// the scenario table, with rows for the action, input directory, output directory and the
        /// overwrite flag. All text is fixed; nothing is read from appInfo.
        /// </summary>
        static private void SchrijfThemaFileSettingTabel(System.Xml.XmlNode div, MetaAppInfo appInfo)
        {
            System.Xml.XmlElement tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "attribuut", "uitleg" });

            System.Xml.XmlElement rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "Actie");
            System.Xml.XmlElement col = HtmlHelper.TabCol(rij, "Actie die aangeeft wat met de themafile gedaan moet worden.", true);

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "InPutDir");
            HtmlHelper.TabCol(rij, "Pad naar bron-bestanden. Afhankelijk van de actie: in-te-pakken files of ingepakte files.");

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "OutPutDir");
            HtmlHelper.TabCol(rij, "Pad waar resultaat naartoe geschreven moet worden.");

            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "OverschrijfOutputDir");
            HtmlHelper.TabCol(rij, @"Vlag die aangeeft of de scenario directory overschreven mag worden.");
        }

        /// <summary>
        /// Writes a three-column table with one row per scenario name from the manager: the
        /// scenario name, its templates and the matching enrichment file per template. Each
        /// scenario is looked up again with GetScenario by name, so the names and lookups must
        /// refer to the same manager.
        /// </summary>
        static private void SchrijfVerrijkerTabel(System.Xml.XmlNode div, ScenarioManager manager)
        {
            System.Xml.XmlElement tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "scenario", "templates", "verrijkerfiles" });

            foreach (string scenarioNaam in manager.ScenarioNamen)
            {
                System.Xml.XmlElement rij = HtmlHelper.TabRij(tab);
                HtmlHelper.TabCol(rij, scenarioNaam);
                // Both cells are created before either is filled, so the template column and the
                // file column can be filled in step, one entry each per template, keeping the
                // entries lined up across the two columns.
                System.Xml.XmlElement colT = HtmlHelper.TabCol(rij);
                System.Xml.XmlElement colV = HtmlHelper.TabCol(rij);

                ScenarioBase scen = manager.GetScenario(scenarioNaam);
                // With no templates, only the template cell gets "< GEEN >" and the file cell
                // stays empty.
                if (scen.Templates.Count() == 0)
                {
                    HtmlHelper.AddTekst(colT, "< GEEN >");
                }
                else
                {
                    System.Collections.Generic.IEnumerable<string> templateNamen = scen.TemplateNames;
                    // For each template the name goes into the template cell, and one entry goes
                    // into the file cell. For example, scenario "A" with templates "A" and "B"
                    // gives template entries A, B and file entries "<geen>" and the file name
                    // derived from B's TemplateFileName.
                    foreach (ScenarioTemplate templ in scen.Templates)
                    {
                        HtmlHelper.AddTekst (colT, templ.TemplateName, true);
                        // When Lib.IsGelijk holds for the template name and the scenario's own
                        // name, no file name is derived and "<geen>" is written instead.
                        if (Lib.IsGelijk(templ.TemplateName, scen.ScenarioName))
                        {
                            HtmlHelper.AddTekst(colV, "<geen>", true);
                        }
                        else
                        {
                            // The enrichment file name is derived from the template's file name,
                            // not from its display name.
                            HtmlHelper.AddTekst(colV, VerrijkerHelper.GetVerrijkerFileName(templ.TemplateFileName), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a two-column table that explains each topic reported in the check inventory, one
        /// region per row. The header row is built from TabHd cells in a normal row instead of
        /// through TabHeaderRij, and the hd and cell variables are reused for each row.
        /// </summary>
        static private void SchrijfCheckInventarisatieTabel(System.Xml.XmlNode div)
        {
            System.Xml.XmlElement tab = HtmlHelper.TabStart(div);

            #region WriteRow - Header
            System.Xml.XmlElement rij = HtmlHelper.TabRij(tab);
            System.Xml.XmlElement hd = HtmlHelper.TabHd(rij, "Onderwerp");
            System.Xml.XmlElement cell = HtmlHelper.TabHd(rij, "Toelichting");
            #endregion

            #region WriteRow - Include-files
            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "Gebruikte include-files");
            HtmlHelper.TabCol(rij, "Opsomming van het aantal includes per (gebruikte) include file.");
            #endregion
            #region WriteRow - Beldirectories
            rij = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(rij, "Bel directories");
            // A multi-line explanation is built by creating the cell with its first sentence and
            // then appending more sentences to that same cell, in reading order.
            cell = HtmlHelper.TabCol(rij, "Hier worden alle beldirectories opgenoemd die in de config gebruikt zijn EN herkend zijn als beldirectory.", true);
            HtmlHelper.AddTekst(cell, "Per directory wordt aangegeven of een bijbehorende xml-file gevonden is.", true);
            HtmlHelper.AddTekst(cell, "Zo ja, dan is er waarschijnlijk sprake van een onvolledige - of nog uit te voeren - migratie.", true);
            HtmlHelper.AddTekst(cell, "I.v.m. backward compatabiliteit wordt aangeraden om het bestand te verwijderen NA controle en afronding van de migratie.", true);
            #endregion

            #region WriteRow - Attributen met verkeerde extensie
            rij = HtmlHelper.TabRij(tab);
            hd = HtmlHelper.TabCol(rij, "Geconverteerde attributen");
            cell = HtmlHelper.TabCol(rij, "Overzicht van de attributen die de naam bevatten van een plaatje met een onjuiste extensie.", true);
            HtmlHelper.AddTekst(cell, "Deze bestanden zijn terug te vinden in de lijst met bestanden waar een astrix (*) bij staat.", true);
            #endregion

            #region WriteRow - Herhalingverwijzingen
            rij = HtmlHelper.TabRij(tab);
            hd = HtmlHelper.TabCol(rij, "Herhaling verwijzingen:");
            cell = HtmlHelper.TabCol(rij, "M.b.v. herhaling ID's kan een menu / programmaflow gecreeerd worden.");
            HtmlHelper.AddTekst(cell, "M.b.v. de hier vermelde herhaling ID's kan een snelle visuele controle uitgevoerd worden of alle secties bereikt kunnen worden.", true);
            #endregion

            #region WriteRow - SoortID voorwerpen
            rij = HtmlHelper.TabRij(tab);
            hd = HtmlHelper.TabCol(rij, "Gebruikte voorwerp SoortID's:");
            // The sentence is built in three parts on the same cell: the opening text, a link to
            // the layout paragraph of the objects chapter, then the closing period.
            cell = HtmlHelper.TabCol(rij, "'De voorwerp SoortID's zijn vervangen door het ");
            DocumentCreator.AddLinkToParagraaf(cell, "layout attribuut", enumMetaParVoorwerpen.LayOut);
            HtmlHelper.AddTekst(cell, "." , true);
            HtmlHelper.AddTekst(cell, "Het gebruik van de SoortID is obsolete en wordt afgeraden.", true);
            #endregion
        }

        /// <summary>
        /// Appends the troubleshooting checklist as a new div under the given chapter element.
        /// Every block follows the same pattern: a bold heading, then lines that each get an AddTab
        /// call first, with level 1 for steps under the heading and level 2 for sub-options. Each
        /// block ends with a line break that separates it from the next.
        /// </summary>
        static public void WriteSectieTroubleShooting(System.Xml.XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            System.Xml.XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "'In geval van 'HIJ-DOET-HET-NIET' onderzoek het volgende:", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Fouten in Config.xml.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Open de config-file in een xml-editor die ook xml-schema's ondersteund (bijv VisualStudio).", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Controleer of de xml correct is.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Schema afwezig, of niet up-to-date.", true);
            AddTab(div, 1);
            // Application mode names are written with ToString on enumAppMode members, so the text
            // shows the enum identifiers and follows any rename of those members.
            HtmlHelper.AddTekst(div, "Genereer het xml-schema opnieuw m.b.v. de applicatie mode: " + enumAppMode.schema.ToString(), true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Bekijk de config-file in een xml-editor die ook xml-schema's ondersteunt (bijv VisualStudio).", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Check-functionaliteit.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Draai de check-functie m.b.v. de applicatie mode: " + enumAppMode.check.ToString(), true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Inspecteer de log (scan_log.txt) in de check-directory.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Let op: bekijk zowel de errors als de warnings.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Migratie.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Onderzoek of migratie nodig is.", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "Optie a) Draai een check en evalueer de versie-informatie in de log (direct na de header).", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "Optie b) Draai een PROEF migratie met de applicatie mode: " + enumAppMode.migreer.ToString() + " en ga na of dit het probleem verhelpt.", true);
            // The warning element is created inside the div and holds only the one sentence
            // written to wrs; the text after it goes back into div, outside the warning.
            System.Xml.XmlElement wrs = HtmlHelper.WrsStart(div);
            HtmlHelper.AddTekst(wrs, "Een standaard 'voor-de-zekerheid-migratie' wordt sterk afgeraden.", true);
            // This line break is added to div, not to wrs, so it closes the migration block after
            // the warning.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Documentatie.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Voor spelspecifieke problemen raadpleeg ");
            // Links are placed inline between text fragments: the text before, the link to the
            // game explanation section, then the closing period, in that order.
            AddLinkToSectie(div, "dit hoofdstuk", enumMetaSectie.SpelToelichting);
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Hierin staan behalve de speluitleg en configuratie aanwijzingen, vooral de configuratie valkuilen beschreven.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Default-definties, templates en includes.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Het gebruik van de default constructie kan onverwachte effecten hebben. Met name bij voorwerpen.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Hetzelfde geldt voor templates en includes. ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Daarom kan het helpen om de check te draaien en de platgeslagen config (config_plat.xml) te onderzoeken op onverwachte attribuut-waarden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Inspecteer tellers.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Start de applicatie in de applicatie mode: " + enumAppMode.testing.ToString() + ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Ga naar het level met het onverwachte gedrag.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Inspecteer de gegeneerde tellers-log (tellers.txt) in de testing-directory.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Touch en lagen.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Als componenten niet op touch reageren, kan dit komen door de gekozen ");
            AddLinkToSectie(div, "laag", enumMetaSectie.LaagInfo);
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Known error: voorwerpen met laagIndex=0, kunnen niet gemanipuleerd (bewogen) worden. Oplossing: plaats in hogere laag.", true);
            AddTab(div, 1);
            // This line links to a paragraph through an enumMetaPopUpImageParagraaf value, while
            // the earlier touch line links to a whole section through enumMetaSectie.
            HtmlHelper.AddTekst(div, "PopUpImages in een bellaag zijn per definitie niet manipuleerbaar. Zie ");
            AddLinkToParagraaf(div, "PopUpImages en laagtype", enumMetaPopUpImageParagraaf.LaagType);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Geluid en wachttijden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "In het spel kunnen door het gebruik van geluiden onverwachtte pauzes optreden als geluid niet uit, maar op zacht staat.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Controle: speel het spel een keer met geluid hoorbaar.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "ObraroTextControls en wachttijden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Zorg dat de fontsizes in het textcontrol een realistische startwaarde hebben.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Bij grote afwijkingen tussen de startwaarde en de berekende waarde kunnen de vele iteraties voor merkbare vertragingen leiden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Deze wachttijden zijn vaak merkbaar bij de start van een level. Let op: dit hoeft niet.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Lege herhaling.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Lege herhalingen zijn uitgeklede versies van 'echte' herhalingen.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Wanneer iets in een lege herhaling niet werkt zoals verwacht:", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "1) Maak een NIEUWE sectie.", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "2) Maak in de nieuwe sectie een 'ECHTE' (ipv lege) herhaling.", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "3) Voeg de functionaliteit toe die niet werkt.", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "4) Controleer of probleem verholpen is. Zo ja koppel dit terug aan ontwikkelaar.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Juiste variant.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Variant definities hebben soms meer impact dan verwacht.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Controleer in de root-node of er variant-definities zijn.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Zo ja, verwijder deze en ga na of de applicatie nog steeds het onverwachte gedrag vertoond.", true);
            // Like every other block, the last one ends with a line break, so whatever the caller
            // adds after this div starts on a separate line.
            HtmlHelper.AddLineBreak(div);
        }
    }
}
