/*
 * Builds the Dutch-language HTML help text for attribute values in the config file: how constants
 * (c|) and calculations (b|) are substituted, what attribute data types are for, and how font-name
 * and sound-code attributes are filled. Each writer method takes a parent element, adds one div to
 * it and appends text, links, example blocks and tables to it through HtmlHelper calls, in the
 * order the calls appear. The constants section hands its substitution table to
 * WriteConstantenTabel, which adds one row per expression form through WriteConstantenTabelRegel.
 * The font and sound sections first collect the attributes of their data type from
 * appInfo.ConfigRoot into a list. They then end by writing those usage locations with
 * WriteUseLocaties.
 */
using System.Xml;
using System.Collections.Generic;

namespace Obraro
{
    static public partial class DocumentCreator
    {
        /// <summary>
        /// Writes the section on constants and calculations into a new div under parentHoofdStuk.
        /// The text moves from named constants, through the no-recursion rule for the Const Value
        /// attribute, to calculations, the substitution table, random values and screen-derived
        /// values. It ends with a tip that sets b|hw| apart from the HW notation of the Coordinaat,
        /// Size and InterneMaat types.
        /// </summary>
        private static void WriteSectieAttConstanten(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // All content of the section hangs under this single div, so the whole section is one
            // element under parentHoofdStuk.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "Alle attributen kunnen gevuld worden met een constante / named-value.", true);
            HtmlHelper.AddTekst(div, "Het gebruik van namen voor bijzondere of vaak voorkomende waarden vergroot de leesbaarheid en onderhoudbaarheid van de config.", true);
            HtmlHelper.AddLineBreak(div);

            // The sentence is assembled from three calls: a text piece without the closing flag,
            // an inline link to the Const node (identified by ndConst) and a final "." piece that
            // passes true. The same pattern is used for every inline link below.
            HtmlHelper.AddTekst(div, "De naam en waarde van de constante (named paramter) wordt gedefinieerd op rootniveau m.b.v. de node ");
            AddLinkToNode(div, "Const", "ndConst");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Bij gebruik van de constante wordt het attribuut gevuld met de string \"c|\" gevolgd door de naam van de constante.", true);
            HtmlHelper.AddLineBreak(div);

            // VbStart returns the example container; the title, code and explanatory text of this
            // example are appended to Voorb rather than div, so they stay grouped inside it.
            var Voorb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(Voorb, "Voorbeeld: constante voor de straal van een schijf: ");
            HtmlHelper.AddLineBreak(Voorb);
            HtmlHelper.AddTekst(Voorb, "Definitie van de  constante: ", true);
            // The code sample is a verbatim string that starts and ends with a newline, so the XML
            // snippet sits on its own line; the doubled quote characters in the literal yield the
            // plain quotes of the XML attribute.
            HtmlHelper.AddCode(Voorb, @"
    <Const Key=""radius"" Value=""400"" />
");
            HtmlHelper.AddLineBreak(Voorb);
            HtmlHelper.AddTekst(Voorb, "Gebruik van de constante: ", true);
            // The usage sample shows the prefix rule stated above: c| followed by the key radius,
            // which refers to the Value 400 defined in the first sample.
            HtmlHelper.AddCode(Voorb, @"
    <Schrijf Straal=""c|radius"" />
");
            // These breaks go to div, not Voorb, so they come after the example block, between it
            // and the following paragraph.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Recursie van constante definities is niet mogelijk.", true);
            HtmlHelper.AddTekst(div, "D.w.z. het attribuut dat de waarde definieert (");
            // Links to the Value attribute of the ndConst node, which this paragraph names as the
            // place where a constant expression may not be used.
            AddLinkToAttribuut(div, "Value", "ndConst", "Value");
            HtmlHelper.AddTekst(div, ") mag niet op zijn beurt een constante expressie bevatten.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Berekeningen:", true);
            HtmlHelper.AddTekst(div, "Analoog aan constanten, kunnen attributen ook gevuld worden met een berekening.", true);
            HtmlHelper.AddTekst(div, "De twee belangrijkste toepassingen van berekeningen zijn: randomwaarden en werken met schermafgeleiden.", true);
            HtmlHelper.AddLineBreak(div);

            // Explains the check on the start of an attribute value: c| selects a constant lookup
            // and b| a calculation, as detailed row by row in the table written next.
            HtmlHelper.AddTekst(div, "Na het inlezen van de attribuutwaarde wordt als allereerst geevalueerd of de string begint met \"b|\" of \"c|\".", true);
            HtmlHelper.AddTekst(div, "Hierbij is \"c\" de afkorting voor constante en \"b\" de afkorting voor berekening.", true);
            HtmlHelper.AddTekst(div, "Als dit zo is wordt - indien mogelijk - een van de volgende substituties uitgevoerd.", true);
            HtmlHelper.AddLineBreak(div);

            // The substitution table sits between the prefix explanation and the random-value
            // example that uses its b|r| form.
            WriteConstantenTabel(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            var voorbR = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(voorbR, "Voorbeeld: berekening van randomwaarde:");
            // b|r|0|1 matches the b|r|<min>|<max> row of the table, with min 0 and max 1, which
            // gives the range stated in the next sentence.
            HtmlHelper.AddCode(voorbR, @"
    <Animatie StartTijd=""b|r|0|1"" />
");
            HtmlHelper.AddTekst(voorbR, "De starttijd van de animatie krijgt hier een random waarde tussen 0 (inclusief) en 1 (exclusief).", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Merk op: i.t.t. constanten hoeft bij een berekeningen geen definitie op rootniveau toegevoegd te worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Schermafgeleiden.", true);
            HtmlHelper.AddTekst(div, "Een belangrijke toepassing van de berekening is het werken met scherm-afgeleiden.", true);
            HtmlHelper.AddTekst(div, "Een schermafgeleide is een waarde die van de schermdimensies is afgeleid.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Voorbeelden zijn:", true);
            // Each list item is a tab followed by a text piece that passes true. Going by the
            // text, 50W is half the screen width and 12.8H is 12.8 percent of the screen height.
            AddTab(div, 1); HtmlHelper.AddTekst(div, "W = 1 X de schermbreedte. ", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "50W = 50 procent van de schermbreedte.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "H = 1 X de schermhoogte.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "12.8H = 12.8 procent van de schermhoogte.", true);
            HtmlHelper.AddLineBreak(div);

            var voorbS = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(voorbS, "Voorbeeld: berekening met schermafgeleiden:");
            // The snippet b|hw|25W follows the b|hw|<value> row of the table. 25W is 25 percent of
            // the width, which is the quarter named in the next line.
            HtmlHelper.VbCode(voorbS, @"
    <Voorwerp CenterX=""b|hw|25W""/>
");
            HtmlHelper.AddTekst(voorbS, "Hier wordt de x-coordinaat van het voorwerp op een kwart van de schermbreedte gezet.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            

            HtmlHelper.AddTekst(div, "Merk op: ", true);

            HtmlHelper.AddTekst(div, "Berekeningen met schermafgeleiden doen sterk denken aan de HW-notaties van de datatypen: ");
            // Links to the three data types whose own HW notation the text contrasts with the
            // attribute-generic b|hw| calculation. The links are joined by ", " and " en " text
            // pieces without the closing flag and closed by the "." piece.
            AddLinkToDataType(div, "Coordinaat", enumAttType.Coordinaat);
            HtmlHelper.AddTekst(div, ", ");
            AddLinkToDataType(div, "Size", enumAttType.Size);
            HtmlHelper.AddTekst(div, " en ");
            AddLinkToDataType(div, "InterneMaat", enumAttType.InterneMaat);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Dit is echter niet het geval! De een is een attribuut generieke berekening en de ander een attribuuttype specifieke verwerking.", true);

            // The tip goes into the container returned by AdvStart, so its title, type list and
            // closing sentence are grouped there, while the trailing breaks go to div.
            var tip = HtmlHelper.AdvStart(div);
            HtmlHelper.AddBoldTekst(tip, "Tip:", true);
            HtmlHelper.AddLineBreak(tip);
            HtmlHelper.AddTekst(tip, "Het gebruik van expressies als '10W' is beperkt tot attributen van het type: ", true);
            AddTab(tip, 1); HtmlHelper.AddTekst(tip, "*) Coordinaat", true);
            AddTab(tip, 1); HtmlHelper.AddTekst(tip, "*) Size", true);
            AddTab(tip, 1); HtmlHelper.AddTekst(tip, "*) InterneMaat", true);
            HtmlHelper.AddLineBreak(tip);
            HtmlHelper.AddTekst(tip, "De iets complexere expressie 'b|hw|10W' kan op ALLE (!) attributen gebruikt worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
        /// <summary>
        /// Builds a two-column table under div: first a header row tinted light blue through a
        /// bgcolor attribute set directly on the row element, then one row per expression form via
        /// WriteConstantenTabelRegel. Rows appear in call order, so c|&lt;key&gt; comes first,
        /// followed by the three b| forms.
        /// </summary>
        static void WriteConstantenTabel(XmlElement div)
        {
            XmlElement tabel = HtmlHelper.AddTable(div);

            XmlElement tr = HtmlHelper.AddTableRow(tabel);
            tr.SetAttribute("bgcolor", "#ADD8E6");

            HtmlHelper.AddTableHeader(tr, "Constante definitie:");
            HtmlHelper.AddTableHeader(tr, "Uitleg:");
            WriteConstantenTabelRegel(tabel, "c|<key>", "substitutie van constante.");
            // The b|r| row and the b|hw|<min>|<max> row share the same explanation; their
            // expressions differ only in the second segment.
            WriteConstantenTabelRegel(tabel, "b|r|<min>|<max>", "Substitutie van berekende: \"randomwaarde\". (Bij min en max kunnen scherm-afgeleiden gebruikt worden.)");
            WriteConstantenTabelRegel(tabel, "b|hw|<value>", "Substitutie van berekende scherm-afgeleide.");
            WriteConstantenTabelRegel(tabel, "b|hw|<min>|<max>", "Substitutie van berekende \"randomwaarde\". (Bij min en max kunnen scherm-afgeleiden gebruikt worden.)");
        }
        /// <summary>
        /// Adds one data row to tabel with two cells: expr in the first and uitleg in the second,
        /// matching the column order of the header row written by WriteConstantenTabel. Both are
        /// written as text without the line-break flag.
        /// </summary>
        static void WriteConstantenTabelRegel(XmlElement tabel, string expr, string uitleg)
        {
            var  tr = HtmlHelper.AddTableRow(tabel);

            var tc = HtmlHelper.AddTableCell(tr);
            HtmlHelper.AddTekst(tc, expr);

            tc = HtmlHelper.AddTableCell(tr);
            HtmlHelper.AddTekst(tc, uitleg);
        }
        #region host sectie dataTypen

        /// <summary>
        /// Writes the introductory section on attribute data types: a link to the alphabetical
        /// overview section, then a three-item list linking to the schema, check and documentation
        /// paragraphs.
        /// </summary>
        public static void WriteSectieAttDataType(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "Elk attribuut in de configfile heeft een (custom) datatype.", true);
            HtmlHelper.AddTekst(div, "Een alfabetische lijst van alle datatypen vind je in dit ");
            AddLinkToSectie(div, "overzicht", enumMetaSectie.OverzichtDataTypes );
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De config-file biedt uitgebreide configuratie mogelijkheden.", true);
            HtmlHelper.AddTekst(div, "De prijs voor deze flexibiliteit is complexiteit.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Deze complexiteit wordt deels ondervangen door het beperken en ondersteunen van de verschillende attribuutwaarden in de config-file door het gebruik van datatypen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De attribuut datatypen maken het o.a. mogelijk om: ", true);

            // Each list item is built as a tab, opening text, an inline paragraph link and closing
            // text with the flag. The three items differ only in their text and their
            // enumMetaParTools value.
            AddTab(div, 1);  HtmlHelper.AddTekst(div, "*) Een ");
            AddLinkToParagraaf(div, "xml-schema", enumMetaParTools.Schema);
            HtmlHelper.AddTekst(div, " voor de config-file te genereren.", true);

            AddTab(div, 1);  HtmlHelper.AddTekst(div, "*) Een geautomatiseerde ");
            AddLinkToParagraaf(div, "controle", enumMetaParTools.Check);
            HtmlHelper.AddTekst(div, " op de config-file uit te voeren.", true);

            AddTab(div, 1);  HtmlHelper.AddTekst(div, "*) Een gedetailleerde ");
            AddLinkToParagraaf(div, "beschrijving", enumMetaParTools.Documentatie);
            HtmlHelper.AddTekst(div, " van de config samen te stellen.", true);

            HtmlHelper.AddLineBreak(div);
        }
        /// <summary>
        /// Writes the section on FontName attributes. It first collects into the list l the
        /// attributes in appInfo.ConfigRoot whose type is FontName. It then explains font names,
        /// the check and its false positives, the two ways to provide a font that is not installed,
        /// and the FontFile definition rules. The collected attributes are listed last.
        /// </summary>
        private static void WriteSectieAttFontCall(XmlElement parent, MetaAppInfo appInfo)
        {

            var l = new List<MetaAtribNode>();
            // The list is filled before any output is written, and it is only read by
            // WriteUseLocaties at the end of the method.
            LeesAttribsFromDataType(l, appInfo.ConfigRoot, enumAttType.FontName);

            var div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "Is een attribuut van het datatype ");
            // The link text is the enum member name produced by ToString, so renaming
            // enumAttType.FontName changes the text shown in the document.
            AddLinkToDataType(div, enumAttType.FontName.ToString(), enumAttType.FontName);
            HtmlHelper.AddTekst(div, " dan moet deze gevuld worden met de naam van het te gebruiken font.", true);

            HtmlHelper.AddTekst(div, "Dit is de 'font family name', eventueel gevolgd door een spatie en een 'type face name'.", true);
            HtmlHelper.AddLineBreak (div);

            HtmlHelper.AddTekst(div, "De ");
            AddLinkToParagraaf(div, "check-functionaliteit", enumMetaParTools.Check);
            HtmlHelper.AddTekst(div, " controleert of de ingevoerde fontnamen correct zijn.", true);
            HtmlHelper.AddTekst(div, "Let op: deze controle kan false positives genereren.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dit is bijvoorbeeld het geval in de volgende situatie: ", true);

            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "- Het font bij installatie van de app op de tafel geinstalleerd wordt", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "- De check op een computer wordt uitgevoerd waar dit font niet geinstalleerd is.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Er zijn twee manieren om een font dat (nog) niet geinstalleerd is te gebruiken:", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "1) Installeer het font.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "2) Plaats de fontfile in de resource-map en definieer het font m.b.v. de config-node ");
            AddLinkToNode(div, "FontFile", "ndFontLoader");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            // Lib.Kootjes is applied to the attribute name Bestand and its result is concatenated
            // into the sentence; the same is done for Naam further down.
            HtmlHelper.AddTekst(div, "Als de font in de config gedefinieerd wordt, dan moet de bestandsnaam van de fontfile opgegeven worden in het attribuut " + Lib.Kootjes("Bestand") + ".", true);
            HtmlHelper.AddTekst(div, "Bovendien moet het font-bestand in de ");
            // AddLinkToParagraaf is called here with a value from enumMetaParFileSystem rather
            // than enumMetaParTools, pointing at the resource-folder paragraph.
            AddLinkToParagraaf(div, "resource-folder", enumMetaParFileSystem.ResourceFolder);
            HtmlHelper.AddTekst(div, " worden opgenomen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De default locatie voor font bestanden is de root van de resource folder.", true);
            HtmlHelper.AddTekst(div, "Font bestanden mogen in een subdirectory van deze folder gezet worden. Dit zorgt ervoor dat het font-bestand wordt ingepakt.", true);
            HtmlHelper.AddTekst(div, "In dat geval moet het attribuut " + Lib.Kootjes("Bestand") + " gevuld worden met het relatief pad i.p.v. alleen de filenaam.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Verder moet de fontfamily - en eventueel facetype - gedefinieerd worden in het attribuut " + Lib.Kootjes("Naam") + " van de definitie.", true);
            HtmlHelper.AddBoldItalicTekst(div, "Let op: voor elke facetype dat gebruikt wordt moet een " + "FontFile".ToString() + "-definitie aangemaakt worden!", true);
            HtmlHelper.AddTekst(div, "Bovendien geldt: de namen 'fontfamily + facetype' zijn case-sensitive!", true);
            HtmlHelper.AddLineBreak(div);

            // The face-type tip is grouped in the AdvStart container ae. Its five-step list ends
            // with an inline link to the check paragraph, and its closing sentence says the log of
            // that check lists the font families and face types.
            var ae = HtmlHelper.AdvStart(div);
            HtmlHelper.AddBoldTekst(ae, "Facetypes in een font-bestand", true);
            HtmlHelper.AddLineBreak(ae);
            HtmlHelper.AddTekst(ae, "Op de volgende manier kunnen snel de font families plus de face types in een font-bestand achterhaald worden.", true);
            HtmlHelper.AddTekst(ae, "Let op: het gaat hier om de font families en face types die in ieder geval door de applicatie herkend worden.", true);
            HtmlHelper.AddLineBreak(ae);
            AddTab(ae, 1); HtmlHelper.AddTekst(ae, "*) Plaats het font-bestand in de resource directory.", true);
            AddTab(ae, 1); HtmlHelper.AddTekst(ae, "*) Maak in de config een FontFile-definitie.", true);
            AddTab(ae, 1); HtmlHelper.AddTekst(ae, "*) Zorg ervoor dat de bestandsnaam / relatieve pad naar het font-bestand klopt.", true);
            AddTab(ae, 1); HtmlHelper.AddTekst(ae, "*) Laat de naam in de definitie leeg, of gebruik een dummy naam.", true);
            AddTab(ae, 1); HtmlHelper.AddTekst(ae, "*) Draai een ");
            AddLinkToParagraaf(ae, "check", enumMetaParTools.Check                 );
            HtmlHelper.AddTekst(ae, " over de config file.", true);
            HtmlHelper.AddLineBreak(ae);
            HtmlHelper.AddTekst(ae, "In het eerste gedeelte van de log wordt nu een inventarisatie van het font-bestand gegeven.", true);

            // appInfo.WerkNaam names the app in the sentence that introduces the FontName
            // attributes collected at the start of the method; WriteUseLocaties then writes the
            // entries of l under div.
            HtmlHelper.AddTekst(div, "Bij het " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype FontNaam:", true);
            WriteUseLocaties(div, l);
            HtmlHelper.AddLineBreak(div);
        }
        /// <summary>
        /// Writes the section on GeluidCode attributes along the same lines as the font section. It
        /// collects the attributes of that type from appInfo.ConfigRoot, explains where sounds are
        /// defined and what triggers them, and lists the collected attributes. It then describes
        /// the four main sounds set on ndHerhaling and links to the level phases section.
        /// </summary>
        private static void WriteSectieAttGeluidCall(XmlElement parent, MetaAppInfo appInfo)
        {
            var l = new List<MetaAtribNode>();
            LeesAttribsFromDataType(l, appInfo.ConfigRoot, enumAttType.GeluidCode);

            var div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "Attributen van het datatype ");
            AddLinkToDataType(div, enumAttType.GeluidCode.ToString(), enumAttType.GeluidCode );
            HtmlHelper.AddTekst(div, " definieren een geluid dat afgespeeld moet worden.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De ");
            AddLinkToSectie(div, "defintie", enumMetaSectie.Geluiden);
            HtmlHelper.AddTekst(div, " van het geluid wordt op ");
            AddLinkToSectie(div, "rootniveau", enumMetaSectie.Scope);
            HtmlHelper.AddTekst(div, " gedefinieerd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De gebeurtenis die maakt dat het geluid wordt afgespeeld, is bepaald in de programma logica.", true);
            HtmlHelper.AddTekst(div, "De naam van het attribuut is vaak afgeleid van deze gebeurtenis. De documentatie licht deze verder toe.", true);
            HtmlHelper.AddLineBreak(div);

            // Here the usage list follows two line breaks and sits in the middle of the section,
            // whereas in the font section it comes last.
            HtmlHelper.AddTekst(div, "Bij het " + appInfo.WerkNaam + " definieren de volgende attributen (de aanroep van) een geluid bij een gebeurtenis:", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            WriteUseLocaties(div, l);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Hoofdgeluiden.", true);
            HtmlHelper.AddTekst(div, "Ieder spel kent vier hoofdgeluiden. Welke dit zijn wordt op herhaling-niveau vastgelegd.", true);
            HtmlHelper.AddLineBreak(div);

            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) ");
            // Each main sound links to its own attribute of the ndHerhaling node by its exact
            // attribute name. All four items follow the same pattern of tab, bullet, link and
            // explanation with the flag.
            AddLinkToAttribuut(div, "Begin-animatie-geluid", "ndHerhaling", "BeginAnimatieGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt tijdens de beginanimatie.", true);

            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) ");
            AddLinkToAttribuut(div, "Achtergrond-geluid", "ndHerhaling", "AchtergrondGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt tijdens het spel (type = repeat!).", true);

            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) ");
            AddLinkToAttribuut(div, "Level-completed-geluid", "ndHerhaling", "LevelCompletedGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt, zodra level uitgespeeld is.", true);

            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) ");
            AddLinkToAttribuut(div, "Eind-animatie-geluid", "ndHerhaling", "EindAnimatieGeluidCode");
            HtmlHelper.AddTekst(div, " = Geluid dat gespeeld wordt tijdens de eindanimatie.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie hoofdstuk over ");
            AddLinkToSectie(div, "levelfases", enumMetaSectie.LevelFasen);
            HtmlHelper.AddTekst(div, " voor een beschrijving wanneer welk hoofdgeluid gespeeld wordt.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
        #endregion host sectie dataTypen

    }
}
