/*
 * Builds the HTML documentation sections on counters (tellers) and counter fields as XmlElement
 * trees, plus the titles, numbering and anchors for the tool-concept paragraphs. Each public Write
 * method adds one div under the given chapter element. It then appends text, tables, example boxes
 * and links through HtmlHelper and the shared helpers of the partial class, so the order of the
 * calls is the order of the output. SchrijfTellerNaamTabel adds the ID-structure table to the
 * counter info section. The tool-concept helpers share one 6.n numbering scheme and the ids from
 * GetAnchorParagraaf, so the contents links land on the matching headings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the general counter section into a new div under parentHoofdStuk. It covers what
        /// a counter ID is, how it is built, how it differs from a basis ID, the four kinds of
        /// counters and a red warning block. Everything is appended strictly in call order, so
        /// moving a call moves that piece of the rendered page.
        /// </summary>
        public static void WriteSectieTellerInfo(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // All content of this section goes into this one div rather than directly into the
            // chapter element.
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            //* tellerinfo
            List<MetaConfigNode> metaTellerNodes = appInfo.GetNodesFromName("SpelTeller");
            MetaConfigNode metaSpelTellerNode = metaTellerNodes.FirstOrDefault();
            List<MetaAtribNode> attribDefs = new List<MetaAtribNode>();
            LeesAttribsFromDataType(attribDefs, appInfo.ConfigRoot, enumAttType.SpelTellerBasisID);

            // Each part of the section opens with StartTellersParagraaf keyed by an
            // enumMetaParTellers value: Algemeen, TellerID and Soorten, in that order.
            StartTellersParagraaf(div, enumMetaParTellers.Algemeen);
            // AddTekst calls that close a line pass true as last argument. Fragments that are
            // followed by a link on the same line, as in the voorwerp example below, leave it out.
            HtmlHelper.AddTekst(div, "Een teller is een unieke naam die verwijst naar de integer waarde van een telling.", true);
            HtmlHelper.AddTekst(div, "De unieke naam is de tellerID.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De tellerID kan gebruikt worden in/bij:", true);
            // Each bullet is preceded by AddTab(div, 1). The counter-kinds list below uses level 2
            // for the lines that explain an item.
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Voorwerp-definities.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Xaml-definities.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Aanroep van pop-up images.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Score lijsten.", true);
            HtmlHelper.AddLineBreak(div);

            StartTellersParagraaf(div, enumMetaParTellers.TellerID);
            HtmlHelper.AddTekst(div, "De unieke naam of identifier van een teller is het teller ID.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Het teller ID is opgebouwd uit 3 gedeelten.", true);
            // The three-part structure announced on the previous line is rendered as a table,
            // appended to the same div.
            SchrijfTellerNaamTabel(div);

            HtmlHelper.AddTekst(div, "Let op: ", true);
            // The note box returned by AdvStart receives the three remarks on tellerID versus
            // basisID. Later text is added to div again.
            XmlElement advDiv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(advDiv, "De namen tellerID en basisID worden soms door elkaar gebruikt.", true);
            HtmlHelper.AddTekst(advDiv, "- Een tellerID verwijst altijd naar 1 tellerwaarde.", true);
            HtmlHelper.AddTekst(advDiv, "- Een basisID kan naar een set teller(waarden) verwijzen EN IS ALTIJD HET ID VAN EEN SPELTELLER.", true);

            // Each example box is created with VbStart, titled with VbTitle and filled with
            // AddTekst. vbDiv is reused for the second box, and the two AddLineBreak calls after
            // each box separate it from what follows.
            XmlElement vbDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbDiv, "Voorbeeld: voorwerpen => tellerID.");
            // AddLinkToAttribuut takes the link text, then the node anchor name, then the
            // attribute name. Here it points at the TellerSoort attribute of ndVoorwerp.
            HtmlHelper.AddTekst(vbDiv, "Bij een voorwerpdefinitie kan met het attribuut "); AddLinkToAttribuut(vbDiv, "TellerSoort", "ndVoorwerp", "TellerSoort");
            HtmlHelper.AddTekst(vbDiv, " een teller ID gedefinieerd worden.", true);
            HtmlHelper.AddTekst(vbDiv, "Als dit teller ID elders gedefinieerd is, dan wordt de bestaande teller gebruikt.", true);
            HtmlHelper.AddTekst(vbDiv, "Als dit teller ID nieuw is, dan wordt een teller gecreeerd. Dit heet een implicite teller definitie.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            vbDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbDiv, "Voorbeeld: LevelEinde => basisID.");
            // AddLinkToNode takes the link text and the node anchor name. The sentence continues
            // on the same line with the '-nodes' text.
            HtmlHelper.AddTekst(vbDiv, "Bij leveleinde definitie via "); AddLinkToNode(vbDiv, "LevelEinde", "ndLevelEinde");
            HtmlHelper.AddTekst(vbDiv, "-nodes moeten altijd basis ID's gebruikt worden.", true);
            HtmlHelper.AddTekst(vbDiv, "De conditie geldt niet voor een specifieke teller.", true);
            HtmlHelper.AddTekst(vbDiv, "Zij moet gelezen worden als: 'als een van de tellers ... ' ", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            StartTellersParagraaf(div, enumMetaParTellers.Soorten);
            HtmlHelper.AddTekst(div, "Om een teller te kunnen gebruiken, moet je weten welke tellers (lees: tellerID's) er zijn.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Tellers kunnen op verschillende manieren gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "De definitie-methode bepaalt het soort teller.", true);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Er zijn de volgende soorten tellers:", true);
            HtmlHelper.AddLineBreak(div);
            // Each kind of counter is numbered by hand and linked to where it is documented.
            // AddLinkToParagraaf targets a paragraph of the voorwerpen chapter and AddLinkToSectie
            // targets a whole section. The fourth kind has no link target and is plain text.
            AddTab(div, 1); HtmlHelper.AddTekst(div, "1) "); AddLinkToParagraaf(div, "Voorwerptellers", enumMetaParVoorwerpen.Tellers); HtmlHelper.AddTekst(div, ":", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Voor alle NIEUWE (of onbekende) TellerID's in de voorwerpdefinities wordt een teller gecreeerd.", true);

            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "2) "); AddLinkToSectie(div, "Systeem- of ingebouwde tellers", enumMetaSectie.SysteemWaarden); HtmlHelper.AddTekst(div, ":", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Elk spel heeft een aantal hardcoded spelgenerieke tellers en soms een aantal hardcoded spelspecifieke tellers.", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Deze ingebouwde tellers worden systeem-tellers genoemd.", true);

            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "3) "); AddLinkToSectie(div, "Speltellers", enumMetaSectie.SpelTellers); HtmlHelper.AddTekst(div, ":", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Deze tellers worden gedefinieerd in de config via een spelteller definitie.", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Let op: een spelteller definitie kan meerdere tellers definieren/opspannen.", true);

            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "4) Functie-tellers:", true);
            // Lib.Kootjes wraps the resource name before it is concatenated into the sentence. The
            // counter fields section uses the same helper for attribute names.
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Deze tellers worden gedefinieerd in een extern cs-bestand in de resource directory: " + Lib.Kootjes("TellerFuncs") + ".", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Tellers van deze categorie zijn een functie van een of meer andere tellers.", true);
            AddTab(div, 2); HtmlHelper.AddTekst(div, "Merk op: deze tellers zijn daarom readonly-tellers.", true);

            // The warning block from WrsStart holds three red lines of advice on which definition
            // method to prefer.
            XmlElement wrsDiv = HtmlHelper.WrsStart(div);
            HtmlHelper.AddColorTekst(wrsDiv, "Ivm de leesbaarheid van de config.xml en Xaml, wordt het gebruik van SpelTellers aangeraden.", "red", true);
            HtmlHelper.AddColorTekst(wrsDiv, "De implicite teller-definitie via Voorwerp-nodes (=voorwerptellers) wordt afgeraden.", "red", true);
            HtmlHelper.AddColorTekst(wrsDiv, "Het gebruik van systeemteller-ID's buiten spelteller definities wordt ook afgeraden.", "red", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        /// <summary>
        /// Appends a four-column table describing the parts of a counter ID, one row each for
        /// BasisID, Toevoeging and Volgnummer. TabValueRij fills the first two columns (Deel,
        /// Verplicht) from its array, and each following TabCol call adds the next cell. The cells
        /// must therefore be added in header order: Naamgeving first, then Toelichting. Extra
        /// AddTekst calls on kolom add lines inside the cell created last. By the rules in the
        /// table, score_A_1 splits into basis ID score, toevoeging _A_ and volgnummer 1.
        /// </summary>
        private static void SchrijfTellerNaamTabel(XmlElement div)
        {
            XmlElement tabDiv = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tabDiv, new string[] { "Deel", "Verplicht", "Naamgeving", "Toelichting" });

            XmlElement regel = HtmlHelper.TabValueRij(tabDiv, new string[] { "BasisID", "Ja" });
            XmlElement kolom = HtmlHelper.TabCol(regel, "Mag geen underscore bevatten.", true);
            HtmlHelper.AddTekst(kolom, "Mag niet eindigen op een integer.", true);
            kolom = HtmlHelper.TabCol(regel, "Naam of identifier die de telling omschrijft.", true);
            HtmlHelper.AddTekst(kolom, "Het basisID is de stam van de tellerID.", true);

            regel = HtmlHelper.TabValueRij(tabDiv, new string[] { "Toevoeging", "Optioneel" });
            kolom = HtmlHelper.TabCol(regel, "Eerste karakter is een underscore.", true);
            HtmlHelper.AddTekst(kolom, "Laatste karakter is een underscore.", true);
            HtmlHelper.AddTekst(kolom, "Verder zijn geen underscores toegestaan.", true);
            kolom = HtmlHelper.TabCol(regel, "De toevoeging is een tussen underscores geplaatste code.", true);
            HtmlHelper.AddTekst(kolom, "Indien gebruikt komen ze altijd direct achter het basisID.", true);
            HtmlHelper.AddTekst(kolom, "Toevoegingen dienen om tellingen uit te splitsen naar categorie met elk hun eigen code.", true);

            regel = HtmlHelper.TabValueRij(tabDiv, new string[] { "Volgnummer", "Optioneel" });
            // The Volgnummer row has a single line in its Naamgeving cell. kolom is reassigned by
            // the next call for the Toelichting cell.
            kolom = HtmlHelper.TabCol(regel, "integer-waarde.", true);
            kolom = HtmlHelper.TabCol(regel, "Volgnummers worden gebruikt als tellingen uitgesplitst worden naar leden van een groep.", true);
            HtmlHelper.AddTekst(kolom, "0 wordt gebruikt voor eerste lid, 1 wordt gebruikt voor tweede lid, enz.", true);
        }

        /// <summary>
        /// Writes the counter fields section into a new div: how fields are defined, referenced by
        /// index, initialised from and written to score files, and where they can be filled and
        /// used. Like the counter info section, it is content built in call order, and the example
        /// configuration is given as verbatim strings.
        /// </summary>
        public static void WriteSectieTellerVelden(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            //* tellerinfo
            XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

            HtmlHelper.AddTekst(div, "Een tellerveld is een soort van extra variabele die aan een teller gehangen kan worden.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Veld definitie:", true);
            HtmlHelper.AddTekst(div, "Velden worden gedefinieerd in de SpelTeller-definitie d.m.v. de "); AddLinkToNode(div, "veld-nodes", "ndSpelTellerVeld"); HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Merk op: alleen speltellers kunnen dus velden hebben.", true);
            HtmlHelper.AddLineBreak(div);

            XmlElement vbDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbDiv, "Voorbeeld: veld definitie.");
            // The XML examples are verbatim strings, so each doubled quote is a single quote in
            // the text and the leading newline and indentation are kept.
            HtmlHelper.VbCode(vbDiv, @"
    <SpelTeller BasisID=""spelerscore"" Event=""Score"" GroepNaam=""Speler"">
        <Veld StartWaarde=""""/>
    </SpelTeller>");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Veld verwijzing.", true);
            HtmlHelper.AddTekst(div, "Om naar een tellerveld te verwijzen moet de tellerID uitgebreid worden met een veldindex.", true);
            HtmlHelper.AddTekst(div, "Deze veldindex wordt tussen blokhaken gezet en achter het tellerID geplaatst.", true);
            HtmlHelper.AddTekst(div, "De string 'tellerID[i]' verwijst niet naar de (integer) telling, maar naar de i-de (tekst)veld-waarde.", true);
            // By this rule spelerscore[0] is the counter itself and spelerscore[1] is the single
            // field defined in the example above.
            HtmlHelper.AddTekst(div, "Veldindex 0 verwijst naar de teller zelf. Veldindex 1 naar het eerste veld. Veldindex 2 naar het tweede. Enz.", true);
            HtmlHelper.AddLineBreak(div);

            vbDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbDiv, "Voorbeeld: veld verwijzing.");
            HtmlHelper.VbCode(vbDiv, @"
    <Voorwerp KnopActie=""WijzigTellerVeld(P de Vries,spelerscore[1])""
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddBoldTekst(div, "Initialisatie / lezen uit score files.", true);
            HtmlHelper.AddTekst(div, "Net als de tellerwaarden, kunnen tellervelden geinitialiseerd worden op basis van een vaste waarde (tekst), of op basis van een waarde uit een score file.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Ieder veld heeft daarvoor zijn eigen attribuut "); AddLinkToAttribuut(div, "StartWaarde", "ndSpelTellerVeld", "StartWaarde"); HtmlHelper.AddTekst(div, ".", true);
            HtmlHelper.AddTekst(div, "Het veld wordt geinitialiseerd met een tekst uit een score file als dit attribuut gevuld is met een "); AddLinkToSectie(div, "score commando", enumMetaSectie.ScoreCommand); HtmlHelper.AddTekst(div, ".", true);

            // The note box holds only this one sentence. The following text is added to div again.
            XmlElement advDiv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(advDiv, "Als het attribuut " + Lib.Kootjes("StartWaarde") + " gevuld is met een score commando, dan wordt het veld geinitialiseerd met een waarde uit een score file.", true);

            HtmlHelper.AddTekst(div, "Voor het initialiseren van de tellervelden kunnen de volgende score commando's gebruikt worden: ", true);
            // This TabStart overload takes the header row directly, whereas SchrijfTellerNaamTabel
            // adds its header with TabHeaderRij.
            XmlElement tabDiv = HtmlHelper.TabStart(div, new string[] { "Score commando" });
            // Adds one row per keyword in ScoreIO.TekstStartWaardeKeyWords, in its enumeration
            // order. If it holds no keywords, the table has only its header.
            foreach (string k in ScoreIO.TekstStartWaardeKeyWords)
            {
                XmlElement rij = HtmlHelper.TabValueRij(tabDiv, new string[] { k });
            }

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Schrijven naar score files.", true);
            HtmlHelper.AddTekst(div, "Tellervelden worden naar score files geschreven als de teller waar ze bij horen naar een score file wordt geschreven.", true);
            // A counter with DataPad restore/level/id therefore writes its field 1 under
            // restore/level/id/1, which the save and restore example below reads back through its
            // StartWaarde.
            HtmlHelper.AddTekst(div, "Hierbij wordt het veldnummer automatisch toegevoegd aan het datapad.", true);

            XmlElement wrsDiv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(wrsDiv, "Als het attribuut " + Lib.Kootjes("DataPad") + " van de teller gevuld is, dan worden automatisch (ook) alle tellerveld wijzigingen weggeschreven op basis van dat datapad.", true);

            HtmlHelper.AddTekst(div, "Merk op: Tellervelden hebben dus NIET een eigen datapad voor het schrijven van wijzigingen naar score file.", true);
            HtmlHelper.AddTekst(div, "Teller velden hebben wel een eigen startwaarde-attribuut voor initialisatie vanuit een score file.", true);

            HtmlHelper.AddLineBreak(div);
            vbDiv = HtmlHelper.VbStart(div);
            HtmlHelper.VbTitle(vbDiv, "Voorbeeld: schrijven tellervelden naar score files.");
            HtmlHelper.AddLineBreak(vbDiv);
            HtmlHelper.VbTekst(vbDiv, "Bij de volgende teller worden waarde wijzigingen weggeschreven naar: file='restore.xml', groep='level' en code='id':", true);
            HtmlHelper.VbCode(vbDiv, @"
    <SpelTeller BasisID=""curlevel"" Event=""Geen"" DataPad=""restore/level/id"" IsGlobal=""true"">
          <Veld />
    </SpelTeller>
");
            HtmlHelper.AddTekst(vbDiv, "Dit geldt niet alleen voor de tellerwaarde, maar ook voor het tellerveld.", true);
            HtmlHelper.AddTekst(vbDiv, "Zo zal na de volgende knopactie het veld curlevel[1] gewijzigd worden in het ID van het huidige level.", true);
            HtmlHelper.AddTekst(vbDiv, "De nieuwe waarde van curlevel[1] zal vervolgens naar de score file geschreven worden: file='restore.xml', groep='level', code='id' en veldnummer='1'.", true);
            HtmlHelper.AddCode(vbDiv, @"
    KnopActie=""HerhalingIDnaarTellerVeld(curlevel[1])"" 
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            HtmlHelper.AddTekst(div, "Het volgende voorbeeld is een toepassing van het lezen en schrijven van velden naar score files.", true);
            HtmlHelper.AddLineBreak(div);
            // This example box is opened through StartVoorbeeld with
            // enumMetaVoorbeeld.SaveEnRestoreLevel instead of VbStart, which ties it to that
            // example identifier. It uses its own variable vbDiv2.
            XmlElement vbDiv2 = StartVoorbeeld(div, enumMetaVoorbeeld.SaveEnRestoreLevel);
            HtmlHelper.VbTitle(vbDiv2, "Voorbeeld: knoppen voor 'save level' en 'restore level'.");

            HtmlHelper.AddLineBreak(vbDiv2);
            HtmlHelper.VbTekst(vbDiv2, "De teller: ", true);
            // The StartWaarde _{tekst:restore/level/id/1}_ uses the same path plus field number 1
            // that DataPad restore/level/id yields when field 1 is written. The value stored by
            // the save button is therefore read back at the next initialisation.
            HtmlHelper.VbCode(vbDiv2, @"
    <SpelTeller BasisID=""LaatsteLevel"" Event=""Geen"" DataPad=""restore/level/id"" IsGlobal=""true"">
      <Veld StartWaarde=""_{tekst:restore/level/id/1}_"" />      
    </SpelTeller>
");
            HtmlHelper.AddLineBreak(vbDiv2);
            HtmlHelper.VbTekst(vbDiv2, "De save knop: ", true);
            HtmlHelper.VbCode(vbDiv2, @"
    <Voorwerp Plaatje=""save.png"" KnopTrigger=""indrukknop"" 
        KnopActie=""HerhalingIDnaarTellerVeld(LaatsteLevel[1])"" 
        Breedte=""50"" Hoogte=""-1"" CenterX=""0"" CenterY=""768"" DeltaX=""50"" DeltaY=""-50""  
        LaagIndex=""-1"" Orientatie=""0"" />
");
            HtmlHelper.AddLineBreak(vbDiv2);
            HtmlHelper.VbTekst(vbDiv2, "De restore knop: ", true);
            // KnopActie here lists two actions separated by a pipe:
            // TellerVeldNaarVolgendeHerhalingID on LaatsteLevel[1], then VolgendeLevel.
            HtmlHelper.VbCode(vbDiv2, @"
    <Voorwerp Plaatje=""NextLevel.png"" KnopTrigger=""indrukknop"" 
        KnopActie=""TellerVeldNaarVolgendeHerhalingID(LaatsteLevel[1])|VolgendeLevel""          
        Breedte=""50"" Hoogte=""-1"" CenterX=""0"" CenterY=""768"" DeltaX=""100"" DeltaY=""-50""  
        LaagIndex=""-1"" Orientatie=""0"" />        
");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldTekst(div, "Wijzigen en lezen van velden: ", true);
            HtmlHelper.AddTekst(div, "Velden moeten eerst gevuld (gewijzigd) worden voordat ze gebruikt (gelezen) kunnen worden.", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Velden kunnen gevuld worden via: ", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) "); AddLinkToAttribuut(div, "Initialisatie spelteller", "ndSpelTellerVeld", "StartWaarde"); HtmlHelper.AddTekst(div, ".", true);
            // Each action link uses the enum member's ToString for both the link text and the
            // keyword. Renaming an enumAppActie member therefore changes the displayed name and
            // the link target together.
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Knopacties: "); AddLinkToActionStringKeyWord(div, enumAppActie.WijzigTellerVeld.ToString(), "AppActies", enumAppActie.WijzigTellerVeld.ToString()); HtmlHelper.AddTekst(div, ", "); AddLinkToActionStringKeyWord(div, enumAppActie.HerhalingIDnaarTellerVeld.ToString(), "AppActies", enumAppActie.HerhalingIDnaarTellerVeld.ToString()); HtmlHelper.AddTekst(div, ", etc.", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) "); AddLinkToAttribuut(div, "De output van een invoerpad", "ndVoorwerp", "InvoerpadTarget"); HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Velden kunnen gebruikt worden bij/om: ", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) "); AddLinkToAttribuut(div, "De initialisatie van een invoerpad", "ndVoorwerp", "InvoerpadSource"); HtmlHelper.AddTekst(div, ".", true);
            // AddLinkToActionStringName takes the action name and the group "AppActies".
            // AddLinkToActionStringKeyWord above also takes a separate link text before the group.
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Levelkeuze via de knopactie: "); AddLinkToActionStringName(div, enumAppActie.TellerVeldNaarVolgendeHerhalingID.ToString(), "AppActies"); HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Aanroep van PopUpImages bij opgeven van parameters. Zie knopactie: "); AddLinkToActionStringName(div, enumAppActie.StartVoorwerpPopUpImages.ToString(), "AppActies"); HtmlHelper.AddTekst(div, ".", true);
            AddTab(div, 1); HtmlHelper.AddTekst(div, "*) Wijzigen van een systeemwaarde. Zie knopactie: "); AddLinkToActionStringName(div, enumAppActie.TellerVeldNaarSysteemWaarde.ToString(), "AppActies"); HtmlHelper.AddTekst(div, ".", true);

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        #region tool concepten

        /// <summary>
        /// Maps a tool-concept paragraph to its Dutch title, each ending in a period. Any value
        /// without a branch gives String.Empty, which leaves the heading with only its number.
        /// </summary>
        private static string GetToolConceptTitle(enumMetaParToolConcepts par)
        {
            if (par == enumMetaParToolConcepts.Documentatie)
                return "Documentatie.";
            else if (par == enumMetaParToolConcepts.Logging)
                return "Logging.";
            else if (par == enumMetaParToolConcepts.Controles)
                return "Geautomatiseerde controles en inventarisaties.";
            else if (par == enumMetaParToolConcepts.Migraties)
                return "Migraties.";
            else if (par == enumMetaParToolConcepts.Schemas)
                return "Schemas.";
            else if (par == enumMetaParToolConcepts.Inpakken)
                return "In- en uitpakken.";
            else if (par == enumMetaParToolConcepts.Scenarios)
                return "Scenarios.";
            else if (par == enumMetaParToolConcepts.Templates)
                return "Templates.";
            else if (par == enumMetaParToolConcepts.Verrijken)
                return "Verrijken.";
            else
                return String.Empty;
        }

        /// <summary>
        /// Writes the table of contents for the tool concepts: one indented line per
        /// enumMetaParToolConcepts value, each linking to the anchor that StartToolConceptParagraaf
        /// places before the matching heading.
        /// </summary>
        private static void WriteToolConceptsInhoud(XmlElement div)
        {
            HtmlHelper.AddLineBreak(div);
            // Enum.GetValues returns the members sorted by their underlying values, so the list
            // follows value order, not declaration order.
            foreach (enumMetaParToolConcepts et in Enum.GetValues(typeof(enumMetaParToolConcepts)))
            {
                // AddTab at level 3 returns the element that the link and its line break are added
                // to.
                XmlElement p = AddTab(div, 3);
                String ancherId = GetAnchorParagraaf(et);
                // The chapter number 6 is fixed and the paragraph number is the enum value plus
                // one, so a member with value 0 becomes '6.1 Concept: ' followed by its title.
                // This must stay in step with the numbering in StartToolConceptParagraaf.
                String paragraafNaam = (6).ToString() + "." + ((int)et + 1).ToString() + " Concept: " + GetToolConceptTitle(et);
                HtmlHelper.AddAncherLink(p, ancherId, paragraafNaam);
                HtmlHelper.AddLineBreak(p);
            }
        }

        /// <summary>
        /// Opens one tool-concept paragraph with an anchor point, using the id from
        /// GetAnchorParagraaf, followed by an H3 heading. The anchor must use the same id as the
        /// contents link built in WriteToolConceptsInhoud, or that link has no target.
        /// </summary>
        private static void StartToolConceptParagraaf(XmlNode parent, enumMetaParToolConcepts paragraaf)
        {
            String ancherId = GetAnchorParagraaf(paragraaf);
            String paragraafNaam = GetToolConceptTitle(paragraaf);
            // Uses the same 6.n numbering as the contents list but without the 'Concept: ' prefix,
            // so a member with value 2 gives '6.3 ' plus its title.
            String paragraafTitel = (6).ToString() + "." + ((int)paragraaf + 1).ToString() + " " + paragraafNaam;

            HtmlHelper.AddAncherPoint(parent, ancherId);
            HtmlHelper.AddHeaderTekst(parent, "H3", paragraafTitel);
        }
        #endregion

    }
}
