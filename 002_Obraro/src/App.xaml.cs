/*
 * Configures the WPF application class. App carries a series of VersieSpelDeel attributes and one
 * AppInfo attribute as metadata, and its only behavior is choosing the start window. OnStartup
 * runs once, before any window exists, and hands the command-line arguments to StartupPars.Init.
 * It stores the returned value in StartupUri, which WPF then uses to open the first window.
 * Nothing in this class reads the attributes itself.
 */
using System.Windows;

namespace Obraro
{
	// Each VersieSpelDeel attribute takes a version label, a date text that may be empty, a
	// description and an integer. Across this list the integers cover 0 through 26 exactly once.
	// The attributes are not written in the order of those integers: 25 comes before 26, and 24
	// follows both.
	[VersieSpelDeel("v5.1.00", "2022-06-08", "Overgang naar 5.1.", 25)]

	[VersieSpelDeel("v5.1.01", "2022-07-09", "Bugfix als gevolg van introductie MouseTouchDevice.", 26)]
	[VersieSpelDeel("v4.5.01", "2022-07-23", "Toevoeging geluid op media-item.", 24)]
	[VersieSpelDeel("v4.5.00", "2021-11-11", "Overgang naar versie 4.5. Toevoeging versleutelen plaatjes.", 23)]
	[VersieSpelDeel("v4.4.01", "2021-04-07", "Versie voor 2e ronde daltetro.", 22)]
	[VersieSpelDeel("v4.4.00", "2021-02-11", "Eerste versie 4.4", 21)]

	[VersieSpelDeel("v4.3.05", "2021-02-11", "Toevoegen: VolgendeVraagKnop.", 20)]
	[VersieSpelDeel("v4.3.04", "2021-02-08", "Gelijktrekken map algemeen.", 19)]
	[VersieSpelDeel("v4.3.03", "2020-11-08", "Toevoeging samenstellen stapels i.g.v. 1 groep.", 18)]
	[VersieSpelDeel("v4.3.02", "2020-08-24", "Toevoeging scenario's en thema-file.", 17)]
	[VersieSpelDeel("v4.3.01", "2020-05-20", "Spelerknop stop kunnen zetten d.m.v. omlooptijd = 0.", 16)]
	[VersieSpelDeel("v4.3.00", "2020-03-24", "Nieuwe versie (prikkelarm).", 15)]

	[VersieSpelDeel("v4.2.01", "2020-02-11", "Aanpassing: media-item plaatjes worden pas geladen op moment gebruikt.", 14)]
	[VersieSpelDeel("v4.2.00", "2020-02-09", "Gelijktrekken basis 4.2.27", 13)]

	[VersieSpelDeel("v4.1.01", "2019-09-10", "Gelijktrekken  4.1 / basis 4.1.39", 12)]

	[VersieSpelDeel("v4.1.00", "2019-02-28", "Eerste versie 4.1", 11)]
	[VersieSpelDeel("v3.2.10", "2018-09-25", "Fix: Spelknop. Fade-animatie stoppen indien deze nog loopt. Bugfix voor verdwijnen speler(start)knop.", 10)]
	[VersieSpelDeel("v3.2.09", "2018-01-11", "Fix in schud mechanisme. Deze had een tendens naar goede antwoord op eerste positie(s).", 9)]
	[VersieSpelDeel("v3.2.08", "2018-01-10", "Toevoeging attribuut \"SkipToonVraagIcon\" op herhalingniveau.", 8)]
	[VersieSpelDeel("v3.2.07", "", "Omlooptijden (met - voor tegengestelde richting) naar de config. Optie \"Willekeurig\" toegevoegd aan wielpositie type. ", 7)]
	[VersieSpelDeel("v3.2.06", "", "Easing en meer fades toegevoegd. Op wiel opties: 1) Vaste-plaats, 2) Volgende-Speler, 3) Winnende-Speler-Vorige-Beurt. ", 6)]
	[VersieSpelDeel("v3.2.05", "", "Belangrijkste toevoeging: fade-animaties op fase-overgangen + einde-level definities. Bugfix op activering / deactivering mechanisme. (hangen bij toon - plaatje - of - film). ", 5)]
	[VersieSpelDeel("v3.2.04", "", 
		"De wiel animaties zijn allemaal zo opgezet dat ze op elk moment onderbroken (en vernietigd kunnen worden). " +
		"Rotator teksten op wiel gedefinieerd." +
		"Uitgangspunt: op termijn komt rotator te vervallen en wordt vervangen door voorwerp. " +
		"Node \"lagen\" toegevoegd om bestandsnamen voor rand, achtergrond, e.d.instelbaar te maken. " +
		"Alle hardcoded filenamen zijn nu in de config definieerbaar en worden dus gecontroleerd. (ToDo: belanimaties... ) Let op: geldt nog niet voor video!!! " +
		"Oude \"Speler\": node is hernoemd naar SpelerTemplate. " +
		"De nieuwe \"SpelerNodes\" zijn de speler instances. " +
		"Op de speler - template wordt het contentvlak gedefinieerd. De subnode van dit vlak zijn de(4) statussen: (blanco), film - of - plaatje, opties, uitleg. " +
		"Met een vlag kan per status aangegeven worden of de vraag getoond moet worden. " +
		"Per status kan de maat en positie van het item - plaatje gedefinieerd worden. " +
		"Voor de uitleg - fase / status geldt: met een enumeratie kan gedefinieerd worden \"wat\" in het antwoordvlak getoond wordt.",
		4
	)]

	[VersieSpelDeel("v3.2.03", "",
		"Work-in-progress  -- geen versie om uit te leveren!!! ----  " +
		"Speler: definitie in config: TekenBreedte vervangen door Breedte. " +
		"Speler: definitie in config: ContentVlak + subnodes toegevoegd. " +
		"Publish: automatisch genereren contentvlak - nodes in de speler - node. " +

		"Begin met uitfaseren van KwizzLib. (bestandsnamen naar config en dus controleerbaar). " +
		"4 Voorwerplagen. " +
		"(Schalings probleem opgelost door vaste contenthoogte van 768 op te lossen). " +
		"Ingebouwde schuifknoppen verwijderd. " +
		"Positie voor spelers(met knop). " +
		"Per speler instance: vlag actief bij start. " +

		"Breedte niet op speler definitie, maar op de instance definitie. " +
		"Wieldefinitie configureerbaar: knop / spaken / stapels. " +
		"Let op: wieldefintie kent net als speler 2 niveau's:  speler-content.  wiel-content. ",
		3
	)]

	[VersieSpelDeel("v3.2.02", "", "Data-class Optie geintegreerd in OptieDef en Vraag. Op de item 4 maatarrays toegevoegd. ", 2)]

	[VersieSpelDeel("v3.2.01", "",	"Kruis-format verwijderd. TellerDisplay aangepast. Schema logica voor HasContent toegevoegd. TextControl aangepast op: eerst default waarden in logica, daarna read op config.", 1)]

	[VersieSpelDeel("v3.2.00", "",	"Eerste versie met versie geschiedenis. ", 0)]

	[AppInfo("Kwis", "V4.0.0")]

	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{

		// WPF opens the window named by StartupUri only after OnStartup returns, so the value
		// assigned here replaces MainWindowWPF.xaml from App.xaml.
		protected override void OnStartup(StartupEventArgs e)
		{
			// StartupPars.Init receives the raw arguments and the same window name twice, and
			// whatever it returns becomes the start window. This override does not call
			// base.OnStartup, so handlers attached to the Application.Startup event are not
			// raised; startup work added in such a handler would not run.
			StartupUri = StartupPars.Init(e.Args, "MainWindowWPF.xaml", "MainWindowWPF.xaml");
		}
	}
}
