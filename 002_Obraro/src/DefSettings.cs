/*
 * Builds the application's startup settings from a settings XML document and can write part of
 * them back. Create starts from defaults taken from the screen size and fixed choices, then reads
 * the standard attributes from the root element. It scans the root's children, reads the first
 * StartUpPars, ScenarioStart or ThemaFile child it meets, and then stops. SetOutputDir resolves a
 * configured output path against the exe directory; the ScenarioStart and ThemaFile settings
 * objects also call it, so the last resolved path wins. AppMode comes from the mode flags, from an
 * explicit AppMode attribute, or from a ScenarioStart or ThemaFile node.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Xml;

namespace Obraro
{
  public class DefSettings : DefBase
  {
    /// <summary>
    /// The constant values below are the XML element and attribute names; the attributes on them
    /// describe each one for the schema and documentation.
    /// </summary>
    [Nd("", "Settings root.", enumKardinaliteit.EenOfMeer, XmlType = enumXmlType.Settings, IsRoot = true)]
    public const string ndSettingsRoot = "Settings";

    [AttStd("ndSettingsRoot", "Hulp attribuut voor scenario-wizard: laatst gekozen bron directory voor creeren thema-file.", enumAttType.String)]
    public const string attLastThemaFileInputDir = "LastThemaFileInputDir";

    [AttStd("ndSettingsRoot", "Hulp attribuut voor scenario-wizard: laatst gekozen bron directory voor uitpakken thema-file.", enumAttType.String)]
    public const string attLastThemaFileOutputDir = "LastThemaFileOutputkDir";

    [Nd("ndSettingsRoot", "Parameters bij startup.", enumKardinaliteit.EenOfMeer, XmlType = enumXmlType.Settings)]
    public const string ndStartUpPars = "StartUpPars";

    [AttStd("ndStartUpPars", "Output directory. Let op: mag absolute zijn, maar ook relatief t.o.v. de exe. Voorwaarde is wel deze MOET bestaan. Anders wordt de exe-dir gebruikt.",
      enumAttType.String)]
    public const string attOutputDir = "OutPutDir";

    [AttStd("ndStartUpPars", "Definitie van de (beeld)schermbreedte. Default is de werkelijke waarde.",
      enumAttType.Double)]
    public const string attScreenWidth = "ScreenWidth";

    [AttStd("ndStartUpPars", "Definitie van de (beeld)schermhoogte. Default is de werkelijke waarde.",
      enumAttType.Double)]
    public const string attScreenHeight = "ScreenHeight";

    [AttStd("ndStartUpPars", "ID van de herhaling waar de applicatie moet starten. Bij een leeg of niet bestaand ID start applicatie bij level van de 1e herhaling.",
      enumAttType.String)]
    public const string attStartHerhalingID = "StartHerhalingID";

    [AttStd("ndStartUpPars", "String die aangeeft welk window gestart wordt.", enumAttType.String, Opties = new string[] { "Default", "Surface", "WPF" })]
    public const string attScreenType = "ScreenType";

    [AttStd("ndStartUpPars", "String die aangeeft of het window TopMost is.", enumAttType.String, Opties = new string[] { "Default", "Never", "Always" })]
    public const string attTopMostType = "TopMostType";

    [AttStd("ndStartUpPars", "String die aangeeft of de muise gebruikt wordt.", enumAttType.String, Opties = new string[] { "Default", "Never", "Always" })]
    public const string attMouseEnabledType = "MouseEnabledType";

    [AttStd("ndStartUpPars", "String die aangeeft welke rendermode gebruikt wordt.", enumAttType.String, Opties = new string[] { "Default", "SoftwareOnly" })]
    public const string attRenderMode = "RenderMode";

    [AttStd("ndStartUpPars", "Hiermee wordt de opstartmodus gedefinieerd.", enumAttType.String,
      Opties = new[] { "geen", "testing", "check", "silentcheck", "schema", "settingschema", "documentatie", "migreer", "pakin", "pakuit", "scan", "scenawiz" },
      OptiesUitleg = new[] { "Default opstartmode.", "Opstartmode voor debug-doeleinden in Visual Studio.", "Opstartmode die geautomatiseerde check op config.xml uitvoert.", "Opstartmode die een stille (geen UI) check op de config.xml uitvoert.", "Opstartmode die een nieuw schema creeert en deze toevoegt aan de config.xml.", "Opstartmode die een nieuw schema voor de settingsfile creeert.", "Opstartmode die een html-file met documentatie over vullen van de config.xml genereert.", "Opstartmode die een geautomatiseerde migratie van de config (en vulling) start.", "Opstartmode voor het inpakken van de vulling.", "Opstartmode voor het uitpakken van een ingepakte vulling.", "Opstartmode voor een scan voor de verticaalstand.", "Opstartmode voor de scenario wizard." })]
    public const string attAppMode = "AppMode";

    /// <summary>
    /// These flag names carry no schema attribute, yet ReadStandardParameters still reads them as
    /// booleans that select an AppMode.
    /// </summary>
    public const string attIsTesting = "IsTesting";
    public const string attIsSchemaOutput = "IsSchemaOutput";
    public const string attIsSettingSchemaOutput = "IsSettingSchemaOutput";
    public const string attIsVersieOutput = "IsVersieOutput";
    public const string attIsChecking = "IsChecking";
    public const string attIsScoreOutput = "IsScoreOutput";

    public string OutputDir { get; private set; }
    public double ScreenWidth { get; private set; }
    public double ScreenHeight { get; private set; }
    public string StartHerhalingID { get; private set; }

    /// <summary>
    /// Raw text of the screen size attributes, empty when absent, kept next to the parsed values.
    /// </summary>
    public string ScreenWidthText { get; private set; }
    public string ScreenHeightText { get; private set; }

    public enumScreenType ScreenType { get; private set; }
    public enumTopMostType TopMostType { get; private set; }
    public enumMouseEnabledType MouseEnabledType { get; private set; }

    public RenderMode RenderModeSetting { get; private set; }
    public enumAppMode AppMode { get; set; }

    public DefSettingScenarioStart ParsScenarioStart { get; set; }

    public DefSettingThemaFile ParsThemaFile { get; set; }

    /// <summary>
    /// Private, so instances come from Create; the values set here are the fallbacks
    /// ReadStandardParameters uses when an attribute is absent.
    /// </summary>
    private DefSettings()
    {
      // Screen size defaults to ScaleHelper's current values, which start as the primary screen
      // size.
      ScreenWidth = ScaleHelper.SchermBreedte;
      ScreenHeight = ScaleHelper.SchermHoogte;

      ScreenType = enumScreenType.WPF;
      TopMostType = enumTopMostType.Always;
      MouseEnabledType = enumMouseEnabledType.Always;
      RenderModeSetting = RenderMode.Default;

      StartHerhalingID = string.Empty;

      SetOutputDir(StartupPars.ExeDir);
    }

    /// <summary>
    /// Sets OutputDir in every case and returns false only when a non-empty path is given and the
    /// resolved directory does not exist.
    /// </summary>
    public bool SetOutputDir(string pad)
    {
      var geldigheid = true;
      var defaultOutputDir = StartupPars.ExeDir;

      // Null or empty means the exe directory, and counts as valid.
      if (string.IsNullOrEmpty(pad))
        OutputDir = defaultOutputDir;
      else
      {
        if (System.IO.Path.IsPathRooted(pad))
        {
          if (System.IO.Directory.Exists(pad))
            OutputDir = pad;
          else
          {
            OutputDir = defaultOutputDir;
            geldigheid = false;
          }
        }
        else
        {
          // Relative paths are taken from the exe directory and must exist there; for example,
          // "out" with exe directory C:\app becomes C:\app\out.
          pad = System.IO.Path.Combine(defaultOutputDir, pad);

          if (System.IO.Directory.Exists(pad))
            OutputDir = pad;
          else
          {
            OutputDir = defaultOutputDir;
            geldigheid = false;
          }
        }
      }

      return geldigheid;
    }

    /// <summary>
    /// Writes a new document with a Settings root holding one StartUpPars element. It contains only
    /// the app mode, the optional screen size and the display choices, not the output directory or
    /// start ID.
    /// </summary>
    public XmlDocument Export(bool skipScreenDimensions)
    {
      var xd = new XmlDocument();
      var node = xd.CreateElement(ndSettingsRoot);

      var nSts = xd.CreateElement(ndStartUpPars);

      nSts.SetAttribute(attAppMode, AppMode.ToString());

      if (!skipScreenDimensions)
      {
        nSts.SetAttribute(attScreenWidth, ScreenWidth.ToString());
        nSts.SetAttribute(attScreenHeight, ScreenHeight.ToString());
      }

      nSts.SetAttribute(attScreenType, ScreenType.ToString());
      nSts.SetAttribute(attTopMostType, TopMostType.ToString());
      nSts.SetAttribute(attMouseEnabledType, MouseEnabledType.ToString());
      nSts.SetAttribute(attRenderMode, RenderModeSetting.ToString());

      node.AppendChild(nSts);
      xd.AppendChild(node);

      return xd;
    }

    /// <summary>
    /// The returned object holds the defaults even when no matching node is found.
    /// </summary>
    public static DefSettings Create(XmlNode docElement)
    {
      var settings = new DefSettings();

      // Root attributes are read first; a StartUpPars child read afterwards uses these values as
      // its defaults, so its own attributes override them.
      ReadStandardParameters(settings, docElement);

      if (docElement != null)
      {
        var children = docElement.ChildNodes;

        // Only the first matching child is processed and other names are skipped; for example,
        // with ScenarioStart followed by StartUpPars, only the ScenarioStart node is read.
        foreach (XmlNode childNode in children)
        {
          if (Lib.IsGelijk(childNode.LocalName, ndStartUpPars))
          {
            ReadStandardParameters(settings, childNode);
            break;
          }

          if (Lib.IsGelijk(childNode.LocalName, DefSettingScenarioStart.ndScenarioStart))
          {
            ReadScenarioStartParameters(settings, childNode);
            break;
          }

          if (Lib.IsGelijk(childNode.LocalName, DefSettingThemaFile.ndThemaFile))
          {
            ReadThemaFileParameters(settings, childNode);
            break;
          }
        }
      }

      return settings;
    }

    /// <summary>
    /// These two methods create the sub-settings, which also resolve their own output directory,
    /// and then set AppMode. This runs after the root attributes are read, so it overrides any mode
    /// they gave.
    /// </summary>
    private static void ReadThemaFileParameters(DefSettings settings, XmlNode node)
    {
      settings.ParsThemaFile = new DefSettingThemaFile(settings, node);
      settings.AppMode = enumAppMode.themafile;
    }
    private static void ReadScenarioStartParameters(DefSettings settings, XmlNode node)
    {
      settings.ParsScenarioStart = new DefSettingScenarioStart(settings, node);
      settings.AppMode = enumAppMode.scenariostart;
    }

    private static void ReadStandardParameters(DefSettings settings, XmlNode node)
    {
      // Numeric and enum values fall back to what settings already holds, so absent attributes
      // keep earlier values.
      settings.ScreenWidth = XmlHelper.GetDoubleAttributeValue(node, DefSettings.attScreenWidth, settings.ScreenWidth);
      settings.ScreenHeight = XmlHelper.GetDoubleAttributeValue(node, DefSettings.attScreenHeight, settings.ScreenHeight);

      settings.ScreenType = XmlHelper.GetEnumValue<enumScreenType>(node, DefSettings.attScreenType, settings.ScreenType);
      settings.TopMostType = XmlHelper.GetEnumValue<enumTopMostType>(node, DefSettings.attTopMostType, settings.TopMostType);
      settings.MouseEnabledType = XmlHelper.GetEnumValue<enumMouseEnabledType>(node, DefSettings.attMouseEnabledType, settings.MouseEnabledType);
      settings.RenderModeSetting = XmlHelper.GetEnumValue<RenderMode>(node, DefSettings.attRenderMode, settings.RenderModeSetting);

      // These string values fall back to empty instead, so a second call replaces them with the
      // node's own value or with empty.
      settings.ScreenWidthText = XmlHelper.GetStringAttribute(node, DefSettings.attScreenWidth, string.Empty);
      settings.ScreenHeightText = XmlHelper.GetStringAttribute(node, DefSettings.attScreenHeight, string.Empty);

      settings.StartHerhalingID = XmlHelper.GetStringAttribute(node, DefSettings.attStartHerhalingID, string.Empty);

      var outputDir = XmlHelper.GetStringAttribute(node, DefSettings.attOutputDir, string.Empty);

      // The return value is not kept here; a rejected path leaves OutputDir at the exe directory.
      settings.SetOutputDir(outputDir);

      // Each flag below is checked in turn, and a later true flag overrides an earlier one; for
      // example, IsTesting="true" with IsChecking="true" gives check. Each flag defaults to
      // whether settings already had that mode, so an absent flag keeps a mode set by an earlier
      // call.
      var appMode = settings.AppMode;
      if (XmlHelper.GetBoolAttributeValue(node, DefSettings.attIsTesting, settings.IsTesting))
        appMode = enumAppMode.testing;

      if (XmlHelper.GetBoolAttributeValue(node, DefSettings.attIsVersieOutput, settings.AppMode == enumAppMode.versie))
        appMode = enumAppMode.versie;

      if (XmlHelper.GetBoolAttributeValue(node, DefSettings.attIsSchemaOutput, settings.AppMode == enumAppMode.schema))
        appMode = enumAppMode.schema;

      if (XmlHelper.GetBoolAttributeValue(node, DefSettings.attIsSettingSchemaOutput, settings.AppMode == enumAppMode.settingschema))
        appMode = enumAppMode.settingschema;

      if (XmlHelper.GetBoolAttributeValue(node, DefSettings.attIsChecking, settings.AppMode == enumAppMode.check))
        appMode = enumAppMode.check;

      if (XmlHelper.GetBoolAttributeValue(node, DefSettings.attIsScoreOutput, settings.AppMode == enumAppMode.scores))
        appMode = enumAppMode.scores;

      var elt = node as XmlElement;

      // An explicit AppMode attribute takes precedence over all the flags; the mode derived from
      // the flags is passed as its fallback.
      if (elt != null && elt.HasAttribute(attAppMode))
        appMode = XmlHelper.GetEnumValue<enumAppMode>(node, DefSettings.attAppMode, appMode);

      settings.AppMode = appMode;
    }

    /// <summary>
    /// Also supplies the default for the IsTesting flag in ReadStandardParameters.
    /// </summary>
    public bool IsTesting
    {
      get { return AppMode == enumAppMode.testing; }
    }

    public bool IsHelpMode
    {
      get { return AppMode == enumAppMode.help; }
    }
  }
}
