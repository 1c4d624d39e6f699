/*
 * Holds the fixed title tables and the quick-link index used to build the HTML documentation.
 * Static dictionaries pair values of several heading enums with Dutch title strings, and
 * _deelStart pairs a section with the part it belongs to at the start. All of these are created
 * once, when the static class is first initialized. MaakQuickLinks writes an anchored "Index:"
 * block into a parent XML element. The block is a table with one row of four columns, each holding
 * topic labels followed by links to sections, paragraphs, a part or action-string entries. The
 * enums at the end name the parts and the paragraphs of the tool, tool-concept, Voorwerpen and
 * PopUpImage headings.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
  public static partial class DocumentCreator
  {
    #region Hoofdstuk en sectie indeling
      
      /// <summary>
      /// One shared instance, created during static initialization, so every caller that reaches it
      /// through DocumentCreator gets the same object rather than a fresh one.
      /// </summary>
      public static SpelUitlegManager SpelUitleg = new SpelUitlegManager();

      /// <summary>
      /// Has one entry for each of the twelve enumMetaPopUpImageParagraaf members, so every
      /// paragraph value has a title here. A member added to that enum needs its own entry. The
      /// collection initializer calls Add for each pair, so listing a key twice throws
      /// ArgumentException during type initialization. That would make any later use of
      /// DocumentCreator fail with TypeInitializationException.
      /// </summary>
      private static Dictionary<enumMetaPopUpImageParagraaf, string> _popUpImageTitles = new Dictionary<enumMetaPopUpImageParagraaf, string>()
      {
        { enumMetaPopUpImageParagraaf.Inleiding, "Inleiding."},
        { enumMetaPopUpImageParagraaf.Definitie, "Definitie."},
        { enumMetaPopUpImageParagraaf.Tree, "Configuration tree."},
        { enumMetaPopUpImageParagraaf.Aanroep, "Aanroepende component."},
        { enumMetaPopUpImageParagraaf.Trigger, "Triggers."},
        { enumMetaPopUpImageParagraaf.Componenten, "Plaatjes, video, tekst, xaml-controls."},
        { enumMetaPopUpImageParagraaf.Tekenbreedte, "PopUpImage opmaak en tekenbreedte."},
        { enumMetaPopUpImageParagraaf.Animaties, "Animaties, openen en sluiten."},
        { enumMetaPopUpImageParagraaf.Parameters, "Parameters."},
        { enumMetaPopUpImageParagraaf.LaagType, "Laagdefinitie."},
        { enumMetaPopUpImageParagraaf.Knoppen, "Knoppen - acties en animaties."},
        { enumMetaPopUpImageParagraaf.PlaatsTriggers, "Plaatstriggers."},
      };

      /// <summary>
      /// Seven SpelTeller paragraph titles, keyed by enumMetaSpelTellerParagraaf. As in every table
      /// here, each title carries its own trailing full stop.
      /// </summary>
      private static Dictionary<enumMetaSpelTellerParagraaf, string> _spelTellerTitles = new Dictionary<enumMetaSpelTellerParagraaf, string>()
      {
        { enumMetaSpelTellerParagraaf.Introductie, "Introductie."},
        { enumMetaSpelTellerParagraaf.TellerSets, "Teller sets."},
        { enumMetaSpelTellerParagraaf.Startwaarde, "Startwaarden."},
        { enumMetaSpelTellerParagraaf.ModuloAttribute, "Modulo attribuut."},
        { enumMetaSpelTellerParagraaf.TellersNaarFile, "Lezen en schrijven naar file."},
        { enumMetaSpelTellerParagraaf.Scope, "Scope."},
        { enumMetaSpelTellerParagraaf.SpelSpecifiek, "Spelspecifieke functionaliteit."},
      };

      /// <summary>
      /// Covers all eight enumMetaParVoorwerpen members, in the same order as the enum declaration.
      /// </summary>
      private static Dictionary<enumMetaParVoorwerpen, string> _voorwerpTitles = new Dictionary<enumMetaParVoorwerpen, string>()
      {
        { enumMetaParVoorwerpen.Inleiding, "Inleiding."},
        { enumMetaParVoorwerpen.LayOut, "Layout."},
        { enumMetaParVoorwerpen.Plaatjes, "Plaatjes."},
        { enumMetaParVoorwerpen.Knoppen, "Knoppen."},
        { enumMetaParVoorwerpen.Tellers, "Tellers."},
        { enumMetaParVoorwerpen.Invoerpad, "Invoerpad."},
        { enumMetaParVoorwerpen.Animaties, "Animaties."},
        { enumMetaParVoorwerpen.Xaml, "Xaml."},
      };

      /// <summary>
      /// Three of the seven keys are worked examples, the ones starting with Voorbeeld. The
      /// "voorbeelden" quick link in the Xaml topic points at the first of them,
      /// VoorbeeldAftelKlok.
      /// </summary>
      private static Dictionary<enumMetaXamlParagraaf, string> _xamlTitles = new Dictionary<enumMetaXamlParagraaf, string>()
      {
        { enumMetaXamlParagraaf.Inleiding, "Inleiding."},
        { enumMetaXamlParagraaf.DataBinding, "Data binding."},
        { enumMetaXamlParagraaf.CommentaarBlokken, "Commentaar blokken."},
        { enumMetaXamlParagraaf.CommentCommandos, "Commentaar commando's."},
        { enumMetaXamlParagraaf.VoorbeeldAftelKlok, "Voorbeeld: Aftelklok."},
        { enumMetaXamlParagraaf.VoorbeeldHelpKnop, "Voorbeeld Kienspel: Helpknop voor 'X-op-een-rij'."},
        { enumMetaXamlParagraaf.VoorbeeldStaafdiagram, "Voorbeeld kaartspel: Staafdiagrammen."},
      };

      /// <summary>
      /// Titles for the paragraphs under the obsolete xaml techniques section, keyed separately
      /// from _xamlTitles so the two paragraph sets can use the same member names, such as
      /// Inleiding, without clashing.
      /// </summary>
      private static Dictionary<enumMetaXamlObsoleteParagraaf, string> _xamlObsoleteTitles = new Dictionary<enumMetaXamlObsoleteParagraaf, string>()
      {
        { enumMetaXamlObsoleteParagraaf.Inleiding, "Inleiding."},
        { enumMetaXamlObsoleteParagraaf.Vullen, "Vullen van xaml-controls."},
        { enumMetaXamlObsoleteParagraaf.HistorischOverzicht, "Historisch overzicht."},
        { enumMetaXamlObsoleteParagraaf.CsBestanden, "cs-bestanden."},
      };

      /// <summary>
      /// One title for each of the twelve enumMetaDeel members. Because the enum is private, this
      /// table and _deelStart can only be read from inside DocumentCreator.
      /// </summary>
      private static Dictionary<enumMetaDeel, string> _deelTitles = new Dictionary<enumMetaDeel, string>()
      {
        { enumMetaDeel.ApplicatieFlow, "Applicatie flow."},
        { enumMetaDeel.Bestanden, "Bestanden."},
        { enumMetaDeel.DataTypen, "Attributen en Datatypen."},
        { enumMetaDeel.DefsApartGezet, "Apart gezette definities."},
        { enumMetaDeel.Overzichten, "Overzichten."},
        { enumMetaDeel.OutputFiles, "Output files."},
        { enumMetaDeel.SpelSpecifiek, "Spel."},
        { enumMetaDeel.Concepten, "Concepten."},
        { enumMetaDeel.TroubleShooting, "Trouble shooting."},
        { enumMetaDeel.Voorwerpen, "Voorwerpen"},
        { enumMetaDeel.Vullen, "Vullen en tools."},
        { enumMetaDeel.Xaml, "Xaml."},
      };

      /// <summary>
      /// Keyed by section, with a part as the value. Each of the twelve enumMetaDeel values appears
      /// exactly once, so every part is paired with exactly one section. For example, FileSystem
      /// pairs with Bestanden and OverzichtConfigTree with Overzichten. Sections not listed here
      /// have no part entry. Two parts can't share a section, because dictionary keys are unique.
      /// </summary>
      private static Dictionary<enumMetaSectie, enumMetaDeel> _deelStart = new Dictionary<enumMetaSectie, enumMetaDeel>()
      {
        { enumMetaSectie.FileSystem, enumMetaDeel.Bestanden },
        { enumMetaSectie.Vullen, enumMetaDeel.Vullen },
        { enumMetaSectie.ConfigStructure, enumMetaDeel.ApplicatieFlow },
        { enumMetaSectie.AttribDefaultConstructie, enumMetaDeel.DataTypen },
        { enumMetaSectie.SpelToelichting, enumMetaDeel.SpelSpecifiek} ,
        { enumMetaSectie.Geluiden, enumMetaDeel.DefsApartGezet },
        { enumMetaSectie.Voorwerpen, enumMetaDeel.Voorwerpen },
        { enumMetaSectie.TekenBreedte, enumMetaDeel.Concepten },
        { enumMetaSectie.XamlFiles, enumMetaDeel.Xaml },
        { enumMetaSectie.ScoreFile, enumMetaDeel.OutputFiles },
        { enumMetaSectie.TroubleShooting, enumMetaDeel.TroubleShooting },
        { enumMetaSectie.OverzichtConfigTree, enumMetaDeel.Overzichten }
      };

      /// <summary>
      /// The largest title table, keyed by enumMetaSectie. The four titles starting with
      /// "Overzicht:" mark the overview sections. OverzichtConfigTree is the one of them paired
      /// with the Overzichten part in _deelStart.
      /// </summary>
      private static Dictionary<enumMetaSectie, string> _sectieTitles = new Dictionary<enumMetaSectie, string>()
      {
        { enumMetaSectie.ActionStrings, "Actionstrings."},
        { enumMetaSectie.ApplicatieParameters, "Applicatie parameters."},
        { enumMetaSectie.Constanten, "Constanten en berekeningen."},
        { enumMetaSectie.ConfigStructure, "Hoofdstructuur van de configfile."},
        { enumMetaSectie.DataPad, "Datapaden."},
        { enumMetaSectie.DataType, "Datatypen."},
        { enumMetaSectie.FileSystem, "Bestanden."},
        { enumMetaSectie.GeluidCall, "Aanroep geluid."},
        { enumMetaSectie.Geluiden, "Geluiden."},
        { enumMetaSectie.InvoerPad, "Invoerpad."},
        { enumMetaSectie.KnopActies, "Knop-acties."},
        { enumMetaSectie.LaagInfo, "Lagen."},
        { enumMetaSectie.LevelEinden, "Leveleinden."},
        { enumMetaSectie.LevelFasen, "Levelfasen."},
        { enumMetaSectie.LevelNavigatie, "Level navigatie."},
        { enumMetaSectie.LevelOvergang, "Level overgang."},
        { enumMetaSectie.AttribDefaultConstructie, "Default constructie attributen."},
        { enumMetaSectie.OverzichtConfigTree, "Overzicht: Configuration tree."},
        { enumMetaSectie.OverzichtNodeBeschrijvingen, "Overzicht: Node beschrijvingen."},
        { enumMetaSectie.OverzichtDataTypes, "Overzicht: Datatypes."},
        { enumMetaSectie.OverzichtActionStrings, "Overzicht: ActionStrings"},
        { enumMetaSectie.PopUpImages, "PopUpImages."},
        { enumMetaSectie.PopUpImageCall, "Aanroep PopUpImage."},
        { enumMetaSectie.Ranglijst, "Ranglijsten."},
        { enumMetaSectie.RootDefinedDirs, "Bestanden en subdirectories."},
        { enumMetaSectie.ScaleHelper, "Schermcoordinaten."},
        { enumMetaSectie.TekenBreedte, "Tekenbreedte."},
        { enumMetaSectie.InterneMaat, "Interne maten."},
        { enumMetaSectie.Scope, "Scope."},
        { enumMetaSectie.ScoreCommand, "Score commando's."},
        { enumMetaSectie.ScoreFile, "Score files."},
        { enumMetaSectie.SpelBellen, "Spelbellen."},
        { enumMetaSectie.SpelBellenCall, "Aanroep SpelBellen."},
        { enumMetaSectie.SpelTellerCall, "Aanroep SpelTeller."},
        { enumMetaSectie.SpelTellers, "Speltellers."},
        { enumMetaSectie.SpelToelichting, "Toelichting spel."},
        { enumMetaSectie.SpelTree, "Spel tree."},
        { enumMetaSectie.SysteemWaarden, "Systeemwaarden en systeemtellers."},
        { enumMetaSectie.TekstControl, "Configureerbare teksten."},
        { enumMetaSectie.TellerVelden, "Tellervelden."},
        { enumMetaSectie.TellerCases, "Teller case beschrijvingen."},
        { enumMetaSectie.TellerDataPadCall, "Teller datapad."},
        { enumMetaSectie.Tellers, "Tellers."},
        { enumMetaSectie.ToolConcepts, "Tool concepts."},
        { enumMetaSectie.Tools, "Tools"},
        { enumMetaSectie.TroubleShooting, "Trouble shooting."},
        { enumMetaSectie.Varianten, "Varianten."},
        { enumMetaSectie.VersiesSpelSpecifiek, "Versiegeschiedenis - spelspecifieke deel."},
        { enumMetaSectie.VersiesSpelGeneriek, "Versiegeschiedenis - spelgenerieke deel."},
        { enumMetaSectie.Voorbeelden, "Voorbeelden."},
        { enumMetaSectie.Voorwerpen, "Voorwerpen"},
        { enumMetaSectie.Vullen, "Vullen."},
        { enumMetaSectie.XamlBestand, "Xaml bestand."},
        { enumMetaSectie.XamlFiles, "Xaml files."},
        { enumMetaSectie.XamlFilesObsolete, "Xaml files - obsolete technieken."},
      };
    #endregion


    #region Quick-links
    /// <summary>
    /// Builds the index and returns the outer div, not the table or any column, so the caller
    /// receives the whole block. The anchor is added first so that links aimed at the name from
    /// GetAnchorNameInhoud land at the top of the index. Topic blocks are written one after another
    /// into whichever column col currently holds. Reassigning col moves all later topics into a new
    /// column of the same row. To add a topic, copy an existing label-plus-links block into the
    /// column where its name falls in the roughly alphabetical order.
    /// </summary>
    private static XmlElement MaakQuickLinks(XmlElement parent)
    {
      // divStart is the container for the anchor, the heading, the table and the closing line
      // break, in that order.
      var divStart = HtmlHelper.AddDiv(parent);
      var inhoud = GetAnchorNameInhoud();
      HtmlHelper.AddAncherPoint(divStart, inhoud);

      HtmlHelper.AddHeaderTekst(divStart, "H2", "Index:");
      // One table with a single row; the variable named div holds that row, and each TabCol call
      // on it adds a column.
      var tabStart = HtmlHelper.TabStart(divStart);
      var div = HtmlHelper.TabRij(tabStart);
      var col = HtmlHelper.TabCol(div);

      // Each topic is a text label followed by its links. Every link is preceded by an AddTab(col,
      // 1) call, and all calls pass true as the last argument.
      HtmlHelper.AddTekst(col, "Actionstrings", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "gebruik", enumMetaSectie.ActionStrings, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "overzicht", enumMetaSectie.OverzichtActionStrings, true);

      HtmlHelper.AddTekst(col, "Applicatie", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "bestanden", enumMetaSectie.FileSystem, true);
      AddTab(col, 1);
      // AddLinkToParagraaf is called with values of several different paragraph enums:
      // enumMetaParAppStart here, and elsewhere enumMetaParToolConcepts, enumMetaParTools,
      // enumMetaParFileSystem, enumMetaParVoorwerpen, enumMetaXamlParagraaf and
      // enumMetaPopUpImageParagraaf.
      AddLinkToParagraaf(col, "opstart modus", enumMetaParAppStart.AppMode, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "parameters", enumMetaSectie.ApplicatieParameters, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "versie", enumMetaSectie.VersiesSpelSpecifiek, true);

      HtmlHelper.AddTekst(col, "Check", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "concept", enumMetaParToolConcepts.Controles, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool", enumMetaParTools.Check, true);

      HtmlHelper.AddTekst(col, "ConfigFile", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "bestand", enumMetaParFileSystem.Configfile, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "hoofdstructuur", enumMetaSectie.ConfigStructure, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "xml-schema", enumMetaParTools.Schema, true);

      HtmlHelper.AddTekst(col, "Constanten", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijving", enumMetaSectie.Constanten, true);

      HtmlHelper.AddTekst(col, "Content", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "bestanden", enumMetaSectie.RootDefinedDirs, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "resource folder", enumMetaParFileSystem.ResourceFolder, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "vullen", enumMetaSectie.Vullen, true);

      HtmlHelper.AddTekst(col, "Datatype attributen", true);
      AddTab(col, 1);
      // The only link in the index that targets a whole part (enumMetaDeel) rather than a section
      // or paragraph.
      AddLinkToDeel(col, "beschrijvingen", enumMetaDeel.DataTypen, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "lijst", enumMetaSectie.OverzichtDataTypes, true);

      HtmlHelper.AddTekst(col, "Documentatie", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "concept", enumMetaParToolConcepts.Documentatie, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool", enumMetaParTools.Documentatie, true);

      HtmlHelper.AddTekst(col, "Geluid", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "aanroep", enumMetaSectie.GeluidCall, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "definitie", enumMetaSectie.Geluiden, true);
      AddTab(col, 1);
      // The LevelFasen section is linked both here under Geluid and again under Levels. Several
      // targets in the index are deliberately reachable from more than one topic.
      AddLinkToSectie(col, "levelfase", enumMetaSectie.LevelFasen, true);

      // Starts the second column, which runs from Inpakken through Output files.
      col = HtmlHelper.TabCol(div);
      HtmlHelper.AddTekst(col, "Inpakken", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "concept", enumMetaParToolConcepts.Inpakken, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool: Inpakken", enumMetaParTools.PakIn, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool: Uitnpakken", enumMetaParTools.PakUit, true);

      HtmlHelper.AddTekst(col, "Invoerpad", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijving", enumMetaSectie.InvoerPad, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "voorwerp", enumMetaParVoorwerpen.Invoerpad, true);

      HtmlHelper.AddTekst(col, "Knopacties", true);
      AddTab(col, 1);
      // Action-string links name their target by a plain string, not an enum. A misspelled name
      // still compiles and only shows up in the generated output.
      AddLinkToActionStringName(col, "lijst", "AppActies", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijving", enumMetaSectie.KnopActies, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "voorwerpen", enumMetaParVoorwerpen.Knoppen, true);

      HtmlHelper.AddTekst(col, "Levels", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "einde", enumMetaSectie.LevelEinden, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "fase", enumMetaSectie.LevelFasen, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "overgang", enumMetaSectie.LevelOvergang, true);

      HtmlHelper.AddTekst(col, "Lagen", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijving", enumMetaSectie.LaagInfo, true);
      AddTab(col, 1);
      // Links into the PopUpImage paragraphs, whose titles come from _popUpImageTitles; LaagType
      // there is titled "Laagdefinitie.".
      AddLinkToParagraaf(col, "PopUpImages", enumMetaPopUpImageParagraaf.LaagType, true);


      HtmlHelper.AddTekst(col, "Migraties", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "concept", enumMetaParToolConcepts.Migraties, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool", enumMetaParTools.Migreer, true);

      HtmlHelper.AddTekst(col, "Output files", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "data paden", enumMetaSectie.DataPad, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "ranglijst", enumMetaSectie.Ranglijst, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "score commando's", enumMetaSectie.ScoreCommand, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "score files", enumMetaSectie.ScoreFile, true);

      // Starts the third column, which runs from PopUpImages through Tellers.
      col = HtmlHelper.TabCol(div);
      HtmlHelper.AddTekst(col, "PopUpImages", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "aanroep", enumMetaSectie.PopUpImageCall, true);
      AddTab(col, 1);
      // The second action-string link in the index; it names the PopUpImageAnimatie entry.
      AddLinkToActionStringName(col, "ActionString: animaties", "PopUpImageAnimatie", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijving", enumMetaSectie.PopUpImages, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "parameters", enumMetaPopUpImageParagraaf.Parameters, true);


      HtmlHelper.AddTekst(col, "Scenario", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "concept", enumMetaParToolConcepts.Scenarios, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool: scenario start", enumMetaParTools.ScenarioStart, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool: verrijker files", enumMetaParTools.VerrijkerFiles, true);


      HtmlHelper.AddTekst(col, "Settingsfile", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "bestand", enumMetaParFileSystem.SettingsFile, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "gebruik", enumMetaParAppStart.SettingsFile, true); 
      AddTab(col, 1);
      AddLinkToParagraaf(col, "xml-schema", enumMetaParTools.SettingSchema, true);


      HtmlHelper.AddTekst(col, "Spel", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "toelichting", enumMetaSectie.SpelToelichting, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "node-structuur", enumMetaSectie.SpelTree, true);

      HtmlHelper.AddTekst(col, "Spelbellen", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "aanroep", enumMetaSectie.SpelBellenCall, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "definitie", enumMetaSectie.SpelBellen, true);

      HtmlHelper.AddTekst(col, "SpelTellers", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "aanroep", enumMetaSectie.SpelTellerCall, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "definitie", enumMetaSectie.SpelTellers, true);

      HtmlHelper.AddTekst(col, "Tekenbreedte", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "interne maat", enumMetaSectie.InterneMaat, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "scherm coordinaten", enumMetaSectie.ScaleHelper, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "uitleg", enumMetaSectie.TekenBreedte, true);

      // Lists the counter kinds side by side. SpelTellers and SysteemWaarden are sections, while
      // VoorwerpTellers is a paragraph under Voorwerpen, so the same topic mixes both link types.
      HtmlHelper.AddTekst(col, "Tellers", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "Cases", enumMetaSectie.TellerCases, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "Soorten", enumMetaSectie.Tellers, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "Soort: SpelTellers", enumMetaSectie.SpelTellers, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "Soort: SysteemTellers", enumMetaSectie.SysteemWaarden, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "Soort: VoorwerpTellers", enumMetaParVoorwerpen.Tellers, true);

      // Starts the fourth and last column, which runs from Testen through Xaml.
      col = HtmlHelper.TabCol(div);
      HtmlHelper.AddTekst(col, "Testen", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "loggen", enumMetaParToolConcepts.Logging, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tool", enumMetaParTools.Testing, true);

      HtmlHelper.AddTekst(col, "Tellervelden", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "definitie", enumMetaSectie.TellerVelden, true);
      AddTab(col, 1);
      // KnopActies is linked here too, from the counter-field side, in addition to its own
      // Knopacties topic in the second column.
      AddLinkToSectie(col, "wijzigen: knopacties", enumMetaSectie.KnopActies, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "tonen: xaml", enumMetaXamlParagraaf.CommentCommandos, true);

      HtmlHelper.AddTekst(col, "Tools", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijvingen", enumMetaSectie.Tools, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "concepten", enumMetaSectie.ToolConcepts, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "concepten", enumMetaSectie.ToolConcepts, true);

      HtmlHelper.AddTekst(col, "Trouble shooting", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "check list", enumMetaSectie.TroubleShooting, true);


      HtmlHelper.AddTekst(col, "Varianten", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "beschrijving", enumMetaSectie.Varianten, true);

      HtmlHelper.AddTekst(col, "Voorbeelden", true);
      AddTab(col, 1);
      AddLinkToSectie(col, "overzicht", enumMetaSectie.Voorbeelden, true);

      HtmlHelper.AddTekst(col, "Voorwerpen", true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "animaties", enumMetaParVoorwerpen.Animaties, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "knop", enumMetaParVoorwerpen.Knoppen, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "layout", enumMetaParVoorwerpen.LayOut, true);

      HtmlHelper.AddTekst(col, "Xaml", true);
      AddTab(col, 1);
      // The Xaml topic has the most links: sections, xaml paragraphs, and the xaml-control
      // paragraphs that belong to the PopUpImages and Voorwerpen headings.
      AddLinkToSectie(col, "aanroep", enumMetaSectie.XamlBestand, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "beschrijving", enumMetaXamlParagraaf.Inleiding, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "commentaar blokken", enumMetaXamlParagraaf.CommentaarBlokken, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "commentaar commando's", enumMetaXamlParagraaf.CommentCommandos, true);
      AddTab(col, 1);
      AddLinkToSectie(col, "score commando's", enumMetaSectie.ScoreCommand, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "voorbeelden", enumMetaXamlParagraaf.VoorbeeldAftelKlok, true);
      AddTab(col, 1);
      // Points at Componenten, titled "Plaatjes, video, tekst, xaml-controls." in
      // _popUpImageTitles.
      AddLinkToParagraaf(col, "xaml-control: PopUpImages", enumMetaPopUpImageParagraaf.Componenten, true);
      AddTab(col, 1);
      AddLinkToParagraaf(col, "xaml-control: Voorwerpen", enumMetaParVoorwerpen.Xaml, true);

      // The line break goes on divStart after the table, so it separates the index from whatever
      // the caller adds next to the parent.
      HtmlHelper.AddLineBreak(divStart);
      return divStart;
    }

    #endregion

    /// <summary>
    /// The members take the implicit values 0 upward in declared order, so Bestanden is 0 and
    /// Overzichten is 11. Inserting a member shifts the value of every member after it. The enum is
    /// private, unlike the paragraph enums below.
    /// </summary>
    private enum enumMetaDeel
    {
      Bestanden,
      Vullen,
      ApplicatieFlow,
      DataTypen,
      DefsApartGezet,
      Voorwerpen,
      Concepten,
      SpelSpecifiek,
      OutputFiles,
      Xaml,
      TroubleShooting,
      Overzichten,
    }

    /// <summary>
    /// Six of these nine members are linked from the index: Documentatie, Logging, Controles,
    /// Migraties, Inpakken and Scenarios. Schemas, Templates and Verrijken are not.
    /// </summary>
    public enum enumMetaParToolConcepts
    {
      Documentatie,
      Logging,
      Controles,
      Migraties,
      Schemas,
      Inpakken,
      Scenarios,
      Templates,
      Verrijken,
    }

    /// <summary>
    /// The index links every member except SilentCheck and Scan. As with the other enums, declared
    /// order fixes the implicit values, so Testing is 0 and VerrijkerFiles is 11.
    /// </summary>
    public enum enumMetaParTools
    {
      Testing,
      Check,
      SilentCheck,
      Scan,
      Schema,
      SettingSchema,
      Documentatie,
      Migreer,
      PakIn,
      PakUit,
      ScenarioStart,
      VerrijkerFiles,
    }

    /// <summary>
    /// Keys of _voorwerpTitles. The index links LayOut, Knoppen, Tellers, Invoerpad, Animaties and
    /// Xaml; Inleiding and Plaatjes have titles but no quick link.
    /// </summary>
    public enum enumMetaParVoorwerpen
    {
      Inleiding,
      LayOut,
      Plaatjes,
      Knoppen,
      Tellers,
      Invoerpad,
      Animaties,
      Xaml,
    }

    /// <summary>
    /// Keys of _popUpImageTitles, twelve members with a title each. From the index, only
    /// Componenten, Parameters and LaagType are linked directly.
    /// </summary>
    public enum enumMetaPopUpImageParagraaf
    {
      Inleiding,
      Definitie,
      Tree,
      Aanroep,
      Trigger,
      Componenten,
      Tekenbreedte,
      Animaties,
      Parameters,
      LaagType,
      Knoppen,
      PlaatsTriggers,
    }
  }
}
