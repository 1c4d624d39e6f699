/*
 * Shows one launchable program as a menu tile and runs the launch round trip for it. A touch or
 * mouse release calls StartApp, which claims the shared _main.canStart flag, patches the program's
 * settings files, locks the main window and passes SwitchToApp to the BlockCanvas fade.
 * SwitchToApp starts the program, then ReActivate fades the canvas out and SwitchToMenu unlocks
 * the window and records statistics. The static HighlighedItem is shared by every tile, so at most
 * one tile is highlighted at a time.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
// ReSharper disable UnusedVariable
using System.Xml;
using Obraro;
using Point = System.Windows.Point;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for MenuItem.xaml
    /// </summary>
    public partial class MenuItem: Grid
    {
        private readonly string _fileLocation;
        private readonly string _fileArguments;
        /// <summary>
        /// The constructor reduces this to the bare name of the program's folder, which is the key
        /// under which UpdateStats counts plays, shorts and time.
        /// </summary>
        private readonly string _appDir;
        private DateTime _startTime;
        private readonly Main _main;
        private readonly ConfigReader _config;

        private readonly string WebViewPath = @"resources\WebView\WebView.exe";
        public RotateTransform rT;

        public bool OnScreen = false;

        /// <summary>
        /// Only EvaluateTouch writes this, and only for circular tiles; while it is true, touch
        /// gives no highlight and StartApp will not launch.
        /// </summary>
        private bool OutOfBounds = false;

        /// <summary>
        /// A non-empty StartIconPath turns on the fade-out at launch and the icon swap in
        /// SwitchIcon, which then shows EndIconPath, or IconPath if that is blank.
        /// </summary>
        public string StartIconPath = "";
        public string EndIconPath = "";
        public string IconPath = "";
        public bool IconChanged = false;

        private bool _clicked;
        /// <summary>
        /// Static, so all tiles share it: whichever tile holds it owns the highlight until
        /// RemoveHighLight on that same tile releases it.
        /// </summary>
        public static MenuItem HighlighedItem;
        public double difHeight;
        public Point curPos;
        public Point targetPos;
        public int Index;

        // ReSharper disable once InconsistentNaming
        public string Shape { get; set; }

        public MenuItem(string location, string arguments, Main main)
        {
            _main = main;
            _config = _main.config;
            _fileLocation = location;
            // For a location like C:\apps\Game\game.exe, _appDir is C:\apps\Game and maindir is
            // C:\apps; removing maindir leaves \Game, and the loop below strips the separator,
            // giving Game.
            _appDir = Path.GetDirectoryName(_fileLocation);
            var maindir = Path.GetDirectoryName(_appDir);
            _appDir = _appDir.Replace(maindir, "");
            _fileArguments = arguments;
            while (_appDir.Contains(@"\"))
                _appDir = _appDir.Replace(@"\", "");

            _clicked = false;
            InitializeComponent();
            AddHandlers();
        }

        public string ExeName
        {
            get
            {
                return Path.GetFileName(_fileLocation).ToLower();
            }
        }

        public void AddRotation()
        {
            rT = new RotateTransform();
            // The random quarter-turn applies only to the Rotate animation type with animation
            // shown and AppModeIsUp false; every other case starts upright.
            if (_config.AnimationType == "Rotate" && !_config.AppModeIsUp && _config.ShowAnimated)
                rT.Angle = Utils.RandRange(-1,1) * 90;
            else
                rT.Angle = 0;
            RenderTransform = rT;
        }
        
        public void StartApp()
        {
            try
            {
                // Both the shared _main.canStart and this tile's _clicked must allow the launch.
                // canStart is cleared before the _clicked test, so every other tile is blocked at
                // once.
                if (_main.canStart && !OutOfBounds)
                {
                    _main.canStart = false;
                    //Theoretisch is click-vrij, maar hij voert ie toch meerdere keren aan.
                    if (!_clicked)
                    {
                        CheckSettings();
                        _clicked = true;
                        // Disabling the window, together with the Topmost and doAnimate changes
                        // below, is undone step by step in SwitchToMenu.
                        _main.IsHitTestVisible = false;
                        _main.IsEnabled = false;
                        if (!string.IsNullOrWhiteSpace(_main.screensaverApp))
                            _main.screensaverTimer.Stop();
                        try
                        {
                            _startTime = DateTime.Now;
                        }
                        catch (Exception e)
                        {
                            BugReporter.ReportBug(247, e);
                        }

                        try
                        {
                            _main.HideVolume();
                            _main.SaveVolume();
                        }
                        catch
                        {
                            // ignored
                        }
                        _main.Topmost = false;
                        _main.doAnimate = false;
                        // The tile fades out only when a start icon exists, which pairs with
                        // SwitchIcon fading it back in with the new icon.
                        if (!string.IsNullOrWhiteSpace(StartIconPath))
                            Utils.FadeTo(this, 0, 0.25);
                        // BlockCanvas is raised to 0.9 opacity over 0.5, and SwitchToApp is handed
                        // to the fade rather than called here.
                        Utils.FadeTo(_main.BlockCanvas, 0.9, 0.5, SwitchToApp);
                    }
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(13, _fileLocation, e);
                ReActivate();
            }
        }

        private void SwitchIcon()
        {
            if (string.IsNullOrWhiteSpace(StartIconPath))
                return;
            if (!string.IsNullOrWhiteSpace(EndIconPath))
                img.Source = Utils.LoadBitmap(EndIconPath);
            else
                img.Source = Utils.LoadBitmap(IconPath);
            Utils.FadeTo(this, 1, 1);
            Main.ResetIconCounter = Main.IconCounterMax;
            IconChanged = true;
        }

        public void SwitchToApp()
        {
            if (Main.curVideo != null) Main.curVideo.Pause();
            var sFileName = Path.GetFileName(_fileLocation);
            // A file name containing webview in any letter case goes through the bundled WebView
            // executable, but only when WebViewStart is set.
            if (_config.WebViewStart && sFileName.ToLower().Contains("webview"))
            {
                var sWebView = Path.GetDirectoryName(Main.DataDir);
                sWebView = Path.Combine(sWebView, WebViewPath);
                if (File.Exists(sWebView))
                {
                    var sNewArg = Main.GetAppConfigPath(_fileLocation);
                    // Each space in the config path becomes the character reference &#32;, so the
                    // argument holds no literal spaces.
                    sNewArg = sNewArg.Replace(" ", @"&#32;");
                    ExeLoader.StartApplication(sWebView, sNewArg);
                }
                else
                    ExeLoader.StartApplication(_fileLocation,"");
            }
            else
                ExeLoader.StartApplication(_fileLocation, _fileArguments);
            ReActivate();
        }

        /// <summary>
        /// Serves both the normal return and the failure path in StartApp: it logs the stop, swaps
        /// the icon, restores volume and fades BlockCanvas out with SwitchToMenu passed to the
        /// fade.
        /// </summary>
        public void ReActivate()
        {
            Main.AddAppLog(_fileLocation,"stopped");
            SwitchIcon();
            Main.SetVolume();
            Utils.FadeTo(_main.BlockCanvas, 0, 0.5, SwitchToMenu);
            if (Main.curVideo != null) Main.curVideo.Play();
        }

        public void SwitchToMenu()
        {
            _main.ReCheckLicense();
            _main.ReCheckUpdateReady();
            _main.CheckWeb();
            // With AutoClose set, the menu window closes after one run and none of the state below
            // is restored.
            if (_config.AutoClose)
                _main.Close();
            else
            {
                _main.canStart = true;
                _clicked = false;
                _main.IsEnabled = true;
                _main.IsHitTestVisible = true;
                IsEnabled = true;
                _main.Topmost = true;
                _main.Activate();
                _main.doAnimate = true;
                if (!string.IsNullOrWhiteSpace(_main.screensaverApp))
                {
                    _main.screensaverCounter = 0;
                    _main.screensaverTimer.Start();
                }
                _main.StartAnimation();
                // Each run is counted twice, once in the all-time stats and once in the daily
                // stats; UpdateStats skips either one if it is null.
                if (_config.SaveStats)
                {
                    UpdateStats(_main.totalStats);
                    UpdateStats(_main.dailyStats);
                }
            }
        }

        private void UpdateStats(Stats wStats)
        {
            if (wStats == null) 
                return;
            var plays = wStats.GetPlays(_appDir);
            wStats.SetPlays(_appDir, plays + 1);
            // Runs under 10 seconds count only as shorts and add no time. Longer runs add whole
            // seconds, so 125.7 s adds 125 while 9.8 s adds one short.
            var elapsed = DateTime.Now.Subtract(_startTime);
            if (elapsed.TotalSeconds < 10)
                wStats.SetShorts(_appDir, wStats.GetShorts(_appDir) + 1);
            else
            {
                var timePlayed = wStats.GetTimePlayed(_appDir) + (int) elapsed.TotalSeconds;
                wStats.SetTimePlayed(_appDir, timePlayed);
            }
            wStats.SaveStats();
        }

        private bool CheckSettings()
        {
            bool ok = false;
            try
            {
                // Both settings.dat and settings.xml beside the program are checked. When both
                // exist the result comes from the XML check; when neither exists it is false.
                var fileDir = Path.GetDirectoryName(_fileLocation);
                var fileDat = Path.Combine(fileDir, "settings.dat");
                if (File.Exists(fileDat))
                {
                    ok = CheckDat(fileDat);
                }
                var fileXml = Path.Combine(fileDir, "settings.xml");
                if (File.Exists(fileXml))
                {
                    ok = CheckXmlPath(fileXml);
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(819, _fileLocation, e);
            }
            return ok;
        }

        private bool CheckDat(string sDatPath)
        {
            try
            {
                var sContent = File.ReadAllLines(sDatPath);
                var sNewContent = "";
                bool bOnTop = false;
                foreach (var sLine in sContent)
                {
                    // A line such as StayOnTop = False becomes StayOnTop = True. Lines already
                    // containing True, and all other lines, are copied unchanged with a CRLF
                    // ending.
                    if (sLine.StartsWith("StayOnTop = ") && !sLine.Contains("True"))
                    {
                        sNewContent += "StayOnTop = True\r\n";
                        bOnTop = true;
                    }
                    else
                        sNewContent += sLine + "\r\n";
                }
                // The file is rewritten only when a line changed, yet true is returned either way;
                // false means reading or writing threw.
                if (bOnTop)
                    File.WriteAllText(sDatPath, sNewContent);
                return true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(818, sDatPath, e);
                return false;
            }
        }
        
        private bool CheckXmlPath(string sXmlPath)
        {
            try
            {
                var xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.Load(sXmlPath);
                var xn = xd.DocumentElement;
                if (xn != null) {
                    bool bEdited = false;
                    // On the root element, TopMostType is forced to Always and a non-blank AppMode
                    // is set to empty, so that attribute stays but is blank.
                    if (xn.GetAttribute("TopMostType") != "Always") {
                        xn.SetAttribute("TopMostType", "Always");
                        bEdited = true;
                    }
                    if (!string.IsNullOrWhiteSpace(xn.GetAttribute("AppMode"))) {
                        xn.SetAttribute("AppMode", "");
                        bEdited = true;
                    }
                    if (bEdited)
                        xd.Save(sXmlPath);
                }
                return true;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(819, sXmlPath, e);
                return false;
            }
        }

        #region Touch & Mouse
        /* Found a solution for my problem - I was solving the problem in the 
         * wrong way. Problem is I can not register my touch events using the UI.
         * So I just had to register corresponding mouse events but in the
         * code behind using the event setter mechanism.
         * */

        private void AddHandlers()
        {
            // Preview events tunnel from the root down, so the tile sees presses and releases
            // before its child elements do.
            PreviewMouseDown += MenuItem_MouseDown;
            PreviewMouseUp += MenuItem_MouseUp;
            PreviewTouchDown += MenuItem_TouchDown;
            PreviewTouchUp += MenuItem_TouchUp;
            TouchLeave += MenuItem_TouchLeave;
            TouchEnter += MenuItem_TouchEnter;
        }

        private void RemoveHandlers()
        {
            PreviewMouseDown -= MenuItem_MouseDown;
            PreviewMouseUp -= MenuItem_MouseUp;
            PreviewTouchDown -= MenuItem_TouchDown;
            PreviewTouchUp -= MenuItem_TouchUp;
            TouchLeave -= MenuItem_TouchLeave;
            TouchEnter -= MenuItem_TouchEnter;
        }

        private void MenuItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse press only updates OutOfBounds for circular tiles; the release then calls
            // StartApp, which refuses while OutOfBounds is true.
            if (Shape == "Circle")
            {
                EvaluateTouch(e.GetPosition(this));
            }
        }

        private void MenuItem_TouchDown(object sender, TouchEventArgs e)
        {
            if (Shape == "Circle")
            {
                EvaluateTouch(e.GetTouchPoint(this).Position);
            }
            if (!OutOfBounds)
                SetHightlight();
        }

        private void MenuItem_TouchEnter(object sender, TouchEventArgs e)
        {
            if (Shape == "Circle")
            {
                EvaluateTouch(e.GetTouchPoint(this).Position);
            }
            if (!OutOfBounds)
                SetHightlight();
        }

        private void MenuItem_TouchUp(object sender, TouchEventArgs e)
        {
            if (Shape == "Circle")
            {
                EvaluateTouch(e.GetTouchPoint(this).Position);
            }
            // The highlight is removed first, and a launch happens only for a release inside the
            // circle.
            RemoveHighLight();
            if (!OutOfBounds)
                StartApp();
        }

        private void MenuItem_TouchLeave(object sender, TouchEventArgs e)
        {
            RemoveHighLight();
        }

        private void MenuItem_MouseUp(object sender, MouseButtonEventArgs e)
        {
            StartApp();
        }

        private void EvaluateTouch(Point p)
        {
            // The hit area is the circle inscribed in the tile's Width. With Width and Height 200
            // the center is (100,100): a touch at (170,100) is 70 away and inside, while one at
            // (190,190) is about 127.3 away and out of bounds.
            var centerPoint = new Point(Width/2, Height/2);
            var difPoint = Point.Subtract(centerPoint, p);
            var difLen = difPoint.Length;
            OutOfBounds = (difLen > Width / 2);
        }
        #endregion

        private void SetHightlight()
        {
            // Only the first tile to claim the static slot is highlighted; others are ignored
            // until it is released.
            if (HighlighedItem == null)
            {
                HighlighedItem = this;
                var hc = _config.HighlightColor;
                try
                {
                    // HighlightColor is parsed as a color string; if parsing fails, the bad value
                    // is reported and a half-transparent green is used.
                    Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(hc));
                }
                catch
                {
                    BugReporter.ReportBug(181,hc);
                    Background = new SolidColorBrush(Color.FromArgb(128, 0, 255, 0));
                }
            }
        }

        private void RemoveHighLight()
        {
            // Only the tile holding the highlight clears it, so a release on another tile leaves
            // the current highlight alone.
            if (HighlighedItem == this)
            {
                HighlighedItem = null;
                Background = Brushes.Transparent;
            }
        }

        #region Events
        public void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            StartApp();
        }

        private void BtnStart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            StartApp();
        }

        private void BtnStart_TouchUp(object sender, TouchEventArgs e)
        {
            StartApp();
        }
        #endregion
    }
}
