/*
 * Builds parts of a Dutch HTML manual about counters as an XML tree. Each method adds a new div
 * under the node it is given and fills it through HtmlHelper calls with text, links to other
 * sections, tables, example blocks and warning blocks. WriteSectieSysteemWaarden explains system
 * values and passes the first SpelTeller meta node to SchrijfSysteemTellerTabel, which lists the
 * options of that node's SysteemTeller attribute. WriteTekenBreedte covers reference coordinates
 * and drawing width, WriteSectieTellerCases shows alternative configurations for two cases, and
 * WriteSectieTellerInfo introduces the kinds of counter IDs. Output order inside each div follows
 * call order, so moving a call moves its paragraph on the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;

namespace Obraro
{
  public static partial class DocumentCreator
  {
    #region HoofdStukBuild

    //**********************************************************************************************
    private static void WriteSectieSysteemWaarden(XmlNode parent, MetaAppInfo appInfo)
    {
      // All content of the system values section is appended to this one div, in the order of the
      // calls below.
      XmlElement divSystemWaarden = HtmlHelper.AddDiv(parent);

      // Only the first SpelTeller meta node is used. If the list is empty, FirstOrDefault yields
      // null, and then the table further down is left out while all the surrounding text is still
      // written.
      List<MetaConfigNode> metaSpelTellerList = appInfo.GetNodesFromName("SpelTeller");
      MetaConfigNode metaSpelTeller = metaSpelTellerList.FirstOrDefault();
      
      // The introduction comes before the table, so the reader meets the terms systeemwaarde and
      // systeemteller before seeing the IDs.
      HtmlHelper.AddTekst(divSystemWaarden, "In de logica (c# code) van de applicaties worden integers gebruikt die soms ontsloten (moeten) kunnen worden via tellers.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Deze integers worden systeemwaarden genoemd.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);
      
      HtmlHelper.AddTekst(divSystemWaarden, "Voor elk van deze (systeem)waarden worden door de applicatie (ook in c# code) tellers gecreeerd met een (interne) hardcoded tellerID.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Deze intern gecodeerde tellers worden systeemtellers genoemd.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      HtmlHelper.AddTekst(divSystemWaarden, "Er zijn spelspecifieke en spelgenerieke paren systeemwaarde-systeemteller.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      // This plain fragment has no trailing true, while the red warning after it does. The two
      // calls together produce this part of the text.
      HtmlHelper.AddTekst(divSystemWaarden, "Als je de systeem-teller-ID's kent, dan kun je deze op dezelfde manier gebruiken als voorwerp-tellers. ");
      HtmlHelper.AddColorTekst(divSystemWaarden, "Zoals aangegeven: Dit wordt afgeraden!!", "red", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Het geadviseerde alternatief is speltellers te gebruiken die gekoppeld zijn aan de systeemteller. (zie ook verderop in dit hoofdstuk)", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      // The WerkNaam value from appInfo is inserted into the sentence that announces the table, so
      // the heading names the configured application.
      HtmlHelper.AddTekst(divSystemWaarden, "Het " + appInfo.WerkNaam + " kent de volgende systeem-tellers: ", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);
      
      // The table follows directly after its announcement. If metaSpelTeller is null or has no
      // SysteemTeller attribute, nothing is added here, but the announcement above and the two
      // breaks below are still written.
      SchrijfSysteemTellerTabel(divSystemWaarden, metaSpelTeller);
      HtmlHelper.AddLineBreak(divSystemWaarden);
      HtmlHelper.AddLineBreak(divSystemWaarden);


      // Each of the two actions is indented by an AddTab call placed before its '*)' item.
      HtmlHelper.AddTekst(divSystemWaarden, "Op systeemwaarden kunnen twee acties uitgevoerd worden: ", true);
      AddTab(divSystemWaarden);
      HtmlHelper.AddTekst(divSystemWaarden, "*) Lezen.", true);
      AddTab(divSystemWaarden);
      HtmlHelper.AddTekst(divSystemWaarden, "*) Schrijven.", true);
      // This sentence is built from three calls: a plain fragment, a link to the SpelTellers
      // section, and a closing fragment that carries the trailing true.
      HtmlHelper.AddTekst(divSystemWaarden, "Beiden gebeurt via ");
      AddLinkToSectie(divSystemWaarden, "speltellers", enumMetaSectie.SpelTellers);
      HtmlHelper.AddTekst(divSystemWaarden, ". Maar wel op twee heel verschillende wijzen!!", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      // The linking rules come before the LEZEN and SCHRIJVEN parts because both parts need a game
      // counter linked in this way.
      HtmlHelper.AddTekst(divSystemWaarden, "Zowel voor lezen als schrijven moet een spelteller gedefinieerd worden die gekoppeld is aan de systeemteller van de te lezen/schrijven systeemwaarde.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Om een spelteller te koppelen moet het attribuut ");
      // The word Event links to the documentation of that attribute on ndSpelTeller. The option
      // the reader must fill in is then named through Lib.Kootjes in the following text.
      AddLinkToAttribuut(divSystemWaarden, "Event", "ndSpelTeller", "Event");
      HtmlHelper.AddTekst(divSystemWaarden, " gevuld worden met de optie: " + Lib.Kootjes("SysteemTeller") + ".", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Verder moet het attribuut ");
      // The same pattern is used as for Event, this time linking to the SysteemTeller attribute of
      // the same node.
      AddLinkToAttribuut(divSystemWaarden, "SysteemTeller", "ndSpelTeller", "SysteemTeller");
      HtmlHelper.AddTekst(divSystemWaarden, " gevuld worden met het ID van de systeemteller die bij de systeemwaarde hoort.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      // Reading part. Values flow one way only, from the system counter to the linked game counter
      // and never back, so the two values can differ.
      HtmlHelper.AddBoldTekst(divSystemWaarden, "LEZEN systeemtellers.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Speltellers die gekoppeld zijn aan een systeemteller worden dus gevoed door deze systeemteller.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Deze spelteller is dus gekoppeld - maar niet noodzakelijkerwijze gelijk! - aan de systeemwaarde.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      // The two '*)' rules here are not indented with AddTab, unlike the action list earlier in
      // this section.
      HtmlHelper.AddTekst(divSystemWaarden, "Er geldt:", true);
      HtmlHelper.AddTekst(divSystemWaarden, "*) Wordt de systeemteller opgehoogd, wordt de gekoppelde spelteller opgehoogd.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "*) Krijgt de systeemteller een nieuwe waarde, dan krijgt de gekoppelde spelteller een nieuwe waarde.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      HtmlHelper.AddTekst(divSystemWaarden, "Let op: wijzigt de spelteller, dan wijzigt de gekoppelde systeemteller niet!", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Systeemteller en spelteller kunnen dus uiteen lopen. En igv van ophogen van de systeemteller wijzigen beiden wel, maar blijven waarden ongelijk.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      // The sentences that introduce the example go to the outer div. The example itself goes into
      // the block opened below.
      HtmlHelper.AddTekst(divSystemWaarden, "In onderstaand voorbeeld wordt de spelteller 'speelduur' gedefinieerd.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Deze spelteller wordt gekoppeld aan de systeemteller 'TijdverstrekenInSec'.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

      //voorbeeld tijdklok
      XmlElement divVbKlok = StartVoorbeeld(divSystemWaarden, enumMetaVoorbeeld.TijdKlok);
      // The block opened just above, tagged enumMetaVoorbeeld.TijdKlok, receives the title, the
      // three code snippets and their notes. After the Voorwerp snippet, writing returns to
      // divSystemWaarden.
      HtmlHelper.VbTitle(divVbKlok, "Voorbeeld: Tijdklok");
      HtmlHelper.AddLineBreak(divVbKlok);

      HtmlHelper.AddBoldItalicTekst(divVbKlok, "Teller.", true);
      HtmlHelper.AddTekst(divVbKlok, "Dit is de definitie van de teller 'speelduur' die getoond wordt:", true);
      // The three snippets form one chain. The SpelTeller 'speelduur' is fed by system counter
      // TijdVerstrekenInSec. The Voorwerp passes 'speelduur' as XamlStartWaarden to
      // tellerdisplay.xaml. That XAML's ReplaceStartValue takes it as $tellerid$ and shows the
      // counter value in its label.
      HtmlHelper.VbCode(divVbKlok, 
        "\r\n" +
        "    <SpelTeller BasisID=\"speelduur\" Event=\"SysteemTeller\" SysteemTeller=\"TijdVerstrekenInSec\" />\r\n");

      // Each part of the example (counter, XAML file, Voorwerp) gets a bold italic subheading
      // followed by one sentence and a code block.
      HtmlHelper.AddBoldItalicTekst(divVbKlok, "Xaml-file.", true);
      HtmlHelper.AddTekst(divVbKlok, "Voor het tonen van de tijd wordt de xaml-file 'tellerdisplay.xaml' gebruikt.", true);
      HtmlHelper.AddTekst(divVbKlok, "Dit is de xaml-code met commentaar commando's:", true);
      // Each XAML line is a separate literal ending in \r\n with a four-space indent, and a
      // leading \r\n starts the code on a new line. All code examples in this file use the same
      // format. Quotes inside the XAML are escaped so the text keeps valid attribute syntax.
      HtmlHelper.VbCode(divVbKlok, 
        "\r\n" +
        "    <?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
        "    <!--\r\n" +
        "        Bij het gebruik van deze xamlfile moet 1 startwaarde opgegeven worden: \r\n" +
        "        De naam (id) van de teller die getoond moet worden.  \r\n" +
        "    -->\r\n" +
        "    <!--UPDATE\r\n" +
        "     ReplaceStartValue($tellerid$|0)\r\n" +
        "            ReplaceTeller($tellerwaarde$|$tellerid$)\r\n" +
        "            SetPropValue(label|Text|$tellerwaarde$)\r\n" +
        "    /UPDATE-->\r\n" +
        "    <Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" Width=\"120\" Height=\"80\">\r\n" +
        "      <Grid>\r\n" +
        "        <Image x:Name=\"ctrl01\" Width=\"120\" Height=\"80\" />\r\n" +
        "        <Grid Width=\"124\" Height=\"64\" Background=\"#60000000\"></Grid>\r\n" +
        "        <Border BorderBrush=\"#404040\" BorderThickness=\"1\" CornerRadius=\"8\">\r\n" +
        "          <TextBlock x:Name=\"label\" HorizontalAlignment=\"Center\" VerticalAlignment=\"Center\" Foreground=\"Red\" FontFamily=\"Courier New\" FontSize=\"60\" FontWeight=\"Bold\" TextAlignment=\"Center\" />\r\n" +
        "        </Border>\r\n" +
        "      </Grid>\r\n" +
        "    </Canvas>\r\n");


      // This note explains why one XAML file can serve any counter: the counter name arrives as a
      // start value, here 'speelduur', taken from the Voorwerp shown next.
      HtmlHelper.AddTekst(divVbKlok, "Merk op: Omdat via startwaarden aan deze xaml-file de naam van de te tonen teller doorgegeven moet worden, is deze voor iedere teller te gebruiken.", true);
      HtmlHelper.AddLineBreak(divVbKlok);


      // The Voorwerp snippet links the example together by naming both tellerdisplay.xaml and the
      // counter 'speelduur'.
      HtmlHelper.AddBoldItalicTekst(divVbKlok, "Voorwerp.", true);
      HtmlHelper.AddTekst(divVbKlok, "Dit is de voorwerpdefinitie die de klok toont:", true);
      HtmlHelper.VbCode(divVbKlok, 
        "\r\n" +
        "    <Voorwerp XamlControlFile=\"tellerdisplay.xaml\" XamlStartWaarden=\"speelduur\" CenterX=\"512\" CenterY=\"768\" DeltaX =\"\" DeltaY =\"-40\" Breedte=\"100\" Hoogte=\"-1\" LaagIndex=\"-1\" Orientatie=\"0\"/>\r\n");



      
      
      // These breaks are added to divSystemWaarden, not divVbKlok, so they come after the example
      // block and separate it from the writing part.
      HtmlHelper.AddLineBreak(divSystemWaarden);
      HtmlHelper.AddLineBreak(divSystemWaarden);









      // Writing part. Neither changing the linked game counter nor changing the system counter
      // through its ID is recommended. The two button actions that follow are the recommended
      // route.
      HtmlHelper.AddBoldTekst(divSystemWaarden, "SCHRIJVEN/WIJZIGEN systeemtellers.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "Systeemwaarden wijzigen NIET door de gekoppelde spelteller te wijzigen.", true);
      HtmlHelper.AddTekst(divSystemWaarden, "De systeemteller wijzigen door een tellerwijziging via zijn systeem-tellerID geeft ook niet in alle gevallen het verwachtte resultaat.", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);
      
      HtmlHelper.AddTekst(divSystemWaarden, "Voor het schrijven/wijzigen van systeemwaarden (en de bijbehorende systeemteller + gekoppelde speltellers) zijn de volgende knop-acties:", true);
      HtmlHelper.AddTekst(divSystemWaarden, "*) ");
      // Each action item is built from a '*) ' prefix, a link made from the action name and
      // 'AppActies', and a closing period in its own call.
      AddLinkToActionStringName(divSystemWaarden, "WijzigSysteemWaarde", "AppActies");
      HtmlHelper.AddTekst(divSystemWaarden, ".", true);
      HtmlHelper.AddTekst(divSystemWaarden, "*) ");
      AddLinkToActionStringName(divSystemWaarden, "TellerVeldNaarSysteemWaarde", "AppActies");
      HtmlHelper.AddTekst(divSystemWaarden, ".", true);
      HtmlHelper.AddLineBreak(divSystemWaarden);

    }

    //*************************************************************************************
    private static void SchrijfSysteemTellerTabel(XmlElement parent, MetaConfigNode metaSpelTeller)
    {
      // Builds a two-column table, Teller ID and Toelichting, from the options of the
      // SysteemTeller attribute of the given SpelTeller meta node. A null node, or a node without
      // that attribute, ends the method before any table is created, so no empty table with only
      // headers appears.
      if (metaSpelTeller == null) return;

      MetaAtribNode metaAttrib = metaSpelTeller.GetAttribuut("SysteemTeller");
      if (metaAttrib == null)
        return;

      // The two strings after parent become the header cells. Rows are then added in the order of
      // Opties.
      XmlElement table = HtmlHelper.AddTable(parent, "Teller ID", "Toelichting");
      // Opties and OptiesUitleg are parallel lists matched by the same index i. Opties sets the
      // row count, so extra explanations without an option are never shown.
      for (int i = 0; i < metaAttrib.Opties.Count(); i++)
      {
        string sysCode = metaAttrib.Opties[i];
        // An option without a matching explanation gets an empty cell. For example, with 3 options
        // and 2 explanations, i = 2 tests 2 <= 1, which fails, so the third row shows only its
        // code. With no explanations the bound is -1, so every row gets an empty Toelichting.
        string sysToelichting = (i <= metaAttrib.OptiesUitleg.Count() - 1) ? metaAttrib.OptiesUitleg[i] : string.Empty;

        // Empty option codes are skipped, but i still advances. Later codes therefore keep their
        // own explanation instead of taking the one belonging to the skipped entry.
        if (!string.IsNullOrEmpty(sysCode))
        {
          HtmlHelper.AddTableRow(table, sysCode, sysToelichting);

        }

      }

    }

    



    //**********************************************************************************************
    private static void WriteTekenBreedte(XmlNode parent, MetaAppInfo appInfo)
    {
      // Writes, into a new div, the explanation of reference coordinates on a 1024 x 768 screen,
      // then the internal drawing width of sub-components, and ends with a warning block against
      // changing that width. All of it is fixed text except one link to the ScaleHelper section.
      XmlElement divTekenBreedte = HtmlHelper.AddDiv(parent);

      // The first paragraph covers whole components on screen. The next one applies the same
      // approach to sub-components inside them.
      HtmlHelper.AddBoldItalicTekst (divTekenBreedte, "Scherm coordinaten en afmetingen.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Voor het tekenen van Tegels, Planken, Voorwerpen, PopUpImages, etc. wordt in de config het volgende gedefinieerd:", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Plaats, of coordinaten op een scherm van 1024 X 768.", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Afmetingen, of lengte en hoogte op een scherm van 1024 X 768.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "De applicatie rekent deze referentiewaarden om op basis van de schermresolutie.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      HtmlHelper.AddBoldItalicTekst(divTekenBreedte, "Interne coordinaten en afmetingen.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Sommige componenten, bijv planken in het plankspel en PopUpImages, bestaan uit configureerbare sub-componenten.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Voor de definitie van de afmetingen en positie van sub-componenten wordt dezelfde systematiek gevolgd als voor de de definitie van ");
      // The link goes to the ScaleHelper section, which the sentence cites as the model for
      // sub-component coordinates.
      AddLinkToSectie(divTekenBreedte, "schermcoordinaten", enumMetaSectie.ScaleHelper);
      HtmlHelper.AddTekst(divTekenBreedte, ".", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);


      // As in the screen paragraph, two indented '*)' items follow: one for position and one for
      // size.
      HtmlHelper.AddTekst(divTekenBreedte, "Voor het tekenen moet in de gedefinieerd het volgende worden: ", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Plaats, of coordinaten op een referentie vlak met een 'gekozen' tekenbreedte.", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Afmetingen, of lengte en hoogte op basis van een referentie vlak met een 'gekozen' tekenbreedte.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);
      
      HtmlHelper.AddTekst(divTekenBreedte, "Merk op: componenten worden in de breedte-richting en de hoogte-richting altijd gelijk geschaald. Anders zou vervorming optreden.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Daarom doet de tekenhoogte er niet toe. Deze volgt namelijk uit de tekenbreedte en de verhoudingen van de container / basisplaatje.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      // The choice-of-width paragraph ends with a line break, then continues with the advice not
      // to change the width midway.
      HtmlHelper.AddBoldItalicTekst(divTekenBreedte, "Keuze tekenbreedte.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Het is belangrijk dat de tekenbreedte vooraf gekozen wordt, en daarna niet meer gewijzigd wordt.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Alle tekenbreedtes hebben een default. Vaak is deze 400 of 100. Het advies is om deze NIET te wijzigen.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      HtmlHelper.AddTekst(divTekenBreedte, "Wijzig de tekenbreedte alleen als dat echt niet anders kan: ", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Als je midden in het configuratie proces de tekenbreedte wijzigt, moet je namelijk alle reeds vastgestelde afmetingen en posities opnieuw nalopen!!!", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      // WrsStart opens a warning block inside divTekenBreedte. The three advice sentences go into
      // that block.
      XmlElement divWaarschuwing = HtmlHelper.WrsStart(divTekenBreedte);     
      HtmlHelper.AddTekst(divWaarschuwing, "Wijzig de tekenbreedte alleen als dit echt noodzakelijk is.", true);
      HtmlHelper.AddLineBreak(divWaarschuwing);
      HtmlHelper.AddTekst(divWaarschuwing, "Als je niet kunt uitleggen, waarom het wijzigen van de tekenbreedte onvermijdelijk is doe dit dan niet.", true);
      // This last warning sentence has no trailing true. The break that follows is added to
      // divTekenBreedte, after the block, not inside it.
      HtmlHelper.AddTekst(divWaarschuwing, "In 99% van de gevallen is er dan een betere oplossing!");
      HtmlHelper.AddLineBreak(divTekenBreedte);

    }
    #endregion HoofdStukBuild


    //**********************************************************************************************
    public static void WriteSectieTellerCases (XmlElement parentHoofdStuk, MetaAppInfo appInfo)
    {
      // Writes two worked cases. Each case has several numbered solutions in separate VbStart
      // blocks, running from discouraged system-counter use to the preferred SpelTeller form, and
      // every block is followed by two line breaks on divVoorbeelden.
      XmlElement divVoorbeelden = HtmlHelper.AddDiv(parentHoofdStuk);
      HtmlHelper.AddLineBreak(divVoorbeelden);

      // Case 1. The three solutions show the same Voorwerp but differ in where its TellerSoort
      // comes from: directly from system counter Gedaan, from a SpelTeller 'gd' linked to Gedaan,
      // or from a SpelTeller 'gd' driven by the VerschilGevonden event.
      HtmlHelper.AddBoldTekst(divVoorbeelden, "CASE 1:  Verschillenspel, gevonden verschillen.", true);
      HtmlHelper.AddTekst(divVoorbeelden, "In het verschillenspel worden de gevonden verschillen bijgehouden door de systeemteller: 'Gedaan'.", true);
      HtmlHelper.AddTekst(divVoorbeelden, "Sinds versie 4.0 is er het teller-event: 'VerschilGevonden'.", true);
      HtmlHelper.AddTekst(divVoorbeelden, "Het aantal te vinden verschillen kan nu alsvolgt getoond worden: ", true);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      XmlElement vb17 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb17, "Oplossing 1, systeemteller op voorwerp gebruiken. (AFGERADEN)");
      // This block and the next one add their snippet with HtmlHelper.AddCode. The later blocks
      // use VbCode.
      HtmlHelper.AddCode(vb17,
        "\r\n" +
        "    <Voorwerp Plaatje=\"trans.png\" TellerSoort=\"Gedaan\" IsTeller=\"true\" TellerPrefix=\"a\" PlaatjesDir=\"Aanwijzing\" CenterX=\"512\" CenterY=\"768\" DeltaX=\"0\" DeltaY=\"-84\" Breedte=\"160\" Hoogte=\"160\" Orientatie=\"0\" Opacity=\"0.875\" Omlooptijd=\"0\" LaagIndex=\"0\" />\r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      XmlElement vb1 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb1, "Oplossing 2, spelteller koppelen aan systeemteller.");
      // Compared with solution 1, only TellerSoort changes: 'gd' replaces 'Gedaan', and the added
      // SpelTeller line links 'gd' to that system counter. All other Voorwerp attributes are the
      // same.
      HtmlHelper.AddCode(vb1,
        "\r\n" +
        "    <SpelTeller BasisID=\"gd\" Event=\"SysteemTeller\" SysteemTeller=\"Gedaan\" />\r\n" +
        "    <Voorwerp Plaatje=\"trans.png\" TellerSoort=\"gd\" IsTeller=\"true\" TellerPrefix=\"a\" PlaatjesDir=\"Aanwijzing\" CenterX=\"512\" CenterY=\"768\" DeltaX=\"0\" DeltaY=\"-84\" Breedte=\"160\" Hoogte=\"160\" Orientatie=\"0\" Opacity=\"0.875\" Omlooptijd=\"0\" LaagIndex=\"0\"  />\r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      XmlElement vb5 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb5, "Oplossing 3, spelteller baseren op event. (VOORKEUR)");
      // Solution 3 keeps BasisID 'gd' but uses Event VerschilGevonden instead of a SysteemTeller
      // link, so the Voorwerp line stays the same as in solution 2.
      HtmlHelper.VbCode(vb5,
        "\r\n" +
        "    <SpelTeller BasisID=\"gd\" Event=\"VerschilGevonden\" />\r\n" +
        "    <Voorwerp Plaatje=\"trans.png\" TellerSoort=\"gd\" IsTeller=\"true\" TellerPrefix=\"a\" PlaatjesDir=\"Aanwijzing\" CenterX=\"512\" CenterY=\"768\" DeltaX=\"0\" DeltaY=\"-84\" Breedte=\"160\" Hoogte=\"160\" Orientatie=\"0\" Opacity=\"0.875\" Omlooptijd=\"0\" LaagIndex=\"0\"  />\r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      
      
      
      
      // Case 2 ends a level at a score of 7 in the two-player game. Every solution uses the same
      // limit: TellerMax 7 on the Voorwerp nodes, or GrensWaarde 7 on the LevelEinde.
      HtmlHelper.AddBoldTekst(divVoorbeelden, "CASE 2:  Graaispel (pletspel variant), leveleinde.", true);
      HtmlHelper.AddTekst(divVoorbeelden, "In het graaispel is een (1-based) systeemteller: 'SpelerScore1', 'SpelerScore2', enz.", true);
      HtmlHelper.AddTekst(divVoorbeelden, "Sinds versie 4.0 is er het teller-event: 'Score'.", true);
      HtmlHelper.AddTekst(divVoorbeelden, "Voor de 2-speler variant kan het leveleinde nu alsvolgt gedefinieerd worden:", true);
      HtmlHelper.AddLineBreak(divVoorbeelden);

      XmlElement vb18 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb18, "Oplossing 1, systeemtellers op voorwerpen gebruiken. (AFGERADEN)");
      // Solution 1 uses the 1-based system counters SpelerScore1 and SpelerScore2 directly, with
      // one Voorwerp per player. Each Voorwerp triggers EindeLevel through tellerrespons.
      HtmlHelper.VbCode(vb18,
        "\r\n" +
        "    <Voorwerp TellerSoort=\"SpelerScore1\" TellerMax=\"7\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />\r\n" +
        "    <Voorwerp TellerSoort=\"SpelerScore2\" TellerMax=\"7\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />\r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      XmlElement vb13 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb13, "Oplossing 2a, een spelteller gekoppeld aan de systeemteller op voorwerpen gebruiken.");
      // Solutions 2a and 2b differ only in the SpelTeller line: one is linked to system counter
      // SpelerScore, the other uses the Score event. Both use GroepNaam Speler, and their Voorwerp
      // nodes refer to sscore0 and sscore1, with suffixes starting at 0 rather than 1 as in
      // SpelerScore1 and SpelerScore2.
      HtmlHelper.VbCode(vb13,
        "\r\n" +
        "    <SpelTeller BasisID=\"sscore\" Event=\"SysteemTeller\" SysteemTeller=\"SpelerScore\" GroepNaam=\"Speler\"/>\r\n" +
        "    <Voorwerp TellerSoort=\"sscore0\" TellerMax=\"7\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />\r\n" +
        "    <Voorwerp TellerSoort=\"sscore1\" TellerMax=\"7\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />    \r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      XmlElement vb11 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb11, "Oplossing 2b, een spelteller getriggerd door het score-event op voorwerpen gebruiken.");
      HtmlHelper.VbCode(vb11,
        "\r\n" +
        "    <SpelTeller BasisID=\"sscore\" Event=\"Score\" GroepNaam=\"Speler\"/>\r\n" +
        "    <Voorwerp TellerSoort=\"sscore0\" TellerMax=\"7\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />\r\n" +
        "    <Voorwerp TellerSoort=\"sscore1\" TellerMax=\"7\" KnopTrigger=\"tellerrespons\" KnopActie=\"EindeLevel\" />    \r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
      XmlElement vb10 = HtmlHelper.VbStart(divVoorbeelden);
      HtmlHelper.VbTitle(vb10, "Oplossing 3, Leveleinde definitie gebaseerd op spelteller. (Voorkeur)");
      // Solution 3 replaces the two Voorwerp nodes with a single LevelEinde. It refers to the
      // SpelTeller by its BasisID 'sscore', without a player suffix.
      HtmlHelper.VbCode(vb10, 
        "\r\n" +
        "    <SpelTeller BasisID=\"sscore\" Event=\"Score\" GroepNaam=\"Speler\"/>\r\n" +
        "    <LevelEinden>\r\n" +
        "        <LevelEinde SpelTellerBasisID=\"sscore\" GrensWaarde=\"7\"/>\r\n" +
        "    </LevelEinden>   \r\n");
      HtmlHelper.AddLineBreak(divVoorbeelden);
      HtmlHelper.AddLineBreak(divVoorbeelden);
      
    }


    //**********************************************************************************************
    public static void WriteSectieTellerInfo(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
    {
      // Writes the introduction to counters into a new div. It covers what a counter ID is, where
      // it can be used, the four ways IDs come into existence, and a red warning block with the
      // recommended practice.
      XmlElement divTekenBreedte = HtmlHelper.AddDiv(parentHoofdStuk);
      List<MetaConfigNode> metaSpelTellerList = appInfo.GetNodesFromName("SpelTeller");
      MetaConfigNode metaSpelTeller = metaSpelTellerList.FirstOrDefault();

      List<MetaAtribNode> metaAtribList = new List<MetaAtribNode>();
      LeesAttribsFromDataType(metaAtribList, appInfo.ConfigRoot, enumAttType.SpelTellerBasisID);

      HtmlHelper.AddBoldTekst(divTekenBreedte, "Introductie", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Een teller is een unieke naam die verwijst naar de integer waarde van een telling.",true);
      HtmlHelper.AddLineBreak(divTekenBreedte);
      
      // The four places where a counter ID can be used each get their own indented '*)' line.
      HtmlHelper.AddTekst(divTekenBreedte, "Deze unieke naam wordt de tellerID genoemd. De tellerID kan gebruikt worden in:", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Voorwerp-definities.", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Xaml-definities.", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Aanroep van pop-up images.", true);
      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "*) Score lijsten.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      
      HtmlHelper.AddBoldTekst(divTekenBreedte, "Creatie of oorsprong van tellers:", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Om een teller te kunnen gebruiken, moet je weten welke tellers (lees: tellerID's) er zijn.", true);
      HtmlHelper.AddTekst(divTekenBreedte, "Tellers kunnen op verschillende manieren gecreeerd worden: in de (C#) code, in de config via de voorwerp-nodes, in de config via SpelTeller-nodes, etc.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);
      
      // In the numbered list, AddTab without a count indents each item, and the explanation lines
      // under each item use AddTab with 2.
      HtmlHelper.AddTekst(divTekenBreedte, "TellerID's kunnen op de volgende manieren gedefinieerd worden/zijn:", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "1) ");
      // Item 1 links to the Tellers paragraph of the Voorwerpen chapter, and items 2 and 3 link to
      // whole sections. Item 4 has no link and names TellerFuncs through Lib.Kootjes instead.
      AddLinkToParagraaf(divTekenBreedte, "Voorwerptellers", enumMetaParVoorwerpen.Tellers);
      HtmlHelper.AddTekst(divTekenBreedte, ":", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Voor alle NIEUWE (of onbekende) TellerID's in de voorwerpdefinities wordt een teller gecreeerd.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "2) ");
      AddLinkToSectie(divTekenBreedte, "Systeem- of ingebouwde tellers", enumMetaSectie.SysteemWaarden);
      HtmlHelper.AddTekst(divTekenBreedte, ":", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Elk spel heeft een aantal hardcoded spelgenerieke tellers en soms een aantal hardcoded spelspecifieke tellers.", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Deze ingebouwde tellers worden systeem-tellers genoemd.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      AddTab(divTekenBreedte);
      HtmlHelper.AddTekst(divTekenBreedte, "3) ");
      AddLinkToSectie(divTekenBreedte, "Speltellers", enumMetaSectie.SpelTellers);
      HtmlHelper.AddTekst(divTekenBreedte, ":", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Deze tellers worden gedefinieerd in de config via een spelteller definitie.", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Let op: een spelteller definitie kan meerdere tellers definieren/opspannen.", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      AddTab(divTekenBreedte);
      // Item 4 is written as one plain text call because it has no link fragment.
      HtmlHelper.AddTekst(divTekenBreedte, "4) Functie-tellers:", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Deze tellers worden gedefinieerd in een extern cs-bestand in de resource directory: " + Lib.Kootjes("TellerFuncs") + ".", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Tellers van deze categorie zijn een functie van een of meer andere tellers.", true);
      AddTab(divTekenBreedte, 2);
      HtmlHelper.AddTekst(divTekenBreedte, "Merk op: deze tellers zijn daarom readonly-tellers.", true);
      
      // The warning block is placed inside the same div after item 4, and all three of its
      // sentences are red. The two closing breaks go to the outer div, after the block.
      XmlElement divAntiPatronen = HtmlHelper.WrsStart(divTekenBreedte);
      HtmlHelper.AddColorTekst(divAntiPatronen, "Ivm de leesbaarheid van de config.xml en Xaml, wordt het gebruik van SpelTellers aangeraden.", "red", true);
      HtmlHelper.AddColorTekst(divAntiPatronen, "De implicite teller-definitie via Voorwerp-nodes (=voorwerptellers) wordt afgeraden.", "red", true);
      HtmlHelper.AddColorTekst(divAntiPatronen, "Het gebruik van systeemteller-ID's buiten spelteller definities wordt ook afgeraden.", "red", true);
      HtmlHelper.AddLineBreak(divTekenBreedte);

      HtmlHelper.AddLineBreak(divTekenBreedte);
    }
  }
}
