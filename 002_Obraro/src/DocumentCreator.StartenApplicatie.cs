/*
 * Builds the HTML for the documentation section on starting the application. It appends XmlElement
 * nodes to a chapter element given by the caller. The main method creates one div and fills it
 * with seven sub-paragraphs in a fixed order: introduction, initialisation, content location, tool
 * output, command-line arguments, settings file and AppMode overview. Prose, tables, example
 * blocks and cross-references are built through HtmlHelper and the sibling DocumentCreator
 * helpers. The statement order is the reading order of the generated page, because each call
 * appends to the element it is given. The last paragraph builds its table from the enumAppMode
 * values, using the two helper methods in the region below.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the whole "starting the application" section into parentHoofdStuk. appInfo is
        /// only passed on to the AppMode table at the end. Links to paragraphs such as SettingsFile
        /// or CommandLineArgs are added before those paragraphs are written further down. They name
        /// a target by enum value, so the order of the paragraphs does not affect the links.
        /// </summary>
        private static void WriteSectieStartenApplicatie(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Every part of the section hangs under this single div. Moving a statement therefore
            // moves its text in the output.
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddLineBreak(div);
            // Each StartAppStartParagraaf call opens one sub-paragraph identified by an
            // enumMetaParAppStart value. The AddLinkToParagraaf calls elsewhere point to these
            // values.
            StartAppStartParagraaf(div, enumMetaParAppStart.Inleiding);
            HtmlHelper.AddTekst(div, @"De applicatie wordt gestart door de executable te starten.", true);
            HtmlHelper.AddTekst(div, "Default start de applicatie in de spel-modus.", true);
            HtmlHelper.AddLineBreak(div);
            // A sentence with inline links is built from pieces. The fragments that run on into a
            // link omit the trailing true that sentence-ending fragments pass, so text, link and
            // text follow each other as one sentence.
            HtmlHelper.AddTekst(div, "M.b.v. de ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, " of ");
            AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, " kan de applicatie in een andere-mode gestart worden.", true);

            HtmlHelper.AddTekst(div, "In dat geval wordt functionaliteit gestart die ondersteunend is bij het ontwikkel- of vulproces.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De applicatie starten in een andere modus, dan de spelmodus, is dus hetzelfde als 'een tool starten' ... ", true);
            
            HtmlHelper.AddTekst(div, "De modus waarin de applicatie gestart wordt, wordt de ");
            AddLinkToParagraaf(div, "AppMode", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, " genoemd.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Behalve de AppMode kunnen nog een aantal parameters opgegeven worden.", true);
            HtmlHelper.AddTekst(div, "Onderstaande overzichten geven aan of hiervoor de settingsfile of commandline arguments gebruikt moeten worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De applicatie initialisatie - zoals beschreven in de  ");
            AddLinkToParagraaf(div, "applicatie initialisatie", enumMetaParAppStart.AppInitialisatie);
            HtmlHelper.AddTekst(div, ", volgende paragraaf - licht dit verder toe.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Spel parameters: ", true);
            // The parameter tables come from other DocumentCreator methods. They write into the
            // same div between the two labels.
            DocumentCreator.SchrijfTabelSpelPars(div);

            HtmlHelper.AddTekst(div, "Tool parameters: ", true);
            DocumentCreator.SchrijfTabelToolPars(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // This is the paragraph that the link at the end of the introduction points to.
            StartAppStartParagraaf(div, enumMetaParAppStart.AppInitialisatie);
            HtmlHelper.AddTekst(div, @"Onderstaand overzicht toont de acties die bij de verschillende opstart mogelijkheden uitgevoerd worden.", true);

            DocumentCreator.SchrijfAppInitTabel(div);

            // States in the document that command-line arguments take precedence over the settings
            // file when both are given.
            HtmlHelper.AddTekst(div, "Merk op: I.g.v. commandline arguments EN een settingsfile krijgen de commandline arguments voorrang.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The table rows below are listed in the order the text says they are evaluated, from
            // top to bottom, and the first existing config.xml wins. Reordering the rows changes
            // the priority the document describes.
            StartAppStartParagraaf(div, enumMetaParAppStart.LocatieContent);
            HtmlHelper.AddTekst(div, "Bij het opstarten van de applicatie bepaalt de applicatie logica de locatie van de config.xml.", true);
            HtmlHelper.AddTekst(div, "Hierbij wordt onderstaande lijst van boven naar beneden geevalueerd totdat de configfile");
            HtmlHelper.AddItalicTekst(div, " - voor het eerst - ", false);
            HtmlHelper.AddTekst(div, "gevonden wordt (bestaat).", true);

            XmlElement tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "Locatie config.xml ", "Toepassing" });
            HtmlHelper.TabValueRij(tab, new string[] { "Pad naar config.xml in commandline args.", "automatiseren, menu applicaties, e.d." });
            HtmlHelper.TabValueRij(tab, new string[] { "config.xml in directory van executable.", "AFGERADEN!" });
            HtmlHelper.TabValueRij(tab, new string[] { "Pad naar directory van config.xml in commandline args.", "automatiseren, menu applicaties, e.d." });
            HtmlHelper.TabValueRij(tab, new string[] { "config.xml in de default directory van de executing assembly.", "AFGERADEN" });
            HtmlHelper.TabValueRij(tab, new string[] { "config.xml (of resource directory) volgens config.shortcut.xml", "ontwikkelen/vullen" });
            HtmlHelper.TabValueRij(tab, new string[] { "config.xml in subdirectory 'Resources' in directory van executable.", "STANDAARD" });

            HtmlHelper.AddTekst(div, "Zodra deze locatie is vastgesteld, ligt ook de locatie van de content (resources directory) vast.", true);
            HtmlHelper.AddTekst(div, "Immers: De configfile ligt in de 'root' van de content-directory.", true);

            // AdvStart returns a separate element for a highlighted remark. Text meant for the box
            // must be added to adv, not to div.
            XmlElement adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, @"""De locatie van de config definieert de locatie van de content.""", true);

            HtmlHelper.AddLineBreak(div);

            // Describes where tools write output. Per the text, that is a tool-named subdirectory
            // of an output directory that defaults to the executable's directory, kept apart from
            // the content directory.
            StartAppStartParagraaf(div, enumMetaParAppStart.ToolOutput);
            HtmlHelper.AddTekst(div, "Tools produceren output.", true);
            HtmlHelper.AddTekst(div, "Deze output wordt geschreven naar de tools-(sub)directory in de output directory.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De default output directory is de directory van de executable.", true);
            HtmlHelper.AddTekst(div, "De tool directory is de sub directory in deze directory met de naam van het tool / appmode.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Ontwerp: Input dirctories (content/resources) en output directories (tools-directories) staan GESCHEIDEN, naast elkaar.", true);
            HtmlHelper.AddTekst(div, "Door deze scheiding zal een tool dus nooit zijn eigen bron overschrijven.", true);
            HtmlHelper.AddTekst(div, "Dat je in deze opzet de output van een geautomatiseerd proces (=tool output) handmatige naar de input directory moet verplaatsen is dus een ingebouwde veiligheid.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voor de meeste tools is de input directory, de huidige resources directory.", true);
            HtmlHelper.AddTekst(div, "Dit betekent: de meeste tools schrijven in principe niet naar de resources (content) directory.", true);


            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "D.m.v. ");
            AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, " of de ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, " kan de output directory verlegd worden.", true);
            HtmlHelper.AddTekst(div, "Voorwaarde hierbij is: de opgegeven output directory moet bestaan.", true);
            // Per the text, a configured output directory that does not exist falls back to the
            // executable directory.
            HtmlHelper.AddTekst(div, "Bestaat deze niet, dan wordt automatisch teruggevallen op de default Exe-dir.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "In de output-directory wordt de tool-directory aangemaakt.", true);
            HtmlHelper.AddTekst(div, "Deze directory bestaat bij voorkeur niet.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De naam van de tool-directory is gelijk aan de naam van de tool / AppMode.", true);
            HtmlHelper.AddTekst(div, "Uitzonderingen zijn: ");
            // The link labels are the enum names run through Lib.Kootjes. For example,
            // enumAppMode.schema gives "schema" before formatting. The targets are
            // enumMetaParTools values, so these links go to the tools chapter rather than to this
            // section.
            AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.schema.ToString()), DocumentCreator.enumMetaParTools.Schema);
            HtmlHelper.AddTekst(div, ", ");
            AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.settingschema.ToString()), DocumentCreator.enumMetaParTools.SettingSchema);
            HtmlHelper.AddTekst(div, ", ");
            AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.silentcheck.ToString()), DocumentCreator.enumMetaParTools.SilentCheck);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Onthoud:");
            // The adv variable is reused for a new highlighted box. The earlier box is already
            // attached to div and stays unchanged.
            adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, "De output directory moet bestaan.", true);
            HtmlHelper.AddLineBreak(adv);
            HtmlHelper.AddTekst(adv, "De tool-directory is een subdirectory van de output directory.", true);
            HtmlHelper.AddTekst(adv, "Deze bestaat bij voorkeur niet.", true);

            // Lib.Kootjes is applied inside the string concatenation, so the two terms are
            // formatted within a single text call.
            HtmlHelper.AddTekst(div, "Het onderscheid tussen " + Lib.Kootjes("output directory") + " en " + Lib.Kootjes("tool directory") + " wordt in logs en documentatie niet altijd even strict gemaakt.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voor ");
            AddLinkToParagraaf(div, "scenario's", DocumentCreator.enumMetaParTools.ScenarioStart);
            HtmlHelper.AddTekst(div, " en ");
            AddLinkToParagraaf(div, "themafiles", DocumentCreator.enumMetaParTools.ThemaFile);
            HtmlHelper.AddTekst(div, " wordt een iets andere aanpak gevolgd.", true);
            // Explains the exception for scenarios and theme files. A tools directory with an
            // action directory is used only when the output directory is the default one.
            // Otherwise all three directories are the same.
            HtmlHelper.AddTekst(div, "Is de output directory de default (exe dir), dan wordt in die directory de tools directory gecreerd met daarin de scenario- of thema-actie directory.", true);
            HtmlHelper.AddTekst(div, "Anders geldt: 'scenario/themadirectory = tooldirectorie = outputdirectory'", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // This table is built cell by cell, unlike the TabValueRij tables, because some cells
            // contain links. TabValueRij only accepts plain strings.
            StartAppStartParagraaf(div, enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, "Commandline arguments zijn de parameterwaarden die bij het starten van de applicatie worden meeegegeven.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Deze argumenten worden niet verwerkt op basis van volgorde of index, maar op basis van datatype.", true);
            HtmlHelper.AddTekst(div, "De volgende tabel toont de verwerking van de individuele argumenten:", true);

            HtmlHelper.AddLineBreak(div);
            tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "Conditie", "Parameter" });

            // TabRij adds an empty row, and TabCol adds a cell that may start with text. Later
            // AddTekst or link calls on col append to that same cell.
            XmlElement rij = HtmlHelper.TabRij(tab);
            XmlElement col = HtmlHelper.TabCol(rij, "Argument is gelijk aan een ");
            AddLinkToParagraaf(col, "AppMode", enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(col, ".", true);
            // Documents that matching an argument against an AppMode ignores case.
            HtmlHelper.AddTekst(col, "Dit is een hoofdletterONgevoelige string vergelijking.", true);
            HtmlHelper.TabCol(rij, "AppMode");

            rij = HtmlHelper.TabRij(tab);
            col = HtmlHelper.TabCol(rij, "Argument is een integer.", true);
            HtmlHelper.TabCol(rij, "moeilijkheidsgraad");

            rij = HtmlHelper.TabRij(tab);
            col = HtmlHelper.TabCol(rij, "Argument is een pad naar bestaande direcotry.", true);
            HtmlHelper.TabCol(rij, "Output directory");

            rij = HtmlHelper.TabRij(tab);
            col = HtmlHelper.TabCol(rij, "Argument is bestaand file pad met extensie '.xml'", true);
            // TabCol without text creates an empty cell. The link to the content-location
            // paragraph is then placed in it.
            col = HtmlHelper.TabCol(rij);
            AddLinkToParagraaf(col, "kandidaat config file", enumMetaParAppStart.LocatieContent);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The link just below targets enumMetaParFileSystem.SettingsFile, which is the
            // file-system chapter. It does not point to this paragraph, which is
            // enumMetaParAppStart.SettingsFile.
            StartAppStartParagraaf(div, enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddBoldTekst(div, "Omschrijving.", true);
            HtmlHelper.AddTekst(div, "De ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParFileSystem.SettingsFile);
            HtmlHelper.AddTekst(div, " is een xml hulpfile voor het ontwikkel- en vulproces.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Deze file dient voor het doorgeven van parameters aan de applicatie.", true);
            HtmlHelper.AddTekst(div, "De settingsfile vervult dus eenzelfde functie als commandline arguments.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er zijn omstandigheden waarbij een settingsfile nodig is in een productie omgeving.", true);
            HtmlHelper.AddTekst(div, "Bijvoorbeeld als een scherm op zijn zijkant wordt plaatst.", true);
            HtmlHelper.AddTekst(div, "Uitgangspunt is echter dat dit niet de bedoeling is.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Applicatie mode", true);
            HtmlHelper.AddTekst(div, "Iedere settingsfile definieert of de applicatie in SpelMode of in ToolMode gestart wordt.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Hierbij zijn de volgende mogelijkheden: ", true);
            // AddTab inserts indentation before the next text. Level 1 is used for list items and
            // level 2 for the nested "by design" points.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Er wordt geen, of een ongeldige, AppMode gedefinieerd. In dat geval wordt de applicatie in SpelMode opgestart.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Er wordt (impliciet of expliciet) een ToolMode gedefinieerd. In dat geval wordt het tool van de toolmode gestart.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Structuur", true);
            HtmlHelper.AddTekst(div, "de settingsfile is alsvolgt opgebouwd: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Er is een root-node met de naam: " + Lib.Kootjes("Settings"), true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Deze root-node MOET minimaal 1 subnode bevatten.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "De opstart-parameters worden gelezen uit deze eerste sub-node.", true);
            // The highlighted note repeats the rule that only the first child of the Settings root
            // is read.
            adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, "Van de subnodes van de root-node wordt alleen de eerste verwerkt.", true);

            HtmlHelper.AddBoldTekst(div, "Parameter nodes", true);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1);
            HtmlHelper.AddBoldItalicTekst(div, "By design:", true);

            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "De spelmode en de tools met enkel de generieke parameters worden gestart met de node: " + Lib.Kootjes("StartUpPars") + ".", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "De tools met meerdere toolspecifieke parameters krijgen hun eigen parameter-start-node.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voor het definieren van de set opstart-parameters kunnen de volgende nodes gebruikt worden: ", true);
            // Lists the start nodes. Per the following note, StartUpPars needs an explicit AppMode
            // attribute, while a tool-specific node implies its AppMode.
            tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "Node", "Toelichting" });
            HtmlHelper.TabValueRij(tab, new string[] { "StartUpPars", "Spelmode + tools waarbij enkel de toolmode opgegeven hoeft te worden." });
            HtmlHelper.TabValueRij(tab, new string[] { "ScenarioStart", "voor tool: genereer start scenario." });
            

            HtmlHelper.AddTekst(div, "Merk op: ", true);
            HtmlHelper.AddTekst(div, "I.g.v. de generieke start-node " + Lib.Kootjes("StartUpPars") + " moet de AppMode expliciet gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "I.g.v. een tool specifieke start-node is de AppMode impliciet gedefinieerd.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddTekst(div, "De volgende voorbeelden lichten dit toe: ", true);
            HtmlHelper.AddLineBreak(div);

            // An example block consists of a VbStart container, a VbTitle caption and a VbCode
            // body. Inside the verbatim string, doubled quotes become single quotes, so the XML
            // appears as AppMode="geen". The leading newline is part of the code text.
            XmlElement xe = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(xe, "Start spel-mode met voorgeschreven scherm-dimensies:");
            HtmlHelper.VbCode(xe, @"
    <Settings>
      <StartUpPars AppMode=""geen"" ScreenWidth=""1024"" ScreenHeight=""400"" />
    </Settings>");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            xe = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(xe, "Start controle van de config.");
            HtmlHelper.VbCode(xe, @"
    <Settings>
      <StartUpPars AppMode=""check"" />
    </Settings>");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            xe = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(xe, "Start creatie van startscenario \"maaklegpuzzel\".");
            HtmlHelper.VbCode(xe, @"
    <Settings>
      <ScenarioStart Scenario=""maaklegpuzzel="" InPutDir=""C:\temp\stukjes\"" ParameterWaarden=""3|2="" />
    </Settings>");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);


            // Warns that settings change over time and links to the SettingSchema tool paragraph,
            // so readers can regenerate the schema for editor completion.
            HtmlHelper.AddBoldTekst(div, "Backward compatability en obsolete functionaliteit.", true);
            HtmlHelper.AddTekst(div, "De parameters die met de settingsfile ingesteld kunnen worden wijzigen sterk in de loop van de tijd.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er wordt zo veel mogelijk gestreefd naar backward compatabiliteit.", true);
            HtmlHelper.AddTekst(div, "Omdat sommige opties niet ondersteund / onderhouden worden, is het niet goed hier blind op te vertrouwen.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Advies: ");
            AddLinkToParagraaf(div, "update", enumMetaParTools.SettingSchema);
            HtmlHelper.AddTekst(div, " daarom regelmatig het xml-schema van de settingsfile.", true);
            HtmlHelper.AddTekst(div, "De intellisense van de xml-editor (Visual Studio) maakt dan zichtbaar welke instellingen voor de huidige versie beschikbaar zijn en ondersteund worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The last paragraph of the section. Its table is the only place where appInfo is
            // used.
            StartAppStartParagraaf(div, enumMetaParAppStart.AppMode);
            HtmlHelper.AddTekst(div, "Deze tabel geeft een overzicht van alle AppMode's (tools):", true);
            SchrijfAppModeTabel(div, appInfo);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Merk op: ", true);
            HtmlHelper.AddTekst(div, "Ook voor de meeste tools geldt: de locatie van de config bepaalt de locatie van de content en moet dus bestaan.", true);
            HtmlHelper.AddTekst(div, "Dit is met name voor in- en uitpakken van de resource-directory van belang.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
        #region hulp

        /// <summary>
        /// Writes a five-column table with one row per enumAppMode value, minus the excluded modes.
        /// Each row fills the five columns in header order. A new enum member automatically gets a
        /// row with the default entries: the StartUpPars node, "moet bestaan" and a plain exe call.
        /// </summary>
        private static void SchrijfAppModeTabel(XmlElement div, MetaAppInfo appInfo)
        {
            XmlElement tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] { "AppMode", "Toelichting", "Setting-node", "config.xml", "Aanroep met commandline args" });
            // These five modes never appear in the table, whatever else is true of them.
            enumAppMode[] exclude = new enumAppMode[] { enumAppMode.geen, enumAppMode.help, enumAppMode.versie, enumAppMode.scores, enumAppMode.publish };
            // Enum.GetValues gives every declared member. The query drops the excluded ones and
            // sorts the rest alphabetically by their name string, not by numeric value. The query
            // is evaluated once, by the foreach.
            var apps = Enum.GetValues(typeof(enumAppMode)).Cast<enumAppMode>().Where(x => !exclude.Contains(x)).OrderBy(a => a.ToString());
            foreach (var x in apps)
            {
                XmlElement rij = HtmlHelper.TabRij(tab);
                // The first column shows the enum name exactly as declared, without Kootjes
                // formatting.
                HtmlHelper.TabCol(rij, x.ToString());
                XmlElement col = HtmlHelper.TabCol(rij);
                // The explanation column is filled by SchrijfAppModeColToelichting. The
                // setting-node column uses the helper below.
                SchrijfAppModeColToelichting(col, x);
                col = HtmlHelper.TabCol(rij);
                SchrijfAppModeColSetting(col, x);
                // The config.xml column says "niet nodig" for exactly four modes: scenariostart,
                // documentatie, settingschema and scenawiz. Every other listed mode gets "moet
                // bestaan".
                if (x == enumAppMode.scenariostart || x == enumAppMode.documentatie || x == enumAppMode.settingschema || x == enumAppMode.scenawiz)
                    HtmlHelper.TabCol(rij, "niet nodig");
                else
                    HtmlHelper.TabCol(rij, "moet bestaan");
                // The command-line column. silentcheck also gets a quoted path placeholder.
                // scenariostart and themafile get an empty cell, which is still added so the row
                // keeps five columns. All others get the exe name plus the mode. For example, with
                // a WerkNaam of "demo", schema gives demo.exe schema and silentcheck gives
                // demo.exe silentcheck "<pad>".
                if (x == enumAppMode.silentcheck)
                    HtmlHelper.TabCol(rij, appInfo.WerkNaam + ".exe " + x.ToString() + @" ""<pad>""");
                else if (x == enumAppMode.scenariostart || x == enumAppMode.themafile)
                    HtmlHelper.TabCol(rij, "");
                else
                    HtmlHelper.TabCol(rij, appInfo.WerkNaam + ".exe " + x.ToString());
            }
        }

        /// <summary>
        /// Writes the name of the settings-file start node for a mode. Only scenariostart and
        /// themafile map to their own node, ScenarioStart and ThemaFile. Every other mode maps to
        /// the generic StartUpPars node, where the text says AppMode must be set explicitly.
        /// </summary>
        private static void SchrijfAppModeColSetting(XmlElement div, enumAppMode value)
        {
            if (value == enumAppMode.scenariostart)
                HtmlHelper.AddTekst(div, "ScenarioStart");
            else if (value == enumAppMode.themafile)
                HtmlHelper.AddTekst(div, "ThemaFile");
            else
                HtmlHelper.AddTekst(div, "StartUpPars");

        }

        #endregion
    }
}
