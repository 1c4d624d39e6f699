/*
 * Runs a full-screen touch wall of tiles driven by the shared `config`. The constructor applies
 * window settings. When the window first renders, the code measures the screen and builds the
 * background, logos, buttons, credits, scroll strip, jukebox and timers. It then shows a PIN
 * screen or a splash before `StartApp` creates the tiles and animates them into a grid. After all
 * full images have loaded, an idle loop picks a random tile, then jumps, rotates, flips or
 * auto-opens it, and each animation's completion calls `IdleAnimation` again. Most state is held
 * in public static fields (`config`, `tileList`, grid counts, media and jukebox flags) that other
 * types such as `TileItem` also read or change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections;
using System.Threading;
using System.Diagnostics;
using System.Speech.Synthesis;
using System.Runtime.InteropServices;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;
using Microsoft.Surface.Presentation.Generic;
using ZentaTra.Properties;
using Obraro;
using System.Windows.Markup;

namespace ZentaTra
{
    public partial class MainControl : System.Windows.Controls.UserControl
    {
        #region variabelen
        // Global variables
        public static string ver = "v5.1h";
        public static string copy = "©2021 Obraro";
        /// <summary>
        /// Reference resolution for all scaling: `ItemToolbox.scaleFactor` is min(screenWidth/1024,
        /// screenHeight/768), so a 1920x1080 screen gives min(1.875, 1.40625) = 1.40625.
        /// </summary>
        public const int refWidth = 1024;
        public const int refHeight = 768;
        /// <summary>
        /// Shared configuration read by nearly every method; `StartJukebox` and `StopJukebox`
        /// overwrite and then restore some of its values while the jukebox runs.
        /// </summary>
        public static ConfigReader config;
        /// <summary>
        /// Grid columns and rows; `CalculateTilePositions` places each tile at column
        /// (ID-1)%spotNum % xNum and row (ID-1)%spotNum / xNum.
        /// </summary>
        public static int xNum = 0;
        public static int yNum = 0;
        /// <summary>
        /// `spotNum` is the number of grid places and `tileNum` the number of tiles; with flipping,
        /// the back tile of position tt sits in `tileList` at tt + spotNum.
        /// </summary>
        public static int spotNum = 0;
        public static int tileNum = 0;
        /// <summary>
        /// Value written into a tile's `cCount` whenever it is touched or playing;
        /// `CheckTileStatus` lowers `cCount` by one per idle step and closes an open tile when it
        /// reaches zero.
        /// </summary>
        public static int openTime = 0;
        public static double tileSize = 0;
        public static double lastOri = 0d;
        /// <summary>
        /// ID of the tile whose media is playing; while it matches and the pause button is visible,
        /// that tile's countdown is refilled every idle step.
        /// </summary>
        public static int oPlaying = -1;
        /// <summary>
        /// Shared media element; `CreateItems` takes the first video tile's AVMedia. Volume and
        /// speed changes are applied to it directly.
        /// </summary>
        public static MediaElement oMedia = null;
        public static Image oMedia_BG = new Image();
        /// <summary>
        /// Play and pause buttons; `Pause_Media` reaches the owning tile through `oMedia_PL`'s
        /// parent Grid and that Grid's parent.
        /// </summary>
        public static SurfaceButton oMedia_PL = new SurfaceButton();
        public static SurfaceButton oMedia_PS = new SurfaceButton();
        /// <summary>
        /// Counts idle steps since the last press; when `deactTime` is above zero and the count
        /// reaches it, `CheckDeactivation` closes the window.
        /// </summary>
        public static int deactCounter = 0;
        public static int deactTime = 0;
        public static int lastZIndex = 0;
        public static Random randGen = new Random();
        public static bool isToets = false;
        public static bool startAsWindow = false;
        public static bool showClose = false;
        public static bool stayOnTop = false;
        /// <summary>
        /// True while a tag rests on a tile grid; the single-touch open handlers ignore clicks
        /// while it is set.
        /// </summary>
        public static bool tagPressed = false;
        public static bool ItemOpening = false;
        /// <summary>
        /// Zero means auto-open is off. When positive, it grows by one each idle step and a tile
        /// opens once it exceeds `config.AutoOpenTime`; any input sets it back to 1.
        /// </summary>
        public static int AutoOpenCounter = 0;
        public static bool SliderActive = false;
        public static bool hasAudio = false;
        public static double speedRatio = 1d;
        /// <summary>
        /// `JukeboxRunning` stays true until the stop animation finishes; `JukeboxStopping` blocks
        /// a second `StopJukebox` during that second.
        /// </summary>
        public static bool JukeboxRunning = false;
        public static bool JukeboxStopping = false;
        private static bool canStart = true;
        public static double screenWidth;
        public static double screenHeight;
        public static Point screenCenter;
        public static Point ScreenSize;
        /// <summary>
        /// Indexed from zero by position, while tile IDs and config items count from one, hence the
        /// frequent tt + 1 and ID - 1.
        /// </summary>
        public static List<TileItem> tileList;
        /// <summary>
        /// One entry per `AddFlip` call, null where a position has no flip, so `flipList[i]` lines
        /// up with front tile i.
        /// </summary>
        public static List<FlipControl> flipList;
        /// <summary>
        /// Cell numbers parsed from `config.LargeTiles`; a matching tile spans a two by two block
        /// and the tiles one to the right, one row down and diagonally below are hidden.
        /// </summary>
        public static List<int> largeTiles;
        public static double[] pageSize;
        public int _pageIndex = 0;
        private ScatterViewItem ToetsMISANOR;
        private ScatterView ToetsScatter;
        public static ScatterView MainScatter;
        public static ScatterView TopScatter;
        public static SurfaceButton iButtonPressed = null;
        public static SurfaceButton pButtonPressed = null;
        public static MediaElement BackTune;
        public static DocMediaManager dmManager;
        /// <summary>
        /// Number of touch-downs on a logo since the last lift; the third opens the editor.
        /// </summary>
        private int _logoTouchCount = 0;
        public static TileItem OpenTile;
        public static TileItem NextTile;
        /// <summary>
        /// The editor controls are built lazily, once, the first time `showEdit` runs.
        /// </summary>
        private bool _configEditCreated = false;
        /// <summary>
        /// Index of the last tile the idle loop picked, excluded from the next pick; set to -1 when
        /// more than 1000 draws fail.
        /// </summary>
        private int oMoved = 0;
        /// <summary>
        /// When true, `SwapTiles` never moves four fixed grid positions.
        /// </summary>
        public bool demoVersion = false;
        /// <summary>
        /// Guards `StartIdleAnimation` so only one self-continuing chain of idle steps exists.
        /// </summary>
        private bool IdleAnimationRunning = false;
        /// <summary>
        /// Set in `StartSequence`, which makes any later `StartApp` call do nothing.
        /// </summary>
        private bool appStarted = false;
        /// <summary>
        /// The `$$$` part is replaced with the lower-cased language code, so "NL" becomes
        /// "bFlag_nl.png".
        /// </summary>
        private string flagname = "bFlag_$$$.png";
        /// <summary>
        /// Index of the next tile whose full image is loaded by the `LoadFullImage`/`LoadNext`
        /// chain.
        /// </summary>
        private int imNum = 0;
        /// <summary>
        /// Rotation about the dragged tile's centre, kept in step with its orientation so
        /// `Verplaats` can map the grab point to screen space.
        /// </summary>
        private System.Windows.Media.RotateTransform _rotatie = new System.Windows.Media.RotateTransform();
        /// <summary>
        /// Sum of scroll list item widths plus 2 px each; with a wrapped list it covers both
        /// identical halves.
        /// </summary>
        private double scrollWidth = 0.0;
        private bool isPaused = false;
        private bool useMediator = false;
        private List<int> lstIdle;
        private List<int> lstOpen;
        /// <summary>
        /// Starts at 5000 so auto-scroll moves at once. A release sets it to 0, and each 40 ms step
        /// adds 40 until it passes 5000 again: 125 steps, about five seconds of standstill.
        /// </summary>
        private double scrollCount = 5000;
        /// <summary>
        /// Milliseconds per auto-scroll step; `defAniSize` (pixels per step) is reset in
        /// `PrepareScroll` to 4 x ScrollSpeed.
        /// </summary>
        private double defAniTime = 40;
        private double defAniSize = 2;
        public static Keyboard VirtualKeyboard;
        public static ScatterViewItem VirtualKeyboardItem;
        /// <summary>
        /// Created in `SetupTimers` with a 10 ms interval to refresh the video slider; `waitTimer`
        /// gets a one-second interval but no handler here.
        /// </summary>
        public static DispatcherTimer mediaTimer;
        public static DispatcherTimer waitTimer;
        public static TileItem mediaItem;
        /// <summary>
        /// The most recent rotate storyboard from `DoRotateAnimation`, replaced on every rotate
        /// step.
        /// </summary>
        public Storyboard stb;
        public static List<TileItem> OpenItems;

        #endregion


        /// <summary>
        /// `InitApp` runs before `InitializeComponent`, so config and window style are set before
        /// the XAML elements exist. `AddHandlers` then defers the rest of start-up to
        /// `ContentRendered`, when a `PresentationSource` exists for DPI and screen measurements.
        /// </summary>
        public MainControl()
        {
            InitApp();
            InitializeComponent();
            AddHandlers();
        }
        #region - 4.0 - Startup    - Startup the program
        /// <summary>
        /// Start-up order matters: `InitDisplay` sets screenWidth/Height and the DPI factor that
        /// `setupEverything` uses throughout, and only then is the PIN screen or splash shown.
        /// </summary>
        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            // Unhooking first makes start-up run a single time even if the window renders content
            // again.
            ZentaTraToolbox.mWindow.ContentRendered -= MainWindow_ContentRendered;

            InitDisplay();
            setupEverything();
            ActivateControl();
            // A non-empty PIN shows the stop screen, whose callback calls `LoadSplash` after the
            // right code is entered; otherwise the splash starts at once.
            if (config.PinCode != "")
                InitStopScreen();
            else
                LoadSplash();
        }
        #endregion
        #region - 4.1.0 -  Startup  - Close ZentaTra down
        /// <summary>
        /// Closes the window and then kills the current process, so nothing after a call to
        /// `CloseApp` runs; `SetupLoadFromFolder` relies on this when it finds no folder or no
        /// files.
        /// </summary>
        private void CloseApp()
        {
            ZentaTraToolbox.mWindow.Close();
            System.Diagnostics.Process thisProc = System.Diagnostics.Process.GetCurrentProcess();
            thisProc.Kill();
            System.Environment.Exit(0);
        }
        #endregion



        #region languagebuttons

        /// <summary>
        /// Language codes split from `config.AvailableLanguages` on '|'.
        /// </summary>
        private string[] lstLanguages;
        /// <summary>
        /// One entry per language button: its image, its ring (null when glow is used) and its
        /// "Lang:xx" action, used by `ChangeLanguage` to highlight the choice.
        /// </summary>
        public List<Tuple<Image, Ellipse, string>> Buttons;

        /// <summary>
        /// Adds button definitions to config, so it must run before `SetupButtons` reads them, as
        /// `setupEverything` orders it.
        /// </summary>
        private void InitLanguage()
        {
            if (config.AvailableLanguages != string.Empty)
                if (config.LanguageButtons)
                    AddLanguageButtons();
        }

        /// <summary>
        /// Adds one button per language and, unless the layout is vertical, a second copy turned
        /// 180 degrees for people on the opposite side.
        /// </summary>
        private void AddLanguageButtons()
        {
            lstLanguages = config.AvailableLanguages.Split(Convert.ToChar("|"));

            int i = 0;
            foreach (var lang in lstLanguages) 
            {
                // The value `config.CreateButton` returns, minus one, is used as the index of the
                // new button for every following setter.
                int pp = config.CreateButton() - 1;
                FillLanguageButton(pp, i, lang);

                int qq = 0;
                if (!config.IsVertical)
                {
                    qq = config.CreateButton() - 1;
            
                    FillLanguageButton(qq, i, lang);
                    config.SetButtonOrientation(qq, "180");
                }
                
                SetLanguageButtonAlignment(pp, qq);

                i++;
            }
            config.SaveXML("test.xml");
        }

        /// <summary>
        /// Buttons are 48 px and spaced 1.25 x 48 = 60 px apart; X is set as the config string "5W"
        /// or "4W", chosen by whether close buttons are shown.
        /// </summary>
        private void FillLanguageButton(int pp, int cc, string lang)
        {
            int imgSize = 48;

            config.SetButtonSize(pp, imgSize.ToString());
            config.SetButtonImage(pp, flagname.Replace("$$$", lang.ToLower()));
            
            if (config.LanguageButtonLayout == "SideCenter")
            {
                if (config.CloseButtons)
                    config.SetButtonX(pp, "5W");
                else
                    config.SetButtonX(pp, "4W");
                // Centres the column: with 4 languages, Length / 2 is 2, so cc 0..3 give (cc -
                // 1.5) x 60 = -90, -30, 30, 90.
                config.SetButtonY(pp, ((cc + 0.5 - (lstLanguages.Length / 2)) * imgSize * 1.25).ToString());
            }
            else
            {
                config.SetButtonX(pp, "4W");
                // Other layouts stack from the corner instead: cc 0, 1, 2 give 120, 180, 240.
                config.SetButtonY(pp, ((cc + 2) * imgSize * 1.25).ToString());
            }
            // `SetupButtons` and `ChangeLanguage` recognise language buttons by this "Lang:"
            // prefix.
            config.SetButtonAction(pp, "Lang:" + lang);
        }

        /// <summary>
        /// Sets alignment codes that `CreateButton` reads by looking for the letters R, B and C;
        /// `p2` is only used when the layout is not vertical.
        /// </summary>
        private void SetLanguageButtonAlignment(int p1, int p2)
        {
            String LL = config.LanguageButtonLayout;
            if (LL == "SideCenter")
            {
                config.SetButtonAlignment(p1, "CL");
                if (!config.IsVertical)
                {
                    config.SetButtonAlignment(p2, "CR");
                    // Negating Y mirrors the copy through the screen centre: a button 90 px below
                    // the middle on the left gets its twin 90 px above it on the right.
                    config.SetButtonY(p2, (-config.ButtonY(p2)).ToString());
                }
            }

            if (LL == "CornerLeft")
            {
                config.SetButtonAlignment(p1, "BL");
                if (!config.IsVertical)
                   config.SetButtonAlignment(p2, "TR");
            }
            if (LL == "CornerRight")
            {
                config.SetButtonAlignment(p1, "BR");
                if (!config.IsVertical)
                    config.SetButtonAlignment(p2, "TL");
            } 
        }

        /// <summary>
        /// Fades the highlight of every language button over 0.17 s, to 1 for the chosen action and
        /// to 0 for the rest, then switches `config.Language` and has each tile rebuild its text.
        /// </summary>
        private void ChangeLanguage(String Action)
        {
            // Highlight selected languagebutton
            foreach (var button in Buttons)
            {
                if (GlowButton)
                {
                    // In glow mode `AddEffect` gave every language button a `DropShadowEffect` and
                    // `Item2` is null, so this cast and the ring branch never mix.
                    DropShadowEffect de = (DropShadowEffect)button.Item1.Effect;
                    DoubleAnimation dd = new DoubleAnimation() { From = de.Opacity, Duration = new Duration(TimeSpan.FromSeconds(.17)) };
                    if ((button.Item3 == Action))
                        dd.To = 1;
                    else
                        dd.To = 0;
                    de.BeginAnimation(DropShadowEffect.OpacityProperty, dd);
                }
                else
                {
                    DoubleAnimation dd = new DoubleAnimation() { From = button.Item2.Opacity, Duration = new Duration(TimeSpan.FromSeconds(0.17)) };
                    if ((button.Item3 == Action))
                        dd.To = 1;
                    else
                        dd.To = 0;

                    button.Item2.BeginAnimation(Ellipse.OpacityProperty, dd);
                }
            }

            String lang = Action.Replace("Lang:", "");
            config.Language = lang;
            foreach (TileItem ti in tileList)
            {
                ti.AddTextContent();
            }

        }

        #endregion

        /// <summary>
        /// Preview events on the whole control run before any child handles the input, so every
        /// press or move reaches the idle counters.
        /// </summary>
        private void AddHandlers()
        {
            ZentaTraToolbox.mWindow.ContentRendered += MainWindow_ContentRendered;
            ZentaTraToolbox.mWindow.Closed += MWindow_Closed;
            this.PreviewMouseDown += MainControl_PreviewMouseDown;
            this.PreviewTouchDown += MainControl_PreviewTouchDown;
            this.PreviewMouseMove += MainControl_PreviewMouseMove;
            this.PreviewTouchMove += MainControl_PreviewTouchMove;

        }

        /// <summary>
        /// In demo mode presses do not reset `deactCounter`, so a demo closes after `deactTime`
        /// idle steps whatever the user does.
        /// </summary>
        private void MainControl_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            if (!config.IsDemo)
            {
                deactCounter = 0;
                ResetAutoOpenCounter();
            }
        }

        private void MainControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!config.IsDemo)
            {
                deactCounter = 0;
                ResetAutoOpenCounter();
            }
        }

        #region Slider implementation

        /// <summary>
        /// Moves only delay the next auto-open; unlike presses, they do not reset the deactivation
        /// count.
        /// </summary>
        private void MainControl_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            ResetAutoOpenCounter();
        }

        private void MainControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            ResetAutoOpenCounter();
        }

        #endregion

        private void MWindow_Closed(object sender, EventArgs e)
        {
            if (oMedia != null) oMedia.Stop();
        }

        /// <summary>
        /// Touching a tile's grid refills its open-time countdown so `CheckTileStatus` does not
        /// close it while in use.
        /// </summary>
        private void ItemTouched(object sender, RoutedEventArgs e)
        {
            DependencyObject src = e.Source as DependencyObject;
            TileItem wItem = ZentaTraToolbox.GetItem(src);
            if (wItem != null)
            {
                wItem.cCount = openTime;
            }
            e.Handled = false; //ivm Error InteractionDevice bug

        }

        #region initialiseringen
        #region - 5T.1 - InitApp   - Initialize Application stuff
        /// <summary>
        /// Order: version check, log and config load first, because the window settings below read
        /// `config`.
        /// </summary>
        private void InitApp()
        {
            ZentaTraToolbox.SetupVersionCheck();
            ZentaTraToolbox.SetupLog();
            ZentaTraToolbox.GetConfigData();

            // Borderless maximised full screen unless the program was asked to start as a window
            // and config does not force `FullScreen`.
            if (!startAsWindow || config.FullScreen)
            {
                // Topmost only when requested and `ZentaTraToolbox.IsStartedFromVS` is false.
                if ((stayOnTop || config.StayOnTop) && !ZentaTraToolbox.IsStartedFromVS) ZentaTraToolbox.mWindow.Topmost = true;
                ZentaTraToolbox.mWindow.WindowStyle = WindowStyle.None;
                ZentaTraToolbox.mWindow.ResizeMode = ResizeMode.NoResize;
                ZentaTraToolbox.mWindow.WindowState = WindowState.Maximized;
            }

            if (ZentaTraToolbox.isSingleInstance || config.SingleInstance)
                ZentaTraToolbox.CheckSingleInstance();
            
            InitAutoUpdate();
            DisableStylus();
        }
        #endregion

        #region - 5T.1.2 - InitDisplay
        /// <summary>
        /// Publishes both scatter views in statics so static methods can reach them, then measures
        /// the monitor.
        /// </summary>
        private void InitDisplay()
        {
            MainScatter = this.scatter;
            TopScatter = this.topscatter;            
            getScreenSize();

            // M11 of `TransformToDevice` is the DPI scale, for example 1.5 at 144 DPI; it is only
            // available once the control is shown.
            ZentaTraToolbox.DPIFactor = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice.M11;
        }

        #endregion

        #region - 5T.1.3 - InitStopScreen
        /// <summary>
        /// Sets up a stop screen that cannot be closed or shut down from its own controls and
        /// compares input against `config.PinCode`; on success it runs `LoadSplash`, and its close
        /// action ends the program.
        /// </summary>
        private void InitStopScreen()
        {
            stopScreen.CanClose = false;
            stopScreen.CanShutDown = false;
            stopScreen.txtQPincode = "Geef de pincode om de ZentaTra te starten";
            stopScreen.CheckCode = config.PinCode;
            stopScreen.Callback = LoadSplash;

            Grid BlockBack = stopScreen.BlockBack;
            Grid StopBack = stopScreen.StopBack;
            // Alpha 128 of 255 makes both backgrounds about half transparent in the same blue.
            SolidColorBrush Borderbrush = new SolidColorBrush(Color.FromArgb(128, 85, 170, 255));

            Brush Backbrush = Borderbrush;

            StopBack.Background = Borderbrush;
            BlockBack.Background = Backbrush;

            stopScreen.OnClose = CloseApp;
            stopScreen.ShowStopScreen();
        }
        #endregion

        #region - 5T.2 - InitVariables
        /// <summary>
        /// Derives all screen-dependent sizes from the measured screen, so it must follow
        /// `InitDisplay`. Example at 1920x1080: scaleFactor 1.40625, FontSize 16 gives textSize 16
        /// x 0.75 x 1.40625 = 16.875, and defMarg is 11.25.
        /// </summary>
        private void InitValues()
        {
            _lbMain = lbMain;

            ItemToolbox.listScaler = 1.6;
            // Keeps a maximum size set earlier and only falls back to the longer screen side when
            // none is set.
            if (ItemToolbox.maxSize == 0) ItemToolbox.maxSize = Math.Max(screenWidth, screenHeight);
            ItemToolbox.scaleFactor = Math.Min(screenWidth / refWidth, screenHeight / refHeight);
            ZentaTraToolbox.textSize = config.FontSize * 0.75 * ItemToolbox.scaleFactor;
            screenCenter = new Point(screenWidth / 2, screenHeight / 2);
            ZentaTraToolbox.defMarg = 8 * ItemToolbox.scaleFactor;

            if (!ZentaTraToolbox.mouseVisible)
                ZentaTraToolbox.mWindow.Cursor = System.Windows.Input.Cursors.None;

            deactTime = config.DeactTime;
            ZentaTraToolbox.GetParameters();
        }

        #endregion

        #region - 5T.5 - InitLargeTiles

        /// <summary>
        /// Parses the comma list and drops any entry that is not an integer, so "5,x,12" yields [5,
        /// 12]; an empty setting leaves an empty list rather than null.
        /// </summary>
        private void InitLargeTiles()
        {
            largeTiles = new List<int>();
            if (config.LargeTiles != string.Empty)
            {
                string[] lt = config.LargeTiles.Split(',');
                foreach (string ltVal in lt)
                {
                    int v;
                    if (Int32.TryParse(ltVal, out v))
                    {
                        largeTiles.Add(v);
                    }
                }
            }
        }

        #endregion

        #region - 5T.5 - InitCloseButtons

        /// <summary>
        /// The size is set before `loadCloseButtons` so the buttons are built at that size; the
        /// layer only becomes visible when asked for.
        /// </summary>
        private void InitCloseButtons() 
        {
            CloseButtonsLayer.Size = config.CloseButtonSize;            

            ZentaTraToolbox.loadCloseButtons(CloseButtonsLayer);
            if(showClose || config.CloseButtons)
            {
                CloseButtonsLayer.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region - 5T.3 - InitScreenText
        /// <summary>
        /// The two name boxes are 0.8 x screen height wide and pushed 0.425 x screen width off
        /// centre to the left and right edges: at 1920 wide that is 816 px each way.
        /// </summary>
        private void InitScreenText()
        {
            if (config.ShowName || config.BorderType == "Canon")
            {
                grdName.Visibility = Visibility.Visible;
                vbName1.Width = screenHeight * 0.8;
                vbName2.Width = screenHeight * 0.8;
                double marg = screenWidth * 0.425;
                vbName1.Margin = new Thickness(-marg, 80, marg, 80);
                vbName2.Margin = new Thickness(marg, 80, -marg, 80);
                Application.Current.Resources["NameText"] = config.ZentaTraName;
            }
        }
        #endregion

        #region - 5T.5 - InitDocMediaManager
        private void InitDocMediaManager()
        {
            String contentDir = config.ContentDir;
            dmManager = new DocMediaManager(contentDir);
        }
        #endregion

        #region - 5T.6 - InitIdleAnimation
        /// <summary>
        /// Fresh lists of recently idled and recently opened tiles, read by `PickRandomTile` before
        /// the first idle step.
        /// </summary>
        private void InitIdleAnimation()
        {
            lstIdle = new List<int>();
            lstOpen = new List<int>();
        }

        #endregion

        #region - 5T.8 - DisableStylus
        /// <summary>
        /// Turns off press-and-hold, flicks and tap or touch feedback on the window, so system
        /// gestures and feedback visuals do not react to touches on the wall.
        /// </summary>
        private void DisableStylus()
        {
            Stylus.SetIsPressAndHoldEnabled(ZentaTraToolbox.mWindow, false);
            Stylus.SetIsFlicksEnabled(ZentaTraToolbox.mWindow, false);
            Stylus.SetIsTapFeedbackEnabled(ZentaTraToolbox.mWindow, false);
            Stylus.SetIsTouchFeedbackEnabled(ZentaTraToolbox.mWindow, false);
        }
        #endregion

        #region - 5T.9 - InitAutoUpdate

        /// <summary>
        /// When enabled and the configured file exists under `BaseDir`, launches it as a separate
        /// process and carries on without waiting for it.
        /// </summary>
        private void InitAutoUpdate()
        {
            if (!config.AutoUpdate) return;
            string fileName = System.IO.Path.Combine(config.BaseDir, config.AutoUpdateLocation);
            if (System.IO.File.Exists(fileName))
            {
                System.Diagnostics.Process UpdateApp = System.Diagnostics.Process.Start(fileName);
            }
        }

        #endregion
        #endregion
        #region setups
        #region - 5T.11 - SetupButtons

        /// <summary>
        /// Chosen from config in `SetupButtons`; decides whether language highlights are drawn as a
        /// glow on the image or as a ring behind it.
        /// </summary>
        public bool GlowButton;

        /// <summary>
        /// For each configured button, builds a positioned image, loads its picture and turns it
        /// about its own centre by the configured orientation. Language buttons also get a glow or
        /// ring and are listed in `Buttons`. The image's `MouseUp` runs the action.
        /// </summary>
        private void SetupButtons()
        {
            GlowButton = config.GlowButton;

            Buttons = new List<Tuple<Image, Ellipse, string>>();
            int bc = config.GetButtons();
            for (int tt = 0; tt < bc; tt++)
            {
                string Action = config.ButtonAction(tt);
                Image imgButton = CreateButton(tt);
                imgButton.Source = LoadButtonImage(tt);

                RotateTransform rt = new RotateTransform()
                {
                    CenterX = imgButton.Width / 2,
                    CenterY = imgButton.Height / 2,
                    Angle = config.ButtonOrientation(tt)
                };
                imgButton.RenderTransform = rt;

                if (Action.StartsWith("Lang:"))
                {
                    Ellipse ell = null;
                    if (GlowButton)
                        AddEffect(imgButton);
                    else
                        ell = AddRing(imgButton);

                    Tuple<Image, Ellipse, string> bb = Tuple.Create(imgButton, ell, Action);
                    Buttons.Add(bb);
                }

                // Captured per button by the handler below, so each button has its own one-second
                // lock against repeated taps.
                bool isTapped = false;
                grdControls.Children.Add(imgButton);
                imgButton.MouseUp += delegate(object o, MouseButtonEventArgs args)
                {
                    if (!isTapped)
                    {
                        if (Action == "Close") ZentaTraToolbox.mWindow.Close();
                        if (Action.StartsWith("App:")) StartApp(Action);
                        if(Action.StartsWith("Lang:")) ChangeLanguage(Action);
                        isTapped = true;
                        // An animation from 1 to 1 changes nothing visible; it only serves as a
                        // one-second timer whose completion releases the lock.
                        DoubleAnimation fadeIn = new DoubleAnimation()
                        {
                            From = 1.0,
                            To = 1.0,
                            Duration = new Duration(TimeSpan.FromSeconds(1.0))
                        };


                        fadeIn.Completed += (s, e) => isTapped = false;
                        imgButton.BeginAnimation(UIElement.OpacityProperty, fadeIn);
                    }
                };
            }
        }

        /// <summary>
        /// Config X and Y give the button centre, so half the size is taken off: X 100 with width
        /// 48 gives a left margin of 76. "R" moves that offset to the right margin and "B" to the
        /// bottom.
        /// </summary>
        Image CreateButton(int tt)
        {
            HorizontalAlignment ha = HorizontalAlignment.Left;
            VerticalAlignment va = VerticalAlignment.Top;
            double xx = (config.ButtonX(tt) - config.ButtonWidth(tt) / 2);
            double yy = (config.ButtonY(tt) - config.ButtonHeight(tt) / 2);

            string strAlign = config.ButtonAlignment(tt);
            Thickness th = new Thickness(xx, yy, 0, 0);
            if (strAlign.Contains("R"))
            {
                ha = HorizontalAlignment.Right;
                th.Right = th.Left;
                th.Left = 0;
            }
            if (strAlign.Contains("B"))
            {
                va = VerticalAlignment.Bottom;
                th.Bottom = th.Top;
                th.Top = 0;
            }
            // With centre alignment, Top = Y and Bottom = -Y shift the button Y pixels down from
            // the vertical middle, using the full Y rather than the half-size-corrected value.
            if (strAlign.Contains("C"))
            {
                va = VerticalAlignment.Center;
                th.Top = config.ButtonY(tt);
                th.Bottom = -th.Top;
            }

            Image imgButton = new Image()
            {
                Width = config.ButtonWidth(tt),
                Height = config.ButtonHeight(tt),
                HorizontalAlignment = ha,
                VerticalAlignment = va,
                Margin = th
            };


            return imgButton;
        }

        /// <summary>
        /// A file under `BaseDir\resources` wins; otherwise the same name is loaded from the
        /// application's embedded resources.
        /// </summary>
        BitmapImage LoadButtonImage(int tt)
        {
            string imgFile = System.IO.Path.Combine(config.BaseDir, "resources");
            imgFile = System.IO.Path.Combine(imgFile, config.ButtonImage(tt));
            BitmapImage bi = null;

            if (!System.IO.File.Exists(imgFile))
            {
                imgFile = "pack://application:,,,/Resources/" + config.ButtonImage(tt);
                bi = ItemToolbox.LoadResource(imgFile);
            }
            else
                bi = ItemToolbox.LoadBitmapImage(imgFile);

            return bi;
        }

        /// <summary>
        /// A white shadow with zero depth acts as a glow around the button; its blur scales with
        /// screen width (GlowSize 20 at 1920 wide gives 37.5), and it starts invisible until
        /// `ChangeLanguage` fades it in.
        /// </summary>
        private void AddEffect(Image imgButton)
        {
            DropShadowEffect ef1 = new DropShadowEffect()
            {
                Color = System.Windows.Media.Color.FromArgb(0xff, 0xff, 0xff, 0xff),
                Direction = 0.0,
                ShadowDepth = 0.0,
                BlurRadius = config.GlowSize * screenWidth / refWidth,
                Opacity = 0.0,
                RenderingBias = RenderingBias.Quality
            };
            imgButton.Effect = ef1;
        }

        /// <summary>
        /// Builds a ring wider than the image by `RingMargin` on each side: width 48 and margin 8
        /// at 1024 wide give a 64 px ellipse. It is added before `SetupButtons` adds the image, so
        /// the image draws over the ring's black fill.
        /// </summary>
        private Ellipse AddRing(Image imgButton)
        {
            double imgMargin = config.RingMargin * screenWidth / refWidth;
            double imgSize = imgButton.Width + imgMargin * 2;
            Ellipse ell = new Ellipse()
            {
                Stroke = Brushes.White,
                Fill = Brushes.Black,
                StrokeThickness = config.RingThickness * screenWidth / refWidth,
                
                Width = imgSize,
                Height = imgSize,
                HorizontalAlignment = imgButton.HorizontalAlignment,
                VerticalAlignment = imgButton.VerticalAlignment,
                Opacity = 0.0
            };

            // Moves the margin outward on the aligned sides so the larger ring stays centred on
            // the image; centred sides need no change because the ellipse centres itself.
            Thickness margin = imgButton.Margin;
            if (ell.HorizontalAlignment == HorizontalAlignment.Left)
                margin.Left -= imgMargin;
            if (ell.HorizontalAlignment == HorizontalAlignment.Right)
                margin.Right -= imgMargin;
            if (ell.VerticalAlignment == VerticalAlignment.Top)
                margin.Top -= imgMargin;
            if (ell.VerticalAlignment == VerticalAlignment.Bottom)
                margin.Bottom -= imgMargin;
            ell.Margin = margin;

            grdControls.Children.Add(ell);
            return ell;
        }

        /// <summary>
        /// Strips "App:" and tries the path as given, then relative to `BaseDir`; nothing starts
        /// when neither file exists.
        /// </summary>
        private void StartApp (String Action) {
            
            String exeName= Action.Replace("App:","");
            
            if(!System.IO.File.Exists(exeName)) 
                exeName =System.IO.Path.Combine(config.BaseDir,exeName);
            
            if(System.IO.File.Exists(exeName)) 
                StartApplication(exeName);
        }

        #endregion
        #region - 5T.15 - SetupEverything

        /// <summary>
        /// The order carries dependencies: `InitValues` supplies scaleFactor to the later steps.
        /// Folder loading creates the item list before anything reads it. `InitLanguage` adds
        /// buttons that `SetupButtons` then builds.
        /// </summary>
        private void setupEverything()
        {

            InitValues();
            if (config.SpeechEnabled)
                InitSpeech();
            InitLargeTiles();
            InitCloseButtons();
            InitScreenText();
            InitDocMediaManager();

            // Builds tiles from a folder of images when no items are configured or auto-generation
            // is on.
            if (config.ItemCount == 0 || config.AutoGenerate)
            {
                SetupLoadFromFolder();
            }
            ZentaTraToolbox.writeLog("  Initializing background + sound");
            SetupBackground();
            SetupBackgroundSound();
            SetupLogos();
            InitLanguage();
            SetupButtons();
            SetupCredits();

            ZentaTraToolbox.InitArrays();

            InitScroll();
            SetupJukeBox();
            InitIdleAnimation();
            SetupTimers();
        }

        #endregion - 5T.15 - SetupEverything

        #region - 5T.17 - SetupBackground

        /// <summary>
        /// Sets the control's background colour, then the image when its file exists. Stretch
        /// accepts fill, uniform or none in any case; other values keep the default from the XAML.
        /// </summary>
        private void SetupBackground()
        {
            SolidColorBrush scb = new SolidColorBrush();
            scb.Color = (Color)ColorConverter.ConvertFromString(ZentaTraToolbox.backgroundColor);
            this.Background = scb;
            ItemToolbox.resPath = config.ResourceType;
            if (System.IO.File.Exists(config.BackgroundFilePath))
                BackgroundImage.Source = ItemToolbox.LoadBitmapImage(config.BackgroundFilePath);
            if (config.BackgroundStretch.ToLower() == "fill") BackgroundImage.Stretch = Stretch.Fill;
            if (config.BackgroundStretch.ToLower() == "uniform") BackgroundImage.Stretch = Stretch.Uniform;
            if (config.BackgroundStretch.ToLower() == "none") BackgroundImage.Stretch = Stretch.None;
            if (config.TranquilMode)
            {
                SetTranquilBackground();
            }

        }

        /// <summary>
        /// Replaces the background picture with a flat fill of its average colour; without a loaded
        /// picture the grid background is left alone.
        /// </summary>
        private void SetTranquilBackground()
        {
            BackgroundImage.Visibility = Visibility.Collapsed;

            BitmapImage bi = (BitmapImage)BackgroundImage.Source;
            if (bi != null) 
                MainGrid.Background = new SolidColorBrush(AverageColor(bi));
        }

        /// <summary>
        /// Adds each channel over all pixels and divides by the pixel count, truncating to a byte.
        /// A two-pixel image of pure red and pure blue gives (127, 0, 127).
        /// </summary>
        private Color AverageColor(System.Windows.Media.Imaging.BitmapImage bmp)
        {
            //-- Convert to a 32-bit BGR WritableBitmap, the 4 bytes per pixel read below
            WriteableBitmap wbmp = new WriteableBitmap(new FormatConvertedBitmap(bmp, PixelFormats.Bgr32, null, 0));

            //-- Calculate stride of source
            int width = wbmp.PixelWidth;
            int height = wbmp.PixelHeight;
            int bitsPerPixel = wbmp.Format.BitsPerPixel;
            // With Bgr32's 32 bits per pixel this is exactly four bytes per pixel, so a 100-pixel
            // row has a stride of 400.
            int stride = (width * bitsPerPixel + 7) / 8;

            //-- Copy image data to array
            byte[] imageData = new byte[stride * height];
            wbmp.CopyPixels(imageData, stride, 0);

            //-- Process data
            double red = 0;
            double green = 0;
            double blue = 0;

            byte bb;
            byte gg;
            byte rr;

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    // Bgr32 stores blue, green, red and an unused byte, so offsets 0, 1 and 2 are
                    // blue, green and red.
                    int index = stride * y + (x * 4);

                    blue += imageData[index];
                    green += imageData[index + 1];
                    red += imageData[index + 2];
                }

            // `bb` receives the red average and `rr` the blue average, so `FromRgb(bb, gg, rr)`
            // gets them in red, green, blue order.
            bb = (byte)(red / (width * height));
            gg = (byte)(green / (width * height));
            rr = (byte)(blue / (width * height));

            return Color.FromRgb(bb, gg, rr);
        }
        #endregion - 5T.17 - SetupBackground

        #region MainControl.xaml.cs - Creating Background Sound



        /// <summary>
        /// Uses the Gamelan element for ambient sound at a quarter of the computed volume. A
        /// configured file also sets `hasAudio`, which lets the volume slider appear. `LoadSplash`
        /// starts it only when a source was set.
        /// </summary>
        private void SetupBackgroundSound()
        {
            BackTune = Gamelan;
            if (config.AmbientFileName != "")
            {
                BackTune.Source = new Uri(config.AmbientFilePath, System.UriKind.Absolute);
                hasAudio = true;
            }
            BackTune.Volume = config.CalcVolume * 0.25;
        }

        #endregion

        #region MainControl.xaml.cs - Creating Logos

        /// <summary>
        /// Prefers logo1.png over logo.png. The four corner logos are 120 x scale wide and the top
        /// and bottom logos three times that, with heights keeping the aspect: at scale 1.40625 a
        /// 500x250 image becomes 168.75 x 84.375.
        /// </summary>
        private void SetupLogos()
        {
            double logoSize = ItemToolbox.scaleFactor * 120;
            string miscDir = config.MiscDir;
            
            BitmapImage bi;
            string logoFilePath = System.IO.Path.Combine(miscDir, "logo1.png");
            if(!System.IO.File.Exists(logoFilePath)) logoFilePath = System.IO.Path.Combine(miscDir, "logo.png");

            if (System.IO.File.Exists(logoFilePath))
            {
                bi = ZentaTra.ItemToolbox.LoadBitmapImage(logoFilePath);
                if (bi != null)
                {
                    Logo1.Width = logoSize;
                    Logo1.Height = bi.Height * logoSize / bi.Width;
                    Logo1.Source = bi;
                    Logo2.Width = logoSize;
                    Logo2.Height = bi.Height * logoSize / bi.Width;
                    Logo2.Source = bi;
                    Logo3.Width = logoSize;
                    Logo3.Height = bi.Height * logoSize / bi.Width;
                    Logo3.Source = bi;
                    Logo4.Width = logoSize;
                    Logo4.Height = bi.Height * logoSize / bi.Width;
                    Logo4.Source = bi;
                    LogoTop.Width = logoSize * 3;
                    LogoTop.Height = bi.Height * logoSize *3 / bi.Width;
                    LogoTop.Source = bi;
                    LogoBottom.Width = logoSize * 3;
                    LogoBottom.Height = bi.Height * logoSize * 3 / bi.Width;
                    LogoBottom.Source = bi;
                }
            }

            // Any style other than empty or "Normal" hides the corner logos and shows one wide
            // logo, at the top only for "Top" and otherwise at the bottom.
            if (config.LogoStyle != "" && config.LogoStyle != "Normal")
            {
                Logo1.Visibility = Visibility.Collapsed;
                Logo2.Visibility = Visibility.Collapsed;
                Logo3.Visibility = Visibility.Collapsed;
                Logo4.Visibility = Visibility.Collapsed;
                if (config.LogoStyle == "Top") LogoTop.Visibility = Visibility.Visible; else LogoBottom.Visibility = Visibility.Visible;
            
                if(config.Margin > 0)
                {
                    // Centres the wide logo in the configured margin band: margin 200 and logo
                    // height 100 give 50 on every side.
                    double lsMarg = (config.Margin - LogoTop.Height) / 2;
                    if(lsMarg > 0)
                    {
                        LogoTop.Margin = new Thickness(lsMarg);
                        LogoBottom.Margin = new Thickness(lsMarg);
                    }
                }
            }
            // Moves all six logos from `grdLogos` to `grdLogos2`.
            if (config.LogoOnTop)
            {
                grdLogos.Children.Remove(Logo1);
                grdLogos2.Children.Add(Logo1);
                grdLogos.Children.Remove(Logo2);
                grdLogos2.Children.Add(Logo2);
                grdLogos.Children.Remove(Logo3);
                grdLogos2.Children.Add(Logo3);
                grdLogos.Children.Remove(Logo4);
                grdLogos2.Children.Add(Logo4);
                grdLogos.Children.Remove(LogoTop);
                grdLogos2.Children.Add(LogoTop);
                grdLogos.Children.Remove(LogoBottom);
                grdLogos2.Children.Add(LogoBottom);
            }
            grdLogos.Opacity = config.LogoOpacity;
            // The margin is offset by -32, so LogoMargin 0 gives margins of 12 and 36 and
            // LogoMargin 32 gives 44 and 68.
            int be = -32 + config.LogoMargin;
            Logo4.Margin = Logo3.Margin = Logo2.Margin = Logo1.Margin =
                new Thickness(44 + be, 68 + be, 44 + be, 68 + be);
        }

        #endregion

        #region MainControl.xaml.cs - Creating Credits

        /// <summary>
        /// Adds one credits label per side named in `CreditsPlacing`, or all four for "All"; the
        /// check is by substring, so "TopBottom" gives two labels. Each label is screen-wide and 2
        /// x CreditsSize high.
        /// </summary>
        private void SetupCredits()
        {
            if (config.Credits == string.Empty) return;
            if (config.CreditsPlacing == "All" ||
                config.CreditsPlacing.Contains("Bottom"))
            {
                Label lb1 = new Label()
                {
                    Width = screenWidth,
                    Height = config.CreditsSize * 2,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    FontFamily = new System.Windows.Media.FontFamily(config.CreditsFont),
                    FontSize = config.CreditsSize,
                    Foreground = new SolidColorBrush()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.CreditsColor)
                    },
                    Content = config.Credits,
                    Margin = new Thickness(16),
                    VerticalAlignment = VerticalAlignment.Bottom
                };
                grdCredits.Children.Add(lb1);
            }
            if (config.CreditsPlacing == "All" ||
                config.CreditsPlacing.Contains("Top"))
            {
                Label lb1 = new Label()
                {
                    Width = screenWidth,
                    Height = config.CreditsSize * 2,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    FontFamily = new System.Windows.Media.FontFamily(config.CreditsFont),
                    FontSize = config.CreditsSize,
                    Foreground = new SolidColorBrush()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.CreditsColor)
                    },
                    Content = config.Credits,
                    Margin = new Thickness(16),
                    VerticalAlignment = VerticalAlignment.Top
                };
                // The pivot (half the screen width, CreditsSize) is the label's own centre, so the
                // top text turns in place and reads upright from the opposite side.
                RotateTransform rt = new RotateTransform()
                {
                    CenterX = screenWidth / 2,
                    CenterY = config.CreditsSize,
                    Angle = 180
                };
                lb1.RenderTransform = rt;
                grdCredits.Children.Add(lb1);
            }
            // Moves the turned side labels towards the edges: at 1920 wide with CreditsSize 20 the
            // offset is -876, so the left label's centre lands 960 - 876 = 84 px (CreditsSize +
            // 64) from the left edge.
            double marg = config.CreditsSize + 64 - screenWidth / 2;
            if (config.CreditsPlacing == "All" ||
                config.CreditsPlacing.Contains("Left"))
            {
                Label lb1 = new Label()
                {
                    Width = screenWidth,
                    Height = config.CreditsSize * 2,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    FontFamily = new System.Windows.Media.FontFamily(config.CreditsFont),
                    FontSize = config.CreditsSize,
                    Foreground = new SolidColorBrush()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.CreditsColor)
                    },
                    Content = config.Credits,
                    Margin = new Thickness(marg, 0, -marg, 0)
                };
                RotateTransform rt = new RotateTransform()
                {
                    CenterX = screenWidth / 2,
                    CenterY = config.CreditsSize,
                    Angle = 90
                };
                lb1.RenderTransform = rt;
                grdCredits.Children.Add(lb1);
            }
            if (config.CreditsPlacing == "All" ||
                config.CreditsPlacing.Contains("Right"))
            {
                Label lb1 = new Label()
                {
                    Width = screenWidth,
                    Height = config.CreditsSize * 2,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    FontFamily = new System.Windows.Media.FontFamily(config.CreditsFont),
                    FontSize = config.CreditsSize,
                    Foreground = new SolidColorBrush()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.CreditsColor)
                    },
                    Content = config.Credits,
                    Margin = new Thickness(-marg, 0, marg, 0)
                };
                RotateTransform rt = new RotateTransform()
                {
                    CenterX = screenWidth / 2,
                    CenterY = config.CreditsSize,
                    Angle = 270
                };
                lb1.RenderTransform = rt;
                grdCredits.Children.Add(lb1);
            }
        }

        #endregion

        #region - 5T.10 - SetupJukeBox

        /// <summary>
        /// Starts the auto-open counter at `AutoOpenTime`, shows the play and pause controls (the
        /// second set only for two-sided layouts) and sizes them all to 1.5 x TileButtonSize x
        /// scale, for example 48 x 1.40625 x 1.5 = 101.25. A positive `AutoOpenTime` starts the
        /// jukebox at once.
        /// </summary>
        private void SetupJukeBox()
        {
            AutoOpenCounter = config.AutoOpenTime;
            bool jBoxEnabled = config.JukeboxEnabled;

            if (jBoxEnabled)
            {
                grdJukebox1.Visibility = Visibility.Visible;
                if (!config.IsVertical) grdJukebox2.Visibility = Visibility.Visible;
                ItemToolbox.loadButtonImage(ImgPlay1, "bAutoPlay");
                ItemToolbox.loadButtonImage(ImgPlay2, "bAutoPlay");
                ItemToolbox.loadButtonImage(ImgPause1, "bAutoPause");
                ItemToolbox.loadButtonImage(ImgPause2, "bAutoPause");
                ImgPause2.Width = ImgPause2.Height = ImgPlay2.Height = ImgPlay2.Width = 
                    ImgPause1.Width = ImgPause1.Height = ImgPlay1.Height = ImgPlay1.Width = 
                    grdJukebox1.Width = grdJukebox2.Height = grdJukebox2.Width = 
                    grdJukebox1.Height = config.TileButtonSize * ItemToolbox.scaleFactor * 1.5;
                double opa = ImgPause2.Opacity = ImgPause1.Opacity = ImgPlay2.Opacity = ImgPlay1.Opacity = 1;
                if (config.AutoOpenTime > 0) StartJukebox();
            }
        }

        #endregion

        #region - 5T.12 - SetupTimers

        /// <summary>
        /// Only creates the timers; starting them is left to other code.
        /// </summary>
        private void SetupTimers()
        {
            mediaTimer = new DispatcherTimer();
            mediaTimer.Interval = TimeSpan.FromMilliseconds(10);
            mediaTimer.Tick += MediaTimer_Tick;

            waitTimer = new DispatcherTimer();
            waitTimer.Interval = TimeSpan.FromSeconds(1);
        }

        #endregion
        #endregion

        #region MainControl.xaml.cs - Start App

        /// <summary>
        /// Reached from `LoadSplash` or the end of the splash. The scatter stays invisible while
        /// items are built and sized, and the `appStarted` flag set in `StartSequence` makes repeat
        /// calls do nothing.
        /// </summary>
        private void StartApp()
        {
            if (!appStarted)
            {
                scatter.Opacity = 0;


                CreateItems();

                ShowAudioOptions();

                FinalizeItems();
                scatter.Opacity = 1;


                StartSequence();
            }
        }

        #endregion

        #region IconItems

        #region - 5T.13.1 - CreateItems
        /// <summary>
        /// Builds one `TileItem` per configured item, numbered from 1. Video tiles with media join
        /// the jukebox and enable audio, list items register their tag list, and every tile gets
        /// its touch, open and mail hooks. Hit testing on the scatter stays off until all full
        /// images have loaded.
        /// </summary>
        private void CreateItems()
        {
            OpenItems = new List<TileItem>();
            scatter.IsHitTestVisible = false;
            ZentaTraToolbox.writeLog("  Creating Items");

            // Must run before the loop so `Jukebox` exists when media tiles add their IDs.
            InitJukebox();

            for (int tt = 1; tt <= config.ItemCount; tt++)
            {
                

                string itmType = config.GetItemName(tt);
                string strNumber = tt.ToString();
                if (strNumber.Length < 2)
                {
                    strNumber = "0" + strNumber;
                }

                TileItem wItem = null;
                wItem = new TileItem(tt, config);

                if (config.GetItemTypeIsVideo(tt))
                {
                    // The first video tile's media element becomes the shared `oMedia` that volume
                    // and speed controls act on.
                    if (oMedia == null)
                    {
                        oMedia = wItem.AVMedia;
                    }
                    if(wItem.HasMedia)
                    {
                        hasAudio = true;
                        Jukebox.Add(tt);
                    }
                }
                else if (config.GetItemType(tt) == "lijst")
                {
                    TagManager.setupTagList(config.GetTagListPath(tt), tt);
                }

                if (wItem != null)
                {
                    tileList.Add(wItem);

                    bool DoFlip = true;
                    // In flip mode, back tiles (numbered from spotNum on) marked `NoFlip` get no
                    // button handlers and ignore hits.
                    if (config.IsFlip)
                        if (tt >= spotNum)
                            if (wItem.NoFlip)
                                DoFlip = false;
                    if (DoFlip) wItem.AddButtonHandlers();
                    else wItem.IsHitTestVisible = false;

                    // Once any run sets `config.SingleTouch`, the static flag stays true for every
                    // following tile.
                    if (config.SingleTouch) ZentaTraToolbox.singleTouch = true;
                    if (ZentaTraToolbox.singleTouch)
                    if (wItem.OpenButton != null)
                    {
                        wItem.OpenButton.Click += ST_Open_Click;
                        wItem.OpenButton.TouchDown += ST_Open_Touch;
                    }

                    Grid itmGrid = wItem.ItemGrid;
                    if (itmGrid != null)
                    {
                        itmGrid.TouchDown += ItemTouched;

                        scatter.Items.Add(wItem);

                        if (config.MailConfig(tt) != string.Empty)
                        {
                            String contentDir = config.ContentDir;
                            String MailConfig = System.IO.Path.Combine(contentDir,config.MailConfig(tt));
                            wItem.mailForm = new MailForm(wItem, MailConfig, config.MailContent(tt), config.GetItemTypeIsDoc(tt),
                                                          ZentaTraToolbox.textFront, ZentaTraToolbox.textBack);
                        }
                    }
                    // For whole-tile images the separate tile view is hidden, except for document
                    // and scroll items, which keep it.
                    if (config.TotalTileImage(tt))
                        if (config.GetItemType(tt) != "doc" && config.GetItemType(tt) != "scroll")
                        {
                            wItem.TileView.Visibility = Visibility.Hidden;
                        }
                }
            }
            CreateTestItem();
            // With no media tiles the jukebox controls are pointless and are collapsed.
            if (Jukebox.Count == 0)
            {
                grdJukebox1.Visibility = grdJukebox2.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds the single test item in a `ScatterView` of its own, added to `MainGrid`, using
        /// content path -1. It is movable and starts at 300x400 scaled, until `FinalizeTestItem`
        /// fits it to its image.
        /// </summary>
        private void CreateTestItem()
        {
            if (config.IsToets)
            {
                ToetsScatter = new ScatterView();
                MainGrid.Children.Add(ToetsScatter);
                ToetsMISANOR = ItemToolbox.CreateToetsItem("ToetsItem", config.GetContentFilePath(-1));
                ToetsMISANOR.Name = "ToetsItem";
                ToetsMISANOR.Width = 300 * ItemToolbox.scaleFactor;
                ToetsMISANOR.Height = 400 * ItemToolbox.scaleFactor;
                ToetsMISANOR.CanMove = true;
                Grid ToetsGr = (Grid) ToetsMISANOR.Content;
                if(ToetsGr != null)
                {
                    ToetsGr.TouchDown += ItemTouched;
                    }
                ToetsScatter.Items.Add(ToetsMISANOR);
            }

        }

        private void FinalizeTestItem()
        {
            if (config.IsToets)
            {
                Grid ToetsGr = (Grid)ToetsMISANOR.Content;
                Image ToetsImg = ToetsGr.Children[0] as Image;
                BitmapImage bi = (BitmapImage)ToetsImg.Source;
                double bw = bi.PixelWidth;
                double bh = bi.PixelHeight;
                // Targets an area of 0.25 x 1200 x 400 = 120000 before screen scaling: a 600x400
                // image gets sqrt(120000 / 240000) = 0.707, giving about 424x283.
                double scaleFactor = Math.Sqrt(0.25 * 1200 * 400 / (bw * bh));
                ToetsMISANOR.Background = System.Windows.Media.Brushes.Transparent;
                ToetsMISANOR.Width = bw * scaleFactor * ItemToolbox.scaleFactor;
                ToetsMISANOR.Height = bh * scaleFactor * ItemToolbox.scaleFactor;
                ToetsMISANOR.Opacity = 0.8;

                // The shadow part is looked up by name in the template and hidden only when it
                // exists.
                var shadow = ToetsMISANOR.Template.FindName("shadow", ToetsMISANOR) as SurfaceShadowChrome;

                if (shadow != null)
                    shadow.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        #endregion

        #region - 5T.13.2 - FinalizeItems

        /// <summary>
        /// Sizes each tile's image to a common area, keeps every side at least one cell wide, adds
        /// a frame for documents and hides items marked invisible. Config calls use tt + 1 because
        /// config numbers items from one.
        /// </summary>
        private void FinalizeItems()
        {
            for (int tt = 0; tt < tileNum; tt++)
            {
                Image imgT = tileList[tt].TileView;
                if (imgT.Source != null)
                {
                    double isw = 1d;
                    double ish = 1d;
                    // If the image size cannot be read, the error is reported and the 1x1 defaults
                    // are used, which give an area factor of sqrt(76800), about 277 x scale.
                    try
                    {
                        ImageSource isrc = imgT.Source;
                        isw = isrc.Width;
                        ish = isrc.Height;
                    }
                    catch (Exception err)
                    {
                        Obraro.BugReporter.ReportBug(847, tileList[tt].ImagePath, err);
                    }
                    // Aims for 1200 x 64 = 76800 square units before screen scaling: a 640x480
                    // image gets sqrt(76800 / 307200) = 0.5 and becomes 320x240.
                    double scaleFactor = ItemToolbox.scaleFactor * Math.Sqrt(1200 * 64 / (isw * ish));

                    if (largeTiles.Contains(tt))
                    {
                        scaleFactor *= 1.5;
                    }

                    if (config.GetItemTypeIsForm(tt + 1))
                    {
                        scaleFactor *= ItemToolbox.listScaler;
                    }
                    // Raises the scale so neither side is smaller than a cell: with tileSize 200 a
                    // 100x400 image first gets 1.386, 138.6 is too narrow, so the scale becomes 2
                    // and the result 200x800.
                    if (isw * scaleFactor < tileSize) scaleFactor = tileSize / isw;
                    if (ish * scaleFactor < tileSize) scaleFactor = tileSize / ish;
                    tileList[tt].TargetWidth = isw * scaleFactor;
                    tileList[tt].TargetHeight = ish * scaleFactor;


                    // Documents and scrolls get a 48 x scale frame. With a fixed doc margin, the
                    // scrolling direction is also stretched by `fixedDocSize`.
                    if (config.GetItemTypeIsDoc(tt + 1) || config.GetItemTypeIsScroll(tt + 1))
                    {
                        if (ZentaTraToolbox.fixedDocMargin)
                        {
                            if (config.GetScrollType(tt + 1) == "Hor")
                            {
                                tileList[tt].TargetWidth = isw * scaleFactor * ZentaTraToolbox.fixedDocSize +
                                                           ItemToolbox.scaleFactor * 48;
                                tileList[tt].TargetHeight = ish * scaleFactor + ItemToolbox.scaleFactor * 48;
                            }
                            else
                            {
                                tileList[tt].TargetWidth = isw * scaleFactor + ItemToolbox.scaleFactor * 48;
                                tileList[tt].TargetHeight = ish * scaleFactor * ZentaTraToolbox.fixedDocSize +
                                                            ItemToolbox.scaleFactor * 48;
                            }
                        }
                        else
                        {
                            tileList[tt].TargetWidth = isw * scaleFactor + ItemToolbox.scaleFactor * 48;
                            tileList[tt].TargetHeight = ish * scaleFactor + ItemToolbox.scaleFactor * 48;

                        }
                    }
                    imgT.Width = tileList[tt].TargetWidth;
                    imgT.Height = tileList[tt].TargetHeight;

                    if (!config.IsVisible(tt + 1))
                    {
                        tileList[tt].Visibility = Visibility.Hidden;
                    }
                }
            }

            FinalizeTestItem();
        }
        #endregion

        #endregion

        #region - 5T.Audio - ShowAudioOptions

        /// <summary>
        /// Shows the volume sliders only when some audio exists, fading them to 0.75 over two
        /// seconds, with the second slider only in two-sided layouts. A speed ratio other than 1
        /// shows the speed controls, and a ratio above 1 starts in the sped-up state.
        /// </summary>
        private void ShowAudioOptions()
        {
            double opa;
            if (config.VolumeVisible && hasAudio)
            {
                slVolume1.Value = slVolume2.Value = opa = config.Volume;
                slVolume1.Opacity = slVolume2.Opacity = opa = 0;
                if (config.IsVertical) slVolume1.Visibility = Visibility.Visible; else
                    slVolume1.Visibility = slVolume2.Visibility = Visibility.Visible;
                ZentaTraToolbox.FadeTo(slVolume1, 0.75, 2);
                if (!config.IsVertical) ZentaTraToolbox.FadeTo(slVolume2, 0.75, 2);
            }
            if (config.SpeedRatio != 1 && hasAudio)
            {
                if (config.SpeedButtonVisible)
                    grdSpeed1.Visibility = grdSpeed2.Visibility = Visibility.Visible;
                ItemToolbox.loadButtonImage(ImgSpeedUp1, "bSpeedUp");
                ItemToolbox.loadButtonImage(ImgSpeedUp2, "bSpeedUp");
                ItemToolbox.loadButtonImage(ImgSpeedDown1, "bSpeedDown");
                ItemToolbox.loadButtonImage(ImgSpeedDown2, "bSpeedDown");
                speedRatio = config.SpeedRatio;
                if (config.SpeedRatio > 1) SpeedUp();
            }

        }
        #endregion

        #region - 5T.Audio-2 - StartSequence
        /// <summary>
        /// Grid positions must be computed before `SwapTiles` exchanges them and before either
        /// animation reads them. Either path ends in `FinalizeStartup` via the tile whose ID equals
        /// spotNum.
        /// </summary>
        private void StartSequence()
        {
            AddVirtualKeyboard();
            appStarted = true;

            double margLeft = (screenWidth - tileSize * xNum) / 2;
            double margTop = (screenHeight - tileSize * yNum) / 2;

            PrepareItemsForAnimation();
            CalculateTileSizes();
            CalculateTilePositions();

            SwapTiles();
            if (!config.SkipIntroAnimation && !config.OpenFromScroll)
            {
                StartAnimation();
            }
            else
            {
                SkipAnimation();
            }

            scatter.Opacity = 1;
        }

        /// <summary>
        /// The keyboard lives in the top scatter, invisible, until `FinalizeStartup` measures and
        /// enlarges it and then collapses it.
        /// </summary>
        private void AddVirtualKeyboard()
        {
            VirtualKeyboard = new Keyboard(null, null);
            ScatterViewItem misanor1 = new ScatterViewItem();
            misanor1.Content = VirtualKeyboard;
            VirtualKeyboardItem = misanor1;
            VirtualKeyboardItem.Opacity = 0;
            TopScatter.Items.Add(VirtualKeyboardItem);
        }

        #endregion

        #region - 5T.19 -  PrepareItemsForAnimation - Alles wat animeert 

        /// <summary>
        /// Resets every tile except the test item and "rect" to closed, without media and
        /// invisible. `Next(-1, 2)` yields -1, 0 or 1, so free tiles get a random target angle of
        /// -90, 0 or 90. Each tile starts turned ID x 15 degrees (ID 5 starts at 75), which the
        /// intro animation unwinds.
        /// </summary>
        private void PrepareItemsForAnimation()
        {
            foreach (object obj in scatter.Items)
            {
                TileItem wItem = null;
                // A scatter item that is not a `TileItem` fails the cast, is reported and is
                // skipped.
                try
                {
                    wItem = (TileItem)obj;
                }
                catch (Exception err)
                {
                    Obraro.BugReporter.ReportBug(846, err);
                }
                if (wItem != null)
                {
                    if (wItem.Name != "ToetsItem" && wItem.Name != "rect")
                    {
                        wItem.isItemOpen = false;
                        wItem.MediaLoaded = false;
                        wItem.Opacity = 0;
                        int ic = (wItem.ID - 1) % spotNum;
                        int ix = ic % xNum;
                        int iy = ic / xNum;
                        wItem.newOr = wItem.FixedRotation;
                        if (wItem.newOr < 0)
                        {
                            wItem.newOr = 90 * randGen.Next(-1, 2);
                        }
                        if (config.AllVertical || !config.RotateItem) wItem.newOr = 0;
                        wItem.Orientation = wItem.ID * 15;
                        if (largeTiles.Count > 0)
                        {
                            for (int ll = 0; ll < largeTiles.Count; ll++)
                            {
                                // Hides the three neighbours a large tile covers: the next ID, the
                                // one a row below and the diagonal one.
                                if (wItem.ID == largeTiles[ll] + 1 || wItem.ID == largeTiles[ll] + xNum ||
                                    wItem.ID == largeTiles[ll] + xNum + 1)
                                {
                                    wItem.Visibility = Visibility.Hidden;
                                }
                            }
                        }
                        wItem.MinWidth = tileSize - 16;
                        wItem.MinHeight = tileSize - 16;

                    }
                }
            }
        }

        #endregion
        #region - 5T.20 - StartAnimation

        /// <summary>
        /// Each grid tile flies from the screen centre to its target while turning and fading in
        /// over 2.5 s. The animations use `FillBehavior.Stop`, so they drop their values on
        /// completion and the final state is written as local values in the handler.
        /// </summary>
        private void StartAnimation()
        {
            for (int tt = 0; tt < spotNum; tt++) //spotNum <= xNum * yNum
            {
                TileItem wItem = tileList[tt];

                PointAnimation posAniSide = new PointAnimation();
                Point endPoint = new Point(tileList[tt].TarX, tileList[tt].TarY);

                posAniSide.FillBehavior = FillBehavior.Stop;
                posAniSide.From = screenCenter;
                posAniSide.To = endPoint;
                posAniSide.Duration = new Duration(TimeSpan.FromSeconds(2.5));

                DoubleAnimation rotAni = new DoubleAnimation();
                rotAni.FillBehavior = FillBehavior.Stop;
                rotAni.To = tileList[tt].newOr;
                rotAni.Duration = new Duration(TimeSpan.FromSeconds(2.5));

                DoubleAnimation opAni = new DoubleAnimation();
                opAni.FillBehavior = FillBehavior.Stop;
                opAni.From = 0;
                opAni.To = 1;
                opAni.Duration = new Duration(TimeSpan.FromSeconds(2.5));

                // Only the rotation's completion is hooked; all three animations last 2.5 s, so it
                // stands for the whole group.
                rotAni.Completed += (s, ee) =>
                {
                    wItem.Orientation = wItem.newOr;
                    wItem.Center = endPoint;
                    wItem.Opacity = 1;
                    if (config.IsFlip && !wItem.NoFlip)
                    {
                        int ii = wItem.ID - 1;
                        // Puts the flip-side tile of the same position (index + spotNum) exactly
                        // under the front tile.
                        tileList[ii + spotNum].Orientation = wItem.newOr;
                        tileList[ii + spotNum].Center = endPoint;
                    }
                    // The tile holding ID spotNum triggers `FinalizeStartup` once for the whole
                    // grid.
                    if (wItem.ID == spotNum)
                        FinalizeStartup();
                };
                wItem.BeginAnimation(ScatterViewItem.OrientationProperty, rotAni);
                wItem.BeginAnimation(ScatterViewItem.CenterProperty, posAniSide);
                wItem.BeginAnimation(UIElement.OpacityProperty, opAni);
            }

        }
        #endregion
        #region - 5T.20.2 - SkipAnimation

        /// <summary>
        /// Places tiles at once and only animates opacity: a 2.5 s fade-in normally, or a 0.5 s
        /// fade-out to 0 in scroll mode, where tiles are shown as snapshots in the list instead.
        /// </summary>
        private void SkipAnimation()
        {
            for (int tt = 0; tt < spotNum; tt++) //spotNum <= xNum * yNum
            {
                TileItem wItem = tileList[tt];

                tileList[tt].Center = new Point(tileList[tt].TarX, tileList[tt].TarY);
                tileList[tt].Orientation = tileList[tt].newOr;
                if (config.IsFlip && !wItem.NoFlip)
                {
                    tileList[tt + spotNum].Center = new Point(tileList[tt].TarX, tileList[tt].TarY);
                    tileList[tt + spotNum].Orientation = tileList[tt].newOr;
                }

                DoubleAnimation opAni = new DoubleAnimation();
                opAni.FillBehavior = FillBehavior.Stop;
                opAni.From = 0;
                opAni.To = 1;
                opAni.Duration = new Duration(TimeSpan.FromSeconds(2.5));
                if (config.OpenFromScroll)
                {
                    opAni.To = 0;
                    opAni.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                }
                opAni.Completed += (s, ee) =>
                {
                    if (config.OpenFromScroll)
                    {
                        wItem.Opacity = 0;
                    }
                    else wItem.Opacity = 1;
                    if (wItem.ID == spotNum)
                        FinalizeStartup();
                };
                wItem.BeginAnimation(UIElement.OpacityProperty, opAni);
            }
        }
        #endregion
        #region - 5T.22 -  LoadFullImage

        /// <summary>
        /// Start of a sequential chain: loads the full image of tile `imNum` in the background with
        /// `LoadNext` as callback, or skips straight to `LoadNext` when thumbnails are not used.
        /// Videos load their still image, and a missing file is resolved by
        /// `ItemToolbox.CheckImageFilePath`.
        /// </summary>
        private void LoadFullImage()
        {
            if (imNum < tileNum)
            {
                if (ItemToolbox.hasThumbs)
                {
                    Image iTileView = tileList[imNum].TileView;
                    string imagePath = config.GetContentFilePath(imNum + 1);
                    if (config.GetItemTypeIsVideo(imNum + 1)) imagePath = config.GetStillFilePath(imNum + 1);
                    if (!System.IO.File.Exists(imagePath)) imagePath = ItemToolbox.CheckImageFilePath(imagePath);
                    BitmapLoader.Load(iTileView, new Uri(imagePath, UriKind.Absolute), LoadNext);
                }
                else
                    LoadNext();
            }
        }

        /// <summary>
        /// Copies the loaded picture into the tile's full view (and a video's still image), then
        /// advances to the next tile. After the last one, it enables hit testing on the scatter and
        /// starts the idle loop.
        /// </summary>
        private void LoadNext()
        {
            if (ItemToolbox.hasThumbs)
            {
                Image iFullView = tileList[imNum].FullView;
                Image iTileView = tileList[imNum].TileView;
                iFullView.Source = iTileView.Source;
                if (config.GetItemTypeIsVideo(imNum + 1))
                {
                    Image iBackImg = tileList[imNum].StillImage; //StillImage = BackImg
                    iBackImg.Source = iTileView.Source;
                }
            }
            // Builds each flip only after its back tile (index + spotNum) has loaded: with spotNum
            // 4 and 8 tiles, imNum 5, 6 and 7 add flips 0, 1 and 2, and the final branch adds flip
            // 3.
            if (config.IsFlip && imNum > spotNum) AddFlip(imNum - spotNum - 1);
            imNum++;
            if (imNum < tileNum)
            {
                LoadFullImage();
            }
            else
            {
                if (config.IsFlip) AddFlip(imNum - spotNum - 1);
                scatter.IsHitTestVisible = true;
                StartIdleAnimation();
            }
        }




        #endregion
        #region - 5T.23 -  FinalizeStartup

        /// <summary>
        /// Runs once after the intro. It fills the scroll list when needed and fades in the flip
        /// layer, whose completion starts the image-loading chain. It adds a rotating demo
        /// watermark in demo mode and sizes the hidden keyboard.
        /// </summary>
        private void FinalizeStartup()
        {
            if (config.OpenFromScroll)
            {
                PrepareScroll();
            }
            DoubleAnimation FadeFlip = new DoubleAnimation();
            FadeFlip.FillBehavior = FillBehavior.Stop;
            FadeFlip.From = 0;
            FadeFlip.To = 1;
            FadeFlip.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            FadeFlip.Completed += (s, ee) =>
            {
                LoadFullImage();
            };

            FlipScatter.BeginAnimation(UIElement.OpacityProperty, FadeFlip);

            if (config.IsDemo)
            {
                Image demoImg = new Image()
                {
                    Stretch = Stretch.Uniform,
                    Width = 1000,
                    Height = 250,
                    Opacity = 0.4,
                    Source = new BitmapImage(new Uri("pack://application:,,,/Resources/demo.png")),
                    RenderTransform = new RotateTransform(0, 500, 125)
                };
                MainGrid.Children.Add(demoImg);
                demoImg.IsHitTestVisible = false;

                Storyboard storyboard = new Storyboard();
                storyboard.Duration = new Duration(TimeSpan.FromSeconds(24));
                DoubleAnimation myDoubleAnimation = new DoubleAnimation
                {
                    From = 0,
                    To = 360,
                    Duration = storyboard.Duration
                };
                // Restarting on completion makes the 24-second full turn repeat for as long as the
                // program runs.
                storyboard.Completed += (s, ee) =>
                {
                    storyboard.Begin();
                };
                Storyboard.SetTarget(myDoubleAnimation, demoImg);
                Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("(UIElement.RenderTransform).(RotateTransform.Angle)"));
                storyboard.Children.Add(myDoubleAnimation);
                storyboard.Begin();
            }

            // By now the keyboard has been laid out while transparent, so its `ActualWidth` and
            // `ActualHeight` are known; it is enlarged 1.6 times and then collapsed until needed.
            VirtualKeyboardItem.Width = VirtualKeyboardItem.ActualWidth * 1.6;
            VirtualKeyboardItem.Height = VirtualKeyboardItem.ActualHeight * 1.6;
            VirtualKeyboardItem.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
        #region - 5T.24 -  GamelanEnded

        /// <summary>
        /// Stopping before playing rewinds the ambient sound to its start, so it loops.
        /// </summary>
        private void GamelanEnded(object sender, EventArgs e)
        {

            Gamelan.Stop();
            Gamelan.Play();
        }




        #endregion


        #region VideoItems

        /// <summary>
        /// Static so jukebox and tile code can pause the shared media. It acts only when the play
        /// button sits in a tile's grid. With `doClose` the tile closes first, then the play button
        /// fades in and the pause button out, or they switch at once if the tile is closing or
        /// closed.
        /// </summary>
        public static void Pause_Media(bool doClose = false)
        {
            if (oMedia != null && oMedia_PL.Parent != null)
            {
                oMedia.Pause();
                Grid ig = (Grid)oMedia_PL.Parent;
                TileItem ti = (TileItem)ig.Parent;
                if (doClose) ti.CloseItem();
                if (!ti.isClosing && ti.isItemOpen)
                    ZentaTraToolbox.FadeObj(oMedia_PL, 0, 1, 0.25);
                else oMedia_PL.Opacity = 1;
                if (!ti.isClosing && ti.isItemOpen)
                    ZentaTraToolbox.FadeObj(oMedia_PS, 1, 0, 0.25);
                else oMedia_PS.Opacity = 0;
            }
        }


        private void MediaTimer_Tick(object sender, EventArgs e)
        {
            if (mediaItem != null && config.VideoSliderVisible)
                mediaItem.UpdateSlider();
        }

        private void SLVolume1_ValueChanged(object sender, EventArgs e)
        {
            SetVolume(slVolume1.Value);
        }

        private void SLVolume2_ValueChanged(object sender, EventArgs e)
        {
            SetVolume(slVolume2.Value);
        }

        /// <summary>
        /// Values of -1 or below are ignored. The volume is stored as an integer, the ambient sound
        /// gets a quarter of `CalcVolume` and the shared media all of it, and every volume slider
        /// is set to match.
        /// </summary>
        public void SetVolume(double newVolume)
        {
            if (newVolume > -1)
            {
                config.Volume = (int)newVolume;
                Gamelan.Volume = config.CalcVolume * 0.25;
                if (oMedia != null)
                {
                    oMedia.Volume = config.CalcVolume;
                }
                // Setting the sliders raises their `ValueChanged` again, but WPF only raises it
                // when the value changes, so the repeat call sets the same value and the chain
                // stops.
                slVolume1.Value = slVolume2.Value = newVolume;
                if (slVolume != null) slVolume.Value = newVolume;
            }
        }
        #endregion

        #region Misc

        #region - 5T.25 - SetupLoadFromFolder

        /// <summary>
        /// Turns a folder of images into a grid of tiles: picks the folder, collects images, drops
        /// the background file, optionally repeats images to fill the grid, sizes the grid, orders
        /// fixed-prefix files first, shuffles the rest and creates one config tile per grid cell.
        /// Extra files beyond the grid are not used.
        /// </summary>
        private void SetupLoadFromFolder()
        {
            config.AutoGenerate = true;
            if (config.ItemCount > 0) config.DeleteItems();

            if (!System.IO.Directory.Exists(config.ContentDir) )
                config.ContentDir = GetContentDir();
            // A cancelled folder dialog leaves no folder, and a folder without images (other than
            // the background) leaves no tiles: with nothing to show, the program closes.
            if (config.ContentDir == "") CloseApp();

            // Extensions are matched by substring against this string, so ".jpg" or ".png" are
            // found in it.
            string filter = ".jpg;.png;.bmp;.jpx,.pnx";
            var files = System.IO.Directory
                        .EnumerateFiles(config.ContentDir, "*.*", System.IO.SearchOption.TopDirectoryOnly)
                        .Where(f => filter.Contains(System.IO.Path.GetExtension(f).ToLower()))
                        .ToArray();
            string backFile = config.BackgroundFilePath;
            // Bubbles the background file towards the end, one swap per step: [A, BG, C] becomes
            // [A, C, BG], and the last entry is then cut off.
            for (int ll = 0; ll < files.Length - 1; ll++)
            {
                if (files[ll] == backFile)
                {
                    files[ll] = files[ll + 1];
                    files[ll + 1] = backFile;
                }
            }
            if (files.Length > 0 && files[files.Length - 1] == backFile) Array.Resize(ref files, files.Length - 1);
            if (files.Length == 0) CloseApp();
            // Fills a grid larger than the file count: 5 files for a 4x3 grid give mult 2, so 10
            // slots get two rounds of the list and the last 2 get distinct random files. The
            // remainder is always smaller than the file count, so the distinct-pick loop can
            // finish.
            if (config.AutoFill && files.Length < xNum * yNum)
            {
                int numFiles = files.Length;
                Array.Resize(ref files, xNum * yNum);
                List<string> nuFiles = new List<string>();
                int mult = xNum * yNum / numFiles; 
                if(mult > 1)
                {
                    for( int i2=0; i2<mult;i2++)
                    {
                        for (int j2 = 0; j2 < numFiles; j2++) files[i2 * numFiles + j2] = files[j2];
                    }
                }
                for (int i2 = numFiles * mult; i2 < xNum * yNum; i2++)
                {
                    int jj = randGen.Next(numFiles);
                    while (nuFiles.Contains(files[jj])) jj = randGen.Next(numFiles); 
                    nuFiles.Add(files[jj]);
                    files[i2] = files[jj];
                }
            }
            // Recomputes the grid when the files cannot fill it or `AutoSize` is on: xNum =
            // sqrt(n) x sqrt(W/H), so 12 files at 1920x1080 give 3.46 x 1.33 = 4.6, which
            // truncates to 4, and yNum = 12 / 4 = 3.
            if (!(files.Length >= xNum * yNum && xNum * yNum != 0) || config.AutoSize)
            {
                xNum = (int)(Math.Sqrt(files.Length) * Math.Sqrt(screenWidth) / Math.Sqrt(screenHeight));
                yNum = files.Length / xNum;
                ZentaTraToolbox.GetSize();
            }

            if (config.AutoFixedPrefix != string.Empty)
                OrderPrefixes(ref files);

            ShuffleFiles(ref files);

            // Without flipping, every tile has its own grid place, so the tile and place counts
            // are equal.
            tileNum = xNum * yNum;
            spotNum = tileNum;
            for (int jj = 0; jj < tileNum; jj++)
            {

                config.CreateTile(files[jj]);
            }
            int qq = config.ItemCount;
        }

        /// <summary>
        /// Opens a folder dialog starting at the last saved folder if it still exists, else at
        /// `BaseDir`. The window drops `Topmost` so the dialog can appear above it, and sets it
        /// back to true afterwards. A chosen folder is saved to the user settings; cancelling
        /// returns "".
        /// </summary>
        private String GetContentDir()
        {
            String fldname = "";
            FolderSelect.FolderSelectDialog fsd = new FolderSelect.FolderSelectDialog();
            if (System.IO.Directory.Exists(ZentaTra.Properties.Settings.Default.AutoFolder))
                fsd.InitialDirectory = ZentaTra.Properties.Settings.Default.AutoFolder;
            else fsd.InitialDirectory = config.BaseDir;
            ZentaTraToolbox.mWindow.Topmost = false;
            fsd.Title = "Pick a folder";

            if (fsd.ShowDialog())
            {
                fldname = fsd.FileName;
                ZentaTra.Properties.Settings.Default.AutoFolder = fldname;
                ZentaTra.Properties.Settings.Default.Save();
            }
            ZentaTraToolbox.mWindow.Topmost = true;
            return fldname;
        }
        #endregion

        #region - 5T.26 - OrderPrefixes

        /// <summary>
        /// Moves files whose names start with `AutoFixedPrefix` to the front and stores their count
        /// for `ShuffleFiles`: [a, Pb, c, Pd] with prefix P becomes [Pb, a, c, Pd] and then [Pb,
        /// Pd, c, a], with count 2.
        /// </summary>
        private void OrderPrefixes(ref string[] files)
        {
            int qq = 0;
            string scName = config.AutoFixedPrefix;
            for (int ii = 0; ii < files.Length; ii++)
            {
                if (System.IO.Path.GetFileName(files[ii]).StartsWith(scName))
                {
                    if (ii > qq)
                    {
                        string ss = files[ii];
                        files[ii] = files[qq];
                        files[qq] = ss;
                    }
                    qq++;
                }
            }
            config.AutoFixedNum = qq;
        }


        #endregion
        #region - 5T.27 - ShuffleFiles

        /// <summary>
        /// Makes n x n random swaps (144 for 12 files) among indexes from `AutoFixedNum` to the
        /// end, so the prefix files keep their places at the front.
        /// </summary>
        private void ShuffleFiles( ref string[] files)
        {
            int start = config.AutoFixedNum;
            int maxInd = files.Length;
            for (int i = 0; i < files.Length * files.Length; i++)
            {
                int ii = randGen.Next(start, maxInd);
                int jj = randGen.Next(start, maxInd);
                string ss = files[ii];
                files[ii] = files[jj];
                files[jj] = ss;
            }
        }
        #endregion
        #region - 7T.6 - StartIdleAnimation

        private void StartIdleAnimation()
        {
            if (!IdleAnimationRunning)
            {
                IdleAnimationRunning = true;
                IdleAnimation();
            }
        }

        #endregion
        #region - 7T.4 - IdleAnimation

        /// <summary>
        /// One idle step. It counts towards deactivation, picks a tile, then auto-opens, flips,
        /// jumps or rotates it; with no pickable tile it pulses the logos. Each branch's completion
        /// calls `IdleAnimation` again, which keeps the loop alive, and `CheckTileStatus` ages open
        /// tiles on every step.
        /// </summary>
        private void IdleAnimation()
        {
            pButtonPressed = null;
            CheckDeactivation();
            int selNum = PickRandomTile();
            if (selNum >= 0)
            {
                if (AutoOpenCounter > 0) AutoOpenCounter++;
                oMoved = selNum;
                lstIdle.Add(selNum);
                // Remembers recent picks, capped at half the tiles; with auto-open running, also
                // at 75% of the jukebox size, so a small jukebox still has tiles left to pick.
                if (lstIdle.Count > tileList.Count / 2)
                    lstIdle.RemoveAt(0);
                if (AutoOpenCounter > 0)
                    if (lstIdle.Count > Jukebox.Count * 0.75)
                        lstIdle.RemoveAt(0);

                // With the jukebox's `AutoOpenTime` 2 and the counter reset to 1, steps alternate:
                // 2 animates, 3 exceeds 2 and opens a tile, which sets the counter to 1 again.
                if (AutoOpenCounter > config.AutoOpenTime)
                {
                    DoOpenAuto(selNum);
                }
                else
                if (config.IsFlip && flipList[selNum] != null)
                {
                    DoFlip(flipList[selNum]);
                    AnimateLogo();
                }
                else
                if (config.isJumpAnimation || config.AnimationType.ToLower() == "jump")
                {
                    DoJumpAnimation(selNum);
                }
                else
                {
                    DoRotateAnimation(selNum);
                }
            }
            else
            {
                AnimateLogo();
            }
            CheckTileStatus();
        }

        /// <summary>
        /// Records the opened tile so it is not picked again soon, opens it, resets the counter and
        /// starts the next step at once instead of waiting for an animation.
        /// </summary>
        private void DoOpenAuto(int selNum)
        {
            lstOpen.Add(selNum);
            if (lstOpen.Count > tileList.Count / 2)
                lstOpen.RemoveAt(0);
            if (AutoOpenCounter > 0)
                if (lstOpen.Count > Jukebox.Count * 0.75)
                    lstOpen.RemoveAt(0);
            tileList[selNum].OpenItem();
            AutoOpenCounter = 1;
            IdleAnimation();
        }

        /// <summary>
        /// The tile hops up and lands again on top of all others, with hit testing off. It rises
        /// 40-79 px in vertMove/100 s and drifts 20-39 px sideways, then takes 1.5 times as long to
        /// come down. The animations stop on completion, so the tile ends with its original centre
        /// and angle.
        /// </summary>
        private void DoJumpAnimation(int selNum)
        {
            double horMove = randGen.Next(20, 40);
            if (randGen.Next(0, 99) < 50) horMove = -horMove;
            double vertMove = randGen.Next(40, 80);
            double vertSpeed = vertMove / 100;

            tileList[selNum].ZIndex = tileNum + 10002;
            tileList[selNum].IsHitTestVisible = false;

            PointAnimation JumpUp = new PointAnimation();
            JumpUp.FillBehavior = FillBehavior.Stop;
            JumpUp.From = tileList[selNum].Center;
            // Fixed-angle tiles jump along their own "up" direction, turned by up to ±15 degrees:
            // FixedRotation 90 with vertMove 60 and no turn moves 60 px to the right.
            if (tileList[selNum].FixedRotation > -1)
            {
                horMove = randGen.Next(-15, 15);
                double newAngle = tileList[selNum].FixedRotation + horMove;
                double horJump1 = vertMove * Math.Sin(newAngle * Math.PI / 180);
                double vertJump1 = -vertMove * Math.Cos(newAngle * Math.PI / 180);
                JumpUp.To = new Point(tileList[selNum].Center.X + horJump1, tileList[selNum].Center.Y + vertJump1);
            }
            else
                JumpUp.To = new Point(tileList[selNum].Center.X + horMove, tileList[selNum].Center.Y - vertMove);
            JumpUp.Duration = new Duration(TimeSpan.FromSeconds(vertSpeed));
            DoubleAnimation RotateUp = new DoubleAnimation();
            RotateUp.FillBehavior = FillBehavior.Stop;
            RotateUp.From = tileList[selNum].Orientation;
            if (tileList[selNum].FixedRotation > -1)
                RotateUp.To = tileList[selNum].Orientation + horMove;
            else
                RotateUp.To = tileList[selNum].Orientation + horMove / 3;
            RotateUp.Duration = new Duration(TimeSpan.FromSeconds(vertSpeed));

            PointAnimation JumpDown = new PointAnimation();
            JumpDown.FillBehavior = FillBehavior.Stop;
            JumpDown.To = tileList[selNum].Center;
            JumpDown.From = JumpUp.To;
            JumpDown.Duration = new Duration(TimeSpan.FromSeconds(vertSpeed * 1.5));
            DoubleAnimation RotateDown = new DoubleAnimation();
            RotateDown.FillBehavior = FillBehavior.Stop;
            RotateDown.To = tileList[selNum].Orientation;
            RotateDown.From = RotateUp.To;
            RotateDown.Duration = new Duration(TimeSpan.FromSeconds(vertSpeed * 1.5));

            JumpUp.Completed += (s, ee) =>
            {
                tileList[selNum].BeginAnimation(ScatterViewItem.CenterProperty, JumpDown);
                tileList[selNum].BeginAnimation(ScatterViewItem.OrientationProperty, RotateDown);
            };

            // Only the landing ends the step: it restores z-order and hit testing and calls the
            // next idle step.
            JumpDown.Completed += (s, ee) =>
            {
                tileList[selNum].ZIndex = 1;
                tileList[selNum].IsHitTestVisible = true;
                IdleAnimation();
            };
            tileList[selNum].BeginAnimation(ScatterViewItem.CenterProperty, JumpUp);
            tileList[selNum].BeginAnimation(ScatterViewItem.OrientationProperty, RotateUp);
        }

        /// <summary>
        /// Free tiles turn ±90 degrees (±360 with `FullRotation`) and fixed-angle tiles a full
        /// turn. There is no turn when the tile opts out or the animation type is "none". The tile
        /// also glides back to its grid target in one second, so dragged tiles return.
        /// </summary>
        private void DoRotateAnimation(int selNum)
        {
            double newOr = tileList[selNum].Orientation;
            int fixRot = tileList[selNum].FixedRotation;
            if (fixRot < 0)
            {
                if (randGen.Next(0, 100) < 50) fixRot = 90;
                else fixRot = -90;
                if (config.FullRotation) fixRot *= 4;
            }
            else fixRot = 360;
            newOr += fixRot;
            if (!tileList[selNum].DoIdleAnimation || config.AnimationType.ToLower() == "none")
            {
                newOr = tileList[selNum].Orientation;
            }
            // Tiles without a fixed angle snap towards zero to a multiple of 90: a tile dragged to
            // 37 degrees plus 90 gives 127, which becomes 90.
            if (config.FixedTileRotation(tileList[selNum].ID) < 0) newOr = 90 * (int)(newOr / 90);

            tileList[selNum].ZIndex = tileNum + 2;
            tileList[selNum].IsHitTestVisible = false;

            stb = new Storyboard();
            DoubleAnimation oAni1 = new DoubleAnimation();
            oAni1.FillBehavior = FillBehavior.Stop;
            oAni1.From = tileList[selNum].Orientation;
            oAni1.To = newOr;
            oAni1.Duration = new Duration(TimeSpan.FromSeconds(1));
            if (config.FullRotation) oAni1.Duration = new Duration(TimeSpan.FromSeconds(2.5));
            stb.Children.Add(oAni1);
            Storyboard.SetTarget(oAni1, tileList[selNum]);
            Storyboard.SetTargetProperty(oAni1, new PropertyPath(ScatterViewItem.OrientationProperty));

            double tX = tileList[selNum].TarX;
            double tY = tileList[selNum].TarY;
            PointAnimation pAni1 = new PointAnimation();
            Point targetPoint = new Point(tX, tY);
            pAni1.FillBehavior = FillBehavior.Stop;
            pAni1.To = targetPoint;
            pAni1.Duration = new Duration(TimeSpan.FromSeconds(1));
            stb.Children.Add(pAni1);
            Storyboard.SetTarget(pAni1, tileList[selNum]);
            Storyboard.SetTargetProperty(pAni1, new PropertyPath(ScatterViewItem.CenterProperty));

            stb.Completed += (s, ee) =>
            {
                // The angle is stored normalised to 0-359, so -90 becomes 270.
                tileList[selNum].Orientation = (newOr + 360) % 360;
                tileList[selNum].Center = new Point(tileList[selNum].TarX, tileList[selNum].TarY);
                tileList[selNum].ZIndex = 0;
                tileList[selNum].IsHitTestVisible = true;
                IdleAnimation();
            };
            stb.Begin(this);
        }

        /// <summary>
        /// Per idle step, fades dimmed tiles back up by (1 - OpacityOnClose) / ResetOpacityOnClose:
        /// 0.4 and 6 give +0.1, back to full in six steps. A tile playing media keeps a full
        /// countdown. Other tiles count down when not held, and an open tile closes when its count
        /// is exactly zero.
        /// </summary>
        private void CheckTileStatus()
        {
            for (int tt = 0; tt < tileNum; tt++)
            {
                if (config.ResetOpacityOnClose > 0)
                    if (tileList[tt].Opacity < 1)
                    {
                        tileList[tt].Opacity += (1 - config.OpacityOnClose) / config.ResetOpacityOnClose;
                    }
                if (tileList[tt].ID == oPlaying && oMedia_PS.Visibility == System.Windows.Visibility.Visible)
                {
                    tileList[tt].cCount = openTime;
                }
                else
                {
                    if (!tileList[tt].AreAnyTouchesCaptured)
                    {
                        tileList[tt].cCount -= 1;
                    }
                    if (tileList[tt].isItemOpen && tileList[tt].cCount == 0)
                    {
                        tileList[tt].CloseItem();
                    }
                }
            }
        }

        /// <summary>
        /// The limit is counted in idle steps, not seconds; each press resets the count in the
        /// preview handlers.
        /// </summary>
        private void CheckDeactivation()
        {
            if (deactTime > 0)
            {
                deactCounter++;
                if (deactCounter >= deactTime)
                {
                    ZentaTraToolbox.mWindow.Close();
                }
            }
        }

        private int PickRandomTile()
        {
            int selNum = randGen.Next(0, spotNum);
            int bc = 0;
            // Jukebox branch. It draws a jukebox tile (numbers from 1, so minus one), never draws the same one twice
            // in a row (unless it holds one tile), and skips open, just-moved, last-idled, recently
            // opened, non-animating and hidden tiles. After 1000 draws it gives up.
            if (JukeboxRunning)
            {
                selNum = Jukebox[randGen.Next(0, Jukebox.Count)] - 1;
                bool doLoop = false;
                int oom = -1;
                while (!doLoop)
                {
                    selNum = Jukebox[randGen.Next(0, Jukebox.Count)] - 1;
                    while (selNum == oom && Jukebox.Count > 1) selNum = Jukebox[randGen.Next(0, Jukebox.Count)] - 1;
                    oom = selNum;
                    doLoop = true;
                    bc++;
                    if (bc > 1000) oMoved = -1;
                    if (tileList[selNum].isItemOpen) doLoop = false;
                    else if (selNum == oMoved) doLoop = false;
                    else if (lstIdle.Count > 0 && lstIdle[lstIdle.Count - 1] == selNum) doLoop = false;
                    else if (lstOpen.Contains(selNum)) doLoop = false;
                    else if (!tileList[selNum].DoIdleAnimation) doLoop = false;
                    else if (tileList[selNum].Visibility != System.Windows.Visibility.Visible) doLoop = false;
                    if (bc > 1000) doLoop = true;
                }
            }
            else
            {
                // Outside jukebox mode, redraws while the tile is open, just moved, recently
                // idled, recently opened or not animating. After 1000 draws it clears `oMoved`,
                // drops the oldest recent pick and sets the counter back to 900, allowing 100 more
                // draws per dropped entry. When no entries are left it gives up.
                while (tileList[selNum].isItemOpen || selNum == oMoved || lstIdle.Contains(selNum) ||
                       lstOpen.Contains(selNum) || !tileList[selNum].DoIdleAnimation)
                {
                    if (bc > 1000) break;
                    selNum = randGen.Next(0, spotNum);
                    bc++;
                    if (bc > 1000) oMoved = -1;
                    if (bc > 1000 && lstIdle.Count > 0)
                    {
                        lstIdle.RemoveAt(0);
                        bc = 900;
                    }
                }
            }
            // Returning -1 while the scatter is not fully shown, or after giving up, makes
            // `IdleAnimation` pulse the logos instead.
            if (MainScatter.Opacity < 1) selNum = -1;
            if (bc > 1000) selNum = -1;
            return selNum;
        }

        /// <summary>
        /// Swings the logo layer between `LogoOpacity` and three quarters of it over one second,
        /// choosing the direction by the midpoint: with 0.8, a layer at 0.8 goes to 0.6 and one at
        /// 0.6 goes back to 0.8. `HoldEnd` keeps the reached value for the next comparison, and
        /// completion runs the next idle step.
        /// </summary>
        private void AnimateLogo()
        {
            //logo's transparant maken
            Storyboard stb1 = new Storyboard();
            DoubleAnimation oAni1 = new DoubleAnimation();
            oAni1.FillBehavior = FillBehavior.HoldEnd;
            if (grdLogos.Opacity < config.LogoOpacity * 0.875)
            {
                oAni1.To = (config.LogoOpacity);
            }
            else
            {
                oAni1.To = config.LogoOpacity * 0.75;
            }
            oAni1.Duration = new Duration(TimeSpan.FromSeconds(1.0));
            stb1.Children.Add(oAni1);
            Storyboard.SetTarget(oAni1, grdLogos);
            Storyboard.SetTargetProperty(oAni1, new PropertyPath(UIElement.OpacityProperty));
            stb1.Completed += (s, ee) =>
            {
                IdleAnimation();
            };
            stb1.Begin(this);
        }

        #endregion
        #endregion

        #region Jukebox region

        /// <summary>
        /// IDs of media tiles, counted from one; `PickRandomTile` subtracts one to index
        /// `tileList`.
        /// </summary>
        public static List<int> Jukebox;
        /// <summary>
        /// Static copies of the jukebox images so the static `RotateStopButtons` can reach them.
        /// </summary>
        private static Image _imgPlay1, _imgPause1, _imgPlay2, _imgPause2;
        /// <summary>
        /// Settings saved by `StartJukebox` and put back by `StopJukebox`.
        /// </summary>
        private static bool MemIsVertical;
        private static string MemOpenOptions;
        private static string MemAnimationType;

        private void InitJukebox()
        {
            Jukebox = new List<int>();
            _imgPlay1 = ImgPlay1;
            _imgPause1 = ImgPause1;
            _imgPlay2 = ImgPlay2;
            _imgPause2 = ImgPause2;
            if (config.IsVertical)
                ImgPlay2.Visibility = ImgPause2.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The play and pause images cross-fade, so only the one above half opacity, the visible
        /// one, responds.
        /// </summary>
        private void JukeboxPlay_TouchDown(object sender, TouchEventArgs e)
        {
            Image imgj = (Image)e.Source;
            if (imgj.Opacity > 0.5) StartJukebox();
        }

        private void JukeboxPlay_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image imgj = (Image)e.Source;
            if (imgj.Opacity > 0.5) StartJukebox();
        }

        private void JukeboxPause_TouchDown(object sender, TouchEventArgs e)
        {
            Image imgj = (Image)e.Source;
            if (imgj.Opacity > 0.5)
            {
                Pause_Media(true);
                StopJukebox();
            }
        }

        private void JukeboxPause_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image imgj = (Image)e.Source;
            if (imgj.Opacity > 0.5)
            {
                Pause_Media(true);
                StopJukebox();
            }
        }

        /// <summary>
        /// Flags for the Win32 `SetThreadExecutionState` call: continuous plus display-required
        /// keeps the display on until a call with continuous alone clears it.
        /// </summary>
        public enum EXECUTION_STATE : uint
        {
            ES_AWAYMODE_REQUIRED = 0x00000040,
            ES_CONTINUOUS = 0x80000000,
            ES_DISPLAY_REQUIRED = 0x00000002
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

        /// <summary>
        /// Closes all open tiles, keeps the display awake and switches to a one-tile, upright,
        /// presentation-style mode without idle turns, saving the previous settings. Setting the
        /// counter to `AutoOpenTime` (2) means the very next idle step exceeds it and opens a tile.
        /// </summary>
        private void StartJukebox()
        {
            if (!JukeboxRunning)
            {
                foreach (TileItem ti in tileList)
                {
                    if (ti.isItemOpen) ti.CloseItem();
                }
                //Windows will not enter sleep mode
                SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_DISPLAY_REQUIRED);
                JukeboxRunning = true;
                config.AutoOpenTime = 2;
                config.SingleTile = true;
                MemIsVertical = config.IsVertical;
                MemOpenOptions = config.OpenOptions;
                MemAnimationType = config.AnimationType;
                config.IsVertical = true;
                config.OpenOptions = "Presentation";
                config.AnimationType = "None";
                AutoOpenCounter = config.AutoOpenTime;
                RotateStartButtons();
            }
        }

        /// <summary>
        /// One shared transform spins both play images a full turn in two seconds, then the play
        /// images fade out and the pause images in. The pivot from `ImgPlay1` also fits `ImgPlay2`
        /// because `SetupJukeBox` gave both the same size.
        /// </summary>
        private void RotateStartButtons()
        {
            RotateTransform rta = new RotateTransform()
            {
                CenterX = ImgPlay1.ActualWidth / 2,
                CenterY = ImgPlay1.ActualHeight / 2,
            };
            ImgPlay1.RenderTransform = rta;
            ImgPlay2.RenderTransform = rta;
            DoubleAnimation rotAni = new DoubleAnimation
            {
                From = 0,
                To = 360,
                Duration = new Duration(TimeSpan.FromSeconds(2))
            };
            rotAni.Completed += (a, b) =>
            {
                int showDef = 1;
                ZentaTraToolbox.FadeObj(ImgPlay1, showDef, 0, 0.25);
                ZentaTraToolbox.FadeObj(ImgPause1, 0, showDef, 0.25);
                ZentaTraToolbox.FadeObj(ImgPlay2, showDef, 0, 0.25);
                ZentaTraToolbox.FadeObj(ImgPause2, 0, showDef, 0.25);
            };
            rta.BeginAnimation(RotateTransform.AngleProperty, rotAni);
        }
        /// <summary>
        /// Static so other classes can stop the jukebox. It restores the saved settings and power
        /// state at once, but `JukeboxRunning` stays true until the stop animation ends, so
        /// `PickRandomTile` keeps its jukebox branch for that second.
        /// </summary>
        public static void StopJukebox()
        {
            if (JukeboxRunning && !JukeboxStopping)
            {
                //Restore windows power savings
                SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
                JukeboxStopping = true;
                config.AutoOpenTime = 0;
                config.SingleTile = false;
                config.IsVertical = MemIsVertical;
                config.OpenOptions = MemOpenOptions;
                config.AnimationType = MemAnimationType;
                AutoOpenCounter = 0;
                RotateStopButtons();
            }
        }

        /// <summary>
        /// A quarter turn of both pause images in one second, then the play images return and both
        /// jukebox flags clear.
        /// </summary>
        private static void RotateStopButtons()
        {
            RotateTransform rtb = new RotateTransform()
            {
                CenterX = _imgPause1.ActualWidth / 2,
                CenterY = _imgPause1.ActualHeight / 2,
            };
            _imgPause1.RenderTransform = rtb;
            _imgPause2.RenderTransform = rtb;
            DoubleAnimation rotTim = new DoubleAnimation
            {
                From = 0,
                To = 90,
                Duration = new Duration(TimeSpan.FromSeconds(1))
            };
            rotTim.Completed += (a, b) =>
            {
                int showDef = 1;
                ZentaTraToolbox.FadeObj(_imgPlay1, 0, showDef, 0.25);
                ZentaTraToolbox.FadeObj(_imgPause1, showDef, 0, 0.25);
                ZentaTraToolbox.FadeObj(_imgPlay2, 0, showDef, 0.25);
                ZentaTraToolbox.FadeObj(_imgPause2, showDef, 0, 0.25);
                JukeboxRunning = false;
                JukeboxStopping = false;
            };
            rtb.BeginAnimation(RotateTransform.AngleProperty, rotTim);
        }
        #endregion

        #region Speed

        private void SpeedDown_TouchDown(object sender, TouchEventArgs e)
        {
            Image imgd = (Image)e.Source;
            if (imgd.Opacity > 0.5) SpeedDown();
        }

        private void SpeedDownPlay_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image imgd = (Image)e.Source;
            if (imgd.Opacity > 0.5) SpeedDown();
        }

        private void SpeedUp_TouchDown(object sender, TouchEventArgs e)
        {
            Image imgu = (Image)e.Source;
            if (imgu.Opacity > 0.5) SpeedUp();
        }

        private void SpeedUp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image imgu = (Image)e.Source;
            if (imgu.Opacity > 0.5) SpeedUp();
        }

        /// <summary>
        /// Shows the slow-down button in place of the speed-up button and sets the speed to the
        /// configured ratio if it is above 1, else to 1: ratio 1.5 gives 1.5 and ratio 0.75 gives
        /// 1.
        /// </summary>
        private void SpeedUp()
        {
            double opa = config.ButtonOpacity;
            ZentaTraToolbox.FadeObj(ImgSpeedUp1, opa, 0, 0.25);
            ZentaTraToolbox.FadeObj(ImgSpeedDown1, 0, opa, 0.25);
            ZentaTraToolbox.FadeObj(ImgSpeedUp2, opa, 0, 0.25);
            ZentaTraToolbox.FadeObj(ImgSpeedDown2, 0, opa, 0.25);
            speedRatio = Math.Max(1, config.SpeedRatio);
            if (oMedia != null) oMedia.SpeedRatio = speedRatio;
        }

        /// <summary>
        /// The mirror of `SpeedUp`: `Min(1, ratio)` gives 0.75 for a ratio of 0.75 and 1 for 1.5,
        /// so the two buttons switch between normal speed and the configured ratio.
        /// </summary>
        private void SpeedDown()
        {
            double opa = config.ButtonOpacity;
            ZentaTraToolbox.FadeObj(ImgSpeedDown1, opa, 0, 0.25);
            ZentaTraToolbox.FadeObj(ImgSpeedUp1, 0, opa, 0.25);
            ZentaTraToolbox.FadeObj(ImgSpeedDown2, opa, 0, 0.25);
            ZentaTraToolbox.FadeObj(ImgSpeedUp2, 0, opa, 0.25);
            speedRatio = Math.Min(1, config.SpeedRatio);
            if (oMedia != null) oMedia.SpeedRatio = speedRatio;
        }
        #endregion

        #region Tile layout

        /// <summary>
        /// Makes every tile 8 px smaller than its cell. A large tile spans two cells plus one gap.
        /// In rotate mode it uses the smaller gap for both sides so it stays square when turned:
        /// tileSize 200 with gaps 10 and 20 gives 402x402, otherwise 402x412.
        /// </summary>
        public void CalculateTileSizes()
        {
            foreach (object obj in scatter.Items)
            {
                TileItem wItem = GetItem(obj);
                if (wItem != null)
                {
                    wItem.Width = tileSize - 8;
                    wItem.Height = tileSize - 8;
                    wItem.Center = wItem.ActualCenter;
                    if (largeTiles.Count > 0)
                    {
                        for (int ll = 0; ll < largeTiles.Count; ll++)
                        {
                            if (wItem.ID == largeTiles[ll])
                            {
                                if (config.AnimationType.ToLower() == "rotate")
                                {
                                    wItem.Width = tileSize * 2 - 8 + Math.Min(config.HorSpacing, config.VertSpacing);
                                    wItem.Height = tileSize * 2 - 8 + Math.Min(config.HorSpacing, config.VertSpacing);
                                }
                                else
                                {
                                    wItem.Width = tileSize * 2 - 8 + config.HorSpacing;
                                    wItem.Height = tileSize * 2 - 8 + config.VertSpacing;
                                }
                            }
                            if (wItem.ID == largeTiles[ll] + 1 || wItem.ID == largeTiles[ll] + xNum ||
                                wItem.ID == largeTiles[ll] + xNum + 1)
                            {
                                wItem.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Centres the grid on screen and shifts it by the side margins. At 1920 wide with tileSize
        /// 200, 8 columns and gap 10, the left margin is (1920 - 1600 - 70) / 2 = 125, so column 0
        /// centres at 225 and column 1 at 435. (ID-1) % spotNum gives a back tile the place of its
        /// front tile.
        /// </summary>
        public void CalculateTilePositions()
        {
            int hs = config.HorSpacing;
            int vs = config.VertSpacing;
            double margLeft = (screenWidth - tileSize * xNum - hs * (xNum - 1)) / 2;
            double margTop = (screenHeight - tileSize * yNum - vs * (yNum - 1)) / 2;
            margLeft += config.MarginLeft - config.MarginRight;
            margTop += config.MarginTop - config.MarginBottom;
            foreach (object obj in scatter.Items)
            {
                TileItem wItem = GetItem(obj);
                if (wItem != null)
                {
                    wItem.MinWidth = tileSize - 16;
                    wItem.MinHeight = tileSize - 16;
                    int ic = (wItem.ID - 1) % spotNum;
                    int ix = ic % xNum;
                    int iy = ic / xNum;
                    wItem.TarX = margLeft + (ix + 0.5) * tileSize + ix * hs;
                    wItem.TarY = margTop + (iy + 0.5) * tileSize + iy * vs;
                    // A large tile's centre moves half a cell and half a gap right and down, to
                    // the middle of its two by two block.
                    if (largeTiles.Contains(wItem.ID))
                    {
                        wItem.TarX += tileSize / 2 + hs / 2;
                        wItem.TarY += tileSize / 2 + vs / 2;
                    }
                }
                // In scroll mode every tile starts horizontally centred, 200 px above the screen,
                // at mid-height or 200 px below it, depending on the scroll position.
                if (config.OpenFromScroll)
                {
                    wItem.TarX = screenWidth / 2;
                    if (config.ScrollPosition == "Top") wItem.TarY = -200;
                    else if (config.ScrollPosition == "Center") wItem.TarY = screenHeight / 2;
                    else wItem.TarY = screenHeight + 200;
                }
            }
        }

        /// <summary>
        /// Makes spotNum² random attempts to swap two grid tiles' targets and IDs. It skips the
        /// demo positions, the cells of any large-tile block and positions config marks as fixed.
        /// Swapping IDs keeps ID and place in step, so a later `CalculateTilePositions` rebuilds
        /// the shuffled layout.
        /// </summary>
        public void SwapTiles()
        {
            if (config.StartRandom)
            {
                int ss1 = 0;
                int ss2 = 0;
                double temp = 0;
                for (int tt = 0; tt < spotNum * spotNum; tt++)
                {
                    ss1 = randGen.Next(0, spotNum);
                    ss2 = randGen.Next(0, spotNum);
                    bool doSwap = true;
                    if (demoVersion)
                    {
                        if (ss1 == 0 || ss1 == 7 || ss1 == 40 || ss1 == 47) doSwap = false;
                        if (ss2 == 0 || ss2 == 7 || ss2 == 40 || ss2 == 47) doSwap = false;
                    }
                    if (largeTiles.Count > 0)
                    {
                        for (int ll = 0; ll < largeTiles.Count; ll++)
                        {
                            int lt = largeTiles[ll];
                            if (ss1 == lt || ss1 == lt + 1 || ss1 == lt + xNum || ss1 == lt + xNum + 1) doSwap = false;
                            if (ss2 == lt || ss2 == lt + 1 || ss2 == lt + xNum || ss2 == lt + xNum + 1) doSwap = false;
                        }
                    }
                    if (config.FixPos(ss1 + 1)) doSwap = false;
                    if (config.FixPos(ss2 + 1)) doSwap = false;
                    if (doSwap)
                    {
                        temp = tileList[ss1].TarX;
                        tileList[ss1].TarX = tileList[ss2].TarX;
                        tileList[ss2].TarX = temp;
                        temp = tileList[ss1].TarY;
                        tileList[ss1].TarY = tileList[ss2].TarY;
                        tileList[ss2].TarY = temp;
                        int tempID = tileList[ss1].ID;
                        tileList[ss1].ID = tileList[ss2].ID;
                        tileList[ss2].ID = tempID;
                        // Back tiles swap places along with their fronts so each stays under its
                        // front tile.
                        if (config.IsFlip)
                        {
                            temp = tileList[ss1 + spotNum].TarX;
                            tileList[ss1 + spotNum].TarX = tileList[ss2 + spotNum].TarX;
                            tileList[ss2 + spotNum].TarX = temp;
                            temp = tileList[ss1 + spotNum].TarY;
                            tileList[ss1 + spotNum].TarY = tileList[ss2 + spotNum].TarY;
                            tileList[ss2 + spotNum].TarY = temp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the pixel size of the monitor holding the window (flag 2 asks for the nearest
        /// monitor) and divides by the DPI scale to get device-independent units: 2560x1440 at
        /// scale 1.5 gives about 1706.7 x 960. If no monitor handle is returned, the screen sizes
        /// keep their previous values.
        /// </summary>
        private void getScreenSize()
        {
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(ZentaTraToolbox.mWindow).EnsureHandle();
            IntPtr hMonitor = NativeMethods.MonitorFromWindow(hWnd, 2);
            if (hMonitor != IntPtr.Zero)
            {
                NativeMethods.NativeMonitorInfo monitorInfo = new NativeMethods.NativeMonitorInfo();
                NativeMethods.GetMonitorInfo(hMonitor, monitorInfo);
                int monWidth = monitorInfo.Monitor.Right - monitorInfo.Monitor.Left;
                int monHeight = monitorInfo.Monitor.Bottom - monitorInfo.Monitor.Top;
                this.Width = monWidth;
                this.Height = monHeight;
                PresentationSource ps = PresentationSource.FromVisual(ZentaTraToolbox.mWindow);
                Matrix m = ps.CompositionTarget.TransformToDevice;
                double dpiX = m.M11;
                double dpiY = m.M22;
                screenWidth = monWidth / dpiX;
                screenHeight = monHeight / dpiY;
                this.Width = screenWidth;
                this.Height = screenHeight;
                MainGrid.Width = screenWidth;
                MainGrid.Height = screenHeight;
                ScreenSize = new Point(screenWidth, screenHeight);
            }
        }

        /// <summary>
        /// Waits until the dispatcher has processed everything down to `ContextIdle` priority by
        /// invoking an empty action. It then briefly adds an activated scatter item, gives it mouse
        /// capture and removes it again.
        /// </summary>
        private void ActivateControl()
        {
            this.Dispatcher.Invoke(new Action(() => { }), DispatcherPriority.ContextIdle);
            ScatterViewItem misanor = new ScatterViewItem();
            scatter.Items.Add(misanor);
            misanor.IsContainerActive = true;
            Mouse.Capture(misanor);
            scatter.Items.Remove(misanor);
        }

        /// <summary>
        /// Only while auto-open is active: setting the counter to 1 makes a full `AutoOpenTime` of
        /// idle steps pass before the next automatic open.
        /// </summary>
        private void ResetAutoOpenCounter()
        {
            if (AutoOpenCounter > 0) AutoOpenCounter = 1;
        }

        #endregion

        #region config editor

        private SurfaceScrollViewer sV;
        private StackPanel sP;
        private SurfaceButton btnSave;
        private SurfaceSlider slMargin;
        private SurfaceSlider slHorSpace;
        private SurfaceSlider slVertSpace;
        private SurfaceSlider slTileSize;
        private SurfaceSlider slButtonSize;
        private SurfaceSlider slFontSize;
        private SurfaceSlider slOpenTime;
        private SurfaceSlider slVolume;
        private SurfaceSlider slCloseButtonSize;

        /// <summary>
        /// Builds the editor panel: a Close button, a Save button that stays disabled until
        /// something changes, a version label, and a scrolling stack of rows. Each row has a value
        /// label, a grey explanation and a `ConfigSlider` given its range, start value and the
        /// stack panel.
        /// </summary>
        private void createConfigEdit()
        {
            SurfaceButton sb = makeButton("Close");
            grdConfigEdit.Children.Add(sb);
            sb.HorizontalAlignment = HorizontalAlignment.Left;
            sb.VerticalAlignment = VerticalAlignment.Bottom;
            sb.Margin = new Thickness(16);
            sb.Click += btnClose_Click;

            btnSave = makeButton("Save");
            grdConfigEdit.Children.Add(btnSave);
            btnSave.HorizontalAlignment = HorizontalAlignment.Right;
            btnSave.VerticalAlignment = VerticalAlignment.Bottom;
            btnSave.Margin = new Thickness(16);
            btnSave.Click += btnSave_Click;
            btnSave.IsEnabled = false;

            Label lb = new Label();
            grdConfigEdit.Children.Add(lb);
            lb.HorizontalAlignment = HorizontalAlignment.Center;
            lb.VerticalAlignment = VerticalAlignment.Bottom;
            lb.FontSize = 12;
            lb.Content = copy + " - " + ver;

            sV = new SurfaceScrollViewer();
            grdConfigEdit.Children.Add(sV);
            sV.Margin = new Thickness(16,16,16,80);
            sP = new StackPanel();
            sV.Content = sP;

            Grid gr1 = makeGrid();
            TextBlock txb1 = makeTextBlock("", gr1);
            TextBlock txd1 = makeExpTextBlock("Margin between tiles and screen edge", gr1);
            slMargin = new ConfigSlider("Margin: ", txb1, 0, 200, config.Margin, sP);
            slMargin.ValueChanged += slSpace_ValueChanged;

            Grid gr2 = makeGrid();
            TextBlock txb2 = makeTextBlock("", gr2);
            TextBlock txd2 = makeExpTextBlock("Space between columns of tiles", gr2);
            slHorSpace = new ConfigSlider("Horizontal Spacing: ", txb2, 0, 100, config.HorSpacing, sP);
            slHorSpace.ValueChanged += slSpace_ValueChanged;

            Grid gr3 = makeGrid();
            TextBlock txb3 = makeTextBlock("", gr3);
            TextBlock txd3 = makeExpTextBlock("Space between rows of tiles", gr3);
            slVertSpace = new ConfigSlider("Vertical Spacing: ", txb3, 0, 100, config.VertSpacing, sP);
            slVertSpace.ValueChanged += slSpace_ValueChanged;

            Grid gr4 = makeGrid();
            TextBlock txb4 = makeTextBlock("", gr4);
            TextBlock txd4 = makeExpTextBlock("Size of tiles, influenced by spacing", gr4);
            // The tile-size slider runs from 80 up to the current tile size, so tiles can only
            // shrink until a spacing change raises the maximum in `slSpace_ValueChanged`.
            slTileSize = new ConfigSlider("TileSize: ", txb4, 80, (int)tileSize, (int)tileSize, sP);
            slTileSize.ValueChanged += slTileSize_ValueChanged;

            Grid gr5 = makeGrid();
            TextBlock txb5 = makeTextBlock("Button style:", gr5);
            TextBlock txd5 = makeExpTextBlock("Choose a look for the buttons", gr5);

            // Each radio button starts checked when it matches the current style suffix; the
            // handlers are attached after `IsChecked` is set, so building the panel raises no
            // change.
            SurfaceRadioButton bs1 = makeRadioButton("Default (new)", "buttonstyle", config.ButtonStyle == "");
            sP.Children.Add(bs1);
            bs1.Checked += rbStyle_Checked;

            SurfaceRadioButton bs2 = makeRadioButton("Default (old)", "buttonstyle", config.ButtonStyle == "_Old");
            sP.Children.Add(bs2);
            bs2.Checked += rbStyle_Checked;

            SurfaceRadioButton bs3 = makeRadioButton("White", "buttonstyle", config.ButtonStyle == "_White");
            sP.Children.Add(bs3);
            bs3.Checked += rbStyle_Checked;

            SurfaceRadioButton bs4 = makeRadioButton("Red", "buttonstyle", config.ButtonStyle == "_Red");
            sP.Children.Add(bs4);
            bs4.Checked += rbStyle_Checked; 

            Grid gr6 = makeGrid();
            TextBlock txb6 = makeTextBlock("", gr6);
            TextBlock txd6 = makeExpTextBlock("Size of buttons on tiles", gr6);
            slButtonSize = new ConfigSlider("ButtonSize: ", txb6, 24, 96, config.TileButtonSize, sP);
            slButtonSize.ValueChanged += slButtonSize_ValueChanged;

            Grid gr7 = makeGrid();
            TextBlock txb7 = makeTextBlock("", gr7);
            TextBlock txd7 = makeExpTextBlock("Size of text on tiles", gr7);
            slFontSize = new ConfigSlider("FontSize: ", txb7, 4, 96, (int)config.FontSize, sP);
            slFontSize.ValueChanged += slFontSize_ValueChanged;

            Grid gr8 = new Grid();
            sP.Children.Add(gr8);
            TextBlock txb8 = makeTextBlock("", gr8);
            TextBlock txd8 = makeExpTextBlock("Time a tile will stay open if untouched", gr8);
            // Checking and unchecking both go to `CbOpenTime_Checked`, which reads the box's state
            // to pick unlimited or slider time.
            SurfaceCheckBox cbOpenTime = makeCheckBox("");
            gr8.Children.Add(cbOpenTime);
            cbOpenTime.Margin = new Thickness(200, 12, 8,8);
            cbOpenTime.Checked += CbOpenTime_Checked;

            TextBlock tbOpenTime = makeTextBlock("∞",gr8);
            tbOpenTime.Margin = new Thickness(224, -6,0,6);
            tbOpenTime.FontSize = 40;
            cbOpenTime.Unchecked += CbOpenTime_Checked;
            slOpenTime = new ConfigSlider("OpenTime: ", txb8, 30, 300, config.OpenTime, sP);
            slOpenTime.ValueChanged += slOpenTime_ValueChanged;

            Grid gr9 = makeGrid();
            TextBlock txb9 = makeTextBlock("", gr9);
            TextBlock txd9 = makeExpTextBlock("Volume of media", gr9);
            slVolume = new ConfigSlider("Volume: ", txb9, 0, 100, config.Volume, sP);
            slVolume.ValueChanged += slVolume_ValueChanged;

            Grid gr10 = makeGrid();
            TextBlock txb10 = makeTextBlock("", gr10);
            TextBlock txd10 = makeExpTextBlock("Size of the close buttons O.O", gr10);
            slCloseButtonSize = new ConfigSlider("CloseButtonSize: ", txb10, 32, 120, config.CloseButtonSize, sP);
            slCloseButtonSize.ValueChanged += SlCloseButtonSize_ValueChanged;


        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            grdConfigEdit.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            config.saveXML();
            btnSave.IsEnabled = false;
        }

        private Grid makeGrid()
        {
            Grid gr = new Grid();
            sP.Children.Add(gr);
            return gr;
        }

        private TextBlock makeTextBlock(string s)
        {
            TextBlock txb = new TextBlock();
            txb.Text = s;
            txb.FontSize = 24;
            txb.Margin = new Thickness(8);
            return txb;
        }

        private TextBlock makeTextBlock(string s, Grid g)
        {
            TextBlock txb = new TextBlock();
            txb.Text = s;
            txb.FontSize = 24;
            txb.Margin = new Thickness(8);
            g.Children.Add(txb);
            return txb;
        }

        private TextBlock makeExpTextBlock(string s)
        {
            TextBlock txb = new TextBlock();
            txb.Text = s;
            txb.FontSize = 16;
            txb.Margin = new Thickness(288, 0, 0, 0);
            return txb;
        }
        private TextBlock makeExpTextBlock(string s, Grid g)
        {
            TextBlock txb = new TextBlock();
            txb.Text = s;
            txb.FontSize = 16;
            txb.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            txb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            txb.TextWrapping = System.Windows.TextWrapping.Wrap;
            txb.Foreground = new SolidColorBrush(Color.FromRgb(80, 80, 80));
            txb.Width = this.grdConfigEdit.Width - 360;
            g.Children.Add(txb);
            return txb;
        }

        private SurfaceCheckBox makeCheckBox(string s)
        {
            SurfaceCheckBox sb = new SurfaceCheckBox();
            sb.Content = s;
            sb.FontSize = 24;
            sb.Margin = new Thickness(8);
            return sb;
        }

        private SurfaceButton makeButton(string s)
        {
            SurfaceButton sb = new SurfaceButton();
            sb.Content = s;
            sb.FontSize = 24;
            return sb;
        }

        private SurfaceRadioButton makeRadioButton(string s, string g, bool chk)
        {
            SurfaceRadioButton sb = new SurfaceRadioButton();
            sb.Content = s;
            sb.GroupName = g;
            sb.IsChecked = chk;
            sb.FontSize = 24;
            sb.Margin = new Thickness(32,0,0,0);
            return sb;
        }

        /// <summary>
        /// Only works when editing is enabled in config; the panel is created on first use and
        /// merely shown afterwards.
        /// </summary>
        private void showEdit()
        {
            if (config.EditEnabled)
            {
                if (!_configEditCreated)
                {
                    createConfigEdit();
                    _configEditCreated = true;
                }
                grdConfigEdit.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Presses count up and any lift resets the count, so three fingers must be on the logos at
        /// once to open the editor.
        /// </summary>
        private void countTouches()
        {
            _logoTouchCount += 1;
            if (_logoTouchCount > 2) showEdit();
        }

        private void Logo_TouchDown(object sender, TouchEventArgs e)
        {
            countTouches();
        }
        private void Logo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Right-click opens the editor, except when touches are over the logo, so mouse events
            // produced by touch do not count.
            UIElement ue = sender as UIElement;
            if(!ue.AreAnyTouchesOver)
                if (e.RightButton == MouseButtonState.Pressed) showEdit();
        }

        private void Logo_TouchUp(object sender, TouchEventArgs e)
        {
            _logoTouchCount = 0;
        }

        private void Logo_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _logoTouchCount = 0;
        }

        /// <summary>
        /// Returns null for anything that is not a `TileItem`, after reporting the failed cast.
        /// </summary>
        private TileItem GetItem(object svItem)
        {
            TileItem ti = null;
            try
            {
                ti = (TileItem)svItem;
            }
            catch (Exception err)
            {
                Obraro.BugReporter.ReportBug(846, err);
            }
            return ti;
        }

        /// <summary>
        /// Applies the new size at once: sizes and targets are recomputed, and closed tiles jump to
        /// their new places while open tiles stay where they are.
        /// </summary>
        private void slTileSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            btnSave.IsEnabled = true;
            int hs = config.HorSpacing;
            int vs = config.VertSpacing;
            ConfigSlider SL = (ConfigSlider)e.Source;
            if (SL != null)
            {
                var tS = SL.Value;
                tileSize = tS;
                CalculateTileSizes();
                CalculateTilePositions();

                foreach (TileItem tt in scatter.Items)
                {
                    if (!tt.isItemOpen)
                    {
                        tt.Center = new Point(tt.TarX, tt.TarY);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the spacing and margin values, then sets the tile size to the largest square that
        /// fits. At 1920x1080 with no margins, gaps of 10 and an 8x4 grid: min((1920-70)/8,
        /// (1080-30)/4) = min(231.25, 262.5) = 231.25. Setting the slider value also triggers
        /// `slTileSize_ValueChanged`.
        /// </summary>
        private void slSpace_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            btnSave.IsEnabled = true;
            int hs = (int)slHorSpace.Value;
            int vs = (int)slVertSpace.Value;
            config.HorSpacing = hs;
            config.VertSpacing = vs;
            config.Margin = (int)slMargin.Value;
            double tileSizeX = screenWidth - (config.MarginLeft + config.MarginRight) - hs * (xNum - 1);
            double tileSizeY = screenHeight - (config.MarginTop + config.MarginBottom) - vs * (yNum - 1);
            slTileSize.Maximum = Math.Min(tileSizeX / xNum, tileSizeY / yNum);
            tileSize = Math.Min(tileSizeX / xNum, tileSizeY / yNum);
            slTileSize.Value = tileSize;

            CalculateTileSizes();
            CalculateTilePositions();

            foreach (TileItem tt in scatter.Items)
            {
                if (!tt.isItemOpen)
                {
                    tt.Center = new Point(tt.TarX, tt.TarY);
                }
            }
        }

        private void slVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            btnSave.IsEnabled = true;
            SetVolume(slVolume.Value);
        }

        /// <summary>
        /// Resizes the close buttons at once; this change does not enable Save.
        /// </summary>
        private void SlCloseButtonSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            config.CloseButtonSize = (int)slCloseButtonSize.Value;
            CloseButtonsLayer.Size = config.CloseButtonSize;
        }

        /// <summary>
        /// Depth-first walk of the visual tree that yields each matching element before its
        /// descendants; it is lazy, so the tree is walked only as far as the caller enumerates.
        /// </summary>
        private IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) 
            where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
 
        /// <summary>
        /// Maps the chosen label to a style suffix, resets the resource path and reloads the images
        /// of every button in both scatter views. It then reloads the jukebox and speed images.
        /// </summary>
        private void rbStyle_Checked(object sender, RoutedEventArgs e)
        {
            btnSave.IsEnabled = true;
            var src = e.Source as SurfaceRadioButton;
              if (src != null)
            {

                string nn = src.Content as string;
                if (nn == "Default (new)") config.ButtonStyle = "";
                if (nn == "Default (old)") config.ButtonStyle = "_Old";
                if (nn == "White") config.ButtonStyle = "_White";
                if (nn == "Red") config.ButtonStyle = "_Red";
            }
 
            ItemToolbox.resPath = config.ResourceType;
            
            IEnumerable<Button> btns = FindVisualChildren<Button>(scatter);
            foreach (Button bb in btns)
            {
                ItemToolbox.Button_Loaded(bb, null, false);
            }

            btns = FindVisualChildren<Button>(topscatter);
            foreach (Button bb in btns)
            {
                ItemToolbox.Button_Loaded(bb, null, false);
            }

            ItemToolbox.loadButtonImage(ImgPlay1, "bPlay");
            ItemToolbox.loadButtonImage(ImgPlay2, "bPlay");
            ItemToolbox.loadButtonImage(ImgPause1, "bPause");
            ItemToolbox.loadButtonImage(ImgPause2, "bPause");
            ItemToolbox.loadButtonImage(ImgSpeedUp1, "bSpeedUp");
            ItemToolbox.loadButtonImage(ImgSpeedUp2, "bSpeedUp");
            ItemToolbox.loadButtonImage(ImgSpeedDown1, "bSpeedDown");
            ItemToolbox.loadButtonImage(ImgSpeedDown2, "bSpeedDown");

        }

        /// <summary>
        /// Applies the new button size, scaled to the screen, to every button inside the tile
        /// scatter.
        /// </summary>
        private void slButtonSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            btnSave.IsEnabled = true;
            ConfigSlider SL = (ConfigSlider)e.Source;
            if (SL != null)
            {
                config.TileButtonSize = (int)SL.Value;
                double jj = config.TileButtonSize * ItemToolbox.scaleFactor;
                IEnumerable<Button> btns = FindVisualChildren<Button>(scatter);
                foreach (Button b in btns)
                {
                    b.Width = jj;
                    b.Height = jj;
                }
  
            }
        }

        /// <summary>
        /// Recomputes the shared text size from the new font size and applies it to every tile that
        /// has a text container.
        /// </summary>
        private void slFontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            btnSave.IsEnabled = true;
            ConfigSlider SL = (ConfigSlider)e.Source;
            if (SL != null)
            {
                config.FontSize = (int)SL.Value;
                ZentaTraToolbox.textSize = config.FontSize * ItemToolbox.scaleFactor;

                foreach (object obj in scatter.Items)
                {
                    TileItem wItem = GetItem(obj);
                    if (wItem != null)
                    {
                        if (wItem.TextContainer != null)
                        {
                            wItem.TextContainer.FontSize = ZentaTraToolbox.textSize;
                        }
                    }
                }
            }
        }

        private void slOpenTime_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            btnSave.IsEnabled = true;
            ConfigSlider SL = (ConfigSlider)e.Source;
            if (SL != null)
            {
                config.OpenTime = (int)SL.Value;
            }
        }

        /// <summary>
        /// Checked means unlimited: the slider is disabled and the open time becomes 1,000,000,000.
        /// Unchecking brings back the slider's value.
        /// </summary>
        private void CbOpenTime_Checked(object sender, RoutedEventArgs e)
        {
            SurfaceCheckBox SL = sender as SurfaceCheckBox;
            if (SL != null)
            {
                if (SL.IsChecked == true)
                {
                    slOpenTime.IsEnabled = false;
                    config.OpenTime = 1000000000;
                }
                else
                {
                    slOpenTime.IsEnabled = true;
                    config.OpenTime = (int)slOpenTime.Value;
                }
            }
        }
        #endregion


        #region Scrolling function

        /// <summary>
        /// The scroll list appears only in open-from-scroll mode; wrapping also needs its internal
        /// scroll viewer, which `SetupScroll` looks up.
        /// </summary>
        private void InitScroll()
        {
            if (config.OpenFromScroll)
            {
                lbMain.Visibility = System.Windows.Visibility.Visible;
                if (config.WrapScroll) SetupScroll();
            }
            else
            {
                lbMain.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        private double itemSize;
        /// <summary>
        /// Finds the list box's `ScrollViewer` as the child of its first template element, which
        /// may be a `Decorator` or a `Grid`, and watches its scrolling for wrap-around. It sets the
        /// vertical position and, with auto-scroll, pauses the motion while the list is pressed.
        /// </summary>
        private void SetupScroll()
        {
            lbMain.Visibility = System.Windows.Visibility.Visible;
            Decorator FirstChild = VisualTreeHelper.GetChild(lbMain, 0) as Decorator;
            if (FirstChild != null)
            {
                lbScroll = FirstChild.Child as ScrollViewer;
            }
            else
            {
                Grid FirstChild2 = VisualTreeHelper.GetChild(lbMain, 0) as Grid;
                if (FirstChild2 != null)
                {
                    lbScroll = FirstChild2.Children[0] as ScrollViewer;
                }
            }
            if (lbScroll != null)
            {
                lbScroll.ScrollChanged += LbScroll_ScrollChanged;
            }
            if (config.ScrollPosition == "Top") lbMain.VerticalAlignment = VerticalAlignment.Top;
            if (config.ScrollPosition == "Center") lbMain.VerticalAlignment = VerticalAlignment.Center;
            if (config.AutoScroll)
            {
                lbMain.PreviewTouchDown += LbMain_TouchDown;
                lbMain.PreviewTouchUp += LbMain_TouchUp;
                lbMain.PreviewMouseDown += LbMain_PreviewMouseDown;
                lbMain.PreviewMouseUp += LbMain_PreviewMouseUp;
            }
        }

        /// <summary>
        /// Each list entry is a snapshot of the tile, at least `ScrollSize` wide or 2.5 screen
        /// widths shared among all tiles: 1920 wide with 24 tiles gives 200. It is rendered at
        /// double pixel size (192 DPI) so it stays sharp.
        /// </summary>
        private void AddToListBox(TileItem wItem)
        {
            if (wItem != null)
            {
                itemSize = Math.Max(config.ScrollSize, 2.5 * screenWidth / tileList.Count);
                Image imgItem = wItem.TileView;
                wItem.Width = itemSize;
                wItem.Height = itemSize;
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)wItem.Width * 2, (int)wItem.Height * 2, 192, 192, PixelFormats.Pbgra32);
                rtb.Render((Grid)wItem.Content);
                Image imgWithShadow = new Image();
                imgWithShadow.Source = rtb;
                SurfaceListBoxItem sli = new SurfaceListBoxItem()
                {
                    Width = itemSize,
                    Height = itemSize,
                    Background = Brushes.Transparent,
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalContentAlignment = System.Windows.VerticalAlignment.Center,
                    Content = imgWithShadow
                };
                lbMain.Items.Add(sli);
                // Each item adds its width plus 2 px to the total strip width that the wrap and
                // scroll code divide up.
                scrollWidth += sli.Width + 2;
                itemSize += 2;
            }
        }

        /// <summary>
        /// Replaces the tiles with list snapshots. Wrapping adds a second identical run so the
        /// strip can jump by half its width unnoticed. The list is two items wider than the screen
        /// so its ends stay out of view. With auto-scroll, `defAniSize` becomes 4 x ScrollSpeed
        /// pixels per 40 ms step, 100 px/s at speed 1.
        /// </summary>
        private void PrepareScroll()
        {
            for (int tt = 0; tt < tileList.Count; tt++)
            {
                AddToListBox(tileList[tt]);
                tileList[tt].Visibility = Visibility.Collapsed;
            }
            if (config.WrapScroll)
            {
                for (int tt = 0; tt < tileList.Count; tt++) AddToListBox(tileList[tt]);
            }
            lbMain.Width = screenWidth + itemSize * 2;
            if (config.AutoScroll)
            {
                scrollAni = new DoubleAnimation();
                if (useMediator)
                {
                    mediator = new ScrollViewerOffsetMediator();
                    mediator.ScrollViewer = lbScroll;
                }
                defAniSize = 4 * config.ScrollSpeed;
                scrollMove = new ThicknessAnimation();
                autoScroll();
            }
        }

        /// <summary>
        /// Maps the chosen entry back to its tile with modulo, so both copies of a wrapped list
        /// open the same tile. It dims the entry and its twin and places the tile's centre at the
        /// entry's position before opening it.
        /// </summary>
        private void lbMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int ss = lbMain.SelectedIndex;
            if (ss > -1)
            {
                Point sp = new Point(screenWidth / 2, screenHeight + 200);
                SurfaceListBoxItem si = (SurfaceListBoxItem)lbMain.SelectedItem;
                if (si != null)
                {
                    DeactivateItem(ss);
                    sp = si.TransformToAncestor(MainGrid).Transform(new Point(100, 0));
                }
                TileItem itm = tileList[ss % tileList.Count];
                itm.Center = sp;
                itm.OpenItem();
            }
        }



        private static ScrollViewer lbScroll;
        #region Scrollen
        /// <summary>
        /// Static copy of the list box for the static `ReactivateItem`, set in `InitValues`.
        /// </summary>
        public static SurfaceListBox _lbMain;
        private DoubleAnimation scrollAni;
        private ThicknessAnimation scrollMove;
        private ScrollViewerOffsetMediator mediator;

        /// <summary>
        /// In a wrapped list the twin of entry tt sits one tile count further on or back.
        /// </summary>
        private void DeactivateItem(int tt)
        {
            Deactivate(tt);
            if (config.WrapScroll)
            {
                if (tt < tileList.Count) Deactivate(tt + tileList.Count);
                else Deactivate(tt - tileList.Count);
            }
        }

        /// <summary>
        /// Dims the entry to 0.25 and stops it taking hits, so an open tile cannot be selected
        /// again from the list.
        /// </summary>
        private void Deactivate(int cc)
        {
            SurfaceListBoxItem sLi = (SurfaceListBoxItem)lbMain.Items[cc];
            if (sLi != null)
            {
                Image img = (Image)sLi.Content;
                if (img != null)
                {
                    ZentaTraToolbox.FadeObj(img, 1, 0.25, 0.25);
                }
                sLi.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// Static so it can be called from outside this instance when a tile closes. Clearing the
        /// selection lets the same entry raise `SelectionChanged` again. It finds the list index by
        /// tile ID, using 0 when none matches, and restores the entry and its twin.
        /// </summary>
        public static void ReactivateItem(int tt)
        {
            _lbMain.SelectedIndex = -1;
            
            int itt = 0;
            for (int ii = 0; ii < tileList.Count; ii++)
                if (tileList[ii].ID == tt) itt = ii;

            Reactivate(itt);
            if (config.WrapScroll)
            {
                if (itt < tileList.Count) Reactivate(itt + tileList.Count);
                else Reactivate(itt - tileList.Count);
            }
        }

        private static void Reactivate(int cc)
        {
            SurfaceListBoxItem sLi = (SurfaceListBoxItem)_lbMain.Items[cc];
            if (sLi != null)
            {
                Image img = (Image)sLi.Content;
                if (img != null)
                {
                    ZentaTraToolbox.FadeObj(img, 0.25, 1, 0.25);
                }
                sLi.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Keeps a wrapped list endless: past 75% of the strip width it jumps back by half, and
        /// below 25% forward by half. With a width of 4000, offset 3100 becomes 1100 and 900
        /// becomes 2900, showing the same content because both halves are identical.
        /// </summary>
        private void LbScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (useMediator)  mediator.HorizontalOffset = lbScroll.HorizontalOffset;
            double newWidth = lbScroll.HorizontalOffset;
            if (newWidth > scrollWidth * 0.75)
            {
                lbScroll.ScrollToHorizontalOffset(newWidth - scrollWidth / 2);
            }
            if (newWidth < scrollWidth * 0.25)
            {
                lbScroll.ScrollToHorizontalOffset(newWidth + scrollWidth / 2);
            }
        }

        /// <summary>
        /// Two ways to drive the scrolling. The margin branch slides the list left by one step in
        /// 40 ms, then on completion scrolls the viewer by the same amount and restarts from zero
        /// margin, so the motion looks continuous. While paused, or within about five seconds of a
        /// release, the step is 0 and the timer keeps ticking without moving.
        /// </summary>
        private void autoScroll()
        {
            if (useMediator)
            {
                double pp = mediator.HorizontalOffset % scrollWidth;
                double aniTime = defAniTime;
                double aniSize = defAniSize;
                scrollAni.From = pp;
                scrollAni.To = pp + aniSize;
                scrollAni.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                scrollAni.Completed += (a, b) =>
                {
                    mediator.HorizontalOffset = pp + itemSize;
                    scrollCount++;
                    pp = lbScroll.HorizontalOffset;
                    if (pp > scrollWidth * 0.75) pp -= scrollWidth / 2;
                    scrollAni.From = pp;
                    if (isPaused)
                    {
                        scrollAni.To = pp;
                    }
                    else if (scrollCount < 5000)
                    {
                        scrollAni.To = pp;
                        scrollCount += aniTime;
                    }
                    else
                        scrollAni.To = pp + aniSize;
                    mediator.BeginAnimation(ScrollViewerOffsetMediator.HorizontalOffsetProperty, scrollAni);
                };
                mediator.BeginAnimation(ScrollViewerOffsetMediator.HorizontalOffsetProperty, scrollAni);
            }
            else
            {
                double pp = lbScroll.HorizontalOffset;
                double aniTime = defAniTime;
                double aniSize = defAniSize;
                scrollMove.From = new Thickness(0, -32, 0, -32);
                scrollMove.To = new Thickness(-aniSize, -32, aniSize, -32);
                scrollMove.Duration = new Duration(TimeSpan.FromMilliseconds(aniTime));
                scrollMove.Completed += (a, b) =>
                {
                    pp = lbScroll.HorizontalOffset;
                    if (pp > scrollWidth * 0.75) pp -= scrollWidth / 2;
                    lbScroll.ScrollToHorizontalOffset(pp + aniSize);
                    scrollMove.From = new Thickness(0, -32, 0, -32);
                    if (isPaused)
                    {
                        aniSize = 0;
                    }
                    else if (scrollCount < 5000)
                    {
                        aniSize = 0;
                        scrollCount += aniTime;
                    }
                    else
                        aniSize = defAniSize;
                    scrollMove.To = new Thickness(-aniSize, -32, aniSize, -32);
                    lbMain.BeginAnimation(MarginProperty, scrollMove);
                };
                lbMain.BeginAnimation(MarginProperty, scrollMove);

            }
        }

        private void LbMain_TouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            // Releasing restarts the countdown to zero, so scrolling resumes only after
            // `scrollCount` climbs back past 5000.
            isPaused = false;
            scrollCount = 0;

        }

        private void LbMain_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            isPaused = true;
        }

        private void LbMain_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isPaused = false;
            scrollCount = 0;
        }

        private void LbMain_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isPaused = true;
        }

        #endregion

        #endregion

        #region flips
        /// <summary>
        /// Builds a flip control for front tile tt in the flip layer, at the tile's place and angle
        /// and 1.67 times its width. It takes snapshots of the front tile and of the back tile at
        /// tt + spotNum, hides both real tiles and opens the tile when pressed. Positions without
        /// flipping get a null entry so `flipList` stays aligned with the tiles.
        /// </summary>
        private void AddFlip(int tt)
        {
            if (config.NoFlip((tt + 1) % spotNum))
            {
                flipList.Add(null);
            }
            else
            {
                double ss = tileList[tt].Width * 1.67;
                ScatterViewItem misanor = new ScatterViewItem();
                misanor.Background = Brushes.Red;
                FlipScatter.Items.Add(misanor);
                misanor.Width = ss;
                misanor.Height = ss;

                Viewbox vb = new Viewbox();
                misanor.Content = vb;
                vb.Width = ss;
                vb.Height = ss;
                vb.Stretch = System.Windows.Media.Stretch.UniformToFill;
                vb.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                vb.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                FlipControl fc = new FlipControl();
                flipList.Add(fc);
                fc.ID = tt;

                vb.Child = fc;
                Image imgItem1 = new Image();

                // Snapshots are rendered at twice the tile's size so they stay sharp when the
                // viewbox scales them.
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)tileList[tt].Width * 2, (int)tileList[tt].Height * 2, 190, 190, PixelFormats.Pbgra32);
                rtb.Render((Grid)tileList[tt].Content);
                imgItem1.Source = rtb;
                Image imgItem2 = new Image();
                RenderTargetBitmap rtc = new RenderTargetBitmap((int)tileList[tt].Width * 2, (int)tileList[tt].Height * 2, 190, 190, PixelFormats.Pbgra32);
                rtc.Render((Grid)tileList[tt + spotNum].Content);
                imgItem2.Source = rtc;
                fc.FrontSide = imgItem1;
                fc.BackSide = imgItem2;
                fc.HorizontalAlignment = HorizontalAlignment.Center;
                fc.VerticalAlignment = VerticalAlignment.Center;
                misanor.ShowsActivationEffects = false;
                misanor.BorderThickness = new Thickness(0);
                // Removes the enter actions of the item template's first trigger and hides the
                // template's shadow; any failure is reported with code 804 and the flip is still
                // placed.
                try
                {
                    misanor.ApplyTemplate();
                    misanor.Template.Triggers[0].EnterActions.Clear();
                    misanor.BorderBrush = Brushes.Transparent;
                    misanor.Background = null;
                    var shadow = misanor.Template.FindName("shadow", misanor) as SurfaceShadowChrome;
                    shadow.Visibility = System.Windows.Visibility.Collapsed;
                }
                catch (Exception err)
                {
                    Obraro.BugReporter.ReportBug(804, err);
                }
                misanor.Orientation = tileList[tt].Orientation;
                misanor.Center = new Point(tileList[tt].TarX, tileList[tt].TarY);
                misanor.CanMove = false;
                misanor.CanRotate = false;
                misanor.CanScale = false;
                tileList[tt].Visibility = Visibility.Collapsed;
                tileList[tt + spotNum].Visibility = Visibility.Collapsed;
                // Both preview and bubbling mouse and touch events are hooked, so a press opens
                // the tile even if a child handles it.
                misanor.MouseDown += FlipItem_MouseDown;
                misanor.PreviewMouseDown += FlipItem_MouseDown;
                misanor.TouchDown += FlipItem_TouchDown;
                misanor.PreviewTouchDown += FlipItem_TouchDown;
                scatter.Refresh();
                FlipScatter.Refresh();
            }
        }

        /// <summary>
        /// Resolves the pressed element to its `FlipControl` and opens the side it shows: a flipped
        /// control opens the back tile at ID + spotNum unless front-only viewing is set, and an
        /// unflipped one opens the front unless back-only is set. With spotNum 12, flipped control
        /// 3 opens tile 15.
        /// </summary>
        private void FlipOpen(Object obj)
        {
            FlipControl fc = null;
            if (obj.GetType() == typeof(FlipControl)) fc = (FlipControl)obj;
            else
            {
                DependencyObject ditem = (DependencyObject)obj;
                if (FlipScatter.ContainerFromElement(ditem).GetType() == typeof(FlipControl))
                    fc = (FlipControl)FlipScatter.ContainerFromElement(ditem);
            }
            if (fc != null)
            {
                var ID = fc.ID;                    
                bool frontView = config.FrontViewOnly || config.FlipViewMode == "FrontView";
                bool backView = config.BackViewOnly || config.FlipViewMode == "BackView";
                if (fc.Flipped && !frontView) ID += spotNum;
                if (!fc.Flipped && backView) ID += spotNum;
                tileList[ID].Visibility = Visibility.Visible;
                tileList[ID].Opacity = 1;
                fc.Visibility = Visibility.Collapsed;
                tileList[ID].OpenItem();
            }
        }

        private void FlipItem_TouchDown(object sender, TouchEventArgs e)
        {
            FlipOpen(e.Source);
        }

        private void FlipItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FlipOpen(e.Source);
        }

        /// <summary>
        /// A flip idle step here only stops the front side of the control from taking hits.
        /// </summary>
        public void DoFlip(FlipControl f)
        {
            UIElement fs = (UIElement)f.FrontSide;
            fs.IsHitTestVisible = false;

        }


        #endregion

        #region starting other apps

        /// <summary>
        /// While another program is launched, the window is disabled, ignores hits and drops
        /// `Topmost`, and `reActivate` then restores it. A call made while `canStart` is false
        /// starts nothing and only sets it back to true.
        /// </summary>
        public static void StartApplication(string exePath)
        {
            if (canStart)
            {
                canStart = false;
                ZentaTraToolbox.mWindow.IsHitTestVisible = false;
                ZentaTraToolbox.mWindow.IsEnabled = false;
                ZentaTraToolbox.mWindow.Topmost = false;
                ExeLoader.StartApplication(exePath, "");
                reActivate();
            }
            else canStart = true;
        }

        public static void reActivate()
        {
            canStart = true;
            ZentaTraToolbox.mWindow.Topmost = true;
            ZentaTraToolbox.mWindow.IsEnabled = true;
            ZentaTraToolbox.mWindow.IsHitTestVisible = true;

        }
        #endregion

        #region speech synthesizer
        public List<InstalledVoice> ddlVoices;

        public void InitSpeech()
        {
            AddInstalledVoicesToList();
        }

        /// <summary>
        /// Lists the installed voices once; `Voice_DoWork` picks from these names.
        /// </summary>
        private void AddInstalledVoicesToList()
        {
            ddlVoices = new List<InstalledVoice>();
            strVoices = new List<string>();
            using (SpeechSynthesizer speaker = new SpeechSynthesizer())
            {
                foreach (var voice in speaker.GetInstalledVoices())
                {
                    ddlVoices.Add(voice);
                    strVoices.Add(voice.VoiceInfo.Name);
                }
            }
        }
        static List<string> strVoices;
        static string txt;
        /// <summary>
        /// Stores the text in a static field and speaks it on a background worker, so the user
        /// interface keeps running while speech plays.
        /// </summary>
        public static void Say(string s)
        {
            BackgroundWorker worker = new BackgroundWorker();
            txt = s;
            worker.DoWork += Voice_DoWork;
            worker.RunWorkerAsync();
        }

        private static void Voice_DoWork(object sender, DoWorkEventArgs e)
        {
            // Empty text is skipped, and the field is emptied after speaking.
            if (txt != string.Empty)
            {
                using (SpeechSynthesizer speaker = new SpeechSynthesizer() { Volume = 100, Rate = 1 })
                {
                    // Selects the second installed voice by index; with a single voice, that one
                    // speaks. strVoices is filled only by InitSpeech, which runs when SpeechEnabled is on.
                    if (strVoices.Count > 1) speaker.SelectVoice(strVoices[1]);
                    speaker.Speak(txt);
                    txt = string.Empty;
                }
            }
        }
        #endregion

        #region - 6.0 - TagActions

        #region - 6.4  - showListTag
        /// <summary>
        /// When tags are read as hex, the hex digits are reinterpreted as decimal digits: 0x1234
        /// (4660) becomes 1234. If the tag list knows the value, the linked tile opens, the tag's
        /// content is shown and the tile's list update button appears but stays disabled.
        /// </summary>
        private void showListTag(long v)
        {
            if (ZentaTraToolbox.isHex)
            {
                double m16 = v;
                double fm16 = Math.Floor(m16 / 65536);
                m16 = m16 - fm16 * 65536;
                double fm8 = Math.Floor(m16 / 4096);
                m16 = m16 - fm8 * 4096;
                double fm4 = Math.Floor(m16 / 256);
                m16 = m16 - fm4 * 256;
                double fm2 = Math.Floor(m16 / 16);
                m16 = m16 - fm2 * 16;
                double fm1 = m16;
                v = (long)(fm1 + 10 * fm2 + 100 * fm4 + 1000 * fm8 + 10000 * fm16);
            }
            if (TagManager.tagListPresent && TagManager.tagNaam.Keys.Contains(v))
            {
                int svn = TagManager.tagSVInr[v] - 1;
                if (svn >= 0)
                {
                    TileItem wItem = tileList[svn];

                    if (!wItem.isItemOpen) wItem.OpenItem();

                    TagManager.showTag(v);

                    SurfaceButton btn = wItem.ListUpdateButton;
                    btn.Visibility = System.Windows.Visibility.Visible;
                    btn.IsEnabled = false;

                }
            }
        }

        #endregion
        #region - 6.1.1 - checkContact
        /// <summary>
        /// Tag values count from one: tag n opens tile n - 1 when that tile exists. Any other value
        /// goes to `processTag`, which matches tiles by their configured tag number. A plain finger
        /// only records its orientation.
        /// </summary>
        private void checkContact(object sender, System.Windows.Input.TouchEventArgs c)
        {
            if (Microsoft.Surface.Presentation.Input.TouchExtensions.GetIsTagRecognized(c.TouchDevice))
            {
                //got a tag
                int tValue = (int)Microsoft.Surface.Presentation.Input.TouchExtensions.GetTagData(c.TouchDevice).Value;
                tValue--;
                if (tValue >= 0 && tValue < tileNum)
                {
                    TileItem wItem = tileList[tValue];
                    if (!wItem.isItemOpen)
                    {
                        wItem.OpenItem();
                        c.Handled = true;
                    }
                }
                else
                {
                    processTag(tValue);
                    c.Handled = true;
                }
                c.Handled = true;
            }
            else
            {
                lastOri = Microsoft.Surface.Presentation.Input.TouchExtensions.GetOrientation(c.TouchDevice, null);
            }
        }

        private void processTag(int tValue)
        {
            foreach (TileItem wItem in scatter.Items)
                if (wItem.Name != "ToetsItem")
                {
                    // `tValue + 1` undoes the earlier decrement, so the raw tag value is compared
                    // with each tile's configured tag number.
                    int ID = config.GetTagNr(wItem.ID);
                    if (ID == tValue + 1)
                    {
                        if (!wItem.isItemOpen)
                            wItem.OpenItem();
                    }

                }
        }
        #endregion
        #region - 6.1.2 - Grid_TouchDown
        private void Grid_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Grid gr = (Grid)sender;

            TouchPoint tp = e.GetTouchPoint(gr);
            double area = Microsoft.Surface.Presentation.Input.TouchExtensions.GetPhysicalArea(e.TouchDevice);
            Microsoft.Surface.Presentation.Input.EllipseData ed = Microsoft.Surface.Presentation.Input.TouchExtensions.GetEllipseData(e.TouchDevice, gr);
            double maj = ed.MajorAxis;
            double rmin = ZentaTraToolbox.TouchAreaMin;
            double rmax = ZentaTraToolbox.TouchAreaMax;
            // When touch checking is on, a contact whose measured major axis lies outside the
            // allowed range is swallowed; a zero axis (no measurement) always passes.
            if ((maj < rmin || maj > rmax) && maj > 0 && ZentaTraToolbox.CheckTouch)
            {
                e.Handled = true;
            }
            else
            {
                if (Microsoft.Surface.Presentation.Input.TouchExtensions.GetIsTagRecognized(e.TouchDevice))
                {
                    //got a tag
                    int tValue = (int)Microsoft.Surface.Presentation.Input.TouchExtensions.GetTagData(e.TouchDevice).Value;
                    tValue--;
                    if (tValue >= 0 && tValue < tileNum)
                    {
                        TileItem wItem = tileList[tValue];
                        if (!wItem.isItemOpen)
                        {
                            wItem.OpenItem();
                        }
                        e.Handled = true;
                    }
                    else
                    {
                        processTag(tValue);
                        e.Handled = true;
                    }
                    e.Handled = true;
                    tagPressed = true;
                }
                else
                {
                    lastOri = Microsoft.Surface.Presentation.Input.TouchExtensions.GetOrientation(e.TouchDevice, null);
                }
            }
        }
        #endregion
        #region - 6.1.3 - Grid_TouchUp
        /// <summary>
        /// Lifting a tile tag raises that tile one level above the last z-index. Lifting a list tag
        /// hides its tile's update button and forgets the tag. Either way `tagPressed` is cleared.
        /// </summary>
        private void Grid_TouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            if (Microsoft.Surface.Presentation.Input.TouchExtensions.GetIsTagRecognized(e.TouchDevice))
            {
                int tValue = (int)Microsoft.Surface.Presentation.Input.TouchExtensions.GetTagData(e.TouchDevice).Value;
                tValue--;
                if (tValue >= 0 && tValue < spotNum)
                {
                    TileItem wItem = tileList[tValue];
                    wItem.ZIndex = lastZIndex + 1;
                    e.Handled = true;
                }
                if (TagManager.tagDown > -1)
                {
                    int svn = TagManager.tagSVInr[TagManager.tagDown] - 1;
                    if (svn >= 0)
                    {
                        TileItem wItem = tileList[svn];
                        wItem.ListUpdateButton.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    TagManager.tagDown = -1;
                }
                tagPressed = false;
            }
        }
        #endregion
        #region - 6.1.4 - Grid_TouchMove
        private void Grid_TouchMove(object sender, System.Windows.Input.TouchEventArgs e)
        {
            if (Microsoft.Surface.Presentation.Input.TouchExtensions.GetIsTagRecognized(e.TouchDevice))
            {
                int tValue = (int)Microsoft.Surface.Presentation.Input.TouchExtensions.GetTagData(e.TouchDevice).Value;
                tValue--;
                // Movements of tags that belong to grid tiles are marked handled so they go no
                // further.
                if (tValue >= 0 && tValue < spotNum)
                {
                    e.Handled = true;
                }
                tagPressed = true;
            }
        }
        #endregion
        #endregion

        #region - 8.1 - LoadSplash
        /// <summary>
        /// Starts the ambient sound, then plays data\splash.wmv, or splash.mp4 if there is no wmv,
        /// from the current directory, filling the screen. Without either file it goes straight to
        /// `StartApp`.
        /// </summary>
        private void LoadSplash()
        {
            if (Gamelan.Source != null) Gamelan.Play();
            string sdir = System.IO.Directory.GetCurrentDirectory();
            sdir = System.IO.Path.Combine(sdir, "data");
            if (System.IO.File.Exists(System.IO.Path.Combine(sdir, "splash.wmv")))
            {
                sdir = System.IO.Path.Combine(sdir, "splash.wmv");
            }
            else
            {
                sdir = System.IO.Path.Combine(sdir, "splash.mp4");
            }
            if (System.IO.File.Exists(sdir))
            {
                MediaElement Splash = new MediaElement();
                MainGrid.Children.Add(Splash);
                Splash.LoadedBehavior = MediaState.Manual;
                Splash.MediaEnded += SplashEnded;
                Splash.Stretch = Stretch.UniformToFill;
                Splash.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                Splash.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                Splash.Source = new Uri(sdir, UriKind.Absolute);
                Splash.Play();
            }
            else
            {
                StartApp();
            }
        }
        /// <summary>
        /// Fades the splash out over half a second, with `HoldEnd` keeping it at zero, then hides
        /// it and starts the tile wall.
        /// </summary>
        private void SplashEnded(object sender, EventArgs e)
        {
            MediaElement Splash = (MediaElement)sender;
            Splash.Stop();
            DoubleAnimation fadeOut = new DoubleAnimation();
            fadeOut.FillBehavior = FillBehavior.HoldEnd;
            fadeOut.From = 1;
            fadeOut.To = 0;
            fadeOut.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            fadeOut.Completed += (s, ee) =>
            {
                Splash.Visibility = Visibility.Hidden;
                StartApp();
            };
            Splash.BeginAnimation(UIElement.OpacityProperty, fadeOut);
        }
        #endregion

        /// <summary>
        /// In single-touch mode, pressing a tile's open button makes later mouse presses on that
        /// tile start `moveMouse` drags; this is skipped while a tag is down.
        /// </summary>
        private void ST_Open_Click(object sender, RoutedEventArgs e)
        {
            if (!tagPressed)
            {
                SurfaceButton b = (SurfaceButton)e.Source;
                TileItem wItem = ZentaTraToolbox.GetItem(b);
                if (ZentaTraToolbox.singleTouch) wItem.PreviewMouseDown += moveMouse;
            }
        }

        private void ST_Open_Touch(object sender, System.Windows.Input.TouchEventArgs e)
        {
            if (!tagPressed)
            {
                SurfaceButton b = (SurfaceButton)e.Source;
                TileItem wItem = ZentaTraToolbox.GetItem(b);
                if (ZentaTraToolbox.singleTouch) wItem.PreviewMouseDown += moveMouse;
            }
        }

        #region Resize & drag

        /// <summary>
        /// `dragMISANOR` is the tile being dragged, null when no drag is active; the other fields
        /// record where and how the drag began.
        /// </summary>
        private TileItem dragMISANOR;
        private bool _isResizing;
        private Point _startMousePos;
        private Point _mousePointOpObject;
        private Point _startSize;
        private double _startOrientation;
        private Point _startCenter;
        private AniScrollViewer dragSV;
        private DocumentViewer dragDoc;
        private Point mouseDragStartPoint;
        private Point scrollStartOffset;

        /// <summary>
        /// Starts a drag on a pressed tile. It refills the tile's countdown and, for image
        /// documents, remembers the start point and scroll offsets so the drag scrolls the content.
        /// It notes angle, size and centre, and decides between moving and resizing.
        /// </summary>
        private void moveMouse(Object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender.GetType() == typeof(ScatterViewItem) || sender.GetType() == typeof(TileItem))
            {
                this.MouseDown -= moveMouse;
                TileItem wItem = (TileItem)sender;
                this.MouseMove += misanor_MouseMove;
                this.PreviewMouseMove += misanor_MouseMove;
                for (int z = 0; z < tileList.Count; z++)
                {
                    if (tileList[z] == wItem)
                    {
                        wItem.cCount = openTime;
                        break;
                    }
                }
                dragMISANOR = wItem;
                if (config.GetItemTypeIsDoc(wItem.ID))
                {
                    String docType = config.GetDocType(wItem.ID);
                    String scrType = config.GetScrollType(wItem.ID);
                    if (docType == "XPS")
                    {
                        dragDoc = wItem.DocViewer;
                    }
                    else if (docType == "JPG" || docType == "PNG")
                    {
                        dragSV = wItem.DocScroll;
                        mouseDragStartPoint = e.GetPosition(this);
                        this.scrollStartOffset.X = dragSV.HorizontalOffset;
                        this.scrollStartOffset.Y = dragSV.VerticalOffset;
                    }
                    this.MouseMove += misanor_MouseMove;
                }

                dragMISANOR.PreviewMouseUp += misanor_MouseUp;
                dragMISANOR.MouseLeave += misanor_MouseUp;
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    _startOrientation = dragMISANOR.Orientation;
                    _mousePointOpObject = e.GetPosition(dragMISANOR);
                    double margpresize = ItemToolbox.scaleFactor * 48;
                    // A grab within 48 x scale of any edge drops document scrolling, so the frame
                    // moves the tile even on documents.
                    if (_mousePointOpObject.X < margpresize || _mousePointOpObject.Y < margpresize ||
                       _mousePointOpObject.X > dragMISANOR.ActualWidth - margpresize || _mousePointOpObject.Y > dragMISANOR.ActualHeight - margpresize)
                    {
                        dragSV = null;
                        dragDoc = null;
                    }
                    _startMousePos = e.GetPosition(scatter);
                    _startSize = new Point(dragMISANOR.Width, dragMISANOR.Height);
                    _rotatie.CenterX = dragMISANOR.Width / 2;
                    _rotatie.CenterY = dragMISANOR.Height / 2;
                    _startCenter = dragMISANOR.Center;
                    // Resizing starts only within 32 x scale of the bottom-right corner on a
                    // scalable tile: at scale 1 on a 400x400 tile, a grab at (380, 390) lies past
                    // 368 on both axes and resizes.
                    double margsize = ItemToolbox.scaleFactor * 32;
                    _isResizing = _mousePointOpObject.X > dragMISANOR.Width - margsize &
                                         _mousePointOpObject.Y > dragMISANOR.Height - margsize;
                    if (!wItem.CanScale) _isResizing = false;
                }
            }
        }


        /// <summary>
        /// Sends each mouse move to resizing, document scrolling or moving. With no drag active, it
        /// unhooks itself. Every move is marked handled.
        /// </summary>
        void misanor_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragMISANOR != null)
            {
                if (_isResizing)
                {
                    Resize(e);
                }
                else
                {
                    if (dragSV != null || dragDoc != null)
                    {
                        String docType = config.GetDocType(dragMISANOR.ID);
                        String scrType = config.GetScrollType(dragMISANOR.ID);
                        Point CurPoint = e.GetPosition(this);
                        // Both branches compute start minus current, so dragging 50 px right
                        // lowers the scroll offset by 50 and the content follows the pointer.
                        Point deltaPos = new Point(CurPoint.X > mouseDragStartPoint.X ? -(CurPoint.X - mouseDragStartPoint.X) : mouseDragStartPoint.X - CurPoint.X,
                                                   CurPoint.Y > mouseDragStartPoint.Y ? -(CurPoint.Y - mouseDragStartPoint.Y) : mouseDragStartPoint.Y - CurPoint.Y);
                        if (docType == "XPS")
                        {
                        }
                        else if (docType == "JPG" || docType == "PNG")
                        {
                            dragSV.ScrollToHorizontalOffset(scrollStartOffset.X + deltaPos.X);
                            dragSV.ScrollToVerticalOffset(scrollStartOffset.Y + deltaPos.Y);
                        }
                    }
                    else
                    {
                        Verplaats(e);
                    }
                }
            }
            else
            {
                this.MouseMove -= misanor_MouseMove;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Unhooks the move and up handlers and clears all drag state so the next press starts
        /// fresh.
        /// </summary>
        void misanor_MouseUp(object sender, MouseEventArgs e)
        {
            this.MouseMove -= misanor_MouseMove;
            this.MouseUp -= misanor_MouseUp;
            if (dragMISANOR != null)
            {
                dragMISANOR.MouseMove -= misanor_MouseMove;
                dragMISANOR.MouseUp -= misanor_MouseUp;
                dragMISANOR = null;
                this.MouseDown += moveMouse;
            }
            dragDoc = null;
            dragSV = null;
        }

        /// <summary>
        /// Scales and turns about the fixed centre by comparing pointer vectors from the centre: a
        /// grab 100 px out dragged to 150 px at the same angle gives scale 1.5, so 400x300 becomes
        /// 600x450. The angle always follows, but the size changes only while it stays strictly
        /// within the tile's minimum and maximum.
        /// </summary>
        private void Resize(System.Windows.Input.MouseEventArgs e)
        {
            Point p = e.GetPosition(scatter);
            Vector deltaV2 = p - _startMousePos;
            Vector from = Point.Subtract(_startMousePos, dragMISANOR.Center);
            Vector to = Point.Subtract(p, dragMISANOR.Center);

            double scale = to.Length / from.Length;
            double rotat = Vector.AngleBetween(from, to);
            dragMISANOR.Orientation = _startOrientation + rotat;
            _rotatie.Angle = dragMISANOR.Orientation;

            if (scale * _startSize.X > dragMISANOR.MinWidth &&
               scale * _startSize.Y > dragMISANOR.MinHeight &&
               scale * _startSize.X < dragMISANOR.MaxWidth &&
               scale * _startSize.Y < dragMISANOR.MaxHeight)
            {
                SetSize(scale * _startSize.X, scale * _startSize.Y);
                dragMISANOR.Center = _startCenter;
            }
        }


        /// <summary>
        /// Moves the tile so the grabbed point stays under the pointer. It also turns the tile when
        /// the grab lies more than 17.5% of the diagonal from the centre: 87.5 px on a 400x300
        /// tile, whose diagonal is 500. Updating the start position each move makes the turn add up
        /// step by step.
        /// </summary>
        private void Verplaats(System.Windows.Input.MouseEventArgs e)
        {
            Point p;
            if (dragMISANOR.Name == "ToetsItem")
            {
                p = e.GetPosition(ToetsScatter);
            }
            else
            {
                p = e.GetPosition(scatter);
            }
            Vector deltaV2 = p - _startMousePos;
            Vector from = Point.Subtract(_startMousePos, dragMISANOR.Center);

            double dragDist = Math.Sqrt(dragMISANOR.Width * dragMISANOR.Width + dragMISANOR.Height * dragMISANOR.Height);
            double rotDist = from.Length / dragDist;
            if (rotDist > 0.175)
            {
                Vector to = Point.Subtract(p, dragMISANOR.Center);
                double rotat = Vector.AngleBetween(from, to);
                dragMISANOR.Orientation = (dragMISANOR.Orientation + rotat + 360) % 360;
                _rotatie.Angle = dragMISANOR.Orientation;
            }

            // Turns the grab point by the current angle about the tile's middle to find its offset
            // from the centre, then places the centre that far from the pointer.
            Vector toPoint = Point.Subtract(_rotatie.Transform(_mousePointOpObject), new Point(dragMISANOR.Width / 2, dragMISANOR.Height / 2));
            dragMISANOR.Center = Point.Subtract(p, toPoint);
            _startMousePos = p;
        }



        //methods to support resizing
        public void SetSize(double sizeX, double sizeY)
        {
            // The rotation pivot follows the new size so `Verplaats` keeps mapping the grab point
            // about the tile's true middle.
            dragMISANOR.Width = sizeX;
            dragMISANOR.Height = sizeY;
            _rotatie.CenterX = dragMISANOR.Width / 2;
            _rotatie.CenterY = dragMISANOR.Height / 2;
        }
        #endregion Resize en drag
    }
}
