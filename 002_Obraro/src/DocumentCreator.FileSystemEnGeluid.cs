/*
 * Builds three sections of the generated documentation (the file system, sound definitions and
 * internal measures) as HTML-style XML nodes under a chapter element that the caller passes in.
 * Each method adds one div to that parent. It then appends text runs, line breaks, tabs, example
 * blocks and cross-reference links through HtmlHelper and the link helpers of the partial
 * DocumentCreator class, so the order of the calls is the order of the output. Most of the text is
 * fixed Dutch prose. Only a few values come from MetaAppInfo: the working name (WerkNaam), the
 * config root node used for structure prints and attribute listings, and a node lookup by name.
 * The methods hold no state of their own.
 */
namespace Obraro
{
    using System.Collections.Generic;
    using System.Xml;

    public static partial class DocumentCreator
    {
        /// <summary>
        /// De write sectie file system.
        /// </summary>
        /// <param name="parentHoofdStuk">
        /// De parent hoofd stuk.
        /// </param>
        /// <param name="appInfo">
        /// De appInfo.
        /// </param>
        static void WriteSectieFileSystem(
            XmlElement parentHoofdStuk,
            MetaAppInfo appInfo)
        {
            // All paragraphs of the file-system section go into this single div.
            // StartFileSystemParagraaf is called here and further down with the
            // enumMetaParFileSystem values Executable, Configfile, ConfigShortcut, SettingsFile
            // and ResourceFolder. AddLinkToParagraaf later in this method links to Executable,
            // Configfile, ConfigShortcut and ResourceFolder.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);
            StartFileSystemParagraaf(div, enumMetaParFileSystem.Executable);

            // The executable name is WerkNaam with ".exe" appended, so a WerkNaam of "Spel" gives
            // 'Spel.exe'. Sentence-final AddTekst calls pass true as the last argument. Calls
            // without it are followed by a link or more text on the same sentence.
            HtmlHelper.AddTekst(div, $"De applicatie wordt gestart met de executable '{appInfo.WerkNaam + ".exe"}'.", true);

            HtmlHelper.AddLineBreak(div);

            // One sentence is assembled from alternating AddTekst and AddLinkToSectie calls.
            // Reordering or dropping one of these calls changes or breaks the sentence in the
            // output.
            HtmlHelper.AddTekst(div, "De applicatie bevat zowel de spellogica, als de logica voor de ");
            AddLinkToSectie(div, "tools", enumMetaSectie.Tools);
            HtmlHelper.AddTekst(div, " ter ondersteuning van het ");
            AddLinkToSectie(div, "vullen/configureren", enumMetaSectie.Vullen);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Welke logica uitgevoerd wordt, hangt af van de opstart modus.");
            HtmlHelper.AddTekst(div, " De default modus is de spelmodus.", true);

            HtmlHelper.AddTekst(div, "M.b.v. de ");
            // These links use enumMetaParAppStart values rather than enumMetaParFileSystem, so
            // they point at paragraphs outside the ones started in this method.
            AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, " of de ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, " kan voor een andere opstartmodus gekozen worden.", true);

            HtmlHelper.AddLineBreak(div);
            // Two consecutive line breaks separate one file-system paragraph from the next. The
            // same pattern appears before ConfigShortcut and SettingsFile.
            HtmlHelper.AddLineBreak(div);

            StartFileSystemParagraaf(div, enumMetaParFileSystem.Configfile);

            // The file name goes through Lib.Kootjes before interpolation, as do
            // Config.ShortCut.xml and Resources below. The name settings.xml at the SettingsFile
            // paragraph is written with literal single quotes instead.
            HtmlHelper.AddTekst(
                div, 
                $"Het xml-bestand met de naam {Lib.Kootjes("Config.xml")} bevat de spel-configuratie.", 
                true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(
                div,
                 "Afhankelijk van de opstartmodus moet dit bestand aanwezig zijn om de applicatie te kunnen starten.",
                 true);

            HtmlHelper.AddTekst(
                div,
                "Uitzonderingen zijn: genereren van documentatie en creeren van een start scenario.",
                true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dit bestand staat in de root van de ");
            AddLinkToParagraaf(div, "content", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, "-directory.", true);

            HtmlHelper.AddTekst(div, "De applicatie bepaalt de locatie van de config door ");
            // The link text is written exactly as given, and it is the visible text in the
            // generated document.
            AddLinkToParagraaf(div, "een lijst locaties te evaluerern", enumMetaParAppStart.LocatieContent);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De configfile is het centrale bestand dat tijdens het ");
            AddLinkToSectie(div, "vullen", enumMetaSectie.Vullen);
            HtmlHelper.AddTekst(div, " gedefinieerd wordt.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De content van de configfile wordt voorgeschreven / gevalideerd m.b.v. een xml-schema.", true);
            HtmlHelper.AddTekst(div, "Dit schema wordt door de applicatie ");
            // The link targets the Schema paragraph of the tools section. The settings file
            // paragraph further down links to SettingSchema instead.
            AddLinkToParagraaf(div, "gegenereerd", enumMetaParTools.Schema);
            HtmlHelper.AddTekst(div, ".");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            StartFileSystemParagraaf(div, enumMetaParFileSystem.ConfigShortcut);

            HtmlHelper.AddTekst(
                div,
                $"De file met de naam {Lib.Kootjes("Config.ShortCut.xml")} wordt de config shortcut genoemd.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Deze file staat in de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De config shortcut is toegevoegd voor ontwikkel doeleinden.", true);
            HtmlHelper.AddTekst(div, "Daarom is gebruik van deze file optioneel.", true);

            HtmlHelper.AddLineBreak(div);

            // The link to Configfile targets a paragraph started earlier in this same div by
            // StartFileSystemParagraaf.
            HtmlHelper.AddTekst(div, "De naam config shortcut verwijst naar het feit dat dit bestand geen andere functie heeft dan het 'verleggen' van de locatie  van de ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Omdat de locatie van de config, de locatie van de content bepaalt, is deze file dus een middel voor: ", true);

            // The parenthesised pair of links is built from five calls; the closing text ") te
            // scheiden." ends the line.
            HtmlHelper.AddTekst(div, "Scheiding tussen applicatie logica (");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ") en applicatie data (");
            AddLinkToParagraaf(div, "content", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, ") te scheiden.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Belangrijkste toepassing tijdens ontwikkelen:", true);
            HtmlHelper.AddTekst(div, "Snel en makkelijk kunnen wisselen tussen vullingen (content).", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            StartFileSystemParagraaf(div, enumMetaParFileSystem.SettingsFile);

            HtmlHelper.AddTekst(div, "De settingsfile is het bestand met de naam 'settings.xml'.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dit bestand staat in de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, $"De settingsfile is een hulpmiddel (hulpfile) voor het ontwikkel- (schrijven van c# code) of ");
            AddLinkToSectie(div, "vulproces", enumMetaSectie.Vullen);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Daarom is dit bestand optioneel.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De settingsfile wordt o.a. gebruikt voor het starten van ");
            AddLinkToSectie(div, "tools", enumMetaSectie.Tools);
            HtmlHelper.AddTekst(div, " en het testen van de applicatie bij andere scherm dimensies.", true);

            AddLinkToParagraaf(div, "Hier", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, " staat het gebruik van de settingsfile toegelicht.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Net als de configfile maakt de settingsfile applicatie parameters extern instelbaar.", true);
            HtmlHelper.AddTekst(div, "Het verschil tussen de configfile en de settingsfile is: ", true);

            // AddTab with level 1 indents each of the two bullet lines. The bullets themselves are
            // the literal "*) " prefix in the text.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, $"*) De parameters in de configfile sturen de spelfunctionaliteit.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, $"*) De parameters in de settingsfile sturen de tools die dienen voor het ondersteunen van het vullen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De content van de settingsfile wordt voorgeschreven / gevalideerd m.b.v. een xml-schema.", true);
            HtmlHelper.AddTekst(div, "Dit schema wordt door de applicatie ");
            AddLinkToParagraaf(div, "gegenereerd", enumMetaParTools.SettingSchema);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            StartFileSystemParagraaf(div, enumMetaParFileSystem.ResourceFolder);

            HtmlHelper.AddTekst(div, "De resource folder is de (root) directory van de content bestanden.", true);
            HtmlHelper.AddTekst(div, "De content bestanden worden ook wel spelbestanden of (spel)vulling genoemd", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De resource folder is onderverdeeld in subdirectories.", true);

            HtmlHelper.AddTekst(div, "In deze structuur worden bestanden uitgesplitst naar ");
            AddLinkToSectie(div, "gebruik", enumMetaSectie.RootDefinedDirs);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De applicatie logica stelt het pad naar de resource folder alsvolgt vast: ", true);

            AddTab(div, 1);
            // The rule for the resource folder path is written as text, a link to the Configfile
            // paragraph and a closing quote that ends the line. It is documentation text only and
            // computes nothing.
            HtmlHelper.AddTekst(div, "'resource folder' = 'directory van ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, "'", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "In de standaard situatatie geldt: ", true);
            HtmlHelper.AddTekst(
                div,
                $"De resource folder is de subdirectory met de naam {Lib.Kootjes("Resources")} in de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);

            // The numbered list of two ways to move the content directory uses the same
            // AddTab-plus-text pattern, with links to ConfigShortcut and the command line
            // arguments paragraph.
            HtmlHelper.AddTekst(div, "De content directory kan op twee manieren verlegd worden: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Gebruik van ");
            AddLinkToParagraaf(div, "config shortcut", enumMetaParFileSystem.ConfigShortcut);
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Gebruik van ");
            AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// De write sectie geluid.
        /// </summary>
        /// <param name="parentHoofdStuk">
        /// De parent hoofd stuk.
        /// </param>
        /// <param name="appInfo">
        /// The appInfo.
        /// </param>
        public static void WriteSectieGeluid(
            XmlElement parentHoofdStuk,
            MetaAppInfo appInfo)
        {
            // Unlike the other two section writers, this method is public; the others have no
            // access modifier and are private to DocumentCreator.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            // The nodes named "Geluid" are looked up once here and passed to
            // WriteDefinitieLocaties further down to list where sounds are defined.
            var defLocatie = appInfo.GetNodesFromName("Geluid");
            var attRandomSeq = new List<MetaAtribNode>();
            LeesAttribsFromDataType(attRandomSeq, appInfo.ConfigRoot, enumAttType.GeluidCode);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit is de definitiestructuur van geluiden:", true);
            HtmlHelper.AddLineBreak(div);

            // The filter names the chain of nodes from ndRoot down to ndGeluidFile. It is passed
            // with the config root, 1 and null to DoWriteNodeToStructure to print the definition
            // structure of sounds.
            var filt = new[] { "ndRoot", "ndGeluiden", "ndGeluid", "ndGeluidFile" };
            DoWriteNodeToStructure(div, appInfo.ConfigRoot, 1, null, filt);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Geluiden worden gedefinieerd op root/applicatie-niveau: ", true);
            HtmlHelper.AddLineBreak(div);
            WriteDefinitieLocaties(div, defLocatie);
            HtmlHelper.AddLineBreak(div);
            
            HtmlHelper.AddTekst(div, "Elke definitie heeft een unieke ");
            // Attribute links are addressed by node name ("ndGeluid", with the same nd prefix as
            // the filter) and attribute name ("Code"). The first argument is only the visible
            // text.
            AddLinkToAttribuut(div, "geluidscode", "ndGeluid", "Code");
            HtmlHelper.AddTekst(div, " waarmee het af te spelen geluid 'opgehaald' wordt.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij een geluidscode kunnen meerdere fysieke geluidsbestanden gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "Deze bestanden kunnen in de gedefinieerde volgorde aangeroepen worden: ", true);
            // This describes cyclic playback. With four files, successive calls play file 1, 2, 3,
            // 4 and then file 1 again on the fifth call.
            HtmlHelper.AddTekst(div, "De eerste aanroep van de code de eerste, de tweede aanroep de tweede, enz. tot de laatste. En na de laatste weer de eerste.", true);
            HtmlHelper.AddTekst(div, "De geluiden kunnen ook in random volgorde aangeroepen worden.", true);
            HtmlHelper.AddTekst(div, $"Hiertoe dient het attribuut ");
            AddLinkToAttribuut(div, "RandomVolgorde", "ndGeluid", "RandomVolgorde");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            // VbStart returns an example container. VbTitle and VbCode append into that container,
            // not into div. The example XML starts and ends with a CRLF and is indented with four
            // and eight spaces inside the string.
            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld - goed geluid");
            HtmlHelper.VbCode(vb, "\r\n" +
                "    <Geluid Code=\"goed\" RandomVolgorde=\"true\">\r\n" +
                "        <GeluidFile Naam=\"Goed1.mp3\" />\r\n" +
                "        <GeluidFile Naam=\"Goed2.mp3\" />\r\n" +
                "        <GeluidFile Naam=\"Goed3.mp3\" />\r\n" +
                "        <GeluidFile Naam=\"Goed4.mp3\" />\r\n" +
                "    </Geluid>\r\n");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "M.b.v. het attribuut ");
            // The three bullets that follow list the playback kinds selected by Geluidtype, as
            // described in this text. The example below uses the value "Repeat".
            AddLinkToAttribuut(div, "Geluidtype", "ndGeluid", "Geluidtype");
            HtmlHelper.AddTekst(div, " wordt ingesteld of per keer:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) 1 geluidsfile afgespeeld wordt.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) alle geluidfiles achter elkaar afgespeeld worden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) een herhalend geluid afgespeeld wordt.", true);

            HtmlHelper.AddLineBreak(div);
            
            // A second example container is created so that the repeat example stands apart from
            // the random-order example above.
            var vb2 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb2, "Voorbeeld - definitie achtergrond geluid.");
            HtmlHelper.VbCode(vb2, "\r\n" +
                "    <Geluid Code=\"achtergrond\" Geluidtype=\"Repeat\">\r\n" +
                "        <GeluidFile Naam=\"jungle.mp3\" />\r\n" +
                "    </Geluid>\r\n");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// De write sectie interne maat.
        /// </summary>
        /// <param name="parentHoofdStuk">
        /// De parent hoofd stuk.
        /// </param>
        /// <param name="appInfo">
        /// The appInfo.
        /// </param>
        static void WriteSectieInterneMaat(
            XmlNode parentHoofdStuk,
            MetaAppInfo appInfo)
        {
            // The parent is typed as XmlNode here, while the other two section writers take an
            // XmlElement.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "De afmetingen en positie van sub-componenten worden interne maten genoemd.", true);
            HtmlHelper.AddTekst(div, "M.b.v. de ");
            AddLinkToSectie(div, "tekenbreedte", enumMetaSectie.TekenBreedte);
            HtmlHelper.AddTekst(div, " en de verhoudingen van de container, kun je elke interne maat - lees: coordinaat of afmeting - berekenen.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Voor attributen met het datatype ");
            AddLinkToDataType(div, "InterneMaat", enumAttType.InterneMaat);
            HtmlHelper.AddTekst(div, " is het mogelijk om een berekening op basis van tekenbreedte te vermijden.", true);

            // The text explains notation only; no expression is parsed or evaluated in this
            // method.
            HtmlHelper.AddTekst(div, "De truuk is om afmetingen en coordinaten uit te drukken in percentages van de containerbreedte W en de containerhoogte H.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Deze aanpak is identiek aan het gebruik van de symbolen H en W in ");
            AddLinkToDataType(div, "scherm-afmetingen", enumAttType.Size);
            HtmlHelper.AddTekst(div, " en ");
            AddLinkToDataType(div, "scherm-coordinaten", enumAttType.Coordinaat);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddTekst(div, "Alleen is bij interne maten het gebruik van de punt-komma (;) als sommatie teken toegevoegd.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij scherm-coordinaten wordt gewerkt met CenterX, CenterY, DeltaX, DeltaY.", true);
            HtmlHelper.AddTekst(div, "Dit geeft tal van mogelijkheden voor het definieren van marges.", true);

            HtmlHelper.AddTekst(div, "Bij interne-coordinaten (en afmetingen) wordt niet gewerkt met een extra attribuut, maar met een sommatie binnen hetzelfde attribuut.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Hierdoor wordt het mogelijk om in 1 attribuut de volgende expressie-typen te mengen:", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een absolute waarde.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een relatieve breedte.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een relatieve hoogte.", true);

            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Onderstaande tabel illustreert dit:", true);
            HtmlHelper.AddLineBreak(div);

            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld.");
            // The table rows below are fixed strings that follow from these assumptions. A drawing
            // width of 400 with a 3:4 height-to-width ratio gives H = 300. The config width of 600
            // scales everything by 600/400 = 1.5. The screen factor 1.40625 then multiplies the
            // config values.
            HtmlHelper.AddTekst(vb, "Stel de tekenbreedte is 400 en de container heeft een hoogte:breedte verhouding van 3:4.", true);
            HtmlHelper.AddTekst(vb, "Verder is in de config een containerbreedte gedefinieerd van 600 is.", true);
            HtmlHelper.AddTekst(vb, "De app wordt uitgevoerd op scherm met resolutie 1920X1080 scherm.", true);
            HtmlHelper.AddLineBreak(vb);
            HtmlHelper.AddTekst(vb, "Op basis hiervan kunnen de maten berekend worden waarop het control getekend wordt: Zie kolom 'creatie'.", true);
            HtmlHelper.AddTekst(vb, "Na tekenen wordt deze maat geschaald, naar de configuratie breedte van het parent control. Zie kolom 'config'.", true);
            HtmlHelper.AddTekst(vb, "Hier gaat vervolgens een schaling overheen van Fs = 1,40625 i.v.m. de schaling naar de juiste schermresolutie. Zie kolom 'scherm'.", true);

            // Each TabHd call adds one column header to the header row; the five headers match the
            // five values passed to every TabValueRij call below.
            var tab1 = HtmlHelper.TabStart(vb);
            var trh1 = HtmlHelper.TabRij(tab1);
            var thTrh1C1 = HtmlHelper.TabHd(trh1, "Voorbeeld");
            var thTrh1C2 = HtmlHelper.TabHd(trh1, "Creatie");
            var thTrh1C3 = HtmlHelper.TabHd(trh1, "Config");
            var thTrh1C4 = HtmlHelper.TabHd(trh1, "Scherm");
            var thTrh1C5 = HtmlHelper.TabHd(trh1, "Toelichting");

            // W: 400 at creation, 400 × 1.5 = 600 in config, 600 × 1.40625 = 843.75 on screen. H:
            // 300, then 450, then 450 × 1.40625 = 632.8125, shown as 632,81. Values use a comma as
            // decimal separator.
            HtmlHelper.TabValueRij(trh1, "W", "400", "600", "843,75", "Breedte van de parent container.");
            HtmlHelper.TabValueRij(trh1, "H", "300", "450", "632,81", "Hoogte van de parent container.");

            // 80W is 0.8 × 400 = 320, × 1.5 = 480, × 1.40625 = 675. 20H is 0.2 × 300 = 60, then
            // 90, then 126.5625, shown as 126,56.
            HtmlHelper.TabValueRij(trh1, "80W", "320", "480", "675", "80% van de breedte van de parent container.");
            HtmlHelper.TabValueRij(trh1, "20H", "60", "90", "126,56", "20% van de hoogte van de parent container.");

            // 100W;-20 sums 400 and -20 to 380 at creation. The constant is scaled along with the
            // rest: 380 × 1.5 = 570 and 570 × 1.40625 = 801.5625, shown as 801,56.
            HtmlHelper.TabValueRij(trh1, "100W;-20", "380", "570", "801,56", "Breedte van de parent container min een constante marge van 20.");
            // 80W;-20H;4 sums three terms: 320 − 60 + 4 = 264. Then 264 × 1.5 = 396, and 396 ×
            // 1.40625 = 556.875 on screen.
            HtmlHelper.TabValueRij(trh1, "80W;-20H;4", "264", "396", "556,87", "80% van de breedte van de parent container, min 20% van de hoogte van de parent container, plus een constante marge van 4.");
            // From here on, content is added to div again rather than to the example container.
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);
            // The note starts with a bold-italic label, followed by plain text that links to the
            // data types it contrasts.
            HtmlHelper.AddBoldItalicTekst(div, "Let op:", true);
            HtmlHelper.AddTekst(div, "Deze beschrijving is alleen van toepassing op attributen van het type ");
            AddLinkToDataType(div, "InterneMaat", enumAttType.InterneMaat);
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddTekst(div, "Bij ");
            AddLinkToDataType(div, "schermcoordinaten", enumAttType.Coordinaat);
            HtmlHelper.AddTekst(div, " en ");
            AddLinkToDataType(div, "schermafmetingen", enumAttType.Size);
            HtmlHelper.AddTekst(div, " is de systematiek hetzelfde, maar de uitwerking verschillend:", true);
            HtmlHelper.AddTekst(div, "*) Op schermniveau is sprake van 3 schalingen (x-coordinaten, y-coordinaten en size) in plaats van 1.", true);
            HtmlHelper.AddTekst(div, "*) Op schermniveau kan de sommatie m.b.v. de punt-komma-notatie (nog) niet gebruikt worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The attributes in the config tree whose data type is InterneMaat are collected into
            // this list. The heading below names the game through WerkNaam. WriteUseLocaties then
            // writes where each collected attribute is used.
            var l = new List<MetaAtribNode>();
            LeesAttribsFromDataType(l, appInfo.ConfigRoot, enumAttType.InterneMaat);

            HtmlHelper.AddTekst(div, "Bij het spel " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype " + Lib.Kootjes("InterneMaat") + ":", true);
            WriteUseLocaties(div, l);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
    }
}
