extern alias TormeDex;
using System;
using System.IO;
using System.Linq;
using TormeDex::Obraro;
using TormeDex::TormeDex;
using Xunit;

namespace Suite.Tests.TormeDex
{
    /// <summary>
    /// The shell's bug reports, as App.OnStartup sets them up; the internet check points at a file
    /// on this machine.
    /// </summary>
    public class BugReporterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each gets its own folder, log and Init.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tormedex" + Guid.NewGuid().ToString("N"));
        private readonly string _online;

        public BugReporterTests()
        {
            Directory.CreateDirectory(_dir);
            _online = Path.Combine(_dir, "online.txt");
            File.WriteAllText(_online, "");
            // The check URL is a local file URI: the file existing stands for internet being
            // available.
            WebUtils.InternetAvailability.CheckUrl = new Uri(_online).AbsoluteUri;
            // Reports are written at once, so the log can be read right after ReportBug.
            BugReporter.BugReportAsync = false;
            BugReporter.Init("TormeDex.exe", "OA", AppVersion.ver, _dir + Path.DirectorySeparatorChar);
        }

        public void Dispose()
        {
            // Deleting recursively also removes ErrorLog.dat and any subfolder.
            Directory.Delete(_dir, true);
        }

        private string[] Log() => File.ReadAllLines(Path.Combine(_dir, "ErrorLog.dat"));

        [Fact]
        public void AReportIsLoggedOnceAndNotResentInALaterRun()
        {
            BugReporter.ReportBug(912, "c:\\");
            // The same code and path twice is logged once.
            BugReporter.ReportBug(912, "c:\\");
            // A new Init acts as a later run: 912 stays unsent, while 911 is new.
            BugReporter.Init("TormeDex.exe", "OA", AppVersion.ver, _dir + Path.DirectorySeparatorChar);
            BugReporter.ReportBug(911);
            BugReporter.ReportBug(912, "c:\\");

            string[] log = Log();
            // One "### " header line plus two reports gives 3 lines.
            Assert.Equal(3, log.Length);
            Assert.StartsWith("### ", log[0]);
            Assert.Equal("OA v2.0.9 - 912 Error starting Explorer in: c:\\", log[1]);
            Assert.Equal("OA v2.0.9 - 911 Error starting TeamViewer", log[2]);
        }

        [Fact]
        public void WithoutInternetNothingIsLoggedUntilItIsBack()
        {
            // Without the check file the internet counts as down, and nothing is written.
            File.Delete(_online);
            BugReporter.ReportBug(911);
            Assert.False(File.Exists(Path.Combine(_dir, "ErrorLog.dat")));

            File.WriteAllText(_online, "");
            // Once it is back, the report is logged after the header.
            BugReporter.ReportBug(911);
            Assert.Equal("OA v2.0.9 - 911 Error starting TeamViewer", Log()[1]);
        }

        [Fact]
        public void AServerLogPathIsNeitherReadNorWritten()
        {
            string server = Path.Combine(_dir, "Bazinga");
            Directory.CreateDirectory(server);
            // A log path named "Bazinga" counts as a server, and no log file may appear there.
            BugReporter.Init("TormeDex.exe", "OA", AppVersion.ver, server);
            Assert.True(BugReporter.CheckServer());
            BugReporter.ReportBug(911);
            Assert.False(File.Exists(Path.Combine(server, "ErrorLog.dat")));
        }

        [Fact]
        public void ReportTypesPadTheCodeToThreeDigits()
        {
            Assert.Equal("007", BugReporter.FillString(7, 3));
            // A longer number is kept whole, not cut to three digits.
            Assert.Equal("1234", BugReporter.FillString(1234, 3));
        }

        [Fact]
        public void WithoutAnAudioDeviceTheVolumeIsNegativeAndReported()
        {
            // The test machine has no audio device, so the volume is negative and report 932 is
            // logged.
            Assert.True(VolumeController.GetMasterVolume() < 0);
            Assert.StartsWith("OA v2.0.9 - 932 Error reading master volume", Log()[1]);
        }

        [Fact]
        public void TheMenuLanguageIsReadFromMenuConfig()
        {
            string path = Path.Combine(_dir, "MenuConfig.xml");
            File.WriteAllText(path, "<Menu PackageID=\"wk\" PackageCountry=\"DE\" />");
            Assert.Equal("DE", new ConfigReader(path).PackageCountry);

            File.WriteAllText(path, "<Menu PackageCountry=");
            // A malformed file yields an empty country rather than an exception.
            Assert.Equal("", new ConfigReader(path).PackageCountry);
        }
    }
}
