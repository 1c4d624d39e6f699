/*
 * Builds the help text on level endings and level phases as XML nodes appended under a parent
 * node. WriteSectieLevelEinde fills one div with fixed explanations, links to other sections,
 * paragraphs, examples and nodes, and config samples shown as literal code blocks. From appInfo it
 * uses only the nodes named "LevelEinde", which it hands to WriteDefinitieLocaties.
 * WriteSectieLevelFasen writes a phase table, then has WriteSpelFaseTabel and
 * WriteHoofdGeluidTabel each append a three-column table to the same div. Output order follows
 * call order exactly, so moving a call moves that block in the page.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Voorziet een LevelEinde
        /// </summary>
        /// <param name="parent">Het Xml document</param>
        /// <param name="appInfo">Object met applicatie informatie.</param>
        private static void WriteSectieLevelEinde(XmlNode parent, MetaAppInfo appInfo)
        {
            // Every later call in this method writes into this div or into an example block inside
            // it, so the whole section stays one block under parent.
            XmlElement div = HtmlHelper.AddDiv(parent);
            // These are fetched at the start but used only when the definition locations are
            // written further down. The name "LevelEinde" is the same node name that the node
            // links in this method use.
            List<MetaConfigNode> nodes = appInfo.GetNodesFromName("LevelEinde");
            HtmlHelper.AddLineBreak(div);

            // A sentence with an inline link is built from three calls in order: text without the
            // flag, the link, then the rest of the sentence with the flag.
            HtmlHelper.AddTekst(div, "Het level-einde is het einde van de ");
            AddLinkToSectie(div, "spelfase", enumMetaSectie.LevelFasen);
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Na het voltooien van een level moet de speler vaak het resultaat bekijken.", true);
            HtmlHelper.AddTekst(div, "Daarom worden level-einde en level-overgang vaak gescheiden door de wachtfase.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Het leveleinde kan op verschillende manieren bereikt (getriggerd) worden:", true);
            // Each bullet line is indented one level before its "*)" marker. The three bullets
            // below link to the paragraphs this method starts later.
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Bij spelen wordt ");
            // NatuurlijkEinde, KnopActie and ConfigDefintie are the same enum values passed to
            // StartParagraaf below, so these links point to anchors inside this section. The
            // spelling ConfigDefintie must match the enum member exactly.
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
            // Opens the paragraph that the first bullet links to. The heading comes from the enum
            // value, not from text here.
            StartParagraaf(div, enumMetaParLevelEinde.NatuurlijkEinde);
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
            // Two line breaks come before each new paragraph to separate it visibly from the one
            // before.
            StartParagraaf(div, enumMetaParLevelEinde.KnopActie);
            HtmlHelper.AddTekst(div, "M.b.v. een ");
            AddLinkToSectie(div, "knopactie", enumMetaSectie.KnopActies);
            HtmlHelper.AddTekst(div, " kan een level-einde getriggerd, of door de gebruiker 'geforceerd' worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Hierbij moet het keyword ");
            // nameof keeps the keyword text tied to the enum member, so renaming EindeLevel
            // updates this page. The same name is passed both as the shown text and as the last
            // argument.
            AddLinkToActionStringKeyWord(div, nameof(enumAppActie.EindeLevel), "AppActies", nameof(enumAppActie.EindeLevel));
            HtmlHelper.AddTekst(div, " gebruikt worden.", true);
            HtmlHelper.AddLineBreak(div);
            // Links to the AftelKlokViaLayout example, which this method does not write itself.
            AddLinkToVoorbeeld(div, "Hier", enumMetaVoorbeeld.AftelKlokViaLayout);
            HtmlHelper.AddTekst(div, " staat een uitgebreid voorbeeld van een level-einde geinitieerd door een aftelklok.", true);
            HtmlHelper.AddTekst(div, "Merk op: de knopactie zit in dit voorbeeld verstopt (lees: is impliciet gedefinieerd) achter het layout-attribuut.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            StartParagraaf(div, enumMetaParLevelEinde.ConfigDefintie);
            HtmlHelper.AddTekst(div, "Leveleinden kunnen ook toegevoegd worden m.b.v. de node: ");
            // The pair "LevelEinde" and "ndLevelEinde" is passed again in the 30-second example,
            // so both links lead to the same node description.
            AddLinkToNode(div, "LevelEinde", "ndLevelEinde");
            HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Merk op: deze level-einden zijn altijd op SPEL-tellers ");
            AddLinkToSectie(div, "speltellers", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(div, " gebaseerd.", true);
            HtmlHelper.AddTekst(div, "Of een level-einde is bereikt volgt uit de evaluatie van een spelteller tegen een grenswaarde.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Een spelteller kan meerdere tellers (lees: tellerID's) definieren door de toevoeging van een code en/of volgnummer.", true);
            HtmlHelper.AddTekst(div, "Als dit het geval is bij de in het level-einde gedefinieerde spelteller, dan worden deze allemaal individueel vergeleken met de grenswaarde.", true);
            HtmlHelper.AddTekst(div, "Bij minimaal een overschreiding / positieve evaluatie is een level-einde bereikt.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Leveleinden kunnen alleen op sectie-niveau in de config tree gedefinieerd worden: ");
            HtmlHelper.AddLineBreak(div);
            // Uses the nodes fetched at the start to list where in the config tree a LevelEinde
            // node may appear.
            WriteDefinitieLocaties(div, nodes);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            // StartVoorbeeld returns the container for this example. Everything up to the second
            // code block goes into that container instead of div.
            XmlElement vbLevelEindeNaXSec = StartVoorbeeld(div, enumMetaVoorbeeld.LevelEindeNaXSec);
            HtmlHelper.VbTitle(vbLevelEindeNaXSec, "Voorbeeld: Leveleinde na 30 seconden.");
            HtmlHelper.AddLineBreak(vbLevelEindeNaXSec);

            HtmlHelper.AddTekst(vbLevelEindeNaXSec, "Stap 1) Maak een ");
            AddLinkToSectie(vbLevelEindeNaXSec, "SpelTeller", enumMetaSectie.SpelTellers);
            HtmlHelper.AddTekst(vbLevelEindeNaXSec, " gekoppeld aan een systeemteller:", true);
            // In a verbatim string, doubled quotes stand for one quote. The leading newline and
            // indentation are part of the text passed to VbCode.
            HtmlHelper.VbCode(vbLevelEindeNaXSec, @"
        <SpelTeller BasisID=""levelduur"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec""/>
                ");
            HtmlHelper.AddTekst(vbLevelEindeNaXSec, "Stap 2) Maak een ");
            AddLinkToNode(vbLevelEindeNaXSec, "LevelEinde", "ndLevelEinde");
            HtmlHelper.AddTekst(vbLevelEindeNaXSec, " met grenswaarde = 30.", true);
            // Worked case: the SpelTeller from step 1 follows TijdVerstrekenInSec, and GrensWaarde
            // 30 is the threshold it is compared to. This is what the title means by an ending
            // after 30 seconds.
            HtmlHelper.VbCode(vbLevelEindeNaXSec, @"
        <LevelEinden>
            <LevelEinde SpelTellerBasisID=""levelduur"" GrensWaarde=""30""/>
        </LevelEinden>
                ");
            // Output returns to div here, so the line breaks fall outside the example block.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);
            // The example anchor is placed before the paragraph start, so links to
            // GraaiSpelLevelEinde and to VoorbeeldGraaiSpel both land at this spot.
            AddVoorbeeldAnchor(div, enumMetaVoorbeeld.GraaiSpelLevelEinde);
            StartParagraaf(div, enumMetaParLevelEinde.VoorbeeldGraaiSpel);

            HtmlHelper.AddTekst(div, "Het volgende voorbeeld komt uit het GraaiSpel.", true);
            HtmlHelper.AddTekst(div, "Voor het GraaiSpel is de 'best practice' voor het definieren van leveleinden in de loop van de tijd sterk gewijzigd.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Oplossing 1", true);

            HtmlHelper.AddTekst(div, "Deze oplossing was tot de introductie van de LevelEinde-nodes de gangbare oplossing.", true);
            HtmlHelper.AddTekst(div, "Nu wordt oplossing 1 afgeraden, omdat het gebruik van ");
            // The link text says SpelTellerIDs, but the target is the SysteemWaarden section.
            AddLinkToSectie(div, "SpelTellerIDs", enumMetaSectie.SysteemWaarden);
            HtmlHelper.AddTekst(div, " afgeraden wordt.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Merk op: in deze opzet moet voor elke speler een voorwerp gedefinieerd worden.", true);
            HtmlHelper.AddLineBreak(div);

            // VbStart takes no example id, unlike StartVoorbeeld above. The three solution blocks
            // rely on the anchor set just before the paragraph.
            XmlElement vbLevelEindeOplossing1 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbLevelEindeOplossing1, "Oplossing 1: LevelEinde m.b.v. voorwerpen en een SysteemTeller-ID.");
            HtmlHelper.AddLineBreak(vbLevelEindeOplossing1);
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing1, "Voorwerpen:", true);
            // The two Voorwerp lines differ only in CenterX (256 and 768) and TellerSoort
            // (SpelerScore1 and SpelerScore2): one item per player, as the preceding remark says.
            // Each also carries EindeLevel in its KnopActie.
            HtmlHelper.VbCode(vbLevelEindeOplossing1, @"
    <Voorwerp Plaatje=""trans.png"" PlaatjesDir=""Scores"" TellerMax=""10"" CenterX=""256"" CenterY=""768"" DeltaX=""0"" DeltaY=""-176""  Breedte=""96"" Hoogte=""64"" Orientatie=""0"" Omlooptijd=""0"" LaagIndex=""0"" IsTeller=""True"" TellerPrefix=""d"" TellerSoort=""SpelerScore1"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel|StartVoorwerpBellen(gsb_vw_bel)"" VariantAfhankelijkheid=""Onafhankelijk""/>
    <Voorwerp Plaatje=""trans.png"" PlaatjesDir=""Scores"" TellerMax=""10"" CenterX=""768"" CenterY=""768"" DeltaX=""0"" DeltaY=""-176""  Breedte=""96"" Hoogte=""64"" Orientatie=""0"" Omlooptijd=""0"" LaagIndex=""0"" IsTeller=""True"" TellerPrefix=""d"" TellerSoort=""SpelerScore2"" KnopTrigger=""tellerrespons"" KnopActie=""EindeLevel|StartVoorwerpBellen(gsb_vw_bel)"" VariantAfhankelijkheid=""Onafhankelijk""/>
");
            // Both calls form one sentence; only the second one ends the line.
            HtmlHelper.AddTekst(vbLevelEindeOplossing1, "M.b.v. de SysteemTeller-IDs");
            HtmlHelper.AddTekst(vbLevelEindeOplossing1, " (SpelerScore1, SpelerScore2) wordt op basis van de spelerscore een level-einde gedefinieerd.", true);
            // nameof ties the attribute name in this sentence to the VoorwerpDef property, so a
            // rename of TellerMax shows up here as well.
            HtmlHelper.AddTekst(vbLevelEindeOplossing1, "M.b.v. het attribuut " + Lib.Kootjes(nameof(VoorwerpDef.TellerMax)) + " wordt de eindscore op de waarde 10 ingesteld.", true);
            // Output returns to div after the last line of the first solution.
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Oplossing 2", true);

            HtmlHelper.AddTekst(div, "Bij dit alternatief wordt het level-einde gedefinieerd op basis van een spelteller.", true);
            HtmlHelper.AddTekst(div, "Hierbij wordt standaard ");
            // Links back to the ConfigDefintie paragraph of this section, so solution 2 points to
            // the standard approach described above.
            AddLinkToParagraaf(div, "LevelEinde", enumMetaParLevelEinde.ConfigDefintie);
            HtmlHelper.AddTekst(div, "  aanpak/systematiek gevolgd.", true);
            HtmlHelper.AddTekst(div, "Merk op: In tegenstelling tot oplossing 1 is het aantal spelers niet van invloed op de 'omvang' van de level-einde definitie.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vbLevelEindeOplossing2 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbLevelEindeOplossing2, "Oplossing 2: Standaard LevelEinde definitie.");
            HtmlHelper.AddLineBreak(vbLevelEindeOplossing2);
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing2, "SpelTeller:", true);
            // One SpelTeller with GroepNaam Speler replaces the per-player items of solution 1.
            // The LevelEinde below refers to it through BasisID "spelerpunten".
            HtmlHelper.VbCode(vbLevelEindeOplossing2, @"
    <SpelTeller BasisID=""spelerpunten"" Event=""Score"" GroepNaam=""Speler"" />
");
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing2, "LevelEinde:", true);
            HtmlHelper.VbCode(vbLevelEindeOplossing2, @"
    <LevelEinden>
      <LevelEinde GrensWaarde=""10"" SpelTellerBasisID=""spelerpunten""/>
    </LevelEinden>      
                ");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Oplossing 3", true);
            // Solution 3 repeats solution 2's SpelTeller and LevelEinde and adds the constant and
            // the invisible items for the bell animation.
            HtmlHelper.AddTekst(div, "Oplossing 2 is een uitgeklede versie van oplossing 1. De belanimaties staan er niet meer in.", true);
            HtmlHelper.AddTekst(div, "Onderstaande oplossing 3 doet precies hetzelfde als oplossing 1.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "In deze oplossing zijn de SysteemTellerID's vervangen door SpelTellerID's.", true);
            HtmlHelper.AddTekst(div, "Merk op bij de systeemtellers eindigt de tellerID op 1 (spelerscore1), bij de speltellers eindigt de tellerID op 0 (spelerpunten0).", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De LevelEinde definitie was in oplossing 1 een onderdeel van de voorwerp definitie.", true);
            HtmlHelper.AddTekst(div, "Bij oplossing 3 is deze apart gezet.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De voorwerpen zijn nodig voor de definitie van de bellocatie en beltrigger. ", true);
            HtmlHelper.AddTekst(div, "Merk op: De definitie van deze (onzichtbare) voorwerpen maakt dat bij de winnende speler een belanimatie gestart.", true);
            HtmlHelper.AddTekst(div, "Deze aanpak / techniek kan ook bij veel andere spellen gebruikt worden, waar een teller het speleinde bepaalt.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vbLevelEindeOplossing3 = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbLevelEindeOplossing3, "Oplossing 3: Standaard LevelEinde definitie met eindbellen.");
            HtmlHelper.AddLineBreak(vbLevelEindeOplossing3);
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing3, "Constante:", true);
            // The constant eindscore=10 is referred to as "c|eindscore" both in TellerMax of the
            // items and in GrensWaarde. Changing the single 10 here changes both places, and it
            // keeps the value 10 from solution 1.
            HtmlHelper.VbCode(vbLevelEindeOplossing3, @"
    <Const Key=""eindscore"" Value=""10""/>
");
            HtmlHelper.AddLineBreak(vbLevelEindeOplossing3);
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing3, "SpelTeller:", true);
            HtmlHelper.VbCode(vbLevelEindeOplossing3, @"
    <SpelTeller BasisID=""spelerpunten"" Event=""Score"" GroepNaam=""Speler"" />
");

            HtmlHelper.AddLineBreak(vbLevelEindeOplossing3);
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing3, "Voorwerpen:", true);
            // Four items, spelerpunten0 to spelerpunten3, one per player. Numbering starts at 0,
            // as the text notes. CenterX/CenterY and Orientatie place one item on each side: top
            // (512,0,180), right (1024,384,270), bottom (512,768,0) and left (0,384,90). Their
            // KnopActie only starts the bells; the level ending is in the separate LevelEinde
            // node.
            HtmlHelper.VbCode(vbLevelEindeOplossing3, @"
    <Voorwerp Plaatje=""trans.png"" PlaatjesDir=""Scores"" TellerMax=""c|eindscore"" CenterX=""512"" CenterY=""0"" DeltaX=""0"" DeltaY=""176""     Breedte=""96"" Hoogte=""64"" Orientatie=""180"" Omlooptijd=""0"" LaagIndex=""0"" IsTeller=""True"" TellerPrefix=""d"" TellerSoort=""spelerpunten0"" KnopTrigger=""tellerrespons"" KnopActie=""StartVoorwerpBellen(gsb_vw_bel)"" VariantAfhankelijkheid=""Onafhankelijk""/>
    <Voorwerp Plaatje=""trans.png"" PlaatjesDir=""Scores"" TellerMax=""c|eindscore"" CenterX=""1024"" CenterY=""384"" DeltaX=""-212"" DeltaY=""0"" Breedte=""96"" Hoogte=""64"" Orientatie=""270"" Omlooptijd=""0"" LaagIndex=""0"" IsTeller=""True"" TellerPrefix=""d"" TellerSoort=""spelerpunten1"" KnopTrigger=""tellerrespons"" KnopActie=""StartVoorwerpBellen(gsb_vw_bel)"" VariantAfhankelijkheid=""Onafhankelijk""/>
    <Voorwerp Plaatje=""trans.png"" PlaatjesDir=""Scores"" TellerMax=""c|eindscore"" CenterX=""512"" CenterY=""768"" DeltaX=""0"" DeltaY=""-176""  Breedte=""96"" Hoogte=""64"" Orientatie=""0"" Omlooptijd=""0"" LaagIndex=""0"" IsTeller=""True"" TellerPrefix=""d"" TellerSoort=""spelerpunten2"" KnopTrigger=""tellerrespons"" KnopActie=""StartVoorwerpBellen(gsb_vw_bel)"" VariantAfhankelijkheid=""Onafhankelijk""/>
    <Voorwerp Plaatje=""trans.png"" PlaatjesDir=""Scores"" TellerMax=""c|eindscore"" CenterX=""0"" CenterY=""384"" DeltaX=""212"" DeltaY=""0""     Breedte=""96"" Hoogte=""64"" Orientatie=""90"" Omlooptijd=""0"" LaagIndex=""0"" IsTeller=""True"" TellerPrefix=""d"" TellerSoort=""spelerpunten3"" KnopTrigger=""tellerrespons"" KnopActie=""StartVoorwerpBellen(gsb_vw_bel)"" VariantAfhankelijkheid=""Onafhankelijk""/>
");
            HtmlHelper.AddLineBreak(vbLevelEindeOplossing3);
            HtmlHelper.AddBoldItalicTekst(vbLevelEindeOplossing3, "LevelEinde:", true);
            // GrensWaarde uses the same constant as TellerMax, so reaching the ending and the bell
            // counter's maximum stay at the same value.
            HtmlHelper.VbCode(vbLevelEindeOplossing3, @"
    <LevelEinden>
        <LevelEinde GrensWaarde=""c|eindscore"" SpelTellerBasisID=""spelerpunten""/>
    </LevelEinden>      
                ");
            // These breaks go into div, after the third example block, and close the section.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

        }


        /// <summary>
        /// Voorziet een LevelFasen
        /// </summary>
        /// <param name="parent">Het Xml document</param>
        /// <param name="appInfo">Object met applicatie informatie.</param>
        private static void WriteSectieLevelFasen(XmlNode parent, MetaAppInfo appInfo)
        {
            // This section gets its own div under parent. Both tables written by the helpers below
            // end up inside it.
            XmlElement div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddBoldTekst(div, "Verdeling in fasen.", true);
            HtmlHelper.AddTekst(div, "Ieder level worden de volgende fasen doorlopen: ", true);

            // This two-column table uses the TabHeaderRij/TabValueRij pair and sets no column
            // widths. The four rows follow the order in which the phases run.
            XmlElement spelFaseTabel = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(spelFaseTabel, "Fase", "Voorwaarde");
            HtmlHelper.TabValueRij(spelFaseTabel, "Beginanimatie", "Indien gedefinieerd in c# code.");
            HtmlHelper.TabValueRij(spelFaseTabel, "Spelfase", "< ALTIJD >");
            HtmlHelper.TabValueRij(spelFaseTabel, "Wachtfase", "Volgende levelknop gedefinieerd in de config.");
            HtmlHelper.TabValueRij(spelFaseTabel, "Eindanimatie", "Indien gedefinieerd in c# code.");

            // These sentences refer back to the first and fourth table rows: the begin animation
            // can't be turned off, while a variant can skip the end animation.
            HtmlHelper.AddTekst(div, "Beginanimaties kunnen niet worden 'uitgezet'.", true);
            HtmlHelper.AddTekst(div, "M.b.v. een ");
            AddLinkToSectie(div, "variant-definitie", enumMetaSectie.Varianten);
            HtmlHelper.AddTekst(div, " kan wel gedefinieerd worden dat de eindanimatie overgeslagen moet worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Fase overgangen.", true);
            HtmlHelper.AddTekst(div, "Elke fase heeft zijn eigen start- en eindmoment.", true);
            HtmlHelper.AddTekst(div, "Afhankelijk van de configuratie is de verdeling van het level in fasen als volgt:", true);
            // The table is appended after the two sentences above, so it follows "als volgt:"
            // directly.
            WriteSpelFaseTabel(div);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Hoofdgeluiden", true);
            HtmlHelper.AddTekst(div, "De vier fasen hangen nauw samen met de ");
            AddLinkToSectie(div, "hoofdgeluiden", enumMetaSectie.GeluidCall);
            HtmlHelper.AddTekst(div, ":", true);
            // Same for the sound table; this order places it under the "Hoofdgeluiden" heading.
            WriteHoofdGeluidTabel(div);
            HtmlHelper.AddLineBreak(div);
        }


        /// <summary>
        /// Voorziet een tabel.
        /// </summary>
        /// <param name="div">Het Xml document</param>
        private static void WriteHoofdGeluidTabel(XmlElement div)
        {
            // Three columns of 20%, 40% and 40%, summing to 100%: a name column and two wider
            // columns for start and end.
            XmlElement tabel = HtmlHelper.TabStart(div);
            HtmlHelper.AddTableCol(tabel, "20%");
            HtmlHelper.AddTableCol(tabel, "40%");
            HtmlHelper.AddTableCol(tabel, "40%");

            // The header is built with TabRij/TabHd, and the body rows are built with
            // AddTableRow/AddTableCell.
            XmlElement header = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(header, "Geluid");
            HtmlHelper.TabHd(header, "Start van het geluid");
            HtmlHelper.TabHd(header, "Einde van het geluid");

            XmlElement tr = HtmlHelper.AddTableRow(tabel);
            // td always holds the last cell added to the row. Later AddTekst and AddLineBreak
            // calls on td therefore land in that cell. This first assignment is replaced right
            // away by the next cell.
            XmlElement td = HtmlHelper.AddTableCell(tr, "Begin-animatie-geluid");
            td = HtmlHelper.AddTableCell(tr, "Start begin-animatie.", true);
            // Adds a second line to the start cell for the case without a begin animation.
            HtmlHelper.AddTekst(td, "Igv geen begin-animatie: moment dat begin-animatie gestart ZOU worden.", true);
            td = HtmlHelper.AddTableCell(tr, "Natuurlijk einde van het geluid.");

            tr = HtmlHelper.AddTableRow(tabel);
            td = HtmlHelper.AddTableCell(tr, "Achtergrond-geluid");
            td = HtmlHelper.AddTableCell(tr, "Start spel-fase. D.w.z. direct na einde begin-animatie.", true);
            // The line break inside the cell separates the normal start moment from the exception
            // below it.
            HtmlHelper.AddLineBreak(td);
            HtmlHelper.AddTekst(td, "Uitzondering:", true);
            HtmlHelper.AddTekst(td, "Als begin-animatie-geluid langer duurt dan de begin-animatie zelf (of er is geen begin-animatie), dan wordt starten van het achtergrond geluid uitgesteld, totdat het begin-animatie-geluid voltooid is.");
            // The end cell lists two triggers, each as its own line, followed by a remark.
            td = HtmlHelper.AddTableCell(tr, "1) Leveleinde.", true);
            HtmlHelper.AddTekst(td, "2) Volgende-level-knop ingedrukt.", true);
            HtmlHelper.AddLineBreak(td);
            HtmlHelper.AddTekst(td, "Opmerking:", true);
            HtmlHelper.AddTekst(td, "Geen natuurlijk einde, omdat achtergrond-geluid in de regel als een repeterend geluid gedefinieerd wordt.", true);

            tr = HtmlHelper.AddTableRow(tabel);
            // Row order follows the order in which these sounds occur in a level: begin animation,
            // background, level completed, end animation.
            td = HtmlHelper.AddTableCell(tr, "Level-completed-geluid");
            td = HtmlHelper.AddTableCell(tr, "Level-einde DOOR 'completing' (=voltooien/uitspelen)");
            // Two ways this sound ends: its own end, or the next-level button, which cuts it
            // short.
            td = HtmlHelper.AddTableCell(tr, "1) Natuurlijk einde van het geluid.", true);
            HtmlHelper.AddTekst(td, "2) Volgende-level-knop ingedrukt.", true);

            tr = HtmlHelper.AddTableRow(tabel);
            td = HtmlHelper.AddTableCell(tr, "Eind-animatie-geluid");
            td = HtmlHelper.AddTableCell(tr, "Start eind-animatie.", true);
            HtmlHelper.AddTekst(td, "Igv geen eind-animatie: moment dat eind-animatie gestart ZOU worden.", true);
            // This end cell has a single line and no extra text.
            td = HtmlHelper.AddTableCell(tr, "Enkel NA natuurlijk einde van het geluid.", true);
        }


        /// <summary>
        /// Voorziet een spelfase tabel.
        /// </summary>
        /// <param name="div">Het Xml document</param>
        private static void WriteSpelFaseTabel(XmlElement div)
        {
            // Same 20/40/40 layout and header-then-rows build as the sound table, here with the
            // phase, its start and its end.
            XmlElement tabel = HtmlHelper.TabStart(div);
            HtmlHelper.AddTableCol(tabel, "20%");
            HtmlHelper.AddTableCol(tabel, "40%");
            HtmlHelper.AddTableCol(tabel, "40%");

            XmlElement header = HtmlHelper.TabRij(tabel);
            HtmlHelper.TabHd(header, "Spelfase");
            HtmlHelper.TabHd(header, "Start van de fase");
            HtmlHelper.TabHd(header, "Einde van de fase");

            XmlElement tr = HtmlHelper.AddTableRow(tabel);
            XmlElement td = HtmlHelper.AddTableCell(tr, "Beginanimatie");
            // The begin animation starts once the level transition is finished, and the game phase
            // starts when the begin animation ends.
            td = HtmlHelper.AddTableCell(tr, "Na voltooien level-overgang.", true);
            td = HtmlHelper.AddTableCell(tr, "Natuurlijk einde beginanimatie.", true);

            tr = HtmlHelper.AddTableRow(tabel);
            td = HtmlHelper.AddTableCell(tr, "Spel-fase");
            td = HtmlHelper.AddTableCell(tr, "Einde beginanimatie.", true);
            // Second line of the start cell, for a level without a begin animation.
            HtmlHelper.AddTekst(td, "Als er geen beginanimatie is, direct na voltooien level-overgang.", true);
            td = HtmlHelper.AddTableCell(tr, "1) Leveleinde.", true);
            HtmlHelper.AddTekst(td, "2) Volgende-level-knop ingedrukt.", true);

            tr = HtmlHelper.AddTableRow(tabel);
            td = HtmlHelper.AddTableCell(tr, "Wacht-fase");
            td = HtmlHelper.AddTableCell(tr, "Leveleinde");
            td = HtmlHelper.AddTableCell(tr, "1) Volgende-level-knop ingedrukt.", true);
            // Wait-phase case: without a next-level button, the end of the level-completed sound
            // ends this phase.
            HtmlHelper.AddTekst(td, "2) Einde level-completed-geluid indien geen volgende-level-knop.");

            tr = HtmlHelper.AddTableRow(tabel);
            td = HtmlHelper.AddTableCell(tr, "Eindanimatie");
            td = HtmlHelper.AddTableCell(tr, "Volgende-level-knop ingedrukt.", true);
            // The break separates the normal start moment from the case without a next-level
            // button.
            HtmlHelper.AddLineBreak(td);
            HtmlHelper.AddTekst(td, "Indien geen volgende-level-knop aanwezig: ", true);
            HtmlHelper.AddTekst(td, "Einde level-comleted-geluid.", true);

            // td now moves to the end cell. The end animation phase ends only when both the
            // animation and its sound have finished.
            td = HtmlHelper.AddTableCell(tr, "Eindanimatie EN eind-animatie-geluid BEIDEN voltooid.", true);
        }
    }
}
