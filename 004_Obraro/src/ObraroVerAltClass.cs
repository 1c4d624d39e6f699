/*
 * Builds the startup settings from an XML settings document. A DefSettings instance starts from
 * defaults and then takes values from attributes, first on the root element and then on one
 * matching child element. Create reads the root's attributes first. It then scans the root's
 * children and handles only the first one named StartUpPars, ScenarioStart or VerrijkerFiles. The
 * last two build a small sub-settings object and force AppMode. All the Is… properties are derived
 * from that single AppMode value, and Export writes part of the state back out as XML.
 */
using System;
using System.Linq;
using System.Xml;

namespace Obraro
{
	/// <summary>
	/// Instances come only from Create, because the constructor is private.
	/// </summary>
	public class DefSettings : DefBase
	{
		#region Nodes

		/// <summary>
		/// IsRoot marks this as the document element. The Nd and AttStd attributes give each node
		/// or attribute name its parent node, a description and a type.
		/// </summary>
		[Nd("", "Settings root.", enumKardinaliteit.EenOfMeer, XmlType = enumXmlType.Settings, IsRoot = true)]
		public const string ndSettingsRoot = "Settings";

		[Nd("ndSettingsRoot", "Parameters bij startup.", enumKardinaliteit.EenOfMeer, XmlType = enumXmlType.Settings)]
		public const string ndStartUpPars = "StartUpPars";


		#endregion

		#region Attributen

		[AttStd("ndStartUpPars", "Output directory. Let op: mag absolute zijn, maar ook relatief t.o.v. de exe. Voorwaarde is wel deze MOET bestaan. Anders wordt de exe-dir gebruikt.", enumAttType.String)]
		public const string attOutputDir = "OutPutDir";

		[AttStd("ndStartUpPars", "Definitie van de (beeld)schermbreedte. Default is de werkelijke waarde.", enumAttType.Double)]
		public const string attScreenWidth = "ScreenWidth";

		[AttStd("ndStartUpPars", "Definitie van de (beeld)schermhoogte. Default is de werkelijke waarde.", enumAttType.Double)]
		public const string attScreenHeight = "ScreenHeight";

		[AttStd("ndStartUpPars", "ID van de herhaling waar de applicatie moet starten. Bij een leeg of niet bestaand ID start applicatie bij level van de 1e herhaling.", enumAttType.String)]
		public const string attStartHerhalingID = "StartHerhalingID";

		[AttStd("ndStartUpPars", "String die aangeeft welk window gestart wordt.", enumAttType.String, Opties = new string[] { "Default", "Surface", "WPF" })]
		public const string attScreenType = "ScreenType";

		[AttStd("ndStartUpPars", "String die aangeeft of het window TopMost is.", enumAttType.String, Opties = new string[] { "Default", "Never", "Always" })]
		public const string attTopMostType = "TopMostType";

		[AttStd("ndStartUpPars", "String die aangeeft of de muise gebruikt wordt.", enumAttType.String, Opties = new string[] { "Default", "Never", "Always" })]
		public const string attMouseEnabledType = "MouseEnabledType";

		/// <summary>
		/// Opties and OptiesUitleg pair up by position; both arrays have 17 entries.
		/// </summary>
		[AttStd("ndStartUpPars", "Hiermee wordt de opstartmodus gedefinieerd.", enumAttType.String, Opties = new string[] { "geen", "testing", "check", "silentcheck", "schema", "settingschema", "documentatie", "migreer", "pakin", "pakuit", "scan", "help", "versie", "scores", "publish", "scenariostart", "verrijkerfiles" }, OptiesUitleg = new string[] { "Default opstartmode.", "Opstartmode voor debug-doeleinden in Visual Studio.", "Opstartmode die geautomatiseerde check op config.xml uitvoert.", "Opstartmode die een stille (geen UI) check op de config.xml uitvoert.", "Opstartmode die een nieuw schema creeert en deze toevoegt aan de config.xml.", "Opstartmode die een nieuw schema voor de settingsfile creeert.", "Opstartmode die een html-file met documentatie over vullen van de config.xml genereert.", "Opstartmode die een geautomatiseerde migratie van de config (en vulling) start.", "Opstartmode voor het inpakken van de vulling.", "Opstartmode voor het uitpakken van een ingepakte vulling.", "Opstartmode voor een scan voor de verticaalstand.", "Opstartmode die een scherm met de versie-informatie toont.", "Opstartmode die de versie-geschiedenis toont.", "Opstartmode die de ranglijst(en) met scores aanmaakt.", "Opstartmode die het spel publiceert.", "Opstartmode die een scenario creeert.", "Opstartmode die de verrijker-files aanmaakt." })]
		public const string attAppMode = "AppMode";
		
		/// <summary>
		/// These legacy boolean attribute names have no AttStd description. ReadStandardParameters
		/// reads them only to choose an AppMode, and an explicit AppMode attribute overrides them.
		/// </summary>
		public const string attIsTesting = "IsTesting";
		public const string attIsSchemaOutput = "IsSchemaOutput";
		public const string attIsSettingSchemaOutput = "IsSettingSchemaOutput";
		public const string attIsVersieOutput = "IsVersieOutput";
		public const string attIsChecking = "IsChecking";
		public const string attIsScoreOutput = "IsScoreOutput";

		#endregion

		/// <summary>
		/// Only SetOutputDir assigns this, so it is either a directory that existed when it was set
		/// or StartupPars.ExeDir.
		/// </summary>
		public string OutputDir { get; private set; }
		public double ScreenWidth { get; private set; }
		public double ScreenHeight { get; private set; }
		public string StartHerhalingID { get; private set; }
		/// <summary>
		/// This holds the raw attribute text, or empty when the attribute is absent. ScreenWidth
		/// keeps its previous value instead.
		/// </summary>
		public string ScreenWidthText { get; private set; }
		public string ScreenHeightText { get; private set; }
		public enumScreenType ScreenType { get; private set; }
		public enumTopMostType TopMostType { get; private set; }
		public enumMouseEnabledType MouseEnabledType { get; private set; }
		public enumAppMode AppMode { get; set; }
		/// <summary>
		/// Stays null unless Create finds a ScenarioStart child before any other matching child.
		/// </summary>
		public DefSettingScenariaStart ParsScenarioStart { get; set; }
		public DefSettingVerrijkerFiles ParsVerrijkerFiles { get; set; }


		/// <summary>
		/// Screen sizes come from ScaleHelper. ScaleHelper holds the primary screen size unless
		/// SchermAfmetingenToDefault has reset it to the reference size.
		/// </summary>
		private DefSettings()
		{
			ScreenWidth = ScaleHelper.SchermBreedte;
			ScreenHeight = ScaleHelper.SchermHoogte;
			ScreenType = enumScreenType.WPF;
			TopMostType = enumTopMostType.Always;
			MouseEnabledType = enumMouseEnabledType.Always;
			StartHerhalingID = string.Empty;
			
			// de default van de outputfolder = wat bij de startorpars is ingesteld.
			this.SetOutputDir(StartupPars.ExeDir);
		}

		/// <summary>
		/// A rooted path is used as given. A relative path is taken against the exe directory.
		/// Either one is used only if the directory exists; otherwise the exe directory is used.
		/// </summary>
		public void SetOutputDir(string pad)
		{
			string exeDir = StartupPars.ExeDir;

			if (System.IO.Path.IsPathRooted(pad))
			{
				if (System.IO.Directory.Exists(pad))
					OutputDir = pad;
				else
					OutputDir = exeDir;
			}
			else
			{
				// For example, "Output" becomes ExeDir\Output. An empty string combines to ExeDir
				// itself, so an absent attribute falls back to the exe directory.
				pad = System.IO.Path.Combine(exeDir, pad);
				if (System.IO.Directory.Exists(pad))
					OutputDir = pad;
				else
					OutputDir = exeDir;
			}
		}

		/// <summary>
		/// Only AppMode, the screen sizes and the three window types are written. OutputDir,
		/// StartHerhalingID and the scenario or verrijker blocks are not exported.
		/// </summary>
		public System.Xml.XmlDocument Export(bool skipScreenDimensions)
		{
			XmlDocument xml = new XmlDocument();
			XmlElement xmlSettings = xml.CreateElement(ndSettingsRoot);
			XmlElement xmlStartPars = xml.CreateElement(ndStartUpPars);
			// Enum values are written by name, such as "testing", which matches the AppMode option
			// spelling.
			xmlStartPars.SetAttribute(attAppMode, AppMode.ToString());

			if (!skipScreenDimensions)
			{
				// double.ToString() without a format uses the current culture, so the decimal
				// separator follows the machine's settings.
				xmlStartPars.SetAttribute(attScreenWidth, ScreenWidth.ToString());
				xmlStartPars.SetAttribute(attScreenHeight, ScreenHeight.ToString());
			}

			xmlStartPars.SetAttribute(attScreenType, ScreenType.ToString());
			xmlStartPars.SetAttribute(attTopMostType, TopMostType.ToString());
			xmlStartPars.SetAttribute(attMouseEnabledType, MouseEnabledType.ToString());

			xmlSettings.AppendChild(xmlStartPars);
			xml.AppendChild(xmlSettings);
			return xml;
		}

		/// <summary>
		/// The root is read first, so attributes on a StartUpPars child overwrite the root's
		/// values. For OutputDir, StartHerhalingID and the text fields, that happens even when the
		/// child lacks the attribute.
		/// </summary>
		public static DefSettings Create(XmlNode docElement)
		{
			DefSettings settings = new DefSettings();
			ReadStandardParameters(settings, docElement);

			if (docElement != null)
			{
				// omdat ik graag backwards compatible wil zijn wordt de startuppars in de root gelezen. Daarmee moet je een extra
				// node zoeken....
				System.Xml.XmlNodeList kinderen = docElement.ChildNodes;
				// The loop stops at the first child with any of the three names. With StartUpPars
				// before ScenarioStart, the ScenarioStart block is never read.
				foreach (System.Xml.XmlNode kind in kinderen)
				{
					if (Lib.IsGelijk(kind.LocalName, DefSettings.ndStartUpPars))
					{
						ReadStandardParameters(settings, kind);
						break; // stop met spelen in deze loop....
					}
					// This literal matches DefSettingScenariaStart.ndScenarioStart.
					if (Lib.IsGelijk(kind.LocalName, "ScenarioStart"))
					{
						ReadScenarioStartParameters(settings, kind);
						break; // stop met spelen in deze loop....
					}
					if (Lib.IsGelijk(kind.LocalName, "VerrijkerFiles"))
					{
						ReadVerrijkerFilesParameters(settings, kind);
						break; // stop met spelen in deze loop....
					}
				}
			}
			
			return settings;
		}

		/// <summary>
		/// AppMode is forced to scenariostart whatever the root's AppMode said. The block's
		/// constructor also resets the shared OutputDir.
		/// </summary>
		private static void ReadScenarioStartParameters(DefSettings settings, XmlNode node)
		{
			settings.ParsScenarioStart = new DefSettingScenariaStart(settings, node);
			settings.AppMode = enumAppMode.scenariostart;
		}

		private static void ReadVerrijkerFilesParameters(DefSettings settings, XmlNode node)
		{
			settings.ParsVerrijkerFiles = new DefSettingVerrijkerFiles(settings, node);
			settings.AppMode = enumAppMode.verrijkerfiles;
		}

		private static void ReadStandardParameters(DefSettings settings, XmlNode node)
		{
			// The current value is passed as the default, so an absent attribute keeps the screen
			// default or the root's value.
			settings.ScreenWidth = XmlHelper.GetDoubleAttributeValue(node, attScreenWidth, settings.ScreenWidth);
			settings.ScreenHeight = XmlHelper.GetDoubleAttributeValue(node, attScreenHeight, settings.ScreenHeight);

			settings.ScreenType = XmlHelper.GetEnumValue<enumScreenType>(node, attScreenType, settings.ScreenType);
			settings.TopMostType = XmlHelper.GetEnumValue<enumTopMostType>(node, attTopMostType, settings.TopMostType);
			settings.MouseEnabledType = XmlHelper.GetEnumValue<enumMouseEnabledType>(node, attMouseEnabledType, settings.MouseEnabledType);

			settings.ScreenWidthText = XmlHelper.GetStringAttribute(node, attScreenWidth, string.Empty);
			settings.ScreenHeightText = XmlHelper.GetStringAttribute(node, attScreenHeight, string.Empty);
			settings.StartHerhalingID = XmlHelper.GetStringAttribute(node, attStartHerhalingID, string.Empty);

			// An absent OutputDir gives an empty string, which SetOutputDir resolves to the exe
			// directory.
			string tempOutputDir = XmlHelper.GetStringAttribute(node, attOutputDir, string.Empty);
			settings.SetOutputDir(tempOutputDir);

			// eerst de oude booleans
			enumAppMode mode = settings.AppMode;
			// Each legacy flag defaults to whether the current mode already matches it. Later
			// flags win: with both IsTesting and IsChecking true, the mode becomes check.
			if (XmlHelper.GetBoolAttributeValue(node, attIsTesting, settings.IsTesting))
			{ mode = enumAppMode.testing; }
			if (XmlHelper.GetBoolAttributeValue(node, attIsVersieOutput, settings.IsVersieOutput))
			{ mode = enumAppMode.versie; }
			if (XmlHelper.GetBoolAttributeValue(node, attIsSchemaOutput, settings.IsSchemaOutput))
			{ mode = enumAppMode.schema; }
			if (XmlHelper.GetBoolAttributeValue(node, attIsSettingSchemaOutput, settings.IsSettingSchemaOutput))
			{ mode = enumAppMode.settingschema; }
			if (XmlHelper.GetBoolAttributeValue(node, attIsChecking, settings.IsChecking))
			{ mode = enumAppMode.check; }
			if (XmlHelper.GetBoolAttributeValue(node, attIsScoreOutput, settings.IsScoreOutput))
			{ mode = enumAppMode.scores; }


			// The AppMode attribute is applied only when the node is an element that actually
			// carries it. In that case it overrides the legacy flags; otherwise the mode worked
			// out from the flags stands.
			System.Xml.XmlElement el = node as XmlElement;
			if (el != null)
			{
				if (el.HasAttribute(attAppMode))
				{
					mode = XmlHelper.GetEnumValue<enumAppMode>(node, attAppMode, mode);
				}
			}
			settings.AppMode = mode;

		}

		#region applicaticemodi

		/// <summary>
		/// Each property compares AppMode with one enum value. The modes geen and silentcheck have
		/// no property here.
		/// </summary>
		public bool IsTesting					{ get { return (this.AppMode == enumAppMode.testing); } }
		public bool IsHelpMode					{ get { return (this.AppMode == enumAppMode.help); } }
		public bool IsSchemaOutput				{ get { return (this.AppMode == enumAppMode.schema); } }
		public bool IsSettingSchemaOutput		{ get { return (this.AppMode == enumAppMode.settingschema); } }
		public bool IsVerrijkerFilesOutput		{ get { return (this.AppMode == enumAppMode.verrijkerfiles); } }
		public bool IsVersieOutput				{ get { return (this.AppMode == enumAppMode.versie); } }
		public bool IsChecking					{ get { return (this.AppMode == enumAppMode.check); } }
		public bool IsPublishMode				{ get { return (this.AppMode == enumAppMode.publish); } }
		public bool IsCreateStart				{ get { return (this.AppMode == enumAppMode.migreer); } }
		public bool IsCreateFilePack			{ get { return (this.AppMode == enumAppMode.pakin); } }
		public bool IsUpackFiles				{ get { return (this.AppMode == enumAppMode.pakuit); } }
		public bool IsDocumentatieMode			{ get { return (this.AppMode == enumAppMode.documentatie); } }
		public bool IsScanMode					{ get { return (this.AppMode == enumAppMode.scan); } }
		public bool IsScenarioStartMode			{ get { return (this.AppMode == enumAppMode.scenariostart); } }
		public bool IsScoreOutput				{ get { return (this.AppMode == enumAppMode.scores); } }
		#endregion

	}

	/// <summary>
	/// Dit is een klein XML-blokje dat een scenario bij startup creeert.
	/// </summary>
	public class DefSettingScenariaStart : DefBase
	{
		/// <summary>
		/// This node hangs under the settings root; Create finds it by its local name.
		/// </summary>
		[Nd("ndSettingsRoot", "Bij startup wordt een scenario gecreeerd.", enumKardinaliteit.Onbepaald, XmlType = enumXmlType.Settings)]
		public const string ndScenarioStart = "ScenarioStart";

		[AttStd("ndScenarioStart", "De naam van het uit te voeren scenario. Welke scenario's beschikbaar zijn verschilt van spel tot spel. Zie de documentatie voor de mogelijkheden.", enumAttType.String, Verplicht = true)]
		public const string attScenario = "Scenario";

		[AttStd("ndScenarioStart", "Input directory. Let op: Relatieve paden NIET toegestaan.", enumAttType.String, Verplicht = true)]
		public const string attInputDir = "InPutDir";

		[AttStd("ndScenarioStart", "Output directory. Let op: mag absolute zijn, maar ook relatief t.o.v. de exe. Voorwaarde is wel deze MOET bestaan. Anders wordt de exe-dir gebruikt.", enumAttType.String)]
		public const string attOutputDir = "OutPutDir";

		[AttStd("ndScenarioStart", "Dit is een pipe-delimmited lijst van parameterwaarden. Let op: voor welke parameters een waarde opgegeven moet worden verschilt per scenario.", enumAttType.String, Verplicht = true)]
		public const string attParameterWaarden = "ParameterWaarden";

		[AttStd("ndScenarioStart", "Als deze vlag op true staat, wordt de inhoud van de outputdirectory ZONDER DEZE TE WISSEN overschreven.", enumAttType.String, Verplicht = true)]
		public const string attOverschrijfOutputDir = "OverschrijfOutputDir";

		public enumAppMode AppMode { get { return enumAppMode.scenariostart; } }
		public string ScenarioNaam { get; private set; }
		public string InputDir { get; private set; }
		public string WaardenString { get; private set; }
		public bool OverschrijfOutputDir { get; private set; }

		/// <summary>
		/// This keeps the raw attribute text so that GetOutputDescription can report what was
		/// configured rather than the resolved path.
		/// </summary>
		private string _outputDir;

		/// <summary>
		/// Missing attributes give empty strings and false. The output directory is set on the
		/// shared DefSettings, so it replaces the value read from the root; when absent, it falls
		/// back to the exe directory.
		/// </summary>
		public DefSettingScenariaStart(DefSettings settings, System.Xml.XmlNode node)
		{
			this.ScenarioNaam = XmlHelper.GetStringAttribute(node, attScenario, string.Empty);
			this.InputDir = XmlHelper.GetStringAttribute(node, attInputDir, string.Empty);
			this.WaardenString = XmlHelper.GetStringAttribute(node, attParameterWaarden, string.Empty);
			this.OverschrijfOutputDir = XmlHelper.GetBoolAttributeValue(node, attOverschrijfOutputDir, false);
			
			_outputDir = XmlHelper.GetStringAttribute(node, attOutputDir, string.Empty);
			settings.SetOutputDir(_outputDir);
		}

		public string[] ParameterWaarden
		{
			get
			{
				// The string is split again on every access, and empty entries are dropped. For
				// example, "a||b|" gives ["a","b"], and an empty WaardenString gives an empty
				// array.
				return WaardenString.Split(new char[] { '|' }).Where(x => x != string.Empty).ToArray();
			}
		}

		/// <summary>
		/// The description is based on the raw configured text, not on the resolved OutputDir.
		/// </summary>
		public string GetOutputDescription(DefSettings settings)
		{
			// een beschrijving van de outputfolder.
			// - In de normale gang van zaken wordt de outputfolder overschreven en komt er iets als "D:\OutPut"
			// - Als de default parameter ingevuld wordt, dan is het vanaf nu een relatief pad. Zoiets: .\Output
			// - Als de Outputfolder niet wordt overschreven, dan is er dus helemaal niets ingevuld. Dat laat ik hier dan zien als:
			// <geen>

			string str = _outputDir;
			// Absent and empty attributes both show as "<geen>".
			if (string.IsNullOrEmpty(str))
			{
				str = "<geen>";
			}
			else
			{
				str = Lib.Kootjes(str);
			}
			return str;
		}
	}

	/// <summary>
	/// Dit is een klein XML-blokje dat de verrijkerfiles bij startup creeert.
	/// </summary>
	public class DefSettingVerrijkerFiles : DefBase
	{
		/// <summary>
		/// Create matches this node by the literal "VerrijkerFiles"; finding it forces AppMode to
		/// verrijkerfiles.
		/// </summary>
		[Nd("ndSettingsRoot", "Bij startup worden in de directory van de executable de verrijkerfiles gecreeerd voor het opgegeven scenario.", enumKardinaliteit.Onbepaald, XmlType = enumXmlType.Settings)]
		public const string ndVerrijkerFile = "VerrijkerFiles";

		[AttStd("ndVerrijkerFile", "De naam van het scenario dat gebruik maakt van de verrijkerfiles.", enumAttType.String, Verplicht = true)]
		public const string attScenario = "Scenario";

		public enumAppMode AppMode { get { return enumAppMode.verrijkerfiles; } }
		public string ScenarioNaam { get; private set; }
		
		/// <summary>
		/// Only the scenario name is read; when absent it is empty.
		/// </summary>
		public DefSettingVerrijkerFiles(DefSettings settings, System.Xml.XmlNode node)
		{
			this.ScenarioNaam = XmlHelper.GetStringAttribute(node, attScenario, string.Empty);
		}
	}
}
