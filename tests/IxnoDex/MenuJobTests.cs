extern alias IxnoDex;
using System;
using System.IO;
using IxnoDex::IxnoDex;
using IxnoDex::Obraro;
using Xunit;

namespace Suite.Tests.IxnoDex
{
    public class MenuJobTests : MenuTestBase
    {
        [Fact]
        public void TheBackgroundIsTheNamedFileBesideTheConfigAndTheDefaultOneForANewMenu()
        {
            // The file does not exist yet; this is a new menu, whose background is
            // background_default.jpg beside the config.
            var config = new ConfigReader(PathOf("MenuConfig.xml"), true);
            Assert.Equal(PathOf("background_default.jpg"), config.BackGroundImageLocation);
            // The name is joined to the config's folder as given, '?' included.
            config.BackGroundImageFileName = "background?.jpg";
            Assert.Equal(PathOf("background?.jpg"), config.BackGroundImageLocation);
        }

        [Fact]
        public void NoDemoWithoutTheAttributeNorAfterItIsRemoved()
        {
            // The file sets Camera, yet after RemoveDemo a fresh reader gives an empty string for
            // it.
            File.WriteAllText(PathOf("MenuConfig.xml"), "<Menu Camera='False'/>");
            new ConfigReader(PathOf("MenuConfig.xml")).RemoveDemo();
            Assert.Equal("", new ConfigReader(PathOf("MenuConfig.xml")).Camera);
        }

        [Fact]
        public void TheScanFindsTheAppsBesideTheMonitorAndTheSubMenusFiles()
        {
            foreach (string f in new[] { "obmevia.exe", "applist.xml", "MenuConfig.xml", "A/A.exe", "A/data/x.exe",
                "B/B.exe", "Sub/IxnoDex.exe", "Sub/data/applist.xml", "Sub/data/MenuConfig.xml" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PathOf("data/" + f)));
                File.WriteAllText(PathOf("data/" + f), "");
            }
            // One key per folder that holds a match: A/data/x.exe adds nothing beside A.exe.
            // Assert.Equal compares in order, so the key order is asserted too.
            Assert.Equal(new[] { "A", "B", "data", "Sub" }, FileScanner.FindFile(PathOf("data"), "*.exe").Keys);
            // The two folders both named data give the keys "data" and "data 1".
            Assert.Equal(new[] { "data", "data 1" }, FileScanner.FindFile(PathOf("data"), "applist.xml", 0, false).Keys);
        }

        [Fact]
        public void AStartedAppIsWaitedFor()
        {
            // The file appears only after a one-second sleep, so its existence shows
            // StartApplication returned after the process ended. Needs /bin/sh.
            ExeLoader.StartApplication("/bin/sh", "-c \"sleep 1; echo > " + PathOf("done") + "\"");
            Assert.True(File.Exists(PathOf("done")));
        }
    }

    /// <summary>
    /// In this collection, so it never runs alongside the tests that also set Utils.ConfigFilePath.
    /// </summary>
    [Collection("Working folder")]
    public class CrashHandlerTests : MenuTestBase
    {
        [Fact]
        public void TheCrashHandlersCodeIsReported()
        {
            File.WriteAllText(PathOf("offline"), ""); // the internet probe answers: reports are logged
            Utils.ConfigFilePath = PathOf("MenuConfig.xml");
            Utils.ReportFatalBug(1001, new InvalidOperationException("x"));
            // Cleared again so that later tests search for the config afresh.
            Utils.ConfigFilePath = "";
            // The line holds the prefix, the version and the code, and ends with the exception
            // message in parentheses.
            Assert.Contains(File.ReadAllLines(PathOf("ErrorLog.dat")), l => l.StartsWith("IX " + AppVersion.ver + " - 1001 ") && l.EndsWith("(x)"));
        }
    }
}
