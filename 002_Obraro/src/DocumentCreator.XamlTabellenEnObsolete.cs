/*
 * Builds part of an HTML help document as an XML node tree. It covers the section on obsolete XAML
 * filling techniques, tables of comment commands and advantages, and small helpers for part
 * headings, indent markers and definition-location tables. Every method appends children to the
 * parent node it receives through HtmlHelper, so the order of the calls is the order of the
 * output. WriteSectieXamlObsolete drives the obsolete section and calls StartXamlObsoleteParagraaf
 * for each heading. WriteXamlObsoleteInhoud builds the matching table of contents from the same
 * anchor helper, the same _xamlObsoleteTitles lookup and the same "45.n" numbering.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;


namespace Obraro
{
    public static partial class DocumentCreator
    {

        /// <summary>
        /// Builds a two-column table with the headers "Voordeel" and "Toelichting" and three rows.
        /// In each row the second cell, returned by TabCol, collects extra lines of text. AddTab(c,
        /// 1) is placed before some lines to mark them as indented items; its returned element is
        /// not used, so the text becomes a sibling after the marker rather than its content.
        /// </summary>
        private static void WriteVoordelenHelpKnopXopEenRij(XmlNode div)
        {
            var tab = HtmlHelper.TabStart(div, "Voordeel", "Toelichting");

            var r = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(r, "Helpteksten makkelijk aanpasbaar.", true);
            var c = HtmlHelper.TabCol(r, "De helpteksten staan bij elkaar in de config i.p.v. verspreid over verschillende xaml-files.", true);
            // The text works through its own count: serial lengths 3, 4, 5 and 6 give 4 lengths,
            // and two variants times four lengths give 8 help texts.
            HtmlHelper.AddTekst(c, "Als de serielengtes varieren van 3 tot 6, dan zijn er 2X4=8 helpteksten.", true);
            HtmlHelper.AddTekst(c, "Zonder parameterisering zou dus 8X (voor elke tekst 1 ...) een xaml-file gemaakt moeten worden.", true);
            
            // Each new row reuses r and c, so later AddTekst calls go into the latest row's second
            // cell and not into earlier rows.
            r = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(r, "Logische nummering / organisatie van de teksten.", true);
            c = HtmlHelper.TabCol(r, "Elke variant heeft zijn eigen teller:", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "Teller 'helpA' voor variant A.", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "Teller 'helpB' voor variant B.", true);
            HtmlHelper.AddTekst(c, "De Serielengte is gekoppeld aan het veldnummer:", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "Het veld helpA[3] bevat de helptekst 'Variant A, serielengte 3'.", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "Het veld helpB[5] bevat de helptekst 'Variant B, serielengte 5'.", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "enz.", true);

            r = HtmlHelper.TabRij(tab);
            HtmlHelper.TabCol(r, "Parameterisering van 'complexe' code", true);
            c = HtmlHelper.TabCol(r, "De complexe stukken hoeven niet herhaald te worden:", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "Er hoeft maar 1 PopUpImage gedefinieerd te worden.", true);
            AddTab(c, 1);
            HtmlHelper.AddTekst(c, "Er is maar 1 Xaml-bestand nodig.", true);


        }

        /// <summary>
        /// Writes a header row of two TabHd cells, then one row per comment command through
        /// WriteCommentCommandRij. The rows keep the order of the calls, so adding a command means
        /// adding a call at the place where it should appear.
        /// </summary>
        private static void WriteCommentCommandTabel(XmlNode parent)
        {
            var tab = HtmlHelper.TabStart(parent);
            var h = HtmlHelper.TabRij(tab);
            HtmlHelper.TabHd(h, "Commentaar commando:");
            HtmlHelper.TabHd(h, "Uitleg:");
            // Each call passes the command name, its parameter names in order and the explanation
            // text; WriteCommentCommandRij turns the name and parameters into a signature string.
            WriteCommentCommandRij(tab, "LoadImage", new string[] { "controlname", "path" }, "Lees op basis van het filepad \"path\" de afbeelding en vul de image waarvoor geldt: x:Name=\"controlname\".");
            WriteCommentCommandRij(tab, "Replace", new string[] { "token", "value" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de waarde \"value\".");
            WriteCommentCommandRij(tab, "ReplaceDefaultTeller", new string[] { "token" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de default teller. (= teller van het voorwerp, PopUpImage, etc.)");
            WriteCommentCommandRij(tab, "ReplaceExprResult", new string[] { "token", "expr" }, "De tekst \"expr\" wordt geinterpreteerd als een berekening met een integer uitkomst. Dit resultaat wordt op dezelfde manier verwerkt als bij \"Replace\".");
            WriteCommentCommandRij(tab, "ReplaceTeller", new string[] { "token", "tellerID" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de tellerwaarde gedefinieerd door het opgegeven tellerID (en eventuele veldindex).");
            WriteCommentCommandRij(tab, "ReplaceStartValue", new string[] { "token", "indexOfStartValue" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de startwaarde van de opgegeven (0-based) index.");
            WriteCommentCommandRij(tab, "SetPropValue", new string[] { "controlname", "propertyname", "propertyvalue" }, "De waarde \"propertyvalue\" wordt geschreven naar de property met de naam \"propertyname\" op het control waarvoor geldt: x:Name=\"controlname\".");

        }

        /// <summary>
        /// Builds the signature by joining the parameter names with "|" inside parentheses:
        /// "Replace" with { "token", "value" } becomes "Replace(token|value)", and an empty array
        /// gives "Replace()". The row holds exactly two cells, signature then explanation, which
        /// matches the two header cells written by WriteCommentCommandTabel.
        /// </summary>
        private static void WriteCommentCommandRij(XmlNode tabel, string commando, string[] pars, string uitleg)
        {
            var p = commando + "(" + string.Join("|", pars) + ")";
            var r = HtmlHelper.AddTableRow(tabel);
            var c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, p);
            var c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, uitleg);
        }

        /// <summary>
        /// Builds a two-column before/after comparison of control creation. A header row comes
        /// first, then two column definitions each given "50%", then one row per processing step.
        /// </summary>
        private static void WriteXamlCreatieTabel(XmlNode parent)
        {
            var tab = HtmlHelper.TabStart(parent);
            var h = HtmlHelper.TabRij(tab);
            HtmlHelper.TabHd(h, "VOOR versie 4.0:");
            HtmlHelper.TabHd(h, "NA versie 4.0:");

            // Both column definitions get the same width, so the "before" and "after" columns
            // split the table evenly.
            HtmlHelper.AddTableCol(tab, "50%");
            HtmlHelper.AddTableCol(tab, "50%");

            var r = HtmlHelper.AddTableRow(tab);
            var c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, "Lees xaml-bestand");
            var c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, "Lees xaml-bestand");
            r = HtmlHelper.AddTableRow(tab);
            c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, "Substituties.");
            c2 = HtmlHelper.AddTableCell(r);
            // The right cell gets two separate text additions, so the note in parentheses appears
            // as its own text after the main step.
            HtmlHelper.AddTekst(c2, "Substituties in commentaarblokken en code.", true);
            HtmlHelper.AddTekst(c2, "(Gebruik substituties in code wordt afgeraden)");

            r = HtmlHelper.AddTableRow(tab);
            c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, "Score commando's", true);
            c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, "Score commando's in code.", true);
            HtmlHelper.AddTekst(c2, "(Gebruik van score commando's in code wordt afgeraden)");

            r = HtmlHelper.AddTableRow(tab);
            c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, "Parsen.");
            c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, "Parsen.");


            // The last two rows describe steps that exist only in the right-hand column.
            r = HtmlHelper.AddTableRow(tab);
            c = HtmlHelper.AddTableCell(r);
            // The left cell is still created and filled with an empty string, so each row keeps
            // two cells and the right-hand text stays under the "after" header.
            HtmlHelper.AddTekst(c, "");
            c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, "Regelgewijze verwerking LOAD-blokken.", true);
            HtmlHelper.AddTekst(c2, "Per regel:", true);
            HtmlHelper.AddTekst(c2, "*) Score commando's.", true);
            HtmlHelper.AddTekst(c2, "*) Commentaar commando's", true);


            r = HtmlHelper.AddTableRow(tab);
            c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, "");
            c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, "Regelgewijze verwerking UPDATE-blokken.", true);
            HtmlHelper.AddTekst(c2, "Per regel:", true);
            HtmlHelper.AddTekst(c2, "*) Score commando's.", true);
            HtmlHelper.AddTekst(c2, "*) Commentaar commando's", true);
        }

        /// <summary>
        /// Builds the before/after table for control updates with a single data row. Each cell
        /// describes two cases, with and without a cs-file, separated by AddLineBreak.
        /// </summary>
        private static void WriteXamlUpdateTabel(XmlNode parent)
        {
            var tab = HtmlHelper.TabStart(parent);          
            var h = HtmlHelper.TabRij(tab);
            HtmlHelper.TabHd(h, "VOOR versie 4.0:");
            HtmlHelper.TabHd(h, "NA versie 4.0:");
            var r = HtmlHelper.AddTableRow(tab);

            var c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, "cs-bestand aanwezig:", true);
            HtmlHelper.AddTekst(c, "=> tellermapping.", true);
            HtmlHelper.AddLineBreak(c);
            HtmlHelper.AddTekst(c, "Geen cs-bestand:", true);
            HtmlHelper.AddTekst(c, "=> Control opnieuw creeren.", true);
            HtmlHelper.AddTekst(c, "(inclusief substituties en score commando's)", true);
            // The right cell repeats the cs-file case from the left cell and then lists the
            // numbered steps for the case without a cs-file.
            var c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, "cs-bestand aanwezig:", true);
            HtmlHelper.AddTekst(c2, "=> tellermapping.", true);
            HtmlHelper.AddLineBreak(c2);
            HtmlHelper.AddTekst(c2, "Geen cs-bestand:", true);
            HtmlHelper.AddTekst(c2, "=>", true);
            HtmlHelper.AddTekst(c2, "1. Substittuties in UPDATE-blokken.", true);
            HtmlHelper.AddTekst(c2, "2. Regelgewijze verwerking UPDATE-blokken.", true);
            HtmlHelper.AddTekst(c2, "Per regel:", true);
            HtmlHelper.AddTekst(c2, "*) Score commando's.", true);
            HtmlHelper.AddTekst(c2, "*) Commentaar commando's", true);
        }

        /// <summary>
        /// Writes a warning block, created by WrsStart, that holds a bold "Obsolete!" label
        /// followed by two lines of explanation. WriteSectieXamlObsolete calls it right after the
        /// CsBestanden heading.
        /// </summary>
        private static void AddXamlTechniekObsolete(XmlElement div)
        {
            var blok = HtmlHelper.WrsStart(div);
            HtmlHelper.AddBoldTekst(blok, "Obsolete!", true);
            HtmlHelper.AddLineBreak(blok);
            HtmlHelper.AddTekst(blok, "Het gebruik van de hier beschreven technieken wordt afgeraden.", true);
            HtmlHelper.AddTekst(blok, "Deze uitleg dient enkel om oude vullingen / configuraties te kunnen begrijpen.", true);
        }

        /// <summary>
        /// Writes the anchor point and then an H3 heading for one paragraph of the obsolete
        /// section. The anchor is written first so that links from the table of contents land on
        /// the heading.
        /// </summary>
        private static void StartXamlObsoleteParagraaf(XmlNode parent, enumMetaXamlObsoleteParagraaf paragraaf)
        {
            string ankerNaam = GetAnchorParagraaf(paragraaf);
            string titel = _xamlObsoleteTitles[paragraaf];
            // The heading number comes from the enum's underlying value plus one: a member with
            // value 0 gives "45.1 " followed by its title, and value 3 gives "45.4 ".
            // WriteXamlObsoleteInhoud uses the same formula, so both places must change together
            // or the contents will stop matching the headings.
            string kop = "45." + ((int)paragraaf + 1).ToString() + " " + titel;
            HtmlHelper.AddAncherPoint(parent, ankerNaam);
            HtmlHelper.AddHeaderTekst(parent, "H3", kop);
        }

        /// <summary>
        /// Writes the table of contents for the obsolete section as one link per enum member. Each
        /// entry is placed inside its own tab3 element returned by AddTab, and the link text is
        /// built exactly as in StartXamlObsoleteParagraaf.
        /// </summary>
        private static void WriteXamlObsoleteInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            // Enum.GetValues returns the members sorted by value, so the entries follow the
            // heading numbers even if the enum declares its members in a different order.
            foreach (enumMetaXamlObsoleteParagraaf paragraaf in Enum.GetValues(typeof(enumMetaXamlObsoleteParagraaf)))
            {
                var tab = AddTab(div, 3);
                string ankerNaam = GetAnchorParagraaf(paragraaf);
                string kop = "45." + ((int)paragraaf + 1).ToString() + " " + _xamlObsoleteTitles[paragraaf];
                HtmlHelper.AddAncherLink(tab, ankerNaam, kop);
                // The line break goes inside the tab element, after the link, so each entry ends
                // its own line.
                HtmlHelper.AddLineBreak(tab);
            }
        }

        /// <summary>
        /// Writes the full obsolete section into one new div as four numbered paragraphs:
        /// introduction, filling, historical overview and cs-files. Text, links and tables are
        /// appended in code order, so moving a call moves that content in the page.
        /// </summary>
        private static void WriteSectieXamlObsolete(XmlNode parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            StartXamlObsoleteParagraaf(div, enumMetaXamlObsoleteParagraaf.Inleiding);
            HtmlHelper.AddTekst(div, "De hier beschreven toelichting is voor het maken van nieuwe vullingen niet van belang.", true);
            HtmlHelper.AddTekst(div, "Deze is alleen nodig voor het begrijpen van 'oude' vullingen.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            StartXamlObsoleteParagraaf(div, enumMetaXamlObsoleteParagraaf.Vullen);
            HtmlHelper.AddTekst(div, "Het gebruik van xaml-controls is krachtig omdat ze op basis van tellers, tellervelden, literals (startwaarden), score files etc. gevuld en opgemaakt kunnen worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit vullen is gebaseerd op twee basis principes: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Substituties: standaard 'token-waarde' vervanging VOOR PARSEN.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Control properties: Via C#-code properties van het geparste control een (nieuwe) waarde geven.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er zijn technieken ontwikkeld en gebruikt die vervangen moesten worden door betere.", true);
            HtmlHelper.AddTekst(div, "Belangrijkste redenen: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Performance.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Inpakken.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Complexiteit / realiseerbaarheid checkfunctionaliteit.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zie de ");
            // Cross-references use AddLinkToParagraaf with either paragraph enum, or
            // AddLinkToSectie for whole sections. Each link sits between two AddTekst calls so it
            // reads as part of one sentence.
            AddLinkToParagraaf(div, "geschiedenis", enumMetaXamlObsoleteParagraaf.HistorischOverzicht);
            HtmlHelper.AddTekst(div, " voor een toelichting.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De aanbevolen techniek voor vullen van Xaml-controls is het gebruik van ");
            // This link points to a paragraph of the non-obsolete XAML enum, so its target is
            // outside the four paragraphs written here.
            AddLinkToParagraaf(div, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Deze vervangt het gebruik van ");
            AddLinkToParagraaf(div, "c# bestanden", enumMetaXamlObsoleteParagraaf.CsBestanden);
            HtmlHelper.AddTekst(div, ", en het gebruik van ");
            AddLinkToSectie(div, "score commando's", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(div, " embedded in de xaml-code.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Let op: het gebruik van score commando's embedded in de commentaar commando's voor het lezen en schrijven van score files is WEL helemaal ok.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            StartXamlObsoleteParagraaf(div, enumMetaXamlObsoleteParagraaf.HistorischOverzicht);
            HtmlHelper.AddTekst(div, "Het gebruik van Xaml maakt de applicatie flexibel, maar heeft ook nadelen op vlak van performance, inpakken en checken van de applicatie.", true);
            HtmlHelper.AddTekst(div, "Daarom zijn er in het verleden technieken gebruikt, waarvoor betere alternatieven ontwikkeld zijn.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Alle verbeteringen komen hierop neer:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Parsen van Xaml-code is duur en moet beperkt worden tot (eenmalige) control creatie.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Substituties direct in de xaml-code wordt daarom afgeraden en niet meer ondersteund. (vanaf versie 4.0)", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Voor bestandspaden in xaml-code moet een alternatief gezocht worden, op het moment dat resources inpakt worden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Het gebruik van Commentaar-commando's lost deze problemen op en is daarom de geadviseerde techniek boven het gebruik van embedded socre-commando's in Xaml-code en cs-bestanden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Commentaar commando's zijn nieuw in versie 4.0.", true);
            HtmlHelper.AddTekst(div, "Voor versie 4.0 werd de xaml-code VOOR het parsen d.m.v. substituties en ");
            AddLinkToSectie(div, "score commando's", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(div, " aangepast.", true);
            HtmlHelper.AddTekst(div, "Het gebruik van embedded substituties en score-commando's in de xaml-code(!) is vanaf versie 4.0 afgeraden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Bovendien mag/kan deze techniek in een aantal gevallen niet meer gebruikt worden. Denk aan inpakken van resources.", true);
            HtmlHelper.AddTekst(div, "De tussenoplossing ");
            // This link is built directly from GetAnchorParagraaf with AddAncherLink, which gives
            // the same anchor that StartXamlObsoleteParagraaf writes for the CsBestanden heading.
            HtmlHelper.AddAncherLink(div, GetAnchorParagraaf(enumMetaXamlObsoleteParagraaf.CsBestanden), "cs-bestanden");
            HtmlHelper.AddTekst(div, " gebruiken, wordt niet aangemoedigd, omdat het gebruik van commentaar-commando's meer voordelen heeft. ", true);
            HtmlHelper.AddTekst(div, "Hierbij moet vooral gedacht worden aan eenvoud en de check-functionaliteit.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Control creatie.", true);
            // Each comparison table follows its own bold caption and is appended into the same
            // div, between line breaks.
            WriteXamlCreatieTabel(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Control update.", true);
            WriteXamlUpdateTabel(div);
            HtmlHelper.AddLineBreak(div);

            StartXamlObsoleteParagraaf(div, enumMetaXamlObsoleteParagraaf.CsBestanden);
            // The CsBestanden paragraph opens with the warning block before any explanation.
            AddXamlTechniekObsolete(div);
            HtmlHelper.AddTekst(div, "Een cs-bestand is een c# code bestand naast een xaml-bestand met dezelfde naam (en extensie '.cs').", true);
            HtmlHelper.AddTekst(div, "Deze bestanden definieren een zo genoemde: \"Fill\"-functie. Deze functie wordt door de applicatie na iedere teller-update uitgevoerd. Het resultaat wordt gebruikt om het xaml-control te updaten.", true);
            HtmlHelper.AddTekst(div, "De mogelijkheid om cs-bestanden te gebruiken is in de eerste plaats toegevoegd om teller-waarden op een efficiente manier zichtbaar te maken op een xaml-control.", true);
            HtmlHelper.AddTekst(div, "Het bestaande alternatief: \"code updaten met tellerwijzigingen => control parsen\" was te duur.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Syntax cs-bestanden:", true);
            HtmlHelper.AddTekst(div, "Het cs-bestand definieert een of meer van de volgende mappings/afbeeldingen:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Tellerwaarde 'naar' <Control>.<Attribuut>", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "cs-bestanden bevatten de functie die deze mapping beschrijft.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The example block created by VbStart holds a title and three code samples: the XAML
            // control, its companion C# file and the object definition. Each sample goes into vb,
            // not div, so they all stay inside the example block.
            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: Tijdklok m.b.v. cs-file.");
            HtmlHelper.AddLineBreak(vb);
            HtmlHelper.AddTekst(vb, "De xaml-code in het bestand: tijd.xaml:", true);
            // The XAML sample names an Image "ctrl01" and a TextBlock "label2"; "label2" is the
            // element name that the C# sample targets.
            HtmlHelper.VbCode(vb, "\r\n    <?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n    <Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" Width=\"120\" Height=\"80\">\r\n      <Grid>\r\n        <Image x:Name=\"ctrl01\" Width=\"120\" Height=\"80\" />\r\n        <Grid Width=\"124\" Height=\"64\" Background=\"#60000000\"></Grid>\r\n        <Border BorderBrush=\"#404040\" BorderThickness=\"1\" CornerRadius=\"8\">\r\n          <TextBlock x:Name=\"label2\" HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" Foreground=\"Red\" FontFamily=\"Courier New\" FontSize=\"60\" FontWeight=\"Bold\" TextAlignment=\"Center\">\r\n            <TextBlock.Effect>\r\n              <DropShadowEffect BlurRadius=\"10\" ShadowDepth=\"1\" Color=\"Red\" />\r\n            </TextBlock.Effect>\r\n          </TextBlock>\r\n        </Border>\r\n      </Grid>\r\n    </Canvas>\r\n");
            HtmlHelper.AddLineBreak(vb);
            HtmlHelper.AddTekst(vb, "De c#-code in het bestand: tijd.cs:", true);
            // The C# sample's GetMappings returns a list of {element, property, value} string
            // triples. Its GetTeller lower-cases the counter id before the lookup, so
            // SetValue(result, "label2", "Text", tellers, "LevelTijd", 0) looks up "leveltijd",
            // uses 0 when that key is missing, and adds { "label2", "Text", value.ToString() }.
            HtmlHelper.VbCode(vb, "\r\n        using System;\r\n        using System.Collections.Generic;\r\n        public static class ControlFiller\r\n        {  \r\n            // Hier staat de logica voor het wijzigen van de opmaak van een control. \r\n            // De defintie van het control staat in het bestand xaml-bestand met de gelijke naam. \r\n\r\n            // De wijziging van de opmaak wordt uitgevoerd door de functie GetMappings.     \r\n            // Alle overige functies zijn hulpfuncties. \r\n\r\n            // De input bestaat uit een dictionary van alle beschikbare tellers. \r\n            // D.w.z. alle tellers die in de config.xml en/of applicatie code gedefinieerd worden. \r\n\r\n            // De output bestaat uit een list van string-arrays. \r\n            // Elk element in de list bestaat uit een array van drie strings:     \r\n            //   <elementName>, <propertyName>, <Value>   \r\n\r\n            // Hierbij geldt: \r\n            //   elementName = naam van het subcontrol dat geupdate moet worden. \r\n            //   propertyName = naam van de property die geupdate moet worden. \r\n            //   value = string-waarde die aan de property toegekend moet worden. \r\n\r\n            // Voor het vullen van de output-list, dient de hulpfunctie SetValue.     \r\n            // Deze heeft een aantal overloads: \r\n    \r\n            public static List<string[]> GetMappings(Dictionary<string, int> tellers)\r\n            {\r\n                var result = new List<string[]>(); \r\n                // =======================================\r\n                //   START: user-code\r\n                // =======================================\r\n\r\n                SetValue(result, \"label2\", \"Text\", tellers, \"LevelTijd\", 0);\r\n        \r\n                // =======================================\r\n                //   EINDE: user-code\r\n                // =======================================\r\n                return result; \r\n            }\r\n\r\n            // =======================================\r\n            //   START: user-functies\r\n            // =======================================\r\n\r\n\r\n            // =======================================\r\n            //   EINDE: user-functies\r\n            // =======================================\r\n\r\n            private static void SetValue(List<string[]> lijst, string elementName, string propertyName, Dictionary<string,int> tellers, string tellerName, int defaultValue)\r\n            {\r\n                SetValue(lijst, elementName, propertyName, GetTeller(tellers, tellerName, defaultValue)); \r\n            }\r\n\r\n            private static void SetValue(List<string[]> lijst, string elementName, string propertyName, string value)\r\n            {\r\n                lijst.Add(new string[] { elementName, propertyName, value} ); \r\n            }\r\n\r\n            private static void SetValue(List<string[]> lijst, string elementName, string propertyName, int value)\r\n            {\r\n                SetValue(lijst, elementName, propertyName, value.ToString()); \r\n            }\r\n\r\n            private static int GetTeller(Dictionary<string, int> tellers, string id, int defaultValue)\r\n            {\r\n                string key = id.ToLower();\r\n                int result = defaultValue;\r\n                if (tellers.ContainsKey(key)) { result = tellers[key]; }\r\n                return result;\r\n            }\r\n        }\r\n\r\n");
            HtmlHelper.AddLineBreak(vb);
            HtmlHelper.AddTekst(vb, "De voorwerp definitie:", true);
            // The object definition ties the sample together: XamlControlFile names Tijd.xaml and
            // TellerSoort is LevelTijd, the same counter name the C# sample reads.
            HtmlHelper.VbCode(vb, "\r\n    <Voorwerp XamlControlFile=\"Tijd.xaml\" TellerSoort=\"LevelTijd\" TellerIsKlok=\"true\" KlokInterval=\"1000\" TellerStartWaarde=\"c|NumSec\" TellerStap=\"-1\" CenterX=\"512\" CenterY=\"384\" DeltaX=\"0\" DeltaY=\"0\" Orientatie=\"90\" Breedte=\"64\" Hoogte=\"64\" LaagIndex=\"100\" TellerMin=\"0\" Opacity=\"0.9\" Omlooptijd=\"30\" ZichtbaarheidsType=\"TotIsUitgespeeld\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />       \r\n");
            // These breaks are added to div, so they come after the example block and not inside
            // it.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Starts a new part: it creates the part container, sets an anchor named after the enum
        /// value inside it, and adds an h1 heading that wraps the part's title from _deelTitles in
        /// "=== ... ===".
        /// </summary>
        private static void WriteDeelStart(XmlElement parent, enumMetaDeel deel)
        {
            var d = HtmlHelper.DeelStart(parent);                                               // Start deel         

            
            string ankerNaam = GetAnchorNameFromDeel(deel);
            // The anchor is placed inside the new part container ahead of the heading, so links to
            // the part land at its top.
            HtmlHelper.AddAncherPoint(d, ankerNaam);
            var h1 = HtmlHelper.AddHeaderTekst(d, "h1", "=== " + _deelTitles[deel] + " ===");
        }

        /// <summary>
        /// Adds an element named "tab" plus the level, so level 1 gives &lt;tab1&gt; and level 3
        /// gives &lt;tab3&gt;. It returns the new element, so callers can either fill it, as the
        /// table of contents does, or use it as a marker before sibling text.
        /// </summary>
        public static XmlElement AddTab(XmlNode parent, int level = 1)
        {
            string naam = "tab" + level.ToString();
            return HtmlHelper.AddElement(parent, naam);
        }

        /// <summary>
        /// Resolves the config node from its key with GetFirstConfigNodeFromKey and passes it on to
        /// the overload that takes a MetaConfigNode, along with the same title and attribute name.
        /// </summary>
        private static void WriteAttribOptionTable(XmlElement parent, string waardeTitel, string nodeKey, string attribName, MetaAppInfo appInfo)
        {
            MetaConfigNode node = appInfo.GetFirstConfigNodeFromKey(nodeKey);
            WriteAttribOptionTable(parent, waardeTitel, node, attribName);
        }

        /// <summary>
        /// Writes a "Definitie Locatie:" table only when the list is non-null and has at least one
        /// node. A null or empty list writes nothing at all, not even a header.
        /// </summary>
        private static void WriteDefinitieLocaties(XmlElement parent, List<MetaConfigNode> lijst)
        {
            if (lijst != null && lijst.Count() > 0)
            {
                var tab = HtmlHelper.TabStart(parent);
                var h = HtmlHelper.TabRij(tab);
                HtmlHelper.TabHd(h, "Definitie Locatie:");
                // Adds one single-cell row per node in list order, and WriteLocation fills each
                // cell from its node.
                foreach (MetaConfigNode node in lijst)
                {
                    var r = HtmlHelper.TabRij(tab);
                    var c = HtmlHelper.AddTableCell(r);
                    WriteLocation(c, node);
                }
            }
        }
    }
}
