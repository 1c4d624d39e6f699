namespace ObmeVia {

    /// <summary>
    /// Geeft de ernst van de bug aan. 
    /// De verwachting is dat een 'bug' op dit moment is opgetreden.
    /// </summary>
    public enum enumBugCode {
		// script-errors | 1000 - 1999
		ServiceTagInitialisatie = 1000,		// in de manier van programmeren is een 'variabele'  vernietigd, terwijl code nog van het bestaan hiervan afhankelijk blijft.			
		/// <summary>
		/// Codes 1000 to 1999 are script errors. Codes 1100 to 1199 come through the web.
		/// </summary>
		ServiceTagFileNotFound = 1001,      // Het bestand met de service-tag is niet gevonden in \ObmeVia\data\cfg.
		ServiceTagReadError = 1002,			// batchbestand-woord uit de ServiceTag-info is niet te parsen..
		// script-errors via web | 1100 - 1199
		WebQuerySystemUpdateEnabled = 1110, // controleren op update actief.
		/// <summary>
		/// Values are stored as numbers, so existing codes must keep their numbers.
		/// </summary>
		WebQuerySystemInfo = 1115,			// controleren op systeem info.
		WebQuerySnapshot = 1120,			// controleren of voor Laptop een snnapshotrequest open staat.
		WebQueryRequest = 1121,				// opvragen van een apparaatspecifieke werkopdracht.
		WebqueryDownloadSnapshot = 1135,	// snapshotbestand.xml naar locale directory wegschrijven.
		WebqueryDownloadRefSnapshot = 1137,	// reference snapshotbestand.xml naar locale directory wegschrijven.
		WebQuerySendUpdateLog = 1160,		// updatelog naar server sturen.
		WebQueryProductAlert = 1162,		// producalert naar server sturen.
		WebQueryUploadPatchFile = 1165,		// uploaden van het patchfile.
		WebQueryCheckPatchFileStatus = 1170,// controleren of patch approved is.
		// xml-fouten | 1200 - 1299
		XmlParsingXml = 1201,				// doPreventive xml correctie mislukt.
		XmlReadingXDocFromFile = 1202,		// fout bij het maken van XDocument met xml-bestand.
		XmlCreateConfigObjFromXDoc = 1203,	// fout bij het maken van config-onderdeel vanuit xdoc.
		XmlMonitorConfig = 1250,			// fout bij het verwerken van de monitorconfig.
		XmlIxnoDexConfig = 1270,			// fout bij het verwerken van de ixnodexconfig.
		XmlSnapshot = 1280,			        // fout bij het verwerken van de snapshot.
		XmlLanguage = 1290,					// fout bij het lezen van het language-bestand.
		// IO-errors | 1300 - 1399
		IOreadFile = 1300,					// alleenlezen bestand wordt identiek naar locaal kopietje gesynced, maar hierna meldt editor 'versie bestand te nieuw voor versie editor'
		// utility errors | 1500 - 1999
		UtilKillProcess = 1501,				// Er wordt een valse check gedaan of het proces niet meer gedraaid heeft.
		/// <summary>
		/// Codes 1500 to 1999 are utility errors.
		/// </summary>
		UtilStartProcess = 1502,            // Er was geen exe voor opgegeven.
		UtilTotalFreeSize = 1510,			// totale vrije ruimte
		UtilWriteTekstFile = 1520,			// fout bij omzetten tekst naar bytearray.
		// utility MSGA-errors | 1700 - 1899
		UtilDecryptFile = 1751,				// fout in vertaling.
		// installatie errors | 2000 - 2099
		InstallUnexpected = 2000,			// de instalaltaak is gecancelled of er is een onverwachte fout opgetreden.
		InstallDeleteFile = 2003,			// foutbij het deleten van een file.
		InstallDeleteDirectory = 2004,		// fout bij het deleten van een directory.
		InstallRenameDirectory = 2005,		// fout bij het vernieuwen van een directory.
		InstallRenameFile = 2006,			// fout bij het vernieuwen van een file.
		InstallFileCopy = 2007,				// fout bij het kopiëren van een bestand.
		InstallFileCopyExe = 2008,			// fout bij het kopiëren van de -exe file.
		InstallFileCopyMenu = 2009,			// fout bij het kopiëren van een baseline of toolparts-file.
		InstallXmlRepair = 2010,				// fout bij het repareren van xml-file.
		InstallDeleteZoneIdentifier = 2015,	// fout bij verwijderen van streaminfo (file van Internet gedownload).
		// usb-errors | 3000 - 3099
		USBunexpected = 3000,				// de USBtask is gecancelled of er is een onverwachte fout opgetreden.
		USBsearch = 3001,					// fout bij automatisch checken op USB (mogelijk een onstabiele USB).
		USBfileCopy = 3002,					// fout bij het kopiëren van een file.
		// download-errors | 3500 - 3599
		DownloadUnexpected = 3500,			// de downloadtask heeft een onverwachte fout opgetreden (ivm protocolfouten bijv.).
		// inventarisatie-errors | 4000 - 4099
		InventUnexpected = 4000,			// De inventarisatie heeft een onverwachte fout vastgesteld.
		// winblock-errors | 4100 - 4199
		WinBlockUnexpected = 4100,			// De winblocktask heeft een onverwachte fout vastgesteld.
		/// <summary>
		/// Codes 4100 to 4199 are winblock errors.
		/// </summary>
		WinBlockInit = 4101,				// Fout bij het initialiseren van thread.
		WinBlockMainLoop = 4102,			// Fout in de mainloop
		WinBlockKillProcess = 4111,			// Fout killen proces.
		WinBlockRestartProcess = 4112,		// Fout herstart proces.
		// restart-errors | 4200 - 4299
		RestartUnexpected = 4200,			// De restart heeft een onverwachte fout opgetreden.
		RestartKillMenu = 4201,				// De restarttask: kostte teveel tijd om een proces af te sluiten.
		RestartFailKillMenu = 4202,			// De restarttask: detecteert onterecht geen processen meer.
		RestartRestartMenu = 4203,			// De restarttask: kan een proces niet herstarten.
		// execcopy-errors | 4300 - 4399
		ExecCopyUnexpected = 4300,			// De execcopy task heeft een onverwachte fout opgetreden.
		// updatelog-errors | 4400 - 4499
		UpdateLogUnexpected = 4400,			// De updatelog task heeft een onverwachte fout opgetreden.
		/// <summary>
		/// Codes 4400 to 4499 are update log errors. The table alert range 4450 and the system info
		/// log code 4490 fall inside that range.
		/// </summary>
		UpdateLogToOutbox = 4401,			// Fout bij het verwerken van monitorLog naar de outboxdirectory.
		UpdateLogSend = 4402,				// Fout bij het versturen van monitorLog naar de server.
		UpdateLogToArchive = 4403,			// Fout bij het verplaatsen van file naar archive.
		// tablealert-errors | 4450 - 4499
		TableAlertUexpected = 4450,			// De tablealert task heeft een onverwachte fout opgetreden.
		// systeminfolog-errors | 4490 - 4499
		SystemInfoLogUnexpected = 4490,		// De taak heeft een onverwachte fout opgetreden.
		// snapshot-errors | 4600 - 4699
		SnapshotUnexpected = 4600,          // De snapshottask heeft een onverwachte fout opgetreden.
		/// <summary>
		/// Codes 4600 to 4699 are snapshot errors. The patch approval code 4650 and the version
		/// check code 4690 fall inside that range.
		/// </summary>
		SnapshotCompareRequest = 4601,		// De compare request loop is onverwachts onderbroken.
		SnapshotInvent = 4602,				// De inventarisatie van Laptopbestanden is fout gegaan.
		SnapshotCompare = 4603,				// Het vergelijken van de Laptopbestanden met de verwachting is fout gegaan.
		SnapshotVersionFile = 4604,			// Opvragen versie file
		SnapshotExcludeList = 4605,			// Ophalen exclude list
		SnapshotPatchUnexpected = 4610,		// De snapshotpatchtaak heeft een onverwachte fout opgetreden.
		SnapshotPatchRequest = 4611,		// Fout bij het opvragen van PatchRequest.
		SnapshotPackageUpdate = 4615,		// Bij uploaden PackageUpdate naar PRD eventueel nog backup/update.
		SnapshotBackBone = 4620,			// De backbone snapshottaak heeft een onverwachte fout opgetreden.
		SnapshotBackBoneRequest = 4621,		// Fout bij het opvragen van BackBoneRequest.
		SnapShotAppCompare = 4630,		    // Fout bij het selecteren van werkfiles.
		SnapShotSmartCompare = 4635,        // Fout bij het vergelijken van zoekdirs met zoekfiles.
		// patch checkapproval-errors | 4650 - 4699
		PatchCheckApproval = 4650,			// De patch check approval task heeft een onverwachte fout opgetreden.
		// version-error | 4690 - 4699
		VersionCheck = 4690,				// Fout bij het vergelijken van een monitorconfigversie met online.
		// silentcheck-errors | 4700 - 4799
		SilentCheckUnexpected = 4700,		// De silentcheck task heeft een onverwachte fout opgetreden.
		// register-errors | 4800 - 4899
		RegistrationFiles = 4800,			// de fout geoptreden bij het inlezen van een bestand, wellicht niet optimale waarden gebruikt.
		/// <summary>
		/// Codes 4800 to 4899 are registration errors.
		/// </summary>
		MergeAppRegFiles = 4802,			// De fout optrad in merging.
		CorrectAppVersion = 4805,			// Versiecorrectie vanuit Server.
		UploadReleaseSnapshot = 4810,		// Uploaden snapshot naar server.
		// createpackageupdate-errors | 4900 - 4999
		CreatePackageUpdate = 4900,			// De createpackageupdate task heeft een onverwachte fout opgetreden.
		/// <summary>
		/// Codes 4900 to 4999 are package update errors. ShutDownPC at 5005 lies outside every
		/// commented range.
		/// </summary>
		UploadPackageUpdate = 4910,			// Uploaden update naar server is afgebroken.
		ShutDownPC = 5005,				    // Time-out van afsluittaak
		// allerlaatste uitweg bij reactiveren van foutopsporing
		TopLevelException = 9998,			// De laatste uitweg met catch-all exception.
		/// <summary>
		/// 9998 and 9999 are kept for the catch-all exception and to-do reports.
		/// </summary>
		ToDo = 9999							// alléén voor te doen-meldingen.
    }
}
