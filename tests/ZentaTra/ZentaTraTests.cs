extern alias IxnoDex;
extern alias ZentaTra;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using ZentaTra::Obraro;
using ZentaTra::ZentaTra;
using ZentaTra::WebP;
using Xunit;

namespace Suite.Tests.ZentaTra
{
    /// <summary>
    /// The viewer's logic that runs without WPF: tag contact lists, mail form settings, the
    /// protection code check, WebP images and the shipped wall's grid. Reports stay offline (the
    /// internet check points at a missing file), but still look their code up in the table.
    /// </summary>
    public class ZentaTraTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "zentatra" + Guid.NewGuid().ToString("N"));

        public ZentaTraTests()
        {
            Directory.CreateDirectory(_dir);
            // The check file never exists, so every report stays offline.
            WebUtils.InternetAvailability.CheckUrl = new Uri(Path.Combine(_dir, "offline")).AbsoluteUri;
            BugReporter.Init("ZentaTra.exe", "TT", "1.0", _dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TagListGivesEachTagItsContactAndTile()
        {
            string list = Path.Combine(_dir, "lijst.txt");
            // setupTagList is given lijst.txt but reads the contacts from tags_lijst.txt beside
            // it. Each "tag = N" line is followed by name, firm, mail and phone.
            File.WriteAllLines(Path.Combine(_dir, "tags_lijst.txt"), new[]
            {
                "tag = 3", "Ann", "Firm", "ann@firm.example", "0123", "",
                "tag = 5", "Bob", "Shop", "bob@shop.example", "4567", "tag = x"
            });

            // The 7 is stored as each tag's SVI number.
            TagManager.setupTagList(list, 7);

            Assert.Equal("Ann", TagManager.tagNaam[3]);
            Assert.Equal("bob@shop.example", TagManager.tagMail[5]);
            Assert.Equal("4567", TagManager.tagTel[5]);
            Assert.Equal(7, TagManager.tagSVInr[3]);
            // The bad tag line is reported (802) and marks the list absent; read tags stay.
            Assert.False(TagManager.tagListPresent);
        }

        [Fact]
        public void MailConfigWritesItsDefaultsAndReadsTheFileBack()
        {
            string path = Path.Combine(_dir, "mail.xml");
            var created = new MailConfig(path);
            // A missing file is created with the defaults, a form width of 200.
            Assert.Equal(200, created.FormWidth);

            var doc = new XmlDocument();
            doc.Load(path);
            doc.SelectSingleNode("MailConfig//SubjectLine").InnerText = "Hello";
            // An emptied FormSize falls back to the default 200.
            doc.SelectSingleNode("MailConfig//FormSize").InnerText = "";
            doc.Save(path);

            var read = new MailConfig(path);
            Assert.Equal("Hello", read.SubjectLine);
            Assert.Equal(200, read.FormWidth);
            // The default caption survives the edit.
            Assert.StartsWith("U kunt", read.Caption);
        }

        [Fact]
        public void ProtectionCodeCheckRefusesAMissingOrWrongCode()
        {
            string path = Path.Combine(_dir, "ConfigFile.xml");
            File.WriteAllText(path, "<Configuratie><Item naam=\"1\" /></Configuratie>");
            // A file with no ProtectionCode attribute fails the check.
            Assert.False(CodeReader.CheckCode(path));

            File.WriteAllText(path, "<Configuratie ProtectionCode=\"ABC\"><Item naam=\"1\" /></Configuratie>");
            Assert.False(CodeReader.CheckCode(path));
            // A missing file is refused rather than thrown on.
            Assert.False(CodeReader.CheckCode(Path.Combine(_dir, "missing.xml")));
        }

        [Fact]
        public void ShippedWallHasAGridSpotForEachTile()
        {
            // ZentaTra's own ConfigReader names WPF types, so the menu's reader of the same wall
            // file stands in; the grid of xSize by ySize spots must hold the tiles (spotNum > 0).
            var wall = new IxnoDex::IxnoDex.ZentaTraConfigReader(Path.Combine(AppContext.BaseDirectory,
                "..", "..", "..", "006_ZentaTra", "data", "ConfigFile.xml"), _dir);
            // Two tiles fill the grid: SizeX times SizeY must equal the item count.
            Assert.Equal(2, wall.ItemCount);
            Assert.Equal(wall.ItemCount, wall.SizeX * wall.SizeY);
        }

        /// <summary>
        /// The native libwebp only builds the test image; the decoder under test is clsWebP.
        /// </summary>
        [DllImport("libwebp.so.7")]
        private static extern UIntPtr WebPEncodeLosslessBGR(IntPtr bgr, int width, int height, int stride, out IntPtr output);

        [DllImport("libwebp.so.7")]
        private static extern void WebPFree(IntPtr p);

        [Fact]
        public void WebPImageDecodesToItsPixels()
        {
            // This is a 2x2 image at 3 bytes per pixel in B,G,R order, so a row is 6 bytes. Pixel
            // (0,0) = 255,0,0 is blue, and (1,1) = 10,20,30 is red 30, green 20, blue 10.
            byte[] bgr = { 255, 0, 0, 0, 255, 0, 0, 0, 255, 10, 20, 30 };
            // Pinning keeps the array in place while native code reads it.
            var pinned = GCHandle.Alloc(bgr, GCHandleType.Pinned);
            IntPtr output;
            int size = (int)WebPEncodeLosslessBGR(pinned.AddrOfPinnedObject(), 2, 2, 6, out output);
            pinned.Free();
            byte[] webp = new byte[size];
            Marshal.Copy(output, webp, 0, size);
            // The buffer belongs to libwebp, so it is copied out first and then freed by WebPFree.
            WebPFree(output);

            using (Bitmap bmp = new clsWebP().Decode(webp))
            {
                Assert.Equal(2, bmp.Width);
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bmp.GetPixel(0, 1).ToArgb());
                Assert.Equal(Color.FromArgb(30, 20, 10).ToArgb(), bmp.GetPixel(1, 1).ToArgb());
            }
            // Three bytes are no WebP image, and Decode must throw.
            Assert.ThrowsAny<Exception>(() => new clsWebP().Decode(new byte[] { 1, 2, 3 }));
        }
    }
}
