/*
 * Builds parts of an HTML help document as an XmlNode tree, here the section on older ways of
 * filling xaml controls, plus a few shared helpers for headings, indents and tables. Every method
 * appends children to the node it is given through HtmlHelper, so the order of calls is the order
 * in which content appears in the output. WriteSectieXamlObsolete is the driver: it writes the
 * Inleiding, Vullen, HistorischOverzicht and CsBestanden paragraphs in that order, and pulls in
 * the two comparison tables and a worked cs-file example. Paragraph headings and the table of
 * contents read titles from the shared _xamlObsoleteTitles map and anchor names from
 * GetAnchorParagraaf. Both number entries as "43." plus the enum value plus one, so a link's text
 * matches its heading and it lands on that heading's anchor.
 */
namespace Obraro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes a three-row table with a Voordeel column and a Toelichting column. In each row
        /// the first cell holds a short label and the second cell holds the explanation, built line
        /// by line into the cell that TabCol returns.
        /// </summary>
        private static void WriteVoordelenHelpKnopXopEenRij(XmlNode div)
        {
            // TabStart creates the table and its header cells from the titles passed in. Rows are
            // then added one TabRij call at a time, so the row order follows the order of these
            // blocks.
            var tabel = HtmlHelper.TabStart(div, "Voordeel", "Toelichting");

            var rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabCol(rij, "Helpteksten makkelijk aanpasbaar.", true);
            var cell = HtmlHelper.TabCol(rij, "De helpteksten staan bij elkaar in de config i.p.v. verspreid over verschillende xaml-files.", true);
            // The explanation is added to the cell returned by TabCol, so these extra lines appear
            // in the same table cell as the opening sentence rather than in a new row.
            HtmlHelper.AddTekst(cell, "Als de serielengtes varieren van 3 tot 6, dan zijn er 2X4=8 helpteksten.", true);
            HtmlHelper.AddTekst(cell, "Zonder parameterisering zou dus 8X (voor elke tekst 1 ...) een xaml-file gemaakt moeten worden.", true);


            // The rij and cell variables are reused. Each TabRij call appends a fresh row to the
            // same table, so reassigning does not overwrite the earlier row.
            rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabCol(rij, "Logische nummering / organisatie van de teksten.", true);
            cell = HtmlHelper.TabCol(rij, "Elke variant heeft zijn eigen teller:", true);
            // AddTab inserts a tab1 element into the cell just before the line it indents.
            // Swapping the two calls would indent the wrong line.
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "Teller 'helpA' voor variant A.", true);
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "Teller 'helpB' voor variant B.", true);
            HtmlHelper.AddTekst(cell, "De Serielengte is gekoppeld aan het veldnummer:", true);
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "Het veld helpA[3] bevat de helptekst 'Variant A, serielengte 3'.", true);
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "Het veld helpB[5] bevat de helptekst 'Variant B, serielengte 5'.", true);
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "enz.", true);


            rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabCol(rij, "Parameterisering van 'complexe' code", true);
            cell = HtmlHelper.TabCol(rij, "De complexe stukken hoeven niet herhaald te worden:", true);
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "Er hoeft maar 1 PopUpImage gedefinieerd te worden.", true);
            AddTab(cell, 1);
            HtmlHelper.AddTekst(cell, "Er is maar 1 Xaml-bestand nodig.", true);

            
        }

        /// <summary>
        /// Writes a header row and then one row per comment command. Each row shows the call syntax
        /// in the first cell and the explanation in the second. Rows appear in the order of the
        /// calls below, not sorted.
        /// </summary>
        private static void WriteCommentCommandTabel(XmlNode parent)
        {
            var tabel = HtmlHelper.TabStart(parent);

            var rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(rij, "Commentaar commando:");
            HtmlHelper.TabHd(rij, "Uitleg:");

            // The parameter names are passed as an array so WriteCommentCommandRij can join them
            // into the signature text. The number of names shown equals the array length, from one
            // to three here.
            WriteCommentCommandRij(tabel, "LoadImage", new string[] {"controlname", "path"}, "Lees op basis van het filepad \"path\" de afbeelding en vul de image waarvoor geldt: x:Name=\"controlname\".");
            WriteCommentCommandRij(tabel, "Replace", new string[] { "token", "value" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de waarde \"value\".");
            WriteCommentCommandRij(tabel, "ReplaceDefaultTeller", new string[] { "token" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de default teller. (= teller van het voorwerp, PopUpImage, etc.)");
            WriteCommentCommandRij(tabel, "ReplaceExprResult", new string[] { "token", "expr" }, "De tekst \"expr\" wordt geinterpreteerd als een berekening met een integer uitkomst. Dit resultaat wordt op dezelfde manier verwerkt als bij \"Replace\".");
            WriteCommentCommandRij(tabel, "ReplaceTeller", new string[] { "token", "tellerID" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de tellerwaarde gedefinieerd door het opgegeven tellerID (en eventuele veldindex).");
            WriteCommentCommandRij(tabel, "ReplaceStartValue", new string[] { "token", "indexOfStartValue" }, "Vervang in alle volgende regels van hetzelfde commentaarblok de tekst \"token\" door de startwaarde van de opgegeven (0-based) index.");
            WriteCommentCommandRij(tabel, "SetPropValue", new string[] { "controlname", "propertyname", "propertyvalue" }, "De waarde \"propertyvalue\" wordt geschreven naar de property met de naam \"propertyname\" op het control waarvoor geldt: x:Name=\"controlname\".");
        }

        /// <summary>
        /// Builds one table row with two cells. For example, "Replace" with {"token","value"}
        /// becomes "Replace(token|value)", a single name gives "ReplaceDefaultTeller(token)", and
        /// an empty array would give "Name()". Unlike the header row, it uses AddTableRow and
        /// AddTableCell.
        /// </summary>
        private static void WriteCommentCommandRij(XmlNode tabel, string commando, string[] pars, string uitleg)
        {
            // The char '|' is turned into a string so the String.Join(string, string[]) overload
            // can be used. Parameters are therefore separated by a pipe, not a comma.
            var parsString = commando + "(" + String.Join(('|').ToString(), pars) + ")";
            var r = HtmlHelper.AddTableRow(tabel);
            var c = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c, parsString);
            var c2 = HtmlHelper.AddTableCell(r);
            HtmlHelper.AddTekst(c2, uitleg);
        }


        /// <summary>
        /// Writes a before/after comparison of how a control is created. Each data row pairs a step
        /// from before version 4.0 in the left cell with the matching step after it in the right
        /// cell, in processing order from reading the file to handling the LOAD and UPDATE blocks.
        /// </summary>
        private static void WriteXamlCreatieTabel(XmlNode parent)
        {
            var tabel = HtmlHelper.TabStart(parent);

            var rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(rij, "VOOR versie 4.0:");
            HtmlHelper.TabHd(rij, "NA versie 4.0:");
            // Two column definitions, each 50% wide, give the before and after sides equal width.
            // The update table below does not set widths.
            HtmlHelper.AddTableCol(tabel, "50%");
            HtmlHelper.AddTableCol(tabel, "50%");


            var row = HtmlHelper.AddTableRow(tabel);
            var cell1 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell1, "Lees xaml-bestand");
            var cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "Lees xaml-bestand");

            row = HtmlHelper.AddTableRow(tabel);
            cell1 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell1, "Substituties.");
            cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "Substituties in commentaarblokken en code.", true);
            HtmlHelper.AddTekst(cell2, "(Gebruik substituties in code wordt afgeraden)");



            row = HtmlHelper.AddTableRow(tabel);
            cell1 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell1, "Score commando's", true);
            cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "Score commando's in code.", true);
            HtmlHelper.AddTekst(cell2, "(Gebruik van score commando's in code wordt afgeraden)");

            row = HtmlHelper.AddTableRow(tabel);
            cell1 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell1, "Parsen.");
            cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "Parsen.");


            row = HtmlHelper.AddTableRow(tabel);
            cell1 = HtmlHelper.AddTableCell(row);
            // The left cell is still created, holding empty text, for steps that exist only after
            // 4.0. This keeps the right-hand text in the second column.
            HtmlHelper.AddTekst(cell1, "");
            cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "Regelgewijze verwerking LOAD-blokken.", true);
            HtmlHelper.AddTekst(cell2, "Per regel:", true);
            HtmlHelper.AddTekst(cell2, "*) Score commando's.", true);
            HtmlHelper.AddTekst(cell2, "*) Commentaar commando's", true);

            row = HtmlHelper.AddTableRow(tabel);
            cell1 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell1, "");
            cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "Regelgewijze verwerking UPDATE-blokken.", true);
            HtmlHelper.AddTekst(cell2, "Per regel:", true);
            HtmlHelper.AddTekst(cell2, "*) Score commando's.", true);
            HtmlHelper.AddTekst(cell2, "*) Commentaar commando's", true);

        }

        /// <summary>
        /// Writes a before/after comparison of how a control is updated. It has a single data row,
        /// and each cell describes both branches: with a cs-file and without one.
        /// </summary>
        private static void WriteXamlUpdateTabel(XmlNode parent)
        {
            var tabel = HtmlHelper.TabStart(parent);

            var rij = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(rij, "VOOR versie 4.0:");
            HtmlHelper.TabHd(rij, "NA versie 4.0:");
 
            var row = HtmlHelper.AddTableRow(tabel);

            var cell1 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell1, "cs-bestand aanwezig:", true);
            HtmlHelper.AddTekst(cell1, "=> tellermapping.", true);
            // The line break separates the cs-file branch from the no-cs-file branch inside the
            // same cell.
            HtmlHelper.AddLineBreak(cell1);
            HtmlHelper.AddTekst(cell1, "Geen cs-bestand:", true);
            HtmlHelper.AddTekst(cell1, "=> Control opnieuw creeren.", true);
            HtmlHelper.AddTekst(cell1, "(inclusief substituties en score commando's)", true);

            var cell2 = HtmlHelper.AddTableCell(row);
            HtmlHelper.AddTekst(cell2, "cs-bestand aanwezig:", true);
            HtmlHelper.AddTekst(cell2, "=> tellermapping.", true);
            HtmlHelper.AddLineBreak(cell2);
            HtmlHelper.AddTekst(cell2, "Geen cs-bestand:", true);
            HtmlHelper.AddTekst(cell2, "=>", true);
            HtmlHelper.AddTekst(cell2, "1. Substittuties in UPDATE-blokken.", true);
            HtmlHelper.AddTekst(cell2, "2. Regelgewijze verwerking UPDATE-blokken.", true);
            HtmlHelper.AddTekst(cell2, "Per regel:", true);
            HtmlHelper.AddTekst(cell2, "*) Score commando's.", true);
            HtmlHelper.AddTekst(cell2, "*) Commentaar commando's", true);

        }



        /// <summary>
        /// Adds a warning block. WrsStart returns the wrapper element, and the bold "Obsolete!"
        /// line, the break and both sentences go inside that wrapper, not straight into div.
        /// </summary>
        private static void AddXamlTechniekObsolete (XmlElement div)
        {
            var wrs = HtmlHelper.WrsStart(div);
            HtmlHelper.AddBoldTekst(wrs, "Obsolete!", true);
            HtmlHelper.AddLineBreak(wrs);
            HtmlHelper.AddTekst(wrs, "Het gebruik van de hier beschreven technieken wordt afgeraden.", true);
            HtmlHelper.AddTekst(wrs, "Deze uitleg dient enkel om oude vullingen / configuraties te kunnen begrijpen.", true);

        }

        /// <summary>
        /// Starts a numbered subparagraph by placing an anchor point and then an H3 heading. For
        /// example, a paragraaf whose int value is 0 gets the heading "43.1 " plus its title, and
        /// value 2 gets "43.3 ". The title comes from _xamlObsoleteTitles, so that map needs an
        /// entry for every paragraph passed in.
        /// </summary>
        private static void StartXamlObsoleteParagraaf(XmlNode parent, enumMetaXamlObsoleteParagraaf paragraaf)
        {
            string anchorname = GetAnchorParagraaf(paragraaf);
            string tekst = _xamlObsoleteTitles[paragraaf];
            // The number prefix built here must match the one built in WriteXamlObsoleteInhoud, so
            // the table-of-contents text matches the heading it links to.
            string volledigeTekst = 43.ToString() + "." + ((int)paragraaf + 1).ToString() +  " " + tekst;
            // The anchor point comes before the heading, so a link to anchorname lands just above
            // the heading text.
            HtmlHelper.AddAncherPoint(parent, anchorname);
            var h3 = HtmlHelper.AddHeaderTekst(parent, "H3", volledigeTekst);
        }

        /// <summary>
        /// Writes a table of contents for the subparagraphs. Enum.GetValues returns the values
        /// sorted by their numeric value, so entries are listed in enum order, each with the same
        /// number and title as its heading.
        /// </summary>
        private static void WriteXamlObsoleteInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            foreach (enumMetaXamlObsoleteParagraaf p in Enum.GetValues(typeof(enumMetaXamlObsoleteParagraaf)))
            {
                // Each entry goes inside its own tab3 element, and its link and line break are
                // added to that element, not to div.
                var wrs = AddTab(div, 3);
                string anchorname = GetAnchorParagraaf(p);
                // The +1 makes the numbering one-based. An enum value of 1 is listed as "43.2 "
                // followed by its title.
                string tekst = 43.ToString() + "." + ((int)p + 1).ToString() + " " + _xamlObsoleteTitles[p];
                HtmlHelper.AddAncherLink(wrs, anchorname, tekst);
                HtmlHelper.AddLineBreak(wrs);
            }
        }




        /// <summary>
        /// Writes the whole section into a new div under parent. The four subparagraphs appear in a
        /// fixed order, each opened by StartXamlObsoleteParagraaf so its heading and anchor match
        /// the table of contents.
        /// </summary>
        private static void WriteSectieXamlObsolete(XmlNode parent, MetaAppInfo appInfo)
        {
            // div (Level0)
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
            // The sentence is split around the link. Only the closing part passes true, as the
            // full lines elsewhere do, so the link sits inline within the sentence.
            HtmlHelper.AddTekst(div, "Zie de ");
            AddLinkToParagraaf(div, "geschiedenis", enumMetaXamlObsoleteParagraaf.HistorischOverzicht);
            HtmlHelper.AddTekst(div, " voor een toelichting.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De aanbevolen techniek voor vullen van Xaml-controls is het gebruik van ");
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
            // This links with AddAncherLink and GetAnchorParagraaf directly, instead of through
            // AddLinkToParagraaf. It still targets the same anchor that StartXamlObsoleteParagraaf
            // places before the CsBestanden heading.
            HtmlHelper.AddAncherLink(div, GetAnchorParagraaf(enumMetaXamlObsoleteParagraaf.CsBestanden), "cs-bestanden");
            HtmlHelper.AddTekst(div, " gebruiken, wordt niet aangemoedigd, omdat het gebruik van commentaar-commando's meer voordelen heeft. ", true);
            HtmlHelper.AddTekst(div, "Hierbij moet vooral gedacht worden aan eenvoud en de check-functionaliteit.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The creation and update tables come after the history text, each under its own bold
            // caption.
            HtmlHelper.AddBoldTekst(div, "Control creatie.", true);
            WriteXamlCreatieTabel(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Control update.", true);
            WriteXamlUpdateTabel(div);
            HtmlHelper.AddLineBreak(div);


            // cs-file toelichting
            StartXamlObsoleteParagraaf(div, enumMetaXamlObsoleteParagraaf.CsBestanden);
            // The warning block comes straight after the CsBestanden heading, before any of its
            // explanation.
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

            // VbStart returns the example wrapper. The title, text and code blocks below go into
            // wrs, while the final line breaks are added to div so they fall after the example.
            XmlElement wrs = HtmlHelper.VbStart(div);

            HtmlHelper.VbTitle(wrs, "Voorbeeld: Tijdklok m.b.v. cs-file.");
            HtmlHelper.AddLineBreak(wrs);
            HtmlHelper.AddTekst(wrs, "De xaml-code in het bestand: tijd.xaml:", true);
            // In this verbatim string, each pair of doubled quotes becomes a single quote in the
            // output. The TextBlock named label2 is the element the cs example below writes to.
            HtmlHelper.VbCode(wrs, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""120"" Height=""80"">
      <Grid>
        <Image x:Name=""ctrl01"" Width=""120"" Height=""80"" />
        <Grid Width=""124"" Height=""64"" Background=""#60000000""></Grid>
        <Border BorderBrush=""#404040"" BorderThickness=""1"" CornerRadius=""8"">
          <TextBlock x:Name=""label2"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""Red"" FontFamily=""Courier New"" FontSize=""60"" FontWeight=""Bold"" TextAlignment=""Center"">
            <TextBlock.Effect>
              <DropShadowEffect BlurRadius=""10"" ShadowDepth=""1"" Color=""Red"" />
            </TextBlock.Effect>
          </TextBlock>
        </Border>
      </Grid>
    </Canvas>
");

            HtmlHelper.AddLineBreak(wrs);
            HtmlHelper.AddTekst(wrs, "De c#-code in het bestand: tijd.cs:", true);
            // The embedded C# is shown as text only and is not run here. As a trace:
            // SetValue(result, "label2", "Text", tellers, "LevelTijd", 0) lowercases the name to
            // "leveltijd", reads it from tellers or falls back to 0, and adds
            // {"label2","Text","30"} when that teller holds 30.
            HtmlHelper.VbCode(wrs, @"
        using System;
        using System.Collections.Generic;
        public static class ControlFiller
        {  
            // Hier staat de logica voor het wijzigen van de opmaak van een control. 
            // De defintie van het control staat in het bestand xaml-bestand met de gelijke naam. 

            // De wijziging van de opmaak wordt uitgevoerd door de functie GetMappings.     
            // Alle overige functies zijn hulpfuncties. 

            // De input bestaat uit een dictionary van alle beschikbare tellers. 
            // D.w.z. alle tellers die in de config.xml en/of applicatie code gedefinieerd worden. 

            // De output bestaat uit een list van string-arrays. 
            // Elk element in de list bestaat uit een array van drie strings:     
            //   <elementName>, <propertyName>, <Value>   

            // Hierbij geldt: 
            //   elementName = naam van het subcontrol dat geupdate moet worden. 
            //   propertyName = naam van de property die geupdate moet worden. 
            //   value = string-waarde die aan de property toegekend moet worden. 

            // Voor het vullen van de output-list, dient de hulpfunctie SetValue.     
            // Deze heeft een aantal overloads: 
    
            public static List<string[]> GetMappings(Dictionary<string, int> tellers)
            {
                var result = new List<string[]>(); 
                // =======================================
                //   START: user-code
                // =======================================

                SetValue(result, ""label2"", ""Text"", tellers, ""LevelTijd"", 0);
        
                // =======================================
                //   EINDE: user-code
                // =======================================
                return result; 
            }

            // =======================================
            //   START: user-functies
            // =======================================


            // =======================================
            //   EINDE: user-functies
            // =======================================

            private static void SetValue(List<string[]> lijst, string elementName, string propertyName, Dictionary<string,int> tellers, string tellerName, int defaultValue)
            {
                SetValue(lijst, elementName, propertyName, GetTeller(tellers, tellerName, defaultValue)); 
            }

            private static void SetValue(List<string[]> lijst, string elementName, string propertyName, string value)
            {
                lijst.Add(new string[] { elementName, propertyName, value} ); 
            }

            private static void SetValue(List<string[]> lijst, string elementName, string propertyName, int value)
            {
                SetValue(lijst, elementName, propertyName, value.ToString()); 
            }

            private static int GetTeller(Dictionary<string, int> tellers, string id, int defaultValue)
            {
                string key = id.ToLower();
                int result = defaultValue;
                if (tellers.ContainsKey(key)) { result = tellers[key]; }
                return result;
            }
        }

");

            HtmlHelper.AddLineBreak(wrs);
            HtmlHelper.AddTekst(wrs, "De voorwerp definitie:", true);
            // The example Voorwerp ties the parts together. XamlControlFile names the xaml shown
            // above, and TellerSoort names LevelTijd, the teller the cs example reads.
            HtmlHelper.VbCode(wrs, @"
    <Voorwerp XamlControlFile=""Tijd.xaml"" TellerSoort=""LevelTijd"" TellerIsKlok=""true"" KlokInterval=""1000"" TellerStartWaarde=""c|NumSec"" TellerStap=""-1"" CenterX=""512"" CenterY=""384"" DeltaX=""0"" DeltaY=""0"" Orientatie=""90"" Breedte=""64"" Hoogte=""64"" LaagIndex=""100"" TellerMin=""0"" Opacity=""0.9"" Omlooptijd=""30"" ZichtbaarheidsType=""TotIsUitgespeeld"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel"" />       
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

        }


        /// <summary>
        /// Opens a main part of the document. DeelStart creates the wrapper, then an anchor point
        /// and an h1 heading are placed inside it. A part titled "X" gets the heading "=== X ===".
        /// _deelTitles needs an entry for deel.
        /// </summary>
        private static void WriteDeelStart(XmlElement parent, enumMetaDeel deel)
        {
            var hoofdDiv = HtmlHelper.DeelStart(parent);
            var anchorname = GetAnchorNameFromDeel(deel);
            HtmlHelper.AddAncherPoint(hoofdDiv, anchorname);
            var h1 = HtmlHelper.AddHeaderTekst(hoofdDiv, "h1", "=== " + _deelTitles[deel] + " ===");
        }


        /// <summary>
        /// Adds an empty indent element whose name carries the level. Level 3 gives tab3, and the
        /// default gives tab1. Most callers ignore the returned element and write text after it as
        /// a sibling. WriteXamlObsoleteInhoud instead writes its content inside it.
        /// </summary>
        public static XmlElement AddTab(XmlNode parent, int level = 1)
        {
            var elementName = "tab" + level.ToString();
            return HtmlHelper.AddElement(parent, elementName);
        }


        /// <summary>
        /// Looks up the first config node registered under nodeKey in appInfo, then hands that node
        /// to the WriteAttribOptionTable overload that takes a node.
        /// </summary>
        private static void WriteAttribOptionTable (XmlElement parent, string waardeTitel, string nodeKey, string attribName, MetaAppInfo appInfo)
        {
            var node = appInfo.GetFirstConfigNodeFromKey(nodeKey);
            WriteAttribOptionTable(parent, waardeTitel, node, attribName);
        }


        /// <summary>
        /// Writes a one-column table that lists the places where something is defined. It has a
        /// header row, then one row per node in list order, each with a single cell filled by
        /// WriteLocation.
        /// </summary>
        private static void WriteDefinitieLocaties(XmlElement parent, List<MetaConfigNode> lijst)
        {
            // A null list writes nothing at all.
            if (lijst != null)
            {
                // An empty list also writes nothing, not even the header, so no empty table
                // appears in the document.
                if (lijst.Count() > 0)
                {
                    var table = HtmlHelper.TabStart(parent);
                    var row = HtmlHelper.TabRij(table);
                    HtmlHelper.TabHd(row, "Definitie Locatie:");
                    foreach (var node in lijst)
                    {
                        var r = HtmlHelper.TabRij(table);
                        var c = HtmlHelper.AddTableCell(r);
                        WriteLocation(c, node); 
                    }
                }
            }
        }
    }
}
