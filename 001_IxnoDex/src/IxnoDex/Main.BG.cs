/*
 * Runs the background work of the menu window. It starts, stops and finds the ObmeVia monitor
 * process after unpacking it from embedded resources, and it signals a shutdown through a text
 * file and a named event. It also switches the apps named in app list files between flat, up and
 * tranquil display modes, and it asks a web server whether a newer package exists. The mode dialog
 * keeps curMode as the mode in force when it opened: RbMode_Click compares against it,
 * SwitchAppMode names its backup file after it, and the worker's completion handler updates it.
 * The mode change runs on a BackgroundWorker that sends every progress step and list entry to the
 * UI thread through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Management;
using System.Windows.Controls;
using System.Xml;
using Obraro;
using System.Windows.Forms;
using System.Windows.Media;
using static Obraro.WebUtils;

namespace IxnoDex
{
    public partial class Main : Window
    {

        /// <summary>
        /// Restores or clears the shell only when the monitor is disabled in the config. Explorer
        /// is started when CloseExplorer is set. Then, in single-menu mode with MetroKiller set,
        /// every process whose name contains "explorer" is killed.
        /// </summary>
        private void StopKiller()
        {
            if (!config.MonitorEnabled)
            {
                if (config.CloseExplorer)
                {
                    StartExplorer();
                }

                if (Utils.IsSingleMenu())
                {
                    if (MetroKiller)
                    {
                        Process[] processList = Process.GetProcesses();
                        if (processList.Length > 0)
                        {
                            foreach (Process proc in processList)
                            {
                                // Contains is a case-sensitive substring match, so a longer
                                // process name that includes "explorer" is killed as well.
                                if (proc.ProcessName.Contains("explorer"))
                                {
                                    proc.Kill();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void CheckLicense()
        {
        } // checklicense

        /// <summary>
        /// The kill runs in silent mode, so no Explorer instance is started between stopping the
        /// old monitor and starting the new one.
        /// </summary>
        public void ReStartMonitor()
        {
            KillMonitor(true);
            StartMonitor();
        }

        /// <summary>
        /// Matches any process name containing "ObmeVia", so every instance is killed. In
        /// non-silent mode Explorer is started once per killed instance.
        /// </summary>
        public void KillMonitor(bool silentmode = false)
        {
            try
            {
                Process[] processList = Process.GetProcesses();
                foreach (Process proc in processList)
                {
                    if (proc.ProcessName.Contains("ObmeVia"))
                    {
                        proc.Kill();
                        if (!silentmode)
                        {
                            StartExplorer();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from Kill on one process ends the loop there, so matching processes
                // later in the array keep running; the error is reported with code 945.
                BugReporter.ReportBug(945, ex);
            }
        }
        public void StartMonitor()
        {
            Utils.StartupStatus = "Starting Monitor";

            // indien single menu
            if (Utils.IsSingleMenu() && !Utils.CheckLocal())
            {
                // Runs only in single-menu mode with CheckLocal false. The monitor is launched
                // only when all four of its files were exported, so one failed export skips the
                // start even though the other files were written.
                if (ExportMonitor())
                {
                    {
                        try
                        {
                            // The executable is started from _dataDir, where ExportMonitor wrote
                            // it; if the file is missing, the start is skipped without a report.
                            string MonitorPath = Path.Combine(_dataDir, "ObmeVia.exe");
                            if (File.Exists(MonitorPath))
                            {
                                Process.Start(MonitorPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            BugReporter.ReportBug(941, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the monitor's four files from the Resources/ObmeVia resources into _dataDir. Each
        /// export is tried even after an earlier one failed, and the result is true only when all
        /// four succeed. The SSH library and its XML are kept if already present, while
        /// monitorconfig.xml and ObmeVia.exe are passed OverWrite and so are replaced on each
        /// export.
        /// </summary>
        private bool ExportMonitor()
        {
            bool result = false;

            try
            {
                result = true;

                // renci
                if (!ExportFile("Renci.SshNet.dll", "ObmeVia", false))
                {
                    result = false;
                }
                if (!ExportFile("Renci.SshNet.xml", "ObmeVia", false))
                {
                    result = false;
                }

                if (!ExportFile("monitorconfig.xml", "ObmeVia", true))
                {
                    result = false;
                }

                // obmevia

                if (!ExportFile("ObmeVia.exe", "ObmeVia", true))
                {
                    result = false;
                }
                return result;
            }
            catch (Exception ex)
            {
                // The report carries the result value reached before the exception and the
                // exception message.
                BugReporter.ReportBug(944, (" Result: " + result.ToString() + " (" + ex.Message + ")"));
                return false;
            }
        }

        /// <summary>
        /// Writes an embedded WPF resource into _dataDir under the same file name and returns
        /// whether that step succeeded. With fFolder "ObmeVia" and fName "ObmeVia.exe", the
        /// resource path is Resources/ObmeVia/ObmeVia.exe; an empty fFolder drops the folder part.
        /// When OverWrite is false and the file already exists, nothing is written and true is
        /// returned.
        /// </summary>
        public static bool ExportFile(string fName, string fFolder, bool OverWrite)
        {
            bool result = true;

            try
            {
                string resString = @"Resources/" + fFolder + @"/" + fName;
                if (String.IsNullOrEmpty(fFolder)) resString = @"Resources/" + fName;
                // A missing resource returns false before any file on disk is touched.
                if (!Utils.ResourceExists(resString))
                {
                    return false;
                }
                Uri res = new Uri(resString, UriKind.Relative);
                System.Windows.Resources.StreamResourceInfo fileStream = System.Windows.Application.GetResourceStream(res);
                Stream stream = fileStream.Stream;
                string filePath = Path.Combine(_dataDir, fName);
                // Replacement is also skipped while BugReporter.CheckServer() returns true, which
                // leaves the existing file in place. The single & evaluates both File.Exists and
                // OverWrite and gives the same outcome as &&.
                if (System.IO.File.Exists(filePath) & OverWrite && !BugReporter.CheckServer())
                {
                    // A locked file gets one attempt to release its lock. If it is still locked,
                    // the old file stays, the write below is skipped because the file still
                    // exists, and false is returned.
                    if (Utils.FileLocked(filePath, false)) Utils.RemoveFileLock(filePath, "TormeDex");
                    if (!Utils.FileLocked(filePath, false))
                    {
                        // A failed delete returns false at once, before anything is written.
                        if (!Utils.DeleteFile(filePath)) return false;
                    }
                    else
                    {
                        result = false;
                    }
                }
                // Reached both for a new file and after a successful delete; a file kept above is
                // never rewritten.
                if (!File.Exists(filePath))
                {
                    // The buffer is sized from stream.Length to hold the whole resource and is
                    // written to the new file in one call.
                    FileStream resFileStream = System.IO.File.Create(filePath, (int)stream.Length);

                    byte[] bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);

                    resFileStream.Write(bytes, 0, bytes.Length);
                    resFileStream.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an I/O error while creating the file, is reported with
                // the resource's folder and name and turns the result to false.
                BugReporter.ReportBug(281, fFolder + "/" + fName, ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// True when at least one running process name contains "ObmeVia", the same match that
        /// KillMonitor uses.
        /// </summary>
        private bool IsMonitorRunning()
        {
            int MonitorCount = 0;

            Process[] processList = Process.GetProcesses();
            foreach (Process proc in processList)
            {
                if (proc.ProcessName.Contains("ObmeVia"))
                {
                    MonitorCount++;
                }
            }

            return MonitorCount >= 1;
        }


        // ########################################################################

        private string SignalPath()
        {
            // ReadSignal and WriteSignal both call this method, so both work on the same file in
            // the user's local application data folder.
            string data_folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(data_folder, "ObraroSignal.txt");
        }

        /// <summary>
        /// Returns only the first line of the file, or an empty string when the file does not
        /// exist. For an existing empty file, ReadLine returns null, so null is returned. A read
        /// error is reported with code 942, and the value read so far is returned.
        /// </summary>
        public string ReadSignal()
        {
            string signal = "";
            try
            {
                if (System.IO.File.Exists(SignalPath()))
                {
                    using (StreamReader sr = new StreamReader(SignalPath()))
                    {
                        signal = sr.ReadLine();
                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(942, SignalPath() + " (" + ex.Message + ")");
            }

            return signal;
        }

        private void WriteSignal(string value)
        {
            try
            {
                // The old file is deleted first, so the appending writer below starts a new file
                // that holds only this one value.
                Utils.DeleteFile(SignalPath());

                using (StreamWriter sw = new StreamWriter(SignalPath(), true))
                {
                    sw.WriteLine(value);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // A write failure is only reported with code 943; no caller learns of it.
                BugReporter.ReportBug(943, SignalPath(), ex);
            }
        }


        /// <summary>
        /// With CheckLocal true, the window only shows a message and closes. Otherwise, when the
        /// monitor is running and ForceShutdown is off, this method does not shut the machine down:
        /// it writes "true" to the signal file and sets a named event. In every other case Windows
        /// is shut down at once.
        /// </summary>
        private void ShutdownSystem()
        {
            if (Utils.CheckLocal())
            {
                System.Windows.MessageBox.Show("Not really shutting down...");
                Close();
            }
            else
            {
                if (IsMonitorRunning() && ! config.ForceShutdown)
                {
                    // The file is written before the event is set, so it already holds "true" when
                    // any waiter on the event is released.
                    WriteSignal("true");
                    System.Threading.EventWaitHandle Handle;
                    // Creates the named manual-reset event, or opens it if another process already
                    // created it. Set leaves the event signalled until it is reset, which releases
                    // every thread waiting on it.
                    Handle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset, "ShutdownWaitHandle");
                    Handle.Set();
                }
                else
                {
                    // /s requests a shutdown and /t 0 sets a delay of zero seconds.
                    Process.Start("shutdown", "/s /t 0");
                }
            }

        }

        // ########################################################################

        private void InitMode()
        {
            // Modus 
            try
            {
                // Both mode buttons share one brush built from the configured button background
                // colour.
                SolidColorBrush bgBrush = new SolidColorBrush(config.ButtonBackgroundColor);
                mbMode1.BackgroundBrush = mbMode2.BackgroundBrush = bgBrush;
                if (config.ModeVisible) { mbMode1.Visibility = mbMode2.Visibility = Visibility.Visible; }
                else { mbMode1.Visibility = mbMode2.Visibility = Visibility.Hidden; }

                // With the shutdown button visible, the mode buttons get side margins of 160
                // instead of 80.
                if (config.ShutDownVisible) { mbMode1.Margin = mbMode2.Margin = new Thickness(160, 32, 160, 32); }
                else { mbMode1.Margin = mbMode2.Margin = new Thickness(80, 32, 80, 32); }
            }
            catch (Exception ex)
            {
                // A failure here is reported with code 333 and leaves the buttons as they were.
                BugReporter.ReportBug(333, "- Mode -", ex);
            }

        } // InitMode


        private void ImgMode_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            // mbMode2 opens the dialog turned 180 degrees and any other sender opens it upright;
            // the touch and mouse handlers share this rule.
            ShowModeSettings(sender == mbMode2);
        }

        private void ImgMode_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ShowModeSettings(sender == mbMode2);
        }

        /// <summary>
        /// Stops the animation, turns all grids to match the button pressed, loads the current
        /// config into the dialog's controls and shows the dialog over the block grid. The apply
        /// button starts dimmed, and curMode records the mode at opening, so apply becomes active
        /// only when RbMode_Click sees a different mode.
        /// </summary>
        private void ShowModeSettings(bool rotated)
        {
            doAnimate = false;
            if (rotated)
            {
                RotateAllGrids(180d);
            }
            else
            {
                RotateAllGrids(0d);
            }

            // When tranquil mode is hidden, its radio buttons and label stay hidden and their
            // checked state is not loaded.
            if (config.TranquilModeVisible)
            {
                 rbModeTranquil.IsChecked = config.AppModeIsTranquil;
                 rbModeStandard.IsChecked = !config.AppModeIsTranquil;
            }
            else
            {
                rbModeTranquil.Visibility = rbModeStandard.Visibility = lblTranquilMode.Visibility = Visibility.Hidden;
            }

            cbShutDownButton2.IsChecked = config.ShutDownVisible;
            cbShowShutDownCode2.IsChecked = config.ShutDownCodeVisible;
            cbShowDate2.IsChecked = config.ShowDate;
            cbShowTime2.IsChecked = config.ShowTime;
            cbShowMenuName2.IsChecked = config.ShowMenuName;

            btnShowStopScreen.Visibility = Visibility.Visible;

            // When IsEditable is false, spMode keeps whatever visibility it had before.
            if (config.IsEditable)
                spMode.Visibility = Visibility.Visible;

            // Progress parts left visible by an earlier mode change are hidden again.
            tbModeChange.Visibility = Visibility.Hidden;
            pbModeChange.Visibility = Visibility.Hidden;
            lvModeChange.Visibility = Visibility.Hidden;

            EnableButton(btnApplyMode, false);
            // OK is re-enabled here because both the apply click and the OK click disable it.
            btnMode_OK.IsEnabled = true;

            curMode = GetAppMode();
            // Only up versus flat is chosen here; the tranquil choice was loaded above.
            if (config.AppModeIsUp)
            {
                rbModeUp.IsChecked = true;
            }
            else
            {
                rbModeFlat.IsChecked = true;
            }
            GrdExtraSettings.Visibility = Visibility.Visible;
            BlockGrid.Visibility = ModeGrid.Visibility = Visibility.Visible;
        } // ShowModeSettings

        private void HideModeSettings()
        {
            ModeGrid.Visibility = Visibility.Hidden;
            HideBlockGrid();
            RedrawScreen();
            // In up and tranquil modes, every menu item's rotation angle is reset to 0 after the
            // redraw.
            if (config.AppModeIsUp || config.AppModeIsTranquil)
            {
                RotateAllItems();
            }
        }

        private void BtnMode_OK_Click(object sender, RoutedEventArgs e)
        {
            btnMode_OK.IsEnabled = false;
            HideModeSettings();
        }

        private void BtnApplyMode_Click(object sender, RoutedEventArgs e)
        {
            // OK stays disabled and the extra settings stay hidden until the background mode
            // change completes; BgChangeMode_RunWorkerCompleted enables OK again.
            btnMode_OK.IsEnabled = false;
            GrdExtraSettings.Visibility = Visibility.Hidden;
            ChangeMode();
        }

        private void RbMode_Click(object sender, RoutedEventArgs e)
        {
            // The radio choice goes into config at once but reaches disk only at the next
            // SaveXMLSettings call, from ChangeMode or CbConfig_Click.
            config.AppModeIsUp = rbModeUp.IsChecked.Value;
            config.AppModeIsTranquil = rbModeTranquil.IsChecked.Value;
            // Example: with the dialog opened in "flat", choosing up gives "up", which differs, so
            // apply lights up; choosing flat again gives "flat" and dims it.
            if (curMode != GetAppMode())
            {
                EnableButton(btnApplyMode, true);
            }
            else
            {
                EnableButton(btnApplyMode, false);
            }
        }


        /// <summary>
        /// Builds the mode key used in config file names: "flat" or "up", with "_tranquil" appended
        /// in tranquil mode. That gives four keys, from "flat" to "up_tranquil".
        /// </summary>
        private string GetAppMode()
        {
            string newMode = "flat";
            if (config.AppModeIsUp)
            {
                newMode = "up";
            }
            if (config.AppModeIsTranquil)
            {
                newMode += "_tranquil";
            }
            return newMode;
        }

        /// <summary>
        /// Gives the same key without the tranquil suffix; SwitchAppMode uses it when an app has no
        /// config file for the tranquil key.
        /// </summary>
        private string GetBackupAppMode()
        {
            string newMode = "flat";
            if (config.AppModeIsUp)
            {
                newMode = "up";
            }
            return newMode;
        }


        private void ChangeMode()
        {
            // Mirror images are shown only in flat mode and hidden in every other mode.
            if (config.AppModeIsFlat)
            {
                ShowMirrorImages();
            }
            else
            {
                HideMirrorImages();
            }

            btnShowStopScreen.Visibility = Visibility.Hidden;

            spMode.Visibility = Visibility.Hidden;
            tbModeChange.Text = lReader.GetTranslation("ModeChanging");
            tbModeChange.Visibility = Visibility.Visible;
            lvModeChange.Visibility = Visibility.Visible;
            lvModeChange.Items.Clear();
            pbModeChange.Visibility = Visibility.Visible;
            pbModeChange.Value = 0;
            // The maximum starts at appPathList.Count, and PrepareModeChange then adds the app
            // count of each app list it finds.
            pbModeChange.Maximum = appPathList.Count;
            PrepareModeChange();

            // The worker switches the apps one by one. The settings save, background, logos and
            // animation below run at once on the UI thread, without waiting for the worker.
            BackgroundWorker myBackgroundWorker = new BackgroundWorker();
            myBackgroundWorker.DoWork += BgChangeMode_DoWork;
            myBackgroundWorker.RunWorkerCompleted += BgChangeMode_RunWorkerCompleted;
            myBackgroundWorker.RunWorkerAsync();

            // Saves the mode flags that RbMode_Click wrote into config.
            config.SaveXMLSettings("");
            SetBackgroundMode();

            if (config.TranquilLogos)
            {
                // Old logos are cleared before ShowLogos so they are not added twice.
                LogoCanvas.Children.Clear();
                ShowLogos();
            }

            // With the animation type "None", doAnimate stays false, as ShowModeSettings left it.
            if (config.AnimationType != "None")
            {
                doAnimate = true;
                StartAnimation();
            }

        }

        /// <summary>
        /// Runs on the UI thread before the worker starts. It scans the folder of
        /// Utils.ConfigFilePath for app list files matching strAppList and reads each list the way
        /// the worker does, so only apps whose executable exists add to the progress maximum.
        /// </summary>
        private void PrepareModeChange()
        {
            FileScanner f = new FileScanner();
            string dir = Path.GetDirectoryName(Utils.ConfigFilePath);
            List<string> AppLists = f.FindFiles(dir, strAppList, lvModeChange, true);
            foreach (string AppListFile in AppLists)
            {
                List<string> AppList = ReadAppsFromList(AppListFile);
                pbModeChange.Maximum += AppList.Count;
            }
        }

        private void RotateAllItems()
        {
            foreach (MenuItem _item in itemList)
            {
                // Setting the angle to 0 returns each item to its unrotated position.
                _item.rT.Angle = 0;
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every change to the list view and the progress bar goes
        /// through Dispatcher.Invoke, which blocks until the UI thread has run it. Progress rises
        /// by one after the scan and by one for each app, whether or not that app's mode could be
        /// switched.
        /// </summary>
        private void BgChangeMode_DoWork(object sender, DoWorkEventArgs e)
        {
            AllAppLists = new List<string>();
            FileScanner f = new FileScanner();
            string dir = Path.GetDirectoryName(Utils.GetConfigFilePath());
            List<string> AppLists = f.FindFiles(dir, strAppList, lvModeChange, true);

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                lvModeChange.Items.Clear();
                pbModeChange.Value += 1;
            }));

            foreach (string AppListFile in AppLists)
            {
                List<string> AppList = ReadAppsFromList(AppListFile);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The heading names the folder two levels above the list file. For a list at
                    // C:\Menus\Music\data\apps.xml, the first GetDirectoryName gives
                    // C:\Menus\Music\data, the second gives C:\Menus\Music, and GetFileName gives
                    // "Music", shown as "---Music---".
                    string dirMD = Path.GetDirectoryName(AppListFile);
                    dirMD = Path.GetDirectoryName(dirMD);
                    dirMD = Path.GetFileName(dirMD);
                    lvModeChange.Items.Add("---" + dirMD + "---");
                }));
                foreach (string appPath in AppList)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        pbModeChange.Value += 1;
                    }));
                    if (SwitchMode(appPath))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                            // The entry shows the app's folder name and resultMode as SwitchMode
                            // set it for this app; because Invoke is synchronous, the value read
                            // still belongs to this app.
                            string path = Path.GetDirectoryName(appPath);
                            path = Path.GetFileName(path);
                            lvModeChange.Items.Add(path + " > " + resultMode);
                        }));
                        // An empty action at ContextIdle priority returns only after the
                        // dispatcher has handled the higher-priority work queued before it,
                        // rendering included. Each new entry is therefore drawn before the next
                        // app is processed.
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => { }), System.Windows.Threading.DispatcherPriority.ContextIdle, null);

                    }
                } // foreach
            } // foreach

        } // bg_DoWork

        /// <summary>
        /// Each entry's folder is relative to the folder of the list file. Example: a list in
        /// C:\Menus with AppPath "Game" and AppExe "game.exe" gives C:\Menus\Game\game.exe.
        /// Executables that do not exist are left out, and a missing list file gives an empty list.
        /// </summary>
        private List<string> ReadAppsFromList(string AppListPath)
        {
            List<string> AppList = new List<string>();
            if (File.Exists(AppListPath))
            {
                AppReader reader = new AppReader(AppListPath);
                for (int i = 0; i < reader.AppNum; i++)
                {

                    string folderPath = Path.GetDirectoryName(AppListPath);

                    string appFolder = Path.Combine(folderPath, reader.AppPath(i));

                    string appPath = Path.Combine(appFolder, reader.AppExe(i));
                        if (File.Exists(appPath))
                        {
                            AppList.Add(appPath);
                        };
                }
            }
            return AppList;
        }


        private bool SwitchMode(string appPath)
        {
            // resultMode is reset to the requested mode for each app, because SwitchAppMode may
            // lower it to the backup key for a single app.
            resultMode = GetAppMode();

            // Another menu instance is recognised by its executable name, whatever its letter
            // case.
            if (Path.GetFileName(appPath).ToLower() == "ixnodex.exe")
            {
                return SwitchMenuMode(appPath);
            }
            else
            {
                return SwitchAppMode(appPath);
            }
        }
        /// <summary>
        /// Switches another menu instance by copying the flat and tranquil flags into its
        /// data\strMenuConfig file instead of swapping config files. Returns false when that file
        /// is missing, and resultMode keeps the full requested key.
        /// </summary>
        private bool SwitchMenuMode(string appPath)
        {
            string curdir = Path.GetDirectoryName(appPath);
            string datadir = Path.Combine(curdir, "data");
            string configPath = Path.Combine(datadir, strMenuConfig);

            // update config.xml
            if (File.Exists(configPath))
            {
                ConfigReader ac = new ConfigReader(configPath, false);

                ac.AppModeIsFlat = config.AppModeIsFlat;
                ac.AppModeIsTranquil = config.AppModeIsTranquil;
                ac.SaveXMLSettings("");
                return true;
            }
            else return false;
        }

        private bool SwitchAppMode(string appPath)
        {
            // indien _flat/_tranquil/_up bestand is, sla kopie op adhv huidige mode
            // indien _nieuwemode.xml bestaat, kopieer die naar config en habiteer

            string cfgFile = GetAppConfigPath(appPath);

            // An empty path from GetAppConfigPath fails this check, so the app counts as not
            // switched.
            if (File.Exists(cfgFile))
            {
                String rootDir = Path.GetDirectoryName(cfgFile);
                String fName = Path.GetFileNameWithoutExtension(cfgFile);
                string cfgFileRoot = Path.Combine(rootDir, fName);

                // Example: with config.xml and resultMode "up_tranquil", the wanted file is
                // config_up_tranquil.xml. If it is absent, config_up.xml is tried and resultMode
                // becomes "up", which the progress list then shows.
                string cfgFilePath3 = cfgFileRoot + "_" + resultMode + ".xml";
                // backup flat
                if (!File.Exists(cfgFilePath3))
                {
                    resultMode = GetBackupAppMode();
                    cfgFilePath3 = cfgFileRoot + "_" + resultMode + ".xml";
                }


                // When neither wanted file exists, the app's config is left unchanged and false is
                // returned.
                if (File.Exists(cfgFilePath3))
                {
                    // The live config is stored under curMode, the mode in force when the dialog
                    // opened. It is moved when no backup exists; otherwise it overwrites the
                    // backup and is deleted. Either way cfgFile is gone before the copy below,
                    // which does not overwrite.
                    string cfgFilePath2 = cfgFileRoot + "_" + curMode + ".xml";
                    // eerst backup
                    if (!File.Exists(cfgFilePath2))
                    {
                        File.Move(cfgFile, cfgFilePath2);
                    }
                    else
                    {
                        File.Copy(cfgFile, cfgFilePath2, true);
                        Utils.DeleteFile(cfgFile);
                    }

                    // When the wanted mode equals curMode, the backup just written is copied
                    // straight back, leaving the config as it was.
                    File.Copy(cfgFilePath3, cfgFile);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches the data folder, the resources folder and then the app's own folder, trying
        /// configfile.xml, config.xml, mapconfig.xml and menusettings.xml in each. Once a file is
        /// found, every later check sees an existing file and keeps it, so the first folder with a
        /// match wins, and within it the first name. Example: if only the app folder holds
        /// mapconfig.xml, the first two passes end with "" and the third ends at mapconfig.xml.
        /// Returns "" when nothing is found.
        /// </summary>
        public static string GetAppConfigPath(string appPath)
        {
            List<string> Folders = new List<string>();
            appPath = Path.GetDirectoryName(appPath);

            Folders.Add(Path.Combine(appPath, "data"));  // ixnodex
            Folders.Add(Path.Combine(appPath, "resources")); // poc_music
            Folders.Add(appPath);

            string configFile = "";
            for (int df = 0; df< Folders.Count; df ++)
            {
                if (!File.Exists(configFile))
                {
                    configFile = Path.Combine(Folders[df], "configfile.xml");
                }
                if (!File.Exists(configFile))
                {
                    configFile = Path.Combine(Folders[df], "config.xml");
                }
                if (!File.Exists(configFile))
                {
                    configFile = Path.Combine(Folders[df], "mapconfig.xml");
                }
                if (!File.Exists(configFile))
                {
                    configFile = Path.Combine(Folders[df], "menusettings.xml");
                }
                if (!File.Exists(configFile))
                {
                    configFile = "";
                }
            } // for;

            return configFile;
        }



        /// <summary>
        /// Runs on the UI thread when the worker finishes. curMode is updated, so a later change
        /// backs up configs under the mode now in force. The bar is filled to its maximum whatever
        /// count the steps reached.
        /// </summary>
        private void BgChangeMode_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tbModeChange.Text = lReader.GetTranslation("Finished");
            curMode = GetAppMode();
            btnMode_OK.Content = lReader.GetTranslation("OK");
            btnMode_OK.IsEnabled = true;
            pbModeChange.Value = pbModeChange.Maximum;

        }


        private void BtnShowStopScreen_Click(object sender, RoutedEventArgs e)
        {

            HideModeSettings();
            // GridsRotated is passed so the stop screen opens in the same orientation as the
            // grids.
            ShowStopScreen(GridsRotated);
        }

        /// <summary>
        /// Dims the button and blocks its input instead of setting IsEnabled. A disabled button is
        /// drawn at a third of full opacity and ignores clicks and touches through hit testing.
        /// </summary>
        private void EnableButton(System.Windows.Controls.Button btn, bool doEnable)
        {
            if (doEnable)
            {
                btn.IsHitTestVisible = true;
                btn.Opacity = 1d;
            }
            else
            {
                btn.IsHitTestVisible = false;
                btn.Opacity = 0.33;
            }
        }


        /// <summary>
        /// Any checkbox click copies all five checkbox states into config and saves at once. The
        /// time checkbox can be used only while the date is shown, but its checked state is still
        /// saved while it is disabled.
        /// </summary>
        private void CbConfig_Click(object sender, RoutedEventArgs e)
        {
            config.ShutDownVisible = cbShutDownButton2.IsChecked.Value;
            config.ShutDownCodeVisible = cbShowShutDownCode2.IsChecked.Value;
            config.ShowDate = cbShowDate2.IsChecked.Value;
            cbShowTime2.IsEnabled = config.ShowDate;
            config.ShowTime = cbShowTime2.IsChecked.Value;
            config.ShowMenuName = cbShowMenuName2.IsChecked.Value;
            config.SaveXMLSettings("");
        }



        public void ReCheckUpdateReady()
        {
            if( Utils.IsSingleMenu())
            {
                // The condition reduces to this: the package ID ends with "tab", or the device is
                // a tablet, or ShowUpdateMessage is set, or InstallControlType is "AnyMoment".
                if (!(!config.PackageID.EndsWith("tab") && !config.IsTablet && !config.ShowUpdateMessage) || config.InstallControlType == "AnyMoment")
                {
                    // The install signal file is looked for in the parent folder of DataDir.
                    if (UpdateReadyForInstalling(Path.GetDirectoryName(DataDir)))
                    {
                        mbAlert1.Visibility = Visibility.Visible;

                        // The second alert is shown only in flat mode; the first is shown whenever
                        // an update is ready.
                        if (config.AppModeIsFlat) mbAlert2.Visibility = Visibility.Visible;
                        CheckLastUpdateDialog();
                    }
                    else
                    {
                        // Without the signal file, both alerts are hidden again.
                        mbAlert1.Visibility = mbAlert2.Visibility = Visibility.Hidden;
                    }
                }
            } 
        }

        private bool UpdateReadyForInstalling(string cPath = "")
        {
            return System.IO.File.Exists(GetUpdateSignalPath(cPath));
        }

        private string GetUpdateSignalPath(string cPath = "")
        {
            if (cPath == "") cPath = ObmeVia.MonitorStarter.GetExeDir();

            return Path.Combine(cPath, ObmeVia.MonitorStarter.cFileNameInstallSignal);
        }

        /// <summary>
        /// Opens the dialog at most once a day. ShowUpdateDialog stores today's short date in
        /// LastUpdateMessage, so later checks on the same day see equal strings. The short date
        /// follows the current culture's format.
        /// </summary>
        private void CheckLastUpdateDialog()
        {
            DateTime d = DateTime.Now;
            string curDate = d.ToShortDateString();

            if( curDate != LastUpdateMessage) ShowUpdateDialog(false);
        }


        private void ImgAlert_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            // mbAlert2 opens the dialog turned 180 degrees, just as mbMode2 does for the mode
            // dialog.
            ShowUpdateDialog(sender == mbAlert2);
        }

        private void ImgAlert_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ShowUpdateDialog(sender == mbAlert2);
        }

        private void BtnUpdate_OK_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is hidden before the installer is started.
            HideUpdateDialog();
            // update programma uitvoeren
            ObmeVia.MonitorStarter.StartInstalling();
        }

        private void BtnUpdate_Later_Click(object sender, RoutedEventArgs e)
        {
            HideUpdateDialog();
        }

        /// <summary>
        /// Every opening, whether by tapping an alert or by the daily check, counts as the day's
        /// message, because today's date is stored here.
        /// </summary>
        private void ShowUpdateDialog(bool rotated)
        {
            doAnimate = false;
            if (rotated)
            {
                RotateAllGrids(180d);
            }
            else
            {
                RotateAllGrids(0d);
            }

            DateTime d = DateTime.Now;
            string curDate = d.ToShortDateString();

            LastUpdateMessage = curDate;
            BlockGrid.Visibility = GrdUpdateDialog.Visibility = Visibility.Visible;
        } // ShowUpdateDialog

        private void HideUpdateDialog()
        {
            GrdUpdateDialog.Visibility = Visibility.Hidden;
            // In up and tranquil modes, every item's rotation is reset, as when the mode dialog
            // closes.
            if (config.AppModeIsUp || config.AppModeIsTranquil)
            {
                RotateAllItems();
            }

            HideBlockGrid();
        }



        /// <summary>
        /// Runs a chain of checks, each able to return early: the monitor config is exported if
        /// missing, then internet access and the config file are checked, then the address and
        /// credentials are read from the file. It then posts the current version and package ID
        /// asynchronously and returns before the reply arrives, which
        /// WebClient_UploadValuesCompleted_update handles.
        /// </summary>
        private void CheckForUpdate()
        {
            try {
                Utils.StartupStatus = "Checking for update";
                if (!System.IO.File.Exists(_dataDir + "\\monitorconfig.xml"))
                {
                    ExportMonitor();
                }

                string curVersion;
                string PackageID;
                string baseAdress = "";
                string user = "";
                string code = "";

                // no internet => can't update
                try
                {
                    if (!InternetAvailability.IsInternetAvailable() || !System.IO.File.Exists(_dataDir + "\\monitorconfig.xml"))
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(917, ex);
                    return;
                }

                Utils.StartupStatus = "Checking for update - getting login data - step 1";

                // Example: a PackageID of "menu" and a PackageCountry of "NL" are sent as
                // "menu_NL".
                PackageID = config.PackageID + "_" + config.PackageCountry;
                curVersion = config.PackageVersion;

                try
                {
                    Utils.StartupStatus = "Checking for update - getting login data - step 2";
                     try
                    {
                        // The address is read as plain element text; the user and code come from
                        // DecryptTextFile with the element names key4 and key5.
                        baseAdress = ReadXML(_dataDir + "\\monitorconfig.xml", "HTTPAddress");
                        user = DecryptTextFile(_dataDir + "\\monitorconfig.xml", "key4");
                        code = DecryptTextFile(_dataDir + "\\monitorconfig.xml", "key5");
                    }
                    catch (Exception exl)
                    {
                        Utils.StartupStatus = "Checking for update - getting login data - step 3 (error)";
                        BugReporter.ReportBug(913, exl);
                        return;
                    }

                    // Any blank value ends the check without contacting the server.
                    if (String.IsNullOrWhiteSpace(baseAdress) || String.IsNullOrWhiteSpace(user) || String.IsNullOrWhiteSpace(code))
                    {
                        return;
                    }
                }
                catch (System.Net.WebException exUT)
                {
                    BugReporter.ReportBug(913, exUT);
                }
                catch (Exception exU)
                {
                    BugReporter.ReportBug(913, exU);
                }
                Utils.StartupStatus = "Checking for update - sending data";
                string strPath = baseAdress + PackageID + "/";
                try
                {
                    // Sets TLS 1.2 process-wide through ServicePointManager for connections opened
                    // afterwards.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                    if (String.IsNullOrWhiteSpace(baseAdress))
                    {
                        strPath = null;
                        return;
                    }
                    // The script name is appended directly, so the configured address must end
                    // with its own separator.
                    string aUrl = baseAdress + "getNextVersion.php";
                    System.Net.WebClient c = new System.Net.WebClient
                    {
                        Credentials = new System.Net.NetworkCredential(user, code)
                    };

                    // v carries the current package version and p carries the package ID with its
                    // country suffix.
                    var values = new System.Collections.Specialized.NameValueCollection
                    {
                        ["v"] = curVersion,
                        ["p"] = PackageID
                    };
                    Utils.StartupStatus = "Checking for update - data sent";
                    // The handler is attached before the upload starts, so the completion cannot
                    // be missed.
                    c.UploadValuesCompleted += WebClient_UploadValuesCompleted_update;
                    var u = new Uri(aUrl);
                    c.UploadValuesAsync(u, "POST", values);
                }
                catch (System.Net.WebException exUT2)
                {
                    BugReporter.ReportBug(910, exUT2);
                    strPath = null;
                }
                catch (Exception exU2)
                {
                    BugReporter.ReportBug(910, exU2);
                }
            }
            catch (Exception ex3)
            {
                BugReporter.ReportBug(918, ex3); 
            }

        } // WebClient


        private void WebClient_UploadValuesCompleted_update(object sender, System.Net.UploadValuesCompletedEventArgs e)
        {
            Utils.StartupStatus = "Checking for update - sending data complete";
            try
            {
                // A network or HTTP failure is reported with code 912 and leaves the update state
                // unchanged.
                if (e.Error != null)
                {
                    BugReporter.ReportBug(912, (e.Error.Message));
                    return;
                }

                if (sender != null)
                {
                    System.Net.WebClient c = (System.Net.WebClient)sender;

                    byte[] result = e.Result;

                    // The reply is decoded as UTF-8. Any non-blank text other than "upToDate" is
                    // stored in AvailableUpdate and makes tbUpdate visible; an empty reply or
                    // "upToDate" changes nothing.
                    if (result.Length != 0)
                    {
                        string res_update = System.Text.Encoding.UTF8.GetString(result);

                        if (!String.IsNullOrWhiteSpace( res_update ) && res_update != "upToDate")
                        {
                            AvailableUpdate = res_update;
                            tbUpdate.Visibility = Visibility.Visible;
                        }
                    }
                } // if (sender != null)
            }
            catch (System.Net.WebException exet)
            {
                string pageContent;
                // The server's response body is read so that the report includes the error page.
                using (var streamReader = new StreamReader(exet.Response.GetResponseStream()))
                {
                    pageContent = streamReader.ReadToEnd();
                }
                BugReporter.ReportBug(912, " - Response: " + pageContent, exet);

            }
            catch (Exception ex5)
            {
                BugReporter.ReportBug(912, ex5);
            }
        } // e UploadValuesCompleted

        /// <summary>
        /// Decrypts only when the stored ciphertext, the key and the IV are all non-empty;
        /// otherwise String.Empty is returned without calling the decryptor.
        /// </summary>
        public string DecryptTextFile(string configLocation, string element)
        {
            byte[] key = Convert.FromBase64String("AAECAwQFBgcICQoLDA0ODw==");
            byte[] iv = Convert.FromBase64String("AAECAwQFBgcICQoLDA0ODw==");
            byte[] storedelement = Convert.FromBase64String("");

            if (storedelement.Length != 0 && key.Length != 0 && iv.Length != 0)
            {
                return DecryptStringFromBytes(storedelement, key, iv);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Uses RijndaelManaged with its default settings: CBC mode, PKCS7 padding and a 128-bit
        /// block, with the key size taken from the key's length. The argument checks throw inside
        /// the try, so they are caught together with decryption errors such as bad padding,
        /// reported with code 916, and null is returned instead of an exception.
        /// </summary>
        static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            string plaintext = null;
            try
            {
                if (cipherText == null || cipherText.Length <= 0)
                {
                    throw new ArgumentNullException("cipherText");
                }
                if (Key == null || Key.Length <= 0)
                {
                    throw new ArgumentNullException("Key");
                }
                if (IV == null || IV.Length <= 0 )
                {
                    throw new ArgumentNullException("IV");
                }

                // Create an RijndaelManaged object
                // with the specified key and IV.
                using (System.Security.Cryptography.RijndaelManaged rijAlg = new System.Security.Cryptography.RijndaelManaged())
                {
                    rijAlg.Key = Key;
                    rijAlg.IV = IV;

                    // Create a decrytor to perform the stream transform.
                    System.Security.Cryptography.ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                    // Create the streams used for decryption.
                    using (System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(cipherText))
                    {
                        using (System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                        {
                            // StreamReader decodes the plaintext as UTF-8 unless a byte order mark
                            // names another encoding.
                            using (StreamReader srDecrypt = new System.IO.StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                 BugReporter.ReportBug(916, ex);
            }
            return plaintext;
        }

        /// <summary>
        /// Returns the text of the first element named element whose next node is text. A matching
        /// element that is empty or starts with CDATA or a child element is passed over, and a
        /// later element of the same name is tried. Returns an empty string for a null element,
        /// when no match is found, or on any error, which is reported with code 915.
        /// </summary>
        public string ReadXML(string path, string element)
        {
            if (element == null)
            {
                return string.Empty;
            }
            else
            {
                try
                {
                    if (Utils.FileSize(path) == 0)
                    {
                        // A zero-size file triggers a re-export with overwrite, and that export
                        // always writes monitorconfig.xml into _dataDir, whatever path names.
                        if (!ExportFile("monitorconfig.xml", "ObmeVia", true))
                        {
                            return string.Empty;
                        }
                    }
                    // The file is opened read-only with FileShare.Read, so other readers can open
                    // it but writers cannot while it is open.
                    using (Stream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {

                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.Async = true;
                        // DTD validation problems go to ValidationCallBack instead of being
                        // thrown, so reading continues past them.
                        settings.ValidationType = ValidationType.DTD;
                        settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);
                        string strValue = "";
                        using (XmlReader reader = XmlReader.Create(fs, settings))
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    if (reader.Name == element)
                                    {
                                        reader.Read();
                                        if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            strValue = reader.Value;
                                            reader.Close();
                                            return strValue;
                                        }

                                    }
                                }
                            }
                        }
                        return strValue;
                    } // using
                } // try
                catch (Exception ex)
                {
                    BugReporter.ReportBug(915, ex);
                    return string.Empty;
                }
            } // else
        } // ReadXML

        static void ValidationCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            // Warnings are written to the console and errors are reported with code 412; neither
            // one stops ReadXML.
            if (args.Severity == System.Xml.Schema.XmlSeverityType.Warning)
                Console.WriteLine("\tWarning: Matching schema not found.  No validation occurred." + args.Message);
            else
                BugReporter.ReportBug(412, args.Message);
        }





    } // class Main
} // IxnoDex
