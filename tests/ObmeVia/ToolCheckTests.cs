extern alias ObmeVia;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    [Collection("ObmeVia Encryptor")]
    public class ToolCheckTests
    {
        [Fact]
        public void CheckOfEachAppExeIsReportedInTheToolReport()
        {
            // The tool's own work on its worker, as its window starts it (the window itself is WPF).
            var root = InstallerTests.CreateRoot("1.0.0.0", "https://127.0.0.1:9/");
            // The file is no program, so asking it for a check mode must fail.
            File.WriteAllText(Path.Combine(root, "game.exe"), "no program");
            var output = Path.Combine(root, "checks");
            var config = Path.Combine(root, "data", "monitorconfig.xml");
            // GetUninitializedObject skips the constructor, which would open the window.
            var tool = (ToolCheck)FormatterServices.GetUninitializedObject(typeof(ToolCheck));
            // An old report is removed so the read below sees only this run's text.
            File.Delete(tool.DefaultReportPath);
            var work = typeof(ToolCheck).GetMethod("DoTaak", BindingFlags.Instance | BindingFlags.NonPublic);
            // Progress reported by the task through this worker would throw if
            // WorkerReportsProgress were false.
            var bw = new BackgroundWorker { WorkerReportsProgress = true };
            // The string array repeats the same values in command-line form.
            bw.DoWork += (s, e) => work.Invoke(tool, new object[] { bw, "TESTTAG", config, true, new[] { "TESTTAG", config, "True", output, "False" }, new ToolSwitch[0] });
            bw.RunWorkerAsync();
            while (bw.IsBusy) Thread.Sleep(50);

            var report = File.ReadAllText(tool.DefaultReportPath);
            Assert.Contains("game.exe has no check mode.", report);
            Assert.Contains("1 app(s) found, 0 check log(s) in " + output, report);
        }
    }
}
