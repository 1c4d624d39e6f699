/*
 * Builds the "starting the application" chapter of the generated HTML documentation by appending
 * XmlElement nodes through HtmlHelper. WriteSectieStartenApplicatie writes the sections in a fixed
 * order: introduction, initialisation, content location, tool output, command line arguments,
 * settings file and AppMode. Each section is opened with StartAppStartParagraaf, and in-text links
 * made by AddLinkToParagraaf point at those sections by the same enum values. The AppMode section
 * ends with a table built by SchrijfAppModeTabel, which calls SchrijfAppModeColToelichting and
 * SchrijfAppModeColSetting to fill two of the cells in each row.
 */
using System;
using System.Linq;
using System.Xml;

namespace Obraro
{
   public static partial class DocumentCreator
   {
      /// <summary>
      /// Writes the whole chapter under parentHoofdStuk, in reading order. appInfo is not used in
      /// the text itself and is only handed on to the AppMode table, where it supplies the
      /// executable name.
      /// </summary>
      private static void WriteSectieStartenApplicatie(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
      {
         // Every later call appends to this one div, so the parent chapter gets a single child
         // holding the full chapter.
         XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

         HtmlHelper.AddLineBreak(div);


         // Opens the introduction section. Links further on, such as those to CommandLineArgs and
         // AppMode, point at sections that this same method opens later with
         // StartAppStartParagraaf.
         StartAppStartParagraaf(div, enumMetaParAppStart.Inleiding);

         // Pieces of text passed with true finish a sentence. Pieces passed without it are
         // followed by more inline text or a link in the same sentence, as the next block shows.
         HtmlHelper.AddTekst(div, "De applicatie wordt gestart door de executable te starten.", true);
         HtmlHelper.AddTekst(div, "Default start de applicatie in de spel-modus.", true);
         HtmlHelper.AddLineBreak(div);


         // One sentence is assembled from plain text and two links: the link text is what the
         // reader sees, and the enum value picks the target section.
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

         // Each label line is followed directly by its table, so the spel parameters table and the
         // tool parameters table appear in that order.
         HtmlHelper.AddTekst(div, "Spel parameters: ", true);
         SchrijfTabelSpelPars(div);
         HtmlHelper.AddTekst(div, "Tool parameters: ", true);
         SchrijfTabelToolPars(div);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // The initialisation section comes straight after the parameter tables. The earlier text
         // calls it the next paragraph, so the two must stay adjacent.
         StartAppStartParagraaf(div, enumMetaParAppStart.AppInitialisatie);

         HtmlHelper.AddTekst(div ,"Onderstaand overzicht toont de acties die bij de verschillende opstart mogelijkheden uitgevoerd worden.", true);


         SchrijfAppInitTabel(div);

         // This note belongs with the initialisation table: when both sources give a value, the
         // command line arguments take precedence over the settings file.
         HtmlHelper.AddTekst(div, "Merk op: I.g.v. commandline arguments EN een settingsfile krijgen de commandline arguments voorrang.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);


         // Content location section. The text says the list below is checked from top to bottom
         // until config.xml is found.
         StartAppStartParagraaf(div, enumMetaParAppStart.LocatieContent);
         HtmlHelper.AddTekst(div, "Bij het opstarten van de applicatie bepaalt de applicatie logica de locatie van de config.xml.", true);
         HtmlHelper.AddTekst(div, "Hierbij wordt onderstaande lijst van boven naar beneden geevalueerd totdat de configfile");
         HtmlHelper.AddItalicTekst(div, " - voor het eerst - ", false);
         HtmlHelper.AddTekst(div, "gevonden wordt (bestaat).", true);

         // TABEL met alle opties.
         XmlElement tabel = HtmlHelper.TabStart(div);
         // The rows after this header are in the documented order of evaluation. Moving a row
         // therefore changes the precedence the documentation describes.
         HtmlHelper.TabHeaderRij(tabel, new string[] { "Locatie config.xml ", "Toepassing" });
         HtmlHelper.TabValueRij(tabel, new string[] { "Pad naar config.xml in commandline args.", "automatiseren, menu applicaties, e.d." });
         HtmlHelper.TabValueRij(tabel, new string[] { "config.xml in directory van executable.", "AFGERADEN!" });
         HtmlHelper.TabValueRij(tabel, new string[] { "Pad naar directory van config.xml in commandline args.", "automatiseren, menu applicaties, e.d." });
         HtmlHelper.TabValueRij(tabel, new string[] { "config.xml in de default directory van de executing assembly.", "AFGERADEN" });
         HtmlHelper.TabValueRij(tabel, new string[] { "config.xml (of resource directory) volgens config.shortcut.xml", "ontwikkelen/vullen" });
         HtmlHelper.TabValueRij(tabel, new string[] { "config.xml in subdirectory 'Resources' in directory van executable.", "STANDAARD" });

         HtmlHelper.AddTekst(div, "Zodra deze locatie is vastgesteld, ligt ook de locatie van de content (resources directory) vast.", true);
         HtmlHelper.AddTekst(div, "Immers: De configfile ligt in de 'root' van de content-directory.", true);

         // AdvStart returns a separate advice element, and the quoted text goes into that element
         // rather than into div. The line break after it is appended to div again.
         XmlElement advies = HtmlHelper.AdvStart(div);
         HtmlHelper.AddTekst(advies, "\"De locatie van de config definieert de locatie van de content.\"", true);
         HtmlHelper.AddLineBreak(div);

         // Tool output section. It explains the output directory, the per-tool subdirectory and
         // the fallback to the executable directory.
         StartAppStartParagraaf(div, enumMetaParAppStart.ToolOutput);
         HtmlHelper.AddTekst(div, "Tools produceren output.", true);
         HtmlHelper.AddTekst(div, "Deze output wordt geschreven naar de tools-(sub)directory in de output directory.", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "De default output directory is de directory van de executable.", true);
         HtmlHelper.AddTekst(div, "De tool directory is de sub directory in deze directory met de naam van het tool / appmode.", true);


         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Input dirctories (content/resources) en output directories (tools-directories) staan de GESCHEIDEN, naast elkaar.", true);
         HtmlHelper.AddTekst(div, "Door deze scheiding zal een tool dus nooit zijn eigen bron overschrijven.", true);
         HtmlHelper.AddTekst(div, "Dat je in deze opzet de output van een geautomaiseerd proces (=tool output) handmatige naar de input directory moet verplaatsen is dus een ingebouwde veiligheid.", true);

         HtmlHelper.AddLineBreak(div);

         HtmlHelper.AddTekst(div, "Dit impliceert: tools schrijven in principe niet naar de resources (content) directory.", true);
         HtmlHelper.AddTekst(div, "Uitzondering hierop is het tool ");
         // The link text is the schema mode name passed through Lib.Kootjes. The target is the
         // Schema tool section, not a section of this chapter.
         AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.schema.ToString()), DocumentCreator.enumMetaParTools.Schema);
         HtmlHelper.AddTekst(div, ".", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "D.m.v. ");
         AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
         HtmlHelper.AddTekst(div, " of de ");
         AddLinkToParagraaf(div, "settingsfile", enumMetaParAppStart.SettingsFile);
         HtmlHelper.AddTekst(div, " kan de output directory verlegd worden.", true);
         HtmlHelper.AddTekst(div, "Voorwaarde hierbij is: de opgegeven output directory moet bestaan.", true);
         HtmlHelper.AddTekst(div, "Bestaat deze niet, dan wordt automatisch teruggevallen op de default Exe-dir.", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "In de output-directory wordt de tool-directory aangemaakt.", true);
         HtmlHelper.AddTekst(div, "Deze directory bestaat bij voorkeur niet.", true);




         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "De naam van de tool-directory is gelijk aan de naam van de tool / AppMode.", true);
         HtmlHelper.AddTekst(div, "Uitzonderingen zijn: ");
         // The list of exceptions is built as inline links separated by ", " and " en ", and
         // closed with a "." that ends the sentence.
         AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.settingschema.ToString()), DocumentCreator.enumMetaParTools.SettingSchema);
         HtmlHelper.AddTekst(div, ", ");
         AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.settingschema.ToString()), DocumentCreator.enumMetaParTools.SettingSchema);
         HtmlHelper.AddTekst(div, " en ");
         AddLinkToParagraaf(div, Lib.Kootjes(enumAppMode.silentcheck.ToString()), DocumentCreator.enumMetaParTools.SilentCheck);
         HtmlHelper.AddTekst(div, ".", true);
         HtmlHelper.AddLineBreak(div);


         HtmlHelper.AddTekst(div, "Onthoud:");
         // A second advice block summarises the two directory rules. Its three lines are added to
         // onthoud, while the closing remark goes back into div.
         XmlElement onthoud = HtmlHelper.AdvStart(div);
         HtmlHelper.AddTekst(onthoud, "De output directory moet bestaan.", true);
         HtmlHelper.AddLineBreak(onthoud);
         HtmlHelper.AddTekst(onthoud, "De tool-directory is een subdirectory van de output directory.", true);
         HtmlHelper.AddTekst(onthoud, "Deze bestaat bij voorkeur niet.", true);

         HtmlHelper.AddTekst(div, "Het onderscheid tussen " + Lib.Kootjes("output directory") + " en " + Lib.Kootjes("tool directory") + " wordt in logs en documentatie niet altijd even strict gemaakt.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Command line arguments section. The table after it lists how each argument is
         // recognised by its kind, not by its position.
         StartAppStartParagraaf(div, enumMetaParAppStart.CommandLineArgs);
         HtmlHelper.AddTekst(div, "Commandline arguments zijn de parameterwaarden die bij het starten van de applicatie worden meeegegeven.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Deze argumenten worden niet verwerkt op basis van volgorde of index, maar op basis van datatype.", true);
         HtmlHelper.AddTekst(div, "De volgende tabel toont de verwerking van de individuele argumenten:", true);
         HtmlHelper.AddLineBreak(div);

         // The header has two columns, so every row below gets exactly two TabCol calls: a
         // condition and the parameter it sets.
         XmlElement tab = HtmlHelper.TabStart(div);
         HtmlHelper.TabHeaderRij(tab, new string[] { "Conditie", "Parameter" });

         // This row is built cell by cell because the condition cell needs a link in the middle of
         // its text. The returned cell element is reused as the target for the link and the extra
         // text.
         XmlElement rij = HtmlHelper.TabRij(tab);
         XmlElement kleur = HtmlHelper.TabCol(rij, "Argument is gelijk aan een ");
         AddLinkToParagraaf(kleur, "AppMode", enumMetaParAppStart.AppMode);
         HtmlHelper.AddTekst(kleur, ".", true);
         HtmlHelper.AddTekst(kleur, "Dit is een hoofdletterONgevoelige string vergelijking.", true);
         HtmlHelper.TabCol(rij, "AppMode");

         rij = HtmlHelper.TabRij(tab);
         // The third argument of TabCol is passed as true for the plain-text condition cells. The
         // returned element is kept in kleur but is not written to again in these rows.
         kleur = HtmlHelper.TabCol(rij, "Argument is een integer.", true);
         HtmlHelper.TabCol(rij, "moeilijkheidsgraad");

         rij = HtmlHelper.TabRij(tab);
         kleur = HtmlHelper.TabCol(rij, "Argument is een pad naar bestaande direcotry.", true);
         HtmlHelper.TabCol(rij, "Output directory");

         rij = HtmlHelper.TabRij(tab);
         kleur = HtmlHelper.TabCol(rij, "Argument is bestaand file pad met extensie '.xml'", true);
         // TabCol with no text returns an empty cell, so the link to the content location section
         // becomes its only content.
         kleur = HtmlHelper.TabCol(rij);
         AddLinkToParagraaf(kleur, "kandidaat config file", enumMetaParAppStart.LocatieContent);






         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Settings file section. It has bold subheadings for description, application mode,
         // structure, parameter nodes and backward compatibility.
         StartAppStartParagraaf(div, enumMetaParAppStart.SettingsFile);
         HtmlHelper.AddBoldTekst(div, "Omschrijving.", true);

         HtmlHelper.AddTekst(div, "De ");
         // This link points at the SettingsFile entry of enumMetaParFileSystem. That is a
         // different section from the enumMetaParAppStart.SettingsFile section opened just above.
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
         // AddTab indents the next line. Level 1 is used for list items and level 2 for the
         // sub-points under the bold-italic heading further down.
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
         // The advice block stresses that only the first child of the Settings root is read. This
         // matches the structure list just above it.
         XmlElement advies2 = HtmlHelper.AdvStart(div);
         HtmlHelper.AddTekst(advies2, "Van de subnodes van de root-node wordt alleen de eerste verwerkt.", true);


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

         // The node names in this table are the same three strings that SchrijfAppModeColSetting
         // writes in the AppMode table, so a change to one should be reflected in the other.
         XmlElement tab2 = HtmlHelper.TabStart(div);
         HtmlHelper.TabHeaderRij(tab2, new string[] { "Node", "Toelichting" });
         HtmlHelper.TabValueRij(tab2, new string[] { "StartUpPars", "Spelmode + tools waarbij enkel de toolmode opgegeven hoeft te worden." });
         HtmlHelper.TabValueRij(tab2, new string[] { "ScenarioStart", "voor tool: genereer start scenario." });
         HtmlHelper.TabValueRij(tab2, new string[] { "VerrijkerFiles", "voor tool: genereer scenario specifieke verrijkingsfiles." });
         HtmlHelper.AddTekst(div, "Merk op: ", true);
         HtmlHelper.AddTekst(div, "I.g.v. de generieke start-node " + Lib.Kootjes("StartUpPars") + " moet de AppMode expliciet gedefinieerd worden.", true);
         HtmlHelper.AddTekst(div, "I.g.v. een tool specifieke start-node is de AppMode impliciet gedefinieerd.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         HtmlHelper.AddTekst(div, "De volgende voorbeelden lichten dit toe: ", true);
         HtmlHelper.AddLineBreak(div);
         // Each example is its own block: VbStart creates it, VbTitle gives its caption and VbCode
         // gives its XML text. Line breaks are appended to div between the blocks.
         XmlElement vb1 = HtmlHelper.VbStart(div);
         HtmlHelper.VbTitle(vb1, "Start spel-mode met voorgeschreven scherm-dimensies:");
         // In a C# verbatim string a doubled quote is one quote character, so the shown XML has
         // normal attribute quotes. The string also begins with a newline, which becomes part of
         // the code text.
         HtmlHelper.VbCode(vb1, @"
    <Settings>
      <StartUpPars AppMode=""geen"" ScreenWidth=""1024"" ScreenHeight=""400"" />
    </Settings>");
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         XmlElement vb2 = HtmlHelper.VbStart(div);
         HtmlHelper.VbTitle(vb2, "Start controle van de config.");
         HtmlHelper.VbCode(vb2, @"
    <Settings>
      <StartUpPars AppMode=""check"" />
    </Settings>");
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);


         XmlElement vb3 = HtmlHelper.VbStart(div);
         HtmlHelper.VbTitle(vb3, "Start creatie van startscenario \"maaklegpuzzel\".");
         HtmlHelper.VbCode(vb3, @"
    <Settings>
      <ScenarioStart Scenario=""maaklegpuzzel="" InPutDir=""C:\temp\stukjes\"" ParameterWaarden=""3|2="" />
    </Settings>");
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         HtmlHelper.AddBoldTekst(div, "Backward compatability en obsolete functionaliteit.", true);
         HtmlHelper.AddTekst(div, "De parameters die met de settingsfile ingesteld kunnen worden wijzigen sterk in de loop van de tijd.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Er wordt zo veel mogelijk gestreefd naar backward compatabiliteit.", true);
         HtmlHelper.AddTekst(div, "Omdat sommige opties niet ondersteund / onderhouden worden, is het niet goed hier blind op te vertrouwen.", true);
         HtmlHelper.AddLineBreak(div);

         HtmlHelper.AddTekst(div, "Advies: ");
         // The advice links to the SettingSchema tool section, which describes generating the XML
         // schema for the settings file.
         AddLinkToParagraaf(div, "update", DocumentCreator.enumMetaParTools.SettingSchema);
         HtmlHelper.AddTekst(div, " daarom regelmatig het xml-schema van de settingsfile.", true);
         HtmlHelper.AddTekst(div, "De intellisense van de xml-editor (Visual Studio) maakt dan zichtbaar welke instellingen voor de huidige versie beschikbaar zijn en ondersteund worden.", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);


         // The AppMode section is the last section of the chapter, and its table is generated from
         // the enum rather than written out by hand.
         StartAppStartParagraaf(div, enumMetaParAppStart.AppMode);

         HtmlHelper.AddTekst(div, "Deze tabel geeft een overzicht van alle AppMode's (tools):", true);

         // appInfo is passed on only so that the command line column can show the executable name.
         SchrijfAppModeTabel(div, appInfo);

         HtmlHelper.AddLineBreak(div);



         HtmlHelper.AddTekst(div, "Merk op: ", true);

         HtmlHelper.AddTekst(div, "Ook voor de meeste tools geldt: de locatie van de config bepaalt de locatie van de content en moet dus bestaan.", true);
         HtmlHelper.AddTekst(div, "Dit is met name voor in- en uitpakken van de resource-directory van belang.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);


      }


      /// <summary>
      /// Writes one table row for each enumAppMode value that is not in the exclude list, with five
      /// columns. The columns are: mode name, explanation, settings node, whether config.xml is
      /// needed, and an example command line.
      /// </summary>
      private static void SchrijfAppModeTabel(XmlElement div, MetaAppInfo appInfo)
      {
         // TABEL met alle opties.
         XmlElement tabel = HtmlHelper.TabStart(div);
         HtmlHelper.TabHeaderRij(tabel, new string[] { "AppMode", "Toelichting", "Setting-node", "config.xml", "Aanroep met commandline args" });

         // These modes get no row. Any enum value not listed here appears automatically, including
         // values added later.
         enumAppMode[] exclude = new enumAppMode[]{ enumAppMode.geen, enumAppMode.help, enumAppMode.versie, enumAppMode.scores, enumAppMode.publish };


         // The values are sorted by their name string, so the table is alphabetical whatever order
         // the enum declares them in; for example check comes before documentatie.
         var listBlocks = from a in Enum.GetValues(typeof(enumAppMode)).Cast<enumAppMode>()
                          where !exclude.Contains(a)
                          orderby a.ToString()
                          select a;


         // For each row, the cells must be appended in the same order as the five header columns.
         foreach (var b in listBlocks)
         {
            XmlElement rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabCol(rij, b.ToString());
            // The explanation and setting cells are created empty first and then filled by the
            // helper methods, which append text and links into the cell element.
            XmlElement kleur = HtmlHelper.TabCol(rij);
            SchrijfAppModeColToelichting(kleur, b);

            kleur = HtmlHelper.TabCol(rij);
            SchrijfAppModeColSetting(kleur, b);


            // IS coinfig verplicht?
            switch (b)
            {
               // These four modes are shown as not needing a config. All other modes that reach
               // this switch are shown as needing an existing config, which matches the note
               // written after the table.
               case enumAppMode.scenariostart:
               case enumAppMode.documentatie:
               case enumAppMode.settingschema:
               case enumAppMode.verrijkerfiles:
                  HtmlHelper.TabCol(rij, "niet nodig");
                  break;

               default:
                  HtmlHelper.TabCol(rij, "moet bestaan");
                  break;
            }




            // Commandline aanroep.
            if (b == enumAppMode.silentcheck)
            {
               // silentcheck also takes a path argument. With a WerkNaam of App this cell reads:
               // App.exe silentcheck "<pad>".
               HtmlHelper.TabCol(rij, appInfo.WerkNaam + ".exe " + b.ToString() + " \"<pad>\"");
            }
            else if (b == enumAppMode.scenariostart || b == enumAppMode.verrijkerfiles)
            {
               // These are the same two modes that SchrijfAppModeColSetting gives their own
               // settings node, and this column states that they cannot be started from the
               // command line.
               HtmlHelper.TabCol(rij, "< NIET MOGELIJK >");
            }
            else
            {
               // Every other mode is started with just its name. With a WerkNaam of App and the
               // check mode the cell reads: App.exe check.
               HtmlHelper.TabCol(rij, appInfo.WerkNaam + ".exe " + b.ToString());
            }
         }
      }


      /// <summary>
      /// The cell passed as div receives the name of the settings node that starts this mode.
      /// scenariostart and verrijkerfiles have their own nodes, and every other mode uses
      /// StartUpPars.
      /// </summary>
      private static void SchrijfAppModeColSetting(XmlElement div, enumAppMode value)
      {
         // Setting-node
         if (value == enumAppMode.scenariostart)
         {
            HtmlHelper.AddTekst(div, "ScenarioStart");
         }
         else if (value == enumAppMode.verrijkerfiles)
         {
            HtmlHelper.AddTekst(div, "VerrijkerFiles");
         }
         else
         {
            HtmlHelper.AddTekst(div, "StartUpPars");
         }
      }

      /// <summary>
      /// Fills the explanation cell with a short text and a link to the section for that tool,
      /// taken from enumMetaParTools.
      /// </summary>
      private static void SchrijfAppModeColToelichting(XmlElement div, enumAppMode value)
      {
         // The switch has no default branch, so a mode without a case here gets an empty
         // explanation cell in the table.
         switch (value)
         {
            case enumAppMode.check:
               HtmlHelper.AddTekst(div, "Geautomatiseerde ");
               AddLinkToParagraaf(div, "controle", enumMetaParTools.Check);
               HtmlHelper.AddTekst(div, " van de config.", true);
               break;

            case enumAppMode.documentatie:
               HtmlHelper.AddTekst(div, "Deze ");
               AddLinkToParagraaf(div, "documentatie", enumMetaParTools.Documentatie);
               HtmlHelper.AddTekst(div, " wordt gegenereerd.", true);
               break;

            case enumAppMode.migreer:
               HtmlHelper.AddTekst(div, "Geautomatiseerde ");
               AddLinkToParagraaf(div, "migratie", enumMetaParTools.Migreer);
               HtmlHelper.AddTekst(div, " van de config.xml (en vulling).", true);
               break;


            case enumAppMode.pakin:
               HtmlHelper.AddTekst(div, "Maakt van de resource-directory een ");
               AddLinkToParagraaf(div, "resource-bestand", enumMetaParTools.PakIn);
               HtmlHelper.AddTekst(div, ".", true);
               break;

            case enumAppMode.pakuit:
               HtmlHelper.AddTekst(div, "In deze mode wordt de (ingepakte) vulling ");
               AddLinkToParagraaf(div, "uitgepakt", enumMetaParTools.PakUit);
               HtmlHelper.AddTekst(div, ".", true);
               break;

            // scan and silentcheck add a second line that describes how the tool is used.
            case enumAppMode.scan:
               HtmlHelper.AddTekst(div, "Start ");
               AddLinkToParagraaf(div, "voorwerp-inventarisatie", enumMetaParTools.Scan);
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddTekst(div, "Toepassing: visuele controle op variant instellingen.", true);
               break;

            case enumAppMode.schema:
               HtmlHelper.AddTekst(div, "Creatie van ");
               AddLinkToParagraaf(div, "xml-schema voor configfile", enumMetaParTools.Schema);
               HtmlHelper.AddTekst(div, ".", true);
               break;


            case enumAppMode.settingschema:
               HtmlHelper.AddTekst(div, "Creatie van ");
               AddLinkToParagraaf(div, "xml-schema voor settingsfile", enumMetaParTools.SettingSchema);
               HtmlHelper.AddTekst(div, ".", true);
               break;

            case enumAppMode.silentcheck:
               HtmlHelper.AddTekst(div, "Tool voor het automatiseren van ");
               AddLinkToParagraaf(div, "stille controles", enumMetaParTools.SilentCheck);
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddTekst(div, "Toepassing: bulk-checks in een stil- of achtergrond proces.", true);
               break;

            // The link targets the ScenarioStart tool section. That is the same mode that uses its
            // own ScenarioStart node in the settings file.
            case enumAppMode.scenariostart:
               HtmlHelper.AddTekst(div, "Creeer een ");
               AddLinkToParagraaf(div, "start scenario", enumMetaParTools.ScenarioStart);
               HtmlHelper.AddTekst(div, ".", true);
               break;


            case enumAppMode.testing:
               HtmlHelper.AddTekst(div, "Start spel met extra log functionaliteit voor ");
               AddLinkToParagraaf(div, "test", enumMetaParTools.Testing);
               HtmlHelper.AddTekst(div, " doeleinden.", true);
               break;


            // The link text is followed by a note that the generated files include schemas for
            // start scenarios.
            case enumAppMode.verrijkerfiles:
               HtmlHelper.AddTekst(div, "Creatie van ");
               AddLinkToParagraaf(div, "verrijkerfile's", enumMetaParTools.VerrijkerFiles);
               HtmlHelper.AddTekst(div, " (inclusief schema's) voor start-scenario's.", true);
               break;

         }
      }

   }
}
