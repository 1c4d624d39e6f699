extern alias ObmeVia;
using System;
using System.IO;
using System.Linq;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    public class ReplyAndVersionFileTests
    {
        [Fact]
        public void PackageVersionsReplyGivesValidVersionsInVersionOrder()
        {
            // The reply holds an unreadable "beta" version and a package with no package_id;
            // neither may reach the list.
            var reply = XmlQryPackagesVersions.Create(
                "<packages><package package_id=\"wk_NL\"><versionNr size=\"12.7\">1.10.0.0</versionNr>" +
                "<versionNr>beta</versionNr><versionNr size=\"5\">1.9.0.0</versionNr></package>" +
                "<package><versionNr>2.0</versionNr></package></packages>");
            // The package id matches regardless of case: "WK_NL" finds "wk_NL".
            var list = reply.GetSortedUpdateList("WK_NL");
            // Versions sort by number per part, so 1.9 comes before 1.10, the reverse of text
            // order.
            Assert.Equal(new[] { "1.9.0.0", "1.10.0.0" }, list.Select(x => x.Version));
            // The size "12.7" reads as 12, losing its fraction.
            Assert.Equal(12, list[1].Size);
        }

        [Fact]
        public void MonitorRequestReplyMapsItsTypeCode()
        {
            var reply = XmlQryMonRequest.Create("<item><request_id>17</request_id><package>wk_NL</package>" +
                "<request_type_code>PA</request_type_code><optional_packages>a|b</optional_packages></item>");
            Assert.Equal(17, reply.RequestID);
            Assert.Equal(enumSnapshotRequestType.PatchFile, reply.RequestType);
            Assert.Equal(new[] { "a", "b" }, reply.OptionalPackages);
            // An unknown type code does not throw, and a missing ref snapshot id reads as -1.
            Assert.Equal(-1, XmlQryMonRequest.Create("<item><request_type_code>??</request_type_code></item>").RefSnapshotID);
        }

        [Fact]
        public void VersionFileKeepsItsStatusAndListsWhatIsLeftToDownload()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "version.xml");
            var file = XmlVersionFile.Create(path, "wk_NL", "1.2.0.0", new string[0]);
            file.AddFile(@"data\a.txt", true, 10, string.Empty);
            file.AddFile(@"b.exe", true, 20, string.Empty);
            file.IxnoDexFileToExecutable(@"b.exe", 20);
            file.Save();
            // A fresh Read from disk shows that Save kept the status and the file list.
            var read = XmlVersionFile.Read(path, true);
            Assert.Equal(enumVersionStatus.downloading, read.GetStatus());
            Assert.True(XmlVersionFile.IsReadyForDownload(read.GetStatus()));
            read.SetFileToDownloaded(@"data\a.txt", false, 10, false);
            // Once a.txt is downloaded, only the executable b.exe is left to list.
            Assert.Equal(new[] { "b.exe" }, read.LijstUpdatedFilesEnExes());
            read.SetStatus(enumVersionStatus.finished, true);
            // The file is read back again, so the finished status passed with true reached disk.
            Assert.True(XmlVersionFile.IsReadyForInstall(XmlVersionFile.Read(path, true).GetStatus()));
            read.SetStatus(enumVersionStatus.unknown, false);
            Assert.Equal(enumVersionStatus.unknown, read.GetStatus());
        }

        [Fact]
        public void WildcardMasksDecideExclusionAndSealContribution()
        {
            // The mask ignores case but must match the whole name: "Run.log.txt" is kept.
            Assert.True(new ExcludeCheck("*.log", true, true).IsExcluded(@"C:\Root\Data\Run.LOG", true));
            Assert.False(new ExcludeCheck("*.log", true, true).IsExcluded(@"C:\Root\Data\Run.log.txt", true));
            // '?' stands for exactly one character in the folder name: Temp1 matches, Temp12 does
            // not.
            Assert.True(new ExcludeCheck("temp?", false, true).IsExcluded(@"C:\Root\Temp1\a.txt", true));
            Assert.False(new ExcludeCheck("temp?", false, true).IsExcluded(@"C:\Root\Temp12\a.txt", true));
            // "Icon_big.png" is exclusive while "photo.png" is inclusive, so the exclusive mask
            // outranks the extension.
            Assert.Equal(enumSealMaskResult.exclusief, SealCalculator.CalcMaskResult("Icon_big.png"));
            Assert.Equal(enumSealMaskResult.inclusief, SealCalculator.CalcMaskResult("photo.png"));
            Assert.Equal(enumSealMaskResult.inclusief, SealCalculator.CalcMaskResult("menuconfig_nl.xml"));
            Assert.Equal(enumSealMaskResult.geen, SealCalculator.CalcMaskResult("readme.txt"));
        }
    }
}
