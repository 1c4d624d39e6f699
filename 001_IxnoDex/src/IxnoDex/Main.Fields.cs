using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Obraro;

namespace IxnoDex
{
    /// <summary>
    /// The fields of the menu window that its other parts use, and the methods they call that no
    /// part holds.
    /// </summary>
    public partial class Main
    {
        // File names, as the files are read elsewhere (AppReader, ObmeVia's XmlMenuConfig).
        private const string strAppList = "applist.xml";
        private const string strMenuConfig = "MenuConfig.xml";
        // Licence dates as the licence server sends them, compared in lower case.
        private const string strInfinite = "infinite";
        private const string strInvalid = "invalid";
        // The placeholders for the menu name in a logo text; the code does not name them, so
        // these follow the "$$$" of the demo text.
        private const string strSubstTitle = "$title$";
        private const string strSubstTitleUpper = "$TITLE$";
        // The WebView2 runtime's registry keys (64-bit and 32-bit Windows).
        private const string strWebKey64 = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
        private const string strWebKey32 = @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
        // The licence test mode is never switched on by the code.
        private const bool TestMode = false;
        // The window handler that StartWindowHandler exports from Resources; the code leaves its
        // name open.
        private const string whAppName = "WindowHandler.exe";

        public static Main mWindow;
        public static Settings SetScreen;
        public static string ServiceTag;

        public ConfigReader config;
        private static LanguageReader lReader;
        private static string _dataDir;
        private static string AppLogPath;
        private string BrowserPath;
        private string UrlToStart;
        public static string EditLevel;
        private string BGAppName;
        private string curMode;
        private string resultMode;
        private string memAnimationType;
        private string DemoDayDate;
        private int DemoDayNum;
        private DateTime DateLastChecked;
        private DateTime curDate;
        private bool isFirstTime = true;
        private bool MetroKiller;
        private bool IconTimerEnabled;
        private bool UpdateSuccessful;
        private bool nfcConnect;
        private string AvailableUpdate;
        private IntPtr curHandle;
        public static Grid grdBlock;
        private Process AppProc;
        private static Process whProc;
        private NFC nfc;
        private KeyboardListener kbListener;
        private static SoundControl sControl;
        private bool AudioEnabled => sControl != null && sControl.Enabled;
        private static double configVolume;
        public Stats totalStats;
        public Stats dailyStats;

        private DispatcherTimer appTicker;
        private DispatcherTimer vTicker;
        private DispatcherTimer pTimer;
        private DispatcherTimer nfcTicker;
        private DispatcherTimer IconTicker;
        private DispatcherTimer ElratraTimer;
        public DispatcherTimer screensaverTimer;
        private DispatcherTimer uTimer;
        private int vTickCount;
        private int uTimerCount;
        private int tryCount;
        private int ElratraCount;
        public static int IconCounterMax;
        public static int ResetIconCounter;
        private System.Windows.Forms.PowerStatus pStatus;

        // The app lists: the shown apps, and every app of the menu for the editor.
        public static AppReader appReader;
        private static string appXmlPath;
        private List<string> AllAppLists;
        private List<string> appNameList;
        private List<string> appPathList;
        private List<string> appIconList;
        private List<string> appArgsList;
        private List<string> CompleteAppNameList;
        private List<string> CompleteAppPathList;
        private List<string> CompleteAppIconList;
        private Dictionary<string, string> appInfoList;
        private List<string> bgFiles;
        private int curBack;
        private List<MenuItem> itemList;
        private Dictionary<string, MenuItem> TagList;
        private MenuItem AnimatedItem;
        private MenuItem curItem;
        private MenuItem ScreensaverItem;
        private System.Windows.Controls.Image waitImage;
        public static MediaElement curVideo;

        // Layout state.
        private double screenWidth;
        private double screenHeight;
        private double iconSize;
        private double circleSize;
        private double numRow;
        private double numCol;
        private double _itemcount;
        private int pIndex;
        private List<Point> randomPoints;
        private RotateTransform circleRotator;
        private Border AppBorder;
        private List<Canvas> LstScrollPages;
        private List<MenuItem> LstScrollItems;
        private List<Ellipse> LstIndicatorTop;
        private List<Ellipse> LstIndicatorBottom;
        private int numScrollPages;
        private int numItemsPerPage;
        private int curPageIndex;
        private Brush BackBrush = Brushes.Transparent;
    
        /// <summary>
        /// The Scroller and PageScroller layouts: rows of icons that fill the screen width, on one
        /// horizontally scrolling canvas, or on pages that the arrow buttons slide in.
        /// </summary>
        private void CreateScroller()
        {
            AppGrid.Background = Brushes.Transparent;
            numRow = config.NumRow > 0 ? config.NumRow : 2;
            iconSize = Math.Min(iconSize, screenHeight * relSize / numRow);
            numCol = Math.Max(1, Math.Floor(screenWidth * relSize / iconSize));
            numItemsPerPage = (int)(numRow * numCol);
            numScrollPages = Math.Max(1, (int)Math.Ceiling(_itemcount / numItemsPerPage));
            curPageIndex = 0;
            GrdScroll.Children.Clear();
            LstScrollPages = new List<Canvas>();
            LstScrollItems = new List<MenuItem>();
            bool paged = config.ScreenLayout == "PageScroller";
            for (int i = 0; i < (paged ? numScrollPages : 1); i++)
            {
                var page = new Canvas
                {
                    Width = paged ? numCol * iconSize : Math.Ceiling(_itemcount / numRow) * iconSize,
                    Height = numRow * iconSize,
                    Margin = new Thickness(i == 0 ? 0 : screenWidth, 0, 0, 0)
                };
                LstScrollPages.Add(page);
                if (paged) GrdScroll.Children.Add(page);
                else GrdScroll.Children.Add(new ScrollViewer
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    PanningMode = PanningMode.HorizontalOnly,
                    VerticalAlignment = VerticalAlignment.Center,
                    Content = page
                });
            }
            imgLeft1.Visibility = imgLeft2.Visibility = imgRight1.Visibility = imgRight2.Visibility = paged && numScrollPages > 1 ? Visibility.Visible : Visibility.Collapsed;
            if (paged) AddScrollIndicators();
        }

        private void PutItemInScroller(MenuItem wItem, int index)
        {
            SetUpScrollItem(wItem, index);
            LstScrollPages[0].Children.Add(wItem);
            Canvas.SetLeft(wItem, (index / (int)numRow) * iconSize);
            Canvas.SetTop(wItem, (index % (int)numRow) * iconSize);
        }

        private void ImgScroll_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!imgLeft1.IsEnabled) return;
            PageScroll(sender == imgLeft1 || sender == imgLeft2 ? 1 : -1);
        }

        /// <summary>
        /// Turns a scroller tile half a turn and back, again and again, so that it faces both
        /// sides of the table.
        /// </summary>
        private void RotateItem(MenuItem wItem)
        {
            wItem.rT.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation
            {
                From = wItem.rT.Angle,
                To = wItem.rT.Angle + 180,
                Duration = TimeSpan.FromSeconds(Math.Max(1, config.RoundTextAnimationTime)),
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            });
        }

        /// <summary>
        /// true when the demo check finds no demo (CheckPreviewStatus): a menu whose licence stored
        /// in the registry is infinite or a date not before today keeps its apps, any other is
        /// deactivated. false when the demo is ended (DeactivateDemo): always deactivated. It never
        /// activates.
        /// </summary>
        private void DeactivateApps(bool deactivate)
        {
            string lic = deactivate ? ReadLicenseFromRegistry() : "";
            if (lic.ToLower() == strInfinite || (DateTime.TryParse(lic, out DateTime licDate) && licDate.Date >= DateTime.Today)) return;
            DeactivateAllApplications();
        }

        /// <summary>
        /// The reverse of ActivateApp: the protection code is removed from each config file of
        /// the app, so the app no longer starts.
        /// </summary>
        private string DeactivateApp(string xmlPath)
        {
            if (!File.Exists(xmlPath)) return "(file not found)";
            try
            {
                var files = new DirectoryInfo(System.IO.Path.GetDirectoryName(xmlPath)).GetFiles(System.IO.Path.GetFileNameWithoutExtension(xmlPath) + "*.xml");
                foreach (FileInfo file in files)
                {
                    if (!file.FullName.ToLower().Contains("config")) continue;
                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(file.FullName);
                    xmlDoc.DocumentElement?.RemoveAttribute("ProtectionCode");
                    Utils.SaveXML(xmlDoc, file.FullName, true);
                }
                return "OK";
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(922, xmlPath, e);
                return "failed";
            }
        }
    }
}
