/*
 * Builds the Xaml section of the generated documentation as an XML tree. A div is created under
 * the given parent, and every paragraph heading, sentence, link, table, example box and code
 * listing after it is added to that div or to a child node taken from it. The order of calls sets
 * the order of the text, so moving a call moves its text in the output. The content runs from the
 * introduction through data binding, comment blocks and comment commands (whose keyword table
 * comes from WriteCommentCommandTabel) to three worked examples. Cross-references go through enum
 * keys for sections, paragraphs and examples, so link targets follow those keys rather than the
 * visible link text.
 */
using Microsoft.Surface.Presentation.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        //==========================================================================================
        // Xaml-bestand 
        //==========================================================================================
        private static void WriteSectieXaml(XmlNode parent, MetaAppInfo appInfo)
        {
            // The returned div is the container for the whole section; later calls write into it
            // directly or into children made from it, such as the definition block, tables and
            // example boxes.
            XmlElement xml = HtmlHelper.AddDiv(parent);

            // ==========================================================================================
            // Intro
            // ==========================================================================================
            StartXamlParagraaf(xml, enumMetaXamlParagraaf.Inleiding);
            // First sentence under the Inleiding heading that StartXamlParagraaf has just added to
            // the same container.
            HtmlHelper.AddTekst(xml, "In deze documentatie wordt de volgende definitie gehanteerd: ", true);

            // definitie
            XmlElement adv1 = HtmlHelper.AdvStart(xml);
            // Both definition sentences go into adv1, the child block returned by AdvStart, so
            // they stay grouped apart from the explanatory text that follows.
            HtmlHelper.AddTekst(adv1, "Xaml-files zijn bestanden met de extensie '.xaml' die xaml-code bevatten.", true);
            HtmlHelper.AddTekst(adv1, "Deze xaml-code definieert een externe component die tijdens het runnen van de applicatie wordt geparsed.", true);

            // Writing switches back to xml here, so this sentence and the rest of the intro fall
            // outside the definition block.
            HtmlHelper.AddTekst(xml, "'Extern' betekent hier dus: 'Buiten de executable'. De opmaak is losgekoppeld van de C#-code.", true);
            // The sentence is split around a link: this fragment has no trailing flag, the section
            // link follows, and the next fragment ends the sentence with the flag, a pattern used
            // throughout the method.
            HtmlHelper.AddTekst(xml, "Net als afbeeldingen, zijn Xaml definities contentbestanden waarvan het ");
            // Links to the XamlBestand section by enum key; the visible word is only the link
            // label.
            AddLinkToSectie(xml, "gebruik", enumMetaSectie.XamlBestand);
            HtmlHelper.AddTekst(xml, " in de config vastgelegd wordt.", true);
            HtmlHelper.AddLineBreak(xml);

            // Advantage and drawback of external XAML follow, then two line breaks to separate the
            // next block.
            HtmlHelper.AddTekst(xml, "Het gebruik van Xaml-code geeft extra opmaak mogelijkheden zonder dat de spellogica (lees: executable) hoeft aangepast.", true);
            HtmlHelper.AddTekst(xml, "Nadeel is wel dat kennis van xaml vereist is.", true);
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);

            // Each list item is preceded by AddTab(xml, 1), so the items sit one level indented,
            // with a literal '*)' as the bullet.
            HtmlHelper.AddTekst(xml, "Typische toepassingen zijn: ", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) Score displays.", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) (Aftel)klokken.", true);
            HtmlHelper.AddLineBreak(xml);

            // One sentence with two links whose keys come from different enum types,
            // enumMetaParVoorwerpen and enumMetaPopUpImageParagraaf, so AddLinkToParagraaf is
            // called here with more than one enum type.
            HtmlHelper.AddTekst(xml, "Xaml bestanden kunnen o.a. gebruikt worden om ");
            AddLinkToParagraaf(xml, "voorwerpen", enumMetaParVoorwerpen.Xaml);
            HtmlHelper.AddTekst(xml, " en ");
            AddLinkToParagraaf(xml, "PopUpImages", enumMetaPopUpImageParagraaf.Componenten);
            HtmlHelper.AddTekst(xml, " aan te kleden.");
            // Three line breaks end the introduction before the DataBinding heading.
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);


            // ==========================================================================================
            // Databinding
            // ==========================================================================================

            StartXamlParagraaf(xml, enumMetaXamlParagraaf.DataBinding);
            // Data binding text: what a control shows and that this data can change during a game
            // or level.
            HtmlHelper.AddTekst(xml, "Xaml controls worden gebruikt om gegevens te tonen: tijd, score, naam, etc.", true);
            HtmlHelper.AddTekst(xml, "Deze gegevens kunnen wijzigen in de loop van het spel/level.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Welk xaml-control gecreeerd moet worden, wordt gedefinieerd in de config.", true);
            // The link target CommentCommandos is a paragraph this method starts further down, so
            // this is a forward reference inside the same section.
            HtmlHelper.AddTekst(xml, "Welke data, waar, geinjecteerd moet worden, wordt vastgelegd in m.b.v. ");
            AddLinkToParagraaf(xml, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(xml, ".", true);

            HtmlHelper.AddTekst(xml, "Daarnaast zijn er een aantal ");
            // The link key comes from enumMetaXamlObsoleteParagraaf rather than
            // enumMetaXamlParagraaf, so it points to a paragraph this method does not start.
            AddLinkToParagraaf(xml, "verouderde en OBSOLETE technieken", enumMetaXamlObsoleteParagraaf.Vullen);
            HtmlHelper.AddTekst(xml, " voor het zichtbaar maken en updaten van gegevens.", true);

            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Bij een xaml-control vindt op twee soorten momenten data-injectie plaats:", true);
            // The header array sets three columns, and each row array below gives exactly three
            // values to line up with them.
            var table = HtmlHelper.TabStart(xml, new string[] { "Moment", "Data injectie:", "Commentaar blokken die uitgevoerd worden." });
            // Creation row: the control receives data once, and its LOAD blocks run before its
            // UPDATE blocks.
            var row = HtmlHelper.TabValueRij(table, new string[] { "Control creatie (1X)", "Initialisatie van het control.", "Eerst LOAD, daarna UPDATE" });
            // Change row: after creation only UPDATE blocks run, which is why the text below
            // advises keeping UPDATE light.
            row = HtmlHelper.TabValueRij(table, new string[] { "Wijziging van de onderliggende data.", "Refresh / updaten van getoonde data.", "Enkel UPDATE" });

            HtmlHelper.AddLineBreak(xml);
            // Explains the update frequency: every counter change updates all Xaml controls, and
            // the built-in play-time clock changes at least once per second.
            HtmlHelper.AddTekst(xml, "Let op: Tot de 'onderliggende data' behoren ALLE ");
            AddLinkToSectie(xml, "tellers", enumMetaSectie.Tellers);
            HtmlHelper.AddTekst(xml, ".", true);
            HtmlHelper.AddTekst(xml, "Iedere tellerwijziging worden alle Xaml-controls geupdate.", true);
            // The clock counter name goes through Lib.Kootjes before concatenation, as the xaml
            // file name does in the example below.
            HtmlHelper.AddTekst(xml, "Ivm de ingebouwde klok " + Lib.Kootjes("SpeelTijdInMs") + " is dat dus minstens 1X per seconde.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Voor de performance is het dus belangrijk om updates 'licht' te houden.", true);
            HtmlHelper.AddTekst(xml, "Om die reden wordt geadviseerd plaatjes waar mogelijk te laden op de 'LOAD' en niet op de 'UPDATE'.", true);
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);

            // -- voorbeeld
            var vbNaam = StartVoorbeeld(xml, enumMetaVoorbeeld.SpelerNaamPlaatje);

            // vbNaam is the example box from StartVoorbeeld under the SpelerNaamPlaatje key;
            // everything up to the next write to xml goes inside that box.
            HtmlHelper.VbTitle(vbNaam, "Voorbeeld: naamplaatje voor de speler(s).");
            HtmlHelper.AddTekst(vbNaam, "Dit voorbeeld toont hoe in tellervelden opgeslagen spelernamen via een xaml-control zichtbaar gemaakt kunnen worden.", true);
            HtmlHelper.AddLineBreak(vbNaam);

            HtmlHelper.AddTekst(vbNaam, "Definitie van de tellervelden voor de namen:", true);
            // Verbatim string listing: each doubled quote stands for one quote in the output. The
            // counter has two fields whose start values are the two player names.
            HtmlHelper.VbCode(vbNaam, @"
    <SpelTeller BasisID=""spelernamen"">
        <Veld StartWaarde=""Jip""/>
        <Veld StartWaarde=""Janneke""/>
    </SpelTeller>
");
            // Line break and caption for the XAML listing, still inside the example box.
            HtmlHelper.AddLineBreak(vbNaam);
            HtmlHelper.AddTekst(vbNaam, "De inhoud van de xaml-file " + Lib.Kootjes("naamplaatje.xaml") + ":", true);
            // Trace for the first Voorwerp below: start values 'spelernamen[1]|bord.png' give
            // $achtergrond$ = bord.png (index 1), loaded once in LOAD, and $tellerveld$ =
            // spelernamen[1] (index 0). On every UPDATE, ReplaceTeller reads that field into
            // $naam$ and SetPropValue puts it into txtLabel.Text. Start-value indices count from
            // 0; field indices count from 1.
            HtmlHelper.VbCode(vbNaam, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--
     Bij de aanroep van dit xaml-control moeten twee startwaarden meegegeven worden: 
               1) Tellerveld die de te tonen naam bevat. 
               2) De filenaam van het (achtergrond)plaatje. 
    -->
    <!--LOAD
            ReplaceStartValue($achtergrond$|1)
            LoadImage(imgPlaatje|$achtergrond$)
        /LOAD-->
    <!--UPDATE
            ReplaceStartValue($tellerveld$|0)
            ReplaceTeller($naam$|$tellerveld$)
            SetPropValue(txtLabel|Text|$naam$)
        /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""1080"" Height=""240"">
      <Grid Width=""1080"" Height=""240"">
        <Image x:Name=""imgPlaatje"" />
        <TextBlock x:Name=""txtLabel"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""white"" FontFamily=""Courier New"" FontSize=""84"" FontWeight=""Bold"" TextAlignment=""Center""/>
      </Grid>
    </Canvas>
");


            HtmlHelper.AddLineBreak(vbNaam);
            // Caption for the two Voorwerp definitions that reuse the same xaml file.
            HtmlHelper.AddTekst(vbNaam, "De voorwerpen met de naamplaatjes:", true);
            // The two objects share naamplaatje.xaml and differ only in start values and position,
            // so one control file serves both players with its own field and background.
            HtmlHelper.VbCode(vbNaam, @"
    <Voorwerp XamlControlFile=""naamplaatje.xaml"" XamlStartWaarden=""spelernamen[1]|bord.png"" Breedte=""300"" Hoogte=""-1"" CenterX=""350"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
    <Voorwerp XamlControlFile=""naamplaatje.xaml"" XamlStartWaarden=""spelernamen[2]|bord2.png"" Breedte=""300"" Hoogte=""-1"" CenterX=""650"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
");

            // The line breaks go to xml, not vbNaam, so they fall after the example box and close
            // the DataBinding part.
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);


            // ==========================================================================================
            // Commentaar blokken
            // ==========================================================================================

            StartXamlParagraaf(xml, enumMetaXamlParagraaf.CommentaarBlokken);
            // Comment blocks: a block is a set of comment commands run at fixed moments, again
            // with a forward link to the CommentCommandos paragraph.
            HtmlHelper.AddTekst(xml, "Een commentaarblok is de definitie van een set ");
            AddLinkToParagraaf(xml, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(xml, " die op een vast moment (of vaste momenten) uitgevoerd moeten worden.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Zoals de naam al aangeeft worden commentaarblokken opgenomen als commentaar in de xaml-code.", true);
            // The begin and end tags are what set LOAD and UPDATE blocks apart from ordinary XML
            // comments in the same file.
            HtmlHelper.AddTekst(xml, "Om onderscheid te maken tussen 'echt' commentaar en commentaarblokken, hebben de laatste een begin en een eindtag.", true);

            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddTekst(xml, "Er zijn twee soorten commentaarblokken, met elk hun eigen begin- en eindtag:", true);

            // Five headers but only three values per TabValueRij call; the Vorm and Aanroep
            // columns are added to each row afterwards with TabCol, so every row ends up with five
            // cells.
            table = HtmlHelper.TabStart(xml, new string[] { "Soort", "Begintag", "Eindtag", "Vorm", "Aanroep / uitvoering" });
            row = HtmlHelper.TabValueRij(table, new string[] { "standaard commentaar", "<!--", "-->" });
            // TabCol returns the new cell, and the Vorm sample is built inside it piece by piece,
            // with a tab to indent the middle line as it would sit inside the comment.
            var col = HtmlHelper.TabCol(row);
            HtmlHelper.AddTekst(col, "<!--", true);
            AddTab(col, 1);
            HtmlHelper.AddTekst(col, "..... toelichting .... ", true);
            HtmlHelper.AddTekst(col, "-->", true);
            // Fifth cell of the ordinary comment row: such comments are never run.
            HtmlHelper.TabCol(row, "Niet van toepassing.", true);

            // LOAD row, built the same way; its middle line contains a link, which is why the cell
            // is filled by separate calls instead of one string.
            row = HtmlHelper.TabValueRij(table, new string[] { "LOAD-blok", "<!--LOAD", "/LOAD-->" });
            col = HtmlHelper.TabCol(row);
            HtmlHelper.AddTekst(col, "<!--LOAD", true);
            AddTab(col, 1);
            HtmlHelper.AddTekst(col, "..... ");
            AddLinkToParagraaf(col, "instructie regels", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(col, " .....", true);
            HtmlHelper.AddTekst(col, "/LOAD-->", true);
            // Fifth cell: LOAD runs once, right after the control is created.
            HtmlHelper.TabCol(row, "1X direct na creatie van het control.");

            // UPDATE row, same structure as the LOAD row.
            row = HtmlHelper.TabValueRij(table, new string[] { "UPDATE-blok", "<!--UPDATE", "/UPDATE-->" });
            col = HtmlHelper.TabCol(row);
            HtmlHelper.AddTekst(col, "<!--UPDATE", true);
            AddTab(col, 1);
            HtmlHelper.AddTekst(col, "..... ");
            AddLinkToParagraaf(col, "instructie regels", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(col, " .....", true);
            HtmlHelper.AddTekst(col, "/UPDATE-->", true);
            // The fifth cell is kept in col so a second bullet can be appended to the same cell:
            // the initial run after LOAD, then every data push from the C# logic.
            col = HtmlHelper.TabCol(row, "*) 1X na de creatie van het control en de uitvoering van de LOAD-blokken.", true);
            HtmlHelper.AddTekst(col, "*) Iedere update van de data die vanuit de c# logica wordt 'gepushed'.");

            HtmlHelper.AddLineBreak(xml);
            // Rules for blocks: both kinds are optional, several of each are allowed, and several
            // blocks are processed one by one.
            HtmlHelper.AddTekst(xml, "LOAD-blokken en UPDATE-blokken zijn optioneel.", true);
            HtmlHelper.AddTekst(xml, "Het is toegestaan om meerdere LOAD- en/of UPDATE-blokken te definieren.", true);
            HtmlHelper.AddTekst(xml, "I.g.v. meerdere blokken worden de blokken 1 voor 1 verwerkt.", true);
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);


            // Second table: when the C# logic starts a refresh for each kind of host of a Xaml
            // control.
            HtmlHelper.AddTekst(xml, "De volgende tabel toont wanneer de c# logica een update/refresh initieert:", true);
            var table2 = HtmlHelper.TabStart(xml, new string[] { "Xaml-control", "refresh-momenten" });
            // TabRij makes an empty row because the first cell needs a link, which the string
            // array of TabValueRij cannot hold.
            row = HtmlHelper.TabRij(table2);
            col = HtmlHelper.TabCol(row, "op ");
            AddLinkToParagraaf(col, "voorwerp", enumMetaParVoorwerpen.Xaml);
            // TabCol with text returns the cell so a second bullet can be added to it.
            col = HtmlHelper.TabCol(row, "*) Iedere teller wijziging (tellerwaarden EN tellervelden)", true);
            HtmlHelper.AddTekst(col, "*) Eventueel aangevuld met spelspecifieke 'momenten/triggers'.");

            // Same construction for the PopUpImage host, with identical refresh moments.
            row = HtmlHelper.TabRij(table2);
            col = HtmlHelper.TabCol(row, "op ");
            AddLinkToParagraaf(col, "PopUpImage", enumMetaPopUpImageParagraaf.Componenten);
            col = HtmlHelper.TabCol(row, "*) Iedere teller wijziging (tellerwaarden EN tellervelden)", true);
            HtmlHelper.AddTekst(col, "*) Eventueel aangevuld met spelspecifieke 'momenten/triggers'.");

            // Here the first cell is plain text, so TabValueRij sets it and TabCol adds the second
            // cell.
            row = HtmlHelper.TabValueRij(table2, new string[] { "overig" });
            col = HtmlHelper.TabCol(row, "*) Toepassing specifieke triggers.", true);
            AddTab(col, 1);
            HtmlHelper.AddTekst(col, "(meestal vallen hier alle tellerwijzigingen onder) ");
            // These breaks go to xml, ending the table before the next heading.
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);

            // ==========================================================================================
            // commentaar commando's
            // ==========================================================================================

            StartXamlParagraaf(xml, enumMetaXamlParagraaf.CommentCommandos);
            // This paragraph is the target of the CommentCommandos links above.
            HtmlHelper.AddTekst(xml, "Xaml-controls worden m.b.v. commentaar commando's 'gevuld' en 'opgemaakt'", true);
            HtmlHelper.AddTekst(xml, "Anders gezegd: commentaar commando's definieren de 'data injectie' in de xaml-controls.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Commentaar commando's zijn regel-georienteerde opdrachten die substituties en property-settings definieren.", true);
            // States the two moments commands run: after the XAML is parsed and on data updates.
            HtmlHelper.AddTekst(xml, "Deze instructies worden uitgevoerd na control-creatie (lees: parsen van de xaml-code) en bij data-updates (lees: tellerwijzigingen e.d.).", true);
            HtmlHelper.AddLineBreak(xml);

            // Links back to the CommentaarBlokken paragraph started above, so these two paragraphs
            // refer to each other.
            HtmlHelper.AddTekst(xml, "Commentaar commando's moeten altijd in een ");
            AddLinkToParagraaf(xml, "commentaarblok", enumMetaXamlParagraaf.CommentaarBlokken);
            HtmlHelper.AddTekst(xml, " geplaatst worden.", true);
            HtmlHelper.AddTekst(xml, "Het soort blok (LOAD- of UPDATE-) bepaalt het moment (of: de momenten) van uitvoering.", true);
            HtmlHelper.AddLineBreak(xml);

            // Syntax rule: keyword, then parameters in round brackets separated by '|', as in
            // SetPropValue(txtLabel|Text|$naam$) in the examples.
            HtmlHelper.AddTekst(xml, "Comentaar commando's bestaan uit een keywoord, gevolgd door een parameterlijst tussen ronde haken: ()", true);
            HtmlHelper.AddTekst(xml, "Parameters worden gescheiden door een pipe '|'.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "De naamkeuze van het keywoord toont het soort opdracht:", true);
            AddTab(xml, 1);
            // Two kinds of keyword: Replace variants fill a $…$ placeholder, while LoadImage and
            // SetProp set a property of a named element.
            HtmlHelper.AddTekst(xml, "*) De 'REPLACE'-keywords definieren een uit te voeren substitutie.", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) De keywords 'LoadImage' en 'SetProp' definieren een property setting.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddTekst(xml, "Onderstaande tabel toont alle opdracht-keywords.", true);

            // The keyword table is written by WriteCommentCommandTabel into the same container, so
            // it follows this sentence directly.
            WriteCommentCommandTabel(xml);
            HtmlHelper.AddLineBreak(xml);


            // -- voorbeeld AftelKlok
            StartXamlParagraaf(xml, enumMetaXamlParagraaf.VoorbeeldAftelKlok);
            // Countdown example: the level ends after X seconds and a display shows X minus the
            // elapsed time.
            HtmlHelper.AddTekst(xml, "Hieronder volgt de definitie van een aftelklok.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Deze bestaat uit de definitie van een level-einde na X seconden.", true);
            HtmlHelper.AddTekst(xml, "Een display (= voorwerp met een xaml-control) toont de resterende tijd:", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "De resterende tijd wordt berekend als:", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "resterende tijd = X - looptijd", true);
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Dit voorbeeld is in essentie een uitbreiding van: ");
            // The link text comes from GetVoorbeeldTitle for the LevelEindeNaXSec key, so it
            // follows that example's title; the other example links below pass literal text.
            AddLinkToVoorbeeld(xml, GetVoorbeeldTitle(enumMetaVoorbeeld.LevelEindeNaXSec), enumMetaVoorbeeld.LevelEindeNaXSec);
            HtmlHelper.AddTekst(xml, ".", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "De toevoeging die hier wordt gemaakt is dat de resterende tijd zichtbaar wordt gemaakt via een Xaml-control", true);
            HtmlHelper.AddTekst(xml, "Merk op: niet de LOOPTIJD - zoals bij deze ");
            // Contrast link: the TijdKlok example shows elapsed time, while this one shows
            // remaining time.
            AddLinkToVoorbeeld(xml, "tijdklok", enumMetaVoorbeeld.TijdKlok);
            HtmlHelper.AddTekst(xml, " - maar de RESTERENDE TIJD wordt getoond.", true);
            HtmlHelper.AddTekst(xml, "De resterende tijd wordt uit de looptijd berekend m.b.v. ");
            AddLinkToParagraaf(xml, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(xml, ".", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Dit voorbeeld is een variant op de ");
            // Link to the layout-based countdown variant; the next sentences explain why this
            // counter-based version is preferred for several clocks.
            AddLinkToVoorbeeld(xml, "aftelklok m.b.v. voorwerp-layout", enumMetaVoorbeeld.AftelKlokViaLayout);
            HtmlHelper.AddTekst(xml, ".", true);
            HtmlHelper.AddLineBreak(xml);

            // One timer per clock object means the timers never stop together, so one clock
            // reaches its end value and the others stay one tick above it.
            HtmlHelper.AddTekst(xml, "I.g.v. meerdere klokken op het scherm heeft het gebruik van layout 'AftelKlok' een nadeel: ");
            HtmlHelper.AddTekst(xml, "De klokken stoppen niet op dezelfde waarde.", true);
            HtmlHelper.AddTekst(xml, "Reden is dat voor elk (klok)voorwerp een aparte timer wordt aangemaakt.", true);
            HtmlHelper.AddTekst(xml, "Deze timers stoppen nooit exact tegelijk, waardoor maar 1 klok zijn eindwaarde zal bereiken en de anderen er 1 tik boven blijven.", true);
            HtmlHelper.AddLineBreak(xml);

            // The counter-based approach needs X in two places, listed next, which the constant
            // below reduces to one.
            HtmlHelper.AddTekst(xml, "Een aftelklok m.b.v. een SpelTeller heeft als nadeel dat de speelduur X twee keer opgegeven moet worden.", true);
            HtmlHelper.AddTekst(xml, "Als de speelduur verandert, dan moet de config dus op twee plaatsen aangepast worden. Dit maakt onderhoud foutgevoelig.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "De speelduur X moet opgegeven worden:", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "1) Bij de berekening van de resterende tijd.", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "2) Bij de definitie van het leveleinde.", true);
            HtmlHelper.AddLineBreak(xml);

            // Links to the Constanten section as the way to keep X in one place.
            HtmlHelper.AddTekst(xml, "In sommige situaties kan het gebruik van een ");
            AddLinkToSectie(xml, "constante", enumMetaSectie.Constanten);
            HtmlHelper.AddTekst(xml, " hier helpen.", true);

            HtmlHelper.AddLineBreak(xml);

            // definitie
            var vbClock = StartVoorbeeld(xml, enumMetaVoorbeeld.AftelKlokViaSpelTeller);
            // vbClock is the example box for the counter-based countdown; its listings follow in
            // config order: constant, counter, level end, xaml, object.
            HtmlHelper.VbTitle(vbClock, "Aftelklok m.b.v SpelTeller");

            HtmlHelper.AddLineBreak(vbClock);
            HtmlHelper.AddBoldItalicTekst(vbClock, "Constante:", true);
            HtmlHelper.AddTekst(vbClock, "Dit is de definitie van de constante voor de speelduur X die zowel voor 1) de berekening van de resterende tijd als 2) de leveleinde evaluatie gebruikt wordt.", true);
            // SpeelDuurConst = 30 is referenced as 'c|SpeelDuurConst' both in GrensWaarde of the
            // level end and in the start values of the object, so changing 30 here changes both.
            HtmlHelper.VbCode(vbClock, @"
    <Const Key=""SpeelDuurConst"" Value=""30"" />
");

            HtmlHelper.AddLineBreak(vbClock);
            HtmlHelper.AddBoldItalicTekst(vbClock, "SpelTeller:", true);
            HtmlHelper.AddTekst(vbClock, "Dit is de definitie van de SpelTeller 'speelduur' voor de looptijd.");
            // The speelduur counter follows the system counter TijdVerstrekenInSec, so its value
            // is the elapsed time in seconds.
            HtmlHelper.VbCode(vbClock, @"
    <SpelTeller BasisID=""speelduur"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" />
");

            HtmlHelper.AddLineBreak(vbClock);
            HtmlHelper.AddBoldItalicTekst(vbClock, "Level einde:", true);
            HtmlHelper.AddTekst(vbClock, "Dit is de definitie van het level einde: 'speelduur X is verstreken'.", true);
            // Level end is reached when the speelduur counter reaches the constant's value as
            // limit.
            HtmlHelper.AddCode(vbClock, @"
    <LevelEinde SpelTellerBasisID=""speelduur"" GrensWaarde=""c|SpeelDuurConst"" />
");

            HtmlHelper.AddLineBreak(vbClock);
            HtmlHelper.AddBoldItalicTekst(vbClock, "Xaml control:", true);
            HtmlHelper.AddTekst(vbClock, "Dit is de xaml-code van de file: 'AftelKlok.xaml'.", true);
            // Trace at 12 seconds: $vanaf$ = start value 0 = 30, $tellerid$ = literal speelduur,
            // $tellerwaarde$ = 12, and ReplaceExprResult evaluates 30-12 into $resultaat$ = 18,
            // which SetPropValue writes to label.Text. There is no LOAD block, so the first
            // display comes from the UPDATE run after creation.
            HtmlHelper.VbCode(vbClock, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!-- 
       De 1e (en enige) XamlStartValue is de starttijd. 
       Verder wordt de teller met het ID ""speelduur"" geinterpreteerd als de looptijd. 
       Uit de starttijd en de looptijd wordt de resterende tijd berekend: 
            resterende tijd = starttijd - looptijd. 
       De resterende tijd wordt in het control getoond.  
    -->
    <!--UPDATE
            ReplaceStartValue($vanaf$|0)
     Replace($tellerid$|speelduur)
            ReplaceTeller($tellerwaarde$|$tellerid$)
            ReplaceExprResult($resultaat$|$vanaf$-$tellerwaarde$)
            SetPropValue(label|Text|$resultaat$)
        /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""120"" Height=""80"">
      <Grid>
        <Image x:Name=""ctrl01"" Width=""120"" Height=""80"" />
        <Grid Width=""124"" Height=""64"" Background=""#60000000""></Grid>
        <Border BorderBrush=""#404040"" BorderThickness=""1"" CornerRadius=""8"">
          <TextBlock x:Name=""label"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""Red"" FontFamily=""Courier New"" FontSize=""60"" FontWeight=""Bold"" TextAlignment=""Center"" />
        </Border>
      </Grid>
    </Canvas>
");

            HtmlHelper.AddLineBreak(vbClock);
            HtmlHelper.AddBoldItalicTekst(vbClock, "Voorwerp", true);
            HtmlHelper.AddTekst(vbClock, "Dit is de definitie van het voorwerp die de resterende tijd toont.", true);
            // The single start value 'c|SpeelDuurConst' becomes start value 0, the $vanaf$ in the
            // listing above.
            HtmlHelper.VbCode(vbClock, @"
    <Voorwerp XamlControlFile=""aftelklok.xaml"" XamlStartWaarden=""c|SpeelDuurConst"" CenterX=""512"" CenterY=""768"" DeltaX="""" DeltaY=""-40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0"" />    
");

            // Breaks on xml close the countdown example box.
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);

            // -- voorbeeld helpknop
            StartXamlParagraaf(xml, enumMetaXamlParagraaf.VoorbeeldHelpKnop);

            // Help button example: help text must match the game variant and the series length of
            // the level.
            HtmlHelper.AddTekst(xml, "Het volgende voorbeeld komt uit het KienSpel: 'X op een rij'.", true);
            HtmlHelper.AddLineBreak(xml);

            // Series length differs per level, which is why the counters below index their text by
            // length.
            HtmlHelper.AddTekst(xml, "Het doel is om series te verzamelen met een lengte X (3, 4, enz).", true);
            HtmlHelper.AddTekst(xml, "Hoe lang de series moeten zijn verschilt per level.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Er zijn twee varianten: ", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "A) Haal zo veel mogelijk punten (series).", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "B) Maak zo snel mogelijk een serie.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "Onderstaand voorbeeld toont de definitie van de help-knop die de tekst toont met:", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) Een omschrijving van de juiste variant.", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) De doel serie lengte weergeeft.", true);
            HtmlHelper.AddLineBreak(xml);

            HtmlHelper.AddTekst(xml, "De hier gebruikte opzet heeft de volgende voordelen: ", true);
            // The list of advantages is written by WriteVoordelenHelpKnopXopEenRij between the
            // introduction and the example box.
            WriteVoordelenHelpKnopXopEenRij(xml);

            // definitie
            var vbHelpRijen = StartVoorbeeld(xml, enumMetaVoorbeeld.HelpXopRij);
            // vbHelpRijen holds the tellers, PopUpImage, xaml and object listings of this example.
            HtmlHelper.VbTitle(vbHelpRijen, "Voorbeeld: Helpknop voor Kienspel 'X-op-een-rij'.");

            HtmlHelper.AddLineBreak(vbHelpRijen);
            HtmlHelper.AddBoldItalicTekst(vbHelpRijen, "Tellers:", true);
            HtmlHelper.AddTekst(vbHelpRijen, "De volgende twee tellers worden op rootniveau gedefinieerd:", true);
            // The first two fields of each counter are empty, so field index equals series length:
            // helpA[3] is the text for three stones and helpB[5] the text for five. The &#xD;&#xA;
            // sequences are XML character references for a line break inside the attribute value.
            HtmlHelper.VbCode(vbHelpRijen, @"
    <SpelTeller BasisID=""helpA"" IsGlobal=""true"">
      <Veld StartWaarde=""""/>
      <Veld StartWaarde=""""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak zoveel mogelijk rijen van drie stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Hoeveel punten heeft u na 25 rondes?""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak zoveel mogelijk rijen van vier stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Hoeveel punten heeft u na 25 rondes?""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak zoveel mogelijk rijen van vijf stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Hoeveel punten heeft u na 25 rondes?""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak zoveel mogelijk rijen van zes stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Hoeveel punten heeft u na 25 rondes?""/>
    </SpelTeller>
    
    <SpelTeller BasisID=""helpB"" IsGlobal=""true"">
      <Veld StartWaarde=""""/>
      <Veld StartWaarde=""""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak een rij van drie stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Wie heeft het eerst een rij compleet?""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak een rij van vier stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Wie heeft het eerst een rij compleet?""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak een rij van vijf stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Wie heeft het eerst een rij compleet?""/>
      <Veld StartWaarde=""Kies op de kaart een getal dat op een van de stenen bovenaan staat, wit of zwart.&#xD;&#xA;&#xD;&#xA;Maak een rij van zes stenen met dezelfde kleur.&#xD;&#xA;&#xD;&#xA;Wie heeft het eerst een rij compleet?""/>
    </SpelTeller>
");
            HtmlHelper.AddLineBreak(vbHelpRijen);
            HtmlHelper.AddBoldItalicTekst(vbHelpRijen, "PopUpImage:", true);
            HtmlHelper.AddTekst(vbHelpRijen, "Deze PopUpImage wordt op rootniveau gedefinieerd:", true);
            // The PopUpImage takes one parameter, helptellerveld, of ParType tellerID, and passes
            // it to help.xaml as start value 0 through '_{helptellerveld}_'.
            HtmlHelper.VbCode(vbHelpRijen, @"
    <PopUpImage ID=""toonhelp"" Plaatje=""help_back.png"">
      <Par Key=""helptellerveld"" ParType=""tellerID"" DefaultValue="""" />
      <OpenAnimatie Definitie=""GaNaar(240,200,0,360)"" Duur=""0.6""/>
      <SluitAnimatie Definitie=""GaNaarControl(0,0,0,2)"" Duur=""0.6""/>
      <XamlControl XamlControlFile=""help.xaml"" XamlStartWaarden=""_{helptellerveld}_""/>
    </PopUpImage>
");
            HtmlHelper.AddLineBreak(vbHelpRijen);
            HtmlHelper.AddBoldItalicTekst(vbHelpRijen, "Xaml-code:", true);
            HtmlHelper.AddTekst(vbHelpRijen, "Dit is de xaml-code van de file 'help.xaml': ", true);
            // Only a LOAD block: the text is set once when the control is created, and later
            // counter changes do not rewrite it.
            HtmlHelper.VbCode(vbHelpRijen, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--
        Dit xaml-control toont een text. 
        Het control moet aangeroepen worden met de te tonen tekst als startwaarde.  
    -->
    <!--LOAD
      ReplaceStartValue($helptext$|0)
      SetPropValue(TB|Text|$helptext$)
    /LOAD-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""800"" Height=""600"">
       <Grid>
          <TextBlock x:Name=""TB"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Width=""704"" Margin=""48""  TextWrapping=""Wrap""  Foreground=""White"" FontFamily=""Arial Rounded MT"" FontSize=""45"" FontWeight=""Bold"" TextAlignment=""Left"" 
                         Text=""Dummy text""/>
       </Grid>
    </Canvas>  
");
            HtmlHelper.AddLineBreak(vbHelpRijen);
            HtmlHelper.AddBoldItalicTekst(vbHelpRijen, "Voorwerpen:", true);
            // One help button per level, each pointing the same PopUpImage at another counter
            // field.
            HtmlHelper.AddTekst(vbHelpRijen, "Elk level heeft een eigen helpknop (=voorwerp).", true);
            HtmlHelper.AddLineBreak(vbHelpRijen);

            HtmlHelper.AddTekst(vbHelpRijen, "Dit is de voorwerp definitie voor een level van variant A en serielengte = 3", true);
            // Trace: ToggleVoorwerpPopUpImage(toonhelp{helpA[3]}) opens toonhelp with
            // helptellerveld = helpA[3], and start value 0 of help.xaml then yields the variant A
            // text for three stones.
            HtmlHelper.VbCode(vbHelpRijen, @"
    <Voorwerp Plaatje=""help.png"" Layout="""" KnopActie=""ToggleVoorwerpPopUpImage(toonhelp{helpA[3]})"" KnopTrigger=""indrukknop"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Breedte=""64"" Hoogte=""64"" Orientatie=""0""  />
");
            HtmlHelper.AddTekst(vbHelpRijen, "Dit is de voorwerp definitie voor een level van variant B en serielengte = 5", true);
            // Same button for variant B with helpB[5], the fifth field, which holds the five-stone
            // text.
            HtmlHelper.VbCode(vbHelpRijen, @"
    <Voorwerp Plaatje=""help.png"" Layout="""" KnopActie=""ToggleVoorwerpPopUpImage(toonhelp{helpB[5]})"" KnopTrigger=""indrukknop"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Breedte=""64"" Hoogte=""64"" Orientatie=""0""  />
");


            // Breaks on xml close the help button example.
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);

            // -- voorbeeld staafdiagram
            StartXamlParagraaf(xml, enumMetaXamlParagraaf.VoorbeeldStaafdiagram);

            // Bar chart example from the card game with A/B questions.
            HtmlHelper.AddTekst(xml, "Het volgende voorbeeld komt uit het KaartSpel.", true);
            HtmlHelper.AddTekst(xml, "Hierbij is het kaartspel gevuld met A-B vragen.", true);
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddTekst(xml, "De selecties worden geschreven naar de scorefile: 'scores.xml':", true);

            HtmlHelper.AddLineBreak(xml);
            AddTab(xml, 1);
            // Answer paths: scores/<vraag>/A and scores/<vraag>/B, where <vraag> is the score
            // group of the question.
            HtmlHelper.AddTekst(xml, "Alle 'A' antwoorden worden geschreven naar: ", true);
            AddTab(xml, 2);
            HtmlHelper.AddTekst(xml, "scores/<vraag>/A", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "Alle 'B' antwoorden worden geschreven naar: ", true);
            AddTab(xml, 2);
            HtmlHelper.AddTekst(xml, "scores/<vraag>/B", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "Hierbij is <vraag> gelijk aan 'vraag1', 'vraag2', 'vraag3', of .... ", true);
            HtmlHelper.AddLineBreak(xml);

            // The popup lists both answer texts, a percentage per answer and a bar for each
            // percentage.
            HtmlHelper.AddTekst(xml, "Zodra een vraag is beantwoord, wordt een PopUpImage getoond met", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) De antwoordteksten A en B", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) Per antwoordtekst het percentage dat uitdrukt hoe vaak voor dat antwoord gekozen is.", true);
            AddTab(xml, 1);
            HtmlHelper.AddTekst(xml, "*) Een staafdiagram dat het percentage zichtbaar maakt.", true);
            HtmlHelper.AddLineBreak(xml);

            // definitie
            var vbStaafDiagram = StartVoorbeeld(xml, enumMetaVoorbeeld.StaafDiagrammenKaartSpel);
            // vbStaafDiagram holds the PopUpImage, question and xaml listings.
            HtmlHelper.VbTitle(vbStaafDiagram, "Voorbeeld kaartspel - staafdiagrammen.");

            HtmlHelper.AddLineBreak(vbStaafDiagram);
            HtmlHelper.AddTekst(vbStaafDiagram, "Dit is de definitie van de PopUpImage:", true);
            // The three Par entries map in order to start values 0, 1 and 2 via
            // '_{vraag}_|_{tekstA}_|_{tekstB}_', matching the indices used in uitslag.xaml.
            HtmlHelper.AddCode(vbStaafDiagram, @"
    <PopUpImage ID=""uitslag"" Plaatje=""uitslag.png"" Event=""VraagBeantwoord"" TriggerFilter=""Kaart|Vraag|Item"" Breedte=""1"" LaagSoort=""voorwerplaag"">
      <Par Key=""vraag"" DefaultValue=""0"" ParType=""tekst"" />
      <Par Key=""tekstA"" DefaultValue=""tekst A"" ParType=""tekst"" />
      <Par Key=""tekstB"" DefaultValue=""tekst B"" ParType=""tekst"" />
      <XamlControl Breedte=""400"" XamlControlFile=""uitslag.xaml"" XamlStartWaarden=""_{vraag}_|_{tekstA}_|_{tekstB}_"" />
      <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
    </PopUpImage>
");
            HtmlHelper.AddTekst(vbStaafDiagram, "Merk op: de drie parameters worden gebruikt om een xaml-control via de startwaarden-definitie te vullen.", true);
            HtmlHelper.AddLineBreak(vbStaafDiagram);

            HtmlHelper.AddTekst(vbStaafDiagram, "Dit is een voorbeeld van een vraag definitie (vraag 12).", true);
            // Trace: Item_PopUpImageIDs fills the three parameters in order, giving vraag =
            // vraag12 plus the two answer texts. The items' ScoreGroep vraag12 with ScoreCode A or
            // B is what produces the scores/vraag12/A and scores/vraag12/B paths.
            HtmlHelper.AddCode(vbStaafDiagram, @"
      <Vraag Item_PopUpImageIDs=""uitslag{vraag12}{Altijd teveel kleren aan }{Altijd te weinig kleren aan }"">
        <Item Code=""vraag"" Tekst=""OF"" />
        <Item Code=""optieA"" Tekst=""Altijd teveel kleren aan "" ScoreGroep=""vraag12"" ScoreCode=""A"" />
        <Item Code=""optieB"" Tekst=""Altijd te weinig kleren aan"" ScoreGroep=""vraag12"" ScoreCode=""B"" />        
      </Vraag>
");

            HtmlHelper.AddLineBreak(vbStaafDiagram);
            HtmlHelper.AddTekst(vbStaafDiagram, "Dit is de definitie van het xaml-control 'uitslag.xaml':", true);
            // Trace with vraag = vraag12: ReplaceDataPadScorePerc reads the percentage at
            // scores/vraag12/A into $valueA$. That value sets both the Height of bar ctrl01 and
            // the Label1b text, so 70 draws a bar 70 high against the 100-high backdrop. The label
            // texts in the listing are overwritten by SetPropValue.
            HtmlHelper.AddCode(vbStaafDiagram, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--UPDATE
        ReplaceStartValue($vraag$|0)
        ReplaceStartValue($tekstA$|1)
        ReplaceStartValue($tekstB$|2)
        ReplaceDataPadScorePerc($valueA$|scores|$vraag$|A)
        ReplaceDataPadScorePerc($valueB$|scores|$vraag$|B)
        SetPropValue(Label1|Text|$tekstA$)
        SetPropValue(ctrl01|Height|$valueA$)
        SetPropValue(Label1b|Text|$valueA$)
        SetPropValue(Label2|Text|$tekstB$)
        SetPropValue(ctrl02|Height|$valueB$)
        SetPropValue(Label2b|Text|$valueB$)
    /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""200"" Height=""200"">
      <Border BorderBrush=""black"" Background=""#00000000"" BorderThickness=""0"" CornerRadius=""8"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Margin=""8"">
        <Grid>
          <Grid Width=""184"" Height=""184"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"">
            <Grid.ColumnDefinitions>
              <ColumnDefinition Width=""*"" />
              <ColumnDefinition Width=""0"" />
              <ColumnDefinition Width=""*"" />
            </Grid.ColumnDefinitions>
            <Border Grid.Column=""0"" Margin=""4"" BorderThickness=""0.5"" BorderBrush=""White"">
              <Grid>
                <Border BorderBrush=""#ffffffff"" Background=""#80ffffff"" Opacity=""0.5"" Height=""100"" VerticalAlignment=""Bottom"" Margin=""8,8,8,68"" />
                <Border x:Name=""ctrl01"" BorderBrush=""#e0ffff80"" Background=""#e0408000"" Opacity=""0.5"" VerticalAlignment=""Bottom"" Margin=""8,8,8,68"" />
                <TextBlock x:Name=""Label1"" HorizontalAlignment=""Center"" VerticalAlignment=""Bottom"" Foreground=""white"" FontSize=""9.5"" TextAlignment=""Center"" Margin=""4"">
                              De wereld redden terwijl niemand dat weet 
                            </TextBlock>
                <TextBlock x:Name=""Label1b"" HorizontalAlignment=""Center"" VerticalAlignment=""Bottom"" Foreground=""White"" FontSize=""12"" FontWeight=""Bold"" TextAlignment=""Center"" Margin=""0,0,0,68""></TextBlock>
              </Grid>
            </Border>
            <Border Grid.Column=""2"" Margin=""4"" BorderThickness=""0.5"" BorderBrush=""White"">
              <Grid>
                <Border BorderBrush=""#ffffffff"" Background=""#80ffffff"" Opacity=""0.5"" Height=""100"" VerticalAlignment=""Bottom"" Margin=""8,8,8,68"" />
                <Border x:Name=""ctrl02"" BorderBrush=""#e0ffff80"" Background=""#e0408000"" Opacity=""0.5"" Width=""80"" HorizontalAlignment=""Center"" VerticalAlignment=""Bottom"" Margin=""8,8,8,68"" />
                <TextBlock x:Name=""Label2"" HorizontalAlignment=""Center"" VerticalAlignment=""Bottom"" Foreground=""white"" FontSize=""9.5"" TextAlignment=""Center"" Margin=""4""> 
                               Een persoon redden en daarom beroemd worden
                            </TextBlock>
                <TextBlock x:Name=""Label2b"" HorizontalAlignment=""Center"" VerticalAlignment=""Bottom"" Foreground=""white"" FontSize=""12"" FontWeight=""Bold"" TextAlignment=""Center"" Margin=""0,0,0,68""></TextBlock>
              </Grid>
            </Border>
          </Grid>
        </Grid>
      </Border>
    </Canvas>
");
            // Final breaks on xml end the section after the last example box.
            HtmlHelper.AddLineBreak(xml);
            HtmlHelper.AddLineBreak(xml);


        }
    }
}
