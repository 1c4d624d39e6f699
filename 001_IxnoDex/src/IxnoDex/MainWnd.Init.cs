/*
 * Starts the menu window and runs its hidden stop screen. The constructor only wires events.
 * Main_Loaded calls InitApplication, which finds the data folder and reads the config, and
 * StartMenu then runs a one-time start-up chain in which each step posts its name to
 * Utils.StartupStatus. Pressing or holding the stop logos opens a PIN pad. Its input comes from
 * on-screen buttons or a keyboard hook, builds pCode, and ProcessCode turns each four-character
 * code into an action. The confirm, volume and statistics dialogs close through HideBlockGrid,
 * which resumes animation unless the menu changed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Collections.Generic;
using Obraro;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Linq;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Management;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Media.Imaging;


namespace IxnoDex
{
    public partial class Main : Window, IDisposable
    {
        /// <summary>
        /// Clears the press-and-hold, flick, tap-feedback and touch-feedback stylus flags on
        /// mWindow, so touches there get no system press-and-hold right-click, no flick gestures
        /// and no feedback visuals.
        /// </summary>
        private void DisableStylus()
        {
            Stylus.SetIsPressAndHoldEnabled(mWindow, false);
            Stylus.SetIsFlicksEnabled(mWindow, false);
            Stylus.SetIsTapFeedbackEnabled(mWindow, false);
            Stylus.SetIsTouchFeedbackEnabled(mWindow, false);
        }

        /// <summary>
        /// Installs the keyboard hook and routes its key events to KbListener_OnKeyPressed. That
        /// handler drops every key unless the stop grid is visible, so the hook only matters while
        /// the PIN pad is open.
        /// </summary>
        private void InitKeyboard()
        {
            Utils.StartupStatus = "Initializing keyboard";
            kbListener = new KeyboardListener();
            kbListener.HookKeyboard();
            kbListener.OnKeyPressed += KbListener_OnKeyPressed;
        }

        /// <summary>
        /// Builds the config from Utils.ConfigFilePath and also exposes it through Utils.mConfig,
        /// for code that holds no reference to this window. It then loads the language and demo day
        /// count before sending package data. IsNewMenu must already be decided here, because
        /// ConfigReader receives it. The settings screen gets the data folder, loses its ZentaTra
        /// button when that feature is off, and shows the same version text as lblVersion.
        /// </summary>
        private bool InitConfig()
        {
            Utils.StartupStatus = "Reading config file";
            this.config = new ConfigReader(Utils.ConfigFilePath, IsNewMenu);
            Utils.mConfig = this.config;
            InitLanguage();
            LoadDemoDayNum();
            SendPackageData(null);
            
            SendAllPackageData();

            setScreen.BasePath = _dataDir;
            if (!config.ZentaTraEnabled)
            {
                setScreen.BtnZentaTra.Visibility = Visibility.Collapsed;
            }
            GetEditLevel();
            if (config.ShowCopyright)
            {
                setScreen.lblVer.Content = AppVersion.copyName + AppVersion.ver;
            }
            else
            {
                setScreen.lblVer.Content = AppVersion.copyDate + AppVersion.ver;
            }

            return true;
        }

        /// <summary>
        /// Sets EditLevel, the string that ProcessCode compares with "None" and "Disabled" to gate
        /// the EDIT and SETT codes and the ZentaTra PIN. When ZentaTra is enabled, the configured
        /// level is replaced by the result of Utils.GetOption.
        /// </summary>
        public void GetEditLevel()
        {
            EditLevel = config.EditLevel;


            if (config.ZentaTraEnabled)
            {
                EditLevel = Utils.GetOption("Disabled|None|Basic|Complete|Mode|Settings|ProSettings|FullSettings|Edit", 99);
            }
        }
        /// <summary>
        /// Fills ServiceTag through GetServiceTag and shows it on lblServiceTag. InitApplication
        /// calls this before InitConfig has created the config.
        /// </summary>
        private void InitServiceTag()
        {
            Utils.StartupStatus = "Reading ServiceTag";
            GetServiceTag();
            lblServiceTag.Content = ServiceTag;
        }

        private void ScanMenuStructure()
        { 
            Utils.StartupStatus = "Scanning menu structure";
            if (Utils.IsSingleMenu())
            {               
            }
        }

        /// <summary>
        /// With DoubleScreen set, makes the window one fixed, non-maximised frame over the virtual
        /// desktop. Its width is the full virtual width, and its height is the larger of
        /// screenHeight and the virtual height. SwapScreen then moves it left by half the virtual
        /// width and up by the height difference. For example, two 1920x1080 monitors side by side
        /// give a 3840 wide window at Left -1920 and Top 1080 - 1080 = 0. Without DoubleScreen
        /// nothing changes.
        /// </summary>
        private void InitScreen()
        {
            Utils.StartupStatus = "Initializing screen";
            if (config.DoubleScreen)
            {
                // The window leaves the maximised state first, because a maximised window's size
                // and position come from the system rather than from the Width, Height, Left and
                // Top set below.
                ResizeMode = System.Windows.ResizeMode.NoResize;      
                WindowState = System.Windows.WindowState.Normal;
                this.screenWidth = SystemParameters.VirtualScreenWidth;
                screenHeight = Math.Max(screenHeight, SystemParameters.VirtualScreenHeight);
                Width = screenWidth;
                Height = screenHeight;
                Left = 0;
                Top = 0;
                if (config.SwapScreen)
                {
                    Left = (-SystemParameters.VirtualScreenWidth / 2);
                    Top = SystemParameters.PrimaryScreenHeight - SystemParameters.VirtualScreenHeight;
                }
            }
        }

        /// <summary>
        /// Chooses how to draw the background from config.BackGroundImageLocation. Video extensions
        /// go to LoadBackgroundVideo. Locations containing "?" go to the InitBackground(string)
        /// overload. Anything else loads as a still image followed by SetBackgroundMode. The video
        /// and still-image paths clear SwitchBackVisible, while the "?" path leaves it to the
        /// overload. A new menu first exports its default background.
        /// </summary>
        private void InitBackground()
        {
            Utils.StartupStatus = "Initializing background";
            if (IsNewMenu) ExportDefaultBackground();
            
            string bgImage = config.BackGroundImageLocation;
            string extension = Path.GetExtension(bgImage);
            string MediaExtensions = ".wmv;.avi;.mp4;.m4v";
            // Path.GetExtension keeps the leading dot, so "intro.mp4" gives ".mp4", which is found
            // inside the semicolon-separated list.
            if (MediaExtensions.Contains(extension))
            {                
                LoadBackgroundVideo(bgImage);
                config.SwitchBackVisible = false;

            }
            else
            {
                if (bgImage.Contains("?"))
                {
                    InitBackground(bgImage);
                }
                else
                {
                    LoadBackgroundImage(bgImage);
                    SetBackgroundMode();
                    config.SwitchBackVisible = false;
                }
            }

            // The canvas colour and the version label are set on every branch above.
            AppCanvas.Background = new SolidColorBrush(Utils.HexToColor(config.BackgroundColor, "", 0));

            if (config.ShowCopyright)
            {
                lblVersion.Content = AppVersion.copyName + AppVersion.ver;
            }
            else
            {
                lblVersion.Content = AppVersion.copyDate + AppVersion.ver;
            }

            // Waiting synchronously on an empty action at ContextIdle priority makes the
            // dispatcher first finish its queued higher-priority work, including layout and
            // rendering. This puts the new background on screen before start-up continues.
            Dispatcher.Invoke(() => { }, DispatcherPriority.ContextIdle);

        }



        /// <summary>
        /// Called from the constructor so that Loaded is subscribed before the window is shown,
        /// since Main_Loaded starts the whole start-up chain. Unhandled dispatcher exceptions and
        /// application exit also go to handlers on this window.
        /// </summary>
        private void AddHandlers()
        {
            Utils.StartupStatus = "Adding handlers";
            Loaded += Main_Loaded;
            ContentRendered += Main_ContentRendered;
            Closed += Main_Closed;
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            Application.Current.Exit += Current_Exit;
            IsHitTestVisibleChanged += Main_IsHitTestVisibleChanged;
        }

        private void InitBlueTooth()
        {
            Utils.StartupStatus = "Initializing Bluetooth";
            if (config.ToggleBlueTooth)
            {
                ToggleBluetooth();
            }
        }

        /// <summary>
        /// Looks for Resources\Metrokiller.exe beside the running executable. When the file exists
        /// and Utils.CheckLocal returns false, it sets MetroKiller and launches the file with the
        /// /s argument. Any failure, such as a start error, is reported to BugReporter with id 842,
        /// and start-up goes on. The local _dataDir here is a separate variable that hides the
        /// class-level data folder.
        /// </summary>
        private void StartKiller()
        {
            
            try
            {
                string _dataDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                _dataDir = Path.Combine(_dataDir, "Resources\\Metrokiller.exe");
                bool ck = Utils.CheckLocal();
                if (File.Exists(_dataDir) && !Utils.CheckLocal())
                {
                    MetroKiller = true;
                    Process mProc = new Process();

                    mProc.StartInfo = new ProcessStartInfo(_dataDir);
                    mProc.StartInfo.Arguments = " /s";

                    mProc.Start();
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(842, ex);
            }

        }
        /// <summary>
        /// Hides the taskbar when config.HideTaskBar is set. Calling ShowHideTaskBar with any
        /// string other than "Hide" shows it again.
        /// </summary>
        public void AdaptEnvironment()
        {
            if (config.HideTaskBar)
            {
                ShowHideTaskBar("Hide");
            }

            KillCharm();

        }

        /// <summary>
        /// Acts only on NT-family systems at version 6.2.9200 or later. System.Version compares
        /// part by part, so 6.3 and 10.0 also pass.
        /// </summary>
        private void KillCharm()
        {
            Version minVersion = new Version(6, 2, 9200, 0);

            if (Environment.OSVersion.Platform == PlatformID.Win32NT  && Environment.OSVersion.Version >= minVersion)
            {
                
                try
                {
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Finds the taskbar by its window class "Shell_traywnd" and calls SetWindowPos with zeros
        /// for the insert-after handle, position and size, plus a hide or show flag. Only the
        /// exact, case-sensitive string "Hide" hides it; every other value shows it.
        /// </summary>
        private void ShowHideTaskBar(string HideOrShow)
        {
            IntPtr hwndTB = FindWindow("Shell_traywnd", "");
            if (HideOrShow == "Hide")
            {
                SetWindowPos(hwndTB, 0, 0, 0, 0, 0, SWP_HIDEWINDOW);
            }
            else
            {
                SetWindowPos(hwndTB, 0, 0, 0, 0, 0, SWP_SHOWWINDOW);
            }
        }

        /// <summary>
        /// Checks for the runtime's core DLL under both the 32-bit and the native Program Files
        /// paths, and acts only when both are missing. If the installer sits in the Resources
        /// folder beside the data folder, it warns the user, starts the installer and requests that
        /// the window close; the remaining StartMenu steps still run in this call. If the installer
        /// is absent, it only warns. Any exception is reported with id 895 and a generic warning is
        /// shown.
        /// </summary>
        private void CheckEnvironment()
        {
            Utils.StartupStatus = "Checking environment";
            try
            {

                string SystemPath = System.IO.Path.GetDirectoryName(_dataDir);
                string runtimeFolder = System.IO.Path.Combine(SystemPath, "Resources");
                string runtimePath = System.IO.Path.Combine(runtimeFolder, "SurfaceRuntime.msi");

                string[] check = { "C:\\Program Files (x86)\\Microsoft Surface\\v2.0\\Microsoft-Surface-Core.man.dll", "C:\\Program Files\\Microsoft Surface\\v2.0\\Microsoft-Surface-Core.man.dll" };

                if (!File.Exists(check[0]) &&
                    !File.Exists(check[1]))
                {
                    if (File.Exists(runtimePath))
                    {
                        MessageBox.Show("Your system is missing the Surface Runtime, which is vital to run the applications in this menu.\n\nThe menu application will close down and installation of the runtime will start now.\n This will only need to be done once.\n\n");
                        try
                        {
                            Process.Start(runtimePath);
                        }
                        catch
                        {
                            BugReporter.ReportBug(895, " Couldn't start the installer.");
                        }

                        Close();

                    }
                    else
                    {

                        MessageBox.Show("Your system is missing the Surface Runtime, which may be vital to run the applications in this menu.\n\nIf applications fail to start, try to get a file called SurfaceRuntime.msi to install the necessary components.");
                    }
                }

            }
            catch (Exception ex)
            {
                // The inner exception's message is used when there is one, and the outer message
                // otherwise.
                BugReporter.ReportBug(895, ex.InnerException?.Message ?? ex.Message, ex);
                MessageBox.Show("Something went wrong checking for the Surface Runtime, which may be vital to run the applications in this menu.\n\nIf applications fail to start, try to get a file called SurfaceRuntime.msi to install the necessary components.");
            }
        }

        #region Code related

        /// <summary>
        /// Shows a spinning wait image over MainGrid. It uses wait.png from the data folder when
        /// that file exists, and the packaged transparent logo otherwise. The rotation pivots on
        /// the image centre, and one full turn takes 24 seconds.
        /// </summary>
        private void ShowWait()
        {
            string MasksettingsPath = _dataDir + "\\wait.png";
            if (!File.Exists(MasksettingsPath))
            {
                MasksettingsPath = "pack://application:,,,/Resources/Obraro_trans.png";
            }
            BitmapImage maskImage = new BitmapImage(new Uri(MasksettingsPath));

            double wd = maskImage.PixelWidth;
            double ht = maskImage.PixelHeight;
            // Images over 400 pixels on either side are scaled down with their aspect ratio kept.
            // For example, 800x600 becomes 400x300 (600 * 400 / 800), and 300x500 becomes 240x400
            // (300 * 400 / 500).
            if (wd > 400 || ht > 400) { if (wd > ht) { ht = ht * (400d / wd); wd = 400; } else { wd = wd * (400d / ht); ht = 400; } }
            waitImage = new System.Windows.Controls.Image
            {
                Stretch = System.Windows.Media.Stretch.Uniform,
                Width = wd,
                Height = ht,
                Opacity = 0.75,
                Source = maskImage,
                RenderTransform = new RotateTransform(0, wd / 2, ht / 2)
            };

            MainGrid.Children.Add(waitImage);
            // Hit testing is off so touches pass through the spinning image to the controls
            // beneath it.
            waitImage.IsHitTestVisible = false;


            // Create a storyboard to apply the animation.
            Storyboard waitstb = new Storyboard();
            waitstb.Duration = new Duration(TimeSpan.FromSeconds(24));

            // Create a DoubleAnimation to rotate the grid.
            DoubleAnimation myDoubleAnimation = new DoubleAnimation();

            myDoubleAnimation.From = 0;
            myDoubleAnimation.To = 360;
            myDoubleAnimation.Duration = waitstb.Duration;
            // Each completed 24-second turn restarts the storyboard while the image is still
            // visible, so it spins without end. After HideWait collapses the image, the current
            // turn finishes and no new one begins.
            waitstb.Completed += (s, e) =>
            {
                if (waitImage.Visibility == Visibility.Visible) { waitstb.Begin(); }
            };
            // Configure the animation to target the waitImage RenderTransform object's 
            // Angle property.
            Storyboard.SetTarget(myDoubleAnimation, waitImage);
            Storyboard.SetTargetProperty(myDoubleAnimation,
                new PropertyPath("(UIElement.RenderTransform).(RotateTransform.Angle)"));
            waitstb.Children.Add(myDoubleAnimation);

            // Begin the storyboard.
            waitstb.Begin();


        }

        /// <summary>
        /// Only collapses the image and leaves it in MainGrid. The storyboard's Completed handler
        /// sees the collapsed state and stops looping.
        /// </summary>
        private void HideWait()
        {
            if (waitImage != null)
            {
                waitImage.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion
        #region rotation

        /// <summary>
        /// Uses reflection on non-public WPF members to drop tablet devices from the input system,
        /// and does nothing when no tablet devices are reported. It first reads the internal
        /// StylusLogic property of InputManager.Current. Only when that is non-null does it
        /// repeatedly call the collection's non-public HandleTabletRemoved with index 0. Because
        /// these members are internal, InvokeMember throws if a WPF build lacks them.
        /// </summary>
        public static void DisableWPFTabletSupport()
        {
            // Get a collection of the tablet devices for this window.  
            TabletDeviceCollection devices = System.Windows.Input.Tablet.TabletDevices;

            if (devices.Count > 0)
            {
                // Get the Type of InputManager.
                Type inputManagerType = typeof(System.Windows.Input.InputManager);

                // Call the StylusLogic method on the InputManager.Current instance.
                object stylusLogic = inputManagerType.InvokeMember("StylusLogic",
                System.Reflection.BindingFlags.GetProperty |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic, null,
                InputManager.Current, null);

                if (stylusLogic != null)
                {
                    Type stylusLogicType = devices.GetType();

                    // Loop until there are no more devices to remove.
                    int devicesBefore = (devices.Count + 1);
                    while (devices.Count > 0)
                    {
                        // Remove the first tablet device in the devices collection.
                        stylusLogicType.InvokeMember("HandleTabletRemoved",
                            System.Reflection.BindingFlags.InvokeMethod |
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.NonPublic, null,
                            devices, new object[] { (uint)0 });

                        // devicesBefore drops by one on each pass and is compared with the live
                        // count. Any difference ends the loop with a Win32Exception, so callers
                        // must be ready for this method to throw.
                        devicesBefore--;
                        if (devices.Count != devicesBefore)
                            throw new Win32Exception("Unable to remove real-time stylus support.");
                    }
                }
            }
        }
        #endregion

        #region LogoStuff
        /// <summary>
        /// Right-button releases are ignored, because right-button presses reload the background
        /// instead. touchUp is set by the touch handler and swallows the mouse-up that WPF promotes
        /// from the same touch, so one lift is processed once.
        /// </summary>
        private void StopLogo_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Right)
            {
                if (touchUp)
                {
                    touchUp = false;
                }
                else
                {
                    ProcessUp(sender);
                }
            }
        }

        /// <summary>
        /// Marks the lift as coming from touch before processing it, so the promoted mouse-up that
        /// follows is skipped.
        /// </summary>
        private void StopLogo_PreviewTouchUp(object sender, System.Windows.RoutedEventArgs e)
        {
            touchUp = true;
            ProcessUp(sender);
        }

        /// <summary>
        /// With StopCount above 1, a lift only lowers the count of presses on the logo, never below
        /// zero, and shows the count in lblDebug. With StopCount of 1 or less, a single lift opens
        /// the stop screen, rotated when the top logo was used.
        /// </summary>
        private void ProcessUp(object sender)
        {
            if (config.StopCount>1)
            {
                touchCount = Math.Max(touchCount - 1, 0);
                lblDebug.Content = touchCount.ToString();
            }
            else
            {
                ShowStopScreen(sender == StopLogoTop);
            }
           
        }

        /// <summary>
        /// A right-button press reloads the background and is marked handled, so it goes no
        /// further. Other presses go through the same touch and mouse de-duplication as the up
        /// handlers.
        /// </summary>
        private void StopLogo_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                LoadBackground();
                e.Handled = true;
            }
            else
            {
                if (touchDown)
                {
                    touchDown = false;
                }
                else
                {
                    ProcessDown(sender);
                }
            }
        }

        private void StopLogo_PreviewTouchDown(object sender, System.Windows.RoutedEventArgs e)
        {
            touchDown = true;
            ProcessDown(sender);
        }

        /// <summary>
        /// With StopCount above 1, counts presses that overlap in time. Each press here adds one
        /// and each lift in ProcessUp removes one, so the stop screen opens only when that many
        /// presses are down together. For example, with StopCount 3, three fingers placed in turn
        /// give counts 1, 2 and 3, and the third opens the screen. Lifting one finger in between
        /// drops the count back. With StopCount 1 or less, presses do nothing here.
        /// </summary>
        private void ProcessDown(object sender)
        {
            if (config.StopCount>1)
            {
                touchCount = Math.Max(touchCount + 1, 0);
                lblDebug.Content = touchCount.ToString();
                if (touchCount>=config.StopCount)
                {            
                    ShowStopScreen(sender == StopLogoTop);
                }
            }

        }
        #endregion LogoStuff

        #region shutdown
        /// <summary>
        /// Sets the angle only when the grid's RenderTransform is already a RotateTransform; any
        /// other transform leaves the grid unchanged.
        /// </summary>
        private void RotateGrid(Grid grd, double angle)
        {
            var r = grd.RenderTransform as RotateTransform;
            if (r != null)
                r.Angle = angle;
        }

        /// <summary>
        /// Only GridDialogs is rotated.
        /// </summary>
        private void RotateAllGrids(double angle)
        {
            RotateGrid(GridDialogs, angle);
        }

        /// <summary>
        /// Opens the PIN pad and resets its state: touch count, typed code, placeholder text and
        /// tryCount go back to their start values, and doAnimate pauses animation. The dialog grid
        /// turns 180 degrees when the top logo opened it and back to 0 otherwise, and GridsRotated
        /// records which. The shutdown label shows the translated message followed by the shutdown
        /// PIN only when ShutDownCodeVisible is set.
        /// </summary>
        private void ShowStopScreen(bool rotated)
        {
            GridsRotated = rotated;
            touchCount = 0;
            lblDebug.Content = touchCount.ToString();
            if (rotated)      
            {
                RotateAllGrids(180);
            }
            else
            {
                RotateAllGrids(0);
            }
            
            doAnimate = false;
            BlockGrid.Visibility = Visibility.Visible;
            StopGrid.Visibility = Visibility.Visible;
            // pCode must be an empty string here, not null, before any key or button arrives,
            // because those handlers read its Length.
            pCode = "";
            codeBlock.Text = ". . . .";
            tryCount = 0;
            if (config.ShutDownCodeVisible)
            {
                lblShutdown.Content = lReader.GetTranslation("ShutdownMessage", true) + config.ShutdownPinCode;
                lblShutdown.Visibility = Visibility.Visible;
            }
            else
                lblShutdown.Visibility = Visibility.Collapsed;
        }


        private void HideStopScreen()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            HideBlockGrid();
        }


        /// <summary>
        /// Removes the input-blocking overlay. Animation resumes only when Utils.menuChanged is
        /// clear; otherwise doAnimate stays false, and SetScreen_IsVisibleChanged rebuilds the
        /// menu.
        /// </summary>
        private void HideBlockGrid()
        {
            BlockGrid.Visibility = Visibility.Collapsed;
            if (!Utils.menuChanged)
            {
                doAnimate = true;
                StartAnimation();
            }
        }

  

        /// <summary>
        /// Each digit button appends its digit. btnB removes the last character, and on an empty
        /// code it leaves it empty. ProcessCode runs for every button, including btnX, so btnX
        /// first re-checks the unchanged code and then closes the pad.
        /// </summary>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btn0) { pCode = pCode + "0"; }
            if (sender == btn1) { pCode = pCode + "1"; }
            if (sender == btn2) { pCode = pCode + "2"; }
            if (sender == btn3) { pCode = pCode + "3"; }
            if (sender == btn4) { pCode = pCode + "4"; }
            if (sender == btn5) { pCode = pCode + "5"; }
            if (sender == btn6) { pCode = pCode + "6"; }
            if (sender == btn7) { pCode = pCode + "7"; }
            if (sender == btn8) { pCode = pCode + "8"; }
            if (sender == btn9) { pCode = pCode + "9"; }
            if (sender == btnB)
            {
                if (pCode.Length > 0)
                {
                    pCode = pCode.Substring(0, pCode.Length - 1);
                }
            }
            ProcessCode();
            if (sender == btnX) { HideStopScreen(); }
        }

        /// <summary>
        /// Works only while the stop grid is visible. Main-row and number-pad digit keys map to "0"
        /// through "9". Other keys use their Key enum name, which is a single upper-case letter for
        /// A to Z, so the length test drops names like "Space" or "Enter". For example, typing E,
        /// X, 1, T builds "EX1T". ProcessCode runs only when the code changed, so Backspace on an
        /// empty code does nothing.
        /// </summary>
        private void KbListener_OnKeyPressed(object sender, KeyPressedArgs e)
        {
            if (StopGrid.Visibility != System.Windows.Visibility.Visible)
            {
                return;
            }

            string prevCode = pCode;
            try
            {
                Key key = e.KeyPressed;

                if (key == Key.Back)
                {
                    if (pCode.Length > 0)
                    {
                        pCode = pCode.Substring(0, pCode.Length - 1);
                    }
                }
                else
                {
                    string pKey = key.ToString();
                    if (key == Key.D0 || key == Key.NumPad0) { pKey = "0"; }
                    if (key == Key.D1 || key == Key.NumPad1) { pKey = "1"; }
                    if (key == Key.D2 || key == Key.NumPad2) { pKey = "2"; }
                    if (key == Key.D3 || key == Key.NumPad3) { pKey = "3"; }
                    if (key == Key.D4 || key == Key.NumPad4) { pKey = "4"; }
                    if (key == Key.D5 || key == Key.NumPad5) { pKey = "5"; }
                    if (key == Key.D6 || key == Key.NumPad6) { pKey = "6"; }
                    if (key == Key.D7 || key == Key.NumPad7) { pKey = "7"; }
                    if (key == Key.D8 || key == Key.NumPad8) { pKey = "8"; }
                    if (key == Key.D9 || key == Key.NumPad9) { pKey = "9"; }
                    string keyList = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                    if (pKey.Length == 1)
                    {
                        if (keyList.Contains(pKey))
                        {
                            pCode = pCode + pKey;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // The failure is reported with the current code and key, and any change made
                // before it is still processed below.
                BugReporter.ReportBug(898, ("Code: " + pCode + " - Key: " + e.KeyPressed.ToString()), ex);
            }
            if (pCode != prevCode)
            {
                ProcessCode();
            }

        }

        /// <summary>
        /// Shows pCode in codeBlock, and when it is exactly four characters runs the first matching
        /// action in a fixed order. The configured shutdown, close, volume, stats and web PINs are
        /// tested before the built-in words, so a configured PIN equal to a built-in word wins.
        /// EDIT needs an EditLevel other than None and Disabled, while SETT and the ZentaTra PIN
        /// need anything but Disabled. A code failing its check falls through to later tests, and
        /// with no other match to DoSomethingElse. Codes longer than four characters trigger
        /// nothing. Nothing runs unless canStart is true and the stop grid is visible.
        /// </summary>
        private void ProcessCode()

        {
            try
            {
                if (canStart && StopGrid.Visibility == System.Windows.Visibility.Visible)
                {
                    if (pCode.Length == 0)
                    {
                        codeBlock.Text = ". . . .";
                        return;
                    }
                    else
                    {
                        codeBlock.Text = pCode;
                    }
                    // The built-in words are compared case-sensitively. Keyboard input yields
                    // upper-case letters, which match them.
                    string CodeSettings = "EDIT";
                    string CodeSetSettings = "SETT";
                    string CodeSetSettings2 = "SET2";
                    string CodeConfigSettings = "MODE";
                    string CodeShowTime = "TIME";
                    string CodeServiceTag = "SERV";
                    string CodeDemo = "DEMO";
                    string CodeDeactDemo = "DEMX";
                    string CodeRemoveDemo = "DEMY";
                    string ExitMenu = "EX1T";
                    string CheckLicense = "CHCK";
                    string CodeActivate = "ACTI";

                    if (pCode.Length == 4)
                    {
                        if (pCode == config.ShutdownPinCode) { DoShutdown(); }
                        else
                        if (pCode == config.CloseMenuPinCode || pCode == ExitMenu) { DoCloseMenu(); }
                        else
                        if (pCode == config.VolumePinCode) { DoShowVolume(); }
                        else
                        if (pCode == config.StatPinCode) { DoShowStats(); }
                        else
                        if (pCode == config.WebPinCode) { DoShowWeb(); }
                        else
                        if (pCode == CodeShowTime) { DoShowTime(); }
                        else
                        if (pCode == CodeServiceTag) { DoShowServiceTag(); }
                        else
                        if (pCode == CodeSettings && EditLevel != "None" && EditLevel != "Disabled") { DoShowEdit(); }
                        else
                        if (pCode == CodeSetSettings && EditLevel != "Disabled") { DoShowSettings(false); }
                        else
                        if (pCode == CodeSetSettings2) { DoShowSettings(true); }
                        else
                        if (pCode == CodeConfigSettings) { DoShowModeSettings(); }
                        else
                        if (pCode == config.ZentaTraPinCode && EditLevel != "Disabled") { if (config.AppMakerEnabled) DoShowAppInstall(); else if (config.ZentaTraEnabled) DoShowAppInstall(); else DoSomethingElse(); }
                        else
                        if (pCode == config.AppMakerPinCode) { if (config.AppMakerEnabled) DoShowAppInstall(); else DoSomethingElse(); }
                        else
                        if (pCode == CodeDemo) { DoActivateDemo(); }
                        else
                        if (pCode == CodeDeactDemo) { DoDeactivateDemo(); }
                        else
                        if (pCode == CodeRemoveDemo) { DoRemoveDemo(); }
                        else
                        if (pCode == CheckLicense) { DoCheckLicense(); }
                        else
                        if (pCode == CodeActivate) { DoActivate(); }

                        //no match
                        else { DoSomethingElse(); }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any action is reported with id 899 and the code that triggered
                // it, and is not passed on.
                BugReporter.ReportBug(899, pCode, ex);
            }

        }

        /// <summary>
        /// Reacts only when the settings screen collapses: it rebuilds the menu if settings changed
        /// it, closes the PIN pad, hides the loader and app installer panels, and redraws. The
        /// handler unsubscribes itself, so it handles one close per subscription and must be
        /// attached again before the settings screen next closes.
        /// </summary>
        private void SetScreen_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (setScreen.Visibility == System.Windows.Visibility.Collapsed)
            {
                if (Utils.menuChanged)
                {
                    SetupMenu();
                }
                HideStopScreen();
                setScreen.IsVisibleChanged -= SetScreen_IsVisibleChanged;
                Settings.ttLoader.Visibility = System.Windows.Visibility.Collapsed;
                Settings.appInstaller.Visibility = System.Windows.Visibility.Collapsed;

                RedrawScreen();
            }
        }
        #endregion




        #region confirmshutdown

        /// <summary>
        /// The click and touch-down variants share one cancel path, so either kind of input
        /// cancels.
        /// </summary>
        private void BtnShutdownNo_Click(object sender, RoutedEventArgs e)
        {
            CancelShutDown();
        }
        private void BtnShutdownNoTouchDown(object sender, RoutedEventArgs e)
        {
            CancelShutDown();
        }

        /// <summary>
        /// Besides hiding the confirm grid and its info text, it puts the grid back to height 240,
        /// so the next opening starts from that size.
        /// </summary>
        private void CancelShutDown()
        {
            ConfirmShutdownGrid.Visibility = System.Windows.Visibility.Collapsed;
            TbInfoShutdown.Visibility = System.Windows.Visibility.Collapsed;
            ConfirmShutdownGrid.Height = 240;
            HideBlockGrid();
        }
        private void BtnShutdownYes_Click(object sender, RoutedEventArgs e)
        {

            ShutdownSystem();
        }
        private void BtnShutdownYesTouchDown(object sender, RoutedEventArgs e)
        {
            ShutdownSystem();
        }

        #endregion

        #region confirmclosemenu

        private void BtnCloseNo_Click(object sender, RoutedEventArgs e)
        {
            ConfirmCloseGrid.Visibility = System.Windows.Visibility.Collapsed;
            HideBlockGrid();
        }
        /// <summary>
        /// Unlike the click handler, the touch variant also hides VolumeGrid.
        /// </summary>
        private void BtnCloseNoTouchDown(object sender, RoutedEventArgs e)
        {
            ConfirmCloseGrid.Visibility = System.Windows.Visibility.Collapsed;
            VolumeGrid.Visibility = System.Windows.Visibility.Collapsed;
            HideBlockGrid();
        }
        /// <summary>
        /// Closing the window runs Main_Closed, which AddHandlers subscribed.
        /// </summary>
        private void BtnCloseYes_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void BtnCloseYesTouchDown(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Puts the code display back to its placeholder when the lift dialog closes.
        /// </summary>
        private void BtnCloseLift_Click(object sender, RoutedEventArgs e)
        {
            LiftGrid.Visibility = System.Windows.Visibility.Collapsed;
            codeBlock.Text = ". . . .";
            HideBlockGrid();
        }
        /// <summary>
        /// Takes the live volume from sControl only when it exists and is enabled. It then saves
        /// the settings to XML in every case, and copies config.Volume into configVolume so both
        /// hold the same value.
        /// </summary>
        private void BtnCloseVolume_Click(object sender, RoutedEventArgs e)
        {
            VolumeGrid.Visibility = System.Windows.Visibility.Collapsed;
            if (sControl != null && sControl.Enabled)
            {
                config.Volume = sControl.Volume;
            }
            config.SaveXMLSettings("");
            configVolume = config.Volume;
            codeBlock.Text = ". . . .";
            HideBlockGrid();
        }
        /// <summary>
        /// Keeps veVolume1 and the sound control in step with the slider. The 0 to 100 percentage
        /// goes to veVolume1 as a truncated int and to sControl as a 0 to 1 fraction; for example,
        /// 45.7 gives 45 and 0.457. The writes are skipped when veVolume1 already equals the slider
        /// value. The label updates on every change and shows "Volume: 45%" here.
        /// </summary>
        private void SlVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (veVolume1.Value!=slVolume.Value)
            {              
                veVolume1.Value = (int)slVolume.Value;
                sControl.Volume = (float)slVolume.Value/100f;
            }
            tbVolume.Text = "Volume: " + ((int)slVolume.Value).ToString() + "%";
        }
        #endregion

        #region stats
        /// <summary>
        /// Uses HideStopScreen rather than HideBlockGrid, so the PIN pad closes together with the
        /// statistics.
        /// </summary>
        private void BtnCloseStat_Click(object sender, RoutedEventArgs e)
        {
            StatGrid.Visibility = System.Windows.Visibility.Collapsed;
            HideStopScreen();
        }


        /// <summary>
        /// Rebuilds the statistics table from scratch, with one row per appInfoList key: display
        /// name, launch count, average time per launch, short-run count and total time played, the
        /// times in seconds. The name is the part after the first underscore, so "12_Puzzle" shows
        /// "Puzzle". An id with no underscore is shown whole, since IndexOf returns -1 and
        /// Substring(0) keeps everything.
        /// </summary>
        private void ShowStats(Stats wStats)
        {
            spStats.Children.Clear();

            foreach (string _appId in appInfoList.Keys)
            {
                StackPanel sp1 = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
                spStats.Children.Add(sp1);


                Label labelapp = new Label
                {
                    Background = Brushes.Transparent,
                    Foreground = Brushes.White,
                    Width = 200,
                    Height = 40,
                    Margin = new Thickness(0, 8, 0, 0),
                    FontSize = 20,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    IsHitTestVisible = false
                };
                int _progSepPoint = _appId.IndexOf("_");
                labelapp.Content = _appId.Substring(_progSepPoint + 1);
                sp1.Children.Add(labelapp);

                Label labelLaunches = new Label
                {
                    Background = Brushes.Transparent,
                    Foreground = Brushes.White,
                    Width = 60,
                    Height = 40,
                    Margin = new Thickness(0, 8, 0, 0),
                    FontSize = 20,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                labelLaunches.Content = wStats.GetPlays(_appId);
                sp1.Children.Add(labelLaunches);

                Label labelTimePP = new Label
                {
                    Background = Brushes.Transparent,
                    Foreground = Brushes.White,
                    Width = 80,
                    Height = 40,
                    Margin = new Thickness(0, 8, 0, 0),
                    FontSize = 16,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                // The average uses integer division with the play count raised to at least 1. An
                // app never launched therefore shows its total time and avoids a division by zero.
                // For example, 600 seconds over 4 plays gives 150, shown as 00:02:30.
                int _timePerApp = wStats.GetTimePlayed(_appId) / (Math.Max(wStats.GetPlays(_appId), 1));
                TimeSpan interval_pp = TimeSpan.FromSeconds(_timePerApp);
                labelTimePP.Content = interval_pp.ToString();
                sp1.Children.Add(labelTimePP);

                Label labelShorts = new Label
                {
                    Background = Brushes.Transparent,
                    Foreground = Brushes.White,
                    Width = 60,
                    Height = 40,
                    Margin = new Thickness(0, 8, 0, 0),
                    FontSize = 20,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                labelShorts.Content = wStats.GetShorts(_appId);
                sp1.Children.Add(labelShorts);

                Label labelTimeApp = new Label
                {
                    Background = Brushes.Transparent,
                    Foreground = Brushes.White,
                    Width = 80,
                    Height = 40,
                    Margin = new Thickness(0, 8, 0, 0),
                    FontSize = 16,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                _timePerApp = wStats.GetTimePlayed(_appId);
                TimeSpan interval = TimeSpan.FromSeconds(_timePerApp);
                labelTimeApp.Content = interval.ToString();
                sp1.Children.Add(labelTimeApp);

            }
        }

        #endregion

      

        #region license
        private string productRegistryKey = "SOFTWARE\\Obraro\\System";
        private string LicenseData = null;
        private string LicenseDataError = null;
        #endregion

        #region layoutVideo
        private readonly List<MediaElement> layoutVideos = new List<MediaElement>();
        #endregion

        #region animation
        private double relSize = 1;

        
        /// <summary>
        /// One Random per window, created once and reused for every draw.
        /// </summary>
        private readonly Random randGen = new Random();

        #endregion



  

        private bool screenPrepared = false;
        public int AnimationCount = 0;
        public int DeactCount = 0;
        public bool DeactActive = false;

        #region MirrorScreen
        private readonly List<System.Windows.UIElement> lstMirror = new List<System.Windows.UIElement>();
        #endregion

        #region elratra
        private string ElratraStatus = "waiting";
        #endregion elratra




        #region Info

        public bool GridsRotated = false;




        #endregion

        #region slideview
        private string curTag = "";
        private bool infoTouched = false;
        private readonly string InfoPath = "resources\\info\\slideview.exe";
        #endregion

        #region screensaver

        public int screensaverCounter = 0;
        public string screensaverApp = "";
        public int screensaverID = -1;
        #endregion

        #region web widget
        private bool ExplorerKilled = false;
        private string LastUpdateMessage = "";
        private string webPath = "https://www.kioskmenu.example/update";
        #endregion

        #region demo activation
        private readonly int TotalDemoDayNum = 32;
        #endregion


        #region web
        private bool webTouched = false;
        #endregion

        #region Settings
        private bool DoInstallRuntime = false;
        #endregion

        #region screentest
        private bool imgTouched = false;
        #endregion


        #region Sound control
        float _systemVolume = -1f;
        #endregion

        #region binding



        private readonly System.ComponentModel.BackgroundWorker bgWorker = new System.ComponentModel.BackgroundWorker();
        #endregion



        private bool AppListAvailable = false;

        private bool MenuSetupStarted = false;
        private bool FirstMenuRun = true;


        #region Code related
        /// <summary>
        /// Starts null until ShowStopScreen sets it to an empty string. The pad handlers read its
        /// Length, so they rely on the stop screen having been opened.
        /// </summary>
        private string pCode = null;


        #endregion

        #region animation
        /// <summary>
        /// ShowStopScreen clears it, and HideBlockGrid sets it again only when the menu is
        /// unchanged.
        /// </summary>
        public bool doAnimate = true;
        #endregion

        /// <summary>
        /// Number of presses currently on a stop logo; it is used only when StopCount is above 1.
        /// </summary>
        private int touchCount = 0;
        /// <summary>
        /// touchDown and touchUp are set by the touch handlers and cleared by the next matching
        /// mouse handler, so a mouse event promoted from a touch is processed once.
        /// </summary>
        private bool touchDown = false;
        private bool touchUp = false;

        /// <summary>
        /// ProcessCode does nothing while this is false.
        /// </summary>
        public bool canStart = true;
        /// <summary>
        /// InitApplication sets this when the data folder does not exist yet. It triggers the
        /// default-background export and InitNewMenu, and skips InitLicense.
        /// </summary>
        public bool IsNewMenu = false;
        /// <summary>
        /// Only builds the XAML tree and attaches handlers. All start-up work waits for Loaded.
        /// </summary>
        public Main()
        {
            InitializeComponent();

            AddHandlers();
        }

        /// <summary>
        /// WPF raises ContentRendered after Loaded, so ShowCloseButtons runs once the start-up in
        /// Main_Loaded has finished and the first frame is drawn.
        /// </summary>
        private void Main_ContentRendered(object sender, EventArgs e)
        {
            ShowCloseButtons();
        }


      

        public void Dispose()
        {

        }

        /// <summary>
        /// Runs the whole start-up, then caches BlockGrid in grdBlock and reads the native window
        /// handle, which exists once the window is loaded. It then fades the window to full opacity
        /// and gathers system info when SystemInfo is set.
        /// </summary>
        private void Main_Loaded(object sender, RoutedEventArgs e)
        {
            InitApplication();
            grdBlock = BlockGrid;
            curHandle = new WindowInteropHelper(this).Handle;
            // Animate the opacity
            Utils.StartupStatus = "Fading window";
            Utils.FadeTo(this, 1.0, 0.2);
            if (config.SystemInfo) Utils.GetSystemInfo();
           
        }

        /// <summary>
        /// Order matters here. _dataDir is taken from the config file's folder, and IsNewMenu is
        /// set when that folder is missing; both happen before InitConfig, which passes IsNewMenu
        /// to ConfigReader. After the config loads, either the monitor starts, or explorer is
        /// stopped and the helper is launched. StartMenu runs after either branch.
        /// </summary>
        private void InitApplication()
        {
            // The version is written only in single-menu mode.
            if (Utils.IsSingleMenu())
            {
                AppVersion.WriteVersion();
            }
            InitServiceTag();
            Utils.CheckActivation();
            _dataDir = System.IO.Path.GetDirectoryName(Utils.ConfigFilePath);
            if (!System.IO.Directory.Exists(_dataDir)) IsNewMenu = true;
            if (!InitConfig())
            {
                Close();
                return;
            }
            else {
                if (config.MonitorEnabled)
                {
                    // Started with the menu's own command line once IsNewMenu is set: unpacking the monitor creates the data folder.
                    ObmeVia.MonitorStarter.Start(Environment.GetCommandLineArgs().Skip(1).ToArray(), ObmeVia.MonitorStarter.DoExtractMonitor);
                }
                else
                {
                    KillExplorer();
                    StartKiller();
                }
                StartMenu();
            }
        }

        /// <summary>
        /// Runs the start-up chain once, guarded by isFirstTime. The order carries dependencies:
        /// InitScreen sizes the window before InitBackground fills it, FileScanner.MaxSearchLevel
        /// is set before SetupMenu, and InitNewMenu follows SetupMenu. A new menu skips
        /// InitLicense. The update check runs last, and only when CheckForUpdate is set.
        /// </summary>
        private void StartMenu()
        {

            if (isFirstTime)
            {
                // The flag is cleared before any step runs, so a later call, even one made from
                // inside a step below, skips the whole chain.
                isFirstTime = false;

                InitWindow();
                if (!IsNewMenu) InitLicense();                
                InitKeyboard();

                CheckEnvironment();
                GetStats();
                ScanMenuStructure();
                InitBlueTooth();

                InitSound();

                InitLanguage();
              

                InitScreen();

                InitBackground();

                InitScreensaver();

                InitNFC();
                InitBackgroundApp();
                InitAppOfTheDay();
                InitAppLog();

                FileScanner.MaxSearchLevel = config.MaxSearchLevel;

                SetupMenu();
                if (IsNewMenu) InitNewMenu();
                
                KillShell();

                if (config.CheckForUpdate)
                {
                    CheckForUpdate();
                }
                else
                {
                    Utils.StartupStatus = "Skipped update check";
                }

            }

           
        }

        /// <summary>
        /// Static access to the data folder that InitApplication derives from Utils.ConfigFilePath;
        /// it holds that folder only after InitApplication has run.
        /// </summary>
        public static string DataDir
        {
            get
            {

                return _dataDir;
            }
        }

    }
}
