extern alias ObmeVia;
using System;
using System.IO;
using System.Security.Cryptography;
using ObmeVia::ObmeVia;
using Xunit;

namespace Suite.Tests.ObmeVia
{
    // Encryptor's key is one static setting: the tests that set it run one at a time.
    [Collection("ObmeVia Encryptor")]
    public class EncryptorTests
    {
        // The test's own random secrets, in place of those of ObmeVia.exe.config.
        internal static void UseRandomKey()
        {
            // A 32-byte key and a 16-byte IV. The 6 random password bytes become 8 Base64
            // characters.
            var rnd = RandomNumberGenerator.Create();
            var key = new byte[32]; var iv = new byte[16]; var pw = new byte[6];
            rnd.GetBytes(key); rnd.GetBytes(iv); rnd.GetBytes(pw);
            // These are static settings that are also used by the tests of every other class in
            // this collection.
            Encryptor.Base64Key = Convert.ToBase64String(key);
            Encryptor.Base64IV = Convert.ToBase64String(iv);
            Encryptor.Password = Convert.ToBase64String(pw);
        }

        [Fact]
        public void TextLinesAndBinaryFilesComeBackAsTheyWere()
        {
            UseRandomKey();
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var text = Path.Combine(dir, "login.txt");
            // The space and the non-ASCII letter check that the text round trip keeps its
            // encoding.
            File.WriteAllLines(text, new[] { "user", "p@ss wörd" });
            Encryptor.encryptTextFile(text);
            var lines = File.ReadAllLines(text);
            Assert.NotEqual("user", lines[0]);
            Assert.Equal("user", Encryptor.decryptText(lines[0]));
            Assert.Equal("p@ss wörd", Encryptor.decryptText(lines[1]));

            var exe = Path.Combine(dir, "app.exe");
            var bytes = new byte[1000];
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(exe, bytes);
            Assert.True(Encryptor.EncryptBinaryFile(exe, exe + ".encrypt", null));
            Assert.True(Encryptor.DecryptBinaryFile(exe + ".encrypt", exe + ".back", null));
            Assert.Equal(bytes, File.ReadAllBytes(exe + ".back"));
            // The encrypted file's length differs from the 1000 bytes that went in.
            Assert.NotEqual(bytes.Length, new FileInfo(exe + ".encrypt").Length);
        }
    }
}
