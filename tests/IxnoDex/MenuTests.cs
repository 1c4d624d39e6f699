extern alias IxnoDex;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using IxnoDex::IxnoDex;
using IxnoDex::Obraro;
using IxnoDex::ObmeVia;
using Xunit;

namespace Suite.Tests.IxnoDex
{
    /// <summary>
    /// A folder of the menu's own for each test; bug reports are logged there and not sent.
    /// </summary>
    public abstract class MenuTestBase : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "ixnodex" + Guid.NewGuid().ToString("N"));

        protected MenuTestBase()
        {
            Directory.CreateDirectory(Dir);
            WebUtils.InternetAvailability.CheckUrl = new Uri(Path.Combine(Dir, "offline")).AbsoluteUri;
            BugReporter.Init("IxnoDex.exe", "IX", AppVersion.ver, Dir);
        }

        protected string PathOf(string name) => Path.Combine(Dir, name);

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }

    public class ConfigReaderTests : MenuTestBase
    {
        [Fact]
        public void AMissingFileGivesTheDefaultsAndASaveKeepsTheSetValues()
        {
            var config = new ConfigReader(PathOf("MenuConfig.xml"), true);
            Assert.Equal("Empty", config.ScreenLayout);
            Assert.True(config.ShowTitle);
            Assert.Equal(-1, config.DeactTime);
            Assert.Equal(0, config.GetLogos());

            config.PackageID = "P1demo";
            config.ShowDate = true;
            config.Volume = 0.425f;
            config.AddHiddenApp("Quiz", true);

            var read = new ConfigReader(PathOf("MenuConfig.xml"), false);
            Assert.Equal("P1demo", read.PackageID);
            Assert.True(read.ShowDate);
            Assert.Equal(42.5f, read.Volume);
            Assert.True(read.IsAppHidden("Quiz"));
            read.RemoveHiddenApp("Quiz", false);
            Assert.False(read.IsAppHidden("Quiz"));
        }

        [Fact]
        public void LogosAndLayoutItemsAreReadFromTheirOwnNodes()
        {
            File.WriteAllText(PathOf("MenuConfig.xml"),
                "<Menu PackageCountry='NL' ShowDate='yes'><Logo LogoText='A' LogoImageX='10'/><Logo LogoText='B'/>" +
                "<LayoutItem Name='Quiz' LayoutItemX='300'/></Menu>");
            var config = new ConfigReader(PathOf("MenuConfig.xml"), false);
            Assert.Equal("NL", config.PackageCountry);
            Assert.False(config.ShowDate);
            Assert.Equal(2, config.GetLogos());
            Assert.Equal("B", config.LogoText(1));
            Assert.Equal(10, config.LogoImageX(0));
            Assert.True(config.HasLayout());
            Assert.Equal(300, config.LayoutItemX("Quiz", 5));
            Assert.Equal(0, config.LayoutItemX("Other", 5));
        }
    }

    public class AppReaderTests : MenuTestBase
    {
        [Fact]
        public void ARepeatedNameIsDroppedOnLoad()
        {
            File.WriteAllText(PathOf("applist.xml"),
                "<Applications><AppData AppName='A' AppExe='a.exe'/><AppData AppName='A' AppExe='b.exe'/><AppData AppName='B'/></Applications>");
            var reader = new AppReader(PathOf("applist.xml"));
            Assert.Equal(2, reader.AppNum);
            Assert.Equal("a.exe", reader.AppExe(0));
            Assert.Equal(2, new AppReader(PathOf("applist.xml")).AppNum);
        }

        [Fact]
        public void AppsAreCreatedRenamedSwappedAndRemoved()
        {
            var reader = new AppReader(PathOf("applist.xml"));
            reader.CreateApp("Quiz", "Quiz", "Quiz.exe", "icon.png");
            reader.CreateApp("Memory's", "Memory", "Memory.exe", "");
            reader.CreateApp("Quiz", "Quiz2", "Quiz.exe", "");
            Assert.Equal(2, reader.AppNum);
            Assert.Equal("Memory´s", reader.AppName(0));

            reader.ChangeName("Quiz", "Bob's quiz");
            reader.SwapApps("Memory´s", "Bob's quiz");
            reader.SaveXML();
            reader = new AppReader(PathOf("applist.xml"));
            Assert.Equal("Bob's quiz", reader.AppName(0));
            Assert.Equal("Quiz2", reader.AppPath(0));

            reader.RemoveAppFromList("Bob's quiz");
            Assert.Equal(1, reader.AppNum);
            Assert.Equal("Memory´s", reader.AppName(0));
        }
    }

    public class LanguageReaderTests : MenuTestBase
    {
        [Fact]
        public void ANewFileIsSeededWithTheDefaultTexts()
        {
            var reader = new LanguageReader(PathOf("Language-nl.xml"));
            Assert.Equal(LanguageReader.langStrings["Yes"], reader.GetTranslation("Yes"));
            Assert.Equal(LanguageReader.langStrings["ReadingContentFiles"], reader.GetTranslation("ReadingContentFiles"));

            var doc = new XmlDocument();
            doc.Load(PathOf("Language-nl.xml"));
            Assert.Equal(LanguageReader.langStrings.Count, doc.DocumentElement.Attributes.Count);
        }

        [Fact]
        public void AnEditedTextIsKeptAndABlankOneFallsBackToTheDefault()
        {
            File.WriteAllText(PathOf("Language-en.xml"), "<Language Yes='Yes!' No=' '/>");
            var reader = new LanguageReader(PathOf("Language-en.xml"));
            Assert.Equal("Yes!", reader.GetTranslation("Yes"));
            Assert.Equal(LanguageReader.langStrings["No"], reader.GetTranslation("No"));
            Assert.Equal("", reader.GetTranslation("No", false));
        }

        [Fact]
        public void AMalformedFileFallsBackToTheDefaultTexts()
        {
            File.WriteAllText(PathOf("Language-de.xml"), "<Language Yes='Ja'");
            var reader = new LanguageReader(PathOf("Language-de.xml"));
            Assert.Equal(LanguageReader.langStrings["Yes"], reader.GetTranslation("Yes"));
        }
    }

    public class StatsTests : MenuTestBase
    {
        [Fact]
        public void CountsAreSavedAndReadBack()
        {
            var stats = new Stats(PathOf("stats.xml"), false);
            stats.SetPlays("Bob's quiz", stats.GetPlays("Bob's quiz") + 1);
            stats.SetTimePlayed("Bob's quiz", 90);
            stats.SaveStats();

            var read = new Stats(PathOf("stats.xml"), false);
            Assert.Equal(1, read.GetPlays("Bob's quiz"));
            Assert.Equal(90, read.GetTimePlayed("Bob's quiz"));
            Assert.Equal(0, read.GetShorts("Other"));
        }

        [Fact]
        public void DailyFilesAreValidAndRepeatedBackupsAreNot()
        {
            var stats = new Stats(PathOf("stats.xml"), false);
            Assert.True(stats.IsValidStat(PathOf("stats20201010.xml")));
            Assert.True(stats.IsValidStat(PathOf("stats0.xml")));
            Assert.False(stats.IsValidStat(PathOf("stats000000.xml")));
            Assert.False(stats.IsValidStat(PathOf("stats202010100000.xml")));
            Assert.True(stats.IsValidStat(PathOf("stats20201010_sent.xml")));
        }

        [Fact]
        public void ABackupTakesTheFirstFreeNumber()
        {
            File.WriteAllText(PathOf("stats.xml"), "<Stats/>");
            File.WriteAllText(PathOf("stats0.xml"), "<Stats/>");
            var stats = new Stats(PathOf("stats.xml"), false);
            stats.CreateStatsBackup();
            Assert.True(File.Exists(PathOf("stats1.xml")));
            Assert.False(File.Exists(PathOf("stats.xml")));
        }
    }

    public class AppConfigReaderTests : MenuTestBase
    {
        private string Source(string folder, string xml)
        {
            Directory.CreateDirectory(PathOf(folder));
            File.WriteAllText(Path.Combine(PathOf(folder), "config.xml"), xml);
            return Path.Combine(PathOf(folder), "config.xml");
        }

        [Fact]
        public void ALocalZentaTraConfigIsValidAndARewrittenContentFolderSticks()
        {
            string path = Source("local", "<Configuratie PlaatjesDir='Old' ContentDir='Older'><ScatterViewItem soort='video' content='a.mp4'/></Configuratie>");
            var reader = new ZentaTraConfigReader(path, PathOf("local"));
            Assert.True(reader.ConfigValid);
            Assert.Equal("Older", reader.ContentDir);
            Assert.Equal("video", reader.GetItemType(1));

            reader.ContentDir = "New";
            Assert.Equal("New", reader.ContentDir);
        }

        [Fact]
        public void AZentaTraConfigOfItemElementsIsCountedAndRead()
        {
            var reader = new ZentaTraConfigReader(Source("items", "<Configuratie><Item soort='video' content='a.mp4' still='a.jpg'/></Configuratie>"), PathOf("items"));
            Assert.Equal(1, reader.ItemCount);
            Assert.Equal("video", reader.GetItemType(1));
            Assert.Equal("a.jpg", reader.GetStillFileName(1));
        }

        [Fact]
        public void ARemoteZentaTraConfigIsSavedWithItsKey()
        {
            string source = Source("remote", "<Configuratie ContentDir='C'/>");
            var reader = new ZentaTraConfigReader(new Uri(source).AbsoluteUri, PathOf(""));
            Assert.True(reader.ConfigValid);
            var doc = new XmlDocument();
            doc.Load(PathOf("ConfigFile.xml"));
            Assert.Equal("C", doc.DocumentElement.GetAttribute("ContentDir"));
            Assert.NotEqual("", doc.DocumentElement.GetAttribute("Key"));
        }

        [Fact]
        public void LocalAndRemoteViewConfigsAreValid()
        {
            string source = Source("view", "<data><pdfview/></data>");
            Assert.True(new ViewConfigReader(source, PathOf("view")).ConfigValid);
            Assert.True(new ViewConfigReader(new Uri(source).AbsoluteUri, PathOf("")).ConfigValid);
            Assert.False(new ViewConfigReader(new Uri(PathOf("none.xml")).AbsoluteUri, PathOf("")).ConfigValid);
        }
    }

    /// <summary>
    /// The config search reads data.txt from the working folder, so these run alone.
    /// </summary>
    [CollectionDefinition("Working folder", DisableParallelization = true)]
    public class WorkingFolderCollection
    {
    }

    [Collection("Working folder")]
    public class MenuStartTests : MenuTestBase
    {
        [Fact]
        public void TheConfigIsFoundThroughDataTxtAndHoofdMenuConfigBeforeMenuConfig()
        {
            string menuDir = PathOf("menu");
            Directory.CreateDirectory(Path.Combine(menuDir, "data"));
            File.WriteAllText(Path.Combine(menuDir, "data", "HoofdMenuConfig.xml"), "<Menu/>");
            File.WriteAllText(PathOf("data.txt"), menuDir + Path.DirectorySeparatorChar);
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Dir);
                Utils.ConfigFilePath = "";
                Assert.Equal(Path.Combine(menuDir, "data", "HoofdMenuConfig.xml"), Utils.GetConfigFilePath());

                File.WriteAllText(Path.Combine(menuDir, "data", "MenuConfig.xml"), "<Menu/>");
                Utils.ConfigFilePath = "";
                Assert.Equal(Path.Combine(menuDir, "data", "MenuConfig.xml"), Utils.GetConfigFilePath());
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Utils.ConfigFilePath = "";
            }
        }

        [Fact]
        public void TheMonitorIsLeftAloneWithNoMonitorAndUnpackedWhenMissing()
        {
            string unpacked = null;
            Assert.True(MonitorStarter.Start(new[] { MonitorStarter.cmdNoMonitor }, p => { unpacked = p; return false; }));
            Assert.Null(unpacked);

            if (File.Exists(MonitorStarter.GetMonitorExePad(new string[0]))) return;
            MonitorStarter.Start(new string[0], p => { unpacked = p; return false; });
            Assert.Equal(Path.Combine(MonitorStarter.GetExeDir(), @"data\obmevia.exe"), unpacked);
        }

        [Fact]
        public void TheRestartArgumentsNameTheMonitorToStart()
        {
            string monitor = PathOf("obmevia.exe");
            File.WriteAllText(monitor, "");
            Assert.Equal(monitor, MonitorStarter.GetMonitorExePad(new[] { MonitorStarter.cmdMonitorStatus + ":1", Dir, monitor }));
        }

        [Fact]
        public void ARestartedMonitorGetsAFolderWithASpaceAsOneArgument()
        {
            string folder = PathOf("Program Files");
            string monitor = PathOf("monitor.sh");
            File.WriteAllText(monitor, "#!/bin/sh\nprintf '%s\\n' \"$@\" > " + PathOf("args.tmp") + " && mv " + PathOf("args.tmp") + " " + PathOf("args") + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + monitor).WaitForExit();
            string[] args = { MonitorStarter.cmdMonitorStatus + ":1", folder, monitor };
            MonitorStarter.Start(args, p => false);
            for (int i = 0; i < 100 && !File.Exists(PathOf("args")); i++) System.Threading.Thread.Sleep(50);
            Assert.Equal(args, File.ReadAllLines(PathOf("args")));
        }

        [Fact]
        public void TheMonitorIsUnpackedFromTheMenuWithItsConfig()
        {
            Assert.True(MonitorStarter.DoExtractMonitor(PathOf("obmevia.exe")));
            Assert.True(new FileInfo(PathOf("obmevia.exe")).Length > 0);
            Assert.True(File.Exists(PathOf("monitorconfig.xml")));
        }
    }
}
