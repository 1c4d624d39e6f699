/*
 * Supports the testing app mode by writing diagnostic files to a "testing" folder under the output
 * folder. Init creates that folder and empties the teller log; it is called during startup before
 * the config is read. TestingDir is set only by Init, so the path properties and the writers
 * depend on it having run. At each level start, AppendTellerInfo adds a block naming the section
 * and repeat indexes and every counter of the level, sorted by ID. SaveConfigOptimized stores a
 * given config root as Config_optimized.xml.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Obraro
{
  public static class Testing
  {
    public const string CFileConfigOptimized = "Config_optimized.xml";
    public const string cFileTellers = "tellers.txt";

    public static string TestingDir { get; private set; }

    public static string FilePadTellerLog
    {
      get
      {
        return Path.Combine(Testing.TestingDir, Testing.cFileTellers);
      }
    }

    public static string FilePadConfigOptimized
    {
      get
      {
        return Path.Combine(Testing.TestingDir, Testing.CFileConfigOptimized);
      }
    }

    public static void Init()
    {
      Testing.TestingDir = Path.Combine(StartupPars.OutPutDir, enumAppMode.testing.ToString());
      if (!Directory.Exists(Testing.TestingDir))
        Directory.CreateDirectory(Testing.TestingDir);
      // Writing an empty string clears the log left by an earlier run, so each run starts with a
      // fresh log.
      File.WriteAllText(Testing.FilePadTellerLog, string.Empty);
    }

    public static void SaveConfigOptimized(XmlElement configRoot)
    {
      // With a null root nothing is saved.
      if (configRoot == null)
        return;
      string padTesting = Testing.FilePadConfigOptimized;
      XmlHelper.SaveDocument(padTesting, configRoot);
    }

    public static void AppendTellerInfo(LevelConfig configInfo, LevelBase curLevel)
    {
      string tellerInfo = Testing.GetTellerInfo(configInfo, curLevel);
      // The block always goes to the debug output, and it is added to the file only while the log
      // file exists.
      if (File.Exists(Testing.FilePadTellerLog))
        File.AppendAllText(Testing.FilePadTellerLog, tellerInfo);
      Debug.WriteLine(tellerInfo);
    }

    private static string GetTellerInfo(LevelConfig configInfo, LevelBase curLevel)
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendLine("=====================================");
      stringBuilder.AppendLine("Tellers bij start van level.");
      stringBuilder.AppendLine("      SectieIndex = " + configInfo.CurSectieIndex.ToString());
      stringBuilder.AppendLine("      HerhalingIndex = " + configInfo.CurHerhalingIndex.ToString());
      string attribute = XmlHelper.GetStringAttribute(configInfo.CurrentHerhalingNode, "ID", string.Empty);
      stringBuilder.AppendLine("      HerhalingID = " + attribute);
      stringBuilder.AppendLine("=====================================");
      int aantal = 0;
      // Counter IDs are sorted with the default string ordering, so the blocks for different
      // levels list IDs in the same order.
      foreach (string tellerID in curLevel.Voorwerpen.GetTellerLijst().OrderBy(x => x))
      {
        ++aantal;
        enumTellerType tellerType = curLevel.Voorwerpen.GetTellerType(tellerID);
        stringBuilder.AppendLine("  \"" + tellerID + "\"  (" + tellerType.ToString() + ")");
      }
      // The count has at least two digits: 7 prints as "07", and 123 prints as "123".
      stringBuilder.AppendLine(aantal.ToString("00") + " tellers.");
      stringBuilder.AppendLine("");
      stringBuilder.AppendLine("");
      stringBuilder.AppendLine("");
      string tellerInfo = stringBuilder.ToString();
      return tellerInfo;
    }
  }
}
