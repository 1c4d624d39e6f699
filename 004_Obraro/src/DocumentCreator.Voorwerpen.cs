/*
 * Builds the HTML documentation section about voorwerpen, the configurable picture objects of the
 * game config, by appending elements under a given XML node. One static method creates a div and
 * fills it strictly in statement order with paragraph headings, text runs, cross-reference links,
 * tables, code samples and example blocks. All of this goes through HtmlHelper and the class's
 * link helpers. The only shared state is that div, which is passed as the parent to almost every
 * call. A few calls create nested elements (example blocks, a warning block, tables), and the
 * following calls write into those until the code switches back to the div. Most content is fixed
 * text. Only the quick tables and the option table are filled from the MetaAppInfo argument.
 */
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the complete voorwerpen section under parent and returns nothing, so the result
        /// exists only as the new subtree. appInfo is never read here directly. It is only passed
        /// on to WriteQuickTableActionString and WriteAttribOptionTable, so every other sentence,
        /// table row and sample is literal text in this method and must be edited here.
        /// </summary>
        private static void WriteVoorwerpSection(XmlNode parent, MetaAppInfo appInfo)
        {
            // Every later call targets this div or an element nested inside it, so the whole
            // section ends up as one subtree under parent. Reordering statements reorders the
            // rendered page, because content is appended in call order.
            XmlElement voorwerpen = HtmlHelper.AddDiv(parent);
            // The section is divided by StartVoorwerpParagraaf calls for Inleiding, LayOut,
            // Plaatjes, Knoppen, Tellers, Invoerpad, Animaties and Xaml, in that order.
            // AddLinkToParagraaf calls in this method point at some of these same enum values
            // (Animaties, LayOut, Plaatjes), so those links depend on the matching headings being
            // written.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Inleiding);

            // Sentences are assembled from consecutive calls on the same element: plain text, then
            // a link, then closing text. Throughout the method, the last segment of a sentence
            // passes true as the extra AddTekst argument, and segments that are directly followed
            // by a link or more inline text do not. Keep that pairing when splitting or merging
            // sentences.
            HtmlHelper.AddTekst(voorwerpen, "Voorwerpen zijn spelgenerieke componententen die in een voorwerp- of combinatie-");
            // AddLinkToSectie takes a free visible label and a separate enumMetaSectie target.
            // Here the word "laag" links to LaagInfo, so the label text can change without
            // touching the target.
            AddLinkToSectie(voorwerpen, "laag", enumMetaSectie.LaagInfo);
            HtmlHelper.AddTekst(voorwerpen, " geplaatst kunnen worden.", true);

            HtmlHelper.AddTekst(voorwerpen, "Voorwerpen worden gedefinieerd in de config-file m.b.v. ");
            // The node is referenced by the literal "ndVoorwerp". The same literal is passed as
            // the node argument to every AddLinkToAttribuut call in this method. Renaming the node
            // in the link scheme means changing all of these occurrences together.
            AddLinkToNode(voorwerpen, "voorwerp-nodes", "ndVoorwerp");
            HtmlHelper.AddTekst(voorwerpen, ".", true);
            // Paragraph spacing is produced only by explicit AddLineBreak calls. One break
            // separates blocks inside a topic, and runs of two or three separate topics.
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp is een plaatje waar - afhankelijk van zijn configuratie - functionaliteit aan toegevoegd wordt:", true);
            // The link text and the target attribute are the same VoorwerpDef constant. The
            // label therefore always matches the attribute name, and renaming the constant changes
            // both.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) De attributen "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attCanMove, "ndVoorwerp", VoorwerpDef.attCanMove); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attCanRotate, "ndVoorwerp", VoorwerpDef.attCanRotate); HtmlHelper.AddTekst(voorwerpen, " en "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attCanScale, "ndVoorwerp", VoorwerpDef.attCanScale); HtmlHelper.AddTekst(voorwerpen, " bepalen of het voorwerp manipuleerbaar (slepen, roteren, schalen) is.", true);

            // Bullet lines are made from AddTab with one indent level followed by text that starts
            // with a literal "*)" or "1)". There is no list markup, so numbering and markers are
            // plain characters in the strings.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) M.b.v. het attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attOmlooptijd, "ndVoorwerp", VoorwerpDef.attOmlooptijd); HtmlHelper.AddTekst(voorwerpen, " kan een constante rotatie om zijn eigen as toegevoegd worden.", true);

            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) M.b.v. de attributen "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attKnopTrigger, "ndVoorwerp", VoorwerpDef.attKnopTrigger); HtmlHelper.AddTekst(voorwerpen, " en "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attKnopActie, "ndVoorwerp", VoorwerpDef.attKnopActie); HtmlHelper.AddTekst(voorwerpen, " kan van het voorwerp een knop gemaakt worden.", true);


            // This links forward to the Animaties paragraph that is written further down in the
            // same method.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) De attributen die beginnen met \"Ani\" kunnen een of meer "); AddLinkToParagraaf(voorwerpen, "animaties", enumMetaParVoorwerpen.Animaties); HtmlHelper.AddTekst(voorwerpen, " definieren.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);

            // The LayOut paragraph. The help-button example near the end links back to it through
            // AddLinkToParagraaf with enumMetaParVoorwerpen.LayOut.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.LayOut);
            HtmlHelper.AddTekst(voorwerpen, "Voor het defininieren van specifieke toepassingen moet soms een set complexe attributen gevuld worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Om niet al deze attributen en hun onderlinge samenhang te hoeven definieren en/of kennen/begrijpen/doorgronden is het attribuut ");
            AddLinkToAttribuut(voorwerpen, VoorwerpDef.attLayout, "ndVoorwerp", VoorwerpDef.attLayout); HtmlHelper.AddTekst(voorwerpen, " toegevoegd.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Het layout attribuut definieert m.b.v. een "); AddLinkToSectie(voorwerpen, "ActionString", enumMetaSectie.ActionStrings); HtmlHelper.AddTekst(voorwerpen, " een set defaults.", true);
            HtmlHelper.AddTekst(voorwerpen, "Via de 'gewone' voorwerp attributen kan deze set definities uitgebreid en aangepast worden.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Er zijn de volgende layout-functies:");
            HtmlHelper.AddLineBreak(voorwerpen);
            // The list of layout functions is not written out here. WriteQuickTableActionString
            // receives a label, the actionstring type name "VoorwerpLayout" and appInfo, and
            // builds the table from that. New layout functions therefore show up in this table
            // without changing this method. The same helper is used again for "AppActies" in the
            // Knoppen paragraph.
            WriteQuickTableActionString(voorwerpen, "layout", "VoorwerpLayout", appInfo);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Het layout attribuut is dus een "); HtmlHelper.AddBoldItalicTekst(voorwerpen, "hulpmiddel", false); HtmlHelper.AddTekst(voorwerpen, " voor het definieren van toepassingen als de geluidsknop, volgende levelknop en schuifknoppen.", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            // Unlike most attribute mentions, attSoortID is concatenated into the plain text
            // rather than passed to a link helper, so this mention produces no link.
            HtmlHelper.AddTekst(voorwerpen, "Het layout-attribuut is de opvolger van het obsolete attribuut: " + VoorwerpDef.attSoortID); HtmlHelper.AddTekst(voorwerpen, ".", true);
            // WrsStart returns an element nested inside the div. The next two AddTekst calls write
            // into bericht, so they render inside that block. The line break that follows goes
            // back to voorwerpen and comes after the block.
            XmlElement bericht = HtmlHelper.WrsStart(voorwerpen); 
            // Lib.Kootjes is applied to names that are embedded in running text, here the same
            // attribute constant as above. The call sits inside the string concatenation, so its
            // result becomes part of one text run.
            HtmlHelper.AddTekst(bericht, "Gebruik van het attribuut " + Lib.Kootjes(VoorwerpDef.attSoortID) + " wordt sterk afgeraden.", true);
            HtmlHelper.AddTekst(bericht, "Bij geautomatiseerde migraties wordt dit attribuut zelfs automatisch verwijderd!!!", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddBoldTekst(voorwerpen, "Layout toepassing: Geluidknop.", true);
            HtmlHelper.AddTekst(voorwerpen, "M.b.v. de voorwerp-functionaliteit kan een geluidknop worden gemaakt.", true);
            HtmlHelper.AddTekst(voorwerpen, "Om deze 'simpele' toggle-knop die het geluid aan, of uit, zet te maken, moet een relatief complexe set attributen opgegeven worden.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "M.b.v. het attribuut Layout wordt deze definitie sterk vereenvoudigd.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            // StartVoorbeeld takes an enumMetaVoorbeeld key and returns the element that the
            // title, code and explanation are then written into. The Plaatjes examples use
            // HtmlHelper.VbStart, which takes no key, so only the StartVoorbeeld blocks are tied
            // to an enumMetaVoorbeeld value.
            XmlElement vb_geluidknop = StartVoorbeeld(voorwerpen, enumMetaVoorbeeld.GeluidKnop);

            // Everything up to the next switch back to voorwerpen is written into vb_geluidknop.
            // The explanatory sentence about geluid_0.png and geluid_1.png is part of the example
            // block, not the surrounding text.
            HtmlHelper.VbTitle(vb_geluidknop, "Voorbeeld: geluidknop");
            // Code samples are C# verbatim strings. A doubled quote produces one quote character
            // in the sample, and the leading newline and indentation are kept as part of the text
            // passed to VbCode.
            HtmlHelper.VbCode(vb_geluidknop, @"
    <Voorwerp Layout=""GeluidKnop"" />
");
            HtmlHelper.AddTekst(vb_geluidknop, "Dit voorwerp toont het plaatje 'geluid_0.png' als het geluid aan staat, anders het plaatje 'geluid_1.png'.", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddBoldTekst(voorwerpen, "Layout toepassing: Sluitknop.", true);
            HtmlHelper.AddTekst(voorwerpen, "Via het layout-attribuut wordt gedefinieert dat het voorwerp een schuifknop knop is en waar deze moet komen (links, rechts, boven of onder).", true);
            HtmlHelper.AddTekst(voorwerpen, "Daarna is het enkel nog nodig om aan de knop de "); AddLinkToSectie(voorwerpen, "knopactie", enumMetaSectie.KnopActies); HtmlHelper.AddTekst(voorwerpen, " 'sluit applicatie' te koppelen.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            XmlElement voorbeeld_SluitKnop = StartVoorbeeld(voorwerpen, enumMetaVoorbeeld.SluitKnoppen);
            HtmlHelper.VbTitle(voorbeeld_SluitKnop, "Voorbeeld: Sluitknoppen.");
            // The two sample voorwerpen differ only in the first layout argument (links versus
            // rechts). The shared sluit.png and sluit2.png arguments are the ones the notes after
            // the sample refer to, so changing the sample means checking those notes as well.
            HtmlHelper.VbCode(voorbeeld_SluitKnop, @"
    <Voorwerp Hoogte=""64"" Layout=""SchuifKnop(links,sluit.png,sluit2.png)"" KnopActie=""SluitApp"" />
    <Voorwerp Hoogte=""64"" Layout=""SchuifKnop(rechts,sluit.png,sluit2.png)"" KnopActie=""SluitApp"" />
");
            HtmlHelper.AddTekst(voorbeeld_SluitKnop, "Met deze voorwerpdefinities worden links en rechts schuifknoppen gegenereerd.", true);
            HtmlHelper.AddTekst(voorbeeld_SluitKnop, "Als een van deze knoppen door de gebruiker ingedrukt wordt, wordt de applicatie afgesloten.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Merk op: in bovenstaand voorbeeld wordt de hoogte van de sluitknop aangepast.", true);
            HtmlHelper.AddTekst(voorwerpen, "Voor het vergroten/verkleinen van schuifknoppen moet de hoogte ingesteld worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Dat hiervoor de hoogte gebruikt moet worden en niet de breedte is een eigenaardigheid van schuifknoppen.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Merk ook op: De plaatjes 'sluit.png' en 'sluit2.png' zijn opgegeven omdat hier afgeweken wordt van de defaults: 'schuif.png' en 'schuif2.png'.", true);
            HtmlHelper.AddTekst(voorwerpen, "Dit is handig als je van twee (of meer) soorten schuifknoppen gebruik wil maken die visueel verschillen.", true);
            HtmlHelper.AddTekst(voorwerpen, "Als dit niet de bedoeling, is het advies: gebruik plaatjes met de default bestandnamen: 'schuif.png' en 'schuif2.png' en laat de filenamen weg in de layout definitie.", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddBoldTekst(voorwerpen, "Layout toepassing: inactivity resetter.", true);
            HtmlHelper.AddTekst(voorwerpen, "Als mensen halverwege het spel weglopen, wil je dat het spel zichzelf opruimt.", true);
            HtmlHelper.AddTekst(voorwerpen, "Dat wil zeggen, 'als het spel een tijd X niet aangeraakt wordt, moet het level automatisch afgebroken worden en teruggegaan worden naar de start van het spel.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Zoals het volgende voorbeeld laat zien, kan ook deze functionaliteit met een voorwerp-definitie toegevoegd worden.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            // This example block has a title, one code sample and one AddTekst call. Later content
            // goes back to voorwerpen, so the three line breaks that follow are outside the block.
            XmlElement vb_InactivityResetter = StartVoorbeeld(voorwerpen, enumMetaVoorbeeld.InactivityResetter);

            HtmlHelper.VbTitle(vb_InactivityResetter, "Voorbeeld: inactivity resetter");
            // The sample pairs a layout argument of 30 with a KnopActie. The preceding explanation
            // speaks of a time X of inactivity, and this sample shows one concrete value.
            HtmlHelper.VbCode(vb_InactivityResetter, @"
    <Voorwerp Layout=""InactivityResetter(30)"" KnopActie=""VolgendeLevel(menu)"" />
");
            HtmlHelper.AddTekst(vb_InactivityResetter, "Let op: Dit voorwerp maakt gebruik van het (transparante) plaatje: 'trans.png'.");


            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddBoldTekst(voorwerpen, "Layout toepassing: Aftelklok.", true);
            HtmlHelper.AddTekst(voorwerpen, "M.b.v. de layout " + Lib.Kootjes("AftelKlok") + " kan eenvoudig een component gedefinieerd worden die telt van een startwaarde naar een eindwaarde.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Met deze layout, kan zowel een aftelklok, als een 'standaard' klok gedefinieerd worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Dit hangt af van de startwaarde, eindwaarde en stap.", true);

            // TabStart takes the header cells and TabValueRij adds one row, with values in header
            // order. Worked example: the first row starts at 30, ends at 0 with step -1, so it
            // counts down 30, 29, …, 0 (a countdown). The second row counts 0, 1, …, 30 (an
            // ordinary clock). The two rows are fixed text and are not derived from appInfo.
            XmlElement tabel_StapKlok = HtmlHelper.TabStart(voorwerpen, new string[] { "startwaarde", "eindwaarde", "stap", "soort" });
            HtmlHelper.TabValueRij(tabel_StapKlok, new string[] { "30", "0", "-1", "aftelklok" });
            HtmlHelper.TabValueRij(tabel_StapKlok, new string[] { "0", "30", "1", "gewone klok" });

            HtmlHelper.AddLineBreak(voorwerpen);
            // AddLinkToActionStringKeyWord takes the visible label, the actionstring type
            // "AppActies" and the keyword "EindeLevel". Label and keyword happen to be the same
            // string here, but they are separate arguments.
            HtmlHelper.AddTekst(voorwerpen, "Zodra de eindwaarde bereikt wordt, wordt default de knopactie "); AddLinkToActionStringKeyWord(voorwerpen, "EindeLevel", "AppActies", "EindeLevel"); HtmlHelper.AddTekst(voorwerpen, " uitgevoerd.", true);
            HtmlHelper.AddTekst(voorwerpen, "Dit kan gewijzigd worden in elke gewenste actie (of set acties) m.b.v. het voorwerp attribuut " + Lib.Kootjes(VoorwerpDef.attKnopActie) + ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Er is default geen visuele component die de voortgang van het tellen toont.", true);
            // The sentence lists two options and links the first to the Plaatjes paragraph of this
            // same section and the second to the XamlFiles section. Its final period comes from
            // the separate AddTekst call that passes true.
            HtmlHelper.AddTekst(voorwerpen, "Er zijn twee mogelijkheden: 1) een "); AddLinkToParagraaf(voorwerpen, "plaatjes", enumMetaParVoorwerpen.Plaatjes);
            HtmlHelper.AddTekst(voorwerpen, " en 2) een "); AddLinkToSectie(voorwerpen, "xaml-control", enumMetaSectie.XamlFiles);
            HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Voor de telling wordt dynamisch een (niet bestaand) teller ID gegenereerd.", true);
            // AddLinkToParagraaf is called with an enumMetaXamlParagraaf value here and with
            // enumMetaParVoorwerpen values elsewhere in this method. The same helper name
            // therefore accepts paragraph keys of more than one section.
            HtmlHelper.AddTekst(voorwerpen, "Omdat deze tellerID niet bekend is, moet i.g.v. een xaml-control gebruikt gemaakt worden van een van de volgende "); AddLinkToParagraaf(voorwerpen, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos); HtmlHelper.AddTekst(voorwerpen, ":", true);
            // Both bullet lines name the same attTellerSoort constant through Lib.Kootjes and
            // differ only in the command name at the end of the string. The two commands are plain
            // text and are not linked.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) Bij gebruik van de voorwerp-teller (attribuut: " + Lib.Kootjes(VoorwerpDef.attTellerSoort) + "): ReplaceDefaultTeller.", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) Bij gebruik van de startwaarden (attribuut: " + Lib.Kootjes(VoorwerpDef.attTellerSoort) + "): ReplaceStartValue.", true);
            HtmlHelper.AddTekst(voorwerpen, "De layout " + Lib.Kootjes("AftelKlok") + " zorgt dat beiden (attributen) met het verborgen tellerID gevuld worden.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            // The AftelKlok example nests a title, a caption, a XAML listing, a second caption and
            // the voorwerp sample in vb_AftelKlokViaLayout. The voorwerp sample is written with
            // AddCode rather than VbCode. All of this stays inside the example until the line
            // breaks on voorwerpen that follow it.
            XmlElement vb_AftelKlokViaLayout = StartVoorbeeld(voorwerpen, enumMetaVoorbeeld.AftelKlokViaLayout);

            HtmlHelper.VbTitle(vb_AftelKlokViaLayout, "Voorbeeld: Voorwerp layout 'AftelKlok'");
            HtmlHelper.AddLineBreak(vb_AftelKlokViaLayout);
            // The file name in this caption matches the last argument of the AftelKlok layout in
            // the voorwerp sample below. If you rename it, rename both so the example stays
            // consistent.
            HtmlHelper.AddBoldItalicTekst(vb_AftelKlokViaLayout, "Xaml-code in de file: 'tellerdisplay.xaml'", true);

            // The XAML listing is literal sample text, including its UPDATE comment block and
            // placeholders. Nothing in this method parses or checks it, so edits to the sample are
            // not validated against the real XAML support.
            HtmlHelper.VbCode(vb_AftelKlokViaLayout, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--
        Bij het gebruik van deze xamlfile moet 1 startwaarde opgegeven worden: 
        De naam (id) van de teller die getoond moet worden.  
    -->
    <!--UPDATE
     ReplaceStartValue($tellerid$|0)
            ReplaceTeller($tellerwaarde$|$tellerid$)
            SetPropValue(label|Text|$tellerwaarde$)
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
            HtmlHelper.AddLineBreak(vb_AftelKlokViaLayout);
            HtmlHelper.AddBoldItalicTekst(vb_AftelKlokViaLayout, "Voorwerp:", true);
            // The voorwerp sample passes four layout arguments, the last being the XAML file named
            // in the caption above. It is written with AddCode inside the example element.
            HtmlHelper.AddCode(vb_AftelKlokViaLayout, @"
    <Voorwerp Layout=""AftelKlok(5, -1, 0, tellerdisplay.xaml)"" CenterX=""300"" CenterY=""768"" DeltaY=""-50"" Omlooptijd=""0"" Orientatie=""0"" />
");
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            // The Plaatjes paragraph. It is also the target of the link in the AftelKlok
            // explanation above.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Plaatjes);
            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp is in de allereerste plaats een afbeelding die op het scherm getoond wordt.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            // HtmlHelper.VbStart opens an example block without an enumMetaVoorbeeld key. The
            // title and code go into voorbeeldLogo, and the following line breaks go back to the
            // div.
            XmlElement voorbeeldLogo = HtmlHelper.VbStart(voorwerpen);
            HtmlHelper.VbTitle(voorbeeldLogo, "Voorbeeld: Logo's");
            // The four sample lines are placed at the four corners of a 1024 by 768 area. CenterX
            // and CenterY are the corners, DeltaX and DeltaY are 32 inward, and Orientatie changes
            // in steps of 90 degrees (135, 225, 315, 45).
            HtmlHelper.VbCode(voorbeeldLogo, @"
<Voorwerp Plaatje=""Obraro_trans.png="""" CenterX=""0="""" CenterY=""0="""" DeltaX=""32="""" DeltaY=""32="""" Breedte=""60="""" Hoogte=""24="""" Opacity=""0.5="""" Omlooptijd=""0="""" LaagIndex=""0="""" Orientatie=""135="""" />
<Voorwerp Plaatje = ""Obraro_trans.png="""" CenterX = ""1024="""" CenterY = ""0="""" DeltaX = ""-32="""" DeltaY = ""32="""" Breedte = ""60="""" Hoogte = ""24="""" Opacity = ""0.5="""" Omlooptijd = ""0="""" LaagIndex = ""0="""" Orientatie = ""225="""" />
<Voorwerp Plaatje = ""Obraro_trans.png="""" CenterX = ""1024="""" CenterY = ""768="""" DeltaX = ""-32="""" DeltaY = ""-32="""" Breedte = ""60="""" Hoogte = ""24="""" Opacity = ""0.5="""" Omlooptijd = ""0="""" LaagIndex = ""0="""" Orientatie = ""315="""" />
<Voorwerp Plaatje = ""Obraro_trans.png="""" CenterX = ""0="""" CenterY = ""768="""" DeltaX = ""32="""" DeltaY = ""-32="""" Breedte = ""60="""" Hoogte = ""24="""" Opacity = ""0.5="""" Omlooptijd = ""0="""" LaagIndex = ""0="""" Orientatie = ""45="""" />
");

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Instelbare eigenschappen: ", true);
            // AddLinkToVoorwerpAttribuut takes only the attribute constant, so the label and the
            // node are not passed by the caller. This differs from AddLinkToAttribuut, which takes
            // a label, the node literal and the attribute separately. Both forms are used in this
            // method.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) Plaats ("); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpCenterX); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpCenterY); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpDeltaX); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpDeltaY); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) Afmeting ("); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpBreedte); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpHoogte); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) (start)Orientatie en rotatie ("); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attOrientatie); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attOmlooptijd); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) Doorzichtigheid ("); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attVoorwerpOpacity); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) Z-hoogte ("); AddLinkToVoorwerpAttribuut(voorwerpen, VoorwerpDef.attLaagIndex); HtmlHelper.AddTekst(voorwerpen, ")", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            // The sample below shows this rule with Breedte 400 and Hoogte -1. The negative height
            // is the dimension left to follow the picture.
            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp wordt geschaald naar de dimensies van het plaatje door een van beide dimensies negatief te kiezen.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            XmlElement voorbeeldDimensies = HtmlHelper.VbStart(voorwerpen);
            HtmlHelper.VbTitle(voorbeeldDimensies, "Voorbeeld - dimensies.");
            HtmlHelper.VbCode(voorbeeldDimensies, @"
<Voorwerp Plaatje=""foto.png"" CenterX=""50W"" CenterY=""25H"" Breedte=""400"" Hoogte=""-1"" />
");

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "De default plaatjes directory is de directory: " + Lib.Kootjes("Voorwerpen") + ".", true);
            // An AddLineBreak is placed in the middle of this sentence, between the text run and
            // the RootDefinedDirs link. The sentence is therefore split over two lines before it
            // is closed by the call that passes true.
            HtmlHelper.AddTekst(voorwerpen, "Let op: deze default kan NIET m.b.v. een "); HtmlHelper.AddLineBreak(voorwerpen); AddLinkToSectie(voorwerpen, "root-node-attribuut", enumMetaSectie.RootDefinedDirs); HtmlHelper.AddTekst(voorwerpen, " gewijzigd worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Wel kan m.b.v. het voorwerp attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attVoorwerpPlaatjesDir, "ndVoorwerp", VoorwerpDef.attVoorwerpPlaatjesDir); HtmlHelper.AddTekst(voorwerpen, " 'op voorwerpniveau' een alternatieve directory ingesteld worden.", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);

            // The Knoppen paragraph. The two numbered lines link the attributes attKnopTrigger and
            // attKnopActie, which are also linked in the introduction bullet list.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Knoppen);
            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp wordt een knop door het vullen van de attributen:", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "1) "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attKnopTrigger, "ndVoorwerp", VoorwerpDef.attKnopTrigger); HtmlHelper.AddTekst(voorwerpen, ".", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "2) "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attKnopActie, "ndVoorwerp", VoorwerpDef.attKnopActie); HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddBoldTekst(voorwerpen, "Knoptrigger", true);
            HtmlHelper.AddTekst(voorwerpen, "Het trigger attribuut beschrijft 'wanneer' de knop als ingedrukt wordt beschouwd.", true);
            HtmlHelper.AddTekst(voorwerpen, "Dit kan een handeling zijn door de gebruiker, zoals indrukken, aanraken, etc.", true);
            HtmlHelper.AddTekst(voorwerpen, "Maar ook een teller die een waarde bereikt kan gedefinieerd worden als 'indruk-moment'.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Er zijn de volgende knop-triggers:", true);
            HtmlHelper.AddTekst(voorwerpen, "(lees: gebeurtenissen die als 'indrukken' gelden)", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            // The table of trigger options is built by WriteAttribOptionTable from a label, the
            // node literal, the attribute constant and appInfo. The available triggers come from
            // that metadata and are not hard-coded here.
            WriteAttribOptionTable(voorwerpen, "Knoptrigger", "ndVoorwerp", VoorwerpDef.attKnopTrigger, appInfo);

            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddBoldTekst(voorwerpen, "De knopacties", true);
            HtmlHelper.AddTekst(voorwerpen, "Na 'het indrukken' worden acties uitgevoerd.", true);
            HtmlHelper.AddTekst(voorwerpen, "Welke dit zijn wordt gedefinieerd door het attribuut KnopActie.", true);
            HtmlHelper.AddTekst(voorwerpen, "Zoals de naam al zegt moet dit attribuut gevuld worden met "); AddLinkToSectie(voorwerpen, "knopacties", enumMetaSectie.KnopActies); HtmlHelper.AddTekst(voorwerpen, ".", true);
            // AddLinkToActionStringName takes a visible label and an actionstring type name. Here
            // both are "AppActies", while the Invoerpad paragraph uses the label "hier" with other
            // type names.
            HtmlHelper.AddTekst(voorwerpen, "Deze knopacties worden gedefinieerd als een "); AddLinkToSectie(voorwerpen, "actionstring", enumMetaSectie.ActionStrings); HtmlHelper.AddTekst(voorwerpen, " van het type "); AddLinkToActionStringName(voorwerpen, "AppActies", "AppActies"); HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            // Second quick table, this time for the "AppActies" type with the label "knopactie".
            // It is filled from appInfo like the layout table.
            WriteQuickTableActionString(voorwerpen, "knopactie", "AppActies", appInfo);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddBoldItalicTekst(voorwerpen, "Voorbeeld: volgende-level-knop", true);
            // This sample is written with AddCode directly on voorwerpen, not inside an example
            // block. It therefore has no title element and no enumMetaVoorbeeld key.
            HtmlHelper.AddCode(voorwerpen, @"
    <Voorwerp Plaatje=""NextLevel.png"" Breedte=""120"" Hoogte=""120"" CenterX=""512"" CenterY=""384"" DeltaX=""0"" DeltaY=""0"" KnopActie=""VolgendeLevel|VolgendeHerhalingID(versie1)"" KnopTrigger=""indrukknop"" LaagIndex=""-1"" Omlooptijd=""15"" Orientatie=""0"" ZichtbaarheidsType=""NaIsUitgespeeld"" />
");
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddBoldItalicTekst(voorwerpen, "Voorbeeld: continu bellen", true);
            // The intro text for this sample passes no true flag and is directly followed by
            // AddCode, so the sentence and the code block follow each other with no separating
            // break written here.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "Iedere 2 tot 5 seconden wordt in het midden van het scherm een belanimatie gestart.");
            HtmlHelper.AddCode(voorwerpen, @"
    <Voorwerp CenterX=""50W"" CenterY=""50H"" Layout=""SecondenTrigger(5)"" KnopActie=""RandomWaardeToTeller(0,4)|StartVoorwerpBellen(gsb_vw_Bellen)"" LaagIndex=""-1"" />
");
            HtmlHelper.AddLineBreak(voorwerpen);

            // The Tellers paragraph, consisting only of fixed sentences and links to the
            // TellerSoort attribute and the Tellers section.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Tellers);
            HtmlHelper.AddTekst(voorwerpen, "Via het attribuut: "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attTellerSoort, "ndVoorwerp", VoorwerpDef.attTellerSoort); HtmlHelper.AddTekst(voorwerpen, " kan aan een voorwerp een teller gekoppeld worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Let op: de naam TellerSoort is misleidend. Dit heeft een historische achtergrond. \"TellerID\" zou een betere naam zijn.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Bij de creatie van het voorwerp wordt geevalueerd of dit een nieuw teller ID is.", true);
            HtmlHelper.AddTekst(voorwerpen, "Bestaat er al een teller met dit ID, dan wordt deze teller aan het voorwerp gekoppeld.", true);
            HtmlHelper.AddTekst(voorwerpen, "Bestaat deze teller nog niet, dan wordt een teller met dit ID gecreeerd (en daarna aan het voorwerp gekoppeld).", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Zie "); AddLinkToSectie(voorwerpen, "hier", enumMetaSectie.Tellers); HtmlHelper.AddTekst(voorwerpen, " voor de een overzicht van de tellers die gekoppeld kunnen worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Als een ID opgegeven wordt, die nog niet bekend is, en die geen spelteller of systeemteller is, is het per definitie een voorwerpteller.", true);
            HtmlHelper.AddTekst(voorwerpen, "In dit geval is de voorwerpdefinitie dus een impliciete definitie van een tellervoorwerp.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Merk op:", true);
            HtmlHelper.AddTekst(voorwerpen, "Aan een voorwerp kan maximaal 1 voorwerp gekoppeld worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Omgekeerd kan een teller aan meerdere voorwerpen gekoppeld worden.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Voorbeeld: ", true);
            HtmlHelper.AddTekst(voorwerpen, "Voorwerp A kan elke keer dat hij ingedrukt wordt de teller met ID=\"testteller\" ophogen.", true);
            HtmlHelper.AddTekst(voorwerpen, "Voorwerp B kan nadat de teller met ID=\"testteller\" een grenswaarde overschreden heeft beginnen te animeren.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddLineBreak(voorwerpen);
            // The Invoerpad paragraph. It writes two sub-headings with AddBoldItalicTekst, the
            // first about use and the second about initialisation and processing of input.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Invoerpad);
            HtmlHelper.AddBoldItalicTekst(voorwerpen, "Invoerpad - Gebruik", true);
            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp kan gebruikt worden als toetsenbord.", true);
            HtmlHelper.AddTekst(voorwerpen, "Hiertoe moet het attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attInvoerPadID, "ndVoorwerp", VoorwerpDef.attInvoerPadID); HtmlHelper.AddTekst(voorwerpen, " gevuld worden met het ID van het te tonen invoerpad.", true);
            HtmlHelper.AddTekst(voorwerpen, "Met een invoerpad kunnen behalve toetsenborden ook formulieren of keuzelijsten gemaakt worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Hoe dat in zijn werk gaat staat "); AddLinkToSectie(voorwerpen, "hier", enumMetaSectie.InvoerPad); HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddBoldItalicTekst(voorwerpen, "Invoerpad - initialisatie en verwerking van de invoer", true);
            HtmlHelper.AddTekst(voorwerpen, "Tot versie 4.2 werden invoerpaden enkel gebruikt om via een toetsenbord de naam voor een scorelijst in te kunnen voeren.", true);
            HtmlHelper.AddTekst(voorwerpen, "Vanaf versie 4.2 is de multi inzetbaarheid van het invoerpad vergroot door het lezen en schrijven naar tellervelden te ondersteunen.", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Hierbij wordt het volgende ontwerp gevolgd:", true);
            // The source and target sentences share one pattern: an attribute link through
            // AddLinkToAttribuut, followed by an actionstring link labelled "hier". The type names
            // "InvoerPadSource" and "InvoerPadTarget" are passed as string literals, so renaming
            // those actionstring types means editing these literals.
            HtmlHelper.AddTekst(voorwerpen, "*) Het invoerpad wordt gevuld (geinitialiseerd) vanuit een bron(source). Zie het attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attInvoerPadSource, "ndVoorwerp", VoorwerpDef.attInvoerPadSource); HtmlHelper.AddTekst(voorwerpen, " die gevuld wordt met de "); AddLinkToActionStringName(voorwerpen, "hier", "InvoerPadSource"); HtmlHelper.AddTekst(voorwerpen, " beschreven actionstring.", true);
            HtmlHelper.AddTekst(voorwerpen, "*) De invoer wordt - na indrukken van de ok-knop - geschreven naar een doel(target). Zie het attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attInvoerPadTarget, "ndVoorwerp", VoorwerpDef.attInvoerPadTarget); HtmlHelper.AddTekst(voorwerpen, " die gevuld wordt met de "); AddLinkToActionStringName(voorwerpen, "hier", "InvoerPadTarget"); HtmlHelper.AddTekst(voorwerpen, " beschreven actionstring.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Voor versie 4.2 diende het attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attTellerSoort, "ndVoorwerp", VoorwerpDef.attTellerSoort); HtmlHelper.AddTekst(voorwerpen, " om de teller te definieren waarvan de waarde samen met de ingevoerde naam naar de scorelijst geschreven moest worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "I.v.m. backward compatability is dit nog steeds de default.", true);
            HtmlHelper.AddTekst(voorwerpen, "Het advies is echter om ook in het geval van een ranglijst gebruik te maken van het attribuut "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attInvoerPadTarget, "ndVoorwerp", VoorwerpDef.attInvoerPadTarget); HtmlHelper.AddTekst(voorwerpen, " die het standaard (voorwerp) tellerID overruled.", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Verder is vanaf 4.2 is de volgende wijziging toegevoegd:", true);
            HtmlHelper.AddTekst(voorwerpen, "Na het indrukken van de ok knop, wordt alle logica getriggerd die hoort bij het gebruik van een voorwerp als knop.", true);
            // For these three links the visible label ("geluid", "knop-acties", "verdwijnen")
            // differs from the linked attribute constant. That shows the first argument of
            // AddLinkToAttribuut is free text, while the last argument selects the target.
            HtmlHelper.AddTekst(voorwerpen, "Denk hierbij aan toepassingen als "); AddLinkToAttribuut(voorwerpen, "geluid", "ndVoorwerp", VoorwerpDef.attKnopActieGeluidCode); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToAttribuut(voorwerpen, "knop-acties", "ndVoorwerp", VoorwerpDef.attKnopActie); HtmlHelper.AddTekst(voorwerpen, " en "); AddLinkToAttribuut(voorwerpen, "verdwijnen", "ndVoorwerp", VoorwerpDef.attIsVerdwijnknop); HtmlHelper.AddTekst(voorwerpen, " bij het accepteren/verwerken van de invoer.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);

            // The Animaties paragraph. It is the target of the forward link in the introduction
            // bullet about attributes that start with "Ani".
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Animaties);
            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp kan geanimeerd worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Alle animatie functionaliteit wordt gedefinieerd op de voorwerpnode m.b.v. de attributen die beginnen met 'Ani'.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "De animatie van het voorwerp wordt beschreven door zijn "); AddLinkToAttribuut(voorwerpen, "duur", "ndVoorwerp", VoorwerpDef.attAniDuur); HtmlHelper.AddTekst(voorwerpen, " en:", true);
            // Each of these bullet lines links the attributes of one group of start values:
            // position, dimensions, orientation and opacity. Every attribute is passed both as the
            // label and as the target.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) startpositie ("); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartCenterX, "ndVoorwerp", VoorwerpDef.attAniStartCenterX); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartDeltaX, "ndVoorwerp", VoorwerpDef.attAniStartDeltaX); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartCenterY, "ndVoorwerp", VoorwerpDef.attAniStartCenterY); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartDeltaY, "ndVoorwerp", VoorwerpDef.attAniStartDeltaY); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) start dimensies ("); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartBreedte, "ndVoorwerp", VoorwerpDef.attAniStartBreedte); HtmlHelper.AddTekst(voorwerpen, ", "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartHoogte, "ndVoorwerp", VoorwerpDef.attAniStartHoogte); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) start orientatie ("); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartOrientation, "ndVoorwerp", VoorwerpDef.attAniStartOrientation); HtmlHelper.AddTekst(voorwerpen, ")", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "*) start opacitity ("); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniStartOpacity, "ndVoorwerp", VoorwerpDef.attAniStartOpacity); HtmlHelper.AddTekst(voorwerpen, ")", true);

            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "De animtatie kan op twee manieren starten.", true);
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "1) Via op het voorwerp gedefinieerde triggers. Ziet attributen: "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniTrigger, "ndVoorwerp", VoorwerpDef.attAniTrigger); HtmlHelper.AddTekst(voorwerpen, " en "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniReverseTrigger, "ndVoorwerp", VoorwerpDef.attAniReverseTrigger); HtmlHelper.AddTekst(voorwerpen, ".", true);
            // The label and the target of the knop-actie link both come from
            // enumAppActie.StartVoorwerpAnimatie, the label through ToString. The visible text
            // therefore always equals the enum member name.
            AddTab(voorwerpen, 1); HtmlHelper.AddTekst(voorwerpen, "2) Via de knopactie: "); AddLinkToKnopActie(voorwerpen, enumAppActie.StartVoorwerpAnimatie.ToString(), enumAppActie.StartVoorwerpAnimatie); HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);


            HtmlHelper.AddTekst(voorwerpen, "Bij een voorwerp kan maar 1 animatie gedefinieerd worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "Let op: dit zijn er feitelijk 2: een heen- en een terug-animatie.", true);
            HtmlHelper.AddTekst(voorwerpen, "Als gewerkt wordt met triggers, dan kunnen voor de heen- en de terug-animatie verschillende triggers gedefinieerd worden.", true);
            HtmlHelper.AddTekst(voorwerpen, "In geval van knopacties wordt afwisselend de heen- en terug-animatie uitgevoerd.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "Triggers worden gedefinieerd als een pipe-delimmited string van keywords.", true);
            HtmlHelper.AddTekst(voorwerpen, "Let op: Dit dit lijken actionstrings, maar zijn het niet. Dit heeft een historische achtergrond.", true);
            HtmlHelper.AddTekst(voorwerpen, "Eventuele parameters worden tussen blokhaken gezet en niet tussen ronde haken.", true);
            HtmlHelper.AddLineBreak(voorwerpen);


            // This table is written by hand with AddTable and AddTableRow, unlike the tables built
            // from appInfo. The keyword column uses enumAniTrigger member names through ToString,
            // and string.Empty marks rows that take no parameter. Adding an enumAniTrigger member
            // does not add a row here. The four rows must be kept in step with the enum by editing
            // this code.
            XmlElement tabelAniTrigger = HtmlHelper.AddTable(voorwerpen, new string[] { "keyword", "parameter", "toelichting" });
            HtmlHelper.AddTableRow(tabelAniTrigger, new string[] { enumAniTrigger.startLevel.ToString(), string.Empty, "Start animatie bij begin level." });
            HtmlHelper.AddTableRow(tabelAniTrigger, new string[] { enumAniTrigger.levelCompleted.ToString(), string.Empty, "Start animatie bij voltooien level." });
            HtmlHelper.AddTableRow(tabelAniTrigger, new string[] { enumAniTrigger.eindeAnimatie.ToString(), "AniCode", "Start animatie bij einde andere animatie." });
            HtmlHelper.AddTableRow(tabelAniTrigger, new string[] { enumAniTrigger.knop.ToString(), "AniCode", "Start animatie bij indrukken knop. Let op: AniCode is optioneel. Default is AniCode van het voorwerp." });

            // This follows the table directly, with no line break written between them.
            HtmlHelper.AddTekst(voorwerpen, "Als animaties aan elkaar gekoppeld worden, dan wordt als parameter de "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniCode, "ndVoorwerp", VoorwerpDef.attAniCode); HtmlHelper.AddTekst(voorwerpen, " gebruikt.", true);
            HtmlHelper.AddTekst(voorwerpen, "In dat geval kan m.b.v. de attributen "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniZichtbaarVoorStart, "ndVoorwerp", VoorwerpDef.attAniZichtbaarVoorStart); HtmlHelper.AddTekst(voorwerpen, " en "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attAniZichtbaarNaEinde, "ndVoorwerp", VoorwerpDef.attAniZichtbaarNaEinde); HtmlHelper.AddTekst(voorwerpen, " de schijn gewekt worden dat slechts 1 voorwerp geanimeerd wordt.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddBoldTekst(voorwerpen, "Animatie voor tonen help.", true);
            HtmlHelper.AddTekst(voorwerpen, "Onderstaand voorbeeld toont een help-knop die een helptekst toont of doet verdwijnen.", true);
            HtmlHelper.AddTekst(voorwerpen, "De helptekst animeert 'uit' deze knop, en verdwijnt er ook weer 'in'.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddTekst(voorwerpen, "Merk op: de help-knop is een toggle knop die m.b.v. de "); AddLinkToParagraaf(voorwerpen, "voorwerp layout defaults", enumMetaParVoorwerpen.LayOut); HtmlHelper.AddTekst(voorwerpen, " wordt gerealiseerd.", true);
            HtmlHelper.AddLineBreak(voorwerpen);

            HtmlHelper.AddTekst(voorwerpen, "De afmetingen, positie en orientatie van de helptekst, zijn die die gelden bij de status 'geopend' of 'zichtbaar'.", true);
            HtmlHelper.AddTekst(voorwerpen, "De animatie equivalenten (AniBreedte, AniCenterX, etc.) zijn die die gelden bij de status 'gesloten' of 'niet zichtbaar'.", true);

            HtmlHelper.AddTekst(voorwerpen, "De laatsten zijn gelijk aan die van de help-knop ... ", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            // The help example contains two samples inside vbAni. The first is the toggle button
            // and the second is the text voorwerp it animates.
            XmlElement vbAni = StartVoorbeeld(voorwerpen, enumMetaVoorbeeld.HelpKnopVoorwerp);

            HtmlHelper.VbTitle(vbAni, "Voorbeeld: helpfunctie.");
            HtmlHelper.AddLineBreak(vbAni);
            HtmlHelper.AddBoldItalicTekst(vbAni, "Help-knop:", true);
            HtmlHelper.AddTekst(vbAni, "Deze "); AddLinkToParagraaf(vbAni, "toggle-knop", enumMetaParVoorwerpen.LayOut); HtmlHelper.AddTekst(vbAni, " maakt gebruik van de plaatjes: 'help_0.png' en 'help_1.png'");
            // The argument of StartVoorwerpAnimatie in this sample, "uitleg", is the same as the
            // AniCode of the help-text voorwerp in the next sample. The example only reads
            // consistently while those two strings match.
            HtmlHelper.VbCode(vbAni, @"
    <Voorwerp Layout=""ToggleButton(help_)"" KnopActie=""StartVoorwerpAnimatie(uitleg)"" CenterX=""0"" CenterY=""0"" DeltaX=""48"" DeltaY=""48"" Orientatie=""0"" />
");
            HtmlHelper.AddBoldItalicTekst(vbAni, "Help-tekst:", true);
            HtmlHelper.AddTekst(vbAni, "Dit is de definitie van het voorwerp met de help-tekst op het plaatje 'help_tekst.png'.", true);
            HtmlHelper.AddTekst(vbAni, "De popup- (heen-) en verdwijn-(terug-) animatie worden door het indrukken van de help-knop gestart.", true);
            // The Ani start values of this sample (CenterX 0, CenterY 0, DeltaX 48, DeltaY 48)
            // equal the position of the help button in the previous sample. This is the "closed"
            // state described in the text before the example. The normal attributes (DeltaX 250,
            // DeltaY 100, Breedte 320) describe the opened state.
            HtmlHelper.VbCode(vbAni, @"
    <Voorwerp Plaatje=""help_tekst.png"" CenterX=""0"" DeltaX=""250"" CenterY=""0"" DeltaY=""100"" Breedte=""320"" Hoogte=""-1"" Orientatie=""0"" Opacity=""0.7"" CanMove=""true"" CanScale=""false"" CanRotate=""true"" LaagIndex=""-1"" AniCode=""uitleg"" AniDuur=""0.6"" AniStartCenterX=""0"" AniStartCenterY=""0"" AniStartDeltaX=""48"" AniStartDeltaY=""48"" AniStartOrientatie=""0"" AniStartBreedte=""4"" AniStartHoogte=""4"" AniStartOpacity=""0.5"" />
");
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
            // The Xaml paragraph, the last paragraph of the section.
            StartVoorwerpParagraaf(voorwerpen, enumMetaParVoorwerpen.Xaml);
            HtmlHelper.AddTekst(voorwerpen, "Een voorwerp kan gevuld worden met een "); AddLinkToSectie(voorwerpen, "xaml-control", enumMetaSectie.XamlFiles); HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddTekst(voorwerpen, "Hiertoe moet de property "); AddLinkToAttribuut(voorwerpen, VoorwerpDef.attXamlControlFile, "ndVoorwerp", VoorwerpDef.attXamlControlFile); HtmlHelper.AddTekst(voorwerpen, " gevuld worden.", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            // Here the label argument is passed through Lib.Kootjes, unlike the other
            // AddLinkToAttribuut calls, which pass the raw constant. The target is still the plain
            // attXamlStartWaarden constant.
            HtmlHelper.AddTekst(voorwerpen, "Eventuele startwaarden worden opgegeven in het attribuut "); AddLinkToAttribuut(voorwerpen, Lib.Kootjes(VoorwerpDef.attXamlStartWaarden), "ndVoorwerp", VoorwerpDef.attXamlStartWaarden); HtmlHelper.AddTekst(voorwerpen, ".", true);
            HtmlHelper.AddLineBreak(voorwerpen);
            XmlElement vbXaml = StartVoorbeeld(voorwerpen, enumMetaVoorbeeld.PlaatsNaamBord);
            HtmlHelper.VbTitle(vbXaml, "Voorbeeld naambord.");
            HtmlHelper.AddTekst(vbXaml, "Dit voorbeeld gebruikt startwaarden voor het vullen van het voorwerp xaml-control.", true);
            HtmlHelper.AddLineBreak(vbXaml);
            HtmlHelper.AddTekst(vbXaml, "De xaml-code:", true);
            // The XAML sample shown here is the naambord.xaml referred to by both voorwerp samples
            // below. Both voorwerpen name the same file and differ in their XamlStartWaarden and
            // CenterX values.
            HtmlHelper.VbCode(vbXaml, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--UPDATE
        ReplaceStartValue($naam$|0)
        SetPropValue(label2|Text|$naam$)
    /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""1080"" Height=""240"">
      <Grid Width=""1080"" Height=""240"">
        <TextBlock x:Name=""label2"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""white"" FontFamily=""Courier New"" FontSize=""84"" FontWeight=""Bold"" TextAlignment=""Center""/>
      </Grid>
    </Canvas>
");
            HtmlHelper.AddTekst(vbXaml, "De twee voorwerpen met de naambordjes: 'Amsterdam' en 'Rotterdam'.");
            HtmlHelper.VbCode(vbXaml, @"
    <Voorwerp Plaatje=""bord.png"" XamlControlFile=""naambord.xaml"" XamlStartWaarden=""Amsterdam"" Breedte=""300"" Hoogte=""-1"" CenterX=""350"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
    <Voorwerp Plaatje=""bord.png"" XamlControlFile=""naambord.xaml"" XamlStartWaarden=""Rotterdam"" Breedte=""300"" Hoogte=""-1"" CenterX=""650"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
");
            // The section closes with two line breaks on the div. Anything appended to parent
            // after this method returns therefore starts after that spacing.
            HtmlHelper.AddLineBreak(voorwerpen);
            HtmlHelper.AddLineBreak(voorwerpen);
        }
    }
}
