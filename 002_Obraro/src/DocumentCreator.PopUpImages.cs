/*
 * Writes the PopUpImage chapter of the generated documentation as an XmlElement subtree under the
 * given parent element. A single div (cap1) holds the whole section. Each sub-paragraph is opened
 * with StartPopUpImageParagraaf and then filled with text lines, tabs, line breaks and cross-links
 * through HtmlHelper and the class's AddLinkTo helpers. Example, warning and tip boxes are created
 * inside that div and receive their own content, so any text meant to follow a box is written back
 * to cap1. Data from appInfo supplies the definition locations, node tree, event list, trigger
 * filters, action-string lists and option table; everything else is fixed text and fixed XML
 * samples, written in one set order.
 */
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace Obraro
{
    /// <summary>
    /// Alle routines om het document te verzorgen
    /// </summary>
    public static partial class DocumentCreator
    {
        // ------------------------------------ PopUpImage Paragraaf ---------------------------------------
        public static void WriteSectiePopUpImages(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // Every later element of the section goes into this div or into boxes created inside
            // it, so the whole chapter forms one subtree of parentHoofdStuk.
            XmlElement cap1 = HtmlHelper.AddDiv(parentHoofdStuk);

            // All PopUpImage config nodes known to appInfo. The full list feeds
            // WriteDefinitieLocaties, while only its first entry is used for the node tree and the
            // event list.
            List<MetaConfigNode> nodes = appInfo.GetNodesFromName("PopUpImage");
            // FirstOrDefault gives null when the list is empty, and that null is then passed
            // unchanged to DoWriteNodeToStructure and WriteSpelBelEvents.
            MetaConfigNode rootNode = nodes.FirstOrDefault();

            // An empty list handed to LeesAttribsFromDataType together with the config root and
            // the PopUpImageID attribute type.
            List<MetaAtribNode> lstAtt = new List<MetaAtribNode>();
            LeesAttribsFromDataType(lstAtt, appInfo.ConfigRoot, enumAttType.PopUpImageID);

            // Paragraph headers are chosen by enumMetaPopUpImageParagraaf values.
            // AddLinkToParagraaf uses the same enum further down, so a link such as the one to
            // Animaties points at a header written later in this method.
            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Inleiding);

            // Each description is a label line followed by sentences that are each indented by
            // AddTab(cap1, 1). The label itself is not indented.
            HtmlHelper.AddTekst(cap1, "Omschrijving 1:", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "PopUpImages zijn plaatjes, die bij event x, tevoorschijn komen op plaats y.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "Hierbij wordt voor event en plaats dezelfde systematiek gevolgd als bij de spelbellen.", true);
            HtmlHelper.AddLineBreak(cap1);

            // The second description covers the open animation and close buttons, which the
            // Animaties and Knoppen paragraphs below explain in detail.
            HtmlHelper.AddTekst(cap1, "Omschrijving 2:", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "PopUpImages zijn plaatjes die tevoorschijn komen met een open-animatie.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "PopUpImages kunnen voorzien worden van sluitknoppen. Deze starten de sluit-animatie.", true);
            HtmlHelper.AddLineBreak(cap1);

            // These two closing remarks are not separated by a break, so they follow each other
            // directly.
            HtmlHelper.AddTekst(cap1, "Merk op: de kern-functionaliteit is het tonen van een plaatje.", true);
            HtmlHelper.AddTekst(cap1, "Dit (container)plaatje kan verrijkt worden met tekst, video en knoppen.", true);

            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // This first example box is opened with StartVoorbeeld and an enumMetaVoorbeeld value.
            // The later boxes use HtmlHelper.VbStart instead. The title, text and both code
            // samples go into vb1.
            XmlElement vb1 = StartVoorbeeld(cap1, enumMetaVoorbeeld.AnsichtKaartSchuifSpel);
            HtmlHelper.VbTitle(vb1, "Voorbeeld: ansichtkaart bij het schuifspel.");
            HtmlHelper.AddLineBreak(vb1);
            HtmlHelper.VbTekst(vb1, "Definitie van de PopUpImage:", true);
            // In this verbatim string, doubled quotes become single quotes in the emitted sample.
            // Plaatje _{dier}_.png holds the token for the Par with Key dier. By the substitution
            // rule written in the Parameters paragraph, the call foto{flamingo} replaces _{dier}_
            // with flamingo, giving flamingo.png.
            string xmlCode =
            @"
    <PopUpImage ID=""foto"" Plaatje=""_{dier}_.png"" Event=""LevelVoltooid"" Breedte=""100"">
        <Par Key=""dier"" DefaultValue=""otter"" ParType=""tekst""/>
        <OpenAnimatie Definitie=""GaNaar(512,384,doelrichting,200,1,20)"" Duur=""0.3"" />
    </PopUpImage>
";
            // The variable xmlCode is reassigned right after this call. Because strings are
            // immutable, the sample already passed to VbCode is unaffected.
            HtmlHelper.VbCode(vb1, xmlCode);

            // The second half of the example shows where the definition above is called from.
            HtmlHelper.VbTekst(vb1, "Gebruik of aanroep van de PopUpImage:", true);
            // Each Plaat passes a different animal name as the single parameter of the same
            // PopUpImage ID foto, so one definition serves all six plates.
            xmlCode =
@"
    <Platen>
      <Plaat Code=""01"" Eerste=""flamingo_000.png"" Laatste=""flamingo_011.png"" PopUpImageIDs=""foto{flamingo}"" />        
      <Plaat Code=""02"" Eerste=""luipaard_000.png"" Laatste=""luipaard_011.png"" PopUpImageIDs=""foto{luipaard}"" />        
      <Plaat Code=""03"" Eerste=""otter_000.png"" Laatste=""otter_011.png"" PopUpImageIDs=""foto{otter}"" />        
      <Plaat Code=""04"" Eerste=""slang_000.png"" Laatste=""slang_011.png"" PopUpImageIDs=""foto{slang}"" />        
      <Plaat Code=""05"" Eerste=""haai_000.png"" Laatste=""haai_011.png"" PopUpImageIDs=""foto{haai}"" />        
      <Plaat Code=""06"" Eerste=""orangoetan_000.png"" Laatste=""orangoetan_011.png"" PopUpImageIDs=""foto{orangoetan}"" />        
    <Platen>
";
            HtmlHelper.VbCode(vb1, xmlCode);

            HtmlHelper.AddLineBreak(vb1);

            // These breaks are added to cap1, not vb1, so they fall after the example box.
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Definitie);

            // The sentence is split around the link. The first AddTekst has no trailing true, the
            // link follows, and the closing call passes true. The same pattern recurs throughout
            // the method.
            HtmlHelper.AddTekst(cap1, "PopUpImages worden gedefinieerd m.b.v. de ");
            AddLinkToNode(cap1, "PopUpImage", "ndPopUpImage");
            HtmlHelper.AddTekst(cap1, "-nodes.", true);
            HtmlHelper.AddTekst(cap1, "Deze kunnen op root-niveau en sectie-niveau gedefinieerd worden:", true);
            HtmlHelper.AddLineBreak(cap1);

            // The locations are derived from the full nodes list rather than from rootNode, so
            // every PopUpImage node found contributes.
            WriteDefinitieLocaties(cap1, nodes);
            HtmlHelper.AddLineBreak(cap1);
            // The scope sentences explain the two locations just listed: root-level definitions
            // are global, section-level ones are local to their section.
            HtmlHelper.AddTekst(cap1, "De scope van PopUpImages gedefinieerd op rootniveau is globaal.", true);
            HtmlHelper.AddTekst(cap1, "D.w.z. zij kunnen in de hele config aangeroepen worden.", true);

            HtmlHelper.AddTekst(cap1, "De PopUpImages gedefinieerd op sectieniveau hebben een beperktere scope.", true);
            HtmlHelper.AddTekst(cap1, "Zij kunnen alleen binnen de sectie aangeroepen worden.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Tree);

            // The tree drawn below starts at rootNode, the first PopUpImage node.
            HtmlHelper.AddTekst(cap1, "De node-structuur van de PopUpImages ziet er alsvolgt uit: ", true);
            HtmlHelper.AddLineBreak(cap1);

            // Draws the node structure below rootNode. The 1 and the two nulls are the starting
            // arguments passed to DoWriteNodeToStructure.
            DoWriteNodeToStructure(cap1, rootNode, 1, null, null);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Aanroep);

            // Explains that the calling component fixes the start point. The three numbered uses
            // listed further down rest on this.
            HtmlHelper.AddTekst(cap1, "Elke PopUpImage heeft een aanroepende component.", true);
            HtmlHelper.AddTekst(cap1, "Deze component bepaalt het vertrekpunt (punt van verschijnen) bij starten of oppoppen van de PopUpImage.", true);
            HtmlHelper.AddLineBreak(cap1);

            // Start position, orientation and usually size are taken from the calling component's
            // state, which the vb2 note asks the reader to test by changing Orientatie.
            HtmlHelper.AddTekst(cap1, "De status van de aanroepende component speelt een centrale rol bij het verschijnen van de PopUpImage.", true);
            HtmlHelper.AddTekst(cap1, "De startpositie (CenterX, CenterY), de startorientatie en (meestal) de startafmetingen worden bepaald uit de status (positie, orientatie, schaal) van de gekoppelde component.", true);
            HtmlHelper.AddLineBreak(cap1);

            // Unlike vb1, this box comes from HtmlHelper.VbStart without an example enum value.
            XmlElement vb2 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb2, "Voorbeeld: eenvoudige PopUpImage.");
            // With Event Geen, the Voorwerp's KnopActie is the only trigger. GaNaar(512,384,...)
            // targets the centre of the 1024x768 screen grid named below: 1024/2 = 512 and 768/2 =
            // 384.
            xmlCode =
@"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" >
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
    </PopUpImage>

    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
";
            HtmlHelper.VbCode(vb2, xmlCode);

            // This note goes into vb2, while the following breaks go into cap1, which ends the
            // box.
            HtmlHelper.AddTekst(vb2, "Merk op wat er gebeurt met de openingsanimatie van de PopUpImage als de orientatie van het voorwerp van 0 naar bijv -40 gewijzigd wordt.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // Of the three numbered uses, points 2 and 3 are picked up again below under the
            // bold-italic headings Add 2) and Add 3). Point 1 gets no separate block.
            HtmlHelper.AddTekst(cap1, "De aanroepende component is belangrijk bij: ", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "1) Plaats, orientatie en schaal bij verschijnen / oppoppen.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "2) Start- of doelwaarden van RELATIEVE animaties.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "3) Plaats, orientatie en schaal bij koppeling tussen aanroepende component en PopUpImage.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddBoldItalicTekst(cap1, "Add 2)", true);
            HtmlHelper.AddTekst(cap1, "Open-, sluit- en knop- ");
            // This links into the Animaties paragraph of this same section, which is written later
            // with the same enum value.
            AddLinkToParagraaf(cap1, "animaties", enumMetaPopUpImageParagraaf.Animaties);
            HtmlHelper.AddTekst(cap1, " kunnen op twee manieren gedefinieerd worden:", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "1) Absoluut: in scherm-coordinaten.", true);
            AddTab(cap1, 2);
            HtmlHelper.AddTekst(cap1, "Hierbij geldt: Scherm coordinaten worden gedefinieerd op basis van 1024X768.", true);
            AddTab(cap1, 2);
            HtmlHelper.AddTekst(cap1, "Bijvoorbeeld: ");
            // The link label and the keyword key both come from
            // enumPopUpImageAnimatie.GaNaar.ToString(), so they always match the enum member's
            // name. Renaming the member changes the link.
            AddLinkToActionStringKeyWord(cap1, enumPopUpImageAnimatie.GaNaar.ToString(), "PopUpImageAnimatie", enumPopUpImageAnimatie.GaNaar.ToString());
            HtmlHelper.AddTekst(cap1, ".", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "2) Relatief: in het coordinatenstelsel van de aanroepende component.", true);
            AddTab(cap1, 2);
            HtmlHelper.AddTekst(cap1, "Hierbij geldt: Oorsprong = midden aanroepende component.", true);
            AddTab(cap1, 2);
            HtmlHelper.AddTekst(cap1, "Bijvoorbeeld: ");
            // Same pattern for the relative variant GaNaarControl, whose origin is the centre of
            // the calling component instead of the screen.
            AddLinkToActionStringKeyWord(cap1, enumPopUpImageAnimatie.GaNaarControl.ToString(), "PopUpImageAnimatie", enumPopUpImageAnimatie.GaNaarControl.ToString());
            HtmlHelper.AddTekst(cap1, ".", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddBoldItalicTekst(cap1, "Add 3)", true);
            HtmlHelper.AddTekst(cap1, "M.b.v. het attribuut ");
            // The link targets the BindToSource attribute of the ndPopUpImage node page.
            AddLinkToAttribuut(cap1, "BindToSource", "ndPopUpImage", "BindToSource");
            HtmlHelper.AddTekst(cap1, " kan de PopUpImage aan het aanroepende component gekoppeld worden.", true);
            HtmlHelper.AddTekst(cap1, "Als gevolg hiervan beweegt het scatterview item mee op de manipulaties op het aanroepende control.", true);
            HtmlHelper.AddTekst(cap1, "Dit geldt voor plaats, rotatie en grootte.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // The Trigger paragraph lists both ways to start an image: its Event attribute or a
            // knop action.
            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Trigger);
            HtmlHelper.AddTekst(cap1, "PopUpImages kunnen op twee manieren getriggerd worden:", true);
            HtmlHelper.AddLineBreak(cap1);

            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "1) Het op de definitie geselecteerde ");
            AddLinkToAttribuut(cap1, "event", "ndPopUpImage", "Event");
            HtmlHelper.AddTekst(cap1, " vindt plaats.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "2) De knopactie ");
            // Both action names come from enumAppActie through ToString, so the displayed name
            // always equals the enum member name.
            AddLinkToKnopActie(cap1, enumAppActie.StartVoorwerpPopUpImages.ToString(), enumAppActie.StartVoorwerpPopUpImages);
            HtmlHelper.AddTekst(cap1, " of ");
            AddLinkToKnopActie(cap1, enumAppActie.ToggleVoorwerpPopUpImage.ToString(), enumAppActie.ToggleVoorwerpPopUpImage);
            HtmlHelper.AddTekst(cap1, " wordt uitgevoerd.", true);
            HtmlHelper.AddLineBreak(cap1);

            // The game name is appInfo.WerkNaam passed through Lib.Kootjes and concatenated into
            // the sentence.
            HtmlHelper.AddTekst(cap1, "Bij het spel " + Lib.Kootjes(appInfo.WerkNaam) + " kan het event gevuld worden met de volgende waarden: ", true);
            // Lists the event values for rootNode, which is null when no PopUpImage node exists,
            // as noted above.
            WriteSpelBelEvents(cap1, rootNode);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddTekst(cap1, "Merk op: als voor <geen> wordt gekozen, kan de PopUpImage alleen via een knopactie gestart worden.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // Bold sub-heading inside the Trigger paragraph rather than a new paragraph.
            HtmlHelper.AddBoldTekst(cap1, "Filters op trigger-event.", true);
            HtmlHelper.AddTekst(cap1, "Het aantal (aanroepende) componenten waarop de popupimage-animatie gestart wordt kan beperkt worden m.b.v. het attribuut ");
            AddLinkToAttribuut(cap1, "TriggerFilter", "ndPopUpImage", "TriggerFilter");
            HtmlHelper.AddTekst(cap1, ".", true);
            HtmlHelper.AddTekst(cap1, "In dit spel kan het trigger-attribuut gevuld worden met de volgende waarden:", true);
            HtmlHelper.AddLineBreak(cap1);
            // The allowed filter values are read from appInfo under the key
            // PopUpImageTriggerFilter.
            WriteSpelBelTriggerFilter(cap1, appInfo, "PopUpImageTriggerFilter");
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Componenten);

            // Each of the four enrichment types gets one indented line with a link to its node
            // page, using the same three-call sentence pattern.
            HtmlHelper.AddTekst(cap1, "Het containerplaatje kan verrijkt worden met: ", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "*) Plaatjes/knoppen via ");
            AddLinkToNode(cap1, "Knop", "ndPopUpImageKnop");
            HtmlHelper.AddTekst(cap1, "-nodes.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "*) Video's via ");
            AddLinkToNode(cap1, "Video", "ndPopUpImageVideo");
            HtmlHelper.AddTekst(cap1, "-nodes.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "*) Text via ");
            AddLinkToNode(cap1, "Tekst", "ndPopUpImageText");
            HtmlHelper.AddTekst(cap1, "-nodes.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "*) Xaml-controls via ");
            AddLinkToNode(cap1, "XamlControl", "ndPopUpImageXaml");
            HtmlHelper.AddTekst(cap1, "-nodes.", true);
            HtmlHelper.AddLineBreak(cap1);

            // A passive image knop needs IsHitTestVisible set to false. The vb3 sample below uses
            // exactly this for kader.png.
            HtmlHelper.AddTekst(cap1, "Merk op: een knop(node) kan de functie hebben: 'toon plaatje'.", true);
            HtmlHelper.AddTekst(cap1, "In dit geval moet de vlag ");
            AddLinkToAttribuut(cap1, "IsHitTestVisible", "ndPopUpImageKnop", "IsHitTestVisible");
            HtmlHelper.AddTekst(cap1, " op false gezet moet worden.", true);
            HtmlHelper.AddLineBreak(cap1);

            XmlElement vb3 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb3, "Voorbeeld: PopUpImage met kader-plaatje en tekst.");
            // In this sample, the kader knop and the Tekst share CenterX 200 and CenterY 30, so
            // the caption lies on the frame. The sluitknop at CenterX 385, CenterY 15 carries a
            // KnopAnimatie that acts as the close animation.
            string vbCode =
@"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""2"" LaagSoort=""voorwerplaag"" >
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
        <Knop Plaatje=""kader.png"" IsHitTestVisible=""false"" Breedte=""300"" CenterX=""200"" CenterY=""30"" />
        <Tekst FontFace=""Arial"" FontKleur=""white"" Tekst=""Anna en Bram"" Breedte=""200"" Hoogte=""20"" FontSize=""18"" CenterX=""200"" CenterY=""30"" />
        <Knop Plaatje=""Sluit.png"" IsSluitKnop=""true"" CenterX=""385"" CenterY=""15"" Breedte=""30"">
            <KnopAnimatie Definitie=""Verplaats(0,0,0,1,0)"" Duur=""0.3""/>
        </Knop>
    </PopUpImage>  
  
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0""
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
";
            HtmlHelper.VbCode(vb3, vbCode);

            // The remark stays inside vb3. The next two breaks go to cap1 and close the box.
            HtmlHelper.AddTekst(vb3, "Merk op: de knop-node wordt gebruikt om het kader plaatje te tekenen.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Tekenbreedte);

            // The Tekenbreedte paragraph ties the drawing width to the ScatterViewItem-based
            // control, which is why an image is mandatory.
            HtmlHelper.AddTekst(cap1, "Het control dat voor de realisatie van het (manipuleerbare) PopUpImage gebruikt wordt, is de onwijs-extensie van het ScatterViewItem.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Dit betekent:", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "1) Het ");
            AddLinkToAttribuut(cap1, "plaatje", "ndPopUpImage", "Plaatje");
            HtmlHelper.AddTekst(cap1, " is verplicht!.", true);
            AddTab(cap1, 1);
            // The image's transparency governs touch sensitivity, including that of the buttons
            // drawn on it.
            HtmlHelper.AddTekst(cap1, "2) De transparantie van het plaatje bepaalt de touch-gevoeligheid. (Ook die van de knoppen!)", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Het plaatje van de PopUpImage kan aangevuld worden met sub-componenten zoals een knop of een video-vlak.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Bij creatie van de PopUpImage is de breedte gelijk aan de ");
            AddLinkToAttribuut(cap1, "TekenBreedte", "PopUpImage", "TekenBreedte");
            HtmlHelper.AddTekst(cap1, ".", true);

            // Two-step sizing: first the image is built at TekenBreedte with its height from the
            // image's proportions, then the whole is scaled to Breedte. This is why sub-component
            // coordinates use TekenBreedte as their reference.
            HtmlHelper.AddTekst(cap1, "Op basis van deze breedte en de verhoudingen van het plaatje wordt de hoogte berekent.", true);
            HtmlHelper.AddTekst(cap1, "Dan worden de subcomponenten (knoppen, video-vlakken, ... ) getekend.", true);
            HtmlHelper.AddTekst(cap1, "Merk op: de opgegeven dimensies en coordinaten hebben dus de TekenBreedte als referentiemaat.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Als de PopUpImage (inclusief de eventuele subcomponenten) gecreerd is, wordt de PopUpImage geschaald naar de definitieve ");
            AddLinkToAttribuut(cap1, "Breedte", "PopUpImage", "Breedte");
            HtmlHelper.AddTekst(cap1, " en krijgt hij zijn definitieve plaats en orientatie.", true);
            HtmlHelper.AddTekst(cap1, "Hierbij schalen de subcomponenten mee.", true);

            // Warning box. Its three lines go into wrs1, and the text after it returns to cap1.
            XmlElement wrs1 = HtmlHelper.WrsStart(cap1);
            HtmlHelper.AddTekst(wrs1, "Waarschuwing:", true);
            HtmlHelper.AddTekst(wrs1, "De tekenbreedte is een referentie maat. Wijzig deze alleen als het echt niet anders kan.", true);
            HtmlHelper.AddTekst(wrs1, "De tekenbreedte aanpassen met trial en error om de afmetingen passend te krijgen is een no-go!", true);

            HtmlHelper.AddTekst(cap1, "De tekenbreedte is een referentiemaat voor de berekening van interne coordinaten en afmetingen.", true);
            HtmlHelper.AddTekst(cap1, "Omdat deze coordinaten en afmetingen van het dataype ");
            // This links to the data-type page through enumAttType.InterneMaat rather than through
            // a paragraph or section.
            AddLinkToDataType(cap1, "InterneMaat", enumAttType.InterneMaat);
            HtmlHelper.AddTekst(cap1, " zijn, kunnen deze berekeningen vermeden worden.", true);

            // Tip box. The symbols W, H and ; are named in the text only and are not explained
            // further here.
            XmlElement adv1 = HtmlHelper.AdvStart(cap1);
            HtmlHelper.AddTekst(adv1, "Tip: ", true);
            HtmlHelper.AddTekst(adv1, "Alle posities en afmetingen van de subcomponenten zijn interne maten.", true);
            HtmlHelper.AddTekst(adv1, "Berekeningen op basis van de tekenbreedte kunnen vermeden worden door gebruik van de symbolen 'W', 'H' en ';'.", true);

            HtmlHelper.AddTekst(cap1, "Zie ");
            // These two links point to other sections of the document through enumMetaSectie
            // values, not to paragraphs of this section.
            AddLinkToSectie(cap1, "hier", enumMetaSectie.TekenBreedte);
            HtmlHelper.AddTekst(cap1, " voor een toelichting op tekenbreedtes.", true);

            HtmlHelper.AddTekst(cap1, "Zie ");
            AddLinkToSectie(cap1, "hier", enumMetaSectie.InterneMaat);
            HtmlHelper.AddTekst(cap1, " voor een toelichting op interne maten.", true);

            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Animaties);

            // The Animaties paragraph is the target of the earlier AddLinkToParagraaf link.
            HtmlHelper.AddTekst(cap1, "PopUpImages verschijnen m.b.v. een openenings-animatie.", true);
            HtmlHelper.AddTekst(cap1, "Na het indrukken van een knop wordt (indien gedefinieerd) de knop-animatie uitgevoerd.", true);
            HtmlHelper.AddTekst(cap1, "Als de knop een sluitknop is, dan is de knop-animatie de sluit-animatie.", true);
            HtmlHelper.AddLineBreak(cap1);

            // Opening and knop animations each link to their own node page, and each may consist
            // of one or more nodes.
            HtmlHelper.AddTekst(cap1, "Openings-animaties worden gedefinieerd door 1 of meer ");
            AddLinkToNode(cap1, "OpenAnimatie", "ndPopUpImageAnimatie");
            HtmlHelper.AddTekst(cap1, "-node(s).", true);

            HtmlHelper.AddTekst(cap1, "Knop-animaties worden gedefinieerd door 1 of meer ");
            AddLinkToNode(cap1, "KnopAnimatie", "ndPopUpImageKnopAnimatie");
            HtmlHelper.AddTekst(cap1, "-node(s).", true);
            HtmlHelper.AddLineBreak(cap1);

            XmlElement vb4 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb4, "Voorbeeld: zelfsluitende PopUpImage.");
            // With SluitNaOpenAnimatie true, the two OpenAnimatie nodes run one after the other.
            // By the timing rules written below, the first runs 0.3 s, the second waits its
            // StartTijd of 2.3 s and then runs 0.3 s. The sequence ends at 0.3 + 2.3 + 0.3 = 2.9
            // s, after which the image closes.
            string vbCode2 =
@"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" SluitNaOpenAnimatie=""true"">
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />      
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200,0)"" Duur=""0.3"" StartTijd=""2.3""/>
    </PopUpImage>    

    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
";
            HtmlHelper.VbCode(vb4, vbCode2);

            // The note says only opening animations are used here, which contrasts with the next
            // sample.
            HtmlHelper.AddTekst(vb4, "Hier wordt alleen een (samengestelde) openingsanimatie gebruikt.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            XmlElement vb6 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb6, "Voorbeeld: PopUpImage met sluitknop.");
            // Here the knop has IsSluitKnop true, so its KnopAnimatie is the close animation and
            // runs after the opening one.
            string vbCode3 =
@"
    <PopUpImage ID=""foto"" Plaatje=""Foto.jpg"" Event=""Geen"" Breedte=""1"" >
        <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
        <Knop Plaatje=""Sluit.png"" IsSluitKnop=""true"" CenterX=""385"" CenterY=""15"" Breedte=""30"">
           <KnopAnimatie Definitie=""Verplaats(0,0,0,1,0)"" Duur=""0.3""/>
        </Knop>
    </PopUpImage>    

    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto)""/>
";
            HtmlHelper.VbCode(vb6, vbCode3);

            HtmlHelper.AddTekst(vb6, "Hier wordt zowel een openingsanimatie als een sluit-animatie gebruikt.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // Timing rules: sub-animations run sequentially, and StartTijd is a wait before the
            // duration, not part of it. The vb4 sample above relies on this.
            HtmlHelper.AddTekst(cap1, "Elke animatie-node defininieert een sub-animatie.", true);
            HtmlHelper.AddTekst(cap1, "Sub-animaties worden sequentieel uitgevoerd: de volgende start pas, na voltooiing van de vorige.", true);
            HtmlHelper.AddTekst(cap1, "Sub-animaties worden op basis van hun starttijd en duur op de tijdlijn geplaatst.", true);
            HtmlHelper.AddTekst(cap1, "Merk op: een starttijd is een extra wachttijd vooraf die geen onderdeel is van de duur.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Sub-animatie(s) worden beschreven m.b.v. de actionstring: ");
            AddLinkToActionStringName(cap1, "PopUpImageAnimatie", "PopUpImageAnimatie");
            HtmlHelper.AddTekst(cap1, ".", true);
            // The PopUpImageAnimatie action string allows at most one keyword per node, so
            // composite movements need several animation nodes.
            HtmlHelper.AddTekst(cap1, "Let op: deze actionstring is enkelvoudig. D.w.z. er is maximaal 1 keyword toegestaan.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Dit zijn de animatie mogelijkheden: ", true);
            HtmlHelper.AddLineBreak(cap1);

            // Quick list of the PopUpImageAnimatie action string, read from appInfo. The 1 is
            // passed as given.
            WriteQuickListActionString(cap1, "PopUpImageAnimatie", 1, appInfo);
            HtmlHelper.AddLineBreak(cap1);

            // For self-closing images, videos count as part of the opening animation, so closing
            // waits until every video has finished playing.
            HtmlHelper.AddTekst(cap1, "Een bijzondere situatie doet zich voor als de open-animatie tevens de sluit-animatie is.", true);
            HtmlHelper.AddTekst(cap1, "Dit is het geval als de vlag ");
            AddLinkToAttribuut(cap1, "SluitNaOpenAnimatie", "PopUpImage", "SluitNaOpenAnimatie");
            HtmlHelper.AddTekst(cap1, " de waarde true heeft.", true);

            HtmlHelper.AddTekst(cap1, "Als deze waarde true is, sluit de PopUpImage direct na het voltooien van de openings-animatie.", true);
            HtmlHelper.AddTekst(cap1, "Let op: ");
            AddLinkToNode(cap1, "Videos", "ndPopUpImageVideo");
            HtmlHelper.AddTekst(cap1, " worden beschouwd als onderdeel van de openings-animatie.", true);
            HtmlHelper.AddTekst(cap1, "Dit betekent dat de openings-animatie pas als voltooid wordt beschouwd als ook alle video's op de PopUpImage afgespeeld zijn.", true);
            HtmlHelper.AddTekst(cap1, "Wordt een PopUpImage niet gesloten na openen, dan kan deze sluitbaar gemaakt worden m.b.v. een knop.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // The Parameters paragraph explains the {} call syntax used by vb1, vb7 and vb8.
            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Parameters);

            HtmlHelper.AddTekst(cap1, "De aanroep van een PopUpImage kan naast het PopUpImage ID een of meer parameter-waarden bevatten.", true);
            HtmlHelper.AddTekst(cap1, "Hierbij wordt elke (individuele!) parameter wordt tussen accolades geplaatst: {}", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddTekst(cap1, "Aanroepen hebben dus de vorm: ", true);
            AddTab(cap1, 1);
            // Each value gets its own braces, for example foto{klok.jpg}{Koekoeksklok}.
            HtmlHelper.AddTekst(cap1, "ID{par1}{par2}... ", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // Values map to definitions by position. In the vb7 call foto{klok.jpg}{Koekoeksklok},
            // klok.jpg goes to the first Par (Key plaatje) and Koekoeksklok to the second (Key
            // bijschrift).
            HtmlHelper.AddTekst(cap1, "Hierbij wordt de verwerking van de parameterwaarden par1, par2, etc. gedefinieerd door de ");
            AddLinkToNode(cap1, "parameter-definities", "ndPopUpImagePar");
            HtmlHelper.AddTekst(cap1, ":", true);
            HtmlHelper.AddLineBreak(cap1);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "De eerste parameter-waarde wordt verwerkt op basis van de eerste parameter-defininitie in de PopUpImage-definitie.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "De tweede parameter-waarde wordt verwerkt op basis van de tweede parameter-definitie in de PopUpImage-definitie.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "enz.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, " Het attribuut ");
            AddLinkToAttribuut(cap1, "ParType", "ndPopUpImagePar", "ParType");
            HtmlHelper.AddTekst(cap1, " bepaalt hierbij hoe de parameterwaarde in de aanroep geinterpreteerd wordt:", true);
            // Option table for the ParType attribute of ndPopUpImagePar, read from appInfo.
            WriteAttribOptionTable(cap1, "ParType", "ndPopUpImagePar", "ParType", appInfo);

            HtmlHelper.AddBoldItalicTekst(cap1, "Substitutie van parameterwaarden:", true);
            // The substitution steps are: fetch the XML definition by ID, compute a value per
            // parameter, build the token _{Key}_ from each Key, then replace each token throughout
            // the node and its children.
            HtmlHelper.AddTekst(cap1, "Bij starten van de PopUpImage wordt op basis van het ID de xml-definitie opgehaald.", true);
            HtmlHelper.AddTekst(cap1, "Vervolgens wordt op basis van bovenstaande interpretatie voor iedere parameterwaarde een substitutiewaarde bepaald.", true);
            HtmlHelper.AddTekst(cap1, "Voor elke parameter wordt uit de corresponderende parameter-node de key gelezen.", true);
            HtmlHelper.AddTekst(cap1, "Uit deze key volgt het substitutie token: _{<Key>}_", true);
            HtmlHelper.AddTekst(cap1, "Daarna wordt voor ieder substitutiewaarde-token-paar de substiutie uitgevoerd op de PopUpImage-node en al zijn kinderen.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // The ParType name shown is enumPopUpItemParSoort.tekst passed through ToString and
            // Lib.Kootjes.
            HtmlHelper.AddTekst(cap1, "Het volgende voorbeeld illustreert de situatie: ParType = " + Lib.Kootjes(enumPopUpItemParSoort.tekst.ToString()), true);
            HtmlHelper.AddLineBreak(cap1);

            XmlElement vb7 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb7, "Voorbeeld: parameterisering van basisplaatje en tekst.");
            // The second Voorwerp calls foto{klok.jpg}{Koekoeksklok}. Key plaatje gives the token
            // _{plaatje}_, which becomes klok.jpg in Plaatje. Key bijschrift gives _{bijschrift}_,
            // which becomes Koekoeksklok in the Tekst node. DeltaX -50 and +50 place the two
            // Voorwerpen side by side.
            vbCode3 =
@"
    <PopUpImage ID=""foto"" Plaatje=""_{plaatje}_"" Event=""Geen"" Breedte=""2"" LaagSoort=""voorwerplaag"" >
      <Par Key=""plaatje"" ParType=""tekst"" DefaultValue=""foto.jpg""/>
      <Par Key=""bijschrift"" ParType=""tekst"" DefaultValue=""Anna en Bram""/>
      <OpenAnimatie Definitie=""GaNaar(512,384,0,200)"" Duur=""0.3"" />
      <Knop Plaatje=""kader.png"" IsHitTestVisible=""false"" Breedte=""300"" CenterX=""200"" CenterY=""30"" />
      <Tekst FontFace=""Arial"" FontKleur=""white"" Tekst=""_{bijschrift}_"" Breedte=""200"" Hoogte=""20"" FontSize=""18"" CenterX=""200"" CenterY=""30"" />
      <Knop Plaatje=""Sluit.png"" IsSluitKnop=""true"" CenterX=""385"" CenterY=""15"" Breedte=""30"">
        <KnopAnimatie Definitie=""Verplaats(0,0,0,1,0)"" Duur=""0.3""/>
      </Knop>
    </PopUpImage> 
   
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" DeltaX=""-50"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto{foto.jpg}{Anna en Bram})""/>
    <Voorwerp Plaatje=""knop.png"" CenterX=""50W"" CenterY=""30H"" DeltaX=""+50"" Breedte=""80"" Hoogte=""-1"" Orientatie=""0"" 
              KnopTrigger=""indrukknop"" KnopActie=""StartVoorwerpPopUpImages(foto{klok.jpg}{Koekoeksklok})""/>
";
            HtmlHelper.VbCode(vb7, vbCode3);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            XmlElement vb8 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb8, "Voorbeeld: tellerwaarde als parameter.");
            HtmlHelper.AddTekst(vb8, "In dit voorbeeld wordt een teller ID doorgegeven en de waarde van de teller gebruikt als parameter waarde.", true);
            // Each press raises popper by 1 under Modulo 4, and the tellerID Par substitutes the
            // counter value into b_{plaatje}_.png. The first press gives 1, then 2 and 3, and the
            // fourth gives 4 mod 4 = 0. This matches the sequence b1, b2, b3, b0 stated below.
            vbCode3 =
@"
    <SpelTeller BasisID=""popper"" Event=""Geen"" Modulo=""4"" />

    <Voorwerp Plaatje=""ster.png"" KnopTrigger=""indrukknop"" 
        KnopActie=""HoogTellerOp(1, popper)|Release|StartVoorwerpPopupImages(pop{popper})"" 
        Breedte=""100"" Hoogte=""100"" CenterX=""650"" CenterY=""384"" />

    <PopUpImage ID=""pop"" Plaatje=""b_{plaatje}_.png"" Breedte=""50"" CenterY=""0"" Orientatie=""0"" Opacity=""0.2"" 
         LaagSoort=""voorwerplaag"" LaagIndex=""-1"">
      <Par Key=""plaatje"" ParType=""tellerID"" DefaultValue=""1"" />
      <OpenAnimatie Definitie=""GaNaar(600, 300, 5)"" Duur=""0.4"" />      
    </PopUpImage>    
";
            HtmlHelper.VbCode(vb8, vbCode3);
            // The three steps follow the order of the pipe-separated KnopActie: HoogTellerOp,
            // Release, then StartVoorwerpPopupImages.
            HtmlHelper.AddTekst(vb8, "Na indrukken van het voorwerp wordt achtereenvolgens: ", true);
            HtmlHelper.AddTekst(vb8, "*) De teller met ID 'popper' met 1 opgehoogd.", true);
            HtmlHelper.AddTekst(vb8, "*) Het voorwerp vrijgegeven (= opnieuw indrukbaar gemaakt).", true);
            HtmlHelper.AddTekst(vb8, "*) De PopUpImage met het ID 'pop' aangeroepen, waarbij de het ID 'popper' meegegeven wordt als argument.", true);
            HtmlHelper.AddLineBreak(vb8);
            HtmlHelper.AddTekst(vb8, "De parameter-definitie van de PopUpImage maakt dat het argument herkend wordt als teller ID.", true);
            HtmlHelper.AddTekst(vb8, "Op basis van dat ID wordt de tellerwaarde opgehaald, die vervolgens gebruikt wordt in substitutie bij de parameterverwerking.", true);
            HtmlHelper.AddLineBreak(vb8);
            HtmlHelper.AddTekst(vb8, "De volgende plaatjes worden achtereenvolgens getoond: b1.png, b2.png, b3.png, b0.png, b1.png, b2.png, .... ", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // The LaagType paragraph describes layer choice: canvas layers suit bell-like use,
            // scatterview layers suit object-like use.
            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.LaagType);

            HtmlHelper.AddTekst(cap1, "Net als bij spelbellen en voorwerpen is de ");
            AddLinkToSectie(cap1, "laag", enumMetaSectie.LaagInfo);
            HtmlHelper.AddTekst(cap1, " waarin de PopUpImage verschijnt instelbaar.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Belanimatie worden uitgevoerd op een canvas. (bellagen)", true);
            HtmlHelper.AddTekst(cap1, "Voorwerpen worden gecreerd in een scatterview. (voorwerplagen of itemlagen)", true);
            HtmlHelper.AddTekst(cap1, "PopUpImages kunnen in beide gedefinieerd worden.", true);
            HtmlHelper.AddLineBreak(cap1);

            // The expected two directions of use are set in italics and indented two tab steps,
            // apart from the normal text.
            HtmlHelper.AddTekst(cap1, "De gedacht hierbij is: ", true);
            HtmlHelper.AddLineBreak(cap1);
            AddTab(cap1, 2);
            HtmlHelper.AddItalicTekst(cap1, "PopUpImages zullen zich in twee richtingen ontwikkelen:", true);
            AddTab(cap1, 2);
            HtmlHelper.AddItalicTekst(cap1, "*) Een deel van de PopUpImages zal voor spelbel-achtige toepassingen gebruikt worden.", true);
            AddTab(cap1, 2);
            HtmlHelper.AddItalicTekst(cap1, "*) Een ander deel zal gebruikt worden voor voorwerp-achtige functies.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "De toepassing hangt dus nauw samen met de laagkeuze: ", true);
            // SchrijfPopUpImageLaagTabel and SchrijfPopUpImageLaagAttribTabel receive only the
            // container, unlike the appInfo-driven lists above.
            SchrijfPopUpImageLaagTabel(cap1);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Voor de laagdefinitie moeten twee attributen gevuld worden:", true);
            SchrijfPopUpImageLaagAttribTabel(cap1);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // The Knoppen paragraph covers active knoppen. A knop only reacts when
            // IsHitTestVisible is true; otherwise it is a passive image.
            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.Knoppen);

            HtmlHelper.AddTekst(cap1, "Aan PopUpImages kunnen een of meer ");
            AddLinkToNode(cap1, "knoppen", "ndPopUpImageKnop");
            HtmlHelper.AddTekst(cap1, " toegevoegd worden.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Een knop is pas een knop als de vlag ");
            AddLinkToAttribuut(cap1, "IsHitTestVisible", "ndPopUpImageKnop", "IsHitTestVisible");
            HtmlHelper.AddTekst(cap1, " op true gezet is.", true);
            HtmlHelper.AddTekst(cap1, "In geval van false wordt op basis van de knop-node enkel een passief plaatje gegenereerd.", true);
            HtmlHelper.AddLineBreak(cap1);

            // The press sequence is listed in execution order: item actions, knop actions, vervolg
            // pairs, animations, then closing if IsSluitKnop is true.
            HtmlHelper.AddTekst(cap1, "Als deze vlag true is, worden na indrukken de volgende acties uitgevoerd:", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, "- De set ");
            AddLinkToAttribuut(cap1, "item-acties", "ndPopUpImageKnop", "ItemActie");
            HtmlHelper.AddTekst(cap1, ".", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, " - De set ");
            AddLinkToAttribuut(cap1, "knop-acties", "ndPopUpImageKnop", "KnopActie");
            HtmlHelper.AddTekst(cap1, ".", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, " - De ");
            AddLinkToNode(cap1, "vervolg-acties", "ndPopUpImageKnopVervolg");
            HtmlHelper.AddTekst(cap1, " - Dit zijn paren van eerst item-acties, dan knop-acties.", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, " - De set ");
            AddLinkToNode(cap1, "animaties", "ndPopUpImageKnopAnimatie");
            HtmlHelper.AddTekst(cap1, ".", true);
            AddTab(cap1, 1);
            HtmlHelper.AddTekst(cap1, " - Sluiten van de popup-image, als de vlag ");
            AddLinkToAttribuut(cap1, "IsSluitKnop", "ndPopUpImageKnop", "IsSluitKnop");
            HtmlHelper.AddTekst(cap1, " op true is gezet.", true);
            HtmlHelper.AddLineBreak(cap1);
            // Item actions are PopUpImageItemActie strings and knop actions are AppActies strings.
            // Because item actions always run first, KnopVervolg nodes exist to interleave the two
            // kinds in any order.
            HtmlHelper.AddTekst(cap1, "Merk op:", true);
            HtmlHelper.AddTekst(cap1, "Item-acties zijn popupimage-specifieke acties.");
            HtmlHelper.AddTekst(cap1, " Dit zijn action strings van het type: ");
            AddLinkToActionStringName(cap1, "PopUpImageItemActie", "PopUpImageItemActie");
            HtmlHelper.AddTekst(cap1, ".", true);
            AddLinkToSectie(cap1, "Knop-acties", enumMetaSectie.KnopActies);
            HtmlHelper.AddTekst(cap1, " zijn de applicatie-generieke acties.");
            HtmlHelper.AddTekst(cap1, " Dit zijn action strings van het type: ");
            AddLinkToActionStringName(cap1, "AppActies", "AppActies");
            HtmlHelper.AddTekst(cap1, ".", true);
            HtmlHelper.AddTekst(cap1, "Omdat item-acties ALTIJD voor de knop-acties worden uitgevoerd, zijn KnopVervolg-nodes toegevoegd.", true);
            HtmlHelper.AddTekst(cap1, "Hierdoor is het mogelijk item-acties en knop-acties door elkaar in elke gewenste volgorde te laten uitvoeren.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // Toggle knoppen cycle through their status nodes and return to the start knop after
            // the last one.
            HtmlHelper.AddBoldTekst(cap1, "Toggle knoppen", true);
            HtmlHelper.AddTekst(cap1, "Een (standaard) knop wordt een toggle knop als aan de definitie ");
            AddLinkToNode(cap1, "toggle statussen", "ndPopUpImageToggleStatus");
            HtmlHelper.AddTekst(cap1, " worden toegevoegd.", true);
            HtmlHelper.AddTekst(cap1, "Het plaatje en de acties van de knop, definieren de start-knop.", true);
            HtmlHelper.AddTekst(cap1, "De plaatjes en de acties van de status-nodes, definieren de vervolgknoppen na indrukken.", true);
            HtmlHelper.AddTekst(cap1, "Als de laatste status bereikt is, wordt teruggegaan naar de startknop.", true);
            HtmlHelper.AddLineBreak(cap1);

            // KnopID lets one toggle knop drive another. The PlaatsTrigger sample below uses the
            // same KnopID to select which knop is pressed.
            HtmlHelper.AddTekst(cap1, "Merk op: m.b.v. het ");
            AddLinkToAttribuut(cap1, "knop id", "ndPopUpImageKnop", "KnopID");
            HtmlHelper.AddTekst(cap1, " kan de ene (toggle) knop de andere toggle knop aansturen.", true);
            HtmlHelper.AddTekst(cap1, "Dit is o.a. interessant voor het zichtbaar/onzichtbaar maken van plaatjes of het weergeven van statussen.", true);
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);

            // The PlaatsTriggers paragraph covers triggers that fire only after a manual move of
            // the image and a positive place evaluation.
            StartPopUpImageParagraaf(cap1, enumMetaPopUpImageParagraaf.PlaatsTriggers);

            HtmlHelper.AddTekst(cap1, "Aan PopUpImages kunnen 1 of meer plaatstriggers toegevoegd worden.", true);
            HtmlHelper.AddTekst(cap1, "Een plaatstrigger definieert het (voorwaardelijk) indrukken van een knop na een HANDMATIGE verplaatsing van de PopUpImage.", true);
            HtmlHelper.AddTekst(cap1, "Een plaatstrigger gaat alleen af als de plaats-evaluatie positief is.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Een plaatstrigger definieert dus een evaluatie van de (nieuwe) plaats van de PopUpImage tegen in de trigger-definitie opgegeven referentie waarden.", true);
            HtmlHelper.AddTekst(cap1, "Is deze evaluatie positief, dan wordt de knop 'ingedrukt' waarvan de KnopID is opgegeven in de triggerdefinitie.", true);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Dit zijn de definitie mogelijkheden voor de plaatstriggers:", true);
            HtmlHelper.AddLineBreak(cap1);

            // Quick list of the PopUpImagePlaatsTrigger action string, read from appInfo, with the
            // same argument pattern as the animation list.
            WriteQuickListActionString(cap1, "PopUpImagePlaatsTrigger", 1, appInfo);
            HtmlHelper.AddLineBreak(cap1);

            HtmlHelper.AddTekst(cap1, "Merk op: een plaatstrigger koppelt een gebied (plaats) aan een knop waarvan de logica uitgevoerd moet worden.", true);
            HtmlHelper.AddLineBreak(cap1);

            // This last box is filled with HtmlHelper.AddCode instead of VbCode, and the literal
            // is passed directly. Boven(384,boven) and Onder(384,onder) name the KnopIDs boven and
            // onder. Those knoppen's animations move the image to y 192 and 576, a quarter and
            // three quarters of the 768 screen height, with 384 as the midline.
            XmlElement vb5 = HtmlHelper.VbStart(cap1);
            HtmlHelper.VbTitle(vb5, "Voorbeeld: PopUpImage sleepbaar tussen twee vaste punten.");
            HtmlHelper.AddCode(vb5, @"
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
            // These closing breaks go to cap1 after the final box. parentHoofdStuk itself is
            // touched only by the AddDiv call at the start.
            HtmlHelper.AddLineBreak(cap1);
            HtmlHelper.AddLineBreak(cap1);
        }
    }
}
