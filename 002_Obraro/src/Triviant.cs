/*
 * Defines the Triviant quiz scenario, which explains its expected input and registers named XML
 * text templates plus the image files and directories those templates name. It then turns the
 * inherited group and media-item collections into merge records for a TemplateMerger. Overrides of
 * the base class supply the templates in RegisterTemplates, the files in RegisterBestanden and
 * RegisterDirs, and the records in CreateTemplateData. GetOrCreateGroep gives each new group one
 * of nine fixed category names, so at most nine categories exist, matching the nine lamp
 * directories and the nine per-player category displays in the spelers template. Templates
 * reference each other through _{NAME}_ placeholders equal to the constants, and take their values
 * through lower-case _{param}_ markers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace Obraro
{
    // Stel een quiz samen van het type Triviant ...
    public class Triviant : KwisScenarioBase
    {
        // Dit is een enkelvoudige quiz.
        public override string ScenarioName => "Triviant";

        // Om te kunnen hergebruiken in de (sub)themas ...
        // ReSharper disable InconsistentNaming

        // 12-9-2019: OK
        public const string cNameHeader = "HEADER";

        // 12-9-2019: OK
        public const string cNameLagen = "LAGEN";

        // 12-9-2019: OK
        public const string cNameWiel = "WIEL";

        // 12-9-2019: OK
        public const string cNameSpelers = "SPELERS";

        // 12-9-2019: OK
        public const string cNameMediaItemRegels = "MEDIAITEMREGELS";

        // 12-9-2019: OK
        public const string cNameGroepRegels = "GROEPREGELS";
        // ReSharper restore InconsistentNaming

        // 12-9-2019: OK
        public const string cNameItemRegels = "ITEMREGELS";

        // 12-9-2019: OK
        public const string cNameMaatArrays = "MAATARRAYS";

        // 12-9-2019: OK.
        public override void SchrijfOms(XmlElement div)
        {
            // Writes the summary into the given element as consecutive text blocks, with tab calls
            // indenting the two input bullets and ScenarioName inserted into the first sentence.
            HtmlHelper.AddTekst(div, "Het scenario " + ScenarioName + " maakt een vulling voor de quiz basis van:");
            DocumentCreator.AddTab(div);
            HtmlHelper.AddTekst(div, "*) Een xml-bestand met vragen.");
            DocumentCreator.AddTab(div);
            HtmlHelper.AddTekst(div, "*) Een set plaatjes.");

            HtmlHelper.AddLineBreak(div);
            // The description of a winner matches the LevelEinde in the root template, which ends
            // the level once every category counter reaches at least 1 for a player.
            HtmlHelper.AddTekst(div, "De quiz is van het type 'triviant'. Welke speler heeft het eerst in elke categorie een goed antwoord.");
        }

        // 2-2-2020: OK.
        public override void DocumentInputDirectory(XmlElement div)
        {
            // Add xml-bestand met vragen.
            {
                HtmlHelper.AddBoldItalicTekst(div, "Xml-bestand met vragen.");
                HtmlHelper.AddTekst(div, "Dit bestand moet in de root van de input directory staan.");
                HtmlHelper.AddTekst(div, "Het (lexicaal) eerste xml-bestand in de root wordt geinterpreteerd als vragen-bestand.");

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "De vragen zijn gegroepeerd in te scoren categorieen.");
                HtmlHelper.AddTekst(div, "Elke categorie komt overeen met een groep:");
                HtmlHelper.AddTekst(div, "De eerste groep is categorie A, de tweede categorie B, enz.");

                HtmlHelper.AddLineBreak(div);
                // The stated maximum is the length of cKandidaten, nine, which is also the number
                // of lamp directories registered in RegisterBestanden and of category displays in
                // the spelers template, so all three have to change together.
                HtmlHelper.AddTekst(div, "Het maximum aantal categorien/groepen is " + cKandidaten.Length + ".");

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "De categorie indicatoren op de speler zijn van links naar rechts oplopend gesorteerd: ");

                HtmlHelper.AddTekst(div, " - De indicator voor categorie A is de meest linkse op de speler.");
                HtmlHelper.AddTekst(div, " - De indicator voor categorie I is de meest rechtse op de speler.");

                HtmlHelper.AddLineBreak(div);
                // These directories correspond to the loop in RegisterBestanden that puts a 0.png
                // and a 1.png into each of the nine Groep subdirectories of the content directory.
                HtmlHelper.AddTekst(div, "De lamp-plaatjes voor het wel (1.png) of niet (0.png) voltooid hebben van een categorie staan in de CONTENT directory: ");

                HtmlHelper.AddTekst(div, " - Subdirectory  'groep" + 1 + "'voor categorie A.");
                HtmlHelper.AddTekst(div, " - Subdirectory 'groep" + 2 + "'voor categorie B.");
                HtmlHelper.AddTekst(div, "enz.");

                HtmlHelper.AddLineBreak(div);
                HtmlHelper.AddTekst(div, "De xml moet de volgende voorgeschreven nodes bevatten:");

                HtmlHelper.AddLineBreak(div);
                // Each row gives the node name, its comma-joined attribute names, whether it
                // carries text and where it may occur; joining an empty array yields an empty
                // attribute cell for the text-only nodes.
                var table = HtmlHelper.TabStart(div);
                HtmlHelper.TabHeaderRij(table, "Node", "Attributen", "Text-node", "Subnode van .. ");
                HtmlHelper.AddTableRow(table, "MediaItem", string.Join(", ", "Naam", "Bestand"), "Nee", "geen beperkingen");
                HtmlHelper.AddTableRow(table, "Groep", string.Join(", ", "Plaatje"), "Nee", "geen beperkingen");
                HtmlHelper.AddTableRow(table, "Item", string.Join(",", "MediaNaam"), "Nee", " 1.. N per Groep");
                HtmlHelper.AddTableRow(table, "Vraag", string.Join(",", new string[] { }), "Ja", " 1 per Item");
                // Four options per item are a hard requirement, because CreateTemplateData reads
                // Opties[0] through Opties[3] for every item without checking the count.
                HtmlHelper.AddTableRow(table, "Optie", string.Join(",", new string[] { }), "Ja", " 4 per Item");
                HtmlHelper.AddTableRow(table, "Uitleg", string.Join(",", new string[] { }), "Ja", " 1 per Item");

                HtmlHelper.AddBoldItalicTekst(div, "Add 1)");
                HtmlHelper.AddTekst(div, "Op de Groep-node kan OOK het attribuut " + Lib.Kootjes("MediaNaam") + " gedefinieerd worden.");
                HtmlHelper.AddTekst(div, "De waarde van dit attribuut wordt gebruikt als default voor de items.");
                HtmlHelper.AddLineBreak(div);

                HtmlHelper.AddBoldItalicTekst(div, "Add 2)");
                HtmlHelper.AddTekst(div, "Per item nodes kunnen 4 opties gedefinieerd worden.");
                // The item template marks the first option with Waarde 1 and the other three with
                // Waarde 0, which is why the correct answer has to come first.
                HtmlHelper.AddTekst(div, "De eerste optie moet het goede antwoord zijn.");
                HtmlHelper.AddTekst(div, "De standaard template gebruikt alleen de eerste drie opties.");
                HtmlHelper.AddLineBreak(div);

                HtmlHelper.AddBoldItalicTekst(div, "Add 3)");
                HtmlHelper.AddTekst(div, "Het attribuut Item.MediaNaam verwijst naar het media item met dezelfde key: MediaItem.Naam");
            }
        }

        // 02-09-2019: OK.
        protected override void RegisterTemplates()
        {
            // The root template takes two values in this order, the group count and the
            // pipe-joined group names, supplied by the root record in CreateTemplateData.
            RegisterTemplate(RootTemplateName, GetRootTemplateTekst(), "aantalgroepen", "groeppipestring");

            RegisterTemplate(cNameHeader, GetHeaderTemplateTekst());

            // Lagen, wiel, spelers and the maat arrays are registered with a single empty
            // parameter name and receive empty parameter arrays, so their text is inserted
            // unchanged.
            RegisterTemplate(cNameLagen, GetLagenTekst(), "");

            RegisterTemplate(cNameWiel, GetwielTekst(), "");

            RegisterTemplate(cNameSpelers, GetSpelersTekst(), "");

            // Parameter names must match the lower-case markers in the template text, and their
            // order must match the order of values passed to AddRecord: Naam then Bestand for
            // media items, Naam then Plaatje for groups.
            RegisterTemplate(cNameMediaItemRegels, GetMediaItemRegelsTemplateTekst(), "medianaam", "vraagplaatje");

            RegisterTemplate(cNameGroepRegels, GetGroepRegelsTemplateTekst(), "naam", "plaatje");

            // Seven values are filled in this order from MediaNaam, Vraag, the four options and
            // Uitleg.
            RegisterTemplate(cNameItemRegels, GetItemRegelsTemplateTekst(), "medianaam", "vraag", "optie0", "optie1", "optie2", "optie3", "uitleg");

            RegisterTemplate(cNameMaatArrays, GetMaatArraysTekst(), "");
        }

        // 02-09-2019: OK.
        protected override void RegisterBestanden()
        {
            // Standaard placeholder registreren.
            RegisterPlaceHolder("background.png", "background.jpg", "Standaard achtergrond plaatje voor de levels.", DefItem.ContentDir, new[] { RootTemplateName }, Colors.MintCream);

            // Plaatjes die horen bij het spel.
            RegisterEmbeddedResource("br_boven_links.png", "br_boven_links.png", @"br_links.png", "Linker plaatje voor de rand, boven (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            // Each upper border file is registered under its own name but taken from a shared side
            // image, and all three belong to the lagen template, whose LaagRand element names
            // them.
            RegisterEmbeddedResource("br_boven_midden.png", "br_boven_midden.png", @"br_midden.png", "Midden plaatje voor de rand, boven (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_boven_rechts.png", "br_boven_rechts.png", @"br_rechts.png", "Rechter plaatje voor de rand, boven (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            // The lower border pieces all come from trans.png, while LaagRandOnder in the lagen
            // template leaves its picture attributes empty.
            RegisterEmbeddedResource("br_onder_links.png", "br_onder_links.png", @"trans.png", "Linker plaatje voor de rand, onder (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_onder_midden.png", "br_onder_midden.png", @"trans.png", "Midden plaatje voor de rand, onder (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            RegisterEmbeddedResource("br_onder_rechts.png", "br_onder_rechts.png", @"trans.png", "Rechter plaatje voor de rand, onder (br = bordrand).", DefSpeler.SystemDir, new[] { cNameLagen });
            // The wheel images belong to the wiel template, which places the wheel, its knob, the
            // spokes and the stack background around the point 512, 384.
            RegisterEmbeddedResource("wiel.png", "wiel.png", @"wiel.png", "Plaatje voor het wiel waar de stapels op/aan geplaatst worden.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("spaken.png", "spaken.png", @"spaken.png", "Plaatje voor de spaken die de stapels aan het wiel verbinden.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("spelknop.png", "spelstop.png", @"spelknop.png", "Spelknop op het wiel.", DefSpeler.SystemDir, new[] { cNameWiel });
            RegisterEmbeddedResource("stapel.png", "stapel.png", @"stapel.png", "Plaatje voor de achtergrond/container van de stapels.", DefSpeler.SystemDir, new[] { cNameWiel });


            // Bestanden voor de spelerTemplate.
            RegisterEmbeddedResource("spelerachterkant.png", "spelerachterkant.png", @"spelerachterkantCat.png", "Basisplaatje voor de speler. Deze bepaalt de touchgevoeligheid.", DefSpeler.SystemDir, new[] { cNameSpelers });

            {
                // Registers four numbered sets of elastic, join and stop images, postfix 1 to 4,
                // one set for each of the four Speler elements in the spelers template, whose Knop
                // elements refer to numbered file names.
                for (int i = 0; i < 4; i++)
                {
                    int postfix = i + 1;
                    RegisterEmbeddedResource(Lib.IO.SuffixToFileName("elastiek.png", postfix), Lib.IO.SuffixToFileName("elastiek.png", postfix), @"elastiek.png", "Plaatje voor het elastiek dat de speler met de startknop verbindt.", DefSpeler.SystemDir, new[] { cNameSpelers });
                    RegisterEmbeddedResource(Lib.IO.SuffixToFileName("ik-doe-mee.png", postfix), Lib.IO.SuffixToFileName("ik-doe-mee.png", postfix), @"ik-doe-mee.png", "Startknop: voor activering van de speler.", DefSpeler.SystemDir, new[] { cNameSpelers });
                    RegisterEmbeddedResource(Lib.IO.SuffixToFileName("ik-stop.png", postfix), Lib.IO.SuffixToFileName("ik-stop.png", postfix), @"ik-stop.png", "Startknop: voor deactivering van de speler.", DefSpeler.SystemDir, new[] { cNameSpelers });
                }
            }

            RegisterEmbeddedResource("knoprand.png", "knoprand.png", @"knoprand.png", "Rand om de knoppen 'ik-doe-mee' en 'ik-stop'.", "Voorwerpen", new[] { cNameSpelers });

            // Lampjes in rand (optioneel, maar voor het maken van thema-s wel aandachtspunt.
            RegisterEmbeddedResource("lamp_0.png", "lamp_0.png", @"lampjes\0.png", "Wit/grijs lampje voor rand. Toevoeging voor thema's. Niet voor default template ... ", DefSpeler.SystemDir);
            RegisterEmbeddedResource("lamp_1.png", "lamp_1.png", @"lampjes\6.png", "Groen lampje voor rand. Toevoeging voor thema's. Niet voor default template ... ", DefSpeler.SystemDir);
            RegisterEmbeddedResource("lamp_2.png", "lamp_2.png", @"lampjes\3.png", "Rood lampje voor rand. Toevoeging voor thema's. Niet voor default template ... ", DefSpeler.SystemDir);

            // StatusOpties in the spelers template uses the selected and plain small frames for
            // active and inactive options, and StatusUitleg uses the good and wrong frames with
            // AntwoordType GekozenOptie.
            RegisterEmbeddedResource("kader_klein_goed.png", "kader_klein_goed.png", @"kader_klein_goed.png", "(Klein) tekstkader voor goede optie.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_klein_fout.png", "kader_klein_fout.png", @"kader_klein_fout.png", "(Klein) tekstkader voor foute optie.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_klein_geselecteerd.png", "kader_klein_geselecteerd.png", @"kader_klein_geselecteerd.png", "(Klein) tekstkader voor geselecteerde tekst (optie).", DefSpeler.SystemDir, new[] { cNameSpelers });

            RegisterEmbeddedResource("kader_klein.png", "kader_klein.png", @"kader_klein.png", "Standaard (klein) tekstkader.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_groot.png", "kader_groot.png", @"kader_groot.png", "Standaard (groot) tekstkader.", DefSpeler.SystemDir, new[] { cNameSpelers });
            RegisterEmbeddedResource("kader_trans.png", "kader_trans.png", @"trans.png", "Transparant plaatje voor kader.", DefSpeler.SystemDir, new[] { cNameSpelers });

            RegisterEmbeddedResource("copy.png", "copy.png", @"copy.png", "Copyright tekst bij logo.", "Voorwerpen", new[] { cNameHeader });
            // The button rim is drawn by four Voorwerp elements in the lagen template, placed 72
            // inward from each corner, the same offsets as the players' start buttons in the
            // spelers template.
            RegisterEmbeddedResource("knoprand.png", "knoprand.png", @"knoprand.png", "Transparantplaatje gebruiken bij 'onzichtbare voorwerpen'.", "Voorwerpen", new[] { cNameLagen });
            // Used by the root template's Voorwerp that only becomes visible after the level is
            // played out and triggers VolgendeLevel.
            RegisterEmbeddedResource("NextLevel.png", "NextLevel.png", @"NextLevel.png", "Volgende level knop.", "Voorwerpen", new[] { RootTemplateName });
            RegisterEmbeddedResource("Obraro_trans.png", "Obraro_trans.png", @"Obraro_trans.png", "Plaatje voor logo.", "Voorwerpen", new[] { cNameHeader });
            // Both slider pictures belong to the lagen template, whose SchuifKnop voorwerpen carry
            // KnopActie SluitApp.
            RegisterEmbeddedResource("Schuif.png", "Schuif.png", @"Schuif.png", "Schuifknop boven. Standaard zichtbaar.", "Voorwerpen", new[] { cNameLagen });
            RegisterEmbeddedResource("Schuif2.png", "Schuif2.png", @"Schuif2.png", "Schuifknop onder. Zichtbaar na indrukken. (='bevestig' knop)", "Voorwerpen", new[] { cNameLagen });

            // Lamp-afbeeldingen tonen of groep tenminste 1 punt bevat.
            {
                // Because i is raised before it is used, the loop runs with i from 1 to 9: the
                // condition lets i reach 8, which the last pass turns into 9. For i = 3 the pass
                // registers into content subdirectory Groep3 a 0.png from Lampjes\0.png and a
                // 1.png from Lampjes\3.png. Nine passes match cKandidaten and the Groep1 to Groep9
                // ImageDir values of the category displays.
                int max = 9;
                const int nul = 0;
                int i = nul;
                while (i <= max - 1)
                {
                    i++;
                    const string categorie = @"categorie";
                    string sourceDir = Path.Combine(DefItem.ContentDir, @"Groep" + i);
                    string sourceNul = Path.Combine("Lampjes", nul + ".png");
                    string sourceI = Path.Combine("Lampjes", i + ".png");
                    // The target paths share the fixed categorie folder, so every pass uses the
                    // same targetNul, categorie\0.png, while targetI differs per i.
                    string targetNul = Path.Combine(categorie, nul + ".png");
                    string targetI = Path.Combine(categorie, i + ".png");

                    RegisterEmbeddedResource("0.png", targetNul, sourceNul, "Lampje voor tonen categorie " + nul + " te doen.", sourceDir, new[] { RootTemplateName });
                    RegisterEmbeddedResource("1.png", targetI, sourceI, "Lampje voor tonen categorie " + i + " gedaan.", sourceDir, new[] { RootTemplateName });
                }
            }
        }

        // 02-09-2019: OK.
        protected override void RegisterDirs()
        {
            // Bellen and EindBellen are the directories named by BelDir in the root template's
            // goedbellen and winnaar SpelBellen elements; each lists bel.png.
            RegisterScenarioDir(DefSpeler.SystemDir + @"\Bellen", DefSpeler.SystemDir + @"\Bellen", @"Bellen", new[] { "bel.png" });
            RegisterScenarioDir(DefSpeler.SystemDir + @"\EindBellen", DefSpeler.SystemDir + @"\EindBellen", @"EindBellen", new[] { "bel.png" });
        }

        // 02-09-2019: OK.
        protected override void CreateTemplateData(TemplateMerger merger, ScenarioStartData data)
        {
            // With a null merger nothing is added, so the merge output has no records from this
            // scenario.
            if (merger != null)
            {
                // Parameter vulling t.a.v. van maat-array's, enz. Past plaatjes door de media-items, maar dat is alleen vertical distributie (en dan alleen als het vraag-plaatje leidend is t.o.v. de rest).

                // Property bepalen.
                string delen = _groepen.Count().ToString();
                // delen fills aantalgroepen, which becomes AantalStapels in the root template, and
                // groepPipeString fills groeppipestring on the vragengoed teller. With two groups
                // whose Naam values are catA and catB the values are "2" and "catA|catB"; with no
                // groups they are "0" and an empty string.
                string groepPipeString = string.Join("|", _groepen.Select(x => x.Naam));

                string[] rootParams = { delen, groepPipeString };

                // The fixed templates get empty arrays, matching their empty parameter lists.
                string[] headerParams = { };
                string[] lagenParams = { };
                string[] wielParams = { };
                string[] spelersParams = { };
                string[] maatArraysParams = { };

                // One record per fixed template, added with the root first and then the templates
                // it embeds through its placeholders.
                merger.AddRecord(RootTemplateName, rootParams);
                merger.AddRecord(cNameHeader, headerParams);
                merger.AddRecord(cNameLagen, lagenParams);
                merger.AddRecord(cNameWiel, wielParams);
                merger.AddRecord(cNameSpelers, spelersParams);
                merger.AddRecord(cNameMaatArrays, maatArraysParams);

                // MediaItem-regel bepalen.
                // - 1 Templates onder rootTemplate.
                foreach (var mediaItem in _mediaItems)
                {
                    // Merger toevoegen.
                    merger.AddRecord(cNameMediaItemRegels, new[] { mediaItem.Naam, mediaItem.Bestand });
                }

                // Beoordeling: Grensoverschrijdend.
                // - MediaItem definitie hangt samen met een selectie van de Root-template.
                // - MediaItem en het gedrag en template-verwerking.

                // Group en item regel bepalen.
                // cNameGroepRegels en cNameItemRegels
                // - n Templates onder rootTemplate.
                int paramIndex = -1;
                // paramIndex starts at -1 and is raised at the top of each pass, so the first
                // group gets 0. Each item record is added with the index of its group's record, in
                // the same order the group records are added; groups holding three and two items
                // give item records with indices 0, 0, 0, 1, 1.
                foreach (var groep in _groepen)
                {
                    paramIndex++;

                    // The group record is added before its items, following the order of _groepen;
                    // each item's Opties must hold at least four entries since indices 0 to 3 are
                    // read unconditionally.
                    merger.AddRecord(cNameGroepRegels, new[] { groep.Naam, groep.Plaatje });

                    // Vragen.
                    foreach (var item in groep.Items)
                    {
                        // Tekst opdelen.
                        string[] itemParams = { item.MediaNaam, item.Vraag, item.Opties[0], item.Opties[1], item.Opties[2], item.Opties[3], item.Uitleg };

                        // Merger toevoegen.
                        merger.AddRecord(cNameItemRegels, itemParams, new int[] { paramIndex });
                    }
                }
            }
        }

        // Selecteer de groep, of maak een nieuwe groep aan.
        // Voor deze quiz worden de namen gebruik gemaakt van de tabel hieronder.
        // Op basis van een array met naam-kandidaten wordt de opvolger bepaald aan de hand van het aantal bestaande groepen.
        // 12-9-2019: OK.
        protected override KwisScenarioBase.CGroep GetOrCreateGroep(XmlNode node, List<KwisScenarioBase.CGroep> groepen)
        {
            CGroep groep = null;

            // X2: Ook op naam (case insensitive) :
            string orgNaam = XmlHelper.GetStringAttribute(node, "Naam", string.Empty);
            // Matches on the original Naam attribute via Lib.IsGelijk, so a node repeating an
            // existing group's name reuses that group instead of taking a new category; a node
            // without Naam is compared using an empty string.
            groep = (from x in groepen where Lib.IsGelijk(x.OrgNaam, orgNaam) select x).FirstOrDefault();

            if (groep == null)
            {
                // The new name is chosen by position in cKandidaten from the current group count;
                // with two groups already present, index 2 gives catC.
                int aantal = groepen.Count();
                var nieuweNaam = Lib.GetItemFromIndex(cKandidaten, aantal, string.Empty);
                // Both checks have to pass; once nine groups exist, aantal is 9, no candidate
                // remains and no group is created for the node.
                if (!string.IsNullOrEmpty(nieuweNaam) && aantal < cKandidaten.Count())
                {
                    // The constructor receives both the generated category name and the original
                    // Naam, and adding to the passed list makes the next call count this group.
                    groep = new CGroep(node, nieuweNaam, orgNaam);
                    groepen.Add(groep);
                }
            }

            // Null means no existing group matched and no category name was left.
            return groep;
        }

        // De xml template.
        // 14-01-2019: OK.
        private static string GetRootTemplateTekst()
        {
            // HEADER is built from cNameHeader while LAGEN, WIEL, SPELERS, MEDIAITEMREGELS,
            // MAATARRAYS and GROEPREGELS are written literally, so renaming those constants means
            // editing this text too. MAATARRAYS sits inside the Groepen start tag, so its text has
            // to be attribute syntax. The SpelBellen IDs goedbellen and winnaar are the codes
            // listed in SpelBelCodes of the spelers template.
            return @"<?xml version=""1.0""?>
<Oefening AchtergrondDir=""Content"" Werknaam=""Kwis"" >
_{" + cNameHeader + @"}_   
  <Voorwerp Plaatje=""NextLevel.png"" CenterX=""512"" CenterY=""384"" Breedte=""120"" Hoogte=""120"" LaagIndex=""-1"" DeltaX=""0"" DeltaY=""0"" KnopActie=""VolgendeLevel"" KnopTrigger=""indrukknop"" Omlooptijd=""15"" Orientatie=""0"" ZichtbaarheidsType=""NaIsUitgespeeld"" />  
  <Sectie Vraag_FontFace=""Segoe UI"" Vraag_FontSize=""20"" Vraag_FontKleur=""#FFFFFF"" Optie_FontFace=""Segoe UI"" Optie_FontSize=""20"" Optie_FontKleur=""#FFFFFF"" Uitleg_FontFace=""Segoe UI"" Uitleg_FontSize=""20"" Uitleg_FontKleur=""#FFFFFF"">        
    <Herhalingen>
      <Herhaling Achtergrond=""background.jpg"" AantalStapels=""_{aantalgroepen}_"" StapelHoogte=""300"" LeesTijd=""0"" Moeilijkheidsgraad=""0"" />
    </Herhalingen>           
    <!-- Belanimaties (goed antwoord en winnaar). -->
    <SpelBellen ID=""goedbellen"" BelDir=""System\Bellen"" Event=""BesteAntwoord"" TriggerFilter=""speler"" LaagIndex=""0"" SchaalSize=""100"" SchaalIsComponentBased=""True"" AantalBellen=""150"" MaxAantalBellen=""-1"" RandomPlaatjes=""False"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""1"" RichtingIsRelatief=""False"" StartStraal=""0"" Straal=""238"" VariatieStraal=""71"" Duur=""2"" VariatieDuur=""0"" StartTijd=""1"" VariatieStartTijd=""2"" StartTijdIsRandom=""True"" StartTijdDelta=""0.015"" BreedteHoogteRatio=""1"" BelBreedte=""65"" StartBelBreedte=""0"" VariatieGrootte=""25"" BelBreedteDelta=""0"" RotatieHoek=""720"" VariatieRotatieHoek=""2880"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
    <SpelBellen ID=""winnaar"" BelDir=""System\EindBellen"" Event=""Winnaar"" TriggerFilter=""speler"" LaagIndex=""0"" SchaalSize=""100"" SchaalIsComponentBased=""True"" AantalBellen=""50"" MaxAantalBellen=""-1"" RandomPlaatjes=""False"" Richting=""0"" Spreiding=""360"" VariatieSpreiding=""1"" RichtingIsRelatief=""False"" StartStraal=""0"" Straal=""238"" VariatieStraal=""11"" Duur=""2"" VariatieDuur=""0"" StartTijd=""2.5"" VariatieStartTijd=""5"" StartTijdIsRandom=""True"" StartTijdDelta=""0.015"" BreedteHoogteRatio=""1"" BelBreedte=""168"" StartBelBreedte=""0"" VariatieGrootte=""25"" BelBreedteDelta=""0"" RotatieHoek=""360"" VariatieRotatieHoek=""180"" OrientatieIsRelatief=""False"" RotatieToWiggleHoek=""360"" />
    <!-- Deze teller wordt getoond als score op de speler. -->
    <SpelTeller BasisID=""spelerpunten"" Event=""ScoreBehaald"" GroepNaam=""Speler"" />
    <!-- 
        Deze teller wordt gebruikt voor de displays die laten zien in welke categorie minstens 1 punt gescoord is. 
        Verder wordt deze teller gebruikt om na te gaan of het LevelEinde bereikt is. 
     -->
    <SpelTeller BasisID=""vragengoed"" Event=""VraagGoedBeantwoord"" GroepNaam=""Speler"" ItemGroepen=""_{groeppipestring}_"" />    
    <!-- Definitie van het leveleinde: Zodra een speler in alle categorieen (groepen) minstens 1 vraag goed beantwoord heeft. -->
    <LevelEinden>
      <LevelEinde SpelTellerBasisID=""vragengoed"" GrensWaarde=""1"" Vergelijker=""GroterOfGelijk"" Hoeveelheid=""AlleBijEenVolgnummer"" />      
    </LevelEinden>
_{LAGEN}_
_{WIEL}_
_{SPELERS}_
        <MediaItems>
_{MEDIAITEMREGELS}_
        </MediaItems>
        <Groepen _{MAATARRAYS}_>
_{GROEPREGELS}_
        </Groepen>
  </Sectie>
</Oefening>";
        }

        // 14-01-2019: OK.
        private static string GetHeaderTemplateTekst()
        {
            // Places copy.png and the logo twice each, one copy near the bottom edge with
            // Orientatie 0 and one near the top with Orientatie 180, their DeltaY values of
            // opposite sign.
            return @"   
    <Voorwerp Plaatje=""copy.png"" Breedte=""100"" Hoogte=""10"" CenterX=""50W"" CenterY=""100H"" DeltaY=""-32"" Orientatie=""0"" Opacity=""0.7"" />
    <Voorwerp Plaatje=""copy.png"" Breedte=""100"" Hoogte=""10"" CenterX=""50W"" CenterY=""0"" DeltaY=""32"" Orientatie=""180"" Opacity=""0.7"" />
    <Voorwerp Plaatje=""Obraro_trans.png"" Breedte=""60"" Hoogte=""24"" CenterX=""50W"" CenterY=""100H"" DeltaY=""-48"" Orientatie=""0"" Opacity=""0.7"" />
    <Voorwerp Plaatje=""Obraro_trans.png"" Breedte=""60"" Hoogte=""24"" CenterX=""50W"" CenterY=""0"" DeltaY=""48"" Orientatie=""180"" Opacity=""0.7"" /> 
";
        }

        // 28-02-2019: OK.
        private static string GetMaatArraysTekst()
        {
            // Attribute text for the Groepen element. Each maat array is four pipe-separated
            // numbers; OptieMaatArray holds four comma-separated groups, one per Optie in the item
            // template, with the second number stepping by 70 (45, 115, 185, 255). The Optie font
            // attributes here carry other values than those on the Sectie element.
            return @"Item_AntwoordMaatArray=""296|80|192|72"" Item_VraagMaatArray=""104|220|192|142"" Item_OptieMaatArray=""296|45|192|72,296|115|192|72,296|185|192|72,296|255|192|72"" Item_UitlegMaatArray=""296|220|192|142"" Optie_IsSingleLine=""false"" Optie_FontSize=""16"" Optie_FontFace=""Arial Rounded MT Bold"" Optie_RegelAlignment=""C"" Vraag_IsSingleLine=""false"" Vraag_FontSize=""16"" Vraag_RelTekstBreedte=""80"" Vraag_FontFace=""Arial Rounded MT Bold"" Vraag_RegelAlignment=""C"" Uitleg_IsSingleLine=""false"" Uitleg_FontSize=""16"" Uitleg_FontFace=""Arial Rounded MT Bold"" Uitleg_RegelAlignment=""L""";
        }

        // 14-01-2019: OK.
        public static string GetLagenTekst()
        {
            // Let op: schuifknoppen iets naar binnen i.v.m. rand.

            return @"
    <!-- Let op: schuifknoppen iets naar binnen i.v.m. rand -->  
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

        // 14-01-2019: OK.
        private static string GetwielTekst()
        {
            // The wheel is centred on 512, 384, the same point as the NextLevel voorwerp in the
            // root template; Stapels sets the picture for every stack, while AantalStapels in the
            // root template sets how many stacks there are.
            return @"
    <Wiel WielPlaatje=""Wiel.png"" WielStraal=""130"" CenterX=""512"" CenterY=""384"" DeltaX=""0"" DeltaY=""0"">
      <Knop Plaatje=""SpelKnop.png"" KnopBreedte=""120"" RotatorTekstBinnen="""" RotatorTekstBuiten="""" OmloopTijd=""-10"" />
      <Spaken SpaakPlaatje=""Spaken.png"" SpaakStraal=""180"" SpaakBreedte=""24"" InschuifTijd=""1.5"" />
      <Stapels Plaatje0=""Stapel.png"" Plaatje1=""Stapel.png"" PlaatjeN=""Stapel.png"" Breedte=""96"" DefinitieBreedte=""120"" DefinitieHoogte=""90"">
        <Content Breedte=""96"" Hoogte=""72"" CenterX=""60"" CenterY=""45"" />
      </Stapels>
    </Wiel>
";
        }

        // 14-01-2019: OK.
        private static string GetSpelersTekst()
        {
            // The nine vragengoed displays sit at CenterX 48 + 44k for k = 0 to 8, from 48 to 400
            // within DefinitieBreedte 448, with ItemGroep catA to catI and ImageDir Groep1 to
            // Groep9, so display k uses the lamps registered for group k + 1. The four Speler
            // elements anchor at the corners of a 1024 by 768 area, with start buttons 72 inward
            // to match the knoprand voorwerpen in the lagen template.
            return @"    
    <Spelers>
      <SpelerTemplate DefinitieBreedte=""448"" SpelBelCodes=""goedbellen|winnaar"">
        <!-- Deze display toont de score van de speler. -->
        <TellerDisplay TellerID=""spelerpunten"" SpecialiseerNaarSpeler=""true"" Breedte=""70"" CenterX=""224"" CenterY=""400"" ToonTekst=""true"" FontFace=""Arial Rounded MT Bold"" />
        <!-- Deze displays tonen voor elke categorieen of deze ""bepaald"" (een vraag goed geantwoord) is. -->
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catA"" Breedte=""32"" CenterX=""48"" CenterY=""350"" ImageDir=""Groep1"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catB"" Breedte=""32"" CenterX=""92"" CenterY=""350"" ImageDir=""Groep2"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catC"" Breedte=""32"" CenterX=""136"" CenterY=""350"" ImageDir=""Groep3"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catD"" Breedte=""32"" CenterX=""180"" CenterY=""350"" ImageDir=""Groep4"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catE"" Breedte=""32"" CenterX=""224"" CenterY=""350"" ImageDir=""Groep5"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catF"" Breedte=""32"" CenterX=""268"" CenterY=""350"" ImageDir=""Groep6"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catG"" Breedte=""32"" CenterX=""312"" CenterY=""350"" ImageDir=""Groep7"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catH"" Breedte=""32"" CenterX=""356"" CenterY=""350"" ImageDir=""Groep8"" />
        <TellerDisplay TellerID=""vragengoed"" SpecialiseerNaarSpeler=""true"" ItemGroep=""catI"" Breedte=""32"" CenterX=""400"" CenterY=""350"" ImageDir=""Groep9"" />
        <ContentVlak DefinitieBreedte=""400"" Breedte=""400"" Hoogte=""300"" CenterX=""224"" CenterY=""174"">          
          <StatusFilmOfPlaatje VerbergVraag=""False"" ItemPlaatjeMaatArray=""104|80|176|132"" />
          <StatusOpties Plaatje=""kader_groot.png"" OptiePlaatjeActief=""kader_klein_geselecteerd.png"" OptiePlaatjeInActief=""kader_klein.png"" VerbergVraag=""False"" ItemPlaatjeMaatArray=""104|80|176|132"" ItemPlaatjeOpacity=""1"" />
          <StatusUitleg Plaatje=""kader_groot.png"" PlaatjeGoed=""kader_klein_goed.png"" PlaatjeFout=""kader_klein_fout.png"" AntwoordType=""GekozenOptie"" VerbergVraag=""False"" ItemPlaatjeMaatArray=""104|80|176|132"" ItemPlaatjeOpacity=""1"" />
        </ContentVlak>
        <SpelerLampen />          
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
        <Actief CenterX=""1024"" DeltaX=""-288"" CenterY=""768"" DeltaY=""-160"" Orientatie=""349"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""1024"" DeltaX=""-72"" CenterY=""768"" DeltaY=""-72"" Orientatie=""240"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />
      </Speler>
      <Speler BasisPlaatje=""SpelerAchterkant.png"" ActiefBijStartLevel=""False"" CanMove=""True"" CanScale=""True"" CanRotate=""True"">
        <Knop ActiefPlaatje=""ik-doe-mee4.png"" InactiefPlaatje=""ik-stop4.png"" ElastiekPlaatje=""Elastiek4.png"" CenterX=""0"" DeltaX=""72"" CenterY=""768"" DeltaY=""-72"" Size=""64"" AnimatieTijd=""500"" />
        <Actief CenterX=""0"" DeltaX=""288"" CenterY=""768"" DeltaY=""-160"" Orientatie=""11"" Breedte=""280"" Opacity=""1"" />
        <Inactief CenterX=""0"" DeltaX=""72"" CenterY=""768"" DeltaY=""-72"" Orientatie=""120"" Breedte=""20"" Opacity=""1"" />
        <RandLampen />          
      </Speler>
    </Spelers>
";
        }

        // 14-01-2019: OK.
        private static string GetMediaItemRegelsTemplateTekst()
        {
            // vraagplaatje fills both Bestand and Still, so each media item uses one file for
            // both.
            return @"
    <MediaItem Soort=""plaatje"" Naam=""_{medianaam}_"" Bestand=""_{vraagplaatje}_"" Still=""_{vraagplaatje}_"" />
";
        }

        // 14-01-2019: OK.
        private static string GetGroepRegelsTemplateTekst()
        {
            // The group element embeds the ITEMREGELS placeholder through cNameItemRegels, so item
            // text is merged inside the group element it belongs to.
            return @"
      <Groep Naam=""_{naam}_""  Plaatje=""_{plaatje}_"">
_{" + cNameItemRegels + @"}_
      </Groep>
";
        }

        // 14-01-2019: OK.
        private static string GetItemRegelsTemplateTekst()
        {
            // Option order carries the answer: optie0 is the only one marked Waarde 1, so the
            // first option passed in by CreateTemplateData is scored as correct.
            return @"        
<Item MediaNaam=""_{medianaam}_"">
    <Vraag>_{vraag}_</Vraag>
    <Optie Waarde=""1"">_{optie0}_</Optie>
    <Optie Waarde=""0"">_{optie1}_</Optie>
    <Optie Waarde=""0"">_{optie2}_</Optie>
    <Optie Waarde=""0"">_{optie3}_</Optie>
    <Uitleg>_{uitleg}_</Uitleg>
</Item>
";
        }

        /// <summary>
        /// Nine category names in fixed order; their count limits the number of groups in
        /// GetOrCreateGroep and is quoted as the maximum in DocumentInputDirectory, and the spelers
        /// template and the lamp loop both assume exactly these nine.
        /// </summary>
        private string[] cKandidaten = new[] { "catA", "catB", "catC", "catD", "catE", "catF", "catG", "catH", "catI" };
    }
}
