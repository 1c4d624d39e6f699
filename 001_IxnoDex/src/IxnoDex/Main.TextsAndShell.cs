using Obraro;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using Window = System.Windows.Window;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>

    public partial class Main
    {
        #region     -   Logo Text   -

        /// <summary>
        /// Add texts loaded from settings
        /// </summary>
        private Viewbox AddText(int tt, Canvas wCanvas = null, bool Mirrored = false)
        {
            // With no target canvas given, the item goes on AppCanvas. The method returns null
            // when the item must not appear: empty text, or an action whose program can't be
            // found.
            if (wCanvas == null)
                wCanvas = AppCanvas;
            Viewbox? newViewbox;
            string? LogoText = config.LogoText(tt);
            // Title placeholders are replaced before the emptiness test, so a text made only of a
            // placeholder still shows as long as the menu name is not empty.
            if (LogoText.Contains(strSubstTitle))
                LogoText = LogoText.Replace(strSubstTitle, GetMenuName());
            if (LogoText.Contains(strSubstTitleUpper))
                LogoText = LogoText.Replace(strSubstTitleUpper, GetMenuName().ToUpper());
            if (string.IsNullOrEmpty(LogoText))
                return null;

            newViewbox = new Viewbox();
            int xLoc = config.LogoImageX(tt);
            int yLoc = config.LogoImageY(tt);
            int imageSize = config.LogoImageSize(tt);
            int angle = config.LogoImageAngle(tt);
            double rotateTime = config.LogoImageRotateTime(tt);
            double opacity = config.LogoImageOpacity(tt);
            string? Action = config.Action(tt);
            bool NeedsInternet = config.NeedsInternet(tt);
            bool SkipCheck = config.SkipCheck(tt);
            string? fontName = config.LogoFont(tt);
            string? fontColor = config.LogoFontColor(tt);
            string? BackgroundColor = config.LogoBackgroundColor(tt);

            // Mirrored copies are placed point-symmetrically about the screen and turned half a
            // circle. For example, on a 1920-wide screen an X of 400 becomes 1520, and an angle of
            // 30 becomes 210. An angle of -1 becomes 179 here, so a mirrored copy skips the
            // random-angle branch further down.
            if (Mirrored)
            {
                xLoc = (int)screenWidth - config.LogoImageX(tt);
                yLoc = (int)screenHeight - config.LogoImageY(tt);
                angle = config.LogoImageAngle(tt) + 180;
            }

            // Unless SkipCheck is set, an item whose StartApp target exists neither at its own
            // path nor in the data directory is dropped by returning null. Actions with no file
            // name, such as "Close", always pass the check.
            if (!string.IsNullOrWhiteSpace(Action))
            {
                if (!SkipCheck && !CheckAction(Action))
                    return null;
            }
            try
            {
                // The viewbox joins the canvas before its content is built. If a later step
                // throws, the error is reported and the partly built viewbox stays on the canvas
                // and is still returned.
                wCanvas.Children.Add(newViewbox);
                var TextBlock = new TextBlock
                {
                    Text = LogoText,
                    FontFamily = new FontFamily(fontName),
                    Foreground = new SolidColorBrush(Utils.HexToColor(fontColor, "", 0)),
                    Background = new SolidColorBrush(Utils.HexToColor(BackgroundColor, "", 0))
                };
                // Only the exact strings "Bold" and "Light" change the weight. Any other value
                // keeps the default weight.
                if (config.LogoFontWeight(tt) == "Bold")
                    TextBlock.FontWeight = FontWeights.Bold;
                if (config.LogoFontWeight(tt) == "Light")
                    TextBlock.FontWeight = FontWeights.Light;
                Size textSize = Utils.MeasureSize(TextBlock, imageSize);
                // A non-zero spacing swaps the single TextBlock for a horizontal row with one
                // TextBlock per character. Half the spacing goes on each side of each character,
                // so neighbours end up about one full spacing apart.
                if (config.LogoTextSpacing(tt) != 0)
                {
                    double xm = config.LogoTextSpacing(tt) / 2;
                    var stackPanel = new StackPanel
                    {
                        Orientation = Orientation.Horizontal
                    };
                    newViewbox.Child = stackPanel;
                    char[] characters = LogoText.ToCharArray();
                    foreach (char ch in characters)
                    {
                        TextBlock = new TextBlock
                        {
                            Text = ch.ToString(),
                            FontFamily = new FontFamily(fontName),
                            Foreground = new SolidColorBrush(Utils.HexToColor(fontColor, "", 0)),
                            Background = new SolidColorBrush(Utils.HexToColor(BackgroundColor, "", 0)),
                            Margin = new Thickness(xm, 0, xm, 0)
                        };
                        if (config.LogoFontWeight(tt) == "Bold")
                            TextBlock.FontWeight = FontWeights.Bold;
                        if (config.LogoFontWeight(tt) == "Light")
                            TextBlock.FontWeight = FontWeights.Light;
                        stackPanel.Children.Add(TextBlock);
                        // The layout is updated after each character so that ActualWidth and
                        // ActualHeight are real values. After the last character, textSize holds
                        // the size of the whole row and replaces the measured size of the single
                        // TextBlock.
                        stackPanel.UpdateLayout();
                        textSize.Width = stackPanel.ActualWidth;
                        textSize.Height = stackPanel.ActualHeight;
                    }
                }
                else
                    newViewbox.Child = TextBlock;
                // The width is fixed to the configured size and the height follows the text's
                // aspect ratio. For example, a size of 300 with text measuring 200x50 gives a
                // 300x75 box.
                newViewbox.Width = imageSize;
                newViewbox.Height = imageSize * textSize.Height / textSize.Width;
                double w = newViewbox.Width;
                double h = newViewbox.Height;

                newViewbox.Opacity = opacity;
                // Left and top are offset by half the box size so that (xLoc, yLoc) is the item's
                // centre, truncated to whole pixels. For the 300x75 box this is xLoc-150 and
                // yLoc-37.
                Canvas.SetLeft(newViewbox, (int)(xLoc - (w / 2)));
                Canvas.SetTop(newViewbox, (int)(yLoc - (h / 2)));
                // The rotation pivots on the box centre, which matches the centred placement
                // above.
                var rt = new RotateTransform
                {
                    CenterX = w * .5,
                    CenterY = h * .5
                };
                // An angle of -1 asks for a random start angle from 0 to 359, because the upper
                // bound of Next is exclusive.
                if (angle == -1)
                {
                    angle = Utils.randGen.Next(0, 360);
                }
                rt.Angle = angle;
                newViewbox.RenderTransform = rt;
                if (rotateTime != 0)
                {
                    StartRotate(rt, rotateTime);
                }

                if (!string.IsNullOrWhiteSpace(Action))
                {
                    // Touch and mouse both trigger the action. StartApp's infoTouched flag stops a
                    // second event from starting the program again while the flag is set.
                    newViewbox.TouchUp += (b, e) =>
                    {
                        HandleAction(newViewbox!, Action);
                    };
                    newViewbox.MouseDown += (b, e) =>
                    {
                        HandleAction(newViewbox, Action);
                    };
                }
                // Both "StartApp:" and "StartAppAndClose:" begin with "StartApp", so both get the
                // internet check and the self-reference check.
                if (Action.StartsWith("StartApp"))
                {
                    // An item that needs internet while none is available is shown at half opacity
                    // and stops receiving input.
                    if (NeedsInternet && !Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
                    {
                        newViewbox.IsHitTestVisible = false;
                        newViewbox.Opacity = 0.5;
                    }
                    // A path without a colon is taken as relative to DataDir. For example,
                    // "Apps\x.exe" becomes DataDir\Apps\x.exe, while "C:\x.exe" is kept as it is.
                    string? appFile = GetAppPath(GetAppFileName(Action));
                    if (!appFile.Contains(":"))
                        appFile = Path.Combine(DataDir, appFile);
                    // The running menu's own executable is expected in DataDir's parent folder. An
                    // item that would start this very menu is dimmed to half its configured
                    // opacity and disabled.
                    string? menuFile = Path.GetDirectoryName(DataDir);
                    menuFile = Path.Combine(menuFile, Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName));
                    if (Utils.NormalizePath(appFile) == Utils.NormalizePath(menuFile))
                    {
                        newViewbox.Opacity = opacity / 2;
                        newViewbox.IsHitTestVisible = false;
                    }
                }
                // The shadow is added last, once the size, position and transform are final.
                AddLogoShadow(newViewbox, tt);
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(846, LogoText, e, "");
            }

            return newViewbox;
        }

        /// <summary>
        /// Returns true when the action names no file. Otherwise it returns whether the file exists
        /// either at the path part of the action, or as the whole file name joined to the data
        /// directory.
        /// </summary>
        private bool CheckAction(string Action)
        {

            string? appFileName = GetAppFileName(Action);
            if (string.IsNullOrWhiteSpace(appFileName))
                return true;

            string? appPath = GetAppPath(appFileName);
            if (!File.Exists(appPath))
                appPath = Path.Combine(_dataDir!, appFileName);

            return File.Exists(appPath);
        }

        /// <summary>
        /// Returns an empty string for actions that start no program. The two prefixes never both
        /// match: "StartAppAndClose:" does not start with "StartApp:" because the two differ at the
        /// ninth character.
        /// </summary>
        private string? GetAppFileName(string Action)
        {
            string? fName = string.Empty;

            if (Action.StartsWith("StartApp:"))
            {
                fName = Action.Replace("StartApp:", "");
            }
            if (Action.StartsWith("StartAppAndClose:"))
            {
                fName = Action.Replace("StartAppAndClose:", "");
            }
            return fName;
        }

        /// <summary>
        /// Actions outside the three recognised forms do nothing. "Close" must match exactly.
        /// </summary>
        private void HandleAction(System.Windows.UIElement? el, string Action)
        {
            if (Action == "Close")
            {
                Close();
            }
            if (Action.StartsWith("StartApp:"))
            {
                StartApp(Action.Replace("StartApp:", ""), el);
            }
            if (Action.StartsWith("StartAppAndClose:"))
            {
                StartApp(Action.Replace("StartAppAndClose:", ""), el, true);
            }
        }
        /// <summary>
        /// infoTouched is set before the launch, so later calls do nothing while the flag stays
        /// set. EnableInfo is handed to Utils.StartApplication together with the element, the
        /// argument and the close flag.
        /// </summary>
        private void StartApp(string fName, System.Windows.UIElement el, bool DoClose = false)
        {
            if (!infoTouched)
            {
                infoTouched = true;
                string appPath = GetAppPath(fName);
                string argument = "";
                // Everything after the first " -" is treated as the argument. For example,
                // "viewer.exe -full" gives the path "viewer.exe" and the argument " -full", with
                // its leading space kept. A "-http" argument loses its dash, so an address is
                // passed on bare.
                string rawPath = fName.Replace(" -", "|").Split('|')[0];
                if (rawPath != fName)
                {
                    argument = fName.Replace(rawPath, "");
                }
                argument = argument.Replace("-http", "http");
                // If the parsed path does not exist, the whole action text, arguments included, is
                // joined to the data directory as a fallback.
                if (!File.Exists(appPath))
                {
                    appPath = Path.Combine(_dataDir, fName);
                }
                Utils.StartApplication(appPath, el, new Action(EnableInfo), argument, DoClose);
            }
        }
        /// <summary>
        /// Paths starting with '.' are rooted at DataDir first. The text is then cut at the first "
        /// -", so ".\a.exe -x" yields DataDir\.\a.exe.
        /// </summary>
        private string GetAppPath(string fName)
        {
            if (fName.StartsWith("."))
            {
                fName = Path.Combine(DataDir, fName);
            }
            string bareName = fName.Replace(" -", "|");
            string[] arr = bareName.Split('|');
            string appPath = arr[0];
            return appPath;
        }
        #endregion

        #region     -   Menu Controls   -

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the mirrored items' layout space, so they don't move
        /// when shown again.
        /// </summary>
        private void ShowMirrorImages()
        {
            for (int i = 0; i < lstMirror.Count; i++)
                lstMirror[i].Visibility = Visibility.Visible;
        }
        private void HideMirrorImages()
        {
            for (int i = 0; i < lstMirror.Count; i++)
                lstMirror[i].Visibility = Visibility.Hidden;
        }

        private void InitBack()

        {
            try
            {
                // Both background switch buttons share one brush and one margin. The side margin
                // starts at 240 and drops by 80 for each hidden mode or shutdown button: 240 with
                // both visible, 160 with one hidden, 80 with both hidden.
                mbBack1.BackgroundBrush = mbBack2.BackgroundBrush = new SolidColorBrush(config.ButtonBackgroundColor);
                mbBack1.Visibility = mbBack2.Visibility = Visibility.Visible;
                double h = 240;
                if (!config.ModeVisible)
                    h -= 80;
                if (!config.ShutDownVisible)
                    h -= 80;
                mbBack1.Margin = mbBack2.Margin = new Thickness(h, 32, h, 32);


            }
            catch (Exception e)
            {
                BugReporter.ReportBug(333, "- Background switch - ", e);
            }
        }

        private void ImgBack_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            LoadBackground();
        }
        private void ImgBack_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            LoadBackground();
        }

        /// <summary>
        /// Picks a random background, different from the one stored in settings whenever more than
        /// one exists, and saves the new index so the next run or touch moves on again. With a
        /// single file the index is always 0 and nothing is saved. Callers need bgFiles to be
        /// non-empty.
        /// </summary>
        private void LoadBackground()
        {
            curBack = IxnoDex.Properties.Settings.Default.LastBackground;
            int newBak = Utils.randGen.Next(0, bgFiles.Count);
            if (bgFiles.Count > 1)
            {
                while (newBak == curBack)
                {
                    newBak = Utils.randGen.Next(0, bgFiles.Count);
                }
                IxnoDex.Properties.Settings.Default.LastBackground = newBak;
                IxnoDex.Properties.Settings.Default.Save();
            }
            curBack = newBak;
            string fName = bgFiles[curBack];
            BackgroundImage.Source = Utils.LoadBitmap(fName);
            // The mode is applied after the new image is set, because tranquil mode may average
            // the colours of that image.
            SetBackgroundMode();
        }

        private void SetBackgroundMode()
        {
            // Tranquil mode saves the current animation type and turns animation off. The standard
            // branch restores the saved type, so this branch must have run before it for the
            // restore to be meaningful.
            if (config.UseTranquilMode && config.AppModeIsTranquil)
            {
                memAnimationType = config.AnimationType;
                config.AnimationType = "None";

                LogoCanvas.Opacity = config.TranquilLogoOpacity;
                BackgroundImage.Visibility = Visibility.Hidden;
                // A configured screen colour other than "#00000000" fills the grid directly.
                // Otherwise the grid takes the average colour of the current background bitmap, if
                // there is one.
                if (config.ScreenBackgroundColor != "#00000000")
                    MainGrid.Background = new SolidColorBrush(Utils.HexToColor(config.ScreenBackgroundColor, "", 0));
                else
                {
                    BitmapImage bi = (BitmapImage)BackgroundImage.Source;
                    if (bi != null)
                    {
                        MainGrid.Background = new SolidColorBrush(Utils.AverageColor(bi));
                    }
                }
            }
            else
            {
                BackgroundImage.Visibility = Visibility.Visible;
                LogoCanvas.Opacity = 1;
                config.AnimationType = memAnimationType;
            }
        }
        /// <summary>
        /// The file name must contain a '?'; the text before it is the pattern. For example,
        /// "C:\bg\back?.jpg" gives "back", and every .png, .jpg or .jpeg file in C:\bg whose name
        /// contains "back" is collected.
        /// </summary>
        public void InitBackground(string? fName)
        {
            string? shortName = Path.GetFileName(fName);
            string? dirName = Path.GetDirectoryName(fName);
            int p = shortName.IndexOf("?");
            string? tName = shortName.Substring(0, p);
            if (Directory.Exists(dirName))
            {
                string[] files = Directory.GetFiles(dirName);
                bgFiles = new List<string>();
                for (int i = 0; i < files.Length; i++)
                {
                    string fn = Path.GetFileName(files[i]);
                    string? ext = Path.GetExtension(fn).ToLower();
                    if (fn.Contains(tName) && ((ext == ".png") || (ext == ".jpg") || (ext == ".jpeg")))
                    {
                        bgFiles.Add(files[i]);
                    }
                }
                if (bgFiles.Count > 0)
                {
                    LoadBackground();
                }
                // With fewer than two images there is nothing to switch to, so the background
                // switch is turned off in config.
                if (!(bgFiles.Count > 1))
                {
                    config.SwitchBackVisible = false;
                }
            }
        }

        /// <summary>
        /// With Manual loaded behaviour nothing plays by itself: playback starts in the Loaded
        /// handler, and MediaEnded rewinds to zero and plays again, which loops the video. The
        /// volume is set on the 0 to 1 scale, so 0.1 is a tenth of full volume.
        /// </summary>
        private void LoadBackgroundVideo(string fName)
        {
            BackgroundVideo.Source = new Uri(fName);
            BackgroundVideo.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
            BackgroundVideo.Loaded += BackgroundVideo_Loaded;
            BackgroundVideo.MediaEnded += BackgroundVideo_MediaEnded;
            BackgroundVideo.Visibility = Visibility.Visible;
            BackgroundVideo.Volume = .1;
            curVideo = BackgroundVideo;
        }
        private void BackgroundVideo_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
        {
            BackgroundVideo.Stop();
            BackgroundVideo.Position = new TimeSpan(0);
            BackgroundVideo.Play();
        }

        private void BackgroundVideo_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            BackgroundVideo.Play();
        }

        /// <summary>
        /// Sets the image directly, without touching the rotation list or the stored index.
        /// </summary>
        public void LoadBackgroundImage(string? BackgroundFile)
        {
            BackgroundImage.Source = Utils.LoadBitmap(BackgroundFile);
        }
        /// <summary>
        /// Uses the same '?' pattern rule as InitBackground to delete every matching image. A
        /// location without '?' is deleted as one file.
        /// </summary>
        public void DeleteBackgroundImages()

        {
            string? loc = config.BackGroundImageLocation;
            if (loc.Contains("?"))
            {

                string? shortName = Path.GetFileName(loc);
                string? dirName = Path.GetDirectoryName(loc);
                int p = shortName.IndexOf("?");
                string? tName = shortName.Substring(0, p);
                if (Directory.Exists(dirName))
                {
                    string[] files = Directory.GetFiles(dirName);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string fn = Path.GetFileName(files[i]);
                        string? ext = Path.GetExtension(fn).ToLower();
                        if (fn.Contains(tName) && ((ext == ".png") || (ext == ".jpg") || (ext == ".jpeg")))
                        {
                            System.IO.File.Delete(files[i]);
                        }
                    }
                }
            }
            else
            {
                System.IO.File.Delete(loc);
            }
        }

        #endregion

        #region     -   App of the Day   -
        /// <summary>
        /// Does nothing unless DailyApp is set. The three lists are recreated before loading, so a
        /// repeated call starts from empty lists and does not add apps twice.
        /// </summary>
        private void InitAppOfTheDay()
        {

            Utils.StartupStatus = "Initializing App of the Day";
            if (!config.DailyApp)
                return;
            ScanForApps();
            CompleteAppNameList = new List<string>();
            CompleteAppPathList = new List<string>();
            CompleteAppIconList = new List<string>();

            foreach (string appXmlPath in AllAppLists)
            {
                LoadAllApps(appXmlPath);
            }
        }

        /// <summary>
        /// The name, path and icon lists grow together, one entry per existing executable, so they
        /// stay index-aligned. A missing icon adds "" to keep that alignment. IxnoDex.exe itself is
        /// skipped, and nothing is added unless ApplistEnabled is set.
        /// </summary>
        private void LoadAllApps(string appXmlPath)
        {
            if (!File.Exists(appXmlPath))
                return;
            if (config.ApplistEnabled)
            {
                AppReader appReader = new AppReader(appXmlPath);
                string appFolder = System.IO.Path.GetDirectoryName(appXmlPath);

                for (int i = 0; i < appReader.AppNum; i++)
                {
                    if (appReader.AppExe(i) != "IxnoDex.exe")
                    {
                        string pPath = System.IO.Path.Combine(appFolder, appReader.AppPath(i));
                        string aPath = System.IO.Path.Combine(pPath, appReader.AppExe(i));
                        if (File.Exists(aPath))
                        {
                            CompleteAppNameList.Add(appReader.AppName(i));
                            CompleteAppPathList.Add(aPath);
                            string iPath = appReader.AppIconPath(i)!;
                            if (!string.IsNullOrWhiteSpace(iPath))
                            {
                                iPath = System.IO.Path.Combine(pPath, iPath);
                                CompleteAppIconList.Add(iPath);
                            }
                            else
                                CompleteAppIconList.Add("");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the full path of every applist.xml found by FileScanner, starting at the folder
        /// of the config file.
        /// </summary>
        private void ScanForApps()
        {

            AllAppLists = new List<string>();
            FileScanner.MaxSearchLevel = 1000;

            var files = FileScanner.FindFile(System.IO.Path.GetDirectoryName(Utils.GetConfigFilePath()), "applist.xml", 0, false);
            foreach (var file in files)
            {
                AllAppLists.Add(file.Value.FullName);
            }
        }

        /// <summary>
        /// Relies on appNameList and appIconList having at least as many entries as appPathList.
        /// Removing _dataDir makes the stored path and icon relative to the data directory before
        /// each app is written, and the file is saved once at the end.
        /// </summary>
        private void SaveCompleteList()
        {
            appReader = new AppReader(appXmlPath);
            for (int i = 0; i < appPathList.Count; i++)
            {
                string appName = appNameList[i];
                string path = appPathList[i].Replace(_dataDir, "");
                string icon = appIconList[i].Replace(_dataDir, "");
                appReader.CreateApp(appName, path, icon);
            }
            appReader.SaveXML();
        }
        #endregion

        #region     -   Language   -

        /// <summary>
        /// Exports the language file for the configured language, then builds the static
        /// LanguageReader that both this method and Translate use. If no language is set, the
        /// reader is given an empty path. An export failure is reported and does not stop the
        /// captions from being filled.
        /// </summary>
        private void InitLanguage()
        {
            Utils.StartupStatus = "Initializing language";
            string languageFile = "Language-" + config.Language + ".xml";

            //fill folder 'language'
            try
            {
                ExportFile(languageFile, "Languages", false);
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(933, languageFile, e, "");
            }

            string lngFolder = "";
            if (!string.IsNullOrWhiteSpace(config.Language))
            {
                lngFolder = Path.Combine(_dataDir, languageFile);
            }

            // Read language file
            lReader = new LanguageReader(lngFolder!);

            btnCloseYes.Content = lReader.GetTranslation("Yes", true);
            btnCloseNo.Content = lReader.GetTranslation("No", true);
            btnShutdownYes.Content = lReader.GetTranslation("Yes", true);
            btnShutdownNo.Content = lReader.GetTranslation("No", true);

            tbAskForPinCode.Text = lReader.GetTranslation("AskForPinCode", true);
            TbConfirmShutdown.Text = lReader.GetTranslation("ConfirmShutdown", true);
            TbInfoShutdown.Text = lReader.GetTranslation("InfoShutdown", true);

            tbConfirmCloseApp.Text = lReader.GetTranslation("ConfirmCloseApp", true);
            tbLift.Text = lReader.GetTranslation("Lift", true);
            tbVolume.Text = lReader.GetTranslation("Volume", true);

            tbSTCaption.Text = lReader.GetTranslation("EnterServiceTag", true);
            btnST_OK.Content = lReader.GetTranslation("OK", true);
            btnST_Cancel.Content = lReader.GetTranslation("Cancel", true);

            tbScreenMode.Text = lReader.GetTranslation("ScreenMode", true);
            rbModeFlat.Content = lReader.GetTranslation("ModeFlat", true);
            rbModeUp.Content = lReader.GetTranslation("ModeUp", true);
            lblTranquilMode.Content = lReader.GetTranslation("Backgrounds", true);
            rbModeTranquil.Content = lReader.GetTranslation("ModeTranquil", true);
            rbModeStandard.Content = lReader.GetTranslation("ModeStandard", true);
            tbModeChange.Text = lReader.GetTranslation("ModeChanging", true);
            btnMode_OK.Content = lReader.GetTranslation("OK", true);
            btnApplyMode.Content = lReader.GetTranslation("Apply", true);
            btnShowStopScreen.Content = lReader.GetTranslation("CloseScreen", true);

            cbShutDownButton2.Content = lReader.GetTranslation("ShutDownButton", true);
            cbShowShutDownCode2.Content = lReader.GetTranslation("ShowShutDownCode", true);
            cbShowDate2.Content = lReader.GetTranslation("ShowDate", true);
            cbShowTime2.Content = lReader.GetTranslation("ShowTime", true);
            cbShowMenuName2.Content = lReader.GetTranslation("ShowMenuName", true);

            tbUpdate.Text = lReader.GetTranslation("UpdateAvailable", true);

            //Settings
            setScreen.tbSettingsTitle.Text = lReader.GetTranslation("SettingsTitle", true);
            setScreen.tbSettingsCaption.Text = lReader.GetTranslation("SettingsCaptionInit", true);
            setScreen.BtnZentaTra.Content = lReader.GetTranslation("NewZentaTra", true);
            setScreen.BtnAppMaker.Content = lReader.GetTranslation("NewApp", true);
            setScreen.BtnOK.Content = lReader.GetTranslation("OK", true);
            setScreen.cbCloseButtons.Content = lReader.GetTranslation("CloseButtons", true);
            setScreen.cbVolumeButtons.Content = lReader.GetTranslation("VolumeButtons", true);
            setScreen.cbSettingsButtons.Content = lReader.GetTranslation("SettingsButtons", true);
            setScreen.cbInfoButtons.Content = lReader.GetTranslation("InfoButtons", true);
            setScreen.cbShutDownButton.Content = lReader.GetTranslation("ShutDownButton", true);
            setScreen.cbShowShutDownCode.Content = lReader.GetTranslation("ShowShutDownCode", true);
            setScreen.cbRoundIcon.Content = lReader.GetTranslation("RoundIcon", true);
            setScreen.cbRoundText.Content = lReader.GetTranslation("RoundText", true);
            setScreen.cbUseCamera.Content = lReader.GetTranslation("UseCamera", true);
            setScreen.cbShowDate.Content = lReader.GetTranslation("ShowDate", true);
            setScreen.cbShowTime.Content = lReader.GetTranslation("ShowTime", true);
            setScreen.cbShowMenuName.Content = lReader.GetTranslation("ShowMenuName", true);
            setScreen.BtnBackground.Content = lReader.GetTranslation("ChangeBackground", true);
            setScreen.lblRestart.Content = lReader.GetTranslation("SettingRestart", true);

            setScreen.SettingsDialog.tbDialog.Text = lReader.GetTranslation("DeleteApp", true);
            setScreen.SettingsDialog.btnDialogYes.Content = lReader.GetTranslation("Yes", true);
            setScreen.SettingsDialog.btnDialogNo.Content = lReader.GetTranslation("No", true);
            setScreen.SettingsDialog.btnDialogOK.Content = lReader.GetTranslation("OK", true);

            TbUpdateHeader.Text = lReader.GetTranslation("UpdateHeader", true);
            TbUpdateMessage.Text = lReader.GetTranslation("UpdateMessage", true);
            BtnUpdate_OK.Content = lReader.GetTranslation("UpdateOK", true);
            BtnUpdate_Later.Content = lReader.GetTranslation("UpdateLater", true);
        }
        /// <summary>
        /// A three-letter "txt" or "att" prefix is removed before the lookup, so "txtVolume" looks
        /// up "Volume". Any failure, including a missing reader, is reported and yields an empty
        /// string.
        /// </summary>
        public static string Translate(string key)
        {
            try
            {
                if (key.StartsWith("txt") || key.StartsWith("att"))
                {
                    key = key.Substring(3, key.Length - 3);
                }
                return lReader.GetTranslation(key, true);
            }
            catch
            {
                BugReporter.ReportBug(311, key);
                return string.Empty;
            }
        }


        #endregion

        #region     -   Update   -
        /// <summary>
        /// Nothing happens when BugReporter.CheckServer returns true. update.xml next to the config
        /// file is deleted only when the key matches, at least one app exists and every app
        /// activates, so a partial failure keeps the file and the activation is tried again on the
        /// next call.
        /// </summary>
        public void ActivateUpdate()
        {
            try
            {
                if (Obraro.BugReporter.CheckServer())
                    return;
                string Path = System.IO.Path.GetDirectoryName(Utils.ConfigFilePath);
                Path = System.IO.Path.Combine(Path, "update.xml");
                if (File.Exists(Path))
                {
                    string key = ReadKey(Path);
                    if (EvaluateKey(key))
                    {
                        if (appPathList.Count > 0)
                        {
                            if (ActivateApps())
                            {
                                Utils.DeleteFile(Path);
                            }
                        }
                    }
                    else
                    {
                        BugReporter.ReportBug(834, "read key: " + Utils.Base64Decode(key) + " - should be: " + GetRoot());
                    }
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(834, e);
            }
        }

        /// <summary>
        /// Returns the text of the root's "Key" child, or "" when loading fails or the node is
        /// missing; each failure is reported.
        /// </summary>
        private string ReadKey(string xmlPath)
        {
            string key = "";

            XmlNode? keyNode=null;

            try
            {
                string xmlNodeName = "Key";
                XmlDocument xd = new XmlDocument();
                xd.Load(xmlPath);
                keyNode = xd.DocumentElement.SelectSingleNode(xmlNodeName);
                key = keyNode.InnerText;
            }
            catch (Exception e)
            {
                if (keyNode == null)
                {
                    BugReporter.ReportBug(832, " - keyNode is null", e);
                }
                else
                {
                    BugReporter.ReportBug(832, keyNode.InnerText, e);
                }
            }
            return key;
        }

        /// <summary>
        /// Joins package ID, country and version with '-', the same layout EvaluateKey splits the
        /// decoded key by.
        /// </summary>
        private string GetRoot()
        {
            string? ID = config.PackageID;
            string? ctry = config.PackageCountry;
            string? ver = config.PackageVersion;
            string? root = ID + "-" + ctry + "-" + ver;
            return root;
        }

        /// <summary>
        /// The decoded key must read ID-country-version, with no '-' inside any part. A key with
        /// fewer than three parts throws here, and ActivateUpdate catches and reports that.
        /// </summary>
        private bool EvaluateKey(string xmlKey)
        {
            string root = Utils.Base64Decode(xmlKey);
            string[] keyArr = root.Split('-');
            if (keyArr[0]!= config.PackageID )
            {
                return false;
            }

            if (keyArr[1] != config.PackageCountry)
            {
                return false;
            }
            return CompareVersion(keyArr[2]);
        }

        private bool CompareVersion(string ver)
        {
            return true;
        }

        /// <summary>
        /// Every app is attempted even after a failure, and the result is true only if all of them
        /// succeed.
        /// </summary>
        private bool ActivateApps()
        {
            bool success = true;
            foreach (string path in appPathList)
            {
                string appConfigPath = GetAppConfigPath(path);
                if (!ActivateApp(appConfigPath))
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Finds files named after the config's stem in the same folder. For example, "Quiz.xml"
        /// searches "Quiz*.xml", and only files whose full path contains "config" in any letter
        /// case are activated. A missing file returns false, and an exception is reported without
        /// changing the result.
        /// </summary>
        private bool ActivateApp(string xmlPath)
        {
            if (!File.Exists(xmlPath))
                return false;
            Boolean success = true;

            try
            {
                string dir = Path.GetDirectoryName(xmlPath);
                string fName = Path.GetFileNameWithoutExtension(xmlPath) + "*.xml";
                DirectoryInfo d = new DirectoryInfo(dir);
                FileInfo[] Files = d.GetFiles(fName);
                foreach (FileInfo file in Files)
                {
                    string? fPath = file.FullName;
                    if (fPath.ToLower().Contains("config"))
                    {
                        if (!ActivateConfig(fPath))
                        {
                            success = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(922, xmlPath, e);
            }
            return success;
        }

        /// <summary>
        /// Returns true only when the second pass saves the file. The first pass loads the file,
        /// fills an empty root and writes it back. The second pass reloads from disk, so it works
        /// on what the first pass saved.
        /// </summary>
        private bool ActivateConfig(string appConfigPath)
        {
            Boolean success = false;
            // The extension test is case-sensitive, so a name ending in ".XML" is rejected here.
            if (!File.Exists(appConfigPath) || !appConfigPath.EndsWith("xml"))
            {
                BugReporter.ReportBug(833, appConfigPath + " (wrong file)");
                return success;
            }

            string? body;
            try
            {
                var xmlDoc = new XmlDocument();
                body = Utils.LoadXmlString(appConfigPath);
                xmlDoc.LoadXml(body!);
                CheckForEmptyXml(xmlDoc, appConfigPath);
                if (xmlDoc.DocumentElement != null)
                {
                    Utils.SaveXML(xmlDoc, appConfigPath, true);
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(833, appConfigPath + " (loading xml failed)", e);
            }
            try
            {
                // Add new code protection
             
                var xmlDoc = new XmlDocument();
                body = Utils.LoadXmlString(appConfigPath);
                if (!string.IsNullOrWhiteSpace(body!))
                {
                    xmlDoc.LoadXml(body!);

                    CheckForEmptyXml(xmlDoc, appConfigPath);

                    if (xmlDoc.DocumentElement != null)
                    {
                        // The config path is handed to CodeReader before SetCode runs on the root
                        // element. The file is saved only when SetCode returns text and the
                        // document is not empty.
                        Obraro.CodeReader.crConfigPath = appConfigPath;
                        XmlElement? xe = null;
                        try
                        {
                            xe = xmlDoc.DocumentElement;
                        }
                        catch (Exception e)
                        {
                            BugReporter.ReportBug(234, appConfigPath + " [" + xmlDoc.InnerText + "] ", e);
                        }

                        if (xe != null)
                        {

                            string result = Obraro.CodeReader.SetCode(xe);
                            if (!string.IsNullOrWhiteSpace(result) && !string.IsNullOrWhiteSpace(xmlDoc.InnerXml))
                            {
                                Utils.SaveXML(xmlDoc, appConfigPath, true);
                                success = true;
                            }
                        }
                    }
                }
                else
                {
                    // When the loaded body is blank but not null, the report names the cause: a
                    // missing file, a zero-byte file, or otherwise a load failure.
                    if (body != null)
                    {
                        string? fQual = "(couldn't load file)";
                        if (!File.Exists(appConfigPath))
                            fQual = "(file not found)";
                        else if (Utils.FileSize(appConfigPath) == 0)
                            fQual = "(empty xml)";
                        BugReporter.ReportBug(261, appConfigPath + fQual);
                    }
                }
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(833, appConfigPath + " (adding protection code failed)", e);
            }
            return success;
        }

        /// <summary>
        /// When the root element has no content, it gets an "Activation" child holding the Base64
        /// of the whole document. For "&lt;Config /&gt;", that is the Base64 of "&lt;Config /&gt;"
        /// itself. Failures are reported and leave the document unchanged.
        /// </summary>
        private static void CheckForEmptyXml(XmlDocument doc, string cPath)
        {
            string body = "";
            try
            {
                body = doc.DocumentElement.InnerText;
                if (doc.DocumentElement.InnerXml.Length == 0)
                {
                    XmlNode xn = doc.CreateNode("element", "Activation", "");
                    xn.InnerText = Utils.Base64Encode(doc.InnerXml);
                    doc.DocumentElement.AppendChild(xn);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(831, cPath + " [xml: " + body + "] ", ex);
            }
        }
        // Activate the Shell app
        private void InitStartShell()
        {
            // The shell is started only for a single menu with the shell enabled in config, and
            // not when IsInVisualStudio returns true. It is started only after every export call
            // has succeeded.
            bool isSingleMenu = Utils.IsSingleMenu();
            bool shellIsActivated = config.ShellEnabled;
            bool inVS = Utils.IsInVisualStudio();

            if (isSingleMenu & shellIsActivated && !inVS)
            {
                if (ExportShell())
                {
                    ReallyStartShell();
                }
            }
        }

        private void ReallyStartShell()
        {
            try
            {
                // Starts the exported shell from the data directory and does nothing if it isn't
                // there.
                string ShellPath = Path.Combine(_dataDir, "TormeDex.exe");
                if (File.Exists(ShellPath))
                {
                    Process? final = Process.Start(ShellPath);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(951, ex);
            }
        }

        private void ShowOrKillShell()
        {
            // Matches every process whose name contains "TormeDex". A minimized window is shown
            // again with show command 3. If that call throws, the error is reported and the
            // process is killed.
            Process[] p = Process.GetProcesses();
            foreach (Process pr in p)
            {
                if (pr.ProcessName.Contains("TormeDex"))
                {
                    IntPtr hWnd = pr.MainWindowHandle;
                    try
                    {
                        if (IsIconic(hWnd))
                            ShowWindow(hWnd, 3);
                    }
                    catch (Exception ex)
                    {
                        BugReporter.ReportBug(952, ex);
                        pr.Kill();
                    }
                }
            }
        }
        /// <summary>
        /// Each matching process is killed in turn. A failure on one process is reported, and the
        /// loop goes on with the rest.
        /// </summary>
        private bool KillShell()
        {
            Utils.StartupStatus = "Killing TormeDex";
            bool success = true;
            try
            {
                Process[] p = Process.GetProcesses();
                foreach (Process pr in p)
                {
                    if (pr.ProcessName.Contains("TormeDex"))
                    {
                        try
                        {
                            pr.Kill();
                        }
                        catch (Exception ex)
                        {
                            BugReporter.ReportBug(953, pr.ProcessName, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(953, ex);
            }
            return success;
        }

        /// <summary>
        /// All files are exported even after one fails, so a single missing resource doesn't stop
        /// the others. The result is false if any export failed. The last argument is true only for
        /// ShellConfig.xml and TormeDex.exe.
        /// </summary>
        private bool ExportShell()
        {
            bool success = true;
            if (!ExportFile("SimpleWifi.dll", "TormeDex", false))
            {
                success = false;
            }
            // The shell's volume control runs on NAudio's core audio, which goes beside it.
            if (!ExportFile("NAudio.Core.dll", "TormeDex", false))
            {
                success = false;
            }
            if (!ExportFile("NAudio.Wasapi.dll", "TormeDex", false))
            {
                success = false;
            }
            if (!ExportFile("ShellConfig.xml", "TormeDex", true))
            {
                success = false;
            }
            if (!ExportFile("ShellSettings.xml", "TormeDex", false))
            {
                success = false;
            }
            if (!ExportFile("TormeDex.exe", "TormeDex", true))
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// True when at least one process name contains "TormeDex".
        /// </summary>
        private bool IsShellRunning()
        {
            int count = 0;
            Process[] p = Process.GetProcesses();
            foreach (Process pr in p)
            {
                if (pr.ProcessName.Contains("TormeDex"))
                {
                    count++;
                }
            }
            return (count >= 1);
        }
        #endregion
    }
}
