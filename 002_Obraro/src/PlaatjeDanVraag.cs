/*
 * Defines a quiz scenario that shows a picture first and then a question with answer options. It
 * writes Dutch HTML text into a given div element, describing both the scenario and the input XML
 * it expects. It registers four merge templates with their field names, a background placeholder,
 * embedded image resources and a bubble directory. It then fills those templates with records
 * built from the _groepen and _mediaItems collections. The root template embeds the media item and
 * group templates through the _{MEDIAITEMREGELS}_ and _{GROEPREGELS}_ markers, and the group
 * template embeds the item template through _{ITEMREGELS}_, so each item record is attached to its
 * group by that group's zero-based position.
 */
using System;
using System.Linq;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// Each override below supplies one part of the scenario for KwisScenarioBase: descriptive
    /// HTML, template texts, assets, directories or merge records.
    /// </summary>
    public class PlaatjeDanVraag : KwisScenarioBase
    {
        #region ScenarioBase Implementations

        //  -----------------------------------------------------------------------------------------------------
        //  NAAM.
        //  -----------------------------------------------------------------------------------------------------
        /// <summary>
        /// NAAM.
        /// </summary>
        public override string ScenarioName => "PlaatjeDanVraag";

        //  -----------------------------------------------------------------------------------------------------
        //  SCHRIJF OMSCHRIJVING.
        //  -----------------------------------------------------------------------------------------------------
        /// <summary>
        /// Schrijf een omschrijving van het te genereren scenario.
        /// Overerfd om de hierbij nodige specifieke informatie toe te voegen. 
        /// </summary>
        /// <param name="div"></param>
        public override void SchrijfOms(XmlElement div)
        {
            // ScenarioName is concatenated into the first sentence, so changing that property also
            // changes the text shown to the reader.
            HtmlHelper.AddTekst(div, "Het scenario "+ScenarioName+" maakt een vulling voor de quiz basis van:");
            // The tab added before each bullet line indents that line one level, so each of the
            // two "*)" lines gets its own AddTab call.
            DocumentCreator.AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een xml-bestand met vragen.");
            DocumentCreator.AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een set plaatjes.");

            // The line break separates the list of required inputs from the description of the
            // quiz type that follows.
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De quiz is van het type: toon plaatje/foto, daarna vraag met antwoorden.");
            // The three-option limit matches the item template, which fills only three Optie
            // elements from data; that template also has no explanation placeholder, which agrees
            // with the first half of this sentence.
            HtmlHelper.AddTekst(div, "Let op: bij het default thema wordt geen uitleg getoond en zijn er per vraag maximaal 3 opties.");
        }

        //  -----------------------------------------------------------------------------------------------------
        //  DOCUMENTEER INPUT DIRECTORY.
        //  -----------------------------------------------------------------------------------------------------
        /// <summary>
        /// Documenteer hoe de InputDirectory gevuld moet worden voordat dit scenario kan worden gegenereerd.
        /// </summary>
        /// <param name="div"></param>
        public override void DocumentInputDirectory(XmlElement div)
        {
            // This text is the user-facing specification of the input XML, so it should stay in
            // step with the fields that CreateTemplateData reads: MediaItem Naam and Bestand,
            // Groep Plaatje, and Item MediaNaam, Vraag, Opties and Waarden.
            HtmlHelper.AddBoldItalicTekst(div, "Xml-bestand met vragen.");
            HtmlHelper.AddTekst(div, "Dit bestand moet in de root van de input directory staan.");
            HtmlHelper.AddTekst(div, "Het (lexicaal) eerste xml-bestand in de root wordt geinterpreteerd als vragen-bestand.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De xml moet de volgende voorgeschreven nodes bevatten:");

            HtmlHelper.AddLineBreak(div);
            // TabStart returns the table element; the header and every row must be added to tav,
            // not to div, or they end up outside the table.
            var tav = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tav, new[] { "Node", "Attributen", "Text-node", "Subnode van .. " });
            // string.Join with ", " gives the cell text "Naam, Bestand". Rows 62 to 64 join with
            // "," but that never shows, because a one-element array joins to just that element.
            HtmlHelper.AddTableRow(tav, new[] { "MediaItem", string.Join(", ", new [] { "Naam", "Bestand" }), "Nee", "geen beperkingen" });
            HtmlHelper.AddTableRow(tav, new[] { "Groep", string.Join(", ", new [] { "Plaatje" }), "Nee", "geen beperkingen" });
            HtmlHelper.AddTableRow(tav, new[] { "Item", string.Join(",", new [] { "MediaNaam" }), "Nee", " 1.. N per Groep" });
            // An empty string array joins to an empty string, so the Attributen cell stays blank
            // for Vraag and Optie, whose content lives in the text node instead.
            HtmlHelper.AddTableRow(tav, new[] { "Vraag", string.Join(",", new string[] { }), "Ja", " 1 per Item" });
            // The stated count of three per Item corresponds to the optie0 to optie2 and waarde0
            // to waarde2 markers that the item template fills from data.
            HtmlHelper.AddTableRow(tav, new[] { "Optie", string.Join(",", new string[] { }), "Ja", " 3 per Item" });


            // The Add 1 to Add 3 notes below expand on the table rows above, in the same order as
            // they are referenced.
            HtmlHelper.AddBoldItalicTekst(div, "Add 1)");
            HtmlHelper.AddTekst(div, "Op de Groep-node kan OOK het attribuut " + Lib.Kootjes("MediaNaam") + " gedefinieerd worden.");
            HtmlHelper.AddTekst(div, "De waarde van dit attribuut wordt gebruikt als default voor de items.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "Add 2)");
            HtmlHelper.AddTekst(div, "Per item nodes kunnen 3 opties gedefinieerd worden.");
            // The highest value matters because each option's value is written into its Optie
            // Waarde attribute, and that attribute is how the best answer is recognised.
            HtmlHelper.AddTekst(div, "Het goede antwoord moet de hoogste waarde krijgen.");
            HtmlHelper.AddTekst(div, "De standaard template gebruikt alleen de eerste drie opties.");

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "Add 3)");
            // The MediaNaam written into each Item must equal a Naam emitted by one of the
            // MEDIAITEMREGELS rows; that shared key is what joins a question to its picture.
            HtmlHelper.AddTekst(div, "Het attribuut Item.MediaNaam verwijst naar het media item met dezelfde key: MediaItem.Naam");
        }
        #endregion ScenarioBase Implementations
        #region Register Templates
        //  XML-merge templates.
        // ///////////////////////////////////////////////////////////////////////////////////////
        public const string cNameMediaItemRegels  = "MEDIAITEMREGELS";
        /// <summary>
        /// These constants serve both as template names for RegisterTemplate and AddRecord and as
        /// the text of the markers inside the parent templates: _{MEDIAITEMREGELS}_ and
        /// _{GROEPREGELS}_ in the root, and _{ITEMREGELS}_ in the group. Renaming a constant
        /// without editing the matching marker breaks the nesting.
        /// </summary>
        public const string cNameGroepRegels      = "GROEPREGELS";
        public const string cNameItemRegels       = "ITEMREGELS";
        //  -----------------------------------------------------------------------------------------------------
        //  TEMPLATES REGISTREREN.
        //  -----------------------------------------------------------------------------------------------------
        /// <summary>
        /// Template registratie.
        /// Overerfd om templates met specifieke info te vullen.
        /// Minimaal te overschrijven:  RootTemplateName.
        ///                             <seealso cref="RegisterTemplate(string,string,string[])"/>
        /// </summary>
        protected override void RegisterTemplates()
        {
            // The field-name arrays are positional: the Nth value in a record passed to AddRecord
            // replaces the marker _{name}_ for the Nth name here. So the root record built in
            // CreateTemplateData must list the group count, the pipe string and the stack count in
            // exactly this order.
            RegisterTemplate(RootTemplateName,      GetRootTemplateTekst(), new string[] { "aantalgroepen", "groeppipestring", "aantalstapels" });
            // medianaam and vraagplaatje receive mediaItem.Naam and mediaItem.Bestand in that
            // order; the template writes vraagplaatje into both the Bestand and Still attributes.
            RegisterTemplate(cNameMediaItemRegels,  GetMediaItemRegelsTemplateTekst(), new string[] { "medianaam", "vraagplaatje" });
            // The group template has a single field, which receives groep.Plaatje; its nested
            // _{ITEMREGELS}_ marker is filled by item records rather than by this field list.
            RegisterTemplate(cNameGroepRegels,      GetGroepRegelsTemplateTekst(), new string[] { "plaatje" });
            RegisterTemplate(cNameItemRegels,       GetItemRegelsTemplateTekst(), new string[] { "medianaam", "plaatje", "vraag", "optie0", "optie1", "optie2", "optie3", "waarde0", "waarde1", "waarde2" });
        }

        /// <summary>
        /// Template registratie.
        /// Overerfd om bestanden/assets te registreren specifiek voor dit scenario.
        /// </summary>
        protected override void RegisterBestanden()
        {
            // 1)   Standaard Plaatje die meteen wordt aangemaakt door de Scenario-Framework.
            RegisterPlaceHolder("background.png", "background.jpg", "Standaard achtergrond plaatje voor de levels.", DefItem.ContentDir, new string[] { RootTemplateName }, System.Windows.Media.Colors.MintCream);

            // 2 en verder)     Plaatjes die worden aangemaakt en geregistreerd door het code van de Scenario-Framework.
            RegisterEmbeddedResource("copy.png",                  "copy.png",                     "copy.png",                     "Copyright tekst bij logo.", "Voorwerpen", RootTemplateName);
            RegisterEmbeddedResource("Obraro_trans.png",          "Obraro_trans.png",             "Obraro_trans.png",             "Plaatje voor logo.", "Voorwerpen", RootTemplateName);
            RegisterEmbeddedResource("Schuif.png",                "Schuif.png",                   "Schuif.png",                   "Schuifknop boven. Standaard zichtbaar.", "Voorwerpen", RootTemplateName);
            RegisterEmbeddedResource("Schuif2.png",               "Schuif2.png",                  "Schuif2.png",                  "Schuifknop onder. Zichtbaar na indrukken. (='bevestig' knop)", "Voorwerpen", RootTemplateName);
            RegisterEmbeddedResource("br_links.png",              "br_links.png",                 "br_links.png",                 "Linker plaatje voor de rand.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("br_midden.png",             "br_midden.png",                "br_midden.png",                "Midden plaatje voor de rand.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("br_rechts.png",             "br_rechts.png",                "br_rechts.png",                "Rechter plaatje voor de rand.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("knoprand.png",              "knoprand.png",                 "knoprand.png",                 "Transparantplaatje gebruiken bij 'onzichtbare voorwerpen'.", "Voorwerpen", RootTemplateName);
            RegisterEmbeddedResource("wiel.png",                  "wiel.png",                     "wiel.png",                     "Plaatje voor het wiel waar de stapels op/aan geplaatst worden.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("spaken.png",                "spaken.png",                   "spaken.png",                   "Plaatje voor de spaken die de stapels aan het wiel verbinden.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("stapel.png",                "stapel.png",                   "stapel.png",                   "Plaatje voor de achtergrond/container van de stapels.", DefSpeler.SystemDir, RootTemplateName);
            // Here the third name differs in case from the first two: SpelKnop.png, which is the
            // spelling the root template's Knop element uses.
            RegisterEmbeddedResource("spelknop.png",              "spelknop.png",                 "SpelKnop.png",                  "Spelknop", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("NextLevel.png",             "NextLevel.png",                "NextLevel.png",                "Volgende level knop.", "Voorwerpen", RootTemplateName );

            // These four images form each player: the base image sets the touch area, the elastic
            // links the player to its start button, and the two button images show the active and
            // inactive state. All four are referenced by the Speler blocks in the root template.
            RegisterEmbeddedResource("spelerachterkant.png",      "spelerachterkant.png",         "spelerachterkant.png",         "Basisplaatje voor de speler. Deze bepaalt de touchgevoeligheid.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("elastiek.png",              "elastiek.png",                 "elastiek.png",                 "Plaatje voor het elastiek dat de speler met de startknop verbindt.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("ik-doe-mee.png",            "ik-doe-mee.png",               "ik-doe-mee.png",               "Startknop: voor activering van de speler.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("ik-stop.png",               "ik-stop.png",                  "ik-stop.png",                  "Startknop: voor deactivering van de speler.", DefSpeler.SystemDir, RootTemplateName);

            // The option frames are used by the SpelerTemplate states. kader_groot sits behind the
            // question, kader_klein_geselecteerd and kader_klein mark active and inactive options,
            // and kader_klein_goed and kader_klein_fout show right and wrong answers in the
            // explanation state.
            RegisterEmbeddedResource("kader_klein_goed.png",      "kader_klein_goed.png",         "kader_klein_goed.png",         "Plaatje achter de optie als deze goed is.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("kader_klein_fout.png",      "kader_klein_fout.png",         "kader_klein_fout.png",         "Plaatje achter de optie als deze fout is.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("kader_klein_geselecteerd.png", "kader_klein_geselecteerd.png", "kader_klein_geselecteerd.png", "Plaatje achter de optie als deze geselecteerd is.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("kader_klein.png",           "kader_klein.png",              "kader_klein.png",              "Plaatje achter de optie als deze niet geselecteerd is.", DefSpeler.SystemDir, RootTemplateName);
            RegisterEmbeddedResource("kader_groot.png",           "kader_groot.png",              "kader_groot.png",              "Achtergrond van de vraagtekst.", DefSpeler.SystemDir, RootTemplateName);
        }
        /// <summary>
        /// The Bellen directory, with bel.png as its image, supplies the bubbles for the SpelBellen
        /// element in the root template, whose BelDir points at a Bellen subfolder.
        /// </summary>
        protected override void RegisterDirs()
        {
            //  Bellen directory
            RegisterScenarioDir(DefSpeler.SystemDir + "\\Bellen", DefSpeler.SystemDir + "\\Bellen", "Bellen", new string[] { "bel.png" });
        }

        #endregion
        #region Create Template Data 

        //  CreateTemplateData
        // ///////////////////////////////////////////////////////////////////////////////////////
        protected override void CreateTemplateData(TemplateMerger merger, ScenarioStartData data)
        {
            // With a null merger the method adds no records and returns without error.
            if (merger != null)
            {
                //  RIJ: ROOT
                //  =====================================================================================
                var aantalGroepen    = Math.Min(_groepen.Count(), 9); //  Maximaal 9. 1 als er geen groepen zijn.
                // Worked examples: 0 groups gives Min(0, 9) = 0, then Max(0, 1) = 1; 4 groups
                // stays 4; 12 groups is cut to 9. The result always lies in the range 1 to 9.
                aantalGroepen        = Math.Max(aantalGroepen, 1);

                // This is the unclamped count, so it can differ from aantalStapels. With 12 groups
                // it is "12" against "9", and with 0 groups it is "0" against "1".
                var nAantalGroepen   = _groepen.Count().ToString();
                // The group names are joined in collection order; for example, groups named A, B
                // and C give "A|B|C", and no groups give an empty string.
                var groepString      = string.Join("|", _groepen.Select(x => x.Naam)); //  List op basis van namen blijkt te werken.
                // This string fills the AantalStapels attribute of the Herhaling element, so the
                // wheel gets one stack per group, up to nine.
                var aantalStapels    = aantalGroepen.ToString();
                var data2            = new[] { nAantalGroepen, groepString, aantalStapels };
                // The root template receives exactly one record per call, and its three values
                // follow the field order registered for RootTemplateName.
                merger.AddRecord(RootTemplateName, data2);

                //  RIJEN: MEDIA ITEMS.
                //  =====================================================================================
                foreach (var mediaItem in _mediaItems)
                {
                    // data2 is reassigned for every media item, giving one MediaItem row per entry
                    // in _mediaItems, in collection order.
                    data2   = new[] { mediaItem.Naam, mediaItem.Bestand };
                    merger.AddRecord(cNameMediaItemRegels, data2);
                }

                //  RIJEN: GROEPEN.
                //  =====================================================================================
                var nGroep = -1;
                // nGroep starts at -1 and is incremented first, so the first group is 0 and nGroep
                // always equals the position of the group record added just below.
                foreach (var groep in _groepen)
                {
                    nGroep++;

                    // Only Plaatje goes into the group record; the Groep element's items come from
                    // the item records added in the inner loop.
                    data2 = new[] { groep.Plaatje };
                    merger.AddRecord(cNameGroepRegels, data2);

                    //  RIJ: ITEMS.
                    //  =====================================================================================
                    foreach (var item in groep.Items)
                    {
                        // Values are matched by position to the registered item field names:
                        // medianaam, plaatje, vraag, optie0 to optie3, waarde0 to waarde2. Opties and Waarden must
                        // each hold at least four entries, or the indexing throws before this
                        // item's row is added.
                        var itemData = new[]{   
                            item.MediaNaam,
                            item.Plaatje,
                            item.Vraag,
                            item.Opties[0],   item.Opties[1],   item.Opties[2],   item.Opties[3],
                            item.Waarden[0],  item.Waarden[1],  item.Waarden[2],  item.Waarden[3], 
                            item.Uitleg 
                        };
                        // The int array carries the zero-based position of the enclosing group
                        // record. For example, items of the third group are added with {2}, which
                        // places them under that group's _{ITEMREGELS}_ marker rather than under
                        // the first group's.
                        merger.AddRecord(cNameItemRegels, itemData, new int[]{ nGroep });
                    }
                }
            }
        }
        #endregion
        #region Template Teksten

        //  TEKSTEN VOOR TEMPLATES.
        // ///////////////////////////////////////////////////////////////////////////////////////

        //  GET ROOT TEMPLATE TEKST.
        // -------------------------------------------------------------------------------------------------------
        private static string GetRootTemplateTekst()
        {
            // This is a verbatim string, so every quote inside it is doubled. The only data
            // markers are _{aantalstapels}_, _{MEDIAITEMREGELS}_ and _{GROEPREGELS}_. The four
            // Speler blocks sit on a 1024 by 768 frame, at CenterX 0 or 1024 and CenterY 0 or 768,
            // with DeltaX and DeltaY moving them inward. SpelBelCodes="goedbellen" ties each
            // player to the SpelBellen element that has that ID.
            return @"<?xml version=""1.0""?>
<Oefening AchtergrondDir=""Content"" Werknaam=""Kwis"" >
  <Voorwerp Hoogte=""64"" LaagIndex=""2"" DeltaX=""24"" Layout=""SchuifKnop(links)"" KnopActie=""SluitApp"" />
  <Voorwerp Hoogte=""64"" LaagIndex=""2"" DeltaX=""-24"" Layout=""SchuifKnop(rechts)"" KnopActie=""SluitApp"" />  
  <Voorwerp Plaatje=""NextLevel.png"" CenterX=""512"" CenterY=""384"" Breedte=""120"" Hoogte=""120"" LaagIndex=""-1"" DeltaX=""0"" DeltaY=""0"" KnopActie=""VolgendeLevel"" KnopTrigger=""indrukknop"" Omlooptijd=""15"" Orientatie=""0"" ZichtbaarheidsType=""NaIsUitgespeeld"" />
  <Sectie>    
    <Herhalingen>
      <Herhaling Achtergrond=""background.jpg"" AantalStapels=""_{aantalstapels}_"" StapelHoogte=""1"" LeesTijd=""7"" SkipUitleg=""false"" SchudOpties=""true"" SkipToonVraagIcon=""true"" Moeilijkheidsgraad=""1"" />
    </Herhalingen>        
    <Voorwerp Plaatje=""copy.png"" Breedte=""100"" Hoogte=""10"" CenterX=""50W"" CenterY=""100H"" DeltaY=""-32"" Orientatie=""0"" Opacity=""0.7"" />
    <Voorwerp Plaatje=""copy.png"" Breedte=""100"" Hoogte=""10"" CenterX=""50W"" CenterY=""0"" DeltaY=""32"" Orientatie=""180"" Opacity=""0.7"" />
    <Voorwerp Plaatje=""Obraro_trans.png"" Breedte=""60"" Hoogte=""24"" CenterX=""50W"" CenterY=""100H"" DeltaY=""-48"" Orientatie=""0"" Opacity=""0.7"" />
    <Voorwerp Plaatje=""Obraro_trans.png"" Breedte=""60"" Hoogte=""24"" CenterX=""50W"" CenterY=""0"" DeltaY=""48"" Orientatie=""180"" Opacity=""0.7"" />
    <SpelBellen ID=""goedbellen"" BelDir=""System\Bellen"" Event=""BesteAntwoord"" TriggerFilter=""speler"" LaagIndex=""0"" SchaalSize=""100"" SchaalIsComponentBased=""True"" AantalBellen=""150"" MaxAantalBellen=""-1"" RandomPlaatjes=""False"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""1"" RichtingIsRelatief=""False"" StartStraal=""0"" Straal=""238"" VariatieStraal=""71"" Duur=""2"" VariatieDuur=""0"" StartTijd=""1"" VariatieStartTijd=""2"" StartTijdIsRandom=""True"" StartTijdDelta=""0.015"" BreedteHoogteRatio=""1"" BelBreedte=""65"" StartBelBreedte=""0"" VariatieGrootte=""25"" BelBreedteDelta=""0"" RotatieHoek=""720"" VariatieRotatieHoek=""2880"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
    <!-- Om de startknoppen voor de spelers wordt d.m.v. een voorwerp een rand gezet. -->
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""100W"" DeltaX=""-72"" CenterY=""0"" DeltaY=""72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""100W"" DeltaX=""-72"" CenterY=""100H"" DeltaY=""-72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""0"" DeltaX=""72"" CenterY=""100H"" DeltaY=""-72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Lagen>
      <LaagRandOnder PlaatjeLinks=""br_links.png"" PlaatjeMidden=""br_midden.png"" PlaatjeRechts=""br_rechts.png"" />
      <LaagSpelKnopOnder Plaatje=""""/>
      <LaagRand PlaatjeLinks="""" PlaatjeMidden="""" PlaatjeRechts=""""/>
    </Lagen>
    <Wiel WielPlaatje=""Wiel.png"" WielStraal=""130"" CenterX=""512"" CenterY=""384"" DeltaX=""0"" DeltaY=""0"" >
      <Knop Plaatje=""SpelKnop.png"" KnopBreedte=""120"" RotatorTekstBinnen="""" RotatorTekstBuiten="""" OmloopTijd=""-10"" />
      <Spaken SpaakPlaatje=""Spaken.png"" SpaakStraal=""180"" SpaakBreedte=""24"" InschuifTijd=""1.5"" />
      <Stapels Plaatje0=""Stapel.png"" Plaatje1=""Stapel.png"" PlaatjeN=""Stapel.png"" Breedte=""96"" DefinitieBreedte=""120"" DefinitieHoogte=""90"">
        <Content Breedte=""96"" Hoogte=""72"" CenterX=""60"" CenterY=""45""  />
      </Stapels>
    </Wiel>
    <Spelers>
      <SpelerTemplate DefinitieBreedte=""448"" SpelBelCodes=""goedbellen"">       
        <TellerDisplay TellerID=""ScoreSpeler"" SpecialiseerNaarSpeler=""true"" Breedte=""70"" CenterX=""224"" CenterY=""390"" ToonTekst=""true"" FontFace=""Arial Rounded MT Bold"" />
        <ContentVlak DefinitieBreedte=""400"" Breedte=""400"" Hoogte=""300"" CenterX=""224"" CenterY=""174"">
          <StatusFilmOfPlaatje VerbergVraag=""True"" ItemPlaatjeMaatArray=""200|150|360|270"" />
          <StatusOpties Plaatje=""kader_groot.png"" OptiePlaatjeActief=""kader_klein_geselecteerd.png"" OptiePlaatjeInActief=""kader_klein.png"" VerbergVraag=""False"" ItemPlaatjeOpacity=""0"" />
          <StatusUitleg Plaatje="""" PlaatjeGoed=""kader_klein_goed.png"" PlaatjeFout=""kader_klein_fout.png"" AntwoordType=""GekozenOptie"" ItemPlaatjeMaatArray=""200|156|180|135"" VerbergVraag=""false"" ItemPlaatjeOpacity=""1"" />
        </ContentVlak>
        <SpelerLampen />                  
        <Elastiek Breedte=""12"" PercX=""50"" PercY=""87"" Opacity=""1"" TerugkeerLengte=""512"" RotatieAfstand=""410"" IntrekSnelHeid=""1200"" />        
      </SpelerTemplate>
      <!-- Speler links-boven. -->
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee.png"" InactiefPlaatje=""ik-stop.png"" ElastiekPlaatje=""Elastiek.png"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""0"" DeltaX=""288"" CenterY=""0"" DeltaY=""160"" Orientatie=""150"" Breedte=""280"" />
        <Inactief CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Orientatie=""60"" Breedte=""20"" />
        <RandLampen />                  
      </Speler>
      <!-- Speler rechts-boven. -->
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee.png"" InactiefPlaatje=""ik-stop.png"" ElastiekPlaatje=""Elastiek.png"" CenterX=""1024"" DeltaX=""-72"" CenterY=""0"" DeltaY=""72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""1024"" DeltaX=""-288"" CenterY=""0"" DeltaY=""160"" Orientatie=""210"" Breedte=""280"" />
        <Inactief CenterX=""1024"" DeltaX=""-72"" CenterY=""0"" DeltaY=""72"" Orientatie=""300"" Breedte=""20"" />
        <RandLampen />        
      </Speler>
      <!-- Speler rechts-onder. -->
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee.png"" InactiefPlaatje=""ik-stop.png"" ElastiekPlaatje=""Elastiek.png"" CenterX=""1024"" DeltaX=""-72"" CenterY=""768"" DeltaY=""-72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""1024"" DeltaX=""-288"" CenterY=""768"" DeltaY=""-160"" Orientatie=""349"" Breedte=""280"" />
        <Inactief CenterX=""1024"" DeltaX=""-72"" CenterY=""768"" DeltaY=""-72"" Orientatie=""240"" Breedte=""20"" />
        <RandLampen />                  
      </Speler>
      <!-- Speler links-onder. -->
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee.png"" InactiefPlaatje=""ik-stop.png"" ElastiekPlaatje=""Elastiek.png"" CenterX=""0"" DeltaX=""72"" CenterY=""768"" DeltaY=""-72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""0"" DeltaX=""288"" CenterY=""768"" DeltaY=""-160"" Orientatie=""11"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""0"" DeltaX=""72"" CenterY=""768"" DeltaY=""-72"" Orientatie=""120"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />                  
      </Speler>
    </Spelers>
        <MediaItems>
_{MEDIAITEMREGELS}_
        </MediaItems>
        <Groepen Item_AntwoordMaatArray=""200|256|384|64"" Item_VraagMaatArray=""200|48|384|80"" Item_OptieMaatArray=""200|128|384|64,200|192|384|64,200|256|384|64"" Item_UitlegMaatArray=""200|256|384|64"" Optie_IsSingleLine=""true"" Vraag_FontFace=""Segoe UI"" Vraag_FontSize=""20"" Vraag_FontKleur=""#FFFFFF"" Optie_FontFace=""Segoe UI"" Optie_FontSize=""20"" Optie_FontKleur=""#FFFFFF"" Uitleg_FontFace=""Segoe UI"" Uitleg_FontSize=""20"" Uitleg_FontKleur=""#FFFFFF"">
_{GROEPREGELS}_   
        </Groepen>
  </Sectie>
</Oefening>";
        }

        //  GET MEDIAITEM TEMPLATE TEKST.
        // -------------------------------------------------------------------------------------------------------
        private static string GetMediaItemRegelsTemplateTekst()
        {
            // Each media item record produces one MediaItem element of type plaatje, and the
            // picture file fills both Bestand and Still.
            return
    @"
    <MediaItem Soort=""plaatje"" Naam=""_{medianaam}_"" Bestand=""_{vraagplaatje}_"" Still=""_{vraagplaatje}_"" />
";
        }

        //  GET GROEP TEMPLATE TEKST.
        // -------------------------------------------------------------------------------------------------------
        private static string GetGroepRegelsTemplateTekst()
        {
            // Each group record produces one Groep element; that group's item rows, added with its
            // index, replace the _{ITEMREGELS}_ line inside it.
            return
             @"
      <Groep Plaatje=""_{plaatje}_"">
_{ITEMREGELS}_
      </Groep>
";
        }

        //  GET ITEMS REGELS TEMPLATE TEKST.
        // -------------------------------------------------------------------------------------------------------
        private static string GetItemRegelsTemplateTekst()
        {
            // The Waarde values of the first three options are taken from the input item, so the
            // option with the highest value is scored as the best answer. The fourth Optie
            // always holds "#".
            return
             //  In een Speler kan breedte&hoogte en dus maat-array gevarieerd worden via: StatusFilmOfPlaatje/StatusOpties/StatusUitleg regels.
            @"        
        <Item MediaNaam=""_{medianaam}_"" Plaatje=""_{plaatje}_"">
            <Vraag>_{vraag}_</Vraag>
            <Optie Waarde=""_{waarde0}_"">_{optie0}_</Optie>
            <Optie Waarde=""_{waarde1}_"">_{optie1}_</Optie>
            <Optie Waarde=""_{waarde2}_"">_{optie2}_</Optie>
            <Optie Waarde=""0"">#</Optie>    
        </Item>
        ";
        }

        #endregion
    }
}
