using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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

        public static Main mWindow;
        public static Settings SetScreen;
        public static string ServiceTag;

        public ConfigReader config;
        private LanguageReader lReader;
        private string _dataDir;
        private string AppLogPath;
        private string BrowserPath;
        private string UrlToStart;
        private string EditLevel;
        private string BGAppName;
        private string curMode;
        private string resultMode;
        private string memAnimationType;
        private string DemoDayDate;
        private int DemoDayNum;
        private DateTime DateLastChecked;
        private bool isFirstTime = true;
        private bool MetroKiller;
        private bool IconTimerEnabled;
        private bool UpdateSuccessful;
        private bool nfcConnect;
        private bool AvailableUpdate;
        private IntPtr curHandle;
        private Grid grdBlock;
        private Process AppProc;
        private Process whProc;
        private NFC nfc;
        private KeyboardListener kbListener;
        private SoundControl sControl;
        private bool AudioEnabled => sControl != null && sControl.Enabled;
        private double configVolume;
        private Stats totalStats;
        private Stats dailyStats;

        private DispatcherTimer appTicker;
        private DispatcherTimer vTicker;
        private DispatcherTimer pTimer;
        private DispatcherTimer nfcTicker;
        private DispatcherTimer IconTicker;
        private DispatcherTimer ElratraTimer;
        private DispatcherTimer screensaverTimer;
        private DispatcherTimer uTimer;
        private int vTickCount;
        private int uTimerCount;
        private int tryCount;
        private int ElratraCount;
        private int IconCounterMax;
        private int ResetIconCounter;
        private System.Windows.Forms.PowerStatus pStatus;

        // The app lists: the shown apps, and every app of the menu for the editor.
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
        private MediaElement curVideo;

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
    }
}
