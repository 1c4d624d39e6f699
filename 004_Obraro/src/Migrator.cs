/*
 * Migrates a game configuration and its resource directory into a fresh work directory and writes
 * a log of every change. Start copies the data directory into the work directory and points
 * StartupPars.DataDir at the copy. It then reads the config, expands includes and templates, and
 * saves a reference copy. After that it runs game-specific actions and a fixed series of
 * attribute, object, bell, XAML and root-name migrations on the one shared XmlElement tree, before
 * saving the result with a schema. Every step reports through a single MigratorData instance,
 * whose summary and info lines WriteLog turns into the log file. Two static dictionaries map old
 * object kinds to default attribute values; they must be filled before the object migration runs.
 * Optionally the same dictionaries feed an HTML report that prints C# mapping lines.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Windows;
using Obraro;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace Obraro
{
  /// <summary>
  /// Static class, so its mapping dictionaries, the cached work directory and the three mapping
  /// flags are process-wide state that every Start call shares and overwrites.
  /// </summary>
  public static class Migrator
  {
    #region MIGRATOR-CONSTANTEN

    /// <summary>
    /// When any of these three flags is true, Start builds the HTML object report through
    /// CreateVoorwerpDoc, which also fills both mapping tables. When all three are false, the
    /// tables are filled directly. Either way both tables are filled before the migration steps
    /// run.
    /// </summary>
    public static bool CreateMappingSoortID = false;
    /// <summary>
    /// Makes CreateDoc add the PropToAtt block, which holds one generated "_mappingPropToAtt.Add"
    /// line for each VoorwerpDef property.
    /// </summary>
    public static bool CreateMappingPropToAtt = false;
    /// <summary>
    /// Makes SchrijfTypeTabel write "_mappingSoortIDToValue.Add" lines for every differing property
    /// that maps to a real attribute name, meaning a name that is neither empty nor starting with
    /// '&lt;'.
    /// </summary>
    public static bool CreateMappingCodeSoortIDtoValue = false;

    // -----------------------------------------------------------------------------------------
    // NODE MIGRATIE
    // -----------------------------------------------------------------------------------------

    [Nd("ndMutatieLog", "Registratie van een migratie. Wijzigen van attributen bij deze node heeft geen wijzigingen in de spellogica tot gevolg.", enumKardinaliteit.Onbepaald)]
    public const string ndMigratie = "Migratie";

    /// <summary>
    /// AddLogNode uses this constant and the three below it as the attribute names on the Migratie
    /// node it appends under the mutation log.
    /// </summary>
    [AttStd("ndMigratie", "Projectnaam van de exe.", enumAttType.String)]
    public const string attWerknaam = "Werknaam";

    [AttStd("ndMigratie", "Versie spelspecifieke deel.", enumAttType.String)]
    public const string attExeVersie = "ExeVersie";

    [AttStd("ndMigratie", "Versie spelgenerieke deel.", enumAttType.String)]
    public const string attBasisVersie = "BasisVersie";

    [AttStd("ndMigratie", "Datum creatie startpunt.", enumAttType.String)]
    public const string attDatum = "Datum";

    // -----------------------------------------------------------------------------------------
    // ALGEMENE PARAMETERS EN CONSTANTEN
    // -----------------------------------------------------------------------------------------

    public static string cWerkDirName = "Migreer";
    /// <summary>
    /// Put in front of every summary line that WriteLog writes, so the summary block stands
    /// indented from the info lines that follow it.
    /// </summary>
    public static string cIndent = " ";
    /// <summary>
    /// The log goes to this file in data.WerkDir and is overwritten on every run.
    /// </summary>
    public const string cLogFileNaam = "migratie_log.txt";

    /// <summary>
    /// Namespace under which GetControlName, GetOrCreateName and ControlNameExists read and write
    /// the Name attribute of XAML elements.
    /// </summary>
    private const string cNameSpaceNames = "http://schemas.microsoft.com/winfx/2006/xaml"; // namespace vereist voor .name attributen voor xaml elementen

    #endregion MIGRATOR-CONSTANTEN

    #region MIGRATIE

    /// <summary>
    /// Runs the whole migration. Two guards come first: the input folder must not be the work
    /// folder, and the input must not be packed; either failure only writes the log. Otherwise the
    /// order is fixed: clean, copy, redirect DataDir, read config, fill mappings, expand includes
    /// and templates, save the reference config, run the specific actions, then the generic
    /// migrations, and finally save the config and its schema.
    /// </summary>
    public static void Start()
    {
      // The single MigratorData instance collects every log line and shared list. It is handed to
      // each step and finally to WriteLog.
      MigratorData data = new MigratorData(WerkDir);

      string srcDir = StartupPars.DataDir;
      // The section header and the directory are registered as separate calls, so the header and
      // its value become separate lines in the log.
      data.RegisterSection("Input directory:"); data.RegisterInfo(Path.GetDirectoryName(srcDir));
      data.RegisterSection("Output directory:"); data.RegisterInfo(WerkDir);

      // Compares the parent folder of the data directory with the work directory. Migrating into
      // the same place would let CleanWerkDir and CopyResources work on the input itself, so this
      // case stops with a summary line and only the log is written.
      if (Lib.IsGelijk(Path.GetDirectoryName(srcDir), WerkDir))
      {
        data.RegisterSection("Input en output directory mogen niet gelijk zijn.");
        data.RegisterSumLine("Kan niet migreren: Input en output directory gelijk!");
        WriteLog(data);
      }
      else
      if (PackReader.IsIngepakt(srcDir))
      {
        // Packed input is refused before anything is deleted or copied. Only this section line is
        // logged, with no summary line, so the log summary reads "Geen opmerkingen.".
        data.RegisterSection("Input directory mag niet ingepakt zijn.");
        WriteLog(data);
      }
      else
      {
        // Empties the work directory first, so files left from an earlier run cannot mix with the
        // new copy. The info line only appears when something was actually deleted.
        if (CleanWerkDir(WerkDir))
        {
          data.RegisterInfo("Files en/of directories gewist.");
        }
        // The copy is timed with two DateTime.Now readings. Their difference in milliseconds is
        // truncated to an int for the log; for example 1234.7 ms is logged as 1234.
        DateTime t0 = DateTime.Now;
        data.RegisterSection("Copy resourcesfiles:");
        string refDir = CopyResources(data, StartupPars.DataDir);
        DateTime t1 = DateTime.Now;
        int ms = (int)((t1 - t0).TotalMilliseconds);
        data.RegisterSection("Tijdmeting:");
        data.RegisterInfo("Files gekopieerd in " + ms.ToString() + " ms.");

        // From here on DataDir points at the copy in the work directory. GetSpelBelPad,
        // GetSpelBelDirNaam and GetSpelBelID resolve against it, so bell directories are created
        // and moved inside the copy and the input tree is left untouched.
        StartupPars.DataDir = refDir;
        string workConfigPad = StartupPars.ConfigFilePad;

        // inlezen config
        XmlElement root = ReadConfig(workConfigPad);

        // Stored so that AnalyseerXaml, which gets its XAML nodes from data.ConfigRoot, can query
        // the tree that was loaded here.
        data.ConfigRoot = root;

        // voorwerp-doc alleen op verzoek
        if (CreateMappingSoortID || CreateMappingCodeSoortIDtoValue || CreateMappingPropToAtt)
        {
          // Fills both mapping tables and opens an HTML report. The report is generated before
          // includes and templates are merged, so it is built from the config as it was read.
          CreateVoorwerpDoc(root);
        }
        else
        {
          // Must run before UpdateVoorwerpen: VervangSoortID takes its default attribute values
          // from these tables, and it scans them by key rather than looking them up.
          FillPropToAttMapping();
          FillSoortIDtoValueMapping();
        }

        // The reference config is written to "config_ref.xml" at the top of the copied data
        // directory.
        string refConfigPad = Path.Combine(refDir, "config_ref.xml");
        data.RegisterSection("Referentie config:"); data.RegisterInfo(refConfigPad);
        // The element returned here replaces root for every later step.
        root = XmlHelper.RemoveSchemaFromXml(root);

        // includes kopieren
        InsertIncludes(root, data);

        // template-nodes injecteren
        InjectTemplates(root, data);

        // nieuw config-file opslaan zodat controle mogelijk is.
        SchrijfRefConfig(root, data, refConfigPad);

        // Game-specific actions run after the reference config has been saved and the navigator
        // attached, and before the generic migrations below, so they see the expanded config
        // without those later changes.
        MigratorSpel spelMigrator = new MigratorSpel();
        spelMigrator.StartSpecializedActions(root, data);

        // configVersie
        MigreerConfigVersie(root, data);

        // bel-configs overbodig geworden, dus verwijderen
        if (data.BelConfigs.Count() > 0)
        {
          data.RegisterSection("Verwijder BelConfigs:");
          foreach (string pad in data.BelConfigs)
          {
            File.Delete(pad);
            data.RegisterInfo("Verwijderd: " + Path.GetFileName(pad));
          }
        }

        data.RegisterSection("Migreer spelbel-definties.");
        // Drops the GrootteIsRandom attribute from every SpelBellen node, and its "SpelBellen_"
        // default from their ancestors. The count it returns is not used.
        RemoveAttribute(root, "SpelBellen", DefSpelBellen.attGrootteIsRandom, data);
        data.CloseSection();

        // migratie speltellers: Wijzigen GroepNaam: geen -> Lege string
        data.RegisterSection("Update speltellers:");
        // Each of the migration steps below returns a change count. Zero produces a single
        // "nothing changed" info line under its section.
        int wijzigingen = UpdateSpelTellers(root, data);
        if (wijzigingen == 0) data.RegisterInfo("Geen spelteller gewijzigd.");

        // migratie voorwerpen:
        data.RegisterSection("Update voorwerpen:");
        // Runs before UpdateVoorwerpBellen. MigreerBellen later sets KnopTrigger to
        // tellerwijziging on objects with bell attributes, whatever the layout compression did to
        // it here.
        wijzigingen = UpdateVoorwerpen(root, data);
        if (wijzigingen == 0) data.RegisterInfo("Geen voorwerp gewijzigd.");

        // migratie voorwerpbellen: Wijzigen BellenConfigFile en BellenImageDir
        data.RegisterSection("Update voorwerpbellen:");
        wijzigingen = UpdateVoorwerpBellen(root, data);
        if (wijzigingen == 0) data.RegisterInfo("Geen voorwerp gewijzigd.");

        // migratie xaml-files:
        data.RegisterSection("Migratie xaml-files:");
        // Counts XAML files, not edits: each distinct file path is rewritten once and counted
        // once.
        wijzigingen = AnalyseerXaml(root, data);
        if (wijzigingen == 0) data.RegisterInfo("Geen xaml-files gevonden.");

        // migratie Herhaling.Moeilijkheidsgraad: ontbrekende Moeilijkheidsgraad standaard invullen met 1
        data.RegisterSection("Migratie Herhaling.Moeilijkheidsgraad:");
        wijzigingen = MigreerMoeilijkheidsgraad(root, data);
        if (wijzigingen == 0) data.RegisterInfo("Geen herhalingen zonder moeilijkheidsgraad gevonden.");

        // migratie score-lijsten: ScoreListHoogNaarLaag -> KleinsteScoresBoven
        data.RegisterSection("Migratie score-lijsten:");
        wijzigingen = MigreerScoreLists(root, data);
        if (wijzigingen == 0) data.RegisterInfo("Geen migraties gevonden.");

        // migratie root-node-naam van <Herhaling> naar <Oefening>
        MigreerRootNodeToOefening(root, data);
        // MigreerRootNodeToOefening replaces the document content, so the old root element is
        // detached. The new root is fetched again from the same owner document.
        if (root != null) root = root.OwnerDocument.DocumentElement;

        // config conversien naar schonere versies.
        string configPad = SchrijfConfig(root, data);

        // schonere config-versie als schema opslaan
        XmlHelper.MaakConfigSchema(configPad);
        data.RegisterSection("Schema");
        data.RegisterInfo("Nieuw schema gecreeerd.");

        // The log is written and opened on every path through Start, including the two early
        // exits.
        WriteLog(data);
      }
    }

    // Verwerk includes
    private static void InsertIncludes(XmlElement configRoot, MigratorData data)
    {
      // The include file names are gathered before XmlHelper.InsertIncludes runs, so they come
      // from the Include nodes as they stand. Only entries with a non-empty File attribute are
      // counted.
      if (configRoot != null)
      {
        List<string> bestLijst = InventIncludes(configRoot);

        // If no named includes are found, InsertIncludes is not called. The count in the info line
        // is the number of File values, so duplicates are counted twice.
        bool inserted = bestLijst.Count() != 0;
        if (inserted)
        {
          XmlHelper.InsertIncludes(configRoot, true);
        }
        // The names are recorded whether or not an insertion happened; with an empty list this
        // adds nothing.
        data.IncludeFiles.AddRange(bestLijst);

        string resultaat = !inserted ? "Geen include nodes gevonden." : "Verwerkte includes: " + bestLijst.Count().ToString();
        data.RegisterInfo(resultaat);
      }
  }

    /// <summary>
    /// Tussenvoegen van template-nodes.
    /// </summary>
    /// <param name="configRoot">Root van de config-tree.</param>
    /// <param name="data">Gegevens voor migratie.</param>
    private static void InjectTemplates(XmlElement configRoot, MigratorData data)
  {
      // Only direct Template children of the root are counted, because of the relative XPath
      // "Template". Injector.InjectTemplates is only called when at least one exists.
      if (configRoot != null)
      {
        int aantal = configRoot.SelectNodes("Template").Count;   
        bool inserted = aantal != 0;
        if (inserted)
        {
          Injector.InjectTemplates(configRoot);
        }

        string resultaat = !inserted ? "Geen template nodes gevonden." : "Verwerkte templates: " + aantal.ToString();
        data.RegisterInfo(resultaat);
    }
  }

    // return de lijst met de include-bestandsnamen.
    private static List<string> InventIncludes(XmlElement root)
    {
      // Uses ".//Include", so Include elements at any depth below the root are found, in document
      // order.
      List<string> incFiles = new List<string>();

      XmlNodeList includeNodes = root.SelectNodes(".//Include");
      foreach (XmlNode n in includeNodes)
      {
        string incAttrVal = XmlHelper.GetStringAttribute(n, "File", string.Empty);
        // Include nodes whose File attribute is missing or empty are skipped.
        if (incAttrVal != string.Empty) incFiles.Add(incAttrVal);
      }

      return incFiles;
    }

    // Schrijf config-structuur naar file: dir-attributen worden voor het opslaan verwijderd en daarna weer toegevoegd.
    private static void SchrijfRefConfig(XmlElement configRoot, MigratorData data, string refConfigPad)
    {
      // Saves the reference config without the current-directory attributes, then puts them back.
      // The later steps still need the directory info in the tree, while the saved file must not
      // contain it. The navigator is then attached to the file just saved.
      if (configRoot != null)
      {
        string configDir = XmlHelper.GetCurDir(configRoot);

        XmlHelper.RemoveCurDirInfo(configRoot);       // dir-attributen voor opslaan verwijderd
        XmlHelper.SaveDocument(refConfigPad, configRoot);

        // dir-attributen wederom toevoegen
        XmlHelper.WriteCurDirInfo(configRoot, configDir);

        // navigator aan ref-config koppelen.
        data.InitNavigator(refConfigPad);
      }
    }

    /// <summary>
    /// Vervang obsolete attributen via de vervangactie en verwijder ze daarna, mits minstens één attribuut uit de lijst wordt gevonden.
    /// </summary>
    /// <param name="element">In te specificeren element.</param>
    /// <param name="attribuutLijst">Lijst met te verwijderen attribuutnamen.</param>
    /// <param name="vervangActie">Actie die de vervangende eigenschappen schrijft.</param>
    /// <returns>De verwijderde attribuutnamen.</returns>
    private static List<string> VervangObsoleteAttributes(XmlElement element, IEnumerable<string> attribuutLijst, Action<XmlElement> vervangActie)
    {
      // Nothing is touched unless HasAttributeFromList reports a match. The replacement action
      // runs first, while the old attributes are still present, and they are removed only
      // afterwards.
      List<string> verwijderdeAttributen = new List<string>();
      if (XmlHelper.HasAttributeFromList(element, attribuutLijst))
      {
        // vervang de verwijderde attributen door nieuwe eigenschappen, met evt vervangingsactie
        if (vervangActie != null)
        {
          vervangActie(element);
        }

        // de vervangen attributen nu verwijderen en registreren.
        foreach (string attribName in attribuutLijst)
        {
          if (element.HasAttribute(attribName))
          {
            element.RemoveAttribute(attribName);
            verwijderdeAttributen.Add(attribName);
          }
        }
        // When HasAttributeFromList reported a match but none of the names was on the element
        // itself, the list holds one placeholder that starts with '<'. SchrijfVervangenObsoletes
        // checks that first character to choose its wording.
        if (verwijderdeAttributen.Count() == 0)
        {
          verwijderdeAttributen.Add("<definitie via default-mechanisme>");
        }
      }
      return verwijderdeAttributen;
    }

    /// <summary>
    /// Default definitions on an ancestor use the prefix "Voorwerp_". For example, a name X in the
    /// list is removed as "Voorwerp_X". No replacement action runs here. A null element returns an
    /// empty list.
    /// </summary>
    public static List<string> VervangObsoleteDefaultAttributes(XmlElement element, IEnumerable<string> attribuutLijst)
    {
      List<string> verwijderdeAttributen = new List<string>();
      if (element != null)
      {
        foreach (string attribName in attribuutLijst)
        {
          string defName = "Voorwerp_" + attribName;
          if (element.HasAttribute(defName))
          {
            element.RemoveAttribute(defName);
            verwijderdeAttributen.Add(defName);
          }
        }
      }
      return verwijderdeAttributen;
    }

    /// <summary>
    /// Logs a node comment and returns true when the list is non-empty. If the first entry starts
    /// with '&lt;' (the placeholder from VervangObsoleteAttributes), a generic text is logged
    /// instead of the joined names.
    /// </summary>
    private static bool SchrijfVervangenObsoletes(XmlElement voorwerpElement, List<string> attribuutLijst, string naam, MigratorData data)
    {
      bool isAttributenElementWijziging = false;
      if (attribuutLijst.Count() > 0)
      {
        if (!string.IsNullOrEmpty(attribuutLijst[0]) && attribuutLijst.First()[0] == '<')
        {
          string attribuutWaarden = "Obsolete " + naam + "-attributen, gedefinieerd via default-mechanisme, zijn op voorwerp niveau vervangen door een alternatief.";
          data.RegisterNodeComment(voorwerpElement, attribuutWaarden);
        }
        else
        {
          string attribuutWaarden = "De volgende obsolete " + naam + "-attribuut(en) is(zijn) vervangen door een alternatief: " + string.Join(", ", attribuutLijst);
          data.RegisterNodeComment(voorwerpElement, attribuutWaarden);
        }
        isAttributenElementWijziging = true;
      }
      return isAttributenElementWijziging;
    }

    /// <summary>
    /// Logs the removed "Voorwerp_" default names joined with "," and returns true, but only for a
    /// non-empty list.
    /// </summary>
    private static bool SchrijfVervangenDefaultObsoletes(XmlElement targetElement, List<string> attribuutLijst, string naam, MigratorData data)
    {
      bool isAttributenElementWijziging = false;
      if (attribuutLijst.Count() > 0)
      {
        string attribuutWaarden = "De volgende obsolete " + naam + " default-attribuut-definitie(s) is(zijn) verwijderd: " + string.Join(",", attribuutLijst) + " (Indien nodig heeft bij voorgaande stap correctie op dieper niveau plaats gevonden.)";
        data.RegisterNodeComment(targetElement, attribuutWaarden);
        isAttributenElementWijziging = true;
      }
      return isAttributenElementWijziging;
    }

    /// <summary>
    /// Logs the new Layout value together with the removed attribute names and returns true, but
    /// only when something was actually removed.
    /// </summary>
    private static bool SchrijfLayoutComprimering(XmlElement targetElement, IEnumerable<string> attribuutLijst, string layoutString, MigratorData data)
    {
      bool isAttributenElementWijziging = false;
      if (attribuutLijst.Count() > 0)
      {
        string attribuutWaarden = "Layout gedefinieerd: '" + layoutString + "' samengesteld op basis van de (verwijderde) attributen: " + string.Join(",", attribuutLijst);
        data.RegisterNodeComment(targetElement, attribuutWaarden);
        isAttributenElementWijziging = true;
      }
      return isAttributenElementWijziging;
    }

    /// <summary>
    /// Loads the config root through XmlHelper.GetRootNode with flags false and true, then strips
    /// the schema reference so the migration works on plain XML.
    /// </summary>
    public static XmlElement ReadConfig(string workConfigPad)
    {
      XmlElement configRoot = XmlHelper.GetRootNode(workConfigPad, false, true);
      configRoot = XmlHelper.RemoveSchemaFromXml(configRoot);
      return configRoot;
    }

    // schrijf de config weg onder \Migreer: in de resource-directory.
    public static string SchrijfConfig(XmlElement root, MigratorData data)
    {
      // Output path example: ConfigFilePad "C:\x\Spel\config.xml" gives WerkDir\Spel\config.xml,
      // so the folder and file names of the original are kept under the work directory.
      string orgPath = StartupPars.ConfigFilePad;
      string configFileName = Path.GetFileName(orgPath);
      string dirName = Path.GetFileName(Path.GetDirectoryName(orgPath));

      string path = Path.Combine(new string[] { WerkDir, dirName, configFileName });

      MetaAppInfo appInfo = MetaAppInfo.Create();
      // The mutation log node is selected or created first, so AddLogNode can append a Migratie
      // entry to it. Conversion info and the schema reference are added after that.
      XmlElement node = Conversie.SelectOrCreateMutatieLogNode(root);
      AddLogNode(node, appInfo);

      Conversie.SetConversieInfo(root, data.AppInfo.WerkNaam, data.AppInfo.EvaluatieVersieString, enumConversieSoort.migratie);

      root = XmlHelper.AddSchemaToXml(root, SchemaCreator.cConfigSchemaFileName);

      // Current-directory attributes are stripped right before saving, so the written config holds
      // none of them. Unlike SchrijfRefConfig, they are not put back afterwards.
      XmlHelper.RemoveCurDirInfo(root);

      XmlHelper.SaveDocument(path, root);

      return path;
    }

    private static void AddLogNode(XmlNode mutatieLogNode, MetaAppInfo appInfo)
    {
      // Appends a new Migratie child each run, so earlier migration entries in the log node are
      // kept. The date uses the fixed "yyyy-MM-dd HH:mm:ss" format.
      XmlElement migrNode = XmlHelper.CreateChildNode(mutatieLogNode, ndMigratie);
      migrNode.SetAttribute(attWerknaam, appInfo.WerkNaam);
      migrNode.SetAttribute(attExeVersie, appInfo.SpelVersieNummer);
      migrNode.SetAttribute(attBasisVersie, appInfo.AlgemeenVersieNumber);
      migrNode.SetAttribute(attDatum, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    //
    // SECTIES
    //

    // alle sectie-nodes met minimaal één niet-lege Herhalings-subnode
    public static List<XmlNode> GetSectionsWithNonEmptyLevels(XmlNode root)
    {
      // Looks only at direct Sectie children of the given node. A null root returns an empty list.
      List<XmlNode> secties = new List<XmlNode>();
      if (root != null)
      {
        XmlNodeList sectieNodes = root.SelectNodes("Sectie");
        foreach (XmlNode sectieNode in sectieNodes)
        {
          if (SectieHeeftEchtLevel(sectieNode))
          {
            secties.Add(sectieNode);
          }
        }
      }
      return secties;
    }

    /// <summary>
    /// Public so that MigratorSpel can call it. A section counts as real when any Herhaling below
    /// it has IsLeeg missing or false. For example, one Herhaling with IsLeeg="True" and one
    /// without IsLeeg gives true.
    /// </summary>
    public static bool SectieHeeftEchtLevel(XmlNode sectieNode)
    {
      // toegankelijk gemaakt voor MigratorSpel
      bool isEchtLevel = false;
      if (sectieNode != null)
      {
        XmlNodeList herhalingNodes = sectieNode.SelectNodes(".//Herhaling");
        foreach (XmlNode herhalingNode in herhalingNodes) // zelden >1
        {
          // controle is gebaseerd op attribuut IsLeeg
          isEchtLevel = isEchtLevel || !XmlHelper.GetBoolAttributeValue(herhalingNode, "IsLeeg", false);
          // Stops at the first real Herhaling, because once the flag is true the remaining nodes
          // cannot change the result.
          if (isEchtLevel) break;
        }
      }
      return isEchtLevel;
    }

    #region MIGREER SPECIFIEKE ROOT-NODE-ATTRIBUTEN

    // Moeilijkheidsgraad: NIEUW ATTRIBUUT: ontbrekende Moeilijkheidsgraad standaard invullen met 1
    private static int MigreerMoeilijkheidsgraad(XmlElement root, MigratorData data)
    {
      int wijzigingen = 0;
      if (root != null)
      {
        // "//Herhaling" searches the whole owner document, not just the subtree under root.
        XmlNodeList niveauNodes = root.SelectNodes("//Herhaling");
        foreach (XmlNode niveau in niveauNodes) // zelden >1
        {
          // int.MinValue is the fallback read for a missing attribute and is used to spot it. Any
          // node that gets it receives Moeilijkheidsgraad 1, through the double overload of
          // SetAttribute.
          int moeilijkheidsGraad = XmlHelper.GetIntAttributeValue(niveau, "Moeilijkheidsgraad", int.MinValue);
          if (moeilijkheidsGraad == int.MinValue)
          {
            data.RegisterNodeComment(niveau, "Moeilijkheidsgraad ingesteld op 1.");
            XmlHelper.SetAttribute(niveau, "Moeilijkheidsgraad", 1d);
            wijzigingen++;
          }
        }
      }
      return wijzigingen;
    }

    // Versie: Nieuw attribuut in config.file dat ervoor zorgt dat migratie eenvoudiger kan worden.
    private static void MigreerConfigVersie(XmlElement root, MigratorData data)
    {
      // Only a missing or empty ConfigVersie is filled, with "1.0". An existing value is kept, and
      // then no section is logged at all.
      string configVersie = "1.0";

      if (root != null)
      {
        string orgVal = XmlHelper.GetStringAttribute(root, "ConfigVersie", string.Empty);
        if (string.IsNullOrEmpty(orgVal))
        {
          root.SetAttribute("ConfigVersie", configVersie);
          data.RegisterSection("Migreer attribuut " + Lib.Kootjes("ConfigVersie") + ":");
          data.RegisterNodeComment(root, "Versie ontbrak. Ingesteld op " + configVersie);
        }
      }
    }

    /// <summary>
    /// Renames the root element to Oefening when its local name differs. XmlDocument cannot rename
    /// an element, so the outer XML is rewritten as text and reloaded into the same document.
    /// </summary>
    private static void MigreerRootNodeToOefening(XmlElement root, MigratorData data)
    {
      if (root != null)
      {
        string journaalNaam = "Oefening";
        if (!Lib.IsGelijk(root.LocalName, journaalNaam))
        {
          data.RegisterSection("Migratie root-node");
          data.RegisterInfo("Rootnode hernoemd van " + Lib.Kootjes(root.LocalName) + " naar " + Lib.Kootjes(journaalNaam) + ".");

          // The element is renamed by rewriting its serialized XML. Only the opening and
          // closing tags of the root itself are rewritten.
          string xml = root.OuterXml;
          // Cuts off "<" plus the old name. For example, "<Herhaling a=\"1\">…</Herhaling>"
          // becomes "<Oefening a=\"1\">…</Herhaling>". The slice uses root.Name, so a prefixed
          // name is cut off completely.
          xml = "<" + journaalNaam + xml.Substring(root.Name.Length + 1);
          // The closing tag is replaced only when the text ends with it. With "Herhaling" the
          // slice removes 9 + 3 = 12 characters, exactly "</Herhaling>". A self-closing root has
          // no closing tag to replace.
          if (xml.EndsWith("</" + root.Name + ">")) xml = xml.Substring(0, xml.Length - root.Name.Length - 3) + "</" + journaalNaam + ">";

          XmlDocument doc = root.OwnerDocument;
          // The root is removed before LoadXml. Start then re-reads the new root through
          // OwnerDocument.DocumentElement, because the element held by the caller is detached
          // after this.
          doc.RemoveChild(root);

          doc.LoadXml(xml);
        }
      }
    }


    #endregion MIGREER SPECIFIEKE ROOT-NODE-ATTRIBUTEN

    #endregion Migratie

    #region DIRECTORIES

    /// <summary>
    /// Built on first access from StartupPars.OutPutDir plus cWerkDirName and created on disk if
    /// missing. The cached value stays fixed for the process even if OutPutDir changes later.
    /// </summary>
    public static string WerkDir
    {
      get
      {
        if (_werkDir == string.Empty)
        {
          _werkDir = Path.Combine(StartupPars.OutPutDir, cWerkDirName);
          if (!Directory.Exists(_werkDir))
          {
            Directory.CreateDirectory(_werkDir);
          }
        }
        return _werkDir;
      }
    }
    /// <summary>
    /// An empty string marks "not yet computed" for the WerkDir getter.
    /// </summary>
    private static string _werkDir = string.Empty;

    /// <summary>
    /// Verwijder files en directories in werk-directory.
    /// </summary>
    /// <param name="pad">Pad naar werk dir voor deze conversie.</param>
    public static bool CleanWerkDir(string pad)
    {
      // Deletes the top-level files, then each subdirectory with its contents. Returns true when
      // at least one entry was removed; an empty directory gives false.
      bool verwijderd = false;

      DirectoryInfo d = new DirectoryInfo(pad);
      foreach (FileInfo file in d.GetFiles())
      {
        file.Delete();
        verwijderd = true;
      }
      foreach (DirectoryInfo subDir in d.GetDirectories())
      {
        subDir.Delete(true);
        verwijderd = true;
      }
      return verwijderd;
    }

    /// <summary>
    /// Kopieert alle resourcebestanden voor migratie naar 'Migreer'-subdirectory onder uitvoerdirectory
    /// </summary>
    /// <param name="data">data-helperklasse.</param>
    /// <param name="sourcePath">Pad naar bron-directory.</param>
    /// <returns>Pad naar de doel-directory.</returns>
    public static string CopyResources(MigratorData data, string sourcePath)
    {
      // The target keeps the source folder name. For example, source "C:\in\Data" copies to
      // WerkDir\Data.
      string sourceDirName = Path.GetFileName(sourcePath);
      string targetDir = Path.Combine(WerkDir, sourceDirName);

      // Create all target subdirectories
      foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
      {
        // Every subdirectory is created before any file is copied, so File.Copy always finds its
        // target folder. "C:\in\Data\img" maps to WerkDir\Data\img.
        string targetPath = dirPath.Replace(sourcePath, targetDir);
        Directory.CreateDirectory(targetPath);

        // Only the part below the source root is logged, for example "\img".
        string strippedDir = dirPath.Substring(sourcePath.Length);
        data.RegisterInfo("CreateDir: " + strippedDir);
      }

      //Copy all the files
      foreach (string file in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
      {
        // Overwrite is true, so a file that already exists in the target is replaced.
        File.Copy(file, file.Replace(sourcePath, targetDir), true);
        data.RegisterInfo("CopyFile: " + file);
      }

      return targetDir;
    }

    /// <summary>
    /// Removes exactly one leading backslash, so "\img" becomes "img". A null or empty string is
    /// returned unchanged.
    /// </summary>
    public static string RemoveVoorloopSlash(string subDir)
    {
      string schoondir = subDir;
      if (!string.IsNullOrEmpty(subDir))
      {
        if (subDir.Substring(0, 1) == "\\")
        {
          schoondir = subDir.Substring(1);
        }
      }
      return schoondir;
    }

    //
    // MIGRATIE-FUNCTIES
    //

    /// <summary>
    /// Verwijderen van bestaand attribuut. Dit attribuut mag niet meer voorkomen.
    /// </summary>
    /// <param name="root">Root node van element-tree.</param>
    /// <param name="nodeName">Node-naam waar attribuut óp moet worden aangetroffen.</param>
    /// <param name="attribName">Attribuut-naam dat verwijderd moet worden.</param>
    /// <param name="data">Migratordata.</param>
    /// <returns>Aantal aangebrachte wijzigingen.</returns>
    public static int RemoveAttribute(XmlNode root, string nodeName, string attribName, MigratorData data)
    {
      // Removes the attribute from every matching node in the document. Ancestors of those nodes
      // can hold a default for all descendants, named node name + "_" + attribute, for example
      // "SpelTeller_GroepNaam". That default is removed as well. Each removal counts as one
      // change.
      int wijzigingen = 0;
      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//" + nodeName);
        // Ancestors are gathered with AddToUniqueList, so a shared parent is handled once even
        // when many matching nodes sit below it.
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        // Only XmlElement results are handled, and ancestors are collected whether or not the node
        // itself had the attribute.
        foreach (XmlNode n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (node.HasAttribute(attribName))
            {
              node.RemoveAttribute(attribName);
              data.RegisterNodeComment(node, " Attribuut " + Lib.Kootjes(attribName) + " verwijderd.");
              wijzigingen++;
            }
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        string allDescName = nodeName + "_" + attribName;
        foreach (XmlElement pNode in parentsUpToRoot)
        {
          XmlElement node = pNode as XmlElement;
          if (node != null)
          {
            if (node.HasAttribute(allDescName))
            {
              node.RemoveAttribute(allDescName);
              data.RegisterNodeComment(node, " Attribuut " + Lib.Kootjes(attribName) + " verwijderd.");
              wijzigingen++;
            }
          }
        }
      }
      return wijzigingen;
    }

    /// <summary>
    /// Hernoemt bestaand attribuut. Als het attribuut niet bestaat gebeurt er niets.
    /// </summary>
    /// <param name="root">Root node van element-tree.</param>
    /// <param name="nodeName">Node-naam waar attribuut óp moet worden aangetroffen.</param>
    /// <param name="orgAttribName">Te wijzigen attribuut-naam.</param>
    /// <param name="newAttribName">Nieuwe attribuut-naam.</param>
    /// <param name="data">Migratordata.</param>
    /// <returns>Aantal aangebrachte wijzigingen.</returns>
    public static int RenameAttributes(XmlElement root, string nodeName, string orgAttribName, string newAttribName, MigratorData data)
    {
      // Same pattern as RemoveAttribute. RenameAttribute renames the attribute on each matching
      // node, and on the ancestors it renames the "node_attribute" default to "node_newattribute".
      // Each successful rename counts as one change.
      int wijzigingen = 0;
      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//" + nodeName);
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (object n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (RenameAttribute(n as XmlElement, orgAttribName, newAttribName, data))
            {
              wijzigingen++;
            }
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        string orgParentAttrName = nodeName + "_" + orgAttribName;
        string newParentAttrName = nodeName + "_" + newAttribName;
        foreach (XmlElement node in parentsUpToRoot)
        {
          if (RenameAttribute(node, orgParentAttrName, newParentAttrName, data))
          {
            wijzigingen++;
          }
        }
      }
      return wijzigingen;
    }

    /// <summary>
    /// Herstel attributen die uit hoofde van enum-waarden half omgezet zijn naar hoofdletters.
    /// </summary>
    /// <typeparam name="T">Enumeratie-type voor voor attribuutwaarden.</typeparam>
    /// <param name="root">Root node van element-tree.</param>
    /// <param name="nodeName">Node-naam waar attribuut óp moet worden aangetroffen.</param>
    /// <param name="attribName">Attribuut-naam.</param>
    /// <param name="data">Migratordata.</param>
    /// <returns>Aantal aangebrachte wijzigingen.</returns>
    public static int HerstelEnumCase<T>(XmlNode root, string nodeName, string attribName, MigratorData data)
      where T : struct, IConvertible // C#7.3 kent geen Enum-constraint
    {
      // Same pattern as RemoveAttribute, but MigrateCase<T> rewrites the values on the nodes and
      // on the "node_attribute" defaults of their ancestors. Only actual rewrites are counted;
      // unrecognised values are logged but not counted.
      int wijzigingen = 0;
      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//" + nodeName);
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (XmlNode n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (MigrateCase<T>(node, attribName, data)) wijzigingen++;
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        string allDescName = nodeName + "_" + attribName;
        foreach (XmlElement node in parentsUpToRoot)
        {
          if (MigrateCase<T>(node, allDescName, data)) wijzigingen++;
        }
      }
      return wijzigingen;
    }
    /// <summary>
    /// Same as HerstelEnumCase, except that the allowed spellings come from optieLijst instead of
    /// an enum type.
    /// </summary>
    public static int HerstelCase(XmlNode root, string nodeName, string attribName, IEnumerable<string> optieLijst, MigratorData data)
    {
      int wijzigingen = 0;
      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//" + nodeName);
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (XmlNode n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (MigrateCase(node, attribName, optieLijst, data))
              wijzigingen++;
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        string allDescName = nodeName + "_" + attribName;
        foreach (XmlElement node in parentsUpToRoot)
        {
          if (MigrateCase(node, allDescName, optieLijst, data))
            wijzigingen++;
        }
      }
      return wijzigingen;
    }

    /// <summary>
    /// Verander een attribuutwaarde voor alle instances van een bepaalde node.
    /// </summary>
    /// <param name="root">Root node van element-tree.</param>
    /// <param name="nodeName">Node-naam waar attribuut óp moet worden aangetroffen.</param>
    /// <param name="attribName">Attribuut-naam.</param>
    /// <param name="orgValue">Oorspronkelijke waarde.</param>
    /// <param name="newValue">Aan te passen waarde.</param>
    /// <param name="data">Migratordata.</param>
    /// <returns>Aantal aangebrachte wijzigingen.</returns>
    public static int ConvertAttributeValues(XmlNode root, string nodeName, string attribName, string orgValue, string newValue, MigratorData data)
    {
      // Same node-and-ancestor pattern. ConvertAttributeValue replaces orgValue with newValue both
      // on the attribute itself and on the "node_attribute" default of the ancestors.
      int wijzigingen = 0;
      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//" + nodeName);
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (XmlNode n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (ConvertAttributeValue(node, attribName, orgValue, newValue, data))
            { wijzigingen++; }
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        string allDescName = nodeName + "_" + attribName;
        foreach (XmlElement node in parentsUpToRoot)
        {
          if (ConvertAttributeValue(node, allDescName, orgValue, newValue, data))
          { wijzigingen++; }
        }
      }
      return wijzigingen;
    }

    /// <summary>
    /// Herstel de schrijfwijze van een attribuutwaarde naar die van de enum-waarde.
    /// </summary>
    /// <typeparam name="T">Enumeratie-type voor voor attribuutwaarden.</typeparam>
    /// <param name="node">Te controleren node.</param>
    /// <param name="attribName">Attribuut-naam.</param>
    /// <param name="data">Migratordata.</param>
    /// <returns>Wijziging aangebracht.</returns>
    public static bool MigrateCase<T>(XmlNode node, string attribName, MigratorData data)
      where T : struct, IConvertible // C#7.3 kent geen Enum-constraint
    {
      // An empty or missing attribute is left alone. A value that parses as T ignoring case is
      // rewritten to the enum's own spelling. For example, "SchuifKnop" with enumKnopTrigger
      // becomes "schuifknop". Enum.TryParse also accepts numeric text.
      bool wijziging = false;
      if (node != null)
      {
        XmlElement element = node as XmlElement;
        if (element != null)
        {
          if (element.HasAttribute(attribName))
          {
            string orgVal = element.GetAttribute(attribName);
            if (orgVal != string.Empty)
            {
              if (Enum.TryParse(orgVal, true, out T parsedValue))
              {
                // A value already spelled as the enum writes it counts as no change. The method
                // returns true only when the attribute was rewritten.
                if (orgVal != parsedValue.ToString())
                {
                  string newVal = parsedValue.ToString();
                  string mess = "Waarde van attribuut " + Lib.Kootjes(orgVal) + " naar " + Lib.Kootjes(newVal) + ".";
                  data.RegisterNodeComment(node, mess);
                  element.SetAttribute(attribName, newVal);
                  wijziging = true;
                }
              }
              else
              {
                // Unrecognised values stay as they are; only a node comment is logged.
                string mess = "Waarde " + Lib.Kootjes(orgVal) + " niet herkend voor attribuut: " + Lib.Kootjes(attribName) + ".";
                data.RegisterNodeComment(node, mess);
              }
            }
          }
        }
      }
      return wijziging;
    }
    /// <summary>
    /// The allowed options take the place of an enum. The first option that Lib.IsGelijk matches
    /// against the value supplies the spelling that is written back, and when no option matches,
    /// the value is kept and a comment is logged.
    /// </summary>
    public static bool MigrateCase(XmlNode node, string attribName, IEnumerable<string> opties, MigratorData data)
    {
      bool wijziging = false;
      if (node != null)
      {
        XmlElement element = node as XmlElement;
        if (element != null)
        {
          if (element.HasAttribute(attribName))
          {
            string orgVal = element.GetAttribute(attribName);
            if (orgVal != string.Empty)
            {
              string parsedValue = opties.FirstOrDefault(x => Lib.IsGelijk(x, orgVal));
              if (parsedValue != null)
              {
                if (orgVal != parsedValue.ToString())
                {
                  string newVal = parsedValue.ToString();
                  string mess = "Waarde van attribuut " + Lib.Kootjes(orgVal) + " naar " + Lib.Kootjes(newVal) + ".";
                  data.RegisterNodeComment(node, mess);
                  element.SetAttribute(attribName, newVal);
                  wijziging = true;
                }
              }
              else
              {
                string mess = "Waarde " + Lib.Kootjes(orgVal) + " niet herkend voor attribuut: " + Lib.Kootjes(attribName) + ".";
                data.RegisterNodeComment(node, mess);
              }
            }
          }
        }
      }
      return wijziging;
    }

    /// <summary>
    /// Verander een attribuutwaarde voor een bepaalde node.
    /// </summary>
    /// <param name="node">Te wijzigen node.</param>
    /// <param name="attribName">Attribuut-naam.</param>
    /// <param name="orgValue">Oorspronkelijke waarde.</param>
    /// <param name="newValue">Aan te passen waarde.</param>
    /// <param name="data">Migratordata.</param>
    /// <returns>Wijziging aangebracht.</returns>
    private static bool ConvertAttributeValue(XmlNode node, string attribName, string orgValue, string newValue, MigratorData data)
    {
      // Rewrites the attribute only when its value matches orgValue under Lib.IsGelijk and is not
      // already exactly newValue. This keeps the change count from growing when the step runs
      // again.
      bool wijziging = false;
      if (node != null)
      {
        XmlElement element = node as XmlElement;
        if (element != null)
        {
          if (element.HasAttribute(attribName))
          {
            string val = element.GetAttribute(attribName);
            if (Lib.IsGelijk(orgValue, val) && val != newValue)
            {
              string mess = "Waarde van attribuut " + Lib.Kootjes(val) + " naar " + Lib.Kootjes(newValue) + ".";
              data.RegisterNodeComment(node, mess);
              element.SetAttribute(attribName, newValue);
              wijziging = true;
            }
          }
        }
      }
      return wijziging;
    }

    /// <summary>
    /// Copies the value to the new name and then removes the old one. An existing attribute under
    /// the new name is overwritten. Returns true only when the old attribute was present.
    /// </summary>
    private static bool RenameAttribute(XmlElement node, string orgName, string newName, MigratorData data)
    {
      bool tested = false;
      if (node != null)
      {
        if (node.HasAttribute(orgName))
        {
          string val = node.GetAttribute(orgName);
          node.SetAttribute(newName, val);
          node.RemoveAttribute(orgName);
          string mess = "Attribute: '" + orgName + "' omgezet in '" + newName + "'";
          data.RegisterNodeComment(node, mess);
          tested = true;
        }
      }
      return tested;
    }

    /// <summary>
    /// A factor of exactly 1 does nothing. Otherwise the value, or defaultValue if the attribute is
    /// absent, is multiplied and truncated to an int. For example, 15 × 1.5 = 22.5 is written as
    /// "22".
    /// </summary>
    public static void MultiplyAttribute(XmlElement node, string attribName, double factor, double defaultValue, MigratorData data)
    {
      if (node != null)
      {
        if (factor != 1)
        {
          double attribVal = XmlHelper.GetDoubleAttributeValue(node, attribName, defaultValue);
          int nieuwVal = (int)(attribVal * factor);
          node.SetAttribute(attribName, nieuwVal.ToString());

          string mess = "Attribuutwaarde van " + Lib.Kootjes(attribName) + " gecorrigeerd met factor " + factor.ToString("0.0") + " naar " + nieuwVal.ToString() + ".";
          data.RegisterNodeComment(node, mess);
        }
      }
    }

    #endregion Directories

    #region Hulpfuncties

    /// <summary>
    /// Schrijf het migratielog en open het.
    /// </summary>
    /// <param name="data"></param>
    private static void WriteLog(MigratorData data)
    {
      // The log is written to data.WerkDir, and the file is overwritten because append is false.
      string logPath = Path.Combine(data.WerkDir, cLogFileNaam);

      using (StreamWriter file = new StreamWriter(logPath, false))
      {
        MetaAppInfo appInfo = data.AppInfo;
        file.WriteLine("****************************************************************************************");
        file.WriteLine("MIGRATIE LOG:");
        file.WriteLine("Uitvoerdatum: " + DateTime.Now.ToString());
        file.WriteLine("Werknaam:  " + appInfo.WerkNaam);
        file.WriteLine("Versie:    " + appInfo.FullVersionDesc);
        file.WriteLine("****************************************************************************************");
        file.WriteLine("");
        file.WriteLine("");
        file.WriteLine("-----------------------------------------------------------------------");
        file.WriteLine("   START: SAMENVATTING: ");
        file.WriteLine("-----------------------------------------------------------------------");
        file.WriteLine("");
        // An empty summary gives the single line "Geen opmerkingen.". Otherwise each summary line
        // is written with the cIndent prefix.
        if (data.SumLines.Count() == 0)
        {
          file.WriteLine(cIndent + "Geen opmerkingen.");
        }
        else
        {
          foreach (string line in data.SumLines)
          {
            file.WriteLine(cIndent + line);
          }
        }

        file.WriteLine("");
        file.WriteLine("-----------------------------------------------------------------------");
        file.WriteLine("   EINDE: SAMENVATTING: ");
        file.WriteLine("-----------------------------------------------------------------------");
        file.WriteLine("");
        file.WriteLine("");

        // All info lines follow the summary block unindented, in the order they were registered
        // during the run.
        foreach (string line in data.InfoLines)
        {
          file.WriteLine(line);
        }
      }

      OpenDocument(logPath);
    }

    private static void OpenDocument(string filePad)
    {
      // Opens the file in Notepad. Any exception from Process.Start is caught and dropped, so the
      // migration still finishes when the viewer cannot be started.
      try
      {
        Process d = Process.Start("notepad.exe", filePad);
      }
      catch (Exception e)
      {
        string mess = e.Message;
      }
    }

    /// <summary>
    /// Returns the existing or newly created child. A creation is logged on the parent only when a
    /// MigratorData is given.
    /// </summary>
    public static XmlNode GetOrCreateChildNode(XmlNode parent, string nodeTag, MigratorData data)
    {
      bool nieuw = false;
      XmlElement message = XmlHelper.CreateChildNodeIfNotExists(parent, nodeTag, out nieuw);
      if ((message != null) && (nieuw == true) && (data != null))
        data.RegisterNodeComment(parent, nodeTag + "-node toegevoegd.");
      return message;
    }

    #endregion Hulpfuncties

    #region DiverseHulpfuncties

    /// <summary>
    /// Hernoemen van ScoreListHoogNaarLaag naar KleinsteScoresBoven en de waarde omkeren.
    /// </summary>
    /// <param name="root"></param>
    /// <param name="data"></param>
    /// <returns>aantal wijzigingen</returns>
    private static int MigreerScoreLists(XmlElement root, MigratorData data)
    {
      // For every Herhaling in the document the attribute is renamed, then its meaning is
      // inverted. For example, ScoreListHoogNaarLaag="True" becomes KleinsteScoresBoven="False",
      // written through bool.ToString.
      int wijzigingen = 0;
      if (root != null)
      {
        XmlNodeList niveauNodes = root.SelectNodes("//Herhaling");
        foreach (XmlNode niveau in niveauNodes) // zelden >1
        {
          if (RenameAttribute(niveau as XmlElement, "ScoreListHoogNaarLaag", "KleinsteScoresBoven", data))
          {
            bool val = XmlHelper.GetBoolAttributeValue(niveau, "KleinsteScoresBoven", true);
            val = !val;
            XmlHelper.SetAttribute(niveau, "KleinsteScoresBoven", val.ToString());
            wijzigingen++;
          }
        }
      }
      return wijzigingen;
    }

    /// <summary>
    /// Accepts the document root (a node with no parent, or with the document as parent) or a
    /// Sectie element as owner of SpelBellen definitions. A null node and every other node give
    /// false.
    /// </summary>
    public static bool IsSpelBellenParent(XmlNode rootOfSectie)
    {
      bool resultaat = false;
      if (rootOfSectie == null)
      {
      }
      else
      if (rootOfSectie.ParentNode == null || rootOfSectie.ParentNode is XmlDocument)
      {
        resultaat = true;
      }
      else
      if (rootOfSectie.LocalName == "Sectie")
      {
        resultaat = true;
      }
      else
      {
      }
      return resultaat;
    }

    public static string GetSpelBelPad(string dirNaam)
    {
      // Resolved against StartupPars.DataDir, which Start has already pointed at the copy in the
      // work directory.
      return Path.Combine(StartupPars.DataDir, dirNaam);
    }

    public static string GetSpelBelDirNaam(string subDirOfFullPath)
    {
      // Turns a path into a name relative to DataDir. ".." parts are corrected first, then the
      // DataDir prefix is stripped, and finally one leading backslash is removed. For example,
      // "<DataDir>\vw_Bel" gives "vw_Bel". Null or empty input gives an empty string.
      string dirNaam = string.Empty;

      if (!string.IsNullOrEmpty(subDirOfFullPath))
      {
        dirNaam = Lib.IO.DotDotCorrectie(subDirOfFullPath);
        dirNaam = Lib.Tekst.StripBeginString(dirNaam, StartupPars.DataDir);
        dirNaam = RemoveVoorloopSlash(dirNaam);
      }

      return dirNaam;
    }

    public static bool BelDirInUse(XmlNode configNode, string subDirOfFullPath)
    {
      // True when any SpelBellen node in the document already has a BelDir equal to the normalised
      // name of the given path. Null or empty input gives false.
      bool inUseAlready = false;

      if (!string.IsNullOrEmpty(subDirOfFullPath))
      {
        XmlNodeList spelBelNodes = configNode.SelectNodes("//SpelBellen");
        string dirNaam = GetSpelBelDirNaam(subDirOfFullPath);
        foreach (XmlNode spelBellenNode in spelBelNodes)
        {
          inUseAlready = inUseAlready || Lib.IsGelijk(XmlHelper.GetStringAttribute(spelBellenNode, "BelDir", string.Empty), dirNaam);
        }

      }

      return inUseAlready;
    }

    public static string GetSpelBelID(string dirNaam, bool dirMoetBestaan)
    {
      // The ID is "gsb_" plus the directory name with every backslash removed. For example,
      // "sub\dir" becomes "gsb_subdir". With dirMoetBestaan set, the ID is emptied when the folder
      // does not exist under DataDir.
      string gsbID = string.Empty;

      if (!string.IsNullOrEmpty(dirNaam))
      {
        gsbID = "gsb_" + dirNaam.Replace("\\", "");

        if (dirMoetBestaan)
        {
          string deeldir = dirNaam;

          if (dirNaam.Substring(0, 1) == "\\")
          {
            deeldir = dirNaam.Substring(1);
          }
          string subDir = Path.Combine(StartupPars.DataDir, deeldir);
          if (!Directory.Exists(subDir))
          {
            gsbID = string.Empty;
          }
        }
      }

      return gsbID;
    }

    public static string GetNieuwSpelBelID(XmlNode rootOfSectieNode, string dirNaam, bool dirMoetBestaan)
    {
      // Adds a numeric suffix until no SpelBellen node with that ID exists. For example, if
      // "gsb_X" is taken, "gsb_X2", then "gsb_X3" and so on are tried. The suffix is never 1.
      string gsbID = GetSpelBelID(dirNaam, dirMoetBestaan);
      int suffix = 1;
      string gsbBasisID = gsbID;
      int count = DefSpelBellen.CountSpelBelNodes(rootOfSectieNode, gsbID);
      while (count > 0)
      {
        suffix++;
        gsbID = gsbBasisID + suffix.ToString();
        count = DefSpelBellen.CountSpelBelNodes(rootOfSectieNode, gsbID);
      }
      return gsbID;
    }

    public static bool SetOrAddCodeToAttribute(XmlNode node, string attributeName, string code, bool onlyIfNew)
    {
      // Appends the code to a pipe-separated attribute through AddCodetoPipeString and writes the
      // result back. Returns false only when the node is not an XmlElement.
      bool isValid = false;
      XmlElement voorwerpElement = node as XmlElement;
      if (voorwerpElement != null)
      {
        string attrValue = XmlHelper.GetStringAttribute(voorwerpElement, attributeName, string.Empty);
        attrValue = AddCodetoPipeString(attrValue, code, onlyIfNew);
        voorwerpElement.SetAttribute(attributeName, attrValue);
        isValid = true;
      }
      return isValid;
    }

    public static string AddCodetoPipeString(string pipeString, string code, bool onlyIfNew)
    {
      // Null is treated as an empty string. With onlyIfNew set, a code already present as a whole
      // segment is not added. For example, "A|B" plus "C" gives "A|B|C", "A|B" plus "B" stays
      // "A|B", and "" plus "C" gives "C".
      string attrValue = pipeString == null ? string.Empty : pipeString;
      if (!string.IsNullOrEmpty(code))
      {
        bool importValue = !onlyIfNew;
        if (onlyIfNew)
        {
          // controle op ontdubbeling
          importValue = attrValue.Split('|').Where(x => x == code).Count() == 0;
        }
        if (importValue)
        {
          attrValue += attrValue.Length == 0 ? string.Empty : "|";
          attrValue += code;
        }
      }
      return attrValue;
    }

    // returns SpelBel-ID-code
    // laagIndex kan een getal als string bevatten of bijv een teller-naam.
    public static string CreateSpelBelDef(XmlNode rootOfSectieNode, string dirNaam, string eventNaam, string filter, int laagIndex, Obraro.BelPars pars)
    {
      // These overloads convert laagIndex to a string and forward to the main overload at the
      // bottom. The first two pass dirMoetBestaan as false.
      return CreateSpelBelDef(rootOfSectieNode, dirNaam, eventNaam, filter, laagIndex.ToString(), pars);
    }
    public static string CreateSpelBelDef(XmlNode rootOfSectieNode, string dirNaam, string eventNaam, string filter, string laagIndex, Obraro.BelPars pars)
    {
      return CreateSpelBelDef(rootOfSectieNode, dirNaam, false, eventNaam, filter, laagIndex.ToString(), pars);

    }
    public static string CreateSpelBelDef(XmlNode rootOfSectieNode, string subDirBelImages, bool dirMoetBestaan, string eventNaam, string filter, int laagIndex, Obraro.BelPars pars)
    {
      // Forwards false instead of its own dirMoetBestaan argument to the main overload.
      return CreateSpelBelDef(rootOfSectieNode, subDirBelImages, false, eventNaam, filter, laagIndex.ToString(), pars);
    }

    /// <summary>
    /// Creates a SpelBellen definition only under the root or a Sectie. The directory name is
    /// normalised, a free ID is chosen, and the node is inserted right after any MutatieLog child.
    /// Returns the new ID, or an empty string when nothing was created.
    /// </summary>
    public static string CreateSpelBelDef(XmlNode rootOfSectieNode, string subDirBelImages, bool dirMoetBestaan, string eventNaam, string filter, string laagIndex, Obraro.BelPars pars)
    {
      string gsbID = string.Empty;
      if (IsSpelBellenParent(rootOfSectieNode))
      {
        string dirNaam = GetSpelBelDirNaam(subDirBelImages);

        if (!string.IsNullOrEmpty(dirNaam))
        {
          gsbID = GetNieuwSpelBelID(rootOfSectieNode, dirNaam, dirMoetBestaan);
          if (!string.IsNullOrEmpty(gsbID))
          {
            int insertPos = GetNodeInsertPos(rootOfSectieNode);
            XmlElement gsbElement = XmlHelper.CreateChildNodeAtPos(rootOfSectieNode, "SpelBellen", insertPos);
            gsbElement.SetAttribute("ID", gsbID);
            gsbElement.SetAttribute("BelDir", dirNaam);
            gsbElement.SetAttribute("Event", eventNaam);
            gsbElement.SetAttribute("TriggerFilter", filter);
            gsbElement.SetAttribute("LaagIndex", laagIndex);
            if (pars != null)
            {
              // Optional bell parameters are written onto the new element by BelPars.WriteValues;
              // without them only the five basic attributes are set.
              pars.WriteValues(gsbElement);
            }
          }
        }
      }
      return gsbID;
    }

    private static int GetNodeInsertPos(XmlNode parentOfDef)
    {
      // Position 0 puts the new node first. When a MutatieLog child exists, the node goes directly
      // after it, so the log stays at the top.
      int insertPos = 0;
      XmlElement mLogNode = XmlHelper.GetChild(parentOfDef, "MutatieLog");
      if (mLogNode != null)
      {
        insertPos = XmlHelper.GetNodeIndex(mLogNode) + 1;
      }
      return insertPos;
    }

    private static string GetTargetSpelBelPad(string voorwerpBelPad)
    {
      // Returns the first free folder name under DataDir formed as "vw_" plus the source folder
      // name, then "vw2_", "vw3_" and so on. For example, "…\Bellen" gives DataDir\vw_Bellen
      // unless that folder exists. An empty input returns an empty string.
      string pad = string.Empty;
      string prefix = "vw";
      if (string.IsNullOrEmpty(voorwerpBelPad))
      {
      }
      else
      {
        bool isVrij = false;
        string fileName = Path.GetFileName(voorwerpBelPad);
        int count = 0;
        while (!isVrij)
        {
          count++;
          string prefixedFileNaam = prefix + (count > 1 ? count.ToString() : string.Empty) + "_" + fileName;
          pad = GetSpelBelPad(prefixedFileNaam);
          isVrij = !Directory.Exists(pad);
        }
      }
      return pad;
    }

    private static bool MoveVoorwerpBelDir(string sourceDir, string targetDir, MigratorData data)
    {
      // Moves the folder only when both paths are given and differ, the source exists and the
      // target does not. Every outcome, including an exception from Directory.Move, is logged as
      // info, and nothing is thrown.
      bool successful = false;

      if (!string.IsNullOrEmpty(sourceDir) && !string.IsNullOrEmpty(targetDir))
      {
        if (!Lib.IsPadenGelijk(sourceDir, targetDir))
        {
          if (Directory.Exists(sourceDir) && !Directory.Exists(targetDir))
          {
            try
            {
              Directory.Move(sourceDir, targetDir);
              string mess = "Beldirectory verplaatst van: " + sourceDir + " naar: " + targetDir;
              data.RegisterInfo(mess);
            }
            catch (Exception e)
            {
              string mess = "Fout bij verplaatsen bel-directory uit voorwerp-directory: " + e.Message;
              data.RegisterInfo(mess);
            }
          }
          else
          if (!Directory.Exists(sourceDir))
          {
            string mess = "Fout bij verplaatsen bel-directory uit voorwerp-directory: beldirectory niet gevonden: " + sourceDir;
            data.RegisterInfo(mess);
          }
          else
          if (Directory.Exists(targetDir))
          {
            string mess = "Fout bij verplaatsen bel-directory uit voorwerp-directory: doeldirectory bestaat reeds: " + targetDir;
            data.RegisterInfo(mess);
          }
        }
      }
      else
      {
        string mess = "Onbekende fout bij verplaatsen bel-directory uit voorwerp-directory.";
        data.RegisterInfo(mess);
      }

      return successful;
    }

    public static XmlElement CreateGlobalSpelTellerDef(XmlNode root, string basisID, string eventNaam, string groepNaam)
    {
      // Returns null when a SpelTeller with this BasisID already exists or the root is null.
      // Otherwise a global SpelTeller is added under the SpelTellers container, which is created
      // after any MutatieLog when it is missing.
      XmlElement globalSpelTellerNode = null;
      if (root != null)
      {
        if (DefSpelTeller.GetSpelTellerNode(root, basisID) == null)
        {
          XmlNode spelTellerNodes = root.SelectSingleNode("SpelTellers");
          if (spelTellerNodes == null)
          {
            int insertPos = GetNodeInsertPos(root);
            spelTellerNodes = XmlHelper.CreateChildNodeAtPos(root, "SpelTellers", insertPos);
          }
          globalSpelTellerNode = XmlHelper.CreateChildNode(spelTellerNodes, "SpelTeller");
          globalSpelTellerNode.SetAttribute("BasisID", basisID);
          globalSpelTellerNode.SetAttribute("Event", eventNaam);
          globalSpelTellerNode.SetAttribute("GroepNaam", groepNaam);
          globalSpelTellerNode.SetAttribute("IsGlobal", true.ToString());
        }
      }
      return globalSpelTellerNode;
    }

    /// <summary>
    /// Converteer de groepnaam 'geen' van een spelteller naar een lege string.
    /// </summary>
    /// <param name="root"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    private static int UpdateSpelTellers(XmlElement root, MigratorData data)
    {
      // Same node-and-ancestor pattern as RemoveAttribute: GroepNaam on each SpelTeller, and the
      // "SpelTeller_GroepNaam" default on their ancestors, are cleared when the value is "geen".
      int teller = 0;
      if (root != null)
      {
        XmlNodeList spelTellerConfigNodes = root.SelectNodes("//SpelTeller");
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (object n in spelTellerConfigNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (UpdateTellerGroepNaam(n as XmlElement, "GroepNaam", data))
            {
              teller++;
            }
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        string orgParentAttrName = "SpelTeller_GroepNaam";
        foreach (XmlElement node in parentsUpToRoot)
        {
          if (UpdateTellerGroepNaam(node, orgParentAttrName, data)) teller++;
        }
      }
      return teller;
    }

    private static bool UpdateTellerGroepNaam(XmlElement node, string groepAttribute, MigratorData data)
    {
      // A value matching "geen" under Lib.IsGelijk becomes an empty string. Any other value, or a
      // missing attribute, gives false.
      bool tested = false;
      string orgGroepNaam = "geen";
      if (node != null)
      {
        if (node.HasAttribute(groepAttribute))
        {
          string val = node.GetAttribute(groepAttribute);
          if (Lib.IsGelijk(val, orgGroepNaam))
          {
            node.SetAttribute(groepAttribute, string.Empty);
            string mess = "'geen' omgezet in lege string voor attribuut: " + groepAttribute;
            data.RegisterNodeComment(node, mess);
            tested = true;
          }
        }
      }
      return tested;
    }

    private static int UpdateVoorwerpBellen(XmlElement root, MigratorData data)
    {
      // Three phases in order: convert each Voorwerp's bell attributes into a SpelBellen
      // definition, remove the "Voorwerp_" defaults of the old bell attributes on their ancestors,
      // and finally move the recorded bell folders to their new names.
      int wijzigingen = 0;

      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//Voorwerp");
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (object n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (MigreerBellen(node, data))
              wijzigingen++;
            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        // verwijderen oude bel-attributen bij default-node
        string[] obsoleteAttributes = new string[] { "BellenImageDir", "BellenConfigFile" };
        foreach (XmlElement node in parentsUpToRoot)
        {
          RemoveObsoleteDefaultAttributes(node, obsoleteAttributes, data);
        }

        // Wijzigen voorwerp-bel-directory-namen.
        foreach (string pad in data.VoorwerpBelDirs)
        {
          // The target name comes from GetTargetSpelBelPad, the same function MigreerBellen used
          // to write the BelDir into the config, and is recomputed at move time.
          string doelPad = GetTargetSpelBelPad(pad);
          MoveVoorwerpBelDir(pad, doelPad, data);
        }
      }
      return wijzigingen;
    }

    private static bool MigreerBellen(XmlElement voorwerpNode, MigratorData data)
    {
      bool treffer = false;

      // Only objects with BellenImageDir or BellenConfigFile are handled; without either, the
      // method returns false at once.
      treffer = XmlHelper.HasAttribute(voorwerpNode, "BellenImageDir") || XmlHelper.HasAttribute(voorwerpNode, "BellenConfigFile");
      if (treffer)
      {
        // Paths are resolved inside the object's PlaatjesDir, with "Voorwerpen" as the fallback.
        // When BellenImageDir is missing, the images folder falls back to the config file name
        // without its extension.
        string prefix = XmlHelper.GetDir(voorwerpNode, "PlaatjesDir", "Voorwerpen");
        string bellenconfigFile = XmlHelper.GetPadInDir(voorwerpNode, "BellenConfigFile", prefix);

        string bellenImagesDir = XmlHelper.GetPadInDir(voorwerpNode, "BellenImageDir", prefix, Path.GetFileNameWithoutExtension(bellenconfigFile));

        // A missing images folder is only logged. The bell attributes then stay on the node, and
        // the method still returns true because treffer is already set.
        if (!Directory.Exists(bellenImagesDir))
        {
          string bellenImageDirAtt = XmlHelper.GetStringAttribute(voorwerpNode, "BellenImageDir", string.Empty);
          string bellenConfigPadAtt = XmlHelper.GetStringAttribute(voorwerpNode, "BellenConfigFile", string.Empty);
          string mess = "Beldirectory bij belattributen BellenImageDir=\"" + bellenImageDirAtt + "\" en BellenConfigFile=\"" + bellenConfigPadAtt + "\" niet gevonden. (" + bellenImagesDir + ")";
          data.RegisterNodeComment(voorwerpNode, mess);
        }
        else
        {
          // The folder is recorded for the later move in UpdateVoorwerpBellen, and its future name
          // is computed now so the new definition can reference it.
          data.InventVoorwerpBelDir(bellenImagesDir);
          string gsbPad = GetTargetSpelBelPad(bellenImagesDir);

          XmlElement secNode = XmlHelper.GetSectieNode(voorwerpNode);
          // The definition goes into the object's section, or into the document root when the
          // object is not inside a section.
          if (secNode == null) secNode = XmlHelper.GetRootNode(voorwerpNode);

          string gsbDir = Path.GetFileName(gsbPad);
          string eventNaam = "Geen";
          string filter = string.Empty;
          // Event "Geen" and an empty filter are fixed. The layer index is copied from the object,
          // with "-1" when it has none.
          string laagIndex = XmlHelper.GetStringAttribute(voorwerpNode, "LaagIndex", "-1");

          Bellen bellen = Bellen.CreateFrom(bellenconfigFile, bellenImagesDir);

          string gsbID = CreateSpelBelDef(secNode, gsbDir, eventNaam, filter, laagIndex, bellen.Pars);

          string mess = "Spelbeldefinitie gegenereerd met code=" + Lib.Kootjes(gsbID) + " dir=" + Lib.Kootjes(gsbDir);
          data.RegisterNodeComment(voorwerpNode, mess);

          // spelcommando bij voorwerp opvoeren
          string spelCommand = enumAppActie.StartVoorwerpBellen.ToString() + "(" + gsbID + ")";
          // The start command is appended only if it is not already in KnopActie. KnopTrigger is
          // then overwritten with tellerwijziging whatever it was.
          SetOrAddCodeToAttribute(voorwerpNode, "KnopActie", spelCommand, true);
          voorwerpNode.SetAttribute("KnopTrigger", enumKnopTrigger.tellerwijziging.ToString());

          mess = "Knopactie " + Lib.Kootjes(spelCommand) + " toegevoegd aan attribuut: KnopActie";
          data.RegisterNodeComment(voorwerpNode, mess);
          mess = "Let op: daarbij trigger op " + Lib.Kootjes(enumKnopTrigger.tellerwijziging.ToString()) + " gezet.";
          data.RegisterNodeComment(voorwerpNode, mess);

          string[] obsoleteAttributes = new string[] { "BellenConfigFile", "BellenImageDir" };
          // The old attributes are removed only after everything above has read them.
          RemoveObsoleteAttributes(voorwerpNode, obsoleteAttributes, data);

          treffer = true;
        }
      }
      return treffer;
    }

    private static void RemoveObsoleteAttributes(XmlElement element, IEnumerable<string> attribuutLijst, MigratorData data)
    {
      if (XmlHelper.HasAttributeFromList(element, attribuutLijst))
      {
        // Builds a comma-separated list of the quoted names that were really removed. The node
        // comment is written only when that list is not empty.
        string zooi = string.Empty;

        // de attributen verwijderen en registreren.
        foreach (string attribName in attribuutLijst)
        {
          if (element.HasAttribute(attribName))
          {
            element.RemoveAttribute(attribName);
            zooi = zooi + (zooi.Length > 0 ? ", " : string.Empty) + Lib.Kootjes(attribName);
          }
        }

        if (zooi != string.Empty)
        {
          string mess = "Verwijderde bel-attributen: " + zooi;
          data.RegisterNodeComment(element, mess);
        }
      }
    }

    private static int RemoveObsoleteDefaultAttributes(XmlElement element, IEnumerable<string> attribuutLijst, MigratorData data)
    {
      // Removes the "Voorwerp_"-prefixed defaults from one ancestor, logs each removal and returns
      // how many there were.
      int aantalVerwijderingen = 0;
      if (element != null)
      {
        foreach (string attribName in attribuutLijst)
        {
          string defName = "Voorwerp_" + attribName;
          if (element.HasAttribute(defName))
          {
            element.RemoveAttribute(defName);
            string mess = "Bel attribuut: \"" + defName + "\" verwijderd.";
            data.RegisterNodeComment(element, mess);
            aantalVerwijderingen++;
          }
        }
      }
      return aantalVerwijderingen;
    }

    #endregion
    #region VOORWERP SOORTEN ANALYSE
    private static void CreateVoorwerpDoc(XmlElement  node)
    {
      // Fills both mapping tables, writes an HTML report to Voorwerpen.html in the output
      // directory and opens it with the default shell handler.
      string pad = Path.Combine(StartupPars.OutPutDir, "Voorwerpen.html");

      FillPropToAttMapping();
      FillSoortIDtoValueMapping();

      XmlDocument doc = CreateDoc(node);
      Lib.WriteXml(pad, doc);

      Process.Start(pad);
    }

    /// <summary>
    /// The key is a new array on every call. Arrays compare by reference, so entries in
    /// _mappingSoortIDToValue are found by scanning Key[0] and Key[1], as VervangSoortID does, not
    /// by looking up a key.
    /// </summary>
    private static string[] GetMappingKey(string soortID, string attributeName)
    {
      return new string[] { soortID, attributeName };
    }

    /// <summary>
    /// Builds a plain html/head/body document. divOutput receives one numbered table per object
    /// kind. divCode receives the generated C# lines from SchrijfPropToAttMapping and
    /// SchrijfTypeTabel.
    /// </summary>
    private static XmlDocument CreateDoc(XmlElement node)
    {
      XmlDocument doc = new XmlDocument();
      XmlElement html = doc.CreateElement("html");
      doc.AppendChild(html);
      XmlElement head = doc.CreateElement("head");
      html.AppendChild(head);
      XmlElement body = doc.CreateElement("body");
      html.AppendChild(body);

      XmlElement div = HtmlHelper.AddDiv(body);

      #region header
      HtmlHelper.AddHeaderTekst(div, "h1", "Voorwerp attributen.");
      #endregion

      #region Algemene informatie

      XmlElement divOutput = HtmlHelper.AddDiv(body);
      XmlElement divCode = HtmlHelper.AddDiv(body);

      if (CreateMappingPropToAtt)
      {
        SchrijfPropToAttMapping(node, divCode);
      }

      #endregion

      #region SoortID-lijst

      // The object kinds that get a table in the report, in the order they are numbered.
      string[] sootIDsToDisplay = new string[] {
         "CurMoeilijkheidsgraad",
  "Deactiveringslaag",
  "EindKnop",
  "Klok",
  "LevelNr",
  "LogoBoven",
  "LogoLinks" ,
  "LogoLinksBoven" ,
  "LogoLinksOnder" ,
  "LogoOnder" ,
  "LogoRechts",
  "LogoRechtsBoven",
  "LogoRechtsOnder" ,
  "MinMoeilijkheidsgraad",
  "SchuifKnopBoven",
  "SchuifKnopLinks",
  "SchuifKnopOnder" ,
  "SchuifKnopRechts",
  "SluitKnop",
  "SluitKnopBoven" ,
  "SluitKnopLinks" ,
  "SluitKnopOnder",
  "SluitKnopRechts" ,
  "Standaard",
  "StandaardKnop" ,
  "Telknop",
  "VolgendeLevelKnop"
  };

      // The numbering starts at 1, and each entry shows "n)" above its SoortID in bold.
      int count = 0;
      foreach (string soortID in sootIDsToDisplay)
      {
        count++;
        XmlElement div2 = HtmlHelper.AddDiv(divOutput);
        HtmlHelper.AddLineBreak(div2);
        HtmlHelper.AddTekst(div2, count.ToString() + ")");
        HtmlHelper.AddLineBreak(div2);
        HtmlHelper.AddTekst(div2, "SoortID = ");
        HtmlHelper.AddBoldTekst(div2, soortID);
        SchrijfTypeTabel(soortID, div2, divCode, node);
      }

      #endregion

      return doc;
    }

    private static void SchrijfPropToAttMapping(XmlElement node, XmlElement divOutput)
    {
      // For every VoorwerpDef property, sorted by name, writes a "_mappingPropToAtt.Add" line
      // using the current mapping. Properties with no mapping get "<>" as the attribute name.
      VoorwerpDef vwDef = new VoorwerpDef(node);

      foreach (string naam in typeof(VoorwerpDef).GetProperties().OrderBy(x => x.Name).Select(y => y.Name))
      {
        string attrNaam = "<>";
        if (_mappingPropToAtt.ContainsKey(naam))
        {
          attrNaam = _mappingPropToAtt[naam];
        }

        string output = "_mappingPropToAtt.Add(\"" + naam + "\", \"" + attrNaam + "\");";
        HtmlHelper.AddTekst(divOutput, output, true);
      }
    }

    private static void SchrijfTypeTabel(string soortID, XmlElement div, XmlElement divCode, XmlElement configNode)
    {
      // Builds a four-column table (Property, Attribuut, Default, Waarde) with a row for each
      // VoorwerpDef property whose value on an object of this kind differs from its value on a
      // bare element.
      XmlElement table = HtmlHelper.AddTable(div);

      XmlElement headerRow = HtmlHelper.AddTableRow(table);
      HtmlHelper.AddTableHeader(headerRow, "Property");
      HtmlHelper.AddTableHeader(headerRow, "Attribuut");
      HtmlHelper.AddTableHeader(headerRow, "Default");
      HtmlHelper.AddTableHeader(headerRow, "Waarde");

      // Two temporary elements are created in the config's document but never inserted: one
      // without attributes as the baseline, and one with only SoortID set.
      XmlElement zeroNode = configNode.OwnerDocument.CreateElement("dummy");
      VoorwerpDef vwDef0 = new VoorwerpDef(zeroNode);

      XmlElement typedNode = configNode.OwnerDocument.CreateElement("dumm2");
      typedNode.SetAttribute("SoortID", soortID);
      VoorwerpDef vwDef = new VoorwerpDef(typedNode);

      // These properties are never reported, even when they differ between the two objects.
      string[] ROpropNamen = new string[] { "SoortID", "IsKnownSoortID", "UniqueID", "TekenBreedte", "TekenHoogte", "RawDeltaX", "RawDeltaY", "AniStartCenter", "AniStartOrientation", "PlaatjePad", "SchuifPlaatjeBovenPad", "SchuifPlaatjeOnderPad" };
      foreach (PropertyInfo info in typeof(VoorwerpDef).GetProperties().OrderBy(x => x.Name))
      {
        object vwDef0Value = info.GetValue(vwDef0);
        object vwDefValue = info.GetValue(vwDef);
        // A property that is null on either object is skipped, and so is any property whose two
        // values are Equal.
        if (vwDef0Value != null && vwDefValue != null)
        {
          if (!vwDef0Value.Equals(vwDefValue))
          {
            string propNaam = info.Name;
            if (!ROpropNamen.Contains(propNaam))
            {
              string attrNaam = string.Empty;
              if (_mappingPropToAtt.ContainsKey(info.Name))
              {
                attrNaam = _mappingPropToAtt[info.Name];
              }

              // A whole-number orientation becomes an "Orientatie" code line. A fractional one is
              // shown as the "[RANDOM]" marker instead of its value.
              if (PropIsOrientation(propNaam))
              {
                if (IsGeheelGetal((double)vwDefValue))
                {
                  SchrijfCodeRegel(divCode, soortID, "Orientatie", (double)vwDefValue);
                }
                else
                {
                  vwDefValue = _random;
                }
              }
              if (PropIsCenter(propNaam))
              {
                // The raw delta is scale-corrected and subtracted from the center, and the result
                // is scale-inverted. Only when both coordinates are whole numbers are CenterX,
                // CenterY, DeltaX and DeltaY written as code lines and the cell shown as
                // "x|dx|y|dy". Otherwise the cell shows "[RANDOM]".
                double x = vwDef.RawDeltaX;
                double y = vwDef.RawDeltaY;
                double puntX = ((Point)vwDefValue).X;
                double puntY = ((Point)vwDefValue).Y;
                puntX = (puntX - ScaleHelper.CorrectSize(x));
                puntY = (puntY - ScaleHelper.CorrectSize(y));
                puntX = ScaleHelper.InvertCorrectX(puntX);
                puntY = ScaleHelper.InvertCorrectY(puntY);
                if (IsGeheelGetal(puntX) && IsGeheelGetal(puntY))
                {
                  vwDefValue = string.Join("|", new double[] { puntX, x, puntY, y }.Select(x1 => x1.ToString()));
                  SchrijfCodeRegel(divCode, soortID, "CenterX", puntX);
                  SchrijfCodeRegel(divCode, soortID, "CenterY", puntY);
                  SchrijfCodeRegel(divCode, soortID, "DeltaX", x);
                  SchrijfCodeRegel(divCode, soortID, "DeltaY", y);
                }
                else
                {
                  vwDefValue = _random;
                }
              }

              // Width and height are shown through InvertCorrectSize, for the default column as
              // well as the value column.
              if (attrNaam == "Breedte" || attrNaam == "Hoogte")
              {
                vwDef0Value = ScaleHelper.InvertCorrectSize((double)vwDef0Value);
                vwDefValue = ScaleHelper.InvertCorrectSize((double)vwDefValue);
              }

              XmlElement tableRow = HtmlHelper.AddTableRow(table);
              HtmlHelper.AddTableCell(tableRow, info.Name);
              HtmlHelper.AddTableCell(tableRow, attrNaam);
              HtmlHelper.AddTableCell(tableRow, vwDef0Value.ToString());
              HtmlHelper.AddTableCell(tableRow, vwDefValue.ToString());

              string targetVal = vwDefValue.ToString();
              // Mapping names that are empty or start with '<' stand for derived or obsolete
              // properties, so no code line is produced for them.
              if (CreateMappingCodeSoortIDtoValue)
              {
                if (string.IsNullOrEmpty(attrNaam))
                {
                }
                else
                if (!string.IsNullOrEmpty(attrNaam) && attrNaam[0] == '<')
                {
                }
                else
                {
                  // The line has the same form as the entries in FillSoortIDtoValueMapping.
                  SchrijfCodeRegel(divCode, soortID, attrNaam, targetVal);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// True when the value has no fractional part. For example, 3.0 gives true, 2.5 gives false,
    /// and -2.5 gives false because Floor gives -3.
    /// </summary>
    private static bool IsGeheelGetal(double value)
    {
      return (value - Math.Floor(value)) == 0;
    }

    private static bool PropIsOrientation(string naam)
    {
      return naam == "Orientation";
    }

    private static bool PropIsCenter(string naam)
    {
      return naam == "Center";
    }

    private static void SchrijfCodeRegel(XmlElement target, string soortID, string attrib, double value)
    {
      SchrijfCodeRegel(target, soortID, attrib, value.ToString());
    }

    private static void SchrijfCodeRegel(XmlElement target, string soortID, string attrib, string value)
    {
      // Writes a "_mappingSoortIDToValue.Add(GetMappingKey(…), …);" line with verbatim strings,
      // followed by a line break in the HTML.
      HtmlHelper.AddTekst(target, "_mappingSoortIDToValue.Add(GetMappingKey(@\"" + soortID + "\", @\"" + attrib + "\"), @\"" + value + "\");");
      HtmlHelper.AddLineBreak(target);
    }
    #endregion

    #region ROOT VOORWERP-ATTRIBUTEN
    private static int UpdateVoorwerpen(XmlElement root, MigratorData data)
    {
      // Updates each Voorwerp, then cleans obsolete defaults on the unique set of their ancestors.
      // Only changes on the objects themselves are counted; changes on ancestors are logged but
      // not counted.
      int wijzigingen = 0;

      if (root != null)
      {
        XmlNodeList alleNodes = root.SelectNodes("//Voorwerp");
        List<XmlElement> parentsUpToRoot = new List<XmlElement>();

        foreach (object n in alleNodes)
        {
          XmlElement node = n as XmlElement;
          if (node != null)
          {
            if (UpdateVoorwerp(node, data))
              wijzigingen++;
            // Setting IsEmpty to true drops the element's child nodes and makes it serialise as a
            // self-closing tag. Here that is done when the element's InnerText is empty.
            if (node.InnerText == string.Empty) node.IsEmpty = true;

            List<XmlElement> parents = XmlHelper.GetParentElements(node);
            Lib.AddToUniqueList(parentsUpToRoot, parents);
          }
        }

        foreach (XmlElement node in parentsUpToRoot)
        {
          UpdateVoorwerpParent(node, data);
        }
      }
      return wijzigingen;
    }

    // voorwerpSoort migratie is eenvoudig: Wijzigen definitie en verwijderen attribuut uit node
    private static bool UpdateVoorwerp(XmlElement voorwerpNode, MigratorData data)
    {
      bool isWijziging = false;

      // The SoortID conversion runs first, so the attributes it copies from the mapping table are
      // already present when the obsolete knob attributes are replaced.
      VervangSoortID(voorwerpNode, data);

      // vervangen ObsoleteKnopTriggerAttributes
      List<string> vervangenAttrs = VervangObsoleteAttributes(voorwerpNode, VoorwerpDef.ObsoleteKnopTriggerAttributes, VoorwerpDef.LeesEnSchrijfKnopTrigger);
      // Uses |= so that both replacements always run, even when the first one already reported a
      // change.
      isWijziging |= SchrijfVervangenObsoletes(voorwerpNode, vervangenAttrs, "KnopTrigger", data);
      
      // vervangen ObsoleteKnopActieAttributes
      vervangenAttrs = VervangObsoleteAttributes(voorwerpNode, VoorwerpDef.ObsoleteKnopActieAttributes, VoorwerpDef.LeesEnSchrijfKnopActies);
      isWijziging |= SchrijfVervangenObsoletes(voorwerpNode, vervangenAttrs, "KnopActie", data);

      return isWijziging;
    }

    // verwijderen default-definities van obsolete attributen bij parent-nodes
    private static bool UpdateVoorwerpParent(XmlElement parentNode, MigratorData data)
    {
      bool isWijziging = false;

      // The default SoortID on ancestors is dropped silently, with no node comment, because
      // VervangSoortID removes SoortID from every object.
      string defSoortID = "Voorwerp_SoortID";  
      if (parentNode.HasAttribute(defSoortID))
      {
        parentNode.RemoveAttribute(defSoortID);
      }

      // vervangen ObsoleteKnopTriggerAttributes-default-def.
      List<string> vervangenAttrs = VervangObsoleteDefaultAttributes(parentNode, VoorwerpDef.ObsoleteKnopTriggerAttributes);
      isWijziging |= SchrijfVervangenDefaultObsoletes(parentNode, vervangenAttrs, "KnopTrigger", data);

      // vervangen ObsoleteKnopActieAttributes
      vervangenAttrs = VervangObsoleteDefaultAttributes(parentNode, VoorwerpDef.ObsoleteKnopActieAttributes);
      isWijziging |= SchrijfVervangenDefaultObsoletes(parentNode, vervangenAttrs, "KnopActie", data);

      return isWijziging;
    }

    private static void VervangSoortID(XmlElement voorwerpNode, MigratorData data)
    {
      if (voorwerpNode != null)
      {
        string soortID = XmlHelper.GetStringAttribute(voorwerpNode, "SoortID", string.Empty);
        // Empty SoortIDs and "Standaard" are not converted, but the SoortID attribute is still
        // removed below.
        if ((soortID != string.Empty) && (!Lib.IsGelijk(soortID, "Standaard")))
        {
          // Linear scan over the table on the SoortID part of the key, using Lib.IsGelijk. Object
          // attributes that are already set take precedence over the table values.
          var opv = _mappingSoortIDToValue.Where(x => Lib.IsGelijk(x.Key[0], soortID));
          if (opv.Count() > 0)
          {
            foreach (KeyValuePair<string[], string> mappingItem in opv)
            {
              string attribName = mappingItem.Key[1];
              string val = mappingItem.Value;
              if (!voorwerpNode.HasAttribute(attribName))
              {
                // neem standaardwaarde over
                val = XmlHelper.GetDefaultAttributeValueFromParents(voorwerpNode, attribName, val);
                voorwerpNode.SetAttribute(attribName, val);
                // A layer index of int.MaxValue, the value the table holds for LaagIndex, is
                // written as "-1". This also allows ComprimeerVoorwerpLayout to drop it as
                // redundant.
                if ((attribName == "LaagIndex") && XmlHelper.GetIntValue(val, -1) == int.MaxValue)
                {
                  voorwerpNode.SetAttribute("LaagIndex", "-1"); // migreer ingestelde maximale laagindex terug naar inactief.
                }
              }
            }
            string mess = "SoortID '" + soortID + "' op voorwerpnode geconverteerd.";
            data.RegisterNodeComment(voorwerpNode, mess);

            // VoorwerpAttributen comprimeren tot kortere layoutdata
            ComprimeerVoorwerpLayout(voorwerpNode, data);
          }
          else
          {
            // An unknown SoortID adds no attributes. It is only logged, and it is removed below
            // like every other SoortID.
            string mess = "Onbekende SoortID '" + soortID + "' op voorwerpnode verwijderd.";
            data.RegisterNodeComment(voorwerpNode, mess);
          }
        }
        // SoortID van alle voorwerpen verwijderen
        if (voorwerpNode.HasAttribute("SoortID"))
        {
          voorwerpNode.RemoveAttribute("SoortID");
        }
      }
    }

    #region LAYOUT COMPRIMEREN
    private static void ComprimeerVoorwerpLayout(XmlElement voorwerpNode, MigratorData data)
    {
      // Only slide buttons are compressed. A missing KnopTrigger reads as geen and leaves the node
      // unchanged.
      enumKnopTrigger knopTrigger = XmlHelper.GetEnumValue(voorwerpNode, "KnopTrigger", enumKnopTrigger.geen);

      if (knopTrigger == enumKnopTrigger.schuifknop)
      {
        double centerX = XmlHelper.GetDoubleAttributeValue(voorwerpNode, "CenterX", double.NaN);
        double centerY = XmlHelper.GetDoubleAttributeValue(voorwerpNode, "CenterY", double.NaN);
        double orientatie = XmlHelper.GetDoubleAttributeValue(voorwerpNode, "Orientatie", double.NaN);
        // NaN is the fallback for a missing value, so all three values must be present. A side of
        // geen from GetLayoutZijde also leaves the node as it is.
        if (!double.IsNaN(centerX) && !double.IsNaN(centerY) && !double.IsNaN(orientatie))
        {
          enumVoorwerpLayoutZijde zijde = VoorwerpDef.GetLayoutZijde(centerX, centerY, orientatie);
          if (zijde != enumVoorwerpLayoutZijde.geen)
          {
            string schuifKnopPlaatje = XmlHelper.GetStringAttribute(voorwerpNode, "SchuifPlaatjeBoven", "Schuif.png");
            string schuifKnop2Plaatje = XmlHelper.GetStringAttribute(voorwerpNode, "SchuifPlaatjeOnder", "Schuif2.png");
            string[] items;
            List<string> comprimeerbareAttributen;

            // Image names are put into the layout only when either one differs from the defaults
            // "Schuif.png" and "Schuif2.png", and only then are the two image attributes removed.
            if (schuifKnopPlaatje != "Schuif.png" || schuifKnop2Plaatje != "Schuif2.png")
            {
              // afwijkende plaatjes, deze dus specifiek aangeven
              items = new string[] { zijde.ToString(), schuifKnopPlaatje, schuifKnop2Plaatje };
              comprimeerbareAttributen = new List<string>() { "CenterX", "CenterY", "Orientatie", "SchuifPlaatjeBoven", "SchuifPlaatjeOnder" };
            }
            else
            {
              items = new string[] { zijde.ToString() };
              comprimeerbareAttributen = new List<string>() { "CenterX", "CenterY", "Orientatie" };
            }

            string itemString = ActionString.GetItemString(enumVoorwerpLayout.SchuifKnop, items);

            voorwerpNode.SetAttribute("Layout", itemString);
            // Layout is placed directly after KnopTrigger in the attribute order, before
            // KnopTrigger itself might be removed as redundant.
            XmlHelper.MoveAttributeAfter(voorwerpNode, "Layout", "KnopTrigger");

            // LaagIndex -1, DeltaX 0, DeltaY 0 and KnopTrigger schuifknop are dropped only when
            // the node and its ancestor defaults imply no other value.
            if (TestLayoutMaaktRedundant(voorwerpNode, "LaagIndex", -1))
            {
              comprimeerbareAttributen.Add("LaagIndex");
            }

            if (TestLayoutMaaktRedundant(voorwerpNode, "DeltaX", 0))
            {
              comprimeerbareAttributen.Add("DeltaX");
            }

            if (TestLayoutMaaktRedundant(voorwerpNode, "DeltaY", 0))
            {
              comprimeerbareAttributen.Add("DeltaY");
            }

            if (TestLayoutMaaktRedundant(voorwerpNode, "KnopTrigger", enumKnopTrigger.schuifknop.ToString()))
            {
              comprimeerbareAttributen.Add("KnopTrigger");
            }

            // Breedte is removed in every compressed case, whether or not its value was redundant.
            comprimeerbareAttributen.Add("Breedte");

            // The returned list of removed names is what gets logged next to the new Layout value.
            List<string> attribuutLijst = XmlHelper.RemoveAttributes(voorwerpNode, comprimeerbareAttributen);

            SchrijfLayoutComprimering(voorwerpNode, attribuutLijst, itemString, data);
          }
        }
      }
    }

    private static bool TestLayoutMaaktRedundant(XmlElement node, string attribNaam, string layoutWaarde)
    {
      // Redundant only when the node's own value, read with layoutWaarde as fallback, equals
      // layoutWaarde, and no ancestor default says otherwise.
      bool isRedundant = XmlHelper.GetStringAttribute(node, attribNaam, layoutWaarde) == layoutWaarde;
      if (isRedundant)
      {
        // The sentinel suffix makes "no ancestor default" distinguishable from a default that
        // equals layoutWaarde. Both count as redundant; any other inherited value does not.
        string anderWaarde = layoutWaarde + "!@#$%^&";
        string val = XmlHelper.GetDefaultAttributeValueFromParents(node, attribNaam, anderWaarde);
        isRedundant = val == anderWaarde || val == layoutWaarde;
      }
      return isRedundant;
    }
    private static bool TestLayoutMaaktRedundant(XmlElement node, string attribNaam, double layoutWaarde)
    {
      // The numeric overloads compare through ToString, so, for example, 0 is matched as the text
      // "0" and -1 as "-1".
      return TestLayoutMaaktRedundant(node, attribNaam, layoutWaarde.ToString());
    }
    private static bool TestLayoutMaaktRedundant(XmlElement node, string attribNaam, int layoutWaarde)
    {
      return TestLayoutMaaktRedundant(node, attribNaam, layoutWaarde.ToString());
    }

    #endregion LAYOUT COMPRIMEREN

    #endregion ROOT VOORWERP

    #region CONVERSION MAPPING

    // example 
    // "AniStartCenter": where "AniStartCenter" is the actual name of attribute in VoorwerpDef
    // value "Center" is then attribute in xml of voorwerpsetting to get actual value.
    // tweestaps vertaling dus, by design
    private static Dictionary<string, string> _mappingPropToAtt = new Dictionary<string, string>();


    // here we create a mapping of unique combinations of old SoortID + Attribuutnaam --> default value
    //
    // [SoortID] -----[Attribuut] -----[DefaultValue]
    // ["LogoLinks"]--["CenterX"]---- ["INT"]
    private static Dictionary<string[], string> _mappingSoortIDToValue = new Dictionary<string[], string>();

    /// <summary>
    /// Shown in report cells instead of a fractional orientation or a center that is not a whole
    /// number.
    /// </summary>
    private static string _random = "[RANDOM]";

    private static void FillPropToAttMapping()
    {
      // Cleared first because Dictionary.Add throws on a duplicate key, and the table is static,
      // so it may be filled again by a later Start or by CreateVoorwerpDoc.
      _mappingPropToAtt.Clear();
      // Key is a VoorwerpDef property name; value is the config attribute it is read from. Values
      // starting with '<' mark derived, automatic or obsolete properties that have no attribute of
      // their own.
      _mappingPropToAtt.Add("AanraakGeluidCode", "AanraakGeluidCode");
      _mappingPropToAtt.Add("AniCode", "AniCode");
      _mappingPropToAtt.Add("AniDuur", "AniDuur");
      _mappingPropToAtt.Add("AniReverseTrigger", "AniReverseTrigger");
      _mappingPropToAtt.Add("AniStartBreedte", "<TD: afgeleidde>");
      _mappingPropToAtt.Add("AniStartCenter", "<TD: afgeleidde>");
      _mappingPropToAtt.Add("AniStartHoogte", "<TD: afgeleidde>");
      _mappingPropToAtt.Add("AniStartOpacity", "<TD: afgeleidde>");
      _mappingPropToAtt.Add("AniStartOrientation", "<TD: afgeleidde>");
      _mappingPropToAtt.Add("AniTrigger", "AniTrigger");
      _mappingPropToAtt.Add("AniZichtbaarNaEinde", "AniZichtbaarNaEinde");
      _mappingPropToAtt.Add("AniZichtbaarVoorStart", "AniZichtbaarVoorStart");
      _mappingPropToAtt.Add("BellenConfigFile", "BellenConfigFile");
      _mappingPropToAtt.Add("BellenImageDir", "BellenImageDir");
      _mappingPropToAtt.Add("BlokTouch", "BlokTouch");
      _mappingPropToAtt.Add("Breedte", "Breedte");
      _mappingPropToAtt.Add("CanMove", "CanMove");
      _mappingPropToAtt.Add("CanPress", "CanPress");
      _mappingPropToAtt.Add("CanRotate", "CanRotate");
      _mappingPropToAtt.Add("CanScale", "CanScale");
      _mappingPropToAtt.Add("Center", "<BEREKENING>");
      _mappingPropToAtt.Add("HasAnimatie", "<Afgeleid aanwezigheid trigger.>");
      _mappingPropToAtt.Add("HasDefaultCenter", "<Afgeleid: attribuut aanwezeig>");
      _mappingPropToAtt.Add("HasDefaultMaxSize", "<Afgeleid: attribuut aanwezeig>");
      _mappingPropToAtt.Add("HasDefaultMinSize", "<Afgeleid: attribuut aanwezeig>");
      _mappingPropToAtt.Add("HasDefaultOrientatie", "<Afgeleid: attribuut aanwezeig>");
      _mappingPropToAtt.Add("HasDefaultSize", "<Afgeleid: attribuut aanwezeig>");
      _mappingPropToAtt.Add("HerhalingID", "HerhalingID");
      _mappingPropToAtt.Add("Hoogte", "Hoogte");
      _mappingPropToAtt.Add("InvoerPadDir", "InvoerPadDir");
      _mappingPropToAtt.Add("IsAanraakKnop", "<Obsolete>");
      _mappingPropToAtt.Add("IsEindeLevelKnop", "IsEindeLevelKnop");
      _mappingPropToAtt.Add("IsGeluidVlagKnop", "IsGeluidVlagKnop");
      _mappingPropToAtt.Add("IsInactiefResetter", "IsInactiefResetter");
      _mappingPropToAtt.Add("IsIndrukKnop", "<Obsolete>");
      _mappingPropToAtt.Add("IsKnownSoortID", "<>"); // vervallen na conversie SoortID naar attributen
      _mappingPropToAtt.Add("IsLogo", "<Volgt uit Type>");
      _mappingPropToAtt.Add("IsSchuifKnop", "<Obsolete>");
      _mappingPropToAtt.Add("IsSluitknop", "IsSluitknop");
      _mappingPropToAtt.Add("IsStopKlokKnop", "IsStopKlokKnop");
      _mappingPropToAtt.Add("IsTelKnop", "IsTelKnop");
      _mappingPropToAtt.Add("IsTeller", "IsTeller");
      _mappingPropToAtt.Add("IsTellerKnop", "IsTellerKnop");
      _mappingPropToAtt.Add("IsVerdwijnKnop", "IsVerdwijnknop");
      _mappingPropToAtt.Add("IsVolgendeLevelknop", "IsVolgendeLevelKnop");
      _mappingPropToAtt.Add("KlokInterval", "KlokInterval");
      _mappingPropToAtt.Add("KnopActieGeluidCode", "KnopActieGeluidCode");
      _mappingPropToAtt.Add("KnopActies", "KnopActie");
      _mappingPropToAtt.Add("KnopTrigger", "KnopTrigger");
      _mappingPropToAtt.Add("LaagIndex", "LaagIndex");
      _mappingPropToAtt.Add("LaatLosGeluidCode", "LaatLosGeluidCode");
      _mappingPropToAtt.Add("LogDataPad", "LogDataPad");
      _mappingPropToAtt.Add("ManipuleerbaarheidsType", "ManipuleerbaarheidsType");
      _mappingPropToAtt.Add("MaxSize", "MaxSize");
      _mappingPropToAtt.Add("MinSize", "MinSize");
      _mappingPropToAtt.Add("Moeilijkheidsgraad", "Moeilijkheidsgraad");
      _mappingPropToAtt.Add("OmloopTijd", "Omlooptijd");
      _mappingPropToAtt.Add("Opacity", "Opacity");
      _mappingPropToAtt.Add("Orientation", "<BEREKENING>");
      _mappingPropToAtt.Add("PadToExe", "PadToExe");
      _mappingPropToAtt.Add("PlaatjeFileName", "Plaatje");
      _mappingPropToAtt.Add("PlaatjePad", "Plaatje");
      _mappingPropToAtt.Add("PlaatjesDir", "PlaatjesDir");
      _mappingPropToAtt.Add("RawDeltaX", "<TD: Center> ");
      _mappingPropToAtt.Add("RawDeltaY", "<TD: Center> ");
      _mappingPropToAtt.Add("ReleaseBijIndrukken", "ReleaseBijIndrukken");
      _mappingPropToAtt.Add("ResetAllTellers", "ResetAllTellers");
      _mappingPropToAtt.Add("ResetTeller", "ResetTeller");
      _mappingPropToAtt.Add("SchuifBovenlaagCenterActief", "SchuifBovenlaagCenterActief");
      _mappingPropToAtt.Add("SchuifBovenlaagCenterRust", "SchuifBovenlaagCenterRust");
      _mappingPropToAtt.Add("SchuifOnderlaagCenterActief", "SchuifOnderlaagCenterActief");
      _mappingPropToAtt.Add("SchuifOnderlaagCenterRust", "SchuifOnderlaagCenterRust");
      _mappingPropToAtt.Add("SchuifPlaatjeBovenFileName", "SchuifPlaatjeBoven");
      _mappingPropToAtt.Add("SchuifPlaatjeOnderFileName", "SchuifPlaatjeOnder");
      _mappingPropToAtt.Add("SoortID", "SoortID");
      _mappingPropToAtt.Add("TekenBreedte", "<Afgeleid van Breedte en AniStartBreedte>"); // automatisch berekende waarde
      _mappingPropToAtt.Add("TekenHoogte", "<Afgeleid van Hoogte en AniStartHoogte>");
      _mappingPropToAtt.Add("TellerAbs", "TellerAbs");
      _mappingPropToAtt.Add("TellerDataPad", "TellerDataPad");
      _mappingPropToAtt.Add("TellerDiv", "TellerDiv");
      _mappingPropToAtt.Add("TellerEind", "TellerEind");
      _mappingPropToAtt.Add("TellerID", "TellerSoort");
      _mappingPropToAtt.Add("TellerIsGlobal", "TellerIsGlobal");
      _mappingPropToAtt.Add("TellerMax", "TellerMax");
      _mappingPropToAtt.Add("TellerMin", "TellerMin");
      _mappingPropToAtt.Add("TellerModulo", "TellerModulo");
      _mappingPropToAtt.Add("TellerPrefix", "TellerPrefix");
      _mappingPropToAtt.Add("TellerStap", "TellerStap");
      _mappingPropToAtt.Add("TellerStapRandom", "TellerStapRandom");
      _mappingPropToAtt.Add("TellerStartWaarde", "TellerStartWaarde");
      _mappingPropToAtt.Add("UniqueID", "<Automatisch toegekend>"); // automatisch toegekende waarde
      _mappingPropToAtt.Add("XamlControlFile", "XamlControlFile");
      _mappingPropToAtt.Add("XamlRangLijstFile", "XamlRangLijstFile");
      _mappingPropToAtt.Add("ZichtbaarheidsType", "ZichtbaarheidsType");
    }

    private static void FillSoortIDtoValueMapping()
    {
      // Cleared first: array keys never collide, so a second fill would otherwise duplicate every
      // entry and VervangSoortID would set each attribute twice.
      _mappingSoortIDToValue.Clear();
      //CurMoeilijkheidsgraad
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"Breedte"), @"50");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"CenterX"), @"1024");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"CenterY"), @"0");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"DeltaX"), @"-60");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"DeltaY"), @"60");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"Hoogte"), @"50");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"IsTeller"), @"True");
      // The same LaagIndex value appears for many kinds. VervangSoortID writes it as "-1", because
      // it equals int.MaxValue.
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"LaagIndex"), @"2147483647");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"Omlooptijd"), @"15");
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"TellerSoort"), @"CurMoeilijkheidsgraad");
      // Verbatim strings keep the trailing backslash literally, so the prefix is written exactly
      // as "Graad\".
      _mappingSoortIDToValue.Add(GetMappingKey(@"CurMoeilijkheidsgraad", @"TellerPrefix"), @"Graad\");
      //Deactiveringslaag
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"Breedte"), @"1024");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"Hoogte"), @"768");
      //IsInactiefResetter
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"IsInactiefResetter"), @"True");
      //IsTellerKnop
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"IsTellerKnop"), @"True");
      //KlokInterval
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"KlokInterval"), @"1000");
      //KnopActie
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"KnopActie"), @"VolgendeLevel");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"KnopTrigger"), @"tellerrespons");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"Orientatie"), @"0");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"Plaatje"), @"trans.png");
      //TellerSoort
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"TellerSoort"), @"Deactivering");
      //TellerMax
      _mappingSoortIDToValue.Add(GetMappingKey(@"Deactiveringslaag", @"TellerMax"), @"30");
      //EindKnop
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"Breedte"), @"300");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"Hoogte"), @"300");
      //KnopActie
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"KnopActie"), @"VolgendeLevel");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"KnopTrigger"), @"indrukknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"LaagIndex"), @"2147483647");
      //Omlooptijd
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"Omlooptijd"), @"15");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"Orientatie"), @"0");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"Plaatje"), @"NextLevel.png");
      //ZichtbaarheidsType
      _mappingSoortIDToValue.Add(GetMappingKey(@"EindKnop", @"ZichtbaarheidsType"), @"NaIsUitgespeeld");
      //Klok
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"CenterX"), @"824");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"CenterY"), @"75");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"Hoogte"), @"100");
      //IsTeller
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"IsTeller"), @"True");
      //IsTellerKnop
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"IsTellerKnop"), @"True");
      //KlokInterval
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"KlokInterval"), @"1000");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"KnopTrigger"), @"tellerrespons");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"Orientatie"), @"0");
      //TellerSoort
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"TellerSoort"), @"Klok");
      //TellerPrefix
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"TellerPrefix"), @"Klok\");
      //ZichtbaarheidsType
      _mappingSoortIDToValue.Add(GetMappingKey(@"Klok", @"ZichtbaarheidsType"), @"TotIsUitgespeeld");
      //LevelNr
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"Breedte"), @"50");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"DeltaX"), @"-60");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"DeltaY"), @"60");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"Hoogte"), @"50");
      //IsTeller
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"IsTeller"), @"True");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"LaagIndex"), @"2147483647");
      //Omlooptijd
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"Omlooptijd"), @"15");
      //TellerSoort
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"TellerSoort"), @"LevelNr");
      //TellerPrefix
      _mappingSoortIDToValue.Add(GetMappingKey(@"LevelNr", @"TellerPrefix"), @"Graad\");
      //LogoBoven
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"DeltaY"), @"80");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"Orientatie"), @"180");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoBoven", @"Plaatje"), @"Logo.png");
      //LogoLinks
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"CenterX"), @"0");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"DeltaX"), @"80");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"Orientatie"), @"90");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinks", @"Plaatje"), @"Logo.png");
      //LogoLinksBoven
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"CenterX"), @"0");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"DeltaX"), @"80");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"DeltaY"), @"80");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"Orientatie"), @"135");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksBoven", @"Plaatje"), @"Logo.png");
      //LogoLinksOnder
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"CenterX"), @"0");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"CenterY"), @"768");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"DeltaX"), @"80");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"DeltaY"), @"-80");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"Orientatie"), @"45");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoLinksOnder", @"Plaatje"), @"Logo.png");
      //LogoOnder
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"CenterY"), @"768");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"DeltaY"), @"-80");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"Orientatie"), @"360");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoOnder", @"Plaatje"), @"Logo.png");
      //LogoRechts
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"DeltaX"), @"-80");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"Orientatie"), @"270");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechts", @"Plaatje"), @"Logo.png");
      //LogoRechtsBoven
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"DeltaX"), @"-80");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"DeltaY"), @"80");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"Orientatie"), @"225");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsBoven", @"Plaatje"), @"Logo.png");
      //LogoRechtsOnder
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"CenterY"), @"768");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"DeltaX"), @"-80");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"DeltaY"), @"-80");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"Hoogte"), @"100");
      //Opacity
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"Opacity"), @"0,5");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"Orientatie"), @"315");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"LogoRechtsOnder", @"Plaatje"), @"Logo.png");
      //MinMoeilijkheidsgraad
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"Breedte"), @"50");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"DeltaX"), @"-60");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"DeltaY"), @"60");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"Hoogte"), @"50");
      //IsTeller
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"IsTeller"), @"True");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"LaagIndex"), @"2147483647");
      //Omlooptijd
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"Omlooptijd"), @"15");
      //TellerSoort
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"TellerSoort"), @"MinMoeilijkheidsgraad");
      //TellerPrefix
      _mappingSoortIDToValue.Add(GetMappingKey(@"MinMoeilijkheidsgraad", @"TellerPrefix"), @"Graad\");
      //SchuifKnopBoven
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"Hoogte"), @"100");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopBoven", @"Orientatie"), @"90");
      //SchuifKnopLinks
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"CenterX"), @"0");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"Hoogte"), @"100");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopLinks", @"Orientatie"), @"0");
      //SchuifKnopOnder
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"CenterY"), @"768");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"Hoogte"), @"100");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopOnder", @"Orientatie"), @"270");
      //SchuifKnopRechts
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"Hoogte"), @"100");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SchuifKnopRechts", @"Orientatie"), @"180");
      //SluitKnop
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"Breedte"), @"50");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"DeltaX"), @"-60");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"DeltaY"), @"60");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"Hoogte"), @"50");
      //IsSluitknop
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"IsSluitknop"), @"True");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"KnopTrigger"), @"indrukknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"LaagIndex"), @"2147483647");
      //Omlooptijd
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"Omlooptijd"), @"15");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnop", @"Orientatie"), @"0");
      //SluitKnopBoven
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"CenterY"), @"0");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"Hoogte"), @"100");
      //IsSluitknop
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"IsSluitknop"), @"True");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"Orientatie"), @"90");
      //SchuifPlaatjeBoven
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"SchuifPlaatjeBoven"), @"sluit.png");
      //SchuifPlaatjeOnder
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopBoven", @"SchuifPlaatjeOnder"), @"sluit2.png");
      //SluitKnopLinks
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"CenterX"), @"0");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"Hoogte"), @"100");
      //IsSluitknop
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"IsSluitknop"), @"True");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"Orientatie"), @"0");
      //SchuifPlaatjeBoven
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"SchuifPlaatjeBoven"), @"sluit.png");
      //SchuifPlaatjeOnder
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopLinks", @"SchuifPlaatjeOnder"), @"sluit2.png");
      //SluitKnopOnder
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"CenterY"), @"768");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"Hoogte"), @"100");
      //IsSluitknop
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"IsSluitknop"), @"True");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"Orientatie"), @"270");
      //SchuifPlaatjeBoven
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"SchuifPlaatjeBoven"), @"sluit.png");
      //SchuifPlaatjeOnder
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopOnder", @"SchuifPlaatjeOnder"), @"sluit2.png");
      //SluitKnopRechts
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"Breedte"), @"200");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"CenterX"), @"1024");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"Hoogte"), @"100");
      //IsSluitknop
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"IsSluitknop"), @"True");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"KnopTrigger"), @"schuifknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"Orientatie"), @"180");
      //SchuifPlaatjeBoven
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"SchuifPlaatjeBoven"), @"sluit.png");
      //SchuifPlaatjeOnder
      _mappingSoortIDToValue.Add(GetMappingKey(@"SluitKnopRechts", @"SchuifPlaatjeOnder"), @"sluit2.png");
      //StandaardKnop
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"DeltaY"), @"0");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"KnopTrigger"), @"indrukknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"StandaardKnop", @"Orientatie"), @"0");
      //Telknop
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"Breedte"), @"100");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"CenterX"), @"949");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"CenterY"), @"75");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"Hoogte"), @"100");
      //IsTelKnop
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"IsTelKnop"), @"True");
      //IsTeller
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"IsTeller"), @"True");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"KnopTrigger"), @"indrukknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"LaagIndex"), @"2147483647");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"Orientatie"), @"0");
      //TellerSoort
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"TellerSoort"), @"StandaardTelknop");
      //TellerPrefix
      _mappingSoortIDToValue.Add(GetMappingKey(@"Telknop", @"TellerPrefix"), @"Teller\");
      //VolgendeLevelKnop
      //Breedte
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"Breedte"), @"300");
      //CenterX
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"CenterX"), @"512");
      //CenterY
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"CenterY"), @"384");
      //DeltaX
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"DeltaX"), @"0");
      //DeltaY
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"DeltaY"), @"0");
      //Hoogte
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"Hoogte"), @"300");
      //KnopActie
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"KnopActie"), @"VolgendeLevel");
      //KnopTrigger
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"KnopTrigger"), @"indrukknop");
      //LaagIndex
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"LaagIndex"), @"2147483647");
      //Omlooptijd
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"Omlooptijd"), @"15");
      //Orientatie
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"Orientatie"), @"0");
      //Plaatje
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"Plaatje"), @"NextLevel.png");
      //ZichtbaarheidsType
      _mappingSoortIDToValue.Add(GetMappingKey(@"VolgendeLevelKnop", @"ZichtbaarheidsType"), @"NaIsUitgespeeld");
    }

    #endregion

    #region XAML-MIGRATIE

    /// <summary>
    /// Finds every attribute whose metadata marks it as a XAML file, gets the config nodes through
    /// the XPath of its parent metadata node, and resolves each file path. Each distinct path is
    /// migrated once, with the substitutions of the first metadata node that leads to it.
    /// </summary>
    private static int AnalyseerXaml(XmlElement root, MigratorData data)
    {
      int wijzigingen = 0;
      List<string> alleMigraties = new List<string>();

      string xPath;
      List<MetaAtribNode> xamlFilePtrs = data.AppInfo.LeesAttribsFromDataType(enumAttType.XamlBestand);
      foreach (MetaAtribNode n in xamlFilePtrs)
      {
        xPath = data.AppInfo.GetXPathFromMetaNode(n.Parent);
        // The nodes come from data.ConfigRoot, the tree Start stored right after reading the
        // config, not from the root parameter.
        if (data.ConfigRoot != null)
        {
          XmlNodeList xamlNodes = data.ConfigRoot.SelectNodes(xPath);
          foreach (XmlElement xamlNode in xamlNodes)
          {
            string xamlFilePad = data.AppInfo.GetPad(xamlNode, n);
            if (!string.IsNullOrEmpty(xamlFilePad))
            {
              if (!Lib.BevatString(alleMigraties, xamlFilePad))
              {
                alleMigraties.Add(xamlFilePad);

                MigreerXaml(xamlFilePad, n.Substituties, data);
                wijzigingen++;
              }
            }
          }
        }
      }
      return wijzigingen;
    }

    private static void MigreerXaml(string pad, string[] substituties, MigratorData data)
    {
      // Commands are corrected in the raw text before parsing, so the replacement also reaches
      // text inside comments and attribute values.
      string xamlCode = XamlHelper.ReadXamlCode(pad);
      data.RegisterInfo("Xaml-file: " + pad);

      // Vervang obsolete commando's: "_{configpad}_" wordt "_{DIR:CONFIG}_"
      xamlCode = CorrigeerCommands(xamlCode, data);

      // Text that fails to parse into XML is only logged with its file name, and the file is not
      // rewritten.
      XmlElement root = XmlHelper.StringToXml(xamlCode);
      if (root != null)
      {
        List<string> loadRegels = new List<string>();
        GetLoadRegels(root, loadRegels);
        // The LOAD comment is inserted first and the UPDATE comment afterwards, each directly
        // before the root. The file therefore begins with LOAD, then UPDATE, then the root
        // element.
        CreateCommentaarNode(root, loadRegels, true);

        List<string> updateRegels = new List<string>();
        GetUpdateRegels(root, updateRegels, substituties);
        CreateCommentaarNode(root, updateRegels, false);

        LogWijziging(pad, loadRegels, updateRegels, data);

        WriteXamlRoot(root, pad);
      }
    }

    private static void LogWijziging(string pad, List<string> loadRegels, List<string> updateRegels, MigratorData data)
    {
      // Logs "Geen wijzigingen." when no command was collected, otherwise each command. Either way
      // a blank line follows, to separate this file from the next one in the log.
      if ((loadRegels.Count == 0) && (updateRegels.Count == 0))
      {
        data.RegisterInfo("Geen wijzigingen.");
      }
      else
      {
        data.RegisterInfo("Nieuwe commentaar commando's:");
        foreach (string s in loadRegels)
        {
          data.RegisterInfo(s);
        }
        foreach (string s in updateRegels)
        {
          data.RegisterInfo(s);
        }
      }
      data.RegisterInfo("");
    }

    private static string CorrigeerCommands(string xaml, MigratorData data)
    {
      string res = xaml;

      if(!string.IsNullOrEmpty(xaml))
      {
        string replaceThisOne = "_{configpad}_";
        string intoThisOne = "_{DIR:CONFIG}_";
        // Matches ignoring case, so, for example, "_{ConfigPad}_" is replaced as well. The log
        // line is added only when the text actually changed.
        res = Regex.Replace(res, replaceThisOne, intoThisOne, RegexOptions.IgnoreCase);

        if (xaml != res)
        {
          string note = "Obsolete commando " + Lib.Kootjes(replaceThisOne) + " vervangen door " + Lib.Kootjes(intoThisOne);
          data.RegisterInfo(note);
        }
      }
      return res;
    }

    private static XmlComment CreateCommentaarNode(XmlNode root, List<string> regels, bool isLoad)
    {
      XmlComment resultaat = null;
      if ((root != null) && (root.OwnerDocument != null) && (regels.Count > 0))
      {
        // For a load comment, "<!--LOAD".Substring(4) gives "LOAD" and the suffix without its last
        // three characters gives "/LOAD". The comment text is "LOAD", newline, the lines, newline,
        // "/LOAD", which is saved as <!--LOAD … /LOAD-->.
        string prefix = isLoad ? "<!--LOAD" : "<!--UPDATE";
        string suffix = isLoad ? "/LOAD-->" : "/UPDATE-->";
        string comment = prefix.Substring(4) + Environment.NewLine;
        comment += string.Join(Environment.NewLine, regels);
        comment += Environment.NewLine;
        comment += suffix.Substring(0, suffix.Length - 3);

        resultaat = root.OwnerDocument.CreateComment(comment);
        // Inserted at document level in front of the root. No comment is created for an empty list
        // or for a node without an owner document.
        root.OwnerDocument.InsertBefore(resultaat, root);
      }
      return resultaat;
    }

    private static void WriteXamlRoot(XmlElement config, string pad)
    {
      if(config!=null)
      {
        try
        {
          // Writes the whole owner document, including the comments placed before the root, with
          // two-space indentation and CRLF line ends.
          XmlWriterSettings mySettings = new XmlWriterSettings();
          mySettings.Indent = true;
          mySettings.IndentChars = ("  ");
          mySettings.NewLineChars = "\r\n";
          mySettings.NewLineHandling = NewLineHandling.Replace;

          using (XmlWriter writer = XmlWriter.Create(pad, mySettings))
          {
            XmlDocument xmlDoc = config.OwnerDocument;
            xmlDoc.WriteContentTo(writer);
          } // using

        }
        catch
        {
          // silently eat up, probably due to broken xaml-code.
        }
      }

    }

    /// <summary>
    /// Verzamel load-commando op te nemen in LOAD-commentaarnode en verwijder deze uit de actuele xml-structuur
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="regels"></param>
    private static void GetLoadRegels(XmlElement cur, List<string> regels)
    {
      // Walks the tree depth-first. Each Image with a non-empty Source gives a line such as "
      // LoadImage(ctrl01|a.png)", and its Source attribute is removed, so the image is loaded
      // through the command instead.
      if (cur != null)
      {
        if (cur.LocalName == "Image")
        {
          string srcAttVal = GetAttrib(cur, "Source", string.Empty);
          if (srcAttVal != string.Empty)
          {
            // Unnamed elements get a generated name first, because the command refers to the
            // element by name.
            string controlName = GetOrCreateName(cur);
            string cmd = "    LoadImage(" + controlName + "|" + srcAttVal + ")";
            regels.Add(cmd);
            cur.RemoveAttribute("Source");
          }
        }

        foreach (object n in cur.ChildNodes)
        {
          GetLoadRegels(n as XmlElement, regels);
        }
      }
    }

    /// <summary>
    /// Attributes whose value contains a substitution marker or a score command become
    /// "SetPropValue(name|attribute|value)" lines and are removed from the element. Text content is
    /// handled the same way, but only for TextBlock elements.
    /// </summary>
    private static void GetUpdateRegels(XmlElement cur, List<string> regels, string[] substituties)
    {
      if (cur != null)
      {

        // afhandelen attributen
        int cnt = cur.Attributes.Count;
        // The attributes are walked from the last index down, and a matching attribute is removed
        // by reference.
        while (cnt > 0)
        {
          cnt--;
          XmlAttribute att = cur.Attributes[cnt];
          if (TekstHasSubstitutie(att.Value, substituties) || TekstHasScoreCommand(att.Value))
          {
            string controlName = GetOrCreateName(cur);
            string cmd = "    SetPropValue(" + controlName + "|" + att.Name + "|" + att.Value + ")";
            regels.Add(cmd);
            cur.Attributes.Remove(att);
          }
        }

        // afhandelen tekst-inhoud
        string nodeInhoud = GetXamlContent(cur);
        if (!string.IsNullOrEmpty(nodeInhoud))
        {
          if (TekstHasSubstitutie(nodeInhoud, substituties) || TekstHasScoreCommand(nodeInhoud))
          {
            // A TextBlock's matching text becomes a "Text" command with the text trimmed, and its
            // first text child is removed. Matching text in other elements is left as it is.
            if (cur.LocalName == "TextBlock")
            {
              string controlName = GetOrCreateName(cur);
              string cmd = "    SetPropValue(" + controlName + "|Text|" + nodeInhoud.Trim() + ")";
              regels.Add(cmd);

              RemoveFirstTextChild(cur);
            }
            else
            {

            }

          }
        }

        foreach (object n in cur.ChildNodes)
        {
          GetUpdateRegels(n as XmlElement, regels, substituties);
        }
      }
    }

    /// <summary>
    /// True only when the element has exactly one child, that child is text, and the decoded text
    /// contains a non-empty substitution marker.
    /// </summary>
    private static bool NodeContentHasSubstitutie(XmlElement node, string[] substituties)
    {
      bool invoerLezen = false;
      if (node != null)
      {
        if (!(node.ParentNode is XmlComment))
        {
          if (node.ChildNodes.Count == 1 && node.FirstChild is XmlText)
          {
            // InnerText returns the decoded text, e.g. "&amp;" becomes "&", so substitution
            // markers are matched against the real characters.
            string tekstUitNode = node.InnerText; // decodes markup
            if (!string.IsNullOrEmpty(tekstUitNode))
            {
              invoerLezen = TekstHasSubstitutie(tekstUitNode, substituties);
            }
          }
        }
      }
      return invoerLezen;
    }

    /// <summary>
    /// Returns the decoded text of the first text child only; other text children and child
    /// elements are ignored. Without any text child it returns an empty string.
    /// </summary>
    private static string GetXamlContent(XmlElement node)
    {
      string retTekst = string.Empty;
      if (node != null)
      {
        if (!(node.ParentNode is XmlComment))
        {
          XmlText ttext = GetFirstTextChild(node);
          if (ttext != null)
          {
            string tekstUitNode = ttext.InnerText; // decodes markup
            if (!string.IsNullOrEmpty(tekstUitNode))
            {
              retTekst = tekstUitNode;
            }
          }
        }
      }
      return retTekst;
    }

    private static XmlText GetFirstTextChild(XmlElement node)
    {
      // Scans the direct children in order and returns the first XmlText, or null when there is
      // none.
      XmlText tekstNode = null;
      if (node != null)
      {
        foreach (XmlNode child in node.ChildNodes)
        {
          tekstNode = child as XmlText;
          if (tekstNode != null)
          {
            break;
          }
        }
      }
      return tekstNode;
    }

    private static void RemoveFirstTextChild(XmlElement node)
    {
      // Removes only the first direct XmlText child, the same node whose text GetXamlContent
      // returned. Later text children stay.
      if (node != null)
      {
        bool removed = false;
        int idx = -1;
        int length = node.ChildNodes.Count;
        while (idx < length - 1 && !removed)
        {
          idx++;
          XmlText txt = node.ChildNodes[idx] as XmlText;
          if (txt != null)
          {
            node.RemoveChild(txt);
            removed = true;
          }
        }
      }
    }

    private static bool TekstHasSubstitutie(string tekst, string[] substituties)
    {
      // True when the text contains any non-empty marker from the list. A null list, null text or
      // empty text gives false.
      bool heeftSubstituties = false;
      if (!string.IsNullOrEmpty(tekst))
      {
        if (substituties != null)
        {
          foreach (string s in substituties)
          {
            if (!string.IsNullOrEmpty(s))
            {
              heeftSubstituties = heeftSubstituties || tekst.Contains(s);
            }
          }
        }
      }
      return heeftSubstituties;
    }

    private static bool TekstHasScoreCommand(string tekst)
    {
      // The text counts as holding a score command when ScoreIO.GetCommands finds at least one in
      // it.
      return ScoreIO.GetCommands(tekst).Count > 0;
    }

    private static string GetOrCreateName(XmlElement element)
    {
      // Returns the element's existing name, or the first free "ctrlNN" name in the whole
      // document, written with two digits: ctrl01, ctrl02 and so on. After ctrl99 comes ctrl100.
      // The new Name is placed as the first attribute.
      string control = GetControlName(element);
      if (control == string.Empty)
      {
        string basisNaam = "ctrl";
        int cnt = 0;
        string controlnaam;
        // Uniqueness is checked against every element below the document root, not only the
        // element's own subtree.
        XmlElement root = XmlHelper.GetRootNode(element);
        while (control == string.Empty)
        {
          cnt++;
          controlnaam = basisNaam + cnt.ToString("00");
          if (!(ControlNameExists(root, controlnaam)))
          {
            element.SetAttribute("Name", cNameSpaceNames, controlnaam);
            XmlHelper.MoveAttributeFirst(element, "Name", cNameSpaceNames);
            control = controlnaam;
          }
        }
      }
      return control;
    }

    private static bool ControlNameExists(XmlElement cur, string name)
    {
      // Recursive search over the element and all its descendants; non-element children are passed
      // on as null and return false.
      bool test = false;

      if (cur != null)
      {
        string curNaam = GetControlName(cur);
        test = test || (curNaam == name);
        foreach (object n in cur.ChildNodes)
        {
          test = test || ControlNameExists(n as XmlElement, name);
        }
      }
      return test;
    }

    private static string GetControlName(XmlElement node)
    {
      // Reads Name in the XAML namespace only; an unqualified Name attribute is not seen.
      string name = string.Empty;
      if (node != null)
      {
        if (node.HasAttribute("Name", cNameSpaceNames))
        {
          name = node.GetAttribute("Name", cNameSpaceNames);
        }
      }
      return name;
    }

    private static string GetAttrib(XmlElement element, string name, string defaultValue)
    {
      // Returns the attribute's value, which may be empty, when it is present. The default is used
      // only when the attribute is missing or the element is null.
      string waarde = defaultValue;
      if (element != null)
      {
        if (element.HasAttribute(name))
        {
          waarde = element.GetAttribute(name);
        }
      }
      return waarde;
    }

    #endregion
  }
}
