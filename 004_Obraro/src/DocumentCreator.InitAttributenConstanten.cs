/*
 * Builds parts of the generated HTML documentation: a table of application start-up steps, and
 * sections on how config attributes get their defaults, how ActionString attributes are written,
 * and how constant and calculation expressions work. Each method takes an XML node of the output
 * document and appends elements to it through HtmlHelper and the class's link helpers, so the
 * order of the calls is the order in which text appears on the page. No state is kept between
 * calls. Each writer creates its own div or table under the parent it is given, and nested example
 * and tip blocks are filled through the element that their start helper returns.
 * WriteSectieAttConstanten calls WriteConstantenTabel, which writes one row per expression form
 * through WriteConstantenTabelRegel, and the ActionString section uses LINQ to list the action
 * strings of the supplied MetaAppInfo sorted by name.
 */
using System.Linq;

namespace Obraro {

    public static partial class DocumentCreator  {

        #region "schrijf sectie initialisatie"


        /// <summary>
        /// Writes one table that describes start-up in order: a header row, then one row per stage
        /// (initial values, settings file, command-line arguments, config location, completion).
        /// Each stage reassigns tRow and tCol to a new TabRij/TabCol pair, so text added after a
        /// reassignment lands in the new row and earlier cells are not touched again. Moving a step
        /// block moves its row in the output.
        /// </summary>
        private static void SchrijfAppInitTabel(System.Xml.XmlNode div) {
            //  Declaraties
            //
            System.Xml.XmlElement tTab;
            System.Xml.XmlElement tRow;
            System.Xml.XmlElement tCol;

            //  Intialisatie
            //
            tTab = HtmlHelper.TabStart(div);
            // The header row is added before any data row so that it appears at the top of the
            // table.
            HtmlHelper.TabHeaderRij(tTab, "Initialisatie acties");

            //  Stap 1
            //
            tRow = HtmlHelper.TabRij(tTab);
            tCol = HtmlHelper.TabCol(tRow, "Initialisatie van enkele startwaarden: ", true);
            HtmlHelper.AddLineBreak(tCol);
            // The AddTab levels are used here as nesting depth: 1 for items under a step's
            // heading, 2 for items below those, as in the settings and command-line rows.
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "AppMode = 'geen'", true);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "(Dit is de instelling voor de spelmodus)", true);

            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "Moeilijkheidsgraad = 0", true);

            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "Output directory = <ExeDir>", true);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "(De spelmode gebruikt geen output directory.)", true);

            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "Scherm dimensies worden gelezen uit de system parameters.", true);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "SchermBreedte = 'SystemParameters.PrimaryScreenWidth'", true);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "SchermHoogte = 'SystemParameters.PrimaryScreenHeight'", true);

            //  Stap 2
            //
            tRow = HtmlHelper.TabRij(tTab);
            // The sentence is split into three pieces: the prefix given to TabCol, the link
            // inserted by AddLinkToParagraaf, and the rest added with AddTekst. The pieces must
            // stay in this order to read as one sentence.
            tCol = HtmlHelper.TabCol(tRow, "ALS ");
            // The visible link text is the string argument, and the target is chosen by the enum
            // member. Changing the text does not move the link.
            AddLinkToParagraaf(tCol, "settingsfile", enumMetaParFileSystem.SettingsFile);
            HtmlHelper.AddTekst(tCol, " bestaat: ", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "AppMode wordt appmode van de settingsfile.", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "Indien gedefinieerd in settingsfile, dan wijzigt:", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "Output directory.", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "Schermdimensies.", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "Toolspecifieke parameters.", true);
            AddTab(tCol, 2);
            // The example mode name is built at run time from the enumAppMode member name and
            // passed through Lib.Kootjes, so renaming that enum member changes the printed text.
            HtmlHelper.AddTekst(tCol, "(Denk bijv aan " + Lib.Kootjes(enumAppMode.scenariostart.ToString()) + ")", true);

            //  Stap 3
            //
            tRow = HtmlHelper.TabRij(tTab);
            tCol = HtmlHelper.TabCol(tRow, "Verwerking ");
            // Links to the command-line arguments paragraph through the enumMetaParAppStart
            // member, the same enum that step 4 uses for the config location.
            AddLinkToParagraaf(tCol, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(tCol, ".", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "Indien opgegeven als commandline argument, dan wijzigt:", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "AppMode", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "Moeilijkheidsgraad", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 2);
            HtmlHelper.AddTekst(tCol, "Output directory", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            // This step documents that a config path from the command line is only stored as a
            // candidate. The following row links to the paragraph that decides the final path.
            HtmlHelper.AddTekst(tCol, "Een eventueel pad naar een configfile wordt opgeslagen als 'kandidaat'.", true);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "(Zie volgende stap)", true);

            //  Stap 4
            //
            tRow = HtmlHelper.TabRij(tTab);
            tCol = HtmlHelper.TabCol(tRow, "Als AppMode content vereist:", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            // The only content of this row is the link to the paragraph that decides the config
            // path, shown as an indented item under the condition heading.
            AddLinkToParagraaf(tCol, "Bepaal pad naar config", enumMetaParAppStart.LocatieContent);
            HtmlHelper.AddTekst(tCol, ".", true);

            //  Stap end
            //
            tRow = HtmlHelper.TabRij(tTab);
            // Last row of the table. Any new initialisation step must be inserted above it so that
            // the completion row stays last.
            tCol = HtmlHelper.TabCol(tRow, "Initialisatie voltooid:", true);
            HtmlHelper.AddLineBreak(tCol);
            AddTab(tCol, 1);
            HtmlHelper.AddTekst(tCol, "Start de acties die bij het gestarte spel of tool horen.", true);

        }

        #endregion

        #region "schrijf sectie attributen"

        /// <summary>
        /// Writes the section on how config.xml becomes item definitions: the file is read once,
        /// definitions are rebuilt at every section transition, the underscore default construction
        /// is shown with an example, and the three-step order for reading attributes is listed. All
        /// content goes into one new div under parent, in paragraphs separated by line breaks and
        /// bold headings.
        /// </summary>
        private static void WriteSectieAttribDefaultConstructie(System.Xml.XmlNode parent, MetaAppInfo appInfo) {
            //  Declaraties
            //
            System.Xml.XmlElement tDiv;
            System.Xml.XmlElement tQa;
            System.Xml.XmlElement tVb;

            //  Div
            //
            tDiv = HtmlHelper.AddDiv(parent);

            //  Alinea 0
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Lezen config bestand.", true);

            HtmlHelper.AddTekst(tDiv, "Het bestand ");
            AddLinkToParagraaf(tDiv, "config.xml", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(tDiv, " wordt eenmalig bij de start van de applicatie gelezen.", true);
            HtmlHelper.AddTekst(tDiv, "D.w.z. de xml-code wordt gelezen en geparsed tot node- en attribuut-objecten.", true);


            //  Alinea 1
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Lezen item-definities.", true);

            HtmlHelper.AddTekst(tDiv, "Bij de start van de applicatie en iedere sectie-overgang, wordt de (eenmalig) gelezen xml vertaald naar sets item-definities.", true);
            HtmlHelper.AddTekst(tDiv, "In 95% van de gevallen is er een 1-op-1 relatie tussen de xml-nodes en de item definitie die hieruit gecreeerd worden:", true);
            HtmlHelper.AddTekst(tDiv, "Xml-nodes worden vertaald in item-definities. De attributen van deze xml-nodes worden de properties van deze definities.", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "De twee-traps-verwerking van de config is belangrijk om de (beperkingen van de) random-trekkingen te begrijpen:", true);
            // AdvStart returns a nested block. The two sentences added to tQa are placed inside
            // it, and the next AddTekst on tDiv continues after the block.
            tQa = HtmlHelper.AdvStart(tDiv);
            HtmlHelper.AddTekst(tQa, "De administratie voor de random-trekkingen wordt uitgevoerd (geregistreerd) op de item-definities.", true);
            HtmlHelper.AddTekst(tQa, "Omdat de item-definities iedere sectie overgang worden weggegooid en opnieuw ingelezen, vindt een automatische reset van de random trekkingen plaats.", true);

            HtmlHelper.AddTekst(tDiv, "Bij het creeren van de definities worden de xml-attributen geinterpreteerd op basis van hun ");
            // Links to the DataType section. Step 3 further down uses the same target, so both
            // links follow any change to that enum member.
            AddLinkToSectie(tDiv, "meta-informatie / datatype", enumMetaSectie.DataType);
            HtmlHelper.AddTekst(tDiv, ".", true);


            //  Alinea 2
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Default constructie / underscore notatie.", true);
            HtmlHelper.AddTekst(tDiv, "Bij het verwerken van de xml-node-attributen tot definitie-item-properties wordt onderstaande beslisboom van defaults gebruikt.", true);
            HtmlHelper.AddTekst(tDiv, "De belangrijkste hiervan is de 'default constructie', ook wel 'underscore notatie' genoemd.", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Hiermee wordt hetvolgende bedoeld:", true);
            AddTab(tDiv, 1);
            // Describes the N_A rule: a default for attribute A of node N may sit on any ancestor
            // as N_A, and the nearest ancestor wins when several define it.
            HtmlHelper.AddTekst(tDiv, "Als op de node 'N' het attribuut 'A' wordt gedefinieerd, dan kan op elke parent node een defaultwaarde gedefinieerd worden m.b.v. het attribuut 'N_A'.", true);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "Als op verschillende parents een default wordt gedefinieerd, dan krijgt de parent het dichtste bij de node N voorrang.", true);

            HtmlHelper.AddLineBreak(tDiv);
            tVb = HtmlHelper.VbStart(tDiv);
            HtmlHelper.VbTitle(tVb, "Voorbeeld - default constructie.");
            // The sample is framed by CRLF pairs so the XML sits on its own lines inside the
            // example block. The escaped quotes become plain double quotes in the displayed XML.
            HtmlHelper.VbCode(tVb, "\r\n    <Spelers Speler_VakjeSize=\"10W\">\r\n      <Speler BasisLijnMiddenX=\"512\" BasisLijnMiddenY=\"768\" Orientatie=\"0\" />\r\n    </Spelers>\r\n");
            // The explanation matches the sample above. Speler_VakjeSize on Spelers sets the
            // default VakjeSize for its single Speler child, and 10W means 10 percent of the
            // screen width, for example 192 on a 1920-wide screen.
            HtmlHelper.VbTekst(tVb, "Hier wordt de defaultwaarde van het attribuut 'VakjeSize' van alle Speler-nodes (in dit geval 1) ingesteld op 10% van de schermbreedte.", true);


            //  Alinea 3
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Lezen attributen:", true);
            HtmlHelper.AddTekst(tDiv, "Alle attributen in de config.xml worden op dezelfde manier gelezen:", true);

            HtmlHelper.AddLineBreak(tDiv);
            AddTab(tDiv, 1);
            // The three numbered steps follow the documented pipeline. First the raw string is
            // chosen: the attribute itself, then the nearest underscore default, then the declared
            // default. Then constant expressions are expanded, and finally the string is converted
            // to the data type.
            HtmlHelper.AddTekst(tDiv, " 1) Bepaal de stringwaarde:", true);
            AddTab(tDiv, 2);
            HtmlHelper.AddTekst(tDiv, "IF (attribuut-bestaat) THEN stringwaarde = attribuutwaarde.", true);
            AddTab(tDiv, 2);
            HtmlHelper.AddTekst(tDiv, "ELSE IF (underscore-notatie geeft default) THEN stringwaarde = default v/d underscore-notatie.", true);
            AddTab(tDiv, 2);
            HtmlHelper.AddTekst(tDiv, "ELSE stringwaarde = defaultwaarde gedefinieerd bij attribuut.", true);

            HtmlHelper.AddLineBreak(tDiv);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "2) Evalueer de stringwaarde tegen de ");
            // Links to the Constanten section, which is written by WriteSectieAttConstanten in
            // this file.
            AddLinkToSectie(tDiv, "constanten expresies", enumMetaSectie.Constanten);
            HtmlHelper.AddTekst(tDiv, ".", true);

            HtmlHelper.AddLineBreak(tDiv);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "3) Vertaal de stringwaarde naar het ");
            AddLinkToSectie(tDiv, "datatype", enumMetaSectie.DataType);
            HtmlHelper.AddTekst(tDiv, ".", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
        }

        /// <summary>
        /// Writes the ActionString section: syntax, single versus multi-keyword strings, keyword
        /// and parameter rules, tooling tips, and an index of every action string in appInfo. Only
        /// the closing index depends on appInfo; everything before it is fixed text.
        /// </summary>
        private static void WriteSectieAttActionString(System.Xml.XmlNode parent, MetaAppInfo appInfo) {
            //  Declaraties
            //
            System.Xml.XmlElement tDiv;
            System.Xml.XmlElement tVd;
            System.Xml.XmlElement tQa;

            //  Benodigdheden
            //
            tDiv = HtmlHelper.AddDiv(parent);

            //  Alinea 0
            //
            HtmlHelper.AddTekst(tDiv, "Attributen van het datatype ");
            // The link text is the enum member's name, so it matches the data type name wherever
            // the same enum is used to label it.
            AddLinkToDataType(tDiv, enumAttType.ActionString.ToString(), enumAttType.ActionString);
            HtmlHelper.AddTekst(tDiv, " kunnen gevuld worden met een soort functie-aanroep.", true);
            HtmlHelper.AddTekst(tDiv, "Attributen van dit datatype definieren d.m.v. een string een of meer uit te voeren actie.", true);

            //  Alinea 1
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Syntax.", true);
            HtmlHelper.AddTekst(tDiv, "Actionstrings zijn opdrachten in de vorm: ");
            HtmlHelper.AddLineBreak(tDiv);
            AddTab(tDiv, 1);
            // The syntax line is indented by itself so the pipe-separated form stands apart from
            // the surrounding explanation.
            HtmlHelper.AddTekst(tDiv, "KeyWord1(Par1, Par2, ...)|KeyWord2(Par1, Par2, ...)|...", true);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Merk op: actionstrings kunnen opgevat worden als een (pipe-delimmited) lijst van functie-aanroepen.", true);

            //  Alinea 2
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Enkelvoudige actionstrings.", true);
            HtmlHelper.AddTekst(tDiv, "Actionstrings die uit maximaal 1 keyword bestaan worden 'enkelvoudige actionstrings' genoemd.", true);
            HtmlHelper.AddLineBreak(tDiv);

            tVd = HtmlHelper.VbStart(tDiv);
            HtmlHelper.VbTitle(tVd, "Voorbeeld: layout en knopactie.");
            // The sample contrasts Layout, which has one keyword, with KnopActie, which has two
            // keywords joined by a pipe. The remarks below refer to exactly these two attributes.
            HtmlHelper.VbCode(tVd, "\r\n    <Voorwerp Hoogte=\"64\" DeltaY=\"-160\" Layout=\"SchuifKnop(links)\" KnopActie=\"VolgendeLevel(menu)|ResetTeller(*)\" />\r\n");
            // These remarks are added to tVd and not to tDiv, so they appear inside the example
            // block under the code.
            HtmlHelper.AddTekst(tVd, "Merk op: ", true);
            AddTab(tVd, 1);
            HtmlHelper.AddTekst(tVd, "Layout is een enkelvoudige actionstring: deze moet precies 1 keyword bevatten.", true);
            AddTab(tVd, 1);
            HtmlHelper.AddTekst(tVd, "KnopActie daarentegen mag meerdere keywords bevatten.", true);


            //  Alinea 3
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Keywords.", true);
            HtmlHelper.AddTekst(tDiv, "Elk keyword definieert een (sub) opdracht/taak/actie/animatie/...", true);
            HtmlHelper.AddTekst(tDiv, "Een actionstring kan bestaan uit meerdere keywords.", true);
            HtmlHelper.AddTekst(tDiv, "Keywords worden gescheiden door een pipe.", true);
            HtmlHelper.AddTekst(tDiv, "Keywords zijn case-insensitive.", true);

            //  Alinea 4
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Parameters.", true);
            HtmlHelper.AddTekst(tDiv, "Keywords worden gevolgd door een parameterlijst.", true);
            HtmlHelper.AddTekst(tDiv, "Deze parameterlijst is een komma-delimited lijst tussen ronde haken.", true);
            HtmlHelper.AddTekst(tDiv, "Het aantal parameters bij een keyword varieert.", true);
            HtmlHelper.AddTekst(tDiv, "Als bij een keyword geen parameters opgegeven worden zijn de ronde haken optioneel.", true);
            HtmlHelper.AddTekst(tDiv, "Verplichte parameters moeten altijd opgegeven worden.", true);
            HtmlHelper.AddTekst(tDiv, "Parameters kunnen optioneel zijn. In dat geval is er een default waarde.", true);
            HtmlHelper.AddTekst(tDiv, "Elke parameter heeft zijn eigen datatype.", true);

            //  Alinea 5
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Hulpmiddelen.", true);
            HtmlHelper.AddTekst(tDiv, "Gebruik de ");
            // Links to the check tool paragraph through enumMetaParTools, so the target follows
            // that enum member and not the visible text.
            AddLinkToParagraaf(tDiv, "check-functionaliteit", enumMetaParTools.Check);
            HtmlHelper.AddTekst(tDiv, " voor het opsporen van fouten.", true);

            HtmlHelper.AddTekst(tDiv, "Als je in Visual Studio de configfile edit, kun je in een paar klikken de ActionString definitie vinden.", true);
            // The tip is placed in its own advice block. The following lines about Visual Studio
            // are added to tQa until tDiv is written to again.
            tQa = HtmlHelper.AdvStart(tDiv);
            HtmlHelper.AddBoldTekst(tQa, "TIP");
            HtmlHelper.AddLineBreak(tQa);
            HtmlHelper.AddTekst(tQa, "Indien mogelijk: vul/wijzig de configfile in Visual Studio.", true);
            HtmlHelper.AddTekst(tQa, "Zorg dat aan de configfile een up-to-date xml-schema gekoppeld is.", true);
            HtmlHelper.AddLineBreak(tQa);
            HtmlHelper.AddTekst(tQa, "Als de intellisense van het attribuut aangeeft dat het datatype van dit attribuut een ActionString is: ", true);
            AddTab(tQa, 1);
            HtmlHelper.AddTekst(tQa, "Klik met de rechter-muis-knop op de attribuutnaam", true);
            AddTab(tQa, 1);
            HtmlHelper.AddTekst(tQa, "Selecteer in het context menu: 'Go to definition'.", true);
            AddTab(tQa, 1);
            HtmlHelper.AddTekst(tQa, "Visual Studio opent nu het xml-schema van de config en springt naar de definitie van het attribuut.", true);
            AddTab(tQa, 1);
            HtmlHelper.AddTekst(tQa, "Direct boven deze definitie staat in commentaar de definitie van de ActionString ..... ", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Als Visual Studio niet beschikbaar is, ben je aangewezen op de ActionString definities in deze documentatie.", true);
            HtmlHelper.AddTekst(tDiv, "Onderstaand overzicht is een startpunt.", true);
            HtmlHelper.AddLineBreak(tDiv);

            // Sorting by Naam gives an alphabetical index regardless of the order in
            // appInfo.ActionStrings. The query is deferred and runs when the foreach starts. If
            // the collection is empty, nothing is listed and only the closing line breaks are
            // written.
            var tAcries = from x in appInfo.ActionStrings orderby x.Naam select x;
            foreach (var tAct in tAcries) {
                AddTab(tDiv, 1);
                // The link target comes from GetAnchorNameFromActionString, while the visible text
                // is the raw name. Two entries with the same Naam get the same anchor and are both
                // listed.
                string tAnchor = GetAnchorNameFromActionString(tAct.Naam);
                HtmlHelper.AddAncherLink(tDiv, tAnchor, tAct.Naam);
                // Each entry ends with its own line break, so every indented link sits on a
                // separate line.
                HtmlHelper.AddLineBreak(tDiv);
            }

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
        }

        #endregion

        #region "schrijf sectie constanten"

        /// <summary>
        /// Writes the constants and calculations section: constants defined with the Const node and
        /// used through the c| prefix, calculation expressions with the b| prefix summarised in a
        /// table, a random-value example, and screen-derived values. It receives a chapter element
        /// and, like the other writers, places everything in one new div.
        /// </summary>
        private static void WriteSectieAttConstanten(System.Xml.XmlElement parentHoofdStuk, MetaAppInfo appInfo) {
            //* Declaraties
            //
            System.Xml.XmlElement tDiv;
            System.Xml.XmlElement tVd;

            //*****************************
            //  DIV 1
            //
            tDiv = HtmlHelper.AddDiv(parentHoofdStuk);
            HtmlHelper.AddTekst(tDiv, "Alle attributen kunnen gevuld worden met een constante / named-value.", true);
            HtmlHelper.AddTekst(tDiv, "Het gebruik van namen voor bijzondere of vaak voorkomende waarden vergroot de leesbaarheid en onderhoudbaarheid van de config.", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "De naam en waarde van de constante (named paramter) wordt gedefinieerd op rootniveau m.b.v. de node ");
            // The first argument is the link text and the second identifies the node. The same
            // identifier ndConst is used for the Value attribute link below, so both links point
            // at the same node entry.
            AddLinkToNode(tDiv, "Const", "ndConst");
            HtmlHelper.AddTekst(tDiv, ".", true);

            HtmlHelper.AddTekst(tDiv, "Bij gebruik van de constante wordt het attribuut gevuld met de string \"c|\" gevolgd door de naam van de constante.", true);
            HtmlHelper.AddLineBreak(tDiv);

            tVd = HtmlHelper.VbStart(tDiv);
            HtmlHelper.VbTitle(tVd, "Voorbeeld: constante voor de straal van een schijf: ");
            HtmlHelper.AddLineBreak(tVd);
            HtmlHelper.AddTekst(tVd, "Definitie van de  constante: ", true);
            // The CRLF framing keeps the Const definition on its own line inside the example
            // block, as with the usage sample that follows.
            HtmlHelper.AddCode(tVd, "\r\n    <Const Key=\"radius\" Value=\"400\" />\r\n");
            HtmlHelper.AddLineBreak(tVd);
            HtmlHelper.AddTekst(tVd, "Gebruik van de constante: ", true);
            HtmlHelper.AddCode(tVd, "\r\n    <Schrijf Straal=\"c|radius\" />\r\n");
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);

            HtmlHelper.AddTekst(tDiv, "Recursie van constante definities is niet mogelijk.", true);
            HtmlHelper.AddTekst(tDiv, "D.w.z. het attribuut dat de waarde definieert (");
            // Link text, node identifier and attribute name are passed separately, so the
            // displayed Value and the attribute it targets can differ if one is changed.
            AddLinkToAttribuut(tDiv, "Value", "ndConst", "Value");
            HtmlHelper.AddTekst(tDiv, ") mag niet op zijn beurt een constante expressie bevatten.", true);


            //*****************************
            //*  DIV 2
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Berekeningen:", true);
            HtmlHelper.AddTekst(tDiv, "Analoog aan constanten, kunnen attributen ook gevuld worden met een berekening.", true);
            HtmlHelper.AddTekst(tDiv, "De twee belangrijkste toepassingen van berekeningen zijn: randomwaarden en werken met schermafgeleiden.", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Na het inlezen van de attribuutwaarde wordt als allereerst geevalueerd of de string begint met \"b|\" of \"c|\".", true);
            HtmlHelper.AddTekst(tDiv, "Hierbij is \"c\" de afkorting voor constante en \"b\" de afkorting voor berekening.", true);
            HtmlHelper.AddTekst(tDiv, "Als dit zo is wordt - indien mogelijk - een van de volgende substituties uitgevoerd.", true);
            HtmlHelper.AddLineBreak(tDiv);

            // The expression table is placed here, between the introduction to substitutions and
            // the random example, directly in tDiv rather than in a nested block.
            WriteConstantenTabel(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);

            tVd = HtmlHelper.VbStart(tDiv);
            HtmlHelper.VbTitle(tVd, "Voorbeeld: berekening van randomwaarde:");
            // b|r|0|1 uses the b|r|<min>|<max> row of the table with min 0 and max 1. The text
            // below states that 0 is included and 1 is not.
            HtmlHelper.AddCode(tVd, "\r\n    <Animatie StartTijd=\"b|r|0|1\" />\r\n");
            HtmlHelper.AddTekst(tVd, "De starttijd van de animatie krijgt hier een random waarde tussen 0 (inclusief) en 1 (exclusief).", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Merk op: i.t.t. constanten hoeft bij een berekeningen geen definitie op rootniveau toegevoegd te worden.", true);

            //*****************************
            //*  DIV 3
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddBoldTekst(tDiv, "Schermafgeleiden.", true);
            HtmlHelper.AddTekst(tDiv, "Een belangrijke toepassing van de berekening is het werken met scherm-afgeleiden.", true);
            HtmlHelper.AddTekst(tDiv, "Een schermafgeleide is een waarde die van de schermdimensies is afgeleid.", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Voorbeelden zijn:", true);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "W = 1 X de schermbreedte. ", true);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "50W = 50 procent van de schermbreedte.", true);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "H = 1 X de schermhoogte.", true);
            AddTab(tDiv, 1);
            HtmlHelper.AddTekst(tDiv, "12.8H = 12.8 procent van de schermhoogte.", true);

            HtmlHelper.AddLineBreak(tDiv);
            tVd = HtmlHelper.VbStart(tDiv);
            HtmlHelper.VbTitle(tVd, "Voorbeeld: berekening met schermafgeleiden:");
            // b|hw|25W uses the b|hw|<value> form. 25W is 25 percent of the width, so on a
            // 1920-pixel-wide screen CenterX would become 480, the quarter mentioned in the text.
            HtmlHelper.VbCode(tVd, "\r\n    <Voorwerp CenterX=\"b|hw|25W\"/>\r\n");
            HtmlHelper.AddTekst(tVd, "Hier wordt de x-coordinaat van het voorwerp op een kwart van de schermbreedte gezet.", true);

            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddTekst(tDiv, "Merk op: ", true);
            HtmlHelper.AddTekst(tDiv, "Berekeningen met schermafgeleiden doen sterk denken aan de HW-notaties van de datatypen: ");
            // The three data type links use enum member names as their text, in the same order as
            // the Tip list below, which spells the same names out by hand.
            AddLinkToDataType(tDiv, enumAttType.Coordinaat.ToString(), enumAttType.Coordinaat);
            HtmlHelper.AddTekst(tDiv, ", ");
            AddLinkToDataType(tDiv, enumAttType.Size.ToString(), enumAttType.Size);
            HtmlHelper.AddTekst(tDiv, " en ");
            AddLinkToDataType(tDiv, enumAttType.InterneMaat.ToString(), enumAttType.InterneMaat);
            HtmlHelper.AddTekst(tDiv, ".", true);
            HtmlHelper.AddTekst(tDiv, "Dit is echter niet het geval! De een is een attribuut generieke berekening en de ander een attribuuttype specifieke verwerking.", true);

            // tVd is reused for the tip block. The earlier example block receives nothing more
            // after this point.
            tVd = HtmlHelper.AdvStart(tDiv);
            HtmlHelper.AddBoldTekst(tVd, "Tip:", true);
            HtmlHelper.AddLineBreak(tVd);
            HtmlHelper.AddTekst(tVd, "Het gebruik van expressies als '10W' is beperkt tot attributen van het type: ", true);
            AddTab(tVd, 1);
            HtmlHelper.AddTekst(tVd, "*) Coordinaat", true);
            AddTab(tVd, 1);
            HtmlHelper.AddTekst(tVd, "*) Size", true);
            AddTab(tVd, 1);
            HtmlHelper.AddTekst(tVd, "*) InterneMaat", true);
            HtmlHelper.AddLineBreak(tVd);
            // This closes the contrast: the plain 10W form works only for the three types listed,
            // while the b|hw| form is documented as valid on every attribute.
            HtmlHelper.AddTekst(tVd, "De iets complexere expressie 'b|hw|10W' kan op ALLE (!) attributen gebruikt worden.", true);

            //*****************************
            //*  Afsluiting
            //
            HtmlHelper.AddLineBreak(tDiv);
            HtmlHelper.AddLineBreak(tDiv);

        }

        /// <summary>
        /// Builds the reference table of expression forms: a header row with a background colour
        /// and two header cells, then one row per form through WriteConstantenTabelRegel. Rows
        /// appear in call order, so a new form is listed by inserting another call at the desired
        /// position.
        /// </summary>
        private static void WriteConstantenTabel(System.Xml.XmlElement div) {
            //  Declaraties
            //
            System.Xml.XmlElement tTabel;
            System.Xml.XmlElement tRow;

            //  Intialisatie
            //
            tTabel = HtmlHelper.AddTable(div);
            tRow = HtmlHelper.AddTableRow(tTabel);
            // bgcolor is set as a plain attribute on the header row element. Rows added later by
            // WriteConstantenTabelRegel do not get it, so only the header is coloured.
            tRow.SetAttribute("bgcolor", "#ADD8E6");

            HtmlHelper.AddTableHeader(tRow, "Constante definitie:");
            HtmlHelper.AddTableHeader(tRow, "Uitleg:");

            // The parts in angle brackets are literal placeholder text for the expression column.
            // They are not XML built by this code.
            WriteConstantenTabelRegel(tTabel, "c|<key>", "substitutie van constante.");
            WriteConstantenTabelRegel(tTabel, "b|r|<min>|<max>", "Substitutie van berekende: \"randomwaarde\". (Bij min en max kunnen scherm-afgeleiden gebruikt worden.)");
            WriteConstantenTabelRegel(tTabel, "b|hw|<value>", "Substitutie van berekende scherm-afgeleide.");
            WriteConstantenTabelRegel(tTabel, "b|hw|<min>|<max>", "Substitutie van berekende \"randomwaarde\". (Bij min en max kunnen scherm-afgeleiden gebruikt worden.)");
        }

        /// <summary>
        /// Appends one two-cell row to the given table, with the expression in the first cell and
        /// its explanation in the second. Each call creates a new row, so after the header the
        /// table holds exactly one row per call, in call order.
        /// </summary>
        private static void WriteConstantenTabelRegel(System.Xml.XmlElement tabel, string expr, string uitleg) {
            //  Declaraties
            //
            System.Xml.XmlElement tRow;
            System.Xml.XmlElement tCell;

            //* col 1
            //
            tRow = HtmlHelper.AddTableRow(tabel);
            tCell = HtmlHelper.AddTableCell(tRow);
            HtmlHelper.AddTekst(tCell, expr);

            //* col 2
            //
            tCell = HtmlHelper.AddTableCell(tRow);
            HtmlHelper.AddTekst(tCell, uitleg);
        }

        #endregion

    }
}
