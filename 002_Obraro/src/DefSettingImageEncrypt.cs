/*
 * Holds the settings of one ImageEncrypt node. The constructor reads the action, input directory,
 * key code, overwrite flag and output directory from the node's attributes, using a fallback for
 * each one that is absent. It hands the output directory to the shared DefSettings through
 * SetOutputDir, which resolves the path and sets the shared OutputDir. Whether that resolution
 * succeeded is kept in GeldigeOutputDir, and GetOutputDescription later reports the configured
 * path for display.
 */
using System;
using System.Xml;

namespace Obraro
{
  public class DefSettingImageEncrypt : DefBase
  {
    /// <summary>
    /// The constant values are the XML names the constructor reads; the Nd and AttStd attributes on
    /// them describe the node and its attributes.
    /// </summary>
    [Nd("ndSettingsRoot", "Tool voor versleutelen van plaatjes..", enumKardinaliteit.Onbepaald, XmlType = enumXmlType.Settings)]
    public const string ndImageEncrypt = "ImageEncrypt";

    [AttStd("ndImageEncrypt", "Dit attribuut definieert de uit te voeren actie.", enumAttType.String,
      DefaultValue="PakIn",
      Opties = new[] { "PakIn", "PakUit" },
      OptiesUitleg = new[] { "Versleutel alle plaatjes in de config.", "Ontsleutel alle plaatjes in de config." })]
    public const string attActie = "Actie";

    [AttStd("ndImageEncrypt", "Input directory. Let op: Relatieve paden NIET toegestaan.", enumAttType.String, Verplicht=true)]
    public const string attInputDir = "InPutDir";

    [AttStd("ndImageEncrypt", "Output directory. Let op: mag absolute zijn, maar ook relatief t.o.v. de exe. Voorwaarde is wel deze MOET bestaan. Anders wordt de exe-dir gebruikt.", enumAttType.String)]
    public const string attOutputDir = "OutPutDir";

    [AttStd("ndImageEncrypt", "Code die gebruikt wordt voor de versleuteling.", enumAttType.String, Verplicht=true)]
    public const string attVersleutelCode = "VersleutelCode";

    [AttStd("ndImageEncrypt", "Als deze vlag op true staat, wordt de inhoud van de outputdirectory ZONDER DEZE TE WISSEN overschreven.", enumAttType.Bool, DefaultValue=false)]
    public const string attOverschrijfOutputDir = "OverschrijfOutputDir";

    public enumAppMode AppMode
    {
      get { return enumAppMode.themafile; }
    } 

    public enumThemaFileActie Actie { get; private set; }

    public string InputDir { get; private set; }

    public bool OverschrijfOutputDir { get; private set; }

    /// <summary>
    /// Raw OutputDir attribute as written in the node, before resolution; only GetOutputDescription
    /// uses it.
    /// </summary>
    private string _outputDir;
    public string VersleutelCode { get; private set; }

    public bool GeldigeOutputDir { get; private set; }

    public DefSettingImageEncrypt(DefSettings settings, XmlNode node)
    {
      Actie = XmlHelper.GetEnumValue<enumThemaFileActie>(node, DefSettingImageEncrypt.attActie, enumThemaFileActie.PakIn);

      InputDir = XmlHelper.GetStringAttribute(node, DefSettingImageEncrypt.attInputDir, string.Empty);

      VersleutelCode = XmlHelper.GetStringAttribute(node, DefSettingImageEncrypt.attVersleutelCode, string.Empty);

      OverschrijfOutputDir = XmlHelper.GetBoolAttributeValue(node, DefSettingImageEncrypt.attOverschrijfOutputDir, false);

      _outputDir = XmlHelper.GetStringAttribute(node, DefSettingImageEncrypt.attOutputDir, string.Empty);

      // Overwrites the shared settings' OutputDir, falling back to the exe directory when the path
      // is empty or does not exist; false means a non-empty path was rejected.
      GeldigeOutputDir = settings.SetOutputDir(_outputDir);
    }

    public string GetOutputDescription(DefSettings settings)
    {
      var output = _outputDir;

      // An empty or absent path is shown as "<default>", because SetOutputDir used the exe
      // directory for it.
      if (string.IsNullOrEmpty(output))
        output = "<default>";
      else
        output = Lib.Kootjes(output);

      return output;
    }
  }
}
