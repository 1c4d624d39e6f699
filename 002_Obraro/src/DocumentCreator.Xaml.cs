/*
 * Builds, as an XML node tree, the Dutch documentation section on Xaml controls: an introduction,
 * data binding, comment blocks, comment commands and three worked examples. The single method
 * creates one div under the given parent and writes everything into it, or into child elements
 * that HtmlHelper returns such as tables, rows, cells and example boxes, so the order of the calls
 * is the order of the output. Each paragraph opens with StartXamlParagraaf and an
 * enumMetaXamlParagraaf value, and the AddLinkTo helpers refer to paragraphs, sections or examples
 * by enum value. Example config and Xaml are embedded as verbatim string literals.
 */
using System.Xml;

namespace Obraro
{   
    public  static partial class DocumentCreator
    {
        /// <summary>
        /// Schrijft de sectie over Xaml-controls: inleiding, databinding, commentaarblokken,
        /// commentaar commando's en de voorbeelden (aftelklok, helpknop en staafdiagram).
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="appInfo"></param>
        private static void WriteSectieXaml(XmlNode parent, MetaAppInfo appInfo )
        {
            // Only this call uses parent; every later call writes into div or into an element
            // created under it, so the whole section hangs under this one div.
            XmlElement div = HtmlHelper.AddDiv(parent);
            {
                // The paragraph is identified by its enum value; no return value is kept, and the
                // introduction text that follows goes straight into div.
                StartXamlParagraaf(div, enumMetaXamlParagraaf.Inleiding);

                HtmlHelper.AddTekst(div, "In deze documentatie wordt de volgende definitie gehanteerd: ", true);

                // Text added to adv is nested in the element that AdvStart returns. The next lines
                // write to div again, so the definition stands apart from the explanation after
                // it.
                XmlElement adv = HtmlHelper.AdvStart(div);
                HtmlHelper.AddTekst(adv, "Xaml-files zijn bestanden met de extensie '.xaml' die xaml-code bevatten.", true);
                HtmlHelper.AddTekst(adv, "Deze xaml-code definieert een externe component die tijdens het runnen van de applicatie wordt geparsed.", true);

                HtmlHelper.AddTekst(div, "'Extern' betekent hier dus: 'Buiten de executable'. De opmaak is losgekoppeld van de C#-code.", true);
                // This piece leaves out the true flag because the sentence goes on with the link
                // and the text after it; only the closing piece of the sentence passes true.
                HtmlHelper.AddTekst(div, "Net als afbeeldingen, zijn Xaml definities contentbestanden waarvan het ");
                // The link text is a word in the running sentence, and the target is a whole
                // section (enumMetaSectie.XamlBestand), not a paragraph of this section.
                AddLinkToSectie(div, "gebruik", enumMetaSectie.XamlBestand);
                HtmlHelper.AddTekst(div, " in de config vastgelegd wordt.", true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Het gebruik van Xaml-code geeft extra opmaak mogelijkheden zonder dat de spellogica (lees: executable) hoeft aangepast.", true);
                HtmlHelper.AddTekst(div, "Nadeel is wel dat kennis van xaml vereist is.", true);
                HtmlHelper.AddLineBreak(div);

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Typische toepassingen zijn: ", true);
                // AddTab(div, 1) comes before each list item here; the score-path lines further
                // down pass 2 for lines nested under an item.
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "*) Score displays.", true);
                AddTab(div, 1);
                HtmlHelper.AddTekst(div, "*) (Aftel)klokken.", true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Xaml bestanden kunnen o.a. gebruikt worden om ");
                // These two links use enumMetaParVoorwerpen and enumMetaPopUpImageParagraaf, and
                // later calls use enumMetaXamlParagraaf and enumMetaXamlObsoleteParagraaf, so
                // AddLinkToParagraaf accepts values of several enum types.
                AddLinkToParagraaf(div, "voorwerpen", enumMetaParVoorwerpen.Xaml);
                HtmlHelper.AddTekst(div, " en ");
                AddLinkToParagraaf(div, "PopUpImages", enumMetaPopUpImageParagraaf.Componenten);
                HtmlHelper.AddTekst(div,   " aan te kleden.");
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
            }

            #region databinding
            // The data-binding paragraph goes into the same div; the braces that follow only scope
            // the locals t and vb to this part.
            StartXamlParagraaf(div, enumMetaXamlParagraaf.DataBinding);
            {
                HtmlHelper.AddTekst(div, "Xaml controls worden gebruikt om gegevens te tonen: tijd, score, naam, etc.", true);
                HtmlHelper.AddTekst(div, "Deze gegevens kunnen wijzigen in de loop van het spel/level.", true);
                HtmlHelper.AddLineBreak(div);

                HtmlHelper.AddTekst(div, "Welk xaml-control gecreeerd moet worden, wordt gedefinieerd in de config.", true);
                HtmlHelper.AddTekst(div, "Welke data, waar, geinjecteerd moet worden, wordt vastgelegd in m.b.v. ");
                // The target, enumMetaXamlParagraaf.CommentCommandos, is the same value passed to
                // StartXamlParagraaf further down in this method, so this is a link to a later
                // paragraph of this section.
                AddLinkToParagraaf(div, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
                HtmlHelper.AddTekst(div, ".", true);
                HtmlHelper.AddTekst(div, "Daarnaast zijn er een aantal ");
                // This link uses enumMetaXamlObsoleteParagraaf, a type that none of the
                // StartXamlParagraaf calls in this method takes.
                AddLinkToParagraaf(div, "verouderde en OBSOLETE technieken", enumMetaXamlObsoleteParagraaf.Vullen);
                HtmlHelper.AddTekst(div, " voor het zichtbaar maken en updaten van gegevens.", true);

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Bij een xaml-control vindt op twee soorten momenten data-injectie plaats:", true);
                // The table has three headings, and each TabValueRij call below gives exactly
                // three values, one per column: the moment, what is injected, and which blocks
                // run.
                XmlElement t = HtmlHelper.TabStart(div, "Moment", "Data injectie:", "Commentaar blokken die uitgevoerd worden.");
                // The row order matches the run order described later: at creation LOAD runs
                // before UPDATE, and on a data change only UPDATE runs.
                HtmlHelper.TabValueRij(t, "Control creatie (1X)", "Initialisatie van het control.", "Eerst LOAD, daarna UPDATE");
                HtmlHelper.TabValueRij(t, "Wijziging van de onderliggende data.", "Refresh / updaten van getoonde data.", "Enkel UPDATE");

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "Let op: Tot de 'onderliggende data' behoren ALLE ");
                AddLinkToSectie(div, "tellers", enumMetaSectie.Tellers);
                HtmlHelper.AddTekst(div, ".", true);
                HtmlHelper.AddTekst(div, "Iedere tellerwijziging worden alle Xaml-controls geupdate.", true);
                // The clock name goes through Lib.Kootjes before being joined into the sentence,
                // the same treatment the file name naamplaatje.xaml gets in the example below.
                HtmlHelper.AddTekst(div, "Ivm de ingebouwde klok " + Lib.Kootjes("SpeelTijdInMs") + " is dat dus minstens 1X per seconde.", true);
                HtmlHelper.AddLineBreak(div);

                HtmlHelper.AddTekst(div, "Voor de performance is het dus belangrijk om updates 'licht' te houden.", true);
                // The naamplaatje example follows this advice: its image is loaded in the LOAD
                // block, and the UPDATE block only sets the text.
                HtmlHelper.AddTekst(div, "Om die reden wordt geadviseerd plaatjes waar mogelijk te laden op de 'LOAD' en niet op de 'UPDATE'.", true);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);

                // StartVoorbeeld returns the example container vb; everything up to the closing
                // brace goes into vb rather than div, so the title, explanation and code snippets
                // of the example stay together.
                XmlElement vb = StartVoorbeeld( div, enumMetaVoorbeeld.SpelerNaamPlaatje);
                {
                    HtmlHelper.VbTitle(vb, "Voorbeeld: naamplaatje voor de speler(s).");

                    HtmlHelper.AddTekst(vb, "Dit voorbeeld toont hoe in tellervelden opgeslagen spelernamen via een xaml-control zichtbaar gemaakt kunnen worden.", true);
                    HtmlHelper.AddLineBreak(vb);

                    HtmlHelper.AddTekst(vb, "Definitie van de tellervelden voor de namen:", true);
                    // The verbatim string starts with a line break and doubles every quote, so ""
                    // inside it is one quote character in the shown config. Two fields are
                    // defined, so spelernamen[1] and spelernamen[2], used by the objects below,
                    // each have a start value.
                    HtmlHelper.VbCode(vb, @"
    <SpelTeller BasisID=""spelernamen"">
        <Veld StartWaarde=""Jip""/>
        <Veld StartWaarde=""Janneke""/>
    </SpelTeller>
");
                    HtmlHelper.AddLineBreak(vb);

                    HtmlHelper.AddTekst(vb, "De inhoud van de xaml-file " + Lib.Kootjes("naamplaatje.xaml") + ":", true);
                    // In this Xaml the start values are counted from zero: index 0 is the counter
                    // field reference and index 1 the background file, matching their order in
                    // XamlStartWaarden further down. LOAD sets the image once, while UPDATE
                    // re-reads the counter field each time, so only the text follows data changes.
                    HtmlHelper.VbCode(vb, @"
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

                    HtmlHelper.AddLineBreak(vb);
                    HtmlHelper.AddTekst(vb, "De voorwerpen met de naamplaatjes:", true);
                    // Both objects share naamplaatje.xaml and differ only in start values and
                    // position. The first passes spelernamen[1] and bord.png at CenterX 350, the
                    // second spelernamen[2] and bord2.png at CenterX 650. Traced through the Xaml,
                    // start value 0 picks the name field and start value 1 the background image.
                    HtmlHelper.VbCode(vb, @"
    <Voorwerp XamlControlFile=""naamplaatje.xaml"" XamlStartWaarden=""spelernamen[1]|bord.png"" Breedte=""300"" Hoogte=""-1"" CenterX=""350"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
    <Voorwerp XamlControlFile=""naamplaatje.xaml"" XamlStartWaarden=""spelernamen[2]|bord2.png"" Breedte=""300"" Hoogte=""-1"" CenterX=""650"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
");


                }

                // These breaks are written to div after the example block has closed, so they fall
                // outside the example container.
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
            }
            #endregion
            #region Commentblokken

            // This is the paragraph that the links to CommentaarBlokken point at; tab is declared
            // at method scope, while its rows and cells are scoped to the brace block below.
            StartXamlParagraaf(div, enumMetaXamlParagraaf.CommentaarBlokken);
            HtmlHelper.AddTekst(div, "Een commentaarblok is de definitie van een set ");
            AddLinkToParagraaf(div, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(div, " die op een vast moment (of vaste momenten) uitgevoerd moeten worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Zoals de naam al aangeeft worden commentaarblokken opgenomen als commentaar in de xaml-code.", true);
            HtmlHelper.AddTekst(div, "Om onderscheid te maken tussen 'echt' commentaar en commentaarblokken, hebben de laatste een begin en een eindtag.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er zijn twee soorten commentaarblokken, met elk hun eigen begin- en eindtag:", true);
            // There are five headings. Each row gets three cells from TabValueRij plus two from
            // TabCol. For example, the LOAD row gets the kind, begin tag and end tag, then the
            // form cell and the run-moment cell: five cells, matching the headings.
            XmlElement tab = HtmlHelper.TabStart(div, "Soort", "Begintag", "Eindtag", "Vorm", "Aanroep / uitvoering");
            {
                // rij and col are declared inside this brace block, and the second table further
                // down declares its own rij and col in a sibling block; C# allows this only
                // because the two scopes do not overlap.
                XmlElement rij = HtmlHelper.TabValueRij(tab, "standaard commentaar", "<!--", "-->");
                // TabCol without text returns an empty cell that is then filled piece by piece, so
                // the form column can hold several lines, a tab and a link.
                XmlElement col = HtmlHelper.TabCol(rij);
                {
                    HtmlHelper.AddTekst(col, "<!--", true);
                    AddTab(col, 1);
                    HtmlHelper.AddTekst(col, "..... toelichting .... ", true);
                    HtmlHelper.AddTekst(col, "-->", true);
                }
                // A plain comment is never executed, so the last cell of this row says it does not
                // apply.
                HtmlHelper.TabCol(rij, "Niet van toepassing.", true);

                // For the other rows of the same table, rij and col are reassigned rather than
                // declared again.
                rij = HtmlHelper.TabValueRij(tab, "LOAD-blok", "<!--LOAD", "/LOAD-->");
                col = HtmlHelper.TabCol(rij);
                {
                    HtmlHelper.AddTekst(col, "<!--LOAD", true);
                    AddTab(col, 1);
                    HtmlHelper.AddTekst(col, "..... ");
                    // The instruction-lines placeholder inside the cell links to the
                    // comment-command paragraph, which shows that links can sit inside a table
                    // cell as well as directly in div.
                    AddLinkToParagraaf(col, "instructie regels", enumMetaXamlParagraaf.CommentCommandos);
                    HtmlHelper.AddTekst(col, " .....", true);
                    HtmlHelper.AddTekst(col, "/LOAD-->", true);
                }
                HtmlHelper.TabCol(rij, "1X direct na creatie van het control.");

                rij = HtmlHelper.TabValueRij(tab, "UPDATE-blok", "<!--UPDATE", "/UPDATE-->");
                col = HtmlHelper.TabCol(rij);
                {
                    HtmlHelper.AddTekst(col, "<!--UPDATE", true);
                    AddTab(col, 1);
                    HtmlHelper.AddTekst(col, "..... ");
                    AddLinkToParagraaf(col, "instructie regels", enumMetaXamlParagraaf.CommentCommandos);
                    HtmlHelper.AddTekst(col, " .....", true);
                    HtmlHelper.AddTekst(col, "/UPDATE-->", true);
                }
                // The cell returned by TabCol is kept so that the second bullet can be added to
                // it, which puts both run moments of an UPDATE block in one cell.
                col = HtmlHelper.TabCol(rij, "*) 1X na de creatie van het control en de uitvoering van de LOAD-blokken.", true);
                HtmlHelper.AddTekst(col, "*) Iedere update van de data die vanuit de c# logica wordt 'gepushed'.");
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "LOAD-blokken en UPDATE-blokken zijn optioneel.", true);
            HtmlHelper.AddTekst(div, "Het is toegestaan om meerdere LOAD- en/of UPDATE-blokken te definieren.", true);
            HtmlHelper.AddTekst(div, "I.g.v. meerdere blokken worden de blokken 1 voor 1 verwerkt.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De volgende tabel toont wanneer de c# logica een update/refresh initieert:", true);

            // Two headings. The first two rows use TabRij plus two TabCol calls, and the last uses
            // TabValueRij with one value plus one TabCol, so every row still ends up with two
            // cells.
            XmlElement tabUpdate = HtmlHelper.TabStart(div, "Xaml-control", "refresh-momenten");
            {
                XmlElement rij = HtmlHelper.TabRij(tabUpdate);
                // TabCol returns the cell it created, so the link to the objects paragraph can be
                // added after the word in the same cell.
                XmlElement col = HtmlHelper.TabCol(rij, "op ");
                AddLinkToParagraaf(col, "voorwerp", enumMetaParVoorwerpen.Xaml);
                col = HtmlHelper.TabCol(rij, "*) Iedere teller wijziging (tellerwaarden EN tellervelden)", true);
                HtmlHelper.AddTekst(col, "*) Eventueel aangevuld met spelspecifieke 'momenten/triggers'.");

                rij = HtmlHelper.TabRij(tabUpdate);
                col = HtmlHelper.TabCol(rij, "op ");
                AddLinkToParagraaf(col, "PopUpImage", enumMetaPopUpImageParagraaf.Componenten);
                col = HtmlHelper.TabCol(rij, "*) Iedere teller wijziging (tellerwaarden EN tellervelden)", true);
                HtmlHelper.AddTekst(col, "*) Eventueel aangevuld met spelspecifieke 'momenten/triggers'.");

                // In the last row the first cell is plain text, so TabValueRij fills it directly
                // and only the second cell is built by hand.
                rij = HtmlHelper.TabValueRij(tabUpdate, "overig");
                col = HtmlHelper.TabCol(rij, "*) Toepassing specifieke triggers.", true);
                AddTab(col, 1);
                HtmlHelper.AddTekst(col, "(meestal vallen hier alle tellerwijzigingen onder) ");
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            #endregion
            #region Commentaar commando's

            // This paragraph is the target of the earlier links to CommentCommandos, including
            // those inside the table cells above.
            StartXamlParagraaf(div, enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(div, "Xaml-controls worden m.b.v. commentaar commando's 'gevuld' en 'opgemaakt'", true);
            HtmlHelper.AddTekst(div, "Anders gezegd: commentaar commando's definieren de 'data injectie' in de xaml-controls.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Commentaar commando's zijn regel-georienteerde opdrachten die substituties en property-settings definieren.", true);
            HtmlHelper.AddTekst(div, "Deze instructies worden uitgevoerd na control-creatie (lees: parsen van de xaml-code) en bij data-updates (lees: tellerwijzigingen e.d.).", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Commentaar commando's moeten altijd in een ");
            AddLinkToParagraaf(div, "commentaarblok", enumMetaXamlParagraaf.CommentaarBlokken);
            HtmlHelper.AddTekst(div, " geplaatst worden.", true);
            HtmlHelper.AddTekst(div, "Het soort blok (LOAD- of UPDATE-) bepaalt het moment (of: de momenten) van uitvoering.", true);
            HtmlHelper.AddLineBreak(div);

            // Every Xaml snippet in this method follows this syntax. For example,
            // SetPropValue(txtLabel|Text|$naam$) is one keyword with three pipe-separated
            // parameters: control name, property and value.
            HtmlHelper.AddTekst(div, "Comentaar commando's bestaan uit een keywoord, gevolgd door een parameterlijst tussen ronde haken: ()", true);
            HtmlHelper.AddTekst(div, "Parameters worden gescheiden door een pipe '|'.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De naamkeuze van het keywoord toont het soort opdracht:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) De 'REPLACE'-keywords definieren een uit te voeren substitutie.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) De keywords 'LoadImage' en 'SetProp' definieren een property setting.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Onderstaande tabel toont alle opdracht-keywords.", true);
            // The keyword table is written by a separate method. It lands here, after the syntax
            // explanation and before the countdown paragraph, because the output follows the order
            // of the calls.
            WriteCommentCommandTabel(div);
            HtmlHelper.AddLineBreak(div);
            #endregion
            #region aftelklokken 

            StartXamlParagraaf(div, enumMetaXamlParagraaf.VoorbeeldAftelKlok);
            HtmlHelper.AddTekst(div, "Hieronder volgt de definitie van een aftelklok.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Deze bestaat uit de definitie van een level-einde na X seconden.", true);
            HtmlHelper.AddTekst(div, "Een display (= voorwerp met een xaml-control) toont de resterende tijd:", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De resterende tijd wordt berekend als:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "resterende tijd = X - looptijd", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Dit voorbeeld is in essentie een uitbreiding van: ");
            // GetVoorbeeldTitle supplies the link text, so the link shows the referenced example's
            // own title instead of a fixed phrase.
            AddLinkToVoorbeeld(div, GetVoorbeeldTitle(enumMetaVoorbeeld.LevelEindeNaXSec), enumMetaVoorbeeld.LevelEindeNaXSec);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De toevoeging die hier wordt gemaakt is dat de resterende tijd zichtbaar wordt gemaakt via een Xaml-control", true);
            HtmlHelper.AddTekst(div, "Merk op: niet de LOOPTIJD - zoals bij deze ");
            AddLinkToVoorbeeld(div, "tijdklok", enumMetaVoorbeeld.TijdKlok);
            HtmlHelper.AddTekst(div, " - maar de RESTERENDE TIJD wordt getoond.", true);

            HtmlHelper.AddTekst(div, "De resterende tijd wordt uit de looptijd berekend m.b.v. ");
            AddLinkToParagraaf(div, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dit voorbeeld is een variant op de ");
            AddLinkToVoorbeeld(div, "aftelklok m.b.v. voorwerp-layout", enumMetaVoorbeeld.AftelKlokViaLayout);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "I.g.v. meerdere klokken op het scherm heeft het gebruik van layout 'AftelKlok' een nadeel: ");
            HtmlHelper.AddTekst(div, "De klokken stoppen niet op dezelfde waarde.", true);
            HtmlHelper.AddTekst(div, "Reden is dat voor elk (klok)voorwerp een aparte timer wordt aangemaakt.", true);
            HtmlHelper.AddTekst(div, "Deze timers stoppen nooit exact tegelijk, waardoor maar 1 klok zijn eindwaarde zal bereiken en de anderen er 1 tik boven blijven.", true);
            HtmlHelper.AddLineBreak(div);

            // These sentences explain why the example uses a constant: the duration is needed in
            // both the remaining-time calculation and the level end, and the example below feeds
            // both from SpeelDuurConst.
            HtmlHelper.AddTekst(div, "Een aftelklok m.b.v. een SpelTeller heeft als nadeel dat de speelduur X twee keer opgegeven moet worden.", true);
            HtmlHelper.AddTekst(div, "Als de speelduur verandert, dan moet de config dus op twee plaatsen aangepast worden. Dit maakt onderhoud foutgevoelig.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De speelduur X moet opgegeven worden:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Bij de berekening van de resterende tijd.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Bij de definitie van het leveleinde.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "In sommige situaties kan het gebruik van een ");
            AddLinkToSectie(div, "constante", enumMetaSectie.Constanten);
            HtmlHelper.AddTekst(div, " hier helpen.", true);
            HtmlHelper.AddLineBreak(div);

            // Vb holds the countdown example. Its pieces come in the order constant, counter,
            // level end, Xaml and object, each after a bold-italic label.
            XmlElement Vb = StartVoorbeeld(div, enumMetaVoorbeeld.AftelKlokViaSpelTeller);
            {
                HtmlHelper.VbTitle(Vb, "Aftelklok m.b.v SpelTeller");
                HtmlHelper.AddLineBreak(Vb);

                HtmlHelper.AddBoldItalicTekst(Vb, "Constante:", true);
                HtmlHelper.AddTekst(Vb, "Dit is de definitie van de constante voor de speelduur X die zowel voor 1) de berekening van de resterende tijd als 2) de leveleinde evaluatie gebruikt wordt.", true);
                // SpeelDuurConst is the only place in the example where the duration of 30 is
                // given; the level end and the object both refer to it with c|SpeelDuurConst.
                HtmlHelper.VbCode(Vb, @"
    <Const Key=""SpeelDuurConst"" Value=""30"" />
");
                HtmlHelper.AddLineBreak(Vb);

                HtmlHelper.AddBoldItalicTekst(Vb, "SpelTeller:", true);
                HtmlHelper.AddTekst(Vb, "Dit is de definitie van de SpelTeller 'speelduur' voor de looptijd.");
                // The Xaml below reads this counter by its ID speelduur and treats its value as
                // the elapsed time.
                HtmlHelper.VbCode(Vb, @"
    <SpelTeller BasisID=""speelduur"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" />
");
                HtmlHelper.AddLineBreak(Vb);

                HtmlHelper.AddBoldItalicTekst(Vb, "Level einde:", true);
                HtmlHelper.AddTekst(Vb, "Dit is de definitie van het level einde: 'speelduur X is verstreken'.", true);
                HtmlHelper.AddCode(Vb, @"
    <LevelEinde SpelTellerBasisID=""speelduur"" GrensWaarde=""c|SpeelDuurConst"" />
");
                HtmlHelper.AddLineBreak(Vb);

                HtmlHelper.AddBoldItalicTekst(Vb, "Xaml control:", true);
                HtmlHelper.AddTekst(Vb, "Dit is de xaml-code van de file: 'AftelKlok.xaml'.", true);
                // Traced with the constant at 30: the object passes 30 as start value 0, so
                // $vanaf$ is 30. After 12 seconds $tellerwaarde$ is 12, ReplaceExprResult
                // evaluates 30-12, and the label shows 18. Everything sits in UPDATE, so the value
                // is recomputed on each counter change.
                HtmlHelper.VbCode(Vb, @"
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
                HtmlHelper.AddLineBreak(Vb);

                HtmlHelper.AddBoldItalicTekst(Vb, "Voorwerp", true);
                HtmlHelper.AddTekst(Vb, "Dit is de definitie van het voorwerp die de resterende tijd toont.", true);
                // XamlStartWaarden holds a single value, which matches the single
                // ReplaceStartValue at index 0 in the Xaml.
                HtmlHelper.VbCode(Vb, @"
    <Voorwerp XamlControlFile=""aftelklok.xaml"" XamlStartWaarden=""c|SpeelDuurConst"" CenterX=""512"" CenterY=""768"" DeltaX="""" DeltaY=""-40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0"" />    
");
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            #endregion
            #region voorbeeld helpknop
            StartXamlParagraaf( div, enumMetaXamlParagraaf.VoorbeeldHelpKnop);
  
            HtmlHelper.AddTekst(div, "Het volgende voorbeeld komt uit het KienSpel: 'X op een rij'.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Het doel is om series te verzamelen met een lengte X (3, 4, enz).", true);
            HtmlHelper.AddTekst(div, "Hoe lang de series moeten zijn verschilt per level.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Er zijn twee varianten: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "A) Haal zo veel mogelijk punten (series).", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "B) Maak zo snel mogelijk een serie.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Onderstaand voorbeeld toont de definitie van de help-knop die de tekst toont met:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een omschrijving van de juiste variant.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) De doel serie lengte weergeeft.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De hier gebruikte opzet heeft de volgende voordelen: ", true);
            // Writes the list of advantages into div right after the lead-in sentence and before
            // the example box; moving this call moves the list.
            WriteVoordelenHelpKnopXopEenRij(div); 
            // The container receives the counters, the popup, the Xaml and the objects, in that
            // order.
            XmlElement voorbeeldhelpxopeenrij = StartVoorbeeld(div, enumMetaVoorbeeld.HelpXopRij);
            {
                HtmlHelper.VbTitle(voorbeeldhelpxopeenrij, "Voorbeeld: Helpknop voor Kienspel 'X-op-een-rij'.");
                HtmlHelper.AddLineBreak(voorbeeldhelpxopeenrij);
                HtmlHelper.AddBoldItalicTekst(voorbeeldhelpxopeenrij, "Tellers:", true);
                HtmlHelper.AddTekst(voorbeeldhelpxopeenrij, "De volgende twee tellers worden op rootniveau gedefinieerd:", true);
                // The two empty fields come first so that, counted from one, the field at position
                // N holds the text for series length N. That matches the buttons below: helpA[3]
                // is for series length 3, and helpB[5] is for series length 5. Removing the empty
                // fields would point every button at a different text. The &#xD;&#xA; pairs are
                // XML character references for carriage return plus line feed, which put blank
                // lines between the sentences of each text.
                HtmlHelper.VbCode(voorbeeldhelpxopeenrij, @"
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
                HtmlHelper.AddLineBreak(voorbeeldhelpxopeenrij);
                HtmlHelper.AddBoldItalicTekst(voorbeeldhelpxopeenrij, "PopUpImage:", true);
                HtmlHelper.AddTekst(voorbeeldhelpxopeenrij, "Deze PopUpImage wordt op rootniveau gedefinieerd:", true);
                // The popup has one parameter, helptellerveld, and passes it to help.xaml as its
                // only start value through _{helptellerveld}_. The buttons fill it with
                // toonhelp{helpA[3]} or a similar call, so one popup and one Xaml serve every
                // level.
                HtmlHelper.VbCode(voorbeeldhelpxopeenrij, @"
    <PopUpImage ID=""toonhelp"" Plaatje=""help_back.png"">
      <Par Key=""helptellerveld"" ParType=""tellerID"" DefaultValue="""" />
      <OpenAnimatie Definitie=""GaNaar(240,200,0,360)"" Duur=""0.6""/>
      <SluitAnimatie Definitie=""GaNaarControl(0,0,0,2)"" Duur=""0.6""/>
      <XamlControl XamlControlFile=""help.xaml"" XamlStartWaarden=""_{helptellerveld}_""/>
    </PopUpImage>
");

                HtmlHelper.AddLineBreak(voorbeeldhelpxopeenrij);
                HtmlHelper.AddBoldItalicTekst(voorbeeldhelpxopeenrij, "Xaml-code:", true);
                HtmlHelper.AddTekst(voorbeeldhelpxopeenrij, "Dit is de xaml-code van de file 'help.xaml': ", true);
                // The Xaml has only a LOAD block, so the text is set once when the control is
                // created and later counter changes do not rewrite it; the Text in the markup is
                // replaced by SetPropValue on load.
                HtmlHelper.VbCode(voorbeeldhelpxopeenrij, @"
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
                HtmlHelper.AddLineBreak(voorbeeldhelpxopeenrij);

                HtmlHelper.AddBoldItalicTekst(voorbeeldhelpxopeenrij, "Voorwerpen:", true);
                // Each level has its own object, and the objects differ only in the counter ID and
                // index inside KnopActie.
                HtmlHelper.AddTekst(voorbeeldhelpxopeenrij, "Elk level heeft een eigen helpknop (=voorwerp).", true);
                HtmlHelper.AddLineBreak(voorbeeldhelpxopeenrij);
                HtmlHelper.AddTekst(voorbeeldhelpxopeenrij, "Dit is de voorwerp definitie voor een level van variant A en serielengte = 3", true);
                // Variant A with series length 3 refers to helpA[3]. Given the two empty leading
                // fields, that is the first non-empty text, the one about three stones.
                HtmlHelper.VbCode(voorbeeldhelpxopeenrij, @"
    <Voorwerp Plaatje=""help.png"" Layout="""" KnopActie=""ToggleVoorwerpPopUpImage(toonhelp{helpA[3]})"" KnopTrigger=""indrukknop"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Breedte=""64"" Hoogte=""64"" Orientatie=""0""  />
");
                HtmlHelper.AddTekst(voorbeeldhelpxopeenrij, "Dit is de voorwerp definitie voor een level van variant B en serielengte = 5", true);
                // Variant B with length 5 refers to helpB[5], the helpB text about five stones.
                HtmlHelper.VbCode(voorbeeldhelpxopeenrij, @"
    <Voorwerp Plaatje=""help.png"" Layout="""" KnopActie=""ToggleVoorwerpPopUpImage(toonhelp{helpB[5]})"" KnopTrigger=""indrukknop"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Breedte=""64"" Hoogte=""64"" Orientatie=""0""  />
");



            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            #endregion voorbeeld helpknop
            #region voorbeeld staafdiagram

            StartXamlParagraaf(div, enumMetaXamlParagraaf.VoorbeeldStaafdiagram);
            HtmlHelper.AddTekst(div, "Het volgende voorbeeld komt uit het KaartSpel.", true);
            HtmlHelper.AddTekst(div, "Hierbij is het kaartspel gevuld met A-B vragen.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "De selecties worden geschreven naar de scorefile: 'scores.xml':", true);
            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Alle 'A' antwoorden worden geschreven naar: ", true);
            // The path goes one step deeper than its label, hence AddTab with 2.
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "scores/<vraag>/A", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Alle 'B' antwoorden worden geschreven naar: ", true);
            AddTab(div, 2);
            HtmlHelper.AddTekst(div, "scores/<vraag>/B", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "Hierbij is <vraag> gelijk aan 'vraag1', 'vraag2', 'vraag3', of .... ", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Zodra een vraag is beantwoord, wordt een PopUpImage getoond met", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) De antwoordteksten A en B", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Per antwoordtekst het percentage dat uitdrukt hoe vaak voor dat antwoord gekozen is.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een staafdiagram dat het percentage zichtbaar maakt.", true);
            HtmlHelper.AddLineBreak(div);


            
            // StaafVB holds the bar chart example. Its popup, question and Xaml snippets are
            // written with AddCode rather than VbCode.
            XmlElement StaafVB = StartVoorbeeld(div, enumMetaVoorbeeld.StaafDiagrammenKaartSpel);
            {
                HtmlHelper.VbTitle(StaafVB, "Voorbeeld kaartspel - staafdiagrammen.");
                HtmlHelper.AddLineBreak(StaafVB);

                HtmlHelper.AddTekst(StaafVB, "Dit is de definitie van de PopUpImage:", true);
                // The three Par keys are filled from the braces in a question's
                // Item_PopUpImageIDs, in order, and passed on as start values 0, 1 and 2 through
                // XamlStartWaarden.
                HtmlHelper.AddCode(StaafVB, @"
    <PopUpImage ID=""uitslag"" Plaatje=""uitslag.png"" Event=""VraagBeantwoord"" TriggerFilter=""Kaart|Vraag|Item"" Breedte=""1"" LaagSoort=""voorwerplaag"">
      <Par Key=""vraag"" DefaultValue=""0"" ParType=""tekst"" />
      <Par Key=""tekstA"" DefaultValue=""tekst A"" ParType=""tekst"" />
      <Par Key=""tekstB"" DefaultValue=""tekst B"" ParType=""tekst"" />
      <XamlControl Breedte=""400"" XamlControlFile=""uitslag.xaml"" XamlStartWaarden=""_{vraag}_|_{tekstA}_|_{tekstB}_"" />
      <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
    </PopUpImage>
");
                HtmlHelper.AddTekst(StaafVB, "Merk op: de drie parameters worden gebruikt om een xaml-control via de startwaarden-definitie te vullen.", true);

                HtmlHelper.AddLineBreak(StaafVB);

                HtmlHelper.AddTekst(StaafVB, "Dit is een voorbeeld van een vraag definitie (vraag 12).", true);
                // For question 12, uitslag{vraag12}{...}{...} gives vraag the value vraag12 and
                // the two answer texts. ScoreGroep vraag12 with ScoreCode A or B matches the
                // scores/<vraag>/A and /B paths described above.
                HtmlHelper.AddCode(StaafVB, @"
      <Vraag Item_PopUpImageIDs=""uitslag{vraag12}{Altijd teveel kleren aan }{Altijd te weinig kleren aan }"">
        <Item Code=""vraag"" Tekst=""OF"" />
        <Item Code=""optieA"" Tekst=""Altijd teveel kleren aan "" ScoreGroep=""vraag12"" ScoreCode=""A"" />
        <Item Code=""optieB"" Tekst=""Altijd te weinig kleren aan"" ScoreGroep=""vraag12"" ScoreCode=""B"" />        
      </Vraag>
");

                HtmlHelper.AddLineBreak(StaafVB);
                HtmlHelper.AddTekst(StaafVB, "Dit is de definitie van het xaml-control 'uitslag.xaml':", true);
                // Traced for vraag12 with shares of 40 and 60: $vraag$ is vraag12,
                // ReplaceDataPadScorePerc reads scores/vraag12/A and B, ctrl01 gets Height 40 and
                // ctrl02 Height 60, and Label1b and Label2b show those numbers. Each bar is drawn
                // against a reference border of Height 100 with the same bottom margin. The middle
                // column has width 0, so the two bars fill the outer star columns.
                HtmlHelper.AddCode(StaafVB, @"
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
            }

            // The closing breaks end the section inside div; the method returns nothing, because
            // all its output was added to the tree under parent.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            #endregion

        }




    }
}
