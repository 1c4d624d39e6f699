using System;

namespace Obraro 
{ 
	/// <summary>
	/// Datatype of one action-string parameter. Each ActionStringPar attribute names one of these,
	/// so checks and documentation know what a parameter should hold.
	/// </summary>
	public enum enumActionStringDataType
	{ 
		/// <summary>
		/// Value 0, so this is the default when no datatype is set.
		/// </summary>
		geen						, 
		/// <summary>
		/// Dit gedeelte hoort een integer waarde te hebben in de data.
		/// </summary>
		integer						, 
		/// <summary>
		/// Dit gedeelte hoort een decimale waarde te hebben in de data.
		/// </summary>
		decimaal					, 
		/// <summary>
		/// Dit gedeelte dient true of false te hebben.
		/// </summary>
		boolean						, 
		/// <summary>
		/// Dit gedeelte is simpele tekst waarin je data in kan stoppen.
		/// </summary>
		tekst						, 
		/// <summary>
		/// Dit gedeelte kan meerdere waarden aannemen.
		/// </summary>
		lijst						, 
		/// <summary>
		/// Dit gedeelte is een bestandsnaam en-extensie combinatie.
		/// </summary>
		file						, 
		/// <summary>
		/// This has no summary and no shown ActionStringPar uses it. It sits next to file, matching
		/// enumPadSoort.Dir.
		/// </summary>
		dir							, 
		/// <summary>
		/// This pairs with enumPadSoort.FileOfDir, in the same way that file and dir pair with File
		/// and Dir.
		/// </summary>
		fileofdir					, 
		/// <summary>
		/// Dit gedeelte is een geluid code van het spel. In combinatie met <code>[ActionStringAttribute("AppActies")]</code> betekent dit het geluid dat gestopt/gestart moet worden.
		/// </summary>
		geluidcode					, 
		/// <summary>
		/// Dit gedeelte is een popup image call van het spel. In combinatie met <code>[ActionStringAttribute("AppActies")]</code> betekent dit de popup image die geopend moet worden.
		/// </summary>
		popupimagecall				, 
		/// <summary>
		/// Used for counter identifiers, for example in HoogTellerOp, ResetTeller, StopKlok and
		/// WijzigTeller. Those parameters also accept a star (*) for all counters, or a range up to
		/// TellerIDmax.
		/// </summary>
		tellerID					, 
		/// <summary>
		/// Used for parameters that point at a single counter field, either to read it or to write
		/// it. The copy actions take two or three parameters of this type.
		/// </summary>
		tellerveld					, 
	}; 
	/// <summary>
	/// Align mogelijkheden
	/// </summary>
	public enum enumAlign 
	{ 
		/// <summary>
		/// Uitlijnings edge.
		/// </summary>
		Left							, 
		/// <summary>
		/// Uitlijnings midden.
		/// </summary>
		Center							, 
		/// <summary>
		/// Uitlijnings edge.
		/// </summary>
		Right							, 
	}; 
	/// <summary>
	/// Events that can start an animation. Value 0, startLevel, is the default.
	/// </summary>
	public enum enumAniTrigger { startLevel , levelCompleted , knop , eindeAnimatie }; 
#if !KWIS // Kwis (002) builds its own copy of the enums below
	/// <summary>
	/// The name "AppActies" given here is the one the datatype notes refer to with
	/// [ActionStringAttribute("AppActies")]. Every keyword in this list is documented and checked
	/// under that name. The ActionStringPar numbers count from 1 and give each parameter's position
	/// in the list between brackets. A parameter is found by its position, not by its name. In
	/// RandomWaardeToTeller, both position 1 and position 2 are named "Waarde". The last argument
	/// of ActionStringPar is a default value written as a string. An empty string means there is no
	/// default. Members carry no explicit numbers, so adding or reordering one shifts the numeric
	/// value of every member after it. For example, VolgendeLevel is 27 here, counting from Geen at
	/// 0.
	/// </summary>
	[ActionString("AppActies", "Acties die aan een knop gekoppeld kunnen worden.", false)]
	public enum enumAppActie
	{ 
		/// <summary>
		/// Geen actie.
		/// </summary>
		Geen							, 
		/// <summary>
		/// Forceer einde level.
		/// </summary>
		[ActionStringKeyWord("Forceer een einde van het level. Let op: deze wordt als laatste uitgevoerd. Kan overruled worden door een level overgang.", 0)]
		[ActionStringPar(1, "IsCompleted", enumActionStringDataType.boolean, "false", "Vlag die aangeeft of het level ook de status 'completed' moet krijgen.")]
		EindeLevel						, 
		/// <summary>
		/// Kopieer actieve herhaling ID naar doel tellerveld.
		/// </summary>
		[ActionStringKeyWord("Schrijf het ID van de huidige herhaling naar het opgegeven tellerveld.", 1)]
		[ActionStringPar(1, "Tellerveld", enumActionStringDataType.tellerveld, "", "Tellerveld dat gevuld moet worden met het huidige herhaling ID.")]
		HerhalingIDnaarTellerVeld			, 
		/// <summary>
		/// Hoog de teller x op met de opgegeven waarde. Indien geen teller is meegegeven wordt die van het object gebruikt.
		/// </summary>
		[ActionStringKeyWord("Hoog de (door de parameters gedefinieerde) teller(s) op met de opgegeven waarde.", 0)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "1", "Waarde die de teller krijgt.")]
		[ActionStringPar(2, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp. Een ster (*) betekent 'alle tellers'")]
		[ActionStringPar(3, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
		HoogTellerOp					, 
		/// <summary>
		/// Kopieer spel teller veld.
		/// </summary>
		[ActionStringKeyWord("Bepaal op basis van een de teller een veldindex. Lees op basis van deze index een veldwaarde en schrijf deze naar het opgegeven (doel)tellerveld.", 1)]
		[ActionStringPar(1, "TellerIDSource", enumActionStringDataType.tellerveld, "", "ID van de teller die het bron-veld bevat.")]
		[ActionStringPar(2, "TellerIDIndex", enumActionStringDataType.tellerveld, "", "ID van de teller die de veld-index definieert.")]
		[ActionStringPar(3, "TellerVeldTarget", enumActionStringDataType.tellerveld, "", "Tellerveld waar de gelezen veldwaarde naartoe geschreven moet worden.")]
		KopieTellerGedefinieerdVeld		, 
		/// <summary>
		/// Schrijf de inhoud van een tellerveld naar een ander tellerveld.
		/// </summary>
		[ActionStringKeyWord("Schrijf de inhoude van een tellerveld naar een ander tellerveld.", 2)]
		[ActionStringPar(1, "TellerVeldSource", enumActionStringDataType.tellerveld, "", "Tellerveld die de te kopieren waarde bevat.")]
		[ActionStringPar(2, "TellerVeldTarget", enumActionStringDataType.tellerveld, "", "Tellerveld die (opnieuw) gevuld moet worden.")]
		KopieTellerVeld					, 
		/// <summary>
		/// Ophogen teller in datapad dat verwijst naar een externe file.
		/// </summary>
		[ActionStringKeyWord("Bij elke aanroep wordt een teller in een extern xml-bestand opgehoogd: <filenamewithoutext>/<sectie>/<code>", 1)]
		[ActionStringPar(1, "datapad", enumActionStringDataType.tekst, "", "Relatief (t.o.v. resource directory) pad naar file waarin gelogged moet worden.")]
		LogDataPad						, 
		/// <summary>
		/// Ken de teller(s) een random waarde (integer) toe.
		/// </summary>
		[ActionStringKeyWord("Ken de teller(s) een random waarde (integer) toe.", 2)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Minimumwaarde (inclusief) van de random-range waaruit gekozen moet worden.")]
		[ActionStringPar(2, "Waarde", enumActionStringDataType.integer, "10", "Maximumwaarde (exclusief) van de random-range waaruit gekozen moet worden.")]
		[ActionStringPar(3, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp. Een ster (*) betekent 'alle tellers'")]
		[ActionStringPar(4, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
		RandomWaardeToTeller			, 
		/// <summary>
		/// Maak het knop mogelijk om &apos;herhaald&apos; ingedrukt te worden.
		/// </summary>
		[ActionStringKeyWord("Maak dat de knop opnieuw ingedrukt kan worden.", 0)]
		Release							, 
		/// <summary>
		/// Reset teller. Indien er geen ID opgegeven is wordt de teller gekoppeld aan het voorwerp gebruikt.
		/// </summary>
		[ActionStringKeyWord("Reset de (opgegeven) teller.", 0)]
		[ActionStringPar(1, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp. Een ster (*) betekent 'alle tellers'")]
		[ActionStringPar(2, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
		ResetTeller						, 
		/// <summary>
		/// Reset de (random) herhaling_ID keuze.
		/// </summary>
		[ActionStringKeyWord("Reset de (random) volgende-level-keuze. Zie 'VolgendeHerhalingID'", 0)]
		ResetVolgendeHerhalingKeuze		, 
		/// <summary>
		/// Bij volgendeLevelkeuze, sla waarde op in teller veld
		/// </summary>
		[ActionStringKeyWord("Definieer het tellerveld waarnaar het volgende level ID moet worden geschreven, zodra deze definitief is (d.w.z. op moment van daadwerkelijke overgang).", 1)]
		[ActionStringPar(1, "Tellerveld", enumActionStringDataType.tellerveld, "", "Tellerveld die gevuld wordt met het ID van de volgende herhaling tijdens de levelovergang.")]
		SetTellerVeldVoorVolgendeHerhalingID			, 
		/// <summary>
		/// Sluit applicatie.
		/// </summary>
		[ActionStringKeyWord("Sluit de applicatie. Dit gebeurt per direct. Dus alle volgende acties worden NIET uitgevoerd.", 0)]
		SluitApp						, 
		/// <summary>
		/// Sluit/vernietigt alle popup images.
		/// </summary>
		[ActionStringKeyWord("VERNIETIG alle popups. Dus sluitanimaties worden NIET eerst aangeroepen. Let op: afhankelijk van de aanroep van de popup kan het zijn dat bepaalde popups geopend blijven.", 0)]
		SluitAllePopUpImages			, 
		/// <summary>
		/// Sluit/vernietigt alle popup images (via hun sluitanimatie).
		/// </summary>
		[ActionStringKeyWord("Roep van alle geopende popups met het opgegeven ID de sluitanimatie aan.", 1)]
		[ActionStringPar(1, "PopUpImageID", enumActionStringDataType.tekst, "", "Het ID van de PopUpImage(s) die gesloten moet(en) worden.")]
		SluitPopUpImages				, 
		/// <summary>
		/// Start applicatie.
		/// </summary>
		[ActionStringKeyWord("Start externe applicatie in applicatie domein.", 1)]
		[ActionStringPar(1, "filename", enumActionStringDataType.tekst, "", "Relatief (t.o.v. resource directory) pad naar executable.")]
		StartApp						, 
		/// <summary>
		/// Start applicatie en sluit huidige applicatie af.
		/// </summary>
		[ActionStringKeyWord("Start externe applicatie in een nieuwe thread en sluit de huidige applicatie.", 1)]
		[ActionStringPar(1, "filename", enumActionStringDataType.tekst, "", "Relatief (t.o.v. resource directory) pad naar executable.")]
		[ActionStringPar(2, "dircode", enumActionStringDataType.tekst, "data", "String die aangeeft welk pad het referentie pad is: { \"\", \"resources\" }. Let op: \"resources\" is default.")]
		StartAppAndCloseSelf			, 
		/// <summary>
		/// Start het geluid met de opgegeven code.
		/// </summary>
		[ActionStringKeyWord("Start een geluid.", 1)]
		[ActionStringPar(1, "geluidcode", enumActionStringDataType.geluidcode, "", "Code van het geluid dat gestart moet worden.")]
		StartGeluid						, 
		/// <summary>
		/// Start de animatie van het aan het voorwerp gekoppelde object, of de animatie met de opgegeven code.
		/// </summary>
		[ActionStringKeyWord("Start de aan het voorwerp gekoppelde animatie OF de animatie van de opgegeven AniCode.", 1)]
		[ActionStringPar(1, "anicode", enumActionStringDataType.tekst, "", "De code van de uit te voeren animatie.")]
		StartVoorwerpAnimatie			, 
		/// <summary>
		/// Start de bellen van het aan het voorwerp gekoppelde object, of een andere bel.
		/// </summary>
		[ActionStringKeyWord("Start de aan het voorwerp gekoppelde bellen OF de bellen bij de opgegeven spelbelcode.", 0)]
		[ActionStringPar(1, "belCodes", enumActionStringDataType.tekst, "", "De code van de uit te voeren bel-animatie. Let op: 1 enkele code en geen concatenatie van meerdere. Als geen code is opgegeven dan worden de belcodes van het voorwerp gebruikt.")]
		StartVoorwerpBellen				, 
		/// <summary>
		/// This keyword has no summary. Both parameters have an empty default. If no id is given,
		/// the popups of the object are used. MaxAantalOpen caps how many popups with that id can
		/// be open at once.
		/// </summary>
		[ActionStringKeyWord("Start de aan het voorwerp gekoppelde popup-images OF de popup-image van het opgegeven ID.", 0)]
		[ActionStringPar(1, "popUpImageCall", enumActionStringDataType.popupimagecall, "", "Het id met argumenten van de uit te voeren popup-animatie. Let op: 1 enkel id en geen concatenatie van meerdere. Als geen id is opgegeven dan worden de id's van het voorwerp gebruikt.")]
		[ActionStringPar(2, "MaxAantalOpen", enumActionStringDataType.integer, "", "Het aantal items dat OPEN mag zijn met dit ID. Als het aantal bereikt is wordt geen nieuwe geopend.")]
		StartVoorwerpPopUpImages		, 
		/// <summary>
		/// Stop het geluid met de opgegeven code.
		/// </summary>
		[ActionStringKeyWord("Stop een geluid.", 1)]
		[ActionStringPar(1, "geluidcode", enumActionStringDataType.geluidcode, "", "Code van het geluid dat gestopt moet worden.")]
		StopGeluid						, 
		/// <summary>
		/// (Analoge) klok stoppen met lopen.
		/// </summary>
		[ActionStringKeyWord("Stop de klok.", 0)]
		[ActionStringPar(1, "tellerID", enumActionStringDataType.tellerID, "", "TellerID van de klok die gestopt moet worden. Als geen id is opgegeven wordt die van het voorwerp gebruikt.")]
		StopKlok						, 
		/// <summary>
		/// Wijzig het volgende level op basis van een teller waarde.
		/// </summary>
		[ActionStringKeyWord("Wijzig het volgende level in de waarde van het opgegeven tellerveld.", 1)]
		[ActionStringPar(1, "Tellerveld", enumActionStringDataType.tellerveld, "", "Tellerveld dat de het VolgendeHerhalingID bevat.")]
		TellerVeldNaarVolgendeHerhalingID		, 
		/// <summary>
		/// Toggle het volume van het geluid.
		/// </summary>
		[ActionStringKeyWord("Als geluid uit staat, zet aan. En omgekeerd.", 0)]
		[ActionStringPar(1, "vlag", enumActionStringDataType.boolean, "", "true = zet geluid aan, false = zet geluid uit. <ongedefininieerd> = toggle.")]
		ToggleGeluid					, 
		/// <summary>
		/// Schakel na of de popup image wordt geopend of gesloten.
		/// </summary>
		[ActionStringKeyWord("Ga na of de aan het voorwerp gekoppelde PopUpImage met het opgegeven ID geopend is. Zo ja sluit deze m.b.v. de sluitanimatie. Zo nee, open deze.", 1)]
		[ActionStringPar(1, "PopUpImageID", enumActionStringDataType.popupimagecall, "", "Het ID van de PopUpImage die afwisselend geopend en gesloten moet worden.")]
		ToggleVoorwerpPopUpImage					, 
		/// <summary>
		/// Ken tellerveld toe aan systeem waarde.
		/// </summary>
		[ActionStringKeyWord("Stel op basis van een tellerveld een (hardcoded) systeem waarde in. Let op deze systeemwaarde wordt gevonden/ontsloten via een spelteller die gekoppeld is aan de systeemwaarde (zie 2e parameter).", 1)]
		[ActionStringPar(1, "TellerVeld", enumActionStringDataType.tekst, "0", "Tellerveld dat naar een integer geconverteerd wordt en die aan de systeemwaarde moet worden toegewezen.")]
		[ActionStringPar(2, "TellerID", enumActionStringDataType.tekst, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
		TellerVeldNaarSysteemWaarde		, 
		/// <summary>
		/// Forceer volgend level.
		/// </summary>
		[ActionStringKeyWord("Forceer een levelovergang. Let op: deze wordt als laatste uitgevoerd.", 0)]
		[ActionStringPar(1, "HerhalingID", enumActionStringDataType.tekst, "", "Identifier van het level waarnaartoe gesprongen moet worden.")]
		[ActionStringPar(2, "HerhalingIDmax", enumActionStringDataType.tekst, "", "Als deze parameter bestaat, wordt een random identifier gekozen tussen HerhalingID en HerhalingIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
		[ActionStringPar(3, "TellerVeldVoorNieuwID", enumActionStringDataType.tellerveld, "", "TellerVeld waar het nieuwe ID naartoe geschreven moet worden. Dit gebeurt op moment van overgang.")]
		VolgendeLevel					, 
		/// <summary>
		/// Wijzig het volgende level naar het level met het opgegeven ID.
		/// </summary>
		[ActionStringKeyWord("Wijzig welk het volgende level wordt. Let op: i.g.v. geen parameter wordt een eventuele voorgaande setting gereset.", 0)]
		[ActionStringPar(1, "HerhalingID", enumActionStringDataType.tekst, "", "Identifier van het level waarnaartoe gesprongen moet worden.")]
		[ActionStringPar(2, "HerhalingIDmax", enumActionStringDataType.tekst, "", "Als deze parameter bestaat, wordt een random identifier gekozen tussen HerhalingID en HerhalingIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
		VolgendeHerhalingID					, 
		/// <summary>
		/// Wijzig moeilijkheidgraad met opgegeven waarde.
		/// </summary>
		[ActionStringKeyWord("Wijzig de moeilijkheidsgraad. Hiermee kan de berekening van het-volgende-level beinvloed worden.", 1)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "", "Nieuwe waarde voor de moeilijkheidsgraad.")]
		WijzigMoeilijkheidsGraad		, 
		/// <summary>
		/// Ken opgegeven waarde toe aan systeem waarde.
		/// </summary>
		[ActionStringKeyWord("Stel een (hardcoded) systeem waarde in. Let op deze systeemwaarde wordt gevonden/ontsloten via een spelteller die gekoppeld is aan de systeemwaarde (zie 2e parameter).", 1)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Waarde die moet worden toegewezen.")]
		[ActionStringPar(2, "TellerID", enumActionStringDataType.tekst, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
		WijzigSysteemWaarde				, 
		/// <summary>
		/// Wijzig teller. Indien er geen ID opgegeven is wordt de teller gekoppeld aan het voorwerp gebruikt.
		/// </summary>
		[ActionStringKeyWord("Zet de (door de parameters gedefinieerde) teller(s) op de opgegeven waarde.", 0)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Waarde die de teller krijgt.")]
		[ActionStringPar(2, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de te wijzigen teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
		[ActionStringPar(3, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
		WijzigTeller					, 
		/// <summary>
		/// Geef een tellerveld een nieuwe waarde.
		/// </summary>
		[ActionStringKeyWord("Geef een tellerveld een nieuwe waarde.", 1)]
		[ActionStringPar(1, "Waarde", enumActionStringDataType.tekst, "", "Waarde die moet worden toegewezen.")]
		[ActionStringPar(2, "TellerID", enumActionStringDataType.tellerveld, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
		WijzigTellerVeld				, 
	}; 
	/// <summary>
	/// Mode the application runs in. geen (0) is the default, and each other member selects a
	/// different run mode such as check, publish or documentatie.
	/// </summary>
	public enum enumAppMode 
	{ 
		/// <summary>
		/// Value 0 is also what an unset enumAppMode field holds.
		/// </summary>
		geen						, 
		help						, 
		testing						, 
		/// <summary>
		/// check and silentcheck are separate members, so any code that handles checking has to
		/// match both.
		/// </summary>
		check						, 
		silentcheck					, 
		/// <summary>
		/// schema and settingschema are two separate modes.
		/// </summary>
		schema						, 
		settingschema				, 
		versie						, 
		scores						, 
		publish						, 
		/// <summary>
		/// migreer and publish have counterparts in enumConversieSoort (migratie and publish). The
		/// two enums are not numbered alike: publish is 9 here and 2 there.
		/// </summary>
		migreer						, 
		documentatie				, 
		pakin						, 
		pakuit						, 
		scan						, 
		scenariostart				, 
		verrijkerfiles				, 
	}; 
	/// <summary>
	/// Datatype of a configuration attribute. The DataType text on each member is the user-facing
	/// rule that checks and documentation rely on. Changing that text changes the documented
	/// contract.
	/// </summary>
	public enum enumAttType 
	{ 
		/// <summary>
		/// Value 0 is the default. It allows any free text.
		/// </summary>
		[DataType("Vrije tekst.")]
		String						,
		/// <summary>
		/// The decimal sign is a point, so "1.5" is valid and "1,5" is not.
		/// </summary>
		[DataType("Numeriek: Decimaal. Decimaalteken is een punt.")]
		Double						,
		/// <summary>
		/// A decimal value still passes the check but gives a warning, and it is rounded down. For
		/// example, 2.9 is read as 2.
		/// </summary>
		[DataType("Numeriek: Integer. Waarde moet geheel getal zijn. I.g.v. decimaal volgt bij controle een warning, dat afronding naar beneden plaats vindt.")]
		Int							,
		/// <summary>
		/// Eight spellings are accepted, in any letter case. For example, "JA" and "True" both
		/// count as true.
		/// </summary>
		[DataType("Boolean: Ja/Nee vlag. Toegestane waarden: ja, nee, yes, no, true, false, waar, onwaar. Case insensitive.")]
		Bool						,
		/// <summary>
		/// Size scales the same way in every direction. With 100W as the screen width, 50W is half
		/// the screen width.
		/// </summary>
		[DataType("Afmeting: decimaal getal. Gebruik van W en H toegestaan (100W = schermbreedte, 100H = schermhoogte). Let op: er wordt size-schaling toegepast. (D.w.z. alle richtingen zelfde schaling.)")]
		Size						,
		/// <summary>
		/// Unlike Size, a coordinate can scale differently along each axis. 100H is the full screen
		/// height.
		/// </summary>
		[DataType("Coordinaat: decimaal getal. Gebruik van W en H toegestaan (100W = schermbreedte, 100H = schermhoogte). Let op: er wordt coordinaat-schaling toegepast. (D.w.z. schaling niet in alle richtingen hetzelfde.)")]
		Coordinaat					,
		/// <summary>
		/// W and H refer to the container, not the screen. So 50W is half the width of the
		/// container.
		/// </summary>
		[DataType("Coordinaat of afmeting op een container. Gebruik van W en H toegestaan (100W = breedte van de container. 100 H = hoogte container.)")]
		InterneMaat					,
		/// <summary>
		/// A keyword is matched against the members of the enum that carries the ActionString name.
		/// For example, "ResetTeller|StartGeluid(x)" holds two keywords, and the second has one
		/// parameter.
		/// </summary>
		[DataType("ActionString: pipe-delimited string van keywords, eventueel gevolgd door een parameterlijst. De parameterlijst staat tussen ronde haken: (). De parameters worden gescheiden door een komma. Er zijn meerdere soorten action-strings. Documentatie en controles zijn gebaseerd op de naam van de actionstring.")]
		ActionString				,
		/// <summary>
		/// The file does not have to exist yet. By contrast, DynamischBestand and XamlBestand
		/// require an existing file.
		/// </summary>
		[DataType("File: naam van een bestand die door de applicatie gegenereerd wordt. Er geldt NIET: bestand moet bestaan.")]
		Bestand						,
		[DataType("File: bestandsnaam. Eis: attribuut is gevuld met de naam van een bestaand bestand. Directory namen zijn niet toegestaan.")]
		DynamischBestand			,
		[DataType("Xaml-file: naam xaml-bestand. Eis: attribuut is gevuld met de naam van een bestaand bestand met de extensie '.xaml'.")]
		XamlBestand					,
		/// <summary>
		/// Only a name is allowed here, not a path.
		/// </summary>
		[DataType("Directory: naam van directory. Eis: attribuut is gevuld met de naam (niet pad) van een bestaande directory.")]
		Dir							,
		[DataType("Directory met belplaatjes. Eis: attribuut is gevuld met de naam (niet pad) van de directory die de belplaatjes bevat. ")]
		BelDir						,
		[DataType("Directory met plaatjes. Eis: attribuut is gevuld met de naam (niet pad) van de directory die de plaatjes bevat.")]
		PlaatjesDir					,
		[DataType("File of directory. Eis: attribuut is gevuld met de naam van een bestaand bestand of directory.")]
		BestandOfDir				,
		[DataType("Tekst die getoond wordt in een tekstcontrol. D.w.z. tekst wordt opgemaakt en geschaald.")]
		TekstControlValue			,
		[DataType("Alfanumerieke code die gebruikt wordt als ID voor een geluid.")]
		GeluidCode					,
		/// <summary>
		/// Several codes can be joined with pipes. The codes are compared without regard to letter
		/// case.
		/// </summary>
		[DataType("Pipe-delimited string met alfanumerieke codes die gebruikt worden als ID voor een bel-animatie. Let op: deze codes zijn case-insensitive.")]
		SpelBelCode					,
		/// <summary>
		/// The ids are compared without regard to letter case.
		/// </summary>
		[DataType("Pipe-delimited string met alfanumerieke code die gebruikt wordt als ID voor een popup-image. Let op: deze ids zijn case-insensitive.")]
		PopUpImageID				,
		[DataType("Alfanumerieke code die gebruikt wordt als basis ID voor spelteller(s).")]
		SpelTellerBasisID			,
		/// <summary>
		/// The path has three parts, file, group and code, separated by slashes. This matches the
		/// layout in enumDataPadFormat.
		/// </summary>
		[DataType("Doellocatie voor het schrijven van tellers. Format: <file>/<group./<code>.")]
		TellerDataPad				,
		[DataType("Integer startwaarde of Score-commando voor ophalen startwaarde van het type integer.")]
		IntStartWaardeCmd			,
		[DataType("String startwaarde of Score-commando voor ophalen startwaarde van het type string.")]
		TekstStartWaardeCmd			,
		/// <summary>
		/// R stands for a random angle between 0 and 360 degrees. Any other value is a number of
		/// degrees.
		/// </summary>
		[DataType("Orientatie in graden. Gebruik van R toegestaan. (R = random hoek tussen 0 en 360 graden.)")]
		Orientatie					,
		/// <summary>
		/// Several font names can be joined with pipes.
		/// </summary>
		[DataType("Font. Pipe-delimited string met font-namen.")]
		FontName					,
		/// <summary>
		/// Anything outside 0 to 1 is read as 1. So 1.5 and -0.2 both become fully opaque.
		/// </summary>
		[DataType("Opacity. Waarde tussen 0 (inclusief) en 1 (inclusief). Alle waarden die daarbuiten vallen worden als 1 gelezen.")]
		Opacity						,
		/// <summary>
		/// An index that is out of range always selects the top layer. For example, with three
		/// layers, -1 or 3 gives the top one.
		/// </summary>
		[DataType("Index van de laag. Hierbij geldt: 0 is onderste laag. Als index buiten bereik ligt (dwz kleiner dan 0 of te groot) dan wordt altijd de bovenste laag gekozen. In sommige gevallen (voorwerpen, popupanimaties) kan ook een laagkey opgegeven worden.")]
		LaagIndex					,
		[DataType("Een pipe-delimmited string van doubles.")]
		PipeDouble					,
		[DataType("Een pipe-delimited string van booleans.")]
		PipeBool					,
		[DataType("Een pipe-delimited string van bestanden.")]
		PipeBestand					,
		/// <summary>
		/// Skips every check, so any value is accepted.
		/// </summary>
		[DataType("Alle datatypes toegestaan. D.w.z. er worden geen controles uitgevoerd.")]
		Alle						,
	}; 
	/// <summary>
	/// Value 0, onbekend, is the default before a path kind is known.
	/// </summary>
	public enum enumCheckPadSoort 
	{ 
		onbekend					, 
		dir							, 
		file						, 
	}; 
	/// <summary>
	/// Value 0, geen, means no conversion is done.
	/// </summary>
	public enum enumConversieSoort 
	{ 
		geen						, 
		migratie					, 
		publish						, 
	}; 
	/// <summary>
	/// Standaard constructie van datapad is: %file%/%sectie%/%code%. Formattering met een 'index' kan het deel van het pad dat de file vastlegt dynamisch maken. Bijvoorbeeld: als 'IndexNaarGroep' wordt gebruikt, zullen verschillende groepen (bv verschillende spelers) de data in verschillende files genereren. 
	/// </summary>
	public enum enumDataPadFormat 
	{ 
		/// <summary>
		/// The file part of the path stays fixed. The Index* members instead put the index into the
		/// file, group or code part.
		/// </summary>
		Standaard					,
		IndexNaarFile				,
		IndexNaarGroep				,
		IndexNaarCode				,
	}; 
	/// <summary>
	/// Comparison used to decide an end condition. GroterOfGelijk, at value 0, is the default.
	/// </summary>
	public enum enumEindeVergelijker 
	{ 
		GroterOfGelijk				, 
		Gelijk						, 
		KleinerOfGelijk				, 
	}; 
	/// <summary>
	/// Shares the names Geen, EindeLevel and VolgendeLevel with enumAppActie, but not all numbers
	/// match. VolgendeLevel is 2 here and 27 in enumAppActie, so convert between them by name, not
	/// by cast.
	/// </summary>
	public enum enumFlowAction 
	{ 
		/// <summary>
		/// Geen actie.
		/// </summary>
		Geen						, 
		/// <summary>
		/// Forceer einde level.
		/// </summary>
		EindeLevel					, 
		/// <summary>
		/// Forceer volgend level.
		/// </summary>
		VolgendeLevel				, 
	}; 
	/// <summary>
	/// Deze action string beschrijft met welke data het invoerpad bij creatie gevuld moet worden. Het eerste item definieert het eerste invoer-display. Het tweede, de tweede. Enz.
	/// </summary>
	[ActionString("InvoerPadSource", "Deze action string beschrijft met welke data het invoerpad bij creatie gevuld moet worden. Het eerste item definieert het eerste invoer-display. Het tweede, de tweede. Enz.", false)]
	public enum enumInvoerPadSource 
	{ 
		/// <summary>
		/// Geen actie.
		/// </summary>
		Geen						, 
		/// <summary>
		/// Schrijf een hardcoded value naar het invoerpad.
		/// </summary>
		[ActionStringKeyWord("Schrijf een hardcoded value naar het invoerpad.", 0)]
		[ActionStringPar(1, "Text", enumActionStringDataType.tekst, "", "De letterlijke tekst waarmee het invoerpad gevuld moet worden.")]
		Tekst						, 
		/// <summary>
		/// Schrijf een teller veld naar de invoerpad.
		/// </summary>
		[ActionStringKeyWord("Schrijf een teller veld naar het invoerpad.", 0)]
		[ActionStringPar(1, "TellerID", enumActionStringDataType.tekst, "", "TellerID (met eventueel een veldindex) die verwijst naar de het veld waarmee de display.")]
		TellerVeld					, 
	}; 
	/// <summary>
	/// Deze action string beschrijft waar de invoer naartoe geschreven moet worden.
	/// </summary>
	[ActionString("InvoerPadTarget", "Deze action string beschrijft waar de invoer naartoe geschreven moet worden.", false)]
	public enum enumInvoerPadTarget 
	{ 
		/// <summary>
		/// Geen actie.
		/// </summary>
		Geen						, 
		/// <summary>
		/// Schrijf de ingevoerde naam naar de ranglijst.
		/// </summary>
		[ActionStringKeyWord("Schrijf de ingevoerde naam naar de ranglijst.", 0)]
		[ActionStringPar(1, "TellerID", enumActionStringDataType.tekst, "", "TellerID die de score bevat. Indien deze niet opgegeven is, wordt het tellerID van het voorwerp gebruikt.")]
		Ranglijst					, 
		/// <summary>
		/// Schrijf invoer naar teller veld(en).
		/// </summary>
		[ActionStringKeyWord("Schrijf de invoer naar een of meer teller velden.", 0)]
		[ActionStringPar(1, "TellerID", enumActionStringDataType.tekst, "", "Puntkomma-gescheiden-lijst van TellerID's (met veldindex) waar de invoer van de invoer-displays naartoe geschreven moet worden. Indien deze niet opgegeven is, wordt de tellerID van het voorwerp gebruikt.")]
		TellerVeld					, 
	}; 
	/// <summary>
	/// Deze actionstring beschrijft de acties die uitgevoerd moeten worden na het indrukken van een invoerpad-toets.
	/// </summary>
	[ActionString("InvoerPadToetsCommando", "Deze actionstring beschrijft de acties die uitgevoerd moeten worden na het indrukken van een invoerpad-toets.", false)]
	public enum enumInvoerPadToetsCommando 
	{ 
		/// <summary>
		/// Value 0, with no keyword attribute, so it is not documented as a usable keyword.
		/// </summary>
		Geen						, 
		/// <summary>
		/// Accepteer de input.
		/// </summary>
		[ActionStringKeyWord("Accepteer de input. Let op: dit moet altijd de laatste actie in de string zijn!", 0)]
		Return						, 
		/// <summary>
		/// Wissel van actieve invoer-display.
		/// </summary>
		[ActionStringKeyWord("Wissel van actieve invoer-display. De laagste display-index is 0.", 0)]
		[ActionStringPar(1, "DisplayIndex", enumActionStringDataType.integer, "-1", "Index van de display die actief moet worden. Merk op: -1 is volgende, waarbij op het maximum de waarde 0 volgt.")]
		[ActionStringPar(2, "ValidateInput", enumActionStringDataType.boolean, "false", "Als deze vlag true is, wordt alleen een tab uitgevoerd als de huidige invoer ok is.")]
		Tab							, 
		/// <summary>
		/// Wissel van shift (karakter) modus.
		/// </summary>
		[ActionStringKeyWord("Wissel van shift modus (nr). De laagste shift-modus is 0.", 0)]
		[ActionStringPar(1, "ShiftIndex", enumActionStringDataType.integer, "-1", "Index van de shift die actief moet worden. Merk op: -1 is de volgende, waarbij op het maximum de waarde 0 volgt.")]
		Shift						, 
		/// <summary>
		/// This keyword has no summary. DisplayIndex is typed as tekst, while the Tab and Clear
		/// keywords type their DisplayIndex as integer.
		/// </summary>
		[ActionStringKeyWord("Vul de invoer-display met de opgegeven waarde.", 1)]
		[ActionStringPar(1, "Value", enumActionStringDataType.tekst, "", "Tekst die naar de display geschreven moet worden.")]
		[ActionStringPar(2, "DisplayIndex", enumActionStringDataType.tekst, "", "Index van de display die gevuld moet worden.")]
		Value						, 
		/// <summary>
		/// Wis laatst ingevoerde karakter.
		/// </summary>
		[ActionStringKeyWord("Wis laatst ingevoerde karakter.", 0)]
		Backspace					, 
		/// <summary>
		/// Wis actieve invoer-display.
		/// </summary>
		[ActionStringKeyWord("Wis de invoer-display.", 0)]
		[ActionStringPar(1, "DisplayIndex", enumActionStringDataType.integer, "-1", "Index van de invoer-display die gewist moet worden.")]
		Clear						, 
	}; 
	/// <summary>
	/// Allowed number of occurrences. Onbepaald, at value 0, is the default and sets no limit.
	/// </summary>
	public enum enumKardinaliteit 
	{ 
		Onbepaald					, 
		EenOfMeer					, 
		NulOfEen					, 
		PreciesEen					, 
	}; 
	/// <summary>
	/// How a button is triggered. Value 0, geen, means no trigger.
	/// </summary>
	public enum enumKnopTrigger { geen, schuifknop, indrukknop, aanraakknop, toets, tellerrespons, tellerwijziging }; 
	/// <summary>
	/// Kind of layer. bellaag has value 0, so an unset layer kind reads as bellaag.
	/// </summary>
	public enum enumLaagSoort 
	{ 
		bellaag						, 
		voorwerplaag				, 
		itemlaag					, 
		combinatielaag				, 
	}; 
	/// <summary>
	/// Names the parameters of the documentation section about application start-up.
	/// </summary>
	public enum enumMetaParAppStart 
	{ 
		Inleiding					,
		AppInitialisatie			,
		LocatieContent				,
		ToolOutput					,
		CommandLineArgs				,
		SettingsFile				,
		AppMode						,
	}; 
	/// <summary>
	/// Names the file-system items that are documented. Settings files appear in this list and also
	/// in enumMetaParAppStart.
	/// </summary>
	public enum enumMetaParFileSystem 
	{ 
		Executable					,
		Configfile					,
		ConfigShortcut				,
		SettingsFile				,
		ResourceFolder				,
	}; 
	/// <summary>
	/// The ways a level can end. These are listed for documentation.
	/// </summary>
	public enum enumMetaParLevelEinde 
	{ 
		NatuurlijkEinde				,
		KnopActie					,
		ConfigDefintie				,
	}; 
	/// <summary>
	/// Sections of the generated documentation. The names here have to match wherever sections are
	/// looked up by name.
	/// </summary>
	public enum enumMetaSectie 
	{ 
		FileSystem 					,
		Vullen 						,
		ApplicatieParameters 		,
		Tools 						,
		ToolConcepts				,
		ConfigStructure 			,
		Scope 						,
		LevelNavigatie 				,
		LevelFasen					,
		LevelEinden 				,
		LevelOvergang 				,
		AttribDefaultConstructie 	,
		DataType					,
		Constanten					,
		ScaleHelper					,
		InterneMaat					,
		ActionStrings				,
		RootDefinedDirs				,
		LaagInfo					,
		TekstControl				,
		XamlBestand					,
		GeluidCall					,
		SpelBellenCall				,
		PopUpImageCall				,
		SpelTellerCall				,
		TellerDataPadCall			,
		Geluiden					,
		SpelBellen					,
		PopUpImages					,
		SpelTellers					,
		TellerVelden				,
		InvoerPad					,
		Voorwerpen					,
		TekenBreedte				,
		KnopActies					,
		Tellers						,
		SysteemWaarden				,
		TellerCases					,
		Varianten					,
		SpelToelichting				,
		SpelTree					,
		XamlFiles					,
		XamlFilesObsolete			,
		ScoreFile					,
		DataPad						,
		ScoreCommand				,
		Ranglijst					,
		TroubleShooting				,
		Voorbeelden					,
		OverzichtConfigTree			,
		OverzichtNodeBeschrijvingen ,
		OverzichtDataTypes			,
		OverzichtActionStrings		,
		VersiesSpelSpecifiek		,
		VersiesSpelGeneriek			,
	}; 
	/// <summary>
	/// Numbering starts at 1, so the values run from TestXaml = 1 to InactivityResetter = 15. The
	/// default value 0 matches no member.
	/// </summary>
	public enum enumMetaVoorbeeld 
	{ 
		TestXaml = 1				,
		LevelEindeNaXSec			,
		SaveEnRestoreLevel			,
		PlaatsNaamBord				,
		SpelerNaamPlaatje			,
		AnsichtKaartSchuifSpel		,
		StaafDiagrammenKaartSpel	,
		TijdKlok					,
		HelpXopRij					,
		HelpKnopVoorwerp			,
		SluitKnoppen				,
		AftelKlokViaLayout			,
		AftelKlokViaSpelTeller		, 
		GeluidKnop                  , 
		InactivityResetter          , 
	}; 
	/// <summary>
	/// The moment at which the next step starts. StartTijd, at value 0, is the default.
	/// </summary>
	public enum enumMomentOfVervolg 
	{ 
		StartTijd					, 
		DuurVerstreken				, 
		LogischEinde				, 
	}; 
	/// <summary>
	/// Default, at value 0, leaves mouse input at its normal setting. Never and Always override it.
	/// </summary>
	public enum enumMouseEnabledType 
	{ 
		Default						, 
		Never						, 
		Always						, 
	}; 
	/// <summary>
	/// Geef het type aan.
	/// </summary>
	public enum enumPadSoort 
	{ 
		/// <summary>
		/// Type is afhankelijk van context.
		/// </summary>
		Geen						, 
		/// <summary>
		/// Pad verwijst naar een bestand.
		/// </summary>
		File						, 
		/// <summary>
		/// Pad verwijst naar een directory.
		/// </summary>
		Dir							, 
		/// <summary>
		/// Pad verwijst naar een bestand of een directory.
		/// </summary>
		FileOfDir					, 
	}; 
	/// <summary>
	/// How a level waits once it has ended. Geen, at value 0, means it does not wait.
	/// </summary>
	public enum enumPauzeEindeLevel 
	{ 
		Geen						, 
		WachtOpKnop					, 
		WachtOpKnopAlsLevelLeeg		, 
	}; 
	public enum enumPeriode 
	{ 
		/// <summary>
		/// Altijd.
		/// </summary>
		Altijd						, 
		/// <summary>
		/// Tot het level is uitgespeeld.
		/// </summary>
		TotIsUitgespeeld			, 
		/// <summary>
		/// Ná het uitspelen van het level.
		/// </summary>
		NaIsUitgespeeld				, 
	}; 
	/// <summary>
	/// Target hardware. Smart, at value 0, is the default when nothing is set.
	/// </summary>
	public enum enumPlatformType 
	{ 
		Smart						, 
		Surface10					, 
		Sur40						, 
	}; 
#endif
}
