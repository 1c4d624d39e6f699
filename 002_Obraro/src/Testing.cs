/*
 * Supports the testing app mode. StartupPars calls Init when AppMode is testing, which creates a
 * folder named after the mode under the output directory and empties tellers.txt there.
 * AppendTellerInfo builds a snapshot of the current level's counters. It appends the snapshot to
 * that log only when the file exists and always echoes it to debug output. SaveConfigOptimized
 * stores a config root in the same folder.
 */
namespace Obraro
{
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;

    public static class Testing
    {
        public const string CFileConfigOptimized = "Config_optimized.xml";
        public const string cFileTellers = "tellers.txt";
        /// <summary>
        /// Set only by Init; both file path properties combine it with a fixed file name.
        /// </summary>
        public static string TestingDir { get; private set; }

        #region Filepaden

        public static string FilePadTellerLog { get { return Path.Combine(Testing.TestingDir, Testing.cFileTellers); } }

        public static string FilePadConfigOptimized { get { return Path.Combine(Testing.TestingDir, Testing.CFileConfigOptimized); } }
        #endregion Filepaden

        public static void Init()
        {
            // The folder is named after the mode: for example, OutPutDir\testing.
            TestingDir = Path.Combine(StartupPars.OutPutDir, enumAppMode.testing.ToString());
            if (!Directory.Exists(TestingDir))
            {
                Directory.CreateDirectory(TestingDir);
            }

            // Creating or truncating the log here starts each run empty and gives AppendTellerInfo
            // an existing file to append to.
            File.WriteAllText(FilePadTellerLog, string.Empty);
        }

        public static void SaveConfigOptimized(XmlElement configRoot)
        {
            // A null root saves nothing.
            if (configRoot != null)
            {
                string filePad = Testing.FilePadConfigOptimized;
                XmlHelper.SaveDocument(filePad, configRoot);
            }
        }

        public static void AppendTellerInfo(LevelConfig configInfo, LevelBase curLevel)
        {
            string tellerTxt = Testing.GetTellerInfo(configInfo, curLevel);

            #pragma warning disable S1075
            string fileName = Testing.FilePadTellerLog;
            #pragma warning restore S1075

            if (File.Exists(fileName))
            {
                File.AppendAllText(fileName, tellerTxt);
            }

            Debug.WriteLine(tellerTxt);
        }

        /// <summary>
        /// The header shows the current section and repetition indexes and the repetition node's
        /// ID, which is empty when the attribute is absent. It is followed by each counter name,
        /// sorted, with its type.
        /// </summary>
        private static string GetTellerInfo(LevelConfig configInfo, LevelBase curLevel)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("=====================================");
            sb.AppendLine("Tellers bij start van level.");
            sb.AppendLine("      SectieIndex = " + configInfo.CurSectieIndex.ToString());
            sb.AppendLine("      HerhalingIndex = " + configInfo.CurHerhalingIndex.ToString());
            string herhalingID = XmlHelper.GetStringAttribute(configInfo.CurrentHerhalingNode, "ID", string.Empty);
            sb.AppendLine("      HerhalingID = " + herhalingID);
            sb.AppendLine("=====================================");

            int counter = 0;
            var tSorted = from t in curLevel.Voorwerpen.GetTellerLijst() orderby t select t;
            enumTellerType tellerType;
            foreach (string tellerNaam in tSorted)
            {
                counter++;
                tellerType = curLevel.Voorwerpen.GetTellerType(tellerNaam);
                sb.AppendLine("  \"" + tellerNaam + "\"  (" + tellerType.ToString() + ")");
            }

            // The count is padded to at least two digits: 7 gives "07 tellers." and 120 gives "120
            // tellers.".
            sb.AppendLine(counter.ToString("00") + " tellers.");

            sb.AppendLine(string.Empty);
            sb.AppendLine(string.Empty);
            sb.AppendLine(string.Empty);

            string result = sb.ToString();

            return result;
        }
    }
}
