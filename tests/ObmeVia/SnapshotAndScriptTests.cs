extern alias ObmeVia;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    /// <summary>
    /// xUnit runs no two tests of one collection at the same time, so these never overlap with the
    /// other classes in this collection.
    /// </summary>
    [Collection("ObmeVia Encryptor")]
    public class SnapshotAndScriptTests
    {
        [Fact]
        public void CompareReportsChangedMissingAndUnexpectedFiles()
        {
            var root = InstallerTests.CreateRoot("1.0.0.0", "https://127.0.0.1:9/");
            // The work folder sits beside the root, not in it, so the snapshot and result files
            // are never among the root's files.
            var work = Directory.CreateDirectory(Path.Combine(root, "..", Guid.NewGuid().ToString())).FullName;
            File.WriteAllText(Path.Combine(root, "same.txt"), "same");
            File.WriteAllText(Path.Combine(root, "changed.txt"), "v1");
            File.WriteAllText(Path.Combine(root, "gone.txt"), "gone");
            // The reference is taken before any change, listing all three original files.
            var reference = PackageUpdateTests.WriteSnapshot(root, Path.Combine(work, "Reference.xml"), "same.txt", "changed.txt", "gone.txt");
            // After the reference, changed.txt gets new content and extra.txt appears.
            File.WriteAllText(Path.Combine(root, "changed.txt"), "v2");
            File.WriteAllText(Path.Combine(root, "extra.txt"), "extra");
            // gone.txt is still on disk but left out of this list, and that absence is what makes
            // it missing.
            var current = PackageUpdateTests.WriteSnapshot(root, Path.Combine(work, "Snapshot.xml"), "same.txt", "changed.txt", "extra.txt");

            var result = Path.Combine(work, "Result.xml");
            new ProcessSnapshot(null, "TESTTAG", Path.Combine(root, "data", "monitorconfig.xml"), true)
                .CompareSnapshots(reference, current, result, enumSnapshotRequestType.StandardCompare);

            var flag = new FlagToken(CancellationToken.None, WebQueryInfo.CreateDefault(), true, null);
            // Each diff is keyed by its path, so a second entry for one file would make
            // ToDictionary throw.
            var diffs = XmlSnapshotCompareRequest.Read(result, null).GetSnapshotDiffLijst(flag).ToDictionary(d => d.Path, d => d.CompareResult);
            Assert.Equal(enumSnapShotCompareResult.HashDifferent, diffs["changed.txt"]);
            Assert.Equal(enumSnapShotCompareResult.ExpectedFileNotFound, diffs["gone.txt"]);
            Assert.Equal(enumSnapShotCompareResult.UnexpectedFileFound, diffs["extra.txt"]);
            // An unchanged file gives no diff entry at all, not an entry saying it is equal.
            Assert.False(diffs.ContainsKey("same.txt"));
        }

        [Fact]
        public void ConfigHashCoversItsIncludesButNotItsProtectionCode()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var config = Path.Combine(dir, "MenuConfig_NL.xml");
            File.WriteAllText(config, "<Menu><Include File=\"part.xml\" /></Menu>");
            File.WriteAllText(Path.Combine(dir, "part.xml"), "<Part a=\"1\" />");
            // The hash follows the Include, so editing only part.xml must change the config's
            // hash.
            var before = SnapShotMaker.GetHash(config);
            File.WriteAllText(Path.Combine(dir, "part.xml"), "<Part a=\"2\" />");
            Assert.NotEqual(before, SnapShotMaker.GetHash(config));
            var hash = SnapShotMaker.GetHash(config);
            // Adding a ProtectionCode attribute leaves the hash as it was, so the code can be
            // stored in the file it covers.
            File.WriteAllText(config, "<Menu ProtectionCode=\"x\"><Include File=\"part.xml\" /></Menu>");
            Assert.Equal(hash, SnapShotMaker.GetHash(config));
        }

        [Fact]
        public void SilentCheckListsEachAppExeOfThePackageInTheSummary()
        {
            var root = InstallerTests.CreateRoot("1.0.0.0", "https://127.0.0.1:9/");
            Directory.CreateDirectory(Path.Combine(root, "Quiz"));
            // The content is no program, so the exe runs no check and leaves no check folder
            // behind.
            File.WriteAllText(Path.Combine(root, "Quiz", "Quiz.exe"), "not a program");
            Directory.CreateDirectory(Path.Combine(root, "Download", "1.1.0.0"));
            // An exe under Download is a pending update, not an installed app, and must stay out
            // of the summary.
            File.WriteAllText(Path.Combine(root, "Download", "1.1.0.0", "New.exe"), "downloaded");
            var output = Path.Combine(root, "checks");

            new ProcessSnapshot(null, "TESTTAG", Path.Combine(root, "data", "monitorconfig.xml"), true).StartSilentCheck(output, false);

            var summary = System.Xml.Linq.XDocument.Load(Path.Combine(output, "CheckSummary.xml")).Root.Elements("Executable").ToList();
            Assert.Equal("Quiz.exe", summary.Single().Attribute("FileName").Value);
            Assert.Equal(string.Empty, summary.Single().Attribute("CheckDirName").Value);
        }

        [Fact]
        public void ReleaseKeysSplitIntoPackageCountryAndVersion()
        {
            var key = PackageInfo.GetPackageKey("wk_NL", "1.2.0.0");
            Assert.Equal("wk", PackageInfo.GetPackageIDfromRleaseKey(key));
            Assert.Equal("NL", PackageInfo.GetLanguageCodeFromReleaseKey(key));
            Assert.Equal("1.2.0.0", PackageInfo.GetVersionFromReleaseKey(key));
            // A missing part yields an empty string, not an exception.
            Assert.Equal(string.Empty, PackageInfo.GetLanguageCodeFromReleaseKey("wk_[1.0]"));
            Assert.Equal(string.Empty, PackageInfo.GetVersionFromReleaseKey("wk_NL[]"));
        }

        [Fact]
        public void BackboneBecomesAnInsertPerMenuAndAppWithQuotedValues()
        {
            var menu = DataTableMenu.Create("wk", "Main", "NL", "1.0.0.0");
            // The app name carries quotes and a backslash to exercise escaping.
            menu.AddMenu("wk-sub", "Sub", "NL", "1.0.0.0").AddApp(enumRegFileStatus.None, "rek", "nl", "1.2", "O'Brien's \\ quiz", "Quiz", "Quiz.exe", "1.2.0.0", "S1", "", "S1");
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "BackBone.xml");
            var backbone = XmlBackBoneFile.Create(path, menu);
            backbone.ServiceTag = "TAG";

            var sql = SqlScriptCreator.BackBoneToSQL(backbone);
            // The root menu "wk" and its sub menu each get an insert.
            Assert.Equal(2, sql.Split('\n').Count(l => l.StartsWith("INSERT INTO sw_backbone_menu")));
            Assert.Single(sql.Split('\n'), l => l.StartsWith("INSERT INTO sw_backbone_app"));
            // A quote becomes \' and a backslash becomes \\ inside the quoted value.
            Assert.Contains("SET @app_name = 'O\\'Brien\\'s \\\\ quiz';", sql);
            Assert.Contains("SET @parent_menu_id = 'wk';", sql);
            // A backbone with no menu yields an empty script.
            Assert.Equal(string.Empty, SqlScriptCreator.BackBoneToSQL(XmlBackBoneFile.Create(path, null)));

            var lockScript = SqlScriptCreator.SqlSP("proc_x", SqlScriptCreator.SqlCheckReleaseForClosing("CALL a();", "wk_NL[1.1]"));
            Assert.Contains("SET @release_key = 'wk_NL[1.1]';", lockScript);
            // SqlSP wraps the body in a procedure, calls it once and drops it last.
            Assert.EndsWith("CALL proc_x();" + Environment.NewLine + "DROP PROCEDURE proc_x;", lockScript);
        }
    }
}
