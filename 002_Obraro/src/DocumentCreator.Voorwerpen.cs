/*
 * Builds the Dutch-language documentation section about voorwerp config nodes as HTML held in an
 * XmlDocument tree. WriteVoorwerpSection appends one div to the given parent and fills it, in call
 * order, with paragraphs on the introduction, layout, pictures, buttons, counters, input pad,
 * animations and xaml controls. HtmlHelper supplies the text runs, bold or italic runs, line
 * breaks, tables, warning blocks and code samples. Cross-references come from DocumentCreator's
 * AddLinkTo... helpers, and headings from StartVoorwerpParagraaf and StartVoorbeeld. Almost
 * everything is fixed text; appInfo goes only to the three table writers, so those tables are the
 * part that follows the metadata. Each call appends, so moving a call moves its output in the
 * finished page.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Obraro
{
   public static partial class DocumentCreator
   {
      /// <summary>
      /// Appends the whole voorwerp section under parent and returns nothing, so the caller sees
      /// the result only through the changed XML tree. appInfo is not read here; it is passed on
      /// unchanged to two calls of WriteQuickTableActionString and one call of
      /// WriteAttribOptionTable. The order of the statements is the order of the generated page, so
      /// a block of calls cannot be moved without moving that part of the documentation.
      /// </summary>
      private static void WriteVoorwerpSection(XmlNode parent, MetaAppInfo appInfo)
      {
         // Every later write targets div or an element created inside it, so the section stays one
         // subtree of parent. The bare braces that follow, here and throughout the method, only
         // group lines visually: they declare no variables and do not nest the generated HTML.
         XmlElement div = HtmlHelper.AddDiv(parent);
         {
            // Introduction paragraph: voorwerpen are game-generic components placed in a voorwerp
            // or combination layer and defined with voorwerp-nodes in the config file. Each
            // sentence is assembled from text runs and links. A run that continues into a link
            // omits the final true argument, and the run that ends the sentence passes true, so
            // keep that pattern when splitting or merging sentences.
            StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Inleiding);
            {
               HtmlHelper.AddTekst(div, "Voorwerpen zijn spelgenerieke componententen die in een voorwerp- of combinatie-");
               {
                  // The label 'laag' finishes the word that the preceding run leaves open
                  // ('voorwerp- of combinatie-'), so the run and the label have to be edited
                  // together.
                  AddLinkToSectie(div, "laag", enumMetaSectie.LaagInfo);
               }
               HtmlHelper.AddTekst(div, " geplaatst kunnen worden.", true);
               HtmlHelper.AddTekst(div, "Voorwerpen worden gedefinieerd in de config-file m.b.v. ");
               {
                  // The node name ndVoorwerp passed here is also the second argument of every
                  // AddLinkToAttribuut call and of the WriteAttribOptionTable call in this method,
                  // so a renamed node has to be changed in all of them.
                  AddLinkToNode(div, "voorwerp-nodes", "ndVoorwerp");
               }
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddLineBreak(div);
               // Lists the feature groups a picture gains through its attributes: manipulation,
               // constant rotation, button behaviour and animations. Each bullet in this list is
               // an AddTab call followed by a run that starts with "*)", and the inner braces mark
               // where one bullet ends.
               HtmlHelper.AddTekst(div, "Een voorwerp is een plaatje waar - afhankelijk van zijn configuratie - functionaliteit aan toegevoegd wordt:", true);
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) De attributen ");
                  // The label and the attribute name are the same here, as in most
                  // AddLinkToAttribuut calls. The label reads as part of the sentence, and the
                  // last argument names the attribute. The two differ further down, where for
                  // example 'geluid' links to KnopActieGeluidCode.
                  AddLinkToAttribuut(div, "CanMove", "ndVoorwerp", "CanMove"); HtmlHelper.AddTekst(div, ", ");
                  AddLinkToAttribuut(div, "CanRotate", "ndVoorwerp", "CanRotate"); HtmlHelper.AddTekst(div, " en ");
                  AddLinkToAttribuut(div, "CanScale", "ndVoorwerp", "CanScale");
                  HtmlHelper.AddTekst(div, " bepalen of het voorwerp manipuleerbaar (slepen, roteren, schalen) is.", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) M.b.v. het attribuut "); 
                  AddLinkToAttribuut(div, "Omlooptijd", "ndVoorwerp", "Omlooptijd"); 
                  HtmlHelper.AddTekst(div, " kan een constante rotatie om zijn eigen as toegevoegd worden.", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) M.b.v. de attributen ");
                  AddLinkToAttribuut(div, "KnopTrigger", "ndVoorwerp", "KnopTrigger"); HtmlHelper.AddTekst(div, " en ");
                  AddLinkToAttribuut(div, "KnopActie", "ndVoorwerp", "KnopActie");
                  HtmlHelper.AddTekst(div, " kan van het voorwerp een knop gemaakt worden.", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) De attributen die beginnen met \"Ani\" kunnen een of meer ");
                  // Forward reference to a paragraph written much later in this method.
                  // StartVoorwerpParagraaf opens that paragraph with the same
                  // enumMetaParVoorwerpen.Animaties value, so renaming or removing the value
                  // affects both places.
                  AddLinkToParagraaf(div, "animaties", enumMetaParVoorwerpen.Animaties);
                  HtmlHelper.AddTekst(div, " definieren.", true);
               }
               HtmlHelper.AddLineBreak(div);
            }
            HtmlHelper.AddLineBreak(div);

            // Layout paragraph. It presents the Layout attribute as a shortcut that fills a set of
            // defaults through an ActionString, which the ordinary voorwerp attributes can then
            // extend or adjust. It then works through four applications: the sound button, the
            // close buttons, the inactivity resetter and the countdown clock.
            StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.LayOut);
            {
               // States why Layout exists: some applications need a set of complex attributes that
               // depend on each other, and a single Layout value replaces that set.
               HtmlHelper.AddTekst(div, "Voor het defininieren van specifieke toepassingen moet soms een set complexe attributen gevuld worden.", true);
               HtmlHelper.AddTekst(div, "Om niet al deze attributen en hun onderlinge samenhang te hoeven definieren en/of kennen/begrijpen/doorgronden is het attribuut ");
               AddLinkToAttribuut(div, "Layout", "ndVoorwerp", "Layout");
               HtmlHelper.AddTekst(div, " toegevoegd.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Het layout attribuut definieert m.b.v. een ");
               AddLinkToSectie(div, "ActionString", enumMetaSectie.ActionStrings);
               HtmlHelper.AddTekst(div, " een set defaults.", true);
               HtmlHelper.AddTekst(div, "Via de 'gewone' voorwerp attributen kan deze set definities uitgebreid en aangepast worden.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Er zijn de volgende layout-functies:");
               HtmlHelper.AddLineBreak(div);
               // First of the three calls that receive appInfo. It gets the label "layout" and the
               // action-string name "VoorwerpLayout". It is the only content of this paragraph
               // that depends on appInfo; the rest is fixed text.
               WriteQuickTableActionString(div, "layout", "VoorwerpLayout", appInfo);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Het layout attribuut is dus een "); HtmlHelper.AddBoldItalicTekst(div, "hulpmiddel");
               HtmlHelper.AddTekst(div, " voor het definieren van toepassingen als de geluidsknop, volgende levelknop en schuifknoppen.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Het layout-attribuut is de opvolger van het obsolete attribuut: SoortID"); HtmlHelper.AddTekst(div, ".", true);
               // Warning block. Text added to wrs goes inside the element that WrsStart returned,
               // not into div, and once the block below ends, writing continues on div. The
               // warning says that SoortID is strongly discouraged and is removed by automated
               // migrations.
               XmlElement wrs = HtmlHelper.WrsStart(div);
               { 
                  HtmlHelper.AddTekst(wrs, "Gebruik van het attribuut " + Lib.Kootjes("SoortID") + " wordt sterk afgeraden.", true);
                  HtmlHelper.AddTekst(wrs, "Bij geautomatiseerde migraties wordt dit attribuut zelfs automatisch verwijderd!!!", true);
               }
               HtmlHelper.AddLineBreak(div);

               // Sound-button application. The example below uses only the single attribute
               // Layout="GeluidKnop", which shows how much configuration the layout replaces.
               HtmlHelper.AddBoldTekst(div, "Layout toepassing: Geluidknop.", true);
               HtmlHelper.AddTekst(div, "M.b.v. de voorwerp-functionaliteit kan een geluidknop worden gemaakt.", true);
               HtmlHelper.AddTekst(div, "Om deze 'simpele' toggle-knop die het geluid aan, of uit, zet te maken, moet een relatief complexe set attributen opgegeven worden.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "M.b.v. het attribuut Layout wordt deze definitie sterk vereenvoudigd.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // StartVoorbeeld returns the example container, so the title, code and note below
               // go into vbElm1 and not into div. Inside the verbatim string each doubled quote
               // becomes one quote character, and the leading and trailing line breaks and the
               // indentation stay part of the sample text.
               XmlElement vbElm1 = StartVoorbeeld(div, enumMetaVoorbeeld.GeluidKnop);
               {
                  HtmlHelper.VbTitle(vbElm1, "Voorbeeld: geluidknop");
                  HtmlHelper.VbCode(vbElm1,
@"
    <Voorwerp Layout=""GeluidKnop"" />
");
                  // The sample sets only Layout, so the picture names geluid_0.png and
                  // geluid_1.png that this note gives come with the GeluidKnop layout and not with
                  // the sample code.
                  HtmlHelper.AddTekst(vbElm1, "Dit voorwerp toont het plaatje 'geluid_0.png' als het geluid aan staat, anders het plaatje 'geluid_1.png'.", true);
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddLineBreak(div);
               // Close-button application: the layout makes the voorwerp a slide button and sets
               // which side it sits on, so only a KnopActie that closes the application still has
               // to be attached.
               HtmlHelper.AddBoldTekst(div, "Layout toepassing: Sluitknop.", true);
               HtmlHelper.AddTekst(div, "Via het layout-attribuut wordt gedefinieert dat het voorwerp een schuifknop knop is en waar deze moet komen (links, rechts, boven of onder).", true);
               HtmlHelper.AddTekst(div, "Daarna is het enkel nog nodig om aan de knop de "); AddLinkToSectie(div, "knopactie", enumMetaSectie.KnopActies);
               HtmlHelper.AddTekst(div, " 'sluit applicatie' te koppelen.", true);
               HtmlHelper.AddLineBreak(div);

               XmlElement vbElm2 = StartVoorbeeld(div, enumMetaVoorbeeld.SluitKnoppen);
               {
                  HtmlHelper.VbTitle(vbElm2, "Voorbeeld: Sluitknoppen.");
                  // Two definitions in one sample, one for each side, that differ only in the
                  // first SchuifKnop parameter. Both set Hoogte, because the notes below explain
                  // that slide buttons are resized through their height and not their width.
                  HtmlHelper.VbCode(vbElm2, @"
    <Voorwerp Hoogte=""64"" Layout=""SchuifKnop(links,sluit.png,sluit2.png)"" KnopActie=""SluitApp"" />
    <Voorwerp Hoogte=""64"" Layout=""SchuifKnop(rechts,sluit.png,sluit2.png)"" KnopActie=""SluitApp"" />
"
);
                  HtmlHelper.AddTekst(vbElm2, "Met deze voorwerpdefinities worden links en rechts schuifknoppen gegenereerd.", true);
                  HtmlHelper.AddTekst(vbElm2, "Als een van deze knoppen door de gebruiker ingedrukt wordt, wordt de applicatie afgesloten.", true);
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);
               // These notes refer back to the sample above, to its Hoogte and to the file names
               // sluit.png and sluit2.png. If the sample changes, they have to change with it.
               HtmlHelper.AddTekst(div, "Merk op: in bovenstaand voorbeeld wordt de hoogte van de sluitknop aangepast.", true);
               HtmlHelper.AddTekst(div, "Voor het vergroten/verkleinen van schuifknoppen moet de hoogte ingesteld worden.", true);
               HtmlHelper.AddTekst(div, "Dat hiervoor de hoogte gebruikt moet worden en niet de breedte is een eigenaardigheid van schuifknoppen.", true);
               HtmlHelper.AddLineBreak(div);
               // Contrasts the names in the sample with the defaults schuif.png and schuif2.png.
               // The defaults apply when the layout call leaves the file names out, and the text
               // recommends using them unless two visually different slide buttons are needed.
               HtmlHelper.AddTekst(div, "Merk ook op: De plaatjes 'sluit.png' en 'sluit2.png' zijn opgegeven omdat hier afgeweken wordt van de defaults: 'schuif.png' en 'schuif2.png'.", true);
               HtmlHelper.AddTekst(div, "Dit is handig als je van twee (of meer) soorten schuifknoppen gebruik wil maken die visueel verschillen.", true);
               HtmlHelper.AddTekst(div, "Als dit niet de bedoeling, is het advies: gebruik plaatjes met de default bestandnamen: 'schuif.png' en 'schuif2.png' en laat de filenamen weg in de layout definitie.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // Inactivity-resetter application: when the game is not touched for some time, the
               // level is broken off and the game returns to its start. A single voorwerp
               // definition sets this up.
               HtmlHelper.AddBoldTekst(div, "Layout toepassing: inactivity resetter.", true);
               HtmlHelper.AddTekst(div, "Als mensen halverwege het spel weglopen, wil je dat het spel zichzelf opruimt.", true);
               HtmlHelper.AddTekst(div, "Dat wil zeggen, 'als het spel een tijd X niet aangeraakt wordt, moet het level automatisch afgebroken worden en teruggegaan worden naar de start van het spel.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Zoals het volgende voorbeeld laat zien, kan ook deze functionaliteit met een voorwerp-definitie toegevoegd worden.", true);
               HtmlHelper.AddLineBreak(div);

               XmlElement vbElm3 = StartVoorbeeld(div, enumMetaVoorbeeld.InactivityResetter);
               {
                  HtmlHelper.VbTitle(vbElm3, "Voorbeeld: inactivity resetter");
                  HtmlHelper.VbCode(vbElm3, @"
    <Voorwerp Layout=""InactivityResetter(30)"" KnopActie=""VolgendeLevel(menu)"" />
"
);
                  // The example ends with this note, which says that the voorwerp uses the
                  // transparent picture trans.png even though the sample names no picture.
                  HtmlHelper.AddTekst(vbElm3, "Let op: Dit voorwerp maakt gebruik van het (transparante) plaatje: 'trans.png'.");
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddLineBreak(div);
               // Countdown-clock application: the AftelKlok layout counts from a start value to an
               // end value, and whether it counts down or counts up like a clock depends on the
               // start value, the end value and the step.
               HtmlHelper.AddBoldTekst(div, "Layout toepassing: Aftelklok.", true);
               HtmlHelper.AddTekst(div, "M.b.v. de layout " + Lib.Kootjes("AftelKlok") + " kan eenvoudig een component gedefinieerd worden die telt van een startwaarde naar een eindwaarde.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Met deze layout, kan zowel een aftelklok, als een 'standaard' klok gedefinieerd worden.", true);
               HtmlHelper.AddTekst(div, "Dit hangt af van de startwaarde, eindwaarde en stap.", true);
               // Two-row comparison table; TabStart gets four headers and each TabValueRij gets
               // four values in the same order. Worked rows: start 30, end 0, step -1 runs 30, 29,
               // ... and reaches 0 after 30 steps, which is a countdown. Start 0, end 30, step 1
               // reaches 30 after 30 steps, like an ordinary clock.
               XmlElement tabElm1 = HtmlHelper.TabStart(div, new string[] {"startwaarde", "eindwaarde", "stap", "soort" });
               {
                  HtmlHelper.TabValueRij(tabElm1, new string[] {"30", "0", "-1", "aftelklok"});
                  HtmlHelper.TabValueRij(tabElm1, new string[] { "0", "30", "1", "gewone klok" });
               }
               HtmlHelper.AddLineBreak(div);
               // When the end value is reached, the default action is EindeLevel, linked as a
               // keyword of the AppActies action string. The next sentence says that KnopActie can
               // replace it with any action or set of actions.
               HtmlHelper.AddTekst(div, "Zodra de eindwaarde bereikt wordt, wordt default de knopactie ");
               AddLinkToActionStringKeyWord(div, "EindeLevel", "AppActies", "EindeLevel");
               HtmlHelper.AddTekst(div, " uitgevoerd.", true);
               HtmlHelper.AddTekst(div, "Dit kan gewijzigd worden in elke gewenste actie (of set acties) m.b.v. het voorwerp attribuut " + Lib.Kootjes("KnopActie") + ".", true);
               HtmlHelper.AddLineBreak(div);
               // There is no visual progress display by default. Two options are linked: pictures,
               // through the Plaatjes paragraph, and a xaml control, through the XamlFiles
               // section.
               HtmlHelper.AddTekst(div, "Er is default geen visuele component die de voortgang van het tellen toont.", true);
               HtmlHelper.AddTekst(div, "Er zijn twee mogelijkheden: 1) een "); AddLinkToParagraaf(div, "plaatjes", enumMetaParVoorwerpen.Plaatjes);
               HtmlHelper.AddTekst(div, " en 2) een "); AddLinkToSectie(div, "xaml-control", enumMetaSectie.XamlFiles); HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddLineBreak(div);
               // Explains why a xaml display needs comment commands. The counter ID is generated
               // and hidden, so the xaml refers to it through ReplaceDefaultTeller, for the
               // voorwerp counter set by TellerSoort, or through ReplaceStartValue, for start
               // values. The AftelKlok layout fills both with the hidden ID.
               HtmlHelper.AddTekst(div, "Voor de telling wordt dynamisch een (niet bestaand) teller ID gegenereerd.", true);
               HtmlHelper.AddTekst(div, "Omdat deze tellerID niet bekend is, moet i.g.v. een xaml-control gebruikt gemaakt worden van een van de volgende ");
               // This link takes an enumMetaXamlParagraaf value instead of enumMetaParVoorwerpen,
               // so it points into the xaml section's paragraphs rather than into this section.
               AddLinkToParagraaf(div, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos);
               HtmlHelper.AddTekst(div, ":", true);
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) Bij gebruik van de voorwerp-teller (attribuut: " + Lib.Kootjes("TellerSoort") + "): ReplaceDefaultTeller.", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) Bij gebruik van de startwaarden (attribuut: " + Lib.Kootjes("TellerSoort") + "): ReplaceStartValue.", true);
               }
               HtmlHelper.AddTekst(div, "De layout " + Lib.Kootjes("AftelKlok") + " zorgt dat beiden (attributen) met het verborgen tellerID gevuld worden.", true);
               HtmlHelper.AddLineBreak(div);

               // Example in two parts: the xaml file text, then the voorwerp that uses it. In the
               // xaml, the UPDATE comment fills $tellerid$ through ReplaceStartValue and
               // $tellerwaarde$ through ReplaceTeller, and SetPropValue writes the result into the
               // Text of the TextBlock whose x:Name is label.
               XmlElement vbElm4 = StartVoorbeeld(div, enumMetaVoorbeeld.AftelKlokViaLayout);
               {
                  HtmlHelper.VbTitle(vbElm4, "Voorbeeld: Voorwerp layout 'AftelKlok'");
                  HtmlHelper.AddLineBreak(vbElm4);

                  // Inside the example, the sub-headings are bold-italic runs added to vbElm4, so
                  // they appear within the example box and not as paragraph headings of the
                  // section.
                  HtmlHelper.AddBoldItalicTekst(vbElm4, "Xaml-code in de file: 'tellerdisplay.xaml'", true);
                  HtmlHelper.VbCode(vbElm4,
@"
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
"
);
                  HtmlHelper.AddLineBreak(vbElm4);
                  HtmlHelper.AddBoldItalicTekst(vbElm4, "Voorwerp:", true);
                  // The voorwerp part is added with AddCode rather than VbCode. Its last Layout
                  // parameter, tellerdisplay.xaml, matches the file named in the bold-italic
                  // heading above, so both have to change together.
                  HtmlHelper.AddCode(vbElm4, 
@"
    <Voorwerp Layout=""AftelKlok(5, -1, 0, tellerdisplay.xaml)"" CenterX=""300"" CenterY=""768"" DeltaY=""-50"" Omlooptijd=""0"" Orientatie=""0"" />
"
);
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddLineBreak(div);
               // This call sits inside the block opened after the LayOut heading, but it starts
               // the next paragraph. The braces do not nest the output, and every call from here
               // on still writes to div or to containers created inside it.
               StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Plaatjes);
               HtmlHelper.AddTekst(div, "Een voorwerp is in de allereerste plaats een afbeelding die op het scherm getoond wordt.", true);
               HtmlHelper.AddLineBreak(div);
               // VbStart, unlike StartVoorbeeld, takes no enumMetaVoorbeeld value. Both image
               // examples in this paragraph use it.
               XmlElement vbElm = HtmlHelper.VbStart(div);
               {
                  HtmlHelper.VbTitle(vbElm, "Voorbeeld: Logo's");
                  HtmlHelper.VbCode(vbElm, 
@"
<Voorwerp Plaatje=""Obraro_trans.png="""" CenterX=""0="""" CenterY=""0="""" DeltaX=""32="""" DeltaY=""32="""" Breedte=""60="""" Hoogte=""24="""" Opacity=""0.5="""" Omlooptijd=""0="""" LaagIndex=""0="""" Orientatie=""135="""" />
<Voorwerp Plaatje = ""Obraro_trans.png="""" CenterX = ""1024="""" CenterY = ""0="""" DeltaX = ""-32="""" DeltaY = ""32="""" Breedte = ""60="""" Hoogte = ""24="""" Opacity = ""0.5="""" Omlooptijd = ""0="""" LaagIndex = ""0="""" Orientatie = ""225="""" />
<Voorwerp Plaatje = ""Obraro_trans.png="""" CenterX = ""1024="""" CenterY = ""768="""" DeltaX = ""-32="""" DeltaY = ""-32="""" Breedte = ""60="""" Hoogte = ""24="""" Opacity = ""0.5="""" Omlooptijd = ""0="""" LaagIndex = ""0="""" Orientatie = ""315="""" />
<Voorwerp Plaatje = ""Obraro_trans.png="""" CenterX = ""0="""" CenterY = ""768="""" DeltaX = ""32="""" DeltaY = ""-32="""" Breedte = ""60="""" Hoogte = ""24="""" Opacity = ""0.5="""" Omlooptijd = ""0="""" LaagIndex = ""0="""" Orientatie = ""45="""" />
"
);
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);
               // Lists the settable properties grouped by kind. AddLinkToVoorwerpAttribuut takes
               // only the attribute name, while AddLinkToAttribuut also takes a label and the node
               // name.
               HtmlHelper.AddTekst(div, "Instelbare eigenschappen: ", true);
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) Plaats ("); AddLinkToVoorwerpAttribuut(div, "CenterX");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToVoorwerpAttribuut(div, "CenterY");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToVoorwerpAttribuut(div, "DeltaX");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToVoorwerpAttribuut(div, "DeltaY");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) Afmeting ("); AddLinkToVoorwerpAttribuut(div, "Breedte");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToVoorwerpAttribuut(div, "Hoogte");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) (start)Orientatie en rotatie ("); AddLinkToVoorwerpAttribuut(div, "Orientatie");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToVoorwerpAttribuut(div, "Omlooptijd");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) Doorzichtigheid ("); AddLinkToVoorwerpAttribuut(div, "Opacity");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) Z-hoogte ("); AddLinkToVoorwerpAttribuut(div, "LaagIndex");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               HtmlHelper.AddLineBreak(div);
               // Sizing rule: choosing one dimension negative scales the voorwerp to the picture's
               // dimensions. The sample below is that case, with Breedte fixed at 400 and Hoogte
               // set to -1.
               HtmlHelper.AddTekst(div, "Een voorwerp wordt geschaald naar de dimensies van het plaatje door een van beide dimensies negatief te kiezen.", true);
               HtmlHelper.AddLineBreak(div);
               XmlElement vbElm5 = HtmlHelper.VbStart(div);
               {
                  HtmlHelper.VbTitle(vbElm5, "Voorbeeld - dimensies.");
                  HtmlHelper.VbCode(vbElm5, 
@"
<Voorwerp Plaatje=""foto.png"" CenterX=""50W"" CenterY=""25H"" Breedte=""400"" Hoogte=""-1"" />
"
);
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);
               // Picture directory: the default is Voorwerpen, and a root-node attribute cannot
               // change it. PlaatjesDir sets another directory for a single voorwerp.
               HtmlHelper.AddTekst(div, "De default plaatjes directory is de directory: " + Lib.Kootjes("Voorwerpen") + ".", true);
               HtmlHelper.AddTekst(div, "Let op: deze default kan NIET m.b.v. een ");
               HtmlHelper.AddLineBreak(div);
               AddLinkToSectie(div, "root-node-attribuut", enumMetaSectie.RootDefinedDirs);
               HtmlHelper.AddTekst(div, " gewijzigd worden.", true);
               HtmlHelper.AddTekst(div, "Wel kan m.b.v. het voorwerp attribuut "); AddLinkToAttribuut(div, "PlaatjesDir", "ndVoorwerp", "PlaatjesDir");
               HtmlHelper.AddTekst(div, " 'op voorwerpniveau' een alternatieve directory ingesteld worden.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // Buttons paragraph: KnopTrigger decides when a voorwerp counts as pressed, and
               // KnopActie decides which actions run afterwards. The numbering 1) and 2) is
               // literal text after each AddTab.
               StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Knoppen);
               HtmlHelper.AddTekst(div, "Een voorwerp wordt een knop door het vullen van de attributen:", true);
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "1) "); AddLinkToAttribuut(div, "KnopTrigger", "ndVoorwerp", "KnopTrigger"); HtmlHelper.AddTekst(div, ".", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "2) "); AddLinkToAttribuut(div, "KnopActie", "ndVoorwerp", "KnopActie"); HtmlHelper.AddTekst(div, ".", true);
               }
               HtmlHelper.AddLineBreak(div);

               // Bold sub-heading, then the trigger explanation: a user action such as pressing or
               // touching, or a counter reaching a value, can count as a press.
               HtmlHelper.AddBoldTekst(div, "Knoptrigger", true);
               HtmlHelper.AddTekst(div, "Het trigger attribuut beschrijft 'wanneer' de knop als ingedrukt wordt beschouwd.", true);
               HtmlHelper.AddTekst(div, "Dit kan een handeling zijn door de gebruiker, zoals indrukken, aanraken, etc.", true);
               HtmlHelper.AddTekst(div, "Maar ook een teller die een waarde bereikt kan gedefinieerd worden als 'indruk-moment'.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Er zijn de volgende knop-triggers:", true);
               HtmlHelper.AddTekst(div, "(lees: gebeurtenissen die als 'indrukken' gelden)", true);

               HtmlHelper.AddLineBreak(div);
               // Second call that receives appInfo: the option table for the KnopTrigger attribute
               // of ndVoorwerp, captioned "Knoptrigger". The list of available triggers therefore
               // comes from this call and not from text in this method.
               WriteAttribOptionTable(div, "Knoptrigger", "ndVoorwerp", "KnopTrigger", appInfo);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddBoldTekst(div, "De knopacties", true);
               HtmlHelper.AddTekst(div, "Na 'het indrukken' worden acties uitgevoerd.", true);
               HtmlHelper.AddTekst(div, "Welke dit zijn wordt gedefinieerd door het attribuut KnopActie.", true);
               HtmlHelper.AddTekst(div, "Zoals de naam al zegt moet dit attribuut gevuld worden met "); AddLinkToSectie(div, "knopacties", enumMetaSectie.KnopActies);
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddTekst(div, "Deze knopacties worden gedefinieerd als een "); AddLinkToSectie(div, "actionstring", enumMetaSectie.ActionStrings);
               HtmlHelper.AddTekst(div, " van het type "); AddLinkToActionStringName(div, "AppActies", "AppActies");
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddLineBreak(div);

               // Third and last call that receives appInfo: the quick table for the AppActies
               // action-string type, the same type the sentence above links to with
               // AddLinkToActionStringName.
               WriteQuickTableActionString(div, "knopactie", "AppActies", appInfo);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // This sample is written straight to div with AddCode, outside any example
               // container. Its KnopActie separates two actions with '|', and KnopTrigger is
               // indrukknop.
               HtmlHelper.AddBoldItalicTekst(div, "Voorbeeld: volgende-level-knop", true);
               HtmlHelper.AddCode(div, 
@"
    <Voorwerp Plaatje=""NextLevel.png"" Breedte=""120"" Hoogte=""120"" CenterX=""512"" CenterY=""384"" DeltaX=""0"" DeltaY=""0"" KnopActie=""VolgendeLevel|VolgendeHerhalingID(versie1)"" KnopTrigger=""indrukknop"" LaagIndex=""-1"" Omlooptijd=""15"" Orientatie=""0"" ZichtbaarheidsType=""NaIsUitgespeeld"" />
"
);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddBoldItalicTekst(div, "Voorbeeld: continu bellen", true);
               AddTab(div, 1);
               {
                  // Indented explanation of the sample that follows. The sample pairs the
                  // SecondenTrigger layout with a KnopActie of two '|'-separated actions,
                  // RandomWaardeToTeller and StartVoorwerpBellen.
                  HtmlHelper.AddTekst(div, "Iedere 2 tot 5 seconden wordt in het midden van het scherm een belanimatie gestart.");
               }
               HtmlHelper.AddCode(div, 
@"
    <Voorwerp CenterX=""50W"" CenterY=""50H"" Layout=""SecondenTrigger(5)"" KnopActie=""RandomWaardeToTeller(0,4)|StartVoorwerpBellen(gsb_vw_Bellen)"" LaagIndex=""-1"" />
"
);
               HtmlHelper.AddLineBreak(div);

               // Counters paragraph: TellerSoort couples a counter to the voorwerp. When the
               // voorwerp is created, an existing counter with that ID is reused; otherwise a
               // counter with that ID is created. An unknown ID that is neither a game counter nor
               // a system counter therefore defines a voorwerp counter implicitly.
               StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Tellers);
               HtmlHelper.AddTekst(div, "Via het attribuut: "); AddLinkToAttribuut(div, "TellerSoort", "ndVoorwerp", "TellerSoort");
               HtmlHelper.AddTekst(div, " kan aan een voorwerp een teller gekoppeld worden.", true);
               HtmlHelper.AddTekst(div, "Let op: de naam TellerSoort is misleidend. Dit heeft een historische achtergrond. \"TellerID\" zou een betere naam zijn.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Bij de creatie van het voorwerp wordt geevalueerd of dit een nieuw teller ID is.", true);
               HtmlHelper.AddTekst(div, "Bestaat er al een teller met dit ID, dan wordt deze teller aan het voorwerp gekoppeld.", true);
               HtmlHelper.AddTekst(div, "Bestaat deze teller nog niet, dan wordt een teller met dit ID gecreeerd (en daarna aan het voorwerp gekoppeld).", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Zie "); AddLinkToSectie(div, "hier", enumMetaSectie.Tellers);
               HtmlHelper.AddTekst(div, " voor de een overzicht van de tellers die gekoppeld kunnen worden.", true);
               HtmlHelper.AddTekst(div, "Als een ID opgegeven wordt, die nog niet bekend is, en die geen spelteller of systeemteller is, is het per definitie een voorwerpteller.", true);
               HtmlHelper.AddTekst(div, "In dit geval is de voorwerpdefinitie dus een impliciete definitie van een tellervoorwerp.", true);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddTekst(div, "Merk op:", true);
               HtmlHelper.AddTekst(div, "Aan een voorwerp kan maximaal 1 voorwerp gekoppeld worden.", true);
               HtmlHelper.AddTekst(div, "Omgekeerd kan een teller aan meerdere voorwerpen gekoppeld worden.", true);
               HtmlHelper.AddLineBreak(div);
               // Worked illustration of one counter shared by several voorwerpen: A raises
               // testteller on each press, and B starts animating after testteller crosses a
               // limit.
               HtmlHelper.AddTekst(div, "Voorbeeld: ", true);
               HtmlHelper.AddTekst(div, "Voorwerp A kan elke keer dat hij ingedrukt wordt de teller met ID=\"testteller\" ophogen.", true);
               HtmlHelper.AddTekst(div, "Voorwerp B kan nadat de teller met ID=\"testteller\" een grenswaarde overschreden heeft beginnen te animeren.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // Input-pad paragraph: InvoerPadID turns a voorwerp into a keyboard, and the same
               // mechanism gives forms or choice lists. InvoerpadSource fills the pad from a
               // source, and InvoerpadTarget receives the input after OK is pressed; each is
               // linked to its own action-string description.
               StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Invoerpad);
               HtmlHelper.AddBoldItalicTekst(div, "Invoerpad - Gebruik", true);
               HtmlHelper.AddTekst(div, "Een voorwerp kan gebruikt worden als toetsenbord.", true);
               HtmlHelper.AddTekst(div, "Hiertoe moet het attribuut "); AddLinkToAttribuut(div, "InvoerPadID", "ndVoorwerp", "InvoerPadID");
               HtmlHelper.AddTekst(div, " gevuld worden met het ID van het te tonen invoerpad.", true);
               HtmlHelper.AddTekst(div, "Met een invoerpad kunnen behalve toetsenborden ook formulieren of keuzelijsten gemaakt worden.", true);
               HtmlHelper.AddTekst(div, "Hoe dat in zijn werk gaat staat "); AddLinkToSectie(div, "hier", enumMetaSectie.InvoerPad);
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddBoldItalicTekst(div, "Invoerpad - initialisatie en verwerking van de invoer", true);
               HtmlHelper.AddTekst(div, "Tot versie 4.2 werden invoerpaden enkel gebruikt om via een toetsenbord de naam voor een scorelijst in te kunnen voeren.", true);
               HtmlHelper.AddTekst(div, "Vanaf versie 4.2 is de multi inzetbaarheid van het invoerpad vergroot door het lezen en schrijven naar tellervelden te ondersteunen.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Hierbij wordt het volgende ontwerp gevolgd:", true);
               HtmlHelper.AddTekst(div, "*) Het invoerpad wordt gevuld (geinitialiseerd) vanuit een bron(source). Zie het attribuut "); AddLinkToAttribuut(div, "InvoerpadSource", "ndVoorwerp", "InvoerpadSource");
               // AddLinkToActionStringName takes the visible word and the action-string name. Here
               // the visible word is 'hier' and the target is the InvoerPadSource action string;
               // the InvoerPadTarget link below follows the same pattern.
               HtmlHelper.AddTekst(div, " die gevuld wordt met de "); AddLinkToActionStringName(div, "hier", "InvoerPadSource");
               HtmlHelper.AddTekst(div, " beschreven actionstring.", true);
               HtmlHelper.AddTekst(div, "*) De invoer wordt - na indrukken van de ok-knop - geschreven naar een doel(target). Zie het attribuut "); AddLinkToAttribuut(div, "InvoerpadTarget", "ndVoorwerp", "InvoerpadTarget");
               HtmlHelper.AddTekst(div, " die gevuld wordt met de "); AddLinkToActionStringName(div, "hier", "InvoerPadTarget");
               HtmlHelper.AddTekst(div, " beschreven actionstring.", true);
               HtmlHelper.AddLineBreak(div);

               // Explains that TellerSoort still decides, by default, which counter value is
               // written to the score list together with the entered name, and that
               // InvoerpadTarget overrides that counter ID.
               HtmlHelper.AddTekst(div, "Voor versie 4.2 diende het attribuut "); AddLinkToAttribuut(div, "TellerSoort", "ndVoorwerp", "TellerSoort");
               HtmlHelper.AddTekst(div, " om de teller te definieren waarvan de waarde samen met de ingevoerde naam naar de scorelijst geschreven moest worden.", true);
               HtmlHelper.AddTekst(div, "I.v.m. backward compatability is dit nog steeds de default.", true);
               HtmlHelper.AddTekst(div, "Het advies is echter om ook in het geval van een ranglijst gebruik te maken van het attribuut "); AddLinkToAttribuut(div, "InvoerpadTarget", "ndVoorwerp", "InvoerpadTarget");
               HtmlHelper.AddTekst(div, " die het standaard (voorwerp) tellerID overruled.", true);
               HtmlHelper.AddLineBreak(div);

               HtmlHelper.AddTekst(div, "Verder is vanaf 4.2 is de volgende wijziging toegevoegd:", true);
               HtmlHelper.AddTekst(div, "Na het indrukken van de ok knop, wordt alle logica getriggerd die hoort bij het gebruik van een voorwerp als knop.", true);
               // Here the labels differ from the attribute names: 'geluid' links to
               // KnopActieGeluidCode, 'knop-acties' to KnopActie and 'verdwijnen' to
               // IsVerdwijnknop. Pressing OK triggers all of this button logic.
               HtmlHelper.AddTekst(div, "Denk hierbij aan toepassingen als "); AddLinkToAttribuut(div, "geluid", "ndVoorwerp", "KnopActieGeluidCode");
               HtmlHelper.AddTekst(div, ", "); AddLinkToAttribuut(div, "knop-acties", "ndVoorwerp", "KnopActie");
               HtmlHelper.AddTekst(div, " en "); AddLinkToAttribuut(div, "verdwijnen", "ndVoorwerp", "IsVerdwijnknop");
               HtmlHelper.AddTekst(div, " bij het accepteren/verwerken van de invoer.", true);

               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // Animation paragraph, and the target of the forward link in the introduction. It
               // lists the start values the animation runs from (position, size, orientation and
               // opacity), the two ways to start it, and the trigger keywords.
               StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Animaties);
               HtmlHelper.AddTekst(div, "Een voorwerp kan geanimeerd worden.", true);
               HtmlHelper.AddTekst(div, "Alle animatie functionaliteit wordt gedefinieerd op de voorwerpnode m.b.v. de attributen die beginnen met 'Ani'.", true);
               HtmlHelper.AddLineBreak(div);
               // The AniDuur link uses the label 'duur'; the other links in this list use the
               // attribute name as their label.
               HtmlHelper.AddTekst(div, "De animatie van het voorwerp wordt beschreven door zijn "); AddLinkToAttribuut(div, "duur", "ndVoorwerp", "AniDuur");
               HtmlHelper.AddTekst(div, " en:", true);
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) startpositie ("); AddLinkToAttribuut(div, "AniStartCenterX", "ndVoorwerp", "AniStartCenterX");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToAttribuut(div, "AniStartDeltaX", "ndVoorwerp", "AniStartDeltaX");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToAttribuut(div, "AniStartCenterY", "ndVoorwerp", "AniStartCenterY");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToAttribuut(div, "AniStartDeltaY", "ndVoorwerp", "AniStartDeltaY"); HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) start dimensies ("); AddLinkToAttribuut(div, "AniStartBreedte", "ndVoorwerp", "AniStartBreedte");
                  HtmlHelper.AddTekst(div, ", "); AddLinkToAttribuut(div, "AniStartHoogte", "ndVoorwerp", "AniStartHoogte");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) start orientatie ("); AddLinkToAttribuut(div, "AniStartOrientatie", "ndVoorwerp", "AniStartOrientatie");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "*) start opacitity ("); AddLinkToAttribuut(div, "AniStartOpacity", "ndVoorwerp", "AniStartOpacity");
                  HtmlHelper.AddTekst(div, ")", true);
               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "De animtatie kan op twee manieren starten.", true);
               AddTab(div, 1);
               {
                  HtmlHelper.AddTekst(div, "1) Via op het voorwerp gedefinieerde triggers. Ziet attributen: "); AddLinkToAttribuut(div, "AniTrigger", "ndVoorwerp", "AniTrigger");
                  HtmlHelper.AddTekst(div, " en "); AddLinkToAttribuut(div, "AniReverseTrigger", "ndVoorwerp", "AniReverseTrigger"); HtmlHelper.AddTekst(div, ".", true);
               }
               AddTab(div, 1);
               {
                  // The link label and the action both come from
                  // enumAppActie.StartVoorwerpAnimatie. Enum.ToString returns the member name, so
                  // renaming that member also changes the text shown here.
                  HtmlHelper.AddTekst(div, "2) Via de knopactie: "); AddLinkToKnopActie(div, enumAppActie.StartVoorwerpAnimatie.ToString(), enumAppActie.StartVoorwerpAnimatie); HtmlHelper.AddTekst(div, ".", true);
               }
               HtmlHelper.AddLineBreak(div);
               // A voorwerp has one animation with a forward and a reverse run. With triggers,
               // each direction can have its own trigger; with knopacties, the forward and reverse
               // runs alternate.
               HtmlHelper.AddTekst(div, "Bij een voorwerp kan maar 1 animatie gedefinieerd worden.", true);
               HtmlHelper.AddTekst(div, "Let op: dit zijn er feitelijk 2: een heen- en een terug-animatie.", true);
               HtmlHelper.AddTekst(div, "Als gewerkt wordt met triggers, dan kunnen voor de heen- en de terug-animatie verschillende triggers gedefinieerd worden.", true);
               HtmlHelper.AddTekst(div, "In geval van knopacties wordt afwisselend de heen- en terug-animatie uitgevoerd.", true);
               HtmlHelper.AddLineBreak(div);
               // Trigger syntax: pipe-separated keywords with parameters in square brackets rather
               // than parentheses. The text warns that they resemble action strings but are not
               // action strings.
               HtmlHelper.AddTekst(div, "Triggers worden gedefinieerd als een pipe-delimmited string van keywords.", true);
               HtmlHelper.AddTekst(div, "Let op: Dit dit lijken actionstrings, maar zijn het niet. Dit heeft een historische achtergrond.", true);
               HtmlHelper.AddTekst(div, "Eventuele parameters worden tussen blokhaken gezet en niet tussen ronde haken.", true);
               HtmlHelper.AddLineBreak(div);
               // Three-column keyword table in which each row passes three cells, with
               // string.Empty where a keyword takes no parameter so the columns stay aligned. The
               // keyword cells are enumAniTrigger member names from ToString, so
               // enumAniTrigger.startLevel is shown exactly as "startLevel", lower-case first
               // letter included.
               XmlElement tabElm2 = HtmlHelper.AddTable(div, new string[] {"keyword", "parameter", "toelichting"});
               {
                  HtmlHelper.AddTableRow(tabElm2, new string[] {enumAniTrigger.startLevel.ToString(), string.Empty, "Start animatie bij begin level."});
                  HtmlHelper.AddTableRow(tabElm2, new string[] { enumAniTrigger.levelCompleted.ToString(), string.Empty, "Start animatie bij voltooien level." });
                  HtmlHelper.AddTableRow(tabElm2, new string[] { enumAniTrigger.eindeAnimatie.ToString(), "AniCode", "Start animatie bij einde andere animatie." });
                  HtmlHelper.AddTableRow(tabElm2, new string[] { enumAniTrigger.knop.ToString(), "AniCode", "Start animatie bij indrukken knop. Let op: AniCode is optioneel. Default is AniCode van het voorwerp." });
               }
               // Chained animations take the other voorwerp's AniCode as their parameter.
               // AniZichtbaarVoorStart and AniZichtbaarNaEinde can hide the hand-over, so that it
               // looks as if one voorwerp is animated.
               HtmlHelper.AddTekst(div, "Als animaties aan elkaar gekoppeld worden, dan wordt als parameter de ");
               AddLinkToAttribuut(div, "AniCode", "ndVoorwerp", "AniCode");
               HtmlHelper.AddTekst(div, " gebruikt.", true);
               HtmlHelper.AddTekst(div, "In dat geval kan m.b.v. de attributen "); 
               AddLinkToAttribuut(div, "AniZichtbaarVoorStart", "ndVoorwerp", "AniZichtbaarVoorStart"); HtmlHelper.AddTekst(div, " en "); AddLinkToAttribuut(div, "AniZichtbaarNaEinde", "ndVoorwerp", "AniZichtbaarNaEinde");
               HtmlHelper.AddTekst(div, " de schijn gewekt worden dat slechts 1 voorwerp geanimeerd wordt.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);
               // Help application: a toggle button built from the layout defaults starts the
               // animation of a help text that grows out of the button and shrinks back into it.
               HtmlHelper.AddBoldTekst(div, "Animatie voor tonen help.", true);
               HtmlHelper.AddTekst(div, "Onderstaand voorbeeld toont een help-knop die een helptekst toont of doet verdwijnen.", true); HtmlHelper.AddTekst(div, "De helptekst animeert 'uit' deze knop, en verdwijnt er ook weer 'in'.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Merk op: de help-knop is een toggle knop die m.b.v. de ");
               AddLinkToParagraaf(div, "voorwerp layout defaults", enumMetaParVoorwerpen.LayOut);
               HtmlHelper.AddTekst(div, " wordt gerealiseerd.", true);
               HtmlHelper.AddLineBreak(div);
               // Maps the two attribute sets in the example to states: the ordinary attributes
               // describe the opened help text, and the AniStart attributes describe the closed
               // state, which matches the button.
               HtmlHelper.AddTekst(div, "De afmetingen, positie en orientatie van de helptekst, zijn die die gelden bij de status 'geopend' of 'zichtbaar'.", true);
               HtmlHelper.AddTekst(div, "De animatie equivalenten (AniBreedte, AniCenterX, etc.) zijn die die gelden bij de status 'gesloten' of 'niet zichtbaar'.", true);
               HtmlHelper.AddTekst(div, "De laatsten zijn gelijk aan die van de help-knop ... ", true);
               HtmlHelper.AddLineBreak(div);

               // Two voorwerpen linked by name: the button's KnopActie
               // StartVoorwerpAnimatie(uitleg) and the text's AniCode="uitleg". Trace: the button
               // sits at center 0,0 with deltas 48,48. The text's AniStart values put the closed
               // state on that same spot at 4 by 4 and opacity 0.5, and the open state is at
               // deltas 250,100, width 320, opacity 0.7. AniDuur 0.6 covers the change between
               // them.
               XmlElement vbElm6 = StartVoorbeeld(div, enumMetaVoorbeeld.HelpKnopVoorwerp);
               {
                  HtmlHelper.VbTitle(vbElm6, "Voorbeeld: helpfunctie.");
                  HtmlHelper.AddLineBreak(vbElm6);
                  HtmlHelper.AddBoldItalicTekst(vbElm6, "Help-knop:", true);
                  {
                     HtmlHelper.AddTekst(vbElm6, "Deze ");
                     // This link uses the LayOut paragraph value, the same target as the 'voorwerp
                     // layout defaults' link above.
                     AddLinkToParagraaf(vbElm6, "toggle-knop", enumMetaParVoorwerpen.LayOut);
                     HtmlHelper.AddTekst(vbElm6, " maakt gebruik van de plaatjes: 'help_0.png' en 'help_1.png'");
                  }

                  // The sample's Layout is ToggleButton(help_), which the sentence before ties to
                  // the pictures help_0.png and help_1.png.
                  HtmlHelper.VbCode(vbElm6,
@"
    <Voorwerp Layout=""ToggleButton(help_)"" KnopActie=""StartVoorwerpAnimatie(uitleg)"" CenterX=""0"" CenterY=""0"" DeltaX=""48"" DeltaY=""48"" Orientatie=""0"" />
"
);
                  HtmlHelper.AddBoldItalicTekst(vbElm6, "Help-tekst:", true);
                  HtmlHelper.AddTekst(vbElm6, "Dit is de definitie van het voorwerp met de help-tekst op het plaatje 'help_tekst.png'.", true);
                  HtmlHelper.AddTekst(vbElm6, "De popup- (heen-) en verdwijn-(terug-) animatie worden door het indrukken van de help-knop gestart.", true);
                  HtmlHelper.VbCode(vbElm6,
@"
    <Voorwerp Plaatje=""help_tekst.png"" CenterX=""0"" DeltaX=""250"" CenterY=""0"" DeltaY=""100"" Breedte=""320"" Hoogte=""-1"" Orientatie=""0"" Opacity=""0.7"" CanMove=""true"" CanScale=""false"" CanRotate=""true"" LaagIndex=""-1"" AniCode=""uitleg"" AniDuur=""0.6"" AniStartCenterX=""0"" AniStartCenterY=""0"" AniStartDeltaX=""48"" AniStartDeltaY=""48"" AniStartOrientatie=""0"" AniStartBreedte=""4"" AniStartHoogte=""4"" AniStartOpacity=""0.5"" />
"
);


               }
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);

               // Xaml paragraph: XamlControlFile fills the voorwerp with a xaml control, and
               // XamlStartWaarden supplies its start values. The label of the XamlStartWaarden
               // link passes through Lib.Kootjes, unlike the other attribute links.
               StartVoorwerpParagraaf(div, enumMetaParVoorwerpen.Xaml);
               HtmlHelper.AddTekst(div, "Een voorwerp kan gevuld worden met een "); AddLinkToSectie(div, "xaml-control", enumMetaSectie.XamlFiles); HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddTekst(div, "Hiertoe moet de property "); AddLinkToAttribuut(div, "XamlControlFile", "ndVoorwerp", "XamlControlFile");
               HtmlHelper.AddTekst(div, " gevuld worden.", true);
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddTekst(div, "Eventuele startwaarden worden opgegeven in het attribuut "); AddLinkToAttribuut(div, Lib.Kootjes("XamlStartWaarden"), "ndVoorwerp", "XamlStartWaarden");
               HtmlHelper.AddTekst(div, ".", true);
               HtmlHelper.AddLineBreak(div);
               
               // Example with start values. In the xaml, ReplaceStartValue fills $naam$ and
               // SetPropValue writes it into label2's Text. The two voorwerpen share bord.png and
               // naambord.xaml and differ only in XamlStartWaarden (Amsterdam, Rotterdam) and
               // CenterX (350, 650), so each board shows its own name.
               XmlElement vbElm7 = StartVoorbeeld(div, enumMetaVoorbeeld.PlaatsNaamBord);
               {
                  HtmlHelper.VbTitle(vbElm7, "Voorbeeld naambord.");
                  HtmlHelper.AddTekst(vbElm7, "Dit voorbeeld gebruikt startwaarden voor het vullen van het voorwerp xaml-control.", true);
                  HtmlHelper.AddLineBreak(vbElm7);
                  HtmlHelper.AddTekst(vbElm7, "De xaml-code:", true);
                  HtmlHelper.VbCode(vbElm7,
@"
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
"
);
                  HtmlHelper.AddTekst(vbElm7, "De twee voorwerpen met de naambordjes: 'Amsterdam' en 'Rotterdam'.");
                  HtmlHelper.VbCode(vbElm7,
@"
    <Voorwerp Plaatje=""bord.png"" XamlControlFile=""naambord.xaml"" XamlStartWaarden=""Amsterdam"" Breedte=""300"" Hoogte=""-1"" CenterX=""350"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
    <Voorwerp Plaatje=""bord.png"" XamlControlFile=""naambord.xaml"" XamlStartWaarden=""Rotterdam"" Breedte=""300"" Hoogte=""-1"" CenterX=""650"" CenterY=""100"" Orientatie=""0"" LaagIndex=""-1"" CanMove=""true""/>
"
);

               }
               // Final line breaks after the last example. Nothing is written after them, so the
               // section ends with the xaml paragraph.
               HtmlHelper.AddLineBreak(div);
               HtmlHelper.AddLineBreak(div);
            }
         }
      }
   }
}
