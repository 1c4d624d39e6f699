/*
 * Builds parts of a generated HTML help document by appending text, line breaks, tables, links and
 * example blocks to XmlElement nodes through HtmlHelper. Four methods describe a ScenarioBase: its
 * parameters, its standard files, its directories and its templates. Two more write fixed
 * explanatory sections on scope and on score commands, drawing filtered structure diagrams from
 * MetaAppInfo.ConfigRoot. Each method only appends to the node it is given, so the caller's order
 * of calls decides the order of the sections in the output. When a scenario collection is empty, a
 * short sentence is written in place of the table.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Obraro
{
    // Dependencies DocumentCreator:
    //   - HtmlHelper

    public static partial class DocumentCreator
    {
            //  Maak/schrijf div voor scenario parameters.
            //// ==============================================

        private static void SchrijfScenarioParameters(System.Xml.XmlElement div, ScenarioBase scenario)
        {
            // Count() walks the whole Parameters sequence, and n is then compared with the number
            // of required parameters to choose the wording below.
            int n = scenario.Parameters.Count();
            int n_verplicht = scenario.AantalVerplichteParameters();

            // With no parameters, the intro text and the table are both skipped and only the "no
            // parameters" sentence is written, but DocumentParameters at the end still runs.
            if (n > 0)
            {
                // A single parameter gets singular wording and no pipe-delimited explanation,
                // because one value needs no separator.
                if (n == 1)
                {
                    HtmlHelper.AddTekst(div, "Het scenario " + Lib.Kootjes(scenario.ScenarioName) + " maakt gebruik van 1 parameter.", true);
                    if (n_verplicht == 1)
                    {
                        HtmlHelper.AddTekst(div, "Deze parameter is verplicht. Dat wil zeggen: hij moet expliciet worden opgegeven.", true);
                    }
                    else
                    {
                        HtmlHelper.AddTekst(div, "Deze parameter is optioneel. Hij hoeft dus alleen opgegeven te worden als van de default afgeweken moet worden.", true);
                    }
                }
                else
                {
                    // For two or more parameters, the input format is explained as one string with
                    // the values separated by '|'.
                    HtmlHelper.AddTekst(div, "Het scenario " + Lib.Kootjes(scenario.ScenarioName) + " maakt gebruik van " + n.ToString() + " parameterwaarden.", true);
                    HtmlHelper.AddTekst(div, "Deze parameter waarden moeten opgegeven worden als een pipe-delimmited string.", true);
                    HtmlHelper.AddTekst(div, "D.w.z. een tekstregel bestaande uit:  eerste parameter, dan een pipe ('|'), dan tweede parameter, dan een pipe, enz.", true);
                    HtmlHelper.AddLineBreak(div);

                    // Three cases are told apart by the required count: none required, all
                    // required, or a mix. For example, with n = 3 and n_verplicht = 1 the last
                    // branch writes "Van deze parameters zijn er 1 verplicht."
                    if (n_verplicht == 0)
                    {
                        HtmlHelper.AddTekst(div, "Geen van de parameters is verplicht: ", true);
                        HtmlHelper.AddTekst(div, "Worden geen parameters opgegeven, dan worden de defaults gebruikt.", true);
                    }
                    else if (n_verplicht == n)
                    {
                        HtmlHelper.AddTekst(div, "De parameters zijn allemaal verplicht: ", true);
                        HtmlHelper.AddTekst(div, "Dit betekent dat ze allemaal expliciet moeten worden opgegeven en niet teruggevallen kan worden op default waarden.", true);
                    }
                    else
                    {
                        HtmlHelper.AddTekst(div, "Van deze parameters zijn er " + n_verplicht.ToString() + " verplicht.", true);
                        HtmlHelper.AddTekst(div, "Deze moeten expliciet worden opgegeven.", true);
                        HtmlHelper.AddTekst(div, "De overige parameters mogen opgegeven worden en anders worden de defaults gebruikt.", true);
                    }
                }

                // The table is created for both the singular and the plural case, and its rows are
                // added in the order of scenario.Parameters, which is not re-sorted.
                System.Xml.XmlElement tabel = HtmlHelper.TabStart(div);
                // The four header labels must match the four TabCol calls made for each row below.
                HtmlHelper.TabHeaderRij(tabel, "Parameter", "verplicht", "Datatype", "Uitleg");

                foreach (ScenarioArg param in scenario.Parameters)
                {
                    System.Xml.XmlElement tr = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabCol(tr, param.Naam);
                    HtmlHelper.TabCol(tr, (param.IsVerplicht ? "ja" : "nee"));
                    HtmlHelper.TabCol(tr, param.DataType.ToString());
                    // The fourth cell is kept in td4 so that the default value can be appended
                    // into the same cell afterwards.
                    var td4 = HtmlHelper.TabCol(tr, param.Omschrijving);

                    // Only optional parameters show a default, placed on its own line under the
                    // description; required parameters have no fallback value to document.
                    if (!param.IsVerplicht)
                    {
                        HtmlHelper.AddLineBreak(td4);
                        HtmlHelper.AddTekst(td4, "default = " + param.StandaardWaarde);
                    }
                }
            }
            else
            {
                // Fallback text used when the scenario declares no parameters.
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "Dit scenario heeft geen parameters.", true);
            }

            // Called after both branches, so scenario-specific parameter documentation is always
            // appended after the generic text and table.
            scenario.DocumentParameters(div);
        }

            //  Maak/schrijf div voor scenario ScenarioFiles
            //// ==============================================

        private static void SchrijfScenarioBestanden(System.Xml.XmlElement div, ScenarioBase scenario)
        {
            // The second OrderBy decides the final order; because LINQ OrderBy is a stable sort,
            // files that share a DirName keep the FileName order from the first sort. The net
            // result is ordered by directory and then by file name. The query is deferred, so it
            // is evaluated again by Count() and again by the foreach.
            var temp = scenario.ScenarioBestanden.OrderBy(s1 => s1.FileName).OrderBy(s2 => s2.DirName);

            // The explanatory text and the table appear only when at least one standard file
            // exists.
            if (temp.Count() > 0)
            {
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddBoldItalicTekst(div, "Standaard scenario bestanden", true);
                HtmlHelper.AddTekst(div, "Onderstaand overzicht toont de standaard bestanden in de input directorie.", true);
                HtmlHelper.AddTekst(div, "Dit zijn de bestanden die iedere vulling nodig heeft. Denk aan achtergronden, labels, etc.", true);
                HtmlHelper.AddLineBreak(div);

                // The three bullet lines describe a lookup order: input directory first, then the
                // theme file, then either a placeholder or an embedded resource.
                HtmlHelper.AddTekst(div, "Verwerking van de standaard bestanden:", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Indien mogelijk worden deze bestanden uit de input directorie gekopieerd.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Staan ze daar niet, dan worden ze uit de thema-file gelezen.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Als ze daar ook niet gevonden worden, dan worden ze of gecreeerd (PlaceHolder), of uit de embedded resources gehaald.", true);

                System.Xml.XmlElement tabel = HtmlHelper.TabStart(div);
                // Six header labels, matching the six cells written for each file row below.
                HtmlHelper.TabHeaderRij(tabel, "Directory", "Filenaam", "Thema-file", "Embedded-resource", "Uitleg", "Templates");

                foreach (ScenarioBestand sf in temp)
                {
                    System.Xml.XmlElement tr = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabCol(tr, sf.DirName);
                    HtmlHelper.TabCol(tr, sf.FileName);
                    HtmlHelper.TabCol(tr, sf.ThemaEindPad);
                    // The embedded-resource column shows the text from GetEmbeddedDesc, not a file
                    // path.
                    HtmlHelper.TabCol(tr, sf.GetEmbeddedDesc);
                    HtmlHelper.TabCol(tr, sf.Omschrijving);
                    // All templates that use this file go into one cell, joined with ", ". A file
                    // used by no template gets an empty cell.
                    HtmlHelper.TabCol(tr, String.Join(", ", sf.TemplatesMetBestand));
                }
            }
            else
            {
                // Fallback text used when the scenario has no standard files.
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "Bij dit scenario worden geen embedded resources uitgepakt.", true);
            }
        }

            //  Maak/schrijf div voor scenario ScenarioDirs
            //// ==============================================

        private static void SchrijfScenarioDirs(System.Xml.XmlElement div, ScenarioBase scenario)
        {
            // Directories are listed alphabetically by Naam. Like the file query, this is deferred
            // and is evaluated by both Count() and the foreach.
            var temp = scenario.ScenarioDirs.OrderBy(s1 => s1.Naam);

            if (temp.Count() > 0)
            {
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddBoldItalicTekst(div, "Scenario directories", true);
                HtmlHelper.AddTekst(div, "Onderstaand overzicht toont de directories die in de doel directory worden gecreeerd.", true);
                HtmlHelper.AddTekst(div, "ALS deze doel directories gevuld worden op basis van inhoud wordt dit ook aangegeven.", true);
                HtmlHelper.AddLineBreak(div);

                // The four bullet lines describe a fill order for each target directory: input
                // subdirectory, theme-file subdirectory, embedded resources, and finally
                // placeholders.
                HtmlHelper.AddTekst(div, "Vullen van de scenario directories:", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Indien mogelijk wordt deze directory gevuld met de inhoud van een subdirectory van de input directory.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Ontbreekt deze directory, dan wordt gezocht naar een subdirectory in de thema-file.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Als die ook niet gevonden wordt, dan worden 1 of meer embedded resource files uitgepakt.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, " - Als die er ook niet zijn, of niet opgegeven zijn, dan wordt indien mogelijk 1 of meer placeholders gecreeerd.", true);

                System.Xml.XmlElement tabel = HtmlHelper.TabStart(div);
                // Five header labels, matching the five cells written for each directory row.
                HtmlHelper.TabHeaderRij(tabel, "Directorie in doeldirectorie", "Directory in inputdirectorie", "Thema-file", "Embedded-resource", "Placeholders:");

                foreach (ScenarioDir sd in temp)
                {
                    System.Xml.XmlElement tr = HtmlHelper.TabRij(tabel);
                    HtmlHelper.TabCol(tr, sd.Naam);
                    HtmlHelper.TabCol(tr, sd.InputDirEindPad);
                    HtmlHelper.TabCol(tr, sd.ThemaFileEindPad);
                    // A null InternalNames list is shown as the literal "<GEEN>", while an empty
                    // but non-null list produces an empty cell.
                    HtmlHelper.TabCol(tr, sd.InternalNames == null ? "<GEEN>" : String.Join(", ", sd.InternalNames));
                    // Each placeholder color is turned into text with ToString before the values
                    // are joined, and a null list is again shown as "<GEEN>".
                    HtmlHelper.TabCol(tr, sd.PlaceHolderColors == null ? "<GEEN>" : String.Join(", ", sd.PlaceHolderColors.Select(x => x.ToString())));
                }
            }
            else
            {
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "Bij dit scenario worden geen embedded resources uitgepakt.", true);
            }
        }

            //  Maak/schrijf div voor scenario Templates.
            //// ==============================================

        private static void SchrijfScenarioTemplates(System.Xml.XmlNode div, ScenarioBase scenario)
        {
            // The template count sets both the singular or plural wording and whether the template
            // table is written at all.
            int n = scenario.Templates.Count();

            if (n > 0)
            {
                HtmlHelper.AddTekst(div, "Het scenario " + scenario.ScenarioName + " genereert op basis van templates een config.xml.", true);
                // The suffix follows n: with n = 1 the sentence ends in "template.", and with n =
                // 3 it ends in "templates.".
                HtmlHelper.AddTekst(div, "Hierbij wordt gebruik gemaakt van " + n.ToString() + " template" + (n == 1 ? "." : "s."), true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Voor elke template is een (interne) default versie gedefinieerd.", true);
                // The text tells the reader that a file named after the template, with extension
                // .txt, in the root of the input directory overrides the built-in template text.
                HtmlHelper.AddTekst(div, "Deze default kan overruled worden door in de root van de input directory een (externe versie) van de template in de file \"<templatenaam>.txt\" op slaan.", true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "De volgende tabel beschrijft de template(s):");

                System.Xml.XmlElement tabel = HtmlHelper.TabStart(div);
                // The table has one column; each template fills a single cell with its number,
                // name, token list and default text.
                HtmlHelper.TabHeaderRij(tabel, "Templates");

                // tnr is incremented before it is printed, so numbering starts at 1.
                int tnr = 0;
                // The names of all templates in this scenario, used to recognize tokens that refer
                // to another template and to exclude those tokens from the unregistered list.
                var templateLijst = scenario.Templates.Select(x => x.TemplateName);

                foreach (ScenarioTemplate tmpl in scenario.Templates)
                {
                    tnr++;

                    System.Xml.XmlElement tr = HtmlHelper.TabRij(tabel);
                    var td = HtmlHelper.TabCol(tr);

                    HtmlHelper.AddTekst(td, tnr.ToString() + ") ");
                    HtmlHelper.AddBoldTekst(td, tmpl.TemplateName, true);

                    // All token keys found in this template; the three loops below split them into
                    // record fields, sub-templates and the rest.
                    var tokenKeyLijst = tmpl.GetTokenKeys();

                    // Templates without tokens skip the token section and go straight to their
                    // default text.
                    if (tokenKeyLijst.Count() > 0)
                    {
                        HtmlHelper.AddLineBreak(td);
                        AddTab(td, 1);
                        HtmlHelper.AddTekst(td, "In deze template worden de volgende token(s) vervangen:", true);
                        HtmlHelper.AddLineBreak(td);

                        // ntok starts at -1 and is incremented before use, so the first record
                        // token maps to "veld0", the second to "veld1", and so on, following the
                        // order of RecordTokenKeys.
                        int ntok = -1;
                        var recordTokenLijst = tmpl.RecordTokenKeys;

                        foreach (string tokenKey in recordTokenLijst)
                        {
                            ntok++;

                            AddTab(td, 2);
                            string txt = TokenHelper.GetFullToken(tokenKey) + " wordt vervangen door veld" + ntok.ToString() + " uit de template-data-file " + Lib.Kootjes(tmpl.TemplateDataFileName) + ".";
                            HtmlHelper.AddTekst(td, txt, true);
                        }

                        // Sub-template tokens are found by checking this template's tokens against
                        // the list of template names in the same scenario.
                        var subTokenLijst = tmpl.GetSubTemplateTokenKeys(templateLijst);

                        foreach (string tokenKey in subTokenLijst)
                        {
                            AddTab(td, 2);
                            string txt = TokenHelper.GetFullToken(tokenKey) + " wordt vervangen door de tekst gegenereerd m.b.v. sub-template " + Lib.Kootjes(tokenKey) + ".";
                            HtmlHelper.AddTekst(td, txt, true);
                        }

                        // A token counts as unregistered only when Lib.BevatString finds it
                        // neither among the record tokens nor among the template names. Each such
                        // token is listed in red so the problem shows up in the generated
                        // document.
                        var remainderTokens = tokenKeyLijst.Where(x => !Lib.BevatString(recordTokenLijst, x) && !Lib.BevatString(templateLijst, x));

                        foreach (string tokenKey in remainderTokens)
                        {
                            AddTab(td, 2);
                            string txt = TokenHelper.GetFullToken(tokenKey) + " lijkt niet correct geregistreerd. Neem contact op met ontwikkelaar.";
                            HtmlHelper.AddColorTekst(td, txt, "red");
                            HtmlHelper.AddLineBreak(td);
                        }
                    }

                    // The default-text block is written for every template, whether or not it
                    // contains tokens.
                    HtmlHelper.AddLineBreak(td);
                    HtmlHelper.AddLineBreak(td);
                    AddTab(td, 1);
                    HtmlHelper.AddTekst(td, "De default tekst (d.w.z. de tekst die gebruikt wordt als de file " + Lib.Kootjes(tmpl.TemplateFileName) + " NIET voorkomt in de input-directory) is:", true);
                    HtmlHelper.AddLineBreak(td);
                    var vb = HtmlHelper.VbStart(td);
                    // The complete built-in template text goes into an example code block under
                    // the template's heading.
                    HtmlHelper.VbCode(vb, tmpl.TemplateTekst);
                }
            }
            else
            {
                // Fallback text for a scenario without templates, stating that no config.xml can
                // be generated with it.
                HtmlHelper.AddLineBreak(div);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "Bij het scenario " + Lib.Kootjes(scenario.ScenarioName) + " zijn geen templates gedefinieerd.", true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Met dit scenario kan dus geen config.xml gegenereerd worden.", true);
                HtmlHelper.AddTekst(div, "De acties: " + Lib.Kootjes(enumScenarioAction.EnkelConfig.ToString()) + ", " + Lib.Kootjes(enumScenarioAction.TemplateDataNaarConfig.ToString()) + " en " + Lib.Kootjes(enumScenarioAction.TemplateDataNaarConfig.ToString()) + " kunnen dus niet gebruikt worden.");
            }
        }
    
            //  WriteSectieScope
            //// ==============================================

        private static void WriteSectieScope(System.Xml.XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // All scope content goes into a new child div of parentHoofdStuk, not directly into
            // the chapter node.
            System.Xml.XmlElement hfdstk2 = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddTekst(hfdstk2, "De ");
            // Inline link to the config structure section, placed in the middle of the sentence
            // between two plain text parts.
            AddLinkToSectie(hfdstk2, "hoofdstructuur van de config", enumMetaSectie.ConfigStructure);
            HtmlHelper.AddTekst(hfdstk2, " toont de 3 scopes die er zijn: ", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "1) herhaling-niveau.", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "2) sectie-niveau.", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "3) applicatie-niveau.", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddTekst(hfdstk2, "Applicatie niveau wordt ook wel root-niveau genoemd:", true);
            HtmlHelper.AddTekst(hfdstk2, "herhaling-node, sectie-node, ROOT-node", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddBoldTekst(hfdstk2, "Voorbeeld: De scope van voorwerpen", true);
            HtmlHelper.AddTekst(hfdstk2, "Voorwerpen kunnen op drie niveau's gedefinieerd worden: ", true);
            // Node names that filter the config structure diagram so that only the path from the
            // root down to a voorwerp is drawn.
            var lijst = new[] { "ndRoot", "ndSectie", "ndHerhalingen", "ndHerhaling", "ndVoorwerp" };
            // Draws the config tree from appInfo.ConfigRoot starting at level 1, limited to the
            // nodes named in lijst.
            DoWriteNodeToStructure(hfdstk2, appInfo.ConfigRoot, 1, null, lijst);
            HtmlHelper.AddLineBreak(hfdstk2);
            HtmlHelper.AddTekst(hfdstk2, "Ieder level/herhaling worden de volgende voorwerpen getoond:", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "Alle voorwerpen 'direct onder' de herhaling-node (herhaling-niveau).", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "Alle voorwerpen 'direct onder' de sectie-node van die herhaling (sectie-niveau).", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "Alle voorwerpen 'direct onder' de root-node (applicatie-niveau).", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddBoldTekst(hfdstk2, "Voorbeeld: De scope van de randomtrekking.", true);
            // The random-draw text states that draw history is reset at a section change and is
            // not shared across sections.
            HtmlHelper.AddTekst(hfdstk2, "Randomtrekkingen zijn alleen maar random op sectieniveau.", true);
            HtmlHelper.AddTekst(hfdstk2, "Immers, random trekkingen zijn alltijd gekoppeld aan een (constante) set.", true);
            HtmlHelper.AddTekst(hfdstk2, "Dit betekent: de historie van random trekkingen wordt bij een sectie overgang als het ware gereset.", true);
            HtmlHelper.AddTekst(hfdstk2, "Worden dezelfde tegels, planken, etc. in verschillende secties gedefinieerd, dan onthoudt de applicatie NIET over de secties heen welke hij wel/niet heeft gehad.", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddBoldTekst(hfdstk2, "Voorbeeld: De scope van teller-definities.", true);
            HtmlHelper.AddTekst(hfdstk2, "De scope van ");
            // Two links point the reader to the counter-definition section and to the section on
            // calling counters.
            AddLinkToSectie(hfdstk2, "SpelTeller-definities", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(hfdstk2, " beschrijft in welk gedeelte van de config de definitie ");
            AddLinkToSectie(hfdstk2, "gebruikt/aangeroepen", enumMetaSectie.SpelTellerCall);
            HtmlHelper.AddTekst(hfdstk2, " aangeroepen kan worden.", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddTekst(hfdstk2, "De scope van een teller definitie wordt bepaald door zijn locatie in de configuratie boom.", true);
            // lijst is reused with a new filter so that the second diagram shows the path down to
            // the counter definitions.
            lijst = new[] { "ndRoot", "ndSectie", "ndHerhalingen", "ndHerhaling", "ndSpelTellers", "ndSpelTeller" };
            DoWriteNodeToStructure(hfdstk2, appInfo.ConfigRoot, 1, null, lijst);
            HtmlHelper.AddLineBreak(hfdstk2);
            HtmlHelper.AddTekst(hfdstk2, "Hierbij worden de volgende regels gevolgd:", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "Tellerdefinities gedefinieerd op Root-niveau kunnen 'config-breed' gebruikt/aangeroepen worden.", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "Tellerdefinities gedefinieerd op Sectie-niveau kunnen alleen in die sectie gebruikt/aangeroepen worden.", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddBoldTekst(hfdstk2, "Voorbeeld: De scope van tellers.", true);
            HtmlHelper.AddTekst(hfdstk2, "Alle tellers die gecreeerd worden, hebben een scope.", true);
            HtmlHelper.AddTekst(hfdstk2, "Deze scope is de 'levensduur' van de teller.", true);
            HtmlHelper.AddLineBreak(hfdstk2);

            HtmlHelper.AddTekst(hfdstk2, "De scope/levensduur van een teller kent twee niveau's:", true);
            // The two lifetimes are listed with their meaning indented one level deeper beneath
            // each.
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "*) locaal = herhaling niveau.", true);
            AddTab(hfdstk2, 2); HtmlHelper.AddTekst(hfdstk2, "Deze tellers worden aan het begin van een level gecreeerd en bij het einde (overgang) van een level vernietigd.", true);
            AddTab(hfdstk2, 1); HtmlHelper.AddTekst(hfdstk2, "*) globaal = applicatie niveau.", true);
            AddTab(hfdstk2, 2); HtmlHelper.AddTekst(hfdstk2, "Deze tellers worden na creatie niet meer weggegooid en blijven bestaan zolang de applicatie geopend is.", true);
            HtmlHelper.AddLineBreak(hfdstk2);
            // The closing note says that global counters are reset only by an explicit command in
            // the config and never by a level change.
            HtmlHelper.AddTekst(hfdstk2, "Let op: De waarden van deze tellers moeten 'handmatig' (=explicite opdracht in config) gereset worden.", true);
            HtmlHelper.AddTekst(hfdstk2, "Levelovergangen maken nooit dat de waarden van globale variabelen wijzigen.", true);
            HtmlHelper.AddLineBreak(hfdstk2);
        }
            
            //  WriteSectieScoreCommand
            //// ==============================================

        private static void WriteSectieScoreCommand(System.Xml.XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Score-command content goes into its own child div of parentHoofdStuk.
            System.Xml.XmlElement hfdstk1 = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(hfdstk1, "Score files worden bevraagd m.b.v. score commando's.", true);
            HtmlHelper.AddTekst(hfdstk1, "De score commando's vormen dus een query-taal.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddTekst(hfdstk1, "Score commando's worden embedded gebruikt: ", true);
            HtmlHelper.AddTekst(hfdstk1, "Een score commando leest een waarde uit de score file en substitueerd deze op de plek van het score commando.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddTekst(hfdstk1, "Toepassingen van score commando's zijn:", true);
            AddTab(hfdstk1, 1); HtmlHelper.AddTekst(hfdstk1, "1) Initialisatie van tellers.", true);
            AddTab(hfdstk1, 1); HtmlHelper.AddTekst(hfdstk1, "2) Vullen van Xaml-controls.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            System.Xml.XmlElement vb = HtmlHelper.VbStart(hfdstk1);
            HtmlHelper.VbTitle(vb, "Voorbeeld: lees score.");
            // The example expression is padded with a line break and spaces so it stands on its
            // own line inside the code block.
            HtmlHelper.VbCode(vb, "\r\n    _{score%:scores/vraag1/A}_\r\n                ");
            // The explanation is added inside the example block itself, so it stays visually
            // grouped with the code.
            HtmlHelper.AddTekst(vb, "Dit score commando leest de waarde uit de file 'scores.xml' voor de combinatie: groep='vraag1' en code='A'", true);
            HtmlHelper.AddTekst(vb, "Stel dit is 23. In dat geval wordt de expressie '_{score%:scores/vraag1/A}_' vervangen door de waarde 23.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddLineBreak(hfdstk1);
            HtmlHelper.AddTekst(hfdstk1, "Syntax score commando's: ", true);
            // The start and end markers are run through Lib.Kootjes, the same helper used
            // elsewhere in this file around scenario and template names.
            AddTab(hfdstk1, 1); HtmlHelper.AddTekst(hfdstk1, "*) Begin en eind worden gemarkeerd door " + Lib.Kootjes("_{") + " respectievelijk " + Lib.Kootjes("}_") + ".", true);
            AddTab(hfdstk1, 1); HtmlHelper.AddTekst(hfdstk1, "*) Het commando begint met een keyword gevolgd door een dubbele punt.", true);
            AddTab(hfdstk1, 1); HtmlHelper.AddTekst(hfdstk1, "*) Daarna volgen de parameters, gescheiden door een forward slash.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddTekst(hfdstk1, "Opmerking: de parameter delimmiter is een forward slash.", true);
            HtmlHelper.AddTekst(hfdstk1, "Dit om de datapaden zichtbaar te maken en zo de leesbaarheid te vergroten.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddTekst(hfdstk1, "Overzicht van de score-commando's", true);
            // The table of current score commands is written by WriteScoreCommandTabel, right
            // under its heading sentence.
            WriteScoreCommandTabel(hfdstk1);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddTekst(hfdstk1, "Score commando's zijn ontwikkeld voor het vullen van xaml-controls.", true);
            HtmlHelper.AddTekst(hfdstk1, "Voor die toepassing zijn ook commando's gemaakt die ook waarden buiten score files ophalen.", true);
            HtmlHelper.AddTekst(hfdstk1, "Deze score commando's zijn inmiddels obsolete.", true);
            HtmlHelper.AddLineBreak(hfdstk1);

            HtmlHelper.AddTekst(hfdstk1, "Overzicht van de obsolete score-commando's:", true);
            // The obsolete commands get their own table, written after the explanation of why they
            // exist.
            WriteObsoleteScoreCommandTabel(hfdstk1);
            HtmlHelper.AddLineBreak(hfdstk1);

            // The extra line break adds space after the section, below the obsolete-command table.
            HtmlHelper.AddLineBreak(hfdstk1);
        }

    }
}
