/*
 * Holds the settings of a ScenarioStart node. The constructor reads the scenario name, action,
 * input directory, pipe-separated parameter values, theme, overwrite flag and output directory,
 * using a fallback for each one that is absent. It passes the output directory to the shared
 * DefSettings.SetOutputDir and keeps the result in GeldigeOutputDir. ParameterWaarden splits the
 * stored string each time it is read, and GetOutputDescription reports the configured path for
 * display.
 */
using System;
using System.Linq;
using System.Xml;

namespace Obraro
{
  public class DefSettingScenarioStart : DefBase
  {
    /// <summary>
    /// The constant values are the element and attribute names read from the settings XML; the
    /// attributes on them describe each one for schema and documentation output.
    /// </summary>
    [Nd("ndSettingsRoot", "Bij startup wordt een scenario gecreeerd.", enumKardinaliteit.Onbepaald, XmlType = enumXmlType.Settings)]
    public const string ndScenarioStart = "ScenarioStart";

    [AttStd("ndScenarioStart", "Optioneel: (logische!) naam voor selectie van de settings.", enumAttType.String, Verplicht = false,
      DefaultValue = "")]
    public const string attProjectName = "ProjectName";

    [AttStd("ndScenarioStart", "Optioneel: (technische) code voor selectie van de settings.", enumAttType.String, Verplicht = false,
      DefaultValue = "")]
    public const string attProjectCode = "ProjectCode";

    [AttStd("ndScenarioStart", "De naam van het uit te voeren scenario. Welke scenario's beschikbaar zijn verschilt van spel tot spel. Zie de documentatie voor de mogelijkheden.", enumAttType.String, Verplicht = true)]
    public const string attScenario = "Scenario";

    [AttStd("ndScenarioStart", "Definieer de uit te voeren acties.", enumAttType.String,
      DefaultValue = "Onverkort",
      Opties = new[] { "Onverkort", "EnkelConfig", "CreeerTemplateData", "TemplateDataNaarConfig", "VerrijkingSchema" },
      OptiesUitleg = new[] { "Voer volledige scenario uit.", "Creeer alleen de config file.", "Voer alleen het creeren van de template data uit.", "Maak uitgaande van de template data de config.", "Creeer in de input directory de files nodig voor verrijking van de config." })]
    public const string attActie = "Actie";

    [AttStd("ndScenarioStart", "Input directory. Let op: Relatieve paden NIET toegestaan.", enumAttType.String, Verplicht = true)]
    public const string attInputDir = "InPutDir";
    
    [AttStd("ndScenarioStart", "Output directory. Let op: mag absolute zijn, maar ook relatief t.o.v. de exe. Voorwaarde is wel deze MOET bestaan. Anders wordt de exe-dir gebruikt.", enumAttType.String)]
    public const string attOutputDir = "OutPutDir";

    [AttStd("ndScenarioStart", "Dit is een pipe-delimmited lijst van parameterwaarden. Let op: voor welke parameters een waarde opgegeven moet worden verschilt per scenario.", enumAttType.String, Verplicht = true)]
    public const string attParameterWaarden = "ParameterWaarden";

    [AttStd("ndScenarioStart", "Als het scenario een (default)thema gebruikt, dan kun je hier een (voorkeur)thema instellen.", enumAttType.String, Verplicht = true)]
    public const string attThema = "Thema";

    [AttStd("ndScenarioStart", "Als deze vlag op true staat, wordt de inhoud van de outputdirectory ZONDER DEZE TE WISSEN overschreven.", enumAttType.String, Verplicht = true)]
    public const string attOverschrijfOutputDir = "OverschrijfOutputDir";

    public enumAppMode AppMode
    {
      get { return enumAppMode.scenariostart; }
    } 

    public string ScenarioNaam { get; private set; }
    public enumScenarioAction Actie { get; private set; }
    public string InputDir { get; private set; }

    /// <summary>
    /// Raw ParameterWaarden attribute, kept unsplit; the ParameterWaarden property derives the
    /// array from it.
    /// </summary>
    public string WaardenString { get; private set; }

    public string Thema { get; private set; }

    /// <summary>
    /// Unlike the other properties this one has a public setter, so code outside the constructor
    /// can change it after reading.
    /// </summary>
    public bool OverschrijfOutputDir { get; set; }
    /// <summary>
    /// Raw OutputDir attribute before resolution; only GetOutputDescription uses it.
    /// </summary>
    private string _outputDir;

    public bool GeldigeOutputDir { get; private set; }

    public DefSettingScenarioStart(DefSettings settings, XmlNode node)
    {
      ScenarioNaam = XmlHelper.GetStringAttribute(node, DefSettingScenarioStart.attScenario, string.Empty);
      // An absent Actie attribute gives Onverkort, the full scenario.
      Actie = XmlHelper.GetEnumValue<enumScenarioAction>(node, DefSettingScenarioStart.attActie, enumScenarioAction.Onverkort);
      InputDir = XmlHelper.GetStringAttribute(node, DefSettingScenarioStart.attInputDir, string.Empty);
      WaardenString = XmlHelper.GetStringAttribute(node, DefSettingScenarioStart.attParameterWaarden, string.Empty);
      Thema = XmlHelper.GetStringAttribute(node, DefSettingScenarioStart.attThema, string.Empty);
      OverschrijfOutputDir = XmlHelper.GetBoolAttributeValue(node, DefSettingScenarioStart.attOverschrijfOutputDir, false);

      _outputDir = XmlHelper.GetStringAttribute(node, DefSettingScenarioStart.attOutputDir, string.Empty);

      // Sets the shared settings' OutputDir. A non-empty path that is not an existing directory,
      // whether absolute or relative to the exe directory, falls back to the exe directory and
      // yields false.
      GeldigeOutputDir = settings.SetOutputDir(_outputDir);
    }

    public string[] ParameterWaarden
    {
      // Empty entries are dropped, so "a||b|" gives ["a", "b"] and an empty string gives an empty
      // array; a new array is built on every read.
      get { return WaardenString.Split('|').Where((x) => x != string.Empty).ToArray(); }
    }

    public string GetOutputDescription(DefSettings settings)
    {
      var output = _outputDir;

      // An empty path means SetOutputDir used the exe directory, so "<default>" is shown instead.
      if (string.IsNullOrEmpty(output))
        output = "<default>";
      else
        output = Lib.Kootjes(output);

      return output; 
    }
  }
}
