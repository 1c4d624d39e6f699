/*
 * Gives the main menu window its start-up update check, its hand-off to an external web browser, a
 * helper process unpacked from resources, service tag storage, demo-day bookkeeping and on-screen
 * volume control. Start-up runs CheckMenuVersion on a BackgroundWorker, which either stages
 * IxnoDex_tmp.exe plus a batch file that launches it, or leaves the menu to start; the completion
 * handler closes the window once UpdateSuccessful is set. The temporary build, when started,
 * copies itself back over IxnoDex.exe and restarts that copy. Launching the browser minimizes the
 * window and turns off hit testing, which through Main_IsHitTestVisibleChanged also drops Topmost,
 * and ReActivate undoes this after a fade. Volume flows from the config through the static
 * configVolume into sControl, with two mirrored panels kept in step and closed by a 100 ms ticker
 * after about ten idle seconds.
 */
namespace IxnoDex;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;
using Obraro;

using Path = System.IO.Path;

public partial class Main : System.Windows.Window
{
    #region Update
    /// <summary>
    /// Initializes the update.
    /// </summary>
    private void InitUpdate()
    {
        // The update check runs on a worker thread, so CheckMenuVersion has to marshal UI changes
        // through the Dispatcher, while the completion handler runs back on the UI thread to close
        // the window or start the menu.
        BackgroundWorker w = new();
        w.DoWork += this.UpdateWorker_DoWork;
        w.RunWorkerCompleted += this.UpdateWorker_RunWorkerCompleted;
        w.RunWorkerAsync();
    }

    #endregion Update

    #region Web

    /// <summary>
    /// Handles the TouchUp event of the ImgWeb control.
    /// WebBrowser image burg.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="TouchEventArgs" /> instance containing the event data.</param>
    private void ImgWeb_PreviewTouchUp(object sender, TouchEventArgs e)
    {
    }

    /// <summary>
    /// Handles the MouseUp event of the ImgWeb control.
    /// WebBrowser image burg.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
    private void ImgWeb_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        // Starts the browser on a mouse release unless webTouched marks the gesture as already
        // handled by touch, the same pattern the volume images use.
        if (!this.webTouched)
        {
            this.StartWebBrowser();
            this.webTouched = false;
        }
    }
    #endregion

    #region WindowHandler
    /// <summary>
    /// Starts the window handler.
    /// </summary>
    public static void StartWindowHandler()
    {
        // Builds a relative URI under Resources for the helper named by whAppName, so
        // GetResourceStream reads it from the application's resources rather than from disk.
        string resPath = Path.Combine(@"Resources", whAppName);
        Uri reUri = new Uri(resPath, UriKind.Relative);

        StreamResourceInfo info = Application.GetResourceStream(reUri);
        Stream stream = info.Stream;

        string outPath = Path.Combine(_dataDir, whAppName);
        try
        {
            // The helper is unpacked only once: an existing file at outPath is reused as is, so a
            // changed embedded copy reaches disk only after DeleteWindowHandler has removed the
            // old file.
            if (!File.Exists(outPath))
            {
                // read from embedded resource (stream), write to file
                FileStream fs = File.Create(outPath, (int)stream.Length);
                // Reads the whole resource into one buffer sized from the stream length and writes
                // it out with a single call.
                byte[] buff = new byte[stream.Length];
                stream.Read(buff, 0, buff.Length);
                fs.Write(buff, 0, buff.Length);
                fs.Close();
            }

            // whProc keeps the started process; a failure in extraction or start is reported with
            // the target path, and the menu carries on without the helper.
            whProc = Process.Start(outPath);
        }
        catch
        {
            BugReporter.ReportBug(864, outPath);
        }
    }

    /// <summary>
    /// Stops the window handler.
    /// </summary>
    public static void StopWindowHandler()
    {
        try
        {
            // Every process whose name matches whAppName is killed before the delete, because
            // Windows keeps a running executable's file locked.
            Process[] pr = Process.GetProcessesByName(whAppName);
            foreach (Process p in pr)
            {
                p.Kill();
            }

            DeleteWindowHandler();
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(865, ex);
        }
    }

    private static void DeleteWindowHandler()
    {
        string outPath = Path.Combine(_dataDir, whAppName);

        // Retries while the file still exists and counts only failed attempts; after 100 failures
        // it gives up, and only the first failure is reported so a locked file doesn't flood the
        // reports.
        int nTries = 0;
        while (File.Exists(outPath) && (nTries < 100))
        {
            try
            {
                Utils.DeleteFile(outPath);
            }
            catch (Exception ex)
            {
                if (nTries == 0)
                {
                    BugReporter.ReportBug(206, outPath, ex);
                }

                nTries++;
            }
        }
    }

    #endregion WindowHandler

    #region Web

    /// <summary>
    /// Checks whether there's a web acivity, else warn the user.
    /// Also checks whether the environment is OK to show chromium-browser.
    /// </summary>
    public void CheckWeb()
    {
        // When web checking is off, the method returns before CheckWebEnvironment, so the runtime
        // check and any install are skipped as well.
        if (!this.config.CheckWeb)
        {
            return;
        }

        // dit werkt alleen in het 360 model, vandaar dat brdMessage2 collapsed wordt
        if (!Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
        {
            // The warning goes into the main labels only when they are empty; otherwise an
            // existing message, such as the demo notice from CheckPreviewStatus, keeps the main
            // line and the warning moves to the secondary labels.
            if (string.IsNullOrWhiteSpace((string)this.lblMessage1.Content))
            {
                this.lblMessage1.Content = this.lblMessage2.Content = lReader.GetTranslation("WebWarning");
                this.lblMessage1b.Content = this.lblMessage2b.Content = string.Empty;
            }
            else
            {
                this.lblMessage1b.Content = this.lblMessage2b.Content = lReader.GetTranslation("WebWarning");
            }

            if (!this.config.ThreeSixtyInterface)
            {
                this.brdMessage2.Visibility = Visibility.Collapsed;
            }

            this.grdMessage.Visibility = Visibility.Visible;
        }
        else
        {
            // With the internet reachable, the grid is hidden only if no other message occupies
            // the main label, so a demo notice stays on screen.
            if (string.IsNullOrWhiteSpace((string)this.lblMessage1.Content))
            {
                this.grdMessage.Visibility = Visibility.Hidden;
            }
        }

        this.CheckWebEnvironment();
    }

    /// <summary>
    /// Checks the web environment.
    /// </summary>
    private void CheckWebEnvironment()
    {
        try
        {
            // Either of the two local-machine keys named by strWebKey64 and strWebKey32 counts as
            // an installed runtime; an install is attempted only when both are missing, and a
            // registry exception is reported and skips the install.
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey? openSubKey1 = registryKey.OpenSubKey(strWebKey64);
            Microsoft.Win32.RegistryKey? openSubKey2 = registryKey.OpenSubKey(strWebKey32);

            if ((openSubKey1 == null) && (openSubKey2 == null))
            {
                this.InstallWebViewRuntime();
            }
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(893, ex);
        }
    }

    private void InstallWebViewRuntime()
    {
        // Nothing happens unless DoInstallRuntime is set; the installer is looked for in a
        // Resources folder beside the parent of _dataDir.
        if (this.DoInstallRuntime)
        {
            string instlPath = Path.Combine(Path.GetDirectoryName(_dataDir), "Resources");
            string MsEdgeExe = Path.Combine(instlPath, "MicrosoftEdgeWebView2RuntimeInstallerX64.exe");
            if (File.Exists(MsEdgeExe))
            {
                // Topmost is dropped and the window minimized so the message box, the permission
                // prompt and the installer can appear above the menu; afterwards the window goes
                // back on top and is maximized even if the installer failed to start.
                this.Topmost = false;
                MessageBox.Show("Your system is missing the WebView2 Runtime, which is vital to run the web-applications in this menu.\n\nThe menu application will pause and installation of the runtime will start now. This will only need to be done once.\n\nNote:\n\n● It may take some time for the installation to start. Please wait.\n\n● You will first get a screen asking for permission, press Yes.\n\n● When the installation is completed (or aborted) the menu will continue.", "Installation Notice");
                this.WindowState = WindowState.Minimized;
                try
                {
                    ExeLoader.StartApplication(MsEdgeExe, string.Empty);
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(894, MsEdgeExe, ex);
                }
                this.Topmost = true;
                this.WindowState = WindowState.Maximized;
            }
            else
            {
                MessageBox.Show("Your system is missing the WebView2 Runtime, which is vital to run the web-applications in this menu.\n\nThe installer for this package wasn't found. Please contact your technical support.");
            }
        }
    }

    /// <summary>
    /// Initializes web functionality.
    /// </summary>
    private void InitWeb()
    {
        // set up web button
        try
        {
            // BrowserPath is copied before the online check because DeActivate launches it later;
            // when the internet is unreachable at start-up, no web button or image is shown.
            this.BrowserPath = this.config.BrowserPath;
            if (Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
            {
                if (this.config.WebButtonVisible)
                {
                    // With the web button enabled, both mirrored web buttons get the configured
                    // colour and the info buttons get 240-pixel side margins; otherwise only the
                    // imgWeb3 image is shown.
                    System.Windows.Media.SolidColorBrush brush = new(this.config.ButtonBackgroundColor);
                    this.mbWeb1.BackgroundBrush = this.mbWeb2.BackgroundBrush = brush;
                    this.mbWeb1.Visibility = this.mbWeb2.Visibility = Visibility.Visible;
                    this.mbInfo1.Margin = this.mbInfo2.Margin = new System.Windows.Thickness(240, 32, 240, 32);
                }
                else
                {
                    this.imgWeb3.Visibility = Visibility.Visible;
                }
            }
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(333, "- Web -", ex);
        }
    }

    /// <summary>
    /// Starts the web browser.
    /// </summary>
    private void StartWebBrowser()
    {
        try
        {
            string testStartUrl = this.config.WebStartUrl;
            if (!testStartUrl.StartsWith("http"))
            {
                testStartUrl = "http://" + testStartUrl;
            }

            this.UrlToStart = testStartUrl;
            // UrlToStart is stored first because the launch happens later, in DeActivate, which is
            // handed to Utils.FadeTo on BlockCanvas as the follow-up action.
            Utils.FadeTo(this.BlockCanvas, 0.9, 0.25, this.DeActivate);
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(897, ex);
        }
    }

    /// <summary>
    /// De activate this application.
    /// </summary>
    public void DeActivate()
    {
        // Minimizes mWindow and turns off hit testing, which through Main_IsHitTestVisibleChanged
        // also drops this window's Topmost, then stops the animation before starting the browser
        // with the stored URL.
        mWindow.Topmost = false;
        mWindow.WindowState = WindowState.Minimized;
        this.IsHitTestVisible = false;
        this.doAnimate = false;
        ExeLoader.StartApplication(this.BrowserPath, this.UrlToStart);
        Utils.FadeTo(this.BlockCanvas, 0, 0.25, this.ReActivate); // deze timing is cruciaal
    }

    /// <summary>
    /// Activate this application.
    /// </summary>
    public void ReActivate()
    {
        // Logs the browser as stopped, then restores Topmost and hit testing, brings the window
        // forward and restarts the animation; doAnimate is set before StartAnimation is called.
        AddAppLog(this.BrowserPath, "stopped");
        mWindow.Topmost = true;
        this.IsHitTestVisible = true;
        this.Activate();
        this.doAnimate = true;
        this.StartAnimation();
    }
    #endregion Web

    #region Closing
    /// <summary>
    /// Handles the Closed event of the Main control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void Main_Closed(object sender, EventArgs e)
    {
        // Shutdown runs in a fixed order: background app and volume first, then video, statistics,
        // taskbar, shell and explorer; the config-dependent steps are skipped when config is null.
        this.StopBackgroundApp();

        this.RestoreVolume();
        if (curVideo != null)
        {
            curVideo.Stop();
            curVideo.Close();
        }

        if (this.config != null)
        {
            if (this.config.SaveStats)
            {
                this.totalStats.SaveStats();
                this.dailyStats.SaveStats();
            }

            if (Utils.IsSingleMenu())
            {
                if (this.config.ShowTaskBar)
                {
                    ShowHideTaskBar("Show");
                }
            }

            this.InitStartShell();

            if (this.ExplorerKilled)
            {
                StartExplorer();
            }
        }

        // Ends by killing its own process, so background workers and timers end with it.
        Process proc = Process.GetCurrentProcess();
        proc.Kill();
    }

    /// <summary>
    /// Current_s the dispatcher unhandled exception.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DispatcherUnhandledExceptionEventArgs"/> instance containing the event data.</param>
    private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Reporting and then marking the exception handled keeps the application running instead
        // of letting WPF terminate it.
        Utils.ReportFatalBug(1001, e.Exception);
        e.Handled = true;
    }

    /// <summary>
    /// Current_s the exit.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ExitEventArgs"/> instance containing the event data.</param>
    private void Current_Exit(object sender, ExitEventArgs e)
    {
    }
    #endregion Closing

    #region Visibility/activation
    /// <summary>
    /// Handles the IsHitTestVisibleChanged event of the Main control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private void Main_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Topmost follows hit testability, so the menu stays on top only while it accepts input;
        // every menu item's background is reset to transparent on each change.
        this.Topmost = this.IsHitTestVisible;

        foreach (MenuItem c in this.itemList)
        {
            c.Background = Brushes.Transparent;
        }
    }
    #endregion Visibility/activation

    /// <summary>
    /// Handles the ManipulationBoundaryFeedback event of the MainGrid control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ManipulationBoundaryFeedbackEventArgs"/> instance containing the event data.</param>
    private void MainGrid_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
    {
        // Handling the boundary feedback stops WPF from shifting the whole window when a touch
        // manipulation reaches its limit.
        e.Handled = true;
    }

    /// <summary>
    /// Setups the menu.
    /// </summary>
    private void SetupMenu()
    {
        Utils.StartupStatus = "Setting up menu";
        // Runs on the first call or after Utils.menuChanged is set; the flag is cleared at once,
        // so later calls do nothing until the menu changes again.
        if (!this.MenuSetupStarted || Utils.menuChanged)
        {
            this.MenuSetupStarted = true;
            this.doAnimate = false;
            Utils.menuChanged = false;

            // Only the canvas for the current layout, circle or plain, is cleared, together with
            // the animation canvas, before LoadApps refills the apps.
            if (this.config.CircleLayout)
            {
                this.CircleCanvas.Children.Clear();
            }
            else
            {
                this.AppCanvas.Children.Clear();
            }

            this.AppAniCanvas.Children.Clear();

            this.LoadApps();

            // Create menu hier
            this.bgWorker.DoWork -= this.BgWorker_DoWork;
            // Both handlers are removed before being added, so repeated setups leave exactly one
            // subscription each; the worker is started only when idle, so a run already in
            // progress isn't restarted.
            this.bgWorker.RunWorkerCompleted -= this.BgWorker_RunWorkerCompleted;
            this.bgWorker.DoWork += new DoWorkEventHandler(this.BgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += this.BgWorker_RunWorkerCompleted;
            if (!this.bgWorker.IsBusy)
            {
                this.bgWorker.RunWorkerAsync();
            }

            this.Activate();
        }
    }

    #region ServiceTag
    /// <summary>
    /// Gets the service tag.
    /// </summary>
    private void GetServiceTag()
    {
        // Reads the tag from file or registry; when it is blank and BugReporter.CheckServer
        // passes, the entry dialog is shown.
        ServiceTag = this.ReadTag();
        if (string.IsNullOrWhiteSpace(ServiceTag) && BugReporter.CheckServer())
        {
            this.ShowServiceTag();
        }

        // ShowServiceTag only makes the dialog visible and returns, so the tag is still blank
        // here; if the server check passes again, "Devbox" is used until BtnST_OK_Click stores the
        // entered tag.
        if (string.IsNullOrWhiteSpace(ServiceTag) && BugReporter.CheckServer())
        {
            ServiceTag = "Devbox";
        }
    }

    /// <summary>
    /// Shows the service tag.
    /// </summary>
    private void ShowServiceTag()
    {
        try
        {
            this.tbServiceTag.Text = ServiceTag;
            this.BlockGrid.Visibility = Visibility.Visible;
            this.ServiceTagGrid.Visibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
            // Adds to the report whether tbServiceTag was null; otherwise the report carries "()".
            string nullvars = "()";
            if (this.tbServiceTag == null)
            {
                nullvars = "(TextBox doesn't exist)";
            }

            BugReporter.ReportBug(93, nullvars, ex);
        }
    }

    /// <summary>
    /// Hides the service tag.
    /// </summary>
    private void HideServiceTag()
    {
        this.ServiceTagGrid.Visibility = Visibility.Hidden;
        this.HideBlockGrid();
    }

    /// <summary>
    /// Handles the Click event of the BtnST_OK control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void BtnST_OK_Click(object sender, RoutedEventArgs e)
    {
        // The entered text is kept in memory, written to file and registry and shown in
        // lblServiceTag before the dialog closes.
        ServiceTag = this.tbServiceTag.Text;
        this.WriteTag(ServiceTag);
        this.lblServiceTag.Content = ServiceTag;
        this.HideServiceTag();
    }

    /// <summary>
    /// Handles the Click event of the BtnST_Cancel control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void BtnST_Cancel_Click(object sender, RoutedEventArgs e)
    {
        this.HideServiceTag();
    }

    /// <summary>
    /// Returns the path with the tag file.
    /// </summary>
    /// <returns>String containing path with service tag file.</returns>
    private string TagPath()
    {
        // The tag file lives in the current user's local application data folder.
        string folderName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return Path.Combine(folderName, "ServiceTag.txt");
    }

    /// <summary>
    /// Read the service tag
    /// </summary>
    /// <returns>String containing service tag.</returns>
    private string ReadTag()
    {
        string retval = string.Empty;
        try
        {
            // The file takes priority, and the registry is read only when the file is missing;
            // either source can yield null (an empty file or a missing value), and any exception
            // is reported and returns the empty default.
            if (File.Exists(this.TagPath()))
            {
                using (StreamReader sr = new StreamReader(this.TagPath()))
                {
                    retval = sr.ReadLine();
                    sr.Close();
                }
            }
            else
            {
                // CreateSubKey opens the per-user key and creates it if it is missing, so reading
                // a tag can leave an empty key behind.
                Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Obraro");
                if (key != null)
                {
                    retval = (string)key.GetValue("servicetag");
                }
            }
        }
        catch
        {
            BugReporter.ReportBug(91);
        }

        return retval;
    }

    /// <summary>
    /// Write the service tag.
    /// </summary>
    /// <param name="value">The value (servicetag).</param>
    private void WriteTag(string value)
    {
        // The value "true" is never stored; ValidServiceTag also rejects it.
        if (value != "true")
        {
            try
            {
                // The old file is deleted first, so the append-mode writer starts a fresh file
                // holding only the new tag; the same value is then mirrored to the registry.
                Utils.DeleteFile(this.TagPath());
                using (StreamWriter sw = new StreamWriter(this.TagPath(), true))
                {
                    sw.WriteLine(value);
                    sw.Close();
                }

                Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Obraro");
                if (key != null)
                {
                    key.SetValue("servicetag", value);
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(92, ex);
            }
        }
    }

    /// <summary>
    /// Determines whether [is valid service tag].
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [is valid service tag]; otherwise, <c>false</c>.
    /// </returns>
    public static bool ValidServiceTag()
    {
        // Valid means non-blank, not "true" and at least six characters: "AB12" fails and "ABC123"
        // passes.
        return !(string.IsNullOrWhiteSpace(ServiceTag) || (ServiceTag == "true") || (ServiceTag.Length < 6));
    }
    #endregion

    #region Update

    /// <summary>
    /// Handles the RunWorkerCompleted event of the UpdateWorker control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
    private void UpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Runs on the UI thread after CheckMenuVersion returns: if UpdateSuccessful is set by
        // then, the window closes and Main_Closed ends the process, leaving the batch file to
        // start the new build; otherwise the menu starts.
        if (UpdateSuccessful)
        {
            this.Close();
        }
        else
        {
            this.StartMenu();
        }
    }

    /// <summary>
    /// Handles the DoWork event of the UpdateWorker control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
    private void UpdateWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            this.CheckMenuVersion();
        }
        catch (Exception ex)
        {
            // Exceptions from the check are reported and swallowed, so the completion handler
            // still runs and starts the menu when no update was staged.
            BugReporter.ReportBug(896, "[obsolete]", ex);
        }
    }

    private bool CheckLastUpdate()
    {
        // Update only if the last update was already 5 minutes ago
        bool retval = true;
        DateTime nTime = System.DateTime.Now;
        string lastDate = this.config.LastUpdateTime;
        try
        {
            // Returns false only when the stored time parses and is under 300 seconds old: a last
            // update at 10:00:00 and now 10:03:20 gives 200 seconds, so no update. A missing or
            // unparsable time is reported and allows the update.
            DateTime lTime = System.DateTime.Parse(lastDate);
            double dSecs = (nTime - lTime).TotalSeconds;
            if (dSecs < 300)
            {
                retval = false;
            }
        }
        catch
        {
            BugReporter.ReportBug(191, "[obsolete] " + lastDate);
        }

        return retval;
    }

    /// <summary>
    /// Checks for Menuapp updates
    /// </summary>
    private void CheckMenuVersion()
    {
        Utils.StartupStatus = "Checking MenuVersion";
        // Running as IxnoDex_tmp means this process was started by the batch file from
        // FinalizeMenuUpdate, so it finishes the update instead of checking again.
        string fname = Process.GetCurrentProcess().MainModule.FileName;
        if (fname.Contains("IxnoDex_tmp"))
        {
            this.CleanupMenuUpdate();
        }
        else
        {
            if (this.config.ShowUpdateResult)
            {
                this.Dispatcher.Invoke(() => this.lblUpdate.Visibility = Visibility.Visible);
            }

            // A leftover temporary build in the parent of _dataDir is removed before each check.
            string dirPath = Path.GetDirectoryName(_dataDir);
            string tempPath = Path.Combine(dirPath, "IxnoDex_tmp.exe");
            Utils.DeleteFile(tempPath);

            /* menu is only updated if there was no update in the last 5 minutes  */

            if (this.CheckLastUpdate())
            {
                // Within five minutes of the last update nothing more happens here, and the
                // completion handler starts the menu. The version file is copied from a local
                // source that GetLocalPath finds, or else downloaded into _dataDir with
                // EvaluateMenuVersion as follow-up; with neither available, the menu starts at
                // once.
                string filename = "IxnoDex.ver";
                string vPath = Path.Combine(_dataDir, filename);

                string lPath = this.GetLocalPath(filename);
                if (!string.IsNullOrWhiteSpace(lPath))
                {
                    File.Copy(lPath, vPath, true);
                    this.EvaluateMenuVersion();
                }
                else
                {
                    if (Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
                    {
                        Obraro.WebUtils.DownloadFile(filename, this.webPath, _dataDir, filename, this.EvaluateMenuVersion, null, false);
                    }
                    else
                    {
                        this.StartMenu();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Evaluates the menu version.
    /// </summary>
    private void EvaluateMenuVersion()
    {
        Utils.StartupStatus = "Evaluating MenuVersion";
        string fPath = Path.Combine(_dataDir, "IxnoDex.ver");
        // The first line must contain IxnoDex and the second holds the version; if the first line
        // lacks it, neither the update nor StartMenu is called from here and the file stays.
        if (File.Exists(fPath))
        {
            using (StreamReader sr = new StreamReader(fPath))
            {
                string name = sr.ReadLine();
                if (name.Contains("IxnoDex"))
                {
                    string verOnline = sr.ReadLine();
                    string verCurrent = AppVersion.ver;

                    // Aligns the prefix so both versions compare alike: with a current "v2.3", an
                    // online "2.4" becomes "v2.4".
                    if (verCurrent.StartsWith("v") && !verOnline.StartsWith("v"))
                    {
                        verOnline = "v" + verOnline;
                    }

                    // An update is fetched when the online version is newer or config.TestUpdate
                    // forces it; the version file is deleted after either outcome.
                    if (CompareVersions(verOnline, verCurrent) > 0 || this.config.TestUpdate)
                    {
                        this.GetMenuUpdate();
                    }
                    else
                    {
                        this.StartMenu();
                    }

                    sr.Close();
                    Utils.DeleteFile(Path.Combine(_dataDir, "IxnoDex.ver"));
                }
            }
        }
        else
        {
            this.StartMenu();
        }
    }

    private static int CompareVersions(string a, string b)
    {
        // Strips leading v characters and compares numerically when both parse, so "v1.10" beats
        // "v1.9"; otherwise it falls back to a culture-sensitive string comparison.
        if (Version.TryParse(a.TrimStart('v'), out Version? va) && Version.TryParse(b.TrimStart('v'), out Version? vb))
        {
            return va.CompareTo(vb);
        }

        return string.Compare(a, b);
    }

    /// <summary>
    /// Gets the menu update.
    /// </summary>
    private void GetMenuUpdate()
    {
        Utils.StartupStatus = "Getting MenuUpdate";
        // Stages the new executable as IxnoDex_tmp.exe in the parent of _dataDir, copied from a
        // local source or downloaded with FinalizeMenuUpdate as follow-up; offline with no local
        // copy, the menu starts instead.
        string filename = "IxnoDex.exe";
        string outFile = "IxnoDex_tmp.exe";
        string dirPath = Path.GetDirectoryName(_dataDir);
        string tempPath = Path.Combine(dirPath, outFile);
        string lPath = this.GetLocalPath(filename);
        if (!string.IsNullOrWhiteSpace(lPath))
        {
            File.Copy(lPath, tempPath, true);
            this.FinalizeMenuUpdate();
        }
        else
        {
            if (Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
            {
                Obraro.WebUtils.DownloadFile(filename, this.webPath, dirPath, outFile, this.FinalizeMenuUpdate, null, false);
            }
            else
            {
                this.StartMenu();
            }
        }
    }

    /// <summary>
    /// Finalizes the menu update.
    /// </summary>
    private void FinalizeMenuUpdate()
    {
        string updateBat = Path.Combine(_dataDir, "update.bat");
        // The batch file sits in _dataDir and changes to its parent, where the temporary build was
        // staged, before starting it.
        string[] lines = { "cd ..", "IxnoDex_tmp.exe" };
        File.WriteAllLines(updateBat, lines);

        if (File.Exists(updateBat))
        {
            Process proc = new Process();
            // Starts the batch file by name with _dataDir as the working directory, so both the
            // relative name and the cd resolve from there.
            proc.StartInfo.Arguments = " /MIN";
            proc.StartInfo.FileName = Path.GetFileName(updateBat);
            proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(updateBat);
            proc.Start();
            proc.Close();
        }

        // The time is stored in the current culture's short date and long time format, which
        // CheckLastUpdate reads back with DateTime.Parse to skip checks for five minutes;
        // UpdateSuccessful then tells the completion handler to close.
        DateTime dTime = System.DateTime.Now;
        string sDate = dTime.ToShortDateString();
        string sTime = dTime.ToLongTimeString();
        this.config.LastUpdateTime = sDate + " " + sTime;
        this.config.SaveXMLSettings();

        UpdateSuccessful = true;
    }

    /// <summary>
    /// Called whenever you are running in the temp directory and the update is done, to clean-up the temp version
    /// and replace it by the original.
    /// </summary>
    private void CleanupMenuUpdate()
    {
        // Removes the batch file and the IxnoDex.exe in _dataDir, then copies the temporary build
        // over IxnoDex.exe in the parent folder and starts that copy; it closes through the
        // Dispatcher because this runs on the worker thread.
        string updateBat = Path.Combine(_dataDir, "update.bat");
        Utils.DeleteFile(updateBat);
        Utils.DeleteFile(Path.Combine(_dataDir, "IxnoDex.exe"));
        string dirPath = Path.GetDirectoryName(_dataDir);
        string pathFrom = Path.Combine(dirPath, "IxnoDex_tmp.exe");
        string pathTo = Path.Combine(dirPath, "IxnoDex.exe");
        File.Copy(pathFrom, pathTo, true);

        Process proc = new Process();
        proc.StartInfo.FileName = Path.GetFileName(pathTo);
        proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(pathTo);
        proc.Start();

        this.Dispatcher.Invoke(() => this.Close());
    }

    /// <summary>
    /// Just download the new version from the web.
    /// This will NOT automatically install the new version !!!
    /// </summary>
    private void CheckUpdater()
    {
        // Only downloads the version file; GetUpdater and then StartUpdater run as the follow-up
        // actions of the two downloads.
        if (Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
        {
            string filename1 = "ObraroUpdater.ver";
            Obraro.WebUtils.DownloadFile(filename1, this.webPath, _dataDir, filename1, this.GetUpdater, null, false);
        }
    }

    /// <summary>
    /// Set the new version online and overwrite the old one.
    /// </summary>
    private void GetUpdater()
    {
        string fPath = Path.Combine(_dataDir, "ObraroUpdater.ver");
        if (Obraro.WebUtils.InternetAvailability.IsInternetAvailable())
        {
            string filename2 = "ObraroUpdater.exe";
            // The updater executable is downloaded into a data folder under Utils.ConfigFilePath,
            // where StartUpdater looks for it.
            string dPath = Path.Combine(Utils.ConfigFilePath, @"data");

            Obraro.WebUtils.DownloadFile(filename2, this.webPath, dPath, filename2, this.StartUpdater, null, false);
        }
    }

    /// <summary>
    /// Start the updater.
    /// </summary>
    private void StartUpdater()
    {
        // Starts the updater only if the file exists; failures are reported with the path.
        string updatePath = Path.Combine(Utils.ConfigFilePath, @"data//ObraroUpdater");
        if (File.Exists(updatePath))
        {
            try
            {
                System.Diagnostics.ProcessStartInfo startInfo = new(updatePath);
                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(864, "[obsolete] " + updatePath, ex);
            }
        }
    }

    /// <summary>
    /// Gets a local path for the specified filename.
    /// </summary>
    /// <param name="fName">The filename.</param>
    /// <returns>The local path if it exists, else an empty string.</returns>
    private string GetLocalPath(string fName)
    {
        // Searches three places in order and returns the first hit, or an empty string if none: a
        // fixed development folder, a shared update folder, then drives from character code 65
        // ('A') upward, checking each drive's root before its Update folder.
        string rPath = "";

        // 1. in the dev folder
        string testPath = Path.Combine(@"J:\WerkMap\testdata\__UpdateTest__", fName);
        if (File.Exists(testPath))
        {
            rPath = testPath;
        }
        else
        {
            // 2. In the Obraro update folder
            string obraro = Path.Combine(@"\\devbox.example\Dropbox (Obraro)\Onwijs Ontwikkeling\Update", fName);
            if (File.Exists(obraro))
            {
                rPath = obraro;
            }
            else
            {
                // 3. in some 'Update' folder somewhere on the system
                int i = 65;
                // The loop stops at the first found path or after code 96; i advances only when
                // neither the root nor the Update folder on that drive holds the file.
                while (string.IsNullOrWhiteSpace(rPath) && i <= 96)
                {
                    char drive = (char)i;
                    string sdrive = Convert.ToString(drive);
                    string tPath = sdrive + @":\" + fName;
                    if (File.Exists(tPath))
                    {
                        rPath = tPath;
                    }
                    else
                    {
                        tPath = sdrive + @":\Update\" + fName;
                        if (File.Exists(tPath))
                        {
                            rPath = tPath;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }
        }

        return rPath;
    }

    #endregion Update

    #region Serial
    /// <summary>
    /// Checks the preview status.
    /// </summary>
    private void CheckPreviewStatus()
    {
        // A non-blank Camera setting marks demo mode, in which the grid shows the days left. A
        // positive count drops by one when the stored day differs from today and is saved back
        // with the current date; without Camera, all apps are deactivated.
        if (!string.IsNullOrWhiteSpace(this.config.Camera))
        {
            this.grdMessage.Visibility = Visibility.Visible;
            if (this.DemoDayNum > 0)
            {
                if (this.DemoDayDate != Utils.GetDate())
                {
                    this.DemoDayNum--;
                }

                this.SaveDemoDayNum(this.DemoDayNum);
            }

            // The translated DemoVersion text has its $$$ placeholder replaced by the remaining
            // count, for example 7.
            this.lblMessage1.Content = this.lblMessage2.Content = lReader.GetTranslation("DemoVersion").Replace("$$$", this.DemoDayNum.ToString());
            this.lblMessage1b.Content = this.lblMessage2b.Content = lReader.GetTranslation("DemoExplanation");
            this.SetMessageMargin();
            this.brdMessage1.Width = this.brdMessage2.Width = this.config.MessageWidth;
        }
        else
        {
            this.DeactivateApps(true);
        }
    }

    /// <summary>
    /// Loads the demo day number.
    /// </summary>
    private void LoadDemoDayNum()
    {
        // The Base64 key follows SaveDemoDayNum's layout: the last eight characters are read as
        // the stored date, and the characters at positions 1 and 3 as the tens and units digits,
        // so filler, '0', filler, '7', filler plus the date yields 7.
        string exString = Utils.Base64Decode(this.config.Key);
        if (!string.IsNullOrWhiteSpace(exString))
        {
            this.DemoDayDate = exString.Substring(exString.Length - 8, 8);
            exString = exString.Substring(1, 1) + exString.Substring(3, 1);
            this.DemoDayNum = int.Parse(exString);
        }
        else
        {
            // Without a key the count is zero; the grid is shown in demo mode, and otherwise
            // hidden only if no message is set.
            if (!string.IsNullOrWhiteSpace(this.config.Camera))
            {
                this.grdMessage.Visibility = Visibility.Visible;
            }
            else
            {
                if (string.IsNullOrWhiteSpace((string)this.lblMessage1.Content))
                {
                    this.grdMessage.Visibility = Visibility.Hidden;
                }
            }

            this.DemoDayNum = 0;
        }
    }

    /// <summary>
    /// Saves the demo day number.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SaveDemoDayNum(int value)
    {
        string exString = string.Empty;
        // Puts random filler characters (codes 33 to 95) around the digits so they land at
        // positions 1 and 3, then appends today's date; value 23 stores '2' and '3'. This layout
        // holds for 0 to 99, and a negative value stores an empty key.
        if (value >= 0)
        {
            exString += ((char)this.randGen.Next(33, 96)).ToString();
            exString += Math.Floor(value / 10.0).ToString();
            exString += ((char)this.randGen.Next(33, 96)).ToString();
            exString += (value % 10).ToString();
            exString += ((char)this.randGen.Next(33, 96)).ToString();
            exString += Utils.GetDate();
        }

        if (!string.IsNullOrWhiteSpace(exString))
        {
            this.config.Key = Utils.Base64Encode(exString);
        }
        else
        {
            this.config.Key = string.Empty;
        }

        this.config.SaveXMLSettings();
    }

    /// <summary>
    /// Activate the demo version.
    /// </summary>
    private void ActivateDemo()
    {
        this.ActivateApps();
        // Starts a fresh demo with the full day count; Camera set to "False" is non-blank, so the
        // final CheckPreviewStatus takes the demo branch.
        this.DemoDayNum = this.TotalDemoDayNum;
        this.config.Camera = "False";
        this.SaveDemoDayNum(this.DemoDayNum);
        this.AddDemoToPackageID();
        this.CheckPreviewStatus();
    }

    /// <summary>
    /// Deactivates the demo.
    /// </summary>
    private void DeactivateDemo()
    {
        // Deactivates the apps, saves a zero day count, drops the demo suffix and rechecks the
        // status, in that order.
        this.DeactivateApps(false);
        this.DemoDayNum = 0;
        this.SaveDemoDayNum(this.DemoDayNum);
        this.config.SaveXMLSettings();
        this.RemoveDemoFromPackageID();
        this.CheckPreviewStatus();
    }

    /// <summary>
    /// Adds the demo to package identifier.
    /// </summary>
    private void AddDemoToPackageID()
    {
        // PackageID gets the "demo" suffix only once, so "pack" becomes "packdemo" and repeated
        // activation doesn't double it.
        if (!this.config.PackageID.EndsWith("demo"))
        {
            this.config.PackageID = this.config.PackageID + "demo";
            this.config.SaveXMLConfig();
        }
    }

    /// <summary>
    /// Removes the demo from package identifier.
    /// </summary>
    private void RemoveDemoFromPackageID()
    {
        if (this.config.PackageID.EndsWith("demo"))
        {
            // Cuts the four characters of "demo" off the end, so "packdemo" returns to "pack".
            this.config.PackageID = this.config.PackageID.Substring(0, this.config.PackageID.Length - 4);
            this.config.SaveXMLConfig();
        }
    }
    #endregion Serial

    #region Volume
    /// <summary>
    /// Initializes the sound control.
    /// </summary>
    private void InitSound()
    {
        Utils.StartupStatus = "Initializing sound";

        // The system volume is captured before the configured one is applied, so RestoreVolume can
        // put it back on close.
        sControl = new SoundControl();
        this._systemVolume = sControl.Volume;
        configVolume = this.config.Volume;
        // SetVolume applies the static configVolume that was just loaded from the config.
        SetVolume();
    }

    /// <summary>
    /// Initializes the volume controls.
    /// </summary>
    private void InitVolume()
    {
        try
        {
            // The second volume panel appears only with the 360 interface; hiding covers both
            // panels.
            if (this.config.VolumeVisible)
            {
                this.MainVolumeGrid1.Visibility = Visibility.Visible;
                if (this.config.ThreeSixtyInterface)
                {
                    this.MainVolumeGrid2.Visibility = Visibility.Visible;
                }
            }
            else
            {
                this.MainVolumeGrid1.Visibility = this.MainVolumeGrid2.Visibility = Visibility.Hidden;
            }

            // When a working sound control exists, its current volume replaces the configured one
            // before both sliders are set from it.
            if (sControl != null && sControl.Enabled)
            {
                this.config.Volume = sControl.Volume;
            }

            this.veVolume1.Value = (int)this.config.Volume;
            this.veVolume2.Value = (int)this.config.Volume;

            System.Windows.Media.SolidColorBrush bBrush = new(this.config.VolumeBackgroundColor);
            this.veVolume1.BackgroundColor = this.veVolume2.BackgroundColor = bBrush;
            this.pVolume1.Fill = this.pVolume2.Fill = bBrush;

            // Event Handlers
            this.veVolume1.ValueChanged += this.Volume_ValueChanged;
            this.veVolume2.ValueChanged += this.Volume_ValueChanged;

            // The ticker fires every 100 ms on the panel's dispatcher; ToggleVolume starts and
            // stops it, and it closes an open panel after 100 idle ticks.
            this.vTicker = new(
                System.Windows.Threading.DispatcherPriority.Render,
                this.MainVolumeGrid1.Dispatcher)
            {
                Interval = TimeSpan.FromMilliseconds(100),
            };
            this.vTicker.Tick += this.VTicker_Tick;
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(333, "- Volume -", ex);
        }
    }

    private void VTicker_Tick(object sender, EventArgs e)
    {
        try
        {
            // Counts ticks since the last change; at 100 ticks, about ten seconds, each open panel
            // is toggled closed, which also stops the ticker.
            this.vTickCount++;
            if (this.vTickCount >= 100)
            {
                if (this.vbVolume1.Visibility == Visibility.Visible)
                {
                    this.ToggleVolume(this.vbVolume1, this.imgVolume2);
                }

                if (this.vbVolume2.Visibility == Visibility.Visible)
                {
                    this.ToggleVolume(this.vbVolume2, this.imgVolume1);
                }
            }
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(968, ex);
        }
    }

    /// <summary>
    /// Handles the ValueChanged event of the Volume control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
    private void Volume_ValueChanged(object sender, EventArgs e)
    {
        try
        {
            // Any change resets the idle count. The sender's value is copied to the other slider;
            // the sound control and config change only when the value differs from slVolume, so 60
            // sets volume 0.6.
            this.vTickCount = 0;
            if (this.veVolume1.Value != this.veVolume2.Value)
            {
                if (sender == this.veVolume1)
                {
                    this.veVolume2.Value = this.veVolume1.Value;
                }

                if (sender == this.veVolume2)
                {
                    this.veVolume1.Value = this.veVolume2.Value;
                }

                if (this.veVolume1.Value != this.slVolume.Value)
                {
                    this.slVolume.Value = this.veVolume1.Value;
                    sControl.Volume = (float)this.slVolume.Value / 100;
                    this.SaveVolume();
                }
            }
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(965, ex);
        }
    }

    private void ToggleVolume(System.Windows.Controls.Viewbox vb, System.Windows.Controls.Image img)
    {
        // Opening shows the panel, dims the opposite image to half, disables it and starts the
        // idle timer from zero; closing reverses that, stops the timer, reapplies configVolume and
        // saves.
        if (vb.Visibility == Visibility.Collapsed)
        {
            Utils.Show(vb, .2);
            Utils.FadeTo(img, .5, .2);
            img.IsEnabled = false;
            this.vTickCount = 0;
            this.vTicker.Start();
        }
        else
        {
            Utils.Hide(vb, 0.2);
            Utils.FadeTo(img, 1, .2);
            img.IsEnabled = true;
            this.vTicker.Stop();
            SetVolume();
            this.SaveVolume();
        }
    }

    private void ToggleVolume(object sender)
    {
        // Each image opens its own panel and dims the opposite side's image.
        if (sender == this.imgVolume1)
        {
            this.ToggleVolume(this.vbVolume1, this.imgVolume2);
        }

        if (sender == this.imgVolume2)
        {
            this.ToggleVolume(this.vbVolume2, this.imgVolume1);
        }
    }

    public void HideVolume()
    {
        try
        {
            // Only hides open panels; the images, the ticker and the saved volume stay as they
            // are.
            if (this.vbVolume1.Visibility == Visibility.Visible)
            {
                Utils.Hide(this.vbVolume1, .2);
            }

            if (this.vbVolume2.Visibility == Visibility.Visible)
            {
                Utils.Hide(this.vbVolume2, .2);
            }
        }
        catch
        {
            BugReporter.ReportBug(963);
        }
    }

    /// <summary>
    /// Saves volume to configfile.
    /// </summary>
    public void SaveVolume()
    {
        try
        {
            // Writes to the config only when the control is usable and its volume differs from the
            // stored one, then updates configVolume so later SetVolume calls apply the saved
            // value.
            if (sControl != null && sControl.Enabled)
            {
                if (sControl.Volume != this.config.Volume)
                {
                    this.config.Volume = sControl.Volume;
                    this.config.SaveXMLSettings();
                    configVolume = this.config.Volume;
                }
            }
        }
        catch (Exception ex)
        {
            BugReporter.ReportBug(964, ex);
        }
    }

    private void ImgVolume_PreviewTouchUp(object sender, TouchEventArgs e)
    {
        // I always get a TouchUp, immediately followed by a Mouse Up, but I don't know why.
        // imgTouched signals that the MouseUp was not necessary.
        this.imgTouched = true;
        // Both input handlers route through ToggleVolume(object), which chooses the panel from the
        // sender.
        this.ToggleVolume(sender);
    }

    private void ImgVolume_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (!this.imgTouched)
        {
            this.ToggleVolume(sender);
            this.imgTouched = false;
        }
    }

    /// <summary>
    /// Restores the volume.
    /// </summary>
    public void RestoreVolume()
    {
        // A value of -1 means no system volume was captured, and the current volume is left
        // unchanged.
        if (this._systemVolume != -1)
        {
            sControl.Volume = this._systemVolume;
        }
    }

    /// <summary>
    /// Sets the volume.
    /// </summary>
    public static void SetVolume()
    {
        // Does nothing without a sound control or when configVolume is below 0; the value is
        // divided by 100, so 40 becomes 0.4, and a failing setter is reported together with the
        // value.
        if (sControl != null)
        {
            if (configVolume > -1)
            {
                try
                {
                    sControl.Volume = (float)configVolume / 100;
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(962, "Volume: " + configVolume, ex);
                }
            }
        }
    }

    #endregion Volume
}
