/*
 * Part of the main window that handles the paged icon scroller, the menu name label, the shutdown
 * and battery controls, registry storage and the license check. Scroll items are placed on
 * canvases, one per page, and PageScroll slides two of them at a time while keeping both rows of
 * page indicators in step. License text in LicenseData is sorted into invalid, network-error or
 * server-answer cases, and the date it yields is checked against today. A changed license date
 * starts a background activation of every listed app, and a bad or expired one starts a
 * deactivation. A per-user registry subkey named by productRegistryKey holds the encoded license
 * date under "V" and the deactivated flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Obraro;
using System.ComponentModel;
using System.Windows.Threading;
using System.Xml;
using System.Linq;
using System.Management;

namespace IxnoDex {
    public partial class Main : Window {

        /// <summary>
        /// Builds one row of page dots above the scroll grid and a matching row below it, one dot
        /// per page in each. Both lists are indexed by page number, so PageScroll can recolor the
        /// same page in both rows.
        /// </summary>
        private void AddScrollIndicators() {
            LstIndicatorTop = new List<Ellipse>();
            LstIndicatorBottom = new List<Ellipse>();
            // Dot size is 1% of the screen width, so a 1920 px screen gives 19.2 px dots and 9.6
            // px side margins. Each dot then takes 2 × bSize, which is why each panel is
            // numScrollPages × bSize × 2 wide.
            double bSize = screenWidth * 0.01;
            double mm = bSize * 0.5;
            double indicatorPos = iconSize + (bSize * 0.75);
            // The top panel is pushed up by indicatorPos using a negative top margin and an equal
            // positive bottom margin. The bottom panel uses the same shift in the other direction.
            StackPanel spTop = new StackPanel
            {
                Width = numScrollPages * bSize * 2,
                Height = bSize * 1.2,
                Margin = new Thickness(0, -indicatorPos, 0, indicatorPos),
                Orientation = Orientation.Horizontal,
                Background = Brushes.Transparent
            };
            GrdScroll.Children.Add(spTop);
            StackPanel spBottom = new StackPanel
            {
                Width = numScrollPages * bSize * 2,
                Height = bSize * 1.2,
                Margin = new Thickness(0, indicatorPos, 0, -indicatorPos),
                Orientation = Orientation.Horizontal,
                Background = Brushes.Transparent
            };
            GrdScroll.Children.Add(spBottom);
            for (int i = 0; i < numScrollPages; i++) {
                Ellipse elipseTop = CreateIndicatorEllipse(bSize, mm);
                spTop.Children.Add(elipseTop);
                LstIndicatorTop.Add(elipseTop);
                Ellipse elipseBottom = CreateIndicatorEllipse(bSize, mm);
                spBottom.Children.Add(elipseBottom);
                LstIndicatorBottom.Add(elipseBottom);
                // Page 0 is the page shown at start, so only its dots start filled white. The rest
                // keep BackBrush and show just the white outline.
                if (i == 0) {
                    elipseTop.Fill = Brushes.White;
                    elipseBottom.Fill = Brushes.White;
                }
            }
        }
        /// <summary>
        /// Creates one outlined page dot. The stroke is an eighth of the dot size, and the fill
        /// starts as BackBrush, the "not current page" look that PageScroll restores.
        /// </summary>
        private Ellipse CreateIndicatorEllipse(double bSize, double mm) {
            Ellipse elipse = new Ellipse
            {
                Width = bSize,
                Height = bSize,
                Margin = new Thickness(mm, 0, mm, 0),
                Stroke = Brushes.White,
                StrokeThickness = bSize / 8,
                Fill = BackBrush
            };
            return elipse;
        }
        /// <summary>
        /// Places an item on its page canvas in row-major order, one iconSize cell per item. For
        /// example, with numCol 4, numItemsPerPage 12 and index 17, the item goes on page 1, column
        /// 1, row (17 − 12) / 4 = 1, at (iconSize, iconSize).
        /// </summary>
        private void PutItemInScrollPage(MenuItem wItem, int index) {
            SetUpScrollItem(wItem, index);
            wItem.HorizontalAlignment = HorizontalAlignment.Left;
            wItem.VerticalAlignment = VerticalAlignment.Top;
            // LstScrollPages must already hold a canvas for this page, or the indexer throws.
            int screenIndex = index / numItemsPerPage;
            Canvas cv = LstScrollPages[screenIndex];
            cv.Children.Add(wItem);
            int xIndex = (int)(index % numCol);
            int yIndex = (int)(index - (screenIndex * numItemsPerPage)) / (int)numCol;
            Canvas.SetLeft(wItem, xIndex * iconSize);
            Canvas.SetTop(wItem, yIndex * iconSize);
        }
        /// <summary>
        /// Sizes an item to one square cell and registers it in LstScrollItems, the list that
        /// StopItemRotate and StartItemRotate walk. The inner margin is a fraction of the cell:
        /// with iconSize 200 and RelItemMargin 0.1, mm is 20 and the image gets 160.
        /// </summary>
        private void SetUpScrollItem(MenuItem wItem, int index) {
            wItem.Width = wItem.Height = iconSize;
            double mm = iconSize * config.RelItemMargin;
            wItem.vb.Margin = new Thickness(mm);
            SetItemImageSize(wItem, iconSize - (mm * 2));
            wItem.Index = index;
            LstScrollItems.Add(wItem);
            // When the app is not in up mode, items with even indexes start turned 180 degrees
            // before their rotation animation begins. Odd indexes start at 0.
            if (!config.AppModeIsUp) {
                if (index % 2 == 0) wItem.rT.Angle = 180;
                RotateItem(wItem);
            }
        }
        /// <summary>
        /// Slides the current page out and the next page in over one second. dir is the step,
        /// usually +1 or −1, and the new index wraps around. With 3 pages and curPageIndex 0, dir 1
        /// gives (0 − 1 + 3) % 3 = 2, and dir −1 gives 1.
        /// </summary>
        private void PageScroll(int dir) {
            // Item rotation is stopped and the arrow buttons are dimmed for the whole slide. A
            // second scroll started mid-animation would begin from stale margins and a stale
            // curPageIndex.
            StopItemRotate();
            DisableScrollButtons();
            int newPageIndex = (curPageIndex - dir + numScrollPages) % numScrollPages;
            Canvas curPage = LstScrollPages[curPageIndex];
            Canvas newPage = LstScrollPages[newPageIndex];
            // The incoming page starts one screen width off to the side opposite the motion, so
            // that moving it by screenWidth × dir lands it at 0.
            newPage.Margin = new Thickness(-screenWidth * dir, 0, 0, 0);
            ThicknessAnimation an1 = new ThicknessAnimation
            {
                From = curPage.Margin,
                To = new Thickness(curPage.Margin.Left + (screenWidth * dir), 0, -screenWidth, 0),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseInOut },
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
            };
            ThicknessAnimation an2 = new ThicknessAnimation
            {
                From = newPage.Margin,
                To = new Thickness(newPage.Margin.Left + (screenWidth * dir), 0, -screenWidth, 0),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseInOut },
                FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
            };
            // Only the incoming page's animation is watched. Both animations have the same
            // duration, so this handler runs once both slides are done.
            an2.Completed += (s, e) => {
                // The indicator dots are swapped here, using the indexes captured when the scroll
                // began, and curPageIndex only changes here. Until then every lookup still refers
                // to the old page.
                LstIndicatorTop[curPageIndex].Fill = BackBrush;
                LstIndicatorBottom[curPageIndex].Fill = BackBrush;
                LstIndicatorTop[newPageIndex].Fill = Brushes.White;
                LstIndicatorBottom[newPageIndex].Fill = Brushes.White;
                // The outgoing page is parked one screen width away in the direction it moved. The
                // incoming page is settled at 0 as the new resting position.
                curPage.Margin = new Thickness(screenWidth * dir, 0, 0, 0);
                newPage.Margin = new Thickness(0, 0, 0, 0);
                curPageIndex = newPageIndex;
                StartItemRotate();
                EnableScrollButtons();
            };
            curPage.BeginAnimation(UserControl.MarginProperty, an1);
            newPage.BeginAnimation(UserControl.MarginProperty, an2);
        }
        /// <summary>
        /// Passing null to BeginAnimation removes the running angle animation from each item's
        /// rotate transform.
        /// </summary>
        private void StopItemRotate() {
            foreach (MenuItem wItem in LstScrollItems) wItem.rT.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, null);
        }
        private void StartItemRotate() {
            foreach (MenuItem wItem in LstScrollItems) RotateItem(wItem);
        }
        private void DisableScrollButtons() {
            Utils.Disable(imgLeft1, 0.5);
            Utils.Disable(imgLeft2, 0.5);
            Utils.Disable(imgRight1, 0.5);
            Utils.Disable(imgRight2, 0.5);
        }
        private void EnableScrollButtons() {
            Utils.Enable(imgLeft1);
            Utils.Enable(imgLeft2);
            Utils.Enable(imgRight1);
            Utils.Enable(imgRight2);
        }
        public void CheckMonitorUpdate() { 
        }
        private void ShowUpdateIndicator() { 
        }
        private void StartMonitorUpdate() { 
        }
        /// <summary>
        /// Reads a string value from the product subkey under HKEY_CURRENT_USER. If the subkey does
        /// not exist, it is created, keyName is set to "KeyNotFound" and null is returned. A
        /// missing value also gives null, and a non-string value makes the cast throw, which is
        /// reported before null is returned.
        /// </summary>
        private string ReadRegKey(string keyName) { 
            string value = null;
            RegistryKey registryKey = Registry.CurrentUser;
            RegistryKey productKey = registryKey.OpenSubKey(productRegistryKey);
            if (productKey == null) {
                productKey = registryKey.CreateSubKey(productRegistryKey);
                productKey.SetValue(keyName, "KeyNotFound");
            } else {
                try {
                    value = (string)productKey.GetValue(keyName);
                }
                catch (Exception ex) {
                    BugReporter.ReportBug(61, keyName, ex, "");
                }
            }
            return value;
        }
        /// <summary>
        /// CreateSubKey opens the product subkey for writing, or creates it if absent. Any failure
        /// is reported and gives false.
        /// </summary>
        private bool WriteRegKey(string keyName, object value) {
            try {
                RegistryKey registryKey = Registry.CurrentUser;
                RegistryKey productKey = registryKey.CreateSubKey(productRegistryKey);
                productKey.SetValue(keyName, value);
                return true;
            }
            catch (Exception ex) {
                BugReporter.ReportBug(62, keyName, ex, "");
                return false;
            }
        }
        /// <summary>
        /// Returns the number of subkeys under the product key. keyName is used only in the bug
        /// report. A missing product key throws inside the try and gives 0.
        /// </summary>
        private int RegKeyCount(string keyName) {
            int keyCount = 0;
            try {
                RegistryKey registryKey = Registry.CurrentUser;
                RegistryKey productKey = registryKey.OpenSubKey(productRegistryKey);
                keyCount = productKey.SubKeyCount;
            }
            catch (Exception ex) {
                BugReporter.ReportBug(SWP_SHOWWINDOW, keyName, ex, "");
            }
            return keyCount;
        }
        /// <summary>
        /// Returns the names of the product key's subkeys, not its values. On any failure, such as
        /// a missing product key, the result stays null.
        /// </summary>
        private string[] GetRegKeyValues() {
            string[] sKeyValues = null;
            try {
                RegistryKey registryKey = Registry.CurrentUser;
                RegistryKey productKey = registryKey.OpenSubKey(productRegistryKey);
                sKeyValues = productKey.GetSubKeyNames();
            }
            catch (Exception ex) {
                BugReporter.ReportBug(SWP_SHOWWINDOW, productRegistryKey, ex, "");
            }
            return sKeyValues;
        }
        private void DeleteRegKey(string keyName) {
            try {
                RegistryKey registryKey = Registry.CurrentUser;
                RegistryKey productKey = registryKey.OpenSubKey(productRegistryKey);
                productKey.DeleteSubKey(keyName);
            }
            catch (Exception ex) {
                BugReporter.ReportBug(63, keyName, ex, "");
            }
        }
        /// <summary>
        /// Fills both menu name labels and places them according to MenuNamePosition. Nothing
        /// happens when MenuName display is on but the resolved name is blank. When display is off,
        /// the grid is collapsed.
        /// </summary>
        public void ShowMenuName() {
            if (config.ShowMenuName) {
                string menuName = GetMenuName();
                if (!string.IsNullOrWhiteSpace(menuName)) {
                    lblMenuName1.FontSize = lblMenuName2.FontSize = config.MenuNameFontSize;
                    lblMenuName1.Content = lblMenuName2.Content = menuName;
                    try {
                        if (config.MenuNamePosition == "Corner") {
                            // Corner mode starts at 320 px from each side and subtracts 80 px for
                            // each hidden button. It adds a twentieth of the screen width when a
                            // battery is shown. For example, with volume hidden, the other buttons
                            // shown, a battery present and a 1920 px screen, the result is 320 −
                            // 80 + 96 = 336.
                            int dist = 320;
                            if (!config.VolumeVisible) dist -= 80;
                            if (!config.InfoVisible) dist -= 80;
                            if (!config.SwitchBackVisible) dist -= 80;
                            if (BatteryStatusVisible()) dist += (int)(screenWidth / 20);
                            lblMenuName1.Margin = lblMenuName2.Margin = new Thickness(dist, 32, dist, 32);
                        }
                        if (config.MenuNamePosition == "Center") {
                            lblMenuName1.HorizontalAlignment = lblMenuName2.HorizontalAlignment = HorizontalAlignment.Center;
                            // Center mode puts the label 16 px beyond the stop logo's bottom
                            // margin plus its rendered height, so the logo must already be laid
                            // out.
                            double Bottom = StopLogo1.Margin.Bottom + StopLogo1.ActualHeight + 16;
                            lblMenuName1.Margin = lblMenuName2.Margin = new Thickness(0, Bottom, 0, Bottom);
                        }
                        if (config.MenuNamePosition == "XY") {
                            lblMenuName1.HorizontalAlignment = HorizontalAlignment.Left;
                            lblMenuName2.HorizontalAlignment = HorizontalAlignment.Right;
                            lblMenuName1.VerticalAlignment = VerticalAlignment.Top;
                            lblMenuName2.VerticalAlignment = VerticalAlignment.Bottom;
                            lblMenuName1.HorizontalContentAlignment = HorizontalAlignment.Center;
                            // XY mode centers the text on (MenuNameX, MenuNameY). For example, a
                            // 200×40 label at (500, 300) gets left 400 and top 280. The second
                            // label uses the same offsets from the opposite corner and is turned a
                            // further 180 degrees, so the two mirror each other.
                            Size sz = Utils.MeasureTextSize(lblMenuName1);
                            double left = config.MenuNameX - (sz.Width / 2);
                            double top = config.MenuNameY - (sz.Height / 2);
                            lblMenuName1.Margin = new Thickness(left, top, 0, 0);
                            lblMenuName2.Margin = new Thickness(0, 0, left, top);
                            rtMenuName1.Angle = config.MenuNameOrientation;
                            rtMenuName2.Angle = config.MenuNameOrientation + 180;
                            SolidColorBrush BackgroundBrush = new SolidColorBrush(Utils.HexToColor(config.MenuNameBackground));
                            lblMenuName1.Background = lblMenuName2.Background = BackgroundBrush;
                        }
                        if (config.ThreeSixtyInterface) {
                            lblMenuName2.Visibility = Visibility.Visible;
                        }
                        grdMenuName.Visibility = Visibility.Visible;
                    }
                    catch (Exception ex) {
                        BugReporter.ReportBug(338, menuName, ex, "");
                    }
                }
            }
            else grdMenuName.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Uses config.MenuName when it is set. Otherwise it looks the name up in the app list, and
        /// then falls back to the name of DataDir's parent folder. A name with underscores keeps
        /// only the part after the first one: "12_Lobby" gives "Lobby", and "a_b_c" gives "b".
        /// </summary>
        private string GetMenuName() {
            string mName = config.MenuName;
            try {
                if (mName == "") {
                    string getNameFromAppList = GetMenuNameFromAppList();
                    if (getNameFromAppList == "") {
                        getNameFromAppList = System.IO.Path.GetDirectoryName(DataDir);
                        getNameFromAppList = System.IO.Path.GetFileName(getNameFromAppList);
                    }
                    // Contains("_") guarantees that Split returns at least two parts, so index 1
                    // exists.
                    if (getNameFromAppList.Contains("_")) {
                        string[] mns = getNameFromAppList.Split('_');
                        if (mns.Length > 0) mName = mns[1];
                    }
                    else mName = getNameFromAppList;
                }
            }
            catch (Exception ex) {
                BugReporter.ReportBug(338, System.IO.Path.GetDirectoryName(DataDir), ex, "");
            }
            return mName;
        }
        /// <summary>
        /// Takes the folder that holds DataDir as this app's folder and looks for the app list file
        /// in the folder above it. It returns the name of the last entry whose path equals that
        /// folder name, or "" if the file is missing or nothing matches.
        /// </summary>
        private string GetMenuNameFromAppList() {
            string mName = "";
            string appDir = System.IO.Path.GetDirectoryName(DataDir);
            string root = System.IO.Path.GetDirectoryName(appDir);
            appDir = System.IO.Path.GetFileName(appDir);
            string appList = System.IO.Path.Combine(root, strAppList);
            if (System.IO.File.Exists(appList)) {
                AppReader appReader = new AppReader(appList);
                for (int i = 0; i < appReader.AppNum; i++) {
                    if (appReader.AppPath(i) == appDir) mName = appReader.AppName(i);
                }
            }
            return mName;
        }
        private void InitShutDown() {
            try {
                SolidColorBrush brush = new SolidColorBrush(config.ButtonBackgroundColor);
                mbShutDown1.BackgroundBrush = mbShutDown2.BackgroundBrush = brush;
                mbShutDown1.Visibility = mbShutDown2.Visibility = config.ShutDownVisible ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex) {
                BugReporter.ReportBug(333, "- Background switch - ", ex, "");
            }
        }
        private void ImgShutdown_PreviewTouchUp(object sender, TouchEventArgs e) {
            ShutDownFromMenuScreen();
        }
        private void ImgShutDown_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
            ShutDownFromMenuScreen();
        }
        /// <summary>
        /// Shows the blocking overlay and the shutdown text, then opens the stop screen with the
        /// confirm grid set to 320 px tall, in the current rotation state.
        /// </summary>
        private void ShutDownFromMenuScreen() {
            BlockGrid.Visibility = Visibility.Visible;
            TbInfoShutdown.Visibility = Visibility.Visible;
            ConfirmShutdownGrid.Height = 320;
            ShowStopScreen(GridsRotated);
        }
        /// <summary>
        /// The battery timer is always created and hooked up, but it is started only when the
        /// machine reports a battery.
        /// </summary>
        private void InitBattery() {
            pTimer = new DispatcherTimer(DispatcherPriority.Render, grdBattery.Dispatcher);
            pTimer.Interval = TimeSpan.FromSeconds(10);
            pTimer.Tick += PTimer_Tick;
            if (BatteryStatusVisible()) {
                grdBattery.Width = screenWidth / 25;
                SolidColorBrush brush = new SolidColorBrush(config.ButtonBackgroundColor);
                brdPowerBack.Background = brush;
                // rightPos starts at SWP_SHOWWINDOW and grows by 80 px for each visible volume,
                // web or info button. A value above the start means at least one button is
                // visible, so the battery sits 16 px to the left of them. Otherwise it gets an
                // even 40 px margin.
                int rightPos = SWP_SHOWWINDOW;
                if (MainVolumeGrid1.Visibility == Visibility.Visible) {
                    rightPos += 80;
                }
                if (mbWeb1.Visibility == Visibility.Visible) {
                    rightPos += 80;
                }
                if (mbInfo1.Visibility == Visibility.Visible) {
                    rightPos += 80;
                }
                if (rightPos > SWP_SHOWWINDOW) {
                    grdBattery.Margin = new Thickness(32, 4, rightPos + 16, 40);
                } else {
                    grdBattery.Margin = new Thickness(40, 40, 40, 40);
                }
                grdBattery.Visibility = Visibility.Visible;
                ShowBatteryStatus();
                pTimer.Start();
            }
        }
        /// <summary>
        /// Besides answering, this refreshes pStatus, which ShowBatteryStatus reads. So it must run
        /// before the first ShowBatteryStatus call.
        /// </summary>
        private bool BatteryStatusVisible() {
            pStatus = System.Windows.Forms.SystemInformation.PowerStatus;
            if (pStatus.BatteryChargeStatus == System.Windows.Forms.BatteryChargeStatus.NoSystemBattery) 
                return false;
            else 
                return true;
        }
        private void PTimer_Tick(object sender, EventArgs e) {
            ShowBatteryStatus();
        }
        /// <summary>
        /// BatteryLifePercent is a fraction from 0 to 1, so 0.47 becomes 47. That number is used
        /// both for the label and as the bar's width in pixels. At 10% or less the bar is red.
        /// Otherwise it is green on mains power and white on battery. Topmost is also cleared on
        /// every refresh.
        /// </summary>
        private void ShowBatteryStatus() {
            mWindow.Topmost = false;
            int bInt = (int)(pStatus.BatteryLifePercent * 100);
            BrdPower.Width = bInt;
            LblPower.Content = LblPowerShadow.Content = bInt.ToString() + "%";
            if (bInt <= 10) {
                BrdPower.Background = BrdPower.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)SWP_HIDEWINDOW, 192, 0, 0));
            }
            else {
                if (pStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online) {
                    BrdPower.Background = BrdPower.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(192,160, 240, 80)); ;
                }
                else {
                    BrdPower.Background = BrdPower.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)SWP_HIDEWINDOW, 255, 255, 255));
                }
            }
        }
        /// <summary>
        /// Runs only for a single-menu setup. LicenseData is set to the InternetError name, so
        /// evaluation falls back to the date stored in the registry. In TestMode that stored date
        /// is deleted first, which leaves the fallback with nothing to read.
        /// </summary>
        private void InitLicense() {
            if (Utils.IsSingleMenu()) {
                if (TestMode) DeleteLicenseFromRegistry();
                LicenseData = LicenseErrors.InternetError.ToString();
                EvaluateLicenseData();
            }
        }
        /// <summary>
        /// Skipped for new menus. Blank or invalid license data shows the invalid service tag
        /// message. One of the four error names selects ErrorType 0–3 and checks the registry copy
        /// instead. Anything else is parsed as the server's XML answer.
        /// </summary>
        private void EvaluateLicenseData() {
            if (Utils.IsSingleMenu() && !IsNewMenu) {
                if (config.ForceRemovePreLicenseContent) RemovePreLicenseContent();
                int ErrorType = -1;
                if (LicenseData == LicenseErrors.InternetError.ToString()) ErrorType = 0;
                if (LicenseData == LicenseErrors.ServerError.ToString()) ErrorType = 1;
                if (LicenseData == LicenseErrors.WebExceptionError.ToString()) ErrorType = 2;
                if (LicenseData == LicenseErrors.OtherError.ToString()) ErrorType = 3;
                if (string.IsNullOrWhiteSpace(LicenseData) || LicenseData.ToLower() == strInvalid) {
                    ShowInvalidServiceTag();
                }
                else if (ErrorType > -1) {
                    string RegDate = ReadLicenseFromRegistry();
                    CheckRegistryLicense(ErrorType, RegDate);
                }
                else {
                    // CheckDate must run before WriteLicenseToRegistry, because CheckDate compares
                    // the new date with the previously stored one to decide whether to start
                    // activation.
                    string date = ReadLicenseData();
                    CheckDate(date);
                    WriteLicenseToRegistry(date);
                }
                DateLastChecked = DateTime.Today;
            }
        }
        /// <summary>
        /// The invalid marker shows a message and deactivates apps. The infinite marker, or a date
        /// still in the future, activates apps only when it differs from the stored registry value,
        /// so activation runs once per license change. A date 20 days away shows the expiry
        /// warning; one already past by a day deactivates apps.
        /// </summary>
        private void CheckDate(string date, int ErrorType = -1) {
            if (date.ToLower() == strInvalid) {
                BugReporter.ReportBug(995, LicenseData + " - " + date + " - " + ErrorType.ToString());
                ShowLicenseInvalid();
                DeactivateAllApplications();
            }
            else if (date.ToLower() == strInfinite) {
                if (date != ReadLicenseFromRegistry()) {
                    ActivateAllApplications();
                }
                ShowLicenseDate(date, ErrorType);
            }
            else {
                if (DateTime.TryParse(date, out DateTime licDate)) {
                    curDate = DateTime.Today;
                    int remaining = (licDate.Date - curDate.Date).Days;
                    if (remaining < 0) {
                        ShowLicenseExpired(date);
                        DeactivateAllApplications();
                    }
                    else {
                        if (remaining < 31) ShowLicenseWillExpire(date);
                        else ShowLicenseDate(date, ErrorType);
                        if (date != ReadLicenseFromRegistry()) {
                            ActivateAllApplications();
                        }
                    }
                }
                else {
                    // An unparseable date leads to deactivation only when it came straight from
                    // the server (ErrorType −1). An empty or unreadable registry copy during a
                    // network or server error changes nothing.
                    if (ErrorType < 0) {
                        BugReporter.ReportBug(995, LicenseData + " - " + date + " - " + ErrorType.ToString());
                        ShowLicenseInvalid();
                        DeactivateAllApplications();
                    }
                }
                RemovePreLicenseContent();
            }
        }
        private void CheckRegistryLicense(int ErrorType, string RegDate) {
            CheckDate(RegDate, ErrorType);
        }
        /// <summary>
        /// Returns the Base64-decoded "V" value, or "" when it is missing, still "KeyNotFound" or
        /// fails to decode. When it is missing, the report lists the subkey names found under the
        /// product key.
        /// </summary>
        private string ReadLicenseFromRegistry() {
            string licData = ReadRegKey("V");
            string value = "";
            if (!string.IsNullOrWhiteSpace(licData) && licData != "KeyNotFound") {
                try {
                    value = Utils.Base64Decode(licData);
                }
                catch (Exception ex) {
                    BugReporter.ReportBug(992, licData, ex, "");
                }
            }
            else {
                string[] krs = GetRegKeyValues();
                if (krs.Length > 0) {
                    string strKr = string.Join(";", krs);
                    BugReporter.ReportBug(995, "Registry key not found: V (available keys: " + strKr + ")");
                }
                else {
                    BugReporter.ReportBug(995, "Registry key not found: V (no keys found at all)");
                }
            }
            return value;
        }
        /// <summary>
        /// The date is Base64-encoded before being stored as "V", the form ReadLicenseFromRegistry
        /// decodes.
        /// </summary>
        private void WriteLicenseToRegistry(string date) {
            ModifyRegistry mReg = new ModifyRegistry
            {
                SubKey = @"SOFTWARE\Obraro\System"
            };
            string strValue = date;
            string strUpdate = Utils.Base64Encode(strValue);
            WriteRegKey("V", strUpdate);
        }
        private void DeleteLicenseFromRegistry() {
            DeleteRegKey("V");
        }
        /// <summary>
        /// Expects XML whose root has a "license" child and returns its text. When that text is the
        /// invalid marker, the "error" and "suggestion" children are joined into LicenseDataError.
        /// Any parse or missing-node failure returns "", which CheckDate then treats as an
        /// unparseable server date.
        /// </summary>
        private string ReadLicenseData() {
            try {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(LicenseData);
                XmlNode license = xmlDocument.DocumentElement.SelectSingleNode("license");
                string LicenseDate = license.InnerText;
                if (LicenseDate.ToLower() == strInvalid) {
                    XmlNode error = xmlDocument.DocumentElement.SelectSingleNode("error");
                    XmlNode suggestion = xmlDocument.DocumentElement.SelectSingleNode("suggestion");
                    LicenseDataError = error.InnerText + " - " + suggestion.InnerText;
                    BugReporter.ReportBug(993, LicenseDataError);
                }
                return LicenseDate;
            }
            catch (Exception ex) {
                BugReporter.ReportBug(991, LicenseData, ex, "");
                return "";
            }
        }
        private void ShowInvalidServiceTag() {
            if (!config.HideWarning) {
                SetMessageWindow(Brushes.Red);
                lblMessage1.Content = lblMessage2.Content = lReader.GetTranslation("InvalidServiceTag", true);
                lblMessage1b.Content = lblMessage2b.Content = lReader.GetTranslation("LicenseExplanation", true);
                grdMessage.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// In the translated text, "$$$" is replaced with the license date string. Both label pairs
        /// get the same text, and the message grid is made visible in red.
        /// </summary>
        private void ShowLicenseExpired(string date) {
            if (!config.HideWarning) {
                lblMessage1.Content = lblMessage2.Content = lReader.GetTranslation("LicenseExpired", true).Replace("$$$", date);
                lblMessage1b.Content = lblMessage2b.Content = lReader.GetTranslation("LicenseExplanation", true);
                grdMessage.Visibility = Visibility.Visible;
                SetMessageWindow(Brushes.Red);
            }
        }
        private void ShowLicenseWillExpire(string date) { 
            if (!config.HideWarning) {
                lblMessage1.Content = lblMessage2.Content = lReader.GetTranslation("LicenseAboutToExpire", true).Replace("$$$", date);
                lblMessage1b.Content = lblMessage2b.Content = lReader.GetTranslation("LicenseWarning", true);
                grdMessage.Visibility = Visibility.Visible;
                SetMessageWindow(Brushes.DeepSkyBlue);
            }
        }
        private void ShowLicenseInvalid() { 
            if (!config.HideWarning) {
                lblMessage1.Content = lblMessage2.Content = lReader.GetTranslation("LicenseInvalid", true);
                lblMessage1b.Content = lblMessage2b.Content = lReader.GetTranslation("LicenseExplanation", true);
                grdMessage.Visibility = Visibility.Visible;
                SetMessageWindow(Brushes.Red);
            }
        }
        /// <summary>
        /// Activation runs on a background worker so that scanning and rewriting app configs does
        /// not block the UI thread. The completed handler then records "0" as the deactivated flag.
        /// </summary>
        private void ActivateAllApplications() {
            BackgroundWorker Worker = new BackgroundWorker();
            Worker.DoWork += new DoWorkEventHandler(LicenseActivateWorker_DoWork);
            Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LicenseActivateWorker_RunWorkerCompleted);
            Worker.RunWorkerAsync();
        }
        private void LicenseActivateWorker_DoWork(object sender, DoWorkEventArgs e) {
            DoActivateApps();
        }
        /// <summary>
        /// Searches for app list files starting from the folder that holds the config file. It
        /// activates the config of every app named in each list and logs each outcome, with a
        /// header line giving the current date.
        /// </summary>
        private void DoActivateApps() {
            WriteActivationLog("### " + curDate.ToString() + " ###");
            FileScanner filescanner = new FileScanner();
            string rootDrive = System.IO.Path.GetDirectoryName(Utils.ConfigFilePath);
            List<string> lstAppList = filescanner.FindFiles(rootDrive, strAppList, null, false);
            foreach (string appListFile in lstAppList) {
                List<string> lstApp = ReadAppsFromList(appListFile);
                foreach (string app in lstApp) {
                    string appPath = GetAppConfigPath(app);
                    if (ActivateApp(appPath)) WriteActivationLog("Activated: " + app);
                    else WriteActivationLog("Activation failed: " + app);
                }
            }
        }
        private void LicenseActivateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            SetApplicationsDeactivated("0");
        }
        /// <summary>
        /// Nothing is deactivated when Utils.CheckLocal() is true, or when the deactivated flag
        /// already reads "1", so repeated checks do not redo the work. In debug mode the license
        /// list view is cleared and shown, and it is passed to the file scan.
        /// </summary>
        private void DeactivateAllApplications() {
            BugReporter.ReportBug(995, " - deactivating applications for : " + System.IO.Path.GetDirectoryName(DataDir));
            if (Utils.CheckLocal()) {
                Console.WriteLine("Deactivating cancelled");
                return;
            }
            if (!GetApplicationsDeactivated()) {
                if (config.DebugMode) {
                    LvLicense.Items.Clear();
                    LvLicense.Visibility = Visibility.Visible;
                }
                BackgroundWorker Worker = new BackgroundWorker();
                Worker.DoWork += new DoWorkEventHandler(LicenseDeactivateWorker_DoWork);
                Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LicenseDeactivateWorker_RunWorkerCompleted);
                Worker.RunWorkerAsync();
            }
            else BugReporter.ReportBug(995, " - deactivation cancelled -");
        }
        private void LicenseDeactivateWorker_DoWork(object sender, DoWorkEventArgs e) {
            DoDeactivateApps();
        }
        private void DoDeactivateApps() {
            WriteActivationLog("### " + curDate.ToString() + " ###");
            FileScanner filescanner = new FileScanner();
            string rootDrive = System.IO.Path.GetDirectoryName(Utils.ConfigFilePath);
            List<string> lstAppList = filescanner.FindFiles(rootDrive, strAppList, LvLicense, false);
            foreach (string appListFile in lstAppList) {
                List<string> lstApp = ReadAppsFromList(appListFile);
                foreach (string app in lstApp) {
                    string appPath = GetAppConfigPath(app);
                    string result = DeactivateApp(appPath);
                    WriteActivationLog("Deactivation: " + app + " " + result);
                }
            }
        }
        /// <summary>
        /// Records "1" as the deactivated flag, the value GetApplicationsDeactivated treats as
        /// already deactivated.
        /// </summary>
        private void LicenseDeactivateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            SetApplicationsDeactivated("1");
        }
        /// <summary>
        /// The flag is stored as a registry value named after the config folder path. Only the
        /// exact string "1" counts as deactivated, and a missing value counts as not deactivated.
        /// </summary>
        private bool GetApplicationsDeactivated() {
            string ConfigDir = System.IO.Path.GetDirectoryName(Utils.ConfigFilePath);
            string Deactivated = ReadRegKey(ConfigDir);
            if (Deactivated == "1") return true;
            else return false;
        }
    }
}
