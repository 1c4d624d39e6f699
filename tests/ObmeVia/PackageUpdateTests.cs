extern alias ObmeVia;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    [Collection("ObmeVia Encryptor")]
    public class PackageUpdateTests
    {
        /// <summary>
        /// A snapshot of the package root as SnapShotMaker writes it: one menu directory with the
        /// root's files, a file in a subfolder under its own directory node (the walk itself pumps
        /// a WPF dispatcher, which Mono lacks).
        /// </summary>
        internal static string WriteSnapshot(string root, string path, string version, params string[] files)
        {
            // Writes one menu directory for the root and adds each file with its hash, and with
            // its size given twice.
            var snapshot = XmlSnapshot.Create(path, "TESTTAG", "wk_NL", version, root, null);
            var dir = XmlSnapshotCompareRequest.AddDirectory(snapshot.Root, Path.GetFileName(root), "wk_NL");
            XmlSnapshotCompareRequest.SetMenuRootDirectory(dir, version);
            foreach (var file in files)
            {
                var size = new FileInfo(Path.Combine(root, file)).Length;
                // A file directly in the root goes under the menu directory; a file in a subfolder
                // goes under a node named by its relative folder.
                var parent = Path.GetDirectoryName(file) == "" ? dir : XmlSnapshotCompareRequest.AddDirectory(dir, Path.GetDirectoryName(file), null);
                XmlSnapshotCompareRequest.AddFile(parent, Path.GetFileName(file), SnapShotMaker.GetHash(Path.Combine(root, file)), size, size, string.Empty, enumSnapshotProtectionCode.none);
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

        private static string NewDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        [Fact]
        public void UpdateMadeAndUploadedByTheToolsIsDownloadedAndInstalledByTheMonitor()
        {
            var serverRoot = NewDir();
            // Port 0 lets the system pick a free port. The listener is stopped so the server can
            // bind that port, and another process could take it in between.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var host = "https://127.0.0.1:" + port + "/";
            Directory.CreateDirectory(Path.Combine(serverRoot, "replies"));
            File.WriteAllText(Path.Combine(serverRoot, "replies", "db_updateenabled.xml"), "true");
            // Needs python3 on the path. Standard output is redirected so its first line can be
            // read.
            var server = Process.Start(new ProcessStartInfo("python3", "\"" + ServerScript() + "\" --root \"" + serverRoot + "\" --port " + port)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // InternetCheckUrl is static; it is saved here and restored in finally.
            var probe = Utils.InternetCheckUrl;
            try
            {
                // ReadLine blocks until the server prints its first line, so no request is sent
                // before it serves.
                Assert.StartsWith("serving", server.StandardOutput.ReadLine());
                // The table trusts the certificate the server made on this machine, and its
                // internet probe is the server's (InternetCheckUrl of ObmeVia.exe.config).
                ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => (s as HttpWebRequest)?.RequestUri.Host == "127.0.0.1";
                Utils.InternetCheckUrl = host + "generate_204";

                // The maker's package: a.txt changed, app.exe and docs/readme.txt added since the
                // reference snapshot; tool_packageupdate makes it, tool_uploadupdate uploads it.
                var maker = InstallerTests.CreateRoot("1.0.0.0", host);
                var refs = NewDir();
                File.WriteAllText(Path.Combine(maker, "a.txt"), "old");
                var reference = WriteSnapshot(maker, Path.Combine(refs, "Reference.xml"), "1.0.0.0", "a.txt");
                File.WriteAllText(Path.Combine(maker, "a.txt"), "new text");
                var exe = new byte[3000];
                new Random(2).NextBytes(exe);
                File.WriteAllBytes(Path.Combine(maker, "app.exe"), exe);
                Directory.CreateDirectory(Path.Combine(maker, "docs"));
                File.WriteAllText(Path.Combine(maker, "docs", "readme.txt"), "read me");
                var current = WriteSnapshot(maker, Path.Combine(refs, "Snapshot.xml"), "1.0.0.0", "a.txt", "app.exe", Path.Combine("docs", "readme.txt"));
                var tool = new ProcessSnapshot(null, "TESTTAG", Path.Combine(maker, "data", "monitorconfig.xml"), true);
                var output = NewDir();
                tool.CreatePackageUpdate(enumSnapshotSourceType.localfiles, reference, current, string.Empty, output, "1.1.0.0", new ToolReport("test", maker));
                var upload = new ToolReport("test", maker);
                tool.UploadUpdate(Path.Combine(output, "wk_NL", "1.1.0.0", "version.xml"), upload);
                Assert.False(upload.HasErrors, upload.ErrorTekst);

                // The monitor's loop finds, downloads and unpacks it; the installer installs it.
                var table = InstallerTests.CreateRoot("1.0.0.0", host);
                File.WriteAllText(Path.Combine(table, "a.txt"), "old");
                var config = Path.Combine(table, "data", "monitorconfig.xml");
                var loop = new DownloadLoop(null, "TESTTAG", config, true);
                var run = Task.Run(() => loop.StartLoop(enumLoopCounter.Download));
                var downloaded = Path.Combine(table, "Download", "1.1.0.0", "version.xml");
                // Polls for at most 600 × 100 ms, which is 60 s. The ?. keeps waiting while no
                // version file can be read.
                for (int i = 0; i < 600 && XmlVersionFile.Read(downloaded, true)?.GetStatus() != enumVersionStatus.finished; i++) Thread.Sleep(100);
                // The loop is cancelled and awaited, so it has stopped before the installer
                // touches the same files.
                loop._loopTokenSource.Cancel();
                run.Wait();
                Assert.True(new ProcessInstall(null, "TESTTAG", config, true).StartInstallatie(0, true));
                Assert.Equal("new text", File.ReadAllText(Path.Combine(table, "a.txt")));
                Assert.Equal(exe, File.ReadAllBytes(Path.Combine(table, "app.exe")));
                Assert.Equal("read me", File.ReadAllText(Path.Combine(table, "docs", "readme.txt")));
                Assert.Equal("1.1.0.0", XmlVersionFile.GetPackageVersion(table));

                // The next revision update takes the latest snapshot on the server as its reference.
                File.WriteAllText(Path.Combine(serverRoot, "replies", "mon_download_snapshot_update.xml"),
                    "<data><item><package_id>wk</package_id><package_country_code>NL</package_country_code><package_version>1.1.0.0</package_version></item></data>");
                File.WriteAllText(Path.Combine(maker, "a.txt"), "newer text");
                current = WriteSnapshot(maker, Path.Combine(refs, "Snapshot2.xml"), "1.1.0.0", "a.txt", "app.exe", Path.Combine("docs", "readme.txt"));
                var next = new ToolReport("test", maker);
                tool.CreatePackageUpdate(enumSnapshotSourceType.db_update, "latest", current, string.Empty, output, "1.2.0.0", next);
                Assert.False(next.HasErrors, next.ErrorTekst);
                Assert.Equal("1.1.0.0", XmlSnapshot.Read(Path.Combine(output, "Reference.xml"), null).PackageVersion);
            }
            finally
            {
                Utils.InternetCheckUrl = probe;
                ServicePointManager.ServerCertificateValidationCallback = null;
                // Stops the server even when an assertion fails.
                server.Kill();
            }
        }

        [Fact]
        public void UploadThatCannotReachTheServerIsNotReportedAsUploaded()
        {
            var probe = Utils.InternetCheckUrl;
            try
            {
                // Both the probe and the host point at the closed port 9, so nothing can be
                // uploaded.
                Utils.InternetCheckUrl = "https://127.0.0.1:9/generate_204";
                var maker = InstallerTests.CreateRoot("1.0.0.0", "https://127.0.0.1:9/");
                var refs = NewDir();
                File.WriteAllText(Path.Combine(maker, "a.txt"), "old");
                var reference = WriteSnapshot(maker, Path.Combine(refs, "Reference.xml"), "1.0.0.0", "a.txt");
                File.WriteAllText(Path.Combine(maker, "a.txt"), "new text");
                var current = WriteSnapshot(maker, Path.Combine(refs, "Snapshot.xml"), "1.0.0.0", "a.txt");
                var tool = new ProcessSnapshot(null, "TESTTAG", Path.Combine(maker, "data", "monitorconfig.xml"), true);
                var output = NewDir();
                tool.CreatePackageUpdate(enumSnapshotSourceType.localfiles, reference, current, string.Empty, output, "1.1.0.0", new ToolReport("test", maker));
                var upload = new ToolReport("test", maker);
                tool.UploadUpdate(Path.Combine(output, "wk_NL", "1.1.0.0", "version.xml"), upload);
                // Only the absence of the success message is checked.
                Assert.DoesNotContain("is uploaded succesfully", upload.GetSummaryText());
            }
            finally
            {
                Utils.InternetCheckUrl = probe;
            }
        }
    }
}
