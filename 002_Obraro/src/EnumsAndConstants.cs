using System;

namespace Obraro
{
	/// <summary>
	/// [11-10-2020]: Overzicht van de ondersteunde Meta-Secties.
	/// </summary>
	public enum enumMetaSectie
	{
		/// <summary>
		/// [XX-08-2019]: Beschikbaar paden voor diverse taken.
		/// </summary>
		FileSystem,

		/// <summary>
		/// [XX-08-2019]: Geeft aan hoe de SpelTree gevuld moet worden.
		/// </summary>
		Vullen,

		/// <summary>
		/// [XX-08-2019]: Op deze plek kunnen configuration-parameters gezet worden die door attributen in de AttributenAppParameter-class worden overschreven (bijv. HauptGravure-flag)
		/// </summary>
		ApplicatieParameters,

		/// <summary>
		/// [XX-08-2019]: Hiermee kan gebruik worden gemaakt van standaard functionaliteit zo (bijv scenariogenerator).
		/// </summary>
		Tools,

		/// <summary>
		/// [XX-08-2019]: Header in ini-file waaronder de volgorde en structuur c.q. inhoud van een spel wordt beschreven.
		/// </summary>
		ScenarioBeschrijvingen,
		
		/// <summary>
		/// [11-10-2020]: Sectie waarin de basiscomponenten (Tools) van de scenariogenerator IN VOLGORDE beschreven worden.
		/// </summary>
		ToolConcepts,

		/// <summary>
		/// [11-10-2020]: Overzicht van de configuratiestructuur van een spel.
		/// </summary>
		ConfigStructure,

		/// <summary>
		/// [XX-08-2019]: Scope van bijbehorende bestanden, deze moeten lokaal (niet op een gedeelde drive en via de netwerk opgezocht en gebruikt worden. Dit geldt aan de client-, zowel als de servercounterpart)
		/// </summary>
		Scope,
		
		/// <summary>
		/// [26-04-2020]: Definitie van explicite navigatie tussen '(level)-phases'.
		/// </summary>
		LevelNavigatie,
		
		/// <summary>
		/// [XX-08-2019]: Aantal fases per level
		/// </summary>
		LevelFasen,

		/// <summary>
		/// [XX-08-2019]: Eindcondities per level
		/// </summary>
		LevelEinden,

		/// <summary>
		/// [XX-08-2019]: Overgang tussen twee 'levels' per level
		/// </summary>
		LevelOvergang,

		/// <summary>
		/// [XX-08-2019]: Hiermee wordt door de website het default gedrag ingesteld
		/// </summary>
		AttribDefaultConstructie,

		/// <summary>
		/// [XX-08-2019]: Hiermee wordt aangegeven hoe het scenario eruit moet zien. (Engels of Nederlands)
		/// </summary>
		DataType,

		/// <summary>
		/// [XX-08-2019]: Scenario waarde gekoppeld aan constante(n)
		/// </summary>
		Constanten,

		/// <summary>
		/// [XX-08-2019]: Op welk scherm het spel draait.
		/// </summary>
		ScaleHelper,

		/// <summary>
		/// [XX-08-2019]: Schalingsregime locale naar absolute schaal.
		/// </summary>
		InterneMaat,

		/// <summary>
		/// [XX-08-2019]: Beschrijving van de ondersteunde aktie-strings.
		/// </summary>
		ActionStrings,

		/// <summary>
		/// [XX-08-2019]: Lokaties van de standaard, meegeleverde, directories
		/// </summary>
		RootDefinedDirs,

		/// <summary>
		/// [XX-08-2019]: Definitie van de standaaard-lagen (voor het muismenu)
		/// </summary>
		LaagInfo,

		/// <summary>
		/// [XX-08-2019]: Instellingen voor tekst-controls in views
		/// </summary>
		TekstControl,

		/// <summary>
		/// [XX-08-2019]: Alias identifiers voor gewijzigde fonts
		/// </summary>
		FontCall,

		/// <summary>
		/// [XX-08-2019]: Lijst met view-xaml-bestanden
		/// </summary>
		XamlBestand,

		/// <summary>
		/// [XX-08-2019]: Geluid events toekenning
		/// </summary>
		GeluidCall,

		/// <summary>
		/// [11-10-2020]: Definitie van de events die een spel-bel animatie kunnen triggeren.
		/// </summary>
		SpelBellenCall,

		/// <summary>
		/// [11-10-2020]: Definitie van de events die een popup-image kunnen triggeren (en het scope waarbinnen dit gebeurt - speler of hele aansturingslijstje).
		/// </summary>
		PopUpImageCall,

		/// <summary>
		/// [11-10-2020]: Definitie van de events die een Spel-teller (veld) event kunnen triggeren.
		/// </summary>
		SpelTellerCall,

		/// <summary>
		/// [XX-08-2019]: Logboek data bestandslokatie, voor niet-publieke data.
		/// </summary>
		TellerDataPadCall,

		/// <summary>
		/// [XX-08-2019]: Lijst met gebruikte geluiden.
		/// </summary>
		Geluiden,

		/// <summary>
		/// [XX-08-2019]: Lijst met gebruikte spel-bel animaties.
		/// </summary>
		SpelBellen,

		/// <summary>
		/// [XX-08-2019]: Lijst met gebruikte popup-images.
		/// </summary>
		PopUpImages,

		/// <summary>
		/// [XX-08-2019]: Lijst met gebruikte spel-tellers.
		/// </summary>
		SpelTellers,

		/// <summary>
		/// [XX-08-2019]: Beschrijf alle teller-velden t.b.v. logboek.
		/// </summary>
		TellerVelden,

		/// <summary>
		/// [XX-08-2019]: Locatie van de invoer-bestanden
		/// </summary>
		InvoerPad,
		
		/// <summary>
		/// [24-10-2019]: Selectie parameter voor alle plaatjes / voorwerpen.
		/// </summary>
		Voorwerpen,

		/// <summary>
		/// [XX-08-2019]: Beschrijving van het muis-, alsmede construct-gebied.
		/// </summary>
		TekenBreedte,

		/// <summary>
		/// [XX-08-2019]: Toekenning settings aan 'Knop'
		/// </summary>
		KnopActies,

		/// <summary>
		/// [XX-08-2019]: Instelling van de configuratieparameters van de Tellers.
		/// </summary>
		Tellers,
		
		/// <summary>
		/// [XX-08-2019]: Specificatie van de Systeem-wenstelsels
		/// </summary>
		SysteemWaarden,

		/// <summary>
		/// [XX-08-2019]: Specificatie van de teller-casissen
		/// </summary>
		TellerCases,

		/// <summary>
		/// [XX-08-2019]: Beschikbare varianten ten opzichte van een daadwerkelijke herhalingen.
		/// </summary>
		Varianten,

		/// <summary>
		/// [XX-08-2019]: Omschrijving van de inhoud van de levels.
		/// </summary>
		SpelToelichting,

		/// <summary>
		/// [XX-08-2019]: De runtimevariant van het spelbestand.
		/// </summary>
		SpelTree,

		/// <summary>
		/// [10-02-2022]: Definitieve lijst met gebruikte schermen.
		/// </summary>
		XamlFiles,

		/// <summary>
		/// [12-03-2020]: N.B. Deprecated, nu onderdeel van sectie 'XamlFiles'. Lokatie van de scherm-definitiebestanden
		/// </summary>
		XamlFilesObsolete,

		/// <summary>
		/// [XX-08-2019]: Locatie van ScoreFile.
		/// </summary>
		ScoreFile,

		/// <summary>
		/// [XX-08-2019]: Locatie van data-bestanden via ScoreFile.
		/// </summary>
		DataPad,

		/// <summary>
		/// [XX-08-2019]: Interpretatie van results.ini
		/// </summary>
		ScoreCommand,

		/// <summary>
		/// [XX-08-2019]: Definitie en invullen van ranglijst.
		/// </summary>
		Ranglijst,

		/// <summary>
		/// [XX-08-2019]: Overzicht van te controleren zaken met problemen
		/// </summary>
		TroubleShooting,

		/// <summary>
		/// [XX-08-2019]: Elimineren van referentie-fouten via voorbeeldwaarden.
		/// </summary>
		Voorbeelden,

		/// <summary>
		/// [22-07-2020]: Overzicht van de configuratie-tree (Klassen, Constructors, Attributes)
		/// </summary>
		OverzichtConfigTree,

		/// <summary>
		/// [22-07-2020]: Overzicht beschrijvingen van de configuratie-Nodes (Klassen, Constructors, Attributes)
		/// </summary>
		OverzichtNodeBeschrijvingen,

		/// <summary>
		/// [22-07-2020]: Overzicht van alle attribuut-type data.
		/// </summary>
		OverzichtDataTypes,

		/// <summary>
		/// [22-07-2020]: Overzicht al beschikbare acties in FormRuntime.Action(...).
		/// </summary>
		OverzichtActionStrings,

		/// <summary>
		/// [31-07-2020]: Disclaimer over de geschiedenis van het spel.
		/// </summary>
		VersiesSpelSpecifiek,
		
		/// <summary>
		/// [31-07-2020]: Overzicht over de geschiedenis van de herhalingen.
		/// </summary>
		VersiesSpelGeneriek,
	}

	/// <summary>
	/// [XX-08-2019]: De waarden namen overeen met voorbeelden die of via een link van werken dan wel via een textfile-definitie.
	/// Deze heden: Geen.
	/// </summary>
	public enum enumMetaVoorbeeld
	{
		/// <summary>
		/// [12-05-2015]: Test van een losse Xaml-file, komt ongewijzigd in de configdir.
		/// </summary>
		TestXaml = 1,

		/// <summary>
		/// [18-07-2015]: Als een level voor tenminste X sec aanwezig is eindigt het level.
		/// </summary>
		LevelEindeNaXSec,

		/// <summary>
		/// [27-07-2015]: Bewaar de state van het level via een uitvoer-txt file + herstel tijdens opstarten
		/// </summary>
		SaveEnRestoreLevel,

		/// <summary>
		/// [26-09-2015]: PlaatsnaamBord invullen met volgorde via SpelTeller naar ImageVulAttribuut
		/// </summary>
		PlaatsNaamBord,

		/// <summary>
		/// [18-10-2015]: Invullen naam via afbeelding van een spelerlijst (RadioButtons en image)
		/// </summary>
		SpelerNaamPlaatje,

		/// <summary>
		/// [17-10-2015]: Opschuiven van de kaart om deze ingezoomt te houden (werk alleen als test). Idee: Open aanwezige attribuut-order-lijsten.
		/// </summary>
		AnsichtKaartSchuifSpel,

		/// <summary>
		/// [03-11-2015]: N.B. In één level kan voor elkaar of naast elkaar meerdere animatie-definities staan, maar per MISANOR kan er slecht één van getoond worden.
		/// </summary>
		StaafDiagrammenKaartSpel,

		/// <summary>
		/// [03-04-2015]: Working clock . BorderColor events are hardware-depending.
		/// </summary>
		TijdKlok,

		/// <summary>
		/// [27-09-2017]: Demo KnopActies HelpXopRij - ShowHideViewScrollerXopRij - ShowHideColumnXopRij
		/// </summary>
		HelpXopRij,

		/// <summary>
		/// Demo KnopActies HelpKnopVoorwerp (en dit begin van de popup-claim)
		/// </summary>
		HelpKnopVoorwerp,

		/// <summary>
		/// [10-05-2016]: Een variant voor ankers
		/// </summary>
		SluitKnoppen,

		/// <summary>
		/// [16-08-2017]: Aftelklok op uu:mm:ss op basis van een Layout
		/// </summary>
		AftelKlokViaLayout,

		/// <summary>
		/// [16-08-2017]: Aftelklok op uu:mm:ss op basis van een SpelTeller
		/// </summary>
		AftelKlokViaSpelTeller,

		/// <summary>
		/// [16-08-2017]: Demo van een geluidknop
		/// </summary>
		GeluidKnop,

		/// <summary>
		/// [22-07-2021]: De InactivityResetter heeft invloed op ONDERSTAANDE SELECIE en wel op het ranghetag vanaf het begin van het level
		/// [1] Clonen - [2] Aantallen plaatjes - [3] Ordening - [4] ExpressieEvaluatie - [5] FileSelect - [6] FileSelectRandom - [7] Variant
		/// </summary>
		InactivityResetter,

		/// <summary>
		/// [01-04-2024]: Een goedgemeende spel zonder score-file: 'GraaiLevelSpel'.
		/// </summary>
		GraaiSpelLevelEinde,
	}

	/// <summary>
	/// [18-09-2020]: Lijst met momenten waarop als actie 'vervolg' ingezet kan worden.
	/// </summary>
	public enum enumMomentOfVervolg
	{
		/// <summary>
		/// [17-09-2020]: Begin van het spel
		/// </summary>
		StartTijd,

		/// <summary>
		/// [17-09-2020]: Als de duur noemenswaardig is verstreken
		/// </summary>
		DuurVerstreken,

		/// <summary>
		/// [17-09-2020]: Als de pauze als logisch einde aan de minimale speeltijd wordt gegeven 
		/// </summary>
		LogischEinde
	}

	/// <summary>
	/// [XX-08-2019]: Geeft aan wat het muisgedrag is: Standaard, niet inschakelbaar of altijd inschakelbaar.
	/// </summary>
	public enum enumMouseEnabledType
	{
		/// <summary>
		/// [XX-08-2019]: Standaard gedrag. De muis wordt uitgezet tijdens een overgang van level.
		/// </summary>
		Default,

		/// <summary>
		/// [XX-08-2019]: De muis mag niet worden ingeschakeld (voor coordinatie met de speciale aanvoer - schuiflade).
		/// </summary>
		Never,

		/// <summary>
		/// [XX-08-2019]: De muis mag wel worden ingeschakeld.
		/// </summary>
		Always
	}

	/// <summary>
	/// [XX-08-2019]: Geeft aan welke soort pad het is (File of Directory of beide=FileOfDir)
	/// </summary>
	public enum enumPadSoort
	{
		/// <summary>
		/// [XX-08-2019]: Geen pad soort
		/// </summary>
		Geen,

		/// <summary>
		/// [XX-08-2019]: File pad
		/// </summary>
		File,

		/// <summary>
		/// [XX-08-2019]: Directory pad
		/// </summary>
		Dir,

		/// <summary>
		/// [XX-08-2019]: Bestands(A+b+c) of Directory(A+b+c) pad
		/// </summary>
		FileOfDir
	}

	/// <summary>
	/// [XX-08-2019]: De SchermStatus, let op: default behoort het 1e item te zijn.
	/// </summary>
	public enum enumPanelStatus
	{
		/// <summary>
		/// [XX-08-2019]: Blanco en alle controls Hide
		/// </summary>
		Blanco = 1,

		/// <summary>
		/// [XX-08-2019]: Movie-panel of Image-panel
		/// </summary>
		FilmOfPlaatje,

		/// <summary>
		/// [XX-08-2019]: Accounting-, Config- of Debug panel
		/// </summary>
		Opties,

		/// <summary>
		/// [14-02-2021]: N.B. Momenteel niet in gebruik......... (12-03-2020]: Uitdaging-, Speciaal- of uitleg-Instructie panel
		/// </summary>
		Uitleg,
	}

	/// <summary>
	/// [30-07-2020]: Aangeven welke aktiviteit niet overslagen of op pauze gezet mogen worden aan het eind van het spel.
	/// </summary>
	public enum enumPauzeEindeLevel
	{
		/// <summary>
		/// [XX-08-2019]: Pauzeer meteen
		/// </summary>
		Geen = 0,

		/// <summary>
		/// [XX-08-2019]: Niet pauzeren, eerst wachten op KnopOk (afhankelijk van CheckY).
		/// </summary>
		WachtOpKnop = 1,

		/// <summary>
		/// [XX-08-2019]: Wachten tot de queue leeggelopen is en daarna wachten op KnopOk (afhankelijk van CheckY)
		/// </summary>
		WachtOpKnopAlsLevelLeeg = 2,
	}

	/// <summary>
	/// [06-09-2021]: Periode voor bijbehordende events
	/// </summary>
	public enum enumPeriode
	{
		/// <summary>
		/// [07-09-2021]: Altijd
		/// </summary>
		Altijd = 0,

		/// <summary>
		/// [07-09-2021]: Tot is uitgespeeld
		/// </summary>
		TotIsUitgespeeld = 1,

		/// <summary>
		/// [07-09-2021]: Na is uitgespeeld
		/// </summary>
		NaIsUitgespeeld = 2,
	}

	/// <summary>
	/// [XX-08-2019]: Platform type (wordt door client nog gebruikt t.a.v. startscherm-afmeting)
	/// </summary>
	public enum enumPlatformType
	{
		/// <summary>
		/// [XX-08-2019]: Default waarde.
		/// </summary>
		Smart,
		
		/// <summary>
		/// [XX-08-2019]: Microsoft Surface 1.0 formaat. N.B. Niet meer ondersteund sinds Windows 8.1!
		/// </summary>
		Surface10,
		
		/// <summary>
		/// [XX-08-2019]: Samsung 40inch formaat. N.B. Niet meer ondersteund sinds Windows 8.1!
		/// </summary>
		Sur40
	}

	/// <summary>
	/// [11-10-2020]: Mogelijke animaties van PopUpImagesItems + alle (in globaal bestand) geschreven parameters (genummerd). 
	/// (Dese lijst is de basis voor de handleiding! Aanpassen is voor eigen risico)
	/// </summary>
	[ActionString("PopUpImageAnimatie", "Beschrijft de animaties op een popup-image.", true)]
	public enum enumPopUpImageAnimatie
	{
		/// <summary>
		/// [28-04-2014]: Geen actie
		/// </summary>
		Geen,

		/// <summary>
		/// [04-09-2020]: Verplaats de PopUpImage met de opgegeven delta's, rotatie en schaal.
		/// </summary>
		[ActionStringKeyWord("Animatie uitgedrukt in translatie, rotatie en vergroting.", 0)]
		[ActionStringPar(1, "DeltaX", enumActionStringDataType.decimaal, "0", "Verandering in de X-coordinaat.")]
		[ActionStringPar(2, "DeltaY", enumActionStringDataType.decimaal, "0", "Verandering in de Y-coordinaat.")]
		[ActionStringPar(3, "RotatieHoek", enumActionStringDataType.decimaal, "0", "Verandering in de orientatie. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
		[ActionStringPar(4, "Vergrotingsfactor", enumActionStringDataType.decimaal, "1", "Vergrotingsfactor.")]
		[ActionStringPar(5, "EindOpacity", enumActionStringDataType.decimaal, "-1", "Eind opacity. Let op: -1 is ongewijzigd.")]
		[ActionStringPar(6, "WegPerc", enumActionStringDataType.decimaal, "100", "Percentage van de weg: 'Startpunt-Eindpunt' die afgelegd moet worden.")]
		Verplaats,

		/// <summary>
		/// [04-09-2020]: Verplaats de PopUpImage naar een bepaalde positie op het scherm. (= Xaml-coordinaten uitgedrukt in 0-croll-afmeting 1024x768)
		/// </summary>
		[ActionStringKeyWord("Animatie uitgedrukt in eind-positie, eind-orientatie, eind-afmeting en eind-opacity OP het scherm.", 0)]
		[ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "0", "X-coordinaat op scherm (let op: wordt omgerekend uitgaande van 1024X768).")]
		[ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "0", "Y-coordinaat op scherm (let op: wordt omgerekend uitgaande van 1024X768).")]
		[ActionStringPar(3, "Orientatie", enumActionStringDataType.geen, "0", "Orientatie t.o.v. scherm. Merk op: kan negatief zijn. En ook groter zijn dan 360. I.p.v eindwaarden kunnen ook de volgende stuurwoorden gebruikt worden: \"random\", \"bronrichting\" of \"doelrichting\".")]
		[ActionStringPar(4, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte. (let op: wordt omgerekend uitgaande van 1024X768)")]
		[ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity.")]
		[ActionStringPar(6, "WegPerc", enumActionStringDataType.decimaal, "100", "Percentage van de weg: 'Startpunt-Eindpunt' die afgelegd moet worden.")]
		GaNaar,

		/// <summary>
		/// [04-09-2020]: Verplaats de PopUpImage naar waar het antwoord-vak zit. N.B. Handig voor Snap op!!
		/// </summary>
		[ActionStringKeyWord("Animatie uitgedrukt eind-positie, eind-orientatie, eind-afmeting en eind-opacity OP een eindcontrol.", 0)]
		[ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "0", "X-coordinaat op doelcontrol gerekend vanaf het midden.")]
		[ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "0", "Y-coordinaat op doelcontrol gerekend vanaf het midden.")]
		[ActionStringPar(3, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie op doelcontrol. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
		[ActionStringPar(4, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte (op doelcontrol).")]
		[ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity (op doelcontrol).")]
		[ActionStringPar(6, "GebruikSchaalFactor", enumActionStringDataType.boolean, "false", "Corrigeer CenterX, CenterY en Breedte voor schaling. Alleen van toepassing op MISANOR. Als deze vlag gebruikt wordt, overweeg dan ook de animatie: GaNaarMISANOR.")]
		GaNaarControl,

		/// <summary>
		/// [23-09-2020]: Let op: verbeterde versie van GaNaar! (0ok voor plaatjes en voorwerpen) Alleen te gebruiken bij MISANOR's en echt alleen nodig bij SCHAALBARE MISANOR's!!
		/// </summary>
		[ActionStringKeyWord("Let op: verbeterde versie van GaNaar. Deze houdt rekening met schaling. Alleen te gebruiken bij MISANOR's. Echter: ook alleen nodig bij schaalbare (!) MISANOR's.", 0)]
		[ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "0", "X-coordinaat op doelcontrol gerekend vanaf het midden.")]
		[ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "0", "Y-coordinaat op doelcontrol gerekend vanaf het midden.")]
		[ActionStringPar(3, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie op doelcontrol. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
		[ActionStringPar(4, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte (op doelcontrol).")]
		[ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity (op doelcontrol).")]
		GaNaarMISANOR,

		/// <summary>
		/// Animeer naar het midden van het scherm, vullend (Uniform of UniformToFill).
		/// </summary>
		[ActionStringKeyWord("Animeer naar: midden scherm, orientatie = 0 en grootte van het scherm.", 0)]
		[ActionStringPar(1, "UniformToFill", enumActionStringDataType.boolean, "false", "I.g.v. true wordt UniformToFill gebruikt, anders Uniform.")]
		VulScherm,

		/// <summary>
		/// [04-09-2020]: Animeert uit het scherm langs een baan vanuit het midden van het scherm.
		/// </summary>
		[ActionStringKeyWord("Animeer uit scherm langs een baan die via interpolatie zijn oorsprong heeft in midden scherm.", 0)]
		[ActionStringPar(1, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie t.o.v. scherm. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
		[ActionStringPar(2, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte. (let op: wordt omgerekend uitgaande van 1024X768)")]
		[ActionStringPar(3, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity.")]
		RadiaalUitScherm,

		/// <summary>
		/// [02-08-2020]: N.B. organisatie vergelijkbaar met X-as clock. Alleen horizontale beweging. Zou eventueel een orientatie en opacity parameter kunnen hebben.
		/// </summary>
		[ActionStringKeyWord("Animeer uit het scherm evenwijdig langs de x-as. D.w.z. de y-coordinaat wijzigt niet tijdens de animatie. " +
							"De animatie richting (links of rechts) wordt bepaald uit de relatieve locatie van de popup image t.o.v. het opgegeven referentie punt (as). Hierbij is 512 het midden van het scherm.", 0)]
		[ActionStringPar(1, "RefX", enumActionStringDataType.decimaal, "512", "Referentie punt op de x-as die de richting bepaalt.")]
		[ActionStringPar(2, "Orientatie", enumActionStringDataType.decimaal, "0", "Orientatie t.o.v. scherm. Merk op: kan negatief zijn. En ook groter zijn dan 360.")]
		[ActionStringPar(3, "Breedte", enumActionStringDataType.decimaal, "100", "Breedte. (let op: wordt omgerekend uitgaande van 1024X768)")]
		[ActionStringPar(4, "Opacity", enumActionStringDataType.decimaal, "1", "Opacity.")]
		HorizontaalUitScherm,
	}

	/// <summary>
	/// [11-10-2020]: Beschikbare events t.a.v. 
	/// </summary>
	public enum enumPopUpImageEvent
	{
		/// <summary>
		/// [XX-08-2019]: Niet specifiek
		/// </summary>
		Geen,

		/// <summary>
		/// [XX-08-2019]: Iets goed
		/// </summary>
		BesteAntwoord,

		/// <summary>
		/// [XX-06-2025]: Level gehaald
		/// </summary>
		LevelVoltooid,
	}
	/// <summary>
	/// [11-10-2020]: Lijst met beschikbare acties in de explicit aangesproken PopUpImages.
	/// </summary>
	[ActionString("PopUpImageItemActie", "(Item)Acties die aan een knop op de popupimage gekoppeld kunnen worden.",false)]
	public enum enumPopUpImageKnopActie
	{
		/// <summary>
		/// [XX-08-2019]: Passief.
		/// </summary>
		Geen,

		/// <summary>
		/// [XX-08-2019]: Start een popupimage.
		/// </summary>
		[ActionStringKeyWord("Start een popup-image.", 1)]
		[ActionStringPar(1, "popUpImageIDs", enumActionStringDataType.tekst, "", "Het id van de te starten popup-animatie. Let op: 1 enkel id en geen concatenatie van meerdere.")]
		[ActionStringPar(2, "MaxAantalOpen", enumActionStringDataType.integer, "", "Het aantal items dat OPEN mag zijn met dit ID. Als het aantal bereikt is wordt geen nieuwe geopend.")]
		StartPopUpImage,

		/// <summary>
		/// [16-06-2024]: Toggle een knop
		/// </summary>
		[ActionStringKeyWord("Toggle een ANDERE knop. (Let op: Enkel naar volgende opmaak. De bijbehorende actie/animatie wordt NIET uitgevoerd.)", 1)]
		[ActionStringPar(1, "KnopID", enumActionStringDataType.tekst, "", "Het id van de te toggelen knop")]
		ToggleKnop,

		/// <summary>
		/// [16-06-2024]: Fade een knop In/Uit. Afhankelijk van eindopacity is het fade-in of fade-uit.
		/// </summary>
		[ActionStringKeyWord("Fade een knop. Let op: afhankelijk van eindopacity is dit fade-in of fade-uit.", 2)]
		[ActionStringPar(1, "KnopID", enumActionStringDataType.tekst, "", "Het id van de te faden knop")]
		[ActionStringPar(2, "FadeEindWaarde", enumActionStringDataType.integer, "", "Opacity uitgedrukt in percentage: Waarde tussen 0% en 100%")]
		Fade
	}

	/// <summary>
	/// [11-10-2020]: Bel- en OpWerping-layer
	/// </summary>
	public enum enumPopUpImageLaagSoort
	{
		/// <summary>
		/// [XX-08-2019]: Bel
		/// </summary>
		bellaag = 0,

		/// <summary>
		/// [XX-08-2019]: Voorwerp
		/// </summary>
		voorwerplaag = 1
	}

	/// <summary>
	/// [11-10-2020]: Lijst met beschikbare Trigggers in de implicit aangesproken PopUpImages.
	/// </summary>
	[ActionString("PopUpImagePlaatsTrigger", "Beschrijft welke knop(pen) getriggerd wordt(en) na een HANDMATIGE verplaatsing van de popupimage.",false)]
	public enum enumPopUpImagePlaatsTrigger
	{
		/// <summary>
		/// [XX-08-2019]: Niet een onder te verdelen aktie.
		/// </summary>
		Geen,

		/// <summary>
		/// [16-06-2024]: X coordinaat is kleiner dan de opgegeven waarde.
		/// </summary>
		[ActionStringKeyWord("X coordinaat is kleiner dan de opgegeven waarde.", 2)]
		[ActionStringPar(1, "RefX", enumActionStringDataType.decimaal, "512","Referentie X coordinaat.")]
		[ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "","ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		LinksVan,

		/// <summary>
		/// [16-06-2024]: X coordinaat is groter dan de opgegeven waarde.
		/// </summary>
		[ActionStringKeyWord("X coordinaat is groter dan de opgegeven waarde.", 2)]
		[ActionStringPar(1, "RefX", enumActionStringDataType.decimaal, "512", "Referentie X coordinaat.")]
		[ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "0", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		RechtsVan,

		/// <summary>
		/// [XX-08-2019]: Y coordinaat is kleiner dan de opgegeven waarde.
		/// </summary>
		[ActionStringKeyWord("Y coordinaat is kleiner dan de opgegeven waarde.", 2)]
		[ActionStringPar(1, "RefY", enumActionStringDataType.decimaal, "384", "Referentie Y coordinaat.")]
		[ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "","ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		Boven,

		/// <summary>
		/// [16-06-2024]: Y coordinaat is groter dan de opgegeven waarde.
		/// </summary>
		[ActionStringKeyWord("Y coordinaat is groter dan de opgegeven waarde.", 2)]
		[ActionStringPar(1, "RefY", enumActionStringDataType.decimaal, "384", "Referentie Y coordinaat.")]
		[ActionStringPar(2, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		Onder,

		/// <summary>
		/// [11-10-2021]: X coordinaat is ligt IN (BI) de opgegeven range. Handig bij de wenstelsel selectie.
		/// </summary>
		[ActionStringKeyWord("X coordinaat is ligt IN de opgegeven range.", 3)]
		[ActionStringPar(1, "MinX", enumActionStringDataType.decimaal, "512", "Ondergrens van de range.")]
		[ActionStringPar(2, "MaxX", enumActionStringDataType.decimaal, "512", "Bovengrens van de range.")]
		[ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		InHorRange,

		/// <summary>
		/// [11-10-2021]: X coordinaat is ligt BUITEN (BI) de opgegeven range.
		/// </summary>
		[ActionStringKeyWord("X coordinaat is ligt BUITEN de opgegeven range.", 3)]
		[ActionStringPar(1, "MinX", enumActionStringDataType.decimaal, "0", "Ondergrens van de range.")]
		[ActionStringPar(2, "MaxX", enumActionStringDataType.decimaal, "1024", "Bovengrens van de range.")]
		[ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		BuitenHorRange,

		/// <summary>
		/// [11-10-2021]: Y coordinaat is ligt IN (BI) de opgegeven range.
		/// </summary>
		[ActionStringKeyWord("Y coordinaat is ligt IN de opgegeven range.", 3)]
		[ActionStringPar(1, "MinY", enumActionStringDataType.decimaal, "384", "Ondergrens van de range.")]
		[ActionStringPar(2, "MaxY", enumActionStringDataType.decimaal, "384", "Bovengrens van de range.")]
		[ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		InVerRange,

		/// <summary>
		/// [11-10-2021]: Y coordinaat is ligt BUITEN (BI) de opgegeven range.
		/// </summary>
		[ActionStringKeyWord("Y coordinaat is ligt BUITEN de opgegeven range.", 3)]
		[ActionStringPar(1, "MinY", enumActionStringDataType.decimaal, "0", "Ondergrens van de range.")]
		[ActionStringPar(2, "MaxY", enumActionStringDataType.decimaal, "768", "Bovengrens van de range.")]
		[ActionStringPar(3, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		BuitenVerRange,

		/// <summary>
		/// [XX-08-2025]: Center van de popupimage bevindt zich IN de opgegeven cirkel.
		/// </summary>
		[ActionStringKeyWord("Center van de PopUpImage ligt IN de opgegeven cirkel.", 4)]
		[ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "512", "X coordinaat van het middelpunt van de cirkel.")]
		[ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "384", "Y coordinaat van het middelpunt van de cirkel.")]
		[ActionStringPar(3, "Straal", enumActionStringDataType.decimaal, "100", "Straal van de cirkel.")]
		[ActionStringPar(4, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		InCirkel,

		/// <summary>
		/// [XX-08-2025]: Center van de popupimage bevindt zich BUITEN de opgegeven cirkel.
		/// </summary>
		[ActionStringKeyWord("Center van de PopUpImage ligt BUITEN de opgegeven cirkel.", 4)]
		[ActionStringPar(1, "CenterX", enumActionStringDataType.decimaal, "512", "X coordinaat van het middelpunt van de cirkel.")]
		[ActionStringPar(2, "CenterY", enumActionStringDataType.decimaal, "384", "Y coordinaat van het middelpunt van de cirkel.")]
		[ActionStringPar(3, "Straal", enumActionStringDataType.decimaal, "100", "Straal van de cirkel.")]
		[ActionStringPar(4, "KnopID", enumActionStringDataType.tekst, "", "ID van de knop met de uit te voeren actie(s) en/of animatie(s).")]
		BuitenCirkel
	}

	/// <summary>
	/// [11-10-2020]: Filtert de trigger. Dit wordt bepaald m.b.v. de mapping tot gekoppelde voorwerphouder.
	/// </summary>
	[ActionString("PopUpImageTriggerFilter", "Hiermee wordt de popupimage-trigger naar het juiste item / de juiste items gefilterd. ",false)]
	public enum enumPopUpImageTriggerFilter
	{
		/// <summary>
		/// [XX-08-2019]: Niet specifiek
		/// </summary>
		Geen,

		/// <summary>
		/// [XX-08-2019]: Alleen voor de betreffende speler
		/// </summary>
		[ActionStringKeyWord("Filter op speler.", 0)] Speler,

		/// <summary>
		/// [23-09-2020]: Alleen voor de betreffende itemgroep
		/// </summary>
		[ActionStringKeyWord("Filter op itemgroep (= vraag=categorie = vraag-groep).", 0)] ItemGroep
	}


	/// <summary>
	/// [XX-08-2019]: Soorten PopUpItems parameters
	/// </summary>
	public enum enumPopUpItemParSoort
	{
		/// <summary>
		/// [XX-08-2019]: Alfanumerieke tekst invoer.
		/// </summary>
		tekst,

		/// <summary>
		/// [XX-08-2019]: Direct gekoppeld aan een (hooguit 1) tellerveld. Let op: Is functioneel equivalent met tekst.
		/// </summary>
		tellerID,

		/// <summary>
		/// [XX-08-2019]: Gekoppeld aan een (hooguit 1) tellerveld. Wordt eerst naar index. Dit wordt dan gebruikt om een string te kiezen uit een collectie van strings.
		/// </summary>
		keuzeTeller
	}

	/// <summary>
	/// [11-10-2020]: De soorten arrays
	/// </summary>
	public enum enumScanSectie
	{
		/// <summary>
		/// [XX-08-2019]: Sub-array voor de schuifknoppen
		/// </summary>
		Schuifknoppen = 0,

		/// <summary>
		/// [XX-08-2019]: Subarray voor de voorwerpplaatjes.
		/// </summary>
		VoorwerpPlaatjes = 1,

		/// <summary>
		/// [XX-08-2019]: Subarray voor de voorwerpcode
		/// </summary>
		VoorwerpCode = 2
	}
	/// <summary>
	/// [11-10-2020]: Toegestane stuuracties die via de scenariowizard uitgevoerd kunnen worden.
	/// N.B. met deze methode moeten de uit te voeren acties verbonden zijn aan de scenariowizard-gui en is het moeilijker om gebruikt te maken van tellerdefinities enz..
	/// </summary>
	public enum enumScenarioAction
	{
		/// <summary>
		/// [14-02-2021]: Alleen in acitie structureren en pseudo-code (console env variabale destinatie influence) schrijven
		/// </summary>
		Onverkort=0,

		/// <summary>
		/// [XX-08-2019]: Alleen ini-files aanpassen.
		/// </summary>
		EnkelConfig = 1,

		/// <summary>
		/// [XX-08-2019]: Aanmaak alleen thema-template-data
		/// </summary>
		CreeerTemplateData = 2,

		/// <summary>
		/// [XX-08-2019]: Aanpassen config files volgend de template-data.
		/// </summary>
		TemplateDataNaarConfig = 3,

		/// <summary>
		/// [XX-04-2020]: N.B. OPGELET: Alleen bestemd als: afgeleide van TemplateDataNaarConfig, Levert alleen een verrijkings-ini-file + oude files dienen in de interne werkmap te worden geplaatst.
		/// </summary>
		VerrijkingSchema = 4,
	}

	/// <summary>
	/// [XX-08-2019]: Type van de parameters van de Scenariogenerator-tools.
	/// </summary>
	public enum enumScenarioArgType
	{
		/// <summary>
		/// [XX-08-2019]: Integer
		/// </summary>
		integerType = 1,

		/// <summary>
		/// [XX-08-2019]: Double
		/// </summary>
		doubleType,

		/// <summary>
		/// [XX-08-2019]: String
		/// </summary>
		tekstType,

		/// <summary>
		/// The names the engine's ScenarioArg (004_Obraro) checks values by.
		/// </summary>
		integer = integerType,
		tekst = tekstType,
	}

	/// <summary>
	/// [30-07-2020]: Oorsprong ScenarioBestand
	/// </summary>
	public enum enumScenarioBestandSource
	{
		/// <summary>
		/// [12-03-2020]: Internal ini-definition (in InputDir)
		/// </summary>
		InputDir,

		/// <summary>
		/// [23-03-2020]: Extern al aanwezige theme-file (in ThemaFile)
		/// </summary>
		ThemaFile,

		/// <summary>
		/// [30-07-2020]: Embedded resource
		/// </summary>
		EmbeddedResource,

		/// <summary>
		/// [30-07-2020]: N.B. Alleen een (wortel) directory van ThemaFile als bronlocatie.
		/// </summary>
		PlaceHolder,

		/// <summary>
		/// [12-05-2020]: Verbindt door naar de inhoud representerende enum
		/// </summary>
		Geen,

	}

	/// <summary>
	/// [30-07-2020]: Wat er per bestand gemaakt gaat worden.
	/// </summary>
	public enum enumScenarioBestandType
	{
		/// <summary>
		/// [30-07-2020]: Alleen een lokale directory met behorend tekst
		/// </summary>
		PlaceHolder,

		/// <summary>
		/// [30-07-2020]: Een bestaande embedded file met gezet tekstbestand
		/// </summary>
		EmbeddedResource,
	}

	/// <summary>
	/// [30-07-2020]: De correcte scenario-fases.
	/// </summary>
	public enum enumScenarioFase
	{
		/// <summary>
		/// [XX-08-2019]: eerst initialisatie-checks enz.
		/// </summary>
		initialisatie,

		/// <summary>
		/// [XX-08-2019]: Daarnaast inventarisatie - het scannen van files en het bepalen t.a.v. spelbehoeften.
		/// </summary>
		inventarisatie,

		/// <summary>
		/// [XX-08-2019]: Als laatste de schrijfacties naar nieuwe config files.
		/// </summary>
		schrijfacties
	}

	/// <summary>
	/// [14-08-2020]: Geef aan onder welke conditie een status wordt toegekend
	/// </summary>
	public enum enumScreenType
	{
		/// <summary>
		/// [XX-08-2019]: Windows applicatie
		/// </summary>
		Default,

		/// <summary>
		/// [XX-08-2019]: Surface-applicatie.
		/// </summary>
		Surface,

		/// <summary>
		/// [XX-08-2019]: WPF-applicatie.
		/// </summary>
		WPF
	}

	/// <summary>
	/// [17-08-2020]: Severity van gecontroleerde spel-bestanden.
	/// </summary>
	public enum enumSeverity
	{
		/// <summary>
		/// [17-08-2020]: Resulteert in een error-kleur van de config-file
		/// </summary>
		Error,

		/// <summary>
		/// [17-08-2020]: Resulteert in een Warning-kleur van de config-file
		/// </summary>
		Warning,
	}

	/// <summary>
	/// [11-10-2020]: De events van de SpelBellen.
	/// </summary>
	public enum enumSpelBellenEvent
	{
		/// <summary>
		/// [24-10-2020]: NIET gebruikt
		/// </summary>
		Geen,

		/// <summary>
		/// The engine's default for a SpelBellen node without Event (DefSpelBellen, linked from
		/// 004_Obraro); Kwis itself raises no Match trigger.
		/// </summary>
		Match = 1,

		/// <summary>
		/// [14-10-2020]: Als voor de eerste keer het besteantwoord uit de spelerVoorwerpLijst geselecteerd wordt.
		/// </summary>
		BesteAntwoord=2,

		/// <summary>
		/// [14-10-2020]: Als de winnaar(s) bekend is/zijn.
		/// </summary>
		Winnaar=3,
	}

	/// <summary>
	/// [14-10-2020]: De triggerfilter op basis waarvan de aktie getriggerd moet kunnen wroden.
	/// </summary>
	[ActionString("SpelBellenTriggerFilter", "Hiermee wordt de spelbel trigger naar het juiste item / de juiste items gefilterd.",false)]
	public enum enumSpelBellenTriggerFilter
	{
		/// <summary>
		/// [18-10-2020]: Geen filter.
		/// </summary>
		geen,

		/// <summary>
		/// [14-10-2020]: Filter voor in combinatie met trigger specifiek voor de speler.
		/// </summary>
		[ActionStringKeyWord("Filter op speler.", 0)]
		speler,

		/// <summary>
		/// [14-10-2020]: Filter voor in combinatie met trigger specifiek voor de itemgroep.
		/// </summary>
		[ActionStringKeyWord("Filter op itemgroep.", 0)]
		itemgroep
	}

	/// <summary>
	/// [11-10-2020]: De diverse spel Fasen (mainloop)
	/// </summary>
	public enum enumSpelFase
	{
		/// <summary>
		/// [XX-08-2019]: StartLevel herhalen
		/// </summary>
		StartLevel = 1,

		/// <summary>
		/// [XX-08-2019]: ToonVraag, Actie: CasusOefenen, setDefaultCorrect...
		/// </summary>
		ToonVraag,

		/// <summary>
		/// [XX-08-2019]: WachtOpAntwoord
		/// </summary>
		WachtOpAntwoord,

		/// <summary>
		/// [XX-08-2019]: InclusiefSlechtNieuw:ToonUitleg
		/// </summary>
		ToonUitleg,

		/// <summary>
		/// [XX-08-2019]: Het runnende level is afgelopen
		/// </summary>
		EindSpel = 7,
	}

	/// <summary>
	/// Status of one player within a round (SpelerManager.Status).
	/// </summary>
	public enum SpelerStatus
	{
		Inactief,
		Blanco,
		AntwoordGegeven,
		Animatie,
		WachtOpAntwoord,
		ToonVraag,
		ToonUitleg,
		EindStand,
	}

	/// <summary>
	/// Event values of the game counters a player raises (SpelTellerManager.IncreaseTeller): the
	/// SpelTellers whose Event matches are increased.
	/// </summary>
	public static class TellerID
	{
		public const int SpelerTotaalpunten = (int)enumSpelTellerEvent.ScoreBehaald;
		public const int SpelerGoed = (int)enumSpelTellerEvent.VraagGoedBeantwoord;
		public const int Antwoord = (int)enumSpelTellerEvent.VraagBeantwoord;
	}

	/// <summary>
	/// Trigger values a player passes to SpelBelManager.ProcessTrigger (the SpelBellen Event).
	/// </summary>
	public static class EnumSpelBelEffect
	{
		public const int Speler_VraagGroepGoed = (int)enumSpelBellenEvent.BesteAntwoord;
		public const int Speler_IsWinnaar = (int)enumSpelBellenEvent.Winnaar;
	}

	/// <summary>
	/// Trigger value a player passes to PopUpImageManager.ProcessTrigger (the PopUpImage Event).
	/// </summary>
	public static class EnumPopUpEffect
	{
		public const int Speler_VraagGroepGoed = (int)enumPopUpImageEvent.BesteAntwoord;
	}

	/// <summary>
	/// Trigger value the level passes to PopUpImageManager.ProcessTrigger when it is completed.
	/// </summary>
	public static class enumEventTrigger
	{
		public const int LevelVoltooid = (int)enumPopUpImageEvent.LevelVoltooid;
	}

	/// <summary>
	/// Colour of a lamp animation; the value is the index of its picture in LampPlaatjes (wit|groen|rood).
	/// </summary>
	public enum LampKleur
	{
		Groen = 1,
		Rood = 2,
	}

	/// <summary>
	/// Stretch of the level background (attribute AchtergrondSchaling).
	/// </summary>
	public enum enumAchtergrondSchaling
	{
		Fill,
		UniformToFill,
	}

	/// <summary>
	/// Which answer text the content panel shows in the explanation (attribute AntwoordType).
	/// </summary>
	public enum enumAntwoordTekst
	{
		GekozenOptie,
		Blanco,
		BesteOptie,
	}

	/// <summary>
	/// [11-10-2020]: De events van de teller-velden.
	/// </summary>
	public enum enumSpelTellerEvent
	{
		/// <summary>
		/// [18-10-2020]: Default en voorwerptellers die dit gebeuren uitvoeren.
		/// </summary>
		SysteemTeller, 
		
		/// <summary>
		/// [18-10-2020]: Geen event.
		/// </summary>
		Geen,

		/// <summary>
		/// [18-10-2020]: Als het antwoord beantwoord is.
		/// </summary>
		VraagBeantwoord,
		
		/// <summary>
		/// [18-10-2020]: Als het antwoord goed beantwoord is.
		/// </summary>
		VraagGoedBeantwoord, 
		
		/// <summary>
		/// [18-10-2020]: Als vlak voor afsluiten spel een score is behaald.
		/// </summary>
		ScoreBehaald, 
		
		/// <summary>
		/// [18-10-2020]: Als een vraag is gesteld
		/// </summary>
		VraagGesteld
	}

	/// <summary>
	/// [11-10-2020]: Type van het veld in een SpelTeller.
	/// </summary>
	public enum enumSpelTellerVeldType
	{
		/// <summary>
		/// [XX-08-2019]: Numerieke invulling
		/// </summary>
		integer,

		/// <summary>
		/// [XX-08-2019]: Alfanumerieke invulling
		/// </summary>
		tekst
	}

	/// <summary>
	/// [27-11-2020]: Onstane opstart-mogelijkheid
	/// </summary>
	public enum enumStartupUri
	{
		/// <summary>
		/// [XX-08-2019]: Geen uri
		/// </summary>
		none = 0,
		
		/// <summary>
		/// [XX-08-2019]: Standaard variant
		/// </summary>
		mainwindow = 1,
		
		/// <summary>
		/// [XX-08-2019]: Er wordt met een specifieke Datafile gewerkt (bijv bestaande entiteit)
		/// </summary>
		scenawizard = 2
	}

	/// <summary>
	/// [31-08-2020]: De lijst met tekstsplitters.
	/// </summary>
	public enum enumTekstSplitter
	{
		/// <summary>
		/// [XX-08-2019]: Splitsen in tekst-elementen die door spatie gescecheiden worden.
		/// </summary>
		spatie=1,

		/// <summary>
		/// [01-09-2020]: Splitsen elemenetn aan de hand van herkende lettergreep-overgaven. D.w.z. tussen bibliotheek en biblio-theek.
		/// </summary>
		lettergreep,

		/// <summary>
		/// [XX-08-2019]: Splitsen in tekst-elementen aan de hand van herkende newline-overgaven. D.w.z. tussen bibliotheek\nbiblio-theek.
		/// </summary>
		newline
	}

	/// <summary>
	/// [12-08-2020]: Manier waarop de teller-input gebruikt wordt.
	/// </summary>
	public enum enumTellerType
	{
		/// <summary>
		/// [XX-08-2019]: System en Default-Teller
		/// </summary>
		SysteemTeller,

		/// <summary>
		/// [XX-08-2019]: Tellertest en identieke kopie verwisselings-HWND.
		/// </summary>
		VoorwerpTeller,

		/// <summary>
		/// [XX-08-2019]: Logboek en Eindscore.
		/// </summary>
		SpelTeller
	}

	/// <summary>
	/// [30-07-2020]: De acties waarover de ThemaFileBeheerder beschikt om met een thema-file te werken.
	/// </summary>
	public enum enumThemaFileActie
	{
		/// <summary>
		/// [30-07-2020]: Pak de thema-file uit.
		/// </summary>
		PakIn,

		/// <summary>
		/// [30-07-2020]: Dit wordt ondersteund, alhoewel deze actie niet gebruikt wordt in de huidige client-versies.
		/// </summary>
		PakUit,

		/// <summary>
		/// [30-07-2020]: Documenteer het bestand.
		/// </summary>
		Documenteer
	}

	/// <summary>
	/// [11-10-2020]: Opties t.a.v. toppositie op het toverkrijt.
	/// </summary>
	public enum enumTopMostType
	{
		/// <summary>
		/// [XX-08-2019]: Standaard gedrag.
		/// </summary>
		Default,

		/// <summary>
		/// [XX-08-2019]: Niet aan top
		/// </summary>
		Never,

		/// <summary>
		/// [XX-08-2019]: Altijd aan top
		/// </summary>
		Always
	}

	/// <summary>
	/// [01-03-2025]: De (on)afhanklijke van een variant
	/// </summary>
	public enum enumVariantAfhankelijkheid
	{
		/// <summary>
		/// [01-03-2025]: Nog niet bepaald
		/// </summary>
		Onbekend = 0,

		/// <summary>
		/// [01-03-2025]: Onafhankelijk
		/// </summary>
		Onafhankelijk,

		/// <summary>
		/// [01-03-2025]: Afhankelijk
		/// </summary>
		Afhankelijk
	}

	/// <summary>
	/// [31-08-2020]: Redenen voor het (kunnen) activeren van een variant.
	/// </summary>
	[ActionString("VariantDefinitie", "Deze actionstring beschrijft of er een (en zo ja welke) variant geactiveerd moet worden.",false)]
	public enum enumVariantDefinitie
	{
		/// <summary>
		/// [XX-08-2019]: Geen variant
		/// </summary>
		Geen,

		/// <summary>
		/// [11-10-2020]: Prikkelarme Variant
		/// </summary>
		[ActionStringKeyWord("Hiermee wordt de prikkelarme-variant ingesteld (AchtergrondEffen + PlaatjesVoorkeurDir + BlokVoorwerpRotaties + BlokBellen + SkipEindAnimatie).", 1)]
		[ActionStringPar(1, "DirNaam", enumActionStringDataType.tekst, "", "Naam van de directory (advies: beginnend met underscore) met alternatieve plaatjes.")]
		[ActionStringPar(2, "VerticaalMode", enumActionStringDataType.boolean, "true", "Vlag die o.a. aangeeft hoe bij uitschakelen van omlooptijd, omgegaan moet worden met (niet opgegeven) orientaties, e.d.")]
		[ActionStringPar(3, "HeeftExtensieTolerantie", enumActionStringDataType.boolean, "false", "Deze parameter definieert of ook naar plaatjes gezocht moet worden met een andere plaatjes extensie.")]
		PrikkelArm,

		/// <summary>
		/// [11-10-2020]: Plaatjesvoorkeursdir
		/// </summary>
		[ActionStringKeyWord("Hiermee wordt een alternatieve (voorkeurs) directory voor de plaatjes ingesteld.", 0)]
		[ActionStringPar(1, "Directory", enumActionStringDataType.tekst, "", "Deze parameter definieert de directory die gebruikt moet worden.")]
		[ActionStringPar(2, "HeeftExtensieTolerantie", enumActionStringDataType.boolean, "false", "Deze parameter definieert of ook naar plaatjes gezocht moet worden met een andere plaatjes extensie.")]
		PlaatjesVoorkeurDir,

		/// <summary>
		/// [11-10-2020]: Blokkeer de voorwerprotaties
		/// </summary>
		[ActionStringKeyWord("Blokkeer de voorwerprotaties.", 0)]
		[ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of de rotaties uit- (true) of aan- (false) worden gezet.")]
		[ActionStringPar(2, "Stand", enumActionStringDataType.boolean, "true", "Als deze parameter true is (verticaal), dan worden de niet opgegeven orientaties 0, anders (plat) een random waarde.")]
		BlokVoorwerpRotaties,

		/// <summary>
		/// [11-10-2020]: Blokkeer de belanimaties.
		/// </summary>
		[ActionStringKeyWord("Blokkeer de belanimaties.", 0)]
		[ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of belanimaties uit- (true) of aan- (false) worden gezet.")]
		BlokBellen ,
		
		/// <summary>
		/// [11-10-2020]: Skip de eindanimaties.
		/// </summary>
		[ActionStringKeyWord("Skip de eindanimaties.", 0)]
		[ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of eindanimaties uit- (true) of aan- (false) worden gezet.")]
		SkipEindAnimatie,

		/// <summary>
		/// [11-10-2020]: Achtergrond effen kleuren
		/// </summary>
		[ActionStringKeyWord("Geef de achtergrond een effen kleur.", 0)]
		[ActionStringPar(1, "Value", enumActionStringDataType.boolean, "true", "Deze paramter geeft aan of het effen maken van de achtergrond aan- (true) of uit- (false) wordt gezet.")]
		AchtergrondEffen,

		/// <summary>
		/// [31-08-2020]: N.B. Tijdens programmautst op basis van slider-pos gedetecteerd!
		/// </summary>
		[ActionStringKeyWord("Variant voor scherm in verticale stand. D.w.z. aanpassing orientaties, rotaties, e.d.", 0)]
		[ActionStringPar(1, "StartVariatieOrientatie", enumActionStringDataType.decimaal, "-1", "Een waarde groter of gelijk 0 betekent: overschrijf de waarde gedefinieerd op de herhaling.")]
		SchermIsVerticaal,

		/// <summary>
		/// [XX-08-2021]: Opgezet om stomme fouten in de plaatjesnamen op te kunnen lossen.
		/// </summary>
		[ActionStringKeyWord("Hiermee wordt een alternatieve (voorkeurs) extensie voor de plaatjes ingesteld.", 0)]
		[ActionStringPar(1, "Versleuteld", enumActionStringDataType.boolean, "false", "Deze parameter definieert of wel/of niet uitgegaan wordt van versleutelde bestanden. False is de default. Versleutelde bestanden worden niet herkend. True betekent geoptimaliseerd voor versleutelde bestanden.")]
		PlaatjesVersleuteld
	}


	/// <summary>
	/// [11-10-2020]: Filtering van de nodes die verrijking na het niet-filteren krijgen.
	/// </summary>
	[ActionString("VerrijkingNodeFilter", "Deze actionstring beschrijft welke nodes verrijkt moeten worden. Let op: d.m.v. pipes worden beperkingen gekoppeld d.m.v. een 'AND'-constructie.",false)]
	public enum enumVerrijkingNodeFilter
	{
		/// <summary>
		/// [XX-08-2019]: Geen filter
		/// </summary>
		Geen,

		/// <summary>
		/// [11-10-2020]: Selecteer de node op basis van Naam en Waarde.
		/// </summary>
		[ActionStringKeyWord("Selecteer de node op basis van nodenaam en de combinatie attribuutnaam-attribuutwaarde.", 3)]
		[ActionStringPar(1, "NodeNaam", enumActionStringDataType.tekst, "", "Naam van de te selecteren node.")]
		[ActionStringPar(2, "AttribuutNaam", enumActionStringDataType.tekst, "true", "Vlag die o.a. aangeeft hoe bij uitschakelen van omlooptijd, omgegaan moet worden met (niet opgegeven) orientaties, e.d.")]
		[ActionStringPar(3, "Value", enumActionStringDataType.tekst, "false", "Deze parameter definieert of ook naar plaatjes gezocht moet worden met een andere plaatjes extensie.")]
		Select,

		/// <summary>
		/// [11-10-2020]: Selecteer de index op basis van index.
		/// </summary>
		[ActionStringKeyWord("Selecteer op basis van de index van de iteratie-slag.", 1)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "", "Grenswaarde.")]
		[ActionStringPar(2, "Vergelijker", enumActionStringDataType.lijst, "gelijk", "Vergelijkingsoperator", Opties = new string[] { "gelijk", "kleiner", "groter" })]
		Index,

		/// <summary>
		/// [11-10-2020]: Selecteer op basis van de naam van de file
		/// </summary>
		[ActionStringKeyWord("Selecteer op basis van de filenaam van de iteratie-slag.", 1)]
		[ActionStringPar(1, "Naam", enumActionStringDataType.tekst, "", "De gezochte filenaam.")]
		[ActionStringPar(2, "IndexVanaf", enumActionStringDataType.integer, "-1", "Vergelijk alleen substring NA de opgegeven waarde wordt vergeleken. Let op: -1 = start vergelijking altijd bij begin.")]
		[ActionStringPar(3, "IndexTot", enumActionStringDataType.integer, "-1", "Vergelijk alleen substring TOT de opgegeven waarde wordt vergeleken. Let op: -1 = vergelijking (sub)string altijd tot het einde.")]
		[ActionStringPar(4, "MetExtensie", enumActionStringDataType.boolean, "false", "True als filenaam inclusief extensie is.")]
		FileNaam,
	}

	/// <summary>
	/// [31-08-2020]: Opties om te vergelijken.
	/// </summary>
	public enum enumVerrijkingVergelijker
	{
		/// <summary>
		/// [XX-08-2019]: Gelijk
		/// </summary>
		gelijk=0,

		/// <summary>
		/// [XX-08-2019]: Kleiner
		/// </summary>
		kleiner,

		/// <summary>
		/// [XX-08-2019]: groter
		/// </summary>
		groter,
	}

	/// <summary>
	/// [11-10-2020]: De soorten manieren om de waaarde samen te stellen.
	/// </summary>
	[ActionString("VerrijkingWaardeFunctie", "Deze actionstring beschrijft de opbouw van de attribuutwaarde",false)]
	public enum enumVerrijkingWaardeFunctie
	{
		/// <summary>
		/// [XX-08-2019]: Geen verrijking
		/// </summary>
		Geen,

		/// <summary>
		/// [11-10-2020]: Invoegen met een gewone tekst-expressie.
		/// </summary>
		[ActionStringKeyWord("Selecteer de node op basis van nodenaam en de combinatie attribuutnaam-attribuutwaarde.", 1)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.tekst, "", "De tekst die ingevoegd moet worden.")]
		Tekst,

		/// <summary>
		/// [11-10-2020]: Bepaal de waarde op basis van de index.
		/// </summary>
		[ActionStringKeyWord("Index van de huidige iteratie slag.", 0)]
		[ActionStringPar(1, "Expr", enumActionStringDataType.tekst, "", "Een expressie met variabele 'x' die op de index uitgevoerd moet worden. Bijv 'x % 2'.")]
		Index,

		/// <summary>
		/// [11-10-2020]: Bepaal de waarde op basis van de name van de file
		/// </summary>
		[ActionStringKeyWord("Filenaam van de huidge iteratie-slag.", 0)]
		[ActionStringPar(1, "IndexVanaf", enumActionStringDataType.integer, "-1", "Voeg alleen de substring NA de opgegeven waarde toe. Let op: -1 = voeg altijd toe VANAF het begin.")]
		[ActionStringPar(2, "IndexTot", enumActionStringDataType.integer, "-1", "Voeg alleen de substring TOT de opgegeven waarde toe.Let op: -1 = voeg altijd toe TOT het einde.")]
		[ActionStringPar(3, "MetExtensie", enumActionStringDataType.boolean, "false", "True als filenaam inclusief extensie is.")]
		FileNaam,

		/// <summary>
		/// [11-10-2020]: Neem de waarde van het opgegeven attribuut.
		/// </summary>
		[ActionStringKeyWord("Selecteer de waarde van een ander attribuut.", 1)]
		[ActionStringPar(1, "AttribuutNaam", enumActionStringDataType.tekst, "", "De naam van het attribuut waarvan de waarde overgenomen moet worden.")]
		Attribuut
	}

	/// <summary>
	/// [16-06-2024]: Wat is de volgende vraag?
	/// </summary>
	public enum enumVolgendeVraagKeuze
	{
		/// <summary>
		/// [16-06-2024]: Default oefenen procedure met Positief(wachtrij), Neutraal(spelerlijst) en Negatief(uitleg)
		/// </summary>
		Handmatig,

		/// <summary>
		/// [20-08-2021]: Volgende uit een lijst met 'UnieK'-getallen.
		/// </summary>
		Volgende,

		/// <summary>
		/// [20-08-2021]: Random uit een lijst met 'UnieK'-getallen.
		/// </summary>
		Willekeurig,
	}
}
