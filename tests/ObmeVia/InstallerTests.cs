extern alias ObmeVia;
using System;
using System.IO;
using System.Linq;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    /// <summary>
    /// CreateRoot replaces the static key, so this class runs in the same collection as
    /// EncryptorTests.
    /// </summary>
    [Collection("ObmeVia Encryptor")]
    public class InstallerTests
    {
        /// <summary>
        /// A package root with data\MenuConfig.xml and data\monitorconfig.xml (login encrypted with
        /// the test's key); the host points at a closed local port.
        /// </summary>
        internal static string CreateRoot(string packageVersion, string host)
        {
            // The login is encrypted with the key that stays in force for the rest of the test, so
            // key4 and key5 decrypt with it.
            EncryptorTests.UseRandomKey();
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var data = Directory.CreateDirectory(Path.Combine(root, "data")).FullName;
            File.WriteAllText(Path.Combine(data, "MenuConfig.xml"), "<Menu PackageID=\"wk\" PackageCountry=\"NL\" PackageVersion=\"" + packageVersion + "\" />");
            var login = Path.Combine(data, "login.txt");
            File.WriteAllLines(login, new[] { "user", "secret" });
            Encryptor.encryptTextFile(login);
            var keys = File.ReadAllLines(login);
            File.WriteAllText(Path.Combine(data, "monitorconfig.xml"), "<dev><ixnoDex>IxnoDex.exe</ixnoDex><key4>" + keys[0] + "</key4><key5>" + keys[1] +
                "</key5><HTTPAddress>" + host + "files/</HTTPAddress><HostLanvaTor>" + host.Replace("http://", "").Replace("https://", "") + "</HostLanvaTor><UploadUpdateFileUrl>" + host + "script/mon_upload_update_file.php</UploadUpdateFileUrl></dev>");
            return root;
        }

        [Fact]
        public void DownloadedUpdateIsInstalledIntoThePackage()
        {
            var root = CreateRoot("1.0.0.0", "https://127.0.0.1:9/");
            File.WriteAllText(Path.Combine(root, "old.txt"), "old");
            File.WriteAllText(Path.Combine(root, "app.exe"), "exe 1.0");
            var download = Path.Combine(root, "Download", "1.1.0.0");
            // The version file lists new.txt and app.exe, marks app.exe as executable and old.txt
            // for deletion. Both files are recorded as downloaded, and the status is set to
            // finished before the install.
            var update = XmlVersionFile.Create(Path.Combine(download, "version.xml"), "wk_NL", "1.1.0.0", new string[0]);
            update.AddFile(Path.Combine("data", "new.txt"), true, 3, string.Empty);
            update.AddFile("app.exe", false, 7, string.Empty);
            update.IxnoDexFileToExecutable("app.exe", 7);
            update.AddFileToDelete("old.txt");
            update.SetFileToDownloaded(Path.Combine("data", "new.txt"), false, 3, false);
            update.SetFileToDownloaded("app.exe", true, 7, false);
            update.SetStatus(enumVersionStatus.finished, true);
            Directory.CreateDirectory(Path.Combine(download, "data"));
            File.WriteAllText(Path.Combine(download, "data", "new.txt"), "new");
            File.WriteAllText(Path.Combine(download, "app.exe"), "exe 1.1");

            var process = new ProcessInstall(null, "TESTTAG", Path.Combine(root, "data", "monitorconfig.xml"), true);
            // After the install, the replaced exe is kept as app.exe.old and the version file
            // reads done.
            Assert.True(process.StartInstallatie(0, true));

            Assert.Equal("new", File.ReadAllText(Path.Combine(root, "data", "new.txt")));
            Assert.Equal("exe 1.1", File.ReadAllText(Path.Combine(root, "app.exe")));
            Assert.Equal("exe 1.0", File.ReadAllText(Path.Combine(root, "app.exe.old")));
            Assert.False(File.Exists(Path.Combine(root, "old.txt")));
            Assert.Equal(enumVersionStatus.done, XmlVersionFile.Read(Path.Combine(download, "version.xml"), true).GetStatus());
            Assert.Equal("1.1.0.0", XmlVersionFile.GetPackageVersion(root));
        }

        [Fact]
        public void SizeLineOfARootWithoutDataFolderLeavesOutTheZentaTraSize()
        {
            // A root with a Download folder but no data folder.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Directory.CreateDirectory(Path.Combine(root, "Download"));
            var line = new SystemInfo(root, "TESTTAG", Path.Combine(root, "IxnoDex.exe")).GetLogLine(true);
            Assert.Contains("Size of download directory", line);
            Assert.DoesNotContain("zentatra", line);
        }
    }
}
