/*
 * Builds a Dutch HTML help section about SpelTeller definitions by appending elements to an
 * XmlElement tree through HtmlHelper and the other DocumentCreator helpers. WriteSectieSpelTellers
 * first reads configuration from the MetaAppInfo: every node named SpelTeller, the first of those
 * nodes, and the attributes of type SpelTellerBasisID under the config root. It then writes its
 * paragraphs strictly in call order, so moving a call moves that text in the output. Most of the
 * text is fixed, but the forbidden names, score commands, groups, events, definition locations and
 * use locations come from configuration at run time. Part-way through, SchrijfTellerVbTabel
 * inserts a three-row table of example definitions and the counters each one yields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Obraro;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        /// <summary>
        /// Writes the whole SpelTeller section into a new div under parentHoofdStuk. Each paragraph
        /// starts with StartParagraaf and an enumMetaSpelTellerParagraaf key, and other sections
        /// and paragraphs are linked through their enum keys. Run-time content depends on appInfo:
        /// its WerkNaam, its SpelTeller nodes and its config root. Nothing is returned; the result
        /// exists only as elements added under parentHoofdStuk.
        /// </summary>
        public static void WriteSectieSpelTellers(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
        {
            // All content of this section goes into this div or into boxes nested inside it, so
            // parentHoofdStuk itself receives exactly one new child.
            var elementSpel = HtmlHelper.AddDiv(parentHoofdStuk);

            // All SpelTeller nodes are kept, because WriteDefinitieLocaties near the end needs
            // every place a definition may appear. Only the first node, ndConfig, supplies the
            // game-specific system counter names, groups and events.
            var lstConfigNode = appInfo.GetNodesFromName("SpelTeller");
            var ndConfig = lstConfigNode.FirstOrDefault();

            // Filled here but read only at the very end by WriteUseLocaties, which lists where
            // SpelTeller IDs are used in this game's config.
            var lstRootUseNode = new List<MetaAtribNode>();
            // Passes the config root and enumAttType.SpelTellerBasisID so that the list receives
            // the attribute nodes whose values are SpelTeller IDs.
            LeesAttribsFromDataType(lstRootUseNode, appInfo.ConfigRoot, enumAttType.SpelTellerBasisID);
            
            HtmlHelper.AddLineBreak(elementSpel);
            // Opens the introduction paragraph. The sentences below are built from alternating
            // text and link calls, and only the last piece of each sentence passes true to
            // AddTekst.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.Introductie);
            HtmlHelper.AddTekst(elementSpel, "Een spelteller is de definitie van een set ");
            AddLinkToSectie(elementSpel, "tellers", enumMetaSectie.Tellers);
            HtmlHelper.AddTekst(elementSpel, " (of teller ID's) m.b.v. de ");
            // Links to the anchor named ndSpelTeller; the AddLinkToAttribuut calls further down
            // use the same node anchor plus an attribute name.
            AddLinkToNode(elementSpel, "SpelTeller-node", "ndSpelTeller");
            HtmlHelper.AddTekst(elementSpel, ".", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "Speltellers kennen een aantal exclusieve toepassingen:", true);
            HtmlHelper.AddTekst(elementSpel, "(d.w.z. toepassingen die voorwerp-, systeem- en/of functie-tellers niet kennen)", true);
            // Bullet items use tab level 1, and the explanation lines under numbered items later
            // in this method use level 2.
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "*) Definieren van ");
            AddLinkToSectie(elementSpel, "tellervelden", enumMetaSectie.TellerVelden);
            HtmlHelper.AddTekst(elementSpel, ".", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "*) Schrijven naar en lezen van waarden en velden naar ");
            AddLinkToSectie(elementSpel, "score files", enumMetaSectie.ScoreFile);
            HtmlHelper.AddTekst(elementSpel, ".", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "*) Lezen en wijzigen van ");
            AddLinkToSectie(elementSpel, "systeemwaarden", enumMetaSectie.SysteemWaarden);
            HtmlHelper.AddTekst(elementSpel, ".", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "*) Definieren van ");
            AddLinkToSectie(elementSpel, "leveleinden", enumMetaSectie.LevelEinden);
            HtmlHelper.AddTekst(elementSpel, ".", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            // The BasisID paragraph links forward to the TellerSets paragraph, which is written
            // later in this same div. The link resolves through the enum key, not through the
            // order of the output.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.BasisID);
            HtmlHelper.AddTekst(elementSpel, "Elke definitie heeft een uniek ID. Deze wordt gedefinieerd m.b.v. het attribuut ");
            AddLinkToAttribuut(elementSpel, "BasisID", "ndSpelTeller", "BasisID");
            HtmlHelper.AddTekst(elementSpel, ".", true);
            HtmlHelper.AddTekst(elementSpel, "Dit ID is ook de basis (of stam) van de tellerID's die door de spelteller-definitie worden ");
            AddLinkToParagraaf(elementSpel, "opgespannen", enumMetaSpelTellerParagraaf.TellerSets);
            HtmlHelper.AddTekst(elementSpel, ".", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "De teller ID's die door speltellers opgespannen worden, kunnen op iedere plek gebruikt worden waar teller ID's gebruikt mogen worden.", true);
            HtmlHelper.AddTekst(elementSpel, "Er is in dat opzicht geen verschil tussen ingebouwde tellers, voorwerptellers en de tellers die gegenereerd worden op basis van de spelteller-definities.", true);
            HtmlHelper.AddTekst(elementSpel, "Omgekeerd: op de plekken in de config waar spelteller-ID's gebruikt worden, mogen slechts in incidentele gevallen tellerID's gebruikt worden.", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "Omdat uit het BasisID een naam samengesteld wordt, die ook weer 'ontleed' moet kunnen worden zijn niet alle namen toegestaan.", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "Er gelden de volgende naamgevingsconventies: ", true);
            // The three naming rules go into a separate box. The text after it is written to
            // elementSpel again, outside the box.
            var ndConvKader = HtmlHelper.KaderStart(elementSpel);
            HtmlHelper.AddTekst(ndConvKader, "Het BasisID mag niet beginnen met een '$'.", true);
            HtmlHelper.AddTekst(ndConvKader, "Het BasisID mag niet eindigen op een integer.", true);
            HtmlHelper.AddTekst(ndConvKader, "Het BasisID mag geen underscore bevatten.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "Het BasisID mag ook niet gelijk zijn aan het ID van een ");
            AddLinkToSectie(elementSpel, "systeemteller", enumMetaSectie.SysteemWaarden);
            HtmlHelper.AddTekst(elementSpel, ".", true);
            // The game's WerkNaam is inserted so the reader sees which game the following list of
            // forbidden names belongs to.
            HtmlHelper.AddTekst(elementSpel, $"Voor het spel {appInfo.WerkNaam} zijn daarom de volgende namen NIET toegestaan:");

            // This box holds only the forbidden names written by the loop below. If ndConfig has
            // no SysteemTeller attribute, the box stays empty.
            var ndParNaamKader = HtmlHelper.KaderStart(elementSpel);
            // The options of ndConfig's SysteemTeller attribute are the system counter IDs, and a
            // BasisID may not equal any of them. They are read from the first SpelTeller node
            // only.
            var ndBasisIDatrib = ndConfig.GetAttribuut("SysteemTeller");
            if (ndBasisIDatrib != null)
            {
                // Null and empty options are skipped so no blank lines appear. A definition such
                // as SysteemTeller="" in the modulo example below shows that an empty value can be
                // among the options.
                foreach (var x in ndBasisIDatrib.Opties.Where(x => !string.IsNullOrEmpty(x)))
                {
                    HtmlHelper.AddTekst(ndParNaamKader, x, true);
                }
            }
            
            // Describes the three parts of a generated counter ID: base, optional code and
            // optional sequence number. This paragraph is the target of the forward link at the
            // start of the BasisID paragraph.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.TellerSets);
            HtmlHelper.AddTekst(elementSpel, "Een spelteller-definitie definieert een reeks van 1..N ");
            AddLinkToParagraaf(elementSpel, "teller ID", enumMetaParTellers.TellerID);
            HtmlHelper.AddTekst(elementSpel, "'s.", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "De teller ID's in deze reeks hebben een vast format en zijn opgebouwd uit de volgende delen:", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "1) Basis (stam)", true);
            AddTab(elementSpel, 2);
            HtmlHelper.AddTekst(elementSpel, "Naam of identifier die de telling omschrijft. Dit is ook het ");
            AddLinkToAttribuut(elementSpel, "ID", "ndSpelTeller", "BasisID");
            HtmlHelper.AddTekst(elementSpel, " van de spelteller definitie.", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "2) Toevoeging (Code) - optioneel", true);
            AddTab(elementSpel, 2);
            HtmlHelper.AddTekst(elementSpel, "Een eventuele toevoeging (of code-deel) wordt gebruikt voor een uitsplitsingen naar categorieen. Denk aan kwisvraag categorieen.", true);
            AddTab(elementSpel, 2);
            HtmlHelper.AddTekst(elementSpel, "De codes moeten als een pipe-delimmited-string opgegeven worden in het attribuut: ");
            // The text just below warns that this link is dead in games whose SpelTeller has no
            // ItemGroepen attribute, because the anchor would not exist.
            AddLinkToAttribuut(elementSpel, "ItemGroepen", "ndSpelTeller", "ItemGroepen");
            HtmlHelper.AddTekst(elementSpel, ".", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "3) Volgnummer - optioneel", true);
            AddTab(elementSpel, 2);
            HtmlHelper.AddTekst(elementSpel, "Een eventueel volgnummer wordt gebruikt voor uitsplitsingen naar de leden van een groep. Meestal zijn dit de spelers.", true);
            AddTab(elementSpel, 2);
            HtmlHelper.AddTekst(elementSpel, "Naar welke groep uitgesplitst kan worden verschilt per spel. Deze groep wordt gedefinieerd m.b.v. het attribuut: ");
            AddLinkToAttribuut(elementSpel, "GroepNaam", "ndSpelTeller", "GroepNaam");
            HtmlHelper.AddTekst(elementSpel, ".", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, " Merk op: het attribuut ItemGroepen bestaat niet bij elke SpelTeller-implementatie.", true);
            HtmlHelper.AddTekst(elementSpel, $" Bij de meeste spellen worden geen categorieen gebruikt (zoals in de kwis).", true);
            HtmlHelper.AddTekst(elementSpel, $" Bij die SpelTeller-implementaties/spellen is de link in bovenstaande tekst een dode-link.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            // In the verbatim interpolated string below, doubled quotes become single quotes, and
            // the string starts with a newline so the sample begins on its own line. With
            // GroepNaam="speler", the names are BasisID plus a 0-based index, for example
            // SteenTeller0 and SteenTeller1 for two players.
            var elementVb1 = HtmlHelper.VbStart(elementSpel);
            HtmlHelper.VbTitle(elementVb1, "Voorbeeld: teller voor elke speler.");
            HtmlHelper.AddCode(elementVb1, $@"
    <SpelTeller BasisID=""SteenTeller"" Event=""StenenOpBord"" IsGlobal=""false"" GroepNaam=""speler"" />");
            HtmlHelper.AddLineBreak(elementVb1);
            HtmlHelper.AddTekst(elementVb1, "Deze definitie maakt dat voor elke speler een teller wordt gecreerd: ", true);
            HtmlHelper.AddTekst(elementVb1, $"SteenTeller0, SteenTeller1, enz.", true);
            HtmlHelper.AddLineBreak(elementVb1);
            HtmlHelper.AddTekst(elementVb1, "Merk op: deze reeks van tellers is 0-based.", true);
            HtmlHelper.AddLineBreak(elementVb1);
            HtmlHelper.AddTekst(elementVb1, "Het aantal tellers volgt uit de spelerdefinitie.", true);
            HtmlHelper.AddTekst(elementVb1, "D.w.z. het aantal spelers dat gedefinieerd is.", true);
            HtmlHelper.AddLineBreak(elementVb1);
            HtmlHelper.AddTekst(elementVb1, "Deze tellers worden automatisch geupdate/bijgewerkt zodra een steen van het bord wordt genomen.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);


            // A bold heading instead of StartParagraaf, so this block gets no
            // enumMetaSpelTellerParagraaf key of its own. The rule it describes is that the count
            // is the larger of the group size and GroepMinAantal: 3 players and a minimum of 2
            // give 3 counters, and 0 players with a minimum of 2 give 2.
            HtmlHelper.AddBoldTekst(elementSpel, "Attribuut: GroepMinAantal", true);
            HtmlHelper.AddTekst(elementSpel, "Default wordt geen volgnummer aan de teller ID(s) toegekend.", true);
            HtmlHelper.AddTekst(elementSpel, "Is er een groep opgegeven, dan bepaalt het aantal leden van de groep het aantal volgnummers.", true);
            HtmlHelper.AddTekst(elementSpel, "Wordt in de definitie een ");
            AddLinkToAttribuut(elementSpel, "GroepMinAantal", "ndSpelTeller", "GroepMinAantal");
            HtmlHelper.AddTekst(elementSpel, " groter dan 1 opgegeven en geen groep dan is dit het aantal volgnummers.", true);
            HtmlHelper.AddTekst(elementSpel, "Is zowel een groep als een minimum aantal opgegeven, dan is het grootste aantal bepalend.", true);
            HtmlHelper.AddLineBreak(elementSpel);
            // Lib.Kootjes output is placed inline in the sentence, in the same way as for the
            // other attribute names throughout this section.
            HtmlHelper.AddTekst(elementSpel, $"Het attribuut {Lib.Kootjes("GroepMinAantal")} kan dus op twee manieren gebruikt worden bij het genereren van een reeks:", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, $"1) Zelfstandig (d.w.z. zonder explicite groep definitie).", true);
            AddTab(elementSpel, 1);
            HtmlHelper.AddTekst(elementSpel, "2) Als aanvulling op GroepNaam.", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "Hieronder worden de mogelijkheden met voorbeelden toegelicht.", true);
            // Inserts the three-row example table here, between the explanation of GroepMinAantal
            // and the second example.
            SchrijfTellerVbTabel(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            var elementVb2 = HtmlHelper.VbStart(elementSpel);
            HtmlHelper.VbTitle(elementVb2, "Voorbeeld: attribuut GroepMinAantal.");
            HtmlHelper.AddLineBreak(elementVb2);
            HtmlHelper.AddTekst(elementVb2, $"De volgende definitie maakt dat twee tellers gecreeerd worden: naam0 en naam1:", true);
            // With GroepMinAantal="2" and no GroepNaam, exactly two counters are created, naam0
            // and naam1, each with a Veld whose start value is aap.
            HtmlHelper.AddCode(elementVb2, $@"
    <SpelTeller BasisID=""naam"" Event=""Geen"" GroepMinAantal=""2"">
        <Veld StartWaarde=""aap""/>
    </SpelTeller>
");
            HtmlHelper.AddLineBreak(elementVb2);
            HtmlHelper.AddTekst(elementVb2, $"Met de volgende xaml-code kan de veld-inhoud van naam0 en naam1 getoond worden.", true);
            // Sample XAML display whose UPDATE block reads field [1] of counter naam followed by a
            // start value. It is paired with the Voorwerp sample below, where XamlStartWaarden 0
            // or 1 selects naam0 or naam1.
            HtmlHelper.AddCode(elementVb2, @"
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
            HtmlHelper.AddLineBreak(elementVb2);
            HtmlHelper.AddTekst(elementVb2, @"Van welke teller het (eerste) veld getoond wordt, wordt bepaald door de xaml-startwaarde: ", true);
            // The left object shows naam0 and sets its field to noot; the right object shows naam1
            // and sets its field to mies. The text after the sample states this outcome.
            HtmlHelper.AddCode(elementVb2, @"
    <Voorwerp Plaatje=""display.png"" XamlControlFile=""display.xaml"" XamlStartWaarden=""0"" 
        KnopTrigger=""indrukknop"" KnopActie=""WijzigTellerVeld(noot,naam0[1])|Release"" 
        CenterX=""0"" CenterY=""0"" DeltaX =""100"" DeltaY =""40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0""/>
    <Voorwerp Plaatje=""display.png"" XamlControlFile=""display.xaml"" XamlStartWaarden=""1"" 
        KnopTrigger=""indrukknop"" KnopActie=""WijzigTellerVeld(mies,naam1[1])|Release"" 
        CenterX=""0"" CenterY=""0"" DeltaX =""200"" DeltaY =""40"" Breedte=""100"" Hoogte=""-1"" LaagIndex=""-1"" Orientatie=""0""/>
");
            HtmlHelper.AddLineBreak(elementVb2);
            HtmlHelper.AddTekst(elementVb2, @"Wordt op het linkse voorwerp gedrukt, dan wijzigt de tekst 'aap' in 'noot'.", true);
            HtmlHelper.AddTekst(elementVb2, @"Bij het indrukken van het rechtse voorwerp, wijzigt 'aap' in 'mies'", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            // Default start value is 0. The score-file paragraph further down reuses the
            // StartWaarde attribute for a second purpose.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.Startwaarde);
            HtmlHelper.AddTekst(elementSpel, "Default krijgen tellers na creatie de startwaarde 0.", true);
            HtmlHelper.AddTekst(elementSpel, "M.b.v. het attribuut ");
            AddLinkToAttribuut(elementSpel, "StartWaarde", "ndSpelTeller", "StartWaarde");
            HtmlHelper.AddTekst(elementSpel, " kan een andere initialisatie ingesteld worden.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            // Explains that after each update the new value is taken modulo the Modulo attribute,
            // but only when Modulo is greater than 1.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.ModuloAttribute);
            HtmlHelper.AddTekst(elementSpel, "Aan de teller kan een ");
            AddLinkToAttribuut(elementSpel, "modulo-waarde", "ndSpelTeller", "Modulo");
            HtmlHelper.AddTekst(elementSpel, " gekoppeld worden.", true);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, @"Als geldt (modulo-waarde > 1), dan wordt iedere teller-update de volgende bewerking uitgevoerd:", true);
            HtmlHelper.AddLineBreak(elementSpel);
            AddTab(elementSpel, 2);
            HtmlHelper.AddTekst(elementSpel, $@"tellerwaarde = nieuwe-waarde % modulo-waarde", true);
            HtmlHelper.AddLineBreak(elementSpel);
            var elementModVb = HtmlHelper.VbStart(elementSpel);
            HtmlHelper.VbTitle(elementModVb, "Voorbeeld: Spelteller met modulo waarde.");
            HtmlHelper.AddTekst(elementModVb, @"Dit is de definitie van de teller numX die opgehoogd wordt door het indrukken van het voorwerp:", true);
            // Traced with StartWaarde=2 and Modulo=4, adding 1 per press: 2+1=3 and 3%4=3; 3+1=4
            // and 4%4=0; then 1, 2, 3, 0 again. This gives the series shown in the text below.
            HtmlHelper.VbCode(elementModVb, @"
    <SpelTeller BasisID=""numX"" Event=""Geen"" SysteemTeller="""" Modulo=""4"" StartWaarde=""2"" />
    <Voorwerp Plaatje=""ster.png"" KnopTrigger=""indrukknop"" KnopActie=""HoogTellerOp(1, numX)|Release|"" 
        Breedte=""100"" Hoogte=""100"" CenterX=""650"" CenterY=""384"" />
");
            HtmlHelper.AddTekst(elementModVb, $@"Merk op: startwaarde=2 en modulo=4.", true);
            HtmlHelper.AddTekst(elementModVb, @"Dit maakt dat de volgende reeks wordt gegenereerd: 2,3,0,1,2,3,0,1,2, .... ", true);


            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            // This paragraph covers both directions: reading a start value from a score file, and
            // writing to one under the bold heading further down.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.TellersNaarFile);
            HtmlHelper.AddTekst(elementSpel, "Tellers kunnen geinitialiseerd op basis van een waarde uit een score file.", true);
            HtmlHelper.AddTekst(elementSpel, "Hiertoe moet het attribuut ");
            AddLinkToAttribuut(elementSpel, "StartWaarde", "ndSpelTeller", "StartWaarde");
            HtmlHelper.AddTekst(elementSpel, " gevuld worden met een ");
            AddLinkToSectie(elementSpel, "score commando", enumMetaSectie.ScoreCommand);
            HtmlHelper.AddTekst(elementSpel, ".", true);

            // The warning text goes inside the AdvStart box; the next sentence is written to
            // elementSpel again.
            var elementCmdAlarm = HtmlHelper.AdvStart(elementSpel);
            HtmlHelper.AddTekst(elementCmdAlarm, $"Als het attribuut {Lib.Kootjes("StartWaarde")} gevuld is met een score commando, dan wordt de tellerwaarde geinitialiseerd met een waarde uit een score file.", true);

            HtmlHelper.AddTekst(elementSpel, "Voor het initialiseren van de tellerwaarde kunnen de volgende score commando's gebruikt worden: ", true);

            // Rows come directly from ScoreIO.IntStartWaardeKeyWords, one per keyword, so this
            // table follows that collection with no change needed here.
            var elementScoreCommandTab = HtmlHelper.TabStart(elementSpel, "Score commando");
            foreach (string x in ScoreIO.IntStartWaardeKeyWords)
            {
                HtmlHelper.TabValueRij(elementScoreCommandTab, x);
            }

            // The example combines both directions. StartWaarde reads gebruik/tijd/tick through a
            // score command, and DataPad writes each change back to that same path.
            var elementVb4 = HtmlHelper.VbStart(elementSpel);
            HtmlHelper.VbTitle(elementVb4, "Voorbeeld: registreer totale speeltijd.");
            HtmlHelper.VbCode(elementVb4, @"
    <SpelTeller BasisID=""tijd"" Event=""SysteemTeller"" SysteemTeller=""TijdVerstrekenInSec"" DataPad=""gebruik/tijd/tick"" StartWaarde=""_{score:gebruik/tijd/tick}_"">
");
            HtmlHelper.VbTekst(elementVb4, $@"Deze teller wordt geinitialiseerd met de (integer) waarde die volgt uit het datapad: gebruik/tijd/tick.", true);
            HtmlHelper.VbTekst(elementVb4, $@"De teller is gekoppeld aan de systeemteller 'TijdVerstrekenInSec'.", true);
            HtmlHelper.VbTekst(elementVb4, $@"Daardoor wordt iedere seconde de teller met 1 opgehoogd.", true);
            HtmlHelper.VbTekst(elementVb4, $@"De vulling van het attribuut DataPad maakt dat iedere wijziging de nieuwe tellerwaarde naar 'gebruik/tijd/tick' geschreven wordt.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            // Another bold heading without a paragraph key. It belongs to the TellersNaarFile
            // paragraph that started above.
            HtmlHelper.AddBoldTekst(elementSpel, "Schrijven naar score files.", true);
            HtmlHelper.AddTekst(elementSpel, "Tellers kunnen geschreven worden naar score files.", true);
            HtmlHelper.AddTekst(elementSpel, "De manier hiervoor is heel simpel. Vul het attribuut ");
            AddLinkToAttribuut(elementSpel, "DataPad", "ndSpelTeller", "DataPad");
            HtmlHelper.AddTekst(elementSpel, " met de doellocatie (datapad)  voor de teller.", true);
            var elementCmdAlarm1 = HtmlHelper.AdvStart(elementSpel);
            HtmlHelper.AddTekst(elementCmdAlarm1, $"Als het attribuut {Lib.Kootjes("DataPad")} gevuld is, dan worden alle tellerwaarde - en alle tellerveld wijzigingen op basis van dat pad naar een score file geschreven.", true);

            // Passes every SpelTeller node, not only ndConfig, so all places where definitions may
            // appear are listed.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.Scope);
            HtmlHelper.AddTekst(elementSpel, "Speltellers kunnen op Twee niveau's in de config tree gedefinieerd worden: ");
            WriteDefinitieLocaties(elementSpel, lstConfigNode);

            HtmlHelper.AddTekst(elementSpel, "Iedere herhaling worden alle locale root- en sectie-tellers opnieuw gecreerd.", true);
            HtmlHelper.AddTekst(elementSpel, "Tellers waarvoor geldt: IsGlobal=true, blijven vanaf creatie tot applicatie einde actief.", true);
            HtmlHelper.AddTekst(elementSpel, "Globale tellers behouden hun tellerwaarden over levelovergangen heen. Wel kunnen ze (met knopacties) gereset worden.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddLineBreak(elementSpel);

            // Groups and events are read from ndConfig, the first SpelTeller node. The warning
            // below notes that not every GroepNaam and Event combination is allowed.
            StartParagraaf(elementSpel, enumMetaSpelTellerParagraaf.SpelSpecifiek);
            HtmlHelper.AddTekst(elementSpel, $"In dit spel kunnen in het attribuut {Lib.Kootjes("GroepNaam")} de volgende groeperingen gedefinieerd worden.", true);
            WriteSpelTellerGroepen(elementSpel, ndConfig);

            HtmlHelper.AddTekst(elementSpel, "Voor iedere (spel)teller wordt de gebeurtenis vastgelegd die bepaalt waardoor of wanneer er opgehoogd wordt.", true);
            HtmlHelper.AddTekst(elementSpel, $"In dit spel ({appInfo.WerkNaam}) kunnen in het attribuut {Lib.Kootjes("Event")} de volgende gebeurtenissen gedefinieerd worden.", true);
            WriteSpelTellerEvents(elementSpel, ndConfig);

            HtmlHelper.AddTekst(elementSpel, "Let op: elke gebeurtenis (of event) heeft zijn eigen groep waarnaar (eventueel) uitgesplitst kan worden.", true);
            HtmlHelper.AddTekst(elementSpel, $"Niet alle combinaties {Lib.Kootjes("GroepNaam")} en {Lib.Kootjes("Event")} zijn dus altijd mogelijk!!", true);
            HtmlHelper.AddTekst(elementSpel, @"Het is ook mogelijk dat een gebeurtenis niet uitgesplitst kan worden.", true);

            HtmlHelper.AddLineBreak(elementSpel);
            HtmlHelper.AddTekst(elementSpel, "Speltellers worden in dit spel gebruikt voor de volgende toepassingen: ");
            // Uses the list filled at the start of the method, so this closing paragraph depends
            // on the earlier LeesAttribsFromDataType call.
            WriteUseLocaties(elementSpel, lstRootUseNode);
            HtmlHelper.AddLineBreak(elementSpel);
        }

        /// <summary>
        /// Builds a two-column table of Definitie and Uitleg with three rows, each holding a sample
        /// definition and its explanation. The variable element1 is reused for each cell. Cells
        /// created through the TabCol overload that takes text are returned, so further lines are
        /// appended to that same cell.
        /// </summary>
        static void SchrijfTellerVbTabel(XmlElement div)
        {
            var ndTabSpelTel = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(ndTabSpelTel, "Definitie", "Uitleg");

            var ndTabRij1 = HtmlHelper.TabRij(ndTabSpelTel);
            var element1 = HtmlHelper.TabCol(ndTabRij1);
            // Row 1 has an empty GroepNaam, so no sequence number is added and exactly one
            // counter, totaal, holds the sum of all players' scores.
            HtmlHelper.VbCode(element1, @"
<SpelTeller
    BasisID=""totaal""
    Event=""Score"" 
    GroepNaam=""""
/>
");
            // The explanation column is created with its first sentence, and the lines below
            // extend the same cell.
            element1 = HtmlHelper.TabCol(ndTabRij1, "Er wordt - ongeacht het aantal spelers - precies 1 teller aangemaakt. ", true);
            HtmlHelper.AddLineBreak(element1);
            HtmlHelper.VbTekst(element1, $"Deze teller heet {Lib.Kootjes("totaal")} en bevat op elk moment de SOM van: ", true);
            AddTab(element1, 2);
            HtmlHelper.VbTekst(element1, $"*) De score behaald door speler 1.", true);
            AddTab(element1, 2);
            HtmlHelper.VbTekst(element1, $"*) De score behaald door speler 2.", true);
            AddTab(element1, 2);
            HtmlHelper.VbTekst(element1, $"*) De score behaald door speler 3.", true);

            // Row 2 has GroepNaam="Speler" and no minimum, so the count equals the number of
            // players. Three players give punten0, punten1 and punten2, a 0-based series.
            var ndTabRij2 = HtmlHelper.TabRij(ndTabSpelTel);
            element1 = HtmlHelper.TabCol(ndTabRij2);
            HtmlHelper.VbCode(element1, @"
<SpelTeller 
    BasisID=""punten""
    Event=""Score"" 
    GroepNaam=""Speler""
/>
");

            element1 = HtmlHelper.TabCol(ndTabRij2, $@"In een level met drie spelers worden op basis van deze definitie drie tellers aangemaakt: ", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten0")} voor de 1e speler.", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten1")} voor de 2e speler.", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten2")} voor de 3e speler.", true);

            // Row 3 adds GroepMinAantal="2", so the count is the larger of the player count and 2.
            var ndTabRij3 = HtmlHelper.TabRij(ndTabSpelTel);
            element1 = HtmlHelper.TabCol(ndTabRij3);
            HtmlHelper.VbCode(element1, @"
<SpelTeller 
    BasisID=""punten""
    Event=""Score"" 
    GroepNaam=""Speler""
    GroepMinAantal=""2""
/>
");
            element1 = HtmlHelper.TabCol(ndTabRij3, $"Bij deze definitie worden altijd minimaal twee tellers aangemaakt.");
            HtmlHelper.AddLineBreak(element1);
            // Three players: max(3, 2) = 3, so three counters are created, the same as in row 2.
            HtmlHelper.AddTekst(element1, $@"Bij een level met 3 spelers worden 3 tellers aangemaakt: ", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten0")} voor de 1e speler.", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten1")} voor de 2e speler.", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten2")} voor de 3e speler.", true);
            HtmlHelper.AddLineBreak(element1);
            // No players, as in a menu: max(0, 2) = 2, so punten0 and punten1 are created even
            // though no player exists.
            HtmlHelper.AddTekst(element1, $@"Bij een level zonder spelers (bijv menu) worden twee tellers aangemaakt: ", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten0")}", true);
            AddTab(element1, 2);
            HtmlHelper.AddTekst(element1, $"*) {Lib.Kootjes("punten1")}", true);
        }
    }
}
