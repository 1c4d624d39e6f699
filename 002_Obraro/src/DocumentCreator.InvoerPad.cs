/*
 * Builds the "InvoerPad" chapter of the generated HTML documentation by appending XML nodes to a
 * parent chapter node, so the order of the calls is the order of the text on the page.
 * WriteSectieInvoerPad writes everything into one new div, in this order: introduction, the XML
 * structure of the first InvoerPad definition found in appInfo, explanatory paragraphs, a table of
 * control characters, a command table, and a worked example. WriteInvoerPadStuurKarakters supplies
 * that control-character table and is called in the middle of the section. Cross-references go
 * through AddLinkToNode and AddLinkToAttribuut, which take a node id such as "ndToets" and, for
 * attributes, an attribute name.
 */
using System.Linq;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        private static void WriteSectieInvoerPad(XmlNode parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Every paragraph below goes into this one div rather than straight into the chapter
            // node, so the section stays together as a single block.
            var div = HtmlHelper.AddDiv(parentHoofdStuk);
            // Only the first node named "InvoerPad" is used. It feeds the XML-structure dump
            // written after the introduction.
            var invoerPadNode = appInfo.GetNodesFromName("InvoerPad").FirstOrDefault();
            // ReSharper disable once PossibleNullReferenceException

            HtmlHelper.AddBoldTekst(div, "Inleiding", true);
            // The text calls without a final true argument are the ones followed by a link or more
            // text in the same sentence. The calls that end a sentence pass true.
            HtmlHelper.AddTekst(div, "Een ");
            AddLinkToNode(div, "invoerpad", "ndInvoerPad");
            HtmlHelper.AddTekst(div, " dient voor het maken van toetsenborden, keuze-lijsten, invoer-formulieren en dergelijke.",
                true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Een invoerpad bestaat uit: ", true);
            // Each bullet is an indent of one tab followed by "*) " and a link to the matching
            // node section. The same pattern repeats for Displays, Toetsen and Labels.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToNode(div, "Displays", "ndDisplayInvoer");
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToNode(div, "Toetsen", "ndToets");
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) ");
            AddLinkToNode(div, "Labels", "ndDisplayLabel");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De xml-structuur ziet er zo uit: ", true);
            HtmlHelper.AddLineBreak(div);
            // Writes the element tree of the InvoerPad node found above, starting at depth 1, so
            // the reader sees the real structure taken from appInfo instead of hand-written text.
            DoWriteNodeToStructure(div, invoerPadNode, 1, null, null);
            HtmlHelper.AddLineBreak(div);

            // The display paragraph names two display kinds, each linked to its own node id:
            // "ndDisplayInvoer" for input displays and "ndDisplayTeller" for score displays.
            HtmlHelper.AddBoldTekst(div, "Displays.", true);
            HtmlHelper.AddTekst(div, "Er zijn twee soorten displays: ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een of meer ");
            AddLinkToNode(div, "invoer-displays", "ndDisplayInvoer");
            HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Nul of meer ");
            AddLinkToNode(div, "score-displays", "ndDisplayTeller");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div,
                "Score-displays zijn toegevoegd voor de toepassing: 'toetsenbord voor naam-invoer voor een scorelijst'.",
                true);

            HtmlHelper.AddTekst(div,
                "Als deze aanwezig zijn, wordt de waarde(score) van de voorwerpteller getoond.",
                true);

            HtmlHelper.AddTekst(div,
                "Wat ontwerp betreft past deze display niet binnen de generieke opzet van het invoerpad.",
                true);
            HtmlHelper.AddTekst(div,
            "Score displays worden hier verder buiten beschouwing gelaten: Met een display wordt altijd een invoer display bedoeld.",
                true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Een invoer display toont de invoer.", true);
            HtmlHelper.AddTekst(div, "Een invoer display is als een invoerveld op een formulier.",
                true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Toetsen", true);
            HtmlHelper.AddTekst(div, "De invoer gebeurt door middel van toetsen.", true);
            HtmlHelper.AddTekst(div, "Een toets is een ");
            // Links to one attribute of the Toets node. The third argument is the node id and the
            // fourth is the attribute name, so the link target is the "Plaatje" attribute, not the
            // node.
            AddLinkToAttribuut(div, "plaatje", "ndToets", "Plaatje");
            HtmlHelper.AddTekst(div, " met eventueel een ");
            AddLinkToAttribuut(div, "tekst", "ndToets", "Tekst");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Merk op: de tekst is optioneel.", true);
            HtmlHelper.AddTekst(div, "Een toets kan namelijk op twee manieren gemaakt worden:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "1) Een achtergrond plaatje en een letter/cijfer/commando-tekst.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "2) Een plaatje met daarop een afbeelding van een letter/cijfer/commando.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Er zijn twee soorten ");
            AddLinkToNode(div, "toetsen", "ndToets");
            HtmlHelper.AddTekst(div, " met elk hun eigen functie.", true);
            AddTab(div, 1);
            // The two key kinds are described only in text here. They get no link of their own
            // because both are Toets nodes.
            HtmlHelper.AddTekst(div, "*) Invoer-toetsen, waarmee per aanslag 1 of meer karakters naar het actieve invoer display geschreven worden.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Stuur-toetsen, waarmee een actie / of verwerking wordt geinitieerd wordt (bijv 'maak volgende invoer display actief' of 'accepteer invoer').", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Vanaf versie 4.2 is het mogelijk om deze twee te combineren in 1 toets.", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldTekst(div, "Labels", true);
            HtmlHelper.AddTekst(div, "Het invoerpad kan verder aangekleed worden met ");
            AddLinkToNode(div, "labels", "ndDisplayLabel");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Een label is een plaatje en/of tekst.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Toets invoer.", true);
            HtmlHelper.AddTekst(div, "Elke toets heeft naast een afbeelding met eventueel een tekst ook een ");
            // Links to the Value attribute of Toets, which the control-character table further
            // down also refers to.
            AddLinkToAttribuut(div, "Value", "ndToets", "Value");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Dit is de waarde die ingevoerd wordt door de toets aan te slaan / op de toets te drukken.", true);
            HtmlHelper.AddTekst(div, "Deze waarde kan uit meerdere karakters kan bestaan.", true);
            HtmlHelper.AddTekst(div, "Hierdoor kan een invoerpad gebruikt worden om bijvoorbeeld een keuzelijst te maken.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Het value attribuut kan ook gevuld worden met stuurkarakters:", true);
            HtmlHelper.AddLineBreak(div);
            // Inserts the table of value control characters (backspace, shift, tab, return) built
            // by WriteInvoerPadStuurKarakters, directly after the sentence that introduces it.
            WriteInvoerPadStuurKarakters(div);
            HtmlHelper.AddLineBreak(div);

            // Rendered in red so the obsolete notice stands out from the table just above it.
            HtmlHelper.AddColorTekst(div, "Let op: deze stuurkarakters in het value object zijn obsolete.", "red", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Dezelfde (en meer) functionaliteit kan gerealiseerd worden met het in versie 4.2 toegevoegde ");
            AddLinkToAttribuut(div, "Commando-attribuut", "ndToets", "Commando");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Het datatype van dit attribuut is een actionstring. M.b.v. een pipe kunnen commando's samengevoegd worden.", true);
            HtmlHelper.AddLineBreak(div);
            // Writes a table of the possible commands for the Commando attribute. The
            // "InvoerPadToetsCommando" key and appInfo are passed through so the table is built
            // from the application metadata.
            WriteQuickTableActionString(div, "Commando", "InvoerPadToetsCommando", appInfo);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Groeperen van toetsen.", true);
            HtmlHelper.AddTekst(div, "Toetsen kunnen gegroepeerd worden m.b.v. ");
            // Links to the "ndToetsen" group node. The following text states that grouping is
            // optional.
            AddLinkToNode(div, "toetsen-nodes", "ndToetsen");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Let op: groeperen is niet noodzakelijk. Toetsen kunnen OOK rechtstreeks onder de invoerpad-node gehangen worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Groeperen kan gedaan worden om twee redenen: ", true);
            HtmlHelper.AddTekst(div, "1) Een groep toetsen als geheel schalen en verplaatsen (over het invoerpad).", true);
            HtmlHelper.AddTekst(div, "2) Defaultwaarden m.b.v. de underscore-constructie. Denk bijvoorbeeld aan standaard achtergrond plaatje van de toets, tekstopmaak, of shift nummer.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Actieve display.", true);
            HtmlHelper.AddTekst(div, "In geval van meerdere INVOER-displays is er altijd een de actieve.", true);
            HtmlHelper.AddTekst(div, "Deze wordt gemarkeerd door het actieve-display-plaatje dat gedefinieerd wordt door het attribuut: ");
            // The ActieveInvoerPlaatje link points at an attribute of the InvoerPad node itself,
            // not of a display, because a single marker image is shared by all displays.
            AddLinkToAttribuut(div, "ActieveInvoerPlaatje", "ndInvoerPad", "ActieveInvoerPlaatje");
            HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Er zijn twee manieren om een invoerdisplay actief te maken: ", true);
            HtmlHelper.AddTekst(div, "*) De gebruiker raakt het display aan.", true);
            HtmlHelper.AddTekst(div, "*) De gebruiker drukt op een toets met een tab-commando.", true);
            HtmlHelper.AddLineBreak(div);


            HtmlHelper.AddBoldTekst(div, "Shift mode", true);
            HtmlHelper.AddTekst(div, "De shift mode is een integer tussen 0 en de gedefinieerde ");
            // The three shift-related links point at three different nodes: MaxShift on InvoerPad,
            // ShiftNr on Toets and DefaultShiftIndex on DisplayInvoer.
            AddLinkToAttribuut(div, "max shift", "ndInvoerPad", "MaxShift");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Op ieder moment worden altijd alleen de toetsen getoond met een ");
            AddLinkToAttribuut(div, "shift waarde", "ndToets", "ShiftNr");
            HtmlHelper.AddTekst(div, " die overeenkomt met de shift mode van dat moment.", true);
            HtmlHelper.AddTekst(div, "Bij elke display kan een ");
            AddLinkToAttribuut(div, "default shift", "ndDisplayInvoer", "DefaultShiftIndex");
            HtmlHelper.AddTekst(div, " gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "Bij een wissel naar een ander invoerdisplay wordt deze default de nieuwe shift mode (indien gedefinieerd natuurlijk).", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Migratie", true);
            // Builds the old file location as text: the directory description for "InvoerPad", a
            // backslash, then the file name constant from DefInvoerPad.
            HtmlHelper.AddTekst(div, "Tot versie 4.2 stond de configuratie van het toetsenbord in de file: " +
                                       GetRootDefinedDirOms("InvoerPad") + "\\" + DefInvoerPad.cFileInvoerPadXml, true);
            HtmlHelper.AddTekst(div, "Om aan te sluiten bij de definities van geluiden, spelbellen, etc. is vanaf versie 4.2 de definitie van het invoerpad opgenomen in de config.", true);
            HtmlHelper.AddTekst(div, "Merk op: de structuur is helemaal dezelfde gebleven waardoor overzetten een kwestie is van 'cut-and-paste'.", true);
            HtmlHelper.AddLineBreak(div);

            // Opens an example block. The title and the code both attach to the returned vb node,
            // not to div, so they appear inside that block.
            var vb = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vb, "Voorbeeld: Toetsenbord");
            // The verbatim string doubles each quote to produce a literal quote in the XML. It
            // starts with a newline so the example begins on its own line.
            HtmlHelper.VbCode(vb, @"
    <InvoerPad Achtergrond=""infopad.png"" Breedte=""640"" Hoogte=""480"" Toets_Breedte=""72"" Toets_Orientatie=""0"">

      <DisplayInvoer Achtergrond=""display.png"" CenterX =""320"" CenterY=""100""
               Breedte =""480"" Hoogte=""60""
               FontFamily=""Courier New"" FontSize=""56"" FontColor=""white""/>

        <DisplayScore Achtergrond=""display.png"" CenterX =""100"" CenterY=""10""
                Breedte =""175"" Hoogte=""0""
                FontFamily=""Courier New"" FontSize=""48"" FontColor=""white""/>

        <Toets CenterX=""95"" CenterY=""175"" Plaatje=""Courier_A.png"" Value=""A"" />
        <Toets CenterX=""170"" CenterY=""175"" Plaatje=""Courier_B.png"" Value=""B"" />
        <Toets CenterX=""245"" CenterY=""175"" Plaatje=""Courier_C.png"" Value=""C"" />
        <Toets CenterX=""320"" CenterY=""175"" Plaatje=""Courier_D.png"" Value=""D"" />
        <Toets CenterX=""395"" CenterY=""175"" Plaatje=""Courier_E.png"" Value=""E"" />
        <Toets CenterX=""470"" CenterY=""175"" Plaatje=""Courier_F.png"" Value=""F"" />
        <Toets CenterX=""545"" CenterY=""175"" Plaatje=""Courier_G.png"" Value=""G"" />

        <Toets CenterX=""95"" CenterY=""250"" Plaatje=""Courier_H.png"" Value=""H"" />
        <Toets CenterX=""170"" CenterY=""250"" Plaatje=""Courier_I.png"" Value=""I"" />
        <Toets CenterX=""245"" CenterY=""250"" Plaatje=""Courier_J.png"" Value=""J"" />
        <Toets CenterX=""320"" CenterY=""250"" Plaatje=""Courier_K.png"" Value=""K"" />
        <Toets CenterX=""395"" CenterY=""250"" Plaatje=""Courier_L.png"" Value=""L"" />
        <Toets CenterX=""470"" CenterY=""250"" Plaatje=""Courier_M.png"" Value=""M"" />
        <Toets CenterX=""545"" CenterY=""250"" Plaatje=""Courier_N.png"" Value=""N"" />

        <Toets CenterX=""95"" CenterY=""325"" Plaatje=""Courier_O.png"" Value=""O"" />
        <Toets CenterX=""170"" CenterY=""325"" Plaatje=""Courier_P.png"" Value=""P"" />
        <Toets CenterX=""245"" CenterY=""325"" Plaatje=""Courier_Q.png"" Value=""Q"" />
        <Toets CenterX=""320"" CenterY=""325"" Plaatje=""Courier_R.png"" Value=""R"" />
        <Toets CenterX=""395"" CenterY=""325"" Plaatje=""Courier_S.png"" Value=""S"" />
        <Toets CenterX=""470"" CenterY=""325"" Plaatje=""Courier_T.png"" Value=""T"" />
        <Toets CenterX=""545"" CenterY=""325"" Plaatje=""Courier_U.png"" Value=""U"" />

        <Toets CenterX=""95"" CenterY=""400"" Plaatje=""Courier_V.png"" Value=""V"" />
        <Toets CenterX=""170"" CenterY=""400"" Plaatje=""Courier_W.png"" Value=""W"" />
        <Toets CenterX=""245"" CenterY=""400"" Plaatje=""Courier_X.png"" Value=""X"" />
        <Toets CenterX=""320"" CenterY=""400"" Plaatje=""Courier_Y.png"" Value=""Y"" />
        <Toets CenterX=""395"" CenterY=""400"" Plaatje=""Courier_Z.png"" Value=""Z"" />
        <Toets CenterX=""470"" CenterY=""400"" Plaatje=""backspace.png"" Value=""BACKSPACE"" />
        <Toets CenterX=""545"" CenterY=""400"" Plaatje=""return.png"" Value=""RETURN"" />
    </InvoerPad>
");


            // Two line breaks leave space between the example block and whatever the caller writes
            // next into the chapter.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

        }

        /// <summary>
        /// Writes a two-column table of control character and explanation into the given parent.
        /// Only the header row is built here, and each data row is added to the table through
        /// AddTekstControlTekenRegel.
        /// </summary>
        private static void WriteInvoerPadStuurKarakters(XmlNode parent)
        {
            var table = HtmlHelper.AddTable(parent);
            var row = HtmlHelper.AddTableRow(table);
            HtmlHelper.AddTableHeader(row, "Stuur karakter:");
            HtmlHelper.AddTableHeader(row, "Uitleg:");

            // The row order here (backspace, shift, tab, return) is the order shown to the reader.
            AddTekstControlTekenRegel(table, "backspace", "Wis 1 karakter.");
            AddTekstControlTekenRegel(table, "shift", "Ga naar volgende shiftgroep. Als de huidige de laatste is, ga dan naar de eerste.");
            AddTekstControlTekenRegel(table, "tab", "Ga naar volgende actieve display. Als de huidige de laatste is, ga dan naar de eerste.");
            AddTekstControlTekenRegel(table, "return", "Als alle displays een correct zijn ingevuld (d.w.z. er is voldaan aan minimum lengte), accepteer dan de invoer.");

        }
    }
}
