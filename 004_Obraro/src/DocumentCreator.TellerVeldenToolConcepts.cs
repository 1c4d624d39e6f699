/*
 * Builds pages of the generated HTML documentation by appending elements to XmlElement or XmlNode
 * parents that callers pass in. The methods keep no state of their own. WriteSectieTellerVelden
 * writes the explanation of counter fields into a single new div. WriteToolConcepts writes the
 * chapter 5 paragraphs, and StartToolConceptParagraaf opens each one. WriteToolConceptsInhoud and
 * WriteToolsInhoud write the link lists for chapters 5 and 4. They take their anchors from the
 * same GetAnchorParagraaf call and their numbers from the same enum values as the headings, so
 * each link points to its heading. SchrijfToolTabel and GetToolOms turn a set of tools into a
 * table of links with short descriptions.
 */
using System;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
      /// <summary>
      /// Writes the counter-field section in reading order. It covers the definition, the indexed
      /// reference, initialisation from score files, writing back to score files, a worked
      /// save/restore example, and lists of the ways fields are filled and used. The order of the
      /// calls is the order on the rendered page.
      /// </summary>
      public static void WriteSectieTellerVelden(XmlElement parentHoofdStuk, MetaAppInfo appInfo)
      {
         // Every part of the section goes into this one div and not straight into parentHoofdStuk,
         // so the whole section stays one block under the chapter.
         XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);
         HtmlHelper.AddTekst(div, "Een tellerveld is een soort van extra variabele die aan een teller gehangen kan worden.", true);
         HtmlHelper.AddLineBreak(div);

         // Definitie van het veld

         HtmlHelper.AddBoldTekst(div, "Veld definitie:", true);
         // One sentence is built from three pieces: text, a link, then the closing '.'. Only that
         // last piece passes true, the flag every sentence-ending call here uses.
         HtmlHelper.AddTekst(div, "Velden worden gedefinieerd in de SpelTeller-definitie d.m.v. de ");
         // The link text is 'veld-nodes' and the target is the node key 'ndSpelTellerVeld'. The
         // same key is used again for the StartWaarde attribute links further down.
         AddLinkToNode(div, "veld-nodes", "ndSpelTellerVeld");
         HtmlHelper.AddTekst(div, ".", true);
         HtmlHelper.AddTekst(div, "Merk op: alleen speltellers kunnen dus velden hebben.", true);
         HtmlHelper.AddLineBreak(div);

         // VbStart returns the element that takes the example's title and code, so those calls
         // target vb and not div.
         XmlElement vb = HtmlHelper.VbStart(div);
         HtmlHelper.VbTitle(vb, "Voorbeeld: veld definitie.");
         // This is a verbatim string, so each doubled quote becomes one quote character. The
         // rendered code shows StartWaarde="" and keeps the leading newline and indentation
         // exactly as written.
         HtmlHelper.VbCode(vb, @"
    <SpelTeller BasisID=""spelerscore"" Event=""Score"" GroepNaam=""Speler"">
        <Veld StartWaarde=""""/>
    </SpelTeller>" );

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);
         // Verwijzing naar het veld

         HtmlHelper.AddBoldTekst(div, "Veld verwijzing.", true);
         HtmlHelper.AddTekst(div, "Om naar een tellerveld te verwijzen moet de tellerID uitgebreid worden met een veldindex.", true);
         HtmlHelper.AddTekst(div, "Deze veldindex wordt tussen blokhaken gezet en achter het tellerID geplaatst.", true);
         HtmlHelper.AddTekst(div, "De string 'tellerID[i]' verwijst niet naar de (integer) telling, maar naar de i-de (tekst)veld-waarde.", true);
         HtmlHelper.AddTekst(div, "Veldindex 0 verwijst naar de teller zelf. Veldindex 1 naar het eerste veld. Veldindex 2 naar het tweede. Enz.", true);
         HtmlHelper.AddLineBreak(div);

         // vb is reassigned to a fresh block, so the second example does not land inside the first
         // one, which is already complete in the document.
         vb = HtmlHelper.VbStart(div);
         HtmlHelper.VbTitle(vb,"Voorbeeld: veld verwijzing.");
         // spelerscore[1] follows the indexing rule stated above. Index 1 is the first field of
         // the counter defined in the previous example, while spelerscore[0] would be the counter
         // itself.
         HtmlHelper.VbCode(vb, @"
    <Voorwerp KnopActie=""WijzigTellerVeld(P de Vries,spelerscore[1])""
");
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);


         // Setten van een veld

         HtmlHelper.AddBoldTekst(div, "Initialisatie / lezen uit score files.", true);
         HtmlHelper.AddTekst(div, "Net als de tellerwaarden, kunnen tellervelden geinitialiseerd worden op basis van een vaste waarde (tekst), of op basis van een waarde uit een score file.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Ieder veld heeft daarvoor zijn eigen attribuut ");
         // The attribute link takes the link text, the node key and the attribute name. Here the
         // text and the attribute name are both StartWaarde.
         AddLinkToAttribuut(div, "StartWaarde", "ndSpelTellerVeld", "StartWaarde");
         HtmlHelper.AddTekst(div, ".", true);
         HtmlHelper.AddTekst(div, "Het veld wordt geinitialiseerd met een tekst uit een score file als dit attribuut gevuld is met een ");
         AddLinkToSectie(div, "score commando", enumMetaSectie.ScoreCommand);
         HtmlHelper.AddTekst(div, ".", true);

         // The note goes into the element that AdvStart returns, not into div, so it is set apart
         // from the surrounding paragraph text.
         var adv = HtmlHelper.AdvStart(div);
         HtmlHelper.AddTekst(adv, "Als het attribuut " + Lib.Kootjes("StartWaarde") + " gevuld is met een score commando, dan wordt het veld geinitialiseerd met een waarde uit een score file.", true);

         HtmlHelper.AddTekst(div, "Voor het initialiseren van de tellervelden kunnen de volgende score commando's gebruikt worden: ", true);
         // The table has one column, titled 'Score commando'. Its rows are filled by the loop
         // below.
         var tabsc = HtmlHelper.TabStart(div, new string[] { "Score commando" });
         // Each keyword in ScoreIO.TekstStartWaardeKeyWords becomes one row, in enumeration order.
         // If that collection is empty, the table shows only its column title.
         foreach (var s in ScoreIO.TekstStartWaardeKeyWords)
            HtmlHelper.TabValueRij(tabsc, new string[] { s });
         HtmlHelper.AddLineBreak(div);

         // Schrijven van een veld naar score file

         HtmlHelper.AddBoldTekst(div, "Schrijven naar score files.", true);
         HtmlHelper.AddTekst(div, "Tellervelden worden naar score files geschreven als de teller waar ze bij horen naar een score file wordt geschreven.", true);
         HtmlHelper.AddTekst(div, "Hierbij wordt het veldnummer automatisch toegevoegd aan het datapad.", true);

         // advw is a separate block from adv, so the writing note is not appended to the
         // initialisation note above.
         var advw = HtmlHelper.AdvStart(div);
         HtmlHelper.AddTekst(advw, "Als het attribuut " + Lib.Kootjes("DataPad") + " van de teller gevuld is, dan worden automatisch (ook) alle tellerveld wijzigingen weggeschreven op basis van dat datapad.", true);

         HtmlHelper.AddTekst(div, "Merk op: Tellervelden hebben dus NIET een eigen datapad voor het schrijven van wijzigingen naar score file.", true);
         HtmlHelper.AddTekst(div, "Teller velden hebben wel een eigen startwaarde-attribuut voor initialisatie vanuit een score file.", true);
         HtmlHelper.AddLineBreak(div);

         // vb2 holds the whole write example: the explanatory text, the counter definition and the
         // button action. All of them target vb2 rather than div.
         var vb2 = HtmlHelper.VbStart(div);
         HtmlHelper.VbTitle(vb2, "Voorbeeld: schrijven tellervelden naar score files.");
         HtmlHelper.AddLineBreak(vb2);

         HtmlHelper.VbTekst(vb2, "Bij de volgende teller worden waarde wijzigingen weggeschreven naar: file='restore.xml', groep='level' en code='id':", true);
         // DataPad "restore/level/id" splits into the file, group and code named in the sentence
         // before it. The text after it adds field number 1 for curlevel[1].
         HtmlHelper.VbCode(vb2, @"
    <SpelTeller BasisID=""curlevel"" Event=""Geen"" DataPad=""restore/level/id"" IsGlobal=""true"">
          <Veld />
    </SpelTeller>
");
         HtmlHelper.AddTekst(vb2, "Dit geldt niet alleen voor de tellerwaarde, maar ook voor het tellerveld.", true);

         HtmlHelper.AddTekst(vb2, "Zo zal na de volgende knopactie het veld curlevel[1] gewijzigd worden in het ID van het huidige level.", true);
         HtmlHelper.AddTekst(vb2, "De nieuwe waarde van curlevel[1] zal vervolgens naar de score file geschreven worden: file='restore.xml', groep='level', code='id' en veldnummer='1'.", true);
         HtmlHelper.AddCode(vb2, @"
    KnopActie=""HerhalingIDnaarTellerVeld(curlevel[1])"" 
");

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Het volgende voorbeeld is een toepassing van het lezen en schrijven van velden naar score files.", true);
         HtmlHelper.AddLineBreak(div);

         // StartVoorbeeld receives the enumMetaVoorbeeld member for this example and returns the
         // element that the following title and code blocks are appended to.
         XmlElement vbx = StartVoorbeeld(div, enumMetaVoorbeeld.SaveEnRestoreLevel);

         HtmlHelper.VbTitle(vbx, "Voorbeeld: knoppen voor 'save level' en 'restore level'.");
         HtmlHelper.AddLineBreak(vbx);

         HtmlHelper.VbTekst(vbx, "De teller: ", true);
         // The field's StartWaarde refers to the counter's DataPad path followed by field number
         // 1. Field 1 is therefore initialised from the same location that a write of
         // LaatsteLevel[1] targets, which is how the save and restore buttons below meet.
         HtmlHelper.VbCode(vbx, @"
    <SpelTeller BasisID=""LaatsteLevel"" Event=""Geen"" DataPad=""restore/level/id"" IsGlobal=""true"">
      <Veld StartWaarde=""_{tekst:restore/level/id/1}_"" />      
    </SpelTeller>
");
         HtmlHelper.AddLineBreak(vbx);

         HtmlHelper.VbTekst(vbx, "De save knop: ", true);
         // The save button copies the current HerhalingID into LaatsteLevel[1]. Because the
         // counter has a DataPad, that change is also written to the score file.
         HtmlHelper.VbCode(vbx, @"
    <Voorwerp Plaatje=""save.png"" KnopTrigger=""indrukknop"" 
        KnopActie=""HerhalingIDnaarTellerVeld(LaatsteLevel[1])"" 
        Breedte=""50"" Hoogte=""-1"" CenterX=""0"" CenterY=""768"" DeltaX=""50"" DeltaY=""-50""  
        LaagIndex=""-1"" Orientatie=""0"" />
");
         HtmlHelper.AddLineBreak(vbx);

         HtmlHelper.VbTekst(vbx, "De restore knop: ", true);
         // The restore button puts two actions in one KnopActie, separated by '|': first
         // TellerVeldNaarVolgendeHerhalingID on the stored field, then VolgendeLevel.
         HtmlHelper.VbCode(vbx, @"
    <Voorwerp Plaatje=""NextLevel.png"" KnopTrigger=""indrukknop"" 
        KnopActie=""TellerVeldNaarVolgendeHerhalingID(LaatsteLevel[1])|VolgendeLevel""          
        Breedte=""50"" Hoogte=""-1"" CenterX=""0"" CenterY=""768"" DeltaX=""100"" DeltaY=""-50""  
        LaagIndex=""-1"" Orientatie=""0"" />        
");
    
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // lezen en schrijven van velden

         HtmlHelper.AddBoldTekst(div, "Wijzigen en lezen van velden: ", true);
         HtmlHelper.AddTekst(div, "Velden moeten eerst gevuld (gewijzigd) worden voordat ze gebruikt (gelezen) kunnen worden.", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Velden kunnen gevuld worden via: ", true);
         // The element that AddTab returns is ignored here, and the bullet text goes to div.
         // WriteToolConceptsInhoud and WriteToolsInhoud do use the returned element.
         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) ");
         AddLinkToAttribuut(div, "Initialisatie spelteller", "ndSpelTellerVeld", "StartWaarde");
         HtmlHelper.AddTekst(div, ".", true);

         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) Knopacties: ");
         // The enum member name is used both as the link text and as the target keyword. Renaming
         // enumAppActie.WijzigTellerVeld therefore changes both sides together.
         AddLinkToActionStringKeyWord(div, enumAppActie.WijzigTellerVeld.ToString(), "AppActies", enumAppActie.WijzigTellerVeld.ToString());
         HtmlHelper.AddTekst(div, ", ");
         AddLinkToActionStringKeyWord(div, enumAppActie.HerhalingIDnaarTellerVeld.ToString(), "AppActies", enumAppActie.HerhalingIDnaarTellerVeld.ToString());
         HtmlHelper.AddTekst(div, ", etc.", true);

         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) ");
         AddLinkToAttribuut(div, "De output van een invoerpad", "ndVoorwerp", "InvoerpadTarget");
         HtmlHelper.AddTekst(div, ".", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Velden kunnen gebruikt worden bij/om: ", true);
         
         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) ");
         AddLinkToAttribuut(div, "De initialisatie van een invoerpad", "ndVoorwerp", "InvoerpadSource");
         HtmlHelper.AddTekst(div, ".", true);

         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) Levelkeuze via de knopactie: ");
         // AddLinkToActionStringName takes only the action name and the section. This differs from
         // AddLinkToActionStringKeyWord above, which also takes a separate keyword.
         AddLinkToActionStringName(div, enumAppActie.TellerVeldNaarVolgendeHerhalingID.ToString(), "AppActies");
         HtmlHelper.AddTekst(div, ".", true);

         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) Aanroep van PopUpImages bij opgeven van parameters. Zie knopactie: ");
         AddLinkToActionStringName(div, enumAppActie.StartVoorwerpPopUpImages.ToString(), "AppActies");
         HtmlHelper.AddTekst(div, ".", true);

         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "*) Wijzigen van een systeemwaarde. Zie knopactie: ");
         AddLinkToActionStringName(div, enumAppActie.TellerVeldNaarSysteemWaarde.ToString(), "AppActies");
         HtmlHelper.AddTekst(div, ".", true);
         

        
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

      }

      /// <summary>
      /// Maps a chapter 5 paragraph to its display title. Both the link list and the paragraph
      /// heading use this method, so they show the same text. Any member that is not listed returns
      /// String.Empty, which leaves only the number (and "Concept: " in the link list).
      /// </summary>
      private static string GetToolConceptTitle(enumMetaParToolConcepts par)
      {
         switch (par)
         {
            case enumMetaParToolConcepts.Documentatie: return "Documentatie.";
            case enumMetaParToolConcepts.Logging: return "Logging.";
            case enumMetaParToolConcepts.Controles: return "Geautomatiseerde controles en inventarisaties.";
            case enumMetaParToolConcepts.Migraties: return "Migraties.";
            case enumMetaParToolConcepts.Schemas: return "Schemas.";
            case enumMetaParToolConcepts.Inpakken: return "In- en uitpakken.";
            case enumMetaParToolConcepts.Scenarios: return "Scenarios.";
            case enumMetaParToolConcepts.Templates: return "Templates.";
            case enumMetaParToolConcepts.Verrijken: return "Verrijken.";
            default: return String.Empty;
         }
      }
      /// <summary>
      /// Writes the chapter 5 link list with one entry per enumMetaParToolConcepts member. Entries
      /// come in Enum.GetValues order, sorted by underlying value, not in the order
      /// WriteToolConcepts writes the paragraphs.
      /// </summary>
      private static void WriteToolConceptsInhoud(XmlElement div)
      {
         HtmlHelper.AddLineBreak(div);
         foreach (enumMetaParToolConcepts paragraaf in Enum.GetValues(typeof(enumMetaParToolConcepts)))
         {
            // The element returned by AddTab(div, 3) takes the link and its line break, so both
            // sit inside that indented element.
            XmlElement adv = AddTab(div, 3);

            // The anchor id comes from the same GetAnchorParagraaf overload that
            // StartToolConceptParagraaf uses, so the link lands on the matching heading.
            string ankerId = GetAnchorParagraaf(paragraaf);

            // The number is the underlying enum value plus one. A member with value 0 gives "5.1
            // Concept: " plus its title, and a member with value 3 gives "5.4 Concept: ".
            string titel = "5" + "." + ((int)paragraaf + 1).ToString()
                            + " Concept: " + GetToolConceptTitle(paragraaf);
            HtmlHelper.AddAncherLink(adv, ankerId, titel);
            HtmlHelper.AddLineBreak(adv);
         }
      }
      /// <summary>
      /// Opens one chapter 5 paragraph by placing its anchor and an H3 heading under parent. Every
      /// paragraph in WriteToolConcepts starts with this call.
      /// </summary>
      private static void StartToolConceptParagraaf(XmlNode parent, enumMetaParToolConcepts paragraaf)
      {

         string ancherPoint = GetAnchorParagraaf(paragraaf);

         string toolTitle = GetToolConceptTitle(paragraaf);

         // This uses the same numbering as the link list, but without the "Concept: " prefix. The
         // value 0 gives "5.1 Documentatie." here and "5.1 Concept: Documentatie." in the list.
         string titel = "5" + "." + ((int)paragraaf + 1).ToString() + " " + toolTitle;

         // The anchor point is added before the heading, so a link to ankerId lands just above the
         // H3 title.
         HtmlHelper.AddAncherPoint(parent, ancherPoint);
         HtmlHelper.AddHeaderTekst(parent, "H3", titel);
      }
      /// <summary>
      /// Writes the chapter 5 body into one div, one paragraph per concept, in a fixed code order.
      /// Each heading number comes from the enum value in StartToolConceptParagraaf, not from its
      /// position here.
      /// </summary>
      private static void WriteToolConcepts(XmlNode parentHoofdStuk, MetaAppInfo appInfo)
      {
         XmlElement div = HtmlHelper.AddDiv(parentHoofdStuk);

         // Documentatie
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Documentatie);

         HtmlHelper.AddTekst(div, "Alle documentatie wordt vanuit de executable gegenereerd.", true);
         HtmlHelper.AddTekst(div, "Op deze manier is versie en documentatie gekoppeld.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "De documentatie wordt gegenereerd via de AppMode(s): ", true);
         // With a single tool, SchrijfToolTabel produces a header row and one row linking to the
         // Documentatie tool paragraph.
         SchrijfToolTabel(div, enumMetaParTools.Documentatie);
         HtmlHelper.AddLineBreak(div);

         // Logging
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Logging);

         HtmlHelper.AddTekst(div, "Logging is het wegschrijven van data tijdens het spelen van het spel.", true);
         HtmlHelper.AddTekst(div, "Denk hierbij aan: foutmeldingen, tellerwaarden, etc.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "Logging wordt gestart via de appmode(s): ", true);
         SchrijfToolTabel(div, enumMetaParTools.Testing);
         HtmlHelper.AddTekst(div, "Logging kan gebruikt worden voor testen van xaml-code:", true);
         HtmlHelper.AddLineBreak(div);

         var vbTestXaml = StartVoorbeeld(div, enumMetaVoorbeeld.TestXaml);
         HtmlHelper.VbTitle(vbTestXaml, "Voorbeeld testen xaml-code.");
         HtmlHelper.AddLineBreak(vbTestXaml);
         HtmlHelper.AddTekst(vbTestXaml, "Start de test-mode m.b.v. deze settingsfile:", true);
         // In the verbatim string, the doubled quotes become single quotes, so the rendered
         // settings file shows AppMode="testing" and StartHerhalingID="testxaml".
         HtmlHelper.VbCode(vbTestXaml, @"
    <?xml version=""1.0""?>
    <Settings>
        <StartUpPars AppMode=""testing"" StartHerhalingID=""testxaml"" />
    </Settings>
");
         HtmlHelper.AddTekst(vbTestXaml, "Merk op dat bij starten van de applicatie naar de herhaling 'testxaml' wordt gesprongen.", true);
         HtmlHelper.AddLineBreak(vbTestXaml);
         HtmlHelper.AddLineBreak(vbTestXaml);
         HtmlHelper.AddTekst(vbTestXaml, "Voeg in de config (tijdelijk!) de volgende sectie definitie toe.", true);
         HtmlHelper.AddTekst(vbTestXaml, "Omdat in de settingsfile een verwijzing naar de herhaling 'testxaml' staat,", true);
         HtmlHelper.AddTekst(vbTestXaml, "maakt niet uit of deze sectie vooraan, achteraan of ergens daartussen wordt toegevoegd.", true);
         // The Herhaling ID "testxaml" in this sample matches the StartHerhalingID in the settings
         // sample above. The text around it relies on that match.
         HtmlHelper.VbCode(vbTestXaml, @"  
    <Sectie>    
        <Voorwerp XamlControlFile=""plaatje.xaml"" Orientatie=""0"" CenterX=""512"" CenterY=""384"" Breedte=""400""  />
        <Herhalingen>
          <Herhaling ID=""testxaml"" Achtergrond=""water.jpg"" IsLeeg=""true"" />
        </Herhalingen>
    </Sectie>");
         HtmlHelper.AddTekst(vbTestXaml, "Het voorwerp in deze sectie toont de te testen xaml-file.", true);
         HtmlHelper.AddTekst(vbTestXaml, "In geval van een fout, wordt (in de testmode) een log met de foutmelding gecreeerd.", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Controles
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Controles);

         HtmlHelper.AddTekst(div, "Geautomatiseerde controles worden gestart via de appmode(s): ", true);
         // Three tools are passed through params, so the table has a header row and three rows, in
         // the order given here.
         SchrijfToolTabel(div, enumMetaParTools.Check, enumMetaParTools.SilentCheck, enumMetaParTools.Scan);
         HtmlHelper.AddBoldTekst(div, "Check-Logfile:", true);
         HtmlHelper.AddTekst(div, "In deze logfile vind je achtereenvolgens:", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "A) Een header die aangeeft wat, wanneer gescand is.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "B) Alle Versie informatie die gebruikt kan worden voor het opsporen van versie conflicten.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "C) De sectie bewerkingen somt alle (relevante) acties op die uitgevoerd zijn tijdens de check.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "D) Een inventarisatie om inzicht te geven op kwetsbare plekken: include-files, herhaling verwijzingen, etc.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "E) Een lijst met op te lossen fouten.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "F) Een lijst met waarschuwingen. Let op: deze kan false-positives bevatten.", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "G) Een bestands inventarisatie.", true);
            HtmlHelper.AddLineBreak(div);
         // This expands item D of the list above, followed by the table that
         // SchrijfCheckInventarisatieTabel appends to div.
         HtmlHelper.AddTekst(div, "D) Kwetsbare plekken inventarisatie.", true);
         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "Deze inventarisatie levert de volgende informatie: ", true);
         SchrijfCheckInventarisatieTabel(div);


            HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Migraties
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Migraties);

         HtmlHelper.AddTekst(div, "Migraties wordt gestart via de appmode: ", true);
         SchrijfToolTabel(div, enumMetaParTools.Migreer);
         HtmlHelper.AddBoldTekst(div, "Versies en compatabiliteit", true);
         HtmlHelper.AddTekst(div, "Bij wijzigingen in de applicatie logica (c# code) wordt gestreefd naar backward compatability.", true);
         HtmlHelper.AddTekst(div, "Dit is niet altijd mogelijk. Daarom kunnen oude vullingen niet altijd gebruikt worden door nieuwere versies van een executables.", true);
         HtmlHelper.AddLineBreak(div);

         // This call does not pass true, so the next sentence, "Er gelden de volgende
         // vuistregels:", follows straight after it.
         HtmlHelper.AddTekst(div, "Breuken in de backward compatabiliteit vallen altijd samen met een stap in de versie nummering. Bijvoorbeeld 3.4 naar 4.0.");
            HtmlHelper.AddTekst(div, "Er gelden de volgende vuistregels:", true);
            HtmlHelper.AddLineBreak(div);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Vullingen gemaakt met een executable 'versie < 2.0' zijn niet compatible met excecutables 'versie >= 2.0' ", true);
            AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Vullingen gemaakt met een executable 'versie < 4.0' zijn niet compatible met executables 'versie >= 4.0' ", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "Bovendien geldt: ");
            // This adv is local to WriteToolConcepts and is unrelated to the variable of the same
            // name in WriteSectieTellerVelden. The migration note goes into it and not into div.
            var adv = HtmlHelper.AdvStart(div);
            HtmlHelper.AddTekst(adv, "Vullingen gemaakt met een executable '2.0 < versie < 4.0' kunnen voor 95% geautomatiseerd gemigreerd worden m.b.v. de tool: migreer.", true);
         HtmlHelper.AddTekst(div, "Verder is het streven dat de resterende 5% zichtbaar is in de ");
         // The link targets the paragraph of the Check tool in chapter 4, through the
         // enumMetaParTools overload of AddLinkToParagraaf.
         AddLinkToParagraaf(div, "check-log", enumMetaParTools.Check);
         HtmlHelper.AddTekst(div, ".", true);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Schemas
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Schemas);

         HtmlHelper.AddTekst(div, "Met behulp van de volgende tools worden schema's gecreeerd: ", true);
         // The three tools become three table rows, each linked to its own chapter 4 paragraph.
         SchrijfToolTabel(div, enumMetaParTools.Schema, enumMetaParTools.SettingSchema, enumMetaParTools.VerrijkerFiles);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Inpakken
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Inpakken);

         HtmlHelper.AddTekst(div, "In de SpelMode kunnen twee soorten content gebruikt worden:", true);
         
         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "1) Resource-folder met subdirectories", true);
         
         AddTab(div, 1);
         HtmlHelper.AddTekst(div, "2) Resource-folder met het databestand " + Lib.Kootjes("resources.dat") + " en index bestand " + Lib.Kootjes("index.xml") + ".", true);
       
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddTekst(div, "De applicatie bepaalt op basis van de file system welke contentsoort van toepassing is.", true);
         HtmlHelper.AddTekst(div, "Daarom geldt: Het databestand en de indexfile mogen niet hernoemd worden.", true);
         HtmlHelper.AddLineBreak(div);

         HtmlHelper.AddTekst(div, "In- en uitpakken wordt gestart via de appmodes: ", true);
         SchrijfToolTabel(div, enumMetaParTools.PakIn, enumMetaParTools.PakUit);

         HtmlHelper.AddBoldItalicTekst(div, "Video bestanden.", true);
         HtmlHelper.AddTekst(div, "Voor video bestanden geldt: de applicatie kan deze niet lezen uit het databestand.", true);
         HtmlHelper.AddTekst(div, "Om het aantal bestanden bij distributie te beperken, worden zij door de tool WEL ingepakt.", true);
         HtmlHelper.AddTekst(div,"De eerste keer dat een video bestand vervolgens geopend wordt, wordt zij eerst uitgepakt en daarna afgespeeld.", true);
         HtmlHelper.AddTekst(div,"Alle volgende keren dat zij geopend wordt, wordt direct het uitgepakte bestand gebruikt.", true);
         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Scenarios
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Scenarios);

         HtmlHelper.AddTekst(div, "Een start scenario wordt gecreeerd m.b.v de AppMode: ", true);
         SchrijfToolTabel(div, enumMetaParTools.ScenarioStart);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Templates
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Templates);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

         // Verrijken
         StartToolConceptParagraaf(div, enumMetaParToolConcepts.Verrijken);

         HtmlHelper.AddLineBreak(div);
         HtmlHelper.AddLineBreak(div);

      }

      /// <summary>
      /// Appends a two-column table (tool and description) with one row for each tool, in argument
      /// order. If no tools are passed, only the header row is written.
      /// </summary>
      private static void SchrijfToolTabel(XmlElement parent, params enumMetaParTools[] tools)
      {
         var tab = HtmlHelper.TabStart(parent);
         HtmlHelper.TabHeaderRij(tab, new string[] { "Tool", "Omschrijving" });
         foreach (var t in tools)
         {
            var tabRij = HtmlHelper.TabRij(tab);
            XmlElement xCol1 = HtmlHelper.TabCol(tabRij);
            // The first cell holds a link whose text is the enum member name and whose target is
            // that tool's paragraph.
            AddLinkToParagraaf(xCol1, t.ToString(), t);
            // The second cell gets the text from GetToolOms. For a tool without a case there, this
            // cell is empty.
            HtmlHelper.TabCol(tabRij, GetToolOms(t));
         }
      }

      /// <summary>
      /// Returns the one-line description of a tool. It is used for the second column of
      /// SchrijfToolTabel. Any enumMetaParTools member not listed returns String.Empty.
      /// </summary>
      public static string GetToolOms(enumMetaParTools tool)
      {
         switch (tool)
         {
            case enumMetaParTools.Check: return "Geautomatiseerde controle van de config.";
            case enumMetaParTools.Documentatie: return "Deze documentatie wordt gegenereerd.";
            case enumMetaParTools.Migreer: return "Geautomatiseerde migratie van de config.xml (en vulling).";
            case enumMetaParTools.PakIn: return "Maakt van de resource-directory een resource-bestand.";
            case enumMetaParTools.PakUit: return "In deze mode wordt de (ingepakte) vulling uitgepakt.";
            case enumMetaParTools.Scan: return "Start voorwerp-inventarisatie.";
            case enumMetaParTools.ScenarioStart: return "Creeer een start scenario.";
            case enumMetaParTools.Schema: return "Creatie van xml-schema voor configfile.";
            case enumMetaParTools.SettingSchema: return "Creatie van xml-schema voor settingsfile.";
            case enumMetaParTools.SilentCheck: return "Tool voor het automatiseren van stille controles.";
            case enumMetaParTools.Testing: return "Start spel met extra log functionaliteit voor test/log doeleinden.";
            case enumMetaParTools.VerrijkerFiles: return "Creatie van verrijkerfile's (inclusief schema's) voor start-scenario's.";
            default: return String.Empty;
         }
      }
      /// <summary>
      /// Writes the chapter 4 link list with one entry per enumMetaParTools member, in
      /// Enum.GetValues order. It uses the same scheme as WriteToolConceptsInhoud but with
      /// enumMetaParTools.
      /// </summary>
      private static void WriteToolsInhoud(XmlElement div)
      {
         HtmlHelper.AddLineBreak(div);
         foreach (enumMetaParTools tool in Enum.GetValues(typeof(enumMetaParTools)))
         {
            XmlElement adv = AddTab(div, 3);

            string ankerId = GetAnchorParagraaf(tool);

            // The title is "4." plus the underlying value plus one, then " Tool: " and the member
            // name. A member with value 2 named Migreer would give "4.3 Tool: Migreer".
            string titel = "4" + "." + ((int)tool + 1).ToString()
                            + " Tool: " + tool.ToString();
            HtmlHelper.AddAncherLink(adv, ankerId, titel);
            HtmlHelper.AddLineBreak(adv);
         }
      }
   }


}
