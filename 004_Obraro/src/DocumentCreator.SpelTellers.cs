/*
 * Builds the help section about game counters (SpelTeller) as HTML elements inside an XmlElement
 * tree. It mixes fixed Dutch explanatory text with tables filled from the application's metadata.
 * WriteSectieSpelTellers creates one div, reads the metadata nodes named "SpelTeller" and the
 * attributes of data type SpelTellerBasisID, and writes its paragraphs and examples in order. It
 * then hands off to helper writers for definition locations, the group and event tables, and use
 * locations. The group and event writers both walk an attribute's Opties and OptiesUitleg lists in
 * step by index. The remaining members write a name/value table row, delegate the game
 * explanation, and write the config tree filtered by a list of node keys to skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro {
  public static partial class DocumentCreator {


    /// <summary>
    /// Schrijf hoofdstuk Spel Speltellers
    /// </summary>
    public static void WriteSectieSpelTellers(XmlElement parentHoofdStuk, MetaAppInfo appInfo) {
      // Everything in this section is appended to this one div under the chapter element. Example
      // blocks and note blocks are also created under it, so the order of the calls below is the
      // order of the output.
      XmlElement Div = HtmlHelper.AddDiv(parentHoofdStuk);

      // Metadata for every config node named "SpelTeller". The whole list feeds the scope
      // paragraph, but only its first entry drives the group and event tables. When the list is
      // empty, FirstOrDefault gives null and both table writers then write nothing.
      List<MetaConfigNode> metaSpelTellers = appInfo.GetNodesFromName("SpelTeller");
      MetaConfigNode metaSpelTeller = metaSpelTellers.FirstOrDefault();
      List<MetaAtribNode> tellerveldAtribs = new List<MetaAtribNode>();
      // Collects into tellerveldAtribs every attribute below the config root whose data type is
      // SpelTellerBasisID. The list is only read at the very end, by WriteUseLocaties, to list
      // where game counters are used in this game.
      LeesAttribsFromDataType(tellerveldAtribs, appInfo.ConfigRoot, enumAttType.SpelTellerBasisID);

      HtmlHelper.AddLineBreak(Div);
      // paragraaf Introductie
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.Introductie);
      // Each sentence is assembled from text pieces and a link appended to Div in turn, so the
      // pieces must stay in this order. The link points to the node key ndSpelTeller.
      HtmlHelper.AddTekst(Div, "Een spelteller is de xml- (config-)"); AddLinkToNode(Div, "definitie", "ndSpelTeller"); HtmlHelper.AddTekst(Div, " van een set tellers.", true);
      HtmlHelper.AddLineBreak(Div);
      // AddLinkToAttribuut takes the display text, the node key and the attribute name. Here the
      // display text and the attribute name are both BasisID.
      HtmlHelper.AddTekst(Div, "Elke definitie heeft een uniek ID. Dit is het attribuut "); AddLinkToAttribuut(Div, "BasisID", "ndSpelTeller", "BasisID");
      HtmlHelper.AddTekst(Div, ".", true); HtmlHelper.AddTekst(Div, "Dit spelteller-ID is de basis (of stam) van de tellerID's die door de spelteller-definitie worden opgespannen.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddBoldTekst(Div, "Toepassingen", true);
      HtmlHelper.AddTekst(Div, "Speltellers kennen een aantal exclusieve toepassingen:", true);
      HtmlHelper.AddTekst(Div, "(d.w.z. toepassingen die voorwerp-, systeem- en/of functie-tellers niet kennen)", true);
      // Each bullet is indented with AddTab. It links to another section through an enumMetaSectie
      // value rather than a fixed anchor, so the targets follow the section enum.
      AddTab(Div);
      HtmlHelper.AddTekst(Div, "*) Definieren van "); AddLinkToSectie(Div, "tellervelden", enumMetaSectie.TellerVelden); HtmlHelper.AddTekst(Div, ".", true);
      AddTab(Div);
      HtmlHelper.AddTekst(Div, "*) Schrijven naar en lezen van waarden en velden naar "); AddLinkToSectie(Div, "score files", enumMetaSectie.ScoreFile); HtmlHelper.AddTekst(Div, ".", true);
      AddTab(Div);
      HtmlHelper.AddTekst(Div, "*) Lezen en wijzigen van "); AddLinkToSectie(Div, "systeemwaarden", enumMetaSectie.SysteemWaarden); HtmlHelper.AddTekst(Div, ".", true);
      AddTab(Div);
      HtmlHelper.AddTekst(Div, "*) Definieren van "); AddLinkToSectie(Div, "leveleinden", enumMetaSectie.LevelEinden); HtmlHelper.AddTekst(Div, ".", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddLineBreak(Div);
      // paragraaf Teller Sets
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.TellerSets);
      HtmlHelper.AddTekst(Div, "Een spelteller-definitie kan zowel 1 teller, als een reeks van tellers, definieren.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddTekst(Div, "De tellerID's die op basis van de spelteller-definitie worden gegenereerd hebben een vast format.", true);
      HtmlHelper.AddTekst(Div, "Elk tellerID bestaat uit een basis of stam, eventueel aangevuld met een code en/of een volgnummer:", true);          
      HtmlHelper.AddLineBreak(Div);
      // The three parts of a counter ID are written with two indent levels. AddTab(Div) indents
      // the part name and AddTab(Div, 2) indents its explanation lines.
      AddTab(Div); HtmlHelper.AddTekst(Div,"Basis of stam", true); 
      AddTab(Div,2); HtmlHelper.AddTekst(Div, "Naam of identifier die de telling omschrijft.", true);
      // The warning fits the numbering in example 1, where a sequence number is appended straight
      // after the base, as in spelerscore0.
      AddTab(Div,2); HtmlHelper.AddTekst(Div, "Let op: De basis - die ook wel BasisID - wordt genoemd, mag niet eindigen op een cijfer.", true); 
      AddTab(Div); HtmlHelper.AddTekst(Div, "Code-deel (optioneel)", true);
      AddTab(Div,2); HtmlHelper.AddTekst(Div,"Codes worden alleen toegevoegd in enkele spelspecifieke situaties. Bijvoorbeeld bij de kwis voor vraag-categorie tellingen.",true);
      AddTab(Div,2); HtmlHelper.AddTekst(Div,"Als gebruik gemaakt wordt van codes, wordt de code waarop de teller betrekking heeft, direct toegevoegd na de basis.",true);
      AddTab(Div,2); HtmlHelper.AddTekst(Div,"Codes worden altijd tussen underscores geplaatst.",true);
      AddTab(Div); HtmlHelper.AddTekst(Div, "Volgnummer (optioneel)", true);
      AddTab(Div,2); HtmlHelper.AddTekst(Div, "Of aan het basis-ID en een eventuele code (tussen underscores) een volgnummer toegevoegd wordt, hangt af van de groepering.", true);
      AddTab(Div,2); HtmlHelper.AddTekst(Div, "Als er GEEN groepering opgegeven wordt, dan wordt geen volgnummer toegevoegd.", true);
      // Per (base, code) pair, as many counters are made as the group has members. For example, a
      // group with three members gives three counters for each code.
      AddTab(Div,2); HtmlHelper.AddTekst(Div, "Als er WEL een groepering gedefinieerd wordt, dan worden er per combinatie (basis, code) zoveel tellers gegenereerd als dat de groep leden heeft.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddTekst(Div, "Merk op: de teller ID's die door speltellers opgespannen worden, kunnen ook gebruikt worden op de voorwerpen.", true);
      HtmlHelper.AddTekst(Div, "Er is in dat opzicht geen verschil tussen ingebouwde tellers, voorwerptellers en de tellers die gegenereerd worden op basis van de spelteller-definities.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddLineBreak(Div);        
      HtmlHelper.AddBoldTekst(Div, "Aantal tellers: ", true);
      HtmlHelper.AddTekst(Div, "Default wordt 1 teller aangemaakt.", true);
      // GroepNaam, GroepMinAantal, StartWaarde, Modulo and DataPad are all linked on node
      // ndSpelTeller, with the attribute name as the anchor.
      HtmlHelper.AddTekst(Div, "Als het attribuut "); AddLinkToAttribuut(Div, "GroepNaam", "ndSpelTeller", "GroepNaam"); HtmlHelper.AddTekst(Div, " gevuld wordt, dan worden er zo veel tellers aangemaakt als er groepleden zijn in de groep van die naam.", true);
      HtmlHelper.AddTekst(Div, "In een level met 2 spelers, worden 2 tellers aangemaakt, In een level met 3 spelers, 3 levels, enz.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddTekst(Div, "Een tweede methode om een reeks te definieren is het vullen van het attribuut "); AddLinkToAttribuut(Div, "GroepMinAantal", "ndSpelTeller", "GroepMinAantal"); HtmlHelper.AddTekst(Div, ".", true);
      HtmlHelper.AddTekst(Div, "Deze defininieert het minimum aantal tellers dat op basis van de spelteller wordt gecreeerd.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddTekst(Div, "Merk op: GroepMinAantal kan op twee manieren gebruikt worden om een reeks te creeren:", true);
      AddTab(Div); HtmlHelper.AddTekst(Div, "1) Zelfstandig.", true);
      AddTab(Div); HtmlHelper.AddTekst(Div, "2) Als aanvulling op GroepNaam.", true);
      HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);
      // voorbeeld 1
      XmlElement Vb = HtmlHelper.VbStart(Div);
      HtmlHelper.VbTitle(Vb, "Voorbeeld 1: individuele speler scores.");      
      // A verbatim string in which doubled quotes produce single quotes. The leading and trailing
      // newlines are part of the text shown.
      HtmlHelper.VbCode(Vb, @"
    <SpelTeller BasisID=""spelerscore"" Event=""Score"" GroepNaam=""Speler"" />
");
      AddTab(Vb);
      HtmlHelper.AddTekst(Vb, "In een level met drie spelers worden op basis van deze definitie drie tellers aangemaakt: ", true);
      // The three IDs are the base spelerscore followed by zero-based numbers. The first player
      // gets 0 and the third player gets 2.
      AddTab(Vb, 2); HtmlHelper.AddTekst(Vb, "*) "+Lib.Kootjes("spelerscore0")+  " voor de 1e speler.", true);
      AddTab(Vb, 2); HtmlHelper.AddTekst(Vb, "*) "+Lib.Kootjes("spelerscore1")+  " voor de 2e speler.", true);
      AddTab(Vb, 2); HtmlHelper.AddTekst(Vb, "*) "+Lib.Kootjes("spelerscore2")+  " voor de 3e speler.", true);
      HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);      
      // voorbeeld 2
      XmlElement Vb2 = HtmlHelper.VbStart(Div);
      HtmlHelper.VbTitle(Vb2, "Voorbeeld 2: totaal score.");
      // An empty GroepNaam means no grouping. Only the one counter totaal is made, without a
      // sequence number, and it sums all players' scores.
      HtmlHelper.VbCode(Vb2, @"
    <SpelTeller BasisID=""totaal"" Event=""Score"" GroepNaam="""" />
");
      AddTab(Vb2);
        HtmlHelper.VbTekst(Vb2, "In een level met drie spelers wordt op basis van deze definitie slechts een teller aangemaakt: totaal ", true);
      AddTab(Vb2);
        HtmlHelper.VbTekst(Vb2, "De teller " + Lib.Kootjes("totaal") + " bevat op elk moment de SOM van: ", true);
      AddTab(Vb2, 2);
        HtmlHelper.VbTekst(Vb2, "*) De score behaald door speler 1.", true);
      AddTab(Vb2, 2);
        HtmlHelper.VbTekst(Vb2, "*) De score behaald door speler 2.", true);
      AddTab(Vb2, 2);
        HtmlHelper.VbTekst(Vb2, "*) De score behaald door speler 3.", true);
      HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);
      // Example 3 writes its body with AddTekst and AddCode on the block element, while examples 1
      // and 2 use VbCode and VbTekst.
      XmlElement Vb3 = HtmlHelper.VbStart(Div);
      HtmlHelper.VbTitle(Vb3, "Voorbeeld 3: attribuut GroepMinAantal.");
      HtmlHelper.AddLineBreak(Vb3);
      HtmlHelper.AddTekst(Vb3, "De volgende definitie maakt dat twee tellers gecreeerd worden: naam0 en naam1:", true);
      // GroepMinAantal="2" gives naam0 and naam1. Both start with field value aap from the Veld
      // child.
      HtmlHelper.AddCode(Vb3, @"
    <SpelTeller BasisID=""naam"" Event=""Geen"" GroepMinAantal=""2"">
        <Veld StartWaarde=""aap""/>
    </SpelTeller>
");
      HtmlHelper.AddLineBreak(Vb3);
      HtmlHelper.AddTekst(Vb3, "Met de volgende xaml-code kan de veld-inhoud van naam0 en naam1 getoond worden.", true);
      // The XAML sample's UPDATE header uses the placeholder $nr$. As the following text explains,
      // the display object's XamlStartWaarden value selects whether naam0 or naam1 is shown.
      HtmlHelper.AddCode(Vb3, @"
    <?xml version=""1.0"" encoding=""utf-8""?>
    <!--UPDATE
        ReplaceStartValue($nr$|0)
        ReplaceTeller($tijd$|naam$nr$[1])
        SetPropValue(label2|Text|$tijd$)
    /UPDATE-->
    <Canvas xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" Width=""120"" Height=""80"">
      <Grid Width=""120"" Height=""80"">
        <Grid Width=""80"" Height=""60"" Background=""#60000000"" />
        <Border BorderBrush=""#404040"" BorderThickness=""1"" CornerRadius=""8"" Margin=""15"">
          <TextBlock x:Name=""label2"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" Foreground=""Red"" FontFamily=""Courier New"" FontSize=""28"" FontWeight=""Bold"" TextAlignment=""Center"">
            <TextBlock.Effect>
              <DropShadowEffect BlurRadius=""10"" ShadowDepth=""1"" Color=""Red"" />
            </TextBlock.Effect>
          </TextBlock>
        </Border>
      </Grid>
    </Canvas>
");
      HtmlHelper.AddLineBreak(Vb3);
      HtmlHelper.AddTekst(Vb3, "Van welke teller het (eerste) veld getoond wordt, wordt bepaald door de xaml-startwaarde: ", true);
      // The two objects differ in XamlStartWaarden (0 and 1) and position. Each button action
      // changes field 1 of its own counter, to noot or mies respectively.
      HtmlHelper.AddCode(Vb3, @"
    <Voorwerp Plaatje=""display.png"" XamlControlFile=""display.xaml"" XamlStartWaarden=""0"" 
        KnopTrigger=""indrukknop"" KnopActie=""WijzigTellerVeld(noot,naam0[1])|Release"" 
        CenterX=""0"" CenterY=""0"" DeltaX =""100"" DeltaY =""40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0""/>
    <Voorwerp Plaatje=""display.png"" XamlControlFile=""display.xaml"" XamlStartWaarden=""1"" 
        KnopTrigger=""indrukknop"" KnopActie=""WijzigTellerVeld(mies,naam1[1])|Release"" 
        CenterX=""0"" CenterY=""0"" DeltaX =""200"" DeltaY =""40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0""/>
");
      HtmlHelper.AddLineBreak(Vb3);
      HtmlHelper.AddTekst(Vb3, "Wordt op het linkse voorwerp gedrukt, dan wijzigt de tekst 'aap' in 'noot'.", true);
      HtmlHelper.AddTekst(Vb3, "Bij het indrukken van het rechtse voorwerp, wijzigt 'aap' in 'mies'", true);
      HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);
      // paragraaf Startwaarde
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.Startwaarde);
      HtmlHelper.AddTekst(Div, "Default krijgen tellers na creatie de startwaarde 0.", true);
      HtmlHelper.AddTekst(Div, "M.b.v. het attribuut "); AddLinkToAttribuut(Div, "StartWaarde", "ndSpelTeller", "StartWaarde"); HtmlHelper.AddTekst(Div, " kan een andere initialisatie ingesteld worden.", true);
      HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);
      // paragraaf Modulo
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.ModuloAttribute);
      HtmlHelper.AddTekst(Div, "Aan de teller kan een "); AddLinkToAttribuut(Div, "modulo-waarde", "ndSpelTeller", "Modulo"); HtmlHelper.AddTekst(Div, " gekoppeld worden.", true);
      HtmlHelper.AddLineBreak(Div);
      // Worked numbers for the example below, with start 2 and modulo 4. Adding 1 each time gives
      // 3, then 4 % 4 = 0, then 1, then 2 again. This gives the sequence 2,3,0,1 that the text at
      // the end of the example states.
      HtmlHelper.AddTekst(Div, "Als geldt (modulo-waarde > 1), dan wordt iedere teller-update de volgende bewerking uitgevoerd:", true);
      HtmlHelper.AddLineBreak(Div);
      AddTab(Div, 2); HtmlHelper.AddTekst(Div, "tellerwaarde = nieuwe-waarde % modulo-waarde", true);
      HtmlHelper.AddLineBreak(Div);
      XmlElement Vb4 = HtmlHelper.VbStart(Div);
      HtmlHelper.VbTitle(Vb4, "Voorbeeld: Spelteller met modulo waarde.");
      HtmlHelper.AddTekst(Vb4, "Dit is de definitie van de teller numX die opgehoogd wordt door het indrukken van het voorwerp:", true);
      HtmlHelper.VbCode(Vb4, @"
    <SpelTeller BasisID=""numX"" Event=""Geen"" SysteemTeller="""" Modulo=""4"" StartWaarde=""2"" />
    <Voorwerp Plaatje=""ster.png"" KnopTrigger=""indrukknop"" KnopActie=""HoogTellerOp(1, numX)|Release|"" 
        Breedte=""100"" Hoogte=""100"" CenterX=""650"" CenterY=""384"" />
");
      // The sample raises numX by 1 on each release of the star object through HoogTellerOp(1,
      // numX).
      HtmlHelper.AddTekst(Vb4, "Merk op: startwaarde=2 en modulo=4.", true);
      HtmlHelper.AddTekst(Vb4, "Dit maakt dat de volgende reeks wordt gegenereerd: 2,3,0,1,2,3,0,1,2, .... ", true);
      HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);

      // paragraaf Teller naar score file
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.TellersNaarFile);
      HtmlHelper.AddTekst(Div, "Tellers kunnen geinitialiseerd op basis van een waarde uit een score file.", true);
      HtmlHelper.AddTekst(Div, "Hiertoe moet het attribuut "); AddLinkToAttribuut(Div, "StartWaarde", "ndSpelTeller", "StartWaarde"); HtmlHelper.AddTekst(Div, " gevuld worden met een ");
      AddLinkToSectie(Div, "score commando", enumMetaSectie.ScoreCommand); HtmlHelper.AddTekst(Div, ".", true);
      // AdvStart opens a note block that holds only this one sentence. The lines after it go back
      // to Div.
      XmlElement note1 = HtmlHelper.AdvStart(Div);
      HtmlHelper.AddTekst(note1, "Als het attribuut " + Lib.Kootjes("StartWaarde") + " gevuld is met een score commando, dan wordt de tellerwaarde geinitialiseerd met een waarde uit een score file.",true);
      HtmlHelper.AddTekst(Div, "Voor het initialiseren van de tellerwaarde kunnen de volgende score commando's gebruikt worden: ", true);
      // A table with the single header "Score commando" and one row per entry of
      // ScoreIO.IntStartWaardeKeyWords. Its rows therefore follow that list, and an empty list
      // leaves only the header row.
      XmlElement tabel = HtmlHelper.TabStart(Div, new string[] { "Score commando" });
      foreach (string commando in ScoreIO.IntStartWaardeKeyWords) {
        HtmlHelper.TabValueRij(tabel, new string[] { commando });
      }
      XmlElement Vb5 = HtmlHelper.VbStart(Div);
      HtmlHelper.VbTitle(Vb5, "Voorbeeld: registreer totale speeltijd.");
      // The same path appears in StartWaarde (inside the score command) and in DataPad. The
      // counter is read from that location at creation and written back to it on every change.
      HtmlHelper.VbCode(Vb5, @"
    <SpelTeller BasisID=""tijd"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" DataPad=""gebruik/tijd/tick"" StartWaarde=""_{score:gebruik/tijd/tick}_"">
");
      HtmlHelper.VbTekst(Vb5, "Deze teller wordt geinitialiseerd met de (integer) waarde die volgt uit het datapad: gebruik/tijd/tick.", true);
      HtmlHelper.VbTekst(Vb5, "De teller is gekoppeld aan de systeemteller 'TijdVerstrekenInSec'.", true);
      HtmlHelper.VbTekst(Vb5, "Daardoor wordt iedere seconde de teller met 1 opgehoogd.", true);
      HtmlHelper.VbTekst(Vb5, "De vulling van het attribuut DataPad maakt dat iedere wijziging de nieuwe tellerwaarde naar 'gebruik/tijd/tick' geschreven wordt.", true);
      HtmlHelper.AddLineBreak(Div);HtmlHelper.AddLineBreak(Div); HtmlHelper.AddLineBreak(Div);HtmlHelper.AddLineBreak(Div);

      // paragraaf Datapad
      HtmlHelper.AddBoldTekst(Div, "Schrijven naar score files.", true);
      HtmlHelper.AddTekst(Div, "Tellers kunnen geschreven worden naar score files.", true);
      HtmlHelper.AddTekst(Div, "De manier hiervoor is heel simpel. Vul het attribuut "); AddLinkToAttribuut(Div, "DataPad", "ndSpelTeller", "DataPad");
      HtmlHelper.AddTekst(Div, " met de doellocatie (datapad)  voor de teller.", true); 
      XmlElement note2 = HtmlHelper.AdvStart(Div);
      HtmlHelper.AddTekst(note2, "Als het attribuut "+Lib.Kootjes("DataPad")+" gevuld is, dan worden alle tellerwaarde - en alle tellerveld wijzigingen op basis van dat pad naar een score file geschreven.", true);
      
      // paragraaf Scope
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.Scope);
      HtmlHelper.AddTekst(Div, "Speltellers kunnen op Twee niveau's in de config tree gedefinieerd worden: ");
      // The definition locations are derived from the full list of SpelTeller metadata nodes, not
      // just the first entry.
      WriteDefinitieLocaties(Div, metaSpelTellers);
      HtmlHelper.AddTekst(Div, "Iedere herhaling worden alle locale root- en sectie-tellers opnieuw gecreerd.", true);
      HtmlHelper.AddTekst(Div, "Tellers waarvoor geldt: IsGlobal=true, blijven vanaf creatie tot applicatie einde actief.", true);
      HtmlHelper.AddTekst(Div, "Globale tellers behouden hun tellerwaarden over levelovergangen heen. Wel kunnen ze (met knopacties) gereset worden.", true);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddLineBreak(Div);
      // paragraaf Spelgroepen
      StartParagraaf(Div, enumMetaSpelTellerParagraaf.SpelSpecifiek);
      // The group table comes from the first SpelTeller metadata node only. If there is none, the
      // sentence above stands without a table.
      HtmlHelper.AddTekst(Div, "In dit spel kunnen in het attribuut " + Lib.Kootjes("GroepNaam") + " de volgende groeperingen gedefinieerd worden.", true);
      WriteSpelTellerGroepen(Div, metaSpelTeller);
      HtmlHelper.AddTekst(Div, "Voor iedere (spel)teller wordt de gebeurtenis vastgelegd die bepaalt waardoor of wanneer er opgehoogd wordt.", true);
      // The game's WerkNaam is inserted into the text, so the event list is introduced as specific
      // to this game.
      HtmlHelper.AddTekst(Div, "In dit spel (" + appInfo.WerkNaam + ") kunnen in het attribuut " + Lib.Kootjes("Event") + " de volgende gebeurtenissen gedefinieerd worden.", true);
      WriteSpelTellerEvents(Div, metaSpelTeller);
      HtmlHelper.AddTekst(Div, "Let op: elke gebeurtenis (of event) heeft zijn eigen groep waarnaar (eventueel) uitgesplitst kan worden.", true);
      HtmlHelper.AddTekst(Div, "Niet alle combinaties " + Lib.Kootjes("GroepNaam") + " en " + Lib.Kootjes("Event") + " zijn dus altijd mogelijk!!", true);
      HtmlHelper.AddTekst(Div, "Het is ook mogelijk dat een gebeurtenis niet uitgesplitst kan worden.", true);
      HtmlHelper.AddLineBreak(Div);

      HtmlHelper.AddTekst(Div, "Speltellers worden in dit spel gebruikt voor de volgende toepassingen: ");
      // Lists the use locations from the attributes collected at the start of the method.
      WriteUseLocaties(Div, tellerveldAtribs);

      HtmlHelper.AddLineBreak(Div);
    }

    /// <summary>
    /// Internal, write SpelTellerGroepen
    /// </summary>
    static void WriteSpelTellerGroepen(XmlElement parent, MetaConfigNode metaSpelTeller) {
      // Without a SpelTeller metadata node nothing is written, not even an empty table.
      if (metaSpelTeller != null) {
        // Looks up the attribute by its exact name GroepNaam. If the node has no such attribute,
        // the table is skipped.
        MetaAtribNode metaAtrib = metaSpelTeller.Attribs.FirstOrDefault(x => x.AttribuutName == "GroepNaam");
        if (metaAtrib != null) {
          XmlElement tabel = HtmlHelper.TabStart(parent);
          XmlElement tr = HtmlHelper.TabRij(tabel);
          HtmlHelper.TabHd(tr, "Groep"); HtmlHelper.TabHd(tr, "Omschrijving");
          // ix starts at -1 and is incremented before use, so the loop visits 0 to Count-1. For
          // example, three options give ix 0, 1 and 2. Count() is evaluated again on every pass.
          int ix = -1; while (ix < metaAtrib.Opties.Count() - 1) {
            // The option and its explanation are read at the same index, so Opties and
            // OptiesUitleg are treated as parallel lists.
            ix++; string groep = Lib.GetItemFromIndex(metaAtrib.Opties, ix);
            // A null or empty group is kept as a row with the text "<leeg>". This keeps the "no
            // grouping" option from example 2 visible in the table.
            groep = string.IsNullOrEmpty(groep) ? "<leeg>" : groep;
            string beschrijving = Lib.GetItemFromIndex(metaAtrib.OptiesUitleg, ix);
            XmlElement trSub = HtmlHelper.TabRij(tabel);
            XmlElement cellGroep = HtmlHelper.AddTableCell(trSub);
            HtmlHelper.AddTekst(cellGroep, groep);
            XmlElement cellUitleg = HtmlHelper.AddTableCell(trSub);
            HtmlHelper.AddTekst(cellUitleg, beschrijving);
          }
        }
      }
    }
    /// <summary>
    /// Internal, write SpelTellerEvents
    /// </summary>
    static void WriteSpelTellerEvents(XmlElement parent, MetaConfigNode metaSpelTeller) {
      if (metaSpelTeller != null) {
        // Same structure as the group table, but for the Event attribute of the first SpelTeller
        // metadata node.
        MetaAtribNode metaAtrib = metaSpelTeller.Attribs.FirstOrDefault(x => x.AttribuutName == "Event");
        if (metaAtrib != null) {
          XmlElement tabel = HtmlHelper.TabStart(parent);
          XmlElement tr = HtmlHelper.TabRij(tabel);
          HtmlHelper.TabHd(tr, "Event"); HtmlHelper.TabHd(tr, "Omschrijving");
          int ix = -1;
          while (ix < metaAtrib.Opties.Count() - 1) {
            ix++; string even = Lib.GetItemFromIndex(metaAtrib.Opties, ix);
            // Unlike the group table, an empty event option is left out entirely. Only an exactly
            // empty string is skipped.
            if (even != string.Empty) {
              // The explanation is taken from OptiesUitleg at the same index as the event, so
              // skipped entries keep the two lists aligned.
              string beschrijving = Lib.GetItemFromIndex(metaAtrib.OptiesUitleg, ix);
              XmlElement trSub = HtmlHelper.TabRij(tabel);
              XmlElement cellEvent = HtmlHelper.AddTableCell(trSub);
              HtmlHelper.AddTekst(cellEvent, even);
              XmlElement cellUitleg = HtmlHelper.AddTableCell(trSub);
              HtmlHelper.AddTekst(cellUitleg, beschrijving);
            }
          }
        }
      }
    }
    /// <summary>
    /// Appends one row with two cells, name then value, to the given table. It uses AddTableRow
    /// rather than the TabRij used by the writers above.
    /// </summary>
    public static void AttribuutWaardeNaarTabel(XmlElement tabel, string attribuutNaam, string attribuutValue) {
      XmlElement xmlRij = HtmlHelper.AddTableRow(tabel);
      HtmlHelper.AddTableCell(xmlRij, attribuutNaam);
      HtmlHelper.AddTableCell(xmlRij, attribuutValue);
    }
    /// <summary>
    /// SpelUitleg!
    /// </summary>
    static void WriteSectieSpelToelichting(XmlElement parent, MetaAppInfo appInfo) {
      // The whole game explanation section is delegated to SpelUitleg.WriteUitleg with the same
      // parent and metadata.
      SpelUitleg.WriteUitleg(parent, appInfo);      
    }
    /// <summary>
    /// Schrijf een tree met alleen de spelspecifieke elementen weg.
    /// </summary>
    static void WriteSectieSpelTree(XmlElement parentHoofdStuk, MetaAppInfo appInfo) {
      // Writes the config tree reduced to game-specific nodes. The intro text links to the full
      // tree section for everything left out.
      XmlElement Div = HtmlHelper.AddDiv(parentHoofdStuk);
      HtmlHelper.AddTekst(Div, "Hieronder staat de configuratie boom met enkel de spelspecifieke elementen.",true);
      HtmlHelper.AddTekst(Div, "Alle (spelgenerieke) aankleding zoals: bel-animaties, voorwerpen, tellers, leveleinden, includes, etc. zijn weggelaten.", true);
      HtmlHelper.AddTekst(Div, "Zie "); AddLinkToSectie(Div, "hier", enumMetaSectie.OverzichtConfigTree); HtmlHelper.AddTekst(Div, " voor de volledige configuratie boom.", true);
      HtmlHelper.AddLineBreak(Div);
      MetaConfigNode configRoot = appInfo.ConfigRoot;
      // Node keys for the generic elements, such as constants, includes, counters, objects and
      // level ends. These are passed on as the list to leave out of the tree written below.
      string[] skipArray = new string[] {
        "ndConst",
        "ndFontLoader",
        "ndGeluiden",
        "ndInclude",
        "ndInvoerPaden",
        "ndMutatieLog",
        "ndPopUpImage",
        "ndSpelBellen",
        "ndSpelTellers",
        "ndSpelTeller",
        "ndVoorwerp",
        "ndLevelEinden",
        "ndTemplate"
      };
      // Starts the tree walk at the config root at depth 0, with the skip list and null as the
      // last argument.
      DoWriteNodeToStructure(Div, configRoot, 0, skipArray, null);
      HtmlHelper.AddLineBreak(Div);
      HtmlHelper.AddLineBreak(Div);
    }

  }
}
