/*
 * Collects machine information into an XML report, loads, crops and recolors WPF bitmaps, saves
 * XML files with a temporary-file swap, and detects which processes lock a file through the
 * Windows Restart Manager. It also holds UI helpers for fades, resizing and text measuring, and
 * resolves the menu configuration path. The parts share static state: ConfigFilePath is found once
 * by GetConfigFilePath and then used by GetSystemInfo and LogShutdownOnStart, and colNames must be
 * filled by Init before HexToColor can use named colors. The XML saving path goes SaveXML, then
 * FileLocked and WhoIsLocking, then DeleteFile and TestXmlFile. Nearly every failure is passed to
 * BugReporter.ReportBug with a numeric code rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Obraro;
using System.Collections;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Text;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml;
using System.IO;
using System.Windows.Media.Animation;
using System.Security.Principal;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.Resources;
using System.Runtime.InteropServices.ComTypes;

namespace IxnoDex
{
    /// <summary>
    /// Every member is static, so fields such as ConfigFilePath, StartupStatus, colNames, mConfig
    /// and the text-save failure counter are shared by the whole process.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// These five names become the element names of the system report: a System root holding a
        /// Monitors element and a Devices element, with one Monitor or Device child per entry.
        /// </summary>
        private const string ndSystem = "System";
        private const string ndDevices = "Devices";
        private const string ndDevice = "Device";
        private const string ndMonitors = "Monitors";
        private const string ndMonitor = "Monitor";
        /// <summary>
        /// Set to true by GetSystemInfo when a device reports the camera class; nothing in this
        /// class sets it back to false.
        /// </summary>
        public static bool HasCamera = false;
        /// <summary>
        /// Counts consecutive exceptions from SaveXMLasText; a successful write resets it to zero
        /// and SaveXML reads it when choosing the plain-text save.
        /// </summary>
        private static int SaveXMLasTextError = 0;

        /// <summary>
        /// Describes the current startup step; ReportFatalBug adds it to the report so a crash
        /// shows which phase was running.
        /// </summary>
        public static string StartupStatus = "Starting";
        /// <summary>
        /// Empty until GetConfigFilePath fills it; GetSystemInfo and LogShutdownOnStart take their
        /// folder from it, so they need it set first.
        /// </summary>
        public static string ConfigFilePath = "";

        /// <summary>
        /// Managed copy of the Win32 display mode record that EnumDisplaySettings fills. Field
        /// order and sizes must stay as they are, because the native call writes into this layout
        /// byte by byte.
        /// </summary>
        public struct DEVMODE
        {
            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;

            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            /// <summary>
            /// Typed as the Windows Forms ScreenOrientation enum, so the native orientation number
            /// comes back as names such as Angle0 or Angle90.
            /// </summary>
            public System.Windows.Forms.ScreenOrientation dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;

            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        /// <summary>
        /// No CharSet is given, so marshaling is ANSI and the two 32-character names in DEVMODE are
        /// single-byte fields, matching the entry point that gets bound.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        /// <summary>
        /// Passed as the mode number to EnumDisplaySettings to ask for the mode a display is using
        /// now, rather than one from its list of supported modes.
        /// </summary>
        private const int ENUM_CURRENT_SETTINGS = -1;

        /// <summary>
        /// Sniffs a MIME type from a byte buffer. SizeParamIndex 3 ties the buffer length to
        /// cbSize, and ppwzMimeOut receives a COM-allocated string that the caller must free.
        /// </summary>
        [DllImport(@"urlmon.dll", CharSet = CharSet.Auto)]
        private static extern UInt32 FindMimeFromData(
            UInt32 pBC,
            [MarshalAs(UnmanagedType.LPStr)] String pwzUrl,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeParamIndex = 3)]
            byte[] pBuffer,
            UInt32 cbSize,
            [MarshalAs(UnmanagedType.LPStr)] String pwzMimeProposed,
            UInt32 dwMimeFlags,
            out IntPtr ppwzMimeOut,
            UInt32 dwReserverd
        );

        /// <summary>
        /// One shared generator, so repeated RandRange calls do not restart from the same
        /// time-based seed.
        /// </summary>
        public static Random randGen = new Random();

        /// <summary>
        /// Builds a System document with monitor details first, then one Device element per Plug
        /// and Play entity, records the elapsed time, and writes devices.xml next to the config
        /// file. Every exception is reported under code 42, and in that case nothing is saved.
        /// </summary>
        public static void GetSystemInfo()
        {
            Utils.StartupStatus = "Retrieving system info";
            try
            {
                Stopwatch watch = new System.Diagnostics.Stopwatch();
                watch.Start();

                System.DateTime start = DateTime.Now;

                // Needs ConfigFilePath to be set already; the report is placed in the same folder
                // as the menu configuration.
                string dir = Path.GetDirectoryName(Utils.ConfigFilePath);

                string fPath = Path.Combine(dir, "devices.xml");

                XmlDocument doc = new XmlDocument();

                XmlNode declaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(declaration);

                XmlNode node = doc.CreateElement(ndSystem);
                doc.AppendChild(node);

                List<ManagementObject> Managed = new List<ManagementObject>();

                // Monitors is appended to the root before Devices, so readers of the file find the
                // screen data first.
                XmlNode monitorNode = doc.CreateElement(ndMonitors);
                doc.DocumentElement.AppendChild(monitorNode);
                GetScreenInfo(doc, monitorNode);

                XmlNode devicesNode = doc.CreateElement(ndDevices);
                doc.DocumentElement.AppendChild(devicesNode);

                // Every property of every Plug and Play entity is copied, so the file size grows
                // with the number of devices and WMI properties.
                ManagementObjectSearcher MOS = new ManagementObjectSearcher("SELECT * From Win32_PnPEntity");
                ManagementObjectCollection MOC = MOS.Get();

                foreach (ManagementObject MO in MOC)

                {
                    XmlElement el = doc.CreateElement(ndDevice);
                    devicesNode.AppendChild(el);

                    foreach (PropertyData PD in MO.Properties)
                    {
                        if (PD.Value != null)
                        {
                            el.SetAttribute(PD.Name.ToString(), PD.Value.ToString());
                            // Both name and value must match exactly and case-sensitively; any
                            // other class name leaves HasCamera as it was.
                            if (PD.Name.ToString() == "PNPClass" && PD.Value.ToString() == "PC Camera")
                            {
                                HasCamera = true;
                            }
                        }
                        else
                        {
                            // Null WMI values still get an attribute with an empty value, so every
                            // Device element carries the same attribute names.
                            el.SetAttribute(PD.Name.ToString(), "");

                        }
                    }
                }

                watch.Stop();
                Console.WriteLine("Elapsed={0}", watch.Elapsed);

                // The root element is cast to XmlElement so the duration can be stored as an
                // attribute, for example 00:00:01.2345678.
                XmlElement elDevices = (XmlElement)node;
                elDevices.SetAttribute("ElapsedTime", watch.Elapsed.ToString());
                // The file is written only when exactly one process with the menu's name is
                // running, and NewLines true sends it through the indented temp-file path of
                // SaveXML.
                if (Utils.IsSingleMenu())
                {
                    SaveXML(doc, fPath, true);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(42, "", ex, "");
            }
        }

        /// <summary>
        /// Turns a WMI property into text, with a null value becoming an empty string instead of a
        /// null.
        /// </summary>
        public static string GetWMIProperty(ManagementObject ManObj, string prop)
        {
            object propertyValue = ManObj.Properties[prop].Value;
            if (propertyValue != null)
            {
                return propertyValue.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Writes one Scaling element and one Monitor element per screen. Main.mWindow must already
        /// be shown, because its composition target supplies the DPI factor.
        /// </summary>
        private static void GetScreenInfo(XmlDocument doc, XmlNode monitorNode)
        {
            // M11 is the horizontal scale from device-independent units to pixels, for example
            // 1.25 when the display runs at 120 DPI.
            double dpiScale = PresentationSource.FromVisual(Main.mWindow).CompositionTarget.TransformToDevice.M11;
            XmlElement elDpi = doc.CreateElement("Scaling");
            monitorNode.AppendChild(elDpi);
            elDpi.SetAttribute("DPIScaling", dpiScale.ToString());

            foreach (System.Windows.Forms.Screen scr in System.Windows.Forms.Screen.AllScreens)
            {
                DEVMODE dm = new DEVMODE();
                // dmSize must hold the struct size before the call so the native side knows how
                // much of the record it may fill.
                dm.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                EnumDisplaySettings(scr.DeviceName, ENUM_CURRENT_SETTINGS, ref dm);

                XmlElement el = doc.CreateElement(ndMonitor);
                monitorNode.AppendChild(el);

                // RealResolution comes from the display mode in pixels, while VirtualResolution
                // comes from Screen.Bounds, so both views of one screen sit side by side.
                el.SetAttribute("RealResolution", dm.dmPelsWidth.ToString() + " x " + dm.dmPelsHeight.ToString());
                el.SetAttribute("VirtualResolution", scr.Bounds.Width.ToString() + " x " + scr.Bounds.Height.ToString());
                // Removing "Angle" from the enum name leaves only the degrees, for example Angle90
                // becomes 90.
                el.SetAttribute("Orientation", dm.dmDisplayOrientation.ToString().Replace("Angle", ""));
            }
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be decoded, and otherwise a fully loaded
        /// image.
        /// </summary>
        public static BitmapImage LoadBitmap(string filePath)
        {
            BitmapImage img = new BitmapImage();
            if (File.Exists(filePath) )
            {
                img.BeginInit();
                // OnLoad reads the whole file during EndInit, so the file is not held open
                // afterward. IgnoreImageCache makes a changed file on disk get read again instead
                // of coming from WPF's image cache.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                try
                {
                    img.UriSource = new Uri(filePath, UriKind.Absolute);
                    img.EndInit();
                }
                catch (Exception ex)
                {
                    // NotSupportedException (System says it can't decide your input. This is most likely caused by a image that has been altered somewhere).
                    // ArgumentException (Input is empty or couldn't be read as a valid image).
                    // Typically: ArgumentException: Stream does not support reading.
                    string sFileType = "";
                    // The type and size are gathered only to enrich the bug report; each step sits
                    // in its own try so a second failure does not replace the original exception.
                    long sFileSize = 0;
                    try
                    {
                        sFileType = Utils.CheckFileType(filePath);
                        FileInfo fInfo = new FileInfo(filePath);
                        sFileSize = fInfo.Length;
                    }
                    catch { }
                    
                    BugReporter.ReportBug(202, filePath + " [file type: " + sFileType + " - file size: " + sFileSize.ToString() + "]", ex, "");
                    // Calls EndInit once more only when both a UriSource and a StreamSource are
                    // set, and reports any failure under code 203.
                    if (img.UriSource != null && img.StreamSource != null)
                    {
                        // Vreemde bug, waarschijnlijk die image file is incompatible met WPF.
                        try { if (img != null) img.EndInit(); }
                        catch (Exception ex2) { BugReporter.ReportBug(203, filePath + " (" + ex2.Message + ")", null, ""); }
                    }
                    // A failed load always returns null, even after the extra EndInit attempt.
                    img = null;
                }
            }
            else
            {
                img = null;
            }
            return img;
        }

        /// <summary>
        /// Unlike LoadBitmap, it does not check that the file exists and keeps the default cache
        /// option, so the path must be an absolute URI such as a pack or file URI. Null is returned
        /// on failure.
        /// </summary>
        public static BitmapImage LoadResource(string filePath)
        {
            BitmapImage img = new BitmapImage();
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.Default;
            try
            {
                img.UriSource = new Uri(filePath, UriKind.Absolute);
                img.EndInit();
            }
            catch (Exception ex)
            {
                // NotSupportedException (System says it can't decide your input. This is most likely caused by a image that has been altered somewhere).
                // ArgumentException (Input is empty or couldn't be read as a valid image).
                // Typically: ArgumentException: Stream does not support reading.

                BugReporter.ReportBug(204, filePath, ex, "");
                img = null;
            }
            return img;
        }

        /// <summary>
        /// Cuts the centered square out of the longer side, optionally saves it as PNG, and returns
        /// it re-encoded as a BitmapImage. stepName records how far the code got, so a report shows
        /// the failing stage; on any exception the result is null.
        /// </summary>
        public static BitmapImage CropImageToSquare(BitmapImage Source, string fName, bool doSave = true)
        {
            string stepName = "[]";
            CroppedBitmap cImg;
            try
            {
                stepName = "Image loaded";
                int width = Source.PixelWidth, height = Source.PixelHeight;
                if (width > height)
                {
                    stepName = "Cropping: width larger than height";
                    // For 1920 x 1080, delta is (1920 - 1080) / 2 = 420, so the crop starts at x
                    // 420 and is 1920 - 840 = 1080 wide, giving 1080 x 1080. Equal sides take the
                    // other branch with delta 0 and keep the whole image.
                    int delta = (width - height) / 2;
                    cImg = new CroppedBitmap(Source, new System.Windows.Int32Rect(delta, 0, width - (delta * 2), height));
                }
                else
                {
                    stepName = "Cropping: height larger than width";
                    int delta = (height - width) / 2;
                    cImg = new CroppedBitmap(Source, new System.Windows.Int32Rect(0, delta, width, height - (delta * 2)));
                }

                // Saving is skipped for a blank name even when doSave is true, and a failed save
                // does not stop the method from returning the cropped image.
                if (doSave && !string.IsNullOrWhiteSpace(fName)) SaveAsPNG(cImg, fName);
                return ConverToBitmapImage(cImg);
            }
            catch (Exception e)
            {
                // The report carries the source size and bit depth, for example 1920x1080 - 32, to
                // help reproduce the failure.
                BugReporter.ReportBug(876, stepName + " - " + Source.PixelWidth.ToString() + "x" + Source.PixelHeight.ToString() + " - " + Source.Format.BitsPerPixel.ToString(), e);
                return null;
            }
        }

        /// <summary>
        /// Encodes the bitmap as a single PNG frame and writes it to fName, returning true only
        /// when the file stream was written without an exception.
        /// </summary>
        public static bool SaveAsPNG(BitmapSource bmp, string fName)
        {
            bool isSaved = false;
            WriteableBitmap writeBmp = new WriteableBitmap(bmp);
            PngBitmapEncoder enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(writeBmp));
            string dir = Path.GetDirectoryName(fName);
            // The folder is created before the try, so a failure while creating it goes to the
            // caller instead of being reported under code 877.
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            try
            {
                using (var fileStream = System.IO.File.Create(fName))
                {
                    enc.Save(fileStream);
                }
                isSaved = true;
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(877, ex);
            }
            return isSaved;
        }

        /// <summary>
        /// Round-trips the cropped bitmap through an in-memory PNG so callers get a BitmapImage
        /// that no longer depends on the CroppedBitmap.
        /// </summary>
        public static BitmapImage ConverToBitmapImage(CroppedBitmap source)
        {
            BitmapImage bImg = new BitmapImage();
            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    PngBitmapEncoder pbe = new PngBitmapEncoder();
                    pbe.Frames.Add(BitmapFrame.Create(source));
                    pbe.Save(ms);
                    ms.Position = 0;
                    bImg.BeginInit();
                    // OnLoad decodes the stream completely inside EndInit; that is required
                    // because the MemoryStream is disposed when the using block ends.
                    bImg.CacheOption = BitmapCacheOption.OnLoad;
                    bImg.StreamSource = ms;
                    bImg.EndInit();
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(890, ex);
                }
            }
            // After a reported failure the image is returned anyway, not initialized, instead of
            // null.
            return bImg;
        }

        /// <summary>
        /// Averages the blue, green and red bytes over all pixels. The pixel format must use four
        /// bytes per pixel in blue, green, red order, as Bgra32 or Bgr32 do.
        /// </summary>
        public static Color AverageColor(BitmapImage bmp)
        {
            WriteableBitmap writeBmp = new WriteableBitmap(bmp);
            int width = writeBmp.PixelWidth;
            int height = writeBmp.PixelHeight;
            int bitsPerPixel = writeBmp.Format.BitsPerPixel;
            // Despite its name, this is the row stride in bytes: width times bits per pixel,
            // rounded up to whole bytes. A 100-pixel-wide 32-bit image gives (3200 + 7) / 8 = 400.
            int bytesPerPixel = (writeBmp.PixelWidth * bitsPerPixel + 7) / 8;
            byte[] pixels = new byte[bytesPerPixel * height];

            writeBmp.CopyPixels(pixels, bytesPerPixel, 0);

            double avgred = 0;
            double avggreen = 0;
            double avgblue = 0;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // Row i starts at i times the stride and pixel j is 4 bytes further per
                    // column, so byte 0 is blue, 1 green and 2 red; alpha at byte 3 is ignored.
                    int pixel = bytesPerPixel * i + j * 4;
                    avgblue += pixels[pixel+0];
                    avggreen += pixels[pixel+1];
                    avgred += pixels[pixel+2];
                }
            }

            // Each sum is divided by the pixel count; two pixels with blue 10 and 30 give 40 / 2 =
            // 20.
            byte AveRed = (byte)(avgred / (width * height));
            byte AveGreen = (byte)(avggreen / (width * height));
            byte AveBlue = (byte)(avgblue / (width * height));

            return Color.FromRgb(AveRed, AveGreen, AveBlue);
        }

        /// <summary>
        /// Replaces blue, green and red with their mean and returns a fresh BitmapImage through a
        /// PNG round trip. It has the same four-bytes-per-pixel requirement as AverageColor.
        /// </summary>
        public static BitmapImage GreyScale(BitmapImage bmp)
        {
            WriteableBitmap writeBmp = new WriteableBitmap(bmp);
            int width = writeBmp.PixelWidth;
            int height = writeBmp.PixelHeight;
            int bitsPerPixel = writeBmp.Format.BitsPerPixel;
            int bytesPerPixel = (writeBmp.PixelWidth * bitsPerPixel + 7) / 8;
            System.Windows.Int32Rect area = new System.Windows.Int32Rect(0, 0, width, height);
            byte[] pixels = new byte[bytesPerPixel * height];
            writeBmp.CopyPixels(pixels, bytesPerPixel, 0);

            byte grey;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int pixel = bytesPerPixel * i + j * 4;
                    // For blue 30, green 60 and red 90 the grey is 180 / 3 = 60; integer division
                    // drops fractions, and alpha stays unchanged.
                    grey = (byte)((pixels[pixel] + pixels[pixel + 1] + pixels[pixel + 2]) / 3);
                    pixels[pixel + 0] = pixels[pixel + 1] = pixels[pixel + 2] = grey;
                }
            }
            // The edited buffer is copied back over the whole image area using the same stride it
            // was read with.
            writeBmp.WritePixels(area, pixels, bytesPerPixel, 0);
            return WriteableToBitmapImage(writeBmp);
        }

        /// <summary>
        /// Same grey conversion as GreyScale, but it returns the WriteableBitmap itself and skips
        /// the PNG re-encoding.
        /// </summary>
        public static WriteableBitmap GreyScaleW(BitmapImage bmp)
        {
            WriteableBitmap writeBmp = new WriteableBitmap(bmp);
            int width = writeBmp.PixelWidth;
            int height = writeBmp.PixelHeight;
            int bitsPerPixel = writeBmp.Format.BitsPerPixel;
            int bytesPerPixel = (writeBmp.PixelWidth * bitsPerPixel + 7) / 8;
            System.Windows.Int32Rect area = new System.Windows.Int32Rect(0, 0, width, height);
            byte[] pixels = new byte[bytesPerPixel * height];
            writeBmp.CopyPixels(pixels, bytesPerPixel, 0);

            byte grey;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int pixel = bytesPerPixel * i + j * 4;
                    grey = (byte)((pixels[pixel] + pixels[pixel + 1] + pixels[pixel + 2]) / 3);
                    pixels[pixel + 0] = pixels[pixel + 1] = pixels[pixel + 2] = grey;
                }
            }
            writeBmp.WritePixels(area, pixels, bytesPerPixel, 0);
            return writeBmp;
        }

        /// <summary>
        /// Encodes to PNG in memory and decodes with OnLoad, so the returned image holds its pixels
        /// after the stream is disposed.
        /// </summary>
        private static BitmapImage WriteableToBitmapImage(WriteableBitmap wbmp)
        {
            BitmapImage bmImage = new BitmapImage();
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(wbmp));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);
                bmImage.BeginInit();
                bmImage.CacheOption = BitmapCacheOption.OnLoad;
                bmImage.StreamSource = stream;
                bmImage.EndInit();
            }
            return bmImage;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and writes each of the 16 bytes as two lowercase hex digits,
        /// giving a 32-character string.
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    sb.Append(data[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Builds the reversed text one UTF-16 code unit at a time by repeated concatenation, for
        /// example "abc" becomes "cba"; Reverse gives the same result with one array copy.
        /// </summary>
        public static string RevString(String input)
        {
            string new_string = "";
            for (int i = 0; i < input.Length; i++)
            {
                new_string = new_string + input.Substring(input.Length - 1 - i, 1);
            }
            return new_string;
        }

        /// <summary>
        /// Reverses UTF-16 code units in place in a char array, so a character made of a surrogate
        /// pair ends up with its halves swapped.
        /// </summary>
        public static string Reverse(String input)
        {
            var arr = input.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }

        /// <summary>
        /// Both directions use UTF-8, so Base64Decode(Base64Encode(s)) returns s; Base64Decode
        /// throws on input that is not valid Base64.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        /// <summary>
        /// Makes the element visible at opacity 0 before animating, so the fade always starts from
        /// fully transparent, whatever opacity it had.
        /// </summary>
        public static void Show(UIElement el, double duration = 0.5)
        {
            el.Opacity = 0;
            el.Visibility = Visibility.Visible;
            DoubleAnimation fade = new DoubleAnimation
            {
                From = el.Opacity,
                To = 1,
                Duration = new Duration(TimeSpan.FromSeconds(duration))
            };
            // The animation keeps its default hold-at-end behavior, so the animated value of 1
            // stays in effect; setting the local value too keeps opacity at 1 if the animation is
            // later removed.
            fade.Completed += (object sender, EventArgs e) =>
            {
                el.Opacity = 1.0;
                fade = null;
            };
            el.BeginAnimation(UIElement.OpacityProperty, fade);
        }

        /// <summary>
        /// Fades from the current opacity to 0 and only then sets Visibility to Hidden, which keeps
        /// the element's layout space, unlike Collapsed.
        /// </summary>
        public static void Hide(UIElement e, double duration = 0.5)
        {
            DoubleAnimation fade = new DoubleAnimation
            {
                From = e.Opacity,
                To = 0,
                Duration = new Duration(TimeSpan.FromSeconds(duration))
            };
            fade.Completed += (object sender, EventArgs a) =>
            {
                e.Opacity = 0;
                e.Visibility = Visibility.Hidden;
                fade = null;
            };
            e.BeginAnimation(UIElement.OpacityProperty, fade);
        }

        /// <summary>
        /// FillBehavior.Stop drops the animated value once it ends, so the Completed handler must
        /// write targetopacity as the local value; without it the element would jump back to its
        /// old opacity. The callback runs after that write.
        /// </summary>
        public static void FadeTo(UIElement e, double targetopacity, double duration = 0.5, Action callback = null)
        {
            DoubleAnimation fade = new DoubleAnimation
            {
                From = e.Opacity,
                To = targetopacity,
                FillBehavior = FillBehavior.Stop,
                Duration = new Duration(TimeSpan.FromSeconds(duration))
            };            
            fade.Completed += (object sender, EventArgs a) =>
            {
                e.Opacity = targetopacity;
                fade = null;
                callback?.Invoke();
            };
            e.BeginAnimation(UIElement.OpacityProperty, fade);
        }

        /// <summary>
        /// Hit testing is switched at once while the opacity change takes 0.25 s, so a disabled
        /// element stops taking clicks before it has finished dimming.
        /// </summary>
        public static void Enable(UIElement e)
        {
            e.IsHitTestVisible = true;
            FadeTo(e, 1, 0.25);
        }
        public static void Disable(UIElement e, double targetopacity = 0.5)
        {
            e.IsHitTestVisible = false;
            FadeTo(e, targetopacity, 0.25);
        }

        /// <summary>
        /// Animates Width or Height from FromValue to ToValue over ms milliseconds, then calls
        /// CallBack. The size property must be a double animatable by DoubleAnimation.
        /// </summary>
        public static void ResizeAni(UIElement el, double FromValue, double ToValue, double ms = 100, string type = "Width", Action CallBack = null)
        {
            Duration duration = new Duration(TimeSpan.FromMilliseconds(ms));
            DoubleAnimation SizeAnimation = new DoubleAnimation { From = FromValue, To = ToValue, Duration = duration };
            SizeAnimation.Completed += (object obj, EventArgs ee) => {
                CallBack?.Invoke();
            };
            // Only the exact strings "Width" and "Height" start an animation; any other type does
            // nothing, and CallBack is then never called.
            if (type == "Width")
            {
                el.BeginAnimation(FrameworkElement.WidthProperty, SizeAnimation);
            }
            else if (type == "Height")
            {
                el.BeginAnimation(FrameworkElement.HeightProperty, SizeAnimation);
            }
        }

        /// <summary>
        /// Opens the file read-only just long enough to sniff its MIME type from its first bytes.
        /// </summary>
        public static string CheckFileType(string fPath)
        {
            string sRes = "";
            using (var fs = File.OpenRead(fPath))
            {
                sRes = GetMimeFromFile(fs, fPath);
            }
            return sRes;
        }

        /// <summary>
        /// Reads at most 256 bytes from the stream's current position and asks urlmon for a type,
        /// for example image/png. A shorter file leaves the rest of the buffer as zeros, and the
        /// full 256-byte length is still passed.
        /// </summary>
        public static string GetMimeFromFile(Stream fs, string fPath)
        {
            byte[] buffer = new byte[256];
            fs.Read(buffer, 0, (256 > fs.Length) ? (int)fs.Length : 256);
            try
            {
                IntPtr mimetype;
                FindMimeFromData(0, null, buffer, 256, null, 0, out mimetype, 0);
                System.IntPtr mimeTypePtr = mimetype;
                string mime = Marshal.PtrToStringUni(mimeTypePtr);
                // The string returned by FindMimeFromData is COM-allocated, so it is freed with
                // FreeCoTaskMem after being copied into a managed string.
                Marshal.FreeCoTaskMem(mimeTypePtr);

                return mime;
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(282, fPath, ex, "");
                return "unknown/unknown";
            }
        }

        /// <summary>
        /// Returns true when the file is gone afterward, including when it never existed, and false
        /// only when File.Delete throws; that failure is reported under code 206.
        /// </summary>
        public static bool DeleteFile(string fPath)
        {
            if (File.Exists(fPath))
            {
                try
                {
                    File.Delete(fPath);
                    return true;
                }
                catch(Exception ex)
                {
                    BugReporter.ReportBug(206, fPath, ex, "");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the whole file as text, or an empty string after a reported failure.
        /// FileShare.ReadWrite lets it read a file that another stream has open for writing.
        /// </summary>
        public static string LoadXmlString(string xmlPath)
        {
            string xmlContainer = "";
            try
            {
                using (FileStream stream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {

                        // this reads the xml file all the way to the end (ReadToEnd)
                        // and outputs it's array of characters as a string.
                        xmlContainer = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(238, xmlPath, e, "");
            }
            return xmlContainer;
        }

        /// <summary>
        /// Saves an XmlDocument and returns whether it reached xmlPath. With NewLines false a plain
        /// one-line write is tried first; otherwise, or if that fails, the document is written
        /// indented to a .tmp file that then replaces the target. A locked target or missing folder
        /// returns false without writing.
        /// </summary>
        public static bool SaveXML(XmlDocument xmlDoc, string xmlPath, bool NewLines = true)
        {
            // When NewLines is false, SaveXMLasText runs first and may already have deleted the
            // target; if it fails, the method goes on to the indented temp-file save.
            if ((!NewLines && Utils.SaveXMLasText(xmlDoc, xmlPath)) && SaveXMLasTextError < 5)
            {
                return true;
            }
            else
            {
                string dir = Path.GetDirectoryName(xmlPath);
                if (Directory.Exists(dir))
                {
                    try
                    {
                        
                        // FileLocked runs with DoKill false, so a file held by another process is
                        // left alone and the save returns false.
                        if (!Utils.FileLocked(xmlPath, false))
                        {
                            // Output has no XML declaration, is indented with two tabs per level,
                            // uses bare line-feed line endings, and puts every attribute on its
                            // own line.
                            XmlWriterSettings xws = new XmlWriterSettings
                            {
                                NamespaceHandling = NamespaceHandling.OmitDuplicates,
                                OmitXmlDeclaration = true,
                                Indent = true,
                                NewLineChars = "\n",
                                IndentChars = "\t\t",
                                NewLineOnAttributes = true,
                                NewLineHandling = NewLineHandling.Replace
                            };

                            // Every ".xml" in the path becomes ".tmp", so "menu.xml" is staged as
                            // "menu.tmp" in the same folder before it replaces the real file.
                            string fName = xmlPath.Replace(".xml", ".tmp");
                            bool doMove = true;
                            if (File.Exists(fName))
                                Utils.DeleteFile(fName);
                            try
                            {
                                // WriteThrough asks the system to pass writes straight to disk,
                                // and FileMode.OpenOrCreate works here because any older temp file
                                // was deleted just above.
                                using (FileStream IO = new FileStream(fName, FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.ReadWrite, 1024, FileOptions.WriteThrough))
                                {
                                    using (XmlWriter writer = XmlWriter.Create(IO, xws))
                                    {
                                        xmlDoc.Save(writer);
                                    }
                                }
                            }
                            catch (Exception SaveEx)
                            {
                                BugReporter.ReportBug(233, fName, SaveEx, "");
                                doMove = false;
                            }

                        

                            // The old file is deleted first because File.Move fails when the
                            // destination exists; the swap only happens when the target is really
                            // gone and the temp file is present.
                            if (doMove)
                            {
                                try
                                {
                                    try
                                    {
                                        Utils.DeleteFile(xmlPath);
                                    }
                                    catch (Exception) { }
                                    // If the old file could not be deleted or the temp file has
                                    // vanished, false is returned and the temp file is left in
                                    // place.
                                    if (!File.Exists(xmlPath) && File.Exists(fName))
                                    {
                                        File.Move(fName, xmlPath);
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                }
                                catch (Exception ex)
                                {
                                    BugReporter.ReportBug(232, xmlPath, ex, "");
                                    return false;
                                }
                            }
                            else
                            {
                                // When writing the temp file failed, the document is written
                                // straight over the target with FileMode.Create, and true is
                                // returned once that write completes.
                                using (FileStream IO = new FileStream(xmlPath, FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite, 1024, FileOptions.WriteThrough))
                                {
                                    using (XmlWriter writer = XmlWriter.Create(IO, xws))
                                    {
                                        xmlDoc.Save(writer);
                                    }
                                }
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // OutOfMemoryException
                        // IOException?
                        // UnauthorizedAccessException
                        // ArgumentException?
                        // ArgumentNullException?
                        // SecurityException (reading nabij het einde)
                        // DirectoryNotFoundException
                        // PathTooLongException
                        // NotSupportedException

                        BugReporter.ReportBug(231, xmlPath, ex, "");
                        return false;
                    }
                }
                else
                {
                    // A missing folder is reported with its path under code 216 and nothing is
                    // written.
                    BugReporter.ReportBug(216, dir);
                    return false;// The save directory doesn't exist...
                }
            }
        }

        /// <summary>
        /// Writes the document's InnerXml as text, then reloads the file to confirm it parses. The
        /// result is true only when that check passes, and a locked file returns false without
        /// trying.
        /// </summary>
        public static bool SaveXMLasText(XmlDocument xmlDoc, string xmlPath)
        {
            bool result = false;
            if (!Utils.FileLocked(xmlPath, false))
            {
                if (File.Exists(xmlPath))
                    Utils.DeleteFile(xmlPath);
                // InnerXml has no indentation or line breaks, so this path creates a compact
                // single-line file.
                string xml = xmlDoc.InnerXml;
                try
                {
                    File.WriteAllText(xmlPath, xml);
                    // The counter is reset after the write even when TestXmlFile then reports that
                    // the file does not parse.
                    result = Utils.TestXmlFile(xmlPath);
                    SaveXMLasTextError = 0;
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(235, "[attempt " + SaveXMLasTextError.ToString() + "] " + xmlPath, ex, "");
                    SaveXMLasTextError++;
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the file back and parses it; only a parse or read exception makes it false.
        /// </summary>
        public static bool TestXmlFile(string xmlPath)
        {
            bool successful = true;
            if (File.Exists(xmlPath))
            {
                try
                {
                    string xmlStr = Utils.LoadXmlString(xmlPath);
                    // try to parse the string we got back from the xml file into an xml document
                    // to validate the format of the xml
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xmlStr);
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(236, xmlPath, e, "");
                    successful = false;
                }
            }
            else
            {
                // A missing file is reported but successful stays true, so the method returns true
                // for it.
                BugReporter.ReportBug(236, xmlPath + " (the file doesn't exist)", null, "");
            }
            return successful;
        }

        /// <summary>
        /// Returns the length in bytes, or 0 when the file does not exist, so an empty file and a
        /// missing one look the same.
        /// </summary>
        public static long FileSize(string fPath)
        {
            if (File.Exists(fPath))
                return new FileInfo(fPath).Length;
            return 0;
        }

        /// <summary>
        /// Tries to open the file with the given mode, access and sharing, and returns false only
        /// for a sharing or lock violation; any other IOException is thrown again to the caller.
        /// </summary>
        public static bool TryOpen(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare, out Stream stream)
        {
            try
            {
                stream = File.Open(path, fileMode, fileAccess, fileShare);
                return true;
            }
            catch (IOException ioException)
            {
                // The bare throw keeps the original stack trace of the IOException.
                if (!Utils.FileIsLocked(ioException))
                {
                    throw;
                }

                stream = null;
                return false;
            }
        }

        /// <summary>
        /// Turns the exception into its HRESULT and matches the two Win32 codes for a whole-file
        /// and a partial-file lock.
        /// </summary>
        private static bool FileIsLocked(IOException ioException)
        {
            const uint hrFileLocked = 0x80070020; //2147942432, uint $80007 = fac_win32, $0020 = ERROR_SHARING_VIOLATION
            const uint hrPortionOfFileLocked = 0x80070021; //2147942433
            uint errorCode = ((uint)Marshal.GetHRForException(ioException));
            return (errorCode == hrFileLocked || errorCode == hrPortionOfFileLocked);
        }

        /// <summary>
        /// Returns true when another process holds the file. A missing file counts as not locked.
        /// The Restart Manager is asked first; only if that query throws does the code fall back to
        /// trying to open the file.
        /// </summary>
        public static bool FileLocked(string filePath, bool DoKill = false)
        {
            if (!File.Exists(filePath))
                return false;
            try
            {
                List<Process> lstLock = Utils.WhoIsLocking(filePath);
                if (lstLock == null || lstLock.Count == 0)
                    return false;
                // With DoKill, the file counts as locked only when RemoveFileLocks could not clear
                // every locker.
                if (DoKill)
                {
                    return !Utils.RemoveFileLocks(lstLock, filePath, DoKill);
                }
                return true;
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(211, filePath, ex, "");
            }
            // Fallback when the Restart Manager query threw: the file is opened for read and
            // write, and the stream is closed in finally so this check itself does not hold a
            // lock.
            Stream fStream = null;
            try
            {
                if (!Utils.TryOpen(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, out fStream))
                    return true;
            }
            finally
            {
                if (fStream != null)
                    fStream.Close();
            }
            return false;
        }

        /// <summary>
        /// Reports each locking process under code 212 and returns whether all of them were dealt
        /// with. A lock held by this same executable is only reported and does not set the result
        /// to false.
        /// </summary>
        private static bool RemoveFileLocks(List<Process> lstLock, string filePath, bool DoKill = false)
        {
            bool sFileRemoved = true;
            foreach (Process someProcess in lstLock)
            {
                // MainModule is read outside the try, so a process whose module cannot be read
                // throws out of the loop instead of being reported under code 214.
                string sFile = someProcess.MainModule.FileName;
                try
                {
                    if (Process.GetCurrentProcess().MainModule.FileName == sFile)
                        BugReporter.ReportBug(212, filePath + " by this menu", null, "");//Oeps, onszelf!
                    else
                    {
                        BugReporter.ReportBug(212, filePath + " by: " + sFile, null, "");
                       
                        if (DoKill)
                        {
                            try
                            {
                                // Close releases this Process object's handle; the result stays
                                // true as long as Close does not throw.
                                someProcess.Close();
                            }
                            catch (Exception ex)
                            {
                                BugReporter.ReportBug(213, sFile, ex, "");
                                sFileRemoved = false;
                            }
                        }
                        else
                            sFileRemoved = false;
                    }
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(214, sFile, ex, "");
                    sFileRemoved = false;
                }
            }
            return sFileRemoved;
        }

        /// <summary>
        /// Like RemoveFileLocks but limited to lockers whose main module name equals processName,
        /// and it always calls Close on other processes. A locker with a different module name is
        /// skipped and does not change the result.
        /// </summary>
        public static bool RemoveFileLock(string filePath, string processName)
        {
            bool sFileRemoved = true;
            List<Process> lstLock = Utils.WhoIsLocking(filePath);
            foreach (Process someProcess in lstLock)
            {
                string sFile = someProcess.MainModule.FileName;
                string curProc = Process.GetCurrentProcess().MainModule.FileName;
                // ModuleName is the file name without a folder, for example "app.exe", so
                // processName must be given in that form.
                if (someProcess.MainModule.ModuleName == processName)
                {
                    try
                    {
                        if (curProc == sFile)
                            BugReporter.ReportBug(212, filePath + " by this menu", null, "");//Oeps, onszelf!
                        else
                        {
                            BugReporter.ReportBug(212, filePath + " by: " + sFile, null, "");

                            try
                            {
                                someProcess.Close();
                            }
                            catch (Exception ex)
                            {
                                BugReporter.ReportBug(213, sFile, ex, "");
                                sFileRemoved = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        BugReporter.ReportBug(214, sFile, ex, "");
                        sFileRemoved = false;
                    }
                }
            }
            return sFileRemoved;
        }

        /// <summary>
        /// Gets the specified rights for the current Windows-User on the specified path.
        /// </summary>
        /// <param name="DirectoryPath"></param>
        /// <param name="AccessRight"> Must not be read and write...select just one.</param>
        /// <returns>True or False depending on Access Rights.</returns>
        public static bool DirectoryHasPermission(string DirectoryPath, FileSystemRights AccessRight)
        {
            if (string.IsNullOrEmpty(DirectoryPath)) return false;

            try
            {
                // Explicit and inherited rules are read with their identities as SIDs, which makes
                // them comparable with the group SIDs of the current Windows token.
                AuthorizationRuleCollection rules = Directory.GetAccessControl(DirectoryPath).GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                foreach (FileSystemAccessRule rule in rules)
                {
                    if (identity.Groups.Contains(rule.IdentityReference))
                    {
                        // Every requested bit must be in the rule: asking for Write against a
                        // FullControl Allow rule passes, because FullControl contains all Write
                        // bits. The first matching Allow rule returns true, and an exception falls
                        // through to false.
                        if ((AccessRight & rule.FileSystemRights) == AccessRight)
                        {
                            if (rule.AccessControlType == AccessControlType.Allow)
                                return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Cached list of the names in the compiled WPF resources, filled on the first
        /// ResourceExists call.
        /// </summary>
        private static List<string> resourceNames;

        /// <summary>
        /// Lowercases the path before looking it up, so it matches only names that are stored in
        /// lowercase in the resource list.
        /// </summary>
        public static bool ResourceExists(string resourcePath)
        {
            if (resourceNames == null)
            {
                resourceNames = GetResourceNames();
            }
            return resourceNames.Contains(resourcePath.ToLowerInvariant());
        }

        /// <summary>
        /// Reads every key in the assembly's "&lt;assembly name&gt;.g.resources" stream, which
        /// holds the XAML and other resources compiled into the assembly.
        /// </summary>
        public static List<string> GetResourceNames()
        {
            var resourceNames = new List<string>();
            var myAssembly = Assembly.GetExecutingAssembly();
            var resourceListName = myAssembly.GetName().Name + ".g.resources";

            using (var stream = myAssembly.GetManifestResourceStream(resourceListName))
            using (var reader = new ResourceReader(stream))
            {
                System.Collections.IDictionaryEnumerator resEnum = reader.GetEnumerator();
                while (resEnum.MoveNext())
                {
                    resourceNames.Add(resEnum.Key.ToString());
                }
            }

            return resourceNames;
        }

        /// <summary>
        /// Shows a single-file open dialog and returns the chosen path, or an empty string when the
        /// dialog is cancelled.
        /// </summary>
        public static string PickImageFile(string Title, string Filter)
        {
            Microsoft.Win32.OpenFileDialog OPB = new Microsoft.Win32.OpenFileDialog();
            OPB.Multiselect = false;
            OPB.Title = Title;
            OPB.Filter = Filter;
            OPB.FilterIndex = 0;
            // CheckFileExists false lets the user type the name of a file that does not exist, so
            // callers get a path that may not exist on disk.
            OPB.CheckFileExists = false;

            if (OPB.ShowDialog().Value)
            {
                try { return OPB.FileName; }
                catch { }
            }
            return "";
        }

        /// <summary>
        /// Same dialog with multi-select on; returns every chosen path, or null instead of an empty
        /// array when the dialog is cancelled.
        /// </summary>
        public static string[] PickImageFiles(string Title, string Filter)
        {
            Microsoft.Win32.OpenFileDialog OPB = new Microsoft.Win32.OpenFileDialog();
            OPB.Multiselect = true;
            OPB.Title = Title;
            OPB.Filter = Filter;
            OPB.FilterIndex = 0;
            OPB.CheckFileExists = false;

            if (OPB.ShowDialog().Value)
            {
                try { return OPB.FileNames; }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Gives one form for comparing paths: a full local path with no trailing separator, in
        /// uppercase. "c:\menu\data\" becomes "C:\MENU\DATA". A relative path is rejected by the
        /// Uri constructor with an exception.
        /// </summary>
        public static string NormalizePath(string path)
        {
            return Path.GetFullPath(new Uri(path).LocalPath)
                       .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .ToUpperInvariant();
        }

        /// <summary>
        /// Returns the path if it already passes as a well-formed URI. Otherwise it tries a
        /// lowercased copy with the backslash after "c:" doubled, and returns that if it passes.
        /// Failing both, it returns an empty string and reports the original input under code 283.
        /// </summary>
        public static string CheckPathValidity(string fPath) 
        {
            string fPathRes = fPath;
            if (!Uri.IsWellFormedUriString(fPath, UriKind.RelativeOrAbsolute))
            {
                // Only a "c:\" prefix is changed, and the whole path is lowercased on the way, so
                // a passing path comes back in lowercase.
                string fPathDoubleBackslash = fPath.ToLower().Replace("c:\\", "c:\\\\");
                if (Uri.IsWellFormedUriString(fPathDoubleBackslash, UriKind.RelativeOrAbsolute))
                {
                    fPath = fPathDoubleBackslash;
                }
                else
                {
                    fPath = "";
                }
            }
            if (string.IsNullOrWhiteSpace(fPath)) BugReporter.ReportBug(283, fPathRes);
            return fPath;
        }

        #region RestartManager

        /// <summary>
        /// Lists the processes that hold the file, using a Restart Manager session. An empty list
        /// means no lockers; start, register or list failures throw, and the session is ended in
        /// every case.
        /// </summary>
        public static List<System.Diagnostics.Process> WhoIsLocking(string path) // https://stackoverflow.com/a/20623460
        {
            uint handle;
            // Each call uses a fresh GUID as the session key, so concurrent calls do not share a
            // session.
            string key = Guid.NewGuid().ToString();
            List<System.Diagnostics.Process> processes = new List<System.Diagnostics.Process>();

            int res = RmStartSession(out handle, 0, key);
            if (res != 0) throw new Exception("Could not begin restart session.  Unable to determine file locker.");

            try
            {
                uint pnProcInfoNeeded = 0,
                    pnProcInfo = 0,
                    lpdwRebootReasons = RmRebootReasonNone;

                string[] resources = new string[] { path }; // Just checking on one resource.

                // Only the one file is registered; no applications or services are passed, so the
                // count and the two null arrays are zero and null.
                res = RmRegisterResources(handle, (uint)resources.Length, resources, 0, null, 0, null);

                if (res != 0) throw new Exception("Could not register resource.");

                //Note: there's a race condition here -- the first call to RmGetList() returns
                //      the total number of process. However, when we call RmGetList() again to get
                //      the actual processes this number may have increased.
                res = RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, null, ref lpdwRebootReasons);

                // The first RmGetList is given room for zero entries. ERROR_MORE_DATA means
                // lockers exist and pnProcInfoNeeded tells how many entries to allocate; a result
                // of 0 means none, and the list stays empty.
                if (res == ERROR_MORE_DATA)
                {
                    // Create an array to store the process results
                    RM_PROCESS_INFO[] processInfo = new RM_PROCESS_INFO[pnProcInfoNeeded];
                    pnProcInfo = pnProcInfoNeeded;

                    // Get the list
                    res = RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, processInfo, ref lpdwRebootReasons);
                    if (res == 0)
                    {
                        processes = new List<System.Diagnostics.Process>((int)pnProcInfo);

                        for (int i = 0; i < pnProcInfo; i++)
                        {
                            try { processes.Add(System.Diagnostics.Process.GetProcessById(processInfo[i].Process.dwProcessId)); }
                            catch (ArgumentException) { } // catch the error -- in case the process is no longer running
                        }
                    }
                    else throw new Exception("Could not list processes locking resource.");
                }
                else if (res != 0) throw new Exception("Could not list processes locking resource. Failed to get size of result.");
            }
            finally
            {
                // Ending the session in finally releases the Restart Manager handle even when one
                // of the throws above fires.
                RmEndSession(handle);
            }

            return processes;
        }

        const uint HRFileLocked = 0x80070020; //2147942432, uint $80007 = fac_win32, $0020 = ERROR_SHARING_VIOLATION
        const uint HRPortionOfFileLocked = 0x80070021; //2147942433

        const int ERROR_MORE_DATA = 234;
        const int RmRebootReasonNone = 0;
        const int CCH_RM_MAX_APP_NAME = 255;
        const int CCH_RM_MAX_SVC_NAME = 63;

        enum RM_APP_TYPE
        {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000
        }

        /// <summary>
        /// Sequential layout must match the native record: a process ID plus the start time that,
        /// together with the ID, identifies one process.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        /// <summary>
        /// Each locker entry as filled by RmGetList. The array is marshaled In and Out, so this
        /// layout decides where every field is read from.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;

            /// <summary>
            /// The native name fields have fixed widths plus one for the terminating null, so 256
            /// and 64 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;

            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;

            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames, uint nApplications, [In] RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Auto)]
        static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        static extern int RmEndSession(uint pSessionHandle);

        [DllImport("rstrtmgr.dll")]
        static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

        #endregion

        /// <summary>
        /// SetLastError lets SaveDefaultFont read the Win32 error code right after the call through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError = true)]
        public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        /// <summary>
        /// Looks for an installed family whose name matches fName exactly and case-sensitively;
        /// when none matches it tries to provide the font through SaveDefaultFont and returns that
        /// result.
        /// </summary>
        public static bool FontFound(string fName)
        {
            InstalledFontCollection fontcoll = new InstalledFontCollection();
            bool isFound = false;
            foreach (System.Drawing.FontFamily fam in fontcoll.Families)
            {
                if (fam.Name == fName)
                {
                    isFound = true;
                }
            }
            if (!isFound)
                isFound = SaveDefaultFont(fName);
            return isFound;
        }

        /// <summary>
        /// Adds ".ttf" unless the name already ends with it, places the file in Main.DataDir, and
        /// registers it with AddFontResource when Main.ExportFile returns true.
        /// </summary>
        private static bool SaveDefaultFont(string fName)
        {
            bool result = false;
            string fPath = fName;
            if (!fPath.ToLower().EndsWith(".ttf")) fPath += ".ttf";
            fPath = Path.Combine(Main.DataDir, fPath);
            if (Main.ExportFile(fPath, "", false))
            {
                try
                {
                    AddFontResource(fPath);
                    result = true;
                    // result is already true at this point; a nonzero last error is only reported
                    // under code 15 and does not change the return value.
                    int lastErr = Marshal.GetLastWin32Error();
                    if (lastErr != 0) BugReporter.ReportBug(15, fName + " [" + lastErr.ToString() + "]", null, "");
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(15, fName, ex, "");
                }
            }
            return result;
        }

        public static bool menuChanged;

        /// <summary>
        /// Names of the WPF predefined colors, filled by Init and used by HexToColor to tell color
        /// names from hex codes.
        /// </summary>
        public static List<string> colNames;

        /// <summary>
        /// Configuration used by ServerUrl; while it is null, ServerUrl returns every url
        /// unchanged.
        /// </summary>
        public static ConfigReader mConfig;

        /// <summary>
        /// With ServerAddress set in the menu config (e.g. "http://127.0.0.1:8443"), the scheme and
        /// host of a server url are replaced by it, so that a server on this machine answers.
        /// </summary>
        public static string ServerUrl(string url)
        {
            string address = mConfig?.ServerAddress;
            if (string.IsNullOrWhiteSpace(address)) return url;
            return address.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        /// <summary>
        /// Must run before HexToColor, because that method reads colNames.
        /// </summary>
        public static void Init()
        {
            LoadColorNames();
        }

        /// <summary>
        /// Application.Current.Properties must contain "ConfigFilePath", or the ToString call
        /// throws before the status is updated.
        /// </summary>
        public static void CheckActivation()
        {
            string ADPath = Application.Current.Properties["ConfigFilePath"].ToString();
            Utils.StartupStatus = "Checking Activation";
        }
        /// <summary>
        /// Shows the activation window modally and shuts the application down when it comes back
        /// without a positive ActivationResult.
        /// </summary>
        public static void ActivateMenu()
        {
            ActivatorWindow mA = new ActivatorWindow();
            mA.ShowDialog();
            if (!mA.ActivationResult)
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Collects the public static property names of the Colors class, such as "Red" or
        /// "AliceBlue", replacing any earlier list.
        /// </summary>
        private static void LoadColorNames()
        {
            colNames = new List<string>();
            PropertyInfo[] propertyInfos = typeof(Colors).GetProperties();
            foreach (PropertyInfo prop in propertyInfos)
            {
                colNames.Add(prop.Name);
            }
        }

        /// <summary>
        /// Straight-line distance between the points, for example (0,0) and (3,4) give 5.
        /// </summary>
        public static double GetDistance(Point p1, Point p2)
        {
            Vector Vec = new Vector(p1.X - p2.X, p1.Y - p2.Y);
            double d = Vec.Length;
            return d;
        }

        /// <summary>
        /// Rotates wPoint around cPoint by angle degrees: the point is moved so cPoint is the
        /// origin, rotated, then moved back. Rotating (1,0) about (0,0) by 90 gives about (0,1),
        /// which with the downward Y axis of WPF is a clockwise turn on screen.
        /// </summary>
        public static System.Windows.Point RotatePoint(System.Windows.Point wPoint, System.Windows.Point cPoint, double angle)
        {
            double degToRad = Math.PI / 180;
            double sine = Math.Sin(angle * degToRad);
            double cosine = Math.Cos(angle * degToRad);
            double X = wPoint.X - cPoint.X;
            double Y = wPoint.Y - cPoint.Y;

            // translate point back:
            System.Windows.Point newPoint = new Point();
            newPoint.X = cosine * X - sine * Y + cPoint.X;
            newPoint.Y = sine * X + cosine * Y + cPoint.Y;
            return newPoint;
        }

        /// <summary>
        /// max is exclusive, so RandRange(1, 7) returns 1 to 6; min greater than max throws.
        /// </summary>
        public static int RandRange(int min, int max)
        {
            return randGen.Next(min, max);
        }

        /// <summary>
        /// Parses a color from a hex code or a WPF color name. A blank input gives grey defVal, for
        /// example defVal 128 gives 128,128,128. A bad input falls back to defString, and if that
        /// also fails the input is reported under code 181 and grey defVal is returned.
        /// </summary>
        public static Color HexToColor(string hexString, string defString = "", byte defVal = 0)
        {
            Color rv;
            try
            {
                if (!string.IsNullOrWhiteSpace(hexString))
                {
                    // A name found in colNames, such as "Red", is kept; anything else gets a
                    // leading "#", so "FF0000" becomes "#FF0000". The lookup is case-sensitive, so
                    // "red" becomes "#red" and falls to defString.
                    if (!colNames.Contains(hexString) && !hexString.StartsWith("#"))
                    {
                        hexString = "#" + hexString;
                    }
                    try
                    {
                        rv = (Color)ColorConverter.ConvertFromString(hexString);
                    }
                    catch
                    {
                        // An empty or invalid defString throws here, and the outer catch then
                        // returns the grey defVal color.
                        rv = (Color)ColorConverter.ConvertFromString(defString);
                    }

                }
                else
                {
                    rv = Color.FromRgb(defVal, defVal, defVal);
                }
            }
            catch
            {
                BugReporter.ReportBug(181, hexString);
                rv = Color.FromRgb(defVal, defVal, defVal);
            }
            return rv;
        }

        /// <summary>
        /// Everything up to and including the first underscore is dropped, so "03_Paint" becomes
        /// "Paint", whether or not the name contains "HC".
        /// </summary>
        public static string GetDisplayName(string appName)
        {
            string res = appName;
            if (res.Contains("_"))
            {
                int IxPos = res.IndexOf("_");
                if (res.Contains("HC"))
                {
                    res = res.Substring(IxPos + 1);
                }
                else
                {
                    res = res.Substring(IxPos + 1);
                }

            }
            if (res.Contains("&#"))
            {
                // Numeric character references such as "&#63;" are turned back into their
                // characters. This undoes CheckForUnwantedCharacters.
                res = WebUtility.HtmlDecode(res);
            }
            return res;
        }

        /// <summary>
        /// Lays out the element, then measures it with a fixed width and unlimited height, so the
        /// returned height is what wrapping at that width needs.
        /// </summary>
        public static Size MeasureSize(UIElement tb, double width)
        {
            tb.UpdateLayout();
            Size maxSize = new Size(width, double.PositiveInfinity);
            tb.Measure(maxSize);
            return tb.DesiredSize;
        }

        /// <summary>
        /// Measures one run of text without placing it in the visual tree. PixelsPerDip comes from
        /// Main.mWindow, so that window must exist.
        /// </summary>
        public static Size MeasureTextSize(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            FormattedText myText = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch),
                fontSize,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(Main.mWindow).PixelsPerDip);
            return new Size(myText.Width, myText.Height);
        }

        /// <summary>
        /// Content is cast to string, so a Label holding anything other than text or null throws
        /// InvalidCastException.
        /// </summary>
        public static Size MeasureTextSize(Label lbl)
        {
            return MeasureTextSize((string)lbl.Content, lbl.FontFamily, lbl.FontStyle, lbl.FontWeight, lbl.FontStretch, lbl.FontSize);
        }

        public static Size MeasureTextSize(TextBox tb)
        {
            return MeasureTextSize(tb.Text, tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch, tb.FontSize);
        }

        /// <summary>
        /// Blank input gives Normal. Text the converter rejects is reported under code 303 and then
        /// matched against five lowercase weight names; anything else also gives Normal.
        /// </summary>
        public static FontWeight GetFontWeight(string fWeight)
        {
            if (string.IsNullOrWhiteSpace(fWeight))
            {
                return FontWeights.Normal;
            }
            else
            {
                try
                {
                    System.Windows.FontWeightConverter converter = new System.Windows.FontWeightConverter();
                    return (FontWeight)converter.ConvertFromString(fWeight);
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(303, fWeight, ex, "");
                    if (fWeight.ToLower() == "extrabold") { return FontWeights.ExtraBold; }
                    if (fWeight.ToLower() == "bold") { return FontWeights.Bold; }
                    if (fWeight.ToLower() == "demibold") { return FontWeights.DemiBold; }
                    if (fWeight.ToLower() == "light") { return FontWeights.Light; }
                    if (fWeight.ToLower() == "extralight") { return FontWeights.ExtraLight; }
                    return FontWeights.Normal;
                }
            }
        }

        /// <summary>
        /// Reaches into the element's non-public EventHandlersStore by reflection and removes every
        /// handler registered for routedEvent on this element only. It depends on those WPF member
        /// names existing, and an element with no handlers is left alone.
        /// </summary>
        static public void RemoveRoutedEventHandlers(UIElement element, RoutedEvent routedEvent)
        {
            // Get the EventHandlersStore instance which holds event handlers for the specified element.
            PropertyInfo propertyInfo = typeof(UIElement).GetProperty("EventHandlersStore", BindingFlags.Instance | BindingFlags.NonPublic);
            object eventHandlersStore = propertyInfo.GetValue(element, null);

            // If no event handlers exist, no further action is required.
            if (eventHandlersStore == null) return;

            // Invoke the GetRoutedEventHandlers method on the EventHandlersStore instance 
            // for getting an array of the subscribed event handlers.
            MethodInfo getRoutedEventHandlers = eventHandlersStore.GetType().GetMethod("GetRoutedEventHandlers", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            RoutedEventHandlerInfo[] routedEventHandlers = (RoutedEventHandlerInfo[])getRoutedEventHandlers.Invoke(eventHandlersStore, new object[] { routedEvent });
            
            // Iteratively remove all routed event handlers from the element.
            if (routedEventHandlers != null)
            {
                foreach (RoutedEventHandlerInfo routedEventHandler in routedEventHandlers)
                    element.RemoveHandler(routedEvent, routedEventHandler.Handler);
            }
        }

        /// <summary>
        /// Loads data.xml from the current working folder and returns the text of the root
        /// element's first child, or an empty string when the root has no children.
        /// </summary>
        public static string GetPath()
        {
            string result = "";
            XmlDocument document = new XmlDocument();
            document.Load("data.xml");
            XmlNode firstChild = document.DocumentElement.FirstChild;
            if (firstChild != null)
            {
                result = firstChild.InnerText;
            }
            return result;
        }

        /// <summary>
        /// Returns the cached path if one is set; otherwise it searches in order: MenuConfig.xml,
        /// then HoofdMenuConfig.xml in the data folder next to the executable, then a folder named
        /// in data.txt or data.xml in the working folder. The result is cached even when no file
        /// exists there.
        /// </summary>
        public static string GetConfigFilePath()
        {
            if(!string.IsNullOrWhiteSpace(Utils.ConfigFilePath))            
                return Utils.ConfigFilePath;           

            string lConfigFile = "HoofdMenuConfig.xml";
            string lDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            string lDataDir = Path.Combine(lDir, "data");
            Utils.ConfigFilePath = Path.Combine(lDataDir, "MenuConfig.xml");
            if (!File.Exists(Utils.ConfigFilePath))
            {
                Utils.ConfigFilePath = Path.Combine(lDataDir, lConfigFile);
                if (!File.Exists(Utils.ConfigFilePath))
                {
                    // data.txt is read only when neither config file exists beside the executable;
                    // its first line is taken as a menu or data folder.
                    if (File.Exists("data.txt"))
                    {
                        using (StreamReader sr = new StreamReader("data.txt"))
                        {
                            string fPath = sr.ReadLine();
                            // One trailing backslash is removed and "data" is added unless the
                            // path already ends with it, so "C:\Menu\" becomes "C:\Menu\data".
                            // This check is case-sensitive, unlike the one for data.xml.
                            if (fPath.EndsWith("\\")) fPath = fPath.Substring(0, fPath.Length - 1);
                            if(!fPath.EndsWith("data")){ fPath = Path.Combine(fPath, "data"); }
                            Utils.ConfigFilePath = Path.Combine(fPath, "MenuConfig.xml");
                            if (!File.Exists(Utils.ConfigFilePath))
                            {
                                Utils.ConfigFilePath = Path.Combine(fPath, lConfigFile);
                            }
                            lDataDir = fPath;
                        }
                    }
                    else if (File.Exists("data.xml"))
                    {
                        string fPath = GetPath();
                        if (!fPath.ToLower().EndsWith("data")) { fPath = Path.Combine(fPath, "data"); }
                        Utils.ConfigFilePath = Path.Combine(fPath, "MenuConfig.xml");
                        if (!File.Exists(Utils.ConfigFilePath))
                        {
                            Utils.ConfigFilePath = Path.Combine(fPath, lConfigFile);
                        }
                    }
                }
            }
            // Last fallback for a path still missing: "HoofdMenu" becomes "Menu", so
            // ".../HoofdMenuConfig.xml" turns into ".../MenuConfig.xml".
            if (!File.Exists(Utils.ConfigFilePath)) Utils.ConfigFilePath = Utils.ConfigFilePath.Replace("HoofdMenu", "Menu");
            return Utils.ConfigFilePath;
        }

        /// <summary>
        /// Builds the current local date as year, two-digit month and two-digit day with no
        /// separators; month 3 becomes "03", giving eight digits in all.
        /// </summary>
        public static string GetDate()
        {
            DateTime date = DateTime.Now;
            string sYear = date.Year.ToString();
            string sMonth = date.Month.ToString();
            string sDay = date.Day.ToString();
            if (sMonth.Length < 2)
            {
                sMonth = "0" + sMonth;
            }
            if (sDay.Length < 2)
            {
                sDay = "0" + sDay;
            }
            string strDate = sYear + sMonth + sDay;
            return strDate;
        }

        /// <summary>
        /// Current local time as HH:mm:ss with each part padded to two digits, so hour 9, minute 5
        /// and second 7 give "09:05:07".
        /// </summary>
        public static string GetTime()
        {
            DateTime date = DateTime.Now;
            string sHour = date.Hour.ToString();
            string sMinute = date.Minute.ToString();
            string sSecond = date.Second.ToString();
            if (sHour.Length < 2)
            {
                sHour = "0" + sHour;
            }
            if (sMinute.Length < 2)
            {
                sMinute = "0" + sMinute;
            }
            if (sSecond.Length < 2)
            {
                sSecond = "0" + sSecond;
            }
            string strTime = sHour + ":" + sMinute + ":" + sSecond;
            return strTime;
        }

        /// <summary>
        /// Splits on '|' and returns the item at index, or the last item when index is past the
        /// end. "a|b|c" with 1 gives "b", and with 5 or the default 9999 gives "c". A negative
        /// index throws.
        /// </summary>
        public static string GetOption(string options, int index = 9999)
        {
            string rv = "";
            string[] opts = options.Split('|');

            if (opts.Length > 0)
            {
                if (index >= opts.Length)
                {
                    rv = opts[opts.Length - 1];
                }
                else
                {
                    rv = opts[index];
                }
            }
            return rv;
        }

        /// <summary>
        /// Goes two folders up from the config file, so "C:\Menu\data\MenuConfig.xml" gives
        /// "C:\Menu"; the application property must be set.
        /// </summary>
        public static string GetCurrentPath()
        {
            string sFileName = Application.Current.Properties["ConfigFilePath"].ToString();
            string sDataPath = Path.GetDirectoryName(sFileName);
            string sMenuPath = Path.GetDirectoryName(sDataPath);
            return sMenuPath;
        }

        /// <summary>
        /// Depth-first search: each child is checked itself and then searched fully before its next
        /// sibling, and the first match is returned, or null when none exists.
        /// </summary>
        public static T GetChildOfType<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);

                var result = (child as T) ?? GetChildOfType<T>(child);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Measures a new TextBlock that copies only text, font family, size and weight, with
        /// unlimited space, so the size is the natural one without wrapping or the original's other
        /// settings.
        /// </summary>
        public static Size GetTextBlockSize(TextBlock tb)
        {
            TextBlock tbc = new TextBlock()
            {
                Text = tb.Text,
                FontFamily = tb.FontFamily,
                FontSize = tb.FontSize,
                FontWeight = tb.FontWeight
            };
            tbc.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            tbc.Arrange(new Rect(tbc.DesiredSize));
            return new Size() { Width = tbc.ActualWidth, Height = tbc.ActualHeight };
        }

        /// <summary>
        /// Blocks the menu, starts appPath with Arg, and either closes the menu after 10 seconds or
        /// waits on this thread until the app exits and then gives the menu back. Any start failure
        /// is reported under code 13 and the menu is released.
        /// </summary>
        public static void StartApplication(string appPath, UIElement el = null, Action callback = null, string Arg = "", bool DoClose = false)
        {
            try
            {
                Main.grdBlock.Visibility = Visibility.Visible;
                // We need to lower the WindowsForms TopMost for mainwindow before the application starts, otherwise the new application will be hidden again.
                Main.mWindow.Topmost = false;

                // The app must start to create the new window first, we delay focus removal slightly.
                Application.Current.Dispatcher.Invoke((Action)(() => { }), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
                // Set after the empty dispatcher call, which lets pending work at higher priority,
                // such as showing grdBlock, finish before the menu is disabled.
                Main.mWindow.IsHitTestVisible = false;
                Main.mWindow.IsEnabled = false;

                ProcessStartInfo StartProcessInfo = new ProcessStartInfo(appPath);
                StartProcessInfo.Arguments = Arg;
                Process p = Process.Start(StartProcessInfo);

                // With DoClose, the started process is not awaited and the menu window closes
                // after a fixed 10-second sleep.
                if (DoClose)
                {
                    System.Threading.Thread.Sleep(10000);
                    Main.mWindow.Close();
                }
                else
                {
                    // WaitForExit blocks the calling thread, so the menu stays frozen until the
                    // started app exits.
                    p.WaitForExit();
                    p.Close();

                    ReleaseMainWindow();
                    if (el != null)
                    {
                        // The callback is passed to the fade, so after a successful run it is
                        // called only when el is given.
                        Utils.FadeTo(el, 1.0, 2, callback);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the callback is called directly, whether or not el was given.
                BugReporter.ReportBug(13, appPath, ex, "");
                ReleaseMainWindow();
                callback?.Invoke();
                return;
            }
        }

        /// <summary>
        /// Gives the menu back after a started app has ended or failed to start.
        /// </summary>
        private static void ReleaseMainWindow()
        {
            Main.grdBlock.Visibility = Visibility.Collapsed;
            Main.mWindow.Topmost = true;
            Main.mWindow.IsHitTestVisible = true;
            Main.mWindow.IsEnabled = true;
        }

        /// <summary>
        /// Starts taskkill to force-end every explorer.exe process and returns true once taskkill
        /// has started; it does not wait for or check the outcome.
        /// </summary>
        public static bool DoKillExplorer()
        {
            try
            {
                Process process = new System.Diagnostics.Process();
                process.StartInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "taskkill.exe",
                    Arguments = "/F /IM explorer.exe",
                    UseShellExecute = true,
                    CreateNoWindow = true,
                };
                process.Start();

                return true;
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(841, ex);
                return false;
            }
        }

        /// <summary>
        /// Replaces characters that cannot appear in a file name with numeric character references.
        /// The references contain only "&amp;", "#", digits and ";", none of which is replaced
        /// later, so no reference is escaped twice. "a/b?" becomes "a&amp;#47;b&amp;#63;".
        /// </summary>
        public static string CheckForUnwantedCharacters(string cPath)
        {
            //Ongewenste tekens? <).+ :
            if (cPath.Contains("?"))
            {
                // Each listed character becomes a numeric character reference, for example "?"
                // becomes "&#63;". GetDisplayName decodes these again.
                cPath = cPath.Replace("?", "&#63;");
            }
            //lessthan
            if (cPath.Contains("<"))
            {
                cPath = cPath.Replace("<", "&#60;");
            }
            //greaterthan
            if (cPath.Contains(">"))
            {
                cPath = cPath.Replace(">", "&#62;");
            }
            //colon
            if (cPath.Contains(":"))
            {
                cPath = cPath.Replace(":", "&#58;");
            }
            //forwardslash
            if (cPath.Contains("/"))
            {
                cPath = cPath.Replace("/", "&#47;");
            }
            //backslash
            if (cPath.Contains("\\"))
            {
                cPath = cPath.Replace("\\", "&#92;");
            }
            //bar
            if (cPath.Contains("|"))
            {
                cPath = cPath.Replace("|", "&#124;");
            }
            //asterisk
            if (cPath.Contains("*"))
            {
                cPath = cPath.Replace("*", "&#42;");
            }
            //apostrophe
            if (cPath.Contains("'"))
            {
                cPath = cPath.Replace("'", "&#39;");
            }
            //Het pad mag niet eindigen op 2 punten..
            if (cPath.EndsWith(".."))
            {
                // When the name ends in "..", every dot in it is replaced, so "x.y.." becomes
                // "x&#46;y&#46;&#46;".
                cPath = cPath.Replace(".", "&#46;");
            }
            return cPath;
        }

        private static bool FatalBugReported = false;
        /// <summary>
        /// Reports only the first fatal error of the process with a stack trace; later calls do
        /// nothing. GetConfigFilePath may search for and cache the config path while the report is
        /// built.
        /// </summary>
        public static void ReportFatalBug(int code, Exception ex)
        {
            if (!FatalBugReported)
            {
                FatalBugReported = true;
                StackTrace stackTrace = new StackTrace();
                BugReporter.ReportBug(code, "(Status: " + Utils.StartupStatus + ") --- (Path: " + Utils.GetConfigFilePath() + ") ", ex, stackTrace.ToString());
            }
        }
        /// <summary>
        /// True when the current Windows user name, lowercased, ends with the decoded constant, or
        /// when a text file named after it exists in the root of C:.
        /// </summary>
        public static bool CheckLocal()
        {
            string uName = WindowsIdentity.GetCurrent().Name;
            string c = Base64Decode("cmVtY28=");
            return (uName.ToLower().EndsWith(c) || File.Exists("c:\\" + c + ".txt"));
        }

        /// <summary>
        /// Counts running processes whose name contains "IxnoDex" as a case-sensitive substring, so
        /// any other process with that text in its name also raises the count.
        /// </summary>
        public static bool IsSingleMenu()
        {
            int ix = 0;
            var Proc = Process.GetProcesses();
            foreach (var procs in Proc)
            {
                if (procs.ProcessName.Contains("IxnoDex"))
                {
                    ix++;
                }
            }
            // The running process is included in the count, so 1 means this is the only process
            // whose name contains "IxnoDex".
            return ix == 1;
        }

        /// <summary>
        /// True whenever any debugger is attached, whichever tool attached it.
        /// </summary>
        public static bool IsInVisualStudio()
        {
            return Debugger.IsAttached;
        }

        /// <summary>
        /// Later options win: TranslateMonth gives the culture's long date pattern even when
        /// FillNumbers is set. The default keeps the day at two digits and the month unpadded, so
        /// day 5 of month 3 gives "05-3-" and the year.
        /// </summary>
        public static string ParseDate(DateTime date, bool FillNumbers = false, bool TranslateMonth = false)
        {
            string sRes = date.ToString("dd-M-yyyy");
            if (FillNumbers) sRes = date.ToString("dd-MM-yyyy");
            if (TranslateMonth) sRes = date.ToString("D");
            return sRes;
        }
        /// <summary>
        /// Nine past five in the morning gives "5:09", with FillNumbers "05:09", and ShowSeconds
        /// adds ":ss" to either form.
        /// </summary>
        public static string ParseTime(DateTime date, bool FillNumbers = false, bool ShowSeconds = false)
        {
            string TimeType = "H:mm";
            if (FillNumbers) TimeType = "HH:mm";
            if (ShowSeconds) TimeType += ":ss";
            string sRes = date.ToString(TimeType);
            return sRes;
        }

        /// <summary>
        /// Looks for MapView.exe two folders above the given file, so "C:\Menu\data\MenuConfig.xml"
        /// checks "C:\Menu\MapView.exe".
        /// </summary>
        public static bool CheckForMapView(string cPath)
        {
            string sPath = Path.GetDirectoryName(cPath);
            string smPath = Path.GetDirectoryName(sPath);
            string mvPath = Path.Combine(smPath, "MapView.exe");
            return File.Exists(mvPath);
        }

        /// <summary>
        /// Appends one header line with the current long date and short time to Shutdown.log beside
        /// the config file, creating the log if needed; ConfigFilePath must already be set.
        /// </summary>
        public static void LogShutdownOnStart()
        {
            string p = Path.Combine(Path.GetDirectoryName(Utils.ConfigFilePath), "Shutdown.log");
            using (FileStream IO = new FileStream(p, FileMode.Append, System.IO.FileAccess.Write, FileShare.ReadWrite, 1024, FileOptions.WriteThrough))
            {
                using (StreamWriter writer = new StreamWriter(IO))
                {
                    string curDate = "### " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToShortTimeString() + " ###";
                    writer.WriteLine(curDate);
                }
            }
        }
    }
}
