/*
 * Holds process-wide startup state and decides how the application starts. The static constructor
 * fills defaults from the assembly location and StartUp.PlatForm. Init then reads settings.xml
 * into Settings, reapplies window, mouse and render options from it, parses the command line,
 * locates the config file and runs the chosen app mode. Tool modes do one job and request
 * shutdown, yet Init still returns a window Uri in every case. Errors are sent to ReportFout,
 * which writes a temp report, opens it and shuts down. Other classes read paths such as DataDir,
 * ConfigFilePad and OutPutDir once Init has run.
 */
namespace Obraro
{
    #region using ...

    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Interop;
    using System.Xml;

    using TortaRio;

    #endregion using ...

    public static class StartupPars
    {
        #region constanten
#pragma warning disable S101
        /// <summary>
        /// These names are combined with ExeDir, DataDir or a config folder. Each qualifier ends up
        /// in a name such as "Config.Sur40.xml".
        /// </summary>
        public const string mcConfig = "Config.xml";
        public const string mcConfigShortCut = "Config.ShortCut.xml";
        public const string mcResourcesDir = "Resources";
        public const string mcTellerFuncsDir = "TellerFuncs";
        private const string SmartQualifier = "Smart";
        private const string Surface10Qualifier = "Surface";
        private const string Sur40Qualifier = "Sur40";
#pragma warning restore S101
        #endregion constanten

        /// <summary>
        /// This is a public mutable field combined with ExeDir in SettingsPad, so changing it
        /// changes which settings file is read and written from then on.
        /// </summary>
        public static string SettingsFileName;

        /// <summary>
        /// Runs before any member is first used, so ExeDir and the defaults exist before Init. Init
        /// repeats the InitMainWindow, InitMouse and InitRenderMode calls with values from
        /// settings.xml.
        /// </summary>
        static StartupPars()
        {
            SettingsFileName = "settings.xml";

            // CodeBase is a URI; LocalPath turns it into the file system path of the assembly that
            // contains this code.
            string cw = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;

            ExeDir = Path.GetDirectoryName(cw);
            ExeFilePad = cw;
            ConfigFilePad = string.Empty;
            DataDir = string.Empty;
            IsConfigFromCommandLine = false;
            IsConfigFromShortCutFile = false;
            IsConfigFromDefaultLocation = false;
            Moeilijkheidsgraad = 0;

            // Platform is set only here, from StartUp.PlatForm, and Qualifier follows from it.
            InitPlatform(StartUp.PlatForm);
            InitMainWindow(enumScreenType.Default, enumTopMostType.Default);
            InitMouse(enumMouseEnabledType.Default);
            InitRenderMode(RenderMode.Default);
            InitSuccesvol = false;
            FoutMelding = string.Empty;
        }

        /// <summary>
        /// Settings must be read first, because ProcessArguments writes AppMode and OutputDir into
        /// it and the config lookup and mode dispatch read AppMode. Command-line values therefore
        /// override settings.xml. InitSuccesvol becomes true only if no step throws;
        /// BepaalPadConfigFile throws when no config is found.
        /// </summary>
        public static Uri Init(string[] commandLineArgs, string windowWPF, string windowSurface = "")
        {
            Settings = ReadOrCreateSettings();

            // Screen size from settings is applied only when both dimensions are positive.
            InitScaleHelper(Settings);
            InitMainWindow(Settings.ScreenType, Settings.TopMostType);
            InitMouse(Settings.MouseEnabledType);
            InitRenderMode(Settings.RenderModeSetting);
            // The mouse setting is passed to ScatterView only after settings.xml has been applied.
            ScatterView.EnableMouse(IsMouseEnabled);

            string shortCutFilePad = ProcessArguments(commandLineArgs);

            BepaalPadConfigFile(shortCutFilePad);

            enumStartupUri uri = EvalApplicationMode();
            FontLoader.Init(XmlHelper.ConfigRoot);
            // The title bar is shown unless the config marks it as invisible.
            MainWindowHasTitle = !XmlHelper.GetTitelBalkIsOnzichtbaar();
            Title = XmlHelper.GetTitel();
            InitSuccesvol = true;
            return GetStartupUri(uri, windowWPF, windowSurface);
        }

        /// <summary>
        /// Only scenawizard selects the wizard window. Every other value, including none from the
        /// tool modes and versie, falls through to the main window. The Surface window is used only
        /// when MainWindowIsSurface is true and windowSurface is not empty; with the default ""
        /// argument windowWPF is used even in Surface mode.
        /// </summary>
        private static Uri GetStartupUri(enumStartupUri uriType, string windowWPF, string windowSurface = "")
        {
            Uri uri;

            if (uriType == enumStartupUri.scenawizard)
            {
                uri = new Uri("ScenaWizWindow.xaml", UriKind.RelativeOrAbsolute);
            }
            else
            {
                if (StartupPars.MainWindowIsSurface && !string.IsNullOrEmpty(windowSurface))
                {
                    uri = new Uri(windowSurface, UriKind.RelativeOrAbsolute);
                }
                else
                {
                    uri = new Uri(windowWPF, UriKind.RelativeOrAbsolute);
                }
            }

            return uri;
        }

        /// <summary>
        /// Set only from an integer command-line argument and 0 otherwise. int.TryParse also
        /// accepts a negative value such as "-3", which is stored as-is.
        /// </summary>
        public static int Moeilijkheidsgraad { get; private set; }

        /// <summary>
        /// Each argument is matched in a fixed order: integer, mode name, existing directory, then
        /// a name ending in .xml. The first match wins and anything else is ignored. A later mode
        /// or integer overrides an earlier one, but only the first .xml is kept. Example: "check 3
        /// quiz Config.xml" gives AppMode check, Moeilijkheidsgraad 3, output dir "quiz" and path
        /// "Config.xml". A directory named "12" is taken as the integer.
        /// </summary>
        private static string ProcessArguments(string[] commandLineArgs)
        {
            string shortcutFilePad = string.Empty;
            int tijd = 0;

            for (int i = 0; i < commandLineArgs.Length; i++)
            {
                string arg = commandLineArgs[i];
                // A number is a difficulty: the enum lookup would take it as an app mode.
                if (int.TryParse(arg, out tijd))
                {
                    Moeilijkheidsgraad = tijd;
                    continue;
                }

                // With geen passed as the fallback, an argument that yields geen is not treated as
                // a mode and goes on to the directory and .xml tests.
                enumAppMode appMode = Lib.GetEnumValueFromString<enumAppMode>(arg, enumAppMode.geen);
                if (appMode != enumAppMode.geen)
                {
                    // This overrides the AppMode read from settings.xml, which is why Init loads
                    // Settings before parsing arguments.
                    Settings.AppMode = appMode;
                    continue;
                }
                // IsBestaandeDirectory resolves a relative name against ExeDir, but SetOutputDir
                // receives the argument exactly as typed.
                if (IsBestaandeDirectory(arg))
                {
                    Settings.SetOutputDir(arg);
                    continue;
                }

                if (arg.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    if (shortcutFilePad == string.Empty)
                    {
                        shortcutFilePad = arg;
                    }
                    else
                    {
                        // wordt genegeerd.
                    }

                    continue;
                }
            }

            // When there is no .xml argument the result is empty, and BepaalPadConfigFile's first
            // check runs CheckPadForConfig with an empty path.
            return shortcutFilePad;
        }

        /// <summary>
        /// A rooted path is checked as given; any other path is taken relative to ExeDir, not the
        /// current directory. For example, "quiz" checks ExeDir\quiz.
        /// </summary>
        private static bool IsBestaandeDirectory(string value)
        {
            string ds = value;

            if (!Path.IsPathRooted(ds))
            {
                ds = Path.Combine(StartupPars.ExeDir, value);
            }

            return Directory.Exists(ds);
        }

        /// <summary>
        /// Exactly one branch runs. Tool modes do their work here and request shutdown, and
        /// scenawiz and versie do no work. Every other mode, including geen and testing, prepares
        /// the normal run by loading the config found by BepaalPadConfigFile.
        /// </summary>
        private static enumStartupUri EvalApplicationMode()
        {
            enumStartupUri uriResult = enumStartupUri.none;
            if (Settings.AppMode == enumAppMode.check)
            {
                DoCheckMode(false, false);
            }
            else if (Settings.AppMode == enumAppMode.silentcheck)
            {
                DoCheckMode(true, true);
            }
            else if (Settings.AppMode == enumAppMode.schema)
            {
                DoConfigSchemaMode();
            }
            else if (Settings.AppMode == enumAppMode.settingschema)
            {
                DoSettingSchemaMode();
            }
            else if (Settings.AppMode == enumAppMode.scores)
            {
                DoScoreMode();
            }
            else if (Settings.AppMode == enumAppMode.publish)
            {
                DoPublishMode();
            }
            else if (Settings.AppMode == enumAppMode.migreer)
            {
                DoMigreer();
            }
            else if (Settings.AppMode == enumAppMode.pakin)
            {
                DoInpakkenFiles();
            }
            else if (Settings.AppMode == enumAppMode.pakuit)
            {
                DoUitpakkenFiles();
            }
            else if (Settings.AppMode == enumAppMode.documentatie)
            {
                DoCreateDocumentatie();
            }
            else if (Settings.AppMode == enumAppMode.scan)
            {
                DoScanMode();
            }
            else if (Settings.AppMode == enumAppMode.themafile)
            {
                DoThemaFile();
            }
            else if (Settings.AppMode == enumAppMode.scenariostart)
            {
                DoScenarioStart();
            }
            else if (Settings.AppMode == enumAppMode.scenawiz)
            {
                uriResult = enumStartupUri.scenawizard;
            }
            else if (Settings.AppMode == enumAppMode.versie)
            {
                // Do nothing
            }
            else
            {
                // mainwindow and none lead to the same window in GetStartupUri; only scenawizard
                // picks a different one.
                uriResult = enumStartupUri.mainwindow;
                if (Settings.AppMode == enumAppMode.testing)
                {
                    // The testing folder and an empty counter log are created before the config is
                    // read.
                    Testing.Init();
                }

                // DataDir is the folder of ConfigFilePad; ProcessConfigFilePad sets both together.
                PackReader.InitBaseDir(StartupPars.DataDir);
                XmlHelper.ReadConfig(StartupPars.ConfigFilePad, false, false);
            }

            return uriResult;
        }

        /// <summary>
        /// isSilent suppresses the error report, and a silent failure ends Kwis all the same.
        /// keepPrevResult is only passed on to ConfigChecker.
        /// </summary>
        private static void DoCheckMode(bool isSilent, bool keepPrevResult)
        {
            try
            {
                XmlElement configRoot = XmlHelper.GetRootNode(StartupPars.ConfigFilePad, false, true);
                PackReader.InitBaseDir(StartupPars.DataDir);

                ConfigChecker.CheckConfig(configRoot, isSilent, keepPrevResult);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                // ReportFout also requests shutdown, so each path out of this catch ends the
                // application.
                if (!isSilent)
                {
                    ReportFout(ex.Message);
                }
                else
                {
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Follows the same steps as check mode: load the config root, set the pack base directory,
        /// run the scan, then shut down. Any exception goes to ReportFout.
        /// </summary>
        public static void DoScanMode()
        {
            try
            {
                XmlElement configRoot = XmlHelper.GetRootNode(StartupPars.ConfigFilePad, false, true);
                PackReader.InitBaseDir(StartupPars.DataDir);

                ConfigScanner.ScanConfig(configRoot);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        /// <summary>
        /// The theme definition comes from settings.xml; BepaalPadConfigFile skips the config
        /// lookup for themafile.
        /// </summary>
        public static void DoThemaFile()
        {
            try
            {
                DefSettingThemaFile thema = Settings.ParsThemaFile;

                ThemaFileManager.Start(thema);

                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        /// <summary>
        /// scenariostart also skips the config lookup, so ConfigFilePad and DataDir are still empty
        /// when this runs.
        /// </summary>
        public static void DoScenarioStart()
        {
            try
            {
                ScenarioStarter.CreateScenario(null, false);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoPublishMode()
        {
            try
            {
                // Unlike check and scan, publish does not set the pack base directory before
                // reading the config.
                XmlElement configRoot = XmlHelper.GetRootNode(StartupPars.ConfigFilePad, false, true);
                Publish.Start(configRoot);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoMigreer()
        {
            try
            {
                Migrator.Start();
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoInpakkenFiles()
        {
            try
            {
                FilePacker.Start();
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoUitpakkenFiles()
        {
            try
            {
                FileUnPacker.Start();
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoCreateDocumentatie()
        {
            try
            {
                string filePad = DocumentCreator.CreateDocument();
                // Opens the created document with the default shell handler for its file type. A
                // failure to open it is reported the same way as a failure to create it.
                System.Diagnostics.Process.Start(filePad);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoConfigSchemaMode()
        {
            try
            {
                // The schema is built for the config file that BepaalPadConfigFile found.
                XmlHelper.MaakConfigSchema(ConfigFilePad);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        private static void DoSettingSchemaMode()
        {
            try
            {
                // settingschema skips the config lookup, so this step needs no config file.
                XmlHelper.MaakSettingSchema();
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ReportFout(ex.Message);
            }
        }

        /// <summary>
        /// There is no try block here, so an exception from MakeScoreLijst propagates out of Init
        /// instead of reaching ReportFout.
        /// </summary>
        private static void DoScoreMode()
        {
            XmlHelper.MaakScoreLijst(ConfigFilePad);
            Application.Current.Shutdown();
        }

        #region Config pad

        /// <summary>
        /// At most one of these three flags is set, in BepaalPadConfigFile's order: command line,
        /// then shortcut file, then the default Resources folder.
        /// </summary>
        public static bool IsConfigFromCommandLine { get; private set; }

        public static bool IsConfigFromShortCutFile { get; private set; }

        public static bool IsConfigFromDefaultLocation { get; private set; }

        #endregion Config pad

        public static string ExeDir { get; private set; }

        /// <summary>
        /// Falls back to ExeDir only while Settings is null, which is before Init reads
        /// settings.xml; after that it is whatever DefSettings.OutputDir holds.
        /// </summary>
        public static string OutPutDir
        {
            get
            {
                string uit = Settings != null ? Settings.OutputDir : ExeDir;
                return uit;
            }
        }

        public static bool OutputDirIsDefault { get { return Lib.IsGelijk(OutPutDir, ExeDir); } }

        public static string ConfigFilePad { get; private set; }

        /// <summary>
        /// The config schema is expected in the same folder as the config file.
        /// </summary>
        public static string SchemaFilePad
        {
            get
            {
                string pad = Path.Combine(Path.GetDirectoryName(ConfigFilePad), SchemaCreator.cConfigSchemaFileName);
                return pad;
            }
        }

        public static bool IsIngepakt { get { return PackReader.IsIngepakt(DataDir); } }

        /// <summary>
        /// The setter is public; it is normally set together with ConfigFilePad. While it is empty,
        /// TellerFuncsDir and DataDirPath give relative paths: for example, "TellerFuncs".
        /// </summary>
        public static string DataDir { get; set; }

        public static string TellerFuncsDir { get { return Path.Combine(DataDir, mcTellerFuncsDir); } }

        public static string ExeFilePad { get; private set; }

        public static string DataDirPath(string dirNaam)
        {
            return Path.Combine(DataDir, dirNaam);
        }

        /// <summary>
        /// Modes that need no config return early and leave ConfigFilePad empty. Otherwise the
        /// checks run in this order: the command-line path, the path inside Config.ShortCut.xml,
        /// then ExeDir\Resources. The first one that finds a config wins. If none succeeds, an
        /// exception is thrown, which stops Init.
        /// </summary>
        private static void BepaalPadConfigFile(string commandlinePad)
        {
            if (Settings.AppMode == enumAppMode.scenariostart ||
                Settings.AppMode == enumAppMode.documentatie ||
                Settings.AppMode == enumAppMode.settingschema ||
                Settings.AppMode == enumAppMode.themafile ||
                Settings.AppMode == enumAppMode.scenawiz)
            {
                return;
            }

            if (CheckPadForConfig(commandlinePad))
            {
                IsConfigFromCommandLine = true;
            }
            else if (ReadShortCutFile())
            {
                IsConfigFromShortCutFile = true;
            }
            else if (CheckPadForConfig(DefaultResourcesDir()))
            {
                IsConfigFromDefaultLocation = true;
            }
            else
            {
                // For geen no report is opened; only the exception stops Init.
                if (Settings.AppMode != enumAppMode.geen)
                {
                    // ReportFout requests shutdown but returns, so the exception below is still
                    // thrown.
                    ReportFout("Geen config file gevonden.");
                }

                string msg = "geen configfile gevonden.";
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns false when the shortcut file is missing. A shortcut file that cannot be loaded
        /// throws with its message, so startup stops rather than falling back to the Resources
        /// folder.
        /// </summary>
        private static bool ReadShortCutFile()
        {
            bool result = false;

            string shortCutFilePad = Path.Combine(ExeDir, mcConfigShortCut);
            if (ObraroFile.Exists(shortCutFilePad))
            {
                string pad = string.Empty;
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(shortCutFilePad);
                    // The whole text of the root element is the path, and it is checked exactly
                    // like a command-line path.
                    pad = doc.DocumentElement.InnerText;
                }
                catch (Exception ex)
                {
                    string msg = "Fout bij lezen Config.ShortCut.xml: \r\n" + ex.Message;
                    throw new Exception(msg);
                }

                result = CheckPadForConfig(pad);
            }

            return result;
        }

        /// <summary>
        /// pad may be a config file or a folder. An existing file with a .xml extension, matched
        /// case-insensitively, is taken directly. As a folder, Config.&lt;Qualifier&gt;.xml is
        /// preferred over Config.xml. An empty pad also checks ExeDir\Config.xml. For example, with
        /// Sur40 a folder Res holding both files yields Res\Config.Sur40.xml.
        /// </summary>
        public static bool CheckPadForConfig(string pad)
        {
            bool result = false;
            if (ObraroFile.Exists(pad) && Path.GetExtension(pad).ToUpper() == ".XML")
            {
                result = ProcessConfigFilePad(pad);
            }

            if (ObraroFile.Exists(Path.Combine(pad, ConfigFileNameQualified())))
            {
                ProcessConfigFilePad(Path.Combine(pad, StartupPars.ConfigFileNameQualified()));
                result = true;
            }
            else if (pad == string.Empty && File.Exists(Path.Combine(StartupPars.ExeDir, StartupPars.mcConfig)))
            {
                string configPad = Path.Combine(StartupPars.ExeDir, StartupPars.mcConfig);
                ProcessConfigFilePad(configPad);
                result = true;
            }
            else if (ObraroFile.Exists(Path.Combine(pad, StartupPars.mcConfig)))
            {
                ProcessConfigFilePad(Path.Combine(pad, StartupPars.mcConfig));
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Keeps ConfigFilePad and DataDir consistent, with DataDir as the config file's folder. It
        /// always returns true.
        /// </summary>
        private static bool ProcessConfigFilePad(string value)
        {
            ConfigFilePad = value;
            DataDir = Path.GetDirectoryName(value);
            return true;
        }

        /// <summary>
        /// With the Sur40 platform this gives "Config.Sur40.xml".
        /// </summary>
        private static string ConfigFileNameQualified()
        {
            string value = "Config." + StartupPars.Qualifier + ".xml";
            return value;
        }

        /// <summary>
        /// Computed the same way as ExeDir in the static constructor, giving ExeDir\Resources.
        /// </summary>
        private static string DefaultResourcesDir()
        {
            string cw = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;

            string folder = Path.GetDirectoryName(cw);
            return Path.Combine(folder, StartupPars.mcResourcesDir);
        }

        /// <summary>
        /// Writes AppMode and the message to a new temp file and opens it through
        /// Lib.OpenDocInNotePad. Any exception while doing so is swallowed; if Settings is still
        /// null, no report appears.
        /// </summary>
        public static void ReportFout(string msg)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("AppMode = " + StartupPars.Settings.AppMode.ToString());
                sb.AppendLine();
                sb.AppendLine(msg);

                string filePad = Path.GetTempFileName();
                File.WriteAllText(filePad, sb.ToString());
                Lib.OpenDocInNotePad(filePad);
            }
            #pragma warning disable S2486
            catch
            {
                // moet voor test mode niet crashen.
            }
            #pragma warning restore S2486
            // Shutdown is requested in every case, but the calling method keeps running after this
            // returns.
            Application.Current.Shutdown();
        }

        #region window type

        public static bool MainWindowIsSurface { get; private set; }

        public static bool MainWindowIsTopMost { get; private set; }

        public static bool MainWindowHasTitle { get; private set; }

        public static string Title { get; private set; }

        /// <summary>
        /// Default topmost reads MainWindowIsSurface, so the screen type is decided first. The
        /// window is never made topmost under VS. Example: Default/Default outside VS gives a WPF
        /// window that is topmost.
        /// </summary>
        private static void InitMainWindow(enumScreenType settingsMainWindowType, enumTopMostType settingsTopMost)
        {
            if (settingsMainWindowType == enumScreenType.Surface)
            {
                MainWindowIsSurface = true;
            }
            else if (settingsMainWindowType == enumScreenType.WPF)
            {
                MainWindowIsSurface = false;
            }
            else if (settingsMainWindowType == enumScreenType.Default)
            {
                MainWindowIsSurface = StartUp.IsSurfaceWindowMode;
            }

            if (settingsTopMost == enumTopMostType.Always)
            {
                MainWindowIsTopMost = !Lib.IsStartedFromVS;
            }
            else if (settingsTopMost == enumTopMostType.Never)
            {
                MainWindowIsTopMost = false;
            }
            else if (settingsTopMost == enumTopMostType.Default)
            {
                MainWindowIsTopMost = !Lib.IsStartedFromVS && !StartupPars.MainWindowIsSurface;
            }
            else
            {
                MainWindowIsTopMost = false;
            }
        }

        #endregion window type

        #region MouseEnabled type

        public static bool IsMouseEnabled { get; private set; }

        /// <summary>
        /// The settings value decides the result: Always gives true, Never gives false, Default
        /// gives true only under VS, and any other value gives true. So on a deployed machine,
        /// Default leaves StartUp.InitWindow with touch handlers only.
        /// </summary>
        private static void InitMouse(enumMouseEnabledType settingsMouseEnabledType)
        {
            if (Platform == enumPlatformType.Sur40)
            {
            }
            else
            {
                IsMouseEnabled = true;
            }

            if (settingsMouseEnabledType == enumMouseEnabledType.Always)
            {
                IsMouseEnabled = true;
            }
            else if (settingsMouseEnabledType == enumMouseEnabledType.Never)
            {
                IsMouseEnabled = false;
            }
            else if (settingsMouseEnabledType == enumMouseEnabledType.Default)
            {
                IsMouseEnabled = Lib.IsStartedFromVS;
            }
            else
            {
                IsMouseEnabled = true;
            }
        }

        #endregion MouseEnabled type

        #region Platform type

        public static string Qualifier { get; private set; }

        public static enumPlatformType Platform { get; private set; }

        /// <summary>
        /// For a platform other than these three, Qualifier is not set here and stays null, so
        /// ConfigFileNameQualified gives "Config..xml".
        /// </summary>
        private static void InitPlatform(enumPlatformType platform)
        {
            Platform = platform;

            if (platform == enumPlatformType.Smart)
            {
                StartupPars.Qualifier = StartupPars.SmartQualifier;
            }

            if (platform == enumPlatformType.Surface10)
            {
                StartupPars.Qualifier = StartupPars.Surface10Qualifier;
            }

            if (platform == enumPlatformType.Sur40)
            {
                StartupPars.Qualifier = StartupPars.Sur40Qualifier;
            }
        }

        #endregion Platform type

        #region RenderMode

        public static RenderMode RenderModeSetting { get; private set; }

        /// <summary>
        /// When this is true, StartUp.InitWindow leaves the process render mode unchanged.
        /// </summary>
        public static bool IsDefaultRenderMode
        { get { return StartupPars.RenderModeSetting == RenderMode.Default; } }

        private static void InitRenderMode(RenderMode value)
        {
            RenderModeSetting = value;
        }

        #endregion RenderMode

        public static string SettingsPad
        {
            get
            {
                return Path.Combine(ExeDir, SettingsFileName);
            }
        }

        /// <summary>
        /// Gives the settings file name with an .xsd extension, next to it; for example,
        /// ExeDir\settings.xsd.
        /// </summary>
        public static string SettingsSchemaPad
        {
            get
            {
                return Path.ChangeExtension(StartupPars.SettingsPad, ".xsd");
            }
        }

        /// <summary>
        /// True only after Init completes without throwing.
        /// </summary>
        public static bool InitSuccesvol { get; private set; }

        public static string FoutMelding { get; private set; }

        /// <summary>
        /// Empty until Init has loaded Settings.
        /// </summary>
        public static string StartHerhalingID
        {
            get
            {
                string result = string.Empty;
                if (Settings != null)
                {
                    result = Settings.StartHerhalingID;
                }

                return result;
            }
        }

        public static DefSettings Settings { get; private set; }

        /// <summary>
        /// Returns the parsed root when settings.xml loads. A missing file is replaced by a minimal
        /// default with AppMode geen, and that root is returned. If the write fails, a bare
        /// Settings element that is not attached to its document is returned. An existing file that
        /// cannot be parsed yields null and is not touched.
        /// </summary>
        public static XmlElement ReadOrCreateSettingsRoot()
        {
            XmlElement settingsRoot = GetSettingsRoot();

            if (settingsRoot == null && !ObraroFile.Exists(SettingsPad))
            {
                // bestand niet gevonden: maak defaults.
                try
                {
                    XmlDocument doc = new XmlDocument();
                    settingsRoot = doc.CreateElement("Settings");
                    doc.AppendChild(settingsRoot);

                    XmlElement startUpPars = doc.CreateElement("StartUpPars");
                    startUpPars.SetAttribute("AppMode", enumAppMode.geen.ToString());

                    settingsRoot.AppendChild(startUpPars);
                    Lib.WriteXml(SettingsPad, doc);
                }
                #pragma warning disable S2486
                catch
                {
                    XmlDocument doc = new XmlDocument();
                    settingsRoot = doc.CreateElement("Settings");
                    // nieuwe default definitie kan niet weggeschreven worden:
                    // als settings.xml bestaat, maar niet geschreven kan worden.
                }
                #pragma warning restore S2486
            }

            return settingsRoot;
        }

        /// <summary>
        /// Unlike ReadOrCreateSettingsRoot, this overwrites pad without checking it and also sets
        /// TopMostType to Never. It returns null when the write fails.
        /// </summary>
        public static XmlElement WriteNewSettings(string pad)
        {
            XmlElement result = null;
            // maak een volledig nieuwe settings met defaults en write.
            try
            {
                XmlDocument doc = new XmlDocument();
                result = doc.CreateElement("Settings");
                doc.AppendChild(result);

                XmlElement startUpPars = doc.CreateElement("StartUpPars");
                startUpPars.SetAttribute("AppMode", enumAppMode.geen.ToString());
                startUpPars.SetAttribute("TopMostType", enumTopMostType.Never.ToString());

                result.AppendChild(startUpPars);
                Lib.WriteXml(pad, doc);
            }
            #pragma warning disable S2486
            catch
            {
                result = null;
            }
            #pragma warning restore S2486
            return result;
        }

        /// <summary>
        /// Null when the file is missing or cannot be loaded.
        /// </summary>
        private static XmlElement GetSettingsRoot()
        {
            XmlElement result = null;
            if (ObraroFile.Exists(SettingsPad))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(SettingsPad);
                    result = doc.DocumentElement;
                }
                #pragma warning disable S2486
                catch
                {
                    result = null;
                    // settings.xml is corrupt.
                }
                #pragma warning restore S2486
            }

            return result;
        }

        /// <summary>
        /// The field size is set equal to the screen size. For example, 1920 by 1080 sets all four
        /// values; a zero or negative dimension leaves ScaleHelper unchanged.
        /// </summary>
        private static void InitScaleHelper(DefSettings settings)
        {
            if (settings != null)
            {
                double schermBreedte = settings.ScreenWidth;
                double schermHoogte = settings.ScreenHeight;
                if (schermBreedte > 0.0d && schermHoogte > 0.0d)
                {
                    ScaleHelper.SchermBreedte = schermBreedte;
                    ScaleHelper.SchermHoogte = schermHoogte;
                    ScaleHelper.VeldBreedte = schermBreedte;
                    ScaleHelper.VeldHoogte = schermHoogte;
                }
            }
        }

        /// <summary>
        /// Never writes a file. A missing, rootless or unreadable settings.xml falls back to
        /// DefSettings.Create(null). Schema information is stripped from the root before parsing.
        /// </summary>
        public static DefSettings ReadOrCreateSettings()
        {
            DefSettings result = null;
            string settingsPad = StartupPars.SettingsPad;
            if (ObraroFile.Exists(settingsPad))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(settingsPad);

                    if (doc.DocumentElement != null)
                    {
                        XmlElement root = XmlHelper.RemoveSchemaFromXml(doc.DocumentElement);
                        result = DefSettings.Create(root);
                    }
                    else
                    {
                        result = DefSettings.Create(null);
                    }
                }
                #pragma warning disable S2486
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    result = DefSettings.Create(null);
                    // settings.xml is corrupt: maak defaults.
                }
                #pragma warning restore S2486
            }
            else
            {
                result = DefSettings.Create(null);
            }

            return result;
        }
    }
}
