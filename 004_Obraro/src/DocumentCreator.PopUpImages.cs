/*
 * Builds the PopUpImage chapter of the generated HTML documentation as one div under the given
 * chapter element. The div is filled with a fixed sequence of paragraphs: introduction,
 * definition, node tree, calling component, trigger, components, drawing width, animations,
 * parameters, layer, buttons and place triggers. Most content is fixed Dutch prose written through
 * HtmlHelper, mixed with links from the class's AddLinkTo helpers and with sample XML configs
 * shown in example boxes. Only a few parts read the metadata in appInfo: the PopUpImage nodes, the
 * game's WerkNaam, the events, trigger filters, option table and action-string keyword lists.
 * Successive calls on the same element lay out the page, so moving a call moves its content.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
  public static partial class DocumentCreator
  {



    //***************************************************//
    //   HELP METH PopUpImages                           // 
    //***************************************************//

    public static void WriteSectiePopUpImages(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
    {
      // Voeg 'pagina break toe
      XmlElement sectieElement = HtmlHelper.AddDiv(parentHoofdStuk);

      // Bepaal relevante nodes
      List<MetaConfigNode> popUps = appInfo.GetNodesFromName("PopUpImage");
      // popUps holds every node returned for the name PopUpImage, and the whole list goes to
      // WriteDefinitieLocaties further down. rootPopUp is only the first entry, and it alone
      // drives the node tree and the event list. If the lookup returns an empty list,
      // FirstOrDefault yields null, and that null is handed unchanged to DoWriteNodeToStructure
      // and WriteSpelBelEvents.
      MetaConfigNode rootPopUp = popUps.FirstOrDefault();

      // Bepaal mogelijke keywords
      List<MetaAtribNode> popUpKeyWords = new List<MetaAtribNode>();
      LeesAttribsFromDataType(popUpKeyWords, appInfo.ConfigRoot, enumAttType.PopUpImageID);


      // Voeg de inleiding toe
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Inleiding);
      // Each descriptive label is followed by sentences preceded by AddTab(sectieElement, 1).
      // Level 2 is used only one step deeper, as under the absolute and relative animation points.
      // The trailing true is passed on calls that close a sentence. It is left off where a link
      // call continues the same sentence, as in the definition paragraph.
      HtmlHelper.AddTekst(sectieElement, "Omschrijving 1:", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "PopUpImages zijn plaatjes, die bij event x, tevoorschijn komen op plaats y.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "Hierbij wordt voor event en plaats dezelfde systematiek gevolgd als bij de spelbellen.", true);
      // Throughout this method, one line break separates sub-blocks inside a paragraph, and two
      // breaks close a block before the next one starts.
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Omschrijving 2:", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "PopUpImages zijn plaatjes die tevoorschijn komen met een open-animatie.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "PopUpImages kunnen voorzien worden van sluitknoppen. Deze starten de sluit-animatie.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Merk op: de kern-functionaliteit is het tonen van een plaatje.", true);
      HtmlHelper.AddTekst(sectieElement, "Dit (container)plaatje kan verrijkt worden met tekst, video en knoppen.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      // Unlike the later examples, which open with HtmlHelper.VbStart, this box is opened through
      // StartVoorbeeld with an enumMetaVoorbeeld value, so it carries a named example identifier.
      // Title, texts and both code blocks go into exampleElement. The closing breaks go to
      // sectieElement and so fall outside the box.
      XmlElement exampleElement = StartVoorbeeld(sectieElement, enumMetaVoorbeeld.AnsichtKaartSchuifSpel);
      HtmlHelper.VbTitle(exampleElement, "Voorbeeld: ansichtkaart bij het schuifspel.");
      HtmlHelper.AddLineBreak(exampleElement);
      HtmlHelper.VbTekst(exampleElement, "Definitie van de PopUpImage:", true);
      // A verbatim string: every doubled quote shows as one quote in the rendered XML, and the
      // leading newline and indentation are kept as written. The definition declares one
      // parameter, dier, whose token _{dier}_ is part of the image name. Under the substitution
      // rule described in the parameters paragraph, a value of otter (also the default) turns
      // _{dier}_.png into otter.png.
      string vb1 = @"
    <PopUpImage ID=""foto"" Plaatje=""_{dier}_.png"" Event=""LevelVoltooid"" Breedte=""100"">
        <Par Key=""dier"" DefaultValue=""otter"" ParType=""tekst""/>
        <OpenAnimatie Definitie=""GaNaar(512,384,doelrichting,200,1,20)"" Duur=""0.3"" />
    </PopUpImage>
";
      HtmlHelper.VbCode(exampleElement, vb1);
      HtmlHelper.VbTekst(exampleElement, "Gebruik of aanroep van de PopUpImage:", true);
      // Each plate passes its animal as the single braced argument. For example, foto{luipaard}
      // fills the dier parameter, so the image becomes luipaard.png, matching that plate's own
      // file prefix. In this way six plates get six different postcards from the one definition
      // shown above.
      string vb2 = @"
    <Platen>
      <Plaat Code=""01"" Eerste=""flamingo_000.png"" Laatste=""flamingo_011.png"" PopUpImageIDs=""foto{flamingo}"" />        
      <Plaat Code=""02"" Eerste=""luipaard_000.png"" Laatste=""luipaard_011.png"" PopUpImageIDs=""foto{luipaard}"" />        
      <Plaat Code=""03"" Eerste=""otter_000.png"" Laatste=""otter_011.png"" PopUpImageIDs=""foto{otter}"" />        
      <Plaat Code=""04"" Eerste=""slang_000.png"" Laatste=""slang_011.png"" PopUpImageIDs=""foto{slang}"" />        
      <Plaat Code=""05"" Eerste=""haai_000.png"" Laatste=""haai_011.png"" PopUpImageIDs=""foto{haai}"" />        
      <Plaat Code=""06"" Eerste=""orangoetan_000.png"" Laatste=""orangoetan_011.png"" PopUpImageIDs=""foto{orangoetan}"" />        
    <Platen>
";
      HtmlHelper.VbCode(exampleElement, vb2);
      HtmlHelper.AddLineBreak(exampleElement);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);


      // De PopUpImage definitie
      //*****************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Definitie);
      // The sentence is split over three calls so the node name can be a link. AddLinkToNode gets
      // the visible text PopUpImage and the node identifier ndPopUpImage. The following call
      // supplies the rest of the sentence and closes it with true.
      HtmlHelper.AddTekst(sectieElement, "PopUpImages worden gedefinieerd m.b.v. de ");
      AddLinkToNode(sectieElement, "PopUpImage", "ndPopUpImage");
      HtmlHelper.AddTekst(sectieElement, "-nodes.", true);
      HtmlHelper.AddTekst(sectieElement, "Deze kunnen op root-niveau en sectie-niveau gedefinieerd worden:", true);
      HtmlHelper.AddLineBreak(sectieElement);

      // Schrijf de Definitie Locaties
      WriteDefinitieLocaties(sectieElement, popUps);
      // The scope explanation follows the definition locations that WriteDefinitieLocaties writes
      // from the full popUps list. Root-level definitions are described as global; section-level
      // ones as usable only inside their section.
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "De scope van PopUpImages gedefinieerd op rootniveau is globaal.", true);
      HtmlHelper.AddTekst(sectieElement, "D.w.z. zij kunnen in de hele config aangeroepen worden.", true);
      HtmlHelper.AddTekst(sectieElement, "De PopUpImages gedefinieerd op sectieniveau hebben een beperktere scope.", true);
      HtmlHelper.AddTekst(sectieElement, "Zij kunnen alleen binnen de sectie aangeroepen worden.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      // Schrijf de Node-structuur
      //******************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Tree);
      // This paragraph shows the tree of a single node only.
      HtmlHelper.AddTekst(sectieElement, "De node-structuur van de PopUpImages ziet er alsvolgt uit: ", true);
      HtmlHelper.AddLineBreak(sectieElement);
      // Only rootPopUp, the first PopUpImage node found, is rendered as the structure. The 1 and
      // the two nulls are passed to DoWriteNodeToStructure exactly as written.
      DoWriteNodeToStructure(sectieElement, rootPopUp, 1, null, null);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      // De PopUpImage Aanroep
      //*******************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Aanroep);
      // This paragraph explains that the calling component supplies the start position,
      // orientation and usually the start size. The example that follows uses a button object
      // whose KnopActie starts the popup with ID foto.
      HtmlHelper.AddTekst(sectieElement, "Elke PopUpImage heeft een aanroepende component.", true);
      HtmlHelper.AddTekst(sectieElement, "Deze component bepaalt het vertrekpunt (punt van verschijnen) bij starten of oppoppen van de PopUpImage.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "De status van de aanroepende component speelt een centrale rol bij het verschijnen van de PopUpImage.", true);
      HtmlHelper.AddTekst(sectieElement, "De startpositie (CenterX, CenterY), de startorientatie en (meestal) de startafmetingen worden bepaald uit de status (positie, orientatie, schaal) van de gekoppelde component.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      // exampleElement1 is opened with VbStart. Title, code and the note are added to it, while
      // the two breaks after the note go to sectieElement and land outside the box.
      XmlElement exampleElement1 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElement1, "Voorbeeld: eenvoudige PopUpImage.");
      // Event is Geen, so, as the trigger paragraph states, this popup only starts through the
      // button action. The open animation targets 512,384, which is the middle of the 1024x768
      // screen that absolute coordinates are based on: 1024/2 = 512 and 768/2 = 384.
      HtmlHelper.VbCode(exampleElement1, @"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" >
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
    </PopUpImage>

    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
");
      HtmlHelper.AddTekst(exampleElement1, "Merk op wat er gebeurt met de openingsanimatie van de PopUpImage als de orientatie van het voorwerp van 0 naar bijv -40 gewijzigd wordt.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);


      // The three numbered points are listed here. Points 2 and 3 are then worked out under the
      // bold-italic headings Add 2) and Add 3); point 1 gets no separate block.
      HtmlHelper.AddTekst(sectieElement, "De aanroepende component is belangrijk bij: ", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "1) Plaats, orientatie en schaal bij verschijnen / oppoppen.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "2) Start- of doelwaarden van RELATIEVE animaties.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "3) Plaats, orientatie en schaal bij koppeling tussen aanroepende component en PopUpImage.", true);


      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddBoldItalicTekst(sectieElement, "Add 2)", true);
      HtmlHelper.AddTekst(sectieElement, "Open-, sluit- en knop- ");
      // This link names enumMetaPopUpImageParagraaf.Animaties, the same value passed to
      // StartPopUpImageParagraaf further down when that paragraph is written. The two must stay in
      // step for the link to lead to the animation paragraph.
      AddLinkToParagraaf(sectieElement, "animaties", enumMetaPopUpImageParagraaf.Animaties);
      HtmlHelper.AddTekst(sectieElement, " kunnen op twee manieren gedefinieerd worden:", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "1) Absoluut: in scherm-coordinaten.", true);
      AddTab(sectieElement, 2);
      HtmlHelper.AddTekst(sectieElement, "Hierbij geldt: Scherm coordinaten worden gedefinieerd op basis van 1024X768.", true);
      AddTab(sectieElement, 2);
      HtmlHelper.AddTekst(sectieElement, "Bijvoorbeeld: ");
      // Both the visible text and the keyword come from enumPopUpImageAnimatie.GaNaar.ToString(),
      // so the link reads GaNaar. The action-string name PopUpImageAnimatie is the same one used
      // by the keyword list in the animation paragraph. Renaming the enum member changes text and
      // target together.
      AddLinkToActionStringKeyWord(sectieElement, enumPopUpImageAnimatie.GaNaar.ToString(), "PopUpImageAnimatie", enumPopUpImageAnimatie.GaNaar.ToString());
      HtmlHelper.AddTekst(sectieElement, ".", true);

      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "2) Relatief: in het coordinatenstelsel van de aanroepende component.", true);
      AddTab(sectieElement, 2);
      HtmlHelper.AddTekst(sectieElement, "Hierbij geldt: Oorsprong = midden aanroepende component.", true);
      AddTab(sectieElement, 2);
      HtmlHelper.AddTekst(sectieElement, "Bijvoorbeeld: ");
      // This mirrors the absolute case with GaNaarControl, the keyword given as the example of an
      // animation relative to the calling component's centre.
      AddLinkToActionStringKeyWord(sectieElement, enumPopUpImageAnimatie.GaNaarControl.ToString(), "PopUpImageAnimatie", enumPopUpImageAnimatie.GaNaarControl.ToString());
      HtmlHelper.AddTekst(sectieElement, ".", true);
      HtmlHelper.AddLineBreak(sectieElement);


      HtmlHelper.AddBoldItalicTekst(sectieElement, "Add 3)", true);
      HtmlHelper.AddTekst(sectieElement, "M.b.v. het attribuut ");
      // AddLinkToAttribuut takes the visible text, then the node identifier, then the attribute
      // name. Here all three point at BindToSource on ndPopUpImage.
      AddLinkToAttribuut(sectieElement, "BindToSource", "ndPopUpImage", "BindToSource");
      HtmlHelper.AddTekst(sectieElement, " kan de PopUpImage aan het aanroepende component gekoppeld worden.", true);
      HtmlHelper.AddTekst(sectieElement, "Als gevolg hiervan beweegt het scatterview item mee op de manipulaties op het aanroepende control.", true);
      HtmlHelper.AddTekst(sectieElement, "Dit geldt voor plaats, rotatie en grootte.", true);

      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);



      // The trigger paragraph lists the two ways a popup starts: the configured Event, or one of
      // two button actions.
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Trigger);

      HtmlHelper.AddTekst(sectieElement, "PopUpImages kunnen op twee manieren getriggerd worden:", true);
      HtmlHelper.AddLineBreak(sectieElement);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "1) Het op de definitie geselecteerde ");
      AddLinkToAttribuut(sectieElement, "event", "ndPopUpImage", "Event");
      HtmlHelper.AddTekst(sectieElement, " vindt plaats.", true);

      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "2) De knopactie ");
      // AddLinkToKnopActie receives each enumAppActie member twice: once as display string through
      // ToString and once as the value. The link text therefore always matches the action name.
      AddLinkToKnopActie(sectieElement, enumAppActie.StartVoorwerpPopUpImages.ToString(), enumAppActie.StartVoorwerpPopUpImages);
      HtmlHelper.AddTekst(sectieElement, " of ");
      AddLinkToKnopActie(sectieElement, enumAppActie.ToggleVoorwerpPopUpImage.ToString(), enumAppActie.ToggleVoorwerpPopUpImage);
      HtmlHelper.AddTekst(sectieElement, " wordt uitgevoerd.", true);
      HtmlHelper.AddLineBreak(sectieElement);

      // The game's WerkNaam, passed through Lib.Kootjes, is inserted into the sentence so the
      // event list below reads as belonging to the config being documented.
      HtmlHelper.AddTekst(sectieElement, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " kan het event gevuld worden met de volgende waarden: ", true);
      // The spelbel event writer is called with rootPopUp rather than a spelbel node. This matches
      // the introduction's statement that events follow the same scheme as spelbellen.
      WriteSpelBelEvents(sectieElement, rootPopUp); // Laten we (voorlopig) dezelfde events toestaan
      HtmlHelper.AddLineBreak(sectieElement);

      // This note ties the Geen option to the button actions linked just above.
      HtmlHelper.AddTekst(sectieElement, "Merk op: als voor <geen> wordt gekozen, kan de PopUpImage alleen via een knopactie gestart worden.", true);
      HtmlHelper.AddLineBreak(sectieElement);

      // Trigger-Filters
      HtmlHelper.AddLineBreak(sectieElement);
      // This heading uses AddBoldTekst rather than StartPopUpImageParagraaf, so the filters remain
      // a sub-part of the trigger paragraph and not a paragraph of their own.
      HtmlHelper.AddBoldTekst(sectieElement, "Filters op trigger-event.", true);
      HtmlHelper.AddTekst(sectieElement, "Het aantal (aanroepende) componenten waarop de popupimage-animatie gestart wordt kan beperkt worden m.b.v. het attribuut ");
      AddLinkToAttribuut(sectieElement, "TriggerFilter", "ndPopUpImage", "TriggerFilter");
      HtmlHelper.AddTekst(sectieElement, ".", true);
      HtmlHelper.AddTekst(sectieElement, "In dit spel kan het trigger-attribuut gevuld worden met de volgende waarden:", true);
      HtmlHelper.AddLineBreak(sectieElement);
      // The string PopUpImageTriggerFilter is passed together with appInfo to the shared
      // trigger-filter writer. The filter values shown are therefore selected by that name rather
      // than by a node.
      WriteSpelBelTriggerFilter(sectieElement, appInfo, "PopUpImageTriggerFilter");
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);






      //***************
      // POP UP IMAGE COMPONENTEN 
      //***************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Componenten);
      // Each bullet links to the node identifier of its sub-component: ndPopUpImageKnop,
      // ndPopUpImageVideo, ndPopUpImageText and ndPopUpImageXaml. For the text node, the visible
      // word is Tekst while the identifier ends in Text.
      HtmlHelper.AddTekst(sectieElement, "Het containerplaatje kan verrijkt worden met: ", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "*) Plaatjes/knoppen via ");
      AddLinkToNode(sectieElement, "Knop", "ndPopUpImageKnop");
      HtmlHelper.AddTekst(sectieElement, "-nodes.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "*) Video's via ");
      AddLinkToNode(sectieElement, "Video", "ndPopUpImageVideo");
      HtmlHelper.AddTekst(sectieElement, "-nodes.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "*) Text via ");
      AddLinkToNode(sectieElement, "Tekst", "ndPopUpImageText");
      HtmlHelper.AddTekst(sectieElement, "-nodes.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "*) Xaml-controls via ");
      AddLinkToNode(sectieElement, "XamlControl", "ndPopUpImageXaml");
      HtmlHelper.AddTekst(sectieElement, "-nodes.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Merk op: een knop(node) kan de functie hebben: 'toon plaatje'.", true);
      HtmlHelper.AddTekst(sectieElement, "In dit geval moet de vlag ");
      // The passive-image use of a button depends on IsHitTestVisible being false. The buttons
      // paragraph states the opposite case: only with true does a Knop act as a button.
      AddLinkToAttribuut(sectieElement, "IsHitTestVisible", "ndPopUpImageKnop", "IsHitTestVisible");
      HtmlHelper.AddTekst(sectieElement, " op false gezet moet worden.", true);
      HtmlHelper.AddLineBreak(sectieElement);

      XmlElement exampleElement2 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElement2, "Voorbeeld: PopUpImage met kader-plaatje en tekst.");
      // All positions here are measured against the drawing width. The frame button is 300 wide
      // and centred at x 200, so it spans 50 to 350. The caption is 200 wide at the same centre,
      // so it spans 100 to 300 and lies inside the frame. The close button is 30 wide at x 385, so
      // it spans 370 to 400.
      HtmlHelper.VbCode(exampleElement2, @"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""2"" LaagSoort=""voorwerplaag"" >
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
        <Knop Plaatje=""kader.png"" IsHitTestVisible=""false"" Breedte=""300"" CenterX=""200"" CenterY=""30"" />
        <Tekst FontFace=""Arial"" FontKleur=""white"" Tekst=""Sanne en Pim"" Breedte=""200"" Hoogte=""20"" FontSize=""18"" CenterX=""200"" CenterY=""30"" />
        <Knop Plaatje=""Sluit.png"" IsSluitKnop=""true"" CenterX=""385"" CenterY=""15"" Breedte=""30"">
            <KnopAnimatie Definitie=""Verplaats(0,0,0,1,0)"" Duur=""0.3""/>
        </Knop>
    </PopUpImage>  
  
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0""
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
");
      // This note is added to exampleElement2 and so stays inside the example box.
      HtmlHelper.AddTekst(exampleElement2, "Merk op: de knop-node wordt gebruikt om het kader plaatje te tekenen.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);





      // This paragraph states the build order: draw at TekenBreedte, derive the height from the
      // image proportions, place the sub-components, then scale everything to Breedte. For
      // instance, a 4:3 image drawn at a width of 400 is 300 high. A sub-component given at x 200
      // then stays at the horizontal middle after scaling to any final width.
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Tekenbreedte);

      HtmlHelper.AddTekst(sectieElement, "Het control dat voor de realisatie van het (manipuleerbare) PopUpImage gebruikt wordt, is de onwijs-extensie van het ScatterViewItem.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Dit betekent:", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "1) Het ");
      AddLinkToAttribuut(sectieElement, "plaatje", "ndPopUpImage", "Plaatje");
      HtmlHelper.AddTekst(sectieElement, " is verplicht!.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "2) De transparantie van het plaatje bepaalt de touch-gevoeligheid. (Ook die van de knoppen!)", true);

      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Het plaatje van de PopUpImage kan aangevuld worden met sub-componenten zoals een knop of een video-vlak.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Bij creatie van de PopUpImage is de breedte gelijk aan de ");
      AddLinkToAttribuut(sectieElement, "TekenBreedte", "PopUpImage", "TekenBreedte");
      HtmlHelper.AddTekst(sectieElement, ".", true);
      HtmlHelper.AddTekst(sectieElement, "Op basis van deze breedte en de verhoudingen van het plaatje wordt de hoogte berekent.", true);
      HtmlHelper.AddTekst(sectieElement, "Dan worden de subcomponenten (knoppen, video-vlakken, ... ) getekend.", true);
      HtmlHelper.AddTekst(sectieElement, "Merk op: de opgegeven dimensies en coordinaten hebben dus de TekenBreedte als referentiemaat.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Als de PopUpImage (inclusief de eventuele subcomponenten) gecreerd is, wordt de PopUpImage geschaald naar de definitieve ");
      AddLinkToAttribuut(sectieElement, "Breedte", "PopUpImage", "Breedte");
      HtmlHelper.AddTekst(sectieElement, " en krijgt hij zijn definitieve plaats en orientatie.", true);
      HtmlHelper.AddTekst(sectieElement, "Hierbij schalen de subcomponenten mee.", true);


      // Only the three sentences added to warningElement appear in the warning box. The following
      // sentence goes back to sectieElement.
      XmlElement warningElement = HtmlHelper.WrsStart(sectieElement);
      HtmlHelper.AddTekst(warningElement, "Waarschuwing:", true);
      HtmlHelper.AddTekst(warningElement, "De tekenbreedte is een referentie maat. Wijzig deze alleen als het echt niet anders kan.", true);
      HtmlHelper.AddTekst(warningElement, "De tekenbreedte aanpassen met trial en error om de afmetingen passend te krijgen is een no-go!", true);

      HtmlHelper.AddTekst(sectieElement, "De tekenbreedte is een referentiemaat voor de berekening van interne coordinaten en afmetingen.", true);
      HtmlHelper.AddTekst(sectieElement, "Omdat deze coordinaten en afmetingen van het dataype ");
      AddLinkToDataType(sectieElement, "InterneMaat", enumAttType.InterneMaat);
      HtmlHelper.AddTekst(sectieElement, " zijn, kunnen deze berekeningen vermeden worden.", true);

      // advElement holds just the tip label and its two sentences. The See-here links after it are
      // added to sectieElement again.
      XmlElement advElement = HtmlHelper.AdvStart(sectieElement);
      HtmlHelper.AddTekst(advElement, "Tip: ", true);
      HtmlHelper.AddTekst(advElement, "Alle posities en afmetingen van de subcomponenten zijn interne maten.", true);
      HtmlHelper.AddTekst(advElement, "Berekeningen op basis van de tekenbreedte kunnen vermeden worden door gebruik van de symbolen 'W', 'H' en ';'.", true);

      HtmlHelper.AddTekst(sectieElement, "Zie ");
      // These links point to other chapters through enumMetaSectie values, not to paragraphs of
      // this section.
      AddLinkToSectie(sectieElement, "hier", enumMetaSectie.TekenBreedte);
      HtmlHelper.AddTekst(sectieElement, " voor een toelichting op tekenbreedtes.", true);
      HtmlHelper.AddTekst(sectieElement, "Zie ");
      AddLinkToSectie(sectieElement, "hier", enumMetaSectie.InterneMaat);
      HtmlHelper.AddTekst(sectieElement, " voor een toelichting op interne maten.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);


      // This is the paragraph targeted by the forward link in the Add 2) block.
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Animaties);

      HtmlHelper.AddTekst(sectieElement, "PopUpImages verschijnen m.b.v. een openenings-animatie.", true);
      HtmlHelper.AddTekst(sectieElement, "Na het indrukken van een knop wordt (indien gedefinieerd) de knop-animatie uitgevoerd.", true);
      HtmlHelper.AddTekst(sectieElement, "Als de knop een sluitknop is, dan is de knop-animatie de sluit-animatie.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Openings-animaties worden gedefinieerd door 1 of meer ");
      AddLinkToNode(sectieElement, "OpenAnimatie", "ndPopUpImageAnimatie");
      HtmlHelper.AddTekst(sectieElement, "-node(s).", true);
      HtmlHelper.AddTekst(sectieElement, "Knop-animaties worden gedefinieerd door 1 of meer ");
      AddLinkToNode(sectieElement, "KnopAnimatie", "ndPopUpImageKnopAnimatie");
      HtmlHelper.AddTekst(sectieElement, "-node(s).", true);
      HtmlHelper.AddLineBreak(sectieElement);

      XmlElement exampleElement3 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElement3, "Voorbeeld: zelfsluitende PopUpImage.");
      // Two OpenAnimatie nodes form one composite opening. The first runs 0.3 s. Under the
      // sequencing rule stated below, the second starts only after the first ends, then waits its
      // StartTijd of 2.3 s, which is not part of its duration, and runs 0.3 s. It therefore ends
      // at 0.3 + 2.3 + 0.3 = 2.9 s, when SluitNaOpenAnimatie closes the popup.
      HtmlHelper.VbCode(exampleElement3, @"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" SluitNaOpenAnimatie=""true"">
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />      
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200,0)"" Duur=""0.3"" StartTijd=""2.3""/>
    </PopUpImage>    

    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
");
      HtmlHelper.AddTekst(exampleElement3, "Hier wordt alleen een (samengestelde) openingsanimatie gebruikt.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      XmlElement exampleElement4 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElement4, "Voorbeeld: PopUpImage met sluitknop.");
      // Here the Knop is marked IsSluitKnop, so, per the animation text above, its KnopAnimatie of
      // 0.3 s serves as the closing animation.
      HtmlHelper.VbCode(exampleElement4, @"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" >
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
        <Knop Plaatje=""Sluit.png"" IsSluitKnop=""true"" CenterX=""385"" CenterY=""15"" Breedte=""30"">
           <KnopAnimatie Definitie=""Verplaats(0,0,0,1,0)"" Duur=""0.3""/>
        </Knop>
    </PopUpImage>    

    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
");
      HtmlHelper.AddTekst(exampleElement4, "Hier wordt zowel een openingsanimatie als een sluit-animatie gebruikt.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);



      // These sentences give the timing rule the self-closing example depends on: sub-animations
      // run one after the other, and a start time adds waiting before a sub-animation without
      // counting toward its duration.
      HtmlHelper.AddTekst(sectieElement, "Elke animatie-node defininieert een sub-animatie.", true);
      HtmlHelper.AddTekst(sectieElement, "Sub-animaties worden sequentieel uitgevoerd: de volgende start pas, na voltooiing van de vorige.", true);
      HtmlHelper.AddTekst(sectieElement, "Sub-animaties worden op basis van hun starttijd en duur op de tijdlijn geplaatst.", true);
      HtmlHelper.AddTekst(sectieElement, "Merk op: een starttijd is een extra wachttijd vooraf die geen onderdeel is van de duur.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Sub-animatie(s) worden beschreven m.b.v. de actionstring: ");
      AddLinkToActionStringName(sectieElement, "PopUpImageAnimatie", "PopUpImageAnimatie");
      HtmlHelper.AddTekst(sectieElement, ".", true);
      // Because this action string allows a single keyword, a combined movement is written as
      // several animation nodes, as in the self-closing example.
      HtmlHelper.AddTekst(sectieElement, "Let op: deze actionstring is enkelvoudig. D.w.z. er is maximaal 1 keyword toegestaan.", true);



      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Dit zijn de animatie mogelijkheden: ", true);
      HtmlHelper.AddLineBreak(sectieElement);
      // The quick list is written for the action string PopUpImageAnimatie, the same name used by
      // the GaNaar and GaNaarControl keyword links in the calling-component paragraph and by the
      // link just above. These strings must match for the text to line up with the listed
      // keywords.
      WriteQuickListActionString(sectieElement, "PopUpImageAnimatie", 1, appInfo);


      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Een bijzondere situatie doet zich voor als de open-animatie tevens de sluit-animatie is.", true);
      HtmlHelper.AddTekst(sectieElement, "Dit is het geval als de vlag ");
      // Unlike most attribute links in this method, this one passes PopUpImage rather than
      // ndPopUpImage as the node argument, as the TekenBreedte and Breedte links also do.
      AddLinkToAttribuut(sectieElement, "SluitNaOpenAnimatie", "PopUpImage", "SluitNaOpenAnimatie");
      HtmlHelper.AddTekst(sectieElement, " de waarde true heeft.", true);

      HtmlHelper.AddTekst(sectieElement, "Als deze waarde true is, sluit de PopUpImage direct na het voltooien van de openings-animatie.", true);
      HtmlHelper.AddTekst(sectieElement, "Let op: ");
      AddLinkToNode(sectieElement, "Videos", "ndPopUpImageVideo");
      HtmlHelper.AddTekst(sectieElement, " worden beschouwd als onderdeel van de openings-animatie.", true);
      // Counting videos as part of the opening means a popup with SluitNaOpenAnimatie true stays
      // open until its videos have finished, not just until the last OpenAnimatie ends.
      HtmlHelper.AddTekst(sectieElement, "Dit betekent dat de openings-animatie pas als voltooid wordt beschouwd als ook alle video's op de PopUpImage afgespeeld zijn.", true);


      HtmlHelper.AddTekst(sectieElement, "Wordt een PopUpImage niet gesloten na openen, dan kan deze sluitbaar gemaakt worden m.b.v. een knop.", true);


      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);



      //***************
      // POP UP IMAGE  PARAMETERS 
      //***************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Parameters);


      // This paragraph documents the call form ID{par1}{par2}, where each value has its own
      // braces, and how values are matched to parameter definitions.
      HtmlHelper.AddTekst(sectieElement, "De aanroep van een PopUpImage kan naast het PopUpImage ID een of meer parameter-waarden bevatten.", true);
      HtmlHelper.AddTekst(sectieElement, "Hierbij wordt elke (individuele!) parameter wordt tussen accolades geplaatst: {}", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Aanroepen hebben dus de vorm: ", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "ID{par1}{par2}... ", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, "Hierbij wordt de verwerking van de parameterwaarden par1, par2, etc. gedefinieerd door de ");
      AddLinkToNode(sectieElement, "parameter-definities", "ndPopUpImagePar");

      HtmlHelper.AddTekst(sectieElement, ":", true);
      HtmlHelper.AddLineBreak(sectieElement);
      AddTab(sectieElement, 1);
      // Matching is by position. In the later example, the call foto{klok.jpg}{Koekoeksklok} gives
      // klok.jpg to the first Par node, key plaatje, and Koekoeksklok to the second, key
      // bijschrift.
      HtmlHelper.AddTekst(sectieElement, "De eerste parameter-waarde wordt verwerkt op basis van de eerste parameter-defininitie in de PopUpImage-definitie.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "De tweede parameter-waarde wordt verwerkt op basis van de tweede parameter-definitie in de PopUpImage-definitie.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "enz.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, " Het attribuut ");
      AddLinkToAttribuut(sectieElement, "ParType", "ndPopUpImagePar", "ParType");
      HtmlHelper.AddTekst(sectieElement, " bepaalt hierbij hoe de parameterwaarde in de aanroep geinterpreteerd wordt:", true);
      // The option table for ParType on ndPopUpImagePar is produced from appInfo, so the
      // interpretations listed come from the metadata rather than from fixed text.
      WriteAttribOptionTable(sectieElement, "ParType", "ndPopUpImagePar", "ParType", appInfo);


      HtmlHelper.AddBoldItalicTekst(sectieElement, "Substitutie van parameterwaarden:", true);
      HtmlHelper.AddTekst(sectieElement, "Bij starten van de PopUpImage wordt op basis van het ID de xml-definitie opgehaald.", true);
      HtmlHelper.AddTekst(sectieElement, "Vervolgens wordt op basis van bovenstaande interpretatie voor iedere parameterwaarde een substitutiewaarde bepaald.", true);
      HtmlHelper.AddTekst(sectieElement, "Voor elke parameter wordt uit de corresponderende parameter-node de key gelezen.", true);
      // The token is the key wrapped as _{Key}_. A key plaatje gives the token _{plaatje}_, which
      // is replaced in the PopUpImage node and all its children.
      HtmlHelper.AddTekst(sectieElement, "Uit deze key volgt het substitutie token: _{<Key>}_", true);
      HtmlHelper.AddTekst(sectieElement, "Daarna wordt voor ieder substitutiewaarde-token-paar de substiutie uitgevoerd op de PopUpImage-node en al zijn kinderen.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);


      // enumPopUpItemParSoort.tekst.ToString() yields the member name tekst, the same value the
      // example writes in ParType. The name is passed through Lib.Kootjes before being joined into
      // the sentence.
      HtmlHelper.AddTekst(sectieElement, "Het volgende voorbeeld illustreert de situatie: ParType = " + Lib.Kootjes(enumPopUpItemParSoort.tekst.ToString()), true);
      HtmlHelper.AddLineBreak(sectieElement);


      XmlElement exampleElement5 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElement5, "Voorbeeld: parameterisering van basisplaatje en tekst.");
      // The two objects differ in DeltaX and in their argument values, so one definition serves
      // both. For the second call, Plaatje _{plaatje}_ becomes klok.jpg and the caption token
      // _{bijschrift}_ becomes Koekoeksklok. The first call passes exactly the default values.
      HtmlHelper.VbCode(exampleElement5, @"
    <PopUpImage ID=""foto"" Plaatje=""_{plaatje}_"" Event=""Geen"" Breedte=""2"" LaagSoort=""voorwerplaag"" >
      <Par Key=""plaatje"" ParType=""tekst"" DefaultValue=""foto.jpg""/>
      <Par Key=""bijschrift"" ParType=""tekst"" DefaultValue=""Sanne en Pim""/>
      <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
      <Knop Plaatje=""kader.png"" IsHitTestVisible=""false"" Breedte=""300"" CenterX=""200"" CenterY=""30"" />
      <Tekst FontFace=""Arial"" FontKleur=""white"" Tekst=""_{bijschrift}_"" Breedte=""200"" Hoogte=""20"" FontSize=""18"" CenterX=""200"" CenterY=""30"" />
      <Knop Plaatje=""Sluit.png"" IsSluitKnop=""true"" CenterX=""385"" CenterY=""15"" Breedte=""30"">
        <KnopAnimatie Definitie=""Verplaats(0,0,0,1,0)"" Duur=""0.3""/>
      </Knop>
    </PopUpImage> 
   
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" DeltaX=""-50"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto{foto.jpg}{Sanne en Pim})""/>
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" DeltaX=""+50"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto{klok.jpg}{Koekoeksklok})""/>
");
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);


      XmlElement exampleElementPAR4 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElementPAR4, "Voorbeeld: tellerwaarde als parameter.");
      // In this box the explanatory sentence is added before VbCode, so it appears above the code,
      // while the step-by-step explanation is added after it.
      HtmlHelper.AddTekst(exampleElementPAR4, "In dit voorbeeld wordt een teller ID doorgegeven en de waarde van de teller gebruikt als parameter waarde.", true);
      // The KnopActie holds three pipe-separated actions, and the text after the code explains
      // them in that order. The single Par has ParType tellerID, so the argument popper is read as
      // a counter ID and that counter's value is substituted. With Modulo 4, and following the
      // sequence stated below, the first press shows b1.png because b_{plaatje}_.png becomes
      // b1.png.
      HtmlHelper.VbCode(exampleElementPAR4, @"
    <SpelTeller BasisID=""popper"" Event=""Geen"" Modulo=""4"" />

    <Voorwerp Plaatje=""ster.png"" KnopTrigger=""indrukknop"" 
        KnopActie=""HoogTellerOp(1, popper)|Release|StartVoorwerpPopupImages(pop{popper})"" 
        Breedte=""100"" Hoogte=""100"" CenterX=""650"" CenterY=""384"" />

    <PopUpImage ID=""pop"" Plaatje=""b_{plaatje}_.png"" Breedte=""50"" CenterY=""0"" Orientatie=""0"" Opacity=""0.2"" 
         LaagSoort=""voorwerplaag"" LaagIndex=""-1"">
      <Par Key=""plaatje"" ParType=""tellerID"" DefaultValue=""1"" />
      <OpenAnimatie Definitie=""GaNaar(600, 300, 5)"" Duur=""0.4"" />      
    </PopUpImage>    
");



      HtmlHelper.AddTekst(exampleElementPAR4, "Na indrukken van het voorwerp wordt achtereenvolgens: ", true);
      HtmlHelper.AddTekst(exampleElementPAR4, "*) De teller met ID 'popper' met 1 opgehoogd.", true);
      HtmlHelper.AddTekst(exampleElementPAR4, "*) Het voorwerp vrijgegeven (= opnieuw indrukbaar gemaakt).", true);
      HtmlHelper.AddTekst(exampleElementPAR4, "*) De PopUpImage met het ID 'pop' aangeroepen, waarbij de het ID 'popper' meegegeven wordt als argument.", true);
      HtmlHelper.AddLineBreak(exampleElementPAR4);

      HtmlHelper.AddTekst(exampleElementPAR4, "De parameter-definitie van de PopUpImage maakt dat het argument herkend wordt als teller ID.", true);
      HtmlHelper.AddTekst(exampleElementPAR4, "Op basis van dat ID wordt de tellerwaarde opgehaald, die vervolgens gebruikt wordt in substitutie bij de parameterverwerking.", true);
      HtmlHelper.AddLineBreak(exampleElementPAR4);

      // This sequence follows from Modulo 4: counter values cycle 1, 2, 3, 0, and each value fills
      // the token in b_{plaatje}_.png.
      HtmlHelper.AddTekst(exampleElementPAR4, "De volgende plaatjes worden achtereenvolgens getoond: b1.png, b2.png, b3.png, b0.png, b1.png, b2.png, .... ", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);




      //***************
      // LaagType
      //***************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.LaagType);

      // The layer paragraph links to the general layer chapter and compares the popup layers with
      // those of spelbellen and objects.
      HtmlHelper.AddTekst(sectieElement, "Net als bij spelbellen en voorwerpen is de ");
      AddLinkToSectie(sectieElement, "laag", enumMetaSectie.LaagInfo);
      HtmlHelper.AddTekst(sectieElement, " waarin de PopUpImage verschijnt instelbaar.", true);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, "Belanimatie worden uitgevoerd op een canvas. (bellagen)", true);
      HtmlHelper.AddTekst(sectieElement, "Voorwerpen worden gecreerd in een scatterview. (voorwerplagen of itemlagen)", true);
      HtmlHelper.AddTekst(sectieElement, "PopUpImages kunnen in beide gedefinieerd worden.", true);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, "De gedacht hierbij is: ", true);
      HtmlHelper.AddLineBreak(sectieElement);
      AddTab(sectieElement, 2);
      HtmlHelper.AddItalicTekst(sectieElement, "PopUpImages zullen zich in twee richtingen ontwikkelen:", true);
      AddTab(sectieElement, 2);
      HtmlHelper.AddItalicTekst(sectieElement, "*) Een deel van de PopUpImages zal voor spelbel-achtige toepassingen gebruikt worden.", true);
      AddTab(sectieElement, 2);
      HtmlHelper.AddItalicTekst(sectieElement, "*) Een ander deel zal gebruikt worden voor voorwerp-achtige functies.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, "De toepassing hangt dus nauw samen met de laagkeuze: ", true);
      // SchrijfPopUpImageLaagTabel and SchrijfPopUpImageLaagAttribTabel receive only the target
      // element and no appInfo, so their tables are not built from the config metadata.
      SchrijfPopUpImageLaagTabel(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, "Voor de laagdefinitie moeten twee attributen gevuld worden:", true);
      SchrijfPopUpImageLaagAttribTabel(sectieElement);

      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);



      // Knoppen
      //*************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.Knoppen);
      // This paragraph lists, in the stated order, what a hit-test-visible button does when
      // pressed: item actions, button actions, follow-up pairs, animations, and closing for a
      // close button.
      HtmlHelper.AddTekst(sectieElement, "Aan PopUpImages kunnen een of meer ");
      AddLinkToNode(sectieElement, "knoppen", "ndPopUpImageKnop");
      HtmlHelper.AddTekst(sectieElement, " toegevoegd worden.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Een knop is pas een knop als de vlag ");
      AddLinkToAttribuut(sectieElement, "IsHitTestVisible", "ndPopUpImageKnop", "IsHitTestVisible");
      HtmlHelper.AddTekst(sectieElement, " op true gezet is.", true);


      HtmlHelper.AddTekst(sectieElement, "In geval van false wordt op basis van de knop-node enkel een passief plaatje gegenereerd.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Als deze vlag true is, worden na indrukken de volgende acties uitgevoerd:", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, "- De set ");
      AddLinkToAttribuut(sectieElement, "item-acties", "ndPopUpImageKnop", "ItemActie");
      HtmlHelper.AddTekst(sectieElement, ".", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, " - De set ");
      AddLinkToAttribuut(sectieElement, "knop-acties", "ndPopUpImageKnop", "KnopActie");
      HtmlHelper.AddTekst(sectieElement, ".", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, " - De ");
      AddLinkToNode(sectieElement, "vervolg-acties", "ndPopUpImageKnopVervolg");
      HtmlHelper.AddTekst(sectieElement, " - Dit zijn paren van eerst item-acties, dan knop-acties.", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, " - De set ");
      AddLinkToNode(sectieElement, "animaties", "ndPopUpImageKnopAnimatie");
      HtmlHelper.AddTekst(sectieElement, ".", true);
      AddTab(sectieElement, 1);
      HtmlHelper.AddTekst(sectieElement, " - Sluiten van de popup-image, als de vlag ");
      AddLinkToAttribuut(sectieElement, "IsSluitKnop", "ndPopUpImageKnop", "IsSluitKnop");
      HtmlHelper.AddTekst(sectieElement, " op true is gezet.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Merk op:", true);

      HtmlHelper.AddTekst(sectieElement, "Item-acties zijn popupimage-specifieke acties.");
      HtmlHelper.AddTekst(sectieElement, " Dit zijn action strings van het type: ");
      AddLinkToActionStringName(sectieElement, "PopUpImageItemActie", "PopUpImageItemActie");
      HtmlHelper.AddTekst(sectieElement, ".", true);

      AddLinkToSectie(sectieElement, "Knop-acties", enumMetaSectie.KnopActies);
      HtmlHelper.AddTekst(sectieElement, " zijn de applicatie-generieke acties.");
      HtmlHelper.AddTekst(sectieElement, " Dit zijn action strings van het type: ");
      AddLinkToActionStringName(sectieElement, "AppActies", "AppActies");
      HtmlHelper.AddTekst(sectieElement, ".", true);


      // The follow-up nodes are presented as the way to mix the two action kinds in any order,
      // given that item actions always run before button actions.
      HtmlHelper.AddTekst(sectieElement, "Omdat item-acties ALTIJD voor de knop-acties worden uitgevoerd, zijn KnopVervolg-nodes toegevoegd.", true);
      HtmlHelper.AddTekst(sectieElement, "Hierdoor is het mogelijk item-acties en knop-acties door elkaar in elke gewenste volgorde te laten uitvoeren.", true);

      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      // Toggle buttons get a bold heading inside the buttons paragraph. A Knop becomes a toggle by
      // having status nodes and returns to its start state after the last one.
      HtmlHelper.AddBoldTekst(sectieElement, "Toggle knoppen", true);
      HtmlHelper.AddTekst(sectieElement, "Een (standaard) knop wordt een toggle knop als aan de definitie ");
      AddLinkToNode(sectieElement, "toggle statussen", "ndPopUpImageToggleStatus");
      HtmlHelper.AddTekst(sectieElement, " worden toegevoegd.", true);
      HtmlHelper.AddTekst(sectieElement, "Het plaatje en de acties van de knop, definieren de start-knop.", true);
      HtmlHelper.AddTekst(sectieElement, "De plaatjes en de acties van de status-nodes, definieren de vervolgknoppen na indrukken.", true);
      HtmlHelper.AddTekst(sectieElement, "Als de laatste status bereikt is, wordt teruggegaan naar de startknop.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Merk op: m.b.v. het ");
      // The link for the visible text knop id points at the KnopID attribute of ndPopUpImageKnop,
      // the same ID that place triggers use to name the button they press.
      AddLinkToAttribuut(sectieElement, "knop id", "ndPopUpImageKnop", "KnopID");
      HtmlHelper.AddTekst(sectieElement, " kan de ene (toggle) knop de andere toggle knop aansturen.", true);
      HtmlHelper.AddTekst(sectieElement, "Dit is o.a. interessant voor het zichtbaar/onzichtbaar maken van plaatjes of het weergeven van statussen.", true);

      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);

      //*******************
      // Plaats-triggers
      //*******************
      StartPopUpImageParagraaf(sectieElement, enumMetaPopUpImageParagraaf.PlaatsTriggers);
      // This paragraph explains that a place trigger is checked only after a manual move and
      // presses the button given by KnopID when its position check succeeds.
      HtmlHelper.AddTekst(sectieElement, "Aan PopUpImages kunnen 1 of meer plaatstriggers toegevoegd worden.", true);
      HtmlHelper.AddTekst(sectieElement, "Een plaatstrigger definieert het (voorwaardelijk) indrukken van een knop na een HANDMATIGE verplaatsing van de PopUpImage.", true);
      HtmlHelper.AddTekst(sectieElement, "Een plaatstrigger gaat alleen af als de plaats-evaluatie positief is.", true);
      HtmlHelper.AddLineBreak(sectieElement);

      HtmlHelper.AddTekst(sectieElement, "Een plaatstrigger definieert dus een evaluatie van de (nieuwe) plaats van de PopUpImage tegen in de trigger-definitie opgegeven referentie waarden.", true);
      HtmlHelper.AddTekst(sectieElement, "Is deze evaluatie positief, dan wordt de knop 'ingedrukt' waarvan de KnopID is opgegeven in de triggerdefinitie.", true);

      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Dit zijn de definitie mogelijkheden voor de plaatstriggers:", true);
      HtmlHelper.AddLineBreak(sectieElement);
      // Like the animation list, this quick list is driven by an action-string name, here
      // PopUpImagePlaatsTrigger, with the same 1 argument and appInfo.
      WriteQuickListActionString(sectieElement, "PopUpImagePlaatsTrigger", 1, appInfo);
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddTekst(sectieElement, "Merk op: een plaatstrigger koppelt een gebied (plaats) aan een knop waarvan de logica uitgevoerd moet worden.", true);
      HtmlHelper.AddLineBreak(sectieElement);
      XmlElement exampleElement6 = HtmlHelper.VbStart(sectieElement);
      HtmlHelper.VbTitle(exampleElement6, "Voorbeeld: PopUpImage sleepbaar tussen twee vaste punten.");
      // PlaatsTrigger names two triggers, each with the value 384, half of the 768 screen height,
      // and a KnopID. Each referenced button only carries a KnopAnimatie: boven moves the popup to
      // 512,192, a quarter of the height, and onder to 512,576, three quarters. The popup
      // therefore snaps to one of two fixed points after being dragged.
      HtmlHelper.AddCode(exampleElement6, @"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" PlaatsTrigger=""Boven(384,boven)|Onder(384,onder)"" LaagSoort=""voorwerplaag"">
      <Knop KnopID=""boven"" Plaatje=""trans.png"" Breedte=""1"" CenterX=""0"" CenterY=""0"">
        <KnopAnimatie Definitie=""GaNaar(512,192,0,200)""/>
      </Knop>
      <Knop KnopID=""onder"" Plaatje=""trans.png"" Breedte=""1"" CenterX=""0"" CenterY=""0"">
        <KnopAnimatie Definitie=""GaNaar(512,576,0,200)""/>
      </Knop>
      <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
    </PopUpImage>
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""40"" KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)"" />
");
      // These two breaks close the last paragraph, and with them the section div.
      HtmlHelper.AddLineBreak(sectieElement);
      HtmlHelper.AddLineBreak(sectieElement);
    }
  }
}
