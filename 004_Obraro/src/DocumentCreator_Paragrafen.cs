/*
 * Builds two help sections and the level-end paragraph headings of the app's HTML documentation as
 * XML nodes; each Write method adds a div under the node it is given and fills it through
 * HtmlHelper calls. The order of the calls sets the order of the text, so moving a call moves its
 * text on the page. WriteSectieInterneMaat explains the InterneMaat datatype with a fixed worked
 * table and then lists the config attributes of that type. WriteSectieInvoerPad describes the
 * input pad, dumps the structure of the first config node named InvoerPad, and adds a
 * control-character table, an action-string table and a fixed XML sample. GetParTitle,
 * WriteLevelEindeInhoud and StartParagraaf build the same "10.n title" text and the same anchor
 * for each enumMetaParLevelEinde value, so each contents link lands on its heading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Obraro
{
  public static partial class DocumentCreator
  {

    //--------------------------------------------
    private static void WriteSectieInterneMaat(XmlNode parentHoofdStuk, MetaAppInfo appInfo)
    {
      // Everything in this section goes into this one div under the chapter node; the example
      // block and the attribute list below are nested inside it too.
      XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
      // Sentences are built from pieces: leading text, then a link, then closing text, and only
      // the closing piece passes true.
      HtmlHelper.AddTekst(div, "De afmetingen en positie van sub-componenten worden interne maten genoemd.", true);

      HtmlHelper.AddTekst(div, "M.b.v. de ");
      // Links to the section chosen by enumMetaSectie.TekenBreedte rather than to a datatype,
      // since the drawing width is explained in its own section.
      AddLinkToSectie(div, "tekenbreedte", enumMetaSectie.TekenBreedte);
      HtmlHelper.AddTekst(div, " en de verhoudingen van de container, kun je elke interne maat - lees: coordinaat of afmeting - berekenen.", true);
      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddTekst(div, "Voor attributen met het datatype ");
      // Datatype links use the enumAttType value as target and the string only as visible text, so
      // the same target can appear under different wording, as in the note further down.
      AddLinkToDataType(div, "InterneMaat", enumAttType.InterneMaat);
      HtmlHelper.AddTekst(div, " is het mogelijk om een berekening op basis van tekenbreedte te vermijden.", true);
      HtmlHelper.AddTekst(div, "De truuk is om afmetingen en coordinaten uit te drukken in percentages van de containerbreedte W en de containerhoogte H.", true);
      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddTekst(div, "Deze aanpak is identiek aan het gebruik van de symbolen H en W in ");
      AddLinkToDataType(div, "scherm-afmetingen", enumAttType.Size);
      HtmlHelper.AddTekst(div, " en ");
      AddLinkToDataType(div, "scherm-coordinaten", enumAttType.Coordinaat);
      HtmlHelper.AddTekst(div, ".", true);        
      HtmlHelper.AddTekst(div, "Alleen is bij interne maten het gebruik van de punt-komma (;) als sommatie teken toegevoegd.", true);

      HtmlHelper.AddLineBreak(div);


      HtmlHelper.AddTekst(div, "Bij scherm-coordinaten wordt gewerkt met CenterX, CenterY, DeltaX, DeltaY.", true);
      HtmlHelper.AddTekst(div, "Dit geeft tal van mogelijkheden voor het definieren van marges.", true);
      HtmlHelper.AddTekst(div, "Bij interne-coordinaten (en afmetingen) wordt niet gewerkt met een extra attribuut, maar met een sommatie binnen hetzelfde attribuut.", true);

      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddTekst(div, "Hierdoor wordt het mogelijk om in 1 attribuut de volgende expressie-typen te mengen:", true);
      // AddTab with level 1 indents each bullet line; the bullet marker is part of the text
      // itself.
      AddTab(div, 1);
      HtmlHelper.AddTekst(div, "*) Een absolute waarde.", true);
      AddTab(div, 1);
      HtmlHelper.AddTekst(div, "*) Een relatieve breedte.", true);
      AddTab(div, 1);
      HtmlHelper.AddTekst(div, "*) Een relatieve hoogte.", true);
      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddTekst(div, "Onderstaande tabel illustreert dit:", true);

      HtmlHelper.AddLineBreak(div);



      // VbStart returns the example container; the title, explanatory text and table go into
      // voorbeeld, and writing goes back to div once the table is done.
      XmlElement voorbeeld = HtmlHelper.VbStart(div);
      HtmlHelper.VbTitle(voorbeeld, "Voorbeeld.");

      // These inputs drive every number in the table: drawing width 400 with a height to width
      // ratio of 3:4 gives H = 300, and the config width 600 gives a scale of 600 / 400 = 1.5.
      HtmlHelper.AddTekst(voorbeeld, "Stel de tekenbreedte is 400 en de container heeft een hoogte:breedte verhouding van 3:4.", true);
      HtmlHelper.AddTekst(voorbeeld, "Verder is in de config een containerbreedte gedefinieerd van 600 is.", true);
      HtmlHelper.AddTekst(voorbeeld, "De app wordt uitgevoerd op scherm met resolutie 1920X1080 scherm.", true);
      HtmlHelper.AddLineBreak(voorbeeld);


      HtmlHelper.AddTekst(voorbeeld, "Op basis hiervan kunnen de maten berekend worden waarop het control getekend wordt: Zie kolom 'creatie'.", true);

      HtmlHelper.AddTekst(voorbeeld, "Na tekenen wordt deze maat geschaald, naar de configuratie breedte van het parent control. Zie kolom 'config'.", true);

      // The screen factor matches the table, with 843,75 / 600 = 1.40625; the table values
      // themselves are literal strings, so changing any input here means recomputing all three
      // numeric columns by hand.
      HtmlHelper.AddTekst(voorbeeld, "Hier gaat vervolgens een schaling overheen van Fs = 1,40625 i.v.m. de schaling naar de juiste schermresolutie. Zie kolom 'scherm'.", true);


      //Table met voorbeelden.
      XmlElement tab = HtmlHelper.TabStart(voorbeeld);
      // Header row with five columns; every TabValueRij array below must keep five entries in this
      // order: expression, creation, config, screen, explanation.
      XmlElement row = HtmlHelper.TabRij(tab);

      XmlElement hdV = HtmlHelper.TabHd(row, "Voorbeeld");
      XmlElement hdC = HtmlHelper.TabHd(row, "Creatie");
      XmlElement hdG = HtmlHelper.TabHd(row, "Config");
      XmlElement hdS = HtmlHelper.TabHd(row, "Scherm");
      XmlElement hdT = HtmlHelper.TabHd(row, "Toelichting");


      // W row: 400 at creation, times 1.5 gives 600 in config, times 1.40625 gives 843,75 on
      // screen; decimals use the Dutch comma.
      HtmlHelper.TabValueRij(tab, new string[] { "W", "400", "600", "843,75", "Breedte van de parent container." });
      // H row: 400 × 3/4 = 300, then 300 × 1.5 = 450, then 450 × 1.40625 = 632,8125, shown as
      // 632,81.
      HtmlHelper.TabValueRij(tab, new string[] { "H", "300", "450", "632,81", "Hoogte van de parent container." });
      // 80W: 0.8 × 400 = 320, then 480, then 480 × 1.40625 = 675 exactly.
      HtmlHelper.TabValueRij(tab, new string[] { "80W", "320", "480", "675", "80% van de breedte van de parent container." });
      // 20H: 0.2 × 300 = 60, then 90, then 90 × 1.40625 = 126,5625, shown as 126,56.
      HtmlHelper.TabValueRij(tab, new string[] { "20H", "60", "90", "126,56", "20% van de hoogte van de parent container." });
      // The semicolon adds terms: 100W;-20 is 400 − 20 = 380 at creation. The constant applies at
      // creation size, so it scales with the rest: 380 × 1.5 = 570, then 570 × 1.40625 = 801,5625.
      HtmlHelper.TabValueRij(tab, new string[] { "100W;-20", "380", "570", "801,56", "Breedte van de parent container min een constante marge van 20." });
      // Three mixed terms: 80W = 320, −20H = −60 and +4 add up to 264; 264 × 1.5 = 396, and 396 ×
      // 1.40625 = 556,875, shown as 556,87.
      HtmlHelper.TabValueRij(tab, new string[] { "80W;-20H;4", "264", "396", "556,87", "80% van de breedte van de parent container, min 20% van de hoogte van de parent container, plus een constante marge van 4." });



      // From here on text goes into div again, after the example block.
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);

      // The note sets this datatype apart from screen coordinates and sizes, so the scheme above
      // is not read as applying to them.
      HtmlHelper.AddBoldItalicTekst(div, "Let op:", true);

      HtmlHelper.AddTekst(div, "Deze beschrijving is alleen van toepassing op attributen van het type ");
      AddLinkToDataType(div, "InterneMaat", enumAttType.InterneMaat);
      HtmlHelper.AddTekst(div, ".", true);

      HtmlHelper.AddTekst(div, "Bij ");
      AddLinkToDataType(div, "schermcoordinaten", enumAttType.Coordinaat);
      HtmlHelper.AddTekst(div, " en ");
      AddLinkToDataType(div, "schermafmetingen", enumAttType.Size);
      HtmlHelper.AddTekst(div, " is de systematiek hetzelfde, maar de uitwerking verschillend:", true);

      HtmlHelper.AddTekst(div, "*) Op schermniveau is sprake van 3 schalingen (x-coordinaten, y-coordinaten en size) in plaats van 1.", true);
      HtmlHelper.AddTekst(div, "*) Op schermniveau kan de sommatie m.b.v. de punt-komma-notatie (nog) niet gebruikt worden.", true);

      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);


      //Attributen.
      List<MetaAtribNode> attList = new List<MetaAtribNode>();
      // The list starts empty and is filled by LeesAttribsFromDataType from the config root for
      // the InterneMaat type; WriteUseLocaties then writes out whatever it holds.
      LeesAttribsFromDataType(attList, appInfo.ConfigRoot, enumAttType.InterneMaat);

      // The game's WerkNaam from appInfo is placed into the lead-in sentence, so the list reads as
      // specific to this app.
      HtmlHelper.AddTekst(div, "Bij het spel " + appInfo.WerkNaam + " zijn de volgende attributen van het datatype " + Lib.Kootjes("InterneMaat") + ":", true);
      WriteUseLocaties(div, attList);

      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
    }



    //--------------------------------------------
    private static void WriteSectieInvoerPad(XmlNode parentHoofdStuk, MetaAppInfo appInfo)
    {
      // Same layout as the other section: one div under the chapter node holds every paragraph,
      // table and example below.
      XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

      // Only the first node named InvoerPad is used; when the config has none, invoerPad is null
      // and is still passed to the structure dump below.
      List<MetaConfigNode> nodes = appInfo.GetNodesFromName("InvoerPad");
      MetaConfigNode invoerPad = nodes.FirstOrDefault();


      HtmlHelper.AddBoldTekst(div, "Inleiding", true);

      HtmlHelper.AddTekst(div, "Een ");
      // The second argument is the anchor id of a node's section, written as "nd" plus the node
      // name; these ids recur throughout the method, so renaming a node section means updating
      // each such string.
      AddLinkToNode(div, "invoerpad", "ndInvoerPad");
      HtmlHelper.AddTekst(div, " dient voor het maken van toetsenborden, keuze-lijsten, invoer-formulieren en dergelijke.", true);
      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddTekst(div, "Een invoerpad bestaat uit: ", true);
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



      // Writes the XML structure of the chosen config node starting at level 1; the two nulls are
      // passed as the remaining arguments, and the result follows the config rather than fixed
      // text.
      DoWriteNodeToStructure(div, invoerPad, 1, null, null);
      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddBoldTekst(div, "Displays.", true);


      // The two display kinds are linked to separate node sections, ndDisplayInvoer and
      // ndDisplayTeller, while the rest of the section speaks only about input displays.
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



      HtmlHelper.AddTekst(div, "Score-displays zijn toegevoegd voor de toepassing: 'toetsenbord voor naam-invoer voor een scorelijst'.", true);
      HtmlHelper.AddTekst(div, "Als deze aanwezig zijn, wordt de waarde(score) van de voorwerpteller getoond.", true);
      HtmlHelper.AddTekst(div, "Wat ontwerp betreft past deze display niet binnen de generieke opzet van het invoerpad.", true);
      HtmlHelper.AddTekst(div, "Score displays worden hier verder buiten beschouwing gelaten: Met een display wordt altijd een invoer display bedoeld.", true);
      HtmlHelper.AddLineBreak(div);


      HtmlHelper.AddTekst(div, "Een invoer display toont de invoer.", true);
      HtmlHelper.AddTekst(div, "Een invoer display is als een invoerveld op een formulier.", true);
      HtmlHelper.AddLineBreak(div);





      HtmlHelper.AddBoldTekst(div, "Toetsen", true);
      HtmlHelper.AddTekst(div, "De invoer gebeurt door middel van toetsen.", true);


      HtmlHelper.AddTekst(div, "Een toets is een ");
      // Attribute links take the visible text, the node anchor id and the attribute name, so the
      // target is the attribute entry inside that node's section.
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
      // Describes the two key roles that later paragraphs tie to the Value and Commando
      // attributes.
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





      // Starts the key-input part, which covers the Value attribute, its control characters and
      // the newer Commando attribute in that order.
      HtmlHelper.AddBoldTekst(div, "Toets invoer.", true);
      HtmlHelper.AddTekst(div, "Elke toets heeft naast een afbeelding met eventueel een tekst ook een ");
      AddLinkToAttribuut(div, "Value", "ndToets", "Value");
      HtmlHelper.AddTekst(div, ".", true);

      HtmlHelper.AddTekst(div, "Dit is de waarde die ingevoerd wordt door de toets aan te slaan / op de toets te drukken.", true);
      // ReSharper disable once CommentTypo
      HtmlHelper.AddTekst(div, "Deze waarde kan uit meerdere karakters kan bestaan.", true);
      HtmlHelper.AddTekst(div, "Hierdoor kan een invoerpad gebruikt worden om bijvoorbeeld een keuzelijst te maken.", true);
      HtmlHelper.AddLineBreak(div);



      HtmlHelper.AddTekst(div, "Het value attribuut kan ook gevuld worden met stuurkarakters:", true);

      HtmlHelper.AddLineBreak(div);
      // Adds the table of the four control characters directly into div between the surrounding
      // line breaks.
      WriteInvoerPadStuurKarakters(div);
      HtmlHelper.AddLineBreak(div);

      // The deprecation warning is drawn in red with AddColorTekst so it stands out from the plain
      // text around it.
      HtmlHelper.AddColorTekst(div, "Let op: deze stuurkarakters in het value object zijn obsolete.", "red", true);

      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddTekst(div, "Dezelfde (en meer) functionaliteit kan gerealiseerd worden met het in versie 4.2 toegevoegde ");
      AddLinkToAttribuut(div, "Commando-attribuut", "ndToets", "Commando");
      HtmlHelper.AddTekst(div, ".", true);

      // ReSharper disable once CommentTypo
      HtmlHelper.AddTekst(div, "Het datatype van dit attribuut is een actionstring. M.b.v. een pipe kunnen commando's samengevoegd worden.", true);
      HtmlHelper.AddLineBreak(div);

      // Writes an action-string table for the Commando attribute, passing InvoerPadToetsCommando
      // and appInfo along to WriteQuickTableActionString.
      WriteQuickTableActionString(div, "Commando", "InvoerPadToetsCommando", appInfo);


      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddBoldTekst(div, "Groeperen van toetsen.", true);
      HtmlHelper.AddTekst(div, "Toetsen kunnen gegroepeerd worden m.b.v. ");
      AddLinkToNode(div, "toetsen-nodes", "ndToetsen");
      HtmlHelper.AddTekst(div, ".", true);


      HtmlHelper.AddTekst(div, "Let op: groeperen is niet noodzakelijk. Toetsen kunnen OOK rechtstreeks onder de invoerpad-node gehangen worden.", true);
      HtmlHelper.AddLineBreak(div);

      HtmlHelper.AddTekst(div, "Groeperen kan gedaan worden om twee redenen: ", true);
      HtmlHelper.AddTekst(div, "1) Een groep toetsen als geheel schalen en verplaatsen (over het invoerpad).", true);
      // The second reason refers to default values written with the underscore construction, as
      // Toets_Breedte and Toets_Orientatie on the InvoerPad node in the sample below.
      HtmlHelper.AddTekst(div, "2) Defaultwaarden m.b.v. de underscore-constructie. Denk bijvoorbeeld aan standaard achtergrond plaatje van de toets, tekstopmaak, of shift nummer.", true);
      HtmlHelper.AddLineBreak(div);




      HtmlHelper.AddBoldTekst(div, "Actieve display.", true);
      HtmlHelper.AddTekst(div, "In geval van meerdere INVOER-displays is er altijd een de actieve.", true);
      HtmlHelper.AddTekst(div, "Deze wordt gemarkeerd door het actieve-display-plaatje dat gedefinieerd wordt door het attribuut: ");
      // Links to the ActieveInvoerPlaatje attribute of the ndInvoerPad section, which holds the
      // marker image for the active display.
      AddLinkToAttribuut(div, "ActieveInvoerPlaatje", "ndInvoerPad", "ActieveInvoerPlaatje");
      HtmlHelper.AddTekst(div, ".", true);

      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddTekst(div, "Er zijn twee manieren om een invoerdisplay actief te maken: ", true);
      HtmlHelper.AddTekst(div, "*) De gebruiker raakt het display aan.", true);
      HtmlHelper.AddTekst(div, "*) De gebruiker drukt op een toets met een tab-commando.", true);
      HtmlHelper.AddLineBreak(div);







      HtmlHelper.AddBoldTekst(div, "Shift mode", true);

      // The shift text links three attributes across three node sections: MaxShift on the pad,
      // ShiftNr on a key and DefaultShiftIndex on an input display.
      HtmlHelper.AddTekst(div, "De shift mode is een integer tussen 0 en de gedefinieerde ");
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
      // Puts a Windows-style path into the text, joining the directory description from
      // GetRootDefinedDirOms with the file name constant by a backslash.
      HtmlHelper.AddTekst(div, "Tot versie 4.2 stond de configuratie van het toetsenbord in de file: " + GetRootDefinedDirOms("InvoerPad") + "\\" + DefInvoerPad.cFileInvoerPadXml, true);
      HtmlHelper.AddTekst(div, "Om aan te sluiten bij de definities van geluiden, spelbellen, etc. is vanaf versie 4.2 de definitie van het invoerpad opgenomen in de config.", true);
      HtmlHelper.AddTekst(div, "Merk op: de structuur is helemaal dezelfde gebleven waardoor overzetten een kwestie is van 'cut-and-paste'.", true);
      HtmlHelper.AddLineBreak(div);






      // Second example block, holding a fixed keyboard sample instead of a table.
      XmlElement voorbeeld = HtmlHelper.VbStart(div);
      HtmlHelper.VbTitle(voorbeeld, "Voorbeeld: Toetsenbord");

      // Verbatim string in which doubled quotes become single quotes in the output; the sample is
      // literal text and does not follow changes in the config.
      HtmlHelper.VbCode(voorbeeld, @"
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








      // Two closing breaks keep space before whatever the caller writes after this section.
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
    }

    //--------
    private static void WriteInvoerPadStuurKarakters(XmlNode parent)
    {
      // Builds a two-column table: a header row, then one row per control character.
      XmlElement table = HtmlHelper.AddTable(parent);
      XmlElement header = HtmlHelper.AddTableRow(table);

      HtmlHelper.AddTableHeader(header, "Stuur karakter:");
      HtmlHelper.AddTableHeader(header, "Uitleg:");

      // Each row goes through AddTekstControlTekenRegel with the character name and its
      // explanation; the rows appear in call order.
      AddTekstControlTekenRegel(table, "backspace", "Wis 1 karakter.");
      AddTekstControlTekenRegel(table, "shift", "Ga naar volgende shiftgroep. Als de huidige de laatste is, ga dan naar de eerste.");
      AddTekstControlTekenRegel(table, "tab", "Ga naar volgende actieve display. Als de huidige de laatste is, ga dan naar de eerste.");
      AddTekstControlTekenRegel(table, "return", "Als alle displays een correct zijn ingevuld (d.w.z. er is voldaan aan minimum lengte), accepteer dan de invoer.");
    }

    //-------------------
    private static string GetParTitle(enumMetaParLevelEinde par)
    {
      // Three values get a title; any other enumMetaParLevelEinde value falls through and gets the
      // empty string.
      string s = string.Empty;
      if (par == enumMetaParLevelEinde.NatuurlijkEinde) s = "Natuurlijk leveleinde.";
      else if (par == enumMetaParLevelEinde.KnopActie) s = "Leveleinde door knopactie.";
      else if (par == enumMetaParLevelEinde.ConfigDefintie) s = "Geconfigureerd leveleinde.";
      return s;
    }

    //-------------------
    private static void WriteLevelEindeInhoud(XmlElement div)
    {
      HtmlHelper.AddLineBreak(div);
      // Enum.GetValues lists the members in order of their underlying value, so the contents
      // entries come out in numeric order.
      foreach (enumMetaParLevelEinde b in Enum.GetValues(typeof(enumMetaParLevelEinde)))
      {
        // The element returned by AddTab at indent level 3 acts as the line container, so the link
        // and its break go inside it rather than straight into div.
        XmlElement line = AddTab(div, 3);
        string anchor = GetAnchorParagraaf(b);
        // Adding 10 to "." gives the string "10.", so a member with value 0 gets "10.1 Natuurlijk
        // leveleinde." when it is NatuurlijkEinde; the chapter number 10 is also written in
        // StartParagraaf, and both must change together.
        string title = 10 + "." + ((int)b + 1) + " " + GetParTitle(b);
        // Links to the anchor from GetAnchorParagraaf, the same one StartParagraaf places before
        // the heading.
        HtmlHelper.AddAncherLink(line, anchor, title);
        HtmlHelper.AddLineBreak(line);
      }
    }


    //-------------------------
    private static void StartParagraaf(XmlNode parent, enumMetaParLevelEinde paragraaf)
    {
      // Anchor and title come from the same helpers that WriteLevelEindeInhoud uses, which keeps
      // the contents links and the headings matched.
      string a = GetAnchorParagraaf(paragraaf);
      string t = GetParTitle(paragraaf);
      // Same numbering as in the contents list: "10." followed by the enum value plus one, then
      // the title.
      string titel = 10 + "." + ((int)paragraaf + 1) + " " + t;
      // The anchor point is placed before the H3 heading, so a contents link jumps to the top of
      // the heading.
      HtmlHelper.AddAncherPoint(parent, a);
      HtmlHelper.AddHeaderTekst(parent, "H3", titel);
    }
  }
}
