/*
 * Builds three chapters of generated HTML documentation as XmlElement trees: data paths, the file
 * system, and sounds. Each WriteSectie method adds a new div under the chapter element it receives
 * and fills it through a fixed series of HtmlHelper calls, so the order of the calls is the order
 * of the text in the output. The file system part shares one numbering and anchor scheme between
 * its table of contents (WriteFileSystemInhoud) and its paragraph headings
 * (StartFileSystemParagraaf), so each contents link lands on its heading. The sound chapter reads
 * configuration metadata from MetaAppInfo to print the definition structure and the places where
 * sounds are defined.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Xml.Schema;

namespace Obraro
{
    public static partial class DocumentCreator
    {

        //*************************************************************************************************** 
        public static void WriteSectieDataPad(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Hoofdstuk
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            //Een datapad beschrijft een unieke locatie in een score file.
            //Daarom worden datapaden gebruikt voor het schrijven naar en lezen uit score files.
            HtmlHelper.AddTekst(div, "Een datapad beschrijft een unieke locatie in een score file.", true);
            HtmlHelper.AddTekst(div, "Daarom worden datapaden gebruikt voor het schrijven naar en lezen uit score files.", true);
            HtmlHelper.AddLineBreak(div);

            //Een datapad is te vergelijken met een filepad of XPath.
            //Een ketting van sub-paden definieert een locatie.
            //In geval van een datapad is die locatie, de locatie van een weg te schrijven waarde.
            HtmlHelper.AddTekst(div, "Een datapad is te vergelijken met een filepad of XPath.", true);
            HtmlHelper.AddTekst(div, "Een ketting van sub-paden definieert een locatie.", true);
            HtmlHelper.AddTekst(div, "In geval van een datapad is die locatie, de locatie van een weg te schrijven waarde.", true);
            HtmlHelper.AddLineBreak(div);

            //Een datapad bestaat altijd uit 3 sub-paden.
            //Deze sub-paden zijn gescheiden door forward-slashes.
            HtmlHelper.AddTekst(div, "Een datapad bestaat altijd uit 3 sub-paden.", true);
            HtmlHelper.AddTekst(div, "Deze sub-paden zijn gescheiden door forward-slashes.", true);
            HtmlHelper.AddLineBreak(div);
            // One tab level of indentation is added before the format line so it stands out from
            // the sentences around it.
            AddTab(div, 1);
            // The path format is passed as literal text, with angle-bracket placeholders for file
            // name, group and code.
            HtmlHelper.AddTekst(div, "<filenaam-zonder-extensie>/<groepnaam>/<code>", true);
            HtmlHelper.AddLineBreak(div);

            //Het eerste sub-pad definieert de file.
            //Het tweede sub-pad definieert de groep waar de waarde onder valt.
            //Het derde sub-pad definieert de individuele waarde binnen de groep op basis van een unieke (binnen de groep) code.
            HtmlHelper.AddTekst(div, "Het eerste sub-pad definieert de file.", true);
            HtmlHelper.AddTekst(div, "Het tweede sub-pad definieert de groep waar de waarde onder valt.", true);
            HtmlHelper.AddTekst(div, "Het derde sub-pad definieert de individuele waarde binnen de groep op basis van een unieke (binnen de groep) code.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Merk op: groep en code zijn dus sleutels voor het schrijven en ophalen van waarden uit de score-file.", true);
            HtmlHelper.AddLineBreak(div);

            //## sub-chapter Datapad als attribuut teller.
            HtmlHelper.AddBoldTekst(div, "Datapaden en tellers.", true);

            //Als bij een teller het datapad gevuld wordt, dan wordt iedere tellerwijziging naar die locatie geschreven.
            HtmlHelper.AddTekst(div, "Als bij een teller het datapad gevuld wordt, dan wordt iedere tellerwijziging naar die locatie geschreven.", true);
            HtmlHelper.AddLineBreak(div);

            // VbStart returns a separate example container. The title, code and explanation go
            // into that container, while the two line breaks below go into div, so the spacing
            // appears after the whole example block.
            XmlElement vbSpelTeller = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbSpelTeller, @"Voorbeeld: schrijven gespeelde tijd.");
            // The verbatim string uses doubled quotes to emit literal XML attribute quotes. Its
            // leading and trailing newlines are part of the code text that is shown.
            HtmlHelper.VbCode(vbSpelTeller,
@"
    <SpelTeller BasisID=""tijd"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" DataPad=""gebruik/tijd/tick"" >
");
            // The explanation goes into the example container rather than into div, so it is
            // rendered as part of the example.
            HtmlHelper.AddTekst(vbSpelTeller, @"Hier wordt iedere seconde de tijd geschreven naar het bestand gebruik.xml onder de combinatie: groep='tijd' en code='tick'");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            //Is een datapad ingesteld, dan worden niet alleen tellerwijzigingen, maar ook veldwijzigingen naar die locatie geschreven.
            //Bij het schrijven van velden wordt het veldnummer (1-based), automatisch als extra sleutel toegevoegd.
            HtmlHelper.AddTekst(div, "Is een datapad ingesteld, dan worden niet alleen tellerwijzigingen, maar ook veldwijzigingen naar die locatie geschreven.", true);
            HtmlHelper.AddTekst(div, "Bij het schrijven van velden wordt het veldnummer (1-based), automatisch als extra sleutel toegevoegd.", true);
            HtmlHelper.AddLineBreak(div);

            // This second example shows both halves of the data path: the counter writes to
            // restore/level/id, and the field's StartWaarde reads back restore/level/id/1, which
            // is the same path with field number 1 appended as the extra key.
            XmlElement vbSpelTellerVeld = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbSpelTellerVeld, @"Voorbeeld: laatst gespeelde level.");
            HtmlHelper.VbCode(vbSpelTellerVeld,
@"
    <SpelTeller BasisID=""LaatsteLevel"" Event=""Geen"" DataPad=""restore/level/id"">
        <Veld StartWaarde = ""_{tekst:restore/level/id/1}_"" />
    </SpelTeller >    
");
            // The explanation stays inside the example container, as in the first example.
            HtmlHelper.AddTekst(vbSpelTellerVeld, @"Hier wordt iedere veldwijziging de (nieuwe) waarde naar het bestand restore.xml geschreven onder de combinatie: groep='level' en code='id'", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        //**********************************************************************************
        // Sectie - FileSystem
        //**********************************************************************************
        private static string GetParTitle(enumMetaParFileSystem par)
        {
            // Starts empty, so a value that matches none of the five branches returns an empty
            // title. Its number text would then end in just the number and a space.
            string title = String.Empty;
            if (par == enumMetaParFileSystem.Executable)
                title = "Executable.";
            else if (par == enumMetaParFileSystem.Configfile)
                title = "Configfile.";
            else if (par == enumMetaParFileSystem.ConfigShortcut)
                title = "Config shortcut.";
            else if (par == enumMetaParFileSystem.SettingsFile)
                title = "Settingsfile.";
            else if (par == enumMetaParFileSystem.ResourceFolder)
                title = "Resource folder.";
            return title;
        }

        //-------------------------------------------------------------------------------------
        private static void WriteFileSystemInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);

            // Enum.GetValues returns the members in ascending order of their underlying values, so
            // the contents list gets one entry per enum member in that order. This does not depend
            // on the order in which WriteSectieFileSystem writes the paragraphs.
            foreach (enumMetaParFileSystem par in Enum.GetValues(typeof(enumMetaParFileSystem)) )
            {
                // AddTab returns the element that the link and line break are added to, so each
                // contents entry is nested inside its own indented element.
                XmlElement tabDiv = AddTab(div, 3);

                // Uses the same anchor helper as StartFileSystemParagraaf, which is what makes the
                // link target match the anchor placed before the heading.
                string bookmark = GetAnchorParagraaf(par);
                // The chapter number is fixed at 1 and the paragraph number is the enum's integer
                // value plus one. For example, a member with underlying value 2 yields "1.3 "
                // followed by its title. This expression must stay identical to the one in
                // StartFileSystemParagraaf, or the contents text and the heading text will differ.
                string nrTekst = 1.ToString() + "." + (((int)par) + 1).ToString() + " " + GetParTitle(par);
                HtmlHelper.AddAncherLink(tabDiv, bookmark, nrTekst);
                HtmlHelper.AddLineBreak(tabDiv);
            }
        }

        //-------------------------------------------------------------------------------------
        private static void StartFileSystemParagraaf(XmlNode parent, enumMetaParFileSystem paragraaf)
        {
            // The anchor, title and number text are computed exactly as in WriteFileSystemInhoud,
            // so heading and contents entry share both the bookmark name and the visible text.
            string bookmark = GetAnchorParagraaf(paragraaf);
            string title = GetParTitle(paragraaf);
            string nrTekst = 1.ToString() + "." + (((int)paragraaf) + 1).ToString() + " " + title;
            // The anchor point is inserted before the H3 header, so a jump to the bookmark lands
            // on the heading itself.
            HtmlHelper.AddAncherPoint(parent, bookmark);
            HtmlHelper.AddHeaderTekst(parent, "H3", nrTekst);
        }

        //-------------------------------------------------------------------------------------
        private static void WriteSectieFileSystem(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Hoofdstuk
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            //## sub-chapter Exe
            StartFileSystemParagraaf(div, enumMetaParFileSystem.Executable);

            // The executable name is built from appInfo.WerkNaam plus ".exe", so the text follows
            // the configured application name instead of a fixed string.
            HtmlHelper.AddTekst(div, "De applicatie wordt gestart met de executable '" + appInfo.WerkNaam + ".exe'.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De applicatie bevat zowel de spellogica, als de logica voor de ");
            // AddLinkToSectie links to a whole section chosen by enumMetaSectie, while the
            // surrounding AddTekst calls supply the sentence fragments before and after the link.
            AddLinkToSectie(div, "tools", enumMetaSectie.Tools);
            HtmlHelper.AddTekst(div, " ter ondersteuning van het ");
            AddLinkToSectie(div, "vullen/configureren", enumMetaSectie.Vullen);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Welke logica uitgevoerd wordt, hangt af van de opstart modus.");
            HtmlHelper.AddTekst(div, " De default modus is de spelmodus.", true);
            HtmlHelper.AddTekst(div, "M.b.v. de ");
            // AddLinkToParagraaf is called here with enumMetaParAppStart values and elsewhere with
            // enumMetaParFileSystem and enumMetaParTools values, so paragraphs in other chapters
            // can be linked the same way.
            AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, " of de ");
            AddLinkToParagraaf(div, "settingsfile", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, " kan voor een andere opstartmodus gekozen worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            //## subchapter Config
            StartFileSystemParagraaf(div, enumMetaParFileSystem.Configfile);

            // The file name is passed through Lib.Kootjes before it is concatenated into the
            // sentence.
            HtmlHelper.AddTekst(div, "Het xml-bestand met de naam " + Lib.Kootjes("Config.xml") + " bevat de spel-configuratie.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Afhankelijk van de opstartmodus moet dit bestand aanwezig zijn om de applicatie te kunnen starten.", true);
            HtmlHelper.AddTekst(div, "Uitzonderingen zijn: genereren van documentatie en creeren van een start scenario.", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddTekst(div, "Dit bestand staat in de root van de ");
            // The link text reads "content", but the target is the ResourceFolder paragraph of
            // this same chapter.
            AddLinkToParagraaf(div, "content", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, "-directory.", true);
            HtmlHelper.AddTekst(div, "De applicatie bepaalt de locatie van de config door ");
            // This link points to the location-evaluation paragraph of the application start
            // chapter, where the search order for the config is described.
            AddLinkToParagraaf(div, "een lijst locaties te evaluerern", enumMetaParAppStart.LocatieContent);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De configfile is het centrale bestand dat tijdens het ");
            AddLinkToSectie(div, "vullen", enumMetaSectie.Vullen);
            HtmlHelper.AddTekst(div, " gedefinieerd wordt.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De content van de configfile wordt voorgeschreven / gevalideerd m.b.v. een xml-schema.", true);
            HtmlHelper.AddTekst(div, "Dit schema wordt door de applicatie ");
            // Links to the Schema paragraph of the tools chapter. The settings file paragraph
            // further down links to SettingSchema instead.
            AddLinkToParagraaf(div, "gegenereerd", enumMetaParTools.Schema);
            HtmlHelper.AddTekst(div, ".");
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);

            //## subchapter ConfigShortCut   
            StartFileSystemParagraaf(div, enumMetaParFileSystem.ConfigShortcut);

            // As with Config.xml, the shortcut file name is wrapped by Lib.Kootjes.
            HtmlHelper.AddTekst(div, "De file met de naam " + Lib.Kootjes("Config.ShortCut.xml") + " wordt de config shortcut genoemd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Deze file staat in de directory van de ");
            // Links back to the Executable paragraph above, because the shortcut lives next to the
            // executable.
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De config shortcut is toegevoegd voor ontwikkel doeleinden.", true);
            HtmlHelper.AddTekst(div, "Daarom is gebruik van deze file optioneel.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De naam config shortcut verwijst naar het feit dat dit bestand geen andere functie heeft dan het 'verleggen' van de locatie  van de ");
            // Links to the Configfile paragraph, since the shortcut only redirects where that file
            // is found.
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Omdat de locatie van de config, de locatie van de content bepaalt, is deze file dus een middel voor: ", true);
            HtmlHelper.AddTekst(div, "Scheiding tussen applicatie logica (");
            // The sentence is assembled from five pieces so that both "executable" and "content"
            // become links into this chapter.
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ") en applicatie data (");
            AddLinkToParagraaf(div, "content", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, ") te scheiden.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Belangrijkste toepassing tijdens ontwikkelen:", true);
            HtmlHelper.AddTekst(div, "Snel en makkelijk kunnen wisselen tussen vullingen (content).", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            //## subchapter Settings
            StartFileSystemParagraaf(div, enumMetaParFileSystem.SettingsFile);

            // The settings file name is written with plain single quotes rather than through
            // Lib.Kootjes.
            HtmlHelper.AddTekst(div, "De settingsfile is het bestand met de naam 'settings.xml'.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dit bestand staat in de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De settingsfile is een hulpmiddel (hulpfile) voor het ontwikkel- (schrijven van c# code) of ");
            AddLinkToSectie(div, "vulproces", enumMetaSectie.Vullen);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Daarom is dit bestand optioneel.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De settingsfile wordt o.a. gebruikt voor het starten van ");
            AddLinkToSectie(div, "tools", enumMetaSectie.Tools);
            HtmlHelper.AddTekst(div, " en het testen van de applicatie bij andere scherm dimensies.", true);
            // The link text "Hier" starts a sentence, so it is added with no text before it.
            AddLinkToParagraaf(div, "Hier", enumMetaParAppStart.SettingsFile);
            HtmlHelper.AddTekst(div, " staat het gebruik van de settingsfile toegelicht.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Net als de configfile maakt de settingsfile applicatie parameters extern instelbaar.", true);
            HtmlHelper.AddTekst(div, "Het verschil tussen de configfile en de settingsfile is: ", true);
            // Each bullet line gets one tab of indentation before its text, which lines up the
            // two-item comparison.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) De parameters in de configfile sturen de spelfunctionaliteit.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) De parameters in de settingsfile sturen de tools die dienen voor het ondersteunen van het vullen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De content van de settingsfile wordt voorgeschreven / gevalideerd m.b.v. een xml-schema.", true);
            HtmlHelper.AddTekst(div, "Dit schema wordt door de applicatie ");
            // Links to the SettingSchema paragraph of the tools chapter, not to the Schema
            // paragraph used for the configfile.
            AddLinkToParagraaf(div, "gegenereerd", enumMetaParTools.SettingSchema);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            //## subchapter Content
            StartFileSystemParagraaf(div, enumMetaParFileSystem.ResourceFolder);

            // This is the last file system paragraph written, although its number comes from
            // ResourceFolder's enum value and not from its position here.
            HtmlHelper.AddTekst(div, "De resource folder is de (root) directory van de content bestanden.", true);
            HtmlHelper.AddTekst(div, "De content bestanden worden ook wel spelbestanden of (spel)vulling genoemd", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De resource folder is onderverdeeld in subdirectories.", true);
            HtmlHelper.AddTekst(div, "In deze structuur worden bestanden uitgesplitst naar ");
            // Links to the RootDefinedDirs section, where the subdirectories of the resource
            // folder are described.
            AddLinkToSectie(div, "gebruik", enumMetaSectie.RootDefinedDirs);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De applicatie logica stelt het pad naar de resource folder alsvolgt vast: ", true);
            AddTab(div, 1);
            // The rule "resource folder = directory of the configfile" is split into three calls
            // so that "configfile" becomes a link, with the closing quote added afterwards.
            HtmlHelper.AddTekst(div, "'resource folder' = 'directory van ");
            AddLinkToParagraaf(div, "configfile", enumMetaParFileSystem.Configfile);
            HtmlHelper.AddTekst(div, "'", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "In de standaard situatatie geldt: ", true);
            // The default folder name is wrapped by Lib.Kootjes in the same way as the config file
            // names.
            HtmlHelper.AddTekst(div, "De resource folder is de subdirectory met de naam " + Lib.Kootjes("Resources") + " in de directory van de ");
            AddLinkToParagraaf(div, "executable", enumMetaParFileSystem.Executable);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De content directory kan op twee manieren verlegd worden: ", true);
            // Each of the two options is indented with one tab and ends in a link to the paragraph
            // that explains that option.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Gebruik van ");
            AddLinkToParagraaf(div, "config shortcut", enumMetaParFileSystem.ConfigShortcut);
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Gebruik van ");
            AddLinkToParagraaf(div, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            // Adds a second line break as spacing at the end of the chapter, as the other chapters
            // in this document do.
            HtmlHelper.AddLineBreak(div);
        }


        //*******************************************************************
        //# sub-chapter geluid.
        //*******************************************************************
        public static void WriteSectieGeluid(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Hoofdstuk
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            //Lees alle gerelateerde info
            List<MetaConfigNode> definitieLocaties = appInfo.GetNodesFromName("Geluid");
            // An empty list is created and then filled by LeesAttribsFromDataType with the
            // attributes of data type GeluidCode, starting the search at the configuration root.
            List<MetaAtribNode> codeAttributen = new List<MetaAtribNode>();
            LeesAttribsFromDataType(codeAttributen, appInfo.ConfigRoot, enumAttType.GeluidCode);

            //Definitie
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit is de definitiestructuur van geluiden:", true);
            HtmlHelper.AddLineBreak(div);

            // The structure diagram starts at the configuration root at level 1, with null as the
            // fourth argument.
            MetaConfigNode startNode = appInfo.ConfigRoot;
            // These four node names are handed to DoWriteNodeToStructure as its last argument. How
            // they limit the printed tree is decided inside that method.
            string[] ignoreRecursie = new string[] { "ndRoot", "ndGeluiden", "ndGeluid", "ndGeluidFile" };
            DoWriteNodeToStructure(div, startNode, 1, null, ignoreRecursie);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Geluiden worden gedefinieerd op root/applicatie-niveau: ", true);
            HtmlHelper.AddLineBreak(div);
            // Lists the locations found earlier by looking up nodes named "Geluid" on appInfo.
            WriteDefinitieLocaties(div, definitieLocaties);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Elke definitie heeft een unieke ");
            // AddLinkToAttribuut takes the link text, the node name and the attribute name. Here
            // it links to the Code attribute of node ndGeluid.
            AddLinkToAttribuut(div, "geluidscode", "ndGeluid", "Code");
            HtmlHelper.AddTekst(div, " waarmee het af te spelen geluid 'opgehaald' wordt.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Bij een geluidscode kunnen meerdere fysieke geluidsbestanden gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "Deze bestanden kunnen in de gedefinieerde volgorde aangeroepen worden: ", true);
            // For a code with three files, calls one to three play files one to three, and the
            // fourth call plays file one again.
            HtmlHelper.AddTekst(div, "De eerste aanroep van de code de eerste, de tweede aanroep de tweede, enz. tot de laatste. En na de laatste weer de eerste.", true);
            HtmlHelper.AddTekst(div, "De geluiden kunnen ook in random volgorde aangeroepen worden.", true);
            HtmlHelper.AddTekst(div, "Hiertoe dient het attribuut ");
            // The link text and the attribute name are both RandomVolgorde, pointing to that
            // attribute on ndGeluid.
            AddLinkToAttribuut(div, "RandomVolgorde", "ndGeluid", "RandomVolgorde");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vbData = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbData, @"Voorbeeld - goed geluid");
            // The example defines four files under one code with RandomVolgorde set to true, which
            // illustrates the random-order case from the text above.
            HtmlHelper.VbCode(vbData, @"
    <Geluid Code=""goed"" RandomVolgorde=""true"">
        <GeluidFile Naam=""Goed1.mp3"" />
        <GeluidFile Naam=""Goed2.mp3"" />
        <GeluidFile Naam=""Goed3.mp3"" />
        <GeluidFile Naam=""Goed4.mp3"" />
    </Geluid>
");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "M.b.v. het attribuut ");
            // Links to the Geluidtype attribute of ndGeluid, whose three behaviours are listed
            // below as indented bullets.
            AddLinkToAttribuut(div, "Geluidtype", "ndGeluid", "Geluidtype");
            HtmlHelper.AddTekst(div, " wordt ingesteld of per keer:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) 1 geluidsfile afgespeeld wordt.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) alle geluidfiles achter elkaar afgespeeld worden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) een herhalend geluid afgespeeld wordt.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vbRepeat = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbRepeat, @"Voorbeeld - definitie achtergrond geluid.");
            // A single file with Geluidtype Repeat illustrates the third bullet, a repeating
            // sound.
            HtmlHelper.VbCode(vbRepeat, @"
    <Geluid Code=""achtergrond"" Geluidtype=""Repeat"">
        <GeluidFile Naam=""jungle.mp3"" />
    </Geluid>
");
            // Two line breaks after the example container close the sound chapter, matching the
            // spacing used after the earlier examples.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
    }
}
