/*
 * Runs the full-screen shell window. The constructor resolves file paths beside the executable,
 * loads the menu and shell config readers into static fields, and sizes the layout.
 * ContentRendered then applies colors, translated labels and icons, and fades the grid in. Two
 * System.Timers timers poll in the background and reach the UI thread through Dispatcher.Invoke,
 * one of them refreshing the wifi status color every two seconds. Buttons launch external
 * programs, toggle the monitor process and its console flag in MonitorConfig.xml, and flip the
 * screen either through the OS or by animating a render transform, while the volume handlers keep
 * slider, label and master volume in step.
 */
using Obraro;
using SimpleWifi;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Linq;
using Timer = System.Timers.Timer;
using System.Windows.Threading;
using System.Windows.Input;

namespace TormeDex
{
    public partial class MainWindow
    {
        #region volume
        /// <summary>
        /// True from pointer down to pointer up on the volume slider, so OnStateChange does not
        /// overwrite the value the user is dragging.
        /// </summary>
        private bool VolumeEditing = false;
        private void SlVolume_TouchDown(object sender, TouchEventArgs e)
        {
            VolumeEditing = true;
        }
        private void SlVolume_MouseDown(object sender, MouseButtonEventArgs e)
        {
            VolumeEditing = true;
        }
        private void SlVolume_TouchUp(object sender, TouchEventArgs e)
        {
            VolumeEditing = false;
        }
        private void SlVolume_MouseUp(object sender, MouseButtonEventArgs e)
        {
            VolumeEditing = false;
        }
        #endregion

        #region Vars
        /// <summary>
        /// Created once in the constructor and queried for its connection status on each status
        /// refresh and each wifi button press.
        /// </summary>
        private readonly Wifi wifi;
        /// <summary>
        /// Both mute icons are built once from application resources and swapped by SetAudio.
        /// </summary>
        private readonly BitmapImage audioMutedBmp;
        private readonly BitmapImage audioNotMutedBmp;
        /// <summary>
        /// Rotation applied to GrdMain around the screen center; the layout-rotation path of
        /// RotateButton_click animates its Angle.
        /// </summary>
        private RotateTransform rTrans;

        /// <summary>
        /// Tracks the OS orientation set by RotateButton_click, starting unrotated; the
        /// layout-rotation path does not use it.
        /// </summary>
        private bool isRotated = false;
        #endregion
        #region Exterlibs
        // IE status
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        #endregion

        /// <summary>
        /// Colors the wifi label green when wifi is connected and internet is reachable, orange
        /// when wifi is connected without internet, and red when wifi is not connected.
        /// </summary>
        private void SetWifiStatus()
        {
            Color color;
            //  only if connected to wifi

            if (wifi.ConnectionStatus == WifiStatus.Connected)
            {
                if (CheckForConnection())
                    color = Colors.LimeGreen;
                else
                    color = Colors.Orange;
            }
            else
            {
                color = Colors.Red;
            }



            // This later check turns the label green whenever internet is reachable, so a wired
            // connection also shows green.
            if (CheckForConnection())
                color = Colors.LimeGreen;

            LblWifiStatus.Foreground = new SolidColorBrush(color);
        }




        /// <summary>
        /// Reports internet reachability in two stages: a network interface must be available, then
        /// the wininet query decides. An exception from the native call is reported with code 921
        /// and counted as offline.
        /// </summary>
        private bool CheckForConnection()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                try
                {
                    int desc;
                    // desc receives connection flags, but only the boolean result is used.
                    return InternetGetConnectedState(out desc, 0);
                }
                catch (Exception e)
                {
                    BugReporter.ReportBug(921, e);
                    return false;
                }

            }
            return false;
        }

        /// <summary>
        /// If internet is reachable while wifi is disconnected, the link is wired, so a translated
        /// warning is shown instead of the wifi dialog.
        /// </summary>
        private void WifiButton_click(object sender, RoutedEventArgs e)
        {
            if (CheckForConnection() && wifi.ConnectionStatus == WifiStatus.Disconnected)
            {
                shellconfig.Translate(LblWarning, "ConnectViaEthernet");
            }
            else
            {
                WifiWindow wifiWindow = new WifiWindow(this);
                // ShowDialog blocks here until the wifi window closes.
                wifiWindow.ShowDialog();
            }
        }
        /// <summary>
        /// Sizes the window and main grid to the primary screen, sizes the button box as a
        /// percentage of the screen grid width, and hides optional buttons. shellconfig must
        /// already be loaded.
        /// </summary>
        private void SetupScreen()
        {
            screenWidth = SystemParameters.PrimaryScreenWidth;
            screenHeight = SystemParameters.PrimaryScreenHeight;

            GrdMain.Width = Width = screenWidth;
            GrdMain.Height = Height = screenHeight;
            // Scales the screen grid to a 1920-wide design. On a 1280 x 1024 screen the height
            // becomes 1024 * 1920 / 1280 = 1536; on 1920 x 1080 it stays 1080.
            GrdScreen.Height = Height * 1920.0 / Width;
            // Pivot at the screen center so that a 180 degree turn keeps the content in place.
            rTrans = new RotateTransform(0, screenWidth / 2, screenHeight / 2);
            GrdMain.RenderTransform = rTrans;

            // size buttons
            vbButtons.Width = GrdScreen.Width * shellconfig.ShellButtonBoxWidth / 100;

            // Each optional button grid is collapsed only when its flag is explicitly false.
            if (shellconfig.ShowVideoCall == false)
                GrdVideoCall.Visibility = Visibility.Collapsed;

            if (shellconfig.ShowRotateButton == false)
                GrdRotate.Visibility = Visibility.Collapsed;

            if (shellconfig.ShowCloseButton == false)
                GrdExit.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fills labels and button captions. The service tag, shell version and monitor version
        /// lines are first set with fixed or translated prefixes. When the IxnoDexButton key
        /// translates to an empty string, the method stops there; otherwise every caption is
        /// translated again and the values are appended again.
        /// </summary>
        private void SetText()
        {
            LblServiceTag.Content = "Servicetag: " + Utils.ReadTag();
            LblShellVersion.Content = "Shellversion: " + AppVersion.GetVersion;
            shellconfig.Translate(LblMonitorVersion, "MenuversionLabel");
            LblMonitorVersion.Content += shellconfig.Version;

            //// only do when regionalisation is enabled
            if (shellconfig.Translate("IxnoDexButton", "") == "") return;

            shellconfig.Translate(TbxMenu, "IxnoDexButton");
            shellconfig.Translate(TbxVideoCall, "VideoCallButton");
            shellconfig.Translate(TbxTeamViewer, "TeamviewerButton");
            shellconfig.Translate(TbxWifi, "WifiButton");
            shellconfig.Translate(TbxKeyboard, "KeyboardButton");
            shellconfig.Translate(TbxBrowser, "BrowserButton");
            shellconfig.Translate(TbxRotate, "RotateButton");
            shellconfig.Translate(fileExplorerBlock, "FileExplorerButton");
            shellconfig.Translate(titleLabel, "TitleLabel");
            shellconfig.Translate(LblShellVersion, "ShellVersionLabel");
            LblShellVersion.Content += AppVersion.GetVersion;
            shellconfig.Translate(LblMonitorVersion, "MonitorversionLabel");
            LblMonitorVersion.Content += shellconfig.Version;
            shellconfig.Translate(LblServiceTag, "ServiceTagLabel");
            LblServiceTag.Content += Utils.ReadTag();
            shellconfig.Translate(LblWifiStatus, "WifiStatusLabel");
            shellconfig.Translate(LblVolume, "VolumeLabel");


            // The console toggle caption follows EnableConsoleWindow in the shell config: "1"
            // gives the off caption.
            if (shellconfig.EnableConsoleWindow == "1")
            {
                shellconfig.Translate(TbDebugger, "ConsoleOffButton");
            }
            else
            {
                shellconfig.Translate(TbDebugger, "ConsoleOnButton");
            }


            // The monitor caption depends on whether any process named ObmeVia is running.
            Process[] monitor = Process.GetProcessesByName("ObmeVia");

            if (monitor.Length == 0)
            {
                shellconfig.Translate(TbMonitor, "MonitorOnButton");
            }
            else
            {
                foreach (var _ in monitor)
                {
                    shellconfig.Translate(TbMonitor, "MonitorOffButton");
                }
            }
        }

        /// <summary>
        /// Must run only once per window, because Resources.Add throws when a style is already
        /// registered under the typeof(Button) key.
        /// </summary>
        private void SetColor()
        {
            string color = shellconfig.BackgroundColor;
            // ColorConverter accepts named colors or hex strings and throws on anything else.
            var colorBrush = new SolidColorBrush((Color) ColorConverter.ConvertFromString(color));

            // Set font colors to backgroundcolor    
            var t = (Style)FindResource("ButtonTemplate");
            // Keying this style by typeof(Button) below makes it the implicit style for every
            // Button in this window, so button text takes the background color.
            t.Setters.Add(new Setter(Control.ForegroundProperty, colorBrush));

            // add to global style
            Resources.Add(typeof(Button), t);

            GrdMain.Background = colorBrush;
        }

        /// <summary>
        /// An empty or missing icon path leaves the image defined in XAML in place.
        /// </summary>
        private void LoadIcons()
        {
            var path = shellconfig.MenuIconImage;
            LoadBitmapToImage(path, ImgMenu);

            path = shellconfig.CloseIconImage;
            LoadBitmapToImage(path, ImgExit);
        }

        /// <summary>
        /// Relative paths resolve against the executable folder, and Path.Combine returns an
        /// absolute fPath unchanged. A missing file leaves the image as it was.
        /// </summary>
        private void LoadBitmapToImage(string fPath, Image img)
        {
            //// if empty skip
            if (fPath == string.Empty) return;
            //// if invalid abort
            fPath = Path.Combine(currentPath, fPath);
            if (!File.Exists(fPath)) return;


            // BeginInit and EndInit bracket the UriSource assignment so the bitmap loads from that
            // source.
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(fPath, UriKind.RelativeOrAbsolute);
            bitmap.EndInit();
            img.Source = bitmap;
        }

       

        /// <summary>
        /// Called on a thread-pool thread every 100 ms; any exception from the dispatch is reported
        /// with code 931.
        /// </summary>
        private void UpdateAudio(Object source, ElapsedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {

                });
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(931, ex);
            }
        }

        /// <summary>
        /// When muted, shows the muted icon and sets the slider to zero. Otherwise the slider takes
        /// the master volume. The label shows the integer part of the value, so 42.7 becomes 42.
        /// </summary>
        private void SetAudio()
        {
            if (VolumeController.GetMasterVolumeMute())
            {
                imgMute.Source = audioMutedBmp;
                SlVolume.Value = 0;
            }
            else
            {
                imgMute.Source = audioNotMutedBmp;
                SlVolume.Value = VolumeController.GetMasterVolume();
            }
            VolumePercentage.Content = (int)SlVolume.Value;
        }

        /// <summary>
        /// Order matters: InitializeComponent must run before any control is touched, paths must be
        /// set before configs are loaded, and configs must be loaded before SetupScreen, which
        /// reads shellconfig. GrdMain starts transparent and fades in once content renders.
        /// </summary>
        public MainWindow()
        {
            wifi = new Wifi();
            audioMutedBmp = new BitmapImage(new Uri("pack://application:,,,/Resources/geluid_0.png"));
            audioNotMutedBmp = new BitmapImage(new Uri("pack://application:,,,/Resources/geluid_1.png"));
            // A negative master volume disables audio, and ContentRendered then hides the volume
            // controls.
            if (VolumeController.GetMasterVolume() < 0) AudioEnabled = false;

            WindowState = WindowState.Maximized;
            InitializeComponent();

            GrdMain.Opacity = 0;

            CreatePaths();
            LoadConfigs();
            SetupScreen();
            ContentRendered += MainWindow_ContentRendered;
        }

        /// <summary>
        /// Public static fields that CreatePaths and LoadConfigs fill during construction, so they
        /// are readable from elsewhere only after the constructor has run.
        /// </summary>
        public static double screenWidth;
        public static double screenHeight;

        public static string currentPath;
        public static string ShellSettingsPath;
        public static string ShellConfigPath;
        public static string MonitorConfigPath;
        public static string MonitorPath;
        public static string MainMenuPath;

        public static string ndMainMenu;


        public static ConfigReader menuconfig;
        public static ShellConfigReader shellconfig;

        /// <summary>
        /// Every path points into the executable's base directory.
        /// </summary>
        private void CreatePaths()
        {
            // setup paths
            currentPath = AppDomain.CurrentDomain.BaseDirectory;
            ShellSettingsPath = Path.Combine(currentPath, "shellsettings.xml");
            ShellConfigPath = Path.Combine(currentPath, "ShellConfig.xml");
            MonitorConfigPath = Path.Combine(currentPath, "MonitorConfig.xml");
            MonitorPath = Path.Combine(currentPath, "ObmeVia.exe");
            MainMenuPath = Path.Combine(currentPath, "MenuConfig.xml");

            ndMainMenu = "Mainmenu";
        }

        /// <summary>
        /// menuconfig reads MenuConfig.xml and shellconfig reads ShellConfig.xml; the window uses
        /// shellconfig throughout.
        /// </summary>
        private void LoadConfigs()
        {
            // load configs
            menuconfig = new ConfigReader(MainMenuPath);
            shellconfig = new ShellConfigReader(ShellConfigPath);
        }

        /// <summary>
        /// Fires after the first render. It applies config-driven styling and text, starts both
        /// timers, then fades GrdMain from 0 to 1 over 0.75 s.
        /// </summary>
        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            if (!AudioEnabled) GrdVolumeControl.Visibility = Visibility.Collapsed;
            SetColor();
            SetText();
            LoadIcons();

            if (AudioEnabled)
            {
                SlVolume.Value = VolumeController.GetMasterVolume();
                VolumePercentage.Content = (int)SlVolume.Value;
            }

            // timer that updates Wifi and time
            Timer timer = new Timer(2000);
            // System.Timers callbacks run off the UI thread, which is why both handlers go through
            // Dispatcher.
            Timer vtimer = new Timer(100);
            
            timer.Elapsed += UpdateTextWindow;
            vtimer.Elapsed += UpdateAudio;
            timer.Start();
            vtimer.Start();
            
            Utils.FadeObj(GrdMain, 0, 1, 0.75, ChangeVisibility: true);
        }

        /// <summary>
        /// Every 2 s, refreshes the wifi color on the UI thread.
        /// </summary>
        private void UpdateTextWindow(Object source, ElapsedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                SetWifiStatus();
            });
        }
        /// <summary>
        /// An empty WebPage falls back to the default site, and Process.Start hands the URL to the
        /// default browser.
        /// </summary>
        private void BrowserButton_click(object sender, RoutedEventArgs e)
        {
            string path = shellconfig.WebPage;
            if (path == "")
            {
                path = "https://www.tablemaker.example/";
            }
            
            Process.Start(path);
            
        }

        /// <summary>
        /// Expects TeamViewer under the 32-bit Program Files folder. Any launch failure shows a
        /// translated warning and is reported with code 911.
        /// </summary>
        private void TeamViewerButton_click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Environment.GetEnvironmentVariable("ProgramFiles(x86)") + "\\TeamViewer\\TeamViewer.exe";
                Process.Start(path);
            }
            catch (Exception ex)
            {
                shellconfig.Translate(LblWarning, "TeamViewerWarning");
                BugReporter.ReportBug(911, ex);
            }
        }

        private void KeyboardButton_click(object sender, RoutedEventArgs e)
        {
            // Launches the Windows on-screen keyboard from the system directory.
            string path = Environment.SystemDirectory + "\\osk.exe";
            Process.Start(path);
        }


        /// <summary>
        /// When running outside Visual Studio, the shell only minimizes instead of closing;
        /// ImgExit_Up behaves the same way.
        /// </summary>
        private void ExitButton_click(object sender, RoutedEventArgs e)
        {
            if (Utils.IsInVisualStudio())
                Close();
            else
                WindowState = WindowState.Minimized;

        }



        private void ImgExit_Up(object sender, EventArgs e)
        {
            if (Utils.IsInVisualStudio())
                Close();
            else
                WindowState = WindowState.Minimized;
        }

        private void MenuButton_click(object sender, RoutedEventArgs e)
        {
            OpenMenu();
        }

        private void ImgMenu_Up(object sender, EventArgs e)
        {
            OpenMenu();
        }

        /// <summary>
        /// Removes the file name and then one folder from ShellConfigPath, so
        /// C:\App\Shell\ShellConfig.xml gives C:\App. It starts IxnoDex.exe from there, or shows a
        /// translated warning if the file is absent.
        /// </summary>
        private void OpenMenu()
        {
            // strip shell folder from path name
            var path = ShellConfigPath.Substring(0, ShellConfigPath.LastIndexOf(@"\"));
            path = path.Substring(0, path.LastIndexOf(@"\"));

            if (File.Exists(path + @"\IxnoDex.exe"))
            {
                Process.Start(path + @"\IxnoDex.exe");
            }
            else
            {
                shellconfig.Translate(LblWarning, "IxnoDexWarning");
            }
        }



        private void VideoCall_click(object sender, RoutedEventArgs e)
        {
            StartVideoCall();
        }

        /// <summary>
        /// Opens the video-call URL in Firefox from its fixed install path; Process.Start throws if
        /// that executable is absent.
        /// </summary>
        private void StartVideoCall()
        {
            string path = "C:\\Program Files\\Mozilla Firefox\\firefox.exe";
            string url = "http://videocall.tablemaker.example";

            // Start the child process.
            ProcessStartInfo startInfo = new ProcessStartInfo(path);

            startInfo.Arguments = url;

            Process process = Process.Start(startInfo);
        }

        /// <summary>
        /// Debug/advanced options menu handling
        /// </summary>
        private void DebugOptionsButton_Click(object sender, RoutedEventArgs e)
        {
            // A collapsed monitor toggle means the advanced panel is hidden. Each click shows or
            // hides the toggles, the exit button and the version labels together.
            if (BtnMonitorToggle.Visibility == Visibility.Collapsed)
            {
                BtnMonitorToggle.Visibility = Visibility.Visible;
                BtnDebuggerToggle.Visibility = Visibility.Visible;
                // Without the monitor executable, both toggles stay visible but are dimmed and
                // cannot be clicked.
                if (!File.Exists(MonitorPath))
                {
                       
                    BtnMonitorToggle.Opacity = 0.5;
                    BtnMonitorToggle.IsHitTestVisible = false;
                    BtnDebuggerToggle.Opacity = 0.5;
                    BtnDebuggerToggle.IsHitTestVisible = false;
                }
                BtnExit.Visibility = Visibility.Visible;
                LblMonitorVersion.Visibility = LblShellVersion.Visibility = Visibility.Visible;
            }
            else
            {
                BtnMonitorToggle.Visibility = Visibility.Collapsed;
                BtnDebuggerToggle.Visibility = Visibility.Collapsed;
                BtnExit.Visibility = Visibility.Collapsed;
                LblMonitorVersion.Visibility = LblShellVersion.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Flips enableConsolewindow under the dev root of MonitorConfig.xml and saves the file. A
        /// missing element is added first with value 1, and the caption stays unchanged.
        /// </summary>
        private void BtnDebugger_click(object sender, RoutedEventArgs e)
        {
            XDocument xml = XDocument.Load(MonitorConfigPath);

            XElement root = xml.Element("dev");

            if (root.Element("enableConsolewindow") == null)
            {
                root.AddFirst(new XElement("enableConsolewindow", 1));
                // ReplaceNodes puts the modified root back as the document's only node.
                xml.ReplaceNodes(root);
            }
            else
            {
                XElement consoleWindow = root.Element("enableConsolewindow");
                // The new value is the opposite of the value currently in the monitor file.
                if (consoleWindow.Value == "1")
                {
                    // A value of "1" becomes "0" with the off caption; any other value becomes "1"
                    // with the on caption.
                    shellconfig.Translate(TbDebugger, "ConsoleOffButton");
                    consoleWindow.SetValue("0");
                }
                else
                {
                    shellconfig.Translate(TbDebugger, "ConsoleOnButton");
                    consoleWindow.SetValue("1");
                }
            }

            xml.Save(MonitorConfigPath);
        }

        /// <summary>
        /// With no ObmeVia process running, starts the executable if it exists. Otherwise kills
        /// every running instance and applies the off caption once per process.
        /// </summary>
        private void BtnMonitorToggle_Click(object sender, RoutedEventArgs e)
        {
            Process[] monitor = Process.GetProcessesByName("ObmeVia");

            if (monitor.Length == 0)
            {
                if (File.Exists(MonitorPath))
                {
                    //// monitor bestaat
                    Process.Start(MonitorPath);
                    shellconfig.Translate(TbMonitor, "MonitorOnButton");
                }


            }
            else
            {
                foreach (var p in monitor)
                {
                    p.Kill();
                    shellconfig.Translate(TbMonitor, "MonitorOffButton");
                }
            }
        }

        /// <summary>
        /// Flips the screen 180 degrees, either by setting the OS display orientation (tracked by
        /// isRotated) or by animating the layout transform.
        /// </summary>
        private void RotateButton_click(object sender, RoutedEventArgs e)
        {
            // rotate using windows apis
            if (shellconfig.RotateWindows)
            {
                if (!isRotated)
                {
                    WindowsRotator.Rotate(1, WindowsRotator.Orientations.DEGREES_CW_180);
                }
                else
                {
                    WindowsRotator.Rotate(1, WindowsRotator.Orientations.DEGREES_CW_0);
                }
                isRotated = !isRotated;
            }
            else
            {
                // rotate by rotating the layout
                IsHitTestVisible = false;
                // Input is blocked until the animation completes so taps cannot land mid-turn. The
                // angle keeps accumulating: 0, then 180, then 360.
                DoubleAnimation animation = new DoubleAnimation
                {
                    From = rTrans.Angle,
                    To = rTrans.Angle + 180,
                    Duration = TimeSpan.FromSeconds(0.75)
                };
                animation.Completed += (s, ee) =>
                {
                    IsHitTestVisible = true;
                };
                rTrans.BeginAnimation(RotateTransform.AngleProperty, animation);
            }

        }



        /// <summary>
        /// Opens C:\ in the shell. On failure it reports code 912 and retries with the executable
        /// folder; a second failure is reported with that fallback path.
        /// </summary>
        private void FileExplorerButton_click(object sender, RoutedEventArgs e)
        {
            string path = "c:\\";

            try
            {
                try
                {
                    Process.Start(path);
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(912, path, ex);
                    path = AppDomain.CurrentDomain.BaseDirectory;
                    Process.Start(path);
                }

            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(912, path, ex);
            }
        }
        /// <summary>
        /// The exit button in the advanced panel closes the window outright, even outside Visual
        /// Studio.
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Skips the refresh while VolumeEditing is set, so the slider is not pulled from under the
        /// user's finger.
        /// </summary>
        private void OnStateChange(object sender, EventArgs e)
        {
            if (!VolumeEditing)
            {
                SlVolume.Value = VolumeController.GetMasterVolume();
                VolumePercentage.Content = (int)SlVolume.Value;
            }
        }

        #region VolumeControllers
        /// <summary>
        /// Inverts the master mute, then lets SetAudio refresh the icon, slider and label.
        /// </summary>
        private void MuteButton_onClick(object sender, RoutedEventArgs e)
        {
            if (VolumeController.GetMasterVolumeMute())
            {
                VolumeController.SetMasterVolumeMute(false);
                SetAudio();
            }
            else
            {
                VolumeController.SetMasterVolumeMute(true);
                SetAudio();
            }
        }
        /// <summary>
        /// Clears mute before applying the slider value, so moving the slider makes the new volume
        /// audible.
        /// </summary>
        private void SLVolume_ValueChanged(object sender, EventArgs e)
        {
            VolumeController.SetMasterVolumeMute(false);
            VolumeController.SetMasterVolume((float)SlVolume.Value);
            VolumePercentage.Content = (int) SlVolume.Value;
        }
        #endregion
        /// <summary>
        /// Starts true; only the constructor can clear it, when the master volume reads negative.
        /// </summary>
        private readonly bool AudioEnabled = true;
    }
}
