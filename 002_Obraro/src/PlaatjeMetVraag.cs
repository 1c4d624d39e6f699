/*
 * Builds the "plaatje-met-vraag" quiz scenario: an image is shown with a question, four options
 * and an explanation. It registers named text templates with their token names, the embedded
 * images and placeholders they use, and the output folders they need. CreateTemplateData then
 * turns the parsed groups, items and media items into merger records in that same token order. The
 * root template pulls in the other templates through `_{NAME}_` placeholders, and each group row
 * nests its item rows, so record order and template names must stay consistent with one another.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Xml;

namespace Obraro
{
    // ============================================================================
    public class PlaatjeMetVraag : KwisScenarioBase
    {
        #region Standaard templates ------------------------------------------
        /// <summary>
        /// Each constant names a registered template and is also the key of its `_{NAME}_`
        /// placeholder in the root or group template text, so renaming one means changing both the
        /// registration and the text that embeds it.
        /// </summary>
        public const string cNameHeader = "HEADER"; // De header, het logo
        public const string cNameLagen = "LAGEN"; // Waaronder de knoppen
        public const string cNameWiel = "WIEL"; // Het speelbord
        public const string cNameSpelers = "SPELERS"; // Die het moeten doen     
        /// <summary>
        /// Repeated once per media item and inserted between the MediaItems tags of the root
        /// template.
        /// </summary>
        public const string cNameMediaItemRegels = "MEDIAITEMREGELS";
        public const string cNameGroepRegels = "GROEPREGELS";
        public const string cNameItemRegels = "ITEMREGELS";
        /// <summary>
        /// Unlike the other templates, this one is not a block of elements; its text is inserted
        /// inside the opening Groepen tag as a list of attributes.
        /// </summary>
        public const string cNameMaatArrays = "MAATARRAYS"; 
        #endregion

        #region Algemene eigenschappen ---------------------------------------
        /// <summary>
        /// Used in the scenario description written by SchrijfOms.
        /// </summary>
        public override string ScenarioName
        {
            get { return "PlaatjeMetVraag"; }
        }

        #endregion

        #region Virtuals Scenario hanteren -----------------------------------
        /// <summary>
        /// Writes a short Dutch description of the scenario into the given HTML element: the inputs
        /// it needs (a question XML file and a set of images) and how the quiz behaves.
        /// </summary>
        public override void SchrijfOms(XmlElement div)
        {
            HtmlHelper.AddTekst(div, "Het scenario " + ScenarioName + " maakt een vulling voor de quiz basis van:", true);
            DocumentCreator.AddTab(div, 1);
            HtmlHelper.AddTekst(div, "*) Een xml-bestand met vragen.",true);
            DocumentCreator.AddTab(div, 1); 
            HtmlHelper.AddTekst(div, "*) Een set plaatjes.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De quiz is van het type 'plaatje-met-vraag'.", true);
            HtmlHelper.AddTekst(div, "D.w.z. er wordt een plaatje met een vraag getoond en na beantwoorden uitleg.", true);
        }

        /// <summary>
        /// Documents for the user the layout expected in the input directory. It names the root XML
        /// file that holds the questions and gives a table of the required nodes and their
        /// attributes, followed by three numbered notes. The text only describes the input; no
        /// parsing happens here.
        /// </summary>
        public override void DocumentInputDirectory(XmlElement div)
        {
            HtmlHelper.AddBoldItalicTekst(div, "Xml-bestand met vragen.", true);
            HtmlHelper.AddTekst(div, "Dit bestand moet in de root van de input directory staan.", true);
            HtmlHelper.AddTekst(div, "Het (lexicaal) eerste xml-bestand in de root wordt geinterpreteerd als vragen-bestand.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddTekst(div, "De xml moet de volgende voorgeschreven nodes bevatten:", true);
            HtmlHelper.AddLineBreak(div);
            // The table has four columns: node name, its attributes, whether it carries text
            // content, and which parent it may appear under.
            var tab = HtmlHelper.TabStart(div);
            HtmlHelper.TabHeaderRij(tab, new string[] {"Node", "Attributen", "Text-node", "Subnode van .. " });
            HtmlHelper.AddTableRow(tab, new string[] { "MediaItem", string.Join(", ", new[] { "Naam", "Bestand" }), "Nee", "geen beperkingen" });
            HtmlHelper.AddTableRow(tab, new string[] { "Groep", string.Join(", ", new[] { "Plaatje" }), "Nee", "geen beperkingen" });
            HtmlHelper.AddTableRow(tab, new string[] { "Item", string.Join(",", new[] { "MediaNaam" }), "Nee", " 1.. N per Groep" });
            HtmlHelper.AddTableRow(tab, new string[] { "Vraag", string.Join(",", new string[0]), "Ja", " 1 per Item" });
            HtmlHelper.AddTableRow(tab, new string[] { "Optie", string.Join(",", new string[0]), "Ja", " 4 per Item" });
            // The Add 1 to Add 3 notes continue the table. They cover the group-level MediaNaam
            // default, the four options with the correct one first, and how Item.MediaNaam links
            // to MediaItem.Naam.
            HtmlHelper.AddBoldItalicTekst(div, "Add 1)", true); HtmlHelper.AddTekst(div, "Op de Groep-node kan OOK het attribuut " + Lib.Kootjes("MediaNaam") + " gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "De waarde van dit attribuut wordt gebruikt als default voor de items.", true);
            HtmlHelper.AddLineBreak(div); 
            HtmlHelper.AddBoldItalicTekst(div, "Add 2)", true); HtmlHelper.AddTekst(div, "Per item nodes kunnen 4 opties gedefinieerd worden.", true);
            HtmlHelper.AddTekst(div, "De eerste optie moet het goede antwoord zijn.", true);
            HtmlHelper.AddTekst(div, "De standaard template gebruikt alleen de eerste drie opties.", true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddBoldItalicTekst(div, "Add 3)", true); HtmlHelper.AddTekst(div, "Het attribuut Item.MediaNaam verwijst naar het media item met dezelfde key: MediaItem.Naam", true);
        }

        /// <summary>
        /// The string arrays list token names in the exact order CreateTemplateData supplies values
        /// for them. Each `_{token}_` in a template text is filled from the value at the same
        /// position.
        /// </summary>
        protected override void RegisterTemplates()
        {
            // The root gets three tokens, but its text only uses `_{aantalstapels}_`. The group
            // count and the pipe-joined group names are still supplied, and the array must keep
            // this order.
            RegisterTemplate(RootTemplateName, GetRootTemplateTekst(), new string[] {"aantalgroepen", "groeppipestring", "aantalstapels" });

            // These four templates hold fixed markup with no data placeholders. Each gets one
            // empty record in CreateTemplateData.
            RegisterTemplate(cNameHeader, GetHeaderTemplateTekst(), new string[] {  });
            RegisterTemplate(cNameLagen, GetLagenTekst(), new string[] { "" });
            RegisterTemplate(cNameWiel, GetwielTekst(), new string[] { "" });
            RegisterTemplate(cNameSpelers, GetSpelersTekst(), new string[] { "" });

            // vraagplaatje fills both the Bestand and Still attributes of the generated MediaItem
            // element.
            RegisterTemplate(cNameMediaItemRegels, GetMediaItemRegelsTemplateTekst(), new string[] {"medianaam", "vraagplaatje" });            
            RegisterTemplate(cNameGroepRegels, GetGroepRegelsTemplateTekst(), new string[] { "naam", "plaatje" });
            // Twelve tokens: the media name, the image, the question, four option texts, four
            // option values and the explanation. CreateTemplateData builds its token array in this
            // same order.
            RegisterTemplate(cNameItemRegels, GetItemRegelsTemplateTekst(), new string[] { "medianaam", "plaatje", "vraag", "optie0", "optie1", "optie2", "optie3", "waarde0", "waarde1", "waarde2", "waarde3", "uitleg" });
            RegisterTemplate(cNameMaatArrays, GetMaatArraysTekst(), new string[] {  "" });
     }

        /// <summary>
        /// Declares every image file the templates refer to. Each entry lists the templates that
        /// use it and the folder it belongs in. Most are taken from embedded resources under a
        /// possibly different resource name, and one is a generated placeholder.
        /// </summary>
        protected override void RegisterBestanden()
        {
            // The root template's Herhaling element refers to background.jpg. The placeholder is
            // registered for the root template with a MintCream colour.
            RegisterPlaceHolder("background.png", "background.jpg", "Standaard achtergrond plaatje voor de levels.", DefItem.ContentDir, new[] { RootTemplateName }, Colors.MintCream);
        
            // Only the header template refers to logo.png. The output file is produced from the
            // embedded obraro_trans.png.
            RegisterEmbeddedResource("logo.png", "logo.png", "obraro_trans.png", "Obraro logo.", "Voorwerpen", new[] { cNameHeader });

            // The two slide-button images for the LAGEN template's SchuifKnop objects.
            RegisterEmbeddedResource("Schuif.png", "Schuif.png", "Schuif.png", "Schuifknop boven. Standaard zichtbaar.", "Voorwerpen", new[] { cNameLagen });
            RegisterEmbeddedResource("Schuif2.png", "Schuif2.png", "Schuif2.png", "Schuifknop onder. Zichtbaar na indrukken. (='bevestig' knop)", "Voorwerpen", new[] { cNameLagen });

            // The three top border images match the PlaatjeLinks, PlaatjeMidden and PlaatjeRechts
            // names in the LagRand element of the LAGEN template.
            RegisterEmbeddedResource("br_boven_links.png", "br_boven_links.png", @"br_links.png", "Linker plaatje voor de rand, boven (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_boven_midden.png", "br_boven_midden.png", @"br_midden.png", "Midden plaatje voor de rand, boven (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_boven_rechts.png", "br_boven_rechts.png", @"br_rechts.png", "Rechter plaatje voor de rand, boven (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });

            // The bottom border files all come from the transparent resource. The LAGEN template
            // leaves LaagRandOnder's image attributes empty.
            RegisterEmbeddedResource("br_onder_links.png", "br_onder_links.png", "trans.png", "Linker plaatje voor de rand, onder (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_onder_midden.png", "br_onder_midden.png", "trans.png", "Midden plaatje voor de rand, onder (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_onder_rechts.png", "br_onder_rechts.png", "trans.png", "Rechter plaatje voor de rand, onder (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("knoprand.png", "knoprand.png", "knoprand.png", "Rand om de knoppen 'ik-doe-mee' en 'ik-stop'.", "Voorwerpen", new[] { cNameLagen });

            RegisterEmbeddedResource("wiel.png", "wiel.png", "wiel.png", "Plaatje voor het wiel waar de stapels op/aan geplaatst worden.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("spaken.png", "spaken.png", "spaken.png", "Plaatje voor de spaken die de stapels aan het wiel verbinden.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("spelknop.png", "spelknop.png", "spelknop.png", "Spelknop op het wiel.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("stapel.png", "stapel.png", "stapel.png", "Plaatje voor de achtergrond/container van de stapels.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("kies.png", "kies.png", "spelknop.png", "Afdekplaatje spelknop tijdens level.", "Voorwerpen", new[] { cNameWiel });
            RegisterEmbeddedResource("nextlevel.png", "nextlevel.png", "nextlevel.png", "Volgende levelknop, zichtbaar na einde level level.", "Voorwerpen", new[] { cNameWiel });

            // The player back image is registered under this name, while the Spelers template
            // refers to it as SpelerAchterkant.png.
            RegisterEmbeddedResource("spelerachterkant.png", "spelerachterkant.png", "spelerachterkantCat.png", "Basisplaatje voor de speler. Deze bepaalt de touchgevoeligheid.", DefSpeler.SystemDir, new[] { cNameSpelers });
            // Four numbered copies of each start-button and elastic image, one per player corner.
            // delta runs 0 to 3, so the suffix passed is 1 to 4, matching ik-doe-mee1.png to
            // ik-doe-mee4.png, ik-stop1.png to ik-stop4.png and Elastiek1.png to Elastiek4.png in
            // the Spelers template.
            for (var delta = 0; delta < 4; delta++)
            {
                RegisterEmbeddedResource(Lib.IO.SuffixToFileName("elastiek.png", delta + 1), Lib.IO.SuffixToFileName("elastiek.png", delta + 1), "elastiek.png", "Plaatje voor het elastiek dat de speler met de startknop verbindt.", DefSpeler.SystemDir, new[] { cNameSpelers }); 
                RegisterEmbeddedResource(Lib.IO.SuffixToFileName("ik-doe-mee.png", delta + 1), Lib.IO.SuffixToFileName("ik-doe-mee.png", delta + 1), "ik-doe-mee.png", "Startknop: voor activering van de speler.", DefSpeler.SystemDir, new[] { cNameSpelers }); 
                RegisterEmbeddedResource(Lib.IO.SuffixToFileName("ik-stop.png", delta + 1), Lib.IO.SuffixToFileName("ik-stop.png", delta + 1), "ik-stop.png", "Startknop: voor deactivering van de speler.", DefSpeler.SystemDir, new[] { cNameSpelers });
            }

            // The three lamp images are registered with an empty template list, so none of the
            // templates in this scenario refer to them.
            RegisterEmbeddedResource("lamp_0.png", "lamp_0.png", @"lampjes\0.png", "Wit/grijs lampje voor rand. Toevoeging voor thema's. Niet voor default template ... ", DefSpeler.SystemDir, new string[0]);
            RegisterEmbeddedResource("lamp_1.png", "lamp_1.png", @"lampjes\6.png", "Groen lampje voor rand. Toevoeging voor thema's. Niet voor default template ... ", DefSpeler.SystemDir, new string[0]);
            RegisterEmbeddedResource("lamp_2.png", "lamp_2.png", @"lampjes\3.png", "Rood lampje voor rand. Toevoeging voor thema's. Niet voor default template ... ", DefSpeler.SystemDir, new string[0]);

            RegisterEmbeddedResource("kader_klein_goed.png", "kader_klein_goed.png", "kader_klein_goed.png", "(Klein) tekstkader voor goede optie.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_klein_fout.png", "kader_klein_fout.png", "kader_klein_fout.png", "(Klein) tekstkader voor foute optie.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_klein_geselecteerd.png", "kader_klein_geselecteerd.png", "kader_klein_geselecteerd.png", "(Klein) tekstkader voor geselecteerde tekst (optie).", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_klein.png", "kader_klein.png", "kader_klein.png", "Standaard (klein) tekstkader.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_groot.png", "kader_groot.png", "kader_groot.png", "Standaard (groot) tekstkader.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_trans.png", "kader_trans.png", "trans.png", "Transparant plaatje voor kader.", DefSpeler.SystemDir, new[] { cNameSpelers });

            // The transparent image is also registered on its own with an empty second argument
            // and no template, in addition to the renamed copies above that use it as their
            // source.
            RegisterEmbeddedResource("trans.png", "", "trans.png", "Transparant plaatje voor diverse doeleinden.", DefSpeler.SystemDir, new string[0]);
        }

        protected override void RegisterDirs()
        {
            // Hier worden mappen die NIET via een ander mechanisme gekopieerd worden, expliciet in de output-dir aangemaakt. Zo zitten ze altijd in de output en is het niet afhankelijk van o.a. plaatjes in die directories. 
            RegisterScenarioDir( DefItem.ContentDir , "_" + DefItem.ContentDir, "_" + DefItem.ContentDir, new string[0], null);
            // The bell folders correspond to the BelDir values System\Bellen and System\EindBellen
            // of the two SpelBellen elements in the root template. Each is seeded with bel.png.
            RegisterScenarioDir(DefSpeler.SystemDir + "\\Bellen", DefSpeler.SystemDir + @"\Bellen", "Bellen", new[] { "bel.png" }, null);
            RegisterScenarioDir(DefSpeler.SystemDir + "\\EindBellen", DefSpeler.SystemDir + @"\EindBellen", "EindBellen", new[] { "bel.png" }, null);
        }

        /// <summary>
        /// Fills the merger with one record per template row, drawing on the _groepen and
        /// _mediaItems collections. When merger is null nothing is added. The root record comes
        /// first, then one empty record for each static template, then the media items, then each
        /// group followed by its items. The int array passed with each record is empty, except for
        /// item records, which carry the zero-based position of their group.
        /// </summary>
        protected override void CreateTemplateData(TemplateMerger merger, ScenarioStartData data)
        {
            if (merger != null)
            {

                // === Vullen root-regel =================================================

                var aantalGroepen = Math.Max(Math.Min(_groepen.Count(), 9), 1);         
                // aantalGroepen clamps the group count to the range 1 to 9 and becomes the
                // AantalStapels attribute. For example, 12 groups give 9 stacks and 0 groups give
                // 1, while the first token still holds the raw count of 0.
                string[] tokens = new[] { _groepen.Count().ToString()
                                        , string.Join("|", _groepen.Select(x => x.Naam))
                                        , aantalGroepen.ToString() 
                };
                // Token order must match the root registration: aantalgroepen, groeppipestring,
                // aantalstapels.
                merger.AddRecord(RootTemplateName, tokens, new int[0]);

                // === Vullen andere secondaire regels ===================================
                merger.AddRecord(cNameHeader, new string[0], new int[0]);                
                merger.AddRecord(cNameLagen, new string[0], new int[0]);
                merger.AddRecord(cNameWiel, new string[0], new int[0]);
                merger.AddRecord(cNameSpelers, new string[0], new int[0]);
                merger.AddRecord(cNameMaatArrays, new string[0], new int[0]);

                // === Vullen media item regels (vragenplaatjes/media onderscheid)

                foreach (var medium in _mediaItems)
                {
                    // Naam fills medianaam and Bestand fills vraagplaatje.
                    tokens = new[] { medium.Naam, medium.Bestand };
                    merger.AddRecord(cNameMediaItemRegels, tokens, new int[0]);
                }

                // === Vullen groep, item regels =========================================

                var groepNr = -1;
                // groepNr starts at -1 and is incremented before use, so the first group is 0. It
                // counts groups in the same order their GroepRegels records are added.
                foreach (var groep in _groepen)
                {
                    // Incremented before the group record is added, so the item records below
                    // carry the index of the group just added.
                    groepNr++;
                    tokens = new[] { groep.Naam, groep.Plaatje };
                    merger.AddRecord(cNameGroepRegels, tokens, new int[0]);
                    foreach (var item in groep.Items)
                    {
                        // Every item must have at least four entries in Opties and Waarden, since
                        // indexes 0 to 3 are read unconditionally. The order follows the
                        // ITEMREGELS registration: media name, image, question, options 0 to 3,
                        // values 0 to 3, explanation.
                        tokens = new[] {item.MediaNaam, item.Plaatje, item.Vraag, item.Opties[0], item.Opties[1], item.Opties[2], item.Opties[3], item.Waarden[0], item.Waarden[1], item.Waarden[2], item.Waarden[3], item.Uitleg };
                        // The group index links these item rows to the group whose template text
                        // contains the `_{ITEMREGELS}_` placeholder.
                        merger.AddRecord(cNameItemRegels, tokens, new[] { groepNr });
                    }
                }     
   
            }
        }

        #endregion

        #region Templates -----------------------------------------------------
        /// <summary>
        /// The outer exercise XML. It embeds the HEADER, LAGEN, WIEL and SPELERS blocks and the
        /// MediaItems and Groepen sections through placeholders, and sets one repetition whose
        /// stack count comes from `_{aantalstapels}_`. The SpelBellen IDs goedbellen and winnaar
        /// are the codes listed in SpelerTemplate's SpelBelCodes. The SpelTeller spelerpunten feeds
        /// the TellerDisplay in the Spelers template, and the level end triggers when the
        /// vragengoed counter reaches 1000.
        /// </summary>
        private static string GetRootTemplateTekst()
        {
            return
@"<?xml version=""1.0""?>
<Oefening AchtergrondDir=""Content"" Werknaam=""Kwis"" >
_{" + cNameHeader + @"}_     
  <Sectie>    
    <Herhalingen>
      <Herhaling Moeilijkheidsgraad=""1"" Achtergrond=""background.jpg"" AantalStapels=""_{aantalstapels}_"" StapelHoogte=""3"" LeesTijd=""0"" SkipUitleg=""false"" SchudOpties=""true"" SkipToonVraagIcon=""true"" />
    </Herhalingen>
    <!-- Belanimaties (goed antwoord en winnaar). -->
    <SpelBellen ID=""goedbellen"" BelDir=""System\Bellen"" Event=""BesteAntwoord"" TriggerFilter=""speler"" LaagIndex=""0"" SchaalSize=""100"" SchaalIsComponentBased=""True"" AantalBellen=""150"" MaxAantalBellen=""-1"" RandomPlaatjes=""False"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""1"" RichtingIsRelatief=""False"" StartStraal=""0"" Straal=""238"" VariatieStraal=""71"" Duur=""2"" VariatieDuur=""0"" StartTijd=""1"" VariatieStartTijd=""2"" StartTijdIsRandom=""True"" StartTijdDelta=""0.015"" BreedteHoogteRatio=""1"" BelBreedte=""65"" StartBelBreedte=""0"" VariatieGrootte=""25"" BelBreedteDelta=""0"" RotatieHoek=""720"" VariatieRotatieHoek=""2880"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
    <SpelBellen ID=""winnaar"" BelDir=""System\EindBellen"" Event=""Winnaar"" TriggerFilter=""speler"" LaagIndex=""0"" SchaalSize=""100"" SchaalIsComponentBased=""True"" AantalBellen=""50"" MaxAantalBellen=""-1"" RandomPlaatjes=""False"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""1"" RichtingIsRelatief=""False"" StartStraal=""0"" Straal=""238"" VariatieStraal=""11"" Duur=""2"" VariatieDuur=""0"" StartTijd=""2.5"" VariatieStartTijd=""5"" StartTijdIsRandom=""True"" StartTijdDelta=""0.015"" BreedteHoogteRatio=""1"" BelBreedte=""168"" StartBelBreedte=""0"" VariatieGrootte=""25"" BelBreedteDelta=""0"" RotatieHoek=""360"" VariatieRotatieHoek=""180"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
    <!-- Deze teller wordt getoond als score op de speler. -->
    <SpelTeller BasisID=""spelerpunten"" Event=""ScoreBehaald"" GroepNaam=""Speler"" />
    <!-- Deze teller kan gebruikt worden om na te gaan of het LevelEinde bereikt is.  -->
    <SpelTeller BasisID=""vragengoed"" Event=""VraagGoedBeantwoord"" GroepNaam=""Speler""  />
    <!-- Definitie van het leveleinde: Zodra een speler minstens ... vragen goed beantwoord heeft. -->
    <LevelEinden>
      <LevelEinde SpelTellerBasisID=""vragengoed"" GrensWaarde=""1000"" Vergelijker=""GroterOfGelijk""  />
    </LevelEinden>
_{" + cNameLagen + @"}_
_{" + cNameWiel + @"}_
_{" + cNameSpelers + @"}_
        <MediaItems>
_{" + cNameMediaItemRegels + @"}_
        </MediaItems>
        <Groepen _{" + cNameMaatArrays + @"}_>
_{" + cNameGroepRegels + @"}_
        </Groepen>
  </Sectie>
</Oefening>";
        }

        /// <summary>
        /// Two logo copies at the horizontal centre: one near the bottom edge and one near the top,
        /// turned 180 degrees so it reads from the opposite side.
        /// </summary>
        private static string GetHeaderTemplateTekst()
        {
            return @"
    <!-- Logo's:  -->  
    <Voorwerp Plaatje=""logo.png"" Breedte=""60"" Hoogte=""24"" CenterX=""50W"" CenterY=""100H"" DeltaY=""-32"" Orientatie=""0"" Opacity=""0.7"" VariantAfhankelijkheid=""Onafhankelijk"" />
    <Voorwerp Plaatje=""logo.png"" Breedte=""60"" Hoogte=""24"" CenterX=""50W"" CenterY=""0"" DeltaY=""32"" Orientatie=""180"" Opacity=""0.7"" VariantAfhankelijkheid=""Onafhankelijk"" />   
";
        }

        /// <summary>
        /// Attribute text placed on the Groepen element. Each maat array is four pipe-separated
        /// numbers, and Item_OptieMaatArray holds four comma-separated sets, one for each of the
        /// four Optie elements an item produces. The remaining attributes set single-line mode,
        /// font size, font face and alignment for options, question and explanation.
        /// </summary>
        private static string GetMaatArraysTekst()
        {
            return @"Item_AntwoordMaatArray=""296|80|192|72"" Item_VraagMaatArray=""104|220|192|142"" Item_OptieMaatArray=""296|45|192|72,296|115|192|72,296|185|192|72,296|255|192|72"" Item_UitlegMaatArray=""296|220|192|142"" Optie_IsSingleLine=""false"" Optie_FontSize=""16"" Optie_FontFace=""Arial Rounded MT Bold"" Optie_RegelAlignment=""C"" Vraag_IsSingleLine=""false"" Vraag_FontSize=""16"" Vraag_RelTekstBreedte=""80"" Vraag_FontFace=""Arial Rounded MT Bold"" Vraag_RegelAlignment=""C"" Uitleg_IsSingleLine=""false"" Uitleg_FontSize=""16"" Uitleg_FontFace=""Arial Rounded MT Bold"" Uitleg_RegelAlignment=""L""";
        }

        /// <summary>
        /// The two SluitApp slide buttons, four rotating knoprand frames and the border layers. The
        /// frames sit 72 units in from each edge in the order top-left, top-right, bottom-right,
        /// bottom-left. These are the same positions, in the same order, as the four player start
        /// buttons in the Spelers template, so moving one means moving the other.
        /// </summary>
        public static string GetLagenTekst()
        {
            return @"
    <!-- Schuifknoppen iets naar binnen (DeltaX) i.v.m. rand -->  
    <Voorwerp Hoogte=""64"" LaagIndex=""2"" DeltaX=""24"" Layout=""SchuifKnop(links)"" KnopActie=""SluitApp"" />
    <Voorwerp Hoogte=""64"" LaagIndex=""2"" DeltaX=""-24"" Layout=""SchuifKnop(rechts)"" KnopActie=""SluitApp"" />  
    <!-- Om de startknoppen voor de spelers wordt d.m.v. een voorwerp een rand gezet. -->
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""100W"" DeltaX=""-72"" CenterY=""0"" DeltaY=""72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""100W"" DeltaX=""-72"" CenterY=""100H"" DeltaY=""-72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />
    <Voorwerp Plaatje=""knoprand.png"" CenterX=""0"" DeltaX=""72"" CenterY=""100H"" DeltaY=""-72"" Breedte=""80"" Hoogte=""80"" LaagIndex=""-1"" Omlooptijd=""180"" />    
    <Lagen>
      <LaagRandOnder PlaatjeLinks="""" PlaatjeMidden="""" PlaatjeRechts="""" />
      <LaagSpelKnopOnder Plaatje="""" />
      <LaagRand PlaatjeLinks=""br_boven_links.png"" PlaatjeMidden=""br_boven_midden.png"" PlaatjeRechts=""br_boven_rechts.png"" />
    </Lagen>
";
        }

        /// <summary>
        /// Covers the wheel's centre button with two objects at the same centre. kies.png is shown
        /// until the level is played out, then NextLevel.png takes over and carries the
        /// VolgendeLevel action. The wheel itself defines the spokes and the stack images that hold
        /// each group's content.
        /// </summary>
        private static string GetwielTekst()
        {
            return @"
    <!-- De wielknop wordt afgedekt door 2 voorwerpen: kies of volgende-level-knop. -->
    <Voorwerp Plaatje=""kies.png"" CenterX=""512"" CenterY=""384"" Breedte=""120"" Hoogte=""120"" LaagIndex=""-1"" Omlooptijd=""-60"" ZichtbaarheidsType=""TotIsUitgespeeld"" />
    <Voorwerp Plaatje=""NextLevel.png"" CenterX=""512"" CenterY=""384"" Breedte=""120"" Hoogte=""120"" LaagIndex=""-1"" DeltaX=""0"" DeltaY=""0"" KnopActie=""VolgendeLevel"" KnopTrigger=""indrukknop"" Omlooptijd=""15"" Orientatie=""0"" ZichtbaarheidsType=""NaIsUitgespeeld"" />
    <Wiel WielPlaatje=""Wiel.png"" WielStraal=""130"" CenterX=""512"" CenterY=""384"" DeltaX=""0"" DeltaY=""0"">
      <Knop Plaatje=""SpelKnop.png"" KnopBreedte=""120"" RotatorTekstBinnen="""" RotatorTekstBuiten="""" OmloopTijd=""-10"" />
      <Spaken SpaakPlaatje=""spaken.png"" SpaakStraal=""180"" SpaakBreedte=""24"" InschuifTijd=""1.5"" />
      <Stapels Plaatje0=""Stapel.png"" Plaatje1=""Stapel.png"" PlaatjeN=""Stapel.png"" Breedte=""96"" DefinitieBreedte=""120"" DefinitieHoogte=""90"">
        <Content Breedte=""96"" Hoogte=""72"" CenterX=""60"" CenterY=""45"" />
      </Stapels>
    </Wiel>
";
        }

        /// <summary>
        /// A shared SpelerTemplate defines the score display and the content panel states: image,
        /// options with selected and unselected frames, and explanation with correct and wrong
        /// frames. Four Speler entries follow, one per screen corner, each with its numbered
        /// start-button and elastic images. Active positions sit 288 by 160 in from their corner
        /// and inactive ones at the 72 by 72 button spot. Every player starts inactive.
        /// </summary>
        private static string GetSpelersTekst()
        {
            return @"
    <Spelers>
      <SpelerTemplate DefinitieBreedte=""448"" SpelBelCodes=""goedbellen|winnaar"">
        <TellerDisplay TellerID=""spelerpunten"" SpecialiseerNaarSpeler=""true"" Breedte=""70"" CenterX=""224"" CenterY=""390"" ToonTekst=""true"" FontFace=""Arial Rounded MT Bold"" />
        <ContentVlak DefinitieBreedte=""400"" Breedte=""400"" Hoogte=""300"" CenterX=""224"" CenterY=""174"">          
          <StatusFilmOfPlaatje VerbergVraag=""False"" ItemPlaatjeMaatArray=""104|80|176|132"" />
          <StatusOpties Plaatje=""kader_groot.png"" OptiePlaatjeActief=""kader_klein_geselecteerd.png"" OptiePlaatjeInActief=""kader_klein.png"" VerbergVraag=""False"" ItemPlaatjeMaatArray=""104|80|176|132"" ItemPlaatjeOpacity=""1"" />
          <StatusUitleg Plaatje=""kader_groot.png"" PlaatjeGoed=""kader_klein_goed.png"" PlaatjeFout=""kader_klein_fout.png"" AntwoordType=""GekozenOptie"" VerbergVraag=""False"" ItemPlaatjeMaatArray=""104|80|176|132"" ItemPlaatjeOpacity=""1"" />
        </ContentVlak>
        <SpelerLampen  />
        <Elastiek Breedte=""12"" PercX=""50"" PercY=""90"" Opacity=""1"" TerugkeerLengte=""512"" RotatieAfstand=""410"" IntrekSnelHeid=""1200"" />        
      </SpelerTemplate>
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee1.png"" InactiefPlaatje=""ik-stop1.png"" ElastiekPlaatje=""Elastiek1.png"" CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""0"" DeltaX=""288"" CenterY=""0"" DeltaY=""160"" Orientatie=""150"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""0"" DeltaX=""72"" CenterY=""0"" DeltaY=""72"" Orientatie=""60"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />
      </Speler>
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee2.png"" InactiefPlaatje=""ik-stop2.png"" ElastiekPlaatje=""Elastiek2.png"" CenterX=""1024"" DeltaX=""-72"" CenterY=""0"" DeltaY=""72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""1024"" DeltaX=""-288"" CenterY=""0"" DeltaY=""160"" Orientatie=""210"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""1024"" DeltaX=""-72"" CenterY=""0"" DeltaY=""72"" Orientatie=""300"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />
      </Speler>
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee3.png"" InactiefPlaatje=""ik-stop3.png"" ElastiekPlaatje=""Elastiek3.png"" CenterX=""1024"" DeltaX=""-72"" CenterY=""768"" DeltaY=""-72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""1024"" DeltaX=""-288"" CenterY=""768"" DeltaY=""-160"" Orientatie=""330"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""1024"" DeltaX=""-72"" CenterY=""768"" DeltaY=""-72"" Orientatie=""240"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />
      </Speler>
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee4.png"" InactiefPlaatje=""ik-stop4.png"" ElastiekPlaatje=""Elastiek4.png"" CenterX=""0"" DeltaX=""72"" CenterY=""768"" DeltaY=""-72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""0"" DeltaX=""288"" CenterY=""768"" DeltaY=""-160"" Orientatie=""30"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""0"" DeltaX=""72"" CenterY=""768"" DeltaY=""-72"" Orientatie=""120"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />
      </Speler>
    </Spelers>
";
        }        

        /// <summary>
        /// One MediaItem element of kind plaatje per record. Naam is the key that Item.MediaNaam
        /// refers to.
        /// </summary>
        private static string GetMediaItemRegelsTemplateTekst()
        {
            return @"
    <MediaItem Soort=""plaatje"" Naam=""_{medianaam}_"" Bestand=""_{vraagplaatje}_"" Still=""_{vraagplaatje}_"" />
";
        }

        /// <summary>
        /// naam appears only inside the XML comment. The nested `_{ITEMREGELS}_` placeholder
        /// receives the item records tagged with this group's index.
        /// </summary>
        private static string GetGroepRegelsTemplateTekst()
        {
            return @"
      <!-- Groep: _{naam}_ -->  
      <Groep Plaatje=""_{plaatje}_"">
_{" + cNameItemRegels + @"}_
      </Groep>
";
        }        

        /// <summary>
        /// Always emits exactly four Optie elements, each with its Waarde attribute and option
        /// text, between the question and the explanation.
        /// </summary>
        private static string GetItemRegelsTemplateTekst()
        {
            return @"        
<Item MediaNaam=""_{medianaam}_"" Plaatje=""_{plaatje}_"">
    <Vraag>_{vraag}_</Vraag>
    <Optie Waarde=""_{waarde0}_"">_{optie0}_</Optie>
    <Optie Waarde=""_{waarde1}_"">_{optie1}_</Optie>
    <Optie Waarde=""_{waarde2}_"">_{optie2}_</Optie>
    <Optie Waarde=""_{waarde3}_"">_{optie3}_</Optie>
    <Uitleg>_{uitleg}_</Uitleg>
</Item>
";
        }

        #endregion

    }

}
