/*
 * Holds the startup parameters for the whole application as static state, and picks which one-shot
 * mode to run. The static constructor fills defaults, so the paths and platform values are usable
 * before Init. Init then runs in a fixed order: it reads settings.xml beside the exe, applies
 * screen, window and mouse options, takes the mode, difficulty, output folder and config path from
 * the command line, and then looks for the config file. EvalApplicationMode either runs a tool
 * mode that ends with a shutdown or reads the config for a normal run. Errors in the tool modes go
 * through ReportFout, which shows the message in Notepad and shuts the application down.
 */
using Microsoft.Surface.Presentation;
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Schema;

namespace Obraro
{
  public static class StartupPars
  {
    private const string SmartQualifier = "Smart";
    private const string Surface10Qualifier = "Surface";
    private const string Sur40Qualifier = "Sur40";

    public const string mcConfig = "Config.xml";
    public const string mcConfigShortCut = "Config.ShortCut.xml";
    public const string mcResourcesDir = "Resources";
    public const string mcTellerFuncsDir = "TellerFuncs";
    public static string SettingsFileName;

    /// <summary>
    /// These defaults hold until Init replaces them; window and mouse options start from their
    /// Default rules here and are applied again once the settings are read.
    /// </summary>
    static StartupPars()
    {
      StartupPars.SettingsFileName = "settings.xml";
      string localPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
      StartupPars.ExeDir = Path.GetDirectoryName(localPath);
      StartupPars.ExeFilePad = localPath;
      StartupPars.ConfigFilePad = string.Empty;
      StartupPars.DataDir = string.Empty;
      StartupPars.IsConfigFromCommandLine = false;
      StartupPars.IsConfigFromShortCutFile = false;
      StartupPars.IsConfigFromDefaultLocation = false;
      StartupPars.Moeilijkheidsgraad = 0;
      // StartUp.PlatForm is fixed at Sur40, so Qualifier starts as "Sur40" and the qualified
      // config name is Config.Sur40.xml.
      StartupPars.InitPlatform(StartUp.PlatForm);
      StartupPars.InitMainWindow(enumScreenType.Default, enumTopMostType.Default);
      StartupPars.InitMouse(enumMouseEnabledType.Default);
      StartupPars.InitSuccesvol = false;
      StartupPars.FoutMelding = string.Empty;
    }

    public static void Init(string[] commandLineArgs)
    {
      // Settings must be read first: the next steps read its screen, top-most and mouse options,
      // and ProcessArguments writes AppMode and the output folder into it.
      StartupPars.Settings = StartupPars.ReadOrCreateSettings();
      StartupPars.InitScaleHelper(StartupPars.Settings);
      StartupPars.InitMainWindow(Settings.ScreenType, Settings.TopMostType);
      StartupPars.InitMouse(Settings.MouseEnabledType);
      // Arguments are processed before the config search because the AppMode they set decides
      // whether BepaalPadConfigFile looks for a config at all.
      string commandlinePad = StartupPars.ProcessArguments(commandLineArgs);
      StartupPars.BepaalPadConfigFile(commandlinePad);
      // When the config file cannot be found, BepaalPadConfigFile throws, so neither this call nor
      // any later step runs and InitSuccesvol stays false.
      StartupPars.EvalApplicationMode();
      // Fonts and title come from the config that has just been read, so these lines need the
      // normal-run branch of EvalApplicationMode to have loaded it.
      FontLoader.Init(XmlHelper.ConfigRoot);
      StartupPars.MainWindowHasTitle = !XmlHelper.GetTitelBalkIsOnzichtbaar();
      StartupPars.Title = XmlHelper.GetTitel();
      InitSuccesvol = true;
    }

    public static bool InitSuccesvol { get; private set; }

    public static string FoutMelding { get; private set; }

    public static int Moeilijkheidsgraad { get; private set; }

    /// <summary>
    /// Checks each argument in turn: first as an integer difficulty, then as an app mode name, then
    /// as an existing folder for output. If it is none of these, it is kept only if it ends in
    /// .xml. Only the first .xml argument is returned, and a later mode or number overwrites an
    /// earlier one. For example, "check 3 game.xml other.xml" sets mode check, difficulty 3 and
    /// returns "game.xml".
    /// </summary>
    private static string ProcessArguments(string[] commandLineArgs)
    {
      // Empty means no .xml argument was seen; both the return value and the first-wins check on
      // .xml names rely on this.
      string commandlinePad = string.Empty;
      int result = 0;
      foreach (string commandLineArg in commandLineArgs)
      {
        // A number is a difficulty: the enum lookup would take it as an app mode.
        enumAppMode enumValueFromString = Lib.GetEnumValueFromString<enumAppMode>(commandLineArg, enumAppMode.geen);
        if (int.TryParse(commandLineArg, out result))
        {
          StartupPars.Moeilijkheidsgraad = result;
        }
        else if (enumValueFromString != enumAppMode.geen)
        {
          StartupPars.Settings.AppMode = enumValueFromString;
        }
        else if (StartupPars.IsBestaandeDirectory(commandLineArg))
        {
          StartupPars.Settings.SetOutputDir(commandLineArg);
        }
        else
        {
          if (commandLineArg.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && commandlinePad == string.Empty)
            commandlinePad = commandLineArg;
        }
      }

      return commandlinePad;
    }

    /// <summary>
    /// Builds a path resolved against ExeDir and tests whether that folder exists.
    /// </summary>
    private static bool IsBestaandeDirectory(string value)
    {
      // A relative name such as "out" becomes ExeDir\out, so the test does not depend on the
      // current working directory.
      string path = value;
      if (!Path.IsPathRooted(path))
        path = Path.Combine(StartupPars.ExeDir, value);
      return Directory.Exists(path);
    }

    /// <summary>
    /// The flags are tested in this order and only the first true one runs. For example, if the
    /// version flag and the check mode are both set, only the version text is shown. If none is
    /// set, the config is read for a normal run.
    /// </summary>
    private static void EvalApplicationMode()
    {
      if (Settings.IsVersieOutput)
      {
        StartupPars.DoVersieMode();
      }
      else if (Settings.AppMode == enumAppMode.check)
      {
        StartupPars.DoCheckMode(false, false);
      }
      else if (Settings.AppMode == enumAppMode.silentcheck)
      {
        StartupPars.DoCheckMode(true, true);
      }
      else if (Settings.IsSchemaOutput)
      {
        StartupPars.DoConfigSchemaMode();
      }
      else if (Settings.IsSettingSchemaOutput)
      {
        StartupPars.DoSettingSchemaMode();
      }
      else if (Settings.IsScoreOutput)
      {
        StartupPars.DoScoreMode();
      }
      else if (Settings.IsPublishMode)
      {
        StartupPars.DoPublishMode();
      }
      else if (Settings.IsCreateStart)
      {
        StartupPars.DoCreateStartMode();
      }
      else if (Settings.IsCreateFilePack)
      {
        StartupPars.DoCreateFilePack();
      }
      else if (Settings.IsUpackFiles)
      {
        StartupPars.DoUitpakkenFiles();
      }
      else if (Settings.IsDocumentatieMode)
      {
        StartupPars.DoCreateDocumentatie();
      }
      else if (Settings.IsScanMode)
      {
        StartupPars.DoScanMode();
      }
      else if (Settings.IsScenarioStartMode)
      {
        StartupPars.DoScenarioStart();
      }
      else if (Settings.IsVerrijkerFilesOutput)
      {
        StartupPars.DoCreateVerrijkerSchema();
      }
      else
      {
        // Testing.Init runs before the config is read, so its folder and its emptied teller log
        // already exist when the first level starts.
        if (Settings.AppMode == enumAppMode.testing)
          Testing.Init();
        PackReader.InitBaseDir(StartupPars.DataDir);
        XmlHelper.ReadConfig(StartupPars.ConfigFilePad, false, false);
      }

    }

    private static void DoVersieMode()
    {
      // Shows the version text in Notepad and then shuts the application down, even when the text
      // could not be shown.
      StartupPars.OpenVersieDocument("Versie.txt");
      Application.Current.Shutdown();
    }

    /// <summary>
    /// Plain check mode passes false for both flags; silentcheck passes true for both.
    /// </summary>
    private static void DoCheckMode(bool isSilent, bool keepPrevResult)
    {
      try
      {
        XmlElement rootNode = XmlHelper.GetRootNode(StartupPars.ConfigFilePad, false, true);
        PackReader.InitBaseDir(StartupPars.DataDir);
        ConfigChecker.CheckConfig(rootNode, isSilent, keepPrevResult);
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        // In silent mode nothing is reported, and the application shuts down all the same.
        string message = ex.Message;
        // A failure reports the message through ReportFout, which also shuts the application down.
        if (!isSilent)
          StartupPars.ReportFout(message);
        else
          Application.Current.Shutdown();

      }
    }

    /// <summary>
    /// Scans the config found at startup against the data folder, then shuts down; errors go to
    /// ReportFout.
    /// </summary>
    public static void DoScanMode()
    {
      try
      {
        XmlElement rootNode = XmlHelper.GetRootNode(StartupPars.ConfigFilePad, false, true);
        PackReader.InitBaseDir(StartupPars.DataDir);
        ConfigScanner.ScanConfig(rootNode);
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    public static void DoScenarioStart()
    {
      try
      {
        // BepaalPadConfigFile skips scenariostart mode, so this runs without a ConfigFilePad being
        // set.
        ScenarioStarter.CreateScenario();
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoPublishMode()
    {
      try
      {
        XmlElement rootNode = XmlHelper.GetRootNode(StartupPars.ConfigFilePad, false, true);
        Publish.Start(rootNode);
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoCreateStartMode()
    {
      try
      {
        Migrator.Start();
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoCreateFilePack()
    {
      try
      {
        FilePacker.Start();
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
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
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoCreateDocumentatie()
    {
      try
      {
        // The document that is created is opened with the shell's default program for its file
        // type.
        string filePad = DocumentCreator.CreateDocument();
        System.Diagnostics.Process.Start(filePad);
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoConfigSchemaMode()
    {
      try
      {
        // The config schema is built from the config path found at startup; the settings schema
        // below needs no config.
        XmlHelper.MaakConfigSchema(StartupPars.ConfigFilePad);
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoSettingSchemaMode()
    {
      try
      {
        XmlHelper.MaakSettingSchema();
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoCreateVerrijkerSchema()
    {
      try
      {
        VerrijkerHelper.MaakVerrijkerFiles();
        Application.Current.Shutdown();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        StartupPars.ReportFout(message);
      }
    }

    private static void DoScoreMode()
    {
      // Unlike the other tool modes, this one has no catch, so an exception here goes back up to
      // Init.
      XmlHelper.MaakScoreLijst(StartupPars.ConfigFilePad);
      Application.Current.Shutdown();
    }

    /// <summary>
    /// The file name is looked up as an embedded resource under the "Obraro." prefix. It is copied
    /// to the temp folder and opened in Notepad, and any failure is ignored.
    /// </summary>
    private static void OpenVersieDocument(string filePad)
    {
      try
      {
        Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Obraro." + filePad);
        string versieTekst = new StreamReader(manifestResourceStream).ReadToEnd();
        // The file always has the same name in the temp folder, so each run overwrites the
        // previous copy.
        string tempPad = Path.Combine(Path.GetTempPath(), "Versie.txt");
        File.WriteAllText(tempPad, versieTekst);
        System.Diagnostics.Process.Start("notepad.exe", tempPad);
      }
      catch (Exception ex)
      {
        string message = ex.Message;
      }
    }

    public static bool IsConfigFromCommandLine { get; private set; }

    public static bool IsConfigFromShortCutFile { get; private set; }

    public static bool IsConfigFromDefaultLocation { get; private set; }

    public static string ExeDir { get; private set; }

    /// <summary>
    /// Before Init reads the settings, output goes to the exe folder; after that it follows
    /// Settings.OutputDir, which an argument naming an existing folder can set.
    /// </summary>
    public static string OutPutDir
    {
      get
      {
        string str;
        if (Settings != null)
          str = Settings.OutputDir;
        else
          str = ExeDir;
        return str;
      }
    }

    public static string ConfigFilePad { get; private set; }

    /// <summary>
    /// The schema is placed next to whichever config file was found, so it depends on
    /// BepaalPadConfigFile having set ConfigFilePad.
    /// </summary>
    public static string SchemaFilePad
    {
      get
      {
        return Path.Combine(Path.GetDirectoryName(ConfigFilePad), SchemaCreator.cConfigSchemaFileName);
      }
    }

    public static bool IsIngepakt { get { return PackReader.IsIngepakt(DataDir); } }
    /// <summary>
    /// Set together with ConfigFilePad to the config file's folder; the data folders and the
    /// packed-file check are relative to it.
    /// </summary>
    public static string DataDir { get; set; }

    public static string TellerFuncsDir
    {
      get
      {
        return Path.Combine(DataDir, StartupPars.mcTellerFuncsDir);
      }
    }

    public static string ExeFilePad { get; private set; }

    public static string DataDirPath(string dirNaam)
    {
      return Path.Combine(StartupPars.DataDir, dirNaam);
    }

    /// <summary>
    /// The config is searched for in order: the command-line path, then the path named in
    /// Config.ShortCut.xml, then the Resources folder beside the exe. The first one found fixes
    /// ConfigFilePad and DataDir and sets the matching IsConfigFrom flag.
    /// </summary>
    private static void BepaalPadConfigFile(string commandlinePad)
    {
      // These three modes need no config, so ConfigFilePad and DataDir keep their empty defaults.
      if (Settings.AppMode == enumAppMode.scenariostart || Settings.AppMode == enumAppMode.documentatie || Settings.AppMode == enumAppMode.settingschema)
        return;
      if (StartupPars.CheckPadForConfig(commandlinePad))
      {
        StartupPars.IsConfigFromCommandLine = true;
      }
      else
      {
        if (StartupPars.ReadShortCutFile())
        {
          StartupPars.IsConfigFromShortCutFile = true;
        }
        else
        {
          if (StartupPars.CheckPadForConfig(StartupPars.DefaultResourcesDir()))
          {
            StartupPars.IsConfigFromDefaultLocation = true;
          }
          else
          {
            // An error is shown only when a mode was asked for. ReportFout shuts down, and the
            // exception is still thrown, so Init stops here in either case.
            if (Settings.AppMode != enumAppMode.geen)
              StartupPars.ReportFout("Geen config file gevonden.");
            
            string melding = "geen configfile gevonden.";
            throw new Exception(melding);
          }
        }
      }
    }

    /// <summary>
    /// The shortcut file is read as XML and the text of its root element is used as the path. That
    /// path goes through CheckPadForConfig, so it may name a config file or a folder. If the file
    /// is missing or the path leads nowhere, the result is false; if the file cannot be parsed, an
    /// exception is thrown.
    /// </summary>
    private static bool ReadShortCutFile()
    {
      bool gevonden = false;
      string shortCutPad = Path.Combine(StartupPars.ExeDir, StartupPars.mcConfigShortCut);
      if (ObraroFile.Exists(shortCutPad))
      {
        string innerText = string.Empty;
        try
        {
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.Load(shortCutPad);
          innerText = xmlDocument.DocumentElement.InnerText;
        }
        catch (Exception ex)
        {
          string melding = "Fout bij lezen Config.ShortCut.xml: \r\n" + ex.Message;
          throw new Exception(melding);
        }
        gevonden = StartupPars.CheckPadForConfig(innerText);
      }
      return gevonden;
    }

    /// <summary>
    /// The path may be a config file or a folder. In a folder, the platform file Config.Sur40.xml
    /// is chosen before Config.xml. For example, if a folder holds both, the qualified file is
    /// taken and the else branch is skipped. An empty path falls back to Config.xml beside the exe.
    /// </summary>
    private static bool CheckPadForConfig(string pad)
    {
      bool gevonden = false;
      // A directly named file must have the .xml extension; the comparison ignores case, so
      // "GAME.XML" is accepted as well.
      if (ObraroFile.Exists(pad) && Path.GetExtension(pad).ToUpper() == ".XML")
        gevonden = StartupPars.ProcessConfigFilePad(pad);
      if (ObraroFile.Exists(Path.Combine(pad, StartupPars.ConfigFileNameQualified())))
      {
        StartupPars.ProcessConfigFilePad(Path.Combine(pad, StartupPars.ConfigFileNameQualified()));
        gevonden = true;
      }
      else
      {
        if (pad == string.Empty && File.Exists(Path.Combine(StartupPars.ExeDir, StartupPars.mcConfig)))
        {
          string exeConfigPad = Path.Combine(StartupPars.ExeDir, StartupPars.mcConfig);
          StartupPars.ProcessConfigFilePad(exeConfigPad);
          gevonden = true;
        }
        else if (ObraroFile.Exists(Path.Combine(pad, StartupPars.mcConfig)))
        {
          StartupPars.ProcessConfigFilePad(Path.Combine(pad, StartupPars.mcConfig));
          gevonden = true;
        }
      }
      return gevonden;
    }

    private static bool ProcessConfigFilePad(string value)
    {
      // DataDir is the config file's folder; for C:\Data\Config.xml it becomes C:\Data. This
      // always returns true, so callers can use it as a found flag.
      StartupPars.ConfigFilePad = value;
      StartupPars.DataDir = Path.GetDirectoryName(value);
      return true;
    }

    /// <summary>
    /// With the Sur40 qualifier this gives "Config.Sur40.xml".
    /// </summary>
    private static string ConfigFileNameQualified()
    {
      return "Config." + StartupPars.Qualifier + ".xml";
    }

    private static string DefaultResourcesDir()
    {
      // The same exe folder as ExeDir, worked out again here from the assembly location.
      string localPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
      string directoryName = Path.GetDirectoryName(localPath);
      return Path.Combine(directoryName, StartupPars.mcResourcesDir);
    }

    /// <summary>
    /// The AppMode and the message are written to a new temp file and opened in Notepad through
    /// Lib. Any failure, including Settings still being null, is ignored, and the application is
    /// always shut down.
    /// </summary>
    public static void ReportFout(string msg)
    {
      try
      {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("AppMode = " + StartupPars.Settings.AppMode.ToString());
        stringBuilder.AppendLine();
        stringBuilder.AppendLine(msg);
        string path = Path.GetTempFileName();
        File.WriteAllText(path, stringBuilder.ToString());
        Lib.OpenDocInNotePad(path);

      }
      catch
      {
      }
      Application.Current.Shutdown();
    }

    public static bool MainWindowIsSurface { get; private set; }

    public static bool MainWindowIsTopMost { get; private set; }

    public static bool MainWindowHasTitle { get; private set; }

    public static string Title { get; private set; }

    /// <summary>
    /// The Default screen type follows SurfaceEnvironment availability. The Default top-most rule
    /// is "not under Visual Studio and not a Surface window". For example, a WPF window started
    /// outside Visual Studio is top-most, and a Surface window is not. Always is still false under
    /// Visual Studio.
    /// </summary>
    private static void InitMainWindow(enumScreenType settingsMainWindowType, enumTopMostType settingsTopMost)
    {
  
      if (settingsMainWindowType == enumScreenType.Surface)
        StartupPars.MainWindowIsSurface = true;
      else if (settingsMainWindowType == enumScreenType.WPF)
        StartupPars.MainWindowIsSurface = false;
      else if (settingsMainWindowType == enumScreenType.Default)
        StartupPars.MainWindowIsSurface = StartUp.IsSurfaceWindowMode;
      if (settingsTopMost == enumTopMostType.Always)
        StartupPars.MainWindowIsTopMost = !Lib.IsStartedFromVS;
      else if (settingsTopMost == enumTopMostType.Never)
        StartupPars.MainWindowIsTopMost = false;
      else if (settingsTopMost == enumTopMostType.Default)
        StartupPars.MainWindowIsTopMost = !Lib.IsStartedFromVS && !StartupPars.MainWindowIsSurface;
      else
        StartupPars.MainWindowIsTopMost = false;
    }

    public static bool IsMouseEnabled { get; private set; }

    /// <summary>
    /// After this method, Always gives true, Never gives false, Default gives true only when
    /// started from Visual Studio, and any other value gives true.
    /// </summary>
    private static void InitMouse(enumMouseEnabledType settingsMouseEnabledType)
    {
      if (StartupPars.Platform != enumPlatformType.Sur40)
        StartupPars.IsMouseEnabled = true;
      if (settingsMouseEnabledType == enumMouseEnabledType.Always)
        StartupPars.IsMouseEnabled = true;
      else if (settingsMouseEnabledType == enumMouseEnabledType.Never)
        StartupPars.IsMouseEnabled = false;
      else if (settingsMouseEnabledType == enumMouseEnabledType.Default)
        StartupPars.IsMouseEnabled = Lib.IsStartedFromVS;
      else
        StartupPars.IsMouseEnabled = true;
    }

    public static string Qualifier { get; private set; }

    public static enumPlatformType Platform { get; private set; }

    /// <summary>
    /// Only these three platforms set a qualifier; any other value leaves Qualifier as it was.
    /// </summary>
    private static void InitPlatform(enumPlatformType platform)
    {
      StartupPars.Platform = platform;
      if (platform == enumPlatformType.Smart)
        StartupPars.Qualifier = "Smart";
      else if (platform == enumPlatformType.Surface10)
        StartupPars.Qualifier = "Surface";
      else if (platform == enumPlatformType.Sur40)
        StartupPars.Qualifier = "Sur40";
    }

    /// <summary>
    /// settings.xml always sits beside the exe, so the settings do not depend on which config was
    /// found.
    /// </summary>
    public static string SettingsPad
    {
      get
      {
        return Path.Combine(StartupPars.ExeDir, StartupPars.SettingsFileName);
      }
    }

    public static string SettingsSchemaPad
    {
      get
      {
        // Gives settings.xsd beside settings.xml.
        return Path.ChangeExtension(StartupPars.SettingsPad, ".xsd");
      }
    }

    public static string StartHerhalingID
    {
      get
      {
        // Empty until settings have been read.
        string str = string.Empty;
        if (StartupPars.Settings != null)
          str = StartupPars.Settings.StartHerhalingID;
        return str;
      }
    }

    public static DefSettings Settings { get; private set; }

    /// <summary>
    /// Only a missing settings file is created: it gets a Settings root with one StartUpPars
    /// element whose AppMode is geen. If the file exists but cannot be parsed, the result is null.
    /// If the write fails, an in-memory Settings element with no children is returned.
    /// </summary>
    public static XmlElement ReadOrCreateSettingsRoot()
    {
      XmlElement settingsRoot = StartupPars.GetSettingsRoot();
      if (settingsRoot == null && !ObraroFile.Exists(StartupPars.SettingsPad))
      {
        try
        {
          XmlDocument xmlDocument = new XmlDocument();
          settingsRoot = xmlDocument.CreateElement("Settings");
          xmlDocument.AppendChild(settingsRoot);
          XmlElement element = xmlDocument.CreateElement("StartUpPars");
          element.SetAttribute("AppMode", enumAppMode.geen.ToString());
          settingsRoot.AppendChild(element);
          Lib.WriteXml(StartupPars.SettingsPad, xmlDocument);
        }
        catch
        {
          XmlDocument xmlDocument = new XmlDocument();
          settingsRoot = xmlDocument.CreateElement("Settings");
        }
      }
      return settingsRoot;
    }

    /// <summary>
    /// Writes the same minimal settings skeleton to the given path and returns its root. The result
    /// is null if building or writing fails.
    /// </summary>
    public static XmlElement WriteNewSettings(string pad)
    {
      XmlElement xmlElement = null;
      try
      {
        XmlDocument xmlDocument = new XmlDocument();
        xmlElement = xmlDocument.CreateElement("Settings");
        xmlDocument.AppendChild(xmlElement);
        XmlElement element = xmlDocument.CreateElement("StartUpPars");
        element.SetAttribute("AppMode", enumAppMode.geen.ToString());
        xmlElement.AppendChild(element);
        Lib.WriteXml(pad, xmlDocument);
      }
      catch
      {
        xmlElement = null;
      }
      return xmlElement;
    }

    /// <summary>
    /// Null when the file is missing or cannot be parsed as XML.
    /// </summary>
    private static XmlElement GetSettingsRoot()
    {
      XmlElement documentElement = null;
      if (ObraroFile.Exists(StartupPars.SettingsPad))
      {
        try
        {
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.Load(StartupPars.SettingsPad);
          documentElement = xmlDocument.DocumentElement;
        }
        catch
        {
          documentElement = null;
        }
      }
      return documentElement;
    }

    /// <summary>
    /// Both sizes must be above zero; otherwise, for instance when a size is 0, ScaleHelper keeps
    /// its values. The play field is given the same size as the screen.
    /// </summary>
    private static void InitScaleHelper(DefSettings settings)
    {
      if (settings == null)
        return;
      double screenWidth = settings.ScreenWidth;
      double screenHeight = settings.ScreenHeight;
      if (!(screenWidth > 0.0) || !(screenHeight > 0.0))
        return;
      ScaleHelper.SchermBreedte = screenWidth;
      ScaleHelper.SchermHoogte = screenHeight;
      ScaleHelper.VeldBreedte = screenWidth;
      ScaleHelper.VeldHoogte = screenHeight;
    }

    /// <summary>
    /// A missing file, an empty document or any load or parse error all fall back to
    /// DefSettings.Create(null), so a broken settings.xml does not stop startup here.
    /// </summary>
    public static DefSettings ReadOrCreateSettings()
    {
      DefSettings defSettings = null;
      string pad = StartupPars.SettingsPad;
      if (ObraroFile.Exists(pad))
      {
        try
        {
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.Load(pad);
          if (xmlDocument.DocumentElement != null)
          {
            // The root is passed through RemoveSchemaFromXml before DefSettings is built from it.
            XmlElement node = XmlHelper.RemoveSchemaFromXml(xmlDocument.DocumentElement);
            defSettings = DefSettings.Create(node);
          }
          else
            defSettings = DefSettings.Create(null);
        }
        catch (Exception ex)
        {
          string message = ex.Message;
          defSettings = DefSettings.Create(null);
        }
      }
      else
        defSettings = DefSettings.Create(null);
      return defSettings;
    }
  }
}
