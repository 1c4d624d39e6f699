/*
 * Builds a WPF debug window that shows the state of an UpdateManager and sends the user's button
 * clicks to it. The constructor only creates the window. Show(true) displays it, and the first
 * time for each window instance Teken builds every control and then calls VulInitResult. Callers
 * push new data through the Vul* methods and AddLogRegel. List texts and log lines are also kept
 * in fields, so a window that was closed and recreated can be filled again when Teken runs. Most
 * click handlers first disable the buttons through VergrendelAlleKnoppen and then call the
 * manager, and the buttons come back only when VulInitResult runs again. The *IsStart flags link
 * the two sides: ConfigUpdateKnop sets each flag, and the click handlers read it to choose between
 * the start call and the stop call.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.IO;
using System.Collections.Generic;
using System.Linq;


namespace ObmeVia
{
    /// <summary>
    /// Vernietig is the IWisbaar member. The public Show, Vul*, AddLogRegel and
    /// VergrendelAlleKnoppen methods are how callers drive the window after construction.
    /// </summary>
    public class DebugWindowMain : IWisbaar, IDebugWindowMain
    {
        #region Fields

        /// <summary>
        /// Used only by the click handlers. Vernietig sets it to null, and from then on every
        /// handler skips its manager call through its null check.
        /// </summary>
        private UpdateManager _updateManager;
        /// <summary>
        /// Created in the constructor and replaced in Show once a drawn window is no longer loaded,
        /// because a closed window cannot be shown again. It is null after Vernietig.
        /// </summary>
        private DebugWindowWPF _window;

        // Targets
        private TextBox _txtUpdate;
        /// <summary>
        /// These control fields stay null until Teken has run. The public Vul* setters check them
        /// for null, so a call made before the first Show(true) updates only the cached value, or
        /// nothing when there is no cache.
        /// </summary>
        private TextBox _txtLog;
        private TextBox _txtPackages;
        /// <summary>
        /// Filled by VulMonitorMode with the text Responsive or Manual and a matching background.
        /// </summary>
        private TextBox _txtMonitorMode;
        private TextBox _txtIxnoDexStatus;
        private TextBox _txtMonitorStatus;
        private TextBox _txtInstallControlType;
        private TextBox _txtLogWindow;
        /// <summary>
        /// Filled as a whole by VulCounterLijst. Its lines line up with the five label lines and
        /// the five priority buttons drawn next to it.
        /// </summary>
        private TextBox _txtCounters;
        private TextBox _txtUpdatesOnline;
        private TextBox _txtUpdatesDownloaded;
        private TextBox _txtUpdatesInstalled;
        private Button _btnMode;
        private Button _btnPause;
        private Button _btnStopLoop;
        private Button _btnInstall;
        private Button _btnRestart;
        private Button _btnSkipRestart;
        private Button _btnCreateSnapshot;
        private Button _btnCheckVersion;
        private Button _btnInstallViaCopy;
        private Button _btnStopIxnoDex;
        private Button _btnStopMonitor;
        private Button _btnWindowsBlocker;
        /// <summary>
        /// Hidden, but still kept in step with _isInstallAllSelected in both directions.
        /// </summary>
        private CheckBox _chkInstallAll;
        private CheckBox _chkScrollLogWindow;
        /// <summary>
        /// The five priority buttons share one click handler. GetLoopCounter tells them apart by
        /// reference, and ConfigUpdateKnoppen enables them exactly when _btnStopLoop is enabled.
        /// </summary>
        private Button _btnPriorityNetwork;
        private Button _btnPriorityEnabled;
        private Button _btnPriorityDownload;
        private Button _btnPriorityUSB;
        private Button _btnPrioritySendLogs;

        /// <summary>
        /// Set only by VulDownloadProgress and not cached, so a recreated window starts at 0. With
        /// the default WPF range of 0 to 100, values outside that range are coerced to its bounds.
        /// </summary>
        private System.Windows.Controls.ProgressBar _pbTotaal;
        /// <summary>
        /// Kept apart from the checkbox so the selection survives a redraw. Teken copies it into
        /// each new checkbox.
        /// </summary>
        private bool _isInstallAllSelected = false;
        /// <summary>
        /// The getter reads the field, not the checkbox. The setter pushes the value to the
        /// checkbox only when one has been drawn.
        /// </summary>
        public bool IsInstallAllSelected
        {
            get { return _isInstallAllSelected; }
            set
            {
                _isInstallAllSelected = value;
                if(_chkInstallAll != null)
                {
                    _chkInstallAll.IsChecked = value;
                }
            }
        }
        /// <summary>
        /// IsChecked is a nullable bool, so only an explicit true counts as selected. The handler
        /// is attached to the Checked event only.
        /// </summary>
        private void _chkInstallAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox btn = sender as CheckBox;
            if (btn != null)
            {
                _isInstallAllSelected = btn.IsChecked == true;
            }
        }

        /// <summary>
        /// Holds every line passed to AddLogRegel, up to the trim in that method. The lines are
        /// joined with an empty separator, so line breaks in the log come only from the strings
        /// themselves.
        /// </summary>
        private List<string> _curLogRegels = new List<string>();

        /// <summary>
        /// Runs when the Scroll box is checked again, so the log jumps to its newest line at once
        /// instead of waiting for the next AddLogRegel.
        /// </summary>
        private void _chkScrollLogWindow_Checked(object sender, RoutedEventArgs e)
        {
            if (_txtLogWindow != null)
            {
                if (IsScrollingEnabled())
                {
                    _txtLogWindow.ScrollToEnd();
                }
            }
        }

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only the window object is created here. Its controls are not built until the first
        /// Show(true), because Teken needs the window's laid-out size.
        /// </summary>
        public DebugWindowMain(UpdateManager manager)
        {
            _updateManager = manager;
            _window = CreateWindow(manager);
            
            _isGetekend = false;
        }

        #endregion Constructors

        #region Properties

        #endregion Properties

        #region Methods

        #region IWisbaar Members

        public void Vernietig()
        {
            if (_window != null)
            {
                _window.Close();
                _window = null;
            }

            _updateManager = null;
        }

        #endregion IWisbaar Members

        public DebugWindowWPF Wndw
        {
            get
            {
                return _window;
            }
        }

        bool _isGetekend = false;
        int _nr = 0;

        /// <summary>
        /// With true, the first call for a window instance shows it and runs Teken, and later calls
        /// restore it from minimized. Both paths then activate it. With false, the window is only
        /// minimized and stays open. Example: after the user closes a drawn window, IsClosed is
        /// true, so a new window is created and the next Show(true) draws it again with the cached
        /// lists and log lines.
        /// </summary>
        public void Show(bool value, UpdateManager manager)
        {
            _nr++;

            // A WPF Window that has been closed throws when Show is called again, so it has to be
            // replaced by a new instance.
            if (IsClosed())
            {
                _window = CreateWindow(manager);
                _isGetekend = false;
            }

            if (value)
            {
                if (!_isGetekend)
                {
                    _isGetekend = true;

                    // Show must come before Teken. Teken takes every size from the content panel's
                    // ActualWidth and ActualHeight, which are 0 until the window has been laid
                    // out.
                    _window.Show();
                    Teken(manager);
                }
                else
                {
                    _window.WindowState = WindowState.Normal;
                }
                _window.Activate();
            }
            else
            {
                // Minimizing keeps the window loaded, so IsClosed stays false and no redraw
                // happens on the next Show(true).
                _window.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// The _isGetekend check is needed because a window that was never shown also has IsLoaded
        /// false. Without it, a fresh window would count as closed.
        /// </summary>
        bool IsClosed()
        {
            return _isGetekend && !_window.IsLoaded;
        }

        /// <summary>
        /// corrWidth cancels out, so the width is SizeScaleFactor × 0.8 × 1024 and the height is
        /// that width times corrHeight / corrWidth. Example: with SizeScaleFactor 1.0 the width is
        /// 819.2. If CorrectSize returned 400 and 300 unchanged, the height would be 614.4.
        /// </summary>
        private DebugWindowWPF CreateWindow(UpdateManager manager)
        {
            var window = new DebugWindowWPF();

            var corrWidth = ScaleHelper.CorrectSize(400);
            var corrHeight = ScaleHelper.CorrectSize(300);

            var factor = ScaleHelper.SizeScaleFactor * 0.8 * (1024.0 / corrWidth);

            window.Width = factor * corrWidth;
            window.Height = factor * corrHeight;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ResizeMode = ResizeMode.NoResize; // trying to fix the black bar 
            return window;
        }

        /// <summary>
        /// Adds a Canvas to the Grid content and places each control on it at sizes that are
        /// fractions of the window's actual size. The x values are computed as centres: delta + 0.5
        /// × targetBw is the middle of a button whose left edge sits at delta. Runs once per window
        /// instance, guarded by _isGetekend, so only one canvas is ever added.
        /// </summary>
        private void Teken(UpdateManager manager)
        {
            double wndwWidth = ((Panel)_window.Content).ActualWidth, wndwHeight = ((Panel)_window.Content).ActualHeight;

            Grid g = _window.Content as Grid;
            if (g != null)
            {
                Canvas target = Lib.Controls.Create<Canvas>(g);
                target.Background = Brushes.MintCream;

                // Margins of 2.5% of each side. Example: a 800 × 600 content area gives delta 20
                // and delta2 15.
                double delta = 0.025 * wndwWidth,
                        delta2 = 0.025 * wndwHeight;

                const int textSize = 20;

                // The log box fills the lower half. Example: at height 600, ypos is 300, the log
                // box is 600 − 300 − 30 = 270 high, and its centre is at y 450.
                double ypos = 0.5 * wndwHeight;
                // dy is the row unit, 5% of the height, and the y names below are row centres in
                // multiples of it. Example: at height 600, dy is 30, y00 is 30 and y01 is 69.
                double dy = 0.05 * wndwHeight;

                double y00 = 1.0 * dy;
                double y01 = 2.3 * dy;

                double y0 = 3.0 * dy;
                double y1 = 5.2 * dy;
                double y2 = 6.1 * dy;
                double y3 = 7.0 * dy;

                double y8 = 3.9 * dy;
                double y9 = 6.2 * dy;
                double yA = 6.8 * dy;
                double yB = 9.0 * dy;
                double yC = 9.7 * dy;

                double yD = 10.2 * dy;

                // The label and button widths scale with the window, while target96 and target9dy
                // are fixed pixel values that do not.
                double target9dx1 = 0.1 * wndwWidth; // label
                double targetBw = 0.12 * wndwWidth; // button
                const double target96 = 120;
                const int target9dy = 20;

                double target9dys = 0.2 * wndwWidth; // label
                double target9dysx = 0.22 * wndwWidth; // label
                double target9dyw = 0.3 * wndwWidth; // label

                VulTitle(manager);

                // logs
                _txtLogWindow = Lib.Controls.TekenTextBox(target, wndwWidth - 2 * delta, wndwHeight - ypos - 2 * delta2, 0.5 * wndwWidth, ypos + 0.5 * (wndwHeight - ypos), "");
                // Courier New keeps the columns of the log lines aligned. The cached lines are
                // then replayed, so a recreated window shows the history collected so far.
                _txtLogWindow.FontFamily = new FontFamily("Courier New");
                _txtLogWindow.AppendText(string.Join("", _curLogRegels));
                _txtLogWindow.ScrollToEnd();

                // buttons

                _btnPause = Lib.Controls.TekenButton(target, targetBw, dy, delta + 0.5 * targetBw, y00, "Pause");
                _btnPause.Click += _btnPause_Click;
                _btnPause.IsEnabled = true;

                // Placed one button width plus a 0.1 × targetBw gap right of Pause. Example at
                // width 800: targetBw is 96, Pause spans 20 to 116, and Change Mode spans 125.6 to
                // 221.6.
                _btnMode = Lib.Controls.TekenButton(target, targetBw, dy, delta + 1.5 * targetBw + 0.1 * targetBw, y00, "Change Mode");
                _btnMode.Click += _btnMode_Click;
                _btnMode.IsEnabled = true;

                // The mode box starts right after the two left buttons and their gaps, and its
                // font is enlarged 1.5 times.
                _txtMonitorMode = Lib.Controls.TekenTextBox(target, target9dys, 1.5 * textSize, delta + 2 * targetBw + 2 * 0.1 * targetBw + 0.5 * target9dys, y00, "mode");
                _txtMonitorMode.TextAlignment = TextAlignment.Center;
                _txtMonitorMode.FontSize *= 1.5d;

                // Right-aligned: a centre at wndwWidth − delta − 0.5 × targetBw puts the right
                // edge at wndwWidth − delta. The next buttons step left by 1.1 × targetBw each.
                _btnStopMonitor = Lib.Controls.TekenButton(target, targetBw, dy, wndwWidth - delta - 0.5 * targetBw, y00, "Exit Monitor");
                _btnStopMonitor.Click += _btnStopMonitor_Click;
                _btnStopMonitor.IsEnabled = true;

                _btnStopIxnoDex = Lib.Controls.TekenButton(target, targetBw, dy, wndwWidth - delta - 1.5 * targetBw - 0.1 * targetBw, y00, "Stop IxnoDex");
                _btnStopIxnoDex.Click += _btnStopIxnoDex_Click;
                _btnStopIxnoDex.IsEnabled = true;

                // Blocker, snapshot and version buttons share one column at rows y00, y01 and y8.
                // Their drawn texts are replaced with GetKnopTekst texts once VulInitResult runs.
                _btnWindowsBlocker = Lib.Controls.TekenButton(target, targetBw, dy, wndwWidth - delta - 2.5 * targetBw - 2 * 0.1 * targetBw, y00, "Stop Blocker");
                _btnWindowsBlocker.Click += _btnWindowsBlocker_Click;
                _btnWindowsBlocker.IsEnabled = true;

                _btnCreateSnapshot = Lib.Controls.TekenButton(target, targetBw, dy, wndwWidth - delta - 2.5 * targetBw - 2 * 0.1 * targetBw, y01, "Cancel Snapshot");
                _btnCreateSnapshot.Click += _btnCreateSnapshot_Click;
                _btnCreateSnapshot.IsEnabled = true;

                _btnCheckVersion = Lib.Controls.TekenButton(target, targetBw, dy, wndwWidth - delta - 2.5 * targetBw - 2 * 0.1 * targetBw, y8, "Check Version");
                _btnCheckVersion.Click += _btnCheckVersion_Click;
                _btnCheckVersion.IsEnabled = true;

                // Sits on the same spot as _btnInstall, which is drawn later but hidden, so only
                // this button is seen.
                _btnInstallViaCopy = Lib.Controls.TekenButton(target, targetBw, dy, delta + 1.5 * targetBw + 0.1 * targetBw, y01, "Exec Copy");
                _btnInstallViaCopy.Click += _btnExecCopy_Click;
                _btnInstallViaCopy.IsEnabled = true;

                // priorie lijst
                Lib.Controls.TekenLabel(target, target9dx1, 4.2 * target9dy, wndwWidth - delta - target96, y0, "Netwerk" + Environment.NewLine
                    + "Server flag" + Environment.NewLine + "Online download" + Environment.NewLine + "USB download" + Environment.NewLine + "Send logs");
                // A narrow, right-aligned box beside the five-line label, filled by
                // VulCounterLijst.
                _txtCounters = Lib.Controls.TekenTextBox(target, 4 * 15, 4.2 * target9dy, wndwWidth - delta - 15*2, y0, "");
                _txtCounters.IsReadOnly = true;
                _txtCounters.TextAlignment = TextAlignment.Right;

                // The five small buttons sit at offsets −1.7, −0.85, 0, +0.85 and +1.7 × target9dy
                // from y0, level with the label lines Netwerk, Server flag, Online download, USB
                // download and Send logs.
                _btnPriorityNetwork = Lib.Controls.TekenButton(target, target9dy, 0.75 * target9dy, wndwWidth - delta - target96 - 0.5 * target9dx1 - target9dy, y0 - 1.7 * target9dy, "");
                _btnPriorityNetwork.Click += _btnPriority_Click;
                _btnPriorityEnabled = Lib.Controls.TekenButton(target, target9dy, 0.75 * target9dy, wndwWidth - delta - target96 - 0.5 * target9dx1 - target9dy, y0 - 0.85 * target9dy, "");
                _btnPriorityEnabled.Click += _btnPriority_Click;
                _btnPriorityDownload = Lib.Controls.TekenButton(target, target9dy, 0.75 * target9dy, wndwWidth - delta - target96 - 0.5 * target9dx1 - target9dy, y0, "");
                _btnPriorityDownload.Click += _btnPriority_Click;
                _btnPriorityUSB = Lib.Controls.TekenButton(target, target9dy, 0.75 * target9dy, wndwWidth - delta - target96 - 0.5 * target9dx1 - target9dy, y0 + 0.85 * target9dy, "");
                _btnPriorityUSB.Click += _btnPriority_Click;
                _btnPrioritySendLogs = Lib.Controls.TekenButton(target, target9dy, 0.75 * target9dy, wndwWidth - delta - target96 - 0.5 * target9dx1 - target9dy, y0 + 1.7 * target9dy, "");
                _btnPrioritySendLogs.Click += _btnPriority_Click;

                // Drawn with a placeholder text and disabled. ConfigUpdateKnop sets its real text
                // and state when VulInitResult runs.
                _btnStopLoop = Lib.Controls.TekenButton(target, targetBw, dy, delta + 0.5 * targetBw, y01, "dummy");
                _btnStopLoop.Click += _btnStopLoop_Click;
                _btnStopLoop.IsEnabled = false;

                // Hidden, yet its enabled state and flag are still set by ConfigUpdateKnoppen.
                _btnInstall = Lib.Controls.TekenButton(target, targetBw, dy, delta + 1.5 * targetBw + 0.1 * targetBw, y01, "Install");
                _btnInstall.Click += _btnInstall_Click;
                _btnInstall.IsEnabled = false;
                _btnInstall.Visibility = Visibility.Hidden;

                // Hidden. It starts from the stored selection, so a redraw keeps it.
                _chkInstallAll = Lib.Controls.TekenCheckBox(target,target9dy, target9dy, delta + 2 * targetBw + 0.1 * targetBw, y01 + 0.5*dy);
                _chkInstallAll.IsChecked = _isInstallAllSelected;
                _chkInstallAll.Checked += _chkInstallAll_Checked;
                _chkInstallAll.Visibility = Visibility.Hidden;

                // The Scroll box is checked by default, so AddLogRegel follows new lines until the
                // user unchecks it.
                Lib.Controls.TekenLabel(target, 3*target9dy, target9dy, wndwWidth - delta - 2*target9dy, yD, "Scroll");
                _chkScrollLogWindow = Lib.Controls.TekenCheckBox(target, target9dy, target9dy, wndwWidth - delta - 0.5 * target9dy, yD);
                _chkScrollLogWindow.IsChecked = true;
                // Only Checked is handled here. Unchecking has its effect through
                // IsScrollingEnabled, which AddLogRegel reads for each line.
                _chkScrollLogWindow.Checked += _chkScrollLogWindow_Checked;


                // Restart and Skip restart are hidden but still enabled and disabled by
                // ConfigUpdateKnoppen.
                _btnRestart = Lib.Controls.TekenButton(target, targetBw, dy, delta + 2.5 * targetBw + 2 * 0.1 * targetBw, y01, "Restart");
                _btnRestart.Click += _btnRestart_Click;
                _btnRestart.IsEnabled = true;
                _btnRestart.Visibility = Visibility.Hidden;

                _btnSkipRestart = Lib.Controls.TekenButton(target, targetBw, dy, delta + 3.5 * targetBw + 3 * 0.1 * targetBw, y01, "Skip restart");
                _btnSkipRestart.Click += _btnSkipRestart_Click;
                _btnSkipRestart.IsEnabled = true;
                _btnSkipRestart.Visibility = Visibility.Hidden;

                // status
                _txtMonitorStatus = Lib.Controls.TekenTextBox(target, target9dys, 1 * target9dy, wndwWidth - delta - 0.5 * target9dys, y1, "");
                // The three status boxes sit on rows y1, y2 and y3 of the right column: monitor
                // status, IxnoDex status and install control type.
                _txtIxnoDexStatus = Lib.Controls.TekenTextBox(target, target9dys, 1 * target9dy, wndwWidth - delta - 0.5 * target9dys, y2, "");
                _txtInstallControlType = Lib.Controls.TekenTextBox(target, target9dys, 1 * target9dy, wndwWidth - delta - 0.5 * target9dys, y3, "");

                // lists
                Lib.Controls.TekenLabel(target, target9dx1, 2 * target9dy, delta + 0.5 * target9dx1, y8, "Packages: ");
                _txtPackages = Lib.Controls.TekenTextBox(target, target9dyw, 3 * target9dy, delta + target9dx1 + 0.5 * target9dyw, y8 + 0.5*target9dy, "");
                _txtPackages.IsReadOnly = true;
                // Replays the cached package text into the new box. A redraw shows the last list
                // even before new package data arrives.
                VulLijstPackages(_valPackages);

                Lib.Controls.TekenLabel(target, target9dysx, 2 * target9dy, delta + 0.5 * target9dysx, y9, "Ready for download: ");
                // The three update lists are columns of width target9dysx with delta gaps, centred
                // at delta + 0.5w, 2delta + 1.5w and 3delta + 2.5w. Example at width 800: w is
                // 176, and the columns span 20–196, 216–392 and 412–588.
                _txtUpdatesOnline = Lib.Controls.TekenTextBox(target, target9dysx, 3 * target9dy, delta + 0.5 * target9dysx, yA + 0.5 * target9dy, "");
                _txtUpdatesOnline.IsReadOnly = true;
                VulLijstUpdatesOnline(_valUpdatesOnline);

                Lib.Controls.TekenLabel(target, target9dysx, 2 * target9dy, 2 * delta + 1.5 * target9dysx, y9, "Downloaded updates: ");
                _txtUpdatesDownloaded = Lib.Controls.TekenTextBox(target, target9dysx, 3 * target9dy, 2 * delta + 1.5 * target9dysx, yA + 0.5 * target9dy, "");
                _txtUpdatesDownloaded.IsReadOnly = true;
                VulLijstUpdatesDownloaded(_valUpdatesDownloaded);

                Lib.Controls.TekenLabel(target, target9dysx, 2 * target9dy, 3 * delta + 2.5 * target9dysx, y9, "Installed updates: ");
                _txtUpdatesInstalled = Lib.Controls.TekenTextBox(target, target9dysx, 3 * target9dy, 3 * delta + 2.5 * target9dysx, yA + 0.5 * target9dy, "");
                _txtUpdatesInstalled.IsReadOnly = true;
                VulLijstUpdatesInstalled(_valUpdatesInstalled);

                // logs
                Lib.Controls.TekenLabel(target, target9dx1, target9dy, delta + 0.5 * target9dx1, yB, "Update: ");
                // The Update and Log boxes are single-line and not cached, so a recreated window
                // shows them empty until the next VulUpdateTekst or VulLogTekst.
                _txtUpdate = Lib.Controls.TekenTextBox(target, target9dyw, target9dy, delta + target9dx1 + 0.5 * target9dyw, yB, "");
                _txtUpdate.IsReadOnly = true;

                Lib.Controls.TekenLabel(target, target9dx1, target9dy, delta + 0.5 * target9dx1, yC, "Log: ");
                _txtLog = Lib.Controls.TekenTextBox(target, target9dyw, target9dy, delta + target9dx1 + 0.5 * target9dyw, yC, "");
                _txtLog.IsReadOnly = true;

                // visual progress bar
                _pbTotaal = new System.Windows.Controls.ProgressBar();
                // Half the window wide minus two margins, centred at 0.75 × width on row yB, so it
                // fills the right half next to the Update line.
                _pbTotaal.Width = (0.5 * wndwWidth - 2 * delta);
                _pbTotaal.Height = dy;
                Lib.Controls.SetCenter(_pbTotaal, new Point(0.75 * wndwWidth, yB));
                _pbTotaal.Value = 0;
                target.Children.Add(_pbTotaal);

                // Must run last, because it sets the state of the buttons and status boxes created
                // above.
                VulInitResult(manager);
            }
        }

        #region Knopacties

        /// <summary>
        /// Each *IsStart flag records whether the button's next click starts (true) or stops
        /// (false) its action. They are written only through SetKnopActie, which ConfigUpdateKnop
        /// calls.
        /// </summary>
        private bool _loopKnopActieIsStart;
        public bool LoopKnopActieIsStart
        {
            get { return _loopKnopActieIsStart; }
            private set { _loopKnopActieIsStart = value; }
        }

        private bool _installKnopActieIsStart;
        public bool InstallKnopActieIsStart
        {
            get { return _installKnopActieIsStart; }
            private set { _installKnopActieIsStart = value; }
        }

        private bool _restartKnopActieIsStart;
        public bool RestartKnopActieIsStart
        {
            get { return _restartKnopActieIsStart; }
            private set { _restartKnopActieIsStart = value; }
        }

        private bool _windowsBlockKnopActieIsStart;
        public bool WindowsBlockKnopActieIsStart
        {
            get { return _windowsBlockKnopActieIsStart; }
            private set { _windowsBlockKnopActieIsStart = value; }
        }

        private bool _createSnapshotKnopIsStart;
        public bool CreateSnapshotKnopIsStart
        {
            get { return _createSnapshotKnopIsStart; }
            private set { _createSnapshotKnopIsStart = value; }
        }

        private bool _checkVersionKnopIsStart;
        public bool CheckVersionKnopIsStart
        {
            get { return _checkVersionKnopIsStart; }
            private set { _checkVersionKnopIsStart = value; }
        }
        private bool _execCopyKnopIsStart;
        public bool ExecCopyKnopIsStart
        {
            get { return _execCopyKnopIsStart; }
            private set { _execCopyKnopIsStart = value; }
        }

        /// <summary>
        /// Disables every action button so a second click cannot reach the manager before it
        /// reports back. The buttons are enabled again only by the next VulInitResult. It uses the
        /// button fields without null checks, so it needs Teken to have run.
        /// </summary>
        public void VergrendelAlleKnoppen()
        {
            // Disables the update buttons but passes their current flags back, so their texts stay
            // the same.
            VergrendelUpdateKnoppen();

            _btnMode.IsEnabled = false;
            _btnPause.IsEnabled = false;

            _btnStopIxnoDex.IsEnabled = false;
            _btnWindowsBlocker.IsEnabled = false;
            _btnCreateSnapshot.IsEnabled = false;
            _btnCheckVersion.IsEnabled = false;
            _btnInstallViaCopy.IsEnabled = false;

            _btnPriorityNetwork.IsEnabled = false;
            _btnPriorityEnabled.IsEnabled = false;
            _btnPriorityDownload.IsEnabled = false;
            _btnPriorityUSB.IsEnabled = false;
            _btnPrioritySendLogs.IsEnabled = false;
        }

        /// <summary>
        /// Goes through ConfigUpdateKnop with each button's own flag, which keeps its start or stop
        /// text and clears only IsEnabled. ConfigUpdateKnop checks for null, so this also runs
        /// before Teken.
        /// </summary>
        private void VergrendelUpdateKnoppen()
        {
            ConfigUpdateKnop(_btnStopLoop, _loopKnopActieIsStart, false);
            ConfigUpdateKnop(_btnInstall, _installKnopActieIsStart, false);
            ConfigUpdateKnop(_btnRestart, _restartKnopActieIsStart, false);
            ConfigUpdateKnop(_btnWindowsBlocker, _windowsBlockKnopActieIsStart, false);
            ConfigUpdateKnop(_btnCreateSnapshot, _createSnapshotKnopIsStart, false);
            ConfigUpdateKnop(_btnCheckVersion, _checkVersionKnopIsStart, false);
            ConfigUpdateKnop(_btnInstallViaCopy, _execCopyKnopIsStart, false);
            if (_btnSkipRestart != null)
            {
                _btnSkipRestart.IsEnabled = false;
            }
     }

        /// <summary>
        /// Stores the flag first, then sets the text from GetKnopTekst and the enabled state.
        /// Example: ConfigUpdateKnop(_btnInstall, false, true) shows "Stop Installing", enabled,
        /// and a click then calls StopInstall.
        /// </summary>
        private void ConfigUpdateKnop(Button knop, bool actieIsStart,  bool actief)
        {
            SetKnopActie(knop, actieIsStart);
            
            if (knop != null)
            {
                string tekst = GetKnopTekst(knop, actieIsStart);
                SetKnopText(knop, tekst);
                knop.IsEnabled = actief;
            }
        }

        /// <summary>
        /// In responsive mode the button toggles pause and is always enabled. In manual mode it
        /// reads "Test menu" and is enabled unless the menu is known to be active, so an unknown
        /// (null) state leaves it enabled. The click always calls WijzigPauze.
        /// </summary>
        private void ConfigPauseKnop(UpdateManager manager)
        {
            Button knop = _btnPause;
            if (knop != null)
            {
                if (manager == null)
                {
                    SetKnopText(knop, "Pause");
                    knop.IsEnabled = false;
                }
                else
                {
                    string txt; bool actief;
                    if (manager.IsResponsiveToIxnoDex)
                    {
                        txt = manager.IsPause ? "End of Pause" : "Pause";
                        actief = true;
                    }
                    else
                    {
                        txt = "Test menu";
                        actief = manager.IsIxnoDexIsActive != true;
                    }
                    SetKnopText(knop, txt);
                    knop.IsEnabled = actief;
                }
            }
        }

        /// <summary>
        /// The text names the mode the click switches to. The button is disabled while the manager
        /// is in automatic mode.
        /// </summary>
        private void ConfigModeKnop(UpdateManager manager)
        {
            Button knop = _btnMode;
            if (knop != null)
            {
                if (manager == null)
                {
                    SetKnopText(knop, "");
                    knop.IsEnabled = false;
                }
                else
                {
                    string txt = manager.IsResponsiveToIxnoDex ? "To manual" : "To responsive";
                    SetKnopText(knop, txt);
                    knop.IsEnabled = !manager.IsAutomaticMode;
                }
            }
        }

        /// <summary>
        /// Only the enabled state changes here. The text drawn by Teken stays.
        /// </summary>
        private void ConfigStopMenuKnop(UpdateManager manager)
        {
            Button knop = _btnStopIxnoDex;
            if (knop != null)
            {
                if (manager == null)
                {
                    knop.IsEnabled = false;
                }
                else
                {
                    // An unknown (null) menu state disables Stop IxnoDex; it is enabled only
                    // when the menu is known to be active.
                    knop.IsEnabled = manager.IsIxnoDexIsActive == true;
                }
            }
        }


        /// <summary>
        /// Finds the flag by comparing references with the button fields. A button that matches
        /// none of them changes no flag.
        /// </summary>
        private void SetKnopActie(Button knop, bool actieIsStart)
        {
            if (knop == _btnStopLoop)
            {
                LoopKnopActieIsStart = actieIsStart;
            }
            else if (knop == _btnInstall)
            {
                InstallKnopActieIsStart = actieIsStart;
            }
            else if (knop == _btnRestart)
            {
                RestartKnopActieIsStart = actieIsStart;
            }
            else if (knop == _btnWindowsBlocker)
            {
                WindowsBlockKnopActieIsStart = actieIsStart;
            }
            else if (knop == _btnCreateSnapshot)
            {
                CreateSnapshotKnopIsStart = actieIsStart;
            }
            else if (knop == _btnCheckVersion)
            {
                CheckVersionKnopIsStart = actieIsStart;
            }
            else if (knop == _btnInstallViaCopy)
            {
                ExecCopyKnopIsStart = actieIsStart;
            }
        }

        /// <summary>
        /// Returns an empty string for a button that matches none of the fields. _btnInstall and
        /// _btnInstallViaCopy get the same texts, so the drawn "Exec Copy" label is replaced with
        /// "Start Installing" or "Stop Installing".
        /// </summary>
        private string GetKnopTekst(Button knop, bool actieIsStart)
        {
            string tekst = String.Empty;

            if (knop == _btnStopLoop)
            {
                tekst = actieIsStart ? "Start Loop" : "Stop Loop";
            }
            else if (knop == _btnInstall)
            {
                tekst = actieIsStart ? "Start Installing" : "Stop Installing";
            }
            else if (knop == _btnRestart)
            {
                tekst = actieIsStart ? "Restart" : "Cancel restart";
            }
            else if (knop == _btnWindowsBlocker)
            {
                tekst = actieIsStart ? "Start blocking" : "Stop blocking";
            }
            else if (knop == _btnCreateSnapshot)
            {
                tekst = actieIsStart ? "Create snapshot" : "Cancel snapshot";
            }
            else if (knop == _btnCheckVersion)
            {
                tekst = actieIsStart ? "Check version" : "Cancel check version";
            }
            else if (knop == _btnInstallViaCopy)
            {
                tekst = actieIsStart ? "Start Installing" : "Stop Installing";
            }
            return tekst;
        }

        /// <summary>
        /// The text changes only when the button's Content is a TextBlock. Any other content is
        /// left as it is.
        /// </summary>
        private void SetKnopText(Button btn, string tekst)
        {
            if (btn != null)
            {
                TextBlock txt = btn.Content as TextBlock;
                if (txt != null)
                {
                    txt.Text = tekst;
                }
            }
        }

        /// <summary>
        /// The flag chooses between StartLoop and StopLoop. StartLoop receives
        /// enumLoopCounter.Geen, the value GetLoopCounter returns when no button matches.
        /// </summary>
        private void _btnStopLoop_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null) 
            {
                bool isStart = LoopKnopActieIsStart;

                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    if (isStart)
                    {
                        _updateManager.StartLoop(true, enumLoopCounter.Geen);
                    }
                    else
                    {
                        _updateManager.StopLoop();
                    }
                }
            }
        }

        /// <summary>
        /// The stop path clears IsInstallAllSelected, and through it the hidden checkbox, before
        /// StopInstall. The start path always passes false.
        /// </summary>
        private void _btnInstall_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                bool isStart = InstallKnopActieIsStart;

                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    if (isStart)
                    {
                        _updateManager.StartInstall(false);
                    }
                    else
                    {
                        IsInstallAllSelected = false;
                        _updateManager.StopInstall();
                    }
                }
            }
        }

        /// <summary>
        /// Calls Restart(true) without reading RestartKnopActieIsStart.
        /// </summary>
        private void _btnRestart_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.Restart(true);
                }
            }
        }
        /// <summary>
        /// Skip restart has no flag of its own. Its enabled state follows Restart in
        /// ConfigUpdateKnoppen.
        /// </summary>
        private void _btnSkipRestart_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.SkipRestart();
                }
            }
        }

        /// <summary>
        /// Calls WijzigPauze for both "Pause" and "End of Pause", and also when the button reads
        /// "Test menu".
        /// </summary>
        private void _btnPause_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.WijzigPauze();
                }
            }
        }

        /// <summary>
        /// The text and enabled state of this button come from IsWindowsBlocking and
        /// WindowsBlockingVlag the next time ConfigUpdateKnoppen runs.
        /// </summary>
        private void _btnWindowsBlocker_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.ToggleWindowsBlocker();
                }
            }
        }
        /// <summary>
        /// The snapshot text follows IsSnapshotCreating. The button is disabled while the manager
        /// reports IsInLoop.
        /// </summary>
        private void _btnCreateSnapshot_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.ToggleSnapshot();
                }
            }
        }

        /// <summary>
        /// Shares the IsInLoop rule with the snapshot button. Its text follows IsVersionChecking.
        /// </summary>
        private void _btnCheckVersion_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.ToggleCheckVersion();
                }
            }
        }

        /// <summary>
        /// Calls StartExecCopy without reading ExecCopyKnopIsStart, even when the button shows
        /// "Stop Installing".
        /// </summary>
        private void _btnExecCopy_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.StartExecCopy();
                }
            }
        }


        /// <summary>
        /// Disabled in automatic mode by ConfigModeKnop, so this runs only in manual or responsive
        /// mode.
        /// </summary>
        private void _btnMode_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                VergrendelAlleKnoppen();

                if (_updateManager != null)
                {
                    _updateManager.WijzigMode();
                }
            }
        }


        /// <summary>
        /// Exit Monitor and Stop IxnoDex do not lock the buttons first, unlike the other
        /// actions.
        /// </summary>
        private void _btnStopMonitor_Click(object sender, RoutedEventArgs e)
        {
            if (_updateManager != null)
            {
                _updateManager.Exit();
            }
        }

        private void _btnStopIxnoDex_Click(object sender, RoutedEventArgs e)
        {
            if (_updateManager != null)
            {
                _updateManager.CloseIxnoDex(true);
            }
        }



        /// <summary>
        /// Does not lock the buttons first, so the priority buttons stay enabled after a click
        /// until the next VulInitResult.
        /// </summary>
        private void _btnPriority_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                if (_updateManager != null)
                {
                    enumLoopCounter counter = GetLoopCounter(btn);
                    _updateManager.ChangePriorityLoop(counter);
                }
            }
        }




        /// <summary>
        /// Maps each priority button to its counter in the order of the label lines. Any other
        /// button gives Geen.
        /// </summary>
        private enumLoopCounter GetLoopCounter(Button button)
        {
            enumLoopCounter counter = enumLoopCounter.Geen;
            if (button == _btnPriorityNetwork)
            {
                counter = enumLoopCounter.CheckNetwerk;
            }
            else if (button == _btnPriorityEnabled)
            {
                counter = enumLoopCounter.CheckEnabled;
            }
            else if (button == _btnPriorityDownload)
            {
                counter = enumLoopCounter.Download;
            }
            else if (button == _btnPriorityUSB)
            {
                counter = enumLoopCounter.Usb;
            }
            else if (button == _btnPrioritySendLogs)
            {
                counter = enumLoopCounter.Sendlogs;
            }

            return counter;
        }



        #endregion


        /// <summary>
        /// Updates all button states and status fields from the manager. Buttons are configured
        /// before the status texts, and a null manager disables them. VulMonitorMode leaves the
        /// mode box empty for a null manager.
        /// </summary>
        public void VulInitResult(UpdateManager manager)
        {
            ConfigPauseKnop(manager);
            ConfigModeKnop(manager);
            // ConfigUpdateKnoppen also enables again the priority, Skip restart, blocker, snapshot
            // and version buttons that VergrendelAlleKnoppen disabled.
            ConfigUpdateKnoppen(manager);
            ConfigStopMenuKnop(manager);

            // statussen
            VulMonitorMode(manager);
            VulStatusIxnoDex(manager);
            VulStatusMonitor(manager);
            VulInstallControlType(manager);
        }

        /// <summary>
        /// Chooses a state for the loop, install, restart and copy buttons from the control flag. A
        /// missing flag, an init error or responsive mode locks them. Running work enables only its
        /// own stop button. When idle, the StuurVlag checks decide which start buttons are allowed.
        /// </summary>
        private void ConfigUpdateKnoppen(UpdateManager manager)
        {
            StuurVlag flag = null;
            if (manager != null)
            {
                flag = manager.CtrlFlag;
            }

            if (flag == null)
            {
                VergrendelUpdateKnoppen();
            }
            else
            {
                if (flag.InitHasError)
                {
                    VergrendelUpdateKnoppen();
                }
                else if (manager.IsResponsiveToIxnoDex)
                {
                    VergrendelUpdateKnoppen();
                }
                else if (flag.CurrentWork == enumBackgroundWork.downloadloop)
                {
                    ConfigUpdateKnop(_btnStopLoop, false, true);
                    ConfigUpdateKnop(_btnInstall, true, false);
                    ConfigUpdateKnop(_btnRestart, true, false);
                    ConfigUpdateKnop(_btnInstallViaCopy, true, false);
                }
                else if (flag.CurrentWork == enumBackgroundWork.installation)
                {
                    ConfigUpdateKnop(_btnStopLoop, true, false);
                    ConfigUpdateKnop(_btnInstall, false, true);
                    ConfigUpdateKnop(_btnRestart, true, false);
                    ConfigUpdateKnop(_btnInstallViaCopy, false, true);
                }
                else if (flag.CurrentWork == enumBackgroundWork.restart)
                {
                    // During a restart only Restart is enabled, and it shows "Cancel restart".
                    ConfigUpdateKnop(_btnStopLoop, true, false);
                    ConfigUpdateKnop(_btnInstall, true, false);
                    ConfigUpdateKnop(_btnRestart, false, true);
                    ConfigUpdateKnop(_btnInstallViaCopy, true, false);
                }
                else
                {
                    // Any other CurrentWork value is treated as idle. Exec Copy is checked with
                    // CanStartInstall(flag, true), and Install with the false variant.
                    var downloadAllowed = StuurVlag.CanStartDownload(flag);
                    var installAllowed = StuurVlag.CanStartInstall(flag, false);
                    var restartAllowed = StuurVlag.CanStartRestart(flag);
                    var installViaCopyAllowed = StuurVlag.CanStartInstall(flag, true);

                    ConfigUpdateKnop(_btnStopLoop, true, downloadAllowed);
                    ConfigUpdateKnop(_btnInstall, true, installAllowed);
                    ConfigUpdateKnop(_btnRestart, true, restartAllowed);
                    ConfigUpdateKnop(_btnInstallViaCopy, true, installViaCopyAllowed);
                }
            }

            // Skip restart is enabled exactly when Restart is, whichever branch above ran.
            if (_btnSkipRestart != null)
            {
                _btnSkipRestart.IsEnabled = _btnRestart.IsEnabled;
            }

            // Priority buttons are enabled exactly when the loop button is: the loop is running,
            // or it is idle and a download may start. Example: during installation the loop button
            // is disabled, so all five priority buttons are too.
            if (_btnStopLoop != null)
            {
                var isLoopActive = _btnStopLoop.IsEnabled;
                Lib.Controls.SetEnabled(_btnPriorityDownload, isLoopActive);
                Lib.Controls.SetEnabled(_btnPriorityEnabled, isLoopActive);
                Lib.Controls.SetEnabled(_btnPriorityNetwork, isLoopActive);
                Lib.Controls.SetEnabled(_btnPrioritySendLogs, isLoopActive);
                Lib.Controls.SetEnabled(_btnPriorityUSB, isLoopActive);
            }

            // With a null manager the blocker, snapshot and version buttons keep whatever state
            // they had, which after VergrendelAlleKnoppen is disabled.
            if (manager != null)
            {
                // Shows "Start blocking" while not blocking and "Stop blocking" while blocking.
                // WindowsBlockingVlag decides whether the button can be clicked.
                ConfigUpdateKnop(_btnWindowsBlocker, !manager.IsWindowsBlocking, manager.WindowsBlockingVlag);

                var createSnapshotAllowed = !manager.IsInLoop;
                ConfigUpdateKnop(_btnCreateSnapshot, !manager.IsSnapshotCreating, createSnapshotAllowed);
                ConfigUpdateKnop(_btnCheckVersion, !manager.IsVersionChecking, createSnapshotAllowed);
            }
        }


        /// <summary>
        /// Builds "Monitor status = " plus a word for the current work, each with its own colour.
        /// Example: downloadloop gives a light green box with Lib.Kootjes("loop") appended. A
        /// missing flag shows "&lt; unknown &gt;", and a CurrentWork value not in the switch leaves
        /// only the prefix; both keep a transparent background.
        /// </summary>
        private void VulStatusMonitor(UpdateManager manager)
        {
            if (_txtMonitorStatus != null)
            {
                StuurVlag flag = null;
                if (manager != null)
                {
                    flag = manager.CtrlFlag;
                }

                string tekst = "Monitor status = ";
                SolidColorBrush BrushColor = Brushes.Transparent;

                if (flag == null)
                {
                    tekst += "< unknown >";
                }
                else
                {
                    switch (flag.CurrentWork)
                    {
                        case enumBackgroundWork.idle:
                            BrushColor = Brushes.AliceBlue;
                            tekst += Lib.Kootjes("idle");
                            break;
                        case enumBackgroundWork.downloadloop:
                            BrushColor = Brushes.LightGreen;
                            tekst += Lib.Kootjes("loop");
                            break;
                        case enumBackgroundWork.installation:
                            BrushColor = Brushes.Coral;
                            tekst += Lib.Kootjes("install");
                            break;
                        case enumBackgroundWork.restart:
                            BrushColor = Brushes.Yellow;
                            tekst += Lib.Kootjes("restart");
                            break;
                    }
                }
                _txtMonitorStatus.Text = tekst;
                _txtMonitorStatus.Background = BrushColor;
            }
        }
        /// <summary>
        /// With a null manager or flag the box keeps its previous text and colour.
        /// </summary>
        private void VulInstallControlType(UpdateManager manager)
        {
            if (_txtInstallControlType != null)
            {
                if (manager != null)
                {
                    StuurVlag flag = manager.CtrlFlag;

                    if (flag != null)
                    {
                        _txtInstallControlType.Text = "Install: " + flag.InstallControlType.ToString();

                        // kan nog niet, wacht nog op het juiste moment om door te gaan
                        bool isWaitingOnInstallPatch = (StuurVlag.CanStartInstall(flag, true) && !flag.IsPatchBlockingInstalling);
                        // Example: install is possible through copy and no patch is blocking, so "
                        // (waiting)" is added. The box turns light green only when, in addition,
                        // InstallControlType is AnyMoment; otherwise it is AliceBlue.
                        if (isWaitingOnInstallPatch)
                        {
                            _txtInstallControlType.Text += " (waiting)";
                        }

                        SolidColorBrush BrushColor = (isWaitingOnInstallPatch && (flag.InstallControlType == enumInstallControlType.AnyMoment))
                            ? Brushes.LightGreen : Brushes.AliceBlue;

                        _txtInstallControlType.Background = BrushColor;
                    }
                }
            }
        }
        /// <summary>
        /// GetFileNameWithoutExtension strips both folder and extension from the exe name, so the
        /// message uses the bare program name. A null manager clears the box.
        /// </summary>
        public void VulStatusIxnoDex(UpdateManager manager)
        {
            if (_txtIxnoDexStatus != null)
            {
                string tekst;
                Brush BrushColor;
                if (manager == null)
                {
                    tekst = String.Empty;
                    BrushColor = Brushes.Transparent;
                }
                else
                {
                    string menuName = System.IO.Path.GetFileNameWithoutExtension(manager.IxnoDexExeName);
                    tekst = menuName + " is ";
                    bool? isMenuActive = manager.IsIxnoDexIsActive;
                    // IsIxnoDexIsActive is tri-state. True and false give active or inactive,
                    // while null replaces the whole text with an "unknown" message and a
                    // transparent background.
                    if (isMenuActive != null)
                    {
                        tekst += (isMenuActive.Value ? "active" : "inactive");
                        BrushColor = (isMenuActive.Value ? Brushes.LightGreen : Brushes.AliceBlue);
                    }
                    else
                    {
                        tekst = "Status " + menuName + " is unknown.";
                        BrushColor = Brushes.Transparent;
                    }
                }
                _txtIxnoDexStatus.Text = tekst;
                _txtIxnoDexStatus.Background = BrushColor;
            }
        }

        /// <summary>
        /// Responsive mode shows a light green box, with " (stopped)" while paused. Manual mode
        /// shows a light yellow box. A null manager clears the text and makes the box transparent.
        /// </summary>
        private void VulMonitorMode(UpdateManager manager)
        {
            if (_txtMonitorMode != null)
            {
                String tekst = "";
                SolidColorBrush brush = Brushes.Transparent;

                if (manager == null)
                {
                    tekst = "";
                }
                else if (manager.IsResponsiveToIxnoDex)
                {
                    brush = Brushes.LightGreen;
                    tekst = "Responsive" + (manager.IsPause ? " (stopped)" : "");
                }
                else
                {
                    brush = Brushes.LightYellow;
                    tekst = "Manual";
                }

                _txtMonitorMode.Background = brush;
                _txtMonitorMode.Text = tekst;
            }
        }

        /// <summary>
        /// The value is not cached, so a recreated window shows 0 until the next call.
        /// </summary>
        public void VulDownloadProgress(double value)
        {
            if (_pbTotaal != null)
            {
                _pbTotaal.Value = value;
            }
        }

        /// <summary>
        /// The title is the program name, the fixed version text and the running exe's file name in
        /// brackets. Without a window nothing changes.
        /// </summary>
        public void VulTitle(UpdateManager manager)
        {
            string exe = Path.GetFileName(Utils.GetExePath());
            string version = "5.5.7.5 ";
            string title = "ObmeVia " + version + " (" + exe + ")";

            if (_window != null)
            {
                _window.Title = title;
            }
        }

        /// <summary>
        /// The package list is always replaced. How the update lists are handled depends on
        /// containsOnlineInfo in VulUpdateLijsten.
        /// </summary>
        public void VulPackageInfo(IEnumerable<PackageInfo> packages, string installedUpdates, bool containsOnlineInfo)
        {
            VulLijstPackages(packages);
            VulUpdateLijsten(packages, installedUpdates, containsOnlineInfo);
        }

        /// <summary>
        /// The downloaded list is always refreshed. The online and installed lists change only when
        /// containsOnlineInfo is true, so they otherwise keep their previous text. Online means
        /// status waiting or downloading.
        /// </summary>
        private void VulUpdateLijsten(IEnumerable<PackageInfo> packages, string installedUpdates, bool containsOnlineInfo)
        {
            List<PackageUpdateInfo> updatebakjesOnline = PackageInfo.SelectUpdates(packages, new[] { enumVersionStatus.waiting, enumVersionStatus.downloading });
            List<PackageUpdateInfo> updatebakjesDownloaded = PackageInfo.SelectDownloadedUpdates(packages);
            List<PackageUpdateInfo> updatebakjesInstalled = PackageInfo.SelectUpdates(packages, enumVersionStatus.done);

            VulLijst(updatebakjesDownloaded, new Action<String>(VulLijstUpdatesDownloaded));
            if (containsOnlineInfo)
            {
                VulLijst(updatebakjesOnline, new Action<String>(VulLijstUpdatesOnline));
                // The installed box receives the caller's installedUpdates string as given, not a
                // list built from packages.
                VulLijstUpdatesInstalled(installedUpdates);
            }
        }


        /// <summary>
        /// These three setters only write the textbox and keep no copy, unlike the list setters
        /// below.
        /// </summary>
        public void VulUpdateTekst(String oms)
        {
            if (_txtUpdate != null)
            {
                _txtUpdate.Text = oms;
            }
        }
        public void VulLogTekst(String oms)
        {
            if (_txtLog != null)
            {
                _txtLog.Text = oms;
            }
        }
        public void VulCounterLijst(String values)
        {
            if (_txtCounters != null)
            {
                _txtCounters.Text = values;
            }
        }

        /// <summary>
        /// Keeps at most about AppPars.MaxLogRegels strings. Example with a limit of 1000: the call
        /// that finds 1000 stored drops the oldest 250, rebuilds the box from the remaining 750,
        /// scrolls to the end whatever the Scroll box says, and then appends the new line to reach
        /// 751. The whole text is rebuilt because a TextBox cannot drop text from its start.
        /// </summary>
        public void AddLogRegel(string regel)
        {
            if (_curLogRegels.Count() >= AppPars.MaxLogRegels)
            {
                _curLogRegels.RemoveRange(0, 250);
                if (_txtLogWindow != null)
                {
                    _txtLogWindow.Text = "";
                    _txtLogWindow.AppendText(string.Join("", _curLogRegels));
                    _txtLogWindow.ScrollToEnd();
                }
            }

            if (_txtLogWindow != null)
            {
                _txtLogWindow.AppendText(regel);
                if (IsScrollingEnabled())
                {
                    _txtLogWindow.ScrollToEnd();
                }
            }

            // Added after the append, so the cache and the textbox hold the same lines when a
            // later trim rebuilds the text.
            _curLogRegels.Add(regel);
        }

        /// <summary>
        /// IsChecked != false treats an indeterminate (null) state as checked. Before the checkbox
        /// exists, scrolling counts as off.
        /// </summary>
        private bool IsScrollingEnabled()
        {
            bool result = false;
            if (_chkScrollLogWindow != null)
            {
                result = (_chkScrollLogWindow.IsChecked != false);
            }
            return result;
        }

        #region Listen
        /// <summary>
        /// Last package text, kept so Teken can refill a recreated window.
        /// </summary>
        private string _valPackages = String.Empty;
        /// <summary>
        /// Each line reads "ID (version)", with " Waiting" added when PackagePriorityFlag is the
        /// string "1". A null list shows an empty box.
        /// </summary>
        private void VulLijstPackages(IEnumerable<PackageInfo> packages)
        {
            if (packages == null)
            {
                VulLijstPackages(String.Empty);
            }
            else
            {
                string updateList = String.Join(Environment.NewLine,
                    packages.Select(x => x.PackageID + " (" + x.PackageVersion + ")" + (x.PackagePriorityFlag == "1" ? " Waiting" : "")));
                VulLijstPackages(updateList);
            }
        }

        /// <summary>
        /// Stores the text before the null check, so the cache is updated even while no window is
        /// drawn.
        /// </summary>
        private void VulLijstPackages(string lijst)
        {
            _valPackages = lijst;
            if (_txtPackages != null)
            {
                _txtPackages.Text = lijst;
            }
        }

        /// <summary>
        /// Formats each update as "ID,  versie: X", one per line, and hands the text to the given
        /// setter, which both caches and shows it. A null list produces an empty text.
        /// </summary>
        private void VulLijst(IEnumerable<PackageUpdateInfo> updateList, Action<string> vulTextBoxActie)
        {
            String lijst = String.Empty;

            if (updateList == null)
            {
                lijst = String.Empty;
            }
            else
            {
                lijst = String.Join(Environment.NewLine,
                    updateList.Select(x => x.PackageID + ",  versie: " + x.UpdateVersion));
            }
            if (vulTextBoxActie != null)
            {
                vulTextBoxActie(lijst);
            }
        }

        /// <summary>
        /// Cached texts for the three update boxes, replayed by Teken after a window is recreated.
        /// </summary>
        private string _valUpdatesOnline = string.Empty;
        private string _valUpdatesDownloaded = string.Empty;
        private string _valUpdatesInstalled = string.Empty;

        /// <summary>
        /// Each of these three setters stores the text before touching the box, so a redraw always
        /// shows the latest value even if it arrived while no controls existed.
        /// </summary>
        private void VulLijstUpdatesOnline(String lijst)
        {
            _valUpdatesOnline = lijst;
            if (_txtUpdatesOnline != null)
            {
                _txtUpdatesOnline.Text = lijst;
            }
        }
        private void VulLijstUpdatesDownloaded(String lijst)
        {
            _valUpdatesDownloaded = lijst;
            if (_txtUpdatesDownloaded != null)
            {
                _txtUpdatesDownloaded.Text = lijst;
            }
        }
        private void VulLijstUpdatesInstalled(String lijst)
        {
            _valUpdatesInstalled = lijst;
            if (_txtUpdatesInstalled != null)
            {
                _txtUpdatesInstalled.Text = lijst;
            }
        }

        #endregion Listen

        #endregion Methods
    }
}
