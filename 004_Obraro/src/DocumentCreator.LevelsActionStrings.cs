/*
 * Builds HTML documentation pages as XML nodes for level endings, level phases, level navigation,
 * level transitions and the action-string reference. Each Write method appends its own div under
 * the given parent and fills it through HtmlHelper with Dutch text, tables, code examples and
 * links to other sections, paragraphs, nodes, attributes and examples. The level-end and
 * level-transition pages also read configuration metadata from MetaAppInfo. The action-string part
 * sorts appInfo.ActionStrings by name and writes a heading and an explanation for each one. It
 * then writes an anchor and a definition table per keyword, so that links to an action-string
 * keyword have a target to jump to.
 */
using System;
using System.Xml;
using System.Linq;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        #region Sectie-Level-Einde

        /// <summary>
        /// Writes the level-end section in three parts: natural end, end through a button action,
        /// and end through a config definition. The parts are followed by one worked example. The
        /// text goes into a new child div. Only the two closing line breaks are appended to the
        /// parent itself.
        /// </summary>
        private static void WriteSectieLevelEinde(XmlNode parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            // obraroCfg is the same object as appInfo under another name, so both give the same
            // nodes.
            var obraroCfg = appInfo;
            // Collects the metadata nodes named LevelEinde. They are used only at the end of part
            // 3, where WriteDefinitieLocaties lists the places in the config tree where a level
            // end may be defined.
            var eindeColl = obraroCfg.GetNodesFromName("LevelEinde");
            //
            // Ondersteunende documentatie
            //
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Het level-einde is het einde van de ");
            // The link goes to the level-phases section, which WriteSectieLevelFasen fills.
            AddLinkToSectie(div, "spelfase", enumMetaSectie.LevelFasen);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Na het voltooien van een level moet de speler vaak het resultaat bekijken.", true);
            HtmlHelper.AddTekst(div, "Daarom worden level-einde en level-overgang vaak gescheiden door de wachtfase.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            // The three bullets that follow link to the paragraphs NatuurlijkEinde, KnopActie and
            // ConfigDefintie. StartParagraaf opens those paragraphs further down with the same
            // enum values, so each bullet and its paragraph heading share one
            // enumMetaParLevelEinde member.
            HtmlHelper.AddTekst(div, "Het leveleinde kan op verschillende manieren bereikt (getriggerd) worden:", true);
            // AddTab with level 1 indents each bullet line by one step before its "*)" text.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Bij spelen wordt ");
            AddLinkToParagraaf(div, "natuurlijk level-einde", enumMetaParLevelEinde.NatuurlijkEinde);
            HtmlHelper.AddTekst(div, " bereikt.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Er wordt een ");
            AddLinkToParagraaf(div, "knop", enumMetaParLevelEinde.KnopActie);
            HtmlHelper.AddTekst(div, " ingedrukt of getriggerd, die een level-einde forceert.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Bij spelen wordt een ");
            AddLinkToParagraaf(div, "in de config gedefinieerd level-einde", enumMetaParLevelEinde.ConfigDefintie);
            HtmlHelper.AddTekst(div, " bereikt.", true);
            HtmlHelper.AddLineBreak(div);
            //
            // Deel 1 - Natuurlijk Level Einde
            // 
            StartParagraaf(div, enumMetaParLevelEinde.NatuurlijkEinde);
            // Part 1 only explains in prose. No config data is read, because the natural end is
            // fixed in the game code.
            HtmlHelper.AddTekst(div, "Bijna elk spel kent een natuurlijk einde.", true);
            HtmlHelper.AddTekst(div, "Zoals de naam al zegt, dit is het moment waarop het level natuurlijk (vanuit de aard van het spel, vanzelfsprekend) voltooid is.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Bij het klikspel is het level voltooid als alle tegels gekoppeld zijn aan hun 'wederhelft'.", true);
            HtmlHelper.AddTekst(div, "Bij het spel draaiparen is het level voltooid als alle paren gevonden zijn.", true);
            HtmlHelper.AddTekst(div, "Bij het treinspel is het level voltooid als alle wagons gevuld zijn.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Het natuurlijk level-einde is voor ieder spel anders.", true);
            HtmlHelper.AddTekst(div, "Deze is in de code vastgelegd. Zij kan niet via de config worden beinvloed. Ook niet aan/uit gezet.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            //
            // Deel 2 - Level-Einde via knopactie
            //
            StartParagraaf(div, enumMetaParLevelEinde.KnopActie);
            HtmlHelper.AddTekst(div, "M.b.v. een ");
            // The link goes to the section on button actions, where the button triggers are
            // described.
            AddLinkToSectie(div, "knopactie", enumMetaSectie.KnopActies);
            HtmlHelper.AddTekst(div, " kan een level-einde getriggerd, of door de gebruiker 'geforceerd' worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Hierbij moet het keyword ");
            // MaakActionStringDefTable writes keyword anchors from the action-string name and the
            // keyword's NameOfEnumField. Here those two are AppActies and EindeLevel, and the
            // third argument is the visible link text.
            AddLinkToActionStringKeyWord(div, "EindeLevel", "AppActies", "EindeLevel");
            HtmlHelper.AddTekst(div, " gebruikt worden.", true);
            HtmlHelper.AddLineBreak(div);
            // The link points to the AftelKlokViaLayout example, so that example must be written
            // elsewhere with StartVoorbeeld under the same enumMetaVoorbeeld value.
            AddLinkToVoorbeeld(div, "Hier", enumMetaVoorbeeld.AftelKlokViaLayout);
            HtmlHelper.AddTekst(div, " staat een uitgebreid voorbeeld van een level-einde geinitieerd door een aftelklok.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            //
            // Deel 3 - Level-Einde definitie via config
            //
            StartParagraaf(div, enumMetaParLevelEinde.ConfigDefintie);
            HtmlHelper.AddTekst(div, "Leveleinden kunnen ook toegevoegd worden m.b.v. de node: ");
            // The node link uses the tag key ndLevelEinde, while the visible text is the plain
            // node name.
            AddLinkToNode(div, "LevelEinde", "ndLevelEinde");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Merk op: deze level-einden zijn altijd op SPEL-tellers ");
            AddLinkToSectie(div, "speltellers", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(div, " gebaseerd.", true);
            HtmlHelper.AddTekst(div, "Of een level-einde is bereikt volgt uit de evaluatie van een spelteller tegen een grenswaarde.", true);
            HtmlHelper.AddLineBreak(div);
            // The text states that one game counter can expand into several counter IDs. For
            // example, a counter with three sequence numbers is checked three times against the
            // limit, and a single positive result is enough to end the level.
            HtmlHelper.AddTekst(div, "Een spelteller kan meerdere tellers (lees: tellerID's) definieren door de toevoeging van een code en/of volgnummer.", true);
            HtmlHelper.AddTekst(div, "Als dit het geval is bij de in het level-einde gedefinieerde spelteller, dan worden deze allemaal individueel vergeleken met de grenswaarde.", true);
            HtmlHelper.AddTekst(div, "Bij minimaal een overschreiding / positieve evaluatie is een level-einde bereikt.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Leveleinden kunnen alleen op sectie-niveau in de config tree gedefinieerd worden: ");
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            WriteDefinitieLocaties(div, eindeColl);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            //
            // Voorbeeld
            //

            var vb0 = StartVoorbeeld(div, enumMetaVoorbeeld.LevelEindeNaXSec);

            // vb0 is the example block opened with the LevelEindeNaXSec value. The title, steps
            // and code of this example are appended to vb0, not to div.
            HtmlHelper.VbTitle(vb0, "Voorbeeld: Leveleinde na 30 seconden.");
            HtmlHelper.AddLineBreak(vb0);
            HtmlHelper.AddTekst(vb0, "Stap 1) Maak een ");
            AddLinkToSectie(vb0, "SpelTeller", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(vb0, " gekoppeld aan een systeemteller:", true);
            // The verbatim string uses doubled quotes to produce normal quotes in the shown XML.
            // Its BasisID "levelduur" is the same value that the LevelEinde snippet in step 2 uses
            // as SpelTellerBasisID.
            HtmlHelper.VbCode(vb0, @"
        <SpelTeller BasisID=""levelduur"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec""/>
                ");
            HtmlHelper.AddTekst(vb0, "Stap 2) Maak een ");
            AddLinkToNode(vb0, "LevelEinde", "ndLevelEinde");
            // Worked case: the counter follows TijdVerstrekenInSec, and GrensWaarde 30 ends the
            // level once the evaluation against 30 is positive, which matches the 30 seconds in
            // the title.
            HtmlHelper.AddTekst(vb0, " met grenswaarde = 30.", true);
            HtmlHelper.VbCode(vb0, @"
        <LevelEinden>
            <LevelEinde SpelTellerBasisID=""levelduur"" GrensWaarde=""30""/>
        </LevelEinden>
                ");
          
            // *************************************************************************************************************************************
            // ----- Einde Generator Delen -----------------------------------------------------------------------------------------------------
            // *************************************************************************************************************************************

            HtmlHelper.AddLineBreak(parent);
            // These breaks go to the parent after the whole section div, which separates this
            // section from whatever is appended to the parent next.
            HtmlHelper.AddLineBreak(parent);
            
        }

        #endregion

        #region Sectie-SpelFasen

        /// <summary>
        /// Writes the level-phases section in three blocks: a short overview table of the four
        /// phases, a table of when each phase starts and ends, and a table of the main sounds tied
        /// to those phases.
        /// </summary>
        private static void WriteSectieLevelFasen(XmlNode parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            //
            // I. Het spel is opgedeeld in 4 fasen:
            //
            HtmlHelper.AddBoldTekst(div, "Verdeling in fasen.", true);
            HtmlHelper.AddTekst(div, "Ieder level worden de volgende fasen doorlopen: ", true);
            // This overview table uses TabStart with TabHeaderRij and TabValueRij, two columns and
            // four value rows. The two detailed tables below set their column widths explicitly.
            var table = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(table, "Fase", "Voorwaarde");
            HtmlHelper.TabValueRij(table, "Beginanimatie", "Indien gedefinieerd in c# code.");
            HtmlHelper.TabValueRij(table, "Spelfase", "< ALTIJD >");
            HtmlHelper.TabValueRij(table, "Wachtfase", "Volgende levelknop gedefinieerd in de config.");
            HtmlHelper.TabValueRij(table, "Eindanimatie", "Indien gedefinieerd in c# code.");
            HtmlHelper.AddTekst(div, "Beginanimaties kunnen niet worden 'uitgezet'.", true);
            HtmlHelper.AddTekst(div, "M.b.v. een ");
            AddLinkToSectie(div, "variant-definitie", enumMetaSectie.Varianten);
            HtmlHelper.AddTekst(div, " kan wel gedefinieerd worden dat de eindanimatie overgeslagen moet worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            //
            // II. Fase Overgangen
            //
            HtmlHelper.AddBoldTekst(div, "Fase overgangen.", true);
            HtmlHelper.AddTekst(div, "Elke fase heeft zijn eigen start- en eindmoment.", true);
            HtmlHelper.AddTekst(div, "Afhankelijk van de configuratie is de verdeling van het level in fasen als volgt:", true);
            // WriteSpelFaseTabel appends its table to the same div, so it appears directly under
            // the "Fase overgangen" heading.
            WriteSpelFaseTabel(div);
            HtmlHelper.AddLineBreak(div);
            //
            // III. Hoofdgeluiden
            //
            HtmlHelper.AddBoldTekst(div, "Hoofdgeluiden", true);
            HtmlHelper.AddTekst(div, "De vier fasen hangen nauw samen met de ");
            // The link goes to the sound-call section, which describes the main sounds in this
            // table.
            AddLinkToSectie(div, "hoofdgeluiden", enumMetaSectie.GeluidCall);
            HtmlHelper.AddTekst(div, ":", true);
            WriteHoofdGeluidTabel(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Builds a three-column table (20%, 40%, 40%) with a header row and four rows, one per
        /// main sound. Each row gives the sound's name, when it starts and when it stops. The cell
        /// variables are reused per row, so further AddTekst calls on col1 or col2 extend the cell
        /// of the row just added.
        /// </summary>
        private static void WriteHoofdGeluidTabel(XmlElement div)
        {
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.AddTableCol(table, "20%");
            HtmlHelper.AddTableCol(table, "40%");
            HtmlHelper.AddTableCol(table, "40%");
            var tRow = HtmlHelper.TabRij(table);
            HtmlHelper.TabHd(tRow, "Geluid");
            HtmlHelper.TabHd(tRow, "Start van het geluid");
            HtmlHelper.TabHd(tRow, "Einde van het geluid");
            var tr = HtmlHelper.AddTableRow(table);
            var col0 = HtmlHelper.AddTableCell(tr, "Begin-animatie-geluid");
            var col1 = HtmlHelper.AddTableCell(tr, "Start begin-animatie.", true);
            // Appended to the same start cell, this line covers the case without a begin
            // animation.
            HtmlHelper.AddTekst(col1, "Igv geen begin-animatie: moment dat begin-animatie gestart ZOU worden.", true);
            var col2 = HtmlHelper.AddTableCell(tr, "Natuurlijk einde van het geluid.");
            tr = HtmlHelper.AddTableRow(table);
            col0 = HtmlHelper.AddTableCell(tr, "Achtergrond-geluid");
            col1 = HtmlHelper.AddTableCell(tr, "Start spel-fase. D.w.z. direct na einde begin-animatie.", true);
            HtmlHelper.AddLineBreak(col1);
            HtmlHelper.AddTekst(col1, "Uitzondering:", true);
            // This AddTekst has no true argument, unlike the lines around it, and it is the last
            // text in this cell.
            HtmlHelper.AddTekst(col1, "Als begin-animatie-geluid langer duurt dan de begin-animatie zelf (of er is geen begin-animatie), dan wordt starten van het achtergrond geluid uitgesteld, totdat het begin-animatie-geluid voltooid is.");
            // The end cell lists two separate stop triggers for the background sound, followed by
            // a note on why no natural end applies.
            col2 = HtmlHelper.AddTableCell(tr, "1) Leveleinde.", true);
            HtmlHelper.AddTekst(col2, "2) Volgende-level-knop ingedrukt.", true);
            HtmlHelper.AddLineBreak(col2);
            HtmlHelper.AddTekst(col2, "Opmerking:", true);
            HtmlHelper.AddTekst(col2, "Geen natuurlijk einde, omdat achtergrond-geluid in de regel als een repeterend geluid gedefinieerd wordt.", true);
            tr = HtmlHelper.AddTableRow(table);
            col0 = HtmlHelper.AddTableCell(tr, "Level-completed-geluid");
            col1 = HtmlHelper.AddTableCell(tr, "Level-einde DOOR 'completing' (=voltooien/uitspelen)");
            col2 = HtmlHelper.AddTableCell(tr, "1) Natuurlijk einde van het geluid.", true);
            HtmlHelper.AddTekst(col2, "2) Volgende-level-knop ingedrukt.", true);
            tr = HtmlHelper.AddTableRow(table);
            col0 = HtmlHelper.AddTableCell(tr, "Eind-animatie-geluid");
            col1 = HtmlHelper.AddTableCell(tr, "Start eind-animatie.", true);
            HtmlHelper.AddTekst(col1, "Igv geen eind-animatie: moment dat eind-animatie gestart ZOU worden.", true);
            // The eind-animatie end cell has a single line, so nothing else is appended to col2 in
            // this row.
            col2 = HtmlHelper.AddTableCell(tr, "Enkel NA natuurlijk einde van het geluid.", true);
        }

        /// <summary>
        /// Builds the phase-transition table in the same layout as WriteHoofdGeluidTabel: three
        /// columns of 20/40/40 percent, a header row, and four rows for the begin animation, game
        /// phase, wait phase and end animation. Each row gives the event that starts and ends that
        /// phase.
        /// </summary>
        private static void WriteSpelFaseTabel(XmlElement div)
        {
            XmlElement table = HtmlHelper.TabStart(div);
            HtmlHelper.AddTableCol(table, "20%");
            HtmlHelper.AddTableCol(table, "40%");
            HtmlHelper.AddTableCol(table, "40%");
            var tRow = HtmlHelper.TabRij(table);
            HtmlHelper.TabHd(tRow, "Spelfase");
            HtmlHelper.TabHd(tRow, "Start van de fase");
            HtmlHelper.TabHd(tRow, "Einde van de fase");
            var tr = HtmlHelper.AddTableRow(table);
            var col0 = HtmlHelper.AddTableCell(tr, "Beginanimatie");
            var col1 = HtmlHelper.AddTableCell(tr, "Na voltooien level-overgang.", true);
            var col2 = HtmlHelper.AddTableCell(tr, "Natuurlijk einde beginanimatie.", true);
            tr = HtmlHelper.AddTableRow(table);
            col0 = HtmlHelper.AddTableCell(tr, "Spel-fase");
            col1 = HtmlHelper.AddTableCell(tr, "Einde beginanimatie.", true);
            // A second line in the same start cell covers the case where there is no begin
            // animation.
            HtmlHelper.AddTekst(col1, "Als er geen beginanimatie is, direct na voltooien level-overgang.", true);
            col2 = HtmlHelper.AddTableCell(tr, "1) Leveleinde.", true);
            HtmlHelper.AddTekst(col2, "2) Volgende-level-knop ingedrukt.", true);
            tr = HtmlHelper.AddTableRow(table);
            col0 = HtmlHelper.AddTableCell(tr, "Wacht-fase");
            col1 = HtmlHelper.AddTableCell(tr, "Leveleinde");
            col2 = HtmlHelper.AddTableCell(tr, "1) Volgende-level-knop ingedrukt.", true);
            // Two alternative ends of the wait phase are listed. The second applies only when no
            // next-level button exists.
            HtmlHelper.AddTekst(col2, "2) Einde level-completed-geluid indien geen volgende-level-knop.");
            tr = HtmlHelper.AddTableRow(table);
            col0 = HtmlHelper.AddTableCell(tr, "Eindanimatie");
            col1 = HtmlHelper.AddTableCell(tr, "Volgende-level-knop ingedrukt.", true);
            HtmlHelper.AddLineBreak(col1);
            HtmlHelper.AddTekst(col1, "Indien geen volgende-level-knop aanwezig: ", true);
            HtmlHelper.AddTekst(col1, "Einde level-comleted-geluid.", true);
            // The end animation ends only when both the animation and its sound have finished,
            // unlike the begin animation, which ends on its own natural end.
            col2 = HtmlHelper.AddTableCell(tr, "Eindanimatie EN eind-animatie-geluid BEIDEN voltooid.", true);
           
        }
        #endregion

        #region Sectie Level Navigatie

        /// <summary>
        /// Writes the level-navigation section. It first explains the two ways to change the order
        /// of repetitions, with an example of a random jump. It then explains level IDs and gives a
        /// three-part example that shows the current level ID on an object.
        /// </summary>
        private static void WriteSectieLevelNavigatie(XmlNode parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddTekst(div, "Default worden de herhalingen in de volgorde van de config doorlopen.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er zijn twee mechanismen waarmee de herhalingvolgorde kan worden beinvloed:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) ");
            // Named arguments give the link text, the node tag key ndHerhaling and the attribute
            // to link to.
            AddLinkToAttribuut(div, tekst: "Moeilijkheidsgraad", tagName: "ndHerhaling", attribuutName: "Moeilijkheidsgraad");
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Door het opgeven van het: ");
            // The visible text says next-level ID, but the link target is the ID attribute of the
            // repetition node.
            AddLinkToAttribuut(div, tekst: "volgende-level-ID", tagName: "ndHerhaling", attribuutName: "ID");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Van deze twee wordt de tweede het meest gebruikt.", true);
            HtmlHelper.AddLineBreak(div);
            // This example block is opened with VbStart and no enumMetaVoorbeeld value, unlike the
            // level-end example, which is opened with StartVoorbeeld.
            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: random level.");
            // The verbatim string is written as code. Its KnopActie value holds two actions
            // separated by a pipe, with L1 and L4 as arguments of the first one.
            HtmlHelper.VbCode(vb, 
            @"
    <Voorwerp Plaatje=""NextLevel.png"" KnopActie=""VolgendeHerhalingID(L1,L4)|VolgendeLevel"" KnopTrigger=""indrukknop"" 
          Breedte=""60"" Hoogte=""60"" CenterX=""1024"" CenterY=""768"" DeltaX=""-100"" DeltaY=""-150"" 
          LaagIndex=""-1"" Orientatie=""0"" />
");
            HtmlHelper.VbTekst(vb, "Stel er zijn 4 levels zijn met de ID's 'L1', 'L2', 'L3' en 'L4'. ", true);
            HtmlHelper.VbTekst(vb, "In dat geval kan met dit voorwerp naar een random level gesprongen.", true);
            // These breaks are appended to div, so they follow the example block rather than
            // sitting inside it.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Ieder level heeft een uniek ID.", true);
            HtmlHelper.AddTekst(div, "Deze kan expliciet in de config gedefinieerd worden.", true);

            HtmlHelper.AddTekst(div, "Voor de levels dat dit niet gedaan is, wordt runtime een ID gegenereerd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Voor debug doeleinden kan met een eenvoudige truuk het huidige level ID zichtbaar gemaakt worden.", true);
            HtmlHelper.AddLineBreak(div);

            //
            // Voorbeeld
            //
            var vbHtml = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbHtml, "Voorbeeld: Maak het huidige level ID zichtbaar op een voorwerp(knop).");
            HtmlHelper.AddLineBreak(vbHtml);
            HtmlHelper.VbTekst(vbHtml, "De teller:", true);
            // The three snippets in this example are linked by name: the counter curlevelid with
            // field [1], and the XAML file levelbord.xaml, which the object refers to through
            // XamlControlFile.
            HtmlHelper.VbCode(vbHtml, 
            @"
    <SpelTeller BasisID=""curlevelid"" Event=""Geen"">
      <Veld StartWaarde=""?""/>
    </SpelTeller>    
");
            HtmlHelper.AddLineBreak(vbHtml);



            HtmlHelper.VbTekst(vbHtml, "Het xaml-bestand 'levelbord.xaml':", true);
            // The XAML snippet's UPDATE comment refers to the counter field curlevelid[1] and to
            // the TextBlock named label2, which is declared in the same snippet.
            HtmlHelper.VbCode(vbHtml, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--UPDATE
        ReplaceTeller($id$|curlevelid[1])
        SetPropValue(label2|Text|$id$)
    /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""1080"" Height=""240"">
      <Grid Width=""1080"" Height=""240"">
        <TextBlock x:Name=""label2"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""white"" FontFamily=""Courier New"" FontSize=""84"" FontWeight=""Bold"" TextAlignment=""Center""/>
      </Grid>
    </Canvas>
");
            HtmlHelper.AddLineBreak(vbHtml);

            HtmlHelper.VbTekst(vbHtml, "Het voorwerp:", true);
            // The object's KnopActie uses the same counter field, curlevelid[1], that the XAML
            // snippet reads, which ties the three snippets together.
            HtmlHelper.VbCode(vbHtml, @"
    <Voorwerp Plaatje=""bord.png"" XamlControlFile=""levelbord.xaml"" 
        KnopTrigger=""indrukknop"" KnopActie=""Release|HerhalingIDnaarTellerVeld(curlevelid[1])"" 
        Breedte=""150"" Hoogte=""-1"" CenterX=""1024"" CenterY=""768"" DeltaX=""-100"" DeltaY=""-75"" Orientatie=""0"" 
        LaagIndex=""-1""  />
");
     
            // Three breaks on div close the section after the example block.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        #endregion

        #region Sectie Level-Overgang

        /// <summary>
        /// Writes the level-transition section. It gives two sentences of explanation and then an
        /// options table for the EindeLevelPauze attribute of the repetition node, built from
        /// appInfo by WriteAttribOptionTable.
        /// </summary>
        private static void WriteSectieLevelOvergang(XmlNode parent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);

            HtmlHelper.AddTekst(div, "De overgang van het huidige level naar het volgende level, wordt een level overgang genoemd.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Op ieder moment NA de begin-animatie wordt een level-overgang geforceerd zodra op een volgende-level-knop gedrukt wordt.",true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Of na het bereiken van een level-einde een level-overgang getriggerd wordt hangt af van het attribuut ");
            AddLinkToAttribuut(div, "EindeLevelPauze", "ndHerhaling", "EindeLevelPauze");
            // Unlike the lines before, this text has no true argument, and the options table
            // follows directly after it.
            HtmlHelper.AddTekst(div, " op de herhaling-node.");
            // The attribute is named twice, once for the link and once for the table lookup,
            // together with the tag key ndHerhaling.
            WriteAttribOptionTable(div,"EindeLevelPauze","ndHerhaling","EindeLevelPauze",appInfo);
        }

        #endregion

        #region Action String Info

        /// <summary>
        /// Writes the action-string overview. For each action string it adds an anchor, an h3
        /// heading, the explanation and the keyword tables. The AppActies string gets an extra
        /// quick list before its keyword tables.
        /// </summary>
        private static void WriteOverzActionStringInfo(XmlNode hoofdstukParent, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(hoofdstukParent);
            var strings = appInfo.ActionStrings;
            // OrderBy sorts by Naam with the default string comparer and keeps the original order
            // for equal names. Because it is lazy, the sorting runs when the foreach starts.
            var asOrder = strings.OrderBy(x => x.Naam);
            foreach (var asInfo in asOrder)
            {
                // div is replaced by a new child of the previous div on every pass, so each action
                // string is nested one level deeper than the one before. For example, the third
                // one sits four divs below hoofdstukParent.
                div = HtmlHelper.AddDiv(div); // hierachie opgeschoven
                // The anchor name comes from the action-string name. Keyword anchors are built
                // later from that same name together with the keyword.
                var anchor = GetAnchorNameFromActionString(asInfo.Naam);
                HtmlHelper.AddAncherPoint(div, anchor);
                // The "(Enkelvoudig)" suffix is added only when HasSingleKeyWord is true;
                // otherwise the heading gets no suffix.
                string single = asInfo.HasSingleKeyWord == true ? " (Enkelvoudig)" : "";
                HtmlHelper.AddHeaderTekst(div, "h3", "Action string: " + asInfo.Naam + single);
                HtmlHelper.AddTekst(div, asInfo.Uitleg);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
                // Only the action string named exactly AppActies gets the quick list, which is
                // written before its definition tables.
                if (asInfo.Naam == "AppActies")
                {
                    HtmlHelper.AddLineBreak(div);
                    WriteQuickListActionString(div, "AppActies",1,appInfo);
                    HtmlHelper.AddLineBreak(div);
                    HtmlHelper.AddLineBreak(div);
                    HtmlHelper.AddLineBreak(div);
                }
                MaakActionStringDefTable(div, asInfo);
                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddLineBreak(div);
                
            }
        }

        /// <summary>
        /// Writes one table per keyword of the action string. Each keyword first gets an anchor,
        /// then a table with a name row and a row for the explanation and call syntax. One more row
        /// follows for each parameter, or, when there are no parameters, a note in the explanation
        /// cell.
        /// </summary>
        private static void MaakActionStringDefTable(XmlNode parent, MetaActionString actionString)
        {
            foreach (var keyword in actionString.KeyWords)
            {
                //
                // anchorpoint, zodat er direct naar toegesprongen kan worden.
                //
                string keywordAnchor = GetAnchorNameFromActionStringKeyWord(actionString.Naam, keyword.NameOfEnumField);
                // The anchor is placed before the table so that a jump to it lands at the start of
                // the keyword's table.
                HtmlHelper.AddAncherPoint(parent, name: keywordAnchor);
                //
                // open de tabel
                //
                var table =HtmlHelper.AddTable(parent);
                // The table element is already appended, so this break comes after it in the
                // parent. Rows added later still go into the table.
                HtmlHelper.AddLineBreak(parent);
                // The four column widths (10%, 5%, 10% and 75%) add up to 100%. They match the
                // four cells of each parameter row: position and name, data type, required text
                // and explanation.
                HtmlHelper.AddTableCol(table, "10%");
                HtmlHelper.AddTableCol(table, "5%");
                HtmlHelper.AddTableCol(table, "10%");
                HtmlHelper.AddTableCol(table, "75%");
                //
                // table row
                //
                var tr = HtmlHelper.AddTableRow(table);
                HtmlHelper.AddTableCell(tr, tekst: keyword.NameOfEnumField, colSpan: 4);
                // The bgcolor attribute marks the keyword's name row, which spans all four
                // columns.
                tr.SetAttribute("bgcolor", "#ADD8E6");
                var tr1 = HtmlHelper.AddTableRow(table);
                // tc1 spans all four columns. It receives the explanation, the extra lines, the
                // call syntax and, for keywords without parameters, the closing note.
                var tc1 = HtmlHelper.AddTableCell(tr1, string.Empty, 4);
                if (string.IsNullOrEmpty(keyword.Uitleg) == false)
                {
                    HtmlHelper.AddTekst(tc1, keyword.Uitleg);
                    HtmlHelper.AddLineBreak(tc1);
                    HtmlHelper.AddLineBreak(tc1);
                }
                // UitlegVervolg may be null and is then skipped. When it is present but empty,
                // regel stays false, so no extra break is added.
                if (keyword.UitlegVervolg != null)
                {
                    bool regel = false;
                    foreach (var extraUitleg in keyword.UitlegVervolg)
                    {
                        regel = true;
                        HtmlHelper.AddTekst(tc1, extraUitleg);
                        HtmlHelper.AddLineBreak(tc1);
                    }
                    if (regel == true) HtmlHelper.AddLineBreak(tc1);
                }
                // The call line always comes last in tc1, after any explanation, and is written
                // even when there is no explanation text.
                HtmlHelper.AddTekst(tc1, "Aanroep: " + keyword.GetDefinition());
                //
                // een keyword heeft ofwel helemaal geen parameters, ofwel heeft deze een aantal parameters, ieder met hun eigen eigenschappen. Eerst kort de aanroep, en uitleg:
                //
                if (keyword.Parameters.Count() > 0)
                {
                    // Each parameter gets its own four-cell row under the explanation row, in the
                    // order Parameters yields them.
                    foreach (var parameter in keyword.Parameters)
                    {
                        //
                        // table row
                        //
                        var trx = HtmlHelper.AddTableRow(table);
                        string verplicht = GetVerplichtTekst(keyword, parameter);
                        // The first cell joins position and name with a period and two spaces. For
                        // example, position 2 with name Doel gives "2.  Doel".
                        HtmlHelper.AddTableCell(trx, parameter.Positie + ".  " + parameter.Naam);
                        HtmlHelper.AddTableCell(trx, parameter.DataType.ToString());
                        HtmlHelper.AddTableCell(trx, verplicht);
                        var paraUitleg = HtmlHelper.AddTableCell(trx, parameter.Uitleg);
                        // For list parameters, the options are appended inside the explanation
                        // cell instead of in new rows.
                        if (parameter.DataType == enumActionStringDataType.lijst)
                        {
                            SchrijfLijstOpties(paraUitleg, parameter);
                        }
                        // Path information is added whenever PadSoort is not Geen, independent of
                        // the list check, so one parameter can get both additions.
                        if (parameter.PadSoort != enumPadSoort.Geen)
                        {
                            SchrijfPadInfo(paraUitleg, parameter);
                        }
                    }
                }
                else
                {
                    // This note goes into tc1, after the call line, separated from it by one line
                    // break.
                    HtmlHelper.AddLineBreak(tc1);
                    HtmlHelper.AddTekst(tc1, "Bij dit keyword kunnen geen parameters opgegeven worden.");
                }
            }
        }

        /// <summary>
        /// Appends a list parameter's options to the given cell, one per line, each with a "*)"
        /// prefix. An option is followed by " =&gt; " and its explanation when OptiesUitleg has a
        /// non-empty entry at the same position.
        /// </summary>
        private static void SchrijfLijstOpties(XmlElement cel, MetaActionStringPar par)
        {
            HtmlHelper.AddLineBreak(cel);
 
            // The index starts at -1 and is raised before use, so the loop visits indices 0 up to
            // Count()-1. With three options it visits 0, 1 and 2; with none, only the first line
            // break is written.
            int optieIndex = -1;
            while (optieIndex < par.Opties.Count() - 1)
            {
                optieIndex++;
                string prefix = " *) ";
                HtmlHelper.AddTekst(cel,  prefix + par.Opties[optieIndex]);
                // OptiesUitleg can be shorter than Opties. Options past its end are written
                // without an explanation, and no index error occurs.
                if (optieIndex < par.OptiesUitleg.Count())
                {
                    var uitleg = par.OptiesUitleg[optieIndex];
                    // Null or empty explanations are skipped as well, so only the option text is
                    // written for them.
                    if (string.IsNullOrEmpty(uitleg) == false)
                    {
                        HtmlHelper.AddTekst(cel,  " => ");
                        HtmlHelper.AddTekst(cel, uitleg);
                    }
                }
                HtmlHelper.AddLineBreak(cel);
            }
        }

        #endregion



    }

}
