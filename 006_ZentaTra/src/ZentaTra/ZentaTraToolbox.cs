/*
 * Static helpers that read a settings file and an XML config into static fields during startup,
 * run online version, .NET release, single-instance and license checks, load bundled fonts, and
 * size the tile grid from screen and config values. Most file paths come from the "ConfigFilePath"
 * entry in Application.Current.Properties. SetupVersionCheck may rewrite that entry, and it must
 * be set before GetCurrentPath, GetSettings or GetConfigData run. GetConfigData fills config,
 * which GetParameters and GetSize then read, and InitArrays sizes its arrays from the counts
 * GetParameters sets. The remaining helpers animate opacity, find tile containers in the two
 * scatter views, map font weights, pad numbers and sniff image types from file headers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Win32;
using Obraro;
using Application = System.Windows.Application;
using Duration = System.Windows.Duration;
using Image = System.Windows.Controls.Image;

namespace ZentaTra
{
    public class ZentaTraToolbox : MainControl
    {
        /// <summary>
        /// Result of GetFileImageTypeFromHeader; Unknown covers files shorter than 11 bytes and any
        /// header that matches none of the checks.
        /// </summary>
        public enum ImageType
        {
            Unknown,
            JPEG,
            PNG,
            GIF,
            BMP,
            TIFF
        };

        public static bool isTest = false;
        /// <summary>
        /// Starts true; GetSettings can only turn it off, through a Hex line ending in False or
        /// false.
        /// </summary>
        public static bool isHex = true;
        /// <summary>
        /// GetSettings sets this true when the primary surface device reports at most one touch,
        /// and any SingleTouch line in settings.dat then overrides it.
        /// </summary>
        public static bool singleTouch = false;
        public static bool mouseVisible = true;
        public static double defMarg = 8;
        public static bool fixedDocMargin = false;
        public static double fixedDocSize = 0;
        public static Window mWindow;

        public static bool isSingleInstance = false;


        public static double textSize = 12;
        public static string textType;
        public static string textFont;
        public static string textFontWeight;
        public static string textBack;
        public static string textFront;
        public static string borderColor;
        public static string backgroundColor;
        public static List<string> FontFiles;

        /// <summary>
        /// These defaults hold until settings.dat has MinTouch or MaxTouch lines; int.TryParse
        /// writes 0 into them when the text after the prefix is not a number.
        /// </summary>
        public static int TouchAreaMin = 12;
        public static int TouchAreaMax = 30;
        public static bool CheckTouch = false;

        public static bool forceSur40 = false;

        public static double DPIFactor = 1;

        public const string VersionUri = "https://updates.example/zentatra/download/ZentaTraVersion.txt";

        /// <summary>
        /// Kept in a static field so the named semaphore stays referenced for the life of the
        /// process once CheckSingleInstance has created it.
        /// </summary>
        private static Semaphore singleInstanceWatcher;
        private static bool createdNew;

        /// <summary>
        /// Registers a font file with GDI; LoadFonts calls it for bundled .ttf files whose names
        /// match no installed family.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        public class GetDotNetVersion
        {
            /// <summary>
            /// Reads the Release value from the 32-bit registry view under HKLM and turns it into a
            /// readable line, which is also written to the console.
            /// </summary>
            public static string Get45PlusFromRegistry()
            {
                // get the version of .net that is installed
                string ver = "";
                const string subkey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";

                using (var ndpKey =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(subkey))
                {
                    // A missing key or a missing Release value gives the not-detected text instead
                    // of a version.
                    if (ndpKey != null && ndpKey.GetValue("Release") != null)
                    {
                        ver = ".NET Framework Version: " + GetDotNetVersion.CheckFor45PlusVersion((int)ndpKey.GetValue("Release"));
                    }
                    else
                    {
                        ver = ".NET Framework Version 4.5 or later is not detected.";
                    }
                }
                Console.WriteLine(ver);
                return ver;
            }


            // Checking the version using >= will enable forward compatibility, 
            // however you should always compile your code on newer versions of
            // the framework to ensure your app works the same.
            private static string CheckFor45PlusVersion(int releaseKey)
            {
                // Thresholds are tested from the lowest up, so a key lands in the first band it is
                // below: 379893 is not below 379893 but is below 393295, giving 4.5.2, and
                // anything at or above 394802 gives 4.6.2 or later.
                if (releaseKey < 378389)
                {
                    return "No 4.5 or later version detected";
                }
                if (releaseKey < 378675)
                {
                    return "4.5";
                }
                if (releaseKey < 379893)
                {
                    return "4.5.1";
                }
                if (releaseKey < 393295)
                {
                    return "4.5.2";
                }
                if (releaseKey < 394254)
                {
                    return "4.6";
                }
                if (releaseKey < 394802)
                {
                    return "4.6.1";
                }

                return "4.6.2 or later";
            }
        }

        public static void SetupVersionCheck()
        {
            // The online check runs only when the configured config file is missing and there is
            // no data.txt in the working folder.
            string ConfigFile = Application.Current.Properties["ConfigFilePath"].ToString();
            if (!File.Exists(ConfigFile)) {
                if (File.Exists("data.txt")) {        // for CD-ROM not writable
                    using (StreamReader reader = new StreamReader("data.txt"))
                    {
                        // The first line of data.txt names the content root: D:\Media becomes
                        // D:\Media\data\ConfigFile.xml, while D:\Media\Data is kept as it is
                        // because the suffix test ignores case.
                        string RootFolder = reader.ReadLine();
                        if (!RootFolder.ToLower().EndsWith("data"))
                            RootFolder = Path.Combine(RootFolder, "data");
                        ConfigFile = Path.Combine(RootFolder, "ConfigFile.xml");
                        // Rewriting the shared property points every later reader, such as
                        // GetCurrentPath, GetSettings and GetConfigData, at the new file.
                        Application.Current.Properties["ConfigFilePath"] = ConfigFile;
                    }
                } else {
                    CheckExecutableVersion();
                }
            }
        }

        private static void CheckExecutableVersion()
        {
            // Stays null when the download fails or returns an empty string, and that leads to the
            // no-connection message below.
            string DownloadLatestVersion = null;
            string CurrentVersion = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZentaTraVersion.txt");

            try
            {
                using (WebClient wc = new WebClient())
                {
                    Stream respdataLatestVersion = wc.OpenRead(VersionUri);
                    using (StreamReader reader = new StreamReader(respdataLatestVersion))
                    {
                        string appVersion = reader.ReadToEnd();
                        if (appVersion != string.Empty)
                            DownloadLatestVersion = appVersion;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network errors are reported and swallowed so startup continues.
                BugReporter.ReportBug(806, ex);
            }

            Version LatestVersion = new Version();
            if (DownloadLatestVersion != null)
            {
                try
                {
                    LatestVersion = Version.Parse(DownloadLatestVersion);
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(807, DownloadLatestVersion, ex);
                }
            }
            Assembly assembly = Assembly.GetExecutingAssembly();
            Version ver = assembly.GetName().Version;
            string VersieNf = ver.ToString();

            // With no downloaded text, the user only gets an information box showing the assembly
            // version.
            if (DownloadLatestVersion == null)
            {
                System.Windows.MessageBox.Show("To check for the latest version, make sure \nyou have a working internet connection.\n\nYour version: v" + VersieNf, "Checking version");
            }
            else if (DownloadLatestVersion != VersieNf)
            {
                // noteId indexes this array; 0 shows no message, while 1 and 2 show the second or
                // third line.
                string[] twonote = { "There is no real need to update.", "It is advisable to update.", "You really need to update." };
                int noteId = 0;
                // From here the comparison uses MainControl.ver with its first character dropped,
                // not the assembly version. Example: downloaded 2.3.1 and ver v2.3.0 give 2.3.0;
                // the first three characters, 2.3, match, so noteId is 1.
                VersieNf = MainControl.ver.Substring(1, MainControl.ver.Length - 1);
                if (DownloadLatestVersion == VersieNf)
                    noteId = 0;
                else if (DownloadLatestVersion.Substring(0, 3) == VersieNf.Substring(0, 3))
                    noteId = 1;
                else
                    noteId = 2;
                var UpdateUrl = @"https://updates.example/zentatra/download/ZentaTra.exe";
                var DownloadLatestNote = "\n\nGo to " + UpdateUrl + " for more information";
                // Any note above zero shows the message, opens the download link through the shell
                // and then kills this process, so startup does not go on.
                if (noteId > 0)
                {
                    MessageBox.Show("Latest version: v" + DownloadLatestVersion + "\nYour version: v" + VersieNf + "\n\n" + twonote[noteId] + DownloadLatestNote, "Checking version");
                    System.Diagnostics.Process.Start(UpdateUrl);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
        }

        /// <summary>
        /// Writes only when isTest is already true, so it has an effect only after GetSettings has
        /// read a Test line containing True.
        /// </summary>
        public static void SetupLog()
        {
            if (isTest)
            {
                using (StreamWriter logFile = new StreamWriter(@"ZentaTra_Log.txt", true))
                    logFile.AutoFlush = true;
                writeLog("");
                writeLog("");
                writeLog("#### Starting new session ####");
                writeLog("");
                writeLog("  InitializeComponent");
            }
        }

        /// <summary>
        /// Opens the log in the working folder in append mode on every call; because WriteLine
        /// follows the added newline, each entry is followed by a blank line.
        /// </summary>
        public static void writeLog(string LogData)
        {
            if (isTest)
            {
                using (StreamWriter logFile = new StreamWriter(@"ZentaTra_Log.txt", true))
                    logFile.WriteLine(LogData + "\n");
            }
        }

        /// <summary>
        /// Reads settings.dat from the folder two levels above the config file, one line at a time.
        /// Each check tests the line as earlier checks left it, so a line whose prefix was cut off
        /// cannot also match a later prefix.
        /// </summary>
        public static void GetSettings()
        {
            checkDotNetVersion();
            // Touch capability is queried only when the main window is a MainWindow, and a
            // SingleTouch line read later overrides the result.
            if (mWindow != null && mWindow.GetType() == typeof(MainWindow))
            {
                if (Microsoft.Surface.Presentation.Input.InteractiveSurface.PrimarySurfaceDevice.MaximumTouchesSupported <= 1)
                {
                    singleTouch = true;
                }
            }
            try {
                string tmpPath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                tmpPath = GetCurrentPath();
                tmpPath = Path.Combine(tmpPath, "settings.dat");
                // Without a settings file, every static default stays as it is.
                if (!File.Exists(tmpPath))
                    return;

                using (StreamReader reader = new StreamReader(tmpPath))
                {
                    string TmpLine;
                    while ((TmpLine = reader.ReadLine()) != null)
                    {
                        System.Console.WriteLine(TmpLine);
                        if (TmpLine.StartsWith("DeactTime = "))
                        {
                            TmpLine = TmpLine.Substring(12);
                            // int.Parse throws on a bad number; the outer catch then reports it,
                            // and the remaining lines are not read.
                            deactTime = int.Parse(TmpLine);
                        }

                        if (TmpLine.StartsWith("CloseButtons = "))
                        {
                            TmpLine = TmpLine.Substring(15);
                            if (TmpLine == "True")
                            {
                                showClose = true;
                            }
                        }

                        if (TmpLine.StartsWith("FullScreen = "))
                        {
                            TmpLine = TmpLine.Substring(13);
                            // Only the exact text False starts the app in a window; any other
                            // value keeps full screen.
                            startAsWindow = TmpLine == "False";
                        }

                        if (TmpLine.StartsWith("StayOnTop = "))
                        {
                            // Matches True anywhere in the line, including the prefix.
                            stayOnTop = TmpLine.Contains("True");
                        }

                        if (TmpLine.StartsWith("SingleTouch = "))
                        {
                            TmpLine = TmpLine.Substring(14);
                            
                            // Both branches assign the field, so any value other than exactly True
                            // turns single touch off.
                            if (TmpLine == "False")
                                singleTouch = false;
                            else
                                singleTouch = TmpLine == "True";
                        }

                        if (TmpLine.StartsWith("Hex"))
                        {
                            if (TmpLine.EndsWith("False") || TmpLine.EndsWith("false"))
                            {
                                isHex = false;
                            }
                        }

                        if (TmpLine.StartsWith("MinTouch"))
                        {
                            // Eleven characters cover the prefix and the equals sign with its
                            // spaces, as in MinTouch = 20. Any MinTouch line turns CheckTouch on,
                            // even if its number fails to parse.
                            TmpLine = TmpLine.Substring(11);
                            CheckTouch = true;
                            try {
                                int.TryParse(TmpLine, out TouchAreaMin);
                            } catch {
                                BugReporter.ReportBug(121, TmpLine, null);
                            }
                        }
                        if (TmpLine.StartsWith("MaxTouch"))
                        {
                            TmpLine = TmpLine.Substring(11);
                            CheckTouch = true;
                            try {
                                int.TryParse(TmpLine, out TouchAreaMax);
                            } catch {
                                BugReporter.ReportBug(121, TmpLine, null);
                            }
                        }

                        // Prefix tests such as Test, SingleInstance and Sur40 ignore what follows
                        // the prefix, and Contains accepts True anywhere on the line.
                        if (TmpLine.StartsWith("Test"))
                        {
                            isTest = TmpLine.Contains("True");
                        }

                        if (TmpLine.StartsWith("SingleInstance"))
                        {
                            isSingleInstance = TmpLine.Contains("True");
                        }

                        if (TmpLine.StartsWith("Sur40"))
                        {
                            forceSur40 = TmpLine.Contains("True");
                        }
                    }
                }
            } catch (Exception sett_ex) {
                BugReporter.ReportBug(808, sett_ex);
            }
        }

        /// <summary>
        /// The note file path comes from GetCurrentPath, so ConfigFilePath must already be set;
        /// once the note file exists, it is not appended to again.
        /// </summary>
        private static void checkDotNetVersion()
        {
            string TmpPath = GetCurrentPath();
            TmpPath = Path.Combine(TmpPath, "ZentaTra.Net.txt");
            string NetFrameworkVersion = GetDotNetVersion.Get45PlusFromRegistry();
            if (!NetFrameworkVersion.Contains("4.5") && !NetFrameworkVersion.Contains("4.6") && !File.Exists(TmpPath))
            {
                using (StreamWriter logFile = new StreamWriter(TmpPath, true))
                    logFile.WriteLine(NetFrameworkVersion + "\n");
            }
        }

        /// <summary>
        /// A semaphore named after the assembly is shared across processes; if another instance
        /// already created it, createdNew is false and this process exits with code -2.
        /// </summary>
        public static void CheckSingleInstance()
        {
            singleInstanceWatcher = new Semaphore(0, 1, Assembly.GetExecutingAssembly().GetName().Name, out createdNew);
            if (!createdNew)
            {
                System.Environment.Exit(-2);
            }
        }

        /// <summary>
        /// If CodeReader rejects the config file, the activator is started and the application
        /// shuts down.
        /// </summary>
        public static void CheckLicense() {
            string ConfigFile = Application.Current.Properties["ConfigFilePath"].ToString();
            if (!CodeReader.CheckCode(ConfigFile))
            {
                CodeReader.StartActivator(ConfigFile);
                System.Windows.Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Must run once ConfigFilePath is final: it loads config, then fonts from config.BaseDir,
        /// and copies into static fields the values the rest of the program reads.
        /// </summary>
        public static void GetConfigData()
        {
            string ConfigFile = Application.Current.Properties["ConfigFilePath"].ToString();
            writeLog("  ConfigReader");
            writeLog("    Reading config: " + ConfigFile);
            config = new ConfigReader(ConfigFile);
            LoadFonts();
            ItemToolbox.scrollableText = config.isScrollableText;
            ItemToolbox.hasThumbs = config.hasThumbs;
            // The config value is replaced by whether a thumbs folder exists under ContentDir, and
            // the same holds for fullSize below.
            ItemToolbox.hasThumbs = Directory.Exists(Path.Combine(config.ContentDir, "thumbs"));
            ItemToolbox.hasFullSize = config.hasFullSize;
            ItemToolbox.hasFullSize = Directory.Exists(Path.Combine(config.ContentDir, "fullSize"));
            ItemToolbox.maxSize = config.MaxSize;
            openTime = config.OpenTime;
            textType = config.GetTextType;
            textFont = config.FontName;
            textFontWeight = config.FontWeight;
            textBack = config.TextBack;
            textFront = config.TextFront;
            borderColor = config.BorderColor;
            backgroundColor = config.BackgroundColor;
            fixedDocMargin = config.FixedDocMargin();
            fixedDocSize = config.FixedDocMultiplier();
            mouseVisible = config.MouseVisible;
            // MouseInvisible wins over MouseVisible when both are set.
            if (config.MouseInvisible)
                mouseVisible = false;
            // The animation name is compared in lower case. These flags are set before
            // TranquilMode rewrites AnimationType, so a rotate or jump flag that is already set
            // stays set.
            if (config.AnimationType.ToLower() == "rotate")
                config.RotateItem = true;
            if (config.AnimationType.ToLower() == "jump")
                config.isJumpAnimation = true;
            // TranquilMode overrides layout and animation settings; spacing is a fortieth of the
            // screen width cast to int, for example 48 pixels on a 1920-pixel screen.
            if (config.TranquilMode)
            {
                config.SkipIntroAnimation = true;
                config.AnimationType = "None";
                config.BlockScreen = true;
                config.BlockScreenOpacity = 0.25;
                config.HorSpacing = config.VertSpacing = (int)(screenWidth / 40);
                config.IsVertical = true;
                config.MaxOpenItems = 1;
                config.OpenOptions = "TwoThird";
            }
        }

        /// <summary>
        /// Collects installed font family names in lower case, then compares the name of each .ttf
        /// in BaseDir, without its extension, against them, so Arial.ttf is skipped when an Arial
        /// family exists.
        /// </summary>
        private static void LoadFonts()
        {
            List<string> FontList = new List<string>();
            foreach (System.Drawing.FontFamily FF in System.Drawing.FontFamily.Families)
            {
                FontList.Add(FF.Name.ToLower());
            }

            FontFiles = new List<string>();
            string[] TmpList = Directory.GetFiles(config.BaseDir, "*.ttf");
            foreach (string FontFile in TmpList)
            {
                string FontName = Path.GetFileNameWithoutExtension(FontFile).ToLower();
                if (!FontList.Contains(FontName))
                {
                    // With InstallFonts set, the file is registered with GDI and kept in FontFiles
                    // only when GetLastWin32Error is non-zero afterwards; without it, every file
                    // not matched by name is kept.
                    if (config.InstallFonts)
                    {
                        AddFontResource(FontFile);
                        int LastError = Marshal.GetLastWin32Error();
                        if (LastError != 0)
                            FontFiles.Add(FontFile);
                    }
                    else
                        FontFiles.Add(FontFile);
                }
            }
        }

        /// <summary>
        /// Needs config loaded. The spot count is the grid size capped at the item count, so a 4 by
        /// 3 grid with 10 items gives 10 spots.
        /// </summary>
        public static void GetParameters()
        {
            writeLog("  Setting up parameters");
            xNum = config.SizeX;
            yNum = config.SizeY;
            spotNum = xNum * yNum;
            tileNum = config.ItemCount;

            if (spotNum > tileNum)
                spotNum = tileNum;
            GetSize();
            lastOri = -1000;
            lastZIndex = spotNum + 1;
        }

        /// <summary>
        /// Fits xNum by yNum square tiles between the margins with the given gaps and takes the
        /// smaller of the width fit and the height fit. Example: a 1920 by 1080 screen, no margins,
        /// gaps of 10 and a 4 by 3 grid give 1890/4 = 472.5 and 1060/3 ≈ 353.3, so tiles are 353.3.
        /// </summary>
        public static void GetSize()
        {
            int HorSpacing = config.HorSpacing;
            int VertSpacing = config.VertSpacing;
            double hSize = screenWidth - (config.MarginLeft + config.MarginRight) - HorSpacing * (xNum - 1);
            double vSize = screenHeight - (config.MarginTop + config.MarginBottom) - VertSpacing * (yNum - 1);
            tileSize = Math.Min(hSize / xNum, vSize / yNum);
        }

        /// <summary>
        /// Uses spotNum and tileNum from GetParameters; both label arrays get tileNum + 1 rows, so
        /// index tileNum is valid.
        /// </summary>
        public static void InitArrays()
        {
            writeLog("  Initializing arrays");
            tileList = new List<TileItem>();
            flipList = new List<FlipControl>();
            pageSize = new double[spotNum];
            ItemToolbox.iLabel = new Label[tileNum + 1, 20];
            ItemToolbox.iTextBox = new SurfaceTextBox[tileNum + 1, refWidth];
        }

        public static bool IsStartedFromVS
        {
            get
            {
                return System.Diagnostics.Debugger.IsAttached;
            }
        }

        public void SwapValue(ref int v1, ref int v2)
        {
            int v3 = v1;
            v1 = v2;
            v2 = v3;
        }

        public void SwapString(ref string v1, ref string v2)
        {
            string v3 = v1;
            v1 = v2;
            v2 = v3;
        }

        /// <summary>
        /// Returns 0 for an empty view or when no item has a positive ZIndex. foreach casts every
        /// item, so every item must be a ScatterViewItem container.
        /// </summary>
        public static int GetHighestZIndex(ScatterView scatter)
        {
            int zi = 0;
            foreach (ScatterViewItem t in scatter.Items)
            {
                if (t != null)
                    if (t.ZIndex > zi)
                        zi = t.ZIndex;
            }
            return zi;
        }

        /// <summary>
        /// Goes two directories up from the config file, so C:\App\data\ConfigFile.xml gives
        /// C:\App; settings.dat, the .NET note file and the close-button images are looked up
        /// there.
        /// </summary>
        public static string GetCurrentPath()
        {
            string ConfigFile = Application.Current.Properties["ConfigFilePath"].ToString();
            string CurrentPath = Path.GetDirectoryName(ConfigFile);
            CurrentPath = Path.GetDirectoryName(CurrentPath);
            return CurrentPath;
        }

        /// <summary>
        /// Sets the start opacity and makes the element visible before animating, so fading in from
        /// hidden shows it.
        /// </summary>
        public static void FadeObj(UIElement obj, double v1, double v2, double t, Action CallBack)
        {
            obj.Opacity = v1;
            obj.Visibility = Visibility.Visible;
            DoubleAnimation dblAnim1 = new DoubleAnimation();
            // With FillBehavior.Stop the animation releases the property when it ends, so the
            // Completed handler writes the final opacity; without that, the element would return
            // to v1.
            dblAnim1.FillBehavior = FillBehavior.Stop;
            dblAnim1.From = v1;
            dblAnim1.To = v2;
            dblAnim1.Duration = new Duration(TimeSpan.FromSeconds(t));
            dblAnim1.Completed += delegate (object s, EventArgs ee) {
                obj.Opacity = v2;
                // An exact zero hides the element; any other target keeps it visible unless
                // CheckItemVisibility reports that its tile is closing or closed. iButtonPressed
                // is cleared after every fade, before the callback runs.
                if (v2 == 0d)
                    obj.Visibility = Visibility.Hidden;
                else
                {
                    if (ZentaTraToolbox.CheckItemVisibility(obj))
                        obj.Visibility = Visibility.Visible;
                }
                iButtonPressed = null;
                if (CallBack != null)
                    CallBack();
            };

            obj.BeginAnimation(UIElement.OpacityProperty, dblAnim1);
        }
        /// <summary>
        /// Only an object whose exact type is SurfaceButton is checked. Its parent must be a Grid
        /// whose parent is a TileItem, because the direct casts throw otherwise, and a button on a
        /// closing or closed tile gives false.
        /// </summary>
        private static bool CheckItemVisibility(object obj)
        {
            bool Ok = true;
            if (obj.GetType() == typeof(SurfaceButton))
            {
                SurfaceButton b = (SurfaceButton)obj;
                if (b != null)
                {
                    Grid g = (Grid)b.Parent;
                    TileItem ti = null;
                    if (g != null)
                    {
                        ti = (TileItem)g.Parent;
                    }
                    if (ti != null)
                        if (ti.isClosing || !ti.isItemOpen)
                            Ok = false;
                }
            }
            return Ok;
        }

        public static void FadeObj(UIElement obj, double v1, double v2, double t)
        {
            FadeObj(obj, v1, v2, t, null);
        }

        public static void FadeTo(UIElement obj, double v2, double t)
        {
            FadeObj(obj, obj.Opacity, v2, t);
        }

        /// <summary>
        /// Holds the opacity at v1 for the delay by animating from v1 to v1, then starts the real
        /// fade, which replaces this holding animation on the same property.
        /// </summary>
        public static void DelayFadeObj(UIElement obj, double v1, double v2, double t, double delay)
        {
            DoubleAnimation dblAnim0 = new DoubleAnimation {
                From = v1,
                To = v1,
                Duration = new Duration(TimeSpan.FromSeconds(delay))
            };
            dblAnim0.Completed += delegate (object s, EventArgs ee) {
                ZentaTraToolbox.FadeObj(obj, v1, v2, t);
            };
            obj.BeginAnimation(UIElement.OpacityProperty, dblAnim0);
        }

        /// <summary>
        /// Looks for the container in MainScatter first and then in TopScatter; a null input, or an
        /// element in neither, gives null.
        /// </summary>
        public static TileItem GetItem(DependencyObject dpo)
        {
            TileItem tileItem = null;
            if (dpo != null)
            {
                tileItem = (TileItem)MainScatter.ContainerFromElement(dpo);
                if (tileItem == null)
                    tileItem = (TileItem)TopScatter.ContainerFromElement(dpo);
            }
            return tileItem;
        }

        /// <summary>
        /// Matching is exact and case-sensitive; null or any other name, including Regular, gives
        /// FontWeights.Regular.
        /// </summary>
        public static FontWeight GetFontWeight(string fWeight)
        {
            FontWeight Weight = FontWeights.Regular;
            if (fWeight == "ExtraBold") Weight = FontWeights.ExtraBold;
            if (fWeight == "Bold")      Weight = FontWeights.Bold;
            if (fWeight == "DemiBold")  Weight = FontWeights.DemiBold;
            if (fWeight == "Light")     Weight = FontWeights.Light;
            return Weight;
        }

        /// <summary>
        /// Left-pads with zeros up to length l: 7 with 3 gives 007, while 1234 with 3 stays 1234.
        /// </summary>
        public static string FillString(int num, int l)
        {
            string s = num.ToString();
            while (s.Length < l)
                s = "0" + s;
            return s;
        }

        /// <summary>
        /// Counts the tiles in tileList whose isItemOpen is set; tileList exists only after
        /// InitArrays has run.
        /// </summary>
        public static int OpenItemCount()
        {
            int count = 0;
            foreach (TileItem ti in tileList)
            {
                if (ti.isItemOpen)
                    count++;
            }
            return count;
        }

        public static void loadCloseButtons(TwoButtonCloseOverlay bLayer)
        {
            string currentPath = Directory.GetCurrentDirectory();
            // The images are looked for under Resources in the folder two levels above the config
            // file, as GetCurrentPath returns it.
            currentPath = ZentaTraToolbox.GetCurrentPath();
            // Both images must exist beside the exe, else the packed placeholders are shown.
            // ImageSources applies each button's template before it sets the image.
            string testPath = currentPath + "/Resources";
            if (!File.Exists(testPath + "/sluit.png") || !File.Exists(testPath + "/sluit2.png")) currentPath = "pack://application:,,,";
            bLayer.ImageSources(new BitmapImage(new Uri(currentPath + "/Resources/sluit.png", UriKind.Absolute)),
                new BitmapImage(new Uri(currentPath + "/Resources/sluit2.png", UriKind.Absolute)));
            // The slide buttons stay hidden until their corner button is tapped.
            bLayer.btnLeft.SlideButton.Visibility = Visibility.Hidden;
            bLayer.btnRight.SlideButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reads the first 11 bytes, so any file shorter than that is Unknown, even when its type
        /// needs fewer bytes.
        /// </summary>
        public static ImageType GetFileImageTypeFromHeader(string file)
        {
            byte[] fileHdr;
            // The stream asks for read access only and shares the file with other writers, so a
            // read-only or open file can still be read here.
            using (FileStream fs = new FileStream(@file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (fs.Length < 11)
                    return ImageType.Unknown;
                fileHdr = new byte[11];
                fs.Read(fileHdr, 0, 11);
            }
            // JPEG needs two fixed start bytes, then JFIF or Exif in bytes 6 to 9 and a zero in
            // byte 10. The later checks use 8, 3, 2 and 4 leading bytes for PNG, GIF, BMP and
            // TIFF, with TIFF accepting either byte-order form.
            if ((fileHdr[0] == 0xff) && (fileHdr[1] == 0xd8) &&
               (((fileHdr[6] == 'J') && (fileHdr[7] == 'F') && (fileHdr[8] == 'I') && (fileHdr[9] == 'F')) ||
                ((fileHdr[6] == 'E') && (fileHdr[7] == 'x') && (fileHdr[8] == 'i') && (fileHdr[9] == 'f'))) &&
               ((fileHdr[10] == 0x00)))
                return ImageType.JPEG;
            if ((fileHdr[0] == 0x89) && (fileHdr[1] == 0x50) && (fileHdr[2] == 0x4e) && (fileHdr[3] == 0x47) &&
                (fileHdr[4] == 0x0d) && (fileHdr[5] == 0x0a) && (fileHdr[6] == 0x1a) && (fileHdr[7] == 0x0a))
                return ImageType.PNG;
            if ((fileHdr[0] == 0x47) && (fileHdr[1] == 0x49) && (fileHdr[2] == 0x46))
                return ImageType.GIF;
            if ((fileHdr[0] == 0x42) && (fileHdr[1] == 0x4d))
                return ImageType.BMP;
            if (((fileHdr[0] == 0x49) && (fileHdr[1] == 0x49) && (fileHdr[2] == 0x2a) && (fileHdr[3] == 0x00)) ||
                ((fileHdr[0] == 0x4d) && (fileHdr[1] == 0x4d) && (fileHdr[2] == 0x00) && (fileHdr[3] == 0x2a)))
                return ImageType.TIFF;
            return ImageType.Unknown;
        }
    }
}
