/*
 * Builds the quick-link index of the generated HTML documentation and holds the tables that give
 * Dutch display titles to its parts, sections and paragraphs. The title dictionaries map enum keys
 * to heading text, and _deelStart ties each part to the section it opens with. MaakQuickLinks
 * builds a div with an anchor, an "Index:" header and a one-row table of four columns. Each column
 * holds topic labels, and each label is followed by tab-separated links whose target is a section,
 * a paragraph, a whole part or an action string name. All the tables are static fields, built once
 * by the field initializers before DocumentCreator is first used, so every caller shares the same
 * instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Windows.Shapes;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using System.Xml.Schema;
using System.Windows.Media.Animation;
using System.Reflection.Emit;

namespace Obraro
{
	public static partial class DocumentCreator
	{
		/// <summary>
		/// One SpelUitlegManager, created by the static field initializer; because DocumentCreator
		/// is a static class, every caller reads and changes this same instance.
		/// </summary>
		public static SpelUitlegManager SpelUitleg = new SpelUitlegManager();

		#region definities voor de index (historisch)
		/// <summary>
		/// Titles for the paragraphs of the PopUpImage section, keyed by
		/// enumMetaPopUpImageParagraaf. A duplicate key in this or any other collection initializer
		/// in this file makes Dictionary.Add throw during static initialization, which shows up as
		/// a TypeInitializationException the first time DocumentCreator is touched. Each key may
		/// therefore appear only once.
		/// </summary>
		static Dictionary<enumMetaPopUpImageParagraaf, String> _popUpImageTitles = new Dictionary<enumMetaPopUpImageParagraaf, string>()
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
			{ enumMetaPopUpImageParagraaf.PlaatsTriggers, "Plaatstriggers."}
		};
		/// <summary>
		/// Titles for the paragraphs on game counters, keyed by enumMetaSpelTellerParagraaf; the
		/// same one-key-once rule applies.
		/// </summary>
		static Dictionary<enumMetaSpelTellerParagraaf, String> _spelTellerTitles = new Dictionary<enumMetaSpelTellerParagraaf, string>()
		{
			{ enumMetaSpelTellerParagraaf.Introductie, "Introductie."},
			{ enumMetaSpelTellerParagraaf.BasisID, "BasisID."},
			{ enumMetaSpelTellerParagraaf.TellerSets, "Teller reeksen."},
			{ enumMetaSpelTellerParagraaf.Startwaarde, "Startwaarden."},
			{ enumMetaSpelTellerParagraaf.ModuloAttribute, "Modulo attribuut."},
			{ enumMetaSpelTellerParagraaf.TellersNaarFile, "Lezen en schrijven naar file."},
			{ enumMetaSpelTellerParagraaf.Scope, "Scope."},
			{ enumMetaSpelTellerParagraaf.SpelSpecifiek, "Spelspecifieke functionaliteit."}
		};
		/// <summary>
		/// Titles for the Voorwerpen paragraphs. Invoerpad, Knoppen, Tellers, Animaties, LayOut and
		/// Xaml are also passed to AddLinkToParagraaf in MaakQuickLinks, so renaming or removing
		/// one of them touches both places.
		/// </summary>
		static Dictionary<enumMetaParVoorwerpen, String> _voorwerpTitles = new Dictionary<enumMetaParVoorwerpen, string>()
		{
			{ enumMetaParVoorwerpen.Inleiding, "Inleiding."},
			{ enumMetaParVoorwerpen.LayOut, "Layout."},
			{ enumMetaParVoorwerpen.Plaatjes, "Plaatjes."},
			{ enumMetaParVoorwerpen.Knoppen, "Knoppen."},
			{ enumMetaParVoorwerpen.Tellers, "Tellers."},
			{ enumMetaParVoorwerpen.Invoerpad, "Invoerpad."},
			{ enumMetaParVoorwerpen.Animaties, "Animaties."},
			{ enumMetaParVoorwerpen.Xaml, "Xaml."}
		};

		/// <summary>
		/// Titles for the Xaml paragraphs. Inleiding, CommentaarBlokken, CommentCommandos and
		/// VoorbeeldAftelKlok are also used as link targets in the Tellervelden and Xaml groups of
		/// the index.
		/// </summary>
		static Dictionary<enumMetaXamlParagraaf, String> _xamlTitles = new Dictionary<enumMetaXamlParagraaf, string>()
		{
			{ enumMetaXamlParagraaf.Inleiding, "Inleiding."},
			{ enumMetaXamlParagraaf.DataBinding, "Data binding."},
			{ enumMetaXamlParagraaf.CommentaarBlokken, "Commentaar blokken."},
			{ enumMetaXamlParagraaf.CommentCommandos, "Commentaar commando's."},
			{ enumMetaXamlParagraaf.VoorbeeldAftelKlok, "Voorbeeld: Aftelklok."},
			{ enumMetaXamlParagraaf.VoorbeeldHelpKnop, "Voorbeeld Kienspel: Helpknop voor 'X-op-een-rij'."},
			{ enumMetaXamlParagraaf.VoorbeeldStaafdiagram, "Voorbeeld kaartspel: Staafdiagrammen."}
		};

		/// <summary>
		/// Titles for the paragraphs on older xaml techniques, four entries keyed by
		/// enumMetaXamlObsoleteParagraaf.
		/// </summary>
		static Dictionary<enumMetaXamlObsoleteParagraaf, String> _xamlObsoleteTitles = new Dictionary<enumMetaXamlObsoleteParagraaf, string>()
		{
			{ enumMetaXamlObsoleteParagraaf.Inleiding, "Inleiding."},
			{ enumMetaXamlObsoleteParagraaf.Vullen, "Vullen van xaml-controls."},
			{ enumMetaXamlObsoleteParagraaf.HistorischOverzicht, "Historisch overzicht."},
			{ enumMetaXamlObsoleteParagraaf.CsBestanden, "cs-bestanden."}
		};

		/// <summary>
		/// The top-level parts of the documentation. A nested enum without a modifier is private,
		/// so parts can only be named from inside DocumentCreator. Both _deelTitles and _deelStart
		/// contain every one of its twelve values exactly once.
		/// </summary>
		enum enumMetaDeel { Bestanden, Vullen, ApplicatieFlow, DataTypen, DefsApartGezet, Voorwerpen, Concepten, SpelSpecifiek, OutputFiles, Xaml, TroubleShooting, Overzichten };
		public enum enumMetaParTellers { Algemeen, TellerID, Soorten };
		/// <summary>
		/// The index uses six of these values as paragraph link targets: Controles, Documentatie,
		/// Inpakken, Migraties, Scenarios and Logging. Renaming one of them breaks the matching
		/// AddLinkToParagraaf call at compile time.
		/// </summary>
		public enum enumMetaParToolConcepts { Documentatie, Logging, Controles, Migraties, Schemas, Inpakken, Scenarios, Templates, Verrijken };
		/// <summary>
		/// Display titles for the parts. The entries are not in the enum's declaration order, and a
		/// Dictionary lookup does not depend on insertion order, so the order here means nothing
		/// for lookups.
		/// </summary>
		static Dictionary<enumMetaDeel, String> _deelTitles = new Dictionary<enumMetaDeel, string>()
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
			{ enumMetaDeel.Xaml, "Xaml."}};
		/// <summary>
		/// Maps the section that opens a part to that part. For example, ConfigStructure maps to
		/// ApplicatieFlow, so the ApplicatieFlow part begins at the section titled "Hoofdstructuur
		/// van de configfile.". The key is the section, so a TryGetValue on a section returns the
		/// part it opens, and a section that is not a key returns nothing. Every section used here
		/// also has an entry in _sectieTitles.
		/// </summary>
		static Dictionary<enumMetaSectie, enumMetaDeel> _deelStart = new Dictionary<enumMetaSectie, enumMetaDeel>()
		{
			{ enumMetaSectie.FileSystem, enumMetaDeel.Bestanden },
			{ enumMetaSectie.Vullen, enumMetaDeel.Vullen },
			{ enumMetaSectie.ConfigStructure, enumMetaDeel.ApplicatieFlow },
			{ enumMetaSectie.AttribDefaultConstructie, enumMetaDeel.DataTypen },
			{ enumMetaSectie.SpelToelichting, enumMetaDeel.SpelSpecifiek },
			{ enumMetaSectie.Geluiden, enumMetaDeel.DefsApartGezet },
			{ enumMetaSectie.Voorwerpen, enumMetaDeel.Voorwerpen },
			{ enumMetaSectie.TekenBreedte, enumMetaDeel.Concepten },
			{ enumMetaSectie.XamlFiles, enumMetaDeel.Xaml },
			{ enumMetaSectie.ScoreFile, enumMetaDeel.OutputFiles },
			{ enumMetaSectie.TroubleShooting, enumMetaDeel.TroubleShooting },
			{ enumMetaSectie.OverzichtConfigTree, enumMetaDeel.Overzichten },
		};
		/// <summary>
		/// Display titles keyed by enumMetaSectie. Every section passed to AddLinkToSectie in
		/// MaakQuickLinks has an entry here, and so does every key of _deelStart. A new section
		/// that is linked from the index or opens a part needs a line added here as well.
		/// </summary>
		static Dictionary<enumMetaSectie, String> _sectieTitles = new Dictionary<enumMetaSectie, string>()
		{
			{ enumMetaSectie.ActionStrings, "Actionstrings."},
			{ enumMetaSectie.ApplicatieParameters, "Applicatie parameters."},
			{ enumMetaSectie.Constanten, "Constanten en berekeningen."},
			{ enumMetaSectie.ConfigStructure, "Hoofdstructuur van de configfile."},
			{ enumMetaSectie.DataPad, "Datapaden."},
			{ enumMetaSectie.DataType, "Datatypen."},
			{ enumMetaSectie.FileSystem, "Bestanden."},
			{ enumMetaSectie.FontCall, "Fonts."},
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
			{ enumMetaSectie.ScenarioBeschrijvingen, "Scenario beschrijvingen."},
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
			{ enumMetaSectie.TellerDataPadCall, "Teller datapad." },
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


		/// <summary>
		/// Builds the index and returns the div that holds it. The table has a single row, and each
		/// HtmlHelper.TabCol call starts a new cell in that row. Every group after a TabCol call is
		/// written into that cell until the next call, so the topics fall into four blocks in rough
		/// alphabetical order of their labels.
		/// </summary>
		static XmlElement MaakQuickLinks(XmlElement parent)
		{
			// All index content is placed under this div, which is also the return value, so the
			// caller receives the whole block as one element.
			XmlElement tempDiv = HtmlHelper.AddDiv(parent);

			// The anchor name comes from GetAnchorNameInhoud. It is added before the header and
			// table, so it comes first in the div.
			var AnchorPoint = GetAnchorNameInhoud();
			HtmlHelper.AddAncherPoint(tempDiv, AnchorPoint);

			HtmlHelper.AddHeaderTekst(tempDiv, "H2", "Index:");
			// The table and its single row are created once; all four columns hang off trElement.
			XmlElement tabElement = HtmlHelper.TabStart(tempDiv);
			XmlElement trElement = HtmlHelper.TabRij(tabElement);


			#region ActionStrings
			// First column, from Actionstrings to Font. tdElement is reassigned at each later
			// TabCol call, so the position of a region in the code decides its column. Moving a
			// region past a TabCol line moves it into another column.
			XmlElement tdElement = HtmlHelper.TabCol(trElement);
			// Every group follows the same pattern: a label written with AddTekst and true, then
			// for each link an AddTab call followed by the link call. Each link is therefore
			// preceded by exactly one tab.
			HtmlHelper.AddTekst(tdElement, "Actionstrings", true);
			AddTab(tdElement);
			// AddLinkToSectie pairs a short label with an enumMetaSectie key. The key is
			// type-checked, but the label is free text.
			AddLinkToSectie(tdElement, "gebruik", enumMetaSectie.ActionStrings);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "overzicht", enumMetaSectie.OverzichtActionStrings);
			#endregion
			#region Applicatie			

			HtmlHelper.AddTekst(tdElement, "Applicatie", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "bestanden", enumMetaSectie.FileSystem);
			AddTab(tdElement);
			// AddLinkToParagraaf is called with keys of seven different paragraph enums. These
			// include AppStart, ToolConcepts, Tools, FileSystem, Voorwerpen, PopUpImage and Xaml,
			// and the enum type of each argument picks which paragraph family is meant.
			AddLinkToParagraaf(tdElement, "opstart modus", enumMetaParAppStart.AppMode);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "parameters", enumMetaSectie.ApplicatieParameters);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "versie", enumMetaSectie.VersiesSpelSpecifiek);
			#endregion

			#region Check
			HtmlHelper.AddTekst(tdElement, "Check", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "concept", enumMetaParToolConcepts.Controles);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool", enumMetaParTools.Check);
			#endregion
			#region ConfigFile
			HtmlHelper.AddTekst(tdElement, "ConfigFile", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "bestand", enumMetaParFileSystem.Configfile);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "hoofdstructuur", enumMetaSectie.ConfigStructure);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "xml-schema", enumMetaParTools.Schema);

			#endregion
			#region Constanten
			HtmlHelper.AddTekst(tdElement, "Constanten", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "beschrijving", enumMetaSectie.Constanten);
			#endregion
			#region Content
			HtmlHelper.AddTekst(tdElement, "Content", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "bestanden", enumMetaSectie.RootDefinedDirs);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "resource folder", enumMetaParFileSystem.ResourceFolder);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "vullen", enumMetaSectie.Vullen);
			#endregion
			#region DataTypes
			HtmlHelper.AddTekst(tdElement, "Datatype attributen", true);
			AddTab(tdElement);
			// The only link in the index aimed at a whole part rather than a section or paragraph.
			// Per _deelStart, the DataTypen part opens with the AttribDefaultConstructie section.
			AddLinkToDeel(tdElement, "beschrijvingen", enumMetaDeel.DataTypen);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "lijst", enumMetaSectie.OverzichtDataTypes);
			#endregion
			#region documentatie

			HtmlHelper.AddTekst(tdElement, "Documentatie", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "concept", enumMetaParToolConcepts.Documentatie);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool", enumMetaParTools.Documentatie);
			#endregion

			#region font
			HtmlHelper.AddTekst(tdElement, "Font", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "definitie", enumMetaSectie.FontCall);
			#endregion


			#region Tekst
			// Second column, from Geluid to Output files.
			tdElement = HtmlHelper.TabCol(trElement);
			#endregion
			#region Geluid
			HtmlHelper.AddTekst(tdElement, "Geluid", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "aanroep", enumMetaSectie.GeluidCall);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "definitie", enumMetaSectie.Geluiden);
			AddTab(tdElement);
			// LevelFasen is linked from both the Geluid and the Levels group, so a change to that
			// key affects two entries.
			AddLinkToSectie(tdElement, "levelfase", enumMetaSectie.LevelFasen);
			#endregion
			#region Inpakken
			HtmlHelper.AddTekst(tdElement, "Inpakken", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "concept", enumMetaParToolConcepts.Inpakken);
			AddTab(tdElement);
			// Inpakken points to two separate tool paragraphs, PakIn and PakUit, next to the
			// concept paragraph.
			AddLinkToParagraaf(tdElement, "tool: Inpakken", enumMetaParTools.PakIn);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool: Uitnpakken", enumMetaParTools.PakUit);
			#endregion
			#region Invoerpad
			HtmlHelper.AddTekst(tdElement, "Invoerpad", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "beschrijving", enumMetaSectie.InvoerPad);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "voorwerp", enumMetaParVoorwerpen.Invoerpad);
			#endregion
			#region Knopacties
			HtmlHelper.AddTekst(tdElement, "Knopacties", true);
			AddTab(tdElement);
			// AddLinkToActionStringName addresses its target by a plain string instead of an enum.
			// The compiler does not check "AppActies", so it has to be kept in step with the
			// action string name by hand.
			AddLinkToActionStringName(tdElement, "lijst", "AppActies");
			AddTab(tdElement);
			// KnopActies is also linked from the Tellervelden group in the fourth column.
			AddLinkToSectie(tdElement, "beschrijving", enumMetaSectie.KnopActies);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "voorwerpen", enumMetaParVoorwerpen.Knoppen);
			#endregion
			#region Levels
			HtmlHelper.AddTekst(tdElement, "Levels", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "einde", enumMetaSectie.LevelEinden);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "fase", enumMetaSectie.LevelFasen);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "overgang", enumMetaSectie.LevelOvergang);
			#endregion
			#region Lagen
			HtmlHelper.AddTekst(tdElement, "Lagen", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "beschrijving", enumMetaSectie.LaagInfo);
			AddTab(tdElement);
			// Links from the Lagen group into a paragraph of the PopUpImage family (LaagType), so
			// one topic can lead into another section's paragraph.
			AddLinkToParagraaf(tdElement, "PopUpImages", enumMetaPopUpImageParagraaf.LaagType);
			#endregion
			#region Migraties
			HtmlHelper.AddTekst(tdElement, "Migraties", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "concept", enumMetaParToolConcepts.Migraties);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool", enumMetaParTools.Migreer);
			#endregion
			#region outputfiles
			HtmlHelper.AddTekst(tdElement, "Output files", true);
			AddTab(tdElement);
			// Four sections about output. ScoreCommand is linked again in the Xaml group.
			AddLinkToSectie(tdElement, "data paden", enumMetaSectie.DataPad);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "ranglijst", enumMetaSectie.Ranglijst);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "score commando's", enumMetaSectie.ScoreCommand);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "score files", enumMetaSectie.ScoreFile);
			#endregion
			// Third column, from PopUpImages to Tellers.
			tdElement = HtmlHelper.TabCol(trElement);
			#region PopUpImage
			HtmlHelper.AddTekst(tdElement, "PopUpImages", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "aanroep", enumMetaSectie.PopUpImageCall);
			AddTab(tdElement);
			// The second and last link by action string name, using the unchecked string
			// "PopUpImageAnimatie".
			AddLinkToActionStringName(tdElement, "ActionString: animaties", "PopUpImageAnimatie");
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "beschrijving", enumMetaSectie.PopUpImages);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "parameters", enumMetaPopUpImageParagraaf.Parameters);
			#endregion
			#region Scenario

			HtmlHelper.AddTekst(tdElement, "Scenario", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "overzicht", enumMetaSectie.ScenarioBeschrijvingen);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "concept", enumMetaParToolConcepts.Scenarios);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool", enumMetaParTools.ScenarioStart);
			#endregion
			#region SettingsFile

			HtmlHelper.AddTekst(tdElement, "Settingsfile", true);
			AddTab(tdElement);
			// enumMetaParFileSystem.SettingsFile and enumMetaParAppStart.SettingsFile share a
			// member name but belong to different enums, so these two links address different
			// paragraphs.
			AddLinkToParagraaf(tdElement, "bestand", enumMetaParFileSystem.SettingsFile);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "gebruik", enumMetaParAppStart.SettingsFile);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "xml-schema", enumMetaParTools.SettingSchema);

			#endregion
			#region Spel			
			HtmlHelper.AddTekst(tdElement, "Spel", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "toelichting", enumMetaSectie.SpelToelichting);
			AddTab(tdElement);
			// SpelTree and SpelToelichting are both sections. SpelToelichting also opens the
			// SpelSpecifiek part per _deelStart.
			AddLinkToSectie(tdElement, "node-structuur", enumMetaSectie.SpelTree);
			#endregion
			#region SpelBellen
			HtmlHelper.AddTekst(tdElement, "Spelbellen", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "aanroep", enumMetaSectie.SpelBellenCall);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "definitie", enumMetaSectie.SpelBellen);
			#endregion
			#region SpelTellers
			HtmlHelper.AddTekst(tdElement, "SpelTellers", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "aanroep", enumMetaSectie.SpelTellerCall);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "definitie", enumMetaSectie.SpelTellers);
			#endregion

			#region ScaleHelper
			HtmlHelper.AddTekst(tdElement, "Tekenbreedte", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "interne maat", enumMetaSectie.InterneMaat);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "scherm coordinaten", enumMetaSectie.ScaleHelper);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "uitleg", enumMetaSectie.TekenBreedte);
			#endregion

			#region Tellers
			HtmlHelper.AddTekst(tdElement, "Tellers", true);
			AddTab(tdElement);
			// The three "Soort" links below span two sections and one Voorwerpen paragraph.
			// SpelTellers is also linked from the SpelTellers group just above.
			AddLinkToSectie(tdElement, "Cases", enumMetaSectie.TellerCases);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "Soorten", enumMetaSectie.Tellers);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "Soort: SpelTellers", enumMetaSectie.SpelTellers);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "Soort: SysteemTellers", enumMetaSectie.SysteemWaarden);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "Soort: VoorwerpTellers", enumMetaParVoorwerpen.Tellers);
			#endregion

			// Fourth column, from Testen to Xaml.
			tdElement = HtmlHelper.TabCol(trElement);

			#region testen
			HtmlHelper.AddTekst(tdElement, "Testen", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "loggen", enumMetaParToolConcepts.Logging);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool", enumMetaParTools.Testing);
			#endregion

			#region Tellervelden
			HtmlHelper.AddTekst(tdElement, "Tellervelden", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "definitie", enumMetaSectie.TellerVelden);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "wijzigen: knopacties", enumMetaSectie.KnopActies);
			AddTab(tdElement);
			// The only use of an enumMetaXamlParagraaf key outside the Xaml group, pointing at the
			// CommentCommandos paragraph.
			AddLinkToParagraaf(tdElement, "tonen: xaml", enumMetaXamlParagraaf.CommentCommandos);

			#endregion

			#region Themafile
			HtmlHelper.AddTekst(tdElement, "Themafile", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "tool", enumMetaParTools.ThemaFile);
			#endregion

			#region Tools
			HtmlHelper.AddTekst(tdElement, "Tools", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "beschrijvingen", enumMetaSectie.Tools);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "concepten", enumMetaSectie.ToolConcepts);
			AddTab(tdElement);
			// Same target as "opstart modus" in the Applicatie group, enumMetaParAppStart.AppMode.
			AddLinkToParagraaf(tdElement, "overzicht", enumMetaParAppStart.AppMode);
			#endregion

			#region Trouble shooting
			HtmlHelper.AddTekst(tdElement, "Trouble shooting", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "check list", enumMetaSectie.TroubleShooting);
			#endregion

			#region Varianten
			HtmlHelper.AddTekst(tdElement, "Varianten", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "beschrijving", enumMetaSectie.Varianten);

			#endregion

			#region voorbeelden
			HtmlHelper.AddTekst(tdElement, "Voorbeelden", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "overzicht", enumMetaSectie.Voorbeelden);

			#endregion

			#region Voorwerpen
			HtmlHelper.AddTekst(tdElement, "Voorwerpen", true);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "animaties", enumMetaParVoorwerpen.Animaties);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "knop", enumMetaParVoorwerpen.Knoppen);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "layout", enumMetaParVoorwerpen.LayOut);
			#endregion

			#region Xaml
			HtmlHelper.AddTekst(tdElement, "Xaml", true);
			AddTab(tdElement);
			AddLinkToSectie(tdElement, "aanroep", enumMetaSectie.XamlBestand);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "beschrijving", enumMetaXamlParagraaf.Inleiding);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "commentaar blokken", enumMetaXamlParagraaf.CommentaarBlokken);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "commentaar commando's", enumMetaXamlParagraaf.CommentaarBlokken);
			AddTab(tdElement);
			// A section link inside an otherwise paragraph-heavy group; ScoreCommand is the same
			// target as "score commando's" under Output files.
			AddLinkToSectie(tdElement, "score commando's", enumMetaSectie.ScoreCommand);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "voorbeelden", enumMetaXamlParagraaf.VoorbeeldAftelKlok);
			AddTab(tdElement);
			// The last two links enter the PopUpImage and Voorwerpen paragraph families at their
			// xaml-related entries, Componenten and Xaml.
			AddLinkToParagraaf(tdElement, "xaml-control: PopUpImages", enumMetaPopUpImageParagraaf.Componenten);
			AddTab(tdElement);
			AddLinkToParagraaf(tdElement, "xaml-control: Voorwerpen", enumMetaParVoorwerpen.Xaml);
			#endregion


			// The line break is added to tempDiv rather than to a cell, so it comes after the
			// table instead of inside the last column.
			HtmlHelper.AddLineBreak(tempDiv);
			// The caller receives the filled div and decides what follows it.
			return tempDiv;
		}
		#endregion

	}
}
