extern alias KlikSpel;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using KlikSpel::Obraro;
using Xunit;

namespace Suite.Tests.KlikSpel
{
    /// <summary>
    /// The start below the window: argument rules, config lookup and the game branch of
    /// EvalApplicationMode on the shipped example game. The settings object is made without its
    /// constructor, which reads the screen size from WPF.
    /// </summary>
    [Collection("KlikSpel")]
    public class StartupTests
    {
        /// <summary>
        /// Copies the example game's Resources tree, found three folders above the test output,
        /// into a new temp folder, so each test reads and writes its own copy. Relative paths below
        /// Resources are kept.
        /// </summary>
        internal static string CopyExampleGame()
        {
            string src = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "004_Obraro", "Resources");
            string dir = Path.Combine(Path.GetTempPath(), "klikspel_" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                // Cutting src.Length + 1 characters drops the source folder and the separator
                // after it, leaving the path relative to Resources.
                string target = Path.Combine(dir, file.Substring(src.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return dir;
        }

        internal static void SetSettings()
        {
            // GetUninitializedObject runs no constructor, so every field of the settings starts at
            // its default value.
            var settings = (DefSettings)FormatterServices.GetUninitializedObject(typeof(DefSettings));
            settings.SetOutputDir(string.Empty);
            // Settings is static and shared by every test. The KlikSpel collection runs these
            // tests one at a time so they do not overwrite each other's settings.
            typeof(StartupPars).GetProperty("Settings").SetValue(null, settings);
        }

        static object Call(string name, params object[] args)
        {
            // Only non-public static methods are found. A renamed method shows up when the test
            // runs, not when it compiles.
            return typeof(StartupPars).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void ANumberIsTheDifficultyAWordTheModeAndTheFirstXmlTheConfig()
        {
            SetSettings();
            // The string array is wrapped in an object array so it arrives as the single argument
            // of ProcessArguments and is not spread out as params.
            string config = (string)Call("ProcessArguments", new object[] { new[] { "3", "scan", "a.xml", "b.xml" } });
            Assert.Equal(3, StartupPars.Moeilijkheidsgraad);
            Assert.Equal(enumAppMode.scan, StartupPars.Settings.AppMode);
            Assert.Equal("a.xml", config);
        }

        [Fact]
        public void TheGameStartReadsTheConfigGivenOnTheCommandLineAndSelectsItsLevel()
        {
            SetSettings();
            string dir = CopyExampleGame();
            // A config path that does not exist falls back to Resources beside the exe.
            Call("BepaalPadConfigFile", Path.Combine(dir, "Ontbreekt.xml"));
            Assert.Equal(Path.Combine(StartupPars.ExeDir, "Resources"), StartupPars.DataDir);
            // DataDir must point at the copy before EvalApplicationMode reads the game from it.
            Call("BepaalPadConfigFile", Path.Combine(dir, "Config.xml"));
            Assert.True(StartupPars.IsConfigFromCommandLine);
            Assert.Equal(dir, StartupPars.DataDir);

            Call("EvalApplicationMode");
            var levels = new LevelConfig(0);
            levels.SelectNextLevel(StartupPars.StartHerhalingID, -1);
            Assert.Equal("Level1", XmlHelper.GetStringAttribute(levels.NextHerhalingNode, XmlHelper.attID, ""));
            levels.AcceptNextLevel();
            Assert.Equal(2, DefGroep.GroepNodes(levels.CurrentSectieNode).Count);
        }

        [Fact]
        public void TheTestingModeWritesTheOptimizedConfigAndAnEmptyCounterLogThenReadsTheGame()
        {
            SetSettings();
            StartupPars.Settings.AppMode = enumAppMode.testing;
            Call("BepaalPadConfigFile", Path.Combine(CopyExampleGame(), "Config.xml"));
            Call("EvalApplicationMode");
            Assert.Equal("Level1", XmlHelper.GetHerhalingID(1, 1));
            Assert.Contains("Level1", File.ReadAllText(Testing.FilePadConfigOptimized));
            Assert.Equal("", File.ReadAllText(Testing.FilePadTellerLog));
        }

        [Fact]
        public void TheVersieModeFindsItsEmbeddedVersionHistory()
        {
            using (var versie = typeof(StartupPars).Assembly.GetManifestResourceStream("Obraro.Versie.txt"))
                Assert.Contains("V4.3.05", new StreamReader(versie).ReadToEnd());
        }

        [Fact]
        public void TheCounterFunctionsAreBuiltWhenTwoFilesShareAName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tellerfuncs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Only punten.cs holds code. The punten.txt beside it shares the base name, and the
            // function must still be found under "punten".
            File.WriteAllText(Path.Combine(dir, "punten.cs"), "using System.Collections.Generic; public class Calc { public static int F(Dictionary<string, int> t) { return 4; } }");
            File.WriteAllText(Path.Combine(dir, "punten.txt"), "notities");
            // Create goes on to make the counters, which reach the WPF objects; the functions are
            // read first, by Readfunctions.
            var tellers = (TellerManager)Activator.CreateInstance(typeof(TellerManager), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { dir }, null);
            // Readfunctions is called on its own, so only the function files are read.
            typeof(TellerManager).GetMethod("Readfunctions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tellers, new object[] { dir });
            Assert.Equal(4, (int)tellers.GetTellerFunctie("punten").Invoke(null, new object[] { new System.Collections.Generic.Dictionary<string, int>() }));
        }
    }
}
