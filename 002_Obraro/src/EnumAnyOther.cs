/*
 * Defines the fixed vocabularies the program works with: application actions, start modes,
 * attribute data types, path, layer and trigger kinds, input-pad commands and several small option
 * sets. Four enums (enumAppActie, enumInvoerPadSource, enumInvoerPadTarget and
 * enumInvoerPadToetsCommando) are marked as action-string vocabularies. Each of these enums
 * carries an ActionStringAttribute with a name and a description. Their keyword members carry an
 * ActionStringKeyWord description, sometimes followed by a second integer. Each parameter carries
 * an ActionStringPar giving its 1-based position, name, data type, default text and description.
 * enumAttType instead tags every member with a DataType description, and the remaining enums are
 * plain member lists.
 */
using System;

namespace Obraro {
    /// <summary>
    /// The first argument names this action-string kind. The ActionString data type description
    /// further down says documentation and checks are based on that name.
    /// </summary>
    [ActionStringAttribute("AppActies", "Acties die aan een knop gekoppeld kunnen worden.")]
    public enum enumAppActie { Geen,
        /// <summary>
        /// EindeLevel has one optional boolean, IsCompleted, with default text "false". Its
        /// description says this action runs last, and a level transition can override it.
        /// </summary>
        [ActionStringKeyWord( "Forceer een einde van het level. Let op: deze wordt als laatste uitgevoerd. Kan overruled worden door een level overgang.")]
        [ActionStringPar(1, "IsCompleted", enumActionStringDataType.boolean, "false", "Vlag die aangeeft of het level ook de status 'completed' moet krijgen.")]
        EindeLevel,
        [ActionStringKeyWord("Schrijf het ID van de huidige herhaling naar het opgegeven tellerveld.", 1)]
        [ActionStringPar(1, "Tellerveld", enumActionStringDataType.tellerveld, "", "Tellerveld dat gevuld moet worden met het huidige herhaling ID.")]
        HerhalingIDnaarTellerVeld,
        /// <summary>
        /// HoogTellerOp's Waarde defaults to "1", unlike the "0" of most value parameters. TellerID
        /// accepts "*" for all counters. With TellerIDmax a range is chosen by alphanumeric
        /// comparison, so under plain string ordering "t10" lies between "t1" and "t2".
        /// </summary>
        [ActionStringKeyWord( "Hoog de (door de parameters gedefinieerde) teller(s) op met de opgegeven waarde.")]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "1", "Waarde die de teller krijgt.")]
        [ActionStringPar(2, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp. Een ster (*) betekent 'alle tellers'")]
        [ActionStringPar(3, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
        HoogTellerOp,
        /// <summary>
        /// The system value is reached indirectly: parameter 2 names a counter of the spelteller
        /// kind that is linked to that value. It is typed tekst rather than tellerID. When it is
        /// empty, the object's own counter is used.
        /// </summary>
        [ActionStringKeyWord("Hoog een (hardcoded) systeem waarde op. Let op deze systeemwaarde wordt gevonden/ontsloten via een spelteller die gekoppeld is aan de systeemwaarde (zie 2e parameter).", 1)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Waarde die moet worden toegewezen.")]
        [ActionStringPar(2, "TellerID", enumActionStringDataType.tekst, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
        HoogSysteemWaardeOp,
        /// <summary>
        /// The three tellerveld parameters are, in order, source, index and target. The field index
        /// is read from the second, the value at that index from the first, and the result is
        /// written to the third.
        /// </summary>
        [ActionStringKeyWord("Bepaal op basis van een de teller een veldindex. Lees op basis van deze index een veldwaarde en schrijf deze naar het opgegeven (doel)tellerveld.", 1)]
        [ActionStringPar(1, "TellerIDSource", enumActionStringDataType.tellerveld, "", "ID van de teller die het bron-veld bevat.")]
        [ActionStringPar(2, "TellerIDIndex", enumActionStringDataType.tellerveld, "", "ID van de teller die de veld-index definieert.")]
        [ActionStringPar(3, "TellerVeldTarget", enumActionStringDataType.tellerveld, "", "Tellerveld waar de gelezen veldwaarde naartoe geschreven moet worden.")]
        KopieTellerGedefinieerdVeld,
        /// <summary>
        /// Source comes before target, so swapping the two parameters copies in the opposite
        /// direction.
        /// </summary>
        [ActionStringKeyWord("Schrijf de inhoude van een tellerveld naar een ander tellerveld.", 2)]
        [ActionStringPar(1, "TellerVeldSource", enumActionStringDataType.tellerveld, "", "Tellerveld die de te kopieren waarde bevat.")]
        [ActionStringPar(2, "TellerVeldTarget", enumActionStringDataType.tellerveld, "", "Tellerveld die (opnieuw) gevuld moet worden.")]
        KopieTellerVeld,
        /// <summary>
        /// The path is relative to the resource directory. Per the description, each call raises a
        /// counter in an external XML file addressed as file name without extension, section and
        /// code. This is the same three-part shape as the TellerDataPad attribute type.
        /// </summary>
        [ActionStringKeyWord("Bij elke aanroep wordt een teller in een extern xml-bestand opgehoogd: <filenamewithoutext>/<sectie>/<code>", 1)]
        [ActionStringPar(1, "datapad", enumActionStringDataType.tekst, "", "Relatief (t.o.v. resource directory) pad naar file waarin gelogged moet worden.")]
        LogDataPad,
        /// <summary>
        /// Positions 1 and 2 share the name Waarde and differ only by position. Per their
        /// descriptions the first is the inclusive minimum and the second the exclusive maximum, so
        /// the defaults "0" and "10" give whole numbers 0 through 9. Positions 3 and 4 select
        /// counters as in HoogTellerOp.
        /// </summary>
        [ActionStringKeyWord( "Ken de teller(s) een random waarde (integer) toe.", 2)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Minimumwaarde (inclusief) van de random-range waaruit gekozen moet worden.")]
        [ActionStringPar(2, "Waarde", enumActionStringDataType.integer, "10", "Maximumwaarde (exclusief) van de random-range waaruit gekozen moet worden.")]
        [ActionStringPar(3, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp. Een ster (*) betekent 'alle tellers'")]
        [ActionStringPar(4, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
        RandomWaardeToTeller,
        /// <summary>
        /// Release has no parameters; per its description it makes the button pressable again.
        /// </summary>
        [ActionStringKeyWord("Maak dat de knop opnieuw ingedrukt kan worden.")]
        Release,
        /// <summary>
        /// ResetTeller only selects counters, with "*" for all and an optional TellerIDmax range,
        /// and has no value parameter.
        /// </summary>
        [ActionStringKeyWord("Reset de (opgegeven) teller.")]
        [ActionStringPar(1, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp. Een ster (*) betekent 'alle tellers'")]
        [ActionStringPar(2, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
        ResetTeller,
        /// <summary>
        /// Takes no parameters and undoes a random next-level choice made through
        /// VolgendeHerhalingID.
        /// </summary>
        [ActionStringKeyWord("Reset de (random) volgende-level-keuze. Zie 'VolgendeHerhalingID'")]
        ResetVolgendeHerhalingKeuze,
        /// <summary>
        /// This only registers the target field. Per the description, the next level ID is written
        /// there when the transition actually happens, not when this action runs.
        /// </summary>
        [ActionStringKeyWord("Definieer het tellerveld waarnaar het volgende level ID moet worden geschreven, zodra deze definitief is (d.w.z. op moment van daadwerkelijke overgang).", 1)]
        [ActionStringPar(1, "Tellerveld", enumActionStringDataType.tellerveld, "", "Tellerveld die gevuld wordt met het ID van de volgende herhaling tijdens de levelovergang.")]
        SetTellerVeldVoorVolgendeHerhalingID,
        /// <summary>
        /// Per the description the application closes at once, so any actions listed after SluitApp
        /// in the same string are not carried out.
        /// </summary>
        [ActionStringKeyWord("Sluit de applicatie. Dit gebeurt per direct. Dus alle volgende acties worden NIET uitgevoerd.")]
        SluitApp,
        /// <summary>
        /// SluitAllePopUpImages destroys popups without their closing animations. SluitPopUpImages
        /// below runs the closing animation, and only for popups with the given ID.
        /// </summary>
        [ActionStringKeyWord("VERNIETIG alle popups. Dus sluitanimaties worden NIET eerst aangeroepen. Let op: afhankelijk van de aanroep van de popup kan het zijn dat bepaalde popups geopend blijven.")]
        SluitAllePopUpImages,
        [ActionStringKeyWord("Roep van alle geopende popups met het opgegeven ID de sluitanimatie aan.", 1)]
        [ActionStringPar(1, "PopUpImageID", enumActionStringDataType.tekst, "", "Het ID van de PopUpImage(s) die gesloten moet(en) worden.")]
        SluitPopUpImages,
        /// <summary>
        /// StartApp and StartAppAndCloseSelf both take an executable path relative to the resource
        /// directory. The second also closes this application and accepts an optional dircode that
        /// selects the reference directory.
        /// </summary>
        [ActionStringKeyWord("Start externe applicatie in applicatie domein.", 1)]
        [ActionStringPar(1, "filename", enumActionStringDataType.tekst, "", "Relatief (t.o.v. resource directory) pad naar executable.")]
        StartApp,
        [ActionStringKeyWord("Start externe applicatie in een nieuwe thread en sluit de huidige applicatie.", 1)]
        [ActionStringPar(1, "filename", enumActionStringDataType.tekst, "", "Relatief (t.o.v. resource directory) pad naar executable.")]
        [ActionStringPar(2, "dircode", enumActionStringDataType.tekst, "data", "String die aangeeft welk pad het referentie pad is: { \"\", \"resources\" }. Let op: \"resources\" is default.")]
        StartAppAndCloseSelf,
        /// <summary>
        /// StartGeluid and StopGeluid take the same single geluidcode parameter, so the code used
        /// to start a sound is the one passed to stop it.
        /// </summary>
        [ActionStringKeyWord("Start een geluid.", 1)]
        [ActionStringPar(1, "geluidcode", enumActionStringDataType.geluidcode, "", "Code van het geluid dat gestart moet worden.")]
        StartGeluid,
        /// <summary>
        /// Per the description, when anicode is empty the animation linked to the object is started
        /// instead.
        /// </summary>
        [ActionStringKeyWord("Start de aan het voorwerp gekoppelde animatie OF de animatie van de opgegeven AniCode.", 1)]
        [ActionStringPar(1, "anicode", enumActionStringDataType.tekst, "", "De code van de uit te voeren animatie.")]
        StartVoorwerpAnimatie,
        /// <summary>
        /// belCodes takes one code, not a pipe-joined list, even though the SpelBelCode attribute
        /// type is pipe-delimited. Empty means the object's own codes. With allevoorwerpen true,
        /// every object that has that bel animation starts it.
        /// </summary>
        [ActionStringKeyWord("Start de aan het voorwerp gekoppelde bellen OF de bellen bij de opgegeven spelbelcode.")]
        [ActionStringPar(1, "belCodes", enumActionStringDataType.tekst, "", "De code van de uit te voeren bel-animatie. Let op: 1 enkele code en geen concatenatie van meerdere. Als geen code is opgegeven dan worden de belcodes van het voorwerp gebruikt.")]
        [ActionStringPar(2, "allevoorwerpen", enumActionStringDataType.boolean, "false", "Als deze vlag op true wordt gezet, dan wordt voor elk voorwerp geevalueerd: Heeft het voorwerp de opgegeven bel-animatie? Zo ja, start deze.")]
        StartVoorwerpBellen,
        /// <summary>
        /// Takes a single popup ID with arguments, falling back to the object's IDs when empty.
        /// MaxAantalOpen caps how many popups with this ID may be open: with a cap of 2 and two
        /// already open, no new one opens.
        /// </summary>
        [ActionStringKeyWord("Start de aan het voorwerp gekoppelde popup-images OF de popup-image van het opgegeven ID.")]
        [ActionStringPar(1, "popUpImageCall", enumActionStringDataType.popupimagecall, "", "Het id met argumenten van de uit te voeren popup-animatie. Let op: 1 enkel id en geen concatenatie van meerdere. Als geen id is opgegeven dan worden de id's van het voorwerp gebruikt.")]
        [ActionStringPar(2, "MaxAantalOpen", enumActionStringDataType.integer, "", "Het aantal items dat OPEN mag zijn met dit ID. Als het aantal bereikt is wordt geen nieuwe geopend.")]
        StartVoorwerpPopUpImages,
        [ActionStringKeyWord("Stop een geluid.", 1)]
        [ActionStringPar(1, "geluidcode", enumActionStringDataType.geluidcode, "", "Code van het geluid dat gestopt moet worden.")]
        StopGeluid,
        /// <summary>
        /// An empty tellerID means the clock of the object's own counter is stopped.
        /// </summary>
        [ActionStringKeyWord("Stop de klok.")]
        [ActionStringPar(1, "tellerID", enumActionStringDataType.tellerID, "", "TellerID van de klok die gestopt moet worden. Als geen id is opgegeven wordt die van het voorwerp gebruikt.")]
        StopKlok,
        /// <summary>
        /// Reads the next level ID from a field at once. SetTellerVeldVoorVolgendeHerhalingID works
        /// the other way, writing the ID into a field at transition time.
        /// </summary>
        [ActionStringKeyWord("Wijzig het volgende level in de waarde van het opgegeven tellerveld.", 1)]
        [ActionStringPar(1, "Tellerveld", enumActionStringDataType.tellerveld, "", "Tellerveld dat de het VolgendeHerhalingID bevat.")]
        TellerVeldNaarVolgendeHerhalingID,
        /// <summary>
        /// vlag has an empty default, giving three cases per its description: true turns sound on,
        /// false turns it off, and no value toggles.
        /// </summary>
        [ActionStringKeyWord("Als geluid uit staat, zet aan. En omgekeerd.")]
        [ActionStringPar(1, "vlag", enumActionStringDataType.boolean, "", "true = zet geluid aan, false = zet geluid uit. <ongedefininieerd> = toggle.")]
        ToggleGeluid,
        /// <summary>
        /// Opens the object's popup with this ID if it is closed, and closes it through its closing
        /// animation if it is open.
        /// </summary>
        [ActionStringKeyWord("Ga na of de aan het voorwerp gekoppelde PopUpImage met het opgegeven ID geopend is. Zo ja sluit deze m.b.v. de sluitanimatie. Zo nee, open deze.", 1)]
        [ActionStringPar(1, "PopUpImageID", enumActionStringDataType.popupimagecall, "", "Het ID van de PopUpImage die afwisselend geopend en gesloten moet worden.")]
        ToggleVoorwerpPopUpImage,
        /// <summary>
        /// A field of the linked spelteller is picked by the object's toggle value, so that counter
        /// needs as many fields as there are toggle values; three toggle values need three fields.
        /// </summary>
        [ActionStringKeyWord("Stel een systeem waarde in. Op basis van de toggle-waarde van het voorwerp, wordt het juiste veld gelezen uit de teller die aan deze systeemwaarde gekoppeld is. (zie 1e parameter).", 1)]
        [ActionStringPar(1, "TellerID", enumActionStringDataType.tekst, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Bij deze teller moeten evenveel velden gedefinieerd zijn als dat er toggle waarden zijn.")]
        ToggleWaardeNaarSysteemWaarde,
        /// <summary>
        /// Both parameters are typed tekst. The field's content is converted to an integer before
        /// it is assigned to the system value.
        /// </summary>
        [ActionStringKeyWord("Stel op basis van een tellerveld een (hardcoded) systeem waarde in. Let op deze systeemwaarde wordt gevonden/ontsloten via een spelteller die gekoppeld is aan de systeemwaarde (zie 2e parameter).", 1)]
        [ActionStringPar(1, "TellerVeld", enumActionStringDataType.tekst, "0", "Tellerveld dat naar een integer geconverteerd wordt en die aan de systeemwaarde moet worden toegewezen.")]
        [ActionStringPar(2, "TellerID", enumActionStringDataType.tekst, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
        TellerVeldNaarSysteemWaarde,
        /// <summary>
        /// The tokens [eerste], [vorige], [huidige], [volgende] and [laatste] match the member
        /// names of enumIndexPositie. Per the description they are resolved from level sequence
        /// numbers, not from the path actually played. With HerhalingIDmax set, a random ID is
        /// picked in the string-compared range, and parameter 3 names a field that receives the new
        /// ID at the transition.
        /// </summary>
        [ActionStringKeyWord("Forceer een levelovergang. Let op: deze wordt als laatste uitgevoerd.")]
        [ActionStringPar(1, "HerhalingID", enumActionStringDataType.tekst, "", "Identifier van het level waarnaartoe gesprongen moet worden. Let op: hier kan gebruik gemaakt worden van de waarden: [eerste], [vorige], [huidige], [volgende] of [laatste]. De programma logica berekent in deze gevallen zelf het ID dat gebruikt moet worden. Deze berekening is gebaseerd op de volgnummers van de levels en niet op de '(doorlopen) programma flow'. ")]
        [ActionStringPar(2, "HerhalingIDmax", enumActionStringDataType.tekst, "", "Als deze parameter bestaat, wordt een random identifier gekozen tussen HerhalingID en HerhalingIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
        [ActionStringPar(3, "TellerVeldVoorNieuwID", enumActionStringDataType.tellerveld, "", "TellerVeld waar het nieuwe ID naartoe geschreven moet worden. Dit gebeurt op moment van overgang.")]
        VolgendeLevel,
        /// <summary>
        /// Takes the same first two parameters as VolgendeLevel but only changes which level comes
        /// next. With no parameter it clears an earlier choice.
        /// </summary>
        [ActionStringKeyWord("Wijzig welk het volgende level wordt. Let op: i.g.v. geen parameter wordt een eventuele voorgaande setting gereset.")]
        [ActionStringPar(1, "HerhalingID", enumActionStringDataType.tekst, "", "Identifier van het level waarnaartoe gesprongen moet worden. Let op: hier kan gebruik gemaakt worden van de waarden: [eerste], [vorige], [huidige], [volgende] of [laatste]. De programma logica berekent in deze gevallen zelf het ID dat gebruikt moet worden. Deze berekening is gebaseerd op de volgnummers van de levels en niet op de '(doorlopen) programma flow'. ")]
        [ActionStringPar(2, "HerhalingIDmax", enumActionStringDataType.tekst, "", "Als deze parameter bestaat, wordt een random identifier gekozen tussen HerhalingID en HerhalingIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
        VolgendeHerhalingID,
        /// <summary>
        /// VolgendeHerhalingID ends at 30 and this member is set to 32, so no member has the value
        /// 31. The members after it continue at 33, 34, 35 and 36. Any integer held for these
        /// members stays valid only while this explicit value is kept.
        /// </summary>
        [ActionStringKeyWord("Wijzig de moeilijkheidsgraad. Hiermee kan de berekening van het-volgende-level beinvloed worden.", 1)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "", "Nieuwe waarde voor de moeilijkheidsgraad.")]
        WijzigMoeilijkheidsGraad = 32,
        /// <summary>
        /// Same parameters and defaults as HoogSysteemWaardeOp; per the descriptions this one
        /// assigns the value, while the other raises the current value by it.
        /// </summary>
        [ActionStringKeyWord("Stel een (hardcoded) systeem waarde in. Let op deze systeemwaarde wordt gevonden/ontsloten via een spelteller die gekoppeld is aan de systeemwaarde (zie 2e parameter).", 1)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Waarde die moet worden toegewezen.")]
        [ActionStringPar(2, "TellerID", enumActionStringDataType.tekst, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
        WijzigSysteemWaarde,
        /// <summary>
        /// Follows HoogTellerOp's parameter layout, except that Waarde defaults to "0" and the
        /// TellerID description does not offer "*".
        /// </summary>
        [ActionStringKeyWord("Zet de (door de parameters gedefinieerde) teller(s) op de opgegeven waarde.")]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Waarde die de teller krijgt.")]
        [ActionStringPar(2, "TellerID", enumActionStringDataType.tellerID, "", "Identifier van de te wijzigen teller. Indien deze niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
        [ActionStringPar(3, "TellerIDmax", enumActionStringDataType.tellerID, "", "Als deze parameter bestaat, wordt een range van tellers geupdate: tussen TellerID en TellerIDmax. Let op: 'tussen' volgt uit een alfanumerieke vergelijking ... ")]
        WijzigTeller,
        /// <summary>
        /// Addresses one counter in a group. SpelTellerID is the base ID, Index is zero-based even
        /// though parameter positions start at 1, and Toevoeging holds the category group name.
        /// </summary>
        [ActionStringKeyWord("Wijzig de waarde van de spelteller voor een individuele teller in de groep.")]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.integer, "0", "Waarde die de teller krijgt.")]
        [ActionStringPar(2,"SpelTellerID", enumActionStringDataType.tellerID, "", "ID van de spelteller (BasisID).")]
        [ActionStringPar(3, "Index", enumActionStringDataType.tekst, "", "Volgnummer (index) van de teller in de tellerreeks (0 based). ")]
        [ActionStringPar(4, "Toevoeging", enumActionStringDataType.tekst, "", "GroepNaam (code) van de categorie.")]
        WijzigSpelTeller,
        /// <summary>
        /// The new value is free tekst and the target field is in position 2.
        /// </summary>
        [ActionStringKeyWord("Geef een tellerveld een nieuwe waarde.", 1)]
        [ActionStringPar(1, "Waarde", enumActionStringDataType.tekst, "", "Waarde die moet worden toegewezen.")]
        [ActionStringPar(2, "TellerID", enumActionStringDataType.tellerveld, "", "Identifier van de teller van het type spelteller. Deze spelteller moet gekoppeld zijn aan de te wijzigen systeem waarde. Indien deze parameter niet opgegeven is wordt uitgegaan van de teller gekoppeld aan het voorwerp.")]
        WijzigTellerVeld,
    }

    /// <summary>
    /// Plain lower-case names without attributes; geen is first and has value 0, so an unset
    /// enumAppMode reads as geen.
    /// </summary>
    public enum enumAppMode { geen, help, testing, check, silentcheck, schema, settingschema, versie, scores, publish, migreer, documentatie, pakin, pakuit, scan, scenariostart, themafile, scenawiz }

    /// <summary>
    /// Each member carries a DataType attribute whose text states the accepted format and its
    /// requirements. String is first with value 0, so an unset enumAttType reads as String.
    /// </summary>
    public enum enumAttType {
        [DataType("Vrije tekst.")]
        String,
        [DataType("Numeriek: Decimaal. Decimaalteken is een punt.")]
        Double,
        [DataType("Numeriek: Integer. Waarde moet geheel getal zijn. I.g.v. decimaal volgt bij controle een warning, dat afronding naar beneden plaats vindt.")]
        Int,
        [DataType("Boolean: Ja/Nee vlag. Toegestane waarden: ja, nee, yes, no, true, false, waar, onwaar. Case insensitive.")]
        Bool,
        /// <summary>
        /// Size and Coordinaat both accept W and H units relative to the screen; for example, 50W
        /// is half the screen width. Size uses one scale factor for all directions, while
        /// Coordinaat may scale each direction differently.
        /// </summary>
        [DataType("Afmeting: decimaal getal. Gebruik van W en H toegestaan (100W = schermbreedte, 100H = schermhoogte). Let op: er wordt size-schaling toegepast. (D.w.z. alle richtingen zelfde schaling.)")]
        Size,
        [DataType("Coordinaat: decimaal getal. Gebruik van W en H toegestaan (100W = schermbreedte, 100H = schermhoogte). Let op: er wordt coordinaat-schaling toegepast. (D.w.z. schaling niet in alle richtingen hetzelfde.)")]
        Coordinaat,
        /// <summary>
        /// Uses the same W and H notation, but relative to the container: 100H is the container
        /// height, not the screen height.
        /// </summary>
        [DataType("Coordinaat of afmeting op een container. Gebruik van W en H toegestaan (100W = breedte van de container. 100 H = hoogte container.)")]
        InterneMaat,
        /// <summary>
        /// In the format described here, HoogTellerOp(5,score)|Release is two pipe-separated
        /// keywords, the first with two comma-separated parameters in parentheses.
        /// </summary>
        [DataType("ActionString: pipe-delimited string van keywords, eventueel gevolgd door een parameterlijst. De parameterlijst staat tussen ronde haken: (). De parameters worden gescheiden door een komma. Er zijn meerdere soorten action-strings. Documentatie en controles zijn gebaseerd op de naam van de actionstring.")]
        ActionString,
        /// <summary>
        /// A Bestand need not exist yet. A DynamischBestand must name an existing file and may not
        /// be a directory.
        /// </summary>
        [DataType("File: naam van een bestand die door de applicatie gegenereerd wordt. Er geldt NIET: bestand moet bestaan.")]
        Bestand,
        [DataType("File: bestandsnaam. Eis: attribuut is gevuld met de naam van een bestaand bestand. Directory namen zijn niet toegestaan.")]
        DynamischBestand,
        [DataType("Xaml-file: naam xaml-bestand. Eis: attribuut is gevuld met de naam van een bestaand bestand met de extensie '.xaml'.")]
        XamlBestand,
        [DataType("Directory: naam van directory. Eis: attribuut is gevuld met de naam (niet pad) van een bestaande directory.")]
        Dir,
        [DataType("Directory met belplaatjes. Eis: attribuut is gevuld met de naam (niet pad) van de directory die de belplaatjes bevat. ")]
        BelDir,
        [DataType("Directory met plaatjes. Eis: attribuut is gevuld met de naam (niet pad) van de directory die de plaatjes bevat.")]
        PlaatjesDir,
        [DataType("File of directory. Eis: attribuut is gevuld met de naam van een bestaand bestand of directory.")]
        BestandOfDir,
        [DataType("Tekst die getoond wordt in een tekstcontrol. D.w.z. tekst wordt opgemaakt en geschaald.")]
        TekstControlValue,
        [DataType("Alfanumerieke code die gebruikt wordt als ID voor een geluid.")]
        GeluidCode,
        [DataType("Pipe-delimited string met alfanumerieke codes die gebruikt worden als ID voor een bel-animatie. Let op: deze codes zijn case-insensitive.")]
        SpelBelCode,
        [DataType("Pipe-delimited string met alfanumerieke code die gebruikt wordt als ID voor een popup-image. Let op: deze ids zijn case-insensitive.")]
        PopUpImageID,
        [DataType("Alfanumerieke code die gebruikt wordt als basis ID voor spelteller(s).")]
        SpelTellerBasisID,
        [DataType("Doellocatie voor het schrijven van tellers. Format: <file>/<group./<code>.")]
        TellerDataPad,
        [DataType("Integer startwaarde of Score-commando voor ophalen startwaarde van het type integer.")]
        IntStartWaardeCmd,
        [DataType("String startwaarde of Score-commando voor ophalen startwaarde van het type string.")]
        TekstStartWaardeCmd,
        [DataType("Orientatie in graden. Gebruik van R toegestaan. (R = random hoek tussen 0 en 360 graden.)")]
        Orientatie,
        [DataType("Font. Afhankelijk van de toepassing (attribuut) is dit een fontnaam of een pipe-delimited string met font-namen.")]
        FontName,
        /// <summary>
        /// Accepts 0 to 1 inclusive; per the description both 1.5 and -0.2 are read as 1 rather
        /// than clamped to the nearest end.
        /// </summary>
        [DataType("Opacity. Waarde tussen 0 (inclusief) en 1 (inclusief). Alle waarden die daarbuiten vallen worden als 1 gelezen.")]
        Opacity,
        /// <summary>
        /// Counts from 0 at the bottom. Per the description, an index out of range picks the top
        /// layer, so with three layers both -1 and 3 select layer 2.
        /// </summary>
        [DataType("Index van de laag. Hierbij geldt: 0 is onderste laag. Als index buiten bereik ligt (dwz kleiner dan 0 of te groot) dan wordt altijd de bovenste laag gekozen. In sommige gevallen (voorwerpen, popupanimaties) kan ook een laagkey opgegeven worden.")]
        LaagIndex,
        [DataType("Een pipe-delimmited string van doubles.")]
        PipeDouble,
        [DataType("Een pipe-delimited string van booleans.")]
        PipeBool,
        [DataType("Een pipe-delimited string van bestanden.")]
        PipeBestand,
        /// <summary>
        /// Per its description, Alle turns off checking for the attribute altogether.
        /// </summary>
        [DataType("Alle datatypes toegestaan. D.w.z. er worden geen controles uitgevoerd.")]
        Alle,
    }
    /// <summary>
    /// The @ allows the contextual keyword file as an identifier; the member's name is file, and
    /// ToString gives "file" without the @.
    /// </summary>
    public enum enumCheckPadSoort { onbekend, dir, @file }
    public enum enumConversieSoort { geen, migratie, publish }
    /// <summary>
    /// Standaard is first with value 0, so it is the default.
    /// </summary>
    public enum enumDataPadFormat { Standaard,IndexNaarFile,IndexNaarGroep,IndexNaarCode}
    public enum enumEindeHoeveelheid { EenEnkele, AlleBijEenVolgnummer }
    /// <summary>
    /// The trailing comma is allowed by C#; GroterOfGelijk is first and so the default.
    /// </summary>
    public enum enumEindeVergelijker { GroterOfGelijk, Gelijk, KleinerOfGelijk, }
    /// <summary>
    /// This enum shares the names EindeLevel and VolgendeLevel with enumAppActie but not all their
    /// numbers. EindeLevel is 1 in both, while VolgendeLevel is 2 here and 29 there, so an integer
    /// cast between the two enums would not reach VolgendeLevel; only conversion by name keeps them
    /// aligned.
    /// </summary>
    public enum enumFlowAction { Geen, EindeLevel, VolgendeLevel }
    public enum enumImageEncryptActie { PakIn, PakUit }
    /// <summary>
    /// The five names match, in the same order, the bracketed tokens accepted by VolgendeLevel and
    /// VolgendeHerhalingID; eerste is 0 and laatste is 4.
    /// </summary>
    public enum enumIndexPositie { eerste, vorige, huidige, volgende, laatste }
    /// <summary>
    /// Per the attribute text, items are taken in order: the first item fills the first input
    /// display, the second the second, and so on.
    /// </summary>
    [ActionStringAttribute("InvoerPadSource", "Deze action string beschrijft met welke data het invoerpad bij creatie gevuld moet worden. Het eerste item definieert het eerste invoer-display. Het tweede, de tweede. Enz.")]
    public enum enumInvoerPadSource { Geen, 
        /// <summary>
        /// Tekst writes its single parameter literally; TellerVeld takes a counter ID that may
        /// include a field index.
        /// </summary>
        [ActionStringKeyWord("Schrijf een hardcoded value naar het invoerpad.", 0)]
        [ActionStringPar(1, "Text", enumActionStringDataType.tekst, "", "De letterlijke tekst waarmee het invoerpad gevuld moet worden.")]
        Tekst,
        [ActionStringKeyWord("Schrijf een teller veld naar het invoerpad.", 0)]
        [ActionStringPar(1, "TellerID", enumActionStringDataType.tekst, "", "TellerID (met eventueel een veldindex) die verwijst naar de het veld waarmee de display.")]
        TellerVeld,
    }
    /// <summary>
    /// Ranglijst writes the entered name to the ranking using the score counter. TellerVeld takes a
    /// semicolon-separated list, so a comma, which separates action-string parameters, cannot serve
    /// there.
    /// </summary>
    [ActionStringAttribute("InvoerPadTarget", "Deze action string beschrijft waar de invoer naartoe geschreven moet worden.")]
    public enum enumInvoerPadTarget { Geen,
        [ActionStringKeyWord("Schrijf de ingevoerde naam naar de ranglijst.", 0)]
        [ActionStringPar(1, "TellerID", enumActionStringDataType.tekst, "", "TellerID die de score bevat. Indien deze niet opgegeven is, wordt het tellerID van het voorwerp gebruikt.")]
        Ranglijst,
        [ActionStringKeyWord("Schrijf de invoer naar een of meer teller velden.", 0)]
        [ActionStringPar(1, "TellerID",enumActionStringDataType.tekst,"","Puntkomma-gescheiden-lijst van TellerID's (met veldindex) waar de invoer van de invoer-displays naartoe geschreven moet worden. Indien deze niet opgegeven is, wordt de tellerID van het voorwerp gebruikt.")]
        TellerVeld,
    }
    [ActionStringAttribute("InvoerPadToetsCommando", "Deze actionstring beschrijft de acties die uitgevoerd moeten worden na het indrukken van een invoerpad-toets.")]
    public enum enumInvoerPadToetsCommando { Geen, 
        /// <summary>
        /// Per its description, Return must always be the last action in the string.
        /// </summary>
        [ActionStringKeyWord("Accepteer de input. Let op: dit moet altijd de laatste actie in de string zijn!",0)]
        Return,
        /// <summary>
        /// The default -1 means next with wrap-around: with displays 0, 1 and 2, a Tab from display
        /// 2 goes to 0. With ValidateInput true, the tab happens only when the current input is
        /// valid.
        /// </summary>
        [ActionStringKeyWord("Wissel van actieve invoer-display. De laagste display-index is 0.", 0)]
        [ActionStringPar(1,"DisplayIndex", enumActionStringDataType.integer, "-1","Index van de display die actief moet worden. Merk op: -1 is volgende, waarbij op het maximum de waarde 0 volgt.")]
        [ActionStringPar(2, "ValidateInput", enumActionStringDataType.boolean, "false", "Als deze vlag true is, wordt alleen een tab uitgevoerd als de huidige invoer ok is.")]
        Tab,
        /// <summary>
        /// Applies the same -1-means-next rule over the shift modes, wrapping back to 0 after the
        /// highest one.
        /// </summary>
        [ActionStringKeyWord("Wissel van shift modus (nr). De laagste shift-modus is 0.", 0)]
        [ActionStringPar(1, "ShiftIndex", enumActionStringDataType.integer, "-1", "Index van de shift die actief moet worden. Merk op: -1 is de volgende, waarbij op het maximum de waarde 0 volgt.")]
        Shift,
        /// <summary>
        /// Writes its text to an input display; DisplayIndex has an empty default.
        /// </summary>
        [ActionStringKeyWord("Vul de invoer-display met de opgegeven waarde.", 1)]
        [ActionStringPar(1, "Value", enumActionStringDataType.tekst, "", "Tekst die naar de display geschreven moet worden.")]
        [ActionStringPar(2, "DisplayIndex", enumActionStringDataType.tekst, "", "Index van de display die gevuld moet worden.")]
        Value,
        [ActionStringKeyWord("Wis laatst ingevoerde karakter.", 0)]
        Backspace,
        /// <summary>
        /// DisplayIndex defaults to -1 here as well.
        /// </summary>
        [ActionStringKeyWord("Wis de invoer-display.", 0)]
        [ActionStringPar(1, "DisplayIndex", enumActionStringDataType.integer, "-1", "Index van de invoer-display die gewist moet worden.")]
        Clear,
    }
    /// <summary>
    /// Onbepaald is first with value 0, so it is the default.
    /// </summary>
    public enum enumKardinaliteit { Onbepaald, EenOfMeer, NulOfEen, PreciesEen }
    /// <summary>
    /// geen is first with value 0; the other trigger kinds follow without attributes.
    /// </summary>
    public enum enumKnopTrigger {geen,schuifknop,indrukknop,aanraakknop,toets,tellerrespons,tellerwijziging}
    public enum enumLaagSoort { bellaag, voorwerplaag, itemlaag, combinatielaag }
    /// <summary>
    /// These three enums have no attributes or explicit values and count from 0 in declaration
    /// order; enumMetaParLevelEinde ends with a trailing comma, which C# allows.
    /// </summary>
    public enum enumMetaParAppStart { Inleiding, AppInitialisatie, LocatieContent, ToolOutput, CommandLineArgs, SettingsFile, AppMode }
    public enum enumMetaParFileSystem { Executable, Configfile, ConfigShortcut, SettingsFile, ResourceFolder }
    public enum enumMetaParLevelEinde { NatuurlijkEinde, KnopActie, ConfigDefintie, VoorbeeldGraaiSpel, }



}
