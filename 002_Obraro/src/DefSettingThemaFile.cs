/*
 * Holds the settings of a ThemaFile node. The constructor reads the action (default PakIn), input
 * directory, overwrite flag and output directory. It resolves the output directory through the
 * shared DefSettings.SetOutputDir and keeps the success flag in GeldigeOutputDir, while
 * GetOutputDescription shows the configured path or "<default>".
 */
using System;
using System.Xml;

namespace Obraro
{
  public class DefSettingThemaFile : DefBase
  {
    [Nd("ndSettingsRoot", "Tool voor beheer (maken/uitpakken) thema-files.", enumKardinaliteit.Onbepaald, XmlType = enumXmlType.Settings)]
    public const string ndThemaFile = "ThemaFile";

    [AttStd("ndThemaFile", "Dit attribuut definieert de uit te voeren actie.", enumAttType.String,
      DefaultValue="PakIn",
      Opties = new[] { "PakIn", "PakUit", "Documenteer" },
      OptiesUitleg = new[] { "Pak de themafile in.", "Pak de themafile uit.", "Maak themafile documentatie." })]
    public const string attActie = "Actie";

    [AttStd("ndThemaFile", "Input directory. Let op: Relatieve paden NIET toegestaan.", enumAttType.String, Verplicht=true)]
    public const string attInputDir = "InPutDir";

    [AttStd("ndThemaFile", "Output directory. Let op: mag absolute zijn, maar ook relatief t.o.v. de exe. Voorwaarde is wel deze MOET bestaan. Anders wordt de exe-dir gebruikt.", enumAttType.String)]
    public const string attOutputDir = "OutPutDir";

    [AttStd("ndThemaFile", "Als deze vlag op true staat, wordt de inhoud van de outputdirectory ZONDER DEZE TE WISSEN overschreven.", enumAttType.String, Verplicht=true)]
    public const string attOverschrijfOutputDir = "OverschrijfOutputDir";

    public enumAppMode AppMode
    {
      get { return enumAppMode.themafile; }
    } 

    public enumThemaFileActie Actie { get; private set; }

    public string InputDir { get; private set; }

    public bool OverschrijfOutputDir { get; private set; }

    /// <summary>
    /// Raw OutputDir attribute, unresolved; kept only for GetOutputDescription.
    /// </summary>
    private string _outputDir;

    public bool GeldigeOutputDir { get; private set; }

    public DefSettingThemaFile(DefSettings settings, XmlNode node)
    {
      Actie = XmlHelper.GetEnumValue<enumThemaFileActie>(node, DefSettingThemaFile.attActie, enumThemaFileActie.PakIn);

      InputDir = XmlHelper.GetStringAttribute(node, DefSettingThemaFile.attInputDir, string.Empty);

      OverschrijfOutputDir = XmlHelper.GetBoolAttributeValue(node, DefSettingThemaFile.attOverschrijfOutputDir, false);

      _outputDir = XmlHelper.GetStringAttribute(node, DefSettingThemaFile.attOutputDir, string.Empty);

      // Changes the shared settings' OutputDir as a side effect; false when a non-empty path did
      // not name an existing directory and the exe directory was used instead.
      GeldigeOutputDir = settings.SetOutputDir(_outputDir);
    }

    public string GetOutputDescription(DefSettings settings)
    {
      var output = _outputDir;

      // An empty path is shown as "<default>", because the exe directory was used for it.
      if (string.IsNullOrEmpty(output))
        output = "<default>";
      else
        output = Lib.Kootjes(output);

      return output;
    }
  }
}
