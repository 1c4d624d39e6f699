/*
 * Builds the scenario and troubleshooting parts of a generated HTML document by appending elements
 * to XmlNode containers through HtmlHelper calls, so content appears in the order the calls are
 * made. SchrijfScenarios creates a ScenarioManager and, for each scenario name it yields, writes a
 * numbered title, a description, a settings-file example, a parameter table and a template
 * section, in that fixed order. SchrijfVerrijkerTabel reads the same kind of manager to list each
 * scenario's templates and tokens in a three-column table. SchrijfCheckInventarisatieTabel writes
 * a fixed table explaining the topics of a check report. WriteSectieTroubleShooting, the public
 * method here, appends a fixed list of diagnostic hints with links to other sections made by
 * AddLinkToSectie and AddLinkToParagraaf.
 */
using System.Linq;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes one table row per scenario name from the manager: the scenario name, every
        /// template name of that scenario, and every token key of those templates, with " (*)"
        /// added to tokens whose IsVerrijkbaar is set.
        /// </summary>
        private static void SchrijfVerrijkerTabel(XmlNode div, ScenarioManager manager)
        {
            XmlElement table = HtmlHelper.TabStart(div);

            HtmlHelper.TabHeaderRij(table, new[] { "scenario", "template", "verrijkerfile" });

            foreach (var scenarioNaam in manager.ScenarioNamen)
            {
                var rij = HtmlHelper.TabRij(table);
                HtmlHelper.TabCol(rij, scenarioNaam);

                // The template and token cells are both created before the scenario is looked up,
                // so every row has three cells even when a scenario has no templates and the token
                // cell stays empty.
                var colFile = HtmlHelper.TabCol(rij);

                var colToken = HtmlHelper.TabCol(rij);
                var scenario = manager.GetScenario(scenarioNaam);
                // With no templates the template cell shows "< GEEN >" and the token cell gets
                // nothing, not even a line break.
                if (scenario.Templates.Count() == 0)
                {
                    HtmlHelper.AddTekst(colFile, "< GEEN >");
                }
                else
                {
                    // All templates of one scenario share the same two cells: template names stack
                    // in colFile while each template's token list is appended to colToken and
                    // ended with a line break.
                    foreach (var template in scenario.Templates)
                    {
                        //kolom template
                        HtmlHelper.AddTekst(colFile, template.TemplateName, true);

                        //kolom token
                        var isEerste = true;
                        foreach (var token in template.Tokens)
                        {
                            // The isEerste flag puts the ",  " separator before every token except
                            // the first; tokens A (verrijkbaar) and B give "A (*),  B".
                            if (!isEerste) HtmlHelper.AddTekst(colToken, ",  ");
                            isEerste = false;

                            HtmlHelper.AddTekst(colToken,
                                token.TokenKey + (token.IsVerrijkbaar ? " (*)" : string.Empty));
                        }
                        // The break is added even when a template has no tokens, leaving an empty
                        // line so the next template's tokens start on a fresh line.
                        HtmlHelper.AddLineBreak(colToken);
                    }
                }
            }
        }

        /// <summary>
        /// Takes only the target node; every row is fixed explanatory text, so the table is the
        /// same for every application.
        /// </summary>
        private static void SchrijfCheckInventarisatieTabel(XmlNode div)
        {
            XmlElement table = HtmlHelper.TabStart(div);

            XmlElement rij = HtmlHelper.TabRij(table);
            XmlElement hdOnderwerp = HtmlHelper.TabHd(rij, "Onderwerp");
            XmlElement hdToelichting = HtmlHelper.TabHd(rij, "Toelichting");

            rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Gebruikte include-files");
            HtmlHelper.TabCol(rij, "Opsomming van het aantal includes per (gebruikte) include file.");

            rij = HtmlHelper.TabRij(table);
            HtmlHelper.TabCol(rij, "Bel directories");
            // The explanation for bel directories is spread over several AddTekst calls that all
            // append to the cell returned by TabCol.
            var col = HtmlHelper.TabCol(rij, "Hier worden alle beldirectories opgenoemd die in de config gebruikt zijn EN herkend zijn als beldirectory.", true);
            HtmlHelper.AddTekst(col, "Per directory wordt aangegeven of een bijbehorende xml-file gevonden is.", true);
            HtmlHelper.AddTekst(col, "Zo ja, dan is er waarschijnlijk sprake van een onvolledige - of nog uit te voeren - migratie.", true);
            HtmlHelper.AddTekst(col, "I.v.m. backward compatabiliteit wordt aangeraden om het bestand te verwijderen NA controle en afronding van de migratie.", true);

            rij = HtmlHelper.TabRij(table);
            hdOnderwerp = HtmlHelper.TabCol(rij, "Geconverteerde attributen");
            col = HtmlHelper.TabCol(rij, "Overzicht van de attributen die de naam bevatten van een plaatje met een onjuiste extensie.", true);
            HtmlHelper.AddTekst(col, "Deze bestanden zijn terug te vinden in de lijst met bestanden waar een astrix (*) bij staat.", true);

            rij = HtmlHelper.TabRij(table);
            hdOnderwerp = HtmlHelper.TabCol(rij, "Herhaling verwijzingen:");
            col = HtmlHelper.TabCol(rij,
                "M.b.v. herhaling ID's kan een menu / programmaflow gecreeerd worden.");
            HtmlHelper.AddTekst(col,
                "M.b.v. de hier vermelde herhaling ID's kan een snelle visuele controle uitgevoerd worden of alle secties bereikt kunnen worden.",
                true);

            rij = HtmlHelper.TabRij(table);
            hdOnderwerp = HtmlHelper.TabCol(rij, "Gebruikte voorwerp SoortID's:");
            // The sentence in this cell is built in three steps, opening text, then a link to the
            // LayOut paragraph of the voorwerpen metadata, then the closing period, so the order
            // of these calls sets the reading order.
            col = HtmlHelper.TabCol(rij,
                "'De voorwerp SoortID's zijn vervangen door het ");
            AddLinkToParagraaf(col, "layout attribuut", enumMetaParVoorwerpen.LayOut);
            HtmlHelper.AddTekst(col, ".", true);
            HtmlHelper.AddTekst(col, "Het gebruik van de SoortID is obsolete en wordt afgeraden.", true);
        }

        /// <summary>
        /// A new ScenarioManager is created on each call; appInfo is read only for WerkNaam in the
        /// opening sentence.
        /// </summary>
        private static void SchrijfScenarios(XmlElement div, MetaAppInfo appInfo)
        {
            //incl templates
            var manager = new ScenarioManager();

            if (manager.HasScenarios)
            {
                // Chooses singular or plural wording from the number of names; with three
                // scenarios the text reads "... heeft de volgende 3 scenario's geimplementeerd:".
                if (manager.ScenarioNamen.Count() == 1)
                {
                    HtmlHelper.AddTekst(div,
                        "Het spel " + Lib.Kootjes(appInfo.WerkNaam) + " heeft hetvolgende scenario geimplementeerd: ",
                        true);
                    HtmlHelper.AddLineBreak(div);
                }
                else
                {
                    HtmlHelper.AddTekst(div,
                        "Het spel " + Lib.Kootjes(appInfo.WerkNaam) + " heeft de volgende " +
                        manager.ScenarioNamen.Count().ToString() + " scenario's geimplementeerd:", true);
                    HtmlHelper.AddLineBreak(div);
                }

                // Numbers scenarios from 1 in the order ScenarioNamen yields them, so the second
                // name is titled "Scenario 2: " followed by its ScenarioName.
                var scenarioteller = 0;
                foreach (var scenarioNaam in manager.ScenarioNamen)
                {
                    scenarioteller++;
                    var scenario = manager.GetScenario(scenarioNaam);

                    //scenario titel
                    var par = HtmlHelper.ScenarioStart(div);
                    HtmlHelper.AddTekst(par, "Scenario " + scenarioteller.ToString() + ": " + scenario.ScenarioName);
                    AddTab(div, 1);

                    //scenario omschrijving
                    var paroms = HtmlHelper.OmsStart(div);
                    // The bold label and the scenario's own description, written by SchrijfOms, go
                    // into the same paragraph element so they appear together.
                    HtmlHelper.AddBoldTekst(paroms, "Scenario omschrijving: ", true);
                    scenario.SchrijfOms(paroms);
                    // This break is appended to div rather than to the description paragraph,
                    // separating the description from the settings example that follows.
                    HtmlHelper.AddLineBreak(div);

                    //scenario settings
                    SchrijfScenarioSettings(div, scenario);

                    //scenario parameters
                    SchrijfScenarioParameters(div, scenario);

                    //scenario templates
                    SchrijfScenarioTemplates(div, scenario);

                    // Blank line between consecutive scenarios.
                    HtmlHelper.AddLineBreak(div);
                }
            }
            else
            {
                // With no scenarios only an indented bold-italic notice, padded by two breaks on
                // each side, is written, and the settings, parameter and template sections are
                // skipped.
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddBoldItalicTekst(div, "Voor deze applicatie zijn (nog) geen scenario's geimplementeerd.", true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
            }
        }

        /// <summary>
        /// Builds an example settings file by filling placeholders in a verbatim string, then shows
        /// it in a code block together with a legend for its placeholders.
        /// </summary>
        private static void SchrijfScenarioSettings(XmlElement div, ScenarioBase scenario)
        {
            var voorbeeld =
                @"
    <Settings>
      <ScenarioStart Scenario=""_{n}_"" ParameterWaarden=""_{p}_"" _{inputdir}_ />
    </Settings>";

            // _{n}_ becomes the scenario name as it stands, without the Kootjes wrapping used in
            // prose elsewhere.
            voorbeeld = voorbeeld.Replace("_{n}_", scenario.ScenarioName);
            // Each parameter becomes "par" plus its 1-based position found by IndexOf, joined with
            // "|"; three parameters give "par1|par2|par3" and none gives an empty attribute value.
            voorbeeld = voorbeeld.Replace("_{p}_",
                string.Join("|",
                    scenario.Parameters.Select(x => "par" + (1 + scenario.Parameters.IndexOf(x)).ToString())));

            // When an input directory is needed the placeholder becomes an InPutDir attribute;
            // otherwise it is removed, and the spaces around it remain in the example line.
            if (scenario.InputDirNodig) voorbeeld = voorbeeld.Replace("_{inputdir}_", @"InPutDir = ""dir""");
            else voorbeeld = voorbeeld.Replace("_{inputdir}_", string.Empty);

            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            var par = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(par, "Settingsfile scenario " + scenario.ScenarioName);
            HtmlHelper.AddCode(par, voorbeeld);
            // The legend is written only when the example contains a parN or dir value; with
            // neither, only the code block appears.
            if (scenario.Parameters.Count > 0 || scenario.InputDirNodig)
            {
                HtmlHelper.AddTekst(par, "Hierbij geldt: ", true);
                var parteller = 0;
                foreach (var var in scenario.Parameters)
                {
                    // parteller counts from 1 in list order, the same numbering the example uses,
                    // so "par2" in the legend matches "par2" in ParameterWaarden.
                    parteller++;
                    AddTab(par, 1);
                    HtmlHelper.AddTekst(par, "par" + parteller.ToString() + " = " + var.Omschrijving, true);
                }
                if (scenario.InputDirNodig)
                {
                    AddTab(par, 1);
                    HtmlHelper.AddTekst(par, "dir = " + scenario.InputDirOms);
                }
            }
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Explains how many parameter values a scenario needs and lists them in a table; a
        /// scenario without parameters gets a single sentence instead.
        /// </summary>
        private static void SchrijfScenarioParameters(XmlNode div, ScenarioBase scenario)
        {
            var aantalParms = scenario.Parameters.Count();
            if (aantalParms > 0)
            {
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                // One parameter gives "parameterwaarde", any other count gives "parameterwaarden",
                // for example "zijn 2 parameterwaarden nodig."
                HtmlHelper.AddTekst(div,
                    "Voor het scenario " + Lib.Kootjes(scenario.ScenarioName) + " zijn " + aantalParms.ToString() +
                    " parameterwaarde" + (aantalParms == 1 ? "" : "n") + " nodig.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div,
                    "Deze moeten opgegeven worden in het attribuut " + Lib.Kootjes("ParameterWaarden") +
                    " van de node " + Lib.Kootjes("ScenarioStart") + " in de settingsfile.", true);

                var table = HtmlHelper.TabStart(div);

                // Table with one row per parameter in list order: name, DataType as text, and
                // description.
                HtmlHelper.TabHeaderRij(table, new[] { "Parameter", "Datatype", "Uitleg" });

                foreach (var var in scenario.Parameters)
                {
                    var rij = HtmlHelper.TabRij(table);
                    HtmlHelper.TabCol(rij, var.Naam);
                    // DataType is turned into text with ToString, so the column shows whatever
                    // that call yields.
                    HtmlHelper.TabCol(rij, var.DataType.ToString());
                    HtmlHelper.TabCol(rij, var.Omschrijving);
                }
            }
            else
            {
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div,
                    "Dit scenario heeft geen parameters.", true);
            }
        }

        /// <summary>
        /// Describes each template a scenario uses: its file name, the tokens replaced in it and
        /// its default text; a scenario without templates gets a single sentence.
        /// </summary>
        private static void SchrijfScenarioTemplates(XmlNode div, ScenarioBase scenario)
        {
            var aantalTemplates = scenario.Templates.Count();
            if (aantalTemplates > 0)
            {
                AddTab(div, 1);
                HtmlHelper.AddTekst(div,
                    "Het scenario " + Lib.Kootjes(scenario.ScenarioName) + " maakt gebruik van " +
                    aantalTemplates.ToString() + " template" + (aantalTemplates == 1 ? "." : "s."), true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div,
                    "Deze templates zijn optioneel. Indien aanwezig staan ze in de directory van de executable.",
                    true);

                var table = HtmlHelper.TabStart(div);

                HtmlHelper.TabHeaderRij(table, new[] { "Templates" });

                // tmpteller prefixes each template with its 1-based position, such as "1) " and
                // "2) ", before the bold file name.
                var tmpteller = 0;
                foreach (var template in scenario.Templates)
                {
                    tmpteller++;
                    var rij = HtmlHelper.TabRij(table);
                    // Everything about one template goes into this single cell: the number and
                    // name, the optional token list and the default text block.
                    var par = HtmlHelper.TabCol(rij);
                    HtmlHelper.AddTekst(par, tmpteller.ToString() + ") ");
                    HtmlHelper.AddBoldTekst(par, template.FileName, true);

                    //tokens
                    var aantalTokens = template.Tokens.Count();
                    XmlElement par2;
                    // The token list is written only when the template has tokens; each token
                    // appears on its own line at indent level 2 as its TokenTekst, " = ", and its
                    // Omschrijving.
                    if (aantalTokens > 0)
                    {
                        HtmlHelper.AddLineBreak(par);
                        AddTab(par, 1);
                        HtmlHelper.AddTekst(par,
                            "In deze template worden de volgende token(s) vervangen:", true);
                        HtmlHelper.AddLineBreak(par);
                        foreach (var tkn in template.Tokens)
                        {
                            AddTab(par, 2);
                            var ts = tkn.Omschrijving;
                            HtmlHelper.AddTekst(par, tkn.TokenTekst + " = " + ts, true);
                        }
                    }

                    HtmlHelper.AddLineBreak(par);
                    HtmlHelper.AddLineBreak(par);
                    AddTab(par, 1);
                    HtmlHelper.AddTekst(par,
                        "De default tekst (d.w.z. de tekst als de file " + Lib.Kootjes(template.FileName) +
                        " NIET voorkomt in de exe-directory) is:",
                        true);
                    HtmlHelper.AddLineBreak(par);
                    // The default text block is created inside the template's cell, so it stays in
                    // the same table row as that template's name and tokens.
                    par2 = HtmlHelper.VbStart(par);
                    HtmlHelper.VbCode(par2, template.TemplateTekst);
                }
            }
            else
            {
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div,
                    "Het scenario " + Lib.Kootjes(scenario.ScenarioName) + " maakt geen gebruik van templates.");
            }
        }

        /// <summary>
        /// Adds a new div under parentHoofdStuk and fills it with fixed troubleshooting hints;
        /// appInfo is not read in this method.
        /// </summary>
        public static void WriteSectieTroubleShooting(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "'In geval van 'HIJ-DOET-HET-NIET' onderzoek het volgende:", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Fouten in Config.xml.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Open de config-file in een xml-editor die ook xml-schema's ondersteund (bijv VisualStudio).",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Controleer of de xml correct is.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Schema afwezig, of niet up-to-date.", true);
            AddTab(div, 1);
            // Concatenating an enum value with a string uses the member name, so this line ends
            // with "schema"; renaming enumAppMode members changes the displayed text.
            HtmlHelper.AddTekst(div, "Genereer het xml-schema opnieuw m.b.v. de applicatie mode: " + enumAppMode.schema,
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Bekijk de config-file in een xml-editor die ook xml-schema's ondersteunt (bijv VisualStudio).", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Check-functionaliteit.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Draai de check-functie m.b.v. de applicatie mode: " + enumAppMode.check,
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Inspecteer de log (scan_log.txt) in de check-directory.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Let op: bekijk zowel de errors als de warnings.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Migratie.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Onderzoek of migratie nodig is.", true);
            AddTab(div, 2);
            // Indent level 2 nests the options under the level-1 line before them.
            HtmlHelper.AddTekst(div, "Optie a) Draai een check en evalueer de versie-informatie in de log (direct na de header).", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div,
                "Optie b) Draai een PROEF migratie met de applicatie mode: " + enumAppMode.migreer +
                " en ga na of dit het probleem verhelpt.", true);

            // The warning text goes into its own element created by WrsStart, while the lines
            // after it go back into div.
            var wrs = HtmlHelper.WrsStart(div);
            HtmlHelper.AddTekst(wrs,
                    "Een standaard 'voor-de-zekerheid-migratie' wordt sterk afgeraden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Documentatie.", true);
            AddTab(div, 1);
            // This sentence runs inline over three calls: text, a link to the SpelToelichting
            // section, then the period that ends the line.
            HtmlHelper.AddTekst(div, "Voor spelspecifieke problemen raadpleeg ");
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
            HtmlHelper.AddTekst(div, "Start de applicatie in de applicatie mode: " +
                                     enumAppMode.testing + ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Ga naar het level met het onverwachte gedrag.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Inspecteer de gegeneerde tellers-log (tellers.txt) in de testing-directory.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Touch en lagen.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Als componenten niet op touch reageren, kan dit komen door de gekozen ");
            // Link to the LaagInfo section, placed inline in the sentence about touch and layers.
            AddLinkToSectie(div, "laag", enumMetaSectie.LaagInfo);
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Known error: voorwerpen met laagIndex=0, kunnen niet gemanipuleerd (bewogen) worden. Oplossing: plaats in hogere laag.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "PopUpImages in een bellaag zijn per definitie niet manipuleerbaar. Zie ");
            // Links to the LaagType paragraph of the PopUpImage metadata, using a different enum
            // type than the section links above.
            AddLinkToParagraaf(div, "PopUpImages en laagtype", enumMetaPopUpImageParagraaf.LaagType);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Geluid en wachttijden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "In het spel kunnen door het gebruik van geluiden onverwachtte pauzes optreden als geluid niet uit, maar op zacht staat.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Controle: speel het spel een keer met geluid hoorbaar.",
                true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "ObraroTextControls en wachttijden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Zorg dat de fontsizes in het textcontrol een realistische startwaarde hebben.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Bij grote afwijkingen tussen de startwaarde en de berekende waarde kunnen de vele iteraties voor merkbare vertragingen leiden.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Deze wachttijden zijn vaak merkbaar bij de start van een level. Let op: dit hoeft niet.",
                true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Lege herhaling.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Lege herhalingen zijn uitgeklede versies van 'echte' herhalingen.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Wanneer iets in een lege herhaling niet werkt zoals verwacht:",
                true);
            // The four numbered steps use indent level 2 so they read as sub-items of the level-1
            // line before them.
            AddTab(div, 2);
            HtmlHelper.AddTekst(div,
                "1) Maak een NIEUWE sectie.",
                true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div,
                "2) Maak in de nieuwe sectie een 'ECHTE' (ipv lege) herhaling.",
                true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div,
                "3) Voeg de functionaliteit toe die niet werkt.",
                true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div,
                "4) Controleer of probleem verholpen is. Zo ja koppel dit terug aan ontwikkelaar.",
                true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Juiste variant.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Variant definities hebben soms meer impact dan verwacht.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Controleer in de root-node of er variant-definities zijn.",
                true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div,
                "Zo ja, verwijder deze en ga na of de applicatie nog steeds het onverwachte gedrag vertoond.",
                true);
            // The closing break keeps space between this section and whatever the caller appends
            // next to parentHoofdStuk.
            HtmlHelper.AddLineBreak(div);
        }
    }
}
