/*
 * Builds the launcher's menu of applications and lays it out on screen. Apps come either from a
 * saved XML list (LoadApps) or, when that list is unused, from a background scan for .exe and .lnk
 * files that CreateList turns into the same four parallel lists of names, paths, icons and args,
 * all indexed by position. FinalizeMenu does one-time start-up work on the first pass, then shows
 * the files and starts the animation. CreateItem walks the lists recursively, giving each visible
 * app a MenuItem with titles and an icon and placing it by the configured layout. Layout extras
 * (text, images, videos), endless rotations and the window's screen setup are handled separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Diagnostics;
using Obraro;

namespace IxnoDex
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window, IDisposable
    {
        /// <summary>
        /// Fills the parallel app lists from applist.xml in the data folder when that file exists
        /// and the app list is enabled; otherwise it only shows the wait screen. Each entry's
        /// folder and exe are resolved under _dataDir, and entries whose exe is missing are removed
        /// from the XML and saved at once. Only when at least one app survives is the list backed
        /// up and the menu finalized; if the file exists but no entry survives, neither happens
        /// here.
        /// </summary>
        void LoadApps()
        {
            appXmlPath = Path.Combine(_dataDir, "applist.xml");
            // Name seen on the last failed entry, used to tell whether a removal changed what sits
            // at the current index.
            string prevName = "";
            if (File.Exists(appXmlPath) && config.ApplistEnabled)
            {
                appReader = new AppReader(appXmlPath);
                appNameList = new List<string>();
                appPathList = new List<string>();
                appIconList = new List<string>();
                appArgsList = new List<string>();
                int appIndex = 0;
                // appIndex moves forward on a found exe or on a repeated missing name, so after a
                // removal the next entry can slide into the same index and be checked there.
                while (appIndex < appReader.AppNum)
                {
                    string appDir = Path.Combine(_dataDir, appReader.AppPath(appIndex));
                    string appPath = Path.Combine(appDir, appReader.AppExe(appIndex));
                    if (File.Exists(appPath))
                    {
                        appNameList.Add(appReader.AppName(appIndex));
                        appPathList.Add(appPath);
                        appArgsList.Add(appReader.AppArgs(appIndex));
                        WebUtils.UnblockFile(appPath);
                        string iconPath = appReader.AppIconPath(appIndex);
                        // A blank icon entry still adds "" so appIconList stays index-aligned with
                        // the name, path and args lists; AddIcon later turns "" into a default
                        // icon.
                        if (!string.IsNullOrWhiteSpace(iconPath))
                        {
                            string fullIconPath = Path.Combine(appDir, iconPath);
                            appIconList.Add(fullIconPath);
                        }
                        else
                        {
                            appIconList.Add("");
                        }
                        appIndex++; // add 1 to our index counter

                        // Check if we are using a WebView app
                        if (appPath.ToLower().EndsWith("webview.exe"))
                        {
                            // Any app whose exe ends in webview.exe, ignoring case, turns on the
                            // web check; the runtime install flag is set only when the WebView2
                            // Core DLL sits in that app's own folder.
                            config.CheckWeb = true;
                            string webDep = "Microsoft.Web.WebView2.Core.dll";
                            string fullWebDep = Path.Combine(appDir, webDep);
                            if (File.Exists(fullWebDep)) DoInstallRuntime = true;
                        }
                    }
                    else
                    {
                        appReader.RemoveAppFromList(appReader.AppName(appIndex));
                        appReader.SaveXML();
                        // If the name now at appIndex equals the one remembered on the previous
                        // failed pass, the removal did not change this slot, so the index is
                        // advanced to keep the loop from retrying it forever; otherwise the index
                        // stays and the new name is remembered.
                        if (appReader.AppName(appIndex) == prevName)
                        {
                            appIndex++;
                        }
                        else
                        {
                            // any name different from previous one is okay
                            prevName = appReader.AppName(appIndex);
                        }
                    }
                }
                // Backup and finalizing run only after at least one app with an existing exe was
                // found.
                if (appNameList.Count > 0)
                {
                    AppListAvailable = true;
                    appReader.CreateBackup();
                    FinalizeMenu();
                }
            }
            else
            {
                ShowWait();
            }
        }
        /// <summary>
        /// Runs as the background worker's job and builds appInfoList from a scan of the config
        /// file's folder: every .exe found first, then each .lnk whose key is not already taken, so
        /// an exe wins over a shortcut with the same key. The Contains check is needed because
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        void BgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            appInfoList = new Dictionary<string, string>();

            var fExe = FileScanner.FindFile(Path.GetDirectoryName(Utils.ConfigFilePath), "*.exe");
            foreach (var item in fExe)
            {
                appInfoList.Add(item.Key, item.Value.FullName);
            }

            var fLnk = FileScanner.FindFile(Path.GetDirectoryName(Utils.ConfigFilePath), "*.lnk");
            foreach (var item in fLnk)
            {
                if (!appInfoList.Keys.Contains(item.Key))
                {
                    appInfoList.Add(item.Key, item.Value.FullName);
                }
            }
        }
        /// <summary>
        /// Runs once the scan finishes. The results are trimmed first; if no saved list was loaded
        /// they become the menu list and the menu is finalized, otherwise CheckCurrentList is
        /// called. The handlers are detached and the worker disposed, so this worker serves a
        /// single scan.
        /// </summary>
        void BgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            CleanupList();
            if (!AppListAvailable)
            {
                CreateList();
                FinalizeMenu();
            }
            else
            {
                CheckCurrentList();
            }

            bgWorker.DoWork -= BgWorker_DoWork;
            bgWorker.RunWorkerCompleted -= BgWorker_RunWorkerCompleted;
            bgWorker.Dispose();
        }
        /// <summary>
        /// Drops scan entries keyed data, Data, resources or Resources, plus their numbered forms
        /// from "data 1" through "Resources 98"; Remove returns false for absent keys instead of
        /// throwing.
        /// </summary>
        void CleanupList()
        {
            appInfoList.Remove("data");
            appInfoList.Remove("Data");
            appInfoList.Remove("resources");
            appInfoList.Remove("Resources");

            // remove app IDs
            for (int appId = 1; appId < 99; appId++)
            {
                appInfoList.Remove("data " + appId);
                appInfoList.Remove("Data " + appId);
                appInfoList.Remove("resources " + appId);
                appInfoList.Remove("Resources " + appId);
            }
        }
        /// <summary>
        /// On the first run only, it starts the update, preview and web checks and forces
        /// AnimationType to "None" when animation is off. ShowFiles runs on every call. The
        /// animation, icon timer, battery setup and HideWait run only when appPathList has entries,
        /// and FirstMenuRun is cleared only then, so the first-run block repeats until a non-empty
        /// menu has been shown.
        /// </summary>
        void FinalizeMenu()
        {
            if (FirstMenuRun)
            {
                ActivateUpdate();

                CheckPreviewStatus();

                CheckWeb();

                if (!config.ShowAnimated)
                {
                    config.AnimationType = "None";
                }
            }

            ShowFiles();

            if (appPathList.Count > 0)
            {
                doAnimate = true;
                ResolveScreensaver();
                StartAnimation();

                StartIconTimer();
                if (FirstMenuRun) InitBattery();
                HideWait();
                FirstMenuRun = false;
            }
        }
        /// <summary>
        /// Turns scan results into the parallel lists. Dictionary Keys and Values enumerate in
        /// matching order, so appNameList[i] and appPathList[i] describe the same entry. Paths must
        /// be set before the loop because IconFile reads appPathList[index]; scanned apps get empty
        /// args. The result is written to applist.xml only when the app list is enabled.
        /// </summary>
        void CreateList()
        {
            appPathList = appInfoList.Values.ToList();
            appNameList = appInfoList.Keys.ToList();
            appArgsList = new List<string>();
            appIconList = new List<string>();

            // Search for icons
            for (int appIndex = 0; appIndex < appPathList.Count; appIndex++)
            {
                appIconList.Add(IconFile(appIndex));
                appArgsList.Add(string.Empty);
            }

            if (config.ApplistEnabled)
            {
                SaveAppList();
            }
        }
        /// <summary>
        /// Looks for a png with "Icon" in its name under the app's folder and retries with "icon"
        /// only when the first pattern finds nothing. Because later checks overwrite earlier ones,
        /// the chosen key ranks data over Data over resources over Resources over diversen over
        /// Diversen. Any other set of keys yields "", which later falls back to a default icon.
        /// </summary>
        string IconFile(int index)
        {
            // Look for UX Icon first
            SortedDictionary<string, FileInfo> fList = FileScanner.FindFile(Path.GetDirectoryName(appPathList[index]), "*Icon*.png*");
            if (fList.Count == 0)
            {
                fList = FileScanner.FindFile(Path.GetDirectoryName(appPathList[index]), "*icon*.png*");
            }
            string iconType = "";
            if (fList.Keys.Contains("Diversen")) { iconType = "Diversen"; }
            if (fList.Keys.Contains("diversen")) { iconType = "diversen"; }
            if (fList.Keys.Contains("Resources")) { iconType = "Resources"; }
            if (fList.Keys.Contains("resources")) { iconType = "resources"; }
            if (fList.Keys.Contains("Data")) { iconType = "Data"; }
            if (fList.Keys.Contains("data")) { iconType = "data"; }

            if (!string.IsNullOrWhiteSpace(iconType))
            {
                return fList[iconType].FullName;
            }
            else
            {
                return "";
            }
        }
        void CheckCurrentList()
        {
        }
        /// <summary>
        /// Rewrites the list through a new AppReader on appXmlPath, which LoadApps sets, so
        /// LoadApps must have run first. Paths and icons are saved with _dataDir stripped: data dir
        /// C:\M\Data and path C:\M\Data\Paint\p.exe give \Paint\p.exe. Replace strips every
        /// occurrence, and args are not passed to CreateApp.
        /// </summary>
        public void SaveAppList()
        {
            appReader = new AppReader(appXmlPath);
            for (int i = 0; i < appPathList.Count; i++)
            {
                string nn = appNameList[i];
                string pp = appPathList[i].Replace(_dataDir, "");
                string ii = appIconList[i].Replace(_dataDir, "");
                appReader.CreateApp(nn, pp, ii);
            }

            appReader.SaveXML();
        }
        /// <summary>
        /// Builds items for index and every later index by calling itself once per entry. Hidden
        /// apps are skipped without touching pIndex, so pIndex counts only visible items and layout
        /// slots stay contiguous: with apps A, hidden B and C, C gets slot 1. screensaverID, by
        /// contrast, stores the list index of the app whose name matches screensaverApp, ignoring
        /// case.
        /// </summary>
        void CreateItem(int index)
        {
            if (!config.IsAppHidden(appNameList[index]))
            {
                string thisPath = appPathList[index];
                if (appNameList[index].ToLower() == screensaverApp.ToLower())
                {
                    screensaverID = index;
                }
                MenuItem newItem = new MenuItem(thisPath, appArgsList[index], this);
                itemList.Add(newItem);
                // The rotation centre is the middle of the item; each layout method sets it again
                // from its own item size.
                newItem.AddRotation();
                newItem.rT.CenterX = iconSize * 0.5;
                newItem.rT.CenterY = iconSize * 0.5;

                AddTitles(newItem, index);

                AddIcon(newItem, index);

                // One effect instance is shared by both app canvases and is replaced for every
                // visible item, with its opacity taken from config.
                if (config.IconShadow)
                {
                    System.Windows.Media.Effects.DropShadowEffect myDropShadowEffect = new System.Windows.Media.Effects.DropShadowEffect();
                    myDropShadowEffect.BlurRadius = 16;
                    myDropShadowEffect.ShadowDepth = 8;
                    myDropShadowEffect.Color = Colors.Black;
                    myDropShadowEffect.Direction = 315; // Lower right glow.
                    myDropShadowEffect.Opacity = config.IconShadowOpacity;
                    myDropShadowEffect.RenderingBias = System.Windows.Media.Effects.RenderingBias.Quality; // this renders slower but with a better shadow.

                    AppAniCanvas.Effect = myDropShadowEffect;
                    AppCanvas.Effect = myDropShadowEffect;
                }


                // pIndex, not index, picks the slot. Any ScreenLayout other than the five names,
                // null included, falls back to the grid.
                switch (config.ScreenLayout)
                {
                    case "Circle":
                        PutItemInCircle(newItem, pIndex);
                        break;
                    case "Layout":
                        PutItemInLayout(newItem, pIndex);
                        break;
                    case "Random":
                        PutItemInRandomPlaces(newItem, pIndex);
                        break;
                    case "Scroller":
                        PutItemInScroller(newItem, pIndex);
                        break;
                    case "PageScroller":
                        PutItemInScrollPage(newItem, pIndex);
                        break;
                    default:
                        PutItemInGrid(newItem, pIndex);
                        break;
                }
                pIndex++;
            }

            if (index < appNameList.Count - 1)
            {
                CreateItem(index + 1);
            }
        }
        /// <summary>
        /// The configured LineBreak token becomes a newline, so the token "|" turns "Photo|Editor"
        /// into two lines. Titles are created only when ShowTitle is on; round text hides both text
        /// boxes and draws the name on a circle instead.
        /// </summary>
        private void AddTitles(MenuItem newItem, int index)
        {
            string appName = Utils.GetDisplayName(appNameList[index]);
            if (!string.IsNullOrWhiteSpace(config.LineBreak))
            {
                appName = appName.Replace(config.LineBreak, "\n");
            }

            if (config.ShowTitle)
            {
                if (config.RoundText)
                {
                    newItem.tbTitle.Visibility = Visibility.Collapsed;
                    newItem.tbTitle2.Visibility = Visibility.Collapsed;
                    CreateRoundTitles(newItem, appName);
                }
                else
                {
                    CreatePlainTitles(newItem, appName);
                }
            }
        }
        /// <summary>
        /// Sets up the flat title and, for two-sided viewing modes, an upside-down copy. difHeight,
        /// the reference height minus the title's height, is kept on the item because
        /// PutItemInLayout adds it to its title margins as well.
        /// </summary>
        void CreatePlainTitles(MenuItem newItem, string appName)
        {
            // ---------- Text Settings ----
            newItem.tbTitle.FontFamily = new FontFamily(config.FontFamilyName);
            newItem.tbTitle.FontSize = config.FontSize;
            newItem.tbTitle.Foreground = new SolidColorBrush(Utils.HexToColor(config.FontColor));
            newItem.tbTitle.FontWeight = Utils.GetFontWeight(config.FontWeight);

            // "Agd" mixes a capital, an ascender and a descender, so its measured height serves as
            // the one-line reference.
            newItem.tbTitle.Text = "Agd";
            System.Windows.Size sGA = Utils.MeasureSize(newItem.tbTitle, iconSize);

            // Corrigeer hoogte naar 2 regels
            newItem.tbTitle.Text = appName;

            System.Windows.Size sGH = Utils.MeasureSize(newItem.tbTitle, iconSize);
            // A two-line title of height 40 against a reference of 20 gives -20. With TextMargin 2
            // the bottom margin then becomes 4 - 2 - 20 = -18, and the non-zero value also applies
            // the configured alignment.
            newItem.difHeight = sGA.Height - sGH.Height;
            if (newItem.difHeight != 0)
            {
                SetAlignment(newItem.tbTitle);
            }
            newItem.tbTitle.Margin = new System.Windows.Thickness(0, 4, 0, 4 - config.TextMargin + newItem.difHeight);
            newItem.tbTitle.Width = sGH.Width;

            // The copy appears only when the app mode is not up and DoubleText is on. It reuses
            // the first title's font and width, moves the difHeight adjustment into its top margin
            // and is turned 180 degrees around its own centre, so it reads upside down.
            if (!config.AppModeIsUp)
            {
                if (config.DoubleText)
                {
                    newItem.tbTitle2.FontFamily = new FontFamily(config.FontFamilyName);
                    newItem.tbTitle2.FontSize = config.FontSize;
                    newItem.tbTitle2.FontWeight = Utils.GetFontWeight(config.FontWeight);
                    newItem.tbTitle2.Foreground = new SolidColorBrush(Utils.HexToColor(config.FontColor));
                    newItem.tbTitle2.Text = appName;
                    newItem.tbTitle2.HorizontalAlignment = HorizontalAlignment.Center;
                    newItem.tbTitle2.Margin = new System.Windows.Thickness(0, 4 - config.TextMargin + newItem.difHeight, 0, 4);
                    newItem.tbTitle2.Visibility = Visibility.Visible;
                    newItem.tbTitle2.VerticalAlignment = VerticalAlignment.Top;
                    newItem.tbTitle2.Width = sGH.Width;
                    if (newItem.difHeight != 0)
                    {
                        SetAlignment(newItem.tbTitle2);
                    }

                    System.Windows.Size sGT = sGH;
                    RotateTransform my2rotate = new RotateTransform(180, sGT.Width / 2, sGT.Height / 2);
                    newItem.tbTitle2.RenderTransform = my2rotate;
                }
            }
        }
        /// <summary>
        /// Round titles are drawn on a canvas twice the icon size, at twice the font size
        /// (TextFactor 2), centred on the canvas middle. Radius example: iconSize 100, FontSize 12
        /// and TextMargin 4 give (100 - 30 - 4) * 2 = 132. With DoubleText and the app mode not up,
        /// a second control with Orientation 180 is added.
        /// </summary>
        void CreateRoundTitles(MenuItem newItem, string appName)
        {
            double TextFactor = 2;

            newItem.TextCanvas.Width = newItem.TextCanvas.Height = iconSize * TextFactor;

            double textRadius = (iconSize - config.FontSize * 2.5 - config.TextMargin) * TextFactor;

            Obraro.RotateControl roundText = new Obraro.RotateControl(appName, textRadius, -config.RoundTextAnimationTime * 1000, config.FontSize * TextFactor, config.FontWeight, config.IconTextSpacing, new Point(iconSize * TextFactor / 2, iconSize * TextFactor / 2), true)
            {
                TextColor = new SolidColorBrush(Utils.HexToColor(config.FontColor)),
                TextFont = config.FontFamilyName,
                Centered = true,
                Orientation = 0,
                IsHitTestVisible = false,
                OutlineColor = new SolidColorBrush(config.TextOutlineColor),
                OutlineSize = config.TextOutlineSize
            };
            newItem.TextCanvas.Children.Add(roundText);

            if (!config.AppModeIsUp)
            {
                if (config.DoubleText)
                {
                    Obraro.RotateControl round2Text = new Obraro.RotateControl(appName, textRadius, -config.RoundTextAnimationTime * 1000, config.FontSize * TextFactor, config.FontWeight, config.IconTextSpacing, new Point(iconSize * TextFactor / 2, iconSize * TextFactor / 2), true)
                    {
                        TextColor = new SolidColorBrush(Utils.HexToColor(config.FontColor)),
                        TextFont = config.FontFamilyName,
                        Centered = true,
                        Orientation = 180,
                        IsHitTestVisible = false,
                        OutlineColor = new SolidColorBrush(config.TextOutlineColor),
                        OutlineSize = config.TextOutlineSize
                    };
                    newItem.TextCanvas.Children.Add(round2Text);
                }
            }
        }
        /// <summary>
        /// Only the first letter of TextAlignment matters, ignoring case; a value starting with
        /// none of c, r or l leaves the box unchanged.
        /// </summary>
        void SetAlignment(TextBox tb)
        {
            if (config.TextAlignment.ToLower().StartsWith("c"))
            {
                tb.HorizontalContentAlignment = HorizontalAlignment.Center;
            }
            if (config.TextAlignment.ToLower().StartsWith("r"))
            {
                tb.HorizontalContentAlignment = HorizontalAlignment.Left;
            }
            if (config.TextAlignment.ToLower().StartsWith("l"))
            {
                tb.HorizontalContentAlignment = HorizontalAlignment.Right;
            }
        }
        /// <summary>
        /// Uses the listed icon when its path is non-blank and the file exists, otherwise the
        /// default icon. A load error in the inner try is reported under code 845 and then caught
        /// by the null-Source check. The outer catch reports with the list index and also falls
        /// back to the default.
        /// </summary>
        void AddIcon(MenuItem newItem, int index)
        {
            // ---------- Image Settings -----
            string iconPath = appIconList[index];
            if (!string.IsNullOrWhiteSpace(iconPath) && File.Exists(iconPath))
            {
                try
                {
                    // When StretchIcon is off, Uniform keeps the icon's aspect ratio inside the
                    // image area.
                    if (!config.StretchIcon)
                    {
                        newItem.img.Stretch = Stretch.Uniform;
                    }
                    try
                    {
                        newItem.IconPath = iconPath;

                        newItem.img.Source = Utils.LoadBitmap(iconPath);
                    }
                    catch (Exception e)
                    {
                        BugReporter.ReportBug(845, iconPath, e);
                    }
                    if (newItem.img.Source == null)
                    {
                        LoadDefaultIcon(newItem);
                    }

                }
                catch
                {
                    BugReporter.ReportBug(845, iconPath + " - AppList index: " + index);
                    LoadDefaultIcon(newItem);
                }
            }
            else
            {
                LoadDefaultIcon(newItem);
            }
        }
        /// <summary>
        /// Picks a fallback image in order. The first choice is an embedded icon_&lt;name&gt;.png
        /// when the exe's bare file name is in AppTypes.TypeList, compared ignoring case. Next
        /// comes defaultIcon.png in the data folder, then the embedded defaultIcon.png. IconPath is
        /// updated only in the last two cases, so a typed fallback keeps whatever IconPath already
        /// held.
        /// </summary>
        void LoadDefaultIcon(MenuItem newItem)
        {
            string iconPath = Path.Combine(_dataDir, "defaultIcon.png");
            string exeType = Path.GetFileNameWithoutExtension(newItem.ExeName);
            if (AppTypes.TypeList.Contains<string>(exeType, StringComparer.CurrentCultureIgnoreCase))
            {
                string defaultIconFile = "icon_" + exeType + ".png";

                iconPath = "pack://application:,,,/Resources/AppMaker/" + defaultIconFile;
                Uri iconUri = new Uri(iconPath, UriKind.Absolute);
                newItem.img.Source = new BitmapImage(iconUri);
            }
            else
            {
                if (File.Exists(iconPath))
                {
                    newItem.img.Source = Utils.LoadBitmap(iconPath);
                }
                else
                {
                    iconPath = "pack://application:,,,/Resources/defaultIcon.png";
                    Uri iconUri = new Uri(iconPath, UriKind.Absolute);
                    newItem.img.Source = new BitmapImage(iconUri);
                }
                newItem.IconPath = iconPath;
            }
        }
        /// <summary>
        /// Slots fill row by row: with numCol 3, index 7 lands in column 1 of row 2, so left is
        /// iconSize and top is 2 * iconSize before padding. numCol is recomputed from _itemcount
        /// and numRow on every call. wCanvas defaults to AppCanvas, and the shifts let a caller
        /// offset the whole grid.
        /// </summary>
        private void PutItemInGrid(MenuItem thisItem, int index, Canvas wCanvas = null, double xShift = 0, double yShift = 0)
        {
            if (wCanvas == null) { wCanvas = AppCanvas; }

            double newSide = iconSize;

            thisItem.Width = newSide;
            thisItem.Height = newSide;

            numCol = (int)Math.Ceiling(_itemcount / numRow);

            double aLeft = (index % numCol) * newSide;
            double aTop = (int)Math.Floor((double)(index / numCol)) * newSide;

            // center last row
            if (config.CenterItems)
            {
                // With CenterItems, a short last row is pushed right by half the missing width. 8
                // items in 3 columns leave 2 in the last row, so items 6 and 7 move by (3 - 2) *
                // iconSize / 2.
                double left = _itemcount % numCol;
                if ((left > 0) && (index >= (_itemcount - left)))
                {
                    aLeft = aLeft + ((numCol - left) * newSide / 2);
                }
            }

            aLeft += config.AppAreaPadding + xShift;
            aTop += config.AppAreaPadding + yShift;

            Canvas.SetLeft(thisItem, aLeft);
            Canvas.SetTop(thisItem, aTop);

            thisItem.rT.CenterX = newSide * 0.5;
            thisItem.rT.CenterY = newSide * 0.5;

            // RelItemMargin is a fraction of the side: 0.1 on a 100-pixel item gives a 10-pixel
            // margin on each side and an 80-pixel image.
            double imgMargin = newSide * config.RelItemMargin;
            thisItem.vb.Margin = new System.Windows.Thickness(imgMargin);
            SetItemImageSize(thisItem, newSide - imgMargin * 2);

            if (config.RoundIcon)
            {
                var rGeom = new System.Windows.Media.EllipseGeometry(new Point(thisItem.img.Width / 2, thisItem.img.Height / 2), thisItem.img.Width / 2, thisItem.img.Height / 2);
                thisItem.img.Clip = rGeom;
            }

            wCanvas.Children.Add(thisItem);
            thisItem.OnScreen = true;
        }
        /// <summary>
        /// Overwrites the shared iconSize from the item count, so more items mean smaller icons:
        /// circleSize 600 with 7 items gives 300. Items are spaced evenly clockwise from the top,
        /// and index 0 lands at left Radius - side/2 and top -side/2. CircleRelWidth scales the
        /// horizontal spread into an ellipse, but a non-zero CircleSpeed forces a true circle. In
        /// flat mode each item is turned by its own angle plus 180 degrees.
        /// </summary>
        private void PutItemInCircle(MenuItem thisItem, int index)
        {
            iconSize = circleSize * 3.5 / _itemcount;
            double newSide = iconSize;
            double Radius = circleSize / 2;

            thisItem.Width = newSide;
            thisItem.Height = newSide;

            numCol = (int)Math.Ceiling(_itemcount / numRow);

            double rw = config.CircleRelWidth;
            if (config.CircleSpeed != 0) { rw = 1; }

            double aLeft = Radius + (rw * Radius) * Math.Sin(index * Math.PI * 2 / _itemcount) - newSide / 2;
            double aTop = Radius - Radius * Math.Cos(index * Math.PI * 2 / _itemcount) - newSide / 2;

            Canvas.SetLeft(thisItem, aLeft);
            Canvas.SetTop(thisItem, aTop);

            thisItem.rT.CenterX = newSide * 0.5;
            thisItem.rT.CenterY = newSide * 0.5;

            if (config.AppModeIsFlat)
            {
                thisItem.rT.Angle = (double)((index * 360 / _itemcount) + 180);
            }

            // Unlike the grid, circle and random placement use a fixed 15 percent margin on each
            // side.
            double imgMargin = newSide * 0.15;
            SetItemImageSize(thisItem, newSide - imgMargin * 2);

            CircleCanvas.Children.Add(thisItem);
            thisItem.OnScreen = true;
        }
        /// <summary>
        /// The position comes from randomPoints[index], so that list needs an entry for every
        /// visible slot. The start angle is random from 0 to 359 degrees, because the upper bound
        /// of Next is exclusive.
        /// </summary>
        private void PutItemInRandomPlaces(MenuItem thisItem, int index)
        {
            double newSide = iconSize;
            thisItem.Width = newSide;
            thisItem.Height = newSide;

            Canvas.SetLeft(thisItem, randomPoints[index].X);
            Canvas.SetTop(thisItem, randomPoints[index].Y);

            thisItem.rT.CenterX = newSide * 0.5;
            thisItem.rT.CenterY = newSide * 0.5;
            thisItem.rT.Angle = randGen.Next(0, 360);

            double margin = newSide * 0.15;
            thisItem.img.Margin = new System.Windows.Thickness(margin);

            SetItemImageSize(thisItem, newSide - margin * 2);

            AppCanvas.Children.Add(thisItem);
            thisItem.OnScreen = true;
        }
        /// <summary>
        /// Every property comes from the layout config, looked up by app name and index. An X of
        /// -999 marks an item that is not placed: it is not added to the canvas, yet its tag and
        /// extra icons are still set. The first item registered for a tag keeps it, and later items
        /// with the same tag are ignored.
        /// </summary>
        private void PutItemInLayout(MenuItem thisItem, int index)
        {
            thisItem.Shape = config.LayoutItemShape(appNameList[index], index);

            int w = config.LayoutItemWidth(appNameList[index], index);
            int h = config.LayoutItemHeight(appNameList[index], index);
            thisItem.Width = w;
            thisItem.Height = h;
            var xCenter = config.LayoutItemX(appNameList[index], index) - w * 0.5;
            // Both sides carry the same -w/2 shift, so this compares the raw LayoutItemX result
            // with -999.
            if (xCenter != -999 - w * 0.5)
            {
                var yCenter = config.LayoutItemY(appNameList[index], index) - h * 0.5;

                Canvas.SetLeft(thisItem, xCenter);
                Canvas.SetTop(thisItem, yCenter);

                thisItem.rT.Angle = config.LayoutItemAngle(appNameList[index], index);
                thisItem.rT.CenterX = w * 0.5;
                thisItem.rT.CenterY = h * 0.5;

                int margin = config.LayoutItemMargin(appNameList[index], index);
                thisItem.img.Margin = new System.Windows.Thickness(margin);
                SetItemImageSize(thisItem, w - margin * 2, h - margin * 2);

                // Side margins of -80 let the title run wider than the item; the bottom margin
                // adds the difHeight worked out for plain titles.
                thisItem.tbTitle.Margin = new System.Windows.Thickness(-80, 0, -80, config.LayoutItemTextMargin(appNameList[index], index) + thisItem.difHeight);

                if (!config.LayoutItemTitle(appNameList[index], index))
                {
                    thisItem.tbTitle.Visibility = Visibility.Collapsed;
                }

                thisItem.tbTitle2.Margin = new System.Windows.Thickness(-80, 0, -80, config.LayoutItemTextMargin(appNameList[index], index) + thisItem.difHeight);
                thisItem.Opacity = config.LayoutItemOpacity(appNameList[index], index);
                AppCanvas.Children.Add(thisItem);
                thisItem.OnScreen = true;
            }


            var thisTag = config.LayoutItemTag(appNameList[index], index);
            if (!string.IsNullOrWhiteSpace(thisTag))
            {
                if (!TagList.Keys.Contains(thisTag))
                {
                    TagList.Add(thisTag, thisItem);
                }
            }


            SetExtraIcons(thisItem, index);
        }
        /// <summary>
        /// Changes something only when a start icon is configured. Both start and end paths are
        /// resolved by GetIconPath. The start image is shown at once when its file exists, and a
        /// positive ResetIconTime then enables the icon timer. EndIconPath is "" when no file is
        /// found.
        /// </summary>
        private void SetExtraIcons(MenuItem thisItem, int index)
        {
            string extraIcon = config.LayoutItemStartIcon(appNameList[index], index);
            if (string.IsNullOrWhiteSpace(extraIcon))
            {
                // leave default icon
            }
            else
            {
                string basePath = Path.GetDirectoryName(appPathList[index]);
                thisItem.StartIconPath = GetIconPath(basePath, extraIcon);

                if (File.Exists(thisItem.StartIconPath))
                {
                    thisItem.img.Source = Utils.LoadBitmap(thisItem.StartIconPath);
                    if (config.ResetIconTime > 0)
                    {
                        IconTimerEnabled = true;
                    }
                }
                string extraIcon2 = config.LayoutItemEndIcon(appNameList[index], index);
                thisItem.EndIconPath = GetIconPath(basePath, extraIcon2);
            }
        }
        /// <summary>
        /// Looks for the file in dir, then dir\data, then dir\resources, and returns "" when none
        /// exists. A rooted iconPath makes Path.Combine return it unchanged, so an absolute path is
        /// checked as is.
        /// </summary>
        private string GetIconPath(string dir, string iconPath)
        {
            string fullIconPath = Path.Combine(dir, iconPath);
            if (!File.Exists(fullIconPath))
            {
                fullIconPath = Path.Combine(Path.Combine(dir, "data"), iconPath);
            }
            if (!File.Exists(fullIconPath))
            {
                fullIconPath = Path.Combine(Path.Combine(dir, "resources"), iconPath);
            }
            if (!File.Exists(fullIconPath))
            {
                fullIconPath = "";
            }
            return fullIconPath;
        }
        private void SetItemImageSize(MenuItem thisItem, double itemWidth, double itemHeight)
        {
            thisItem.vb.Width = itemWidth;
            thisItem.vb.Height = itemHeight;
        }
        /// <summary>
        /// Square form of the overload above.
        /// </summary>
        private void SetItemImageSize(MenuItem thisItem, double size)
        {
            SetItemImageSize(thisItem, size, size);
        }
        /// <summary>
        /// Each configured layout entry may add text, an image and a video, in that order; a video
        /// is added only when its file exists. Text size is reduced by twice the text margin, so
        /// size 200 with margin 10 gives 180. Any exception ends the whole loop, and up to three
        /// reports under code 332 name the last text, image and video strings read.
        /// </summary>
        private void PlaceLayoutItems()
        {
            string thisText = "";
            string thisImg = "";
            string thisVideo = "";
            try
            {
                for (int i = 0; i < config.GetLayoutImages(); i++)
                {
                    thisText = config.LayoutImageText(i);
                    if (!string.IsNullOrWhiteSpace(thisText))
                    {
                        AddText(thisText, config.LayoutImageX(i), config.LayoutImageY(i), config.LayoutImageSize(i) - config.LayoutItemTextMargin(i) * 2, config.LayoutImageAngle(i), config.LayoutImageRotateTime(i), config.LayoutImageOpacity(i));
                    }

                    thisImg = config.LayoutImageFileName(i);
                    if (!string.IsNullOrWhiteSpace(thisImg))
                    {
                        AddImage(i);
                    }

                    thisVideo = config.LayoutVideoFileName(i);
                    if (!string.IsNullOrWhiteSpace(thisVideo))
                    {
                        if (File.Exists(thisVideo))
                        {
                            AddVideo(thisVideo, config.LayoutImageX(i), config.LayoutImageY(i), config.LayoutImageSize(i), config.LayoutImageAngle(i), config.LayoutImageRotateTime(i));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrWhiteSpace(thisText))
                    BugReporter.ReportBug(332, "Text: " + thisText, ex);
                if (!string.IsNullOrWhiteSpace(thisImg))
                    BugReporter.ReportBug(332, "Image: " + thisImg, ex);
                if (!string.IsNullOrWhiteSpace(thisVideo))
                    BugReporter.ReportBug(332, "Video: " + thisVideo, ex);
            }
        }
        /// <summary>
        /// The element is added to AppCanvas and layoutVideos at once but sized only in
        /// MediaOpened, because NaturalVideoWidth and NaturalVideoHeight are not known before then.
        /// With LoadedBehavior set to Manual it does not start playing by itself.
        /// </summary>
        private void AddVideo(string fName, int X, int Y, int Size, int Angle, double rotTime)
        {
            var layoutVideo = new MediaElement();

            AppCanvas.Children.Add(layoutVideo);

            var fullVideo = new Uri(fName);
            layoutVideo.Source = fullVideo;
            layoutVideo.LoadedBehavior = MediaState.Manual;
            layoutVideo.MediaOpened += delegate (object sender, RoutedEventArgs e)
            {
                double vW = layoutVideo.NaturalVideoWidth;
                double vH = layoutVideo.NaturalVideoHeight;
                // Scaling by the larger ratio makes the video cover a Size square. 640 by 360 with
                // Size 200 gives ratios 0.3125 and 0.556, so the video becomes about 356 by 200
                // and is centred on X, Y.
                double r1 = Size / vW;
                double r2 = Size / vH;
                vW = vW * Math.Max(r1, r2);
                vH = vH * Math.Max(r1, r2);
                layoutVideo.Width = vW;
                layoutVideo.Height = vH;

                Canvas.SetLeft(layoutVideo, (int)(X - vW / 2));
                Canvas.SetTop(layoutVideo, (int)(Y - vH / 2));

                RotateTransform rTrans = new RotateTransform();
                layoutVideo.RenderTransform = rTrans;
                rTrans.CenterX = vW * 0.5;
                rTrans.CenterY = vH * 0.5;
                // An Angle of -1 means a random start angle.
                if (Angle == -1)
                {
                    Angle = Utils.randGen.Next(0, 360);
                }
                rTrans.Angle = Angle;

                if (rotTime != 0)
                {
                    StartRotate(rTrans, rotTime);
                }

                // A circular clip of diameter Size, centred on the scaled video, trims the
                // overflow from the cover scaling.
                var geometry = new System.Windows.Media.EllipseGeometry(new System.Windows.Point(vW / 2, vH / 2), (Size / 2), (Size / 2));
                layoutVideo.Clip = geometry;
            };

            layoutVideos.Add(layoutVideo);
        }
        /// <summary>
        /// Places a square grid of side Size centred on X, Y, with the text centred at its bottom,
        /// then rotates it the same way as videos. X, Y and Size are ints, so Size / 2 truncates:
        /// Size 101 at X 500 gives left 450.
        /// </summary>
        private void AddText(string txt, int X, int Y, int Size, int Angle, double rotTime, double Opacity)
        {
            var grid = new Grid();

            AppCanvas.Children.Add(grid);

            var textLabel = new TextBlock();

            grid.Children.Add(textLabel);

            textLabel.Text = txt;
            textLabel.Foreground = Brushes.White;
            textLabel.FontSize = config.LayoutFontSize;
            textLabel.Foreground = new SolidColorBrush(Utils.HexToColor(config.LayoutFontColor));
            textLabel.HorizontalAlignment = HorizontalAlignment.Center;
            textLabel.VerticalAlignment = VerticalAlignment.Bottom;
            textLabel.Background = System.Windows.Media.Brushes.Transparent;

            grid.Width = Size;
            grid.Height = Size;

            Canvas.SetLeft(grid, X - Size / 2);
            Canvas.SetTop(grid, Y - Size / 2);

            grid.Opacity = Opacity;

            RotateTransform rTrans = new RotateTransform();
            grid.RenderTransform = rTrans;
            rTrans.CenterX = Size * 0.5;
            rTrans.CenterY = Size * 0.5;
            if (Angle == -1)
            {
                Angle = Utils.randGen.Next(0, 360);
            }
            rTrans.Angle = Angle;

            if (rotTime != 0)
            {
                StartRotate(rTrans, rotTime);
            }
        }
        /// <summary>
        /// Spins a transform endlessly. Each animation turns 360 degrees over |rotateTime| seconds,
        /// a negative time turns it the other way, and its Completed handler starts the next turn
        /// from the current angle. rotateTime -20 gives one turn of -360 degrees every 20 seconds.
        /// AddText and AddVideo skip zero times.
        /// </summary>
        private void StartRotate(RotateTransform rTrans, double rotateTime)
        {
            double trueRotateTime = 360d;
            if (rotateTime < 0)
            {
                trueRotateTime = -360;
            }
            DoubleAnimation myDoubleAnimation = new DoubleAnimation
            {
                From = rTrans.Angle,
                To = rTrans.Angle + trueRotateTime,
                Duration = new Duration(TimeSpan.FromSeconds(Math.Abs(rotateTime)))
            };
            myDoubleAnimation.Completed += delegate (object s, EventArgs ee)
            {
                StartRotate(rTrans, rotateTime);
            };
            rTrans.BeginAnimation(RotateTransform.AngleProperty, myDoubleAnimation);
        }

        /// <summary>
        /// Sizes the window and MainGrid to the primary screen in device-independent units and
        /// makes the window borderless and fixed in size. It stores static references to this
        /// window for Settings and AppInstaller and points SetScreen at the menu config path. The
        /// debug label stays visible only when a particular file exists on the C: drive, and stylus
        /// input is disabled when configured.
        /// </summary>
        void InitWindow()
        {
            Utils.StartupStatus = "Initializing window";
            // Find screen sizes and initialize window
            screenWidth = SystemParameters.PrimaryScreenWidth;
            screenHeight = SystemParameters.PrimaryScreenHeight;
            this.Width = screenWidth;
            this.Height = screenHeight;
            MainGrid.Width = screenWidth;
            MainGrid.Height = screenHeight;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

            mWindow = this;
            this.Topmost = config.StayOnTop;

            MainGrid.ManipulationBoundaryFeedback += MainGrid_ManipulationBoundaryFeedback;

            Settings.sMain = this;
            SetScreen = setScreen;
            SetScreen.MenuConfigPath = config.ConfigPath();
            AppInstaller.aMain = this;

            if (!System.IO.File.Exists("c:\\\\jdoe.txt"))
            {
                this.lblDebug.Visibility = Visibility.Collapsed;
            }

            if (config.DisableStylus)
            {
                DisableStylus();
            }
        }

    }
}
