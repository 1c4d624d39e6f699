extern alias ObmeVia;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    [Collection("ObmeVia Encryptor")]
    public class PackageUpdateTests
    {
        /// <summary>
        /// A snapshot of the package root as SnapShotMaker writes it: one menu directory with the
        /// root's files (the walk itself pumps a WPF dispatcher, which Mono lacks).
        /// </summary>
        internal static string WriteSnapshot(string root, string path, params string[] files)
        {
            var snapshot = XmlSnapshot.Create(path, "TESTTAG", "wk_NL", "1.0.0.0", root, null);
            var dir = XmlSnapshotCompareRequest.AddDirectory(snapshot.Root, Path.GetFileName(root), "wk_NL");
            XmlSnapshotCompareRequest.SetMenuRootDirectory(dir, "1.0.0.0");
            foreach (var file in files)
            {
                var size = new FileInfo(Path.Combine(root, file)).Length;
                XmlSnapshotCompareRequest.AddFile(dir, file, SnapShotMaker.GetHash(Path.Combine(root, file)), size, size, string.Empty, enumSnapshotProtectionCode.none);
            }
            snapshot.Save();
            return path;
        }

        private static string ServerScript()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "Server", "server.py"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "stubs", "Server", "server.py");
        }

        [Fact]
        public void UpdateMadeFromLocalFilesIsDownloadedFromTheServer()
        {
            // The maker's package: a.txt changed and app.exe added since the reference snapshot.
            var serverRoot = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var maker = InstallerTests.CreateRoot("1.0.0.0", "https://127.0.0.1:" + port + "/");
            File.WriteAllText(Path.Combine(maker, "a.txt"), "old");
            var reference = WriteSnapshot(maker, Path.Combine(serverRoot, "ref", "Reference.xml"), "a.txt");
            File.WriteAllText(Path.Combine(maker, "a.txt"), "new text");
            var exe = new byte[3000];
            new Random(2).NextBytes(exe);
            File.WriteAllBytes(Path.Combine(maker, "app.exe"), exe);
            var current = WriteSnapshot(maker, Path.Combine(serverRoot, "ref", "Snapshot.xml"), "a.txt", "app.exe");

            var config = Path.Combine(maker, "data", "monitorconfig.xml");
            var tool = new ProcessSnapshot(null, "TESTTAG", config, true);
            tool.CreatePackageUpdate(enumSnapshotSourceType.localfiles, reference, current, string.Empty, Path.Combine(serverRoot, "files"), "1.1.0.0", new ToolReport("test", maker));
            var published = Path.Combine(serverRoot, "files", "wk_NL", "1.1.0.0");
            Assert.True(File.Exists(Path.Combine(published, "app.encrypt")));
            Directory.CreateDirectory(Path.Combine(serverRoot, "replies"));
            File.WriteAllText(Path.Combine(serverRoot, "replies", "db_updateenabled.xml"), "true");

            var server = Process.Start(new ProcessStartInfo("python3", "\"" + ServerScript() + "\" --root \"" + serverRoot + "\" --port " + port)
            { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                Assert.StartsWith("serving", server.StandardOutput.ReadLine());
                // The table trusts the certificate the server made on this machine.
                ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => (s as HttpWebRequest)?.RequestUri.Host == "127.0.0.1";
                var table = InstallerTests.CreateRoot("1.0.0.0", "https://127.0.0.1:" + port + "/");
                var updater = new Updater(new StatusDispatcher(enumMonitorProcess.DownloadLoop, null), "TESTTAG", Path.Combine(table, "data", "monitorconfig.xml"), true);
                updater.CheckForOnlineUpdate(new FlagToken(CancellationToken.None, updater.GetWebQueryInfo(), true, updater.MsgSender));

                var download = Path.Combine(table, "Download", "1.1.0.0");
                Assert.Equal("new text", File.ReadAllText(Path.Combine(download, "a.txt")));
                Assert.Equal(exe, File.ReadAllBytes(Path.Combine(download, "app.exe")));
                Assert.Equal(enumVersionStatus.finished, XmlVersionFile.Read(Path.Combine(download, "version.xml"), true).GetStatus());
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
                server.Kill();
            }
        }
    }
}
