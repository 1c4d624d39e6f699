/*
 * Runs the licence check, statistics files, stop-screen actions, NFC launching, screensaver, icon
 * reset and app logging for the main menu window. For the licence check, SendPackageData posts
 * package and machine identity with a WebClient, and ProcessUploadResults turns the reply into
 * LicenseData and an ElratraStatus string. ElratraTimer_Tick polls that string on the UI thread
 * until it reads "finished" or "failed". SendAllPackageData repeats the upload for each further
 * menu config found by a BackgroundWorker, and only main-menu replies change the licence state.
 * Several DispatcherTimers, for NFC, screensaver, icon reset and startup, each count their own
 * ticks and act when a threshold is reached.
 */
using Microsoft.Win32;
using Obraro;
using static Obraro.WebUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static IxnoDex.MenuItem;
using Forms = System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Windows.Ink;
using System.Diagnostics;
using System.Management;
using System.Windows.Automation;
using Onwijs.Extensions;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using Label = System.Windows.Controls.Label;
using ListBox = System.Windows.Controls.ListBox;
using Path = System.IO.Path;


namespace IxnoDex
{
    public partial class Main : Window
    {
        /// <summary>
        /// Posts service tag, menu version, package identity and a hardware id to the registry
        /// server. When wConfig is null, the window's own config is used and the upload counts as
        /// the main menu's. Only that case later sets LicenseData.
        /// </summary>
        private void SendPackageData(ConfigReader wConfig = null)
        {
            bool IsMainMenu = false;

            if (wConfig == null)
            {
                wConfig = config;
                IsMainMenu = true;
            }

            // Both a connection and a valid service tag are needed. Otherwise no request is made,
            // LicenseData becomes the name of InternetError, and only the main menu evaluates it
            // right away.
            if (InternetAvailability.IsInternetAvailable() && ValidServiceTag())
            {
                try
                {
                    // Sets the process-wide ServicePointManager protocol to TLS 1.2 before the
                    // request, so it also applies to later connections in the process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    string wUri = Utils.ServerUrl("https://www.menuregistry.example/script/php/db_setversion.php");
                    WebClient wc = new WebClient();
                    // IsHoofdMenu carries the bool as the text "True" or "False" from ToString.
                    var data = new System.Collections.Specialized.NameValueCollection
                    {
                        ["servicetag"] = ServiceTag,
                        ["MenuVersion"] = (AppVersion.ver),
                        ["PackageID"] = wConfig.PackageID,
                        ["PackageCountry"] = wConfig.PackageCountry,
                        ["PackageVersion"] = wConfig.PackageVersion,
                        ["IsHoofdMenu"] = IsMainMenu.ToString(),
                        ["HDID"] = GetHDID()
                    };

                    // A non-blank Key adds a demo field built from the day count; for example,
                    // DemoDayNum 5 sends "DEMO: 5".
                    if (!string.IsNullOrWhiteSpace(wConfig.Key))
                    {
                        data["demo"] = "DEMO: " + DemoDayNum.ToString();
                    }

                    // The lambda captures IsMainMenu, so ProcessUploadResults knows whose reply it
                    // handles. Several uploads may be in flight from SendAllPackageData.
                    wc.UploadValuesCompleted += (sender, e) => { ProcessUploadResults(sender, e, IsMainMenu); };

                    Uri webUri = new Uri(wUri);
                    // The status poller is started before the request so that it is running when
                    // the completion handler sets ElratraStatus. SetupStatusTimer only acts while
                    // the status is still "waiting".
                    SetupStatusTimer();
                    // Returns at once. Exceptions raised while starting land in the catches below,
                    // and transfer failures arrive later as e.Error in the completion handler.
                    wc.UploadValuesAsync(webUri, "POST", data);
                }
                catch (WebException wex)
                {
                    string Response;

                    // Reads the server's error body so it can be attached to the bug report with
                    // code 6.
                    using (var stream = new StreamReader(wex.Response.GetResponseStream()))
                    {
                        Response = stream.ReadToEnd();
                    }

                    BugReporter.ReportBug(6, " - Response: " + Response, wex, "");
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(6, ex);
                }
            }
            else
            {
                LicenseData = LicenseErrors.InternetError.ToString();
                if (IsMainMenu)
                    EvaluateLicenseData();

            }
        }

        /// <summary>
        /// Builds the hardware id from the volume serial of the drive holding the config file. The
        /// serial gets a fixed prefix and is then MD5-hashed, so the raw serial is not sent. For
        /// example, a config path on "D:\..." reads the serial of drive "D".
        /// </summary>
        string GetHDID()
        {
            string Drive = config.ConfigPath().Substring(0, 1);
            string HardwareKey;

            HardwareKey = CodeReader.GetVolumeSerial(Drive);
            HardwareKey = Utils.GetMd5Hash("UnwiseSecured" + HardwareKey);

            return HardwareKey;
        }

        /// <summary>
        /// Runs only when Utils.IsSingleMenu returns true. It scans for other menu configs on a
        /// BackgroundWorker so the UI thread stays free, and each config found gets its own upload.
        /// </summary>
        private void SendAllPackageData()
        {

            if (Utils.IsSingleMenu())
            {
                // Called here on the UI thread, so the DispatcherTimer belongs to the UI
                // dispatcher. The status then leaves "waiting", and later calls from
                // SendPackageData on the worker thread skip creating a timer.
                SetupStatusTimer();

                BackgroundWorker ElratraWorker = new BackgroundWorker();
                ElratraWorker.DoWork += ElratraWorker_DoWork;
                ElratraWorker.RunWorkerAsync();
            }

        }

        /// <summary>
        /// Starts polling only from the "waiting" state and moves the status to the retrieving
        /// text. The timer is created once with a quarter-second interval and reused on later
        /// starts.
        /// </summary>
        void SetupStatusTimer()
        {

            if (ElratraStatus == "waiting")
            {

                ElratraStatus = "Retrieving license information";

                if (ElratraTimer == null)
                {
                    ElratraTimer = new DispatcherTimer();
                    ElratraTimer.Interval = TimeSpan.FromSeconds(.25);
                    ElratraTimer.Tick += ElratraTimer_Tick;
                }

                ElratraTimer.Start();

            }
        }

        /// <summary>
        /// Each tick is 0.25 s. While the status is "failed", ReCheckLicense runs whenever the
        /// count is a multiple of 40, which is every 10 s. Past 400 ticks (100 s), polling stops
        /// and the status returns to "waiting", so SetupStatusTimer can start it again.
        /// </summary>
        private void ElratraTimer_Tick(object sender, EventArgs e)
        {
            ElratraCount++;

            if (ElratraStatus == "failed")
            {
                if (ElratraCount > 400)
                {
                    ElratraTimer.Stop();
                    ElratraStatus = "waiting";
                }
                else
                if (ElratraCount % 40 == 0)
                    ReCheckLicense();
            }

            // A "finished" status ends polling and hands LicenseData to EvaluateLicenseData on the
            // UI thread.
            if (ElratraStatus == "finished")
            {
                ElratraTimer.Stop();
                EvaluateLicenseData();
            }
        }


        /// <summary>
        /// Runs on a thread-pool thread. Each menu config that FindFiles returns and
        /// Utils.CheckForMapView rejects is loaded into a new ConfigReader and uploaded with
        /// IsMainMenu false, so these replies never change LicenseData.
        /// </summary>
        private void ElratraWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FileScanner MenuScanner = new FileScanner();
            string MenuDir = Path.GetDirectoryName(config.FilePath);

            List<string> filenames = MenuScanner.FindFiles(MenuDir, strMenuConfig, null, true);
            foreach (var mc in filenames)
            {
                if (!Utils.CheckForMapView(mc))
                {
                    ConfigReader wConfig = new ConfigReader(mc, false);
                    SendPackageData(wConfig);
                }
            }
        }

        /// <summary>
        /// Handles a reply the same way as ProcessUploadResults but has no main-menu flag. It only
        /// stores a result while LicenseData is still null, so the first reply to arrive wins.
        /// </summary>
        private void WebClient_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            string ResultString = "";

            try
            {
                Utils.StartupStatus = "Processing response on sending package data";
                // Reports with code 9 when the machine is offline and code 8 otherwise, adding the
                // inner message when present. Any transfer error stores a non-blank error name,
                // which ends in "finished" rather than "failed".
                if (e.Error != null)
                {
                    if (!InternetAvailability.IsInternetAvailable())
                    {
                        BugReporter.ReportBug(9, e.Error.Message, null, "");
                    }
                    else
                    {
                        if (e.Error.InnerException != null)
                            BugReporter.ReportBug(8, "Error returned: " + e.Error.Message + " --- " + e.Error.InnerException.Message, null, "");
                        else
                            BugReporter.ReportBug(8, "Error returned: " + e.Error.Message, null, "");
                    }
                    ResultString = LicenseErrors.ServerError.ToString();
                }
                else
                {
                    WebClient wc = (WebClient)sender;
                    if (wc != null)
                    {
                        byte[] downloaddata = e.Result;
                        // The body is decoded as UTF-8 and used verbatim as licence data. An empty
                        // body is reported as an unknown service tag and leaves ResultString
                        // blank, which later yields "failed" and the timed retries.
                        string Key = System.Text.Encoding.UTF8.GetString(downloaddata);
                        wc.Dispose();

                        ResultString = Key;
                        if (String.IsNullOrWhiteSpace(Key))
                        {
                            BugReporter.ReportBug(7, " (Unknown ServiceTag)", null, "");
                        }
                        Console.WriteLine("Package data sent");
                    }
                }
            }
            catch (WebException wex)
            {
                string Response;
                using (var stream = new StreamReader(wex.Response.GetResponseStream()))
                {
                    Response = stream.ReadToEnd();
                }

                if (!InternetAvailability.IsInternetAvailable())
                {
                    BugReporter.ReportBug(9, " - Response: " + Response, wex, "");
                }
                else
                {
                    BugReporter.ReportBug(8, " - Response: " + Response, wex, "");
                }

                ResultString = LicenseErrors.WebExceptionError.ToString();

            }
            catch (Exception ex)
            {
                if (!InternetAvailability.IsInternetAvailable())
                {
                    BugReporter.ReportBug(9, " (" + ex.Message + " - " + ex.InnerException?.Message + " - " + e.Result?.ToString() + ")", null, "");
                }
                else
                {
                    BugReporter.ReportBug(8, " (" + ex.Message + " - " + ex.InnerException?.Message + " - " + e.Result?.ToString() + ")", null, "");
                }

                ResultString = LicenseErrors.OtherError.ToString();
            }

            // A blank result becomes "failed", which ElratraTimer_Tick retries every 10 s. Any
            // other text, including an error name, becomes "finished".
            if (LicenseData == null)
            {
                LicenseData = ResultString;
                if (String.IsNullOrWhiteSpace(LicenseData))
                {
                    ElratraStatus = "failed";
                }
                else
                {
                    ElratraStatus = "finished";
                }
            }
        }

        /// <summary>
        /// Completion handler wired up in SendPackageData. Error codes follow the same rule as
        /// above: 9 when offline, 8 when online. The resulting text only reaches LicenseData when
        /// IsMainMenu is true.
        /// </summary>
        private void ProcessUploadResults(object sender, UploadValuesCompletedEventArgs e, bool IsMainMenu)
        {
            string ResultString = "";

            try
            {
                Utils.StartupStatus = "Processing response on sending package data";
                // A transfer error stores the ServerError name, which is non-blank, so the main
                // menu goes to "finished" and evaluates that error text instead of retrying.
                if (e.Error != null)
                {
                    if (!InternetAvailability.IsInternetAvailable())
                    {
                        BugReporter.ReportBug(9, e.Error.Message, null, "");
                    }
                    else
                    {
                        if (e.Error.InnerException != null)
                            BugReporter.ReportBug(8, "Error returned: " + e.Error.Message + " --- " + e.Error.InnerException.Message, null, "");
                        else
                            BugReporter.ReportBug(8, "Error returned: " + e.Error.Message, null, "");
                    }
                    ResultString = LicenseErrors.ServerError.ToString();
                }
                else
                {
                    WebClient wc = (WebClient)sender;
                    if (wc != null)
                    {
                        byte[] downloaddata = e.Result;
                        // The raw reply text becomes the licence data. Whitespace-only text counts
                        // as empty and triggers the unknown-service-tag report.
                        string Key = System.Text.Encoding.UTF8.GetString(downloaddata);
                        wc.Dispose();

                        ResultString = Key;
                        if (String.IsNullOrWhiteSpace(Key))
                        {
                            BugReporter.ReportBug(7, " (Unknown ServiceTag)", null, "");
                        }
                        Console.WriteLine("Package data sent");
                    }
                }
            }
            catch (WebException wex)
            {
                // Reads the error response body so the report carries what the server returned.
                string Response;
                using (var stream = new StreamReader(wex.Response.GetResponseStream()))
                {
                    Response = stream.ReadToEnd();
                }

                if (!InternetAvailability.IsInternetAvailable())
                {
                    BugReporter.ReportBug(9, " - Response: " + Response, wex, "");
                }
                else
                {
                    BugReporter.ReportBug(8, " - Response: " + Response, wex, "");
                }

                ResultString = LicenseErrors.WebExceptionError.ToString();

            }
            catch (Exception ex)
            {
                if (!InternetAvailability.IsInternetAvailable())
                {
                    BugReporter.ReportBug(9, " (" + ex.Message + " - " + ex.InnerException?.Message + " - " + e.Result?.ToString() + ")", null, "");
                }
                else
                {
                    BugReporter.ReportBug(8, " (" + ex.Message + " - " + ex.InnerException?.Message + " - " + e.Result?.ToString() + ")", null, "");
                }

                ResultString = LicenseErrors.OtherError.ToString();
            }

            // Only the main menu's reply sets the licence state; the status string set here is
            // read by ElratraTimer_Tick on the UI thread.
            if (IsMainMenu)
            {
                LicenseData = ResultString;
                if (String.IsNullOrWhiteSpace(LicenseData))
                {
                    ElratraStatus = "failed";
                }
                else
                {
                    ElratraStatus = "finished";
                }
            }
        }

        /// <summary>
        /// Opens two statistics stores: a running total in stats.xml and a dated file. The dated
        /// name comes from inserting Utils.GetDate() just before ".xml"; for example, a date text d
        /// turns "stats.xml" into "stats" + d + ".xml".
        /// </summary>
        private void GetStats()
        {
            Utils.StartupStatus = "Initializing statistics";

            //Fill statistics class
            string mStatFileName = Path.Combine(_dataDir, "stats.xml");

            try
            {
                // Nothing happens unless SaveStats is on. A constructor failure is reported with
                // the settings and file existence, and InitUpdateStats still runs because it
                // ignores null stats objects.
                if (config.SaveStats)
                {
                    //Init statistics class
                    try
                    {
                        totalStats = new Stats(mStatFileName, config.SendStats, false);

                        // Length - 4 is the index of ".xml" in the path, so the date lands before
                        // the extension.
                        string mDateStatFileName = mStatFileName.Insert(mStatFileName.Length - 4, Utils.GetDate());
                        //Init statistics class
                        dailyStats = new Stats(mDateStatFileName, config.SendStats, true);

                        if (config.SendStats)
                        {
                            SendOldStats();
                        }
                    }
                    catch (Exception ex)
                    {
                        BugReporter.ReportBug(246, "SaveStats: " + config.SaveStats.ToString() + ", SendStats: " + config.SendStats.ToString() + ", Path: " + mStatFileName + " (Exists: " + File.Exists(mStatFileName) + ")", ex, "");
                    }

                    //Update statistics meta data.
                    InitUpdateStats(totalStats);
                    InitUpdateStats(dailyStats);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(246, ex);
                // Fallback after an outer failure: CreateStats is tried on both objects, and a
                // second failure is reported as 248.
                try
                {
                    totalStats.CreateStats();
                    dailyStats.CreateStats();
                }
                catch (Exception xx)
                {
                    BugReporter.ReportBug(248, " (" + xx.Message + ")", null, "");
                }
            }
        }

        private void CleanOldStats()
        {

        }
        /// <summary>
        /// Sends and renames every stats*.xml in the data directory except the current total file
        /// and today's dated file. A file qualifies only if its name without extension is 13
        /// characters long and has '2' at index 5, which is "stats" plus an 8-character suffix
        /// starting with 2.
        /// </summary>
        private void SendOldStats()
        {

            string mStatFileName = Path.Combine(_dataDir, "stats.xml");
            string mDateStatFileName = mStatFileName.Insert(mStatFileName.Length - 4, Utils.GetDate());
            string[] files = Directory.GetFiles(_dataDir, "stats*.xml");
            foreach (string thisFile in files)
            {
                // The exclusion of the total file comes before the name check. Its name "stats"
                // has only five characters, so indexing [5] on it would throw.
                if ((thisFile != mStatFileName) && (thisFile != mDateStatFileName))
                {
                    if (File.Exists(thisFile))
                    {
                        string fileName = Path.GetFileNameWithoutExtension(thisFile);
                        // Renamed files end in "_sent", giving 18 characters, so they fail the
                        // 13-character test and are not sent again.
                        if ((fileName[5] == '2') && (fileName.Length == 13))
                        {
                            // The old file is opened with sending off and daily off, then pushed
                            // once through SendStats(true).
                            Stats tempStats = new Stats(thisFile, false, false);
                            tempStats.SendStats(true);
                            tempStats = null;

                            try
                            {
                                string NewName = thisFile.Replace(".xml", "_sent.xml");
                                // If the rename fails, the failure is reported as 256. The file
                                // keeps its old name, so it matches again and is sent again on a
                                // later run.
                                File.Move(thisFile, NewName);
                            }
                            catch (Exception Ex)
                            {
                                BugReporter.ReportBug(256, Ex);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Stamps the menu version and the package identity and language from config onto a stats
        /// object. Null is ignored, because GetStats may leave either object unset.
        /// </summary>
        private void InitUpdateStats(Stats wStats)
        {
            if (wStats != null)
            {
                wStats.MenuVersion = AppVersion.ver;
                wStats.PackageVersion = config.PackageVersion;
                wStats.PackageID = config.PackageID;
                wStats.PackageCountry = config.PackageCountry;
                wStats.Language = config.Language;
            }
        }

        private void DoShutdown()
        {
            // Tablet packages, marked by an ID ending in "tab" or by IsTablet, go straight to
            // sleep without asking. Other packages show the shutdown confirmation grid.
            if (config.PackageID.EndsWith("tab") || config.IsTablet)
            {
                HideStopScreen();
                DoSleep();
            }
            else
            {
                StopGrid.Visibility = Visibility.Collapsed;
                ConfirmShutdownGrid.Visibility = Visibility.Visible;
            }
        }
        private void DoSleep()
        {
            // Arguments are passed straight to SetSuspendState. With the Win32 signature, false as
            // the first argument asks for sleep rather than hibernation.
            SetSuspendState(false, true, true);
        }

        private void DoCloseMenu()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            ConfirmCloseGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clears the typed code and resets the code display to four dots before showing the volume
        /// grid. The slider shows the 0–1 volume scaled by 100; for example, 0.35 becomes 35.
        /// </summary>
        private void DoShowVolume()
        {
            pCode = "";
            codeBlock.Text = ". . . .";

            // Without audio, the slider and its text are hidden and the error label is shown
            // instead, but the grid still opens.
            if (!AudioEnabled)
            {
                slVolume.Visibility = Visibility.Collapsed;
                tbVolume.Visibility = Visibility.Collapsed;
                lblVolumeError.Visibility = Visibility.Visible;
            }

            StopGrid.Visibility = Visibility.Collapsed;
            VolumeGrid.Visibility = Visibility.Visible;

            if (sControl != null && sControl.Enabled)
            {
                slVolume.Value = sControl.Volume * 100;
            }
            vTickCount = 101;
        }

        private void DoShowStats()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            StatGrid.Visibility = Visibility.Visible;
            pCode = "";
            // The statistics view uses the running total, not the dated store.
            ShowStats(totalStats);
        }

        private void DoShowWeb()
        {
            pCode = "";
            codeBlock.Text = ". . . .";

            imgWeb3.Visibility = Visibility.Visible;
        }

        private void DoShowTime()
        {
            pCode = "";
            codeBlock.Text = ". . . .";
        }

        private void DoShowServiceTag()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            ShowServiceTag();
        }

        /// <summary>
        /// Opens the settings screen in button-editing mode, with the shell and config grids
        /// hidden. menuChanged is cleared first, so only edits made in this session mark the menu
        /// as changed.
        /// </summary>
        private void DoShowEdit()
        {
            EditLevel = "Edit";
            StopGrid.Visibility = Visibility.Collapsed;
            Utils.menuChanged = false;
            setScreen.AddFiles(appNameList);

            setScreen.grdShell.Visibility = Visibility.Collapsed;
            setScreen.grdConfig.Visibility = Visibility.Collapsed;
            setScreen.GrdButtons.Visibility = Visibility.Visible;

            // Subscribed before the screen is shown, so hiding it again raises
            // SetScreen_IsVisibleChanged.
            setScreen.IsVisibleChanged += SetScreen_IsVisibleChanged;
            setScreen.Visibility = Visibility.Visible;
        }

        private void DoShowSettings(bool ShowAll = false)
        {
            // ShowAll gives "FullSettings". Otherwise a config level of "ProSettings" or an
            // enabled app maker gives "ProSettings", and anything else gives plain "Settings".
            EditLevel = ShowAll ? "FullSettings" : "Settings";
            if (!ShowAll && (config.EditLevel == "ProSettings" || config.AppMakerEnabled))
                EditLevel = "ProSettings";

            StopGrid.Visibility = Visibility.Collapsed;
            Utils.menuChanged = false;
            setScreen.AddFiles(appNameList);

            setScreen.grdShell.Visibility = Visibility.Visible;

            // Checkboxes are filled from the current config before the screen opens, so they start
            // at the saved values.
            setScreen.cbMonitor.IsChecked = config.MonitorEnabled;
            setScreen.cbShell.IsChecked = config.ShellEnabled;
            setScreen.grdConfig.Visibility = Visibility.Visible;
            setScreen.cbCloseButtons.IsChecked = config.CloseButtons;
            setScreen.cbVolumeButtons.IsChecked = config.VolumeVisible;
            setScreen.cbSettingsButtons.IsChecked = config.ModeVisible;
            setScreen.cbInfoButtons.IsChecked = config.InfoVisible;
            setScreen.cbShutDownButton.IsChecked = config.ShutDownVisible;
            setScreen.cbShowShutDownCode.IsChecked = config.ShutDownCodeVisible;
            setScreen.cbRoundIcon.IsChecked = config.RoundIcon;
            setScreen.cbRoundText.IsChecked = config.RoundText;
            setScreen.cbUseCamera.IsChecked = config.UseCamera;
            setScreen.cbShowDate.IsChecked = config.ShowDate;
            setScreen.cbShowTime.IsChecked = config.ShowTime;
            setScreen.cbShowMenuName.IsChecked = config.ShowMenuName;
            setScreen.lblRestart.Opacity = 0;

            if (config.IsEditable)
                setScreen.BtnBackground.Visibility = Visibility.Visible;

            // Runs after EditLevel is set. In plain Settings, every control listed here is
            // collapsed, and in ProSettings only those passed true stay visible.
            HideShowSetting(setScreen.grdShell);
            HideShowSetting(setScreen.cbSettingsButtons);
            HideShowSetting(setScreen.cbInfoButtons);
            HideShowSetting(setScreen.cbUseCamera);
            HideShowSetting(setScreen.cbCloseButtons, true);
            HideShowSetting(setScreen.cbVolumeButtons, true);
            HideShowSetting(setScreen.cbRoundIcon, true);
            HideShowSetting(setScreen.cbRoundText, true);

            setScreen.GrdButtons.Visibility = Visibility.Collapsed;

            setScreen.IsVisibleChanged += SetScreen_IsVisibleChanged;
            setScreen.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows a control at FullSettings, and at ProSettings only when IsPro is true; every other
        /// case collapses it. For example, under ProSettings, cbUseCamera (IsPro false) is
        /// collapsed and cbRoundIcon is shown.
        /// </summary>
        private void HideShowSetting(UIElement cb, bool IsPro = false)
        {
            if (EditLevel == "FullSettings" || (EditLevel == "ProSettings" && IsPro))
                cb.Visibility = Visibility.Visible;
            else
                cb.Visibility = Visibility.Collapsed;
        }

        private void DoShowModeSettings()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            ShowModeSettings(GridsRotated);
        }

        /// <summary>
        /// Public entry that opens the edit screen with the app installer on top. It clears the
        /// installer's KeyboardCaught flag and snapshots the current name text before calling Show
        /// with 0.3.
        /// </summary>
        public void DoShowAppInstall()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            Utils.menuChanged = false;
            setScreen.AddFiles(appNameList);

            setScreen.grdShell.Visibility = Visibility.Collapsed;
            setScreen.grdConfig.Visibility = Visibility.Collapsed;
            setScreen.GrdButtons.Visibility = Visibility.Visible;

            setScreen.IsVisibleChanged += SetScreen_IsVisibleChanged;

            Settings.appInstaller.KeyboardCaught = false;
            Settings.appInstaller.currentNameContent = Settings.appInstaller.tbName.Text;
            Settings.appInstaller.Show(0.3);
            setScreen.Visibility = Visibility.Visible;
        }

        private void DoActivateDemo()
        {
            HideStopScreen();
            ActivateDemo();
        }

        private void DoDeactivateDemo()
        {
            HideStopScreen();
            DeactivateDemo();
        }

        /// <summary>
        /// Order matters: the config drops demo mode first, then the optional part and the demo
        /// marker are removed from the package ID, and finally the message grid is hidden.
        /// </summary>
        private void DoRemoveDemo()
        {
            HideStopScreen();
            config.RemoveDemo();
            RemoveOptionalReference();
            RemoveDemoFromPackageID();
            grdMessage.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Cuts the package ID at its first "(" and trims trailing spaces; for example, "Pack
        /// (demo)" becomes "Pack". The config is saved only when a "(" was found.
        /// </summary>
        private void RemoveOptionalReference()
        {
            if (config.PackageID.Contains("("))
            {
                string PackageID = config.PackageID;
                int Optional = PackageID.IndexOf("(");
                PackageID = PackageID.Substring(0, Optional);
                PackageID = PackageID.TrimEnd(' ');
                config.PackageID = PackageID;
                config.SaveXMLConfig();
            }
        }

        private void DoCheckLicense()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            ReCheckLicense();
        }

        private void DoActivate()
        {
            StopGrid.Visibility = Visibility.Collapsed;
            ActivateAllApplications();
        }

        /// <summary>
        /// Clears the code entry, and on the third or later call hides the stop screen. tryCount is
        /// not reset in this method.
        /// </summary>
        private void DoSomethingElse()
        {
            pCode = "";
            codeBlock.Text = ". . . .";

            tryCount++;
            if (tryCount >= 3)
            {
                HideStopScreen();
            }
        }



        /// <summary>
        /// Only a touch in the bottom 24 pixels enlarges the info labels. For example, with
        /// ActualHeight 600, only Y of 576 or more counts.
        /// </summary>
        private void StopGrid_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            if (e.GetTouchPoint(StopGrid).Position.Y < StopGrid.ActualHeight - 24) return;

            EnhanceLabels();
            return;
        }

        private void StopGrid_TouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            // Touches raised by child elements are ignored, so only a release on the grid itself
            // restores the labels.
            if (sender != StopGrid) { return; }
            ResetLabels();
        }
        private void StopGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.GetPosition(StopGrid).Y < StopGrid.ActualHeight - 24) return;

            EnhanceLabels();
        }
        private void StopGrid_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ResetLabels();
        }
        private void StopGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ResetLabels();
        }
        /// <summary>
        /// Enlarges the info labels to 14 and removes their top and bottom margin. ResetLabels
        /// restores 10 and 4; lblLicense changes font size only.
        /// </summary>
        private void EnhanceLabels()
        {
            lblMenuVersion.Margin = lblVersion.Margin = lblServiceTag.Margin = new Thickness(4, 0, 4, 0);
            lblMenuVersion.FontSize = lblVersion.FontSize = lblServiceTag.FontSize = lblLicense.FontSize = 14.0;
        }
        private void ResetLabels()
        {
            lblMenuVersion.Margin = lblVersion.Margin = lblServiceTag.Margin = new Thickness(4, 4, 4, 4);
            lblMenuVersion.FontSize = lblVersion.FontSize = lblServiceTag.FontSize = lblLicense.FontSize = 10.0;
        }

        /// <summary>
        /// Does nothing unless NFC is enabled. If the reader fails to connect, NFCEnabled is
        /// switched off in the loaded config. Otherwise the reader is polled every 500 ms at Render
        /// priority, and an empty tag map is created.
        /// </summary>
        private void InitNFC()
        {
            if (config.NFCEnabled == false) return;

            nfc = new NFC();

            nfcConnect = nfc.ConnectCard();

            if (!nfcConnect)
            {
                config.NFCEnabled = false;
            }
            else
            {
                nfcTicker = new DispatcherTimer(DispatcherPriority.Render, Dispatcher);
                nfcTicker.Interval = TimeSpan.FromMilliseconds(500);
                nfcTicker.Tick += NfcTicker_Tick;
                nfcTicker.Start();

                TagList = new Dictionary<string, MenuItem>();
            }
        }

        private void NfcTicker_Tick(object sender, EventArgs e)
        {
            if (nfc.ConnectCard())
            {
                string curID = nfc.GetcardUID();

                // A UID starting with "-" or ending with "?" is treated as no card and clears
                // curTag, so the same card launches again when presented again. A valid UID seen
                // on consecutive ticks launches only once.
                if (!curID.StartsWith("-") && !curID.EndsWith("?"))
                {
                    if (curTag != curID)
                    {
                        curTag = curID;
                        Launch(curTag);
                    }
                }
                else
                {
                    curTag = "";
                }
            }
        }

        /// <summary>
        /// Starts the menu item mapped to the tag by calling its start-button handler directly.
        /// Unknown tags are ignored.
        /// </summary>
        private void Launch(string Tag)
        {
            if (TagList.Keys.Contains(Tag))
            {
                MenuItem mi = TagList[Tag];
                mi.BtnStart_Click(null, null);
            }
        }

        /// <summary>
        /// Hides the info buttons when the info file does not exist. Otherwise it activates the app
        /// config when its path ends in "xml", colours both buttons, and widens their margins to
        /// 80,32 when the volume button is hidden.
        /// </summary>
        private void InitInfo()
        {
            try
            {
                if (!File.Exists(GetInfoPath()))
                {
                    config.InfoVisible = false;
                    return;
                }

                string AppConfigPath = GetAppConfigPath(GetInfoPath());
                if (AppConfigPath.EndsWith("xml"))
                {
                    ActivateConfig(AppConfigPath);
                }

                SolidColorBrush BackgroundColor = new SolidColorBrush(config.ButtonBackgroundColor);

                mbInfo1.BackgroundBrush = mbInfo2.BackgroundBrush = BackgroundColor;

                if (config.InfoVisible)
                {
                    mbInfo2.Visibility = mbInfo1.Visibility = Visibility.Visible;
                }
                else
                {
                    mbInfo2.Visibility = mbInfo1.Visibility = Visibility.Collapsed;
                }

                if (!config.VolumeVisible)
                {
                    mbInfo1.Margin = mbInfo2.Margin = new Thickness(80, 32, 80, 32);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(333, "- Info -", ex);
            }
        }

        private void ImgInfo_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            ShowInfo();
        }

        private void ImgInfo_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ShowInfo();
        }

        /// <summary>
        /// infoTouched blocks repeat launches until Utils.StartApplication calls back EnableInfo,
        /// which clears the flag.
        /// </summary>
        private void ShowInfo()
        {
            if (!infoTouched)
            {
                infoTouched = true;

                string infoPath = GetInfoPath();

                ShowHideTaskBar("Hide");
                Utils.StartApplication(infoPath, mbInfo1, EnableInfo, "", false);

            }
        }

        private void EnableInfo()
        {
            infoTouched = false;

        }

        /// <summary>
        /// InfoPath is resolved against the parent directory of the data directory, not the data
        /// directory itself.
        /// </summary>
        private string GetInfoPath()
        {
            string wDir = Path.GetDirectoryName(_dataDir);
            return Path.Combine(wDir, InfoPath);
        }

        private void InitScreensaver()
        {
            Utils.StartupStatus = "Initializing screensaver";
            screensaverApp = config.ScreensaverApp;
        }

        /// <summary>
        /// Resolves the screensaver only while screensaverID is -1, meaning no menu item is chosen.
        /// It tries, in order, a menu app name (mapped to its path), an existing file path, and a
        /// path relative to DataDir; otherwise the screensaver is cleared. The item and timer are
        /// created only when a path remains.
        /// </summary>
        private void ResolveScreensaver()
        {
            if (!String.IsNullOrWhiteSpace(screensaverApp) && screensaverID == -1)
            {
                int index = appNameList.IndexOf(screensaverApp);
                if (index > -1)
                {
                    screensaverApp = appPathList[index];
                }
                else
                  if (!File.Exists(screensaverApp))
                {
                    screensaverApp = Path.Combine(DataDir, screensaverApp);
                    if (!File.Exists(screensaverApp))
                    {
                        screensaverApp = "";
                    }

                }
            }

            if (!String.IsNullOrWhiteSpace(screensaverApp))
            {
                CreateScreenSaverItem();
                StartScreensaverTimer();
            }
        }

        private void CreateScreenSaverItem()
        {
            ScreensaverItem = new MenuItem(screensaverApp, null, this);
        }

        private void StartScreensaverTimer()
        {
            if (!String.IsNullOrWhiteSpace(screensaverApp))
            {
                screensaverTimer = new DispatcherTimer(DispatcherPriority.Normal, MainGrid.Dispatcher);
                screensaverTimer.Interval = TimeSpan.FromMilliseconds(1000);
                screensaverTimer.Tick += Screensaver_Tick;
                screensaverCounter = 0;
                screensaverTimer.Start();
            }
        }

        /// <summary>
        /// Ticks once a second, so ScreensaverTime is in seconds; for example, 300 fires on the
        /// 300th tick and the count restarts at 0. The menu item at screensaverID takes precedence
        /// over the separate screensaver item.
        /// </summary>
        private void Screensaver_Tick(object sender, EventArgs e)
        {
            screensaverCounter++;


            if (screensaverCounter >= config.ScreensaverTime)
            {
                screensaverCounter = 0;
                if (screensaverID > -1)
                {
                    itemList[screensaverID].BtnStart_Click(null, null);
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(screensaverApp))
                    {
                        ScreensaverItem.StartApp();
                    }
                }
            }
        }
        private void StartIconTimer()
        {
            if (!IconTimerEnabled) return;

            IconCounterMax = config.ResetIconTime;

            IconTicker = new DispatcherTimer(DispatcherPriority.Render, Dispatcher);
            IconTicker.Interval = TimeSpan.FromMilliseconds(1000);
            IconTicker.Tick += Ticker_Tick;
            IconTicker.Start();

        }
        /// <summary>
        /// ResetIconCounter counts down once per second, and zero means idle. For example, a value
        /// of 3 resets the icons on the third tick and then stays at 0.
        /// </summary>
        private void Ticker_Tick(object sender, EventArgs e)
        {
            if (ResetIconCounter != 0)
            {
                ResetIconCounter--;
                if (ResetIconCounter == 0)
                {
                    ResetItems();
                }
            }
        }

        /// <summary>
        /// Only items that changed and whose start icon file exists are reset. Each one fades out
        /// over 0.25 s, and its original icon is loaded and faded in only after the fade-out
        /// completes, so the swap is not visible.
        /// </summary>
        private void ResetItems()
        {
            foreach (MenuItem thisItem in itemList)
            {
                if (File.Exists(thisItem.StartIconPath))
                {
                    if (thisItem.IconChanged)
                    {
                        thisItem.IconChanged = false;
                        DoubleAnimation FadeOut = new DoubleAnimation { From = 1, To = 0, Duration = TimeSpan.FromSeconds(.25) };
                        FadeOut.Completed += (b, e) =>
                        {
                            thisItem.img.Source = Utils.LoadBitmap(thisItem.StartIconPath);
                            thisItem.img.FadeTo(1);
                        };
                        thisItem.img.BeginAnimation(UIElement.OpacityProperty, FadeOut);
                    }
                }
            }
        }

        void InitAppLog()
        {
            AppLogPath = Path.Combine(_dataDir, "AppLog.dat");
        }

        /// <summary>
        /// Static, so it can log from anywhere. When BugReporter.CheckServer is true, the entry
        /// goes to the console only. Otherwise it is appended to AppLog.dat, with a "---" separator
        /// before each "started" entry.
        /// </summary>
        public static void AddAppLog(string AppName, string Status)
        {
            string AppInfo = DateTime.Now.ToString() + ": " + AppName + " " + Status;

            if (BugReporter.CheckServer())
            {
                Console.WriteLine("AppInfo: " + AppInfo);
            }
            else
            {
                try
                {
                    // Create an instance of StreamWriter to write text to a file.
                    using (StreamWriter sw = new StreamWriter(AppLogPath, true))
                    {
                        // Add some text to the file.
                        sw.AutoFlush = true;
                        if (Status == "started")
                        {
                            sw.WriteLine("---");
                        }
                        sw.WriteLine(AppInfo);
                        sw.Close();
                     
                    }
                }
                catch (Exception ex)
                {
                    // A failed write is reported with the log path and is otherwise swallowed, so
                    // logging never stops the caller.
                    BugReporter.ReportBug(25, " (" + AppLogPath + ")", ex);
                }
            }
        }


        /// <summary>
        /// Only runs when CloseExplorer is set, and records whether Utils.DoKillExplorer succeeded.
        /// </summary>
        private void KillExplorer()
        {
            if (config.CloseExplorer)
            {
                ExplorerKilled = Utils.DoKillExplorer();
            }
        }

        private void StartExplorer()
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo = new System.Diagnostics.ProcessStartInfo("Explorer.exe");
            process.Start();
        }

        /// <summary>
        /// Each tick raises the count, and once it passes 120 the startup sequence runs and uTimer
        /// stops, so that sequence runs once per timer start.
        /// </summary>
        private void UTimer_Tick(object sender, EventArgs e)
        {
            uTimerCount++;

            if (uTimerCount > 120)
            {
                StartMenu();
                MainGrid.ManipulationBoundaryFeedback += MainGrid_ManipulationBoundaryFeedback;
                if (config.HideTaskBar)
                {
                    ShowHideTaskBar("Hide");
                }
                KillCharm();
                SetupMenu();
                uTimer.Stop();
            }
        }

        /// <summary>
        /// Returns true when the foreground window is not curHandle, despite the variable's name.
        /// </summary>
        private bool IsNotOnTop()
        {
            bool FoundOnTop = false;

            if ((IntPtr)GetForegroundWindow() != curHandle)
            {
                FoundOnTop = true;
            }

            return FoundOnTop;
        }
    }

}
